namespace Peldetix.Firmware.CTD.Settings
{
    partial class uctlSetupCapoOptions
    {
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.tpgCapoSetup = new Resco.Controls.CommonControls.TabPage();
            this.lblQualAssist = new System.Windows.Forms.Label();
            this.cbxQualAssistant = new System.Windows.Forms.ComboBox();
            this.lblDissipationFactor = new System.Windows.Forms.Label();
            this.cbxDisFactor = new System.Windows.Forms.ComboBox();
            this.lblLengthCorrectionType = new System.Windows.Forms.Label();
            this.cbxLengthCorrection = new System.Windows.Forms.ComboBox();
            this.lblLengthDUT = new System.Windows.Forms.Label();
            this.txbLengthDUT = new Peldetix.Library.CE.Controls.TextBox2();
            this.lblLengthUnit = new System.Windows.Forms.Label();
            this.tpgCapoSetup.SuspendLayout();
            this.SuspendLayout();
            // 
            // tpgCapoSetup
            // 
            this.tpgCapoSetup.Controls.Add(this.lblLengthUnit);
            this.tpgCapoSetup.Controls.Add(this.txbLengthDUT);
            this.tpgCapoSetup.Controls.Add(this.lblLengthDUT);
            this.tpgCapoSetup.Controls.Add(this.cbxLengthCorrection);
            this.tpgCapoSetup.Controls.Add(this.lblLengthCorrectionType);
            this.tpgCapoSetup.Controls.Add(this.lblQualAssist);
            this.tpgCapoSetup.Controls.Add(this.cbxQualAssistant);
            this.tpgCapoSetup.Controls.Add(this.lblDissipationFactor);
            this.tpgCapoSetup.Controls.Add(this.cbxDisFactor);
            this.tpgCapoSetup.Location = new System.Drawing.Point(0, 0);
            this.tpgCapoSetup.Name = "tpgCapoSetup";
            this.tpgCapoSetup.Size = new System.Drawing.Size(320, 164);
            // 
            // lblQualAssist
            // 
            this.lblQualAssist.Location = new System.Drawing.Point(16, 43);
            this.lblQualAssist.Name = "lblQualAssist";
            this.lblQualAssist.Size = new System.Drawing.Size(125, 20);
            this.lblQualAssist.Text = "Qualtity Assisatant";
            // 
            // cbxQualAssistant
            // 
            this.cbxQualAssistant.Location = new System.Drawing.Point(162, 40);
            this.cbxQualAssistant.Name = "cbxQualAssistant";
            this.cbxQualAssistant.Size = new System.Drawing.Size(131, 23);
            this.cbxQualAssistant.TabIndex = 6;
            // 
            // lblDissipationFactor
            // 
            this.lblDissipationFactor.Location = new System.Drawing.Point(16, 14);
            this.lblDissipationFactor.Name = "lblDissipationFactor";
            this.lblDissipationFactor.Size = new System.Drawing.Size(125, 20);
            this.lblDissipationFactor.Text = "Dissipation Factor";
            // 
            // cbxDisFactor
            // 
            this.cbxDisFactor.Location = new System.Drawing.Point(162, 11);
            this.cbxDisFactor.Name = "cbxDisFactor";
            this.cbxDisFactor.Size = new System.Drawing.Size(131, 23);
            this.cbxDisFactor.TabIndex = 4;
            // 
            // lblLengthCorrectionType
            // 
            this.lblLengthCorrectionType.Location = new System.Drawing.Point(16, 72);
            this.lblLengthCorrectionType.Name = "lblLengthCorrectionType";
            this.lblLengthCorrectionType.Size = new System.Drawing.Size(125, 20);
            this.lblLengthCorrectionType.Text = "Length Correction";
            // 
            // cbxLengthCorrection
            // 
            this.cbxLengthCorrection.Location = new System.Drawing.Point(162, 69);
            this.cbxLengthCorrection.Name = "cbxLengthCorrection";
            this.cbxLengthCorrection.Size = new System.Drawing.Size(131, 23);
            this.cbxLengthCorrection.TabIndex = 10;
            // 
            // lblLengthDUT
            // 
            this.lblLengthDUT.Location = new System.Drawing.Point(16, 101);
            this.lblLengthDUT.Name = "lblLengthDUT";
            this.lblLengthDUT.Size = new System.Drawing.Size(125, 20);
            this.lblLengthDUT.Text = "Length Testobject";
            // 
            // txbLengthDUT
            // 
            this.txbLengthDUT.Location = new System.Drawing.Point(162, 101);
            this.txbLengthDUT.Name = "txbLengthDUT";
            this.txbLengthDUT.Size = new System.Drawing.Size(113, 20);
            this.txbLengthDUT.TabIndex = 13;
            this.txbLengthDUT.Text = "textBox21";
            // 
            // lblLengthUnit
            // 
            this.lblLengthUnit.Location = new System.Drawing.Point(281, 101);
            this.lblLengthUnit.Name = "lblLengthUnit";
            this.lblLengthUnit.Size = new System.Drawing.Size(125, 20);
            this.lblLengthUnit.Text = "m";
            // 
            // uctlSetupCapoOptions
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.tpgCapoSetup);
            this.Name = "uctlSetupCapoOptions";
            this.Size = new System.Drawing.Size(320, 164);
            this.tpgCapoSetup.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private Resco.Controls.CommonControls.TabPage tpgCapoSetup;
        private System.Windows.Forms.Label lblDissipationFactor;
        private System.Windows.Forms.ComboBox cbxDisFactor;
        private System.Windows.Forms.Label lblQualAssist;
        private System.Windows.Forms.ComboBox cbxQualAssistant;
        private System.Windows.Forms.Label lblLengthUnit;
        private Peldetix.Library.CE.Controls.TextBox2 txbLengthDUT;
        private System.Windows.Forms.Label lblLengthDUT;
        private System.Windows.Forms.ComboBox cbxLengthCorrection;
        private System.Windows.Forms.Label lblLengthCorrectionType;
    }
}
