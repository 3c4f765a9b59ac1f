/*
 * Runs a singleton controller for the device on a serial line: public calls only queue commands,
 * and a background thread drives a state machine. The machine has Init, Ready, Working and Error
 * states, with emergency, no-communication and general error substates, and the thread calls the
 * current state's Exec in a loop. Ready polls status with gif, serves system-info requests and one
 * queued async command per pass, and hands queued work to Working, which runs Listen, Messen,
 * ConnectionCheck or SelftestAll. Replies become GotResultEventArgs raised through GotResult, and
 * flags from gif replies can throw ExCept values that the thread loop turns into state changes.
 * Callers use GetInstance, then an Initialize overload, then Initialize2 to open the port and
 * start the thread.
 */
using System.Threading;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Globalization;
using System;

using Peldetix.Library.CT1.Devices;
using Peldetix.Library.CT1.DeviceControl;
using Peldetix.Library.SerialDriver;

using Peldetix.Library.CT1.Controller;
using Peldetix.Library.CT1.MeasurementData;
using Peldetix.Library.CT1.Calculate;
using Peldetix.Library.CE.DeviceControl;
using Peldetix.Library.CE.Misc;

namespace Peldetix.Library.CT1 {

    /// <summary>
    ///   <para>CT1 device management class.</para>
    /// </summary>
    /// <remarks>
    ///   <para>It comunicates and supervises a CTT-1.</para>
    /// </remarks>
    public partial class DeviceControlDev : IDeviceControl
    {
       /// <summary>
       /// Private, so instances come only from GetInstance. InitEvents runs before
       /// InitMainStateActions, so MainErrCnt and the flag-change handler exist before the state
       /// machine is set to Init.
       /// </summary>
       DeviceControlDev() {
            this.Config = new DeviceConfig();
            this.Config.ComPort = "COM2";
            
            // Module list handed to Logging.StartLogging.
            CT1_All = new GALDAVIK_Module[] { CT1_Cmd };

            Device = new DeviceParameter();
            // The values of all results are formatted through this device (MeasurementValue,
            // uCRawData ...), also before a board is identified and in the simulation; Initialize
            // puts the identified device here.
            Device.CTDevice = new Devices.CTT1();
            InitEvents();
            InitMainStateActions();
            // Starts non-null, so readers of LastResults see an empty result before the first
            // poll.
            LastResults = new GotResultEventArgs();
            

        }
       #region DEVICE_OPER
        /// <summary>
        /// Setting true aborts the device thread, whose loop catches the abort, closes the port and
        /// ends; setting false only clears the flag. _t must exist when true is set.
        /// </summary>
        public bool TaskAbort { get { return _TaskAbort; } set { _TaskAbort = value; if (value) _t.Abort(); } }
       
        private bool _TaskAbort = false;
        private bool _Stop;
        /// <summary>
        /// Singleton instance managed by GetInstance and ClearInstance.
        /// </summary>
        private static DeviceControlDev _this;
        public System.Threading.Thread _t;
        public GALDAVIK_SerialDriver _Drv;
        private GALDAVIK_Module[] CT1_All;
        /// <summary>
        /// Previous result seen by Listen: a new line with the same set voltage keeps averaging
        /// into AverageExci, and a different one clears it. It is not cleared when a measurement
        /// starts, so the first line of a run is compared with the previous run's last result.
        /// </summary>
        private GotResultEventArgs LastResult;
        /// <summary>
        /// Counts 100 ms waits while the device reports calibrating; it is reset on entering
        /// Working.
        /// </summary>
        private int Calibtimer;
        public bool bLogSysInfo;
        /// <summary>
        /// Handlers are kept in fields because the Status states are static and shared;
        /// UnhookStateActions removes exactly these instances.
        /// </summary>
        private delTransitions hInitEnter, hReadyEnter, hWorkEnter, hWorkLeave, hErrEnter;
        private delAction hInitExec, hReadyExec, hWorkExec, hErrExec, hEmerExec, hEmerExec2, hNoComExec, hGenExec;

        public Status ActState { get; private set; }
        /// <summary>
        /// Running average over successive Listen results at one set voltage. It is created with 30
        /// and cleared at the start of each Listen and whenever the set voltage changes.
        /// </summary>
        MeasurementResultValuesAverage AverageExci = new MeasurementResultValuesAverage(30);
        GALDAVIK_Module CT1_Cmd = new GALDAVIK_Module(GALDAVIK_Module.eMod.kBas, GALDAVIK_Module.eCmd.kCTT1, "CT1");

        /// <summary>
        /// Notification event
        /// </summary>
        public event System.EventHandler<NotificationEventArgs> Notification;

        public DeviceParameter Device { get; set; }

        public DeviceConfig Config { get; set; }

        /// <summary>Command execution queue.</summary>
        Commands QueCmd = new Commands();

        public CT1Message Msg = new CT1Message();
        /// <summary>
        /// Created disabled, with due time and period of -1. StartLogging sets it to flush the log
        /// buffer every 5 s, and StopLogging disables it again.
        /// </summary>
        System.Threading.Timer tmr = new System.Threading.Timer(FlushLogging, null, -1, -1);


        /// <summary>
        /// Request handshakes served by the device thread. GO marks a request, SysInfoRw or Init
        /// runs it when isGoAndRun reports it, and FINISH marks completion, optionally with a
        /// failure flag.
        /// </summary>
        public ExecAsync exeReadSysInfoSingle = new ExecAsync();
        public ExecAsync exeWriteSysInfoSingle = new ExecAsync();
        public ExecAsync exeReadSysInfo = new ExecAsync();
        public ExecAsync exeWriteSysInfo = new ExecAsync();
        public ExecAsync exeQuery = new ExecAsync();

        public StringBuilder reply = new StringBuilder();
        private Queue<CT1Command> _NewParameter = new Queue<CT1Command>();
        private MeasureParameter _ActualParameter = new MeasureParameter();
        

        [System.Diagnostics.DebuggerStepThrough]
        public static DeviceControlDev GetInstance()
        {
            // Created lazily on the first call, without locking.
            if (_this == null)
                _this = new DeviceControlDev();
            return _this;

        }


        /// <summary>
        /// Tears the singleton down. It aborts the device thread if one exists and gives it 50 ms
        /// to close the port. It then removes the state handlers, so the static Status states no
        /// longer call into this instance and the next GetInstance builds a fresh one.
        /// </summary>
        public static void ClearInstance()
        {
            if (_this._t != null)
            {
                _this.TaskAbort = true;
                Thread.Sleep(50);
                GC.Collect();
                _this._t = null;
            }
            _this.UnhookStateActions();
            _this = null;
        }

        private void UnhookStateActions()
        {
            Status.Init.EnteringState -= hInitEnter;
            Status.Init.ExecState -= hInitExec;
            Status.Ready.EnteringState -= hReadyEnter;
            Status.Ready.ExecState -= hReadyExec;
            Status.Working.EnteringState -= hWorkEnter;
            Status.Working.ExecState -= hWorkExec;
            Status.Working.LeavingState -= hWorkLeave;
            Status.Error.EnteringState -= hErrEnter;
            Status.Error.ExecState -= hErrExec;
            Status.ErrEmergency.ExecState -= hEmerExec;
            Status.ErrEmergency.ExecState -= hEmerExec2;
            Status.ErrNoCom.ExecState -= hNoComExec;
            Status.ErrGen.ExecState -= hGenExec;
        }



        /// <summary>
        /// Standalone identification: opens the given port, reads type, version and identity info,
        /// picks the device profile and closes the port again. Initialize2 reopens the port before
        /// the device thread starts.
        /// </summary>
        public void Initialize(string ComPort)
        {

            Config.ComPort = ComPort;

            InitializeSerialPort(ComPort);

            ReadTypeAndVersion();

            // Any type code other than CTT1 gets the unknown-device profile, which changes how
            // values are formatted in host messages.
            if (Device.Equip.CT1Type.Code == CTTypes.eTypes.CTT1) Device.CTDevice = new Devices.CTT1();
            else Device.CTDevice = new Devices.CTUnkn();

            _Drv.SerPort.Close();
        }
        /// <summary>
        /// Takes over a driver and an identified device prepared elsewhere, without talking to the
        /// device; the port name is copied into Config.
        /// </summary>
        public void Initialize( DeviceControl_Dev_Init _dcInit)
        {

            _Drv = _dcInit.Drv;
            Device.Equip = _dcInit.Device.Equip;
            Device.CTDevice = _dcInit.CTDevice;

            Config.ComPort = _Drv.SerPort.PortName;
        }
        /// <summary>
        /// Opens the port if needed and starts the device thread. Call it after one of the
        /// Initialize overloads has set _Drv.
        /// </summary>
        public void Initialize2()
        {

            if (!_Drv.SerPort.IsOpen)
                _Drv.SerPort.Open();

            InitializeMeasurementThread();

     
        }

        /// <summary>
        ///   <para>Reads type and version of the connected device.</para>
        /// </summary>
        private void ReadTypeAndVersion()
        {
            // The version query is repeated once when the first try brings no data terminator.
            if (!_Drv.ExecCmd("?v1").IfTerminator())
                _Drv.ExecCmd("?v1");

            // The identity read is tried up to three times until the device type reports as
            // present. The Init message goes out whether or not that succeeded.
            GetMk3SysInfo(0);
            if (!Device.Equip.CT1Type.isPresent)
                GetMk3SysInfo(0);
            if (!Device.Equip.CT1Type.isPresent)
                GetMk3SysInfo(0);

            SendInfo(DCMessage.Info, "Init", Device.Equip.CT1Type, Device.Equip.Vers.ToString(2));
        }


        /// <summary>
        ///   <para>SerialPort initialization. </para>
        /// </summary>
        void InitializeSerialPort(string ComPort)
        {
            // Any failure here is only reported through the Notification event; the driver is
            // created on the port even when opening failed.
            SerialPort2 SerPort = new SerialPort2();

            try
            {
                SerPort.PortName = ComPort;
                
                DeviceControl_Dev_Init.PortSetting(SerPort);
                SerPort.Open();

                if (!SerPort.IsOpen)
                    RaiseExceptionEvent(new Exception(string.Format("Could not open {0}", SerPort.PortName)));
                else SendInfo(DCMessage.Info, "Init,Open", SerPort.PortName);
            }catch(Exception ex){
                RaiseExceptionEvent(ex);
            }
            _Drv = new GALDAVIK_SerialDriver(SerPort, CT1_Cmd, 100);

           
        }
       #region EVENTS

        /// <summary>
        /// Keeps the exception in Config for later inspection, then notifies any subscribers.
        /// </summary>
        void RaiseExceptionEvent(System.Exception ex)
        {
            this.Config._lastException = ex;

            if (this.Notification != null)
            {
                Notification(this, new NotificationEventArgs(ex));
            }
        }

        /// <summary>
        /// Messages with a null code are dropped. Others go out with the code's category and the
        /// current major state, so the state at send time travels with each message.
        /// </summary>
        public void SendInfo(DCMessage.ErrorCode err, params object[] p)
        {
            if (err != null)
                Msg.SendMessage(err, err.Cat, ActState.Major, p);

        }

