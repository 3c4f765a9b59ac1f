/*
 * Runs service codes typed on the instrument's touchscreen keypad. The constructor fills one
 * static table that maps each code string to a label, an access level and a handler delegate.
 * ShowDialog reads a code, finds the matching entry with ServiceCodeBase.Scan and runs it. Most
 * handlers open a viewer or debug form, or ask a Yes/No question and write the answer into a
 * Config flag. Others write device parameters and confirm them with a blocking sys-info write and
 * read-back. Every handler returns a DialogResult, and ShowDialog passes it back unchanged; Abort
 * comes from the exit code or from the debug monitor.
 */
using System;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using System.IO.Ports;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;
using Peldetix.Library.CTD;
using Peldetix.Library.CTD.Devices;
using Peldetix.Library.CE;
using Peldetix.Library.CE.Forms;
using Peldetix.Library.CE.Controls;
using Peldetix.Library.CE.Settings; 
using Peldetix.Library.CE.Misc;
using Peldetix.Library.CE.DeviceControl;

namespace Peldetix.Firmware.Capo
{
    using Peldetix.Firmware.Settings;
    using Peldetix.Firmware.BaseBoards;
    using Peldetix.Firmware.Res;
    using Peldetix.Firmware.Drivers.Prt;
    using Peldetix.Firmware.TR.Settings;
    using Peldetix.Firmware.Capo.DataAdapters;
    using Log = Peldetix.Library.CE.Log;

    /// <summary>
    /// Holds the code table and the handlers it points to; the table and the unlock flag are
    /// static, so all instances share them.
    /// </summary>
    public class ServiceCode
    {
        /// <summary>
        /// Liste aller Codes für diesen Typ
        /// </summary>
        private static ServiceCodeItem[] AllSC;

        /// <summary>
        /// Login in Status Folder ist erfolgt
        /// </summary>
        private static bool _sServiceModeUnlocked = false;

