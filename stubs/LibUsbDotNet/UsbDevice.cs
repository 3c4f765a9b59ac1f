// Stand-in for LibUsbDotNet (UsbDevice, IUsbDevice, endpoint reader/writer): only the members the
// Peldetix parts call. Devices come from UsbDevice.AllDevices, which a test or a run fills; the bulk
// endpoints of a LibUsbDotNet.LibUsb.LibUsbDevice end in an in-process pipe.
using System.Collections.ObjectModel;
using LibUsbDotNet.Info;
using LibUsbDotNet.Main;

namespace LibUsbDotNet
{
    /// <summary>
    /// A USB device as the host sees it.
    /// </summary>
    public interface IUsbDevice
    {
        UsbDeviceInfo Info { get; }

        ReadOnlyCollection<UsbConfigInfo> Configs { get; }

        UsbRegistry UsbRegistryInfo { get; }

        bool IsOpen { get; }

        bool Close();

        bool SetConfiguration(byte config);

        bool ClaimInterface(int interfaceID);

        bool ReleaseInterface(int interfaceID);

        UsbEndpointReader OpenEndpointReader(ReadEndpointID readEndpointID);

        UsbEndpointWriter OpenEndpointWriter(WriteEndpointID writeEndpointID);
    }

    /// <summary>
    /// Base of all devices; AllDevices is the list of attached devices.
    /// </summary>
    public abstract class UsbDevice
    {
        private static readonly UsbRegDeviceList allDevices = new UsbRegDeviceList();

        /// <summary>
        /// The attached devices. The stand-in's list is filled by whoever plays the hardware
        /// (UsbRegDeviceList.Add/Remove).
        /// </summary>
        public static UsbRegDeviceList AllDevices
        {
            get { return allDevices; }
        }

        /// <summary>
        /// Releases the library. Nothing is held by the stand-in.
        /// </summary>
        public static void Exit()
        {
        }

        public abstract UsbDeviceInfo Info { get; }

        public abstract ReadOnlyCollection<UsbConfigInfo> Configs { get; }

        public abstract UsbRegistry UsbRegistryInfo { get; }

        public abstract bool IsOpen { get; }

        public abstract bool Close();

        public abstract UsbEndpointReader OpenEndpointReader(ReadEndpointID readEndpointID);

        public abstract UsbEndpointWriter OpenEndpointWriter(WriteEndpointID writeEndpointID);
    }

    /// <summary>
    /// Bulk IN endpoint.
    /// </summary>
    public class UsbEndpointReader
    {
        private readonly BulkPipe pipe;
        private readonly System.Func<bool> isOpen;

        internal UsbEndpointReader(ReadEndpointID id, BulkPipe pipe, System.Func<bool> isOpen)
        {
            this.EpNum = (byte)id;
            this.pipe = pipe;
            this.isOpen = isOpen;
        }

        public byte EpNum { get; private set; }

        /// <summary>
        /// Waits up to timeout ms for data and copies what is there (at most buffer.Length bytes).
        /// </summary>
        public ErrorCode Read(byte[] buffer, int timeout, out int transferLength)
        {
            transferLength = 0;
            if (!isOpen())
            {
                return ErrorCode.DeviceNotOpen;
            }

            return pipe.Read(buffer, 0, buffer.Length, timeout, out transferLength);
        }
    }

    /// <summary>
    /// Bulk OUT endpoint.
    /// </summary>
    public class UsbEndpointWriter
    {
        private readonly BulkPipe pipe;
        private readonly System.Func<bool> isOpen;

        internal UsbEndpointWriter(WriteEndpointID id, BulkPipe pipe, System.Func<bool> isOpen)
        {
            this.EpNum = (byte)id;
            this.pipe = pipe;
            this.isOpen = isOpen;
        }

        public byte EpNum { get; private set; }

        public ErrorCode Write(byte[] buffer, int timeout, out int transferLength)
        {
            transferLength = 0;
            if (!isOpen())
            {
                return ErrorCode.DeviceNotOpen;
            }

            return pipe.Write(buffer, 0, buffer.Length, out transferLength);
        }
    }
}
