/*
 * Maps numeric service codes, typed on an on-screen keypad, to maintenance and diagnostic actions.
 * ShowDialog reads a code and matches it against a table that GetAllServiceCodes builds once and
 * caches, then runs the matching item's delegate; after an earlier login, an empty entry instead
 * reopens the debug form directly. Most actions open a modal form, toggle a Config flag through a
 * Yes/No box, or write diagnostic text under the USB key path. Parameterised actions share one
 * method per kind and get their value and prompt text from the table entry. Of the table's
 * actions, only the login (when its form ends with Abort) and the terminate action return Abort; a
 * matched action otherwise returns OK.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Peldetix.Library.CE;
using Peldetix.Firmware.Drivers;
using Peldetix.Firmware.WR50.ResWR;
using Peldetix.Firmware.BaseBoards;
using Peldetix.Library.CE.Settings;
using Peldetix.Library.CE.Misc;
using Peldetix.Firmware;
using Peldetix.Firmware.TR.MeasurementData;
using Peldetix.Firmware.TR;
using Peldetix.Library.CE.Forms;
using Peldetix.Firmware.WR50.Settings;
using Peldetix.Firmware.WR50.DevControl;

namespace Peldetix.Firmware.WR50
{
    /// <summary>
    /// Purely static, so every caller shares the cached code table, the unlock flag and the log
    /// flag.
    /// </summary>
    public class ServiceCode
    {
        /// <summary>
        /// Set to true by ExDebugLogin and not cleared anywhere in this class. Once it is true, an
        /// empty code in ShowDialog skips the table and goes straight back to the debug form.
        /// </summary>
        public static bool sServiceModeUnlocked = false;

        /// <summary>
        /// Null until the first GetAllServiceCodes call, then reused for every later lookup and
        /// help listing.
        /// </summary>
        private static ServiceCodeItem[] _AllSC;
        #region Combinations of billion things parameters
        private static bool _boolShowLog = false;
        /// <summary>
        /// Public read, private write. Only ExShowDemag sets it, always to true, and nothing in
        /// this class resets it.
        /// </summary>
        public static bool boolShowLog
        {
            get { return _boolShowLog; }
            private set { _boolShowLog = value; }
        }
        #endregion

        #region Experimentierfunctions
        /// <summary>
        /// The unlock flag is set before the form opens, so it stays set even when the form ends
        /// with Abort. An Abort result is passed on to the caller, and any other ending is reported
        /// as OK.
        /// </summary>
        private static DialogResult ExDebugLogin()
        {
            sServiceModeUnlocked = true;

            Debug f = new Debug(DeviceControl.GetInstance());
            f.ShowDialog();
            if (f.DialogResult == DialogResult.Abort)
            {
                return DialogResult.Abort; 
            }            
            return DialogResult.OK; 
        }
        /// <summary>
        /// Opens a viewer on the system info text. It passes a suggested file name under the USB
        /// key path, built from the serial number (serial 123 gives "SysInfo 123.log"), and the
        /// universal printer's diagnostics method as the print delegate.
        /// </summary>
        private static DialogResult ExPrintDebugInfo()
        {

            string ser = DeviceControl.SerialNumber;
            string file = Path.Combine(ActualBoard.GetBoard.PathUSBKey, String.Format("SysInfo {0}.log", ser));
            Peldetix.Library.CE.Forms.StringViewer.delPrint print = new StringViewer.delPrint(Peldetix.Firmware.Drivers.Prt.UniversalPrinter.GetInstance.PrintDiagnostics);
            using (StringViewer f = new StringViewer("System Information", Debug.SysInfo, file, "", ActualBoard.GetBoard.PathUSBKey, print))
            {
                f.ShowDialog();
            }
            return DialogResult.OK;
        }
        /// <summary>
        /// Gets the shared instance, sets LangsameMethode to false and shows it modally.
        /// CloseInstance runs only after ShowDialog has returned.
        /// </summary>
        private static DialogResult ExDemagForm1()
        {
            DemagSh f = DemagSh.GetInstance(Main._this);
            f.LangsameMethode = false;
            f.ShowDialog();
            DemagSh.CloseInstance();
            return DialogResult.OK;
        }
        /// <summary>
        /// Same steps as ExDemagForm1, except that LangsameMethode is set to true.
        /// </summary>
        private static DialogResult ExDemagForm2()
        {
            DemagSh f = DemagSh.GetInstance(Main._this);
            f.LangsameMethode = true;
            f.ShowDialog();
            DemagSh.CloseInstance();
            return DialogResult.OK;
        }
        /// <summary>
        /// Same steps as ExDemagForm1. The table reaches this method through its own code.
        /// </summary>
        private static DialogResult ExDemagShForm1()
        {
            DemagSh f = DemagSh.GetInstance(Main._this);

            f.LangsameMethode = false;
            f.ShowDialog();
            DemagSh.CloseInstance();
            return DialogResult.OK;
        }
        /// <summary>
        /// Same steps as ExDemagForm2. The table reaches this method through its own code.
        /// </summary>
        private static DialogResult ExDemagShForm2()
        {
            DemagSh f = DemagSh.GetInstance(Main._this);
            f.LangsameMethode = true;
            f.ShowDialog();
            DemagSh.CloseInstance();
            return DialogResult.OK;
        }
        /// <summary>
        /// Reads the whole log from a fixed root path and shows it in a viewer, with a suggested
        /// save name made from the serial number and the current time. The yyMMddHHmmss format
        /// always gives twelve digits, so the name is "Demag_&lt;serial&gt;_&lt;12 digits&gt;.log".
        /// Any exception, including a missing log file, ends in one error box, and OK is returned
        /// either way.
        /// </summary>
        public static DialogResult ExShowDemag()
        {           
            try
            {
                string ser = DeviceControl.SerialNumber;
                string file = Path.Combine(ActualBoard.GetBoard.PathUSBKey, String.Format("Demag_{0}_{1:yyMMddHHmmss}.log", ser, DateTime.Now));
                // Set before the file is opened, so the flag is true even when reading the log
                // fails.
                boolShowLog = true;
                
                // The viewer is nested inside this using block, so the reader stays open until the
                // viewer closes.
                using (System.IO.StreamReader sr = new System.IO.StreamReader(@"\demag.log"))
                {

                    using (StringViewer f = new StringViewer("Demagnetization log", sr.ReadToEnd(), file, ser, ActualBoard.GetBoard.PathUSBKey))
                    {
                        f.ShowDialog();
                    }
                }
            }
            catch
            {
                MessageBox.Show("Could not create demag log","Error");
            }    
                       
            return DialogResult.OK;
        }

        /// <summary>
        /// The default button follows the current value: No when the flag is on and Yes when it is
        /// off, so accepting the default flips it. A result other than Yes or No leaves the flag
        /// unchanged, and no Save is called here.
        /// </summary>
        private static DialogResult Ex_SnapScreen()
        {
            Config cfg = Config.GetInstance ;
            switch (Peldetix.Library.CE.Forms.MessageBox1.Show("Tap Switch saves Snaps to USB", "Snap Screen", MessageBoxButtons.YesNo, MessageBoxIcon.Question, cfg.SnapScreen.Value ? MessageBoxDefaultButton.Button2 : MessageBoxDefaultButton.Button1))
            {
                case DialogResult.Yes: cfg.SnapScreen.Value = true; break;
                case DialogResult.No: cfg.SnapScreen.Value = false; break;
            }
            return DialogResult.OK;
        }

        /// <summary>
        /// Same toggle pattern as Ex_SnapScreen, applied to RemoteStart.
        /// </summary>
        private static DialogResult Ex_RemoteStart()
        {
            Config cfg = Config.GetInstance;
            switch (Peldetix.Library.CE.Forms.MessageBox1.Show("Remote Start", "Remote Start", MessageBoxButtons.YesNo, MessageBoxIcon.Question, cfg.RemoteStart.Value ? MessageBoxDefaultButton.Button2 : MessageBoxDefaultButton.Button1))
            {
                case DialogResult.Yes: cfg.RemoteStart.Value = true; break;
                case DialogResult.No: cfg.RemoteStart.Value = false; break;
            }
            return DialogResult.OK;
        }
        /// <summary>
        /// Same toggle pattern as Ex_SnapScreen, applied to WRMUXExtraEnable.
        /// </summary>
        private static DialogResult Ex_MuxExtraMode()
        {
            Config cfg = Config.GetInstance;
            switch (Peldetix.Library.CE.Forms.MessageBox1.Show("Mux with Extra Mode", "WRMux", MessageBoxButtons.YesNo, MessageBoxIcon.Question, cfg.WRMUXExtraEnable.Value ? MessageBoxDefaultButton.Button2 : MessageBoxDefaultButton.Button1))
            {
                case DialogResult.Yes: cfg.WRMUXExtraEnable.Value = true; break;
                case DialogResult.No: cfg.WRMUXExtraEnable.Value = false; break;
            }
            return DialogResult.OK;
        }
        /// <summary>
        /// Same toggle pattern, but this one also saves the config and offers a reboot whatever the
        /// answer was. Those steps also run when the flag did not change.
        /// </summary>
        private static DialogResult Ex_FCIDDisable()
        {
            Config cfg = Config.GetInstance;
            switch (Peldetix.Library.CE.Forms.MessageBox1.Show("Disable FCID", "TC-Test", MessageBoxButtons.YesNo, MessageBoxIcon.Question, cfg.WRFCIDDisable.Value ? MessageBoxDefaultButton.Button2 : MessageBoxDefaultButton.Button1))
            {
                case DialogResult.Yes: cfg.WRFCIDDisable.Value = true; break;
                case DialogResult.No: cfg.WRFCIDDisable.Value = false; break;
            }
            cfg.Save();
            Ask4Reboot();
            
            return DialogResult.OK;
        }

        /// <summary>
        /// A successful calibration suspends the device, and a failed one shows a warning. OK is
        /// returned in both cases.
        /// </summary>
        private static DialogResult ExTouchCalibrate()
        {
            if (!WinCE.CalibrateTouchscreen())
            {
                MessageBox.Show(MainRes.Debug_CalibrateTouchscreenFailedText, MainRes.Debug_CalibrateTouchscreenFailedTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                
            }
            else
            {
                WinCE.Suspend();               
            }
            return DialogResult.OK; 
        }
        private static DialogResult ExShowResultVar()
        {
            // The form comes from getInstance rather than a constructor, and the using block
            // disposes it when the dialog returns.
            using (Peldetix.Firmware.WR50.Settings.DebugVariables2 f = Peldetix.Firmware.WR50.Settings.DebugVariables2.getInstance())
            {
                
                f.ShowDialog();
                return DialogResult.OK; 
            }
        }
        private static DialogResult ExDebugDIO()
        {
            using (Peldetix.Firmware.WR50.Settings.DebugDIO f = new Peldetix.Firmware.WR50.Settings.DebugDIO()) { f.ShowDialog(); }
            return DialogResult.OK; 
        }
        private static DialogResult ExWRMuxChain()
        {
            // The using block disposes the form, and it is also disposed explicitly. A full
            // garbage collection then runs before returning.
            using (Form f = new Peldetix.Firmware.WR50.Settings.DebugWRMux(false)) { f.ShowDialog(); f.Dispose(); GC.Collect(); }
            return DialogResult.OK; 
        }
        private static DialogResult ExWRMuxTestA()
        {
            // Same pattern as ExWRMuxChain, applied to the mux test form.
            using (Form f = new Peldetix.Firmware.WR50.Settings.DebugWRMuxTest()) { f.ShowDialog(); f.Dispose(); GC.Collect(); }
            return DialogResult.OK; 
        }

        private static DialogResult ExSet2MR50()
        {
                       
            // Confirmation only sets bDranoniaMR50; nothing here saves the setting or asks for a
            // reboot.
            if (MessageBox.Show("Please Confirm", "DRANONIA RM50 ?", MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1) == DialogResult.OK)
            {
                Peldetix.Firmware.WR50.Config.GetInstance.bDranoniaMR50 = true;                
            }
            return DialogResult.OK;
        }
        /// <summary>
        /// Counterpart of ExSet2MR50: confirming clears the same flag. Again nothing here saves the
        /// setting or offers a reboot.
        /// </summary>
        private static DialogResult ExSet2WR50()
        {

            if (MessageBox.Show("Please Confirm", "Peldetix WR50-12?", MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1) == DialogResult.OK)
            {
                Peldetix.Firmware.WR50.Config.GetInstance.bDranoniaMR50 = false;
            }
            return DialogResult.OK;
        }

        /// <summary>
        /// Unlike the other toggles, the default button is Yes when the warning is on and No when
        /// it is off, so accepting the default keeps the current value. The prompt also shows that
        /// value. Cancel changes nothing.
        /// </summary>
        private static DialogResult ExShowGroundWarning()
        {
            Config cfg = Config.GetInstance ;
            switch (MessageBox.Show(String.Format("Show Ground Message? (Current: {0})",cfg.WR14WarningGround.Value ? "Yes" : "No" ),"Please Confirm", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Exclamation, cfg.WR14WarningGround.Value ? MessageBoxDefaultButton.Button1 : MessageBoxDefaultButton.Button2))
            {
                case DialogResult.Yes:
                    Config.GetInstance.WR14WarningGround.Value = true;
                    break;
                case DialogResult.No:
                    Config.GetInstance.WR14WarningGround.Value = false;
                    break;
                case DialogResult.Cancel:break;
            }            
            return DialogResult.OK;
        }

        /// <summary>
        /// CompB[0] must be a bool and CompB[1] the prompt text, as the table entries for codes 11
        /// and 12 supply them. A missing or wrong-typed argument throws. Only OK writes the value:
        /// entry 11 sets PDU_KompB to false and entry 12 sets it to true.
        /// </summary>
        private static DialogResult ExPDUCompAB(params object[] CompB)
        {
            bool b = (bool)CompB[0];
            if (MessageBox.Show(CompB[1].ToString(), MainRes2.Status_PleaseConfirm, MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1) == DialogResult.OK)
            {                
                Config.GetInstance.PDU_KompB = b;
            }
            return DialogResult.OK;
        }

        /// <summary>
        /// param[0] must be a WRTypes value and param[1] the prompt text. Code 3100, for example,
        /// passes WR100 with "Set to WR100". On OK the type is stored as the persisted int setting
        /// and as the Type property, and simulation is switched on.
        /// </summary>
        private static DialogResult ExSetWRType(params object[] param)
        {
            Config.WRTypes type = (Config.WRTypes)param[0];
            if (MessageBox.Show(param[1].ToString(), MainRes2.Status_PleaseConfirm, MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1) == DialogResult.OK)
            {
                // The enum is persisted as its integer value, and Type holds the same choice as
                // the enum.
                Config.GetInstance._WRType.Value = (int)type;
                Config.GetInstance.Type = type;
                Config.GetInstance.Simulation.Value = true;
            }
            return DialogResult.OK;
        }

        /// <summary>
        /// param[0] is the separator string, either ";", "," or a tab from codes 2010 to 2012, and
        /// param[1] is the prompt. Only OK writes the setting, and nothing here saves it.
        /// </summary>
        private static DialogResult Ex_CSVSep(params object[] param)
        {
            string csvsep = (string)param[0];
            if (MessageBox.Show((string)param[1], MainRes2.Status_PleaseConfirm, MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1) == DialogResult.OK)
            {
                Config.GetInstance.CSVSep.Value = csvsep;
            }
            return DialogResult.OK;
        }

        /// <summary>
        /// This and the next method only set a property on the DeviceControl instance and return OK
        /// at once.
        /// </summary>
        private static DialogResult ExReCalibUU() { DeviceControl.GetInstance().Recalib = true; return DialogResult.OK; }
        private static DialogResult ExReReSyncAll() { DeviceControl.GetInstance().ReSync = true; return DialogResult.OK; }
        private static DialogResult ExShowFCID()
        {
            // The using block disposes the form when the dialog returns.
            using (Peldetix.Firmware.WR50.FCID.FCIDMain f = new Peldetix.Firmware.WR50.FCID.FCIDMain()) { f.ShowDialog(); return DialogResult.OK; }
        } 

        /// <summary>
        /// Nothing in this class catches this exception, so it leaves through the item's Execute
        /// call and ShowDialog.
        /// </summary>
        private static DialogResult Ex_Exception1() { throw new UserException("Test Exception"); }
        /// <summary>
        /// Throws and then catches at once, so the exception's message and stack trace go to
        /// ExceptionHandler.ShowException and the method returns OK.
        /// </summary>
        private static DialogResult Ex_Exception2()
        {
            try { throw new UserException("Test Exception"); }
            catch (Exception ex) { ExceptionHandler.ShowException(ex.Message, ex.StackTrace); }
            return DialogResult.OK;
        }

        /// <summary>
        /// Makes the task bar visible and returns Abort. What happens after that depends on how the
        /// caller of ShowDialog handles Abort.
        /// </summary>
        private static DialogResult ExTerminateFirmware()
        {
            Peldetix.Library.CE.WinCE.SetTaskBarVisibility(true);
            return DialogResult.Abort;
        }

        private static DialogResult ExSerialTest()
        {

            // The instance from CreateInstance is cast to Host, and the same test line is then
            // written on both host ports, Host1 and Host2.
            Peldetix.Firmware.WR50.Drivers.Host x = (Peldetix.Firmware.WR50.Drivers.Host)Peldetix.Firmware.WR50.Drivers.Host.CreateInstance();
            x.Host1.WriteLine("Testmessage1234");
            x.Host2.WriteLine("Testmessage1234");
            x = null;
            MessageBox.Show("Info", "Testmessage sent to serial Interface",
            MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
            return DialogResult.OK;
        }

        /// <summary>
        /// Walks x from 1e-6 upward in steps of 1.25, 1.3333333 and 1.1919191, so each round
        /// multiplies x by about 1.987. Each step formats r = 50/x for the current range. For
        /// example, the first step gives x = 1.25e-6 and r = 4e7. Each round shows three lines, and
        /// the loop ends when x reaches 111000 or the user taps Cancel.
        /// </summary>
        private static DialogResult ExTest1()
        {
            Config cfg = Config.GetInstance;
            float x = 0.000001f;
            while (x < 111000)
            {
                x *= 1.25f;
                float r = 50.0f / x;
                string s = string.Format("{0:G5}  / {1}\r\n", x, cfg.Format.FormatResult(r, x, cfg.MeasurementRange.Value));

                x *= 1.3333333f;
                r = 50.0f / x;
                s += string.Format("{0:G5}  / {1}\r\n", x, cfg.Format.FormatResult(r, x, cfg.MeasurementRange.Value));

                x *= 1.1919191f;
                r = 50.0f / x;
                s += string.Format("{0:G5}  / {1}", x, cfg.Format.FormatResult(r, x, cfg.MeasurementRange.Value));

                if (MessageBox2.Show(string.Format("Format Numbers {0}", Setup.FormatCurrentRange(cfg.MeasurementRange.Value)), s, MessageBoxButtons.OKCancel) == DialogResult.Cancel) break;
            }
            return DialogResult.OK;
        }

        /// <summary>
        /// Shows the heap size before and after a full collection in thousands of bytes. Integer
        /// division truncates, so 12345 bytes shows as 12k. The two timing captures bracket the
        /// collection.
        /// </summary>
        private static DialogResult ExGCCollect()
        {
            Zeitmessung T = new Zeitmessung();
            long size = GC.GetTotalMemory(false);
            T.Capture(1);
            GC.Collect();
            T.Capture(2);
            MessageBox.Show(string.Format("Grösse GC: {0}k/{1}k", size / 1000, GC.GetTotalMemory(false) / 1000));
            return DialogResult.OK;
        }
        private static DialogResult ExShowHelp()
        {
            // Lists the table through GetHelp at SCLevel.Low. Which entries that level includes is
            // decided inside ServiceCodeBase.GetInfo.
            using (Form f = new StringViewer("Service Code Help", ServiceCode.GetHelp(SCLevel.Low), "Help.log", "", ActualBoard.GetBoard.PathUSBKey)) { f.ShowDialog(); }
            return DialogResult.OK;
        }

        /// <summary>
        /// Sets the ActiveSync setting to false, which the message reports as the USB driver being
        /// active. Only a Yes answer reboots through RebootForm.
        /// </summary>
        private static DialogResult Ex_ActiveSyncOff()
        {
            Config.GetInstance.ActiveSync = false;
            if (Peldetix.Library.CE.Forms.MessageBox1.Show("Peldetix USB driver activated\r\nReboot System ?", "Information", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1) == DialogResult.Yes) Peldetix.Library.CE.Forms.RebootForm.Reboot();
            return DialogResult.OK;

        }
        /// <summary>
        /// Counterpart of Ex_ActiveSyncOff: sets the ActiveSync setting to true and offers the same
        /// reboot.
        /// </summary>
        private static DialogResult Ex_ActiveSyncOn()
        {
            Config.GetInstance.ActiveSync = true;
            if (Peldetix.Library.CE.Forms.MessageBox1.Show("ActiveSync activated\r\nReboot System ?", "Information", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1) == DialogResult.Yes) Peldetix.Library.CE.Forms.RebootForm.Reboot();
            return DialogResult.OK;
        }

        private static DialogResult Ex_MUXReinigen()
        {
            // The form is shown modally and is not wrapped in a using block.
            Form f = new Peldetix.Firmware.WR50.Settings.DebugWRMuxClean();
            f.ShowDialog();
            return DialogResult.OK;
        }
        private static DialogResult Ex_MUXSpecial()
        {
            Form f = new Peldetix.Firmware.WR50.Settings.DebugWRMuxSpezial();
            f.ShowDialog();
            return DialogResult.OK;
        }

        /// <summary>
        /// param[0] is the channel count, 1 to 3 from codes 2021 to 2023. The message is shown
        /// before the value is written; the config is then saved and a reboot offered. The Cancel
        /// result from Ask4Reboot is discarded.
        /// </summary>
        private static DialogResult Ex_SetNumChannels(params object[] param)
        {
            // only allowed by service code
            int NumChannels = (int)param[0];            
            Peldetix.Library.CE.Forms.MessageBox1.Show(string.Format("System set to {0} channels", NumChannels), "Information", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);

            Config.GetInstance._UChannels.Value = NumChannels;
            Config.GetInstance.Save();
            ServiceCode.Ask4Reboot();
            return DialogResult.OK;

        }
        /// <summary>
        /// Acts only when param[0] is an int, values 0 to 6 from codes 3000 to 3006; any other
        /// parameter returns OK silently. A failure in the generator is caught and reported.
        /// Whenever the int branch runs, the cursor is reset to the default afterwards.
        /// </summary>
        private static DialogResult Ex_CreateDemoData(params object[] param)
        {
            if (param[0] is int)
            {
                try
                {
                    int type = (int)param[0];
                    TR.MeasurementData.Archive.CreateDemoTransformer(type);

                }
                catch { Peldetix.Library.CE.Forms.MessageBox1.Show("Demo data Generation Failed"); }
                finally { Cursor.Current = Cursors.Default; }
            }
            return DialogResult.OK;
        }

        /// <summary>
        /// Writes one semicolon-separated line per value: the root name, the subkey path, the value
        /// name, the formatted value and the kind. It then recurses into each subkey, always
        /// reopening from the root key k with the full path. From root "" a child A gives "A", and
        /// A's child B gives "A\B".
        /// </summary>
        private static void ScanRegistry(System.IO.StreamWriter sw, Microsoft.Win32.RegistryKey k, string SubKey)
        {
            Microsoft.Win32.RegistryKey IK = k.OpenSubKey(SubKey);

            foreach (string s in IK.GetValueNames())
            {
                string displayValue = "";
                Microsoft.Win32.RegistryValueKind rvk = IK.GetValueKind(s);
                switch (rvk)
                {
                    case Microsoft.Win32.RegistryValueKind.Binary:
                        foreach (Byte b in (Byte[])IK.GetValue(s, new Byte[0]))
                            displayValue += (displayValue = string.Format("{0:X02} ", b));
                        break;
                    case Microsoft.Win32.RegistryValueKind.MultiString:
                        foreach (string str in (string[])IK.GetValue(s, new string[] { "" }))
                            displayValue += (displayValue = string.Format("\"{0}\" ", str));
                        break;
                    case Microsoft.Win32.RegistryValueKind.String:
                        // String values are written in double quotes.
                        displayValue = string.Format("\"{0}\"", IK.GetValue(s));
                        break;
                    // Every kind not matched above, DWord and QWord included, is formatted with
                    // its default ToString.
                    default: // DWord / QWord
                        displayValue = string.Format("{0}", IK.GetValue(s));
                        break;
                }
                sw.WriteLine(string.Format("{0};{1};{2};{3};{4}", k.Name, SubKey, s, displayValue, rvk.ToString()));
            }
            foreach (string s in IK.GetSubKeyNames()) ScanRegistry(sw, k, (SubKey.Length == 0) ? s : SubKey + "\\" + s);
        }

        /// <summary>
        /// Writes all three hives into one CSV file on the USB key, named with the serial number
        /// and a minute-resolution timestamp. Any exception while opening or writing, including one
        /// from the recursive scan, ends in a single message. Lines written before the failure stay
        /// in the file, because the using block closes it.
        /// </summary>
        private static DialogResult Ex_RegDump()
        {
            try
            {
                string secretname = string.Format("Reg {0} {1}.csv", Config.GetInstance.iSerialNumber, DateTime.Now.ToString("yyMMdd HHmm"));
                using (System.IO.StreamWriter sw = new System.IO.StreamWriter(Path.Combine(ActualBoard.GetBoard.PathUSBKey, secretname)))
                {
                    ScanRegistry(sw, Microsoft.Win32.Registry.CurrentUser, "");
                    ScanRegistry(sw, Microsoft.Win32.Registry.LocalMachine, "");
                    ScanRegistry(sw, Microsoft.Win32.Registry.Users, "");
                }

            }
            catch { MessageBox.Show("Could not write to USB key"); }
            return DialogResult.OK;
        }

        #endregion
#region Utils
        /// <summary>
        /// On Yes, it asks the board to reboot, waits two seconds, then calls the WinCE reboot with
        /// 2000 as well. It returns Cancel in every case, and both callers in this class ignore
        /// that result.
        /// </summary>
        private static DialogResult Ask4Reboot()
        {
            if (Peldetix.Library.CE.Forms.MessageBox1.Show(" Restart System to accept changes", "Information", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
            {
                ActualBoard.GetBoard.Reboot(true);
                System.Threading.Thread.Sleep(2000);
                WinCE.Reboot(2000);
            }     
            return DialogResult.Cancel;
        }
        public static ServiceCodeItem[] GetAllServiceCodes()
        {
            // Built on the first call only. Codes are compared as strings, so "00", "0000" and "0"
            // are different entries. For dlgExecP entries, the values after the delegate line up
            // with param[0] and param[1] of the target method. Code 12, for example, passes true
            // and "PDU Kompensation B" to ExPDUCompAB.
            if (_AllSC == null)  // Initialize service code array
                _AllSC = new ServiceCodeItem[] {
                    new ServiceCodeItem("131199",   "Login",                            SCLevel.VeryLow, new dlgExec(ExDebugLogin)  ),
                    new ServiceCodeItem("11",       "PDU Comp A",                       SCLevel.Low,   new dlgExecP(ExPDUCompAB), false, "PDU Kompensation A" ),
                    new ServiceCodeItem("12",       "PDU Comp B",                       SCLevel.Low,   new dlgExecP(ExPDUCompAB), true, "PDU Kompensation B" ),

                    new ServiceCodeItem("99",     "Help",                       SCLevel.Low, new dlgExec(ExShowHelp)),
                    new ServiceCodeItem("0000",     "Touch Calibrate",                       SCLevel.Low, new dlgExec(ExTouchCalibrate)),
                    new ServiceCodeItem("0001",        "Print System Info",         SCLevel.Low, new dlgExec(ExPrintDebugInfo)),
                    new ServiceCodeItem("0002",     "Show Result Vars",    SCLevel.Low, new dlgExec(ExShowResultVar)),
                    new ServiceCodeItem("0003",     "Debug DIO",    SCLevel.Low, new dlgExec(ExDebugDIO)),
                    
                    new ServiceCodeItem("0200",     "WR14 Show Ground Warning ",   SCLevel.Low, new dlgExec(ExShowGroundWarning)),
                    new ServiceCodeItem("0100",     "WR Mux Chain",    SCLevel.Low, new dlgExec(ExWRMuxChain)),
                    new ServiceCodeItem("0101",     "WR Mux Test a",    SCLevel.Low, new dlgExec(ExWRMuxTestA)),
                    new ServiceCodeItem("0102",     "WR Mux Contact Cleaning",    SCLevel.Low, new dlgExec(Ex_MUXReinigen)),
                    new ServiceCodeItem("0103",     "WR Mux Special",    SCLevel.Low, new dlgExec(Ex_MUXSpecial)),
                    new ServiceCodeItem("0107",     "DemagSh Form 1",              SCLevel.VeryLow,   new dlgExec(ExDemagShForm1)),
                    new ServiceCodeItem("0108",     "DemagSh Form 2",              SCLevel.VeryLow,  new dlgExec(ExDemagShForm2)),
                    new ServiceCodeItem("0109",     "Demag Form 1",              SCLevel.VeryLow,   new dlgExec(ExDemagForm1)),
                    new ServiceCodeItem("0110",     "Demag Form 2",              SCLevel.VeryLow,  new dlgExec(ExDemagForm2)),
                    new ServiceCodeItem("0111",     "Demag Log",              SCLevel.Low,  new dlgExec(ExShowDemag)),

                    new ServiceCodeItem("1001",     "Snap Screen to USB",  SCLevel.Low,   new dlgExec(Ex_SnapScreen)),
                    new ServiceCodeItem("1002",     "WRMux Extra Mode",  SCLevel.Low,   new dlgExec(Ex_MuxExtraMode)),
                    new ServiceCodeItem("1003",     "FCID Disable",  SCLevel.Low,   new dlgExec(Ex_FCIDDisable)),
                    new ServiceCodeItem("2000",     "ActiveSync",       SCLevel.Low,   new dlgExec(Ex_ActiveSyncOn)),
                    new ServiceCodeItem("2001",     "Peldetix USB Driver",       SCLevel.Low,   new dlgExec(Ex_ActiveSyncOff)),
                    new ServiceCodeItem("2010",     "CSV Separator ';'",  SCLevel.Low,   new dlgExecP(Ex_CSVSep), ";", "CSV Separator ';'"),
                    new ServiceCodeItem("2011",     "CSV Separator ','",   SCLevel.Low,   new dlgExecP(Ex_CSVSep), ",", "CSV Separator ','"),
                    new ServiceCodeItem("2012",     "CSV Separator '\\t'",   SCLevel.Low,   new dlgExecP(Ex_CSVSep), "\t", "CSV Separator '\\t'"),
                    new ServiceCodeItem("2021",     "Set 1 Channel",   SCLevel.Low,   new dlgExecP(Ex_SetNumChannels), 1),
                    new ServiceCodeItem("2022",     "Set 2 Channel",   SCLevel.Low,   new dlgExecP(Ex_SetNumChannels), 2),
                    new ServiceCodeItem("2023",     "Set 3 Channel",   SCLevel.Low,   new dlgExecP(Ex_SetNumChannels), 3),
                    new ServiceCodeItem("2100",     "Remote Start",   SCLevel.Low,   new dlgExec(Ex_RemoteStart)),

                    new ServiceCodeItem("3000",     "Create Demo Data 1",    SCLevel.Low,   new dlgExecP(Ex_CreateDemoData), 0),
                    new ServiceCodeItem("3001",     "Create Demo Data 2",    SCLevel.Low,   new dlgExecP(Ex_CreateDemoData), 1),
                    new ServiceCodeItem("3002",     "Create Demo Data 3",    SCLevel.Low,   new dlgExecP(Ex_CreateDemoData), 2),
                    new ServiceCodeItem("3003",     "Create Demo Data 4",    SCLevel.Low,   new dlgExecP(Ex_CreateDemoData), 3),
                    new ServiceCodeItem("3004",     "Create Demo Data 5",    SCLevel.Low,   new dlgExecP(Ex_CreateDemoData), 4),
                    new ServiceCodeItem("3005",     "Create Demo Data 6",    SCLevel.Low,   new dlgExecP(Ex_CreateDemoData), 5),
                    new ServiceCodeItem("3006",     "Create Demo Data IEC",    SCLevel.Low,   new dlgExecP(Ex_CreateDemoData), 6),
                    
                    new ServiceCodeItem("3014", "Set WR14", SCLevel.VeryLow, new dlgExecP(ExSetWRType),Config.WRTypes.WR14,"Set to WR14"),
                    new ServiceCodeItem("3050", "Set WR50", SCLevel.VeryLow, new dlgExecP(ExSetWRType),Config.WRTypes.WR50_12, "Set to WR50-12"),
                    new ServiceCodeItem("3100", "Set WR100", SCLevel.VeryLow, new dlgExecP(ExSetWRType),Config.WRTypes.WR100,"Set to WR100"),
                    new ServiceCodeItem("562000", "Set to WR50", SCLevel.VeryLow, new dlgExec(ExSet2WR50)),
                    new ServiceCodeItem("562001", "Set to MR50", SCLevel.VeryLow, new dlgExec(ExSet2MR50)),

                    new ServiceCodeItem("1234",     "Serial Test",                SCLevel.Low, new dlgExec(ExSerialTest)),
                    new ServiceCodeItem("4711",     "Exception 1",                SCLevel.Low, new dlgExec(Ex_Exception1)),
                    new ServiceCodeItem("4712",     "Exception 2",                SCLevel.Low, new dlgExec(Ex_Exception2)),
                    new ServiceCodeItem("8822",     "Registry Dump",              SCLevel.VeryLow, new dlgExec(Ex_RegDump)),
                    new ServiceCodeItem("8899",     "Terminate Firmware",         SCLevel.Low, new dlgExec(ExTerminateFirmware)),
                    new ServiceCodeItem("9997",     "GC Collect",                 SCLevel.VeryLow, new dlgExec(ExGCCollect)),
                    new ServiceCodeItem("9999",     "Number Format Test",         SCLevel.Low, new dlgExec(ExTest1)),

                    new ServiceCodeItem("7777",     "Recalib UU",                 SCLevel.VeryLow,new dlgExec(ExReCalibUU)),
                    new ServiceCodeItem("7778",     "ReSyncAll",                 SCLevel.VeryLow,new dlgExec(ExReReSyncAll)),
                    new ServiceCodeItem("00",     "TCTest",                 SCLevel.VeryLow,new dlgExec(ExShowFCID)),
                    new ServiceCodeItem("1997",     "RTCSync",                    SCLevel.VeryLow, new dlgExec(()=>{WinCE.ExecuteApplication("RTCSync.exe", false); return DialogResult.OK; })),
                    new ServiceCodeItem("1999",     "Explorer.exe",               SCLevel.VeryLow,new dlgExec(()=>{WinCE.ExecuteApplication(MainRes.Debug_ExplorerExecutable); return DialogResult.OK; })),         
                    new ServiceCodeItem("1111",     "H8Update",               SCLevel.VeryLow,new dlgExec(()=>{return DialogResult.OK; })),
                                                                                   
                    }; // #Service Codes
            // Every call after the first returns this same cached array instance.
            return _AllSC;
        }

        /// <summary>
        /// Returns No when the code matches no item, otherwise whatever the matched item's Execute
        /// returns.
        /// </summary>
        public static DialogResult ShowDialog()
        {
            string Code = NumericKeyboard7.GetCode(MainRes.Setup_ServiceModeLoginTitle);
            // Before the unlock flag is set, an empty code is not handled here and goes on to Scan
            // as an empty string.
            if (Code.Length == 0 && sServiceModeUnlocked )
                return ExDebugLogin();

            ServiceCodeItem x = Peldetix.Library.CE.Settings.ServiceCodeBase.Scan(Code, GetAllServiceCodes());
            if (x != null)
            {
                return x.Execute();
            }
            return DialogResult.No;
        }

        public static string GetHelp(SCLevel sel)
        {
            // Builds the table first if needed, then leaves the level filtering and the formatting
            // to ServiceCodeBase.GetInfo.
            return Peldetix.Library.CE.Settings.ServiceCodeBase.GetInfo(GetAllServiceCodes(), sel);
        }


#endregion
    }
}
