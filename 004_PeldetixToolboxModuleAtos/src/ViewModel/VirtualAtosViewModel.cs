/*
 * Edits groups of devices stored as AtosDevice entities in an Entity Framework context. The group
 * list holds a placeholder entry named StaticUi.NEW_ATOS_CONFIGURATION followed by the stored
 * groups. When the current group changes, the device collection is cleared and refilled with
 * wrappers from the injected delegate, and each wrapper's channel views are set from the stored
 * AtosChannelConfig rows. Adding or removing a wrapper updates the AtosMember, channel-config and
 * temp-sensor-config entities in the shared context. Saving turns the channel selections back into
 * AtosChannelConfig rows and calls SaveChangesAsync. The isInit and atosDeviceChange flags keep
 * programmatic loads from marking the view model as changed.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using log4net;
using Peldetix.Toolbox.Database;
using Peldetix.Toolbox.Database.Entities;
using Peldetix.Toolbox.Library.Helpers;
using Peldetix.Toolbox.Library.MVVM.Extended;
using Peldetix.Toolbox.Module.Atos.Common;
using Peldetix.Toolbox.Module.Atos.Resources;
using Peldetix.Toolbox.Module.Atos.View;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data.Entity;
using System.Data.Entity.Validation;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;

namespace Peldetix.Toolbox.Module.Atos.ViewModel
{
    internal class VirtualAtosViewModel : ViewModelBase
    {
        #region Fields

        /// <summary>
        /// One static logger for every instance; it records saves and group removals at Info level.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(typeof(VirtualAtosViewModel));
        /// <summary>
        /// Every load, edit, save and delete goes through this single context, so entity changes
        /// made in the handlers stay pending until SaveChangesAsync runs in save or delete.
        /// </summary>
        private readonly ToolboxDatabaseEntities context;

        /// <summary>
        /// Working list rebuilt on each save by CreateAtosChannelConfigs and then handed to the
        /// context by HandleChannelConfigsAsync.
        /// </summary>
        private readonly List<AtosChannelConfig> channelConfigs;
        private bool isBusy;
        /// <summary>
        /// SyncRoot of DeviceCollection, locked by both DeviceItemRemove and RemoveAllDevices;
        /// Monitor locks are re-entrant, so a wrapper's Remove event raised inside RemoveAllDevices
        /// can take the lock again on the same thread.
        /// </summary>
        private object syncRoot;
        private bool hasChanges;
        private bool isInit; // to avoid validation when selectionChanged event triggers because of initialization
        /// <summary>
        /// True while the current group is being switched or deleted; it blocks HasChanges and
        /// makes HandleRemoveDevice skip entity deletion, so emptying the list for a switch does
        /// not delete stored members.
        /// </summary>
        private bool atosDeviceChange;

        #endregion Fields

        #region Constructor

        /// <summary>
        /// getItemsForEditFunc maps an array of device ids to wrappers. The collections and views
        /// must exist before SetSortings, and CurrentChanged must be hooked before LoadAtosDevices
        /// so that its initial move loads a group.
        /// </summary>
        public VirtualAtosViewModel(ToolboxDatabaseEntities context, Func<int[], IDeviceItemWrapper[]> getItemsForEditFunc)
        {
            this.context = context;
            channelConfigs = new List<AtosChannelConfig>();
            this.TempChannelConfigModel = new TempSensorChannelConfigViewModel();
            AtosDevices = new ObservableCollection<AtosDevice>();
            AtosDeviceView = CollectionViewSource.GetDefaultView(AtosDevices);
            AtosDeviceView.CurrentChanged += AtosDeviceView_CurrentChangedAsync;
            DeviceCollection = new ObservableCollection<IDeviceItemWrapper>();
            // ObservableCollection implements ICollection.SyncRoot explicitly, so the cast is
            // needed to reach it.
            syncRoot = ((System.Collections.ICollection)DeviceCollection).SyncRoot;
            DeviceView = CollectionViewSource.GetDefaultView(DeviceCollection);
            // Every Add or Remove on DeviceCollection is relayed by the view to
            // DeviceView_CollectionChanged, which wires the wrapper's events and keeps the
            // entities in step.
            DeviceView.CollectionChanged += DeviceView_CollectionChanged; ;
            SetSortings();
            this.GetItemsForCurrentAtosConfiguration = getItemsForEditFunc;
            InitCommands();
            // The groups are loaded synchronously, so the view model is complete when the
            // constructor returns (SetSelection needs them) and no awaited continuation waits for
            // the UI thread. Moving to the first group here raises CurrentChanged, which loads
            // that group's members.
            this.LoadAtosDevices();
        }

        #endregion Constructor

        #region Properties

        public TempSensorChannelConfigViewModel TempChannelConfigModel { get; private set; }

        /// <summary>
        /// Gets the atos devices collection
        /// </summary>
        /// <value>The atos devices.</value>
        public ObservableCollection<AtosDevice> AtosDevices
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the current atos device for viewing
        /// </summary>
        /// <value>The atos device view.</value>
        public ICollectionView AtosDeviceView
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the delete command.
        /// </summary>
        /// <value>The delete command.</value>
        public RelayCommand DeleteCommand { get; private set; }

        /// <summary>
        /// Gets the device collection.
        /// </summary>
        /// <value>The device collection.</value>
        public ObservableCollection<IDeviceItemWrapper> DeviceCollection { get; private set; }

        /// <summary>
        /// Gets the device view.
        /// </summary>
        /// <value>The device view.</value>
        public ICollectionView DeviceView { get; private set; }

        /// <summary>
        /// Gets or sets the get item for current atos configuration.
        /// </summary>
        /// <value>The get item for current atos configuration.</value>
        public Func<int[], IDeviceItemWrapper[]> GetItemsForCurrentAtosConfiguration { get; private set; }

        /// <summary>
        /// Gets a value indicating whether this instance is busy.
        /// </summary>
        /// <value><c>true</c> if this instance is busy; otherwise, <c>false</c>.</value>
        public bool IsBusy
        {
            get => isBusy;
            set
            {
                isBusy = value;
                RaisePropertyChanged("IsBusy");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance has changes.
        /// </summary>
        /// <value><c>true</c> if this instance has changes; otherwise, <c>false</c>.</value>
        public bool HasChanges
        {
            // The setter below discards every write, true or false, while isInit or
            // atosDeviceChange is set.
            get => hasChanges;
            set
            {
                if (!isInit)
                    if (!atosDeviceChange)
                    {
                        hasChanges = value;
                        RaisePropertyChanged("HasChanges");
                    }
            }
        }

        /// <summary>
        /// Gets the rename command.
        /// </summary>
        /// <value>The rename command.</value>
        public RelayCommand RenameCommand { get; private set; }

        /// <summary>
        /// Gets the save command.
        /// </summary>
        /// <value>The save command.</value>
        public RelayCommand SaveCommand { get; private set; }

        #endregion Properties

        #region Public methods

        /// <summary>
        /// Compares database Ids rather than references, so a different entity instance for the
        /// same device still counts as present.
        /// </summary>
        public bool IsDeviceInCollection(Peldetix.Toolbox.Database.Entities.Device device) => DeviceCollection.Any(d => d.DbDeviceObject.Id.Equals(device.Id));

        /// <summary>
        /// Sets the selection.
        /// </summary>
        /// <param name="id">The identifier.</param>
        public void SetSelection(int id)
        {
            // Keeps HasChanges from being set by edits raised while the move runs; an id that is
            // not in the list leaves the selection unchanged.
            isInit = true;

            try
            {
                var atos = AtosDevices.SingleOrDefault(d => d.Id == id);
                if (atos != null)
                {
                    AtosDeviceView.MoveCurrentTo(atos);
                }
            }
            finally
            {
                isInit = false;
            }
        }

        #endregion Public methods

        #region Private methods

        private void AddChannelConfig(DeviceItemWrapper wrapper, string s, short channel)
        {
            // "---" is the neutral choice and produces no row. Only the last character is stored,
            // so "Ch. B" becomes "B"; GetChannelSelectionValue maps it back.
            if (!s.Equals("---", StringComparison.Ordinal))
            {
                // AtosDevice is taken from the current item here and later overwritten by
                // HandleChannelConfigsAsync with the group being saved.
                AtosChannelConfig config = new AtosChannelConfig
                {
                    AtosDevice = (AtosDevice)AtosDeviceView.CurrentItem,
                    Device = wrapper.DbDeviceObject,
                    WrChannel = channel,
                    AtosChannel = s.Last().ToString()
                };
                channelConfigs.Add(config);
            }
        }

        /// <summary>
        /// Re-evaluates the can-execute state of all three commands; the null checks cover calls
        /// made before InitCommands has run.
        /// </summary>
        private void AgreggateRaiseCanExecuteChanged()
        {
            SaveCommand?.RaiseCanExecuteChanged();
            RenameCommand?.RaiseCanExecuteChanged();
            DeleteCommand?.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// The flag is set before the await and cleared in finally, so it covers the whole reload,
        /// including the synchronous Add and Remove events it raises.
        /// </summary>
        private async void AtosDeviceView_CurrentChangedAsync(object sender, EventArgs e)
        {
            try
            {
                atosDeviceChange = true;
                await LoadCurrentAtosConfigurationAsync(false);
            }
            finally
            {
                atosDeviceChange = false;
            }
        }

        /// <summary>
        /// Requests a rename while the group still has the placeholder name, then checks again: if
        /// the name was not changed, it returns false and the save stops.
        /// </summary>
        private bool CheckAtosDeviceName()
        {
            var atos = (AtosDevice)AtosDeviceView.CurrentItem;
            if (atos.Name.Equals(StaticUi.NEW_ATOS_CONFIGURATION, StringComparison.Ordinal))
            {
                RenameCommand.Execute(null);
            }

            if (atos.Name.Equals(StaticUi.NEW_ATOS_CONFIGURATION, StringComparison.Ordinal))
            {
                return false;
            }

            // An empty name is put back to the placeholder and an error is shown, so the group can
            // still be found and renamed.
            if (string.IsNullOrEmpty(atos.Name))
            {
                atos.Name = StaticUi.NEW_ATOS_CONFIGURATION;
                MessengerInstance.Send(new ErrorDialogMessage(StaticUi.ATOS_DEVICE_NAME_ERROR, null));
                return false;
            }

            return true;
        }

        /// <summary>
        /// Each wrapper has up to three channel views, numbered 1 to 3 as WrChannel. For example,
        /// first "Ch. A", second "---" and third view null yield one row with WrChannel 1 and
        /// AtosChannel "A". The foreach casts each element to DeviceItemWrapper, so any other
        /// IDeviceItemWrapper type would throw InvalidCastException.
        /// </summary>
        private void CreateAtosChannelConfigs()
        {
            channelConfigs.Clear();
            string item = null;

            foreach (DeviceItemWrapper wrapper in DeviceCollection)
            {
                if (wrapper.FirstChannelView != null)
                {
                    item = (string)wrapper.FirstChannelView.CurrentItem;
                    AddChannelConfig(wrapper, item, (short)1);
                }

                if (wrapper.SecondChannelView != null)
                {
                    item = (string)wrapper.SecondChannelView.CurrentItem;
                    AddChannelConfig(wrapper, item, (short)2);
                }

                if (wrapper.ThirdChannelView != null)
                {
                    item = (string)wrapper.ThirdChannelView.CurrentItem;
                    AddChannelConfig(wrapper, item, (short)3);
                }
            }
        }

        /// <summary>
        /// The pattern match returns false when there is no current item as well as when the
        /// placeholder is current.
        /// </summary>
        private bool DeleteCommandCanExecute()
        {
            if (!(AtosDeviceView.CurrentItem is AtosDevice atos) || atos.Name == StaticUi.NEW_ATOS_CONFIGURATION)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The answer callback reads CurrentItem again when the user replies and passes iscurrent
        /// true, so the group's devices are cleared before the entity is deleted.
        /// </summary>
        private void DeleteCommandExecuted()
        {
            var name = ((AtosDevice)AtosDeviceView.CurrentItem).Name;
            var msg = string.Format(CultureInfo.InvariantCulture, StaticUi.REMOVE_MESSAGE, name);
            var q = new QuestionDialogMessage(msg, async r =>
            {
                if (r == MessageBoxResult.Yes)
                {
                    await this.RemoveVirtualAtosDeviceAsync((AtosDevice)AtosDeviceView.CurrentItem, true, true);
                }
            }, MessageBoxButton.YesNo);
            MessengerInstance.Send(q);
        }

        /// <summary>
        /// Any edit raised by a wrapper marks the view model as changed, subject to the suppression
        /// in HasChanges.
        /// </summary>
        private void DeviceItemChanged(object sender, EventArgs e)
        {
            HasChanges = true;
        }

        /// <summary>
        /// Raised by the wrapper itself. The Contains check makes repeated events harmless, and the
        /// Remove call feeds back through DeviceView_CollectionChanged into HandleRemoveDevice.
        /// </summary>
        private void DeviceItemRemove(object sender, EventArgs e)
        {
            lock (syncRoot)
            {
                var itemToRemove = (IDeviceItemWrapper)sender;
                if (DeviceCollection.Contains(itemToRemove))
                {
                    DeviceCollection.Remove(itemToRemove);
                }
            }
        }

        private void DeviceView_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Only the view is null-checked; the current group can itself be null, and
            // HandleRemoveDevice allows for that.
            var atos = (AtosDevice)AtosDeviceView?.CurrentItem;

            switch (e.Action)
            {
                case System.Collections.Specialized.NotifyCollectionChangedAction.Add:
                    {
                        foreach (var item in e.NewItems.Cast<IDeviceItemWrapper>())
                        {
                            HandleAddDevice(atos, item);
                        }

                        break;
                    }
                case System.Collections.Specialized.NotifyCollectionChangedAction.Remove:
                    {
                        foreach (var item in e.OldItems.Cast<IDeviceItemWrapper>())
                        {
                            HandleRemoveDevice(atos, item);
                        }

                        break;
                    }
                // Reset, Replace and Move actions do no per-item work, but they still reach the
                // regeneration below.
                default:
                    break;
            }
            // The temp-sensor configuration is rebuilt from the whole collection after every
            // change, not just for the items affected.
            TempChannelConfigModel.GenerateConfiguration(DeviceCollection);
            AgreggateRaiseCanExecuteChanged();
        }

        /// <summary>
        /// Unsubscribing always happens. Entity cleanup is skipped during a group switch or delete
        /// and under unit tests, so only a user's removal deletes data.
        /// </summary>
        private void HandleRemoveDevice(AtosDevice atos, IDeviceItemWrapper item)
        {
            item.Remove -= DeviceItemRemove;
            item.Changed -= DeviceItemChanged;

            if (!atosDeviceChange && !UnitTestDetector.IsInUnitTest)
            {
                var membr = item.AssociatedAtosMemberObject;

                item.DbDeviceObject.AtosMember.Remove(membr);
                // The member is removed from the set only while the context tracks it, because EF
                // refuses to remove an entity it does not track.
                if (context.Entry(membr).State != EntityState.Detached)
                {
                    context.AtosMemberSet.Remove(membr);
                }

                // Removes every channel-config and temp-sensor row attached to the device. ToList
                // takes a snapshot of each navigation collection before the context removes its
                // entries.
                context.AtosChannelConfigSet.RemoveRange(item.DbDeviceObject.AtosChannelConfig.ToList());
                item.DbDeviceObject.AtosChannelConfig.Clear();
                context.TempSensorConfigSet.RemoveRange(item.DbDeviceObject.TempSensorConfig.ToList());
                item.DbDeviceObject.TempSensorConfig.Clear();

                if (atos != null)
                {
                    atos.AtosMember.Remove(item.AssociatedAtosMemberObject);
                }

                HasChanges = true;
            }
        }

        /// <summary>
        /// A wrapper arriving from LoadAtosMembers already carries its member, so only a device the
        /// user adds gets a new AtosMember and marks the view model as changed.
        /// </summary>
        private void HandleAddDevice(AtosDevice atos, IDeviceItemWrapper item)
        {
            item.Remove += DeviceItemRemove;
            item.Changed += DeviceItemChanged;

            if (item.AssociatedAtosMemberObject == null)
            {
                var membr = new AtosMember
                {
                    Device = item.DbDeviceObject,
                    AtosDevice = atos
                };

                item.AssociatedAtosMemberObject = membr;
                atos.AtosMember.Add(membr);
                // Temp-sensor configs already generated for this device are linked to the new
                // member and added to the context, so they are saved together with it.
                var m = TempChannelConfigModel.ConfigCollection.Where(c =>
                {
                    return c.Device == item.DbDeviceObject;
                }).ToList();

                if (m != null && m.Count > 0)
                {
                    m.ForEach(c => c.AtosMember = membr);
                    context.TempSensorConfigSet.AddRange(m);
                }
                HasChanges = true;
            }
        }

        /// <summary>
        /// A null r means the dialog was cancelled; otherwise r[0] holds the new name. A duplicate
        /// of another group's name, compared with sc, shows an error and keeps the old name.
        /// HasChanges is set in both of those cases.
        /// </summary>
        private void HandleRename(StringComparison sc, AtosDevice currentDevice, object[] r)
        {
            DeviceView.Refresh();
            DeviceView.MoveCurrentTo(currentDevice);
            if (r != null)
            {
                var name = (string)r[0];
                if (AtosDevices.Where(d => d != currentDevice).Any(d => d.Name.Equals(name, sc)))
                {
                    MessengerInstance.Send(new ErrorDialogMessage(StaticUi.ATOS_DEVICE_NAME_ERROR, null));
                }
                else
                {
                    // Re-inserting the same object lets ReplaceCurrentAtosDevice add a fresh
                    // placeholder when the placeholder itself was renamed.
                    currentDevice.Name = name;
                    ReplaceCurrentAtosDevice(currentDevice);
                }
                HasChanges = true;
            }
        }

        /// <summary>
        /// The CurrentChanged handler is detached while the entry is swapped, so the remove, insert
        /// and move do not trigger a reload; finally reattaches it even on failure.
        /// </summary>
        private void ReplaceCurrentAtosDevice(AtosDevice device)
        {
            try
            {
                AtosDeviceView.CurrentChanged -= AtosDeviceView_CurrentChangedAsync;
                var atos = (AtosDevice)AtosDeviceView.CurrentItem;
                // The replacement goes in at the old index, so the source list order is kept.
                int index = AtosDevices.IndexOf(atos);
                AtosDevices.Remove(atos);
                AtosDevices.Insert(index, device);
                AtosDeviceView.MoveCurrentTo(device);
            }
            finally
            {
                if (!AtosDevices.Any(d => d.Name.Equals(StaticUi.NEW_ATOS_CONFIGURATION, StringComparison.Ordinal)))
                {
                    AtosDevices.Add(new AtosDevice
                    {
                        Name = StaticUi.NEW_ATOS_CONFIGURATION
                    });
                }

                AtosDeviceView.CurrentChanged += AtosDeviceView_CurrentChangedAsync;
            }
        }

        private void InitAtosDeviceCollections()
        {
            AtosDeviceView = CollectionViewSource.GetDefaultView(AtosDevices);
            AtosDeviceView.CurrentChanged += AtosDeviceView_CurrentChangedAsync;
        }

        private void InitCommands()
        {
            // Rename has no can-execute predicate and is always enabled.
            SaveCommand = new RelayCommand(SaveCommandExecutedAsync, SaveCommandCanExecute);
            DeleteCommand = new RelayCommand(DeleteCommandExecuted, DeleteCommandCanExecute);
            RenameCommand = new RelayCommand(RenameCommandExecuted);
        }

        private void LoadAtosDevices()
        {
            // Suppresses HasChanges during the synchronous part of the load; the reload started by
            // the move is covered by atosDeviceChange instead.
            isInit = true;

            try
            {
                /* Ladda in befintliga Atos-enheter... */
                AtosDevices.Clear();

                AtosDevices.Add(new AtosDevice
                {
                    Name = StaticUi.NEW_ATOS_CONFIGURATION
                });

                // The navigation properties that are used later are eager-loaded here, and because
                // the entities stay tracked, the later FindAsync calls resolve against them.
                var y = context.AtosDeviceSet
                    .Include(x => x.AtosMember.Select(d => d.AtosDevice))
                    .Include(x => x.AtosMember.Select(d => d.TempSensorConfig))
                    .Include(x => x.AtosChannelConfig)
                    .Include(x => x.AtosIOConfig)
                    .ToList();

                y.ForEach(i => AtosDevices.Add(i));

                if (AtosDevices.Count > 0)
                {
                    // The view is sorted by Name, so "first" means first in sort order, not
                    // necessarily the placeholder.
                    AtosDeviceView.MoveCurrentToFirst();
                }
            }
            finally
            {
                isInit = false;
            }
        }

        private async Task LoadCurrentAtosConfigurationAsync(bool replaceCurrent)
        {
            try
            {
                IsBusy = true;

                // Clears the devices of the previous group first; callers set atosDeviceChange, so
                // this clearing deletes no entities.
                RemoveAllDevices();
                if (GetItemsForCurrentAtosConfiguration != null && AtosDeviceView.CurrentItem != null)
                {
                    var atosToLoad = ((AtosDevice)AtosDeviceView.CurrentItem).Id;

                    var atos = await context.AtosDeviceSet.FindAsync(atosToLoad);
                    if (atos != null)
                    {
                        if (replaceCurrent)
                        {
                            ReplaceCurrentAtosDevice(atos);
                        }
                        // Members must be loaded before channel configurations, because those are
                        // applied to wrappers found in DeviceCollection.
                        LoadAtosMembers(atos);
                        LoadChannelConfigurations(atos);
                    }
                }
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// The local channelConfigs hides the field of the same name.
        /// </summary>
        private void LoadChannelConfigurations(AtosDevice device)
        {
            // Example: a row with WrChannel 2 and AtosChannel "C" moves the second channel view of
            // the matching wrapper to "Ch. C". Rows whose device is not in the collection, or
            // whose WrChannel is outside 1 to 3, are ignored.
            var channelConfigs = device.AtosChannelConfig.ToArray();

            ResetWrChannels();

            if (channelConfigs != null && channelConfigs.Length != 0)
            {
                foreach (var config in channelConfigs)
                {
                    // Friska upp tillämpliga wr-sensorer...
                    var fittingDevice = DeviceCollection.SingleOrDefault(w => w.DbDeviceObject.Id == config.DeviceId);
                    if (fittingDevice != null)
                    {
                        // NotifyChanges is switched off around the move so that restoring stored
                        // values does not raise Changed and mark the view model as changed.
                        fittingDevice.NotifyChanges = false;
                        string channel = GetChannelSelectionValue(config);
                        switch (config.WrChannel)
                        {
                            case 1:
                                fittingDevice.FirstChannelView.MoveCurrentTo(channel);
                                break;

                            case 2:
                                fittingDevice.SecondChannelView.MoveCurrentTo(channel);
                                break;

                            case 3:
                                fittingDevice.ThirdChannelView.MoveCurrentTo(channel);
                                break;

                            default:
                                break;
                        }
                        fittingDevice.NotifyChanges = true;
                    }
                }
            }
        }

        /// <summary>
        /// Only wrappers whose DeviceType is "WR" are reset to neutral, before the stored
        /// selections are reapplied.
        /// </summary>
        private void ResetWrChannels()
        {
            foreach (var deviceItem in DeviceCollection.Where(d => d.DeviceType == "WR"))
            {
                deviceItem.NotifyChanges = false;
                deviceItem.SetAllSelectionsToNeutral();
                deviceItem.NotifyChanges = true;
            }
        }

        private static string GetChannelSelectionValue(AtosChannelConfig config)
        {
            // Single throws unless exactly one option ends with the stored value; "B" yields "Ch.
            // B".
            return new string[] { "---", "Ch. A", "Ch. B", "Ch. C", "Ch. D" }.Single(s => s.EndsWith(config.AtosChannel, StringComparison.Ordinal));
        }

        private void LoadAtosMembers(AtosDevice device)
        {
            // Reads the device ids of the group's members and passes them to the delegate, which
            // returns the wrappers for those devices.
            var membrs = device.AtosMember.Select(m => m.DeviceId)?.ToArray();

            if (membrs != null && membrs.Length != 0)
            {
                var deviceItems = GetItemsForCurrentAtosConfiguration?.Invoke(membrs);
                if (deviceItems != null)
                {
                    foreach (var w in deviceItems)
                    {
                        // Sätt den Atos-member som ska kopplas till devicen
                        w.AssociatedAtosMemberObject = device.AtosMember.Single(m => m.DeviceId == w.DbDeviceObject.Id);
                        // Lägg till deviceItem...
                        DeviceCollection.Add(w);
                    }
                }
            }
        }

        private void RemoveAllDevices()
        {
            lock (syncRoot)
            {
                // ToList takes a snapshot, because each RemoveCommand removes its wrapper from
                // DeviceCollection through the Remove event.
                DeviceCollection.ToList().ForEach(d => d.RemoveCommand.Execute(null));
                DeviceItemWrapper.HardResetActiveList();
            }
        }

        /// <summary>
        /// Deletes the group from the database straight away with its own SaveChangesAsync,
        /// separate from the Save command. atosDeviceChange keeps the clearing from deleting
        /// members one by one and stops HasChanges from being set.
        /// </summary>
        private async Task RemoveVirtualAtosDeviceAsync(AtosDevice arg, bool iscurrent, bool writeLog = true)
        {
            try
            {
                IsBusy = true;
                atosDeviceChange = true;
                var atos = await context.AtosDeviceSet.FindAsync(arg.Id);

                if (atos != null)
                {
                    if (iscurrent)
                    {
                        RemoveAllDevices();
                    }

                    context.AtosDeviceSet.Remove(atos);
                    await context.SaveChangesAsync();

                    if (iscurrent)
                    {
                        // The view moves away before the entry is removed, and the move raises
                        // CurrentChanged, which loads the group that is now first.
                        AtosDeviceView.MoveCurrentToFirst();
                    }

                    AtosDevices.Remove(arg);
                    if (writeLog)
                    {
                        log.Info($"Atos virtual device: \"{arg.Name}\" removed");
                    }
                }
            }
            finally
            {
                IsBusy = false;
                atosDeviceChange = false;
                AgreggateRaiseCanExecuteChanged();
            }
        }

        private void RenameCommandExecuted()
        {
            string name = null;
            AtosDevice currentDevice = null;

            if (AtosDeviceView.CurrentItem != null)
            {
                currentDevice = (AtosDevice)AtosDeviceView.CurrentItem;
                // The placeholder name is passed as null, so the dialog opens empty instead of
                // showing the placeholder text.
                name = currentDevice.Name.Equals(StaticUi.NEW_ATOS_CONFIGURATION, StringComparison.Ordinal) ? null : currentDevice.Name;
            }

            var s = new Size(365, 122);

            var content = new AtosDeviceNameDialogView(name);
            // The callback receives the dialog result array, which HandleRename reads.
            var ccd = new CustomContentDialog("", s, content, r =>
            {
                HandleRename(StringComparison.Ordinal, currentDevice, r);
            });
            var m = ccd;
            MessengerInstance.Send(m);
        }

        /// <summary>
        /// Saving needs only a current group; the other checks happen in SaveCommandExecutedAsync.
        /// </summary>
        private bool SaveCommandCanExecute()
        {
            if (AtosDeviceView.CurrentItem == null)
            {
                return false;
            }

            return true;
        }

        private async void SaveCommandExecutedAsync()
        {
            try
            {
                IsBusy = true;
                if (AtosDeviceView.CurrentItem != null)
                {
                    var atos = (AtosDevice)AtosDeviceView.CurrentItem;
                    // An Id of 0 marks a group that is not yet stored, such as the placeholder; it
                    // is added to the context before saving.
                    bool createNew = atos.Id == 0;

                    // A group with no devices cannot be saved. The return still runs finally,
                    // which clears HasChanges.
                    if (DeviceCollection.Count < 1)
                    {
                        MessengerInstance.Send(new ErrorDialogMessage("Configuration contains no devices, ATOS cant be saved", null));
                        return;
                    }

                    if (CheckAtosDeviceName())
                    {
                        try
                        {
                            // Create Atos device
                            if (createNew)
                            {
                                context.AtosDeviceSet.Add(atos);
                            }

                            await this.HandleChannelConfigsAsync(atos);

                            var i = await context.SaveChangesAsync();
                            log.Info($"Atos configuration saved, {i} record count");
                        }
                        catch (DbEntityValidationException ex)
                        {
                            // Entity validation errors are collected into one dialog; any other
                            // exception shows its message. Neither is rethrown.
                            HandleValidationException(ex);
                        }
                        catch (Exception ex)
                        {
                            MessengerInstance.Send(new ErrorDialogMessage(ex.Message, null));
                        }
                    }
                }
            }
            finally
            {
                // Runs on every path, including failed or aborted saves, so HasChanges always ends
                // false.
                HasChanges = false;
                IsBusy = false;
                AgreggateRaiseCanExecuteChanged();
            }
        }

        private async Task HandleChannelConfigsAsync(AtosDevice atos)
        {
            /* Ta bort alla channel konofigurationer, spara nuvarande channelConfigs som 'gamla'... */
            var oldChannelConfigs = await context.AtosChannelConfigSet.Where(c => c.AtosDeviceId == atos.Id).ToListAsync();
            // All stored rows of this group are deleted and rebuilt from the current selections,
            // rather than updated one by one.
            context.AtosChannelConfigSet.RemoveRange(oldChannelConfigs);
            CreateAtosChannelConfigs();

            /* Applicera alla geneneriska konfigurationer till nuvarande atos... */
            channelConfigs.ForEach(c => c.AtosDevice = atos);
            context.AtosChannelConfigSet.AddRange(channelConfigs);
        }

        /// <summary>
        /// Writes one line per property error in the form "Property:X, error: Y". Being static, it
        /// uses Messenger.Default instead of the instance messenger.
        /// </summary>
        private static void HandleValidationException(DbEntityValidationException ex)
        {
            var sb = new StringBuilder();
            foreach (var entity in ex.EntityValidationErrors)
            {
                foreach (var error in entity.ValidationErrors)
                {
                    sb.AppendFormat(CultureInfo.InvariantCulture, "Property:{0}, error: {1}", error.PropertyName, error.ErrorMessage);
                    sb.AppendLine();
                }
            }
            GalaSoft.MvvmLight.Messaging.Messenger.Default.Send<ErrorDialogMessage>(new ErrorDialogMessage(sb.ToString(), null));
        }

        private void SetSortings()
        {
            // Groups are sorted by name; devices by the type of the underlying entity descending,
            // then by Mux ascending, using property paths through DbDeviceObject.
            this.AtosDeviceView.SortDescriptions.Add(new SortDescription("Name", ListSortDirection.Ascending));
            this.DeviceView.SortDescriptions.Add(new SortDescription("DbDeviceObject.Type", ListSortDirection.Descending));
            this.DeviceView.SortDescriptions.Add(new SortDescription("DbDeviceObject.Mux", ListSortDirection.Ascending));
        }

        #endregion Private methods
    }
}