        /// <summary>
        /// The delegates in the table are bound to the instance that first ran this constructor.
        /// Handlers reach the device only through _dc, which calls Main.GetInstance().DC on every
        /// access, so that binding does not tie them to an older controller.
        /// </summary>
        public ServiceCode()
        {
            // The table is built only once per process; later instances skip this and reuse it.
            // GetHelpText reads AllSC too, so it depends on at least one ServiceCode having been
            // constructed first.
            if (AllSC == null)
            {
                // Each entry holds a code string, a label, a level (Superuser or Factory) and
                // either a dlgExec or a dlgExecP with a fixed argument array. One handler can
                // serve several codes through those arguments: 8800/8801 pass true/false to the
                // logging handler, and 2010 to 2012 pass the separator plus its prompt text. The
                // seven HV cable codes pass a length and an Rsx value through lambdas. The Rsx
                // value starts at 1.36 for 0 m and rises by 0.12 for every 5 m, reaching 2.08 at
                // 30 m. The codes differ in length, from "99" to six digits, and how they are
                // matched is left to ServiceCodeBase.Scan.
                AllSC = new ServiceCodeItem[]
                {
                    new ServiceCodeItem("99", "Help", SCLevel.Superuser, new dlgExec(Ex_ShowHelp)),
                    new ServiceCodeItem("0000", "Touch Calibrate", SCLevel.Superuser, new dlgExec(Ex_TouchCalibrate)),
                    new ServiceCodeItem("0001", "Show SysInfo", SCLevel.Superuser, new dlgExec(Ex_ShowSYSInfo)),
                    new ServiceCodeItem("0002", "Show Log File", SCLevel.Superuser, new dlgExec(Ex_ShowLogFile)),
                    new ServiceCodeItem("0003", "Show Message Queue", SCLevel.Superuser, new dlgExec(ExShowMessageQueue)),
                    new ServiceCodeItem("0004", "Show Parameter", SCLevel.Superuser, new dlgExec(Ex_ShowParameter)),
                    new ServiceCodeItem("0010", "Relais Test", SCLevel.Superuser, new dlgExecP(Ex_RelaisTest), new object[] { false }),
                    new ServiceCodeItem("0012", "Show Options", SCLevel.Superuser, new dlgExecP(DebugOption.ShowForm), new object[] { false }),
                    new ServiceCodeItem("122", "More FreqResolution", SCLevel.Factory, new dlgExec(Ex_MoreFreqReso)),
                    new ServiceCodeItem("123", "More Resolution", SCLevel.Factory, new dlgExec(Ex_MoreResolution)),
                    new ServiceCodeItem("124", "Extra Average", SCLevel.Superuser, new dlgExec(Ex_MoreAverage)),
                    new ServiceCodeItem("125", "Show Series Value", SCLevel.Superuser, new dlgExec(Ex_ShowSeriesValue)),
                    new ServiceCodeItem("126", "No Single Autostore", SCLevel.Superuser, new dlgExec(Ex_NoSingleAutoStore)),
                    new ServiceCodeItem("127", "Show Tanδ in %", SCLevel.Superuser, new dlgExec(Ex_ShowTandPercent)),
                    new ServiceCodeItem("0200", "Show Startup Warning", SCLevel.Superuser, new dlgExec(Ex_ShowStartupWarning)),
                    new ServiceCodeItem("1000", "Debug DIO", SCLevel.Superuser, new dlgExec(Ex_DebugDio)),
                    new ServiceCodeItem("1001", "Snap Screen to USB", SCLevel.Superuser, new dlgExec(Ex_SnapScreen)),
                    new ServiceCodeItem("1002", "Silent Beep", SCLevel.Factory, new dlgExec(() =>
                    {
                        // Only sets the flag on the current device controller and asks nothing, so
                        // it always reports OK.
                        _dc.SilentBeep = true;
                        return DialogResult.OK;
                    })),
                    new ServiceCodeItem("1003", "Autoadjust Testvoltage", SCLevel.Superuser, new dlgExec(Ex_CAPOVoltageAdjust)),
                    new ServiceCodeItem("1200", "Oil Correction Table", SCLevel.Superuser, new dlgExec(Ex_OilCorrectionTable)),
                    new ServiceCodeItem("1201", "Show Length Correction", SCLevel.Superuser, new dlgExec(Ex_ShowLengthCorrection)),
                    new ServiceCodeItem("1212", "Set Options", SCLevel.Factory, new dlgExecP(DebugOption.ShowForm), new object[] { true }),
                    new ServiceCodeItem("1213", "Set Cref", SCLevel.Factory, new dlgExecP(DebugCref.ShowForm), new object[] { true }),
                    new ServiceCodeItem("1214", "Calib", SCLevel.Factory, new dlgExec(DebugAdjustSelf.ShowForm)),
                    new ServiceCodeItem("1215", "Self Test", SCLevel.Factory, new dlgExec(DebugSelfTest.ShowForm)),
                    new ServiceCodeItem("1216", "IFR Edit", SCLevel.Factory, new dlgExecP(DebugAdjustIFR.ShowForm), new object[] { DebugAdjustIFR.eEditSelect.EditOnly }),
                    new ServiceCodeItem("1217", "IFR Adj X", SCLevel.Factory, new dlgExecP(DebugAdjustIFR.ShowForm), new object[] { DebugAdjustIFR.eEditSelect.AdjustX }),
                    new ServiceCodeItem("1218", "IFR Adj N", SCLevel.Factory, new dlgExecP(DebugAdjustIFR.ShowForm), new object[] { DebugAdjustIFR.eEditSelect.AdjustN }),
                    new ServiceCodeItem("1400", "HV Cable Lenght 0m", SCLevel.Factory, new dlgExec(() => Ex_CableLength(0f, 1.36f))),
                    new ServiceCodeItem("1405", "HV Cable Lenght 5m", SCLevel.Factory, new dlgExec(() => Ex_CableLength(5f, 1.48f))),
                    new ServiceCodeItem("1410", "HV Cable Lenght 10m", SCLevel.Superuser, new dlgExec(() => Ex_CableLength(10f, 1.6f))),
                    new ServiceCodeItem("1415", "HV Cable Lenght 15m", SCLevel.Factory, new dlgExec(() => Ex_CableLength(15f, 1.72f))),
                    new ServiceCodeItem("1420", "HV Cable Lenght 20m", SCLevel.Superuser, new dlgExec(() => Ex_CableLength(20f, 1.84f))),
                    new ServiceCodeItem("1425", "HV Cable Lenght 25m", SCLevel.Factory, new dlgExec(() => Ex_CableLength(25f, 1.96f))),
                    new ServiceCodeItem("1430", "HV Cable Lenght 30m", SCLevel.Superuser, new dlgExec(() => Ex_CableLength(30f, 2.08f))),
                    new ServiceCodeItem("1222", "Cxe0 Adjust", SCLevel.Superuser, new dlgExec(DebugAdjustC0e.ShowForm)),
                    new ServiceCodeItem("1234", "Serial Test", SCLevel.Superuser, new dlgExec(Ex_SerialTest)),
                    new ServiceCodeItem("2000", "ActiveSync", SCLevel.Superuser, new dlgExec(Ex_ActiveSyncOn)),
                    new ServiceCodeItem("2001", "Peldetix USB Driver", SCLevel.Superuser, new dlgExec(Ex_ActiveSyncOff)),
                    new ServiceCodeItem("2010", "CSV Separator ';'", SCLevel.Superuser, new dlgExecP(Ex_CSVSep), new object[] { ";", "CSV Separator ';'" }),
                    new ServiceCodeItem("2011", "CSV Separator ','", SCLevel.Superuser, new dlgExecP(Ex_CSVSep), new object[] { ",", "CSV Separator ','" }),
                    new ServiceCodeItem("2012", "CSV Separator '\\t'", SCLevel.Superuser, new dlgExecP(Ex_CSVSep), new object[] { "\t", "CSV Separator '\\t'" }),
                    new ServiceCodeItem("2107", "ACS Firmware", SCLevel.Factory, new dlgExecP(DebugACSFirmware.ShowForm), new object[] { false }),
                    new ServiceCodeItem("4711", "Exception 1", SCLevel.Superuser, new dlgExec(Ex_Exception1)),
                    new ServiceCodeItem("4712", "Exception 2", SCLevel.Superuser, new dlgExec(Ex_Exception2)),
                    new ServiceCodeItem("8800", "Log File On", SCLevel.Superuser, new dlgExecP(Ex_LoggingOnOff), new object[] { true }),
                    new ServiceCodeItem("8801", "Log File Off", SCLevel.Superuser, new dlgExecP(Ex_LoggingOnOff), new object[] { false }),
                    new ServiceCodeItem("8814", "Host<->Device", SCLevel.Superuser, new dlgExec(Ex_ComByPass1)),
                    new ServiceCodeItem("8815", "USB<->Device", SCLevel.Superuser, new dlgExec(Ex_ComByPass2)),
                    new ServiceCodeItem("8820", "Show Host Commands", SCLevel.Superuser, new dlgExec(Ex_ShowHostCmd)),
                    new ServiceCodeItem("8822", "Registry Dump", SCLevel.Factory, new dlgExec(Ex_RegDump)),
                    new ServiceCodeItem("8830", "GC Collect", SCLevel.Factory, new dlgExec(Ex_GCCollect)),
                    new ServiceCodeItem("8877", "Com Status", SCLevel.Superuser, new dlgExec(Ex_ComStatus)),
                    new ServiceCodeItem("8899", "Exit Firmware", SCLevel.Superuser, new dlgExec(Ex_ExitFirmware)),
                    new ServiceCodeItem("8888", "Write XML Test", SCLevel.Factory, new dlgExec(Ex_WriteXML)),
                    new ServiceCodeItem("9000", "ACS Test OnOff Cont", SCLevel.Factory, new dlgExecP(Ex_TestOnOff), new object[] { 0 }),
                    new ServiceCodeItem("9001", "ACS Test OnOff Single", SCLevel.Factory, new dlgExecP(Ex_TestOnOff), new object[] { 1 }),
                    new ServiceCodeItem("9999", "Code Spec1", SCLevel.Factory, new dlgExec(Ex_CODE_Spez1)),
                    new ServiceCodeItem("131199", "Login", SCLevel.Factory, new dlgExec(Ex_DebugLogin)),
                    new ServiceCodeItem("131188", "Delete Syslog", SCLevel.Factory, new dlgExec(Ex_SysLogDelete)),
                    new ServiceCodeItem("880015", "Export Config", SCLevel.Factory, new dlgExecP(Ex_ImportExportConfig), new object[] { false }),
                    new ServiceCodeItem("880016", "Import Config", SCLevel.Factory, new dlgExecP(Ex_ImportExportConfig), new object[] { true }),
                    new ServiceCodeItem("0088", "spec", SCLevel.Factory, new dlgExec(DebugVariables.ShowForm)),
                    new ServiceCodeItem("0089", "Com Ports", SCLevel.Factory, new dlgExec(Ex_ShowComX))
                };
            }
        }

