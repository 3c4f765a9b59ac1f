/*
 * Maps codes typed on a numeric keypad to handler methods that open diagnostic dialogs, change
 * stored configuration, send commands to the main board, or write dumps to the USB key. The
 * constructor fills one static table of ServiceCodeItem entries, and every instance shares it.
 * Each entry pairs a code string, a label, an access level and a delegate, sometimes with fixed
 * arguments that let one handler serve several codes. ShowDialog reads a code, finds its entry
 * through ServiceCodeBase.Scan and returns whatever that entry's Execute returns. After the debug
 * login has run once, an empty code reopens the debug monitor directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;


using Peldetix.Library.CE;
using Peldetix.Library.CE.Forms;
using Peldetix.Library.CE.Controls;
using Peldetix.Library.CE.Misc;
using Peldetix.Library.CT1;
using Peldetix.Library.CT1.Controller;
using Peldetix.Library.CT1.Serial;
using Peldetix.Library.CT1.MeasurementWinding;
using Peldetix.Library.CE.DeviceControl;
using Peldetix.Library.CE.Settings;
using Peldetix.DataAdapter;

using ServiceCodeBase = Peldetix.Library.CE.Settings.ServiceCodeBase;
using ServiceCodeItem = Peldetix.Library.CE.Settings.ServiceCodeItem;
using SCLevel = Peldetix.Library.CE.Settings.SCLevel;
using Log = Peldetix.Library.CE.Log;

using SettingsTR = Peldetix.Firmware.TR.Settings;

using Peldetix.Firmware.BaseBoards;
using Peldetix.Firmware.CT1.Drivers;
using Peldetix.Firmware.CT1.Drivers.DrvHost;
using Peldetix.Firmware.CT1.Res;

using Peldetix.Firmware.CT1.Measurement;

namespace Peldetix.Firmware.CT1
	{
		public class ServiceCode : SerialParserDriver
		{
            /// <summary>
            /// Device control taken from Main when the object is built; the login, logging and
            /// second bypass handlers read it.
            /// </summary>
            private IDeviceControl _dc;

            public ServiceCode()
            {
                _dc = Main.GetInstance().DC;
                // The table is built only when it is still null, so the first instance builds it.
                // The delegates for instance methods are bound to that first instance, so later
                // instances run their handlers on the first object and its _dc.
                if (AllSC == null)
                {
                    // Several codes share one handler and differ only in the fixed argument array,
                    // for example 0010/0011 for showall, 0012/1212 for read-only or writable
                    // options, and 0500–0502 for the standard. Entries built with dlgExecP but no
                    // array pass no arguments, and their handlers never read them. Codes 0015 and
                    // 9997 both reach Ex_MainReset, which ignores its argument.
                    AllSC = new ServiceCodeItem[]
                {
	                    new ServiceCodeItem("99", "Help",    SCLevel.Base, new dlgExecP(Ex_ShowString),    new object[] { eViewString.Help }),

	                    new ServiceCodeItem("0000", "Touch Calibrate", SCLevel.Base, new dlgExec(Ex_TouchCalibrate)),
	                    new ServiceCodeItem("0001", "Show SysInfo",   SCLevel.Base, new dlgExecP(Ex_ShowString), new object[] { eViewString.SystemInfo }),
	                    new ServiceCodeItem("0002", "Show Log File",   SCLevel.Base, new dlgExecP(Ex_ShowString), new object[] { eViewString.SystemLogFile }),

                        new ServiceCodeItem("0004", "Show Parameter", SCLevel.Base, new dlgExecP(Ex_ShowString), new object[] { eViewString.ShowParameter}),
	                    new ServiceCodeItem("0010", "Relais Test", SCLevel.Base, new dlgExecP(Ex_RelaisTest), new object[] { false }),
	                    new ServiceCodeItem("0011", "Relais Test Showall", SCLevel.Base, new dlgExecP(Ex_RelaisTest), new object[] { true }),
	                    new ServiceCodeItem("0012", "Show Options", SCLevel.Base, new dlgExecP(Ex_ShowOptions), new object[] { false }),
	                    new ServiceCodeItem("0013", "Safety Settings", SCLevel.Base, new dlgExecP(Ex_ShowSafety), new object[] {    }),

                        new ServiceCodeItem("0014", "Relais Test",     SCLevel.Base, new dlgExecP(Ex_RelaisTest2)),
                        new ServiceCodeItem("0015", "Mainboard Reset", SCLevel.Base, new dlgExecP(Ex_MainReset), new object[]{false}),

                        new ServiceCodeItem("0100","Exci Graph Zoom",       SCLevel.Base,new dlgExec(Ex_ZoomGraph)),
                        new ServiceCodeItem("0101","TR as default",       SCLevel.Base,new dlgExec(Ex_TR_as_default)),
                        new ServiceCodeItem("0500","Standard IEC",      SCLevel.Base,new dlgExecP(Ex_Standard),new object[]{"0"}),
                        new ServiceCodeItem("0501","Standard ANSI",     SCLevel.Base,new dlgExecP(Ex_Standard),new object[]{"1"}),
                        new ServiceCodeItem("0502","Standard AUS",      SCLevel.Base,new dlgExecP(Ex_Standard),new object[]{"2"}),
                        new ServiceCodeItem("1000", "Debug DIO",SCLevel.Base, new dlgExec(Ex_DebugDio) ),
                        new ServiceCodeItem("1001", "Snap Screen to USB", SCLevel.Base, new dlgExec(Ex_SnapScreen) ),
                        new ServiceCodeItem("1002", "LL Relais Test",SCLevel.Base, new dlgExec(Ex_DebugRelais) ),

                        new ServiceCodeItem("1212", "Set Options", SCLevel.System, new dlgExecP(Ex_ShowOptions), new object[] { true }),
	                    new ServiceCodeItem("1213", "Corrections",  SCLevel.System, new dlgExec(Ex_DebugCalib)),
	                    new ServiceCodeItem("1234", "Serial Test", SCLevel.Base, new dlgExec(Ex_SerialTest)),

                        new ServiceCodeItem("2000", "ActiveSync", SCLevel.Base, new dlgExec(Ex_ActiveSyncOn)),
	                    new ServiceCodeItem("2001", "Peldetix USB Driver", SCLevel.Base, new dlgExec(Ex_ActiveSyncOff)),

                        new ServiceCodeItem("4711", "Exception 1", SCLevel.Base, new dlgExec(Ex_Exception1)),
	                    new ServiceCodeItem("4712", "Exception 2", SCLevel.Base, new dlgExec(Ex_Exception2)),

                        new ServiceCodeItem("8800", "Log File On",    SCLevel.Base,new dlgExecP(Ex_LoggingOnOff), new object [] {true}),
	                    new ServiceCodeItem("8801", "Log File Off",    SCLevel.Base,new dlgExecP(Ex_LoggingOnOff), new object[] {false}),

	                    new ServiceCodeItem("8814", "Host<->Device", SCLevel.Base, new dlgExec(Ex_ComByPass1)),
	                    new ServiceCodeItem("8815", "USB<->Device", SCLevel.Base, new dlgExec(Ex_ComByPass2)),
	                    new ServiceCodeItem("8820", "Show Host Commands", SCLevel.Base, new dlgExecP(Ex_ShowString), new object[] { eViewString.HostCmdList }),
                        new ServiceCodeItem("8822", "Registry Dump", SCLevel.System, new dlgExec(Ex_RegDump)),
                        new ServiceCodeItem("8830", "GC Collect", SCLevel.System, new dlgExec(Ex_GCCollect)),
	                    new ServiceCodeItem("8899", "Exit Firmware", SCLevel.Base, new dlgExec(Ex_ExitFirmware)),

                        new ServiceCodeItem("9999", "Calibration", SCLevel.Base,new dlgExecP(Ex_MainCalib)),
                        new ServiceCodeItem("9997", "Reset Main Board", SCLevel.System, new dlgExecP(Ex_MainReset)),
                        new ServiceCodeItem("131199", "Login", SCLevel.System, new dlgExec(Ex_DebugLogin)),
                        new ServiceCodeItem("131188", "Delete Syslog", SCLevel.System, new dlgExec(Ex_SysLogDelete)),
                        new ServiceCodeItem("880015", "Export Analog Config", SCLevel.System, new dlgExecP(Ex_ImportExportConfig), new object[]{false} ),
                        new ServiceCodeItem("880016", "Import Analog Config", SCLevel.System, new dlgExecP(Ex_ImportExportConfig), new object[]{true} ),

                        new ServiceCodeItem("0089", "Com Ports", SCLevel.System,  new dlgExecP(Ex_ShowString), new object[]{eViewString.ListComPorts}),

                };
                }
            }

            /// <summary>
            /// Shows the text in a modal StringViewer together with the device serial number, the
            /// USB key path and the printer's diagnostic print method. The using block disposes the
            /// form once the dialog closes.
            /// </summary>
            private void ViewString(string Caption, string Text, string LogFile)
            {
                using (Form sv = new StringViewer(
                                Caption, Text, LogFile, Config.GetInstance.SerialNumber,
                                ActualBoard.GetBoard.PathUSBKey,
                                Firmware.Drivers.Prt.UniversalPrinter.GetInstance.PrintDiagnostics
                                ))
                {
                    sv.ShowDialog();
                }
            }



            /// <summary>
            /// Selects the text that Ex_ShowString displays. The table passes one of these as the
            /// fixed first argument.
            /// </summary>
            private enum eViewString { Help, SystemLogFile, SystemInfo, HostCmdList, ShowParameter, ListComPorts };

            /// <summary>
            /// para[0] must be an eViewString. An empty array throws IndexOutOfRange and any other
            /// type throws InvalidCast. Every case, including the empty default, returns OK.
            /// </summary>
            private DialogResult Ex_ShowString(params object[] para)
            {
                StringBuilder sb = new StringBuilder();

                eViewString stype = (eViewString)para[0];
                switch (stype)
                {
                    // Help text is generated from the code table at SCLevel.Base.
                    case eViewString.Help: ViewString("Service Code Help", GetHelpText(SCLevel.Base), "Help.log"); break;
                    case eViewString.SystemLogFile:
                        ViewString("System Log File", Log.GetLogFile, StringSaver.FileNameLogFile); break;
                    case eViewString.SystemInfo:
                        ViewString("System Info", DebugMonitor.GetSysInfo, StringSaver.FileNameSysInfo); break;
                    case eViewString.HostCmdList:
                        ViewString("Host Cmd List", HostDrv.ListCommands(), "HostCmd.log"); break;
                    // ListParameter writes into the shared builder, which is then shown and
                    // offered under the parameter info file name.
                    case eViewString.ShowParameter:
                        Config.GetInstance.ListParameter(sb);
                        ViewString("System Parameter", sb.ToString(), StringSaver.FileParameterInfo);
                        break;
                    case eViewString.ListComPorts:
                        sb.AppendLine("List Com Ports");
                        // If the system reports no ports, the viewer shows only the heading line.
                        string[] Ports = System.IO.Ports.SerialPort.GetPortNames();
                        foreach (string s in Ports) sb.AppendLine(s);
                        ViewString("List Com Ports", sb.ToString(), "ComPorts.log");
                        break;
                    default:
                        break;
                }
                return DialogResult.OK;
            }

            /// <summary>
            /// The unlock flag is set before the monitor opens, so it stays set however the monitor
            /// closes. From then on ShowDialog sends an empty code straight here.
            /// </summary>
            private DialogResult Ex_DebugLogin()
            {
                _sServiceModeUnlocked = true;
                DebugMonitor frm = new DebugMonitor(_dc);
                frm.ShowDialog();
                // Only Abort from the monitor is passed through; any other result becomes OK.
                if (frm.DialogResult == DialogResult.Abort)
                    return DialogResult.Abort;
                return DialogResult.OK;
            }

            /// <summary>
            /// objs[0] is true to start logging to a file and false to stop it.
            /// </summary>
            private DialogResult Ex_LoggingOnOff(params object[] objs)
            {
                {
                    bool Onoff = (bool)objs[0];
                    if (Onoff)
                    {
                        string PathLog = ActualBoard.GetBoard.PathUSBKey;
                        // The USB path is joined by plain concatenation, so it must already end
                        // with a backslash for the LOGS folder to land under it.
                        string Fullpath = PathLog + @"PELDETIX\LOGS\";
                        // Produces <usb>PELDETIX\LOGS\LOG_<serial>_<ten-digit yyMMddHHmm
                        // stamp>.txt. For serial 1234 the name starts with LOG_1234_. The cast
                        // throws if the device's Equip object is not an HWFW.
                        string filename = string.Format("{0}LOG_{1}_{2:yyMMddHHmm}.txt", Fullpath,
                                                ((HWFW)_dc.Device.Equip).SN, DateTime.Now);
                        // Logging is started on the device control that Main currently holds, not
                        // on the _dc captured in the constructor.
                        Main.GetInstance().DC.StartLogging(filename, Fullpath, PathLog);
                        // A line break is inserted after LOGS\ so the long path is split across
                        // two lines in the message box.
                        MessageBox2.Show(MainResCT.Status_OK, string.Format("Log set to {0}", filename.Replace(@"LOGS\", "LOGS\\\r\n")), MessageBoxButtons.OK);
                    }
                    else
                    {
                        Main.GetInstance().DC.StopLogging();
                        MessageBox2.Show(MainResCT.Status_OK, "Log turned Off", MessageBoxButtons.OK);
                    }
                }
                return DialogResult.OK;
            }


            /// <summary>
            /// Shows total managed memory before and after a forced collection as "before/after"
            /// byte counts. Passing false means the first reading does not trigger a collection of
            /// its own.
            /// </summary>
            private DialogResult Ex_GCCollect()
            {
                Zeitmessung zm = new Zeitmessung();
                long l = GC.GetTotalMemory(false);
                // The two capture points surround GC.Collect. Their results are not shown here.
                zm.Capture(1);
                GC.Collect();
                zm.Capture(2);
                MessageBox1.Show(string.Format("Grösse GC: {0}/{1}", l, GC.GetTotalMemory(false)));

                return DialogResult.OK;
            }



            /// <summary>
            /// On failure it shows a warning and returns. On success the device is suspended
            /// straight after calibration. OK is returned in both cases.
            /// </summary>
            private DialogResult Ex_TouchCalibrate()
            {
                if (WinCE.CalibrateTouchscreen() == false)
                    MessageBox1.Show(Res.MainResCT.Debug_CalibrateTouchscreenFailedText, Res.MainResCT.Debug_CalibrateTouchscreenFailedTitle,
                        MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                else
                    WinCE.Suspend();
                return DialogResult.OK;
            }


            /// <summary>
            /// Modal debug form, disposed by using when it closes. The two handlers below follow
            /// the same pattern.
            /// </summary>
            private DialogResult Ex_DebugDio()
            {
                using (Firmware.Settings.DebugDIO dbg = new Firmware.Settings.DebugDIO())
                {
                    dbg.ShowDialog();
                }
                return DialogResult.OK;
            }

            private DialogResult Ex_DebugRelais()
            {
                using (Settings.DebugRelais dbg = new Settings.DebugRelais())
                {
                    dbg.ShowDialog();
                }
                return DialogResult.OK;

            }

            private DialogResult Ex_DebugCalib()
            {

                using (Settings.DebugCalib dbg = new Settings.DebugCalib())
                {
                    dbg.ShowDialog();
                }
                return DialogResult.OK;

            }

            /// <summary>
            /// HostDrv.CreateInstance is called before Host1 and Host2 are touched, the same order
            /// Ex_ComStatus uses.
            /// </summary>
            private DialogResult Ex_SerialTest()
            {
                HostDrv.CreateInstance();
                // The format string has no placeholder, so both ports receive the same fixed text
                // without their port number.
                HostDrv.Host1.WriteLine(string.Format("Testmessage 1234567890", HostDrv.Host1.PortHost.ComPort));
                HostDrv.Host2.WriteLine(string.Format("Testmessage 1234567890", HostDrv.Host2.PortHost.ComPort));

                MessageBox1.Show("Testmessage sent to serial Interface", "Info",
                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return DialogResult.OK;
            }

            /// <summary>
            /// Returns Abort and nothing else. ShowDialog hands Abort back unchanged to its caller.
            /// </summary>
            private DialogResult Ex_ExitFirmware()
            {
                return DialogResult.Abort;
            }



            /// <summary>
            /// Being static, this handler reads the device control from Main rather than _dc. Like
            /// Ex_ComByPass2, it does nothing and returns OK unless the control is a
            /// DeviceControlDev, and it bridges Host1 where the other handler bridges Host2.
            /// </summary>
            public static DialogResult Ex_ComByPass1()
            {
                DeviceControlDev dev = Main.GetInstance().DC as DeviceControlDev;
                if (dev == null) return DialogResult.OK;

                SettingsTR.DebugComBypass dbg = new SettingsTR.DebugComBypass();
                dbg.ShowDialog(dev, HostDrv.Host1);
                return DialogResult.OK;
            }

            private DialogResult Ex_ComByPass2()
            {
                DeviceControlDev dev = _dc as DeviceControlDev;
                if (dev == null) return DialogResult.OK;

                SettingsTR.DebugComBypass dbg = new SettingsTR.DebugComBypass();
                dbg.ShowDialog(dev, HostDrv.Host2);
                return DialogResult.OK;
            }

            /// <summary>
            /// Builds one line per host port, with "Open" after the number only for an open port.
            /// Port 3 open and port 4 closed give "COM3 Open" and then "COM4 " on the next line.
            /// </summary>
            private DialogResult Ex_ComStatus()
            {
                HostDrv.CreateInstance();
                string s = string.Empty;
                s += String.Format("COM{0} {1}{2}", HostDrv.Host1.PortHost.ComPort,
                                                    HostDrv.Host1.IsPortOpen() ? "Open" : "", Environment.NewLine);
                s += String.Format("COM{0} {1}", HostDrv.Host2.PortHost.ComPort,
                                                                    HostDrv.Host2.IsPortOpen() ? "Open" : "");
                MessageBox1.Show(s, "Host Status");

                return DialogResult.OK;

            }

            /// <summary>
            /// The choice is stored in Config and applied through DebugMonitor before the question
            /// is asked. Answering No keeps the new setting without rebooting.
            /// </summary>
            private DialogResult Ex_ActiveSyncOff()
            {
                Config.GetInstance.ActiveSync = false;
                DebugMonitor.EnableActiveSync(false);

                if (MessageBox1.Show("Peldetix USB driver activated\r\nReboot System ?",
                        "Information", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                    RebootForm.Reboot();

                return DialogResult.OK;
            }

            /// <summary>
            /// Mirrors Ex_ActiveSyncOff with true. Yes is the preselected button.
            /// </summary>
            private DialogResult Ex_ActiveSyncOn()
            {
                Config.GetInstance.ActiveSync = true;
                DebugMonitor.EnableActiveSync(true);
                if (MessageBox1.Show("ActiveSync activated\r\nReboot System ?",
                        "Information", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                    RebootForm.Reboot();
                return DialogResult.OK;
            }

            private DialogResult Ex_Calibration()
            {
                // The form comes from GetInstance and is shown modally without being disposed
                // here.
                frmCalib fc = frmCalib.GetInstance();
                fc.ShowDialog();
                return DialogResult.OK;
            }

            /// <summary>
            /// The exception leaves the handler unhandled, so it travels up through Execute and
            /// ShowDialog to whoever catches it.
            /// </summary>
            private DialogResult Ex_Exception1()
            {
                throw new UserException("Test Exception");
            }

            private DialogResult Ex_Exception2()
            {
                // Unlike Ex_Exception1, the exception is caught here and shown through
                // ExceptionHandler, and the handler still returns OK.
                try
                {
                    throw new UserException("Test Exception");
                }
                catch (Exception exc)
                {
                    ExceptionHandler.ShowException(exc.Message, exc.StackTrace);
                }
                return DialogResult.OK;
            }

            /// <summary>
            /// param[0] is the separator to store and param[1] the confirmation text. The value
            /// changes only when the user confirms with OK.
            /// </summary>
            private static DialogResult Ex_CSVSep(params object[] param)
            {
                string Separater = (string)param[0];
                if (MessageBox.Show((string)param[1], Res.MainResCT.Status_PleaseConfirm, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1) == DialogResult.OK)
                    Config.GetInstance.CSVSep.Value = Separater;
                return DialogResult.OK;
            }

            private DialogResult Ex_SnapScreen()
            {
                Config ds = Config.GetInstance;

                // No is preselected while SnapScreen is nonzero and Yes while it is zero. Only Yes
                // or No change the value, so any other result leaves it as it was.
                switch (MessageBox1.Show("Trigger Switches makes a screenshot to USB", "Screenshot",
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question, ds.SnapScreen.Value != 0 ? MessageBoxDefaultButton.Button2 : MessageBoxDefaultButton.Button1))
                {
                    case DialogResult.Yes: ds.SnapScreen.Value = 1; break;
                    case DialogResult.No: ds.SnapScreen.Value = 0; break;
                }
                return DialogResult.OK;
            }

            private DialogResult Ex_RelaisTest2(params object[] objs)
            {
                // The command string goes to the main board through SndMainCommand. The handler
                // ignores its arguments and the board's reply.
                SndMainCommand("TRA");
                return DialogResult.OK;

            }

            /// <summary>
            /// Serves both 0015 and 9997. The false argument from the 0015 entry is never read.
            /// </summary>
            private DialogResult Ex_MainReset(params object[] objs)
            {
                SndMainCommand("t#"); return DialogResult.OK;

            }



            private DialogResult Ex_ZoomGraph()
            {
                Config ds = Config.GetInstance;
                // No is preselected while ExciGraphSize is 0, so the default answer keeps the
                // graph unzoomed. Yes stores 1 and No stores 0.
                switch (MessageBox1.Show("Zoom Graph", "Exci Graph",
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question, ds.ExciGraphSize.Value == 0 ? MessageBoxDefaultButton.Button2 : MessageBoxDefaultButton.Button1))
                {
                    case DialogResult.Yes: ds.ExciGraphSize.Value = 1; break;
                    case DialogResult.No: ds.ExciGraphSize.Value = 0; break;
                }
                return DialogResult.OK;

            }
            /// <summary>
            /// para[0] is "0", "1" or "2" from the table, and ToString lets a non-string argument
            /// match too. The message is shown before the standard is stored. Any other value
            /// changes nothing.
            /// </summary>
            private DialogResult Ex_Standard(params object[] para)
            {
                Config std = Config.GetInstance;
                switch (para[0].ToString())
                {
                    case "0": MessageBox.Show("Set to IEC", "Enter Standard", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1); std.Standard = DataAdapter.DataAdapter.Standards.IEC; break;
                    case "1": MessageBox.Show("Set to ANSI", "Enter Standard", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1); std.Standard = DataAdapter.DataAdapter.Standards.ANSI; break;
                    case "2": MessageBox.Show("Set to AUS", "Enter Standard", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1); std.Standard = DataAdapter.DataAdapter.Standards.Australian; break;
                }
                return DialogResult.OK;
            }

            private DialogResult Ex_TR_as_default()
            {
                Config ds = Config.GetInstance;
                // No is preselected while StartWithTR is false, so by default the current setting
                // is kept.
                switch (MessageBox1.Show("Make TR as default", "First Measurement",
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question, ds.StartWithTR.Value == false ? MessageBoxDefaultButton.Button2 : MessageBoxDefaultButton.Button1))
                {
                    case DialogResult.Yes: ds.StartWithTR.Value = true; break;
                    case DialogResult.No: ds.StartWithTR.Value = false; break;
                }
                return DialogResult.OK;
            }

            /// <summary>
            /// Only sets the recalibration flag, with no dialog. Whatever reads the flag acts on
            /// it.
            /// </summary>
            private DialogResult Ex_MainCalib(params object[] objs)
            {
                Config.GetInstance.Recalibration.Value = true;
                return DialogResult.OK;
            }

            /// <summary>
            /// Toggles the flag and reports the new state. A flag that was true becomes false and
            /// shows its key followed by the Disabled text.
            /// </summary>
            private DialogResult Ex_MainCalibDisable(params object[] objs)
            {
                CfgBool cb = Config.GetInstance.Recalibration;
                cb.Value = !cb.Value;
                string s = cb.Key + " " + (cb.Value ? Res.MainResCT.Enabled : Res.MainResCT.Disabled);
                MessageBox.Show(s);
                return DialogResult.OK;
            }

            /// <summary>
            /// objs[0] decides whether the option dialog may write: 0012 passes false and 1212
            /// passes true.
            /// </summary>
            private DialogResult Ex_ShowOptions(params object[] objs)
            {
                bool IsWriteAllowed = (bool)objs[0];
                using (Firmware.Settings.DebugOption dbg = new Firmware.Settings.DebugOption(IsWriteAllowed))
                {
                    dbg.ShowDialog();
                }
                return DialogResult.OK;
            }

            /// <summary>
            /// showall comes from the table (0010 false, 0011 true). The dialog opens in
            /// Interactive start mode.
            /// </summary>
            private DialogResult Ex_RelaisTest(params object[] objs)
            {
                bool showall = ((bool)objs[0]);
                using (SettingsTR.DebugRelaisTest dbg = new SettingsTR.DebugRelaisTest(
                    SettingsTR.DebugRelaisTest.eTestAutoStart.Interactive, showall))
                {
                    dbg.ShowDialog();
                }
                return DialogResult.OK;
            }

            /// <summary>
            /// Winding(1, 2) is the only winding added. The message is built before the loop's
            /// first Add, so the count shown is that of the freshly created selection.
            /// </summary>
            private DialogResult Ex_LongTermTest(params object[] objs)
            {
                WindingSelection WindSelection = new WindingSelection();
                Winding w = new Winding(1, 2);
                StringBuilder bld = new StringBuilder("Starting long term (eternal) test on ");
                bld.Append(WindSelection.Count());
                bld.Append(" windings: ");
                bld.Append(w.ToString());
                MessageBox.Show(bld.ToString(), "Long Term Test", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                frmMeasurementLive frm = frmMeasurementLive.GetInstance();
                frm.LongTermTesting = true;
                // The loop has no break, so every pass re-adds w and reopens the live form with
                // the current transformer. The method leaves only through an exception.
                while (true)
                {
                    WindSelection.Add(w);
                    Transformer Transformer = TransformerView.GetInstance.CurrentTransformer;
                    frm.ShowDialog(LiveMeasurementControlMode.InteractiveSync,
                                    WindSelection, Transformer);
                }
            }

            private DialogResult Ex_ShowSafety(params object[] objs)
            {
                using (Firmware.Settings.DebugSafety dbg = new Firmware.Settings.DebugSafety())
                {
                    dbg.ShowDialog();
                }
                return DialogResult.OK;
            }

            /// <summary>
            /// No is preselected. Any exception from DeleteLogFile is swallowed, so a failed delete
            /// produces no message.
            /// </summary>
            private DialogResult Ex_SysLogDelete()
            {
                Config ds = Config.GetInstance;
                switch (MessageBox1.Show("Delete Syslog File ?", "SysLog File",
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2))
                {
                    case DialogResult.Yes: try { Log.DeleteLogFile(true); } catch { } break;
                    case DialogResult.No: break;
                }
                return DialogResult.OK;
            }

            /// <summary>
            /// Walks a registry subtree depth-first and writes one line per value: root name;subkey
            /// path;value name;data;kind. The path is relative to the root k, so it goes "", then
            /// "Software", then "Software\Sub". If OpenSubKey returns null, the next call throws
            /// and the exception ends the whole dump in Ex_RegDump's catch.
            /// </summary>
            private void ScanRegistry(System.IO.StreamWriter sw, Microsoft.Win32.RegistryKey k, string SubKey)
            {
                Microsoft.Win32.RegistryKey rk = k.OpenSubKey(SubKey);
                foreach (string value in rk.GetValueNames())
                {
                    string s;
                    s = "";
                    var t = rk.GetValueKind(value);
                    switch (t)
                    {
                        case Microsoft.Win32.RegistryValueKind.Binary:
                            // Binary data is written as two hex digits and a space per byte, so
                            // bytes 10 and 255 give "0A FF ". A null value is replaced by an empty
                            // array.
                            foreach (byte b in (byte[])rk.GetValue(value, new byte[] { }))
                            {
                                s += s = String.Format("{0:X02} ", b);
                            }
                            break;
                        case Microsoft.Win32.RegistryValueKind.String:
                            s = string.Format(@"""{0}""", rk.GetValue(value)); break;
                        case Microsoft.Win32.RegistryValueKind.MultiString:
                            // Each string of a multi-string value is quoted and followed by a
                            // space. A null value becomes one empty quoted entry.
                            foreach (string sx in (string[])rk.GetValue(value, new string[] { "" }))
                            {
                                s += s = string.Format(@"""{0}"" ", sx);
                            }
                            break;
                        default:
                            s = string.Format("{0}", rk.GetValue(value)); break;
                    }
                    sw.WriteLine(String.Format(@"{0};{1};{2};{3};{4}", k.Name, SubKey, value, s, t.ToString()));
                }
                // The recursion always passes the original root k and lengthens SubKey instead of
                // opening keys relative to rk.
                foreach (string key in rk.GetSubKeyNames())
                    ScanRegistry(sw, k, (SubKey.Length == 0) ? key : SubKey + @"\" + key);
            }

            /// <summary>
            /// Writes "Reg &lt;serial&gt; &lt;yyMMdd HHmm&gt;.csv" in the USB key root, then dumps
            /// CurrentUser, LocalMachine and Users in that order. Any exception, from creating the
            /// file or during the scan, shows the same USB message and leaves whatever was already
            /// written.
            /// </summary>
            private DialogResult Ex_RegDump()
            {
                try
                {
                    string str = string.Format("Reg {0} {1}.csv", Config.GetInstance.iSerialNumber, DateTime.Now.ToString("yyMMdd HHmm"));
                    using (System.IO.StreamWriter sw = new System.IO.StreamWriter(
                                        System.IO.Path.Combine(ActualBoard.GetBoard.PathUSBKey, str)))
                    {
                        ScanRegistry(sw, Microsoft.Win32.Registry.CurrentUser, "");
                        ScanRegistry(sw, Microsoft.Win32.Registry.LocalMachine, "");
                        ScanRegistry(sw, Microsoft.Win32.Registry.Users, "");
                    }
                }
                catch { MessageBox.Show("Could not write to USB key"); }
                return DialogResult.OK;
            }


            /// <summary>
            /// objs[0] true imports a file into the device's non-volatile analog parameters and
            /// false exports them. The file is CfgCTT1_&lt;entered S/N&gt;.cfg in the USB key root,
            /// so entering 1234 uses CfgCTT1_1234.cfg.
            /// </summary>
            private DialogResult Ex_ImportExportConfig(params object[] objs)
            {
                bool ImportNotExport = (bool)objs[0];
                string functionname = ImportNotExport ? "Import" : "Export";

                // The entered text goes into the file name unchanged. The current serial number is
                // offered as the default.
                string ndx = SIP.InputNumeric(functionname + ": Enter S/N", Config.GetInstance.iSerialNumber.ToString());
                string filename = System.IO.Path.Combine(ActualBoard.GetBoard.PathUSBKey, string.Format(@"CfgCTT1_{0}.cfg", ndx));
                Drivers.DrvHost.CMD.HostCMD_NonVolParameter.Xfer hcpar = new Drivers.DrvHost.CMD.HostCMD_NonVolParameter.Xfer(Main.GetInstance().DC.Device);
                try
                {
                    if (ImportNotExport)
                    {
                        using (var stream = new System.IO.StreamReader(filename))
                        {
                            Log.WriteLogFile(new string[] { "Import Configuration Analog" });
                            Log.WriteLogFile(new string[] { "File: " + filename });
                            Log.WriteLogFile(new string[] { "Date: " + DateTime.Now.ToShortDateString() });
                            var p = hcpar.CfgRW;
                            while (!stream.EndOfStream)
                            {
                                string s = stream.ReadLine();
                                Log.WriteLogFile(new string[] { "  " + s });
                                if (!string.IsNullOrEmpty(s) && !(s.StartsWith("/*") || s.StartsWith("#")))
                                {
                                    try
                                    {
                                        // The text before the first '=' is the parameter name and
                                        // the next part is the value. Anything after a second '='
                                        // is dropped, and a line without '=' throws
                                        // IndexOutOfRange, which only that line's catch reports
                                        // before reading continues.
                                        string[] items = s.Split('=');
                                        hcpar.SetValue(items[0], items[1]);
                                    }
                                    catch
                                    {
                                        Peldetix.Library.CE.Forms.MessageBox2.Show("Error", "Could not import line " + s, MessageBoxButtons.OK);
                                    }
                                }
                            }
                            // Set is called once, after all lines are read, and the write is then
                            // confirmed through exeWriteSysInfo with 3000 as its argument. Any
                            // response other than Response throws, so the outer catch shows the
                            // error and "Successful" is never logged.
                            hcpar.Set();
                            if (DeviceControlDev.GetInstance().exeWriteSysInfo.GOandWAIT(3000) != ExecAsync.eResp.Response)
                                throw new Exception("E");
                        };
                        Log.WriteLogFile(new string[] { "Successful" });
                    }
                    else
                    {
                        StringBuilder sb = new StringBuilder();
                        // The header lines start with "#" so that a later import skips them.
                        sb.AppendFormat("# Export from DeviceSN={0}", hcpar.CfgR.DeviceSN);
                        sb.AppendLine();
                        sb.AppendFormat("# Export Date:{0}", DateTime.Now.ToShortDateString());
                        sb.AppendLine(); sb.AppendLine();
                        var p = hcpar.CfgRW;
                        var t = p.GetType();
                        // One Name=Value line is written for each public field of the CfgRW
                        // object, using reflection, which is the format the import branch parses
                        // back. A field whose value is null throws in ToString and lands in the
                        // outer catch.
                        foreach (var pi in t.GetFields())
                        {
                            sb.Append(pi.Name);
                            sb.Append("=");
                            sb.Append(pi.GetValue(p).ToString());
                            sb.AppendLine();
                        }
                        using (var stream = new System.IO.StreamWriter(filename))
                        { stream.Write(sb.ToString()); }
                    }

                    MessageBox2.Show("Successful", string.Format("{0} File: \r\n{1}", functionname, filename), MessageBoxButtons.OK);
                }
                catch
                {
                    MessageBox2.Show("Error", string.Format("Could not {1} Configuration\r\nFile: {0}", filename, functionname), MessageBoxButtons.OK);
                }
                return DialogResult.OK;
            }


            #region ServiceCode display
            /// <summary>
            /// Reads the static table, which stays null until the first ServiceCode has been
            /// constructed.
            /// </summary>
            public static string GetHelpText(SCLevel FullInfo)
            {
                return ServiceCodeBase.GetInfo(AllSC, FullInfo);
            }
            #endregion

            /// <summary>
            /// ShowDialog
            /// </summary>
            public DialogResult ShowDialog()
            {
                // Forwards with false. The flag is not read in the overload.
                return ShowDialog(false);
            }

            /// <summary>
            /// ShowDialog2
            /// </summary>
            public DialogResult ShowDialog(bool ForceNumericInput)
            {
                string code = NumericKeyboard7.GetCode(MainResCT.Setup_ServiceModeLoginTitle);

                // An empty code skips the table lookup only after Ex_DebugLogin has set the unlock
                // flag. Before that, an empty code goes to Scan like any other.
                if(code.Length==0 && _sServiceModeUnlocked)
                {
                    return Ex_DebugLogin();
                }

                // An unknown code, or one Scan rejects, returns null and the method answers No. A
                // matching entry runs and its result is returned unchanged.
                ServiceCodeItem sci = ServiceCodeBase.Scan(code, AllSC);

                if (sci != null)
                {
                    return sci.Execute();
                }

                return DialogResult.No;
            }

            #region ServiceCodes
            /// <summary>
            /// The form is a shared instance from GetInstance, shown modally and not disposed here.
            /// </summary>
            private DialogResult ExShowMessageQueue()
            {
                Firmware.Settings.DebugMessages2 dxf = Firmware.Settings.DebugMessages2.GetInstance;
                dxf.ShowDialog();
                return DialogResult.OK;
            }
            #endregion


            #region Service code table
            /// <summary>
            /// Filled once by the first constructor call and shared by every instance and by
            /// GetHelpText.
            /// </summary>
            private static ServiceCodeItem[] AllSC;

            /// <summary>
            /// Static, so once any instance runs the login handler, the empty-code shortcut in
            /// ShowDialog stays enabled for the rest of the process.
            /// </summary>
            private static bool _sServiceModeUnlocked = false;

            #endregion
        }
    }
