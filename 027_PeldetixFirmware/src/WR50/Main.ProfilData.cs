/*
 * Handles device events and host commands for the main form. Device-monitor callbacks react to a
 * keyboard or USB key being plugged in or out: they show or hide the cursor, wait for the key's
 * folder, offer a newer firmware file, and load or clear the key's transformer list. Host commands
 * arrive in ProfilDataExchange, which picks an archive through GetDA. It then either streams
 * DataRows as XML straight onto the host serial stream through SendDataRows and SendDataRow, or
 * returns file paths with a FileCopy code. SelectGuid loads a profile from the internal archive,
 * then refreshes settings, status and the tap-select binding in SetWRMux_WSChanged, in that order.
 */
using System;
using System.Data;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Threading;
using System.Xml;

using Peldetix.Library.CE;
using Peldetix.Library.CE.Forms;
using Peldetix.Library.CE.Misc;
using Peldetix.Library.CE.SerialPort.WR;

using Peldetix.DataAdapter;

using Peldetix.Firmware;
using Peldetix.Firmware.WR.Profil.DataAdapters;

using Peldetix.Firmware.WR50.DevControl;

using Peldetix.Firmware.TR.MeasurementData;

using Peldetix.Firmware.WR50.Drivers;
using Peldetix.Firmware.WR50.Drivers.Base;
using Peldetix.Firmware.WR50.Controls;

using Peldetix.Firmware.Drivers.Prt;

using Peldetix.Firmware.BaseBoards;

namespace Peldetix.Firmware.WR50
{
    public partial class Main : ExtendedForm
    {
        // Delegate and Invoker, whats used to hide the cursor while plugging in the HID
        public delegate int ShowCursorInvoker(bool show);


        /// <summary>
        /// Posts EvHand to ctrl's UI thread and polls for completion every 5 ms, giving up after
        /// about Limit ms without cancelling the handler or calling EndInvoke. For example, Limit
        /// 100 allows at most 20 sleeps at i = 0, 5, …, 95, and Limit 0 or less returns at once.
        /// </summary>
        private void InvokeWorkAround(System.Windows.Forms.Control ctrl, EventHandler EvHand, int Limit)
        {
            int i = 0;
            IAsyncResult res = ctrl.BeginInvoke(EvHand);

            // The wait is counted in 5 ms steps, not read from a clock, so oversleeping in
            // Thread.Sleep makes the real wait longer than Limit.
            for (; i < Limit;)
            {
                if (res.IsCompleted) break;
                Thread.Sleep(5);
                i += 5;
            }

            i += 1;                 // just for breakpoint proupos
        }

        //-------------------------------------------------------------------------
        //
        // special Control for debugging
        //
        //-------------------------------------------------------------------------
        private void InvokeProcDebug(object o, EventArgs ea)
        {
            // Has the EventHandler signature, so it can be handed to BeginInvoke or
            // InvokeWorkAround.
            DeviceControlDebug();
        }

        // method called by the device monitor when a keyboard is plugged in

        private void HIDAttached(bool attached)
        {
            // The cursor is only touched when the configuration keeps it hidden: attaching a
            // keyboard shows it and detaching hides it again.
            if (!_cfg.CursorVisible.Value)
            {
                // show/hide the cursor on the UI thread
                ShowCursorInvoker Invoke = WinCE.ShowCursor;
                // Control.Invoke is synchronous, so the calling thread waits until ShowCursor has
                // run on the UI thread; its int result is dropped.
                this.Invoke(Invoke, new object[] { attached });
            }
        }

        // method called by the device monitor when an USB-disk-on-key is plugged in
        private void DevNotificator_DiskAttached(bool attached)
        {
            // if we mount the transformer key we may need a little delay
            if (attached)
            {
                Int32 retrys = 0;
                bool valid = !attached;

                // Polls up to 10000 times, sleeping 1 ms and pumping messages each time, until the
                // key's folder exists. If it never appears, DiskAttached is still called with true
                // after the last try.
                do
                {
                    Thread.Sleep(1);        // give the system 1 millisec to complete the mounting operation
                    Application.DoEvents();
                    valid = System.IO.Directory.Exists(ActualBoard.GetBoard.PathUSBKey);
                    retrys++;
                } while (valid != attached && retrys < 10000);
            }
            // Detaching skips the wait, so the transformer list is cleared right away.
            DiskAttached(attached);
        }

