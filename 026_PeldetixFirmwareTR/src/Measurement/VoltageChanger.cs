using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Peldetix.Firmware.TR.Controls;
using static Peldetix.DataAdapter.ProfilTypes;

namespace Peldetix.Firmware.TR.Measurement
{
    /// <summary>
    /// Knopf für die Prüfspannung: zeigt die aktuelle Spannung; ein Klick bietet die möglichen
    /// Spannungen zur Wahl an und meldet die Wahl über VoltageChanging. Erst der Empfänger
    /// übernimmt sie mit SetVoltage (er kann vorher nachfragen oder ablehnen).
    /// </summary>
    public class VoltageChanger : VistaButton
    {
        public delegate void VoltageChangeDelegate(VoltageType Voltage);

        /// <summary>
        /// Der Benutzer hat eine Spannung gewählt; sie gilt erst nach SetVoltage.
        /// </summary>
        public event VoltageChangeDelegate VoltageChanging;

        private IList<VoltageType> _Voltages;
        private VoltageType _CurrentVoltage;

        public VoltageChanger()
        {
            Click += new EventHandler(VoltageChanger_Click);
        }

        public VoltageType CurrentVoltage
        {
            get { return _CurrentVoltage; }
        }

        public VoltageType GetVoltage()
        {
            return _CurrentVoltage;
        }

        /// <summary>
        /// Setzt die wählbaren Spannungen; eine Vorgabe, die nicht in der Liste steht, wird durch
        /// die erste der Liste ersetzt (VoltageType.Validate).
        /// </summary>
        public void SetVoltages(IList<VoltageType> Voltages, VoltageType Default)
        {
            _Voltages = Voltages;
            SetVoltage(VoltageType.Validate(Voltages, Default));
        }

        /// <summary>
        /// Wie oben, die Vorgabe als Bezeichnung ("40V") oder Kurzcode ("40").
        /// </summary>
        public void SetVoltages(IList<VoltageType> Voltages, string Default)
        {
            SetVoltages(Voltages, VoltageType.GetVoltageType(Default));
        }

        public void SetVoltage(VoltageType Voltage)
        {
            _CurrentVoltage = Voltage;
            TextDefault = string.Format("Ut={0}", Voltage);
        }

        private void VoltageChanger_Click(object sender, EventArgs e)
        {
            if (_Voltages == null) return;
            using (PopupChanger popup = new PopupChanger(new List<object>(_Voltages), _Voltages.IndexOf(_CurrentVoltage)))
            {
                if (popup.ShowDialog() != DialogResult.OK) return;
                VoltageType Voltage = popup.CurrentObject as VoltageType;
                if (Voltage != null && VoltageChanging != null)
                    VoltageChanging(Voltage);
            }
        }
    }
}
