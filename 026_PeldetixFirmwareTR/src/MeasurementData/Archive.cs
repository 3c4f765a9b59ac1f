/*
 * Moves transformer data between the current measurement, the device archive and the USB key.
 * Every member reaches its adapters through singleton accessors, so all methods share one current
 * measurement adapter. Saving writes a copy of the current transformer into the target archive.
 * Creating or loading first clears the measurement adapter and then rebuilds it, and a load adds
 * an empty test run through AddMeasurement. isUnsafedData and AskUserSaveData decide whether work
 * must be saved or dropped before it is replaced, and AskForNameSN requires a name before a save.
 */
using System;
using System.IO;
using System.Windows.Forms;

using Peldetix.DataAdapter;
using Peldetix.Library.CE;
using Peldetix.Library.CE.Controls.SIPTR;
using Peldetix.Library.CE.Forms;
using Peldetix.Library.CE.Misc;

using Peldetix.Firmware.TR.DataAdapters;
using Peldetix.Firmware.TR.Res;

using static Peldetix.DataAdapter.TrafoProfilStructure;
using static Peldetix.DataAdapter.ProfilTypes;
using WS = Peldetix.DataAdapter.DataAdapter.WS;

namespace Peldetix.Firmware.TR.MeasurementData
{
    /// <summary>
    /// Archiv des TR: speichert, lädt, klont und erzeugt den Transformator der aktuellen Messung
    /// (DataAdapterMeasurement) und kopiert Transformatoren zwischen dem Archiv im Gerät
    /// (DataAdapterDevice) und dem USB-Stick (DataAdapterKey), jeweils als XML-Dateien.
    /// </summary>
    public static class Archive
    {
        /// <summary>
        /// Each accessor fetches the singleton on every call, so this class caches no adapter
        /// itself.
        /// </summary>
        static Config _config
        {
            get { return Config.GetInstance; }
        }
        static DataAdapterDevice _adapterInternal
        {
            get { return DataAdapterDevice.GetInstance; }
        }
        static DataAdapterMeasurement _adapterMeasurement
        {
            get { return DataAdapterMeasurement.GetInstance; }
        }
        static DataAdapterKey _adapterKey
        {
            get { return DataAdapterKey.GetInstance; }
        }

        /// <summary>
        /// Aktuellen Transformator samt Messungen im Archiv des Geräts speichern.
        /// </summary>
        public static void SaveCurrentTransformer()
        {
            // A save needs a name. An empty name opens the prompt, and cancelling it aborts before
            // anything is written.
            if (String.IsNullOrEmpty(_adapterMeasurement.Profil.Name) && AskForNameSN())
                return;

            // The operator names go into the first test run before saving, so the archived copy
            // carries the operator who is currently set.
            UpdateOperators();

            using (StatusForm sForm = new StatusForm())
            {
                sForm.Show(MainRes.Result_Store_State_TitleDevice,
                           String.Format(MainRes.Result_Store_State_StoreTransformer, _adapterMeasurement.Profil.Name),
                           false);

                // The current data is first saved in its own store. The archive copy below is a
                // separate write.
                _adapterMeasurement.SaveProfil();
                _adapterMeasurement.SaveMeasurement();

                // Kopie samt Messungen im Ordner des Archivs (ein vorhandener Ordner derselben
                // Guid wird weiter benutzt); Profil und alle Prüfdurchgänge werden geschrieben.
                Transformer archived = _adapterInternal.GetTransformer(_adapterMeasurement.Profil.Guid);
                Transformer copy = new Transformer(_adapterInternal.DataBaseFolder, _adapterMeasurement, true);
                if (archived != null)
                    copy.TransformerFolderSET = archived.TransformerFolder2;
                copy.SaveProfil();
                foreach (TrafoCheckRow tc in copy.TrafoChecks)
                    copy.SaveTrafoCheck(tc, true);
                // The old entry is removed from the list before the new copy is added, so the
                // archive lists this Guid once.
                if (archived != null)
                    _adapterInternal.DeleteTransformer(archived, false);
                _adapterInternal.AddTransformer(copy);
                // Marks the data as stored in the archive. AskUserSaveData uses the same call to
                // stop repeated prompts.
                _adapterMeasurement.DataSavedInArchive();
                // Tells the transformer selection view that the device archive has changed.
                SelectTrafo.DeviceArchivChanged();
            }
        }

