/*
 * Simulates a measuring device behind IDeviceControl, with no hardware. One shared instance owns a
 * Windows Forms timer that ticks every 100 ms on the UI message loop. StartPh stores the
 * measurement settings, sets the Working state and resets Sim_Timer. Each tick in Working advances
 * Sim_Timer by the interval and reacts to fixed thresholds. Past 2000 ms it resolves an automatic
 * voltage and an unknown vector group. Past 4000 ms it raises GotResult on every tick. Past 5000
 * ms without Continious it moves on to the next phase, or calls Stop, which returns to Ready and
 * raises MeasureEnded.
 */
using System;
using System.Threading;
using Peldetix.DataAdapter;
using Microsoft.Win32;
using Peldetix.Library.TR.Devices;

namespace Peldetix.Library.TR
{
    //============================================================
    //                DeviceContro for Simulation
    // TR3_Sim_.Source\
    //                DeviceControl_Sim.cs
    //============================================================
    public class DeviceControl_Sim:IDeviceControl
    {
        #region Special Variables for Simulation

        /// <summary>
        /// All thresholds are compared with "&gt;" against Sim_Timer before it is advanced.
        /// Starting from 0, the first result comes on the tick where Sim_Timer is 4100, and the
        /// auto-stop on the tick where it is 5100.
        /// </summary>
        const int
            Sim_GotAuto = 2000,     // Time until simulated detection of automatic voltage
            Sim_FirstResult = 4000, // Time until simulated result data
            Sim_AutoStop = 5000;    // Time until simulated Auto-Stop

        /// <summary>
        /// Each phase has a fixed ratio, test current and angle. The tick handler reports these
        /// unchanged on every result.
        /// </summary>
        const float
            Sim_PhaseA_Ratio = 25.714F, Sim_PhaseA_Itest = 3.5E-3F, Sim_PhaseA_Angle = 0F,
            Sim_PhaseB_Ratio = 25.736F, Sim_PhaseB_Itest = 4.5E-3F, Sim_PhaseB_Angle = 0F,
            Sim_PhaseC_Ratio = 25.729F, Sim_PhaseC_Itest = 3.5E-3F, Sim_PhaseC_Angle = 0F;

        /// <summary>
        /// True when StartPh received 'F'. The simulation then runs phases A, B and C in turn
        /// instead of a single phase.
        /// </summary>
        bool FlagGoABC;
        /// <summary>
        /// Counts simulated milliseconds since the start or since the last phase change. Only
        /// StartPh, the tick handler and a phase change write it.
        /// </summary>
        int Sim_Timer;
        char Sim_Phase;
        DataAdapter.DataAdapter.Standards Sim_Standard;
        /// <summary>
        /// Left at Ukn, it makes the tick handler derive the vector group from the winding settings
        /// once past Sim_GotAuto.
        /// </summary>
        ProfilTypes.VectorGroups Sim_Kennzahl = ProfilTypes.VectorGroups.Ukn;
        ProfilTypes.VoltageType Sim_Voltage = ProfilTypes.VoltageType.Voltage_100V;
        ProfilTypes.strWinding Sim_WSPrim = ProfilTypes.strWinding.Winding_Y_,
            Sim_WSSec = ProfilTypes.strWinding.Winding_Y_;
        #endregion


        
        /// <summary>
        /// Holds the single instance. The constructor is private, so GetInstance is the only way to
        /// obtain it.
        /// </summary>
        static DeviceControl_Sim _this;

        TRMessage Msg = new TRMessage();
        public Status ActState = new Status(Status.eMinorState.Ready);
        public Status cActState { get { return ActState; } }
        /// <summary>
        /// Setting a value equal to the current major state does nothing. Otherwise the value is
        /// cast to the minor enum and handed to ActState.Set.
        /// </summary>
        public Status.eMajorState State
        {
            get { return ActState.Major; }
            set { if (ActState.Major != value) ActState.Set((Status.eMinorState)value); }
        }

        public System.Windows.Forms.Timer _Timer;
        /// <summary>
        /// The timer is enabled at the end of construction, so ticks start as soon as the instance
        /// exists. Ticks do nothing until State is Working or Init.
        /// </summary>
        private DeviceControl_Sim()
        {
            _Timer = new System.Windows.Forms.Timer();
            _Timer.Tick += new EventHandler(_Timer_Tick);

            Device = new DeviceParameter();

            this.Device.Equip = new Equipment();
            this.Device.Equip.iSN = 302099;
            this.Device.Equip.VersFW = 0F;
            this.Device.Equip.DeviceName = "Sim";
            this.Device.Equip.TRType = TRTypes.TRSim;

            _Timer.Interval = 100;
            _Timer.Enabled = true;
        }

        #region IDeviceControl Members
        /// <summary>
        /// Creates the instance on the first call. Every later call returns that same object, with
        /// its timer and event subscribers.
        /// </summary>
        public static DeviceControl_Sim GetInstance()
        {
            if (_this == null)
                _this = new DeviceControl_Sim();
            return _this;
        }

