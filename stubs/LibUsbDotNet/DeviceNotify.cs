// Stand-in for LibUsbDotNet.DeviceNotify: plug and unplug notifications, raised when a registry
// entry is added to or removed from UsbDevice.AllDevices.
using System;
using System.Collections.Generic;
using LibUsbDotNet.Main;

namespace LibUsbDotNet.DeviceNotify
{
    public enum EventType
    {
        DeviceArrival = 0x8000,
        DeviceRemoveComplete = 0x8004,
    }

    public class UsbDeviceNotifyInfo
    {
        internal UsbDeviceNotifyInfo(int vid, int pid, string serialNumber)
        {
            IdVendor = vid;
            IdProduct = pid;
            SerialNumber = serialNumber;
        }

        public int IdVendor { get; private set; }

        public int IdProduct { get; private set; }

        public string SerialNumber { get; private set; }
    }

    public class DeviceNotifyEventArgs : EventArgs
    {
        internal DeviceNotifyEventArgs(EventType eventType, UsbDeviceNotifyInfo device)
        {
            EventType = eventType;
            Device = device;
        }

        public EventType EventType { get; private set; }

        public UsbDeviceNotifyInfo Device { get; private set; }
    }

    public interface IDeviceNotifier
    {
        event EventHandler<DeviceNotifyEventArgs> OnDeviceNotify;

        bool Enabled { get; set; }
    }

    public static class DeviceNotifier
    {
        private static readonly List<Notifier> notifiers = new List<Notifier>();

        public static IDeviceNotifier OpenDeviceNotifier()
        {
            var n = new Notifier();
            lock (notifiers)
            {
                notifiers.Add(n);
            }

            return n;
        }

        /// <summary>
        /// Notifications are raised at once on the thread that adds or removes the registry entry,
        /// not by the operating system.
        /// </summary>
        internal static void Raise(EventType type, UsbRegistry registry)
        {
            List<Notifier> copy;
            lock (notifiers)
            {
                copy = new List<Notifier>(notifiers);
            }

            var args = new DeviceNotifyEventArgs(type, new UsbDeviceNotifyInfo(registry.Vid, registry.Pid, registry.Device?.Info?.SerialString));
            foreach (var n in copy)
            {
                n.Raise(args);
            }
        }

        private sealed class Notifier : IDeviceNotifier
        {
            public Notifier()
            {
                Enabled = true;
            }

            public event EventHandler<DeviceNotifyEventArgs> OnDeviceNotify;

            public bool Enabled { get; set; }

            public void Raise(DeviceNotifyEventArgs args)
            {
                if (Enabled)
                {
                    OnDeviceNotify?.Invoke(this, args);
                }
            }
        }
    }
}
