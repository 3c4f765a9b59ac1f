namespace Peldetix.Controls.Controls.Gen
{
    partial class ucDspValue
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.lbl = new System.Windows.Forms.Label();
            this.lblUnit = new System.Windows.Forms.Label();
            this.txbValue = new Peldetix.Library.CE.Controls.TextBox2();
            this.SuspendLayout();
            // 
            // lbl
            // 
            this.lbl.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular);
            this.lbl.Location = new System.Drawing.Point(0, 0);
            this.lbl.Name = "lbl";
            this.lbl.Size = new System.Drawing.Size(48, 20);
            this.lbl.Text = "Grösse";
            // 
            // lblUnit
            // 
            this.lblUnit.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular);
            this.lblUnit.Location = new System.Drawing.Point(135, 1);
            this.lblUnit.Name = "lblUnit";
            this.lblUnit.Size = new System.Drawing.Size(40, 20);
            this.lblUnit.Text = "ppm";
            // 
            // txbValue
            // 
            this.txbValue.Enabled = false;
            this.txbValue.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular);
            this.txbValue.Location = new System.Drawing.Point(43, 0);
            this.txbValue.Name = "txbValue";
            this.txbValue.Size = new System.Drawing.Size(86, 20);
            this.txbValue.TabIndex = 2;
            // 
            // ucDspValue
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.txbValue);
            this.Controls.Add(this.lblUnit);
            this.Controls.Add(this.lbl);
            this.Name = "ucDspValue";
            this.Size = new System.Drawing.Size(173, 21);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Label lbl;
        private System.Windows.Forms.Label lblUnit;
        private Peldetix.Library.CE.Controls.TextBox2 txbValue;
    }
}
