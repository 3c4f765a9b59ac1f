/*
 * Runs the device settings dialog as one shared form instance. The static Show overloads pick a
 * tab, enable or lock controls by whether the device allows changes right now, and show the form
 * modally. Most control handlers write straight into the shared Config object. The _Initialize
 * flag lets RefreshControls load stored values into controls without those handlers writing them
 * back or causing side effects. OK validates and saves, Cancel reloads the stored settings, and
 * Load Defaults resets, saves and refreshes everything. Range buttons reach their config array
 * slots through Combi objects kept in each button's Tag, and the temperature page derives
 * visibility and enabling from per-control mask strings matched against the selected TempMode.
 */
namespace Peldetix.Firmware.WR50
{
	using System;
	using System.Collections.Generic;
	using System.Windows.Forms;
	using System.Drawing;


	using Forms = Peldetix.Library.CE.Forms;
	using Math = Peldetix.Library.CE.Mathematics;
	using Drawing = Peldetix.Library.CE.Drawing;
    using Peldetix.Firmware.WR50.ResWR;
    using Peldetix.Library.CE.SerialPort.WR;
    using Peldetix.DataAdapter.Format;
    using Peldetix.Firmware.WR.Profil.DataAdapters;
    using Peldetix.Firmware.WR.Drivers.Prt;
    using System.Drawing.Printing;
    using Peldetix.Firmware.WR50.RLength;
    using Peldetix.Firmware.WR50.DevControl;

    

	/// <summary>
	/// The constructor is private, so callers get the form through GetInstance or the static Show
	/// overloads, which always work on the instance stored in _this.
	/// </summary>
	public class Setup:Peldetix.Library.CE.Forms.ExtendedForm
	{
        /// <summary>
        /// Binds one range button to one slot of a float array setting. Because it stores itself in
        /// the button's Tag, btnSys_Click can find the slot from the sender alone, with no lookup
        /// by button name.
        /// </summary>
        class Combi
        {

            public Button btn;
            public Peldetix.Library.CE.Settings.CfgFloatArr Cfg;
            public int Idx;

            public Combi(Button btn, Peldetix.Library.CE.Settings.CfgFloatArr cfg, int N)
            {
                this.btn = btn;
                this.Cfg = cfg;
                this.Idx = N;
                this.btn.Tag = this;
            }

            /// <summary>
            /// Reads and writes Cfg.Value[Idx] on every access instead of keeping its own number,
            /// so a slot changed by another dialog shows up on the next read.
            /// </summary>
            public float Value
            {
                get { return Cfg.Value[Idx]; }
                set { Cfg.Value[Idx] = value; }
            }
        }

        private Config _cfg = Config.GetInstance;
        private RLenCorr _rlc;
        /// <summary>
        /// Set when the dialog ends with Abort from the service-mode dialog and exposed through
        /// ShutdownInitiated. It is static, so it outlives a disposed form instance.
        /// </summary>
        private static bool _sShutdownInitiated = false;
		/// <summary>
		/// Tab index restored when Show is called with ShowMode.None. tabSetup_SelectedIndexChanged
		/// updates it, and it is static so it survives the form being recreated.
		/// </summary>
		private static int _sLastActiveTab = 0;
        private SerialPortWRMUXProvider MuxProv;

		/// <summary>
		/// The non-negative members are used directly as tab indices in Show and
		/// ValidateTextBoxRange, so they must follow the tab order in InitializeComponent: General
		/// 0, Config 1 (ChannelCaptions), Mode 2, Range 3, TemperatureCorrection 4. The negative
		/// members are not tabs: None reopens the last tab and MuxSetup opens only the multiplexer
		/// dialog.
		/// </summary>
		public enum ShowMode
		{
			None					= -1,
			General					= 0,
			ChannelCaptions			= 1,
			Range					= 3,
			Mode					= 2,
			TemperatureCorrection	= 4,
			MuxSetup                = -2
		}

        private Peldetix.Firmware.WR50.Measurement.SetWRMuxABC3 SetMUX123;

        /// <summary>
        /// While true, the change handlers return at once, so filling controls from the config
        /// neither writes back nor triggers actions such as the auto-close in SetRange.
        /// </summary>
        private Boolean _Initialize = false;

        private DeviceControl _dc = null;

        /// <summary>
        /// Eight system range buttons bound to SysCurrent slots 0 to 7 and three user buttons bound
        /// to UserCurrent slots 0 to 2. Highlighting, labelling and locking all iterate this array.
        /// </summary>
        Combi[] CurrentButtons;

        /// <summary>
        /// The single shared instance. It is replaced only when it is null or disposed.
        /// </summary>
        private static Setup _this;

        private static object mutex = new Object();

        /// <summary>
        /// Builds a new form only when there is none or the old one is disposed. It then fills the
        /// controls from the config and labels and highlights the range buttons. The constructor
        /// has set _dc by the time RefreshControls needs it.
        /// </summary>
        public static Setup GetInstance()
        {
            if (_this == null || _this.IsDisposed)
            {
                lock (mutex)
                {
                    _this = new Setup();
                    _this.RefreshControls();
                    _this.RefreshUserCurrentButtons();
                }
            }

            return _this;
        }

        /// <summary>
        /// True once _this has been assigned. The field is not cleared on dispose, so it stays true
        /// after that. During the very first construction it is still false, because _this is
        /// assigned only after the constructor returns.
        /// </summary>
        public static Boolean isInitialized
        {
            get { return _this != null; }
        }

        /// <summary>
        /// Guid of the profile last passed to ctrChSetAll. The value -1 forces RefreshTrafo to
        /// rebind on its next call, because it cannot equal a real profile Guid read here.
        /// </summary>
        Int32 LastTrafoGuid = -1;

        /// <summary>
        /// InitializeComponent must run first: the Combi objects below capture the designer buttons
        /// and write their Tag, and every subscription below needs the controls to exist.
        /// </summary>
        private Setup()
        {
            this._cfg = Config.GetInstance;
            InitializeComponent();
            SetLanguageResources();

            this.CurrentButtons = new Combi[] {
                new Combi(btnSys1, this._cfg.SysCurrent, 0),
                new Combi(btnSys2, this._cfg.SysCurrent, 1),
                new Combi(btnSys3, this._cfg.SysCurrent, 2),
                new Combi(btnSys4, this._cfg.SysCurrent, 3),
                new Combi(btnSys5, this._cfg.SysCurrent, 4),
                new Combi(btnSys6, this._cfg.SysCurrent, 5),
                new Combi(btnSys7, this._cfg.SysCurrent, 6),
                new Combi(btnSys8, this._cfg.SysCurrent, 7),
                new Combi(btnUserB1, this._cfg.UserCurrent, 0),
                new Combi(btnUserB2, this._cfg.UserCurrent, 1),
                new Combi(btnUserB3, this._cfg.UserCurrent, 2)
            };

            // cmbModeIntervalTime_SelectedIndexChanged parses the selected text with
            // Convert.ToInt32, so every entry here must be a plain integer string.
            this.cmbModeIntervalTime.Items.Add("1");
            this.cmbModeIntervalTime.Items.Add("2");
            this.cmbModeIntervalTime.Items.Add("3");
            this.cmbModeIntervalTime.Items.Add("4");
            this.cmbModeIntervalTime.Items.Add("5");
            this.cmbModeIntervalTime.Items.Add("10");
            this.cmbModeIntervalTime.Items.Add("15");
            this.cmbModeIntervalTime.Items.Add("20");
            this.cmbModeIntervalTime.Items.Add("30");
            this.cmbModeIntervalTime.Items.Add("60");
            this.cmbModeIntervalTime.Items.Add("90");
            this.cmbModeIntervalTime.Items.Add("120");
            this.cmbModeIntervalTime.Items.Add("180");
            this.cmbModeIntervalTime.Items.Add("240");
            this.cmbModeIntervalTime.Items.Add("300");
            this.cmbModeIntervalTime.Items.Add("360");
            this.cmbModeIntervalTime.Items.Add("600");
            this.cmbModeIntervalTime.Items.Add("900");

            this._rlc = RLenCorr.GetInstance();

            // The multiplexer provider is taken from the printer port. The as-cast yields null if
            // that port uses another provider type.
            this.MuxProv = Printer.GetInstance._portPrinter._provider as SerialPortWRMUXProvider;


            this.SetMUX123 = Peldetix.Firmware.WR50.Measurement.SetWRMuxABC3.GetInstance();
            // SetMUX123 and Main._this are long-lived singletons, so their events keep reaching
            // handlers on this form instance. A channel change in the mux dialog updates Rx
            // visibility in the main window.
            this.SetMUX123.OnNewSettings += new Peldetix.Firmware.WR50.Controls.dlgNewSettings(SetMUX123_OnNewSettings);


            // Status changes from the main window enable or disable the mux settings object
            // through the safe flag.
            Main._this.OnStatusChange += new Main.delStatusChange(_this_OnStatusChange);

			// InitializeForm sets _dc, which RefreshControls and DisableControls need later.
			this.InitializeForm();

            // Applies the default "none" chain mode to the channel control. On first construction
            // this returns immediately, because isInitialized is still false.
            MuxProv_OnWrMuxChainChangeEvent(SerialPortWRMUXProvider.eWRMUXMode.none, null);

            this.ctrChSetAll.WSChanged += new EventHandler(ctrChSetAll_WSChanged);
            this.ctrChSetAll.CaptionChanged += new Measurement.CtrChSetAll.delCaptionChanged(ctrChSetAll_CaptionChanged);
            this.ctrChSetAll.DisableParentControl(this.pnlCmd);
            this._cfg.WRMuxLabels1.OnChange += new Peldetix.Library.CE.Settings.delOnChange(WRMuxLabels_OnChange);
            this._cfg.WRMuxLabels2.OnChange += new Peldetix.Library.CE.Settings.delOnChange(WRMuxLabels_OnChange);
            this._cfg.WRMuxLabels3.OnChange += new Peldetix.Library.CE.Settings.delOnChange(WRMuxLabels_OnChange);

            // Each cold-resistance setting reformats its box whenever it changes. The FireOnChange
            // calls then fill the three boxes once with the current values.
            var fmt = new FormatWR(false);
            this._cfg.HRTRCold1.OnChange += (cfg) => { this.textBox2Num1.Text = fmt.FormatR_FullRange(this._cfg.HRTRCold1.Value).Trim(); };
            this._cfg.HRTRCold2.OnChange += (cfg) => { this.textBox2Num2.Text = fmt.FormatR_FullRange(this._cfg.HRTRCold2.Value).Trim(); };
            this._cfg.HRTRCold3.OnChange += (cfg) => { this.textBox2Num3.Text = fmt.FormatR_FullRange(this._cfg.HRTRCold3.Value).Trim(); };
            this._cfg.HRTRCold1.FireOnChange();
            this._cfg.HRTRCold2.FireOnChange();
            this._cfg.HRTRCold3.FireOnChange();
            // Clicking a box parses its current text with Parse_Prefix and stores the result in
            // the matching cold-resistance setting.
            this.textBox2Num1.Click += new System.EventHandler((object s, EventArgs e) => { _cfg.HRTRCold1.Value = FormatWR.Parse_Prefix(this.textBox2Num1.Text); });
            this.textBox2Num2.Click += new System.EventHandler((object s, EventArgs e) => { _cfg.HRTRCold2.Value = FormatWR.Parse_Prefix(this.textBox2Num2.Text); });
            this.textBox2Num3.Click += new System.EventHandler((object s, EventArgs e) => { _cfg.HRTRCold3.Value = FormatWR.Parse_Prefix(this.textBox2Num3.Text); });


            this.txtModeIntervalCount.DisableControl = this.txtCoefficient.DisableControl = this.txtReference.DisableControl = this.txtTempExt.DisableControl = this.pnlCmd;
            this.UpdateTempMode();

            // The test button appears only when it is not disabled in the config and the device
            // reports a valid FCI version. Its Enabled state then follows ProfilesOn, applied
            // right away by FireOnChange.
            this.btnFCID.Visible = !this._cfg.WRFCIDDisable.Value && DeviceControl._this._Result.FCI.Version.Valid;
            this._cfg.ProfilesOn.OnChange += c => { this.btnFCID.Enabled = this._cfg.ProfilesOn.Value; };
            this._cfg.ProfilesOn.FireOnChange();
            // Replaces the designer text.
            this.btnFCID.Text = "TC Test";
            this.btnFCID.Click += (object o, EventArgs e)=>{
                using(var frm=new Peldetix.Firmware.WR50.FCID.FCIDMain())
                    frm.ShowDialog();
            };

            this.GotFocus += (object o, EventArgs e) => { }; // workaround da sonnst die Mux1-3 die Formatierung nach Tasten verlieren
        }

        /// <summary>
        /// Maps the combo index to TempMode by position: 0 None, 1 Corr, 2 Show. This matches both
        /// the three items added in InitializeComponent and the enum order. Changing the index
        /// through the setter can raise cbxTempMode_SelectedIndexChanged, which writes the two
        /// flags back.
        /// </summary>
        TempMode GetTempMode
        {
            get { return (TempMode)this.cbxTempMode.SelectedIndex; }
            set { this.cbxTempMode.SelectedIndex = (int)value; }
        }

         /// <summary>
         /// Correction takes priority: if both TempCorrEnabled and TempShowTempEnabled are true,
         /// the combo shows Corr.
         /// </summary>
         void UpdateTempMode()
        {
            if (this._cfg.TempCorrEnabled.Value)
                this.GetTempMode = TempMode.Corr;
            else
                if (this._cfg.TempShowTempEnabled.Value)
                    this.GetTempMode = TempMode.Show;
                else
                    this.GetTempMode = TempMode.None;
        }
        

        private void WRMuxLabels_OnChange(Peldetix.Library.CE.Settings.Cfg cfg)
        {
            this.ctrChSetAll.UpdateLabels(cfg);
        }

