/*
 * Handles the measurement side of the main form: the Start, Store, Stop, Demag, Results and Setup
 * buttons, remote start by contact input, and the display of each result from the device control.
 * Device-control notifications arrive through _dc_Notification, are marshalled onto the UI thread
 * and dispatched by event kind. Status events drive the charge/discharge window, the manual-mode
 * auto-store and the interval timer; new-result events fill the three channel labels and feed the
 * per-channel AutoStop checks. The handlers share the measurement state in _Result, _Mode,
 * _ResultsAreStable, _StoreCounter, _NextAutoMeasurement and the interval flags, of which
 * _ModeIntervalPreStartTimer is static. Main_Load must run first, because it creates the AutoStop
 * objects, the tap selector array and the event subscriptions that the other handlers use.
 */
using System;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;
using OpenNETCF.Win32;
using Resco.Controls.CommonControls;
using Peldetix.Library.CE;
using Peldetix.Library.CE.Misc;
using Peldetix.Library.CE.Forms;
using Peldetix.Library.CE.Controls;
using Peldetix.Library.CE.SerialPort;
using Peldetix.Library.CE.SerialPort.WR;
using Peldetix.DataAdapter.Format;
using Peldetix.Firmware.WR50.DevControl;
using Peldetix.Firmware.WR50.Drivers;
using Peldetix.Firmware.WR50.FCID;
using Peldetix.Firmware.WR50.Measurement;
using Peldetix.Firmware.WR50.Controls;
using Peldetix.Firmware.TR.MeasurementData;
using Peldetix.Firmware.BaseBoards;
using Peldetix.Firmware.WR.Profil.DataAdapters;
using Microsoft.WindowsCE.Forms;
using ResWR = Peldetix.Firmware.WR50.ResWR;
using Peldetix.Firmware.WR50.ResWR;

namespace Peldetix.Firmware.WR50
{
    public partial class Main : ExtendedForm
    {
        public event delStatusChange OnStatusChange;

        /// <summary>
        /// May be called from any thread. Off the UI thread it re-invokes itself synchronously
        /// through Invoke and returns, so the body below only ever runs on the UI thread.
        /// </summary>
        public void RefreshWrMuxChain(SerialPortWRMUXProvider.eWRMUXMode WRMuxChainMode, string WRMuxChain)
        {
            if (InvokeRequired)
            {
                Invoke(new delRefreshWrMuxChain(RefreshWrMuxChain), WRMuxChainMode, WRMuxChain);
                return;
            }

            // Setup is notified only once it is initialized, so this path never goes through
            // Setup.GetInstance() before that point.
            if (Peldetix.Firmware.WR50.Setup.isInitialized)
            {
                Setup.GetInstance().MuxProv_OnWrMuxChainChangeEvent(WRMuxChainMode, WRMuxChain);
            }

            this.RefreshWRMuxElements(WRMuxChainMode, WRMuxChain);
        }

        /// <summary>
        /// Fills the three mux labels and the status-bar mux panel. A mux that is present shows
        /// "Mux " plus its address. A mux that is not present shows "????". An empty slot shows the
        /// channel caption. The cleaning flag is ORed over all muxes, so one mux needing cleaning
        /// is enough to colour the panel red.
        /// </summary>
        private void RefreshWRMuxElements(SerialPortWRMUXProvider.eWRMUXMode WRMuxChainMode, string WRMuxChain)
        {
            bool bMuxCleaning = false;
            // The label array is built on the first call only. ActiveWRMuxs is indexed with the
            // same index, so it must hold at least three entries.
            if (lblMuxN == null) lblMuxN = new Label[] { lblMux1, lblMux2, lblMux3 };
            for (int i = 0; i < lblMuxN.Length; i++)
            {
                Label lbl = lblMuxN[i];
                WRMUX wrMux = SetWRMuxABC3.ActiveWRMuxs[i];
                if (wrMux != null)
                {
                    if (wrMux.boolPresent) lbl.Text = "Mux " + wrMux.cAdr; else lbl.Text = "????";
                    bMuxCleaning |= wrMux.MuxCycles.CheckCleaning();
                }
                else
                {
                    lbl.Text = ResWR.MainRes2.Main_Channel_Caption;
                }
            }
            if (stbPanelMux != null)
            {
                // In WRMUX mode the panel always reads "Mux" and turns red when NoMuxRequired is
                // set or any mux needs cleaning. In any other mode it shows a red "????" when a
                // mux is required, and is otherwise blanked in the panel colour.
                if (WRMuxChainMode == SerialPortWRMUXProvider.eWRMUXMode.WRMUX)  //WRMUX_modus mit mux-kaskade.
                {
                    stbPanelMux.BorderColor = SetWRMuxABC3.NoMuxRequired || bMuxCleaning ? Color.Red : Color.Black;
                    stbPanelMux.Text = "Mux";
                }
                else
                {
                    if (SetWRMuxABC3.MuxRequired)
                    {
                        stbPanelMux.BorderColor = Color.Red;
                        stbPanelMux.Text = "????";
                    }
                    else
                    {
                        stbPanelMux.BorderColor = _cfg.ColorPanel.Value;
                        stbPanelMux.Text = "";
                    }
                }
            }
        }


