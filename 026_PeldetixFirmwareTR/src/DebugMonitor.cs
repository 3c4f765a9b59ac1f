/*
 * Implements a maintenance form that shows a monospaced system report and a menu of device tools,
 * debug viewers and persisted settings. On Load, GetSysInfo builds the report text and menu check
 * marks are filled from the shared Config singleton. While the form is open, simulation choices
 * live only in menu check marks. OnClosing turns those check marks back into Config values and
 * saves them. Display rotation and screen-snap mode are written to Config as soon as they are
 * clicked. GetSysInfo, GetAllFileInfo, AddFileInfo and EnableActiveSync are static, so other code
 * can use them without creating the form.
 */
using System;
using System.IO;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using WinCE = Peldetix.Library.CE.WinCE;


using Peldetix.Library.TR;
using Peldetix.Library.CE;

using Peldetix.Library.CE.Settings;
using Peldetix.Library.CE.Forms;
using Peldetix.Library.CE.BaseBoards;
using static Peldetix.Library.TR.TRTypes;


using Peldetix.Firmware.TR.Res;
using Peldetix.Firmware.BaseBoards;

namespace Peldetix.Firmware.TR
{
    internal class DebugMonitor : ExtendedForm
    {

        #region _vars
        /// <summary>
        /// Device control handed in by the creator. It is only passed on to the calibration dialog
        /// opened from the Tools menu.
        /// </summary>
        IDeviceControl _dc = null;
        /// <summary>
        /// Cached Config singleton, filled by the static constructor. It is static so the static
        /// GetSysInfo report can read the serial number and wire compensation.
        /// </summary>
        static Config _config;
        #endregion

        #region controls
        MainMenu mnuMain;
        MenuItem mnuTools;
        MenuItem mnuToolsCalibrateTouchscreen;
        MenuItem mnuToolsSuspend;
        MenuItem mnuToolsReboot;
        MenuItem mnuSeparator1;
        TextBox txtInfo;
        MenuItem mnuToolsPrintDiagnostics;
        MenuItem mnuSeparator0;
        MenuItem mnuToolsExitFirmware;
        MenuItem mnuToolsRotateDisplay;
        MenuItem mnuExecuteExplorer;
        MenuItem mnuExecuteControlPanel;
        MenuItem mnuExecuteNetDCUConfigUtility;
        MenuItem mnuSeparator2;
        MenuItem mnuExecute;
        MenuItem mnuDebug;
        MenuItem mnuDebugTrace;
        MenuItem mnuConfig;
        MenuItem mnuConfigSeparator;
        MenuItem mnuConfigActiveSync;
        MenuItem menuItem1;
        MenuItem menuItem2;
        MenuItem mnuConfigSimulation;
        MenuItem mnuDebugMessages;
        MenuItem menuItem3;
        MenuItem mnuToolsSnapScreen;
        MenuItem mnuToolsFMode;
        MenuItem mnuConfigSimDev;
        MenuItem mnuConfigSimDevTRMark3;
        MenuItem mnuConfigSimDevTR3;
        MenuItem mnuConfigSimRack;
        MenuItem mnuShowLog;
        MenuItem mnuToolsSnapScreenPrt;
        MenuItem menuItem4;
        MenuItem menuItem5;
        MenuItem menuItem6;
        #endregion

        #region _initialize
        static DebugMonitor ( )
        {
            _config = Config.GetInstance;
        }

        public DebugMonitor ( IDeviceControl dc )
        {
            // The resource culture is set before anything reads MainRes, so message box texts and
            // executable names come from the configured language.
            MainRes.Culture = Config.GetInstance.Culture;
            InitializeComponent ( );
            _dc = dc;
            // Starts as None so the caller can tell a normal close apart from Exit Firmware, which
            // sets Abort.
            DialogResult = System.Windows.Forms.DialogResult.None;
        }
        #endregion
        #region methods
        /// <summary>
        /// Both check marks come from the single SnapScreen value, so at most one of them is
        /// checked. Setting one mode clears the other's mark on the next refresh.
        /// </summary>
        void RefreshSnaps ()
        {
            mnuToolsSnapScreenPrt.Checked = (_config.SnapScreen.Value == (int)Config.eSnapShot.Printer);
            mnuToolsSnapScreen.Checked = (_config.SnapScreen.Value == (int)Config.eSnapShot.File);
        }
        #endregion

        #region events
        /// <summary>
        /// Builds the report first, then copies persisted settings into the menu check marks.
        /// Simulation items are filled only here, because they are written back only in OnClosing.
        /// </summary>
        void Debug_Load ( object sender , System.EventArgs e )
        {
            RefreshGeneralInfo ( );
            Config config = Config.GetInstance;
            mnuToolsRotateDisplay.Checked = config.RotateDisplay.Value;
            mnuDebugTrace.Checked = config.DebugHostTrace;
            mnuConfigActiveSync.Checked = config.ActiveSync;
            RefreshSnaps ( );
            mnuConfigSimulation.Checked = config.Simulation.Value;
            SetSimulationDeviceInit ( config.SimulationDevice );
        }