        // called after the delay
        private void DiskAttached(bool attached)
        {
            {
                // A firmware update is only looked for on attach, and only when
                // DeviceControl.isSafe returns true for eWRSystem.WR.
                if (attached == true && WR50.DevControl.DeviceControl.GetInstance().isSafe(DeviceControl.eWRSystem.WR))
                {
                    // --- Firmware Update? ---
                    System.Version ActualVersion = Config.GetInstance.GetApplicationVersion;
                    Peldetix.Library.CE.FirmwareUpdate.FirmwareFile LatestFw = null;
                    FirmwareUpdate fu = new FirmwareUpdate();
                    // The loop keeps the highest version strictly above the running one and raises
                    // the bar each time. For example, running 2.1 with files 2.3, 2.0, 2.5 leaves
                    // LatestFw at 2.5, and a file equal to the running version is never picked.
                    ArrayList files = fu.FindAllFirmwareFiles();
                    foreach (Peldetix.Library.CE.FirmwareUpdate.FirmwareFile fw in files)
                    {
                        if (fw.Version > ActualVersion)
                        {
                            LatestFw = fw;
                            ActualVersion = fw.Version;
                        }
                    }
                    if (LatestFw != null)
                    {
                        // wait for other msg to be closed
                        while (MessageBox2.isActive)
                        {
                            Thread.Sleep(1000);
                        }
                        // BeginInvoke queues DoAutoUpdate on the form's thread and returns at
                        // once, so the transformer scan below goes on without waiting for the
                        // update.
                        BeginInvoke(new AutoUpdateInvoker(fu.DoAutoUpdate), new object[] { LatestFw });
                    }
                }
                // SelectTrafo learns of the change before the key's transformer list is loaded or
                // cleared.
                SelectTrafo.AsyncKeyAttached(attached);

                if (attached)
                {
                    // A Zeitmessung is created before LoadTransformers, and Capture is called
                    // right after it, bracketing the load.
                    Zeitmessung z = new Zeitmessung();
                    DataAdapterKeyFast.GetInstance.LoadTransformers();
                    z.Capture();
                }
                else DataAdapterKeyFast.GetInstance.ClearTransformers();
            }
        }

        /// <summary>
        /// Matches the signature of FirmwareUpdate.DoAutoUpdate so it can be posted through
        /// BeginInvoke.
        /// </summary>
        internal delegate void AutoUpdateInvoker(Peldetix.Library.CE.FirmwareUpdate.FirmwareFile FwFile);

        /// <summary>
        /// Repaints all three selectors on any change, whatever Ws and TapPos are, so they stay
        /// consistent.
        /// </summary>
        private void ctrTapSelect_Change(DataAdapter.DataAdapter.WS Ws, int TapPos)
        {
            ctrTapSelect1.Refresh();
            ctrTapSelect2.Refresh();
            ctrTapSelect3.Refresh();
        }

        // delegate that is used when profiles are activated/deactivated - needed for setting of WSx
        private void SetWRMux_WSChanged(object sender, EventArgs args)
        {
            // With profiles on, each selector gets the measurement adapter's current transformer
            // and the value at index 0, 1 or 2 of WRMeasConfig1, cast straight to WS. The sender
            // and args are not read, which lets SelectGuid call this with nulls.
            if (_cfg.ProfilesOn.Value)
            {
                Transformer tr = DataAdapterMeasurement.GetInstance.ActualTransformer;
                ctrTapSelect1.AssignTapChanger(tr, (DataAdapter.DataAdapter.WS)_cfg.WRMeasConfig1.Value[0]);
                ctrTapSelect2.AssignTapChanger(tr, (DataAdapter.DataAdapter.WS)_cfg.WRMeasConfig1.Value[1]);
                ctrTapSelect3.AssignTapChanger(tr, (DataAdapter.DataAdapter.WS)_cfg.WRMeasConfig1.Value[2]);
            }
            else
            {
                // Without profiles, all three selectors bind to the profile-less adapter and the
                // Primary winding system.
                Transformer tr = DataAdapterProfileLess.GetInstance;
                ctrTapSelect1.AssignTapChanger(tr, DataAdapter.DataAdapter.WS.Primary);
                ctrTapSelect2.AssignTapChanger(tr, DataAdapter.DataAdapter.WS.Primary);
                ctrTapSelect3.AssignTapChanger(tr, DataAdapter.DataAdapter.WS.Primary);
            }
        }

