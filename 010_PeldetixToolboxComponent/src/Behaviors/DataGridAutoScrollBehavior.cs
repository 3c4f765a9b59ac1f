using System.Collections.Specialized;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Peldetix.Toolbox.Component.Behaviors
{
    /// <summary>
    /// Scrolls a DataGrid to its last row whenever items are added to its default view.
    /// </summary>
    public static class DataGridAutoScrollBehavior
    {
        [SuppressMessage("Microsoft.Naming", "CA1711:IdentifiersShouldNotHaveIncorrectSuffix"), /*Attached Property Definition*/]
        public static readonly DependencyProperty AutoScrollToEndProperty = DependencyProperty.RegisterAttached("AutoScrollToEnd", typeof(bool), typeof(DataGridAutoScrollBehavior), new PropertyMetadata(AutoScrollPropertyChanged));

        private static readonly DependencyProperty AutoScrollHandlerProperty = DependencyProperty.RegisterAttached("AutoScrollHandler", typeof(NotifyCollectionChangedEventHandler), typeof(DataGridAutoScrollBehavior), new PropertyMetadata(null));

        /// <summary>
        /// Getter for auto scroll to end behaviour, 
        /// should never be used in xaml, because then AutoScrollProperty must be static.
        /// In XAML use syntax:
        /// ItemGlobalEvent_utilsh:DataGridAutoScrollBehavior.AutoScrollToEnd="True"
        /// </summary>
        /// <param name="d">underlying control</param>
        /// <returns>auto scroll property value</returns>
        public static bool GetAutoScrollToEnd(DependencyObject d)
        {
            if (d == null)
                throw new System.ArgumentNullException("d", "d cannot be null");

            return (bool)d.GetValue(AutoScrollToEndProperty);
        }

        /// <summary>
        /// Setter for auto scroll to end behaviour, 
        /// should never be used in xaml, because then AutoScrollProperty must be static.
        /// In XAML use syntax:
        /// ItemGlobalEvent_utilsh:DataGridAutoScrollBehavior.AutoScrollToEnd="True"
        /// </summary>
        /// <param name="d">underlying control</param>
        /// <param name="value">property value</param>
        public static void SetAutoScrollToEnd(DependencyObject d, bool value)
        {
            if (d == null)
                throw new System.ArgumentNullException("d", "d cannot be null");

            d.SetValue(AutoScrollToEndProperty, value);
        }

        /// <summary>
        /// Callback of auto scroll property change. Adds or removes auto scroll behavior.
        /// </summary>
        /// <param name="d">underlying control</param>
        /// <param name="e">event data to determine new value</param>
        [SuppressMessage("Redundancies in Code", "RECS0164:Explicit delegate creation expression is redundant")]
        private static void AutoScrollPropertyChanged(DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            if (d == null)
                throw new System.ArgumentNullException("d", "d cannot be null");

            // The target must be a DataGrid; the cast throws otherwise.
            var dataGrid = (DataGrid)d;
            var b = (bool)e.NewValue;
            // Listening on the default view of Items means adds are seen whether rows come from
            // ItemsSource or were added to Items directly.
            var viewSource = CollectionViewSource.GetDefaultView(dataGrid.Items);
            NotifyCollectionChangedEventHandler handler =
                delegate (object sender, NotifyCollectionChangedEventArgs arg)
                {
                    // Only Add triggers scrolling, and it always goes to the last row, even when
                    // the new item was inserted elsewhere or the view is sorted.
                    if (arg.Action == NotifyCollectionChangedAction.Add)
                    {
                        if (dataGrid.Items.Count > 0)
                        {
                            dataGrid.ScrollIntoView(dataGrid.Items[dataGrid.Items.Count - 1]);
                        }
                    }
                };

            if (viewSource != null && b)
            {
                viewSource.CollectionChanged += handler;
                d.SetValue(AutoScrollHandlerProperty, handler);
            }
            else if (viewSource != null)
            {
                var stored = d.GetValue(AutoScrollHandlerProperty) as NotifyCollectionChangedEventHandler;
                if (stored != null)
                    viewSource.CollectionChanged -= stored;
                d.ClearValue(AutoScrollHandlerProperty);
            }
        }
    }
}
