/*
 * Main window of the instrument firmware. It connects to the measuring device, which is either a
 * real device (after a possible board update) or the simulation. It turns the voltage, frequency,
 * test mode and caption selectors into measurement parameter sets and starts and stops runs. It
 * stores results under a header chosen per run, and it reacts to device messages, battery reports,
 * USB disks and the command buttons. The constructor reads the configuration and builds the
 * controls. OnLoad then picks DC, wires the device events, and creates the board, host driver,
 * notifications and battery timer. Device events arrive off the UI thread and are passed to it
 * with BeginInvoke. _runHeader and _runMode are shared by btnStart_Click, the result handler and
 * the end-of-run handler, so that each run's results land under one header.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Peldetix.Library.CE.Forms;
using Peldetix.Library.CE.DeviceManage;
using Peldetix.Library.CE.DeviceControl;
using Peldetix.Library.CE.Controls;
using Peldetix.Library.CE.Misc;
using Peldetix.Library.CTD;
using Peldetix.Library.CTD.Devices;
using Peldetix.Library.CTD.DeviceControl;
using Peldetix.Controls.CAPO.Main;
using Peldetix.DataAdapter;
using Peldetix.Firmware.BaseBoards;
using Peldetix.Firmware.FirmwareUpdate;
using Peldetix.Firmware.Drivers.Prt;
using Peldetix.Firmware.ArchiveManager;
using Peldetix.Firmware.Capo.Measurement;
using Peldetix.Firmware.Capo.MeasurementData;
using Peldetix.Firmware.Capo.DataAdapters;
using Peldetix.Firmware.Capo.Drivers.DrvHost;
using Peldetix.Firmware.TR.Measurement;
using Peldetix.Firmware.Res;

namespace Peldetix.Firmware.Capo
{
	/// <summary>
	/// Hauptfenster der Capo: Messwerte (ucMainResults), Wahl von Prüfspannung, Frequenz,
	/// Messart und Bezeichnung, Start/Stopp, und die Knöpfe Neu, Info, Ergebnis, Setup, Archiv.
	/// Es gibt nur eine Instanz: der Konstruktor merkt sich selbst in _main, GetInstance liefert sie.
	/// Mit NOINIT (Startup /LISTHOST) entsteht nur das leere Fenster, ohne Gerät und Einstellungen.
	/// </summary>
	internal class Main : ExtendedForm
	{
		/// <summary>
		/// Gesetzt vor dem ersten Zugriff: Main wird ohne Gerät, Board und Konfiguration angelegt
		/// (Liste der Host-Befehle).
		/// </summary>
		public static bool NOINIT;

		/// <summary>
		/// The single instance. The constructor assigns it, so GetInstance also returns a window
		/// that was created directly with new.
		/// </summary>
		private static Main _main;
		private Config _config;
		private IBoard _baseBoard;
		private HostDrv _host;
		private CEDeviceNotificator _DevNotificator;
		private IdleManager _idle;
		private BatteryLowMessage _batteryMsg;
		private DataAdapterMeasurement DA_Measurement;

		/// <summary>
		/// Zeit bis zum Abschalten nach der Meldung "Batterie leer" des OOC-Controllers.
		/// </summary>
		private const int LowBatteryShutdownMs = 60 * 1000;
		/// <summary>
		/// Environment.TickCount when the first low-battery report arrived; 0 means no shutdown
		/// countdown is running.
		/// </summary>
		private int _lowBatteryTick;
		/// <summary>
		/// Created in OnLoad; it ticks once per second and drives both the low-battery countdown
		/// and the idle shutdown check.
		/// </summary>
		private System.Windows.Forms.Timer _tmrBattery;

		private System.ComponentModel.IContainer components;
		private Panel pnlTitle;
		private Label lblCAPO;
		private Label lblName;
		private Peldetix.Controls.TimeClock clkTime;
		private ucMainResults ucMainResults1;
		private VoltageChanger chgVoltage;
		private FreqChanger chgFreq;
		private Peldetix.Controls.VistaButton btnTestMode;
		private CaptionChanger chgCaption;
		private Peldetix.Controls.VistaButton btnStart;
		private Panel pnlCmdButtons;
		private Button btnNew;
		private Button btnInfo;
		private Button btnResult;
		private Button btnSetup;
		private Button btnArchive;

		/// <summary>
		/// Die gewählte Messart (eine Schaltung oder eine Folge); der Dialog bleibt für das nächste Öffnen.
		/// </summary>
		private ICaption _testSetup;
		/// <summary>
		/// Built in InitChangers from the saved test mode and reused by btnTestMode_Click, so its
		/// last selection carries over between openings.
		/// </summary>
		private TestModeChangerForm _frmTestMode;

		/// <summary>
		/// Die Messung, in deren CAPO-Kopf die Ergebnisse des laufenden Starts gespeichert werden.
		/// </summary>
		private TrafoProfilStructure.CAPOHeaderRow _runHeader;
		/// <summary>
		/// Set in btnStart_Click and read by StoreResult when the first stored result of the run
		/// chooses its header.
		/// </summary>
		private CapoSweepMode.eCapoSweepMode _runMode;

		#region Designer

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.pnlTitle = new Panel();
			this.lblCAPO = new Label();
			this.lblName = new Label();
			this.clkTime = new Peldetix.Controls.TimeClock();
			this.ucMainResults1 = new ucMainResults();
			this.chgVoltage = new VoltageChanger();
			this.chgFreq = new FreqChanger();
			this.btnTestMode = new Peldetix.Controls.VistaButton();
			this.chgCaption = new CaptionChanger();
			this.btnStart = new Peldetix.Controls.VistaButton();
			this.pnlCmdButtons = new Panel();
			this.btnNew = new Button();
			this.btnInfo = new Button();
			this.btnResult = new Button();
			this.btnSetup = new Button();
			this.btnArchive = new Button();
			this.pnlTitle.SuspendLayout();
			this.pnlCmdButtons.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlTitle
			// 
			this.pnlTitle.BackColor = Color.Blue;
			this.pnlTitle.Controls.Add(this.lblCAPO);
			this.pnlTitle.Controls.Add(this.lblName);
			this.pnlTitle.Controls.Add(this.clkTime);
			this.pnlTitle.Location = new Point(0, 0);
			this.pnlTitle.Name = "pnlTitle";
			this.pnlTitle.Size = new Size(320, 22);
			// 
			// lblCAPO
			// 
			this.lblCAPO.Font = new Font("Tahoma", 10F, FontStyle.Bold);
			this.lblCAPO.ForeColor = SystemColors.ActiveCaptionText;
			this.lblCAPO.Location = new Point(3, 2);
			this.lblCAPO.Name = "lblCAPO";
			this.lblCAPO.Size = new Size(70, 18);
			this.lblCAPO.Text = "CAPO";
			// 
			// lblName
			// 
			this.lblName.ForeColor = SystemColors.ActiveCaptionText;
			this.lblName.Location = new Point(76, 3);
			this.lblName.Name = "lblName";
			this.lblName.Size = new Size(180, 17);
			this.lblName.Text = "";
			// 
			// clkTime
			// 
			this.clkTime.BackColor = Color.Blue;
			this.clkTime.ForeColor = SystemColors.ActiveCaptionText;
			this.clkTime.Location = new Point(262, 3);
			this.clkTime.Name = "clkTime";
			this.clkTime.Size = new Size(55, 16);
			this.clkTime.TabStop = false;
			// 
			// ucMainResults1
			// 
			this.ucMainResults1.Location = new Point(1, 23);
			this.ucMainResults1.Name = "ucMainResults1";
			this.ucMainResults1.Size = new Size(318, 104);
			// 
			// chgVoltage
			// 
			this.chgVoltage.Location = new Point(2, 131);
			this.chgVoltage.Name = "chgVoltage";
			this.chgVoltage.Size = new Size(76, 30);
			// 
			// chgFreq
			// 
			this.chgFreq.Location = new Point(82, 131);
			this.chgFreq.Name = "chgFreq";
			this.chgFreq.Size = new Size(76, 30);
			// 
			// btnTestMode
			// 
			this.btnTestMode.Location = new Point(162, 131);
			this.btnTestMode.Name = "btnTestMode";
			this.btnTestMode.Size = new Size(76, 30);
			this.btnTestMode.Click += new EventHandler(this.btnTestMode_Click);
			// 
			// chgCaption
			// 
			this.chgCaption.Location = new Point(242, 131);
			this.chgCaption.Name = "chgCaption";
			this.chgCaption.Size = new Size(76, 30);
			// 
			// btnStart
			// 
			this.btnStart.Location = new Point(82, 166);
			this.btnStart.Name = "btnStart";
			this.btnStart.Size = new Size(156, 38);
			this.btnStart.Click += new EventHandler(this.btnStart_Click);
			// 
			// pnlCmdButtons
			// 
			this.pnlCmdButtons.Controls.Add(this.btnNew);
			this.pnlCmdButtons.Controls.Add(this.btnInfo);
			this.pnlCmdButtons.Controls.Add(this.btnResult);
			this.pnlCmdButtons.Controls.Add(this.btnSetup);
			this.pnlCmdButtons.Controls.Add(this.btnArchive);
			this.pnlCmdButtons.Location = new Point(0, 209);
			this.pnlCmdButtons.Name = "pnlCmdButtons";
			this.pnlCmdButtons.Size = new Size(320, 31);
			// 
			// btnNew
			// 
			this.btnNew.Location = new Point(3, 3);
			this.btnNew.Name = "btnNew";
			this.btnNew.Size = new Size(58, 25);
			this.btnNew.TabStop = false;
			this.btnNew.Text = "New";
			this.btnNew.Click += new EventHandler(this.btnNew_Click);
			// 
			// btnInfo
			// 
			this.btnInfo.Location = new Point(67, 3);
			this.btnInfo.Name = "btnInfo";
			this.btnInfo.Size = new Size(58, 25);
			this.btnInfo.TabStop = false;
			this.btnInfo.Text = "Info";
			this.btnInfo.Click += new EventHandler(this.btnInfo_Click);
			// 
			// btnResult
			// 
			this.btnResult.Location = new Point(131, 3);
			this.btnResult.Name = "btnResult";
			this.btnResult.Size = new Size(58, 25);
			this.btnResult.TabStop = false;
			this.btnResult.Text = "Result";
			this.btnResult.Click += new EventHandler(this.btnResult_Click);
			// 
			// btnSetup
			// 
			this.btnSetup.Location = new Point(195, 3);
			this.btnSetup.Name = "btnSetup";
			this.btnSetup.Size = new Size(58, 25);
			this.btnSetup.TabStop = false;
			this.btnSetup.Text = "Setup";
			this.btnSetup.Click += new EventHandler(this.btnSetup_Click);
			// 
			// btnArchive
			// 
			this.btnArchive.Location = new Point(259, 3);
			this.btnArchive.Name = "btnArchive";
			this.btnArchive.Size = new Size(58, 25);
			this.btnArchive.TabStop = false;
			this.btnArchive.Text = "Archive";
			this.btnArchive.Click += new EventHandler(this.btnArchive_Click);
			// 
			// Main
			// 
			this.AutoScaleMode = AutoScaleMode.Inherit;
			this.BackColor = Color.Yellow;
			this.ClientSize = new Size(320, 240);
			this.Controls.Add(this.pnlTitle);
			this.Controls.Add(this.ucMainResults1);
			this.Controls.Add(this.chgVoltage);
			this.Controls.Add(this.chgFreq);
			this.Controls.Add(this.btnTestMode);
			this.Controls.Add(this.chgCaption);
			this.Controls.Add(this.btnStart);
			this.Controls.Add(this.pnlCmdButtons);
			this.FullScreen = true;
			this.Name = "Main";
			this.Text = "CAPO";
			this.pnlTitle.ResumeLayout(false);
			this.pnlCmdButtons.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion

		/// <summary>
		/// Creates the window lazily on first use. Because the constructor stores itself in _main,
		/// every later call returns that same window, including the empty NOINIT one.
		/// </summary>
		internal static Main GetInstance()
		{
			if (_main == null)
			{
				_main = new Main();
			}
			return _main;
		}

		/// <summary>
		/// Assigned once in OnLoad, before any handler that uses it is wired; it stays null in
		/// NOINIT mode.
		/// </summary>
		internal IDeviceControl DC { get; private set; }
		/// <summary>
		/// Recomputed by RefreshSettings; it gates btnStart_Click and the start button text.
		/// </summary>
		public bool Licensed { get; private set; }

		/// <summary>
		/// Die Reihenfolge zählt: Konfiguration vor SystemCheck, Kultur der Ressourcen vor den Texten.
		/// </summary>
		internal Main()
		{
			// Stored before the NOINIT return, so GetInstance finds even the empty window.
			_main = this;
			if (NOINIT)
				return;

			_config = Config.GetInstance;
			SystemCheck.Check(true);
			Library.CE.Resources.ComponentResourceManager.Culture = _config.Culture;

			InitializeComponent();

			// Buttons and texts are paired by position, so both arrays must keep the same order.
			CmdButton.SetCmdButtons(pnlCmdButtons, new Button[] { btnNew, btnInfo, btnResult, btnSetup, btnArchive },
				new string[] { MainRes.MB_btnNew, MainRes.MB_btnInfo, MainRes.MB_btnResult, MainRes.MB_btnSetup, MainRes.MB_btnArchive });

			DA_Measurement = DataAdapterMeasurement.GetInstance;

			chgCaption.ActualValue = _config.ActualCaption.Value;
			// Every caption change is written to the configuration and saved at once.
			chgCaption.ValueChanged += delegate(object s, CaptionChanger.ValueChangedArgs a)
			{
				_config.ActualCaption.Value = a.value;
				_config.Save();
			};

			SetColors();
			// Colours are reapplied whenever the configured background changes, for example from
			// Setup.
			_config.ColorBackground.OnChange += delegate(Library.CE.Settings.Cfg c)
			{
				SetColors();
			};
		}

		/// <summary>
		/// Verbindung zum Gerät. Antwortet keine Capo und ist die Simulation eingeschaltet, übernimmt
		/// DeviceControl_Sim; sonst wird die Platine bei Bedarf aktualisiert und DeviceControlDev gestartet.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			if (NOINIT)
				return;
			// Showing the window and pumping messages makes it visible and painted while device
			// detection and the board update run.
			this.Show();
			Application.DoEvents();

			// Probes the configured port, for example ComPortDevice 3 gives "COM3". The CAPO 12
			// result of the last start is passed in as a hint.
			DeviceControl_Dev_Init init = new DeviceControl_Dev_Init("COM" + _config.ComPortDevice, _config.LastCapoDetect12.Value);
			// The simulation is used only when no CAPO answers and simulation is enabled. A
			// responding device is always used, even with simulation switched on.
			if (!init.Device.Equip.CAPOType.isPresent && _config.Simulation.Value)
			{
				DeviceControl_Sim sim = DeviceControl_Sim.GetInstance();
				sim.SetDevice(_config.SimulationDevice);
				// Was die Ansichten und Exporte beim Platinentreiber nachschlagen (Geräteparameter,
				// Formate), kommt so auch in der Simulation vom simulierten Gerät.
				DeviceControlDev.GetInstance().Device = sim.Device;
				DC = sim;
			}
			else
			{
				// Without an answer, the update is addressed by board type. Otherwise it receives
				// the detected device, its type code and the main firmware identifiers.
				if (init.Device.Equip.CAPOType.Code == CAPOTypes.eTypes.NoDeviceFound)
				{
					// keine Antwort: die Platine steht eventuell im Bootloader
					RXUpdater.Update("COM" + _config.ComPortDevice, Peldetix.Device.Driver.Flash.TargetController.eTargetBoard.CapoSL);
				}
				else
				{
					RXUpdater.Update("COM" + _config.ComPortDevice, init.CAPODevice, init.Device.Equip.CAPOType.Code, init.Device.FWMain.RAN, init.Device.FWMain.Vers);
				}
				// Remembered so that the next start passes it as the detection hint.
				_config.LastCapoDetect12.Value = init.Device.Equip.CAPOType.isCAPO12;
				DeviceControlDev dc = DeviceControlDev.GetInstance();
				// Both initialisation steps run, in this order, before DC is published.
				dc.Initialize(init);
				dc.Initialize2();
				DC = dc;
			}
			// Published in the configuration so that other code reaching DC through Config uses
			// the same device control.
			_config.DeviceControl = DC;
			// Der aktuelle Prüfling wird geprüft und ergänzt (ohne Profil: Standard-Prüfling, ohne
			// Prüfung: neue Messung); dazu braucht es die Seriennummer des Geräts.
			Archive2.CheckTrafo(DA_Measurement, true);
			UpdateTitle();

			// Each device event is wired once here. The handlers themselves move work onto the UI
			// thread.
			DC.MsgHandler.MessageHandler += new DCMessage.delMessageHandler(_dc_MessageDel);
			DC.GotResult += DC_GotResult;
			DC.MeasureStarted += DC_MeasureStarted;
			DC.MeasureEnded += DC_MeasureEnded;
			ucMainResults1.Init(DC);
			// Ölkorrektur: die im Setup gewählte Tabelle gilt für die Messwerte und bleibt in der Konfiguration
			DC.OilCorrTab = _config.OilCorrection.isNullTable ? null : _config.OilCorrection.ActualTable;
			// On a table change, an inactive table turns correction off and stores an empty table
			// name. The change is saved and the display flags are refreshed.
			_config.OilCorrection.OnTableChange += delegate(object s, OilTableChangeEventArgs a)
			{
				DC.OilCorrTab = a.Active ? a.Table : null;
				_config.OilCorrectionActive.Value = a.Active;
				_config.OilCorrectionTableName.Value = a.Active ? a.Table.Caption : "";
				_config.Save();
				RefreshSettings();
			};
			ucMainResults1.ShowQualityAssistant = _config.bShow_QualAssist;
			InitChangers();

			// Board und Host-Treiber vor den Benachrichtigungen: die Handler lesen PathUSBKey
			_baseBoard = ActualBoard.GetBoard;
			_host = HostDrv.CreateInstance();
			// New settings from the device are forwarded to the host driver only when a parameter
			// set is attached.
			DC.EventNewSettings += delegate(object s, NewSettingsEventArgs a)
			{
				if (a.parameter != null)
					_host.NewSettings(a.parameter);
			};
			InitSystemNotifications();
			// Polled by the battery timer through is4Shutdown.
			_idle = new IdleManager();
			_batteryMsg = new BatteryLowMessage();
			_tmrBattery = new System.Windows.Forms.Timer();
			// One-second ticks; the remaining time is computed in milliseconds from TickCount, not
			// by counting ticks.
			_tmrBattery.Interval = 1000;
			_tmrBattery.Tick += new EventHandler(_tmrBattery_Tick);
			_tmrBattery.Enabled = true;

			// BeginInvoke defers InitAuslagerung until the message loop runs after OnLoad returns.
			// It then refreshes the settings again and loads the board's SIPS.
			this.BeginInvoke(new Action(InitAuslagerung));
			RefreshSettings();

			// Ein Bediener wird nur mit OK aktiv
			if (_config.AskOperatorPowerOn.Value)
			{
				// Failures while activating or saving the chosen operator are swallowed.
				// Cancelling leaves the previous operator state. Focus then returns to the main
				// window.
				using (Library.CE.Settings.EnterOperator fch = new Library.CE.Settings.EnterOperator(MainRes.Main_SelectOperator, MainRes.MB_btnOK, "", ""))
				{
					fch.CenterForm();
					Setup.FillOperatorsList(fch.cbxOperators);
					if (fch.ShowDialog() == DialogResult.OK)
					{
						try
						{
							Setup.MakeOperatorActive(fch.cbxOperators.SelectedIndex);
							Setup.SaveOperators();
						}
						catch { }
					}
				}
				_main.Focus();
			}
		}

		private void InitAuslagerung()
		{
			RefreshSettings();
			_baseBoard.LoadSIPS();
		}

		#region Changers

		/// <summary>
		/// Werte der Wahlknöpfe aus dem Gerät, Startwerte aus der Konfiguration.
		/// </summary>
		private void InitChangers()
		{
			// The device's lists define which voltages and frequencies the selectors offer.
			IDevice dev = DC.Device.CapoDevice;

			CapoTestVoltageBase volt;
			// A saved sweep takes precedence over the single value. If the single value cannot be
			// parsed, the device default is used. For example, an empty sweep and an invalid
			// ActualTestVolt give dev.GetDefaultTestvoltage.
			if (_config.ActualTestVoltSweep.Value.Length > 0)
				volt = new Capo25.CapoTestVoltage(_config.ActualTestVoltSweep.Value);
			else
			{
				try { volt = new Capo25.CapoTestVoltage(_config.ActualTestVolt.Value); }
				catch { volt = dev.GetDefaultTestvoltage; }
			}
			chgVoltage.SetValues(dev.GetAllTestvoltages, volt);
			chgVoltage.UlimitCapo = (int)dev.CAPO_Umax;
			chgVoltage.ValueChanged += delegate(ICaption o, bool changed)
			{
				CapoTestVoltageBase v = o as CapoTestVoltageBase;
				if (v == null) return;
				// Both keys are always written. A non-sweep choice stores an empty sweep array, so
				// the next start restores the single voltage.
				_config.ActualTestVolt.Value = v.Utest_V.ToString();
				_config.ActualTestVoltSweep.SetArray(v.isSweep ? v.SweepValues : new int[0]);
				_config.Save();
			};

			CapoFrequency freq;
			if (_config.ActualTestFreqSweep.Value.Length > 0)
				freq = new CapoFrequency(_config.ActualTestFreqSweep.Value);
			else
			{
				try { freq = new CapoFrequency(_config.ActualTestFreq.Value); }
				catch { freq = dev.GetDefaultTestFreq; }
			}
			chgFreq.SetValues(dev.GetAllTestFreqs, freq);
			chgFreq.ValueChanged += delegate(ICaption o, bool changed)
			{
				CapoFrequency f = o as CapoFrequency;
				if (f == null) return;
				// The frequency is stored as its caption text, whereas the voltage is stored as
				// Utest_V.
				_config.ActualTestFreq.Value = f.Caption;
				_config.ActualTestFreqSweep.SetArray(f.isSweep ? f.SweepValues : new int[0]);
				_config.Save();
			};

			_frmTestMode = new TestModeChangerForm(_config.ActualTestMode.Value);
			// If the dialog has no selection for the saved mode, the device's default test mode is
			// used.
			_testSetup = _frmTestMode.SelectedItem ?? dev.GetDefaultTestmode;
			btnTestMode.TextDefault = _testSetup.Caption;
		}

		private void btnTestMode_Click(object sender, EventArgs e)
		{
			_frmTestMode.CenterForm();
			// The selection is accepted for any result except Cancel, and only when an item is
			// selected. The configuration stores LastPressedMode rather than the caption.
			if (_frmTestMode.ShowDialog() != DialogResult.Cancel && _frmTestMode.SelectedItem != null)
			{
				_testSetup = _frmTestMode.SelectedItem;
				_config.ActualTestMode.Value = _frmTestMode.LastPressedMode;
				_config.Save();
				btnTestMode.TextDefault = _testSetup.Caption;
			}
		}

		#endregion

		#region Measurement

		/// <summary>
		/// Sweep-Art des Starts: Folge von Schaltungen, Frequenz- oder Spannungs-Sweep, oder einzeln.
		/// </summary>
		internal static CapoSweepMode.eCapoSweepMode SweepMode(ICaption TestSetup, CapoTestVoltageBase Volt, CapoFrequency Freq)
		{
			// A frequency sweep takes precedence over a voltage sweep. A run counts as multi only
			// for a group with isMulti. A multi group without any sweep reports its own SweepMode,
			// and everything else is single.
			CapoTestSetupGrp grp = TestSetup as CapoTestSetupGrp;
			bool multi = grp != null && grp.isMulti;
			if (Freq.isSweep)
				return multi ? CapoSweepMode.eCapoSweepMode.multi_fsweep : CapoSweepMode.eCapoSweepMode.fsweep;
			if (Volt.isSweep)
				return multi ? CapoSweepMode.eCapoSweepMode.multi_usweep : CapoSweepMode.eCapoSweepMode.usweep;
			if (multi)
				return grp.SweepMode;
			return CapoSweepMode.eCapoSweepMode.single;
		}

		/// <summary>
		/// Messfolge aus der Wahl: je Schaltung (einer Folge) je Frequenz bzw. Spannung eines Sweeps ein
		/// Parametersatz; die Bezeichnung kommt aus der Folge, sonst aus dem Bezeichnungsknopf.
		/// </summary>
		internal static Collection<MeasureParameter> BuildParameters(ICaption TestSetup, CapoTestVoltageBase Volt, CapoFrequency Freq, string Caption, CapoMeasureMode Mode)
		{
			// Parameters are nested as setups, then voltages, then frequencies. For example, 2
			// setups, a 3-value voltage sweep and a 4-value frequency sweep give 2 × 3 × 4 = 24
			// sets. With neither sweep there is one set per setup.
			List<Combi> setups = new List<Combi>();
			CapoTestSetupGrp grp = TestSetup as CapoTestSetupGrp;
			if (grp != null && grp.isMulti)
				setups.AddRange(grp.MultiValues);
			else
				setups.Add(new Combi((CapoTestSetup)TestSetup));

			int[] volts = Volt.isSweep ? Volt.SweepValues : new int[] { Volt.Utest_V };
			int[] freqs = Freq.isSweep ? Freq.SweepValues : null;

			Collection<MeasureParameter> list = new Collection<MeasureParameter>();
			foreach (Combi c in setups)
			{
				foreach (int u in volts)
				{
					int n = freqs == null ? 1 : freqs.Length;
					for (int i = 0; i < n; i++)
					{
						MeasureParameter p = new MeasureParameter();
						p.TestSetup = c.setup;
						// A non-sweep voltage object is shared by all sets, while a sweep gets one
						// new voltage object per value.
						p.Amp = Volt.isSweep ? new Capo25.CapoTestVoltage(u) : Volt;
						p.Freq = freqs == null ? Freq : new CapoFrequency(freqs[i]);
						p.MeasureMode = Mode;
						p.GainN = CapoGainMode.Gain_Nauto;
						p.GainX = CapoGainMode.Gain_Xauto;
						// A caption from the sequence step wins; only steps without one use the
						// Caption argument.
						p.Caption = new CapoCaption(c.caption != null ? c.caption.Caption : Caption);
						list.Add(p);
					}
				}
			}
			return list;
		}

		private void btnStart_Click(object sender, EventArgs e)
		{
			// The same button stops a run that is in progress; stopping needs no licence.
			if (DC.ActState.isWorking())
			{
				DC.StopMeasurement();
				return;
			}
			if (!Licensed)
			{
				MessageBox2.Show(MainRes.Status_Error, MainRes.Main_NoValidLicense, MessageBoxButtons.OK);
				return;
			}
			// NoSingleAutoStore selects the mode without automatic storing.
			CapoMeasureMode mode = _config.NoSingleAutoStore.Value ? CapoMeasureMode.SingleNormalNoAutoStore : CapoMeasureMode.SingleNormalAutoStore;
			_runMode = SweepMode(_testSetup, chgVoltage.ActualValue, chgFreq.ActualValue);
			Collection<MeasureParameter> list = BuildParameters(_testSetup, chgVoltage.ActualValue, chgFreq.ActualValue, chgCaption.ActualValue, mode);
			// Cleared so that the first stored result of this run chooses or creates its header in
			// StoreResult.
			_runHeader = null;
			DC.StartMeasurement(list);
		}

		/// <summary>
		/// Speichert ein Ergebnis (bStore) in der Messung des laufenden Starts: ein Sweep oder eine
		/// Folge bekommt einen eigenen CAPO-Kopf, Einzelmessungen kommen in die letzte Einzel-Messung.
		/// </summary>
		internal static TrafoProfilStructure.CAPOHeaderRow StoreResult(DataAdapterMeasurement da, Config cfg, TrafoProfilStructure.CAPOHeaderRow header, CapoSweepMode.eCapoSweepMode mode, GotResultEventArgs r)
		{
			// A null header marks the first stored result of the run. The current measurement is
			// reused only when both the run and that measurement are single. Otherwise a new
			// header is added; for example, a single run after a sweep measurement gets a new
			// header. Mode, settings and oil table are then written from this first result.
			if (header == null)
			{
				header = cfg.CurrentMeasurement;
				bool single = mode == CapoSweepMode.eCapoSweepMode.single;
				if (!(single && CapoSweepMode.Parse(header.Mode) == CapoSweepMode.eCapoSweepMode.single) || header.GetCAPOResultRows().Length > 0 && !single)
				{
					header = da.AddCapoHeader(cfg.CurrentTrafoCheck, cfg.SerialNumberDash, cfg.DeviceName, cfg.Cn_pF_text, "");
				}
				header.Mode = CapoSweepMode.ToString(mode);
				// Format "amp;freq;setup caption", taken from the first stored result's
				// parameters.
				header.Settings = string.Format("{0};{1};{2}", r.MeasParameter.AmpAsString(), r.MeasParameter.FreqAsString(), r.MeasParameter.TestSetup != null ? r.MeasParameter.TestSetup.Caption : "");
				header.OilCorrTable = r.bCorrectionActive && cfg.OilCorrection.ActualTable != null ? cfg.OilCorrection.ActualTable.Caption : "";
			}
			MeasureParameter p = r.MeasParameter;
			IDevice dev = cfg.Device;
			// Each row holds the Cx and tan delta values as formatted text with units (from the
			// device formatters) as well as the raw values.
			da._structure.CAPOResult.AddCAPOResultRow(DateTime.Now, header, r.RelTime_s,
				p.TestSetup != null ? p.TestSetup.Caption : "",
				p.TestSetup != null ? p.TestSetup.Hash : "",
				p.FreqAsString(), p.AmpAsString(),
				r.Ux, r.Freq,
				dev.FormatCx.Format(r) + dev.FormatCx.Unit(r), dev.FormatTand.Format(r) + dev.FormatTand.Unit(r),
				r.Itrms_mA, r.In, r.Ix, r.Cxp, r.Tand, r.Temp,
				p.Caption != null ? p.Caption.Caption : "",
				r.bTempUser, r.bCorrectionActive, r.CorrectionFactor);
			// The measurement is saved after every result, and the host is notified with the
			// profile GUID and check id.
			da.SaveMeasurement();
			HostDrv.NewResults.NewResult(da.Profil.Guid, header.TrafoCheckRow.TrafoCheckId);
			// The caller keeps this header in _runHeader, so later results of the same run are
			// appended to it.
			return header;
		}

		private void _dc_GotResult(GotResultEventArgs r)
		{
			// Showing and storing are decided separately by the result flags; the host, when
			// present, receives every result.
			if (r.MeasFlgs.bShow)
				ucMainResults1.NewResults(r);
			if (_host != null)
				_host.SendResult(r);
			if (r.MeasFlgs.bStore)
			{
				// A storage error is shown and the run continues. _runHeader keeps its previous
				// value because the assignment is skipped.
				try
				{
					_runHeader = StoreResult(DA_Measurement, _config, _runHeader, _runMode, r);
				}
				catch (Exception ex)
				{
					ExceptionHandler.ShowException(ex.Message, ex.StackTrace);
				}
			}
		}

		/// <summary>
		/// Ergebnisse kommen aus dem Geräte-Thread; sie werden im Fenster-Thread verarbeitet.
		/// </summary>
		private void DC_GotResult(object s, GotResultEventArgs res)
		{
			// If already on the UI thread, the result is handled synchronously.
			if (this.InvokeRequired)
				this.BeginInvoke(new Action<GotResultEventArgs>(_dc_GotResult), res);
			else
				_dc_GotResult(res);
		}

		private void DC_MeasureStarted(object sender, EventArgs e)
		{
			// Queued unconditionally. While running, the button shows Stop, the command buttons
			// are disabled and the board flash is on.
			this.BeginInvoke(new Action(() =>
			{
				btnStart.TextDefault = MainRes.MB_btnStop;
				pnlCmdButtons.Enabled = false;
				_baseBoard.SetFlash(true);
			}));
		}

		private void DC_MeasureEnded(object sender, EventArgs e)
		{
			this.BeginInvoke(new Action(() =>
			{
				_baseBoard.SetFlash(false);
				if (_host != null)
					_host.MeasurementEnded(e == null);
				pnlCmdButtons.Enabled = true;
				RefreshStartButton();
				// Nach einer gespeicherten Messung wird sie gedruckt, wenn eingestellt
				if (_runHeader != null && _config.AutoPrintResults.Value)
				{
					try
					{
						UniversalPrinter.GetInstance.PrintMeasurement(DA_Measurement, new TrafoProfilStructure.CAPOHeaderRow[] { _runHeader }, false);
					}
					catch { }
				}
				// Cleared after the optional print so that a later run does not reuse this header.
				_runHeader = null;
			}));
		}

		#endregion

		#region Messages, battery

		/// <summary>
		/// Die letzten 200 Meldungen des Geräts (DebugMessages2); die älteste fällt bei voller Schlange weg.
		/// </summary>
		internal static System.Collections.Queue _Queue = new System.Collections.Queue(200, 10f);

		private void _dc_MessageDel(DCMessage.Data d)
		{
			lock (_Queue)
			{
				// The queue is capped at 200 entries, so with 200 queued the oldest is removed
				// before the new one is added. The lock covers concurrent callers.
				if (_Queue.Count > 199)
				{
					_Queue.Dequeue();
				}
				_Queue.Enqueue(d);
			}
			// OOC results carry power state in the first element of Obj. They only update the
			// battery handling and skip the category switch.
			if (d.ErrorCode == CAPOMessage.DataOOCResults)
			{
				GotResultEventArgsOOC oo = ((object[])d.Obj)[0] as GotResultEventArgsOOC;
				if (oo != null)
					this.BeginInvoke(new Action<GotResultEventArgsOOC>(UpdatePower), oo);
				return;
			}
			switch (d.Kat)
			{
				case DCMessage.eMessageCat.Exception:
				case DCMessage.eMessageCat.Error:
					// Meldungen zeigt der Fenster-Thread; der Absender wartet nicht
					if (!UserLockOut.isActive)
						this.BeginInvoke(new Action<DCMessage.Data>(ShowDeviceMessage), d);
					break;
			}
		}

		private void ShowDeviceMessage(DCMessage.Data d)
		{
			MessageBox2.Show(MainRes.Status_Error, d.Message, MessageBoxButtons.OK);
		}

		/// <summary>
		/// Batterie leer (OOC-Controller): Warnung mit Rückwärtszählung, danach wird abgeschaltet.
		/// </summary>
		private void UpdatePower(GotResultEventArgsOOC oo)
		{
			// Only the first low-battery report sets the start tick, so repeated reports do not
			// extend the countdown. Any other power report cancels the countdown and hides the
			// warning.
			if (oo.Operation == GotResultEventArgsOOC.ePowerOperation.LowBattery)
			{
				if (_lowBatteryTick == 0)
					_lowBatteryTick = Environment.TickCount;
			}
			else
			{
				_lowBatteryTick = 0;
				_batteryMsg.Hide();
			}
		}

		private void _tmrBattery_Tick(object sender, EventArgs e)
		{
			if (_lowBatteryTick != 0)
			{
				// For example, 45 s after the first report, remaining is 15000 ms. From 60 s on it
				// shows 0, stops the timer so shutdown runs once, and shuts down.
				int remaining = LowBatteryShutdownMs - (Environment.TickCount - _lowBatteryTick);
				_batteryMsg.ShowText(MainRes.Status_LowBatteryWarning, Math.Max(0, remaining));
				if (remaining <= 0)
				{
					_tmrBattery.Enabled = false;
					ShutdownFirmware();
				}
				// While the countdown runs, the idle shutdown check is skipped.
				return;
			}
			// 15 min ohne Bedienung im Akkubetrieb: abschalten
			if (_idle != null && _idle.is4Shutdown)
			{
				_tmrBattery.Enabled = false;
				ShutdownFirmware();
			}
		}

		/// <summary>
		/// Zeigt die Taskleiste wieder, bevor das Board abschaltet und das Fenster schließt.
		/// </summary>
		private void ShutdownFirmware()
		{
			// A running measurement is stopped first, and pending UI messages are processed before
			// the taskbar is shown and the board shuts down.
			if (DC != null && DC.ActState.isWorking())
				DC.StopMeasurement();
			Application.DoEvents();
			Library.CE.WinCE.SetTaskBarVisibility(true);
			ActualBoard.GetBoard.ShutDown();
			this.Close();
		}

		#endregion

		#region System notifications

		private void InitSystemNotifications()
		{
			_DevNotificator = CEDeviceNotificator.GetInstance();
			_DevNotificator.DiskAttached += new CEDeviceNotificator.DeviceAttachedEventHandler(DiskAttached);
			_DevNotificator.PrinterAttached += new CEDeviceNotificator.DeviceAttachedEventHandler(PrinterAttached);
			_DevNotificator.EnableNotifications();
		}

		private void PrinterAttached(bool Attached)
		{
			Library.CE.Drivers.PrinterUSB.PrinterAttach(Attached);
		}

		internal delegate void AutoUpdateInvoker(Library.CE.FirmwareUpdate.FirmwareFile FwFile);

		/// <summary>
		/// Ein USB-Stick mit einer neueren Firmware bietet das Update an (nur im Zustand Ready);
		/// die Archivwahl erfährt vom Stick.
		/// </summary>
		internal void DiskAttached(bool attached)
		{
			// An update is offered only on attach while the device is Ready. The loop keeps the
			// highest version above the running one; for example, with 2.1 running and files 2.3
			// and 2.2, it picks 2.3. Detaching is still passed to SelectTrafo.
			if (attached && DC.ActState.isReady())
			{
				Version cur = _config.GetApplicationVersion;
				System.Collections.ArrayList list = new System.Collections.ArrayList();
				FirmwareUpdate.cFirmwareUpdate fw = new FirmwareUpdate.cFirmwareUpdate();
				fw.FindFiles(list, false);
				Library.CE.FirmwareUpdate.FirmwareFile avail = null;
				foreach (Library.CE.FirmwareUpdate.FirmwareFile fwf in list)
				{
					if (fwf.Version > cur)
					{
						avail = fwf;
						cur = fwf.Version;
					}
				}
				if (avail != null)
				{
					// The update runs later on the UI thread rather than inside the notification
					// callback.
					this.BeginInvoke(new AutoUpdateInvoker(fw.DoAutoUpdate), new object[] { avail });
				}
			}
			SelectTrafo.AsyncKeyAttached(attached);
		}

		#endregion

		#region Snap screen

		/// <summary>
		/// Nur mit USB-Stick; Dateiname nach der Uhrzeit, z. B. Screen_143005.png. Fehler werden verschluckt.
		/// </summary>
		internal static void DoSnapScreen(bool Print)
		{
			try
			{
				if (System.IO.Directory.Exists(ActualBoard.GetBoard.PathUSBKey) == false)
					return;
				string filename = string.Format(ActualBoard.GetBoard.PathUSBKey + "Screen_{0:HHmmss}.png", DateTime.Now);
				Library.CE.SnapScreen snap = new Library.CE.SnapScreen();
				snap.SnapScreenFile(filename, System.Drawing.Imaging.ImageFormat.Png);
				if (Print)
				{
					// Printing uses the file just written to the USB key.
					UniversalPrinter.GetInstance.PrintDiagnostics(filename);
				}
			}
			catch { }
		}

		#endregion

		#region Buttons

		private void SetColors()
		{
			this.BackColor = ucMainResults1.BackColor = _config.ColorBackground.Value;
		}

		private void UpdateTitle()
		{
			TrafoProfilStructure.ProfilesRow p = _config.CurrentTransformerProfil;
			// Two single quotes are shown when there is no profile or its name is empty.
			lblName.Text = p == null || string.IsNullOrEmpty(p.Name) ? "''" : p.Name;
		}

		internal void RefreshSettings()
		{
			// The licence is checked again on every refresh, so changes made in Setup take effect
			// when btnSetup_Click calls this.
			Licensed = LicenseManager.RentTime.GetInstance.IsValidLicense(LicenseManager.RentTime.RentTimeOption.Firmware);
			ucMainResults1.ShowSpecial(_config.OilCorrectionActive.Value, _config.ShowSeriesValue.Value,
				_config.ShowLengthCorrection.Value ? _config.LenCorrType.Value : 0, _config.LenCorrLengthDUT.Value);
			ucMainResults1.ShowQualityAssistant = _config.bShow_QualAssist;
			RefreshStartButton();
		}

		/// <summary>
		/// Starten braucht eine gültige Lizenz.
		/// </summary>
		private void RefreshStartButton()
		{
			// While a run is active the button shows Stop, regardless of the licence.
			if (DC != null && DC.ActState.isWorking())
			{
				btnStart.TextDefault = MainRes.MB_btnStop;
				return;
			}
			btnStart.TextDefault = Licensed ? MainRes.MB_btnStart : "Check License";
		}

		/// <summary>
		/// Blocks re-entry into btnNew_Click while its dialogs are open; it is always reset in the
		/// finally block.
		/// </summary>
		volatile bool bMutex = false;

		private void btnNew_Click(object sender, EventArgs e)
		{
			if (bMutex)
				return;
			bMutex = true;
			pnlCmdButtons.Enabled = false;
			try
			{
				// The returned index selects one of the four options in the order listed; any
				// other value matches no case and changes nothing. Options 0 to 2 first ask about
				// unsaved data, and Cancel aborts them.
				switch (PopUpButtons.ShowForm(_config, MainRes.MainNew_Title, new string[] { MainRes.MainNew_NewTransformer,
									  MainRes.MainNew_LoadFromArchive,
									  MainRes.MainNew_CopyActTransformer,
									  MainRes.MainNew_NewMeasurement }))
				{
					case 0:
						if (Archive.AskUserSaveData(false) != DialogResult.Cancel)
						{
							Archive.CreateDefaultTransformer();
							Archive.AddMeasurement(DA_Measurement);
							DA_Measurement.CheckInProfil();
							DA_Measurement.DataSavedInArchive();
						}
						break;
					case 1:
						if (Archive.AskUserSaveData(false) != DialogResult.Cancel)
						{
							TransformerFast result = null;
							DialogResult type = SelectTrafo.GetTransformer(ref result);
							if (type != DialogResult.Cancel && result != null)
							{
								Archive.LoadTransformer(result.LoadTransformer(false));
								DA_Measurement.CheckInProfil();
								DA_Measurement.CheckInMeasurements();
								DA_Measurement.DataSavedInArchive();
							}
						}
						break;
					case 2:
						if (Archive.AskUserSaveData(false) != DialogResult.Cancel)
						{
							Archive.CloneActualTransformer();
						}
						break;
					case 3:
						// The prompt appears only when there is unsaved data: Yes saves, No
						// continues without saving, and Cancel leaves everything unchanged.
						if (Archive.isUnsafedData())
						{
							DialogResult res = MessageBox2.Show(MainRes.Status_Warning, MainRes.AddTransformer_NewMeasurement, MessageBoxButtons.YesNoCancel);
							if (res == DialogResult.Cancel)
								break;
							if (res == DialogResult.Yes)
								Archive.SaveCurrentTransformer();
						}
						Archive.AddMeasurement(DA_Measurement);
						DA_Measurement.DataSavedInArchive();
						break;
				}
			}
			finally
			{
				pnlCmdButtons.Enabled = true;
				bMutex = false;
				UpdateTitle();
			}
		}

		private void btnInfo_Click(object sender, EventArgs e)
		{
			// The title is refreshed because the dialog may change the current profile.
			TransformerView.GetInstance.ShowDialog();
			UpdateTitle();
		}

		private void btnResult_Click(object sender, EventArgs e)
		{
			using (Peldetix.Firmware.MeasurementData.CAPO.ShowResultCapo szRes = new Peldetix.Firmware.MeasurementData.CAPO.ShowResultCapo())
			{
				szRes.ShowDetails(DA_Measurement, _config.CurrentTrafoCheck, false);
			}
		}

		private void btnSetup_Click(object sender, EventArgs e)
		{
			// Beenden nur, wenn Setup einen Abschalt-Wunsch meldet (Service-Code)
			if (Setup.Show(DC))
			{
				if (Setup.ShutdownInitiated)
				{
					ShutdownFirmware();
					return;
				}
			}
			// Settings and operators are refreshed after every Setup visit that does not shut
			// down.
			RefreshSettings();
			Archive.UpdateOperators();
		}

		private void btnArchive_Click(object sender, EventArgs e)
		{
			// The title is refreshed because the archive handler may change the current
			// transformer profile.
			SelectTrafo.TransformerHandler();
			UpdateTitle();
		}

		#endregion
	}
}
