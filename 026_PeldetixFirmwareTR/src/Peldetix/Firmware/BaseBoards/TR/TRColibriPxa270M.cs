/*
 * Board definition for the TR firmware on a Colibri PXA270 module, built on the generic
 * ColibriPxa270M board. It supplies the folder layout on the SD card, internal disk and USB key,
 * the wallpaper source, the mapping of the two inputs and the start-up system check. Several
 * IBoard and base-class hooks have empty bodies here.
 */
using System.IO;
using System.Windows.Forms;


using Peldetix.Library.CE.Controls.SIPTR;

using Peldetix.Library.CE;
using Peldetix.Library.CE.BaseBoards;



namespace Peldetix.Firmware.BaseBoards.TR
{
    public class TRColibriPxa270M : ColibriPxa270M, IBoard
    {
        #region Variables

        protected override string WallPaperPath
        {
            get { return Path.Combine(PathFirmware, "Peldetix.Wallpaper.bmp"); }
        }

        protected override string[] WallPaperRemove
        {
            get
            {
                // An empty array, so no wallpaper files are removed.
                return new string[] { };
            }
        }

        protected override string WallPaperResourceName
        {
            get { return "Wallpaper1.bmp"; }
        }

        public string PathUpdate
        {
            // Built by concatenation rather than Path.Combine, so the path ends in a backslash;
            // PathLoader does the same under PathDisk.
            get { return PathSDCard + "UPDATE\\"; }
        }

        public string PathLoader
        {
            get { return PathDisk + "LOADER\\"; }
        }

        public string PathConfig
        {
            get { return Path.Combine(PathSDCard, "Config"); }
        }

        public string PathMeasurement
        {
            get { return Path.Combine(PathSDCard, "MEASUREMENT"); }
        }

        public string PathArchiveRoot
        {
            get { return PathSDCard; }
        }

        public string PathArchive
        {
            get { return Path.Combine(PathArchiveRoot, "ARCHIVE"); }
        }

        public string PathUSBExportReport
        {
            // The relative part contains a backslash, so reports go two folders deep under the USB
            // key, beside the CSV Export folder.
            get { return Path.Combine(PathUSBKey, "Peldetix\\Reports"); }
        }

        public string PathUSBExportCSV
        {
            get { return Path.Combine(PathUSBKey, "Peldetix\\Export"); }
        }

        public override void SetADS1240CS(bool Active)
        { }

        /// <summary>
        /// Always false on this board.
        /// </summary>
        public bool isT20iMX6
        {
            get { return false; }
        }

        #endregion

        #region Board IO

        protected override void CreateFirmwareShortcut()
        {
            //No Shortcuts for Firmware 
        }

        protected override void UpdateRentTime()
        {
            Peldetix.Firmware.TR.LicenseManager.RentTime.GetInstance.UpdateRentTime();
        }

        /// <summary>
        /// The two logical inputs map to the base board's inputs 83 and 84.
        /// </summary>
        public bool Input1
        {
            get { return Input83; }
        }

        public bool Input2
        {
            get { return Input84; }
        }

        public void SetFlash(bool flashOn)
        {
        }

        #endregion


        #region Methoden


        public void LoadSIPS()
        {
            TextInput.CreateInstance();
            NumericInput.CreateInstance();
        }

        public void SetDIO(ref bool bMissingConfig)
        {
        }

        public void UpdateLaunchList(ref bool bMissingConfig)
        {
        }

        /// <summary>
        /// Makes sure the update folder exists before setting the memory division; bMissingConfig
        /// is left unchanged.
        /// </summary>
        public override void DoAppSysCheck(ref bool bMissingConfig)
        {
            FileSystem.CheckAndCreateTransformerFolder(PathUpdate);
            WinCE.SetSystemMemoryDivision(90);

        }

        public override void CheckBoardVersion()
        {

        }
    }
    #endregion

}
