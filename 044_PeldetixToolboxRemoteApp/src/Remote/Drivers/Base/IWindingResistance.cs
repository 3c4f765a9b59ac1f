/*
 * Base class for a winding-resistance instrument panel. Derived drivers implement connection, the
 * device commands and GetValues, and publish readings through the protected CurrentResult,
 * CurrentResultInfo, CurrentQualities and CurrentResultDemag setters. Once a device connects, a
 * background thread calls GetValues about every half second. ResultReceived runs UpdateRemoteView
 * on the UI thread, which refreshes the display and decides when readings are stored and when the
 * device is stopped in Single and Interval modes. UI handlers that send commands to the device
 * wrap them in StopGettingRes/StartGettingRes, so a command never overlaps a poll.
 */
using System;
using Peldetix.DataAdapter;
using static Peldetix.DataAdapter.ProfilTypes;
using System.Threading;
using System.Windows.Forms;
using System.Drawing;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.Utils;

namespace Peldetix.Toolbox.RemoteApp.Remote.Drivers.Base
{
    public abstract class IWindingResistance : IWindingResistanceControl
    {
        /// <summary>
        /// Auto-stop time choices in seconds, shown as "N s" in cmbAutoStopT; FillAutoStopBox
        /// selects one by SelASt / 16.
        /// </summary>
        private static readonly Int32[] fAutoStopTimes = new Int32[] { 5, 10, 15, 30, 60 };
        /// <summary>
        /// Relative auto-stop thresholds, shown with the "P" percent format in cmbAutoStopR;
        /// FillAutoStopBox selects one by SelASt % 16.
        /// </summary>
        private static readonly Single[] fAutoStopRelD = new Single[] { 0.002F, 0.001F, 0.0005F, 0.0002F };
        /// <summary>
        /// Interval choices listed in cmbModeIntervalTime; each item carries the number itself as
        /// its value.
        /// </summary>
        private static readonly Int32[] fIntervalTime = new Int32[] { 1, 2, 3, 4, 5, 10, 15, 30, 60, 90, 120 };

        /// <summary>
        /// Fills the combo boxes once, with index 0 for both auto-stop selections, so the first
        /// threshold and the first time are preselected.
        /// </summary>
        public IWindingResistance()
            : base()
        {
            FillAutoStopBox(0);
            FillInterValBox();
        }

        #region Destructor
        ~IWindingResistance()
        {
            // Only drops the reference to the polling thread; stopping the thread is done in
            // OnDeviceDisconnected.
            measureThread = null;
        }
        #endregion

        #region Public Members

        public abstract string Serial { get; }
        
        public abstract Int32 Channels { get; }

        /// <summary>
        /// StartMeasure and btnSetRange_Click pass CurrentRangeApplication, the value parsed from
        /// txtRangeValue.
        /// </summary>
        public abstract void SetRange(Single Range);

        public abstract void SetTempCorrection();

        public abstract void SetLengthCorrection(Boolean enable);

        public abstract void SetMode(Peldetix.DataAdapter.DataAdapter.WRMode Mode);

        /// <summary>
        /// StartMeasure passes AutoStopAct, AutoStopRel and AutoStopTime from the panel settings.
        /// </summary>
        public abstract void SetQuality(Boolean Act, Int32 Rel, Int32 Time);

        /// <summary>
        /// Called by StartMeasure only while Connected and while polling is paused.
        /// </summary>
        protected abstract void Start();
        
        /// <summary>
        /// Receives DemagISoll from the base control when the demagnetisation button is clicked.
        /// </summary>
        protected abstract void StartDemag(float I);

        protected abstract void Stop();

        protected abstract void Demag();

        #region Connection
        public abstract Boolean Connected { get; }
        public abstract void Connect();
        public abstract void Disconnect();
        #endregion

        public event EventHandler DeviceConnected;
        /// <summary>
        /// After raising the event, it clears the stop flag before starting the thread, because the
        /// polling loop exits after its first pass if the flag is still set. The channel checkboxes
        /// follow Channels: with 2 channels, ch1 and ch2 are enabled and checked, and ch3 is
        /// disabled and unchecked.
        /// </summary>
        protected virtual void OnDeviceConnected(EventArgs e)
        {
            //Raise the event
            if (DeviceConnected != null) DeviceConnected(this, e);
            _GettingResStopped = false;
            measureThread = new Thread(new ThreadStart(MeasureTimer_Tick));
            measureThread.Name = "WRMeasure";
            measureThread.Start();
            EnableMeasure(true, true);
            ch1Enable.Checked = ch1Enable.Enabled = (this.Channels > 0);
            ch2Enable.Checked = ch2Enable.Enabled = (this.Channels > 1);
            ch3Enable.Checked = ch3Enable.Enabled = (this.Channels > 2);
        }

