/*
 * Declares the state of the Main form, a partial class that derives from ExtendedForm. The
 * declarations cover its labels, buttons, panels, custom symbol controls and status-bar panels,
 * plus fields for results, timing, battery, multiplexer and remote-mode state. Apart from Dispose,
 * which passes straight to the base class, this part holds only declarations and their starting
 * values.
 */
using System;
using System.Windows.Forms;

using Peldetix.Library.CE;
using Peldetix.Library.CE.Forms;
using Peldetix.Library.CE.SerialPort;
using Peldetix.Library.CE.SerialPort.WR;
using Peldetix.Library.CE.DeviceManage;
using Peldetix.Firmware.WR;
using Peldetix.Firmware.WR.Profil.DataAdapters;
using Peldetix.Firmware.WR.Profil;
using Peldetix.Firmware.WR50.DevControl;
using Peldetix.Firmware.WR50.Drivers;
using static Peldetix.Firmware.WR50.Commands.PCU;
using Peldetix.Firmware.WR50.Controls;
using Peldetix.Firmware.WR50.Commands;

namespace Peldetix.Firmware.WR50
{
	public partial class Main : ExtendedForm
	{
		/// <summary>
		/// Form controls. All are private except ctlCurrentBar1 and the three ctrTapSelect fields,
		/// which are public and can be reached from outside the class.
		/// </summary>
		private Label lblR1Value;
		private Label lblR2;
		private Label lblR2Value;
		private Button btnStop;
		private Button btnStore;
		private Button btnStart;
		private Label lblRange;
		private Label lblRangeValue;
		private Label lblMode;
		private Label lblModeValue;
		private Label lblStatus;
		private Label lblStatusValue;
		private Timer tmrControlException;
		private Panel pnlStatus;
		private Label lblStatusText;
		private Panel pnlCurrent;
		private Peldetix.Library.CE.StatusBar sbrMain;
		private Button btnSetup;
		private Label lblR1;
		private Panel pnlR1;
		private Panel pnlR1Title;
		private Panel pnlR2;
		private Panel pnlR2Title;
		private Panel pnlSetup;
		private Label lblTemperature2;
		private Label lblTemperature1;
		private Panel pnlSetupTitle;
		private Label lblSetupTitle;
		private Label lblTempCorrectionValue;
		private Label lblTempCorrectionValue2;
		private Label lblTempCorrectionTitle;
		private Button btnShowResults;
		private Panel pnlTempCorrectionTitle;
		private Panel pnlTempCorrection;
		private Panel pnlCurrentBackground;
		private Panel pnlR3Title;
		private Label lblR3;
		private Label lblT1Title;
		private Label lblT2Title;
		private Panel pnlR3;
		private Label lblR3Value;
		private CheckBox chkR3Visible;
		private CheckBox chkR2Visible;
		private CheckBox chkR1Visible;
		private AutoStopSymbol ctlAutoStopSymbol1;
		private AutoStopSymbol ctlAutoStopSymbol2;
		private AutoStopSymbol ctlAutoStopSymbol3;
		private TempCorrSymbol ctlTempCorrR1;
		private TempCorrSymbol ctlTempCorrR2;
		private TempCorrSymbol ctlTempCorrR3;
        public Peldetix.Firmware.TR.CurrentBar ctlCurrentBar1;
		private Peldetix.Controls.TimeClock ctrSysTime;
        private Panel pnlStatusFrame;
        private Button btnDemag;
        private Label lblMux1;
        private Label lblMux2;
        private Label lblMux3;
        private Peldetix.Library.CE.Controls.BatterySymbol batterySymbol1;
        private Button btnSetLocal;
        private Label lblRemoteControl;
        private Label lblStatusMux;
        private Label lblStatusRunning;
        private Panel panel1;
		public ctrTapSelect ctrTapSelect1;
		public ctrTapSelect ctrTapSelect2;
		public ctrTapSelect ctrTapSelect3;
        private Panel pnlTempResult;
        private Label lblT3Title;
        private Label lblTemperature3;
        private Label lblR1Extra;
        private Label lblR2Extra;
        private Label lblR3Extra;
        private Button btnPrint;
        /// <summary>
        /// Starts false, as do the other bool fields below that have no initializer.
        /// </summary>
        private bool AutoStopSendingResults = false;

