using System;
using System.Globalization;
using System.Windows.Data;

namespace Peldetix.Toolbox.DataExport.Helpers
{
    /// <summary>
    /// The relative measuring time of the device ("hh:mm:ss.fff") as "h:mm:ss" for the report;
    /// text that is no time stays as it is.
    /// </summary>
    public class MeasurementTimeSpanFormatConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var text = value as string;
            TimeSpan time;
            if (text != null && TimeSpan.TryParse(text.Trim(), CultureInfo.InvariantCulture, out time))
            {
                return string.Format(CultureInfo.InvariantCulture, "{0}:{1:mm\\:ss}", (int)time.TotalHours, time);
            }

            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