        /// <summary>
        /// Same as the overload with false; ShowDialog(bool) never reads ForceNumericInput.
        /// </summary>
        public DialogResult ShowDialog()
        {
            return ShowDialog(false);
        }

        /// <summary>
        /// Returns the handler's own result when the code is known and DialogResult.No when it is
        /// not. Abort from a handler reaches the caller unchanged.
        /// </summary>
        public DialogResult ShowDialog(bool ForceNumericInput)
        {
            // The title comes from resources, while the keypad returns the typed digits as a
            // string; the code below then tests its Length.
            string Code = NumericKeyboard7.GetCode(MainRes.Setup_ServiceModeLoginTitle);
            // Once a login has succeeded, just confirming an empty entry reopens the debug monitor
            // without retyping the login code. Before that, an empty entry goes to Scan like any
            // other code.
            if ((Code.Length == 0) && _sServiceModeUnlocked)
                return Ex_DebugLogin();

            // Scan searches the shared table, and null means nothing matched.
            ServiceCodeItem Item = ServiceCodeBase.Scan(Code, AllSC);
            if (Item != null)
                return Item.Execute();

            // No tells the caller that no handler ran.
            return DialogResult.No;
        }

        /// <summary>
        /// Example for a specific code function
        /// </summary>
        /// <returns></returns>
        private DialogResult Ex_DebugLogin()
        {

            // nur freischalten, mit Eingabe des Codes automatisch
            _sServiceModeUnlocked = true;
            // The flag is set before the monitor opens, so the empty-entry shortcut works even if
            // the monitor closes with Abort. It stays set for the rest of the process, because
            // nothing in this class clears it.
            DebugMonitor DebugMon = new DebugMonitor(_dc);
            DebugMon.ShowDialog();
            // Abort from the monitor is passed back through ShowDialog; any other way of closing
            // counts as OK.
            if (DebugMon.DialogResult == DialogResult.Abort)
                return DialogResult.Abort;

            return DialogResult.OK;
        }

        /// <summary>
        /// Starten und Stoppen des Loggings auf den UseBKey
        /// </summary>
        /// <param name="objs"></param>
        /// <returns></returns>
        private DialogResult Ex_LoggingOnOff(params object[] objs)
        {
            // objs[0] must be a bool; the table passes true for 8800 and false for 8801.
            bool LoggingOn = (((bool)(objs[0])) == true);

            if (LoggingOn == true)
            {
                // The root is joined by plain string concatenation below, so it must already end
                // with a path separator.
                string UsbRoot = ActualBoard.GetBoard.PathUSBKey;

                // USB vorhanden
                string FileDirectory = UsbRoot + "PELDETIX\\LOGS\\";
                // Builds root + PELDETIX\LOGS\LOG_<serial>_<time>.txt, where the time has two
                // digits each for year, month, day, hour and minute. A new file name is made for
                // each minute the code is used. The serial comes from a cast of Equip to HWFW,
                // which throws InvalidCastException if the equipment is another type.
                string FileName = String.Format("{0}LOG_{1}_{2:yyMMddHHmm}.txt",
                    FileDirectory,
                    ((HWFW)_dc.Device.Equip).SN,
                    DateTime.Now);

                // Passes the file, its folder, the USB root and the sys-info text to the
                // controller, which does the actual logging.
                Main.GetInstance().DC.StartLogging(FileName, FileDirectory, UsbRoot, DebugMonitor.GetSysInfo);

                // The Replace puts a line break after LOGS\ so the long path fits into the message
                // box.
                MessageBox2.Show(
                    MainRes.Status_OK,
                    string.Format("Log set to {0}", FileName.Replace("LOGS\\", "LOGS\\\r\n")), MessageBoxButtons.OK);
            }

            else
            {
                // Stopping needs no path; the box below confirms it either way.
                Main.GetInstance().DC.StopLogging();

                MessageBox2.Show(
                    MainRes.Status_OK,
                    String.Format("Log turned Off"), MessageBoxButtons.OK);
            }
            return DialogResult.OK;
        }

        /// <summary>
        /// Starts the executable at a fixed path and blocks the UI thread until that process exits.
        /// </summary>
        private DialogResult Ex_FreeCell()
        {
            System.Diagnostics.Process p = new System.Diagnostics.Process();
            p.StartInfo.FileName = @"\windows\freecell.exe";
            p.Start();
            p.WaitForExit();
            return DialogResult.OK;
        }

        /// <summary>
        /// Lists the codes at Superuser level through the same StringViewer that the other info
        /// screens use; the viewer also gets the USB path and the printer callback.
        /// </summary>
        private DialogResult Ex_ShowHelp()
        {
            using (Form f = new StringViewer(
                    "Service Code Help",
                    GetHelpText(SCLevel.Superuser),
                    "Help.log",
                    "",
                    ActualBoard.GetBoard.PathUSBKey,
                    UniversalPrinter.GetInstance.PrintDiagnostics))
                f.ShowDialog();

            return DialogResult.OK;
        }


        /// <summary>
        /// Shows List of COM ports on device
        /// </summary>
        /// <returns></returns>
        private DialogResult Ex_ShowComX()
        {
            // The first line is a heading, then one port name per line; with no ports only the
            // heading is shown.
            StringBuilder SB = new StringBuilder();

            SB.AppendLine("List Com Ports");
            // GetPortNames returns the names the OS reports and makes no check that the ports can
            // be opened.
            foreach (string p in System.IO.Ports.SerialPort.GetPortNames())
            {
                SB.AppendLine(p);
            }

            using (Form f = new StringViewer(
                    "Service Code Help",
                    SB.ToString(),
                    "ComPorts.log",
                    "",
                    ActualBoard.GetBoard.PathUSBKey,
                    UniversalPrinter.GetInstance.PrintDiagnostics))
                f.ShowDialog();

            return DialogResult.OK;
        }

