/*
 * Exception for scheduling failures; every constructor demands a message, optionally with a
 * wrapped inner exception.
 */
using System;

namespace Peldetix.Device.Driver.Scheduling
{
    public class TaskerException : Exception
    {
        public TaskerException(string message) : base(message) { }
        public TaskerException(string message, Exception innerException) : base(message, innerException) { }
    }
}
