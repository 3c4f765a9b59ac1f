namespace Peldetix.Toolbox.Component.Dialog
{
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Data;
    using GalaSoft.MvvmLight;
    using GalaSoft.MvvmLight.Command;
    using GalaSoft.MvvmLight.Messaging;
    using LibUsbDotNet;
    using Peldetix.Device.Driver;
    using Peldetix.Device.Driver.Common;
    using Peldetix.Device.Driver.Helpers;
    using Peldetix.Device.Driver.InformationHandling;
    using Peldetix.Toolbox.Library.Common;
    using Peldetix.Toolbox.Library.MessageHandling;
    using Peldetix.Toolbox.Library.USB;

    /// <summary>
    ///     Class for handling the connection to a device
    /// </summary>
    public class DeviceConnectionViewModel : ViewModelBase, IDeviceConnectionViewModel
    {
        #region constants

        private const string CONNECTION_CONNECTED = "Connection, Status: Connection OK",
                             CONNECTION_CONNECTING = "Connecting, please wait...",
                             CONNECTION_NOT_CONNECTED = "Connection, Status: Not Connected.";

        #endregion

        #region members

        /// <summary>
        ///     The private variable for the connection status text
        /// </summary>
        private string connectionStatusText;

        /// <summary>
        ///     The private variable for the selected state of the combobox containing the different connection types
        /// </summary>
        private int connectionTypeSelection;

        /// <summary>
        ///     The private var for the device driver
        /// </summary>
        private IDriverBase driver;

        /// <summary>
        ///     The private var for the driver manager
        /// </summary>
        private readonly IDriverManager driverManager;

        /// <summary>
        ///     The private var for the driver selection
        /// </summary>
        private int driverSelection;

        /// <summary>
        ///     The private variable for the connection state
        /// </summary>
        private bool isConnected;

        /// <summary>
        ///     The private var for the serial port selection
        /// </summary>
        private int portSelection;

        /// <summary>
        ///     Handler object for usb devices
        /// </summary>
        private IUsbDeviceHandler usbDeviceHandler;

        #endregion

        #region constructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="DeviceConnectionViewModel" /> class.
        /// </summary>
        /// <param name="id">The dialog identity string</param>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public DeviceConnectionViewModel(string id)
        {
            // In the designer no device handler is attached and no messenger registration is made,
            // so the view model stays empty.
            if (base.IsInDesignMode)
            {
                return;
            }

            this.Id = id;
            this.driverManager = DriverManager.Instance;

            // This must run before FillSelectionSources, because the CanConnect check raised there
            // reads UsbDevicesView.
            this.InitializeDeviceHandler();
            this.FillSelectionSources();
            this.ConnectionStatusText = CONNECTION_NOT_CONNECTED;

            // The dialog is cleaned up through a notification message whose Content equals this
            // Id.
            Messenger.Default.Register < NotificationMessage<string>>(this, this.OnNotificationMessage);
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="DeviceConnectionViewModel" /> class.
        /// </summary>
        public DeviceConnectionViewModel()
            : this(null)
        {
        }

        #endregion

        #region events

        /// <summary>
        ///     This event is raised, if the device connection has changed
        /// </summary>
        public event EventHandler ConnectionChanged;

        #endregion

        #region properties

        /// <summary>
        ///     Gets a value indicating whether this object can connect, given the current connection type
        /// </summary>
        public bool CanConnect
        {
            get
            {
                // Returning true while connected keeps the button usable for disconnecting.
                if(this.IsConnected)
                {
                    return true;
                }

                switch(this.ConnectionTypeSelection)
                {
                // These cases compare against enum values, while Connect picks the type by the
                // text at the same index in ConnectionType. The two orders must stay in line.
                case (int)ConnectionTypes.USB:
                    return this.UsbDevicesView.CurrentItem != null;
                case (int)ConnectionTypes.Serial:
                    // Serial only needs some driver to be listed. Port availability is not checked
                    // here.
                    return this.Drivers.Count > 0;
                default:
                    return false;
                }
            }
        }

        /// <summary>
        ///     Gets or sets the connection status text
        /// </summary>
        public string ConnectionStatusText
        {
            get { return this.connectionStatusText; }
            private set
                {
                this.connectionStatusText = value;
                this.RaisePropertyChanged("ConnectionStatusText");
                }
        }

        /// <summary>
        ///     Gets or sets the available connection types
        /// </summary>
        public IEnumerable<string> ConnectionType { get; private set; }

        /// <summary>
        ///     Gets or sets the selected connection type
        /// </summary>
        public int ConnectionTypeSelection
        {
            get { return this.connectionTypeSelection; }
            set
                {
                if(this.connectionTypeSelection != value)
                    {
                    this.connectionTypeSelection = value;
                    this.RaisePropertyChanged(() => this.ConnectionTypeSelection);
                    this.RaisePropertyChanged(() => this.CanConnect);
                    }
                }
        }

        /// <summary>
        ///     Gets the device driver
        /// </summary>
        public IDriverBase DeviceDriver
        {
            get { return this.driver; }
        }

        /// <summary>
        ///     Gets the available device drivers
        /// </summary>
        public IList<string> Drivers { get; private set; }

        /// <summary>
        ///     Gets or sets the selected device driver
        /// </summary>
        public int DriverSelection
        {
            get { return this.driverSelection; }
            set
                {
                if(this.driverSelection != value)
                    {
                    this.driverSelection = value;
                    this.RaisePropertyChanged("DriverSelection");
                    }
                }
        }

        /// <summary>
        ///     Gets the Id
        /// </summary>
        public string Id { get; private set; }

        /// <summary>
        ///     Gets or sets a value indicating whether this object is connected
        /// </summary>
        public bool IsConnected
        {
            get { return isConnected; }
            // Every assignment, even to the current value, runs a full connect or disconnect.
            // Bindings that write back the same value will reconnect.
            set
            {
                isConnected = value;
                this.HandleConnection(isConnected);
                this.RaisePropertyChanged("IsConnected");
            }
        }

        /// <summary>
        ///     Gets the available serial ports
        /// </summary>
        public IEnumerable<string> Ports
        {
            get { return DriverHelper.SerialPortNames; }
        }

        /// <summary>
        ///     Gets or sets the selected serial port
        /// </summary>
        public int PortSelection
        {
            get { return this.portSelection; }
            set
                {
                if(this.portSelection != value)
                    {
                    this.portSelection = value;
                    this.RaisePropertyChanged("PortSelection");
                    }
                }
        }

        /// <summary>
        ///     Gets a value indicating whether USB combo box is editable
        /// </summary>
        public bool UsbComboEditable { get; private set; }

        /// <summary>
        ///     Gets the USB device list
        /// </summary>
        public ICollectionView UsbDevicesView { get; private set; }

        /// <summary>
        ///     Gets or sets the displayed product name of the connected USB device
        /// </summary>
        public string UsbText { get; private set; }

        #endregion

        #region methods

        #region overrides

        /// <summary>
        ///     Cleans up.
        /// </summary>
        public override void Cleanup()
        {
            base.Cleanup();
            this.usbDeviceHandler.FreeDeviceCollection.CollectionChanged -= this.FreeDeviceCollection_CollectionChanged;
            this.driver = null;
        }

        #endregion

        /// <summary>
        ///     Connect to the log and/or driver
        /// </summary>
        private async void Connect()
        {
            // This text is lower-cased and matched against "usb" and "serial". Any other entry
            // does nothing and only refreshes the status.
            var connnectionType = this.ConnectionType.ElementAt(ConnectionTypeSelection).ToLowerInvariant();
            try
            {
            switch(connnectionType)
            {
            #region case usb

            case "usb":
                // A ToolboxException thrown here is caught below, because Connect is async void
                // and has no caller to catch it.
                await this.HandleUsbConnection();
                break;

            #endregion

            #region case serial

            case "serial":
                await this.HandleSerialPortConnection();
                break;

            #endregion
            }
            }
            catch (ToolboxException e)
            {
                HandleDriverConnectionError(e);
            }

            // raise connection state changed event
            if(this.ConnectionChanged != null)
            {
                // This is raised after the attempt, so subscribers reading IsConnected and
                // DeviceDriver see the result. Failures already set IsConnected to false through
                // HandleDriverConnectionError.
                this.ConnectionChanged(this, EventArgs.Empty);
            }

            if(this.driver != null)
            {
                if(driver.IsSerialConnected  || driver.IsUsbConnected)
                {
                    this.ConnectionStatusText = CONNECTION_CONNECTED;
                }
                else
                {
                    this.ConnectionStatusText = CONNECTION_NOT_CONNECTED;
                }
            }

            this.RaisePropertyChanged(() => this.CanConnect);
        }

        private async Task ConnectDriver()
        {
            try
            {
                // Auto-reconnect is turned off so that a lost link reaches
                // driver_ConnectionChanged and resets IsConnected.
                this.driver.USBAutoReconnect = false;
                await Task.Run(() =>
                {
                    // The blocking driver connect runs off the UI thread. Exceptions come back
                    // through await and are caught below.
                    this.driver.Connect();
                });

                // The handler is attached only after a successful connect. Disconnect detaches it,
                // so a repeated connect does not add it twice.
                this.driver.ConnectionChanged += driver_ConnectionChanged;
            }
            catch (FirmwareVersionException e)
            {
                HandleDriverConnectionError(e);
            }
            catch (CommunicationException e)
            {
                HandleDriverConnectionError(e);
            }
        }

        /// <summary>
        ///     Disconnect from the log and/or driver
        /// </summary>
        private void Disconnect()
        {
            try
            {
                if (this.driver != null)
                {
                    if(driver.IsSerialConnected || driver.IsUsbConnected)
                    {
                        this.driver.Disconnect();
                    }
                    
                    // This unlocks the USB combo box again and reselects the device that was
                    // connected.
                    this.SetUsbComboValues(false);
                }

                if (this.ConnectionChanged != null)
                {
                    this.ConnectionChanged(this, EventArgs.Empty);
                }
            }
            finally
            {
                this.RaisePropertyChanged(() => this.CanConnect);
                if (this.driver != null)
                {
                    // Detaching happens in finally, so it still runs when driver.Disconnect
                    // throws.
                    this.driver.ConnectionChanged -= driver_ConnectionChanged;
                }
            }
        }
        private void driver_ConnectionChanged(object sender, ConnectionEventArgs e)
        {
            // Only a drop while this view model still believes it is connected is forwarded.
            // Setting IsConnected then runs the disconnect path.
            if (!e.IsConnected && this.IsConnected)
            {
                this.IsConnected = false;
            }
        }

        /// <summary>
        ///     Fills the sources for the connection selection
        /// </summary>
        private void FillSelectionSources()
        {
            // The order of these entries has to match the ConnectionTypes enum values used by
            // CanConnect.
            this.ConnectionType = new List<string> { "USB", "Serial" };
            this.ConnectionTypeSelection = (int)ConnectionTypes.USB;

            if(this.Ports.Count() > 0 )
            {
                this.PortSelection = 0;
            }

            // When the driver manager has no collection, Drivers stays null and the Serial branch
            // of CanConnect would throw.
            if (this.driverManager.Collection != null)
            {
                this.Drivers = new List<string>(driverManager.Collection.Select(d => d.Metadata.Name));
                if (this.Drivers.Count > 0)
                {
                    this.DriverSelection = 0;
                }
            }

            this.RaisePropertyChanged(() => this.CanConnect);
        }
        
        /// <summary>
        ///     on free device collectioin changed event
        /// </summary>
        /// <param name="sender">The sender object</param>
        /// <param name="e">The info args</param>
        private void FreeDeviceCollection_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            this.RaisePropertyChanged(() => this.CanConnect);
        }

        /// <summary>
        /// Handles a change of IsConnected property
        /// </summary>
        /// <param name="connect">indicates whether or not to connect</param>
        private void HandleConnection(bool connect)
        {
            if (connect)
            {
                this.ConnectionStatusText = CONNECTION_CONNECTING;
                this.Connect();
            }
            else
            {
                this.ConnectionStatusText = CONNECTION_NOT_CONNECTED;
                this.Disconnect();
            }
        }

        private void HandleDriverConnectionError(Exception ex)
        {
            // Setting IsConnected to false triggers Disconnect, which reports the change and
            // resets the status before the error box is shown.
            this.IsConnected = false;
            MessageBoxFactory.ShowError(null, ex.Message);
        }

        /// <summary>
        ///     Handle connection to a device via serial port
        /// </summary>
        private async Task HandleSerialPortConnection()
        {
            // The driver is looked up by the display name at the selected index, so Drivers must
            // keep the manager's order.
            var serialportDriver = this.Drivers[DriverSelection];

            // pick the driver from the DriverManager
            var driverobj = driverManager.GetModuleByName(serialportDriver);
            if (driverobj == null)
            {
                throw new ToolboxException("Driver module could not be found");
            }

            this.driver = driverobj.Value.DeviceControlDriver;
            this.driver.SetSerialCommunicationMode();

            // With no serial ports, PortSelection stays 0 and no port can be picked.
            if (this.PortSelection < 0 || this.PortSelection >= this.Ports.Count())
            {
                throw new ToolboxException("Serial port could not be found");
            }

            this.driver.SerialPortName = Ports.ElementAt(this.PortSelection);

            await this.ConnectDriver();
        }

        private async Task HandleUsbConnection()
        {
            // The current item of the view is the selected device.
            var usbDevice = (IUsbDevice)this.UsbDevicesView.CurrentItem;
            if (usbDevice == null)
            {
                throw new ToolboxException("Invalid argument, device");
            }

            // pick driver from DriverManager
            var driverObj = driverManager.GetModuleByProductString(usbDevice.Info.ProductString);
            if (driverObj == null)
            {
                throw new ToolboxException("Driver module could not be found");
            }

            this.driver = driverObj.Value.DeviceControlDriver;
            this.driver.UsbDevice = usbDevice;

            // set communication mode
            this.driver.SetUsbCommunicationMode();

            await this.ConnectDriver();

            // After a successful connect, the combo box is marked editable and shows the device's
            // product name.
            this.SetUsbComboValues(true);
        }

        /// <summary>
        ///     Initializes the device handler
        /// </summary>
        private void InitializeDeviceHandler()
        {
            this.usbDeviceHandler = UsbDeviceHandler.Instance;
            this.usbDeviceHandler.FreeDeviceCollection.CollectionChanged += this.FreeDeviceCollection_CollectionChanged;

            // The default view is shared by all bindings to this collection, so its current item
            // is shared as well.
            this.UsbDevicesView = CollectionViewSource.GetDefaultView(this.usbDeviceHandler.FreeDeviceCollection);
            this.UsbDevicesView.CurrentChanged += (a, d) => { this.RaisePropertyChanged(() => this.CanConnect); };
            // Moving to the first item preselects a device so CanConnect can be true right away.
            this.UsbDevicesView.MoveCurrentToFirst();

            if(this.UsbDevicesView.CurrentItem != null && string.IsNullOrEmpty(this.UsbText))
                {
                this.UsbText = ((IUsbDevice)this.UsbDevicesView.CurrentItem).GetProductString();
                }
        }

        /// <summary>
        ///     On notification message handler
        /// </summary>
        /// <param name="message">The message object</param>
        private void OnNotificationMessage(NotificationMessage<string> message)
        {
            if(message.Content == this.Id)
                {
                switch (message.Notification)
                    {
                        case "{54FD6F8C-1F6A-4A60-B473-416498E410EB}":
                            this.Cleanup();
                            break;
                    }
                }
        }

        /// <summary>
        ///     Set the values for usb combo box items
        /// </summary>
        /// <param name="isEditable">Indicates whether item can be changed</param>
        private void SetUsbComboValues(bool isEditable)
        {
            this.UsbComboEditable = isEditable;
            this.RaisePropertyChanged(() => this.UsbComboEditable);

            if(this.driver != null && this.driver.UsbDevice != null)
                {
                this.UsbText = this.driver.UsbDevice.Info.ProductString;
                }

            this.RaisePropertyChanged(() => this.UsbText);

            // When unlocking, the combo box is reselected to the free device whose product string
            // matches. The first device with that product string is taken.
            if(isEditable == false)
                {
                // look for a matching device
                var currentDevice =
                    this.usbDeviceHandler.FreeDeviceCollection.FirstOrDefault(
                        d => string.Equals(d.Info.ProductString, this.UsbText, StringComparison.OrdinalIgnoreCase));

                if(currentDevice != null)
                    {
                    this.UsbDevicesView.MoveCurrentTo(currentDevice);
                    }
                }
        }

        #endregion
    }
}