        /// <summary>
        /// Shows total managed memory before and after a forced full collection as before/after.
        /// Capture points 1 and 2 mark the start and end of the collection.
        /// </summary>
        private DialogResult Ex_GCCollect()
        {
            Zeitmessung z = new Zeitmessung();

            // false means the value is read without first waiting for a collection, so the first
            // number is the heap as it stands before Collect.
            long mem = System.GC.GetTotalMemory(false);
            z.Capture(1);
            System.GC.Collect();
            z.Capture(2);

            MessageBox1.Show(string.Format("Grösse GC: {0}/{1}",
                mem,
                System.GC.GetTotalMemory(false)));

            return DialogResult.OK;
        }

        /// <summary>
        /// The result is always OK; a failed calibration only shows a warning.
        /// </summary>
        private DialogResult Ex_TouchCalibrate()
        {
            // false from CalibrateTouchscreen shows the resource text for a failed calibration.
            if (WinCE.CalibrateTouchscreen() == false)
            {
                MessageBox1.Show(
                    MainRes.Debug_CalibrateTouchscreenFailedText,
                    MainRes.Debug_CalibrateTouchscreenFailedTitle,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning,
                    MessageBoxDefaultButton.Button1);
            }

            else
            {
                // After a successful calibration the device is suspended.
                WinCE.Suspend();
            }

            return DialogResult.OK;
        }

        /// <summary>
        /// The text comes from DebugMonitor.GetSysInfo, the same source the log file header gets in
        /// Ex_LoggingOnOff.
        /// </summary>
        private DialogResult Ex_ShowSYSInfo()
        {
            using (Form f = new StringViewer(
                    "System Info",
                     DebugMonitor.GetSysInfo,      // Response of all String Info
                    Peldetix.Library.CE.Forms.StringSaver.FileNameSysInfo,
                    Config.GetInstance.SerialNumber,          // uses this for COM Port Print
                    ActualBoard.GetBoard.PathUSBKey,
                    UniversalPrinter.GetInstance.PrintDiagnostics))
            {
                f.ShowDialog();
            }

            return DialogResult.OK;
        }

        /// <summary>
        /// The file name to save under comes from StringSaver, the same as the sys-info viewer
        /// uses.
        /// </summary>
        private DialogResult Ex_ShowLogFile()
        {
            using (Form f = new StringViewer("System Log File",
                                            Log.GetLogFile,      // Response of all String Info
                                            Peldetix.Library.CE.Forms.StringSaver.FileNameLogFile,
                                            Config.GetInstance.SerialNumber,          // uses this for COM Port Print
                                            ActualBoard.GetBoard.PathUSBKey,
                                            UniversalPrinter.GetInstance.PrintDiagnostics))
            {
                f.ShowDialog();
            }

            return DialogResult.OK;
        }

        /// <summary>
        /// The host driver supplies the command list as text; the viewer saves it as HostCmd.log.
        /// </summary>
        private DialogResult Ex_ShowHostCmd()
        {
            using (Form f = new StringViewer("Host Cmd List",
                                                Drivers.DrvHost.HostDrv.ListCommands(),      // Response of all String Info
                                                "HostCmd.log",
                                                Config.GetInstance.SerialNumber,          // uses this for COM Port Print
                                                ActualBoard.GetBoard.PathUSBKey,
                                                UniversalPrinter.GetInstance.PrintDiagnostics))
            {
                f.ShowDialog();
            }

            return DialogResult.OK;
        }

        /// <summary>
        /// Opens the digital I/O debug form modally and disposes it afterwards.
        /// </summary>
        private DialogResult Ex_DebugDio()
        {
            using (DebugDIO f = new DebugDIO())
            {
                f.ShowDialog();
            }

            return DialogResult.OK;
        }

        /// <summary>
        /// Each host port that exists gets one fixed test line. The info box is shown even if
        /// neither Host1 nor Host2 exists.
        /// </summary>
        private DialogResult Ex_SerialTest()
        {
            if (Drivers.DrvHost.HostDrv.Host1 != null)
            {
                Drivers.DrvHost.HostDrv.Host1.WriteLine(String.Format("Testmessage 1234567890", Drivers.DrvHost.HostDrv.Host1.PortHost.ComPort));
            }
            if (Drivers.DrvHost.HostDrv.Host2 != null)
            {
                Drivers.DrvHost.HostDrv.Host2.WriteLine(String.Format("Testmessage 1234567890", Drivers.DrvHost.HostDrv.Host2.PortHost.ComPort));
            }
            // The text says the message was sent, whatever the WriteLine calls did.
            MessageBox1.Show("Testmessage sent to serial Interface",
                                "Info",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Exclamation,
                                MessageBoxDefaultButton.Button1);
            return DialogResult.OK;
        }

        /// <summary>
        /// Does nothing else: ShowDialog hands Abort back to its caller.
        /// </summary>
        private DialogResult Ex_ExitFirmware()
        {
            return DialogResult.Abort;
        }

        /// <summary>
        /// This method is static, so it cannot use the instance property _dc and reads the
        /// controller through Main directly.
        /// </summary>
        public static DialogResult Ex_ComByPass1()
        {
            // Only a DeviceControlDev can be bridged; any other controller makes the code a silent
            // no-op that returns OK.
            DeviceControlDev dcd = Main.GetInstance().DC as DeviceControlDev;
            if (dcd == null) return DialogResult.OK;

            using (DebugComBypass2 f = new DebugComBypass2())
            {
                f.ShowDialog(dcd, Drivers.DrvHost.HostDrv.Host1);
            }

            return DialogResult.OK;
        }

        /// <summary>
        /// Same as Ex_ComByPass1 but bridges Host2, and as an instance method it gets the
        /// controller through _dc.
        /// </summary>
        private DialogResult Ex_ComByPass2()
        {
            DeviceControlDev dcd = _dc as DeviceControlDev;
            if (dcd == null) return DialogResult.OK;

            using (DebugComBypass2 f = new DebugComBypass2())
            {
                f.ShowDialog(dcd, Drivers.DrvHost.HostDrv.Host2);
            }

            return DialogResult.OK;
        }

