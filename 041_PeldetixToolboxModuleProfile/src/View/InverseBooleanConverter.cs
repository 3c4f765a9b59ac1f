/*
 * Negates bool values for WPF bindings, in both directions.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Peldetix.Toolbox.Module.Profile.View
{
    /// <summary>
    /// Negates a bool for bindings (read-only flags shown as IsEnabled).
    /// </summary>
    public sealed class InverseBooleanConverter : IValueConverter
    {
        public static readonly InverseBooleanConverter Instance = new InverseBooleanConverter();

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null or any non-bool value counts as false, so it converts to true.
            return !(value is bool b && b);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The same negation on the way back, so a two-way binding writes the inverse of what
            // it shows.
            return !(value is bool b && b);
        }
    }
}
