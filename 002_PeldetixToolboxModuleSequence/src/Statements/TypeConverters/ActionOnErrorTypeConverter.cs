/*
 * Maps the ActionOnError enum to and from its display strings, so a property grid can show the On
 * error setting as a fixed drop-down. The choices come from
 * WorkflowDataService.OnErrorActionCollectionFull. They are built once and shared by every
 * converter instance through a static field. The static StaticConvertFrom and StaticConvertTo
 * helpers let other code use the same mapping without creating a converter.
 */
using Peldetix.Toolbox.Module.Sequence.Common;
using Peldetix.Toolbox.Module.Sequence.Editors;

using System;
using System.ComponentModel;
using System.Linq;

using static Peldetix.Toolbox.Module.Sequence.Resources.StaticUi;

namespace Peldetix.Toolbox.Module.Sequence.Statements.TypeConverters
{
    public class ActionOnErrorTypeConverter : StringConverter
    {
        private static StandardValuesCollection svc;

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        /// <summary>
        /// Exclusive standard values stop the grid from accepting typed text that is not in the
        /// list.
        /// </summary>
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            return StaticConvertFrom(value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            return StaticConvertTo(value);
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            // The list is built on the first request and reused after that. ToArray copies the
            // source, so later changes to the source collection are not shown.
            if(svc == null)
            {
                svc = new StandardValuesCollection(WorkflowDataService.OnErrorActionCollectionFull.ToArray());
            }
            return svc;
        }

        public static object StaticConvertFrom(object value)
        {
            // The value is cast directly, so a non-string input throws InvalidCastException. Text
            // that matches none of the constants falls through to ActionOnError.Default.
            var text = (string)value;
            var data = ActionOnError.Default;
            if (text.Equals(IGNORE, StringComparison.Ordinal))
            {
                data = ActionOnError.Ignore;
            }
            else if (text.Equals(ASK, StringComparison.Ordinal))
            {
                data = ActionOnError.Ask;
            }
            else if (text.Equals(STOP, StringComparison.Ordinal))
            {
                data = ActionOnError.Stop;
            }
            else if (text.Equals(DEFAULT, StringComparison.Ordinal))
            {
                data = ActionOnError.Default;
            }
            return data;
        }

        public static object StaticConvertTo(object value)
        {
            // Strings are returned unchanged. An enum value that no case of the switch matches
            // yields an empty string.
            if (value is string)
            {
                return value;
            }
            else
            {
                var action = (ActionOnError)value;
                var data = string.Empty;
                switch (action)
                {
                    case ActionOnError.Default:
                        data = DEFAULT;
                        break;
                    case ActionOnError.Ask:
                        data = ASK;
                        break;
                    case ActionOnError.Ignore:
                        data = IGNORE;
                        break;
                    case ActionOnError.Stop:
                        data = STOP;
                        break;
                }                 
                return data;
            }
        }     
    }
}
