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

        /// <summary>
        /// The names the device modules use for the same meanings.
        /// </summary>
        USER_ACTION_REQUIRED = Action,
        Cancel = Action,
        RealError = Error,
        Exception = SyntaxError,
        ActionNotPossible = SyntaxError,
        WARNING_MSG = Warning,
        STATUS_MSG = Status,
        DERIVED_DEVICE_STATUS = Status,
        Ready = Status,
        Success = Status,
        None = Unknown,
        INFORMATION_MSG = Message,
        Information = Message,
        Locked = Message,
        InformationOrOtherMessage = Message,
        OtherErrorOrMessage = Message,

        /// <summary>
        /// Kinds the Toolbox profile module reacts to; no device module reports them.
        /// </summary>
        Store,
        User,
        Statistics,
        Channel,
        InfoSparks,
        Emergency,
        PreTestOff,
        Disconnected,
    }
}
