/*
 * Exposes the USB key's PELDETIX\DATA folder as one shared data adapter built on DataAdapterFast.
 * GetInstance creates it on first use from that folder and the key root. It reports itself as
 * non-master and uses the configured dashed serial number as its processor id. LoadTransformers
 * clears the base's transformers, then reloads profiles only when the data folder exists.
 */
using System.IO;
using Peldetix.DataAdapter;
using Peldetix.Firmware.BaseBoards;
using Peldetix.Firmware.TR.Res;
using Peldetix.Firmware.WR50;
using MainRes = Peldetix.Firmware.TR.Res.MainRes;

namespace Peldetix.Firmware.WR.Profil.DataAdapters
{
    public class DataAdapterKeyFast : DataAdapterFast
    {
        private static DataAdapterKeyFast _this;

        public static readonly string DirectoryRoot = ActualBoard.GetBoard.PathUSBKey;
        public static readonly string Directory = DirectoryRoot + "PELDETIX\\DATA\\";

        /// <summary>
        /// Checked again on every read, so a key removed after startup reports false here.
        /// </summary>
        public bool IsAvailable { get { return System.IO.Directory.Exists(Directory); } }

        /// <summary>
        /// Slim is not used; only the data folder and the key root reach the base constructor.
        /// </summary>
        private DataAdapterKeyFast(string DataBaseFolder, bool Slim)
            : base(DataBaseFolder, DirectoryRoot)
        {
        }

        private static object mutex = new object();

        public static DataAdapterKeyFast GetInstance
        {
            get
            {
                if (_this == null)
                {
                    lock (mutex)
                    {
                        _this = new DataAdapterKeyFast(Directory, false);
                    }
                }
                return _this;
            }
        }

        public override string DataBaseFolderRootUser { get { return MainRes.Results_Save_USBKey; } }
        public override bool Master { get { return false; } }
        public override string GetProcessorId()
        {
            return Config.GetInstance.SerialNumberDash;
        }

        #region Transformers

        public void LoadTransformers()
        {
            base.ClearTransformers();
            // Without the key the transformers stay cleared rather than keeping entries from an
            // earlier load.
            if ( IsAvailable )
            {
                base.LoadProfiles();
            }
        }

        #endregion
    }
}
