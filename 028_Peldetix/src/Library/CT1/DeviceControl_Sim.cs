/*
 * Simulates the CT1 measuring device without hardware, behind the same IDeviceControl surface. One
 * lazily created instance runs a WinForms timer every 100 ms: the timer moves the state from Init
 * to Ready, and after StartMeasurement has switched it to Working, the timer counts simulated
 * milliseconds and emits fixed phase-A turns-ratio results before returning to Ready. Callers
 * follow progress through the MeasureStarted, GotResult and MeasureEnded events, and Stop ends a
 * run early. The relay, parameter, self-test and logging entry points have empty bodies, and the
 * two filter flags always read false.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading;
using SerialDriver = Peldetix.Library.SerialDriver;
using Peldetix.Library.CE.DeviceControl;
using System.Collections;
using Peldetix.Library.CT1.Devices;

namespace Peldetix.Library.CT1
{
    public class DeviceControl_Sim : IDeviceControl
    {

        #region Sim
        private const int Sim_GotAuto =2000;
        private const int Sim_FirstResult = 4000;
        private const int Sim_AutoStop = 5000;
        /// <summary>
        /// Fixed per-phase values: turns ratio, test current in amperes, and phase angle. The tick
        /// reports phase A.
        /// </summary>
        private const float Sim_PhaseA_Ratio = 25.714f;
        private const float Sim_PhaseA_Itest = 0.0035f;
        private const float Sim_PhaseA_Angle =   0.000f;
        private const float Sim_PhaseB_Ratio = 25.736f;
        private const float Sim_PhaseB_Itest = 0.0045f;
        private const float Sim_PhaseB_Angle =   0.000f;
        private const float Sim_PhaseC_Ratio = 25.729f;
        private const float Sim_PhaseC_Itest = 0.0035f;
        private const float Sim_PhaseC_Angle =   0.000f;
        /// <summary>
        /// Simulated milliseconds since the current measurement started. StartMeasurement resets
        /// it, and each working tick adds the timer interval.
        /// </summary>
        private int Sim_Timer;
        #endregion

        /// <summary>
        /// The constructor is private, so this field holds the only instance, created on the first
        /// GetInstance call.
        /// </summary>
        private static DeviceControl_Sim _this;

        #region EventHandling
        /// <summary>
        /// System.Windows.Forms.Timer raises Tick on the UI thread and needs a running message
        /// loop. Changing Interval changes both the tick rate and the simulated time added per
        /// tick.
        /// </summary>
        public System.Windows.Forms.Timer _Timer;

        /// <summary>
        /// Like the device, a measurement starts only from Ready; the timer then delivers the
        /// results and ends it.
        /// </summary>
        public void StartMeasurement(MeasureParameter parameter, bool IncludeTR)
        {
            // A start request while Working or Init is dropped without any event, so a second
            // start cannot restart a running measurement.
            if (!ActState.isReady()) return;
            ActualParameter = parameter;
            // Reset before entering Working so the first tick counts from zero.
            Sim_Timer = 0;
            ActState.Set(Status.Working);
            // MeasureStarted is raised synchronously on the caller's thread, before any GotResult.
            OnMeasureStarted(null);
        }

        public void StartMeasurement(List<MeasureParameter> parameter)
        {

        }

        public void StartTestRelais(int N)
        {
        }

        public void StartTestParameter(TestParameter N)
        {
        }


        public event EventHandler MeasureEnded;
        /// <summary>
        /// There is no serial port in simulation, so this is always null.
        /// </summary>
        public SerialDriver.GALDAVIK_SerialDriver _sp { get { return null; } }
        private CT1Message Msg = new CT1Message();
        public Status ActState { get; private set; }

        private DeviceControl_Sim()
        {
            _Timer = new System.Windows.Forms.Timer();
            _Timer.Tick += new EventHandler(_Timer_Tick);
            Device = new DeviceParameter();
            Device.Equip = new Equipment();
            Device.Equip = new Equipment();
            Device.Equip.Name = "SIM";
            Device.Equip.iSN = 342099;
            Device.Equip.CT1Type = CTTypes.CTT1Sim;
            SetDevice(CTTypes.eTypes.CTT1Sim);

            // The timer is enabled in the constructor, so ticks begin as soon as the instance
            // exists and the message loop runs.
            _Timer.Interval = 100;
            _Timer.Enabled = true;
            ActState = new Status();
        }

        public static DeviceControl_Sim GetInstance()
        {
            if (_this == null)
            {
                _this = new DeviceControl_Sim();
            }
            return _this;
        }

        /// <summary>
        /// CTT1 and CTT1Sim both get a CTT1 device implementation, and any other code gets CTUnkn.
        /// Equip.CT1Type is set to CTT1Sim whatever Type is passed.
        /// </summary>
        public void SetDevice (CTTypes.eTypes Type )
        {
            Device.Equip.CT1Type =CTTypes.CTT1Sim;
            switch (Type)
            {
                case CTTypes.eTypes.CTT1:
                    Device.CTDevice = new Devices.CTT1();
                    break;
                case CTTypes.eTypes.CTT1Sim:
                    Device.CTDevice = new Devices.CTT1();
                    break;
                default:
                    Device.CTDevice  = new Devices.CTUnkn();
                    break;
            }
        }

        public void StartSelftest(object o)
        {
        }

        public void StartLogging(string LogPath, string LogDirectory, string LogDirectoryRoot)
        {
        }

        public void StopLogging()
        {
        }

        /// <summary>
        /// MeasureEnded is raised even when nothing was running; the state changes only if it was
        /// Working.
        /// </summary>
        public void Stop()
        {
            if (ActState.isWorking()) ActState.Set(Status.Ready);
            OnMeasureEnded(null);
        }

        /// <summary>
        /// A null error code sends nothing. Otherwise the code's category and the current major
        /// state go to the message handler.
        /// </summary>
        void SendInfo(DCMessage.ErrorCode err, params object[] p)
        {
            if (err != null)
            {
                Msg.SendMessage(err, err.Cat, ActState.Major, p);
            }
        }

        public bool ExtraRatioFilter
        {
            get { return false; }
            set { }
        }
        public bool AvgInversRatio
        {
            get { return false; }
            set { }
        }

        /// <summary>
        /// Sim_Timer only advances while the state is Working, adding one timer interval per tick.
        /// With a 100 ms interval, a result is raised on every tick once more than 4000 ms have
        /// been counted, which first happens on the 42nd working tick; past 5000 ms the
        /// measurement ends (Ready, MeasureEnded).
        /// </summary>
        void _Timer_Tick(object sender, EventArgs e)
        {
            if (ActState.Major.Actual == Status.Working)
            {
                // Every Sim_Timer value falls to the default branch.
                switch (Sim_Timer)
                {
                    default:
                        if (Sim_Timer > Sim_FirstResult)
                        {
                            DeviceControl.GotResultEventArgs a = new DeviceControl.GotResultEventArgs();
                            // Turns ratio of phase A at the set test voltage (1 V without one,
                            // as the TR_Uh pre-run of the device)
                            a.MeasureType = ActualParameter.MeasureType;
                            if (ActualParameter.Outputs != null)
                            {
                                a.Wndg = new MeasurementWinding.Winding(ActualParameter.Outputs);
                                a.Setup = a.Wndg.ToString();
                            }
                            // Relative time in seconds: a Sim_Timer of 4100 gives 4.1.
                            a.TimeRel = Sim_Timer * 0.001;
                            a.Ux_V = a.UxSet_V = ActualParameter.Utest != null ? ActualParameter.Utest.Value : 1.0;
                            a.Ix_A = Sim_PhaseA_Itest;
                            a.TR = Sim_PhaseA_Ratio;
                            // The secondary voltage follows from the ratio: 1 V / 25.714 ≈ 0.0389
                            // V.
                            a.Uh_V = a.Ux_V / Sim_PhaseA_Ratio;
                            a.Angle = Sim_PhaseA_Angle;
                            a.Calc();
                            a.MeasureState = MeasurementData.MeasurementState.Turnsratio;
                            a.ResultValues = new MeasurementData.MeasurementResultValuesAsTurnsratio(a.Ux_V, a.Uh_V, a.TR, a.MeasureState, a.Wndg, a.Angle);
                            // With 100 ms steps, results appear at 4100 through 5000 ms. That is
                            // ten results, and only the one at 5000 (5000 + 100 > 5000) is flagged
                            // last.
                            a.bLastResult = Sim_Timer + _Timer.Interval > Sim_AutoStop;
                            OnGotResult(a);
                        }
                        break;
                }
                // The time advances after the result is raised, so the result carries the time
                // before this step. At 5100 the run ends in the same tick.
                Sim_Timer += _Timer.Interval;
                if (Sim_Timer > Sim_AutoStop)
                {
                    ActState.Set(Status.Ready);
                    OnMeasureEnded(null);
                }
            }
            else
            {
                // Outside Working, the only transition the tick makes is Init to Ready.
                if (ActState.isInit())
                {
                    ActState.Set(Status.Ready);
                }
            }
        }

        public DeviceParameter Device { get; set; }

        public DeviceConfig Config { get; set; }


        public CT1Message MsgHandler
        {
            get { return Msg; }
        }

        public event EventHandler<DeviceControl.GotResultEventArgs> GotResult;

        /// <summary>
        /// With no subscribers, nothing is raised. The same pattern is used for MeasureStarted and
        /// GotResult.
        /// </summary>
        protected virtual void OnMeasureEnded(EventArgs e)
        {
            if (MeasureEnded != null)
            {
                MeasureEnded(this, e);
            }
        }


        public event EventHandler MeasureStarted;

        protected virtual void OnMeasureStarted(EventArgs e)
        {
            if (MeasureStarted != null)
            {
                MeasureStarted(this, e);
            }
        }

        protected virtual void OnGotResult(DeviceControl.GotResultEventArgs e)
        {
            if (GotResult != null)
            {
                GotResult(this, e);
            }
        }

        /// <summary>
        /// Wraps the exception in NotificationEventArgs for Notification subscribers.
        /// </summary>
        private void RaiseExceptionEvent(Exception ex)
        {
            if (this.Notification != null)
            {
                this.Notification(this, new NotificationEventArgs(ex));
            }
        }


        #endregion

        public DCMessage.delMessageHandler MessageDel
        {
            // The assigned handler is discarded.
            set { }
        }
        public Queue<string> AsyncCommand { get; private set; }

        public Queue<CT1Command> NewParameter { get; private set; }

        /// <summary>
        /// Set only by StartMeasurement, and read by the tick while the state is Working.
        /// </summary>
        public MeasureParameter ActualParameter { get; private set; }


        public event System.EventHandler<NotificationEventArgs> Notification;
    }
}