        /// <summary>
        /// When a control is assigned twice, the later assignment wins. So chkProfile ends with
        /// MB_chkUserProfile and chkFixIntervalTime with MB_chkFixInterval from MainRes2.
        /// </summary>
        void SetLanguageResources()
        {
            this.btnAbout.Text = MainRes.Setup_btnAbout;
            this.btnASDefault.Text = MainRes.Setup_btnASDefault;
            this.btnCancel.Text = MainRes.Setup_btnCancel;
            this.btnClockSettings.Text = MainRes.Setup_btnClockSettings;
            this.btnFirmwareUpdate.Text = MainRes.Setup_btnFirmwareUpdate;
            this.btnLanguage.Text = MainRes.Setup_btnLanguage;
            this.btnLicenseCode.Text = MainRes.Setup_btnLicenseCode;
            this.btnLoadDefaults.Text = MainRes.Setup_btnLoadDefaults;
            this.btnModeCont.Text = MainRes.Setup_btnModeCont;
            this.btnModeInterval.Text = MainRes.Setup_btnModeInterval;
            this.btnModeSingle.Text = MainRes.Setup_btnModeSingle;
            this.btnOK.Text = MainRes.Setup_btnOK;
            this.btnPrinter.Text = MainRes.Setup_btnPrinter;
            this.btnServiceMode.Text = MainRes.Setup_btnServiceMode;
            this.btnSetupLenCorr.Text = MainRes.Setup_btnSetupLenCorr;
            this.btnUserSetting.Text = MainRes.Setup_btnUserSetting;
            this.chkAutoPrintResults.Text = MainRes.Setup_chkAutoPrintResults;
            this.chkAutoSafe.Text = MainRes.Setup_chkAutoSafe;
            this.chkAutoStopAct.Text = MainRes.Setup_chkAutoStopAct;
            this.chkFixIntervalTime.Text = MainRes.Setup_chkFixIntervalTime;
            this.chkMouseCursor.Text = MainRes.Setup_chkMouseCursor;
            this.chkRangeAutoClose.Text = MainRes.Setup_chkRangeAutoClose;
            this.chkRLC_RLCActive.Text = MainRes.Setup_chkRLC_RLCActive;
            this.chkTExt.Text = MainRes.Setup_chkTExt;
            this.lblAutoStop.Text = MainRes.Setup_lblAutoStop;
            this.lblChannels.Text = MainRes.Setup_lblChannels;
            this.lblCoefficient.Text = MainRes.Setup_lblCoefficient;
            this.lblModeIntervalCount.Text = MainRes.Setup_lblModeIntervalCount;
            this.lblModeIntervalTime.Text = MainRes.Setup_lblModeIntervalTime;
            this.lblReference.Text = MainRes.Setup_lblReference;
            this.optUserDefined.Text = MainRes.Setup_optUserDefined;
            this.tpgConfig.Text = MainRes.Setup_tpgConfig;
            this.tpgGeneral.Text = MainRes.Setup_tpgGeneral;
            this.tpgMode.Text = MainRes.Setup_tpgMode;
            this.tpgRange.Text = MainRes.Setup_tpgRange;
            this.tpgTempCorrection.Text = MainRes.Setup_tpgTempCorrection;
            this.btnColor.Text = MainRes.MB_btnColor;
            this.btnAbout.Text = MainRes.Setup_btnAbout;

            //ResWR2
            this.chkProfile.Text = MainRes2.Setup_ckb_ProfileOn;
            this.btnSetLabels.Text = MainRes2.MB_btnSetTermName;
            this.chkProfile.Text = MainRes2.MB_chkUserProfile;
            this.chkFixIntervalTime.Text = MainRes2.MB_chkFixInterval;
        }

        /// <summary>
        /// Relays ctrChSetAll.WSChanged to outside listeners with the original sender.
        /// </summary>
        public event EventHandler WSChanged;

        /// <summary>
        /// Public and shaped like the provider's delOnWrMuxChainChange delegate, so it can serve as
        /// that event's handler. Calls from another thread are re-sent to the UI thread through
        /// Invoke. The preset flag is true only for Internal3. The labels and mux string are
        /// rebuilt after it is set.
        /// </summary>
        public void MuxProv_OnWrMuxChainChangeEvent(SerialPortWRMUXProvider.eWRMUXMode WRMuxChainMode, String WRMuxChain)
        {
            if (!isInitialized)
                return;

            if (InvokeRequired)
            {
                this.Invoke(new SerialPortWRMUXProvider.delOnWrMuxChainChange(MuxProv_OnWrMuxChainChangeEvent), new Object[] { WRMuxChainMode, WRMuxChain });
                return;
            }

            this.ctrChSetAll.WRMuxPreset = WRMuxChainMode == SerialPortWRMUXProvider.eWRMUXMode.Internal3;
            this.ctrChSetAll.UpdateMuxLabels();
            this.ctrChSetAll.RefreshMuxString();
        }

        private void ctrChSetAll_WSChanged(object sender, EventArgs e)
        {
            if (this.WSChanged != null)
                this.WSChanged(sender, e);
        }

        /// <summary>
        /// Passes caption edits from the channel control on to the mux settings object for that
        /// channel.
        /// </summary>
        private void ctrChSetAll_CaptionChanged(int Ch, String Phase, String ProfilString)
        {
            this.SetMUX123.UpdateCaption(Ch, Phase, ProfilString);
        }


        /// <summary>
        /// After the mux dialog stores new settings for a channel, the main window refreshes Rx
        /// visibility for that channel only.
        /// </summary>
        private void SetMUX123_OnNewSettings(int Ch, String Bez, String RC, String ProfilString)
        {
            Main.GetInstance().UpdateRxVisibility(Ch);
        }

        void _this_OnStatusChange(Commands.PCU.eFunctionStatus status, bool safe)
        {
            this.SetMUX123.Enabled = safe;
        }

		[Obsolete("sollte nicht verwendet werden",true)]
		public new static bool Show()
		{
			return Setup.Show(ShowMode.None);
		}

		/// <summary>
		/// Shows the current Setup dialog page associated with a given Show-Menu Item
		/// </summary>
		/// <param name="ctr">Menu Item with tag property set to associated ShowMode</param>
		/// <returns>true on OK</returns>
        public static bool Show(Control ctr)
        {
            ShowMode showMode = (ShowMode)ctr.Tag;
            return Setup.Show(showMode);
        }

        /// <summary>
		/// Shows the current Setup dialog with the given ShowMode.
		/// </summary>
		/// <returns>true on OK</returns>
        public static bool Show(ShowMode showMode)
		{
			GetInstance();
            _this.RefreshTrafo();
            if (_this._dc == null) _this._dc = DeviceControl.GetInstance();

			switch (showMode)
			{
				case ShowMode.MuxSetup:
                    _this.SetMUX123.ShowDialog(-1);
                    Config.GetInstance.Save();
					return true;

				case ShowMode.General:
				case ShowMode.ChannelCaptions:
				case ShowMode.Mode:
				case ShowMode.Range:
				case ShowMode.TemperatureCorrection:
					_this.tabSetup.SelectedIndex = (int)showMode;
					break;

				case ShowMode.None:
					if (_sLastActiveTab < 0) _sLastActiveTab = 0;
					_this.tabSetup.SelectedIndex = _sLastActiveTab;
					break;
			}
			
			_this.DialogResult = DialogResult.None;

			// The first flag gates most settings. The second, taken from the ATOS subsystem
			// status, additionally gates the channel control in DisableControls.
			_this.DisableControls(_this._dc.isSafeWR4Change(), _this._dc.GetStatus(DeviceControl.eWRSystem.ATOS).isSave());

            if (Peldetix.Firmware.WR50.Config.GetInstance.AutoPrintAllow)
                _this.chkAutoPrintResults.Visible = true;
            else
                _this.chkAutoPrintResults.Visible = false;

			_this.ShowDialog();

			if (_this.DialogResult == DialogResult.Abort)
			{
				_sShutdownInitiated = true;
				return true;
			}

			return (_this.DialogResult == DialogResult.OK);
		}

		public static bool ShutdownInitiated { get { return _sShutdownInitiated; } }

		/// <summary>
		/// Validate may switch tabs and focus a bad field. On failure the dialog stays open and
		/// nothing is saved.
		/// </summary>
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			if (!Validate())	// information validation here
				return;
			_cfg.Save();
			DialogResult = DialogResult.OK;
			Close();
		}

		/// <summary>
		/// The handlers have already written edits into _cfg, so reloading the stored config is
		/// what discards them. The controls are then refilled from the reloaded values. The
		/// designer hides this button, and InitializeForm also gives it DialogResult.Cancel.
		/// </summary>
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			_cfg.Load();
			RefreshControls();

            RefreshUserCurrentButtons();

