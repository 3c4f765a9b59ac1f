/*
 * Scans every configuration, interface and endpoint descriptor of a USB device to pick endpoint
 * IDs for reading and writing; each method returns null when no endpoint qualifies.
 */
namespace Peldetix.Device.Driver.Helpers
{
    using LibUsbDotNet;
    using LibUsbDotNet.Info;
    using LibUsbDotNet.Main;

    /// <summary>
    /// Usb connection and infrmation parameters.
    /// </summary>
    internal static class UsbInspector
    {
        /// <summary>
        /// Finds default read end point for valid device.
        /// </summary>
        /// <param name="device">Usb valid device.</param>
        /// <returns>Input endpoint id.</returns>
        public static ReadEndpointID? GetReadPointID(IUsbDevice device)
        {
            ReadEndpointID? readID = null;

            foreach (var cfgInfo in device.Configs)
            {
                foreach (var ifcInfo in cfgInfo.InterfaceInfoList)
                {
                    foreach (var epInfo in ifcInfo.EndpointInfoList)
                    {
                        // Keeps the direction bit and the endpoint number and drops bits 4 to 6,
                        // so 0x81 stays 0x81.
                        var parsedByte = (byte)(epInfo.Descriptor.EndpointID & 0x8F);
                        // Needs an IN endpoint (bit 0x80 set) whose attributes equal the bulk type
                        // exactly.
                        if (((epInfo.Descriptor.EndpointID & 0x80) != 0) &&
                            epInfo.Descriptor.Attributes == (int)EndpointType.Bulk)
                        {
                            readID = (ReadEndpointID)parsedByte;
                            // The break leaves only the endpoint loop, so a match in a later
                            // interface or configuration replaces this one.
                            break;
                        }
                    }
                }
            }

            return readID;
        }

        /// <summary>
        /// Finds default write end point for valid device.
        /// </summary>
        /// <param name="device">Usb valid device.</param>
        /// <returns>Output endpoint id.</returns>
        public static WriteEndpointID? GetWritePointID(IUsbDevice device)
        {
            WriteEndpointID? writeId = null;

            foreach (var cfgInfo in device.Configs)
            {
                foreach (var ifcInfo in cfgInfo.InterfaceInfoList)
                {
                    foreach (var epInfo in ifcInfo.EndpointInfoList)
                    {
                        var parsedByte = (byte)(epInfo.Descriptor.EndpointID & 0x0f);
                        // Any OUT endpoint counts, whatever its transfer type; with no break the
                        // last one found wins, and the 0x0F mask keeps only its number, so 0x02
                        // stays 0x02.
                        if ((epInfo.Descriptor.EndpointID & 0x80) == 0)
                        {
                            writeId = (WriteEndpointID)parsedByte;
                        }
                    }
                }
            }

            return writeId;
        }
    }
}
