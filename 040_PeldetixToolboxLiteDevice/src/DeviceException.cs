/*
 * Exception type for device errors with the three standard constructors; DeviceController throws
 * it when no driver matches the product string.
 */
using System;

namespace Peldetix.Toolbox.Lite.Device
{
    [Serializable]
    public class DeviceException : Exception
    {
        #region Constructors

        public DeviceException()
        {
        }

        public DeviceException(string message) : base(message)
        {
        }

        public DeviceException(string message, Exception inner) : base(message, inner)
        {
        }

        #endregion Constructors
    }
}