        public event EventHandler DeviceDisconnected;
        /// <summary>
        /// Sets the stop flag, disables measuring in the UI and aborts the polling thread.
        /// measureThread is non-null only after OnDeviceConnected has run, so this handler depends
        /// on that order.
        /// </summary>
        protected virtual void OnDeviceDisconnected(EventArgs e)
        {
            //Raise the event
            if (DeviceDisconnected != null) DeviceDisconnected(this, e);
            _GettingResStopped = true;
            EnableMeasure(false, false);
            measureThread.Abort();
        }
        #endregion

        /// <summary>
        /// Gate for the polling thread: while false, the thread waits in its inner loop after
        /// finishing the current GetValues call and does not poll again.
        /// </summary>
        private bool _GettingResEnable = true;
        

        #region Protected Members

        #region Device Events

        /// <summary>
        /// UpdateRemoteView treats Unknown and Off as not measuring. It shows Charge, On and
        /// Discharge as red "Caution", Emergency, Protect and Hot as orange "Warning", and the rest
        /// as lime "Safe".
        /// </summary>
        public enum DeviceStatus
        {
            Unknown = -1,
            Off = 0,
            Charge = 1,
            On = 2,
            Discharge = 3,
            Emergency = 4,
            Protect = 5,
            Hot = 6
        }

        /// <summary>
        /// Immutable snapshot of one reading. FormatRes displays the TC value when the channel's
        /// symbol is ActiveValueCorr and the Pre value otherwise, while Store always saves the TC
        /// values.
        /// </summary>
        public struct DeviceValues
        {
            private DeviceStatus _deviceStatus;
            private float _fCurrent;
            private float _fR1Pre;
            private float _fR2Pre;
            private float _fR3Pre;
            private float _fR1TC;
            private float _fR2TC;
            private float _fR3TC;
            private float _fTemp1;
            private float _fTemp2;
            private float _fTemp3;

            public DeviceValues(DeviceStatus status, float current, float r1Pre, float r2Pre, float r3Pre, float r1TC, float r2TC, float r3TC, float temp1, float temp2, float temp3)
            {
                _deviceStatus = status;
                _fCurrent = current;
                _fR1Pre = r1Pre;
                _fR2Pre = r2Pre;
                _fR3Pre = r3Pre;
                _fR1TC = r1TC;
                _fR2TC = r2TC;
                _fR3TC = r3TC;
                _fTemp1 = temp1;
                _fTemp2 = temp2;
                _fTemp3 = temp3;
            }

            public DeviceStatus Status
            {
                get { return _deviceStatus; }
            }

            public float Current
            {
                get { return _fCurrent; }
            }

            public float R1Pre
            {
                get { return _fR1Pre; }
            }

            public float R2Pre
            {
                get { return _fR2Pre; }
            }

            public float R3Pre
            {
                get { return _fR3Pre; }
            }

            public float R1TC
            {
                get { return _fR1TC; }
            }

            public float R2TC
            {
                get { return _fR2TC; }
            }

            public float R3TC
            {
                get { return _fR3TC; }
            }

            public float Temp1
            {
                get { return _fTemp1; }
            }

            public float Temp2
            {
                get { return _fTemp2; }
            }

            public float Temp3
            {
                get { return _fTemp3; }
            }

            /// <summary>
            /// A resistance that is exactly 0 is left out and a temperature of exactly -100 prints
            /// as "n/c". For example, On status with 0.5 A, R1TC 0.01 and the other values 0 or
            /// -100 gives "Status: On, Current: 0.5000000 A, R1: 0.0100000 Ohm, T1: n/c, T2: n/c,
            /// T3: n/c".
            /// </summary>
            public override string ToString()
            {
                // dont print invalid
                if (Status != DeviceStatus.Unknown)
                {
                    string str = string.Format("Status: {0}, Current: {1:f7} A, ", Status, Current);
                    str += (R1TC != 0) ? string.Format("R1: {0:f7} Ohm, ", R1TC) : string.Empty;
                    str += (R2TC != 0) ? string.Format("R2: {0:f7} Ohm, ", R2TC) : string.Empty;
                    str += (R3TC != 0) ? string.Format("R3: {0:f7} Ohm, ", R3TC) : string.Empty;
                    str += (Temp1 != -100) ? string.Format("T1: {0:0.00} °C, ", Temp1) : "T1: n/c, ";
                    str += (Temp2 != -100) ? string.Format("T2: {0:0.00} °C, ", Temp2) : "T2: n/c, ";
                    str += (Temp3 != -100) ? string.Format("T3: {0:0.00} °C", Temp3) : "T3: n/c";
                    return str;
                }
                else
                {
                    return "Status: unknown";
                }
            }
        }

        public enum DemagResult
        {
            NO = 0,
            OK = 1,
            LowInd = 2,
            Abort = 3,
            TestSetup = 4,
            TestSetupUUCh = 5
        }

        public enum DemagState
        {
            dle = 0,
            Analyzing = 1,
            Prepare = 2,
            Demag = 3
        }