        public CT1Message MsgHandler { get { return Msg; } }





        #endregion
       #endregion
        #region CTT1_OPER
        /// <summary>
        /// Refused outside Ready. It queues a Listen with the CAL or CALFULL type, which Listen
        /// turns into gCAL or gCAL,1 and follows with a gcala read of the calibration data.
        /// </summary>
        public bool StartCalibration(bool full)
        {
            if (!ActState.isReady()) return false;
            MeasureParameter _para = new MeasureParameter();
            if (full)
                _para.MeasureType = new CT1Cmd_MeasureType(eMeasureType.CALFULL);
            else
                _para.MeasureType = new CT1Cmd_MeasureType(eMeasureType.CAL);

            QueCmd.NewCmd(Commands.eCommands.Listen, _para);
            return true;
        }

        /// <summary>
        /// Accepted in Ready or Working. When output windings are given, a ConnectionCheck command
        /// is queued first; an Abort answer there clears the queue, so the Listen never runs.
        /// </summary>
        public void StartMeasurement(MeasureParameter parameter, bool IncludeTR)
        {
            if (!ActState.isReady() && !ActState.isWorking()) return;
          
            if (parameter.OutputsList != null && parameter.OutputsList.Count > 0)
            {
                ConnectionCheckData _CheckData = new ConnectionCheckData(parameter.OutputsList, IncludeTR);
                QueCmd.NewCmd(Commands.eCommands.ConnectionCheck, _CheckData);
            }

            QueCmd.NewCmd(Commands.eCommands.Listen, parameter);
        }

        public void StartMeasurement(List<MeasureParameter> parameter)
        {
        }

        /// <summary>
        /// Only accepted in Ready; queues TestProg, which the Working state runs as Messen.
        /// </summary>
        public void StartMeasure(MeasureParameter parameter)
        {


            if (!ActState.isReady())
                return;
            QueCmd.NewCmd(Commands.eCommands.TestProg, parameter);
        }

        /// <summary>
        /// Queues the self test.
        /// </summary>
        public void StartSelftest(object para)
        {
            // No state check here. The argument is queued with the command, but the Working state
            // does not pass it to SelftestAll.
            QueCmd.NewCmd(Commands.eCommands.SelfTest, para);
        }
        /// <summary>
        /// Raises _Stop, which the measurement and self-test loops check after each received line
        /// or step. It then waits 100 ms for the running loop to react and drops all pending
        /// commands.
        /// </summary>
        public void Stop()
        {
             _Stop = true;
             System.Threading.Thread.Sleep(100);
            QueCmd.Clear();

        }

        public GALDAVIK_SerialDriver _sp { get { return _Drv; } }
        /// <summary>
        /// Sends the reset command at 38400 baud, then restores the normal settings through
        /// DeviceControl_Dev_Init.PortSetting. The port is closed around each baud change.
        /// </summary>
        public void PSOCReset_CPU()
        {
            ISerialPort2 _isp=  _Drv.SerPort;
            _isp.Close();
            _isp.SerPort.BaudRate = 38400;
            _isp.Open();
            _Drv.SendCmd(Cmd_ResetRX_Main);
            Thread.Sleep(100);
            _isp.Close();
            DeviceControl_Dev_Init.PortSetting(_isp);
            _isp.Open();

        }
        #endregion

        #region MainState Actions

        /// <summary>
        /// The thread starts at BelowNormal and raises itself to AboveNormal. GO requests a full
        /// system-info read, which the Init state performs.
        /// </summary>
        private void InitializeMeasurementThread()
        {
            ThreadStart _ts = new ThreadStart(ThreadDeviceHandler);
            _t = new System.Threading.Thread(_ts);
            _t.Priority = ThreadPriority.BelowNormal;
            _t.Name = "DeviceHandler";
            _t.Start();
            exeReadSysInfo.GO();
        }

        /// <summary>
        /// Interval in milliseconds used by SyncTickTime.
        /// </summary>
        const int MAIN_TICK = 125;
        const string Cmd_ResetRX_Main = "\rResetRXController3\r";
        /// <summary>
        /// Synchronicity with Tick from Main
        /// </summary>
        void SyncTickTime(int diff)
        {
            // Calulate delay time for the next main tick
            diff = Math.Max(Math.Min(diff, 5), -5);
            // Keeps a 125 ms cadence against NextTick, with diff clamped to ±5 ms as a correction.
            // With NextTick 10000, now 9950 and diff 3, the delay is 47: the thread sleeps 47 ms
            // and NextTick becomes 10122. When more than 100 ms late, it resynchronizes to now +
            // 125 instead of sleeping.
            int dt = Environment.TickCount;
            int delay = NextTick - dt - diff;
            if (delay < -100)
            {
                NextTick = Environment.TickCount + MAIN_TICK;
                return;
            }


            if (delay > 0)
                System.Threading.Thread.Sleep(delay);
            dt = Environment.TickCount;
            NextTick += (MAIN_TICK - diff);
        }
        /// <summary>
        /// Static, so it is shared by all instances; ThreadDeviceHandler sets it to the current
        /// tick at start.
        /// </summary>
        private static int NextTick = 0;
        /// <summary>
        /// Serves pending system-info read, write and query requests from the device thread. GO
        /// requests therefore complete only while the thread runs a state that calls this.
        /// </summary>
        private void SysInfoRw()
        {

            CheckSysRead();
            CheckSysWrite();
            Query();

            if (_t.Priority != ThreadPriority.AboveNormal)
                _t.Priority = ThreadPriority.AboveNormal;

        }

        /// <summary>
        ///  Init Action for the Statemachine
        /// </summary>
        private void InitMainStateActions()
        {
            // The Status states are static. Their events receive this instance's handlers, which
            // is why ClearInstance unhooks them.
            ActState = new Status();

            // Entering Init requests a full system-info read and invalidates the current
            // measurement parameters.
            Status.Init.EnteringState += hInitEnter = new delTransitions(
                (StateItem n, StateItem o) =>
                {
                    exeReadSysInfo.GO();

                    ActualParameter.Invalidate();//Invalid
                });
            // Init keeps polling until the read is finished. A main firmware version still at 0.0
            // triggers a 500 ms wait and a new read; any other version moves the machine to Ready.
            Status.Init.ExecState += hInitExec = new delAction(() =>
            {
                SysInfoRw();
                StatusHandler(false, false, true);

                if (exeReadSysInfo.isFinished())
                {
                    if (Device.FWMain.Vers == new Version(0, 0))
                    {
                        Thread.Sleep(500);
                        exeReadSysInfo.GO();
                    }
                    else
                    { ActState.Set(Status.Ready); }
                }
            });

            Status.Ready.EnteringState += hReadyEnter = new delTransitions((n, o) =>
            {
                // Communication errors are forgotten each time Ready is entered.
                MainErrCnt.ResetError();
            }
            );
            Status.Ready.ExecState += hReadyExec = new delAction(() =>
            {
                // QueCmd is only peeked here. Measurement, check and self-test commands stay
                // queued so Working can read their parameters and remove them with Next. Waits and
                // Finish are handled in place.
                switch (QueCmd.Peek())
                {
                    // Idle pass: a silent status poll, a 100 ms pause, pending system-info work
                    // and at most one async command.
                    case Commands.eCommands.Nothing:
                        StatusHandler(false, false, true);
                        Thread.Sleep(100);
                        SysInfoRw();
                        ExecAsyncCommand();
                        break;
                    case Commands.eCommands.Listen:
                    case Commands.eCommands.TestProg:
                    case Commands.eCommands.ConnectionCheck:
                    case Commands.eCommands.SelfTest:
                        ActState.Set(Status.Working);
                        break;
                    case Commands.eCommands.Wait100ms:
                        Thread.Sleep(100);
                        QueCmd.Next();
                        break;
                     case Commands.eCommands.Wait200ms:
                        Thread.Sleep(200);
                        QueCmd.Next();
                        break;
                    // Finish goes back to Ready, and Stop() clears the queue, which also removes
                    // Finish itself.
                    case Commands.eCommands.Finish:
                         ActState.Set(Status.Ready);
                        Stop();
                        break;
                }

            });

            Status.Working.EnteringState += hWorkEnter = new delTransitions((a, b) =>
            {
                Calibtimer = 0;
            });
            Status.Working.ExecState += hWorkExec = new delAction(() => {

                // While the device reports calibrating, Working only polls. On the 50th 100 ms
                // pass (about 5 s plus poll time), T# is sent once, because the counter is
                // compared with == and keeps growing.
                if (CTT1_Flags.Calibrating.Value)
                {
                    Thread.Sleep(100);
                    StatusHandler(false, false, true);
                    if (++Calibtimer == 50)
                    {
                        _Drv.ExecCmd("T#");
                    }
                    return;
                }

                switch (QueCmd.Peek())
                {
                    case Commands.eCommands.Nothing:
                        ActState.Set(Status.Ready);
                        break;
                    // A true result means Abort, so the rest of the queue, including the following
                    // Listen, is dropped.
                    case Commands.eCommands.ConnectionCheck:
                        ConnectionCheckData _CheckData = (ConnectionCheckData)QueCmd.PeekPara();
                        if (ConnectionCheck(_CheckData))
                        {
                            QueCmd.Clear();
                            break;
                        }
                        QueCmd.Next();
                        break;

                    case Commands.eCommands.Listen:
                        MeasureParameter _MeasurList = (MeasureParameter)QueCmd.PeekPara();
                        Listen(_MeasurList);
                        QueCmd.Next();
                        break;
                    case Commands.eCommands.TestProg:
                        MeasureParameter _MeasurPara= (MeasureParameter)QueCmd.PeekPara();
                        Messen(_MeasurPara);
                        QueCmd.Next();
                        break;
                    case Commands.eCommands.SelfTest:
                        object dummy= QueCmd.PeekPara();
                        SelftestAll();
                        
                        QueCmd.Next();
                        break;
                    default:
                        ActState.Set(Status.Ready);
                        break;
                }

            });
            Status.Working.LeavingState += hWorkLeave = new delTransitions((a, b) =>
            {
               
            });

            // Entering Error stops a running loop and drops all queued commands.
            Status.Error.EnteringState += hErrEnter = new delTransitions((a, b) =>
            {
                Stop();
                QueCmd.Clear();
            });
            // In Error the status is still polled, and async commands and system-info requests are
            // still served.
            Status.Error.ExecState += hErrExec = new delAction(() =>
            {
                StatusHandler(false, false, true);
                ExecAsyncCommand();
                SysInfoRw();
            });


            // Stays in the emergency substate while the Emer flag is set; once it clears, ErrGen
            // decides where to go.
            Status.ErrEmergency.ExecState += hEmerExec = new delAction(() =>
            {
                if (CTT1_Flags.Emer.Value) return;
                ActState.SetSubState(Status.ErrGen);
            });
            Status.ErrEmergency.ExecState += hEmerExec2 = new delAction(() =>
            {
            });


            // Leaves the no-communication substate only after MainErrCnt no longer reports an
            // error.
            Status.ErrNoCom.ExecState += hNoComExec = new delAction(() =>
            {

                if (!MainErrCnt.Error)
                    ActState.SetSubState(Status.ErrGen);

            });

            // Routing substate: communication errors take precedence over an emergency, and with
            // neither present the machine returns to Ready.
            Status.ErrGen.ExecState += hGenExec = new delAction(() =>
            {
                if (MainErrCnt.Error)
                {
                    ActState.SetSubState(Status.ErrNoCom);
                    return;
                }
                if (CTT1_Flags.Emer.Value)
                {
                    ActState.SetSubState(Status.ErrEmergency);
                    return;
                }
                ActState.Set(Status.Ready);

            });

            // Init is set and its entry handler is also called directly, so the initial
            // system-info request and parameter invalidation happen during construction.
            ActState.Set(Status.Init);
            Status.Init.Entering(null);
        }

