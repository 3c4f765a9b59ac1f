/*
 * Runs a demagnetization sequence as a state machine held in SubStatus, advanced one step per call
 * of CommandDemag1, which Demag1Start attaches as DeviceControl's OnCommandDemag handler. Each
 * call samples one voltage channel and the test current from dc._Result, and integrates them into
 * a flux value Psi after subtracting the resistive part R0·∫Ix. It then runs the current state,
 * which sends power supply, relay and discharge commands through dc and picks the next state with
 * SetState. States 1–99 measure resistance, magnetize both ways and drive the reverse flux to half
 * the measured total; states 100–199, run by Demag2, reverse in steps whose size comes from
 * DeMagCycle with alternating polarity. Callers set setpoints with Demag1Config or Demag3Config
 * before starting, and steer a run through the read-once flags bNext and bStop.
 */
using System;
using System.Text;
using Peldetix.Firmware.WR50.DevControl;
using Peldetix.Firmware.WR50;
using Peldetix.Library.CE.Misc;
using Peldetix.Library.CE.Mathematics;

namespace Peldetix.Firmware.WR50
{
    /// <summary>
    /// Single instance from GetInstance; all run state lives in dd, SubStatus, Timer, _AutoStop and
    /// DeMagCyc, so they are shared by both sequence paths.
    /// </summary>
    public class DeviceControlDemag
    {
        /// <summary>
        /// Value type held in the public field dd, so callers read and assign its members in place;
        /// the property setters below work only because dd is a field, not a property.
        /// </summary>
        public struct DemagData
        {
            /// <summary>
            /// Voltage limit stored by Demag1Config; sent as Umax in states 1 and 101 and used as
            /// the upper bound for later voltage choices.
            /// </summary>
            public float Utest_Vorgabe;
            /// <summary>
            /// Current setpoint stored by Demag1Config; it also scales the AutoStop limits and the
            /// wrong-setup threshold.
            /// </summary>
            public float Itest_Vorgabe;
            /// <summary>
            /// Starts as Utest_Vorgabe at the end of state 10 and is capped at 15 V in state 11
            /// when _cfg.bWR14 is set; in Demag2 it is derived from R0 in state 120.
            /// </summary>
            public float Utest_Messung1;
            /// <summary>
            /// Magnitude of the current measured when the resistance step ends; later states use it
            /// as current setpoint and as the reference for their current thresholds.
            /// </summary>
            public float Itest_Messung1;
            /// <summary>
            /// Set in state 21 from |Psi|·0.125 through Misc.LimitNumber with Utest_Messung1 and
            /// Utest_Vorgabe, then used as the ramp target in state 30; for example, Psi = 80 Vs
            /// gives 10 V before limiting.
            /// </summary>
            public float Utest_Messung3;

            /// <summary>
            /// Umax value last sent to the PCU; the parameterless SetUsupplyUmaxRamp moves it
            /// towards Utest_aktuell_end.
            /// </summary>
            public float Utest_aktuell_ramp;
            /// <summary>
            /// Target voltage that the ramp moves towards.
            /// </summary>
            public float Utest_aktuell_end;
            public float Itest_aktuell;

            /// <summary>
            /// Relay state set only by SetRelais; CommandDemag1 also uses it to give Ix its sign,
            /// so the current integral changes direction with the relay.
            /// </summary>
            public bool IInvers;

            /// <summary>
            /// Running integrals in V·s and A·s, advanced by IntegrateUx and set to zero by
            /// ClearIntegrate.
            /// </summary>
            public float Int_Ux;
            public float Int_Ix;
            /// <summary>
            /// Flux estimate Int_Ux − Int_Ix·R0; Psi_1 keeps the value from the previous
            /// integration so states 21 and 40 can test whether the flux has settled.
            /// </summary>
            public float Psi;
            public float Psi_1;
            /// <summary>
            /// Ix is the current magnitude signed by the relay state; Ux is the chosen channel's
            /// voltage, negated when UUNegSign is set.
            /// </summary>
            public float Ix;
            public float Ux;
            /// <summary>
            /// PCU output voltage and its integral; both appear only in the log columns.
            /// </summary>
            public float Ux_ps;
            public float Int_Ux_ps;
            /// <summary>
            /// Coil resistance Ux/Ix from state 10 or 110; it stays 0 until then, so Psi equals
            /// Int_Ux during the first measurement.
            /// </summary>
            public float R0;
            /// <summary>
            /// PsiMax, PsiTotal and Psi_Demag hold the flux at the end of forward magnetization,
            /// the full measured swing and the flux target of the reverse step.
            /// </summary>
            public float PsiMax;
            public float PsiTotal;
            public float Psi_Demag;
            eSteps _step;
            /// <summary>
            /// Each assignment, even of the same value, also stores the current tick in
            /// StartTicksSteps.
            /// </summary>
            public eSteps Step
            {
                get { return _step; }
                set
                {
                    _step = value;
                    StartTicksSteps = Environment.TickCount;
                }
            }
            /// <summary>
            /// Final outcome of a run; states 99 and 199 print it by name when it is not eResultOk.
            /// </summary>
            public eResult ResultMsg;

            /// <summary>
            /// Expected duration in ms: twice the measured time after the resistance step, then
            /// 1000·flux/voltage in the demag states.
            /// </summary>
            public int EstTime_ms;
            /// <summary>
            /// Tick of the last Step assignment; state 10 measures elapsed time from it to estimate
            /// EstTime_ms.
            /// </summary>
            public int StartTicksSteps; // steps

            /// <summary>
            /// Stores a base tick rather than a duration: setting StatusTicks to 0 at tick 1000 and
            /// reading it at tick 5200 returns 4200 ms.
            /// </summary>
            int _StatusTicks;           // steps
            public int StatusTicks
            { get { return Environment.TickCount - _StatusTicks; } set { _StatusTicks = Environment.TickCount - value; } }

            /// <summary>
            /// Copied from SubStatus at the start of each CommandDemag1 call, so it holds the state
            /// that call began in.
            /// </summary>
            public int Status { get; set; }
            /// <summary>
            /// strInfoLine is the short status text from InfoLine; strLogText collects
            /// CRLF-separated messages from LogText and is appended to the file log in states 99
            /// and 199.
            /// </summary>
            public string strInfoLine;
            public StringBuilder strLogText;
            /// <summary>
            /// Last result of _AutoStop.CheckFinish; the measurement states continue only when it
            /// is QualityType.None, unless the flux stability counter overrides it.
            /// </summary>
            public AutoStop.QualityType eAutoStop;

            /// <summary>
            /// Ticks of the current and previous CommandDemag1 calls; their difference is the time
            /// step of IntegrateUx.
            /// </summary>
            public int DC_Ticks;
            public int DC_Ticks_1;

            /// <summary>
            /// Tracks whether this class last switched the power supply on or off; the Demag2
            /// states do not update it.
            /// </summary>
            public bool boolPSOn;
            /// <summary>Fortschritt der Entmagnetisierung in Prozent</summary>
            public float Progress;
            /// <summary>
            /// Index into dc._Result.UU of the voltage channel used for flux, chosen in states 10
            /// and 110.
            /// </summary>
            public int UUChannel4Demag { get; set; }
            /// <summary>
            /// Set when that channel read negative during channel selection, so Ux is flipped to
            /// read positive in that direction.
            /// </summary>
            public bool UUNegSign;
        }
        /// <summary>
        /// Outcome codes stored in dd.ResultMsg.
        /// </summary>
        public enum eResult
        {
            eResultNo,
            eResultOk,
            eResultLowInd,
            eResultAbort,
            eResultTestSetup,
            eResultTestSetupUUCh,
        }
        /// <summary>
        /// Coarse phase for display; isActive reports true for any value except eStepIdle.
        /// </summary>
        public enum eSteps
        {
            eStepIdle,
            eStepAnalyzing,
            eStepPrepare1,
            eStepPrepare2,
            eStepDemag,
            // Stufenweise Entmagnetisierung: Netzteil ein bzw. Entladen
            eStepOn,
            eStepDis,
        }