        /// <summary>
        /// Vorlage (Template) vor dem Ändern auf dem gewählten Datenträger sichern; der aktuelle
        /// Transformator wird danach ein Klon mit neuer Messung.
        /// </summary>
        public static void SaveCurrentProfil()
        {
            // The user picks the target here. The returned adapter decides whether the template
            // goes to the device archive or to the key.
            Peldetix.DataAdapter.DataAdapter DASave = SaveAs.SaveTransformer();

            // Ohne Auswahl (Abbruch) wird nichts gespeichert.
            if (DASave == null)
                return;

            if (String.IsNullOrEmpty(_adapterMeasurement.Profil.Name) && AskForNameSN())
                return;

            using (StatusForm sForm = new StatusForm())
            {
                // The title is chosen by comparing with the device singleton, and any other
                // adapter gets the key title.
                sForm.Show(DASave == _adapterInternal ? MainRes.Result_Store_State_TitleDevice : MainRes.Result_Store_State_TitleKey,
                           String.Format(MainRes.Result_Store_State_StoreTransformer, _adapterMeasurement.Profil.Name),
                           false);

                // Only the profile of the copy is written. Unlike SaveCurrentTransformer, no test
                // runs are saved and no existing entry is deleted.
                Transformer copy = new Transformer(DASave.DataBaseFolder, _adapterMeasurement, false);
                copy.SaveProfil();
                // The copy is added only when the target lists no entry with this Guid, so the
                // list never gets a duplicate.
                if (DASave.GetTransformer(copy.Profil.Guid) == null)
                    DASave.AddTransformer(copy);

                // The template is written before InitializeClone, so the stored file keeps the
                // profile as it was before cloning.
                _adapterMeasurement.InitializeClone();
                AddMeasurement(_adapterMeasurement);
            }
        }

        /// <summary>
        /// Bediener des ersten Prüfdurchgangs nachführen (nur geänderte Felder).
        /// </summary>
        public static void UpdateOperators()
        {
            // Guards against a missing adapter, missing test runs or an empty array. Only index 0
            // is ever updated.
            if (_adapterMeasurement != null && _adapterMeasurement.TrafoChecks != null && _adapterMeasurement.TrafoChecks.Length > 0)
            {
                if (_adapterMeasurement.TrafoChecks[0].OperatorFirstName != _config.Operator.FirstName)
                    _adapterMeasurement.TrafoChecks[0].OperatorFirstName = _config.Operator.FirstName;

                if (_adapterMeasurement.TrafoChecks[0].OperatorSurName != _config.Operator.LastName)
                    _adapterMeasurement.TrafoChecks[0].OperatorSurName = _config.Operator.LastName;
            }
        }

        public static bool isUnsafedData()
        {
            return isUnsafedData(_adapterMeasurement);
        }

        /// <summary>
        /// Ungesichert, wenn etwas geändert und nicht ins Archiv geschrieben wurde.
        /// </summary>
        public static bool isUnsafedData(DataAdapterMeasurement _adapterMeasurement)
        {
            // True if any flag or comparison reports a change, or if the data was saved neither
            // externally nor internally. For example, unchanged data that was never saved anywhere
            // still counts as unsaved.
            return
                (_adapterMeasurement.UnsafedMeasurement) ||
                (_adapterMeasurement.UnsafedProfile) ||
                (_adapterMeasurement.ChangedProfil()) ||
                (_adapterMeasurement.ChangedMeasurements())
                || !(_adapterMeasurement.DataSavedExtern | _adapterMeasurement.DataSavedIntern);
        }

