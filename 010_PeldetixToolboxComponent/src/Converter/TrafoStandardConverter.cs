using System;
using System.Globalization;
using System.Windows.Data;

namespace Peldetix.Toolbox.Component.Converter
{
    /// <summary>
    /// Maps a transformer standard index to its display name and a name back to its index, so the
    /// two methods must keep the same three pairs.
    /// </summary>
    public class TrafoStandardConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null value becomes an empty string, which skips the parse and is returned as is.
            var sValue = value == null ? string.Empty : value.ToString();

            if (!string.IsNullOrEmpty(sValue))
            {
                // Parses with the invariant culture so the index reads the same under any UI
                // culture; text that is not an integer throws FormatException here.
                switch (int.Parse(sValue, CultureInfo.InvariantCulture))
                {
                    case 0: sValue = "IEC"; break;
                    case 1: sValue = "ANSI"; break;
                    case 2: sValue = "Australian"; break;
                }
            }

            // An index other than 0, 1 or 2 falls through and comes back as its own digits, e.g. 5
            // gives "5".
            return sValue;
        }

        /// <summary>
        /// Converts an IEC/ANSI/Australian name in <see cref="value"/> back to its index.
        /// </summary>
        /// <param name="value">The value that is produced by the binding target.</param>
        /// <param name="targetType">The target property of source type being converted back to.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>The converted value.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Minus one stays the result for null or for any name that is not one of the three
            // below.
            var retValue = -1;

            if (value != null)
            {
                // Lower-casing makes the match case-insensitive, so "Ansi" and "ANSI" both give 1;
                // a value that is not a string throws InvalidCastException.
                switch (((string) value).ToLower())
                {
                    case "iec": retValue = 0; break;
                    case "ansi": retValue = 1; break;
                    case "australian": retValue = 2; break;
                }
            }


            return retValue;
        }
    }
}
