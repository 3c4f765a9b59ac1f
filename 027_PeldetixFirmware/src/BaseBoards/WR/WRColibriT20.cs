/*
 * Adapts its board base class to the WR50 firmware by overriding the wallpaper file names, the COM
 * port numbers, the rent-time update, the startup check and the board-version check. It also adds
 * data and update folder paths built from PathDisk, and maps Input1/Input2 and the flash/ext
 * outputs onto fixed base inputs and relays. The explicit IBaseBoard members forward unchanged to
 * the base class, so code holding an IBaseBoard reference reaches the same behaviour as the base.
 */
using System.IO;
using System.Windows.Forms;
using Peldetix.Library.CE;
using Peldetix.Library.CE.BaseBoards;
using Peldetix.Firmware.WR50;
using Microsoft.WindowsCE.Forms;

namespace Peldetix.Firmware.BaseBoards.WR
{
    public class WRColibriT20 : ColibriT20, IBoard, IBaseBoard
    {
        /// <summary>
        /// Path.Combine inserts a separator between PathFirmware and the file name only when
        /// PathFirmware does not already end with one.
        /// </summary>
        protected override string WallPaperPath
        {
            get { return Path.Combine(PathFirmware, "Peldetix.Wallpaper1.bmp"); }
        }

        protected override string WallPaperResourceName
        {
            get { return "Wallpaper.bmp"; }
        }

        /// <summary>
        /// The removal list names both wallpaper files under PathFirmware, including the one
        /// WallPaperPath returns, so both are listed for removal.
        /// </summary>
        protected override string[] WallPaperRemove
        {
            get
            {
                return new string[] { Path.Combine(PathFirmware, "Peldetix.Wallpaper.bmp"),
                    Path.Combine(PathFirmware, "Peldetix.Wallpaper1.bmp") };
            }
        }
        
        #region Paths
        /// <summary>
        /// Built by plain concatenation rather than Path.Combine, so PathDisk must already end with
        /// a backslash; for example "\Disk\" gives "\Disk\WR50_UPDATE\", and the result always ends
        /// in a backslash.
        /// </summary>
        public string PathUpdate
        {
            get { return PathDisk + "WR50_UPDATE\\"; }
        }

        public string PathLoader
        {
            get { return PathDisk + "WR50_LOADER\\"; }
        }
        #endregion

        /// <summary>
        /// Die USB-Seriell-Kennung gilt, wenn der Registry-Eintrag die Seriennummer des Geräts
        /// trägt (so schreibt SetRegistry4ActiveSync sie ohne ActiveSync).
        /// </summary>
        public bool isUSBSerialNumberValid()
        {
            // The key is opened read-only (false); a missing key counts as an invalid serial
            // number.
            Microsoft.Win32.RegistryKey rk = Registry.LocalMachine.OpenSubKey(USBSerialClassKey, false);
            if (rk == null) return false;
            object sn = rk.GetValue("SerialNumber");
            // The value is compared through ToString, so any registry value type is turned into
            // text first; a missing value gives false, and the match must be exact against
            // SerialNumberDash.
            return sn != null && sn.ToString() == Config.GetInstance.SerialNumberDash;
        }

        #region properties
        /// <summary>
        /// Unlike PathUpdate, this uses Path.Combine, so it works whether or not PathDisk ends with
        /// a separator, and the result has no trailing backslash.
        /// </summary>
        public string PathConfig
        {
            get
            {
                return Path.Combine(this.PathDisk, "Config");
            }
        }

        /// <summary>
        /// The archive root is the disk root itself; PathArchive and PathMeasurement are both
        /// derived from it, so changing this moves both folders.
        /// </summary>
        public string PathArchiveRoot
        {
            get
            {
                return PathDisk;
            }
        }

        public string PathArchive
        {
            get
            {
                return Path.Combine(PathArchiveRoot, "ARCHIVE");
            }
        }

        public string PathMeasurement
        {
            get
            {
                return Path.Combine(PathArchiveRoot, "MEASUREMENT");
            }
        }
        #endregion

        #region methods
        protected override void CreateFirmwareShortcut()
        {
            
        }

        /// <summary>
        /// Delegates to the RentTime singleton; nothing board-specific happens here.
        /// </summary>
        protected override void UpdateRentTime()
        {
            RentTime.GetInstance().UpdateRentTime();
        }