        // prints the newest WR measurement of the actual transformer
        private void btnPrint_Click(object sender, EventArgs e)
        {
            // In profile mode, a separate Transformer is loaded from the internal archive by the
            // current profile's Guid, not taken from the measurement adapter.
            if (_cfg.ProfilesOn.Value)
            {
                Int32 guid = DataAdapterMeasurement.GetInstance.Profil.Guid;
                TransformerFast trf = DataAdapterDeviceFast.GetInstance.GetTransformer(guid);
                Transformer tr = trf.LoadTransformer(false);
                tr.LoadTrafoChecks(false, Transformer.eLoadTrafoChecks.HeaderResults);
                // Nothing is printed when the transformer has no trafo checks.
                if (tr.TrafoChecks == null || tr.TrafoChecks.Length == 0) return;

                // newest trafo check
                TrafoProfilStructure.TrafoCheckRow latestCheck = tr.TrafoChecks[0];
                // Picks the check with the latest Date; on equal dates, the earlier array entry
                // wins.
                foreach (TrafoProfilStructure.TrafoCheckRow tc in tr.TrafoChecks)
                {
                    if (tc.Date > latestCheck.Date) latestCheck = tc;
                }
                // Loads the measurements of that check, so GetMeasurementsWR below reads its WR
                // headers.
                tr.LoadMeasurements(latestCheck);

                TrafoProfilStructure.WRHeaderRow latestHeader = GetLatestHeader(tr.GetMeasurementsWR());
                if (latestHeader == null) return;

                // Prints exactly one header, the newest, under the transformer's profile.
                UniversalPrinter.GetInstance.Print_ProfilHeader_WRHeaders(tr, new TrafoProfilStructure.WRHeaderRow[] { latestHeader });
                // Unloads the results and checks loaded above; the early returns above leave them
                // loaded.
                tr.DeLoadResults();
                tr.DeLoadTrafoChecks();
            }
            else
            {
                // Profile-less mode does not search for a check; it uses the adapter's
                // ActualTrafoCheck.
                DataAdapterProfileLess profileLess = DataAdapterProfileLess.GetInstance;
                profileLess.LoadMeasurements(profileLess.ActualTrafoCheck, Transformer.eLoadTrafoChecks.HeaderResults);

                TrafoProfilStructure.WRHeaderRow latestHeader = GetLatestHeader(profileLess.GetMeasurementsWR());
                if (latestHeader == null) return;

                UniversalPrinter.GetInstance.Print_ProfilHeader_WRHeaders(profileLess.ActualTransformer, new TrafoProfilStructure.WRHeaderRow[] { latestHeader });
                // Releases the header results loaded above; the early return at no header skips
                // this.
                profileLess.DeLoadHeaderResults();
            }
        }

        // newest header of the list, null if the list is empty
        static private TrafoProfilStructure.WRHeaderRow GetLatestHeader(TrafoProfilStructure.WRHeaderRow[] headers)
        {
            // An empty array gives null, which callers treat as nothing to print; the array itself
            // must not be null.
            if (headers.Length == 0) return null;
            TrafoProfilStructure.WRHeaderRow latest = headers[0];
            foreach (TrafoProfilStructure.WRHeaderRow header in headers)
            {
                // Strict comparison keeps the first of equal dates. For example, dates d1 < d2 =
                // d3 return the element at index 1.
                if (header.Date > latest.Date) latest = header;
            }
            return latest;
        }

        /// <summary>
        /// Delegate type taking a WRMUX mode and a chain string.
        /// </summary>
        delegate void delRefreshWrMuxChain(SerialPortWRMUXProvider.eWRMUXMode WRMuxChainMode, string WRMuxChain);

        /// <summary>
        /// Delegate type reporting a PCU function status together with a safe flag.
        /// </summary>
        public delegate void delStatusChange(Commands.PCU.eFunctionStatus status, bool safe);

        /// <summary>
        /// Holds three float values, one per field.
        /// </summary>
        private class TempData
        {
            public float Temp1;
            public float Temp2;
            public float Temp3;
        }

