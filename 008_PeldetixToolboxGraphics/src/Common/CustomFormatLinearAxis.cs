/*
 * OxyPlot linear axis whose tick labels show the value multiplied by Faktor, followed by the
 * UnitFormat text. The number of decimals depends on the scaled major step, and the invariant
 * culture is always used.
 */
using OxyPlot.Axes;
using System.Globalization;

namespace Peldetix.Toolbox.Graphics.Common
{
    internal class CustomFormatLinearAxis : LinearAxis
    {
        public CustomFormatLinearAxis(AxisPosition pos)
        {
            Position = pos;
            UnitFormat = "";
            Faktor = 1f;
        }

        public string UnitFormat { get; set; }
        public double Faktor { get; set; }

        // Lookup: Stepsize und Ausgabeformat
        protected override string FormatValueOverride(double x)
        {
            // Example: a major step of 0.005 with Faktor 1 falls below 0.0099, so the value 0.0123
            // is shown as 0.012 plus the unit.
            var acs = ActualMajorStep * Faktor;

            if (acs < 0.00099) return string.Format(CultureInfo.InvariantCulture, "{0:F4}{1}", x * Faktor, UnitFormat);
            if (acs < 0.0099)  return string.Format(CultureInfo.InvariantCulture, "{0:F3}{1}", x * Faktor, UnitFormat);
            if (acs < 0.099)   return string.Format(CultureInfo.InvariantCulture, "{0:F2}{1}", x * Faktor, UnitFormat);

            // Scaled steps of 0.099 and above use one decimal.
            return string.Format(CultureInfo.InvariantCulture, "{0:F1}{1}", x * Faktor, UnitFormat);
        }
    }
}
