using System;
using System.Windows.Forms;
using Peldetix.DataAdapter;

namespace Peldetix.Toolbox.RemoteApp.Remote.Drivers.Base
{
    /// <summary>
    /// Tap position of one winding for a winding resistance measurement: the winding's name and a
    /// list of its taps. Shown only for a winding with more than one tap; the list can be changed
    /// while a device is connected.
    /// </summary>
    public class TapChanger : UserControl
    {
        private readonly Label lblWinding = new Label { Left = 0, Top = 4, Width = 60 };
        private readonly ComboBox cBTaps = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Left = 62, Top = 0, Width = 80 };
        private TrafoProfilStructure.SetupTapsRow[] _taps = new TrafoProfilStructure.SetupTapsRow[0];

        public TapChanger()
        {
            Controls.Add(lblWinding);
            Controls.Add(cBTaps);
            Height = 24;
        }

        /// <summary>
        /// Lists the taps of the winding and selects the first; a missing winding hides the control.
        /// </summary>
        public void SetTaps(Transformer Transformer, TrafoProfilStructure.WindingSystemRow WindingSystem)
        {
            cBTaps.Items.Clear();
            _taps = WindingSystem == null ? new TrafoProfilStructure.SetupTapsRow[0] : Transformer.GetTaps(WindingSystem);
            foreach (TrafoProfilStructure.SetupTapsRow tap in _taps)
                cBTaps.Items.Add(tap.Bezeichnung);
            if (_taps.Length > 0)
                cBTaps.SelectedIndex = 0;
            if (WindingSystem != null)
                lblWinding.Text = clStandard.Get(Transformer.Profil.Standard).GetNameWs(WindingSystem.WindingSystem);
            Visible = _taps.Length > 1;
        }

        public void SetEnable(bool Enable)
        {
            Enabled = Enable;
        }

        /// <summary>
        /// The selected tap; the only tap of a winding without tap changer; null without winding.
        /// </summary>
        public TrafoProfilStructure.SetupTapsRow CurrentTap
        {
            get { return cBTaps.SelectedIndex >= 0 ? _taps[cBTaps.SelectedIndex] : null; }
            set { cBTaps.SelectedIndex = Array.IndexOf(_taps, value); }
        }
    }
}
