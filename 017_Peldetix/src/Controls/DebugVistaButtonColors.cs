/*
 * A form for inspecting a VistaButton's colors. On construction it shows the button's start, end
 * and border colors for the inactive, pressed and disabled states as swatch backgrounds. Clicking
 * a swatch repaints the sample button, and a checkbox toggles Enabled on both sample buttons.
 */
using System;
using Peldetix.Library;
using Peldetix.Library.CE;
using System.Windows.Forms;
using System.Drawing;
using Peldetix.Library.CE.Forms;
using Resco.Controls.OutlookControls;
using Resco;

namespace Peldetix.Controls
{
    public partial class DebugVistaButtonColors : ExtendedForm
    {
        public DebugVistaButtonColors()
        {
            InitializeComponent();
            VistaButton vb = vistaButton1;
            // Each row holds one state: start color, end color, border color.
            this.btnColorDefaultStart.BackColor = vb.gcInactive.GC.StartColor;
            this.btnColorDefaultEnd.BackColor = vb.gcInactive.GC.EndColor;
            this.btnColorDefaultBoarder.BackColor = vb.gcInactive.BorderColor;

            this.btnColorPressedStart.BackColor = vb.gcPressed.GC.StartColor;
            this.btnColorPressedEnd.BackColor = vb.gcPressed.GC.EndColor;
            this.btnColorPressedBoarder.BackColor = vb.gcPressed.BorderColor;

            this.btnColorDisabledStart.BackColor = vb.gcDisabled.GC.StartColor;
            this.btnColorDisabledEnd.BackColor = vb.gcDisabled.GC.EndColor;
            this.btnColorDisabledBoarder.BackColor = vb.gcDisabled.BorderColor;

        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void chkEnabled_CheckStateChanged(object sender, EventArgs e)
        {
            // Drives both sample buttons from the one checkbox so their enabled and disabled looks
            // can be compared.
            imageButton1.Enabled = vistaButton1.Enabled = this.chkEnabled.Checked;
        }

        private void btnColorRefresh(object sender,EventArgs e)
        {
            // Shared click handler for the start and end swatches; the border swatches have no
            // click handler.
            this.vistaButton1.Refresh();
        }


        protected override void OnPaint(PaintEventArgs e)
        {
            // Fills the whole client area with a bottom-to-top blue-to-wheat gradient behind the
            // controls.
            GradientColor gc = new GradientColor(Color.Blue, Color.Wheat, FillDirection.BottomToTop);
            gc.DrawGradient(e.Graphics, new Rectangle(0, 0, Width, Height));
        }

        
    }
}