        /// <summary>
        /// Demagnetisation snapshot; UpdateRemoteView enables pgDemagRun for any State other than
        /// dle and shows both fields as enum names.
        /// </summary>
        public struct DeviceValuesDemag
        {
            public DemagState State;
            public DemagResult Result;
            public DeviceValuesDemag(DemagState State, DemagResult Result)
            {
                this.State = State;
                this.Result = Result;
            }
        }

        /// <summary>
        /// Only Good (0) counts as acceptable in CurrentQualitiesOK; SetAutoStop maps the values to
        /// green, yellow, red and transparent.
        /// </summary>
        public enum DeviceQuality
        {
            Good = 0,
            Fair = 1,
            Poor = 2,
            None = 3
        }

        public struct DeviceQualities
        {
            public DeviceQuality QualityCh1;
            public DeviceQuality QualityCh2;
            public DeviceQuality QualityCh3;
            public DeviceQualities(DeviceQuality QualityCh1, DeviceQuality QualityCh2, DeviceQuality QualityCh3)
            {
                this.QualityCh1 = QualityCh1;
                this.QualityCh2 = QualityCh2;
                this.QualityCh3 = QualityCh3;
            }
        }

        /// <summary>
        /// UpdateRemoteView uses only Itest, scaled by 1000, for the current progress bar.
        /// </summary>
        public struct DeviceInformations
        {
            public float Itest;
            public float Utest;
            public float UCh1;
            public float UCh2;
            public float UCh3;
            public DeviceInformations(float Itest, float Utest, float UCh1, float UCh2, float UCh3)
            {
                this.Itest = Itest;
                this.Utest = Utest;
                this.UCh1 = UCh1;
                this.UCh2 = UCh2;
                this.UCh3 = UCh3;
            }
        }

        #endregion

        public event EventHandler MeasureStarted;

        protected virtual void OnMeasureStarted(EventArgs e)
        {
            //Raise the event
            if (MeasureStarted != null) MeasureStarted(this, e);
            EnableMeasure(false, true);
        }


        public event EventHandler MeasureEnded;

        /// <summary>
        /// The store button stays enabled after a run only in Interval mode, where it toggles the
        /// interval timer rather than storing.
        /// </summary>
        protected virtual void OnMeasureEnded(EventArgs e)
        {
            //Raise the event
            if (MeasureEnded != null) MeasureEnded(this, e);
            btnStore.Enabled = WRModeCode.ToMode(CurrentMeasurement.Mode) == Peldetix.DataAdapter.DataAdapter.WRMode.Interval;
            EnableMeasure(true, true);
        }


        /// <summary>
        /// Mode of the selected measurement record, which can differ from the mode the device
        /// itself is set to.
        /// </summary>
        protected Peldetix.DataAdapter.DataAdapter.WRMode CurrentMeasurementMode
        {
            get { return WRModeCode.ToMode(CurrentMeasurement.Mode); }
        }


        protected System.Threading.Thread measureThread;

        public IControl Control
        {
            get { return (IControl)base.Control; }
        }


        private DeviceValues _CurrentResult;

        private DeviceValuesDemag _CurrentResultDemag;

        private DeviceInformations _CurrentResultInfo;

        private IWindingResistance.DeviceQualities _CurrentQualities;

        /// <summary>
        /// These snapshots are written by derived drivers and read on the UI thread by
        /// UpdateRemoteView; each assignment replaces the whole struct.
        /// </summary>
        protected DeviceValues CurrentResult
        {
            get { return _CurrentResult; }
            set { _CurrentResult = value; }
        }

        protected DeviceValuesDemag CurrentResultDemag
        {
            get { return _CurrentResultDemag; }
            set { _CurrentResultDemag = value; }
        }

        protected DeviceInformations CurrentResultInfo
        {
            get { return _CurrentResultInfo; }
            set { _CurrentResultInfo = value; }
        }

        protected IWindingResistance.DeviceQualities CurrentQualities
        {
            get { return _CurrentQualities; }
            set { _CurrentQualities = value; }
        }

        /// <summary>
        /// Returns false only when auto-stop is checked and some enabled channel has a quality
        /// other than Good. For example, with auto-stop on, ch1 Good and ch2 Fair, it returns
        /// false; if ch2 is unchecked, it returns true. With auto-stop off, it always returns true.
        /// </summary>
        protected Boolean CurrentQualitiesOK
        {
            get
            {
                if (this.chkAutoStopAct.Checked && (
                    (ch1Enable.Checked && ((int)CurrentQualities.QualityCh1) != 0) ||
                    (ch2Enable.Checked && ((int)CurrentQualities.QualityCh2) != 0) ||
                     (ch3Enable.Checked && ((int)CurrentQualities.QualityCh3) != 0)))
                    return false;
                else return true;
            }
        }

        /// <summary>
        /// Range reported by the device, in amperes as formatted by UpdateRemoteView; it also sets
        /// the progress bar maximum and is stored with each result.
        /// </summary>
        protected Single CurrentRangeDevice;

        protected Single CurrentRangeApplication
        {
            // Parsed from the text box with the current culture, so non-numeric text throws a
            // FormatException to the caller.
            get { return Convert.ToSingle(txtRangeValue.Text); }
        }

