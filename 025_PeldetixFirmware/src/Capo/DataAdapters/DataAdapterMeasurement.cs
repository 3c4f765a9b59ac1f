using System.Windows.Forms;
using System.Data;
using System.IO;
using Peldetix.Library.CE;
using Peldetix.Library.CE.Forms;
using static Peldetix.DataAdapter.TrafoProfilStructure;
using Peldetix.DataAdapter;

namespace Peldetix.Firmware.Capo.DataAdapters
{
    /// <summary>
    /// Der aktuelle Prüfling (Profil, Prüfung und Capo-Messungen) im Messordner des Boards:
    /// Profil.xml, TrafoCheck.xml und je Messung (CAPO-Kopf) eine Datei, benannt wie im Archiv.
    /// Beim Speichern wird die alte Profil- bzw. Prüfungsdatei zuerst nach .tmp verschoben; ein .tmp
    /// beim Laden heißt, das Speichern wurde unterbrochen.
    /// </summary>
    public class DataAdapterMeasurement : Transformer
    {
        static readonly string DirectorySD = Peldetix.Firmware.BaseBoards.ActualBoard.GetBoard.PathMeasurement;
        static readonly string DirectoryDisk = Peldetix.Firmware.BaseBoards.ActualBoard.GetBoard.PathFirmware + "MEASUREMENT";
        /// <summary>
        /// Wenn der Messordner nicht angelegt werden kann, gilt bis zum Neustart der interne Ordner.
        /// </summary>
        static bool bDirError = false;

        private string Directory
        {
            get
            {
                if (bDirError)
                    return DirectoryDisk;
                return DirectorySD;
            }
        }
        private string ProfilFilePath { get { return Path.Combine(Directory, "Profil.xml"); } }
        private string ProfilFilePathTMP { get { return ProfilFilePath + ".tmp"; } }
        private string TrafoCheckFilePath { get { return Path.Combine(Directory, "TrafoCheck.xml"); } }
        private string TrafoCheckFilePathTMP { get { return TrafoCheckFilePath + ".tmp"; } }

        public bool DataSavedExtern = false;
        public bool DataSavedIntern = false;
        /// <summary>
        /// Lokal gespeichert, aber noch nicht im Archiv.
        /// </summary>
        public bool UnsafedProfile = false;
        public bool UnsafedMeasurement = false;

        private DataAdapterMeasurement(bool Load)
        {
            if (!System.IO.Directory.Exists(Directory))
                try
                {
                    System.IO.Directory.CreateDirectory(Directory);
                }
                catch
                {
                    // ab hier gilt der interne Ordner
                    bDirError = true;
                    try
                    {
                        System.IO.Directory.CreateDirectory(Directory);
                    }
                    catch
                    {
                    }
                }

            if (Load)
            {
                // Ein .tmp heißt: das Speichern wurde unterbrochen, es gilt die alte Datei
                MoveBackup(ProfilFilePathTMP, ProfilFilePath);
                LoadProfil();
                MoveBackup(TrafoCheckFilePathTMP, TrafoCheckFilePath);
                LoadTrafoCheck(TrafoCheckFilePath);
                foreach (TrafoCheckRow tc in TrafoChecks)
                    LoadMeasurements(tc);
                _structure.AcceptChanges();
                DataSavedExtern = DataSavedIntern = true;
                UnsafedMeasurement = UnsafedProfile = false;
            }
        }

        static private object me = new object();
        static private DataAdapterMeasurement _this = null;
        static public DataAdapterMeasurement GetInstance
        {
            get
            {
                if (_this == null)
                {
                    lock (me)
                    {
                        if (_this == null)
                        {
                            _this = new DataAdapterMeasurement(true);
                        }
                    }
                }
                return _this;
            }
        }

        public override CAPOHeaderRow AddCapoHeader(TrafoCheckRow TrafoCheck, string DeviceSerial, string DeviceName, string Cn, string Remark)
        {
            CAPOHeaderRow header = base.AddCapoHeader(TrafoCheck, DeviceSerial, DeviceName, Cn, Remark);
            // Eine neue Messung wird sofort geschrieben
            SaveMeasurement(header, this.TransformerFolder);
            return header;
        }

        /// <summary>
        /// Eine Datei je Ablage: das Argument wird nicht gebraucht.
        /// </summary>
        public override string GetTrafoCheckFileSRC(TrafoCheckRow TrafoCheck)
        {
            return TrafoCheckFilePath;
        }
        public string GetTrafoCheckFileSRC()
        {
            return TrafoCheckFilePath;
        }
        public override string TransformerFolder
        {
            get
            {
                return Directory;
            }
        }

        /// <summary>
        /// setzt alle DataTables auf Anfang zurück
        /// </summary>
        public new void ClearAll()
        {
            base.ClearAll();
            UnsafedProfile = UnsafedMeasurement = false;
        }
        /// <summary>
        /// Initialisiert alle Dataset mit den standard Einstellungen
        /// </summary>
        public void InitializeAll()
        {
            base.InitializeAll(Config.GetInstance.SerialNumber);
            UnsafedProfile = UnsafedMeasurement = false;
        }
        public void SetTransformer(Transformer Transformer)
        {
            CloneTransformer(Directory, Transformer, false);
        }
        public void InitializeClone()
        {
            base.InitializeClone(Config.GetInstance.SerialNumber);
        }
        public void DataNotSavedInArchive()
        {
            DataSavedExtern = DataSavedIntern = false;
        }
        public void DataSavedInArchive()
        {
            DataSavedExtern = DataSavedIntern = true;
            UnsafedMeasurement = UnsafedProfile = false;
        }

        /// <summary>
        /// speichert die Profildaten (wenn sie geändert wurden)
        /// </summary>
        public new void SaveProfil()
        {
            SaveProfil(false);
        }
        public void SaveProfil(bool ForcedSave, bool SaveOnSD)
        {
            SaveProfil(ForcedSave);
        }
        public void SaveProfil(bool ForcedSave)
        {
            if (!ForcedSave && !ChangedProfil())
                return;
            UnsafedProfile = true;
            // vor dem speichern die temporäre Datei updaten
            MoveBackup(ProfilFilePath, ProfilFilePathTMP);
            base.SaveProfil();
            // die temporäre Datei nun löschen, sie ist nur noch bei Stromausfall nötig
            FileSystem.FileDelete(ProfilFilePathTMP);
            CheckInProfil();
            DataNotSavedInArchive();
        }

        /// <summary>
        /// speichert die Messdaten (wenn sie geändert wurden)
        /// </summary>
        public void SaveMeasurement()
        {
            if (!ChangedMeasurements())
                return;
            UnsafedMeasurement = true;
            MoveBackup(TrafoCheckFilePath, TrafoCheckFilePathTMP);
            // Nur die erste Prüfung wird geschrieben
            SaveTrafoCheck(TrafoChecks[0], true);
            FileSystem.FileDelete(TrafoCheckFilePathTMP);
            CheckInMeasurements();
            DataNotSavedInArchive();
        }

        public static void MoveBackup(string from, string to)
        {
            FileSystem.FileMove(from, to);
        }
    }
}
