/*
 * Shows a voltage setting as a button caption. Assigning Voltage stores the value, sets the
 * default text to its string form and repaints the button at once.
 */
namespace Peldetix.Firmware.TR.MeasurementData
{
    #region using directives
    using System;
    using System.Windows.Forms;
    using System.Drawing.Drawing2D;

    using Peldetix.Library.CE.Forms;
    using Peldetix.Library.CE.Resources;

    using Peldetix.Firmware.WR;
    using Peldetix.Controls;


    using Peldetix.DataAdapter;
    using static Peldetix.DataAdapter.ProfilTypes;

    #endregion
    /// <summary>
    /// Test voltage button
    /// </summary>
    public class TestVoltageSymbol
        : VistaButton
    {
        #region --- data members

        /// <summary>
        /// Starts as Voltage_Auto. The caption is only set through the Voltage setter, so it stays
        /// unset until Voltage is assigned.
        /// </summary>
        private VoltageType _Voltage = VoltageType.Voltage_Auto;

        #endregion
        /// <summary>
        /// Default Constructor
        /// </summary>
        public TestVoltageSymbol( )
        {
            UseDefaultFont = false;
        }
        /// <summary>
        /// Gets or sets the selected Range
        /// </summary>
        public VoltageType Voltage
        {
            get
            {
                return _Voltage;
            }
            set
            {
                _Voltage = value;
                // A null value gives an empty caption instead of calling ToString on null.
                TextDefault = ( ( (object)value == null ) ? "" : value.ToString( ) );
                this.Refresh( );
            }
        }
    }

}
