/*
 * Wraps one USB device in a bindable view model that connects through a driver found by its
 * product string, tracks connection and busy state for the UI, and watches the device for new
 * measurement data. Setting IsConnected, directly or through ChangeConnectionStatusCommand, starts
 * ConnectOrDisconnectAsync, which runs ConnectAsync or DisconnectAsync. Connecting configures the
 * driver, loads the per-device DeviceActivityHandler into DeviceData, checks the license and
 * firmware, resets the device's new-data flag, then starts SchedulerActivityLoop on the pool. That
 * loop polls the driver and raises OnNewDataNotification with exported XML until DisconnectAsync
 * cancels the shared CancellationTokenSource. Sync, navigation and firmware-update requests reach
 * the rest of the app as Messenger notifications.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using LibUsbDotNet;
using log4net;
using Peldetix.DataAdapter;
using Peldetix.Device.Driver;
using Peldetix.Device.Driver.Common;
using Peldetix.Device.Driver.InformationHandling;
using Peldetix.Toolbox.Library.MessageHandling;
using Peldetix.Toolbox.Library.MVVM;
using Peldetix.Toolbox.Library.MVVM.Extended;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace Peldetix.Toolbox.Lite.Device
{
    /// <summary>
    /// Controller for manage usb connection to a device and data read/write
    /// </summary>
    public class DeviceController : ObservableObject, IDeviceController
    {
        #region Fields

        /// <summary>
        /// log
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(typeof(DeviceController));

        private bool autoOpenEditor;

        /// <summary>
        /// Created per connect by ActivateDeviceChangeScanAsync, then cancelled and disposed by
        /// DisconnectAsync; the loop checks it on each pass.
        /// </summary>
        private CancellationTokenSource cancellationToken;

        private bool isBusy;

        private bool isImport;

        /// <summary>
        /// Held for the whole run of SchedulerActivityLoop, so a second loop started while one is
        /// still running waits until the first one ends.
        /// </summary>
        private object mlock = new object();

        private bool schedulerActivity;

        private string status;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// A dummy has no commands, device or status, and Close does nothing for it.
        /// </summary>
        public DeviceController()
        {
            IsDummy = true;
        }

        public DeviceController(IUsbDevice device)
        {
            IsDummy = false;
            log.Info("Device controller, device: " + device?.Info?.ProductString);
            ChangeConnectionStatusCommand = new RelayCommand(ChangeConnectionCommandExecuted);
            // Sync is possible only while connected and not importing; the IsImport setter and
            // ConnectOrDisconnectAsync re-raise CanExecuteChanged when these change.
            SyncDataCommand = new RelayCommand(SyncDataCommandExecuted, () => IsConnected && !IsImport);
            Status = Properties.Resources.STATUS_NOT_CONNECTED;

            Device = device;
            AutoOpenEditor = true;
        }

        #endregion Constructors

        #region Events

        public event EventHandler<NewDataEventArgs> OnNewDataNotification;

        #endregion Events

        #region Properties

        /// <summary>
        /// Returns a new dummy on every read.
        /// </summary>
        public static DeviceController DummyObject => new DeviceController();

        public bool AutoOpenEditor
        {
            get
            {
                return autoOpenEditor;
            }

            set
            {
                autoOpenEditor = value;
                RaisePropertyChanged(nameof(AutoOpenEditor));
            }
        }

        public RelayCommand ChangeConnectionStatusCommand { get; }

        public IUsbDevice Device { get; }

        public IDeviceData DeviceData { get; private set; }

        public IDriverBase Driver { get; private set; }

        public bool IsBusy
        {
            get
            {
                return isBusy;
            }
            set
            {
                isBusy = value;
                RaisePropertyChanged(nameof(IsBusy));
            }
        }

        public bool IsConnected
        {
            get { return Driver?.IsConnected ?? false; }
            set
            {
                // Starts the connect or disconnect without waiting, so until it finishes the
                // getter still reports the driver's old state.
                ConnectOrDisconnectAsync(value);
            }
        }

        public bool IsDummy { get; }

        public bool IsImport
        {
            get
            {
                return isImport;
            }
            set
            {
                isImport = value;
                // The dummy constructor leaves the command null.
                if (SyncDataCommand != null)
                {
                    ExtendedDispatcher.CheckBeginInvokeOnUI(SyncDataCommand.RaiseCanExecuteChanged);
                }
            }
        }

        public DateTime LastImportTime
        {
            get
            {
                if (DeviceData != null)
                {
                    return DeviceData.LastSyncTime;
                }

                // The same MinValue that ConnectAsync takes to mean no sync has been saved yet.
                return DateTime.MinValue;
            }

            private set
            {
                DeviceData.LastSyncTime = value;
            }
        }

        public bool SchedulerActivity
        {
            get
            {
                return schedulerActivity;
            }

            set
            {
                schedulerActivity = value;
                RaisePropertyChanged(nameof(SchedulerActivity));
            }
        }

        public string Status
        {
            get { return status; }
            set
            {
                status = value;
                RaisePropertyChanged(nameof(Status));
            }
        }

        public RelayCommand SyncDataCommand { get; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Pr√ºft ob im Ger√§teprofil neue Daten aufgetreten sind
        /// </summary>
        /// <returns></returns>
        public async Task<bool> CheckHasChangesAsync()
        {
            log.Info("Checking for changes in file system");

            // bitti structures contain multiple profiles. Get Profile Guids
            var guids = await Task.Run(() => Driver?.GetProfileGuids());

            if (guids != null)
            {
                // Check files for each profile guid
                foreach (var guid in guids)
                {
                    var files = await Task.Run(() => Driver?.GetFiles(guid));

                    //Postcondition: Not null
                    if (files != null)
                    {
                        //Check for all entrys of the current measurement
                        var imports = DeviceData.ImportedData.Where(x => x.ProfileGuid == int.Parse(guid));

                        foreach (var item in imports)
                        {
                            //Check if imported data entry has additional file in device entries
                            var fileBegin = Transformer.GetTrafoCheckFileNameBegin(item.CheckId);

                            // Device files are matched by containing the check's name part and are
                            // compared without anything after the first dot; for example, with a
                            // name part T5, device files T5_a.xml and T5_b.xml give [T5_a, T5_b].
                            var deviceEntries = files.Where(f => f.Contains(fileBegin))
                                .Select(f => f.Split('.')?[0])
                                .OrderBy(f => f);

                            var importEntries = item.Files
                                .Select(x => x.Split('.')?[0])
                                .OrderBy(x => x);

                            // Both lists are sorted and compared position by position, so an
                            // extra, missing, duplicated or renamed file on either side counts as
                            // a change; with the example above and an entry holding only T5_a.xml,
                            // the result is true.
                            if (!deviceEntries.SequenceEqual(importEntries))
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Disconnect from device manualy
        /// </summary>
        public void Close()
        {
            if (!IsDummy)
            {
                try
                {
                    if (Driver != null)
                    {
                        // Unsubscribing first keeps the driver's own disconnect event from setting
                        // IsConnected again.
                        Driver.ConnectionChanged -= DriverConnectionChanged;
                        // Starts DisconnectAsync, which captures the driver before its first
                        // await, so clearing Driver on the next line does not stop the disconnect.
                        IsConnected = false;
                        Driver = null;
                    }
                }
                finally
                {
                    // Raised even after an exception, so bindings re-read IsConnected, which is
                    // false once Driver is null.
                    RaisePropertyChanged(nameof(IsConnected));
                }
            }
        }

        /// <summary>
        /// Read all profiles from device
        /// </summary>
        /// <returns></returns>
        public IEnumerable<TrafoProfilStructure> GetAllData()
        {
            // Lazy sequence; every enumeration queries the device again.
            return DeviceDataReader.ReadAll(Driver);
        }

        /// <summary>
        /// Read all profiles asynchrone
        /// </summary>
        /// <returns></returns>
        public Task<IEnumerable<TrafoProfilStructure>> GetAllDataAsync()
        {
            // The task enumerates the sequence, so the device reads happen on the pool thread and
            // not on the caller's thread.
            return Task.Run<IEnumerable<TrafoProfilStructure>>(() => GetAllData().ToList());
        }

        /// <summary>
        /// Fetch all entries of device with given profile guid
        /// </summary>
        /// <param name="profileId">Guid of device profile</param>
        /// <returns>Collection</returns>
        public IEnumerable<string> GetFiles(string profileId)
        {
            // Needs Driver to be set, as there is no null check here.
            return Driver.GetFiles(profileId);
        }

        /// <summary>
        /// Fetch all entries of device with given profile guid asynchrone
        /// </summary>
        /// <param name="profileId">Guid of device profile</param>
        /// <returns>Collection</returns>
        public Task<IEnumerable<string>> GetFilesAsync(string profileId)
        {
            return Task.Run(() => Driver.GetFiles(profileId));
        }

        /// <summary>
        /// Stamps local time and rewrites the whole file; later connects then take the branch for
        /// devices that have been synced before.
        /// </summary>
        public void SetCurrentDataImportTime()
        {
            DeviceData.LastSyncTime = DateTime.Now;
            DeviceData.WriteToFile();
        }

        /// <summary>
        /// Not awaited by ConnectAsync, so connecting finishes while the loop keeps running; the
        /// token passed to Task.Run only stops a start that is already cancelled, and the loop
        /// itself polls the token.
        /// </summary>
        private async void ActivateDeviceChangeScanAsync()
        {
            log.Info("Change scanner activated");
            cancellationToken = new CancellationTokenSource();

            await Task.Run(SchedulerActivityLoop, cancellationToken.Token);
        }

        private void ChangeConnectionCommandExecuted()
        {
            IsConnected = !IsConnected;
            // Logged right after the setter returns, usually before the connect or disconnect task
            // has changed the driver state.
            log.Info($"{Driver?.DeviceName} connection state changed: {IsConnected}");
        }

        private void SyncDataCommandExecuted()
        {
            // Sends the same notification token that ConnectAsync sends for a device that has
            // never been synced.
            Messenger.Default.Send(
                new NotificationMessage(this, "{97672974-9CC0-4950-9C63-4E6E8321DCEB}"));
        }

        private void CheckAndSetDriverInstance()
        {
            if (Driver == null)
            {
                // The driver is looked up once and reused on reconnects until Close clears it.
                Driver = DriverManager.Instance
                    .GetModuleByProductString(Device.Info.ProductString)
                    ?.Value.DeviceControlDriver;
            }
            if (Driver == null)
            {
                // ConnectAsync lets this propagate, so it surfaces through
                // ConnectOrDisconnectAsync.
                throw new DeviceException("Driver instance not found");
            }
            // Before every connect, the driver is put into USB mode without remote mode or
            // auto-reconnect and is bound to this device.
            Driver.SetRemoteOnConnect = false;
            Driver.SetUsbCommunicationMode();
            Driver.USBAutoReconnect = false;
            Driver.UsbDevice = Device;
            Driver.ConnectionChanged += DriverConnectionChanged;
        }

        private async Task ConnectAsync()
        {
            CheckAndSetDriverInstance();

            // DeviceData is replaced on every connect with the file's current state.
            DeviceData = await DeviceActivityHandler.GetInstanceAsync(Device?.Info?.ProductString);

            // Subscribed before Connect, so device messages raised while connecting already reach
            // the UI; DisconnectAsync removes it.
            Driver.OnDeviceMessage += Driver_OnDeviceMessage;

            await Task.Run(() => Driver.Connect());

            // A failed connect or license check disconnects. If the user accepts a firmware
            // update, the device stays connected, but no flag reset, navigation or change scan
            // happens.
            if (IsConnected && CheckLicense())
            {
                if (!await CheckFirmwareUpdateAsync() && IsConnected)
                {
                    // Calls CheckNewData once and discards its results before the change scan
                    // starts polling the same call.
                    await ResetNewDataFlagAsync();

                    var notifyMsg = DeviceData.LastSyncTime == DateTime.MinValue
                        ? "{97672974-9CC0-4950-9C63-4E6E8321DCEB}"
                        : "{3E771ED6-B8EB-47FE-B828-03450559FD6C}";

                    //Inform viewer to navigate from connection informations to imported data page
                    Messenger.Default.Send(
                        new NotificationMessage(this, notifyMsg));

                    ActivateDeviceChangeScanAsync();
                }
            }
            else
            {
                await DisconnectAsync();
            }
        }

        /// <summary>
        /// Passes only when the firmware license flag has a value and that value is true; a null or
        /// false flag shows an error dialog and returns false.
        /// </summary>
        private bool CheckLicense()
        {
            if (Driver.License.Fimware.HasValue)
            {
                if (Driver.License.Fimware.Value)
                {
                    log.Info("Firmware license check for device " + Driver.DeviceName + " OK");
                    return true;
                }
            }
            log.Warn("Firmware license check for device " + Driver.DeviceName + " failed");
            Messenger.Default.Send(new ErrorDialogMessage(
            Properties.Resources.INVALID_LICENCE_MESSAGE + " (" + Driver.DeviceName + ")", null));
            return false;
        }

        private static void Driver_OnDeviceMessage(object sender, Peldetix.Device.Driver.InformationHandling.DeviceMessageEventArgs e)
        {
            // Runs through the UI dispatcher helper; message types other than Error and Warning
            // are ignored.
            ExtendedDispatcher.CheckBeginInvokeOnUI(() =>
            {
                switch (e.MessageType)
                {
                    case DeviceMessageType.Error:

                        MessageBoxFactory.ShowError(e.Message);

                        break;

                    case DeviceMessageType.Warning:

                        MessageBoxFactory.ShowWarning(e.Message, MessageBoxButton.OK);

                        break;

                    default:
                        break;
                }
            });
        }

        private async void ConnectOrDisconnectAsync(bool connect)
        {
            // With no driver, the left side is null, which differs from both true and false, so
            // any request proceeds; with a driver, a request matching its current state does
            // nothing, which also makes echoed connection events harmless.
            if (Driver?.IsConnected != connect)
            {
                IsBusy = true;
                // The connecting text is shown for disconnects too.
                Status = Properties.Resources.STATUS_CONNECTING;
                try
                {
                    if (connect)
                    {
                        await ConnectAsync();
                    }
                    else
                    {
                        await DisconnectAsync();
                    }
                }
                finally
                {
                    // Set from the driver's actual state after the attempt, not from the requested
                    // value. If the attempt throws, this still runs, but the lines after the
                    // finally block are skipped.
                    Status = IsConnected
                        ? Properties.Resources.STATUS_CONNECTED
                        : Properties.Resources.STATUS_NOT_CONNECTED;
                    IsBusy = false;
                }
                RaisePropertyChanged(nameof(IsConnected));
                if (SyncDataCommand != null)
                {
                    ExtendedDispatcher.CheckBeginInvokeOnUI(SyncDataCommand.RaiseCanExecuteChanged);
                }
            }
        }

        private async Task DisconnectAsync()
        {
            try
            {
                try
                {
                    // A source already disposed by an earlier disconnect throws
                    // ObjectDisposedException on Cancel; that is ignored.
                    cancellationToken?.Cancel();
                }
                catch (ObjectDisposedException)
                {
                }

                if (Driver != null)
                {
                    Driver.OnDeviceMessage -= Driver_OnDeviceMessage;

                    // Close clears Driver right after starting this, so the driver is taken now.
                    var driver = Driver;
                    await Task.Run(() => driver.Disconnect());
                }
            }
            finally
            {
                // The disposed source stays in the field until the next connect replaces it, which
                // is why Cancel above can meet a disposed source.
                cancellationToken?.Dispose();
            }
        }

        private void DriverConnectionChanged(object sender, ConnectionEventArgs e)
        {
            // The driver's own connection events go through the IsConnected setter.
            IsConnected = e.IsConnected;
        }

        private async Task ResetNewDataFlagAsync()
        {
            await Task.Run(() =>
            {
                string dataGuid = null;
                string customerGuid = null;
                Driver.CheckNewData(out dataGuid, out customerGuid);
            });
        }

        /// <summary>
        /// Check firmware update availability
        /// </summary>
        /// <returns></returns>
        private async Task<bool> CheckFirmwareUpdateAsync()
        {
            // "DataDirectory" must be set in the AppDomain, because Path.Combine throws on a null
            // part.
            var firmwarePath = Path.Combine((string)AppDomain.CurrentDomain.GetData("DataDirectory"), @"Firmware");

            var firmware = Driver.LocateFirmwareUpdateArchive(firmwarePath);

            if (!string.IsNullOrEmpty(firmware))
            {
                MessageBoxResult dialogResult = MessageBoxResult.None;
                // The dialog callback stores the user's choice in dialogResult.
                Messenger.Default.Send(new QuestionDialogMessage(
                    this,
                    Properties.Resources.FIRMWARE_UPDATE_QUESTION,
                    (r) => dialogResult = r));

                // Polls every millisecond on the pool, keeping the UI thread free to show the
                // dialog; the wait ends only after the callback delivers a value other than None.
                await Task.Run(() =>
                {
                    while (dialogResult == MessageBoxResult.None)
                    {
                        Thread.Sleep(1);
                    }
                });

                // Only Yes sends the driver and archive path as an update request and returns
                // true; any other answer lets the connect continue normally.
                if (dialogResult == MessageBoxResult.Yes)
                {
                    var msg = new NotificationMessage<object[]>(
                        new object[] { Driver, firmware },
                        "{DC0CCFED-F4AE-44F9-AB73-DE8B17E0CB75}");

                    Messenger.Default.Send(msg);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Each pass sleeps 500 ms, polls, then sleeps 500 ms again, giving about one poll per
        /// second; a cancel can take up to about a second to end the loop.
        /// </summary>
        private void SchedulerActivityLoop()
        {
            string lastDataGuid, lastCustomerGuid;
            lastDataGuid = lastCustomerGuid = null;

            lock (mlock)
            {
                while (!cancellationToken.IsCancellationRequested)
                {
                    try
                    {
                        Thread.Sleep(500);
                        // Set from the pool thread; the finally block resets it even when a pass
                        // throws.
                        SchedulerActivity = true;
                        //Check for device activities
                        if (!cancellationToken.IsCancellationRequested)
                        {
                            // The driver sets both guids on every call; they are reset to null
                            // whenever no new data is reported.
                            if (Driver.CheckNewData(out lastDataGuid, out lastCustomerGuid))
                            {
                                log.Info($"{Driver.DeviceName} new data notification, profile id:{lastDataGuid} | measurement id: {lastCustomerGuid}");

                                string[] xml = Driver.ExportCurrentProfileData()?.ToArray();
                                if (xml != null)
                                {
                                    // The customer guid is parsed as an invariant-culture date and
                                    // passed as the event's DateTime; a value that is not a date
                                    // throws FormatException.
                                    DateTime guid = DateTime.Parse(lastCustomerGuid, System.Globalization.CultureInfo.InvariantCulture);
                                    NewDataEventArgs args = new NewDataEventArgs(Driver.DeviceName, guid, xml);
                                    // Handlers run synchronously on the pool thread while mlock is
                                    // held.
                                    OnNewDataNotification?.Invoke(this, args);
                                }
                            }
                            else
                            {
                                lastCustomerGuid = null;
                                lastDataGuid = null;
                            }
                        }
                        Thread.Sleep(500);
                    }
                    finally
                    {
                        SchedulerActivity = false;
                    }
                }
            }
        }

        #endregion Methods
    }
}
