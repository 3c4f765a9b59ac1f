namespace Peldetix.Firmware.TR.MeasurementData
{
    partial class TransformerViewResultOne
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
            this.lblTitle = new System.Windows.Forms.Label();
            this.lblDes = new System.Windows.Forms.Label();
            this.rbActive = new System.Windows.Forms.RadioButton();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.Location = new System.Drawing.Point(29, 4);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(177, 19);
            this.lblTitle.Text = "Results";
            // 
            // lblDes
            // 
            this.lblDes.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.lblDes.Location = new System.Drawing.Point(45, 21);
            this.lblDes.Name = "lblDes";
            this.lblDes.Size = new System.Drawing.Size(161, 15);
            this.lblDes.Text = "Results";
            // 
            // rbActive
            // 
            this.rbActive.Location = new System.Drawing.Point(3, 5);
            this.rbActive.Name = "rbActive";
            this.rbActive.Size = new System.Drawing.Size(20, 20);
            this.rbActive.TabIndex = 4;
            // 
            // TransformerViewResultOne
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.rbActive);
            this.Controls.Add(this.lblDes);
            this.Controls.Add(this.lblTitle);
            this.Name = "TransformerViewResultOne";
            this.Size = new System.Drawing.Size(238, 41);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.Label lblDes;
        public System.Windows.Forms.RadioButton rbActive;
    }
}
