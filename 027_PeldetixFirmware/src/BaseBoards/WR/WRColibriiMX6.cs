/*
 * Supplies the board-specific settings for one Colibri iMX6 based board: folder locations derived
 * from the base disk path, wallpaper file names, fixed COM port numbers, and the mapping of two
 * generic inputs and outputs onto base inputs and relays. The base class reads the overridden
 * members, and callers of the board use the public members.
 */
using System.IO;


using Peldetix.Library.CE;
using Peldetix.Library.CE.BaseBoards;



using Peldetix.Firmware.WR50;





using System.Xml.XPath;
using System.Windows.Forms;


namespace Peldetix.Firmware.BaseBoards.WR
{
    public class WRColibriiMX6 : ColibriiMX6, IBoard
    {

        protected override string WallPaperPath
        {
            get
            {
                return Path.Combine(base.PathFirmware, "Peldetix.Wallpaper1.bmp");
            }
        }

        protected override string WallPaperResourceName
        {
            get
            {
                return "Wallpaper.bmp";
            }
        }

        protected override string[] WallPaperRemove
        {
            get
            {
                // The list contains the same file that WallPaperPath returns, along with
                // Peldetix.Wallpaper.bmp.
                return new string[] { Path.Combine(base.PathFirmware, "Peldetix.Wallpaper.bmp"), Path.Combine(base.PathFirmware, "Peldetix.Wallpaper1.bmp") };
            }
        }

        public string PathUpdate
        {
            get
            {
                // PathUpdate and PathLoader are built by string concatenation, so they rely on
                // PathDisk ending in a separator and their results end in a backslash. For
                // example, X\ gives X\WR50_UPDATE\. The other paths use Path.Combine and have no
                // trailing separator.
                return base.PathDisk + "WR50_UPDATE\\";
            }
        }
        public string PathLoader
        {
            get
            {
                return base.PathDisk + "WR50_LOADER\\";
            }
        }
        public string PathConfig
        {
            get
            {
                return Path.Combine(base.PathDisk, "Config");
            }
        }
        public string PathArchiveRoot
        {
            get
            {
                // The archive root is the disk root itself, so ARCHIVE and MEASUREMENT sit beside
                // Config.
                return base.PathDisk;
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

        protected override void CreateFirmwareShortcut()
        {
        }

        protected override void UpdateRentTime()
        {
            // aktualizace statistiky uzivani 
            RentTime.GetInstance().UpdateRentTime();
        }

        public bool Input1
        {
            get
            {
                // Input1 reads base Input83, and Input2 reads base Input84.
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

        public void SetExt2(bool On)
        {
            // SetExt2 drives relay 2, and SetFlash drives relay 1.
            base.SetRelais2(On);
        }
        public void SetFlash(bool flashOn)
        {
            base.SetRelais1(flashOn);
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

        public override int ComPortDevice
        {
            get
            {
                // The device is fixed to port 2 and the PC to port 1. The printer keeps the base
                // value.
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

        public override void DoAppSysCheck(ref bool bMissingConfig)
        {
            // This check only makes sure the update folder exists. bMissingConfig is left as
            // passed in.
            FileSystem.CheckAndCreateTransformerFolder(PathUpdate);
        }
        public override void CheckBoardVersion()
        {
            ActualBoard.CHeckBoardVersion();
        }
    }
}
