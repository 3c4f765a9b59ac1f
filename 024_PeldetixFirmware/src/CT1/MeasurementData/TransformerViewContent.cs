/*
 * Wraps one panel, anchored to every edge so it tracks the control's size, and exposes the panel's
 * height and background color.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Peldetix.Firmware.CT1.MeasurementData
{
	public class TransformerViewContent : UserControl
	{
		private IContainer components;

		public Panel pnlContentTrafoSetup;

		/// <summary>
		/// The getter reports the inner panel's height, but the setter resizes the control itself,
		/// and the anchored panel follows.
		/// </summary>
		public new int Height
		{
			get
			{
				return pnlContentTrafoSetup.Height;
			}
			set
			{
				base.Height = value;
			}
		}
		public Color cPanelContent
		{
			get
			{
				return pnlContentTrafoSetup.BackColor;
			}
			set
			{
				pnlContentTrafoSetup.BackColor = value;
			}
		}
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		private void InitializeComponent()
		{
			this.pnlContentTrafoSetup = new System.Windows.Forms.Panel();
			base.SuspendLayout();
			this.pnlContentTrafoSetup.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.pnlContentTrafoSetup.BackColor = System.Drawing.Color.Goldenrod;
			this.pnlContentTrafoSetup.Location = new System.Drawing.Point(0, 0);
			this.pnlContentTrafoSetup.Name = "pnlContentTrafoSetup";
			this.pnlContentTrafoSetup.Size = new System.Drawing.Size(238, 121);
			base.AutoScaleDimensions = new System.Drawing.SizeF(96f, 96f);
			base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.Color.Transparent;
			base.Controls.Add(this.pnlContentTrafoSetup);
			base.Name = "TransformerViewContent2";
			base.Size = new System.Drawing.Size(238, 121);
			base.ResumeLayout(false);
		}
		public TransformerViewContent()
		{
			InitializeComponent();
		}
	}
}
