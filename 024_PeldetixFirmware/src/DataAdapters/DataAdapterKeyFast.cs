/*
 * Singleton adapter over the PELDETIX\DATA\ folder on the USB key. Unlike the device adapter, it
 * does not create that folder. LoadTransformers reloads profiles only while the folder exists, and
 * the identity members match the device adapter's except for the user-facing name.
 */
using Peldetix.DataAdapter;
using Peldetix.Firmware.BaseBoards;

namespace Peldetix.Firmware.DataAdapters
{
    /// <summary>
    /// Archiv der Wandler auf dem USB-Stick (PELDETIX\DATA\); nie der Master-Datenträger.
    /// </summary>
    public class DataAdapterKeyFast : DataAdapterFast
    {
        public readonly static string DirectoryRoot = ActualBoard.GetBoard.PathUSBKey;
        /// <summary>
        /// This is plain concatenation, so PathUSBKey must end with a backslash. Otherwise the
        /// folder name is glued onto the last path part.
        /// </summary>
        public readonly static string Directory = DirectoryRoot + "PELDETIX\\DATA\\";

        private static DataAdapterKeyFast _this;
        private static object mutex = new object();

        private DataAdapterKeyFast(string DataBaseFolder)
            : base(DataBaseFolder, DirectoryRoot)
        {
        }

        public static DataAdapterKeyFast GetInstance
        {
            get
            {
                // Double-checked locking, as in the device adapter: at most one instance is
                // created even with concurrent first calls.
                if (_this == null)
                {
                    lock (mutex)
                    {
                        if (_this == null)
                            _this = new DataAdapterKeyFast(Directory);
                    }
                }
                return _this;
            }
        }

        public override string DataBaseFolderRootUser
        {
            get { return Peldetix.Firmware.CT1.Res.MainRes.Results_Save_USBKey; }
        }

        public override bool Master
        {
            get { return false; }
        }

        public override string GetProcessorId()
        {
            return Config.GetInstance.SerialNumberDash;
        }

        /// <summary>
        /// Liste zuerst leeren: ohne Stick bleibt sie leer
        /// </summary>
        public void LoadTransformers()
        {
            ClearTransformers();
            // The folder is checked on each call, so a stick inserted later is picked up by the
            // next LoadTransformers.
            if (!System.IO.Directory.Exists(Directory))
                return;
            LoadProfiles();
        }
    }
}
