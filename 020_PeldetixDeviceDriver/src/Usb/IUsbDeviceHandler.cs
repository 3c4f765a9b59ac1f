using LibUsbDotNet;
using System;
using System.Collections.Generic;

namespace Peldetix.Device.Driver.Usb
{
    /// <sumary>
    /// Base class for detecting usb data from Peldetix devices.
    /// </sumary>
    public interface IUsbDeviceHandler
    {
        /// <sumary>
        /// Event to be raised when a usb device is plugged in.
        /// </sumary>
        event EventHandler<UsbEventArgs> OnUSBDevicePluggedIn;

        /// <sumary>
        /// Event to be raised when a usb device is plugged out.
        /// </sumary>
        event EventHandler<UsbEventArgs> OnUSBDevicePluggedOut;

        /// <sumary>
        /// Event to be raised when a usb event occured
        /// </sumary>
        event EventHandler OnUsbNotify;

        /// <summary>
        /// Returns the USB devices that are currently attached.
        /// </summary>
        IList<IUsbDevice> GetConnectedDevices();

        int GetPluggedDeviceCount();
    }
}
