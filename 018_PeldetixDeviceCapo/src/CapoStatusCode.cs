/*
 * Names the Capo device's numeric status codes; values are set explicitly with gaps, so a cast raw
 * number may match no member.
 */
namespace Peldetix.Device.Capo
{
    public enum CapoStatusCode
    {
        /// <summary>
        /// Zero, so a default-initialised value reads as Ok.
        /// </summary>
        Ok = 0,
        Unknown = 1,
        SyntaxError = 2,
        Emergency = 3,
        Range = 4,
        MissingParameter = 5,
        InternalError = 7,
        StatusUpdate = 90,
        InvalidLicense = 99,
        ASyncException = 10,
        ASyncError = 11,
        ASyncWarning = 12,
        ASyncMessage = 13,
        ASyncNewSettings = 15,
        ASyncDeviceLocal = 19,
        ASyncMeasureStart = 20,
        ASyncMeasureEnd = 21,
        ASyncSafety = 30,
        ASyncHVGnd = 31,
        FirmwareUpdateStatus = 80
    }
}
