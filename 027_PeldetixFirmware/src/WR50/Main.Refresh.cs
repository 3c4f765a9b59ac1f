/*
 * Keeps the device's main measurement form in step with device control. Background threads wait on
 * device control signals and hand result, status and debug work to the UI thread. That work
 * redraws the status panel, buttons, temperatures, current bar and battery symbol. RefreshStatus
 * turns the ATOS and WR system states into colours, texts, button enablement and one-time
 * warnings. RefreshSettings reapplies the configuration and then forces a status redraw.
 * Temperature correction is shared state: the selected channels are averaged, turned into a factor
 * for device control and shown as symbols; shutdown waits for the result and status threads to
 * exit before closing.
 */
namespace Peldetix.Firmware.WR50
{
    using Microsoft.WindowsCE.Forms;
    using Peldetix.DataAdapter.Format;
    using static Peldetix.Firmware.BaseBoards.ActualBoard;
    using Peldetix.Firmware.WR50.Commands;
    using static Peldetix.Firmware.WR50.Commands.PCU;
    using static Peldetix.Firmware.WR50.Commands.WR14;
    using Peldetix.Firmware.WR50.DevControl;
    using Peldetix.Firmware.WR50.Drivers;
    using Peldetix.Firmware.WR50.Measurement;
    using Peldetix.Firmware.WR50.RLength;
    using Peldetix.Firmware.WR50.ResWR;
    using Peldetix.Firmware.WR50.Settings;
    using Peldetix.Library.CE;
    using Peldetix.Library.CE.Controls;
    using Peldetix.Library.CE.Forms;
    using System;
    using System.Diagnostics;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Threading;
    using System.Windows.Forms;

