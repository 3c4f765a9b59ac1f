using System;
using System.Globalization;
using System.Windows.Data;
using Peldetix.Device.Driver.CTxx.Format;
using Formatting = Peldetix.Device.Driver.CTxx.Format.FormatCT;

namespace Peldetix.Toolbox.Component.Converter.CTxx
{
    /// <summary>
    /// Converts <see cref="double" />/<see cref="Unit"/> to correctly formated percent "0.000 [%]" string
    /// </summary>
    public class ProcConverter : IValueConverter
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
                // The identity lambda passes the value on unscaled, so the formatter alone picks
                // digits and unit.
                var unit = new Formatting.Proz<double>(d => d);
                // A boxed float cannot be unboxed as double, so it needs its own branch before the
                // double cast.
                if (value is float)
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
        /// Returns <see cref="value"/> unchanged.
        /// </summary>
        /// <param name="value">The value that is produced by the binding target.</param>
        /// <param name="targetType">The type of the binding target property (unused).</param>
        /// <param name="parameter">The converter parameter to use (unused).</param>
        /// <param name="culture">The culture to use in the converter (unused).</param>
        /// <returns>The unchanged <see cref="value"/>.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // There is no parsing back; the displayed text is returned to the source untouched.
            return value;
        }
    }
}
