/*
 * Singleton adapter over the board's archive folder in the device. The first GetInstance creates
 * the folder if needed before the base adapter receives it. It reports itself as not master, takes
 * its processor id from the configured serial number and its user-facing root name from resources.
 */
using Peldetix.DataAdapter;
using Peldetix.Firmware.BaseBoards;
using Peldetix.Library.CE;

namespace Peldetix.Firmware.DataAdapters
{
    /// <summary>
    /// Archiv der Wandler im Gerät (PathArchive des Boards); nie der Master-Datenträger.
    /// </summary>
    public class DataAdapterDeviceFast : DataAdapterFast
    {
        /// <summary>
        /// Both paths are read from the board when the type initializes, so the board must be
        /// available at the first access.
        /// </summary>
        public static readonly string DirectoryRoot = ActualBoard.GetBoard.PathArchiveRoot;
        public static readonly string Directory = ActualBoard.GetBoard.PathArchive;

        private static DataAdapterDeviceFast _this;
        private static object mutex = new object();

        /// <summary>
        /// CreateFolder runs as the base constructor argument, so the folder exists before the base
        /// constructor sees it.
        /// </summary>
        private DataAdapterDeviceFast()
            : base(CreateFolder(Directory), DirectoryRoot)
        {
        }

        private static string CreateFolder(string folder)
        {
            FileSystem.CheckAndCreateTransformerFolder(folder);
            return folder;
        }

        public static DataAdapterDeviceFast GetInstance
        {
            get
            {
                // Double-checked locking: the lock is taken only while no instance exists, and the
                // second check stops two threads from both constructing one.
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
            get { return Peldetix.Firmware.CT1.Res.MainRes.Results_Save_Device; }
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
