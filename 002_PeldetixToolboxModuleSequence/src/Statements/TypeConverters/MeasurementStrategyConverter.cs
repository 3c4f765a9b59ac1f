/*
 * Supplies the six measurement-strategy labels in two roles. As a property-grid converter it
 * offers them as an exclusive drop-down. As a WPF value converter it translates between a label
 * and its zero-based position in Values. The order of Values is therefore the index mapping, and
 * reordering it changes which index each label binds to.
 */
using Peldetix.Toolbox.Module.Sequence.Common;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using Binding = System.Windows.Data.Binding;

namespace Peldetix.Toolbox.Module.Sequence.Statements.TypeConverters
{
    public class MeasurementStrategyConverter : StringConverter, System.Windows.Data.IValueConverter
    {
        private static StandardValuesCollection svc;

        public readonly static string STRAT_1 = "Meas. strategy 1";
        public readonly static string STRAT_2 = "Meas. strategy 2";
        public readonly static string STRAT_3 = "Meas. strategy 3";
        public readonly static string STRAT_4 = "Meas. strategy 4";
        public readonly static string STRAT_5 = "Meas. strategy 5";
        public readonly static string STRAT_6 = "Meas. strategy 6";

        /// <summary>
        /// Index 0 is STRAT_1, and the indexes run up to 5 for STRAT_6.
        /// </summary>
        public static IEnumerable<string> Values { get; private set; } = new string[]
        {
            STRAT_1,
            STRAT_2,
            STRAT_3,
            STRAT_4,
            STRAT_5,
            STRAT_6
        };

        public override object CreateInstance(ITypeDescriptorContext context, System.Collections.IDictionary propertyValues)
        {
            return base.CreateInstance(context, propertyValues);
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetCreateInstanceSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            if (svc == null)
            {
                // Values is copied once, on the first request, into a static collection that all
                // instances share.
                svc = new StandardValuesCollection(Values.ToList());
            }
            return svc;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
           // For example, "Meas. strategy 3" becomes 2. A string that is not in the list becomes
           // -1, and a non-string input throws on the cast.
           if (value != null)
            {
                return (Values.ToList()).IndexOf((string)value);
            }
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if(value != null)
            {
                // An int of 4 yields "Meas. strategy 5". An index outside 0 to 5 makes ElementAt
                // throw ArgumentOutOfRangeException.
                return Values.ElementAt((int)value);
            }
            return value;
        }
    }
}
