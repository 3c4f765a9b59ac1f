/*
 * Database adapter for the data folder on the USB key, shared as one lazily created instance. The
 * folder is the board's USB-key path plus PELDETIX\DATA\. IsAvailable checks that this folder
 * exists, and LoadTransformers clears the loaded transformers and reloads profiles only when it
 * does.
 */
using Peldetix.DataAdapter;
using Peldetix.Firmware.BaseBoards;

namespace Peldetix.Firmware.DataAdapters
{
    /// <summary>
    /// Klasse zur Behandlung von Datenbank Operationen auf dem USB-Key
    /// </summary>
    public class DataAdapterKeyFast : DataAdapterFast
    {
        /// <summary>
        /// Static fields initialise in order, so DirectoryRoot is set before Directory is built
        /// from it.
        /// </summary>
        public readonly static string DirectoryRoot = ActualBoard.GetBoard.PathUSBKey;
        public readonly static string Directory = DirectoryRoot + "PELDETIX\\DATA\\";

        private static DataAdapterKeyFast _this;
        private static object mutex = new object();         // mutex for thread protection

        /// <summary>
        /// Testet die Verbindung zum USB-Stick
        /// </summary>
        public bool IsAvailable
        {
            get
            {
                return System.IO.Directory.Exists(Directory);
            }
        }

        private DataAdapterKeyFast(string DataBaseFolder, bool Slim)
            : base(DataBaseFolder, DirectoryRoot)
        {
        }

        /// <summary>
        /// Double-checked locking: the lock is taken only while no instance exists, and the second
        /// null test stops two threads from creating two instances.
        /// </summary>
        public static DataAdapterKeyFast GetInstance
        {
            get
            {
                if (_this == null)
                {
                    lock (mutex)
                    {
                        if (_this == null)
                            _this = new DataAdapterKeyFast(Directory, false);
                    }
                }
                return _this;
            }
        }

        public override string DataBaseFolderRootUser
        {
            get
            {
                return Peldetix.Firmware.Res.MainRes.Results_Save_USBKey;
            }
        }

        /// <summary>
        /// Ist der USB-Stick der Haupt(Master)-Datenträger
        /// </summary>
        public override bool Master
        {
            // Always false, so this adapter never acts as the main storage.
            get
            {
                return false;
            }
        }

        #region implementation
        public override string GetProcessorId()
        {
            return Config.GetInstance.SerialNumberDash;    // im PBT-Device gibt es keinen öffentlichen Hardware-Serial bzw. wir brauchen den nicht
        }
        #endregion

        public void LoadTransformers()
        {
            // Clearing comes first, so an absent key leaves no transformers loaded rather than
            // stale ones.
            ClearTransformers();
            if (!this.IsAvailable)
                return;
            LoadProfiles();
        }
    }
}
