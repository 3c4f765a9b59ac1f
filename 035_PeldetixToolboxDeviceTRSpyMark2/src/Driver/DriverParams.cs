namespace Peldetix.Toolbox.Device.TRSpyMark2.Driver
{
    using System.Linq;

    /// <summary>
    /// Shared enumerations for opening the instrument, interpreting its replies and choosing test
    /// standards and tap changer side.
    /// </summary>
    public static class DriverParams
    {
        #region "   Public Enumerations Stuff    "

        #region "   Enumerations    "

        /// <summary>
        /// Identifies where to retrieve the data extension info from.
        /// </summary>
        public enum E_DATA_EX_SOURCE
        {
            Internal,
            USBKey
        }

        /// <summary>
        /// Outcome of opening the connection; anything but OPS_OK means the instrument cannot be
        /// used as is.
        /// </summary>
        public enum OPEN_STATUS
        {
            OPS_OK,
            OPS_COMMUNICATION_ERROR,
            OPS_WRONG_FIRMWARE,
            OPS_NO_FIRMWARE
        }

        public enum REF_INFO_RETURN_TYPE
        {
            RIRT_INVALID_NOMINAL_VALUES,
            RIRT_RATIO_ONLY,
            RIRT_RATIO_AND_VOLTAGE,
        }

        /// <summary>
        /// Use to order the device to set a certain response.
        /// </summary>
        public enum RESPONSE
        {
            /// <summary>
            /// No firmware available.
            /// </summary>
            RSP_NO_FIRMWARE = -4,

            /// <summary>
            /// Response timeout.
            /// </summary>
            RSP_TIMEOUT = -3,

            /// <summary>
            /// COM port not open.
            /// </summary>
            RSP_PORT_NOT_OPEN = -2,

            /// <summary>
            /// Undefined response type (information only).
            /// </summary>
            RSP_UNKNOWN_CODE = -1,

            /// <summary>
            /// Non-negative values are reply codes sent by the instrument; negative values are
            /// raised by the driver itself, so casting a device code never collides with them.
            /// </summary>
            RSP_OK = 0,
            RSP_SYNTAX_ERROR = 1,
            /// <summary>
            /// Codes 2, 5 and 7 are not listed; a cast from an unlisted device code yields an
            /// undefined enum value.
            /// </summary>
            RSP_EMERGENCY_PRESSED = 3,
            RSP_RANGE_INVALID = 4,
            RSP_WAIT = 6,
            RSP_DATABASE_RANGE_INVALID = 8,
            RSP_DATABASE_EMPTY = 9,
            RSP_TO_LESS_PARAMETER = 10,
            RSP_PARAMETER_INVALID = 11
        }

        public enum STANDARDS
        {
            IEC,
            ANSI,
            Australian
        }

        /// <summary>
        /// Selects which winding carries the tap changer.
        /// </summary>
        public enum TAP_CHANGER_SIDE
        {
            TCS_PRIMARY,
            TCS_SECONDARY
        }

        #endregion
        #endregion
    }
}
