using System;

namespace Peldetix.Firmware.TR.DataAdapters
{
    /// <summary>
    /// Ablage der Transformatoren auf dem USB-Stick (PELDETIX\DATA\ unter dem Stick); wie
    /// DataAdapterDevice, aber nicht Master und nur verfügbar, wenn ein Stick steckt.
    /// </summary>
    public class DataAdapterKey : Peldetix.DataAdapter.DataAdapter
    {
        private static DataAdapterKey _this;
        private static object mutex = new object();
        public static readonly string DirectoryRoot = Peldetix.Firmware.BaseBoards.ActualBoard.GetBoard.PathUSBKey;
        public static readonly string Directory = DirectoryRoot + "PELDETIX\\DATA\\";
        private DataAdapterKey()
            : base(Directory, DirectoryRoot, true, false, false)
        { }

        public static DataAdapterKey GetInstance
        {
            get
            {
                if (_this == null)
                    lock (mutex)
                        _this = new DataAdapterKey();

                return _this;
            }
        }

        public override string DataBaseFolderRootUser
        {
            get { return Res.MainRes.Results_Save_USBKey; }
        }

        public override bool Master
        {
            get { return false; }
        }
        public override string GetProcessorId()
        {
            return Config.GetInstance.SerialNumber;
        }

        /// <summary>
        /// Liste neu aufbauen (Stick gesteckt); ohne Stick oder ohne PELDETIX\DATA auf dem Stick
        /// bleibt sie leer (wie DataAdapterKeyFast in 024).
        /// </summary>
        public void LoadTransformers()
        {
            ClearTransformers();
            if (!System.IO.Directory.Exists(Directory))
                return;
            LoadProfiles(false, false);
        }
    }
}
