/*
 * Keeps one transformer's profile, trafo check and measurement data as XML files in a single
 * folder. Access goes through GetInstance, whose first call picks the folder, moves any .tmp
 * backups back into place and loads all three files. Each save moves the current file to a .tmp
 * name, writes the new file and deletes the .tmp only afterwards, so an interrupted write leaves
 * the previous file for the next start to restore. Public flags record whether the data has been
 * saved locally and whether it still waits to be archived.
 */
using System.Windows.Forms;
using System.Data;
using System.IO;
using Peldetix.Library.CE;
using Peldetix.Library.CE.Forms;
using Peldetix.Library.CE.Misc;
using Peldetix.Library.TR;
using static Peldetix.DataAdapter.TrafoProfilStructure;
using Peldetix.DataAdapter;
using Peldetix.Firmware;

namespace Peldetix.Firmware.TR.DataAdapters
{
    public class DataAdapterMeasurement : Transformer
    {
        static readonly string DirectorySD = Peldetix.Firmware.BaseBoards.ActualBoard.GetBoard.PathMeasurement;
        static readonly string DirectoryDisk = Peldetix.Firmware.BaseBoards.ActualBoard.GetBoard.PathFirmware +  "MEASUREMENT";
        /// <summary>
        /// Set when DirectorySD cannot be created; from then on every path in this class resolves
        /// under DirectoryDisk. Being static, it stays set for the rest of the process.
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
        /// <summary>
        /// Every file path is rebuilt from Directory on each access, so it follows a switch to
        /// DirectoryDisk; each .tmp path is the file path with ".tmp" appended.
        /// </summary>
        private string ProfilFilePath { get { return Path.Combine(Directory, "Profil.xml"); } }
        private string ProfilFilePathTMP { get { return ProfilFilePath + ".tmp"; } }
        private string TrafoCheckFilePath { get { return Path.Combine(Directory, "TrafoCheck.xml"); } }
        private string TrafoCheckFilePathTMP { get { return TrafoCheckFilePath + ".tmp"; } }
        private string MeasurementFilePath { get { return Path.Combine(Directory, "Measurement.xml"); } }
        private string MeasurementFilePathTMP { get { return MeasurementFilePath + ".tmp"; } }

        /// <summary>
        /// The two DataSaved flags are always set and cleared together in this class; the Unsafed
        /// pair is raised by the save methods and lowered only by loading, archiving, ClearAll or
        /// InitializeAll.
        /// </summary>
        public bool DataSavedExtern = false;
        public bool DataSavedIntern = false;
        public bool UnsafedProfile = false;
        public bool UnsafedMeasurement = false;

        public TRHeaderRow MeasurementHeader
        {
            get
            {
                try
                {
                    // Returns the first TRHeader row. An empty table or any other exception gives
                    // null, and so does a first row that is not a TRHeaderRow.
                    return _structure.TRHeader[0] as TRHeaderRow;
                }
                catch 
                {
                    return null;
                }
            }
        }

        private DataAdapterMeasurement(bool Load)
        {
            // If the chosen folder already exists, the fallback folder is removed;
            // Directory.Delete without recursion succeeds only on an empty folder, and any failure
            // is ignored.
            if (System.IO.Directory.Exists(Directory))
            {
                try
                {
                    if (System.IO.Directory.Exists(DirectoryDisk))
                        System.IO.Directory.Delete(DirectoryDisk);
                }
                catch
                {
                }
            }
            else
                try
                {
                    System.IO.Directory.CreateDirectory(Directory);
                }
                catch
                {
                    // When creating DirectorySD fails, the user is warned, bDirError switches
                    // Directory to DirectoryDisk, and the second CreateDirectory targets that
                    // folder; its failure is ignored too.
                    MessageBox2.Show(Res.MainRes.Status_Warning,
                        string.Format(Res.MainRes.FolderNotFoundException, Directory), MessageBoxButtons.OK);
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
                Zeitmessung zm = new Zeitmessung();

                // Moving the .tmp copy back first means a profile whose save was interrupted is
                // loaded from the copy made just before that save.
                MoveBackup(ProfilFilePathTMP, ProfilFilePath);
                LoadProfil();
                try
                {
                    // The winding group lookup serves only as a check: its result is discarded,
                    // and any exception while reading the windings resets all data to defaults
                    // through InitializeAll.
                    foreach (WindingSystemRow Row in WindingSystems)
                    {
                        ProfilTypes.strWinding Schaltgruppe = ProfilTypes.GetWinding(WindingSystems[0].Schaltgruppe);
                    }
                }
                catch
                {
                    InitializeAll();
                }
                zm.Capture(1);
                MoveBackup(TrafoCheckFilePathTMP, TrafoCheckFilePath);
                LoadTrafoCheck(TrafoCheckFilePath);
                zm.Capture(2);
                MoveBackup(MeasurementFilePathTMP, MeasurementFilePath);
                LoadMeasurement(MeasurementFilePath);
                zm.Capture(3);
                // AcceptChanges makes the loaded rows the unchanged state, and the flags below
                // then report everything as saved and archived.
                _structure.AcceptChanges();
                zm.Capture(4);
                DataSavedExtern = DataSavedIntern = true;
                UnsafedMeasurement = UnsafedProfile = false;
                zm.Capture(5);
                return;
            }
        }