        #endregion
        #region MAIN_THREAD
        /// <summary>
        /// Device thread body: repeatedly runs the Exec of the current major state. Handled
        /// exceptions do not end the loop; only TaskAbort does.
        /// </summary>
        void ThreadDeviceHandler()
        {
            TaskAbort = false;

            NextTick = Environment.TickCount;
            SendInfo(DCMessage.Info, "Start DeviceControl");

           
            ActState.Set(Status.Init);

            _t.Priority = ThreadPriority.AboveNormal;
            do
            {
                try
                {
                    ActState.Major.Actual.Exec();
                }
                catch (System.Threading.ThreadAbortException aex)
                {
                    // An abort from TaskAbort or ClearInstance sets the flag that ends the loop,
                    // and the port is closed here.
                    _TaskAbort = true;
                    if (_Drv.SerPort.IsOpen) _Drv.SerPort.Close();
                }
                catch (ExCept ex)
                {
                    // ExCept values are matched with == against the shared instances the code
                    // throws. Each case reports its message, and some also change state: emergency
                    // goes to Error/ErrEmergency, a main reset to Init so the system info is read
                    // again, trafo overtemperature to Error, and an earth fault to Error/ErrGen.
                    if (ex == ExCept.ExcEmergenyPressed)
                    {
                        SendInfo(DCMessage.ExcEmergencyPressed);
                        ActState.Set(Status.Error, Status.ErrEmergency);
                    }
                    else if (ex == ExCept.ExcError)
                    { }
                    else  if (ex == ExCept.ExcCommLost)
                    {
                        SendInfo(DCMessage.ExcCommLost);
                    }
                    else if (ex == ExCept.ExcCalibAbort)
                    {
                        SendInfo(DCMessage.ExcNoCalib);
                    }
                    else if (ex == ExCept.ExcResetMain)
                    {
                        SendInfo(CT1Message.ErrResetMain);
                        ActState.Set(Status.Init);
                    }
                    else if (ex == ExCept.ExcOvercurrent)
                    {
                        SendInfo(DCMessage.ExcOvercurrent);
                    }
                    else if (ex == ExCept.ExcTestSetup)
                    {
                       SendInfo(DCMessage.ExcCheckTrafoSetup);
                    }
                    else if (ex == ExCept.ExcOverTempTrafo)
                    {
                        ActState.Set(Status.Error);
                    }
                    else if (ex == ExCept.ExcFATAL)
                    {
                        RaiseExceptionEvent(ex);
                        SendInfo(DCMessage.ExcFATAL);
                    }
                    else if (ex == ExCept.ExcUearth)
                    {
                        RaiseExceptionEvent(ex);
                        ActState.Set(Status.Error, Status.ErrGen);
                        SendInfo(CT1Message.ExcUearth);
                    }
                    else
                    {

                        SendInfo(DCMessage.Exception, ex.ToString());

                        RaiseExceptionEvent(ex);

                    }
                    // Every ExCept path stops the current loop and clears the queue, so an
                    // interrupted measurement is not resumed.
                    Stop();
                }
                catch (System.Exception e)
                {
                    
                    // Any other exception stops and clears in the same way, and the thread keeps
                    // running.
                    Stop();
                    SendInfo(DCMessage.Exception, e.ToString());
                    RaiseExceptionEvent(e);

                }

            }
            while (!TaskAbort);
            TaskAbort = false;
            if (_Drv.SerPort.IsOpen) _Drv.SerPort.Close();

            SendInfo(DCMessage.Exception, "Thread aborted");

        }
        #endregion
        #region PROTOCOL
        /// <summary>
        /// Convenience overloads: they send no Ok message and pass a timeout of 0 to ExecCmd.
        /// </summary>
        public bool SendCommandOk(string cmd)
        {

            return SendCommandOk(cmd, null);
        }

        public bool SendCommandOk(string cmd, string MessageOk)
        {
            return SendCommandOk(cmd, MessageOk, 0);
        }
        /// <summary>
        /// Only the Ok status (cGALDAVIK_ESC) counts as success. Everything else, including a text
        /// reply, is reported as ErrRespNotOk and returns false.
        /// </summary>
        public bool SendCommandOk(string cmd, string MessageOk, int TimeOut)
        {
            GALDAVIK_Responds rec;
            string buff;
            rec = _Drv.ExecCmd(cmd, out buff, TimeOut);

            switch (rec.Code)
            {
                case GALDAVIK_Responds.cGALDAVIK_ESC: //Okay
                    if (!string.IsNullOrEmpty(MessageOk))
                        SendInfo(DCMessage.Info, MessageOk);

                    return true;

                default:
                   SendInfo(DCMessage.ErrRespNotOk,  cmd, rec.Name);
                    return false;
            }
        }

        /// <summary>
        /// The watchdog argument depends only on the platform: 1 on Windows CE, 0 elsewhere.
        /// </summary>
        public void StartWatchdog()
        {
            if (System.Environment.OSVersion.Platform == PlatformID.WinCE)
                SendCommandOk("gwdt,1");
            else SendCommandOk("gwdt,0");
            return;

        }
        #endregion
        #region PROTOCOL_Messen
        /// <summary>
        /// Runs a measurement whose lines stream back until the device reports Finished or an
        /// error, Stop() is called, the single-mode time runs out, or too many replies are missed.
        /// Each data line is acknowledged with gACK, parsed and raised through OnGotResult.
        /// </summary>
        private void Messen(Devices.MeasureParameter para)
        {
            _Stop = false;

            string buff;
            Controller.SerialParser sp = Controller.SerialParser.GetInstance();
            OnMeasureStarted(null);

            // Same preparation as Listen and SelftestAll: stop, watchdog, 50 ms settle, then
            // discard stale input.
            SendCommandOk("gMSTP");
            StartWatchdog();
            System.Threading.Thread.Sleep(50);
            _Drv.SerPort.ReadExisting();

            GALDAVIK_Responds rec;
            bool bSingle = para.MeasureMode.Value == eMeasuremode.Single;
            int Tick = 0;
            // Single mode ends one second after its configured time, so a time of 10 gives a
            // deadline 11000 ms after now.
            if (bSingle)
                Tick = Environment.TickCount + para.MeasureMode.time * 1000 + 1000;
            
            try
            {
                int _Tick = Environment.TickCount;


                switch (para.MeasureType.Value)
                {

                    case eMeasureType.TR:
                    case eMeasureType.TRM:
                    case eMeasureType.TRPM:
                        int _FTr;
                        // The last field of gFTr selects the variant: 0 for TR, 1 for TRM, 2 for
                        // TRPM.
                        switch (para.MeasureType.Value)
                        {
                            default: _FTr = 0; break;
                            case eMeasureType.TRM: _FTr = 1; break;
                            case eMeasureType.TRPM: _FTr = 2; break;

                        }

                        string strFTrCmd = string.Format("gFTr,{0},{1},{2},{3}",  para.Outputs.High, para.Outputs.Low, para.Utest.Value, _FTr);

                        rec = _Drv.ExecCmd(strFTrCmd, out buff);

                        // A setup command not answered with Ok aborts with ExcWrongParameter; the
                        // finally block still stops the device.
                        if (!rec.IfOk())
                            throw ExCept.ExcWrongParameter;
                        break;
                    case eMeasureType.EXCI:
                        string strFExCmd = string.Format("gFEx,{0},{1},{2}",  para.Outputs.High, para.Outputs.Low, para.Utest.Value);

                        rec = _Drv.ExecCmd(strFExCmd, out buff);

                        if (!rec.IfOk())
                            throw ExCept.ExcWrongParameter;
                        break;
                    // Other types are set up through the parameter objects' own commands, followed
                    // by tL1, Utest and gEXT. The SendCommandOk results are not checked; a failure
                    // only produces a message.
                    default:
                        para.Outputs.ExecCommand();

                        para.MeasureType.ExecCommand();
                        SendCommandOk("tL1");
                        para.Utest.ExecCommand();
                        SendCommandOk("gEXT");
                    
                        break;
                }

                // Starting at 1 means the fourth consecutive non-data reply ends the loop: 1, 2
                // and 3 pass the > 3 test, and 4 does not.
                ErrorCnt = 1;
                bool bExit;
                do
                {
                    rec = _Drv.RecData(out buff, 1500, true);
                   // bExit is taken before the line is processed. The line received after the
                   // deadline is therefore still reported, flagged as the last result.
                   bExit = ((bSingle && (Environment.TickCount > Tick)) || _Stop);
                    if (rec.IfTerminator())
                    {
                        ErrorCnt = 0;
                        Peldetix.Library.SerialDriver.Logging.LogTextNL(buff);
                       // Each data line is acknowledged before parsing.
                       _Drv.SendCmd(CT1_Cmd, "gACK", false, false);
                        string[] data = buff.Split(',');
                        
                        SerialParserMeasurementMessageClassification sid;
                        // Elvar error and overtemperature flags, as currently set, abort the
                        // measurement through the thread's exception handling.
                        if (CTT1_Flags.LvrStatError.Value)
                            throw ExCept.ExcErrorElvar;

                        if (CTT1_Flags.LvrStatOverTemp.Value)
                            throw ExCept.ExcOverTempElvar;


                        sid = sp.ProcessSerial(data);
                        
                        GotResultEventArgs started;
                        switch (sid)
                        {
                            case SerialParserMeasurementMessageClassification.Heartbeat:
                                started = sp.SerialParserHeartbeatError(data);
                                started.MeasureState = MeasurementState.Ok;
                                break;

                            // Finished ends the loop after this result is reported.
                            case SerialParserMeasurementMessageClassification.Finished:
                                started = new GotResultEventArgs();
                                started.MeasureState = MeasurementState.Ok;
                                _Stop = true;
                                break;
                            case SerialParserMeasurementMessageClassification.Turnsratio:
                                started = sp.SerialParserTurnsratio(data);
                                break;
                            case SerialParserMeasurementMessageClassification.Excitation:
                                started = sp.SerialParserDegaussExci(data);
                                break;
                            case SerialParserMeasurementMessageClassification.External:
                                started = sp.SerialParserEXT(data);
                                break;

                            // Device-reported errors are passed on with the line's second field
                            // and end the loop. An empty result is still raised for them.
                            case SerialParserMeasurementMessageClassification.Err_UhLimit:
                            case SerialParserMeasurementMessageClassification.Err_IxLimit:
                            case SerialParserMeasurementMessageClassification.Err_Emerg:
                            case SerialParserMeasurementMessageClassification.Err_TrOvTemp:
                            case SerialParserMeasurementMessageClassification.Err_Uearth:

                                started = new GotResultEventArgs();
                                SendInfo(DCMessage.ExcError, sid, data[1]);

                                _Stop = true;
                                break;

                            default:
                                started = new GotResultEventArgs();
                                started.MeasureState = MeasurementState.Error;
                                break;
                        }

                        // Every line, including errors and unknown ones, is completed, tagged and
                        // raised.
                        started.Calc();
                        started.bLastResult = bExit;
                        started.MeasureType = para.MeasureType;
                        started.HostMsg = FormatHostMessage(started);

                        OnGotResult(started);

                    }
                    else if (rec.IfOk())
                    {
                        // Non-data replies count toward ErrorCnt. Timeouts and other codes also
                        // end the run at once when MeasureRunning is not set.
                        if (ErrorCnt++ > 3)
                            return;
                    }
                    else
                    {
                        if (ErrorCnt++ > 3)
                            return;
                        if (!CTT1_Flags.MeasureRunning.Value)
                            return;
                    }
                }
                while (!bExit && !_Stop);


                // Reports the last line received; buff holds whatever the final read returned.
                SendInfo(DCMessage.DataLastResult, buff);
            }
            finally
            {
                // Stop sequence, run on every exit including early returns and exceptions. It
                // discards input, sends gMSTP without checking the answer, and waits 10 ms. It
                // then discards what followed and sends gMSTP again with the Ok check.
                _Drv.SerPort.ReadExisting();
                string[] dummyMSTP;
                _Drv.ExecCmdPara("gMSTP", out dummyMSTP,100);
                System.Threading.Thread.Sleep(10);
                _Drv.SerPort.ReadExisting();
                SendCommandOk("gMSTP");
                // Leaves the device set to the EXCI type after every run.
                new CT1Cmd_MeasureType(eMeasureType.EXCI).ExecCommand();
                OnMeasureEnded(null);
            }

  
        }
        #endregion
        #region MEASURE_INTERFACE
        
