/*
 * Joins five bound values into one pipe-separated summary line, formatted with the invariant
 * culture so decimals always use a dot.
 */
using System;
using System.Globalization;
using System.Text;
using System.Windows.Data;

namespace Peldetix.Toolbox.Module.Sequence.Design.Misc
{
    public class WrMeasurementSummaryConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var sb = new StringBuilder();
            // Expects at least five values. For example ("HV", 5, null, "", 0.2) gives "HV|5A|Er.
            // 0.2", because null or empty middle values are skipped entirely.
            sb.AppendFormat(CultureInfo.InvariantCulture, "{0}|", values[0]);
            Action<object> appendValue = o =>
            {
                if (o != null && !string.IsNullOrEmpty(o.ToString()))
                {
                    sb.AppendFormat(CultureInfo.InvariantCulture, "{0}A|", o);
                }
            };
            appendValue(values[1]);
            appendValue(values[2]);
            appendValue(values[3]);
            sb.AppendFormat(CultureInfo.InvariantCulture, "Er. {0}", values[4]);
            return sb.ToString();
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
