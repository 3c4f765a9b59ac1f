/*
 * Drives a set of boards (IU, LDU, PCU, UU channels, FCI and, on some devices, WR14) that share
 * one serial port, and turns their readings into current, percent-of-setpoint and per-channel
 * resistance values. A single instance comes from GetInstance and is set up by Initialize, which
 * opens the port, creates one command object per board, detects the device type and starts a
 * polling thread. That thread repeats one cycle: it waits for fresh IU data, reads every board
 * into _Result, and advances a state machine of DeviceStatus and DeviceSubStatus that charges,
 * measures, changes the setpoint, discharges and handles faults. Callers request states through
 * Status and Range, read copies of _Result and _Measurement, and block on the AuxThread wait
 * methods, which the polling thread signals. Apart from the debug text, which is locked, the
 * shared fields are read and written by both sides without locking.
 */
using System;
using System.Windows.Forms;
using System.Text;
using System.Threading;
using Peldetix.Firmware.WR50;
using Peldetix.Firmware.WR50.BaseCommands;
using Peldetix.Firmware.WR50.Commands;
using Peldetix.Library.CE;
using Peldetix.Library.CE.Forms;
using Peldetix.Library.CE.Misc;

using System.Runtime.CompilerServices;
using Peldetix.Library.CE.SerialPort;


namespace Peldetix.Firmware.WR50
{
    /// <summary>
    /// Steuert alle Geräte und liefert die Messwertdaten
    /// </summary>
    public class DeviceControl : IDisposable
    {
        /// <summary>
        /// Intervall zwischen dem WaitForResult() und dem GetResult(),
        /// die AverageTime von LDU und IU betragen je ca: 70 mSek + Overload
        /// </summary>
        private const int SYNC_TIME = 266;
        
        /// <summary>
        /// used by: GetUUResults()
        /// </summary>
        private const int TIME_LIMIT_QUEUE = 80;
        
        /// <summary>
        /// used by: GetUUResults()
        /// </summary>
        private const int TIME_LIMIT_BREAK = 10;
        
        /// <summary>
        /// Timeout für das Warten auf IU-Messwerte
        /// used by: WaitForNewResults()
        /// </summary>
        private const int WAITFORRESULT_TIMEOUT = 440;
        
        /// <summary>
        /// SynchCycles, nach denen an der IU die Temperatur gelesen wird
        /// used by: GetResults()
        /// </summary>
        private const byte TEMP_REQUEST_CYCLE = 4;      

        /// <summary>
        /// EventCycles, nach denen an der IU eine Meldung generiert wird (jede 4. Meldung an TIS)
        /// used by: HandleStatus()
        /// </summary>
        private const byte RESULT_EVENT_CYCLE = 15;

        /// <summary>
        /// Cycles, nach denen Temperaturen angezeigt werden (jede 12. Meldung an TIS)
        /// used by: HandleStatus()
        /// </summary>
        private const byte TEMPERATURE_EVENT_CYCLE = 12;


        /// <summary>
        /// Anzahl der Temp-Kanäle
        /// </summary>
        private const byte NUM_OF_TEMP_CHANNELS = 3;

        /// <summary>
        /// unique instance of class; singleton pattern
        /// </summary>
        public static DeviceControl _this; 

        #region Private fields
        #region UU-Channels
        /// <summary>
        /// Anzahl der UU-Kanäle, die gemessen wird
        /// </summary>
        private byte _UChannels;
        #endregion UU-Channels

        /// <summary>
        /// Liste mit allen Ergebnissen
        /// </summary>
        public Result _Result;

        /// <summary>
        /// Reciprocal of the configured Korrekturwert, computed once in the constructor. In the
        /// low-range formula of CommandOn, the channel voltage times this value is subtracted from
        /// the absolute test current before dividing.
        /// </summary>
        private float _GinputKorr;

        /// <summary>
        /// Current Measurement
        /// </summary>
        private MeasurementData _Measurement;

        /// <summary>
        /// aktueller Befehl
        /// </summary>
        private BaseCommands.BaseCommand _Command;

        /// <summary>
        /// Rückeintrag Antwort
        /// </summary>
        private string _Response;

        /// <summary>
        /// Rückmeldungs-Code des Boards (OK, Cal, Ovld, ...)
        /// </summary>
        private ResponseCode _ResponseCode;

        /// <summary>
        /// Counts GetResults calls between temperature reads. It is compared with
        /// TEMP_REQUEST_CYCLE before it is incremented. Starting from 0, the temperatures are first
        /// read on the fifth call (value 4); the counter then drops to 0 and is raised to 1, and
        /// later reads follow on every fourth call.
        /// </summary>
        private byte _TempCounter;

        /// <summary>
        /// Incremented once per cycle that actually delivered IU data. CommandOn resets it to 0
        /// when measuring leaves Init, and HandleStatus takes it modulo RESULT_EVENT_CYCLE to pick
        /// the cycles that signal a new result.
        /// </summary>
        private int _MeasurementDataCounter;

        /// <summary>
        /// Aktueller Status von START und Status von SYNC
        /// </summary>
        private StatusControl _Status;

        /// <summary>
        /// Aktueller Status von START und Status von SYNC
        /// </summary>
        private StatusControl _CurrentStatus;

        /// <summary>
        /// Latch for one measurement. It is cleared when charging or a setpoint change begins, and
        /// set in CommandOn's Ready step once all channels are stable or after 40 Ready cycles;
        /// after that, Ready stops checking until the next charge or setpoint change.
        /// </summary>
        private bool _StoreResults;

        /// <summary>
        /// Set by the Range setter. StatusHandler turns it into ChangeIset while charging or on,
        /// CommandOff's Idle step applies the new value to the hardware while off, and requesting
        /// Charge clears it.
        /// </summary>
        private bool _NewRangeValue;

        /// <summary>
        /// Idlemanager (WR14 only)
        /// </summary>
        public IdleManager _IdleManager;

        /// <summary>
        /// Filled from the WR14 board during type detection and stays Unknown on other devices; its
        /// hasBattery flag decides whether an IdleManager is created.
        /// </summary>
        private Commands.WR14.WRType _WR14Type;

        /// <summary>
        /// letztes Ereignis, dass eine Message auslöst
        /// </summary>
        private EventMessage _lastEventMessage;      
        
        /// <summary>
        /// Mutex für Thread-Manipulation
        /// </summary>
        private object mutex = new object(); 

        /// <summary>
        /// letzte Debug-Meldung
        /// </summary>
        private StringBuilder _lastDebugMessage;     
        
        /// <summary>
        /// Exception-Message
        /// </summary>
        private Exception _lastException;
 
        /// <summary>
        /// One counter shared by all UU channels, raised on every failed unlock in GetUUResults.
        /// When a channel in ReInit fails and the counter has reached TIME_LIMIT_BREAK +
        /// TIME_LIMIT_QUEUE (90), the counter is reset and that channel becomes NotAvailable,
        /// unless it is channel 0.
        /// </summary>
        private int _ReInitCounter;

        /// <summary>
        /// Number of consecutive polls in WaitForNewResults in which _Global held no response code.
        /// From the third one on, the PCU function status is marked Unknown and the PCU is unlocked
        /// again on each further failed poll.
        /// </summary>
        private int _FailCounter;

        /// <summary>
        /// count the calls, when the meas should be switch on
        /// </summary>
        private int _CounterOn; 

        /// <summary>
        /// Configuration
        /// </summary>
        private Config _cfg;

        /// <summary>
        /// Serial Port für alle Baugruppen
        /// </summary>
        private SerialPort _portBoards;

        #region Device-class instances
        
        /// <summary>
        /// Global command class instance
        /// </summary>
        private Commands.Global _Global;

        /// <summary>
        /// IU command class instance
        /// </summary>
        public Commands.IU _IU;

        /// <summary>
        /// LDU command class instance
        /// </summary>
        public Commands.LDU _LDU;

        /// <summary>
        /// PCU command class instance
        /// </summary>
        public Commands.PCU _PCU;

        /// <summary>
        /// UU command class instances
        /// </summary>
        public Commands.UU[] _UU;

        /// <summary>
        /// Created for every device type in InitializeBoards, but its state is read only during
        /// type detection or when the configuration marks the device as WR14.
        /// </summary>
        private Commands.WR14 _WR14;

        /// <summary>
        /// FCI command class instance
        /// </summary>
        private Commands.FCI _FCI;

        /// <summary>
        /// One filter per UU channel, indexed like _UU. CommandOn passes raw resistances through it
        /// only in Ready, and restarts it in every earlier step.
        /// </summary>
        private Filter[] _UUFilter;

        #endregion Device-class instances
        #endregion Private fields

        #region Thread
        
        /// <summary>
        /// Theard Instance für den Ausleseprozess
        /// </summary>
        private Thread _t;

        /// <summary>
        /// Event bei neue Ergebnisse accounced 
        /// </summary>
        private AutoResetEvent _sigNewResult;

        /// <summary>
        /// Event von Thread signalisiert, wenn Ausleser fertig ist
        /// </summary>
        private AutoResetEvent _sigNewStatus;

        /// <summary>
        /// Set after every queued debug message. As an AutoResetEvent it releases one waiter per
        /// Set, and several Sets with no waiter count as one, so the waiter has to take everything
        /// at once through LastDebugMessage.
        /// </summary>
        private AutoResetEvent _sigNewDebug;
        #endregion Thread

        /// <summary>
        /// delegator zu Messages
        /// </summary>
        public event NotificationDelegate Notification
        {
            // Synchronized accessors lock on the instance, so subscriptions from different threads
            // are serialized while the combined delegate is rebuilt.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                w += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                w -= value;
            }
        }

        #region Constructor, Destructor

        /// <summary>
        /// Singleton Pattern, [um diverse Objekte anzulegen]
        /// </summary>
        private DeviceControl()
        {
            // The configuration is fetched first because the correction factor below is taken from
            // it.
            _cfg = Config.GetInstance();

            // Starting in Off with sub-status Init makes the first StatusHandler cycle run
            // CommandOff's Init step, which enables the beeper and issues a Pmin discharge.
            _Status.MainStatus = DeviceStatus.Off;
            _Status.SubStatus = DeviceSubStatus.Init;

            _lastEventMessage = EventMessage.None;
            // The capacity is above the 1500-character limit that RaiseDebugEvent checks before
            // appending.
            _lastDebugMessage = new StringBuilder(2000);

            // Float division: a zero Korrekturwert yields infinity here rather than an exception.
            _GinputKorr = 1.0f / _cfg.Korrekturwert;

            // All three events start unsignalled, so a consumer's first wait blocks until the
            // polling thread signals.
            _sigNewResult = new AutoResetEvent(false);
            _sigNewStatus = new AutoResetEvent(false);
            _sigNewDebug = new AutoResetEvent(false);
            // Default limit passed to SetSupplyUmax when a WR50_12-type device starts charging or
            // changes its setpoint.
            Umax = 50;
        }

        /// <summary>
        /// Singleton Pattern
        /// </summary>
        public static DeviceControl GetInstance()
        {
            // The instance is created on first use. Close sets the reference back to null, so a
            // later call builds a new instance that must be initialised again.
            if (_this == null)
            {
                _this = new DeviceControl();
            }
            return _this;
        }

        /// <summary>
        /// Close
        /// </summary>
        public void Close()
        {
            // Requires Initialize to have run, because the port and the thread are created there.
            // The wait handles and the IdleManager are released only by Dispose.
            _portBoards.Close();
            _t.Abort();
            _this = null;
        }

