namespace Peldetix.Firmware.WR50.Controls
{
    partial class WRMuxControl3
    {
        private global::System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
            this.StdFontLbl.Dispose();
            this.StdFontCtr.Dispose();
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.lblPos = new System.Windows.Forms.Label();
            this.lblMin = new System.Windows.Forms.Label();
            this.rBtAuxA = new Peldetix.Firmware.WR50.Controls.RadioButtonExt2();
            this.rBtAuxB = new Peldetix.Firmware.WR50.Controls.RadioButtonExt2();
            this.rBtAuxC = new Peldetix.Firmware.WR50.Controls.RadioButtonExt2();
            this._lblBez = new System.Windows.Forms.Label();
            this._lblRelCd = new System.Windows.Forms.Label();
            this.btnSetLabel = new System.Windows.Forms.Button();
            this.cbExpert = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // lblPos
            // 
            this.lblPos.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.lblPos.Location = new System.Drawing.Point(165, 98);
            this.lblPos.Name = "lblPos";
            this.lblPos.Size = new System.Drawing.Size(24, 23);
            this.lblPos.Text = "+";
            // 
            // lblMin
            // 
            this.lblMin.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.lblMin.Location = new System.Drawing.Point(213, 98);
            this.lblMin.Name = "lblMin";
            this.lblMin.Size = new System.Drawing.Size(24, 23);
            this.lblMin.Text = "-";
            // 
            // rBtAuxA
            // 
            this.rBtAuxA.Location = new System.Drawing.Point(0, 29);
            this.rBtAuxA.Name = "rBtAuxA";
            this.rBtAuxA.Size = new System.Drawing.Size(100, 23);
            // 
            // rBtAuxB
            // 
            this.rBtAuxB.Location = new System.Drawing.Point(0, 57);
            this.rBtAuxB.Name = "rBtAuxB";
            this.rBtAuxB.Size = new System.Drawing.Size(100, 23);
            // 
            // rBtAuxC
            // 
            this.rBtAuxC.Location = new System.Drawing.Point(0, 0);
            this.rBtAuxC.Name = "rBtAuxC";
            this.rBtAuxC.Size = new System.Drawing.Size(100, 23);
            // 
            // _lblBez
            // 
            this._lblBez.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this._lblBez.Location = new System.Drawing.Point(190, 37);
            this._lblBez.Name = "_lblBez";
            this._lblBez.Size = new System.Drawing.Size(97, 23);
            this._lblBez.Text = "Bez";
            // 
            // _lblRelCd
            // 
            this._lblRelCd.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this._lblRelCd.Location = new System.Drawing.Point(190, 57);
            this._lblRelCd.Name = "_lblRelCd";
            this._lblRelCd.Size = new System.Drawing.Size(97, 23);
            this._lblRelCd.Text = "RC";
            // 
            // btnSetLabel
            // 
            this.btnSetLabel.Location = new System.Drawing.Point(165, 153);
            this.btnSetLabel.Name = "btnSetLabel";
            this.btnSetLabel.Size = new System.Drawing.Size(72, 23);
            this.btnSetLabel.TabIndex = 7;
            this.btnSetLabel.Text = "Set Labels";
            this.btnSetLabel.Click += new System.EventHandler(this.bntSetLabel_Click);
            // 
            // cbExpert
            // 
            this.cbExpert.Location = new System.Drawing.Point(155, 5);
            this.cbExpert.Name = "cbExpert";
            this.cbExpert.Size = new System.Drawing.Size(99, 17);
            this.cbExpert.TabIndex = 15;
            this.cbExpert.Text = "checkBox1";
            this.cbExpert.CheckStateChanged += new System.EventHandler(this.cbExpert_CheckStateChanged);
            // 
            // WRMuxControl3
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.cbExpert);
            this.Controls.Add(this.btnSetLabel);
            this.Controls.Add(this.lblMin);
            this.Controls.Add(this.lblPos);
            this.Controls.Add(this.rBtAuxA);
            this.Controls.Add(this.rBtAuxB);
            this.Controls.Add(this.rBtAuxC);
            this.Controls.Add(this._lblBez);
            this.Controls.Add(this._lblRelCd);
            this.Name = "WRMuxControl3";
            this.Size = new System.Drawing.Size(310, 180);
            this.ResumeLayout(false);

        }
        #endregion

        private System.Windows.Forms.Label lblPos;
        private System.Windows.Forms.Label lblMin;
        private RadioButtonExt2 rBtAuxA;
        private RadioButtonExt2 rBtAuxB;
        private RadioButtonExt2 rBtAuxC;
        public System.Windows.Forms.Label _lblBez;
        public System.Windows.Forms.Label _lblRelCd;
        private System.Windows.Forms.Button btnSetLabel;
        private System.Windows.Forms.CheckBox cbExpert;

    }
}
