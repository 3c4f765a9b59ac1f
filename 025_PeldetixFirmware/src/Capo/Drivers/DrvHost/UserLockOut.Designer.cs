using System;

namespace Peldetix.Firmware.Capo.Drivers.DrvHost
{
    partial class UserLockOut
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnSetLocal = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // btnSetLocal
            // 
            this.btnSetLocal.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.btnSetLocal.Location = new System.Drawing.Point(85, 84);
            this.btnSetLocal.Name = "btnSetLocal";
            this.btnSetLocal.Size = new System.Drawing.Size(146, 52);
            this.btnSetLocal.TabIndex = 0;
            this.btnSetLocal.Text = "Set Local";
            this.btnSetLocal.Click += new System.EventHandler(this.btnSetLocal_Click);
            // 
            // UserLockOut
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(368, 265);
            this.ControlBox = false;
            this.Controls.Add(this.btnSetLocal);
            this.FullScreen = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UserLockOut";
            this.Text = "Debug Messages";
            this.TopMost = true;
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button btnSetLocal;
    }
}
