namespace Peldetix.Toolbox.Module.Atos.Common
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data.Entity;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Interactivity;

    using Database;
    using Database.Entities;
    using GalaSoft.MvvmLight.Command;
    using Library.Common;
    using Library.Device.Atos;
    using Library.Extensions;

    /// <summary>
    /// Helper class
    /// </summary>
    internal static class Helper
    {
        #region Properties

        /// <summary>
        /// Gets the default Temperature sensor configuration property.
        /// </summary>     
        public static Dictionary<string, string> TempSensorConfigurations => new Dictionary<string, string>()
            {
                { "1", "1" },
                { "2", "2" },
                { "3", "3" },
                { "4", "1" },
                { "5", "2" },
                { "6", "3" }
            };

        #endregion

        #region Methods

        /// <summary>
        ///     Validates ATOS WR channel configuration.
        /// </summary>
        /// <param name="atos">ATOS device with channel configuration</param>
        /// <returns>Returns true if channel order is valid</returns>
        public static bool IsChannelConfigurationValid(AtosDevice atos)
        {
            // All three checks must pass; evaluation stops at the first failing check.
            return CheckDeviceAndChannelOrder(atos) && CheckAtosChannelOrder(atos) && CheckAtosChannelClones(atos);
        }

        /// <summary>
        ///     Returns true if at least one WR device is contained in the collection.
        /// </summary>
        /// <param name="devices">the target collection to be evaluated</param>
        /// <returns>Returns true if at least one WR device exists in the collection</returns>
        public static bool CheckDeviceCount(IEnumerable<AtosMember> devices)
        {
            // Only members with a device count, and the type prefix test is case-insensitive
            // through ToUpperInvariant plus ordinal comparison.
            return devices.Count(m => m.Device != null && m.Device.Type.ToUpperInvariant().StartsWith("WR", StringComparison.Ordinal)) > 0;
        }

        /// <summary>
        ///     Returns true if duplicate devices are found in a target IEnumerable collection
        /// </summary>
        /// <param name="devices">the target IEnumerable collection to evaluate</param>
        /// <returns>Returns true if duplicate devices exist in the collection</returns>
        public static bool HasDoubleMembers(IEnumerable<AtosMember> devices)
        {
            var result = false;
            foreach (var member in devices)
            {
                // The collection is rescanned for every member, so the cost is quadratic. Each
                // member has to have a Device, otherwise Serial cannot be read.
                result |= devices.Count(d => d.Device.Serial == member.Device.Serial) > 1;
            }

            return result;
        }

        /// <summary>
        ///     Evaluates if devices and channels contained within a given ATOS device respect naming order
        ///     For instance: Device 1 &lt; Device 2 &lt; Device 3... and CH1 &lt; CH2 &lt; CH3 for each device individually
        /// </summary>
        /// <param name="atos">The target ATOS device to evaluate</param>
        /// <returns>Returns true if channel configuration is valid</returns>
        private static bool CheckDeviceAndChannelOrder(AtosDevice atos)
        {
            var results = new List<Tuple<string, int, int>>();
            var index = 0;
            // Channels are walked in AtosChannel order and each distinct device gets a rank on
            // first sight (1, 2, 3...); a later channel reusing a device inherits that device's
            // rank. Rows without a device are skipped and do not break the sequence.
            atos.AtosChannelConfig.OrderBy(c => c.AtosChannel).Where(c => c.Device != null)
                .Select(c => new { ch = c.AtosChannel, devId = c.Device.Id }).ToList().ForEach(item => 
            {
                var sameDevice = results.FirstOrDefault(d => d.Item2 == item.devId);
                if (sameDevice != null)
                {
                    results.Add(Tuple.Create(item.ch, item.devId, sameDevice.Item3));
                }
                else
                {
                    results.Add(Tuple.Create(item.ch, item.devId, ++index));
                }
            });

            // Ranks must never decrease between neighbouring channels. Example: devices A, A, B, C
            // give ranks 1, 1, 2, 3 and pass; A, B, A give 1, 2, 1 and fail. An empty or
            // single-entry config yields no pairs, so All returns true.
            return results.Zip(results.Skip(1), (a, b) => new { a, b }).All(tuple => tuple.a.Item3 == tuple.b.Item3 || tuple.a.Item3 < tuple.b.Item3);
        }

        /// <summary>
        ///     Evaluates if devices and channels contained within a given ATOS device respect numbering order
        ///     For instance: Device 1 &lt; Device 2 &lt; Device 3... and CH1 &lt; CH2 &lt; CH3 for each device individually
        /// </summary>
        /// <param name="atos">The target ATOS device to evaluate</param>
        /// <returns>Returns true if numbering order is valid</returns>
        private static bool CheckAtosChannelOrder(AtosDevice atos)
        {
            // Grouping uses the Device instance itself, so two distinct Device objects with the
            // same Id land in separate groups.
            var deviceGroup = atos.AtosChannelConfig.Where(c => c.Device != null)
                .Select(d => new { device = d.Device, channel = d.WrChannel }).GroupBy(d => d.device);
            var valid = true;
            foreach (var devConfg in deviceGroup)
            {
                // The channels in their stored order are compared with the same channels sorted;
                // any mismatch means the WR channels of that device are not ascending. Equal
                // channel values compare equal, so repeats are left to CheckAtosChannelClones.
                var preSorted = devConfg.Select(i => i.channel).ToList();
                var sorted = devConfg.OrderBy(p => p.channel).Select(i => i.channel).ToList();
                for (var i = 0; i < preSorted.Count; i++)
                {
                    if (preSorted[i] != sorted[i])
                    {
                        valid = false;
                        break;
                    }
                }
            }

            return valid;
        }

        /// <summary>
        ///     Evaluates if a target atos device contains duplicated devices within its configuration
        ///     That is: A device exists in CH 1 and CH 2 both cannot be active at the same time
        /// </summary>
        /// <param name="atos">The target ATOS device to evaluate</param>
        /// <returns>Returns true if no clones are found</returns>
        private static bool CheckAtosChannelClones(AtosDevice atos)
        {
            var valid = true;
            // This query is lazy and is enumerated again for every item inside Count, so the cost
            // is quadratic in the number of assigned rows.
            var devices = atos.AtosChannelConfig.Where(d => d.Device != null).Select(d => new { Device = d.Device, WrChannel = d.WrChannel });
            foreach (var item in devices)
            {
                // Each item always matches itself, so a count above one means another row uses the
                // same device Id and WR channel.
                if (devices.Count(d => item.Device.Id == d.Device.Id && item.WrChannel == d.WrChannel) <= 1)
                {
                    continue;
                }

                valid = false;
                break;
            }

            return valid;
        }

        /// <summary>
        ///     Evaluates a target ATOS collection and removes any invalid entires, that is any entries without a device
        ///     associated. An ATOS entry can be null if it has been removed.
        /// </summary>
        /// <param name="atos">The target ATOS to be evaluated</param>
        public static void RemoveInvalidDeviceEntries(AtosDevice atos)
        {
            // ToList takes a snapshot first, because removing from AtosMember while enumerating it
            // directly would invalidate the enumerator.
            atos.AtosMember.ToList().ForEach(m =>
            {
                if (m.Device == null)
                {
                    atos.AtosMember.Remove(m);
                }
            });
        }

        /// <summary>
        ///     Converts a given input string to an embedded interface tag in the form of;
        ///     &lt;interface&gt;arg&lt;/interface&gt;
        /// </summary>
        /// <param name="arg">string argument to encode</param>
        /// <returns>Returns a string encoded in the form &lt;interface&gt;arg&lt;/interface&gt;</returns>
        public static string GetDeviceInterfaceTag(string arg)
        {
            // Null or empty input returns null rather than an empty tag. Example: "COM3" becomes
            // "<interface>COM3</interface>".
            return !string.IsNullOrEmpty(arg)
                ? string.Format(CultureInfo.InvariantCulture, "<interface>{0}</interface>", arg)
                : null;
        }

        /// <summary>
        ///     Parses an encoded interface tag
        /// </summary>
        /// <param name="arg">encoded string to be decoded</param>
        /// <returns>Returns  a string containing the embedded interface value</returns>
        public static string ParseInterfaceName(string arg)
        {
            if (string.IsNullOrEmpty(arg))
            {
                // Null and empty are returned unchanged. Otherwise the result is the text between
                // the first tag pair, or an empty string if no tags are found.
                return arg;
            }

            // Lookbehind and lookahead leave the tags out of the match, and the lazy quantifier
            // stops at the first closing tag.
            var reg = new Regex("(?<=<interface>)(.*?)(?=<\\/interface>)");
            return reg.Match(arg).Value;
        }

        /// <summary>
        ///     Returns an InterfaceType object given an encoded string argument.
        /// </summary>
        /// <param name="arg">encoded string containing serial/USB/None value in between interface tag definition</param>
        /// <returns>Returns an InterfaceType object representing a coded string argument</returns>
        public static InterfaceType InterfaceTypeParser(string arg)
        {
            var result = InterfaceType.None;
            if (string.IsNullOrEmpty(arg))
            {
                return result;
            }

            var reg = new Regex("(?<=<interface>)(.*?)(?=<\\/interface>)");
            var inter = reg.Match(arg).Value;

            if (string.IsNullOrEmpty(inter))
            {
                return result;
            }

            inter = inter.ToUpperInvariant();

            // USB is checked first, so a value holding both "USB" and "COM" resolves to USB.
            // Anything else stays None.
            if (inter.ToUpperInvariant().Contains("USB"))
            {
                result = InterfaceType.USB;
            }
            else if (inter.ToUpperInvariant().Contains("COM"))
            {
                result = InterfaceType.Serial;
            }

            return result;
        }

        #endregion
    }

    /// <summary>
    /// Class to represent both standalone and multiplexed input/ouput types as strings.
    /// </summary>
    internal class IOEnumConverter : IValueConverter
    {
        #region Methods

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value has to be an IOType; any other type throws an InvalidCastException.
            return ((IOType)value).ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }

    /// <summary>
    /// Convert a string of ATOS mux configurations to its corresponding string equivalent value
    /// </summary>
    internal class MuxExpressionToChannelConverter : IValueConverter
    {
        #region Methods

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null || parameter == null)
            {
                return "No Mux";
            }

            // Split always returns at least one element, so the length check below never fires for
            // a non-null string.
            var exp = ((string)value).Split(';');
            if (exp.Length <= 0)
            {
                return "No Mux";
            }

            // The first entry ending with the parameter (case-insensitive) is chosen, and its
            // first character is shown as the mux. Example: "AX1;BX2" with parameter "X2" gives
            // "Mux B".
            var str = exp.FirstOrDefault(s => s.EndsWith((string)parameter, StringComparison.OrdinalIgnoreCase));
            return string.IsNullOrEmpty(str) 
                ? "No Mux" : string.Format(CultureInfo.InvariantCulture, "Mux {0}", str[0]);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }

    /// <summary>
    /// Converter class used to display string Mux configurations of WR devices exposed in mux mode
    /// </summary>
    internal class MuxNameConverter : IValueConverter
    {
        #region Methods

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return null;
            }
            var channels = (string)value;
            // An empty string is treated like null so that no bare "Mux:" label is shown.
            if (channels.Length <= 0)
            {
                return null;
            }

            var result = "Mux: ";
            var str = channels.Split(';');
            var sb = new StringBuilder();
            sb.Append(result);
            foreach (var s in str)
            {
                // Entries are joined with spaces and the trailing space is trimmed. Example: "1;2"
                // becomes "Mux: 1 2".
                sb.Append(s + " ");
            }

            result = sb.ToString();

            return result.Trim();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }

    /// <summary>
    /// Behavior class to perform modifications in a Device name
    /// </summary>
    internal class RenameDeviceTextBoxBehavior : Behavior<TextBox>
    {
        private string currentName;

        #region Methods

        /// <summary>
        /// Called when the behavior is attached
        /// </summary>
        protected override void OnAttached()
        {
            base.OnAttached();

            // The Tag has to hold the Device being renamed; it supplies both the starting name and
            // the Id used when saving.
            if (this.AssociatedObject.Tag == null)
            {
                throw new ToolboxException("Tag object is null, behavior cant be activated");
            }

            this.currentName = ((Device)this.AssociatedObject.Tag).Name;
            this.AssociatedObject.LostFocus += this.AssociatedObject_LostFocus;
        }

        /// <summary>
        /// Called when the Behavior is removed
        /// </summary>
        protected override void OnDetaching()
        {
            base.OnDetaching();
            this.AssociatedObject.LostFocus -= this.AssociatedObject_LostFocus;
        }

        /// <summary>
        /// Notifies when the associated object has lost focus
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="e">Event arguments</param>
        private void AssociatedObject_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            // When validation fails, the last saved name is restored rather than persisting
            // invalid text.
            if (Validation.GetHasError(this.AssociatedObject))
            {
                this.AssociatedObject.Text = this.currentName;
                return;
            }

            this.SaveNewValue();
        }

        /// <summary>
        /// Save the new value associated to the TextBox
        /// </summary>
        private async void SaveNewValue()
        {
            var txt = this.AssociatedObject.Text;
            // The comparison is ordinal and case-sensitive, so a change in casing alone is still
            // saved.
            if (txt.Equals(this.currentName))
            {
                return;
            }

            using (var context = new ToolboxDatabaseEntities())
            {
                var id = ((Device)this.AssociatedObject.Tag).Id;
                // The Id is read from the Tag, but the name is written to a freshly loaded entity
                // in a short-lived context.
                var dev = await context.DeviceSet.FindAsync(id);

                if (dev == null)
                {
                    return;
                }

                dev.Name = txt;
                // currentName is updated only after a successful save, so a later validation error
                // reverts to the last persisted name.
                if (await context.SaveChangesAsync() > 0)
                {
                    this.currentName = txt;
                }
            }
        }
        #endregion
    }

    internal static class WrChannelClearBehavior
    {
        #region Constants
        private const string NULL_PARAMETER_MESSAGE = "Input parameter cannot be null";
        #endregion
        
        #region Fields

        public static readonly DependencyProperty ClearRowOnResetProperty =
            DependencyProperty.RegisterAttached("ClearRowOnReset", typeof(bool), typeof(WrChannelClearBehavior), new PropertyMetadata(ClearRowOnResetPropertyChanged));

        private static readonly DependencyProperty ClearRowHandlerProperty =
            DependencyProperty.RegisterAttached("ClearRowHandler", typeof(EventHandler), typeof(WrChannelClearBehavior), new PropertyMetadata(null));
        #endregion
        
        #region Methods

        public static bool GetClearRowOnReset(DependencyObject d)
        {
            return (bool)d.GetValue(ClearRowOnResetProperty);
        }

        public static void SetClearRowOnReset(DependencyObject d, bool value)
        {
            d.SetValue(ClearRowOnResetProperty, value);
        }

        [SuppressMessage("Redundancies in Code", "RECS0164:Explicit delegate creation expression is redundant")]
        private static void ClearRowOnResetPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) 

        {
            var grid = d as DataGrid;
            // A new delegate is created on every property change, so the one that was added is
            // kept on the grid for the -= below.
            HelperDelegate del = (sender, ev) => 
            {
                foreach (var rowView in grid.GetDataGridRows())
                {
                    // Only rows without a device are cleared; their cells in columns 1 to 3 are
                    // blanked. The grid must have at least four columns.
                    if (((AtosChannelConfig)rowView.Item).Device != null)
                    {
                        continue;
                    }

                    DeleteCellContent(grid.Columns[1].GetCellContent(rowView));
                    DeleteCellContent(grid.Columns[2].GetCellContent(rowView));
                    DeleteCellContent(grid.Columns[3].GetCellContent(rowView));
                }
            };

            if ((bool)e.NewValue)
            {
                var handler = new EventHandler(del.Invoke);
                d.SetValue(ClearRowHandlerProperty, handler);
                grid.Items.CurrentChanged += handler;
            }
            else
            {
                grid.Items.CurrentChanged -= (EventHandler)d.GetValue(ClearRowHandlerProperty);
                d.ClearValue(ClearRowHandlerProperty);
            }
        }

        /// <summary>
        /// Dynamic binding requires the cell content to expose a settable Text property, otherwise
        /// a runtime binder exception is thrown.
        /// </summary>
        private static void DeleteCellContent(dynamic cell) => cell.Text = string.Empty;
        #endregion

        #region Delegates
        private delegate void HelperDelegate(object sender, EventArgs e);
        #endregion
    }

    /// <summary>
    /// Temperature sensor configuration multi-value converter
    /// </summary>
    internal class WrTempChannelConfigConverter : IMultiValueConverter
    {
        #region Methods

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Exactly two bound values are expected; any other count shows nothing.
            if (values == null || values.Length != 2)
            {
                return null;
            }

            try
            {
                // Cast throws InvalidCastException for non-string values such as
                // DependencyProperty.UnsetValue, and this is caught below to return null.
                var vals = values.Cast<string>().ToArray();
                // The values are swapped on purpose: the second binding is the sensor number and
                // the first is the bracketed text. Example: ["A", "2"] gives "T2 (A)".
                var val1 = vals[1];
                var val2 = vals[0];

                string result = null;
                if (!string.IsNullOrEmpty(val1) && !string.IsNullOrEmpty(val2))
                {
                    result = string.Format(CultureInfo.InvariantCulture, "T{0} ({1})", val1, val2);
                }

                return result;
            }
            catch (InvalidCastException)
            {
                return null;
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
        #endregion
    }

    internal interface IDeviceItemWrapper
    {
        #region Properties
        AtosMember AssociatedAtosMemberObject { get; set; }
        Device DbDeviceObject { get; }
        string DeviceType { get; }
        RelayCommand EditCommand { get; }
        ICollectionView FirstChannelView { get; }
        InterfaceType Interface { get; }
        bool IsAdvancedEditEnabled { get; set; }
        DeviceItemWrapper.Mode ItemState { get; }
        RelayCommand RemoveCommand { get; }
        ICollectionView SecondChannelView { get; }
        RelayCommand SetInterfaceCommand { get; }
        ICollectionView ThirdChannelView { get; }
        bool NotifyChanges { get; set; }
        #endregion

        #region Events
        event EventHandler Changed;
        event EventHandler Remove;
        #endregion
        
        #region Methods
        void SetInterface(params object[] r);
        void SetAllSelectionsToNeutral();
        void SetMode(DeviceItemWrapper.Mode mode);
        void SetMuxChannelConfiguration();
        #endregion
    }

    /// <summary>
    /// Represent available interfaces enumeration
    /// </summary>
    internal enum InterfaceType
    {
        None,
        All,
        Serial,
        USB
    }
}