        /// <summary>
        /// Events fire only when the value changes. On a false-to-true change in Interval mode, an
        /// activated but not yet running timer is started here, and _measurementStart takes the
        /// timer start so every row of that interval run shares one start time.
        /// </summary>
        protected bool Measuring
        {
            get
            {
                return _Measuring;
            }
            set
            {
                if (value != _Measuring)
                {
                    if (value)
                    {
                        OnMeasureStarted(null);
                        if (ApplicationMode ==
             DataAdapter.DataAdapter.WRMode.Interval)
                        {
                            if (_ModeIntervalTimerActivated && _ModeIntervalTimer == 0)
                            {
                                _ModeIntervalStartTime = DateTime.Now;
                                _ModeIntervalTimer = 1;
                                _ModeIntervalStartTimeTicks = System.Environment.TickCount;
                            }
                            _measurementStart = (_ModeIntervalTimer == 0) ? DateTime.Now :
             _ModeIntervalStartTime;
                        }
                        else
                        {
                            _measurementStart =
             DateTime.Now;
                        }
                    }
                    else
                    {
                        this.OnMeasureEnded(null);
                    }
                }
                _Measuring = value;
            }
        }

        private delegate void UpdateRemote();
        /// <summary>
        /// Must run on the UI thread because it touches controls; ResultReceived marshals it there
        /// with Invoke.
        /// </summary>
        private void UpdateRemoteView()
        {
            // Measuring only if device is in right status
            Measuring = !(CurrentResult.Status == IWindingResistance.DeviceStatus.Unknown ||
        CurrentResult.Status == IWindingResistance.DeviceStatus.Off);
            Color color = Color.Lime;
            String statusText = "Safe";
            switch (CurrentResult.Status)
            {
                case IWindingResistance.DeviceStatus.Charge:
                case IWindingResistance.DeviceStatus.On:
                case IWindingResistance.DeviceStatus.Discharge:
                    statusText = "Caution";
                    color = Color.Red;
                    break;
                case IWindingResistance.DeviceStatus.Emergency:
                case IWindingResistance.DeviceStatus.Protect:
                case IWindingResistance.DeviceStatus.Hot:
                    color = Color.Orange;
                    statusText = "Warning";
                    break;
            }
            lblStatusText.Text = statusText;
            pnlStatus.BackColor = color;

            String message = string.Empty;
            switch (CurrentResult.Status)
            {
                case IWindingResistance.DeviceStatus.Emergency:
                    message = "Emergency Pressed!";
                    break;
                case IWindingResistance.DeviceStatus.Protect:
                    message = "Protect Circuit activated!";
                    break;
                case IWindingResistance.DeviceStatus.Hot:
                    message = "Temperature too high!";
                    break;
            }

            if (String.IsNullOrEmpty(message))
                HideMessage();
            else
                ShowMessage("Warning", message);

            lblStatusValue.Text = CurrentResult.Status.ToString();
            lblRangeValue.Text = CurrentRangeDevice.ToString("0.## A");
            // The progress bar works in thousandths: a range of 2.5 gives a maximum of 2500, and
            // Itest 1.2344 gives 1234.
            pBCurrent.Properties.Maximum = Convert.ToInt32(CurrentRangeDevice * 1000);
            pBCurrent.EditValue = Convert.ToInt32(this.CurrentResultInfo.Itest * 1000);

            #region Temperatures
            lblTemperature1.Text = Peldetix.DataAdapter.Format.FormatWR.FormatTemperature(CurrentResult.Temp1);
            lblTemperature2.Text = Peldetix.DataAdapter.Format.FormatWR.FormatTemperature(CurrentResult.Temp2);
            lblTemperature3.Text = Peldetix.DataAdapter.Format.FormatWR.FormatTemperature(CurrentResult.Temp3);
            #endregion

            #region W1

            lblR1Value.Text = (FormatRes( CurrentResult.Current, CurrentRangeDevice,
             CurrentResult.R1Pre, CurrentResult.R1TC, this.tempCorrCh1.CurrentSymbol));
            #endregion

            #region W2

            lblR2Value.Text = (FormatRes(CurrentResult.Current, CurrentRangeDevice,
             CurrentResult.R2Pre, CurrentResult.R2TC, this.tempCorrCh2.CurrentSymbol));
            #endregion

            #region W3
            lblR3Value.Text = (FormatRes(CurrentResult.Current, CurrentRangeDevice,
             CurrentResult.R3Pre, CurrentResult.R3TC, this.tempCorrCh3.CurrentSymbol));
            #endregion

            //Qualities
            SetAutoStop(this.autoStopCh1, this.CurrentQualities.QualityCh1);
            SetAutoStop(this.autoStopCh2, this.CurrentQualities.QualityCh2);
            SetAutoStop(this.autoStopCh3, this.CurrentQualities.QualityCh3);

            // In Interval mode the button toggles the timer and is usable only between runs; in
            // the other modes it stores a reading and is usable only while measuring.
            if (WRModeCode.ToMode(this.CurrentMeasurement.Mode) ==
         DataAdapter.DataAdapter.WRMode.Interval)
                btnStore.Enabled = !_Measuring;
            else
                btnStore.Enabled = _Measuring;


            // Demagnetisation
            pgDemagRun.Enabled = (this.CurrentResultDemag.State != DemagState.dle) ? true : false;
            this.lblDemagResult.Text = this.CurrentResultDemag.Result.ToString();
            this.lblDemagStep.Text = this.CurrentResultDemag.State.ToString();
            //Buttons

            if (WRModeCode.ToMode(CurrentMeasurement.Mode) ==
     Peldetix.DataAdapter.DataAdapter.WRMode.Interval)
            {
                // Shows the elapsed interval time on the button; the first refresh after
                // activation records the start if Measuring has not done so already.
                if (_ModeIntervalTimerActivated)
                {
                    if (_ModeIntervalTimer == 0)
                    {
                        _ModeIntervalStartTime = DateTime.Now;
                        _ModeIntervalTimer = 1;
                        _ModeIntervalStartTimeTicks =
         System.Environment.TickCount;
                    }
                    TimeSpan ts = DateTime.Now - _ModeIntervalStartTime;
                    // Convert.ToInt32 rounds, so 75.6 s gives 76. Values of 0 are not written back
                    // so that the timer keeps a non-zero value and is still treated as running
                    // during its first half second.
                    int sig = Convert.ToInt32(ts.TotalSeconds);
                    if (sig > 0) _ModeIntervalTimer = sig;

                    // Drops fractional seconds before display, so 75.6 s shows as 00:01:15.
                    ts = new TimeSpan(ts.Days, ts.Hours, ts.Minutes, ts.Seconds);
                    btnStore.Text = ts.ToString();

                }
                else
                {
                    btnStore.Text = "Timer";
                }
            }

            // Automatic storing happens only after StartMeasure has set measureStarted and while
            // the device reports On.
            if (this.measureStarted)
            {
                if (this.CurrentResult.Status == IWindingResistance.DeviceStatus.On)
                {
                    if (this.ApplicationMode == Peldetix.DataAdapter.DataAdapter.WRMode.Single)
                    {
                        // Single mode stores one reading as soon as the qualities are acceptable,
                        // then stops the device and clears the flag so no second store follows.
                        if (CurrentQualitiesOK)
                        {
                            Store();
                            Stop();
                            this.measureStarted = false;
                        }
                    }
                    else if (ApplicationMode == DataAdapter.DataAdapter.WRMode.Interval)
                    {
                        DateTime now = DateTime.Now;
                        // Before the first interval store, while auto-stop is checked and quality
                        // is not yet acceptable, the next store time is pinned to now, so the
                        // first store happens on the first acceptable refresh.
                        if (!this._IntervalAlreadyStarted && this.chkAutoStopAct.Checked && !this.CurrentQualitiesOK)
                        {
                            _NextAutoMeasurement = now;
                            return;
                        }
                        else
                        {
                            _IntervalAlreadyStarted = true;
                        }
                        if (_NextAutoMeasurement <= now && CurrentQualitiesOK)
                        {
                            _NextAutoMeasurement = now;
                            TimeSpan ts = now -
         _ModeIntervalStartTime;
                            Store();
                            // Aligns the next store to the grid counted from the interval start.
                            // With IntervalTime 10 and 23 s elapsed, intervalsDone is 2.3 and
                            // rounds up to 3, so the next store is at start + 30 s; at exactly 20
                            // s it uses now, and the loop below moves it to now + 10 s.
                            if (FixIntervalTime)
                            {
                                double intervalsDone;
                                try
                                {
                                    intervalsDone = ts.TotalSeconds / IntervalTime;
                                }
                                catch
                                {
                                    intervalsDone = 0;
                                }
                                int dr = (int)Math.Ceiling(intervalsDone);
                                if (dr != intervalsDone)
                                {
                                    _NextAutoMeasurement =
         _ModeIntervalStartTime +
                                        TimeSpan.FromSeconds((dr * IntervalTime));
                                }
                                else
                                {
                                    _NextAutoMeasurement = now;
                                }
                            }
                            // Moves the next time past now in whole IntervalTime steps. Without
                            // FixIntervalTime it starts from now, so the next store is now +
                            // IntervalTime.
                            while (_NextAutoMeasurement <= now)
                            {
                                _NextAutoMeasurement +=
         TimeSpan.FromSeconds(IntervalTime);
                            }
                            // Stops once IntervalCount stores have been made since StartMeasure;
                            // an IntervalCount of 0 or less never stops on count.
                            if ((_StoreCounter >= IntervalCount)
         && (IntervalCount > 0))
                            {
                                this.Stop();
                                this.measureStarted = false;
                            }
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Chooses the TC value when the channel shows the active-correction symbol, and the Pre
        /// value otherwise.
        /// </summary>
        private string FormatRes(float Current, float Range, float RPre, float RTC, TempCorrSymbol.Symbol Symbol)
        {
            if (Symbol == TempCorrSymbol.Symbol.ActiveValueCorr)
            {
                return Peldetix.DataAdapter.Format.FormatWR.FormatWR50.FormatResult(Current, RTC, Range);
            }
            else
            {
                return Peldetix.DataAdapter.Format.FormatWR.FormatWR50.FormatResult(Current, RPre, Range);
            }
        }

        private void SetAutoStop(AutoStopSymbol Symbol, DeviceQuality Quality)
        {
            switch (Quality)
            {
                case IWindingResistance.DeviceQuality.Good:
                    Symbol.CenterColor = Color.Green;
                    break;
                case IWindingResistance.DeviceQuality.Poor:
                    Symbol.CenterColor = Color.Red;
                    break;
                case IWindingResistance.DeviceQuality.Fair:
                    Symbol.CenterColor = Color.Yellow;
                    break;
                case IWindingResistance.DeviceQuality.None:
                    Symbol.CenterColor = Color.Transparent;
                    break;
            }
        }
        /// <summary>
        /// Invoke blocks the calling thread until UpdateRemoteView has run on the UI thread.
        /// Exceptions from it, for example after the window handle is gone, are swallowed so the
        /// caller continues with NewResult.
        /// </summary>
        public void ResultReceived()
        {
            UpdateRemote del = new UpdateRemote(UpdateRemoteView);
            try
            {
                this.Invoke(del);
            }
            catch { }
            NewResult();
        }

        bool _Measuring;
        public void NewResult()
        {
            if (CurrentResult.Status == IWindingResistance.DeviceStatus.On)
            {
                if (CurrentMeasurementMode == Peldetix.DataAdapter.DataAdapter.WRMode.Single)
                {
                    return;
                }
                if (CurrentMeasurementMode == Peldetix.DataAdapter.DataAdapter.WRMode.Multi)
                {

                }
                else if (CurrentMeasurementMode == Peldetix.DataAdapter.DataAdapter.WRMode.Interval)
                {

                }
            }
        }

        private void SetModeIntervalEnabled(bool enable)
        {
        }


        /// <summary>
        /// Closes the gate, then pumps UI messages every 10 ms until the polling thread reports it
        /// is idle. Pumping matters because a poll in progress may be blocked in Invoke waiting for
        /// this UI thread. If the thread is in its 500 ms sleep, the wait lasts until its next
        /// GetValues call has finished.
        /// </summary>
        protected void StopGettingRes()
        {
            _GettingResEnable = false;
            do
            {
                Thread.Sleep(10);
                Application.DoEvents();
            } while (_gettingRes);
        }

        protected void StartGettingRes()
        {
            _GettingResEnable = true;
        }

        /// <summary>
        /// Captions copied at start so that every store of a run uses the terminals chosen when the
        /// run began.
        /// </summary>
        protected WindingTerminalType _R1Caption;
        protected WindingTerminalType _R2Caption;
        protected WindingTerminalType _R3Caption;

        protected DateTime _measurementStart;

        /// <summary>
        /// The order matters: captions and symbols are set first, polling is paused before any
        /// command, and polling resumes in finally even if a command throws. The device is always
        /// put in Multi mode, and single or interval behaviour comes from UpdateRemoteView.
        /// </summary>
        private void StartMeasure()
        {
            _R1Caption = R1Caption;
            _R2Caption = R2Caption;
            _R3Caption = R3Caption;
            btnStore.Enabled = true;
            if (TCTEnabled)
            {
                tempCorrCh1.CurrentSymbol = TempCorrSymbol.Symbol.ActiveValueCorr;
                tempCorrCh2.CurrentSymbol = TempCorrSymbol.Symbol.ActiveValueCorr;
                tempCorrCh3.CurrentSymbol = TempCorrSymbol.Symbol.ActiveValueCorr;
            }
            else
            {
                tempCorrCh1.CurrentSymbol = TempCorrSymbol.Symbol.None;
                tempCorrCh2.CurrentSymbol = TempCorrSymbol.Symbol.None;
                tempCorrCh3.CurrentSymbol = TempCorrSymbol.Symbol.None;
            }

            StopGettingRes();

            try
            {
            if (this.Connected)
            {
                this.SetRange(CurrentRangeApplication);
                this.SetTempCorrection();
                this.SetLengthCorrection(false);

                this.SetMode(DataAdapter.DataAdapter.WRMode.Multi);
                this.SetQuality(AutoStopAct, AutoStopRel, this.AutoStopTime);
                // Resets the count used by the interval stop condition; manual stores through
                // btnStore_Click also increase it.
                _StoreCounter = 0;
                if (WRModeCode.ToMode(CurrentMeasurement.Mode) ==
         Peldetix.DataAdapter.DataAdapter.WRMode.Interval)
                {
                    _ModeIntervalTimerActivated = true;
                }
                Start();
                this.measureStarted = true;
            }
            }
            finally
            {
                StartGettingRes();
            }
        }

        private DateTime _NextAutoMeasurement;

        private DateTime _ModeIntervalStartTime;

        private int _StoreCounter;

        private bool _IntervalAlreadyStarted;

        /// <summary>
        /// Writes one row per enabled channel and counts one store per call, however many channels
        /// are enabled.
        /// </summary>
        private void Store()
        {
            StoreResult(_R1Caption, CurrentResult.R1TC, CurrentResult.Temp1, CurrentResult.Temp2,  CurrentResult.Temp3,  TCTExtValue, CurrentResult.Current, ch1Enable.Checked);
            StoreResult(_R2Caption, CurrentResult.R2TC, CurrentResult.Temp1, CurrentResult.Temp2, CurrentResult.Temp3, TCTExtValue, CurrentResult.Current, ch2Enable.Checked);
            StoreResult(_R3Caption, CurrentResult.R3TC, CurrentResult.Temp1, CurrentResult.Temp2, CurrentResult.Temp3,  TCTExtValue, CurrentResult.Current, ch3Enable.Checked);
            _StoreCounter++;
        }

        /// <summary>
        /// Picks the current tap from the tap changer matching the winding side; any other side
        /// leaves the tap null. The row is dated with the measurement start and TimeRel holds the
        /// elapsed whole seconds as text, for example 42.6 s gives "43". Disabled channels write
        /// nothing.
        /// </summary>
        private void StoreResult(WindingTerminalType Caption, Single R, Single Temp1, Single Temp2, Single Temp3, Single TempExt, Single Current, Boolean enable)
        {
            if (enable)
            {
                TrafoProfilStructure.SetupTapsRow tap = null;
                switch (Caption.WindingType)
                {
                    case DataAdapter.DataAdapter.WS.Primary:
                        tap = tapChangerPrim.CurrentTap;
                        break;
                    case DataAdapter.DataAdapter.WS.Secondary:
                        tap = tapChangerSec.CurrentTap;
                        break;
                    case DataAdapter.DataAdapter.WS.Tertiary:
                        tap = tapChangerTer.CurrentTap;
                        break;
                }

                TrafoProfilStructure.WRResultsRow wr = this.Transformer.AddResultWR(this.CurrentMeasurement, _measurementStart, tap,
                     "0", Caption.Terminal, Temp1, Temp2, Temp3, 0, 0, R, string.Empty, R, Current, CurrentRangeDevice, string.Empty);

                TimeSpan ts = DateTime.Now - _measurementStart;
                wr.Date = _measurementStart;
                wr.TimeRel = Convert.ToInt32(ts.TotalSeconds).ToString();
                wr.TempExt = TempExt;
            }
        }
        /// <summary>
        /// Measuring is enabled only when a device is connected, and the mode selector follows the
        /// selected record.
        /// </summary>
        public override void SelectMeasurement()
        {
            base.SelectMeasurement();
            this.EnableMeasure(true, this.Connected);
            this.SelectMode(WRModeCode.ToMode(this.CurrentMeasurement.Mode));
        }
        protected override void btnStart_Click(object sender, EventArgs e)
        {
            // Starting is allowed only when the license check passes for this device's serial;
            // otherwise a message box is shown.
            if (Config.getInstance().CheckLicense(this.Serial))
                this.StartMeasure();
            else
                DevExpress.XtraEditors.XtraMessageBox.Show(MainRes.Device_InvalidLicense_Message, MainRes.Device_InvalidLicense_Title,System.Windows.Forms.MessageBoxButtons.OK);
        }
        protected override void btnDemagStart_Click(object sender, EventArgs e)
        {
            if (Config.getInstance().CheckLicense(this.Serial))
            {
                // The demagnetisation command is sent with polling paused, like every other device
                // command.
                this.StopGettingRes();
                this.StartDemag(base.DemagISoll);
                this.StartGettingRes();
            }
            else
                DevExpress.XtraEditors.XtraMessageBox.Show(MainRes.Device_InvalidLicense_Message, MainRes.Device_InvalidLicense_Title,System.Windows.Forms.MessageBoxButtons.OK);
        }

        protected override void btnDemagStop_Click(object sender, System.EventArgs e)
        {
            // Stops the measurement first, then lets the base control handle its own
            // demagnetisation stop.
            this.btnStop_Click(sender, e);
            base.btnDemagStop_Click(sender, e);
        }

        /// <summary>
        /// State of the interval timer: _ModeIntervalTimer is 0 while the timer is not running and
        /// holds the rounded elapsed seconds once it runs; _ModeIntervalTimerActivated is the
        /// request to run it.
        /// </summary>
        private bool _ModeIntervalPreStartTimer;
        private int _ModeIntervalStartTimeTicks;
        private int _ModeIntervalTimer;
        private bool _ModeIntervalTimerActivated;
        private bool _GettingResStopped = false;


        /// <summary>
        /// In Single and Multi modes this stores the current reading. In Interval mode, the first
        /// press only activates the timer, which starts on the next refresh. A press while it runs
        /// asks for confirmation, and Yes resets the timer to 0.
        /// </summary>
        protected override void btnStore_Click(object sender, EventArgs e)
        {
            switch (ApplicationMode)
            {

                case Peldetix.DataAdapter.DataAdapter.WRMode.Single:
                    Store();
                    break;
                case Peldetix.DataAdapter.DataAdapter.WRMode.Multi:
                    Store();
                    break;
                case Peldetix.DataAdapter.DataAdapter.WRMode.Interval:
                    if (_ModeIntervalTimer == 0)
                    {
                        _ModeIntervalTimerActivated = true;
                        _ModeIntervalPreStartTimer = true;
                    }
                    else
                        if (DevExpress.XtraEditors.XtraMessageBox.Show(MainRes.Main_IntervalMeasurementStopConfirmation, MainRes.Main_IntervalMeasurementStopConfirmationTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                    {
                        _ModeIntervalTimerActivated = false;
                        _ModeIntervalTimer = 0;
                        _ModeIntervalPreStartTimer = false;
                    }

                    break;
            }
        }
        /// <summary>
        /// measureStarted is cleared here as well, so no automatic store follows a manual stop.
        /// </summary>
        protected override void btnStop_Click(object sender, EventArgs e)
        {
            StopGettingRes();
            Stop();
            this.measureStarted = false;
            StartGettingRes();
        }

        protected override void btnSetRange_Click(object sender, EventArgs e)
        {
            StopGettingRes();
            try
            {
                this.SetRange(CurrentRangeApplication);
            }
            finally
            {
                StartGettingRes();
            }
        }

        /// <summary>
        /// Set by StartMeasure and cleared on manual stop or when automatic storing finishes; it
        /// gates every automatic store in UpdateRemoteView.
        /// </summary>
        bool measureStarted = false;



        protected override void OnHandleDestroyed(EventArgs e)
        {
            base.OnHandleDestroyed(e);
        }

        protected override void OnLeave(EventArgs e)
        {
            base.OnLeave(e);
        }

        /// <summary>
        /// SelASt packs two indices: % 16 selects the threshold and / 16 selects the time, each
        /// clamped to the last item. For example, 35 gives threshold index 3 and time index 2 (15
        /// s).
        /// </summary>
        protected void FillAutoStopBox(int SelASt)
        {
            cmbAutoStopR.Properties.Items.Clear();

            foreach (Single fAutoStopRel in fAutoStopRelD)
            {
                cmbAutoStopR.Properties.Items.Add(new ImageComboBoxItem(" " + fAutoStopRel.ToString("P"), fAutoStopRel));
            }

            cmbAutoStopT.Properties.Items.Clear();

            foreach (Int32 fAutoStopTime in fAutoStopTimes)
            {
                cmbAutoStopT.Properties.Items.Add(new ImageComboBoxItem(fAutoStopTime.ToString() + " s", fAutoStopTime));
            }

            this.cmbAutoStopR.SelectedIndex = Math.Min(cmbAutoStopR.Properties.Items.Count - 1, SelASt % 16);
            this.cmbAutoStopT.SelectedIndex = Math.Min(cmbAutoStopT.Properties.Items.Count - 1, SelASt / 16);
        }

        /// <summary>
        /// Only fills the items; no selection is made here.
        /// </summary>
        protected void FillInterValBox()
        {
            cmbModeIntervalTime.Properties.Items.Clear();
            foreach (Int32 fAutoival in fIntervalTime)
            {
                cmbModeIntervalTime.Properties.Items.Add(new ImageComboBoxItem(fAutoival.ToString(), fAutoival));
            }
        }
        #endregion

        /// <summary>
        /// Set by the polling thread while it is in a poll cycle; StopGettingRes waits for it to
        /// turn false.
        /// </summary>
        Boolean _gettingRes;
        /// <summary>
        /// Each pass polls once when a measurement is selected and the device is connected. It then
        /// marks itself idle and waits while the gate is closed, marks itself busy again, and
        /// sleeps 500 ms. The loop exits after the pass in which _GettingResStopped is seen as
        /// true. With no measurement selected, it stays idle and only sleeps.
        /// </summary>
        private void MeasureTimer_Tick()
        {
            _gettingRes = true;
            do
            {
                if (this.CurrentMeasurement != null)
                {
                    if (Connected)
                    {
                        this.GetValues();
                    }
                    Thread.Sleep(1);
                    do
                    {
                        Thread.Sleep(1);
                        _gettingRes = false;
                    } while (!_GettingResEnable);
                    _gettingRes = true;
                }
                else
                {
                    _gettingRes = false;
                }
                Thread.Sleep(500);
            } while (_GettingResStopped == false);
        }

        #region Abstract Members

        protected abstract DeviceStatus GetState();
        protected abstract Boolean IsSafe { get; }
        /// <summary>
        /// Called only by the polling thread, and only while Connected is true and a measurement is
        /// selected.
        /// </summary>
        protected abstract void GetValues();

        #endregion
    }
}
