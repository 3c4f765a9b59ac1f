/*
 * A maximized debug shell form whose menu launches system tools, toggles device settings and fills
 * one multiline text box with diagnostic text. On load the text box gets the system report built
 * by GetSysInfo, and the menu check marks are set from the Config singleton. Most toggle handlers
 * flip a Config value and mirror it on the menu item. ActiveSync instead takes its new state from
 * the menu check mark, and that check mark is written back to Config only in OnClosing. Exit
 * Firmware closes the form with DialogResult.Abort so the caller can tell it apart from the None
 * set in the constructor. Other items replace the text box with the log or help text, or open
 * separate debug forms.
 */
using System;
using System.Windows.Forms;
using Resco.Controls.AdvancedList;
using Peldetix.Firmware.BaseBoards;
using Peldetix.Library.CE;
using Peldetix.Library.CE.Forms;
using Peldetix.Library.CE.Controls;
using Peldetix.Library.CTD;
using Peldetix.Library.CE.BaseBoards;
using Peldetix.Library.CE.Settings;
using Peldetix.Firmware.Drivers.Prt;
using Peldetix.Firmware.Settings;
using Peldetix.Firmware.TR.Settings;
using System.Reflection;
using System.Text;
using System.IO;
using Peldetix.Firmware.Res;
using Peldetix.Library.CE;
using Peldetix.Library.CE.Forms;
using Peldetix.Library.CE.Settings;
using Peldetix.Firmware.Res;
using Peldetix.Library.CTD;
using Peldetix.Library.CE.Controls;
using Peldetix.Library.CE.Drivers;
using Peldetix.Library.CE.Settings;
using Peldetix.Library.CTD;
using Peldetix.Firmware.Res;
using System.Reflection;
using Peldetix.Firmware.Drivers.Prt;
using System.Collections.Generic;
using System;

namespace Peldetix.Firmware.Capo
{
    /// <summary>
    /// Besides its controls, the form keeps the device control passed to its constructor and a
    /// Config reference shared by all instances.
    /// </summary>
    internal class DebugMonitor : ExtendedForm
    {
        private MainMenu mnuMain;
        private MenuItem mnuTools;
        private MenuItem mnuToolsCalibrateTouchscreen;
        private MenuItem mnuToolsSuspend;
        private MenuItem mnuToolsReboot;
        private MenuItem mnuSeparator1;
        private TextBox txtInfo; 
        private MenuItem mnuToolsPrintDiagnostics;
        private MenuItem mnuSeparator0;
        private MenuItem mnuToolsExitFirmware;
        private MenuItem mnuToolsRotateDisplay;
        private MenuItem mnuExecuteExplorer;
        private MenuItem mnuExecuteControlPanel;
        private MenuItem mnuSeparator2;
        private MenuItem mnuExecute;
        private MenuItem mnuDebug;
        private MenuItem mnuDebugTrace;
        private MenuItem mnuConfig;
        private MenuItem mnuConfigSeparator;
        private MenuItem mnuConfigActiveSync;
        private MenuItem menuItem1;
        private MenuItem menuItem2;
        private MenuItem mnuDebugMessages;
        private MenuItem menuItem3;
        private MenuItem mnuToolsSnapScreen;
        private MenuItem mnuShowLog;
        private MenuItem mnuToolsSnapScreenPrt;
        private MenuItem menuItem4;
        private MenuItem menuItem5;
        private MenuItem menuItem6;
        
