using System;
using System.Drawing;
using System.Windows.Forms;
using Peldetix.DataAdapter;

namespace Peldetix.Toolbox.RemoteApp.Remote.Drivers.Base
{
    /// <summary>
    /// Tap changer run of a turn ratio measurement on one vector group: the tap changer sits on the
    /// primary or the secondary winding (the one with more than one tap, the primary when both
    /// have). SetTaps asks for the first and last tap of the run; TapPrim and TapSec are the tap
    /// pair to measure, SetNextTap moves the tap changer side one tap towards LastTap.
    /// </summary>
    public class TapChangerExt
    {
        private readonly Transformer Transformer;
        private TrafoProfilStructure.SetupTapsRow[] TapsPrim = new TrafoProfilStructure.SetupTapsRow[0];
        private TrafoProfilStructure.SetupTapsRow[] TapsSec = new TrafoProfilStructure.SetupTapsRow[0];
        private bool TapChangerPrimary = true;

        public TapChangerExt(Transformer Transformer)
        {
            this.Transformer = Transformer;
        }

        public TrafoProfilStructure.SetupTapsRow TapPrim { get; private set; }

        public TrafoProfilStructure.SetupTapsRow TapSec { get; private set; }

        public TrafoProfilStructure.SetupTapsRow LastTap { get; private set; }

        private TrafoProfilStructure.SetupTapsRow[] ChangerTaps
        {
            get { return TapChangerPrimary ? TapsPrim : TapsSec; }
        }

        public void SetVector(TrafoProfilStructure.VectorGroupsRow Vector)
        {
            TapsPrim = Transformer.GetTaps(Vector.WSPrimary);
            TapsSec = Transformer.GetTaps(Vector.WSSecondary);
            TapChangerPrimary = TapsPrim.Length > 1 || TapsSec.Length <= 1;
            TapPrim = TapsPrim.Length > 0 ? TapsPrim[0] : null;
            TapSec = TapsSec.Length > 0 ? TapsSec[0] : null;
            LastTap = ChangerTaps.Length > 0 ? ChangerTaps[ChangerTaps.Length - 1] : null;
        }

        /// <summary>
        /// The tap of the tap changer side of a result row.
        /// </summary>
        public TrafoProfilStructure.SetupTapsRow GetResultTapChanges(TrafoProfilStructure.TRResultsRow Result)
        {
            return TapChangerPrimary ? Result.SetupTapsRowBySetupTaps_TRResults1 : Result.SetupTapsRowBySetupTaps_TRResults2;
        }

        /// <summary>
        /// One tap further on the tap changer side, towards LastTap; stays at LastTap.
        /// </summary>
        public void SetNextTap()
        {
            TrafoProfilStructure.SetupTapsRow[] taps = ChangerTaps;
            int current = Array.IndexOf(taps, TapChangerPrimary ? TapPrim : TapSec);
            int last = Array.IndexOf(taps, LastTap);
            if (current < 0 || current == last)
                return;
            TrafoProfilStructure.SetupTapsRow next = taps[current + (last > current ? 1 : -1)];
            if (TapChangerPrimary)
                TapPrim = next;
            else
                TapSec = next;
        }

        /// <summary>
        /// Asks for the first and last tap of the run, starting at the taps of the given result.
        /// On OK the tap pair and LastTap are set.
        /// </summary>
        public DialogResult SetTaps(TrafoProfilStructure.TRResultsRow Current)
        {
            if (Current != null)
            {
                TapPrim = Current.SetupTapsRowBySetupTaps_TRResults1;
                TapSec = Current.SetupTapsRowBySetupTaps_TRResults2;
            }
            TrafoProfilStructure.SetupTapsRow[] taps = ChangerTaps;
            using (TapRangeDialog dialog = new TapRangeDialog(taps, TapChangerPrimary ? TapPrim : TapSec, LastTap))
            {
                DialogResult result = dialog.ShowDialog();
                if (result == DialogResult.OK)
                {
                    if (TapChangerPrimary)
                        TapPrim = dialog.FirstTap;
                    else
                        TapSec = dialog.FirstTap;
                    LastTap = dialog.LastTap;
                }
                return result;
            }
        }

        /// <summary>
        /// First and last tap of a tap changer run.
        /// </summary>
        private class TapRangeDialog : Form
        {
            private readonly ComboBox cBFirst = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(90, 12), Width = 100 };
            private readonly ComboBox cBLast = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(90, 40), Width = 100 };
            private readonly TrafoProfilStructure.SetupTapsRow[] Taps;

            public TapRangeDialog(TrafoProfilStructure.SetupTapsRow[] Taps, TrafoProfilStructure.SetupTapsRow First, TrafoProfilStructure.SetupTapsRow Last)
            {
                this.Taps = Taps;
                Text = "Tap Changer";
                FormBorderStyle = FormBorderStyle.FixedDialog;
                StartPosition = FormStartPosition.CenterParent;
                MaximizeBox = false;
                MinimizeBox = false;
                ClientSize = new Size(210, 104);
                foreach (TrafoProfilStructure.SetupTapsRow tap in Taps)
                {
                    cBFirst.Items.Add(tap.Bezeichnung);
                    cBLast.Items.Add(tap.Bezeichnung);
                }
                cBFirst.SelectedIndex = Math.Max(0, Array.IndexOf(Taps, First));
                cBLast.SelectedIndex = Last == null ? Taps.Length - 1 : Array.IndexOf(Taps, Last);
                Button btnOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(34, 72) };
                Button btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(115, 72) };
                Controls.Add(new Label { Text = "First tap", Location = new Point(12, 15), AutoSize = true });
                Controls.Add(new Label { Text = "Last tap", Location = new Point(12, 43), AutoSize = true });
                Controls.Add(cBFirst);
                Controls.Add(cBLast);
                Controls.Add(btnOK);
                Controls.Add(btnCancel);
                AcceptButton = btnOK;
                CancelButton = btnCancel;
            }

            public TrafoProfilStructure.SetupTapsRow FirstTap
            {
                get { return Taps[cBFirst.SelectedIndex]; }
            }

            public TrafoProfilStructure.SetupTapsRow LastTap
            {
                get { return Taps[cBLast.SelectedIndex]; }
            }
        }
    }
}