        /// <summary>
        /// Builds the comma-separated line for the host: measure type, setup, trafo temperature and
        /// relative time, then five result fields whose layout depends on the result type. Unknown
        /// result types get five zeros, and Calc is run again so derived values are current.
        /// </summary>
        string FormatHostMessage(GotResultEventArgs res)
        {
                StringBuilder sb = new StringBuilder();

                sb.Append(res.MeasureType.Value.ToString());
                sb.Append(",");
                sb.Append(res.Setup);
                sb.Append(",");
                sb.Append(res.TempTrafo.ToString("F0"));
                sb.Append(",");
                sb.Append(res.TimeRel.ToString("F2"));
                sb.Append(",");

                res.Calc();

                // Excitation fields: Ux, Ix, a NaN placeholder for Uh, then Rx and angle formatted
                // by the identified device profile.
                if (res.ResultValues is MeasurementResultValuesAsExcitation)
                {
                    sb.Append(res.Ux_V.ToString("F3"));
                    sb.Append(",");
                    sb.Append(res.Ix_A.ToString("F5"));
                    sb.Append(",");
                    sb.Append("NaN");
                    sb.Append(",");
                    sb.Append(Device.CTDevice.FormatRx.Format(res.Rx));

                    sb.Append(",");

                    sb.Append(Device.CTDevice.FormatAngle_dbl.Format(res.Angle));
                }
                else if (res.ResultValues is MeasurementResultValuesAsTurnsratio)
                {
                    // Turns-ratio fields: Ux, NaN for Ix, Uh, then TR with its sign flipped when
                    // TRPolarityNeg is set (10.0 becomes -10.0), then the angle.
                    sb.Append(res.Ux_V.ToString("F3"));
                    sb.Append(",");
                    sb.Append("NaN");
                    sb.Append(",");
                    sb.Append(res.Uh_V.ToString("F5"));

                    sb.Append(",");
                    sb.Append(Device.CTDevice.FormatTR.Format(res.TR * (res.TRPolarityNeg?-1:1)));

                    sb.Append(",");

                    sb.Append(Device.CTDevice.FormatAngle_dbl.Format(res.Angle));
                }
                else  {
                    sb.Append("0,0,0,0,0");
                }

                return sb.ToString().TrimEnd(',');
        }
        #endregion
        #region PROTO_EXCI_KP

       /// <summary>
       /// Commands queued for ExecAsyncCommand, which sends one per call between received lines or
       /// on idle passes.
       /// </summary>
       Queue<string> _AsyncCommand = new Queue<string>();
        public Queue<string> AsyncCommand { get { return _AsyncCommand; } }