        /// <summary>
        /// Only managed handles are released; with disposing false nothing is done.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                _sigNewDebug.Close();
                _sigNewResult.Close();
                _sigNewStatus.Close();
                // The IdleManager exists only on WR14 devices with a battery, hence the null
                // check.
                if (_IdleManager != null)
                    _IdleManager.Dispose();
            }
        }
        
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion Constructor, Destructor

        #region Methods
        
        /// <summary>
        /// The setter ignores 0 and unchanged values. A new value is stored, clamped and possibly
        /// replaced by LimitRange, flagged for StatusHandler, and turned into the percent scale.
        /// Example: a range of 2.0 A gives fSkalIRat = 50, so a measured 1.5 A reads as 75 percent.
        /// </summary>
        public float Range
        {
            set
            {                
                // The raw request is compared with the stored value, which is already clamped.
                // Repeating a request that was clamped or refused therefore runs the whole path
                // again.
                if (_Range != value && value != 0)
                {
                    _Range = value;
                    LimitRange(ref _Range);
                    _NewRangeValue = true;
                    // Uses the value LimitRange left, which after a refused change is the present
                    // PCU setpoint.
                    _Result.PCU.fSkalIRat = 100.0f / _Range;
                }
            }
            get
            {
                return _Range;
            }
        }
        private float _Range;        
        
        public float TempCorr
        {
            get { return _fTempKorr; }
            set { _fTempKorr = value; }
        }
        /// <summary>
        /// Stays 1 until a caller sets it, so by default the temperature-corrected resistance
        /// equals the length-corrected one.
        /// </summary>
        private float _fTempKorr = 1.0f;

        public float LengthCorr
        {
            get { return _fLengthKorr; }
            set { _fLengthKorr = value; }
        }
        /// <summary>
        /// Stays 1 until a caller sets it; CommandOn multiplies every resistance by it to form
        /// dWidKorrLC and dWidKorrLCTC.
        /// </summary>
        private float _fLengthKorr = 1.0f;

        #region Controller
        /// <summary>
        /// get/set DRV Status
        /// </summary>
        public DeviceStatus Status
        {
            get { return _Status.MainStatus; }
            set
            {
                // Setting the status that is already in force does nothing, so the current
                // sub-step is not restarted.
                if (value != _Status.MainStatus)
                {
                    //09/08/10 added to prevent error when changing stati while failure status
                    if (HasPCUError())
                    {
                        // While the PCU reports ProtectCircuit, Emergency or Hot, every requested
                        // change becomes Problem. From Problem a request still counts as a change:
                        // asking for Off, for example, restarts Problem at Init and reruns its
                        // shutdown step.
                        value = DeviceStatus.Problem;
                    }
                    else
                    {
                        switch (value)
                        {
                            case DeviceStatus.Off:
                                // Switching off from Charge or On goes through Discharge; from any
                                // other state Off is set directly.
                                if (_Status.MainStatus == DeviceStatus.Charge || _Status.MainStatus == DeviceStatus.On)
                                    value = DeviceStatus.Discharge;
                                break;
                            case DeviceStatus.On:
                                // Switching on from Off starts with Charge; from other states On
                                // is set directly.
                                if (_Status.MainStatus == DeviceStatus.Off)
                                    value = DeviceStatus.Charge;
                                break;
                            case DeviceStatus.Charge:
                                // Drops a pending range change, so StatusHandler does not divert
                                // the new charge cycle into ChangeIset.
                                _NewRangeValue = false;
                                break;
                            case DeviceStatus.Demag:
                                // Non-WR14 devices always count as powered. On a WR14 the power
                                // states ePwrOnAux and ePwrOnPSAux count as unpowered.
                                bool isPowered = (!_cfg.bWR14
                                                  || (WR14PowerState != Commands.WR14.ePowerStates.ePwrOnAux
                                                      && WR14PowerState != Commands.WR14.ePowerStates.ePwrOnPSAux));

                                // Demag is accepted only from Off on a powered device. Otherwise
                                // the request is ignored, and neither status nor sub-status
                                // changes.
                                if (_Status.MainStatus != DeviceStatus.Off || !isPowered)
                                    return;
                                break;
                            case DeviceStatus.ChangeIset:
                                // A setpoint change is refused from Idle, Off, Discharge and
                                // Problem, leaving everything as it is. From Charge, On or Demag
                                // it goes ahead.
                                if (_Status.MainStatus == DeviceStatus.Idle ||
                                    _Status.MainStatus == DeviceStatus.Off ||
                                    _Status.MainStatus == DeviceStatus.Discharge ||
                                    _Status.MainStatus == DeviceStatus.Problem)
                                    return;
                                break;
                            default:
                                break;
                        }
                    }
                    // Every accepted change starts the new state at sub-status Init.
                    _Status.MainStatus = value;
                    _Status.SubStatus = DeviceSubStatus.Init;
                }
            }
        }

        public DeviceSubStatus SubStatus
        {
            get { return _Status.SubStatus; }
            // Writes directly, without any of the checks in the Status setter.
            set { _Status.SubStatus = value; }
        }

        /// <summary>
        /// Gibt an, ob ob der SaveState aktiv ist
        /// </summary>
        public bool IsSafe
        {
            // Reflects the last PCU reading taken by the polling thread.
            get { return (_Result.PCU.Status.SaveStatus == Commands.PCU.SaveStatus.Safe); }
        }

        public bool IsSafeChange
        {
            get { return IsSafe && Status != DeviceStatus.Charge; }
        }

        /// <summary>
        /// Status 'Safe'
        /// </summary>
        public static bool IsSafeUserActions
        {
            get
            {

                // Static and read through _this, so GetInstance must have been called first. Among
                // the defined values it is true only in Idle, Off and Problem.
                return (_this.Status != DeviceStatus.ChangeIset &&
                        _this.Status != DeviceStatus.Charge &&
                        _this.Status != DeviceStatus.Demag &&
                        _this.Status != DeviceStatus.Discharge &&
                        _this.Status != DeviceStatus.On);
            }
        }

        #endregion Controller

        public string SerialNumber
        {
            get { return _Result.IU.SerialNumber; }
        }

        public byte UUChannels
        {
            // Length of the UU result array, so the value is valid only after InitializeBoards.
            get { return (byte) _Result.UU.Length; }
        }

        /// <summary>
        /// Information über zuletzt gelesenes Messergebnis
        /// </summary>
        public MeasurementData LastMeasurementData
        {
            // Returns a copy with its own channel array, so a caller's changes never reach the
            // data the polling thread updates. Before InitializeBoards the channel array is null
            // and the copy throws.
            get { return _Measurement.Clone(); }
        }

        /// <summary>
        /// Gibt die Ursache der letzten Notification an.
        /// </summary>
        public EventMessage LastEventMessage
        {
            // Updated only when a Notification handler is subscribed.
            get { return _lastEventMessage; }
        }

        /// <summary>
        /// Debug-Message
        /// </summary>
        public String LastDebugMessage
        {
            get
            {
                string dbl;
                // Uses the same lock as RaiseDebugEvent, so no message can be appended between
                // copying the text and emptying the buffer. Each read returns a given message only
                // once.
                lock (mutex)
                {
                    dbl = _lastDebugMessage.ToString();
                    _lastDebugMessage.Length = 0;
                }
                return dbl;
            }
        }

        /// <summary>
        /// Ursache für Event "Exception"
        /// </summary>
        public Exception LastException
        {
            get { return _lastException; }
        }

        /// <param name="UChannels">anzahl der U-Kanäle</param>
        public void Initialize(byte UChannels)
        {
            // The order matters: the boards are given the port object, and starting the thread
            // reads versions from the boards. Port and board failures are reported through
            // Notification rather than thrown, so the later steps still run.
            InitializeSerialPort();
            InitializeBoards(UChannels);
            InitializeMeasurementThread();
        }

        #region Public GetData
        /// <summary>
        /// The Result sub-structures are structs, so these getters return snapshots taken at the
        /// moment of the call.
        /// </summary>
        public Result.LDUData GetLDUData()
        {
            return _Result.LDU;
        }

        public Result.PCUData GetPCUData()
        {
            return _Result.PCU;
        }

        public Result.IUData GetIUData()
        {
            return _Result.IU;
        }

        public Result.FCIData GetFCIData()
        {
            return _Result.FCI;
        }

        /// <summary>
        /// Ermittlung von Spannung und Status eines UU-Channel
        /// </summary>
        public Result.UUData GetUUData(byte byChannel)
        {
            // byChannel must be below UUChannels, otherwise the array access throws; the element
            // is returned as a copy.
            return _Result.UU[byChannel];
        }

        /// <summary>
        /// Ermittlung des Status eines UU-Channel
        /// </summary>
        public ChannelState GetChannelStatus(byte byChannel)
        {
            return _Result.UU[byChannel].ChannelStatus;
        }

        public void SetChannelInUse(byte byChannel, bool InUse)
        {
            // Writes into the array element itself, so the flag persists. CommandOn and
            // CheckResultsStable use it to decide which channels must settle.
            _Result.UU[byChannel].ChannelInUse = InUse;
        }
        #endregion

        #region Event Handling 
        /// <summary>
        /// Eine Debug-Message wird über das Event 'Notification' gemeldet.
        /// </summary>
        private void RaiseDebugEvent(string Message)
        {
            lock (mutex)
            {
                // Messages are appended only while the buffer holds fewer than 1500 characters.
                // Later ones are dropped until LastDebugMessage empties the buffer, but the event
                // is still set.
                if (_lastDebugMessage.Length < 1500)
                {
                    // The separator goes between messages, never before the first one.
                    if (_lastDebugMessage.Length!= 0)
                        _lastDebugMessage.Append("\r\n");     
                    _lastDebugMessage.Append(Message);
                }
            }
            _sigNewDebug.Set();
        }

        /// <summary>
        /// Eine Exception wird über das Event 'Notification' gemeldet.
        /// </summary>
        private void RaiseExceptionEvent(Exception ex)
        {
            // Stored before the notification, so a handler can read it through LastException.
            _lastException = ex;
            RaiseNotificationEvent(EventMessage.Exception);
        }

        /// <summary>
        /// Eine Komunikationsfehler wird als Exception gemeldet.
        /// </summary>
        private void RaiseCommandExceptionEvent()
        {
            // Describes the command last reported by Executing and the reply last captured by
            // Executet, including the expected and the received terminator.
            string Message = string.Format("Befehl: {0} ({1})\r\n"
                + "Erwarteter Terminator: {2}\r\n"
                + "Erhaltener Terminator: {3}\r\n"
                + "Erhaltene Antwort: {4}", _Command.Caption, _Command.Command, _Command.ResponseCode, _ResponseCode, _Response);

            RaiseExceptionEvent(new InvalidOperationException(Message));
        }

        /// <summary>
        /// Notification durch Event melden.
        /// </summary>
        private void RaiseNotificationEvent(EventMessage eventMessage)
        {
            // Without a subscriber the event is lost, and LastEventMessage keeps its old value.
            // The handler runs synchronously on the raising thread: the polling thread, or the
            // caller's thread during Initialize.
            if (w != null)
            {
                _lastEventMessage = eventMessage;
                w();
            }
        }
        #endregion Event Handling

        #region Hardware Initialization
        /// <summary>
        /// Incialisiert COMM
        /// </summary>
        private void InitializeSerialPort()
        {
            try
            {
                _portBoards = new SerialPort(new SerialPortOptimizedProvider());
                _portBoards.ComPort = _cfg.ComPortWR50;

                // Fixed link settings: 19200 baud, 8 data bits, even parity, one stop bit.
                _portBoards.BaudRate = 19200;
                _portBoards.Parity = SerialParity.Even;	
                _portBoards.DataBits = 8;
                _portBoards.StopBits = SerialStopBits.One;

                // open serial port
                if (!_portBoards.Open())
                {
                    // A failure to open the port is reported rather than thrown, and Initialize
                    // carries on with the unopened port.
                    RaiseExceptionEvent(new InvalidOperationException(
                        string.Format(MainRes.DevControl_COMOpenError, _portBoards.ComPort)));
                }
            }
            catch (Exception ex)
            {
                RaiseExceptionEvent(ex);
            }
        }

        private void InitializeBoards(byte UChannels)
        {
            try
            {
                // Every board object shares the one port and the same three handlers. _Command and
                // _Response therefore always describe the latest command on the bus, whichever
                // board sent it.
                _Global = new Commands.Global(_portBoards);
                _Global.Executing += Executing;
                _Global.Executet += Executet;
                _Global.CommandError += CommandError;

                _WR14 = new Commands.WR14(_portBoards);
                _WR14.Executing += Executing;
                _WR14.Executet += Executet;
                _WR14.CommandError += CommandError;

                _IU = new Commands.IU(_portBoards);
                _IU.Executing += Executing;
                _IU.Executet += Executet;
                _IU.CommandError += CommandError;

                _LDU = new Commands.LDU(_portBoards);
                _LDU.Executing += Executing;
                _LDU.Executet += Executet;
                _LDU.CommandError += CommandError;

                _PCU = new Commands.PCU(_portBoards);
                _PCU.Executing += Executing;
                _PCU.Executet += Executet;
                _PCU.CommandError += CommandError;


                _FCI = new Commands.FCI(_portBoards);
                _FCI.Executing += Executing;
                _FCI.Executet += Executet;
                _FCI.CommandError += CommandError;

                _UChannels = UChannels;

                // The command objects, filters, result entries and measurement channels are all
                // sized by UChannels and indexed alike.
                _UU = new Commands.UU[_UChannels];

                _UUFilter = new Peldetix.Firmware.WR50.Filter[_UChannels];
                _Result.UU = new Result.UUData[_UChannels];
                _Measurement.Ch = new ChannelData[_UChannels];
                for (byte i = 0; i < _UChannels; i++)
                {
                    // The loop index is cast to the board's channel enum, so result entry i
                    // belongs to bus channel i.
                    _UU[i] = new Commands.UU(_portBoards, (Commands.UU.Channel)i);

                    _UU[i].Executing += Executing;
                    _UU[i].Executet += Executet;
                    _UU[i].CommandError += CommandError;
                    _Result.UU[i] = new Result.UUData();

                    _UUFilter[i] = new Filter();
                }

                // If the PCU cannot be unlocked, the UU channels are neither unlocked nor set to
                // Init and keep the default NotAvailable. Charge later moves such channels to
                // ReInit.
                if (!_PCU.UnlockAll())
                {
                    RaiseCommandExceptionEvent();
                    return;
                }

                for (byte i = 0; i < _UChannels; i++)
                {
                    // The unlock result is not checked here. Setting Init makes GetUUResults try
                    // the unlock again in the first read cycle.
                    _UU[i].UnlockAll();
                    _Result.UU[i].ChannelStatus = ChannelState.Init;
                }
            }
            catch (Exception ex)
            {
                RaiseExceptionEvent(ex);
            }
        }
        #endregion Hardware Initialization
        #region Commnad Callbacks 
        /// <summary>
        /// Kommando Event-Handler
        /// </summary>
        private void Executing(BaseCommands.BaseCommand cmd, params object[] Parameter)
        {
            // Kept for the error text built in RaiseCommandExceptionEvent.
            _Command = cmd;
        }

        /// <summary>
        /// Kommando Event-Handler
        /// </summary>
        private void Executet(BaseCommands.BaseCommand cmd, Object[] Parameter, string Response, ResponseCode ResponseCode, bool Simulation)
        {
            _Response = Response;
            _ResponseCode = ResponseCode;

            // Overload and Calibration replace the reply text with a short label for the trace and
            // error messages.
            if (ResponseCode == ResponseCode.Overload)
                _Response = "Ovld";
            if (ResponseCode == ResponseCode.Calibration)
                _Response = "Cal";

            if (_cfg.DebugHostTrace)
            {
                string CommandString;
                try
                {
                    // Command strings may hold format placeholders. If the parameters do not fit,
                    // the FormatException is swallowed and the raw command text is logged.
                    CommandString = string.Format(cmd.Command, Parameter);
                }
                catch
                {
                    CommandString = cmd.Command;
                }
                string Message = string.Format("{0} [{1}]\t{2}", cmd.Caption, CommandString, _Response);
                RaiseDebugEvent(Message);
            }
        }

        /// <summary>
        /// Kommando Event-Handler
        /// </summary>
        private void CommandError(BaseCommands.BaseCommand cmd, string Response, ResponseCode ResponseCode)
        {
            // Failed UU unlocks and UU result reads are left to the channel-state handling in
            // GetUUResults; every other failure is reported as an exception event.
            if (cmd != BaseCommands.UU.UnlockAll && cmd != BaseCommands.UU.GetResultHold)
            {
                RaiseCommandExceptionEvent();
            }
        }
        #endregion Commnad Callbacks
        #region Compatibility and Service 

        /// <summary>
        /// Work around um alte neue Board-Versionen mit den selben Prozess bearbeiten zu können
        /// </summary>
        private void GetWRxxType()
        {
            // Makes up to five attempts, each rereading every board version, and stops as soon as
            // a type is recognised. If all five fail, the configured type is kept.
            int retry = 0;
            Config.WRTypes WrTyp = Config.WRTypes.WR_ukn;
            _WR14Type = Commands.WR14.WRType.Unknown;

            do
            {
                retry++;
                GetAllVersions();

                // The checks apply in the order WR14, WR100, WR50_12, WR50_2. Example: PCU 2.05
                // with LDU 2.0 fails the WR100 test (2.05 < 2.07) and matches WR50_12; PCU 1.15
                // with LDU 1.0 matches only WR50_2.
                bool pcu_1203 = (_Result.PCU.Version.dblVersion > 2
                                && _Result.LDU.Version.dblVersion >= 2);
                bool pcu_115 = (_Result.PCU.Version.dblVersion > 1
                                && _Result.LDU.Version.dblVersion >= 1);

                bool pcu_243 = (_Result.PCU.Version.dblVersion >= 2.07
                                && _Result.LDU.Version.dblVersion >= 3);
                // A WR14 is recognised from the IU PCB string alone, whatever the PCU and LDU
                // versions are.
                bool wr14 = !string.IsNullOrEmpty(_Result.IU.VersionPCB)
                            && _Result.IU.VersionPCB.StartsWith("WR14");

                if (wr14)
                {
                    WrTyp = Config.WRTypes.WR14;
                    _WR14Type = _WR14.getWR14Type();
                }
                else if (pcu_243)
                {
                    WrTyp = Config.WRTypes.WR100;
                }
                else if (pcu_1203)
                {
                    WrTyp = Config.WRTypes.WR50_12;
                }
                else if (pcu_115)
                {
                    WrTyp = Config.WRTypes.WR50_2;
                }

            } while (WrTyp == Config.WRTypes.WR_ukn && retry < 5);
            //0=unbestimmt (Serieler Fehler), 1=WR50 V1.0...1.1.4, 2=V1.2 ... 2.XX, 100=WR100
            _cfg.Type = (WrTyp == Config.WRTypes.WR_ukn) ? _cfg.Type : WrTyp;
        }

        private void DoH8Update(string strA20File)
        {
            // After a successful update the versions are read again, so _Result reflects the new
            // firmware.
            if (H8Updater.DoH8Update(_portBoards, strA20File))
            {
                GetAllVersions();
            }
        }
        #endregion Compatibility and Service 

        #region "Private Methods"
        private void InitializeMeasurementThread()
        {
            _CurrentStatus.MainStatus = DeviceStatus.Idle;
            _CurrentStatus.SubStatus = DeviceSubStatus.Idle;

            // The configuration is loaded before detection, which may then overwrite its Type.
            _cfg.LoadConfig();
            GetWRxxType();

            if (_cfg.Type == Config.WRTypes.WR14)
            {
                //03107/27 sometimes Get1xxWarning at the beginning of App
                _IU.Reset();
                // The port buffers are cleared after the IU reset, before the version-dependent
                // update.
                _portBoards.ClearBuffers();

                //A20-Update
                float TmpVersion = (float)_Result.IU.Version.dblVersion;
                DoH8Update(H8Updater.GetNewestA20(TmpVersion));
                Thread.Sleep(500);

                //WR14 - Instance
                Thread.Sleep(50);
                // The WR14 type is read again after the possible update.
                _WR14Type = _WR14.getWR14Type();
                _cfg.AutoPrintAllow = false;

                // Only battery-powered WR14 devices get an IdleManager; on all others _IdleManager
                // stays null.
                if (_WR14Type.hasBattery)
                {
                    _IdleManager = new IdleManager();
                }
                _cfg.LoadConfigRanges();

            }
            else if (_cfg.Type == Config.WRTypes.WR_ukn)
            {
                // When no type was recognised, an update from a temporary A20 image is tried and
                // detection runs again.
                DoH8Update(H8Updater.GetA20Tmp());
                GetWRxxType();
            }
            else
            {
                // Recognised non-WR14 types delete the A20 images.
                H8Updater.DeleteA20Files();
            }


            #region Auto-Update TIF on Channels
            try
            {
                // Keeps the Name value under HKLM\Ident equal to "Peldetix_" plus the channel type
                // name. When it differs, the value is rewritten and WinCE.Suspend is called. Any
                // exception in this block is swallowed.
                int hk = Registry.OpenKey(Registry.RootKey.HKEY_LOCAL_MACHINE, "\\Ident");
                string strHardware = string.Format("Peldetix_{0}", _cfg.TypeNameChannels);
                string strName = Registry.QueryValueString(hk, "Name");
                if (strHardware != strName)
                {
                    Registry.SetValue(hk, "Name", strHardware);
                    WinCE.Suspend();        //event TIF-Thread
                }
                Registry.CloseKey(ref hk);
            }
            catch { }
            #endregion

            #region Plausis
            switch (_cfg.Type)
            {

                case Config.WRTypes.WR50_12:
                case Config.WRTypes.WR100:
                    // On WR50_12 and WR100, warns when UU channel 0 reports a version above 0 and
                    // below 1.2; a version of 0 gives no warning.
                    if (_Result.UU[0].Version.dblVersion > 0 && _Result.UU[0].Version.dblVersion < 1.2)
                        MessageBox.Show("UU Version < 1.20");
                    break;
                default:
                    break;
            }

            // A PCU version of 0 raises a caution box. Like the other boxes here, it blocks
            // Initialize until it is dismissed.
            if (_Result.PCU.Version.dblVersion == 0)
            {
                MessageBox2.Show(MainRes2.Status_Caution, MainRes2.DeviceControl_NoPCU, MessageBoxButtons.OK);
            }

            bool missing = false;
            try
            {
                // The serial number must parse and lie in 200000..799999, every UU channel needs
                // at least one non-zero gain correction, and the IU needs at least one non-zero
                // shunt correction. Example: serial 150000 sets missing. A serial that does not
                // parse throws before any check runs, so no warning is shown.
                int Snummer = Convert.ToInt32(_Result.IU.SerialNumber);
                missing |= Snummer < 200000 || Snummer > 799999;
                foreach (Result.UUData ud in _Result.UU)
                    missing |= ud.GainA.Correction == 0.0f
                            && ud.GainB.Correction == 0.0f
                            && ud.GainC.Correction == 0.0f;
                missing |= _Result.IU.ShuntA.Correction == 0.0f
                        && _Result.IU.ShuntB.Correction == 0.0f
                        && _Result.IU.ShuntC.Correction == 0.0f
                        && _Result.IU.ShuntD.Correction == 0.0f;
            }
            catch { }

            if (missing)
            {
                MessageBox2.Show(MainRes2.Status_Caution, MainRes2.DeviceControl_NoCalib, MessageBoxButtons.OK);
            }
            #endregion

            // The polling thread is started last, after detection and the checks, at AboveNormal
            // priority. Its loop has no exit; Close aborts it.
            _t = new Thread(new ThreadStart(ThreadProc));
            _t.Priority = ThreadPriority.AboveNormal;
            _t.Name = "ThreadProc";
            _t.Start();
        }


        /// <summary>
        /// Each cycle waits up to WAITFORRESULT_TIMEOUT for IU data, reads all boards if data came,
        /// always runs the state machine, signals status, then sleeps so that processing plus sleep
        /// take about 250 ms. Example: 90 ms of processing gives a 160 ms sleep; 300 ms gives none.
        /// The waiting time does not count toward the 250 ms.
        /// </summary>
        private void ThreadProc()
        {
            int tick;
            int WaitTime;
            int ProcessTime = 0;            
            Zeitmessung zm = new Zeitmessung();
            tick = Environment.TickCount;
            
            while (true)
            {
                // The port buffers are cleared at the start of every cycle, before polling for new
                // data.
                _portBoards.ClearBuffers();
                WaitTime = WaitForNewResults();
                zm.Capture(2);
                ProcessTime = Environment.TickCount;             
                zm.Start = Environment.TickCount;            

                // int.MinValue marks a timeout. The results are then not refreshed, but the state
                // machine still runs on the previous values.
                if (WaitTime != int.MinValue)
                {
                    RefreshResults();
                }
                HandleStatus();
                zm.Capture(0);
                // Set once per cycle, after the state machine has run.
                _sigNewStatus.Set();

                int DeviceAccess = Environment.TickCount - ProcessTime;
                WaitTime = 250 - DeviceAccess;

                if (WaitTime > 0)
                {
                    Thread.Sleep(WaitTime);
                }

                
                zm.Capture(1);
            }
        }


        /// <summary>
        /// Wartet auf das Ergebnis des IU-Boards
        /// </summary>
        /// <returns>Wartezeit in msec</returns>
        private int WaitForNewResults()
        {
            // Polls every 5 ms. The elapsed time is taken before each poll, so a successful result
            // returns the time before the last poll. Data that turns up on a poll started after
            // 440 ms is still reported as a timeout.
            int StartTime = Environment.TickCount;
            int ActTime = 0;
            int MeasTime = 0;
            bool NewData;  
            int count_timeout = 0; 
            // Tracing flag at entry. On exit, tracing stays on if it was on at entry; otherwise
            // its current value is kept.
            bool TempTrace = _cfg.DebugHostTrace;

            do
            {
                ActTime = Environment.TickCount;
                MeasTime = ActTime - StartTime;

                NewData = _IU.NewDataReady();
                if (!NewData)
                {
                    System.Threading.Thread.Sleep(5);
                    count_timeout++;
                }

                // Each poll also checks _Global's response code: None counts as a failure and is
                // reported, and any other code resets the count.
                if (_Global.ResponseCode == ResponseCode.None)
                {
                    _FailCounter++;
                    RaiseCommandExceptionEvent();
                }
                else
                {
                    _FailCounter = 0;
                }
                // From the third consecutive failure on, the PCU status is set to Unknown and the
                // PCU is unlocked again on every further failed poll.
                if (_FailCounter > 2)
                {
                    _Result.PCU.Status.FunctionStatus = Commands.PCU.FunctionStatus.Unknown;
                    _PCU.UnlockAll();
                }
            }
            while (!NewData && MeasTime < WAITFORRESULT_TIMEOUT);

            _cfg.DebugHostTrace = _cfg.DebugHostTrace || TempTrace;

            if (MeasTime < WAITFORRESULT_TIMEOUT)
            {
                return MeasTime;
            }

            return int.MinValue;
        }

        /// <summary>
        /// Messwerte verarbeiten
        /// </summary>
        private void RefreshResults()
        {
            // The counter therefore counts only cycles that delivered data.
            GetResults();
            _MeasurementDataCounter++;
        }

        private void HandleStatus()
        {
            StatusHandler();
  
            // Signals a new result when the counter modulo 15 is 0, 4, 8 or 12. Example: 15 gives
            // 0 and 27 gives 12, so both signal; 16 gives 1 and does not. The counter does not
            // move on timed-out cycles, so a value such as 4 can signal on several cycles in a
            // row.
            switch (_MeasurementDataCounter % RESULT_EVENT_CYCLE)
            {
                case 0:
                                       goto case 4;
                case TEMPERATURE_EVENT_CYCLE:
                case 4:
                case 8:
                                       _sigNewResult.Set();
                                       break;
                default:
                                       break;
            }
        }
        #endregion

        #region Public Methods

        public void PCUSwitchOff()
        {
            _PCU.SwitchOff();
        }

        /// <summary>
        /// True if driver is in the problem status
        /// </summary>
        public bool HasProblem()
        {
            // The same three fault states that HasPCUError treats as errors. The value comes from
            // the last PCU reading or from the LDU Protect override in GetResults.
            return (_Result.PCU.Status.FunctionStatus == Commands.PCU.FunctionStatus.Emergency
                || _Result.PCU.Status.FunctionStatus == Commands.PCU.FunctionStatus.ProtectCircuit
                || _Result.PCU.Status.FunctionStatus == Commands.PCU.FunctionStatus.Hot);
        }

        public Result getResults()
        {
            // Result is a struct, so this returns a copy, but its UU array is shared with the
            // polling thread.
            return _Result;
        }

        public int WR14BatCurrentVoltage_mV
        {
            get
            {
                return _Result.WR14.UBat;
            }
        }

        public int WR14BatCurrentPercent
        {
            get
            {
                int res;
                // Integer percentage of 1800 mV above 14200 mV, clamped to 0..100. Examples: 15100
                // mV gives 900 / 18 = 50; 14000 mV gives 0; 16500 mV gives 127, clamped to 100.
                res = (WR14BatCurrentVoltage_mV - 14200) / 18;
                return Math.Max(Math.Min(res, 100), 0);
            }
        }

        public bool WR14ChargerOn
        {
            get
            {
                return _Result.WR14.ChargerOn;
            }
        }

        public Commands.WR14.ePowerStates WR14PowerState
        {
            get { return _Result.WR14.PowerState; }
        }

        public Commands.WR14.WRType WR14Type
        {
            get { return _WR14Type; }
        }

        public bool WR14KeyOn
        {
            get
            {
                // Read-once handshake with GetWR14Results. The getter returns true only for a key
                // press not yet read, and marks it read. The polling thread stores a new key state
                // only after such a read, and sets KeyOnRead back to false while the key is on.
                // KeyOnRead starts false, so the thread stores nothing until this getter has been
                // read once.
                bool res = _Result.WR14.KeyOn && !_Result.WR14.KeyOnRead;
                _Result.WR14.KeyOnRead = true;
                return res;
            }
        }

        public bool WR14InContact
        {
            get
            {
                return _Result.WR14.InKontakt;
            }
        }

        public void WR14PowerOff()
        {
            _WR14.ShutdownSetRelaisOpen();
        }

        public void WR14SetRelA(bool On)
        {
            // On a WR14, GetPCUResults drives the same output from the save state, so the next
            // change of save status overrides the value set here.
            _WR14.SetTCOut(On);
        }

        public void WR14SetRelB(bool On)
        {
            _WR14.SetRelaisB(On);
        }

        public int GetCurrentPercent()
        {
            // Truncates toward zero. Example: with a 2 A setpoint (fSkalIRat 50) and 1.57 A
            // measured, 78.5 becomes 78.
            return (int) (_Result.IU.Itest * _Result.PCU.fSkalIRat);
        }

        public bool LimitRange(ref float Range)
        {
            // The configuration clamps the value first; a permitted request keeps this clamped
            // value.
            Range = _cfg.LimitUserCurrent(Range);
            
            // In Off or Problem, or unless the configuration marks a WR50_12-type device, every
            // clamped value is accepted.
            if (Status == DeviceStatus.Off || Status == DeviceStatus.Problem || !_cfg.bWR50_12)
            {
                return true;
            }

            bool IChangeRequestInvPole = Range < 0;
            float IChagneRequestAbs = Math.Abs(Range);
            float NowRange;

            switch (_cfg.Type)
            {
                case Config.WRTypes.WR14:
                    // Threshold between the low and the high current range: 0.205 A on a WR14,
                    // 1.05 A otherwise.
                    NowRange = 0.205f;  //37/11/05  0.2f; - Bugfix Cal-Mess mit 0.2A
                    break;
                default:
                    NowRange = 1.05f;  //37/11/05  1.0f; - Bugfix Cal-Mess mit 0.2A
                    break;
            }

            // A request with the opposite polarity to the LDU's present direction, or one that
            // crosses the threshold either way, is refused: Range is replaced by the present
            // setpoint and false is returned. Example: setpoint 0.5 A, request 2 A on a non-WR14,
            // refused with Range = 0.5. A request of exactly 1.05 A is high range seen from below
            // and low range seen from above, so it is refused both ways.
            if (_LDU.I_Invers != IChangeRequestInvPole)
            {
                Range = _Result.PCU.Isoll;
                return false;
            }
            else if ((Math.Abs(_Result.PCU.Isoll)) < NowRange)
            {
                if (IChagneRequestAbs >= NowRange)
                {
                    Range = _Result.PCU.Isoll;
                    return false;
                }
            }
            else
            {
                if (IChagneRequestAbs <= NowRange)
                {
                    Range = _Result.PCU.Isoll;
                    return false;
                }
            }

            return true;
        }

        public Commands.PCU.FunctionStatus GetStatus()
        {
            return _Result.PCU.Status.FunctionStatus;
        }

        #region Thread Wait
        public void AuxThreadDebugWaitOne()
        {
            // Each of these blocks until the polling thread signals. An AutoResetEvent wakes one
            // waiter per signal, so with two waiters on the same method only one of them returns.
            _sigNewDebug.WaitOne();
        }

        public void AuxThreadResultWaitOne()
        {
            _sigNewResult.WaitOne();
        }

        public void AuxThreadStatusWaitOne()
        {
            _sigNewStatus.WaitOne();
        }
        #endregion Thread Wait

        #endregion Public Methods



        /// <summary>
        /// Runs once per polling cycle. A pending range change may first turn Charge or On into
        /// ChangeIset; then the handler for the current status advances its sub-step.
        /// </summary>
        private void StatusHandler()
        {
            #region Debug-Info
            // Logs the state every cycle while host tracing is on.
            if (_cfg.DebugHostTrace)
            {
                string Message = string.Format(
                    "*** {0} : {1} ***\n\r ", Status.ToString(), SubStatus.ToString());
                RaiseDebugEvent(Message);
            }
            #endregion

            // A range change during charging is turned into ChangeIset only once the charge
            // sequence is past Wait1 (or while On). Earlier changes are dropped, because Charge
            // reads Range itself in Wait1.
            if (_NewRangeValue && (Status == DeviceStatus.Charge || Status == DeviceStatus.On))
            {
                // DeviceSubStatus order matters here: Wait2, Wait3 and Ready are the values above Wait1.
                if (Status == DeviceStatus.On || SubStatus > DeviceSubStatus.Wait1)
                {
                    // Goes through the Status setter, so a PCU fault turns this into Problem
                    // instead.
                    Status = DeviceStatus.ChangeIset;
                }
                _NewRangeValue = false;
            }

            switch (Status)
            {
                case DeviceStatus.Off:
                    #region Nachdem Entladen / Vor dem Laden
                    CommandOff();
                    #endregion
                    break;
                case DeviceStatus.Charge:
                    #region Trafo laden
                    CommandCharge();
                    #endregion
                    break;
                case DeviceStatus.On:
                    #region Normalmessung
                    CommandOn();
                    #endregion
                    break;
                case DeviceStatus.Discharge:
                    #region Trafo entladen
                    CommandDischarge();
                    #endregion
                    break;
                case DeviceStatus.Problem:
                    #region Warten auf quittieren Fehler
                    CommandProblem();
                    #endregion
                    break;
                case DeviceStatus.Demag:
                    // The handler is called on every cycle for as long as the status stays Demag.
                    // With no handler, Demag falls back to Off at once.
                    if (OnCommandDemag != null)
                        OnCommandDemag();
                    else
                        Status = DeviceStatus.Off;
                    break;
                case DeviceStatus.ChangeIset:
                    CommandIChange();
                    break;
                case DeviceStatus.Idle:
                    break;
                default:
                    break;
            }
        }
        public delegate void delCommandDemag();
        /// <summary>
        /// Invoked on the polling thread.
        /// </summary>
        public delCommandDemag OnCommandDemag = null;

        #region Status commands
        /// <summary>
        /// Runs every cycle while off; the PCU is switched off again whenever it reports On or
        /// Ramp.
        /// </summary>
        private void CommandOff()
        {
            if (_Result.PCU.Status.FunctionStatus == Commands.PCU.FunctionStatus.On
                || _Result.PCU.Status.FunctionStatus == Commands.PCU.FunctionStatus.Ramp)
            {
                _PCU.SwitchOff();
            }

            switch (_Status.SubStatus)
            {
                case (DeviceSubStatus.Init):
                    _LDU.BeeperEnable(true);
                    _Measurement.bStoreResults = false;
                    _Measurement.bShowResults = false;
                    // Init runs once and goes straight to Idle. Wait1 and Wait2 are reached only
                    // when SubStatus is set from outside.
                    _Status.SubStatus = DeviceSubStatus.Idle;

                    _LDU.Discharge(Commands.LDU.DischargeMode.Pmin);
                    break;
                case (DeviceSubStatus.Wait1):
                    _Status.SubStatus = DeviceSubStatus.Wait2;
                    break;
                case (DeviceSubStatus.Wait2):
                    _Status.SubStatus = DeviceSubStatus.Idle;
                    break;
                case (DeviceSubStatus.Idle):
                    if (_NewRangeValue)
                    {
                        // Relay code 0 for a positive range, 1 for a negative one.
                        _LDU.SetRelais((Commands.LDU.eRelaisCodes)( Range >= 0? 0 : 1), true);
                        Thread.Sleep(220);      //Wegen Delay-off an der LDU
                        // The new setpoint is sent to the PCU while off, and the flag is cleared
                        // so it is sent only once.
                        _PCU.SetSupplyIset(Range);
                        _NewRangeValue = false;
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Init prepares the LDU relay and falls through to Wait1, which programs and starts the
        /// supply. Wait2 waits at least two cycles and until the PCU leaves Ramp. Wait3 resets the
        /// charge check and fixes gain C. Ready repeats until the transformer is charged, then
        /// measuring starts in On.
        /// </summary>
        private void CommandCharge()
        {
            switch (_Status.SubStatus)
            {
                case (DeviceSubStatus.Init):
                    // Here the measurements start.

                    if (_cfg.Type == Config.WRTypes.WR50_12 || _cfg.Type == Config.WRTypes.WR100)
                    {
                        // For WR50_12 and WR100 outside the low range, the LDU's RC auto-discharge
                        // is pulsed 0, 8, 0, with 50 ms between the steps.
                        if (!_cfg.IsLowRange(Range))     //03_07_01
                        {
                            _LDU.DischargeAuto(Commands.LDU.DischargeAutoMode.RC, 0);

                            Thread.Sleep(50);

                            _LDU.DischargeAuto(Commands.LDU.DischargeAutoMode.RC, 8);

                            Thread.Sleep(50);
                            _LDU.DischargeAuto(Commands.LDU.DischargeAutoMode.RC, 0);
                            Thread.Sleep(50);
                        }
                    }

                    // The 200 ms pause is taken only when SetRelais reports true.
                    if (_LDU.SetRelais((Commands.LDU.eRelaisCodes)(Range >= 0 ? 0 : 1), false))
                    {
                        Thread.Sleep(200);
                    }

                    // Start Trafo charging
                    _Status.SubStatus = DeviceSubStatus.Wait1;
                    // Continues into Wait1 in the same cycle, so charging starts without waiting
                    // for another polling cycle.
                    goto case (DeviceSubStatus.Wait1);

                case (DeviceSubStatus.Wait1):
                    // Cycle 0
                    _StoreResults = false;

                    // The first sampling time and the current sampling time both start here.
                    _Measurement.SamplingTimeFirst_Ticks = Environment.TickCount;
                    _Measurement.SamplingTime_Ticks = _Measurement.SamplingTimeFirst_Ticks;

                    _IU.SetMode(Commands.IU.Mode.Normal);

                    for (byte i = 0; i < _UChannels; i++)
                    {
                        // Channels marked NotAvailable get another chance. Each is set to ReInit
                        // and GetUUResults runs at once, processing every channel, not just this
                        // one.
                        if (_Result.UU[i].ChannelStatus == ChannelState.NotAvailable)
                        {
                            _Result.UU[i].ChannelStatus = ChannelState.ReInit;
                            GetUUResults();
                        }
                        // all channels
                        if (_Result.UU[i].ChannelStatus == ChannelState.Ok)
                        {
                            _UU[i].SetMode(Commands.UU.Mode.Normal);
                        }
                    }
                    // Gain B is fixed only on channels that answer a result read; gain C, fixed
                    // later, is set on all channels.
                    FixGainStatus(Commands.UU.GainType.B);

                    _LDU.DischargeAuto(Commands.LDU.DischargeAutoMode.Integrator);
                    _Global.SyncAll();

                    // Mittels _PCU.SetSupplyIseT(0.01) & _PCU.SwitchOn2 ist es möglich Umax auf 48 V zu beschränken.
                    _Result.PCU.Isoll = Range;
                    // Percent scale from the new setpoint. Example: 5 A gives 20, so 5 A measured
                    // reads as 100.
                    _Result.PCU.fSkalIRat = 100.0f / _Result.PCU.Isoll;
                    if (_cfg.bWR50_12)
                    {
                        // The compensation mode is chosen from the setpoint (see
                        // GetLDUCompensation). Then the limit Umax, the setpoint and a di/dt of
                        // 100 are sent before SwitchOn5.
                        _LDU.Kompensation(GetLDUCompensation(_Result.PCU.Isoll));
                        _PCU.SetSupplyUmax(Umax);
                        _PCU.SetSupplyIset(_Result.PCU.Isoll);
                        _PCU.SetSupplydidt(100.0f);
                        _PCU.SwitchOn5();
                    }
                    else
                    {
                        _PCU.SetSupplyUmax(Commands.PCU.SupplyUmaxValue.Max55);
                        // A setpoint of exactly 0.01 uses SwitchOn2 without sending setpoint or
                        // di/dt; any other value sends both and then uses SwitchOn1.
                        if (_Result.PCU.Isoll != 0.01f)
                        {
                            _PCU.SetSupplyIset(_Result.PCU.Isoll);
                            _PCU.SetSupplydidt(10);  //37/9/28  Changed from 1.0 tp 10.0
                            _PCU.SwitchOn1();
                        }
                        else
                            _PCU.SwitchOn2();
                    }
                    _Status.SubStatus = DeviceSubStatus.Wait2;
                    // Counts the Wait2 cycles.
                    _CounterOn = 0;
                    break;

                case (DeviceSubStatus.Wait2):
                    _CounterOn++;

                    // The first Wait2 cycle raises the counter to 1, so at least two cycles pass
                    // before Wait3, and more while the PCU still ramps.
                    if (_CounterOn >= 2 && _Result.PCU.Status.FunctionStatus != Commands.PCU.FunctionStatus.Ramp)
                    {
                        _Status.SubStatus = DeviceSubStatus.Wait3;
                    }
                    break;
                case (DeviceSubStatus.Wait3):
                    // Resets the charge history and takes the first sample; its result is ignored.
                    CheckTrafoCharged(true);
                    FixGainStatus(Commands.UU.GainType.C);
                    _Status.SubStatus = DeviceSubStatus.Ready;
                    break;
                case (DeviceSubStatus.Ready):
                    // Clears the measurement so stale resistances are not shown, then sets On and
                    // Init directly rather than through the Status setter.
                    if (CheckTrafoCharged(false))
                    {
                        _Measurement.Clear(_UChannels);
                        _Status.MainStatus = DeviceStatus.On;
                        _Status.SubStatus = DeviceSubStatus.Init;
                    }
                    break;
                default:
                    break;
            }
        }

        /// <param name="Range"> Range in Amps</param>
        public Commands.LDU.eKompensation GetLDUCompensation(float Range)
        {
            // The sign is ignored, and below 1.05 A the mode is KompB. Above that, power units
            // "1.01" and "1.04" get KompA; otherwise LDU firmware up to 2.05 gets KompB, and newer
            // firmware follows the PDU_KompB setting. Example: -3 A, power unit "1.02", LDU 2.10,
            // PDU_KompB false gives KompA.
            Range = Math.Abs(Range);

            if (Range < 1.05)
            {
                return Commands.LDU.eKompensation.KompB;
            }
            else
            {
                if (_Result.IU.VersionPowerUnit == "1.01" || _Result.IU.VersionPowerUnit == "1.04")
                {
                    return Commands.LDU.eKompensation.KompA;
                }
                else
                {
                    if (_Result.LDU.Version.dblVersion <= 2.05)
                        return Commands.LDU.eKompensation.KompB;
                    else
                    {
                        if (_cfg.PDU_KompB)
                            return Commands.LDU.eKompensation.KompB;
                        else
                            return Commands.LDU.eKompensation.KompA;
                    }
                }
            }
        }

        /// <summary>
        /// Init reprograms the supply and Wait1 lets one cycle pass. Wait2 waits until the PCU
        /// stops ramping, then resets the charge check and fixes gain C. Ready moves to On once
        /// CheckTrafoCharged agrees.
        /// </summary>
        private void CommandIChange()
        {
            switch (_Status.SubStatus)
            {
                case (DeviceSubStatus.Init):
                    _StoreResults = false;
                    _IU.SetMode(Commands.IU.Mode.Normal);
                    _LDU.DischargeAuto(Commands.LDU.DischargeAutoMode.Integrator);
                    FixGainStatus(Commands.UU.GainType.B);
                    _Global.SyncAll();
                    if (_cfg.bWR50_12)
                    {
                        // On WR50_12-type devices the setpoint follows Range exactly, and the
                        // voltage limit and a di/dt of 100 are sent again.
                        _Result.PCU.Isoll = Range;
                        _PCU.SetSupplyUmax(Umax);
                        _PCU.SetSupplyIset(_Result.PCU.Isoll);
                        _PCU.SetSupplydidt(100.0f);
                    }
                    else
                    {
                        if (_Result.PCU.Isoll != 0.01f)
                        {
                            // On older types the new setpoint is at least 0.5 A in magnitude and
                            // keeps the sign of Range, except when the present setpoint is 0.01 A,
                            // which is left unchanged.
                            _Result.PCU.Isoll = Range < 0 ? Math.Min(-0.5f, Range) : Math.Max(0.5f, Range);
                            // Examples: Range 0.2 gives 0.5, Range -0.3 gives -0.5, Range 2 gives
                            // 2.
                            _PCU.SetSupplyIset(_Result.PCU.Isoll);
                            _PCU.SetSupplydidt(10);     //37/9/28  Changed from 1.0 to 10
                        }

                        // The Max55 limit is sent on older types whether or not the setpoint
                        // changed.
                        _PCU.SetSupplyUmax(Commands.PCU.SupplyUmaxValue.Max55);
                    }

                    // Recomputed from the setpoint actually in force, which on older types can
                    // differ from Range.
                    _Result.PCU.fSkalIRat = 100.0f / _Result.PCU.Isoll;
                    _Status.SubStatus = DeviceSubStatus.Wait1;
                    break;

                case (DeviceSubStatus.Wait1):
                    _Status.SubStatus = DeviceSubStatus.Wait2;
                    break;

                case (DeviceSubStatus.Wait2):
                    if (_Result.PCU.Status.FunctionStatus == Commands.PCU.FunctionStatus.Ramp)
                    {
                        break;
                    }
                    _Status.SubStatus = DeviceSubStatus.Ready;
                    CheckTrafoCharged(true);
                    FixGainStatus(Commands.UU.GainType.C);
                    break;

                case (DeviceSubStatus.Ready):
                    if (CheckTrafoCharged(false))
                    {
                        _Measurement.Clear(_UChannels);
                        _Status.MainStatus = DeviceStatus.On;
                        _Status.SubStatus = DeviceSubStatus.Init;
                    }
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Each cycle derives the current, the percent of setpoint and a resistance for every
        /// healthy channel, then advances. Init waits for stable readings and switches the boards
        /// to averaged modes; Wait1 starts showing results; Wait2 and Wait3 pass one cycle each;
        /// Ready sets the store flag once the channels settle.
        /// </summary>
        private void CommandOn()
        {
            float tIRatLast, t;
            byte SyncStatus = 0;

            #region DataRecording
            // The previous percent value, kept for the stability test in Init.
            tIRatLast = _Measurement.dIRat;     //03pretest

            _Measurement.dStrom = _Result.IU.Itest;
            _Measurement.dIRat = _Measurement.dStrom * _Result.PCU.fSkalIRat;

            // When the PCU switches off on its own, measuring ends: the status goes straight to
            // Discharge without passing through the Status setter.
            if (_Result.PCU.Status.FunctionStatus == Commands.PCU.FunctionStatus.Off)
            {
                _Status.MainStatus = DeviceStatus.Discharge;
                _Status.SubStatus = DeviceSubStatus.Init;
                return;
            }

            _Measurement.SamplingTime_Ticks = Environment.TickCount;

            for (byte i = 0; i < _UChannels; i++)
            {
                if (_Result.UU[i].ChannelStatus == ChannelState.Ok)
                {
                    _Measurement.Ch[i].dSpannung = _Result.UU[i].Utest;
                    _Measurement.Ch[i].bValid = true;

                    // The previous resistance is kept for the stability tests.
                    _Measurement.Ch[i].dWidUnkorrigiert_1 = _Measurement.Ch[i].dWidUnkorrigiert;

                    if (_Measurement.dStrom != 0.0f)
                    {
                        // In the low range the current is reduced by the channel voltage times
                        // _GinputKorr, and the sign follows the LDU direction. Example: 0.1 V, 0.2
                        // A and _GinputKorr 0.01 give 0.1 / (0.2 - 0.001) ≈ 0.5025. In the high
                        // range it is plain U / I, whose sign comes from the already
                        // sign-corrected current.
                        if (Math.Abs(Range) <= 1.05f)
                        {
                            t = (_Measurement.Ch[i].dSpannung / ((Math.Abs(_Measurement.dStrom) - Math.Abs(_Measurement.Ch[i].dSpannung) * _GinputKorr))
                                * (_LDU.I_Invers ? -1 : 1));
                        }
                        else
                        {
                            t = _Measurement.Ch[i].dSpannung / _Measurement.dStrom;
                        }

                        if (t == 0.0)
                        {
                            t = 1e-012f;
                        }

                        // The value is filtered only in Ready. In the earlier steps it is stored
                        // raw and the filter restarted, so filtering begins fresh when Ready is
                        // reached.
                        if (_Status.SubStatus == DeviceSubStatus.Ready)
                        {
                            _Measurement.Ch[i].dWidUnkorrigiert = _UUFilter[i].GetFilteredValue(t);
                        }
                        else
                        {
                            _Measurement.Ch[i].dWidUnkorrigiert = t;
                            _UUFilter[i].Init();

                            if (_cfg.MeasurementMode == "I")
                            {
                                _UUFilter[i].MinFiltKoeff = 0.25f;
                            }
                            else
                            {
                                _UUFilter[i].MinFiltKoeff = 0.25f;
                            }
                        }
                        // A NaN from the formula or the filter is replaced by 1e-9.
                        if (float.IsNaN(_Measurement.Ch[i].dWidUnkorrigiert))
                        {
                            _Measurement.Ch[i].dWidUnkorrigiert = 1e-009f;
                        }
                        _Measurement.Ch[i].dWidKorrLC = _Measurement.Ch[i].dWidUnkorrigiert * _fLengthKorr;
                        _Measurement.Ch[i].dWidKorrLCTC = _Measurement.Ch[i].dWidUnkorrigiert * _fLengthKorr * _fTempKorr;
                    }
                    else
                    {
                        // With zero current no resistance can be formed, so all three values are
                        // set to float.MaxValue.
                        _Measurement.Ch[i].dWidUnkorrigiert = float.MaxValue;
                        _Measurement.Ch[i].dWidKorrLCTC = float.MaxValue;
                        _Measurement.Ch[i].dWidKorrLC = float.MaxValue;
                    }
                
                }
                else
                {
                    // Channels that are not Ok keep their previous values.
                    continue;
                }
            }
            #endregion

            // Recalib and ReSync are one-shot requests from callers and are acted on only during
            // On; Recalib addresses UU channel 0 only.
            if (Recalib)
            {
                _UU[0].ReCalib();
                Recalib = false;
            }
            if (ReSync)
            {
                _Global.SyncAll();
                ReSync = false;
            }

            switch (_Status.SubStatus)
            {
                case (DeviceSubStatus.Init):
                    SyncStatus = 0;
                    // One point when the percent value moved by less than 0.1 since the last
                    // cycle, and one more from CheckResultsStable; both are needed. Example: 99.95
                    // followed by 99.98 differs by 0.03 and scores 1.
                    if (Math.Abs(tIRatLast - _Measurement.dIRat) < 0.1) //03pretest
                        SyncStatus = 1;

                    SyncStatus += CheckResultsStable();
                    if (SyncStatus >= 2)
                    {
                        _Global.SyncAll();
                        _IU.SetMode(Commands.IU.Mode.AveragedA);
                        for (byte i = 0; i < _UChannels; i++)
                        {
                            _UU[i].SetMode(Commands.UU.Mode.AveragedB);
                            // Gain C is fixed here only on WR50_12-type devices.
                            if (_cfg.bWR50_12)
                            {
                                _UU[i].FixGain(Commands.UU.GainType.C);
                            }
                            _UUFilter[i].Init();
                            if (_cfg.MeasurementMode == "I")
                            {
                                _UUFilter[i].MinFiltKoeff = 0.25f;
                            }
                            else
                            {
                                _UUFilter[i].MinFiltKoeff = 0.25f;
                            }
                        }
                        // Restarting the counter aligns HandleStatus's result signals with the
                        // start of averaged measuring.
                        _MeasurementDataCounter = 0;

                        _Status.SubStatus = DeviceSubStatus.Wait1;
                        System.Threading.Thread.Sleep(200); // This tick is for a complete measurement -> all Average = Enabled
                    }
                    // Reached on every Init cycle, including the one that moves on, so Ready
                    // starts counting _CounterOn from 0.
                    _Measurement.bShowResults = false;
                    _Measurement.bStoreResults = false;
                    _CounterOn = 0;
                    break;

                case (DeviceSubStatus.Wait1):
                    _Measurement.bShowResults = true;
                    _Measurement.bStoreResults = false;
                    _Status.SubStatus = DeviceSubStatus.Wait2;
                    break;

                case (DeviceSubStatus.Wait2):
                    _Status.SubStatus = DeviceSubStatus.Wait3;
                    break;

                case (DeviceSubStatus.Wait3):
                    _Status.SubStatus = DeviceSubStatus.Ready;
                    break;

                case (DeviceSubStatus.Ready):
                    _CounterOn++;

                    // Once results are stored, or while the PCU is not On, Ready does nothing
                    // more.
                    if (_StoreResults || _Result.PCU.Status.FunctionStatus != Commands.PCU.FunctionStatus.On)
                    {
                        break;
                    }

                    // SyncStatus is 0 here, because the Init branch did not run this cycle. A
                    // channel in use counts when its resistance changed by less than 0.1 % or by
                    // less than 2.5e-5 / |Range|; channels not in use always count. Example:
                    // 0.5004 followed by 0.5000 changes by 0.0004, which is below 0.0005, so it
                    // counts.
                    for (byte i = 0; i < _UChannels; i++)
                    {
                        if (_Result.UU[i].ChannelInUse)
                        {
                            float tW = Math.Abs(_Measurement.Ch[i].dWidUnkorrigiert_1 - _Measurement.Ch[i].dWidUnkorrigiert);
                            if (tW < (Math.Abs(_Measurement.Ch[i].dWidUnkorrigiert) * 0.001)
                                || tW < (2.5e-005 / Math.Abs(Range)))
                            {
                                SyncStatus++;
                            }
                        }
                        else
                        {
                            SyncStatus++;
                        }
                    }

                    // The result is stored when all channels have settled, or anyway once
                    // _CounterOn passes 40, which is the 41st Ready cycle.
                    if ((SyncStatus == _UChannels) || _CounterOn > 40)
                    {
                        _StoreResults = true;
                        _Measurement.bStoreResults = true;
                    }

                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Runs every cycle while discharging: results are hidden, and the PCU is switched off if
        /// it still reports On or Ramp. Init zeroes values and returns the boards to normal mode,
        /// Wait1 takes a last reading, and Wait2 waits for the PCU safe state before a Pmin
        /// discharge and Off.
        /// </summary>
        private void CommandDischarge()
        {
            _Measurement.bShowResults = false;
            _Measurement.bStoreResults = false;
            if (_Result.PCU.Status.FunctionStatus == Commands.PCU.FunctionStatus.On
                || _Result.PCU.Status.FunctionStatus == Commands.PCU.FunctionStatus.Ramp)
            {
                _PCU.SwitchOff();
            }

            switch (_Status.SubStatus)
            {
                case (DeviceSubStatus.Init):
                    // These zeros last only until the next GetResults overwrites them.
                    _Result.PCU.Uout = 0.0f;

                    for (byte i = 0; i < _UChannels; i++)
                    {
                        if (_Result.UU[i].ChannelStatus == ChannelState.Ok)
                        {
                            _Result.UU[i].Utest = 0.0f;
                            _UU[i].SetMode(Commands.UU.Mode.Normal);
                        }
                    }

                    _IU.SetMode(Commands.IU.Mode.Normal);
                    _LDU.DischargeAuto(Commands.LDU.DischargeAutoMode.Integrator);
                    _Status.SubStatus = DeviceSubStatus.Wait1;
                    break;

                case (DeviceSubStatus.Wait1):
                    _Measurement.dStrom = _Result.IU.Itest;
                    for (byte i = 0; i < _UChannels; i++)
                    {
                        if (_Result.UU[i].ChannelStatus == ChannelState.Ok)
                        {
                            _Measurement.Ch[i].dSpannung = _Result.UU[i].Utest;
                        }
                    }

                    // Percent value from the last current reading and the present scale.
                    _Measurement.dIRat = _Measurement.dStrom * _Result.PCU.fSkalIRat;
                    _Status.SubStatus = DeviceSubStatus.Wait2;
                    break;

                case (DeviceSubStatus.Wait2):
                    if (_Result.PCU.Status.SaveStatus == Commands.PCU.SaveStatus.Safe)
                    {
                        _LDU.Discharge(Commands.LDU.DischargeMode.Pmin);
                        // Set directly, so the Off handler's Init step runs in the next cycle.
                        _Status.MainStatus = DeviceStatus.Off;
                        _Status.SubStatus = DeviceSubStatus.Init;
                    }
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Init zeroes the output values and resistances, switches to integrator discharge, turns
        /// the PCU off and enables the beeper. Idle then keeps switching the PCU off every cycle
        /// until a new status is set.
        /// </summary>
        private void CommandProblem()
        {
            switch (_Status.SubStatus)
            {
                case (DeviceSubStatus.Idle):
                    PCUSwitchOff();
                    break;

                case (DeviceSubStatus.Init):
                    _Result.PCU.Uout = 0.0f;
                    for (byte i = 0; i < _UChannels; i++)
                    {
                        if (_Result.UU[i].ChannelStatus == ChannelState.Ok)
                        {
                            _Result.UU[i].Utest = 0.0f;
                            _Measurement.Ch[i].dWidUnkorrigiert = 0.0f;
                            _Measurement.Ch[i].dWidKorrLCTC = 0.0f;
                            _Measurement.Ch[i].dWidKorrLC = 0.0f;
                        }
                    }
                    _LDU.DischargeAuto(Commands.LDU.DischargeAutoMode.Integrator);
                    _PCU.SwitchOff();
                    _LDU.BeeperEnable(true);
                    _Status.SubStatus = DeviceSubStatus.Idle;
                    break;
                default:
                    break;
            }
        }
        #endregion Status commands

        #region Get Results

        private void GetResults()
        {
            // The hold comes first so that all boards report the same held sample. A failed hold
            // is reported, but reading goes on.
            HoldResults();

            GetIUResults();
            GetUUResults();
            GetPCUResults();
            GetLDUResults();
            GetWR14Results();

            // An LDU protect state overrides the PCU function status just read, so HasPCUError and
            // HasProblem see ProtectCircuit.
            if (_Result.LDU.Status == Commands.LDU.Status.Protect)
            {
                _Result.PCU.Status.FunctionStatus = Commands.PCU.FunctionStatus.ProtectCircuit;
            }

            if (_TempCounter == TEMP_REQUEST_CYCLE)
            {
                GetIUTemps();
                _TempCounter = 0;
            }

            // With host tracing on, the IU info query runs every cycle.
            if (_cfg.DebugHostTrace)
                _IU.GetInfo();
            _TempCounter++;
        }

        private void HoldResults()
        {
            try
            {
                if (!_Global.HoldResult())
                {
                    RaiseCommandExceptionEvent();
                }
            }
            catch (System.Exception exc)
            {
                RaiseExceptionEvent(exc);
            }
        }

        private void GetWR14Results()
        {
            // Runs only on WR14 devices. Any exception is swallowed, and the previous WR14 values
            // stay.
            if (!_cfg.bWR14)
                return;
            try
            {
                Commands.WR14.WR14State tmpstate;
                tmpstate = _WR14.getState();
                _Result.WR14.ChargerOn = tmpstate.ChargerOn;
                _Result.WR14.InKontakt = tmpstate.InKontakt;
                _Result.WR14.Jumper1 = tmpstate.Jumper1;
                _Result.WR14.Jumper2 = tmpstate.Jumper2;

                // The key state is taken over only after the app has read the previous one through
                // WR14KeyOn.
                if (_Result.WR14.KeyOnRead)
                {
                    _Result.WR14.KeyOnRead = !tmpstate.KeyOn;
                    _Result.WR14.KeyOn = tmpstate.KeyOn;
                }

                _Result.WR14.PowerState = tmpstate.PowerState;
                _Result.WR14.UBat = tmpstate.UBat;
            }
            catch
            {
            }
        }

        private void GetIUResults()
        {
            try
            {
                float Itest = _IU.GetResultHold();
                // float.MinValue marks a failed read, and the previous current is kept. The sign
                // is flipped when the LDU runs inverted, so Itest carries the direction.
                if (Itest != float.MinValue)
                {
                    _Result.IU.Itest = _LDU.I_Invers ? -1.0f * Itest : Itest;
                }
            }
            catch (System.Exception exc)
            {
                RaiseExceptionEvent(exc);
            }
        }

        private void GetIUTemps()
        {
            try
            {
                Commands.IU.Temperature temp = _IU.GetTemperature();
                // The temperatures are copied to both the IU results and the measurement only when
                // the reply is valid.
                if (temp.Valid)
                {
                    _Result.IU.TempSensor1 = temp.Temperature1;
                    _Result.IU.TempSensor2 = temp.Temperature2;
                    _Result.IU.TempSensor3 = temp.Temperature3;

                    _Measurement.fTemp1 = _Result.IU.TempSensor1;
                    _Measurement.fTemp2 = _Result.IU.TempSensor2;
                    _Measurement.fTemp3 = _Result.IU.TempSensor3;
                }
                else
                {
                    RaiseCommandExceptionEvent();
                }
            }
            catch (System.Exception exc)
            {
                RaiseExceptionEvent(exc);
            }
        }

        /// <summary>
        /// A channel in Init or ReInit first tries an unlock; then an Ok or Failed channel reads
        /// its held voltage. A good read marks it Ok and clears its error count. A failed read
        /// other than a Calibration reply marks it Failed and counts, and the fifth consecutive
        /// failure puts it back into ReInit.
        /// </summary>
        private void GetUUResults()
        {
            try
            {
                for (byte i = 0; i < _UChannels; i++)
                {
                    // Stays true unless a read fails with a code other than Calibration, so a
                    // Calibration reply leaves the channel state untouched.
                    bool cmdFailed = true;

                    if (_Result.UU[i].ChannelStatus == ChannelState.Init
                        || _Result.UU[i].ChannelStatus == ChannelState.ReInit)
                    {
                        _Result.UU[i].CommErrorCounter = 0;

                        if (_UU[i].UnlockAll())
                        {
                            _Result.UU[i].ChannelStatus = ChannelState.Ok;
                            _UU[i].ReConfigMode();
                        }
                        else
                        {
                            _ReInitCounter++;
                            // A channel in Init becomes Failed at once. A channel in ReInit
                            // becomes Failed while the shared counter is below 90. At 90 the
                            // counter resets and channels 1 and up become NotAvailable, while
                            // channel 0 stays in ReInit and keeps retrying.
                            if (_Result.UU[i].ChannelStatus == ChannelState.Init || _ReInitCounter < TIME_LIMIT_BREAK)
                            {
                                _Result.UU[i].ChannelStatus = ChannelState.Failed;
                            }
                            else if (_ReInitCounter < (TIME_LIMIT_BREAK + TIME_LIMIT_QUEUE))
                            {
                                //Setzt den gestörten Kanal zeitweise auf ausser Betreich, damit die anderen Kanäle wieder bearbeitet werden
                                _Result.UU[i].ChannelStatus = ChannelState.Failed;
                            }
                            else
                            {
                                _ReInitCounter = 0;
                                if (i >= 1)
                                {
                                    _Result.UU[i].ChannelStatus = ChannelState.NotAvailable;
                                }
                            }
                        }
                    }

                    if (_Result.UU[i].ChannelStatus == ChannelState.Ok
                        || _Result.UU[i].ChannelStatus == ChannelState.Failed)
                    {
                        // A channel that has just failed its unlock is still read in the same
                        // pass.
                        float t = _UU[i].GetResultHold();

                        if (t != float.MinValue)
                        {
                            _Result.UU[i].Utest = t;
                            _Result.UU[i].ChannelStatus = ChannelState.Ok;
                            _Result.UU[i].CommErrorCounter = 0;
                        }
                        else if (_UU[i].ResponseCode != ResponseCode.Calibration)
                        {
                            cmdFailed = false;
                        }
                    }

                    if (!cmdFailed)
                    {
                        _Result.UU[i].ChannelStatus = ChannelState.Failed;
                        _Result.UU[i].CommErrorCounter++;
                        // Exactly five consecutive failures trigger ReInit, whose unlock attempt
                        // resets the count.
                        if (_Result.UU[i].CommErrorCounter == 5)
                        {
                            _Result.UU[i].ChannelStatus = ChannelState.ReInit;
                        }
                    }
                }
            }
            catch (System.Exception exc)
            {
                RaiseExceptionEvent(exc);
            }
        }

        private void GetPCUResults()
        {
            try
            {
                Commands.PCU.Result2 res = _PCU.GetResult2();
                if (res.Valid)
                {
                    _Result.PCU.Status = res.Status;
                    _Result.PCU.Uout = res.Uout;
                    _Result.PCU.Udut = res.Udut;
                    _Result.PCU.IWR50fast = res.Iout;
                    _Result.PCU.TempCooler = res.Temperature;
                    _Result.PCU.StatusDelOff = res.StausPre;
                    // On a WR14 the TC output is set to the opposite of IsSafe whenever the save
                    // status changes. oldSaveStatus starts at Unknown, so the first valid reading
                    // that is not Unknown always sets it.
                    if (_cfg.bWR14)
                        if (_Result.PCU.Status.SaveStatus != oldSaveStatus)
                        {
                            _WR14.SetTCOut(!IsSafe);
                            oldSaveStatus = _Result.PCU.Status.SaveStatus;
                        }
                }
                else
                {
                    // An invalid reply is reported, and the previous status values are kept.
                    RaiseCommandExceptionEvent();
                }
                return;//success
            }
            catch (System.Exception exc)
            {
                RaiseExceptionEvent(exc);
            }
            // Reached only after an exception, which sets both status fields to Unknown.
            _Result.PCU.Status.FunctionStatus = Commands.PCU.FunctionStatus.Unknown;
            _Result.PCU.Status.SaveStatus = Commands.PCU.SaveStatus.Unknown;
        }
        /// <summary>
        /// The last save status applied to the WR14 output.
        /// </summary>
        private Commands.PCU.SaveStatus oldSaveStatus = Commands.PCU.SaveStatus.Unknown;

        private void GetLDUResults()
        {
            try
            {
                Commands.LDU.Result res = _LDU.GetResult();
                // Only a valid reply updates the LDU values; otherwise they keep their previous
                // values.
                if (res.Valid)
                {
                    _Result.LDU.fUd = res.Uldu;
                    _Result.LDU.fIx = res.Ildu;
                    _Result.LDU.sTempKK = res.TempKK;
                    _Result.LDU.Status = res.Status;
                }
                else
                {
                    RaiseCommandExceptionEvent();
                }
            }
            catch (System.Exception exc)
            {
                RaiseExceptionEvent(exc);
            }
        }

        /// <summary>
        /// Reads every version, identification and calibration value in one pass and switches the
        /// PCU off along the way. Any exception stops the remaining reads, is reported, and makes
        /// the method return false.
        /// </summary>
        private bool GetAllVersions()
        {
            try
            {
                _Result.LDU.Version = _LDU.GetVersionInfo();
                _Result.PCU.Version = _PCU.GetVersionInfo();
                _PCU.SwitchOff();

                _Result.IU.Version = _IU.GetVersionInfo();
                _Result.IU.VersionBoard = _IU.GetVersionBoard();
                _Result.IU.VersionPowerUnit = _IU.GetVersionPowerUnit();
                _Result.IU.VersionPCB = _IU.GetVersionPCB();

                _Result.IU.SerialNumber = _IU.GetSerialNumber();
                _Result.IU.ShuntA = _IU.GetShunt(Commands.IU.ShuntType.A);
                _Result.IU.ShuntB = _IU.GetShunt(Commands.IU.ShuntType.B);
                _Result.IU.ShuntC = _IU.GetShunt(Commands.IU.ShuntType.C);
                _Result.IU.ShuntD = _IU.GetShunt(Commands.IU.ShuntType.D);
                _Result.IU.TempCorrection = _IU.GetTempCorrection();
                _Result.IU.FreeText = _IU.GetFreeText();
                _Result.IU.OffsetDut = _IU.GetOffsetUdut();

                _Result.FCI.Version = _FCI.GetVersionInfo();

                for (byte i = 0; i < _UChannels; i++)
                {
                    _Result.UU[i].Version = _UU[i].GetVersionInfo();
                    _Result.UU[i].VersionBoard = _UU[i].GetVersionBoard();
                    _Result.UU[i].VersionPCB = _UU[i].GetVersionPCB();

                    _Result.UU[i].GainA = _UU[i].GetGain(Commands.UU.GainType.A);
                    _Result.UU[i].GainB = _UU[i].GetGain(Commands.UU.GainType.B);
                    _Result.UU[i].GainC = _UU[i].GetGain(Commands.UU.GainType.C);
                    _Result.UU[i].FreeText = _UU[i].GetFreeText();
                }

                return true;
            }
            catch (System.Exception exc)
            {
                RaiseExceptionEvent(exc);
                return false;
            }
        }
        #endregion

        #region Info commands
        /// <summary>
        /// Return true, if emergency is pressed
        /// </summary>
        private bool IsEmergencyPressed()
        {
            return _Result.PCU.Status.FunctionStatus == Commands.PCU.FunctionStatus.Emergency;
        }

        /// <summary>
        /// Return true if driver is in the charge- or wait status
        /// </summary>
        public bool IsCharging()
        {
            // Counts as charging throughout Charge and also during On until its Ready step.
            if (_Status.MainStatus == DeviceStatus.Charge 
                || (_Status.MainStatus == DeviceStatus.On && _Status.SubStatus != DeviceSubStatus.Ready))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Return true if driver is in the IsetChange status
        /// </summary>
        public bool IsIsetChange()
        {
            return (_Status.MainStatus == DeviceStatus.ChangeIset);
        }

        /// <summary>
        /// Return true if driver is in the discharge status
        /// </summary>
        public bool IsDischarging()
        {
            return (_Status.MainStatus == DeviceStatus.Discharge);
        }

        #endregion Info commands



        #region Others

        private void SyncAll()
        {
            try
            {
                // The same call that the state handlers make directly on _Global, but here a
                // failure is reported.
                if (!_Global.SyncAll())
                {
                    RaiseCommandExceptionEvent();
                }
            }
            catch (System.Exception exc)
            {
                RaiseExceptionEvent(exc);
            }
        }

        /// <summary>
        /// The Status setter uses this to decide whether a requested change becomes Problem.
        /// </summary>
        private bool HasPCUError()
        {
            switch (_Result.PCU.Status.FunctionStatus)
            {
                case Commands.PCU.FunctionStatus.ProtectCircuit:
                case Commands.PCU.FunctionStatus.Emergency:
                case Commands.PCU.FunctionStatus.Hot:
                    return true;
                default:
                    return false;
            }
        }
        
        /// <summary>
        /// Prüfen ob der Trafo geladen ist.
        /// </summary>
        private bool CheckTrafoCharged(bool bReset)
        {
            // Tracks the load resistance U/I across calls and returns true once more than two
            // consecutive samples have passed. A current above 80 % of |Range| passes at once.
            // Otherwise a sample counts if the resistance changed by less than 10 %, if |Range|
            // times the change is below 0.1, or if the output voltage is within WR50KnielUmax; any
            // other sample resets the count.
            if (bReset)
            {
                // The reset sets the previous resistance to 1e9, so the first sample is compared
                // with an almost infinite value.
                CTC_Rx_1 = 1e9f;
                CTC_Ix_1 = 0f;
                CTC_Ux_1 = 0f;
                CTC_cnt = 0;
                CTC_StartTime = 0;
            }

            float Ix = Math.Abs(_Result.IU.Itest);
            float Ux = _Result.PCU.Uout;
            // A zero current with a non-zero voltage gives infinity, which is capped to 1e9.
            float Rx = Math.Min(1e9f, Math.Abs(Ux / Ix));

            float dRx = Math.Abs(Rx - CTC_Rx_1);

            // Example: Range 10 with 9 measured is above 8, so the count is set to 3 and the
            // transformer counts as charged.
            if (Ix > Math.Abs(Range) * 0.8f)
            {
                CTC_cnt = 3;
            }
            else
            {
                // Example: previous 4.2, now 4.0: the change of 0.2 is below 0.4, so the sample
                // counts.
                if (dRx < (Rx * 0.1f))
                {
                    CTC_cnt++;
                }
                else
                {
                    if ((Math.Abs(Range) * dRx < 0.1f))
                    {
                        CTC_cnt++;
                    }
                    else
                    {
                        if (Ux <= WR50KnielUmax(Ix))
                        {
                            CTC_cnt++;
                        }
                        else
                        {
                            CTC_cnt = 0;
                        }
                    }
                }
            }

            CTC_Rx_1 = Rx;
            CTC_Ux_1 = Ux;
            CTC_Ix_1 = Ix;
            CTC_StartTime++;
            return (CTC_cnt > 2);
        }

        /// <summary>
        /// 48 below 24 A, then 72 minus the current: 30 A gives 42. Both pieces give 48 at 24 A.
        /// </summary>
        private float WR50KnielUmax(float Ix)
        {
            if (Ix < 24)
            {
                return 48;
            }
            return 72 - Ix;
        }

        /// <summary>
        /// Picks the in-use Ok channel with the largest absolute resistance, or channel 0 if there
        /// is none. Returns 1 when its change since the last cycle is below 1 % of the previous
        /// value, or below 2.5e-5 after multiplying by |Range|; otherwise 0. Needs at least one UU
        /// channel.
        /// </summary>
        private byte CheckResultsStable()
        {
            float AbsMax = 0.0f;
            byte IsetChannelInUse = 0;
            for (byte i = 0; i < _UChannels; i++)
            {
                if (_Result.UU[i].ChannelInUse && _Result.UU[i].ChannelStatus == ChannelState.Ok)
                {
                    float TestAbs = Math.Abs(_Measurement.Ch[i].dWidUnkorrigiert);
                    if (AbsMax < TestAbs)
                    {
                        IsetChannelInUse = i;
                        AbsMax = TestAbs;
                    }
                }
            }

            float tW = Math.Abs(_Measurement.Ch[IsetChannelInUse].dWidUnkorrigiert_1 - _Measurement.Ch[IsetChannelInUse].dWidUnkorrigiert);
            if (tW < (Math.Abs(_Measurement.Ch[IsetChannelInUse].dWidUnkorrigiert_1) * 0.01f)
                || (tW * Math.Abs(Range)) < (2.5e-005f))
            {
                return 1;
            }
            return 0;
        }
        #endregion Others

        #region UU Gain handling
        /// <summary>
        /// Gain C is fixed on every channel. Any other gain is fixed only on channels whose result
        /// read succeeds, and that check itself performs a read.
        /// </summary>
        private void FixGainStatus(Commands.UU.GainType Gain)
        {
            for (byte i = 0; i < _UChannels; i++)
            {
                if (Gain == Commands.UU.GainType.C || _UU[i].GetResultHold() != float.MinValue)
                {
                    _UU[i].FixGain(Gain);
                }
            }
        }
        #endregion UU Gain handling

        
        /// <summary>
        /// Sets Problem directly, bypassing the setter, and runs the handler at once on the calling
        /// thread.
        /// </summary>
        private void ForceProblemStatus()
        {
            _Status.MainStatus = DeviceStatus.Problem;
            _Status.SubStatus = DeviceSubStatus.Init;
            StatusHandler();
        }

        #region Enumeration

        public enum ChannelState
        {
            /// <summary>
            /// 0 is also the default of a fresh UUData, so channels start as NotAvailable until
            /// InitializeBoards sets Init.
            /// </summary>
            NotAvailable = 0,
            Ok = 1,
            Init = 2,
            ReInit = 3,
            Failed = 99,
        }

        public enum DeviceStatus
        {
            Idle = -1,
            Off = 0,
            Charge = 1,
            On = 2,
            Discharge = 3,
            Problem = 4,
            Demag = 5,
            ChangeIset = 6
        }

        public enum DeviceSubStatus
        {
            Idle = 0,
            Init = 1,
            Wait1 = 2,
            Wait2 = 3,
            Wait3 = 4,
            Ready = 5,
        }

        public enum EventMessage
        {
            /// <summary>
            /// In this class notifications are raised only for Exception; results, status and debug
            /// text are signalled through the wait handles.
            /// </summary>
            None = 0,
            Status = 1,
            NewResult = 2,
            Debug = 3,
            Exception = 4,
        }
        #endregion Enumeration

        #region Structures
        public delegate void NotificationDelegate();

        /// <summary>
        /// Messwertstruktur
        /// </summary>
        public struct Result
        {
            #region Variables
            public WR14Data WR14;

            public LDUData LDU;

            public PCUData PCU;

            /// <summary>
            /// An array, so every copy of Result shares it with the polling thread.
            /// </summary>
            public UUData[] UU;

            public IUData IU;

            public FCIData FCI;
            #endregion Variables

            #region "Unterstrukturen & Enumerations"

            public struct FCIData
            {
                public Commands.VersionInfo Version;
            }

            public struct IUData
            {
                /// <summary>
                /// Signed: negated when the LDU runs inverted.
                /// </summary>
                public float Itest;
                public float TempSensor1;
                public float TempSensor2;
                public float TempSensor3;
                public Commands.VersionInfo Version;
                public string VersionBoard;
                public string VersionPowerUnit;
                public string VersionPCB;
                public string SerialNumber;
                public Commands.IU.Shunt ShuntA;
                public Commands.IU.Shunt ShuntB;
                public Commands.IU.Shunt ShuntC;
                public Commands.IU.Shunt ShuntD;
                public float TempCorrection;
                public string FreeText;
                public float OffsetDut;
            }

            public struct LDUData
            {
                public float fIx;
                public float fUd;
                public float sTempKK;
                public Commands.LDU.Status Status;
                public Commands.VersionInfo Version;
            }

            public struct PCUData
            {
                public float TempCooler;
                public float Uout;
                public float Udut; // 03pdu
                /// <summary>
                /// The setpoint in force, written by the charge and setpoint-change steps.
                /// </summary>
                public float Isoll;
                public float IWR50fast;
                /// <summary>
                /// 100 divided by the setpoint, so the current times this value gives the percent
                /// of setpoint.
                /// </summary>
                public float fSkalIRat;
                public Commands.PCU.Status Status;
                public Commands.VersionInfo Version;
                public byte StatusDelOff;
            }

            public struct UUData
            {
                public float Utest;
                public Commands.VersionInfo Version;
                public string VersionBoard;
                public string VersionPCB;
                public Commands.UU.Gain GainA;
                public Commands.UU.Gain GainB;
                public Commands.UU.Gain GainC;
                public string FreeText;
                public ChannelState ChannelStatus;
                /// <summary>
                /// Consecutive failed reads; the fifth sends the channel to ReInit.
                /// </summary>
                public int CommErrorCounter;
                /// <summary>
                /// Set by callers. Channels not in use always count as settled.
                /// </summary>
                public bool ChannelInUse;
            }

            public struct WR14Data
            {
                public Commands.WR14.ePowerStates PowerState;
                public bool ChargerOn;
                public bool KeyOn;
                public bool KeyOnRead; //nur für app
                public bool InKontakt;
                public bool Jumper1;
                public bool Jumper2;
                public int UBat;
            }
            #endregion
        }

        /// <summary>
        /// Compares both parts by value. The hash combines them as MainStatus × 100 + SubStatus;
        /// for example, On with Ready gives 205.
        /// </summary>
        private struct StatusControl
        {
            public DeviceStatus MainStatus;
            public DeviceSubStatus SubStatus;

            public override bool Equals(object sc)
            {
                StatusControl sccmp = (StatusControl)sc;

                return ((sccmp.MainStatus == MainStatus) && (sccmp.SubStatus == SubStatus));
            }

            public override int GetHashCode()
            {
                return ((DeviceSubStatus)((int)MainStatus * 100 + (int)SubStatus)).GetHashCode();
            }

            public static bool operator ==(StatusControl sc1, StatusControl sc2)
            {
                return ((sc1.MainStatus == sc2.MainStatus) && (sc1.SubStatus == sc2.SubStatus));
            }

            public static bool operator !=(StatusControl sc1, StatusControl sc2)
            {
                return ((sc1.MainStatus != sc2.MainStatus) || (sc1.SubStatus != sc2.SubStatus));
            }
        }

        public struct MeasurementData
        {
            public ChannelData[] Ch;
            public float dStrom;
            public float dIRat;
            public float fTemp1;
            public float fTemp2;
            public float fTemp3;
            public int SamplingTimeFirst_Ticks;
            public int SamplingTime_Ticks;
            public bool bShowResults;
            public bool bStoreResults;

            /// <summary>
            /// Clears only the first UChannels entries, which must not exceed the array length.
            /// Temperatures and sampling times are kept.
            /// </summary>
            public void Clear(byte UChannels)
            {
                this.dStrom = 0.0f;
                this.dIRat = 0.0f;
                this.bStoreResults = false;
                this.bShowResults = false;

                for (byte i = 0; i < UChannels; i++)
                {
                    this.Ch[i].dWidKorrLC = 0.0f;
                    this.Ch[i].dWidKorrLCTC = 0.0f;
                    this.Ch[i].dWidUnkorrigiert = 0.0f;
                    this.Ch[i].dWidUnkorrigiert_1 = 0.0f;
                    this.Ch[i].dSpannung = 0.0f;
                    this.Ch[i].bValid = false;
                }
            }

            public MeasurementData Clone()
            {
                MeasurementData data = new MeasurementData();
                // A new array filled with element-wise struct copies, so the clone does not depend
                // on the original.
                data.Ch = new ChannelData[Ch.Length];
                data.bShowResults = bShowResults;
                data.bStoreResults = bStoreResults;
                data.dIRat = dIRat;
                data.dStrom = dStrom;
                data.SamplingTimeFirst_Ticks = SamplingTimeFirst_Ticks;
                data.SamplingTime_Ticks = SamplingTime_Ticks;
                data.fTemp1 = fTemp1;
                data.fTemp2 = fTemp2;
                data.fTemp3 = fTemp3;
                for (int i = 0; i < Ch.Length; i++)
                {
                    data.Ch[i] = Ch[i];
                }
                return data;
            }
        }

        public struct ChannelData
        {
            public bool bValid;
            public float dWidKorrLC;
            public float dWidKorrLCTC;
            public float dWidUnkorrigiert;
            /// <summary>
            /// The previous cycle's uncorrected value, used by the stability checks.
            /// </summary>
            public float dWidUnkorrigiert_1;
            public float dSpannung;
        }

        #endregion Structures
        #endregion Methods
        /// <summary>
        /// Backing field of Umax.
        /// </summary>
        float aa;
        /// <summary>
        /// History that CheckTrafoCharged keeps between calls; a call with bReset true resets it.
        /// </summary>
        float CTC_Rx_1, CTC_Ix_1, CTC_Ux_1;
        int CTC_cnt, CTC_StartTime;
        /// <summary>
        /// Value sent with SetSupplyUmax on WR50_12-type devices; it is 50 unless a caller changes
        /// it.
        /// </summary>
        public float Umax
        {
            get { return aa; }
            set { aa = value; }
        }

        /// <summary>
        /// Set by callers; CommandOn acts on each flag once during On and then clears it.
        /// </summary>
        public bool Recalib;
        public bool ReSync;
        /// <summary>
        /// Backing delegate of the Notification event, invoked by RaiseNotificationEvent.
        /// </summary>
        NotificationDelegate w;
    }
}
