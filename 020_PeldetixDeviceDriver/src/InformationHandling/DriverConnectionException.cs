/*
 * Exception raised when a driver connection fails, optionally naming the device involved through
 * the Device property.
 */
using System;

namespace Peldetix.Device.Driver.InformationHandling
{
    [Serializable]
    public class DriverConnectionException : Exception
    {
        /// <summary>
        /// Read-only outside the class; only the constructors taking a device argument set it, so
        /// it is null otherwise.
        /// </summary>
        public string Device { get; private set; }

        public DriverConnectionException()
        {
        }
        public DriverConnectionException(string message)
            : base(message)
        {
        }
        public DriverConnectionException(string message, string device)
            : base(message)
        {
            Device = device;
        }

        /// <summary>
        /// Use this overload to keep both the device name and the underlying cause.
        /// </summary>
        public DriverConnectionException(string message, string device, Exception innerException)
            : base(message, innerException)
        {
            Device = device;
        }
        protected DriverConnectionException(
            System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }
    }
}