        /// <summary>Runs a measurement whose results are reported continuously by the device.</summary>
        private void Listen(MeasureParameter para)
        {
            // Runs until Finished, a heartbeat, a device error, Stop(), the calibration end value,
            // or too many missed replies. The finally block stops the device and, for calibration
            // and knee-point types, reads or prints the final data.
            _Stop = false;
            List<Calculate.CalcKnP> calc = new List<Calculate.CalcKnP>();
            OnMeasureStarted(null);
            string buff;
            Controller.SerialParser sp = Controller.SerialParser.GetInstance();

            SendCommandOk("gMSTP");
            StartWatchdog();
            System.Threading.Thread.Sleep(50);
            _Drv.SerPort.ReadExisting();

            // Raw excitation points of this run, used for the knee-point estimate on a step
            // request and for the final knee-point calculation.
            List<GotResultEventArgs> _KP = new List<GotResultEventArgs>();
            AverageExci.Clear();
            // Set only for TR_Uh: the first turns-ratio reply is then used to choose the real test
            // voltage and is not reported.
            bool _RepCTT1_TF=false;
            try
            {
                GALDAVIK_Responds rec;
                string cmd;

                // A manual step request left from an earlier run is discarded.
                CmdManualMode = eCmdManualMode.NoCmd;
                eMeasureType type = para.MeasureType.Value;
                switch (type)
                {
                    // KP and ADeEx share gADeEx, and KPTR and ADeExTr share gADeExTr; both take
                    // the high and low outputs.
                    case eMeasureType.KP: 
                    case eMeasureType.ADeEx:
                        cmd = string.Format("gADeEx,{0},{1}", para.Outputs.High, para.Outputs.Low);
                        break;
                    case eMeasureType.KPTR:
                    case eMeasureType.ADeExTr:
                        cmd = string.Format("gADeExTr,{0},{1}", para.Outputs.High, para.Outputs.Low);
                        break;
                    case eMeasureType.MDeExTr:
                        cmd = string.Format("gMDeExTr,{0},{1}", para.Outputs.High, para.Outputs.Low);
                        break;
                    case eMeasureType.MDeEx:
                        cmd = string.Format("gMDeEx,{0},{1}", para.Outputs.High, para.Outputs.Low);
                        break;
                    case eMeasureType.CAL:
                        cmd = string.Format("gCAL");
                        break;
                    case eMeasureType.CALFULL:
                        cmd = string.Format("gCAL,1");
                        break;
                    case eMeasureType.TR_3M:
                        cmd = string.Format("gATr,{0},{1},{2:F2},{3}",  
                            para.Outputs.High, para.Outputs.Low, 
                            para.Utest, 2);
                        _RepCTT1_TF = false;   
                        break;
                    case eMeasureType.MDeTr:
                        cmd = string.Format("gMDeTr,{0},{1},{2:F2},{3}",
                            para.Outputs.High, para.Outputs.Low,
                            para.Utest, 2);
                        break;
                    case eMeasureType.MDeTrNoSt:
                        cmd = string.Format("gMDe,{0},{1},{2:F2},{3}",
                            para.Outputs.High, para.Outputs.Low,
                            para.Utest, 2);
                        break;
                    // TR_Uh first runs gFTr with test value 1 and variant 2 to measure Uh; the
                    // real gATr follows in the Turnsratio branch.
                    case eMeasureType.TR_Uh:
                        cmd = string.Format("gFTr,{0},{1},{2},{3}",
                           para.Outputs.High, para.Outputs.Low,
                           1, 2);
                        _RepCTT1_TF = true;   
                        break;
                    // Any other type is rejected before anything is sent.
                    default: throw ExCept.ExcWrongParameter;
                }

                // Only an explicit failure code aborts; any other reply lets the loop start.
                if (_Drv.ExecCmd(cmd, out buff).IfFail())
                    throw ExCept.ExcWrongParameter;
                do
                {
                    // Each line is awaited for up to 2000 ms.
                    rec = _Drv.RecData(out buff, 2000, true);
                    if (rec.IfTerminator())
                    {
                        Peldetix.Library.SerialDriver.Logging.LogTextNL(buff);
                        _Drv.SendCmd(CT1_Cmd, "gACK", true, false);
                        string[] data = buff.Split(',');

                        SerialParserMeasurementMessageClassification _sid = sp.ProcessSerial(data);
                        GotResultEventArgs _res = new GotResultEventArgs();

                         if (CTT1_Flags.LvrStatError.Value)
                            throw ExCept.ExcErrorElvar;

                        if (CTT1_Flags.LvrStatOverTemp.Value)
                            throw ExCept.ExcOverTempElvar;
                        // An earth fault is first reported as an error result, then thrown so the
                        // thread loop moves to Error/ErrGen.
                        if (CTT1_Flags.UEarth.Value)
                        {
                            _res.MeasureState = Peldetix.Library.CT1.MeasurementData.MeasurementState.Error;
                            SendInfo(DCMessage.ExcError,
                                SerialParserMeasurementMessageClassification.Err_Uearth, "Uearth");
                            
                            OnGotResult(_res);
                            throw ExCept.ExcUearth;
                        }

                            // Standby is the state kept by branches that do not replace _res.
                            _res.MeasureState = MeasurementState.Standby;
                        switch (_sid)
                        {
                            // Degauss and limit lines are parsed like excitation data; for
                            // MDeTrNoSt the values are re-wrapped as impedance.
                            case SerialParserMeasurementMessageClassification.Degauss:
                            case SerialParserMeasurementMessageClassification.MeasLimitUx:
                            case SerialParserMeasurementMessageClassification.MeasLimitIx:
                                _res = sp.SerialParserDegaussExci(data);
                                switch (type)
                                {
                                    case eMeasureType.MDeTrNoSt:
                                        MeasurementResultValuesAsExcitation dummy = _res.ResultValues as MeasurementResultValuesAsExcitation;
                                        _res.ResultValues = 
                                            new MeasurementResultValuesAsImpedance(dummy );
                                        break;
                                }
                                // A set voltage different from the previous result's restarts the
                                // average. The same one marks EqualTestVoltage and averages on.
                                if ((LastResult == null) || (LastResult.UxSet_V != _res.UxSet_V))
                                {
                                    AverageExci.Clear();
                                }
                                else
                                {
                                    _res.EqualTestVoltage = true;
                                }

                                _res.ResultValues = AverageExci.AddAverage(_res.ResultValues);
                                
                                switch (para.MeasureType.Value)
                                {
                                    case eMeasureType.MDeTr:
                                    case eMeasureType.MDeTrNoSt:
                                        // Manual TR step: gMTr is sent at the current set voltage,
                                        // and this result becomes a turns-ratio placeholder with
                                        // only Ux measured; the request is then cleared. MDeEx and
                                        // MDeExTr send gNXTR instead and leave CmdManualMode
                                        // unchanged in this branch.
                                        if (CmdManualMode == eCmdManualMode.GoTR)
                                        {
                                            _Drv.ExecCmd(string.Format("gMTr,{0},{1},{2:F2},{3}",
                                                    para.Outputs.High, para.Outputs.Low,
                                                    _res.UxSet_V, 2));
                                            _res.ResultValues = new MeasurementResultValuesAsTurnsratio
                                                (_res.ResultValues.MeasurementResultUx.ValueMeasurement, double.NaN,
                                                double.NaN, MeasurementState.Turnsratio,
                                            _res.ResultValues._Winding);
                                            _res.MeasureState = MeasurementState.Turnsratio;
                                        }
                                        // Results of the MDeTr types are marked SkipStore here,
                                        // with or without a TR step.
                                        _res.ResultValues.SkipStore = true;
                                        CmdManualMode = eCmdManualMode.NoCmd;
                                        break;
                                    case eMeasureType.MDeEx:
                                        if (CmdManualMode == eCmdManualMode.GoExci)
                                        {
                                            _Drv.ExecCmd(string.Format("gNXTR"));
                                        }
                                        break;
                                    case eMeasureType.MDeExTr:
                                        if ((CmdManualMode == eCmdManualMode.GoTR) || (CmdManualMode == eCmdManualMode.GoExci))
                                        {
                                            _Drv.ExecCmd(string.Format("gNXTR"));
                                        }
                                        break;
                                }
                                break;

                            case SerialParserMeasurementMessageClassification.Excitation:

                                _res = sp.SerialParserDegaussExci(data);
                              
                                // Every excitation line is kept for the knee-point calculation
                                // before averaging.
                                _KP.Add(_res);
                                // Besides a voltage change, a preceding Degauss result also
                                // restarts the average.
                                if ((LastResult == null) || (LastResult.UxSet_V != _res.UxSet_V) || (LastResult.MeasureState== MeasurementState.Degauss))
                                {
                                    AverageExci.Clear();
                                }
                                else
                                {
                                    _res.EqualTestVoltage = true;
                                }
                                   
                                _res.ResultValues = AverageExci.AddAverage(_res.ResultValues);

                                // A push-button press, the NextStep flag or a manual TR request
                                // moves the device on with gNXTR. The voltage sent is the
                                // knee-point voltage from the points so far. If no solution is
                                // found, it is the midpoint of the first and last point's uk, so
                                // 10 and 30 give 20; with no points it is the set voltage.
                                if (CTT1_Flags.EncPB.Value || CTT1_Flags.Main_NextStep.Value || (CmdManualMode == eCmdManualMode.GoTR))
                                {
                                    bool bTR=Controller.SerialParser0MainSettings.Settings.IncludeTR;

                                    CalcKnP kp = Calculate.CalculateHelper.CalcKPSel45(CalcKnP.KPData.ConvertData(_KP));
                                    double voltage;
                                    if (kp.Sol == CalcKnP.Solution.Ok)
                                    {
                                        voltage = kp.MeasResAsExci.MeasurementResultUx.ValueMeasurement;
                                    }
                                    else if (_KP.Count > 0)
                                    {
                                        voltage = 0.5 * (kp.dat.First().uk + kp.dat.Last().uk);
                                    } else 
                                    {
                                        voltage = _res.UxSet_V;
                                    }
                                    // The first point's Ux is handed to the parser as the maximum
                                    // limit voltage.
                                    float v = (float)(_KP.First().Ux_V);
                                    sp.SetLimitVoltageMax(v);
                                    cmd = string.Format("gNXTR,{0:F2}", voltage);
                                    _Drv.ExecCmd(cmd);
                                }
                                break;
                            case SerialParserMeasurementMessageClassification.Turnsratio:
                                _res = sp.SerialParserTurnsratio(data);
                                if (_RepCTT1_TF)
                                {
                                    // The real test voltage is Utest over the measured Uh, capped
                                    // so that 1.2 times it stays at 200. Utest 5 with Uh 0.02
                                    // gives 250, capped to 166.67. The line is then skipped with
                                    // continue, so it is not reported and ErrorCnt is not reset.
                                    double v = Math.Abs(para.Utest.Value / _res.Uh_V);
                                    if (v * 1.2 > 200) v = 200.0 / 1.2;
                                    cmd = string.Format("gATr,{0},{1},{2:F2},{3}",
                                            para.Outputs.High, para.Outputs.Low,
                                            v, 2);
                                    _Drv.ExecCmd(cmd);
                                    _RepCTT1_TF = false;  
                                    continue;
                                }
                                else
                                {
                                    // A manual degauss request is sent as gNXDe; any pending
                                    // request is cleared afterwards.
                                    if (CmdManualMode == eCmdManualMode.GoDegauss)
                                    {
                                        _Drv.ExecCmd("gNXDe", out buff);
                                    }
                                    CmdManualMode = eCmdManualMode.NoCmd;

                                 
                                    if ((LastResult == null) || (LastResult.UxSet_V != _res.UxSet_V))
                                    {
                                        AverageExci.Clear();
                                    }
                                    else
                                    {
                                        _res.EqualTestVoltage = true;
                                    }
                                    _res.ResultValues = AverageExci.AddAverage(_res.ResultValues);

                                    switch (para.MeasureType.Value)
                                    {
                                        case eMeasureType.MDeTr:
                                        case eMeasureType.MDeTrNoSt:
                                            _res.ResultValues.SkipStore = true;
                                            break;
                                        case eMeasureType.MDeEx:
                                            break;
                                        case eMeasureType.MDeExTr:
                                            _res.ResultValues.SkipStore = true;
                                            _res.EqualTestVoltage = true;   
                                            break;
                                    }

                                    // The push button ends the run after this line. For MDeExTr
                                    // the result is first raised with SkipStore cleared so it gets
                                    // stored, then raised again below as the Ok result.
                                    if (CTT1_Flags.EncPB.Value)
                                    {
                                        if (para.MeasureType.Value == eMeasureType.MDeExTr)
                                        {
                                            _res.ResultValues.SkipStore = false;
                                            OnGotResult(_res); //store last values 
                                        }
                                        _res.MeasureState = MeasurementState.Ok;
                                        this.Stop();
                                    }
                                }
                                break;
                            case SerialParserMeasurementMessageClassification.Finished:
                                //ok. MeasurementSuccess, no more information to Report (KP or TR)
                                _res.ResultValues = new MeasurementResultValues(MeasurementState.Ok);
                                _res.MeasureState = MeasurementState.Ok;
                                // With more than two excitation points, the knee points are
                                // computed and tied to the winding. They are sent as a
                                // "name;uk;ik;" list, and a copy is kept for the printout in the
                                // finally block.
                                if (_KP.Count > 2)
                                {
                                    _res.ResultKP = CalculateHelper.CalcKPSel
                                        (CalcKnP.KPData.ConvertData(_KP));
                                    CalculateHelper.UpdateWinding(_res.ResultKP, 
                                        new Peldetix.Library.CT1.MeasurementWinding.Winding( para.Outputs));
                                    StringBuilder sbKP = new StringBuilder();
                                    foreach (CalcKnP kp in _res.ResultKP)
                                    {
                                        sbKP.AppendFormat("{0};{1:F4};{2:F5};", kp.KP.Name, kp.uk, kp.ik);
                                    }
                                    calc = new List<CalcKnP>(_res.ResultKP);
                                    SendInfo(CT1Message.DataResultKP, _res.ResultKP, sbKP.ToString());

                                }
                                _res.bLastResult = true;
                                _Stop = true;
                                break;
                            case SerialParserMeasurementMessageClassification.Calibration:
                                _res = sp.SerialParserCalibration(data);
                                _res.DeviceMsg = buff;
                                _res.MeasureState = MeasurementState.Calibration;
                                // A CalibState of 99 returns at once without raising this line;
                                // the finally block still reads the calibration data.
                                if (_res.CalibState == 99)
                                    return;
                                break;
                            case SerialParserMeasurementMessageClassification.CommError:
                                // The run ends only when the parser returns true and
                                // MeasureRunning is clear; otherwise the line is skipped without
                                // being reported.
                                bool errorOk = sp.SerialParserCommError(data);
                                if (!errorOk || CTT1_Flags.MeasureRunning.Value)
                                    continue;
                                return;

                            case SerialParserMeasurementMessageClassification.Heartbeat:
                                // A heartbeat ends the run exactly like Finished, including the
                                // knee-point calculation.
                                _res = sp.SerialParserHeartbeatError(data);
                                goto case SerialParserMeasurementMessageClassification.Finished;

                            case SerialParserMeasurementMessageClassification.Err_UhLimit:
                            case SerialParserMeasurementMessageClassification.Err_IxLimit:
                            case SerialParserMeasurementMessageClassification.Err_Emerg:
                            case SerialParserMeasurementMessageClassification.Err_TrOvTemp:
                            case SerialParserMeasurementMessageClassification.Err_Uearth:
                                _res.ResultValues = new MeasurementResultValues(MeasurementState.Error);
                                _res.MeasureState = MeasurementState.Error;

                                SendInfo(DCMessage.ExcError, _sid, data[1]);
                                _Stop = true;
                                break;

                            case SerialParserMeasurementMessageClassification.Unkn:
                            default:

                                // Unknown lines count as misses. ErrorCnt is reset to 0 after
                                // every handled line, so this check only ends the run on top of
                                // misses already counted from non-data replies.
                                if (ErrorCnt++ > 3)
                                    return;
                                break;
                        }

                        // Every handled line is tagged, formatted, raised and kept as LastResult;
                        // between lines, one queued async command is sent.
                        _res.MeasureType = para.MeasureType;
                        _res.HostMsg = FormatHostMessage(_res);
                        OnGotResult(_res);
                        LastResult = _res;

                        ExecAsyncCommand();
                        ErrorCnt = 0;

                    }
                    else if (rec.IfOk())
                    {
                       
                        // Non-data replies: an Ok counts as a miss. Anything else ends the run at
                        // once when MeasureRunning is clear and otherwise counts too, with the
                        // fifth consecutive miss from 0 ending the run.
                        if (ErrorCnt++ > 3)
                            return;
                     
                    }
                    else
                    {
                        if (!CTT1_Flags.MeasureRunning.Value)
                            return;
                      
                        if (ErrorCnt++ > 3)
                            return;
                    }
                    // Stop requests, including those set by Finished and error lines, take effect
                    // here after the line is handled.
                    if (_Stop)
                        break;
                } while (true);
            }
            finally
            {
                //Stop Rampe!!
               string s=_Drv.SerPort.ReadExisting();
               // Same stop sequence as Messen, without restoring the measure type.
               string[] dummyMSTP;
               _Drv.ExecCmdPara("gMSTP", out dummyMSTP,100);
               System.Threading.Thread.Sleep(10);
               s=_Drv.SerPort.ReadExisting();
               SendCommandOk("gMSTP");
                // Calibration runs read the calibration data with gcala and pass it on. Knee-point
                // types print the knee points, padded to 6 entries, to the debug output when any
                // were computed.
                switch (para.MeasureType.Value)
                {
                    case eMeasureType.CAL:
                    case eMeasureType.CALFULL:
                        _Drv.ExecCmd("gcala",out buff,500);

                        SendInfo(DCMessage.InfoCalibData, buff);
                        break;
                    case eMeasureType.KP:
                    case eMeasureType.KPTR:
                    case eMeasureType.MDeTr:
                    case eMeasureType.MDeEx:
                    case eMeasureType.MDeExTr:
                    case eMeasureType.ADeEx:
                    case eMeasureType.ADeExTr:
                        if (calc.Count != 0)
                        {
                            StringBuilder sbCalc = new StringBuilder();
                            CalculateHelper.FillDummyKP(calc, 6);
                            CalculateHelper.UpdateWinding(calc, new Peldetix.Library.CT1.MeasurementWinding.Winding( para.Outputs));
                            CalculateHelper.PrintValues(sbCalc, calc);
                            CalculateHelper.WriteDebug(sbCalc);
                        }
                        break;

                }
                OnMeasureEnded(null);
            }
        }