        /// <summary>
        /// When false, no state sets bNext on its own except the timeout in state 162, so the run
        /// waits for an outside caller to set bNext.
        /// </summary>
        public bool bAutomatic = true;

        /// <summary>
        /// Ordered list of flux factors with a cursor; the cursor's parity gives the polarity of
        /// each stepped reversal.
        /// </summary>
        class DeMagCycle
        {
            /// <summary>
            /// Six default factors used until Configure replaces them.
            /// </summary>
            float[] DemagDecrease = new float[] { 0.8f, 0.6f, 0.4f, 0.2f, 0.1f, 0.05f };
            /// <summary>
            /// Stufen für Demag3: NumOfSteps Faktoren Decay^1 .. Decay^N (Decay^N = EndValue).
            /// </summary>
            public void Configure(int NumOfSteps, float EndValue)
            {
                // A step count below 1 keeps the previous factors.
                if (NumOfSteps < 1) return;
                // Geometric factors ending at EndValue: NumOfSteps = 4 and EndValue = 0.0625 give
                // decay 0.5 and factors 0.5, 0.25, 0.125, 0.0625.
                float decay = (float)Math.Pow(EndValue, 1f / NumOfSteps);
                DemagDecrease = new float[NumOfSteps];
                for (int i = 0; i < NumOfSteps; i++)
                    DemagDecrease[i] = (float)Math.Pow(decay, i + 1);
            }
            /// <summary>
            /// Count is the number of factors; Demag2 uses it for the progress percentage.
            /// </summary>
            public int Count
            { get { return DemagDecrease.Length; } }
            /// <summary>
            /// Cursor into DemagDecrease, reset by Start and advanced by Next.
            /// </summary>
            int DemagCycle;
            public int N
            { get { return DemagCycle; } }
            public float DecreaseFactor
            { get { return DemagDecrease[DemagCycle]; } }
            /// <summary>
            /// Even indexes are positive and odd ones negative: 0 is +, 1 is −, 2 is +.
            /// </summary>
            public bool isPolarityNeg
            { get { return (DemagCycle & 1) != 0; } }
            /// <summary>
            /// Stops at the last index, so calling Next repeatedly leaves the cursor on the final
            /// factor.
            /// </summary>
            public void Next()
            { if (!isLast()) DemagCycle++; }
            public bool isLast()
            { return DemagCycle >= DemagDecrease.Length - 1; }
            public void Start()
            { DemagCycle = 0; }
            public override string ToString()
            { return string.Format("{0},{1:P0},{2}", N, DecreaseFactor, isPolarityNeg ? "-" : "+"); }
        }

        /// <summary>
        /// Every hardware command and measurement result in this class goes through this object.
        /// </summary>
        DeviceControl dc;
        /// <summary>
        /// 0 is idle, 1–99 is the single-pass sequence in CommandDemag1, 100–199 is the stepped
        /// sequence in Demag2; abort jumps lead to 90 or 190.
        /// </summary>
        int SubStatus = 0;
        /// <summary>
        /// Holds the single instance created by GetInstance.
        /// </summary>
        static DeviceControlDemag _this = null;
        Config _cfg;
        /// <summary>
        /// One timer shared by all states: a state starts a period with Begin and a later state
        /// polls IF_End.
        /// </summary>
        Peldetix.Library.CE.Misc.TimerTick Timer = new Peldetix.Library.CE.Misc.TimerTick(0);
        /// <summary>
        /// Demag1Config replaces its limits with values scaled by the current setpoint and enables
        /// it.
        /// </summary>
        AutoStop _AutoStop = new AutoStop(16, 0.01f, 2e-6f);
        /// <summary>
        /// Read only in state 0 to choose between state 1 and state 101.
        /// </summary>
        public bool LangsameVersion = false;
        /// <summary>
        /// Time base for the Time column of the log, reset when LogData(0) writes the header.
        /// </summary>
        int Tick0 = 0;
        public Peldetix.Library.CE.Misc.Log log = new Peldetix.Library.CE.Misc.Log();
        /// <summary>
        /// Public so callers can read progress, status text and results directly.
        /// </summary>
        public DemagData dd;
        /// <summary>
        /// Used only by the stepped path in Demag2; configured by Demag3Config.
        /// </summary>
        DeMagCycle DeMagCyc = new DeMagCycle();

        /// <summary>
        /// Zustand der stufenweisen Entmagnetisierung (Demag3): aktuelle Relaisstellung.
        /// </summary>
        public class Demag3Data
        {
            /// <summary>
            /// Mirrors dd.IInvers after every SetRelais call, so it only ever holds Normal or
            /// Invers.
            /// </summary>
            public eRelaisCmd Relay = eRelaisCmd.Normal;
        }
        public Demag3Data dm3 = new Demag3Data();

        /// <summary>
        /// Change toggles the current relay direction in SetRelais.
        /// </summary>
        public enum eRelaisCmd {
            Normal,   // equals false
            Invers,   // equals true
            Change
        };

        /// <summary>
        /// Private so that instances come only from GetInstance.
        /// </summary>
        private DeviceControlDemag(DeviceControl dc)
        {
            this.dc = dc;

            _cfg = Config.GetInstance;

            dd.strLogText = new StringBuilder();
            // Channel 0 is used until states 10 or 110 compare both channels.
            dd.UUChannel4Demag = 0;     // -> UU1
            dd.UUNegSign = false;
        }

        /// <summary>
        /// Creates the instance on the first call with DeviceControl's instance; later calls return
        /// that same object.
        /// </summary>
        public static DeviceControlDemag GetInstance()
        {
            if (_this == null)
            {
                _this = new DeviceControlDemag(DeviceControl.GetInstance());
            }
            return _this;
        }

        /// <summary>
        /// Shortcut for a log row with free text in the State column.
        /// </summary>
        void LogData(string tx)
        {
            LogData(2, tx);
        }

        /// <summary>
        /// Shortcut for a header row (0) or a row with the PCU function status (1).
        /// </summary>
        void LogData(int N)
        {
            LogData(N, "");
        }

        /// <summary>
        /// Mode 0 writes the column header and restarts the time base; modes 1 and 2 write a data
        /// row; any other mode writes nothing.
        /// </summary>
        void LogData(int N, string tx)
        {
            // Milliseconds since the last header row.
            int t = Environment.TickCount - Tick0;
            string uux = string.Empty;

            switch (N)
            {
                case 1:
                    uux = dc._Result.PCU.Status.FunctionStatus.ToString();
                    break;
                case 2:
                    uux = tx;
                    break;
                default:
                    break;
            }

            switch (N)
            {
                case 0:
                    log.AddFormat("Status\tTime\tUx\tIntUx\tIntUxps\tIx\tIntIx\tpsi\tUout\tState");
                    Tick0 = Environment.TickCount;
                    break;
                case 1:
                case 2:
                    // Placeholder {10} puts the relay sign right before the ramp voltage, so the
                    // Uout column reads for example -12.0 while the relay is crossed.
                    log.AddFormat("{0}\t{1}\t{2:0.000}\t{3:0.000}\t{4:0.00}\t{5:0.0000}\t{6:0.00}\t{7:0.00}\t{10}{8:0.0}\t{9}",
                        dd.Status,
                        t,
                        dd.Ux, dd.Int_Ux, dd.Int_Ux_ps, dd.Ix, dd.Int_Ix,
                        dd.Psi,
                        dd.Utest_aktuell_ramp,
                        uux,
                        dd.IInvers ? "-" : "+"
                    );
                    break;
                default:
                    break;
            }

        }

        public void Demag1Start()
        {
            // Attaches only when no handler is set; if another handler is already attached,
            // nothing is added.
            if (dc.OnCommandDemag == null)
            {
                dc.OnCommandDemag += new DeviceControl.delCommand(CommandDemag1);
            }
        }

