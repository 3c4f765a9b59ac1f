using System;
using System.Globalization;
using System.Windows.Data;
using Peldetix.Device.Driver.CAPO.Format;
using RawProperties = Peldetix.DataAdapter.Mapping.CAPO.RawProperties;

namespace Peldetix.Toolbox.Component.Converter.CAPO
{
    /// <summary>
    /// Converts <see cref="double"/>/<see cref="Unit"/> to correctly formated SI-Domain "0.000 [x]" string
    /// </summary>
    public class MultiConverter : IValueConverter
    {
        /// <summary>
        /// Converts <see cref="value"/> to a string representation.
        /// </summary>
        /// <param name="value">The value that is produced by the binding source. Expecting an instance of <see cref="double"/>/<see cref="float"/>.</param>
        /// <param name="targetType">The type of the binding target property. (unused).</param>
        /// <param name="parameter">The converter parameter to use. Expecting an instance of <see cref="string"/>.</param>
        /// <param name="culture">The culture to use in the converter. (unused).</param>
        /// <returns>A string representation of <see cref="value"/>.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null throws instead of falling back, so a binding must never deliver null here.
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value), "value cannot be null");
            }

            // The parameter chooses the formatter, so it is required as well as the value.
            if (parameter == null)
            {
                throw new ArgumentNullException(nameof(parameter), "parameter cannot be null");
            }

            FormatBase<double> unit = null;
            // A boxed float is widened to a boxed double first, so every cast below to double
            // unboxes without error.
            if (value is float)
                value = (double) (float) value;

            // The parameter must be a boxed RawProperties value; any other type throws
            // InvalidCastException at this cast.
            switch ((RawProperties) parameter)
            {
                case RawProperties.APwr10k: unit = new FormatCapo.APwr_10k<double>(d => d); break;
                case RawProperties.APwr: unit = new FormatCapo.APwr<double>(d => d); break;
                case RawProperties.Cx: unit = new FormatCapo.Cx<double>(d => d); break;
                case RawProperties.Freq: unit = new FormatCapo.Freq<double>(d => d); break;
                case RawProperties.INx: unit = new FormatCapo.I_NX<double>(d => d); break;
                case RawProperties.Lx: unit = new FormatCapo.Lx<double>(d => d); break;
                case RawProperties.Pf: unit = new FormatCapo.PF<double>(d => d); break;
                case RawProperties.Pwr: unit = new FormatCapo.Pwr<double>(d => d); break;
                case RawProperties.QInd: unit = new FormatCapo.Qind<double>(d => d); break;
                case RawProperties.RelTime: unit = new FormatCapo.RelTime<double>(d => d); break;
                case RawProperties.Tand: unit = new FormatCapo.Tand<double>(d => d); break;
                case RawProperties.Temp: unit = new FormatCapo.Temp<double>(d => d); break;
                case RawProperties.Volt: unit = new FormatCapo.Volt<double>(d => d); break;
            }

            // A RawProperties member not listed leaves unit null, and the call below then throws
            // NullReferenceException, which this catch does not handle.
            try
            {
                return $"{unit.Format((double)value)} {unit.Unit((double)value)}";
            }
            catch (FormatException)
            {
                // On a FormatException the widened double is returned, not the original float.
                return value;
            }
        }

        /// <summary>
        /// Converts <see cref="value"/> back.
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
