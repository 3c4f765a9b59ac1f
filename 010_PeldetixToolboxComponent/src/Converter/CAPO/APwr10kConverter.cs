/*
 * Formats a boxed float or double from a WPF binding as a number and unit, using the
 * FormatCapo.APwr_10k formatter, and returns the raw value if formatting throws FormatException;
 * ConvertBack returns its input unchanged.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Peldetix.Device.Driver.CAPO.Format;

namespace Peldetix.Toolbox.Component.Converter.CAPO
{
    /// <summary>
    /// Converts <see cref="double"/>/<see cref="Unit"/> to correctly formated SI-Power "0.000 [W]" string
    /// </summary>
    public class APwr10kConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value), "value cannot be null");
            }

            try
            {
                var unit = new FormatCapo.APwr_10k<double>(d => d);
                // A boxed float cannot be unboxed as double, so it needs its own branch; any other
                // non-double type makes the double cast throw InvalidCastException, which is not
                // caught.
                if (value is float)
                    return $"{unit.Format((float) value)} {unit.Unit((float) value)}";

                return $"{unit.Format((double) value)} {unit.Unit((double) value)}";
            }
            catch (FormatException)
            {
                return value;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
