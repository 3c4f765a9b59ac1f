// Stand-in for LibUsbDotNet.Info: device, configuration, interface and endpoint descriptors.
using System.Collections.ObjectModel;

namespace LibUsbDotNet.Info
{
    /// <summary>
    /// Only the vendor and product ids are kept here; the library's descriptor also carries the
    /// other fields of the USB device descriptor.
    /// </summary>
    public class UsbDeviceDescriptor
    {
        internal UsbDeviceDescriptor(short vendorId, short productId)
        {
            VendorID = vendorId;
            ProductID = productId;
        }

        public short VendorID { get; private set; }

        public short ProductID { get; private set; }
    }

    public class UsbDeviceInfo
    {
        internal UsbDeviceInfo(UsbDeviceDescriptor descriptor, string manufacturer, string product, string serial)
        {
            Descriptor = descriptor;
            ManufacturerString = manufacturer;
            ProductString = product;
            SerialString = serial;
        }

        public UsbDeviceDescriptor Descriptor { get; private set; }

        public string ManufacturerString { get; private set; }

        public string ProductString { get; private set; }

        public string SerialString { get; private set; }
    }

    /// <summary>
    /// Only the address and attributes are kept here; the library's endpoint descriptor also has
    /// the packet size and interval.
    /// </summary>
    public class UsbEndpointDescriptor
    {
        internal UsbEndpointDescriptor(byte endpointId, byte attributes)
        {
            EndpointID = endpointId;
            Attributes = attributes;
        }

        public byte EndpointID { get; private set; }

        public byte Attributes { get; private set; }
    }

    public class UsbEndpointInfo
    {
        internal UsbEndpointInfo(UsbEndpointDescriptor descriptor)
        {
            Descriptor = descriptor;
        }

        public UsbEndpointDescriptor Descriptor { get; private set; }
    }

    public class UsbInterfaceInfo
    {
        internal UsbInterfaceInfo(byte interfaceId, ReadOnlyCollection<UsbEndpointInfo> endpoints)
        {
            InterfaceID = interfaceId;
            EndpointInfoList = endpoints;
        }

        public byte InterfaceID { get; private set; }

        public ReadOnlyCollection<UsbEndpointInfo> EndpointInfoList { get; private set; }
    }

    public class UsbConfigInfo
    {
        internal UsbConfigInfo(byte configurationValue, ReadOnlyCollection<UsbInterfaceInfo> interfaces)
        {
            ConfigurationValue = configurationValue;
            InterfaceInfoList = interfaces;
        }

        public byte ConfigurationValue { get; private set; }

        public ReadOnlyCollection<UsbInterfaceInfo> InterfaceInfoList { get; private set; }
    }
}
