using System;
using System.Globalization;
using System.Windows.Data;
using Peldetix.Device.Driver.CAPO.Format;

namespace Peldetix.Toolbox.Component.Converter.CAPO
{
    /// <summary>
    /// Converts <see cref="double"/>/<see cref="Unit"/> to correctly formated SI-Temperature "0 [°C]" string
    /// </summary>
    public class TempConverter : IValueConverter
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
                // The formatter is float-typed, so the value must arrive as a boxed float; a boxed
                // double throws InvalidCastException, which the catch does not handle.
                var unit = new FormatCapo.Temp<float>(d => d);
                return $"{unit.Format((float) value)} {unit.Unit((float) value)}";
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
