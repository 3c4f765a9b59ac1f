using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using LibUsbDotNet;
using log4net;
using Peldetix.Device.Driver;
using Peldetix.Device.Driver.Common;
using Peldetix.Device.Driver.Helpers;
using Peldetix.Toolbox.Library.MVVM;
using Peldetix.Toolbox.Library.USB;
using Peldetix.Toolbox.Module.Profile.Common;
using Peldetix.Toolbox.Library.MVVM.CommonMessages;

namespace Peldetix.Toolbox.Module.Profile.ViewModel
{
    public class ConnectionViewModel : ViewModelBase, IConnectionViewModel
    {
        #region Fields

        private ConfigurationMode activeConfiguration;
        private string comPortSelection;
        private readonly IConfigurationParameter connectionParameter;
        private DeviceConnectionStatus connectionStatus;
        private ConnectionType connectionType;
        private string connectionTypeSelection;
        private readonly IMeasurementController controller;
        private string deviceControlApplicationSelection;
        private readonly IDriverManager driverManager;
        private bool isConnected;
        private bool isConnectionButtonEnabled;
        private bool isEmergency;
        private bool isConnectionEnabled;
        private Visibility isControlGroupVisible;
        private bool isDeviceSelectionEnabled;
        private bool isMeasuring;
        private Visibility isPortSelectionVisible;
        private bool isUnsafe;
        private Visibility isUsbSelectionVisible;
        private string selectedUsbDevice;
        private string statusText;
        private IUsbDeviceHandler usbDeviceHandler;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ConnectionViewModel"/> class.
        /// </summary>
        /// <param name="measurementController">The measurement controller.</param>
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase")]
        public ConnectionViewModel(IMeasurementController measurementController)
        {
            controller = measurementController;
            // Registers this instance with the controller before any event subscriptions, so the
            // controller can reach the view model from the start.
            measurementController.ConnectionModel = this;
            // All messages below go through the controller's messenger, so only receivers
            // registered on that instance get them.
            MessengerInstance = measurementController.ControllerMessenger;

            DeviceControlApplications = new ObservableCollection<string>();
            ConnectedUsbDevices = new ObservableCollection<string>();
            ConnectionTypes = new ObservableCollection<string>();
            ComPorts = new ObservableCollection<string>();

            // The enum name is lowercased, for example CommunicationTypes.Usb becomes "usb". This
            // throws if the controller value is not a defined member, because Enum.GetName then
            // returns null.
            CommunicationType = Enum.GetName(typeof(CommunicationTypes), measurementController.CommunicationType).ToLowerInvariant();
            connectionParameter = measurementController.Configuration;
            // Runs the setter, which fills DeviceControlApplications and sets IsConnectionEnabled.
            // FillSelectionComboSources later fills the collection anew, so no item is listed twice.
            ActiveConfiguration = connectionParameter.Mode;
            IsDriverSelectionEnabled = true;
            IsConnectionButtonEnabled = true;

            InitializeUsbDeviceHandler();

            FillSelectionComboSources();

            // driverManager must be set before anything reads it. Paths that use the field
            // earlier, such as GetConnectedUsbDevicesItems with a non-empty selection, would fail
            // at that point; only the empty-selection branch is safe before this.
            driverManager = DriverManager.Instance;
            StatusText = controller.CurrentStatus;

            InitMeasurementControllerEvents();

            // The controller may already be connected when the view is created. Replaying the
            // event brings the view and the button state in line, and it also flips the button.
            if (controller.IsConnected)
            {
                ChangeConnectionState(this, new ConnectionStateEventArgs(true));
            }

            //For not to call feedback to controller
            MessengerInstance.Register<ConsoleMessage>(this, WriteToConsole);
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Configuration mode of the device
        /// </summary>
        /// <value>active configuration.</value>
        public ConfigurationMode ActiveConfiguration
        {
            get => activeConfiguration;

            set
            {
                if (activeConfiguration != value)
                {
                    activeConfiguration = value;

                    // I want to clear and re-fill ObservableCollection DeviceControlApplications, but only the items what
                    // are eligible with the new configuration mode.
                    DeviceControlApplications.Clear();

                    //In order to avoid calling after dfc setting from hardware after connection start
                    DeviceControlApplicationSelection = null;

                    //For initial and changing it will be filled again
                    //There are two or three options for the moment if its Trax or Wres then filled with filtered items else 
                    //simple string.Empty; or null is enough
                    GetDeviceAppsItems().ToList().ForEach(i => DeviceControlApplications.Add(i));

                    // ATOS and any other unlisted mode leave IsConnectionEnabled unchanged from
                    // its previous value.
                    SetIsConnectionEnabled();
                }
            }
        }

        /// <summary>
        /// Gets the type of the communication.
        /// </summary>
        /// <value>The type of the communication.</value>
        public string CommunicationType { get; private set; }

        /// <summary>
        /// Gets the com ports.
        /// </summary>
        /// <value>The com ports.</value>
        public ObservableCollection<string> ComPorts { get; private set; }

        /// <summary>
        /// Gets or sets the com port selection.
        /// </summary>
        /// <value>The com port selection.</value>
        public string ComPortSelection
        {
            get => comPortSelection;

            set
            {
                // Null is ignored so that the combo box clearing its selection does not erase the
                // chosen port.
                if (value != null)
                {
                    comPortSelection = value;
                    RaisePropertyChanged("ComPortSelection");
                }
            }
        }

        /// <summary>
        /// Gets the connected device instances.
        /// </summary>
        /// <value>The connected device instances.</value>
        public ObservableCollection<string> ConnectedUsbDevices { get; private set; }

        /// <summary>
        /// Connection types for selection combobox. How the hardware will be connected through USB or serial port.
        /// </summary>
        /// <value>The connection types.</value>
        public ObservableCollection<string> ConnectionTypes { get; private set; }

        /// <summary>
        /// Gets or sets the selected connection type.
        /// </summary>
        /// <value>The selected connection type.</value>
        public string ConnectionTypeSelection
        {
            get => connectionTypeSelection;

            set
            {
                if (value != null)
                {
                    connectionTypeSelection = value;

                    SetConnectionType();
                    SetPortSelectionVisibility();

                    RaisePropertyChanged("ConnectionTypeSelection");
                }
            }
        }

        /// <summary>
        /// Console text for user log displaying
        /// </summary>
        /// <value>The console text.</value>
        public string ConsoleText { get; private set; }

        /// <summary>
        /// All Devices the app knows what matches the device parameter.
        /// </summary>
        /// <value>The device control applications.</value>
        public ObservableCollection<string> DeviceControlApplications { get; private set; }

        /// <summary>
        /// Device with filtered parameter selection from hardware configuration module.
        /// </summary>
        /// <value>The device control application selection.</value>
        public string DeviceControlApplicationSelection
        {
            get => deviceControlApplicationSelection;

            set
            {
                // Null is ignored, so the selection can only be cleared by writing the field, as
                // the ActiveConfiguration setter does through this property. That path is a no-op
                // here, and the field keeps its old value.
                if (value != null && deviceControlApplicationSelection != value)
                {
                    deviceControlApplicationSelection = value;

                    // The driver is sent before the USB device list is rebuilt, because the
                    // rebuild reads DeviceControlApplicationSelection and looks it up in the
                    // driver collection.
                    SendSelectedDeviceApplication();

                    ConnectedUsbDevices.Clear();
                    GetConnectedUsbDevicesItems().ToList().ForEach(ConnectedUsbDevices.Add);

                    RaisePropertyChanged("DeviceControlApplicationSelection");
                }
            }
        }

        /// <summary>
        /// Is device connected or not?
        /// </summary>
        /// <value><c>true</c> if this instance is connected; otherwise, <c>false</c>.</value>
        public bool IsConnected
        {
            get => isConnected;

            set
            {
                if (isConnected != value)
                {
                    isConnected = value;
                    RaisePropertyChanged(() => IsConnected);

                    log.Info($"Connection state changed to {IsConnected}");

                    // Sets connectionType from the controller configuration before it is used
                    // below. This can replace the value chosen in the connection type combo box,
                    // so after a connection change the configuration, not the UI choice, decides
                    // which messages are sent.
                    CheckCommunicationType();
                    if (value && controller.CurrentTrafoCheck == null)
                    {
                        MessengerInstance.Send(new ConsoleMessage(MessageCollection.FormatWarningMessage("TrafoCheck is null")));
                    }

                    // Flips the current value instead of setting it from the connection state, so
                    // it stays correct only while each change of IsConnected is paired with
                    // exactly one flip in ChangeConnectionState. Together they restore the
                    // previous value, and a second call for the same state would leave it wrong.
                    IsConnectionButtonEnabled = !IsConnectionButtonEnabled;

                    if (isConnected)
                    {
                        connectionStatus = DeviceConnectionStatus.Connected;
                        IsDriverSelectionEnabled = false;
                    }
                    else
                    {
                        connectionStatus = DeviceConnectionStatus.Disconnected;
                        IsDriverSelectionEnabled = true;
                    }

                    if (connectionType == ConnectionType.USB && connectionStatus == DeviceConnectionStatus.Connected)
                    {
                        SendSelectedUsbDevice();
                    }
                    else if (connectionType == ConnectionType.Serial && connectionStatus == DeviceConnectionStatus.Connected)
                    {
                        // Sends the configured port name without a sender, while the message below
                        // sends the UI selection with this view model as sender. Both go out on a
                        // serial connect.
                        MessengerInstance.Send(new InternalMessage<string>(controller.CurrentId, controller.Configuration.ComPortName));
                    }

                    // The key-value payload is sent on every change, connected or disconnected.
                    // Any per-type messages (USB device, COM port) go out before it, so receivers
                    // see the port or device ahead of the status.
                    var internalMessagePayload = new KeyValuePair<ConnectionType, DeviceConnectionStatus>(connectionType, connectionStatus);

                    if (connectionType == ConnectionType.Serial)
                    {
                        MessengerInstance.Send(new InternalMessage<string>(controller.CurrentId, this, ComPortSelection));
                    }

                    var internalMessage = new InternalMessage<KeyValuePair<ConnectionType, DeviceConnectionStatus>>(controller.CurrentId, this, internalMessagePayload);

                    MessengerInstance.Send(internalMessage);
                }
            }
        }

        public bool IsConnectionButtonEnabled
        {
            get => isConnectionButtonEnabled;
            set
            {
                isConnectionButtonEnabled = value;
                RaisePropertyChanged(nameof(IsConnectionButtonEnabled));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is connection enabled.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is connection enabled; otherwise, <c>false</c>.
        /// </value>
        public bool IsConnectionEnabled
        {
            get => isConnectionEnabled;

            private set
            {
                isConnectionEnabled = value;
                RaisePropertyChanged("IsConnectionEnabled");
            }
        }

        /// <summary>
        /// Groupbox control visibility
        /// </summary>
        /// <value><c>true</c> if this instance is control group visible; otherwise, <c>false</c>.</value>
        public Visibility IsControlGroupVisible
        {
            get => isControlGroupVisible;

            set
            {
                isControlGroupVisible = value;
                RaisePropertyChanged("IsControlGroupVisible");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is device selection enabled.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is device selection enabled; otherwise, <c>false</c>.
        /// </value>
        public bool IsDriverSelectionEnabled
        {
            get => isDeviceSelectionEnabled;

            set
            {
                isDeviceSelectionEnabled = value;
                RaisePropertyChanged("IsDriverSelectionEnabled");
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is measuring currently.
        /// </summary>
        /// <value><c>true</c> if this instance is measuring; otherwise, <c>false</c>.</value>
        public bool IsMeasuring
        {
            get => isMeasuring;

            private set
            {
                isMeasuring = value;
                RaisePropertyChanged("IsMeasuring");
            }
        }

        /// <summary>
        /// Port selection
        /// </summary>
        /// <value><c>true</c> if this instance is port selection visible; otherwise, <c>false</c>.</value>
        public Visibility IsPortSelectionVisible
        {
            get => isPortSelectionVisible;

            private set
            {
                isPortSelectionVisible = value;
                RaisePropertyChanged("IsPortSelectionVisible");
            }
        }

        public bool IsUnsafe
        {
            get => isUnsafe;
            set
            {
                isUnsafe = value;
                RaisePropertyChanged(nameof(IsUnsafe));
            }
        }

        public bool IsEmergency
        {
            get => isEmergency;
            set
            {
                isEmergency = value;
                RaisePropertyChanged(nameof(IsEmergency));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is USB selection visible.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is USB selection visible; otherwise, <c>false</c>.
        /// </value>
        public Visibility IsUsbSelectionVisible
        {
            get => isUsbSelectionVisible;

            private set
            {
                isUsbSelectionVisible = value;
                RaisePropertyChanged("IsUsbSelectionVisible");
            }
        }

        /// <summary>
        /// Gets or sets the name of the selected USB device.
        /// </summary>
        /// <value>The name of the selected USB device.</value>
        public string SelectedUsbDevice
        {
            get => selectedUsbDevice;

            set
            {
                if (value != selectedUsbDevice)
                {
                    selectedUsbDevice = value;

                    SendSelectedUsbDevice();

                    RaisePropertyChanged("SelectedUsbDevice");
                }
            }
        }

        /// <summary>
        /// Gets my status as text. (Connected or not ...)
        /// </summary>
        /// <value>My status text.</value>
        public string StatusText
        {
            get => statusText;

            private set
            {
                statusText = value;
                RaisePropertyChanged("StatusText");
            }
        }

        #endregion Properties

        #region Not Public Methods

        /// <summary>
        /// Gets the connection types items.
        /// </summary>
        /// <returns>items</returns>
        private static IEnumerable<string> GetConnectionTypesItems()
        {
            yield return nameof(ConnectionType.USB);
            yield return nameof(ConnectionType.Serial);
        }

        /// <summary>
        /// Changes the connection state.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="ConnectionStateEventArgs"/> instance containing the event data.</param>
        private void ChangeConnectionState(object sender, ConnectionStateEventArgs e)
        {
            log.Info($"Changing connection state to {e.IsConnected}, active configuration {ActiveConfiguration}, communication type {connectionParameter.CommunicationType}");
            switch (ActiveConfiguration)
            {
                // These modes keep the current driver selection; only the other modes pick a
                // driver from the configuration before the state change.
                case ConfigurationMode.ATOS:
                case ConfigurationMode.Sequence:
                    break;

                default:
                    switch (connectionParameter.CommunicationType)
                    {
                        case CommunicationTypes.Usb:
                            var usbDevices = driverManager.Collection.Where(a => a.Metadata.ProductID == connectionParameter.ProductId);

                            // SingleOrDefault throws if more than one driver matches both
                            // ProductId and VendorId, and returns null when none match; null
                            // leaves the selection unchanged.
                            var dfc = usbDevices.Where(a => a.Metadata.VendorID == connectionParameter.VendorId).SingleOrDefault();

                            if (dfc != null)
                            {
                                log.Info($"Found device control {dfc.Metadata.Name}");
                                // The setter refills the bound USB device list, so it runs on the
                                // UI thread like the IsConnected assignment below.
                                ExtendedDispatcher.CheckBeginInvokeOnUI(() => DeviceControlApplicationSelection = dfc.Metadata.Name);
                            }
                            break;

                        case CommunicationTypes.Serial:
                            var searchParameter = string.Empty;
                            // "III" is checked before "II" because any key containing "III" also
                            // contains "II". Swapping the order would map mark-3 keys to "trmk2".
                            // The WR check is case-insensitive, but the other two are not.
                            if (connectionParameter.DriverModuleKey.Contains("III"))
                            {
                                searchParameter = "trmk3";
                            }
                            else if (connectionParameter.DriverModuleKey.Contains("II"))
                            {
                                searchParameter = "trmk2";
                            }
                            else if (connectionParameter.DriverModuleKey.ToUpperInvariant().Contains("WR"))
                            {
                                searchParameter = "wrxx";
                            }

                            // If none of the keys match, searchParameter stays empty and that
                            // empty string is passed to GetModule.
                            var usbModule = driverManager.GetModule(searchParameter);

                            if (usbModule != null)
                            {
                                ExtendedDispatcher.CheckBeginInvokeOnUI(() => DeviceControlApplicationSelection = usbModule.Metadata.Name);
                            }
                            else
                            {
                                log.Error($"Failed to find module with search parameter \"{searchParameter}\"");
                            }

                            break;
                    }
                    break;
            }

            // First of the paired flips; the second comes from the IsConnected setter when the
            // dispatched assignment really changes the state. If e.IsConnected equals the current
            // IsConnected, only this flip happens and the button state is left inverted.
            IsConnectionButtonEnabled = !IsConnectionButtonEnabled;

            // The assignment is marshalled to the UI thread because the controller may raise
            // ConnectionStateChanged from another thread, and the setter touches bound properties
            // and the messenger. The flip above runs on the caller's thread, so it happens before
            // this assignment.
            ExtendedDispatcher.CheckBeginInvokeOnUI(() => IsConnected = e.IsConnected);
        }

        // Try to determine the communication type from the settings of the module or desired device control application
        private void CheckCommunicationType()
        {
            if (controller != null)
            {
                switch (controller.Configuration.CommunicationType)
                {
                    case CommunicationTypes.Serial:

                        // No need for upper invariant because already handled
                        connectionType = ConnectionType.Serial;
                        break;

                    case CommunicationTypes.Usb:
                        connectionType = ConnectionType.USB;
                        break;
                }

                log.Info($"Set communication type as {connectionType} OK");
            }
            else
            {
                log.Warn("Unable to set communication type because conntroller instance is null");
            }
        }

        private void FillSelectionComboSources()
        {
            // In the designer the driver and port helpers are not queried, so all combo sources
            // stay empty.
            if (!IsInDesignModeStatic)
            {
                GetConnectionTypesItems().ToList().ForEach(ConnectionTypes.Add);
                DriverHelper.SerialPortNames.ToList().ForEach(ComPorts.Add);
                DeviceControlApplications.Clear();
                GetDeviceAppsItems().ToList().ForEach(DeviceControlApplications.Add);
                GetConnectedUsbDevicesItems().ToList().ForEach(ConnectedUsbDevices.Add);
            }
        }

        private IEnumerable<string> GetConnectedUsbDevicesItems()
        {
            if (!string.IsNullOrEmpty(DeviceControlApplicationSelection))
            {
                // Writes the field directly, so no change notification is raised and
                // SendSelectedUsbDevice is not triggered. The binding keeps showing the old
                // selection until the user picks again.
                selectedUsbDevice = null;
                // SingleOrDefault throws if two drivers share the same metadata name, so names in
                // the driver collection must be unique.
                var selectedDevice = driverManager.Collection.Where(app => app.Metadata.Name == DeviceControlApplicationSelection).Select(app => app.Metadata).SingleOrDefault();

                if (selectedDevice == null)
                {
                    // Thrown from inside an iterator, so it only surfaces when the sequence is
                    // enumerated (ToList in the callers), including from the USB notify handler.
                    throw new ArgumentNullException(nameof(selectedDevice), "Device not found");
                }

                // The query is deferred, so the device list is enumerated once by Count() and
                // again by the foreach. It is never null, so only the Count() < 1 branch can
                // apply.
                var selection = usbDeviceHandler.GetDevices().Where(d => d.UsbRegistryInfo.Vid == selectedDevice.VendorID).Where(d => d.UsbRegistryInfo.Pid == selectedDevice.ProductID);

                if (selection == null || selection.Count() < 1)
                {
                    // When nothing matches, one empty entry is yielded. The foreach then finds no
                    // items, so the combo box gets a single empty item instead of an empty list.
                    yield return string.Empty;
                }

                foreach (var usbDevice in selection)
                {
                    // Yes here we want the ProductString not the DeviceFriendlyName (because two same devices will generate same DF!)
                    // Double check (if there are two same devices connected the list will contain two times the same device name because the driver in any case will understand and connect to the right ONE)
                    yield return usbDevice.Info.ProductString;
                }
            }
            else
            {
                yield return string.Empty;
            }
        }

        private IEnumerable<string> GetDeviceAppsItems()
        {
            var firstDeviceNameLetters = string.Empty;

            switch (ActiveConfiguration)
            {
                case ConfigurationMode.TurnRatio:
                    firstDeviceNameLetters = "TR";
                    break;

                case ConfigurationMode.WindingResistance:
                    firstDeviceNameLetters = "WR";
                    break;

                default:
                    break;
            }

            if (!string.IsNullOrEmpty(firstDeviceNameLetters))
            {
                // Ordinal prefix match, so "TR" and "WR" are case-sensitive. With no matching
                // drivers the list comes back empty, not with an empty entry.
                var devices = DriverManager.Instance.Collection.Where(a => a.Metadata.Name.StartsWith(firstDeviceNameLetters, StringComparison.Ordinal));

                foreach (var device in devices)
                {
                    yield return device.Metadata.Name;
                }
            }
            else
            {
                yield return string.Empty;
            }
        }

        private void InitializeUsbDeviceHandler()
        {
            usbDeviceHandler = UsbDeviceHandler.Instance;
            // Subscribed on a singleton, and unsubscribed in Cleanup.
            usbDeviceHandler.OnUsbNotify += UsbDeviceHandler_OnUsbNotify;
        }

        private void UsbDeviceHandler_OnUsbNotify(object sender, EventArgs e)
        {
            ReFillConnectedUsbDevices();
        }

        private void InitMeasurementControllerEvents()
        {
            controller.ConnectionStateChanged += ChangeConnectionState;
            controller.SafeUnsafeChanged += Controller_SafeUnsafeChanged;
            controller.IsEmergencyChanged += Controller_SafeUnsafeChanged;
            controller.MeasurementStateChanged += Controller_MeasurementStateChanged;
            controller.StatusChanged += Controller_StatusChanged;
        }

        private void Controller_StatusChanged(object sender, MeasurementStatusEventArgs e)
        {
            WriteToConsole(new ConsoleMessage(e.Status));
        }

        private void Controller_MeasurementStateChanged(object sender, MeasurementStateEventArgs e)
        {
            IsMeasuring = e.IsMeasuring;
        }

        /// <summary>
        /// Detaches from the shared USB handler singleton and the controller, which otherwise keep
        /// this instance alive and keep calling it. The handlers removed must match those added in
        /// InitMeasurementControllerEvents.
        /// </summary>
        public override void Cleanup()
        {
            if (usbDeviceHandler != null)
            {
                usbDeviceHandler.OnUsbNotify -= UsbDeviceHandler_OnUsbNotify;
            }
            if (controller != null)
            {
                controller.ConnectionStateChanged -= ChangeConnectionState;
                controller.SafeUnsafeChanged -= Controller_SafeUnsafeChanged;
                controller.IsEmergencyChanged -= Controller_SafeUnsafeChanged;
                controller.MeasurementStateChanged -= Controller_MeasurementStateChanged;
                controller.StatusChanged -= Controller_StatusChanged;
            }

            MessengerInstance.Unregister(this);
            base.Cleanup();
        }

        private void Controller_SafeUnsafeChanged(object sender, EventArgs e)
        {
            IsEmergency = controller.IsEmergency;
            // Emergency takes precedence: while IsEmergency is true, IsUnsafe is forced to false,
            // so the view shows at most one of the two states. Both controller events share this
            // handler because both values are recomputed together.
            IsUnsafe = !IsEmergency && controller.IsUnsafe;
        }

        private void ReFillConnectedUsbDevices()
        {
            ConnectedUsbDevices.Clear();
            GetConnectedUsbDevicesItems().ToList().ForEach(u => ConnectedUsbDevices.Add(u));
        }

        private void SendSelectedDeviceApplication()
        {
            if (DeviceControlApplicationSelection == null)
            {
                return;
            }
            var app = driverManager.Collection.Where(a => a.Metadata.Name == DeviceControlApplicationSelection);

            var message = new InternalMessage<Lazy<IDriver, IDriverMetadata>>(controller.CurrentId, app.FirstOrDefault());

            MessengerInstance.Send(message);
        }

        private void SendSelectedUsbDevice()
        {
            // Sends the configured device instance, not the name chosen in SelectedUsbDevice.
            var message = new InternalMessage<IUsbDevice>(controller.CurrentId, connectionParameter.UsbDeviceInstance);
            MessengerInstance.Send(message);
        }

        private void SetConnectionType()
        {
            // Only the exact string "USB" selects USB; any other value, including "usb", falls to
            // Serial. The items are the member names USB and Serial (ToString of an aliased value
            // gives any of its names), so the USB item matches this literal.
            connectionType = connectionTypeSelection == "USB" ? ConnectionType.USB : ConnectionType.Serial;
        }

        private void SetIsConnectionEnabled()
        {
            switch (ActiveConfiguration)
            {
                case ConfigurationMode.None:
                    IsConnectionEnabled = false;
                    break;

                case ConfigurationMode.TurnRatio:
                case ConfigurationMode.WindingResistance:
                case ConfigurationMode.Sequence:
                    IsConnectionEnabled = true;
                    break;
            }

            log.Info($"Connection enabled set to {IsConnectionEnabled}. Active configuration: {ActiveConfiguration}");
        }

        private void SetPortSelectionVisibility()
        {
            if (connectionType == ConnectionType.Serial)
            {
                IsPortSelectionVisible = Visibility.Visible;
                IsUsbSelectionVisible = Visibility.Collapsed;

                // Serial hides the USB list and empties it. USB rebuilds it from the current
                // driver selection.
                ConnectedUsbDevices.Clear();
            }
            else if (connectionType == ConnectionType.USB)
            {
                IsPortSelectionVisible = Visibility.Collapsed;
                IsUsbSelectionVisible = Visibility.Visible;

                ReFillConnectedUsbDevices();
            }
        }

        private void WriteToConsole(ConsoleMessage message)
        {
            // Text is appended without limit, and each line is prefixed with ">" and ended with a
            // newline. For example, "ok" becomes ">ok" followed by the newline.
            ConsoleText += string.Format(System.Globalization.CultureInfo.InvariantCulture, ">{0}{1}", message.Message, System.Environment.NewLine);

            RaisePropertyChanged(() => ConsoleText);

            log.Info("Console message received: " + message.Message);
        }

        #endregion Not Public Methods

        #region Fields

        /// <summary>
        /// The log
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(typeof(ConnectionViewModel));

        #endregion Fields
    }
}
