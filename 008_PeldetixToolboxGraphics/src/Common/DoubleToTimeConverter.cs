using System;
using System.Globalization;
using System.Windows.Data;

namespace Peldetix.Toolbox.Graphics.Common
{
    /// <summary>
    /// A time axis value in seconds as "h:mm:ss" (hours keep counting past a day), e.g. 3725 gives
    /// "1:02:05".
    /// </summary>
    public class DoubleToTimeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var time = TimeSpan.FromSeconds(System.Convert.ToDouble(value, CultureInfo.InvariantCulture));
            return string.Format(CultureInfo.InvariantCulture, "{0}:{1:mm\\:ss}", (int)time.TotalHours, time);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return TimeSpan.Parse((string)value, CultureInfo.InvariantCulture).TotalSeconds;
        }
    }
}
