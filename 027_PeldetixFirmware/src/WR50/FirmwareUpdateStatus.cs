/*
 * Shows a fixed, always-on-top status window that collects progress text. Each AppendLine call
 * adds one line to a single label and then pumps the message queue, so the text repaints while the
 * caller keeps running on the UI thread.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using Peldetix.Library.CE.Forms;

using Peldetix.Firmware.WR50.Drivers;

namespace Peldetix.Firmware.WR50
{
	/// <summary>
	/// Summary description for FirmwareUpdateStatus.
	/// </summary>
	public class FirmwareUpdateStatus : ExtendedForm
	{
		private System.Windows.Forms.Label lblInfo;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);

		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{ Peldetix.Library.CE.Resources.ComponentResourceManager resources = new Peldetix.Library.CE.Resources.ComponentResourceManager(typeof(FirmwareUpdateStatus));
			this.lblInfo = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// lblInfo
			// 
			resources.ApplyResources(this.lblInfo, "lblInfo");
			this.lblInfo.Name = "lblInfo";
			// 
			// FirmwareUpdateStatus
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			resources.ApplyResources(this, "$this");
			this.BackColor = System.Drawing.Color.DarkGray;
			this.ControlBox = false;
			this.Controls.Add(this.lblInfo);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FirmwareUpdateStatus";
			this.Load += new System.EventHandler(this.FirmwareUpdateStatus_Load);
			this.ResumeLayout(false);

		}
		#endregion

        public FirmwareUpdateStatus()
        {
            InitializeComponent();
            CenterForm();
        }

        public void AppendLine(string strLine)
        { lblInfo.Text += strLine + "\r\n";
          // DoEvents handles pending window messages, which lets the label repaint during a long
          // operation on this thread. Other queued input, such as clicks, can also run here, in
          // the middle of the caller's work.
          Application.DoEvents();
        }

        private void FirmwareUpdateStatus_Load(object sender, EventArgs e)
        {
            SetAlwaysOnTop();

        }

	}
}
