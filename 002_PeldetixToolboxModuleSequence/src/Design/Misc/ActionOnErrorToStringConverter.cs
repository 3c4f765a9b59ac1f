/*
 * Binding converter that hands both directions to the static methods of
 * ActionOnErrorTypeConverter, so bindings and the type converter share one mapping; target type,
 * parameter and culture are ignored.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Peldetix.Toolbox.Module.Sequence.Statements.TypeConverters;

namespace Peldetix.Toolbox.Module.Sequence.Design.Misc
{
    public class ActionOnErrorToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ActionOnErrorTypeConverter.StaticConvertTo(value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ActionOnErrorTypeConverter.StaticConvertFrom(value);
        }
    }
}
