/*
 * Read-only text viewer shown modally in a fixed dialog. The static ShowDialog builds a private
 * instance, sets the caption and text, shows it and disposes it afterwards.
 */
using System;
using System.Windows.Forms;

namespace Peldetix.Library.CE.Forms
{
    public class StringViewer2 : ExtendedForm
    {
        private System.ComponentModel.IContainer components;
        private TextBox txtInfo;

        protected override void Dispose(Boolean disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.txtInfo = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // txtInfo
            // 
            this.txtInfo.BackColor = System.Drawing.Color.White;
            this.txtInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtInfo.Font = new System.Drawing.Font("Courier New", 8F, System.Drawing.FontStyle.Regular);
            this.txtInfo.ForeColor = System.Drawing.Color.Black;
            this.txtInfo.Location = new System.Drawing.Point(0, 0);
            this.txtInfo.Multiline = true;
            this.txtInfo.Name = "txtInfo";
            this.txtInfo.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtInfo.Size = new System.Drawing.Size(252, 173);
            this.txtInfo.TabIndex = 0;
            this.txtInfo.Text = "Info";
            // 
            // StringViewer2
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(252, 173);
            this.Controls.Add(this.txtInfo);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.FullScreen = false;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "StringViewer2";
            this.Text = "SysInfo";
            this.ResumeLayout(false);

        }

        public static System.Windows.Forms.DialogResult ShowDialog(String caption, String text)
        {
            using (var f = new StringViewer2())
            {
                f.Text = caption;
                // Turns each two-character backslash-r backslash-n sequence in text into a real
                // line break. Replace is called on text, so text must not be null.
                f.txtInfo.Text = text.Replace(@"\r\n", "\r\n");
                f.ShowDialog();
            }
            // The dialog's own result is discarded, so callers always get Cancel.
            return DialogResult.Cancel;
        }

        private StringViewer2()
        {
            InitializeComponent();
            CenterForm();
        }
    }
}