        #endregion
        #region PROTO_STATUS

        /// <summary> Call gif heartbeat command for polling device-exceptions </summary>
        private GALDAVIK_Responds StatusHandler(bool Sync, bool SendExceptions, bool SuppressLog)
        {
            GotResultEventArgs temp;
            return StatusHandler(Sync, SendExceptions, SuppressLog, out temp);
        }

        /// <summary>
        /// Sync is not used, and a full scan is always requested. The code from StatusHandler_MAIN
        /// is not passed on, so callers always get cGALDAVIK_Ok.
        /// </summary>
        private GALDAVIK_Responds StatusHandler(bool Sync, bool SendExceptions, bool SuppressLog, out GotResultEventArgs res)
        {
            res = null;
            StatusHandler_MAIN(true, SendExceptions, SuppressLog, out res);

            return GALDAVIK_Responds.cGALDAVIK_Ok;
        }
        /// <summary>
        /// Sends at most one queued command per call; failures only show up as SendCommandOk's
        /// message.
        /// </summary>
        private void ExecAsyncCommand()
        {
            if (AsyncCommand.Count > 0)
            {
                SendCommandOk(AsyncCommand.Dequeue());
            }

        }

        /// <summary>
        /// Encoder position from the previous gif reply, used to derive the step increment.
        /// </summary>
        int LastEncoderCount;
        /// <summary>
        /// Shared miss counter of the self-test and measurement loops: reset by data lines, raised
        /// by non-data replies.
        /// </summary>
        int ErrorCnt = 0;
        /// <summary>
        /// Polls with gif and waits up to 130 ms. A valid reply carries flags, trafo temperature
        /// and absolute encoder position; it updates CTT1_Flags, raises a Standby result and resets
        /// MainErrCnt. Every other reply, timeout or error code raises MainErrCnt, whose callback
        /// can move the machine to Error/ErrNoCom.
        /// </summary>
        private GALDAVIK_Responds StatusHandler_MAIN( bool FullScan, bool xSendExceptions, bool SuppressLog, out GotResultEventArgs res)
        {
            res = null;

            _Drv.SendCmd("gif",SuppressLog);

            if (!SuppressLog)
                Peldetix.Library.SerialDriver.Logging.LogCommand(_Drv.Unit, "gif");
            GALDAVIK_Responds rec;
            string Answer;
            rec = _Drv.RecData(out Answer, 130,SuppressLog);

            if ((Answer.Length>0) || (rec.Code == GALDAVIK_Responds.cGALDAVIK_NoAnswerWithError))
            {
                if (!SuppressLog)
                    Peldetix.Library.SerialDriver.Logging.LogRespond(GALDAVIK_Responds.cGALDAVIK_None, Answer);
            }
            string[] data = Answer.Split(',');
            switch (rec.Code)
            {
                case GALDAVIK_Responds.cGALDAVIK_Terminator:
                    res = new GotResultEventArgs();

                    // A SELFTEST line caught by the poll is left alone and reported as no result.
                    if (data[0].StartsWith("SELFTEST"))
                    {
                        return GALDAVIK_Responds.cGALDAVIK_NoResult;
                    }
                    // ProcessFlags can throw ExCept values here. They leave through the caller to
                    // the thread loop before any result is raised.
                    if (data[0] == "gif" && data.Length >= 4)
                    {
                        //process flag information;
                        ProcessFlags(data[1]);

                        ParameterHandling.GetValue(data[2], ref res.TempTrafo);
                        ParameterHandling.GetValue(data[3], ref res.EncoderStepsAbs);
                        // The increment is the difference to the previous position truncated to
                        // short, so 103 after 100 gives 3.
                        res.EncoderStepsInc = (short)(res.EncoderStepsAbs - LastEncoderCount);
                        LastEncoderCount = res.EncoderStepsAbs;
                        res.HostMsg = "";
                        res.MeasureState = MeasurementState.Standby;

                        OnGotResult(res);

                        MainErrCnt.ResetError();
                        ProcHandler();
                    }
                    else
                    {
                        MainErrCnt.IncError();
                    }
                    break;
                case GALDAVIK_Responds.cGALDAVIK_NoAnswerWithError:
           
                    MainErrCnt.IncError();
                    break;


                case GALDAVIK_Responds.cGALDAVIK_MalformedPacket:
                   
                    MainErrCnt.IncError();
                    break;

                case GALDAVIK_Responds.cGALDAVIK_timeout:
               
                    MainErrCnt.IncError();
                    break;


                default:
                    MainErrCnt.IncError();
                    break;
            }

            // Any terminated line other than SELFTEST returns the terminator code, even one that
            // was not a gif reply. All other codes yield NoResult.
            if (res == null)
                return GALDAVIK_Responds.cGALDAVIK_NoResult;

            return rec;

        }
        

        private void ProcHandler()
        {
        }

        #endregion
        #region PROTO_FLAGS

        /// <summary>
        /// Flag strings must be exactly four characters; anything else is ignored and returns None.
        /// When ScanBits asks for an error reset, the reset bits built from the group are sent as
        /// GXIS. Outside Init and Ready, the first set flag among main reset, trafo overtemperature
        /// and emergency is then thrown, in that order.
        /// </summary>
        public BoolFlagGroup.eScanResponse ProcessFlags(string flags)
        {
            if (flags.Length != 4) return BoolFlagGroup.eScanResponse.None;
            BoolFlagGroup.eScanResponse ret = CTT1_Flags.AllMainFlag.ScanBits(flags.ToCharArray());

            switch (ret)
            {
                case BoolFlagGroup.eScanResponse.ResetError:
                    uint _MainErrorResetCode = CTT1_Flags.AllMainFlag.ErrorResetCode();
                    string _MainErrorResetCmd = string.Format("GXIS,{0}", BoolFlagGroup.uint2DataBit(_MainErrorResetCode));
                    _Drv.SendCmd(_MainErrorResetCmd);
                    
                    DebugMainComm(string.Format("{0} ({1:X})", _MainErrorResetCmd, _MainErrorResetCode), DebugMainCommDirection.Host2Main);
                    if (Logging.bLogBinary)
                        Logging.LogRespond(GALDAVIK_Responds.cGALDAVIK_Ok, "\r\n" +_MainErrorResetCmd);

                          if ((!ActState.isInit()) &&(!ActState.isReady()))
                          {
         
                                if (CTT1_Flags.Main_POR.Value) 
                                throw ExCept.ExcResetMain;
                            else if (CTT1_Flags.TrafoOverTemp.Value) 
                                throw ExCept.ExcOverTempTrafo;
                            else if (CTT1_Flags.Emer.Value) 
                                throw ExCept.ExcEmergenyPressed;
                        }
                    break;
            }
            return ret;
        }

        public void DebugMainComm(string msg, DebugMainCommDirection drctn)
        {
        }

        #endregion
        #region SYS_RW
                /// <summary>
                /// Manual step requests for Listen. The Start and Continue names are aliases with
                /// the same values as GoTR, GoExci and GoDegauss.
                /// </summary>
                public enum eCmdManualMode { NoCmd, GoTR, GoDegauss, GoExci, StartTR = GoTR, StartExci = GoExci, Continue = GoDegauss }
        /// <summary>
        /// Public and read by Listen on every relevant line; Listen clears it at start and after
        /// acting on it in the TR and degauss branches.
        /// </summary>
        public eCmdManualMode CmdManualMode;

        private void CheckSysRead()
        {
          
            // A full read runs 97, 98 and 99 first, where 98 and 99 issue gnvrread and gnvmread,
            // then reads blocks 0 and 2 to 6. Numbers without a case in GetMk3SysInfo, here 97 and
            // 6, change nothing and report no failure.
            if (exeReadSysInfo.isGoAndRun())
            {
                GetMk3SysInfo(97);
                GetMk3SysInfo(98);
                GetMk3SysInfo(99);

                GetMk3SysInfo(0);
                GetMk3SysInfo(2);
                GetMk3SysInfo(3);
                GetMk3SysInfo(4);
                GetMk3SysInfo(5);
                GetMk3SysInfo(6);

                exeReadSysInfo.FINISH();
            }

            if (exeReadSysInfoSingle.isGoAndRun())
            {
                // GetMk3SysInfo returns true on failure, and FINISH receives that as its failure
                // flag.
                bool fail = GetMk3SysInfo(exeReadSysInfoSingle.Parameter);
                exeReadSysInfoSingle.FINISH(fail);
            }

        }
        /// <summary>
        /// Requests a single read of block n and waits through GOandWAIT with 1000. It returns
        /// false only when the handshake reports NoRequest.
        /// </summary>
        public bool CheckSysReadWait(int n)
        {
            ExecAsync.eResp r =exeReadSysInfoSingle.GOandWAIT(1000,n);
            return (r != ExecAsync.eResp.NoRequest);
            
        }
        private void CheckSysWrite()
        {
            // The value blocks are written first and the save commands of 98 and 99 last, so
            // saving comes after the writes. Failures from every block are OR-ed together.
            if (exeWriteSysInfo.isGoAndRun())
            {
                bool fail = false;
                fail |= SetMk3SysInfo(0);
                fail |= SetMk3SysInfo(2);
                fail |= SetMk3SysInfo(3);
                fail |= SetMk3SysInfo(4);
                fail |= SetMk3SysInfo(5);
                fail |= SetMk3SysInfo(6);
                fail |= SetMk3SysInfo(97);
                fail |= SetMk3SysInfo(98);
                fail |= SetMk3SysInfo(99);
                exeWriteSysInfo.FINISH(fail);
            }

            if (exeWriteSysInfoSingle.isGoAndRun())
            {
                exeWriteSysInfoSingle.FINISH( SetMk3SysInfo(exeWriteSysInfoSingle.Parameter));
            }

        }