        /// <summary>
        /// Example result with both hosts and only Host1 open: "COM1 Open" on one line and "COM2 "
        /// on the next. With neither host the message is empty.
        /// </summary>
        private DialogResult Ex_ComStatus()
        {
            string ShowD = string.Empty;
            // Only this line ends with a newline, so Host2's line follows it directly.
            if (Drivers.DrvHost.HostDrv.Host1 != null)
            ShowD += String.Format("COM{0} {1}{2}",
                Drivers.DrvHost.HostDrv.Host1.PortHost.ComPort,
                (Drivers.DrvHost.HostDrv.Host1.IsPortOpen() ? "Open" : ""),
                Environment.NewLine);

            // The closing text of the message has no newline.
            if (Drivers.DrvHost.HostDrv.Host2 != null)
            ShowD += String.Format("COM{0} {1}",
                Drivers.DrvHost.HostDrv.Host2.PortHost.ComPort,
                (Drivers.DrvHost.HostDrv.Host2.IsPortOpen() ? "Open" : ""));

            // Shows the text as a simple box titled Host Status.
            MessageBox1.Show(ShowD, "Host Status");
            return DialogResult.OK;
        }

        /// <summary>
        /// The setting is stored in Config and applied through DebugMonitor at once. Answering No
        /// keeps it without rebooting.
        /// </summary>
        private DialogResult Ex_ActiveSyncOff()
        {
            Config.GetInstance.ActiveSync = false;
            DebugMonitor.EnableActiveSync(false);
            if (MessageBox1.Show("Peldetix USB driver activated\r\nReboot System ?",
                    "Information",
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Exclamation,
                    MessageBoxDefaultButton.Button1) == DialogResult.Yes)
            {
                RebootForm.Reboot();
            }
            return DialogResult.OK;
        }

        /// <summary>
        /// The stored flag is negative (NoVoltageAdjust), so Yes clears it and No sets it. The
        /// preselected button follows the current state: if adjustment is off, No is the default.
        /// </summary>
        private DialogResult Ex_CAPOVoltageAdjust()
        {
            CfgBool NoVoltageAdjustState = Config.GetInstance.NoVoltageAdjust;

            DialogResult cDRSelect = MessageBox1.Show(
              "Autoadjust Testvoltage",
              "Information",
              MessageBoxButtons.YesNo,
              MessageBoxIcon.Exclamation,
              (NoVoltageAdjustState.Value) ? MessageBoxDefaultButton.Button2 : MessageBoxDefaultButton.Button1);
            // Only Yes or No can change the flag; any other result leaves it as it was.
            if (cDRSelect == DialogResult.Yes)
                NoVoltageAdjustState.Value = false;

            if (cDRSelect == DialogResult.No)
                NoVoltageAdjustState.Value = true;
            return DialogResult.OK;
        }

        /// <summary>
        /// Here the flag is positive, so Yes shows the correction. Yes is preselected when it is
        /// already shown.
        /// </summary>
        private DialogResult Ex_OilCorrectionTable()
        {
            CfgBool OilCorrectionState = Config.GetInstance.ShowOilCorrection;

            DialogResult cDRSelect = MessageBox1.Show(
              "Show Oil Temp Correction",
              "Oil Correction",
              MessageBoxButtons.YesNo,
              MessageBoxIcon.Exclamation,
              (OilCorrectionState.Value) ? MessageBoxDefaultButton.Button1 : MessageBoxDefaultButton.Button2);
            if (cDRSelect == DialogResult.Yes)
                OilCorrectionState.Value = true;

            if (cDRSelect == DialogResult.No)
                OilCorrectionState.Value = false;
            return DialogResult.OK;
        }

        /// <summary>
        /// Length is used only for the messages; Rsx is the value written to the device.
        /// </summary>
        private DialogResult Ex_CableLength(float Length, float Rsx)
        {           
            string LineText = string.Format("Set HV Cable lenght to {0:F0} m", Length);
            MessageBox1.Show(LineText, "HV Cable Length", MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1);

            // Rsx is first set in the in-memory equipment record, and the write below sends it to
            // the device.
            _dc.Device.Equip.Rsx = (float)Rsx;
            // Waits up to 1000 for the sys-info write. Any result other than Ok throws ExCept,
            // which nothing here catches, so it leaves ShowDialog.
            if (DeviceControlDev.GetInstance().exeWriteSysInfo.GOandWAIT(1000)
                != ExecAsync.eResp.Ok)
                throw new ExCept("Could not Set Rsx");
            // Reads the sys info back after the write; the result of this read is not checked.
            DeviceControlDev.GetInstance().exeReadSysInfo.GOandWAIT(1000);
            MessageBox.Show(String.Format("Cable Length set to {0:F0}m", Length));

            return DialogResult.OK;
        }

        /// <summary>
        /// Same pattern as the oil correction toggle: Yes shows the length correction, and Yes is
        /// preselected when it is already shown.
        /// </summary>
        private DialogResult Ex_ShowLengthCorrection()
        {
            CfgBool ShowLengthCorrection = Config.GetInstance.ShowLengthCorrection;

            DialogResult cDRSelect = MessageBox1.Show(
              "Show Length Correction",
              "Length Correction",
              MessageBoxButtons.YesNo,
              MessageBoxIcon.Exclamation,
              (ShowLengthCorrection.Value) ? MessageBoxDefaultButton.Button1 : MessageBoxDefaultButton.Button2);
            if (cDRSelect == DialogResult.Yes)
                ShowLengthCorrection.Value = true;

            if (cDRSelect == DialogResult.No)
                ShowLengthCorrection.Value = false;
            return DialogResult.OK;
        }

        /// <summary>
        /// Mirrors Ex_ActiveSyncOff with true; the reboot prompt is the same.
        /// </summary>
        private DialogResult Ex_ActiveSyncOn()
        {
            Config.GetInstance.ActiveSync = true;
            DebugMonitor.EnableActiveSync(true);
            if (MessageBox1.Show("ActiveSync activated\r\nReboot System ?",
                    "Information",
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Exclamation,
                    MessageBoxDefaultButton.Button1) == DialogResult.Yes)
            {
                RebootForm.Reboot();
            }
            return DialogResult.OK;
        }

