/*
 * Keeps a list of selectable connection configurations for a module and sends the user's choice to
 * the module's messenger. FillConfigurationCollection rebuilds the list: it asks over the default
 * messenger for the id of a stored ATOS group, puts that group first, and then adds one item per
 * connected USB device, sorted by product string. The list is rebuilt when the handler's
 * free-device collection changes, when the controller's active measurement controller list
 * changes, or when a notification arrives. Locks on the collection's SyncRoot guard the list and
 * the ATOS member serials. ModuleClosing undoes every registration made in the constructor.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using LibUsbDotNet;
using log4net;
using Peldetix.Device.Driver.Common;
using Peldetix.Device.Driver.Helpers;
using Peldetix.Toolbox.Database;
using Peldetix.Toolbox.Library.Extensions;
using Peldetix.Toolbox.Library.MVVM;
using Peldetix.Toolbox.Library.USB;
using Peldetix.Toolbox.Module.Profile.Common;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Data.Entity;
using System.Linq;

namespace Peldetix.Toolbox.Module.Profile.ViewModel
{
    /// <summary>
    /// Implements <see cref="IConfigurationViewModel"/>.
    /// </summary>
    /// <seealso cref="Peldetix.Toolbox.Module.Profile.ViewModel.IConfigurationViewModel"/>
    public class ConfigurationViewModel : IConfigurationViewModel
    {
        #region Private fields

        private static readonly ILog log = LogManager.GetLogger(typeof(ConfigurationViewModel));

        /// <summary>
        /// Gives the current id that is stamped on every item and message, and the module messenger
        /// that selections are sent over.
        /// </summary>
        private readonly IModuleController controller;

        private readonly IUsbDeviceHandler usbDeviceHandler;

        /// <summary>
        /// This is the SyncRoot of ConfigurationSelectionSource. It is shared by the async database
        /// callback and the event handlers that rebuild or read the list.
        /// </summary>
        private readonly object configCollectionSyncRoot;

        /// <summary>
        /// Holds the normalized serials of the members of the ATOS group that was loaded last.
        /// IsDeviceAvailable checks them against the free USB devices. It is replaced as a whole on
        /// each load and guarded by configCollectionSyncRoot.
        /// </summary>
        private readonly List<int> currentAtosDeviceSerials = new List<int>();

        #endregion Private fields

        #region Public constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ConfigurationViewModel"/> class.
        /// </summary>
        /// <param name="id">The identifier.</param>
        public ConfigurationViewModel(string id)
        {
            // The controller, the handler and the collection with its SyncRoot have to exist
            // before InitializeUsbHandler, because that method fills the list right away.
            controller = Helper.GetControllerInstance(id);
            usbDeviceHandler = UsbDeviceHandler.Instance;
            ConfigurationSelectionSource = new ObservableCollection<IConfigurationParameter>();
            configCollectionSyncRoot = ((System.Collections.ICollection)ConfigurationSelectionSource).SyncRoot;

            InitializeUsbHandler();

            SelectionCommand = new RelayCommand<IConfigurationParameter>(
                SelectionCommandExecuted,
                CanExecuteSelectionCommand);

            InitializeMessengers();

            // Every subscription made here is removed in ControllerModuleClosing.
            controller.ModuleClosing += ControllerModuleClosing;
        }

        #endregion Public constructors

        #region Public properties

        /// <summary>
        /// Gets or sets the configuration selection source.
        /// </summary>
        /// <value>The configuration selection source.</value>
        public ObservableCollection<IConfigurationParameter> ConfigurationSelectionSource { get; private set; }

        /// <summary>
        /// Gets or sets the selection command.
        /// </summary>
        /// <value>The selection command.</value>
        public RelayCommand<IConfigurationParameter> SelectionCommand { get; private set; }

        #endregion Public properties

        #region Private methods

        private void AddUsbItemToCollection(IUsbDevice usbDeviceInstance)
        {
            lock (configCollectionSyncRoot)
            {
                // Devices whose mode resolves to CT get no selection item.
                ConfigurationMode mode = Helper.GetConfigurationModeForDevice(usbDeviceInstance);

                if (mode == ConfigurationMode.CT)
                {
                    return;
                }

                // Items are matched by Key against the product string. This means the same device
                // is not added twice, and IsDeviceAvailable can later find an item's device by
                // comparing the same two values.
                IConfigurationParameter existed = ConfigurationSelectionSource.SingleOrDefault(
                    c => c.Key == usbDeviceInstance.Info.ProductString);

                if (existed != null)
                {
                    return;
                }

                ConfigurationSelectionSource.Add(
                    new ConfigurationParameter(
                        mode,
                        CommunicationTypes.Usb,
                        controller.CurrentId,
                        usbDeviceInstance));

                log.Info(
                    string.Format(
                        "Added USB selection item of type {0}, device name {1}",
                        mode,
                        usbDeviceInstance.Info.ProductString));
            }
        }

        private void controller_ActiveMeasurementControllerListChanged(object sender, EventArgs e)
        {
            FillConfigurationCollection();
        }

        private void ControllerModuleClosing(object sender, EventArgs e)
        {
            // Unregistering and detaching every handler removes the references that the singleton
            // USB handler and the controller would otherwise keep to this instance, so it gets no
            // more rebuilds after the module closes.
            Messenger.Default.Unregister(this);
            controller.ModuleMessenger.Unregister(this);
            controller.ModuleClosing -= ControllerModuleClosing;
            usbDeviceHandler.FreeDeviceCollection.CollectionChanged -= FreeDeviceCollection_CollectionChanged;
            controller.ActiveMeasurementControllerListChanged -= controller_ActiveMeasurementControllerListChanged;
        }

        private void FillConfigurationCollection()
        {
            lock (configCollectionSyncRoot)
            {
                // Only the clear is done under the lock. Each later step takes the lock again for
                // itself, or adds without it.
                ConfigurationSelectionSource.Clear();
            }

            // This only sends the request for the ATOS group. Its lambda awaits a database query,
            // so the ATOS item may be inserted at index 0 after this method has returned.
            SetDefaultSelectionSourceItems();

            var deviceCollection = usbDeviceHandler.GetDevices();

            // Devices are added in product string order so the USB items appear sorted. A device
            // already in the list or in CT mode is skipped.
            foreach (var device in deviceCollection.OrderBy(d => d.Info.ProductString))
            {
                AddUsbItemToCollection(device);
            }

            // When no device gave an item, a None-mode placeholder is added so the list is not
            // empty. The placeholder can never be selected.
            if (ConfigurationSelectionSource.Count == 0)
            {
                SetEmptySelectionSourceItem();
            }
        }

        private void FreeDeviceCollection_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            log.Info("Available device collection changed, updating cofiguration collection");
            FillConfigurationCollection();
        }

        private void InitializeMessengers()
        {
            IMessenger messenger = Messenger.Default;

            // Any NotificationMessage carrying this exact text starts a full rebuild. Other
            // notifications are ignored.
            messenger.Register<NotificationMessage>(this, m =>
            {
                if (m.Notification == "{3BFA09C2-C8D7-40A8-8259-BCEC3F93030B}")
                {
                    FillConfigurationCollection();
                }
            });

            // A callback request carrying this text from the module messenger is answered with the
            // result of OpenAtosDevice.
            controller.ModuleMessenger.Register<NotificationMessageWithCallback>(
                this,
                NotificationMessageWithCallbackReceived);
        }

        private void InitializeUsbHandler()
        {
            // The handlers are attached before the first fill, so changes that happen from here on
            // cause a rebuild.
            usbDeviceHandler.FreeDeviceCollection.CollectionChanged += FreeDeviceCollection_CollectionChanged;
            controller.ActiveMeasurementControllerListChanged += controller_ActiveMeasurementControllerListChanged;
            FillConfigurationCollection();
        }

        private void NotificationMessageWithCallbackReceived(NotificationMessageWithCallback message)
        {
            if (message.Notification == "{C9A17FBE-5505-4CA5-BB60-B5E1BE112B93}")
            {
                message.Execute(OpenAtosDevice());
            }
        }

        private bool OpenAtosDevice()
        {
            // Only the first ATOS item is used. SetDefaultSelectionSourceItems removes an existing
            // ATOS item before inserting a new one.
            IConfigurationParameter param = ConfigurationSelectionSource.FirstOrDefault(p => p.Mode == ConfigurationMode.ATOS);
            bool isDeviceSet = param != null;

            if (param != null)
            {
                var newMsg = new InternalMessage<IConfigurationParameter>(controller.CurrentId, param);
                controller.ModuleMessenger.Send(newMsg);
            }

            // Reports whether an ATOS item was found and sent. For example, with only USB items in
            // the list nothing is sent and the callback gets false.
            return isDeviceSet;
        }

        private bool CanExecuteSelectionCommand(IConfigurationParameter commandParameter)
        {
            // Rejects null and the None-mode placeholder before checking whether the device can be
            // reached.
            return commandParameter != null && commandParameter.Mode != ConfigurationMode.None
                && IsDeviceAvailable(commandParameter);
        }

        private bool IsDeviceAvailable(IConfigurationParameter commandParameter)
        {
            if (commandParameter.Mode == ConfigurationMode.ATOS)
            {
                // For each free device this takes the second comma-separated field of its product
                // string and normalizes it the same way as the stored member serials, so the two
                // lists can be compared.
                var availableDeviceSerials = usbDeviceHandler.FreeDeviceCollection
                                    .Select(x => x.Info.ProductString.Split(',')[1])
                                    .Select(x => DriverHelper.GetValidSerialNumber(x)).ToList();

                lock (configCollectionSyncRoot)
                {
                    // Every member serial must be among the free devices. For example, members {A,
                    // B} with free serials {A, C} gives false. An empty member list gives true.
                    return currentAtosDeviceSerials.TrueForAll(x => availableDeviceSerials.Contains(x));
                }
            }

            // A non-ATOS item is available only while a free device with exactly its Key as
            // product string exists.
            return usbDeviceHandler.FreeDeviceCollection.Any(x => x.Info.ProductString == commandParameter.Key);
        }

        private void SelectionCommandExecuted(IConfigurationParameter commandParameter)
        {
            // Placeholder items send nothing.
            if (commandParameter.Mode != ConfigurationMode.None)
            {
                log.Info($"Selection command executed, parameter value: {commandParameter}");

                var msg = new InternalMessage<IConfigurationParameter>(controller.CurrentId, commandParameter);
                controller.ModuleMessenger.Send(msg);
            }
        }

        /// <summary>
        /// Sets the default selection source items.
        /// </summary>
        private void SetDefaultSelectionSourceItems()
        {
            // Some recipient on the default messenger replies with the id of the stored ATOS
            // group, or with null when there is none.
            var msg = new NotificationMessageAction<int?>(
                "{9DBE9D91-EE2C-4454-8AFB-16A89158920F}",
                async (r) =>
                {
                    lock (configCollectionSyncRoot)
                    {
                        // The old serials are dropped before the lookup. With a null id or a
                        // failed lookup the list stays empty, so IsDeviceAvailable accepts any
                        // ATOS item.
                        currentAtosDeviceSerials.Clear();
                    }

                    if (r != null)
                    {
                        try
                        {
                        using (var context = new ToolboxDatabaseEntities())
                        {
                            // Loads the group together with its members and their devices, so the
                            // serials can be read without further queries.
                            var atosDevice = await context.AtosDeviceSet
                                .Include(x => x.AtosMember.Select(d => d.Device))
                                .SingleOrDefaultAsync(x => x.Id == r.Value);

                            if (atosDevice != null)
                            {
                                var serials = atosDevice.AtosMember
                                    .Select(x => DriverHelper.GetValidSerialNumber(x.Device.Serial))
                                    .ToList();

                                // The serial list and the collection are updated under one lock,
                                // so readers never see the new serials with the old item.
                                lock (configCollectionSyncRoot)
                                {
                                    log.Info($"Adding ATOS selection item {atosDevice.Name}");

                                    currentAtosDeviceSerials.Clear();
                                    currentAtosDeviceSerials.AddRange(serials);

                                    ConfigurationParameter conf = new ConfigurationParameter(
                                        ConfigurationMode.ATOS,
                                        CommunicationTypes.AtosConnection,
                                        controller.CurrentId,
                                        string.Empty,
                                        atosDevice.Name);

                                    // Replaces any earlier ATOS item, so the list holds at most
                                    // one and it always sits at index 0.
                                    var existingAtos = this.ConfigurationSelectionSource.FirstOrDefault(p => p.Mode == ConfigurationMode.ATOS);
                                    if (existingAtos != null)
                                    {
                                        this.ConfigurationSelectionSource.Remove(existingAtos);
                                    }

                                    this.ConfigurationSelectionSource.Insert(0, conf);
                                }
                            }
                        }
                        }
                        catch (Exception ex)
                        {
                            // Database or mapping errors are only logged. In that case the list
                            // keeps no ATOS item from this run and the serials stay cleared.
                            log.Error("Failed to load ATOS selection item", ex);
                        }
                    }
                });

            Messenger.Default.Send(msg);
        }

        private void SetEmptySelectionSourceItem()
        {
            // Uses the None mode and the None communication type, which both
            // CanExecuteSelectionCommand and SelectionCommandExecuted refuse.
            ConfigurationParameter empty = new ConfigurationParameter(
                ConfigurationMode.None,
                CommunicationTypes.None,
                controller.CurrentId);

            this.ConfigurationSelectionSource.Add(empty);
        }

        #endregion Private methods
    }
}
