using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using log4net;
using Peldetix.Toolbox.Library;
using Peldetix.Toolbox.Library.MVVM;
using Peldetix.Toolbox.Library.MVVM.CommonMessages;
using Peldetix.Toolbox.Database;
using Peldetix.Toolbox.Database.Entities;
using Peldetix.Toolbox.Module.Data.Common;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Peldetix.Toolbox.Module.Data.ViewModel
{
    /// <summary>
    /// Base class for derived viewmodels such as <see cref="ProfileViewModel"/>
    /// </summary>
    /// <seealso cref="TreeViewItemViewModel" />
    public abstract class ProfileItemBase : TreeViewItemViewModel, IProfileViewModel
    {
        #region Fields

        /// <summary>
        /// Indicates if the profile is locked by another tool client via TDI/Service.
        /// </summary>
        private bool locked;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ProfileItemBase" /> class.
        /// </summary>
        /// <param name="root">The root.</param>
        /// <param name="parent">The parent.</param>
        /// <param name="profile">The profile.</param>
        /// <param name="description">The description.</param>
        /// <param name="lazyLoadChildren">If set to <c>true</c> lazy load children.</param>
        protected ProfileItemBase(TreeViewItemViewModel root, TreeViewItemViewModel parent, Profile profile, string description, bool lazyLoadChildren)
            : base(root, parent, lazyLoadChildren)
        {
            // Both are replaced together when a Modified message arrives for the same profile.
            Master = profile;
            ActualObject = profile;
            CanBeSelected = true;
            Description = description;
            InitializeCommands();
            // The lock state is queried once here. Later changes arrive as Open and Unlocked
            // navigation messages.
            CheckLock();

            MessengerInstance.Register<NavigationMessage>(this, OnNavigationMessageReceived);

            PropertyChanged += ProfileItemBase_PropertyChanged;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Checks whether this item can be selected or not.
        /// </summary>
        public bool CanBeSelected { get; set; }

        /// <summary>
        /// Gets a value indicating whether this profile is locked. Message is defined in resource files.
        /// </summary>
        public bool Locked
        {
            get { return locked; }
            private set
            {
                // The event is raised only on an actual change.
                if (locked != value)
                {
                    locked = value;
                    RaisePropertyChanged(nameof(Locked));
                }
            }
        }

        /// <summary>
        /// Gets the master <see cref="Profile"/>
        /// </summary>
        public Profile Master { get; private set; }

        /// <summary>
        /// Gets the open profile command.
        /// </summary>
        public RelayCommand OpenProfileCommand { get; private set; }

        /// <summary>
        /// Gets the profile name.
        /// </summary>
        /// <value>The name of the profile.</value>
        public string ProfileName { get { return Master.Name; } }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Loads the children of the current item and adds to the <see cref="TreeViewItemViewModel.Children" /> list of the item.
        /// </summary>
        protected override void LoadChildren()
        {
            // Only profiles whose IsTemplate is explicitly false load checks. A null IsTemplate
            // loads nothing here, although IsTemplate() treats null as a non-template.
            if (Master.IsTemplate.HasValue && !Master.IsTemplate.Value)
            {
                using (ToolboxDatabaseEntities tdx = new ToolboxDatabaseEntities())
                {
                    // ToList runs the query before the context is disposed. The callback below may
                    // run after the using block, so it must only touch this list. Ordering by Id
                    // keeps the check order stable across reloads.
                    List<TrafoCheck> checks = tdx.TrafoChecks.Where(x => x.ProfileId == Master.Id).OrderBy(x => x.Id).ToList();
                    // Children is changed on the UI thread.
                    ExtendedDispatcher.CheckBeginInvokeOnUI(() =>
                    {
                        lock (syncRoot)
                        {
                            // Clearing first makes a reload replace the checks instead of
                            // appending duplicates.
                            Children.Clear();
                            checks.ForEach(c => Children.Add(new TrafoCheckTreeModel(Root, this, c)));
                        }
                    });
                }
            }
        }

        /// <summary>
        /// Checks the lock state.
        /// </summary>
        private void CheckLock()
        {
            // Locked changes whenever the responder invokes the callback.
            Action<bool> isLocked = r => Locked = r;
            MessengerInstance.Send(new ProfileStatusQueryMessage("{1CDE6B34-94B9-4350-9425-81D8F2E481D9}", Master.Id, isLocked));
        }

        /// <summary>
        /// Initializes the commands.
        /// </summary>
        private void InitializeCommands()
        {
            OpenProfileCommand = new RelayCommand(() =>
            {
                MessengerInstance.Send(new NavigationMessage(this, Master,
                    null,
                    Library.Helpers.NavigationTarget.ProfileView,
                    NavigationAction.Open));
            });
        }

        /// <summary>
        /// Called when a <see cref="NavigationMessage"/> has been received.
        /// </summary>
        /// <param name="message">The message.</param>
        protected virtual void OnNavigationMessageReceived(NavigationMessage message)
        {
            // Profiles are matched by Guid. Messages this item sent itself are ignored, so its own
            // Open and Unlock messages never lock it.
            if (message.Type != Library.Helpers.NavigationTarget.ProfileView || message.Sender == this || Master == null ||
                    message.MasterProfile == null || Master.Guid != message.MasterProfile.Guid)
            {
                return;
            }

            switch (message.Action)
            {
                case NavigationAction.Modified:
                    ActualObject = message.MasterProfile;
                    Master = message.MasterProfile;
                    RaisePropertyChanged(nameof(ProfileName));
                    break;

                // if the object has been opened elsewhere, mark it as locked and pass the message on.
                case NavigationAction.Open:
                    Locked = true;
                    // Sent with this item as sender, so the filter above drops it on return.
                    MessengerInstance.Send(new NavigationMessage(this, Master, null,
                            Library.Helpers.NavigationTarget.ProfileView, NavigationAction.Unlock));
                    break;

                case NavigationAction.Created:
                    break;

                case NavigationAction.Unlocked:
                    Locked = false;
                    break;
                case NavigationAction.Removed:
                    // After deletion, this item stops receiving every message type.
                    MessengerInstance.Unregister(this);
                    break;

                // Not of interest
                case NavigationAction.OpenInSameTab:
                case NavigationAction.ModuleChanged:
                case NavigationAction.Unlock:
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Determines whether this profile was not created based on a template. In another words whether this profile is the template.
        /// </summary>
        /// <returns><c>true</c> if the profile is a template; otherwise, <c>false</c>.</returns>
        private bool IsTemplate()
        {
            // A missing IsTemplate value counts as not a template.
            return Master.IsTemplate == null ? false : (bool)Master.IsTemplate;
        }

        /// <summary>
        /// Handles the PropertyChanged event of the ProfileItemBase control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="PropertyChangedEventArgs" /> instance containing the event data.</param>
        private void ProfileItemBase_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // This reacts only when the item becomes selected, never on deselection, and only if
            // CanBeSelected is set.
            if (e.PropertyName.Equals(nameof(IsSelected), StringComparison.OrdinalIgnoreCase) && CanBeSelected && IsSelected)
            {
                // The controller is updated before SimpleSelected is sent, so receivers already
                // see the new current profile and selection type.
                Controller.CurrentProfile = Master;
                Controller.CurrentSelectionType = IsTemplate() ? SelectionType.Template : SelectionType.Profile;

                MessengerInstance.Send(new NavigationMessage(this, Master, null,
                        Library.Helpers.NavigationTarget.ProfileView, NavigationAction.SimpleSelected));
            }
        }

        #endregion Methods
    }
}
