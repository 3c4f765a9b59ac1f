/*
 * Turns a bound collection of AtosMember objects into the sequence of their devices for WPF
 * bindings, in both directions. It drops members without a device and devices whose name begins
 * with "tr" in any letter case.
 */
using Peldetix.Toolbox.Database.Entities;
using System.Linq;

#region Using Directives

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows.Data;

#endregion

namespace Peldetix.Toolbox.Module.Atos.Common
{
    using Device = Peldetix.Toolbox.Database.Entities.Device;

    internal class AtosMemberDeviceExtractConverter : IValueConverter
    {
        #region Public Methods and Operators

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ConvertValue(value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ConvertValue(value);
        }

        #endregion

        #region Methods

        /// <summary>
        /// An iterator, so the filter runs only when the binding enumerates the result, and it sees
        /// the collection as it is at that moment.
        /// </summary>
        private static IEnumerable<Device> ConvertValue(object value)
        {
            var atosMembers = value as ObservableCollection<AtosMember>;
            if (atosMembers != null)
            {
                // Devices named "TR-5" and "Router" give only the Router device, because the
                // prefix test ignores case.
                var c = atosMembers.Where(d => d.Device != null).Where(d => !d.Device.Name.StartsWith("tr", StringComparison.OrdinalIgnoreCase)).Select(d => d.Device);

                foreach (var device in c)
                {
                    yield return device;
                }
            }
            else
            {
                // Any other input, null included, gives a one-element sequence holding null, not
                // an empty one.
                yield return null;
            }
        }

        #endregion
    }
}