        void Debug_Resize ( object sender , System.EventArgs e )
        {
            // Keeps the text box under a 26 pixel band at the top and fills the rest of the client
            // area. For example, a client height of 455 gives a box 429 high. This replaces the
            // size set in InitializeComponent.
            txtInfo.Bounds = new System.Drawing.Rectangle ( this.Bounds.Left , ClientRectangle.Top + 26 , this.Bounds.Width , ClientRectangle.Height - 26 );
        }

        /// <summary>
        /// Writes the simulation, simulation-device and ActiveSync menu states to Config and saves
        /// before the base closing logic runs. This happens on every close, including Exit
        /// Firmware.
        /// </summary>
        protected override void OnClosing ( System.ComponentModel.CancelEventArgs e )
        {
            _config.Simulation.Value = mnuConfigSimulation.Checked;
            _config.SimulationDevice = GetSimulationDevice ( );
            _config.ActiveSync = mnuConfigActiveSync.Checked;
            _config.Save ( );
            base.OnClosing ( e );
        }

        void mnuExecuteExplorer_Click ( object sender , System.EventArgs e )
        {
            WinCE.ExecuteApplication ( MainRes.Debug_ExplorerExecutable );
        }

        void mnuExecuteControlPanel_Click ( object sender , System.EventArgs e )
        {
            WinCE.ExecuteApplication ( MainRes.Debug_ControlPanelExecutable );
        }

        void mnuExecuteNetDCUConfigUtility_Click ( object sender , System.EventArgs e )
        {
            // ExecuteApplication returns false when the program cannot be started. Only then is a
            // warning shown; the Explorer and control panel items show nothing on failure.
            if ( ! WinCE.ExecuteApplication ( MainRes.Debug_NetDCUConfigUtilityExecutable ) )
            {
                MessageBox1.Show ( MainRes.Debug_NetDCUConfigUtilityFailedText , MainRes.Debug_NetDCUConfigUtilityFailedTitle , MessageBoxButtons.OK , MessageBoxIcon.Warning , MessageBoxDefaultButton.Button1 );
            }
        }

        void mnuToolsPrintDiagnostics_Click ( object sender , EventArgs e )
        {
            Peldetix.Firmware.Drivers.Prt.UniversalPrinter prt = Peldetix.Firmware.Drivers.Prt.UniversalPrinter.GetInstance;
            // Prints whatever txtInfo currently shows, which can be the system report, the log or
            // the help text, depending on the last menu action.
            prt.PrintDiagnostics ( txtInfo.Text );
        }


        void mnuToolsCalibrateTouchscreen_Click ( object sender , System.EventArgs e )
        {
            if ( ! WinCE.CalibrateTouchscreen ( ) )
            {
                MessageBox1.Show ( MainRes.Debug_CalibrateTouchscreenFailedText , MainRes.Debug_CalibrateTouchscreenFailedTitle , MessageBoxButtons.OK , MessageBoxIcon.Warning , MessageBoxDefaultButton.Button1 );
            }
        }

        void mnuToolsRotateDisplay_Click ( object sender , EventArgs e )
        {
            Config config = Config.GetInstance;

            // Rotation is toggled from the stored Config value, not from the menu check mark. The
            // display is then set to LandscapeFlipped when the new value is true and Portrait when
            // it is false, and the change is saved at once.
            bool boolNewRotation = !config.RotateDisplay.Value;
            mnuToolsRotateDisplay.Checked = boolNewRotation;

            WinCE.SetDisplayRotation ( boolNewRotation ? WinCE.DisplayOrientation.LandscapeFlipped : WinCE.DisplayOrientation.Portrait );
            config.RotateDisplay.Value = boolNewRotation;
            config.Save ( );
        }

        void mnuToolsSuspend_Click ( object sender , EventArgs e )
        {
            WinCE.Suspend ( );
            // This message appears after WinCE.Suspend returns, so the user sees it once the
            // device wakes again.
            MessageBox1.Show ( MainRes.Debug_SuspendSuccessfullyExecutedText , MainRes.Debug_SuspendSuccessfullyExecutedTitle , MessageBoxButtons.OK , MessageBoxIcon.Information , MessageBoxDefaultButton.Button1 );
        }

        void mnuToolsReboot_Click ( object sender , EventArgs e )
        {
            RebootForm.Reboot ( 500 );
        }

        void mnuToolsExitFirmware_Click ( object sender , EventArgs e )
        {
            // Abort tells the code that opened this form to leave the firmware, while a normal
            // close keeps DialogResult at None.
            DialogResult = DialogResult.Abort;
            Close ( );
        }
        #endregion                      
        #region debug menu click methods
        void mnuDebugTrace_Click ( object sender , System.EventArgs e )
        {
            Config config = Config.GetInstance;
            // Flips DebugHostTrace and mirrors it on the menu item. The variable name is kept as
            // written, even though it holds the trace flag.
            bool boolNewRotation = !config.DebugHostTrace;
            mnuDebugTrace.Checked = boolNewRotation;

            config.DebugHostTrace = boolNewRotation;
        }


