/*
 * A debug form for trying VistaButton colors. The constructor fills six swatch buttons from the
 * sample button's three gradient sets. The checkbox switches the sample between enabled and
 * disabled. Each swatch click only repaints the sample, and the form background is painted as a
 * blue-to-wheat gradient.
 */
namespace Peldetix.Firmware.TR.Settings
{
    using Peldetix.Library.CE.Forms;
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using Resco.Controls.OutlookControls;

    public partial class DebugVistaButtonColors : ExtendedForm
    {
        public DebugVistaButtonColors()
        {
            this.InitializeComponent();
 
            Peldetix.Firmware.TR.Controls.VistaButton vb = this.vistaButton1;

            // Start and end swatches of each state both take that gradient's BorderColor, so each
            // pair shows the same color.
            this.btnColorDefaultStart.BackColor = vb.gcInactive.BorderColor;
            this.btnColorDefaultEnd.BackColor = vb.gcInactive.BorderColor;
            this.btnColorPressedStart.BackColor = vb.gcPressed.BorderColor;
            this.btnColorPressedEnd.BackColor = vb.gcPressed.BorderColor;
            this.btnColorDisabledStart.BackColor = vb.gcDisabled.BorderColor;
            this.btnColorDisabledEnd.BackColor = vb.gcDisabled.BorderColor;
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void chkEnabled_CheckStateChanged(object sender, EventArgs e)
        {
            this.vistaButton1.Enabled = this.chkEnabled.Checked;
        }

        /// <summary>
        /// Disposes the designer container, if one exists, before the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }


        /// <summary>
        /// All six swatch handlers only call Refresh, so the sample is redrawn with its current
        /// colors.
        /// </summary>
        private void btnColorDefaultStart_Click(object sender, EventArgs e)
        {
            this.vistaButton1.Refresh();
        }

        private void btnColorDefaultEnd_Click(object sender, EventArgs e)
        {
            this.vistaButton1.Refresh();
        }

        private void btnColorPressedStart_Click(object sender, EventArgs e)
        {
            this.vistaButton1.Refresh();
        }

        private void btnColorPressedEnd_Click(object sender, EventArgs e)
        {
            this.vistaButton1.Refresh();
        }

        private void btnColorDisabledStart_Click(object sender, EventArgs e)
        {
            this.vistaButton1.Refresh();
        }

        private void btnColorDisabledEnd_Click(object sender, EventArgs e)
        {
            this.vistaButton1.Refresh();
        }

        /// <summary>
        /// Fills the whole client area with a gradient running bottom to top, from blue to wheat.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            GradientColor gc = new GradientColor(Color.Blue, Color.Wheat, FillDirection.BottomToTop);
            gc.DrawGradient(e.Graphics, new Rectangle(0, 0, this.Width, this.Height));
        }
    }
}
