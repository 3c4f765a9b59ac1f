/*
 * Passes values to the view unchanged. On the way back, a ComboBoxItem becomes the text of the
 * TextBox it hosts, or null if its content is not a TextBox; any other value goes back as is.
 */
using System;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Data;

namespace Peldetix.Toolbox.Module.Sequence.Editors.Misc
{
    class WrRangeConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if(value is ComboBoxItem cbi)
            {
                return (cbi.Content as TextBox)?.Text;
            }

            return value;
        }

        #endregion
    }
}