        /// <summary>
        /// Builds the device name from a fixed prefix and the configured serial number. It passes
        /// that name and the Enable flag to UsbFn.SetActiveSyncConnection and then suspends the
        /// device. Callers should expect a suspend every time this is called.
        /// </summary>
        public static void EnableActiveSync ( bool Enable )
        {

            string strDeviceName = string.Format ( "TR-MARK III, {0}" , Config.GetInstance.SerialNumber );
            UsbFn FN = new UsbFn ( ( Peldetix.Library.CE.BaseBoards.BaseBoard ) ActualBoard.GetBoard , 1447 );
            FN.SetActiveSyncConnection ( Enable , strDeviceName );
            WinCE.Suspend ( );
        }
        void mnuConfigActiveSync_Click ( object sender , EventArgs e )
        {
            // The new state comes from the menu check mark, not from Config. It is persisted only
            // when the form closes.
            bool Enable = !mnuConfigActiveSync.Checked;
            mnuConfigActiveSync.Checked = Enable;
            EnableActiveSync ( Enable );
        }

        /// <summary>
        /// Clears both device check marks, then checks one. Rack types map to the same item as
        /// their base type, because the rack flag is kept on its own menu item. Any other type
        /// leaves both unchecked.
        /// </summary>
        void SetSimulationDevice ( TRTypes.eTypes Type )
        {
            mnuConfigSimDevTR3.Checked = false;
            mnuConfigSimDevTRMark3.Checked = false;


            switch ( Type )
            {
                case TRTypes.eTypes.TR3:
                case TRTypes.eTypes.Rack:
                    mnuConfigSimDevTR3.Checked = true;
                    break;
                case TRTypes.eTypes.Mk3:
                case TRTypes.eTypes.Mk3Rack:
                    mnuConfigSimDevTRMark3.Checked = true;
                    break;
            }
        }

        /// <summary>
        /// Used only at load time to also set the rack check mark from the stored type. It never
        /// clears that mark, so it stays unchecked unless the stored type is a rack.
        /// </summary>
        void SetSimulationDeviceInit ( TRTypes.eTypes Type )
        {
            SetSimulationDevice ( Type );
            if ( Type == TRTypes.eTypes.Rack || Type == TRTypes.eTypes.Mk3Rack )
            {
                mnuConfigSimRack.Checked = true;
            }
        }

        /// <summary>
        /// Turns the check marks back into a type. For example, TR3 checked with Simulation Rack
        /// checked gives Rack, and Mark3 with rack gives Mk3Rack. With neither device checked it
        /// returns None, whatever the rack mark is.
        /// </summary>
        TRTypes.eTypes GetSimulationDevice ( )
        {
            bool boolRack = mnuConfigSimRack.Checked;
            if ( mnuConfigSimDevTR3.Checked )
            {
                if ( boolRack ) return TRTypes.eTypes.Rack;
                return TRTypes.eTypes.TR3;
            }
            if ( mnuConfigSimDevTRMark3.Checked )
            {
                if ( boolRack ) return TRTypes.eTypes.Mk3Rack;
                return TRTypes.eTypes.Mk3;
            }
            return TRTypes.eTypes.None;
        }


        void mnuConfigSimDevTRMark3_Click ( object sender , EventArgs e )
        {
            SetSimulationDevice ( TRTypes.eTypes.Mk3 );
        }

        void mnuConfigSimDevTR3_Click ( object sender , EventArgs e )
        {
            SetSimulationDevice ( TRTypes.eTypes.TR3 );
        }

        void mnuConfigSimulation_Click ( object sender , EventArgs e )
        {
            mnuConfigSimulation.Checked = !mnuConfigSimulation.Checked;
        }

        void mnuConfigSimRack_Click ( object sender , EventArgs e )
        {
            mnuConfigSimRack.Checked = ! mnuConfigSimRack.Checked;
        }
        #endregion
        #region info