        /// <summary>
        /// Sends cmd and requires a terminated reply starting with sig; an empty sig accepts any
        /// reply. The reply is parsed into val through ParameterHandling.GetValue at index 1;
        /// otherwise val is left unchanged and a warning is sent.
        /// </summary>
        private void QueryCmd_Int(string cmd, string sig, ref int val)
        {

            string buff;
            GALDAVIK_Responds rec= _Drv.ExecCmd(cmd, out buff);
            if (rec.IfTerminator())
            {
                if (string.IsNullOrEmpty(sig) || buff.StartsWith(sig))
                {
                    ParameterHandling.GetValue(buff, 1, ref val);
                    if (bLogSysInfo)
                        SendInfo(DCMessage.InfoSys, cmd, buff);
                }
                else SendInfo(DCMessage.Warning, cmd);
            }
            else SendInfo(DCMessage.Warning, cmd);
        }
        /// <summary>
        /// Same checks as QueryCmd_Int, but val receives the whole reply line, prefix included.
        /// </summary>
        private void QueryCmd_Str(string cmd, string sig, ref string val)
        {

            string buff;
            GALDAVIK_Responds rec = _Drv.ExecCmd(cmd, out buff);
            if (rec.IfTerminator())
            {
                if (string.IsNullOrEmpty(sig) || buff.StartsWith(sig))
                {
                    val = buff;
                    if (bLogSysInfo)
                        SendInfo(DCMessage.InfoSys, cmd, buff);
                }
                else SendInfo(DCMessage.Warning, cmd);
            }
            else SendInfo(DCMessage.Warning, cmd);
        }

        /// <summary>
        /// The reply is a ';'-separated list whose first segment is skipped. Each further segment
        /// must hold name, gain, value and correction separated by commas, or the indexing throws.
        /// </summary>
        private GALDAVIK_Responds QueryCmd_GainKorr(string cmd, string sig, List<sParameter.clGainKorr> list)
        {

            string buff;
            GALDAVIK_Responds rec = _Drv.ExecCmd(cmd, out buff, 200);
            if (rec.IfTerminator())
            {
                if (string.IsNullOrEmpty(sig) || buff.StartsWith(sig))
                {
                    string s = buff.Trim(';');
                    string[] list1 = s.Split(';');
                    for (int i = 1; i < list1.Length; i++)
                    {
                        string[] list2 = list1[i].Split(',');
                        string name = "";
                        int gain = 0;
                        float value = 0;
                        float korr = 0;
                        ParameterHandling.GetValue(list2[0], ref name);
                        ParameterHandling.GetValue(list2[1], ref gain);
                        ParameterHandling.GetValue(list2[2], ref value);
                        ParameterHandling.GetValue(list2[3], ref korr);

                        list.Add(new sParameter.clGainKorr(name, gain, value, korr));
                    }
                    if (bLogSysInfo)
                        SendInfo(DCMessage.InfoSys, cmd, buff);
                }
                else SendInfo(DCMessage.Warning, cmd);
            }
            else SendInfo(DCMessage.Warning, cmd);
            return rec;
        }

        /// <summary>
        /// Reply segments after the first are key,value pairs added to the dictionary, and a
        /// repeated key makes Dictionary.Add throw. Case 4 of GetMk3SysInfo clears it first, so a
        /// second read does not collide with the first.
        /// </summary>
        private GALDAVIK_Responds QueryCmd_CalibInfo(string cmd, string sig, Dictionary<string, object> list)
        {

            string buff;
            GALDAVIK_Responds rec = _Drv.ExecCmd(cmd, out buff, 200);
            if (rec.IfTerminator())
            {
                if (string.IsNullOrEmpty(sig) || buff.StartsWith(sig))
                {
                    string s = buff.TrimEnd(';');
                    string[] list1 = s.Split(';');
                    for (int i = 1; i < list1.Length; i++)
                    {
                        string[] list2 = list1[i].Split(',');

                        string key = "";
                        string value = "";
                        ParameterHandling.GetValue(list2[0], ref key);
                        ParameterHandling.GetValue(list2[1], ref value);

                        list.Add(key, value);
                    }
                    if (bLogSysInfo)
                        SendInfo(DCMessage.InfoSys, cmd, buff);
                }
                else SendInfo(DCMessage.Warning, cmd);
            }
            else SendInfo(DCMessage.Warning, cmd);
            return rec;
        }
        /// <summary>
        /// Float variant with the same checks; it returns the reply code so callers can count
        /// failures.
        /// </summary>
        private GALDAVIK_Responds QueryCmd_Flt(string cmd, string sig, ref float val)
        {

            string buff;
            GALDAVIK_Responds rec = _Drv.ExecCmd(cmd, out buff);
            if (rec.IfTerminator())
            {
                if (string.IsNullOrEmpty(sig) || buff.StartsWith(sig))
                {
                    ParameterHandling.GetValue(buff, 1, ref val);
                    if (bLogSysInfo)
                        SendInfo(DCMessage.InfoSys, cmd, buff);
                }
                else SendInfo(DCMessage.Warning, cmd);
            }
            else SendInfo(DCMessage.Warning, cmd);
            return rec;
        }


        /// <summary>
        /// Expects a reply of at least five comma fields: prefix, name, RAN, version and serial
        /// number. The prefix is tested before the terminator, and a mismatch leaves hw unchanged
        /// and sends a warning.
        /// </summary>
        public GALDAVIK_Responds QueryNameRanVersSN(string cmd, string sig, HWFW hw)
        {

            string buff = string.Empty;
            GALDAVIK_Responds rec = _Drv.ExecCmd(cmd, out buff);
            string[] fields = buff.Split(',');
            if (fields[0].StartsWith(sig) && rec.IfTerminator())
            {
                ParameterHandling.GetValue(fields[1], ref hw.Name);
                ParameterHandling.GetValue(fields[2], ref hw.RAN);
                System.Version vers;
                ParameterHandling.GetValue(fields[3], out vers);
                hw.Vers = vers;
                ParameterHandling.GetValue(fields[4], ref hw.iSN);
                if (bLogSysInfo)
                    SendInfo(DCMessage.InfoSys, cmd, hw);
            }
            else SendInfo(DCMessage.Warning, cmd);
            return rec;
            
        }

        /// <summary>
        /// Marked obsolete as an error, so any call fails to compile.
        /// </summary>
        [Obsolete("Wird log gebraucht ?", true)]
        void GetMk3SysInfo(int p, bool bLog)
        {
            bool bOld = bLogSysInfo;
            bLogSysInfo = bLog;
            GetMk3SysInfo(p);
            bLogSysInfo = bOld;
        }
        /// <summary> Get device-infomation. </summary>
        /// <param name="p">0, 1 = read Information; 2 = FW-Version; 3 = Options; 4 = calibration info; 5 = correction values</param>
        bool GetMk3SysInfo(int p)
        {
            // Returns true when a read failed. Blocks 0 to 3 and 50 never report failure; only 4,
            // 5, 98 and 99 can.
            bool isFailed = false;

            switch (p)
            {
                case 0:
                case 1:
                    DeviceControl_Dev_Init.GetCTxxSysInfo0(_Drv, Device);
                    if (bLogSysInfo)
                        SendInfo(DCMessage.InfoSys, "SI1", Device.Equip.ToString());
                    break;
                case 2:

                    QueryNameRanVersSN("ggv", "gv", Device.FWMain);
                    QueryNameRanVersSN("ggvb", "gvb", Device.HWMain);
                    QueryNameRanVersSN("ggvr", "gvr", Device.HWREL);

                    QueryCmd_Int("Gnvrtype", "Gnvrtype", ref Device.HWREL.Type);


                    QueryNameRanVersSN("ggve", "gve", Device.ELVARHW);
                    // The serial number string is derived from the numeric one just read.
                    Device.ELVARHW.SN = Device.ELVARHW.iSN.ToString();
                    QueryNameRanVersSN("ggvef", "gvef", Device.ELVARFW);

                    string buff = "";
                    QueryCmd_Str("Gnvtvers", "Gnvtvers", ref buff);
                    System.Version vers;
                    // The trafo version is parsed from the whole Gnvtvers reply at index 1.
                    ParameterHandling.GetValue(buff, 1, out vers);
                    Device.Trafo.Vers = vers;

 

                    break;
                case 3:
                    int opt = 0;
                    QueryCmd_Int("Gnvopt", "Gnvopt", ref opt);

                    Device.Options.ConvertToInteger = opt;

                     // The CRC reply text is stored directly in FWMainCRCC.
                     _Drv.ExecCmd("gXCRC", out Device.FWMainCRCC, 150);


                    break;
                case 4:
                    Device.Parameter.GainKorr.Clear();
                    Device.Parameter.CalibInfo.Clear();
                    isFailed |= !QueryCmd_CalibInfo("gcala", "cala", Device.Parameter.CalibInfo).IfTerminator();
                    break;

                case 5:
                    isFailed |= !QueryCmd_Flt("gcux", "Gcux", ref Device.HWMain.KorrUx).IfTerminator();
                    isFailed |= !QueryCmd_Flt("gcix", "Gcix", ref Device.HWMain.KorrIx).IfTerminator();
                    break;
                case 50:
                    Device.Parameter.GainKorrFreq = new List<sParameter.clGainKorr>();
                    break;
                case 98:
                    isFailed |= SetParameter("gnvrread").IfFail();
                    break;
                case 99:
                    isFailed |= SetParameter("gnvmread").IfFail();
                    break;
            }

            return isFailed;
        }

        /// <summary>
        /// cmdMask is a composite format filled with Val: "GNVOPT,{0}" with 5 gives "GNVOPT,5". The
        /// reply is only logged when bLogSysInfo is set.
        /// </summary>
        GALDAVIK_Responds SetParameter(string cmdMask, params object[] Val)
        {
            string buff = "";
            string cmd = string.Format(cmdMask, Val);
            GALDAVIK_Responds rec = _Drv.ExecCmd(cmd, out buff);
            if (bLogSysInfo)
                SendInfo(DCMessage.InfoSys, cmd, buff);
            return rec;
        }
        /// <summary>
        /// A save counts as successful only on an Ok reply, and the outcome is always reported.
        /// </summary>
        GALDAVIK_Responds SaveNonVol(string Cmd)
        {

            GALDAVIK_Responds rec = _Drv.ExecCmd(Cmd);
            if (rec.IfOk())
                SendInfo(DCMessage.InfoSys, Cmd + ",SUCCESS");
            else
                SendInfo(DCMessage.InfoSys, Cmd + ",FAILED!!");
            return rec;
        }
        void SetActualDate()
        {
            SetActualDate(DateTime.Now);
        }
        /// <summary>
        /// Sends the date as six digits: day, month and two-digit year.
        /// </summary>
        void SetActualDate(DateTime dt)
        {
            _Drv.ExecCmd(string.Format("SF1,{0:ddMMyy}", dt));
        }
        /// <summary>
        /// Sends an already encoded number unchanged.
        /// </summary>
        void SetActualDate(long l)
        {
            _Drv.ExecCmd(string.Format("SF1,{0}", l));
        }