        /// <summary>
        /// None: nichts zu sichern; Cancel: Benutzer bricht ab; OK: gesichert oder verworfen.
        /// </summary>
        public static DialogResult AskUserSaveData(bool ClearAktData)
        {
            DataAdapterMeasurement DA = _adapterMeasurement;
            // A missing adapter or profile is treated as nothing to save, and None is returned
            // before any dialog is shown.
            if (DA == null || DA.Profil == null || !isUnsafedData(DA))
                return DialogResult.None;

            using (AddTransformerSave2 sel = new AddTransformerSave2())
            {
                // No discards and Yes saves. Cancel and any other result return Cancel, which also
                // skips ClearAll.
                switch (sel.ShowDialog())
                {
                    case DialogResult.No:
                        // Verwerfen: gilt als gesichert, damit nicht erneut gefragt wird.
                        DA.DataSavedInArchive();
                        break;

                    case DialogResult.Yes:
                        // Saves into the device archive, with the name prompt if the profile has
                        // no name.
                        SaveCurrentTransformer();
                        break;

                    case DialogResult.Cancel:
                    default:
                        return DialogResult.Cancel;
                }

                // Clearing happens only after a save or a discard, never on Cancel.
                if (ClearAktData) DA.ClearAll();

                return DialogResult.OK;
            }
        }

        /// <summary>
        /// Neuer Transformator aus den Eingaben des Dialogs "Neuer Transformator" (AddTransformer).
        /// </summary>
        public static DialogResult CreateTransformator(TransformerWindings Windings, bool CreateTemplate)
        {
            // The secondary combination is looked up for the configured standard. The tertiary one
            // is looked up only when the box is ticked and a winding is chosen; otherwise Combi2
            // stays null and a two-winding transformer is built.
            TrafoCombinations Combi1 = GetTrafoCombination(
                GetWindingCombination(Windings.wSPrim.Winding, Windings.wSSec.Winding), _config.Standard);
            TrafoCombinations Combi2 = null;
            if (Windings.chkTertiary.Checked && Windings.wSTer.Winding != null)
                Combi2 = GetTrafoCombination(
                    GetWindingCombination(Windings.wSPrim.Winding, Windings.wSTer.Winding), _config.Standard);

            // Both vector groups get the same dialog test voltage, and -1 keeps the Guid given by
            // the adapter.
            return CreateTransformator(false,
                Combi1, Windings.TestVoltage.Voltage, Windings.vectorSymbolSec.Vector,
                Windings.TapsPrimary.FirstTap, Windings.TapsPrimary.LastTap,
                Windings.TapsSecondary.FirstTap, Windings.TapsSecondary.LastTap,
                Combi2, Windings.TestVoltage.Voltage, Windings.vectorSymbolTer.Vector,
                Windings.TapsTertiary.FirstTap, Windings.TapsTertiary.LastTap,
                CreateTemplate, -1);
        }

