/*
 * Specialises the ColibriiMX6 base board for the TR firmware. It supplies the wallpaper file and
 * resource name and builds the update, loader, config, measurement and archive folder paths from
 * PathDisk. Every explicit IBaseBoard member in the interface region forwards straight to the
 * matching base-class member. DoAppSysCheck only makes sure the update and config folders exist,
 * and several board hooks (shortcut, flash, DIO, launch list) have empty bodies here.
 */
using System.IO;
using System.Windows.Forms;

using Peldetix.Library.CE;
using Peldetix.Library.CE.Controls.SIPTR;
using Peldetix.Library.CE.Misc;
using Peldetix.Library.CE.BaseBoards;
using Resco.Controls.SmartGrid;
using ce = Peldetix.Firmware.TR;

namespace Peldetix.Firmware.BaseBoards.TR
{
	public class TRColibriiMX6 : ColibriiMX6 ,IBoard, IBaseBoard
	{
		protected override string WallPaperPath { 
			get {				
				return Path.Combine(PathFirmware,"Peldetix.Wallpaper.bmp");
			} 
		}
		
		protected override string[] WallPaperRemove { 
			get {					
				// An empty array gives the base class no wallpaper file names to remove.
				return new string[]{};
			} 
		}
		
		protected override string WallPaperResourceName { 
			get {
				return "Wallpaper1.bmp";
			} 
		}
		
		/// <summary>
		/// PathUpdate and PathLoader join to PathDisk by plain concatenation, so they rely on
		/// PathDisk already ending in a separator, and their results keep a trailing backslash.
		/// PathConfig and the later paths use Path.Combine, which adds a separator when one is
		/// missing.
		/// </summary>
		public string PathUpdate {
			get { return PathDisk + @"UPDATE\" ; }
		}
		
		public string PathLoader {
			get { return PathDisk + @"LOADER\" ; }
		}
		
		public string PathConfig {
			get { return Path.Combine(PathDisk,"Config"); }
		}
		
		public string PathMeasurement {
			get { return Path.Combine(PathDisk,"MEASUREMENT") ; }
		}
		
		/// <summary>
		/// The archive root is the disk root itself, so PathArchive is the ARCHIVE folder directly
		/// under PathDisk.
		/// </summary>
		public string PathArchiveRoot {
			get {return PathDisk;}
		}
		
		public string PathArchive {
			get { return Path.Combine(PathArchiveRoot,"ARCHIVE") ; }
		}
		
		protected override void CreateFirmwareShortcut() { }
		
		protected override void UpdateRentTime() {
			ce.LicenseManager.RentTime.GetInstance.UpdateRentTime();
		}
		
		/// <summary>
		/// The board's first and second inputs read the base class's Input83 and Input84.
		/// </summary>
		public bool Input1 { get { return Input83; }}
		public bool Input2 { get { return Input84; }}
		
		public void SetFlash(bool flashOn) { }
		
		/// <summary>
		/// Creates the text and numeric input panel instances that the TR dialogs use for keyboard
		/// entry.
		/// </summary>
		public void LoadSIPS() {
			//frm SIP for TRAction numeric input			
			TextInput.CreateInstance();
			NumericInput.CreateInstance();
		}
		public void SetDIO(ref bool bMissingConfig) { }
		public void UpdateLaunchList(ref bool bMissingConfig) { }
		
		/// <summary>
		/// Replaces the base check with folder creation only; bMissingConfig is left as the caller
		/// passed it.
		/// </summary>
		public override void DoAppSysCheck(ref bool bMissingConfig) {
			//Transformer folder does not always exist
			FileSystem.CheckAndCreateTransformerFolder(PathUpdate);			
			//Transformer folder does not always exist
			FileSystem.CheckAndCreateTransformerFolder(PathConfig);
		}
		
		public TRColibriiMX6 () {
		}
		
		public override void CheckBoardVersion () {
			ActualBoard.CHeckBoardVersion();
		}
		
		#region IBaseBoards implementation
		/// <summary>
		/// These explicit interface implementations only forward to the base class, so code that
		/// works through IBaseBoard gets the base behaviour unchanged.
		/// </summary>
		void Peldetix.Library.CE.BaseBoards.IBaseBoard.SetUSBPrinter (string printer, ref bool bMissingConfig)
		{
			base.SetUSBPrinter(printer, ref bMissingConfig);
		}
		void Peldetix.Library.CE.BaseBoards.IBaseBoard.SetTouchScreenCalib (ref bool bMissingConfig)
		{
			base.SetTouchScreenCalib(ref bMissingConfig);
		}
		void Peldetix.Library.CE.BaseBoards.IBaseBoard.SetDesktopSymbols (ref bool bMissingConfig)
		{
			base.SetDesktopSymbols(ref bMissingConfig);
		}
		void Peldetix.Library.CE.BaseBoards.IBaseBoard.SetTimeZone (ref bool bMissingConfig)
		{
			base.SetTimeZone(ref bMissingConfig);
		}
		void Peldetix.Library.CE.BaseBoards.IBaseBoard.DisableExplorer (string outFileName, int exploverIndex, ref bool bMissingConfig)
		{
			base.DisableExplorer(outFileName, exploverIndex, ref bMissingConfig);
		}
		void Peldetix.Library.CE.BaseBoards.IBaseBoard.SetLocation (ref bool bMissingConfig)
		{
			base.SetLocation(ref bMissingConfig);
		}
		void Peldetix.Library.CE.BaseBoards.IBaseBoard.SetWallPaper (ref bool bMissingConfig)
		{
			base.SetWallPaper(ref bMissingConfig);
		}
		void Peldetix.Library.CE.BaseBoards.IBaseBoard.SetAutoHide (ref bool bMissingConfig)
		{
			base.SetAutoHide(ref bMissingConfig);
		}
		bool Peldetix.Library.CE.BaseBoards.IBaseBoard.isT20iMX6 {
			get {
				return base.isT20iMX6;
			}
		}
		string Peldetix.Library.CE.BaseBoards.IBaseBoard.PathDisk {
			get {
				return base.PathDisk;
			}
		}
		string Peldetix.Library.CE.BaseBoards.IBaseBoard.PathSDCard {
			get {
				return base.PathSDCard;
			}
		}
		string Peldetix.Library.CE.BaseBoards.IBaseBoard.PathUSBKey {
			get {
				return base.PathUSBKey;
			}
		}
		string Peldetix.Library.CE.BaseBoards.IBaseBoard.PathUSBExportReport {
			get {
				return base.PathUSBExportReport;
			}
		}
		string Peldetix.Library.CE.BaseBoards.IBaseBoard.PathUSBExportCSV {
			get {
				return base.PathUSBExportCSV;
			}
		}			
		#endregion
	}
}