        /// <summary>
        /// The order matters here. The AutoStop objects and tap selectors are created before any
        /// handler that uses them. RefreshSettings runs once before device control is initialized
        /// and again after the database load and aux thread start, and Setup is subscribed only
        /// after the selectors have their channels.
        /// </summary>
        private void Main_Load(object sender, EventArgs e)
        {
            // All three temperature labels start out showing the formatted value -100.
            this.lblTemperature1.Text = this.lblTemperature2.Text = this.lblTemperature3.Text = FormatWR.FormatTemperature(-100);
            // One AutoStop per channel, with identical parameters. btnStart_Click clears them and
            // DeviceControlNewResult feeds them, so they must exist before either runs.
            this.ASt[0] = new AutoStop(70, 0.001F, 0.00000002F);
            this.ASt[1] = new AutoStop(70, 0.001F, 0.00000002F);
            this.ASt[2] = new AutoStop(70, 0.001F, 0.00000002F);
            StatusChDis.GetInstance().Top = 50;
            StatusChDis.GetInstance().Left = 100;
            StatusChDis.GetInstance().NoOfLines = 1;
            InitializeStatusBarControls();
            UpdateColors();
            RefreshSettings();
            InitializeDeviceControl();
            _ResultCtrl.ConvertOldDataStructure();
            if (_cfg.TempCorrChannelT3Allow == false)
            {
                this.lblT3Title.Visible = false;
                this.lblTemperature3.Visible = false;
            }
            Application.DoEvents();
            LoadDatabase();
            AuxThreadStart();
            RefreshSettings();
            btnSetup.Enabled = true;

            // If the current culture resolves Main_Status_Ichange to the same text as the
            // invariant culture, the I-set-change title is built from the charge and discharge
            // captions joined by "/". Otherwise the culture's own Ichange text is used.
            if (ResWR.MainRes2.ResourceManager.GetString("Main_Status_Ichange", System.Globalization.CultureInfo.InvariantCulture) == ResWR.MainRes2.Main_Status_Ichange)
            {
                _strISetChange = ResWR.MainRes.Main_StatusCharge + "/" + ResWR.MainRes.Main_StatusDischarge;
            }
            else
            {
                _strISetChange = ResWR.MainRes2.Main_Status_Ichange;
            }

            ClearAllRxLabels();

            if (_cfg.bWR14)
            {
                // The earth warning is shown through a one-shot timer 1000 ms after load, not from
                // inside Main_Load. It appears only for a WR14 that is not a rack type and has the
                // warning enabled.
                if ((_cfg.WR14WarningGround.Value) && (!_dc.WR14Type.isRack))
                {
                    Timer tmrDelayedMessage = new Timer();
                    tmrDelayedMessage.Tick += new EventHandler(DelayedWarnMessage);
                    tmrDelayedMessage.Interval = 1000;
                    tmrDelayedMessage.Enabled = true;
                }

                RefresCurrentBat(true, false);
            }

            DcFCID fcid = DcFCID.GetInstance();
            fcid.Enabled = true;

            // Selector index i drives channel i. GetCkbRxVisible and the loop below rely on this
            // 0..2 mapping.
            AllctrTapSelect = new ctrTapSelect[] { ctrTapSelect1, ctrTapSelect2, ctrTapSelect3 };
            ctrTapSelect1.Ch = 0;
            ctrTapSelect2.Ch = 1;
            ctrTapSelect3.Ch = 2;
            // Called with null arguments to apply the current workspace once, before the Setup
            // subscription below takes over.
            SetWRMux_WSChanged(null, null);

            UpdateRxVisibility();
            
            Tapchanger.OnTapChange += new Tapchanger.delOnTapChange(ctrTapSelect_Change);
            Setup.GetInstance();
            Setup.GetInstance().WSChanged += new EventHandler(this.SetWRMux_WSChanged);

            for (int i = 0; i < AllctrTapSelect.Length; i++)
            {
                ctrTapSelect ctl = AllctrTapSelect[i];
                ctl.ResizeCtr(17);
                // A tap selector is shown only when its tap changer has more than one tap and its
                // channel's visibility box is checked. For example, a single-tap changer stays
                // hidden even on a checked channel.
                ctl.Visible = ((ctl.ActualTapChanger.Taps != null) && (ctl.ActualTapChanger.Taps.Length > 1) && this.GetCkbRxVisible(i).Checked);
            }

            Setup.GetInstance().RefreshTrafo();

        }

        
        public void UpdateRxVisibility()
        {
            UpdateRxVisibility(0);
            UpdateRxVisibility(1);
            UpdateRxVisibility(2);
            
        }

        /// <summary>
        /// Pushes the visibility checkbox of channel i (0..2) into the shared channel-enable
        /// control.
        /// </summary>
        public void UpdateRxVisibility(int i)
        {
            CtrChSetAll.SetChannelEnable(i, this.GetCkbRxVisible(i));
        }
        


        /// <summary>
        /// The timer is disabled before the modal box, because the box pumps messages and would
        /// otherwise let further ticks open more boxes. It is disposed once the box is closed.
        /// </summary>
        private void DelayedWarnMessage(object sender, EventArgs e)
        {
            Timer t = (Timer)sender;
            t.Enabled = false;
            MessageBox2.Show(ResWR.MainRes2.Status_Warning, ResWR.MainRes2.WR14_EarthPlugWarning, MessageBoxButtons.OK);
            t.Dispose();
        }