    public partial class Main : ExtendedForm
    {
        /// <summary>
        /// Redraws the status area and button states from the ATOS and WR system status. It redraws
        /// only when forced, when the ATOS status differs from the last one seen, or when the
        /// device status changed. The Continuous-mode check at the end runs on every call that gets
        /// past the guard, even when nothing is redrawn.
        /// </summary>
        private void RefreshStatus(bool bForceRefresh)
        {
            // Guard against nested runs: Application.DoEvents and the message box below can
            // dispatch events that call back in. A call that arrives while one is already running
            // returns without doing anything.
            if (!this._RefreshingState)
            {
                this._RefreshingState = true;
                // ATOS status drives most of the display, while the WR system status decides
                // start, demag and interval store enablement and the board flash.
                Status status = this._dc.GetStatus(DeviceControl.eWRSystem.ATOS);
                Status wrStatus = this._dc.GetStatus(DeviceControl.eWRSystem.WR);
                bool isSave = status.isSave();
                bool wrIsSave = wrStatus.isSave();
                bool isIntervalMode = this._Mode == MeasurementMode.Interval;
                // Both _LastStatus and _LastDeviceStatus are overwritten inside this block, so the
                // next call redraws only if something changes again.
                if (bForceRefresh || (status != this._LastStatus) || (this._dc.Status != this._LastDeviceStatus))
                {
                    string statusValueText;
                    bool startEnabled;
                    bool storeEnabled;
                    bool demagEnabled;
                    bool stopEnabled;
                    bool printEnabled = false;
                    string strCommandStore = MainRes.Main_CommandStore;
                    bool showMessage;
                    eFunctionStatus functionStatus;
                    bool powerStateAllowsMeasurement;
                    bool channelsEnabled;
                    string message;
                    // Must be read before _LastStatus is replaced. At the end it limits the
                    // warning box and the Problem status to the refresh that first enters a
                    // warning state, not every later redraw of it.
                    bool functionStatusChanged = status.FunctionStatus != this._LastStatus.FunctionStatus;
                    // OnStatusChange fires only when the ATOS safe flag flips, not on every change
                    // of function status.
                    if ((isSave != this._LastStatus.isSave()) && (this.OnStatusChange != null))
                    {
                        this.OnStatusChange(status.FunctionStatus, isSave);
                    }
                    this._LastDeviceStatus = this._dc.Status;
                    this._LastStatus = status;
                    // The board flash follows the WR system: it flashes while that system is not
                    // safe.
                    GetBoard.SetFlash(!wrIsSave);
                    if (!wrIsSave)
                    {
                        // Sleep(0) yields the rest of this time slice to other ready threads.
                        Thread.Sleep(0);
                    }
                    // In Interval mode the timer caption replaces the store caption only while
                    // _ModeIntervalTimer is 0. Otherwise the default store caption set above stays
                    // in place.
                    if (isIntervalMode)
                    {
                        if (this._ModeIntervalTimer == 0)
                        {
                            strCommandStore = MainRes.Main_CommandTimer;
                        }
                    }
                    else
                    {
                        strCommandStore = MainRes.Main_CommandStore;
                    }
                     // Each case below sets every local that is read after the switch, so the
                     // compiler's definite-assignment rule catches a new case that forgets one.
                     functionStatus = status.FunctionStatus;
                    switch (functionStatus)
                    {
                        case eFunctionStatus.Init:
                            statusValueText = MainRes.Main_StatusInit;
                            this.lblStatusText.Text = MainRes.Main_StatusSafe;
                            this.lblStatusText.ForeColor = Color.Black;
                            this.pnlStatus.BackColor = Color.Lime;
                            startEnabled = false;
                            demagEnabled = false;
                            storeEnabled = false;
                            stopEnabled = false;
                            showMessage = false;
                            message = string.Empty;
                            break;

                        case eFunctionStatus.On:
                            statusValueText = MainRes.Main_StatusOn;
                            this.lblStatusText.Text = MainRes.Main_StatusUnsafe;
                            this.lblStatusText.ForeColor = Color.White;
                            this.pnlStatus.BackColor = Color.Red;
                            startEnabled = false;
                            demagEnabled = false;
                            // While On, the store button keeps whatever enabled state it already
                            // has.
                            storeEnabled = this.btnStore.Enabled;
                            stopEnabled = true;
                            showMessage = false;
                            message = string.Empty;
                            // Runs on every redraw that sees On, not only on the first transition
                            // into it.
                            Peldetix.Firmware.WR50.Measurement.SetWRMuxABC3.PowerSupplySwitchedOn();
                            break;

                        case eFunctionStatus.Ramp:
                            statusValueText = MainRes.Main_StatusCharge;
                            this.lblStatusText.Text = MainRes.Main_StatusUnsafe;
                            this.lblStatusText.ForeColor = Color.White;
                            this.pnlStatus.BackColor = Color.Red;
                            startEnabled = false;
                            demagEnabled = false;
                            storeEnabled = false;
                            stopEnabled = true;
                            showMessage = false;
                            message = string.Empty;
                            break;

                        case eFunctionStatus.Off:
                            // Off is shown green and safe when ATOS is safe or when
                            // SuppressUpdateDuringWR14Printing holds. Otherwise it is red and
                            // unsafe, naming the last mux when the protection came from a mux.
                            if (isSave || this.SuppressUpdateDuringWR14Printing())
                            {
                                statusValueText = MainRes.Main_StatusOff;
                                this.lblStatusText.Text = MainRes.Main_StatusSafe;
                                this.lblStatusText.ForeColor = Color.Black;
                                this.pnlStatus.BackColor = Color.Lime;
                            }
                            else
                            {
                                this.lblStatusText.Text = MainRes.Main_StatusUnsafe;
                                this.lblStatusText.ForeColor = Color.White;
                                this.pnlStatus.BackColor = Color.Red;
                                if (this._dc._Result.ATOS.ProtectVonMux)
                                {
                                    statusValueText = "Prot Mux" + this._dc._Result.ATOS.WrMuxLast;
                                }
                                else
                                {
                                    statusValueText = MainRes.Main_StatusOff;
                                }
                            }
                            // Start and demag follow the WR system's safe flag, not the ATOS one
                            // tested just above.
                            startEnabled = wrIsSave;
                            demagEnabled = wrIsSave;
                            // Store is enabled here only in Interval mode, and only when the WR
                            // system is safe.
                            if (isIntervalMode)
                            {
                                storeEnabled = wrIsSave;
                            }
                            else if (this._Mode == MeasurementMode.Continuous)
                            {
                                storeEnabled = false;
                            }
                            else
                            {
                                storeEnabled = false;
                            }
                            stopEnabled = false;
                            showMessage = false;
                            // A pending protection report becomes a one-time message. It is reset
                            // to No right after, so later redraws do not show it again.
                            switch (this._dc._Result.ATOS.ReportProtect)
                            {
                                case DeviceControl.Result.eAtosReport.No:
                                    message = string.Empty;
                                    break;

                                case DeviceControl.Result.eAtosReport.MasterOff:
                                    message = "Master Switch Off";
                                    showMessage = true;
                                    break;

                                default:
                                    string muxName = "WRMux" + this._dc._Result.ATOS.WrMuxLast;
                                    message = muxName + "\r\n" + MainRes.Main_ProtectCircuitActivated;
                                    showMessage = true;
                                    break;
                            }
                            this._dc._Result.ATOS.ReportProtect = DeviceControl.Result.eAtosReport.No;
                            // Print can only become visible from the Off state; every other case
                            // leaves it false.
                            printEnabled = true;
                            break;

                        case eFunctionStatus.ProtectCircuit:
                            // When the WR system itself reports protection, the generic text is
                            // used. Otherwise the source is named: "Mux" plus the last mux when
                            // the protection came from a mux, else "WR" plus the ATOS address.
                            if (wrStatus.FunctionStatus == eFunctionStatus.ProtectCircuit)
                            {
                                message = MainRes.Main_ProtectCircuitActivated;
                                statusValueText = MainRes.Main_StatusProtect;
                                this._dc._Result.ATOS.ReportProtect = DeviceControl.Result.eAtosReport.No;
                            }
                            else
                            {
                                string source;
                                if (this._dc._Result.ATOS.ProtectVonMux)
                                {
                                    source = "Mux" + this._dc._Result.ATOS.WrMuxLast;
                                }
                                else
                                {
                                    source = "WR" + this._dc._Result.ATOS.AtosAdr;
                                }
                                message = source + "\r\n" + MainRes.Main_ProtectCircuitActivated;
                                this._dc._Result.ATOS.ReportProtect = DeviceControl.Result.eAtosReport.No;
                                statusValueText = source + MainRes.Main_StatusProtect;
                            }
                            this.lblStatusText.Text = MainRes.Main_StatusWarning;
                            this.lblStatusText.ForeColor = Color.Black;
                            this.pnlStatus.BackColor = Color.Orange;
                            startEnabled = false;
                            demagEnabled = false;
                            storeEnabled = false;
                            stopEnabled = false;
                            showMessage = true;
                            break;

                        case eFunctionStatus.Emergency:
                            // Same split as ProtectCircuit. A remote unit's emergency gets a
                            // message only while a report is pending, else an empty one. An empty
                            // message still sets Problem below but shows no box.
                            if (wrStatus.FunctionStatus == eFunctionStatus.Emergency)
                            {
                                statusValueText = MainRes.Main_StatusEmergency;
                                message = MainRes.Main_EmergencyPressed;
                            }
                            else
                            {
                                string wrName = "WR" + this._dc._Result.ATOS.AtosAdr;
                                statusValueText = wrName + " Emerg";
                                if (this._dc._Result.ATOS.ReportProtect != DeviceControl.Result.eAtosReport.No)
                                {
                                    message = wrName + ": " + MainRes.Main_EmergencyPressed;
                                }
                                else
                                {
                                    message = "";
                                }
                            }
                            this._dc._Result.ATOS.ReportProtect = DeviceControl.Result.eAtosReport.No;
                            this.lblStatusText.Text = MainRes.Main_StatusWarning;
                            this.lblStatusText.ForeColor = Color.Black;
                            this.pnlStatus.BackColor = Color.Orange;
                            startEnabled = false;
                            demagEnabled = false;
                            storeEnabled = false;
                            stopEnabled = false;
                            showMessage = true;
                            break;

                        // Hot, PowerFail and unknown states all use the orange warning look and
                        // disable every action. Hot and PowerFail also raise a one-time message.
                        case eFunctionStatus.Hot:
                            statusValueText = MainRes.Main_StatusHot;
                            this.lblStatusText.Text = MainRes.Main_StatusWarning;
                            this.lblStatusText.ForeColor = Color.Black;
                            this.pnlStatus.BackColor = Color.Orange;
                            startEnabled = false;
                            demagEnabled = false;
                            storeEnabled = false;
                            stopEnabled = false;
                            showMessage = true;
                            message = MainRes.Main_PowerSupplyIsTooHot;
                            break;

                        case eFunctionStatus.PowerFail:
                            statusValueText = MainRes.Main_StatusPowerFail;
                            this.lblStatusText.Text = MainRes.Main_StatusWarning;
                            this.lblStatusText.ForeColor = Color.Black;
                            this.pnlStatus.BackColor = Color.Orange;
                            startEnabled = false;
                            demagEnabled = false;
                            storeEnabled = false;
                            stopEnabled = false;
                            showMessage = true;
                            message = MainRes.Main_InfoPowerFail;
                            break;

                        default:
                            statusValueText = MainRes.Main_StatusUnknown;
                            this.lblStatusText.Text = MainRes.Main_StatusWarning;
                            this.lblStatusText.ForeColor = Color.Black;
                            this.pnlStatus.BackColor = Color.Orange;
                            startEnabled = false;
                            demagEnabled = false;
                            storeEnabled = false;
                            stopEnabled = false;
                            showMessage = false;
                            message = string.Empty;
                            break;
                    }
                    this.lblStatusValue.Text = statusValueText;
                    // The power-state limit applies only when configured as WR14. There, the two
                    // auxiliary power-on states block start and demag.
                    powerStateAllowsMeasurement = !this._cfg.bWR14 || ((this._dc.WR14PowerState != ePowerStates.ePwrOnAux) && (this._dc.WR14PowerState != ePowerStates.ePwrOnPSAux));
                    // Channels count as enabled only when WRMeasConfig0 is 0 and at least one of
                    // the R1 to R3 visibility boxes is checked. The result is also pushed to
                    // device control as AllWRChannelsDisable.
                    channelsEnabled = this._cfg.WRMeasConfig0.Value == 0;
                    channelsEnabled &= this.chkR1Visible.Checked | (this.chkR2Visible.Checked | this.chkR3Visible.Checked);
                    this._dc.AllWRChannelsDisable = !channelsEnabled;
                    // Start is allowed from the state table or while discharging. It also needs no
                    // device problem, a valid licence, an allowed power state, enabled channels
                    // and an unlocked status.
                    this.btnStart.Enabled = ((startEnabled || (this._dc.Status == DeviceControl.eDeviceStatus.Discharge)) && ((!this._dc.HasProblem() && this._WR50Licensed) && powerStateAllowsMeasurement && channelsEnabled)) && !status.Locked;
                    // Demag needs the same conditions as start, except discharging does not count,
                    // and additionally needs bWR50_12.
                    this.btnEnableDemag((demagEnabled && this._WR50Licensed) && (this._cfg.bWR50_12 && powerStateAllowsMeasurement) && (channelsEnabled && !status.Locked));
                    this.btnStore.Enabled = storeEnabled;
                    this.btnEnableStop(stopEnabled);
                    // Print is hidden whenever store is enabled. Otherwise it shows only in the
                    // Off state and in Local remote mode.
                    if (storeEnabled)
                    {
                        this.btnPrint.Visible = false;
                    }
                    else
                    {
                        this.btnPrint.Visible = printEnabled && (this.Remote == RemoteMode.Local);
                    }
                    // While the interval timer is nonzero, the store caption is left as it is.
                    if (this._ModeIntervalTimer == 0)
                    {
                        this.btnStore.Text = strCommandStore;
                    }
                    // Fires only on the refresh that enters a warning state. It marks the device
                    // as Problem, optionally shows the message, and starts tmrControlException.
                    if (showMessage && functionStatusChanged)
                    {
                        this._dc.Status = DeviceControl.eDeviceStatus.Problem;
                        if (this._ShowStatusMsgBox && !string.IsNullOrEmpty(message))
                        {
                            MessageBox1.Show(message, MainRes.Main_StatusWarning, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                        }
                        this.tmrControlException.Enabled = true;
                    }
                    // Lets the form repaint the changed labels and buttons before returning to the
                    // caller's loop.
                    Application.DoEvents();
                }
                // In Continuous mode, with the WR system Off and the store button enabled, device
                // status is forced to Off on every call.
                if ((((this._Mode == MeasurementMode.Continuous) && (wrStatus.FunctionStatus == eFunctionStatus.Off)) && this.btnStore.Enabled)
                    )
                    this._dc.Status = DeviceControl.eDeviceStatus.Off;
                // Cleared only on normal exit; an exception above would leave the guard set.
                this._RefreshingState = false;
            }
        }

        /// <summary>
        /// Reapplies configuration to the form and device control, or shuts the firmware down if
        /// shutdown has started. Mode letters: "S" is Single, "I" is Interval, any other value is
        /// Continuous.
        /// </summary>
        public void RefreshSettings()
        {
            if (Setup.ShutdownInitiated)
            {
                this.ShutdownFirmware();
            }
            else
            {
                // The licence result is cached in _WR50Licensed, which RefreshStatus uses for the
                // start and demag buttons.
                this._WR50Licensed = RentTime.GetInstance().IsValidLicense(RentTimeOption.Firmware);
                this.lblRangeValue.Text = Setup.FormatCurrentRange(this._cfg.MeasurementRange.Value);
                if (this._cfg.ProfilesOn.Value)
                {
                    this.btnShowResults.Text = Peldetix.Firmware.TR.Res.MainRes.MB_btnProfil;
                }
                else
                {
                    this.btnShowResults.Text = Peldetix.Firmware.WR50.ResWR.MainRes.MainForm_btnShowResults;
                }
                if (this._cfg.MeasurementMode.Value == "S")
                {
                    // Single and Continuous clear the interval timer state. Interval leaves a
                    // running timer untouched.
                    this._Mode = MeasurementMode.Single;
                    this.lblModeValue.Text = MainRes.Main_ModeSingle;
                    this._ModeIntervalTimerActivated = false;
                    this._ModeIntervalTimer = 0;
                }
                else if (this._cfg.MeasurementMode.Value == "I")
                {
                    this._Mode = MeasurementMode.Interval;
                    this.lblModeValue.Text = MainRes.Main_ModeInterval;
                }
                else
                {
                    this._Mode = MeasurementMode.Continuous;
                    this.lblModeValue.Text = MainRes.Main_ModeContinuous;
                    this._ModeIntervalTimerActivated = false;
                    this._ModeIntervalTimer = 0;
                }
                if (this._dc != null)
                {
                    // Status is redrawn before the range goes to device control, and again after
                    // the mux captions are refreshed.
                    this.RefreshStatus(true);
                }
                if (this._dc != null)
                {
                    this._dc.Range = this._cfg.MeasurementRange.Value;
                }
                this.RefreshMuxChannelSettings();
                if (this._dc != null)
                {
                    this.RefreshStatus(true);
                    // The length correction factor is recomputed and handed to device control. The
                    // unit strings come from the active entry, or are empty when correction is
                    // inactive.
                    RLenCorr corr = RLenCorr.GetInstance();
                    corr.UpdateLengthCorrectionFactor();
                    this._dc.LengthCorr = corr.LengthCorrectionFactor;
                    if (corr.Active)
                    {
                        this.LenCorrUnit = corr.ActiveRLC().Bez2;
                        this.LenCorrUnitOhneOhm = corr.ActiveRLC().BezOhneOhm;
                    }
                    else
                    {
                        this.LenCorrUnit = string.Empty;
                        this.LenCorrUnitOhneOhm =  string.Empty;
                    }
                }
                this.RefreshSettingsTC();
                this.ctrSysTime.Enable = true;
                this.InitializeAutoStop();
                // Warns when the configured number of U channels differs from the count device
                // control is running with.
                if ((this._dc != null) && (this._cfg.UChannels.Num != this._dc.UUChannels))
                {
                    MessageBox1.Show(MainRes.Main_NumberOfUChannelsChanged, MainRes.Main_ConfigurationChanged, MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                }
            }
        }

        /// <summary>
        /// True only when configured as WR14, a mux provider exists and has something to print, and
        /// the test current is below 0.02. While true, the Off state stays green and the current
        /// bar is frozen.
        /// </summary>
        private bool SuppressUpdateDuringWR14Printing()
        {
            return (this._cfg.bWR14 && (this.MuxProv != null) && 
                (this.MuxProv.SomeThingToPrint() && (this._dc._Result.IU.Itest < 0.02)));
        }

        /// <summary>
        /// Writes the caption for channel indices 0, 1 and 2 into the R1, R2 and R3 title labels.
        /// </summary>
        public void RefreshMuxChannelSettings()
        {
            CtrChSetAll.SetChannelCaption(0, this.lblR1);
            CtrChSetAll.SetChannelCaption(1, this.lblR2);
            CtrChSetAll.SetChannelCaption(2, this.lblR3);
        }

        /// <summary>
        /// Applies four configured colours through chained assignments. Background goes to the
        /// form, the panel colour to the channel panels and status bar, the header colour to the
        /// title panels, remote label, clock and status bar border, and the header text colour to
        /// their labels.
        /// </summary>
        private void UpdateColors()
        {
            this.BackColor = this._cfg.ColorBackground.Value;
            this.pnlR1.BackColor = (this.pnlR2.BackColor = (this.pnlR3.BackColor = (
                this.pnlSetup.BackColor = (this.pnlTempCorrection.BackColor = (
                this.pnlTempResult.BackColor = ((Control) this.sbrMain).BackColor = 
                this._cfg.ColorPanel.Value)))));
            this.pnlR1Title.BackColor = (this.pnlR2Title.BackColor = (this.pnlR3Title.BackColor = (
                this.pnlSetupTitle.BackColor = (this.pnlTempCorrectionTitle.BackColor = (
                this.lblRemoteControl.BackColor = (this.ctrSysTime.BackColor = (
                this.sbrMain.BorderColor = this._cfg.ColorHeader.Value)))))));
            this.lblR1.ForeColor = (this.lblR2.ForeColor = (this.lblR3.ForeColor = (
                this.lblSetupTitle.ForeColor = (this.lblTempCorrectionTitle.ForeColor = (
                this.ctrSysTime.ForeColor = (this.lblRemoteControl.ForeColor = 
                this._cfg.ColorHeaderText.Value))))));
        }

        /// <summary>
        /// Shows the temperature-correction settings and sets the three channel symbols. Invalid
        /// input makes all three InactiveValueNotCorr. When valid, a symbol already at
        /// ActiveValueNotCorr stays there and any other becomes ActiveValueCorr. When disabled, all
        /// three become None.
        /// </summary>
        private void RefreshSettingsTC()
        {
            if (this._cfg.TempCorrEnabled.Value)
            {
                this.lblTempCorrectionValue.Text = this._cfg.TempCorrEnabledText;
                this.lblTempCorrectionValue2.Text = string.Format("{0} / {1}", this._cfg.TempCorrCoefficientText, this._cfg.TempCorrReferenceText);
                bool isValid = this.CheckTempCorrIsValid();
                TempCorrSymbol.Symbol symbolR1 = !isValid ? TempCorrSymbol.Symbol.InactiveValueNotCorr : ((this.ctlTempCorrR1.CurrentSymbol == TempCorrSymbol.Symbol.ActiveValueNotCorr) ? TempCorrSymbol.Symbol.ActiveValueNotCorr : TempCorrSymbol.Symbol.ActiveValueCorr);
                TempCorrSymbol.Symbol symbolR2 = !isValid ? TempCorrSymbol.Symbol.InactiveValueNotCorr : ((this.ctlTempCorrR2.CurrentSymbol == TempCorrSymbol.Symbol.ActiveValueNotCorr) ? TempCorrSymbol.Symbol.ActiveValueNotCorr : TempCorrSymbol.Symbol.ActiveValueCorr);
                TempCorrSymbol.Symbol symbolR3 = !isValid ? TempCorrSymbol.Symbol.InactiveValueNotCorr : ((this.ctlTempCorrR3.CurrentSymbol == TempCorrSymbol.Symbol.ActiveValueNotCorr) ? TempCorrSymbol.Symbol.ActiveValueNotCorr : TempCorrSymbol.Symbol.ActiveValueCorr);
                this.ctlTempCorrR1.CurrentSymbol = symbolR1;
                this.ctlTempCorrR2.CurrentSymbol = symbolR2;
                this.ctlTempCorrR3.CurrentSymbol = symbolR3;
            }
            else
            {
                this.lblTempCorrectionValue.Text = MainRes.Config_TempCorrOff;
                this.lblTempCorrectionValue2.Text = string.Empty;
                this.ctlTempCorrR1.CurrentSymbol = TempCorrSymbol.Symbol.None;
                this.ctlTempCorrR2.CurrentSymbol = TempCorrSymbol.Symbol.None;
                this.ctlTempCorrR3.CurrentSymbol = TempCorrSymbol.Symbol.None;
            }
        }

        /// <summary>
        /// Cycles the running indicator through one to five dots. Starting empty: ".", "..", up to
        /// ".....", then the sixth dot makes length 6 and it resets to ".".
        /// </summary>
        private void RefreshAnimation()
        {
            this.stbPanelRunning.Text += ".";
            if (this.stbPanelRunning.Text.Length > 5)
            {
                this.stbPanelRunning.Text = ".";
            }
        }

        /// <summary>
        /// Updates the battery symbol and low-battery warnings for WR14 and returns false while the
        /// battery is low. With bSwitchOff, key on and safe user actions, it first switches to
        /// local, waits 1000 ms and powers off.
        /// </summary>
        private bool RefresCurrentBat(bool bForce, bool bSwitchOff)
        {
            if (bSwitchOff && (this._dc.WR14KeyOn && DeviceControl.IsSafeUserActions))
            {
                this.Set2LocalWithMessage();
                Thread.Sleep(0x3e8);
                this._dc.WR14PowerOff();
            }
            // A change in power state forces a full status redraw, because the power state gates
            // the start and demag buttons.
            if (this._BatStateOld != this._dc.WR14PowerState)
            {
                this.RefreshStatus(true);
            }
            this._BatStateOld = this._dc.WR14PowerState;
            // Units without a battery never count as low, so the method returns true before any
            // voltage checks.
            if (!this._dc.WR14Type.hasBattery)
            {
                this.batterySymbol1.CurrentSymbol = Peldetix.Controls.eBatterySymbol.None;
                if (this._BatStateMessage != null)
                {
                    this._BatStateMessage.Hide();
                }
                return true;
            }
            // While charging, all low-battery timers and flags are reset, so a later drop must
            // stay low for the full delays again.
            if (this._dc.WR14ChargerOn)
            {
                this.batterySymbol1.CurrentSymbol = Peldetix.Controls.eBatterySymbol.Charging;
                this._BatLow = false;
                this._BatLowStart = DateTime.Now;
                this._BatTooLowStart = DateTime.Now;
                this._BatLowMessage = false;
                this._BatStateMessage.Hide();
            }
            else
            {
                ePowerStates powerState = this._dc.WR14PowerState;
                bool onBattery = (powerState == ePowerStates.ePwrStbyBat) || (powerState == ePowerStates.ePwrOnBat) || (powerState == ePowerStates.ePwrActBat);
                if (!onBattery)
                {
                    this.batterySymbol1.CurrentSymbol = Peldetix.Controls.eBatterySymbol.PS;
                    this._BatStateMessage.Hide();
                }
                else
                {
                    this.batterySymbol1.CurrentSymbol = Peldetix.Controls.eBatterySymbol.Battery;
                    // Below 14000 mV (0x36b0) counts as too low. _BatTooLowStart is reset on every
                    // reading at or above that, so the elapsed time measures an unbroken stretch
                    // below it.
                    if (this._dc.WR14BatCurrentVoltage_mV < 0x36b0)
                    {
                        this._BatLow = true;
                        TimeSpan tooLowDuration = DateTime.Now - this._BatTooLowStart;
                        // After 10 s, or when forced, the warning shows with the remaining time
                        // until switch-off. Example: 25000 ms elapsed gives 40000 - 25000 = 15000
                        // ms.
                        if ((tooLowDuration.TotalMilliseconds >= 10000.0) || bForce)
                        {
                            this._BatStateMessage.ShowText(MainRes2.WR14_BatteryTooLowWarning, 40000.0 - tooLowDuration.TotalMilliseconds);
                            // After 40 s too low, the PCU is switched off and the idle manager's
                            // inactivity is set to 900000. If the WR system is safe, the unit goes
                            // local and powers off after 1000 ms.
                            if (tooLowDuration.TotalMilliseconds > 40000.0)
                            {
                                this._dc.PCUSwitchOff();
                                this._dc._IdleManager.UserInActivity = 900000;
                                if (this._dc.isSafe(DeviceControl.eWRSystem.WR))
                                {
                                    this.Set2LocalWithMessage();
                                    Thread.Sleep(0x3e8);
                                    this._dc.WR14PowerOff();
                                }
                            }
                        }
                    }
                    else if (this._dc.WR14BatCurrentVoltage_mV < 0x3870)
                    {
                        this._BatTooLowStart = DateTime.Now;
                        this._BatLow = true;
                        TimeSpan lowDuration = DateTime.Now - this._BatLowStart;
                        if (((lowDuration.TotalMilliseconds >= 10000.0) && !this._BatLowMessage) || bForce)
                        {
                            this._BatLowMessage = true;
                            this._BatStateMessage.ShowText(MainRes2.WR14_BatteryLowWarning);
                        }
                    }
                    else
                    {
                        // At or above 14448 mV everything is cleared, so both delays start again
                        // from zero next time.
                        this._BatLow = false;
                        this._BatTooLowStart = DateTime.Now;
                        this._BatLowStart = DateTime.Now;
                        this._BatLowMessage = false;
                    }
                }
            }
            // The battery percentage is shown on every battery path; the no-battery case returned
            // earlier.
            this.batterySymbol1.CountCurrent = this._dc.WR14BatCurrentPercent;
            return !this._BatLow;
        }

        /// <summary>
        /// Draws the current bar, scaled so 120 percent fills the full 220-pixel height. Example:
        /// 60 percent gives 220*60/120 = 110 pixels, with the top placed at 220 - 110 = 110. Zero
        /// or less hides the panel. Nothing updates while SuppressUpdateDuringWR14Printing holds.
        /// </summary>
        private void RefreshCurrentBar()
        {
            if (!this.SuppressUpdateDuringWR14Printing())
            {
                int currentPercent = this._dc.GetCurrentPercent();
                int marker = 120;
                this.ctlCurrentBar1.Marker = marker;
                this.ctlCurrentBar1.Value = currentPercent;
                this.ctlCurrentBar1.BringToFront();
                if (currentPercent > 0)
                {
                    int barHeight = (220 * currentPercent) / marker;
                    this.pnlCurrent.Location = new Point(this.pnlCurrent.Left, 220 - barHeight);
                    this.pnlCurrent.Size = new Size(this.pnlCurrent.Width, barHeight);
                    if (!this.pnlCurrent.Visible)
                    {
                        this.pnlCurrent.Visible = true;
                        this.pnlCurrent.BringToFront();
                    }
                }
                else if (this.pnlCurrent.Visible)
                {
                    this.pnlCurrent.Visible = false;
                }
            }
        }

        /// <summary>
        /// Shows the three measured temperatures, then recalculates the correction factor and its
        /// symbols from them.
        /// </summary>
        private void RefreshTemperature()
        {
            this.lblTemperature1.Text = FormatWR.FormatTemperature(this._Result.fTemp1);
            this.lblTemperature2.Text = FormatWR.FormatTemperature(this._Result.fTemp2);
            this.lblTemperature3.Text = FormatWR.FormatTemperature(this._Result.fTemp3);
            this.CalcTempCorr();
            this.RefreshSettingsTC();
        }

        /// <summary>
        /// Runs once Setup.ShutdownInitiated is set. It stops the exception timer and pumps
        /// messages until AuxShutdownCounter reaches 2, the increments made when the result and
        /// status threads leave their loops. Then it closes device control, drops the references,
        /// shows the taskbar and closes the form.
        /// </summary>
        private void ShutdownFirmware()
        {
            this.tmrControlException.Enabled = false;
            while (this.AuxThreadShutdownCounter < 2)
            {
                Application.DoEvents();
                Thread.Sleep(1);
            }
            DeviceControl.GetInstance().Close();
            this._cfg = null;
            this._dc = null;
            Application.DoEvents();
            WinCE.SetTaskBarVisibility(true);
            base.Close();
        }

        /// <summary>
        /// Sends device control a factor of 1 unless correction is enabled and the averaged
        /// temperature is valid. Example: reference 20, coefficient 234.5, average 30 gives
        /// (20+234.5)/(30+234.5) = 254.5/264.5, about 0.962.
        /// </summary>
        private void CalcTempCorr()
        {
            float tempCorr = 1f;
            float fTempAverage;
            if (this._cfg.TempCorrEnabled.Value && this.CheckTempCorrIsValid(out fTempAverage))
            {
                tempCorr = (this._cfg.TempCorrReference.Value + this._cfg.TempCorrCoefficientSelected) / (fTempAverage + this._cfg.TempCorrCoefficientSelected);
            }
            this._dc.TempCorr = tempCorr;
        }
        /// <summary>
        /// Inverts the correction formula to get a temperature from a resistance ratio. Example:
        /// ratio 1.04, reference 20, coefficient 234.5 gives 1.04*254.5 - 234.5, about 30.2.
        /// Returns -30 when temperature display is off or the calculation throws.
        /// </summary>
        private float CalcTempFromRactRef(float Ract, float Rref)
        {
            try
            {
                if (this._cfg.TempShowTempEnabled.Value)
                {
                    float temperature;
                    temperature = (Ract / Rref) * (this._cfg.TempCorrReference.Value + this._cfg.TempCorrCoefficientSelected) - this._cfg.TempCorrCoefficientSelected;
                    return temperature;
                }

            }
            catch { }
            return -30f;

        }

        private bool CheckTempCorrIsValid()
        {
            float fTempAverage;
            return this.CheckTempCorrIsValid(out fTempAverage);
        }

        /// <summary>
        /// Averages the temperatures of the selected channels into fTempAverage. It fails if
        /// correction is not enabled and validated, if any selected T1 to T3 reading is below -30,
        /// or if no channel is selected. The external value from configuration is not
        /// range-checked. Example: T1 at 20 and T3 at 26 selected gives 23.
        /// </summary>
        private bool CheckTempCorrIsValid(out float fTempAverage)
        {
            bool invalidTemperature = false;
            fTempAverage = 0f;
            if (!this._cfg.TempCorrEnabledAndValidated)
            {
                return false;
            }
            int count = 0;
            if (this._cfg.TempCorrChannelT1.Value)
            {
                if(this._Result.fTemp1 < -30)
                {
                    invalidTemperature = true;
                }
                fTempAverage += this._Result.fTemp1;
                count++;
            }
            if (this._cfg.TempCorrChannelT2.Value)
            {
                if (this._Result.fTemp2 < -30)
                {
                    invalidTemperature = true;
                }
                fTempAverage += this._Result.fTemp2;
                count++;
            }
            if (this._cfg.TempCorrChannelT3.Value)
            {
                if(this._Result.fTemp3 < -30)
                {
                    invalidTemperature = true;
                }

                fTempAverage += this._Result.fTemp3;
                count++;
            }
            if (this._cfg.TempCorrChannelTExt.Value)
            {
                fTempAverage += this._cfg.TempCorrTExtTemperature.Value;
                count++;
            }

            // On failure fTempAverage is not divided, so callers must ignore it.
            if (invalidTemperature || count == 0)
            {
                return false;
            }
            fTempAverage /= count;
            return true;
        }

        /// <summary>
        /// Loads stored measurements on a below-normal background thread, so the form stays
        /// responsive while loading.
        /// </summary>
        private void LoadDatabase()
        {
            new Thread(new ThreadStart(this.DatabaseInitThreadProc)) { Priority = ThreadPriority.BelowNormal, Name = "DatabaseInitThreadProc()" }.Start();
        }

        /// <summary>
        /// Waits 1000 ms, loads measurements into the result control with the status bar for
        /// progress, then marshals back to the UI thread. The results button is only enabled after
        /// loading finishes.
        /// </summary>
        private void DatabaseInitThreadProc()
        {
            Thread.Sleep(0x3e8);
            this._ResultCtrl.LoadMeasurements(this.sbrMain);
            base.Invoke(new EventHandler(this.InvokeDatabaseProc));
        }

        /// <summary>
        /// Runs on the UI thread after loading; it enables the results button and puts a licence
        /// warning in the status bar when the firmware licence is invalid.
        /// </summary>
        private void InvokeDatabaseProc(object o, EventArgs ea)
        {
            this.btnShowResults.Enabled = true;
            RentTime instance = RentTime.GetInstance();
            if (!instance.IsValidLicense(RentTimeOption.Firmware))
            {
                this.sbrMain.ShowText(0, MainRes.Main_NoValidLicense);
            }
        }

        /// <summary>
        /// Starts the result, status and debug worker threads. Each blocks on its own device
        /// control signal and then marshals its handler to the UI thread.
        /// </summary>
        private void AuxThreadStart()
        {
            Thread thread = new Thread(new ThreadStart(this.AuxThread_Result));
            thread.Priority = ThreadPriority.Normal;
            thread.Name = "AuxThread_Result()";
            thread.Start();
            thread = new Thread(new ThreadStart(this.AuxThread_Status));
            thread.Priority = ThreadPriority.Normal;
            thread.Name = "AuxThread_Status()";
            thread.Start();
            thread = new Thread(new ThreadStart(this.AuxThreadDebug));
            thread.Priority = ThreadPriority.Normal;
            thread.Name = "AuxThreadDebug()";
            thread.Start();
        }

        /// <summary>
        /// Each pass waits for a new result, runs InvokeProcResult on the UI thread, and, when
        /// Host.SendResults is set, writes the full result response to the last host connection.
        /// The try is inside the loop, so a failing pass is skipped and the loop continues.
        /// </summary>
        private void AuxThread_Result()
        {
            while (true)
            {
                try
                {
                    if (Setup.ShutdownInitiated)
                    {
                        break;
                    }
                    this._dc.AuxThreadResultWaitOne();
                    this.InvokeWorkAround(this, new EventHandler(this.InvokeProcResult), 0x4b0);
                    if (Host.SendResults)
                    {
                        string response;
                        this.HostCommandWork(Host.LastCmdHost, Peldetix.Firmware.WR50.Drivers.Host.Command.GetResultsFull, null, out response);
                        Host.LastCmdHost.WriteLine(response);
                    }
                }
                catch { }
            }
            // This increment, together with the status thread's, is what ShutdownFirmware waits
            // for.
            this.AuxThreadShutdownCounter++;
        }

        /// <summary>
        /// Raised on the UI thread after each new result, with the last measurement data and the
        /// three secondary result labels.
        /// </summary>
        public event delOnNewResults OnNewResults;

        /// <summary>
        /// Order matters: device results are taken first, then demag and debug views, then
        /// temperatures, which also recompute the correction factor. Any exception skips the
        /// remaining steps for this result.
        /// </summary>
        private void InvokeProcResult(object o, EventArgs ea)
        {
            try
            {
                this.DeviceControlNewResult();
                DemagSh.UpdateResults();
                DebugVariables2.UpdateResults();
                this.RefreshTemperature();
                if (this.OnNewResults != null)
                {
                    this.OnNewResults(this._dc.LastMeasurementData,  this.lblR1ValueSh,  this.lblR2ValueSh,  this.lblR3ValueSh);
                }
            }
            catch { }
        }

        /// <summary>
        /// Unlike the result thread, the try wraps the whole loop, so an exception ends the thread;
        /// it still increments the shutdown counter.
        /// </summary>
        private void AuxThread_Status()
        {
            try
            {
                while (true)
                {
                    if (Setup.ShutdownInitiated)
                    {
                        break;
                    }
                    this._dc.AuxThreadStatusWaitOne();
                    this.InvokeWorkAround(this, new EventHandler(this.InvokeProcStatus), 0x4b0);
                }
            }
            catch { }
            this.AuxThreadShutdownCounter++;
        }

        /// <summary>
        /// On each status signal: snapshot check, status handling, then remote start handling, in
        /// that order on the UI thread.
        /// </summary>
        private void InvokeProcStatus(object o, EventArgs ea)
        {
            this.DoSnapScreen();
            this.DeviceControlStatus();
            this.RemoteStartHandler();
        }

        /// <summary>
        /// When enabled in configuration, saves a PNG screenshot on a rising edge of board input 1
        /// or of WR14 contact. The first call only records the levels, because _Initialized is
        /// still false. The file goes under the USB key path with an unpadded time, e.g. 9:05:07
        /// gives Screen_9_5_7.png.
        /// </summary>
        private void DoSnapScreen()
        {
            if (this._cfg.SnapScreen.Value)
            {
                bool input1 = GetBoard.Input1;
                bool wr14InContact = this._dc.WR14InContact;
                if ((((this._TapInputOld != input1) && input1) || ((this._TapInputWR14Old != wr14InContact) && wr14InContact)) && this._Initialized)
                {
                    try
                    {
                        new SnapScreen().SnapScreenFile(string.Format("{3}\\Screen_{0}_{1}_{2}.png", DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second, GetBoard.PathUSBKey), ImageFormat.Png);
                    }
                    catch { }
                }
                this._TapInputOld = input1;
                this._TapInputWR14Old = wr14InContact;
                this._Initialized = true;
            }
        }

        /// <summary>
        /// Same wait-and-marshal loop for debug output. It does not increment AuxShutdownCounter,
        /// so ShutdownFirmware does not wait for it.
        /// </summary>
        private void AuxThreadDebug()
        {
            try
            {
                while (true)
                {
                    if (Setup.ShutdownInitiated)
                    {
                        break;
                    }

                    this._dc.AuxThreadDebugWaitOne();
                    this.InvokeWorkAround(this, new EventHandler(this.InvokeProcDebug), 0x4b0);
                }
            }
            catch { }
        }
    }
}
