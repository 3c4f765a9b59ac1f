namespace Peldetix.Firmware.Capo.Measurement
{
    partial class FreqChangerForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.pnlUser = new System.Windows.Forms.Panel();
            this.chkUserSet = new System.Windows.Forms.CheckBox();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tpSelect = new System.Windows.Forms.TabPage();
            this.pnlSelect = new System.Windows.Forms.Panel();
            this.tpUser = new System.Windows.Forms.TabPage();
            this.ucFreqChange = new Peldetix.Controls.CAPO.Main.ucValueChanger();
            this.lblL1 = new System.Windows.Forms.Label();
            this.btnU6 = new Peldetix.Controls.VistaButton();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.pnlSup = new System.Windows.Forms.Panel();
            this.tpgSweep = new System.Windows.Forms.TabPage();
            this.FreqSweep = new Peldetix.Firmware.Capo.Settings.uctlSetupListFreq();
            this.pnlUser.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tpSelect.SuspendLayout();
            this.tpUser.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnU6)).BeginInit();
            this.tabPage1.SuspendLayout();
            this.tpgSweep.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlUser
            // 
            this.pnlUser.Controls.Add(this.chkUserSet);
            this.pnlUser.Location = new System.Drawing.Point(175, 2);
            this.pnlUser.Name = "pnlUser";
            this.pnlUser.Size = new System.Drawing.Size(108, 160);
            // 
            // chkUserSet
            // 
            this.chkUserSet.Location = new System.Drawing.Point(16, 125);
            this.chkUserSet.Name = "chkUserSet";
            this.chkUserSet.Size = new System.Drawing.Size(82, 25);
            this.chkUserSet.TabIndex = 15;
            this.chkUserSet.Text = "User Set";
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tpSelect);
            this.tabControl1.Controls.Add(this.tpUser);
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tpgSweep);
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(295, 192);
            this.tabControl1.TabIndex = 1;
            // 
            // tpSelect
            // 
            this.tpSelect.Controls.Add(this.pnlSelect);
            this.tpSelect.Controls.Add(this.pnlUser);
            this.tpSelect.Location = new System.Drawing.Point(4, 25);
            this.tpSelect.Name = "tpSelect";
            this.tpSelect.Size = new System.Drawing.Size(287, 163);
            this.tpSelect.Text = "Select";
            // 
            // pnlSelect
            // 
            this.pnlSelect.Location = new System.Drawing.Point(2, 2);
            this.pnlSelect.Name = "pnlSelect";
            this.pnlSelect.Size = new System.Drawing.Size(170, 160);
            // 
            // tpUser
            // 
            this.tpUser.Controls.Add(this.ucFreqChange);
            this.tpUser.Controls.Add(this.lblL1);
            this.tpUser.Controls.Add(this.btnU6);
            this.tpUser.Location = new System.Drawing.Point(4, 25);
            this.tpUser.Name = "tpUser";
            this.tpUser.Size = new System.Drawing.Size(287, 163);
            this.tpUser.Text = "User";
            // 
            // ucFreqChange
            // 
            this.ucFreqChange.Location = new System.Drawing.Point(4, 44);
            this.ucFreqChange.Name = "ucFreqChange";
            this.ucFreqChange.Size = new System.Drawing.Size(280, 36);
            this.ucFreqChange.TabIndex = 7;
            // 
            // lblL1
            // 
            this.lblL1.Location = new System.Drawing.Point(12, 22);
            this.lblL1.Name = "lblL1";
            this.lblL1.Size = new System.Drawing.Size(178, 19);
            this.lblL1.Text = "Change Test Frequency";
            // 
            // btnU6
            // 
            this.btnU6.Location = new System.Drawing.Point(234, 86);
            this.btnU6.Name = "btnU6";
            this.btnU6.Size = new System.Drawing.Size(35, 30);
            this.btnU6.TabIndex = 6;
            this.btnU6.TextDefault = "100 V";
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.pnlSup);
            this.tabPage1.Location = new System.Drawing.Point(4, 25);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Size = new System.Drawing.Size(287, 163);
            this.tabPage1.Text = "f +/-";
            // 
            // pnlSup
            // 
            this.pnlSup.Location = new System.Drawing.Point(2, 2);
            this.pnlSup.Name = "pnlSup";
            this.pnlSup.Size = new System.Drawing.Size(170, 160);
            // 
            // tpgSweep
            // 
            this.tpgSweep.Controls.Add(this.FreqSweep);
            this.tpgSweep.Location = new System.Drawing.Point(4, 25);
            this.tpgSweep.Name = "tpgSweep";
            this.tpgSweep.Size = new System.Drawing.Size(287, 163);
            this.tpgSweep.Text = "Freq...";
            // 
            // FreqSweep
            // 
            this.FreqSweep.Location = new System.Drawing.Point(-2, -2);
            this.FreqSweep.Name = "VoltSweep";
            this.FreqSweep.Size = new System.Drawing.Size(291, 167);
            this.FreqSweep.TabIndex = 1;
            // 
            // FreqChangerForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(298, 195);
            this.Controls.Add(this.tabControl1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FreqChangerForm";
            this.Text = "Frequency Changer Form";
            this.pnlUser.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.tpSelect.ResumeLayout(false);
            this.tpUser.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.btnU6)).EndInit();
            this.tabPage1.ResumeLayout(false);
            this.tpgSweep.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tpSelect;
        private System.Windows.Forms.TabPage tpUser;
        private System.Windows.Forms.Label lblL1;
        private Peldetix.Controls.VistaButton btnU6;
        private System.Windows.Forms.Panel pnlUser;
        private System.Windows.Forms.CheckBox chkUserSet;
        private Peldetix.Controls.CAPO.Main.ucValueChanger ucFreqChange;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.Panel pnlSup;
        private System.Windows.Forms.Panel pnlSelect;
        private System.Windows.Forms.TabPage tpgSweep;
        private Peldetix.Firmware.Capo.Settings.uctlSetupListFreq FreqSweep;
    }
}