        public delegate void delOnNewResults(DeviceControl.MeasurementData result, string Res1, string Res2, string Res3);

        public class NewData
        {
            public Int32 Guid;
            public DataAdapter.TrafoProfilStructure.TrafoCheckRow trafocheck;
            public DataAdapter.TrafoProfilStructure.WRHeaderRow wrheader;

            public NewData(Int32 guid, DataAdapter.TrafoProfilStructure.TrafoCheckRow tc, DataAdapter.TrafoProfilStructure.WRHeaderRow wrheader)
            {
            }
        }

        #region commands netto control

        /// <summary>
        /// Manual is an alias of Single (both 0), and Stable takes 3 after Interval. Values are
        /// cast and compared as integers.
        /// </summary>
        private enum MeasurementMode
        {
            Single = 0,
            Continuous = 1,
            Interval = 2,
            // Einzelmessung: speichern von Hand bzw. nach stabilen Werten
            Manual = Single,
            // AutoStop immer aktiv (kein Modus der Konfiguration)
            Stable = 3,
        }

        /// <summary>
        /// Static, so the flag is shared by every Main instance.
        /// </summary>
        public static Boolean _ModeIntervalPreStartTimer = false;

        #endregion

        #region RemoteCommands
        /// <summary>
        /// None aliases Local (0), while Remote, RemoteLLO and Unknown implicitly take 1, 2 and 3.
        /// </summary>
        public enum RemoteMode : uint
        {
            // normal operation... local LCD and keyboard handling is active
            Local = 0,

            // LCD is freezed, all keys are blocked
            Remote,

            // Local Lock out, LCD and keyboard hndling is possible, but the data will be ignored and the
            // WR50 will remain in Remote mode
            // !!! will possible cause inconsistent behaviour
            RemoteLLO,

            // vor der ersten Zuweisung
            Unknown,

            // Host-Kommandos: "kein Remote" = lokal
            None = Local,
        }
        #endregion

