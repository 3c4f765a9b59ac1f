/*
 * Drives a resistance meter over a serial line. It opens and probes the port, sends short text
 * commands ended by CR, reads CR-ended reply lines, and turns the replies into version strings,
 * database sizes and measurement records. Public operations go through Send and Receive, or
 * ReceiveArray for multi-line replies; these leave the last outcome in mblnSuccess and
 * menmResponseCode, which callers read through Success and ResponseCode. Most public methods claim
 * mblnExecuting, raise OnBusy instead when it is already set, and release it at the end.
 * Exceptions are mostly logged and reported through OnDriverError rather than thrown, and with
 * Simulation on, methods return canned data without touching the port.
 */
using System;
using System.Globalization;
using System.IO.Ports;
using Peldetix.Toolbox.Library.Common;
using Peldetix.Toolbox.Library.Communication;
using Peldetix.Toolbox.Library.Driver;
using Peldetix.Toolbox.Library.Driver.DriverEventHandling;
using Peldetix.Toolbox.Device.uOhmJunior.Resources;
using System.Diagnostics;
using System.Reflection;

namespace Peldetix.Toolbox.Device.uOhmJunior.Driver
{
    /// <summary>
    /// Holds all state for one device connection. The mbln and menm fields carry the result of the
    /// last exchange between Send, Receive and the public methods, so one instance handles one
    /// command at a time. mblnExecuting is the only guard against overlapping calls, and it is a
    /// plain flag, not a lock.
    /// </summary>
    public class uOhmJuniorDriver : DriverBase
    {
        /// <summary>
        /// Caches the port object the base class exposes, taken once in the constructor; every
        /// read, write, break and baud change in this class goes through it.
        /// </summary>
        private SerialPort _port;

        // Logfile
        private ILogWriter logfile;
        //
        // =========================================================================
        //
        const string CMD_GET_SERIAL_NUMBER = "GS";
        const string CMD_GET_LONG_VERSION = "GV";
        /// <summary>
        /// Same two letters as the long version query plus an argument. GetShortVersion and
        /// GetFirmwareVersion both send this command and parse the same kind of reply differently.
        /// </summary>
        const string CMD_GET_SHORT_VERSION = "GV 1";
        const string CMD_CLEAR_DATABASE = "CM";
        /// <summary>
        /// GetDatabaseRecord builds its command from the literal "GM," plus the index rather than
        /// from this constant.
        /// </summary>
        const string CMD_GET_DATABASE_RECORD = "GM";
        /// <summary>
        /// Answered with several lines closed by a status line; ExecuteArray collects them into a
        /// column-by-row table for GetMeasurements_NewMemStruct.
        /// </summary>
        const string CMD_GET_ALL_DATABASE_RECORDS = "GMA";
        /// <summary>
        /// Answered with one comma-separated line; GetDatabaseSize reads field 3 of it and
        /// GetDatabaseRecordCount reads field 4.
        /// </summary>
        const string CMD_GET_DATABASE_SIZE = "?1";
        /// <summary>
        /// Sent first by XXSetSerialNumber; the set-serial command only goes out if this one is
        /// acknowledged with the OK status.
        /// </summary>
        const string CMD_SET_EXTENDED_COMMAND_MODE = "XX 9151";
        const string CMD_SET_SERIAL_NUMBER = "SS";
        /// <summary>
        /// SetAutomaticShutDown writes the same letters as a literal with the flag digit appended.
        /// </summary>
        const string CMD_SET_AUTOMATIC_SHUTDOWN = "SD";

        //
        // =========================================================================
        //
        const string RSP_MSG_OK = "*0 ok";
        /// <summary>
        /// Matched case-insensitively anywhere in a line by Receive, which then reports
        /// RSP_NO_FIRMWARE. RSP_MSG_OK, by contrast, must match a whole line exactly in Send,
        /// Execute and ExecuteSimple.
        /// </summary>
        const string RSP_NO_WARMBOOT_VECTOR = "Warmboot vector not found";

        //
        // =========================================================================
        //
        const string SIM_RSP_GET_SERIAL_NUMBER = "608-13S";
        /// <summary>
        /// Canned replies used only while Simulation is on; none of them is written to or read from
        /// a port.
        /// </summary>
        const string SIM_RSP_GET_LONG_VERSION = "uOhm-Junior by Peldetix uJun 4.23 03.11.04";
        const string SIM_RSP_GET_SHORT_VERSION = "uJun 4.23";
        /// <summary>
        /// Returned by GetDatabaseSize and GetDatabaseRecordCount in simulation.
        /// GetMeasurements_NewMemStruct and GetDatabaseRecord use their own literal 3 for the
        /// simulated record count.
        /// </summary>
        const int SIM_RSP_GET_DATABASE_SIZE = 500;
        const int SIM_RSP_GET_DATABASE_RECORD_COUNT = 3;

        //
        // =========================================================================
        //
        const string MIN_FIRMWARE_VERSION = "1.10";

        //
        // =========================================================================
        //
        const int DEFAULT_READ_TIMEOUT = 5000;

        //
        // =========================================================================
        //
        const int SN_CHECK_INTERVAL = 10;

        //
        // =========================================================================
        //
        const string COM_HIGHSPEED_MODE = "38400,N,8,1";

        //
        // =========================================================================
        //
        const int COM_INITIALIZE_TIMEOUT = 1000;

        //
        // =========================================================================
        //
        const string DEVICE_TYPE = "uJun";

        //
        // =========================================================================
        //
        private const string FIRMWARE_VERSION_NEW_MEMORY_STRUCTURE = "1.70";
    
        #region "Declarations"

        public enum APP_LANGUAGE
        {
            LNG_GERMAN = 10000,
            LNG_ENGLISH = 11000
        }

        public enum COM_DATABITS
        {
            CDB_4 = 4,
            CDB_5 = 5,
            CDB_6 = 6,
            CDB_7 = 7,
            CDB_8 = 8
        }

        public enum COM_PARITY
        {
            CPR_NONE = 0,
            CPR_EVEN = 1,
            CPR_ODD = 2,
            CPR_MARK = 3,
            CPR_SPACE = 4
        }

        /// <summary>
        /// The values are the ASCII codes of carriage return and line feed. Send appends a literal
        /// "\r" and ConfigureSerialPort sets NewLine to "\r", so replies are split on CR.
        /// </summary>
        public enum COM_TERMINATION
        {
            CMT_CR = 13,
            CMT_LF = 10
        }

        /// <summary>
        /// Selects which string GetDriverInfo returns.
        /// </summary>
        public enum DRIVER_INFO
        {
            _DRI_MODULE_CODE = -1,
            DRI_DRIVER_NAME = 0,
            DRI_DEVICE_NAME = 1,
            DRI_VERSION = 2,
            DRI_COPYRIGHT = 3,
            DRI_FIRMWARE = 4
        }

        /// <summary>
        /// Result of OpenPort. OpenPort closes the port for OPS_COMMUNICATION_ERROR and
        /// OPS_WRONG_DEVICE, and leaves it open for OPS_OK, OPS_WRONG_FIRMWARE and OPS_NO_FIRMWARE.
        /// </summary>
        public enum OPEN_STATUS
        {
            OPS_OK = 0,
            OPS_COMMUNICATION_ERROR = 1,
            OPS_WRONG_FIRMWARE = 2,
            OPS_NO_FIRMWARE = 3,
            OPS_WRONG_DEVICE = 4
        }

        /// <summary>
        /// The non-negative members are the numbers a status line carries after its leading '*'.
        /// GetResponseCode casts that number straight to this type, so a device code with no member
        /// here still becomes a RESPONSE value, which GetResponseText maps to an empty string. The
        /// negative members are set by the driver for local conditions such as a closed port or an
        /// empty reply.
        /// </summary>
        public enum RESPONSE
        {
            RSP_NO_FIRMWARE = -4,
            RSP_TIMEOUT = -3,
            RSP_PORT_NOT_OPEN = -2,
            RSP_UNKNOWN_CODE = -1,
            RSP_OK = 0,
            RSP_SYNTAX_ERROR = 1,
            RSP_EMERGENCY = 3,
            RSP_RANGE_INVALID = 4,
            RSP_PROTOCOL = 7,
            RSP_STOP = 8,
            RSP_OVERLOAD = 9
        }

        /// <summary>
        /// One stored record as returned by GetMeasurements. It holds the fields of the record's
        /// header line plus its measurement lines in Measurements; RecordCount equals their number,
        /// and Measurements is null when parsing found none.
        /// </summary>
        public struct DatabaseRecord
        {
            public int RecordNumber;
            public bool ModeAvailable;
            public MEASUREMENT_MODE Mode;
            public bool DateTimeAvailable;
            public DateTime DateTime;
            public MEASUREMENT_RANGE Range;
            public bool SerialNumberAvailable;
            public string SerialNumber;
            public bool TemperatureAvailable;
            public int RecordCount;
            public Measurement[] Measurements;

            /// <summary>
            /// A default struct leaves SerialNumber null. This factory sets it to an empty string,
            /// so Length calls and comparisons on it do not throw.
            /// </summary>
            public static DatabaseRecord CreateInstance()
            {
                DatabaseRecord result = new DatabaseRecord();
                result.SerialNumber = string.Empty;
                return result;
            }
        }

        /// <summary>
        /// Both the parser and the simulation leave Mode at MSM_UNDEFINED and set ModeAvailable to
        /// false.
        /// </summary>
        public enum MEASUREMENT_MODE
        {
            MSM_UNDEFINED = 0,
            MSM_SINGLE = 1,
            MSM_CONTINUE = 2,
            MSM_AUTO = 3
        }

        /// <summary>
        /// Each non-zero member has one text form, produced by GetRangeString and parsed back by
        /// GetRangeForMeasurementString. The two methods must be changed together, because
        /// unmatched text falls back to MSR_UNDEFINED.
        /// </summary>
        public enum MEASUREMENT_RANGE
        {
            MSR_UNDEFINED = 0,
            MSR_50A_WR50 = 1,
            MSR_40A_WR50 = 2,
            MSR_30A_WR50 = 3,
            MSR_25A_WR50 = 4,
            MSR_20A_WR50 = 5,
            MSR_10A_WR50 = 6,
            MSR_10A_REVERSAL = 7,
            MSR_10A = 8,
            MSR_5A_WR50 = 9,
            MSR_1A_REVERSAL = 10,
            MSR_1A = 11,
            MSR_100MA = 12,
            MSR_10MA = 13,
            MSR_LESS_1MA = 14
        }

        /// <summary>
        /// One measurement line of a record. DateTime is the record's header time plus Seconds, and
        /// the three temperatures are plain numbers with no unit scaling.
        /// </summary>
        public struct Measurement
        {
            public DateTime DateTime;
            public int Seconds;
            public float ValueResistance;
            public float ValueTemp1;
            public float ValueTemp2;
            public float ValueTemp3;
            public bool Valid;
        }

        /// <summary>
        /// Intermediate form of one reply row, header or data, filled in the first pass of
        /// GetMeasurements_NewMemStruct. RecordMajor is the number of the header the row belongs
        /// to, and RecordMinor is 0 on a header and the row's own parsed number on a data row.
        /// GroupRecordCount means the number of following data rows on a header, but the 1-based
        /// position within the group on a data row.
        /// </summary>
        private struct MeasurementPreStruct
        {
            public DateTime DateTime;
            public bool DateTimeAvailable;
            public int TimeDelta;
            public float ValueResistance;
            public float ValueTemp1;
            public float ValueTemp2;
            public float ValueTemp3;
            public MEASUREMENT_MODE Mode;
            public int RecordMajor;
            public int RecordMinor;
            public MEASUREMENT_RANGE Range;
            public string SerialNumber;
            public int GroupRecordCount;
            public bool Valid;

            /// <summary>
            /// Like DatabaseRecord.CreateInstance, replaces the null SerialNumber of a default
            /// struct with an empty string.
            /// </summary>
            public static MeasurementPreStruct CreateInstance()
            {
                MeasurementPreStruct result = new MeasurementPreStruct();
                result.SerialNumber = string.Empty;
                return result;
            }
        }
        #endregion
        //
        // Private member variables
        //
        private bool mblnSuccess = false;
        /// <summary>
        /// Outcome of the last device exchange. Send, Receive, ReceiveArray and CheckDevice
        /// overwrite it, and OpenPort reads it right after CheckDevice to detect a device without
        /// firmware.
        /// </summary>
        private RESPONSE menmResponseCode = RESPONSE.RSP_OK;
        /// <summary>
        /// Serial number read during OpenPort. Send compares it with a fresh reading on every
        /// SN_CHECK_INTERVAL-th counted send.
        /// </summary>
        private string mstrSerialNumber = string.Empty;
        private bool mblnOpening = false;
        private bool mblnClosing = false;
        /// <summary>
        /// Claimed by the public commands for their whole run and released at their end. Send also
        /// clears it when a periodic serial check fails.
        /// </summary>
        private bool mblnExecuting = false;
        /// <summary>
        /// Counts sends made without blnSkipSNCheck; OpenPort sets it back to 0.
        /// </summary>
        private int mlngSendCounter = 0;
        /// <summary>
        /// When true, Receive and ReceiveArray do not raise OnCommunicationError after a failed
        /// read.
        /// </summary>
        private bool mblnIgnoreCommunicationError = false;
        /// <summary>
        /// This and the next three fields hold the arguments of the most recent Send, together with
        /// mblnSendTermination. SendAgain uses them to repeat that exact call when a reply reports
        /// RSP_PROTOCOL.
        /// </summary>
        private string mstrSendData = string.Empty;
        private bool mblnSendCheckResponse = false;
        private bool mblnRaiseEvent = false;
        private bool mblnSkipSNCheck = false;
        private bool mblnSendTermination = false;
        /// <summary>
        /// Set by OpenPort when the firmware version is at least
        /// FIRMWARE_VERSION_NEW_MEMORY_STRUCTURE by ordinal comparison. Outside simulation,
        /// GetMeasurements refuses to read records while it is false.
        /// </summary>
        private bool mblnNewMemStruct = false;
        //
        // Properties
        //
        private bool mblnPropComSpy = false;
        private bool mblnPropSimulation = false;
        private bool mblnPropTrace = false;
        private int mlngPropComBaud = 0;
        private string mstrPropTraceFileName = string.Empty;
        /// <summary>
        /// Set false when CheckDevice reports no firmware. It is set true when OpenPort gets past
        /// that check, even if a later step fails, and when OpenPort runs in simulation.
        /// </summary>
        private bool mblnPropFirmwareAvailable = false;
        /// <summary>
        /// Holds the version text that failed the minimum-version check; cleared at the start of
        /// each OpenPort call.
        /// </summary>
        private string mstrPropInvalidFirmwareVersion = string.Empty;
        /// <summary>
        /// Read timeout in milliseconds that CheckDevice uses while probing, in place of the normal
        /// port timeout.
        /// </summary>
        private int mlngPropComInitializeTimeOut = COM_INITIALIZE_TIMEOUT;
        //
        // Events
        //
        public event System.EventHandler<DriverErrorEventArgs> OnDriverError;