        /// <summary>
        /// Builds the full diagnostic text in a fixed order: application path, files, disk and SD
        /// memory, kernel and CPU, database count, base board, hardware, calibration and line data.
        /// Any exception stops the report where it happens and appends the message after two blank
        /// lines, so partial text is still returned.
        /// </summary>
        public static string GetSysInfo
        {
            get
            {
                StringBuilder strInfo = new StringBuilder ( );
                try
                {
                    DeviceControlDev dc = DeviceControlDev.GetInstance ( );
                    // Sets SysInfoNum and passes the boolReadSysInfoSingle flag by ref to
                    // ProceedAndWait before any device values below are formatted.
                    dc.SysInfoNum = 50;
                    DeviceControlDev.ProceedAndWait ( ref dc.boolReadSysInfoSingle );

                    // The assembly CodeBase is a URI, so it goes through Uri.LocalPath to get a
                    // file system path before the directory name is taken.
                    string strExePath = Path.GetDirectoryName ( new Uri ( System.Reflection.Assembly.GetExecutingAssembly ( ).GetName ( ).CodeBase ).LocalPath );
                    strInfo.AppendFormat ( "Application Path:\r\n" + @"{0}" + "\r\n\r\n" , strExePath );

                    IBoard board = ActualBoard.GetBoard;
                    GetAllFileInfo ( strInfo );

                    strInfo.AppendLine ( );

                    strInfo.AppendLine ( "Memory Disk:" );
                    WinCE.MemInf MemInfo = WinCE.GetMemoryInfo ( ActualBoard.GetBoard.PathDisk );
                    strInfo.AppendFormat ( "{0}MB/{1}MB ({2}% free)\r\n" , MemInfo.lpTotalNumberOfUsedMB , MemInfo.lpTotalNumberOfMB , MemInfo.lpTotalNumberOfFreePercent );

                    strInfo.AppendLine ( );
                    strInfo.AppendLine ( "Memory SD:" );
                    MemInfo = WinCE.GetMemoryInfo ( ActualBoard.GetBoard.PathSDCard );
                    strInfo.AppendFormat ( "{0}MB/{1}MB ({2}% free)\r\n" , MemInfo.lpTotalNumberOfUsedMB , MemInfo.lpTotalNumberOfMB , MemInfo.lpTotalNumberOfFreePercent );

                    strInfo.AppendLine ( );
                    KernelInfo Kernel = board.GetKernelInfo;
                    strInfo.Append ( "Kernel:\r\n" );
                    strInfo.AppendFormat ( " Vers:   {0}\r\n" , Kernel.Version );
                    strInfo.AppendFormat ( " Date:   {0}\r\n" , Kernel.Date );
                    strInfo.AppendFormat ( " Image:  {0}\r\n" , Kernel.SDImage );
                    strInfo.AppendLine ( );
                    strInfo.AppendLine ( "CPU" );
                    strInfo.AppendFormat ( " Board:  {0}\r\n" , Kernel.Name );
                    strInfo.AppendFormat ( " CPU:    {0},{1}\r\n" , Kernel.CPUName , Kernel.Freq );
                    strInfo.AppendFormat ( " HW:     {0}\r\n" , Kernel.CPUBoard );
                    strInfo.AppendFormat ( " SN:     {0}\r\n" , Kernel.CPUSN );

                    SysInfoProcessor.strSystemSpeeds freqs;

                    // Clock speeds are skipped on boards that report isT20iMX6. The other boards
                    // show each speed in whole megahertz through integer division, so 396000000
                    // becomes 396M.
                    if ( ! ActualBoard.GetBoard.isT20iMX6 )
                    {
                        freqs = SysInfoProcessor.GetSystemSpeeds ( );
                        strInfo.AppendFormat ( " Clock:  CPU={0}M,BUS={1}M,RAM={2}M\r\n" , freqs.CpuSpeed / 1000000 , freqs.BusSpeed / 1000000 , freqs.RamSpeed / 1000000 );
                    }

                    strInfo.AppendLine ( );

                    string strDbPath = Path.Combine ( strExePath , "Database" );
                    // The database section appears only when the Database folder exists next to
                    // the executable, and it counts only its .xml files.
                    if ( Directory.Exists ( strDbPath ) )
                    {
                        int i = Directory.GetFiles ( strDbPath , "*.xml" ).Length;
                        strInfo.AppendLine ( "Database" );
                        strInfo.AppendFormat ( "{0} File(s)" , i );
                        strInfo.AppendLine ( );
                        strInfo.AppendLine ( );
                    }

                    

                    BaseBoardInfo BaseInfo = board.GetBaseBoardInfo;
                    strInfo.AppendLine ( "BaseBoard" );
                    strInfo.AppendLine ( " Vers:   " + BaseInfo.Vers.ToString ( 2 ) );
                    strInfo.AppendLine ( " HW:     " + BaseInfo.RAN );
                    strInfo.AppendLine ( );

                    DeviceControlDev DC = DeviceControlDev.GetInstance ( );
                    strInfo.AppendLine ( "Hardware" );
                    strInfo.AppendLine ( " Device: " + DC.Device.Equip.DeviceName );
                    strInfo.AppendLine ( " Type:   " + DC.Device.Equip.TRType );
                    strInfo.AppendLine ( " S/N:    " + _config.SerialNumber );
                    strInfo.AppendLine ( " FW:     " + DC.Device.Equip.VersFW.ToString ( "F2" ) );
                    strInfo.AppendLine ( " HWAn:   " + DC.Device.VersHWAnalog.ToString ( "F2" ) );
                    strInfo.AppendLine ( " HWCtr:  " + DC.Device.VersHWCtrl.ToString ( "F2" ) );
                    strInfo.AppendLine ( " HWRel:  " + DC.Device.VersHWRelais.ToString ( "F2" ) );
                    strInfo.Append ( " Opt:    " );
                    // Each option present adds a short token plus a space, so a device with 250V
                    // and OVP shows "250V OVP ". These flags are read through
                    // Main.GetInstance().DC rather than the local DC.
                    if ( Main.GetInstance().DC.Device.Mk3Info.Opt250V )
                        strInfo.Append ( "250V " );
                    if ( Main.GetInstance().DC.Device.Mk3Info.OptOVP )
                        strInfo.Append ( "OVP " );
                    if ( Main.GetInstance().DC.Device.Mk3Info.OptICL )
                        strInfo.Append ( "ICL " );
                    if ( Main.GetInstance().DC.Device.Mk3Info.OptSafety )
                        strInfo.Append ( "ESC " );
                    if ( Main.GetInstance().DC.Device.Mk3Info.Opt1VTrafo )
                        strInfo.Append ( "T1V " );

                    strInfo.AppendLine ( );
                    strInfo.AppendLine ( );
                    

                    strInfo.AppendLine ( "Calib:" );
                    foreach ( sParameter.clACOffset C in DC.Device.Parameter.ACOffset )
                    {
                        // A 250V offset entry is listed only when the device reports the 250V
                        // option. Every other voltage is always listed.
                        if ( C.Volt != Peldetix.DataAdapter.ProfilTypes.VoltageType.Voltage_250V || DC.Device.Mk3Info.Opt250V )
                            strInfo.AppendFormat ( " AC({0}) {1:F2},{2:F2} \r\n" , C.Volt.Bez.PadRight ( 4 ) , C.AcOff.Re , C.AcOff.Im );
                    }
                    foreach ( sParameter.clGainKor C in DC.Device.Parameter.GainKorr )
                    {
                        // The P4 format multiplies by 100, so a gain factor of 1.0012 prints as
                        // about 100.1200 %.
                        strInfo.AppendFormat ( " Cor({0})   {1:P4},{2:F3} \r\n" , C.Gain.PadRight ( 3 ) , C.GainKorr.Abs , C.GainKorr.Phase );
                    }

                    foreach ( DeviceControlDev.CalibVals V in DeviceControlDev.CalibVals.Cal )
                    {
                        // A zero LastCalibTimeStamp prints only the voltage label. Ratio, test
                        // current, angle and test voltage are shown only for calibrated entries.
                        if ( V.LastCalibTimeStamp == 0 )
                        {
                            strInfo.AppendFormat ( string.Format ( " CV({0})\r\n" , V.Volt.Bez.PadRight ( 4 ) ) );
                        }
                        else
                        {
                            strInfo.AppendFormat ( string.Format ( " CV({0}) {1:F5},{2:F2},{3:F2},{4:F1}\r\n" , V.Volt.Bez.PadRight ( 4 ) , V.Ratio , V.Itest , V.Angle , V.Utest ) );
                        }
                    }
                    strInfo.AppendFormat ( " Uhcorr   {0:P4}\r\n" , DC.Device.UHKorr );
                    strInfo.AppendFormat ( " Itest    {0:P4}\r\n" , DC.Device.ItestKorr );
                    strInfo.AppendFormat ( " CalDate  {0}\r\n" , DC.Device.CalibDate );
                    strInfo.AppendFormat ( " Rwires:  {0:F1} mOhm\r\n" , _config.Rwirecomp_mohm.Value );

                    strInfo.AppendLine ( );
                    // Line voltage shows 230 or 115 and frequency 50 or 60 from two flags,
                    // followed by the measured mains value with one decimal.
                    strInfo.AppendFormat ( " Line:    {0}V,{1}Hz,{2:F1}V\r\n" , DC.Device.Mk3Info.Netz230V ? 230 : 115 , DC.Device.Mk3Info.Freq50Hz ? 50 : 60 , DC.Device.Mk3Info.Unetz );
                    strInfo.AppendFormat ( " Offset:  {0}\r\n" , DC.Device.Mk3Info.OffsetValues );
                    strInfo.AppendFormat ( " Debug:   {0}\r\n" , DC.Device.Mk3Info.DebugMessage );
                    strInfo.AppendLine ( );
                }
                catch ( Exception ex )
                {
                    strInfo.AppendLine ( );
                    strInfo.AppendLine ( );
                    strInfo.AppendLine ( ex.Message );
                }
                return strInfo.ToString ( );
            }
        }
        private void RefreshGeneralInfo ()
        {
            txtInfo.Text = GetSysInfo;
            // Puts the caret at position 1 after the text is replaced, the same as after showing
            // the log or help text.
            txtInfo.SelectionStart = 1;
        }

