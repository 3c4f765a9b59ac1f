using System;

namespace Peldetix.Toolbox.Module.Profile.Common
{
    /// <summary>
    /// Used for an event that happens when the device connection state changes
    /// </summary>
    public class ConnectionStateEventArgs : EventArgs
    {
        /// <summary>
        /// Gets whether the device is now connected or not
        /// </summary>
        /// <param name="isConnected">Whether the device is now connected or not</param>
        public ConnectionStateEventArgs(bool isConnected)
        {
            // The value is fixed at construction; the setter is private.
            IsConnected = isConnected;
        }

        /// <summary>
        /// Gets or sets whether the device is connected or not
        /// </summary>
        public bool IsConnected { get; private set; }
    }
}
