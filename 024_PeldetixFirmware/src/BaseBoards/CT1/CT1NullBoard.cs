using System.IO;
using Peldetix.Library.CE;
using Peldetix.Library.CE.BaseBoards;

namespace Peldetix.Firmware.BaseBoards.CT1
{
    /// <summary>
    /// Board ohne Hardware (kein Colibri erkannt): Ein- und Ausgänge ohne Wirkung; die Ordner
    /// wie auf dem CT-T1 unter PathDisk und die Schnittstellen wie auf seinem T20-Board
    /// (Hauptboard COM2, PC COM1, Drucker COM3, USB COM4), damit Nachbildungen der Geräte dort anschließen können.
    /// </summary>
    public class CT1NullBoard : NullBoard, IBoard
    {
        protected override string WallPaperPath { get { return Path.Combine(PathFirmware, "Peldetix.Wallpaper.bmp"); } }
        protected override string[] WallPaperRemove { get { return new string[] { }; } }
        protected override string WallPaperResourceName { get { return "Wallpaper1.bmp"; } }
        public override void DoAppSysCheck(ref bool bMissingConfig)
        {
            FileSystem.CheckAndCreateTransformerFolder(PathUpdate);
            FileSystem.CheckAndCreateTransformerFolder(PathConfig);
        }
        protected override void CreateFirmwareShortcut() { }
        public override void SetADS1240CS(bool Active) { }
        public override bool TestPorts() { return false; }

        #region Folder
        public string PathLoader { get { return PathDisk + @"LOADER\"; } }
        public string PathConfig { get { return Path.Combine(PathDisk, "Config"); } }
        public string PathMeasurement { get { return Path.Combine(PathDisk, "MEASUREMENT"); } }
        public string PathArchiveRoot { get { return PathDisk; } }
        public string PathArchive { get { return Path.Combine(PathArchiveRoot, "ARCHIVE"); } }
        #endregion

        #region Ports
        public override int ComPortDevice { get { return 2; } }
        public override int ComPortPC { get { return 1; } }
        public override int ComPortPrinter { get { return 3; } }
        public override int ComPortUSBSerial { get { return 4; } }
        #endregion

        public bool Input1 { get { return false; } }
        public bool Input2 { get { return false; } }
        public void SetFlash(bool set) { SetRelais1(set); }
        public void LoadSIPS() { }
    }
}
