/*
 * Joins three bound values into a timeout expression "TO.{time}{unit}|Er.{rule}": values[0] must
 * be a boxed int, and only the first character of the unit is used. For example, 30, "sec" and
 * "Stop" give "TO.30s|Er.Stop". Converting back is not supported.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Peldetix.Toolbox.Module.Sequence.Editors.Misc
{
    internal class TimeoutExpressionConverter : IMultiValueConverter
    {
        #region IMultiValueConverter Members

        public Object Convert(Object[] values, Type targetType, Object parameter, CultureInfo culture)
        {
            int observationTime = (int)values[0];
            char unitSelect = values[1].ToString()[0];
            string ruleSelection = values[2].ToString();

            return String.Format(CultureInfo.InvariantCulture, "TO.{0}{1}|Er.{2}", observationTime, unitSelect, ruleSelection);
        }

        public Object[] ConvertBack(Object value, Type[] targetTypes, Object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
