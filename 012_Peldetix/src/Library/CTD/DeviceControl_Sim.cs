/*
 * Simulates a measuring device as a lazily created singleton, driven by a Windows Forms timer that
 * ticks every 100 ms on the UI thread. On a tick, a state that reports Init moves to Ready.
 * StartMeasurement queues the measurement parameters and sets Working. While Working, each tick
 * hands off to SimTick, which sends a computed reading to GotResult about once per second for the
 * current parameter. When a single-mode run reaches its measuring time, the next queued parameter
 * starts, or the state returns to Ready and MeasureEnded fires. Calibration only reports a
 * message, and the logging and test methods do nothing.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Peldetix.Library.CE.DeviceControl;
using Peldetix.Library.CTD.Devices;

namespace Peldetix.Library.CTD
{
    public class DeviceControl_Sim : IDeviceControl, IDisposable
    { 
        private static DeviceControl_Sim _this;
        private CAPOMessage Msg = new CAPOMessage();
        
        public bool Flag_NoAdjustment { get; set; }

        public Status ActState { get; private set; }

        public Timer _Timer;

        /// <summary>
        /// Only GetInstance calls this constructor. It starts the timer at once, so ticks and state
        /// changes begin as soon as the instance exists.
        /// </summary>
        private DeviceControl_Sim()
        {
            _Timer = new Timer();
            _Timer.Tick += new EventHandler(_Timer_Tick);
            Device = new DeviceParameter();
            Device.Equip = new Equipment();
            Device.Equip = new Equipment();
            Device.Equip.Name = "SIM";
            Device.Equip.iSN = 342099;
            Device.Equip.CAPOType = CAPOTypes.CAPO25Sim;
            _Timer.Interval = 100;
            _Timer.Enabled = true;

            ActState = new Status();
        }

        public void Dispose()
        {
            
            Dispose(true);
            GC.SuppressFinalize(this);

        }

        void Dispose(bool disposing)
        {

            if (disposing)
            {
                _Timer.Dispose();
            }
        }   

        // static methods
        public static DeviceControl_Sim GetInstance()
        {
            if (_this == null)
            {
                _this = new DeviceControl_Sim();          
            }
            return _this; 
        }

        /// <summary>
        /// The Type argument only chooses the device object: CAPO25 and CAPO25Sim both install
        /// Capo25, and every other value installs CapoUnkn. Equip.CAPOType is set to the simulator
        /// type in every case.
        /// </summary>
        public void SetDevice(CAPOTypes.eTypes Type)
        {
            Device.Equip.CAPOType = CAPOTypes.CAPO25Sim; 
            switch ((CAPOTypes.eTypes)Type)
            {
                case CAPOTypes.eTypes.CAPO25:
                    Device.SetCapoDevice(new Devices.Capo25());
                    break;
                case CAPOTypes.eTypes.CAPO25Sim:
                    Device.SetCapoDevice(new Devices.Capo25());
                    break;
                default:
                    Device.SetCapoDevice(new Devices.CapoUnkn());
                    break;

            }
            
        }

        /// <summary>
        /// Simulated measurement: Working, then one reading (GotResultEventArgs.TestData) per
        /// second on the timer; a single measurement ends after its measuring time.
        /// </summary>
        public void StartMeasurement(MeasureParameter parameter)
        {
            StartMeasurement(new System.Collections.ObjectModel.Collection<MeasureParameter>(new MeasureParameter[] { parameter }));
        }

        /// <summary>
        /// Returns silently unless the state is Ready. The state becomes Working before the first
        /// parameter is dequeued, which lets the next tick reach SimTick. An empty collection makes
        /// Dequeue throw an InvalidOperationException after the state is already Working.
        /// </summary>
        public void StartMeasurement(System.Collections.ObjectModel.Collection<MeasureParameter> parameter)
        {
            if (!ActState.isReady()) return;
            SimQueue = new Queue<MeasureParameter>(parameter);
            ActState.Set(Status.Working, Status.WorkingMeasure);
            NextSimParameter();
            OnMeasureStarted(EventArgs.Empty);
        }

        private Queue<MeasureParameter> SimQueue;
        private int SimStart, SimNext;
        private bool SimFirst;

        /// <summary>
        /// Setting both SimStart and SimNext to now means the first reading comes on the next tick
        /// and the relative time restarts at zero for each parameter.
        /// </summary>
        private void NextSimParameter()
        {
            ActualParameter = SimQueue.Dequeue();
            SimStart = SimNext = Environment.TickCount;
            SimFirst = true;
        }

        private void SimTick()
        {
            // The difference is tested instead of comparing the two values, so the check stays
            // correct when the int tick count wraps around.
            if (Environment.TickCount - SimNext < 0) return;
            // The one-second step is added to the previous deadline, not to the current time, so
            // the cadence does not drift. For example, with SimNext 5000, a tick at 5030 sends a
            // reading and sets the next deadline to 6000.
            SimNext += 1000;
            // A parameter without a MeasureMode is treated as SingleNormal.
            CapoMeasureMode mode = ActualParameter.MeasureMode ?? CapoMeasureMode.SingleNormal;
            int rel = Environment.TickCount - SimStart;
            DeviceControl.GotResultEventArgs res = DeviceControl.GotResultEventArgs.TestData(0);
            res.Cxp_unfilt = res.Cxp;
            res.Ux = ActualParameter.Amp != null ? ActualParameter.Amp.Utest_V : 0;
            res.Freq = ActualParameter.Freq != null ? ActualParameter.Freq.As_Hz() : 50;
            // Current is computed as 2πfCU×1000. For example, f=50, Cxp=1e-9 and Ux=10000 give
            // about 3.14.
            res.Ix = res.Itrms_mA = (float)(2 * Math.PI * res.Freq * res.Cxp * res.Ux * 1000);
            res.MeasParameter = ActualParameter;
            res.Time = Environment.TickCount;
            res.RelTime_s = rel * 0.001;
            res.ValidResults = true;
            res.MeasFlgs.bFirst = SimFirst;
            res.MeasFlgs.bShow = true;
            // Only Single mode ends on its own. With MeasTime_ms 5000, readings come at about rel
            // 0, 1000 … 5000, and the one at or past 5000 ms is last. Other modes keep running
            // until StopMeasurement.
            res.MeasFlgs.bLast = mode.Mode == CapoMeasureMode.eMeasMode.Single && rel >= mode.MeasTime_ms;
            res.MeasFlgs.bStore = res.MeasFlgs.bLast && mode.AutoStore;
            SimFirst = false;
            OnGotResult(res);
            if (!res.MeasFlgs.bLast) return;
            // The state stays Working between queued parameters, so MeasureEnded fires only once,
            // after the last one.
            if (SimQueue.Count > 0) { NextSimParameter(); return; }
            ActState.Set(Status.Ready);
            OnMeasureEnded(EventArgs.Empty);
        }

        public event EventHandler<NewSettingsEventArgs> EventNewSettings;
        public void StartCalib(CalibParameter CalPara)
        {
            // Sends the error code with the text "Simulation" and the current major state.
            SendInfo(DCMessage.Error, new object[] { "Simulation" });
        }
             
        public void StartTestRelais(int N)
        {
            
        }

        public void StartTestParameter(TestParameter N)
        {

        }


        public void StartLogging(string Logfile, string LogDirectory, string LogDirectoryRoot)
        {
            
        }
        public void StartLogging(string Logfile, string LogDirectory, string LogDirectoryRoot, string Header)
        {
        }
        public void StopLogging()
        {
            
        }
        /// <summary>
        /// Raises MeasureEnded with null arguments even when no measurement was running. Once the
        /// state is Ready, ticks stop calling SimTick, and the leftover queue is replaced by the
        /// next StartMeasurement.
        /// </summary>
        public void StopMeasurement()
        {
            if (ActState.isWorking()) ActState.Set(Status.Ready);
            OnMeasureEnded(null);
        }

        private void OnNewSetting()
        {
            if (EventNewSettings != null)
            {
                EventNewSettings(this, new NewSettingsEventArgs(null));
                
            }
        }

        public bool Filter2nd { get; set; }


        /// <summary>
        /// Null error codes are ignored. Otherwise, the code's category and the current major state
        /// go to the message handler.
        /// </summary>
        private void SendInfo(CE.DeviceControl.DCMessage.ErrorCode err, params object[] p)
        {
            if (err != null)
            {
                Msg.SendMessage(err, err.Cat, this.ActState.Major, p);

            }

        }


        /// <summary>
        /// Always reads false, and assigning a value has no effect; AvgInversRatio below behaves
        /// the same way.
        /// </summary>
        public bool ExtraRatioFilter { get { return false; } set { } }

        public bool AvgInversRatio { get { return false; } set { } }

        
        private void _Timer_Tick(object sender, EventArgs e)
        {
            // While the state is Working the tick only runs the simulated measurement, so a running
            // state is never replaced by Ready.
            if (ActState.Major.Actual == Status.Working) { SimTick(); return; }

            if (ActState.isInit())
            {
                ActState.Set(Status.Ready);
            }
            
        }

        // Events
        private EventHandler measureEnded;
        /// <summary>
        /// The events use explicit accessors over private delegate fields, and the matching On…
        /// methods raise them.
        /// </summary>
        public event EventHandler MeasureEnded
        {
            add { measureEnded += value; }
            remove { measureEnded -= value; }
        }
        private EventHandler measureStarted;
        public event EventHandler MeasureStarted
        {
            add { measureStarted += value; }
            remove { measureStarted -= value; }
        }
        private EventHandler<DeviceControl.GotResultEventArgs> gotResult;
        public event EventHandler<DeviceControl.GotResultEventArgs> GotResult
        {
            add { gotResult += value; }
            remove { gotResult -= value; }
        }
        private EventHandler<NotificationEventArgs> notification;
        public DeviceParameter Device { get; set; }
        public DeviceConfig Config { get; set; }
        public CAPOMessage MsgHandler { get { return Msg; } }

        public event EventHandler<NotificationEventArgs> Notification
        {
            add { notification += value; }
            remove { notification -= value; }
        }

        public IOilCorrectionTable OilCorrTab { get; set; }
        public bool NewSettingsAllowed { get; set; }
        public FanControl Fan { get; set; }

        /// <summary>
        /// A delegate with no subscribers is null, so it is checked before each call.
        /// </summary>
        protected virtual void OnMeasureEnded(EventArgs e)
        {
            if (measureEnded != null)
            {
                measureEnded(this, e);
            }
        }
        protected virtual void OnMeasureStarted(EventArgs e)
        {
            if (measureStarted != null)
            {
                measureStarted(this, e);

            }

        }
        protected virtual void OnGotResult(DeviceControl.GotResultEventArgs e)
        {
            if (gotResult != null)
            {
                gotResult(this, e);
            }

        }
        /// <summary>
        /// Wraps the exception in NotificationEventArgs for Notification subscribers.
        /// </summary>
        private void RaiseExceptionEvent(Exception ex)
        {
            if (notification != null)
            {
                notification(this, new NotificationEventArgs(ex));
            }
        }

        public Queue<string> AsyncCommand { get; private set; }
        public Queue<CapoCommand> NewParameter { get; private set; }

        /// <summary>
        /// Set by NextSimParameter, then read by SimTick and attached to every reading it produces.
        /// </summary>
        public MeasureParameter ActualParameter { get; private set; }

        public bool SilentBeep { get; set; }
    }


}
