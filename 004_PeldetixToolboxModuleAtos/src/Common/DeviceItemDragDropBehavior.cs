/*
 * Lets a user control act as both drag source and drop target for device item wrappers. Moving the
 * mouse with the left button held over a Border whose data context is a wrapper starts a drag with
 * that wrapper as data. While dragging, the cursor reflects the allowed effect. Dropping on the
 * control adds the wrapper to the collection behind its child items control named deviceItems,
 * unless the wrapper is already there. Handlers are hooked in OnAttached and removed in
 * OnDetaching.
 */
using System.Collections.ObjectModel;
using Peldetix.Toolbox.Library.Helpers;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Interactivity;

#region Using Directives

using System;
using System.Windows;
using System.Windows.Input;

#endregion

namespace Peldetix.Toolbox.Module.Atos.Common
{
    internal class DeviceItemDragDropBehavior : Behavior<UserControl>
    {
        #region Methods

        protected override void OnAttached()
        {
            base.OnAttached();

            AssociatedObject.MouseMove += AssociatedObject_MouseMove;
            AssociatedObject.GiveFeedback += AssociatedObject_GiveFeedback;
            AssociatedObject.Drop += AssociatedObject_Drop;
            AssociatedObject.DragOver += AssociatedObject_DragOver;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            AssociatedObject.MouseMove -= AssociatedObject_MouseMove;
            AssociatedObject.GiveFeedback -= AssociatedObject_GiveFeedback;
            AssociatedObject.Drop -= AssociatedObject_Drop;
            AssociatedObject.DragOver -= AssociatedObject_DragOver;
        }

        private static void AssociatedObject_DragOver(object sender, DragEventArgs e)
        {
            // The format check uses the concrete DeviceItemWrapper type, so dragged data of any
            // other IDeviceItemWrapper class is refused with no effect.
            if (e.Data.GetDataPresent(typeof(DeviceItemWrapper)))
            {
                e.Effects = DragDropEffects.Move;
            }
            else
            {
                e.Effects = DragDropEffects.None;
                e.Handled = true;
            }
        }

        private static void AssociatedObject_GiveFeedback(object sender, GiveFeedbackEventArgs e)
        {
            // Copy is checked before Move, so a combined effect shows the up arrow.
            if (e.Effects.HasFlag(DragDropEffects.Copy))
            {
                Mouse.SetCursor(Cursors.UpArrow);
            }
            else if (e.Effects.HasFlag(DragDropEffects.Move))
            {
                Mouse.SetCursor(Cursors.Hand);
            }
            else
            {
                Mouse.SetCursor(Cursors.No);
            }

            e.Handled = true;
        }

        private void AssociatedObject_Drop(object sender, DragEventArgs e)
        {
            var deviceItemsControl = UiHelper.FindChild<ItemsControl>(AssociatedObject, "deviceItems");
            if (deviceItemsControl != null)
            {
                // Assumes the items control is bound through a collection view over an
                // ObservableCollection; any other source makes these casts throw.
                var items = (ObservableCollection<IDeviceItemWrapper>)((CollectionView)deviceItemsControl.ItemsSource).SourceCollection;
                var droppedItem = (IDeviceItemWrapper)e.Data.GetData(typeof(DeviceItemWrapper));
                // Contains compares by equality, so dropping an item onto the list it came from
                // leaves the list unchanged.
                if (!items.Contains(droppedItem))
                {
                    items.Add(droppedItem);
                }
            }
        }

        private void AssociatedObject_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                var directlyOver = Mouse.DirectlyOver as Border;

                if (directlyOver != null)
                {
                    var item = directlyOver.DataContext as IDeviceItemWrapper;
                    if (item != null)
                    {
                        // DoDragDrop blocks until the drop ends, and the control itself is the
                        // drag source.
                        DragDrop.DoDragDrop(AssociatedObject, item, DragDropEffects.Copy | DragDropEffects.Move);
                    }
                }
            }
        }

        #endregion
    }
}