        /// <summary>
        /// Lists .exe files first and .dll files second from the executable's folder. Each gets one
        /// line from AddFileInfo.
        /// </summary>
        public static void GetAllFileInfo ( StringBuilder strInfo )
        {
            strInfo.AppendLine ( "Files:" );
            string strExePath = Path.GetDirectoryName ( new Uri ( System.Reflection.Assembly.GetExecutingAssembly ( ).GetName ( ).CodeBase ).LocalPath );
            string[ ] strFiles;
            strFiles = Directory.GetFiles ( strExePath , "*.exe" );
            AddFileInfo ( strInfo , strFiles );

            strFiles = Directory.GetFiles ( strExePath , "*.dll" );
            AddFileInfo ( strInfo , strFiles );
        }

        public static void AddFileInfo ( StringBuilder strInfo , string[ ] strFiles )
        {
            foreach ( string strFile in strFiles )
            {
                string strVers = "?";
                try
                {
                    // Loading the file as an assembly gives its version. Files that cannot be
                    // loaded as assemblies throw, and the exception is swallowed so the line shows
                    // "?".
                    strVers = Assembly.LoadFrom ( strFile ).GetName ( ).Version.ToString ( );
                }
                catch { }

                strInfo.AppendFormat ( "{0} ({1})" , Path.GetFileName ( strFile ) , strVers );
                strInfo.AppendLine ( );
            }
        }

