/*
 * Runs the main window of the measuring instrument. The constructor loads the configuration and
 * builds the layout. OnLoad connects to the device over a COM port, or to a simulator when no
 * device is found and simulation is on, runs the updater, and hooks device messages, results and
 * state changes. Device callbacks come in off the UI thread and are passed back with Invoke or
 * BeginInvoke before they touch any control. USB disk, HID, printer and storage-card notifications
 * are subscribed only after the base board is known, because the disk handler reads its USB path.
 * Four of the five command buttons end by refreshing the name, serial-number and winding display
 * from the current transformer profile.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.Data;
using Peldetix.Library.CE.Forms;
using Peldetix.Library.CE.DeviceManage;
using Peldetix.Library.CE.Controls;
using Peldetix.Library.CT1;
using Peldetix.Library.CT1.DeviceControl;
using Peldetix.Library.CT1.Helper;
using Peldetix.Library.CT1.MeasurementWinding;
using Peldetix.Library.CT1.Serial;
using Peldetix.Firmware.CT1.Settings;
using Peldetix.Firmware.CT1.Measurement;
using Peldetix.Firmware.FirmwareUpdate;
using Peldetix.Firmware.BaseBoards;
using Peldetix.Firmware.Drivers.Prt;
using Peldetix.Firmware.CT1.MeasurementData;
using Peldetix.DataAdapter;
using Peldetix.Firmware.ArchiveManager;
using Peldetix.Firmware.CT1.DataAdapters;

namespace Peldetix.Firmware.CT1 {
	internal class Main : ExtendedForm {

		/// <summary>
		/// Comes from CEDeviceNotificator.GetInstance in InitSystemNotifications and stays null
		/// until OnLoad reaches that call.
		/// </summary>
		private CEDeviceNotificator _DevNotificator;
		private Panel pnlMain;
		/// <summary>
		/// Set by the constructor as well as by GetInstance, so GetInstance returns this form even
		/// when the form was created with new Main().
		/// </summary>
		private static Main _main;
		private Config _config;
		private IBoard _baseBoard;
		private Drivers.DrvHost.HostDrv _host;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// OnLoad compares the device firmware against this value. Anything below 3.54 leads to an
		/// upgrade prompt once device init has settled.
		/// </summary>
		private Version MinFWVersion = new Version(3, 54);

		/// <summary>
		/// Must run after _baseBoard is assigned. DevNotificator_DiskAttached reads
		/// _baseBoard.PathUSBKey, and an earlier call would fault on a null board. All four
		/// handlers are attached before EnableNotifications, so no event arrives without its
		/// handler.
		/// </summary>
		public void InitSystemNotifications() {
			_DevNotificator = CEDeviceNotificator.GetInstance();
			_DevNotificator.HIDAttached += new CEDeviceNotificator.DeviceAttachedEventHandler(HIDAttached);
			this._DevNotificator.DiskAttached += new CEDeviceNotificator.DeviceAttachedEventHandler(DevNotificator_DiskAttached);
			this._DevNotificator.StorageCardAttached += new CEDeviceNotificator.DeviceAttachedEventHandler(_DevNotificator_StorageCardAttached);
			this._DevNotificator.PrinterAttached += new CEDeviceNotificator.DeviceAttachedEventHandler(_DevNotificator_PrinterAttached);
			_DevNotificator.EnableNotifications();
		}

		private void _DevNotificator_PrinterAttached(bool Attached) {
			Library.CE.Drivers.PrinterUSB.PrinterAttach(Attached);
		}

		/// <summary>
		/// Changes the cursor only when the configuration hides it: attaching an HID device shows
		/// it and detaching hides it again. Invoke runs ShowCursor on the form's thread, because
		/// the notification can arrive on another thread.
		/// </summary>
		private void HIDAttached(bool attached) {
			if (_config.CursorVisible.Value == false) {
				ShowCursorInvoker i = new ShowCursorInvoker(Library.CE.WinCE.ShowCursor);
				this.Invoke(i, new object[] { attached });
			}
		}

		/// <summary>
		/// On attach, and only while the device state is ready, looks for firmware files and starts
		/// an automatic update with the newest one above the running version. SelectTrafo is told
		/// of the attach or detach in either case.
		/// </summary>
		private void DiskAttached(bool attached) {
			if (attached && DC.ActState.isReady()) {
				Version cur = _config.GetApplicationVersion;

				System.Collections.ArrayList list = new System.Collections.ArrayList();
				FirmwareUpdate.cFirmwareUpdate fw = new FirmwareUpdate.cFirmwareUpdate();
				fw.FindFiles(list, false);

				Library.CE.FirmwareUpdate.FirmwareFile avail = null;
				foreach (Library.CE.FirmwareUpdate.FirmwareFile fwf in list) {
					// Raising cur to each accepted version makes the loop keep the highest
					// version, not the last newer one. Example: running 3.60 with files 3.58, 3.70
					// and 3.65 keeps 3.70, because 3.65 is no longer above cur.
					if (fwf.Version > cur) {
						avail = fwf;
						cur = fwf.Version;
					}
				}
				if (avail != null) {
					// BeginInvoke queues the update on the message loop, so this handler returns
					// before the update starts.
					this.BeginInvoke(new AutoUpdateInvoker(fw.DoAutoUpdate), new object[] { avail });
				}
			}

			if (attached == true) {
				var Tracedir = System.IO.Directory.Exists("\\USB Disk2");
				Library.CE.Misc.Zeitmessung zeit = new Library.CE.Misc.Zeitmessung();

				SelectTrafo.AsyncKeyAttached(attached);
				zeit.Capture();
			} else {
				SelectTrafo.AsyncKeyAttached(attached);
			}
		}

		/// <summary>
		/// On attach, polls every 20 ms for the USB key path to appear, for at most 10000 ms, which
		/// is 500 passes. DiskAttached is called afterwards even if the path never appeared.
		/// </summary>
		private void DevNotificator_DiskAttached(bool attached) {
			var dw1 = Environment.TickCount;
			int timeout = 10000;
			if (attached) {
				do {
					if (System.IO.Directory.Exists(_baseBoard.PathUSBKey))
						break;
					timeout -= 20;
					System.Threading.Thread.Sleep(20);
					// The handler blocks while it polls, and pumping messages here keeps the
					// window responsive.
					Application.DoEvents();
				} while (timeout > 0);
			} else {
				// On detach, SelectTrafo is told first. The loop then runs until the "Peldetix"
				// folder on the key is gone or the 10 s budget runs out. A failed open on each
				// pass is ignored.
				SelectTrafo.AsyncKeyAttached(attached);
				do {
					if (!System.IO.Directory.Exists(Library.CE.FileSystem.BuildPath(_baseBoard.PathUSBKey, "Peldetix"))) {
						break;
					}
					try {
						System.IO.File.OpenRead(Library.CE.FileSystem.BuildPath(_baseBoard.PathUSBKey, "sksdkxksöl"));
					} catch { }
					Application.DoEvents();

					timeout -= 20;
					System.Threading.Thread.Sleep(20);
				} while (timeout > 0);
			}
			DiskAttached(attached);
		}

		private void _DevNotificator_StorageCardAttached(bool attached) {
			AsyncStorageCardAttached(attached);
		}

		private void AsyncStorageCardAttached(bool attached) {

		}

		private System.Windows.Forms.ImageList iLChecked;
		private Peldetix.Controls.TimeClock clkTime;
		private System.Windows.Forms.BindingSource tRResultsRowBindingSource;
		private System.Windows.Forms.Panel pnlTitle;
		private uctrTapconfig uctrTapconfig1;
		private uctrMeasurementStarter uctrMeasurementStarter1;
		private Panel pnlCmdButtons;
		private System.Windows.Forms.Button btnSetup;
		private System.Windows.Forms.Button btnNew;
		private System.Windows.Forms.Button btnArchive;
		private System.Windows.Forms.Button btnInfo;
		private System.Windows.Forms.Button btnResult;
		private System.Windows.Forms.Label lblSNT;
		private System.Windows.Forms.Label lblCTT1;
		private System.Windows.Forms.Label lblNameT;
		private System.Windows.Forms.Label lblSN;
		private System.Windows.Forms.Label lblName;
		private DataAdapterMeasurement DA_Measurement;


		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			Library.CE.Resources.ComponentResourceManager resources = new Library.CE.Resources.ComponentResourceManager(typeof(Main));
			this.uctrMeasurementStarter1 = new Peldetix.Firmware.CT1.uctrMeasurementStarter();
			this.uctrTapconfig1 = new Peldetix.Firmware.CT1.uctrTapconfig();
			this.pnlTitle = new System.Windows.Forms.Panel();
			this.lblSN = new System.Windows.Forms.Label();
			this.lblName = new System.Windows.Forms.Label();
			this.lblSNT = new System.Windows.Forms.Label();
			this.lblCTT1 = new System.Windows.Forms.Label();
			this.lblNameT = new System.Windows.Forms.Label();
			this.clkTime = new Peldetix.Controls.TimeClock();
			this.iLChecked = new System.Windows.Forms.ImageList();
			this.tRResultsRowBindingSource = new System.Windows.Forms.BindingSource(this.components);
			this.pnlCmdButtons = new System.Windows.Forms.Panel();
			this.btnSetup = new System.Windows.Forms.Button();
			this.btnNew = new System.Windows.Forms.Button();
			this.btnArchive = new System.Windows.Forms.Button();
			this.btnInfo = new System.Windows.Forms.Button();
			this.btnResult = new System.Windows.Forms.Button();
			this.pnlMain = new System.Windows.Forms.Panel();
			this.pnlMain.SuspendLayout();
			this.pnlTitle.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.tRResultsRowBindingSource)).BeginInit();
			this.pnlCmdButtons.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlMain
			// 
			this.pnlMain.BackColor = System.Drawing.Color.Yellow;
			this.pnlMain.Controls.Add(this.uctrMeasurementStarter1);
			this.pnlMain.Controls.Add(this.uctrTapconfig1);
			this.pnlMain.Controls.Add(this.pnlTitle);
			this.pnlMain.Location = new System.Drawing.Point(0, 0);
			this.pnlMain.Name = "pnlMain";
			this.pnlMain.Size = new System.Drawing.Size(320, 240);
			// 
			// uctrMeasurementStarter1
			// 
			this.uctrMeasurementStarter1.Location = new System.Drawing.Point(235, 44);
			this.uctrMeasurementStarter1.Name = "uctrMeasurementStarter1";
			this.uctrMeasurementStarter1.Size = new System.Drawing.Size(85, 166);
			this.uctrMeasurementStarter1.TabIndex = 4;
			// 
			// uctrTapconfig1
			// 
			this.uctrTapconfig1.Location = new System.Drawing.Point(0, 44);
			this.uctrTapconfig1.Name = "uctrTapconfig1";
			this.uctrTapconfig1.Size = new System.Drawing.Size(235, 165);
			this.uctrTapconfig1.TabIndex = 2;
			// 
			// pnlTitle
			// 
			this.pnlTitle.BackColor = System.Drawing.Color.Blue;
			this.pnlTitle.Controls.Add(this.lblSN);
			this.pnlTitle.Controls.Add(this.lblName);
			this.pnlTitle.Controls.Add(this.lblSNT);
			this.pnlTitle.Controls.Add(this.lblCTT1);
			this.pnlTitle.Controls.Add(this.lblNameT);
			this.pnlTitle.Controls.Add(this.clkTime);
			this.pnlTitle.Location = new System.Drawing.Point(0, 0);
			this.pnlTitle.Name = "pnlTitle";
			this.pnlTitle.Size = new System.Drawing.Size(320, 44);
			// 
			// lblSN
			// 
			this.lblSN.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
			this.lblSN.Location = new System.Drawing.Point(70, 20);
			this.lblSN.Name = "lblSN";
			this.lblSN.Size = new System.Drawing.Size(165, 19);
			this.lblSN.Text = "";
			// 
			// lblName
			// 
			this.lblName.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
			this.lblName.Location = new System.Drawing.Point(70, 3);
			this.lblName.Name = "lblName";
			this.lblName.Size = new System.Drawing.Size(165, 19);
			this.lblName.Text = "";
			// 
			// lblSNT
			// 
			this.lblSNT.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
			this.lblSNT.Location = new System.Drawing.Point(3, 20);
			this.lblSNT.Name = "lblSNT";
			this.lblSNT.Size = new System.Drawing.Size(59, 19);
			this.lblSNT.Text = "S/N:";
			this.lblSNT.TextAlign = System.Drawing.ContentAlignment.TopRight;
			this.lblSNT.ParentChanged += new System.EventHandler(this.lblSN_ParentChanged);
			// 
			// lblCTT1
			// 
			this.lblCTT1.BackColor = System.Drawing.Color.Blue;
			this.lblCTT1.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
			this.lblCTT1.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
			this.lblCTT1.Location = new System.Drawing.Point(248, 20);
			this.lblCTT1.Name = "lblCTT1";
			this.lblCTT1.Size = new System.Drawing.Size(69, 20);
			this.lblCTT1.Text = "CT-T1";
			this.lblCTT1.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// lblNameT
			// 
			this.lblNameT.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
			this.lblNameT.Location = new System.Drawing.Point(3, 3);
			this.lblNameT.Name = "lblNameT";
			this.lblNameT.Size = new System.Drawing.Size(59, 19);
			this.lblNameT.Text = "Name:";
			this.lblNameT.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// clkTime
			// 
			this.clkTime.BackColor = System.Drawing.Color.Blue;
			this.clkTime.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
			this.clkTime.Location = new System.Drawing.Point(262, 3);
			this.clkTime.Name = "clkTime";
			this.clkTime.Size = new System.Drawing.Size(55, 16);
			this.clkTime.TabIndex = 13;
			this.clkTime.TabStop = false;
			// 
			// iLChecked
			// 
			this.iLChecked.ImageSize = new System.Drawing.Size(16, 16);
			// 
			// pnlCmdButtons
			// 
			this.pnlCmdButtons.Controls.Add(this.btnSetup);
			this.pnlCmdButtons.Controls.Add(this.btnNew);
			this.pnlCmdButtons.Controls.Add(this.btnArchive);
			this.pnlCmdButtons.Controls.Add(this.btnInfo);
			this.pnlCmdButtons.Controls.Add(this.btnResult);
			this.pnlCmdButtons.Location = new System.Drawing.Point(0, 209);
			this.pnlCmdButtons.Name = "pnlCmdButtons";
			this.pnlCmdButtons.Size = new System.Drawing.Size(320, 31);
			// 
			// btnSetup
			// 
			this.btnSetup.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
			this.btnSetup.Location = new System.Drawing.Point(78, 3);
			this.btnSetup.Name = "btnSetup";
			this.btnSetup.Size = new System.Drawing.Size(57, 25);
			this.btnSetup.TabIndex = 62;
			this.btnSetup.TabStop = false;
			this.btnSetup.Text = "Setup";
			this.btnSetup.Click += new System.EventHandler(this.btnSetup_Click);
			// 
			// btnNew
			// 
			this.btnNew.Location = new System.Drawing.Point(15, 3);
			this.btnNew.Name = "btnNew";
			this.btnNew.Size = new System.Drawing.Size(57, 25);
			this.btnNew.TabIndex = 63;
			this.btnNew.TabStop = false;
			this.btnNew.Text = "New";
			this.btnNew.Click += new System.EventHandler(this.btnNew_Click);
			// 
			// btnArchive
			// 
			this.btnArchive.Location = new System.Drawing.Point(260, 3);
			this.btnArchive.Name = "btnArchive";
			this.btnArchive.Size = new System.Drawing.Size(57, 25);
			this.btnArchive.TabIndex = 62;
			this.btnArchive.TabStop = false;
			this.btnArchive.Text = "Archive";
			this.btnArchive.Click += new System.EventHandler(this.btnArchive_Click);
			// 
			// btnInfo
			// 
			this.btnInfo.Location = new System.Drawing.Point(195, 3);
			this.btnInfo.Name = "btnInfo";
			this.btnInfo.Size = new System.Drawing.Size(57, 25);
			this.btnInfo.TabIndex = 61;
			this.btnInfo.TabStop = false;
			this.btnInfo.Text = "Info";
			this.btnInfo.Click += new System.EventHandler(this.btnInfo_Click);
			// 
			// btnResult
			// 
			this.btnResult.Location = new System.Drawing.Point(132, 3);
			this.btnResult.Name = "btnResult";
			this.btnResult.Size = new System.Drawing.Size(57, 25);
			this.btnResult.TabIndex = 0;
			this.btnResult.TabStop = false;
			this.btnResult.Text = "Result";
			this.btnResult.Click += new System.EventHandler(this.btnResult_Click);
			// 
			// Main
			// 
#pragma warning disable 0252, 0253
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
#pragma warning restore 0252, 0253
			this.BackColor = System.Drawing.Color.Yellow;
			this.ClientSize = new System.Drawing.Size(1056, 636);
			this.Controls.Add(this.pnlCmdButtons);
			this.Controls.Add(this.pnlMain);
			this.FullScreen = true;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "Main";
			this.pnlMain.ResumeLayout(false);
			this.pnlTitle.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.tRResultsRowBindingSource)).EndInit();
			this.pnlCmdButtons.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Creates the form on the first call; every later call returns that same instance.
		/// </summary>
		internal static Main GetInstance() {
			if (_main == null) {
				_main = new Main();
			}
			return _main;
		}

		/// <summary>
		/// Assigned in OnLoad, either to the simulator or to the initialized DeviceControlDev. It
		/// is null before OnLoad, and again after ShutdownFirmware.
		/// </summary>
		internal IDeviceControl DC { get; private set; }
		/// <summary>
		/// Recomputed by RefreshSettings from the rent-time licence check for the firmware option.
		/// RefreshStartButton reads it.
		/// </summary>
		public bool Licensed { get; private set; }

		private void InitializeComponentsLoc() {
		}

		/// <summary>
		/// The resource culture is set before InitializeComponent, so the designer's resource
		/// manager loads strings in the configured language. UpdateClockPosition needs clkTime, so
		/// it must come after InitializeComponent.
		/// </summary>
		internal Main() {

			_main = this;

			_config = Config.GetInstance;
			SystemCheck.Check(true);
			Library.CE.Resources.ComponentResourceManager.Culture = _config.Culture;

			InitializeComponent();
			UpdateClockPosition();

			InitializeComponentsLoc();

			Refresh();

			// SetColors at the end of the constructor compares the configured background with this
			// value and changes the colours only when the two differ.
			this.BackColor = System.Drawing.Color.AliceBlue;

			TrafoProfilStructure.ProfilesRow tp = _config.CurrentTransformerProfil;
			// Buttons and captions are paired by position. btnNew gets MB_btnNew, btnInfo gets
			// MB_btnInfo and so on, so both arrays must keep the same order and length.
			CmdButton.SetCmdButtons(pnlCmdButtons, new System.Windows.Forms.Button[] { btnNew, btnInfo, btnResult, btnSetup, btnArchive },
				new String[] { Res.MainRes.MB_btnNew, Res.MainResCT.MB_btnInfo, Res.MainRes.MB_btnResult, Res.MainResCT.Options_Menu_Title, Res.MainRes.MB_btnArchive });

			Show();

			uctrMeasurementStarter1.ActionGo += new EventHandler(uctrMeasurementStarter1_ActionGo);
			uctrTapconfig1.ActionChanged += new EventHandler(uctrTapconfig1_ActionChanged);
			DA_Measurement = DataAdapterMeasurement.GetInstance;
			Archive2.CheckTrafo(DA_Measurement, true);
			UpdateWindingDataDisplay();

			//Init
			frmMeasurementLive low1 = frmMeasurementLive.GetInstance();

			// Moves the clock whenever the user's date/time format changes, because 12-hour and
			// 24-hour formats use different x positions.
			_config._UserDateTimeFormat.OnChange += delegate(Library.CE.Settings.Cfg f) {
				UpdateClockPosition();
			};

			RegisterEvents();
			((System.Windows.Forms.Control)clkTime).Click += (s, e) => Setup.GetInstance().btnClockSettings_Click(s, e);
			// Clicks on title labels act as shortcuts: the model label opens the About page, and
			// the name or serial labels open the transformer info view.
			this.LabelClick += delegate(System.Windows.Forms.Label s, System.Windows.Forms.MouseEventArgs e) {
				if (s == lblCTT1) {
					Setup.GetInstance().btnAbout_Click(null, null);
				} else if (s == lblName || s == lblNameT || s == lblSN || s == lblSNT) {
					btnInfo_Click(null, null);
				}
			};

			TEST();
			SetColors();
			// Applies a new background colour as soon as the setting changes.
			_config.ColorBackground.OnChange += delegate(Library.CE.Settings.Cfg s) {
				SetColors();
			};
		}

		/// <summary>
		/// The 24-hour format places the clock at x=280, and the 12-hour format places it 20 px
		/// further left, at x=260.
		/// </summary>
		private void UpdateClockPosition() {
			if (this._config.UserDateTimeFormat.is24h) {
				clkTime.Location = new System.Drawing.Point(280, 3);
			} else {
				clkTime.Location = new System.Drawing.Point(260, 3);
			}
		}

		/// <summary>
		/// Starts in Manual mode when MeasureManual is checked and in Auto mode otherwise.
		/// ShowDialog blocks until the live form closes, and the display is then refreshed so new
		/// results appear.
		/// </summary>
		private void uctrMeasurementStarter1_ActionGo(object sender, EventArgs e) {
			LiveMeasurementControlMode mode;
			if (uctrMeasurementStarter1.MeasureManual.Checked) {
				mode = LiveMeasurementControlMode.Manual;
			} else {
				mode = LiveMeasurementControlMode.Auto;
			}
			frmMeasurementLive.GetInstance().ShowDialog(mode, uctrTapconfig1.GetWindingSelection(), TransformerView.GetInstance.CurrentTransformer);
			UpdateWindingDataDisplay();
		}

		/// <summary>
		/// An empty profile name or serial number is shown as two single quotes, so the label is
		/// never blank.
		/// </summary>
		private void UpdateWindingDataDisplay() {
			if (_config.CurrentTransformerProfil.Name == "") {
				lblName.Text = "''";
			} else {
				lblName.Text = _config.CurrentTransformerProfil.Name;
			}
			if (_config.CurrentTransformerProfil.AddInfoTrafoSN == "") {
				lblSN.Text = "''";
			} else {
				lblSN.Text = _config.CurrentTransformerProfil.AddInfoTrafoSN;
			}

			// GetResultWindings also sets _ResultsAvailable, so it must run before the Result
			// button's visibility is read on the next line.
			uctrTapconfig1.SetWindingData(GetResultWindings());
			btnResult.Visible = _ResultsAvailable;
		}

		/// <summary>
		/// Walks the taps of winding system index 1 and adds a Winding for each tap that has at
		/// least one CT result row. Example: taps A with two results, B with none and C with one
		/// give the selection [A, C] and set the flag to true. With no taps, or no results, the
		/// selection is empty and the Result button is hidden.
		/// </summary>
		private WindingSelection GetResultWindings() {
			WindingSelection result = new WindingSelection();
			DataAdapterMeasurement da = DataAdapterMeasurement.GetInstance;
			TrafoProfilStructure.SetupTapsRow[] taps = da.GetTaps(da.WindingSystems[1]);
			_ResultsAvailable = false;
			foreach (TrafoProfilStructure.SetupTapsRow r in taps) {
				if (r.GetCTResultsRows().Length > 0) {
					result.Add(new Winding(r.Bezeichnung));
					_ResultsAvailable = true;
				}
			}
			return result;
		}

		private void uctrTapconfig1_ActionChanged(object sender, EventArgs e) {
			RefreshStartButton();
		}

		/// <summary>
		/// Written only by GetResultWindings and read by UpdateWindingDataDisplay to show or hide
		/// the Result button.
		/// </summary>
		bool _ResultsAvailable;
		/// <summary>
		/// Makes the emergency-flag check in the Init LeavingState handler take effect only the
		/// first time the device leaves Init.
		/// </summary>
		bool CheckOnceBoot = true;

		Library.CE.Misc.Zeitmessung timer;
		protected override void OnLoad(EventArgs e) {
			timer = new Library.CE.Misc.Zeitmessung();
			this.Show();
			timer.Capture();
			System.Windows.Forms.Application.DoEvents();
			DeviceControlDev dc;
			Library.CT1.DeviceControl.DeviceControl_Dev_Init init;
			timer.Capture();
			dc = DeviceControlDev.GetInstance();
			timer.Capture();
			dc.MsgHandler.MessageHandler += new Library.CE.DeviceControl.DCMessage.delMessageHandler(_dc_MessageDel);
			timer.Capture();
			// The port name is "COM" followed by the configured number, for example "COM3" for
			// port 3.
			init = new Peldetix.Library.CT1.DeviceControl.DeviceControl_Dev_Init("COM" + _config.ComPortDevice);
			timer.Capture();
			// The simulator is used only when no device type is detected and simulation is
			// enabled. In every other case the real-device path runs, even with no device
			// attached.
			if (init.Device.Equip.CT1Type.isPresent == false && _config.Simulation.Value) {
				init = null;
				DeviceControl_Sim dcSim = DeviceControl_Sim.GetInstance();
				DC = dcSim;
				DC.MsgHandler.MessageHandler += new Library.CE.DeviceControl.DCMessage.delMessageHandler(_dc_MessageDel);
			} else {
				// A type code of -1 runs RXUpdater with eTargetBoard.Nothing and no device
				// details. Any other code passes the device, the CT-T1 type code, and the firmware
				// RAN and version to the updater.
				if ((int)init.Device.Equip.CT1Type.Code == -1) {
					Library.CT1.Devices.CTUnkn bootloader;
					bootloader = new Library.CT1.Devices.CTUnkn();
					RXUpdater.Update("COM" + _config.ComPortDevice, global::Peldetix.Device.Driver.Flash.TargetController.eTargetBoard.Nothing);
				} else {
					RXUpdater.Update("COM" + _config.ComPortDevice, init.CTDevice, Library.CT1.CTTypes.CTT1.Code, init.Device.FWMain.RAN, init.Device.FWMain.Vers);
				}
				dc.Initialize(init);
				Library.CE.DeviceControl.StateItem si = Peldetix.Library.CT1.Status.Init;
				// Attached before Initialize2 runs. If the emergency flag is set or latched the
				// first time the device leaves Init, recalibration is flagged in the
				// configuration. CheckOnceBoot is then cleared, so later exits from Init change
				// nothing.
				si.LeavingState += delegate(Library.CE.DeviceControl.StateItem o, Library.CE.DeviceControl.StateItem n) {
					if (CheckOnceBoot) {
						if (DeviceControlDev.CTT1_Flags.Emer.Value || DeviceControlDev.CTT1_Flags.Emer.ValueLatched) {
							_config.Recalibration.Value = true;
						}
					}
					CheckOnceBoot = false;
				};
				dc.Initialize2();
				DC = dc;
			}
			timer.Capture();

			// The configuration keeps a reference to the chosen device control for the rest of the
			// application.
			_config.DeviceControl = DC;
			// Printer liest DC.Device beim Erzeugen: erst hier, wenn DC gesetzt ist
			var TraceOsc = Firmware.Drivers.Prt.Printer.GetInstance;
			var type_BoardCode = DC.Device.CTDevice; // dummy to call static ctor before driver is initialized!
			Library.CT1.Controller.SerialParserDriver.serdrv = DC._sp;

			// Results and state changes are raised off the UI thread. Both handlers pass them back
			// to the form.
			DC.GotResult += DC_GotResult;
			DC.ActState.StateChanged += new Library.CT1.Status.StateEventHandler(cActState_StateChanged);

			// Only on the real-device path. It polls every 100 ms while the device is still in
			// Init, counting wait down from 50 and breaking below zero, so it gives up after 51
			// sleeps, about 5.1 s. The version is then read again from dc.Device, and the prompt
			// appears only if it is still below 3.54.
			if (init != null && init.Device.FWMain.Vers < MinFWVersion) {
				int wait = 10 * 5;
				while (dc.ActState.isInit()) {
					System.Threading.Thread.Sleep(100);
					wait--;
					if (wait < 0)
						break;
				}
				if (dc.Device.FWMain.Vers < MinFWVersion) {
					MessageBox2.Show("Please upgrade Firmware");
				}
			}
			// The board must be assigned before InitSystemNotifications, whose disk handler reads
			// its USB path.
			_baseBoard = ActualBoard.GetBoard;
			_host = Drivers.DrvHost.HostDrv.CreateInstance();
			//---- Disk monitoring - USB only
			InitSystemNotifications();

			timer.Capture(8);
			timer.Capture(9);
			timer.Capture(10);
			// BeginInvoke defers RefreshSettings and LoadSIPS until OnLoad has returned and the
			// message loop is running.
			this.BeginInvoke(new delInitAuslagerung(InitAuslagerung));
			RefreshSettings();
			timer.Capture(11);
			CheckBox boss1 = new CheckBox();
			boss1.AutoCheck = false;
			Controls.Add(boss1);
			// After the user confirms, finds the tap in winding system 1 whose Bezeichnung matches
			// each selected winding and deletes its CT results, skipping windings with no matching
			// tap. The changes are then accepted and saved, and the display refresh hides the
			// Result button if no results remain.
			uctrTapconfig1.ActionClr += delegate(object s, EventArgs e1) {
				if (Library.CE.Forms.MessageBox2.Show(Res.MainRes.Status_Warning, Res.MainResCT.Result_ClearSelectedMeasurement, MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.Yes) {
					DataAdapterMeasurement archive = DataAdapterMeasurement.GetInstance;
					TrafoProfilStructure.SetupTapsRow[] taps = archive.GetTaps(archive.WindingSystems[1]);
					{
						var wdg = uctrTapconfig1.Windings._WindingSelection;
						for (var i = 0; i < wdg.Count; ++i) {
							TrafoProfilStructure.SetupTapsRow res = (from r in taps.ToList() where r.Bezeichnung == wdg[i].ToString() select r).FirstOrDefault();
							if (res != null) {
								archive.DeleteCTResults(res);
							}
						}
					}
					archive._structure.CTResults.AcceptChanges();
					archive.SaveAll();
					UpdateWindingDataDisplay();
				}
			};

			timer.Capture(12);

			timer.Capture(13);

			// Any failure while activating or saving the chosen operator is ignored. Focus returns
			// to the main form afterwards.
			if (_config.AskOperatorPowerOn.Value) {
				using (var fch = new Library.CE.Settings.EnterOperator(Res.MainResCT.Main_SelectOperator, Res.MainResCT.MB_btnOK, "", "")) {
					fch.CenterForm();
					Setup.FillOperatorsList(fch.cbxOperators);
					global::System.Windows.Forms.DialogResult status = fch.ShowDialog();
					if (status == System.Windows.Forms.DialogResult.OK) {
						try {
							Setup.MakeOperatorActive(fch.cbxOperators.SelectedIndex);
							Setup.SaveOperators();
						} catch { }
					}
				}
				_main.Focus();
			}

			// Sets the start button's initial state from the current winding selection and the
			// licence.
			uctrTapconfig1_ActionChanged(null, null);
			// Leaves MeasureManual unchecked, so ActionGo starts in Auto mode unless the user
			// checks it.
			uctrMeasurementStarter1.MeasureManual.Checked = true;
			uctrMeasurementStarter1.MeasureManual.Checked = false;
			// Writes every measure-mode change made in the starter control back to the
			// configuration.
			uctrMeasurementStarter1.MeasureModeChanged += delegate(object s, Peldetix.Firmware.CT1.uctrMeasurementStarter.EventArgsMeasureMode a) {
				_config.MeasureMode.Value = a.Mode;
			};
			// Chooses the initial mode: TR when StartWithTR is set, ExciTR otherwise.
			if (Config.GetInstance.StartWithTR.Value) {
				uctrMeasurementStarter1.MeasureMode = Config.eMeasureMode.TR;
			} else {
				uctrMeasurementStarter1.MeasureMode = Config.eMeasureMode.ExciTR;
			}
		}


		private delegate void delInitAuslagerung();
		private void InitAuslagerung() {
			RefreshSettings();
			_baseBoard.LoadSIPS();
		}

		private void _dc_MeasureStarted() {
			_baseBoard.SetFlash(true);
		}


		private void _dc_MeasureStarted(object sender, EventArgs e) {
		}

		internal static DateTime Started = DateTime.Now;

		/// <summary>
		/// Runs on the UI thread. A result is forwarded only while the live measurement form
		/// instance is valid; otherwise it is dropped.
		/// </summary>
		private void _dc_GotResult(Library.CT1.DeviceControl.GotResultEventArgs e) {
			if (frmMeasurementLive.isInstanceValid) {
				frmMeasurementLive.GetInstance().ProcessData(e);
			}
		}

		/// <summary>
		/// Runs on the device thread. It queues the result on the UI thread, then waits up to 1000
		/// ms for it to be handled, so the device thread is held back by a slow UI for at most one
		/// second per result. Exceptions from the wait are ignored.
		/// </summary>
		private void DC_GotResult(object s, Library.CT1.DeviceControl.GotResultEventArgs res) {
			int tick = Environment.TickCount;
			IAsyncResult ar = this.BeginInvoke(new delMeasureGotResult(_dc_GotResult), new object[] { res });
			try {
				ar.AsyncWaitHandle.WaitOne(1000, false);
				tick -= Environment.TickCount;
			} catch { }
		}

		/// <summary>
		/// Calls itself again through Invoke when needed, so the capture always runs on the UI
		/// thread. The print flag is true only when the SnapScreen setting is 2.
		/// </summary>
		private void MainDoSnapScreen() {
			if (this.InvokeRequired) {
				this.Invoke(new Action(MainDoSnapScreen));
			} else {
				DoSnapScreen(_config.SnapScreen.Value == 2);
			}
		}

		/// <summary>
		/// Returns quietly when the USB key path is missing, and any exception during the capture
		/// is swallowed.
		/// </summary>
		internal static void DoSnapScreen(bool Print) {
			try {
				if (System.IO.Directory.Exists(ActualBoard.GetBoard.PathUSBKey) == false)
					return;
				// The USB path is prefixed as it stands, for example giving "Screen_143005.png"
				// for 14:30:05, so PathUSBKey has to end with a path separator.
				String filename = String.Format(ActualBoard.GetBoard.PathUSBKey + "Screen_{0:HHmmss}.png", DateTime.Now);
				Library.CE.SnapScreen snap = new Library.CE.SnapScreen();
				snap.SnapScreenFile(filename, System.Drawing.Imaging.ImageFormat.Png);
				String txt = snap.SnapScreenText();
				if (txt.Length > 0) {
					Library.CE.Forms.MessageBox1.Show("GetWindowText() = {0}", txt);
				}
			} catch { }
		}

		/// <summary>
		/// Holds the latest device messages. It starts with room for 200 and has a growth factor of
		/// 10.
		/// </summary>
		internal static System.Collections.Queue _Queue = new System.Collections.Queue(200, 10f);
		/// <summary>
		/// Removes the oldest entry once the count exceeds 199, so the queue never holds more than
		/// 200. Example: at 200 entries one is dequeued, leaving 199, and the new message brings it
		/// back to 200. Status, Warning and Info messages are shown through UpdateCTMessage, and
		/// Error messages are only queued.
		/// </summary>
		private void _dc_MessageDel(Library.CE.DeviceControl.DCMessage.Data d) {
			if (_Queue.Count > 199) {
				_Queue.Dequeue();
			}
			_Queue.Enqueue(d);
			switch (d.Kat) {
			case Library.CE.DeviceControl.DCMessage.eMessageCat.Status:
			case Library.CE.DeviceControl.DCMessage.eMessageCat.Warning:
				this.BeginInvoke(new delTRMessage(UpdateCTMessage), d);
				break;
			case Library.CE.DeviceControl.DCMessage.eMessageCat.Info:
				BeginInvoke(new delTRMessage(UpdateCTMessage), d);
				break;
			}
			if (d.Kat == Library.CE.DeviceControl.DCMessage.eMessageCat.Error) {
				// nichts
			} else if (d.Kat == Library.CE.DeviceControl.DCMessage.eMessageCat.Info) {
				// When the key-on info arrives while the device is not working, the "O2Rdy"
				// command is queued on the device's async command queue.
				if (d.ErrorCode == Library.CE.DeviceControl.DCMessage.DataKeyOn) {
					if (DC.ActState.isWorking() == false) {
						DeviceControlDev.GetInstance().AsyncCommand.Enqueue("O2Rdy");
					}
				}
			}
		}
		private delegate void delTRMessage(Library.CE.DeviceControl.DCMessage.Data d);
		/// <summary>
		/// Only Warning messages open a dialog. Over-temperature and Uearth get their own texts,
		/// ExcError is mapped by its classification, and any other warning shows d.Message.
		/// </summary>
		private void UpdateCTMessage(Library.CE.DeviceControl.DCMessage.Data d) {
			switch (d.Kat) {
			case Library.CE.DeviceControl.DCMessage.eMessageCat.Warning:
				if (d.ErrorCode == CT1Message.ExcElvarOverTemp) {
					String ErrString = Res.MainResCT.ErrorTemp;
					String body = Res.MainResCT.Status_Error;
					MessageBox2.Show(body, ErrString, MessageBoxButtons.OK);
					break;
				}
				if (d.ErrorCode == CT1Message.ExcUearth) {
					String frm = Res.MainResCT.Msg_Error_Uearth;
					String ttl = Res.MainResCT.Status_Error;
					MessageBox2.Show(ttl, frm, MessageBoxButtons.OK);
					break;
				}
				if (d.ErrorCode == Library.CE.DeviceControl.DCMessage.ExcError) {
					// ExcError expects d.Obj to be an object array whose first element is a
					// measurement message classification. Otherwise no dialog is shown.
					if (!(((object[])d.Obj)[0] is Library.CT1.Controller.SerialParserMeasurementMessageClassification))
						break;
					Library.CT1.Controller.SerialParserMeasurementMessageClassification c = (Library.CT1.Controller.SerialParserMeasurementMessageClassification)((object[])d.Obj)[0];
					String ErrString = "";
					switch (c) {
					case Library.CT1.Controller.SerialParserMeasurementMessageClassification.Err_Emerg:
						ErrString = Res.MainResCT.ErrorEmer;
						break;
					case Library.CT1.Controller.SerialParserMeasurementMessageClassification.Err_IxLimit:
						ErrString = Res.MainResCT.Msg_Error_IxLim;
						break;
					case Library.CT1.Controller.SerialParserMeasurementMessageClassification.Err_TrOvTemp:
						ErrString = Res.MainResCT.Msg_Error_PTOT;
						break;
					case Library.CT1.Controller.SerialParserMeasurementMessageClassification.Err_UhLimit:
						ErrString = Res.MainResCT.Msg_Error_UhLim;
						break;
					case Library.CT1.Controller.SerialParserMeasurementMessageClassification.Err_Uearth:
						ErrString = Res.MainResCT.Msg_Error_Uearth;
						break;
					}

					String body = Res.MainResCT.Status_Error;
					MessageBox2.Show(body, ErrString, MessageBoxButtons.OK);
					break;
				}
				String tt2 = Res.MainResCT.Status_Error;
				MessageBox2.Show(tt2, d.Message, MessageBoxButtons.OK);
				break;
			case Library.CE.DeviceControl.DCMessage.eMessageCat.Info:
			case Library.CE.DeviceControl.DCMessage.eMessageCat.Status:
				break;
			}
		}
		/// <summary>
		/// Invoke is synchronous, so the thread that raised the state change waits until
		/// UpdateStatus has run on the UI thread.
		/// </summary>
		private void cActState_StateChanged(Object sender, Library.CT1.Status.StateEventArgs e) {
			this.Invoke(new Library.CT1.Status.StateEventHandler(UpdateStatus), this, e);
		}

		private void UpdateStatus(Object sender, Library.CT1.Status.StateEventArgs e) {
			if (e.NewState == Peldetix.Library.CT1.Status.Working) {
				RefreshEnable();
			}
		}

		private void UpdateTitle() {
		}

		/// <summary>
		/// Exits the application when the setup dialog reports that a shutdown was initiated. It
		/// then re-reads the licence and start-button state and refreshes the archive's operator
		/// list.
		/// </summary>
		private void btnSetup_Click(object sender, EventArgs e) {
			if (Setup.Show(null)) {
				if (Setup.ShutdownInitiated) {
					Application.Exit();
				}
			}
			RefreshSettings();
			Archive.UpdateOperators();
		}

		/// <summary>
		/// Does nothing unless debug messages are enabled. The debug window is 49 px tall and sits
		/// at the bottom of a 240 px screen, at y = 240 - 49 = 191.
		/// </summary>
		private void pnlDebug_Click(object sender, EventArgs e) {
			if (!_config.DebugMessages) {
				return;
			}

			Firmware.Settings.DebugMessages2 debug;
			debug = Firmware.Settings.DebugMessages2.GetInstance;
			debug.Size = new System.Drawing.Size(320, 49);
			debug.Location = new System.Drawing.Point(0, 240 - debug.Size.Height);
			debug.Show();
		}

		private void UpdateRelaisConfig() {

		}

		internal delegate void AutoUpdateInvoker(Library.CE.FirmwareUpdate.FirmwareFile FwFile);
		internal delegate void DiskAttachedInvoker(bool attached);
		internal delegate int ShowCursorInvoker(bool show);
		private delegate void delMeasureGotResult(Library.CT1.DeviceControl.GotResultEventArgs e);
		private delegate void delMeasureStarted();
		internal delegate void delegateStart();

		/// <summary>
		/// Drops the configuration and device references, pumps pending messages, shows the taskbar
		/// again and shuts the board down before closing the form.
		/// </summary>
		private void ShutdownFirmware() {
			_config = null;
			DC = null;
			System.Windows.Forms.Application.DoEvents();
			Library.CE.WinCE.SetTaskBarVisibility(true);

			ActualBoard.GetBoard.ShutDown();
			 this.Close();
		}

		/// <summary>
		/// Applies the configured background to the form, the main panel and both user controls,
		/// and refreshes the labels, only when it differs from the current form colour.
		/// </summary>
		private void SetColors() {
			if (_config.ColorBackground.Value != this.BackColor) {
				pnlMain.BackColor = uctrTapconfig1.BackColor = uctrMeasurementStarter1.BackColor =
				this.BackColor = _config.ColorBackground.Value;
				UpdateWindingDataDisplay();
			}
		}

		internal void RefreshSettings() {
			Licensed = LicenseManager.RentTime.GetInstance.IsValidLicense(LicenseManager.RentTime.RentTimeOption.Firmware);

			RefreshStartButton();
			RefreshEnable();
		}

		/// <summary>
		/// When licensed, the starter is enabled only if at least one winding is selected. Without
		/// a licence it is disabled and shows "Check License".
		/// </summary>
		private void RefreshStartButton() {
			if (Licensed) {
				var cnt = uctrTapconfig1.GetWindingSelection().Count();
				uctrMeasurementStarter1.Enabled = cnt>0;
				uctrMeasurementStarter1.Text = Res.MainResCT.MB_btnStart;
			} else {
				uctrMeasurementStarter1.Enabled = false;
				uctrMeasurementStarter1.Text = "Check License";
			}
		}

		/// <summary>
		/// Guards btnNew_Click against a second entry while its dialogs are open. The command panel
		/// is disabled for the same span.
		/// </summary>
		volatile bool bMutex = false;
		internal void RefreshEnable() {
			return;
		}

		/// <summary>
		/// The popup returns the index of the chosen entry: 0 new transformer, 1 load from archive,
		/// 2 copy the current transformer, 3 new measurement. The first three ask to save unsaved
		/// data first, and Cancel abandons the action.
		/// </summary>
		private void btnNew_Click(object sender, System.EventArgs e) {
			if (bMutex)
				return;
			bMutex = true;
			pnlCmdButtons.Enabled = false;

			bool cloned = false;
			switch (Library.CE.Forms.PopUpButtons.ShowForm(Config.GetInstance, Res.MainRes.MainNew_Title, new String[] {Res.MainRes.MainNew_NewTransformer,
									  Res.MainRes.MainNew_LoadFromArchive,
									  Res.MainRes.MainNew_CopyActTransformer,
									  Res.MainRes.MainNew_NewMeasurement})) {
			case 0:
				Cursor.Current = Cursors.WaitCursor;
				if (MeasurementData.Archive.AskUserSaveData(false) != DialogResult.Cancel)
				{
					Cursor.Current = Cursors.WaitCursor;
					MeasurementData.Archive.CreateDefaultTransformerCT1();
					var mea = _config.CurrentMeasurement;

					DA_Measurement.CheckInProfil();
					DA_Measurement.CheckInMeasurements();
					DA_Measurement.DataSavedInArchive();
					RefreshEnable();
				}
				break;
			case 1:
				if (MeasurementData.Archive.AskUserSaveData(false) != DialogResult.Cancel) {
					TransformerFast result = null;
					DialogResult type = ArchiveManager.SelectTrafo.GetTransformer(ref result);
					if (type != DialogResult.Cancel) {
						MeasurementData.Archive.LoadTransformer(result.LoadTransformer(false));
						// When the archive selector returns 21, the transformer that was just
						// loaded is also cloned before the measurement is added.
						if (type == (DialogResult)21) {
							MeasurementData.Archive.CloneActualTransformer();
						}
						MeasurementData.Archive.AddMeasurement(DA_Measurement);
						DA_Measurement.CheckInProfil();
						DA_Measurement.CheckInMeasurements();
						DA_Measurement.DataSavedInArchive();
					}
				}
				break;
			case 2:
				if (MeasurementData.Archive.AskUserSaveData(false) != DialogResult.Cancel) {
					MeasurementData.Archive.CloneActualTransformer();
					cloned = true;
					RefreshEnable();
				}
				break;
			// Asks about unsaved data only if some exists. Yes saves it, No continues without
			// saving, and Cancel leaves without adding a measurement.
			case 3:
				if (MeasurementData.Archive.isUnsafedData()) {
					var res = MessageBox2.Show(global::Peldetix.Firmware.CT1.Res.MainRes.Status_Warning, global::Peldetix.Firmware.CT1.Res.MainRes.AddTransformer_NewMeasurement, MessageBoxButtons.YesNoCancel);
					if (res == System.Windows.Forms.DialogResult.Cancel) {
						break;
					} else if (res == System.Windows.Forms.DialogResult.Yes) {
						MeasurementData.Archive.SaveCurrentTransformer();
					} else {
						// do not save current measurement
					}
				} // if unsafed data
				MeasurementData.Archive.AddMeasurement(DA_Measurement);
				DA_Measurement.DataSavedInArchive();
				UpdateTitle();
				break;
			} // switch
			// The check-ins for the clone case run here, after the switch, rather than inside case
			// 2.
			if (cloned) {
				DA_Measurement.CheckInMeasurements();
				DA_Measurement.CheckInProfil();
				DA_Measurement.DataSavedInArchive();
			}
			MeasurementData.Archive.isUnsafedData();
			// Restores the cursor, re-enables the buttons and releases the guard on every path,
			// including a cancelled dialog.
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
			pnlCmdButtons.Focus();
			pnlCmdButtons.Enabled = true;
			bMutex = false;
			UpdateWindingDataDisplay();
		}

		private void btnResult_Click(object sender, System.EventArgs e) {
			// Opens the live measurement form for the current transformer with different arguments
			// from the Go path, and then refreshes the display.
			frmMeasurementLive.GetInstance().ShowDialog(TransformerView.GetInstance.CurrentTransformer, true, false, null);
			UpdateWindingDataDisplay();
		}

		private void btnInfo_Click(object sender, System.EventArgs e) {
			TransformerView view = TransformerView.GetInstance;
			Library.CT1.MeasurementWinding.WindingSelection sel = new Library.CT1.MeasurementWinding.WindingSelection();
			// Opens the transformer view with a new, empty winding selection.
			view.ShowDialog(ref sel, false);
			UpdateWindingDataDisplay();
		}

		private void btnArchive_Click(object sender, System.EventArgs e) {
			// Runs the archive's transformer handling, then refreshes the display in case the
			// current transformer changed.
			SelectTrafo.TransformerHandler();
			UpdateWindingDataDisplay();
		}
		#region TEST

		private void TEST() {
		}

		#endregion
		private void sp_OnRead(string Data) {
		}

		private void lblSN_ParentChanged(object sender, EventArgs e) {

		}
	}
}
