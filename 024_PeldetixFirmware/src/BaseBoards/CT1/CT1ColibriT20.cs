/*
 * Adapts the ColibriT20 base board to the CT1 firmware. It supplies the wallpaper file and
 * resource name, creates the update and config folders during the system check, and lays out the
 * update, loader, config, measurement and archive folders under PathDisk. The IBoard members map
 * Input1 and Input2 to base inputs 83 and 84 and the flash output to relay 1, while the config and
 * launch-list members do nothing.
 */
using System.IO;

using Peldetix.Library.CE;
using Peldetix.Library.CE.Controls.SIPTR;
using Peldetix.Library.CE.BaseBoards;
using Peldetix.Firmware.CT1.LicenseManager;

namespace Peldetix.Firmware.BaseBoards.CT1 
{
	public class CT1ColibriT20 : ColibriT20, IBoard 
	{
        #region base Overloads
        protected override string WallPaperPath { get { return Path.Combine(PathFirmware, "Peldetix.Wallpaper.bmp"); } }
        protected override string[] WallPaperRemove { get { return new string[] { }; } }
        protected override string WallPaperResourceName { get { return "Wallpaper1.bmp"; } }
        public override void DoAppSysCheck(ref bool bMissingConfig)
        {
            FileSystem.CheckAndCreateTransformerFolder(PathUpdate);
            FileSystem.CheckAndCreateTransformerFolder(PathConfig);
        }
        public override void CheckBoardVersion() { ActualBoard.CHeckBoardVersion(); }

        protected override void CreateFirmwareShortcut() { }
        #endregion

        #region Folder
        /// <summary>
        /// Built by concatenation, so it relies on PathDisk ending with a separator, and unlike the
        /// Path.Combine folders the result keeps a trailing backslash.
        /// </summary>
        public string PathUpdate { get { return PathDisk + @"UPDATE\"; } }  //  \disk\UPDATE\*.xfr; \disk\UPDATE\Presets\*.xtp
        public string PathLoader { get { return PathDisk + @"LOADER\"; } }   //\disk\LOADER\CT1.Loader.*.exe
        public string PathConfig { get { return Path.Combine(PathDisk, "Config"); } }   //\disk\Config\Settings.xml
        public string PathMeasurement { get { return Path.Combine(PathDisk, "MEASUREMENT"); } }
        public string PathArchiveRoot { get { return PathDisk; } }
        public string PathArchive { get { return Path.Combine(PathArchiveRoot, "ARCHIVE"); } }
        #endregion


        protected override void UpdateRentTime()
        {
            //Write the Rent Time
            RentTime.GetInstance.UpdateRentTime();
        }

		#region IBoard (often calls base)

        public bool Input1 { get { return Input83; } }
        public bool Input2 { get { return Input84; } }
        public void SetFlash(bool set) { SetRelais1(set); }

		
		public void LoadSIPS()
		{
            // Both instances are only created here; the local references are not kept.
            TextInput tti = TextInput.CreateInstance();
            NumericInput nti = NumericInput.CreateInstance();
        }


		public void SetDIO(ref bool bMissingConfig)
		{
		}
		public void UpdateLaunchList(ref bool bMissingConfig){}
		#endregion
	}

}
