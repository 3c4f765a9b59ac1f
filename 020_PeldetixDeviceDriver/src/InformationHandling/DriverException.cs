/*
 * Generic driver exception; both constructors require a message, and the second also wraps an
 * inner cause.
 */
using System;

namespace Peldetix.Device.Driver.InformationHandling
{
    public class DriverException : Exception
    {
        public DriverException(string message) : base(message) { }

        public DriverException(string message, Exception innerException) : base(message, innerException) { }
    }
}