        public event System.EventHandler<ResultEventArgs> OnResultReceived;

        /// <summary>
        /// Raised by Send before writing, when its blnRaiseEvent argument is true.
        /// </summary>
        public event System.EventHandler<BeforeExecuteEventArgs> OnBeforeExecute;

        /// <summary>
        /// Carries the success flag and response code. ReceiveArray raises it on every completed
        /// read, Receive only when its blnRaiseEvent argument is true, and Send when its own
        /// blnRaiseEvent is true.
        /// </summary>
        public event System.EventHandler<AfterExecuteEventArgs<RESPONSE>> OnAfterExecute;

        /// <summary>
        /// Receive raises this for every line it reads, whether or not Trace is on. ReceiveArray
        /// raises it only through TraceReceive_Renamed, that is only while Trace is on.
        /// </summary>
        public event System.EventHandler<TraceEventArgs> OnTraceReceive;

        /// <summary>
        /// Raised only through TraceSend_Renamed, so only while Trace is on and only for non-empty
        /// commands.
        /// </summary>
        public event System.EventHandler<TraceEventArgs> OnTraceSend;
        /// <summary>
        /// Raised instead of running when a public command finds mblnExecuting set, or when
        /// OpenPort finds mblnOpening set; the call then returns its default result.
        /// </summary>
        public event System.EventHandler<EventArgs> OnBusy;
        /// <summary>
        /// Raised after a failed read unless mblnIgnoreCommunicationError is set.
        /// </summary>
        public event System.EventHandler<EventArgs> OnCommunicationError;
        /// <summary>
        /// Raised by OpenPort with the version text that sorts below MIN_FIRMWARE_VERSION.
        /// </summary>
        public event System.EventHandler<InvalidFirmwareEventArgs<string>> OnInvalidFirmware;

        /// <summary>
        /// Binds the cached port and the shared log writer; nothing is configured or opened until
        /// OpenPort.
        /// </summary>
        public uOhmJuniorDriver()
        {
            _port = this.SerialPort;
            logfile = LogWriter.getInstance();
        }

        public int DriverType
        {
            get
            {
                return 1;
            }
        }

        public bool FirmwareAvailable
        {
            get
            {
                return mblnPropFirmwareAvailable;
            }
        }

        public string InvalidFirmwareVersion
        {
            get
            {
                return mstrPropInvalidFirmwareVersion;
            }
        }

        public bool Simulation
        {
            get
            {
                return mblnPropSimulation;
            }
            set
            {
                // Turning simulation on closes an open port, so later commands cannot reach the
                // device by accident. Setting the property either way also resets Success and
                // ResponseCode to an OK state.
                if (value == true && _port.IsOpen)
                {
                    ClosePort();
                }
                mblnPropSimulation = value;
                mblnSuccess = true;
                menmResponseCode = RESPONSE.RSP_OK;
            }
        }

        public bool Trace
        {
            get
            {
                return mblnPropTrace;
            }
            set
            {
                mblnPropTrace = value;
            }
        }

        public string TraceFileName
        {
            get
            {
                return mstrPropTraceFileName;
            }
            set
            {
                mstrPropTraceFileName = value;
            }
        }

        /// <summary>
        /// The value is converted with ToString, so any object whose string form is a port name is
        /// accepted; a null value throws on ToString.
        /// </summary>
        public Object ComPort
        {
            get
            {
                return _port.PortName;
            }
            set
            {
                _port.PortName = value.ToString();
            }
        }

        /// <summary>
        /// Reflects only the last exchange. Read it right after the call whose outcome is wanted,
        /// because any later send or read overwrites it.
        /// </summary>
        public RESPONSE ResponseCode
        {
            get
            {
                return menmResponseCode;
            }
        }

        /// <summary>
        /// Shared by all commands. A public method's Success therefore reports the last exchange
        /// inside that method, not a value the method computed.
        /// </summary>
        public bool Success
        {
            get
            {
                return mblnSuccess;
            }
        }

        /// <summary>
        /// True while a public command or OpenPort is in progress on this instance.
        /// </summary>
        public bool Busy_Renamed
        {
            get
            {
                return mblnExecuting || mblnOpening || mblnClosing;
            }
        }

        /// <summary>
        /// Maps a code to its localized resource text. A value with no case here, such as a device
        /// code with no enum member, gives an empty string.
        /// </summary>
        public string GetResponseText(RESPONSE Code)
        {
            string result = string.Empty;
            switch (Code)
            {
                case RESPONSE.RSP_TIMEOUT:
                    result = DriverMessages.TIMEOUT;
                    break;

                case RESPONSE.RSP_PORT_NOT_OPEN:
                    result = DriverMessages.NO_CONNECTION;
                    break;

                case RESPONSE.RSP_UNKNOWN_CODE:
                    result = DriverMessages.UNKNOWN_CODE;
                    break;

                case RESPONSE.RSP_OK:
                    result = DriverMessages.OK;
                    break;

                case RESPONSE.RSP_SYNTAX_ERROR:
                    result = DriverMessages.SYNTAX_ERROR;
                    break;

                case RESPONSE.RSP_RANGE_INVALID:
                    result = DriverMessages.OUT_OF_RANGE;
                    break;

                case RESPONSE.RSP_NO_FIRMWARE:
                    result = DriverMessages.NO_FIRMWARE_LOADED;
                    break;

                case RESPONSE.RSP_PROTOCOL:
                    result = DriverMessages.PROTOCOL_VIOLATION;
                    break;

                case RESPONSE.RSP_EMERGENCY:
                    result = DriverMessages.EMERGENCY_PRESSED;
                    break;

                case RESPONSE.RSP_STOP:
                    result = DriverMessages.STOP_BUTTON_PRESSED;
                    break;

                case RESPONSE.RSP_OVERLOAD:
                    result = DriverMessages.OVERLOAD;
                    break;
            }

            return result;
        }

        /// <summary>
        /// Returns static driver facts and sets Success and ResponseCode to OK. An exception, for
        /// example while reading the assembly's version info, is logged and reported through
        /// OnDriverError, and the result is an empty string.
        /// </summary>
        public string GetDriverInfo(DRIVER_INFO DriverInfo)
        {
            string result = string.Empty;
            try
            {
                string strInfo = string.Empty;
                switch (DriverInfo)
                {
                    case DRIVER_INFO._DRI_MODULE_CODE:
                        {
                            strInfo = "UOJN";
                            break;
                        }
                    case DRIVER_INFO.DRI_DRIVER_NAME:
                        {
                            strInfo = string.Format("{0} {1}", DriverMessages.PRODUCT_NAME, DriverMessages.COM_INTERFACE);
                            break;
                        }
                    case DRIVER_INFO.DRI_DEVICE_NAME:
                        {
                            strInfo = DriverMessages.PRODUCT_NAME;
                            break;
                        }
                    case DRIVER_INFO.DRI_VERSION:
                        {
                            strInfo = String.Format("{0}.{1}.{2}", FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileMajorPart, FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileMinorPart, FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FilePrivatePart);
                            break;
                        }
                    case DRIVER_INFO.DRI_COPYRIGHT:
                        {
                            strInfo = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).LegalCopyright;
                            break;
                        }
                    case DRIVER_INFO.DRI_FIRMWARE:
                        {
                            // Returns the lowest firmware this driver accepts, not the version of
                            // an attached device.
                            strInfo = MIN_FIRMWARE_VERSION;
                            break;
                        }
                }
                menmResponseCode = RESPONSE.RSP_OK;
                mblnSuccess = true;
                result = strInfo;
            }
            catch (Exception e)
            {
                // Log exception
                logfile.writeError(this.GetType(), "GetDriverInfo", e.Message, e.StackTrace.ToString());
                if (this.OnDriverError != null)
                {
                    this.OnDriverError(this, new DriverErrorEventArgs(0, e.Message, "GetDriverInfo"));
                }
            }
            return result;
        }

        /// <summary>
        /// Opens and identifies the device in a fixed order: configure and open the port, probe
        /// with CheckDevice, then read the serial number, short version and firmware version. Each
        /// read runs only if the one before left mblnSuccess true, and the first failure sets
        /// OPS_COMMUNICATION_ERROR. The device-type and version checks run only while everything
        /// before them succeeded.
        /// </summary>
        public OPEN_STATUS OpenPort()
        {
            OPEN_STATUS result = OPEN_STATUS.OPS_OK;
            try
            {
                OPEN_STATUS enmStatus = OPEN_STATUS.OPS_OK;
                string strData = string.Empty;
                string strFWData = string.Empty;
                // Cleared on every call, so InvalidFirmwareVersion only holds the result of the
                // latest open.
                mstrPropInvalidFirmwareVersion = string.Empty;
                // A second call while an open is in progress raises OnBusy and returns OPS_OK
                // without touching the port.
                if (!mblnOpening)
                {
                    mblnOpening = true;
                    enmStatus = OPEN_STATUS.OPS_OK;
                    if (!mblnPropSimulation)
                    {
                        // ConfigureSerialPort runs after these lines and sets its own buffer sizes
                        // and timeouts, so its read buffer of 10240 bytes is the one in effect.
                        _port.ReadBufferSize = 1024;
                        _port.WriteBufferSize = 512;
                        _port.WriteTimeout = COM_INITIALIZE_TIMEOUT;
                        _port.ReadTimeout = 2000;
                        // ConfigureSerialPort also sets NewLine to CR, which ReadLine depends on
                        // in every receive path.
                        this.ConfigureSerialPort(this.SerialPort);
                        _port.Open();
                        // Discards bytes already buffered, so the first line CheckDevice reads is
                        // a reply to its own probe.
                        _port.ReadExisting();
                        // CheckDevice leaves its verdict in menmResponseCode and mblnSuccess,
                        // which the next lines read. It may also have switched the baud rate to
                        // 38400.
                        this.CheckDevice();

                        // Check for no firmware
                        if (!(menmResponseCode == RESPONSE.RSP_NO_FIRMWARE))
                        {
                            // Get serial number
                            if (!mblnSuccess)
                            {
                                enmStatus = OPEN_STATUS.OPS_COMMUNICATION_ERROR;
                            }
                            if (mblnSuccess)
                            {
                                // Each step below runs only while mblnSuccess is still true, so a
                                // failed read stops the chain and the status stays
                                // OPS_COMMUNICATION_ERROR.
                                mstrSerialNumber = this.GetSerialNumber();
                                if (!mblnSuccess)
                                {
                                    enmStatus = OPEN_STATUS.OPS_COMMUNICATION_ERROR;
                                }

                            }
                            // Get firmware
                            if (mblnSuccess)
                            {
                                // GetShortVersion and GetFirmwareVersion claim mblnExecuting
                                // themselves. Here only mblnOpening is set, so they are not
                                // blocked.
                                strData = this.GetShortVersion();
                                if (!mblnSuccess)
                                {
                                    enmStatus = OPEN_STATUS.OPS_COMMUNICATION_ERROR;
                                }

                            }
                            if (mblnSuccess)
                            {
                                strFWData = this.GetFirmwareVersion();
                                if (!mblnSuccess)
                                {
                                    enmStatus = OPEN_STATUS.OPS_COMMUNICATION_ERROR;
                                }
                            }

                            // The short version reply must begin with DEVICE_TYPE. A device that
                            // answers the same command with other text gets OPS_WRONG_DEVICE, and
                            // the port is closed below.
                            if (mblnSuccess && Microsoft.VisualBasic.Strings.Left(strData, DEVICE_TYPE.Length) != DEVICE_TYPE)
                            {
                                enmStatus = OPEN_STATUS.OPS_WRONG_DEVICE;
                                mblnSuccess = false;
                            }

                            if (mblnSuccess)
                            {
                                // Versions are compared as text, character by character, not as
                                // numbers: "1.09" sorts below "1.10", but "1.9" sorts above it
                                // because '9' is greater than '1'.
                                if (string.CompareOrdinal(strFWData, MIN_FIRMWARE_VERSION) < 0)
                                {
                                    enmStatus = OPEN_STATUS.OPS_WRONG_FIRMWARE;
                                    mstrPropInvalidFirmwareVersion = strFWData;
                                    if (OnInvalidFirmware != null)
                                        OnInvalidFirmware(this, new InvalidFirmwareEventArgs<string>(strFWData));
                                }
                                else
                                {
                                    // Chooses the record layout GetMeasurements accepts; with a
                                    // lower version, GetMeasurements throws NotSupportedException.
                                    mblnNewMemStruct = string.CompareOrdinal(strFWData, FIRMWARE_VERSION_NEW_MEMORY_STRUCTURE) >= 0;
                                }
                            }
                            // Set here even when a step above reported a communication error.
                            mblnPropFirmwareAvailable = true;
                            // OPS_WRONG_FIRMWARE keeps the port open just like OPS_OK; a
                            // communication error or a wrong device closes it.
                            switch (enmStatus)
                            {
                                case OPEN_STATUS.OPS_OK:
                                case OPEN_STATUS.OPS_WRONG_FIRMWARE:
                                    {
                                        break;
                                    }

                                default:
                                    {
                                        _port.Close();
                                        break;
                                    }
                            }
                        }
                        else
                        {
                            // No firwmare
                            mblnPropFirmwareAvailable = false;
                            // The no-firmware path skips every identification read and leaves the
                            // port open.
                            enmStatus = OPEN_STATUS.OPS_NO_FIRMWARE;
                        }
                    }
                    else
                    {
                        // Simulation opens no port and reports OPS_OK.
                        mblnPropFirmwareAvailable = true;
                    }
                    // Restarts the count that drives the periodic serial number check in Send.
                    mlngSendCounter = 0;
                    result = enmStatus;
                }
                else
                {
                    if (OnBusy != null)
                        OnBusy(this, System.EventArgs.Empty);
                }
            }
            catch (Exception e)
            {
                // Log exception
                logfile.writeError(this.GetType(), "OpenPort", e.Message, e.StackTrace);
                if (OnDriverError != null)
                {
                    OnDriverError(this, new DriverErrorEventArgs(0, e.Message, "OpenPort"));
                }
                // A failed open is a communication error, and like it leaves the port closed.
                result = OPEN_STATUS.OPS_COMMUNICATION_ERROR;
                ClosePort();
            }
            finally
            {
                mblnOpening = false;
            }
            return result;
        }

        /// <summary>
        /// Closes only an open port, so it can be called repeatedly, for example from OpenPort's
        /// catch after a partial open.
        /// </summary>
        public void ClosePort()
        {
            if (_port.IsOpen)
            {
                _port.Close();
            }
        }

        /// <summary>
        /// Lets outside code push text into the same trace path as sent commands; whether anything
        /// is written still depends on Trace.
        /// </summary>
        public void RaiseTraceSend(string Data)
        {
            try
            {
                TraceSend_Renamed(Data);
            }
            catch (Exception e)
            {
                // Log exception
                logfile.writeError(this.GetType(), "RaiseTraceSend", e.Message, e.StackTrace);
                if (OnDriverError != null)
                {
                    OnDriverError(this, new DriverErrorEventArgs(null, e.Message, e.StackTrace));
                }
            }
        }

