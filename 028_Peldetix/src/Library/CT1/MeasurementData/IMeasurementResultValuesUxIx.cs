using Peldetix.Library.CT1.MeasurementWinding;

namespace Peldetix.Library.CT1.MeasurementData
{
    /// <summary>
    /// Measurement result with measured voltage and current.
    /// </summary>
    public interface IMeasurementResultValuesUxIx
    {
        /// <summary>
        /// Measured current
        /// </summary>
        /// <returns>A Structure of the <see cref="MeasurementValue "/> with all the information of the single event of measurements</returns>
        MeasurementValue MeasurementResultIx { get; }


        /// <summary>
        /// Measured voltages
        /// </summary>
        /// <returns>A Structure of the <see cref="MeasurementValue "/> with all the information of the single event of measurements</returns>
        MeasurementValue MeasurementResultUx { get; }





        /// <summary>
        /// Gets the winding.
        /// </summary>
        /// <value>The winding.</value>
        Winding _Winding { get; }





        /// <summary>
        /// Determines whether the values are NaN.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if the values are NaN; otherwise, <c>false</c>.
        /// </returns>
        bool isNaN();
    }
}
