namespace Peldetix.Firmware.Capo.Settings
{
    partial class uctlTestModeInterferenceSuppressionSelector
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnOk = new System.Windows.Forms.Button();
            this.lblTitel = new System.Windows.Forms.Label();
            this.cbxInterferenceSup = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.cbxLineFreq = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txbInfo = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(208, 136);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(72, 25);
            this.btnOk.TabIndex = 78;
            this.btnOk.TabStop = false;
            this.btnOk.Text = "Select";
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // lblTitel
            // 
            this.lblTitel.Location = new System.Drawing.Point(13, 59);
            this.lblTitel.Name = "lblTitel";
            this.lblTitel.Size = new System.Drawing.Size(106, 20);
            this.lblTitel.Text = "Suppression";
            // 
            // cbxInterferenceSup
            // 
            this.cbxInterferenceSup.Location = new System.Drawing.Point(146, 59);
            this.cbxInterferenceSup.Name = "cbxInterferenceSup";
            this.cbxInterferenceSup.Size = new System.Drawing.Size(121, 23);
            this.cbxInterferenceSup.TabIndex = 79;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(13, 33);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(120, 20);
            this.label1.Text = "Line Frequency";
            // 
            // cbxLineFreq
            // 
            this.cbxLineFreq.Location = new System.Drawing.Point(146, 30);
            this.cbxLineFreq.Name = "cbxLineFreq";
            this.cbxLineFreq.Size = new System.Drawing.Size(121, 23);
            this.cbxLineFreq.TabIndex = 83;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(9, 3);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(166, 20);
            this.label2.Text = "Interference Suppression";
            // 
            // txbInfo
            // 
            this.txbInfo.Location = new System.Drawing.Point(3, 88);
            this.txbInfo.Multiline = true;
            this.txbInfo.Name = "txbInfo";
            this.txbInfo.ReadOnly = true;
            this.txbInfo.Size = new System.Drawing.Size(199, 73);
            this.txbInfo.TabIndex = 86;
            this.txbInfo.Text = "To achieve optimal suppression \r\nof interference, 10, 15,  20, 30 Hz should be av" +
                "oided as test frequency";
            // 
            // uctlTestModeInterferenceSuppressionSelector
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.txbInfo);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.cbxLineFreq);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cbxInterferenceSup);
            this.Controls.Add(this.lblTitel);
            this.Controls.Add(this.btnOk);
            this.Name = "uctlTestModeInterferenceSuppressionSelector";
            this.Size = new System.Drawing.Size(291, 167);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Label lblTitel;
        private System.Windows.Forms.ComboBox cbxInterferenceSup;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cbxLineFreq;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txbInfo;

    }
}
