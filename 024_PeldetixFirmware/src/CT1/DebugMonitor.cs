/*
 * A maximized service form shows a text report of the system in a scrolling text box and offers
 * menus to launch shell tools, calibrate or rotate the display, suspend or reboot the device, open
 * debug dialogs and switch device settings. On load it fills the text box from GetSysInfo and
 * copies the rotation, trace, ActiveSync and snap settings from the Config singleton into menu
 * check marks. Most toggle handlers flip a Config value and then update the matching check mark.
 * Rotation is saved at once, but ActiveSync is written back and saved only when the form closes.
 * Exit Firmware closes the form with DialogResult Abort instead of the None set by the
 * constructor.
 */
namespace Peldetix.Firmware.CT1
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.IO;
	using System.Reflection;
	using System.Drawing;
	using System.Text;
	using System.Windows.Forms;
	using Peldetix.Library.CE;
	using Peldetix.Library.CE.BaseBoards;
	using Peldetix.Library.CE.Forms;
	using Peldetix.Library.CT1;
	using Peldetix.Controls;
	using Peldetix.Controls.CT1;
	using Peldetix.Firmware.Settings;
	using Peldetix.Firmware.Drivers.Prt;
	using Peldetix.Firmware.BaseBoards;
	using Language = Peldetix.Firmware.CT1.Res.MainResCT;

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
		private MenuItem mnuDebugMessages;
		private MenuItem menuItem3;
		private MenuItem mnuToolsSnapScreen;
		private MenuItem mnuShowLog;
		private MenuItem mnuToolsSnapScreenPrt;
		private MenuItem menuItem4;
		private MenuItem menuItem5;
		private MenuItem menuItem6;

		IDeviceControl _dc;
		/// <summary>
		/// Captured once when the type is first used; the snap handlers, RefreshSnaps and OnClosing
		/// read Config through this field, while the other handlers call Config.GetInstance again.
		/// </summary>
		static private Config _config = Config.GetInstance;

		#region displose

		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}

		#endregion

		#region initializecomponent

		private void InitializeComponent()
		{
			this.mnuMain = new MainMenu();
			this.mnuExecute = new MenuItem();
			this.mnuExecuteExplorer = new MenuItem();
			this.mnuExecuteControlPanel = new MenuItem();
			this.mnuTools = new MenuItem();
			this.mnuToolsPrintDiagnostics = new MenuItem();
			this.mnuSeparator0 = new MenuItem();
			this.mnuToolsCalibrateTouchscreen = new MenuItem();
			this.mnuToolsRotateDisplay = new MenuItem();
			this.menuItem6 = new MenuItem();
			this.mnuSeparator1 = new MenuItem();
			this.mnuToolsSuspend = new MenuItem();
			this.mnuToolsReboot = new MenuItem();
			this.mnuSeparator2 = new MenuItem();
			this.mnuToolsExitFirmware = new MenuItem();
			this.mnuDebug = new MenuItem();
			this.mnuDebugTrace = new MenuItem();
			this.menuItem1 = new MenuItem();
			this.mnuDebugMessages = new MenuItem();
			this.menuItem3 = new MenuItem();
			this.mnuShowLog = new MenuItem();
			this.menuItem5 = new MenuItem();
			this.mnuConfig = new MenuItem();
			this.mnuConfigSeparator = new MenuItem();
			this.mnuConfigActiveSync = new MenuItem();
			this.menuItem4 = new MenuItem();
			this.mnuToolsSnapScreen = new MenuItem();
			this.mnuToolsSnapScreenPrt = new MenuItem();
			this.txtInfo = new TextBox();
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
			this.mnuExecuteExplorer.Click += new EventHandler(this.mnuExecuteExplorer_Click);
			// 
			// mnuExecuteControlPanel
			// 
			this.mnuExecuteControlPanel.Text = "Windows Settings...";
			this.mnuExecuteControlPanel.Click += new EventHandler(this.mnuExecuteControlPanel_Click);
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
			this.mnuToolsPrintDiagnostics.Click += new EventHandler(this.mnuToolsPrintDiagnostics_Click);
			// 
			// mnuSeparator0
			// 
			this.mnuSeparator0.Text = "-";
			// 
			// mnuToolsCalibrateTouchscreen
			// 
			this.mnuToolsCalibrateTouchscreen.Text = "Calibrate &Touchscreen...";
			this.mnuToolsCalibrateTouchscreen.Click += new EventHandler(this.mnuToolsCalibrateTouchscreen_Click);
			// 
			// mnuToolsRotateDisplay
			// 
			this.mnuToolsRotateDisplay.Text = "Rotate &Display";
			this.mnuToolsRotateDisplay.Click += new EventHandler(this.mnuToolsRotateDisplay_Click);
			// 
			// menuItem6
			// 
			this.menuItem6.Text = "Relais Test";
			this.menuItem6.Click += new EventHandler(this.mnuStartRelaisTest_Click);
			// 
			// mnuSeparator1
			// 
			this.mnuSeparator1.Text = "-";
			// 
			// mnuToolsSuspend
			// 
			this.mnuToolsSuspend.Text = "&Suspend";
			this.mnuToolsSuspend.Click += new EventHandler(this.mnuToolsSuspend_Click);
			// 
			// mnuToolsReboot
			// 
			this.mnuToolsReboot.Text = "&Reboot";
			this.mnuToolsReboot.Click += new EventHandler(this.mnuToolsReboot_Click);
			// 
			// mnuSeparator2
			// 
			this.mnuSeparator2.Text = "-";
			// 
			// mnuToolsExitFirmware
			// 
			this.mnuToolsExitFirmware.Text = "Exit Firmware";
			this.mnuToolsExitFirmware.Click += new EventHandler(this.mnuToolsExitFirmware_Click);
			// 
			// mnuDebug
			// 
			this.mnuDebug.MenuItems.Add(this.mnuDebugTrace);
			this.mnuDebug.MenuItems.Add(this.menuItem1);
			this.mnuDebug.MenuItems.Add(this.mnuDebugMessages);
			this.mnuDebug.MenuItems.Add(this.menuItem3);
			this.mnuDebug.MenuItems.Add(this.mnuShowLog);
			this.mnuDebug.MenuItems.Add(this.menuItem5);
			this.mnuDebug.Text = "&Debug";
			// 
			// mnuDebugTrace
			// 
			this.mnuDebugTrace.Text = "Trace";
			this.mnuDebugTrace.Click += new EventHandler(this.mnuDebugTrace_Click);
			// 
			// menuItem1
			// 
			this.menuItem1.Text = "DIO";
			this.menuItem1.Click += new EventHandler(this.mnuDioTest_Click);
			// 
			// mnuDebugMessages
			// 
			this.mnuDebugMessages.Text = "Messages";
			this.mnuDebugMessages.Click += new EventHandler(this.mnuDebugMessages_Click);
			// 
			// menuItem3
			// 
			this.menuItem3.Text = "Buttons";
			this.menuItem3.Click += new EventHandler(this.mnuButtonColor_Click);
			// 
			// mnuShowLog
			// 
			this.mnuShowLog.Text = "Show Log File";
			this.mnuShowLog.Click += new EventHandler(this.mnuShowLog_Click);
			// 
			// menuItem5
			// 
			this.menuItem5.Text = "Show Help File";
			this.menuItem5.Click += new EventHandler(this.mnuGetHelpText_Click);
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
			this.mnuConfigActiveSync.Click += new EventHandler(this.mnuConfigActiveSync_Click);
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
			this.mnuToolsSnapScreen.Click += new EventHandler(this.mnuToolsSnapScreen_Click);
			// 
			// mnuToolsSnapScreenPrt
			// 
			this.mnuToolsSnapScreenPrt.Text = "Snap Screen Print";
			this.mnuToolsSnapScreenPrt.Click += new EventHandler(this.mnuToolsSnapScreenPrt_Click);
			// 
			// txtInfo
			// 
			this.txtInfo.BackColor = Color.DarkBlue;
			this.txtInfo.Font = new Font( "Courier New", 8F, FontStyle.Regular );
			this.txtInfo.ForeColor = SystemColors.Info;
			this.txtInfo.Location = new Point( 3, 34 );
			this.txtInfo.Multiline = true;
			this.txtInfo.Name = "txtInfo";
			this.txtInfo.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.txtInfo.Size = new Size( 89, 42 );
			this.txtInfo.TabIndex = 0;
			// 
			// DebugMonitor
			// 
			this.AutoScaleMode = AutoScaleMode.Inherit;
			this.ClientSize = new Size( 638, 455 );
			this.Controls.Add( this.txtInfo );
			this.MaximizeBox = false;
			this.Menu = this.mnuMain;
			this.MinimizeBox = false;
			this.Name = "DebugMonitor";
			this.Text = "Debug Shell";
			this.WindowState = FormWindowState.Maximized;
			this.Resize += new EventHandler( this.Debug_Resize );
			this.Load += new EventHandler( this.Debug_Load );
			this.ResumeLayout( false );
		}

		#endregion

		#region Constructors

		/// <summary>
		/// The resource culture is set from Config first, so every Language string read later by
		/// the handlers is in the configured language. DialogResult starts as None, and only Exit
		/// Firmware changes it.
		/// </summary>
		public DebugMonitor( IDeviceControl dc )
		{
			Language.Culture = Config.GetInstance.Culture;		// init language
			this.InitializeComponent();
			_dc = dc;
			this.DialogResult = DialogResult.None;
		}

		#endregion

		#region Methods

		/// <summary>
		/// Both check marks come from the single SnapScreen value, so at most one is checked, and
		/// None clears both.
		/// </summary>
		private void RefreshSnaps()
		{
			this.mnuToolsSnapScreenPrt.Checked = _config.SnapScreen.Value == (int) Config.ESnap.Printer;
			this.mnuToolsSnapScreen.Checked = _config.SnapScreen.Value == (int) Config.ESnap.Screenshot;
		}

		#endregion

		#region Events

		/// <summary>
		/// The report is built before the menu states are set, including the device read inside
		/// GetSysInfo, so the form appears only after that read returns.
		/// </summary>
		private void Debug_Load( object sender, EventArgs e )
		{
			this.RefreshGeneralInfo();

			Config c = Config.GetInstance;
			this.mnuToolsRotateDisplay.Checked = c.RotateDisplay.Value;
			this.mnuDebugTrace.Checked = c.DebugHostTrace;
			this.mnuConfigActiveSync.Checked = c.ActiveSync;
			this.RefreshSnaps();
		}

		private void Debug_Resize( object sender, EventArgs e )
		{
			// The text box fills the client area below a 26-pixel band; for example, a client
			// height of 455 gives the box a height of 429.
			this.txtInfo.Bounds = new Rectangle( this.Bounds.Left, this.ClientRectangle.Top + 26, this.Bounds.Width, this.ClientRectangle.Height - 26 );		// system menu is 26 pixel heigh
		}

		protected override void OnClosing( CancelEventArgs e )
		{
			// The check mark is the only store for the ActiveSync choice while the form is open,
			// so it is copied into Config here on every close, Exit Firmware included. This
			// happens before base.OnClosing raises the Closing event.
			_config.ActiveSync = this.mnuConfigActiveSync.Checked;
			_config.Save();
			base.OnClosing( e );
		}

		private void mnuExecuteExplorer_Click( object sender, EventArgs e )
		{
			WinCE.ExecuteApplication( Language.Debug_ExplorerExecutable );
		}

		private void mnuExecuteControlPanel_Click( object sender, EventArgs e )
		{
			WinCE.ExecuteApplication( Language.Debug_ControlPanelExecutable );
		}

		private void mnuExecuteNetDCUConfigUtility_Click( object sender, EventArgs e )
		{
			if ( !WinCE.ExecuteApplication( Language.Debug_NetDCUConfigUtilityExecutable ) )
			{
				MessageBox1.Show(
						Language.Debug_NetDCUConfigUtilityFailedText,			// 'NetDcuConfigUtility.exe' cannot be found.
						Language.Debug_NetDCUConfigUtilityFailedTitle,			// Executing 'NetDcuConfigUtility' failed
						MessageBoxButtons.OK,
						MessageBoxIcon.Warning,
						MessageBoxDefaultButton.Button1 );
			}
		}

		private void mnuToolsPrintDiagnostics_Click( object sender, EventArgs e )
		{
            UniversalPrinter up = UniversalPrinter.GetInstance;
            // Prints whatever the text box holds at that moment, which may be the log or help text
            // rather than the system report.
            up.PrintDiagnostics(txtInfo.Text);
		}

		private void mnuToolsCalibrateTouchscreen_Click( object sender, EventArgs e )
		{
			if ( !WinCE.CalibrateTouchscreen() )
			{
				MessageBox1.Show(
						Language.Debug_CalibrateTouchscreenFailedText,			// Cannot execute calibration application.
						Language.Debug_CalibrateTouchscreenFailedTitle,			// Executing of caloibration failed
						MessageBoxButtons.OK,
						MessageBoxIcon.Warning,
						MessageBoxDefaultButton.Button1 );
			}
		}

		private void mnuToolsRotateDisplay_Click( object sender, EventArgs e )
		{
			Config c = Config.GetInstance;
			// The new state is derived from Config rather than from the check mark. true selects
			// the 180° orientation and false selects 0°, and the setting is saved right after it
			// is applied.
			bool newValue = !c.RotateDisplay.Value;
			this.mnuToolsRotateDisplay.Checked = newValue;
			WinCE.SetDisplayRotation( newValue ? WinCE.DisplayOrientation.Rotated_180_Deg : WinCE.DisplayOrientation.Standard_0_Deg );
			c.RotateDisplay.Value = newValue;
			c.Save();
		}

		private void mnuToolsSuspend_Click( object sender, EventArgs e )
		{
			// The confirmation box is shown only once WinCE.Suspend has returned.
			WinCE.Suspend();
			MessageBox1.Show(
				Language.Debug_SuspendSuccessfullyExecutedText, 			// Suspend command was successfully executed.
				Language.Debug_SuspendSuccessfullyExecutedTitle, 			// Execution complete
				MessageBoxButtons.OK,
				MessageBoxIcon.Information,
				MessageBoxDefaultButton.Button1 );
		}

		private void mnuToolsReboot_Click( object sender, EventArgs e )
		{
			RebootForm.Reboot( 500 );
		}

		private void mnuToolsExitFirmware_Click( object sender, EventArgs e )
		{
			// Setting Abort before Close lets the caller tell a firmware exit apart from a plain
			// close.
			this.DialogResult = DialogResult.Abort;
			this.Close();
		}

		private void mnuDebugTrace_Click( object sender, EventArgs e )
		{
			Config c = Config.GetInstance;
			// Toggles from the Config value, not from the check mark, and does not call Save.
			bool newValue = !c.DebugHostTrace;
			this.mnuDebugTrace.Checked = newValue;
			c.DebugHostTrace = newValue;
		}

        /// <summary>
        /// Builds the connection title as "CTT1, " followed by the device serial number, applies
        /// the ActiveSync state through UsbFn on the current board, and then suspends the device.
        /// Being static, it can be called without this form.
        /// </summary>
        public static void EnableActiveSync(bool Enable)
        {
            string strTitle = string.Format("CTT1, {0}", Config.GetInstance.SerialNumber);
            UsbFn usbFnASync = new UsbFn((BaseBoard)ActualBoard.GetBoard, 1450);
            usbFnASync.SetActiveSyncConnection(Enable, strTitle);
            WinCE.Suspend();
        }

		private void mnuConfigActiveSync_Click( object sender, EventArgs e )
		{
			// Unlike rotation and trace, this toggle reads the check mark. Config.ActiveSync is
			// updated later, in OnClosing.
			bool Enable = !this.mnuConfigActiveSync.Checked;
			this.mnuConfigActiveSync.Checked = Enable;
			EnableActiveSync( Enable );
		}

		#endregion

		#region properties

		/// <summary>
		/// Sections are appended in a fixed order. If any step throws, the text gathered so far is
		/// kept and the exception message is added after two blank lines, so a partial report is
		/// still returned.
		/// </summary>
		public static string GetSysInfo
		{
			get
			{
				StringBuilder strOut = new StringBuilder();
				try
				{
					DeviceControlDev dc = DeviceControlDev.GetInstance();
					// The assembly's CodeBase URI is turned into a local file path, and its folder
					// becomes the application directory.
					String strPath = Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().GetName().CodeBase).LocalPath);
					strOut.AppendFormat("Application Path:\r\n{0}\r\n\r\n", strPath);
					IBoard board = ActualBoard.GetBoard;
					GetAllFileInfo(strOut);
					strOut.AppendLine();
					strOut.AppendLine("Memory Disk:");
					WinCE.MemInf mi = WinCE.GetMemoryInfo(ActualBoard.GetBoard.PathDisk);
					// Prints used/total with the free share, for example "120MB/512MB (76% free)".
					strOut.AppendFormat("{0}MB/{1}MB ({2}% free)\r\n", mi.lpTotalNumberOfUsedMB, mi.lpTotalNumberOfMB, mi.lpTotalNumberOfFreePercent);
					strOut.AppendLine();
					strOut.AppendLine("Memory SD:");
					mi = WinCE.GetMemoryInfo(ActualBoard.GetBoard.PathSDCard);
					strOut.AppendFormat("{0}MB/{1}MB ({2}% free)\r\n", mi.lpTotalNumberOfUsedMB, mi.lpTotalNumberOfMB, mi.lpTotalNumberOfFreePercent);
					strOut.AppendLine();

					// Kernel Info
					KernelInfo ki = board.GetKernelInfo;
					strOut.Append("Kernel:\r\n");
					strOut.AppendFormat(" Name:   {0}\r\n", ki.Name);
					strOut.AppendFormat(" Vers:   {0}\r\n", ki.Version);
					strOut.AppendFormat(" Date:   {0}\r\n", ki.Date);
					strOut.AppendFormat(" Image:  {0}\r\n", ki.SDImage);
					strOut.AppendLine();
					strOut.AppendLine("CPU");
					strOut.AppendFormat(" CPU:    {0},{1}\r\n", ki.CPUName, ki.Freq);
					strOut.AppendFormat(" HW:     {0}\r\n", ki.CPUBoard);
					strOut.AppendFormat(" SN:     {0}\r\n", ki.CPUSN);

					SysInfoProcessor.strSystemSpeeds ss = SysInfoProcessor.GetSystemSpeeds();
					strOut.AppendFormat( " Clock:  CPU={0},BUS={1},RAM={2}\r\n", ss.CpuSpeed, ss.BusSpeed, ss.RamSpeed);
					strOut.AppendLine();


					String pathDB = FileSystem.BuildPath( strPath, "Database" );
					// This section appears only if a Database folder exists next to the
					// application, and it counts only .xml files in that folder.
					if ( Directory.Exists( pathDB ) )
					{
						int nDB = Directory.GetFiles(pathDB, "*.xml").Length;
						strOut.AppendLine( "Database" );
						strOut.AppendFormat( "{0} File(s)", nDB );
						strOut.AppendLine();
						strOut.AppendLine();
					}
					BaseBoardInfo bbi = board.GetBaseBoardInfo;
					strOut.AppendLine( "BaseBoard" );
					strOut.AppendLine( " Vers:   " + bbi.Vers.ToString( 2 ) );
					strOut.AppendLine( " HW:     " + bbi.RAN );
					strOut.AppendLine();
					DeviceControlDev dev = DeviceControlDev.GetInstance();
					// Called before the parameter listing, and its return value is not checked.
					dev.exeReadSysInfo.GOandWAIT(1500);
					dev.Device.ListAllParameter( strOut );
					strOut.Append( " Opt:   " );
					dev.Device.Options.ListAllActiveOptions( strOut, false );
					strOut.AppendLine();
					dev.Device.AdjustmentInfo(strOut);
					strOut.AppendLine();
					strOut.AppendLine();
					// F1 rounds to one decimal, so 23.46 prints as 23.5.
					strOut.AppendLine( " Temp PT:"+DeviceControlDev.GetInstance().LastResults.TempTrafo.ToString("F1") );
				}
				catch ( Exception ex )
				{
					strOut.AppendLine();
					strOut.AppendLine();
					strOut.AppendLine( ex.Message );
				}
				return strOut.ToString();
			}
		}

		private void RefreshGeneralInfo()
		{
			this.txtInfo.Text = GetSysInfo;
			this.txtInfo.SelectionStart = 1;
		}

		public static void GetAllFileInfo( StringBuilder strInfo )
		{
			strInfo.AppendLine("Files:");
			String strPath = Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().GetName().CodeBase).LocalPath);
			// .exe and .dll files are sorted separately, so every executable is listed before
			// every library.
			List<string> l = new List<string>( Directory.GetFiles(strPath, "*.exe") );
			l.Sort();
			AddFileInfo( strInfo, l.ToArray() );
            l = new List<string>(Directory.GetFiles(strPath, "*.dll"));
			l.Sort();
			AddFileInfo( strInfo, l.ToArray() );
		}

		public static void AddFileInfo( StringBuilder strInfo, string[] strFiles )
		{
			foreach ( string str in strFiles )
			{
				string sVers = "?";
				try
				{
					sVers = Assembly.LoadFrom(str).GetName().Version.ToString();
				}
				catch
				{ }
				strInfo.AppendFormat("{0} ({1})", Path.GetFileName( str ), sVers );
				strInfo.AppendLine();
			}
        }

        private void mnuDioTest_Click(object sender, EventArgs e)
        {
            DebugDIO dlgDIO = new DebugDIO();
            dlgDIO.ShowDialog();
        }

        private void mnuDebugMessages_Click(object sender, EventArgs e)
        {
            // The same shared dialog instance is shown modally each time.
            DebugMessages2 dlgMessage = DebugMessages2.GetInstance;
            dlgMessage.ShowDialog();
        }

        private void mnuButtonColor_Click(object sender, EventArgs e)
        {
            DebugVistaButtonColors dlgcolors = new DebugVistaButtonColors();
            // Opened modeless with Show, unlike the other debug dialogs, so the monitor stays
            // usable while it is open.
            dlgcolors.Show();
        }

        private void mnuToolsSnapScreen_Click(object sender, EventArgs e)
        {
            // Clicking the active mode sets None; otherwise this mode replaces any other, so
            // choosing Snap Screen while Printer is active unchecks Printer. The value is saved
            // when OnClosing calls Save.
            int val = (_config.SnapScreen.Value == (int)Config.ESnap.Screenshot) ? (int)Config.ESnap.None : (int)Config.ESnap.Screenshot;
            _config.SnapScreen.Value = val;
            this.RefreshSnaps();
        }
 
        private void mnuToolsSnapScreenPrt_Click(object sender, EventArgs e)
        {
            int val = (_config.SnapScreen.Value == (int)Config.ESnap.Printer) ? (int)Config.ESnap.None : (int)Config.ESnap.Printer;
            _config.SnapScreen.Value = val;
            this.RefreshSnaps();
        }

        private void mnuShowLog_Click( object sender, EventArgs e )
        {
            // The log text replaces the system report in the same text box, and Print Diagnostics
            // would then print the log.
            this.txtInfo.Text = Log.GetLogFile;
            this.txtInfo.SelectionStart = 1;
        }

        private void mnuGetHelpText_Click( object sender, EventArgs e )
        {
            // The help text is requested for the Service access level.
            this.txtInfo.Text = ServiceCode.GetHelpText( Peldetix.Library.CE.Settings.SCLevel.Service );
            this.txtInfo.SelectionStart = 1;
        }

        private void mnuStartRelaisTest_Click( object sender, EventArgs e )
        {
            // The using block disposes the relay test dialog once its modal session ends.
            using ( Peldetix.Firmware.TR.Settings.DebugRelaisTest dRelainstance = new Peldetix.Firmware.TR.Settings.DebugRelaisTest() )
                dRelainstance.ShowDialog();
        }
        #endregion
    }
}
