using System;

namespace Peldetix.Device.Driver.Common
{
    /// <summary>
    /// Progress of a firmware update: the device status code and text, and with a transfer the
    /// number of commands (ProgressMax) and the one reached (ProgressCurrent). Both are 0 for plain
    /// status messages.
    /// </summary>
    public class FirmwareUpdateStatusEventArgs : EventArgs
    {
        public FirmwareUpdateStatusEventArgs(int statusCode, string message)
            : this(statusCode, message, 0, 0)
        {
        }

        public FirmwareUpdateStatusEventArgs(int statusCode, string message, int progressMax, int progressCurrent)
        {
            StatusCode = statusCode;
            Message = message;
            ProgressMax = progressMax;
            ProgressCurrent = progressCurrent;
        }

        public int StatusCode { get; private set; }

        public string Message { get; private set; }

        public int ProgressMax { get; private set; }

        public int ProgressCurrent { get; private set; }
    }
}
