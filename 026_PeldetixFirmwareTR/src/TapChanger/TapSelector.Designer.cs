namespace Peldetix.Firmware.TR.TapChanger
{
    partial class TapSelector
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
            this.TapsSelect = new TapsViewTR();
            this.SuspendLayout();
            // 
            // TapsSelect
            // 
            this.TapsSelect.Location = new System.Drawing.Point(0, 0);
            this.TapsSelect.Name = "TapsSelect";
            this.TapsSelect.Size = new System.Drawing.Size(236, 193);
            this.TapsSelect.TabIndex = 0;
            // 
            // TapSelector
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(237, 193);
            this.Controls.Add(this.TapsSelect);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TapSelector";
            this.Text = "Edit Taps Unom";
            this.ResumeLayout(false);
        }

        public TapsViewTR TapsSelect;
    }
}