        // these methods are needed to get the Profile and Results to the remote PC
        public void ProfilDataExchange(Host2 host, string[] prms, out string strResponse, out Host.CommandReturn executionCode)
        {
            // A single parameter is split on spaces, so the host may send the whole line as one
            // string. For example, "GETDATA 0 42" becomes command, archive and Guid. Parameter 0
            // is the command, 1 the archive number, and 2 onward are command-specific.
            if (prms.Length == 1) prms = prms[0].Split(' ');

            strResponse = "";

            // Every command needs at least the command word and an archive number.
            if (prms.Length < 2)
            {
                executionCode = Host.CommandReturn.MissingParameter;
                return;
            }
            try
            {
                // The command is matched after upper-casing. The archive number is cast to eArchiv
                // without a range check, so a value such as 5 reaches the default branches and
                // returns Range, while a non-number throws and ends in Failed.
                string cmd = prms[0].ToUpper();
                eArchiv Archive = (eArchiv)Convert.ToInt16(prms[1].ToString());
                TrafoProfilStructure.ProfilesRow[] Profiles;
                Int32 Guid;
                Transformer tr;
                string[] sDataTable;
                string[] files;
                string filter;
                TransformerFast trf;
                // Fixed root path where LOADPROFIL expects an uploaded profile file.
                string SrcProfilFileName = @"\profil.xml";
                string DestTransformerDir;
                string DestProfilFileName;
                DataAdapterFast da;

                switch (cmd)
                {
                    // Streams one Profiles row per transformer of the chosen archive, or only the
                    // active profile for Actual, then ends with EOF. The data goes over the serial
                    // stream itself, not through strResponse.
                    case "GETTRAFOS":
                        Profiles = null;
                        switch (Archive)
                        {
                            case eArchiv.Internal:
                            case eArchiv.USBKey:
                                Profiles = GetDA(Archive).GetProfiles();
                                break;
                            case eArchiv.Actual:
                                Profiles = new TrafoProfilStructure.ProfilesRow[] { DataAdapterMeasurement.GetInstance.Profil };
                                break;
                            default:
                                executionCode = Host.CommandReturn.Range;
                                return;
                        }
                        SendDataRows(Profiles, host.PortHost._provider.SerPort.BaseStream);
                        strResponse = "";
                        executionCode = Host.CommandReturn.EOF;
                        return;
                    case "GETDATA":
                        if (prms.Length < 3)
                        {
                            executionCode = Host.CommandReturn.MissingParameter;
                            return;
                        }
                        Guid = Convert.ToInt32(prms[2]);
                        tr = null;
                        switch (Archive)
                        {
                            case eArchiv.Internal:
                            case eArchiv.USBKey:
                                // Internal and key archives load a full Transformer from disk,
                                // while Actual uses the live measurement adapter. This is why
                                // trafo checks are loaded and unloaded below only when tr is not
                                // that adapter.
                                tr = GetDA(Archive).GetTransformer(Guid).LoadTransformer(false);
                                break;
                            case eArchiv.Actual:
                                tr = DataAdapterMeasurement.GetInstance;
                                break;
                            default:
                                executionCode = Host.CommandReturn.Range;
                                return;
                        }
                        filter = "";
                        if (tr != DataAdapterMeasurement.GetInstance) tr.LoadTrafoChecks(true, Transformer.eLoadTrafoChecks.HeaderResults);
                        // Defaults to TrafoCheck, WRHeader and WRResults. A 4th parameter names
                        // one table, and "*" names the nine listed. A 5th is a DataTable.Select
                        // filter where underscores stand for spaces, because parameters are split
                        // on spaces: "A_>_3" becomes "A > 3". A filter of "*" means all rows.
                        if (prms.Length < 4) sDataTable = new string[] { "TrafoCheck", "WRHeader", "WRResults" };
                        else
                        {
                            sDataTable = new string[] { prms[3] };
                            if (sDataTable[0] == "*") sDataTable = new string[]{
                                        "Profiles", "WindingSystem", "WSPhase", "SetupTaps",
                                        "VectorGroups", "VGRelaisConfs", "TrafoCheck", "WRHeader", "WRResults"
                                        };
                            filter = prms.Length > 4 ? prms[4].Replace('_', ' ') : "";
                            if (filter == "*") filter = String.Empty;
                        }
                        // An unknown table name makes Tables[s] null, so Select throws and the
                        // command ends in Failed.
                        foreach (string s in sDataTable)
                            SendDataRows(tr._structure.Tables[s].Select(filter), host.PortHost._provider.SerPort.BaseStream);
                        if (tr != DataAdapterMeasurement.GetInstance) tr.DeLoadTrafoChecks();
                        strResponse = "\r\n";  // must be omitted here, as the SendDataRow sends an EOM
                        executionCode = Host.CommandReturn.EOF;
                        return;
                    // Returns file paths instead of row data, signalled by FileCopyXML. For
                    // Actual, the current profile's Guid is looked up in the internal archive.
                    case "GETXML":
                        if (prms.Length < 3)
                        {
                            executionCode = Host.CommandReturn.MissingParameter;
                            return;
                        }
                        Guid = Convert.ToInt32(prms[2]);
                        trf = null;
                        switch (Archive)
                        {
                            case eArchiv.Internal:
                            case eArchiv.USBKey:
                                trf = GetDA(Archive).GetTransformer(Guid);
                                break;
                            case eArchiv.Actual:
                                trf = GetDA(eArchiv.Internal).GetTransformer(Config.GetInstance.CurrentTransformer.Profil.Guid);
                                break;
                            default:
                                executionCode = Host.CommandReturn.Range;
                                return;
                        }
                        filter = "";
                        // A missing 4th parameter throws here and ends in Failed.
                        switch (prms[3])
                        {
                            // Returns the path of the transformer's profile file.
                            case "Profiles":
                                strResponse = trf._FileName;
                                executionCode = Host.CommandReturn.FileCopyXML;
                                return;
                            case "TrafoCheck":
                                // With a date, builds the single check file path from it without
                                // checking that the file exists. Without one, lists every file in
                                // the transformer's folder matching TC_*H.xml, joined with ';'.
                                if (prms.Length > 4)
                                {
                                    DateTime d = DateTime.Parse(prms[4], CultureInfo.InvariantCulture);
                                    strResponse = System.IO.Path.Combine(trf._DirName, Transformer.GetTrafoCheckFileName(d));
                                }
                                else
                                {
                                    files = System.IO.Directory.GetFiles(trf._DirName, "TC_*H.xml");
                                    strResponse = Peldetix.DataAdapter.Misc.StringArray.ToString(files, ";");
                                }
                                executionCode = Host.CommandReturn.FileCopyXML;
                                return;
                            case "WRHeader":
                                // With a date, GetMeasurementMask gives a file pattern, and the
                                // matching files are joined with ';'. Without one, all TC_*M.xml
                                // files are listed.
                                if (prms.Length > 4)
                                {
                                    DateTime d = DateTime.Parse(prms[4], CultureInfo.InvariantCulture);
                                    string filename = trf.LoadTransformer(true).GetMeasurementMask(d);
                                    files = System.IO.Directory.GetFiles(trf._DirName, filename);
                                    strResponse = Peldetix.DataAdapter.Misc.StringArray.ToString(files, ";");
                                }
                                else
                                {
                                    files = System.IO.Directory.GetFiles(trf._DirName, "TC_*M.xml");
                                    strResponse = Peldetix.DataAdapter.Misc.StringArray.ToString(files, ";");
                                }
                                executionCode = Host.CommandReturn.FileCopyXML;
                                return;
                        }
                        // Any other table name answers Range with a single space as response.
                        strResponse = " ";
                        executionCode = Host.CommandReturn.Range;
                        return;
                    case "GETDIR":
                        if (prms.Length < 3)
                        {
                            executionCode = Host.CommandReturn.MissingParameter;
                            return;
                        }
                        // Lists every file in the transformer's folder, one path per line with a
                        // closing CR LF; an empty folder gives an empty response. For Actual, the
                        // live profile's path is used.
                        Guid = Convert.ToInt32(prms[2]);
                        string Dir;
                        switch (Archive)
                        {
                            case eArchiv.Internal:
                            case eArchiv.USBKey:
                                Dir = GetDA(Archive).GetTransformer(Guid)._DirName;
                                break;
                            case eArchiv.Actual:
                                Dir = DataAdapterMeasurement.GetInstance.FilePathProfil;
                                break;
                            default:
                                executionCode = Host.CommandReturn.Range;
                                return;
                        }
                        files = System.IO.Directory.GetFiles(Dir, "*.*");
                        if (files.Length > 0) strResponse = Peldetix.DataAdapter.Misc.StringArray.ToString(files, "\r\n") + "\r\n";
                        else strResponse = "";
                        executionCode = Host.CommandReturn.EOF;
                        return;
                    case "GETXMLFILE":
                        // Hands prms[2] through unchanged as the file to copy; a missing 3rd
                        // parameter throws and ends in Failed.
                        strResponse = prms[2];
                        executionCode = Host.CommandReturn.FileCopyXML;
                        return;
                    case "GETFILE":
                        // Same as GETXMLFILE, but with FileCopy instead of FileCopyXML.
                        strResponse = prms[2];
                        executionCode = Host.CommandReturn.FileCopy;
                        return;
                    case "LOADPROFIL":
                        // Errors in this command are sent as text starting with "*4" while the
                        // code stays Ok, so the host reads them from the response.
                        if (System.IO.File.Exists(SrcProfilFileName) == false)
                        {
                            strResponse = "*4 File missing, use xfer first";
                            executionCode = Host.CommandReturn.Ok;
                            return;
                        }
                        switch (Archive)
                        {
                            case eArchiv.Internal:
                            case eArchiv.USBKey:
                                da = GetDA(Archive);
                                // Reads the uploaded profile from the root folder only to learn
                                // its Guid and folder name.
                                tr = new Transformer("\\", false, false, true);
                                // A Guid that already has a folder in this archive is refused
                                // rather than overwritten.
                                if (da.GetProfilDirectory(tr.Profil.Guid).Length > 0)
                                {
                                    strResponse = "*4 Profil already exists, please delete first";
                                    executionCode = Host.CommandReturn.Ok;
                                    return;
                                }
                                DestTransformerDir = System.IO.Path.Combine(da.DataBaseFolder, Transformer.GetTransformerDirectoryName(tr.Profil));
                                if (!FileSystem.CheckAndCreateTransformerFolder(DestTransformerDir))
                                {
                                    strResponse = "*4 Could not Create Directory";
                                    executionCode = Host.CommandReturn.Ok;
                                    return;
                                }
                                DestProfilFileName = System.IO.Path.Combine(DestTransformerDir, "profil.xml");
                                // Passes the upload and the new folder's profil.xml to
                                // CopyFileIfNewer; the uploaded file is left in place.
                                FileSystem.CopyFileIfNewer(SrcProfilFileName, DestProfilFileName);
                                // reload transformer for trafochecks
                                tr = new Transformer(DestTransformerDir, false, false);

                                // Registers the installed profile with the archive's list; Actual
                                // has no archive and returns Range.
                                da.AddTransformer(DestProfilFileName);
                                break;
                            default:
                                executionCode = Host.CommandReturn.Range;
                                return;
                        }
                        executionCode = Host.CommandReturn.Ok;
                        return;
                    case "DELETE":
                        // Needs a Guid and a target. "0" or "Profiles" removes the whole
                        // transformer, "TrafoCheck" with a date removes that one check, and
                        // "TrafoCheck" with "*" removes every check. The names are compared
                        // case-insensitively. Any other target leaves mode at -1, so nothing is
                        // deleted, yet the answer is Ok.
                        if (prms.Length < 4)
                        {
                            executionCode = Host.CommandReturn.MissingParameter;
                            return;
                        }
                        Int32 id = Convert.ToInt32(prms[2]);
                        Int32 mode = -1;
                        DateTime date = new DateTime();
                        if (prms[3] == "0" || string.Compare(prms[3], "Profiles", true) == 0) mode = 0;
                        if (string.Compare(prms[3], "TrafoCheck", true) == 0)
                        {
                            if (prms.Length < 5)
                            {
                                executionCode = Host.CommandReturn.MissingParameter;
                                return;
                            }
                            mode = 1;
                            if (prms[4] == "*") mode = 2;
                            else date = DateTime.Parse(prms[4], CultureInfo.InvariantCulture);
                        }
                        switch (Archive)
                        {
                            case eArchiv.Internal:
                            case eArchiv.USBKey:
                                da = GetDA(Archive);
                                tr = da.GetTransformer(id).LoadTransformer(true);
                                if (tr != null)
                                {
                                    // Loads all measurements too, so GetFileNamesMeasurementsAll
                                    // can list every file belonging to a check.
                                    tr.LoadTrafoChecks(false, Transformer.eLoadTrafoChecks.All);  // incl. measurements
                                    switch (mode)
                                    {
                                        case 0:
                                            // Deletes the measurement and check files of every
                                            // check before removing the transformer itself from
                                            // the archive.
                                            foreach (DataRow r in tr._structure.TrafoCheck.Select())
                                            {
                                                TrafoProfilStructure.TrafoCheckRow tc = (TrafoProfilStructure.TrafoCheckRow)r;
                                                FileSystem.FileDelete(tr.GetFileNamesMeasurementsAll(tc));
                                                FileSystem.FileDelete(tr.GetTrafoCheckFileSRC(tc));
                                            }
                                            da.DeleteTransformer(da.GetTransformer(id), true);
                                            break;
                                        case 1:
                                        case 2:
                                            foreach (DataRow r in tr._structure.TrafoCheck.Select())
                                            {
                                                TrafoProfilStructure.TrafoCheckRow tc = (TrafoProfilStructure.TrafoCheckRow)r;
                                                // A single check is matched by exact equality with
                                                // the parsed DateTime, time of day included.
                                                if (mode == 2 || tc.Date == date)
                                                {
                                                    FileSystem.FileDelete(tr.GetFileNamesMeasurementsAll(tc));
                                                    FileSystem.FileDelete(tr.GetTrafoCheckFileSRC(tc));
                                                }
                                            }
                                            break;
                                        default:
                                            break;
                                    }
                                }
                                // Calls AcceptChanges on the archive's Profile data whatever the
                                // mode was, including when tr is null.
                                da.Profile.AcceptChanges();
                                break;
                            default:
                                executionCode = Host.CommandReturn.Range;
                                return;
                        }
                        executionCode = Host.CommandReturn.Ok;
                        return;
                }
            }
            catch (Exception e)
            {
                string s = e.Message;
                executionCode = Host.CommandReturn.Range;
            }
            catch
            {
            }
            // Reached after an unknown command or any caught exception, so both end as Failed.
            executionCode = Host.CommandReturn.Failed;
            return;
        }

