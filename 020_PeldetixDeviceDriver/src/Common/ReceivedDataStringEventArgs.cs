using System;

namespace Peldetix.Device.Driver.Common
{
    /// <summary>
    /// One raw line received from the device.
    /// </summary>
    public class ReceivedDataStringEventArgs : EventArgs
    {
        public ReceivedDataStringEventArgs(string data)
        {
            Data = data;
        }

        public string Data { get; private set; }
    }
}
