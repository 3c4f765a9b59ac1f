/*
 * Extends NullBoard with the folder layout and COM port numbers of a WR50 unit, and leaves most
 * hardware hooks empty or returning fixed values. Update files sit under the SD card path, loader
 * and archive data under the disk path, and configuration and wallpaper under the firmware path.
 * ActiveSync registry setup is handed to a WRColibriT20 instance. The flash output drives relay 1,
 * and both inputs and the port test report false.
 */
using Peldetix.Library.CE;
using System.Windows.Forms;
using Peldetix.Library.CE.Forms;
using Peldetix.Library.CE.BaseBoards;
using Peldetix.Firmware.WR50.Commands;
using Peldetix.Firmware.WR50;
using Peldetix.Firmware.BaseBoards.WR;

namespace Peldetix.Firmware.BaseBoards.WR
{
	public class WRNullBoard : NullBoard, IBoard ,Peldetix.Library.CE.BaseBoards.IBaseBoard
	{
		protected override void UpdateRentTime()
		{
			// Nothing !
		}

        public string PathUpdate
        {
            // Built by concatenation rather than Path.Combine, so the result ends in a backslash
            // and no separator is inserted after PathSDCard.
            get { return PathSDCard + "WR50_UPDATE\\"; }
        }
        public string PathLoader
        {
            get { return PathDisk + "WR50_LOADER\\"; }
        }
		protected override string WallPaperPath
		{
			get { return System.IO.Path.Combine(PathFirmware, "Peldetix.Wallpaper1.bmp"); }
		}

		protected override string WallPaperResourceName
		{
			get { return "Wallpaper.bmp"; }
		}

		public string PathConfig
		{
			get { return System.IO.Path.Combine(PathFirmware, "Config"); }
		}


		public string PathArchiveRoot
		{
			get {
					// The archive root is the disk path itself; PathArchive and PathMeasurement
					// are its ARCHIVE and MEASUREMENT subfolders.
					return PathDisk;
				}
		}


		public string PathArchive
		{
			get
			{
				return System.IO.Path.Combine(PathArchiveRoot, "ARCHIVE");
			}
		}
		public string PathMeasurement
		{
			get
			{
				return System.IO.Path.Combine(PathArchiveRoot, "MEASUREMENT");
			}
		}

		protected override string[] WallPaperRemove
		{
			get
			{
				// Lists both wallpaper file names, including the one WallPaperPath returns.
				return new string[]{System.IO.Path.Combine(PathFirmware, "Peldetix.Wallpaper.bmp"),
									System.IO.Path.Combine(PathFirmware, "Peldetix.Wallpaper1.bmp")};
			}
		}

		protected override void CreateFirmwareShortcut()
		{
		}

		public override void InstallNewUSBDriver(ref bool bMissingConfig, UsbFn usbfn)
		{
		}

		public override void SetRegistry4ActiveSync(bool ActiveSync, string ProductName, int ComPortUSB, int ProductId)
		{
			// A new WRColibriT20 is created on each call, so the registry values written are
			// whatever that board class writes.
			new WRColibriT20().SetRegistry4ActiveSync(ActiveSync, ProductName, ComPortUSB, ProductId);
		}

		public void SetExt2(bool on)
		{
			// ext2 will be not supported on prototype    
		}

		public bool Input1 { get { return false; } }
		public bool Input2 { get { return false; } }

		public void SetFlash(bool flashOn)
		{
			// Flash has no output of its own here and switches relay 1.
			SetRelais1(flashOn);
		}

		public override void SetRelais2(bool On)
		{
			base.SetRelais2(On);
		}


		/// <summary>
		/// Tests the ports.
		/// </summary>
		/// <returns></returns>
		public override bool TestPorts()
		{
			// Returns false without touching any port.
			return false;
		}

		// The ports of the T20 board (WRColibriT20): PC COM1, printer and WR-Mux COM3, USB serial COM4.
		public override int ComPortPC { get { return 1; } }
		public override int ComPortPrinter { get { return 3; } }
		public override int ComPortUSBSerial { get { return 4; } }

		public void LoadSIPS()
		{
		}

		public void SetDIO(ref bool bMissingConfig)
		{
		}

		public override void DoAppSysCheck(ref bool bMissingConfig)
		{
		}
		public override void CheckBoardVersion()
		{
		}
	}
}