        /// <summary>
        /// A WR14 aborts the start when RefresCurrentBat reports false. In interval mode with the
        /// countdown not yet running, the first start arms the interval timer and records the three
        /// start temperatures in HrtTempStart.
        /// </summary>
        private void btnStart_Click(object sender, EventArgs e)
        {
            if (_cfg.bWR14)
            {
                if (!RefresCurrentBat(true, true)) return;
            }

            if ((_Mode == MeasurementMode.Interval) && (_ModeIntervalTimer == 0))
            {
                this._ModeIntervalTimerActivated = true;
                Main._ModeIntervalPreStartTimer = true;

                HrtTempStart = new TempData() { Temp1 = _Result.fTemp1, Temp2 = _Result.fTemp2, Temp3 = _Result.fTemp3 };
            }

            // Resets the per-measurement state before the device is switched to Charge: a new data
            // set, the first-measurement flag, the start time, the store counter, the AutoStop
            // histories and the stability counter.
            this._IntervalAlreadyStarted = false;

            _ResultCtrl.InitializeNewMeasurementDataSet();

            _FirstMeasurement = true;
            _MeasurementStart = GetTime.Now;
            _StoreCounter = 0;

            StoreResultStart();
            foreach (AutoStop ast in this.ASt)
            {
                ast.Clear();
            }
            _ResultsAreStable = 0;
            ClearAllRxLabels();

            this.ctlAutoStopSymbol1.CenterColor = this.ctlAutoStopSymbol2.CenterColor = this.ctlAutoStopSymbol3.CenterColor = Color.Transparent;
            UpdateChannelInUseState();

            _dc.Status = DeviceControl.eDeviceStatus.Charge;
            // btnEnableDemag(false) hides Demag and shows Stop, and the next call leaves Stop
            // disabled. The visible but disabled Stop is later re-enabled by code outside this
            // file.
            btnEnableDemag(false);
            btnEnableStop(false);

            btnPrint.Visible = false;
            // Any exception from disabling the Setup controls is swallowed, so the start always
            // completes.
            try { Setup.GetInstance().DisableControls(false, false); }
            catch { };
            
        }
        

