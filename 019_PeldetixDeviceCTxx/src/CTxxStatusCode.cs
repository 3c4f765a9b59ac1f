namespace Peldetix.Device.CTxx
{
    /// <summary>
    ///     A set of status codes associate Peldetix CTxx devices
    /// </summary>
    /// <remarks>
    ///     undocumented are based on attempt to reflect obvious logic
    /// </remarks>
    public enum CTxxStatusCode
    {
        Ok = 0,
        Unknown = 1,
        SyntaxError = 2,
        Emergency = 3,
        Range = 4,
        MissingParameter = 5,
        InternalError = 7,
        /// <summary>
        /// Raised locally by GetStatus, not read from an answer.
        /// </summary>
        StatusUpdate = 90, // undocumented
        InvalidLicense = 99, // undocumented
        ASyncException = 10, // undocumented
        ASyncError = 11, // undocumented
        ASyncWarning = 12, // undocumented
        ASyncMessage = 13, // undocumented
        ASyncNewSettings = 15, // undocumented
        ASyncDeviceLocal = 19, // undocumented
        ASyncMeasureStart = 20, // undocumented
        ASyncMeasureEnd = 21, // undocumented
        FirmwareUpdateStatus = 80 // undocumented
    }
}