        /// <summary>
        /// Anything other than Yes, including closing the box, turns the flag off. Yes is
        /// preselected whatever the current value.
        /// </summary>
        private DialogResult Ex_MoreResolution()
        {   
                _dc.Device.CapoDevice.MoreResolution = (MessageBox1.Show(
                    "Increase Resolution\r\n",
                    "Increased Resolution",
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Exclamation,
                    MessageBoxDefaultButton.Button1) == DialogResult.Yes) ? true : false;

            return DialogResult.OK; 
        }

        /// <summary>
        /// Same as Ex_MoreResolution but for frequency resolution.
        /// </summary>
        private DialogResult Ex_MoreFreqReso()
        {
            _dc.Device.CapoDevice.MoreFreqResolution = (MessageBox1.Show(
                    "Increase Freq Resolution\r\n",
                    "Increased Resolution",
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Exclamation,
                    MessageBoxDefaultButton.Button1) == DialogResult.Yes) ? true : false;

            return DialogResult.OK;
        }

        /// <summary>
        /// Stores the answer as a number: Yes gives 1 and anything else gives 0.
        /// </summary>
        private DialogResult Ex_MoreAverage()
        {
            DialogResult cDR = MessageBox1.Show(
                    "Increase Averagetime\r\n",
                    "Increased Averagetime",
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Exclamation,
                    MessageBoxDefaultButton.Button1);

            // ExtraAverageTime holds an integer, so 1 and 0 stand in for on and off.
            Config.GetInstance.ExtraAverageTime.Value = cDR == System.Windows.Forms.DialogResult.Yes ? 1 : 0;

            return DialogResult.OK;
        }

        /// <summary>
        /// Yes stores true and any other answer stores false. The preselected button shows the
        /// current setting.
        /// </summary>
        private System.Windows.Forms.DialogResult Ex_ShowTandPercent()
        {
            System.Windows.Forms.DialogResult cDRSelect2 = MessageBox1.Show(
              "Show tanδ in %\r\n",
              "Display Option",
              MessageBoxButtons.YesNo,
              MessageBoxIcon.Exclamation,
              (Config.GetInstance.ShowTand_Percent.Value ? MessageBoxDefaultButton.Button1 : MessageBoxDefaultButton.Button2));

            Config.GetInstance.ShowTand_Percent.Value = (cDRSelect2 == System.Windows.Forms.DialogResult.Yes ? true : false);
            return DialogResult.OK;
        }

        /// <summary>
        /// Yes is always preselected, and any answer other than Yes stores false.
        /// </summary>
        private DialogResult Ex_ShowSeriesValue()
        {
            DialogResult cDR = MessageBox1.Show(
                    "Show Series Value\r\n",
                    "Show Cs,Ls,Rs",
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Exclamation,
                    MessageBoxDefaultButton.Button1);

            Config.GetInstance.ShowSeriesValue.Value = cDR == System.Windows.Forms.DialogResult.Yes;

            return DialogResult.OK;
        }

        /// <summary>
        /// The question asks about autostore, but the stored flag is its opposite
        /// (NoSingleAutoStore). When the flag is false, Yes is preselected.
        /// </summary>
        private DialogResult Ex_NoSingleAutoStore()
        {
            DialogResult cDR = MessageBox1.Show(
                    "Autostore after Single Measurement\r\n",
                    "Single Autostore",
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Exclamation,
                    Config.GetInstance.NoSingleAutoStore.Value == false ? MessageBoxDefaultButton.Button1 : MessageBoxDefaultButton.Button2);

            // Only No sets the flag to true, so any other result turns single autostore back on.
            Config.GetInstance.NoSingleAutoStore.Value = cDR == System.Windows.Forms.DialogResult.No;

            return DialogResult.OK;
        }

        /// <summary>
        /// Resets the CPU_FP CPU first and then CPU_FA, one after the other, with no wait between
        /// them.
        /// </summary>
        private DialogResult Ex_CODE_Spez1()
        {
            DeviceControlDev.GetInstance().PSOCReset_CPU(DeviceControlDev.eCAPOCPU.CPU_FP);
            DeviceControlDev.GetInstance().PSOCReset_CPU(DeviceControlDev.eCAPOCPU.CPU_FA);

            return DialogResult.OK;
        }

        #region Test-Codes
        // Im localen Firmware eine Exception erzeugen, um zu sehen, ob die BlueScreen unterbunden wird und was für uns raus kommt.
        private DialogResult Ex_Exception1()
        {
            // The exception is not caught here, so it passes out through ShowDialog to whatever
            // handler sits above.
            throw new UserException("Test Exception");
        }

        /// <summary>
        /// Unlike Ex_Exception1, the exception is caught at once and passed to ExceptionHandler as
        /// message and stack trace, and the code then returns OK.
        /// </summary>
        private DialogResult Ex_Exception2()
        {
            try
            {
                throw new UserException("Test Exception");
            }
            catch (Exception Ex)
            {
                // Shows Blue Screen
                ExceptionHandler.ShowException(Ex.Message,Ex.StackTrace);
            }

            return DialogResult.OK;
        }
        #endregion
        /// <summary>
        /// param[0] is the separator and param[1] the prompt text. Static, because it uses no
        /// instance state.
        /// </summary>
        private static DialogResult Ex_CSVSep(params object[] param)
        {
            string SepUsed = (string)param[0];
            if (MessageBox.Show((string)param[1],
                    MainRes.Status_PleaseConfirm,
                    MessageBoxButtons.OKCancel,
                    MessageBoxIcon.Exclamation,
                    MessageBoxDefaultButton.Button1) == DialogResult.OK)
            {
                // Only OK stores the separator; Cancel leaves the current one.
                Config.GetInstance.CSVSep.Value = SepUsed;
            }

            return DialogResult.OK;
        }

        /// <summary>
        /// Yes turns the power-on warning on and No turns it off. When the warning is already on,
        /// No is preselected.
        /// </summary>
        private DialogResult Ex_ShowStartupWarning()
        {
            Config cfg = Config.GetInstance;
            DialogResult cDRSelect = MessageBox1.Show(
              "Show Warning at Power On",
              "Warning",
              MessageBoxButtons.YesNo,
              MessageBoxIcon.Question,
              (cfg.ShowStartupWarning.Value) ? MessageBoxDefaultButton.Button2 : MessageBoxDefaultButton.Button1);
            switch (cDRSelect)
            {
                case DialogResult.Yes:
                    cfg.ShowStartupWarning.Value = true;
                    break;
                case DialogResult.No:
                    cfg.ShowStartupWarning.Value = false;
                    break;
            }
            return DialogResult.OK;
        }

