/*
 * Runs the main full-screen measuring form: it shows per-phase ratio, deviation, test current,
 * angle and pass marks in a grid, lets the user choose vector group, tap and test voltage, and
 * starts and stops measurements through the DC device-control object. OnLoad picks a real device
 * or a simulator, wires device, board and USB notifications, and then loads the current
 * measurement. Device callbacks pass their work to the UI thread with Invoke or BeginInvoke, and
 * results are written into the selected TRResultsRow. A run is governed by shared flags that Start
 * sets and the measure-ended handler clears after saving and optional tap stepping.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Reflection;
using System.Diagnostics;
using System.Data;
using System.Drawing;
using System.Threading;

using Resco.Controls.SmartGrid;

using Peldetix.Library.TR;
using Peldetix.Library.CE.BaseBoards;
using Peldetix.Library.CE.Settings;
using Peldetix.Library.CE.Drivers;
using Peldetix.Library.CE.Controls;
using Peldetix.Library.CE.Forms;
using Peldetix.Library.CE.FirmwareUpdate;
using Peldetix.Library.CE.Misc;
using Peldetix.Library.CE.DeviceManage;
using Peldetix.DataAdapter;
using static Peldetix.DataAdapter.TrafoProfilStructure;
using static Peldetix.DataAdapter.DataAdapter;
using static Peldetix.DataAdapter.ProfilTypes;
using Peldetix.Firmware.BaseBoards;
using Peldetix.Firmware.TR.TapChanger;
using Peldetix.Firmware.TR.Drivers.DrvHost;
using Peldetix.Firmware.TR.DataAdapters;
using Peldetix.Firmware.TR.FirmwareUpdate;
using Peldetix.Firmware.TR.Measurement;
using Peldetix.Firmware.TR.MeasurementData;
using Peldetix.Firmware.TR.LicenseManager;
using Peldetix.Firmware.TR.Controls;
using Peldetix.Firmware.TR.Settings;
using Peldetix.Firmware.TR.Res;

namespace Peldetix.Firmware.TR
{
	/// <summary>
	/// The form keeps one instance in the static _main field. Both GetInstance and the constructor
	/// set it, so even an instance built directly is the one returned later.
	/// </summary>
	internal class Main : ExtendedForm
	{
		#region /* ignored */

		/// <summary>
		/// The progress bar starts at 4 and tmrItest_Tick adds 4 every 500 ms. With the Maximum of
		/// 24 set on the bar, the shown values run 4, 8, 12, 16, 20, 24, then wrap back to 4.
		/// </summary>
		private const int progressBarStartValue = 4;
		private const int progressBarSetpValue = 4;

		/// <summary>
		/// These are custom DialogResult values outside the standard enum members. btnNew_Click
		/// compares the results of the new-transformer and archive dialogs against them, so the
		/// numbers must match the ones those dialogs return.
		/// </summary>
		private const DialogResult ResultNewShowInfo = (DialogResult)10;
		private const DialogResult ResultNewFromTemplate = (DialogResult)11;
		private const DialogResult ResultLoadAsCopy = (DialogResult)21;

		#endregion /* ignored */

		private System.Windows.Forms.Timer tmrControlException;
		private uctlProgressBar pBItest;
		private Resco.Controls.SmartGrid.SmartGrid sGPhases;
		public ucTapChanger tapChanger;
		private System.Windows.Forms.Label lblRelaisConf;
		private System.Windows.Forms.BindingSource tRResultsRowBindingSource;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button btnSetup;
		private System.Windows.Forms.Button btnGoPhase;
		private System.Windows.Forms.Button btnGoABC;
		private System.Windows.Forms.Button btnGoABCTap;
		private System.Windows.Forms.Button btnStop;
		private System.Windows.Forms.Button btnCont;
		private System.Windows.Forms.Button btnNew;
		private System.Windows.Forms.Button btnNext;
		private System.Windows.Forms.Button btnPrint;
		private System.Windows.Forms.Button btnSave;
		private System.Windows.Forms.Button btnTransformer;
		private System.Windows.Forms.Button btnInOut;
		private VistaButton btnTurnVoltageRatio;
		private Peldetix.Firmware.TR.Measurement.VoltageChanger voltageChanger;
		private System.Windows.Forms.Timer tmrItest;
		private System.Windows.Forms.Label lblDebugMessage;
		private System.Windows.Forms.Panel pnlDebug;
		private System.Windows.Forms.ImageList iLChecked;
		private System.Windows.Forms.Panel pnlHeaderSgPhases;
		private System.Windows.Forms.Panel pnlCmdButtons;
		private System.Windows.Forms.Panel pnlCmdBtn2;
		private SelectVector btnVectorX;
		private Resco.Controls.SmartGrid.Column cPhase;
		private Resco.Controls.SmartGrid.Column cRatioMeas;
		private Resco.Controls.SmartGrid.Column cDev;
		private Resco.Controls.SmartGrid.Column cItest;
		private Resco.Controls.SmartGrid.Column cAngle;
		private Resco.Controls.SmartGrid.Column cPassFail;
		private Resco.Controls.SmartGrid.Style sPhase;
		private Resco.Controls.SmartGrid.Style sRatioHeader;
		private Resco.Controls.SmartGrid.Style sRatio;
		private Resco.Controls.SmartGrid.Style sAngle;
		private Resco.Controls.SmartGrid.Style sItest;
		private Resco.Controls.SmartGrid.Style sDev;
		private Resco.Controls.SmartGrid.Style sPass;
		private System.Windows.Forms.Label lblTrafoName;
		private Peldetix.Controls.TimeClock clkTime;

		/// <summary>
		/// AdapterMeasurement holds the shared data adapter instance that results, profiles and
		/// vector groups are read from and saved through. It is assigned in OnLoad.
		/// </summary>
		private DataAdapterMeasurement AdapterMeasurement;
		private static Main _main;
		private Config _config;
		private IBoard _baseBoard;
		/// <summary>
		/// This is the shared tap-change prompt. ShowTapChanger shows and polls it, and
		/// HideTapChanger closes it when an error message arrives.
		/// </summary>
		private TapChangerWaiter TapChangerWaiter;
		private CEDeviceNotificator _DevNotificator;
		private HostDrv _host;
		private bool _Licensed;
		/// <summary>
		/// When any of these three flags is set, StartPh replaces the phase letter sent to the
		/// device with 'X', 'Y' or 'Z'. The checks run in that order, so a later flag overrides an
		/// earlier one.
		/// </summary>
		private bool DetectWindingsOK;
		private bool DetectWindingsError;
		private bool DetectKennzahlen;
		/// <summary>
		/// The ratio-type selection dialog is created on first use in OpenTRVRForm and reused after
		/// that.
		/// </summary>
		private SelectVRTR SelVRTR;

		/// <summary>
		/// Returns the existing form or creates one. Because the constructor also stores itself in
		/// _main, calling GetInstance after the form exists never makes a second form.
		/// </summary>
		internal static Main GetInstance()
		{
			if (_main == null)
				_main = new Main();
			return _main;
		}

		/// <summary>Clean up any resources being used.</summary>
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Builds the controls and their layout. The grid binds to TRResultsRow and starts with
		/// three placeholder rows A, B and C. Only the phase column reads a data member ("Phase").
		/// Every other column sets CustomizeCells, so its text and pass images are produced in
		/// sGPhases_CustomizeCell. Layout is suspended on each container until all children are
		/// added. The constructor later overrides several texts, sizes and positions set here.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			Resco.Controls.ProgressBar.MarginPadding marginPadding = new Resco.Controls.ProgressBar.MarginPadding(2, 2, 2, 2);
			Peldetix.Library.CE.Resources.ComponentResourceManager resources = new Peldetix.Library.CE.Resources.ComponentResourceManager(typeof(Main));
			tmrControlException = new System.Windows.Forms.Timer();
			pBItest = new uctlProgressBar();
			sGPhases = new Resco.Controls.SmartGrid.SmartGrid();
			cPhase = new Resco.Controls.SmartGrid.Column();
			cRatioMeas = new Resco.Controls.SmartGrid.Column();
			cDev = new Resco.Controls.SmartGrid.Column();
			cItest = new Resco.Controls.SmartGrid.Column();
			cAngle = new Resco.Controls.SmartGrid.Column();
			cPassFail = new Resco.Controls.SmartGrid.Column();
			tRResultsRowBindingSource = new System.Windows.Forms.BindingSource(components);
			sPhase = new Resco.Controls.SmartGrid.Style();
			sRatioHeader = new Resco.Controls.SmartGrid.Style();
			sRatio = new Resco.Controls.SmartGrid.Style();
			sAngle = new Resco.Controls.SmartGrid.Style();
			sItest = new Resco.Controls.SmartGrid.Style();
			sDev = new Resco.Controls.SmartGrid.Style();
			sPass = new Resco.Controls.SmartGrid.Style();
			iLChecked = new System.Windows.Forms.ImageList();
			lblRelaisConf = new System.Windows.Forms.Label();
			pnlHeaderSgPhases = new System.Windows.Forms.Panel();
			btnTurnVoltageRatio = new VistaButton();
			tmrItest = new System.Windows.Forms.Timer();
			lblDebugMessage = new System.Windows.Forms.Label();
			pnlDebug = new System.Windows.Forms.Panel();
			btnInOut = new System.Windows.Forms.Button();
			btnTransformer = new System.Windows.Forms.Button();
			btnSetup = new System.Windows.Forms.Button();
			btnCont = new System.Windows.Forms.Button();
			btnStop = new System.Windows.Forms.Button();
			btnGoABC = new System.Windows.Forms.Button();
			btnGoABCTap = new System.Windows.Forms.Button();
			btnGoPhase = new System.Windows.Forms.Button();
			btnPrint = new System.Windows.Forms.Button();
			btnSave = new System.Windows.Forms.Button();
			pnlCmdButtons = new System.Windows.Forms.Panel();
			btnNext = new System.Windows.Forms.Button();
			btnNew = new System.Windows.Forms.Button();
			pnlCmdBtn2 = new System.Windows.Forms.Panel();
			lblTrafoName = new System.Windows.Forms.Label();
			clkTime = new Peldetix.Controls.TimeClock();
			btnVectorX = new SelectVector();
			voltageChanger = new Peldetix.Firmware.TR.Measurement.VoltageChanger();
			tapChanger = new ucTapChanger();
			((ISupportInitialize)tRResultsRowBindingSource).BeginInit();
			pnlHeaderSgPhases.SuspendLayout();
			((ISupportInitialize)btnTurnVoltageRatio).BeginInit();
			pnlDebug.SuspendLayout();
			pnlCmdButtons.SuspendLayout();
			pnlCmdBtn2.SuspendLayout();
			((ISupportInitialize)btnVectorX).BeginInit();
			((ISupportInitialize)voltageChanger).BeginInit();
			SuspendLayout();
			tmrControlException.Interval = 200;
			pBItest.Font = new System.Drawing.Font("Tahoma", 10f, System.Drawing.FontStyle.Bold);
			pBItest.Location = new System.Drawing.Point(152, 2);
			pBItest.Maximum = 24;
			pBItest.Name = "pBItest";
			pBItest.Size = new System.Drawing.Size(165, 22);
			pBItest.TabIndex = 0;
			pBItest.TabStop = false;
			pBItest.Text = "96%";
			pBItest.Value = 23;
			pBItest.Visible = false;
			sGPhases.BackgroundColor = System.Drawing.Color.Yellow;
			sGPhases.Columns.Add(cPhase);
			sGPhases.Columns.Add(cRatioMeas);
			sGPhases.Columns.Add(cDev);
			sGPhases.Columns.Add(cItest);
			sGPhases.Columns.Add(cAngle);
			sGPhases.Columns.Add(cPassFail);
			sGPhases.DataSource = tRResultsRowBindingSource;
			sGPhases.Font = new System.Drawing.Font("Tahoma", 12f);
			sGPhases.FullRowSelect = true;
			sGPhases.HeaderBackColor = System.Drawing.Color.Blue;
			sGPhases.HeaderForeColor = System.Drawing.SystemColors.ControlLightLight;
			sGPhases.Location = new System.Drawing.Point(1, 74);
			sGPhases.Name = "sGPhases";
			sGPhases.RowHeight = 22;
			Row row = new Row(22, new string[6] { "A", "0.0", "-0.0", "0", "0.0", "" });
			Row row2 = new Row(22, new string[6] { "B", "0.0", "0.0", "0", "0.0", "" });
			Row row3 = new Row(22, new string[6] { "C", "0.0", "0.0", "0", "0.0", "" });
			sGPhases.Rows.Add(row);
			sGPhases.Rows.Add(row2);
			sGPhases.Rows.Add(row3);
			sGPhases.Size = new System.Drawing.Size(318, 88);
			sGPhases.Styles.Add(sPhase);
			sGPhases.Styles.Add(sRatioHeader);
			sGPhases.Styles.Add(sRatio);
			sGPhases.Styles.Add(sAngle);
			sGPhases.Styles.Add(sItest);
			sGPhases.Styles.Add(sDev);
			sGPhases.Styles.Add(sPass);
			sGPhases.TabIndex = 5;
			sGPhases.TabStop = false;
			sGPhases.CustomizeCell += new Resco.Controls.SmartGrid.CustomizeCellHandler(sGPhases_CustomizeCell);
			sGPhases.SelectionChanged += new System.EventHandler(sGPhases_SelectionChanged);
			sGPhases.HeaderClick += new Resco.Controls.SmartGrid.CellClickHandler(sGPhases_HeaderClick);
			cPhase.AlternatingStyle = "sPhase";
			cPhase.DataMember = "Phase";
			cPhase.HeaderText = "P";
			cPhase.Name = "cPhase";
			cPhase.SelectionStyle = "sPhase";
			cPhase.Style = "sPhase";
			cPhase.Width = 18;
			cRatioMeas.AlternatingStyle = "sRatio";
			cRatioMeas.CustomizeCells = true;
			cRatioMeas.HeaderText = "Ratio";
			cRatioMeas.Name = "cRatioMeas";
			cRatioMeas.SelectionStyle = "sRatio";
			cRatioMeas.Style = "sRatio";
			cRatioMeas.Width = 77;
			cDev.AlternatingStyle = "sDev";
			cDev.CustomizeCells = true;
			cDev.HeaderText = "Dev [%]";
			cDev.Name = "cDev";
			cDev.SelectionStyle = "sDev";
			cDev.Style = "sDev";
			cDev.Width = 66;
			cItest.AlternatingStyle = "sItest";
			cItest.CustomizeCells = true;
			cItest.HeaderText = "I [mA]";
			cItest.Name = "cItest";
			cItest.SelectionStyle = "sItest";
			cItest.Style = "sItest";
			cItest.Width = 50;
			cAngle.AlternatingStyle = "sAngle";
			cAngle.CustomizeCells = true;
			cAngle.HeaderText = "P [°]";
			cAngle.Name = "cAngle";
			cAngle.SelectionStyle = "sAngle";
			cAngle.Style = "sAngle";
			cAngle.Width = 66;
			cPassFail.AlternatingStyle = "sPass";
			cPassFail.CustomizeCells = true;
			cPassFail.HeaderText = "Pass";
			cPassFail.Name = "cPassFail";
			cPassFail.SelectionStyle = "sPass";
			cPassFail.Style = "sPass";
			cPassFail.Width = 39;
			tRResultsRowBindingSource.DataSource = typeof(TrafoProfilStructure.TRResultsRow);
			sPhase.Font = new System.Drawing.Font("Tahoma", 12f, System.Drawing.FontStyle.Bold);
			sPhase.Name = "sPhase";
			sRatioHeader.Font = new System.Drawing.Font("Tahoma", 8.25f, System.Drawing.FontStyle.Bold);
			sRatioHeader.Name = "sRatioHeader";
			sRatio.Font = new System.Drawing.Font("Tahoma", 12f, System.Drawing.FontStyle.Bold);
			sRatio.Name = "sRatio";
			sRatio.TextAlignment = Resco.Controls.SmartGrid.Alignment.TopRight;
			sAngle.Font = new System.Drawing.Font("Tahoma", 11.25f, System.Drawing.FontStyle.Bold);
			sAngle.Name = "sAngle";
			sAngle.TextAlignment = Resco.Controls.SmartGrid.Alignment.TopRight;
			sItest.Font = new System.Drawing.Font("Tahoma", 11.25f, System.Drawing.FontStyle.Bold);
			sItest.Name = "sItest";
			sItest.TextAlignment = Resco.Controls.SmartGrid.Alignment.TopRight;
			sDev.Font = new System.Drawing.Font("Tahoma", 11.25f, System.Drawing.FontStyle.Bold);
			sDev.Name = "sDev";
			sDev.TextAlignment = Resco.Controls.SmartGrid.Alignment.TopRight;
			sPass.ImageAlignment = Resco.Controls.SmartGrid.Alignment.MiddleCenter;
			sPass.ImagePosition = Resco.Controls.SmartGrid.ImagePosition.AfterText;
			sPass.Name = "sPass";
			sPass.TextAlignment = Resco.Controls.SmartGrid.Alignment.MiddleCenter;
			sPass.TransparentColor = System.Drawing.Color.White;
			iLChecked.Images.Clear();
			iLChecked.Images.Add((System.Drawing.Image)resources.GetObject("resource"));
			iLChecked.Images.Add((System.Drawing.Image)resources.GetObject("resource1"));
			lblRelaisConf.BackColor = System.Drawing.Color.Blue;
			lblRelaisConf.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
			lblRelaisConf.Location = new System.Drawing.Point(4, 3);
			lblRelaisConf.Name = "lblRelaisConf";
			lblRelaisConf.Size = new System.Drawing.Size(144, 16);
			lblRelaisConf.Text = "XX-XX:XX-XX";
			pnlHeaderSgPhases.BackColor = System.Drawing.Color.Blue;
			pnlHeaderSgPhases.Controls.Add(lblRelaisConf);
			pnlHeaderSgPhases.Controls.Add(btnTurnVoltageRatio);
			pnlHeaderSgPhases.Location = new System.Drawing.Point(1, 52);
			pnlHeaderSgPhases.Name = "pnlHeaderSgPhases";
			pnlHeaderSgPhases.Size = new System.Drawing.Size(318, 31);
			pnlHeaderSgPhases.GotFocus += new System.EventHandler(pnlHeaderSgPhases_GotFocus);
			btnTurnVoltageRatio.BackColor = System.Drawing.Color.Yellow;
			btnTurnVoltageRatio.BorderColor = System.Drawing.Color.FromArgb(211, 105, 211);
			btnTurnVoltageRatio.ButtonStyle = Resco.Controls.OutlookControls.ImageButton.ButtonType.Flat;
			btnTurnVoltageRatio.Font = new System.Drawing.Font("Tahoma", 8f, System.Drawing.FontStyle.Bold);
			btnTurnVoltageRatio.GradientColors = new Resco.Controls.OutlookControls.GradientColor(System.Drawing.Color.LightGray, System.Drawing.Color.LightGray, Resco.Controls.OutlookControls.FillDirection.Vertical);
			btnTurnVoltageRatio.GradientColorsPressed = new Resco.Controls.OutlookControls.GradientColor(System.Drawing.Color.LightGreen, System.Drawing.Color.LightGreen, Resco.Controls.OutlookControls.FillDirection.Vertical);
			btnTurnVoltageRatio.Location = new System.Drawing.Point(151, 1);
			btnTurnVoltageRatio.Name = "btnTurnVoltageRatio";
			btnTurnVoltageRatio.Selected = false;
			btnTurnVoltageRatio.Size = new System.Drawing.Size(166, 21);
			btnTurnVoltageRatio.TabIndex = 0;
			btnTurnVoltageRatio.TextDefault = "VR = - kV : - kV";
			btnTurnVoltageRatio.UseDefaultFont = true;
			btnTurnVoltageRatio.VistaButtonInflate = new System.Drawing.Size(-2, -2);
			btnTurnVoltageRatio.Click += new System.EventHandler(btnTurnVoltageRatio_Click);
			tmrItest.Interval = 500;
			tmrItest.Tick += new System.EventHandler(tmrItest_Tick);
			lblDebugMessage.Location = new System.Drawing.Point(0, 0);
			lblDebugMessage.Name = "lblDebugMessage";
			lblDebugMessage.Size = new System.Drawing.Size(310, 18);
			lblDebugMessage.Text = "Debug Messages";
			pnlDebug.BackColor = System.Drawing.Color.Yellow;
			pnlDebug.Controls.Add(lblDebugMessage);
			pnlDebug.Location = new System.Drawing.Point(4, 192);
			pnlDebug.Name = "pnlDebug";
			pnlDebug.Size = new System.Drawing.Size(313, 20);
			pnlDebug.Click += new System.EventHandler(pnlDebug_Click);
			btnInOut.Font = new System.Drawing.Font("Tahoma", 9f, System.Drawing.FontStyle.Regular);
			btnInOut.Location = new System.Drawing.Point(130, 4);
			btnInOut.Name = "btnInOut";
			btnInOut.Size = new System.Drawing.Size(57, 25);
			btnInOut.TabIndex = 3;
			btnInOut.Text = "Archive";
			btnInOut.Click += new System.EventHandler(btnInOut_Click);
			btnTransformer.Font = new System.Drawing.Font("Tahoma", 9f, System.Drawing.FontStyle.Regular);
			btnTransformer.Location = new System.Drawing.Point(67, 4);
			btnTransformer.Name = "btnTransformer";
			btnTransformer.Size = new System.Drawing.Size(57, 25);
			btnTransformer.TabIndex = 1;
			btnTransformer.Text = "Info";
			btnTransformer.Click += new System.EventHandler(btnTransformer_Click);
			btnSetup.Font = new System.Drawing.Font("Tahoma", 9f, System.Drawing.FontStyle.Regular);
			btnSetup.Location = new System.Drawing.Point(163, 4);
			btnSetup.Name = "btnSetup";
			btnSetup.Size = new System.Drawing.Size(57, 25);
			btnSetup.TabIndex = 4;
			btnSetup.Text = "Setup";
			btnSetup.Click += new System.EventHandler(btnSetup_Click);
			btnCont.Font = new System.Drawing.Font("Tahoma", 9f, System.Drawing.FontStyle.Regular);
			btnCont.Location = new System.Drawing.Point(209, 4);
			btnCont.Name = "btnCont";
			btnCont.Size = new System.Drawing.Size(44, 25);
			btnCont.TabIndex = 5;
			btnCont.Text = "Cont";
			btnCont.Click += new System.EventHandler(btnCont_Click);
			btnStop.Font = new System.Drawing.Font("Tahoma", 9f, System.Drawing.FontStyle.Bold);
			btnStop.Location = new System.Drawing.Point(254, 4);
			btnStop.Name = "btnStop";
			btnStop.Size = new System.Drawing.Size(63, 25);
			btnStop.TabIndex = 6;
			btnStop.Text = "Stop";
			btnStop.Click += new System.EventHandler(btnStop_Click);
			btnGoABC.Font = new System.Drawing.Font("Tahoma", 8f, System.Drawing.FontStyle.Bold);
			btnGoABC.Location = new System.Drawing.Point(4, 3);
			btnGoABC.Name = "btnGoABC";
			btnGoABC.Size = new System.Drawing.Size(57, 24);
			btnGoABC.TabIndex = 0;
			btnGoABC.Text = "Go ABC";
			btnGoABC.Click += new System.EventHandler(btnGoABC_Click);
			btnGoABCTap.Font = new System.Drawing.Font("Tahoma", 8f, System.Drawing.FontStyle.Bold);
			btnGoABCTap.Location = new System.Drawing.Point(128, 3);
			btnGoABCTap.Name = "btnGoABCTap";
			btnGoABCTap.Size = new System.Drawing.Size(57, 24);
			btnGoABCTap.TabIndex = 0;
			btnGoABCTap.Text = "Go Tap ?";
			btnGoABCTap.Click += new System.EventHandler(btnGoABCTap_Click);
			btnGoPhase.Font = new System.Drawing.Font("Tahoma", 8f, System.Drawing.FontStyle.Bold);
			btnGoPhase.Location = new System.Drawing.Point(66, 3);
			btnGoPhase.Name = "btnGoPhase";
			btnGoPhase.Size = new System.Drawing.Size(57, 24);
			btnGoPhase.TabIndex = 1;
			btnGoPhase.Text = "Go...";
			btnGoPhase.Click += new System.EventHandler(btnGoPhase_Click);
			btnPrint.Font = new System.Drawing.Font("Tahoma", 8f, System.Drawing.FontStyle.Bold);
			btnPrint.Location = new System.Drawing.Point(197, 3);
			btnPrint.Name = "btnPrint";
			btnPrint.Size = new System.Drawing.Size(57, 24);
			btnPrint.TabIndex = 2;
			btnPrint.Text = "Print";
			btnPrint.Click += new System.EventHandler(btnPrint_Click);
			btnSave.Font = new System.Drawing.Font("Tahoma", 8f, System.Drawing.FontStyle.Bold);
			btnSave.Location = new System.Drawing.Point(260, 3);
			btnSave.Name = "btnSave";
			btnSave.Size = new System.Drawing.Size(57, 24);
			btnSave.TabIndex = 3;
			btnSave.Text = "Save";
			btnSave.Click += new System.EventHandler(btnSave_Click);
			pnlCmdButtons.Controls.Add(btnNext);
			pnlCmdButtons.Controls.Add(btnNew);
			pnlCmdButtons.Controls.Add(btnTransformer);
			pnlCmdButtons.Controls.Add(btnInOut);
			pnlCmdButtons.Controls.Add(btnSetup);
			pnlCmdButtons.Controls.Add(btnStop);
			pnlCmdButtons.Controls.Add(btnCont);
			pnlCmdButtons.Location = new System.Drawing.Point(0, 209);
			pnlCmdButtons.Name = "pnlCmdButtons";
			pnlCmdButtons.Size = new System.Drawing.Size(320, 31);
			btnNext.Font = new System.Drawing.Font("Tahoma", 9f, System.Drawing.FontStyle.Regular);
			btnNext.Location = new System.Drawing.Point(95, 4);
			btnNext.Name = "btnNext";
			btnNext.Size = new System.Drawing.Size(55, 25);
			btnNext.TabIndex = 2;
			btnNext.Text = "Next";
			btnNext.Click += new System.EventHandler(btnNext_Click);
			btnNew.Font = new System.Drawing.Font("Tahoma", 9f, System.Drawing.FontStyle.Regular);
			btnNew.Location = new System.Drawing.Point(4, 4);
			btnNew.Name = "btnNew";
			btnNew.Size = new System.Drawing.Size(57, 25);
			btnNew.TabIndex = 0;
			btnNew.Text = "New";
			btnNew.Click += new System.EventHandler(btnNew_Click);
			pnlCmdBtn2.BackColor = System.Drawing.Color.Transparent;
			pnlCmdBtn2.Controls.Add(btnPrint);
			pnlCmdBtn2.Controls.Add(btnSave);
			pnlCmdBtn2.Controls.Add(btnGoABC);
			pnlCmdBtn2.Controls.Add(btnGoABCTap);
			pnlCmdBtn2.Controls.Add(btnGoPhase);
			pnlCmdBtn2.Location = new System.Drawing.Point(0, 161);
			pnlCmdBtn2.Name = "pnlCmdBtn2";
			pnlCmdBtn2.Size = new System.Drawing.Size(320, 29);
			lblTrafoName.Location = new System.Drawing.Point(2, 4);
			lblTrafoName.Name = "lblTrafoName";
			lblTrafoName.Size = new System.Drawing.Size(185, 18);
			lblTrafoName.Text = "Trafo Name";
			clkTime.Location = new System.Drawing.Point(264, 2);
			clkTime.Name = "clkTime";
			clkTime.Size = new System.Drawing.Size(55, 16);
			clkTime.TabIndex = 1;
			clkTime.TabStop = false;
			btnVectorX.BackColor = System.Drawing.Color.Yellow;
			btnVectorX.BorderColor = System.Drawing.Color.FromArgb(211, 105, 211);
			btnVectorX.ButtonStyle = Resco.Controls.OutlookControls.ImageButton.ButtonType.Flat;
			btnVectorX.Font = new System.Drawing.Font("Tahoma", 9f, System.Drawing.FontStyle.Regular);
			btnVectorX.GradientColors = new Resco.Controls.OutlookControls.GradientColor(System.Drawing.Color.LightGray, System.Drawing.Color.LightGray, Resco.Controls.OutlookControls.FillDirection.Vertical);
			btnVectorX.GradientColorsPressed = new Resco.Controls.OutlookControls.GradientColor(System.Drawing.Color.LightGreen, System.Drawing.Color.LightGreen, Resco.Controls.OutlookControls.FillDirection.Vertical);
			btnVectorX.Location = new System.Drawing.Point(0, 26);
			btnVectorX.Name = "btnVectorX";
			btnVectorX.Selected = false;
			btnVectorX.Size = new System.Drawing.Size(78, 25);
			btnVectorX.TabIndex = 2;
			btnVectorX.TextDefault = "2: D:Yn-1";
			btnVectorX.UseDefaultFont = true;
			btnVectorX.VistaButtonInflate = new System.Drawing.Size(-2, -2);
			voltageChanger.BackColor = System.Drawing.Color.Yellow;
			voltageChanger.BorderColor = System.Drawing.Color.FromArgb(211, 105, 211);
			voltageChanger.ButtonStyle = Resco.Controls.OutlookControls.ImageButton.ButtonType.Flat;
			voltageChanger.Font = new System.Drawing.Font("Tahoma", 14f, System.Drawing.FontStyle.Bold);
			voltageChanger.GradientColors = new Resco.Controls.OutlookControls.GradientColor(System.Drawing.Color.LightGray, System.Drawing.Color.LightGray, Resco.Controls.OutlookControls.FillDirection.Vertical);
			voltageChanger.GradientColorsPressed = new Resco.Controls.OutlookControls.GradientColor(System.Drawing.Color.LightGreen, System.Drawing.Color.LightGreen, Resco.Controls.OutlookControls.FillDirection.Vertical);
			voltageChanger.Location = new System.Drawing.Point(241, 26);
			voltageChanger.Name = "voltageChanger";
			voltageChanger.Selected = false;
			voltageChanger.Size = new System.Drawing.Size(78, 25);
			voltageChanger.StretchImage = true;
			voltageChanger.TabIndex = 4;
			voltageChanger.TextDefault = "Ut=Auto";
			voltageChanger.UseDefaultFont = true;
			voltageChanger.VistaButtonInflate = new System.Drawing.Size(-2, -2);
			tapChanger.BackColor = System.Drawing.Color.Yellow;
			tapChanger.Font = new System.Drawing.Font("Tahoma", 14f, System.Drawing.FontStyle.Bold);
			tapChanger.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
			tapChanger.Location = new System.Drawing.Point(95, 26);
			tapChanger.Name = "tapChanger";
			tapChanger.Size = new System.Drawing.Size(130, 25);
			tapChanger.TabIndex = 3;
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			BackColor = System.Drawing.Color.Yellow;
			ClientSize = new System.Drawing.Size(320, 240);
			Controls.Add(clkTime);
			Controls.Add(lblTrafoName);
			Controls.Add(btnVectorX);
			Controls.Add(pnlCmdBtn2);
			Controls.Add(pnlCmdButtons);
			Controls.Add(pnlDebug);
			Controls.Add(pBItest);
			Controls.Add(sGPhases);
			Controls.Add(voltageChanger);
			Controls.Add(tapChanger);
			Controls.Add(pnlHeaderSgPhases);
			FullScreen = true;
			Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			Name = "Main";
			((ISupportInitialize)tRResultsRowBindingSource).EndInit();
			pnlHeaderSgPhases.ResumeLayout(false);
			((ISupportInitialize)btnTurnVoltageRatio).EndInit();
			pnlDebug.ResumeLayout(false);
			pnlCmdButtons.ResumeLayout(false);
			pnlCmdBtn2.ResumeLayout(false);
			((ISupportInitialize)btnVectorX).EndInit();
			((ISupportInitialize)voltageChanger).EndInit();
			ResumeLayout(false);
		}

		#endregion /* Windows Form Designer generated code */

		/// <summary>
		/// This property is set once in OnLoad, to either the simulator or the real device control,
		/// and ShutdownFirmware sets it back to null. Members that read DC.State or DC.Device, such
		/// as RefreshEnable, Start and CustomizeCell, must therefore not run before OnLoad assigns
		/// it.
		/// </summary>
		internal IDeviceControl DC { get; private set; }

		/// <summary>
		/// Exposes the result of the last license check made in RefreshSettings. Until
		/// RefreshSettings first runs, the value is false and Start refuses to run.
		/// </summary>
		internal bool Licensed
		{
			get { return _Licensed; }
		}

		#region Current Result Properties

		/// <summary>
		/// btnSave_Click reports the saved profile Guid and the first trafo check id here after
		/// each manual save.
		/// </summary>
		public NewResultFlags FlagNewData = new NewResultFlags();
		/// <summary>
		/// Every Current* property below starts from the vector chosen on btnVectorX. If no vector
		/// is selected, the chained member access throws NullReferenceException. Most callers wrap
		/// these reads in try blocks for that reason.
		/// </summary>
		internal VectorGroupsRow CurrentVector
		{
			get { return btnVectorX.CurrentVector; }
		}
		internal VectorGroups CurrentKennzahl
		{
			get { return CurrentVector.Kennzahl; }
		}
		internal strWindingCombi CurrentWindingCombi
		{
			get { return CurrentVector.WindingCombi; }
		}
		/// <summary>
		/// Computed again on every read from the winding combination and the standard of the
		/// current profile. No result is cached.
		/// </summary>
		internal TrafoCombinations CurrentTrafoCombi
		{
			get { return ProfilTypes.GetTrafoCombination(CurrentWindingCombi, CurrentStandard); }
		}
		/// <summary>
		/// Returns the row bound to the grid's selected cell. Any failure, such as no selection, no
		/// data source or a row of another type, yields null. RefreshEnable uses null here to hide
		/// the Go and Save buttons.
		/// </summary>
		private TrafoProfilStructure.TRResultsRow CurrentResult
		{
			get
			{
				try
				{
					return (sGPhases.SelectedCell.Row.Data as TrafoProfilStructure.TRResultsRow);
				}
				catch { }
				return null;
			}
		}
		/// <summary>
		/// Returns the grid's DataSource as a result array. A null source gives null directly, and
		/// a source of another type throws InvalidCastException, which is caught and also gives
		/// null.
		/// </summary>
		internal TrafoProfilStructure.TRResultsRow[] CurrentResults
		{
			get
			{
				try
				{
					return ((TrafoProfilStructure.TRResultsRow[])(sGPhases.DataSource));
				}
				catch { }
				return null;
			}
		}
		/// <summary>
		/// True as soon as any row has a nonzero measured ratio. A null result array makes foreach
		/// throw, which is caught, so "no results" reads as false. RefreshEnable uses this to show
		/// Print only after something was measured.
		/// </summary>
		private bool CurrentResultsMeasuredOne
		{
			get
			{
				bool b;
				try
				{
					TrafoProfilStructure.TRResultsRow[] curRes = CurrentResults;
					foreach (TrafoProfilStructure.TRResultsRow res in curRes)
						if (res.RatioMeasValue != 0) return true;
					b = false;
				}
				catch { b = false; }

				return b;
			}
		}
		internal TrafoProfilStructure.SetupTapsRow CurrentTapPrim
		{
			get { return tapChanger.CurrentTapPrimary; }
		}
		internal TrafoProfilStructure.SetupTapsRow CurrentTapSec
		{
			get { return tapChanger.CurrentTapSecondary; }
		}
		/// <summary>
		/// Yields a blank character when no row is selected. _dc_PhaseShift compares against this
		/// value, so a blank never matches a real phase letter.
		/// </summary>
		private char CurrentPhase
		{
			get
			{
				if (CurrentResult != null)
					return CurrentResult.Phase;
				return ' ';
			}
		}
		private Standards CurrentStandard
		{
			get { return _config.CurrentMeasurement.TrafoCheckRow.ProfilesRow.Standard; }
		}
		private RelaisCombination CurrentRelaisCombi
		{
			get { return ProfilTypes.GetRelaisCombination(CurrentTrafoCombi, CurrentVector.Kennzahl); }
		}
		private WS CurrentWindingSystem1
		{
			get { return CurrentVector.WSPrimary.WindingSystem; }
		}
		private WS CurrentWindingSystem2
		{
			get { return CurrentVector.WSSecondary.WindingSystem; }
		}
		/// <summary>
		/// These readonly fields can still be reassigned in the constructor, which sets them to the
		/// same text. MainRes_GoTap also serves as the prefix that _dc_GotResult checks to clear
		/// its own auto-tap message.
		/// </summary>
		private readonly string MainRes_GoTap ="Go Tap";
		private readonly string MainRes_Go = "Go";

		#endregion Current Result Properties

		/// <summary>
		/// Gives the relay wiring text shown in the grid header. It returns an empty string when
		/// the primary winding type is three-phase (Winding_3P). Any exception returns the same
		/// placeholder the label shows at design time.
		/// </summary>
		private string CurrentRelaisConfig
		{
			get
			{
				try
				{
					if (CurrentWindingCombi.TypPrim.Equals(strWinding.Winding_3P)) return "";

					return ProfilTypes.GetRelaisConfig(CurrentPhase, CurrentRelaisCombi, CurrentStandard, CurrentWindingSystem1, CurrentWindingSystem2);
				}
				catch { return "XX-XX:XX-XX"; }
			}
		}
		/// <summary>
		/// Selects how ratios are displayed. The constructor casts config values 3 and 2 into this
		/// field, which are VRVolts and TRVolts in the eTRVR declaration order.
		/// </summary>
		private eTRVR ShowTRVR = eTRVR.VRVolts;
		/// <summary>
		/// These are preallocated exception instances. ShowStartException tells them apart by
		/// reference, so Start must throw these exact objects.
		/// </summary>
		private UserException Ex_Start_NotLicensed = new UserException("Device Not Licensed");
		private UserException Ex_Start_NotReady = new UserException("Device Not Ready");

		/// <summary>
		/// Startup order matters. The config singleton is read first, the system check and board
		/// calls run, the display mode and Go menu texts are set, and the resource culture is set
		/// before InitializeComponent so its resource lookups use that culture. After that,
		/// localized button texts and shared layout are applied, and the form is shown.
		/// </summary>
		internal Main()
		{
			_main = this;
			_config = Config.GetInstance;
			_config.StartBBTemp = false;
			SystemCheck.Check(true);
			BBTemp.StopADS1240();
			// With the voltage-ratio preference on, the cast gives 3 (VRVolts); with it off, the
			// cast gives 2 (TRVolts).
			ShowTRVR = (eTRVR)(_config.DisplayVoltageRatio ? 3 : 2);
			MainRes_GoTap = "Go Tap";
			MainRes_Go = "Go";
			// Builds the Go popup lists from the two label strings assigned just above, so this
			// call must stay after those assignments.
			InitGoMenus();
			Peldetix.Library.CE.Resources.ComponentResourceManager.Culture = (System.Globalization.CultureInfo)_config.Culture;
			InitializeComponent();
			cPassFail.HeaderText = MainRes.PrtRep_ColTitle_Pass;
			btnPrint.Text = MainRes.MB_btnPrint;
			btnSave.Text = MainRes.MB_btnSave;
			Refresh();
			CmdButton.SetCmdButtons(pnlCmdButtons, new Button [] { btnNew, btnTransformer, btnInOut, btnSetup, btnStop }, new string [] { MainRes.MB_btnNew, MainRes.MB_btnInfo, MainRes.MB_btnArchive, MainRes.MB_btnSetup, MainRes.MB_btnStop });
			btnNext.Text = MainRes.MB_btnNext;
			btnCont.Text = MainRes.MB_btnCont;
			btnGoPhase.Text = MainRes_Go + "...";
			btnGoABCTap.Text = MainRes_GoTap+" ?";
			btnVectorX.TextDefault = "-";
			lblTrafoName.Text = "";
			CmdButton.SetButton(btnStop, CmdButton.Fnt5Bold, System.Drawing.Size.Empty, System.Drawing.Point.Empty);
			CmdButton.SetButton(new [] { btnGoPhase, btnGoABC,  btnGoABCTap, btnPrint, btnSave }, CmdButton.Fnt5Bold, System.Drawing.Size.Empty, System.Drawing.Point.Empty);
			CmdButton.SetButton(new[] {btnCont,btnNext}, CmdButton.Fnt5, btnSetup.Size, btnSetup.Location);

			// The name label and the progress bar are given the same rectangle. RefreshEnable
			// shows the bar only while running and the label only when not running, so they take
			// turns in that spot.
			lblTrafoName.Size = pBItest.Size = new System.Drawing.Size(316, 22);
			pBItest.Location = lblTrafoName.Location = new System.Drawing.Point(2, 2);
			lblDebugMessage.Text = string.Empty;
			btnNext.Visible = false;

			BackColor = System.Drawing.Color.AliceBlue;

			SetColors();
			Show();

			Kennzahlsuche.CheckTable();
		}

		/// <summary>
		/// Initializes devices and events with both button panels disabled, and re-enables them at
		/// the end. The timer.Capture calls only record timing marks. Application.DoEvents lets the
		/// form paint before the slow device initialization starts.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			timer = new Zeitmessung();
			Show();
			timer.Capture();
			//
			pnlCmdBtn2.BackColor = BackColor;
			pnlCmdBtn2.Enabled = false;
			pnlCmdButtons.Enabled = false;
			btnStop.Visible = btnSave.Visible = btnPrint.Visible = false;
			tapChanger.Visible = false;
			Row roSGr = new Row(22, new string[6] { "A", "", "", "", "", "" });
			sGPhases.Rows.Add(roSGr);
			sGPhases.Rows.Add(roSGr);
			sGPhases.Rows.Add(roSGr);
			Application.DoEvents();
			//
			timer.Capture();
			DeviceControlDev dcDev = DeviceControlDev.GetInstance();
			timer.Capture();
			dcDev.MsgHandler.MessageHandler += new TRMessage.delMessageHandler(_dc_MessageDel);
			//
			timer.Capture();
			// Opens the device on the COM port whose number comes from config. Its Equip data
			// decides below between the real device and the simulator.
			Peldetix.Library.TR.DeviceControl.DeviceControl_Dev_Init Init = new Peldetix.Library.TR.DeviceControl.DeviceControl_Dev_Init("COM" + _config.ComPortDevice);
			//
			timer.Capture();
			// The simulator is used only when no device type is detected and simulation is enabled
			// in config. In every other case, including an absent device with simulation off, the
			// real-device path runs.
			if (Init.Equip.TRType.isPresent == false && _config.Simulation.Value == true)
			{
				// Variables
				Init = null;
				DeviceControl_Sim dcSim = DeviceControl_Sim.GetInstance();
				// Device Control
				dcSim.SetDevice(_config.SimulationDevice);
				DC = dcSim;
				DC.MsgHandler.MessageHandler += new TRMessage.delMessageHandler(_dc_MessageDel);
			}
			else
			{
				// The updater is called with the port, the device and its reported type code and
				// firmware version before the device control is initialized.
				H8Updater.Update("COM" + _config.ComPortDevice, Init.TRDevice, Init.Equip.TRType.Code, Init.Equip.VersFW);
				dcDev.Initialize(Init);
				dcDev.Initialize2();
				DC = dcDev;
			}
			//
			timer.Capture();
			// Stores DC in config so other parts of the firmware can reach the active device
			// control.
			_config.DeviceControl = DC;
			DC.UseTCRelaisAsWarning = _config.TCOutRelaisAsWarning.Value;
			// Tap Changer Waiter
			TapChangerWaiter = Peldetix.Firmware.TR.TapChanger.TapChangerWaiter.GetInstance();
			// Device Control
			DC.MeasureStarted += _dc_MeasureStarted;
			DC.MeasureEnded += _dc_MeasureEnded;
			DC.GotResult += _dc_GotResult;
			// Device Control - State Change
			DC.cActState.StateChanged += cActState_StateChanged;
			// Base Board
			_baseBoard = ActualBoard.GetBoard;
			// Host Drivers
			_host = HostDrv.CreateInstance();
			// Device Notificator
			_DevNotificator = CEDeviceNotificator.GetInstance();
			// EnableNotifications is called before the printer subscription, so the printer
			// handler is attached only after notifications are already on.
			_DevNotificator.HIDAttached += HIDAttached;
			_DevNotificator.DiskAttached += DevNotificator_DiskAttached;
			_DevNotificator.StorageCardAttached += _DevNotificator_StorageCardAttached;
			_DevNotificator.EnableNotifications();
			_DevNotificator.PrinterAttached += _DevNotificator_PrinterAttached;
			// TR Measurement
			voltageChanger.VoltageChanging += new VoltageChanger.VoltageChangeDelegate(voltageChanger_VoltageChanging);
			btnVectorX.SelectedValueChanged += new System.EventHandler(cBVector_SelectedValueChanged);
			tapChanger.TapChanged += new ucTapChanger.TapChangeDelegate(tapChanger_TapChanged);
			// DataAdapter
			timer.Capture(8);
			AdapterMeasurement = DataAdapterMeasurement.GetInstance;
			timer.Capture(9);
			Archive2.CheckTrafo(AdapterMeasurement, true);
			timer.Capture(10);
			// BeginInvoke makes InitAuslagerung run after OnLoad returns and messages are
			// processed again. Until it runs, _Licensed keeps its default false, and Start throws
			// the not-licensed exception.
			BeginInvoke(new delInitAuslagerung(InitAuslagerung));
			timer.Capture(11);

			// Keeps the wire compensation value on the device control in step with config. The
			// line below applies the current value once at startup.
			_config.Rwirecomp_mohm.OnChange += (Cfg s) => { dcDev.Rwires_mOhm = _config.Rwirecomp_mohm.Value; };
			dcDev.Rwires_mOhm = _config.Rwirecomp_mohm.Value;
			// End Measurement
			SelectMeasurement();

			timer.Capture(12);
			tapChanger.Refresh();
			// Called directly so the initially selected vector gets its voltage list, relay label
			// and taps applied, just as if the user had picked it.
			cBVector_SelectedValueChanged(this, null);
			pnlCmdButtons.Enabled = true;
			timer.Capture(13);
			pnlCmdBtn2.Enabled = true;

			// Select Operator at Power up
			if (_config.AskOperatorPowerOn.Value)
			{
				// The operator dialog is registered with the host so that it can be closed
				// automatically. If the user confirms, the chosen operator is made active and
				// saved. Any error while storing the operator is ignored, and focus returns to the
				// command panel.
				using (EnterOperator eO = new EnterOperator(MainRes.Main_SelectOperator,MainRes.MB_btnOK,"",""))
				{
					_host.AddAutoCloseForm(eO, true);
					eO.CenterForm();
					Setup.FillOperatorsList(eO.cbxOperators);
					DialogResult dR = eO.ShowDialog();
					if (dR == DialogResult.OK)
					{
						try
						{
							Setup.MakeOperatorActive(eO.cbxOperators.SelectedIndex);
							Setup.SaveOperators();
							Archive.UpdateOperators();
						}
						catch
						{
						}
					}
				}
				_main.Focus();
				_main.pnlCmdButtons.Focus();
			}
		}

		/// <summary>
		/// Set once when the type is first initialized.
		/// </summary>
		internal static DateTime Started = DateTime.Now;
		/// <summary>
		/// This is the message history with capacity 200 and growth factor 10. _dc_MessageDel drops
		/// the oldest entry once 200 are held, so the queue never grows past 200.
		/// </summary>
		internal static System.Collections.Queue _Queue = new System.Collections.Queue(200, 10f);
		private void _DevNotificator_PrinterAttached(bool Attached)
		{
			PrinterUSB.PrinterAttach(Attached);

		}

		private delegate void delInitAuslagerung();
		/// <summary>
		/// Deferred start-up work: refreshes the license and colors through RefreshSettings, then
		/// loads the board's SIPS.
		/// </summary>
		private void InitAuslagerung()
		{
			RefreshSettings();

			// Load Sips
			_baseBoard.LoadSIPS();
		}

		#region Cmd Buttons

		#region Start

		/// <summary>
		/// GoTapq runs an automatic tap search on the first result. GoTap steps through taps with a
		/// user prompt after each one.
		/// </summary>
		internal enum eStart
		{
			GoPhase,
			GoABC,
			GoTap,
			GoTapq,
			GoVG
		}
		internal delegate void delegateStart(eStart StartMode, char Phase);
		internal delegateStart delstart;
		/// <summary>
		/// The delegate is created on first use and cached. Invoke blocks until Start has run on
		/// the UI thread, so exceptions thrown by Start reach the caller.
		/// </summary>
		internal void StartInvoke(eStart StartMode, char Phase)
		{
			if (delstart == null)
				delstart = new delegateStart(Start);
			this.Invoke(delstart, new object[] { StartMode, Phase });
		}
		/// <summary>
		/// These run flags are shared between Start, the device event handlers and
		/// _dc_MeasureEnded. Start sets them, _dc_MeasureEnded clears them at the end of a run, and
		/// FlagGo also gates which device events the form reacts to.
		/// </summary>
		private bool FlagGo;
		private bool FlagGoABC;
		private bool FlagGoTap;
		private bool FlagUserStop;
		private bool FlagKennzahlChanged;
		private bool FlagVoltageChanged;
		private bool FlagWindingsChanged;
		/// <summary>
		/// Throws the prepared exceptions when the device is not licensed or not Ready. It then
		/// sets the run flags and the phase letter for the mode. Example: GoABC on a 3-limb (or
		/// 2-limb) winding sets FlagGoABC and sends phase 'F'. On a 1-limb winding it sends 'A'
		/// with FlagGoABC false. GoVG sends 'K'.
		/// </summary>
		internal void Start(eStart StartMode, char Phase)
		{
			if (_Licensed == false)
				throw Ex_Start_NotLicensed;
			if (DC.State != Status.eMajorState.Ready)
				throw Ex_Start_NotReady;

			// Autotap flag aus; wird in Start_GoTab gesetzt
			FlagGoABCAutoTap = false;

			switch (StartMode)
			{
				case eStart.GoPhase:
					// Start Go Phase
					if (CurrentWindingCombi.Limbs == 1)
						Phase = 'A';
					FlagGo = true;
					break;
				case eStart.GoABC:
					// Start Go ABC
					FlagGoTap = false;
					if (CurrentWindingCombi.Limbs == 3)
					{
						FlagGo = true;
						FlagGoABC = true;
						Phase = 'F';
					}
					else if (CurrentWindingCombi.Limbs == 2)
					{
						FlagGo = true;
						FlagGoABC = true;
						Phase = 'F';
					}
					else
					{
						FlagGo = true;
						FlagGoABC = false;
						Phase = 'A';
					}
					break;
				case eStart.GoTapq:
				case eStart.GoTap:
					// Andere Phasen wg Autotappingmessung
					if (StartMode == eStart.GoTapq)
						FlagGoABCAutoTap = true;
					// Start Go Tap
					if (CurrentWindingCombi.Limbs == 3)
					{
						FlagGo = true;
						FlagGoABC = true;
						FlagGoTap = true;
						Phase = 'F';
					}
					else
					{
						FlagGo = true;
						FlagGoABC = false;
						FlagGoTap = true;
						Phase = 'A';
					}
					// In the auto-tap mode FlagGoTap is cleared again, so _dc_MeasureEnded never
					// offers a tap step after an automatic tap search.
					if (FlagGoABCAutoTap)
						FlagGoTap = false;
					break;
				case eStart.GoVG:
					FlagGo = true;
					Phase = 'K';
					break;
			}
			StartPh(Phase);
		}

		/// <summary>
		/// First moves the grid selection to the row for the phase ('F' and unknown letters go to
		/// row 0). Then it applies the detection overrides and sends voltage, winding types, vector
		/// group and standard to the device. For 'K', VectorGroups.Ukn is sent instead of the
		/// current vector group. Cont is shown and Next is hidden for the new run.
		/// </summary>
		private void StartPh(char Phase)
		{
			_dc_PhaseShift(Phase);
			if (DetectWindingsOK) Phase = 'X';
			if (DetectWindingsError) Phase = 'Y';
			if (DetectKennzahlen) Phase = 'Z';
			DC.StartPh(Phase, voltageChanger.GetVoltage(), CurrentWindingCombi.TypPrim, CurrentWindingCombi.TypSec,
				(Phase != 'K' ? CurrentKennzahl : VectorGroups.Ukn), CurrentStandard);

			btnCont.Visible = true;
			btnNext.Visible = false;
		}
		internal delegate void delStartCmmr(VoltageType volt);
		/// <summary>
		/// Runs StartCMMR on the UI thread and blocks until it returns.
		/// </summary>
		internal void StartCMMRInvoke(VoltageType volt)
		{
			this.Invoke(new delStartCmmr(StartCMMR), new object[] { volt });
		}

		private void StartCMMR(VoltageType Volt)
		{
			DC.StartCMMR(Volt);
		}

		/// <summary>
		/// Returns false at once while an error box is open. With RaiseTap it pulses the tap output
		/// and moves the tap control one step in the waiter's direction. Without it, it reverses
		/// direction at either end tap and shows the current tap. It then polls every 10 ms until a
		/// device tap input, user Go, user Stop (which also stops the measurement) or
		/// HideTapChanger ends the wait. It returns true only when the user continues.
		/// </summary>
		private bool ShowTapChanger(bool RaiseTap)
		{
			if (ExceptionFormActiv == true) return false;
			pnlCmdButtons.Enabled = false;
			pnlCmdBtn2.Enabled = false;
			// Taps
			if (RaiseTap)
				TapChangerWaiter.Show(true, false, (TapChangerWaiter.DirectionUp ? tapChanger.NextTap : tapChanger.PrevTap));
			else
			{
				if (tapChanger.LastTap == true) TapChangerWaiter.DirectionUp = false;
				if (tapChanger.FirstTap == true) TapChangerWaiter.DirectionUp = true;
				bool LastTap = tapChanger.LastTap | tapChanger.FirstTap;
				TapChangerWaiter.Show(false, LastTap, tapChanger.CurrentTap);
			}
			// Device Control - Wait for User
			bool UserContinues = false;
			bool UserBreaks = false;
			_HideTapChanger = false;
			// The device tap input and the hide flag are reset before polling, so the loop reacts
			// only to what happens after the prompt appears.
			DC.TapInput = false;
			if (RaiseTap)
			{
				DC.TapOutput_1s = true;
				if (TapChangerWaiter.DirectionUp) { tapChanger.SetNextTap(); }
				else { tapChanger.SetPrevTap(); }
			}
			// DoEvents inside the loop keeps the waiter form and the device messages responsive
			// while this method blocks the UI thread.
			do
			{
				if (DC.TapInput || TapChangerWaiter.UserGo) UserContinues = true;
				else if (TapChangerWaiter.UserStop) { UserBreaks = true; btnStop_Click(this, null); }
				System.Threading.Thread.Sleep(10);
				Application.DoEvents();
			} while (UserContinues == false && UserBreaks == false && _HideTapChanger == false);
			TapChangerWaiter.Hide();
			Focus();
			pnlCmdButtons.Enabled = true;
			pnlCmdBtn2.Enabled = true;
			return UserContinues;
		}

		private bool _HideTapChanger = false;
		/// <summary>
		/// UpdateTRMessage calls this on device errors; setting the flag ends the polling loop in
		/// ShowTapChanger with a false result.
		/// </summary>
		private void HideTapChanger()
		{
			_HideTapChanger = true;
			TapChangerWaiter.Hide();
		}

		/// <summary>
		/// Runs on the UI thread at the start of each measurement. It clears the user-stop flag,
		/// resets the progress bar to 4, turns the board flash on and recalculates which buttons
		/// are shown.
		/// </summary>
		private void _dc_MeasureStarted()
		{
			FlagUserStop = false;
			pBItest.Value = progressBarStartValue;
			_baseBoard.SetFlash(true);
			RefreshEnable();
		}
		private delegate void delMeasureStarted();

		/// <summary>
		/// Ignores starts not begun through Start (FlagGo false) and hands the rest to the UI
		/// thread synchronously.
		/// </summary>
		private void _dc_MeasureStarted(object sender, System.EventArgs e)
		{
			if (!FlagGo) return;
			this.Invoke(new delMeasureStarted(_dc_MeasureStarted), null);
		}
		private delegate void delSave();

		/// <summary>
		/// Stops a second save from being queued while one is still waiting; SaveMeasurement clears
		/// the flag once it finishes.
		/// </summary>
		private bool FlagSavingMeas = false;
		/// <summary>Async event to TrafoChangedSave -> MessageBox messed up</summary>
		private void SaveMeasurementAsync()
		{
			if (FlagSavingMeas)
				return;
			FlagSavingMeas = true;
			delSave del = new delSave(SaveMeasurement);
			BeginInvoke(del);
		}
		private void SaveMeasurement()
		{
			// Save
			AdapterMeasurement.SaveMeasurement();
			FlagSavingMeas = false;
		}

		/// <summary>Async event to TrafoChangedSave -> MessageBox messed up</summary>
		private void SaveProfilAsync()
		{
			delSave del = new delSave(SaveProfil);
			BeginInvoke(del);
		}
		private void SaveProfil()
		{
			AdapterMeasurement.SaveProfil();
		}


		/// <summary>
		/// Runs on the UI thread after each measurement. It first auto-prints when configured, then
		/// tells the host, then saves the measurement (and the profile if detection changed
		/// anything). After that it decides whether to step to the next tap. If a new tap run
		/// starts, it returns early with the flash still on. Otherwise it turns the flash off and
		/// clears every run flag.
		/// </summary>
		private void _dc_MeasureEnded()
		{
			// The phase is captured before printing and saving, because the tap decision below
			// must use the phase that just finished.
			char FormerPhase = CurrentPhase;
			if (_config.AutoPrintResults.Value && FlagGo)
			{
				TRResultsRow[] Results;
				// In ABC mode the printed rows go up to the phase just measured. Phase 'A' prints
				// row 0, phase 'B' prints rows 0 and 1, and any other letter prints every row.
				if (FlagGoABC)
				{
					switch (CurrentPhase)
					{
						case 'A':
							Results = new TRResultsRow[] { CurrentResults[0] };
							break;
						case 'B':
							Results = new TRResultsRow[] { CurrentResults[0], CurrentResults[1] };
							break;
						default:
							Results = CurrentResults;
							break;
					}
				}
				else
					Results = new TRResultsRow[] { CurrentResult };
				Firmware.Drivers.Prt.UniversalPrinter.GetInstance.PrintMeasurementDetail(AdapterMeasurement, Results);
			}
			_host.MeasurementEnded(FlagUserStop);
			if (FlagGo)
			{
				FlagGo = false;
				SaveMeasurementAsync();
				if (FlagKennzahlChanged || FlagVoltageChanged || FlagWindingsChanged)
				{
					SaveProfilAsync();
					FlagKennzahlChanged = false;
					FlagVoltageChanged = false;
					FlagWindingsChanged = false;
				}
			}

			// The end check follows the waiter's direction. Moving up, the run stops at the last
			// tap; moving down, it stops at the first tap.
			bool LastTap = (TapChangerWaiter.DirectionUp ? tapChanger.LastTap : tapChanger.FirstTap);
			// Stepping happens only if the user did not press Stop and the run is a tap run. It
			// also needs a single-limb winding, or for phase C, the last of three, to have just
			// finished.
			if (FlagUserStop == false && FlagGoTap)
				if (CurrentTrafoCombi.Limbs == 1 || FormerPhase == 'C')
					if (LastTap == false)
					{
						// If the user confirms the tap change, the same tap run restarts on the
						// new tap. If the user cancels, the run ends and the flags are cleared.
						if (ShowTapChanger(true))
						{
							FlagGo = true;
							FlagGoABC = true;
							FlagGoTap = true;
							Start(eStart.GoTap, CurrentPhase);
							return;
						}
					}
			_baseBoard.SetFlash(false);
			FlagGo = false;
			FlagGoABC = false;
			FlagGoTap = false;
			FlagKennzahlChanged = false;
			FlagVoltageChanged = false;
			FlagWindingsChanged = false;
			FlagUserStop = false;
		}
		private delegate void delMeasureEnded();

		/// <summary>
		/// Does nothing when no row is selected or no run is active. BeginInvoke lets this device
		/// callback return before the end-of-run work, which may open a blocking tap prompt,
		/// starts.
		/// </summary>
		private void _dc_MeasureEnded(object sender, System.EventArgs e)
		{
			if (CurrentResult == null || !FlagGo)
				return;
			this.BeginInvoke(new delMeasureEnded(_dc_MeasureEnded), null);
		}

		/// <summary>
		/// The first-measurement event only clears the selected row, except during an auto-tap
		/// search, where the old values are kept. Later events write voltage, current, angle and
		/// ratio into the row through the device's formatters. For the auto-tap search, the first
		/// real result picks the best tap from the voltage ratio and then clears the search flag,
		/// so the search runs once per start.
		/// </summary>
		private void _dc_GotResult(GotResultEventArgs e)
		{
			if (e.FirstMeasurement == true)
			{
				if (FlagGoABCAutoTap == false)
				{
					CurrentResult.Angle = "";
					CurrentResult.AngleValue = 0;
					CurrentResult.Current = "";
					CurrentResult.CurrentValue = 0;
					CurrentResult.RatioMeas = "";
					CurrentResult.RatioMeasValue = 0;
					sGPhases.Refresh();
				}
				return;
			}
			if (e.LastMeasurement == true && lblDebugMessage.Text.StartsWith(MainRes_GoTap))
				lblDebugMessage.Text = "";

			if (FlagGoABCAutoTap == true)
			{
				bool bResult = tapChanger.FindBestTap(e.VoltRatio);
				if (bResult)
				{ lblDebugMessage.Text = MainRes_GoTap + " ? selected Tap '" + tapChanger.CurrentTap.Bezeichnung + "'"; }
				else { lblDebugMessage.Text = MainRes_GoTap + " ? not successful !!"; }
				FlagGoABCAutoTap = false;

			}
			CurrentResult.UTestNom = voltageChanger.CurrentVoltage.Bez;
			// After a result exists, a later voltage change goes through the confirmation prompt
			// in voltageChanger_VoltageChanging instead of switching silently.
			AllowVoltageChange = false;
			CurrentResult.UTestAct = e.Voltage;
			// With external voltage no test current is shown, and the angle sign is inverted when
			// TrexSignNeg is set in config.
			if (voltageChanger.CurrentVoltage == VoltageType.Voltage_Ext)
			{
				CurrentResult.Current = "";
				CurrentResult.CurrentValue = 0;
				if (_config.TrexSignNeg.Value == true) e.Angle = -e.Angle;
			}
			else
			{
				CurrentResult.Current = DC.Device.TRDevice.FormatCurrent(e.Itest);
				CurrentResult.CurrentValue = e.Itest;
			}
			CurrentResult.Angle = DC.Device.TRDevice.FormatAngle(e.Angle);
			CurrentResult.AngleValue = e.Angle;
			CurrentResult.RatioMeas = DC.Device.TRDevice.FormatTurnRatio(e.TurnRatio, voltageChanger.CurrentVoltage);
			CurrentResult.RatioMeasValue = e.TurnRatio;
			_config.CurrentMeasurement.DeviceSerial = _config.SerialNumber;
			// Fills the test voltage only once per measurement. It uses the row's voltage when the
			// profile has exactly one vector group and "Auto" when there are more.
			if (_config.CurrentMeasurement.IsTestvoltageNull() || string.IsNullOrEmpty(_config.CurrentMeasurement.Testvoltage))
			{
				if (AdapterMeasurement.VectorGroups.Length == 1)
					_config.CurrentMeasurement.Testvoltage = CurrentResult.Voltage.ToString();
				else
					_config.CurrentMeasurement.Testvoltage = "Auto";
			}

			sGPhases.Refresh();
		}
		private delegate void delMeasureGotResult(GotResultEventArgs e);

		/// <summary>
		/// The host receives every non-first result even when no run from this form is active. Only
		/// the grid update is limited to active runs, and it runs synchronously on the UI thread.
		/// </summary>
		private void _dc_GotResult(object sender, GotResultEventArgs e)
		{
			if (e.FirstMeasurement == false)
				_host.GotResult(e); //Hier können Ergebnisse ausgegeben werden Vergl. TTR 
			if (!FlagGo)
				return;

			this.Invoke(new delMeasureGotResult(_dc_GotResult), new object[] { e });
		}

		/// <summary>
		/// Takes the detected vector group on success. On failure it lets the user pick one of the
		/// candidates, and Cancel leaves the vector unchanged. A change marks the profile for
		/// saving at the end of the run.
		/// </summary>
		private void _dc_KennzahlChanged(bool Success, VectorGroups Kennzahl, VectorGroups[] posKennzahlen)
		{
			VectorGroups NewKenzahl = null;
			if (Success)
			{
				NewKenzahl = Kennzahl;
			}
			else
			{
				using (PopupChanger popupChanger = new PopupChanger(posKennzahlen, 0))
					if (popupChanger.ShowDialog() == DialogResult.OK)
						NewKenzahl = (VectorGroups)popupChanger.CurrentObject;
			}
			if (NewKenzahl != null)
			{
				CurrentVector.Kennzahl = NewKenzahl;
				FlagKennzahlChanged = true;
				btnVectorX.UpdateVectorLabel();
				UpdateRelaisConfig();
			}
		}
		private delegate void delMeasureVGDetection(bool Success, VectorGroups Kennzahl, VectorGroups[] posKennzahlen);

		/// <summary>
		/// Applies a detected winding combination, or one picked by the user when detection failed.
		/// It rewrites the primary and secondary Schaltgruppe ids, optionally the vector group, and
		/// then recomputes the ratio factor FakVRTR.
		/// </summary>
		private void _dc_TrafoChanged(bool Success, strWindingCombi Transformer, VectorGroups Kennzahl, strWindingCombi[] posTransformers)
		{
			strWindingCombi NewTransformer = null;
			VectorGroups NewKenzahl = null;
			if (Success)
			{
				NewTransformer = Transformer;
				NewKenzahl = Kennzahl;
			}
			else
			{
				using (PopupChanger popupChanger = new PopupChanger(posTransformers, 0))
					if (popupChanger.ShowDialog() == DialogResult.OK)
						NewTransformer = (strWindingCombi)popupChanger.CurrentObject;
			}
			if (NewTransformer != null)
			{
				// Wicklungsart
				CurrentVector.WSPrimary.Schaltgruppe = NewTransformer.TypPrim.PrimId;
				CurrentVector.WSSecondary.Schaltgruppe = NewTransformer.TypSec.SecId;
				if (NewKenzahl != null)
				{
					CurrentVector.Kennzahl = NewKenzahl;
					FlagKennzahlChanged = true;
				}
				// Update FakTR2VR
				CurrentVector.FakVRTR = ProfilTypes.GetTrafoCombination(NewTransformer, CurrentStandard).FakTR2VR;
				// The factor is the combination's base FakTR2VR times the correction for the
				// primary Schaltgruppe and vector group index. A correction of 1 leaves the base
				// value unchanged.
				CurrentVector.FakVRTR *= TrafoCombinations.KorrFakTR2VR_TT(CurrentVector.WSPrimary.Schaltgruppe, CurrentVector.Kennzahl.i);
				// Refresh
				sGPhases.Refresh();
				UpdateRelaisConfig();
				FlagWindingsChanged = true;
			}
		}
		private delegate void delMeasureWSDetection(bool Success, strWindingCombi Transformer, VectorGroups Kennzahl, strWindingCombi[] posTransformers);

		/// <summary>
		/// Rebuilds the voltage list for the device's 250 V option and keeps the current voltage
		/// selected. Any failure, such as no vector being selected, is ignored.
		/// </summary>
		private void _dc_Option250V()
		{
			try
			{
				voltageChanger.SetVoltages(CurrentWindingCombi.TypPrim.UdefAuto(DC.Device.Mk3Info.Opt250V), voltageChanger.GetVoltage());
			}
			catch { }
		}
		private delegate void delMeasureOption250V();

		/// <summary>
		/// A detected voltage is stored on the vector and shown in the voltage control. It also
		/// marks the profile for saving at the end of the run.
		/// </summary>
		private void _dc_VoltageChanged(VoltageType Voltage) // Auto ALU/CU
		{
			if (Voltage != null)
			{
				CurrentVector.TRUtest = Voltage.Bez;
				FlagVoltageChanged = true;
				voltageChanger.SetVoltages(CurrentWindingCombi.TypPrim.UdefAuto(DC.Device.Mk3Info.Opt250V), Voltage);
			}
		}
		private delegate void delMeasureVoltageDetection(VoltageType Voltage);

		/// <summary>
		/// Maps phase letters to grid rows: 'A' is 0, 'B' is 1, 'C' is 2, and 'F' or any other
		/// letter is 0. A row past the end falls back to 0, so 'C' on a one-row grid selects row 0.
		/// Nothing changes when the letter equals the current phase.
		/// </summary>
		private void _dc_PhaseShift(char Phase)
		{
			if (CurrentPhase != Phase)
			{
				int newRow;
				switch (Phase)
				{
					case 'A':
						newRow = 0;
						break;
					case 'B':
						newRow = 1;
						break;
					case 'C':
						newRow = 2;
						break;
					case 'F':
						newRow = 0;
						break;
					default:
						newRow = 0;
						break;
				}
				if (newRow >= sGPhases.Rows.Count) newRow = 0;
				sGPhases.ActiveRowIndex = newRow;
			}
		}
		private delegate void delMeasurePhaseShift(char Phase);

		/// <summary>
		/// On an active tap input it takes a screenshot when SnapScreen is above 0; the value 2
		/// also prints it.
		/// </summary>
		private void _dc_TapInputChanged(bool Input)
		{
			if (Input == true)
			{
				if (_config.SnapScreen.Value > 0)
					DoSnapScreen(_config.SnapScreen.Value == 2);
			}
		}
		private delegate void delMeasureTapInput(bool Input);
		/// <summary>
		/// Saves a PNG on the USB key path named by time of day, for example Screen_143015.png at
		/// 14:30:15. Any failure, such as no key being present, is swallowed.
		/// </summary>
		internal static void DoSnapScreen(bool Print)
		{
			try
			{
				string filename = string.Format(Firmware.BaseBoards.ActualBoard.GetBoard.PathUSBKey +"Screen_{0:HHmmss}.png", DateTime.Now);
				Peldetix.Library.CE.SnapScreen ss = new Peldetix.Library.CE.SnapScreen();
				ss.SnapScreenFile(filename, System.Drawing.Imaging.ImageFormat.Png);
				if (Print) Drivers.Prt.Printer.GetInstance.WriteBitmap(new System.Drawing.Bitmap(filename));
			}
			catch { }

		}
		/// <summary>
		/// Called from the device message handler. It records the message in the bounded history,
		/// posts warnings, failures and errors to UpdateTRMessage, and dispatches state changes.
		/// The 250 V option is handled at any time. Other state changes are dropped outside a run,
		/// except tap-switch events, which always pass. Each payload is an object array that is
		/// unpacked by position for the matching handler.
		/// </summary>
		private void _dc_MessageDel(TRMessage.Data d)
		{
			if (_Queue.Count > 199) _Queue.Dequeue();
			_Queue.Enqueue(d);

			switch (d.Kat)
			{
				case TRMessage.eMessageCat.Warning:
				case TRMessage.eMessageCat.Failure:
					// Problem Display
					BeginInvoke(new delTRMessage(UpdateTRMessage), new object[] { d });
					break;
				case TRMessage.eMessageCat.Error:
					BeginInvoke(new delTRMessage(UpdateTRMessage), new object[] { d });
					break;
			}
			//
			if (d.Kat == TRMessage.eMessageCat.StateChange)
			{
				// No return follows this branch. The same message continues into the checks below
				// and is dropped there when no run is active.
				if (d.ErrorCode == TRMessage.Data250VOpt)
					// Option 250 V
					BeginInvoke(new delMeasureOption250V(_dc_Option250V));
				// State Changes
				if (FlagGo == false)
					if (d.ErrorCode != TRMessage.DataTapSwitch)
						// Nicht im Go		
						return;

				if (d.ErrorCode == TRMessage.DataPhase)
					// Phase shift
					BeginInvoke(new delMeasurePhaseShift(_dc_PhaseShift), new object[] { ((object[])d.Obj)[0] });
				else if (d.ErrorCode == TRMessage.DataKennzahl)
					// Vector Group changed
					BeginInvoke(new delMeasureVGDetection(_dc_KennzahlChanged), new object[] { ((object[])d.Obj)[0], ((object[])d.Obj)[1], ((object[])d.Obj)[2] });
				else if (d.ErrorCode == TRMessage.DataVoltage)
					// Voltage changed
					BeginInvoke(new delMeasureVoltageDetection(_dc_VoltageChanged), new object[] { ((object[])d.Obj)[0] });
				else if (d.ErrorCode == TRMessage.DataTrafo)
				{
					// Winding Changed
					BeginInvoke(new delMeasureWSDetection(_dc_TrafoChanged), new object[] { ((object[])d.Obj)[0], ((object[])d.Obj)[1], ((object[])d.Obj)[2], ((object[])d.Obj)[3] });
				}
				else if (d.ErrorCode == TRMessage.DataTapSwitch)
					// Tap Change
					this.Invoke(new delMeasureTapInput(_dc_TapInputChanged), new object[] { ((object[])d.Obj)[0] });
				else if (d.ErrorCode == TRMessage.SendHeaderInfo)
				{
					HostDrv.HostWriteLineCMDStart(d.Message);
				}

			}
		}
		private delegate void delTRMessage(TRMessage.Data d);
		private bool ExceptionFormActiv = false;
		/// <summary>
		/// Error messages first end any tap wait, then show a modal box while ExceptionFormActiv is
		/// set, so ShowTapChanger will not open during it. Warnings and failures go to the debug
		/// label. Syntax errors whose text contains "?s1" are ignored, and overvoltage is shown
		/// only while the device is running.
		/// </summary>
		private void UpdateTRMessage(TRMessage.Data d)
		{
			switch (d.Kat)
			{
				case TRMessage.eMessageCat.Error:
					HideTapChanger();
					try
					{
						ExceptionFormActiv = true;
						MessageBox2.Show(MainRes.Status_Error, d.Message, MessageBoxButtons.OK);
					}
					catch { }
					finally
					{
						ExceptionFormActiv = false;
					}
					break;

				case TRMessage.eMessageCat.Warning:
				case TRMessage.eMessageCat.Failure:
					if (d.ErrorCode == TRMessage.WarnNoTestLeads)
					{
						lblDebugMessage.Text = MainRes.DCMessage_NoTestLeads;
					}
					else if (d.ErrorCode == TRMessage.ErrSyntax)
					{
						if (d.Message.Contains("?s1")) { return; }
						lblDebugMessage.Text = d.Message;
					}
					else if (d.ErrorCode == TRMessage.ErrOvervoltage)
					{
						if (DeviceControlDev.GetInstance().ActState.Major == Status.eMajorState.Running)
							lblDebugMessage.Text = d.Message;
					}
					else
						lblDebugMessage.Text = d.Message;
					break;
			}
		}

		/// <summary>
		/// Hands the state change to the UI thread and blocks until the controls are updated.
		/// </summary>
		private void cActState_StateChanged(object sender, Peldetix.Library.TR.Status.StateEventArgs e)
		{
			this.Invoke(new delUpdatedStatus(UpdateStatus), new object[] { e });
		}
		private delegate void delUpdatedStatus(Peldetix.Library.TR.Status.StateEventArgs e);

		/// <summary>
		/// Clears the debug label when a run starts. It passes the event's state on rather than
		/// reading DC.State again.
		/// </summary>
		private void UpdateStatus(Peldetix.Library.TR.Status.StateEventArgs e)
		{
			if (e.State == Status.eMajorState.Running)
				lblDebugMessage.Text = string.Empty;
			RefreshEnable(e.State);
		}

		/// <summary>
		/// Builds the title from the localized label followed by the profile name in quotes. For a
		/// profile named T1 this gives the label then 'T1'. Any failure, such as no loaded profile,
		/// shows "?".
		/// </summary>
		private void UpdateTitle()
		{
			try
			{
				lblTrafoName.Text = string.Format("{1} '{0}'", AdapterMeasurement.Profil.Name, MainRes.Main_TransformerName);
			}
			catch { lblTrafoName.Text = "?"; }
		}
		#endregion Start
		/// <summary>
		/// Guards btnNew_Click against running again while its dialogs are open.
		/// </summary>
		private bool bMutex = false;
		
		#endregion Cmd Buttons
	
		#region Measurement Control
		#region Select Measurement

		/// <summary>
		/// With no current measurement the grid is cleared. Otherwise the vector list is reloaded
		/// with the first entry selected, and tap visibility, voltages, relay label, title and
		/// buttons are updated in turn.
		/// </summary>
		private void SelectMeasurement()
		{
			if (_config.CurrentMeasurement == null)
			{
				sGPhases.DataSource = null;
				return;
			}
			btnVectorX.SetVectors(AdapterMeasurement.VectorGroups);
			btnVectorX.UpdateVectorLabel(0);

			tapChanger.Visible = tapChanger.isAnyTapChanger();
			cBVector_SelectedValueChanged(this, null);
			UpdateTitle();
			RefreshEnable();
		}
		#endregion Select Measurement
		
		#region Windings

		/// <summary>
		/// Changes only the primary tap and keeps the secondary tap index currently set.
		/// </summary>
		internal void SetTap(int TapPrim)
		{				
			tapChanger.SetTap(TapPrim, tapChanger.Settings.CurrentTapSecondaryIndex);
		}
		internal void SetTap(int TapPrim, int TapSec)
		{
			tapChanger.SetTap(TapPrim, TapSec);
		}
		/// <summary>
		/// Loads the result rows for the chosen taps and vector. The grid height becomes 44 for a
		/// single row (22 for the header plus 22 for the row) and 88 otherwise. It then selects the
		/// first row and refreshes the ratio text. Errors are ignored.
		/// </summary>
		private void tapChanger_TapChanged(TrafoProfilStructure.SetupTapsRow TapPrimary, TrafoProfilStructure.SetupTapsRow TapSecondary)
		{
			try
			{
				TrafoProfilStructure.TRResultsRow[] Results = AdapterMeasurement.GetResultsTR(_config.CurrentMeasurement, TapPrimary, TapSecondary, CurrentVector);
				sGPhases.DataSource = Results;
				if (Results.Length == 1)
					sGPhases.Height = 44;
				else
					sGPhases.Height = 88;
				sGPhases.ActiveRowIndex = 0;
				UpdateUCalc();
			}
			catch { }
		}

		#region UCalc

		private void UpdateUCalc()
		{
			UpdateUCalc(ShowTRVR);
		}

		/// <summary>
		/// The short name and value go on the ratio button, for example "name = value", and the
		/// medium name becomes the ratio column header.
		/// </summary>
		private void UpdateUCalc(eTRVR ShTRVR)
		{
			string BezKurz, BezMittel, BezLang, BezWert;
			UpdateUCalc(ShTRVR, out BezKurz, out BezMittel, out BezLang, out BezWert);

			btnTurnVoltageRatio.TextDefault = string.Format("{0} = {1}", BezKurz, BezWert);
			cRatioMeas.HeaderText = BezMittel;
		}

		/// <summary>
		/// Produces the three label lengths and the value text for the given display type. On first
		/// use it also applies CheckTurnRatio and switches to the adjusted ShowTRVR. Voltage-ratio
		/// modes use voltage or current wording depending on the primary unit. Any exception gives
		/// "-" for the value and the names and an empty short name.
		/// </summary>
		private void UpdateUCalc(eTRVR ShowType, out string BezKurz, out string BezMittel, out string BezLang, out string BezWert)
		{
			try
			{
				CheckTurnRatio3P();
				if (Once == true)
				{
					CheckTurnRatio();
					ShowType = ShowTRVR;
					Once = false;
				}

				bool UnitU = (CurrentWindingCombi.TypPrim.Unit == ProfilTypes.eUnit.U);
				bool TypeVR = (ShowType == eTRVR.VRVolts || ShowType == eTRVR.VR);
				BezLang = TypeVR ? (UnitU ? MainRes.Ratio_VoltageRatio : MainRes.Ratio_CurrentRatio) : MainRes.Ratio_TurnRatio;
				BezMittel = TypeVR ? (UnitU ? MainRes.Ratio_VoltageRatioShort : MainRes.Ratio_CurrentRatioShort) : MainRes.Ratio_TurnRatioShort;
				BezKurz = TypeVR ? (UnitU ? MainRes.Ratio_VoltageRatioAbb : MainRes.Ratio_CurrentRatioAbb) : MainRes.Ratio_TurnRatioAbb;
				switch (ShowType)
				{
					case eTRVR.VR:
						// Computed from the selected row's nominal tap values. A NaN result is
						// shown as "-".
						float vrcalc = ProfilTypes.CalcVR(CurrentResult.SetupTapsRowBySetupTaps_TRResults1.Unom, CurrentResult.SetupTapsRowBySetupTaps_TRResults2.Unom);
						BezWert = string.Format("{0}", float.IsNaN(vrcalc) ? "-" : DC.Device.TRDevice.FormatVoltageRatio(vrcalc, voltageChanger.CurrentVoltage));
						break;
					case eTRVR.TR:
						{float trcalc = ProfilTypes.CalcTR(CurrentVector.TrafoCombi, CurrentTapPrim.Unom, CurrentTapSec.Unom, CurrentVector.Kennzahl.i, 'A');
					if (float.IsNaN(trcalc))
						BezWert = "-";
					else
					{
						BezWert = DC.Device.TRDevice.FormatTurnRatio(trcalc, voltageChanger.CurrentVoltage);
						float korrfaktor = TrafoCombinations.KorrFakTR2VR_TT(CurrentVector.TrafoCombi.WindingCombi.TypPrim.PrimId, CurrentVector.Kennzahl.i, 'B');
						if (korrfaktor != 1.0f)
							BezWert = string.Format("{0}/{1}", BezWert, DC.Device.TRDevice.FormatTurnRatio((trcalc * korrfaktor), voltageChanger.CurrentVoltage));
					}
					break; }
					case eTRVR.TRVolts:
					case eTRVR.VRVolts:
						// With voltage units the nominal values are divided by 1000 and shown in
						// kV; otherwise they are shown as amperes unchanged. For example 110000
						// and 20000 give rounding inputs 110 and 20, and the text takes the form
						// "110 kV : 20 kV" after rounding. A zero side is shown as "-".
						float pri = (UnitU)? CurrentResult.SetupTapsRowBySetupTaps_TRResults1.Unom * 0.001f: CurrentResult.SetupTapsRowBySetupTaps_TRResults1.Unom;
						float sec = (UnitU) ? CurrentResult.SetupTapsRowBySetupTaps_TRResults2.Unom * 0.001f : CurrentResult.SetupTapsRowBySetupTaps_TRResults2.Unom;
						BezWert = string.Format("{1} {0} : {2} {0}", (UnitU) ? "kV" : "A", pri == 0 ? "-" : DC.Device.TRDevice.RoundNomVoltage(pri).ToString(), sec == 0 ? "-" : DC.Device.TRDevice.RoundNomVoltage(sec).ToString());
						break;
					default:
						BezWert = "-";
						break;
				}
			}
			catch
			{
				BezWert = "-";
				BezKurz = "";
				BezLang = "-";
				BezMittel = "-";
			}

		}
		#endregion UCalc
		#endregion Windings
		#endregion Measurement Control

		#region Command Handlers

		#region Menu 1
		#region Device Data

		private void btnInOut_Click(object sender, System.EventArgs e)
		{
			ShowData();
		}
		/// <summary>
		/// Reselects the measurement only when the archive dialog returns OK.
		/// </summary>
		private void ShowData()
		{
			// Transfromer Archive and Hardware Name Input
			if (SelectTrafo.TransformerHandler() == DialogResult.OK)
			{
				SelectMeasurement();
			}
		}
		/// <summary>
		/// Makes UpdateUCalc apply CheckTurnRatio only once, on its first call.
		/// </summary>
		private bool Once = true;
		#endregion Data and Measurement

		#region Setup

		/// <summary>
		/// The button stays disabled while Setup is open. When Setup reports a change, settings
		/// (shutdown, license, colors) and operators are refreshed. The button is re-enabled unless
		/// Setup ended with Abort.
		/// </summary>
		private void btnSetup_Click(object sender, System.EventArgs e)
		{
			btnSetup.Enabled = false;
			if (Setup.Show(DC))
			{
				RefreshSettings();
				Archive.UpdateOperators();
			}
			if (Setup.GetInstance().DialogResult != DialogResult.Abort)
				btnSetup.Enabled = true;
		}

		#endregion Setup

		#endregion Menu 1

		#region Menu 2
		#region Vector Group Changes

		internal void SetVectorGroup(WS SecWinding)
		{
			// The label index is the enum value minus 2, so value 2 selects index 0.
			btnVectorX.UpdateVectorLabel((int)SecWinding - 2);
		}

		internal void GetVectorGroup(out int ws, out string vg)
		{
			vg = CurrentVector.CaptionShortAlone;
			ws = (int)CurrentVector.WSSecondary.WS;
		}
		#endregion Vector Group Changes

		#region Other

		/// <summary>
		/// Creates a transformer from the given combinations, voltages, vector groups and tap
		/// ranges through the archive. A Cancel result throws OutOfRangeException to the caller.
		/// When a measurement header exists, the view is refreshed on the UI thread, with Invoke
		/// used when called from another thread.
		/// </summary>
		internal void CreateTransformer(TrafoCombinations Combi1, VoltageType Voltage1, VectorGroups Vector1, int FirstTapPrimary, int LastTapPrimary,
																		int FirstTapSecondary, int LastTapSecondary, TrafoCombinations Combi2, VoltageType Voltage2, VectorGroups Vector2,
                                                                            int FirstTapTertiary, int LastTapTertiary)
		{
			DialogResult dR = Archive.CreateTransformator(true, Combi1, Voltage1, Vector1, FirstTapPrimary, LastTapPrimary,
																		 FirstTapSecondary, LastTapSecondary, Combi2, Voltage2, Vector2, FirstTapTertiary, LastTapTertiary, false, -1);
            if (dR == DialogResult.Cancel)
            { throw new Peldetix.Library.CE.UserException.OutOfRangeException("Out of Range"); }
            Archive.AddMeasurement(AdapterMeasurement);
			if (AdapterMeasurement.MeasurementHeader != null)
			{
				if (this.InvokeRequired)
					Invoke(new delvoidvoid(SelectAndRefresh));
				else
					SelectAndRefresh();
			}
		}

		private void SelectAndRefresh()
		{
			SelectMeasurement();
			RefreshEnable();
		}
		/// <summary>
		/// On OK the display mode is re-checked against the possibly changed windings before the
		/// measurement is reselected.
		/// </summary>
		private void ShowTransformer()
		{
			TransformerView TV = TransformerView.GetInstance;
			timer.Capture();
			if (TV.ShowDialog() == DialogResult.OK)
			{
				CheckTurnRatio();
				CheckTurnRatio3P();
				SelectMeasurement();
				RefreshEnable();
            }
		}
		internal delegate void delCreateTransformer(TrafoCombinations Combi1, VoltageType Voltage1, VectorGroups Vector1, int FirstTapPrimary, int LastTapPrimary,
																				 int FirstTapSecondary, int LastTapSecondary, TrafoCombinations Combi2, VoltageType Voltage2, VectorGroups Vector2,
                                                                                     int FirstTapTertiary, int LastTapTertiary);

        #endregion Other

        #region Transformer Info

        private void btnTransformer_Click(object sender, System.EventArgs e)
		{
			ShowTransformer();
		}
		#endregion Transformer Info
		#endregion Menu 2

		#region Menu 3
		#region Measurenent Checks (Limit)

		/// <summary>
		/// When both nominal tap values are below 0.01 there is nothing to show in volts, so
		/// VRVolts falls back to VR and TRVolts falls back to TR.
		/// </summary>
		private void CheckTurnRatio()
		{
			if (CurrentTapPrim.Unom < 0.01f && CurrentTapSec.Unom < 0.01f)
			{
				if (ShowTRVR == eTRVR.VRVolts) ShowTRVR = eTRVR.VR;
				if (ShowTRVR == eTRVR.TRVolts) ShowTRVR = eTRVR.TR;
			}
		}
		/// <summary>
		/// Continues past the first line only in the TR modes. With primary id "T" the mode keeps
		/// its TR form and the voltage-ratio preference is turned off. With "3P" TR becomes VR and
		/// TRVolts becomes VRVolts, and the preference is then saved as voltage ratio.
		/// </summary>
		private void CheckTurnRatio3P()
		{
			if (ShowTRVR == eTRVR.VR || ShowTRVR == eTRVR.VRVolts) return;
			if (AdapterMeasurement.WindingSystems[0].WindingStruct.PrimId == "T")
			{
				if (ShowTRVR == eTRVR.VR) ShowTRVR = eTRVR.TR;
				if (ShowTRVR == eTRVR.VRVolts) ShowTRVR = eTRVR.TRVolts;
				_config.DisplayVoltageRatio = false;
			}
			if (AdapterMeasurement.WindingSystems[0].WindingStruct.PrimId == "3P")
			{
				if (ShowTRVR == eTRVR.TR) ShowTRVR = eTRVR.VR;
				if (ShowTRVR == eTRVR.TRVolts) ShowTRVR = eTRVR.VRVolts;
				_config.DisplayVoltageRatio = (ShowTRVR == eTRVR.VR || ShowTRVR == eTRVR.VRVolts);
			}
		}

        /// <summary>
        /// First syncs the stored 250 V option with the device. Choosing the same voltage does
        /// nothing. While no result exists yet (AllowVoltageChange), the voltage simply changes.
        /// Otherwise the user is asked: Cancel keeps everything, Yes saves first, and both Yes and
        /// No switch the voltage, delete results for the first row's vector group and the new
        /// voltage label, and reload the measurement.
        /// </summary>
        private void voltageChanger_VoltageChanging(VoltageType Voltage)
		{
			if (DC.Device.Mk3Info.OptionValid)
			{
				if (_config.Option250V.Value != DC.Device.Mk3Info.Opt250V)
				{
					_config.Option250V.Value = DC.Device.Mk3Info.Opt250V;
				}
			}
			if (voltageChanger.CurrentVoltage == Voltage) return;
			if (AllowVoltageChange == true)
			{
				// Clear in DC
				voltageChanger.SetVoltage(Voltage);
				CurrentVector.TRUtest = Voltage.Bez;
				return;
			}
			// Clear Results ?
			DialogResult dR = MessageBox2.Show(MainRes.Status_Warning, MainRes.VoltageChanger_ResultClearWarning, MessageBoxButtons.YesNoCancel);
			if (dR == DialogResult.Cancel) return;
			if (dR == DialogResult.Yes)
				Archive.SaveCurrentTransformer(); // Save
			// Clear
			voltageChanger.SetVoltage(Voltage);
			// Clear in AdapterMeasurement
			CurrentVector.TRUtest = Voltage.Bez;
			if (sGPhases.Rows.Count > 0)
				Archive.DeleteResultsVG((sGPhases.Rows[0].Data as TrafoProfilStructure.TRResultsRow).VectorGroupId, Voltage.Bez);
			SelectMeasurement();
		}

		/// <summary>
		/// Applies a newly selected vector. It allows silent voltage changes again, picks the
		/// voltage from existing results (or the vector's stored test voltage when there are none),
		/// rebuilds the voltage list for the 250 V option, and updates relay text, taps and
		/// buttons. Errors are swallowed.
		/// </summary>
		private void cBVector_SelectedValueChanged(object sender, System.EventArgs e)
		{
			try
			{
				AllowVoltageChange = true;
				string BestVoltage = Peldetix.DataAdapter.Transformer.GetResultTRUNomVG(AdapterMeasurement.GetResultsTR(_config.CurrentMeasurement, CurrentVector));
				if (string.IsNullOrEmpty(BestVoltage)) BestVoltage = CurrentVector.TRUtest;
				if (DC.Device.Mk3Info.OptionValid)
				{
					if (_config.Option250V.Value != DC.Device.Mk3Info.Opt250V)
					{
						_config.Option250V.Value = DC.Device.Mk3Info.Opt250V;
					}
				}
				voltageChanger.SetVoltages(CurrentWindingCombi.TypPrim.UdefAuto(_config.Option250V.Value), BestVoltage);
				UpdateRelaisConfig();
				SetTaps();
				RefreshEnable();
			}
			catch { }
		}

		private void SetTaps()
		{
			tapChanger.SetTaps(CurrentVector, btnVectorX.TapSettings);
			tapChanger.Visible = tapChanger.isAnyTapChanger();
		}
		#endregion Measurenent Checks (Limit)
		#endregion Menu 3

		#region Menu 4 Input / Start Modes

		#endregion Menu 4

		#region Menu 5 Input / Start Modes

		#endregion Menu 5

		#region Misc

		/// <summary>
		/// The relay wiring text depends on the selected phase, so it is refreshed on every
		/// selection change.
		/// </summary>
		private void sGPhases_SelectionChanged(object sender, System.EventArgs e)
		{
			try
			{
				UpdateRelaisConfig();
			}
			catch { }
		}
		/// <summary>
		/// Any header click selects the first row. A click on the ratio header switches between
		/// turn and voltage ratio and keeps the volts aspect, so VRVolts becomes TRVolts and VR
		/// becomes TR. Single-phase "T" primaries never switch.
		/// </summary>
		private void sGPhases_HeaderClick(object sender, Resco.Controls.SmartGrid.CellEventArgs e)
		{
			try
			{
				sGPhases.ActiveRowIndex = 0;
			}
			catch { }
			if ((object)e.Cell.Column == cRatioMeas)
			{
				bool WPID1P = (AdapterMeasurement.WindingSystems[0].WindingStruct.PrimId == "T");
				if (WPID1P) return;
				if (ShowTRVR == eTRVR.TRVolts) ShowTRVR = eTRVR.VRVolts;
				else if (ShowTRVR == eTRVR.VRVolts) ShowTRVR = eTRVR.TRVolts;
				else if (ShowTRVR == eTRVR.VR) ShowTRVR = eTRVR.TR;
				else if (ShowTRVR == eTRVR.TR) ShowTRVR = eTRVR.VR;
				UpdateUCalc();
				RefreshSmartGrid();
			}
		}
		#endregion Misc

		/// <summary>
		/// Fills the choice dialog through UpdateUCalc for each mode. Buttons 0 to 3 follow the
		/// eTRVR order TR, VR, TRVolts, VRVolts, so the current mode's integer value selects the
		/// matching button. A "T" primary offers only the turn-ratio buttons, and a "3P" primary
		/// only the voltage-ratio buttons. On OK the chosen button becomes ShowTRVR.
		/// </summary>
		internal void OpenTRVRForm()
		{
			if (SelVRTR == null) SelVRTR = new SelectVRTR();
			bool WPID3P = (AdapterMeasurement.WindingSystems[0].WindingStruct.PrimId == "3P");
			bool WPID1P = (AdapterMeasurement.WindingSystems[0].WindingStruct.PrimId == "T");
			string BezKurz, BezMittel, BezLang, BezWert, BezLangTR, BezLangVR;

			if (WPID1P)
			{
				UpdateUCalc(eTRVR.TR, out BezKurz, out BezMittel, out BezLangTR, out BezWert);
				SelVRTR.SetButton(0, BezWert);
				UpdateUCalc(eTRVR.TRVolts, out BezKurz, out BezMittel, out BezLang, out BezWert);
				SelVRTR.SetButton(2, BezMittel);
				UpdateUCalc(eTRVR.VR, out BezKurz, out BezMittel, out BezLangVR, out BezWert);
				SelVRTR.SetButton(1, null);
				SelVRTR.SetButton(3, null);
				SelVRTR.SetLabels(BezLangTR, "");
				SelVRTR.Value = (int)ShowTRVR;
			}
			else
			{
				UpdateUCalc(eTRVR.TR, out BezKurz, out BezMittel, out BezLangTR, out BezWert);
				SelVRTR.SetButton(0, WPID3P ? null : BezWert);
				UpdateUCalc(eTRVR.TRVolts, out BezKurz, out BezMittel, out BezLang, out BezWert);
				SelVRTR.SetButton(2, WPID3P ? null : BezMittel);
				UpdateUCalc(eTRVR.VR, out BezKurz, out BezMittel, out BezLangVR, out BezWert);
				SelVRTR.SetButton(1, BezWert);
				UpdateUCalc(eTRVR.VRVolts, out BezKurz, out BezMittel, out BezLang, out BezWert);
				SelVRTR.SetButton(3, BezMittel);
				SelVRTR.SetLabels(WPID3P ? "" : BezLangTR, BezLangVR);
				SelVRTR.Value = (int)ShowTRVR;
			}
			if (SelVRTR.ShowDialog() == DialogResult.OK)
			{
				ShowTRVR = (eTRVR)SelVRTR.Value;
			}
		}

		/// <summary>
		/// Saves the chosen family as the voltage-ratio preference that the constructor reads at
		/// the next start.
		/// </summary>
		private void btnTurnVoltageRatio_Click(object sender, System.EventArgs e)
		{
			OpenTRVRForm();
			UpdateUCalc();
			_config.DisplayVoltageRatio = (ShowTRVR == eTRVR.VR || ShowTRVR == eTRVR.VRVolts);
		}

		/// <summary>
		/// With debug messages enabled, the debug window covers the bottom strip from y 191, 49
		/// pixels high. Otherwise any current debug text is shown in a message box.
		/// </summary>
		private void pnlDebug_Click(object sender, System.EventArgs e)
		{
			if (_config.DebugMessages)
			{
				DebugMessages2 dM = DebugMessages2.GetInstance;
				dM.Size = new System.Drawing.Size(320, 49);
				dM.Location = new System.Drawing.Point(0, 191);
				dM.Show();
			}
			else if (string.IsNullOrEmpty(lblDebugMessage.Text) == false)
				MessageBox2.Show(MainRes.Status_Error, lblDebugMessage.Text, MessageBoxButtons.OK);
		}
		private void InitGoMenus()
		{
			// The positions here are the popup indexes that btnGoPhase_Click switches on: 0 is A,
			// 1 is ABC, 2 is B, 3 starts vector group detection, 4 is C, 5 is tap run and 7 is
			// auto-tap.
			GoList1 = new string[] { MainRes_Go + " A", MainRes_Go + " ABC", MainRes_Go + " B", "", MainRes_Go + " C", MainRes_GoTap, "", MainRes_GoTap +" ?" };
			GoList2 = new string[] { MainRes_Go + " A", MainRes_Go + " ABC", MainRes_Go + " B", "", MainRes_Go + " C", "" };
			GoList3 = new string[] { MainRes_Go + " A", "", "", "", "", MainRes_GoTap, "", MainRes_GoTap +" ?"};
			GoList4 = new string[] { MainRes_Go + " A", "", "", "", "", "" };
		}
		private string[] GoList1, GoList2, GoList3, GoList4;
		/// <summary>
		/// Picks the menu by whether taps exist and whether there is more than one limb, shows it,
		/// and starts the chosen mode. A tap run (index 5) first needs the user to confirm the
		/// current tap. Start exceptions are shown to the user, and focus returns to the command
		/// panel.
		/// </summary>
		private void btnGoPhase_Click(object sender, System.EventArgs e)
		{
			try
			{
				bool GoTap = tapChanger.isAnyTapChanger();
				bool Win3 = (CurrentTrafoCombi.Limbs > 1);
				string[] PopupMenuList;
				if (GoTap)
					PopupMenuList = (Win3 ? GoList1 : GoList3);
				else
					PopupMenuList = (Win3 ? GoList2 : GoList4);
				if (CurrentTrafoCombi.Limbs == 2)
				{
					// The lists are shared fields, so they are copied before editing. For two
					// limbs the C entry is blanked and the ABC entry reads "Go AB".
					PopupMenuList = (string[])PopupMenuList.Clone();
					PopupMenuList[4] = string.Empty;
					PopupMenuList[1] = "Go AB";
				}
				using (PopupChanger popupChanger = new PopupChanger(PopupMenuList, -1, 2, new System.Drawing.Size(60, 35)))
				{
					popupChanger.Top = 40;
					popupChanger.ShowDialog();
					if (popupChanger.DialogResult != DialogResult.Cancel)
					{
						switch (popupChanger.CurrentObjectIndex)
						{
							case 0:
								Start(eStart.GoPhase, 'A');
								break;
							case 2:
								Start(eStart.GoPhase, 'B');
								break;
							case 4:
								Start(eStart.GoPhase, 'C');
								break;
							case 1:
								Start(eStart.GoABC, 'A');
								break;
							case 5:
								{
									if (!ShowTapChanger(false)) break;
									Start(eStart.GoTap, CurrentPhase);
								}
								break;
							case 7:
								{
									Start(eStart.GoTapq, CurrentPhase);
								}
								break;
							case 3:
								this.Start(eStart.GoVG, 'A');
								break;
						}
					}
				}
			}
			catch (Exception ex)
			{
				this.ShowStartException(ex);
			}
			if (!this.Focused)
				pnlCmdButtons.Focus();
		}

		/// <summary>
		/// Offers new transformer, load from archive, copy current and new measurement (indexes 0
		/// to 3) and keeps the panels disabled meanwhile. After a copy, or a new transformer
		/// created with info or from a template, ShowMsg opens the transformer view and the data is
		/// marked as saved. The cursor, panels and the bMutex guard are restored at the end.
		/// </summary>
		private void btnNew_Click(object sender, System.EventArgs e)
		{
			if (bMutex == true)
				return;
			bMutex = true;
			pnlCmdButtons.Enabled = pnlCmdBtn2.Enabled = false;
			DialogResult ret;
			bool ShowMsg = false;

			int i = PopUpButtons.ShowForm((Peldetix.Library.CE.Settings.Config)Config.GetInstance, MainRes.MainNew_Title, new string[] { MainRes.MainNew_NewTransformer, MainRes.MainNew_LoadFromArchive, MainRes.MainNew_CopyActTransformer, MainRes.MainNew_NewMeasurement });
			switch (i)
			{
				// Clone Act
				case 2:
					// Cancelling the save prompt aborts the copy.
					if (Archive.AskUserSaveData(false) == DialogResult.Cancel) break;// Save
					Archive.CloneActualTransformer();
					ShowMsg = true;
					RefreshEnable();
					break;
				// From Archive
				case 1:
					if (Archive.AskUserSaveData(false) == DialogResult.Cancel) break; // Save
					Peldetix.DataAdapter.Transformer trafoTRow = null;
					ret = SelectTrafo.GetTransformer(ref trafoTRow);
					if (ret != DialogResult.Cancel)
					{
						// Clear
						sGPhases.DataSource = null;
						Archive.LoadTransformer(trafoTRow);
						// The custom "load as copy" result clones the loaded transformer before it
						// is added to the tree.
						if (ret == ResultLoadAsCopy) Archive.CloneActualTransformer();
						// Add to Tree
						Archive.AddMeasurement(AdapterMeasurement);
						AdapterMeasurement.CheckInProfil();
						AdapterMeasurement.CheckInMeasurements();
						AdapterMeasurement.DataSavedInArchive();
						// Select MeasurementHeaderRow
						SelectMeasurement();
					}
					break;
				// Add Winding
				case 3:
					if (Archive.isUnsafedData())
					{
						DialogResult dR = MessageBox2.Show(MainRes.Status_Warning, Peldetix.Firmware.TR.Res.MainRes.AddTransformer_NewMeasurement, MessageBoxButtons.YesNoCancel);
						if (dR == DialogResult.Cancel)
							break;
						if (dR == DialogResult.Yes)
							Archive.SaveCurrentTransformer(); // Save
					}
					Archive.AddMeasurement(_config.CurrentTransformer);
					SelectMeasurement();
					AdapterMeasurement.DataSavedInArchive();
					UpdateTitle();
					break;
				// New
				case 0:
					{
						Cursor.Current = Cursors.WaitCursor;
						Archive.AskUserSaveData(false);
						AddTransformer AddTrafoForm = AddTransformer.GetInstance;
						ret = AddTrafoForm.NewClearTransformer();
						switch (ret)
						{
							case ResultNewShowInfo:
							case ResultNewFromTemplate:
							case DialogResult.OK:
								// The two custom results also open the transformer view
								// afterwards; a plain OK does not.
								if (ret != DialogResult.OK)
									ShowMsg = true;
								Cursor.Current = Cursors.WaitCursor;
								Archive.CreateTransformator(AddTrafoForm.transformerWindings, (ret == ResultNewFromTemplate));
								Archive.AddMeasurement(AddTrafoForm.Transformer);
								SelectMeasurement();
								AdapterMeasurement.CheckInProfil();
								AdapterMeasurement.DataSavedInArchive();
								// A template-based transformer gets "Template" as its additional
								// serial info.
								if (ret == ResultNewFromTemplate)
									AdapterMeasurement.Profil.AddInfoTrafoSN = "Template";
								break;
							case DialogResult.Cancel: break;
						}
						RefreshEnable();
					} break;
			}
			// ShowMsg
			if (ShowMsg == true)
			{
				this.ShowTransformer();
				AdapterMeasurement.CheckInMeasurements();
				AdapterMeasurement.CheckInProfil();
				AdapterMeasurement.DataSavedInArchive();
			}
			Cursor.Current = Cursors.Default;
			pnlCmdButtons.Focus();
			pnlCmdButtons.Enabled = pnlCmdBtn2.Enabled = true;
			bMutex = false;
		}

		/// <summary>
		/// The flag tells _dc_MeasureEnded not to offer a tap step and is passed to the host. It is
		/// reset when the next measurement starts.
		/// </summary>
		private void btnStop_Click(object sender, System.EventArgs e)
		{
			FlagUserStop = true;
			DC.Stop();
		}

		private bool isLastPhase()
		{
			// True when the active row is the grid's last row; for an empty grid the index must
			// equal -1.
			return (sGPhases != null && sGPhases.ActiveRowIndex == (sGPhases.Rows.Count - 1));
		}

		/// <summary>
		/// Switches the device to continuous mode. Next is offered unless the last phase is already
		/// active.
		/// </summary>
		private void btnCont_Click(object sender, System.EventArgs e)
		{
			btnCont.Visible = false;
			btnNext.Visible = !isLastPhase();
			DC.Continious = true;
			pnlCmdButtons.Focus();
		}

		/// <summary>
		/// Returns to stepping one phase at a time.
		/// </summary>
		private void btnNext_Click(object sender, System.EventArgs e)
		{
			btnNext.Visible = false;
			btnCont.Visible = true;
			DC.Continious = false;
			pnlCmdButtons.Focus();
		}

		private void btnGoABC_Click(object sender, System.EventArgs e)
		{
			try
			{
				// More than one limb runs all phases; a single limb runs phase A only.
				bool Win3 = (CurrentTrafoCombi.Limbs > 1);
				if (Win3)
					Start(eStart.GoABC, 'A');
				else
					Start(eStart.GoPhase, 'A');
				return;
			}
			catch (Exception ex)
			{
				this.ShowStartException(ex);
			}
			return;
		}
		/// <summary>
		/// Both branches start the auto-tap search with phase A. Start then chooses 'F' or 'A' from
		/// the limb count.
		/// </summary>
		private void btnGoABCTap_Click(object sender, System.EventArgs e)
		{
			try
			{
				bool Win3 = (CurrentTrafoCombi.Limbs > 1);
				if (Win3)
					Start(eStart.GoTapq, 'A');
				else
					Start(eStart.GoTapq, 'A');
				return;
			}
			catch (Exception ex)
			{
				this.ShowStartException(ex);
			}
			return;
		}

		/// <summary>
		/// Checks license and device state before showing the tap prompt, so the user is not asked
		/// to confirm a tap when Start would refuse anyway.
		/// </summary>
		private void btnGoTap_Click(object sender, System.EventArgs e)
		{
			sGPhases.ActiveRowIndex = 0;
			try
			{
				if (_Licensed == false)
					throw Ex_Start_NotLicensed;
				if (DC.State != Status.eMajorState.Ready)
					throw Ex_Start_NotReady;
				if (ShowTapChanger(false))
				{
					// Go
					Start(eStart.GoTap, CurrentPhase);
				}
				return;
			}
			catch (Exception ex)
			{
				this.ShowStartException(ex);
			}
			return;
		}
		/// <summary>
		/// The not-ready case shows the emergency text when the minor state is EmergencyPositive
		/// and the device state text otherwise. Other exceptions show their own message.
		/// </summary>
		private void ShowStartException(Exception ex)
		{
			if (ex == Ex_Start_NotReady)
			{
				if (DC.cActState.Minor == Status.eMinorState.EmergencyPositive)
				{
					MessageBox2.Show(MainRes.Status_Error, MainRes.Main_EmergencyPressed, MessageBoxButtons.OK);
				}
				else
				{
					MessageBox2.Show(MainRes.Status_Error, DC.cActState.ToString(), MessageBoxButtons.OK);
				}
			}
			else
			{
				MessageBox2.Show(MainRes.Status_Error, ex.Message, MessageBoxButtons.OK);
			}
		}

		/// <summary>
		/// The header date is briefly set to now for the printout and then put back, so printing
		/// does not change the stored measurement date. An empty or missing result set prints
		/// nothing.
		/// </summary>
		private void btnPrint_Click(object sender, System.EventArgs e)
		{
			// Variables
			Firmware.Drivers.Prt.UniversalPrinter Printer = Firmware.Drivers.Prt.UniversalPrinter.GetInstance;
			TRResultsRow[] results = (TRResultsRow[])sGPhases.DataSource;
			if (results == null || results.Length == 0) return;
			DateTime tmpTime = results[0].TRHeaderRow.Date;			
			results[0].TRHeaderRow.Date = DateTime.Now;
			Printer.PrintResults(_config.CurrentTransformer, results);
			results[0].TRHeaderRow.Date = tmpTime;
		}

		/// <summary>
		/// Saves, refreshes the title and reports the new data for the current profile and first
		/// trafo check.
		/// </summary>
		private void btnSave_Click(object sender, System.EventArgs e)
		{
			Archive.SaveCurrentTransformer();
			UpdateTitle();
			FlagNewData.NewResult(AdapterMeasurement.Profil.Guid, AdapterMeasurement.TrafoChecks[0].TrafoCheckId);
		}
		#endregion Command Handlers

		#region Device Attached Notifications

		internal delegate int ShowCursorInvoker(bool show);
		/// <summary>
		/// Acts only when config hides the cursor. It passes the attach state to ShowCursor
		/// synchronously on the UI thread.
		/// </summary>
		private void HIDAttached(bool attached)
		{
			if (_config.CursorVisible.Value == false)
			{
				ShowCursorInvoker d = new ShowCursorInvoker(Peldetix.Library.CE.WinCE.ShowCursor);
				Invoke(d, new object[] { attached });
			}
		}

		/// <summary>
		/// On attach it waits until the USB key path exists. The loop runs at most 10000 times with
		/// a 1 ms sleep each, so it gives up after at least about 10 seconds and continues with the
		/// key handling anyway.
		/// </summary>
		private void DevNotificator_DiskAttached(bool attached)
		{
			if (attached == true)
			{
				int i = 0;
				bool isAttached = !attached;
				do
				{
					Thread.Sleep(1);
					Application.DoEvents();
					isAttached = System.IO.Directory.Exists(_baseBoard.PathUSBKey);
					i++;
				}
				while (isAttached != attached && i < 10000);
			}
			DiskAttached(attached);
		}
		internal delegate void DiskAttachedInvoker(bool attached);
		/// <summary>
		/// When a key appears outside a measurement, the firmware file with the highest version
		/// above the running assembly version is chosen. Its update is posted with BeginInvoke. The
		/// key's transformers are then loaded on attach, or cleared on detach.
		/// </summary>
		private void DiskAttached(bool attached)
		{
			if (attached == true && DC.State != Status.eMajorState.Running)
			{
				//AutoUpdate
				Version ver = Assembly.GetExecutingAssembly().GetName().Version;
				System.Collections.ArrayList files = new System.Collections.ArrayList();
				FirmwareFile firmwarefile = null;
				cFirmwareUpdate cfU = new cFirmwareUpdate();
				cfU.FindFiles(files, false);
				foreach (FirmwareFile file in files)
					if (file.Version > ver)
					{
						firmwarefile = file;
						ver = file.Version;
					}
				if (firmwarefile != null) BeginInvoke(new AutoUpdateInvoker(cfU.DoAutoUpdate), firmwarefile);

			}

			SelectTrafo.AsyncKeyAttached(attached);
			if (attached == true)
			{
				Zeitmessung Z = new Zeitmessung();
                DataAdapterKey.GetInstance.LoadTransformers();
                Z.Capture();
            }
            else
			{
				DataAdapterKey.GetInstance.ClearTransformers();
				SelectTrafo.AsyncKeyAttached(attached);
			}
		}
		private void _DevNotificator_StorageCardAttached(bool attached)
		{
			AsyncStorageCardAttached(attached);
		}
		private void AsyncStorageCardAttached(bool attached)
		{
		}

		#endregion Device Attached Notifications

		/// <summary>
		/// Refreshes the header label from the selected phase, vector and standard.
		/// </summary>
		private void UpdateRelaisConfig()
		{
			lblRelaisConf.Text = CurrentRelaisConfig;
		}

		#region Application Events

		/// <summary>
		/// Stops the timer, drops the config and device references, makes the task bar visible
		/// again, shuts the board down and closes the form. Nothing that reads DC or _config may
		/// run after this.
		/// </summary>
		private void ShutdownFirmware()
		{
			tmrControlException.Enabled = false;
			_config = null;
			DC = null;
			Application.DoEvents();
			Peldetix.Library.CE.WinCE.SetTaskBarVisibility(true);
			ActualBoard.GetBoard.ShutDown();
			Close();
		}

		#endregion Application Events

		#region Colors, Fonts, Labels

		private void tmrItest_Tick(object sender, System.EventArgs e)
		{
			// Example: at 24 the next value 28 exceeds the maximum, so the bar restarts at 4.
			int NextValue = pBItest.Value + progressBarSetpValue;
			if (NextValue > pBItest.Maximum) NextValue = progressBarStartValue;
			pBItest.Value = NextValue;
		}

		/// <summary>
		/// Applies background, panel and header colors from config. It does so only when the
		/// configured background differs from the form's current one.
		/// </summary>
		private void SetColors()
		{
			if (_config.ColorBackground.Value != BackColor)
			{
				BackColor = btnVectorX.BackColor =
									btnTurnVoltageRatio.BackColor = clkTime.BackColor = _config.ColorBackground.Value;
				sGPhases.BackgroundColor = tapChanger.BackColor = voltageChanger.BackColor = pnlCmdBtn2.BackColor =
					pnlDebug.BackColor = _config.ColorPanel.Value;
				pnlHeaderSgPhases.BackColor = lblRelaisConf.BackColor = sGPhases.HeaderBackColor = _config.ColorHeader.Value;
				sGPhases.HeaderForeColor = _config.ColorHeaderText.Value;
			}
		}

		#endregion Colors, Fonts, Labels

		/// <summary>
		/// A shutdown requested in Setup takes priority and ends the method. Otherwise the firmware
		/// license is checked, and the no-license text is removed from the debug label only when it
		/// is the text shown there.
		/// </summary>
		internal void RefreshSettings()
		{
			if (Setup.ShutdownInitiated)
			{
				ShutdownFirmware();
				return;
			}
			// Expired ?
			_Licensed = RentTime.GetInstance.IsValidLicense(RentTime.RentTimeOption.Firmware);
			if (_Licensed)
			{
				if (lblDebugMessage.Text == MainRes.Main_NoValidLicense)
					lblDebugMessage.Text = string.Empty;
			}
			else
				lblDebugMessage.Text = MainRes.Main_NoValidLicense;
			SetColors();
			RefreshEnable();
		}
		internal void RefreshEnable()
		{
			// Uses the device's current state; the overload below lets the state-change handler
			// pass the event's state instead.
			RefreshEnable(DC.State);
		}
		/// <summary>
		/// Running shows the progress bar, Stop and Cont or Next, and hides the archive, info and
		/// new buttons. Ready enables vector, tap and voltage selection. Setup is offered in Ready
		/// or Pause. The Go, Save and ratio buttons need a selected result, the Go buttons are
		/// enabled only with a license, and Print also needs at least one measured ratio.
		/// </summary>
		internal void RefreshEnable(Status.eMajorState State)
		{
			bool EnDisable = (State == Status.eMajorState.Running);
			bool Pause = (State == Status.eMajorState.Pause);
			bool Ready = (State == Status.eMajorState.Ready);
			bool Result = (CurrentResult != null);

			bool GoTap = false;
			try
			{
				GoTap = tapChanger.isAnyTapChanger();
				bool Win3 = (CurrentTrafoCombi.Limbs > 1);
			}
			catch { }
			tmrItest.Enabled = EnDisable;
			pBItest.Visible = EnDisable;

			tapChanger.Enabled = Ready;
			btnVectorX.Enabled = Ready;
			voltageChanger.Enabled = (Result && Ready);
			sGPhases.Enabled = (Result && Ready);
			if (EnDisable)
			{
				sGPhases.SelectionBackColor = Color.DarkBlue;
				sGPhases.SelectionForeColor = Color.White;
			}
			else
			{
				sGPhases.SelectionBackColor = Color.White;
				sGPhases.SelectionForeColor = Color.Black;
			}

			btnTurnVoltageRatio.Visible = Result;

			btnGoPhase.Visible = (Result && !EnDisable);
			btnGoPhase.Enabled = _Licensed;
			btnGoABC.Visible = (Result && !EnDisable);
			btnGoABC.Enabled = _Licensed;
			// The Go button's text follows the limb count: two limbs give AB, three give ABC, and
			// any other count gives A.
			switch (CurrentWindingCombi.Limbs)
			{
				case 2:
					btnGoABC.Text = MainRes_Go + " AB"; break;
				case 3:
					btnGoABC.Text = MainRes_Go + " ABC";
					break;
				default:
					btnGoABC.Text = MainRes_Go + " A"; break;
			}
			btnGoABCTap.Text = MainRes_GoTap + " ?";

			btnGoABCTap.Visible = (Result && !EnDisable && GoTap);
			btnPrint.Visible = Result && !EnDisable && CurrentResultsMeasuredOne;
			btnSave.Visible = Result && !EnDisable;

			if (EnDisable)
			{
				btnNext.Visible = DC.Continious;
				btnCont.Visible = !btnNext.Visible;
			}
			else
				btnCont.Visible = btnNext.Visible = false;
			btnStop.Visible = EnDisable;

			btnSetup.Visible = (Ready || Pause);
			btnTransformer.Visible = !EnDisable;
			btnInOut.Visible = !EnDisable;
			btnNew.Visible = !EnDisable;
			lblTrafoName.Visible = !EnDisable;
			clkTime.Visible = !EnDisable;
			pnlCmdButtons.Focus();
		}
		/// <summary>
		/// Fills every computed column for measured rows. Headers, non-result rows, detached rows
		/// and rows with a zero ratio keep their default text. The ratio column shows either the
		/// measured turn ratio or that ratio converted to a voltage ratio for the current
		/// combination. The deviation and pass columns compare the calculated turn ratio for the
		/// row's phase with the measured one. Any exception leaves the cell unchanged.
		/// </summary>
		private void sGPhases_CustomizeCell(object sender, Resco.Controls.SmartGrid.CustomizeCellEventArgs e)
		{
			try
			{
				if (e.Cell.Header) return;
				TRResultsRow tRRes = e.Cell.Row.Data as TRResultsRow;
				if (tRRes == null) return;
				if (tRRes.RowState == DataRowState.Detached) return;
				if (tRRes.RatioMeasValue == 0) return;
				if ((object)e.Cell.Column == cItest)
				{
					if (tRRes.Voltage != VoltageType.Voltage_Ext)
						e.Cell.Text = DC.Device.TRDevice.FormatCurrent(tRRes.CurrentValue);
					else
						e.Cell.Text = "";
				}
				else if ((object)e.Cell.Column == cRatioMeas)
				{
					if (ShowTRVR == eTRVR.VR || ShowTRVR == eTRVR.VRVolts)
						e.Cell.Text = DC.Device.TRDevice.FormatVoltageRatio(ProfilTypes.CalcVR(tRRes.RatioMeasValue, CurrentTrafoCombi), voltageChanger.CurrentVoltage);
					else
						e.Cell.Text = DC.Device.TRDevice.FormatTurnRatio(tRRes.RatioMeasValue, voltageChanger.CurrentVoltage);
				}
				else if ((object)e.Cell.Column == cPassFail || (object)e.Cell.Column == cDev)
				{
					// Abweichung 
					float TRcalc = ProfilTypes.CalcTR(CurrentTrafoCombi, CurrentTapPrim.Unom, CurrentTapSec.Unom, CurrentVector.Kennzahl.i, tRRes.Phase);
					float dev = Peldetix.DataAdapter.Transformer.CalcDev(TRcalc, tRRes.RatioMeasValue);
					if ((object)e.Cell.Column == cDev)
					{
						if (float.IsNaN(dev) == false)
						{
							string S = DC.Device.TRDevice.FormatDeviation(dev);
							e.Cell.Text = S;
						}
					}
					else
					{
						// Check
						bool Passed = Peldetix.DataAdapter.Transformer.CalcPassed(dev, tRRes.VectorGroupsRow.ProfilesRow.MaxRatioDev);
						// When no deviation can be calculated, the three phase ratios are checked
						// against each other. A phase whose letter appears in the returned text
						// gets image 0; any other phase gets no image.
						if (float.IsNaN(dev)) // Missing value
						{
							string FlagTo = string.Empty;
							try
							{
								TrafoProfilStructure.TRResultsRow[] res = (TrafoProfilStructure.TRResultsRow[])sGPhases.DataSource;
								if (res.Length > 1)
								{
									FlagTo = DC.Device.TRDevice.CheckPhasesABC(res[0].RatioMeasValue, res[1].RatioMeasValue, res[2].RatioMeasValue, res[0].VectorGroupsRow.ProfilesRow.MaxRatioDev, res[0].Voltage);
								}
							}
							catch { }
							if (FlagTo != null && FlagTo.Contains(tRRes.Phase.ToString()))
							{
								e.Cell.Image = iLChecked.Images[0];
							}
							else
								e.Cell.Image = null;
						}
						else e.Cell.Image = iLChecked.Images[Convert.ToInt16(Passed)];
					}
				}
				else if ((object)e.Cell.Column == cAngle)
				{
					e.Cell.Text = DC.Device.TRDevice.FormatAngle(tRRes.AngleValue);
				}
			}
			catch (Exception)
			{
			}
		}
		private void RefreshSmartGrid()
		{
			sGPhases.Refresh();
		}
		private void pnlHeaderSgPhases_GotFocus(object sender, System.EventArgs e)
		{
		}

		#region Transformer Create

		/// <summary>
		/// This flag is set when a vector is selected and cleared when the first result arrives. It
		/// decides whether a voltage change needs confirmation.
		/// </summary>
		private bool AllowVoltageChange;
		/// <summary>Zeitmanagement</summary>
		private Zeitmessung timer;

		private delegate void delvoidvoid();

		#endregion Transformer Create
		#region Progress
		#endregion Progress

		#region Auto Update
		/// <summary>
		/// DiskAttached uses this delegate to post the firmware update through BeginInvoke.
		/// </summary>
		internal delegate void AutoUpdateInvoker(FirmwareFile FwFile);
		#endregion Auto Update


		/// <summary>
		/// Set only by a GoTapq start; _dc_GotResult clears it after its single tap search.
		/// </summary>
		private bool FlagGoABCAutoTap;

		/// <summary>
		/// The declaration order is relied on: the constructor casts 2 and 3 into this enum, and
		/// OpenTRVRForm uses the values as button indexes.
		/// </summary>
		private enum eTRVR
		{
			TR,
			VR,
			TRVolts,
			VRVolts
		}
	}
}