        #endregion

        #region Test
        void mnuDioTest_Click ( object sender , System.EventArgs e )
        {
            // A new DIO test form is created each time. The variables and messages viewers below
            // reuse singletons from GetInstance.
            Settings.DebugDIO DIOTest = new Settings.DebugDIO ( );
            DIOTest.ShowDialog ( );
        }

        void mnuShowVariables_Click ( object sender , System.EventArgs e )
        {
            Settings.DebugVariables Vars = Settings.DebugVariables.GetInstance;
            Vars.ShowDialog ( );
        }

        void mnuDebugMessages_Click ( object sender , System.EventArgs e )
        {
            Settings.DebugMessages2 Messages = Settings.DebugMessages2.GetInstance;
            Messages.ShowDialog ( );
        }

        void mnuButtonColor_Click ( object sender , EventArgs e )
        {
            
            Settings.DebugVistaButtonColors eD1 = new Settings.DebugVistaButtonColors ( );
            // Shown modeless with Show, unlike the other debug viewers, so this menu stays usable
            // while it is open.
            eD1.Show ( );
        }

        #endregion

        void mnuToolsSnapScreen_Click ( object sender , EventArgs e )
        {
            // Toggles file snapping: when File is already set the value becomes 0, otherwise it
            // becomes File and replaces any printer mode. For example, with Printer set, a click
            // stores File and RefreshSnaps clears the printer mark.
            int NewVal = (_config.SnapScreen.Value == (int)Config.eSnapShot.File ? 0 : (int)Config.eSnapShot.File);
            _config.SnapScreen.Value = NewVal;
            RefreshSnaps ( );
        }

        void mnuToolsSnapScreenPrt_Click ( object sender , EventArgs e )
        {
            // Same toggle for printer snapping. A second click on an already active printer mode
            // stores 0.
            int NewVal = (_config.SnapScreen.Value == (int)Config.eSnapShot.Printer ? 0 : (int)Config.eSnapShot.Printer);
            _config.SnapScreen.Value = NewVal;
            RefreshSnaps ( );
        }

        void mnuToolsFMode_Click ( object sender , EventArgs e )
        {
            // Opens the calibration measurement dialog with true and the device control from the
            // constructor. Once it closes, the reference is dropped and a garbage collection is
            // forced.
            RelaisSetter.Measure frm = new RelaisSetter.Measure ( true , _dc );
            frm.ShowDialog ( );
            frm = null;
            GC.Collect ( );
        }

        void mnuShowLog_Click ( object sender , EventArgs e )
        {
            txtInfo.Text = Log.GetLogFile;
            txtInfo.SelectionStart = 1;
        }

        void mnuGetHelpText_Click ( object sender , EventArgs e )
        {
            txtInfo.Text = ServiceCode.GetHelpText (SCLevel.Level1);
            txtInfo.SelectionStart = 1;
        }

        void mnuStartRelaisTest_Click ( object sender , EventArgs e )
        {
            // The using block disposes the relay test form as soon as its modal dialog returns.
            using ( Settings.DebugRelaisTest RelaisTest = new Settings.DebugRelaisTest ( ) )
            {
                RelaisTest.ShowDialog ( );
            }
        }

        #region designer
        protected override void Dispose ( bool disposing )
        {
            base.Dispose ( disposing );
        }

