using System;
using System.IO;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;
using Peldetix.Library.CE;
using Peldetix.Library.CE.BaseBoards;

using Peldetix.Firmware.WR50;

namespace Peldetix.Firmware.BaseBoards.WR
{
    public class WRNetDcu8 : NetDCU8, IBoard, IBaseBoard
    {
        /// <summary>
        /// Fallback SD path, returned by PathSDCard when no card was found at construction.
        /// </summary>
        private const String SDPathSubst = "\\FFSDISK\\SD";
        private bool boolSDCardPresent;

        public WRNetDcu8()
        {
            // Card presence is sampled once here, so a card inserted or removed later does not
            // change PathSDCard until a new instance is created.
            boolSDCardPresent = Directory.Exists(base.PathSDCard);
        }

        #region Setup the underlying DIO

        /// <summary>
        /// Set DIO Port assignments
        /// These ports are specific for WR50 or WR60
        /// </summary>
        /// <param name="bMissingConfig"></param>
        public override void SetDIO(ref bool bMissingConfig)
        {
            //2 outs: Flash, backlight
            //2 ins:  Floor, axle

            if (this.GetBaseBoardInfo.Vers.Major == 3){
                // Version 3 boards pass 64 as the third DIO argument where other boards pass 0;
                // the other values are the same for every version.
                base.SetDIO(ref bMissingConfig, 462055, 231, 64, 0);
            }
            else
            {
                base.SetDIO(ref bMissingConfig, 462055, 231, 0, 0);
            }
        }

        #endregion

        /// <summary>
        /// Rent time is kept by the RentTime singleton rather than by the base board.
        /// </summary>
        protected override void UpdateRentTime()
        {
            RentTime.GetInstance().UpdateRentTime();
        }

