using System;

namespace Peldetix.Library.CE.Controls.ChartControl
{
    /// <summary>
    /// Holds one chart point: the x-axis label with its numeric value, and the y value.
    /// </summary>
    class PointObject
    {
        /// <summary>
        /// x-Axis String
        /// </summary>
        public string label;

        /// <summary>
        /// x-Axis value float
        /// </summary>
        public float labelValue;


        /// <summary>
        /// y-Axis value
        /// </summary>
        public float val;
    }
}