        /// <summary>
        /// Counterpart of RaiseTraceSend for received text, using the "RSP: " trace path.
        /// </summary>
        public void RaiseTraceReceive(string Data)
        {
            try
            {
                TraceReceive_Renamed(Data);
            }
            catch (Exception e)
            {
                // Log exception
                logfile.writeError(this.GetType(), "", e.Message, e.StackTrace);
                if (OnDriverError != null)
                {
                    OnDriverError(this, new DriverErrorEventArgs(null, e.Message, e.StackTrace));
                }
            }
        }

        /// <summary>
        /// Takes no busy flag, has no simulation branch and no catch of its own; OpenPort calls it
        /// while opening. Remove(0, 3) drops the first three characters of the reply before
        /// trimming. A reply shorter than three characters makes Remove throw, and the exception
        /// reaches the caller, for example OpenPort's catch.
        /// </summary>
        public string GetSerialNumber()
        {
            string strData = "";
            string result = string.Empty;
            if (Send(CMD_GET_SERIAL_NUMBER, false, false) && Receive(ref strData, false))
            {
                strData = strData.Remove(0, 3).Trim();
                result = strData;
            }
            return result;
        }
        
        /// <summary>
        /// Returns the whole line read after the long version query. The text is returned even when
        /// Receive judged it a failure, such as an error status line; it is empty when the send
        /// fails, the driver is busy or an exception occurs.
        /// </summary>
        public string GetLongVersion()
        {
            string result = string.Empty;
            try
            {
                string strVersion = string.Empty;
                if (!mblnExecuting)
                {
                    mblnExecuting = true;
                    if (!mblnPropSimulation)
                    {
                        if (Send(CMD_GET_LONG_VERSION))
                        {
                            Receive(ref strVersion);
                        }
                    }
                    else
                    {
                        strVersion = SIM_RSP_GET_LONG_VERSION;
                    }
                    result = strVersion;
                }
                else
                {
                    if (OnBusy != null)
                        OnBusy(this, System.EventArgs.Empty);
                }
            }
            catch (Exception e)
            {
                // Log exception
                logfile.writeError(this.GetType(), "GetLongVersion", e.Message, e.StackTrace.ToString());
                if (OnDriverError != null)
                {
                    OnDriverError(this, new DriverErrorEventArgs(0, e.Message, "GetLongVersion"));
                }
            }
            finally
            {
                mblnExecuting = false;
            }
            return result;
        }

        /// <summary>
        /// Sends with the serial check skipped and the CR terminator, without waiting for a status
        /// line, then reads one line with OnAfterExecute raised. Send and Receive catch their own
        /// exceptions, and mblnExecuting is cleared at the end.
        /// </summary>
        public string GetShortVersion()
        {
            string result = string.Empty;
            if (!mblnExecuting)
            {
                mblnExecuting = true;
                if (!mblnPropSimulation)
                {
                    if (Send(CMD_GET_SHORT_VERSION, false, true, true, true))
                    {
                        Receive(ref result, true);
                        result = result.Trim();
                    }
                }
                else
                {
                    result = SIM_RSP_GET_SHORT_VERSION;
                }
            }
            else
            {
                if (OnBusy != null)
                    OnBusy(this, System.EventArgs.Empty);
            }

            mblnExecuting = false;

            return result;
        }

        /// <summary>
        /// Returns the text after the first space of the short version reply, and an empty string
        /// for a reply without a space. For a reply "X 1.70", IndexOf gives 1, lngPos becomes 2
        /// (the space's 1-based position), and Mid from 3 yields "1.70".
        /// </summary>
        public string GetFirmwareVersion()
        {
            string result = string.Empty;
            try
            {
                string strData = string.Empty;
                string strVersion = string.Empty;
                int lngPos = 0;
                if (!mblnExecuting)
                {
                    mblnExecuting = true;
                    if (!mblnPropSimulation)
                    {
                        if (Send(CMD_GET_SHORT_VERSION) && Receive(ref strData))
                        {
                            lngPos = strData.IndexOf(' ') + 1;
                            if (lngPos > 0)
                            {
                                strVersion = Extensions.Mid(strData, lngPos + 1);
                            }
                        }
                    }
                    else
                    {
                        // Simulation reports exactly the minimum version, which passes the ordinal
                        // check against MIN_FIRMWARE_VERSION.
                        strVersion = MIN_FIRMWARE_VERSION;
                    }
                    result = strVersion;
                }
                else
                {
                    if (OnBusy != null)
                        OnBusy(this, System.EventArgs.Empty);
                }
            }
            catch (Exception e)
            {
                // Log exception
                logfile.writeError(this.GetType(), "GetFirwareVersion", e.Message, e.StackTrace.ToString());
                if (OnDriverError != null)
                {
                    OnDriverError(this, new DriverErrorEventArgs(0, e.Message, "GetFirmwareVersion"));
                }
            }
            finally
            {
                mblnExecuting = false;
            }
            return result;
        }

        public int GetDatabaseSize()
        {
            int result = 0;
            try
            {
                int lngSize = 0;
                string[] astrData = null;
                if (!mblnExecuting)
                {
                    mblnExecuting = true;
                    if (!mblnPropSimulation)
                    {
                        // Execute returns the highest index of the comma-split reply, so a result
                        // above 0 only guarantees two fields. If field 3 is missing, the access
                        // throws inside the try, the catch reports it, and 0 is returned.
                        if (Execute(CMD_GET_DATABASE_SIZE, ref astrData) > 0)
                        {
                            lngSize = Convert.ToInt32(astrData[3]);
                        }
                    }
                    else
                    {
                        lngSize = SIM_RSP_GET_DATABASE_SIZE;
                    }
                    result = lngSize;
                }
                else
                {
                    if (OnBusy != null)
                        OnBusy(this, System.EventArgs.Empty);
                }
            }
            catch (Exception e)
            {
                // Log exception
                logfile.writeError(this.GetType(), "GetDatabaseSize", e.Message, e.StackTrace.ToString());
                if (OnDriverError != null)
                {
                    OnDriverError(this, new DriverErrorEventArgs(0, e.Message, "GetDatabaseSize"));
                }
            }
            finally
            {
                mblnExecuting = false;
            }
            return result;
        }

        public int GetDatabaseRecordCount()
        {
            int result = 0;
            try
            {
                int lngSize = 0;
                string[] astrData = null;
                if (!mblnExecuting)
                {
                    mblnExecuting = true;
                    if (!mblnPropSimulation)
                    {
                        // Sends its own request and reads field 4 of the same kind of reply
                        // GetDatabaseSize uses, so the size and the count come from two separate
                        // exchanges. A reply with fewer than five fields throws here and returns
                        // 0.
                        if (Execute(CMD_GET_DATABASE_SIZE, ref astrData) > 0)
                        {
                            lngSize = Convert.ToInt32(astrData[4]);
                        }
                    }
                    else
                    {
                        lngSize = SIM_RSP_GET_DATABASE_RECORD_COUNT;
                    }
                    result = lngSize;
                }
                else
                {
                    if (OnBusy != null)
                        OnBusy(this, System.EventArgs.Empty);
                }
            }
            catch (Exception e)
            {
                // Log exception
                logfile.writeError(this.GetType(), "GetDatabaseRecordCout", e.Message, e.StackTrace);
                if (OnDriverError != null)
                {
                    OnDriverError(this, new DriverErrorEventArgs(0, e.Message, "GetDatabaseRecordCount"));
                }
            }
            finally
            {
                mblnExecuting = false;
            }
            return result;
        }
        /// <summary>
        /// Throws NotSupportedException to the caller, uncaught, unless OpenPort found a new enough
        /// firmware or simulation is on. A driver never opened outside simulation therefore throws.
        /// </summary>
        public void GetMeasurements(ref int RecordCount, ref DatabaseRecord[] Records)
        {
            if (mblnNewMemStruct || mblnPropSimulation)
            {
                GetMeasurements_NewMemStruct(ref RecordCount, ref Records);
            }
            else
            {
                throw new NotSupportedException("Old data structures are not supported any more");
            }
        }
        
        /// <summary>
        /// Flattens the records into nested object arrays for late-bound callers. Each record
        /// becomes an 11-slot array in DatabaseRecord field order, and slot 10 holds an array of
        /// 7-slot measurement arrays. Records and RecordCount are assigned only when Success is
        /// true after the read, so on failure the caller's values stay as they were.
        /// </summary>
        public void GetMeasurements_VBScript(ref int RecordCount, ref object[] Records)
        {
            int lngCount = 0;
            DatabaseRecord[] astrDatabaseRecord = null;
            object[] astrRecord = new object[11];
            object[] astrMeasurement = new object[7];
            object[] astrMeasurements = null;
            
            this.GetMeasurements(ref lngCount, ref astrDatabaseRecord);

            if (Success)
            {
                // Sized from the count GetMeasurements reported, not from the length of
                // astrDatabaseRecord.
                Records = new object[lngCount];
                for (int i = 0; i <= lngCount - 1; i++)
                {
                    // A fresh array per record is needed because Records[i] stores the reference;
                    // reusing one array would make every slot show the last record.
                    astrRecord = new object[11];
                    astrRecord[0] = astrDatabaseRecord[i].RecordNumber;
                    astrRecord[1] = astrDatabaseRecord[i].ModeAvailable;
                    astrRecord[2] = astrDatabaseRecord[i].Mode;
                    astrRecord[3] = astrDatabaseRecord[i].DateTimeAvailable;
                    astrRecord[4] = astrDatabaseRecord[i].DateTime;
                    astrRecord[5] = astrDatabaseRecord[i].Range;
                    astrRecord[6] = astrDatabaseRecord[i].SerialNumberAvailable;
                    astrRecord[7] = astrDatabaseRecord[i].SerialNumber;
                    astrRecord[8] = astrDatabaseRecord[i].TemperatureAvailable;
                    astrRecord[9] = astrDatabaseRecord[i].RecordCount;
                    // Slot 10 is filled only for a record with measurements; for other records it
                    // stays null in the fresh array.
                    if (astrDatabaseRecord[i].RecordCount > 0)
                    {
                        astrMeasurements = new object[astrDatabaseRecord[i].RecordCount];
                        for (int j = 0; j <= astrDatabaseRecord[i].RecordCount - 1; j++)
                        {
                            // Same reason as for the record array: each measurement slot must own
                            // its own array.
                            astrMeasurement = new object[7];
                            astrMeasurement[0] = astrDatabaseRecord[i].Measurements[j].DateTime;
                            astrMeasurement[1] = astrDatabaseRecord[i].Measurements[j].Seconds;
                            astrMeasurement[2] = astrDatabaseRecord[i].Measurements[j].ValueResistance;
                            astrMeasurement[3] = astrDatabaseRecord[i].Measurements[j].ValueTemp1;
                            astrMeasurement[4] = astrDatabaseRecord[i].Measurements[j].ValueTemp2;
                            astrMeasurement[5] = astrDatabaseRecord[i].Measurements[j].ValueTemp3;
                            astrMeasurement[6] = astrDatabaseRecord[i].Measurements[j].Valid;
                            astrMeasurements[j] = astrMeasurement;
                        }
                        astrRecord[10] = astrMeasurements;
                    }
                    else
                    {
                        if (!(astrRecord[10] == null))
                            Array.Clear(astrRecord[10] as Array, 0, astrRecord[10].ToString().Length);
                    }
                    Records[i] = astrRecord;
                }
                RecordCount = lngCount;
            }
        }

