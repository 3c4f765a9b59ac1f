using System.IO;
using System.Net.Sockets;
using Resco.Controls.CommonControls;
using Resco.Controls.OutlookControls;

using Peldetix.Library.CE;
using Peldetix.Library.CE.BaseBoards;
using Peldetix.Library.CE.DeviceControl;
using Peldetix.Library.CE.Forms;
using Peldetix.Library.CE.Misc;
using Peldetix.Firmware.BaseBoards;

using Peldetix.Library.CTD;
using Peldetix.Library.CTD.Devices;

using Peldetix.Firmware.Capo.Drivers.DrvHost;

using Peldetix.Firmware.Capo.Measurement;


namespace Peldetix.Firmware.BaseBoards.CTD
{
    /// <summary>
    /// Board variant with no real hardware behind it: port tests report failure, inputs read false
    /// and most hardware hooks do nothing, while storage paths still resolve under PathDisk.
    /// </summary>
    public class CTDNullBoard : NullBoard, IBoard
    {
        public override bool TestPorts()
        {
            // Always reports the port test as failed; this board has no ports to exercise.
            return (false);
        }

        public override void SetADS1240CS(bool Active)
        {
        }

        public override void DoAppSysCheck(ref bool bMissingConfig)
        {
            // The update and log folders are checked and created here; the other folders below are
            // not created by this check. The log folder (LOG on the T20 board) takes the name of the
            // firmware log's path (Config.GetLogFileName "log\CAPO.log"), as the desktop's file
            // system tells the case of names apart.
            FileSystem.CheckAndCreateTransformerFolder(this.PathUpdate);
            FileSystem.CheckAndCreateTransformerFolder(Path.Combine(this.PathDisk, "log"));
        }

        public override void CheckBoardVersion()
        {
        }

        #region Ports
        // The PC host, printer and USB serial links as on the T20 board (CTDColibriT20: PC COM1,
        // printer COM3, USB COM4); the measuring board port stays -1, as no board is behind it.
        public override int ComPortPC { get { return 1; } }
        public override int ComPortPrinter { get { return 3; } }
        public override int ComPortUSBSerial { get { return 4; } }
        #endregion

        public string PathUpdate
        {
            get
            {
                // Built by plain concatenation, so PathDisk must already end with a backslash or
                // the result runs into the previous folder name.
                return (this.PathDisk + "UPDATE\\");
            }
        }

        public string PathLoader
        {
            get
            {
                return (this.PathDisk + "LOADER\\");
            }
        }

        public string PathConfig
        {
            get
            {
                // Unlike PathUpdate and PathLoader, these use Path.Combine and carry no trailing
                // separator.
                return (Path.Combine(this.PathDisk, "Config"));
            }
        }

        public string PathMeasurement
        {
            get
            {
                return (Path.Combine(this.PathDisk, "MEASUREMENT"));
            }
        }

        public string PathArchiveRoot
        {
            get
            {
                // The archive root is the disk root itself on this board, so PathArchive lands at
                // PathDisk plus "ARCHIVE".
                return (this.PathDisk);
            }
        }

        public string PathArchive
        {
            get
            {
                return (Path.Combine(this.PathArchiveRoot, "ARCHIVE"));
            }
        }

        public string PathUSBExportReport
        {
            get
            {
                // Both export paths sit under one shared "Peldetix" folder on the USB key,
                // differing only in the last segment.
                return (Path.Combine(this.PathUSBKey, "Peldetix\\Reports"));
            }
        }

        public string PathUSBExportCSV
        {
            get
            {
                return (Path.Combine(this.PathUSBKey, "Peldetix\\Export"));
            }
        }

        protected override void UpdateRentTime()
        {
        }

        protected override string WallPaperPath
        {
            get { return (Path.Combine(PathFirmware, "Peldetix.Wallpaper.bmp")); }
        }

        protected override string WallPaperResourceName
        {
            get { return ("Wallpaper1.bmp"); }
        }

        protected override string[] WallPaperRemove
        {
            // Empty list, so no previously installed wallpaper files are removed.
            get { return (new string[] { }); }
        }

        public bool isT20iMX6
        {
            get { return (false); }
        }

        protected override void CreateFirmwareShortcut()
        {
        }

        public bool Input1
        {
            get
            {
                return (false);
            }
        }

        public bool Input2
        {
            get
            {
                return (false);
            }
        }

        /// <summary>
        /// The flash output is driven through relay 1, so any other use of that relay also switches
        /// the flash.
        /// </summary>
        public void SetFlash(bool flashOn)
        {
            SetRelais1(flashOn);
        }

        public void LoadSIPS() 
        {
 
        }

        public void SetDIO(ref bool bMissingConfig)
        { 
           
        }

    }
}