        /// <summary> Set device-infomation. </summary>
        /// <param name="p">see GetMk3SysInfo(int p) => same task reverted</param>
        [Obsolete("Wird log gebraucht ?", true)]
        bool SetMk3SysInfo(int p, bool bLog)
        {
            bool bOld = bLogSysInfo;
            bLogSysInfo = bLog;
            bool ret = SetMk3SysInfo(p);
            bLogSysInfo = bOld;
            return ret;
        }

        /// <summary>
        /// Returns true on failure and reports it once. Block 2 writes identity, versions and
        /// types, and block 5 writes the corrections with six decimals in invariant culture, so a
        /// decimal point is sent whatever the PC's locale. Blocks 98 and 99 save to non-volatile
        /// memory.
        /// </summary>
        bool SetMk3SysInfo(int p)
        {

            bool isFailed = false;

            switch (p)
            {
                case 2:
                    isFailed |= SetParameter("GNVMSN,{0}", Device.Equip.iSN).IfFail();
                    isFailed |= SetParameter("GNVMVERS,{0}", Device.HWMain.strVers).IfFail();
                    isFailed |= SetParameter("GNVMTYPE,{0}",(int)Device.Equip.CT1Type.Code).IfFail();
                    isFailed |= SetParameter("GNVRVERS,{0}", Device.HWREL.strVers).IfFail();
                    isFailed |= SetParameter("GNVRTYPE,{0}", Device.HWREL.Type).IfFail();
                    isFailed |= SetParameter("GNVESN,{0}", Device.ELVARHW.iSN).IfFail();
                    isFailed |= SetParameter("GNVEHWVERS,{0}", Device.ELVARHW.strVers).IfFail();
                    isFailed |= SetParameter("GNVEFWVERS,{0}", Device.ELVARFW.strVers).IfFail();
                    isFailed |= SetParameter("GNVTVERS,{0}", Device.Trafo.Vers).IfFail();
                    break;
                case 3:
                    isFailed |= SetParameter("GNVOPT,{0}", Device.Options.ConvertToInteger).IfFail();
                    break;
                case 5:
                    isFailed |= SetParameter("GCUX,{0}", Device.HWMain.KorrUx.ToString("F6", CultureInfo.InvariantCulture)).IfFail();
                    isFailed |= SetParameter("GCIX,{0}", Device.HWMain.KorrIx.ToString("F6", CultureInfo.InvariantCulture)).IfFail();
                    break;
                case 98:
                    isFailed = SaveNonVol("GNVRSAFE").IfFail();
                    break;
                case 99:
                    isFailed = SaveNonVol("GNVMSAFE").IfFail();
                    break;
            }
            if (isFailed)
                SendInfo(DCMessage.InfoSys, "CT1 SysInfo failed");
            return isFailed;
        }



        /// <summary>
        /// Runs a query and forwards the raw reply, or an error note when no terminated reply came
        /// within 500 ms.
        /// </summary>
        private void QuerySendInfo(string cmd)
        {
            string text;
            GALDAVIK_Responds rec = _Drv.ExecCmd(cmd, out text,500);
            if (rec.IfTerminator())
            {
                SendInfo(DCMessage.InfoSys, cmd, text);
            }
            else
                SendInfo(DCMessage.InfoSys, "Err: " + cmd);
        }

        /// <summary>
        /// On request, sends the version, identity, status and correction replies as info messages.
        /// </summary>
        private void Query()
        {
            if (exeQuery.isGoAndRun())
            {
                QuerySendInfo("ggv");
                QuerySendInfo("ggvb");
                QuerySendInfo("ggvr");
                QuerySendInfo("ggve");
                QuerySendInfo("ggvef");

                QuerySendInfo("ggid");
                QuerySendInfo("gi");
                QuerySendInfo("gif");
                QuerySendInfo("gcux");
                QuerySendInfo("gcix");

                exeQuery.FINISH();
            }
        }

        #endregion
        #region EVENT_HANDLER

        /// <summary>
        /// MainErrCnt is created with 5, and its callback fires the error transition only when it
        /// passes true. Every BoolFlag change reports the flag's TRM message if it has one, adding
        /// the flag name only when that message has no text of its own.
        /// </summary>
        private void InitEvents()
        {
            // Main has fails => go into error mode.
            MainErrCnt = new ErrorCounter(5, b =>
            {
                if (b)
                    ActState.Set(Status.Error, Status.ErrNoCom);
            });
            MainErrCnt.ResetError();
            BoolFlag.OnChangeDefault = new BoolFlag.DelOnChange(bf =>
            {
                if (bf.TRM != null)
                    SendInfo(bf.TRM, (string.IsNullOrEmpty(bf.TRM.Text) ? bf.Name : ""), bf.sText);
            });
        }

        public Queue<CT1Command> NewParameter { get { return _NewParameter; } }
        public MeasureParameter ActualParameter { get { return _ActualParameter; } set { _ActualParameter = value; } }

        ErrorCounter MainErrCnt;
        public event System.EventHandler<NewSettingsEventArgs> EventNewSettings;

        #endregion


        #region LOGGING


        public event EventHandler MeasureEnded;
        public event EventHandler MeasureStarted;
        public event EventHandler<GotResultEventArgs> GotResult;
        public virtual void OnMeasureEnded(EventArgs e)
        {
            EventHandler handler = MeasureEnded;
            if (handler != null)
                handler(this, e);
        }
        public void OnMeasureStarted(EventArgs e)
        {
            EventHandler handler = MeasureStarted;
            if (handler != null)
                handler(this, e);
        }

        public GotResultEventArgs LastResults { get; private set; }
        /// <summary>
        /// Records the result as LastResults and raises GotResult synchronously on the calling
        /// thread. In the loops that thread is the device thread, so slow handlers delay polling
        /// and measurement.
        /// </summary>
        public void OnGotResult(GotResultEventArgs e)
        {

            LastResults = e;
            EventHandler<GotResultEventArgs> handler = GotResult;
            if (handler != null)
                handler(this, e);



        }

        /// <summary>
        /// Starts the 5 s flush timer and opens logging for the modules in CT1_All.
        /// </summary>
        public void StartLogging(string Logfile, string LogDirectory, string LogDirectoryRoot)
        {
            tmr.Change(5000, 5000);

            Logging.StartLogging(CT1_All, Logfile, LogDirectory, LogDirectoryRoot, null);
            Logging.LogTextNL("");
            Logging.LogTextNL("");
            Logging.LogTextNL(string.Format("Start new Logging {0}", DateTime.Now));
        }
        static void FlushLogging(object o)
        {
            Logging.LogBufferFlush();
        }

        /// <summary>
        /// Flushes before stopping so buffered lines are written, then disables the timer.
        /// </summary>
        public void StopLogging()
        {
            Logging.LogBufferFlush();
            Logging.StopLogging();

            tmr.Change(-1, -1);
        }
        #endregion

        #region ConvectionCheck

        /// <summary>
        /// Sends gCC for one winding and parses a CC reply: X and H counts above 0 mean connected,
        /// followed by the X voltage and the H DC voltage. Returns null when the reply is missing
        /// or is not a CC line.
        /// </summary>
        private sConnectionCheck Check(CT1Cmd_Outputs outputs)
        {
            string cmd = string.Format("gCC,{0},{1}", outputs.High, outputs.Low);
            string buff;
            GALDAVIK_Responds rec = _Drv.ExecCmd(cmd, out buff, 1000);
            if (rec.IfTerminator())
            {
                sConnectionCheck cc = new sConnectionCheck();
                cc.Outputs = outputs;
                string[] list1 = buff.Split(',');
                if (list1[0] == "CC")
                {
                    int x = 0;
                    ParameterHandling.GetValue(list1[1], ref x);
                    cc.X_ok = x > 0;
                    ParameterHandling.GetValue(list1[2], ref x);
                    cc.H_ok = x > 0;
                    ParameterHandling.GetValue(list1[3], ref cc.X_volt);
                    ParameterHandling.GetValue(list1[4], ref cc.H_volt_dc);
                    return cc;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns true only when a failed check is answered with Abort, which tells the Working
        /// state to drop the queued measurement; false lets it proceed.
        /// </summary>
        private bool ConnectionCheck(ConnectionCheckData para)
        {

            // Without outputs there is nothing to check, and the measurement proceeds.
            if (para.outputs == null)
            {
                return false;
            }
            _Stop = false;

            System.Collections.Generic.List<CT1.MeasurementWinding.Winding> checkOut = para.outputs.ToList();
            _Drv.SerPort.ReadExisting();
            // Taps already shown connected by a passing check.
            List<int> TermsChecked = new List<int>();
            
            while (checkOut.Count > 0)
            {
                // Prefers a winding that still has an unchecked tap; when every remaining
                // winding's taps are covered, the first one is checked anyway.
                CT1.MeasurementWinding.Winding check0 = checkOut.Where(ee => !TermsChecked.Contains(ee.TapHigh) || !TermsChecked.Contains(ee.TapLow)).DefaultIfEmpty(checkOut[0]).First();
                sConnectionCheck check = Check(new CT1Cmd_Outputs(check0));

                // A winding whose check gave no valid reply is dropped without a message.
                if (check != null)
                {
                    if (check.X_ok)
                    {
                        // After a pass, windings whose taps were both covered before this check
                        // are dropped, then the checked winding is removed and its taps recorded.
                        // For (1,2) and (2,3): (1,2) passes and records 1 and 2, then (2,3) is
                        // picked next because tap 3 is new.
                        checkOut = checkOut.Where(ee => !TermsChecked.Contains(ee.TapHigh) || !TermsChecked.Contains(ee.TapLow)).ToList(); 
                        checkOut.Remove(check0);
                        if (!TermsChecked.Contains(check0.TapHigh)) TermsChecked.Add(check0.TapHigh);
                        if (!TermsChecked.Contains(check0.TapLow)) TermsChecked.Add(check0.TapLow);
                    }
                    else
                    {

                        // A failed X side is reported with the check object, and the answer stored
                        // in it decides. Abort returns true, Ignore returns false and skips the
                        // remaining checks, and Retry starts again with the full list.
                        SendInfo(DCMessage.DataMissingConnection, check);
                        switch (check.Answer)
                        {
                            case eConnectionCheckResult.Abort: return true;
                            case eConnectionCheckResult.Ignore: return false;
                            case eConnectionCheckResult.Retry:
                                checkOut =para.outputs.ToList();
                                TermsChecked.Clear();
                                break;
                        }
                    }

                    // With IncludeTR the H side must pass as well and is handled the same way,
                    // also right after a Retry from the X side.
                    if (para.IncludeTR && !check.H_ok)
                    {
                        SendInfo(DCMessage.DataMissingConnection, check);
                        switch (check.Answer)
                        {
                            case eConnectionCheckResult.Abort: return true;
                            case eConnectionCheckResult.Ignore: return false;
                            case eConnectionCheckResult.Retry:
                                checkOut = para.outputs.ToList();
                                TermsChecked.Clear();
                                break;
                        }
                    }
                }
                else checkOut.Remove(check0);
            }//while

            // Reached when every winding was checked or dropped.
            return false;
        }

        #endregion

    }
}