        /// <summary>
        /// Set internal representation for TR3 or TR3_Rack
        /// </summary>
        /// <returns></returns>
        /// 

        public void SetDevice(TRTypes.eTypes Type)
        {
            // The equipment type stays TRSim whatever the argument. Type only chooses which device
            // model is installed, and any type not listed gets TRUnkn.
            Device.Equip.TRType = TRTypes.TRSim;

            switch (Type)
            {
                case TRTypes.eTypes.TR3:
                case TRTypes.eTypes.TR3Rack:
                    Device.TRDevice = new TR3();
                    return;
                case TRTypes.eTypes.TRMk3:
                case TRTypes.eTypes.TRMk3Rack:
                    Device.TRDevice = new TRMark3();
                    return;
                default:
                    Device.TRDevice = new TRUnkn();
                    return;
            }
        }

        /// <summary>
        /// Startet die Messung an Phase "Phase"
        /// </summary>
        /// <param name="Phase"></param>
        public void StartPh(char Phase, ProfilTypes.VoltageType Voltage,
            ProfilTypes.strWinding WSPrim, ProfilTypes.strWinding WSSec, ProfilTypes.VectorGroups Kennzahl, DataAdapter.DataAdapter.Standards Std)
        {
            // 'F' is mapped to 'A' as the first phase. Any other character is used as given. A
            // character other than A, B or C leaves the simulated values at zero.
            this.FlagGoABC = (Phase == 'F');
            this.Sim_Phase = (this.FlagGoABC) ? 'A' : Phase;
            this.Sim_Kennzahl = Kennzahl;
            this.Sim_Kennzahl = Kennzahl;
            this.Sim_Voltage = Voltage;
            this.Sim_WSPrim = WSPrim;
            this.Sim_WSSec = WSSec;
            this.Sim_Standard = Std;

            // Setting Working before raising MeasureStarted lets handlers already see the running
            // state. The next tick then starts producing data.
            State = Status.eMajorState.Working;
            OnMeasureStarted(null);

            Sim_Timer = 0;
        }

        /// <summary>
        /// This overload and the CMMR and AC-offset starts are not available in the simulation:
        /// each call throws NotSupportedException.
        /// </summary>
        public void StartPh(ProfilTypes.VoltageType Voltage, RelaisCombination RC, DataAdapter.DataAdapter.Standards Std)
        {
            throw new NotSupportedException();
        }

        public void StartCMMR(ProfilTypes.VoltageType volt)
        {
            throw new NotSupportedException();
        }

        public void StartACOfs(ProfilTypes.VoltageType volt)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Startet den Test des Relais N:=1..5 
        /// </summary>
        /// <param name="N"></param>
        public void StartTestRelais(int N)
        {
        }

        /// <summary>
        /// Startet den Test des Parameter N:=1..5 
        /// </summary>
        /// <param name="N"></param>
        public void StartTestParameter(int N)
        {
        }

        public void StartLogging(string LogPath, string LogDirectory, string LogDirectoryRoot)
        {
        }

        public void StopLogging()
        {
        }
        /// <summary>
        /// Clears Continious, so a later StartPh auto-stops unless the caller sets it again. Ticks
        /// stop producing data once State is Ready.
        /// </summary>
        public void Stop()
        {
            this.Continious = false;
            this.State = Status.eMajorState.Ready; // Stop simulated Measurement 
            OnMeasureEnded(null);
        }

        public float TapOutput
        {
            set { }
        }
        public bool TapOutput_1s
        {
            set { }
        }

        public bool UseTCRelaisAsWarning { get; set; }

        #region Message Handling
        public bool Continious { get; set; }

        /// <summary>
        /// A null error code sends nothing. Otherwise the message goes out with the code's category
        /// and the current state.
        /// </summary>
        private void SendInfo(TRMessage.ErrorCode err, params object[] p)
        {
            if (err != null)
                Msg.SendMessage(err, err.Cat, ActState, p);
        }
        #endregion
        #endregion

        /// <summary>
        /// The ratio filter, inverse averaging and tap input are fixed off here: the getters return
        /// false and assignments are ignored.
        /// </summary>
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

        public bool TapInput
        {
            get { return false; }
            set { }
        }

        #region Messessimulation

