/*
 * User control that shows one winding's current tap, with first, previous, next and last buttons
 * plus a tap button that opens a TapSelector list. SetTaps supplies the taps, the winding and the
 * start index. Every change of CurrentTapIndex rewrites the tap button text and calls SetEnable,
 * which enables only the navigation buttons whose target stays inside the array; this is what
 * keeps the unchecked index in range.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using Resco.Controls.OutlookControls;

using Peldetix.Library.CE;
using Peldetix.Library.CE.Forms;

using Peldetix.DataAdapter;
using Peldetix.Library.TR;
using Peldetix.Firmware.TR.DataAdapters;

using Peldetix.Firmware.TR.Controls;

namespace Peldetix.Firmware.TR.TapChanger
{
    partial class TapChangerExtControl : UserControl
    {
        /// <summary>
        /// Shared by all instances: F1 is used when the tap text includes a voltage, and the larger
        /// F2 when only the tap name is shown.
        /// </summary>
        private static Font F1 = new Font("Tahoma", 11, FontStyle.Bold);
        private static Font F2 = new Font("Tahoma", 14, FontStyle.Bold);

        internal TapChangerExtControl() {
            InitializeComponent();
            // Measurement singleton, handed to TapSelector when the tap button is clicked.
            ActTrafo = DataAdapterMeasurement.GetInstance;
            BackColor = Config.GetInstance.ColorPanel.Value;
        }

        TrafoProfilStructure.SetupTapsRow[] Taps;
        TrafoProfilStructure.WindingSystemRow Winding;
        internal Transformer ActTrafo;

        int _CurrentTapIndex;
        internal int CurrentTapIndex
        {
            get { return _CurrentTapIndex; }
            // No bounds check is done: Taps must be set and value must lie within 0..Length-1, and
            // the step buttons rely on SetEnable for that.
            set {
                _CurrentTapIndex = value;
                // Unom is scaled by 0.001 and shown with a kV suffix, with fewer decimals as the
                // value grows. Example: a rounded 110 is above 99.995 and becomes "name
                // (110.00kV)", while 20 gives "name (20.000kV)".
                float v = (float)Taps[value].Unom * 0.001f;
                v = Config.GetInstance.TRDevice.RoundNomVoltage( v );
                lblTap.Text = Taps[value].Bezeichnung;
                if ( v != 0 ) {
                    if ( v > 999.95 )
                        btnTap.TextDefault = string.Format( "{0} ({1:F1}kV)", Taps[value].Bezeichnung, v );
                    else if ( v > 99.995 )
                        btnTap.TextDefault = string.Format( "{0} ({1:F2}kV)", Taps[value].Bezeichnung, v );
                    else
                        btnTap.TextDefault = string.Format( "{0} ({1:F3}kV)", Taps[value].Bezeichnung, v );
                    btnTap.Font = F1;
                }
                else {
                    btnTap.TextDefault = string.Format( "{0}", Taps[value].Bezeichnung, v );
                    btnTap.Font = F2;
                }
                SetEnable();
                // Once a tap is set the label is hidden; the button carries the text and is
                // repainted to show it.
                lblTap.Visible = false;
                btnTap.Refresh();
            }
        }

        internal TrafoProfilStructure.SetupTapsRow CurrentTap { get { return Taps[CurrentTapIndex]; } }

        /// <summary>
        /// Declared new so that setting it also refreshes the navigation buttons; through a Control
        /// reference only the base property is set and SetEnable is skipped.
        /// </summary>
        internal new bool Enabled
        {
            get { return base.Enabled; }
            set { base.Enabled = value; SetEnable(); }
        }

        private void SetEnable() {
            // Before SetTaps there is nothing to index, so the buttons keep their current state.
            if ( Taps == null )
                return;
            btnFirst.Enabled = Enabled && CurrentTapIndex != 0; 
            btnLast.Enabled = Enabled && !( CurrentTapIndex == Taps.Length - 1 );
            btnNext.Enabled = Enabled && ( CurrentTapIndex < Taps.Length - 1 );
            btnPrev.Enabled = Enabled && ( CurrentTapIndex > 0 );
        }

        /// <summary>
        /// Taps is assigned before CurrentTapIndex because the setter reads it; an empty array or
        /// an out-of-range index throws there.
        /// </summary>
        internal void SetTaps( TrafoProfilStructure.SetupTapsRow[] Taps, TrafoProfilStructure.WindingSystemRow Winding, int CurrentTapIndex ) {
            this.Taps = Taps;
            this.CurrentTapIndex = CurrentTapIndex;
            this.Winding = Winding;
            lblWinding.Text = Winding.WindingSystem + " " + Winding.Schaltgruppe;
        }

        private void btnFirst_Click( object sender, EventArgs e ) {
            CurrentTapIndex = 0;
        }

        private void btnPrev_Click( object sender, EventArgs e ) {
            CurrentTapIndex--;
        }

        private void btnNext_Click( object sender, EventArgs e ) {
            CurrentTapIndex++;
        }

        private void btnLast_Click( object sender, EventArgs e ) {
            CurrentTapIndex = Taps.Length - 1;
        }

        private void btnTap_Click( object sender, EventArgs e ) {
            try {
                // Opens the tap list for this winding at the current index. A returned row is
                // taken only if it lies within Taps, and any exception from the selector is
                // swallowed.
                TapSelector t = new TapSelector( ActTrafo, Winding, false, CurrentTapIndex );
                t.ShowDialog();
                int i = t.SelectedRow;
                if ( i >= 0 && i < Taps.Length )
                    CurrentTapIndex = i;
                t.Dispose();
            }
            catch { }
        }

    }
}
