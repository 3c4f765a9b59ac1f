/*
 * Exception reporting that a connected USB device's vendor and product IDs differ from those the
 * driver supports, keeping both pairs for diagnostics.
 */
using System;

namespace Peldetix.Device.Driver.InformationHandling
{
    public class InvalidDriverVersionException : Exception
    {
        /// <summary>
        /// Always uses the fixed message text; the caller passes the expected IDs first, then the
        /// IDs read from the device.
        /// </summary>
        public InvalidDriverVersionException(int supportedVid, int supportedPid, int deviceVid, int devicePid)
            : base("Unsupported USB device;")
        {
            SupportedVendorID = supportedVid;
            SupportedProductID = supportedPid;
            DeviceVendorID = deviceVid;
            DeviceProductID = devicePid;
        }


        public InvalidDriverVersionException(string message)
            : base(message)
        {
        }

        public InvalidDriverVersionException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
        protected InvalidDriverVersionException(
            System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// These four properties stay zero when a message-only constructor is used.
        /// </summary>
        public int SupportedVendorID { get; private set; }
        public int SupportedProductID { get; private set; }

        public int DeviceVendorID { get; private set; }
        public int DeviceProductID { get; private set; }
    }
}
