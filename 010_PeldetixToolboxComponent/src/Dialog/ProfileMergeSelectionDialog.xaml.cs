/*
 * Lets the user pick which profile a given source profile is merged into, showing a nameplate for
 * each side. The constructor wraps every candidate profile in a SelectionItem, preselects the
 * first one and binds the list to icProfiles. Checking a radio button refills the destination
 * nameplate from whichever item is marked IsSelected. After the dialog closes, ProfileSelectionId
 * reads the chosen profile's Id.
 */
using Peldetix.Toolbox.Database.Entities;
using Peldetix.Toolbox.Library.Data;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;

namespace Peldetix.Toolbox.Component.Dialog
{
    /// <summary>
    /// Interaction logic for ProfileMergeSelectionDialog.xaml
    /// </summary>
    public partial class ProfileMergeSelectionDialog : Window
    {
        private readonly Profile sourceProfile;
        /// <summary>
        /// One SelectionItem per candidate profile, in the order given; the item with IsSelected
        /// set is the merge destination.
        /// </summary>
        private readonly IList<SelectionItem> destinationSelectionSource = default;

        public ProfileMergeSelectionDialog(Profile sourceProfile, IReadOnlyCollection<Profile> profiles)
        {
            InitializeComponent();
            this.sourceProfile = sourceProfile;
            // Async void: the descriptor text arrives after the await, so the name, type and
            // serial fields are only filled once that lookup completes.
            FillSourceProfileNameplate();
            this.destinationSelectionSource = profiles.Select(p => new SelectionItem(p)).ToList();
            if (this.destinationSelectionSource != null && this.destinationSelectionSource.Count > 0)
            {
                // FillDestinationProfileNameplate needs a selected item, so it is only called once
                // the first entry is marked.
                this.destinationSelectionSource[0].IsSelected = true;
                FillDestinationProfileNameplate();
            }
            this.icProfiles.ItemsSource = this.destinationSelectionSource;
        }

        /// <summary>
        /// Null when nothing is selected, for example when the profiles collection was empty.
        /// </summary>
        public int? ProfileSelectionId => this.destinationSelectionSource.FirstOrDefault(i => i.IsSelected)?.ProfileObject.Id;

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult to true makes ShowDialog return true, so the caller can then
            // read ProfileSelectionId.
            DialogResult = true;
            Close();
        }

        private async void FillSourceProfileNameplate()
        {
            this.txtSourceProfileDescription.Text = await ProfileDataHandler.GetDescriptorAsync(this.sourceProfile);
            this.txtSourceName.Text = this.sourceProfile.Name;
            this.txtSourceType.Text = this.sourceProfile.AddInfoTrafoType;
            this.txtSourceSn.Text = this.sourceProfile.AddInfoTrafoSN;
        }

        private void RadioButton_Checked(object sender, RoutedEventArgs e)
        {
            FillDestinationProfileNameplate();
        }

        private async void FillDestinationProfileNameplate()
        {
            // Assumes some item is selected; FirstOrDefault would return null otherwise.
            Profile profile = this.destinationSelectionSource.FirstOrDefault(i => i.IsSelected).ProfileObject;
            this.txtDestinationProfileDescription.Text = await ProfileDataHandler.GetDescriptorAsync(profile);
            this.txtDestinationName.Text = profile.Name;
            this.txtDestinationType.Text = profile.AddInfoTrafoType;
            this.txtDestinationSn.Text = profile.AddInfoTrafoSN;
        }
    }
}