        private IDeviceControl _dc;
        /// <summary>
        /// Captured once by the static constructor and read by RefreshSnaps, OnClosing, the snap
        /// handlers and GetSysInfo; the other handlers call Config.GetInstance directly.
        /// </summary>
        private static Config _config;

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds five top-level menus (Exec, Tools, Debug, Config, Snap), wires each item to its
        /// handler, and hooks Load and Resize so the text box is filled and sized at run time.
        /// </summary>
        private void InitializeComponent()
        {
            this.mnuMain = new System.Windows.Forms.MainMenu();
            this.mnuExecute = new System.Windows.Forms.MenuItem();
            this.mnuExecuteExplorer = new System.Windows.Forms.MenuItem();
            this.mnuExecuteControlPanel = new System.Windows.Forms.MenuItem();
            this.mnuTools = new System.Windows.Forms.MenuItem();
            this.mnuToolsPrintDiagnostics = new System.Windows.Forms.MenuItem();
            this.mnuSeparator0 = new System.Windows.Forms.MenuItem();
            this.mnuToolsCalibrateTouchscreen = new System.Windows.Forms.MenuItem();
            this.mnuToolsRotateDisplay = new System.Windows.Forms.MenuItem();
            this.menuItem6 = new System.Windows.Forms.MenuItem();
            this.mnuSeparator1 = new System.Windows.Forms.MenuItem();
            this.mnuToolsSuspend = new System.Windows.Forms.MenuItem();
            this.mnuToolsReboot = new System.Windows.Forms.MenuItem();
            this.mnuSeparator2 = new System.Windows.Forms.MenuItem();
            this.mnuToolsExitFirmware = new System.Windows.Forms.MenuItem();
            this.mnuDebug = new System.Windows.Forms.MenuItem();
            this.mnuDebugTrace = new System.Windows.Forms.MenuItem();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.mnuDebugMessages = new System.Windows.Forms.MenuItem();
            this.menuItem3 = new System.Windows.Forms.MenuItem();
            this.mnuShowLog = new System.Windows.Forms.MenuItem();
            this.menuItem5 = new System.Windows.Forms.MenuItem();
            this.mnuConfig = new System.Windows.Forms.MenuItem();
            this.mnuConfigSeparator = new System.Windows.Forms.MenuItem();
            this.mnuConfigActiveSync = new System.Windows.Forms.MenuItem();
            this.menuItem4 = new System.Windows.Forms.MenuItem();
            this.mnuToolsSnapScreen = new System.Windows.Forms.MenuItem();
            this.mnuToolsSnapScreenPrt = new System.Windows.Forms.MenuItem();
            this.txtInfo = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // mnuMain
            // 
            this.mnuMain.MenuItems.Add(this.mnuExecute);
            this.mnuMain.MenuItems.Add(this.mnuTools);
            this.mnuMain.MenuItems.Add(this.mnuDebug);
            this.mnuMain.MenuItems.Add(this.mnuConfig);
            this.mnuMain.MenuItems.Add(this.menuItem4);
            // 
            // mnuExecute
            // 
            this.mnuExecute.MenuItems.Add(this.mnuExecuteExplorer);
            this.mnuExecute.MenuItems.Add(this.mnuExecuteControlPanel);
            this.mnuExecute.Text = "&Exec";
            // 
            // mnuExecuteExplorer
            // 
            this.mnuExecuteExplorer.Text = "&Explorer...";
            this.mnuExecuteExplorer.Click += new System.EventHandler(this.mnuExecuteExplorer_Click);
            // 
            // mnuExecuteControlPanel
            // 
            this.mnuExecuteControlPanel.Text = "Windows Settings...";
            this.mnuExecuteControlPanel.Click += new System.EventHandler(this.mnuExecuteControlPanel_Click);
            // 
            // mnuTools
            // 
            this.mnuTools.MenuItems.Add(this.mnuToolsPrintDiagnostics);
            this.mnuTools.MenuItems.Add(this.mnuSeparator0);
            this.mnuTools.MenuItems.Add(this.mnuToolsCalibrateTouchscreen);
            this.mnuTools.MenuItems.Add(this.mnuToolsRotateDisplay);
            this.mnuTools.MenuItems.Add(this.menuItem6);
            this.mnuTools.MenuItems.Add(this.mnuSeparator1);
            this.mnuTools.MenuItems.Add(this.mnuToolsSuspend);
            this.mnuTools.MenuItems.Add(this.mnuToolsReboot);
            this.mnuTools.MenuItems.Add(this.mnuSeparator2);
            this.mnuTools.MenuItems.Add(this.mnuToolsExitFirmware);
            this.mnuTools.Text = "&Tools";
            // 
            // mnuToolsPrintDiagnostics
            // 
            this.mnuToolsPrintDiagnostics.Text = "&Print Diagnostics";
            this.mnuToolsPrintDiagnostics.Click += new System.EventHandler(this.mnuToolsPrintDiagnostics_Click);
            // 
            // mnuSeparator0
            // 
            this.mnuSeparator0.Text = "-";
            // 
            // mnuToolsCalibrateTouchscreen
            // 
            this.mnuToolsCalibrateTouchscreen.Text = "Calibrate &Touchscreen...";
            this.mnuToolsCalibrateTouchscreen.Click += new System.EventHandler(this.mnuToolsCalibrateTouchscreen_Click);
            // 
            // mnuToolsRotateDisplay
            // 
            this.mnuToolsRotateDisplay.Text = "Rotate &Display";
            this.mnuToolsRotateDisplay.Click += new System.EventHandler(this.mnuToolsRotateDisplay_Click);
            // 
            // menuItem6
            // 
            this.menuItem6.Text = "Relais Test";
            this.menuItem6.Click += new System.EventHandler(this.mnuStartRelaisTest_Click);
            // 
            // mnuSeparator1
            // 
            this.mnuSeparator1.Text = "-";
            // 
            // mnuToolsSuspend
            // 
            this.mnuToolsSuspend.Text = "&Suspend";
            this.mnuToolsSuspend.Click += new System.EventHandler(this.mnuToolsSuspend_Click);
            // 
            // mnuToolsReboot
            // 
            this.mnuToolsReboot.Text = "&Reboot";
            this.mnuToolsReboot.Click += new System.EventHandler(this.mnuToolsReboot_Click);
            // 
            // mnuSeparator2
            // 
            this.mnuSeparator2.Text = "-";
            // 
            // mnuToolsExitFirmware
            // 
            this.mnuToolsExitFirmware.Text = "Exit Firmware";
            this.mnuToolsExitFirmware.Click += new System.EventHandler(this.mnuToolsExitFirmware_Click);
            // 
            // mnuDebug
            // 
            this.mnuDebug.MenuItems.Add(this.mnuDebugTrace);
            this.mnuDebug.MenuItems.Add(this.menuItem1);
            this.mnuDebug.MenuItems.Add(this.menuItem2);
            this.mnuDebug.MenuItems.Add(this.mnuDebugMessages);
            this.mnuDebug.MenuItems.Add(this.menuItem3);
            this.mnuDebug.MenuItems.Add(this.mnuShowLog);
            this.mnuDebug.MenuItems.Add(this.menuItem5);
            this.mnuDebug.Text = "&Debug";
            // 
            // mnuDebugTrace
            // 
            this.mnuDebugTrace.Text = "Trace";
            this.mnuDebugTrace.Click += new System.EventHandler(this.mnuDebugTrace_Click);
            // 
            // menuItem1
            // 
            this.menuItem1.Text = "DIO";
            this.menuItem1.Click += new System.EventHandler(this.mnuDioTest_Click);
            // 
            // menuItem2
            // 
            this.menuItem2.Text = "Variables";
            this.menuItem2.Click += new System.EventHandler(this.mnuShowVariables_Click);
            // 
            // mnuDebugMessages
            // 
            this.mnuDebugMessages.Text = "Messages";
            this.mnuDebugMessages.Click += new System.EventHandler(this.mnuDebugMessages_Click);
            // 
            // menuItem3
            // 
            this.menuItem3.Text = "Buttons";
            this.menuItem3.Click += new System.EventHandler(this.mnuButtonColor_Click);
            // 
            // mnuShowLog
            // 
            this.mnuShowLog.Text = "Show Log File";
            this.mnuShowLog.Click += new System.EventHandler(this.mnuShowLog_Click);
            // 
            // menuItem5
            // 
            this.menuItem5.Text = "Show Help File";
            this.menuItem5.Click += new System.EventHandler(this.mnuGetHelpText_Click);
            // 
            // mnuConfig
            // 
            this.mnuConfig.MenuItems.Add(this.mnuConfigSeparator);
            this.mnuConfig.MenuItems.Add(this.mnuConfigActiveSync);
            this.mnuConfig.Text = "Config";
            // 
            // mnuConfigSeparator
            // 
            this.mnuConfigSeparator.Text = "-";
            // 
            // mnuConfigActiveSync
            // 
            this.mnuConfigActiveSync.Text = "&ActiveSync";
            this.mnuConfigActiveSync.Click += new System.EventHandler(this.mnuConfigActiveSync_Click);
            // 
            // menuItem4
            // 
            this.menuItem4.MenuItems.Add(this.mnuToolsSnapScreen);
            this.menuItem4.MenuItems.Add(this.mnuToolsSnapScreenPrt);
            this.menuItem4.Text = "Snap";
            // 
            // mnuToolsSnapScreen
            // 
            this.mnuToolsSnapScreen.Text = "Snap Screen";
            this.mnuToolsSnapScreen.Click += new System.EventHandler(this.mnuToolsSnapScreen_Click);
            // 
            // mnuToolsSnapScreenPrt
            // 
            this.mnuToolsSnapScreenPrt.Text = "Snap Screen Print";
            this.mnuToolsSnapScreenPrt.Click += new System.EventHandler(this.mnuToolsSnapScreenPrt_Click);
            // 
            // txtInfo
            // 
            this.txtInfo.BackColor = System.Drawing.Color.DarkBlue;
            this.txtInfo.Font = new System.Drawing.Font("Courier New", 8F, System.Drawing.FontStyle.Regular);
            this.txtInfo.ForeColor = System.Drawing.SystemColors.Info;
            this.txtInfo.Location = new System.Drawing.Point(3, 34);
            this.txtInfo.Multiline = true;
            this.txtInfo.Name = "txtInfo";
            this.txtInfo.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.txtInfo.Size = new System.Drawing.Size(89, 42);
            this.txtInfo.TabIndex = 0;
            // 
            // DebugMonitor
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(638, 455);
            this.Controls.Add(this.txtInfo);
            this.MaximizeBox = false;
            this.Menu = this.mnuMain;
            this.MinimizeBox = false;
            this.Name = "DebugMonitor";
            this.Text = "Debug Shell";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Resize += new System.EventHandler(this.Debug_Resize);
            this.Load += new System.EventHandler(this.Debug_Load);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Runs before the first use of the type, so the static GetSysInfo can read _config even
        /// when no form exists.
        /// </summary>
        static DebugMonitor()
        {
            _config = Config.GetInstance;
        }

        public DebugMonitor(IDeviceControl dc)
        {
            // Set before InitializeComponent so that the MainRes strings read later by the
            // handlers use the configured culture.
            MainRes.Culture = Config.GetInstance.Culture;

            this.InitializeComponent();
            _dc = dc;
            // Stays None unless Exit Firmware sets Abort, which lets the code that shows this form
            // detect a request to leave the firmware.
            DialogResult = DialogResult.None;
        }

        /// <summary>
        /// SnapScreen is treated as a mode: 1 checks Snap Screen, 2 checks Snap Screen Print, and
        /// any other value (such as 0) clears both, so at most one item is ever checked.
        /// </summary>
        private void RefreshSnaps()
        {
            mnuToolsSnapScreenPrt.Checked = (_config.SnapScreen.Value == 2);
            mnuToolsSnapScreen.Checked    = (_config.SnapScreen.Value == 1);
        }
        /// <summary>
        /// Builds the report first, then syncs the check marks for rotation, host trace, ActiveSync
        /// and snap mode from Config.
        /// </summary>
        private void Debug_Load(object sender, EventArgs e)
        {
            RefreshGeneralInfo();
            Config c = Config.GetInstance;
            mnuToolsRotateDisplay.Checked = c.RotateDisplay.Value;
            mnuDebugTrace.Checked = c.DebugHostTrace;
            mnuConfigActiveSync.Checked = c.ActiveSync;
            RefreshSnaps();
        }

        private void Debug_Resize(object sender, EventArgs e)
        {
            // Puts the text box 26 pixels below the client top and makes it as wide as the form;
            // for example, a 455-pixel-high client area gives a 429-pixel-high box.
            this.txtInfo.Bounds = new System.Drawing.Rectangle(this.Bounds.Left, this.ClientRectangle.Top+26, this.Bounds.Width, this.ClientRectangle.Height-26);
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            // The ActiveSync click handler only changes the check mark and the USB setting, so
            // Config records the new state only here, when the form closes.
            _config.ActiveSync = mnuConfigActiveSync.Checked;
            _config.Save();
            base.OnClosing(e);
        }

        private void mnuExecuteExplorer_Click(object sender, EventArgs e)
        {
            WinCE.ExecuteApplication(MainRes.Debug_ExplorerExecutable);
        }

        private void mnuExecuteControlPanel_Click(object sender, EventArgs e)
        {
            WinCE.ExecuteApplication(MainRes.Debug_ControlPanelExecutable);
        }

        private void mnuExecuteNetDCUConfigUtility_Click(object sender, EventArgs e)
        {
            // Shows a warning box only when WinCE.ExecuteApplication reports failure.
            if (!WinCE.ExecuteApplication(MainRes.Debug_NetDCUConfigUtilityExecutable))
            {

                MessageBox1.Show(MainRes.Debug_NetDCUConfigUtilityFailedText,
                                         MainRes.Debug_NetDCUConfigUtilityFailedTitle,
                                         MessageBoxButtons.OK,
                                         MessageBoxIcon.Warning);
            }
        }

        private void mnuToolsPrintDiagnostics_Click(object sender, EventArgs e)
        {
            UniversalPrinter p = UniversalPrinter.GetInstance;
            // Prints whatever the text box currently holds, which may be the system report, the
            // log or the help text.
            p.PrintDiagnostics(txtInfo.Text);
        }

        private void mnuToolsCalibrateTouchscreen_Click(object sender, EventArgs e)
        {
            bool success = WinCE.CalibrateTouchscreen();
            if (!success)
            {
                MessageBox1.Show(MainRes.Debug_CalibrateTouchscreenFailedText,
                                         MainRes.Debug_CalibrateTouchscreenFailedTitle,
                                         MessageBoxButtons.OK,
                                         MessageBoxIcon.Warning);
            }
        }

        private void mnuToolsRotateDisplay_Click(object sender, EventArgs e)
        {
            Config c = Config.GetInstance;
            // The new state comes from the stored setting, not the menu check mark, so the two
            // cannot drift apart. It is applied to the display, stored, and saved at once.
            bool newMState = !c.RotateDisplay.Value;

            mnuToolsRotateDisplay.Checked = newMState;
            WinCE.SetDisplayRotation(newMState ? WinCE.DisplayOrientation.Rotated180 : WinCE.DisplayOrientation.Normal);
            c.RotateDisplay.Value = newMState;
            c.Save();
        }

        private void mnuToolsSuspend_Click(object sender, EventArgs e)
        {
            WinCE.Suspend();
            // The confirmation appears once WinCE.Suspend returns.
            MessageBox1.Show(MainRes.Debug_SuspendSuccessfullyExecutedText, MainRes.Debug_SuspendSuccessfullyExecutedTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void mnuToolsReboot_Click(object sender, EventArgs e)
        {
            RebootForm.Reboot(500);
        }

        private void mnuToolsExitFirmware_Click(object sender, EventArgs e)
        {
            // Setting Abort and then calling Close ends the form with a result the caller can
            // check.
            DialogResult = DialogResult.Abort;
            Close();
        }

        private void mnuDebugTrace_Click(object sender, EventArgs e)
        {
            Config c = Config.GetInstance;
            // Only changes the in-memory flag; this handler does not call Save.
            bool newState = !c.DebugHostTrace;

            mnuDebugTrace.Checked = newState;
            c.DebugHostTrace = newState;
        }


 
       
 
        #region Toolbox

        /// <summary>
        /// Builds the manufacturer string from the device type and serial number, for example
        /// "CAPO12, " followed by the serial. It passes that string with the enable flag to UsbFn
        /// on the current board, then suspends the device.
        /// </summary>
        public static void EnableActiveSync(bool Enable)
        {
            string MyManufacturer;
            if (DeviceControlDev.GetInstance().Device.isCAPO12)
            {
                MyManufacturer = string.Format("CAPO12, {0}", Config.GetInstance.SerialNumber);
            }
            else
            {
                MyManufacturer = string.Format("CAPO2.5, {0}", Config.GetInstance.SerialNumber);
            }
            UsbFn UsbFn1 = new UsbFn((Peldetix.Library.CE.BaseBoards.BaseBoard)ActualBoard.GetBoard, 0x5A9);
            UsbFn1.SetActiveSyncConnection(Enable, MyManufacturer);
            WinCE.Suspend();
        }

        #endregion

        private void mnuConfigActiveSync_Click(object sender, EventArgs e)
        {
            // The new state is the inverse of the current check mark, not of Config. Because
            // EnableActiveSync ends with WinCE.Suspend, choosing this item suspends the device.
            bool newState = !mnuConfigActiveSync.Checked;

            mnuConfigActiveSync.Checked = newState;
            EnableActiveSync(newState);
        }


        #region SysInfo

        /// <summary>
        /// Builds the report in fixed order: path, files, disk and SD memory, kernel, CPU,
        /// database, base board, device parameters, options and adjustment. If any step throws, the
        /// report stops there and two blank lines and the exception message are appended, so a
        /// partial report is returned instead of an exception.
        /// </summary>
        public static string GetSysInfo
        {
            get
            {
                StringBuilder strInfo = new StringBuilder();
                string path = null;

                try
                {
                    DeviceControlDev dc = DeviceControlDev.GetInstance();

                    path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetName().CodeBase);
                    strInfo.AppendFormat("Application Path:\r\n{0}\r\n\r\n", path);

                    IBoard board = ActualBoard.GetBoard;
                    GetAllFileInfo(strInfo);

                    strInfo.AppendLine();

                    //MEM
                    strInfo.AppendLine("Memory Disk:");
                    WinCE.MemInf mi = WinCE.GetMemoryInfo(ActualBoard.GetBoard.PathDisk);
                    strInfo.AppendFormat("{0}MB/{1}MB ({2}% free)\r\n", mi.lpTotalNumberOfUsedMB, mi.lpTotalNumberOfMB, mi.lpTotalNumberOfFreePercent);
                    strInfo.AppendLine();

                    strInfo.AppendLine("Memory SD:");
                    mi = WinCE.GetMemoryInfo(ActualBoard.GetBoard.PathSDCard);
                    strInfo.AppendFormat("{0}MB/{1}MB ({2}% free)\r\n", mi.lpTotalNumberOfUsedMB, mi.lpTotalNumberOfMB, mi.lpTotalNumberOfFreePercent);
                    strInfo.AppendLine();


                    KernelInfo ki = board.GetKernelInfo;
                    strInfo.Append("Kernel:\r\n");
                    strInfo.AppendFormat(" Vers:   {0}\r\n", ki.Version);
                    strInfo.AppendFormat(" Date:   {0}\r\n", ki.Date);
                    strInfo.AppendFormat(" Image:  {0}\r\n", ki.SDImage);
                    strInfo.AppendLine();

                    // CPU
                    strInfo.AppendLine("CPU");
                    strInfo.AppendFormat(" Board:  {0}\r\n", ki.Name);
                    strInfo.AppendFormat(" CPU:    {0} {1}\r\n", ki.CPUName, ki.Freq);
                    strInfo.AppendFormat(" HW:     {0}\r\n", ki.CPUBoard);
                    strInfo.AppendFormat(" SN:     {0}\r\n", ki.CPUSN);
                    // Clock speeds are read and listed only on boards whose isT20iMX6 is false.
                    if (!ActualBoard.GetBoard.isT20iMX6)
                    {
                        SysInfoProcessor.strSystemSpeeds ss = SysInfoProcessor.GetSystemSpeeds();
                        strInfo.AppendFormat(" Clock:  CPU={0},BUS={1},RAM={2}\r\n", ss.CpuSpeed, ss.BusSpeed, ss.RamSpeed);
                    }
                    strInfo.AppendLine();


                    //DB
                    string dbPath = FileSystem.BuildPath(path, "Database");
                    // The Database section appears only when the folder exists, and it counts only
                    // .xml files.
                    if (Directory.Exists(dbPath))
                    {
                        int fileCount = Directory.GetFiles(dbPath, "*.xml").Length;
                        strInfo.AppendLine("Database");
                        strInfo.AppendFormat("{0} File(s)", fileCount);
                        strInfo.AppendLine();
                        strInfo.AppendLine();
                    }

                    // BaseBoard
                    BaseBoardInfo bi = board.GetBaseBoardInfo;
                    strInfo.AppendLine("BaseBoard");
                    strInfo.AppendLine(" Vers:   " + bi.Vers.ToString(2));
                    strInfo.AppendLine(" HW:     " + bi.RAN);
                    strInfo.AppendLine();



                    // Device 
                    DeviceParameter p = _config.DeviceControl.Device;

                    p.ListAllParameter(strInfo);

                    strInfo.Append(" Opt:   ");
                    p.Options.ListAllActiveOptions(strInfo, false);
                    if (Config.GetInstance.NoVoltageAdjust.Value)
                    {
                        // A comma is added only when ListAllActiveOptions wrote something after
                        // the label. With no active options the line reads " Opt:   NoUAdj";
                        // otherwise NoUAdj follows the last option after a comma.
                        if (strInfo[strInfo.Length-1] != ' ')
                            strInfo.Append(",");
                        strInfo.Append("NoUAdj");
                    }
                    strInfo.AppendLine();
                    strInfo.AppendLine();
                    p.AdjustmentInfo(strInfo);
                    strInfo.AppendLine();
                }
                catch (Exception e)
                {
                    strInfo.AppendLine();
                    strInfo.AppendLine();
                    strInfo.AppendLine(e.Message);
                }

                return strInfo.ToString();
            }
        }
        
        /// <summary>
        /// Marked obsolete with error set to true, so any call to it fails to compile. Each gain
        /// correction prints Re as a deviation from 1 in percent and Im in percent; for example, Re
        /// 1.0012 prints as 0.1200%.
        /// </summary>
        [Obsolete("use Deviceparameter.AdjustmentInfo()", true)]
        public static void AdjustmentInfo(StringBuilder strInfo, DeviceParameter p)
        {
            strInfo.AppendLine("Adjustment:");

            foreach (sParameter.clGainKorr ge in p.Parameter.GainKorr)
            {
                strInfo.AppendFormat(" Cor({0,3},{1,6:F2})   {2,7:F4}%,{3,7:F4}% \r\n",
                                     ge.Name, ge.Freq, (ge.Re - 1.0F) * 100, ge.Im * 100);
            }

            foreach (KeyValuePair<string, object> item in p.Parameter.CalibInfo)
            {
                strInfo.AppendFormat(" {0,-8} {1}\r\n", item.Key, item.Value);
            }

            strInfo.AppendLine();
        }


        /// <summary>
        /// Replaces the text box contents with a freshly built report and moves the caret to just
        /// after the first character.
        /// </summary>
        private void RefreshGeneralInfo()
        {
            txtInfo.Text = GetSysInfo;
            this.txtInfo.SelectionStart = 1;
        }

        /// <summary>
        /// Lists the .exe and .dll files in the application folder, followed by the .exe files in
        /// the sibling test folder. The test folder is skipped when it is missing.
        /// </summary>
        public static void GetAllFileInfo(StringBuilder strInfo)
        {
            strInfo.AppendLine("Files:");

            string path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetName().CodeBase);

            string[] sfFiles = Directory.GetFiles(path, "*.exe");
            AddFileInfo(strInfo, sfFiles);

            sfFiles = Directory.GetFiles(path, "*.dll");
            AddFileInfo(strInfo, sfFiles);

            // The ..\test\ segment is combined onto the application folder, so this looks for a
            // test folder next to it. Only .exe files are listed there.
            if (Directory.Exists(Path.Combine(path, @"..\test\")))
            {
                sfFiles = Directory.GetFiles(Path.Combine(path, @"..\test\"), "*.exe");
                AddFileInfo(strInfo, sfFiles);
            }
        }

        /// <summary>
        /// Writes one "name (version)" line per file. If reading a version throws, "?" is written
        /// instead, so one unreadable file does not stop the list or the report.
        /// </summary>
        public static void AddFileInfo(StringBuilder strInfo, string[] strFiles)
        {
            foreach (string file in strFiles)
            {
                string strFiV;
                try
                {
                    strFiV = FileVersion.GetFileVersion(file).ToString();
                }
                catch { strFiV = "?"; }

                strInfo.AppendFormat("{0} ({1})", Path.GetFileName(file), strFiV);

                strInfo.AppendLine();
            }
        }
        #endregion

        private void mnuDioTest_Click(object sender, EventArgs e)
        {
            // A new DIO form is created for each click and shown modally.
            DebugDIO form = new DebugDIO();
            form.ShowDialog();
        }

        private void mnuShowVariables_Click(object sender, EventArgs e)
        {
            // Reuses the single instance from GetInstance instead of creating a new form.
            DebugVariables form = DebugVariables.GetInstance;
            form.ShowDialog();
        }

        private void mnuDebugMessages_Click(object sender, EventArgs e)
        {
            DebugMessages2 form = DebugMessages2.GetInstance;
            form.ShowDialog();
        }

        private void mnuButtonColor_Click(object sender, EventArgs e)
        {
            // Shown modeless, so the debug shell stays usable while the color form is open.
            Peldetix.Controls.DebugVistaButtonColors form = new Peldetix.Controls.DebugVistaButtonColors();
            form.Show();
        }

        private void mnuToolsSnapScreen_Click(object sender, EventArgs e)
        {
            // Toggles between 0 and 1. If Snap Screen Print is active (2), choosing this item
            // switches to mode 1 rather than turning snapping off.
            int value = (_config.SnapScreen.Value == 1 ? 0 : 1);
            _config.SnapScreen.Value = value;
            RefreshSnaps();
        }

        private void mnuToolsSnapScreenPrt_Click(object sender, EventArgs e)
        {
            // Toggles between 0 and 2. If mode 1 is active, choosing this item switches to mode 2.
            int value = (_config.SnapScreen.Value == 2 ? 0 : 2);
            _config.SnapScreen.Value = value;
            RefreshSnaps();
        }

        private void mnuShowLog_Click(object sender, EventArgs e)
        {
            // Replaces the system report with the log text; Print Diagnostics will then print the
            // log.
            txtInfo.Text = Log.GetLogFile;
            txtInfo.SelectionStart = 1;
        }

        private void mnuGetHelpText_Click(object sender, EventArgs e)
        {
            // Shows the service-code help text for the operator level.
            txtInfo.Text = ServiceCode.GetHelpText(SCLevel.Operator);
            txtInfo.SelectionStart = 1;
        }

        private void mnuStartRelaisTest_Click(object sender, EventArgs e)
        {
            // The using block disposes the relay test form after its modal dialog closes.
            using (DebugRelaisTest drt = new DebugRelaisTest())
            {
                drt.ShowDialog();
            }
        }
    }

    }
