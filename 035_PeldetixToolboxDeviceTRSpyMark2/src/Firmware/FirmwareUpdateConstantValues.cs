/*
 * Constants and a split-timestamp struct for firmware update: flash size, an offset and name
 * prefix for comparison, a boot loader version command and serial settings for downloading.
 */
namespace Peldetix.Toolbox.Device.TRSpyMark2.Firmware
{
    public static class FirmwareUpdateConstantValues
    {
        #region Structures

        /// <summary>
        /// Holds a 64-bit value as low and high 32-bit halves.
        /// </summary>
        public struct FILETIME
        {
            public int dwLowDateTime;
            public int dwHighDateTime;
        }
        #endregion

        #region Constants
        public const int MAX_PATH = 260;
        public const int INVALID_HANDLE_VALUE = -1;
        public const string CMD_GET_FLASH_BOOT_LOADER_VERSION = "GV F";
        private const string RSP_MSG_OK = "*0 ok";
        /// <summary>
        /// 524288 bytes is 512 KiB.
        /// </summary>
        public const int FLASH_SIZE = 524288;
        public const int FLASH_ADR_APPNAME = 16640;
        public const string FLASH_APPNAME_COMPARE = "SPY ";
        /// <summary>
        /// 38400 baud, no parity, 8 data bits, 1 stop bit.
        /// </summary>
        public const string COM_DOWNLOAD_HIGHSPEED = "38400,N,8,1";
        #endregion
    }
}
