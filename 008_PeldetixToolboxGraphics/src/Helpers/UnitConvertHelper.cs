using System;
using System.Data;
using Peldetix.Device.Driver.CAPO.Format;

namespace Peldetix.Toolbox.Graphics.Helpers
{
    /// <summary>
    /// Measured values given as raw value and decimal exponent, formatted with the CAPO formats.
    /// </summary>
    public static class UnitConvertHelper
    {
        /// <summary>raw * 10^exponent, e.g. (125, -3) gives 0.125.</summary>
        public static double To(double rawValue, int exponent)
        {
            return rawValue * Math.Pow(10, exponent);
        }

        /// <summary>
        /// Writes the value as "number unit" of the format into the row column named after the
        /// format (Lx, PF, Tand, Qind, Pwr, Pwr_10k, I_NX).
        /// </summary>
        public static void GetValue(double rawValue, int exponent, Func<delGetValue<double>, FormatBase<double>> createFormat,
            delGetValue<double> getValue, DataRow row)
        {
            var format = createFormat(getValue);
            var value = getValue(To(rawValue, exponent));
            var column = format.GetType().Name;
            column = column.Substring(0, column.IndexOf('`') < 0 ? column.Length : column.IndexOf('`'));
            row[column] = format.Format(value) + " " + format.Unit(value);
        }
    }
}
