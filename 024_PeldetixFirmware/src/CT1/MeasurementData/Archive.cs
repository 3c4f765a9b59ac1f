/*
 * Stores, loads, imports and exports transformer profiles with their checks and measurements,
 * keeping the singleton measurement adapter's data in step with the internal archive and the USB
 * key archive. Saving walks the current profile through name and serial prompts. It then ensures
 * the transformer folder, copies the profile, check and measurement files into it, registers them
 * with the archive adapter and sets the adapter's saved and unsaved flags. Loading and creating
 * reset the same measurement adapter, so every path here works on one shared current transformer
 * taken from Config's current check and measurement. Import and export copy whole transformer
 * folders between the two archives by file-name mask and write one CSV file per measurement onto
 * the USB key.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;

using Peldetix.DataAdapter;
using Peldetix.Firmware.BaseBoards;
using Peldetix.Firmware.CT1.DataAdapters;
using Peldetix.Firmware.DataAdapters;
using Peldetix.Firmware.TR.MeasurementData;
using Peldetix.Library.CE;
using Peldetix.Library.CE.Controls;
using Peldetix.Library.CE.Forms;
using Peldetix.Library.CE.Misc;

namespace Peldetix.Firmware.CT1.MeasurementData
{
    public static class Archive
    {

        /// <summary>
        /// Holds the CSV target folder on the USB key; the static constructor fills it in before
        /// any member of Archive runs.
        /// </summary>
        public static string ExportPathCSV = string.Empty;

        #region Properties


        /// <summary>
        /// Config singleton captured once by the static constructor and read for the current check,
        /// current measurement, standard, limits and date format.
        /// </summary>
        static Config _config;

        /// <summary>
        /// Each of these three properties reads the adapter's GetInstance on every access instead
        /// of caching it.
        /// </summary>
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

        #endregion Properties

        /// <summary>
        /// Runs once on first use of Archive; the wait cursor covers loading Config and building
        /// the export path, which sits under the USB stick root at Peldetix\Export.
        /// </summary>
        static Archive()
        {
            Cursor.Current = Cursors.WaitCursor;
            _config = Config.GetInstance;
            ExportPathCSV = FileSystem.BuildPath(ActualBoard.GetBoard.PathUSBKey, "Peldetix\\Export");
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Marks the current data as stored. The internal device adapter sets DataSavedIntern and
        /// any other adapter sets DataSavedExtern, and both unsaved flags are cleared, so
        /// isUnsafedData no longer reports those flags.
        /// </summary>
        public static void SetDataSavedInArchive(DataAdapterFast DASave)
        {
            if (ReferenceEquals(DASave, _adapterInternal))
                _adapterMeasurement.DataSavedIntern = true;
            else
                _adapterMeasurement.DataSavedExtern = true;

            _adapterMeasurement.UnsafedMeasurement = false; 
            _adapterMeasurement.UnsafedProfile = false;
        }
        
        /// <summary>
        /// Reports the stored flag that matches the adapter; any adapter other than the internal
        /// one is treated as the external archive.
        /// </summary>
        public static bool isDataSavedInArchive(DataAdapterFast DASave)
        {
            if (ReferenceEquals(DASave, _adapterInternal))
                return _adapterMeasurement.DataSavedIntern;
            else
                return _adapterMeasurement.DataSavedExtern;
        }

        public static void SaveCurrentTransformerAsCSV(string pfad)
        { 
            string Sep = Config.GetInstance.CSVSep.Value;
        }

        /// <summary>
        /// Replaces the file pfad\filename with the text in Msg, written in Encoding.Default, the
        /// system's ANSI code page.
        /// </summary>
        public static void SaveCurrentTransformerAsCSV(string pfad, string filename, StringBuilder Msg)
        { 
            string path = Path.Combine(pfad, filename);
            try
            {
                // The old file is deleted and the folder is created before writing; any exception
                // along the way, including a missing key, ends in the USB write-error message box
                // and is not passed on.
                FileSystem.FileDelete(path);
                FileSystem.CheckAndCreateTransformerFolder(pfad);

                using (StreamWriter sr = new StreamWriter(path, false, Encoding.Default))
                {
                    sr.Write(Msg.ToString());
                }
            }
            catch
            {
                MessageBox1.Show(Res.MainRes.USBKey_WriteError);
            }
        }


        /// <summary>
        /// Saves the current transformer into the internal archive. A missing name or serial number
        /// is asked for first, and the save stops when AskForNameSN returns true. After saving it
        /// marks the data as stored and reports the new result to the host driver.
        /// </summary>
        public static void SaveCurrentTransformer()
        {
            DataAdapterFast DA = DataAdapterDeviceFast.GetInstance;
            bool nameEmpty = string.IsNullOrEmpty(_adapterMeasurement.Profil.Name);
            bool snEmpty = string.IsNullOrEmpty(_adapterMeasurement.Profil.AddInfoTrafoSN);

            if (nameEmpty || snEmpty)
            {
                // AskForNameSN returns true when the prompts did not complete, so nothing is
                // written in that case.
                if (AskForNameSN())
                    return;
            }

            UpdateOperators();
       
            using (StatusForm LF = new StatusForm())
            {
                LF.Show(ReferenceEquals(DA, _adapterInternal) ? Res.MainRes.Result_Store_State_TitleDevice : Res.MainRes.Result_Store_State_TitleKey,
                    string.Format(Res.MainRes.Result_Store_State_StoreTransformer, _adapterMeasurement.Profil.Name), false);

                // A profile that just got its name or serial number is saved regardless of
                // ChangedProfil, so the entered values reach the profile file.
                if (nameEmpty || snEmpty)
                {
                    _adapterMeasurement.SaveProfil();
                }

                if (_adapterMeasurement.ChangedProfil())
                    _adapterMeasurement.SaveProfil();

                //trafo-caption reparieren weil sonst ein falscher blauer Balken gezeichnet wird
                TrafoProfilStructure.ProfilesRow r = _adapterMeasurement.Profil;
                r.Caption2 = "CT";

                // Looks up the copy already in the archive under the same Guid so its folder can
                // follow a changed name; the lookup is null for a transformer that has not been
                // archived yet.
                TransformerFast TrafoCloned = DA.GetTransformer(r.Guid);
                string tpath = Path.Combine(DA.DataBaseFolder, Transformer.GetTransformerDirectoryName(r));

                // The stored folder is renamed when the folder name built from the profile
                // differs, for example after the name was edited; a failed move is ignored and the
                // save continues into tpath.
                if (TrafoCloned != null && TrafoCloned.TransformerFolder != tpath)
                {
                    //ver#2218: nur das Directory umbenennen
                    try { Directory.Move(TrafoCloned.TransformerFolder, tpath); }
                    catch { }
                }

                FileSystem.CheckAndCreateTransformerFolder(tpath);
                string path = Path.Combine(tpath, "Profil.xml");
                // The old Profil.xml is deleted first, so CopyFileIfNewer always writes a fresh
                // copy of the profile file.
                FileSystem.FileDelete(path);

                FileSystem.CopyFileIfNewer(_adapterMeasurement.ProfileFilePath, path);

                // Registering the copied profile makes the adapter list the transformer, so the
                // lookup by Guid below finds it.
                DA.AddTransformer(path);


                TrafoCloned = DA.GetTransformer(r.Guid);
                // The folder is read back from the adapter, so the files below go where the
                // archive records the transformer rather than into the path computed above.
                tpath = (TrafoCloned.TransformerFolder);


                string trch = Path.Combine(tpath, Transformer.GetTrafoCheckFileName(_config.CurrentTrafoCheck.TrafoCheckId));
                // The check file is copied only when missing, so an existing archived check file
                // for this check id is never replaced here.
                if (!File.Exists(trch))
                {
                    FileSystem.CopyFileIfNewer(_adapterMeasurement.GetTrafoCheckFileSRC(null), trch);
                }

                // The measurement file name combines the current check id with the CT header id,
                // so each measurement of a check gets its own file.
                string meas = Path.Combine(tpath, Transformer.GetMeasurementFileName(_config.CurrentTrafoCheck.TrafoCheckId, _config.CurrentMeasurement.CTHeaderId));
                FileSystem.CopyFileIfNewer(_adapterMeasurement.GetMeasurementFileSRC(_config.CurrentMeasurement), meas);

                // Flags are set only after all copies finish; an exception before this leaves the
                // data reported as unsaved.
                SetDataSavedInArchive(DA);
                LF.UpdateShow("Next");
            }

            // Runs after the status form is disposed and uses the Guid and check id from Config to
            // tell the host driver that a new result exists.
            Drivers.DrvHost.HostDrv.NewResults.NewResult(_config.CurrentTransformerProfil.Guid, _config.CurrentTrafoCheck.TrafoCheckId);
        }

        /// <summary>
        /// Saves through the target chosen by ArchiveManager.SaveAs; a null adapter there means no
        /// target was chosen, and the method returns without saving.
        /// </summary>
        public static void SaveCurrentProfil()
        {

            DataAdapterFast DA = ArchiveManager.SaveAs.SaveTransformer();
            if (DA == null)
                return;

            bool nameEmpty = string.IsNullOrEmpty(_adapterMeasurement.Profil.Name);
            bool snEmpty = string.IsNullOrEmpty(_adapterMeasurement.Profil.AddInfoTrafoSN);

            // Only an empty name triggers the prompt here; unlike SaveCurrentTransformer, an empty
            // serial number alone does not.
            if (nameEmpty && AskForNameSN())
                return;

            using (StatusForm LF = new StatusForm())
            {
                LF.Show(ReferenceEquals(DA, _adapterInternal) ? Res.MainRes.Result_Store_State_TitleDevice : Res.MainRes.Result_Store_State_TitleKey,
                    string.Format(Res.MainRes.Result_Store_State_StoreTransformer, _adapterMeasurement.Profil.Name), false);
                // Prepares the measurement adapter as a clone before its current measurement is
                // added back through AddMeasurement.
                DataAdapterMeasurement.GetInstance.InitializeClone();
   
                AddMeasurement(_adapterMeasurement);
            }
        }

        /// <summary>
        /// Copies the configured operator's first and last name into the first trafo check only,
        /// and only assigns a field whose value differs; with no checks nothing changes.
        /// </summary>
        public static void UpdateOperators()
        {
            if (_adapterMeasurement != null)
            {
                if (_adapterMeasurement.TrafoChecks != null && _adapterMeasurement.TrafoChecks.Length > 0)
                {
                    if (_adapterMeasurement.TrafoChecks[0].OperatorFirstName != Config.GetInstance.Operator.FirstName)
                        _adapterMeasurement.TrafoChecks[0].OperatorFirstName = Config.GetInstance.Operator.FirstName;

                    if (_adapterMeasurement.TrafoChecks[0].OperatorSurName != Config.GetInstance.Operator.LastName)
                        _adapterMeasurement.TrafoChecks[0].OperatorSurName = Config.GetInstance.Operator.LastName;
                }
            }
        }

        public static bool isUnsafedData()
        {
            return isUnsafedData(_adapterMeasurement);
        }
        /// <summary>
        /// Counts data as unsaved when either unsaved flag is set, the profile or measurements
        /// report changes, or neither stored flag is set. For example, DataSavedIntern true with no
        /// flags or changes gives false, while the same state with ChangedMeasurements true gives
        /// true.
        /// </summary>
        public static bool isUnsafedData(DataAdapterMeasurement _adapterMeasurement)
        {
            bool changedMeas = _adapterMeasurement.UnsafedMeasurement;
            bool changedProf = _adapterMeasurement.UnsafedProfile || _adapterMeasurement.ChangedProfil() || _adapterMeasurement.ChangedMeasurements();
            bool datanotstored = !(_adapterMeasurement.DataSavedExtern | _adapterMeasurement.DataSavedIntern);
            bool isUnsafed = changedMeas || changedProf || datanotstored;
            return isUnsafed;
        }


        /// <summary>
        /// Asks whether to keep the current data before it is replaced. The result is None when
        /// there is no adapter, no profile or nothing unsaved, and Cancel when the dialog is
        /// cancelled or returns any other result. After "No" (data marked stored unsaved) or "Yes"
        /// (full save) it returns OK, clearing the data first when ClearAktData is set.
        /// </summary>
        public static DialogResult AskUserSaveData(bool ClearAktData)
        {
            DataAdapterMeasurement _adapterMeasurement = DataAdapterMeasurement.GetInstance;
            if (_adapterMeasurement != null && _adapterMeasurement.Profil != null)
                if (isUnsafedData(_adapterMeasurement))
                    using (AddTransformerSave2 frmAddTransformerSave = new AddTransformerSave2())
                    {
                        switch (frmAddTransformerSave.ShowDialog())
                        {
                            case DialogResult.No:
                                // Choosing No only sets the adapter's stored state without writing
                                // anything, so a later isUnsafedData call no longer prompts for
                                // this data.
                                _adapterMeasurement.DataSavedInArchive();
                                break;
                            case DialogResult.Yes:
                                SaveCurrentTransformer();
                                break;
                            case DialogResult.Cancel:
                            default:
                                return DialogResult.Cancel;
                        }

                        if (ClearAktData)
                            _adapterMeasurement.ClearAll();

                        return DialogResult.OK;
                    }
            return DialogResult.None;
        }

        /// <summary>
        /// Builds a new CT profile in the measurement adapter: one primary winding system, one
        /// secondary system with ten labelled taps, and a vector group. It then saves the profile.
        /// Any exception is swallowed and reported as DialogResult.Cancel, otherwise the result is
        /// OK.
        /// </summary>
        public static DialogResult CreateTransformator(Boolean HideMessages, ProfilTypes.TrafoCombinations Combi1, ProfilTypes.VoltageType Voltage1, ProfilTypes.VectorGroups Vector1, int GUID)
        {
            Boolean debugging = false;
            try
            {
                using (StatusForm LF = new StatusForm(HideMessages))
                {
                    LF.Show(debugging ? Res.MainRes.AddTransformer_State_Title_Temp : Res.MainRes.AddTransformer_State_Title, Res.MainRes.AddTransformer_State_Initializing, false);
                    // InitializeAll resets the shared measurement adapter, so the previous current
                    // transformer is replaced; callers should run AskUserSaveData first if its
                    // data matters.
                    _adapterMeasurement.InitializeAll();
                    _adapterMeasurement.Profil.Name = string.Empty;
                    _adapterMeasurement.Profil.Caption2 = "CT";
                    _adapterMeasurement.Profil.Standard = _config.Standard;
                    // Grenze der Übersetzungsabweichung aus der Einstellung (sonst DBNull bis zur Seite "Limits")
                    _adapterMeasurement.Profil.MaxRatioDev = _config.MaxRatioDev.Value;
                    // GUID -1 keeps whatever Guid InitializeAll assigned; any other value
                    // overwrites it.
                    if (GUID != -1)
                        _adapterMeasurement.Profil.Guid = GUID;

                    TrafoProfilStructure.WindingSystemRow WSPrim = null;
                    TrafoProfilStructure.WindingSystemRow WSSec = null;

                    LF.UpdateShow(Res.MainRes.AddTransformer_State_CreateWinding);
                    WSPrim = _adapterMeasurement.AddWindingSystem(Combi1.WindingCombi.TypPrim.PrimId, Peldetix.DataAdapter.DataAdapter.WS.Primary, 0, 0);
                    WSSec = _adapterMeasurement.AddWindingSystem(Combi1.WindingCombi.TypSec.SecId, Peldetix.DataAdapter.DataAdapter.WS.Secondary, 1, 10);
                    TrafoProfilStructure.SetupTapsRow[] TAPSprim = _adapterMeasurement.GetTaps(WSPrim);
                    TrafoProfilStructure.SetupTapsRow[] TAPSsek = _adapterMeasurement.GetTaps(WSSec);


                    // Tap labels assume GetTaps returns at least one primary tap and at least ten
                    // secondary taps; fewer rows throw here and the method returns Cancel.
                    TAPSprim[0].Bezeichnung = "H1-H2";

                    // The ten labels are every pair of the five secondary terminals X1 to X5,
                    // since 5 choose 2 gives 10; the import check further down accepts only labels
                    // of this X-digit-dash-X-digit form.
                    TAPSsek[0].Bezeichnung = "X1-X2";
                    TAPSsek[1].Bezeichnung = "X1-X3";
                    TAPSsek[2].Bezeichnung = "X1-X4";
                    TAPSsek[3].Bezeichnung = "X1-X5";
                    TAPSsek[4].Bezeichnung = "X2-X3";
                    TAPSsek[5].Bezeichnung = "X2-X4";
                    TAPSsek[6].Bezeichnung = "X2-X5";
                    TAPSsek[7].Bezeichnung = "X3-X4";
                    TAPSsek[8].Bezeichnung = "X3-X5";
                    TAPSsek[9].Bezeichnung = "X4-X5";

                    // The requested vector group is passed through VectorGroups.Validate against
                    // the winding combination's group before it is added.
                    Vector1 = ProfilTypes.VectorGroups.Validate(Combi1.WindingCombi.VG, Vector1);

                    LF.UpdateShow(Res.MainRes.AddTransformer_State_CreateVector);
                    _adapterMeasurement.AddVectorGroup(WSPrim, WSSec, Vector1, Voltage1.Bez);


                    LF.UpdateShow(Res.MainRes.AddTransformer_State_LoadData);
                    _adapterMeasurement.SaveProfil(true, true);
                }
            }
            catch (Exception)
            {
                return DialogResult.Cancel;
            }
            return DialogResult.OK;
        }

        public static DialogResult CreateDefaultTransformer()
        {
            return CreateDefaultTransformerCT1();

        }

        public static DialogResult CreateDefaultTransformerCT1()
        {
            // Builds the default CT profile with messages hidden: the C/c winding combination,
            // automatic voltage type, vector group V0, and GUID -1 so the Guid from initialisation
            // is kept.
            return CreateTransformator(true, ProfilTypes.Gen_Combi_C_c_, ProfilTypes.VoltageType.Voltage_Auto, ProfilTypes.VectorGroups.V0, -1);
        }

        /// <summary>
        /// Makes NewTransformer the current transformer and saves Config's current check and
        /// measurement into it. On any exception it shows a load error and builds the default CT
        /// profile instead. Both paths return OK.
        /// </summary>
        public static DialogResult LoadTransformer(Transformer NewTransformer)
        {
            try
            {
                using (StatusForm LF = new StatusForm())
                {
                    LF.Show(Res.MainRes.TransformerView_Load_Title, Res.MainRes.TransformerView_Load_CreateResults, false);
                    // ClearAll runs before SetTransformer so data of the previous transformer does
                    // not mix into the loaded one.
                    _adapterMeasurement.ClearAll();

                    _adapterMeasurement.SetTransformer(NewTransformer);
                    TrafoProfilStructure.CTHeaderRow current = _config.CurrentMeasurement;
                    _adapterMeasurement.SaveTrafoCheck(current.TrafoCheckRow, false);
                    _adapterMeasurement.SaveMeasurement(current);
                    LF.UpdateShow(Res.MainRes.TransformerView_Load_LoadResults);
                    _adapterMeasurement.SaveProfil(true, false);
                    LF.Hide();
                }
            }
            catch (Exception) //if problem then create a default transformer
            {
                MessageBox2.Show(Res.MainRes.LoadTrafo_Error, Res.MainRes.LoadTrafo_CouldNotLoad, MessageBoxButtons.OK);

                CreateDefaultTransformer();
                TrafoProfilStructure.CTHeaderRow current = _config.CurrentMeasurement;
                return DialogResult.OK;
            }

            return DialogResult.OK;
        }

        /// <summary>
        /// Importiert oder exportiert das Übergebene Directory (rekursiv)
        /// </summary>
        /// <param name="Src">Quellverzeichnis</param>
        /// <param name="Dest">Zielverzeichnis</param>
        /// <param name="FileMaskBegin">Anfang des Dateinamens, der kopiert wird</param>
        /// <param name="FileMaskEnd">Ende des Dateinamens, der kopiert wird</param>
        /// <returns>false bei Fehler</returns>
        private static bool ImportExportTransformator(string Src, string Dest, string FileMaskBegin, string FileMaskEnd)
        {
            // A missing source folder or a destination folder that cannot be created returns false
            // before anything is copied.
            if (!Directory.Exists(Src))
                return false;

            if (!FileSystem.CheckAndCreateTransformerFolder(Dest))
                return false;
            bool RetVal;
            try
            {
                // Subfolders are copied into a same-named subfolder of Dest with the same masks;
                // the recursive call's result is not used, so this call returns true unless an
                // exception is thrown at this level.
                foreach (string file in Directory.GetFileSystemEntries(Src))
                {
                    if (Directory.Exists(file)) // ist es ein Unterverzeichnis ?
                    {
                        //rekursiver aufruf von ImportExportTransformator
                        ImportExportTransformator(file, Path.Combine(Dest, Path.GetFileName(file)), 
                            FileMaskBegin, FileMaskEnd);
                    }
                    else
                    {
                        //Es ist eine Datei...
                        string i = Path.GetFileName(file);
                        // Both ends are compared case-insensitively and an empty mask matches any
                        // name: with "" and ".xml" every XML file is copied, and with "Profil" and
                        // ".xml" both "Profil.xml" and "PROFIL_old.XML" match.
                        if (i.StartsWith(FileMaskBegin, StringComparison.OrdinalIgnoreCase) && i.EndsWith(FileMaskEnd, StringComparison.OrdinalIgnoreCase))
                        {       //falls Maske und Endung matched
                            //Zusammensetzung des Destinationspfades
                            string dest = Path.Combine(Dest, Path.GetFileName(file));
                            //falls die Datei schon existiert
                            if (File.Exists(dest))
                            {
                                //muss erst das Readonly-Flag entfernt werden
                                new FileInfo(dest).Attributes = FileAttributes.Normal;
                            }

                            File.Copy(file, dest, true);
                        }
                    }
                }
                RetVal = true;
            }
            catch
            {
                // Any exception stops the loop, so files after the failing one are not copied and
                // the result is false.
                RetVal = false;
            }
            return RetVal;
        }

        /// <summary>
        /// Copies the given transformers between the internal archive and the USB key archive, with
        /// Export choosing the direction. A null list returns silently, and a missing key or any
        /// exception ends with the key-not-available message. The user can cancel between
        /// transformers, and n counts the transformers fully handled for the final message.
        /// </summary>
        public static void ImportExport(bool Export, TransformerFast[] TrafoList)
        {
            if (TrafoList == null)
                return;

            try
            {
                // Both the key adapter's database root and Config's USB flag must be available
                // before anything is copied.
                if (!_adapterKey.DataBaseRootAvaiable || !_config.DiskUSBAvaiable)
                {
                    MessageBox2.Show(Res.MainRes.Status_Error, string.Format(
                        Res.MainRes.USBKey_NotAvaiable, _adapterKey.DataBaseFolderRootUser), MessageBoxButtons.OK);
                    return;
                }

                int c = TrafoList.Length;
                int n = 0;
                // ZM.Capture calls record timing only and do not affect what is copied.
                Zeitmessung ZM = new Zeitmessung();

                if (Export)
                {
                    using (StatusForm SF = new StatusForm())
                    {
                        SF.Show(Res.MainRes.Result_Export_State_Title + "         ", Res.MainRes.Result_Export_State_LoadMeas, true);

                        foreach (TransformerFast t in TrafoList)
                        {
                            SF.Text = string.Format("{0}  {1}/{2}", Res.MainRes.Result_Export_State_Title, (n + 1).ToString(), c.ToString());
                            SF.UpdateShow(string.Format(Res.MainRes.Result_Export_State_ExportTrafo, t.ProfilRow.Name));
                            ZM.Capture();
                            string fp = t.TransformerFolder2;
                            // The target keeps only the last folder name of the source: for
                            // example "\Flash\DB\Trafo_7" gives "\Trafo_7", appended to the key's
                            // database folder without its trailing separator, giving
                            // "<keyfolder>\Trafo_7".
                            string dst = fp.Substring(fp.LastIndexOf(Path.DirectorySeparatorChar));
                            dst = _adapterKey.DataBaseFolder.TrimEnd(Path.DirectorySeparatorChar) + dst;
                            ImportExportTransformator(t.TransformerFolder2, dst, "", ".xml");
                            ZM.Capture();

                            // CSV files already in the transformer folder are copied flat into
                            // ExportPathCSV rather than into a per-transformer folder.
                            ImportExportTransformator(t.TransformerFolder2, ExportPathCSV, "", ".csv");
                            ZM.Capture();

                            TransformerFast tstru = t as TransformerFast;
                            // The transformer is loaded with its checks so each CT header can be
                            // written as a separate semicolon-separated CSV file.
                            Transformer tr = tstru.LoadTransformer(false);
                            tr.LoadTrafoChecks(true);

                            Drivers.Export.ExportCSVCT1 export = new Drivers.Export.ExportCSVCT1(";");
                            string path = FileSystem.BuildPath(Peldetix.Firmware.BaseBoards.ActualBoard.GetBoard.PathUSBKey, "Peldetix\\Export", Transformer.GetTransformerDirectoryName(tr.Profil, true));
                            foreach (TrafoProfilStructure.CTHeaderRow meas in tr.GetCTHeaders())
                            {
                                // TrafoCheckId is formatted as a date and time, so a header of a
                                // check taken at 14:05:09 on 3 March 2021 writes
                                // "<path>_20210303_140509.csv"; headers that share one check id
                                // write to the same file name.
                                string filename = path + meas.TrafoCheckId.ToString("_yyyyMMdd_HHmmss") + ".csv";
                                using (StreamWriter sw = new StreamWriter(filename))
                                {
                                    export.CSVExportMeasurement(tr, meas, sw, filename);
                                }
                            }
                            // The checks loaded for the CSV export are released before moving to
                            // the next transformer.
                            tr.DeLoadTrafoChecks();

                            //Eintrag in Metadabase des USBKey 
                            string dest = Path.Combine(dst, Path.GetFileName(t._FileName));
                            _adapterKey.AddTransformer(dest);
                            // DoEvents keeps the status form responsive so a Cancel press is seen
                            // at the check below.
                            System.Windows.Forms.Application.DoEvents();

                            n++;

                            // Cancel is checked only after a transformer is finished, so the
                            // current one is always completed and counted.
                            if (SF.Status == StatusForm.DialogStatus.Cancel)
                                break;
                        }

                        ZM.Capture();
                        SF.Hide();
                    }

                    Peldetix.Library.CE.Forms.MessageBox2.Show(Res.MainRes.Result_SuccessfullyExportedTitle, string.Format(Res.MainRes.Result_SuccessfullyExported, n), MessageBoxButtons.OK);
                }
                else
                {
                    using (StatusForm SF = new StatusForm())
                    {
                        SF.Show(Res.MainRes.Result_Export_State_Title + "         ", Res.MainRes.Result_Export_State_LoadMeas, true);

                        foreach (TransformerFast t in TrafoList)
                        {
                            SF.Text = string.Format("{0}  {1}/{2}", Res.MainRes.Result_Import_State_Title, (n + 1).ToString(), c.ToString());
                            SF.UpdateShow(string.Format(Res.MainRes.Result_Import_State_ImportTrafo, t.ProfilRow.Name));
                            ZM.Capture();

                            string fp = t.TransformerFolder2;
                            string dst = fp.Substring(fp.LastIndexOf(Path.DirectorySeparatorChar));
                            dst = _adapterInternal.DataBaseFolder.TrimEnd(Path.DirectorySeparatorChar) + dst;


                            //die erste Wicklung muss prim. sein
                            //die zweite Wicklung muss sek. mit Stufe und ohne 1u5
                            bool error = false;
                            try
                            {
                                Transformer trafo = t.LoadTransformer(false);
                                error |= !trafo.WindingSystems[0].Schaltgruppe.ToLower().StartsWith("c");
                                error |= !trafo.WindingSystems[1].Schaltgruppe.ToLower().StartsWith("c");
                                foreach (TrafoProfilStructure.SetupTapsRow r in trafo.GetTaps(trafo.WindingSystems[1]))
                                {
                                    // The pattern is not anchored, so a label only needs to
                                    // contain such a pair somewhere, for example "A X2-X4" passes.
                                    error |= !System.Text.RegularExpressions.Regex.IsMatch(r.Bezeichnung, "X[1-5]-X[2-5]");
                                }
                            }
                            catch
                            {
                                // Any exception while loading or checking, such as a profile with
                                // fewer than two winding systems, counts as a non-CT profile.
                                error = true;
                            }
                            if (error)
                            {
                                SF.Hide();
                                Peldetix.Library.CE.Forms.MessageBox2.Show(Res.MainRes.Result_SuccessfullyImportetTitle, string.Format("Profile '{0}' is not a CT Profile", t.ProfilRow.Name), MessageBoxButtons.OK);
                                // A rejected profile ends the whole import; transformers imported
                                // earlier in the list remain, and no success message is shown.
                                return;
                            }

                            // Only files named Profil*.xml are copied in, so the destination gets
                            // the profile but not check or measurement files.
                            ImportExportTransformator(t.TransformerFolder2, dst, "Profil", ".xml");
                            ZM.Capture();

                            string path = Path.Combine(dst, Path.GetFileName(t._FileName));
                            _adapterInternal.AddTransformer(path);
                            System.Windows.Forms.Application.DoEvents();

                            n++;

                            if (SF.Status == StatusForm.DialogStatus.Cancel)
                                break;
                        }
                        SF.Hide();
                    }

                    ZM.Capture();
                    Cursor.Current = Cursors.Default;
                    Peldetix.Library.CE.Forms.MessageBox2.Show(Res.MainRes.Result_SuccessfullyImportetTitle, string.Format(Res.MainRes.Result_SuccessfullyImportet, n), MessageBoxButtons.OK);
                }
            }
            catch
            {
                MessageBox2.Show(Res.MainRes.Status_Error, string.Format(
                    Res.MainRes.USBKey_NotAvaiable, _adapterKey.DataBaseFolderRootUser), MessageBoxButtons.OK);
                return;
            }
        }

        /// <summary>
        /// Attaches Config's current trafo check and measurement to Transformer through the
        /// measurement adapter and checks the measurements in; no file is written here.
        /// </summary>
        public static void AddMeasurement(Transformer Transformer)
        {
            {
                _adapterMeasurement.SetTransformer(Transformer);
                TrafoProfilStructure.CTHeaderRow current = _config.CurrentMeasurement;
                _adapterMeasurement.SaveTrafoCheck(current.TrafoCheckRow, false);
                _adapterMeasurement.SaveMeasurement(current);
                _adapterMeasurement.CheckInMeasurements();
            }
        }

        /// <summary>
        /// Prompts for the profile name and then the serial number, prefilling an empty name with
        /// today's date in the user's date format. Only when both InputText calls return false are
        /// the entered values stored and false returned. Otherwise it returns true and the callers
        /// stop. When the first call returns false and the second does not, a message box is shown
        /// before returning true.
        /// </summary>
        static bool AskForNameSN()
        {
            string strv = _adapterMeasurement.Profil.Name;
            if (strv == "")
            {
                strv = _config.UserDateTimeFormat.ToStringDate(DateTime.Now);
            }

            string sn = _adapterMeasurement.Profil.AddInfoTrafoSN;

            if (!SIP.InputText(Res.MainRes.TransformerView_Clone_Name, ref strv))
            {
                if (!SIP.InputText(Res.MainRes.TransformerView_Clone_SN, ref sn))
                {
                    _adapterMeasurement.Profil.Name = strv;
                    _adapterMeasurement.Profil.AddInfoTrafoSN = sn;

                    return false;
                }
                else
                {
                    MessageBox1.Show(Res.MainRes.SaveData_Title, Res.MainRes.MB_btnCancel);
                }
            }
            return true;
        }


        /// <summary>
        /// Clones the actual measured transformer prepares the for internal archive
        /// </summary>
        ///  
        public static void CloneActualTransformer()
        {
            try
            {
                // The clone is initialised before the prompts, so the measurement adapter is
                // already changed even when the user does not complete the name and serial entry.
                _adapterMeasurement.InitializeClone();
                if (AskForNameSN())
                    return;

                AddMeasurement(_adapterMeasurement);
            }
            catch (Exception e)
            {
                // Any exception is shown through ExceptionHandler and not passed on to the caller.
                ExceptionHandler.ShowException(e.Message, e.StackTrace);
            }
        }




    }
}