        /// <summary>
        /// Writes a UTF-8 XML document with root element Structure, holding one element per row,
        /// each followed by a CR LF text node. The early Flush sends the declaration and the root
        /// tag before the rows. An empty array gives an empty Structure. The writer is never
        /// closed, so the serial stream stays open for the next command.
        /// </summary>
        static private void SendDataRows(DataRow[] Rows, Stream _stream)
        {
            XmlTextWriter testtextwriter = new XmlTextWriter(_stream, Encoding.UTF8);
            testtextwriter.WriteStartDocument();
            testtextwriter.WriteStartElement("Structure");
            testtextwriter.Flush();
            foreach (DataRow Row in Rows)
            {
                SendDataRow(Row, testtextwriter);
                testtextwriter.WriteString("\r");
                testtextwriter.WriteString("\n");
            }
            testtextwriter.WriteEndElement();
            testtextwriter.WriteEndDocument();
            testtextwriter.WriteString("\r");
            testtextwriter.WriteString("\n");
            testtextwriter.Flush();
        }

        /// <summary>
        /// Writes an element named after the row's table, with one child per column named after
        /// that column. Column names must therefore be valid XML names.
        /// </summary>
        static private void SendDataRow(DataRow Row, XmlTextWriter xtw)
        {
            xtw.WriteStartElement(Row.Table.TableName);
            foreach (DataColumn col in Row.Table.Columns)
            {
                xtw.WriteStartElement(col.ColumnName);
                try
                {
                    // DateTime values use the invariant culture, so they read back with
                    // DateTime.Parse and the invariant culture as in GETXML and DELETE. DBNull
                    // becomes an empty string, and an error reading a column leaves that element
                    // empty.
                    if (Row[col].GetType() == typeof(DateTime))
                    {
                        DateTime d = (DateTime)Row[col];
                        xtw.WriteString(d.ToString(CultureInfo.InvariantCulture));
                    }
                    else xtw.WriteString(Row[col].ToString());
                }
                catch { }
                xtw.WriteEndElement();
            }
            xtw.WriteEndElement();
        }

