/*
 * Coordinates a configuration window in which devices move between a device store list and a
 * virtual ATOS list. Both child view models share one database context created here, and each
 * receives a delegate into the other. Collection-change handlers on both lists do the moving.
 * Adding a device to the ATOS list sets its mode, enforces per-type limits and takes it out of the
 * store. Removing it sets mode None and returns it to the store. Closing asks about unsaved ATOS
 * changes and disposes the shared context.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Peldetix.Toolbox.Library.MVVM.Extended;
using Peldetix.Toolbox.Module.Atos.Common;
using Peldetix.Toolbox.Module.Atos.Resources;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data.Entity;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Peldetix.Toolbox.Module.Atos.ViewModel
{
    internal class ConfigurationViewModel : ViewModelBase
    {
        /// <summary>
        /// Created in the constructor, handed to both child view models and disposed by the close
        /// command.
        /// </summary>
        private readonly Database.ToolboxDatabaseEntities context;
        public ConfigurationViewModel(int? selectionId)
        {
            context = new Database.ToolboxDatabaseEntities();

            DeviceStoreModel = new DeviceStoreViewModel(context);
            // The store model must exist first because its method is passed into the ATOS model's
            // constructor; the reverse delegate is assigned right after.
            VirtualAtosModel = new VirtualAtosViewModel(context, DeviceStoreModel.GetDevicesFromCollection);

            DeviceStoreModel.DeviceIsInUseCallback = VirtualAtosModel.IsDeviceInCollection;
            DeviceStoreModel.DeviceView.CollectionChanged += DeviceStoreModelCollectionChanged;
            VirtualAtosModel.DeviceView.CollectionChanged += VirtualAtosModelCollectionChanged;

            // The initial selection is applied only after both collection handlers are attached.
            if (selectionId.HasValue)
            {
                VirtualAtosModel.SetSelection(selectionId.Value);
            }

            CloseCommand = new RelayCommand<UserControl>(CloseCommandExecuted);
        }

        public RelayCommand<UserControl> CloseCommand { get; private set; }
        public DeviceStoreViewModel DeviceStoreModel { get; private set; }
        public VirtualAtosViewModel VirtualAtosModel { get; private set; }

        #region event Handling

        /// <summary>
        /// Eventhandle for handling the synchronisation between the store- and the atos view.
        /// </summary>
        /// <param name="sender">sender is ignored</param>
        /// <param name="e">the collection change arguments</param>
        private void DeviceStoreModelCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // The cast requires the view's source to implement ICollection<IDeviceItemWrapper>;
            // otherwise it throws InvalidCastException.
            var atosCollection = (ICollection<IDeviceItemWrapper>)VirtualAtosModel.DeviceView.SourceCollection;

            // Only additions are handled: a device added to the store is taken out of the ATOS
            // list. That removal fires VirtualAtosModelCollectionChanged with Remove, which resets
            // the mode and finds the item already in the store, so it is not added twice.
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                foreach (var item in e.NewItems.Cast<IDeviceItemWrapper>())
                {
                    if (atosCollection.Contains(item))
                    {
                        atosCollection.Remove(item);
                    }
                }
            }
        }

        /// <summary>
        /// Eventhandle for handling the synchronisation between the store- and the atos view.
        /// </summary>
        /// <param name="sender">sender is ignored</param>
        /// <param name="e">the collection change arguments</param>
        private void VirtualAtosModelCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            var atosCollection = (ICollection<IDeviceItemWrapper>)VirtualAtosModel.DeviceView.SourceCollection;
            var storeCollection = (ICollection<IDeviceItemWrapper>)DeviceStoreModel.DeviceView.SourceCollection;

            // Replace, Move and Reset actions are ignored.
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    HandleAtosCollectionAddItem(e, atosCollection, storeCollection);
                    break;
                case NotifyCollectionChangedAction.Remove:
                    HandleAtosCollectionRemoveItem(e, storeCollection);
                    break;
            }
        }

        private static void HandleAtosCollectionRemoveItem(NotifyCollectionChangedEventArgs e, ICollection<IDeviceItemWrapper> storeCollection)
        {
            // NotifyChanges is off while the mode changes and is turned back on per item. The
            // Contains check keeps an item already in the store, such as one that was just added
            // there, from being added twice.
            foreach (var item in e.OldItems.Cast<IDeviceItemWrapper>())
            {
                item.NotifyChanges = false;
                item.SetMode(DeviceItemWrapper.Mode.None);

                if (!storeCollection.Contains(item))
                {
                    storeCollection.Add(item);
                }

                item.NotifyChanges = true;
            }
        }

        private void HandleAtosCollectionAddItem(NotifyCollectionChangedEventArgs e, ICollection<IDeviceItemWrapper> atosCollection, ICollection<IDeviceItemWrapper> storeCollection)
        {
            foreach (var item in e.NewItems.Cast<IDeviceItemWrapper>())
            {
                item.NotifyChanges = false;
                item.SetMode(DeviceItemWrapper.Mode.ATOS);
                var removeItemFromStore = false;

                // The TR test runs first, so a type containing both substrings counts as TR. Types
                // with neither keep removeItemFromStore false and also stay in the store.
                if (item.DeviceType.ToUpperInvariant().Contains("TR"))
                {
                    removeItemFromStore = CheckAndHandleTrItem(atosCollection, item);
                }
                else if (item.DeviceType.ToUpperInvariant().Contains("WR"))
                {
                    removeItemFromStore = CheckAndHandleWrItem(atosCollection, item);
                }

                // Only a device accepted under the limits leaves the store. That removal raises
                // Remove on the store view, which DeviceStoreModelCollectionChanged ignores.
                if (removeItemFromStore && storeCollection.Contains(item))
                {
                    storeCollection.Remove(item);
                }

                item.NotifyChanges = true;
            }
        }

        private bool CheckAndHandleWrItem(ICollection<IDeviceItemWrapper> atosCollection, IDeviceItemWrapper item)
        {
            // The event fires after the add, so the count includes the new item. With three WR
            // devices present, a fourth gives 4 > 3 and is rejected, capping WR devices at three.
            if (atosCollection.Count(d => d.DeviceType.ToUpperInvariant().Contains("WR")) > 3)
            {
                RemoveDeviceAndSendMessage(atosCollection, item, StaticUi.MAX_WR_DEVICES_REACHED_MESSAGE);
                return false;
            }

            return true;
        }

        private bool CheckAndHandleTrItem(ICollection<IDeviceItemWrapper> atosCollection, IDeviceItemWrapper item)
        {
            // Same pattern with limit 1: a second TR device gives a count of 2 > 1 and is removed,
            // so at most one TR device stays.
            if (atosCollection.Count(d => d.DeviceType.ToUpperInvariant().Contains("TR")) > 1)
            {
                RemoveDeviceAndSendMessage(atosCollection, item, StaticUi.MAX_TR_DEVICES_REACHED_MESSAGE);
                return false;
            }

            return true;
        }

        private void RemoveDeviceAndSendMessage(ICollection<IDeviceItemWrapper> atosCollection, IDeviceItemWrapper item, string message)
        {
            // Removing from the ATOS list re-enters VirtualAtosModelCollectionChanged with Remove,
            // which resets the item to mode None and adds it to the store if missing.
            atosCollection.Remove(item);
            MessengerInstance.Send<WarningDialogMessage>(new WarningDialogMessage(message, null));
        }

        #endregion event Handling

        #region command

        private static object mlock = new object();

        private void CloseCommandExecuted(UserControl c)
        {
            try
            {
                // Yes saves through the ATOS model's command and closes; No closes without saving;
                // Cancel leaves the window open.
                if (VirtualAtosModel.HasChanges)
                {
                    Messenger.Default.Send<QuestionDialogMessage>(
                        new QuestionDialogMessage(
                            StaticUi.UNSAVED_CHANGES_WARNING,
                            r =>
                            {
                                switch (r)
                                {
                                    case MessageBoxResult.Yes:
                                        VirtualAtosModel.SaveCommand.Execute(null);
                                        Window.GetWindow(c).Close();
                                        break;
                                    case MessageBoxResult.No:
                                        Window.GetWindow(c).Close();
                                        break;
                                }
                            },
                            MessageBoxButton.YesNoCancel));
                }
                else
                {
                    Window.GetWindow(c).Close();
                }
            }
            finally
            {
                // Runs after either branch, so the shared context is disposed each time the
                // command executes.
                context.Dispose();
            }
        }

        #endregion command
    }
}
