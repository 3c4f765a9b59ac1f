// Stand-in for LibUsbDotNet.LibUsb: a device with one configuration (1), one interface (0) and the
// bulk endpoints 0x81 (IN) and 0x01 (OUT). Whoever plays the hardware builds it, adds its registry
// to UsbDevice.AllDevices and serves DeviceStream: what the host writes to OUT is read there, what
// is written there the host reads from IN.
using System;
using System.Collections.ObjectModel;
using System.IO;
using LibUsbDotNet.Info;
using LibUsbDotNet.Main;

namespace LibUsbDotNet.LibUsb
{
    public class LibUsbDevice : UsbDevice, IUsbDevice
    {
        private const byte CONFIGURATION = 1;
        private const int INTERFACE = 0;

        private readonly UsbDeviceInfo info;
        private readonly ReadOnlyCollection<UsbConfigInfo> configs;
        private readonly LibUsbRegistry registry;
        private BulkPipe toDevice = new BulkPipe();
        private BulkPipe toHost = new BulkPipe();
        private readonly object sync = new object();
        private bool isOpen;
        private bool plugged = true;
        private byte configuration;
        private bool claimed;

        /// <summary>
        /// Builds a device that exists only in this process, with fixed bulk endpoints 0x81 and
        /// 0x01; the library's devices come from the operating system's device list.
        /// </summary>
        public LibUsbDevice(int vendorId, int productId, string productString, string serialString, string manufacturerString)
        {
            info = new UsbDeviceInfo(new UsbDeviceDescriptor((short)vendorId, (short)productId), manufacturerString, productString, serialString);
            var endpoints = new ReadOnlyCollection<UsbEndpointInfo>(new[]
            {
                new UsbEndpointInfo(new UsbEndpointDescriptor(0x81, (byte)EndpointType.Bulk)),
                new UsbEndpointInfo(new UsbEndpointDescriptor(0x01, (byte)EndpointType.Bulk)),
            });
            var interfaces = new ReadOnlyCollection<UsbInterfaceInfo>(new[] { new UsbInterfaceInfo(INTERFACE, endpoints) });
            configs = new ReadOnlyCollection<UsbConfigInfo>(new[] { new UsbConfigInfo(CONFIGURATION, interfaces) });
            registry = new LibUsbRegistry(this);
            DeviceStream = new DeviceSideStream(this);
        }

        /// <summary>
        /// The registry entry to add to UsbDevice.AllDevices.
        /// </summary>
        public LibUsbRegistry Registry
        {
            get { return registry; }
        }

        /// <summary>
        /// The instrument's end of the bulk endpoints.
        /// </summary>
        public Stream DeviceStream { get; private set; }

        public override UsbDeviceInfo Info
        {
            get { return info; }
        }

        public override ReadOnlyCollection<UsbConfigInfo> Configs
        {
            get { return configs; }
        }

        public override UsbRegistry UsbRegistryInfo
        {
            get { return registry; }
        }

        public override bool IsOpen
        {
            get
            {
                lock (sync)
                {
                    return isOpen;
                }
            }
        }

        public override bool Close()
        {
            lock (sync)
            {
                bool was = isOpen;
                isOpen = false;
                claimed = false;
                configuration = 0;
                return was;
            }
        }

        public bool SetConfiguration(byte config)
        {
            lock (sync)
            {
                if (!isOpen || config != CONFIGURATION)
                {
                    return false;
                }

                configuration = config;
                return true;
            }
        }

        public bool ClaimInterface(int interfaceID)
        {
            lock (sync)
            {
                if (!isOpen || configuration != CONFIGURATION || interfaceID != INTERFACE)
                {
                    return false;
                }

                claimed = true;
                return true;
            }
        }

        public bool ReleaseInterface(int interfaceID)
        {
            lock (sync)
            {
                bool was = claimed && interfaceID == INTERFACE;
                if (was)
                {
                    claimed = false;
                }

                return was;
            }
        }

        /// <summary>
        /// The endpoint id is only stored on the reader, and every id reads the same in-process
        /// pipe; the library opens the endpoint that was asked for.
        /// </summary>
        public override UsbEndpointReader OpenEndpointReader(ReadEndpointID readEndpointID)
        {
            return new UsbEndpointReader(readEndpointID, toHost, Usable);
        }

        /// <summary>
        /// The endpoint id is only stored on the writer, and every id writes to the same in-process
        /// pipe, with no check that such an endpoint exists.
        /// </summary>
        public override UsbEndpointWriter OpenEndpointWriter(WriteEndpointID writeEndpointID)
        {
            return new UsbEndpointWriter(writeEndpointID, toDevice, Usable);
        }

        internal bool Open()
        {
            lock (sync)
            {
                if (!plugged)
                {
                    return false;
                }

                isOpen = true;
                return true;
            }
        }

        /// <summary>
        /// Plugged in (again): fresh endpoints.
        /// </summary>
        internal void Plug()
        {
            lock (sync)
            {
                if (!plugged)
                {
                    toDevice = new BulkPipe();
                    toHost = new BulkPipe();
                    plugged = true;
                }
            }
        }

        internal void Unplug()
        {
            lock (sync)
            {
                plugged = false;
                isOpen = false;
                claimed = false;
                toDevice.Close();
                toHost.Close();
            }
        }

        private bool Usable()
        {
            lock (sync)
            {
                return isOpen && claimed;
            }
        }

        private sealed class DeviceSideStream : Stream
        {
            private readonly LibUsbDevice owner;

            public DeviceSideStream(LibUsbDevice owner)
            {
                this.owner = owner;
            }

            public override bool CanRead => true;

            public override bool CanSeek => false;

            public override bool CanWrite => true;

            public override long Length => throw new NotSupportedException();

            public override long Position
            {
                get => throw new NotSupportedException();
                set => throw new NotSupportedException();
            }

            /// <summary>
            /// Blocks until the host writes; 0 once the device is unplugged.
            /// </summary>
            public override int Read(byte[] buffer, int offset, int count)
            {
                int length;
                owner.toDevice.Read(buffer, offset, count, -1, out length);
                return length;
            }

            public override void Write(byte[] buffer, int offset, int count)
            {
                int length;
                if (owner.toHost.Write(buffer, offset, count, out length) != ErrorCode.None)
                {
                    throw new IOException("Device unplugged");
                }
            }

            public override void Flush()
            {
            }

            public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();

            public override void SetLength(long value) => throw new NotSupportedException();
        }
    }

    public class LibUsbRegistry : UsbRegistry
    {
        internal LibUsbRegistry(LibUsbDevice device)
        {
            LibDevice = device;
        }

        internal LibUsbDevice LibDevice { get; private set; }

        public override int Vid
        {
            get { return LibDevice.Info.Descriptor.VendorID; }
        }

        public override int Pid
        {
            get { return LibDevice.Info.Descriptor.ProductID; }
        }

        public override UsbDevice Device
        {
            get { return LibDevice; }
        }

        public override bool Open(out UsbDevice usbDevice)
        {
            usbDevice = LibDevice.Open() ? LibDevice : null;
            return usbDevice != null;
        }
    }
}
