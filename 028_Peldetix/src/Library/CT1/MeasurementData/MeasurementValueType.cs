/// <summary>
/// Sub Namespace "MeasurementData"
/// </summary>
namespace Peldetix.Library.CT1.MeasurementData
{
    /// <summary>
    /// <summary><b>MeasurementValueType</b> specifies the value.</summary>
    /// <p>
    /// Is the value a current, voltage or some else
    /// </p>
    /// </summary>
    public enum MeasurementValueType
    {
        /// <summary>
        /// Value kinds; TR is the turns ratio and na is used for values of no particular kind.
        /// </summary>
        Ux,
        Ix,
        Uh,
        na,
        Rx,
        Angle,
        CosB,

        TR
    }




}
