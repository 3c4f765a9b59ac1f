/*
 * Provides one shared data adapter rooted on the device's own storage. On first use it picks the
 * SD card path if that folder exists, otherwise the board disk path, and makes sure an ARCHIVE
 * folder exists beneath it. Every instance passes these two paths to DataAdapterFast, and
 * GetInstance creates that instance lazily. The overrides mark the adapter as non-master and take
 * its identity from the configured serial number.
 */
using System.Security;
using System.IO;
using Peldetix.Library;
using Peldetix.Firmware.BaseBoards;
using Peldetix.Library.CE;
using Peldetix.DataAdapter;
using Peldetix.Firmware.TR.Res;

namespace Peldetix.Firmware.WR.Profil.DataAdapters
{
    public class DataAdapterDeviceFast: DataAdapterFast
    {

        public static readonly string DirectoryRoot;
        public static readonly string Directory;

        private static DataAdapterDeviceFast _this = null;
        private static object mutex = new object();


        /// <summary>
        /// Runs once before any member is used; DirectoryRoot has to be chosen first because
        /// Directory is built from it.
        /// </summary>
        static DataAdapterDeviceFast()
        {
            string tmp = ActualBoard.GetBoard.PathSDCard;
            if (System.IO.Directory.Exists(tmp))
                DirectoryRoot = tmp;
            else
                DirectoryRoot = ActualBoard.GetBoard.PathDisk;

            Directory = System.IO.Path.Combine(DirectoryRoot, "ARCHIVE");
            FileSystem.CheckAndCreateTransformerFolder(Directory);
        }

        public DataAdapterDeviceFast()
            : base(Directory, DirectoryRoot)
        { }

        public static DataAdapterDeviceFast GetInstance
        {
            get
            {
                if (_this == null)
                {
                    // Double-checked lock: the outer test skips locking once the instance exists,
                    // and the inner test stops two waiting threads from both constructing one.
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
            get
            {
                return MainRes.Results_Save_Device;
            }
        }
        public override bool Master
        {
            get
            {
                return false;
            }
        }

        public override string GetProcessorId()
        {
            return WR50.Config.GetInstance.SerialNumberDash;
        }

        /// <summary>
        /// Überschreibt vorhandende Daten (Brücke) des übermittelten Profils
        /// </summary>
        public virtual void UpdateProfile(TrafoProfilStructure.ProfilesRow profil, string FileNameProfil)
        {
            // Reloads the named profile file before reporting, so listeners see the reloaded data.
            ReloadTransformer(FileNameProfil);
            ReportTransformerChanges();
        }
    }
}