        /// <summary>
        /// Manual and Continuous modes store the current result right away. In Interval mode the
        /// first press with the countdown at 0 only arms the timer and records start temperatures.
        /// Any later press asks for confirmation, defaulting to No, before disarming the interval.
        /// </summary>
        private void btnStore_Click(object sender, EventArgs e)
        {
            if (_Mode == MeasurementMode.Manual)
            {
                StoreCurrentResult();
            }

            if (_Mode == MeasurementMode.Continuous)
            {
                StoreCurrentResult();
            }

            if (_Mode == MeasurementMode.Interval)
            {
                if (_ModeIntervalTimer == 0)
                {
                    HrtTempStart = new TempData() { Temp1 = _Result.fTemp1, Temp2 = _Result.fTemp2, Temp3 = _Result.fTemp3 };
                    this._ModeIntervalTimerActivated = true;
                    Main._ModeIntervalPreStartTimer = true;
                    return;
                }

                if (MessageBox1.Show(ResWR.MainRes.Main_IntervalMeasurementStopConfirmation, ResWR.MainRes.Main_IntervalMeasurementStopConfirmationTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                {
                    this._ModeIntervalTimerActivated = false;
                    _ModeIntervalTimer = 0;
                    Main._ModeIntervalPreStartTimer = false;
                    RefreshStatus(true);
                }
                return;
            }
        }

        private void btnEnableStop(bool EnStop)
        {
            btnStop.Enabled = EnStop;
        }

        /// <summary>
        /// Demag and Stop take each other's place: showing one hides the other. A request to show
        /// Demag is ignored without any change while _dc.isSafeWR4Change() is false.
        /// </summary>
        private void btnEnableDemag(bool EnStop)
        {
            if (EnStop == true) if (!_dc.isSafeWR4Change()) return;
            btnDemag.Visible = EnStop;
            btnDemag.Enabled = EnStop;
            
            btnStop.Visible = !EnStop;
        }
        

        /// <summary>
        /// Disables Stop and Store, stops the host watchdog and switches the device to Discharge.
        /// Any exception from StoreResultStop is swallowed so that the remaining reset still runs.
        /// </summary>
        private void btnStop_Click(object sender, EventArgs e)
        {
            btnEnableStop(false);
            btnStore.Enabled = false;
            HostWatchdog.Stop();

            _dc.Status = DeviceControl.eDeviceStatus.Discharge;

            try
            {
                StoreResultStop();
            }
            catch
            {
            }

            // The interval is disarmed here only while the static pre-start flag is false. While
            // that flag is set, the interval stays armed across a stop.
            if ((this._Mode == MeasurementMode.Interval) && (Main._ModeIntervalPreStartTimer == false))
            {
                this._ModeIntervalTimerActivated = false;
                _ModeIntervalTimer = 0;
                Main._ModeIntervalPreStartTimer = false;
                RefreshStatus(true);
            }
            _DoNotStoreNextMeasurement = false;
        }
        


        /// <summary>
        /// The button and the clock control stay disabled while the results dialog is open. The
        /// status window is hidden first so it cannot sit over the dialog.
        /// </summary>
        private void btnShowResults_Click(object sender, EventArgs e)
        {
            btnShowResults.Enabled = false;
            ctrSysTime.Enable = false;
            // its possible that the status channel/discharge window is open while clicke a the saved data button. 
            StatusChDis.GetInstance().Hide();

            if (_cfg.ProfilesOn.Value)
            {
                if (SelectTrafo.TransformerHandler() == DialogResult.OK)
                {
                }
            }
            else
            {

                using (ResultOpenDetails3 dlg = new ResultOpenDetails3())
                {
                    // The wait cursor covers the profile-less detail view and is hidden when
                    // ShowDetailsNoProfil returns.
                    ShowWaitCursor.Show();
                    DataAdapterProfileLess da = DataAdapterProfileLess.GetInstance;
                    dlg.ShowDetailsNoProfil(da.ActualTransformer, da.ActualTrafoCheck);

                    ShowWaitCursor.Hide();
                }
            }
            // Reapplies the current workspace after the dialog closes, because the user may have
            // changed the transformer there.
            this.SetWRMux_WSChanged(null, null);

            ctrSysTime.Enable = true;
            btnShowResults.Enabled = true;

        }

        /// <summary>
        /// The clock control is disabled while the modal Setup is shown. RefreshSettings then
        /// applies whatever changed.
        /// </summary>
        private void btnSetup_Click(object sender, EventArgs e)
        {
            ctrSysTime.Enable = false;

            Setup.GetInstance().RefreshControls();
            Setup.Show(Setup.ShowMode.None);
            RefreshSettings();

            ctrSysTime.Enable = true;
        }
        


        /// <summary>
        /// Returns while _dc is null, so it can run before device control is initialized. Only
        /// channels active in the configuration are passed on, each with its visibility checkbox as
        /// the in-use state.
        /// </summary>
        private void UpdateChannelInUseState()
        {
            if (_dc == null) return;
            if (_cfg.UChannels.isCh1Act) _dc.SetChannelInUse(0, chkR1Visible.Checked);
            if (_cfg.UChannels.isCh2Act) _dc.SetChannelInUse(1, chkR2Visible.Checked);
            if (_cfg.UChannels.isCh3Act) _dc.SetChannelInUse(2, chkR3Visible.Checked);
        }

        /// <summary>
        /// Each channel's checkbox drives three things together: the in-use state on the device,
        /// the visibility of its value label and whether its tap selector is enabled.
        /// </summary>
        private void chkRnVisible_CheckStateChanged(object sender, EventArgs e)
        {
            UpdateChannelInUseState();
            lblR1Value.Visible = chkR1Visible.Checked;
            lblR2Value.Visible = chkR2Visible.Checked;
            lblR3Value.Visible = chkR3Visible.Checked;
            ctrTapSelect1.Enabled = chkR1Visible.Checked;
            ctrTapSelect2.Enabled = chkR2Visible.Checked;
            ctrTapSelect3.Enabled = chkR3Visible.Checked;
        }

        /// <summary>
        /// Acts only on a change of contact state, never on the level itself. A WR14 reads its own
        /// contact flag. Other boards count as in contact when either input is false. For example,
        /// with LastInContact false and Input1 going false, inContact becomes true and a start is
        /// triggered.
        /// </summary>
        private void RemoteStartHandler()
        {
            if ((_cfg.RemoteStart.Value) == false) return;
            bool inContact = false;
            if (_cfg.bWR14) inContact = _dc.WR14InContact;
            else inContact = !ActualBoard.GetBoard.Input1 || !ActualBoard.GetBoard.Input2;

            if (LastInContact != inContact)
            {
                if (inContact)
                {
                    // A remote start needs Start to be enabled and this form to be the active
                    // window. Losing contact stops the measurement whenever the device is not Off.
                    if ((btnStart.Enabled == true) && (Win32Window.GetActiveWindow() == Main._this.Handle)) btnStart_Click(null, null);
                }
                else if (_dc.Status != DeviceControl.eDeviceStatus.Off) btnStop_Click(null, null);
                LastInContact = inContact;
            }
        }

        /// <summary>
        /// Label clicks open Setup pages only when Setup is enabled and the device is in local
        /// mode. The range labels open the Range page and the mode labels open the Mode page.
        /// Status labels do nothing.
        /// </summary>
        private void Main_ControlClick(System.Windows.Forms.Control sender, MouseEventArgs e)
        {
            if ((btnSetup.Enabled) && (Remote == RemoteMode.Local))
            {
                if ((sender == this.lblRange) || (sender == this.lblRangeValue))
                {
                    Setup.Show(Setup.ShowMode.Range);
                    RefreshSettings();
                    return;
                }
                if (sender == this.lblStatus) return;
                if (sender == this.lblStatusValue) return;
                if ((sender == this.lblMode) || (sender == this.lblModeValue))
                {
                    Setup.Show(Setup.ShowMode.Mode);
                    RefreshSettings();
                    return;
                }
            }
            return;
        }

        /// <summary>
        /// Works the same way for panels. The status panel opens Range, the channel title panels
        /// open ChannelCaptions and the temperature-correction panels open TemperatureCorrection.
        /// The value panels and the setup panel are ignored.
        /// </summary>
        private void Main_PanelClick(Panel sender, MouseEventArgs e)
        {
            if ((btnSetup.Enabled) && (Remote == RemoteMode.Local))
            {
                if (sender == this.pnlStatus)
                {
                    Setup.Show(Setup.ShowMode.Range);
                    RefreshSettings();
                    return;
                }
                if (sender == this.pnlSetup)
                    return;
                if ((sender == this.pnlR1) || (sender == this.pnlR2)) return;
                if (sender == this.pnlR3) return;
                if ((sender == this.pnlR1Title) || (sender == this.pnlR2Title) || (sender == this.pnlR3Title))
                {
                    Setup.Show(Setup.ShowMode.ChannelCaptions);
                    RefreshSettings();
                    return;
                }
                if ((sender == this.pnlTempCorrection) || (sender == this.pnlTempCorrectionTitle) || (sender == this.pnlTempResult))
                {
                    Setup.Show(Setup.ShowMode.TemperatureCorrection);
                    RefreshSettings();
                    return;
                }
            }
        }

        private void btnDemag_Click(object sender, EventArgs e)
        {
            // LangsameMethode is set before the modal dialog is shown. The shared instance is
            // closed once the dialog returns.
            DemagSh dlg = DemagSh.GetInstance(this);
            dlg.LangsameMethode = true;
            dlg.ShowDialog();
            DemagSh.CloseInstance();
        }



        private void btnSetLocal_Click(object sender, EventArgs e)
        {
            Set2LocalWithMessage();
        }

        /// <summary>
        /// Raised on the device control's side. Invoke runs the dispatcher synchronously on the UI
        /// thread, and any exception from either Invoke or the handler is swallowed here.
        /// </summary>
        private void _dc_Notification()
        {
            try
            {
                this.Invoke(new EventHandler(InvokeNotificationProc));
            }
            catch
            {
            }
        }

        /// <summary>
        /// Reads LastEventMessage on the UI thread and dispatches it. Kinds not listed are ignored.
        /// </summary>
        private void InvokeNotificationProc(Object o, EventArgs ea)
        {
            switch (_dc.LastEventMessage)
            {
                case DeviceControl.eEventMessage.Status:
                    DeviceControlStatus();
                    break;
                case DeviceControl.eEventMessage.NewResult:
                    DeviceControlNewResult();
                    break;
                case DeviceControl.eEventMessage.Debug:
                    DeviceControlDebug();
                    break;
                case DeviceControl.eEventMessage.Exception:
                    DeviceControlException();
                    break;
                default:
                    return;
            }
        }

        /// <summary>
        /// Uses three scales chosen by magnitude, keeping the sign. For example, 0.005 gives "It=
        /// 5.0 mA", 2.5 gives "It= 2.500 A" and -12.5 gives "It= -12.50 A".
        /// </summary>
        public static string FormatCurrent(float It)
        {
            if (Math.Abs(It) < 0.01)
            {
                return String.Format("It= {0:0.0} mA", It * 1000);
            }
            else if (Math.Abs(It) < 10.0)
            {
                return String.Format("It= {0:0.000} A", It);
            }
            else
            {
                return String.Format("It= {0:0.00} A", It);
            }
        }



        /// <summary>
        /// Shows the status window topmost, and only when it is hidden, so repeated status events
        /// do not reshow it.
        /// </summary>
        private void ShowStatusChDis()
        {
            if (StatusChDis.GetInstance().Visible == false)
            {
                StatusChDis.GetInstance().TopMost = true;
                StatusChDis.GetInstance().Show();
            }
        }

        /// <summary>
        /// Runs for each status event. It takes the latest data, refreshes animation, current bar
        /// and status, and stops the measurement once the host watchdog has run out. It also drives
        /// the charge/discharge window, the manual auto-store and the interval timing.
        /// </summary>
        private void DeviceControlStatus()
        {
            this._Result = _dc.LastMeasurementData;
            RefreshAnimation();
            RefreshCurrentBar();
            if (_cfg.bWR14) RefresCurrentBat(false, true);
            RefreshStatus(false);
            if (HostWatchdog.IfEnd())
            {
                HostWatchdog.Stop();
                if (_dc.Status != DeviceControl.eDeviceStatus.Off) btnStop_Click(null, null);
            }
            // Setup.DisableControls is called only when isSafeWR4Change goes from false to true.
            // It receives the per-system isSafe results for WR and ATOS, and IsSafeChangeOld is
            // updated on every call.
            bool isSafeChange = _dc.isSafeWR4Change();
            if (isSafeChange != this.IsSafeChangeOld)
            {
                if (isSafeChange)
                {
                    try { Setup.GetInstance().DisableControls(_dc.isSafe(DeviceControl.eWRSystem.WR), _dc.isSafe(DeviceControl.eWRSystem.ATOS)); }
                    catch { };
                }
            }
            this.IsSafeChangeOld = isSafeChange;
            StatusChDis sd = StatusChDis.GetInstance();
            if (_dc.IsCharging())
            {
                sd.Title = ResWR.MainRes.Main_StatusCharge;
                sd.Line1 = FormatCurrent(_dc.GetIUData().Itest);
                this.ShowStatusChDis();

            }
            else if (_dc.IsDischarging())
            {
                sd.Title = ResWR.MainRes.Main_StatusDischarge;
                sd.Line1 = FormatCurrent(_dc.GetIUData().Itest);
                this.ShowStatusChDis();
            }
            else if (_dc.IsIsetChange())
            {
                sd.Title = _strISetChange;
                sd.Line1 = FormatCurrent(_dc.GetIUData().Itest);
                this.ShowStatusChDis();
            }
            else if (_dc.Status == DeviceControl.eDeviceStatus.On)
            {
                // While the device is On and not charging or discharging, the latest result is
                // copied into _ResultS.
                _ResultS = _Result;
                sd.Hide();
            }
            else
            {
                sd.Hide();
            }

            if (_Mode == MeasurementMode.Manual)
            {
                // _ResultsAreStable counts consecutive new results in which no visible channel's
                // AutoStop returned a quality other than None. Once it exceeds 4, so on the fifth
                // such result, and storing is allowed, manual mode stores, stops and resets the
                // counter.
                if (_ResultsAreStable > 4)
                {
                    if (_Result.bStoreResults == true)
                    {
                        StoreCurrentResult();
                        btnStop_Click(null, null);
                        _ResultsAreStable = 0;
                    }
                }
            }


            #region Interval mode start countdown time
            // On the first armed status event, the interval start time and tick count are recorded
            // and the timer is set to 1, so later events no longer restart it.
            if (this._ModeIntervalTimerActivated)
            {
                if (_ModeIntervalTimer == 0)
                {
                    Main._ModeIntervalStartTime = GetTime.Now;
                    //This is the time start
                    _ModeIntervalTimer = 1;
                    _ModeIntervalStartTimeTicks = Environment.TickCount;
                }

                TimeSpan TimeAver = GetTime.Now - Main._ModeIntervalStartTime;

                // Convert.ToInt32 rounds the elapsed seconds. Below 0.5 s this gives 0, and the
                // timer then keeps the value 1.
                int secondeRemain = Convert.ToInt32(TimeAver.TotalSeconds);
                if (secondeRemain > 0)
                {
                    _ModeIntervalTimer = secondeRemain;
                }

                long ti = TimeAver.Ticks;
                // The Store button shows the elapsed time as H:MM:SS. For example, 3725 s shows
                // "1:02:05". Whole days are not included in the hours.
                string st = String.Format("{0}:{1:D02}:{2:D02}", TimeAver.Hours, TimeAver.Minutes, TimeAver.Seconds);
                this.btnStore.Text = st;
            }

            #endregion

            #region Interval mode

            if ((_Mode == MeasurementMode.Interval) && this._ModeIntervalTimerActivated && _Result.bStoreResults)
            {
                DateTime StoreIntervalTimeElappedTime = GetTime.Now;

                // The first due time is set once per start. With a fixed interval, the seconds
                // component (0–59) of the elapsed time is rounded down to a multiple of the
                // interval. For example, with 10 s and 37 s elapsed, it becomes start + 30 s,
                // which is already due. Without a fixed interval, the first store is due right
                // away.
                if (this._IntervalAlreadyStarted == false)
                {
                    this._IntervalAlreadyStarted = true;
                    if (_cfg.FixInterValTime.Value)
                    {
                        TimeSpan ts = StoreIntervalTimeElappedTime - Main._ModeIntervalStartTime;
                        int seconds = ts.Seconds;
                        // MeasurementModeIntervalTime must be positive, because both this division
                        // and the advancing loop below depend on it.
                        int remain = (seconds / _cfg.MeasurementModeIntervalTime.Value) * _cfg.MeasurementModeIntervalTime.Value;
                        TimeSpan rs = TimeSpan.FromSeconds(remain);
                        _NextAutoMeasurement = Main._ModeIntervalStartTime + rs;
                    }
                    else
                    {
                        _NextAutoMeasurement = StoreIntervalTimeElappedTime;
                    }
                    
                }

                if (_NextAutoMeasurement <= StoreIntervalTimeElappedTime)
                {
                    boolAutoStore = true;

                    TimeSpan StoreIntervalTimeDurationElappedTime = StoreIntervalTimeElappedTime - Main._ModeIntervalStartTime;

                    StoreCurrentResult(StoreIntervalTimeDurationElappedTime);

                    // Moves the due time forward by whole intervals until it lies in the future,
                    // so missed intervals are skipped and not stored. For example, with 10 s, a
                    // due time of start + 30 s and now at start + 52 s, the next due time becomes
                    // start + 60 s.
                    while (_NextAutoMeasurement <= StoreIntervalTimeElappedTime)
                    {
                        _NextAutoMeasurement += TimeSpan.FromSeconds(_cfg.MeasurementModeIntervalTime.Value);
                    }

                    // A configured count of 0 disables the automatic stop, so the interval runs
                    // until stopped by hand.
                    if (_StoreCounter >= _cfg.MeasurementModeIntervalCount.Value)
                    {
                        if (_cfg.MeasurementModeIntervalCount.Value > 0)
                        {
                            btnStop_Click(null, null);
                            this._Result.bStoreResults = false;
                            sbrMain.ShowText(0, String.Empty);
                        }

                    }
                }



            }
            #endregion

        }

        /// <summary>
        /// Setting a new unit clears the result labels. The bracketed copy is rebuilt on every set.
        /// The font follows the unit length: empty uses normal, 1–3 characters use medium and
        /// longer units use small. For example, "m" gives "[m]" and FntMittel.
        /// </summary>
        private string LenCorrUnit
        {
            get { return _LenCorrUnit; }
            set
            {
                if (_LenCorrUnit != value)
                {
                    _LenCorrUnit = value;
                    ClearAllRxLabels();
                }
                _LenCorrUnitSafe = "[" + _LenCorrUnit + "]";
                if (_LenCorrUnit.Length == 0)
                {
                    lblR1Value.Font = lblR2Value.Font = lblR3Value.Font = FntNormal;
                }
                else if (_LenCorrUnit.Length < 4)
                {
                    lblR1Value.Font = lblR2Value.Font = lblR3Value.Font = FntMittel;
                }
                else
                {
                    lblR1Value.Font = lblR2Value.Font = lblR3Value.Font = FntSmall;
                }

            }
        }

        /// <summary>
        /// Resets the visible labels and their shadow strings to the formatted zero result, using 5
        /// as the range, with the length-correction unit appended.
        /// </summary>
        private void ClearAllRxLabels()
        {
            string MaxUni = WithLenCorrUnit(_cfg.Format.FormatResult(0, 0, 5f));
            lblR1ValueSh = lblR2ValueSh = lblR3ValueSh = lblR2Value.Text = lblR3Value.Text = lblR1Value.Text = MaxUni;
        }

        private string WithLenCorrUnit(string s)
        {
            return s + LenCorrUnitOhneOhm;
        }

        /// <summary>
        /// Clears the AutoStop qualities and takes the latest result. It returns at once when
        /// results are not to be shown, which leaves the stability counter unchanged. Outside
        /// interval mode, Store is re-enabled on the first result that is shown.
        /// </summary>
        private void DeviceControlNewResult()
        {

            this.cFin1 = this.cFin2 = this.cFin3 = AutoStop.QualityType.None;
            this._Result = _dc.LastMeasurementData;

            if (_Result.bShowResults == false) { return; }

            if ((this._Mode != MeasurementMode.Interval) && (!btnStore.Enabled))
            {
                btnStore.Enabled = true;
            }

            if ((_Mode == MeasurementMode.Manual) || (_Mode == MeasurementMode.Interval))
            {
                _ResultsAreStable++;
            }


            #region Channel Result

            // The three channel blocks are identical apart from the index. A channel that is
            // available and visible feeds its uncorrected value to its AutoStop and shows the
            // corrected value with the unit. A channel that is available but hidden shows "no
            // result" with the unit. An unavailable channel shows "not available" without a unit.
            if (_cfg.UChannels.isCh1Act)
            {
                //--- channel  1  ------------------------------------------
                if (_dc.GetChannelStatus(0) != DeviceControl.eChannelState.NotAvailable)
                {
                    if (chkR1Visible.Checked == true)
                    {
                        cFin1 = this.ASt[0].CheckFinish(this._Result.Ch[0].dWidUnkorrigiert);
                        this.ctlAutoStopSymbol1.CenterColor = AutoStop.GetColor(cFin1);
                        if (cFin1 != AutoStop.QualityType.None)
                            _ResultsAreStable = 0;
                        // Shows the value with both corrections applied (LCTC), unless the
                        // temperature-correction symbol is ActiveValueNotCorr, in which case it
                        // shows the LC-only value.
                        if (ctlTempCorrR1.CurrentSymbol != TempCorrSymbol.Symbol.ActiveValueNotCorr)
                            lblR1ValueSh = _cfg.Format.FormatResult(_Result.dStrom, _Result.Ch[0].dWidKorrLCTC, _dc.Range);
                        else
                            lblR1ValueSh = _cfg.Format.FormatResult(_Result.dStrom, _Result.Ch[0].dWidKorrLC, _dc.Range);
                    }
                    else
                    {
                        this.ctlAutoStopSymbol1.CenterColor = AutoStop.GetColor(AutoStop.QualityType.None);
                        lblR1ValueSh = ResWR.MainRes.Main_MeasurementNoResult;
                    }
                    lblR1ValueSh = WithLenCorrUnit(lblR1ValueSh);
                }
                else
                {
                    this.ctlAutoStopSymbol1.CenterColor = AutoStop.GetColor(AutoStop.QualityType.None);
                    lblR1ValueSh = ResWR.MainRes.Main_MeasurementResultNotAvailable;
                }

                lblR1Value.Text = this.lblR1ValueSh;
                // 2012-09 new temp from R            
                lblR1Extra.Text = FormatWR.FormatTemperature(CalcTempFromRactRef(_Result.Ch[0].dWidUnkorrigiert, _cfg.HRTRCold1.Value));
            }
            if (_cfg.UChannels.isCh2Act)
            {
                //--- channel  2  ------------------------------------------
                if (_dc.GetChannelStatus(1) != DeviceControl.eChannelState.NotAvailable)
                {
                    if (chkR2Visible.Checked == true)
                    {
                        cFin2 = this.ASt[1].CheckFinish(this._Result.Ch[1].dWidUnkorrigiert);
                        this.ctlAutoStopSymbol2.CenterColor = AutoStop.GetColor(cFin2);
                        if (cFin2 != AutoStop.QualityType.None)
                            _ResultsAreStable = 0;
                        if (ctlTempCorrR2.CurrentSymbol != TempCorrSymbol.Symbol.ActiveValueNotCorr)
                            lblR2ValueSh = _cfg.Format.FormatResult(_Result.dStrom, _Result.Ch[1].dWidKorrLCTC, _dc.Range);
                        else
                            lblR2ValueSh = _cfg.Format.FormatResult(_Result.dStrom, _Result.Ch[1].dWidKorrLC, _dc.Range);
                    }
                    else
                    {
                        this.ctlAutoStopSymbol2.CenterColor = AutoStop.GetColor(AutoStop.QualityType.None);
                        lblR2ValueSh = ResWR.MainRes.Main_MeasurementNoResult;
                    }
                    lblR2ValueSh = WithLenCorrUnit(lblR2ValueSh);
                }
                else
                {
                    this.ctlAutoStopSymbol2.CenterColor = AutoStop.GetColor(AutoStop.QualityType.None);
                    lblR2ValueSh = ResWR.MainRes.Main_MeasurementResultNotAvailable;
                }

                lblR2Value.Text = lblR2ValueSh;
                // 2012-09 new temp from R                            
                lblR2Extra.Text = FormatWR.FormatTemperature(CalcTempFromRactRef(_Result.Ch[1].dWidUnkorrigiert, _cfg.HRTRCold2.Value));
            }
            if (_cfg.UChannels.isCh3Act)
            {
                //--- channel  3  ------------------------------------------
                if (_dc.GetChannelStatus(2) != DeviceControl.eChannelState.NotAvailable)
                {
                    if (chkR3Visible.Checked == true)
                    {
                        cFin3 = this.ASt[2].CheckFinish(this._Result.Ch[2].dWidUnkorrigiert);
                        this.ctlAutoStopSymbol3.CenterColor = AutoStop.GetColor(cFin3);
                        if (cFin3 != AutoStop.QualityType.None)
                            _ResultsAreStable = 0;
                        if (ctlTempCorrR3.CurrentSymbol != TempCorrSymbol.Symbol.ActiveValueNotCorr)
                            lblR3ValueSh = _cfg.Format.FormatResult(_Result.dStrom, _Result.Ch[2].dWidKorrLCTC, _dc.Range);
                        else
                            lblR3ValueSh = _cfg.Format.FormatResult(_Result.dStrom, _Result.Ch[2].dWidKorrLC, _dc.Range);
                    }
                    else
                    {
                        this.ctlAutoStopSymbol3.CenterColor = AutoStop.GetColor(AutoStop.QualityType.None);
                        lblR3ValueSh = ResWR.MainRes.Main_MeasurementNoResult;
                    }
                    lblR3ValueSh = WithLenCorrUnit(lblR3ValueSh);
                }
                else
                {
                    this.ctlAutoStopSymbol3.CenterColor = AutoStop.GetColor(AutoStop.QualityType.None);
                    lblR3ValueSh = ResWR.MainRes.Main_MeasurementResultNotAvailable;
                }

                lblR3Value.Text = lblR3ValueSh;
                // 2012-09 new temp from R                                            
                lblR3Extra.Text = FormatWR.FormatTemperature(CalcTempFromRactRef(_Result.Ch[2].dWidUnkorrigiert, _cfg.HRTRCold3.Value));
            }
            #endregion

            // Runs once per start. In interval mode the measurement start takes the interval start
            // time so the stored times line up with the countdown. Otherwise it takes the current
            // time and tick count.
            if (_FirstMeasurement)
            {
                #region Interval mode resend mesurement time

                if (_Mode == MeasurementMode.Interval)
                {
                    _MeasurementStart = Main._ModeIntervalStartTime;
                }
                else
                {
                    _MeasurementStart = GetTime.Now;
                    _ModeIntervalStartTimeTicks = Environment.TickCount;
                }
                _FirstMeasurement = false;
                _ResultCtrl.FirstMeasurementSaved = false;

                #endregion
            }
        }



        /// <summary>
        /// Debug messages are written to the host trace only when that trace is enabled in the
        /// configuration.
        /// </summary>
        private void DeviceControlDebug()
        {
            if (_cfg.DebugHostTrace)
            {
                Host.HostWriteLine(_dc.LastDebugMessage);
            }
        }

        /// <summary>
        /// A communication exception only shows a status-bar text, with 1500 passed as its third
        /// argument, and does not change the device state.
        /// </summary>
        private void DeviceControlException()
        {
            WriteCurrentStatus(ResWR.MainRes.Main_StatusBarCommunicationError);
        }

        /// <summary>
        /// Stops polling once _dc reports no problem. It then disables itself, refreshes the status
        /// and switches the device Off.
        /// </summary>
        private void tmrControlException_Tick(object sender, EventArgs e)
        {
            if (!_dc.HasProblem())
            {
                tmrControlException.Enabled = false;
                RefreshStatus(true);
                _dc.Status = DeviceControl.eDeviceStatus.Off;
            }
        }

        /// <summary>
        /// Writes to status-bar panel 0, with 1500 passed as the third argument of ShowText.
        /// </summary>
        private void WriteCurrentStatus(string StatusText)
        {
            sbrMain.ShowText(0, StatusText, 1500);
        }



    }
}
