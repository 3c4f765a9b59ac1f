/*
 * Event payload carrying a single diagnostic text message, fixed once at construction.
 */
using System;

namespace Peldetix.Device.Driver.InformationHandling
{
    public class DiagnosticEventArgs : EventArgs
    {
        public DiagnosticEventArgs(string message)
        {
            Message = message;
        }
        public string Message { get; private set; }
    }
}
