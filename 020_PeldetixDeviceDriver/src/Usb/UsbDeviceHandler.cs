using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using LibUsbDotNet;
using LibUsbDotNet.DeviceNotify;
using LibUsbDotNet.Main;

namespace Peldetix.Device.Driver.Usb
{
    /// <summary>
    /// Alle Informationen zum USB Bus.
    /// Gibt die USB Ger?te-Details und die anch dem Programmablauf ge?nderte Anzahl der USB Ger?te an.
    /// Meldungen bzw. Events bei nderung der Anzahl der USB Ger?te.
    /// </summary>
    public class UsbDeviceHandler : IUsbDeviceHandler
    {
        /// <summary>
        /// Guarded by deviceSyncRoot inside RefreshStatus; GetConnectedDevices hands out a
        /// copy taken under the lock.
        /// </summary>
        private readonly List<IUsbDevice> devices;
        private readonly IDeviceNotifier deviceNotifier;
        private readonly VidPidContainer vidPidContainer;
        private readonly object deviceSyncRoot;

        public UsbDeviceHandler()
        {
            devices = new List<IUsbDevice>();

            deviceSyncRoot = ((System.Collections.ICollection)devices).SyncRoot;
            // The initial scan runs before the handler is attached, so a device plugged in during
            // construction can be missed until the next notification.
            deviceNotifier = DeviceNotifier.OpenDeviceNotifier();
            vidPidContainer = new VidPidContainer();

            RefreshStatus();

            deviceNotifier.OnDeviceNotify += new EventHandler<DeviceNotifyEventArgs>(deviceNotifier_OnDeviceNotify);
        }

        public int DeviceCount
        {
            get { return devices.Count; }
        }

        public event EventHandler<UsbEventArgs> OnUSBDevicePluggedIn;

        public event EventHandler<UsbEventArgs> OnUSBDevicePluggedOut;

        public event EventHandler OnUsbNotify;

        public IList<IUsbDevice> GetConnectedDevices()
        {
            lock (deviceSyncRoot)
            {
                return new List<IUsbDevice>(this.devices);
            }
        }

        public int GetPluggedDeviceCount()
        {
            return devices.Count;
        }
        private void deviceNotifier_OnDeviceNotify(object sender, DeviceNotifyEventArgs e)
        {
            // Refresh runs on a worker thread; the events are raised on the synchronization
            // context captured here, so this needs a UI context or
            // FromCurrentSynchronizationContext throws.
            if (CheckDevice(e))
            {
                Task.Factory
                    .StartNew(RefreshStatus)
                    .ContinueWith(t =>
                                      {
                                          OnUsbNotify?.Invoke(this, EventArgs.Empty);

                                          switch (e.EventType)
                                          {
                                              case EventType.DeviceArrival:
                                                  // e.Device is a notify-info object, so the cast can
                                                  // yield null and the event then carries a null
                                                  // device.
                                                  this.OnUSBDevicePluggedIn?.Invoke(this, new UsbEventArgs(e.Device as IUsbDevice));
                                                  break;
                                              case EventType.DeviceRemoveComplete:
                                                  this.OnUSBDevicePluggedOut?.Invoke(this, new UsbEventArgs(e.Device as IUsbDevice));
                                                  break;
                                          }
                                      },
                                  TaskScheduler.FromCurrentSynchronizationContext());
            }
        }

        /// <summary>
        /// Aktualisiert die USB Ger te-Details und die anch dem Programmablauf ge?nderte Anzahl der USB Ger?te.
        /// aller USB Ger?te
        /// </summary>
        private void RefreshStatus()
        {
            lock (deviceSyncRoot)
            {
                this.devices.Clear();
                // The list is cleared and rebuilt from every registered device; only opened
                // devices with the maker's vendor id and a listed product id are kept.
                foreach (UsbRegistry usbRegistry in UsbDevice.AllDevices)
                {
                    UsbDevice usbDevice;
                    if (usbRegistry.Open(out usbDevice)
                        && usbDevice.Info.Descriptor.VendorID == vidPidContainer.VendorId
                        && vidPidContainer.ValidateProductId(usbDevice.Info.Descriptor.ProductID))
                    {
                        var dev = usbDevice as IUsbDevice;
                        if (dev != null)
                        {
                            devices.Add(dev);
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
        private bool CheckDevice(DeviceNotifyEventArgs e)
        {
            return (e.EventType == EventType.DeviceArrival || e.EventType == EventType.DeviceRemoveComplete) 
                && e.Device?.IdVendor == this.vidPidContainer.VendorId 
                && this.vidPidContainer.ValidateProductId(e.Device.IdProduct);
        }
    }
}