        /// <summary>
        /// RemoteMode is a type nested in Main, and the form starts in its Unknown member.
        /// </summary>
        Main.RemoteMode _remote = RemoteMode.Unknown;
        public string NewDataInfoString = "";
        private IDataAdapterActual _adapter = null;
        private Config _cfg = null;
        private bool _IsEvalBoard = false;
        private System.Windows.Forms.Timer _CloseFormsTimer;
        private DeviceControl _dc = null;
        /// <summary>
        /// Public and static, so every Main instance shares this one reference, and it stays null
        /// until something assigns it.
        /// </summary>
        public static Main _this = null;

        private Host _host = null;
        DeviceControl.MeasurementData _Result;
        DeviceControl.MeasurementData _ResultS;
        /// <summary>
        /// Both start at DateTime.MinValue, which is earlier than any real clock time, so a
        /// comparison against the current time finds them already passed.
        /// </summary>
        DateTime _MeasurementStart = DateTime.MinValue;
        DateTime _NextAutoMeasurement = DateTime.MinValue;

        /// <summary>
        /// The last device status starts as Unknown, and _LastStatus is built at construction, so
        /// it is never null before its first use.
        /// </summary>
        DeviceControl.eDeviceStatus _LastDeviceStatus = DeviceControl.eDeviceStatus.Unknown;
        Status _LastStatus = new Status();

        ResultOld _ResultCtrl = null;

        bool _ModeIntervalTimerActivated = false;
        /// <summary>
        /// Public and static with no initializer, so all instances share it and it starts at
        /// default(DateTime), the same as DateTime.MinValue.
        /// </summary>
        public static DateTime _ModeIntervalStartTime;
        /// <summary>
        /// These counters start at zero by default.
        /// </summary>
        int _ModeIntervalTimer = 0;
        int _StoreCounter = 0;
        bool _WR50Licensed = false;

        int _ResultsAreStable = 0;
        int _ModeIntervalStartTimeTicks = 0;
        bool _IntervalAlreadyStarted = false;
        bool _DoNotStoreNextMeasurement = false;

        /// <summary>
        /// The arrays start null, so nothing may index them until they have been assigned.
        /// </summary>
        private ctrTapSelect[] AllctrTapSelect = null;
        /// <summary>
        /// The notificator and the battery message object are created together with the form, so
        /// both exist from construction on.
        /// </summary>
        private CEDeviceNotificator _DevNotificator = new CEDeviceNotificator();
        private bool _BatLow = false;
        private bool _BatLowMessage = false;
        private BatteryLowMessage _BatStateMessage = new BatteryLowMessage();

        private Peldetix.Library.CE.SerialPort.WR.SerialPortWRMUXProvider MuxProv = null;
        private Peldetix.Library.CE.StatusBarPanel stbPanelRunning;
        private Peldetix.Library.CE.StatusBarPanel stbPanelMux;
        private Peldetix.Library.CE.StatusBarPanel stbPanelFCID;
        private bool FlagShowedMessage = false;
        private Label[] lblMuxN = null;
        /// <summary>
        /// TempData, delStatusChange and delOnNewResults are types nested in Main. These fields
        /// have no initializer, so they start at their defaults: null for references, false for
        /// bools and zero for the counter.
        /// </summary>
        private Main.TempData HrtTempStart;
        private bool LastInContact;
        private bool boolAutoStore;
        private bool _RefreshingState;
        private Main.delStatusChange dm;
        private int AuxThreadShutdownCounter;
        private Main.delOnNewResults dn;
        private bool _TapInputOld;
        private bool _TapInputWR14Old;
        private bool _Initialized;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only forwards disposing to ExtendedForm, and releases none of the fields declared
			// here.
			base.Dispose( disposing );
		}
	}
}
