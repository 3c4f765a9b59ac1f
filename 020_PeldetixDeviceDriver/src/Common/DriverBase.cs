/*
 * Transport core shared by the device drivers. A subclass sets serial or USB parameters, its stop
 * and locking commands, and its own connect and disconnect actions through the protected setters,
 * then opens the link with EstablishConnection, which starts one reader thread and one event
 * thread per connection. The reader turns bytes into lines and hands them over through two
 * BlockingCollections, one that SendAndReceive waits on and one for the events. sendLock
 * serializes commands, and connectionLock serializes opening and closing. A failed read queues the
 * driver's disconnect on the thread pool, and with the USB watcher on, a later arrival of the same
 * device can connect it again.
 */
using LibUsbDotNet;
using LibUsbDotNet.DeviceNotify;
using LibUsbDotNet.Main;
using Peldetix.Device.Driver.Helpers;
using Peldetix.Device.Driver.InformationHandling;
using Peldetix.Device.Driver.Resources;
using Peldetix.Device.Driver.Scheduling;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO.Ports;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace Peldetix.Device.Driver.Common
{

    /// <summary>
    /// Bit flags: All equals Serial | Usb (3), while AtosConnection (4) is a separate bit outside
    /// All. EstablishConnection tests only HasFlag(Usb), so Usb or All opens USB, and any value
    /// without that bit, AtosConnection included, opens the serial port.
    /// </summary>
    [Flags]
    public enum CommunicationTypes
    {
        None = 0,
        Serial = 1,
        Usb = 2,
        All = 3,

        // The profile module's ATOS group, whose members are connected each on its own.
        AtosConnection = 4,
    }

    /// <summary>
    /// The aliases share the three values (AnswerExpected and SingleString equal Once, LoopSend and
    /// the other Multiple names equal 1, MultipleAnswerExpected equals MultipleXml). SendAndReceive
    /// therefore treats every Once name alike, sends every other value, even one cast from an
    /// undefined int, to ReceiveList, and groups XML only for MultipleXml.
    /// </summary>
    public enum ReceiveMode
    {
        Once,
        Multiple,
        MultipleXml,

        // Names the device modules use: one reply (status or data line) ...
        AnswerExpected = Once,
        SingleString = Once,
        // ... the lines up to "*eof*" or a status line ...
        NextLinesExpected = Multiple,
        LoopSend = Multiple,
        MultiStrings = Multiple,
        MultipleAnswers = Multiple,
        // ... the same, one list entry per XML document.
        MultipleAnswerExpected = MultipleXml,
    }

    /// <summary>
    /// Show is 0, so default(IntermediateResultDisplay) shows intermediate results, like the
    /// one-argument StartMeasure.
    /// </summary>
    public enum IntermediateResultDisplay
    {
        Show,
        Hide
    }

    public interface IDriverBase : IDisposable
    {
        bool UsbWatcherEnabled { get; set; }

        int PID { get; }

        int VID { get; }

        string DeviceName { get; }

        int DeviceSerial { get; }

        void Connect();

        void Disconnect();

        bool USBAutoReconnect { get; set; }

        Dictionary<string, string> GetUsbDriverInfoCollection();

        bool IsConnected { get; }
        bool IsSerialConnected { get; }
        bool IsUsbConnected { get; }

        bool IsEmergencyPressed { get; }

        Dictionary<string, string> CommandCollection { get; }

        T GetMeasurementResult<T>() where T : MeasurementBase;

        event EventHandler<ReceivedDataStringEventArgs> OnSendDataRow;
        event EventHandler<ExecutionDataEventArgs> OnSendExecutionData;
        event EventHandler<MeasurementResultArgs> OnSendResult;
        event EventHandler<DeviceMessageEventArgs> OnDeviceMessage;
        event EventHandler OnMeasurementStarted;
        event EventHandler OnMeasurementOver;
        event EventHandler SwitchedToLocal;
        event EventHandler<ConnectionEventArgs> ConnectionChanged;

        event EventHandler<FirmwareUpdateStatusEventArgs> OnFirmwareUpdateStatus;

        void Send(string command);

        string SerialPortName { get; set; }

        void SetSerialCommunicationMode();

        void SetUsbCommunicationMode();

        LibUsbDotNet.IUsbDevice UsbDevice { get; set; }

        Version FirmwareVersion { get; }

        string GetDeviceInfo();

        void SetConfiguration<T>(T parameter) where T : ConfigurationBase;

        void SetConfiguration(string parameter);

        T GetConfiguration<T>() where T : ConfigurationBase;

        void StartMeasure<T>(T mode, IntermediateResultDisplay showIntermediateResults) where T : struct, IConvertible;

        /// <summary>
        /// Starts a measurement with intermediate results shown (form the profile module uses).
        /// </summary>
        void StartMeasure<T>(T mode) where T : struct, IConvertible;

        void StopMeasure();

        ExecutionData GetHelp();

        ExecutionData SendAndReceive(string command, int timeout, ReceiveMode receiveMode);

        ILicenseInfo License { get; }

        #region Internal Database
        string GetProfiles();

        string GetTrafoCheck(string profileId);

        string GetHeader(string profileId, string checkId);

        string GetResults(string profileId, string headerId);

        bool DeleteProfile(string id);

        bool DeleteTrafoCheck(string profileId, string trafoCheckId);
        #endregion

        #region Export/Import
        string ExportData(string profileId);

        IEnumerable<string> ExportCurrentProfileData();

        bool ImportData(string[] args);
        #endregion

        DriverExportType ExportType { get; }

        Tasker SafeUnsafeChecker { get; }

        Tasker ConnectionChecker { get; }

        T GetActualConfiguration<T>() where T : ConfigurationBase;

        bool SetRemoteOnConnect { get; set; }

        bool CheckNewData(out string profileId, out string checkId);

        IEnumerable<string> GetFiles(string profileId);

		bool StartFirmwareUpdate(string firmwareFile);

		string LocateFirmwareUpdateArchive(string sourceDirectory);
    }

    /// <summary>
    /// Base of every device driver: the serial transport (System.IO.Ports, read on its own thread)
    /// and the USB transport (LibUsbDotNet bulk endpoints), both carrying text lines: commands end
    /// in CR, the device answers lines ending in CR/LF. Every received line is raised through
    /// OnSendDataRow and OnSendExecutionData on one event thread, in arrival order, with the command
    /// sent last; lines that do not start with "@" are also the answers SendAndReceive waits for.
    /// </summary>
    public abstract class DriverBase : IDriverBase
    {
        #region Constants
        /// <summary>
        /// Used three ways: as the timeout of the short SendAndReceive overloads, as the serial
        /// WriteTimeout, and as the USB write timeout in Write.
        /// </summary>
        private const int DEFAULT_TIMEOUT = 2000;

        /// <summary>
        /// A data line may be followed by its status line (the WR series sends "*1 Ok" after the
        /// data); SendAndReceive waits this long for it.
        /// </summary>
        private const int STATUS_LINE_WAIT = 150;

        /// <summary>
        /// Serial ReadTimeout and USB read timeout: the reader thread wakes at least this often to
        /// check readerRunning, and CloseTransports waits 2 × 100 + 1000 = 1200 ms for it.
        /// </summary>
        private const int READ_POLL = 100;
        /// <summary>
        /// Compared to a whole received line with ordinal equality; the reader strips only CR and
        /// LF, so " *eof*" or "*EOF*" counts as data.
        /// </summary>
        private const string END_OF_LIST = "*eof*";
        /// <summary>
        /// Lines with this prefix still reach the events but never enter the answers queue, so an
        /// unsolicited line cannot be taken for a command's reply.
        /// </summary>
        private const string ASYNC_PREFIX = "@";

        /// <summary>
        /// "*0 ok", "@*20 Start", "*10 Msg,Demag ..." give the code and the text after it.
        /// </summary>
        private static readonly Regex StatusLineRegex = new Regex(@"^@?\*(?<code>\d+)\s?(?<message>.*)$", RegexOptions.Compiled);
        #endregion

        #region Fields
        /// <summary>
        /// Held for a whole Send or SendAndReceive, from draining to the last answer line, so two
        /// callers cannot interleave commands or take each other's answers; the reader thread never
        /// takes it, so an event handler can.
        /// </summary>
        private readonly object sendLock = new object();
        /// <summary>
        /// Serializes opening (EstablishConnection) and closing (Disconnect, Dispose); Disconnect
        /// also takes sendLock inside it through Send.
        /// </summary>
        private readonly object connectionLock = new object();

        /// <summary>
        /// Serial defaults (9600 baud, 8 data bits, one stop bit, no parity, no handshake) apply
        /// until SetSerialConfiguration replaces them; encoding serves USB as well.
        /// </summary>
        private int baudRate = 9600;
        private int dataBits = 8;
        private StopBits stopBits = StopBits.One;
        private Parity parity = Parity.None;
        private Handshake handshake = Handshake.None;
        private Encoding encoding = Encoding.UTF8;
        /// <summary>
        /// USB configuration 1 and interface 0 apply until SetUsbConfiguration; usbInterface is
        /// also the interface CloseTransports releases.
        /// </summary>
        private byte usbConfiguration = 1;
        private int usbInterface;
        /// <summary>
        /// Serial unless SetUsbCommunicationMode was called; it is read only when a link is opened.
        /// </summary>
        private CommunicationTypes communicationMode = CommunicationTypes.Serial;

        /// <summary>
        /// A null disconnectAction falls back to Disconnect; a null connectAction turns off
        /// reconnecting on device arrival.
        /// </summary>
        private Action connectAction;
        private Action disconnectAction;
        /// <summary>
        /// Null or empty means Disconnect never sends a stop command and Write never clears
        /// IsLocked.
        /// </summary>
        private string stopCommand;
        /// <summary>
        /// Each written command, trimmed, is compared with these ignoring case; a match sets
        /// IsLocked.
        /// </summary>
        private List<string> lockingCommands = new List<string>();
        private Dictionary<string, string> commandCollection = new Dictionary<string, string>();

        /// <summary>
        /// The handles of the current link; at most one transport is set, since EstablishConnection
        /// closes both before opening one.
        /// </summary>
        private SerialPort serialPort;
        private IUsbDevice connectedUsbDevice;
        private UsbEndpointReader usbReader;
        private UsbEndpointWriter usbWriter;
        private Thread readerThread;
        private Thread eventThread;
        /// <summary>
        /// Volatile flag the reader loop polls; cleared by CloseTransports and by a failed read,
        /// and part of both IsSerialConnected and IsUsbConnected.
        /// </summary>
        private volatile bool readerRunning;
        /// <summary>
        /// Non-"@" lines for SendAndReceive; a new queue per connection, nulled on close without
        /// being completed.
        /// </summary>
        private BlockingCollection<string> answers;
        /// <summary>
        /// Every line, parsed, for the event thread; completing it on close ends that thread after
        /// it has raised the lines already queued.
        /// </summary>
        private BlockingCollection<ExecutionData> received;
        /// <summary>
        /// Set by Write and read by the reader thread when it parses a line, so an unsolicited line
        /// arriving right after a new command is tagged with that command.
        /// </summary>
        private string lastCommand;
        private ExecutionData lastExecutionData;
        private bool usbWatcherEnabled;
        /// <summary>
        /// Created on the first UsbWatcherEnabled = true and kept; later changes only enable or
        /// disable it.
        /// </summary>
        private IDeviceNotifier usbNotifier;
        /// <summary>
        /// Product string of the last USB device opened; a reconnect looks for a device with the
        /// same string.
        /// </summary>
        private string lastUsbProductString;
        /// <summary>
        /// Armed by a Disconnect that follows a lost link, disarmed by any other Disconnect or when
        /// a reconnect starts, so only an unplanned loss reconnects on arrival.
        /// </summary>
        private volatile bool reconnectOnArrival;
        /// <summary>
        /// Set by the reader thread just before it queues the disconnect, so Disconnect can tell a
        /// lost link from one closed on purpose.
        /// </summary>
        private volatile bool linkLost;

        /// <summary>
        /// The configuration last handed to SetConfiguration.
        /// </summary>
        protected ConfigurationBase actualConfiguration;
        #endregion

        #region Constructors
        /// <summary>
        /// A driver without USB identity (serial only).
        /// </summary>
        protected DriverBase()
            : this(0, 0)
        {
        }

        /// <summary>
        /// vid and pid are the USB ids the connected device must carry.
        /// </summary>
        protected DriverBase(int vid, int pid)
        {
            // VID 0, as from the parameterless constructor, makes OpenUsb skip the id check.
            VID = vid;
            PID = pid;
            SetRemoteOnConnect = true;
            // Polls IsConnected with interval 1000; disposed in Dispose.
            ConnectionChecker = new Tasker(this, () => IsConnected, 1000);
            // Pairs with RemoveDriverReference in Dispose.
            ConnectionManager.Instance.AddDriverReference(this);
        }
        #endregion

        #region Events
        /// <summary>
        /// Diagnostic texts of all drivers; the sender is the driver.
        /// </summary>
        public static event EventHandler<DiagnosticEventArgs> DiagnosticMessage;

        /// <summary>
        /// Raised only on the event thread, one line at a time in arrival order.
        /// </summary>
        public event EventHandler<ReceivedDataStringEventArgs> OnSendDataRow;
        public event EventHandler<ExecutionDataEventArgs> OnSendExecutionData;
        /// <summary>
        /// Raised synchronously on the thread calling FireConnectionChanged; after a lost link that
        /// can be a thread-pool thread.
        /// </summary>
        public event EventHandler<ConnectionEventArgs> ConnectionChanged;

#pragma warning disable 67
        // Raised by the device drivers, which override them.
        public virtual event EventHandler<MeasurementResultArgs> OnSendResult;
        public virtual event EventHandler<DeviceMessageEventArgs> OnDeviceMessage;
        public virtual event EventHandler OnMeasurementStarted;
        public virtual event EventHandler OnMeasurementOver;
        public virtual event EventHandler SwitchedToLocal;
        public virtual event EventHandler<FirmwareUpdateStatusEventArgs> OnFirmwareUpdateStatus;
#pragma warning restore 67
        #endregion

        #region Properties
        /// <summary>
        /// With the watcher on, a device with this driver's ids that is plugged in again is
        /// reconnected when USBAutoReconnect is set.
        /// </summary>
        public bool UsbWatcherEnabled
        {
            get
            {
                return usbWatcherEnabled;
            }
            set
            {
                usbWatcherEnabled = value;
                // The notifier is opened and subscribed only once; setting false first creates
                // nothing and stores just the flag.
                if (value && usbNotifier == null)
                {
                    usbNotifier = DeviceNotifier.OpenDeviceNotifier();
                    usbNotifier.OnDeviceNotify += UsbNotifierOnDeviceNotify;
                }

                // Turns an existing notifier on or off to follow the flag.
                if (usbNotifier != null)
                {
                    usbNotifier.Enabled = value;
                }
            }
        }

        public bool USBAutoReconnect { get; set; }

        public int PID { get; private set; }

        public int VID { get; private set; }

        public string DeviceName { get; protected set; }

        public int DeviceSerial { get; protected set; }

        public Version FirmwareVersion { get; protected set; }

        public ILicenseInfo License { get; protected set; }

        public bool IsEmergencyPressed { get; protected set; }

        public DriverExportType ExportType { get; protected set; }

        public Tasker SafeUnsafeChecker { get; protected set; }

        public Tasker ConnectionChecker { get; protected set; }

        public bool SetRemoteOnConnect { get; set; }

        public string SerialPortName { get; set; }

        public IUsbDevice UsbDevice { get; set; }

        public Dictionary<string, string> CommandCollection
        {
            get { return commandCollection; }
        }

        public bool IsConnected
        {
            get { return IsSerialConnected || IsUsbConnected; }
        }

        public bool IsSerialConnected
        {
            get
            {
                // Copied once because another thread can null the field between the null check and
                // IsOpen.
                SerialPort port = serialPort;
                // After a failed read, readerRunning is false, so this reports false even though
                // the port stays open until the transports are closed.
                return readerRunning && port != null && port.IsOpen;
            }
        }

        public bool IsUsbConnected
        {
            get
            {
                IUsbDevice device = connectedUsbDevice;
                return readerRunning && device != null && device.IsOpen;
            }
        }

        /// <summary>
        /// The last result the device reported (set through SetMeasurement).
        /// </summary>
        protected object LastMeasurementObject { get; set; }

        /// <summary>
        /// Set while a measurement started by a locking command runs; the stop command clears it.
        /// Disconnect sends the stop command first while it is set.
        /// </summary>
        protected bool IsLocked { get; set; }
        #endregion

        #region Configuration (called by the device drivers)
        /// <summary>
        /// Port settings take effect at the next OpenSerial. Write reads encoding on every call, on
        /// either transport, while the reader keeps the decoder it made when the connection
        /// started.
        /// </summary>
        protected void SetSerialConfiguration(int baudRate, int dataBits, StopBits stopBits, Parity parity, Handshake handshake, Encoding encoding)
        {
            this.baudRate = baudRate;
            this.dataBits = dataBits;
            this.stopBits = stopBits;
            this.parity = parity;
            this.handshake = handshake;
            this.encoding = encoding;
        }

        /// <summary>
        /// Read at the next OpenUsb, and by CloseTransports when it releases the interface.
        /// </summary>
        protected void SetUsbConfiguration(byte configuration, int interfaceId)
        {
            usbConfiguration = configuration;
            usbInterface = interfaceId;
        }

        /// <summary>
        /// The driver's own Connect and Disconnect; the base calls them when the link is lost or
        /// the device comes back.
        /// </summary>
        protected void SetConnectAndDisconnectActions(Action connect, Action disconnect)
        {
            connectAction = connect;
            disconnectAction = disconnect;
        }

        /// <summary>
        /// Compared like the locking commands: writing this line clears IsLocked.
        /// </summary>
        protected void SetStopCommand(string command)
        {
            stopCommand = command;
        }

        /// <summary>
        /// Replaces the dictionary (null gives an empty one); CommandCollection returns this same
        /// instance.
        /// </summary>
        protected void SetCommandCollection(Dictionary<string, string> commands)
        {
            commandCollection = commands ?? new Dictionary<string, string>();
        }

        /// <summary>
        /// Replaces the list; null gives an empty one, so no command locks.
        /// </summary>
        protected void SetLockingCommandList(List<string> commands)
        {
            lockingCommands = commands ?? new List<string>();
        }
        #endregion

        #region Public Methods
        public abstract void Connect();

        /// <summary>
        /// Stops a running measurement (when locked), lets the driver say goodbye (DisconnectCore)
        /// and closes the link.
        /// </summary>
        public void Disconnect()
        {
            bool wasOpen;
            // Reads linkLost before clearing it: the Disconnect queued by the reader after a
            // failed read arms reconnect on arrival, and any other Disconnect disarms it.
            reconnectOnArrival = linkLost;
            linkLost = false;
            lock (connectionLock)
            {
                // Taken from the fields, not IsConnected, so a link whose reader already stopped
                // still counts and ConnectionChanged(false) is raised.
                wasOpen = serialPort != null || connectedUsbDevice != null;
                try
                {
                    // False after a lost link, so neither the stop command nor DisconnectCore is
                    // tried; the transports are just closed.
                    if (IsConnected)
                    {
                        if (IsLocked && !string.IsNullOrEmpty(stopCommand))
                        {
                            // Send returns quietly when not connected; an exception from Write
                            // lands in the catch below.
                            Send(stopCommand);
                        }

                        DisconnectCore();
                    }
                }
                catch (Exception e)
                {
                    // Errors are reported, not rethrown; the finally still closes both transports.
                    FireDiagnosticMessage($"{DeviceName}: disconnect: {e.Message}");
                }
                finally
                {
                    CloseTransports();
                }
            }

            if (wasOpen)
            {
                // Raised outside connectionLock and only when something was open, so a second
                // Disconnect raises nothing.
                FireConnectionChanged(false);
            }
        }

        /// <summary>
        /// Picked up by the next EstablishConnection; an open link keeps its transport.
        /// </summary>
        public void SetSerialCommunicationMode()
        {
            communicationMode = CommunicationTypes.Serial;
        }

        public void SetUsbCommunicationMode()
        {
            communicationMode = CommunicationTypes.Usb;
        }

        public Dictionary<string, string> GetUsbDriverInfoCollection()
        {
            var info = new Dictionary<string, string>();
            // Falls back to UsbDevice when no link is open, describing the device chosen for the
            // next connect; with neither, the dictionary is empty.
            IUsbDevice device = connectedUsbDevice ?? UsbDevice;
            if (device == null)
            {
                return info;
            }

            info.Add("Product", device.Info.ProductString);
            info.Add("Serial", device.Info.SerialString);
            info.Add("Manufacturer", device.Info.ManufacturerString);
            info.Add("Vendor ID", string.Format(CultureInfo.InvariantCulture, "0x{0:X4}", device.Info.Descriptor.VendorID));
            info.Add("Product ID", string.Format(CultureInfo.InvariantCulture, "0x{0:X4}", device.Info.Descriptor.ProductID));
            info.Add("Configuration", usbConfiguration.ToString(CultureInfo.InvariantCulture));
            info.Add("Interface", usbInterface.ToString(CultureInfo.InvariantCulture));
            // "-" when UsbInspector finds no endpoint id.
            info.Add("Read endpoint", UsbInspector.GetReadPointID(device)?.ToString() ?? "-");
            info.Add("Write endpoint", UsbInspector.GetWritePointID(device)?.ToString() ?? "-");
            return info;
        }

        public T GetMeasurementResult<T>() where T : MeasurementBase
        {
            // as T gives null both when nothing is stored and when the stored object has another
            // type.
            return LastMeasurementObject as T;
        }

        public T GetActualConfiguration<T>() where T : ConfigurationBase
        {
            return actualConfiguration as T;
        }

        /// <summary>
        /// The configuration last set on the device.
        /// </summary>
        public virtual T GetConfiguration<T>() where T : ConfigurationBase
        {
            return actualConfiguration as T;
        }

        /// <summary>
        /// Sends a configuration command line as it is.
        /// </summary>
        public virtual void SetConfiguration(string parameter)
        {
            // Sent in Once mode with the 2000 ms default; only a timeout throws, so an answer
            // carrying an error status code returns normally.
            ExecutionData data = SendAndReceive(parameter);
            if (data.IsTimeout)
            {
                throw new CommunicationException(data);
            }
        }

        /// <summary>
        /// Devices without remote firmware update answer false.
        /// </summary>
        public virtual bool StartFirmwareUpdate(string firmwareFile)
        {
            return false;
        }

        /// <summary>
        /// Sends a command line without waiting for an answer; the answer arrives through
        /// OnSendExecutionData. Without a link the line is dropped (reported as diagnostic), since
        /// nobody waits for it.
        /// </summary>
        public void Send(string command)
        {
            lock (sendLock)
            {
                // Checked under sendLock; Write can still throw when the USB write reports an
                // error.
                if (!IsConnected)
                {
                    FireDiagnosticMessage($"{DeviceName}: not connected, '{command}' not sent");
                    return;
                }

                Write(command);
            }
        }

        public ExecutionData SendAndReceive(string command)
        {
            return SendAndReceive(command, DEFAULT_TIMEOUT, ReceiveMode.Once);
        }

        public ExecutionData SendAndReceive(string command, int timeout)
        {
            return SendAndReceive(command, timeout, ReceiveMode.Once);
        }

        /// <summary>
        /// Sends a command and collects its answer. Once: the first status line ("*n text"), or
        /// the first data line together with the status line right after it. Multiple and
        /// MultipleXml: the data lines up to "*eof*" or a status line; timeout is then the longest
        /// pause between two lines. Without any answer the status code is
        /// ExecutionData.TimeoutStatusCode.
        /// </summary>
        public ExecutionData SendAndReceive(string command, int timeout, ReceiveMode receiveMode)
        {
            lock (sendLock)
            {
                // Captured before writing, so this call keeps reading the queue of the link it
                // wrote to even if the field is replaced or nulled meanwhile.
                BlockingCollection<string> queue = answers;
                // Drops stale lines, such as late replies to earlier commands, so they are not
                // read as this command's answer.
                DrainAnswers(queue);
                // Unlike Send, this throws DriverConnectionException when neither transport is
                // open.
                Write(command);
                ExecutionData result = receiveMode == ReceiveMode.Once
                    ? ReceiveOnce(queue, command, timeout)
                    : ReceiveList(queue, command, timeout, receiveMode == ReceiveMode.MultipleXml);
                if (result.IsTimeout)
                {
                    // A timeout is reported and returned, not thrown.
                    FireDiagnosticMessage($"{DeviceName}: no answer to '{command}' within {timeout} ms");
                }

                lastExecutionData = result;
                return result;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

        #region Device operations (implemented by the device drivers)
        public abstract string GetDeviceInfo();

        public abstract void SetConfiguration<T>(T parameter) where T : ConfigurationBase;

        public abstract void StartMeasure<T>(T mode, IntermediateResultDisplay showIntermediateResults) where T : struct, IConvertible;

        public void StartMeasure<T>(T mode) where T : struct, IConvertible
        {
            StartMeasure(mode, IntermediateResultDisplay.Show);
        }

        public abstract void StopMeasure();

        public abstract ExecutionData GetHelp();

        public abstract string GetProfiles();

        public abstract string GetTrafoCheck(string profileId);

        public abstract string GetHeader(string profileId, string checkId);

        public abstract string GetResults(string profileId, string headerId);

        public abstract bool DeleteProfile(string id);

        public abstract bool DeleteTrafoCheck(string profileId, string trafoCheckId);

        public abstract string ExportData(string profileId);

        public abstract IEnumerable<string> ExportCurrentProfileData();

        public abstract bool ImportData(string[] args);

        public abstract bool CheckNewData(out string profileId, out string checkId);

        public abstract IEnumerable<string> GetFiles(string profileId);

        public abstract string LocateFirmwareUpdateArchive(string sourceDirectory);

        /// <summary>
        /// The driver's last words on the open link (for example SL, back to local operation).
        /// </summary>
        protected abstract void DisconnectCore();

        protected abstract void SetMeasurement(object measurement);
        #endregion

        #region Protected Methods
        /// <summary>
        /// Opens the link chosen by SetSerialCommunicationMode (SerialPortName) or
        /// SetUsbCommunicationMode (UsbDevice) and starts reading.
        /// </summary>
        protected void EstablishConnection()
        {
            lock (connectionLock)
            {
                // A live link makes this a no-op; the method raises no ConnectionChanged itself.
                if (IsConnected)
                {
                    return;
                }

                // Clears what a failed read left behind (reader stopped, port still open) before
                // reopening.
                CloseTransports();
                if (communicationMode.HasFlag(CommunicationTypes.Usb))
                {
                    // If opening throws, no field is assigned and no thread starts, so the driver
                    // stays disconnected.
                    OpenUsb();
                }
                else
                {
                    OpenSerial();
                }

                // Fresh queues per connection, since the old event thread may still be draining
                // its completed queue.
                answers = new BlockingCollection<string>();
                received = new BlockingCollection<ExecutionData>();
                // Set before the reader starts so its loop does not exit at once; both threads are
                // background threads and do not keep the process alive.
                readerRunning = true;
                eventThread = new Thread(RaiseReceivedLines) { IsBackground = true, Name = GetType().Name + " events" };
                // The queue is passed as the start argument, so the thread keeps consuming its own
                // queue after CloseTransports nulls the field.
                eventThread.Start(received);
                readerThread = new Thread(ReadLines) { IsBackground = true, Name = GetType().Name + " reader" };
                // Started last, once the port or USB reader is in place, because ReadLines copies
                // them when it starts.
                readerThread.Start();
            }
        }

        protected void FireConnectionChanged(bool isConnected)
        {
            // Created on the first connect only, polling IsEmergencyPressed with interval 1000;
            // later connects reuse it.
            if (isConnected && SafeUnsafeChecker == null)
            {
                SafeUnsafeChecker = new Tasker(this, () => IsEmergencyPressed, 1000);
            }

            FireDiagnosticMessage($"{DeviceName}: {(isConnected ? "connected" : "disconnected")}");
            ConnectionChanged?.Invoke(this, new ConnectionEventArgs(isConnected));
        }

        protected void FireDiagnosticMessage(string message)
        {
            // Static: one subscription gets every driver's messages, on whichever thread reports
            // them, including the reader thread for each line.
            DiagnosticMessage?.Invoke(this, new DiagnosticEventArgs(message));
        }

        /// <summary>
        /// Forgets the last answer and any answer lines not yet collected.
        /// </summary>
        protected void ClearLastExecuteionDataValue()
        {
            lastExecutionData = null;
            // Drains the current queue only; lines arriving afterwards are kept.
            DrainAnswers(answers);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // A live link goes through the driver's disconnect action, or Disconnect, so the
                // device gets its closing command; otherwise only what a lost link left open is
                // closed.
                if (IsConnected)
                {
                    (disconnectAction ?? Disconnect)();
                }
                else
                {
                    lock (connectionLock)
                    {
                        CloseTransports();
                    }
                }

                // Disabled and unsubscribed; the field stays set.
                if (usbNotifier != null)
                {
                    usbNotifier.Enabled = false;
                    usbNotifier.OnDeviceNotify -= UsbNotifierOnDeviceNotify;
                }

                // SafeUnsafeChecker is still null if the driver never connected.
                SafeUnsafeChecker?.Dispose();
                ConnectionChecker?.Dispose();
                ConnectionManager.Instance.RemoveDriverReference(this);
            }
        }
        #endregion

        #region Private Methods
        private void OpenSerial()
        {
            // A null or empty port name fails before anything is opened.
            if (string.IsNullOrEmpty(SerialPortName))
            {
                throw new DriverConnectionException("No serial port selected", DeviceName);
            }

            // With ReadTimeout at READ_POLL, Read throws TimeoutException every 100 ms, which
            // ReadLines treats as a poll; writes time out after 2000 ms.
            var port = new SerialPort(SerialPortName, baudRate, parity, dataBits, stopBits)
            {
                Handshake = handshake,
                Encoding = encoding,
                ReadTimeout = READ_POLL,
                WriteTimeout = DEFAULT_TIMEOUT,
            };
            port.Open();
            // Stored only after Open succeeds.
            serialPort = port;
            FireDiagnosticMessage($"{SerialPortName} open, {baudRate} baud");
        }

        private void OpenUsb()
        {
            IUsbDevice device = UsbDevice;
            if (device == null)
            {
                throw new DriverConnectionException(DriverMessages.USB_DEVICE_NOT_FOUND);
            }

            string product = device.Info.ProductString;
            int vid = device.Info.Descriptor.VendorID;
            int pid = device.Info.Descriptor.ProductID;
            // VID 0 skips the check; otherwise both ids must match. Example: a driver built with
            // 0x1234/0x0001 and a device reporting 0x1234/0x0002 gives
            // InvalidDriverVersionException.
            if (VID != 0 && (vid != VID || pid != PID))
            {
                throw new InvalidDriverVersionException(VID, PID, vid, pid);
            }

            // ConnectionManager must report the device free; this driver registers it below and
            // removes it in CloseTransports.
            if (!ConnectionManager.Instance.IsFree(device))
            {
                throw new DriverConnectionException("USB device is in use: " + product, product);
            }

            // A closed handle is reopened through its registry entry; the reopened device is used
            // when it is an IUsbDevice, the original otherwise.
            if (!device.IsOpen)
            {
                LibUsbDotNet.UsbDevice reopened;
                if (device.UsbRegistryInfo == null || !device.UsbRegistryInfo.Open(out reopened))
                {
                    throw new DriverConnectionException(DriverMessages.USB_DEVICE_NOT_FOUND, product);
                }

                device = reopened as IUsbDevice ?? device;
            }

            ReadEndpointID? readId = UsbInspector.GetReadPointID(device);
            WriteEndpointID? writeId = UsbInspector.GetWritePointID(device);
            // Short-circuit order: configuration, interface claim, then endpoint presence; any
            // failure closes the device and reports DeviceNotOpen.
            if (!device.SetConfiguration(usbConfiguration) || !device.ClaimInterface(usbInterface) || readId == null || writeId == null)
            {
                device.Close();
                throw new DriverConnectionException(UsbError(ErrorCode.DeviceNotOpen), product);
            }

            usbReader = device.OpenEndpointReader(readId.Value);
            usbWriter = device.OpenEndpointWriter(writeId.Value);
            // Assigned only after both endpoints are open, so IsUsbConnected stays false after any
            // failure above.
            connectedUsbDevice = device;
            // Kept for reconnecting, which matches on this product string.
            lastUsbProductString = product;
            ConnectionManager.Instance.Add(device);
            FireDiagnosticMessage($"USB {product} open");
        }

        /// <summary>
        /// Stops reading and closes both links (no message to the device).
        /// </summary>
        private void CloseTransports()
        {
            // Cleared first so the reader loop leaves within one poll and the read error that
            // closing causes is not taken for a lost link.
            readerRunning = false;
            Thread reader = readerThread;
            // Skips the wait when called on the reader thread itself.
            if (reader != null && reader != Thread.CurrentThread)
            {
                // At most 1200 ms; if the reader is still blocked, the transports are closed
                // anyway and its read error is ignored because readerRunning is false.
                reader.Join(2 * READ_POLL + 1000);
            }

            readerThread = null;
            if (serialPort != null)
            {
                try
                {
                    // Close errors are reported, not thrown, so the USB cleanup and queue
                    // completion below still run.
                    serialPort.Close();
                }
                catch (Exception e)
                {
                    FireDiagnosticMessage($"{SerialPortName}: {e.Message}");
                }

                serialPort = null;
            }

            if (connectedUsbDevice != null)
            {
                // Released before closing, then removed from ConnectionManager.
                connectedUsbDevice.ReleaseInterface(usbInterface);
                connectedUsbDevice.Close();
                ConnectionManager.Instance.Remove(connectedUsbDevice);
                connectedUsbDevice = null;
                usbReader = null;
                usbWriter = null;
            }

            // Completing lets the event thread raise what is queued and exit; answers is nulled
            // without completing, so a SendAndReceive already waiting on it runs to its timeout.
            received?.CompleteAdding();
            received = null;
            answers = null;
            eventThread = null;
        }

        private void Write(string command)
        {
            // Exactly one CR is appended; the command itself is sent untrimmed.
            byte[] bytes = encoding.GetBytes(command + "\r");
            SerialPort port = serialPort;
            UsbEndpointWriter writer = usbWriter;
            // The serial port wins when both are set; it must be open, while a USB writer only has
            // to exist.
            if (port != null && port.IsOpen)
            {
                port.Write(bytes, 0, bytes.Length);
            }
            else if (writer != null)
            {
                int written;
                ErrorCode error = writer.Write(bytes, DEFAULT_TIMEOUT, out written);
                if (error != ErrorCode.None)
                {
                    throw new CommunicationException(UsbError(error));
                }
            }
            else
            {
                throw new DriverConnectionException("Device not connected", DeviceName);
            }

            // Trimming affects only logging and lock bookkeeping.
            string trimmed = command.Trim();
            lastCommand = trimmed;
            // The locking test comes first, so a command in both lists locks. Example: with "MF"
            // locking and "STOP" as stop command, " mf " sets IsLocked and "stop" clears it.
            if (lockingCommands.Any(c => string.Equals(c, trimmed, StringComparison.OrdinalIgnoreCase)))
            {
                IsLocked = true;
            }
            else if (string.Equals(stopCommand, trimmed, StringComparison.OrdinalIgnoreCase))
            {
                IsLocked = false;
            }

            FireDiagnosticMessage($"{DeviceName} -> {trimmed}");
        }

        private static void DrainAnswers(BlockingCollection<string> queue)
        {
            // A null queue, meaning no link, is a no-op.
            string dummy;
            while (queue != null && queue.TryTake(out dummy))
            {
            }
        }

        private static bool TryTake(BlockingCollection<string> queue, DateTime until, out string line)
        {
            line = null;
            if (queue == null)
            {
                return false;
            }

            // until is absolute, so repeated calls share one deadline; a passed deadline becomes a
            // zero wait, a non-blocking check.
            TimeSpan wait = until - DateTime.UtcNow;
            try
            {
                return queue.TryTake(out line, wait > TimeSpan.Zero ? wait : TimeSpan.Zero);
            }
            catch (ObjectDisposedException)
            {
                // A disposed queue ends the wait like a timeout.
                return false;
            }
        }

        private static ExecutionData ParseLine(string command, string line)
        {
            Match m = StatusLineRegex.Match(line);
            if (m.Success)
            {
                return new ExecutionData(command, int.Parse(m.Groups["code"].Value, CultureInfo.InvariantCulture), m.Groups["message"].Value, line);
            }

            // A data line gets code 0 and an empty message, so handlers cannot tell it from a "*0"
            // status line by code alone.
            return new ExecutionData(command, 0, string.Empty, line);
        }

        private static ExecutionData ReceiveOnce(BlockingCollection<string> queue, string command, int timeout)
        {
            // Example with 2000 ms: "12.5" arrives at 50 ms and the deadline drops to 200 ms; "*1
            // Ok" at 80 ms then returns code 1, message "Ok", answer "12.5". Without that status
            // line the call returns at 200 ms with code 0 and "12.5".
            DateTime until = DateTime.UtcNow.AddMilliseconds(timeout);
            string data = null;
            string line;
            while (TryTake(queue, until, out line))
            {
                Match m = StatusLineRegex.Match(line);
                if (m.Success)
                {
                    // A status line ends the wait; it is the answer itself only when no data line
                    // came first.
                    return new ExecutionData(command, int.Parse(m.Groups["code"].Value, CultureInfo.InvariantCulture), m.Groups["message"].Value, data ?? line);
                }

                // Only the first data line is kept; later data lines and a lone "*eof*" are
                // skipped while waiting for the status line.
                if (data == null && line != END_OF_LIST)
                {
                    data = line;
                    DateTime statusUntil = DateTime.UtcNow.AddMilliseconds(STATUS_LINE_WAIT);
                    // The status wait can shorten the original deadline but never extend it.
                    until = statusUntil < until ? statusUntil : until;
                }
            }

            if (data != null)
            {
                return new ExecutionData(command, 0, string.Empty, data);
            }

            // Nothing usable in time: TimeoutStatusCode, message "Timeout", empty answer.
            return new ExecutionData(command, ExecutionData.TimeoutStatusCode, "Timeout", string.Empty);
        }

        private static ExecutionData ReceiveList(BlockingCollection<string> queue, string command, int timeout, bool xmlDocuments)
        {
            var lines = new List<string>();
            // Starts as a timeout and becomes code 0 with the first line, so silence before any
            // line is a timeout, but silence after some lines ends the list without one.
            int statusCode = ExecutionData.TimeoutStatusCode;
            string statusMessage = "Timeout";
            string line;
            // The deadline restarts for each line, so timeout bounds the gap between lines, not
            // the whole transfer.
            while (TryTake(queue, DateTime.UtcNow.AddMilliseconds(timeout), out line))
            {
                statusCode = 0;
                statusMessage = string.Empty;
                if (line == END_OF_LIST)
                {
                    // Example: "a", "b", "*eof*", "*0 ok" gives lines a and b, code 0, message
                    // "ok". With no line within 150 ms after "*eof*" the code stays 0 with an
                    // empty message, and a non-status line there is dropped.
                    if (TryTake(queue, DateTime.UtcNow.AddMilliseconds(STATUS_LINE_WAIT), out line))
                    {
                        Match status = StatusLineRegex.Match(line);
                        if (status.Success)
                        {
                            statusCode = int.Parse(status.Groups["code"].Value, CultureInfo.InvariantCulture);
                            statusMessage = status.Groups["message"].Value;
                        }
                    }

                    break;
                }

                Match m = StatusLineRegex.Match(line);
                // A status line without "*eof*" also ends the list and is not added to it.
                if (m.Success)
                {
                    statusCode = int.Parse(m.Groups["code"].Value, CultureInfo.InvariantCulture);
                    statusMessage = m.Groups["message"].Value;
                    break;
                }

                lines.Add(line);
            }

            List<string> list = xmlDocuments ? JoinXmlDocuments(lines) : lines;
            // Answer always joins every line with Environment.NewLine; only the list differs in
            // XML mode.
            return new ExecutionData(command, statusCode, statusMessage, string.Join(Environment.NewLine, lines), list);
        }

        /// <summary>
        /// One entry per XML document; a document starts with its XML declaration.
        /// </summary>
        private static List<string> JoinXmlDocuments(List<string> lines)
        {
            // Example: "<?xml…?>", "<a>", "</a>", "<?xml…?>", "<b/>" gives two entries, the first
            // being three lines joined by newlines. The first line opens a document with or
            // without a declaration; empty input gives an empty list.
            var documents = new List<string>();
            StringBuilder current = null;
            foreach (string line in lines)
            {
                // The BOM character and spaces are skipped only for this test; the line is kept
                // unchanged.
                if (current == null || line.TrimStart(DriverHelper.Utf8BomCharacter, ' ').StartsWith("<?xml", StringComparison.Ordinal))
                {
                    if (current != null)
                    {
                        documents.Add(current.ToString());
                    }

                    current = new StringBuilder();
                }
                else
                {
                    current.AppendLine();
                }

                current.Append(line);
            }

            if (current != null)
            {
                documents.Add(current.ToString());
            }

            return documents;
        }

        private static string UsbError(ErrorCode error)
        {
            // Fills the "{ErrorCode}" token of the resource text with the enum name.
            return DriverMessages.USB_ERROR_OCCURED.Replace("{ErrorCode}", error.ToString());
        }

        /// <summary>
        /// Reader thread: bytes to lines (CR, LF or both end a line; empty lines are dropped).
        /// </summary>
        private void ReadLines()
        {
            // Copies taken at start tie this thread to the link it was started for.
            SerialPort port = serialPort;
            UsbEndpointReader reader = usbReader;
            // One decoder for the thread's life keeps a multi-byte character split over two reads
            // intact.
            Decoder decoder = encoding.GetDecoder();
            var bytes = new byte[4096];
            // Sized by GetMaxCharCount so GetChars cannot overrun the buffer.
            var chars = new char[encoding.GetMaxCharCount(bytes.Length)];
            var line = new StringBuilder();
            while (readerRunning)
            {
                int count = 0;
                try
                {
                    if (port != null)
                    {
                        try
                        {
                            count = port.Read(bytes, 0, bytes.Length);
                        }
                        catch (TimeoutException)
                        {
                            // A serial read timeout is just the poll: loop back and check
                            // readerRunning again.
                            continue;
                        }
                    }
                    else
                    {
                        ErrorCode error = reader.Read(bytes, READ_POLL, out count);
                        // IoTimedOut is the USB form of the poll; any other error counts as a lost
                        // link.
                        if (error != ErrorCode.None && error != ErrorCode.IoTimedOut)
                        {
                            throw new CommunicationException(UsbError(error));
                        }
                    }
                }
                catch (Exception e)
                {
                    // Only a failure while still running counts as lost; once CloseTransports has
                    // cleared the flag, the exception from the closing port is ignored.
                    if (readerRunning)
                    {
                        readerRunning = false;
                        FireDiagnosticMessage($"{DeviceName}: connection lost: {e.Message}");
                        // Set before queuing so the queued Disconnect arms reconnect.
                        linkLost = true;
                        // On the thread pool so this thread can exit; Disconnect takes
                        // connectionLock and waits for the reader in CloseTransports.
                        ThreadPool.QueueUserWorkItem(_ => (disconnectAction ?? Disconnect)());
                    }

                    return;
                }

                int charCount = decoder.GetChars(bytes, 0, count, chars, 0);
                for (int i = 0; i < charCount; i++)
                {
                    // CR, LF or a CR LF pair end a line, and the empty line between CR and LF is
                    // skipped. Text after the last line end stays in the builder for the next read
                    // and is lost when the thread exits.
                    if (chars[i] == '\r' || chars[i] == '\n')
                    {
                        if (line.Length > 0)
                        {
                            HandleLine(line.ToString());
                            line.Clear();
                        }
                    }
                    else
                    {
                        line.Append(chars[i]);
                    }
                }
            }
        }

        private void HandleLine(string line)
        {
            // Each line is logged on the reader thread before it is queued.
            FireDiagnosticMessage($"{DeviceName} <- {line}");
            try
            {
                // "@" lines reach only the events; every other line goes to both queues, answers
                // first.
                if (!line.StartsWith(ASYNC_PREFIX, StringComparison.Ordinal))
                {
                    answers?.Add(line);
                }

                // Parsed with the command current at arrival; after CompleteAdding this throws
                // InvalidOperationException, caught below.
                received?.Add(ParseLine(lastCommand, line));
            }
            catch (InvalidOperationException)
            {
                // closing: the queues take nothing more
            }
        }

        /// <summary>
        /// Event thread: raises OnSendDataRow and OnSendExecutionData for each line. A handler may
        /// call SendAndReceive, the reader thread goes on meanwhile.
        /// </summary>
        private void RaiseReceivedLines(object state)
        {
            // Taken from the argument, not the field, so this thread drains exactly its
            // connection's queue and ends once it is completed and empty.
            var queue = (BlockingCollection<ExecutionData>)state;
            foreach (ExecutionData data in queue.GetConsumingEnumerable())
            {
                try
                {
                    // If an OnSendDataRow handler throws, OnSendExecutionData is skipped for that
                    // line only and the error is reported; later lines go on.
                    OnSendDataRow?.Invoke(this, new ReceivedDataStringEventArgs(data.Answer));
                    OnSendExecutionData?.Invoke(this, new ExecutionDataEventArgs(data));
                }
                catch (Exception e)
                {
                    FireDiagnosticMessage($"{DeviceName}: '{data.Answer}': {e.Message}");
                }
            }
        }

        /// <summary>
        /// With USBAutoReconnect, a device whose link was lost (not closed by Disconnect) is opened
        /// and connected again when a device with this driver's ids and its product string is
        /// plugged in.
        /// </summary>
        private void UsbNotifierOnDeviceNotify(object sender, DeviceNotifyEventArgs e)
        {
            // Ignored unless it is an arrival with this driver's VID and PID, auto-reconnect is
            // on, the last link was lost rather than closed, no link is open and a connect action
            // exists.
            if (e.EventType != EventType.DeviceArrival || !USBAutoReconnect || !reconnectOnArrival || IsConnected || connectAction == null
                || e.Device == null || e.Device.IdVendor != VID || e.Device.IdProduct != PID)
            {
                return;
            }

            foreach (UsbRegistry registry in LibUsbDotNet.UsbDevice.AllDevices)
            {
                LibUsbDotNet.UsbDevice device = registry.Device;
                // The first registry entry whose device has the remembered product string and
                // opens is taken.
                if (device != null && device.Info.ProductString == lastUsbProductString && registry.Open(out device) && device is IUsbDevice usb)
                {
                    UsbDevice = usb;
                    SetUsbCommunicationMode();
                    // Disarmed before the reconnect runs, so a second arrival starts no other; a
                    // failed reconnect is only reported and stays disarmed.
                    reconnectOnArrival = false;
                    ThreadPool.QueueUserWorkItem(_ =>
                    {
                        try
                        {
                            connectAction();
                        }
                        catch (Exception ex)
                        {
                            FireDiagnosticMessage($"{DeviceName}: reconnect failed: {ex.Message}");
                        }
                    });
                    return;
                }
            }
        }
        #endregion
    }
}
