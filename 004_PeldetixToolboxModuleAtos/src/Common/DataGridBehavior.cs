/*
 * Declares an attached boolean property, CheckMultipleDevices, that XAML can set on any dependency
 * object through the static getter and setter, with a change callback registered in its metadata.
 * Also holds a helper that subscribes to collection changes of a DataGrid's default items view.
 */
using System.Windows.Controls;

#region Using Directives

using System.Windows;
using System.Windows.Data;

#endregion

namespace Peldetix.Toolbox.Module.Atos.Common
{
    using System.Collections.Specialized;

    internal static class DataGridBehavior
    {
        #region Static Fields

        /// <summary>
        /// No default value is given, so the property starts as false, which keeps the cast in the
        /// getter valid.
        /// </summary>
        public static readonly DependencyProperty CheckMultipleDevicesProperty = DependencyProperty.RegisterAttached(
            "CheckMultipleDevices",
            typeof(bool),
            typeof(DataGridBehavior),
            new PropertyMetadata(CheckMultipleDevicesPropertyChanged));

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// The Get/Set pair named after the property is what lets XAML read and write the attached
        /// property.
        /// </summary>
        public static bool GetCheckMultipleDevices(DependencyObject d)
        {
            return (bool)d.GetValue(CheckMultipleDevicesProperty);
        }

        public static void SetCheckMultipleDevices(DependencyObject d, bool value)
        {
            d.SetValue(CheckMultipleDevicesProperty, value);
        }

        #endregion

        #region Methods

        public static void CheckMultipleDevicesPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        private static void HandleRemove(DataGrid dataGrid)
        {
            var view = CollectionViewSource.GetDefaultView(dataGrid.Items);
            // Each call adds another subscription, so two calls for one grid run the handler twice
            // per change.
            view.CollectionChanged += view_CollectionChanged;
        }

        private static void view_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
        }

        #endregion
    }
}
