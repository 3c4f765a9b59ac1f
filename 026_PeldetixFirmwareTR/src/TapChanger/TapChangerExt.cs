/*
 * Dialog that shows the external tap positions of a transformer's primary and secondary winding
 * and lets the user step through them. When both windings have more than one tap, it also lets the
 * user choose which side carries the tap changer. The constructor fills one TapChangerExtControl
 * per winding, hides the panel of a winding with a single tap, shrinks the form to the panels that
 * remain and colours everything with the configured panel colour. The chosen side is exposed
 * through TapChangerSide. The tap positions stay in the two public tapChangerPrimary and
 * tapChangerSecondary controls.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using Peldetix.DataAdapter;
using Peldetix.Firmware.TR.Res;
using Peldetix.Library.CE.Forms;

namespace Peldetix.Firmware.TR.TapChanger
{
    /// <summary>
    /// Dialog for external tap-changer
    /// </summary>
    partial class TapChangerExt : PopUpForm
    {
        internal TapChangerExt(Transformer Trafo, Peldetix.DataAdapter.DataAdapter.WS TCSide,
            TrafoProfilStructure.SetupTapsRow[] TapsPrimary, TrafoProfilStructure.WindingSystemRow WindingPrimary, int IndexPrimary,
            TrafoProfilStructure.SetupTapsRow[] TapsSecondary, TrafoProfilStructure.WindingSystemRow WindingSecondary, int IndexSecondary)
        {
            InitializeComponent();
            CenterForm();
            btnOK.Text = MainRes.MB_btnOK;
            Text = MainRes.TapChangerSelection_Title;
            lblTC.Text = MainRes.TapChangerSelection_ExtTap;
            FormLocationMod += new FormLocationModDelegate(TapChangerExt_FormLocationMod);
            // Kept so TapChangerSide can report the second winding's own winding system, which
            // need not be Secondary.
            WindingSystemSec = WindingSecondary.WindingSystem;
            // Checking one radio button raises its CheckedChanged handler, which clears the other,
            // so exactly one side ends up checked.
            if (TCSide == Peldetix.DataAdapter.DataAdapter.WS.Primary)
                rBTCPrim.Checked = true;
            else
                rBTCSec.Checked = true;
            tapChangerPrimary.SetTaps(TapsPrimary, WindingPrimary, IndexPrimary);
            tapChangerSecondary.SetTaps(TapsSecondary, WindingSecondary, IndexSecondary);
            // A winding with a single tap has nothing to step, so its panel is hidden and the
            // secondary panel takes the top slot at (0,0).
            if (TapsPrimary.Length == 1)
            {
                pnlTapsPrim.Visible = false;
                pnlTapsSec.Location = pnlTapsPrim.Location;
            }
            else if (TapsSecondary.Length == 1)
            {
                pnlTapsSec.Visible = false;
                pnlTapsSec.Location = pnlTapsPrim.Location;
            }
            // Choosing the side only makes sense when both windings have several taps; otherwise
            // the selector column is hidden and both panels widen over it.
            if (TapsPrimary.Length <= 1 || TapsSecondary.Length <= 1)
            {
                lblTC.Visible = false;
                rBTCPrim.Visible = false;
                rBTCSec.Visible = false;
                pnlTapsPrim.Width = pnlTaps.Width;
                pnlTapsSec.Width = pnlTaps.Width;
            }
            // h is the strip below the tap area that holds the OK button, and it stays fixed while
            // pnlTaps shrinks to end at the secondary panel. Example: with one panel hidden,
            // pnlTapsSec sits at 0 with height 71, so pnlTaps gets height 71. Its bottom moves
            // from 145 to 74, the form shrinks by 71 pixels, and the bottom-anchored OK button
            // follows.
            int h = Height - pnlTaps.Bottom;
            pnlTaps.Height = pnlTapsSec.Bottom;
            Height = pnlTaps.Bottom + h;
            // The form and all three panels get the same configured colour that each
            // TapChangerExtControl sets on itself, so the controls blend in.
            Color c = Config.GetInstance.ColorPanel.Value;
            pnlTaps.BackColor = c;
            pnlTapsPrim.BackColor = c;
            this.pnlTapsSec.BackColor = c;
            BackColor = c;
        }

        /// <summary>
        /// If you are changing tap-changer side to primary/secondary, you don't know what is the TCSIDE from the trafo object
        /// </summary>
        internal Peldetix.DataAdapter.DataAdapter.WS TapChangerSide { get { if (rBTCPrim.Checked) return Peldetix.DataAdapter.DataAdapter.WS.Primary; return WindingSystemSec; } }

        /// <summary>
        /// Second tapchanger can be on several Winding-Systems, this is the Name of it.
        /// </summary>
        Peldetix.DataAdapter.DataAdapter.WS WindingSystemSec = Peldetix.DataAdapter.DataAdapter.WS.Secondary;

        private void btnOK_Click(object sender, System.EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// The two radio buttons sit in different panels, so Windows Forms does not group them, and
        /// these handlers keep them exclusive. The nested handler finds the value already matching,
        /// so no further change event fires and the recursion stops.
        /// </summary>
        private void rBTCPrim_CheckedChanged(object sender, EventArgs e)
        {
            rBTCSec.Checked = !rBTCPrim.Checked;
        }

        private void rBTCSec_CheckedChanged(object sender, EventArgs e)
        {
            rBTCPrim.Checked = !rBTCSec.Checked;
        }

        /// <summary>
        /// Handler for the base form's FormLocationMod delegate; it moves the proposed location 10
        /// pixels up.
        /// </summary>
        private void TapChangerExt_FormLocationMod(ref Point Location)
        {
            Location = new Point(Location.X, Location.Y - 10);
        }

        /// <summary>
        /// Shows the dialog (overridden to move the root focus)
        /// </summary>
        /// <returns></returns>
        internal new DialogResult ShowDialog()
        {
            // Because this method is declared new, it runs only when called through a
            // TapChangerExt reference; a PopUpForm or Form reference reaches base.ShowDialog
            // without moving the focus.
            pnlTaps.Focus();
            return base.ShowDialog();
        }
    }
}
