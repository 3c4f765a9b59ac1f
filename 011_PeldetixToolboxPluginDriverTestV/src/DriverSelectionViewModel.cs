/*
 * Keeps the ribbon's choices in fields and turns each relevant change into an InternalMessage on
 * the default messenger: the driver, a serial port name, an opened USB device, a connection type
 * and status pair, or a firmware notification. The console and log switches are not stored here;
 * they are forwarded to the shared Controller singleton. Commands that need a driver stay disabled
 * until one is selected, which is why the setters raise CanExecuteChanged. The port and USB lists
 * are filled once in the constructor and again by RefreshCommand.
 */
namespace Peldetix.Toolbox.Plugin.DriverTest.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;

    using GalaSoft.MvvmLight;
    using GalaSoft.MvvmLight.Command;
    using GalaSoft.MvvmLight.Messaging;

    using LibUsbDotNet;
    using LibUsbDotNet.Main;

    using Peldetix.Device.Driver;
    using Peldetix.Device.Driver.Helpers;
    using Peldetix.Toolbox.Library.MVVM;
    using Peldetix.Toolbox.Library.MVVM.CommonMessages;

    /// <summary>
    ///     Ribbon tab of the plug-in: picks the driver module, the link (serial port or USB device),
    ///     connects and disconnects, switches console and log output and starts a firmware update.
    ///     Everything is handed to the ApplicationViewModel through the messenger.
    /// </summary>
    internal class DriverSelectionViewModel : ViewModelBase
    {
        /// <summary>
        ///     Notification the ApplicationViewModel starts a firmware update for.
        /// </summary>
        private const string FIRMWARE_UPDATE = "{450AB709-6111-429F-A586-1D9795E47CBA}";

        private readonly Controller controller;
        private Lazy<IDriver, IDriverMetadata> selectedDriver;
        private string selectedPort;
        private string selectedUsbDevice;
        /// <summary>
        /// Serial until the user picks another type; SendConnection sends whatever type is selected
        /// at the moment of the click.
        /// </summary>
        private ConnectionType connectionType = ConnectionType.Serial;
        private string firmwareFile;

        public DriverSelectionViewModel()
        {
            this.controller = Controller.Instance;
            this.MessengerInstance = Messenger.Default;
            // Falls back to an empty list so the driver list can bind even when the manager has no
            // collection.
            this.Drivers = DriverManager.Instance.Collection ?? new List<Lazy<IDriver, IDriverMetadata>>();
            this.PortNames = new ObservableCollection<string>();
            this.UsbDevices = new ObservableCollection<string>();
            this.RefreshCommand = new RelayCommand(this.Refresh);
            // Connect and disconnect differ only in the status they send; both need a chosen
            // driver, and the driver setter re-evaluates them.
            this.ConnectCommand = new RelayCommand(() => this.SendConnection(DeviceConnectionStatus.Connected), () => this.selectedDriver != null);
            this.DisconnectCommand = new RelayCommand(() => this.SendConnection(DeviceConnectionStatus.CloseConnection), () => this.selectedDriver != null);
            // The firmware update needs a driver and a non-empty file path; both of those setters
            // raise CanExecuteChanged for it.
            this.FirmwareUpdateCommand = new RelayCommand(this.SendFirmwareUpdate, () => this.selectedDriver != null && !string.IsNullOrEmpty(this.firmwareFile));
            this.CloseCommand = new RelayCommand(this.Close);
            this.Refresh();
        }

        public IEnumerable<Lazy<IDriver, IDriverMetadata>> Drivers { get; }

        public ObservableCollection<string> PortNames { get; }

        public ObservableCollection<string> UsbDevices { get; }

        /// <summary>
        /// A new array on every read, with Serial first to match the field's default.
        /// </summary>
        public IEnumerable<ConnectionType> ConnectionTypes => new[] { ConnectionType.Serial, ConnectionType.USB };

        public RelayCommand RefreshCommand { get; }

        public RelayCommand ConnectCommand { get; }

        public RelayCommand DisconnectCommand { get; }

        public RelayCommand FirmwareUpdateCommand { get; }

        public RelayCommand CloseCommand { get; }

        public Lazy<IDriver, IDriverMetadata> SelectedDriver
        {
            get => this.selectedDriver;
            set
            {
                this.selectedDriver = value;
                this.RaisePropertyChanged(nameof(this.SelectedDriver));
                // Clearing the selection sends no message.
                if (value != null)
                {
                    this.MessengerInstance.Send(new InternalMessage<Lazy<IDriver, IDriverMetadata>>(value));
                }

                this.ConnectCommand.RaiseCanExecuteChanged();
                this.DisconnectCommand.RaiseCanExecuteChanged();
                this.FirmwareUpdateCommand.RaiseCanExecuteChanged();
            }
        }

        public ConnectionType SelectedConnectionType
        {
            get => this.connectionType;
            set
            {
                this.connectionType = value;
                this.RaisePropertyChanged(nameof(this.SelectedConnectionType));
            }
        }

        public string SelectedPort
        {
            get => this.selectedPort;
            set
            {
                this.selectedPort = value;
                this.RaisePropertyChanged(nameof(this.SelectedPort));
                // A port chosen before any driver is not sent, and choosing the driver later does
                // not send it again, so the driver has to be picked first.
                if (this.selectedDriver != null && !string.IsNullOrEmpty(value))
                {
                    this.MessengerInstance.Send(new InternalMessage<string>(value));
                }
            }
        }

        public string SelectedUsbDevice
        {
            get => this.selectedUsbDevice;
            set
            {
                this.selectedUsbDevice = value;
                this.RaisePropertyChanged(nameof(this.SelectedUsbDevice));
                // Each selection opens the matching USB device at once; when nothing matches or
                // opening fails the result is null and no message goes out.
                IUsbDevice device = OpenUsbDevice(value);
                if (device != null)
                {
                    this.MessengerInstance.Send(new InternalMessage<IUsbDevice>(device));
                }
            }
        }

        public bool IsDiagnosticModeOn
        {
            get => this.controller.IsDiagnosticModeOn;
            set
            {
                this.controller.IsDiagnosticModeOn = value;
                this.RaisePropertyChanged(nameof(this.IsDiagnosticModeOn));
            }
        }

        public bool LogDriverEvents
        {
            get => this.controller.LogDriverEvents;
            set
            {
                this.controller.LogDriverEvents = value;
                this.RaisePropertyChanged(nameof(this.LogDriverEvents));
            }
        }

        public string FirmwareFile
        {
            get => this.firmwareFile;
            set
            {
                this.firmwareFile = value;
                this.RaisePropertyChanged(nameof(this.FirmwareFile));
                this.FirmwareUpdateCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Walks the registered devices and opens the first one whose product string equals the
        /// given one. With duplicate product strings, only the first that opens is used. The cast
        /// yields null for a device that is not an IUsbDevice.
        /// </summary>
        private static IUsbDevice OpenUsbDevice(string productString)
        {
            foreach (UsbRegistry registry in UsbDevice.AllDevices)
            {
                UsbDevice device;
                if (registry.Device?.Info?.ProductString == productString && registry.Open(out device))
                {
                    return device as IUsbDevice;
                }
            }

            return null;
        }

        private void Refresh()
        {
            this.PortNames.Clear();
            foreach (string port in DriverHelper.SerialPortNames)
            {
                this.PortNames.Add(port);
            }

            this.UsbDevices.Clear();
            // Devices without a product string are left out, since SelectedUsbDevice finds the
            // device again by that string.
            foreach (string product in UsbDevice.AllDevices.Select(r => r.Device?.Info?.ProductString).Where(p => !string.IsNullOrEmpty(p)))
            {
                this.UsbDevices.Add(product);
            }
        }

        private void SendConnection(DeviceConnectionStatus status)
        {
            // The pair carries the connection type selected now together with the requested
            // status; the connect button with USB selected sends USB and Connected.
            this.MessengerInstance.Send(new InternalMessage<KeyValuePair<ConnectionType, DeviceConnectionStatus>>(
                new KeyValuePair<ConnectionType, DeviceConnectionStatus>(this.connectionType, status)));
        }

        private void SendFirmwareUpdate()
        {
            // The firmware path travels as the notification's content, with FIRMWARE_UPDATE as its
            // notification text.
            this.MessengerInstance.Send(new InternalMessage<NotificationMessage<string>>(new NotificationMessage<string>(this.firmwareFile, FIRMWARE_UPDATE)));
        }

        private void Close()
        {
            // The shared Controller is told first, so its ModuleIsClosing handlers run before the
            // plug-in close message with the module id goes out.
            this.controller.CloseModule();
            this.MessengerInstance.Send(new PluginMessage(this.controller.ModuleId, PluginAction.MODULE_CLOSE));
        }
    }
}
