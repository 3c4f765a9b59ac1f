/*
 * Declares small enums for measurement mode, status and quality values.
 */
namespace Peldetix.Device.Driver.CAPO
{
    public enum CapoMeasurementModeDummyEnum
    {
        none,

        // Names the profile module (041) uses.
        Null = none
    }

    public enum CapoMeasurementStatus
    {
        Off,
        On,
        Error,
        /// <summary>
        /// Value 3 has no name, so casting 3 gives an unnamed status.
        /// </summary>
        None = 4
    }

    public enum CapoMeasurementQuality
    {
        None,
        Poor,
        Fair,
        Good
    }
}
