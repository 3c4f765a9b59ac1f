/*
 * Attached properties that fill a TabControl's Items from outside. One property copies a plain
 * sequence of tabs once per change. Another mirrors a live ObservableCollection: it adds its
 * current tabs, then forwards Add and Remove notifications to the control. A private attached
 * property stores the subscribed handler so a later change can detach that exact delegate from the
 * old collection. A boolean flag rebuilds the item list sorted by TabIndex, right away if the
 * control is loaded, otherwise when its Loaded event fires.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Peldetix.Toolbox.Component.Behaviors
{

    public static class AdditionalTabsBehavior
    {

        /// <summary>
        /// Each change of this value appends every tab of the new sequence to the control; tabs
        /// added from an earlier value are left in place.
        /// </summary>
        public static readonly DependencyProperty AdditionalTabsProperty = DependencyProperty.RegisterAttached(
            "AdditionalTabCollection", typeof(IEnumerable<TabItem>), typeof(AdditionalTabsBehavior),
            new PropertyMetadata(OnAdditionalTabsPropertyChanged));

        public static IEnumerable<TabItem> GetAdditionalTabCollection(DependencyObject element)
        {
            if (element == null)
                throw new ArgumentNullException("element", "element cannot be null");

            return element.GetValue(AdditionalTabsProperty) as IEnumerable<TabItem>;
        }

        public static void SetAdditionalTabCollection(DependencyObject element, IEnumerable<TabItem> value)
        {
            if (element == null)
                throw new ArgumentNullException("element", "element cannot be null");

            // Null is rejected here, so a value set through this setter always gives the change
            // callback something to enumerate.
            if (value == null)
                throw new ArgumentNullException("value", "value cannot be null");

            element.SetValue(AdditionalTabsProperty, value);
        }

        public static void OnAdditionalTabsPropertyChanged(DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            // The cast requires the property to be attached to a TabControl; on any other element
            // it throws InvalidCastException.
            var tabControl = (TabControl)d;

            var newTabItems = (IEnumerable<TabItem>)tabControl.GetValue(AdditionalTabsProperty);

            // The value read back must be non-null for this loop; the setter guarantees that only
            // for values it sets.
            foreach (var tabItem in newTabItems)
            {
                tabControl.Items.Add(tabItem);
            }
        }

        public static readonly DependencyProperty ObservableTabsCollectionProperty = DependencyProperty.RegisterAttached(
            "ObservableTabsCollection", typeof(ObservableCollection<TabItem>), typeof(AdditionalTabsBehavior),
            new PropertyMetadata(OnObservableTabsPropertyChanged));

        /// <summary>
        /// Holds the NotifyCollectionChangedEventHandler currently subscribed to the control's
        /// observable collection, so the next change of that collection can unsubscribe by
        /// reference.
        /// </summary>
        private static readonly DependencyProperty ObservableTabsHandlerProperty = DependencyProperty.RegisterAttached(
            "ObservableTabsHandler", typeof(System.Collections.Specialized.NotifyCollectionChangedEventHandler), typeof(AdditionalTabsBehavior),
            new PropertyMetadata(null));

        public static ObservableCollection<TabItem> GetObservableTabsCollection(DependencyObject element)
        {
            if (element == null)
                throw new ArgumentNullException("element", "element cannot be null");

            return (ObservableCollection<TabItem>)element.GetValue(ObservableTabsCollectionProperty);
        }

        public static void SetObservableTabsCollection(DependencyObject element, ObservableCollection<TabItem> value)
        {
            if (element == null)
                throw new ArgumentException("cannot be null", "element");

            if (value == null)
                throw new ArgumentException("value cannot be null", "element");


            element.SetValue(ObservableTabsCollectionProperty, value);
        }

        [SuppressMessage("Redundancies in Code", "RECS0164:Explicit delegate creation expression is redundant")]
        public static void OnObservableTabsPropertyChanged(DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            var tabControl = (TabControl)d;
            var observableTabItems =
                (ObservableCollection<TabItem>)tabControl.GetValue(ObservableTabsCollectionProperty);

            // A null collection, as when the property is cleared, adds nothing; only the handler
            // bookkeeping below runs.
            if (observableTabItems != null)
                foreach (var tabItem in observableTabItems)
                {
                    tabControl.Items.Add(tabItem);
                }

            // The closure captures this TabControl. New items are always appended at the end,
            // whatever their index in the source collection.
            Action<object, System.Collections.Specialized.NotifyCollectionChangedEventArgs> handler =
                (sender, p) =>
                {
                    switch (p.Action)
                    {
                        case System.Collections.Specialized.NotifyCollectionChangedAction.Add:
                            foreach (var tabItem in p.NewItems)
                            {
                                tabControl.Items.Add(tabItem);
                            }
                            break;

                        case System.Collections.Specialized.NotifyCollectionChangedAction.Remove:
                            foreach (var tabItem in p.OldItems)
                            {
                                // Only tabs present in the control are removed, so removing a tab
                                // that was never added, or was already removed, has no effect.
                                if (tabControl.Items.Contains(tabItem))
                                {
                                    tabControl.Items.Remove(tabItem);
                                }
                            }
                            break;

                        // Replace, Move and Reset notifications are ignored, so the control is not
                        // updated for them.
                        default:
                            break;
                    }
                };


            // The old handler comes from the attached store, not from the lambda built above,
            // because each call creates a new delegate that would not match the earlier
            // subscription.
            var oldTabItems = e.OldValue as ObservableCollection<TabItem>;
            var oldHandler = tabControl.GetValue(ObservableTabsHandlerProperty) as System.Collections.Specialized.NotifyCollectionChangedEventHandler;
            if (oldTabItems != null && oldHandler != null)
                oldTabItems.CollectionChanged -= oldHandler;

            // With no new collection the stored handler is dropped. Otherwise a new handler is
            // stored and subscribed, and the next change can remove it.
            if (e.NewValue == null)
                tabControl.ClearValue(ObservableTabsHandlerProperty);
            else if (e.NewValue != null)
            {
                // The Action is wrapped in the event's delegate type; the same instance is both
                // stored and subscribed, so -= later finds it.
                var newHandler = new System.Collections.Specialized.NotifyCollectionChangedEventHandler(handler);
                tabControl.SetValue(ObservableTabsHandlerProperty, newHandler);
                observableTabItems.CollectionChanged += newHandler;
            }
        }

        // TabIndex cannot be changed during runtime. WPF Tabcontrol does not understand TabIndex explicitly
        // Working around it by recreating TabControl whenver order is changed
        public static readonly DependencyProperty ReorderTabsProperty = DependencyProperty.RegisterAttached("TabControl",
            typeof(bool),
            typeof(AdditionalTabsBehavior),
            new PropertyMetadata(OnReorderTabPropertyChanged));

        public static bool GetReorderTabs(DependencyObject element)
        {
            if (element == null)
                throw new ArgumentNullException("element", "element cannot be null");

            return (bool)element.GetValue(ReorderTabsProperty);
        }
        public static void SetReorderTabs(DependencyObject element, bool value)
        {
            if (element == null)
                throw new ArgumentNullException("element", "element cannot be null");

            element.SetValue(ReorderTabsProperty, value);
        }

        /// <summary>
        /// If the control is already loaded it is reordered at once, whether the flag became true
        /// or false. Before loading, true subscribes to Loaded and false unsubscribes.
        /// </summary>
        public static void OnReorderTabPropertyChanged(DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            var tabControl = (TabControl)d;
            var value = GetReorderTabs(tabControl);
            // Reorder tabs if TabControl is loaded. Reordering before loaded does not make any sense.
            if (tabControl.IsLoaded)
            {
                ReorderTabs(tabControl);
                return;
            }

            if (value)
            {
                // Register for Loaded event to reorder tabs after TabControl is loaded
                tabControl.Loaded += tabControl_Loaded;
            }
            else
            {
                // Unregister for Loaded event
                tabControl.Loaded -= tabControl_Loaded;
            }
        }

        /// <summary>
        /// Stays subscribed after it runs, so the tabs are re-sorted on every Loaded event the
        /// control raises while the flag holds.
        /// </summary>
        static void tabControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Reorder tabs
            ReorderTabs((TabControl)sender);
        }

        /// <summary>
        /// Rebuilds Items in TabIndex order. For tabs with TabIndex 2, 0 and 1 the result is 0, 1,
        /// 2. OrderBy is stable, so tabs with equal TabIndex keep their existing relative order.
        /// Cast throws if any item is not a TabItem. Items.Clear throws if the control uses
        /// ItemsSource.
        /// </summary>
        private static void ReorderTabs(TabControl tabControl)
        {
            if (tabControl == null)
            {
                throw new ArgumentNullException("tabControl", "tabControl cannot be null");
            }

            // Get all tabitems first. Do not use TabControl.Items property because it is already sorted.
            var items = tabControl.Items.SourceCollection.Cast<TabItem>().ToList();

            // Clear the current items.
            tabControl.Items.Clear();

            // Sort the TabItems according to TabIndex and reload tabitems into TabControl.
            items.OrderBy(t => t.TabIndex).ToList().ForEach(t => tabControl.Items.Add(t));
        }
    }
}
