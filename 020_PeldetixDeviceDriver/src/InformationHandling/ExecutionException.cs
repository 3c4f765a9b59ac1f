using System;

namespace Peldetix.Device.Driver.InformationHandling
{
    /// <summary>
    /// A device refused a command; StatusCode and StatusMessage are its reply.
    /// </summary>
    [Serializable]
    public class ExecutionException : Exception
    {
        public ExecutionException(string message, int statusCode, string statusMessage)
            : base(message + " (" + statusCode + ": " + statusMessage + ")")
        {
            StatusCode = statusCode;
            StatusMessage = statusMessage;
        }

        public int StatusCode { get; private set; }

        public string StatusMessage { get; private set; }
    }
}
