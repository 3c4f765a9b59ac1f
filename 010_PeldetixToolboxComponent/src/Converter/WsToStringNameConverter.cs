/*
 * Shows an int or short id as the short name from DataAdapter.GetWSShortName when it is 3 or less,
 * otherwise as the number plus "th" (5 becomes "5th"); null stays null.
 */
using System;
using System.Windows.Data;
using Peldetix.DataAdapter;

namespace Peldetix.Toolbox.Component.Converter
{
    public class WsToStringNameConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
                return null;

            // Any boxed type other than int is unboxed as short, so a byte or long throws
            // InvalidCastException.
            var wsId = value.GetType() == typeof(int) ? (int) value : (short) value;
            return wsId <= 3 ? DataAdapter.DataAdapter.GetWSShortName((DataAdapter.DataAdapter.WS) wsId) : $"{wsId}th";
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
