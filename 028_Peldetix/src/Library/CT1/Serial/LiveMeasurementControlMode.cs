/// <summary>
/// Module "Peldetix.Library.CT1.Serial.LiveMeasurement"
/// </summary>
namespace Peldetix.Library.CT1.Serial
{
    /// <summary>
    /// A public enumeration for describing whether the setup of live measurements
    /// is either done automatically by constant factors (<b>Auto</b>), or by
    /// time-consuming calibration (<b>Manual</b>) or with saved calibration factors (<b>Saved</b>).
    /// </summary>
    public enum LiveMeasurementControlMode
    {
        /// <summary>
        /// The setup of the controller is done by predefined constant factors.
        /// </summary>
        Auto,
        /// <summary>
        /// The setup of the controller is done by time-consuming calibration.
        /// </summary>
        Manual,
        /// <summary>
        /// The setup of the controller is done by stored calibration factors.
        /// </summary>
        Saved,
        /// <summary>
        /// Results are only shown (measurement started and read by the host or loaded from the archive).
        /// </summary>
        Remote,
        /// <summary>
        /// Long-term test started from the service menu, set up like Auto.
        /// </summary>
        InteractiveSync,
        /// <summary>
        /// The name the firmware uses for Auto.
        /// </summary>
        Instrument = Auto
    

    }
}
