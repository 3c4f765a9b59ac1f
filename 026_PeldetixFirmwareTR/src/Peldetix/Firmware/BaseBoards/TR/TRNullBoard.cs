/*
 * Board class with no real I/O behind it: the inputs and TestPorts report false, while the ADS1240
 * chip-select, SIP loading, DIO and board-version check do nothing, and SetFlash drives relay 1.
 * It keeps the update, config and measurement folders under PathSDCard, keeps loader and archive
 * under PathDisk, and returns fixed COM port numbers. DoAppSysCheck only creates the update folder
 * and passes 1800 KB to WinCE.SetSystemMemoryKB.
 */
using System;
using Peldetix.Library.CE;
using Peldetix.Library.CE.BaseBoards;
using System.IO;
using System.Windows.Forms;

namespace Peldetix.Firmware.BaseBoards.TR
{
    public class TRNullBoard : NullBoard, IBaseBoard, IBoard
    {
        protected override void UpdateRentTime(){}

        #region Paths
        /// <summary>
        /// PathUpdate is concatenated and ends in a backslash, while PathConfig and PathMeasurement
        /// come from Path.Combine and do not.
        /// </summary>
        public String PathUpdate { get { return this.PathSDCard + "UPDATE\\"; } }
        public String PathLoader { get { return this.PathDisk + "LOADER\\"; } }

        public String PathConfig { get { return Path.Combine(this.PathSDCard, "Config"); } }
        public String PathMeasurement { get { return Path.Combine(this.PathSDCard, "MEASUREMENT"); } }

        public String PathArchiveRoot { get { return this.PathDisk; } }
        public String PathArchive { get { return Path.Combine(PathArchiveRoot, "ARCHIVE"); } }
        #endregion

        protected override String WallPaperPath { get { return Path.Combine(PathFirmware, "Peldetix.Wallpaper.bmp"); } }
        protected override String WallPaperResourceName { get { return "Wallpaper1.bmp";}}
        protected override String[] WallPaperRemove { get { return new String[] { }; } }


        public override void SetADS1240CS(Boolean Active) { }

        protected override void CreateFirmwareShortcut() { }

        #region Board IO
        public Boolean Input1 { get { return false; } }
        public Boolean Input2 { get { return false; } }
        public Boolean isT20iMX6 { get { return false; } }
	    public void SetFlash(bool flashOn)
        {
            // The flag is passed straight to SetRelais1, so the flash output is relay 1 on this
            // board.
            this.SetRelais1(flashOn);
        }
        #endregion

        public override bool TestPorts() { return false; }

        #region Ports
        // The ports of the T20 board (TRColibriT20): PC COM1, printer COM3, USB serial COM4.
        public override int ComPortPC { get { return 1; } }
        public override int ComPortPrinter { get { return 3; } }
        public override int ComPortUSBSerial { get { return 4; } }
        #endregion

        #region SIPS
        public void LoadSIPS() { }
        #endregion SIPS

        #region DIO

        public void SetDIO(ref Boolean bMissingConfig) { }

        #endregion


        #region patch firmware interface

        public override void DoAppSysCheck(ref Boolean bMissingConfig)
        {
            Peldetix.Library.CE.FileSystem.CheckAndCreateTransformerFolder(this.PathUpdate);
            // Unlike the T20 board, no registry check is made here, so bMissingConfig keeps
            // whatever value the caller passed in.
            WinCE.SetSystemMemoryKB(1800);
        }

        #endregion patch firmware interface


        public override void CheckBoardVersion() { }

    }
}
