/*
 * Keeps a lock-guarded list of the maker's instruments by opening every device in LibUsbDotNet's
 * registry, and mirrors that list into an observable collection for binding. The constructor scans
 * once before subscribing, so the collection is filled before the first notification arrives. Each
 * matching notification rescans on a thread-pool task, then posts to the captured context to
 * rebuild the observable collection and raise the events. Readers get copies taken under the lock,
 * so a rescan never changes a list they are enumerating.
 */
namespace Peldetix.Toolbox.Library.USB
{
    using LibUsbDotNet;
    using LibUsbDotNet.DeviceNotify;
    using LibUsbDotNet.Main;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// The one list of the maker's USB instruments (vendor and product ids of VidPidContainer) for
    /// the whole application. It is refreshed when LibUsbDotNet reports a device arriving or
    /// leaving; the events are raised on the context that created the handler (the UI thread).
    /// </summary>
    public sealed class UsbDeviceHandler : IUsbDeviceHandler
    {
        /// <summary>
        /// Lazy creates the handler once, even under concurrent access; the thread that first reads
        /// Instance decides which SynchronizationContext is captured.
        /// </summary>
        private static readonly Lazy<UsbDeviceHandler> instance = new Lazy<UsbDeviceHandler>(() => new UsbDeviceHandler());

        private readonly List<IUsbDevice> devices = new List<IUsbDevice>();
        private readonly object deviceSyncRoot = new object();
        private readonly IDeviceNotifier deviceNotifier;
        private readonly SynchronizationContext context;

        private UsbDeviceHandler()
        {
            // Null when the handler is first created off a UI thread; Post then runs the updates
            // inline on the scanning thread.
            context = SynchronizationContext.Current;
            FreeDeviceCollection = new ObservableCollection<IUsbDevice>();
            RefreshStatus();
            UpdateFreeDevices();
            deviceNotifier = DeviceNotifier.OpenDeviceNotifier();
            deviceNotifier.OnDeviceNotify += DeviceNotifierOnDeviceNotify;
        }

        public static UsbDeviceHandler Instance => instance.Value;

        public event EventHandler<DeviceNotifyEventArgs> OnUSBDevicePluggedIn;

        public event EventHandler<DeviceNotifyEventArgs> OnUSBDevicePluggedOut;

        public event EventHandler OnUsbNotify;

        /// <summary>
        /// The instruments plugged in at the last refresh.
        /// </summary>
        public ObservableCollection<IUsbDevice> FreeDeviceCollection { get; }

        public IEnumerable<IUsbDevice> GetDevices()
        {
            lock (deviceSyncRoot)
            {
                // A copy, so callers can enumerate it while a rescan clears and refills the list.
                return devices.ToList();
            }
        }

        public int GetPluggedDeviceCount()
        {
            lock (deviceSyncRoot)
            {
                return devices.Count;
            }
        }

        private void DeviceNotifierOnDeviceNotify(object sender, DeviceNotifyEventArgs e)
        {
            // Only arrivals and completed removals of the maker's ids trigger a rescan; other
            // devices and event types are ignored.
            if (!IsInstrumentEvent(e))
            {
                return;
            }

            // The scan opens each registered device, so it runs off the notifying thread;
            // ContinueWith without options runs even if RefreshStatus threw, so the collection
            // update and events still follow.
            Task.Run(() => RefreshStatus()).ContinueWith(t => Post(() =>
            {
                UpdateFreeDevices();
                OnUsbNotify?.Invoke(this, EventArgs.Empty);
                // Only two event types pass IsInstrumentEvent, so anything that is not an arrival
                // is a completed removal.
                if (e.EventType == EventType.DeviceArrival)
                {
                    OnUSBDevicePluggedIn?.Invoke(this, e);
                }
                else
                {
                    OnUSBDevicePluggedOut?.Invoke(this, e);
                }
            }));
        }

        private void Post(Action action)
        {
            if (context != null)
            {
                // Post is asynchronous: the collection update and handlers run later on the
                // context, after the notification handler has returned.
                context.Post(_ => action(), null);
            }
            else
            {
                action();
            }
        }

        private void UpdateFreeDevices()
        {
            // Clear and re-add raise a Reset then one Add per device, which bound views must
            // receive on their own thread.
            FreeDeviceCollection.Clear();
            foreach (var device in GetDevices())
            {
                FreeDeviceCollection.Add(device);
            }
        }

        private static bool IsInstrumentEvent(DeviceNotifyEventArgs e)
        {
            // Checks the ids reported by the notifier; RefreshStatus checks the descriptor of each
            // opened device instead.
            return (e.EventType == EventType.DeviceArrival || e.EventType == EventType.DeviceRemoveComplete)
                && e.Device != null
                && e.Device.IdVendor == VidPidContainer.VendorId
                && VidPidContainer.PidIsValid(e.Device.IdProduct);
        }

        /// <summary>
        /// Rebuilds the list from every registered device that opens and has the maker's ids.
        /// </summary>
        private void RefreshStatus()
        {
            lock (deviceSyncRoot)
            {
                devices.Clear();
                foreach (UsbRegistry usbRegistry in UsbDevice.AllDevices)
                {
                    UsbDevice usbDevice;
                    if (usbRegistry.Open(out usbDevice)
                        && usbDevice.Info.Descriptor.VendorID == VidPidContainer.VendorId
                        && VidPidContainer.PidIsValid(usbDevice.Info.Descriptor.ProductID))
                    {
                        // Matching devices that do not implement IUsbDevice are not listed.
                        var device = usbDevice as IUsbDevice;
                        if (device != null)
                        {
                            devices.Add(device);
                        }
                    }
                    else if (usbDevice != null)
                    {
                        // Releases the devices the scan opened but does not keep. UsbDevice.Exit()
                        // would close all open devices, the listed ones included.
                        usbDevice.Close();
                    }
                }
            }
        }
    }
}
