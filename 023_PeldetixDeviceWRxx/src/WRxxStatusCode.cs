namespace Peldetix.Device.WRxx
{
    /// <summary>
    /// Wireless IO status codes.
    /// </summary>
    public enum WRxxStatusCode
    {
        /// <summary>
        /// Initial.
        /// Device should never return this code.
        /// </summary>
        Unknown = 0x00,

        /// <summary>
        /// Success.
        /// </summary>
        Ok = 0x01,

        /// <summary>
        /// Syntax error in a command.
        /// </summary>
        SyntaxError = 0x02,

        /// <summary>
        /// Out of range error.
        /// </summary>
        OutOfRange = 0x03,

        /// <summary>
        /// Failed to execute the specified command.
        /// </summary>
        Fail = 0x04,

        /// <summary>
        /// Required parameter is missing.
        /// </summary>
        MissingParameter = 0x05,

        /// <summary>
        /// Too many parameter.
        /// </summary>
        TooManyParameter = 0x06,

        /// <summary>
        /// Out of range of existed measurement result.
        /// </summary>
        OutOfRangeMea = 0x07,

        /// <summary>
        /// Internal error.
        /// SD card error or processing timeout.
        /// </summary>
        Internal = 0x08,

        /// <summary>
        /// No valid license.
        /// </summary>
        InvalidLicense = 0x09,

        /// <summary>
        /// Error in function bowtbx_message_take_line_web().
        /// </summary>
        Message = 0x0A,

        /// <summary>
        /// Device local error.
        /// </summary>
        DeviceLocal = 0x13, //19

    }
}
