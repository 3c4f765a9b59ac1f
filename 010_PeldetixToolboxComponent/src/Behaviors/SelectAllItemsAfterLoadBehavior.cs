/*
 * Makes a DataGrid pick its selection automatically each time its items change, according to the
 * attached SelectionOnLoad value. On every change of that value, the handler from the previous
 * setting, kept in the grid's Tag, is detached and a new one for the chosen mode is attached to
 * the CollectionChanged event of the view over grid.Items. The handlers run on every add, remove
 * or reset, not only on the first load. Using Tag for this overwrites anything else stored there.
 */
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

using System;

namespace Peldetix.Toolbox.Component.Behaviors
{
    /// <summary>
    /// Selection modes for SelectAllItemsAfterLoadBehavior.
    /// </summary>
    public enum AutoSelectionType
    {
        /// <summary>
        /// Attaches no handler; switching to None only removes the earlier one.
        /// </summary>
        None,
        AllItems,
        First,
        Last,
        /// <summary>
        /// Adds the last item to the existing selection instead of replacing it, then scrolls to
        /// it.
        /// </summary>
        SelectedAndLast
    }

    public static class SelectAllItemsAfterLoadBehavior
    {
        public static readonly DependencyProperty
            SelectAllProperty =
            DependencyProperty.RegisterAttached(
                "SelectionOnLoad",
                typeof(AutoSelectionType),
                typeof(SelectAllItemsAfterLoadBehavior),
                new FrameworkPropertyMetadata(OnPropertyChanged)
            );

        public static AutoSelectionType GetSelectionOnLoad(DependencyObject element)
        {
            if (element == null)
            {
                throw new ArgumentException("element");
            }

            return (AutoSelectionType)element.GetValue(SelectAllProperty);
        }

        public static void SetSelectionOnLoad(DependencyObject element, AutoSelectionType value)
        {
            if (element == null)
            {
                throw new ArgumentException("element");
            }

            element.SetValue(SelectAllProperty, value);
        }

        public static void OnPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var grid = d as DataGrid;
            // Other element types keep the value but get no handler.
            if (grid == null)
            {
                return;
            }

            var selectionMode = GetSelectionOnLoad(grid);
            var itemsSourceView = CollectionViewSource.GetDefaultView(grid.Items);
            // Tag holds the handler stored by the previous setting; a Tag of any other type gives
            // null here, so nothing is detached.
            var eventHandler = grid.Tag as NotifyCollectionChangedEventHandler;

            if (eventHandler != null)
            {
                // Detaching first makes a mode change replace the handler rather than stack a
                // second one.
                itemsSourceView.CollectionChanged -= eventHandler;
                grid.Tag = null;
            }

            switch (selectionMode)
            {
                case AutoSelectionType.AllItems:

                    // The lambda is wrapped in a NotifyCollectionChangedEventHandler twice, once
                    // to subscribe and once for Tag; both wrap the same delegate instance, so they
                    // compare equal and the later -= removes the subscribed one.
                    EventHandler<NotifyCollectionChangedEventArgs> handler = (sender, args) =>
                    {
                        // A change that leaves the grid empty, such as a reset that clears it,
                        // selects nothing.
                        if (grid.Items.Count > 0)
                        {
                            grid.SelectAll();
                        }
                    };
                    itemsSourceView.CollectionChanged += new NotifyCollectionChangedEventHandler(handler);
                    grid.Tag = new NotifyCollectionChangedEventHandler(handler);
                    break;

                case AutoSelectionType.First:

                    EventHandler<NotifyCollectionChangedEventArgs> firstHandler = (sender, args) =>
                    {
                        if (grid.Items.Count > 0)
                        {
                            grid.SelectedItem = grid.Items[0];
                        }
                    };
                    itemsSourceView.CollectionChanged += new NotifyCollectionChangedEventHandler(firstHandler);
                    grid.Tag = new NotifyCollectionChangedEventHandler(firstHandler);
                    break;

                case AutoSelectionType.Last:

                    EventHandler<NotifyCollectionChangedEventArgs> lastHandler = (sender, args) =>
                    {
                        if (grid.Items.Count > 0)
                        {
                            // With 5 items this takes index 4; assigning SelectedItem replaces any
                            // earlier selection.
                            var item = grid.Items[grid.Items.Count - 1];
                            grid.SelectedItem = item;
                            grid.ScrollIntoView(grid.SelectedItem);
                        }
                    };
                    itemsSourceView.CollectionChanged += new NotifyCollectionChangedEventHandler(lastHandler);
                    grid.Tag = new NotifyCollectionChangedEventHandler(lastHandler);
                    break;

                case AutoSelectionType.SelectedAndLast:

                    EventHandler<NotifyCollectionChangedEventArgs> selectedAndLastHandler = (sender, args) =>
                     {
                         if (grid.Items.Count > 0)
                         {
                             var item = grid.Items[grid.Items.Count - 1];
                             // SelectedItems.Add keeps earlier selections, so rows appended one
                             // change at a time each end up selected.
                             grid.SelectedItems.Add(item);
                             grid.ScrollIntoView(item);
                         }
                     };
                    itemsSourceView.CollectionChanged += new NotifyCollectionChangedEventHandler(selectedAndLastHandler);
                    grid.Tag = new NotifyCollectionChangedEventHandler(selectedAndLastHandler);

                    break;
            }
        }
    }
}