        /// <summary>
        /// Input1 reads base Input83 and Input2 reads base Input84; callers use the numbered names,
        /// not the base input numbers.
        /// </summary>
        public bool Input1
        {
            get
            {
                return base.Input83;
            }
        }

        public bool Input2
        {
            get
            {
                return base.Input84;
            }
        }

        /// <summary>
        /// SetExt2 switches relay 2, while SetFlash switches relay 1.
        /// </summary>
        public void SetExt2(bool On)
        {
            this.SetRelais2(On);
        }

        public void SetFlash(bool flashOn)
        {
            this.SetRelais1(flashOn);
        }

        public void LoadSIPS()
        {
            
        }

        public void SetDIO(ref bool bMissingConfig)
        {
            
        }

        public void UpdateLaunchList(ref bool bMissingConfig)
        {
            
        }
        #endregion


        #region workers
        /// <summary>
        /// Fixed COM port numbers for this board: device on 2, PC on 1; the printer port keeps the
        /// base class value.
        /// </summary>
        public override int ComPortDevice
        {
            get
            {
                return 2;
            }
        }

        public override int ComPortPC
        {
            get
            {
                return 1;
            }
        }

        public override int ComPortPrinter
        {
            get
            {
                return base.ComPortPrinter;
            }
        }

        /// <summary>
        /// The only step is to make sure the update folder exists, using PathUpdate with its
        /// trailing backslash; bMissingConfig is not changed here.
        /// </summary>
        public override void DoAppSysCheck(ref bool bMissingConfig)
        {
            FileSystem.CheckAndCreateTransformerFolder(this.PathUpdate);
        }

      
        /// <summary>
        /// Version checking is delegated to ActualBoard.CHeckBoardVersion.
        /// </summary>
        public override void CheckBoardVersion()
        {
            ActualBoard.CHeckBoardVersion();
        }
        #endregion

        #region IBaseboart
        /// <summary>
        /// Each explicit IBaseBoard member calls the base implementation and passes bMissingConfig
        /// by ref, so the base can set the flag for the caller.
        /// </summary>
        void IBaseBoard.SetUSBPrinter(string PrinterName, ref bool bMissingConfig)
        {
            base.SetUSBPrinter(PrinterName, ref bMissingConfig);
        }

        void IBaseBoard.SetTouchScreenCalib(ref bool bMissingConfig)
        {
            base.SetTouchScreenCalib(ref bMissingConfig);
        }

        void IBaseBoard.SetDesktopSymbols(ref bool bMissingConfig)
        {
            base.SetDesktopSymbols(ref bMissingConfig);
        }

        void IBaseBoard.SetTimeZone(ref bool bMissingConfig)
        {
            base.SetTimeZone(ref bMissingConfig);
        }

        void IBaseBoard.DisableExplorer(string rKey, int DefaultValue, ref bool bMissingConfig)
        {
            base.DisableExplorer(rKey, DefaultValue, ref bMissingConfig);
        }

        void IBaseBoard.SetLocation(ref bool bMissingConfig)
        {
            base.SetLocation(ref bMissingConfig);
        }

        void IBaseBoard.SetWallPaper(ref bool bMissingConfig)
        {
            base.SetWallPaper(ref bMissingConfig);
        }

        void IBaseBoard.SetAutoHide(ref bool bMissingConfig)
        {
            base.SetAutoHide(ref bMissingConfig);
        }

        bool IBaseBoard.isT20iMX6
        {
            get
            {
                return base.isT20iMX6;
            }
        }

        /// <summary>
        /// Returns the same base PathDisk that PathUpdate, PathLoader, PathConfig and the archive
        /// paths are built from.
        /// </summary>
        string IBaseBoard.PathDisk
        {
            get
            {
                return base.PathDisk;
            }
        }

        string IBaseBoard.PathSDCard
        {
            get
            {
                return base.PathSDCard;
            }
        }

        string IBaseBoard.PathUSBKey
        {
            get
            {
                return base.PathUSBKey;
            }
        }

        string IBaseBoard.PathUSBExportReport
        {
            get
            {
                return base.PathUSBExportReport;
            }
        }

        string IBaseBoard.PathUSBExportCSV
        {
            get
            {
                return base.PathUSBExportCSV;
            }
        }
        #endregion
    }
}
