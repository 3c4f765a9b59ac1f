using System;
using System.Globalization;
using System.Windows.Data;
using Peldetix.Device.Driver.CAPO.Format;

namespace Peldetix.Toolbox.Component.Converter.CAPO
{
    /// <summary>
    /// Converts <see cref="double"/>/<see cref="Unit"/> to correctly formated SI-RelTime "0.000 [%]" string
    /// </summary>
    public class RelTimeConverter : IValueConverter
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
                var unit = new FormatCapo.RelTime<double>(d => d);
                // A boxed float is widened to double; any other value must arrive as a boxed double.
                var number = value is float f ? f : (double) value;
                return $"{unit.Format(number)} {unit.Unit(number)}";
            }
            catch (FormatException)
            {
                // On a FormatException the raw number is shown in place of the text.
                return value;
            }
        }

        /// <summary>
        /// Converts <see cref="value" /> back.
        /// </summary>
        /// <param name="value">The value that is produced by the binding target.</param>
        /// <param name="targetType">The target property of source type being converted back to.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>The unchanged value.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // There is no parsing back; the displayed text is returned to the source untouched.
            return value;
        }
    }
}