        public void Demag1Stop()
        {
            // Does not reset SubStatus; ResetSM does that.
            dd.Step = eSteps.eStepIdle;
            // Removal with a new delegate instance works because delegates compare equal when they
            // share target and method.
            dc.OnCommandDemag -= new DeviceControl.delCommand(CommandDemag1);
        }

        /// <summary>
        /// Stufenweise Entmagnetisierung mit NumOfSteps Stufen bis EndValue des Anfangsflusses.
        /// </summary>
        public void Demag3Config(float _Itest, float _Utest, int NumOfSteps, float EndValue)
        {
            // Takes over setpoints, AutoStop limits, stop flag and log clearing from Demag1Config,
            // then builds the stepped factors used from state 160 on.
            Demag1Config(_Itest, _Utest);
            DeMagCyc.Configure(NumOfSteps, EndValue);
            dd.Progress = 0;
        }

        /// <summary>
        /// Ablauf zurück in den Ruhezustand (nach Ende oder Abbruch).
        /// </summary>
        public void ResetSM()
        {
            // Does not touch the relay, power supply or discharge.
            SubStatus = 0;
            dd.Step = eSteps.eStepIdle;
            dd.Status = 0;
            dd.Progress = 0;
        }

        public void Demag1Config(float _Itest, float _Utest)
        {
            // Itest = 20 A, for example, gives an AutoStop second limit of 0.1.
            dd.Itest_Vorgabe = _Itest;
            dd.Utest_Vorgabe = _Utest;
            _AutoStop.SetLimits(15, _Itest * 0.005f, 0.005f);
            _AutoStop.Enabled = true;

            // Reading bStop clears it, so any pending stop request is dropped before the new run.
            bStop = false;

            // Setting Length to 0 empties the builder.
            dd.strLogText.Length = 0;
        }

        private void SetRelais(eRelaisCmd cmd)
        {
            // dd.IInvers is updated first; the relay command below always follows its final value.
            switch (cmd)
            {
                case eRelaisCmd.Normal:
                    dd.IInvers = false;
                    break;
                case eRelaisCmd.Invers:
                    dd.IInvers = true;
                    break;
                case eRelaisCmd.Change:
                    dd.IInvers = !(dd.IInvers);
                    break;
                default:
                    break;
            }

            // After Change this stores the resolved direction, never Change itself.
            dm3.Relay = dd.IInvers ? eRelaisCmd.Invers : eRelaisCmd.Normal;
            if (dd.IInvers)
                dc._LDU.SetRelais(Commands.LDU.eRelaisCodes.Cross, true);
            else
                dc._LDU.SetRelais(Commands.LDU.eRelaisCodes.Normal, true);

            LogData(dd.IInvers ? "SetRelais:Cross" : "SetRelais:Normal");
        }

        private void SetUsupplyUmaxRamp(float UoutEnd)
        {   // Set Umax to dd.Utest_end, but slow
            // Stores only the target; the PCU gets no command here. With _cfg.bWR14 the ramp value
            // jumps to the target at once.
            dd.Utest_aktuell_end = UoutEnd;
            if (_cfg.bWR14) dd.Utest_aktuell_ramp = dd.Utest_aktuell_end;
        }

        private void SetUsupplyUmaxRamp(float UoutEnd, float UoutStart)
        {   // Set Umax to dd.Utest_ramp, but slow
            // Sets the target and start, then sends the start to the PCU; with _cfg.bWR14 the
            // start is ignored and the target is sent. For example (12, 3) sends 3 V and later
            // calls step towards 12 V.
            SetUsupplyUmaxRamp(UoutEnd);
            dd.Utest_aktuell_ramp = UoutStart;
            if (_cfg.bWR14) dd.Utest_aktuell_ramp = dd.Utest_aktuell_end;
            dc._PCU.SetSupplyUmax(dd.Utest_aktuell_ramp);
            LogData(string.Format("Set Umax = {0:0.0}", dd.Utest_aktuell_ramp));
        }

        private void SetUsupplyUmaxRamp()
        {   // Set Umax to dd.Utest_ramp, but slow
            // Sends a command only while ramp and target differ, so calling this every cycle costs
            // nothing once the target is reached.
            if (dd.Utest_aktuell_ramp != dd.Utest_aktuell_end)
            {
                if (_cfg.bWR14)
                {
                    dd.Utest_aktuell_ramp = dd.Utest_aktuell_end;
                }
                else
                {
                    // Steps 0.266 V per call during the first 5 s of a state and 2.666 V per call
                    // after that; from 3 V to 12 V this takes 34 calls in the slow phase.
                    float f = (dd.StatusTicks < 5000) ? 0.266f : 2.666f;
                    // Math.Min moves only upwards: when the target is below the ramp value, the
                    // ramp drops straight to the target.
                    dd.Utest_aktuell_ramp = Math.Min(dd.Utest_aktuell_ramp + f, dd.Utest_aktuell_end);
                }
                dc._PCU.SetSupplyUmax(dd.Utest_aktuell_ramp);
                LogData(string.Format("Set Umax = {0:0.0}V, t= {1}ms", dd.Utest_aktuell_ramp, dd.StatusTicks));
            }
        }

        /// <summary>
        /// Sends the current limit and logs it.
        /// </summary>
        private void SetUsupplyItest(float f)
        {
            dc._PCU.SetSupplyIset(f);
            LogData(string.Format("Set Is = {0:0.0}A", f));
        }

        bool isUUANotConnected()
        {
            // True after more than 4 s in the current state when the voltage integral is still
            // below 0.05 Vs.
            return (dd.StatusTicks > 4000) && (Math.Abs(dd.Int_Ux) < 0.05f);
        }

        /// <summary>
        /// Both current and voltage must be under 20 % of setpoint; Itest 10 A and Utest 30 V give
        /// Ix &lt; 2 A and Ux &lt; 6 V.
        /// </summary>
        bool isTestSetupInCorrect()
        {
            if (_cfg.bWR14)
            {   // current could be less because of slow switch on
                // With _cfg.bWR14 the current threshold is a fixed 0.1 A instead of 20 % of Itest.
                return (dd.Ix < 0.1) && (dd.Ux < dd.Utest_Vorgabe * 0.2f);
            }
            else
            {
                return (dd.Ix < dd.Itest_Vorgabe * 0.2f) && (dd.Ux < dd.Utest_Vorgabe * 0.2f);
            }
        }

