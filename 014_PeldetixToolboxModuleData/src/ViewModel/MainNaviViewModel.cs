/*
 * Keeps the navigation list of profiles for the data module: an observable collection of profile
 * view models, with one template entry that is kept last. Profiles are loaded from the database
 * asynchronously, narrowed by ribbon filter parameters that arrive through the messenger.
 * Navigation messages add or remove single entries. A reload resets the controller's current
 * selection, removes the profile entries and starts a new load, and a version counter lets a later
 * load supersede an earlier one. Sort commands rebuild the collection in a chosen order, and edits
 * to the collection run under its SyncRoot lock.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Peldetix.Toolbox.Database;
using Peldetix.Toolbox.Database.Entities;
using Peldetix.Toolbox.Library.Helpers;
using Peldetix.Toolbox.Library.MVVM;
using Peldetix.Toolbox.Library.MVVM.Command;
using Peldetix.Toolbox.Library.MVVM.CommonMessages;
using Peldetix.Toolbox.Module.Data.Common;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Data.Entity;
using System.Windows.Data;

namespace Peldetix.Toolbox.Module.Data.ViewModel
{
    public class MainNaviViewModel : ViewModelBase
    {
        #region Fields

        private static readonly SortDescription SORT_BY_ID = new SortDescription("Master.Id", ListSortDirection.Ascending);
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(MainNaviViewModel));
        /// <summary>
        /// Last filter received through the messenger; it stays null until the first filter message
        /// arrives, and while it is null loads apply only the template exclusion.
        /// </summary>
        private IRibbonFilterParameterContainer filterParams;
        private Boolean isBusy = false;
        /// <summary>
        /// SyncRoot of Objects, locked by loads, sorts, imports and removals; Monitor locks are
        /// re-entrant, so locked methods can call other locked methods.
        /// </summary>
        private readonly Object syncRoot;
        /// <summary>
        /// Incremented by each load; a load applies its results only if its number is still the
        /// latest one.
        /// </summary>
        private Int32 loadVersion = 0;

        #endregion //Fields

        #region Constructor

        /// <summary>
        /// Order matters here: the commands must exist before the view's CollectionChanged handler
        /// can run, and syncRoot must be set before LoadDataAsync locks on it, because locking on
        /// null throws.
        /// </summary>
        public MainNaviViewModel()
        {
            // In design mode nothing is built, so Objects and View stay null.
            if (IsInDesignMode)
                return;

            this.InitializeCommands();
            this.InitializeMessenger();

            this.Objects = new ObservableCollection<TreeViewItemViewModel>();
            // The template entry is added first and is the only entry at this point; later inserts
            // go at Count - 1, so it stays last.
            this.Objects.Add(new TemplateViewModel());
            this.View = CollectionViewSource.GetDefaultView(this.Objects);

            // Adds and removes refresh the sort commands' CanExecute, which depends on whether any
            // profile entry exists.
            this.View.CollectionChanged += this.View_CollectionChanged;
            this.syncRoot = ((ICollection)this.Objects).SyncRoot;

            this.LoadDataAsync();

            Messenger.Default.Register<NotificationMessageWithCallback>(this, this.OnNotificationMessageWithCallbackReceived);
            // Lets the controller's busy state drive this view model's IsBusy as well.
            DataModuleController.Instance.PropertyChanged += this.DataModuleControllerPropertyChanged;
        }

        #endregion //Constructor

        #region Properties

        public RelayCommand CollapseAllCommand { get; private set; }
        public RelayCommand ExpandAllCommand { get; private set; }

        public Boolean IsBusy
        {
            get { return this.isBusy; }
            set
            {
                this.isBusy = value;
                this.RaisePropertyChanged(() => this.IsBusy);
            }
        }

        public ObservableCollection<TreeViewItemViewModel> Objects { get; }

        public RelayCommand RefreshDataCommand { get; private set; }

        public RelayCommand SortByCreationDateCommand { get; private set; }
        public RelayCommand SortByNameAscendingCommand { get; private set; }
        public RelayCommand SortByNameDescendingCommand { get; private set; }

        /// <summary>
        /// wrapper to provide a filtered view on the Objects property to avoid having to constantly refresh the source list
        /// </summary>
        public ICollectionView View { get; }

        #endregion //Properties

        #region Private Methods

        /// <summary>
        /// Only Add and Remove notify the commands; a Clear during sorting raises Reset and is
        /// ignored here.
        /// </summary>
        private void View_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                case NotifyCollectionChangedAction.Remove:
                    {
                        SortByCreationDateCommand.RaiseCanExecuteChanged();
                        SortByNameAscendingCommand.RaiseCanExecuteChanged();
                        SortByNameDescendingCommand.RaiseCanExecuteChanged();
                        break;
                    }
            }
        }

        /// <summary>
        /// verifies a profile to be added to the main collection - only taxable profiles are allowed to be imported and only if they don't already exist within the collection
        /// </summary>
        /// <param name="profile"></param>
        private void CheckAndImportProfile(Profile profile)
        {
            if (profile == null)
                return;

            lock (this.syncRoot)
            {
                // Skips the import if an entry whose ActualObject is a Profile with the same Guid
                // is already present.
                if (this.Objects
                        .Select(p => new { p, master = p.ActualObject as Profile })
                        .Where(a => a.master != null)
                        .Where(a => a.master.Guid == profile.Guid)
                        .Select(a => a.p)
                        .FirstOrDefault() != null)
                    return;

                // Template and group profiles are never listed; others are inserted just before
                // the template entry.
                if (!IsTemplateOrGroupMember(profile))
                    this.Objects.Insert(this.Objects.Count - 1, new ProfileViewModel(null, null, profile));
            }
        }

        /// <summary>
        /// Removes only ProfileViewModel entries, so the template entry survives a reload.
        /// </summary>
        private void ClearMainCollection()
        {
            lock (this.syncRoot)
            {
                // ToList is necessray to iterate/manipulate collection
                this.Objects.OfType<ProfileViewModel>().ToList().ForEach(m =>
                {
                    // Each entry is made unselectable before it leaves the collection.
                    m.CanBeSelected = false;
                    this.Objects.Remove(m);
                });
            }
        }

        private void DataModuleControllerPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var controller = (DataModuleController)sender;
            // Reacts only to IsBusy changes; other controller properties are ignored.
            if (e.PropertyName.Equals(nameof(DataModuleController.Instance.IsBusy)))
            {
                this.IsBusy = controller.IsBusy;
            }
        }

        private void InitializeCommands()
        {
            this.ExpandAllCommand = new RelayCommand(() => this.OnExpandAllExecuted());
            this.CollapseAllCommand = new RelayCommand(() => this.OnCollapseAllExecuted());
            this.RefreshDataCommand = new RelayCommand(() => this.Reload());

            // All three sort commands share one CanExecute check, so they are enabled and disabled
            // together.
            this.SortByCreationDateCommand = new RelayCommand(() => this.OnSortByCreationDateCommandExecuted(), () => this.SortCommandCanExecute());
            this.SortByNameAscendingCommand = new RelayCommand(() => this.OnSortByNameAscendingCommandExecuted(), () => this.SortCommandCanExecute());
            this.SortByNameDescendingCommand = new RelayCommand(() => this.OnSortByNameDescendingCommandExecuted(), () => this.SortCommandCanExecute());
        }

        private void InitializeMessenger()
        {
            this.MessengerInstance = Messenger.Default;
            MessengerInstance.Register<NavigationMessage>(this, (m) =>
            {
                // Only messages aimed at the profile navigation are handled; others for different
                // targets pass through.
                if (m.Type == NavigationTarget.ProfileNavi)
                {
                    switch (m.Action)
                    {
                        case NavigationAction.MasterProfileChanged:
                            {
                                // Both actions marshal onto the UI thread, since Objects is bound
                                // to the view.
                                ExtendedDispatcher.CheckBeginInvokeOnUI(() => this.RemoveObject(m.MasterProfile));
                                break;
                            }
                        case NavigationAction.Created:
                            {
                                ExtendedDispatcher.CheckBeginInvokeOnUI(() => this.CheckAndImportProfile(m.MasterProfile));
                                break;
                            }
                    }
                }
            });

            // A Refresh data-handling message triggers the same reload as the refresh command.
            this.MessengerInstance.Register<DataHandlingAction>(this, message =>
            {
                if (message == DataHandlingAction.Refresh)
                    this.Reload();
            });
            // Stores the new filter before reloading, so the load started next reads it.
            this.MessengerInstance.Register<IRibbonFilterParameterContainer>(this, f =>
            {
                this.filterParams = f;
                this.Reload();
            });
        }

        private async void LoadDataAsync()
        {
            // The finally block resets IsBusy even when the query throws, if no newer load has
            // started. As an async void method, any exception is raised on the caller's
            // synchronization context.
            if (IsInDesignModeStatic == false)
            {
                // Set before the version is taken, so the busy state shows even while an earlier
                // load is still running.
                this.IsBusy = true;
                Int32 version;
                // Example: two quick reloads take versions 1 and 2; when load 1 finishes, 1 != 2,
                // so its profiles are dropped and it leaves IsBusy alone.
                lock (this.syncRoot)
                    version = ++this.loadVersion;

                try
                {
                    using (var context = new ToolboxDatabaseEntities())
                    {
                        // Keeps profiles whose IsTemplate is null or false.
                        var query = context.Profiles.Where(p => p.IsTemplate.HasValue == false || (p.IsTemplate.HasValue && p.IsTemplate.Value == false));

                        if (this.filterParams != null)
                            DataFilterBuilder.BuildFilter(context, this.filterParams, ref query);

                        // Sorting by name happens in memory after the database query completes.
                        List<Profile> profiles = (await query.ToListAsync()).OrderBy(p => p.Name).ToList();

                        lock (this.syncRoot)
                        {
                            // A newer load has started, so these results are stale and are
                            // discarded.
                            if (version != this.loadVersion)
                                return;

                            profiles.ForEach(p =>
                            {
                                // Also skips profiles whose Guid is already listed, for example
                                // ones imported by a Created message while the query ran.
                                if (!IsTemplateOrGroupMember(p) && this.Objects.OfType<IProfileViewModel>().Any(i => i.Master.Guid == p.Guid) == false)
                                {
                                    this.Objects.Insert(this.Objects.Count - 1, new ProfileViewModel(null, null, p));
                                }
                            });
                        }
                    }
                }
                finally
                {
                    // Only the newest load clears the busy flag, so an older load finishing early
                    // cannot hide a load still running.
                    if (version == this.loadVersion)
                        this.IsBusy = false;
                }
            }
        }

        /// <summary>
        /// Collapses every entry, the template included.
        /// </summary>
        private void OnCollapseAllExecuted()
        {
            lock (this.syncRoot)
            {
                foreach (TreeViewItemViewModel item in this.Objects)
                    item.CollapseAll();
            }
        }

        private void OnExpandAllExecuted()
        {
            lock (this.syncRoot)
            {
                foreach (TreeViewItemViewModel item in this.Objects)
                    item.ExpandAll();
            }
        }

        private void OnNotificationMessageWithCallbackReceived(NotificationMessageWithCallback message)
        {
            // Answers only this fixed notification, with the Ids of locked profile entries; the
            // result is a deferred LINQ query, evaluated when the callback enumerates it.
            if (message.Notification == "{E7C193E3-280C-4F43-80CD-D33C071FDB22}")
            {
                var result = this.Objects.OfType<IProfileViewModel>()
                    .Where(p => p.Locked == true)
                    .Select(p => p.Master.Id);

                //Execute the callback, returning a value
                message.Execute(result);
            }
        }

        private void OnSortByCreationDateCommandExecuted()
        {
            lock (this.syncRoot)
            {
                // ToList is necessray to iterate/manipulate collection
                var master = (TemplateViewModel)this.Objects.Single(o => o is TemplateViewModel);
                // Orders profile items by Master.Id ascending.
                var items = this.Objects.OfType<ProfileItemBase>().ToList().OrderBy(o => o.Master.Id).ToList();

                // The collection is cleared and refilled from the sorted copy, then the template
                // is appended so it stays last.
                this.Objects.Clear();
                items.ForEach(this.Objects.Add);
                this.Objects.Add(master);
            }
        }

        private void OnSortByNameAscendingCommandExecuted()
        {
            lock (this.syncRoot)
            {
                // ToList is necessray to iterate/manipulate collection
                var master = (TemplateViewModel)this.Objects.Single(o => o is TemplateViewModel);
                // Same rebuild as the Id sort, ordered by Master.Name ascending.
                var items = this.Objects.OfType<ProfileItemBase>().ToList().OrderBy(o => o.Master.Name).ToList();

                this.Objects.Clear();
                items.ForEach(this.Objects.Add);
                this.Objects.Add(master);
            }
        }

        private void OnSortByNameDescendingCommandExecuted()
        {
            lock (this.syncRoot)
            {
                // ToList is necessray to iterate/manipulate collection
                var master = (TemplateViewModel)this.Objects.Single(o => o is TemplateViewModel);
                // Same rebuild, ordered by Master.Name descending.
                var items = this.Objects.OfType<ProfileItemBase>().ToList().OrderByDescending(o => o.Master.Name).ToList();

                this.Objects.Clear();
                items.ForEach(this.Objects.Add);
                this.Objects.Add(master);
            }
        }

        private void Reload()
        {
            // Clears the controller's current profile, check and selection type before the entries
            // are removed.
            DataModuleController.Instance.CurrentProfile = null;
            DataModuleController.Instance.CurrentTrafoCheck = null;
            DataModuleController.Instance.CurrentSelectionType = SelectionType.NoSelection;

            this.ClearMainCollection();
            this.LoadDataAsync();
        }

        /// <summary>
        /// Removes the first non-template entry whose Profile has the given Id, moving the
        /// selection to a neighbour first; template and group profiles are not searched for.
        /// </summary>
        private void RemoveObject(Profile profile)
        {
            lock (this.syncRoot)
            {
                if (IsTemplateOrGroupMember(profile) == false)
                {
                    // ToArray is necessray to iterate/manipulate collection
                    foreach (var item in this.Objects.Where(o => (o is TemplateViewModel) == false).ToArray())
                    {
                        var vmProfile = item.ActualObject as Profile;
                        if (vmProfile?.Id == profile.Id)
                        {
                            List<TreeViewItemViewModel> list;
                            Int32 index = this.Objects.IndexOf(item);

                            // Example: with [A, B, Template], removing A (index 0) selects B, and
                            // removing B (index 1) selects A; with [A, Template], removing A
                            // selects the template.
                            if (this.Objects.Count > 1)
                            {
                                list = this.Objects.ToList();
                                // Every entry is deselected so that only the chosen neighbour ends
                                // up selected.
                                list.ForEach(o => o.IsSelected = false);

                                if (index == 0)
                                {
                                    this.Objects.ElementAt(index + 1).IsSelected = true;
                                    // Profile entries are made unselectable while the selection
                                    // moves; the call at the end of the lock makes them selectable
                                    // again.
                                    this.SetObjectSelectionMode(false);
                                }
                                else if (this.Objects.Count >= 1)
                                {
                                    this.Objects.ElementAt(index - 1).IsSelected = true;
                                    this.SetObjectSelectionMode(false);
                                }
                            }

                            this.Objects.Remove(item);
                            break; // since 'Objects' may have changed - this way 'foreach' loop ends here and continues when this method is called again
                        }
                    }
                }

                // Runs whether or not a match was found, so profile entries always end up
                // selectable.
                this.SetObjectSelectionMode(true);
            }
        }

        /// <summary>
        /// Applies only to IProfileViewModel entries; the template entry is left unchanged.
        /// </summary>
        private void SetObjectSelectionMode(Boolean flag)
        {
            lock (this.syncRoot)
            {
                foreach (IProfileViewModel m in this.Objects.OfType<IProfileViewModel>())
                    m.CanBeSelected = flag;
            }
        }

        /// <summary>
        /// False when the template is the only entry, since there is nothing to sort.
        /// </summary>
        private Boolean SortCommandCanExecute()
        {
            lock (this.syncRoot)
            {
                return this.Objects.Any(o => o is IProfileViewModel);
            }
        }
        #endregion //Methods

        #region Helper

        /// <summary>
        /// Example: IsTemplate null and ProfileGroupId 0 counts as a group member, since 0 &gt; -1;
        /// ProfileGroupId null or -1 with IsTemplate false or null is neither.
        /// </summary>
        private static Boolean IsTemplateOrGroupMember(Profile profile)
        {
            Boolean t = profile.IsTemplate.HasValue && profile.IsTemplate.Value;
            Boolean g = profile.ProfileGroupId.HasValue && profile.ProfileGroupId.Value > -1;
            return t || g;
        }

        #endregion
    }
}
