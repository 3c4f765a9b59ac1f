#region Using
using System;
#endregion

namespace Peldetix.Device.Driver.InformationHandling
{
    /// <summary>
    /// Exception handling wrong version.
    /// </summary>
    public class FirmwareVersionException : Exception
    {
        #region .ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="FirmwareVersionException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="current">The current version.</param>
        /// <param name="required">The required version</param>
        public FirmwareVersionException(string message, Version current, Version required)
            : base(message)
        {
            // Both versions are stored as given and may be null.
            this.DeviceFirmwareVersion = current;
            this.RequiredVersion = required;
        }

        #endregion
        #region Properties
        /// <summary>
        /// Gets the device firmware version.
        /// </summary>
        public Version DeviceFirmwareVersion { get; private set; }

        /// <summary>
        /// Gets the required version.
        /// </summary>
        public Version RequiredVersion { get; private set; }
        #endregion
    }

}
