/*
 * Board class for the Colibri T20 target: it places the update, loader, config, measurement and
 * archive folders under PathDisk, supplies the wallpaper settings, maps the two board inputs to
 * base inputs 83 and 84, and creates the text and numeric soft input panels. DoAppSysCheck
 * prepares the update and config folders and makes sure the USB function driver registry entry
 * names the expected DLL, reporting through bMissingConfig when it had to change it. The flash,
 * DIO and launch-list hooks do nothing on this board.
 */
using System;
using Peldetix.Library.CE;
using Peldetix.Library.CE.BaseBoards;
using System.IO;
using Peldetix.Firmware.TR.LicenseManager;
using Peldetix.Library.CE.Controls.SIPTR;
using System.Windows.Forms;
using Microsoft.Win32;
using Registry = Microsoft.Win32.Registry;

namespace Peldetix.Firmware.BaseBoards.TR
{
	public class TRColibriT20 : ColibriT20, IBaseBoard, IBoard
	{

        protected override String WallPaperPath { get { return Path.Combine(PathFirmware, "Peldetix.Wallpaper.bmp"); } }
        protected override String[] WallPaperRemove { get { return new String[] { }; } }
        protected override String WallPaperResourceName { get { return "Wallpaper1.bmp"; } }
        #region Paths
        /// <summary>
        /// PathUpdate and PathLoader come from plain concatenation and end in a backslash, while
        /// the other paths come from Path.Combine and do not.
        /// </summary>
        public String PathUpdate { get { return this.PathDisk + "UPDATE\\"; } }
        public String PathLoader { get { return this.PathDisk + "LOADER\\"; } }

        public String PathConfig { get { return Path.Combine(this.PathDisk, "Config"); } }
        public String PathMeasurement { get { return Path.Combine(this.PathDisk, "MEASUREMENT"); } }

        public String PathArchiveRoot { get { return this.PathDisk; } }
        public String PathArchive { get { return Path.Combine(PathArchiveRoot, "ARCHIVE"); } }
        #endregion

        protected override void CreateFirmwareShortcut() { }

        protected override void UpdateRentTime()
        {
            RentTime.GetInstance.UpdateRentTime();
        }

        #region Board IO
		public Boolean Input1 { get { return base.Input83; } }
		public Boolean Input2 { get { return base.Input84; } }

		public void SetFlash(bool flashOn)
		{
		}

        #endregion

        #region SIPS
        public void LoadSIPS()
        {
            TextInput.CreateInstance();
            NumericInput.CreateInstance();
        }
        #endregion SIPS

        #region DIO

        public void SetDIO(ref Boolean bMissingConfig)
        {
        }

        #endregion

        public void UpdateLaunchList(ref Boolean bMissingConfig)
        {

        }


        public override void DoAppSysCheck(ref Boolean bMissingConfig)
        {
            Peldetix.Library.CE.FileSystem.CheckAndCreateTransformerFolder(this.PathUpdate);
            Peldetix.Library.CE.FileSystem.CheckAndCreateTransformerFolder(this.PathConfig);

            // The key is opened writable; OpenSubKey returns null when the key is absent, so this
            // code needs the key to exist.
            using (RegistryKey USBFN = Registry.LocalMachine.OpenSubKey("\\Drivers\\Builtin\\USBFN", true))
            {
                // A missing Dll value reads as the empty default, so it is rewritten just like a
                // wrong value; bMissingConfig is only ever set to true here and never cleared.
                if (USBFN.GetValue("Dll", "").ToString() != "libnvusbf_.dll")
                {
                    USBFN.SetValue("Dll", "libnvusbf_.dll");
                    bMissingConfig = true;
                }
            }
        }

        public override void CheckBoardVersion()
        {
            ActualBoard.CHeckBoardVersion();
        }
    }
}
