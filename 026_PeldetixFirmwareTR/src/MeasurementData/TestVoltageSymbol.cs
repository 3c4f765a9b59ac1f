/*
 * A button that shows the name of its VoltageType value as its text and repaints when the value
 * changes.
 */
using static Peldetix.DataAdapter.ProfilTypes;
namespace Peldetix.Firmware.TR.MeasurementData
{
    public class TestVoltageSymbol : Peldetix.Firmware.TR.Controls.VistaButton
    {
        public TestVoltageSymbol() : base()
        {
            UseDefaultFont = false;
        }

        /// <summary>
        /// This initial value is not passed through the setter, so the text does not show it until
        /// Voltage is assigned.
        /// </summary>
        private VoltageType _Voltage = VoltageType.Voltage_Auto;

        public VoltageType Voltage
        {
            get
            { return _Voltage; }
            set
            {
                _Voltage = value;
                TextDefault = value == null ? "" : value.ToString();
                Refresh();
            }
        }
    }
}