        /// <summary>
        /// SnapScreen is numeric: Yes stores 1 and No stores 0. When it is non-zero, No is
        /// preselected.
        /// </summary>
        private DialogResult Ex_SnapScreen()
        {
            Config cfg = Config.GetInstance;
            DialogResult cDRSelect = MessageBox1.Show(
              "Trigger Switches makes a screenshot to USB",
              "Screenshot",
              MessageBoxButtons.YesNo,
              MessageBoxIcon.Question,
              (cfg.SnapScreen.Value != 0) ? MessageBoxDefaultButton.Button2 : MessageBoxDefaultButton.Button1);
            switch (cDRSelect)
            {
                case DialogResult.Yes:
                    cfg.SnapScreen.Value = 1;
                    break;
                case DialogResult.No:
                    cfg.SnapScreen.Value = 0;
                    break;
            }
            return DialogResult.OK;
        }

        /// <summary>
        /// objs[0] must be an int; the table passes 0 for 9000 and 1 for 9001. The first
        /// constructor argument is null.
        /// </summary>
        private DialogResult Ex_TestOnOff(params object[] objs)
        {
            using (DebugTestOnOff f = new DebugTestOnOff
                (
                null,
                (int)objs[0]
                )
                )
                f.ShowDialog();
            return DialogResult.OK;
        }

        /// <summary>
        /// Writes to a fixed "\USB HD" folder, not ActualBoard.GetBoard.PathUSBKey. An exception
        /// here is not caught and leaves ShowDialog.
        /// </summary>
        private DialogResult Ex_WriteXML()
        {
            DataAdapterMeasurement DAM = DataAdapterMeasurement.GetInstance;
            DAM._structure.WriteXmlSchema(@"\USB HD\schema.xml");
            // XmlWriteMode.WriteSchema puts the schema inline, so daten.xml also stands on its own
            // besides schema.xml.
            DAM._structure.WriteXml(@"\USB HD\daten.xml", System.Data.XmlWriteMode.WriteSchema);
            return DialogResult.OK;
        }

        /// <summary>
        /// objs[0] is the bool XAckTest; code 0010 passes false. The form starts in Interactive
        /// mode.
        /// </summary>
        private DialogResult Ex_RelaisTest(params object[] objs)
        {
            bool XAckTest = (bool)objs[0];

            using (DebugRelaisTest f = new DebugRelaisTest(DebugRelaisTest.eTestAutoStart.Interactive, XAckTest, null, -1))
                f.ShowDialog();

            return DialogResult.OK;
        }

        /// <summary>
        /// Config writes its parameter list into the builder, and the viewer shows that text.
        /// </summary>
        private DialogResult Ex_ShowParameter()
        {
            StringBuilder sb = new StringBuilder();
            Config.GetInstance.ListParameter(sb);

            using (Form f = new StringViewer(
                    "System Parameter",
                    sb.ToString(),
                    Peldetix.Library.CE.Forms.StringSaver.FileParameterInfo,
                   Config.GetInstance.SerialNumber,          // uses this for COM Port Print
                    ActualBoard.GetBoard.PathUSBKey,
                    UniversalPrinter.GetInstance.PrintDiagnostics))
            {
                f.ShowDialog();
            }

            return DialogResult.OK;
        }

        /// <summary>
        /// No is preselected, so just confirming the box leaves the log in place.
        /// </summary>
        private DialogResult Ex_SysLogDelete()
        {
            DialogResult cDRSelect = MessageBox1.Show(
              "Delete Syslog File ?",
              "SysLog File",
              MessageBoxButtons.YesNo,
              MessageBoxIcon.Question,
              MessageBoxDefaultButton.Button2);

            switch (cDRSelect)
            {
                case DialogResult.Yes:
                    // Any exception from the delete is swallowed, and the user gets no feedback
                    // either way.
                    try
                    {
                        Log.DeleteLogFile(true);
                    }
                    catch
                    {
                    }
                    break;
                case DialogResult.No:
                    break;
            }
            return DialogResult.OK;
        }

        /// <summary>
        /// Walks the tree depth first from k\SubKey and writes one line per value in the form
        /// root;path;name;value;kind. Sub keys are visited after the values of the current key.
        /// </summary>
        private void ScanRegistry(StreamWriter sw, Microsoft.Win32.RegistryKey k, string SubKey)
        {
            // The whole path is opened again from the root on each level, and SubKey is empty for
            // the root itself.
            Microsoft.Win32.RegistryKey cRoot = k.OpenSubKey(SubKey);
            foreach (string cKey in cRoot.GetValueNames())
            {
                string value = "";

                Microsoft.Win32.RegistryValueKind ValKind = cRoot.GetValueKind(cKey);
                // Each kind of value is turned into text in its own way: String is quoted,
                // ExpandString is written raw, and the rest goes through Format.
                switch (ValKind)
                {
                    case Microsoft.Win32.RegistryValueKind.Binary:
                        byte[] b = (byte[])cRoot.GetValue(cKey, new byte[] { });
                        foreach (byte bb in b)
                        {
                            // Each byte is formatted as two upper-case hex digits followed by a
                            // space.
                            value = value + (value = String.Format("{0:X02} ", bb));
                        }
                        break;
                    case Microsoft.Win32.RegistryValueKind.ExpandString:
                        value = String.Format("{0}", cRoot.GetValue(cKey));
                        break;
                    case Microsoft.Win32.RegistryValueKind.String:
                        // The quotes show where a string value begins and ends inside the
                        // semicolon-separated line.
                        value = String.Format("\"{0}\"", cRoot.GetValue(cKey));
                        break;
                    case Microsoft.Win32.RegistryValueKind.MultiString:
                        string[] vl = (string[])cRoot.GetValue(cKey, new string[] { ""} );

                        foreach (string v in vl)
                        { value = value + (value = String.Format("\"{0}\" ", v)); }
                        break;
                    default:
                        value = String.Format("{0}", cRoot.GetValue(cKey));
                        break;
                }

                sw.WriteLine(String.Format("{0};{1};{2};{3};{4}", k.Name, SubKey, cKey, value, ValKind));
            }

            foreach (string cKey in cRoot.GetSubKeyNames())
            {
                // Example: at the root SubKey is "" and a child "Drivers" becomes "Drivers"; one
                // level down its child "USB" becomes "Drivers\USB".
                ScanRegistry(sw, k, (SubKey.Length == 0) ? cKey : SubKey + "\\" + cKey);
            }
        }