            DialogResult = DialogResult.Cancel;
			Close();
		}

		/// <summary>
		/// Order matters. The reset values are saved first, then every change handler fires so
		/// subscribers such as the cold-resistance boxes see them. WRMeasConfig1 is then reset to
		/// its own default, and controls and range highlight are refreshed. Setting LastTrafoGuid
		/// to -1 makes RefreshTrafo rebind the channel control. Without profiles, the captions fall
		/// back to R1 to R3. Display rotation is applied from the reset value before the dialog
		/// closes with OK.
		/// </summary>
		private void btnLoadDefaults_Click(object sender, System.EventArgs e)
		{
			this._cfg.ResetValues();
			this._cfg.Save();
			_cfg.FireAllOnChange();
            this._cfg.WRMeasConfig1.SetDefault();

			RefreshControls();

            this.RefreshUserCurrentButtons();

            this.RefreshFocus(this._cfg.MeasurementRange.Value);

            this.LastTrafoGuid = -1;
            this.RefreshTrafo();

            this._cfg.WRMuxLabels1.FireOnChange();
            this._cfg.WRMuxLabels2.FireOnChange();
            this._cfg.WRMuxLabels3.FireOnChange();
            Main.GetInstance().UpdateRxVisibility();

            if(!this._cfg.ProfilesOn.Value)
                this.ctrChSetAll.UpdateCaptionTxbWithConfig(new String[] { "R1", "R2", "R3" });

            Peldetix.Library.CE.WinCE.SetDisplayRotation(this._cfg.RotateDisplay.Value ? Peldetix.Library.CE.WinCE.DisplayOrientation.Angle180 : Peldetix.Library.CE.WinCE.DisplayOrientation.Angle0);

			DialogResult = DialogResult.OK;
			Close();
		}

		/// <summary>
		/// The terminal-names button belongs to the Config tab (index 1) only. The index is
		/// remembered for the next Show with ShowMode.None.
		/// </summary>
		private void tabSetup_SelectedIndexChanged(object sender, System.EventArgs e)
		{
            this.btnSetLabels.Visible = this.tabSetup.SelectedIndex == 1;
			_sLastActiveTab=this.tabSetup.SelectedIndex;
		}
	
		/// <summary>
		/// The stored flag is what SetRange reads, through the checkbox, to decide whether picking
		/// a range closes the dialog.
		/// </summary>
		private void chkRangeAutoClose_CheckStateChanged(object sender, System.EventArgs e)
		{
			if(_Initialize)
				return;
			_cfg.RangeAutoCloseSetup.Value=chkRangeAutoClose.Checked;
		}

		/// <summary>
		/// Cursor visibility changes at once, not only when OK is pressed.
		/// </summary>
		private void chkMouseCursor_CheckStateChanged(object sender, System.EventArgs e)
		{
			if(_Initialize)
				return;
			Peldetix.Library.CE.WinCE.ShowCursor(chkMouseCursor.Checked);
			_cfg.CursorVisible.Value=chkMouseCursor.Checked;
		}

		public void RefreshMuxes()
		{
            SetMUX123.RefreshCleanState();
        }

		/// <summary>
		/// Uses the measurement adapter when profiles are on and the profile-less adapter
		/// otherwise. The channel control is rebound, and every control refreshed, only when that
		/// adapter's profile Guid differs from LastTrafoGuid. For example, after LastTrafoGuid is
		/// set to -1, any real profile triggers a rebind.
		/// </summary>
		public void RefreshTrafo()
		{
			Peldetix.DataAdapter.Transformer trcurr = null;
			if (_cfg.ProfilesOn.Value)
				trcurr = DataAdapterMeasurement.GetInstance as Peldetix.DataAdapter.Transformer;
			else
				trcurr = DataAdapterProfileLess.GetInstance as Peldetix.DataAdapter.Transformer;

			if (this.LastTrafoGuid != trcurr.Profil.Guid)
			{
				_this.ctrChSetAll.SetTrafo(trcurr);
				this.LastTrafoGuid = trcurr.Profil.Guid;
				this.RefreshControls();
			}

			Cursor.Current=Cursors.Default;
		}
		/// <summary>
		/// Only Abort closes this dialog. Show then turns that result into the shutdown flag. OK
		/// and Cancel from the service dialog leave Setup open.
		/// </summary>
		private void btnServiceMode_Click(object sender, System.EventArgs e)
		{
			switch(ServiceCode.ShowDialog())
			{
                case System.Windows.Forms.DialogResult.Cancel:
                case System.Windows.Forms.DialogResult.OK:
					break;

				case System.Windows.Forms.DialogResult.Abort:
					DialogResult = DialogResult.Abort;
					Close();
					break;
			}
		}

		/// <summary>
		/// WinCE.Suspend is called after the license dialog closes, whatever its result.
		/// </summary>
		private void btnLicenseCode_Click(object sender, System.EventArgs e)
		{
            LicenseManager lm = new LicenseManager();
            lm.ShowDialog();
			Peldetix.Library.CE.WinCE.Suspend();
		}

		private void btnFirmwareUpdate_Click(object sender, System.EventArgs e)
		{
			FirmwareUpdate fu=new FirmwareUpdate();
			fu.Run();
		}

		/// <summary>
		/// In simulation the type name gets a "SIM-" prefix, so a type string T is shown as "SIM-T"
		/// next to the assembly version and serial number.
		/// </summary>
		private void btnAbout_Click(object sender, System.EventArgs e)
		{
            String typeString = _cfg.TypeNameChannels;
            if (_cfg.SimulationActive)
                typeString = "SIM-" + typeString;

            String strAbout = String.Format(MainRes.Setup_AboutText, this.GetCurrentVersion(), DeviceControl.SerialNumber, typeString);
            MessageBox.Show(strAbout, MainRes.Setup_AboutTitle);

        }

        /// <summary>
        /// The config is saved only when the language dialog returns OK, and only then is the
        /// Setup_LanguageChangeReset message shown.
        /// </summary>
        private void btnLanguage_Click(object sender, EventArgs e)
        {
            using (Peldetix.Library.CE.Settings.LanguageSetup ls = new Peldetix.Library.CE.Settings.LanguageSetup(this._cfg))
            {

                if (ls.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    _cfg.Save();

                    MessageBox.Show(MainRes.Setup_LanguageChangeReset);
                }
            }
        }

        /// <summary>
        /// OK pushes the new time into RentTime through UpdateRealTimeClock. Abort shows an error
        /// message. Cancel does nothing.
        /// </summary>
        private void btnClockSettings_Click(object sender, EventArgs e)
		{
            using (Forms.ClockSetting2 cs = new Forms.ClockSetting2())
            {
                switch (cs.ShowDialog())
                {
                    case System.Windows.Forms.DialogResult.OK:
                        RentTime rt = RentTime.GetInstance();
                        rt.UpdateRealTimeClock();

                        break;

                    case System.Windows.Forms.DialogResult.Abort:
                        MessageBox.Show(MainRes.Setup_ClockSettingError, MainRes.Setup_ClockSettingErrorTitle);
                        break;

                    case System.Windows.Forms.DialogResult.Cancel:
                        break;
                }
            }
		}

		/// <summary>
		/// Copper uses the fixed value 234.5, the same number shown on the radio label. The text
		/// box is disabled because the value no longer comes from it. The two flags let
		/// RefreshControls restore this choice.
		/// </summary>
		private void optCu_CheckedChanged(object sender, System.EventArgs e)
		{
			if(_Initialize)
				return;
			_cfg.TempCorrCoefficient.Value=234.5f;
			_cfg.TempCorrCuSelected.Value=true;
			_cfg.TempCorrAlSelected.Value=false;
			txtCoefficient.Enabled=false;
		}

		/// <summary>
		/// Aluminium uses the fixed value 225, with the same flag and text-box handling as the
		/// copper option.
		/// </summary>
		private void optAl_CheckedChanged(object sender, System.EventArgs e)
		{
			if(_Initialize)
				return;
			_cfg.TempCorrCoefficient.Value=225.0f;
			_cfg.TempCorrCuSelected.Value=false;
			_cfg.TempCorrAlSelected.Value=true;
			txtCoefficient.Enabled=false;
		}

		/// <summary>
		/// The coefficient comes from the text box. If the text does not parse, 0 is stored, which
		/// Validate later rejects because it is below 180.
		/// </summary>
		private void optUserDefined_CheckedChanged(object sender, System.EventArgs e)
		{
			if(_Initialize)
				return;
			try
			{
				_cfg.TempCorrCoefficient.Value=Convert.ToSingle(txtCoefficient.Text);
			}
			catch
			{
				_cfg.TempCorrCoefficient.Value=0.0f;
			}
			_cfg.TempCorrCuSelected.Value=false;
			_cfg.TempCorrAlSelected.Value=false;
			txtCoefficient.Enabled=true;
		}

		/// <summary>
		/// Typing in the box selects the user-defined option, whose handler also parses the text.
		/// If parsing fails here, 180 is stored, the lowest value Validate accepts. RefreshControls
		/// sets _Initialize around filling this box so that loading a value does not switch to
		/// user-defined.
		/// </summary>
		private void txtCoefficient_TextChanged(object sender, System.EventArgs e)
		{
			if(_Initialize)
				return;
			optUserDefined.Checked=true;
			try
			{
				_cfg.TempCorrCoefficient.Value=Convert.ToSingle(txtCoefficient.Text);
			}
			catch
			{
				_cfg.TempCorrCoefficient.Value=180.0f;
			}
		}

		/// <summary>
		/// The warning appears only when the parsed value differs from the stored one.
		/// RefreshControls writes the stored value back without _Initialize, so equal values
		/// produce no warning. Unparsable text stores 0.
		/// </summary>
		private void txtReference_TextChanged(object sender, System.EventArgs e)
		{
			if(_Initialize)
				return;
			try
			{
                float newvalue=Convert.ToSingle(txtReference.Text);
                if (newvalue != _cfg.TempCorrReference.Value)
                {
                    _cfg.TempCorrReference.Value = newvalue;
                    Forms.MessageBox1.Show(MainRes.Setup_TrefChangeWarning);
                }
			}
			catch
			{
				_cfg.TempCorrReference.Value=0.0f;
			}
		}

		/// <summary>
		/// Each channel checkbox is copied straight into its TempCorrChannel setting. Validate
		/// requires at least one of them, or the external channel, in Corr mode.
		/// </summary>
		private void chkT1_CheckStateChanged(object sender, System.EventArgs e)
		{
			if(_Initialize)
				return;
			_cfg.TempCorrChannelT1.Value=chkT1.Checked;
		}

		private void chkT2_CheckStateChanged(object sender, System.EventArgs e)
		{
			if(_Initialize)
				return;
			_cfg.TempCorrChannelT2.Value=chkT2.Checked;
		}

		private void chkT3_CheckStateChanged(object sender, System.EventArgs e)
		{
			if(_Initialize)
				return;
			_cfg.TempCorrChannelT3.Value=chkT3.Checked;
		}

		/// <summary>
		/// Enabling the external channel with an empty box fills in "25". That text change runs
		/// txtTempExt_TextChanged, which stores 25.
		/// </summary>
		private void chkTExt_CheckStateChanged(object sender, System.EventArgs e)
		{
			if(_Initialize)
				return;
			_cfg.TempCorrChannelTExt.Value=chkTExt.Checked;
			if(chkTExt.Checked && txtTempExt.Text == "")
				this.txtTempExt.Text = "25";
		}

		/// <summary>
		/// Empty text stores NaN, meaning no external temperature. RefreshControls shows NaN as an
		/// empty box, and Validate then skips the range check unless correction with the external
		/// channel is on. Unparsable text stores 0.
		/// </summary>
		private void txtTempExt_TextChanged(object sender, System.EventArgs e)
		{
			if(_Initialize)
				return;
			try
			{
                if (this.txtTempExt.Text == "")
                    _cfg.TempCorrTExtTemperature.Value = float.NaN;
                else
                    _cfg.TempCorrTExtTemperature.Value = Convert.ToSingle(txtTempExt.Text);
			}
			catch 
			{
				_cfg.TempCorrTExtTemperature.Value=0.0f;
			}
		}

		/// <summary>
		/// This handler has no _Initialize guard. Switching the setting makes RefreshTrafo pick the
		/// other adapter, and setting LastTrafoGuid to -1 forces the channel control to rebind even
		/// if the Guid happens to match.
		/// </summary>
		private void cbxProfile_CheckStateChanged(object sender, System.EventArgs e)
		{
		    _cfg.ProfilesOn.Value=chkProfile.Checked;
		    this.LastTrafoGuid = -1;
		    this.RefreshTrafo();
		}

		#region Mode
		/// <summary>
		/// Every range button shares this handler. The Tag holds the Combi set in the constructor,
		/// and the range comes from its config slot, not from the button text.
		/// </summary>
		private void btnSys_Click(object sender, System.EventArgs e)
		{
            Combi cmb = (sender as Button).Tag as Combi;
            SetRange(cmb.Value);
		}

		/// <summary>
		/// The mode is stored as one letter, "C", "I" or "S". SetMode, RefreshControls,
		/// SetModeAutoStopEnabled and DisableControls compare against the same letters.
		/// </summary>
		private void btnModeCont_Click(object sender, System.EventArgs e)
		{
			SetMode("C");
		}

		private void btnModeInterval_Click(object sender, System.EventArgs e)
		{
		
			SetMode("I");
		}

		private void btnModeSingle_Click(object sender, System.EventArgs e)
		{
			SetMode("S");
		}

		/// <summary>
		/// The selected text is stored as an integer, so items must be plain numbers.
		/// </summary>
		private void cmbModeIntervalTime_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(_Initialize)
				return;
			_cfg.MeasurementModeIntervalTime.Value=Convert.ToInt32(cmbModeIntervalTime.Text);
		}

		/// <summary>
		/// The text is parsed as a double and truncated, so "12.7" stores 12. Above
		/// MAXMEASUREMENTCOUNT the user is told, and the box is rewritten with the limit, which
		/// re-enters this handler with a valid value. Empty or unparsable text stores 0.
		/// </summary>
		private void txtModeIntervalCount_TextChanged(object sender, System.EventArgs e)
		{
			if(_Initialize)
				return;
			try
			{
				Int32 count=(Int32)(Convert.ToDouble(txtModeIntervalCount.Text));
				if(count>Config.MAXMEASUREMENTCOUNT)
				{
					MessageBox.Show(string.Format("Max Count = {0} !",Config.MAXMEASUREMENTCOUNT));
					count=Config.MAXMEASUREMENTCOUNT;
					txtModeIntervalCount.Text=count.ToString();
				}
				_cfg.MeasurementModeIntervalCount.Value=count;
			}
			catch
			{
				_cfg.MeasurementModeIntervalCount.Value=0;
			}
		}

		/// <summary>
		/// AutoPrintResults is a plain property on the config, not a setting with a Value.
		/// </summary>
		private void chkAutoPrintResults_CheckStateChanged(object sender, System.EventArgs e)
		{
			if(_Initialize)
				return;
			_cfg.AutoPrintResults=chkAutoPrintResults.Checked;
		}

		private void chkAutoSafe_CheckStateChanged(object sender, EventArgs e)
		{
			if (_Initialize)
				return;
			
            _cfg.AutoSafeUSB.Value = this.chkAutoSafe.Checked;
		}
		private void chkFixIntervalTime_CheckStateChanged(object sender, EventArgs e)
		{
			if(_Initialize)
				return;
            
            _cfg.FixInterValTime.Value = this.chkFixIntervalTime.Checked;
		}

        #region AutoStop

        #region Static Rates & Timings

        /// <summary>
        /// Auto-stop selections are stored in one integer: the value modulo 16 indexes
        /// fAutoStopRelD and the value divided by 16 indexes fAutoStopTimes. For example, 0x11 (17)
        /// selects 0.001 and 10.
        /// </summary>
        static readonly Int32[] fAutoStopTimes = new Int32[] { 5, 10, 15, 30, 60 };
        static readonly Single[] fAutoStopRelD = new Single[] { 0.002f, 0.001f, 0.0005f, 0.0002f };

        #endregion 


        /// <summary>
        /// Rebuilds both lists and selects entries decoded from SelASt, clamped to the last item.
        /// For example, 71 gives 71 % 16 = 7, which becomes index 3, and 71 / 16 = 4, which is 60
        /// s. When an index changes, cmbAutoStop_SelectedIndexChanged re-encodes both combos, so a
        /// clamped selection is stored as the clamped value.
        /// </summary>
        public void FillAutoStopBox(Int32 SelASt)
        {
            this.cmbAutoStopR.Items.Clear();
            foreach (Single f in fAutoStopRelD)
            {
                Single s = f;
                this.cmbAutoStopR.Items.Add(" " + s.ToString("P"));
            }
            this.cmbAutoStopT.Items.Clear();
            foreach (int value in fAutoStopTimes)
            {
                cmbAutoStopT.Items.Add(value.ToString() + " s");
            }


            this.cmbAutoStopR.SelectedIndex = System.Math.Min(this.cmbAutoStopR.Items.Count - 1, SelASt % 16);
            this.cmbAutoStopT.SelectedIndex = System.Math.Min(this.cmbAutoStopT.Items.Count - 1, SelASt / 16);
        }

        /// <summary>
        /// Decodes SelAutoStop the same way as FillAutoStopBox, but clamps with LimitNumber to 0
        /// through the last index. The limit is d = Rel * 0.0125 / Itest. For example, 0x11 with
        /// Itest 10 gives Rel 0.001, d 1.25e-6 and t 10 s. Itest 0 uses the fixed 0.0000005 instead
        /// of dividing by zero. With a null ast, nothing is set.
        /// </summary>
        public static void SetAutoStop(AutoStop ast, Int32 SelAutoStop, Single Itest)
        {
            Single d;
            Single Rel;

            Int32 nd = Math.Misc.LimitNumber(SelAutoStop % 16, 0, fAutoStopRelD.Length - 1);


            Rel = fAutoStopRelD[nd];

            if (Itest == 0)
                d = 0.0000005f;
            else if (System.Math.Abs(Itest) == 0.01f)
                d = Rel * 0.0125f / Itest;
            else
                d = Rel * 0.0125f / Itest;

            Int32 nt = Math.Misc.LimitNumber(SelAutoStop/16, 0, fAutoStopTimes.Length - 1);
            Int32 t = fAutoStopTimes[nt];

            if (ast != null)
                ast.SetLimits(t, d, Rel);
        }

        /// <summary>
        /// Inverse of the decoding above: R index + T index * 16. For example, R index 2 and T
        /// index 3 store 50. Both combos share this handler.
        /// </summary>
        private void cmbAutoStop_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            this._cfg.AStSelValue.Value = this.cmbAutoStopR.SelectedIndex + this.cmbAutoStopT.SelectedIndex * 16;
        }

        /// <summary>
        /// The checkbox gates the auto-stop combos outside single mode, so their enabling is
        /// recomputed from the new state and the current safety check.
        /// </summary>
        private void chkAutoStopAct_CheckStateChanged(object sender, System.EventArgs e)
        {
            this._cfg.AStSelActive.Value = chkAutoStopAct.Checked;
            SetModeAutoStopEnabled(this._dc.isSafeWR4Change());
        }

        /// <summary>
        /// 0x11 selects relative index 1 (0.001) and time index 1 (10 s). Refilling the boxes shows
        /// the new selection.
        /// </summary>
        private void btnASDefault_Click(object sender, System.EventArgs e)
        {
            this._cfg.AStSelValue.Value = 0x11;
            FillAutoStopBox(_cfg.AStSelValue.Value);
        }

        #endregion AutoStop


		#endregion

		/// <summary>
		/// Initializes Components of this dialog
		/// </summary>
		private void InitializeForm()
		{
			base.WrapControl(this.tabSetup);

			txtModeIntervalCount.Title="Interval Count";
			txtCoefficient.Title="Temp Coefficent";
			txtReference.Title="Reference Temp";
			txtTempExt.Title="External Temp";

			_dc = DeviceControl.GetInstance();
		    _Initialize = true;

			btnCancel.DialogResult=DialogResult.Cancel;
            RefreshFocus(_cfg.MeasurementRange.Value);

			_Initialize = false;

		}

        /// <summary>
        /// Loads every control from the config. Only txtCoefficient is filled under _Initialize.
        /// The other handlers run and write back the same values. SetRange is passed false so
        /// loading never auto-closes. It still runs the device range check and, for a stored range
        /// above 10 A with the warning enabled, shows the current warning. If T3 is not allowed,
        /// its setting is forced to false here.
        /// </summary>
        public void RefreshControls()
        {
            chkMouseCursor.Checked = _cfg.CursorVisible.Value;
            Boolean isSafeWR = _dc.isSafeWR4Change();

            SetMode(_cfg.MeasurementMode.Value);
            SetModeIntervalEnabled((_cfg.MeasurementMode.Value == "I") && isSafeWR);
            cmbModeIntervalTime.Text = _cfg.MeasurementModeIntervalTime.ToString();
            txtModeIntervalCount.Text = _cfg.MeasurementModeIntervalCount.ToString();
			
			chkAutoPrintResults.Checked=_cfg.AutoPrintResults;
			chkAutoSafe.Checked = _cfg.AutoSafeUSB.Value;
			chkFixIntervalTime.Checked = _cfg.FixInterValTime.Value;
            
            SetRange(_cfg.MeasurementRange.Value, false);

			chkRangeAutoClose.Checked=_cfg.RangeAutoCloseSetup.Value;

			this.UpdateTempMode();

			SetTempCorrectionEnabled(isSafeWR);

			_Initialize=true;
			txtCoefficient.Text=_cfg.TempCorrCoefficient.ToString();
			_Initialize=false;

			txtReference.Text = _cfg.TempCorrReference.Value.ToString();
			txtTempExt.Text = Single.IsNaN(_cfg.TempCorrTExtTemperature.Value) ? "" : _cfg.TempCorrTExtTemperature.ToString();

			if (_cfg.TempCorrCuSelected.Value)
				optCu.Checked=true;
			else
				if (_cfg.TempCorrAlSelected.Value)
					optAl.Checked=true;
				else
					optUserDefined.Checked=true;

			chkT1.Checked=_cfg.TempCorrChannelT1.Value;
			chkT2.Checked=_cfg.TempCorrChannelT2.Value;
			chkT3.Visible = _cfg.TempCorrChannelT3Allow;
			if (!_cfg.TempCorrChannelT3Allow)
				_cfg.TempCorrChannelT3.Value = false;
			chkT3.Checked = _cfg.TempCorrChannelT3.Value;
			chkTExt.Checked=_cfg.TempCorrChannelTExt.Value;


			FillAutoStopBox(_cfg.AStSelValue.Value);

			chkAutoStopAct.Checked = _cfg.AStSelActive.Value;
			SetModeAutoStopEnabled(isSafeWR);

            this.RefreshRLengthCorrection();

            this.chkProfile.Checked = _cfg.ProfilesOn.Value;
        }

        /// <summary>
        /// The mask table is built on the first call only, so the channel-count checks inside it
        /// use the channel count at that moment. In each entry, the first string is the visibility
        /// mask and the second the enable mask. For example, txtCoefficient with "NCS","CS" is
        /// visible in every mode but enabled only in Corr and Show. An empty visibility mask hides
        /// a control in all modes. chkT3 visibility is reapplied last, because the "C" mask would
        /// otherwise show it even when T3 is not allowed.
        /// </summary>
        private void SetTempCorrectionEnabled(Boolean bEnabled)
        {
            TempMode mode = this.GetTempMode;

            if (this.TCControls == null)
            {
                this.TCControls = new CtrVisEn();
                this.TCControls.Add(this.lblCoefficient, "NCS", "CS");
                this.TCControls.Add(this.optCu, "NCS", "CS");
                this.TCControls.Add(this.optAl, "NCS", "CS");
                this.TCControls.Add(this.optUserDefined, "NCS", "CS");
                this.TCControls.Add(this.txtCoefficient, "NCS", "CS");
                this.TCControls.Add(this.lblCoefficientC, "   ", "   ");
                this.TCControls.Add(this.lblReference, "NCS", "CS");
                this.TCControls.Add(this.txtReference, "NCS", "CS");
                this.TCControls.Add(this.lblReferenceC, "NCS", "CS");
                this.TCControls.Add(this.lblChannels, "C", "C");
                this.TCControls.Add(this.chkT1, "C", "C");
                this.TCControls.Add(this.chkT2, "C", "C");
                this.TCControls.Add(this.chkT3, "C", "C");
                this.TCControls.Add(this.chkTExt, "C", "C");
                this.TCControls.Add(this.lblR1ref, "S", "S");
                this.TCControls.Add(this.lblR2ref, "S", "S");
                this.TCControls.Add(this.lblR3ref, "S", "S");
                this.TCControls.Add(this.textBox2Num1, "S", "S");
                this.TCControls.Add(this.textBox2Num2, "S", "S");
                this.TCControls.Add(this.textBox2Num3, "S", "S");
                this.TCControls.Add(this.txtTempExt, "NCS", "NCS");
                this.TCControls.Add(this.lblDegC, "NCS", "NCS");
                this.TCControls.Add(this.lblTempExt, "S", "S");

                if (this._cfg.UChannels.Num < 2)
                {
                    this.TCControls[this.textBox2Num2].vis = "";
                    this.TCControls[this.lblR2ref].vis = "";
                }
                if (this._cfg.UChannels.Num < 3)
                {
                    this.TCControls[this.textBox2Num3].vis = "";
                    this.TCControls[this.lblR3ref].vis = "";
                }
            }

            this.TCControls.ExecVisibilty(mode);
            this.TCControls.ExecEnable(mode, this.optUserDefined.Checked);
            this.chkT3.Visible = this._cfg.TempCorrChannelT3Allow;
        }

         /// <summary>
         /// Holds a visibility mask and an enable mask. The single-string constructor expects
         /// "vis;en" and throws IndexOutOfRangeException when the string has no ';'.
         /// </summary>
         class s2
        {
            public String vis;
            public String en;

            public s2(String vis, String en)
            {
                this.vis = vis;
                this.en = en;
            }

            public s2(String visen)
            {
                String[] parts = visen.Split(';');
                this.vis = parts[0];
                this.en = parts[1];
            }
        }

        /// <summary>
        /// Keyed by control, so adding the same control twice throws, as Dictionary.Add does for
        /// duplicate keys.
        /// </summary>
        class CtrVisEn : Dictionary<Control, s2>
        {
            public void Add(Control c, String VisEn)
            {
                this.Add(c, new s2(VisEn));
            }
            public void Add(Control c, String Vis,String En)
            {
                this.Add(c, new s2(Vis, En));
            }
            public void ExecVisibilty(TempMode mode)
            {
                foreach (KeyValuePair<Control, s2> ctr in this)
                    ctr.Key.Visible = Active(ctr.Value.vis, mode, false);
            }
            public void ExecEnable(TempMode mode, Boolean F1)
            {
                foreach (KeyValuePair<Control, s2> ctr in this)
                    ctr.Key.Enabled = Active(ctr.Value.en, mode, F1);
            }
            /// <summary>
            /// A mask is active when it contains the first letter of the mode name: 'N', 'C' or
            /// 'S'. For example, Corr with mask "CS" is true, and Corr with "S" is false. An 'F' in
            /// the mask also requires F1 to be true. An empty or blank mask is never active.
            /// </summary>
            private Boolean Active(String mask, TempMode mode, Boolean F1)
            {
                Boolean b = mask.IndexOf(mode.ToString()[0]) >= 0;
                if (mask.IndexOf('F') >= 0)
                    b = b & F1;
                return b;
            }
        }


        private CtrVisEn TCControls = null;
        /// <summary>
        /// The order must match the cbxTempMode items, because GetTempMode casts the selected index
        /// directly.
        /// </summary>
        enum TempMode {None,Corr,Show};

        /// <summary>
        /// Formats a range for display, using thresholds by device type. For example, 0.01 gives
        /// "0.01 A" on WR50_2 and "0.010 A" on WR50_12 or WR100, while WR14 gives 0.1 as "0.100 A"
        /// from the absolute value, so the sign is dropped. Every other case shows one decimal
        /// below 4.5, so 2.5 gives "2.5 A", and none above, so 20 gives "20 A".
        /// </summary>
        public static String FormatCurrentRange(Single f)
        {
            Single c = System.Math.Abs(f);
            switch (Config.GetInstance.Type)
            {
                case Config.WRTypes.WR50_2:
                    if (c < 0.095f)
                        return f.ToString("0.00 A");
                    break;
                case Config.WRTypes.WR14:
                    if (c < 0.25f)
                        return c.ToString("0.000 A");
                    else
                        return c.ToString("0.0 A");
                case Config.WRTypes.WR50_12:
                case Config.WRTypes.WR100:
                    if (c < 0.095f)
                        return f.ToString("0.000 A");
                    break;
            }

            if (c < 1)
                return f.ToString("0.0 A");
            if (c < 4.5f)
                return f.ToString("0.0 A");
            return f.ToString("0 A");
        }

        /// <summary>
        /// On WR50_2, a value below 1 shows two decimals (0.5 gives "0.50 A"). From 1 up to 4.5 it
        /// is marked "(!)" (3 gives "3 A(!)"). Below 60 it is a whole number (25 gives "25 A"). At
        /// 60 or more the switch breaks out and the button keeps its previous text. WR14 switches
        /// from three decimals to one at 0.25. All other types use FormatCurrentRange.
        /// </summary>
        private void _RefreshUserCurrentBut(Single f, Button btn)
        {
            switch (_cfg.Type)
            {
                case Config.WRTypes.WR50_2:
                    if (f < 1)
                    {
                        btn.Text = f.ToString("0.00 A");
                        return;
                    }
                    if (f < 4.5f )
                    {
                        btn.Text = f.ToString("0 A(!)");
                        return;
                    }
                    if (f < 60)
                    {
                        btn.Text = f.ToString("0 A");
                        return;
                    }
                    break;
                case Config.WRTypes.WR14:
                    if (f < 0.25)
                    {
                        btn.Text = f.ToString("0.000 A");
                        return;
                    }
                    btn.Text = f.ToString("0.0 A");
                    return;
                case Config.WRTypes.WR50_12:
                case Config.WRTypes.WR100:
                default:
                    btn.Text = FormatCurrentRange(f);
                    break;
            }
        }

        /// <summary>
        /// Relabels every range button from its config slot, then highlights the one matching the
        /// stored range.
        /// </summary>
        public void RefreshUserCurrentButtons()
        {
            foreach (Combi cmb in this.CurrentButtons)
                this._RefreshUserCurrentBut(cmb.Value, cmb.btn);
            this.RefreshFocus(_cfg.MeasurementRange.Value);
        }

        /// <summary>
        /// Highlighting uses exact float equality. It matches when the range was taken from a
        /// button's own slot value, but a range that equals no slot exactly leaves every button
        /// unhighlighted.
        /// </summary>
        private void RefreshFocus(float fRange)
        {
            Color cFocus = System.Drawing.Color.Yellow;

            foreach (Combi cmb in this.CurrentButtons)
                cmb.btn.BackColor = fRange == cmb.Value ? cFocus : this.BackColor;
        }

        private void SetRange(Single fRange)
        {
            SetRange(fRange, true);
        }

        /// <summary>
        /// Runs in this order: relabel buttons; if the device is On or charging and the range
        /// differs, ask for confirmation in local mode (Remote 0), where refusing returns before
        /// anything is stored; set the device range; warn above 10 A if enabled; store and
        /// highlight the range; then save and close with OK when auto-close is checked, allowed by
        /// the caller and not initializing.
        /// </summary>
        private void SetRange(Single fRange, Boolean AutoCloseEnable)
		{
            Color cFocus = System.Drawing.Color.Yellow;

            RefreshUserCurrentButtons();

			switch (DeviceControl.GetInstance().Status)
			{
				case DeviceControl.eDeviceStatus.Charge:
				case DeviceControl.eDeviceStatus.On:
					if(_dc.Range != fRange)
					{
						if (Main._this.Remote==0 ? (Forms.MessageBox2.Show(MainRes2.Setup_IChange_Title,MainRes2.Setup_IChange,MessageBoxButtons.OKCancel) != DialogResult.OK):false)
							return;
						_dc.Range = fRange;
					}
					break;
			}

			if(_cfg.WarningCurrentAbove10A.Value && fRange>10.0f)
			{
				Peldetix.Firmware.WR50.Settings.SetupCurrentWarn scw=new Settings.SetupCurrentWarn();
				scw.Text = MainRes.Setup_WarningCurrentTitle;
				scw.TextBox.Text = MainRes.Setup_WarningCurrent10A;
				scw.ShowDialog();
			}

            _cfg.MeasurementRange.Value = fRange;

            RefreshFocus(fRange);

            if (!_Initialize && chkRangeAutoClose.Checked && AutoCloseEnable)
            {
                _cfg.Save();
                DialogResult = DialogResult.OK;
                Close();
            }
		}

		/// <summary>
		/// Clears all three mode highlights, then highlights the one matching the letter. Interval
		/// fields are enabled only for "I" and only when a change is safe. An unknown letter leaves
		/// no button highlighted but is still stored.
		/// </summary>
		public void SetMode(string strMode)
		{
            Color cFocus = System.Drawing.Color.Yellow;
			Boolean isSafeWR=_dc.isSafeWR4Change();


			this.btnModeSingle.BackColor  = this.BackColor;
			this.btnModeCont.BackColor    = this.BackColor;
			this.btnModeInterval.BackColor= this.BackColor;

			if(strMode=="S")
			{
				btnModeSingle.BackColor=cFocus;
				SetModeIntervalEnabled(false);
			}
			if(strMode=="C")
			{
				btnModeCont.BackColor=cFocus;
				SetModeIntervalEnabled(false);
			}
			if(strMode=="I")
			{
				btnModeInterval.BackColor=cFocus;
				SetModeIntervalEnabled(isSafeWR);
			}

			_cfg.MeasurementMode.Value = strMode;

			SetModeAutoStopEnabled(isSafeWR);
		}

		private void SetModeIntervalEnabled(Boolean bEnabled)
		{
			this.lblModeIntervalCount.Enabled = bEnabled;
			this.lblModeIntervalTime.Enabled = bEnabled;
			this.cmbModeIntervalTime.Enabled = bEnabled;
			this.txtModeIntervalCount.Enabled = bEnabled;
            this.chkFixIntervalTime.Enabled = bEnabled;
		}

		/// <summary>
		/// In single mode the activation checkbox is hidden and the label takes its place, so the
		/// combos depend only on Safe. In the other modes they also need the checkbox to be
		/// checked.
		/// </summary>
		public void SetModeAutoStopEnabled(Boolean Safe)
		{
			if(_cfg.MeasurementMode.Value == "S")
			{
				this.cmbAutoStopR.Enabled	= Safe;
				this.cmbAutoStopT.Enabled	= Safe;
				this.btnASDefault.Enabled	= Safe;
				this.lblAutoStop.Visible    = true;
				this.lblAutoStop.Location	= this.chkAutoStopAct.Location;
				this.chkAutoStopAct.Visible = false;
			}
			else
			{
				this.cmbAutoStopR.Enabled	= this.chkAutoStopAct.Checked && Safe;
				this.cmbAutoStopT.Enabled	= this.chkAutoStopAct.Checked && Safe;
				this.btnASDefault.Enabled	= this.chkAutoStopAct.Checked && Safe;
				this.lblAutoStop.Visible	= false;
				this.chkAutoStopAct.Visible	= true;
			}
		}

		/// <summary>
		/// Returns the version of the assembly that contains this form, in its full four-part
		/// string form.
		/// </summary>
		public string GetCurrentVersion()
		{
            System.Version vinfo = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
            return vinfo.ToString();
		}

		/// <summary>
		/// Checks in a fixed order and stops at the first failure. The coefficient is checked only
		/// for the user-defined option (180 to 480). The reference is checked always (-30 to 150).
		/// The external temperature is checked when correction with the external channel is on or a
		/// value is entered (-30 to 420). In Corr mode at least one channel must be ticked, and tab
		/// 4 is the temperature page.
		/// </summary>
		private bool Validate()
		{
			if (!optAl.Checked && !optCu.Checked)
			{
				if(!ValidateTextBoxRange(ShowMode.TemperatureCorrection, txtCoefficient, _cfg.TempCorrCoefficient.ToString(), 180, 480, "234.5"))
					return false;
			}

			if(!ValidateTextBoxRange(ShowMode.TemperatureCorrection, txtReference, _cfg.TempCorrReference.Value.ToString(), -30, 150, "25"))
				return false;

			if ((_cfg.TempCorrEnabled.Value && _cfg.TempCorrChannelTExt.Value) || !Single.IsNaN(_cfg.TempCorrTExtTemperature.Value))
				if(!ValidateTextBoxRange(ShowMode.TemperatureCorrection, txtTempExt, _cfg.TempCorrTExtTemperature.ToString(), -30, 420, "25"))
					return false;
            if (this.GetTempMode == TempMode.Corr)
            {
                if (!this.chkT1.Checked && !this.chkT2.Checked && !this.chkT3.Checked && !this.chkTExt.Checked)
                {
                    Forms.MessageBox2.Show(MainRes2.Status_Error, MainRes2.Setup_TempCorr_ChannelError_Msg, MessageBoxButtons.OK);
                    this.tabSetup.SelectedIndex = 4;
                    return false;
                }
            }
			// all values checked and valid
			return true;
		}

		/// <summary>
		/// Out-of-range input is clamped to the nearest bound in the box, then the thrown exception
		/// sends it down the same path as unparsable input: message, tab switch, focus and
		/// selection. For example, 500 in the coefficient box becomes "480" and the method returns
		/// false, so pressing OK again passes. Empty text fails to parse and is replaced by def.
		/// </summary>
		private bool ValidateTextBoxRange(ShowMode page, Peldetix.Library.CE.Controls.TextBox2 textBox, string expectedValue, float MinVal, float MaxVal, string def)
		{
			try
			{
				Single f = (Single)Convert.ToDouble(textBox.Text);
				if (f < MinVal || f > MaxVal)
				{
					if (f > MaxVal)
						textBox.Text = MaxVal.ToString();
					else
						textBox.Text = MinVal.ToString();
					throw new ArgumentException("invalid Range");
				}
			}
			catch
			{
                if (textBox.Text == string.Empty)
                    textBox.Text = def;
				MessageBox.Show(
					MainRes.Setup_ValidateTextBoxError,
					MainRes.Setup_ValidateTextBoxErrorTitle,
					MessageBoxButtons.OK,
					MessageBoxIcon.Exclamation,
					MessageBoxDefaultButton.Button1);

				tabSetup.SelectedIndex = (int)page;
				textBox.Focus();
				textBox.SelectAll();
				return false;
			}
			return true;
		}

		/// <summary>
		/// Requires an exact text match with expectedValue. On mismatch it shows the error,
		/// switches to the page and restores the expected text.
		/// </summary>
		private bool ValidateTextBox(ShowMode page, TextBox textBox, string expectedValue)
		{
			if (textBox.Text != expectedValue)
			{
				MessageBox.Show(
					MainRes.Setup_ValidateTextBoxError,
					MainRes.Setup_ValidateTextBoxErrorTitle,
					MessageBoxButtons.OK,
					MessageBoxIcon.Exclamation,
					MessageBoxDefaultButton.Button1);

				tabSetup.SelectedIndex = (int)page;
				textBox.Text = expectedValue;
				textBox.Focus();
				textBox.SelectAll();
				return false;
			}
			return true;
		}
		#region Range
		/// <summary>
		/// The user-current dialog is centred over this form. The buttons are relabelled afterwards
		/// because it can change the UserCurrent slots they read.
		/// </summary>
		private void btnUserSetting_Click(object sender, System.EventArgs e)
		{
			Peldetix.Firmware.WR50.Settings.SetupUserCurrent suc=new Peldetix.Firmware.WR50.Settings.SetupUserCurrent();
			suc.Location=new Point((this.Size.Width-suc.Size.Width)/2,(this.Size.Height-suc.Size.Height)/2);
            suc.ShowDialog();
            this.RefreshUserCurrentButtons();
		}

		#endregion

		/// <summary>
		/// Relabels and highlights the range buttons each time the form loads.
		/// </summary>
		private void Setup_Load(object sender, EventArgs e)
		{
			RefreshUserCurrentButtons();
		}

        /// <summary>
        /// Most buttons simply follow isSafeWR through the chained assignment. The mux button is
        /// visible when the config string contains a mux or the chain mode is not Manual, and
        /// enabled when the config string contains a mux or the mode is not none. The channel
        /// control needs both flags. The final block re-queries _dc instead of using the parameter.
        /// </summary>
        public void DisableControls(Boolean isSafeWR, Boolean isSafeAtos)
		{
			btnLicenseCode.Enabled						=
			btnFirmwareUpdate.Enabled					=
			btnLanguage.Enabled							=
			btnClockSettings.Enabled					=
			btnPrinter.Enabled							=
			btnModeCont.Enabled							=
			btnModeInterval.Enabled						=
			btnModeSingle.Enabled						=
			btnUserSetting.Enabled						=
			btnLoadDefaults.Enabled						=
			btnUserSetting.Enabled						=
			btnColor.Enabled                            =
			btnLoadDefaults.Enabled                     =
			isSafeWR;
            chkProfile.Enabled = isSafeWR;

            // Muxierung ausgeschlossen, wenn internal-Mux - damit bleibt die Config am neuen Transformator erhalten

            var mpc = Printer.GetInstance._portPrinter._provider as SerialPortWRMUXProvider;
            btnSetupMux.Visible = this._cfg.isMuxinConfigString || mpc.WRMuxChainMode != SerialPortWRMUXProvider.eWRMUXMode.Manual;
            btnSetupMux.Enabled = this._cfg.isMuxinConfigString || mpc.WRMuxChainMode != SerialPortWRMUXProvider.eWRMUXMode.none;

			ctrChSetAll.Enabled = isSafeWR && isSafeAtos;
            this.ctrChSetAll.WRMuxPreset = mpc.WRMuxChainMode == SerialPortWRMUXProvider.eWRMUXMode.Internal3;

            foreach (Combi cmb in this.CurrentButtons)
                cmb.btn.Enabled = isSafeWR;

            // When a change is not safe, the buttons are split at a cutoff of 0.205 A on WR14 and
            // 1.05 A otherwise. A button is enabled only when it lies on the same side of the
            // cutoff as the current range. For example, with 0.1 A set on WR14, only buttons
            // below 0.205 A stay enabled. A range of zero or less skips the split, so all
            // buttons stay disabled.
            if (!isSafeWR)
            { // Error Range locking

                Single cur = _cfg.MeasurementRange.Value;

                // Only a positive stored range splits the buttons. Otherwise they keep the
                // disabled state set just above.
                if (cur > 0)
                {
                    Single cutoff = _cfg.bWR14 ? 0.205f : 1.05f;

                    // low range is locking above cutoff, high range is locking below cutoff

                    Boolean bLow = cur < cutoff;

                    foreach (Combi cmb in this.CurrentButtons)
                        cmb.btn.Enabled = (cmb.Value < cutoff) == bLow;
                }




            }

			SetTempCorrectionEnabled(isSafeWR);

            this.chkRLC_RLCActive.Enabled = isSafeWR;
            this.btnSetupLenCorr.Enabled = isSafeWR && this.chkRLC_RLCActive.Checked;

            {
                Boolean b = this._dc.isSafeWR4Change();
                this.SetModeAutoStopEnabled(b);
                this.chkAutoStopAct.Enabled = b;
                this.SetModeIntervalEnabled((_cfg.MeasurementMode.Value == "I") && b);
            }
            
		}

        #region RLength Correction

        /// <summary>
        /// Shows the current activation state of the length-correction object.
        /// </summary>
        private void RefreshRLengthCorrection()
        {
            this.chkRLC_RLCActive.Checked = this._rlc.Active;
        }

        /// <summary>
        /// The chained assignment stores the checkbox state in the length-correction object and
        /// enables the Set button from the same value. Here it does not include the safety check
        /// that DisableControls applies.
        /// </summary>
        private void chkRLC_RLCActive_CheckStateChanged(object sender, EventArgs e)
        {
            this.btnSetupLenCorr.Enabled = this._rlc.Active = this.chkRLC_RLCActive.Checked;
        }

        /// <summary>
        /// The dialog is a shared instance, so its texts, unit and length are refreshed from
        /// resources and the length-correction object before every showing.
        /// </summary>
        private void btnSetupLenCorr_Click(object sender, EventArgs e)
        {
            var slc = Settings.SetupLenCorr.GetInstance();
            
            slc.lblRLC_RcorrTo.Text = MainRes2.Setup_LenCorr_lblRLC_RcorrTo;
            slc.lblRLCLengthTestObject.Text = MainRes2.Setup_LenCorr_lblRLCLengthTestObject;

            slc.Text = MainRes2.Setup_LenCorr_Form;
            slc.btnCancel.Text = MainRes2.MB_btnCancel;
            slc.btnOk.Text = MainRes2.MB_btnOK;
            
            slc.cbxRLUnit.SelectedItem = this._rlc.ActiveRLC() ;
            slc.txbRLLength.Text = this._rlc.RLC_Length;

            slc.ShowDialog();
        }

        #endregion RLength Correction
        /// <summary>
        /// As in the license handler, WinCE.Suspend is called after the printer dialog closes.
        /// </summary>
        private void btnPrinter_Click(object sender, EventArgs e)
        {
            using (Peldetix.Library.CE.Settings.SetupUSBPrinter sup = new Peldetix.Library.CE.Settings.SetupUSBPrinter((Peldetix.Library.CE.Drivers.PrinterUSB)PrinterUSB.GetInstance, (Peldetix.Library.CE.Settings.Config)this._cfg))
                sup.ShowDialog();
            Peldetix.Library.CE.WinCE.Suspend();
        }

        /// <summary>
        /// Shared operator table, created on first access with one empty row. OperatorName always
        /// returns that first row.
        /// </summary>
        static public Peldetix.Library.CE.Settings.dsOperator Operators = null;

        static public Peldetix.Library.CE.Settings.dsOperator.OperatorRow OperatorName
        {
            get
            {
                if (Operators == null)
                {
                    Operators = new Peldetix.Library.CE.Settings.dsOperator();
                    Operators.Operator.AddOperatorRow("","");
                }
                return (Peldetix.Library.CE.Settings.dsOperator.OperatorRow)Operators.Operator.Rows[0];
            }
        }

        private void btnColor_Click(object sender, EventArgs e)
        {
            Settings.SetupColor.Show();
        }
        /// <summary>
        /// After the mux dialog closes, the channel control's labels and mux string are rebuilt,
        /// since the dialog may have changed them.
        /// </summary>
        private void btnSetupMux_Click(object sender, EventArgs e)
        {
            this.SetMUX123.ShowDialog(-1);
            this.ctrChSetAll.UpdateMuxLabels();
            this.ctrChSetAll.RefreshMuxString();
        }

        private void textBox2Num2_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The labels dialog is sized to the current transformer's winding systems and saves into
        /// that same transformer.
        /// </summary>
        private void btnSetLabels_Click(object sender, EventArgs e)
        {
            using (Measurement.SetWRMuxLabels2 swml = new Measurement.SetWRMuxLabels2(Peldetix.Firmware.WR50.Config.GetInstance.CurrentTransformer.WindingSystems.Length))
                swml.ShowDialogAndSave(Peldetix.Firmware.WR50.Config.GetInstance.CurrentTransformer);
        }

        /// <summary>
        /// Maps the mode to the two flags so that at most one is true, then reapplies visibility
        /// and enabling for the new mode.
        /// </summary>
        private void cbxTempMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            switch (GetTempMode)
            {
                case TempMode.None:
                    _cfg.TempCorrEnabled.Value = false;
                    _cfg.TempShowTempEnabled.Value = false;
                    break;
                case TempMode.Corr:
                    _cfg.TempCorrEnabled.Value = true;
                    _cfg.TempShowTempEnabled.Value = false;
                    break;
                case TempMode.Show:
                    _cfg.TempCorrEnabled.Value = false;
                    _cfg.TempShowTempEnabled.Value = true;
                    break;
            }
            this.SetTempCorrectionEnabled(this._dc.isSafeWR4Change());
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        #region Designer

        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.TabControl tabSetup;
        private System.Windows.Forms.TabPage tpgGeneral;
        private System.Windows.Forms.Button btnLoadDefaults;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.CheckBox chkMouseCursor;
        private System.Windows.Forms.Button btnServiceMode;
        private System.Windows.Forms.Label lblCoefficient;
        private System.Windows.Forms.Label lblReference;
        private System.Windows.Forms.Label lblReferenceC;
        private System.Windows.Forms.RadioButton optCu;
        private System.Windows.Forms.RadioButton optAl;
        private System.Windows.Forms.RadioButton optUserDefined;
        private System.Windows.Forms.Label lblChannels;
        private System.Windows.Forms.CheckBox chkT1;
        private System.Windows.Forms.CheckBox chkT2;
        private System.Windows.Forms.CheckBox chkT3;
        private System.Windows.Forms.Label lblCoefficientC;
        private Peldetix.Library.CE.Controls.TextBox2Num txtModeIntervalCount;
        private Peldetix.Library.CE.Controls.TextBox2Num txtReference;
        private Peldetix.Library.CE.Controls.TextBox2Num txtTempExt;
        private Peldetix.Library.CE.Controls.TextBox2Num txtCoefficient;
        private System.Windows.Forms.TabPage tpgTempCorrection;
        private System.Windows.Forms.TabPage tpgRange;
        private System.Windows.Forms.Button btnSys1;
        private System.Windows.Forms.Button btnSys8;
        private System.Windows.Forms.Button btnSys7;
        private System.Windows.Forms.Button btnSys6;
        private System.Windows.Forms.Button btnSys5;
        private System.Windows.Forms.Button btnSys4;
        private System.Windows.Forms.Button btnSys3;
        private System.Windows.Forms.Button btnSys2;
        private System.Windows.Forms.Button btnAbout;
        private System.Windows.Forms.Button btnClockSettings;
        private System.Windows.Forms.CheckBox chkRangeAutoClose;
        private System.Windows.Forms.Label lblDegC;
        private System.Windows.Forms.CheckBox chkTExt;
        private System.Windows.Forms.TabPage tpgConfig;
        private System.Windows.Forms.TabPage tpgMode;
        private System.Windows.Forms.Button btnModeCont;
        private System.Windows.Forms.ComboBox cmbModeIntervalTime;
        private System.Windows.Forms.Label lblModeIntervalCount;
        private System.Windows.Forms.Label lblModeIntervalTime;
        private System.Windows.Forms.Button btnModeInterval;
        private System.Windows.Forms.CheckBox chkAutoPrintResults;
        private System.Windows.Forms.Button btnFirmwareUpdate;
        private System.Windows.Forms.Button btnLicenseCode;
        private System.Windows.Forms.Button btnLanguage;
        private System.Windows.Forms.Label lblAutoStop;
        private System.Windows.Forms.Button btnModeSingle;
        private System.Windows.Forms.ComboBox cmbAutoStopT;
        private System.Windows.Forms.Button btnASDefault;
        private System.Windows.Forms.ComboBox cmbAutoStopR;
        private System.Windows.Forms.Button btnUserSetting;
        private System.Windows.Forms.Button btnUserB1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btnUserB3;
        private System.Windows.Forms.Button btnUserB2;
        private System.Windows.Forms.CheckBox chkAutoStopAct;
        private System.Windows.Forms.CheckBox chkRLC_RLCActive;
        private System.Windows.Forms.Button btnSetupLenCorr;
        private System.Windows.Forms.Button btnPrinter;
        private System.Windows.Forms.CheckBox chkFixIntervalTime;
        private System.Windows.Forms.CheckBox chkAutoSafe;
        private System.Windows.Forms.CheckBox chkProfile;
        private System.Windows.Forms.Button btnColor;
        private Peldetix.Firmware.WR50.Measurement.CtrChSetAll ctrChSetAll;
        private System.Windows.Forms.Button btnSetLabels;
        private System.Windows.Forms.Button btnSetupMux;
        private System.Windows.Forms.Panel pnlCmd;
        private System.Windows.Forms.Button btnFCID;
        private System.Windows.Forms.ComboBox cbxTempMode;
        private Peldetix.Library.CE.Controls.TextBox2NumUnit textBox2Num3;
        private Peldetix.Library.CE.Controls.TextBox2NumUnit textBox2Num2;
        private Peldetix.Library.CE.Controls.TextBox2NumUnit textBox2Num1;
        private System.Windows.Forms.Label lblR3ref;
        private System.Windows.Forms.Label lblR2ref;
        private System.Windows.Forms.Label lblR1ref;
        private System.Windows.Forms.Label lblTempExt;

        /// <summary>
        /// The order in which pages are added to tabSetup fixes the indices that ShowMode and
        /// Validate rely on. The range button texts set here are placeholders that
        /// RefreshUserCurrentButtons overwrites.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnOK = new System.Windows.Forms.Button();
            this.tabSetup = new System.Windows.Forms.TabControl();
            this.tpgGeneral = new System.Windows.Forms.TabPage();
            this.btnFCID = new System.Windows.Forms.Button();
            this.btnSetupMux = new System.Windows.Forms.Button();
            this.btnColor = new System.Windows.Forms.Button();
            this.chkProfile = new System.Windows.Forms.CheckBox();
            this.btnPrinter = new System.Windows.Forms.Button();
            this.btnSetupLenCorr = new System.Windows.Forms.Button();
            this.btnLanguage = new System.Windows.Forms.Button();
            this.btnLicenseCode = new System.Windows.Forms.Button();
            this.btnClockSettings = new System.Windows.Forms.Button();
            this.btnAbout = new System.Windows.Forms.Button();
            this.btnFirmwareUpdate = new System.Windows.Forms.Button();
            this.btnServiceMode = new System.Windows.Forms.Button();
            this.chkMouseCursor = new System.Windows.Forms.CheckBox();
            this.chkRLC_RLCActive = new System.Windows.Forms.CheckBox();
            this.tpgConfig = new System.Windows.Forms.TabPage();
            this.ctrChSetAll = new Peldetix.Firmware.WR50.Measurement.CtrChSetAll();
            this.tpgMode = new System.Windows.Forms.TabPage();
            this.chkAutoSafe = new System.Windows.Forms.CheckBox();
            this.txtModeIntervalCount = new Peldetix.Library.CE.Controls.TextBox2Num();
            this.chkFixIntervalTime = new System.Windows.Forms.CheckBox();
            this.btnASDefault = new System.Windows.Forms.Button();
            this.cmbAutoStopT = new System.Windows.Forms.ComboBox();
            this.btnModeSingle = new System.Windows.Forms.Button();
            this.chkAutoStopAct = new System.Windows.Forms.CheckBox();
            this.cmbAutoStopR = new System.Windows.Forms.ComboBox();
            this.chkAutoPrintResults = new System.Windows.Forms.CheckBox();
            this.lblModeIntervalCount = new System.Windows.Forms.Label();
            this.cmbModeIntervalTime = new System.Windows.Forms.ComboBox();
            this.lblModeIntervalTime = new System.Windows.Forms.Label();
            this.btnModeCont = new System.Windows.Forms.Button();
            this.btnModeInterval = new System.Windows.Forms.Button();
            this.lblAutoStop = new System.Windows.Forms.Label();
            this.tpgRange = new System.Windows.Forms.TabPage();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnUserB3 = new System.Windows.Forms.Button();
            this.btnUserB2 = new System.Windows.Forms.Button();
            this.btnUserB1 = new System.Windows.Forms.Button();
            this.btnUserSetting = new System.Windows.Forms.Button();
            this.chkRangeAutoClose = new System.Windows.Forms.CheckBox();
            this.btnSys1 = new System.Windows.Forms.Button();
            this.btnSys8 = new System.Windows.Forms.Button();
            this.btnSys7 = new System.Windows.Forms.Button();
            this.btnSys6 = new System.Windows.Forms.Button();
            this.btnSys5 = new System.Windows.Forms.Button();
            this.btnSys4 = new System.Windows.Forms.Button();
            this.btnSys3 = new System.Windows.Forms.Button();
            this.btnSys2 = new System.Windows.Forms.Button();
            this.tpgTempCorrection = new System.Windows.Forms.TabPage();
            this.lblTempExt = new System.Windows.Forms.Label();
            this.lblR3ref = new System.Windows.Forms.Label();
            this.lblR2ref = new System.Windows.Forms.Label();
            this.lblR1ref = new System.Windows.Forms.Label();
            this.cbxTempMode = new System.Windows.Forms.ComboBox();
            this.textBox2Num3 = new Peldetix.Library.CE.Controls.TextBox2NumUnit();
            this.textBox2Num2 = new Peldetix.Library.CE.Controls.TextBox2NumUnit();
            this.textBox2Num1 = new Peldetix.Library.CE.Controls.TextBox2NumUnit();
            this.txtTempExt = new Peldetix.Library.CE.Controls.TextBox2Num();
            this.chkTExt = new System.Windows.Forms.CheckBox();
            this.lblDegC = new System.Windows.Forms.Label();
            this.lblCoefficientC = new System.Windows.Forms.Label();
            this.chkT3 = new System.Windows.Forms.CheckBox();
            this.chkT2 = new System.Windows.Forms.CheckBox();
            this.chkT1 = new System.Windows.Forms.CheckBox();
            this.lblChannels = new System.Windows.Forms.Label();
            this.txtCoefficient = new Peldetix.Library.CE.Controls.TextBox2Num();
            this.optUserDefined = new System.Windows.Forms.RadioButton();
            this.optAl = new System.Windows.Forms.RadioButton();
            this.optCu = new System.Windows.Forms.RadioButton();
            this.txtReference = new Peldetix.Library.CE.Controls.TextBox2Num();
            this.lblReferenceC = new System.Windows.Forms.Label();
            this.lblReference = new System.Windows.Forms.Label();
            this.lblCoefficient = new System.Windows.Forms.Label();
            this.btnSetLabels = new System.Windows.Forms.Button();
            this.btnLoadDefaults = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.pnlCmd = new System.Windows.Forms.Panel();
            this.tabSetup.SuspendLayout();
            this.tpgGeneral.SuspendLayout();
            this.tpgConfig.SuspendLayout();
            this.tpgMode.SuspendLayout();
            this.tpgRange.SuspendLayout();
            this.panel1.SuspendLayout();
            this.tpgTempCorrection.SuspendLayout();
            this.pnlCmd.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.btnOK.Location = new System.Drawing.Point(250, 2);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(62, 22);
            this.btnOK.TabIndex = 3;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // tabSetup
            // 
            this.tabSetup.Controls.Add(this.tpgGeneral);
            this.tabSetup.Controls.Add(this.tpgConfig);
            this.tabSetup.Controls.Add(this.tpgMode);
            this.tabSetup.Controls.Add(this.tpgRange);
            this.tabSetup.Controls.Add(this.tpgTempCorrection);
            this.tabSetup.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
            this.tabSetup.Location = new System.Drawing.Point(2, 2);
            this.tabSetup.Name = "tabSetup";
            this.tabSetup.SelectedIndex = 0;
            this.tabSetup.Size = new System.Drawing.Size(316, 207);
            this.tabSetup.TabIndex = 2;
            this.tabSetup.SelectedIndexChanged += new System.EventHandler(this.tabSetup_SelectedIndexChanged);
            // 
            // tpgGeneral
            // 
            this.tpgGeneral.Controls.Add(this.btnFCID);
            this.tpgGeneral.Controls.Add(this.btnSetupMux);
            this.tpgGeneral.Controls.Add(this.btnColor);
            this.tpgGeneral.Controls.Add(this.chkProfile);
            this.tpgGeneral.Controls.Add(this.btnPrinter);
            this.tpgGeneral.Controls.Add(this.btnSetupLenCorr);
            this.tpgGeneral.Controls.Add(this.btnLanguage);
            this.tpgGeneral.Controls.Add(this.btnLicenseCode);
            this.tpgGeneral.Controls.Add(this.btnClockSettings);
            this.tpgGeneral.Controls.Add(this.btnAbout);
            this.tpgGeneral.Controls.Add(this.btnFirmwareUpdate);
            this.tpgGeneral.Controls.Add(this.btnServiceMode);
            this.tpgGeneral.Controls.Add(this.chkMouseCursor);
            this.tpgGeneral.Controls.Add(this.chkRLC_RLCActive);
            this.tpgGeneral.Location = new System.Drawing.Point(4, 23);
            this.tpgGeneral.Name = "tpgGeneral";
            this.tpgGeneral.Size = new System.Drawing.Size(308, 180);
            this.tpgGeneral.Text = "General";
            // 
            // btnFCID
            // 
            this.btnFCID.Location = new System.Drawing.Point(134, 125);
            this.btnFCID.Name = "btnFCID";
            this.btnFCID.Size = new System.Drawing.Size(47, 20);
            this.btnFCID.TabIndex = 20;
            this.btnFCID.Text = "FCID";
            // 
            // btnSetupMux
            // 
            this.btnSetupMux.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.btnSetupMux.Location = new System.Drawing.Point(8, 77);
            this.btnSetupMux.Name = "btnSetupMux";
            this.btnSetupMux.Size = new System.Drawing.Size(104, 20);
            this.btnSetupMux.TabIndex = 27;
            this.btnSetupMux.Text = "Setup Mux";
            this.btnSetupMux.Click += new System.EventHandler(this.btnSetupMux_Click);
            // 
            // btnColor
            // 
            this.btnColor.Location = new System.Drawing.Point(8, 53);
            this.btnColor.Name = "btnColor";
            this.btnColor.Size = new System.Drawing.Size(104, 20);
            this.btnColor.TabIndex = 25;
            this.btnColor.Text = "Color";
            this.btnColor.Click += new System.EventHandler(this.btnColor_Click);
            // 
            // chkProfile
            // 
            this.chkProfile.Checked = true;
            this.chkProfile.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkProfile.Location = new System.Drawing.Point(8, 24);
            this.chkProfile.Name = "chkProfile";
            this.chkProfile.Size = new System.Drawing.Size(176, 18);
            this.chkProfile.TabIndex = 13;
            this.chkProfile.Text = "Use Profiles";
            this.chkProfile.CheckStateChanged += new System.EventHandler(this.cbxProfile_CheckStateChanged);
            // 
            // btnPrinter
            // 
            this.btnPrinter.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.btnPrinter.Location = new System.Drawing.Point(184, 125);
            this.btnPrinter.Name = "btnPrinter";
            this.btnPrinter.Size = new System.Drawing.Size(104, 20);
            this.btnPrinter.TabIndex = 24;
            this.btnPrinter.Text = "USB Printer";
            this.btnPrinter.Click += new System.EventHandler(this.btnPrinter_Click);
            // 
            // btnSetupLenCorr
            // 
            this.btnSetupLenCorr.Location = new System.Drawing.Point(134, 149);
            this.btnSetupLenCorr.Name = "btnSetupLenCorr";
            this.btnSetupLenCorr.Size = new System.Drawing.Size(47, 20);
            this.btnSetupLenCorr.TabIndex = 19;
            this.btnSetupLenCorr.Text = "Set";
            this.btnSetupLenCorr.Click += new System.EventHandler(this.btnSetupLenCorr_Click);
            // 
            // btnLanguage
            // 
            this.btnLanguage.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.btnLanguage.Location = new System.Drawing.Point(184, 53);
            this.btnLanguage.Name = "btnLanguage";
            this.btnLanguage.Size = new System.Drawing.Size(104, 20);
            this.btnLanguage.TabIndex = 13;
            this.btnLanguage.Text = "Language";
            this.btnLanguage.Click += new System.EventHandler(this.btnLanguage_Click);
            // 
            // btnLicenseCode
            // 
            this.btnLicenseCode.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.btnLicenseCode.Location = new System.Drawing.Point(184, 5);
            this.btnLicenseCode.Name = "btnLicenseCode";
            this.btnLicenseCode.Size = new System.Drawing.Size(104, 20);
            this.btnLicenseCode.TabIndex = 0;
            this.btnLicenseCode.Text = "License Manager";
            this.btnLicenseCode.Click += new System.EventHandler(this.btnLicenseCode_Click);
            // 
            // btnClockSettings
            // 
            this.btnClockSettings.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.btnClockSettings.Location = new System.Drawing.Point(184, 77);
            this.btnClockSettings.Name = "btnClockSettings";
            this.btnClockSettings.Size = new System.Drawing.Size(104, 20);
            this.btnClockSettings.TabIndex = 3;
            this.btnClockSettings.Text = "Clock Settings";
            this.btnClockSettings.Click += new System.EventHandler(this.btnClockSettings_Click);
            // 
            // btnAbout
            // 
            this.btnAbout.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.btnAbout.Location = new System.Drawing.Point(184, 101);
            this.btnAbout.Name = "btnAbout";
            this.btnAbout.Size = new System.Drawing.Size(104, 20);
            this.btnAbout.TabIndex = 4;
            this.btnAbout.Text = "About";
            this.btnAbout.Click += new System.EventHandler(this.btnAbout_Click);
            // 
            // btnFirmwareUpdate
            // 
            this.btnFirmwareUpdate.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.btnFirmwareUpdate.Location = new System.Drawing.Point(184, 29);
            this.btnFirmwareUpdate.Name = "btnFirmwareUpdate";
            this.btnFirmwareUpdate.Size = new System.Drawing.Size(104, 20);
            this.btnFirmwareUpdate.TabIndex = 10;
            this.btnFirmwareUpdate.Text = "Firmware Update";
            this.btnFirmwareUpdate.Click += new System.EventHandler(this.btnFirmwareUpdate_Click);
            // 
            // btnServiceMode
            // 
            this.btnServiceMode.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.btnServiceMode.Location = new System.Drawing.Point(184, 149);
            this.btnServiceMode.Name = "btnServiceMode";
            this.btnServiceMode.Size = new System.Drawing.Size(104, 20);
            this.btnServiceMode.TabIndex = 11;
            this.btnServiceMode.Text = "Service Mode";
            this.btnServiceMode.Click += new System.EventHandler(this.btnServiceMode_Click);
            // 
            // chkMouseCursor
            // 
            this.chkMouseCursor.Checked = true;
            this.chkMouseCursor.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkMouseCursor.Location = new System.Drawing.Point(8, 7);
            this.chkMouseCursor.Name = "chkMouseCursor";
            this.chkMouseCursor.Size = new System.Drawing.Size(176, 18);
            this.chkMouseCursor.TabIndex = 12;
            this.chkMouseCursor.Text = "Show Mouse Cursor";
            this.chkMouseCursor.CheckStateChanged += new System.EventHandler(this.chkMouseCursor_CheckStateChanged);
            // 
            // chkRLC_RLCActive
            // 
            this.chkRLC_RLCActive.Location = new System.Drawing.Point(3, 148);
            this.chkRLC_RLCActive.Name = "chkRLC_RLCActive";
            this.chkRLC_RLCActive.Size = new System.Drawing.Size(137, 21);
            this.chkRLC_RLCActive.TabIndex = 18;
            this.chkRLC_RLCActive.Text = "Length Correction";
            this.chkRLC_RLCActive.CheckStateChanged += new System.EventHandler(this.chkRLC_RLCActive_CheckStateChanged);
            // 
            // tpgConfig
            // 
            this.tpgConfig.Controls.Add(this.ctrChSetAll);
            this.tpgConfig.Location = new System.Drawing.Point(4, 23);
            this.tpgConfig.Name = "tpgConfig";
            this.tpgConfig.Size = new System.Drawing.Size(308, 180);
            this.tpgConfig.Text = "Config";
            // 
            // ctrChSetAll
            // 
            this.ctrChSetAll.Location = new System.Drawing.Point(0, 3);
            this.ctrChSetAll.Name = "ctrChSetAll";
            this.ctrChSetAll.Size = new System.Drawing.Size(305, 177);
            this.ctrChSetAll.TabIndex = 0;
            // 
            // tpgMode
            // 
            this.tpgMode.Controls.Add(this.chkAutoSafe);
            this.tpgMode.Controls.Add(this.txtModeIntervalCount);
            this.tpgMode.Controls.Add(this.chkFixIntervalTime);
            this.tpgMode.Controls.Add(this.btnASDefault);
            this.tpgMode.Controls.Add(this.cmbAutoStopT);
            this.tpgMode.Controls.Add(this.btnModeSingle);
            this.tpgMode.Controls.Add(this.chkAutoStopAct);
            this.tpgMode.Controls.Add(this.cmbAutoStopR);
            this.tpgMode.Controls.Add(this.chkAutoPrintResults);
            this.tpgMode.Controls.Add(this.lblModeIntervalCount);
            this.tpgMode.Controls.Add(this.cmbModeIntervalTime);
            this.tpgMode.Controls.Add(this.lblModeIntervalTime);
            this.tpgMode.Controls.Add(this.btnModeCont);
            this.tpgMode.Controls.Add(this.btnModeInterval);
            this.tpgMode.Controls.Add(this.lblAutoStop);
            this.tpgMode.Location = new System.Drawing.Point(4, 23);
            this.tpgMode.Name = "tpgMode";
            this.tpgMode.Size = new System.Drawing.Size(308, 180);
            this.tpgMode.Text = "Mode";
            // 
            // chkAutoSafe
            // 
            this.chkAutoSafe.Location = new System.Drawing.Point(140, 149);
            this.chkAutoSafe.Name = "chkAutoSafe";
            this.chkAutoSafe.Size = new System.Drawing.Size(165, 24);
            this.chkAutoSafe.TabIndex = 30;
            this.chkAutoSafe.Text = "AutoSafe USB";
            this.chkAutoSafe.CheckStateChanged += new System.EventHandler(this.chkAutoSafe_CheckStateChanged);
            // 
            // txtModeIntervalCount
            // 
            this.txtModeIntervalCount.Location = new System.Drawing.Point(206, 106);
            this.txtModeIntervalCount.Name = "txtModeIntervalCount";
            this.txtModeIntervalCount.Size = new System.Drawing.Size(64, 23);
            this.txtModeIntervalCount.TabIndex = 1;
            this.txtModeIntervalCount.TextChanged += new System.EventHandler(this.txtModeIntervalCount_TextChanged);
            // 
            // chkFixIntervalTime
            // 
            this.chkFixIntervalTime.Location = new System.Drawing.Point(140, 132);
            this.chkFixIntervalTime.Name = "chkFixIntervalTime";
            this.chkFixIntervalTime.Size = new System.Drawing.Size(165, 24);
            this.chkFixIntervalTime.TabIndex = 26;
            this.chkFixIntervalTime.Text = "Fix Interval Time";
            this.chkFixIntervalTime.CheckStateChanged += new System.EventHandler(this.chkFixIntervalTime_CheckStateChanged);
            // 
            // btnASDefault
            // 
            this.btnASDefault.Location = new System.Drawing.Point(109, 55);
            this.btnASDefault.Name = "btnASDefault";
            this.btnASDefault.Size = new System.Drawing.Size(161, 22);
            this.btnASDefault.TabIndex = 22;
            this.btnASDefault.Text = "default Value";
            this.btnASDefault.Click += new System.EventHandler(this.btnASDefault_Click);
            // 
            // cmbAutoStopT
            // 
            this.cmbAutoStopT.Location = new System.Drawing.Point(195, 28);
            this.cmbAutoStopT.Name = "cmbAutoStopT";
            this.cmbAutoStopT.Size = new System.Drawing.Size(75, 23);
            this.cmbAutoStopT.TabIndex = 18;
            this.cmbAutoStopT.SelectedIndexChanged += new System.EventHandler(this.cmbAutoStop_SelectedIndexChanged);
            // 
            // btnModeSingle
            // 
            this.btnModeSingle.Location = new System.Drawing.Point(8, 16);
            this.btnModeSingle.Name = "btnModeSingle";
            this.btnModeSingle.Size = new System.Drawing.Size(88, 32);
            this.btnModeSingle.TabIndex = 14;
            this.btnModeSingle.Text = "Single";
            this.btnModeSingle.Click += new System.EventHandler(this.btnModeSingle_Click);
            // 
            // chkAutoStopAct
            // 
            this.chkAutoStopAct.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.chkAutoStopAct.Location = new System.Drawing.Point(109, 3);
            this.chkAutoStopAct.Name = "chkAutoStopAct";
            this.chkAutoStopAct.Size = new System.Drawing.Size(135, 22);
            this.chkAutoStopAct.TabIndex = 10;
            this.chkAutoStopAct.Text = "Quality Assistant";
            this.chkAutoStopAct.CheckStateChanged += new System.EventHandler(this.chkAutoStopAct_CheckStateChanged);
            // 
            // cmbAutoStopR
            // 
            this.cmbAutoStopR.Location = new System.Drawing.Point(109, 28);
            this.cmbAutoStopR.Name = "cmbAutoStopR";
            this.cmbAutoStopR.Size = new System.Drawing.Size(75, 23);
            this.cmbAutoStopR.TabIndex = 7;
            this.cmbAutoStopR.SelectedIndexChanged += new System.EventHandler(this.cmbAutoStop_SelectedIndexChanged);
            // 
            // chkAutoPrintResults
            // 
            this.chkAutoPrintResults.Location = new System.Drawing.Point(8, 149);
            this.chkAutoPrintResults.Name = "chkAutoPrintResults";
            this.chkAutoPrintResults.Size = new System.Drawing.Size(228, 24);
            this.chkAutoPrintResults.TabIndex = 0;
            this.chkAutoPrintResults.Text = "Auto Print Results";
            this.chkAutoPrintResults.CheckStateChanged += new System.EventHandler(this.chkAutoPrintResults_CheckStateChanged);
            // 
            // lblModeIntervalCount
            // 
            this.lblModeIntervalCount.Location = new System.Drawing.Point(109, 109);
            this.lblModeIntervalCount.Name = "lblModeIntervalCount";
            this.lblModeIntervalCount.Size = new System.Drawing.Size(80, 20);
            this.lblModeIntervalCount.Text = "Count";
            // 
            // cmbModeIntervalTime
            // 
            this.cmbModeIntervalTime.Location = new System.Drawing.Point(206, 80);
            this.cmbModeIntervalTime.Name = "cmbModeIntervalTime";
            this.cmbModeIntervalTime.Size = new System.Drawing.Size(64, 23);
            this.cmbModeIntervalTime.TabIndex = 3;
            this.cmbModeIntervalTime.SelectedIndexChanged += new System.EventHandler(this.cmbModeIntervalTime_SelectedIndexChanged);
            // 
            // lblModeIntervalTime
            // 
            this.lblModeIntervalTime.Location = new System.Drawing.Point(109, 83);
            this.lblModeIntervalTime.Name = "lblModeIntervalTime";
            this.lblModeIntervalTime.Size = new System.Drawing.Size(91, 20);
            this.lblModeIntervalTime.Text = "Interval Time";
            // 
            // btnModeCont
            // 
            this.btnModeCont.Location = new System.Drawing.Point(8, 62);
            this.btnModeCont.Name = "btnModeCont";
            this.btnModeCont.Size = new System.Drawing.Size(88, 32);
            this.btnModeCont.TabIndex = 5;
            this.btnModeCont.Text = "Continuous";
            this.btnModeCont.Click += new System.EventHandler(this.btnModeCont_Click);
            // 
            // btnModeInterval
            // 
            this.btnModeInterval.Location = new System.Drawing.Point(8, 108);
            this.btnModeInterval.Name = "btnModeInterval";
            this.btnModeInterval.Size = new System.Drawing.Size(88, 32);
            this.btnModeInterval.TabIndex = 6;
            this.btnModeInterval.Text = "Interval";
            this.btnModeInterval.Click += new System.EventHandler(this.btnModeInterval_Click);
            // 
            // lblAutoStop
            // 
            this.lblAutoStop.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.lblAutoStop.Location = new System.Drawing.Point(206, 3);
            this.lblAutoStop.Name = "lblAutoStop";
            this.lblAutoStop.Size = new System.Drawing.Size(147, 16);
            this.lblAutoStop.Text = "Stopcondition";
            // 
            // tpgRange
            // 
            this.tpgRange.Controls.Add(this.panel1);
            this.tpgRange.Controls.Add(this.chkRangeAutoClose);
            this.tpgRange.Controls.Add(this.btnSys1);
            this.tpgRange.Controls.Add(this.btnSys8);
            this.tpgRange.Controls.Add(this.btnSys7);
            this.tpgRange.Controls.Add(this.btnSys6);
            this.tpgRange.Controls.Add(this.btnSys5);
            this.tpgRange.Controls.Add(this.btnSys4);
            this.tpgRange.Controls.Add(this.btnSys3);
            this.tpgRange.Controls.Add(this.btnSys2);
            this.tpgRange.Location = new System.Drawing.Point(4, 23);
            this.tpgRange.Name = "tpgRange";
            this.tpgRange.Size = new System.Drawing.Size(308, 180);
            this.tpgRange.Text = "Range";
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.SystemColors.ControlLight;
            this.panel1.Controls.Add(this.btnUserB3);
            this.panel1.Controls.Add(this.btnUserB2);
            this.panel1.Controls.Add(this.btnUserB1);
            this.panel1.Controls.Add(this.btnUserSetting);
            this.panel1.Location = new System.Drawing.Point(198, 4);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(83, 144);
            // 
            // btnUserB3
            // 
            this.btnUserB3.Location = new System.Drawing.Point(7, 75);
            this.btnUserB3.Name = "btnUserB3";
            this.btnUserB3.Size = new System.Drawing.Size(69, 28);
            this.btnUserB3.TabIndex = 12;
            this.btnUserB3.Text = "x A";
            this.btnUserB3.Click += new System.EventHandler(this.btnSys_Click);
            // 
            // btnUserB2
            // 
            this.btnUserB2.Location = new System.Drawing.Point(7, 41);
            this.btnUserB2.Name = "btnUserB2";
            this.btnUserB2.Size = new System.Drawing.Size(69, 28);
            this.btnUserB2.TabIndex = 11;
            this.btnUserB2.Text = "x A";
            this.btnUserB2.Click += new System.EventHandler(this.btnSys_Click);
            // 
            // btnUserB1
            // 
            this.btnUserB1.Location = new System.Drawing.Point(7, 7);
            this.btnUserB1.Name = "btnUserB1";
            this.btnUserB1.Size = new System.Drawing.Size(69, 28);
            this.btnUserB1.TabIndex = 10;
            this.btnUserB1.Text = "x A";
            this.btnUserB1.Click += new System.EventHandler(this.btnSys_Click);
            // 
            // btnUserSetting
            // 
            this.btnUserSetting.Location = new System.Drawing.Point(7, 117);
            this.btnUserSetting.Name = "btnUserSetting";
            this.btnUserSetting.Size = new System.Drawing.Size(69, 20);
            this.btnUserSetting.TabIndex = 9;
            this.btnUserSetting.Text = "Set";
            this.btnUserSetting.Click += new System.EventHandler(this.btnUserSetting_Click);
            // 
            // chkRangeAutoClose
            // 
            this.chkRangeAutoClose.Location = new System.Drawing.Point(8, 152);
            this.chkRangeAutoClose.Name = "chkRangeAutoClose";
            this.chkRangeAutoClose.Size = new System.Drawing.Size(280, 20);
            this.chkRangeAutoClose.TabIndex = 0;
            this.chkRangeAutoClose.Text = "Auto Close Setup";
            this.chkRangeAutoClose.CheckStateChanged += new System.EventHandler(this.chkRangeAutoClose_CheckStateChanged);
            // 
            // btnSys1
            // 
            this.btnSys1.Location = new System.Drawing.Point(8, 11);
            this.btnSys1.Name = "btnSys1";
            this.btnSys1.Size = new System.Drawing.Size(75, 28);
            this.btnSys1.TabIndex = 1;
            this.btnSys1.Text = "10 mA";
            this.btnSys1.Click += new System.EventHandler(this.btnSys_Click);
            // 
            // btnSys8
            // 
            this.btnSys8.Location = new System.Drawing.Point(104, 113);
            this.btnSys8.Name = "btnSys8";
            this.btnSys8.Size = new System.Drawing.Size(75, 28);
            this.btnSys8.TabIndex = 2;
            this.btnSys8.Text = "50 A";
            this.btnSys8.Click += new System.EventHandler(this.btnSys_Click);
            // 
            // btnSys7
            // 
            this.btnSys7.Location = new System.Drawing.Point(104, 79);
            this.btnSys7.Name = "btnSys7";
            this.btnSys7.Size = new System.Drawing.Size(75, 28);
            this.btnSys7.TabIndex = 3;
            this.btnSys7.Text = "40 A";
            this.btnSys7.Click += new System.EventHandler(this.btnSys_Click);
            // 
            // btnSys6
            // 
            this.btnSys6.Location = new System.Drawing.Point(104, 45);
            this.btnSys6.Name = "btnSys6";
            this.btnSys6.Size = new System.Drawing.Size(75, 28);
            this.btnSys6.TabIndex = 4;
            this.btnSys6.Text = "30 A";
            this.btnSys6.Click += new System.EventHandler(this.btnSys_Click);
            // 
            // btnSys5
            // 
            this.btnSys5.Location = new System.Drawing.Point(104, 11);
            this.btnSys5.Name = "btnSys5";
            this.btnSys5.Size = new System.Drawing.Size(75, 28);
            this.btnSys5.TabIndex = 5;
            this.btnSys5.Text = "25 A";
            this.btnSys5.Click += new System.EventHandler(this.btnSys_Click);
            // 
            // btnSys4
            // 
            this.btnSys4.Location = new System.Drawing.Point(8, 113);
            this.btnSys4.Name = "btnSys4";
            this.btnSys4.Size = new System.Drawing.Size(75, 28);
            this.btnSys4.TabIndex = 6;
            this.btnSys4.Text = "20 A";
            this.btnSys4.Click += new System.EventHandler(this.btnSys_Click);
            // 
            // btnSys3
            // 
            this.btnSys3.Location = new System.Drawing.Point(8, 79);
            this.btnSys3.Name = "btnSys3";
            this.btnSys3.Size = new System.Drawing.Size(75, 28);
            this.btnSys3.TabIndex = 7;
            this.btnSys3.Text = "10 A";
            this.btnSys3.Click += new System.EventHandler(this.btnSys_Click);
            // 
            // btnSys2
            // 
            this.btnSys2.Location = new System.Drawing.Point(8, 45);
            this.btnSys2.Name = "btnSys2";
            this.btnSys2.Size = new System.Drawing.Size(75, 28);
            this.btnSys2.TabIndex = 8;
            this.btnSys2.Text = "5 A";
            this.btnSys2.Click += new System.EventHandler(this.btnSys_Click);
            // 
            // tpgTempCorrection
            // 
            this.tpgTempCorrection.Controls.Add(this.lblTempExt);
            this.tpgTempCorrection.Controls.Add(this.lblR3ref);
            this.tpgTempCorrection.Controls.Add(this.lblR2ref);
            this.tpgTempCorrection.Controls.Add(this.lblR1ref);
            this.tpgTempCorrection.Controls.Add(this.cbxTempMode);
            this.tpgTempCorrection.Controls.Add(this.textBox2Num3);
            this.tpgTempCorrection.Controls.Add(this.textBox2Num2);
            this.tpgTempCorrection.Controls.Add(this.textBox2Num1);
            this.tpgTempCorrection.Controls.Add(this.txtTempExt);
            this.tpgTempCorrection.Controls.Add(this.chkTExt);
            this.tpgTempCorrection.Controls.Add(this.lblDegC);
            this.tpgTempCorrection.Controls.Add(this.lblCoefficientC);
            this.tpgTempCorrection.Controls.Add(this.chkT3);
            this.tpgTempCorrection.Controls.Add(this.chkT2);
            this.tpgTempCorrection.Controls.Add(this.chkT1);
            this.tpgTempCorrection.Controls.Add(this.lblChannels);
            this.tpgTempCorrection.Controls.Add(this.txtCoefficient);
            this.tpgTempCorrection.Controls.Add(this.optUserDefined);
            this.tpgTempCorrection.Controls.Add(this.optAl);
            this.tpgTempCorrection.Controls.Add(this.optCu);
            this.tpgTempCorrection.Controls.Add(this.txtReference);
            this.tpgTempCorrection.Controls.Add(this.lblReferenceC);
            this.tpgTempCorrection.Controls.Add(this.lblReference);
            this.tpgTempCorrection.Controls.Add(this.lblCoefficient);
            this.tpgTempCorrection.Location = new System.Drawing.Point(4, 23);
            this.tpgTempCorrection.Name = "tpgTempCorrection";
            this.tpgTempCorrection.Size = new System.Drawing.Size(308, 180);
            this.tpgTempCorrection.Text = "Temp. Corr.";
            // 
            // lblTempExt
            // 
            this.lblTempExt.Location = new System.Drawing.Point(142, 157);
            this.lblTempExt.Name = "lblTempExt";
            this.lblTempExt.Size = new System.Drawing.Size(51, 16);
            this.lblTempExt.Text = "TExt";
            // 
            // lblR3ref
            // 
            this.lblR3ref.Location = new System.Drawing.Point(142, 93);
            this.lblR3ref.Name = "lblR3ref";
            this.lblR3ref.Size = new System.Drawing.Size(51, 16);
            this.lblR3ref.Text = "R3@ref";
            // 
            // lblR2ref
            // 
            this.lblR2ref.Location = new System.Drawing.Point(142, 64);
            this.lblR2ref.Name = "lblR2ref";
            this.lblR2ref.Size = new System.Drawing.Size(51, 16);
            this.lblR2ref.Text = "R2@ref";
            // 
            // lblR1ref
            // 
            this.lblR1ref.Location = new System.Drawing.Point(142, 36);
            this.lblR1ref.Name = "lblR1ref";
            this.lblR1ref.Size = new System.Drawing.Size(51, 16);
            this.lblR1ref.Text = "R1@ref";
            // 
            // cbxTempMode
            // 
            this.cbxTempMode.Items.Add("None");
            this.cbxTempMode.Items.Add("Temp Correction");
            this.cbxTempMode.Items.Add("Show Rx as Temp");
            this.cbxTempMode.Location = new System.Drawing.Point(7, 7);
            this.cbxTempMode.Name = "cbxTempMode";
            this.cbxTempMode.Size = new System.Drawing.Size(140, 23);
            this.cbxTempMode.TabIndex = 27;
            this.cbxTempMode.SelectedIndexChanged += new System.EventHandler(this.cbxTempMode_SelectedIndexChanged);
            // 
            // textBox2Num3
            // 
            this.textBox2Num3.Location = new System.Drawing.Point(199, 90);
            this.textBox2Num3.Name = "textBox2Num3";
            this.textBox2Num3.Size = new System.Drawing.Size(71, 23);
            this.textBox2Num3.TabIndex = 26;
            // 
            // textBox2Num2
            // 
            this.textBox2Num2.Location = new System.Drawing.Point(199, 61);
            this.textBox2Num2.Name = "textBox2Num2";
            this.textBox2Num2.Size = new System.Drawing.Size(71, 23);
            this.textBox2Num2.TabIndex = 25;
            this.textBox2Num2.Click += new System.EventHandler(this.textBox2Num2_Click);
            // 
            // textBox2Num1
            // 
            this.textBox2Num1.Location = new System.Drawing.Point(199, 33);
            this.textBox2Num1.Name = "textBox2Num1";
            this.textBox2Num1.Size = new System.Drawing.Size(71, 23);
            this.textBox2Num1.TabIndex = 24;
            // 
            // txtTempExt
            // 
            this.txtTempExt.Location = new System.Drawing.Point(198, 154);
            this.txtTempExt.Name = "txtTempExt";
            this.txtTempExt.Size = new System.Drawing.Size(53, 23);
            this.txtTempExt.TabIndex = 0;
            this.txtTempExt.TextChanged += new System.EventHandler(this.txtTempExt_TextChanged);
            // 
            // chkTExt
            // 
            this.chkTExt.Location = new System.Drawing.Point(140, 156);
            this.chkTExt.Name = "chkTExt";
            this.chkTExt.Size = new System.Drawing.Size(48, 20);
            this.chkTExt.TabIndex = 1;
            this.chkTExt.Text = "Ext";
            this.chkTExt.CheckStateChanged += new System.EventHandler(this.chkTExt_CheckStateChanged);
            // 
            // lblDegC
            // 
            this.lblDegC.Location = new System.Drawing.Point(264, 156);
            this.lblDegC.Name = "lblDegC";
            this.lblDegC.Size = new System.Drawing.Size(24, 20);
            this.lblDegC.Text = "°C";
            // 
            // lblCoefficientC
            // 
            this.lblCoefficientC.Location = new System.Drawing.Point(88, 116);
            this.lblCoefficientC.Name = "lblCoefficientC";
            this.lblCoefficientC.Size = new System.Drawing.Size(32, 20);
            this.lblCoefficientC.Text = "°C";
            // 
            // chkT3
            // 
            this.chkT3.Location = new System.Drawing.Point(236, 133);
            this.chkT3.Name = "chkT3";
            this.chkT3.Size = new System.Drawing.Size(48, 20);
            this.chkT3.TabIndex = 4;
            this.chkT3.Text = "T3";
            this.chkT3.CheckStateChanged += new System.EventHandler(this.chkT3_CheckStateChanged);
            // 
            // chkT2
            // 
            this.chkT2.Location = new System.Drawing.Point(188, 133);
            this.chkT2.Name = "chkT2";
            this.chkT2.Size = new System.Drawing.Size(48, 20);
            this.chkT2.TabIndex = 5;
            this.chkT2.Text = "T2";
            this.chkT2.CheckStateChanged += new System.EventHandler(this.chkT2_CheckStateChanged);
            // 
            // chkT1
            // 
            this.chkT1.Location = new System.Drawing.Point(140, 133);
            this.chkT1.Name = "chkT1";
            this.chkT1.Size = new System.Drawing.Size(48, 20);
            this.chkT1.TabIndex = 6;
            this.chkT1.Text = "T1";
            this.chkT1.CheckStateChanged += new System.EventHandler(this.chkT1_CheckStateChanged);
            // 
            // lblChannels
            // 
            this.lblChannels.Location = new System.Drawing.Point(140, 113);
            this.lblChannels.Name = "lblChannels";
            this.lblChannels.Size = new System.Drawing.Size(120, 16);
            this.lblChannels.Text = "Channels";
            // 
            // txtCoefficient
            // 
            this.txtCoefficient.Location = new System.Drawing.Point(32, 115);
            this.txtCoefficient.Name = "txtCoefficient";
            this.txtCoefficient.Size = new System.Drawing.Size(48, 23);
            this.txtCoefficient.TabIndex = 8;
            this.txtCoefficient.TextChanged += new System.EventHandler(this.txtCoefficient_TextChanged);
            // 
            // optUserDefined
            // 
            this.optUserDefined.Location = new System.Drawing.Point(8, 94);
            this.optUserDefined.Name = "optUserDefined";
            this.optUserDefined.Size = new System.Drawing.Size(128, 20);
            this.optUserDefined.TabIndex = 9;
            this.optUserDefined.Text = "User defined";
            this.optUserDefined.CheckedChanged += new System.EventHandler(this.optUserDefined_CheckedChanged);
            // 
            // optAl
            // 
            this.optAl.Location = new System.Drawing.Point(8, 73);
            this.optAl.Name = "optAl";
            this.optAl.Size = new System.Drawing.Size(128, 20);
            this.optAl.TabIndex = 10;
            this.optAl.Text = "Al (225 °C)";
            this.optAl.CheckedChanged += new System.EventHandler(this.optAl_CheckedChanged);
            // 
            // optCu
            // 
            this.optCu.Location = new System.Drawing.Point(8, 52);
            this.optCu.Name = "optCu";
            this.optCu.Size = new System.Drawing.Size(128, 20);
            this.optCu.TabIndex = 11;
            this.optCu.Text = "Cu (234.5 °C)";
            this.optCu.CheckedChanged += new System.EventHandler(this.optCu_CheckedChanged);
            // 
            // txtReference
            // 
            this.txtReference.Location = new System.Drawing.Point(32, 156);
            this.txtReference.Name = "txtReference";
            this.txtReference.Size = new System.Drawing.Size(48, 23);
            this.txtReference.TabIndex = 12;
            this.txtReference.TextChanged += new System.EventHandler(this.txtReference_TextChanged);
            // 
            // lblReferenceC
            // 
            this.lblReferenceC.Location = new System.Drawing.Point(86, 156);
            this.lblReferenceC.Name = "lblReferenceC";
            this.lblReferenceC.Size = new System.Drawing.Size(40, 20);
            this.lblReferenceC.Text = "°C";
            // 
            // lblReference
            // 
            this.lblReference.Location = new System.Drawing.Point(10, 141);
            this.lblReference.Name = "lblReference";
            this.lblReference.Size = new System.Drawing.Size(128, 20);
            this.lblReference.Text = "Reference Value";
            // 
            // lblCoefficient
            // 
            this.lblCoefficient.Location = new System.Drawing.Point(7, 34);
            this.lblCoefficient.Name = "lblCoefficient";
            this.lblCoefficient.Size = new System.Drawing.Size(112, 20);
            this.lblCoefficient.Text = "Coefficient";
            // 
            // btnSetLabels
            // 
            this.btnSetLabels.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.btnSetLabels.Location = new System.Drawing.Point(107, 2);
            this.btnSetLabels.Name = "btnSetLabels";
            this.btnSetLabels.Size = new System.Drawing.Size(111, 22);
            this.btnSetLabels.TabIndex = 2;
            this.btnSetLabels.Text = "Set Terminal Names";
            this.btnSetLabels.Click += new System.EventHandler(this.btnSetLabels_Click);
            // 
            // btnLoadDefaults
            // 
            this.btnLoadDefaults.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.btnLoadDefaults.Location = new System.Drawing.Point(5, 2);
            this.btnLoadDefaults.Name = "btnLoadDefaults";
            this.btnLoadDefaults.Size = new System.Drawing.Size(96, 22);
            this.btnLoadDefaults.TabIndex = 1;
            this.btnLoadDefaults.Text = "Load Defaults";
            this.btnLoadDefaults.Click += new System.EventHandler(this.btnLoadDefaults_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.btnCancel.Location = new System.Drawing.Point(188, 2);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(56, 22);
            this.btnCancel.TabIndex = 0;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Visible = false;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // pnlCmd
            // 
            this.pnlCmd.Controls.Add(this.btnSetLabels);
            this.pnlCmd.Controls.Add(this.btnCancel);
            this.pnlCmd.Controls.Add(this.btnLoadDefaults);
            this.pnlCmd.Controls.Add(this.btnOK);
            this.pnlCmd.Location = new System.Drawing.Point(3, 212);
            this.pnlCmd.Name = "pnlCmd";
            this.pnlCmd.Size = new System.Drawing.Size(316, 27);
            // 
            // Setup
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(320, 240);
            this.Controls.Add(this.pnlCmd);
            this.Controls.Add(this.tabSetup);
            this.FullScreen = true;
            this.Name = "Setup";
            this.Text = "Setup";
            this.Load += new System.EventHandler(this.Setup_Load);
            this.tabSetup.ResumeLayout(false);
            this.tpgGeneral.ResumeLayout(false);
            this.tpgConfig.ResumeLayout(false);
            this.tpgMode.ResumeLayout(false);
            this.tpgRange.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.tpgTempCorrection.ResumeLayout(false);
            this.pnlCmd.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
	}
}
