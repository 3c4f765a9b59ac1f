/*
 * One-way WPF binding converter that cuts a string at its first dot and trims spaces, e.g. "
 * 12:30:45.123" becomes "12:30:45".
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Data;

namespace Peldetix.Toolbox.DataExport.Helpers
{
    class TimeStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string rawdata = (string)value;
            // From the first dot the match runs to the line's end, as .* does not cross newlines.
            Regex scrambler = new Regex(@"[.].*", RegexOptions.Compiled | RegexOptions.CultureInvariant);
            return scrambler.Replace(rawdata, "").Trim();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
