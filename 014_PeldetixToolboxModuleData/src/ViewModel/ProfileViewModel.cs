using Peldetix.Toolbox.Library.MVVM.CommonMessages;
using Peldetix.Toolbox.Database.Entities;

namespace Peldetix.Toolbox.Module.Data.ViewModel
{
    /// <summary>
    /// Provides all business logic to select a certain profile.
    /// </summary>
    /// <seealso cref="TreeViewItemViewModel" />
    /// <seealso cref="IProfileViewModel" />
    public class ProfileViewModel : ProfileItemBase
    {
        #region Fields

        /// <summary>
        /// The profile identifier
        /// </summary>
        private readonly int profileId;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ProfileViewModel" /> class.
        /// </summary>
        /// <param name="root">The root.</param>
        /// <param name="parent">The parent.</param>
        /// <param name="profile">The profile.</param>
        public ProfileViewModel(TreeViewItemViewModel root, TreeViewItemViewModel parent, Profile profile)
            : base(root, parent, profile, "Transformer profile.", true)
        {
            // The Id is kept from construction and stays fixed when Master is replaced by a
            // modified instance.
            profileId = profile.Id;
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Called when a <see cref="NavigationMessage" /> has been received.
        /// </summary>
        /// <param name="m">The navigation message.</param>
        protected override void OnNavigationMessageReceived(NavigationMessage m)
        {
            // The base runs first, so on Modified, Master already holds the new instance before
            // the checks reload.
            base.OnNavigationMessageReceived(m);
            if (m?.MasterProfile?.Id != profileId || m == null || m.Type != Library.Helpers.NavigationTarget.ProfileView)
            {
                return;
            }

            switch (m.Action)
            {
                case NavigationAction.Removed:
                case NavigationAction.Modified:
                    if (IsExpanded)
                    {
                        // Collapsing and re-expanding rebuilds an open node's checks after a
                        // change or deletion. A collapsed node is left as it is.
                        IsExpanded = false;
                        IsExpanded = true;
                    }

                    break;
                default:
                    break;
            }
        }

        #endregion Methods
    }
}
