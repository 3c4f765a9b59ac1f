/*
 * Provides one shared device-side data adapter whose base is built from the current board's
 * archive paths. It reports itself as not master and gives the configured serial number as its
 * processor id.
 */
using Microsoft.WindowsCE.Forms;
using DataAdapter = Peldetix.DataAdapter.DataAdapter;

namespace Peldetix.Firmware.TR.DataAdapters
{
    public class DataAdapterDevice : Peldetix.DataAdapter.DataAdapter
    {
        private static DataAdapterDevice _this;
        private static object mutex = new object();
        /// <summary>
        /// Both paths are read once, when the class is first used, from the board returned by
        /// ActualBoard.GetBoard.
        /// </summary>
        public static readonly string DirectoryRoot = Peldetix.Firmware.BaseBoards.ActualBoard.GetBoard.PathArchiveRoot;
        public static readonly string Directory = Peldetix.Firmware.BaseBoards.ActualBoard.GetBoard.PathArchive;
        /// <summary>
        /// The constructor is private, so instances come only through GetInstance.
        /// </summary>
        private DataAdapterDevice()
            : base(Directory, DirectoryRoot, true, false, false)
        { }

        public static DataAdapterDevice GetInstance
        {
            get
            {
                // Mutex um sich zu merken, dass wir bereits am Lock sind (Klasseninstanz)
                if (_this == null)
                    lock (mutex)
                        _this = new DataAdapterDevice();

                return _this;
            }
        }
        public override string DataBaseFolderRootUser
        {
            get { return Res.MainRes.Results_Save_Device; }
        }

        public override bool Master
        {
            get { return false; }
        }
        public override string GetProcessorId()
        {
            return Config.GetInstance.SerialNumber;
        }
    }
}