        /// <summary>
        /// Builds the five top-level menus in display order: Exec, Tools, Debug, Config and Snap.
        /// It wires each item's Click handler and hooks Load and Resize. The text box position and
        /// size set here apply only until Debug_Resize runs.
        /// </summary>
        void InitializeComponent ( )
        {
            mnuMain = new MainMenu ( );
            mnuExecute = new MenuItem ( );
            mnuExecuteExplorer = new MenuItem ( );
            mnuExecuteControlPanel = new MenuItem ( );
            mnuExecuteNetDCUConfigUtility = new MenuItem ( );
            mnuTools = new MenuItem ( );
            mnuToolsPrintDiagnostics = new MenuItem ( );
            mnuSeparator0 = new MenuItem ( );
            mnuToolsCalibrateTouchscreen = new MenuItem ( );
            mnuToolsRotateDisplay = new MenuItem ( );
            menuItem6 = new MenuItem ( );
            mnuToolsFMode = new MenuItem ( );
            mnuSeparator1 = new MenuItem ( );
            mnuToolsSuspend = new MenuItem ( );
            mnuToolsReboot = new MenuItem ( );
            mnuSeparator2 = new MenuItem ( );
            mnuToolsExitFirmware = new MenuItem ( );
            mnuDebug = new MenuItem ( );
            mnuDebugTrace = new MenuItem ( );
            menuItem1 = new MenuItem ( );
            menuItem2 = new MenuItem ( );
            mnuDebugMessages = new MenuItem ( );
            menuItem3 = new MenuItem ( );
            mnuShowLog = new MenuItem ( );
            menuItem5 = new MenuItem ( );
            mnuConfig = new MenuItem ( );
            mnuConfigSeparator = new MenuItem ( );
            mnuConfigActiveSync = new MenuItem ( );
            mnuConfigSimulation = new MenuItem ( );
            mnuConfigSimDev = new MenuItem ( );
            mnuConfigSimDevTRMark3 = new MenuItem ( );
            mnuConfigSimDevTR3 = new MenuItem ( );
            mnuConfigSimRack = new MenuItem ( );
            menuItem4 = new MenuItem ( );
            mnuToolsSnapScreen = new MenuItem ( );
            mnuToolsSnapScreenPrt = new MenuItem ( );
            txtInfo = new TextBox ( );
            SuspendLayout ( );

            mnuMain.MenuItems.Add ( mnuExecute );
            mnuMain.MenuItems.Add ( mnuTools );
            mnuMain.MenuItems.Add ( mnuDebug );
            mnuMain.MenuItems.Add ( mnuConfig );
            mnuMain.MenuItems.Add ( menuItem4 );

            mnuExecute.MenuItems.Add ( mnuExecuteExplorer );
            mnuExecute.MenuItems.Add ( mnuExecuteControlPanel );
            mnuExecute.MenuItems.Add ( mnuExecuteNetDCUConfigUtility );
            mnuExecute.Text = "&Exec";
            mnuExecuteExplorer.Text = "&Explorer...";
            mnuExecuteExplorer.Click += new EventHandler ( mnuExecuteExplorer_Click );
            mnuExecuteControlPanel.Text = "Windows Settings...";
            mnuExecuteControlPanel.Click += new EventHandler ( mnuExecuteControlPanel_Click );
            mnuExecuteNetDCUConfigUtility.Text = "NetDCU Config Utility";
            mnuExecuteNetDCUConfigUtility.Click += new EventHandler ( mnuExecuteNetDCUConfigUtility_Click );

            mnuTools.MenuItems.Add ( mnuToolsPrintDiagnostics );
            mnuTools.MenuItems.Add ( mnuSeparator0 );
            mnuTools.MenuItems.Add ( mnuToolsCalibrateTouchscreen );
            mnuTools.MenuItems.Add ( mnuToolsRotateDisplay );
            mnuTools.MenuItems.Add ( menuItem6 );
            mnuTools.MenuItems.Add ( mnuToolsFMode );
            mnuTools.MenuItems.Add ( mnuSeparator1 );
            mnuTools.MenuItems.Add ( mnuToolsSuspend );
            mnuTools.MenuItems.Add ( mnuToolsReboot );
            mnuTools.MenuItems.Add ( mnuSeparator2 );
            mnuTools.MenuItems.Add ( mnuToolsExitFirmware );
            mnuTools.Text = "&Tools";
            mnuToolsPrintDiagnostics.Text = "&Print Diagnostics";
            mnuToolsPrintDiagnostics.Click += new EventHandler ( mnuToolsPrintDiagnostics_Click );
            // A MenuItem whose text is "-" is drawn as a separator line.
            mnuSeparator0.Text = "-";
            mnuToolsCalibrateTouchscreen.Text = "Calibrate &Touchscreen...";
            mnuToolsCalibrateTouchscreen.Click += new EventHandler ( mnuToolsCalibrateTouchscreen_Click );
            mnuToolsRotateDisplay.Text = "Rotate &Display";
            mnuToolsRotateDisplay.Click += new EventHandler ( mnuToolsRotateDisplay_Click );
            menuItem6.Text = "Relais Test";
            menuItem6.Click += new EventHandler ( mnuStartRelaisTest_Click );
            mnuToolsFMode.Text = "Mk3 Calibration";
            mnuToolsFMode.Click += new EventHandler ( mnuToolsFMode_Click );
            mnuSeparator1.Text = "-";
            mnuToolsSuspend.Text = "&Suspend";
            mnuToolsSuspend.Click += new EventHandler ( mnuToolsSuspend_Click );
            mnuToolsReboot.Text = "&Reboot";
            mnuToolsReboot.Click += new EventHandler ( mnuToolsReboot_Click );
            mnuSeparator2.Text = "-";
            mnuToolsExitFirmware.Text = "Exit Firmware";
            mnuToolsExitFirmware.Click += new EventHandler ( mnuToolsExitFirmware_Click );

            mnuDebug.MenuItems.Add ( mnuDebugTrace );
            mnuDebug.MenuItems.Add ( menuItem1 );
            mnuDebug.MenuItems.Add ( menuItem2 );
            mnuDebug.MenuItems.Add ( mnuDebugMessages );
            mnuDebug.MenuItems.Add ( menuItem3 );
            mnuDebug.MenuItems.Add ( mnuShowLog );
            mnuDebug.MenuItems.Add ( menuItem5 );
            mnuDebug.Text = "&Debug";
            mnuDebugTrace.Text = "Trace";
            mnuDebugTrace.Click += new EventHandler ( mnuDebugTrace_Click );
            menuItem1.Text = "DIO";
            menuItem1.Click += new EventHandler ( mnuDioTest_Click );
            menuItem2.Text = "Variables";
            menuItem2.Click += new EventHandler ( mnuShowVariables_Click );
            mnuDebugMessages.Text = "Messages";
            mnuDebugMessages.Click += new EventHandler ( mnuDebugMessages_Click );
            menuItem3.Text = "Buttons";
            menuItem3.Click += new EventHandler ( mnuButtonColor_Click );
            mnuShowLog.Text = "Show Log File";
            mnuShowLog.Click += new EventHandler ( mnuShowLog_Click );
            menuItem5.Text = "Show Help File";
            menuItem5.Click += new EventHandler ( mnuGetHelpText_Click );

            // The Config menu starts with its separator item, ahead of ActiveSync and the
            // simulation items.
            mnuConfig.MenuItems.Add ( mnuConfigSeparator );
            mnuConfig.MenuItems.Add ( mnuConfigActiveSync );
            mnuConfig.MenuItems.Add ( mnuConfigSimulation );
            mnuConfig.MenuItems.Add ( mnuConfigSimDev );
            mnuConfig.MenuItems.Add ( mnuConfigSimRack );
            mnuConfig.Text = "Config";
            mnuConfigSeparator.Text = "-";
            mnuConfigActiveSync.Text = "&ActiveSync";
            mnuConfigActiveSync.Click += new EventHandler ( mnuConfigActiveSync_Click );
            mnuConfigSimulation.Text = "Simulation";
            mnuConfigSimulation.Click += new EventHandler ( mnuConfigSimulation_Click );
            mnuConfigSimDev.MenuItems.Add ( mnuConfigSimDevTRMark3 );
            mnuConfigSimDev.MenuItems.Add ( mnuConfigSimDevTR3 );
            mnuConfigSimDev.Text = "Simulation Device";
            mnuConfigSimDevTRMark3.Text = "TRMark3";
            mnuConfigSimDevTRMark3.Click += new EventHandler ( mnuConfigSimDevTRMark3_Click );
            mnuConfigSimDevTR3.Text = "TR3";
            mnuConfigSimDevTR3.Click += new EventHandler ( mnuConfigSimDevTR3_Click );
            mnuConfigSimRack.Text = "Simulation Rack";
            mnuConfigSimRack.Click += new EventHandler ( mnuConfigSimRack_Click );

            menuItem4.MenuItems.Add ( mnuToolsSnapScreen );
            menuItem4.MenuItems.Add ( mnuToolsSnapScreenPrt );
            menuItem4.Text = "Snap";
            mnuToolsSnapScreen.Text = "Snap Screen";
            mnuToolsSnapScreen.Click += new EventHandler ( mnuToolsSnapScreen_Click );
            mnuToolsSnapScreenPrt.Text = "Snap Screen Print";
            mnuToolsSnapScreenPrt.Click += new EventHandler ( mnuToolsSnapScreenPrt_Click );

            txtInfo.BackColor = Color.DarkBlue;
            // A fixed-width font keeps the padded labels and columns in the report aligned.
            txtInfo.Font = new Font ( "Courier New" , 8F , FontStyle.Regular );
            txtInfo.ForeColor = SystemColors.Info;
            txtInfo.Location = new Point ( 3 , 34 );
            txtInfo.Multiline = true;
            txtInfo.Name = "txtInfo";
            txtInfo.ScrollBars = ScrollBars.Both;
            txtInfo.Size = new Size ( 89 , 42 );
            txtInfo.TabIndex = 0;

            AutoScaleMode = AutoScaleMode.Inherit;
            ClientSize = new Size ( 638 , 455 );
            Controls.Add ( txtInfo );
            MaximizeBox = false;
            Menu = mnuMain;
            MinimizeBox = false;
            Name = "DebugMonitor";
            Text = "Debug Shell";
            // The form opens maximized, so the Resize handler sizes the text box to the full
            // screen.
            WindowState = FormWindowState.Maximized;
            Resize += new EventHandler ( Debug_Resize );
            Load += new EventHandler ( Debug_Load );
            ResumeLayout ( false );
        }
        #endregion
    }
}
