/*
 * Stores, exports, imports and creates transformer data for the measurement being edited. It works
 * through singleton adapters for the device database, the USB-key database and the current
 * measurement, plus a configuration cached by the static constructor. The save paths copy profile,
 * trafo-check and measurement files into a transformer folder, register it with the target
 * adapter, and then set the adapter's saved flags that isUnsafedData and AskUserSaveData read.
 * CreateTransformator and LoadTransformer reset the measurement adapter and give it a new profile
 * or a new check and header. ImportExport copies whole transformer folders between the device
 * database and the USB key with the recursive ImportExportTransformator.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Windows.Forms;

using Peldetix.DataAdapter;
using static Peldetix.DataAdapter.TrafoProfilStructure;
using static Peldetix.DataAdapter.ProfilTypes;
using Peldetix.Library.CE;
using Peldetix.Library.CE.Controls;
using Peldetix.Library.CE.Forms;
using Peldetix.Library.CE.Misc;

using Peldetix.Firmware.DataAdapters;
using Peldetix.Firmware.Capo.DataAdapters;
using Peldetix.Firmware.Capo.Drivers.Export;
using Peldetix.Firmware.Drivers;
using Peldetix.Firmware.BaseBoards;

using MainRes = Peldetix.Firmware.Res.MainRes;


namespace Peldetix.Firmware.Capo.MeasurementData
{
    public static class Archive
    {
        /// <summary>
        /// The configuration is cached once by the static constructor. The three adapter properties
        /// below re-read GetInstance on every access, so each call sees whatever instance the
        /// adapter class currently returns.
        /// </summary>
        static Config _config;
        static DataAdapterDeviceFast _adapterInternal
        {
            get { return DataAdapterDeviceFast.GetInstance; }
        }
        static DataAdapterMeasurement _adapterMeasurement
        {
            get { return DataAdapterMeasurement.GetInstance; }
        }
        static DataAdapterKeyFast _adapterKey
        {
            get { return DataAdapterKeyFast.GetInstance; }
        }
        /// <summary>
        /// Speicherort der Export-files auf USB-Key
        /// </summary>
        public static string ExportPathCSV { get; set; }

        /// <summary>
        /// Runs once, before the first use of any Archive member. It shows the wait cursor while it
        /// reads the configuration and the board's USB CSV export path, then restores the default
        /// cursor.
        /// </summary>
        static Archive()
        {
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            _config = Config.GetInstance;
            ExportPathCSV = ActualBoard.GetBoard.PathUSBExportCSV;

            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
        }

        /// <summary>
        /// The intern flag is set only when DASave compares equal to the device adapter. Any other
        /// adapter, such as the key adapter, counts as external. Both unsaved flags are cleared in
        /// either case, so isUnsafedData can then return false only if no profile or measurement
        /// changes remain.
        /// </summary>
        public static void SetDataSavedInArchive(DataAdapterFast DASave)
        {
            if (DASave == _adapterInternal)
                _adapterMeasurement.DataSavedIntern = true;
            else
                _adapterMeasurement.DataSavedExtern = true;

            _adapterMeasurement.UnsafedMeasurement = false;
            _adapterMeasurement.UnsafedProfile = false;
        }
        /// <summary>
        /// Reads the same intern or extern flag that SetDataSavedInArchive writes, using the same
        /// comparison against the device adapter.
        /// </summary>
        public static bool isDataSavedInArchive(DataAdapterFast DASave)
        {
            if (DASave == _adapterInternal)
                return _adapterMeasurement.DataSavedIntern;

            else return _adapterMeasurement.DataSavedExtern;
        }

        // ausgewählten Trafo als CSV speichern
        public static void SaveCurrentTransformerAsCSV(String pfad)
        {
            // The separator from the configuration is passed to the CSV exporter and used between
            // all exported fields.
            string sep = Config.GetInstance.CSVSep.Value;

            Peldetix.Firmware.Capo.Drivers.Export.ExportCSVCAPO _exportCSV = new ExportCSVCAPO(sep);

            // Only the current measurement header is exported, wrapped in a one-element array.
            StringBuilder strBuild = _exportCSV.CSVExportMeasurement(_adapterMeasurement, new CAPOHeaderRow[] { _config.CurrentMeasurement});

            //Dateiname zusammensetzen
            String _filename = System.IO.Path.Combine(pfad, 
                                                       String.Format("Capo_{2}_{0}_{1:yyMMdd-HHmm}.csv",
                                                                      Transformer.GetTransformerDirectoryName(_adapterMeasurement.Profil).Substring(9),
                                                                      _config.CurrentMeasurement.TrafoCheckRow.Date,
                                                                      _config.iSerialNumber.ToString("D6")
                                                       )
                                      );

            // The file name above is built before this try, so an exception from Substring(9) or
            // from the name format is not turned into the write-error message. The name holds the
            // serial number padded to six digits (42 gives 000042), the transformer directory name
            // without its first nine characters, and the check date as yyMMdd-HHmm.
            try
            {
                FileSystem.FileDelete(_filename);

                // pfad must start with a backslash. For "\Root\Export", Split gives an empty first
                // item, and strDir[1] is "Root", so _driveName becomes "\Root". A path with no
                // backslash makes strDir[1] throw, which the catch reports as a write error.
                string[] strDir = pfad.Split('\\');
                string _driveName = '\\' + strDir[1];
                // If the root folder is missing, the method returns with no message and writes
                // nothing.
                if (!Directory.Exists(_driveName))
                {
                    return;
                }
                else if (!Directory.Exists(pfad))
                {
                    // Only the full export path is created here. Its root must already exist from
                    // the check above.
                    Directory.CreateDirectory(pfad);
                }

                // Writes with append set to false in the system default encoding, so any file left
                // under the same name is replaced.
                using (StreamWriter f = new StreamWriter(_filename, false, Encoding.Default))
                {
                    f.Write(strBuild.ToString());
                }
                
                MessageBox1.Show(MainRes.Result_CSVSuccessfullyExported);
            }
            catch
            {
                // Any failure inside the try, including deleting, creating the folder or writing,
                // shows the same USB write-error message.
                MessageBox1.Show(MainRes.USBKey_WriteError);
            }
         }

        /// <summary>
        /// Writes text the caller has already built to pfad\fileName. Unlike the overload above, it
        /// makes no drive-root check and lets CheckAndCreateTransformerFolder prepare the folder.
        /// </summary>
        public static void SaveCurrentTransformerAsCSV(string pfad, string fileName, StringBuilder Msg)
        {
            String sFileNameFull = System.IO.Path.Combine(pfad, fileName);

            try
            {
                FileSystem.FileDelete(sFileNameFull);
                FileSystem.CheckAndCreateTransformerFolder(pfad);

                using (StreamWriter f = new StreamWriter(sFileNameFull, false, Encoding.Default))
                {
                    f.Write(Msg.ToString());
                }

                MessageBox1.Show(MainRes.Result_CSVSuccessfullyExported);
            }
            catch
            {
                MessageBox1.Show(MainRes.USBKey_WriteError);
            }
        }
        // aktuellen Trafo unter Eigene Trafos speichern
        public static void SaveCurrentTransformer()
        {
            DataAdapterFast DASave = DataAdapterDeviceFast.GetInstance;
            // Both flags are read before the name prompt. This way, a profile that had no name or
            // serial number is still saved below, even after the user enters a name.
            bool hasNoName = String.IsNullOrEmpty(_adapterMeasurement.Profil.Name),
                 hasNoSN = String.IsNullOrEmpty(_adapterMeasurement.Profil.AddInfoTrafoSN);

            // AskForNameSN returns true when the user did not accept a name, and in that case
            // nothing is saved. A missing serial number alone does not trigger the prompt.
            if (hasNoName && AskForNameSN())
                return;

            // Copies the configured operator into the first trafo check before any file is copied,
            // so the stored check carries the current operator.
            UpdateOperators();

            using (StatusForm sForm = new StatusForm())
            {
                sForm.Show(DASave == _adapterInternal ? MainRes.Result_Store_State_TitleDevice : MainRes.Result_Store_State_TitleKey,
                           String.Format(MainRes.Result_Store_State_StoreTransformer, _adapterMeasurement.Profil.Name),
                           false);

                if (hasNoName || hasNoSN)
                    _adapterMeasurement.SaveProfil();

                if (_adapterMeasurement.ChangedProfil())
                    _adapterMeasurement.SaveProfil();

                // get transformer from db with the specified GUID
                ProfilesRow currentTrafProfile = _adapterMeasurement.Profil;
                // Looks the profile's Guid up in the device database. A null result means this
                // transformer has no archive folder yet.
                TransformerFast trafo = DASave.GetTransformer(currentTrafProfile.Guid);

                string DirName, DestFile;

                // if the transfomer doesnot exist -> create it
                if (trafo == null)
                {
                    // The new folder is named from the profile. Profil.xml is copied into it,
                    // registered with the adapter, and then looked up again, so trafo refers to
                    // the registered entry for the steps below.
                    DirName = Path.Combine(DASave.DataBaseFolder, Transformer.GetTransformerDirectoryName(currentTrafProfile));
                    FileSystem.CheckAndCreateTransformerFolder(DirName);

                    DestFile = Path.Combine(DirName, "Profil.xml");

                    FileSystem.CopyFileIfNewer(_adapterMeasurement.ProfileFilePath, DestFile);

                    DASave.AddTransformer(DestFile);
                    trafo = DASave.GetTransformer(currentTrafProfile.Guid);
                }
                

                //nur ohne Messreihe
                DirName = trafo.TransformerFolder;
                // The trafo-check file is copied only when no file of that name exists yet. A
                // check file already in the archive is kept, while the measurement files below use
                // CopyFileIfNewer.
                DestFile = Path.Combine(DirName, Transformer.GetTrafoCheckFileName(_config.CurrentTrafoCheck.TrafoCheckId));

                if (!File.Exists(DestFile))
                {
                    FileSystem.CopyFileIfNewer(_adapterMeasurement.GetTrafoCheckFileSRC(), DestFile);
                }


                // Every measurement series file of the current check is copied (one file per
                // CAPO header, under the same name as in the archive).
                foreach (CAPOHeaderRow h in _adapterMeasurement.GetCAPOHeaders(_config.CurrentTrafoCheck))
                    FileSystem.CopyFileIfNewer(_adapterMeasurement.GetMeasurementFileSRC(h), Path.Combine(DirName, Transformer.GetMeasurementFileName(_config.CurrentTrafoCheck.TrafoCheckId, h.CAPOHeaderId)));
                
                // Reloads the transformer and its checks from the folder after copying. The
                // returned object is not kept here.
                Transformer recentTrafo = trafo.LoadTransformer(true);
                recentTrafo.LoadTrafoChecks();
                SetDataSavedInArchive(DASave);
                // The half-second pause keeps the status form on screen before the using block
                // disposes it.
                System.Threading.Thread.Sleep(500);
            }
        }

        // ausgewählter Trafo mit andern Namen speichern
        public static void SaveCurrentProfil()
        {
            // get the DataAdapterFast
            DataAdapterFast DASave = Peldetix.Firmware.ArchiveManager.SaveAs.SaveTransformer();

            // SaveAs returns null when no target was chosen, and then nothing is saved.
            if (DASave == null)
                return;
            
            if (String.IsNullOrEmpty(_adapterMeasurement.Profil.Name) && AskForNameSN())
                return;

            using (StatusForm sForm = new StatusForm())
            {
                sForm.Show(DASave == _adapterInternal ? MainRes.Result_Store_State_TitleDevice : MainRes.Result_Store_State_TitleKey,
                           String.Format(MainRes.Result_Store_State_StoreTransformer, _adapterMeasurement.Profil.Name),
                           false);

                // Puts the measurement adapter into clone state before AddMeasurement adds a new
                // trafo check and CAPO header to it.
                DataAdapterMeasurement.GetInstance.InitializeClone();

                AddMeasurement(_adapterMeasurement);
            }
        }
    
        /// <summary>
        /// Only the first trafo check is updated, and each name is written only when it differs
        /// from the configured operator. With no checks, nothing happens.
        /// </summary>
        public static void UpdateOperators()
        {
            if (_adapterMeasurement != null && _adapterMeasurement.TrafoChecks != null && _adapterMeasurement.TrafoChecks.Length > 0)
            {
                if (_adapterMeasurement.TrafoChecks[0].OperatorFirstName != Config.GetInstance.Operator.FirstName)
                     _adapterMeasurement.TrafoChecks[0].OperatorFirstName = Config.GetInstance.Operator.FirstName;

                if(_adapterMeasurement.TrafoChecks[0].OperatorSurName!=Config.GetInstance.Operator.LastName)
                     _adapterMeasurement.TrafoChecks[0].OperatorSurName = Config.GetInstance.Operator.LastName;
            }
        }

        public static bool isUnsafedData()
        {
            return isUnsafedData(_adapterMeasurement);
        }
        /// <summary>
        /// The parameter hides the static property of the same name. Data counts as unsaved if
        /// either unsaved flag is set, if the profile or measurements changed, or if it was saved
        /// neither internally nor externally. So fresh data is unsaved until SetDataSavedInArchive
        /// runs.
        /// </summary>
        public static bool isUnsafedData(DataAdapterMeasurement _adapterMeasurement)
        {
            bool _isUnsafedData;

            _isUnsafedData =
                (_adapterMeasurement.UnsafedMeasurement) ||
                (_adapterMeasurement.UnsafedProfile) ||
                (_adapterMeasurement.ChangedProfil()) ||
                (_adapterMeasurement.ChangedMeasurements()) 
                || !(_adapterMeasurement.DataSavedExtern | _adapterMeasurement.DataSavedIntern);

            return _isUnsafedData;
        }

       
        /// <summary>
        /// Returns None when there is no adapter or profile, or nothing unsaved, and then shows no
        /// dialog. Otherwise it returns OK after No or a completed Yes, and Cancel otherwise.
        /// ClearAktData clears the adapter only on an OK path.
        /// </summary>
        public static System.Windows.Forms.DialogResult AskUserSaveData(bool ClearAktData)
        {
            DataAdapterMeasurement DA = DataAdapterMeasurement.GetInstance;
            if (DA == null || DA.Profil == null || !isUnsafedData(DA))
                return System.Windows.Forms.DialogResult.None;
            
            // What should be done with the measurement
            using (TR.MeasurementData.AddTransformerSave2 sel = new TR.MeasurementData.AddTransformerSave2())
            {
                switch (sel.ShowDialog())
                {
                    case System.Windows.Forms.DialogResult.No:

                        // No discards the changes by marking the data as saved in the archive, so
                        // the next check does not ask again.
                        DA.DataSavedInArchive();

                        break;

                    case System.Windows.Forms.DialogResult.Yes:
                        SaveCurrentTransformer();
                        // SaveCurrentTransformer returns early when the user cancels the name
                        // prompt. A profile that still has no name therefore means nothing was
                        // stored, and the caller gets Cancel.
                        if (String.IsNullOrEmpty(DA.Profil.Name))
                            return System.Windows.Forms.DialogResult.Cancel;
                        
                        break;

                    case System.Windows.Forms.DialogResult.Cancel:
                    default:
                        return System.Windows.Forms.DialogResult.Cancel;  // User wanted to cancel
                }

                if (ClearAktData) DA.ClearAll();

                return System.Windows.Forms.DialogResult.OK;
            }
        }
        /// <summary>
        /// Builds a new profile from winding combinations and tap ranges. Combi2 set to null means
        /// a two-winding transformer, and the tertiary, Vector2 and Voltage2 arguments are then
        /// ignored. Returns Cancel on too many taps or any exception, and OK otherwise.
        /// </summary>
        public static System.Windows.Forms.DialogResult CreateTransformator(
                    bool HideMessages,
                    TrafoCombinations Combi1, VoltageType Voltage1, VectorGroups Vector1, int FirstTapPrimary, int LastTapPrimary, int FirstTapSecondary, int LastTapSecondary,
                    TrafoCombinations Combi2, VoltageType Voltage2, VectorGroups Vector2, int FirstTapTertiary, int LastTapTertiary,
                    bool CreateTemplate, int GUID)
        {
            try
            {
                using (StatusForm sf = new StatusForm(HideMessages))
                {
                    sf.Show(CreateTemplate ? MainRes.AddTransformer_State_Title_Temp : MainRes.AddTransformer_State_Title, 
                            MainRes.AddTransformer_State_Initializing, 
                            false);

                    // The tap count of a range is first minus last plus one, so taps 17 down to 1
                    // give 17. The secondary and the optional tertiary counts are added. For
                    // example, 17 primary taps with 9 secondary and 9 tertiary taps give 17 × 18 =
                    // 306, which passes, while 17 × 33 = 561 exceeds the limit of 500.
                    int aktTaps = (FirstTapPrimary - LastTapPrimary + 1);
                    int nextTaps = (FirstTapSecondary - LastTapSecondary + 1);
                    nextTaps += (Combi2 == null) ? 0 : (FirstTapTertiary - LastTapTertiary + 1);

                    if (aktTaps * nextTaps > 500)
                    {
                        if (!HideMessages) 
                            MessageBox2.Show(MainRes.Status_Error, "Too many taps", MessageBoxButtons.OK);
                        return System.Windows.Forms.DialogResult.Cancel;
                    }


                    // Resets the measurement adapter before building. The name is left empty so
                    // that a later save asks for one.
                    _adapterMeasurement.InitializeAll();
                    _adapterMeasurement.Profil.Standard = _config.Standard;
                    _adapterMeasurement.Profil.Name = string.Empty;


                    // -1 keeps the Guid that InitializeAll produced. Any other value overrides it,
                    // for example to keep an existing transformer's identity.
                    if (GUID != -1)
                        _adapterMeasurement.Profil.Guid = GUID;


                    WindingSystemRow ws1 = null;
                    WindingSystemRow ws2 = null;
                    WindingSystemRow ws3 = null;

                    sf.UpdateShow(MainRes.AddTransformer_State_CreateWinding);
                    // The primary and secondary windings come from Combi1's winding types. A
                    // tertiary winding is added only from Combi2's secondary type.
                    ws1 = _adapterMeasurement.AddWindingSystem(Combi1.WindingCombi.TypPrim.PrimId, Peldetix.DataAdapter.DataAdapter.WS.Primary, FirstTapPrimary, LastTapPrimary);
                    ws2 = _adapterMeasurement.AddWindingSystem(Combi1.WindingCombi.TypSec.SecId, Peldetix.DataAdapter.DataAdapter.WS.Secondary, FirstTapSecondary, LastTapSecondary);

                    if (Combi2 != null)
                    {
                        sf.UpdateShow(MainRes.AddTransformer_State_CreateWinding);
                        ws3 = _adapterMeasurement.AddWindingSystem(Combi2.WindingCombi.TypSec.SecId, Peldetix.DataAdapter.DataAdapter.WS.Tertiary, FirstTapTertiary, LastTapTertiary);
                    }

                    // The requested vector group and voltage are replaced by what Validate returns
                    // for this winding combination, so the stored values may differ from the
                    // arguments.
                    Vector1 = (VectorGroups.Validate(Combi1.WindingCombi.VG, Vector1));
                    Voltage1 = (VoltageType.Validate(Combi1.WindingCombi.TypPrim.UdefAuto(true), Voltage1));

                    sf.UpdateShow(MainRes.AddTransformer_State_CreateVector);
                    _adapterMeasurement.AddVectorGroup(ws1, ws2, Vector1, Voltage1.Bez);

                    if (Combi2 != null)
                    {
                        Vector2 = (VectorGroups.Validate(Combi2.WindingCombi.VG, Vector2));
                        Voltage2 = (VoltageType.Validate(Combi2.WindingCombi.TypPrim.UdefAuto(true), Voltage2));
                        // The second vector group links the primary winding to the tertiary
                        // winding.
                        _adapterMeasurement.AddVectorGroup(ws1, ws3, Vector2, Voltage2.Bez);
                    }

                    sf.UpdateShow(MainRes.AddTransformer_State_LoadData);
                    _adapterMeasurement.SaveProfil(true, true);
                }
            }
            catch (Exception)
            {
                // Any exception during building gives Cancel. The using block still disposes the
                // status form, and the adapter may be left partly built.
                return System.Windows.Forms.DialogResult.Cancel;
            }

            return System.Windows.Forms.DialogResult.OK;
        }
        /// <summary>
        /// Builds a silent default: the 3P3p combination, external voltage, vector group V0, one
        /// primary and one secondary tap, no tertiary winding, no template and a generated Guid.
        /// </summary>
        public static System.Windows.Forms.DialogResult CreateDefaultTransformer()
        {
            return CreateTransformator(
                        true, 
                        Peldetix.DataAdapter.ProfilTypes.Gen_Combi_3P3p, VoltageType.Voltage_Ext, VectorGroups.V0, 1, 1, 1, 1,
                        null, null, null, 0, 0,
                        false,
                        -1);
        }

        /// <summary>
        /// Replaces the current data with NewTransformer and starts a new trafo check and CAPO
        /// header for it, using the configured operator and device data. The method returns OK in
        /// every case.
        /// </summary>
        public static System.Windows.Forms.DialogResult LoadTransformer(Peldetix.DataAdapter.Transformer NewTransformer)
        {
            CAPOHeaderRow _newCAPOHeaderRow;

            try
            {
                using (StatusForm sf = new StatusForm())
                {
                    sf.Show(MainRes.TransformerView_Load_Title, MainRes.TransformerView_Load_CreateResults, false);
                    _adapterMeasurement.ClearAll();

                    _adapterMeasurement.SetTransformer(NewTransformer);

                    TrafoCheckRow _newTrafoCheckRow = _adapterMeasurement.AddTrafoCheck(_config.Operator.FirstName, _config.Operator.LastName);
                     
                    // The header records the dashed serial number, the device name and the Cn text
                    // from the configuration.
                    _newCAPOHeaderRow = _adapterMeasurement.AddCapoHeader(_newTrafoCheckRow, _config.SerialNumberDash, _config.DeviceName, _config.Cn_pF_text, "");
                    _adapterMeasurement.SaveTrafoCheck(_newCAPOHeaderRow.TrafoCheckRow, false);
                    
                    sf.UpdateShow(MainRes.TransformerView_Load_LoadResults);
                    _adapterMeasurement.SaveProfil(true, false);
                }
            }
            catch (Exception)
            {
                // On failure, the user is told and a default transformer is created instead, so
                // the adapter still holds a usable profile.
                MessageBox2.Show(MainRes.LoadTrafo_Error, MainRes.LoadTrafo_CouldNotLoad, MessageBoxButtons.OK);
                CreateDefaultTransformer();
                return System.Windows.Forms.DialogResult.OK;
            }

            return System.Windows.Forms.DialogResult.OK;
        }

        /// <summary>
        /// Copies matching files from Src to Dest and recurses into every subfolder with the same
        /// masks. A file matches when its name starts with FileMaskBegin and ends with FileMaskEnd,
        /// ignoring case, so an empty prefix matches every name. The result is false if Src is
        /// missing or any exception occurs, and files copied before the exception stay. A
        /// subfolder's result does not change the value returned.
        /// </summary>
        private static bool ImportExportTransformator(string Src, string Dest, string FileMaskBegin, string FileMaskEnd)
        {
            if (!Directory.Exists(Src))
                return false;

            FileSystem.CheckAndCreateTransformerFolder(Dest);

            try
            {
                foreach (string Entry in Directory.GetFileSystemEntries(Src))
                {
                    if (Directory.Exists(Entry))
                    {
                        ImportExportTransformator(Entry, Path.Combine(Dest, Path.GetFileName(Entry)), FileMaskBegin, FileMaskEnd);
                    }
                    else
                    {
                        string file = Path.GetFileName(Entry);
                        
                        if (file.StartsWith(FileMaskBegin, StringComparison.OrdinalIgnoreCase)
                            && file.EndsWith(FileMaskEnd, StringComparison.OrdinalIgnoreCase))
                        {
                            string Target = Path.Combine(Dest, Path.GetFileName(Entry));
                            // A read-only target is set to normal attributes first, so that the
                            // overwriting copy can replace it.
                            if (File.Exists(Target)) File.SetAttributes(Target, FileAttributes.Normal);
                            File.Copy(Entry, Target, true);
                        }
                    }
                }
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Export copies each transformer folder from its current database to the USB key. Import
        /// copies it into the device database. Either direction first needs the key's database root
        /// and the USB disk to be available.
        /// </summary>
        public static void ImportExport(bool Export, TransformerFast[] TrafoList)
        {
            
            if (TrafoList == null) 
                return;

            if (!_adapterKey.DataBaseRootAvaiable || !_config.DiskUSBAvaiable)
            {
                MessageBox2.Show(MainRes.Status_Error, String.Format(MainRes.USBKey_NotAvaiable, _adapterKey.DataBaseFolderRootUser), MessageBoxButtons.OK);
                return;
            }

            int ProgressCount = TrafoList.Length;
            int ProgressVal = 0;
            int ExportedCount = 0;
            Zeitmessung m = new Zeitmessung();

            if (Export)
            {
                using (StatusForm sf = new StatusForm())
                {
                    sf.Show(MainRes.Result_Export_State_Title + "         ", MainRes.Result_Export_State_LoadMeas, true);
                    foreach (TransformerFast t in TrafoList)
                    {
                        sf.Text = String.Format("{0}  {1}/{2}", MainRes.Result_Export_State_Title, ProgressVal + 1, ProgressCount);
                        sf.UpdateShow(String.Format(MainRes.Result_Export_State_ExportTrafo, t.ProfilRow.Name));

                        m.Capture();
                        TransformerFast DBTransformerExport = t;
                        // The Substring keeps the last separator and folder name, for example
                        // "\Name". The base folder is trimmed of a trailing separator, so joining
                        // the two gives exactly one separator.
                        string DestPath = DBTransformerExport.TransformerFolder2.Substring(DBTransformerExport.TransformerFolder2.LastIndexOf(Path.DirectorySeparatorChar));
                        DestPath = _adapterKey.DataBaseFolder.TrimEnd(Path.DirectorySeparatorChar) + DestPath;
                        // All .xml files go to the key's database folder. Only when that copy
                        // succeeds is the transformer registered with the key adapter and counted.
                        bool bCopied = ImportExportTransformator(DBTransformerExport.TransformerFolder2, DestPath, String.Empty, ".xml");

                        m.Capture();
                        // CSV files from the same folder go to the common CSV export path, without
                        // a per-transformer folder at the top level.
                        ImportExportTransformator(DBTransformerExport.TransformerFolder2, ExportPathCSV, String.Empty, ".csv");

                        string sTransformerFilename = Path.Combine(DestPath, Path.GetFileName(DBTransformerExport._FileName));
                        if (bCopied)
                        {
                            _adapterKey.AddTransformer(sTransformerFilename);
                            ExportedCount++;
                        }

                        // DoEvents lets the status form process a break request, which is checked
                        // after each transformer.
                        Application.DoEvents();
                        ProgressVal++;
                        if (sf.Status == StatusForm.DialogStatus.Break) break;
                    }

                    m.Capture();
                    
                    sf.Hide();
                }

                // Reports how many transformers were exported before any break.
                MessageBox2.Show(MainRes.Result_SuccessfullyExportedTitle, String.Format(MainRes.Result_SuccessfullyExported, ExportedCount), MessageBoxButtons.OK);
            }
            else
            {
                DialogResult Imp = DialogResult.No;

                using (StatusForm sf = new StatusForm())
                {
                    sf.Show(MainRes.Result_Export_State_Title + "         ", MainRes.Result_Export_State_LoadMeas, true);
                    foreach (TransformerFast t in TrafoList)
                    {
                        sf.Text = String.Format("{0}  {1}/{2}", MainRes.Result_Import_State_Title, ProgressVal + 1, ProgressCount);
                        sf.UpdateShow(String.Format(MainRes.Result_Import_State_ImportTrafo, t.ProfilRow.Name));

                        m.Capture();
                        TransformerFast DBTransformerImport = t;
                        string DestPath = DBTransformerImport.TransformerFolder2.Substring(DBTransformerImport.TransformerFolder2.LastIndexOf(Path.DirectorySeparatorChar));
                        DestPath = _adapterInternal.DataBaseFolder.TrimEnd(Path.DirectorySeparatorChar) + DestPath;
                        // Only files whose names start with Profil and end in .xml are imported. A
                        // transformer is registered with the device adapter only if this copy
                        // succeeds.
                        bool bImported = ImportExportTransformator(DBTransformerImport.TransformerFolder2, DestPath, "Profil", ".xml");
                        if (Imp == DialogResult.Yes)
                            ImportExportTransformator(DBTransformerImport.TransformerFolder2, DestPath, "TC_", ".xml");

                        m.Capture();
                        string sTransformerFilename = Path.Combine(DestPath, Path.GetFileName(DBTransformerImport._FileName));
                        if (bImported)
                            _adapterInternal.AddTransformer(sTransformerFilename);

                        Application.DoEvents();
                        ProgressVal++;
                        if (sf.Status == StatusForm.DialogStatus.Break) break;
                    }
                    sf.Hide();
                }

                m.Capture();

                Cursor.Current = Cursors.Default;

                MessageBox2.Show(MainRes.Result_SuccessfullyImportetTitle, String.Format(MainRes.Result_SuccessfullyImportet, TrafoList.Length), MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// Neue Messung zur vorhandenen bzw. Dummy-Messung hinzufügen
        /// </summary>
        public static void AddMeasurement(Transformer Transformer)
        {
            // Initialize Archiv
            _adapterMeasurement.SetTransformer(Transformer);

            // Add new TrafoCheck
            TrafoCheckRow _newTrafoCheckRow = _adapterMeasurement.AddTrafoCheck(_config.Operator.FirstName, _config.Operator.LastName);
            // Add new CAPO Header
            CAPOHeaderRow capoH = _adapterMeasurement.AddCapoHeader(_newTrafoCheckRow, _config.SerialNumber, _config.DeviceName, _config.Cn_pF_text, "");
            // Unlike LoadTransformer, this saves the check with true, and the header carries
            // SerialNumber rather than SerialNumberDash.
            _adapterMeasurement.SaveTrafoCheck(capoH.TrafoCheckRow, true);

            // Check Measurements exists!
            _adapterMeasurement.CheckInMeasurements();
        }

        /// <summary>
        /// ASK FOR NAME - META CODE
        /// </summary>
        static bool AskForNameSN()
        {
            // get NM from DB
            string sTrafoName = _adapterMeasurement.Profil.Name;

            // An empty name is replaced by the current date in the user's date format as a
            // suggestion.
            if (sTrafoName == "")
                sTrafoName = _config.UserDateTimeFormat.ToStringDate(DateTime.Now);  // if we create a new transformer, the measurement name will be empty->contains '1970-...' so we change it to the actual date

            // When InputText returns false, the edited text becomes the profile name and false
            // lets the caller continue. When it returns true, a warning is shown and true tells
            // the caller to stop.
            if (!SIP.InputText(MainRes.TransformerView_Clone_Name, ref sTrafoName))
            {
                _adapterMeasurement.Profil.Name = sTrafoName;
                return false;
            }

            MessageBox1.Show(MainRes.SaveData_Title, MainRes.MB_btnCancel, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);

            return true;
        }

        /// <summary>
        /// The clone state is set before the name prompt, so it remains if the user stops at the
        /// prompt. Any exception is shown through ExceptionHandler instead of being passed on.
        /// </summary>
        public static void CloneActualTransformer()
        {
            try
            {
                _adapterMeasurement.InitializeClone();

                if(AskForNameSN())
                    return;

                AddMeasurement(_adapterMeasurement);
            }
            catch (Exception ex)
            {
                ExceptionHandler.ShowException(ex.Message, ex.StackTrace);
            }
        }

        
        
    }
}