        /// <summary>
        /// Neues Profil aus einer oder zwei Wicklungskombinationen; Combi2 null heißt
        /// Zweiwicklungstrafo. GUID -1 behält die neu vergebene Guid.
        /// </summary>
        public static DialogResult CreateTransformator(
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

                    // Ergebnisse = Stufen primär x (Stufen sekundär + Stufen tertiär); mehr als
                    // Config.MaxTotalTapPosition wird abgelehnt.
                    int aktTaps = Math.Abs(LastTapPrimary - FirstTapPrimary) + 1;
                    // Example: primary taps 1..17 give 17. Secondary 1..1 gives 1 and tertiary
                    // 1..3 adds 3, so 17 x 4 = 68 results are checked against the limit. Abs lets
                    // the first tap be above the last.
                    int nextTaps = Math.Abs(LastTapSecondary - FirstTapSecondary) + 1;
                    nextTaps += (Combi2 == null) ? 0 : (Math.Abs(LastTapTertiary - FirstTapTertiary) + 1);

                    // The limit is checked before InitializeAll, so the current data is untouched
                    // when the request is rejected.
                    if (aktTaps * nextTaps > Config.MaxTotalTapPosition)
                    {
                        if (!HideMessages)
                            MessageBox2.Show(MainRes.Status_Error, string.Format(MainRes.AddTapsError_Limitation500, aktTaps * nextTaps, Config.MaxTotalTapPosition), MessageBoxButtons.OK);
                        return DialogResult.Cancel;
                    }

                    // From here on the current measurement is replaced. An exception anywhere
                    // below is caught and returns Cancel.
                    _adapterMeasurement.InitializeAll();
                    _adapterMeasurement.Profil.Standard = _config.Standard;
                    // Erlaubte Abweichung des neuen Profils: die Vorgabe des Geräts (Setup).
                    _adapterMeasurement.Profil.MaxRatioDev = _config.MaxRatioDev.Value;
                    // The name stays empty, so a later save asks for one through AskForNameSN.
                    _adapterMeasurement.Profil.Name = string.Empty;
                    if (CreateTemplate)
                        _adapterMeasurement.Profil.AddInfoTrafoSN = "Template";

                    // Any value other than -1 replaces the Guid assigned during initialization.
                    if (GUID != -1)
                        _adapterMeasurement.Profil.Guid = GUID;

                    sf.UpdateShow(MainRes.AddTransformer_State_CreateWinding);
                    WindingSystemRow ws1 = _adapterMeasurement.AddWindingSystem(Combi1.WindingCombi.TypPrim.PrimId, WS.Primary, FirstTapPrimary, LastTapPrimary);
                    WindingSystemRow ws2 = _adapterMeasurement.AddWindingSystem(Combi1.WindingCombi.TypSec.SecId, WS.Secondary, FirstTapSecondary, LastTapSecondary);
                    WindingSystemRow ws3 = null;
                    // The tertiary system comes from the secondary side of the second combination.
                    // Its partner in the vector group is the shared primary ws1.
                    if (Combi2 != null)
                        ws3 = _adapterMeasurement.AddWindingSystem(Combi2.WindingCombi.TypSec.SecId, WS.Tertiary, FirstTapTertiary, LastTapTertiary);

                    // Vektorgruppe und Prüfspannung werden gegen die Wicklungskombination geprüft.
                    Vector1 = VectorGroups.Validate(Combi1.WindingCombi.VG, Vector1);
                    // The requested voltage is checked against those allowed for the primary
                    // winding type. Voltage_Auto from CreateDefaultTransformer passes through the
                    // same check.
                    Voltage1 = VoltageType.Validate(Combi1.WindingCombi.TypPrim.UdefAuto(true), Voltage1);

                    sf.UpdateShow(MainRes.AddTransformer_State_CreateVector);
                    _adapterMeasurement.AddVectorGroup(ws1, ws2, Vector1, Voltage1.Bez);

                    if (Combi2 != null)
                    {
                        Vector2 = VectorGroups.Validate(Combi2.WindingCombi.VG, Vector2);
                        // The allowed voltages for the tertiary group come from Combi2's primary
                        // type, because ws1 is its first winding.
                        Voltage2 = VoltageType.Validate(Combi2.WindingCombi.TypPrim.UdefAuto(true), Voltage2);
                        _adapterMeasurement.AddVectorGroup(ws1, ws3, Vector2, Voltage2.Bez);
                    }

                    sf.UpdateShow(MainRes.AddTransformer_State_LoadData);
                    _adapterMeasurement.SaveProfil(true, true);
                }
            }
            catch (Exception)
            {
                // Any failure is reported only as Cancel. No message is shown here, even when
                // HideMessages is false.
                return DialogResult.Cancel;
            }

