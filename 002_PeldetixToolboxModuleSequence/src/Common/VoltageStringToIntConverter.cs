using System;
using System.Globalization;
using System.Windows.Data;

namespace Peldetix.Toolbox.Module.Sequence.Common
{
    /// <summary>
    /// Convert 5s to 5000 ms and vice versa.
    /// </summary>
    internal class VoltageStringToIntConverter : IValueConverter
    {
        /// <summary>
        /// Convert the value to string if the value exist
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Both directions share one method. The incoming value's type decides the direction,
            // not which interface method was called.
            return Convert(value, culture);
        }

        /// <summary>
        /// Convert the value to string if the value exist
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Convert(value, culture);
        }

        /// <summary>
        /// Convert value from ms to s
        /// When convert back from UI, one digit will be used.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert(object value, CultureInfo culture)
        {
            // Non-string values are formatted for display, e.g. 5000 becomes "5000 ms". A null
            // value gives " ms".
            if (!(value is string))
            {
                return string.Format("{0} ms", value);
            }

            var strValue = (string)value;
            int intValue;
            // "ms" is checked first because it also ends in "s". For example "250 ms" gives 250.
            // TrimEnd strips any trailing m and s characters.
            if (strValue.Contains("ms"))
            {
                if (int.TryParse(strValue.TrimEnd('m', 's').Trim(), NumberStyles.Integer, culture, out intValue))
                {
                    return intValue;
                }
            }
            else
            {
                // For example "5 s" and "5s" both give 5000. Non-integer text such as "1.5 s", or
                // text without a unit, falls through to null.
                if (strValue.EndsWith("s", StringComparison.Ordinal) &&
                    int.TryParse(strValue.TrimEnd('s').Trim(), NumberStyles.Integer, culture, out intValue))
                {
                    return intValue * 1000;
                }
            }

            return null; // Return null so it won't make the parameter to change
        }
    }
}
