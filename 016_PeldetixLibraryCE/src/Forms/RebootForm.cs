/*
 * Shows a borderless "Rebooting......" notice, lets it paint, waits, then asks the active base
 * board to reboot. The static Reboot methods are the entry points, and they block the calling
 * thread for the whole wait.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Peldetix.Library.CE.BaseBoards;
using System.Threading;

namespace Peldetix.Library.CE.Forms
{
    public class RebootForm : ExtendedForm
    {
        private System.ComponentModel.IContainer components;
        private Label label1;

        public RebootForm()
        {
            InitializeComponent();
        }

        public static void Reboot()
        {
            // The default wait is 2000 ms.
            Reboot(2000);
        }

        public static void Reboot(int wait)
        {
            new RebootForm().Show();
            // DoEvents lets the newly shown form paint before Sleep blocks the UI thread; without
            // it the notice may stay blank.
            Application.DoEvents();
            Thread.Sleep(wait);
            ActualBaseBoard.ActBaseBoard.Reboot(true);
        }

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
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
            this.label1.Location = new System.Drawing.Point(0, 97);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(331, 24);
            this.label1.Text = "Rebooting......";
            this.label1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // RebootForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(331, 228);
            this.ControlBox = false;
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "RebootForm";
            this.Text = "RebootForm";
            this.ResumeLayout(false);

        }

    }
}
