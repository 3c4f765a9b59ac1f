namespace Peldetix.Controls
{
    partial class SaveAs
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private Resco.Controls.OutlookControls.ImageButton btnArchiv;
        private Resco.Controls.OutlookControls.ImageButton btnUSBKey;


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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            Peldetix.Library.CE.Resources.ComponentResourceManager resources = new Peldetix.Library.CE.Resources.ComponentResourceManager(typeof(SaveAs));
            this.btnArchiv = new Resco.Controls.OutlookControls.ImageButton();
            this.btnUSBKey = new Resco.Controls.OutlookControls.ImageButton();
            ((System.ComponentModel.ISupportInitialize)(this.btnArchiv)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnUSBKey)).BeginInit();
            this.SuspendLayout();
            // 
            // btnArchiv
            // 
            this.btnArchiv.AutoTransparent = false;
            this.btnArchiv.Enabled = false;
            this.btnArchiv.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
            this.btnArchiv.ImageDefault = ((System.Drawing.Image)(resources.GetObject("btnArchiv.ImageDefault")));
            this.btnArchiv.Location = new System.Drawing.Point(3, 3);
            this.btnArchiv.Name = "btnArchiv";
            this.btnArchiv.Size = new System.Drawing.Size(90, 61);
            this.btnArchiv.TabIndex = 0;
            this.btnArchiv.Click += new System.EventHandler(this.btnArchiv_Click);
            // 
            // btnUSBKey
            // 
            this.btnUSBKey.AutoTransparent = false;
            this.btnUSBKey.Enabled = false;
            this.btnUSBKey.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
            this.btnUSBKey.ImageDefault = ((System.Drawing.Image)(resources.GetObject("btnUSBKey.ImageDefault")));
            this.btnUSBKey.Location = new System.Drawing.Point(99, 3);
            this.btnUSBKey.Name = "btnUSBKey";
            this.btnUSBKey.Size = new System.Drawing.Size(89, 61);
            this.btnUSBKey.TabIndex = 1;
            this.btnUSBKey.Click += new System.EventHandler(this.btnUSBKey_Click);
            // 
            // SaveAs
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(195, 70);
            this.Controls.Add(this.btnUSBKey);
            this.Controls.Add(this.btnArchiv);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SaveAs";
            this.Text = "Save Location";
            ((System.ComponentModel.ISupportInitialize)(this.btnArchiv)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnUSBKey)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