        static private object me = new object();
        static private DataAdapterMeasurement _this = null;
        /// <summary>
        /// Lazily created singleton guarded by double-checked locking on me; the first caller pays
        /// for the folder setup and the full load done in the constructor.
        /// </summary>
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
        public override TRHeaderRow AddMeasurementTR(TrafoCheckRow TrafoCheck, string DeviceSerial, string DeviceName, string TestVoltage, string Remarks)
        {
            // Each new TR measurement is written to the current Directory straight after the base
            // class creates it.
            TRHeaderRow TRH = base.AddMeasurementTR(TrafoCheck, DeviceSerial, DeviceName, TestVoltage, Remarks);
            SaveMeasurement(TRH, this.TransformerFolder);
            return TRH;
        }
        public override string GetTrafoCheckFileSRC(TrafoCheckRow TrafoCheck)
        {
            // The argument is not consulted: this folder holds one trafo check file and one
            // measurement file, so every row maps to the same path.
            return TrafoCheckFilePath;
        }
        public override string GetMeasurementFileSRC(DataRow MeasurementHeader)
        {
           return MeasurementFilePath;
        }

        public override string TransformerFolder 
        { 
            get 
            { 
                return Directory;
            } 
        }
        public string TransformerFolder2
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
            // ClearAll hides the base method rather than overriding it, so a call made through a
            // Transformer reference skips this flag reset.
            UnsafedProfile = UnsafedMeasurement = false;
        }
        /// <summary>
        /// Initialisiert alle Dataset mit den standard Einstellungen
        /// </summary>
        public new void InitializeAll()
        {
            // Defaults are seeded with this device's serial number from Config.
            base.InitializeAll(Config.GetInstance.SerialNumber);
            UnsafedProfile = UnsafedMeasurement = false;
        }
        public void SetTransformer(Transformer Transformer)
        {
            // Hands the current Directory and the source transformer to CloneTransformer on the
            // singleton instance.
            _this.CloneTransformer(Directory, Transformer, false);
        }
        public void InitializeClone()
        {
            base.InitializeClone(Config.GetInstance.SerialNumber);
        }
        public void DataNotSavedInArchive()
        {
            // Called after every completed save, so freshly written data counts as not yet
            // archived.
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
        public void SaveProfil()
        {
            SaveProfil(false);
        }
        public void SaveProfil(bool ForcedSave, bool SaveOnSD)
        {
            // Only ForcedSave is passed on; the file always goes to the current Directory.
            SaveProfil(ForcedSave);
        }
        public void SaveProfil(bool ForcedSave)
        {
            // Unless forced, nothing is written when ChangedProfil reports no changes. The
            // existing file becomes the .tmp copy, then the new file is written, and only then is
            // the copy deleted; if the write throws, the copy remains and the next start moves it
            // back.
            if (!ForcedSave && !ChangedProfil())
                return;
            // Raised before writing and left raised until DataSavedInArchive, ClearAll or
            // InitializeAll lowers it.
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
            Zeitmessung zm = new Zeitmessung();
            
            // Both files are moved to .tmp before writing. On the next start, the load restores
            // both files from their .tmp.
            MoveBackup(MeasurementFilePath, MeasurementFilePathTMP);
            MoveBackup(TrafoCheckFilePath, TrafoCheckFilePathTMP);
            zm.Capture(1);

            // This single call writes from the first trafo check. Both .tmp copies are deleted
            // only after it returns, so an exception leaves them for the constructor to restore.
            SaveTrafoCheck(TrafoChecks[0], true);

            zm.Capture(2);
            FileSystem.FileDelete(MeasurementFilePathTMP);
            FileSystem.FileDelete(TrafoCheckFilePathTMP);

            CheckInMeasurements();
            zm.Capture(3);
            DataNotSavedInArchive();
        }

        public static void MoveBackup(string from, string to)
        {
            // Used in both directions: file to .tmp before a save, and .tmp back to file during
            // loading.
            FileSystem.FileMove(from, to);
        }
    }
}
