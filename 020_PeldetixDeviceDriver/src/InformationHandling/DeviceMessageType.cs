using Peldetix.Device.Driver.Common;
using System;
using System.Dynamic;

namespace Peldetix.Device.Driver.InformationHandling
{
    /// <summary>
    /// Describes the type of message, which was transmitted from the device.
    /// </summary>
    public enum DeviceMessageType
    {
        /// <summary>
        /// These categories classify the text lines that the device sends back.
        /// </summary>
        Action,
        Error,
        SyntaxError,
        Warning,
        Status,
        Unknown,
        NotImportant,
        Message,
    }
}