        /// <summary>
        /// Numbered 0, 1, 2 in this order, matching the archive number sent by the host.
        /// </summary>
        public enum eArchiv
        {
            Internal,
            USBKey,
            Actual
        }

        /// <summary>
        /// Actual has no archive of its own and yields null, so every caller handles Actual
        /// separately.
        /// </summary>
        private DataAdapterFast GetDA(eArchiv Archive)
        {
            switch (Archive)
            {
                case eArchiv.Internal: return DataAdapterDeviceFast.GetInstance;
                case eArchiv.USBKey: return DataAdapterKeyFast.GetInstance;
                default: return null;
            }
        }

        public void ProfilSelectGUID(string[] prms, out string strResponse, out Host.CommandReturn executionCode)
        {
            Int32 guid = 0;
            strResponse = "";
            // Without a parameter the Guid stays 0.
            if (prms.Length >= 1) guid = Convert.ToInt32(prms[0]);
            executionCode = SelectGuid(guid);
        }

        public Host.CommandReturn SelectGuid(Int32 guid)
        {
            try
            {
                // Guid 0 while profiles are off, or the Guid already active, counts as selected,
                // and nothing is reloaded.
                if (guid == 0 && !Config.GetInstance.ProfilesOn.Value)
                    return Host.CommandReturn.Ok;
                if (DataAdapterMeasurement.GetInstance.Profil.Guid == guid)
                    return Host.CommandReturn.Ok;
                DataAdapterFast da;
                TransformerFast tr;
                da = GetDA(eArchiv.Internal);
                tr = da.GetTransformer(guid);
                // A Guid unknown to the internal archive answers Range.
                if (tr == null) return Host.CommandReturn.Range;
                Archive.LoadTransformer(tr);
                // ProfilesOn is set after the load and before SetWRMux_WSChanged, which reads it
                // to choose between the profile and profile-less binding.
                Config.GetInstance.ProfilesOn.Value = guid != 0;
                RefreshSettings();
                RefreshStatus(false);

                SetWRMux_WSChanged(null, null);
                return Host.CommandReturn.Ok;
            }
            catch { return Host.CommandReturn.Unknown; }
        }
    }
}
