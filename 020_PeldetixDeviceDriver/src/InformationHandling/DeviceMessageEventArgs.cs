using System;

namespace Peldetix.Device.Driver.InformationHandling
{
    /// <summary>
    /// Device message for communication exception.
    /// </summary>
    public class DeviceMessageEventArgs : EventArgs
    {
        /// <summary>
        /// Code is optional and stays null when no device code is known.
        /// </summary>
        public DeviceMessageEventArgs(string message, DeviceMessageType messageType, int? messageCode= null)
        {
            this.Message = message;
            this.MessageType = messageType;
            this.Code = messageCode;
        }

        /// <summary>
        /// Exception message
        /// </summary>
        public string Message { get; private set; }
        /// <summary>
        /// Exception message type.
        /// </summary>
        public DeviceMessageType MessageType { get; private set; }

        public int? Code { get; private set; }
    }
}