        /// <summary>
        /// Each call samples the inputs, records the call time for integration, then runs one
        /// state; states from 100 up are passed on to Demag2 after this sampling.
        /// </summary>
        private void CommandDemag1()
        {
            int CH = 0;

            // While the first magnetization runs, the channel with the larger absolute voltage is
            // chosen on each call and its sign recorded, so Ux reads positive in that direction
            // afterwards.
            if (SubStatus == 10 || SubStatus == 110)   // Demag Integration start
            {   // fix the channel for demag with Connection7 information
                CH = (Math.Abs(dc._Result.UU[0].Utest) > Math.Abs(dc._Result.UU[1].Utest)) ? 0 : 1;
                if (CH != dd.UUChannel4Demag)
                {
                    dd.UUChannel4Demag = CH;
                    LogData(string.Format("Sel Ch {0}", dd.UUChannel4Demag));
                }
                dd.UUNegSign = dc._Result.UU[dd.UUChannel4Demag].Utest < 0;
            }
            // Channel and sign stay fixed outside states 10 and 110.
            dd.Ux = dc._Result.UU[dd.UUChannel4Demag].Utest;
            if (dd.UUNegSign)
                dd.Ux = -dd.Ux;
            dd.Ux_ps = dc._Result.PCU.Uout;

            // The measured sign is dropped; the relay state alone sets the sign of Ix.
            dd.Ix = Math.Abs(dc._Result.IU.Itest);
            if (dd.IInvers)
                dd.Ix = -dd.Ix;
            dd.Status = SubStatus;
            // Shifted before any state runs, so IntegrateUx uses the time since the previous call.
            dd.DC_Ticks_1 = dd.DC_Ticks;
            dd.DC_Ticks = Environment.TickCount;

            switch (SubStatus)
            {
                // Leaves idle only when the device reports Init, and then picks the path according
                // to LangsameVersion.
                case 0:     // do nothing
                    InfoLine("Idle");
                    dd.Step = eSteps.eStepIdle;
                    if (dc.SubStatus == DeviceControl.eDeviceSubStatus.Init) // update status
                    {
                        dc.SubStatus = DeviceControl.eDeviceSubStatus.Ready;
                        // langsame Methode: stufenweise Entmagnetisierung (Demag2/Demag3)
                        if (LangsameVersion)
                            SetState(101, "Init");
                        else
                            SetState(1, "Init");
                    }
                    break;
                // Starts a run: clears logs and integrals, sets relay normal, current and full
                // voltage, LDU compensation and measuring gain A, then waits 2 s before switching
                // on.
                case 1:
                    dd.Step = eSteps.eStepAnalyzing;
                    dd.EstTime_ms = 10000;
                    dd.ResultMsg = eResult.eResultNo;
                    log.Clear();
                    log.Start = true;   // enable logging to file
                    LogData(0);         // Header of log 
                    InfoLine("M1C:");
                    LogText("Clear");
                    ClearIntegrate();
                    dd.R0 = 0;
                    dd.Psi_Demag = 0;
                    dd.PsiMax = 0;
                    dd.eAutoStop = AutoStop.QualityType.None;
                    SetRelais(eRelaisCmd.Normal);
                    SetUsupplyItest(dd.Itest_Vorgabe);
                    // Same start and target, so the full Utest_Vorgabe is sent at once.
                    SetUsupplyUmaxRamp(dd.Utest_Vorgabe, dd.Utest_Vorgabe);
                    dc._LDU.Kompensation(dc.GetLDUCompensation(dd.Itest_Vorgabe));
                    LogData(string.Format("Init:Iset={0:0.0}A Uset={1:0}V", dd.Itest_Vorgabe, dd.Utest_aktuell_end));
                    dc._LDU.Discharge(Commands.LDU.DischargeMode.Off);
                    for (int n = 0; n < dc._Result.UU.Length; n++)
                    {
                        dc._UU[n].SetMode(Commands.UU.Mode.Normal);
                        dc._UU[n].FixGain(Commands.UU.GainType.A);
                    }
                    dc._IU.SetMode(Commands.IU.Mode.Normal);
                    SetState(9, ""); // next
                    Timer.Begin(2000);
                    break;
                case 9:
                    // Reading bStop clears it, so a stop request is acted on by the first state
                    // that reads it.
                    if (bStop) goto AbortDemag;
                    if (!Timer.IF_End()) break;   // wait on end
                    dc._PCU.SwitchOn1();
                    dd.boolPSOn = true;
                    SetState(10, "MF1:On"); // next
                    Timer.Begin(5000);
                    break;

                // Power supply on in the forward direction: R0 is measured until it settles, while
                // the wiring is checked and the flux builds up.
                case 10:   // Messung Ux, Ix
                    SetUsupplyUmaxRamp();

                    IntegrateUx();
                    // 2.4 V at 12 A, for example, gives R0 = 0.2 Ω.
                    dd.R0 = dd.Ux / dd.Ix;
                    InfoLine(string.Format("MF1:On, Ro={0:0.0000} Ohm", dd.R0));
                    dd.eAutoStop = _AutoStop.CheckFinish(dd.R0);

                    // In the window between 4 and 5 s, low current and low voltage together end
                    // the run as a setup error.
                    if (dd.StatusTicks > 4000 && dd.StatusTicks < 5000)
                    {   // check connection UUA and wrong test setup
                        if (isTestSetupInCorrect()) // not yet in ramp up
                        {
                            SetState(90, "Check Test Setup C0");
                            dd.ResultMsg = eResult.eResultTestSetupUUCh;
                        }
                    }
                    // After 5 s, a settled R0 while the PCU is not ramping requests the next step,
                    // unless bAutomatic is false.
                    if ((dd.StatusTicks > 5000) &&
                        (dd.eAutoStop == AutoStop.QualityType.None) &&
                        (dc._Result.PCU.Status.FunctionStatus != Peldetix.Firmware.WR50.Commands.PCU.eFunctionStatus.Ramp))
                    {   // next step when not in ramp up
                        bNext = bAutomatic;
                    }
                    // Still less than 10 mA after 10 s ends the run as a setup error.
                    if ((dd.StatusTicks > 10000) && (dd.Ix < 0.01f))
                    {
                        SetState(90, "Check Test Setup C1");
                        dd.ResultMsg = eResult.eResultTestSetup;
                    }


                    // Reading bNext clears it, so this block runs only once per request.
                    if (bNext)
                    {
                        if (_cfg.bWR14)
                            SetUsupplyUmaxRamp(1.0f, 1.0f);
                        dc._LDU.Discharge(Commands.LDU.DischargeMode.Off);
                        dc._LDU.BeeperEnable(false);

                        dc.PCUSwitchOff_DelayedSafe();
                        dd.boolPSOn = false;

                        if (isUUANotConnected())
                        {
                            // Adding 65 turns channel 0 or 1 into the letter A or B for the
                            // message.
                            SetState(90, string.Format("Connection Voltage Channels {0} misssing", (char)(dd.UUChannel4Demag + 65)));
                            dd.ResultMsg = eResult.eResultTestSetupUUCh;
                            break;
                        }
                        else
                        {
                            // Twice the time since Step was last set in state 1; 7000 ms gives an
                            // estimate of 14000 ms.
                            int t = Environment.TickCount - dd.StartTicksSteps;
                            dd.EstTime_ms = t * 2;
                            // The measured current becomes the setpoint for the following
                            // magnetizing steps.
                            dd.Itest_Messung1 = Math.Abs(dd.Ix);
                            dd.Utest_Messung1 = dd.Utest_Vorgabe;
                            SetUsupplyItest(dd.Itest_Messung1);
                            dd.eAutoStop = AutoStop.QualityType.None;
                            Timer.Begin(500);
                            SetState(11, string.Format("MF1:Off, Ro={0:0.0000},{3}UU{1},PsiFirstMax={2:0.0}Vs", dd.R0, dd.UUChannel4Demag + 1, dd.Psi, dd.UUNegSign ? "-" : "+"));
                        }
                    }
                    if (bStop) goto AbortDemag;

                    break;
                // After 500 ms starts the discharge; with _cfg.bWR14 uses automatic discharge and
                // limits Utest_Messung1 to 15 V, so 40 V becomes 15 V.
                case 11:    // wait on PS off and LDU discharge and DelOff
                    IntegrateUx();
                    if (!Timer.IF_End()) break;   // wait on end
                    if (_cfg.bWR14)
                    {
                        dc._LDU.DischargeAuto(Commands.LDU.DischargeAutoMode.Normal);
                        dd.Utest_Messung1 = Math.Min(dd.Utest_Messung1, 15.0f);
                        SetUsupplyUmaxRamp(dd.Utest_Messung1, dd.Utest_Messung1);
                    }
                    else
                    {
                        dc._LDU.Discharge(Commands.LDU.DischargeMode.Pmax);
                    }
                    Timer.Begin(4000);
                    SetState(12, string.Format("MF1:Dis"));
                    break;
                // After 4 s, once the PCU reports SaveStatus or StatusDelOff as 0, the relay is
                // flipped for reverse magnetization.
                case 12:    // Is discharge
                    IntegrateUx();
                    InfoLine(string.Format("MF1:Dis"));
                    if (Timer.IF_End())
                    {
                        if (dc._Result.PCU.Status.SaveStatus == 0 || dc._Result.PCU.StatusDelOff == 0)
                        {
                            SetRelais(eRelaisCmd.Change);
                            dc._LDU.Discharge(Commands.LDU.DischargeMode.Off);
                            Timer.Begin(1000);
                            SetState(20, string.Format("MF1:End, Us={0:F2}V, Is={1:F2}A", dd.Utest_aktuell_end, dd.Itest_Messung1));
                        }
                    }

                    if (bStop) goto AbortDemag;
                    break;

                // After 1 s switches on in reverse and clears the integrals, so Psi now measures
                // flux from this point.
                case 20:    // Wait on ready
                    IntegrateUx();
                    InfoLine("M2");
                    if (!Timer.IF_End()) break;   // wait on end
                    dd.Step = eSteps.eStepPrepare1;
                    dc._PCU.SwitchOn5();
                    dd.boolPSOn = true;
                    ClearIntegrate();
                    SetState(21, "MR2:On"); // next
                    // Resets AutoStop and the stability counter so settling is judged only on this
                    // magnetization.
                    _AutoStop.Clear();
                    CntStabil = 0;
                    break;

                case 21:    // Messung dPhi/dt
                    IntegrateUx();
                    InfoLine("MR2:On");
                    if (bStop) goto AbortDemag;
                    dd.eAutoStop = _AutoStop.CheckFinish(dd.Ix);
                    // Counts consecutive calls in which Psi moved by less than 0.5 % of its value;
                    // any larger move sets the count back to 0.
                    if (Math.Abs(dd.Psi - dd.Psi_1) < 0.005 * Math.Abs(dd.Psi))
                        ++CntStabil;
                    else
                        CntStabil = 0;
                    // Next step when current reaches 98 % of Itest_Messung1; or 60 % (under 5 A)
                    // or 80 % with the PCU not ramping and either AutoStop settled or over 3
                    // stable calls; or over 20 stable calls. Itest_Messung1 = 4 A gives the 2.4 A
                    // threshold.
                    if ((Math.Abs(dd.Ix) >= 0.98 * dd.Itest_Messung1) ||
                        ((Math.Abs(dd.Ix) >= Math.Abs(((Math.Abs(dd.Itest_Messung1) < 5.0f) ? 0.6 : 0.8f) * dd.Itest_Messung1)) &&
                        (dc._Result.PCU.Status.FunctionStatus != Peldetix.Firmware.WR50.Commands.PCU.eFunctionStatus.Ramp) &&
                         ((dd.eAutoStop == AutoStop.QualityType.None) || (CntStabil > 3))) || (CntStabil > 20))
                        bNext = bAutomatic;
                    if (bNext)
                    {
                        dc.PCUSwitchOff_DelayedSafe();
                        dd.boolPSOn = false;
                        dc._LDU.DischargeAuto(Commands.LDU.DischargeAutoMode.Normal);
                        SetState(22, "MR2:Off"); // next
                        // The voltage for the next forward step follows the reverse flux: 0.125 V
                        // per Vs, then limited with Misc.LimitNumber.
                        dd.Utest_Messung3 = Misc.LimitNumber(Math.Abs(dd.Psi*0.125f), dd.Utest_Messung1, dd.Utest_Vorgabe);
                    }

                    break;
                // Waits for the PCU to report off, or for bNext, then flips the relay back and
                // sends 3 V as the start of the next ramp.
                case 22:    // wait on discharge finish LDU and PS
                    IntegrateUx();
                    InfoLine("MR2:Dis");
                    if (dc._Result.PCU.Status.SaveStatus == 0 || dc._Result.PCU.StatusDelOff == 0 || bNext)
                    {
                        SetState(30, "MR2:End"); // next
                        SetRelais(eRelaisCmd.Change);
                        SetUsupplyUmaxRamp(dd.Utest_Messung1, 3.0f);
                        Timer.Begin(1000);
                    }
                    break;
                // After 1 s switches on forward with the ramp going from 3 V to Utest_Messung3,
                // and clears integrals to measure the full flux swing.
                case 30:    // wait on ready
                    LogData(1);
                    InfoLine("MF3:On");
                    if (Timer.IF_End())
                    {
                        dc._LDU.Discharge(Commands.LDU.DischargeMode.Off);
                        _AutoStop.Clear();
                        // With _cfg.bWR14 this copies the current target into the ramp value
                        // before the supply switches on.
                        if (_cfg.bWR14) SetUsupplyUmaxRamp(dd.Utest_aktuell_end);   // Prepare demag
                        dd.Step = eSteps.eStepPrepare2;
                        dc._PCU.SwitchOn5();
                        dd.boolPSOn = true;
                        SetUsupplyUmaxRamp(dd.Utest_Messung3, 3.0f);
                        ClearIntegrate();
                        SetState(40, string.Format("MF3:On,  Us={0:F2}V, Is={1:F2}A", dd.Utest_Messung3, dd.Itest_Messung1)); // next
                        Timer.Begin(2000);
                        CntStabil = 0;
                    }
                    if (bStop) goto AbortDemag;

                    break;

                // Forward magnetization; ends after the 2 s timer once current reaches 10 % of
                // Itest_Messung1, the PCU is not ramping, and AutoStop or the stability count
                // reports a settled value.
                case 40:   // Demag
                    SetUsupplyUmaxRamp();
                    IntegrateUx();
                    InfoLine("MF3:On");
                    dd.eAutoStop = _AutoStop.CheckFinish(dd.Ix);
                    if (Math.Abs(dd.Psi - dd.Psi_1) < 0.005 * Math.Abs(dd.Psi))
                        ++CntStabil;
                    else
                        CntStabil = 0;
                    if (Timer.IF_End() && (Math.Abs(dd.Ix) >= Math.Abs(0.1f * dd.Itest_Messung1)) &&
                        (dc._Result.PCU.Status.FunctionStatus != Peldetix.Firmware.WR50.Commands.PCU.eFunctionStatus.Ramp) &&
                        ((dd.eAutoStop == AutoStop.QualityType.None) || (CntStabil > 3)))
                        bNext = bAutomatic;
                    if (bNext)
                    {
                        // Flux at the end of the forward step, logged and kept for display.
                        dd.PsiMax = dd.Psi;
                        dc.PCUSwitchOff_DelayedSafe();
                        dd.boolPSOn = false;

                        // The next ramp goes from 3 V towards the last measured voltage, and the
                        // current limit drops to 1.5 A.
                        SetUsupplyUmaxRamp(Math.Abs(dd.Ux), 3.0f);
                        if (_cfg.bWR14)
                            dc._LDU.Discharge(Commands.LDU.DischargeMode.Off);
                        else
                            dc._LDU.Discharge(Commands.LDU.DischargeMode.Off);

                        SetUsupplyItest(1.5f);
                        SetState(41, string.Format("MF3:Off, PsiMax= {0:0.000}Vs, Ix={1:0.000}A", dd.PsiMax, dd.Ix)); // next
                        Timer.Begin(1000);
                    }
                    if (bStop) goto AbortDemag;
                    break;
                // Waits 1 s, then starts automatic discharge.
                case 41:    // wait on finish
                    SetUsupplyUmaxRamp();
                    if (!Timer.IF_End()) break;   // wait on end
                    dc._LDU.DischargeAuto(Commands.LDU.DischargeAutoMode.Normal);
                    SetState(50, "MF3:Dis"); // next
                    break;

                // When the PCU reports off or bNext is set, half of the measured swing becomes the
                // reverse flux target.
                case 50:    // wait on demag end PS and LDU
                    SetUsupplyUmaxRamp();
                    IntegrateUx();
                    InfoLine("MR4:On");
                    if (dc._Result.PCU.Status.SaveStatus == 0 || dc._Result.PCU.StatusDelOff == 0 || bNext)
                    {
                        dd.PsiTotal = dd.Psi;
                        dd.Psi_Demag = dd.PsiTotal / 2;
                        float f1 = Math.Abs(dd.Psi_Demag);
                        // 10 % of the target flux in volts, kept between 2 and 50 V: Psi_Demag =
                        // 120 Vs gives 12 V and an estimate of 10000 ms.
                        float Uaktuell = Math.Min(50.0f, Math.Max(2.0f, f1 * 0.1f));
                        // Up to 0.5 Vs of half flux ends the run as low inductance.
                        if (f1 > 0.5)
                        {
                            SetUsupplyUmaxRamp(Uaktuell, 3.0f);
                            SetRelais(eRelaisCmd.Change);
                            dc._LDU.Discharge(Commands.LDU.DischargeMode.Off);
                            dd.EstTime_ms = (int)(1000f * f1 / Uaktuell);
                            float psi_offset = 0.0f;
                            // For estimates over 2 s the target is moved by −1.34·U (−1.17·U with
                            // _cfg.bWR14); with 12 V that subtracts −16.08, so a target of 120 Vs
                            // becomes 136.08 Vs.
                            if (dd.EstTime_ms > 2000)
                            {
                                if (_cfg.bWR14)
                                    psi_offset = Uaktuell * -1.17f;
                                else
                                    psi_offset = Uaktuell * -1.34f;
                                dd.Psi_Demag -= psi_offset;
                            }
                            SetState(60, string.Format("MF3:End, Psi/2={0:F1}Vs -{2:F1}Vs, Ux={1:F1}V", f1, Uaktuell, psi_offset)); // next
                            Timer.Begin(1000);
                        }
                        else
                        {
                            dd.ResultMsg = eResult.eResultLowInd;
                            SetState(90, string.Format("Lx too small Psi = {0:F3}Vs", dd.Psi_Demag));
                        }
                    }
                    if (bStop) goto AbortDemag;
                    break;

                // After 1 s switches on in reverse; the timeout is 1.5 times the estimate but at
                // least 5 s, so 10000 ms gives 15000 ms.
                case 60:    // Demag
                    InfoLine("MR4:On");
                    LogData(1);
                    if (!Timer.IF_End()) break;   // wait on end
                    SetState(70, "MR4:On"); // next
                    if (_cfg.bWR14) SetUsupplyUmaxRamp(dd.Utest_aktuell_end);
                    dc._PCU.SwitchOn5();
                    dd.boolPSOn = true;
                    dd.Step = eSteps.eStepDemag;
                    ClearIntegrate();
                    int t1 = Math.Max(5000, dd.EstTime_ms + (dd.EstTime_ms / 2));
                    Timer.Begin(t1);
                    break;

                // Reverse drive until |Psi| reaches |Psi_Demag|, bNext is set or the timeout
                // expires; the current at that moment is logged as Icoer.
                case 70:   // Demag
                    SetUsupplyUmaxRamp();
                    IntegrateUx();
                    InfoLine("MR4:On");
                    if (Math.Abs(dd.Psi) >= Math.Abs(dd.Psi_Demag) || bNext || Timer.IF_End())
                    {
                        dc._LDU.BeeperEnable(true);
                        // Switches off directly, not with the delayed call used in the other
                        // states.
                        dc.PCUSwitchOff();
                        dd.boolPSOn = false;
                        if (_cfg.bWR14)
                            dc._LDU.Discharge(Commands.LDU.DischargeMode.Off);
                        else
                            dc._LDU.Discharge(Commands.LDU.DischargeMode.Pmin);
                        SetState(71, string.Format("MR4:Off, Icoer= {0:F3}A", Math.Abs(dd.Ix)));
                    }
                    if (bStop) goto AbortDemag;
                    break;

                // Sends Pmin discharge on every call while waiting. PsiRest is |Psi| minus half
                // the total: Psi = 125 Vs with PsiTotal = 240 Vs gives 5 Vs, about 2 %.
                case 71:   // wait on discharge end
                    IntegrateUx();
                    InfoLine("MR4:Dis");
                    dc._LDU.Discharge(Commands.LDU.DischargeMode.Pmin);
                    // Only here does this path set eResultOk.
                    if (dc._Result.PCU.Status.SaveStatus == 0 || bNext)
                    {
                        string tx;
                        float f1 = Math.Abs(dd.Psi) - Math.Abs(dd.PsiTotal / 2);
                        tx = string.Format("MR4:End, PsiRest={0:F2}Vs  {1:P0}", f1, f1 / dd.PsiTotal);
                        SetState(90, tx);
                        dd.ResultMsg = eResult.eResultOk;
                    }
                    if (bStop) goto AbortDemag;
                    break;

                // Every end of the single-pass path, including aborts and setup errors, passes
                // through here: supply off, automatic q50 discharge and measuring gain C.
                case 90:    // Wait on PS, LDU
                    InfoLine("Wait End");
                    dc._LDU.BeeperEnable(true);
                    dc.PCUSwitchOff();
                    dd.boolPSOn = false;

                    // This overload only stores 50 V as target; no PCU command is sent.
                    SetUsupplyUmaxRamp(50.0f);
                    dc._LDU.DischargeAuto(Commands.LDU.DischargeAutoMode.q50);
                    for (int n = 0; n < dc._Result.UU.Length; n++)
                    {
                        dc._UU[n].SetMode(Commands.UU.Mode.Normal);
                        dc._UU[n].FixGain(Commands.UU.GainType.C);
                    }
                    dc._IU.SetMode(Commands.IU.Mode.Normal);
                    SetState(99, ""); // next
                    break;

                // Waits until dc.isSafe reports the system safe, then resets the relay, reports
                // the result, writes the text log to file and returns device and Step to idle.
                case 99:    // Succesful
                    if (dc.isSafe(DeviceControl.eWRSystem.WR))
                    {
                        InfoLine("End");
                        SetRelais(eRelaisCmd.Normal);
                        if (dd.ResultMsg == eResult.eResultOk)
                            SetState(0, "Successful");
                        else
                            SetState(0, dd.ResultMsg.ToString());
                        dc.Status = DeviceControl.eDeviceStatus.Off;
                        dc._LDU.BeeperEnable(true);

                        log.Add(dd.strLogText.ToString());
                        log.WriteToFile(@"\demag.log");

                        dd.Step = eSteps.eStepIdle;
                        dc.SubStatus = DeviceControl.eDeviceSubStatus.Idle;
                    }
                    else
                        InfoLine("Discharge");
                    break;

                // Reached directly as state 88 or by goto from states that read bStop; abort
                // always continues through state 90.
                case 88:
                AbortDemag:
                    SetState(90, "Abort");
                    dd.ResultMsg = eResult.eResultAbort;
                    break;

                default:
                    // States 100–199 run in Demag2 with the samples already taken above.
                    if (SubStatus >= 100 && SubStatus <= 199)
                    {
                        Demag2();
                    }
                    else
                    {
                        // Any other state number returns to idle and logs it.
                        SetState(0, "???-" + SubStatus.ToString());
                    }
                    break;
            }

        }

