namespace Peldetix.Toolbox.Device.TRSpyMark2.Firmware
{
    public static class FlashBootEnums
    {
        #region Enumerations

        /// <summary>
        /// Mode the instrument is in before a download; DS_MONITOR means the application is already
        /// deleted.
        /// </summary>
        public enum DEVICE_STATUS
        {
            /// <summary>
            ///No device found (or not connected)
            /// </summary>
            DS_NOT_FOUND,

            /// <summary>
            /// running normal application
            /// </summary>
            DS_APPLICATION,

            /// <summary>
            /// running monitor - application is deleted
            /// </summary>
            DS_MONITOR,

            /// <summary>
            /// running monitor in non-recoverable mode
            /// </summary>
            DS_PROG_MODE,
        }

        /// <summary>
        /// DLES_NO_ERROR is pinned to 0 so any non-zero value signals failure.
        /// </summary>
        public enum DOWNLOAD_ERROR
        {
            /// <summary>
            /// operation completed successfully
            /// </summary>
            DLES_NO_ERROR = 0,

            /// <summary>
            /// firmware file not found
            /// </summary>
            DLES_FILE_NOT_FOUND,

            /// <summary>
            /// firmware file not valid
            /// </summary>
            DLES_INVALID_FILE,

            /// <summary>
            /// flash boot loader not supported by device
            /// </summary>
            DLES_FBL_NOT_SUPPORTED,

            /// <summary>
            /// flash not erased - firmware could not be downloaded
            /// </summary>
            DLES_FLASH_NOT_ERASED,

            /// <summary>
            /// communication error
            /// </summary>
            DLES_COMMUNICATION_ERROR,
        }

        /// <summary>
        /// Download stages in the order they run; DLST_COMPLETE and DLST_FAILED are the two end
        /// states.
        /// </summary>
        public enum DOWNLOAD_STATUS
        {
            DLST_CHECK_FILE,
            DLST_INIT_MONITOR,
            DLST_ERASE_FLASH,
            DLST_INIT_DOWNLOAD,
            DLST_DOWNLOAD,
            DLST_CHECK_FLASH,
            DLST_COMPLETE,
            DLST_FAILED,
        }

        public enum FILE_TYPE
        {
            FT_UNKNOWN,
            FT_HEX,
            FT_BIN
        }

        public enum MONITOR_TYPE
        {
            MT_NOT_SUPPORTED,
            MT_VER_1,
            MT_VER_2,
        }

        #endregion
    }

    /// <summary>
    /// Repeats the values in FirmwareUpdateConstantValues; a change to one set must be made in
    /// both.
    /// </summary>
    internal static class FlashBootLoaderCommands
    {
        public const string CMD_GET_FLASH_BOOT_LOADER_VERSION = "GV F";
        public const string RSP_MSG_OK = "*0 ok";
        /// <summary>
        /// Flash size in bytes: 524288 = 512 KiB.
        /// </summary>
        public const int FLASH_SIZE = 524288;
        /// <summary>
        /// Flash address 16640 = 0x4100, where the application name is compared against
        /// FLASH_APPNAME_COMPARE.
        /// </summary>
        public const int FLASH_ADR_APPNAME = 16640;
        /// <summary>
        /// The trailing space is part of the compared name.
        /// </summary>
        public const string FLASH_APPNAME_COMPARE = "SPY ";
        public const string COM_DOWNLOAD_HIGHSPEED = "38400,N,8,1";
    }
}
