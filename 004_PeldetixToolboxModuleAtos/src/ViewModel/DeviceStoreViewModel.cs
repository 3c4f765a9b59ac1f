/*
 * Keeps a sorted, observable list of saved devices for the UI, and adds devices either through an
 * edit dialog or by probing hardware. Database rows are wrapped and added to the list. The list's
 * change handler attaches each wrapper's Remove and Changed events, so the wrappers themselves
 * drive removal and re-sorting. Automatic search opens a progress dialog whose Loaded event runs
 * the probing loop: each candidate driver is connected, an unseen serial number is written to the
 * database, the driver is disconnected and the list is reloaded. The context passed to the
 * constructor is used by every query and save in this class.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Peldetix.Device.Driver;
using Peldetix.Device.Driver.Common;
using Peldetix.Device.Driver.Helpers;
using Peldetix.Device.Driver.InformationHandling;
using Peldetix.Device.Driver.WRxx;
using Peldetix.Toolbox.Database;
using Peldetix.Toolbox.Database.Entities;
using Peldetix.Toolbox.Library.MVVM.Extended;
using Peldetix.Toolbox.Library.USB;
using Peldetix.Toolbox.Module.Atos.Common;
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data.Entity;
using System.Globalization;
using System.IO.Ports;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using DeviceToResource = Peldetix.Toolbox.Module.Atos.Resources;

namespace Peldetix.Toolbox.Module.Atos.ViewModel
{
    using Device = Peldetix.Toolbox.Database.Entities.Device;

    internal class DeviceStoreViewModel : ViewModelBase
    {
        #region Fields
        /// <summary>
        /// Shared by every read and write here; it is supplied by the caller and is not disposed by
        /// this class.
        /// </summary>
        private readonly ToolboxDatabaseEntities context;
        /// <summary>
        /// This is the collection's own SyncRoot; it is taken around the bulk fills and around the
        /// remove-and-reinsert in DeviceChanged.
        /// </summary>
        private readonly object collectionLock;
        /// <summary>
        /// Backing list for DeviceView; when the in-use callback is set, devices it reports as in
        /// use are left out of this list.
        /// </summary>
        private readonly ObservableCollection<IDeviceItemWrapper> devicesCollection;
        private bool isBusy;
        #endregion

        #region Constructors
        /// <summary>
        /// Nothing in the constructor sets DeviceIsInUseCallback, so the initial load adds every
        /// saved device; the in-use filter can only take effect on later reloads through
        /// GetDevicesAsync.
        /// </summary>
        public DeviceStoreViewModel(ToolboxDatabaseEntities context)
        {
            this.context = context;
            devicesCollection = new ObservableCollection<IDeviceItemWrapper>();
            // DeviceView is the default WPF view of this collection, so its sort order and change
            // events apply to bindings that use the same collection.
            DeviceView = (ICollectionView)CollectionViewSource.GetDefaultView(devicesCollection);
            // Subscribed before the initial load so that the wrappers added by
            // LoadDeviceCollection already get their Remove and Changed handlers.
            DeviceView.CollectionChanged += DeviceView_CollectionChanged;
            collectionLock = ((ICollection)devicesCollection).SyncRoot;

            // Devices are ordered by Type descending, and within one type by the Mux string
            // ascending; the property paths point into each wrapper's DbDeviceObject.
            DeviceView.SortDescriptions.Add(new SortDescription("DbDeviceObject.Type", ListSortDirection.Descending));
            DeviceView.SortDescriptions.Add(new SortDescription("DbDeviceObject.Mux", ListSortDirection.Ascending));

            AutoFindDevicesCommand = new RelayCommand(AutoAddDevicesCommandExecuted);
            AddDeviceCommand = new RelayCommand(AddDeviceCommandExecuted);

            // Load saved device collection.
            LoadDeviceCollection(context.DeviceSet.ToList());
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Get the instance of Relaycommand to add device.
        /// </summary>
        public RelayCommand AddDeviceCommand { get; private set; }

        /// <summary>
        /// Get the instance of RelayCommand to auto find available devices and then add them to collection.
        /// </summary>
        public RelayCommand AutoFindDevicesCommand { get; private set; }

        /// <summary>
        /// Callback function for return value if device is in use.
        /// </summary>
        public Func<Device, bool> DeviceIsInUseCallback { get; set; }

        /// <summary>
        /// The view from devices collection.
        /// </summary>
        public ICollectionView DeviceView { get; private set; }

        /// <summary>
        /// Get a value indicating whether this instance is busy.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is busy; otherwise, <c>false</c>.
        /// </value>
        public bool IsBusy
        {
            get { return isBusy; }
            private set { isBusy = value; RaisePropertyChanged("IsBusy"); }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Gets the devices from observable collection and remove them.
        /// </summary>
        /// <param name="ids">The device id array.</param>
        /// <returns></returns>
        public IDeviceItemWrapper[] GetDevicesFromCollection(int[] ids)
        {
            // Returns the wrappers in the order of ids and takes them out of this list; First
            // throws InvalidOperationException for an id not in the list, and also for a repeated
            // id, because its wrapper was already removed on the first match.
            IDeviceItemWrapper[] list = new IDeviceItemWrapper[ids.Length];

            for (int i = 0; i < ids.Length; i++)
            {
                // Removing the wrapper raises the Remove case of DeviceView_CollectionChanged,
                // which detaches this class's handlers from it before it is handed back.
                var deviceItem = devicesCollection.First(d => d.DbDeviceObject.Id == ids[i]);
                list[i] = deviceItem;
                devicesCollection.Remove(deviceItem);
            }

            return list;
        }
        #endregion Public Methods

        #region Private Methods
        private void AddDeviceCommandExecuted()
        {
            Size size = new Size(300, 287);
            var view = new View.DeviceEditView();
            MessengerInstance.Send(new CustomContentDialog(DeviceToResource.StaticUi.ADD_NEW_DEVICE, size, view, async (r) =>
            {
                // The first dialog result is read as a bool; only on true is the whole list
                // rebuilt from the database, so the device saved by the dialog appears.
                if ((bool)r[0])
                    await GetDevicesAsync();
            }));
        }

        private void AutoAddDevicesCommandExecuted()
        {
            // Probing is refused while the connection manager reports open connections; a warning
            // is shown instead and no dialog opens.
            if (ConnectionManager.Instance.OpenConnections)
            {
                MessengerInstance.Send(new WarningDialogMessage(this, DeviceToResource.StaticUi.DEVICE_IS_IN_USE_ERROR, null));
                return;
            }

            var title = Resources.StaticUi.AUTOMATIC_DEVICE_SEARCH;
            var windowSize = new Size(400, 180);
            CustomContentDialog dialog = new CustomContentDialog(title, windowSize, new View.InterfaceTypeDialog(), (result) =>
            {
                // The first dialog result is cast to InterfaceType. All runs the USB search and
                // then the serial search, each with its own progress dialog; any other value
                // starts nothing.
                InterfaceType index = (InterfaceType)result[0];

                switch (index)
                {
                    case InterfaceType.All:
                        SearchUsbDevices();
                        SearchSerialPorts();
                        break;
                    case InterfaceType.USB:
                        SearchUsbDevices();
                        break;
                    case InterfaceType.Serial:
                        SearchSerialPorts();
                        break;
                }
            });

            MessengerInstance.Send(dialog);
        }

        /// <summary>
        /// Returns true only when the driver's serial is found neither in the database nor in the
        /// current list and the insert saved at least one row; otherwise it returns false without
        /// writing anything.
        /// </summary>
        private async Task<bool> CheckAndSaveNewDeviceAsync(Lazy<IDriver, IDriverMetadata> idm, IDriverBase d)
        {
            // Already saved.
            if (!await CheckDeviceExistsAsync(d, context))
            {
                // Also check in observable collection.
                if (!devicesCollection.Select(x => x.DbDeviceObject).Any(x => DriverHelper.GetValidSerialNumber(x.Serial).Equals(d.DeviceSerial)))
                {
                    // Name and Alias both start as the driver's device name, and the serial is
                    // stored as invariant-culture text. Type holds the driver metadata name, which
                    // is the first key DeviceView sorts on.
                    Device dbDevice = new Device()
                    {
                        Name = d.DeviceName,
                        Alias = d.DeviceName,
                        Serial = d.DeviceSerial.ToString(CultureInfo.InvariantCulture),
                        Type = idm.Metadata.Name
                    };

                    // Only WRxx adapters supply mux data. Each entry adds its address followed by
                    // its channel when it has one, then a semicolon. Example: entries (3, channel
                    // 1) and (5, no channel) give "31;5;", which is trimmed to "31;5".
                    var adapter = d as IWRxxAdapter;
                    if (adapter != null)
                    {
                        var muxInfos = adapter.GetCompleteMuxInfos();
                        if (muxInfos != null)
                        {
                            StringBuilder mux = new StringBuilder();
                            mux.Append(dbDevice.Mux);

                            foreach (var mi in muxInfos.Values)
                            {
                                string address = mi.Adress.ToString(CultureInfo.InvariantCulture);
                                string channel = mi.Channel.HasValue ? mi.Channel.Value.ToString(CultureInfo.InvariantCulture) : null;
                                mux.Append(address + channel + ";");
                            }

                            dbDevice.Mux = mux.ToString();
                            if (!string.IsNullOrEmpty(dbDevice.Mux))
                                dbDevice.Mux = dbDevice.Mux.TrimEnd(';');
                        }
                    }

                    // Set the default tag.
                    if (d.IsConnected)
                    {
                        // The tag records the interface the probe used: USB gets a fixed USB tag,
                        // serial gets one built from the port name, and if neither flag is set Tag
                        // is left unset.
                        if (d.IsUsbConnected)
                            dbDevice.Tag = Helper.GetDeviceInterfaceTag("USB");
                        else if (d.IsSerialConnected)
                            dbDevice.Tag = Helper.GetDeviceInterfaceTag(d.SerialPortName);
                    }

                    context.DeviceSet.Add(dbDevice);
                    return await context.SaveChangesAsync() > 0;
                }
            }

            return false;
        }

        /// <summary>
        /// Pulls every stored serial into memory and normalizes each one with GetValidSerialNumber
        /// before comparing it to the driver's serial, so the match uses normalized values rather
        /// than the stored text.
        /// </summary>
        private static async Task<bool> CheckDeviceExistsAsync(IDriverBase d, ToolboxDatabaseEntities context)
        {
            return (await context.DeviceSet.Select(x => x.Serial)
                .ToListAsync())
                .Any(x => DriverHelper.GetValidSerialNumber(x).Equals(d.DeviceSerial));
        }

        /// <summary>
        /// Removing and reinserting the wrapper at the same index raises Remove and then Add
        /// notifications, so the sorted view positions the changed item again. Along the way
        /// DeviceView_CollectionChanged detaches its handlers and then reattaches them.
        /// </summary>
        private void DeviceChanged(object sender, EventArgs e)
        {
            lock (collectionLock)
            {
                var item = (IDeviceItemWrapper)sender;
                var index = devicesCollection.IndexOf(item);
                devicesCollection.Remove(item);
                devicesCollection.Insert(index, item);
            }
        }

        /// <summary>
        /// Only Add and Remove are handled: each added wrapper gets RemoveDeviceAsync and
        /// DeviceChanged, and each removed wrapper loses them. Replace, Move and Reset actions are
        /// ignored.
        /// </summary>
        private void DeviceView_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    foreach (var item in e.NewItems.Cast<IDeviceItemWrapper>())
                    {
                        item.Remove += RemoveDeviceAsync;
                        item.Changed += DeviceChanged;
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    foreach (var item in e.OldItems.Cast<IDeviceItemWrapper>())
                    {
                        item.Remove -= RemoveDeviceAsync;
                        item.Changed -= DeviceChanged;
                    }
                    break;
            }
        }

        /// <summary>
        /// Rebuilds the list from the database and skips a device when DeviceIsInUseCallback is set
        /// and returns true for it.
        /// </summary>
        private async Task GetDevicesAsync()
        {
            // The list is cleared before the query is awaited, so the view stays empty until the
            // results arrive.
            devicesCollection.Clear();
            var deviceList = await context.DeviceSet.ToListAsync();

            if (deviceList != null)
            {
                lock (collectionLock)
                {
                    foreach (var d in deviceList)
                    {
                        if (DeviceIsInUseCallback != null)
                        {
                            if (!DeviceIsInUseCallback(d))
                                devicesCollection.Add(new DeviceItemWrapper(d));
                        }
                        else
                            devicesCollection.Add(new DeviceItemWrapper(d));
                    }
                }
            }
        }

        /// <summary>
        /// Connect and Disconnect run on the thread pool so that the blocking driver calls do not
        /// hold the calling thread. The database check runs between them, while the device is still
        /// connected. CommunicationException and DriverConnectionException are swallowed so that
        /// one failing port or driver does not end the search loop.
        /// </summary>
        private async Task HandleConnectionAndCheckDeviceAsync(Lazy<IDriver, IDriverMetadata> idm, IDriverBase driver)
        {
            try
            {
                await Task.Run(() => driver.Connect());

                if (driver.IsConnected)
                {
                    bool reload = await CheckAndSaveNewDeviceAsync(idm, driver);

                    await Task.Run(() => driver.Disconnect());

                    // The list is rebuilt only when a new device was actually saved.
                    if (reload)
                        await GetDevicesAsync();
                }
            }
            catch (CommunicationException) { }
            catch (DriverConnectionException) { }
        }

        /// <summary>
        /// Applies the same in-use filter as GetDevicesAsync, but synchronously and to a list that
        /// is already loaded; a null list leaves the collection unchanged.
        /// </summary>
        private void LoadDeviceCollection(System.Collections.Generic.List<Device> deviceList)
        {
            lock (collectionLock)
            {
                if (deviceList != null)
                    deviceList.ForEach((Device d) =>
                    {
                        if (DeviceIsInUseCallback != null)
                        {
                            if (!DeviceIsInUseCallback(d))
                                devicesCollection.Add(new DeviceItemWrapper(d));
                        }
                        else
                            devicesCollection.Add(new DeviceItemWrapper(d));
                    });
            }
        }

        /// <summary>
        /// This is async void because it handles the wrapper's Remove event. A device referenced by
        /// any AtosMember row cannot be removed, and an error dialog is shown instead.
        /// </summary>
        private async void RemoveDeviceAsync(object sender, EventArgs e)
        {
            var wrapper = (IDeviceItemWrapper)sender;

            if (await context.AtosMemberSet.AnyAsync(m => m.DeviceId == wrapper.DbDeviceObject.Id))
                MessengerInstance.Send(new ErrorDialogMessage(DeviceToResource.StaticUi.DEVICE_IS_USED_ERROR, null));
            else
            {
                // The deletion runs only after the user answers Yes. The wrapper leaves the list
                // only when SaveChangesAsync reports an affected row; if the row is already gone
                // from the database, the list is left as it is.
                QuestionDialogMessage msg = new QuestionDialogMessage(DeviceToResource.StaticUi.REMOVE, async (r) =>
                {
                    if (r == MessageBoxResult.Yes)
                    {
                        var device = await context.DeviceSet.FindAsync(wrapper.DbDeviceObject.Id);
                        if (device != null)
                        {
                            context.DeviceSet.Remove(device);
                            int c = await context.SaveChangesAsync();

                            if (c > 0)
                                devicesCollection.Remove(wrapper);
                        }
                    }
                }, MessageBoxButton.YesNo);

                MessengerInstance.Send(msg);
            }
        }

        /// <summary>
        /// Tries every driver except the one keyed "trmk2" on every serial port name, switching
        /// each driver to serial mode and setting the port before probing. For example, 2 ports and
        /// 3 drivers give 6 probes, run one after another.
        /// </summary>
        private void SearchSerialPorts()
        {
            var query = from d in DriverManager.Instance.Collection
                        where d.Metadata.Key != "trmk2"
                        select d;

            var portNames = DriverHelper.SerialPortNames.ToArray();
            View.DeviceSearchProgressView progressView = new View.DeviceSearchProgressView();
            progressView.SetMaximum(portNames.Length + query.Count());
            int progressIndex = 0;

            // The probing starts only once the progress view has loaded. The finally block closes
            // the view even when a probe throws something other than the two exceptions that
            // HandleConnectionAndCheckDeviceAsync catches.
            progressView.Loaded += async (a, b) =>
            {
                try
                {
                    foreach (string portName in portNames)
                    {
                        foreach (var item in query)
                        {
                            progressView.SetProgressValue(progressIndex++);
                            progressView.SetText(string.Format(CultureInfo.InvariantCulture,
                                DeviceToResource.StaticUi.AUTO_DEVICE_SEARCH_TEXT, item.Metadata.Name, portName));

                            IDriverBase driver = item.Value.DeviceControlDriver;
                            driver.SetSerialCommunicationMode();
                            driver.SerialPortName = portName;

                            await HandleConnectionAndCheckDeviceAsync(item, driver);
                        }
                    }
                }
                finally
                {
                    progressView.Close();
                }
            };

            // The loop above is tied to the view's Loaded event, so the search begins when this
            // dialog displays the progress view.
            MessengerInstance.Send(new CustomContentDialog(this, DeviceToResource.StaticUi.AUTOMATIC_DEVICE_SEARCH, new Size(400, 120), progressView, null));
        }

        /// <summary>
        /// Unlike the serial search, each connected USB device is matched to a single driver by its
        /// product string; devices with no matching driver are skipped and not probed.
        /// </summary>
        private void SearchUsbDevices()
        {
            var query = from d in DriverManager.Instance.Collection
                        where d.Metadata.Key != "trmk2"
                        select d;

            var connectedDevices = UsbDeviceHandler.Instance.GetDevices();
            View.DeviceSearchProgressView progressView = new View.DeviceSearchProgressView();
            progressView.SetMaximum(connectedDevices.Count() + query.Count());

            // Search for the USB devices in the device list and invoke only those drivers.
            progressView.Loaded += async (a, b) =>
            {
                try
                {
                    DriverManager dm = DriverManager.Instance;
                    int progressIndex = 0;

                    foreach (var usbDevice in connectedDevices)
                    {
                        var driver = dm.GetModuleByProductString(usbDevice.Info.ProductString);
                        if (driver != null)
                        {
                            progressView.SetProgressValue(progressIndex++);
                            progressView.SetText(driver.Metadata.Name);

                            if (driver != null)
                            {
                                // The matched driver's control object is switched to USB mode and
                                // given this specific USB device before it connects.
                                IDriverBase tmpDriver = driver.Value.DeviceControlDriver;
                                tmpDriver.SetUsbCommunicationMode();
                                tmpDriver.UsbDevice = usbDevice;

                                await HandleConnectionAndCheckDeviceAsync(driver, tmpDriver);
                            }
                        }
                    }
                }
                finally
                {
                    progressView.Close();
                }
            };

            ShowProgressDialog(progressView);
        }

        private void ShowProgressDialog(View.DeviceSearchProgressView dg)
        {
            Size size = new Size(400, 120);
            MessengerInstance.Send(new CustomContentDialog(this, DeviceToResource.StaticUi.AUTOMATIC_DEVICE_SEARCH, size, dg, null));
        }
        #endregion
    }
}
