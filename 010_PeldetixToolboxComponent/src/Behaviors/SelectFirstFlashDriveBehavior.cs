/*
 * When the attached SelectFirstIfOnly flag is set on an Xceed CheckListBox, watches its items and,
 * whenever a change leaves exactly one item, marks that item selected and executes the list box's
 * Command. The subscribed handler is kept in the private AttachedHandler attached property, so
 * clearing the flag can unsubscribe that same delegate.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Xceed.Wpf.Toolkit;

namespace Peldetix.Toolbox.Component.Behaviors
{
    public static class SelectFirstFlashDriveBehavior
    {
        /// <summary>
        /// Registered as "SelectFirstIfOnly", which is the name XAML and the accessors use, not the
        /// field name.
        /// </summary>
        public static readonly DependencyProperty AutoSelectFirstItemProperty = DependencyProperty.RegisterAttached("SelectFirstIfOnly",
                                                           typeof(bool),
                                                           typeof(SelectFirstFlashDriveBehavior),
                                                           new PropertyMetadata(AutoSelectFirstPropertyChanged));

        private static readonly DependencyProperty AttachedHandlerProperty = DependencyProperty.RegisterAttached("AttachedHandler", typeof(NotifyCollectionChangedEventHandler), typeof(SelectFirstFlashDriveBehavior), new PropertyMetadata(null));

        public static bool GetSelectFirstIfOnly(DependencyObject d)
        {
            return (bool)d.GetValue(AutoSelectFirstItemProperty);
        }

        public static void SetSelectFirstIfOnly(DependencyObject d, bool value)
        {
            d.SetValue(AutoSelectFirstItemProperty, value);
        }

        [SuppressMessage("Style", "CC0001:You should use 'var' whenever possible.")]
        [SuppressMessage("Redundancies in Code", "RECS0164:Explicit delegate creation expression is redundant")]
        private static void AutoSelectFirstPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var listBox = d as CheckListBox;
            if (listBox == null)
            {
                // Setting the flag on any other element throws.
                throw new System.ArgumentException("DependencyObject is not CheckListBox", "d");
            }
            var itemsSourceView = CollectionViewSource.GetDefaultView(listBox.Items);
            // A new delegate is built on every change of the flag; only the one stored in
            // AttachedHandler while enabling is later removed.
            EventHandler<NotifyCollectionChangedEventArgs> eventHandler = new EventHandler<NotifyCollectionChangedEventArgs>((object sender, NotifyCollectionChangedEventArgs arg) =>
            {
                // The handler expects the sender to be an ItemCollection; the cast throws
                // otherwise.
                var collection = (ItemCollection)sender;
                if (collection.Count == 1)
                {
                    // dynamic defers the IsSelected lookup to run time, so the item's type must
                    // expose a settable IsSelected property or the binder throws.
                    dynamic item = collection[0];
                    item.IsSelected = true;
                    listBox.SelectedItems.Add(item);
                    listBox.SelectedItem = item;
                    // Requires Command to be set on the list box; it is executed with a null
                    // parameter.
                    listBox.Command.Execute(null);
                }
            });

            // The new value is read back from d; false detaches only if a handler was stored
            // earlier.
            if (GetSelectFirstIfOnly(d))
            {
                NotifyCollectionChangedEventHandler handler = new NotifyCollectionChangedEventHandler(eventHandler);
                d.SetValue(AttachedHandlerProperty, handler);
                itemsSourceView.CollectionChanged += handler;
            }
            else
            {
                NotifyCollectionChangedEventHandler handler = (NotifyCollectionChangedEventHandler)d.GetValue(AttachedHandlerProperty);
                if (handler != null)
                {
                    itemsSourceView.CollectionChanged -= handler;
                    d.ClearValue(AttachedHandlerProperty);
                }
            }
        }
    }
}