        /// <summary>
        /// Reads every stored record with one multi-line command and rebuilds them in two passes.
        /// The first pass classifies each reply row. A row whose number (column 0, from its fourth
        /// character) is above 0 is a header carrying date, time, range and serial number; the rows
        /// after it carry a seconds offset, a resistance with unit and three temperatures. The
        /// second pass turns each header and its data rows into a DatabaseRecord. Failures are
        /// logged and reported, and mblnExecuting is released in finally.
        /// </summary>
        public void GetMeasurements_NewMemStruct(ref int RecordCount, ref DatabaseRecord[] Records)
        {
            try
            {
                string[,] astrData = null;
                int lngRecord = 0;
                int lngSubRecord = 0;
                int lngActualRecord = 0;
                // Start time for the offsets. It keeps the last parsed header time, so a header
                // whose date or time is "0" reuses the time of the header before it, or OADate 0
                // for the first header.
                DateTime dteLastRecordTime = System.DateTime.FromOADate(0);
                string strDate = string.Empty;
                string strTime = string.Empty;
                string strRange = string.Empty;
                int lngTimeDelta = 0;
                string strResistance = string.Empty;
                string strTemp1 = string.Empty;
                string strTemp2 = string.Empty;
                string strTemp3 = string.Empty;
                string strSerialNumber = string.Empty;
                bool blnDateValid = false;
                MEASUREMENT_RANGE enmRange = MEASUREMENT_RANGE.MSR_UNDEFINED;
                float fltResistance = 0.0F;
                float fltTemp1 = 0.0F;
                float fltTemp2 = 0.0F;
                float fltTemp3 = 0.0F;
                MeasurementPreStruct[] astrMeasurement = null;
                int lngStart = 0;
                int lngLength = 0;
                bool blnIsNewRecord = false;
                int lngNewCount = 0;
                int lngMeasureCount = 0;
                Measurement structMeasurement = new Measurement();

                Measurement[] astrNewMeasurementStruct = null;
                DatabaseRecord structOldRecord = DatabaseRecord.CreateInstance();
                if (!mblnExecuting)
                {
                    mblnExecuting = true;
                    if (!mblnPropSimulation)
                    {
                        // ExecuteArray returns the number of reply rows; with 0 rows, neither
                        // RecordCount nor Records is assigned.
                        if (ExecuteArray(CMD_GET_ALL_DATABASE_RECORDS, ref astrData) > 0)
                        {
                            if (Extensions.GetArrayDims<string>(astrData) > 0)
                            {
                                // Dimension 0 indexes columns and dimension 1 indexes rows, so
                                // this is the last row index.
                                lngSubRecord = astrData.GetUpperBound(1);
                                astrMeasurement = new MeasurementPreStruct[lngSubRecord + 1];
                                // -1 means no header has been seen yet, so a data row before the
                                // first header does not close a group.
                                lngStart = -1;
                                for (lngMeasureCount = 0; lngMeasureCount <= lngSubRecord; lngMeasureCount++)
                                {
                                    // Val reads the leading number and gives 0 when there is none,
                                    // so a row without a number there is handled as a data row.
                                    lngRecord = Convert.ToInt32(Microsoft.VisualBasic.Conversion.Val(Microsoft.VisualBasic.Strings.Mid(astrData[0, lngMeasureCount], 4)));
                                    // A row is parsed as header or data when its number is not
                                    // negative or a header has already been seen. A negative
                                    // number before the first header sends the row to the invalid
                                    // filler in the else branch.
                                    if (lngRecord >= 0 || lngActualRecord != 0)
                                    {
                                        if (lngRecord > 0)
                                        {
                                            // start of new historic record
                                            if (lngLength > 0 && lngStart > -1)
                                            {
                                                // Closes the previous group by storing its data-row
                                                // count on that group's header row.
                                                astrMeasurement[lngStart].GroupRecordCount = lngLength;
                                                lngStart = 0;
                                                lngLength = 0;
                                            }

                                            lngActualRecord = lngRecord;
                                            // Header columns: 1 date, 2 time, 3 range text, 4
                                            // serial number.
                                            strDate = astrData[1, lngMeasureCount].Trim();
                                            strTime = astrData[2, lngMeasureCount].Trim();
                                            strRange = astrData[3, lngMeasureCount].Trim();
                                            strSerialNumber = astrData[4, lngMeasureCount].Trim();
                                            // A six-character serial gets a dash after its third
                                            // character, so "ABCDEF" becomes "ABC-DEF"; other
                                            // lengths pass through unchanged.
                                            if (strSerialNumber.Length == 6)
                                            {
                                                strSerialNumber = Microsoft.VisualBasic.Strings.Left(strSerialNumber, 3) + @"-" + Microsoft.VisualBasic.Strings.Mid(strSerialNumber, 4);
                                            }
                                            // A date or time of "0" means the record carries no
                                            // timestamp. The header is still accepted, with
                                            // DateTimeAvailable false.
                                            if (string.CompareOrdinal(strDate, "0") == 0 || string.CompareOrdinal(strTime, "0") == 0)
                                            {
                                                astrMeasurement[lngMeasureCount].DateTimeAvailable = false;
                                                blnDateValid = true;
                                            }
                                            else
                                            {
                                                // On a bad date, GetDateTimeForDateTimeString
                                                // returns the current time and clears blnDateValid,
                                                // so the header is stored as invalid.
                                                dteLastRecordTime = this.GetDateTimeForDateTimeString(strDate, strTime, ref blnDateValid);
                                                astrMeasurement[lngMeasureCount].DateTimeAvailable = blnDateValid;
                                            }
                                            if (blnDateValid)
                                            {
                                                enmRange = this.GetRangeForMeasurementString(strRange);
                                            }
                                            if (blnDateValid)
                                            {
                                                astrMeasurement[lngMeasureCount].RecordMajor = lngActualRecord;
                                                astrMeasurement[lngMeasureCount].RecordMinor = 0;
                                                astrMeasurement[lngMeasureCount].Valid = true;
                                                astrMeasurement[lngMeasureCount].DateTime = dteLastRecordTime;
                                                astrMeasurement[lngMeasureCount].Range = enmRange;
                                                astrMeasurement[lngMeasureCount].TimeDelta = 0;
                                                astrMeasurement[lngMeasureCount].ValueResistance = 0.0F;
                                                astrMeasurement[lngMeasureCount].ValueTemp1 = 0.0F;
                                                astrMeasurement[lngMeasureCount].ValueTemp2 = 0.0F;
                                                astrMeasurement[lngMeasureCount].ValueTemp3 = 0.0F;
                                                astrMeasurement[lngMeasureCount].Mode = MEASUREMENT_MODE.MSM_UNDEFINED;
                                                astrMeasurement[lngMeasureCount].SerialNumber = strSerialNumber;
                                                // The real count is written when the group closes; 0
                                                // stays for a header with no data rows.
                                                astrMeasurement[lngMeasureCount].GroupRecordCount = 0;
                                            }
                                            else
                                            {
                                                astrMeasurement[lngMeasureCount].RecordMajor = lngActualRecord;
                                                astrMeasurement[lngMeasureCount].RecordMinor = 0;
                                                astrMeasurement[lngMeasureCount].Valid = false;
                                                astrMeasurement[lngMeasureCount].DateTime = DateTime.Now;
                                                astrMeasurement[lngMeasureCount].Range = MEASUREMENT_RANGE.MSR_UNDEFINED;
                                                astrMeasurement[lngMeasureCount].TimeDelta = 0;
                                                astrMeasurement[lngMeasureCount].ValueResistance = 0.0F;
                                                astrMeasurement[lngMeasureCount].ValueTemp1 = 0.0F;
                                                astrMeasurement[lngMeasureCount].ValueTemp2 = 0.0F;
                                                astrMeasurement[lngMeasureCount].ValueTemp3 = 0.0F;
                                                astrMeasurement[lngMeasureCount].Mode = MEASUREMENT_MODE.MSM_UNDEFINED;
                                                astrMeasurement[lngMeasureCount].SerialNumber = string.Empty;
                                                astrMeasurement[lngMeasureCount].GroupRecordCount = 0;
                                            }
                                            // Marks this header as the start of the group for the
                                            // data rows that follow.
                                            lngStart = lngMeasureCount;
                                            lngLength = 0;
                                        }
                                        else
                                        {
                                            // data of a historic record
                                            lngLength = lngLength + 1;
                                            // lngLength counts the data rows since the header, so
                                            // the first data row gets GroupRecordCount 1. Column 1
                                            // is the offset in seconds from the header time.
                                            lngTimeDelta = Convert.ToInt32(Microsoft.VisualBasic.Conversion.Val(astrData[1, lngMeasureCount]));
                                            strResistance = astrData[2, lngMeasureCount].Trim();
                                            strTemp1 = astrData[3, lngMeasureCount].Trim();
                                            strTemp2 = astrData[4, lngMeasureCount].Trim();
                                            strTemp3 = astrData[5, lngMeasureCount].Trim();

                                            // Each parse runs only while the previous one
                                            // succeeded, and this call clears blnDateValid before
                                            // parsing, so one bad field marks the whole row
                                            // invalid. Skipped parses leave old values in the
                                            // locals, but the invalid branch below stores zeros
                                            // instead.
                                            fltResistance = this.GetValueResistanceForMeasurementString(strResistance, ref blnDateValid);
                                            if (blnDateValid)
                                            {
                                                fltTemp1 = this.GetValueTempForMeasurementString(strTemp1, ref blnDateValid);
                                            }
                                            if (blnDateValid)
                                            {
                                                fltTemp2 = this.GetValueTempForMeasurementString(strTemp2, ref blnDateValid);
                                            }
                                            if (blnDateValid)
                                            {
                                                fltTemp3 = this.GetValueTempForMeasurementString(strTemp3, ref blnDateValid);
                                            }
                                            if (blnDateValid)
                                            {
                                                astrMeasurement[lngMeasureCount].RecordMajor = lngActualRecord;
                                                // The row's own number is stored here. For ordinary
                                                // data rows it is 0, the same as on a header, so the
                                                // second pass tells them apart only by skipping each
                                                // header's data rows.
                                                astrMeasurement[lngMeasureCount].RecordMinor = lngRecord;
                                                astrMeasurement[lngMeasureCount].Valid = true;
                                                // Example: a header at 10:00:00 and an offset of 90
                                                // give 10:01:30.
                                                astrMeasurement[lngMeasureCount].DateTime = dteLastRecordTime.AddSeconds(lngTimeDelta);
                                                astrMeasurement[lngMeasureCount].Range = enmRange;
                                                astrMeasurement[lngMeasureCount].TimeDelta = lngTimeDelta;
                                                astrMeasurement[lngMeasureCount].ValueResistance = fltResistance;
                                                astrMeasurement[lngMeasureCount].ValueTemp1 = fltTemp1;
                                                astrMeasurement[lngMeasureCount].ValueTemp2 = fltTemp2;
                                                astrMeasurement[lngMeasureCount].ValueTemp3 = fltTemp3;
                                                astrMeasurement[lngMeasureCount].Mode = MEASUREMENT_MODE.MSM_UNDEFINED;
                                                astrMeasurement[lngMeasureCount].SerialNumber = string.Empty;
                                                astrMeasurement[lngMeasureCount].GroupRecordCount = lngLength;
                                            }
                                            else
                                            {
                                                astrMeasurement[lngMeasureCount].RecordMajor = lngActualRecord;
                                                astrMeasurement[lngMeasureCount].RecordMinor = lngRecord;
                                                astrMeasurement[lngMeasureCount].Valid = false;
                                                astrMeasurement[lngMeasureCount].DateTime = DateTime.Now;
                                                astrMeasurement[lngMeasureCount].Range = MEASUREMENT_RANGE.MSR_UNDEFINED;
                                                astrMeasurement[lngMeasureCount].TimeDelta = 0;
                                                astrMeasurement[lngMeasureCount].ValueResistance = 0.0F;
                                                astrMeasurement[lngMeasureCount].ValueTemp1 = 0.0F;
                                                astrMeasurement[lngMeasureCount].ValueTemp2 = 0.0F;
                                                astrMeasurement[lngMeasureCount].ValueTemp3 = 0.0F;
                                                astrMeasurement[lngMeasureCount].Mode = MEASUREMENT_MODE.MSM_UNDEFINED;
                                                astrMeasurement[lngMeasureCount].SerialNumber = string.Empty;
                                                astrMeasurement[lngMeasureCount].GroupRecordCount = lngLength;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Filler for a negative-numbered row before any header.
                                        // With RecordMinor 0 it still becomes a record in the
                                        // second pass, with number 0 and no measurements.
                                        astrMeasurement[lngMeasureCount].RecordMajor = 0;
                                        astrMeasurement[lngMeasureCount].RecordMinor = 0;
                                        astrMeasurement[lngMeasureCount].Valid = false;
                                        astrMeasurement[lngMeasureCount].DateTime = DateTime.Now;
                                        astrMeasurement[lngMeasureCount].Range = MEASUREMENT_RANGE.MSR_UNDEFINED;
                                        astrMeasurement[lngMeasureCount].TimeDelta = 0;
                                        astrMeasurement[lngMeasureCount].ValueResistance = 0.0F;
                                        astrMeasurement[lngMeasureCount].ValueTemp1 = 0.0F;
                                        astrMeasurement[lngMeasureCount].ValueTemp2 = 0.0F;
                                        astrMeasurement[lngMeasureCount].ValueTemp3 = 0.0F;
                                        astrMeasurement[lngMeasureCount].Mode = MEASUREMENT_MODE.MSM_UNDEFINED;
                                        astrMeasurement[lngMeasureCount].SerialNumber = string.Empty;
                                        astrMeasurement[lngMeasureCount].GroupRecordCount = 0;
                                    }
                                }
                                // Closes the last group, which no following header closed.
                                if (lngLength > 0 && lngStart > -1)
                                {
                                    astrMeasurement[lngStart].GroupRecordCount = lngLength;
                                    lngStart = 0;
                                    lngLength = 0;
                                }
                                lngNewCount = 0;
                                // Second pass: each row with RecordMinor 0 starts a
                                // DatabaseRecord, and the data rows of a header that has
                                // measurements are jumped over below.
                                for (int lngIndex = 0; lngIndex <= lngSubRecord; lngIndex++)
                                {
                                    blnIsNewRecord = astrMeasurement[lngIndex].RecordMinor == 0;
                                    if (blnIsNewRecord)
                                    {
                                        structOldRecord.RecordNumber = astrMeasurement[lngIndex].RecordMajor;
                                        structOldRecord.ModeAvailable = false;
                                        structOldRecord.DateTimeAvailable = astrMeasurement[lngIndex].DateTimeAvailable;
                                        structOldRecord.DateTime = astrMeasurement[lngIndex].DateTime;
                                        structOldRecord.Range = astrMeasurement[lngIndex].Range;
                                        // A serial of "0" is reported as not available.
                                        structOldRecord.SerialNumberAvailable = string.CompareOrdinal(astrMeasurement[lngIndex].SerialNumber, "0") != 0;
                                        structOldRecord.SerialNumber = astrMeasurement[lngIndex].SerialNumber;
                                        structOldRecord.TemperatureAvailable = true;
                                        structOldRecord.RecordCount = astrMeasurement[lngIndex].GroupRecordCount;
                                        if (structOldRecord.RecordCount > 0)
                                        {
                                            // Copies the RecordCount rows that follow the header;
                                            // the count comes from the first pass.
                                            astrNewMeasurementStruct = new Measurement[structOldRecord.RecordCount];
                                            lngMeasureCount = 0;
                                            // lngLength is reused here as the row index. It ends
                                            // one past the group's last data row, and the skip
                                            // below relies on that.
                                            for (lngLength = lngIndex + 1; lngLength <= lngIndex + structOldRecord.RecordCount; lngLength++)
                                            {
                                                structMeasurement.DateTime = astrMeasurement[lngLength].DateTime;
                                                structMeasurement.Seconds = astrMeasurement[lngLength].TimeDelta;
                                                structMeasurement.ValueResistance = astrMeasurement[lngLength].ValueResistance;
                                                structMeasurement.ValueTemp1 = astrMeasurement[lngLength].ValueTemp1;
                                                structMeasurement.ValueTemp2 = astrMeasurement[lngLength].ValueTemp2;
                                                structMeasurement.ValueTemp3 = astrMeasurement[lngLength].ValueTemp3;
                                                structMeasurement.Valid = astrMeasurement[lngLength].Valid;
                                                astrNewMeasurementStruct[lngMeasureCount] = structMeasurement;
                                                lngMeasureCount = lngMeasureCount + 1;
                                            }
                                        }
                                        else
                                        {
                                            // A record without measurements gets null, so the
                                            // array already stored in the previous record stays
                                            // as it is.
                                            astrNewMeasurementStruct = null;
                                            lngMeasureCount = 0;
                                        }
                                        structOldRecord.Measurements = astrNewMeasurementStruct;
                                        // Grows the array by one per record. Resize keeps earlier
                                        // entries, and because the target is always lngNewCount +
                                        // 1, Records ends with exactly RecordCount elements
                                        // whatever length it had on entry.
                                        Array.Resize(ref Records, lngNewCount + 1);
                                        // structOldRecord is a struct, so this stores a copy, and
                                        // reusing the variable does not change stored records.
                                        // Measurements is a reference, which is why each record
                                        // with measurements gets a new array.
                                        Records[lngNewCount] = structOldRecord;
                                        lngNewCount++;
                                        // skip the records of this historic record
                                        if (lngMeasureCount > 0)
                                        {
                                            // lngLength is one past the last data row, so lngIndex
                                            // becomes that last row and the loop increment moves
                                            // on to the next header. Without this skip, every data
                                            // row (RecordMinor 0) would also become a record.
                                            lngIndex = lngLength - 1;
                                        }
                                    }
                                }
                                RecordCount = lngNewCount;
                            }
                            else
                            {
                                // Reached when ExecuteArray reported rows but the table has no
                                // dimensions.
                                RecordCount = 0;
                            }
                        }
                    }
                    else
                    {
                        // Simulation: create dummy records
                        RecordCount = 3;
                        // Simulation always yields three records with one measurement each, all
                        // stamped with the current time.
                        Records = new DatabaseRecord[RecordCount];
                        structMeasurement.ValueResistance = 0.0062F;
                        structMeasurement.ValueTemp1 = 20;
                        structMeasurement.ValueTemp2 = 23;
                        structMeasurement.ValueTemp3 = 29;
                        structMeasurement.Seconds = 0;
                        structMeasurement.DateTime = DateTime.Now;
                        structMeasurement.Valid = true;
                        astrNewMeasurementStruct = new Measurement[1];
                        astrNewMeasurementStruct[0] = structMeasurement;
                        Records[0].RecordCount = 1;
                        Records[0].Measurements = (Measurement[])Microsoft.VisualBasic.Compatibility.VB6.Support.CopyArray(astrNewMeasurementStruct);
                        Records[0].RecordNumber = 1;
                        Records[0].Range = MEASUREMENT_RANGE.MSR_10A;
                        Records[0].DateTime = DateTime.Now;
                        Records[0].ModeAvailable = false;
                        Records[0].DateTimeAvailable = true;
                        Records[0].SerialNumber = "523-34S";
                        Records[0].SerialNumberAvailable = true;
                        Records[0].TemperatureAvailable = true;
                        Records[0].Mode = MEASUREMENT_MODE.MSM_UNDEFINED;
                        // Record 1 - high resistance
                        structMeasurement.ValueResistance = 0.000566F;
                        astrNewMeasurementStruct = new Measurement[1];
                        astrNewMeasurementStruct[0] = structMeasurement;
                        Records[1].RecordCount = 1;
                        Records[1].Measurements = (Measurement[])Microsoft.VisualBasic.Compatibility.VB6.Support.CopyArray(astrNewMeasurementStruct);
                        Records[1].RecordNumber = 2;
                        Records[1].Range = MEASUREMENT_RANGE.MSR_20A_WR50;
                        Records[1].DateTime = DateTime.Now;
                        Records[1].ModeAvailable = false;
                        Records[1].DateTimeAvailable = true;
                        Records[1].SerialNumber = "523-34S";
                        Records[1].SerialNumberAvailable = true;
                        Records[1].TemperatureAvailable = true;
                        Records[1].Mode = MEASUREMENT_MODE.MSM_UNDEFINED;
                        // Record 2 - low resistance
                        structMeasurement.ValueResistance = 0.000277F;
                        astrNewMeasurementStruct = new Measurement[1];
                        astrNewMeasurementStruct[0] = structMeasurement;
                        Records[2].RecordCount = 1;
                        Records[2].Measurements = astrNewMeasurementStruct;
                        Records[2].RecordNumber = 3;
                        Records[2].Range = MEASUREMENT_RANGE.MSR_10A;
                        Records[2].DateTime = DateTime.Now;
                        Records[2].ModeAvailable = false;
                        Records[2].DateTimeAvailable = true;
                        Records[2].SerialNumber = "523-34S";
                        Records[2].SerialNumberAvailable = true;
                        Records[2].TemperatureAvailable = true;
                        Records[2].Mode = MEASUREMENT_MODE.MSM_UNDEFINED;
                    }
                }
                else
                {
                    if (OnBusy != null)
                        OnBusy(this, System.EventArgs.Empty);
                }
            }
            catch (Exception e)
            {
                // Log exception
                logfile.writeError(this.GetType(), "GetMeasurements", e.Message, e.StackTrace);
                if (OnDriverError != null)
                {
                    OnDriverError(this, new DriverErrorEventArgs(null, e.Message, "GetMeasurements"));
                }
            }
            finally
            {
                mblnExecuting = false;
            }
        }

        /// <summary>
        /// Returns one record line by index after checking the index against the device's record
        /// count. An index at or beyond the count returns an empty string without sending anything.
        /// </summary>
        public string GetDatabaseRecord(int Record)
        {
            string result = string.Empty;
            try
            {
                int lngCount = 0;
                string strCommand = string.Empty;
                string strResponse = string.Empty;

                if (!mblnPropSimulation)
                {
                    // Fetched before claiming mblnExecuting, because GetDatabaseRecordCount claims
                    // and releases the same flag and would otherwise find it set and raise OnBusy.
                    lngCount = this.GetDatabaseRecordCount();
                }
                else
                {
                    lngCount = 3;
                }

                if (!mblnExecuting)
                {
                    mblnExecuting = true;
                    if (!mblnPropSimulation)
                    {
                        if (Record < lngCount)
                        {
                            // ExecuteSimple removes this exact text from the start of the reply
                            // when the device echoes it, so the result starts after the echoed
                            // command.
                            strCommand = "GM," + Record.ToString();
                            strResponse = ExecuteSimple(strCommand);
                            if (strResponse.Length > 0)
                            {
                                result = strResponse;
                            }
                        }
                        else
                        {
                            result = string.Empty;
                        }
                    }
                    else
                    {
                        // Simulation returns fixed lines for indices 0 to 2 and an empty string
                        // for any other index.
                        switch (Record)
                        {
                            case 0:
                                {
                                    result = "GM  3,  1.240 mOhm 1A ";
                                    break;
                                }
                            case 1:
                                {
                                    result = "GM  2,  1.247 mOhm 1A ";
                                    break;
                                }
                            case 2:
                                {
                                    result = "GM  1,  1.239 mOhm 1A ";
                                    break;
                                }
                            default:
                                {
                                    result = string.Empty;
                                    break;
                                }
                        }
                    }
                }
                else
                {
                    if (OnBusy != null)
                        OnBusy(this, System.EventArgs.Empty);
                }
            }
            catch (Exception e)
            {
                // Log exception
                logfile.writeError(this.GetType(), "GetDatabaseRecord", e.Message, e.StackTrace);
                if (OnDriverError != null)
                {
                    OnDriverError(this, new DriverErrorEventArgs(null, e.Message, "GetDatabaseRecord"));
                }
            }
            finally
            {
                mblnExecuting = false;
            }
            return result;
        }

        /// <summary>
        /// Sends the clear command and waits for its status line; the outcome shows only through
        /// Success and ResponseCode. In simulation nothing is sent and neither value changes.
        /// </summary>
        public void ClearDatabase()
        {
            try
            {
                string strCommand = String.Empty;
                if (!mblnExecuting)
                {
                    mblnExecuting = true;
                    if (!mblnPropSimulation)
                    {
                        strCommand = CMD_CLEAR_DATABASE;
                        Send(strCommand, true);
                    }
                }
                else
                {
                    if (OnBusy != null)
                        OnBusy(this, System.EventArgs.Empty);
                }
            }
            catch (Exception e)
            {
                // Log exception
                logfile.writeError(this.GetType(), "ClearDatabase", e.Message, e.StackTrace);
                if (OnDriverError != null)
                {
                    OnDriverError(this, new DriverErrorEventArgs(null, e.Message, "ClearDatabase"));
                }
            }
            finally
            {
                mblnExecuting = false;
            }
        }

        public void SetAutomaticShutDown(bool Enabled)
        {
            try
            {
                string strCommand = String.Empty;
                if (!mblnExecuting)
                {
                    mblnExecuting = true;
                    if (!mblnPropSimulation)
                    {
                        // Enabled true gives 0, and false gives Math.Abs(-1) = 1, so the command
                        // is "SD 0" to enable and "SD 1" to disable.
                        strCommand = "SD " + Math.Abs((Enabled == false ? -1 : 0)).ToString();
                        Send(strCommand, true);
                    }
                }
                else
                {
                    if (OnBusy != null)
                        OnBusy(this, System.EventArgs.Empty);
                }
            }
            catch (Exception e)
            {
                // Log exception
                logfile.writeError(this.GetType(), "SetAutomaticShutdown", e.Message, e.StackTrace);
                if (OnDriverError != null)
                {
                    OnDriverError(this, new DriverErrorEventArgs(null, e.Message, "SetAutomaticShutdown"));
                }
            }
            finally
            {
                mblnExecuting = false;
            }
        }

        /// <summary>
        /// Writes a new serial number in two steps: enable the extended command mode, then send
        /// "SS@" plus the number, each waiting for the OK status. Key must parse, in the current
        /// culture, to today's date; otherwise nothing is sent. A Key that does not parse throws
        /// inside the try and is reported through OnDriverError.
        /// </summary>
        public void XXSetSerialNumber(string Key, string SerialNumber)
        {
            try
            {
                string strCommand = string.Empty;
                strCommand = "SS@" + SerialNumber;
                if (!mblnExecuting)
                {
                    mblnExecuting = true;
                    if ((System.DateTime.Parse(Key) == System.DateTime.Today) && !mblnPropSimulation)
                    {
                        // Send returns true only for the exact OK line; the ResponseCode test adds
                        // that the parsed code is RSP_OK.
                        if (Send(CMD_SET_EXTENDED_COMMAND_MODE, true) && ResponseCode == RESPONSE.RSP_OK)
                        {
                            Send(strCommand, true);
                        }
                    }
                }
                else
                {
                    if (OnBusy != null)
                        OnBusy(this, System.EventArgs.Empty);
                }
            }
            catch (Exception e)
            {
                // Log exception
                logfile.writeError(this.GetType(), "XXSetSerialNumber", e.Message, e.StackTrace);
                if (OnDriverError != null)
                {
                    OnDriverError(this, new DriverErrorEventArgs(null, e.Message, "XXSetSerialNumber"));
                }
            }
            finally
            {
                mblnExecuting = false;
            }
        }

        /// <summary>
        /// Inverse of GetRangeForMeasurementString: each text here parses back to the same member
        /// there. MSR_UNDEFINED and values outside the enum give an empty string.
        /// </summary>
        public string GetRangeString(MEASUREMENT_RANGE Range)
        {
            string result = string.Empty;
            try
            {
                string strRange = string.Empty;
                if (Range == MEASUREMENT_RANGE.MSR_50A_WR50)
                {
                    strRange = "50A WR50";
                }
                else if (Range == MEASUREMENT_RANGE.MSR_40A_WR50)
                {
                    strRange = "40A WR50";
                }
                else if (Range == MEASUREMENT_RANGE.MSR_30A_WR50)
                {
                    strRange = "30A WR50";
                }
                else if (Range == MEASUREMENT_RANGE.MSR_25A_WR50)
                {
                    strRange = "25A WR50";
                }
                else if (Range == MEASUREMENT_RANGE.MSR_20A_WR50)
                {
                    strRange = "20A WR50";
                }
                else if (Range == MEASUREMENT_RANGE.MSR_10A_WR50)
                {
                    strRange = "10A WR50";
                }
                else if (Range == MEASUREMENT_RANGE.MSR_10A_REVERSAL)
                {
                    strRange = "10Ax";
                }
                else if (Range == MEASUREMENT_RANGE.MSR_10A)
                {
                    strRange = "10A";
                }
                else if (Range == MEASUREMENT_RANGE.MSR_5A_WR50)
                {
                    strRange = "5A WR50";
                }
                else if (Range == MEASUREMENT_RANGE.MSR_1A_REVERSAL)
                {
                    strRange = "1Ax";
                }
                else if (Range == MEASUREMENT_RANGE.MSR_1A)
                {
                    strRange = "1A";
                }
                else if (Range == MEASUREMENT_RANGE.MSR_100MA)
                {
                    strRange = "0.1A";
                }
                else if (Range == MEASUREMENT_RANGE.MSR_10MA)
                {
                    strRange = "10mA";
                }
                else if (Range == MEASUREMENT_RANGE.MSR_LESS_1MA)
                {
                    strRange = "<1mA";
                }
                else
                {
                    strRange = string.Empty;
                }
                result = strRange;
            }
            catch (Exception e)
            {
                // Log exception
                logfile.writeError(this.GetType(), "GetRangeString", e.Message, e.StackTrace);
                if (OnDriverError != null)
                {
                    OnDriverError(this, new DriverErrorEventArgs(null, e.Message, "GetRangeString"));
                }
            }
            return result;
        }
        
        /// <summary>
        /// Formats a resistance with five significant digits. The magnitude picks an engineering
        /// prefix (n, u, m, none, k, M, G) and a pattern with one, two or three integer digits.
        /// Each threshold is 9.99995 times a power of ten, the point where rounding to the
        /// pattern's decimals would carry into an extra digit, so such values move on to the next
        /// pattern.
        /// </summary>
        public string FormatNumber(float Value, bool ExpForm)
        {
            string result = string.Empty;
            try
            {
                string strFormat = string.Empty;
                int lngFactor = 0;
                string strUnit = string.Empty;
                float fltValue = 0.0F;
                string strRetval = string.Empty;
                fltValue = Math.Abs(Value);
                // Example: 0.0062 first fits below 0.00999995, which gives "0.0000" and factor -3.
                // Then 0.0062 × 10^3 formats as "6.2000", and the result is " 6.2000 mOhm".
                if (fltValue < 9.99995E-09)
                {
                    strFormat = @"0.0000";
                    lngFactor = -9;
                }
                else if (fltValue < 9.99995E-08)
                {
                    strFormat = @"00.000";
                    lngFactor = -9;
                }
                else if (fltValue < 9.99995E-07)
                {
                    strFormat = @"000.00";
                    lngFactor = -9;
                }
                else if (fltValue < 9.99995E-06)
                {
                    strFormat = @"0.0000";
                    lngFactor = -6;
                }
                else if (fltValue < 9.99995E-05)
                {
                    strFormat = @"00.000";
                    lngFactor = -6;
                }
                else if (fltValue < 0.000999995)
                {
                    strFormat = @"000.00";
                    lngFactor = -6;
                }
                else if (fltValue < 0.00999995)
                {
                    strFormat = @"0.0000";
                    lngFactor = -3;
                }
                else if (fltValue < 0.0999995)
                {
                    strFormat = @"00.000";
                    lngFactor = -3;
                }
                else if (fltValue < 0.999995)
                {
                    strFormat = @"000.00";
                    lngFactor = -3;
                }
                else if (fltValue < 9.99995)
                {
                    strFormat = @"0.0000";
                    lngFactor = 0;
                }
                else if (fltValue < 99.9995)
                {
                    strFormat = @"00.000";
                    lngFactor = 0;
                }
                else if (fltValue < 999.995)
                {
                    strFormat = @"000.00";
                    lngFactor = 0;
                }
                else if (fltValue < 9999.95)
                {
                    strFormat = @"0.0000";
                    lngFactor = 3;
                }
                else if (fltValue < 99999.5)
                {
                    strFormat = @"00.000";
                    lngFactor = 3;
                }
                else if (fltValue < 999995.0)
                {
                    strFormat = @"000.00";
                    lngFactor = 3;
                }
                else if (fltValue < 9999950.0)
                {
                    strFormat = @"0.0000";
                    lngFactor = 6;
                }
                else if (fltValue < 99999500.0)
                {
                    strFormat = @"00.000";
                    lngFactor = 6;
                }
                else if (fltValue < 999995000.0)
                {
                    strFormat = @"000.00";
                    lngFactor = 6;
                }
                else
                {
                    strFormat = @"0.0000";
                    lngFactor = 9;
                }
                if (ExpForm)
                {
                    // The exponent form formats the raw value with the chosen pattern plus an
                    // exponent and does not use the prefix factor.
                    strRetval = Artinsoft.VB6.Utils.StringsHelper.Format(Value, strFormat + @"E+0");
                }
                else
                {
                    if (lngFactor == -9)
                    {
                        strUnit = "n";
                    }
                    else if (lngFactor == -6)
                    {
                        strUnit = "u";
                    }
                    else if (lngFactor == -3)
                    {
                        strUnit = "m";
                    }
                    else if (lngFactor == 0)
                    {
                        strUnit = string.Empty;
                    }
                    else if (lngFactor == 3)
                    {
                        strUnit = "k";
                    }
                    else if (lngFactor == 6)
                    {
                        strUnit = "M";
                    }
                    else if (lngFactor == 9)
                    {
                        strUnit = "G";
                    }
                    else
                    {
                        strUnit = " ";
                    }
                    // Multiplying by 10^-lngFactor brings the value into the prefix's range;
                    // factor -3, for example, multiplies by 1000.
                    strRetval = Artinsoft.VB6.Utils.StringsHelper.Format(Value * Math.Pow(10, -lngFactor), strFormat) + " " + strUnit + "Ohm";
                    // Positive values get a leading space where negative values have the minus
                    // sign, so both come out the same width.
                    if (!strRetval.StartsWith("-"))
                    {
                        strRetval = " " + strRetval;
                    }
                }
                result = strRetval;
                return result;
            }
            catch (Exception e)
            {
                logfile.writeError(this.GetType(), "FormatNumber", e.Message, e.StackTrace);
                if (OnDriverError != null)
                {
                    OnDriverError(this, new DriverErrorEventArgs(null, e.Message, "FormatNumber"));
                }
                return result;
            }
        }
        
        /// <summary>
        /// Removes every double quote, then surrounding spaces; a value written as "42" in quotes
        /// with spaces around it gives 42.
        /// </summary>
        private string TrimValue(string strText)
        {
            string result = string.Empty;
            try
            {
                result = Microsoft.VisualBasic.Strings.Replace(strText, "\"", string.Empty, 1, -1, Microsoft.VisualBasic.CompareMethod.Binary).Trim();
            }
            catch (Exception e)
            {
                // Log exception
                logfile.writeError(this.GetType(), "TrimValue", e.Message, e.StackTrace);
                OnDriverError(this, new DriverErrorEventArgs(null, e.Message, "TrimValue"));
            }
            return result;
        }
        
        /// <summary>
        /// Sends a command, reads one line, removes an echoed copy of the command from its start
        /// and splits the rest at commas into astrData. The result is the highest index, one less
        /// than the field count: "a,b,c" gives 2, and a reply without a comma gives 0, which
        /// callers treat as failure. With blnCheckResponse, a second line must be exactly
        /// RSP_MSG_OK or the result becomes 0, though astrData stays filled.
        /// </summary>
        private int Execute(string strCommand, ref string[] astrData, bool blnCheckResponse, bool blnExtractCommand)
        {
            int result = 0;
            try
            {
                string strData = string.Empty;
                if (Send(strCommand))
                {
                    if (Receive(ref strData))
                    {
                        if (blnExtractCommand)
                        {
                            // Left compares the first strCommand.Length characters. If a comma
                            // follows the echo, field 0 of the split is empty and the first value
                            // lands at index 1.
                            if (Microsoft.VisualBasic.Strings.Left(strData, strCommand.Length) == strCommand)
                            {
                                strData = Microsoft.VisualBasic.Strings.Mid(strData, strCommand.Length + 1);
                            }
                        }
                        astrData = strData.Split (',');
                        result = astrData.GetUpperBound(0);
                        if (blnCheckResponse)
                        {
                            if (Receive(ref strData))
                            {
                                if (strData != RSP_MSG_OK)
                                {
                                    result = 0;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Log exception
                logfile.writeError(this.GetType(), "Execute", e.Message, e.StackTrace);
                if (OnDriverError != null)
                {
                    OnDriverError(this, new DriverErrorEventArgs(null, e.Message, "Execute"));
                }
            }
            return result;
        }
        
        private int Execute(string strCommand, ref string[] astrData, bool blnCheckResponse)
        {
            return Execute(strCommand, ref astrData, blnCheckResponse, true);
        }

        /// <summary>
        /// Default form: no status line is awaited, and the echo is removed.
        /// </summary>
        private int Execute(string strCommand, ref string[] astrData)
        {
            return Execute(strCommand, ref astrData, false, true);
        }

        /// <summary>
        /// Same exchange as Execute, but returns the reply text after the echo. With
        /// blnCheckResponse, a status other than RSP_MSG_OK turns the result into an empty string.
        /// </summary>
        private string ExecuteSimple(string strCommand, bool blnCheckResponse, bool blnExtractCommand)
        {
            string result = string.Empty;
            try
            {
                string strData = string.Empty;

                if (Send(strCommand))
                {
                    if (Receive(ref strData))
                    {
                        if (blnExtractCommand)
                        {
                            if (Microsoft.VisualBasic.Strings.Left(strData, strCommand.Length) == strCommand)
                            {
                                strData = Microsoft.VisualBasic.Strings.Mid(strData, strCommand.Length + 1);
                            }
                        }
                        result = strData;
                        if (blnCheckResponse)
                        {
                            if (Receive(ref strData))
                            {
                                if (strData != RSP_MSG_OK)
                                {
                                    result = string.Empty;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Log exception
                logfile.writeError(this.GetType(), "ExecuteSimple", e.Message, e.StackTrace);
                if (OnDriverError != null)
                {
                    OnDriverError(this, new DriverErrorEventArgs(null, e.Message, "ExecuteSimple"));
                }
            }
            return result;
        }
        
        private string ExecuteSimple(string strCommand, bool blnCheckResponse)
        {
            return ExecuteSimple(strCommand, blnCheckResponse, true);
        }

        private string ExecuteSimple(string strCommand)
        {
            return ExecuteSimple(strCommand, false, true);
        }

        /// <summary>
        /// Sends a command and collects its multi-line reply into a table indexed [column, row]. It
        /// returns the row count, or 0 on any failure, in which case astrData stays null.
        /// </summary>
        private int ExecuteArray(string strCommand, ref string[,] astrData)
        {
            int lngCount = 0;
            astrData = null;
            try
            {
                string[] strRows = null;
                string[] strCols = null;

                int lngPos = 0;
                int lngRow = 0;
                int lngCol = 0;
                lngPos = strCommand.IndexOf(' ') + 1;
                if (lngPos > 0)
                {
                    Extensions.Left(strCommand, lngPos - 1);
                }

                if (Send(strCommand))
                {
                    if (ReceiveArray(ref strRows))
                    {
                        if (Extensions.GetArrayDims<string>(strRows) > 0)
                        {
                            // The column count comes from the widest row, so a header with
                            // fewer fields than its data rows fits. Shorter rows leave null
                            // entries.
                            astrData = new string[System.Linq.Enumerable.Max(strRows, strRow => strRow.Split(',').Length), strRows.Length];
                            for (lngRow = 0; lngRow <= strRows.GetUpperBound(0); lngRow++)
                            {
                                strCols = strRows[lngRow].Split(',');
                                for (lngCol = 0; lngCol <= strCols.GetUpperBound(0); lngCol++)
                                {
                                    // Example: rows "a,b" and "c,d,e" give a 3-by-2 table whose
                                    // entry [2, 0] is null.
                                    astrData[lngCol, lngRow] = strCols[lngCol];
                                }
                            }
                            // After the loop, lngRow equals the number of rows read.
                            lngCount = lngRow;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Log exception
                logfile.writeError(this.GetType(), "ExecuteArray", e.Message, e.StackTrace);
                if (OnDriverError != null)
                {
                    OnDriverError(this, new DriverErrorEventArgs(null, e.Message, "ExecuteArray"));
                }
            }
            return lngCount;
        }

        /// <summary>
        /// Forwards a sent command to OnTraceSend and, when TraceFileName is set, to that file with
        /// a "CMD: " prefix. Nothing happens when Trace is off or the text is empty.
        /// </summary>
        private void TraceSend_Renamed(string strData)
        {
            try
            {
                if (mblnPropTrace)
                {
                    if (strData.Length > 0)
                    {

                        if (OnTraceSend != null)
                        {
                            OnTraceSend(this, new TraceEventArgs(strData));
                        }

                        if (mstrPropTraceFileName.Length > 0)
                        {
                            WriteToLogFile(mstrPropTraceFileName, "CMD: " + strData);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Log exception
                logfile.writeError(this.GetType(), "TraceSend_Renamed", e.Message, e.StackTrace);
                if (OnDriverError != null)
                {
                    OnDriverError(this, new DriverErrorEventArgs(null, e.Message, "TraceSend_Renamed"));
                }
            }
        }
        
        /// <summary>
        /// Counterpart of TraceSend_Renamed for received lines, with an "RSP: " prefix in the file.
        /// </summary>
        private void TraceReceive_Renamed(string strData)
        {
            try
            {
                if (mblnPropTrace)
                {
                    if (strData.Length > 0)
                    {
                        if (OnTraceReceive != null)
                        {
                            OnTraceReceive(this, new TraceEventArgs(strData));
                        }

                        if (mstrPropTraceFileName.Length > 0)
                        {
                            WriteToLogFile(mstrPropTraceFileName, "RSP: " + strData);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Log exception
                logfile.writeError(this.GetType(), "TraceReceive_Renamed", e.Message, e.StackTrace);
                if (OnDriverError != null)
                {
                    OnDriverError(this, new DriverErrorEventArgs(null, e.Message, "TraceReceive_Renamed"));
                }
            }
        }

        /// <summary>
        /// Appends one timestamped line and closes the file again on every call, so the file is not
        /// held open between trace lines. It always uses VB file number 1, and any failure ends in
        /// the catch without being reported.
        /// </summary>
        private void WriteToLogFile(string strLogFile, string strMessage)
        {
            try
            {
                Microsoft.VisualBasic.FileSystem.FileOpen(1, strLogFile, Microsoft.VisualBasic.OpenMode.Append, Microsoft.VisualBasic.OpenAccess.Write, Microsoft.VisualBasic.OpenShare.Default, -1);
                // The timestamp is day.month.year with 24-hour time, followed by two spaces before
                // the message.
                Microsoft.VisualBasic.FileSystem.PrintLine(1, System.DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss  ") + strMessage);
                {
                    int[] argFileNumbers = new int[] { 1 };
                    Microsoft.VisualBasic.FileSystem.FileClose(argFileNumbers);
                }
            }
            catch (Exception)
            {
                Artinsoft.VB6.Utils.NotUpgradedHelper.NotifyNotUpgradedElement("Resume in On-Error-Resume-Next Block");
            }
        }

        /// <summary>
        /// Parses a status line of the form '*', code, space, text into a RESPONSE. For "*0 ok",
        /// InStr from position 2 finds the space at 3 and Mid(2, 1) gives "0", so the result is
        /// RSP_OK; "*7 ..." gives RSP_PROTOCOL. A line that does not start with '*', has no space
        /// or has a non-numeric code gives RSP_UNKNOWN_CODE. RSP_NO_FIRMWARE is returned only when
        /// an exception occurs.
        /// </summary>
        private RESPONSE GetResponseCode(string strData)
        {
            RESPONSE result = RESPONSE.RSP_NO_FIRMWARE;
            RESPONSE enmResponse = RESPONSE.RSP_OK;
            int lngPos = 0;
            string strCode = string.Empty;
            try
            {
                enmResponse = RESPONSE.RSP_UNKNOWN_CODE;
                if (strData.StartsWith("*"))
                {
                    lngPos = Microsoft.VisualBasic.Strings.InStr(2, strData, " ", Microsoft.VisualBasic.CompareMethod.Binary);
                    if (lngPos > 0)
                    {
                        strCode = Microsoft.VisualBasic.Strings.Mid(strData, 2, lngPos - 2);
                        double value;
                        // The numeric check uses the current culture, the same rules as the
                        // Double.Parse that follows it.
                        if (double.TryParse(strCode, NumberStyles.Number, NumberFormatInfo.CurrentInfo, out value))
                        {
                            enmResponse = (RESPONSE)Convert.ToInt32(Double.Parse(strCode));
                        }
                    }
                }
                result = enmResponse;
            }
            catch (Exception e)
            {
                logfile.writeError(this.GetType(), "GetResponseCode", e.Message, e.StackTrace);
            }
            return result;
        }

        /// <summary>
        /// Reads the serial number again and compares it exactly, case included, with the given
        /// one. It drops only the two command letters, then strips quotes and surrounding spaces.
        /// </summary>
        private bool CheckSerialNumber(string strSerialNumber)
        {
            bool result = false;
            try
            {
                string strCurrentSN = string.Empty;
                string strData = string.Empty;
                if (Send(CMD_GET_SERIAL_NUMBER, false, false))
                {
                    if (Receive(ref strData, false))
                    {
                        strCurrentSN = TrimValue(Microsoft.VisualBasic.Strings.Mid(strData, CMD_GET_SERIAL_NUMBER.Length + 1));
                    }
                }
                result = strCurrentSN == strSerialNumber;
            }
            catch (Exception e)
            {
                // Log exception
                logfile.writeError(this.GetType(), "CheckSerialNumber", e.Message, e.StackTrace);
                if (OnDriverError != null)
                {
                    OnDriverError(this, new DriverErrorEventArgs(null, e.Message, "CheckSerialNumber"));
                }
            }
            return result;
        }
        
        /// <summary>
        /// Splits text at its second space into value with unit and range. For "1.240 mOhm 1A", the
        /// first space is at 1-based position 6 and InStr from 7 finds the second at 11; Left takes
        /// 10 characters ("1.240 mOhm") and Mid starts at 12 ("1A"). With fewer than two spaces,
        /// both out parameters stay unchanged.
        /// </summary>
        private void SplitValueRange(string strText, ref string strValue, ref string strRange)
        {
            try
            {
                int lngPos = 0;
                lngPos = strText.IndexOf(' ') + 1;
                if (lngPos > 0)
                {
                    lngPos = Microsoft.VisualBasic.Strings.InStr(lngPos + 1, strText, " ", Microsoft.VisualBasic.CompareMethod.Binary);
                    if (lngPos > 0)
                    {
                        strValue = Microsoft.VisualBasic.Strings.Left(strText, lngPos - 1).Trim();
                        strRange = Microsoft.VisualBasic.Strings.Mid(strText, lngPos + 1).Trim();
                    }
                }
            }
            catch (Exception e)
            {
                // Log exception
                logfile.writeError(this.GetType(), "SplitValueRange", e.Message, e.StackTrace);
                if (OnDriverError != null)
                {
                    OnDriverError(this, new DriverErrorEventArgs(null, e.Message, "SplitValueRange"));
                }
            }
        }
        
        /// <summary>
        /// Returns the power of ten for a unit such as "mOhm". "ohm" is removed ignoring case, so
        /// "mOhm" becomes "m" and gives -3. The switch itself is case-sensitive, so prefixes other
        /// than u, m, k or none, including n and M, fall through to 0.
        /// </summary>
        private int GetFactorForMeasurementUnit(string strUnit)
        {
            int result = 0;
            try
            {
                int lngFactor = 0;
                strUnit = Microsoft.VisualBasic.Strings.Replace(strUnit, "ohm", string.Empty, 1, -1, Microsoft.VisualBasic.CompareMethod.Text).Trim();
                switch (strUnit)
                {
                    case "u":
                        {
                            lngFactor = -6;
                            break;
                        }
                    case "m":
                        {
                            lngFactor = -3;
                            break;
                        }
                    case "":
                        {
                            lngFactor = 0;
                            break;
                        }
                    case "k":
                        {
                            lngFactor = 3;
                            break;
                        }
                }
                result = lngFactor;
            }
            catch (Exception e)
            {
                // Log exception
                logfile.writeError(this.GetType(), "GetFactorForMeasurementUnit", e.Message, e.StackTrace);
                if (OnDriverError != null)
                {
                    OnDriverError(this, new DriverErrorEventArgs(null, e.Message, "GetFactorForMeasurementUnit"));
                }
            }
            return result;
        }
        
        /// <summary>
        /// Accepts a string when each character either passes double.TryParse on its own or is '.'
        /// or '-'. So "-1.5" passes and "1e3" fails. The order and count of signs and points are
        /// not checked, and an empty string passes because the loop never runs.
        /// </summary>
        private bool StringIsNumeric(string strText)
        {
            Microsoft.VisualBasic.Compatibility.VB6.FixedLengthString strChar = new Microsoft.VisualBasic.Compatibility.VB6.FixedLengthString(1);
            bool blnValid = true;

            for (int i = 1; i <= strText.Length; i++)
            {
                strChar.Value = Microsoft.VisualBasic.Strings.Mid(strText, i, 1);
                double value;
                if (!double.TryParse(strChar.Value, NumberStyles.Number, NumberFormatInfo.CurrentInfo, out value) && strChar.Value != "." && strChar.Value != "-")
                {
                    blnValid = false;
                    break;
                }
            }
            return blnValid;
        }

        /// <summary>
        /// Parses "number unit" into a scaled value: "1.240 mOhm" splits into "1.240" and "mOhm",
        /// the factor is -3, and the result is 0.00124. A number that fails StringIsNumeric gives 0
        /// with blnValid false.
        /// </summary>
        private float GetValueForMeasurementString(string strValue, ref bool blnValid)
        {
            float result = 0.0F;
            try
            {
                int lngPos = 0;
                string strValStr = string.Empty;
                string strUnit = string.Empty;
                float fltValue = 0.0F;
                int lngFactor = 0;
                float fltResult = 0.0F;
                blnValid = false;
                lngPos = strValue.Trim().IndexOf(' ') + 1;
                if (lngPos > 0)
                {
                    strValStr = Microsoft.VisualBasic.Strings.Left(strValue, lngPos - 1).Trim();
                    strUnit = Microsoft.VisualBasic.Strings.Mid(strValue, lngPos + 1).Trim();
                }
                else
                {
                    strValStr = strValue.Trim();
                    strUnit = string.Empty;
                }
                if (StringIsNumeric(strValStr))
                {
                    fltValue = Extensions.CFloat(strValStr);
                    lngFactor = GetFactorForMeasurementUnit(strUnit);
                    fltResult = (float)(fltValue * Math.Pow(10, lngFactor));
                    blnValid = true;
                }
                result = fltResult;
            }
            catch (Exception e)
            {
                // Log exception
                logfile.writeError(this.GetType(), "GetValueForMeasurementString", e.Message, e.StackTrace);
                if (OnDriverError != null)
                {
                    OnDriverError(this, new DriverErrorEventArgs(null, e.Message, "GetValueForMeasurementString"));
                }
            }
            return result;
        }
        
        private MEASUREMENT_RANGE GetRangeForMeasurementString(string strRange)
        {
            MEASUREMENT_RANGE result = MEASUREMENT_RANGE.MSR_UNDEFINED;
            try
            {
                MEASUREMENT_RANGE enmRange = MEASUREMENT_RANGE.MSR_UNDEFINED;
                switch (strRange)
                {
                    case "50A WR50":
                        {
                            enmRange = MEASUREMENT_RANGE.MSR_50A_WR50;
                            break;
                        }
                    case "40A WR50":
                        {
                            enmRange = MEASUREMENT_RANGE.MSR_40A_WR50;
                            break;
                        }
                    case "30A WR50":
                        {
                            enmRange = MEASUREMENT_RANGE.MSR_30A_WR50;
                            break;
                        }
                    case "25A WR50":
                        {
                            enmRange = MEASUREMENT_RANGE.MSR_25A_WR50;
                            break;
                        }
                    case "20A WR50":
                        {
                            enmRange = MEASUREMENT_RANGE.MSR_20A_WR50;
                            break;
                        }
                    case "10A WR50":
                        {
                            enmRange = MEASUREMENT_RANGE.MSR_10A_WR50;
                            break;
                        }
                    case "10Ax":
                        {
                            enmRange = MEASUREMENT_RANGE.MSR_10A_REVERSAL;
                            break;
                        }
                    case "10A":
                        {
                            enmRange = MEASUREMENT_RANGE.MSR_10A;
                            break;
                        }
                    case "5A WR50":
                        {
                            enmRange = MEASUREMENT_RANGE.MSR_5A_WR50;
                            break;
                        }
                    case "1Ax":
                        {
                            enmRange = MEASUREMENT_RANGE.MSR_1A_REVERSAL;
                            break;
                        }
                    case "1A":
                        {
                            enmRange = MEASUREMENT_RANGE.MSR_1A;
                            break;
                        }
                    case "0.1A":
                        {
                            enmRange = MEASUREMENT_RANGE.MSR_100MA;
                            break;
                        }
                    case "10mA":
                        {
                            enmRange = MEASUREMENT_RANGE.MSR_10MA;
                            break;
                        }
                    case "<1mA":
                        {
                            enmRange = MEASUREMENT_RANGE.MSR_LESS_1MA;
                            break;
                        }
                    default:
                        {
                            enmRange = MEASUREMENT_RANGE.MSR_UNDEFINED;
                            break;
                        }
                }
                result = enmRange;
            }
            catch (Exception e)
            {
                // Log exception
                logfile.writeError(this.GetType(), "GetRangeForMeasurementString", e.Message, e.StackTrace);
                if (OnDriverError != null)
                {
                    OnDriverError(this, new DriverErrorEventArgs(null, e.Message, "GetRangeForMeasurementString"));
                }
            }
            return result;
        }
        
        /// <summary>
        /// Builds a DateTime from six-character strings: day, month and two-digit year for the
        /// date, hours, minutes and seconds for the time. Other lengths return the current time
        /// with blnValid false. A non-digit makes double.Parse throw, and the catch returns OADate
        /// 0, also with blnValid false because it was cleared before parsing.
        /// </summary>
        private System.DateTime GetDateTimeForDateTimeString(string strDate, string strTime, ref bool blnValid)
        {
            System.DateTime result = System.DateTime.FromOADate(0);
            try
            {
                DateTime dteResult = System.DateTime.FromOADate(0);
                int lngYear = 0;
                int lngMonth = 0;
                int lngDay = 0;
                int lngHour = 0;
                int lngMinute = 0;
                int lngSecond = 0;
                string strDateTime = string.Empty;
                dteResult = System.DateTime.Now;
                blnValid = false;
                if (strDate.Length == 6 && strTime.Length == 6)
                {
                    lngYear = Convert.ToInt32(double.Parse(Microsoft.VisualBasic.Strings.Right(strDate, 2)));
                    lngMonth = Convert.ToInt32(double.Parse(Microsoft.VisualBasic.Strings.Mid(strDate, 3, 2)));
                    lngDay = Convert.ToInt32(double.Parse(Microsoft.VisualBasic.Strings.Left(strDate, 2)));
                    lngHour = Convert.ToInt32(double.Parse(Microsoft.VisualBasic.Strings.Left(strTime, 2)));
                    lngMinute = Convert.ToInt32(double.Parse(Microsoft.VisualBasic.Strings.Mid(strTime, 3, 2)));
                    lngSecond = Convert.ToInt32(double.Parse(Microsoft.VisualBasic.Strings.Right(strTime, 2)));
                    // The parts go through DateSerial and TimeSerial, are formatted as text,
                    // checked with IsDate and parsed back. Only a combination that survives this
                    // round trip sets blnValid.
                    strDateTime = Artinsoft.VB6.Utils.DateTimeHelper.ToString(Microsoft.VisualBasic.DateAndTime.DateSerial(lngYear, lngMonth, lngDay)) + " " + Artinsoft.VB6.Utils.DateTimeHelper.ToString(Microsoft.VisualBasic.DateAndTime.TimeSerial(lngHour, lngMinute, lngSecond));
                    if (Microsoft.VisualBasic.Information.IsDate(strDateTime))
                    {
                        dteResult = System.DateTime.Parse(strDateTime);
                        blnValid = true;
                    }
                }
                result = dteResult;
            }
            catch (Exception e)
            {
                // Log exception
                logfile.writeError(this.GetType(), "GetDateTimeForDateTimeString", e.Message, e.StackTrace);
                if (OnDriverError != null)
                {
                    OnDriverError(this, new DriverErrorEventArgs(null, e.Message, "GetDateTimeForDateTimeString"));
                }
            }
            return result;
        }
        
        /// <summary>
        /// Same parsing and scaling as GetValueForMeasurementString. GetMeasurements_NewMemStruct
        /// uses this one for the resistance column and relies on it clearing blnValid before
        /// parsing.
        /// </summary>
        private float GetValueResistanceForMeasurementString(string strValue, ref bool blnValid)
        {
            float result = 0.0F;
            try
            {
                int lngPos = 0;
                string strValStr = string.Empty;
                string strUnit = string.Empty;
                float fltValue = 0.0F;
                int lngFactor = 0;
                float fltResult = 0.0F;
                blnValid = false;
                lngPos = strValue.Trim().IndexOf(' ') + 1;
                if (lngPos > 0)
                {
                    strValStr = Microsoft.VisualBasic.Strings.Left(strValue, lngPos - 1).Trim();
                    strUnit = Microsoft.VisualBasic.Strings.Mid(strValue, lngPos + 1).Trim();
                }
                else
                {
                    strValStr = strValue.Trim();
                    strUnit = string.Empty;
                }
                if (StringIsNumeric(strValStr))
                {
                    fltValue = Extensions.CFloat(strValStr);
                    lngFactor = GetFactorForMeasurementUnit(strUnit);
                    fltResult = (float)(fltValue * Math.Pow(10, lngFactor));
                    blnValid = true;
                }
                result = fltResult;
            }
            catch (Exception e)
            {
                // Log exception
                logfile.writeError(this.GetType(), "GetValueResistanceForMeasurementString", e.Message, e.StackTrace);
                if (OnDriverError != null)
                {
                    OnDriverError(this, new DriverErrorEventArgs(null, e.Message, "GetValueResistanceForMeasurementString"));
                }
            }
            return result;
        }
        
        /// <summary>
        /// Temperatures carry no unit, so the whole cell must pass StringIsNumeric. Unlike the
        /// resistance parser, this sets blnValid in both outcomes.
        /// </summary>
        private float GetValueTempForMeasurementString(string strValue, ref bool blnValid)
        {
            float result = 0.0F;
            try
            {
                float fltResult = 0.0F;
                if (StringIsNumeric(strValue))
                {
                    fltResult = Extensions.CFloat(strValue);
                    blnValid = true;
                }
                else
                {
                    fltResult = 0.0F;
                    blnValid = false;
                }
                result = fltResult;
            }
            catch (Exception e)
            {
                // Log exception
                logfile.writeError(this.GetType(), "GetValueTempForMeasurementString", e.Message, e.StackTrace);
                if (OnDriverError != null)
                {
                    OnDriverError(this, new DriverErrorEventArgs(null, e.Message, "GetValueTempForMeasurementString"));
                }
            }
            return result;
        }
        
        /// <summary>
        /// Writes one command and, if asked, waits for its status line. Counted sends
        /// (blnSkipSNCheck false) check the device's serial number on every SN_CHECK_INTERVAL-th
        /// call and close the port on a mismatch. The outcome goes to mblnSuccess and
        /// menmResponseCode; a closed port gives RSP_PORT_NOT_OPEN, and an exception is logged,
        /// reported and returns false.
        /// </summary>
        private bool Send(string strData, bool blnCheckResponse, bool blnRaiseEvent, bool blnSkipSNCheck, bool blnSendTermination)
        {

            bool result = false;

            try
            {
                bool blnSending = false;
                bool blnSuccess = false;
                bool blnAgainFlag = false;
                // Stored before anything else, so SendAgain can repeat exactly this call.
                mstrSendData = strData;
                mblnSendCheckResponse = blnCheckResponse;
                mblnRaiseEvent = blnRaiseEvent;
                mblnSkipSNCheck = blnSkipSNCheck;
                mblnSendTermination = blnSendTermination;
                if (!blnSkipSNCheck)
                {
                    mlngSendCounter = mlngSendCounter + 1;
                    // With an interval of 10, counted sends number 10, 20, 30 and so on check the
                    // serial number.
                    if (mlngSendCounter % SN_CHECK_INTERVAL == 0)
                    {
                        if (CheckSerialNumber(mstrSerialNumber))
                        {
                            blnSuccess = true;
                        }
                        else
                        {
                            blnSuccess = false;
                            mblnExecuting = false;
                            // After this close, every later Send reports RSP_PORT_NOT_OPEN until
                            // OpenPort runs again.
                            ClosePort();
                        }
                    }
                    else
                    {
                        blnSuccess = true;
                    }
                }
                else
                {
                    blnSuccess = true;
                }
                if (blnSuccess)
                {
                    if (blnRaiseEvent)
                    {
                        if (OnBeforeExecute != null)
                        {
                            OnBeforeExecute(this, new BeforeExecuteEventArgs(blnSending));
                        }
                    }
                    if (blnSending == false)
                    {
                        // if the port is open
                        if (_port.IsOpen)
                        {
                            do
                            {
                                if (blnSendTermination)
                                {
                                    // The CR terminator matches the NewLine the port uses for
                                    // reading; CheckDevice turns it off to send a bare "M".
                                    string outStr = strData + "\r";
                                    _port.Write(outStr);
                                }
                                else
                                {
                                    _port.Write(strData);
                                }
                                TraceSend_Renamed(strData);
                                // Without a status check, the command counts as successful once it
                                // is written.
                                if (!blnCheckResponse)
                                {
                                    blnSuccess = true;
                                    menmResponseCode = RESPONSE.RSP_OK;
                                    mblnSuccess = blnSuccess;
                                    if (blnRaiseEvent)
                                    {
                                        if (OnAfterExecute != null)
                                        {
                                            OnAfterExecute(this, new AfterExecuteEventArgs<RESPONSE>(blnSuccess, menmResponseCode));
                                        }
                                    }
                                }
                                else
                                {
                                    // Reads the status line with events off in Receive, because
                                    // this method raises OnAfterExecute itself just below.
                                    if (Receive(ref strData, false))
                                    {
                                        // Only the exact line "*0 ok" counts as success, while the
                                        // parsed code is kept separately; a status "*0" followed
                                        // by other text therefore gives RSP_OK together with
                                        // failure.
                                        blnSuccess = strData == RSP_MSG_OK;
                                        menmResponseCode = this.GetResponseCode(strData);
                                        if (blnRaiseEvent)
                                        {
                                            if (OnAfterExecute != null)
                                            {
                                                OnAfterExecute(this, new AfterExecuteEventArgs<RESPONSE>(blnSuccess, menmResponseCode));
                                            }
                                        }
                                    }
                                    else
                                    {
                                        blnSuccess = false;
                                    }
                                    mblnSuccess = blnSuccess;
                                }
                                // An RSP_PROTOCOL status runs the loop body once more; a second
                                // RSP_PROTOCOL ends the loop because blnAgainFlag is then already
                                // true.
                                if (menmResponseCode == RESPONSE.RSP_PROTOCOL && !blnAgainFlag)
                                {
                                    blnAgainFlag = true;
                                }
                                else
                                {
                                    blnAgainFlag = false;
                                }
                            }
                            while(blnAgainFlag);
                        }
                        else
                        {
                            // A closed port fails at once without writing, and raises
                            // OnAfterExecute when events are on.
                            blnSuccess = false;
                            menmResponseCode = RESPONSE.RSP_PORT_NOT_OPEN;
                            mblnSuccess = blnSuccess;
                            if (blnRaiseEvent)
                            {
                                if (OnAfterExecute != null)
                                {
                                    OnAfterExecute(this, new AfterExecuteEventArgs<RESPONSE>(blnSuccess, menmResponseCode));
                                }
                            }
                        }
                    }
                }

                result = blnSuccess;
            }
            catch (Exception e)
            {
                // Log exception
                logfile.writeError(this.GetType(), "Send", e.Message, e.StackTrace.ToString());
                if (OnDriverError != null)
                {
                    OnDriverError(this, new DriverErrorEventArgs(null, e.Message, "Send"));
                }
            }
            return result;
        }
        
        private bool Send(string strData, bool blnCheckResponse, bool blnRaiseEvent, bool blnSkipSNCheck)
        {
            return Send(strData, blnCheckResponse, blnRaiseEvent, blnSkipSNCheck, true);
        }

        private bool Send(string strData, bool blnCheckResponse, bool blnRaiseEvent)
        {
            return Send(strData, blnCheckResponse, blnRaiseEvent, true, true);
        }

        private bool Send(string strData, bool blnCheckResponse)
        {
            return Send(strData, blnCheckResponse, true, true, true);
        }

        private bool Send(string strData)
        {
            return Send(strData, false, true, true, true);
        }

        /// <summary>
        /// Repeats the last Send with its stored arguments; Receive calls it when a reply reports
        /// RSP_PROTOCOL.
        /// </summary>
        private bool SendAgain()
        {
            return Send(mstrSendData, mblnSendCheckResponse, mblnRaiseEvent, mblnSkipSNCheck, mblnSendTermination);
        }

        /// <summary>
        /// Reads one CR-ended line, trims it and classifies it. A '*' status gives its code and
        /// succeeds only for RSP_OK. RSP_NO_WARMBOOT_VECTOR text, or a line starting with "**" or
        /// "##", gives RSP_NO_FIRMWARE. Any other non-empty line is data and succeeds with RSP_OK,
        /// and an empty line gives RSP_TIMEOUT. A failure raises OnCommunicationError unless that
        /// is switched off.
        /// </summary>
        private bool Receive(ref string strData, bool blnRaiseEvent)
        {
            bool result = false;
            try
            {
                
                bool blnSuccess = false;
                int lngCounter = 0;
                bool blnProtocol = false;
                bool againFlag;
                lngCounter = 0;
                do
                {
                    blnProtocol = false;
                    againFlag = false;
                    try
                    {
                        // An exception from ReadLine goes to the outer catch, which logs it,
                        // raises OnDriverError and returns false without updating mblnSuccess or
                        // menmResponseCode.
                        string strRead = _port.ReadLine();
                        strData = strRead.Trim();
                    }
                    catch (Exception e)
                    {
                        throw e;
                    }
                    if (OnTraceReceive != null)
                    {
                        OnTraceReceive(this, new TraceEventArgs(strData));
                    }
                    // On an RSP_PROTOCOL status the last command is sent again and another line is
                    // read. At most five repeats happen, because lngCounter is tested before it is
                    // raised.
                    if (GetResponseCode(strData) == RESPONSE.RSP_PROTOCOL)
                    {
                        blnProtocol = SendAgain();
                    }
                    if (blnProtocol && lngCounter < 5)
                    {
                        againFlag = true;
                        lngCounter = lngCounter + 1;
                    }
                } while (againFlag);

                if (strData.Length > 0)
                {
                    // A line starting with "**" also starts with '*', so it is excluded here and
                    // handled as missing firmware below.
                    if (strData.StartsWith("*") && !strData.StartsWith("**") && !strData.StartsWith("##"))
                    {
                        menmResponseCode = this.GetResponseCode(strData);
                        blnSuccess = menmResponseCode == RESPONSE.RSP_OK;
                    }
                    else if (Microsoft.VisualBasic.Strings.InStr(1, strData, RSP_NO_WARMBOOT_VECTOR, Microsoft.VisualBasic.CompareMethod.Text) > 0 || strData.StartsWith("**") || strData.StartsWith("##"))
                    {
                        menmResponseCode = RESPONSE.RSP_NO_FIRMWARE;
                        blnSuccess = false;
                    }
                    else
                    {
                        menmResponseCode = RESPONSE.RSP_OK;
                        blnSuccess = true;
                    }
                }
                else
                {
                    menmResponseCode = RESPONSE.RSP_TIMEOUT;
                    blnSuccess = false;
                }
                if (blnRaiseEvent)
                {
                    if (OnAfterExecute != null)
                    {
                        OnAfterExecute(this, new AfterExecuteEventArgs<RESPONSE>(blnSuccess, menmResponseCode));
                    }
                }
                mblnSuccess = blnSuccess;
                if (blnSuccess == false)
                {
                    if (mblnIgnoreCommunicationError == false)
                    {
                        if (OnCommunicationError != null)
                        {
                            OnCommunicationError(this, System.EventArgs.Empty);
                        }
                    }
                }
                result = blnSuccess;
            }
            catch (Exception e)
            {
                // Log exception
                logfile.writeError(this.GetType(), "", e.Message, e.StackTrace.ToString());
                if (OnDriverError != null)
                {
                    OnDriverError(this, new DriverErrorEventArgs(null, e.Message, "Receive"));
                }
            }
            return result;
        }
        
        private bool Receive(ref string strData)
        {
            return Receive(ref strData, true);
        }

        /// <summary>
        /// Array.Copy treats both arrays as flat sequences with the last dimension varying fastest.
        /// Entries keep their [column, row] position only when the row count is unchanged, and the
        /// new array must be at least as large as the old one.
        /// </summary>
        private void resize2DStringArray(ref string[,] arr, int columnes, int rows)
        {
            string[,] resized = new string[columnes, rows];
            Array.Copy(arr, resized, arr.LongLength);
            
            arr = resized;
        }
        /// <summary>
        /// Copies all old elements, so size must be at least the old length or Array.Copy throws.
        /// </summary>
        private void resizeArray(ref string[] arr, int size)
        {
            string[] resized = new string[size];
            Array.Copy(arr, resized, (long)arr.Length);
            arr = resized;
        }
        /// <summary>
        /// Reads lines until one starts with '*' or is empty, and appends each line before it to
        /// astrData one slot at a time. Success means at least one data line. The closing line
        /// gives the response code (an empty one gives RSP_TIMEOUT), and OnAfterExecute is raised
        /// in both cases. Read exceptions are logged and reported, and the method returns false.
        /// </summary>
        private bool ReceiveArray(ref string[] astrData)
        {
            bool result = false;

            try
            {
                bool blnSuccess = false;
                string strData = string.Empty;
                int lngCount = 0;
                strData = _port.ReadLine().Trim();
                
                TraceReceive_Renamed(strData);
                while (!strData.StartsWith("*") && strData != string.Empty)
                {
                    if (astrData == null)
                    {
                        astrData = new string[lngCount + 1];
                    }
                    else
                    {
                       resizeArray(ref astrData, lngCount + 1);
                    }
                    astrData[lngCount] = strData;
                    lngCount = lngCount + 1;
                    strData = _port.ReadLine().Trim();
                    TraceReceive_Renamed(strData);
                }
                blnSuccess = lngCount > 0;
                mblnSuccess = blnSuccess;
                if (strData.Length > 0)
                {
                    menmResponseCode = this.GetResponseCode(strData);
                    if (OnAfterExecute != null)
                    {
                        OnAfterExecute(this, new AfterExecuteEventArgs<RESPONSE>(blnSuccess, menmResponseCode));
                    }
                }
                else
                {
                    menmResponseCode = RESPONSE.RSP_TIMEOUT;
                    if (OnAfterExecute != null)
                    {
                        OnAfterExecute(this, new AfterExecuteEventArgs<RESPONSE>(blnSuccess, menmResponseCode));
                    }
                }
                if (blnSuccess == false)
                {
                    if (mblnIgnoreCommunicationError == false)
                    {
                        if (OnCommunicationError != null)
                        {
                            OnCommunicationError(this, EventArgs.Empty);
                        }
                    }
                }
                result = blnSuccess;
            }
            catch (Exception e)
            {
                // Log exception
                logfile.writeError(this.GetType(), "ReceiveArray", e.Message, e.StackTrace.ToString());
                if (OnDriverError != null)
                {
                    OnDriverError(this, new DriverErrorEventArgs(0, e.Message, "ReceiveArray"));
                }
            }
            return result;
        }

        /// <summary>
        /// Probes what is on the line with a shortened read timeout. A bare CR is sent first, and a
        /// syntax-error reply is taken as a working device. Otherwise it sends "M" without a
        /// terminator and reads up to four lines. "**" or "##", or a "Comm-Error" line after a 500
        /// ms break, means a device without firmware; any other reply after the break repeats the
        /// probe at 38400 baud. The verdict is left in menmResponseCode and mblnSuccess for
        /// OpenPort, and port exceptions reach OpenPort's catch, which closes the port.
        /// </summary>
        private void CheckDevice()
        {
            string strData = string.Empty;
            int lngCounter = 0;
            
            menmResponseCode = RESPONSE.RSP_UNKNOWN_CODE;
            mblnSuccess = false;

            // The normal read timeout is saved here and put back at the end of the method.
            int tempTimeout = _port.ReadTimeout; // save it for later use
            _port.ReadTimeout = mlngPropComInitializeTimeOut;
            // Send waits for one status line; with the initialize timeout, each read of a silent
            // device costs at most that long.
            Send("", true, false);
            if (menmResponseCode == RESPONSE.RSP_SYNTAX_ERROR)
            {
                menmResponseCode = RESPONSE.RSP_OK; //Peldetix uOhm-Meter (fm 2.05 / 7 Dec 1998) - does not know this syntax
                mblnSuccess = true;
            }
            else
            {
                // Consumes one more line before the "M" probe, so the lines checked below are read
                // after "M" was sent.
                Receive(ref strData, false);
                if (Send("M", false, false, true, false))
                {
                    lngCounter = 0;
                    // Reads until a non-empty line arrives or four reads have been made; the exit
                    // test is counter > 3 after each increment.
                    do
                    {
                        Receive(ref strData, false);
                        lngCounter++;
                    }
                    while (!(strData.Length != 0 || lngCounter > 3));

                    if (strData.IndexOf("**") >= 0 || strData.IndexOf("##") >= 0)
                    {
                        // No firmware loaded but 2400 baud
                        menmResponseCode = RESPONSE.RSP_NO_FIRMWARE;
                        mblnSuccess = true;
                    }
                    else
                    {
                        // BreakState holds the line in break for 500 ms before the next read.
                        _port.BreakState = true; // send break for 500 ms
                        System.Threading.Thread.Sleep(500);
                        _port.BreakState = false;
                        Receive(ref strData, false);
                        if (strData.IndexOf("Comm-Error", StringComparison.CurrentCultureIgnoreCase) >= 0)
                        {
                            // No firmware loaded but 115200 baud
                            menmResponseCode = RESPONSE.RSP_NO_FIRMWARE;
                            mblnSuccess = true;
                        }
                        else if (strData.Length > 0)
                        {
                            // No firmware loaded - Firmware is above 1.2
                            _port.BaudRate = 38400;
                            // The baud rate stays at 38400 after CheckDevice returns;
                            // ConfigureSerialPort passes 19200 again on the next OpenPort.
                            if (Send("M", false, false, true, false))
                            {
                                Receive(ref strData, false);
                                if (strData.IndexOf("**") >= 0 || strData.IndexOf("##") >= 0)
                                {
                                    // No firmware loaded but 2400 baud
                                    menmResponseCode = RESPONSE.RSP_NO_FIRMWARE;
                                    mblnSuccess = true;
                                }
                                else
                                {
                                    _port.BreakState = true; // send break for 500 ms
                                    System.Threading.Thread.Sleep(500);
                                    _port.BreakState = false;
                                    Receive(ref strData, false);
                                    if (strData.IndexOf("Comm-Error", StringComparison.CurrentCultureIgnoreCase) >= 0)
                                    {
                                        // No firmware loaded but 115200 baud
                                        menmResponseCode = RESPONSE.RSP_NO_FIRMWARE;
                                        mblnSuccess = true;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            _port.ReadTimeout = tempTimeout; // restore it for later use
        }

        /// <summary>
        /// Called by OpenPort before Open. It sets 19200 baud, 8 data bits, one stop bit, no parity
        /// and no handshake, and makes CR the line end so ReadLine splits replies where Send puts
        /// its terminator.
        /// </summary>
        protected override void ConfigureSerialPort(Serial port)
        {
            port.SetPortSettings(19200, 8, StopBits.One, Parity.None, Handshake.None);
            _port.WriteBufferSize = 512;
            _port.ReadBufferSize = 10240;
            _port.WriteTimeout = COM_INITIALIZE_TIMEOUT;
            _port.ReadTimeout = 2000;
            _port.NewLine = "\r";
        }


        /// <summary>
        /// Only serial connections are supported; this USB setup hook always throws
        /// NotSupportedException.
        /// </summary>
        protected override void ConfigureUsbPort(out String firmwareAssembly, out int tcpPort, out int timeoutSecons)
        {
            throw new NotSupportedException("USB not supported");
        }
    }
}
