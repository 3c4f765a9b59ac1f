/*
 * Runs a diagnostic console for one device driver at a time. Messenger handlers registered at
 * construction receive the driver, serial port name, USB device, connection requests and cleanup
 * requests. They set the shared driver, connection type and status fields that the commands and
 * Connect/Disconnect read, and connecting or disconnecting runs off the UI thread. Driver output
 * becomes timestamped console text. Static diagnostic messages go to the console when diagnostic
 * mode is on, and to per-sender log files when event logging is on. Measurement results are
 * flattened by reflection into one monitor line.
 */
namespace Peldetix.Toolbox.Plugin.DriverTest.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Text;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Threading;

    using GalaSoft.MvvmLight;
    using GalaSoft.MvvmLight.Command;
    using GalaSoft.MvvmLight.Messaging;

    using Peldetix.Device.Driver.Common;
    using Peldetix.Toolbox.Library.MVVM;
    using Peldetix.Toolbox.Library.MVVM.CommonMessages;
    using Peldetix.Toolbox.Library.MVVM.Extended;

    /// <summary>
    ///     Plugin Application View Model
    /// </summary>
    internal class ApplicationViewModel : ViewModelBase
    {
        #region Fields

        /// <summary>
        ///     The device application
        /// </summary>
        private Lazy<Peldetix.Device.Driver.IDriver, Peldetix.Device.Driver.IDriverMetadata> deviceApplication;

        /// <summary>
        ///     The command collection
        /// </summary>
        private ObservableCollection<KeyValuePair<string, string>> commandCollection;

        /// <summary>
        ///     The selected command
        /// </summary>
        private KeyValuePair<string, string> selectedCommand;

        /// <summary>
        ///     The device control driver object
        /// </summary>
        private IDriverBase driver;

        /// <summary>
        ///     The connection type
        /// </summary>
        private ConnectionType connectionType;

        /// <summary>
        ///     The connection status
        /// </summary>
        private DeviceConnectionStatus connectionStatus;

        /// <summary>
        ///     The initial console text
        /// </summary>
        private string initialConsoleText;

        /// <summary>
        ///     The driver information text
        /// </summary>
        private string driverInfoText;

        /// <summary>
        ///     The firmware information
        /// </summary>
        private string firmwareInfoText;

        /// <summary>
        ///     The usb driver information
        /// </summary>
        private string usbDriverInfoText;

        /// <summary>
        ///     The console text
        /// </summary>
        private string consoleText;

        /// <summary>
        ///     The command text
        /// </summary>
        private string commandText;


        /// <summary>
        /// Backing field for ResultMonitorText, rewritten whole each time the driver raises
        /// OnSendResult.
        /// </summary>
        private string resultMonitorText;

        /// <summary>
        ///     The text index for automatic scroll
        /// </summary>
        private int textIndexForAutoScroll;

        /// <summary>
        /// Shared controller singleton; its flags decide whether diagnostic messages reach the
        /// console and the log files, and its events signal module close and logging changes.
        /// </summary>
        private Controller controller;
        /// <summary>
        /// One DeviceLog per distinct sender hash code, created on the first logged message from
        /// that sender and emptied again when event logging is switched off.
        /// </summary>
        private readonly List<DeviceLog> driverLogs;

        #endregion Fields

        #region Constructors and Destructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="ApplicationViewModel"/> class.
        /// </summary>
        public ApplicationViewModel()
        {
            // Set first because the messenger handlers, the diagnostic handler and the event
            // subscriptions below all read the controller.
            this.controller = Controller.Instance;

            this.InitializeMessanger();
            this.InitializeCommands();
            // Writes the version banner and remembers the console text right after it.
            this.WriteInitialConsoleText();
            // '---' is the placeholder shown whenever no device is connected; Disconnect restores
            // the same value.
            this.FirmwareInfoText = "---";
            this.UsbDriverInfoText = "---";
            this.driverLogs = new List<DeviceLog>();

            this.controller.ModuleIsClosing += this.controller_ModuleIsClosing;
            this.controller.LogDriverEventsChanged += this.controller_LogDriverEventsChanged;

            // Application exit and module close both end in HandleClose, so whichever comes first
            // detaches the handlers.
            Application.Current.Exit += this.CurrentApplicationExit;
            // DiagnosticMessage is a static event, so this subscription keeps the view model
            // reachable until HandleClose or a matching PluginMessage removes it.
            Peldetix.Device.Driver.Common.DriverBase.DiagnosticMessage += this.DriverBase_DiagnosticMessage;
        }

        /// <summary>
        /// Turning event logging off disposes and drops every open log writer; turning it on
        /// creates nothing here, because writers are made lazily by WriteEventLog.
        /// </summary>
        private void controller_LogDriverEventsChanged(object sender, EventArgs e)
        {
            if (!this.controller.LogDriverEvents)
            {
                this.DestroyLogWriters();
            }
        }

        private void CurrentApplicationExit(object sender, ExitEventArgs e)
        {
            this.HandleClose();
        }

        private void controller_ModuleIsClosing(object sender, EventArgs e)
        {
            this.HandleClose();
        }

        /// <summary>
        /// Detaches the module-close, application-exit and diagnostic handlers; removing a handler
        /// that is not attached has no effect, so reaching this from both exit paths is harmless.
        /// </summary>
        private void HandleClose()
        {
            this.controller.ModuleIsClosing -= this.controller_ModuleIsClosing;
            Application.Current.Exit -= this.CurrentApplicationExit;
            Peldetix.Device.Driver.Common.DriverBase.DiagnosticMessage -= this.DriverBase_DiagnosticMessage;
        }

        /// <summary>
        /// Formats the raw message once and reuses it for both outputs; an empty message, or one
        /// whose first line is empty, is dropped entirely.
        /// </summary>
        private void DriverBase_DiagnosticMessage(object sender, Device.Driver.InformationHandling.DiagnosticEventArgs e)
        {
            var formattedMessage = GetFormattedMessage(e.Message);

            if (!string.IsNullOrEmpty(formattedMessage))
            {
                if (this.controller.IsDiagnosticModeOn)
                {
                    this.ConsoleText += formattedMessage;
                }

                if (this.controller.LogDriverEvents)
                {
                    this.WriteEventLog(sender, formattedMessage);
                }
            }
        }

        /// <summary>
        /// Routes a message to the log for its sender, identified by the sender's hash code; the
        /// first message from a new hash creates a DeviceLog in the folder from GetLogDirectory,
        /// and two senders with equal hash codes share one log.
        /// </summary>
        private void WriteEventLog(object sender, string p)
        {
            var senderHash = sender.GetHashCode();

            var log = this.driverLogs.SingleOrDefault(t => t.IdHash.Equals(senderHash));
            if (log == null)
            {
                log = new DeviceLog(senderHash, GetLogDirectory());
                this.driverLogs.Add(log);
            }

            log.AddLog(p);
        }

        /// <summary>
        /// Disposes the writers in parallel on a worker thread. It iterates a ToList copy so
        /// removing from driverLogs inside the loop does not disturb the enumeration, and removal
        /// is locked because List&lt;T&gt; does not support concurrent writes. Being async void,
        /// its exceptions are not returned to the caller.
        /// </summary>
        private async void DestroyLogWriters()
        {
            await Task.Run(
                () => Parallel.ForEach(this.driverLogs.ToList(), l =>
                    {
                        l.Dispose();
                        lock (this.driverLogs)
                        {
                            this.driverLogs.Remove(l);
                        }

                        l = null;
                    }));
        }

        private void WriteInitialConsoleText()
        {
            var version = Assembly.GetExecutingAssembly().GetName().Version.ToString();

            var message = string.Format(CultureInfo.InvariantCulture, "Diagnostic Plugin ver. {0} (Alpha Preview) Loaded", version);
            this.WriteToConsole(message);

            // Captured after WriteToConsole so it holds the banner together with its timestamp.
            this.initialConsoleText = this.ConsoleText;
        }

        /// <summary>
        ///     Initializes the commands.
        /// </summary>
        private void InitializeCommands()
        {
            // Send is enabled only while CommandText is non-empty; its CanExecuteChanged is raised
            // from the CommandText setter.
            this.SendCommand = new RelayCommand(this.SendCommandExecuted, this.SendCommandCanExecute);
            // Clearing empties the whole console, banner included.
            this.ClearConsole = new RelayCommand(() => this.ConsoleText = string.Empty);
            // Calls the driver's Disconnect directly on the calling thread, so unlike the
            // Disconnect method it neither resets the info texts nor unsubscribes
            // OnSendExecutionData.
            this.CloseApplication = new RelayCommand(() => this.driver.Disconnect());
            // Configuration and help share one CanExecute that depends on connectionStatus, so
            // RaiseCommandCanExecuteEvents must run whenever that status changes.
            this.GetConfigurationCommand = new RelayCommand(this.GetConfigurtionCommandExecuted, this.GetCommandCanExecuteIfConnected);
            this.GetHelpCommand = new RelayCommand(this.GetHelpCommandExecuted, this.GetCommandCanExecuteIfConnected);
        }

        /// <summary>
        /// Reads the configuration on a worker thread and lists every public property of its
        /// runtime type as 'Name:&lt;tab&gt;value' via reflection; a failure from the driver or a
        /// property getter is printed instead.
        /// </summary>
        private async void GetConfigurtionCommandExecuted()
        {
            try
            {
                var config = await Task.Run(() => this.driver.GetConfiguration<ConfigurationBase>());
                this.WriteToConsole("CONFIGURATION:");

                foreach (var p in config.GetType().GetProperties())
                {
                    // Each value already ends in a newline; GetFormattedMessage still yields one
                    // timestamped line per value, but a value containing an empty line is cut off
                    // there.
                    this.WriteToConsole(
                        $"{p.Name}:\t{p.GetValue(config, null)}{Environment.NewLine}");
                }
            }
            catch (Exception ex)
            {
                this.WriteToConsole(ex.Message);
            }
        }

        private bool GetCommandCanExecuteIfConnected()
        {
            // Configuration and help are enabled only while the status is Connected.
            return this.connectionStatus == DeviceConnectionStatus.Connected;
        }

        /// <summary>
        /// Fetches the driver's multi-answer help list on a worker thread; a null help object or a
        /// null or empty list prints nothing, not even the HELP header.
        /// </summary>
        private async void GetHelpCommandExecuted()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("HELP:");
            try
            {
                var res = await Task.Run(() => { return this.driver.GetHelp()?.MultipleAnswerList; });
            
                if (res != null && res.Count > 0)
                {
                    foreach (var helpItem in res)
                    {
                        // Embedded CRLF pairs are removed so each item stays on one indented line,
                        // e.g. 'RESET\r\n' becomes '  RESET'.
                        sb.AppendLine("  " + helpItem.Replace("\r\n", string.Empty));
                    }

                    this.WriteToConsole(sb.ToString());
                }
            }
            catch (Exception ex)
            {
                this.WriteToConsole(ex.Message);
            }
        }

        private void InitializeMessanger()
        {
            // Points MessengerInstance at the default messenger, so these registrations and the
            // Messenger.Default one below use the same channel.
            this.MessengerInstance = Messenger.Default;

            // Created before any driver arrives so FillObservableCommandCollection can clear it
            // without a null check.
            this.CommandCollection = new ObservableCollection<KeyValuePair<string, string>>();

            // Starts as CloseConnection so help and configuration stay disabled until a Connected
            // message arrives.
            this.connectionStatus = DeviceConnectionStatus.CloseConnection;
            this.RaiseCommandCanExecuteEvents();

            // Driver selection: a new Lazy driver entry replaces the current one, and its
            // DeviceControlDriver becomes the driver every other handler and command uses.
            this.MessengerInstance.Register<InternalMessage<Lazy<Peldetix.Device.Driver.IDriver, Peldetix.Device.Driver.IDriverMetadata>>>(
                this,
                message =>
                {
                    // Same Lazy instance as before: nothing is reloaded and no second result
                    // handler is attached.
                    if (this.deviceApplication == message.Content)
                    {
                        return;
                    }

                    this.deviceApplication = message.Content;
                    // Reading Value creates the driver on first access through Lazy.
                    this.driver = this.deviceApplication.Value.DeviceControlDriver;

                    // Both updates are handed to ExtendedDispatcher.CheckBeginInvokeOnUI, so they
                    // may complete after this handler returns, while StartResultEventMonitor below
                    // starts at once.
                    ExtendedDispatcher.CheckBeginInvokeOnUI(() => this.GetDriverInfoText());
                    ExtendedDispatcher.CheckBeginInvokeOnUI(() => this.FillObservableCommandCollection());

                    // Each distinct driver gets its own OnSendResult handler; a handler attached
                    // to a previously selected driver stays attached.
                    this.StartResultEventMonitor();
                });

            // Port selection requires that a driver has already been received, because driver is
            // read without a null check; a repeated name is ignored and only names containing
            // 'COM' are applied, so 'COM3' is set while 'USB' is skipped.
            this.MessengerInstance.Register<InternalMessage<string>>(this, message =>
            {
                if (this.driver.SerialPortName == message.Content)
                {
                    return;
                }

                if (message.Content.Contains("COM"))
                {
                    this.driver.SerialPortName = message.Content;
                }
            });

            this.MessengerInstance.Register<InternalMessage<NotificationMessage<string>>>(
                this,
                async m =>
                {
                    // Only a notification carrying this exact identifier string starts a firmware
                    // update, passing the notification's content to the driver on a worker thread;
                    // with no driver the null-conditional skips the call.
                    if (m.Content.Notification == "{450AB709-6111-429F-A586-1D9795E47CBA}")
                    {
                        try
                        {
                            await Task.Run(() => this.driver?.StartFirmwareUpdate(m.Content.Content));
                        }
                        catch (Exception ex)
                        {
                            this.WriteToConsole(ex.Message);
                        }
                    }
                });

            this.MessengerInstance.Register<InternalMessage<KeyValuePair<ConnectionType, DeviceConnectionStatus>>>(
                this,
                async message =>
                {
                    // A repeated type and status is ignored only while the driver reports a live
                    // serial or USB link. So a repeated Connected after the link dropped
                    // reconnects, and a repeated CloseConnection while nothing is connected still
                    // runs Disconnect.
                    if (this.connectionStatus == message.Content.Value)
                    {
                        if (this.connectionType == message.Content.Key)
                        {
                            if (this.driver.IsSerialConnected || this.driver.IsUsbConnected)
                            {
                                return;
                            }
                        }
                    }

                    // Type and status are stored before connecting so that Connect reads the new
                    // type, and the help and configuration commands update immediately.
                    this.connectionType = message.Content.Key;
                    this.connectionStatus = message.Content.Value;
                    this.RaiseCommandCanExecuteEvents();

                    if (this.connectionStatus == DeviceConnectionStatus.Connected)
                    {
                        // Awaited so the USB driver info is read only after the connection attempt
                        // has finished.
                        await this.Connect();

                        if (this.connectionType == ConnectionType.USB)
                        {
                            this.GetWinUsbDriverInfo();
                        }
                    }
                    else if (this.connectionStatus == DeviceConnectionStatus.CloseConnection)
                    {
                        // Any status other than Connected or CloseConnection stops after updating
                        // the stored values and command states.
                        await this.Disconnect();
                    }
                });

            // A USB device message is dropped when no driver has been received yet; it is not kept
            // for a later driver.
            this.MessengerInstance.Register<InternalMessage<LibUsbDotNet.IUsbDevice>>(
                this,
                message =>
                {
                    if (this.driver != null)
                    {
                        this.driver.UsbDevice = message.Content;
                    }
                });

            this.MessengerInstance.Register<InternalMessage<InternalAction>>(
                this,
                message =>
                {
                    // Only the CleanUp action is handled; it calls the MVVM Light Cleanup, which
                    // unregisters this instance from its messenger.
                    if (message.Content == InternalAction.CleanUp)
                    {
                        this.Cleanup();
                    }
                });

            // A PluginMessage for this module's id detaches only the diagnostic handler, leaving
            // the messenger registrations and controller subscriptions in place.
            Messenger.Default.Register<PluginMessage>(this, message =>
            {
                if (message.PluginId == this.controller.ModuleId)
                {
                    Peldetix.Device.Driver.Common.DriverBase.DiagnosticMessage -= this.DriverBase_DiagnosticMessage;
                }
            });
        }

        #endregion Constructors and Destructors

        #region Public Properties

        /// <summary>
        ///     Gets the send command.
        /// </summary>
        /// <value>
        ///     The send command.
        /// </value>
        public RelayCommand SendCommand { get; private set; }

        /// <summary>
        ///     Gets the clear console.
        /// </summary>
        /// <value>
        ///     The clear console.
        /// </value>
        public RelayCommand ClearConsole { get; private set; }

        /// <summary>
        ///     Gets the close application.
        /// </summary>
        /// <value>
        ///     The close application.
        /// </value>
        public RelayCommand CloseApplication { get; private set; }

        /// <summary>
        ///     Gets the configuration command.
        /// </summary>
        /// <value>
        ///     The configuration command.
        /// </value>
        public RelayCommand GetConfigurationCommand { get; private set; }

        /// <summary>
        ///     Gets the get help command.
        /// </summary>
        /// <value>
        ///     The get help command.
        /// </value>
        public RelayCommand GetHelpCommand { get; private set; }

        /// <summary>
        ///     Gets or sets the text index for automatic scroll.
        /// </summary>
        /// <value>
        ///     The text index for automatic scroll.
        /// </value>
        public int TextIndexForAutoScroll
        {
            get => this.textIndexForAutoScroll;
            private set
            {
                this.textIndexForAutoScroll = value;
                this.RaisePropertyChanged("TextIndexForAutoScroll");
            }
        }

        /// <summary>
        ///     Gets or sets the information title and text of the device driver given by the beeing loaded driver assembly.
        /// </summary>
        /// <value>
        ///     The information text.
        /// </value>
        public string DriverInfoText
        {
            get => this.driverInfoText;
            private set
            {
                this.driverInfoText = value;
                this.RaisePropertyChanged("DriverInfoText");
            }
        }

        /// <summary>
        ///     Gets or sets the usb driver information.
        /// </summary>
        /// <value>
        ///     The usb driver information.
        /// </value>
        public string UsbDriverInfoText
        {
            get => this.usbDriverInfoText;
            private set
            {
                this.usbDriverInfoText = value;
                this.RaisePropertyChanged("UsbDriverInfoText");
            }
        }

        /// <summary>
        ///     Gets or sets the firmware information text.
        /// </summary>
        /// <value>
        ///     The firmware information text.
        /// </value>
        public string FirmwareInfoText
        {
            get => this.firmwareInfoText;
            private set
            {
                this.firmwareInfoText = value;
                this.RaisePropertyChanged("FirmwareInfoText");
            }
        }

        /// <summary>
        ///     Gets or sets the console text.
        /// </summary>
        /// <value>
        ///     The console text.
        /// </value>
        public string ConsoleText
        {
            get => this.consoleText;
            private set
            {
                this.consoleText = value;
                this.RaisePropertyChanged("ConsoleText");
            }
        }

        /// <summary>
        ///     Gets or sets the command collection.
        /// </summary>
        /// <value>
        ///     The command collection.
        /// </value>
        public ObservableCollection<KeyValuePair<string, string>> CommandCollection
        {
            get => this.commandCollection;
            private set
            {
                this.commandCollection = value;
                this.RaisePropertyChanged("CommandCollection");
            }
        }

        /// <summary>
        ///     Gets or sets the selected command.
        /// </summary>
        /// <value>
        ///     The selected command.
        /// </value>
        public KeyValuePair<string, string> SelectedCommand
        {
            get
            {
                return this.selectedCommand;
            }

            // Selecting a list entry copies its value into CommandText, so picking a command fills
            // the input and can enable Send; a default pair has a null value, which leaves
            // CommandText null.
            set
            {
                this.selectedCommand = value;
                this.CommandText = this.selectedCommand.Value;
                this.RaisePropertyChanged("SelectedCommand");
            }
        }

        /// <summary>
        ///     Gets or sets the command text.
        /// </summary>
        /// <value>
        ///     The command text.
        /// </value>
        public string CommandText
        {
            get => this.commandText;
            // Setting null or empty text does not raise CanExecuteChanged here; only non-empty
            // text does.
            set
            {
                this.commandText = value;
                if (!string.IsNullOrEmpty(value))
                {
                    this.SendCommand.RaiseCanExecuteChanged();
                }

                this.RaisePropertyChanged("CommandText");
            }
        }

        public string ResultMonitorText
        {
            get => this.resultMonitorText;
            // The result handler assigns this from whichever thread raises OnSendResult.
            set
            {
                this.resultMonitorText = value;
                this.RaisePropertyChanged("ResultMonitorText");
            }
        }

        #endregion Public Properties

        #region Private Methods

        /// <summary>
        ///     Raises the command can execute events.
        /// </summary>
        private void RaiseCommandCanExecuteEvents()
        {
            // Null checks are needed because InitializeMessanger calls this before
            // InitializeCommands has created the commands.
            if (this.GetHelpCommand != null)
            {
                this.GetHelpCommand.RaiseCanExecuteChanged();
            }

            if (this.GetConfigurationCommand != null)
            {
                this.GetConfigurationCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        ///     Sends the command executed.
        /// </summary>
        private void SendCommandExecuted()
        {
            // Only the CloseConnection status blocks sending; otherwise the text is echoed, sent
            // synchronously on the calling thread, and the input is cleared.
            if (this.connectionStatus == DeviceConnectionStatus.CloseConnection)
            {
                this.WriteToConsole("WARNING: Connection closed");
                return;
            }

            this.WriteToConsole("Send command: " + this.CommandText);
            this.driver.Send(this.CommandText);
            this.CommandText = string.Empty;
        }

        /// <summary>
        ///     Determines whether [is send command can execute].
        /// </summary>
        /// <returns>
        ///     <c>true</c> if [is send command can execute]; otherwise, <c>false</c>.
        /// </returns>
        private bool SendCommandCanExecute()
        {
            return !string.IsNullOrEmpty(this.CommandText);
        }

        /// <summary>
        ///     Connects this instance.
        /// </summary>
        private async Task Connect()
        {
            // The communication mode is chosen before Connect runs on a worker thread; the link
            // checks after the await decide what is reported, and a failed serial link prints
            // nothing while a failed USB link prints an error.
            try
            {
                this.WriteToConsole("Connecting...");

                if (this.connectionType == ConnectionType.Serial)
                {
                    this.driver.SetSerialCommunicationMode();
                    await Task.Run(() => this.driver.Connect());
                    if (this.driver.IsSerialConnected)
                    {
                        this.WriteToConsole("Status: Serial Connection OK");
                    }
                }
                else if (this.connectionType == ConnectionType.USB)
                {
                    this.driver.SetUsbCommunicationMode();

                    await Task.Run(() => this.driver.Connect());
                    if (this.driver.IsUsbConnected)
                    {
                        this.WriteToConsole("Status: Usb Connection OK");
                    }
                    else
                    {
                        this.WriteToConsole("Status: Usb Connection error");
                    }
                }

                // Subscribed after every attempt that does not throw, whatever the link state;
                // Disconnect removes one subscription, so each Connect must be paired with a
                // Disconnect to avoid duplicate RECEIVED DATA output.
                this.driver.OnSendExecutionData += this.OnExecutionDataReceived;

                // Reads FirmwareVersion right after connecting; if the driver throws here, the
                // catch below treats it as a failed connection.
                this.GetFirmwareInfoText();
            }
            catch (Exception ex)
            {
                // On failure the stack trace goes to the console, a CloseConnection status message
                // is broadcast for other listeners, and Disconnect resets the driver and info
                // texts.
                this.WriteToConsole("ERROR: " + ex.Message + Environment.NewLine + ex.StackTrace);
                this.MessengerInstance.Send(new InternalMessage<DeviceConnectionStatus>(DeviceConnectionStatus.CloseConnection));
                this.WriteToConsole("Disconnected");
                await this.Disconnect();
            }
        }

        /// <summary>
        /// Prints one labeled line per field of the execution data under a RECEIVED DATA header;
        /// WriteToConsole then timestamps each line.
        /// </summary>
        private void OnExecutionDataReceived(object sender, ExecutionDataEventArgs e)
        {
            var sb = new StringBuilder();
            sb.AppendLine("->Command:\t" + e.Data.Command);
            sb.AppendLine("->Status Code:\t" + e.Data.StatusCode.ToString());
            sb.AppendLine("->Status Mesage:\t" + e.Data.StatusMessage);
            sb.AppendLine("->Answer:\t\t" + e.Data.Answer);

            this.WriteToConsole("RECEIVED DATA:" + Environment.NewLine + sb.ToString());
        }

        /// <summary>
        /// Produces a single 'Version:' line from the driver's FirmwareVersion; it needs a driver,
        /// since it is reached only from Connect.
        /// </summary>
        private void GetFirmwareInfoText()
        {
            var sb = new StringBuilder();
            sb.AppendLine("Version:\t" + this.driver.FirmwareVersion.ToString());
            this.FirmwareInfoText = sb.ToString();
        }

        /// <summary>
        ///     Disconnects this instance.
        /// </summary>
        private async Task Disconnect()
        {
            // Disconnect runs on a worker thread; the info texts are reset and the execution-data
            // handler removed afterwards whether or not the link actually closed.
            await Task.Run(() => this.driver.Disconnect());

            this.FirmwareInfoText = "---";
            this.UsbDriverInfoText = "---";
            this.driver.OnSendExecutionData -= this.OnExecutionDataReceived;

            // 'Disconnected' is printed only when the driver reports neither a serial nor a USB
            // link.
            if (!this.driver.IsSerialConnected && !this.driver.IsUsbConnected)
            {
                this.WriteToConsole("Disconnected");
            }
        }

        /// <summary>
        /// Builds a tab-aligned block from the driver metadata, with support flags shown as Yes or
        /// No and empty remarks as '---'; nothing changes while no driver entry has been received.
        /// </summary>
        private void GetDriverInfoText()
        {
            if (this.deviceApplication != null)
            {
                var sb = new StringBuilder();
                sb.AppendLine("Name:\t\t" + this.deviceApplication.Metadata.Name);
                sb.AppendLine("Date:\t\t" + this.deviceApplication.Metadata.Date);
                sb.AppendLine("Version:\t\t" + this.deviceApplication.Metadata.Version);
                sb.AppendLine("Manufacterer:\t" + this.deviceApplication.Metadata.Manufacturer);
                sb.AppendLine("Usb:\t\t" + (this.deviceApplication.Metadata.IsSupportingUSB ? "Yes" : "No"));
                sb.AppendLine("Serial:\t\t" + (this.deviceApplication.Metadata.IsSupportingSerialPort ? "Yes" : "No"));

                var remarks = string.IsNullOrEmpty(this.deviceApplication.Metadata.Remarks) ? "---" : this.deviceApplication.Metadata.Remarks;

                sb.AppendLine("Remarks:\t\t" + remarks);

                this.DriverInfoText = sb.ToString();
            }
        }

        /// <summary>
        /// Collects the USB driver info on a worker thread as 'key:&lt;tab&gt;&lt;tab&gt;value'
        /// lines, or a not-connected text when no USB link exists; the caller does not wait for the
        /// result.
        /// </summary>
        private void GetWinUsbDriverInfo()
        {
            Task.Factory.StartNew<string>(() =>
                {
                    var stb = new StringBuilder();

                    if (!driver.IsUsbConnected)
                    {
                        return "USB Device not connected";
                    }

                    foreach (var pair in driver.GetUsbDriverInfoCollection())
                    {
                        stb.AppendLine(pair.Key + ":\t\t" + pair.Value);
                    }

                    return stb.ToString();
                }).ContinueWith(t =>
                    {
                        // Runs whatever the outcome and assigns the text only when the worker
                        // succeeded; a failed worker leaves the previous text in place.
                        if (t.Exception == null)
                        {
                            this.UsbDriverInfoText = t.Result;
                        }
                    }).ContinueWith(
                        t =>
                            {
                                // This OnlyOnFaulted step follows the assignment step, so it
                                // reports exceptions thrown while assigning UsbDriverInfoText as
                                // an ExtendedErrorDialogMessage naming this method; returning true
                                // from Handle marks each as handled.
                                if (t.Exception != null)
                                {
                                    t.Exception.Handle(
                                        ex =>
                                            {
                                                this.MessengerInstance.Send(
                                                    new ExtendedErrorDialogMessage(
                                                        this.GetType(),

                                                        // ReSharper disable once ExplicitCallerInfoArgument
                                                        nameof(this.GetWinUsbDriverInfo),
                                                        ex));
                                                return true;
                                            });
                                }
                            },
                        TaskContinuationOptions.OnlyOnFaulted);
        }

        /// <summary>
        ///     Writes to console.
        /// </summary>
        /// <param name="message">The message.</param>
        private void WriteToConsole(string message)
        {
            // The message is formatted twice, once for the emptiness check and once for the
            // appended text, so the two timestamps can differ.
            if (!string.IsNullOrEmpty(GetFormattedMessage(message)))
            {
                this.ConsoleText += GetFormattedMessage(message);
            }
        }



        /// <summary>
        /// Prefixes each line with the local time to microseconds and ends it with a newline, e.g.
        /// 'a' becomes '12:30:05.123456&gt; a'. Reading stops at the first empty line, so 'a\nb'
        /// gives two stamped lines, 'a\n\nb' gives only 'a', and an empty string gives an empty
        /// result.
        /// </summary>
        private static string GetFormattedMessage(string s)
        {
            var cleanText = string.Empty;

            using (StringReader reader = new StringReader(s))
            {
                string line = string.Empty;
                StringBuilder sb = new StringBuilder();
                sb.Append(cleanText);

                while ((line = reader.ReadLine()) != null && !string.IsNullOrEmpty(line))
                {
                    var curLine = string.Format(
                        CultureInfo.InvariantCulture,
                        "{0}> {1}{2}",
                        DateTime.Now.ToString("HH:mm:ss.ffffff"),
                        line,
                        Environment.NewLine);

                    sb.Append(curLine);
                }

                cleanText = sb.ToString();
            }

            return cleanText;
        }

        /// <summary>
        ///     Fills the observable command collection.
        /// </summary>
        private void FillObservableCommandCollection()
        {
            // Cleared and refilled from the driver, so commands of a previously selected driver
            // disappear; a driver with a null collection leaves the list empty.
            this.CommandCollection.Clear();

            if (this.driver.CommandCollection != null)
            {
                foreach (var pair in this.driver.CommandCollection)
                {
                    this.CommandCollection.Add(pair);
                }
            }
        }

        /// <summary>
        /// In design mode nothing is attached; otherwise a worker task only attaches the
        /// OnSendResult handler, and the handler itself runs on whichever thread raises the event.
        /// </summary>
        private void StartResultEventMonitor()
        {
            if (!IsInDesignModeStatic)
            {
                Task.Factory.StartNew(
                    () =>
                        {
                            this.driver.OnSendResult += (object sender, MeasurementResultArgs e) =>
                                {
                                    // Cleared first, so the view shows an empty monitor while the
                                    // new result is being built.
                                    this.ResultMonitorText = string.Empty;

                                    var stb = new StringBuilder();

                                    foreach (PropertyInfo pOne in e.Result.GetType().GetProperties())
                                    {
                                        var value = pOne.GetValue(e.Result, null);

                                        if (value != null)
                                        {
                                            // Properties whose type name is exactly "String",
                                            // "Float", "Integer", "Int32" or "Single" are printed
                                            // directly. Any other
                                            // non-null value is expanded one level into its own
                                            // public properties. Each value is followed by " | ",
                                            // giving for example "A | 3 | ".
                                            if (pOne.PropertyType.Name == "String" || pOne.PropertyType.Name == "Float" || pOne.PropertyType.Name == "Integer" || pOne.PropertyType.Name == "Int32" || pOne.PropertyType.Name == "Single")
                                            {
                                                stb.AppendFormat("{0} | ", value);
                                            }
                                            else
                                            {
                                                foreach (PropertyInfo pTwo in value.GetType().GetProperties())
                                                {
                                                    var val = pTwo.GetValue(value, null);
                                                    if (pTwo != null)
                                                    {
                                                        stb.AppendFormat("{0} | ", val);
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    this.ResultMonitorText = stb.ToString();
                                };
                        }).ContinueWith(t =>
                    {
                        // This OnlyOnFaulted continuation sees only failures of the subscription
                        // step, such as a null driver, and shows the base exception's message in
                        // the monitor; exceptions thrown inside the result handler do not reach
                        // it.
                        if (t.Exception != null)
                        {
                            t.Exception.Handle(e =>
                                {
                                    this.ResultMonitorText = e.GetBaseException().Message;
                                    return true;
                                });
                        }
                    }, TaskContinuationOptions.OnlyOnFaulted);
            }
        }

        /// <summary>
        /// Returns the Peldetix\Logs folder under the user's roaming application data, creating it
        /// when absent; it is called again for each new DeviceLog.
        /// </summary>
        private static string GetLogDirectory()
        {
            string dirName = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Peldetix", "Logs");
            if (!Directory.Exists(dirName))
            {
                Directory.CreateDirectory(dirName);
            }

            return dirName;

        }

        #endregion Private Methods
    }
}