        /// <summary>
        /// Psi_1 and the tick fields are kept, so the next stability check compares against the
        /// value from before the reset.
        /// </summary>
        private void ClearIntegrate()
        {
            dd.Int_Ix = 0.0f;
            dd.Int_Ux = 0.0f;
            dd.Int_Ux_ps = 0.0f;
            dd.Psi = 0.0f;
            LogData(2, "ClearInt");
        }

        /// <summary>
        /// Rectangle rule with the time between the last two calls: 20 ms at Ux = 5 V adds 0.1 Vs.
        /// </summary>
        private void IntegrateUx()
        {   // called in each step
            float f = (dd.DC_Ticks - dd.DC_Ticks_1) * 0.001f;

            dd.Int_Ix += dd.Ix * f;
            dd.Int_Ux += dd.Ux * f;
            dd.Int_Ux_ps += dd.Ux_ps * f;
            dd.Psi_1 = dd.Psi;
            // Removes the resistive drop: R0 = 0.2 Ω and Int_Ix = 10 As subtract 2 Vs from Int_Ux.
            dd.Psi = dd.Int_Ux - dd.Int_Ix * dd.R0;
            LogData(1);
        }

        /// <summary>
        /// Restarts StatusTicks for the new state; dd.Status follows only on the next CommandDemag1
        /// call.
        /// </summary>
        private void SetState(short next, string info)
        {
            SubStatus = next;
            dd.StatusTicks = 0;
            if (!string.IsNullOrEmpty(info))
                LogText(info);
            // A log row is written even for empty text; only non-empty text goes to strLogText.
            LogData(info);
        }

