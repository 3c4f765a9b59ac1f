namespace Peldetix.Firmware.Capo.Measurement
{
    partial class VoltageChangerForm : Peldetix.Library.CE.Forms.PopUpForm
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null) components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Code für Windows-Formulardesigner

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlSelect = new System.Windows.Forms.Panel();
            this.pnlUserSelect = new System.Windows.Forms.Panel();
            this.chkUserSet = new System.Windows.Forms.CheckBox();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tpSelect = new System.Windows.Forms.TabPage();
            this.tp = new System.Windows.Forms.TabPage();
            this.ucVoltChange = new Peldetix.Controls.CAPO.Main.ucValueChanger();
            this.lblL1 = new System.Windows.Forms.Label();
            this.btnU6 = new Peldetix.Controls.VistaButton();
            this.tpSweep = new System.Windows.Forms.TabPage();
            this.VoltSweep = new Peldetix.Firmware.Capo.Settings.uctlSetupListVolt();
            this.pnlUserSelect.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tpSelect.SuspendLayout();
            this.tp.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnU6)).BeginInit();
            this.tpSweep.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlSelect
            // 
            this.pnlSelect.Location = new System.Drawing.Point(2, 2);
            this.pnlSelect.Name = "pnlSelect";
            this.pnlSelect.Size = new System.Drawing.Size(170, 160);
            // 
            // pnlUserSelect
            // 
            this.pnlUserSelect.Controls.Add(this.chkUserSet);
            this.pnlUserSelect.Location = new System.Drawing.Point(175, 2);
            this.pnlUserSelect.Name = "pnlUserSelect";
            this.pnlUserSelect.Size = new System.Drawing.Size(108, 160);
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
            this.tabControl1.Controls.Add(this.tp);
            this.tabControl1.Controls.Add(this.tpSweep);
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(295, 192);
            this.tabControl1.TabIndex = 1;
            // 
            // tpSelect
            // 
            this.tpSelect.Controls.Add(this.pnlUserSelect);
            this.tpSelect.Controls.Add(this.pnlSelect);
            this.tpSelect.Location = new System.Drawing.Point(4, 25);
            this.tpSelect.Name = "tpSelect";
            this.tpSelect.Size = new System.Drawing.Size(287, 163);
            this.tpSelect.Text = "Select";
            // 
            // tp
            // 
            this.tp.Controls.Add(this.ucVoltChange);
            this.tp.Controls.Add(this.lblL1);
            this.tp.Controls.Add(this.btnU6);
            this.tp.Location = new System.Drawing.Point(4, 25);
            this.tp.Name = "tp";
            this.tp.Size = new System.Drawing.Size(287, 163);
            this.tp.Text = "User";
            // 
            // ucVoltChange
            // 
            this.ucVoltChange.Location = new System.Drawing.Point(4, 44);
            this.ucVoltChange.Name = "ucVoltChange";
            this.ucVoltChange.Size = new System.Drawing.Size(280, 36);
            this.ucVoltChange.TabIndex = 8;
            // 
            // lblL1
            // 
            this.lblL1.Location = new System.Drawing.Point(4, 22);
            this.lblL1.Name = "lblL1";
            this.lblL1.Size = new System.Drawing.Size(143, 19);
            this.lblL1.Text = "Change Test Voltage";
            // 
            // btnU6
            // 
            this.btnU6.Location = new System.Drawing.Point(235, 86);
            this.btnU6.Name = "btnU6";
            this.btnU6.Size = new System.Drawing.Size(51, 30);
            this.btnU6.TabIndex = 6;
            this.btnU6.TextDefault = "100 V";
            // 
            // tpSweep
            // 
            this.tpSweep.Controls.Add(this.VoltSweep);
            this.tpSweep.Location = new System.Drawing.Point(4, 25);
            this.tpSweep.Name = "tpSweep";
            this.tpSweep.Size = new System.Drawing.Size(287, 163);
            this.tpSweep.Text = "Sweep";
            // 
            // VoltSweep
            // 
            this.VoltSweep.Location = new System.Drawing.Point(0, 0);
            this.VoltSweep.Name = "VoltSweep";
            this.VoltSweep.Size = new System.Drawing.Size(291, 167);
            this.VoltSweep.TabIndex = 0;
            // 
            // VoltageChangerForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(298, 195);
            this.Controls.Add(this.tabControl1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "VoltageChangerForm";
            this.Text = "VoltageChangerForm";
            this.pnlUserSelect.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.tpSelect.ResumeLayout(false);
            this.tp.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.btnU6)).EndInit();
            this.tpSweep.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel pnlSelect;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tpSelect;
        private System.Windows.Forms.TabPage tp;
        private System.Windows.Forms.Label lblL1;
        private Peldetix.Controls.VistaButton btnU6;
        private System.Windows.Forms.Panel pnlUserSelect;
        private System.Windows.Forms.CheckBox chkUserSet;
        private Controls.CAPO.Main.ucValueChanger ucVoltChange;
        private System.Windows.Forms.TabPage tpSweep;
        private Settings.uctlSetupListVolt VoltSweep;
    }
}
