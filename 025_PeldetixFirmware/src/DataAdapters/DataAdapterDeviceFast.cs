using System.IO;
using Peldetix.DataAdapter;
using Peldetix.Firmware.BaseBoards;
using Peldetix.Library.CE;

namespace Peldetix.Firmware.DataAdapters
{
    /// <summary>
    /// Klasse zur Behandlung von Datenbank Operationen im Gerät (Archiv auf der SD-Karte bzw. dem
    /// internen Speicher); eine Instanz über GetInstance, nie der Master-Datenträger.
    /// </summary>
    public class DataAdapterDeviceFast : DataAdapterFast
    {
        public static readonly string DirectoryRoot;
        public static readonly string Directory;

        private static DataAdapterDeviceFast _this = null;
        private static object mutex = new object();

        /// <summary>
        /// The root is picked once at first use: the SD card when it exists, otherwise the
        /// internal disk.
        /// </summary>
        static DataAdapterDeviceFast()
        {
            string tmp = ActualBoard.GetBoard.PathSDCard;
            if (System.IO.Directory.Exists(tmp))
                DirectoryRoot = tmp;
            else
                DirectoryRoot = ActualBoard.GetBoard.PathDisk;

            Directory = Path.Combine(DirectoryRoot, "ARCHIVE");
            FileSystem.CheckAndCreateTransformerFolder(Directory);
        }

        private DataAdapterDeviceFast()
            : base(Directory, DirectoryRoot)
        { }

        public static DataAdapterDeviceFast GetInstance
        {
            get
            {
                if (_this == null)
                {
                    lock (mutex)
                    {
                        if (_this == null)
                            _this = new DataAdapterDeviceFast();
                    }
                }
                return _this;
            }
        }

        public override string DataBaseFolderRootUser
        {
            get { return Peldetix.Firmware.Res.MainRes.Results_Save_Device; }
        }

        public override bool Master
        {
            get { return false; }
        }

        public override string GetProcessorId()
        {
            return Config.GetInstance.SerialNumberDash;
        }
    }
}