        /// <summary>
        /// Separates entries with CRLF, so the text never starts with a line break.
        /// </summary>
        private void LogText(string s)
        {
            if (dd.strLogText.Length > 0)
                dd.strLogText.Append("\r\n");
            dd.strLogText.Append(s);
        }

        private void InfoLine(string s)
        {
            // Prefixes the state number the current call began in.
            dd.strInfoLine = dd.Status.ToString() + ":" + s;
        }

        public bool bNext
        {
            // Reading returns the flag and clears it, so each request is seen by exactly one read;
            // conditions that read it with || also consume it.
            get { bool b = _bNext; _bNext = false; return b; }
            set { _bNext = value; }
        }
        private bool _bNext = false;

        public bool bStop
        {
            // Same read-once behaviour as bNext; Demag1Config clears it by reading it.
            get { bool b = _bStop; _bStop = false; return b; }
            set { _bStop = value; }
        }
        private bool _bStop = false;

        public bool isActive
        {
            get { return (dd.Step != eSteps.eStepIdle); }
        }

        /// <summary>
        /// Consecutive stable-flux calls, reset when states 20, 30 start their measurement.
        /// </summary>
        private int CntStabil;

        #region Demag2 

        /// <summary>
        /// Stepped path: resistance and flux measurement, then repeated reversals at decreasing
        /// flux targets with alternating polarity, one factor of DeMagCyc per round.
        /// </summary>
        public void Demag2()
        {
            int t;

            switch (SubStatus)
            {
                // Like state 1, but sends Umax directly, without a ramp or LDU compensation, and
                // waits 1 s.
                case 101:   // Do Demag
                    dd.Step = eSteps.eStepAnalyzing;
                    dd.EstTime_ms = 10000;
                    dd.ResultMsg = eResult.eResultNo;
                    log.Clear();
                    log.Start = true;   // enable logging to file
                    LogData(0);         // Header of log 
                    InfoLine("M1C");
                    LogText("Clear");
                    LogData("Ro=0");
                    ClearIntegrate();
                    dd.R0 = 0.0f;
                    dd.Psi_Demag = 0.0f;
                    dd.PsiMax = 0.0f;
                    dd.eAutoStop = AutoStop.QualityType.None;
                    dc._PCU.SetSupplyIset(dd.Itest_Vorgabe);
                    SetRelais(eRelaisCmd.Normal);
                    dc._LDU.Discharge(Commands.LDU.DischargeMode.Off);
                    dc._PCU.SetSupplyUmax(dd.Utest_Vorgabe);
                    for (int n = 0; n < dc._Result.UU.Length; n++)
                    {
                        dc._UU[n].SetMode(Commands.UU.Mode.Normal);
                        dc._UU[n].FixGain(Commands.UU.GainType.A);
                    }
                    dc._IU.SetMode(Commands.IU.Mode.Normal);
                    SetState(109, ""); // next
                    Timer.Begin(1000);
                    break;
                // After the wait switches on and allows 5 s for the resistance measurement.
                case 109:
                    if (bStop) goto AbortDemag;
                    if (!Timer.IF_End()) break;   // wait on end
                    dc._PCU.SwitchOn1();
                    SetState(110, "M1C:PS On"); // next
                    Timer.Begin(5000);
                    break;

                // Same resistance measurement as state 10, but advances only after the 5 s timer
                // and has no wiring checks during the run.
                case 110:   // Messung Ux, Ix
                    IntegrateUx();

                    dd.R0 = dd.Ux / dd.Ix;
                    InfoLine(string.Format("M1C:{0:0.0000} Ohm", dd.R0));
                    dd.eAutoStop = _AutoStop.CheckFinish(dd.R0);
                    if (Timer.IF_End() && (dd.eAutoStop == AutoStop.QualityType.None) &&
                        (dc._Result.PCU.Status.FunctionStatus != Peldetix.Firmware.WR50.Commands.PCU.eFunctionStatus.Ramp))   // next step
                        bNext = bAutomatic;

                    if (bNext)
                    {
                        if (_cfg.bWR14)
                            dc._PCU.SetSupplyUmax(1.0f);
                        dc._LDU.Discharge(Commands.LDU.DischargeMode.Off);
                        dc._LDU.BeeperEnable(false);
                        dc.PCUSwitchOff_DelayedSafe();
                        if (isUUANotConnected())
                        {
                            // The message names channel A whatever channel was chosen.
                            SetState(190, "Connection Voltage Channels A misssing");
                            dd.ResultMsg = eResult.eResultTestSetupUUCh;
                            break;
                        }
                        else
                        {
                            t = Environment.TickCount - dd.StartTicksSteps;
                            dd.EstTime_ms = t * 2;
                            dd.Step = eSteps.eStepPrepare1;
                            dd.Itest_Messung1 = Math.Abs(dd.Ix);
                            // Unlike state 10, the current limit goes back to Itest_Vorgabe.
                            dc._PCU.SetSupplyIset(dd.Itest_Vorgabe);
                            dd.eAutoStop = AutoStop.QualityType.None;
                            Timer.Begin(500);
                            SetState(111, string.Format("M1C:Ro ={0:0.0000} Ohm", dd.R0)); // next
                        }
                    }
                    if (bStop) goto AbortDemag;

                    break;
                // Waits 500 ms, then starts discharge for 4 s; with _cfg.bWR14 also sets Umax back
                // to Utest_Vorgabe.
                case 111:    // wait on PS off and LDU discharge and DelOff
                    IntegrateUx();
                    if (!Timer.IF_End()) break;   // wait on end
                    Timer.Begin(4000);
                    if (_cfg.bWR14)
                        dc._LDU.DischargeAuto(Commands.LDU.DischargeAutoMode.Normal);
                    else
                        dc._LDU.Discharge(Commands.LDU.DischargeMode.Pmax);
                    if (_cfg.bWR14) dc._PCU.SetSupplyUmax(dd.Utest_Vorgabe);
                    SetState(120, "M1C:Discharge");
                    break;
                // After discharge sets the relay inverse and a voltage of twice the resistive drop
                // kept between 2 V and Utest_Vorgabe: 10 A · 0.2 Ω · 2 = 4 V.
                case 120:    // wait DSchg, change relais
                    IntegrateUx();
                    InfoLine("M1D");
                    if (Timer.IF_End())
                    {
                        if (dc._Result.PCU.Status.SaveStatus == 0 || dc._Result.PCU.StatusDelOff == 0)
                        {
                            SetRelais(eRelaisCmd.Invers);
                            dd.Utest_Messung1 = Math.Max(2.0f, Math.Min(dd.Utest_Vorgabe, Math.Abs(dd.Itest_Messung1 * dd.R0 * 2.0f)));
                            dc._PCU.SetSupplyUmax(dd.Utest_Messung1);
                            dc._PCU.SetSupplyIset(dd.Itest_Messung1);
                            dc._LDU.Discharge(Commands.LDU.DischargeMode.Off);
                            Timer.Begin(1000);
                            SetState(130, string.Format("M2C:'-' Ux={0:F2}, Ix={1:F2}", dd.Utest_Messung1, dd.Itest_Messung1));
                        }
                    }

                    if (bStop) goto AbortDemag;
                    break;

                // After 1 s switches on and clears the integrals to measure the reverse flux.
                case 130:   // Messe Iss, Phi
                    InfoLine("M2C");
                    IntegrateUx();
                    if (bStop) goto AbortDemag;
                    if (!Timer.IF_End()) break;   // wait on end
                    dc._LDU.Discharge(Commands.LDU.DischargeMode.Off);
                    _AutoStop.Clear();
                    dc._PCU.SwitchOn5();
                    ClearIntegrate();
                    SetState(140, "M2C:PS On 2"); // next
                    Timer.Begin(3000);
                    break;

                // Advances after 3 s when AutoStop reports a settled current and the PCU is not
                // ramping.
                case 140:   // Messe Psi
                    IntegrateUx();
                    InfoLine("M2C");
                    dd.eAutoStop = _AutoStop.CheckFinish(dd.Ix);
                    if (Timer.IF_End() && (dd.eAutoStop == AutoStop.QualityType.None) &&
                        (dc._Result.PCU.Status.FunctionStatus != Peldetix.Firmware.WR50.Commands.PCU.eFunctionStatus.Ramp))   // next step
                        bNext = bAutomatic;
                    if (bNext)
                    {
                        // Takes the raw voltage integral, without the resistive correction used in
                        // Psi.
                        dd.PsiMax = dd.Int_Ux;
                        dc.PCUSwitchOff_DelayedSafe();
                        if (_cfg.bWR14)
                            dc._LDU.DischargeAuto(Commands.LDU.DischargeAutoMode.Normal);
                        else
                            dc._LDU.Discharge(Commands.LDU.DischargeMode.Pmin);
                        dc._PCU.SetSupplyIset(1.5f);
                        SetState(150, string.Format("M2C:PS Off PhiMax = {0:0.000}, Id={1:F3} ", dd.PsiMax, dd.Ix));
                        Timer.Begin(0);
                    }
                    if (bStop) goto AbortDemag;

                    break;

                // When the PCU reports off or bNext is set, the magnitude of the measured flux
                // becomes the total for the stepped rounds; 0.5 Vs or less ends as low inductance.
                case 150:   // wait on finish LDU, PS for Demag
                    InfoLine("M2D");
                    IntegrateUx();
                    if (dc._Result.PCU.Status.SaveStatus == 0 || dc._Result.PCU.StatusDelOff == 0 || bNext)
                    {
                        DeMagCyc.Start();
                        dd.PsiTotal = Math.Abs(dd.PsiMax);
                        if (dd.PsiTotal > 0.5)
                        {
                            SetState(160, "");
                        }
                        else
                        {
                            dd.ResultMsg = eResult.eResultLowInd;
                            SetState(190, string.Format("M2D:Lx too small Phi = {0:F3}", dd.PsiTotal));
                        }
                    }
                    break;

                // Reached as state 188 or by goto from states that read bStop; continues through
                // state 190.
                case 188:
                AbortDemag:
                    SetState(190, "Abort");
                    dd.ResultMsg = eResult.eResultAbort;
                    break;

                // Sets up one round: target is PsiTotal times the current factor; PsiTotal = 100
                // Vs and factor 0.8 give 80 Vs, 8 V and an estimate of 10000 ms.
                case 160:   // Prepare next demag cycle
                    IntegrateUx();

                    dd.Psi_Demag = dd.PsiTotal * DeMagCyc.DecreaseFactor;
                    {
                        float f1 = Math.Min(50.0f, Math.Max(2.0f, dd.Psi_Demag * 0.1f));
                        dc._PCU.SetSupplyUmax(f1);
                        // Round 0 runs normal, round 1 inverse, round 2 normal, and so on.
                        SetRelais(DeMagCyc.isPolarityNeg ? eRelaisCmd.Invers : eRelaisCmd.Normal);
                        dc._LDU.Discharge(Commands.LDU.DischargeMode.Off);
                        dd.EstTime_ms = (int)(1000f * dd.Psi_Demag / f1);
                        dd.Step = eSteps.eStepDemag;
                        SetState(161, string.Format("M2Prep:N={0},{3},Phi={1:F1}, Ux={2:F1}", DeMagCyc.N, dd.Psi_Demag, f1, DeMagCyc.isPolarityNeg ? "-" : "+"));
                    }
                    Timer.Begin(1000);
                    break;

                // After 1 s switches on with a timeout of 1.5 times the estimate, at least 5 s;
                // progress is the round index over the count, 2 of 6 giving 33.3 %.
                case 161:   // Wait ready
                    InfoLine("M3Wait");
                    IntegrateUx();
                    if (!Timer.IF_End()) break;   // wait on end

                    t = Math.Max(5000, dd.EstTime_ms + (dd.EstTime_ms / 2));
                    SetState(162, string.Format("M3D to={0}", t.ToString()));
                    dd.Step = eSteps.eStepOn;
                    dd.Progress = 100f * DeMagCyc.N / DeMagCyc.Count;
                    dc._PCU.SwitchOn1();
                    ClearIntegrate();
                    Timer.Begin(t);
                    break;

                // Ends the round when |Int_Ux| reaches the target or the timer expires; this
                // integral has no resistive correction.
                case 162:   // Demag
                    IntegrateUx();

                    // Timeout sets bNext directly, so this state advances even when bAutomatic is
                    // false.
                    if (Timer.IF_End()) bNext = true;
                    InfoLine(string.Format("M3Ch:{0},{1:P0}", DeMagCyc.N, DeMagCyc.DecreaseFactor));
                    if (Math.Abs(dd.Int_Ux) >= Math.Abs(dd.Psi_Demag) || bNext)
                    {
                        dc.PCUSwitchOff_DelayedSafe();
                        dc._LDU.Discharge(Commands.LDU.DischargeMode.Pmax);
                        // The last factor ends the run; the two branches to 163 differ only in the
                        // logged text.
                        if (DeMagCyc.isLast())
                        {
                            SetState(190, string.Format("Icoer= {0:F3}", dd.Ix));
                        }
                        else if (Timer.IF_End())
                        {
                            SetState(163, string.Format("M3End:{0:F3}", dd.Ix));
                        }
                        else
                        {
                            SetState(163, string.Format("Icoer= {0:F3}", dd.Ix));
                        }
                    }
                    break;

                // Waits for the PCU to report off or for bNext, then moves to the next factor and
                // starts another round in state 160.
                case 163:   // wait PS LDU
                    InfoLine("M3Dis");
                    dd.Step = eSteps.eStepDis;
                    LogData(1);
                    if (dc._Result.PCU.Status.SaveStatus == 0 || dc._Result.PCU.StatusDelOff == 0 || bNext)
                    {
                        DeMagCyc.Next();
                        SetState(160, "Next");
                    }
                    break;

                // Every end of the stepped path passes through here: supply off, automatic q50
                // discharge and measuring gain C.
                case 190:    // Wait on PS, LDU
                    InfoLine("Wait End");
                    dc._LDU.BeeperEnable(true);
                    dc.PCUSwitchOff();
                    dc._LDU.DischargeAuto(Commands.LDU.DischargeAutoMode.q50);
                    for (int n = 0; n < dc._Result.UU.Length; n++)
                    {
                        dc._UU[n].SetMode(Commands.UU.Mode.Normal);
                        dc._UU[n].FixGain(Commands.UU.GainType.C);
                    }
                    dc._IU.SetMode(Commands.IU.Mode.Normal);
                    SetState(199, ""); // next
                    break;

                // Waits until dc.isSafe reports the system safe, then resets the relay, writes the
                // log to file and returns device and Step to idle.
                case 199:    // Succesful
                    if (dc.isSafe(DeviceControl.eWRSystem.WR))
                    {
                        InfoLine("End");
                        // A run that reaches this state without an earlier result is reported as
                        // successful.
                        if (dd.ResultMsg == eResult.eResultNo)
                            dd.ResultMsg = eResult.eResultOk;
                        SetRelais(eRelaisCmd.Normal);
                        if (dd.ResultMsg == eResult.eResultOk)
                            SetState(0, "Successful");
                        else
                            SetState(0, dd.ResultMsg.ToString());
                        dc.Status = DeviceControl.eDeviceStatus.Off;
                        dc._LDU.BeeperEnable(true);

                        log.Add(dd.strLogText);
                        log.WriteToFile(@"\demag.log");

                        dd.Step = eSteps.eStepIdle;
                        dc.SubStatus = DeviceControl.eDeviceSubStatus.Idle;
                    }
                    else
                        InfoLine("Discharge");
                    break;

                // Reached only for numbers 100–199 that no case handles; returns to idle.
                default:
                    SetState(0, "???-" + SubStatus.ToString());
                    break;
            }
        }
        #endregion
    }
}
