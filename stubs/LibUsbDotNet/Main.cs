// Stand-in for LibUsbDotNet.Main: registry entries, the attached-device list, endpoint ids and
// error codes, with only the members the Peldetix parts call.
using System.Collections;
using System.Collections.Generic;
using LibUsbDotNet.DeviceNotify;

namespace LibUsbDotNet.Main
{
    public enum ReadEndpointID : byte
    {
        Ep01 = 0x81,
        Ep02 = 0x82,
        Ep03 = 0x83,
        Ep04 = 0x84,
        Ep05 = 0x85,
        Ep06 = 0x86,
        Ep07 = 0x87,
        Ep08 = 0x88,
    }

    public enum WriteEndpointID : byte
    {
        Ep01 = 0x01,
        Ep02 = 0x02,
        Ep03 = 0x03,
        Ep04 = 0x04,
        Ep05 = 0x05,
        Ep06 = 0x06,
        Ep07 = 0x07,
        Ep08 = 0x08,
    }

    /// <summary>
    /// Transfer type, as in the bmAttributes field of an endpoint descriptor.
    /// </summary>
    public enum EndpointType : byte
    {
        Control = 0,
        Isochronous = 1,
        Bulk = 2,
        Interrupt = 3,
    }

    public enum ErrorCode
    {
        None = 0,
        IoTimedOut = -7,
        DeviceNotOpen = -5,
    }

    /// <summary>
    /// One attached device as the operating system lists it.
    /// </summary>
    public abstract class UsbRegistry
    {
        public abstract int Vid { get; }

        public abstract int Pid { get; }

        /// <summary>
        /// The device behind this entry (not opened).
        /// </summary>
        public abstract UsbDevice Device { get; }

        public abstract bool Open(out UsbDevice usbDevice);
    }

    /// <summary>
    /// The attached devices. Add and Remove play plugging and unplugging: every open
    /// IDeviceNotifier reports DeviceArrival or DeviceRemoveComplete.
    /// </summary>
    public class UsbRegDeviceList : IEnumerable<UsbRegistry>
    {
        private readonly List<UsbRegistry> items = new List<UsbRegistry>();

        public int Count
        {
            get
            {
                lock (items)
                {
                    return items.Count;
                }
            }
        }

        public UsbRegistry this[int index]
        {
            get
            {
                lock (items)
                {
                    return items[index];
                }
            }
        }

        public void Add(UsbRegistry registry)
        {
            lock (items)
            {
                items.Add(registry);
            }

            LibUsb.LibUsbRegistry lib = registry as LibUsb.LibUsbRegistry;
            if (lib != null)
            {
                lib.LibDevice.Plug();
            }

            DeviceNotifier.Raise(EventType.DeviceArrival, registry);
        }

        public bool Remove(UsbRegistry registry)
        {
            bool removed;
            lock (items)
            {
                removed = items.Remove(registry);
            }

            if (removed)
            {
                LibUsb.LibUsbRegistry lib = registry as LibUsb.LibUsbRegistry;
                if (lib != null)
                {
                    lib.LibDevice.Unplug();
                }

                DeviceNotifier.Raise(EventType.DeviceRemoveComplete, registry);
            }

            return removed;
        }

        public void Clear()
        {
            foreach (UsbRegistry r in this)
            {
                Remove(r);
            }
        }

        public IEnumerator<UsbRegistry> GetEnumerator()
        {
            List<UsbRegistry> copy;
            lock (items)
            {
                copy = new List<UsbRegistry>(items);
            }

            return copy.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