            return DialogResult.OK;
        }

        /// <summary>
        /// Einfaches Profil: dreiphasig allgemein, je eine Stufe, Vektorgruppe 0, ohne Meldungen.
        /// </summary>
        public static DialogResult CreateDefaultTransformer()
        {
            // HideMessages is true, so no limit message appears. A null Combi2 with tertiary taps
            // 0..0 adds nothing, giving 1 x 1 = 1 result.
            return CreateTransformator(
                        true,
                        Gen_Combi_3P3p, VoltageType.Voltage_Auto, VectorGroups.V0, 1, 1, 1, 1,
                        null, null, null, 0, 0,
                        false,
                        -1);
        }

        /// <summary>
        /// Ersetzt die aktuellen Daten durch den gewählten Transformator und beginnt eine neue
        /// Messung für ihn.
        /// </summary>
        public static DialogResult LoadTransformer(Transformer NewTransformer)
        {
            try
            {
                using (StatusForm sf = new StatusForm())
                {
                    sf.Show(MainRes.TransformerView_Load_Title, MainRes.TransformerView_Load_CreateResults, false);
                    // The current data is cleared without asking whether it was saved.
                    _adapterMeasurement.ClearAll();
                    // Profil übernehmen und gleich eine neue Messung dazu anlegen.
                    AddMeasurement(NewTransformer);

                    sf.UpdateShow(MainRes.TransformerView_Load_LoadResults);
                    _adapterMeasurement.SaveProfil(true, false);
                    // Freshly loaded data counts as stored, so on its own it does not trigger a
                    // save prompt.
                    _adapterMeasurement.DataSavedInArchive();
                }
            }
            catch (Exception)
            {
                // On failure the user is told, and a default transformer replaces whatever was
                // partly loaded. OK is returned on both paths, so callers cannot tell a failed
                // load from a successful one.
                MessageBox2.Show(MainRes.LoadTrafo_Error, MainRes.LoadTrafo_CouldNotLoad, MessageBoxButtons.OK);
                CreateDefaultTransformer();
                return DialogResult.OK;
            }

            return DialogResult.OK;
        }

        /// <summary>
        /// Export kopiert die Transformatoren samt Messungen auf den USB-Stick; Import kopiert nur
        /// die Profile ins Archiv des Geräts.
        /// </summary>
        public static void ImportExport(bool Export, Transformer[] TrafoList)
        {
            if (TrafoList == null)
                return;

            // The key root must be present in both directions, not only for export.
            if (!_adapterKey.DataBaseRootAvaiable)
            {
                MessageBox2.Show(MainRes.Status_Error, String.Format(MainRes.USBKey_NotAvaiable, _adapterKey.DataBaseFolderRootUser), MessageBoxButtons.OK);
                return;
            }

            int ProgressCount = TrafoList.Length;
            int ProgressVal = 0;
            // The cast gives the conditional operator one common type for both adapters.
            Peldetix.DataAdapter.DataAdapter Dest = Export ? (Peldetix.DataAdapter.DataAdapter)_adapterKey : _adapterInternal;

            using (StatusForm sf = new StatusForm())
            {
                sf.Show((Export ? MainRes.Result_Export_State_Title : MainRes.Result_Import_State_Title) + "         ", MainRes.Result_Export_State_LoadMeas, true);
                foreach (Transformer t in TrafoList)
                {
                    // Example: the third of five transformers shows the title followed by 3/5,
                    // because ProgressVal is still 2 at this point.
                    sf.Text = String.Format("{0}  {1}/{2}", Export ? MainRes.Result_Export_State_Title : MainRes.Result_Import_State_Title, ProgressVal + 1, ProgressCount);
                    sf.UpdateShow(String.Format(Export ? MainRes.Result_Export_State_ExportTrafo : MainRes.Result_Import_State_ImportTrafo, t.Profil.Name));

                    // Export is passed on as the flag to AddTransformer: true when writing to the
                    // key, false for the device archive.
                    Dest.AddTransformer(t, Export);

                    // Lets the status form process input, so an abort click becomes visible to the
                    // check below.
                    Application.DoEvents();
                    ProgressVal++;
                    // Abort is checked after the copy, so the current transformer is finished and
                    // counted. The success message then reports only the ones that were copied.
                    if (sf.Status == StatusForm.DialogStatus.Abort) break;
                }
                sf.Hide();
            }

            if (Export)
                MessageBox2.Show(MainRes.Result_SuccessfullyExportedTitle, String.Format(MainRes.Result_SuccessfullyExported, ProgressVal), MessageBoxButtons.OK);
            else
                MessageBox2.Show(MainRes.Result_SuccessfullyImportetTitle, String.Format(MainRes.Result_SuccessfullyImportet, ProgressVal), MessageBoxButtons.OK);
        }

        /// <summary>
        /// Neue Messung (Prüfdurchgang mit TR-Kopf und leeren Ergebnissen aller Stufen) zum
        /// Transformator hinzufügen; frühere Messungen werden dabei nicht übernommen.
        /// </summary>
        public static void AddMeasurement(Transformer Transformer)
        {
            // The given transformer becomes current, and a new test run is then attached with the
            // configured operator names.
            _adapterMeasurement.SetTransformer(Transformer);

            TrafoCheckRow _newTrafoCheckRow = _adapterMeasurement.AddTrafoCheck(_config.Operator.FirstName, _config.Operator.LastName);
            string deviceName = string.Empty;
            string deviceSerial = string.Empty;
            // Device name and serial stay empty strings if reading them from Config throws.
            try
            {
                deviceName = _config.DeviceName;
                deviceSerial = _config.SerialNumber;
            }
            catch { }
            TRHeaderRow trh = _adapterMeasurement.AddMeasurementTR(_newTrafoCheckRow, deviceSerial, deviceName, string.Empty, string.Empty);
            // The new test run is saved at once, before CheckInMeasurements runs.
            _adapterMeasurement.SaveTrafoCheck(trh.TrafoCheckRow, true);

            _adapterMeasurement.CheckInMeasurements();
        }

        /// <summary>
        /// Ergebnisse einer Vektorgruppe der aktuellen Messung löschen (nach einem Wechsel der
        /// Prüfspannung); die Zeilen bleiben und tragen die neue Sollspannung.
        /// </summary>
        public static void DeleteResultsVG(int VectorGroupId, string Voltage)
        {
            // Only the measurement selected in Config is affected. With none selected, nothing is
            // cleared or saved.
            TRHeaderRow Header = _config.CurrentMeasurement;
            if (Header == null)
                return;
            foreach (TRResultsRow r in _adapterMeasurement.GetResultsTR(Header))
            {
                if (r.VectorGroupId != VectorGroupId)
                    continue;
                // Both the text and the numeric form of each result are reset, so anything reading
                // either one sees no result.
                r.RatioMeas = string.Empty;
                r.RatioMeasValue = 0;
                r.Angle = string.Empty;
                r.AngleValue = 0;
                r.Current = string.Empty;
                r.CurrentValue = 0;
                r.UTestNom = Voltage;
            }
            // Saved once after the loop, even when no row matched the vector group.
            _adapterMeasurement.SaveMeasurement();
        }

        /// <summary>
        /// Fragt nach dem Namen; true, wenn der Benutzer abbricht.
        /// </summary>
        static bool AskForNameSN()
        {
            string sTrafoName = _adapterMeasurement.Profil.Name;

            // Ohne Namen wird das heutige Datum vorgeschlagen.
            if (sTrafoName == "")
                sTrafoName = _config.UserDateTimeFormat.ToStringDate(DateTime.Now);

            // The outcome is read from TextInput.LastDialogResult, not from the returned text. On
            // OK the name is stored even if it is still empty.
            sTrafoName = TextInput.Input(MainRes.TransformerView_Clone_Name, sTrafoName);
            if (TextInput.LastDialogResult == DialogResult.OK)
            {
                _adapterMeasurement.Profil.Name = sTrafoName;
                return false;
            }

            // Any other result shows a warning and reports a cancel to the caller.
            MessageBox1.Show(MainRes.SaveData_Title, MainRes.MB_btnCancel, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return true;
        }

        /// <summary>
        /// Klont den aktuellen Transformator unter neuem Namen mit neuer Messung.
        /// </summary>
        public static void CloneActualTransformer()
        {
            try
            {
                // InitializeClone runs before the name prompt, so cancelling the prompt leaves the
                // data cloned but without a new test run.
                _adapterMeasurement.InitializeClone();

                if (AskForNameSN())
                    return;

                AddMeasurement(_adapterMeasurement);
            }
            catch (Exception ex)
            {
                // Errors are shown with their message and stack trace instead of being passed on
                // to the caller.
                ExceptionHandler.ShowException(ex.Message, ex.StackTrace);
            }
        }
    }
}
