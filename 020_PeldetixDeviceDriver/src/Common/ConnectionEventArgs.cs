/*
 * Carries one connection state for an event: true when connected, false when not.
 */
using System;

namespace Peldetix.Device.Driver.Common
{
    public class ConnectionEventArgs : EventArgs
    {
        public ConnectionEventArgs(bool isConnected)
        {
            IsConnected = isConnected;
        }

        public bool IsConnected { get; private set; }
    }
}
