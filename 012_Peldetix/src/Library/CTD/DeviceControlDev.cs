/*
 * Runs a CAPO device over one serial driver from a background thread whose state machine takes one
 * step per pass in Init, Ready, Working, Test or Error. Work from other threads is handed over
 * rather than run directly. Measurements, calibrations and parameter tests go into QueCmd,
 * settings into NewParameter and raw command texts into AsyncCommand. System info reads and writes
 * are requested through the ExecAsync jobs. The thread picks all of these up on a later pass, and
 * results come back as GotResult, MeasureStarted, MeasureEnded, EventNewSettings and CAPOMessage
 * messages. The expected order is GetInstance, Initialize, then Initialize2; ClearInstance stops
 * the thread and drops the singleton.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Text;
using System.Threading;

using Peldetix.Library.CE.DeviceControl;
using Peldetix.Library.CE.Mathematics;
using Peldetix.Library.CTD.DeviceControl;
using Peldetix.Library.CTD.Devices;
using Peldetix.Library.SerialDriver;

namespace Peldetix.Library.CTD
{
    /// <summary>
    ///   <para>CAPO device management class (Hauptplatine, OOC-Controller und ACS).</para>
    /// </summary>
    /// <remarks>
    ///   <para>Ein eigener Thread fuehrt die Statusmaschine (Init, Ready, Working, Test, Error) und
    ///   spricht als einziger mit der Platine (GALDAVIK, 19200 8E1).</para>
    ///   <para>Befehle der Platine (Antwort Text + Status-Byte):</para>
    ///   <para>Oid / ggv / Ogvo / Ogva / Ogvah: Kennung und Versionen (DeviceControl_Dev_Init, Block 0 und 97).</para>
    ///   <para>Ogif: Status "gif,Flags(4 Zeichen),Operation,Ubat_mV,Ubat_korr_mV,Ubat_Percent,Ibat_mA,TempACS,
    ///   TempIntOOC,TempIntMain,ACS12_State,Ubus,U24,FanSpeed,AlarmSignal,ChargeStop".</para>
    ///   <para>OACSON / OACSOFF: Hochspannung ein/aus; Einstellungen ueber die CapoCommand-Befehle
    ///   (gsrm.., OAcsSig, tgn, tgx, tut, tf, gsetifs ...).</para>
    ///   <para>gr&lt;Filter&gt; &lt;Mittelung&gt; (CapoMeasureMode.GetResultCmd): Messwert "gr,Cxp,Cxpim,RatioQual,Tand,
    ///   TandKorr,Ux,Freq,In,Ix,Indc,Ixdc,Itavg,Itrms_mA,It_angle,Uo_angle,Gain,AnzPerioden,Relais,RatioRe,RatioIm".</para>
    ///   <para>gcal,Speed,Cond: Abgleich, Antwort = Zeilen (Komma getrennt); tp n / tws: Parametertest.</para>
    ///   <para>Gnvm/GNVM (Block 2), Gnvf/GNVF (3), Onvopt/ONVOPT (4), gcoif/GCOIF (5), gcala (96),
    ///   ONVSAFE (98), GNVMSAFE (99): nichtfluechtige Parameter.</para>
    /// </remarks>
    public partial class DeviceControlDev : IDeviceControl
    {
        /// <summary>
        /// Privat, damit GetInstance der einzige Weg ist; der Port kommt aus Initialize.
        /// </summary>
        DeviceControlDev()
        {
            // COM2 is only a starting value; Initialize overwrites ComPort with the name of the
            // port the driver actually uses.
            this.Config = new DeviceConfig();
            this.Config.ComPort = "COM2";
            // CTD_All holds the single command module and is what StartLogging hands to the
            // logging.
            CTD_All = new GALDAVIK_Module[] { CTD_Cmd };

            Device = new DeviceParameter();
            ActState = new Status();
            LastResults = new GotResultEventArgs();
            Fan = new FanControl(this);
            // Starts with OilCorrection.OilCorrNull until a caller assigns another table.
            OilCorrTab = OilCorrection.OilCorrNull;
            NewSettingsAllowed = true;
        }

        #region DEVICE_OPER
        /// <summary>
        /// true beendet den Geraete-Thread (nach dem laufenden Schritt); Initialize2 startet ihn neu.
        /// </summary>
        public bool TaskAbort
        {
            get { return _TaskAbort; }
            set
            {
                _TaskAbort = value;
                // Besides the flag, _Stop is set so that a running measurement or safety switch
                // wait ends, and the caller then waits up to 3 s for the thread. The thread check
                // keeps the device thread from joining itself. If the join times out, the setter
                // returns anyway.
                if (value && _t != null && _t.IsAlive && Thread.CurrentThread != _t)
                {
                    _Stop = true;
                    _t.Join(3000);
                }
            }
        }
        /// <summary>
        /// Both are volatile because the UI thread writes them and the device thread polls them
        /// between driver calls.
        /// </summary>
        private volatile bool _TaskAbort = false;
        private volatile bool _Stop;
        /// <summary>
        /// The singleton kept by GetInstance and dropped by ClearInstance.
        /// </summary>
        private static DeviceControlDev _this;
        /// <summary>
        /// Null until Initialize2 runs and again after ClearInstance.
        /// </summary>
        public Thread _t;
        public GALDAVIK_SerialDriver _Drv;
        private GALDAVIK_Module[] CTD_All;
        GALDAVIK_Module CTD_Cmd = new GALDAVIK_Module(GALDAVIK_Module.eMod._Specific_, GALDAVIK_Module.eCmd.None, "CTD");
        /// <summary>
        /// When true, Query and SetParameter also send each command and its reply as an InfoSys
        /// message.
        /// </summary>
        public bool bLogSysInfo;

        public Status ActState { get; private set; }
        public event EventHandler<NotificationEventArgs> Notification;
        public DeviceParameter Device { get; set; }
        public DeviceConfig Config { get; set; }
        public FanControl Fan { get; set; }
        public IOilCorrectionTable OilCorrTab { get; set; }
        public bool Flag_NoAdjustment { get; set; }
        public bool Filter2nd { get; set; }
        public bool NewSettingsAllowed { get; set; }
        public bool SilentBeep { get; set; }

        /// <summary>Befehlsfolge des Geraete-Threads.</summary>
        CapoCommands QueCmd = new CapoCommands();

        /// <summary>
        /// MsgHandler returns this same object, and every SendInfo goes out through it.
        /// </summary>
        public CAPOMessage Msg = new CAPOMessage();
        public CAPOMessage MsgHandler { get { return Msg; } }

        /// <summary>
        /// Abgeschaltet angelegt; StartLogging schreibt damit alle 5 s den Log-Puffer.
        /// </summary>
        Timer tmr = new Timer(FlushLogging, null, -1, -1);

        /// <summary>
        /// The UI side starts these with GO or GOandWAIT, and SysInfoRw on the device thread runs
        /// and finishes them. The single variants take their block number from Parameter, such as 3
        /// for the FRE board.
        /// </summary>
        public ExecAsync exeReadSysInfoSingle = new ExecAsync();
        public ExecAsync exeWriteSysInfoSingle = new ExecAsync();
        public ExecAsync exeReadSysInfo = new ExecAsync();
        public ExecAsync exeWriteSysInfo = new ExecAsync();

        /// <summary>
        /// Callers fill these queues; the device thread empties them in ExecNewParameter and
        /// ExecAsyncCommand.
        /// </summary>
        private Queue<CapoCommand> _NewParameter = new Queue<CapoCommand>();
        private Queue<string> _AsyncCommand = new Queue<string>();
        /// <summary>
        /// Messen replaces it with the set of the measurement that starts, and ExecNewParameter
        /// then merges each later setting into it.
        /// </summary>
        private MeasureParameter _ActualParameter = new MeasureParameter();

        public Queue<CapoCommand> NewParameter { get { return _NewParameter; } }
        public Queue<string> AsyncCommand { get { return _AsyncCommand; } }
        public MeasureParameter ActualParameter { get { return _ActualParameter; } }

        /// <summary>
        /// Letzte Daten des OOC-Controllers (Batterie, Temperaturen, Luefter); null bis zur ersten Antwort.
        /// </summary>
        public GotResultEventArgsOOC LastOOCData { get; private set; }

        /// <summary>
        /// Lazy singleton ohne Lock; wird nur vom UI-Thread geholt.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough]
        public static DeviceControlDev GetInstance()
        {
            // The constructor runs on the first call only; every later call returns the same
            // object until ClearInstance.
            if (_this == null)
                _this = new DeviceControlDev();
            return _this;
        }

        /// <summary>
        /// Beendet den Thread und verwirft die Instanz.
        /// </summary>
        public static void ClearInstance()
        {
            if (_this == null) return;
            if (_this._t != null)
            {
                // Setting TaskAbort waits up to 3 s for the thread before the reference is
                // dropped.
                _this.TaskAbort = true;
                _this._t = null;
            }
            // Stops the periodic FlushLogging calls.
            _this.tmr.Change(-1, -1);
            _this = null;
            // Also clears CapoCommand's static dev reference.
            CapoCommand.dev = null;
        }

        /// <summary>
        /// Eigenstaendiger Start: Port oeffnen, Geraet erkennen, Port wieder schliessen
        /// (Initialize2 oeffnet ihn wieder und startet den Thread).
        /// </summary>
        public void Initialize(string ComPort)
        {
            Initialize(new DeviceControl_Dev_Init(ComPort, false));
        }

        /// <summary>
        /// Uebernimmt Treiber und Geraetekennung der Erkennung.
        /// </summary>
        public void Initialize(DeviceControl_Dev_Init _dcInit)
        {
            // Copies only the identity, firmware, option and CAPO device data from the detection,
            // and from here on the driver carries all board traffic. This must run before
            // Initialize2, which opens _Drv's port.
            _Drv = _dcInit.Drv;
            Device.Equip = _dcInit.Device.Equip;
            Device.FWMain = _dcInit.Device.FWMain;
            Device.FWOOC = _dcInit.Device.FWOOC;
            Device.Options.ConvertToInteger = _dcInit.Device.Options.ConvertToInteger;
            Device.SetCapoDevice(_dcInit.CAPODevice);
            // ComPort follows the port the driver really uses, which replaces the COM2 default.
            Config.ComPort = _Drv.SerPort.PortName;
        }

        /// <summary>
        /// Nach Initialize: Port oeffnen, Thread starten, alle Parameter lesen lassen.
        /// </summary>
        public void Initialize2()
        {
            // A thread that is still alive is stopped first; the setter waits up to 3 s for it.
            if (_t != null && _t.IsAlive)
                TaskAbort = true;

            try
            {
                if (!_Drv.SerPort.IsOpen)
                    _Drv.SerPort.Open();
            }
            catch (Exception ex)
            {
                // A failure to open is only reported, and the new thread is still started below.
                RaiseExceptionEvent(ex);
            }

            ThreadStart _ts = new ThreadStart(ThreadDeviceHandler);
            _t = new Thread(_ts);
            // Background, so the thread does not keep the process alive on exit.
            _t.IsBackground = true;
            _t.Name = "DeviceHandler";
            // Cleared here so that the new thread's loop runs; the old thread was told to stop
            // above.
            _TaskAbort = false;
            ActState.Set(Status.Init);
            // The full read is requested before the thread starts, so the first Init passes read
            // every block.
            exeReadSysInfo.GO();
            _t.Start();
        }

        /// <summary>
        /// Hauptplatine oder OOC-Controller neu starten: Reset-Text mit 38400 Baud, danach
        /// wieder die normalen Port-Einstellungen. FP/FA sind die Namen der Service-Codes.
        /// </summary>
        public enum eCAPOCPU { Main = 1, OOC = 2, CPU_FP = Main, CPU_FA = OOC }

        public void PSOCReset_CPU(eCAPOCPU cpu)
        {
            // Runs on the caller's thread and uses the port directly, outside the device thread's
            // state machine.
            ISerialPort2 _isp = _Drv.SerPort;
            _isp.Close();
            if (_isp.SerPort != null)
                _isp.SerPort.BaudRate = 38400;
            _isp.Open();
            // The CPU number goes into the text: eCAPOCPU.OOC sends "\rResetRXController2\r".
            _Drv.SendCmd(string.Format("\rResetRXController{0}\r", (int)cpu));
            // The port stays open for 100 ms after the reset text before it is closed again.
            Thread.Sleep(100);
            _isp.Close();
            // PortSetting restores the normal port settings that the 38400 baud change replaced.
            DeviceControl_Dev_Init.PortSetting(_isp);
            _isp.Open();
        }
        #endregion

        #region EVENTS
        void RaiseExceptionEvent(Exception ex)
        {
            // The exception is stored in Config._lastException before the handlers run, so they
            // can read it there as well.
            this.Config._lastException = ex;
            // Copying the handler first means a subscriber that leaves between the check and the
            // call cannot make the call fail.
            EventHandler<NotificationEventArgs> handler = Notification;
            if (handler != null)
                handler(this, new NotificationEventArgs(ex));
        }

        /// <summary>
        /// Ohne Fehlercode wird nichts gesendet.
        /// </summary>
        public void SendInfo(DCMessage.ErrorCode err, params object[] p)
        {
            // The current major state goes out with every message.
            if (err != null)
                Msg.SendMessage(err, err.Cat, ActState.Major, p);
        }

        public event EventHandler MeasureEnded;
        public event EventHandler MeasureStarted;
        public event EventHandler<GotResultEventArgs> GotResult;
        public event EventHandler<NewSettingsEventArgs> EventNewSettings;

        public GotResultEventArgs LastResults { get; private set; }

        protected virtual void OnMeasureEnded(EventArgs e)
        {
            EventHandler handler = MeasureEnded;
            if (handler != null)
                handler(this, e);
        }
        protected virtual void OnMeasureStarted(EventArgs e)
        {
            EventHandler handler = MeasureStarted;
            if (handler != null)
                handler(this, e);
        }
        protected virtual void OnGotResult(GotResultEventArgs e)
        {
            // LastResults is set before the handlers run, so a handler that reads it sees the
            // value it was called with.
            LastResults = e;
            EventHandler<GotResultEventArgs> handler = GotResult;
            if (handler != null)
                handler(this, e);
        }
        void OnNewSetting(CapoCommand cmd)
        {
            EventHandler<NewSettingsEventArgs> handler = EventNewSettings;
            if (handler != null)
                handler(this, new NewSettingsEventArgs(cmd));
        }
        #endregion

        #region CAPO_OPER
        /// <summary>
        /// Messung mit einem Parametersatz (asynchron). Angenommen nur in Ready oder Working.
        /// </summary>
        public void StartMeasurement(MeasureParameter parameter)
        {
            // A single set is wrapped in a collection so it runs through the same sequence, with
            // the safety switch wait and Finish.
            StartMeasurement(new Collection<MeasureParameter>(new MeasureParameter[] { parameter }));
        }

        /// <summary>
        /// Folge von Messungen (Multi, Sweep): Sicherheitsschalter abwarten, dann jede Messung.
        /// </summary>
        public void StartMeasurement(Collection<MeasureParameter> parameter)
        {
            // Requests in other states are dropped silently, as are null or empty collections.
            if (!ActState.isReady() && !ActState.isWorking()) return;
            if (parameter == null || parameter.Count == 0) return;
            // A stop left over from earlier would otherwise end the new sequence at once.
            _Stop = false;
            // The safety switch wait carries the first set as its parameter.
            QueCmd.NewCmd(CapoCommands.eCommands.WaitSafetySwitchPowerOnMessen, parameter[0]);
            if (Device.OptHVGChk)
                QueCmd.NewCmd(CapoCommands.eCommands.CheckHVGndConnection);
            // With three sets and the HV ground check, the queue reads: Wait, Check, Messe 1,
            // NextMessen, Messe 2, NextMessen, Messe 3, Finish.
            for (int i = 0; i < parameter.Count; i++)
            {
                if (i > 0) QueCmd.NewCmd(CapoCommands.eCommands.NextMessen);
                QueCmd.NewCmd(CapoCommands.eCommands.Messe, parameter[i]);
            }
            QueCmd.NewCmd(CapoCommands.eCommands.Finish);
        }

        /// <summary>
        /// Beendet die laufende Messung (letzter Wert mit bLast) bzw. das Warten auf den Schalter.
        /// </summary>
        public void StopMeasurement()
        {
            // Messen, the safety switch wait and NextMessen read the flag; AbortQueue and Finish
            // clear it.
            _Stop = true;
        }

        public void StartCalib(CalibParameter CalPara)
        {
            // Calibration and parameter tests are accepted only in Ready, never during a
            // measurement.
            if (!ActState.isReady()) return;
            QueCmd.NewCmd(CapoCommands.eCommands.MakeCalib, CalPara);
        }

        public void StartTestParameter(TestParameter N)
        {
            if (!ActState.isReady()) return;
            QueCmd.NewCmd(CapoCommands.eCommands.TestParameter, N);
        }
        #endregion

        #region MAIN_THREAD
        /// <summary>
        /// STATUS_TICK is the minimum gap between status reads in ms, and RESULT_TIMEOUT the wait
        /// for each measured value in ms.
        /// </summary>
        const int STATUS_TICK = 250;
        const int RESULT_TIMEOUT = 2500;
        /// <summary>
        /// NextStatusTick is the tick count at which the next unforced status read is due.
        /// MainErrCnt counts failed status reads in a row and is capped at 5.
        /// </summary>
        int NextStatusTick;
        int MainErrCnt;

        /// <summary>
        /// Hauptschleife: je Durchlauf ein Schritt des aktuellen Zustands; Ausnahmen werden zu
        /// Meldungen und Zustandswechseln.
        /// </summary>
        void ThreadDeviceHandler()
        {
            SendInfo(DCMessage.Info, "Start DeviceControl");
            do
            {
                try
                {
                    // One step per pass. The loop ends only after a step returns, so a step that
                    // is blocked in a driver call or running Messen finishes first.
                    StateAction();
                }
                catch (ExCept.ExcEmergenyPressed)
                {
                    // Emergency stop and lost communication leave the thread in Error. The HV
                    // ground and safety switch cases and all other exceptions return it to Ready.
                    // Every path calls AbortQueue, which clears the queue and switches high
                    // voltage off.
                    SendInfo(DCMessage.ExcEmergencyPressed);
                    AbortQueue();
                    ActState.Set(Status.Error, Status.ErrEmergency);
                }
                catch (ExCept.ExcCommLost)
                {
                    SendInfo(DCMessage.ExcCommLost);
                    AbortQueue();
                    ActState.Set(Status.Error, Status.ErrNoCom);
                }
                catch (ExCept.ExcACSError)
                {
                    SendInfo(CAPOMessage.ErrACS);
                    AbortQueue();
                    ActState.Set(Status.Error, Status.ErrACS);
                }
                catch (ExCept.ExcHVGndOpen)
                {
                    SendInfo(CAPOMessage.HVGndCheckFailed);
                    AbortQueue();
                    ActState.Set(Status.Ready);
                }
                catch (ExCept.ExcSafteySwitch)
                {
                    SendInfo(CAPOMessage.InfoShowMessageSafetySwitch);
                    AbortQueue();
                    ActState.Set(Status.Ready);
                }
                catch (ExCept ex)
                {
                    // The specific handlers stand before the general ExCept and Exception ones,
                    // which take only what is left and also raise Notification.
                    SendInfo(DCMessage.Exception, ex.Message);
                    RaiseExceptionEvent(ex);
                    AbortQueue();
                    ActState.Set(Status.Ready);
                }
                catch (Exception e)
                {
                    SendInfo(DCMessage.Exception, e.ToString());
                    RaiseExceptionEvent(e);
                    AbortQueue();
                    ActState.Set(Status.Ready);
                }
            }
            while (!_TaskAbort);
            SendInfo(DCMessage.Info, "Thread aborted");
        }

        /// <summary>
        /// Bricht die Befehlsfolge ab; eine eingeschaltete Hochspannung wird abgeschaltet.
        /// </summary>
        void AbortQueue()
        {
            // _Stop is cleared together with the queue so that a new sequence does not start
            // already stopped.
            QueCmd.Clear();
            _Stop = false;
            // HVIsOn tracks the last switch command, so high voltage is switched off only when it
            // was switched on.
            if (HVIsOn) SwitchHV(false);
        }

        void StateAction()
        {
            // The branch depends on the major state only; substates set by SetSubState do not
            // change it.
            StateItem act = ActState.Major.Actual;
            if (act == Status.Init)
            {
                // In Init, SysInfoRw runs the full read started by Initialize2 while status
                // polling goes on.
                SysInfoRw();
                StatusHandler();
                if (exeReadSysInfo.isFinished())
                {
                    // Geraet nicht erkannt: Lesen fehlgeschlagen, nochmals anfordern
                    if (!Device.Equip.CAPOType.isPresent)
                    {
                        Thread.Sleep(500);
                        exeReadSysInfo.GO();
                    }
                    else
                    {
                        // Once the device type is known, the job is set back to IDLE and the
                        // thread moves to Ready.
                        exeReadSysInfo.IDLE();
                        ActState.Set(Status.Ready);
                    }
                }
                else Thread.Sleep(20);
            }
            else if (act == Status.Ready)
            {
                // In Ready the head entry is only peeked at; the state it selects consumes it on a
                // later pass.
                switch (QueCmd.Peek())
                {
                    // With nothing queued the thread does routine work: status at most every 250
                    // ms, pending sys info jobs, raw commands, new settings and the fan check.
                    case CapoCommands.eCommands.Nothing:
                        StatusHandler();
                        SysInfoRw();
                        ExecAsyncCommand();
                        ExecNewParameter();
                        if (Fan != null) Fan.Check();
                        Thread.Sleep(20);
                        break;
                    case CapoCommands.eCommands.MakeCalib:
                        ActState.Set(Status.Test, Status.TestCalib);
                        break;
                    case CapoCommands.eCommands.TestParameter:
                        ActState.Set(Status.Test, Status.TestPara);
                        break;
                    // A Finish with nothing in front of it is dropped.
                    case CapoCommands.eCommands.Finish:
                        QueCmd.Next();
                        break;
                    // Any other head entry, such as the safety switch wait, starts Working, which
                    // handles that same entry.
                    default:
                        ActState.Set(Status.Working);
                        break;
                }
            }
            else if (act == Status.Working)
            {
                WorkingAction();
            }
            else if (act == Status.Test)
            {
                TestAction();
            }
            else if (act == Status.Error)
            {
                ErrorAction();
            }
        }

        /// <summary>
        /// Each call handles the head entry and moves the queue on by at most one, so a sequence
        /// takes several passes of the loop.
        /// </summary>
        void WorkingAction()
        {
            switch (QueCmd.Peek())
            {
                case CapoCommands.eCommands.WaitSafetySwitchPowerOnMessen:
                    ActState.SetSubState(Status.WorkingWaitSafetySw);
                    SendInfo(CAPOMessage.InfoShowMessageSafetySwitch);
                    // Forced reads skip the 250 ms gap, so the switch is checked about every 50
                    // ms; an emergency or lost communication still throws from inside this wait.
                    StatusHandler(true);
                    while (!CapoFlgs.OOC_SafetySwitch.Value)
                    {
                        if (_Stop || _TaskAbort)
                        {
                            SendInfo(CAPOMessage.InfoShowMessageStop);
                            AbortQueue();
                            ActState.Set(Status.Ready);
                            return;
                        }
                        Thread.Sleep(50);
                        StatusHandler(true);
                    }
                    SendInfo(DCMessage.DataSafetySwitchPressed);
                    QueCmd.Next();
                    break;
                case CapoCommands.eCommands.CheckHVGndConnection:
                    // A forced read makes sure the ground flag is current before high voltage is
                    // switched on.
                    StatusHandler(true);
                    if (CapoFlgs.OOC_HVGndOpen.Value)
                    {
                        SendInfo(CAPOMessage.DataHVGndOpen);
                        // The loop turns this into a cleared queue and Ready.
                        throw new ExCept.ExcHVGndOpen();
                    }
                    QueCmd.Next();
                    break;
                case CapoCommands.eCommands.Messe:
                    // Messen returns only after its last value, a stop or an abort; if it throws,
                    // the entry is left for AbortQueue to clear.
                    Messen((MeasureParameter)QueCmd.PeekPara());
                    QueCmd.Next();
                    break;
                case CapoCommands.eCommands.NextMessen:
                    // Ein Stopp waehrend einer Folge beendet auch die folgenden Messungen.
                    if (_Stop) { AbortQueue(); break; }
                    QueCmd.Next();
                    break;
                case CapoCommands.eCommands.Finish:
                    QueCmd.Next();
                    // Clearing the stop here lets the next sequence start normally.
                    _Stop = false;
                    ActState.Set(Status.Ready);
                    break;
                default:
                    // Reached when the queue holds nothing, for example after a stop in NextMessen
                    // cleared it.
                    ActState.Set(Status.Ready);
                    break;
            }
        }

        /// <summary>
        /// Runs the head test entry under the substate chosen in Ready and consumes it.
        /// </summary>
        void TestAction()
        {
            switch (QueCmd.Peek())
            {
                case CapoCommands.eCommands.MakeCalib:
                    MakeCalib((CalibParameter)QueCmd.PeekPara());
                    QueCmd.Next();
                    break;
                case CapoCommands.eCommands.TestParameter:
                    MakeTestParameter((TestParameter)QueCmd.PeekPara());
                    QueCmd.Next();
                    break;
                // After the last test entry has been consumed, the next pass lands here and
                // returns to Ready.
                default:
                    ActState.Set(Status.Ready);
                    break;
            }
        }

        /// <summary>
        /// Fehler: Status weiter lesen; ohne Not-Aus und mit Verbindung zurueck nach Ready.
        /// </summary>
        void ErrorAction()
        {
            // Error keeps polling slowly but runs no queued commands.
            Thread.Sleep(100);
            // When no read is due, StatusHandler returns whether the last read succeeded, so com
            // stays false until one status read passes after the error. In Error neither the
            // communication limit nor the emergency flag throws.
            bool com = StatusHandler();
            SysInfoRw();
            ExecAsyncCommand();
            if (com && !CapoFlgs.OOC_Emergency_pressed.Value)
                ActState.Set(Status.Ready);
        }
        #endregion

        #region PROTOCOL
        /// <summary>
        /// Set only by SwitchHV; AbortQueue reads it to decide whether to switch off.
        /// </summary>
        public bool HVIsOn { get; private set; }

        void SwitchHV(bool on)
        {
            string[] r;
            _Drv.ExecCmdPara(on ? "OACSON" : "OACSOFF", out r);
            // HVIsOn follows the command whatever the reply, which is ignored here.
            HVIsOn = on;
            SendInfo(on ? CAPOMessage.HVOn : CAPOMessage.HVOff);
        }

        private void ExecAsyncCommand()
        {
            // Empties the queue in one go. Each command is sent once, and a reply that is neither
            // Ok nor a terminator is only reported, together with the command and the reply name.
            while (AsyncCommand.Count > 0)
            {
                string cmd = AsyncCommand.Dequeue();
                string resp;
                GALDAVIK_Responds rsp = _Drv.ExecCmd(cmd, out resp);
                if (!rsp.IfOk() && !rsp.IfTerminator())
                    SendInfo(DCMessage.ErrRespNotOk, cmd, rsp.Name);
            }
        }

        /// <summary>
        /// Sendet die neuen Einstellungen (NewParameter) und meldet sie mit EventNewSettings.
        /// Liefert true, wenn Frequenz oder Spannung geaendert wurden.
        /// </summary>
        private bool ExecNewParameter()
        {
            bool changed = false;
            while (NewParameter.Count > 0)
            {
                CapoCommand cmd = NewParameter.Dequeue();
                // Null entries are skipped without a message.
                if (cmd == null) continue;
                if (cmd is CapoTestVoltageBase)
                    CapoTestVoltageBase.SetLoadDropoutDefault((CapoTestVoltageBase)cmd, _ActualParameter.Freq ?? Device.CapoDevice.GetDefaultTestFreq);
                SendCommand(cmd);
                // Each setting is merged into the actual set, so later results carry the set that
                // really applies.
                _ActualParameter = Merge(_ActualParameter, cmd);
                // Only voltage and frequency changes count, because Messen then restarts its
                // averages.
                changed |= (cmd is CapoTestVoltageBase) || (cmd is CapoFrequency) || (cmd is CapoFrequencyB) || (cmd is CapoTestFreq);
                OnNewSetting(cmd);
            }
            return changed;
        }

        /// <summary>
        /// Spaetere Befehle gleicher Art ersetzen fruehere (MeasureParameter(params CapoCommand[])).
        /// </summary>
        static MeasureParameter Merge(MeasureParameter act, CapoCommand cmd)
        {
            // A new MeasureParameter is built from the old commands plus cmd, instead of changing
            // act.
            List<CapoCommand> l = new List<CapoCommand>(act.GetCommands);
            l.Add(cmd);
            return new MeasureParameter(l.ToArray());
        }

        /// <summary>
        /// Befehle ohne Befehlstext (Modus, Beschriftung, Tag) werden nicht gesendet;
        /// CapoMeasureMode bestimmt nur den Ablauf der Messung.
        /// </summary>
        static void SendCommand(CapoCommand cmd)
        {
            if (cmd is CapoMeasureMode) return;
            if (string.IsNullOrEmpty(cmd.Cmd)) return;
            cmd.ExecCommand();
        }

        /// <summary>
        /// Status des OOC-Controllers lesen (hoechstens alle 250 ms, mit force sofort).
        /// Fuenf Fehler in Folge: Error/ErrNoCom. Liefert true bei gueltiger Antwort.
        /// </summary>
        private bool StatusHandler()
        {
            return StatusHandler(false);
        }
        private bool StatusHandler(bool force)
        {
            // The subtraction keeps the comparison right when Environment.TickCount wraps. Between
            // reads the result of the last read is returned: a read at tick 1000 sets 1250, so at
            // tick 1100 the difference is -150 and nothing is sent.
            if (!force && (Environment.TickCount - NextStatusTick) < 0)
                return MainErrCnt == 0;
            NextStatusTick = Environment.TickCount + STATUS_TICK;

            string Answer;
            // The reply must be a terminator that starts with "gif" and holds at least 16 fields,
            // indices 0 to 15; anything else counts as a failure.
            GALDAVIK_Responds rec = _Drv.ExecCmd("Ogif", out Answer, 300);
            string[] data = Answer.Split(',');
            if (rec.IfTerminator() && data[0] == "gif" && data.Length >= 16)
            {
                MainErrCnt = 0;
                // The flags are scanned first, so an emergency throws before any value is taken
                // over.
                ProcessFlags(data[1]);
                GotResultEventArgsOOC oo = new GotResultEventArgsOOC();
                int op = 0, acs = 0;
                // Operation and ACS state arrive as integers and are cast to their enums.
                ParameterHandling.GetValue(data[2], ref op);
                oo.Operation = (GotResultEventArgsOOC.ePowerOperation)op;
                ParameterHandling.GetValue(data[3], ref oo.Ubat_mV);
                ParameterHandling.GetValue(data[4], ref oo.Ubat_korr_mV);
                ParameterHandling.GetValue(data[5], ref oo.Ubat_Percent);
                ParameterHandling.GetValue(data[6], ref oo.Ibat_mA);
                GetFloat(data[7], ref oo.TempACS);
                GetFloat(data[8], ref oo.TempIntOOC);
                GetFloat(data[9], ref oo.TempIntMain);
                ParameterHandling.GetValue(data[10], ref acs);
                oo.ACS12_State = (GotResultEventArgsOOC.eACS12State)acs;
                GetFloat(data[11], ref oo.Ubus);
                GetFloat(data[12], ref oo.U24);
                ParameterHandling.GetValue(data[13], ref oo.FanSpeed);
                ParameterHandling.GetValue(data[14], ref oo.AlarmSignal);
                ParameterHandling.GetValue(data[15], ref oo.ChargeStop);
                // A new object is made on each read, so a reader that keeps the previous one does
                // not see it change.
                LastOOCData = oo;
                SendInfo(CAPOMessage.DataOOCResults, oo);
                return true;
            }

            // On the fifth failure in a row the count stays at 5, so every further failure outside
            // Error throws ExcCommLost again. In Error it only returns false, which keeps
            // ErrorAction from going to Ready.
            if (++MainErrCnt >= 5)
            {
                MainErrCnt = 5;
                if (!ActState.isError())
                {
                    SendInfo(CAPOMessage.NoCommOOC);
                    throw new ExCept.ExcCommLost();
                }
            }
            return false;
        }

        /// <summary>
        /// Zahlen der Platine immer mit Punkt (invariant), unabhaengig von der Sprache des Geraets.
        /// </summary>
        static void GetFloat(string s, ref float val)
        {
            float f;
            // Invariant culture is tried first, so "0.125" is read as 0.125 on any system; only
            // text that fails this goes to ParameterHandling.
            if (float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out f))
                val = f;
            else
                ParameterHandling.GetValue(s, ref val);
        }
        static void GetFloat(string[] data, int n, ref float val)
        {
            // A missing trailing field leaves the value as it was, which lets replies without the
            // ratio fields pass.
            if (n < data.Length) GetFloat(data[n], ref val);
        }

        /// <summary>
        /// Vier Flag-Zeichen (BoolFlagGroup-Format); Not-Aus waehrend Hochspannung bricht ab.
        /// </summary>
        public BoolFlagGroup.eScanResponse ProcessFlags(string flags)
        {
            // Any length other than four is reported as InvalidData without scanning.
            if (flags.Length != 4) return BoolFlagGroup.eScanResponse.InvalidData;
            BoolFlagGroup.eScanResponse ret = CapoFlgs.AllFlags.ScanBits(flags.ToCharArray());
            // There is no throw in Error, so ErrorAction can keep polling while the button stays
            // pressed, and none in Init either.
            if (CapoFlgs.OOC_Emergency_pressed.Value && !ActState.isError() && !ActState.isInit())
                throw new ExCept.ExcEmergenyPressed();
            return ret;
        }
        #endregion

        #region PROTOCOL_Messen
        /// <summary>
        /// Eine Messung: Einstellungen senden, Hochspannung ein, Messwerte lesen bis zum letzten
        /// (Single: Zeit abgelaufen und Mittelwert voll; Cont/Intervall: bis StopMeasurement),
        /// Hochspannung aus.
        /// </summary>
        private void Messen(MeasureParameter para)
        {
            ActState.SetSubState(Status.WorkingPowerOn);
            _ActualParameter = para;
            // When the set has no mode, SingleNormal is used.
            CapoMeasureMode mode = para.MeasureMode ?? CapoMeasureMode.SingleNormal;

            // The load dropout default follows the set's voltage and frequency before anything is
            // sent.
            CapoTestVoltageBase.SetLoadDropoutDefault(para.Amp, para.Freq);
            Queue<CapoCommand> q = new Queue<CapoCommand>();
            // EnqueueCommands lists the set's commands; SendCommand skips the mode and any command
            // without text.
            para.EnqueueCommands(q);
            foreach (CapoCommand c in q)
                SendCommand(c);

            avgDataGrp avg = new avgDataGrp();
            // The averages start at the mode's Avg_cnt, and the mode may resize them for each
            // result below.
            avg.AverageSize(mode.Avg_cnt);
            CapoMeasureMode.ActualInCurrent = CapoMeasureMode.eInCurrent.init;

            // High voltage goes on before the try, so the finally block switches it off and raises
            // MeasureEnded whenever the measuring loop was entered.
            SwitchHV(true);
            try
            {
                ActState.SetSubState(Status.WorkingMeasure);
                OnMeasureStarted(EventArgs.Empty);

                int t0 = Environment.TickCount;
                bool first = true;
                bool last = false;
                int errors = 0;
                while (!last && !_TaskAbort)
                {
                    // The throttled status read also catches an emergency or lost communication; a
                    // released safety switch ends the measurement through ExcSafteySwitch.
                    StatusHandler();
                    if (!CapoFlgs.OOC_SafetySwitch.Value)
                        throw new ExCept.ExcSafteySwitch();
                    ExecAsyncCommand();
                    // A new voltage or frequency restarts the averages, so values from before the
                    // change are not mixed in.
                    if (ExecNewParameter())
                    {
                        avg.Clear();
                        CapoTestVoltageBase.SetLoadDropoutDefault(_ActualParameter.Amp, _ActualParameter.Freq);
                    }

                    // The stop flag is sampled before the request, so the value read in this pass
                    // becomes the last one; a stop that arrives during the request takes effect on
                    // the next pass.
                    bool stop = _Stop;
                    string buff;
                    GALDAVIK_Responds rec = _Drv.ExecCmd(mode.GetResultCmd, out buff, RESULT_TIMEOUT);
                    GotResultEventArgs res = rec.IfTerminator() ? ParseResult(buff) : null;
                    if (res == null)
                    {
                        // Four invalid or missing values in a row end the measurement as lost
                        // communication; one good value resets the count.
                        if (++errors > 3)
                        {
                            SendInfo(CAPOMessage.NoCommMain);
                            throw new ExCept.ExcCommLost();
                        }
                        continue;
                    }
                    errors = 0;

                    // Time since the loop started; 1500 ms gives a RelTime_s of 1.5.
                    int TimeRel_ms = Environment.TickCount - t0;
                    mode.SetDynamicAverageSize(res, n => avg.AverageSize(n));
                    // Averaging replaces Cxp and Tand with the smoothed values, while ParseResult
                    // kept the raw ones in the _unfilt fields.
                    avg.Average(res);

                    // The mode decides from the time and the average fill whether this value is
                    // the last. A stop forces bLast, and bStore is set only on the last value when
                    // the mode stores automatically.
                    res.MeasFlgs = mode.Measureflags(TimeRel_ms, avg);
                    res.MeasFlgs.bFirst = first;
                    if (stop) res.MeasFlgs.bLast = true;
                    res.MeasFlgs.bStore = res.MeasFlgs.bLast && mode.AutoStore;
                    res.MeasParameter = _ActualParameter;
                    res.Time = Environment.TickCount;
                    res.RelTime_s = TimeRel_ms * 0.001;
                    res.ValidResults = true;
                    first = false;
                    // The loop ends after a last value or on TaskAbort; a stop alone ends it only
                    // through the next value that is read.
                    last = res.MeasFlgs.bLast;
                    OnGotResult(res);
                }
                // Only a loop that ended with a last value sends DataLastResult; an abort does
                // not. LastResults is the value just raised.
                if (last) SendInfo(DCMessage.DataLastResult, LastResultText(LastResults));
            }
            finally
            {
                // High voltage off and MeasureEnded run even when the loop throws, before the main
                // loop's handler calls AbortQueue.
                SwitchHV(false);
                OnMeasureEnded(EventArgs.Empty);
            }
        }

        static string LastResultText(GotResultEventArgs r)
        {
            // G6 in invariant culture: a Cxp of 1.234567E-09 and a tan d of 0.0123 give
            // "1.23457E-09,0.0123".
            return string.Format(CultureInfo.InvariantCulture, "{0:G6},{1:G6}", r.Cxp, r.Tand);
        }

        /// <summary>
        /// Messwert der Hauptplatine; ungueltige Antwort: null. Zx folgt aus Cxp, tan d und f
        /// (Parallelschaltung: Y = wCp (tan d + j)).
        /// </summary>
        public static GotResultEventArgs ParseResult(string buff)
        {
            string[] d = buff.Split(',');
            // Fields 0 to 18 are required; the ratio fields 19 and 20 are optional.
            if (d[0] != "gr" || d.Length < 19) return null;
            GotResultEventArgs r = new GotResultEventArgs();
            GetFloat(d[1], ref r.Cxp);
            GetFloat(d[2], ref r.Cxpim);
            GetFloat(d[3], ref r.RatioQual);
            GetFloat(d[4], ref r.Tand);
            GetFloat(d[5], ref r.TandKorr);
            GetFloat(d[6], ref r.Ux);
            GetFloat(d[7], ref r.Freq);
            GetFloat(d[8], ref r.In);
            GetFloat(d[9], ref r.Ix);
            GetFloat(d[10], ref r.Indc);
            GetFloat(d[11], ref r.Ixdc);
            GetFloat(d[12], ref r.Itavg);
            GetFloat(d[13], ref r.Itrms_mA);
            GetFloat(d[14], ref r.It_angle);
            GetFloat(d[15], ref r.Uo_angle);
            ParameterHandling.GetValue(d[16], ref r.Gain);
            ParameterHandling.GetValue(d[17], ref r.AnzPerioden);
            // The relay field is kept as text.
            r.Relais = d[18];
            GetFloat(d, 19, ref r.cRatio.Re);
            GetFloat(d, 20, ref r.cRatio.Im);
            // Ratio is the magnitude of the complex ratio, and NegRatio marks a negative real
            // part.
            r.Ratio = r.cRatio.abs();
            r.NegRatio = r.cRatio.Re < 0;
            // The raw values are copied before averaging, which reads from these fields and then
            // overwrites Cxp and Tand.
            r.Cxp_unfilt = r.Cxp;
            r.Tand_unfilt = r.Tand;
            // Y = w Cxp tan d + j w Cxp and Zx = 1/Y. With f 50, Cxp 2 and tan d 0.5: w is 314.16,
            // Y is (314.16, 628.32), |Y|^2 is about 493480 and Zx is about (0.000637, -0.001273).
            // A zero frequency or capacitance gives Y = 0, and Zx is then set to positive
            // infinity.
            float w = (float)(2 * Math.PI * r.Freq);
            Complex Y = new Complex(w * r.Cxp * r.Tand, w * r.Cxp);
            r.Zx = (Y.absSq() > 0) ? 1f / Y : new Complex(float.PositiveInfinity, 0);
            return r;
        }

        /// <summary>
        /// Gleitende Mittelwerte von Cxp und tan d; die Werte ohne Filter bleiben in
        /// Cxp_unfilt/Tand_unfilt.
        /// </summary>
        public class avgDataGrp
        {
            /// <summary>
            /// Both start with a size of 32 values; AvgAll lets Clear and AverageSize treat them
            /// together.
            /// </summary>
            public DC_MovAvg_flt avgCxp = new DC_MovAvg_flt(32);
            public DC_MovAvg_flt avgTand = new DC_MovAvg_flt(32);
            public DC_MovAvg_flt[] AvgAll;

            public avgDataGrp()
            {
                AvgAll = new DC_MovAvg_flt[] { avgCxp, avgTand };
            }

            public void Average(GotResultEventArgs results)
            {
                avgCxp.NewValue(results.Cxp_unfilt);
                avgTand.NewValue(results.Tand_unfilt);
                results.Cxp = avgCxp.Average();
                results.Tand = avgTand.Average();
            }

            public void Clear()
            {
                foreach (DC_MovAvg_flt a in AvgAll) a.Clear();
            }

            public void AverageSize(int n)
            {
                foreach (DC_MovAvg_flt a in AvgAll) a.AvgDataSize = n;
            }

            /// <summary>
            /// true, wenn jeder Mittelwert mindestens n Werte haelt.
            /// </summary>
            public bool AverageIsFull(int n)
            {
                // Returns false as soon as one average holds fewer than n values; with n 0 it is
                // always true.
                foreach (DC_MovAvg_flt a in AvgAll)
                    if (a.NumOfValsInDataBuffer < n) return false;
                return true;
            }
        }
        #endregion

        #region PROTOCOL_Test
        /// <summary>
        /// Abgleich: jede Antwortzeile als DataCalib, am Ende InfoCalibEnd.
        /// </summary>
        void MakeCalib(CalibParameter cp)
        {
            SendInfo(CAPOMessage.InfoCalibWorking);
            string[] lines;
            // Speed and condition go in as their enum numbers, so speed 1 and condition 0 send
            // "gcal,1,0"; the board gets up to 30 s.
            GALDAVIK_Responds rsp = _Drv.ExecCmdPara(string.Format("gcal,{0},{1}", (int)cp.Speed, (int)cp.Condition), out lines, 30000);
            // A terminator or Ok counts as success, and empty lines are skipped.
            if (rsp.IfTerminator() || rsp.IfOk())
            {
                foreach (string s in NotEmpty(lines))
                    SendInfo(CAPOMessage.DataCalib, s);
            }
            else
                SendInfo(CAPOMessage.ErrMainNotCalibrated, rsp.Name);
            // InfoCalibEnd is sent after success and failure alike.
            SendInfo(CAPOMessage.InfoCalibEnd);
        }

        static IEnumerable<string> NotEmpty(string[] fields)
        {
            foreach (string s in fields)
                if (!string.IsNullOrEmpty(s)) yield return s;
        }

        /// <summary>
        /// Parametertest: Frequenz und Teststrom setzen, Test ausfuehren, Antwort als Log-Block.
        /// </summary>
        void MakeTestParameter(TestParameter tp)
        {
            SendInfo(CAPOMessage.InfoTestWorking);
            // Frequency and test current are sent only when they are given.
            if (tp.Freq != null) SendCommand(tp.Freq);
            if (tp.Itest != null) SendCommand(tp.Itest);
            string[] logs;
            GALDAVIK_Responds rsp = _Drv.ExecCmdPara(tp.Test.Cmd, out logs, 10000);
            // The test gets up to 10 s. A terminator reply becomes a log block headed by
            // ResultMessage, or by Caption when ResultMessage is empty; any other reply is left to
            // the test's own ExecResp.
            if (rsp.IfTerminator())
            {
                SendInfo(CAPOMessage.LogResultMessageNew);
                SendInfo(CAPOMessage.LogResultMessage, string.IsNullOrEmpty(tp.Test.ResultMessage) ? tp.Test.Caption : tp.Test.ResultMessage);
                foreach (string s in logs)
                    SendInfo(CAPOMessage.LogResultMessage, s);
                SendInfo(CAPOMessage.LogResultMessageLast, tp.Test);
            }
            else
                tp.Test.ExecResp(rsp);
        }
        #endregion

        #region SYS_RW
        /// <summary>
        /// Anstehende Lese- und Schreibauftraege des UI-Threads auf dem Geraete-Thread ausfuehren.
        /// </summary>
        private void SysInfoRw()
        {
            // A job runs only in the go state that GO set. SysInfoRw is called only in Init, in
            // Ready with an empty queue and in Error, so requests wait while a measurement or test
            // runs.
            if (exeReadSysInfo.isGoAndRun())
            {
                bool fail = false;
                // Every block is read even after a failure, because |= evaluates both sides; the
                // job fails if any block failed.
                foreach (int n in new int[] { 0, 2, 3, 4, 5, 96, 97 })
                    fail |= GetCapoSysInfo(n);
                exeReadSysInfo.FINISH(fail);
            }
            if (exeReadSysInfoSingle.isGoAndRun())
                exeReadSysInfoSingle.FINISH(GetCapoSysInfo(exeReadSysInfoSingle.Parameter));

            if (exeWriteSysInfo.isGoAndRun())
            {
                bool fail = false;
                // The values are written first, then 98 and 99 store them, OOC before the main
                // board.
                foreach (int n in new int[] { 2, 3, 4, 5, 98, 99 })
                    fail |= SetCapoSysInfo(n);
                exeWriteSysInfo.FINISH(fail);
            }
            if (exeWriteSysInfoSingle.isGoAndRun())
                exeWriteSysInfoSingle.FINISH(SetCapoSysInfo(exeWriteSysInfoSingle.Parameter));
        }

        /// <summary>
        /// Wartet bis 1000 ms, bis der Geraete-Thread Block n gelesen hat; false nach Ablauf der Zeit.
        /// </summary>
        public bool CheckSysReadWait(int n)
        {
            // Because SysInfoRw does not run during a measurement or test, this returns false
            // after 1000 ms in that case.
            return exeReadSysInfoSingle.GOandWAIT(1000, n, true) == ExecAsync.eResp.Ok;
        }

        /// <summary>
        /// Antwort "sig,Werte..." lesen; null bei falscher Antwort (Warnung).
        /// </summary>
        string[] Query(string cmd, string sig)
        {
            string buff;
            GALDAVIK_Responds rec = _Drv.ExecCmd(cmd, out buff, 300);
            // An empty sig accepts any terminator reply; the split keeps the signature as field 0.
            if (rec.IfTerminator() && (string.IsNullOrEmpty(sig) || buff.StartsWith(sig)))
            {
                if (bLogSysInfo) SendInfo(DCMessage.InfoSys, cmd, buff);
                return buff.Split(',');
            }
            SendInfo(DCMessage.Warning, cmd);
            return null;
        }

        public GALDAVIK_Responds QueryNameRanVersSN(string cmd, string sig, HWFW hw)
        {
            string buff;
            GALDAVIK_Responds rec = _Drv.ExecCmd(cmd, out buff, 300);
            string[] fields = buff.Split(',');
            // Needs the signature and more than four fields: name, RAN, version and serial number
            // in fields 1 to 4.
            if (rec.IfTerminator() && fields[0].StartsWith(sig) && fields.Length > 4)
            {
                ParameterHandling.GetValue(fields[1], ref hw.Name);
                ParameterHandling.GetValue(fields[2], ref hw.RAN);
                Version vers;
                ParameterHandling.GetValue(fields[3], out vers);
                hw.Vers = vers;
                ParameterHandling.GetValue(fields[4], ref hw.iSN);
            }
            else
            {
                SendInfo(DCMessage.Warning, cmd);
                // A failure returns cGALDAVIK_Fail, so callers can test it with IfFail.
                return GALDAVIK_Responds.cGALDAVIK_Fail;
            }
            return rec;
        }

        /// <summary>
        /// Geraeteparameter lesen; true bei Fehler.
        /// 0 Kennung, 2 Hauptplatine/Cn, 3 FRE-Platine, 4 Optionen, 5 Kompensation (CompIFInfo),
        /// 96 Abgleich-Info, 97 ACS.
        /// </summary>
        bool GetCapoSysInfo(int p)
        {
            string[] d;
            switch (p)
            {
                // Blocks 0 and 1 both run the detection read; a failure means the CAPO type was
                // not detected.
                case 0:
                case 1:
                    DeviceControl_Dev_Init.GetCapoSysInfo0(_Drv, Device);
                    return !Device.Equip.CAPOType.isPresent;
                case 2:
                    d = Query("Gnvm", "Gnvm");
                    // Eleven fields are needed, indices 0 to 10.
                    if (d == null || d.Length < 11) return true;
                    ParameterHandling.GetValue(d[1], ref Device.Equip.iSN);
                    Device.Equip.SN = "";
                    Version v;
                    ParameterHandling.GetValue(d[2], out v);
                    Device.HWMain.Vers = v;
                    GetFloat(d[3], ref Device.Equip.Cn_pF);
                    ParameterHandling.GetValue(d[4], ref Device.Equip.Cn_Sn);
                    GetFloat(d[5], ref Device.Equip.F0);
                    GetFloat(d[6], ref Device.Equip.Rsx);
                    GetFloat(d[7], ref Device.Equip.F2);
                    GetFloat(d[8], ref Device.Equip.F3);
                    GetFloat(d[9], ref Device.Equip.Cx0_pF.Re);
                    GetFloat(d[10], ref Device.Equip.Cx0_pF.Im);
                    // The CRC replies are stored as they come and do not affect the result.
                    _Drv.ExecCmd("gXCRC", out Device.FWMainCRCC, 150);
                    _Drv.ExecCmd("OXCRC", out Device.FWOOCCRCC, 150);
                    return false;
                case 3:
                    d = Query("Gnvf", "Gnvf");
                    if (d == null || d.Length < 11) return true;
                    Version vf;
                    ParameterHandling.GetValue(d[1], out vf);
                    Device.HWFRE.Vers = vf;
                    ParameterHandling.GetValue(d[2], ref Device.HWFRE.Type);
                    GetFloat(d[3], ref Device.HWFRE.ItKorr);
                    GetFloat(d[4], ref Device.HWFRE.InKorr);
                    GetFloat(d[5], ref Device.HWFRE.CorrNtand);
                    GetFloat(d[6], ref Device.HWFRE.CorrXtand);
                    GetFloat(d[7], ref Device.HWFRE.F0);
                    GetFloat(d[8], ref Device.HWFRE.F1);
                    GetFloat(d[9], ref Device.HWFRE.F2);
                    GetFloat(d[10], ref Device.HWFRE.F3);
                    return false;
                case 4:
                    d = Query("Onvopt", "Onvopt");
                    // Three fields are needed: the option integer, then the battery end voltage in
                    // mV.
                    if (d == null || d.Length < 3) return true;
                    int opt = 0;
                    ParameterHandling.GetValue(d[1], ref opt);
                    Device.Options.ConvertToInteger = opt;
                    ParameterHandling.GetValue(d[2], ref Device.UBatEnd_mV);
                    return false;
                case 5:
                    {
                        string buff;
                        GALDAVIK_Responds rec = _Drv.ExecCmd("gcoif", out buff, 300);
                        if (!rec.IfTerminator() || !buff.StartsWith("coif")) { SendInfo(DCMessage.Warning, "gcoif"); return true; }
                        // "coif;Name,a,b,c;..."
                        Device.Parameter.CompIFInfo.Clear();
                        // The table was cleared first, so names missing from the reply disappear.
                        // "coif;A,1,2,3;B,4,5;" loses its trailing ';' and splits into three
                        // parts; A is kept and B is skipped for having too few fields. A repeated
                        // name keeps its last entry.
                        string[] items = buff.TrimEnd(';').Split(';');
                        for (int i = 1; i < items.Length; i++)
                        {
                            string[] f = items[i].Split(',');
                            if (f.Length < 4) continue;
                            sParameter.clEq eq = new sParameter.clEq();
                            GetFloat(f[1], ref eq.a);
                            GetFloat(f[2], ref eq.b);
                            GetFloat(f[3], ref eq.c);
                            Device.Parameter.CompIFInfo[f[0]] = eq;
                        }
                        return false;
                    }
                case 96:
                    {
                        string buff;
                        GALDAVIK_Responds rec = _Drv.ExecCmd("gcala", out buff, 300);
                        if (!rec.IfTerminator() || !buff.StartsWith("cala")) { SendInfo(DCMessage.Warning, "gcala"); return true; }
                        // "cala;Key,Wert;..."
                        Device.Parameter.CalibInfo.Clear();
                        // Same layout as block 5 but with a key and a text value; entries without
                        // a value are skipped.
                        string[] items = buff.TrimEnd(';').Split(';');
                        for (int i = 1; i < items.Length; i++)
                        {
                            string[] f = items[i].Split(',');
                            if (f.Length < 2) continue;
                            Device.Parameter.CalibInfo[f[0]] = f[1];
                        }
                        return false;
                    }
                case 97:
                    {
                        // Both versions are queried even when the first one fails.
                        bool fail = QueryNameRanVersSN("Ogva", "FW", Device.FWACS).IfFail();
                        fail |= QueryNameRanVersSN("Ogvah", "HW", Device.HWACS).IfFail();
                        return fail;
                    }
            }
            // Block numbers without a case count as success.
            return false;
        }

        GALDAVIK_Responds SetParameter(string cmdMask, params object[] Val)
        {
            string buff;
            // Invariant culture writes numbers with a point, so 12.5 becomes "12.5"; a mask
            // without placeholders, such as "ONVSAFE", passes through unchanged.
            string cmd = string.Format(CultureInfo.InvariantCulture, cmdMask, Val);
            GALDAVIK_Responds rec = _Drv.ExecCmd(cmd, out buff);
            if (bLogSysInfo)
                SendInfo(DCMessage.InfoSys, cmd, buff);
            return rec;
        }

        /// <summary>
        /// Geraeteparameter schreiben (wie GetCapoSysInfo); 98/99 speichern OOC/Hauptplatine
        /// nichtfluechtig. true bei Fehler.
        /// </summary>
        bool SetCapoSysInfo(int p)
        {
            // Writes count only an Ok reply as success.
            bool isFailed = false;
            switch (p)
            {
                case 2:
                    isFailed |= !SetParameter("GNVM,{0},{1},{2},{3},{4},{5},{6},{7},{8},{9}",
                        Device.Equip.iSN, Device.HWMain.strVers, Device.Equip.Cn_pF, Device.Equip.Cn_Sn,
                        Device.Equip.F0, Device.Equip.Rsx, Device.Equip.F2, Device.Equip.F3,
                        Device.Equip.Cx0_pF.Re, Device.Equip.Cx0_pF.Im).IfOk();
                    break;
                case 3:
                    isFailed |= !SetParameter("GNVF,{0},{1},{2},{3},{4},{5},{6},{7},{8},{9}",
                        Device.HWFRE.strVers, Device.HWFRE.Type, Device.HWFRE.ItKorr, Device.HWFRE.InKorr,
                        Device.HWFRE.CorrNtand, Device.HWFRE.CorrXtand, Device.HWFRE.F0, Device.HWFRE.F1,
                        Device.HWFRE.F2, Device.HWFRE.F3).IfOk();
                    break;
                case 4:
                    isFailed |= !SetParameter("ONVOPT,{0},{1}", Device.Options.ConvertToInteger, Device.UBatEnd_mV).IfOk();
                    break;
                case 5:
                    foreach (KeyValuePair<string, sParameter.clEq> kvp in Device.Parameter.CompIFInfo)
                    {
                        // Entries marked nosave are not written; every other entry goes out as its
                        // own GCOIF command.
                        if (kvp.Value.nosave) continue;
                        isFailed |= !SetParameter("GCOIF,{0},{1}", kvp.Key, kvp.Value.ToStringCmd()).IfOk();
                    }
                    break;
                // Block 97 has nothing to write.
                case 97:
                    break;
                case 98:
                    // Assigned rather than or-ed, which gives the same result because each call
                    // handles one block.
                    isFailed = !SetParameter("ONVSAFE").IfOk();
                    break;
                case 99:
                    isFailed = !SetParameter("GNVMSAFE").IfOk();
                    break;
            }
            // A failure is reported with its block number.
            if (isFailed)
                SendInfo(DCMessage.InfoSys, "CAPO SysInfo failed", p);
            return isFailed;
        }
        #endregion

        #region LOGGING
        public void StartLogging(string Logfile, string LogDirectory, string LogDirectoryRoot)
        {
            StartLogging(Logfile, LogDirectory, LogDirectoryRoot, null);
        }

        /// <summary>
        /// Protokoll der Platinen-Kommunikation; Header (z. B. die Systeminfo) steht am Anfang.
        /// </summary>
        public void StartLogging(string Logfile, string LogDirectory, string LogDirectoryRoot, string Header)
        {
            // From here on the timer flushes the log buffer every 5 s.
            tmr.Change(5000, 5000);
            Logging.StartLogging(CTD_All, Logfile, LogDirectory, LogDirectoryRoot, null);
            Logging.LogTextNL("");
            // The start line formats the date with the current culture.
            Logging.LogTextNL(string.Format("Start new Logging {0}", DateTime.Now));
            if (!string.IsNullOrEmpty(Header))
                Logging.LogTextNL(Header);
        }

        /// <summary>
        /// Static and called from a timer thread, so it needs no instance.
        /// </summary>
        static void FlushLogging(object o)
        {
            Logging.LogBufferFlush();
        }

        public void StopLogging()
        {
            // The buffer is flushed before stopping so buffered lines still reach the file; the
            // timer is switched off afterwards.
            Logging.LogBufferFlush();
            Logging.StopLogging();
            tmr.Change(-1, -1);
        }
        #endregion

        #region FLAGS
        /// <summary>
        /// Zustandsbits des OOC-Controllers (Status "gif", vier Zeichen, Byte 0..3).
        /// </summary>
        public class CapoFlgs
        {
            /// <summary>
            /// Static, so all instances share them; ProcessFlags updates them through AllFlags.
            /// </summary>
            public static BoolFlag OOC_SafetySwitch;
            public static BoolFlag OOC_Emergency_pressed;
            public static BoolFlag OOC_HVGndOpen;
            public static BoolFlag ACS_On;
            public static BoolFlag ACS_BatFull;
            public static BoolFlag ACS_BatCharge;
            public static BoolFlag ACS_PowerBat;
            public static BoolFlagGroup AllFlags;

            static CapoFlgs()
            {
                // The first two arguments give the character and the bit within the status:
                // character 0 holds the OOC flags, 1 holds ACS on and 2 the battery flags.
                OOC_SafetySwitch = new BoolFlag(0, 0, "Safety Switch", BoolFlag.ErrorClass.Info);
                OOC_Emergency_pressed = new BoolFlag(0, 1, "Emergency", BoolFlag.ErrorClass.Fehler);
                OOC_HVGndOpen = new BoolFlag(0, 2, "HV Gnd Open", BoolFlag.ErrorClass.Warnung);
                ACS_On = new BoolFlag(1, 0, "ACS On", BoolFlag.ErrorClass.Info);
                ACS_BatFull = new BoolFlag(2, 0, "Bat Full", BoolFlag.ErrorClass.Info);
                ACS_BatCharge = new BoolFlag(2, 1, "Bat Charge", BoolFlag.ErrorClass.Info);
                ACS_PowerBat = new BoolFlag(2, 2, "Power Bat", BoolFlag.ErrorClass.Info);
                // One ScanBits call on the group updates all seven flags.
                AllFlags = new BoolFlagGroup(new BoolFlag[] { OOC_SafetySwitch, OOC_Emergency_pressed, OOC_HVGndOpen, ACS_On, ACS_BatFull, ACS_BatCharge, ACS_PowerBat });
            }
        }
        #endregion
    }
}
