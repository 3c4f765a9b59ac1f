using System;
using System.Globalization;
using System.Windows.Data;
using Peldetix.Device.Driver.CAPO.Format;

namespace Peldetix.Toolbox.Component.Converter.CAPO
{
    /// <summary>
    /// Converts <see cref="double"/>/<see cref="Unit"/> to correctly formated SI-Power(10kHz) "0.000 [W]" string
    /// </summary>
    public class Pwr10kConverter : IValueConverter
    {
        /// <summary>
        /// Converts <see cref="value"/> to a string representation.
        /// </summary>
        /// <param name="value">The value that is produced by the binding source.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>A string representation of <see cref="value"/>.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null throws instead of falling back, so a binding must never deliver null here.
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value), "value cannot be null");
            }

            try
            {
                // Uses the 10k power formatter; the identity lambda passes the value on unscaled.
                var unit = new FormatCapo.Pwr_10k<double>(d => d);
                // A boxed float cannot be unboxed as double, so it needs its own branch before the
                // double cast.
                if(value is float)
                    return $"{unit.Format((float) value)} {unit.Unit((float) value)}";

                return $"{unit.Format((double) value)} {unit.Unit((double) value)}";
            }
            catch (FormatException)
            {
                // On a FormatException the raw number is shown in place of the text.
                return value;
            }
        }

        /// <summary>
        /// One-way in practice: the target value is passed back unchanged.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
