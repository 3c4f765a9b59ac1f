using System;

namespace Peldetix.Toolbox.Library.Driver.DriverEventHandling
{
    /// <summary>
    /// Event data of a driver error: error number (null when the driver has none), message and the
    /// method or stack trace where it occurred.
    /// </summary>
    public class DriverErrorEventArgs : EventArgs
    {
        public DriverErrorEventArgs(int? errorNumber, string message, string source)
        {
            ErrorNumber = errorNumber;
            Message = message;
            Source = source;
        }

        public int? ErrorNumber { get; }

        public string Message { get; }

        public string Source { get; }
    }
}
