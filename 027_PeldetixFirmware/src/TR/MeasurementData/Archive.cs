/*
 * Static helpers that change which transformer profile is current and move profiles between the
 * device archive and the USB key. The current profile lives in the DataAdapterMeasurement
 * singleton, reached through _adapterMeasurement. LoadTransformer, AddMeasurement and
 * CloneActualTransformer replace it, while CreateDefaultTransformer and CreateTransformator reset
 * it with InitializeAll and keep the previous TransformerFolder. ImportExport copies profile
 * folders file by file through CopyFolder and then refreshes the key or device list.
 * CreateDemoTransformer builds a device profile plus one resistance check filled with computed
 * results.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;

using Peldetix.DataAdapter;
using Peldetix.Library.CE;
using Peldetix.Library.CE.Forms;
using Peldetix.Firmware.BaseBoards;
using Peldetix.Firmware.WR.Profil.DataAdapters;

using Config = Peldetix.Firmware.WR50.Config;
using MainRes = Peldetix.Firmware.TR.Res.MainRes;

namespace Peldetix.Firmware.TR.MeasurementData
{
    /// <summary>
    /// Verwaltung der Profile (Fassung nach der Capo-Firmware): ein Profil aus dem Archiv als
    /// aktuelles einsetzen, klonen, neu anlegen, zwischen Gerät und USB-Stick kopieren und
    /// CSV-Dateien schreiben. Das aktuelle Profil hält DataAdapterMeasurement.
    /// </summary>
    public static class Archive
    {
        /// <summary>
        /// Resolved on every access rather than cached, so each call works on whatever instance
        /// GetInstance returns at that moment.
        /// </summary>
        static DataAdapterMeasurement _adapterMeasurement
        {
            get { return DataAdapterMeasurement.GetInstance; }
        }

        /// <summary>
        /// Speicherort der Export-files auf USB-Key
        /// </summary>
        public static string ExportPathCSV { get; set; }

        static Archive()
        {
            // The static constructor runs once before Archive is first used, so ExportPathCSV
            // starts at the board's USB export path; callers can overwrite it through the setter.
            ExportPathCSV = ActualBoard.GetBoard.PathUSBExportCSV;
        }

        /// <summary>
        /// Setzt das Profil als aktuelles ein (ohne seine Messungen).
        /// </summary>
        public static DialogResult LoadTransformer(TransformerFast NewTransformer)
        {
            // A null selection means nothing was chosen, so Cancel is returned and the current
            // profile is left untouched.
            if (NewTransformer == null) return DialogResult.Cancel;
            return LoadTransformer(NewTransformer.LoadTransformer(false));
        }

        public static DialogResult LoadTransformer(Transformer NewTransformer)
        {
            try
            {
                // If SetTransformer throws, the user sees the load error and a default profile is
                // built instead. Both branches return OK; only an exception inside
                // CreateDefaultTransformer escapes this method.
                _adapterMeasurement.SetTransformer(NewTransformer);
            }
            catch (Exception)
            {
                MessageBox2.Show(MainRes.LoadTrafo_Error, MainRes.LoadTrafo_CouldNotLoad, MessageBoxButtons.OK);
                CreateDefaultTransformer();
            }
            return DialogResult.OK;
        }

        /// <summary>
        /// Profil mit einer Wicklung je Seite (Yn/yn0, eine Stufe).
        /// </summary>
        public static DialogResult CreateDefaultTransformer()
        {
            // InitializeAll resets the adapter, so the folder is read first and written back
            // through TransformerFolderSET before saving.
            string folder = _adapterMeasurement.TransformerFolder;
            _adapterMeasurement.InitializeAll(Config.GetInstance.SerialNumber);
            _adapterMeasurement.TransformerFolderSET = folder;
            _adapterMeasurement.AddVectorGroup("Yn", "yn", ProfilTypes.VectorGroups.V0, "1", 1, 1);
            _adapterMeasurement.SaveProfil();
            return DialogResult.OK;
        }

        /// <summary>
        /// Neuer Transformator aus den Eingaben des Dialogs "Neuer Transformator" (AddTransformer),
        /// als aktuelles Profil und im Archiv (Fassung nach der TR-Firmware).
        /// </summary>
        public static DialogResult CreateTransformator(TransformerWindings Windings, bool CreateTemplate)
        {
            try
            {
                // The standard is read before InitializeAll resets the profile, and is restored a
                // few lines below.
                DataAdapter.DataAdapter.Standards std = _adapterMeasurement.Profil.Standard;
                ProfilTypes.TrafoCombinations Combi1 = ProfilTypes.GetTrafoCombination(
                    ProfilTypes.GetWindingCombination(Windings.wSPrim.Winding, Windings.wSSec.Winding), DataAdapter.clStandard.Get(std));
                ProfilTypes.TrafoCombinations Combi2 = null;
                // A second combination (primary with tertiary) exists only when the tertiary box
                // is ticked and a tertiary winding was chosen.
                if (Windings.chkTertiary.Checked && Windings.wSTer.Winding != null)
                    Combi2 = ProfilTypes.GetTrafoCombination(
                        ProfilTypes.GetWindingCombination(Windings.wSPrim.Winding, Windings.wSTer.Winding), DataAdapter.clStandard.Get(std));

                // Secondary and tertiary counts are added, then multiplied by the primary count.
                // Example: primary taps 1..17 give 17, secondary 1..1 gives 1, and tertiary 1..3
                // adds 3, so nextTaps is 4 and the product is 68. Math.Abs lets a descending range
                // such as 17..1 count as 17 too.
                int aktTaps = Math.Abs(Windings.TapsPrimary.LastTap - Windings.TapsPrimary.FirstTap) + 1;
                int nextTaps = Math.Abs(Windings.TapsSecondary.LastTap - Windings.TapsSecondary.FirstTap) + 1;
                nextTaps += (Combi2 == null) ? 0 : (Math.Abs(Windings.TapsTertiary.LastTap - Windings.TapsTertiary.FirstTap) + 1);
                // This check runs before InitializeAll, so a rejected entry leaves the current
                // profile as it was. The message shows the product and the limit.
                if (aktTaps * nextTaps > Config.MaxTotalTapPosition)
                {
                    MessageBox2.Show(MainRes.Status_Error, string.Format(MainRes.AddTapsError_Limitation500, aktTaps * nextTaps, Config.MaxTotalTapPosition), MessageBoxButtons.OK);
                    return DialogResult.Cancel;
                }

                string folder = _adapterMeasurement.TransformerFolder;
                _adapterMeasurement.InitializeAll(Config.GetInstance.SerialNumber);
                _adapterMeasurement.TransformerFolderSET = folder;
                _adapterMeasurement.Profil.Standard = std;
                // The name is cleared here and only set from the prompt after all winding systems
                // and vector groups exist.
                _adapterMeasurement.Profil.Name = string.Empty;
                if (CreateTemplate)
                    _adapterMeasurement.Profil.AddInfoTrafoSN = "Template";

                // The primary, secondary and optional tertiary rows are kept so the vector groups
                // below can link them.
                TrafoProfilStructure.WindingSystemRow ws1 = _adapterMeasurement.AddWindingSystem(Combi1.WindingCombi.TypPrim.PrimId, DataAdapter.DataAdapter.WS.Primary, Windings.TapsPrimary.FirstTap, Windings.TapsPrimary.LastTap);
                TrafoProfilStructure.WindingSystemRow ws2 = _adapterMeasurement.AddWindingSystem(Combi1.WindingCombi.TypSec.SecId, DataAdapter.DataAdapter.WS.Secondary, Windings.TapsSecondary.FirstTap, Windings.TapsSecondary.LastTap);
                TrafoProfilStructure.WindingSystemRow ws3 = null;
                if (Combi2 != null)
                    ws3 = _adapterMeasurement.AddWindingSystem(Combi2.WindingCombi.TypSec.SecId, DataAdapter.DataAdapter.WS.Tertiary, Windings.TapsTertiary.FirstTap, Windings.TapsTertiary.LastTap);

                // Both pairs pass through Validate with the combination's value and the dialog's
                // choice. The tertiary group links ws1 with ws3, not ws2.
                ProfilTypes.VectorGroups Vector1 = ProfilTypes.VectorGroups.Validate(Combi1.WindingCombi.VG, Windings.vectorSymbolSec.Vector);
                ProfilTypes.VoltageType Voltage1 = ProfilTypes.VoltageType.Validate(Combi1.WindingCombi.TypPrim.UdefAuto(true), Windings.TestVoltage.Voltage);
                _adapterMeasurement.AddVectorGroup(ws1, ws2, Vector1, Voltage1.Bez);
                if (Combi2 != null)
                {
                    ProfilTypes.VectorGroups Vector2 = ProfilTypes.VectorGroups.Validate(Combi2.WindingCombi.VG, Windings.vectorSymbolTer.Vector);
                    ProfilTypes.VoltageType Voltage2 = ProfilTypes.VoltageType.Validate(Combi2.WindingCombi.TypPrim.UdefAuto(true), Windings.TestVoltage.Voltage);
                    _adapterMeasurement.AddVectorGroup(ws1, ws3, Vector2, Voltage2.Bez);
                }

                // The suggested name is the current time as year-month-day hour:minute. A null
                // answer becomes an empty name, and the profile is still saved.
                string name = Peldetix.Library.CE.Controls.SIP.InputText(MainRes.TransformerView_Clone_Name, DateTime.Now.ToString("yyyy-MM-dd HH:mm"));
                _adapterMeasurement.Profil.Name = name ?? string.Empty;
                // The profile is saved both as the current profile and into the archive.
                _adapterMeasurement.SaveProfil();
                _adapterMeasurement.SaveProfilToArchive();
            }
            catch (Exception)
            {
                // Any exception, including from the prompt or from saving, gives Cancel without a
                // message.
                return DialogResult.Cancel;
            }
            return DialogResult.OK;
        }

        /// <summary>
        /// Neue Messung zum übergebenen Transformator: er wird aktuelles Profil, die Prüfsitzung
        /// entsteht bei der ersten gespeicherten Messung.
        /// </summary>
        public static void AddMeasurement(Transformer Transformer)
        {
            _adapterMeasurement.SetTransformer(Transformer);
        }

        /// <summary>
        /// Kopie des aktuellen Profils unter neuem Namen (neue Guid) im Archiv.
        /// </summary>
        public static void CloneActualTransformer()
        {
            try
            {
                // The new Transformer is built from the current adapter's data and then given a
                // fresh Guid, so the archive holds it as a separate profile.
                Transformer clone = new Transformer(DataAdapterDeviceFast.Directory, _adapterMeasurement, false);
                clone.Profil.Guid = Peldetix.DataAdapter.Misc.GuidHandler.NewGuid();
                string name = _adapterMeasurement.Profil.Name;
                // The suggestion gets one trailing star: "Trafo A" becomes "Trafo A*", while
                // "Trafo A*" stays as it is. An empty or cancelled entry leaves the clone's name
                // as constructed.
                if (!name.EndsWith("*")) name += "*";
                string entered = Peldetix.Library.CE.Controls.SIP.InputText(MainRes.TransformerView_Clone_Name, name);
                if (!string.IsNullOrEmpty(entered))
                    clone.Profil.Name = entered;
                // The folder name comes from the clone's profile, so it must be set after the Guid
                // and name. The folder is created before SaveProfil writes into it.
                clone.TransformerFolderSET = Path.Combine(DataAdapterDeviceFast.Directory, Transformer.GetTransformerDirectoryName(clone.Profil));
                clone.CreateTransformerFolder();
                clone.SaveProfil();
                // The clone is registered in the device list, then made current as the last step,
                // so an earlier failure leaves the current profile unchanged.
                DataAdapterDeviceFast.GetInstance.AddTransformer(clone.ProfileFilePath);
                _adapterMeasurement.SetTransformer(clone);
            }
            catch (Exception ex)
            {
                MessageBox2.Show(MainRes.Status_Error, ex.Message, MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// Schreibt einen fertigen CSV-Text; false bei Schreibfehler (mit Meldung).
        /// </summary>
        public static bool SaveCurrentTransformerAsCSV(string pfad, string fileName, StringBuilder Msg)
        {
            string sFileNameFull = Path.Combine(pfad, fileName);
            try
            {
                // Any existing file is deleted and the folder is created, then the text is written
                // as UTF-8 with append off. Any exception, including one from Msg, shows the write
                // error and returns false.
                FileSystem.FileDelete(sFileNameFull);
                FileSystem.CheckAndCreateTransformerFolder(pfad);
                using (StreamWriter f = new StreamWriter(sFileNameFull, false, Encoding.UTF8))
                {
                    f.Write(Msg.ToString());
                }
                return true;
            }
            catch
            {
                MessageBox1.Show(MainRes.USBKey_WriteError);
                return false;
            }
        }

        /// <summary>
        /// Kopiert die Profilordner zum USB-Stick (Export) oder ins Gerät (Import).
        /// </summary>
        public static int ImportExport(bool Export, TransformerFast[] TrafoList)
        {
            // A null list copies nothing and returns 0 without a message.
            if (TrafoList == null) return 0;
            string dest = Export ? DataAdapterKeyFast.Directory : DataAdapterDeviceFast.Directory;
            // When the key adapter reports no key, the raw USB path is checked as well. If it is
            // missing, the user is told and 0 is returned; otherwise the transformer folder is
            // created on the key.
            if (Export && !DataAdapterKeyFast.GetInstance.IsAvailable)
            {
                if (!Directory.Exists(ActualBoard.GetBoard.PathUSBKey))
                {
                    MessageBox2.Show(MainRes.Status_Error, string.Format(MainRes.USBKey_NotAvaiable, DataAdapterKeyFast.GetInstance.DataBaseFolderRootUser), MessageBoxButtons.OK);
                    return 0;
                }
                FileSystem.CheckAndCreateTransformerFolder(dest);
            }
            int n = 0;
            foreach (TransformerFast t in TrafoList)
            {
                // The target keeps the source folder's last name segment, so a folder of the same
                // name on the other side is overwritten file by file.
                string target = Path.Combine(dest, Path.GetFileName(t._DirName));
                // n counts only folders whose copy finished without an exception.
                if (CopyFolder(t._DirName, target)) n++;
            }
            // After an export, the key list is reloaded once. After an import, each profile file
            // at dest/folder/file is reloaded into the device list, including those whose copy
            // failed.
            if (Export) DataAdapterKeyFast.GetInstance.LoadTransformers();
            else
                foreach (TransformerFast t in TrafoList)
                    DataAdapterDeviceFast.GetInstance.ReloadTransformer(Path.Combine(Path.Combine(dest, Path.GetFileName(t._DirName)), Path.GetFileName(t._FileName)));
            return n;
        }

        /// <summary>
        /// Returns false when the source folder is missing. Only top-level files are copied, and
        /// read-only attributes on existing targets are cleared first so File.Copy can overwrite
        /// them. An exception stops the loop and leaves the files already copied in place.
        /// </summary>
        private static bool CopyFolder(string Src, string Dest)
        {
            if (!Directory.Exists(Src)) return false;
            FileSystem.CheckAndCreateTransformerFolder(Dest);
            try
            {
                foreach (string f in Directory.GetFiles(Src))
                {
                    string target = Path.Combine(Dest, Path.GetFileName(f));
                    if (File.Exists(target)) File.SetAttributes(target, FileAttributes.Normal);
                    File.Copy(f, target, true);
                }
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Legt ein Demo-Profil mit einer WR-Messung im Gerätearchiv an (Service-Code 3000..3006).
        /// Typ 6: Norm IEC.
        /// </summary>
        public static Transformer CreateDemoTransformer(int type)
        {
            // Both tables are indexed by the clamped type: row i gives the primary and secondary
            // symbols, and vectors[i] indexes VG__0123456789AB. Example: type 1 gives D/yn with
            // index 5. The clamp maps -3 to 0 and 9 to 6.
            string[,] windings = { { "Yn", "yn" }, { "D", "yn" }, { "Yn", "d" }, { "Y", "y" }, { "D", "d" }, { "Y", "d" }, { "D", "yn" } };
            int[] vectors = { 0, 5, 11, 0, 0, 11, 5 };
            int i = Math.Max(0, Math.Min(6, type));

            Transformer tr = new Transformer(DataAdapterDeviceFast.Directory, Config.GetInstance.SerialNumber, false);
            // Only index 6 uses IEC; every other index uses ANSI. For i = 6 the name is "Demo 7"
            // and the serial text is "DEMO-007".
            tr.Profil.Standard = (i == 6) ? DataAdapter.DataAdapter.Standards.IEC : DataAdapter.DataAdapter.Standards.ANSI;
            tr.Profil.Name = string.Format("Demo {0}", i + 1);
            tr.Profil.AddInfoTrafoSN = string.Format("DEMO-{0:000}", i + 1);
            tr.Profil.WRTCRef = 75f;
            // The folder is derived from tr.Profil, so it is set after the name and serial text it
            // may use.
            tr.TransformerFolderSET = Path.Combine(DataAdapterDeviceFast.Directory, Transformer.GetTransformerDirectoryName(tr.Profil));
            tr.CreateTransformerFolder();
            tr.AddVectorGroup(windings[i, 0], windings[i, 1], ProfilTypes.VectorGroups.VG__0123456789AB[vectors[i]], "1", 1, 5);
            // The profile is saved before the check is added, and the check is saved separately at
            // the end.
            tr.SaveProfil();

            DateTime start = DateTime.Now;
            TrafoProfilStructure.TrafoCheckRow tc = tr.AddTrafoCheck("Demo", "");
            TrafoProfilStructure.WRHeaderRow h = tr.AddMeasurementWR(tc, Config.GetInstance.SerialNumberDash, Config.GetInstance.DeviceName);
            h.Mode = "S";
            h.IRange = 5f;
            // Every tap of the first winding system gets three channels. Example: tap index 2 on
            // channel 3 gives r = 0.1 + 0.004 + 0.003 = 0.107, a time of start plus 2 minutes, the
            // label "00:02:00" and the pair "a:H3-H1", because ch % 3 + 1 wraps 3 back to 1.
            TrafoProfilStructure.SetupTapsRow[] taps = tr.GetTaps(tr.WindingSystems[0]);
            for (int t = 0; t < taps.Length; t++)
            {
                for (int ch = 1; ch <= 3; ch++)
                {
                    float r = 0.1f + 0.002f * t + 0.001f * ch;
                    tr.AddResultWR(h, start.AddMinutes(t), taps[t], string.Format("00:{0:00}:00", t), string.Format("a:H{0}-H{1}", ch, ch % 3 + 1),
                        25f, 25f, 25f, float.NaN, ch, r, "", r, 5f, 5f, "R" + ch);
                }
            }
            tr.SaveTrafoCheck(tc, true);
            // After its check is saved, the demo profile is registered in the device list so
            // selection lists can show it.
            DataAdapterDeviceFast.GetInstance.AddTransformer(tr.ProfileFilePath);
            return tr;
        }
    }
}
