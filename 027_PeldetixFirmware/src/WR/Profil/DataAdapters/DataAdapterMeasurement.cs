using System;
using System.IO;

using Peldetix.DataAdapter;
using Peldetix.Library.CE;
using Peldetix.Firmware.BaseBoards;
using Peldetix.Firmware.WR50;

namespace Peldetix.Firmware.WR.Profil.DataAdapters
{
    /// <summary>
    /// Das aktuelle Profil (Arbeitskopie im Messordner der Karte). Archive.LoadTransformer setzt
    /// ein Profil aus dem Archiv ein; jede gespeicherte Messung kommt mit SaveTransformerOnSDCard
    /// zusätzlich in den Ordner des Profils im Archiv.
    /// </summary>
    public class DataAdapterMeasurement : DataAdapterActual
    {
        private static readonly object mutex = new object();
        private static DataAdapterMeasurement _this = null;

        private DataAdapterMeasurement()
            : base(ActualBoard.GetBoard.PathMeasurement)
        {
        }

        public static DataAdapterMeasurement GetInstance
        {
            get
            {
                if (_this == null)
                {
                    lock (mutex)
                    {
                        if (_this == null)
                            _this = new DataAdapterMeasurement();
                    }
                }
                return _this;
            }
        }

        public override bool isProfilLess
        {
            get { return false; }
        }

        /// <summary>
        /// Macht das geladene Profil zur Kopie (neue Guid, Ersteller/Besitzer = Seriennummer des
        /// Geräts, Messungen und Trafo-Seriennummer gelöscht); AddTransformer "Neu".
        /// </summary>
        public void InitializeClone()
        {
            base.InitializeClone(Config.GetInstance.SerialNumber);
        }

        protected override void InitializeProfil()
        {
            Profil.Name = "Default";
            Profil.WRTCRef = DefaultTCRef;
            AddVectorGroup("Yn", "yn", ProfilTypes.VectorGroups.V0, "1", 1, 1);
        }

        /// <summary>
        /// Ersetzt die Arbeitskopie durch das übergebene Profil (ohne dessen Messungen).
        /// </summary>
        public void SetTransformer(Transformer Transformer)
        {
            string folder = TransformerFolder;
            ClearAll();
            CloneTransformer(folder, Transformer, false);
            this.TransformerFolderSET = folder;
            base.SaveProfil();
            LoadTrafoChecks(false);
            ActualHeader = null;
        }

        /// <summary>
        /// Ordner des Profils im Archiv (angelegt, wenn er fehlt).
        /// </summary>
        public string ArchiveFolder
        {
            get
            {
                string[] dirs = DataAdapterDeviceFast.GetInstance.GetProfilDirectory(Profil.Guid);
                if (dirs.Length > 0) return dirs[0];
                string dir = Path.Combine(DataAdapterDeviceFast.Directory, GetTransformerDirectoryName(Profil));
                FileSystem.CheckAndCreateTransformerFolder(dir);
                return dir;
            }
        }

        /// <summary>
        /// Legt das Profil im Archiv ab (Ordner des Profils, Liste des Geräts).
        /// </summary>
        public void SaveProfilToArchive()
        {
            string dir = ArchiveFolder;
            File.Copy(ProfileFilePath, Path.Combine(dir, ProfileFileName), true);
            DataAdapterDeviceFast.GetInstance.ReloadTransformer(Path.Combine(dir, ProfileFileName));
        }

        /// <summary>
        /// Legt Profil, Prüfsitzung und die Messung zusätzlich im Archiv ab.
        /// </summary>
        public override lastSaveWRHeader SaveTransformerOnSDCard()
        {
            lastSaveWRHeader r = base.SaveTransformerOnSDCard();
            if (r == null) return null;
            string dir = ArchiveFolder;
            foreach (string file in new string[] { ProfileFilePath, r.TrafoCheckFile, r.WRHeaderFile })
            {
                if (File.Exists(file))
                    File.Copy(file, Path.Combine(dir, Path.GetFileName(file)), true);
            }
            r.TrafoCheckFile = Path.Combine(dir, Path.GetFileName(r.TrafoCheckFile));
            r.WRHeaderFile = Path.Combine(dir, Path.GetFileName(r.WRHeaderFile));
            DataAdapterDeviceFast.GetInstance.ReloadTransformer(Path.Combine(dir, ProfileFileName));
            return r;
        }
    }
}