        /// <summary>
        /// Only Working and Init do anything. Init moves to Ready without raising events.
        /// </summary>
        private void _Timer_Tick(object sender, EventArgs e)
        {
            switch (State)
            {
                case Status.eMajorState.Working:
                    // i carries the phase angle and l the test current for the selected phase.
                    float f = 0F, i = 0F, l = 0F;   // Simulated values

                    switch (this.Sim_Phase)
                    {
                        case 'A': f = Sim_PhaseA_Ratio; i = Sim_PhaseA_Angle; l = Sim_PhaseA_Itest; ; break;
                        case 'B': f = Sim_PhaseB_Ratio; i = Sim_PhaseB_Angle; l = Sim_PhaseB_Itest; ; break;
                        case 'C': f = Sim_PhaseC_Ratio; i = Sim_PhaseC_Angle; l = Sim_PhaseC_Itest; ; break;
                    }

                    // With Continious set, no auto-stop happens. Results then continue on every
                    // tick until Stop is called.
                    bool FlagAutoStop = (this.Sim_Timer > Sim_AutoStop) && (!Continious);

                    if (this.Sim_Timer > Sim_GotAuto)
                    {
                        // An automatic voltage resolves to 100 V once and is reported. After that
                        // the condition is false, so the message is not repeated.
                        if (this.Sim_Voltage == ProfilTypes.VoltageType.Voltage_Auto)
                        {
                            this.Sim_Voltage = ProfilTypes.VoltageType.Voltage_100V;
                            SendInfo(TRMessage.DataVoltage, this.Sim_Voltage);
                        }

                        if (this.Sim_Kennzahl == ProfilTypes.VectorGroups.Ukn)
                        {
                            ProfilTypes.TrafoCombinations TRComb = ProfilTypes.GetTrafoCombination(this.Sim_WSPrim.PrimId,
                                                                                this.Sim_WSSec.SecId, this.Sim_Standard);
                            // Takes the first vector group of the winding combination unless it is
                            // unknown, in which case it takes the second. The result is reported
                            // once, because Sim_Kennzahl is no longer Ukn afterwards.
                            this.Sim_Kennzahl = (TRComb.WindingCombi.VG[0].isUnk) ? TRComb.WindingCombi.VG[1] : TRComb.WindingCombi.VG[0];
                            SendInfo(TRMessage.DataKennzahl, !this.Sim_Kennzahl.isUnk, this.Sim_Kennzahl, new ProfilTypes.VectorGroups[] { this.Sim_Kennzahl });
                        }
                    }

                    // The same ratio f fills two of the result's values. The auto-stop flag is
                    // passed as is and also combined with Continious.
                    if (this.Sim_Timer > Sim_FirstResult)
                        OnGotResult(new GotResultEventArgs(this.Sim_Phase, this.Sim_Kennzahl, f, f, this.Sim_Voltage.Unom, l, i, FlagAutoStop, FlagAutoStop||this.Continious));

                    if (FlagAutoStop)
                    {
                        // In an A-B-C run, phases A and B switch to the next phase instead of
                        // stopping. Phase C, or any single-phase run, ends with Stop.
                        if (this.Sim_Phase != 'C' && FlagGoABC)
                        {
                            switch (this.Sim_Phase)
                            {
                                case 'A': this.Sim_Phase = 'B'; break;
                                case 'B': this.Sim_Phase = 'C'; break;
                            }
                            // Restarting at 2000 and leaving the case with break skips the
                            // increment below. The next phase therefore needs 32 ticks (2000 to
                            // 5100) to reach its auto-stop, without repeating the first 2 s.
                            this.Sim_Timer = Sim_GotAuto;
                            SendInfo(TRMessage.DataPhase, this.Sim_Phase);
                            break;
                        }
                        else
                            Stop();
                    }
                    // Reached on every Working tick except a phase change. After Stop it still
                    // runs, but later ticks ignore it because State is Ready.
                    Sim_Timer += _Timer.Interval;
                    break;

                case Status.eMajorState.Init:
                    State = Status.eMajorState.Ready;
                    break;
            }
        }
        #endregion

        #region IDeviceControl Members
        public DeviceParameter Device
        {
            get;
            set;
        }

        public DeviceConfig Config 
        { 
            get;
            set; 
        }

        #endregion
        #region IDeviceControl Members
        public TRMessage MsgHandler
        {
            get { return Msg; }
        }

        #endregion

        #region IDeviceControl Members


        public event EventHandler MeasureEnded;

        public event EventHandler MeasureStarted;

        public event GotResultEventHandler GotResult;

        public event DeviceControlDev.NotificationDelegate Notification;
        #endregion

        #region Event Rauf
        /// <summary>
        /// The raise helpers below send nothing when no handler is attached.
        /// </summary>
        protected virtual void OnMeasureEnded(System.EventArgs e)
        {
            if (MeasureEnded != null)
                MeasureEnded(this, e);
        }

        protected virtual void OnMeasureStarted(System.EventArgs e)
        {
            if (MeasureStarted != null)
                MeasureStarted(this, e);
        }

        protected virtual void OnGotResult(GotResultEventArgs e)
        {
            if (GotResult != null)
                GotResult(this, e);
        }

        private void RaiseExceptionEvent(Exception ex)
        {
            if (Notification != null)
                Notification(ex);
        }
        #endregion

        #region IDeviceControl Members
        /// <summary>
        /// Assignments are discarded: the simulation reports messages only through MsgHandler.
        /// </summary>
        public TRMessage.delMessageHandler MessageDel
        {
            set {}
        }
        #endregion
}



}
