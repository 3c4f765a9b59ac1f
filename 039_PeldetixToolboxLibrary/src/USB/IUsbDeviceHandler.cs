/*
 * Defines a USB device contract: plug-in and unplug events carrying LibUsbDotNet notify arguments,
 * a plain notify event, and queries for the listed devices and the plugged count.
 */
namespace Peldetix.Toolbox.Library.USB
{
    using LibUsbDotNet;
    using LibUsbDotNet.DeviceNotify;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;

    public interface IUsbDeviceHandler
    {
        event EventHandler<DeviceNotifyEventArgs> OnUSBDevicePluggedIn;
        event EventHandler<DeviceNotifyEventArgs> OnUSBDevicePluggedOut;
        event EventHandler OnUsbNotify;

        IEnumerable<IUsbDevice> GetDevices();
        int GetPluggedDeviceCount();
        /// <summary>
        /// An ObservableCollection raises change notifications as items are added or removed, so
        /// bound views can follow it.
        /// </summary>
        ObservableCollection<IUsbDevice> FreeDeviceCollection { get; }
    }
}