        /// <summary>
        /// Any exception, whether from opening the file or from the registry walk, ends with the
        /// same USB message; the using block still closes the file.
        /// </summary>
        private DialogResult Ex_RegDump()
        {
            try
            {
                // The file name joins the numeric serial with a time stamp of the form yyMMdd
                // HHmm.
                string cFile = String.Format("Reg {0} {1}.csv", Config.GetInstance.iSerialNumber, DateTime.Now.ToString("yyMMdd HHmm"));
                using (StreamWriter sw = new StreamWriter(Path.Combine(ActualBoard.GetBoard.PathUSBKey, cFile)))
                {
                    // Current user, local machine and users are written one after the other into
                    // one file.
                    ScanRegistry(sw, Microsoft.Win32.Registry.CurrentUser, "");
                    ScanRegistry(sw, Microsoft.Win32.Registry.LocalMachine, "");
                    ScanRegistry(sw, Microsoft.Win32.Registry.Users, "");
                }
            }
            catch
            {
                // The message is the same whatever the cause of the exception.
                MessageBox.Show("Could not write to USB key");
            }

            return DialogResult.OK;
        }

        /// <summary>
        /// objs[0] is true for import (880016) and false for export (880015). The file name takes
        /// the serial number the user enters, so a config can come from or go to another device.
        /// </summary>
        private DialogResult Ex_ImportExportConfig(params object[] objs)
        {
            bool Import = (bool)(objs[0]);
            string ActCmd = (Import) ? "Import" : "Export";

            // The current serial is offered as the default; the answer is used as text without
            // checks.
            string ReqString = SIP.InputNumeric(
                ActCmd + ": Enter S/N",
                Config.GetInstance.iSerialNumber.ToString());
            // Example: entering 1234 gives CfgCAPO_1234.cfg in the USB root.
            string cFileName = Path.Combine(ActualBoard.GetBoard.PathUSBKey, String.Format("CfgCAPO_{0}.cfg", ReqString));

            Peldetix.Library.CTD.Devices.CapoHostXfer chostx = new Peldetix.Library.CTD.Devices.CapoHostXfer(Main.GetInstance().DC.Device);

            try
            {
                if (Import)
                {
                    // This local is named Log and hides the Log alias inside this block, which is
                    // why the calls below spell out Peldetix.Library.CE.Log.
                    StringBuilder Log = new StringBuilder();
                    StringBuilder error = new StringBuilder();

                    Peldetix.Library.CE.Log.WriteLogFile("Import Configuration ");
                    Peldetix.Library.CE.Log.WriteLogFile("File: " + cFileName);
                    Peldetix.Library.CE.Log.WriteLogFileTimeStamp();

                    // Import fills the log and error builders instead of throwing on bad lines; a
                    // non-empty error builder marks failure.
                    chostx.Import(cFileName, Log, error);
                    Peldetix.Library.CE.Log.WriteLogFile(Log.ToString());
                    // When there are line errors nothing is applied: Set and the EEPROM write are
                    // skipped, and the errors are shown and logged.
                    if (error.Length > 0)
                    {
                        Peldetix.Library.CE.Forms.MessageBox2.Show("Error",
                            "Could not import line " + error.ToString(),
                            MessageBoxButtons.OK);
                        Peldetix.Library.CE.Log.WriteLogFile(error.ToString());
                    }
                    else
                    {
                        // Set comes before the write, so that the write sends the values just
                        // imported.
                        chostx.Set();

                        // save to EEPROM
                        if (DeviceControlDev.GetInstance().exeWriteSysInfo.GOandWAIT(1000)
                         != ExecAsync.eResp.Ok)
                            throw new ExCept("Could not Import");

                    }
                }
                else
                {
                    StringBuilder sb = new StringBuilder();
                    // Export only fills a builder; the file is written in one step below and
                    // replaces any file of the same name.
                    chostx.Export(sb);

                    // StreamWriter creates the file or overwrites it.
                    using (StreamWriter sw = new StreamWriter(cFileName))
                    {
                        sw.Write(sb.ToString());
                    }
                }
                // Reached after either branch unless something threw, including the import branch
                // that reported line errors.
                Peldetix.Library.CE.Forms.MessageBox2.Show("Successful",
                    string.Format("{0} File: \r\n{1}", ActCmd, cFileName),
                    MessageBoxButtons.OK);
            }
            catch
            {
                // Catches any failure, including the ExCept from the EEPROM write, and shows the
                // command and file name.
                Peldetix.Library.CE.Forms.MessageBox2.Show("Error",
                    string.Format("Could not {0} Configuration\r\nFile: {1}", ActCmd, cFileName),
                    MessageBoxButtons.OK);
            }
            return DialogResult.OK;
        }

        /// <summary>
        /// The form comes from GetInstance rather than being created here, so it is not disposed
        /// here.
        /// </summary>
        private DialogResult ExShowMessageQueue()
        {
            DebugMessages2 MessageDlg = DebugMessages2.GetInstance;
            MessageDlg.ShowDialog();
            return DialogResult.OK;
        }

        #region implementation Helper
        /// <summary>
        /// Forwards the shared table and level to ServiceCodeBase.GetInfo, which builds the text.
        /// </summary>
        public static string GetHelpText(SCLevel FullInfo)
        {
            return ServiceCodeBase.GetInfo(AllSC, FullInfo);
        }

        /// <summary>
        /// Same as the first overload, with the All flag passed on to GetInfo.
        /// </summary>
        public static string GetHelpText(SCLevel FullInfo, bool All)
        {
            return ServiceCodeBase.GetInfo(AllSC, FullInfo, All);
        }

        /// <summary>
        /// Shortname
        /// </summary>
        private IDeviceControl _dc { get { return Main.GetInstance().DC; } }
        #endregion
    }
}
