/*
 * User control wrapping one panel for transformer setup content. The panel is anchored on all
 * sides, so it resizes with the control, and its colour is exposed through cPanelContent.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Peldetix.Firmware.TR.MeasurementData
{
    public class TransformerViewContent : System.Windows.Forms.UserControl
    {
        private IContainer components;
        public Panel pnlContentTrafoSetup;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.pnlContentTrafoSetup = new Panel();
            base.SuspendLayout();
            this.pnlContentTrafoSetup.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top | AnchorStyles.Bottom;
            this.pnlContentTrafoSetup.BackColor = Color.Goldenrod;
            this.pnlContentTrafoSetup.Location = new Point(0, 0);
            this.pnlContentTrafoSetup.Name = "pnlContentTrafoSetup";
            this.pnlContentTrafoSetup.Size = new Size(0xee, 0x79);
            base.AutoScaleDimensions = new System.Drawing.SizeF(96f, 96f);
            base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            base.BackColor = Color.Transparent;
            base.Controls.Add(this.pnlContentTrafoSetup);
            base.Name = "TransformerViewContent2";
            base.Size = new Size(0xee, 0x79);
            base.ResumeLayout(false);
        }

        public TransformerViewContent()
        {
            this.InitializeComponent();
        }
        /// <summary>
        /// The getter reports the panel's height while the setter resizes the control itself, which
        /// the anchored panel then follows.
        /// </summary>
        public int Height 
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
    }
}