        /// <summary>
        /// Gets the update path
        /// </summary>
        public string PathUpdate { get { return Path.Combine(PathDisk, "WR50_UPDATE") + @"\"; } }
        /// <summary>
        /// Gets the loader path
        /// </summary>
        public string PathLoader { get { return PathDisk + @"WR50_LOADER\"; } }
        /// <summary>
        /// Gets the SD card path
        /// </summary>
        public string PathSDCard { get { return (boolSDCardPresent) ? base.PathSDCard : SDPathSubst; } }
        /// <summary>
        /// Gets the archive root path
        /// </summary>
        public string PathArchiveRoot { get { return PathDisk; } }
        /// <summary>
        /// Gets the archive path
        /// </summary>
        public string PathArchive { get { return Path.Combine(PathArchiveRoot, "ARCHIVE"); } }
        /// <summary>
        /// Gets the measurement path
        /// </summary>
        public string PathMeasurement { get { return Path.Combine(PathArchiveRoot, "MEASUREMENT"); } }
        /// <summary>
        /// Gets the path to the Wallpaper file
        /// </summary>
        protected override string WallPaperPath { get { return Path.Combine(PathFirmware, "Peldetix.Wallpaper2.bmp"); } }
        /// <summary>
        /// Gets the Wallpaper resource name
        /// </summary>
        protected override string WallPaperResourceName { get { return "Wallpaper.bmp"; } }
        /// <summary>
        /// Gets an array of wallpaper files to remove
        /// </summary>
        protected override string[] WallPaperRemove { get { return new string[] { Path.Combine(PathFirmware, "Peldetix.Wallpaper.bmp"), Path.Combine(PathFirmware, "Peldetix.Wallpaper1.bmp") }; } }
        /// <summary>
        /// Gets the config path
        /// </summary>
        public string PathConfig { get { return Path.Combine(PathFirmware, "Config"); } }

        //disable shortcut creation
        protected override void CreateFirmwareShortcut() { }

        #region Flasher Stuff
        #region inputs
        /// <summary>
        /// Return the input: J21-2
        /// </summary>
        public bool Input1 { get { return InputJ21_2; } }
        /// <summary>
        /// Return the input: J21-3
        /// </summary>
        public bool Input2 { get { return InputJ21_3; } }
        #endregion

        /// <summary>
        /// Set the Backlight LED
        /// </summary>
        /// <param name="On"></param>
        public override void SetBaseBoardLed(bool On)
        {
        }

        /// <summary>
        /// Relay 2
        /// </summary>
        /// <param name="on"></param>
        public void SetExt2(bool on)
        {
            // Relay 2 is the output that TestPorts checks against input J21-2.
            base.SetRelais2(on);
        }
        #endregion

        #region Flasher Stuff
        /// <summary>
        /// Relay 1
        /// </summary>
        /// <param name="flashOn"></param>
        public void SetFlash(bool flashOn)
        {
            // Relay 1 drives the flasher.
            base.SetRelais1(flashOn);
        }

        /// <summary>
        /// Test Outputs: Flasher & Backlight
        /// </summary>
        /// <returns></returns>
        public override bool TestPorts()
        {
            // Each relay output is paired with a readback input; the first failing pair stops the
            // test, so the backlight sequence only runs when both relays pass.
            if (!base.TestPort(DIORelais2, DIOJ21_2))
            {
                return false;
            }
            if (!base.TestPort(DIOFlash, DIOJ21_3))
            {
                return false;
            }

            // Steps the two backlight outputs through four on/off combinations, 2 s each, about 6
            // s of sleeps in all, ending with both off. There is no readback here, so the result
            // rests on the relay checks alone.
            base.SetPort(DIOBacklight, true);
            base.SetPort(DIOBacklight2, true);
            System.Threading.Thread.Sleep(2000);
            base.SetPort(DIOBacklight, false);
            base.SetPort(DIOBacklight2, true);
            System.Threading.Thread.Sleep(2000);
            base.SetPort(DIOBacklight, true);
            base.SetPort(DIOBacklight2, false);
            System.Threading.Thread.Sleep(2000);
            base.SetPort(DIOBacklight, false);
            base.SetPort(DIOBacklight2, false);

            return true;
        }
        #endregion

        #region Sensors
        /// <summary>
        /// Not used for WR
        /// </summary>
        public void LoadSIPS() { }
        #endregion

        /// <summary>
        /// Startup checks: creates the update path, sets the
        /// program memory and removes a left over install package folder.
        /// </summary>
        /// <param name="bMissingConfig"></param>
        public override void DoAppSysCheck(ref bool bMissingConfig)
        {
            //see if we need to create the update path on a fresh install
            FileSystem.CheckAndCreateTransformerFolder(PathUpdate);
            //Lower memory reserved for programs from 5120 to 1800 - adding the /3LEVELS registry substitutes caused the previous value to be inaccurate.
            WinCE.SetSystemMemoryKB(1800);

            //remove any left over install package folder
            //this only gets installed with a debug update AND the delete package toggled
            //a normal install does not install it
            string strCABPath = Path.Combine(PathDisk, "CAB");
            // The CAB folder is emptied before deleting because Directory.Delete without recursion
            // throws on a non-empty folder.
            if (Directory.Exists(strCABPath))
            {
                FileSystem.ClearDirectory(strCABPath);
                // A failed delete is ignored so startup carries on; the folder is tried again on
                // the next start.
                try
                {
                    Directory.Delete(strCABPath);
                }
                catch { }
            }
        }

        /// <summary>
        /// Does nothing; no specific board version is enforced.
        /// </summary>
        public override void CheckBoardVersion() { }

        /// <summary>
        /// Explicit IBaseBoard members from here on pass straight through to the NetDCU8 base
        /// implementation.
        /// </summary>
        void IBaseBoard.SetUSBPrinter(string a, ref bool b)
        {
            base.SetUSBPrinter(a, ref b);
        }

        void IBaseBoard.SetTouchScreenCalib(ref bool a)
        {
            base.SetTouchScreenCalib(ref a);
        }

        void IBaseBoard.SetDesktopSymbols(ref bool a)
        {
            base.SetDesktopSymbols(ref a);
        }

        void IBaseBoard.SetTimeZone(ref bool a)
        {
            base.SetTimeZone(ref a);
        }

        void IBaseBoard.DisableExplorer(string a, int b, ref bool c)
        {
            base.DisableExplorer(a,b,ref c);
        }

        void IBaseBoard.SetLocation(ref bool a)
        {
            base.SetLocation(ref a);
        }

        void IBaseBoard.UpdateLaunchList(ref bool a)
        {
            base.UpdateLaunchList(ref a);
        }

        void IBaseBoard.SetWallPaper(ref bool a)
        {
            base.SetWallPaper(ref a);
        }

        void IBaseBoard.SetAutoHide(ref bool a)
        {
            base.SetAutoHide(ref a);
        }

        bool IBaseBoard.isT20iMX6
        {
            get
            {
                return base.isT20iMX6;
            }
        }

        /// <summary>
        /// Returns the base PathDisk unchanged; PathUpdate, PathLoader and the archive paths in
        /// this class are built from it.
        /// </summary>
        string IBaseBoard.PathDisk
        {
            get
            {
                return base.PathDisk;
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
    }
}
