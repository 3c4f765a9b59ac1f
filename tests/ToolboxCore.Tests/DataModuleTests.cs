/*
 * Tests the data module's view-model logic through the singleton controller and the default
 * messenger. The constructor resets the controller's selection before each test, and each test
 * registers its own handlers on the messenger. Commands are checked by capturing the
 * NavigationMessage they send, or by their CanExecute answers as controller properties change. The
 * ribbon filter tests capture the container that DataTabViewModel sends, and the column filter
 * runs over profiles held in memory through DataFilterBuilder. Copy dialog validation and tree
 * node expansion are tested on their own view models.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GalaSoft.MvvmLight.Messaging;
using Peldetix.Toolbox.Database.Entities;
using Peldetix.Toolbox.Library.Helpers;
using Peldetix.Toolbox.Library.MVVM;
using Peldetix.Toolbox.Library.MVVM.CommonMessages;
using Peldetix.Toolbox.Module.Data.Common;
using Peldetix.Toolbox.Module.Data.Resources;
using Peldetix.Toolbox.Module.Data.ViewModel;
using Xunit;

namespace ToolboxCore.Tests
{
    /// <summary>
    /// The data module (014, key "dataview"): the view-model logic without WPF types. Its
    /// controller is a singleton and talks over the default messenger, so these tests run one
    /// after the other.
    /// </summary>
    [Collection("CoreSettings")]
    public class DataModuleTests : IDisposable
    {
        /// <summary>
        /// The shared singleton outlives each test, so the constructor clears its profile, trafo
        /// check and selection type; otherwise one test's selection would carry into the next.
        /// </summary>
        private readonly DataModuleController controller;

        public DataModuleTests()
        {
            ExtendedDispatcher.Initialize();
            controller = DataModuleController.Instance;
            controller.CurrentProfile = null;
            controller.CurrentTrafoCheck = null;
            controller.CurrentSelectionType = SelectionType.NoSelection;
        }

        public void Dispose()
        {
            // Drops every handler registered with this test instance as recipient, so lambdas
            // holding one test's lists stop receiving messages sent by later tests.
            Messenger.Default.Unregister(this);
        }

        [Fact]
        public void ProfileCommandsSendWhatTheHostOpens()
        {
            // The messages are recorded in the order they are sent, so New lands at index 0 and
            // Open at index 1.
            var sent = new List<NavigationMessage>();
            Messenger.Default.Register<NavigationMessage>(this, sent.Add);
            controller.CurrentProfile = new Profile { Id = 7, Name = "T1" };

            controller.NewProfileCommand.Execute(null);
            controller.OpenProfileCommand.Execute(null);

            // The host (048 RibbonViewModel) opens the profile editor on these names.
            Assert.Equal(NavigationTarget.Profile, sent[0].Type);
            Assert.Equal(NavigationAction.New, sent[0].Action);
            Assert.Equal(NavigationAction.Open, sent[1].Action);
            // Open carries the controller's current profile as MasterProfile, here Id 7.
            Assert.Equal(7, sent[1].MasterProfile.Id);
        }

        [Fact]
        public void ProfileOpenedElsewhereCannotBeOpenedOrDeleted()
        {
            var openProfiles = new[] { 7 };
            // Stands in for the host answering the status query: id 7 is reported as open
            // elsewhere, and id 8 is not.
            Messenger.Default.Register<ProfileStatusQueryMessage>(this, m => m.Execute(openProfiles.Contains(m.ProfileId)));

            // No profile is selected after the constructor's reset, so opening is unavailable
            // before the query even matters.
            Assert.False(controller.OpenProfileCommand.CanExecute(null));

            controller.CurrentProfile = new Profile { Id = 7 };
            Assert.False(controller.OpenProfileCommand.CanExecute(null));
            Assert.False(controller.DeleteProfileCommand.CanExecute(null));

            controller.CurrentProfile = new Profile { Id = 8 };
            Assert.True(controller.OpenProfileCommand.CanExecute(null));
            Assert.True(controller.DeleteProfileCommand.CanExecute(null));
        }

        [Fact]
        public void TrafoCheckCommandsNeedASelectedTrafoCheck()
        {
            controller.CurrentProfile = new Profile { Id = 7 };
            // A selected profile alone does not enable the trafo check commands.
            Assert.False(controller.MoveTrafoCheckCommand.CanExecute(null));
            Assert.False(controller.DeleteTrafoCheckCommand.CanExecute(null));

            controller.CurrentTrafoCheck = new TrafoCheck { Id = 3 };
            Assert.True(controller.MoveTrafoCheckCommand.CanExecute(null));
            Assert.True(controller.DeleteTrafoCheckCommand.CanExecute(null));
        }

        [Fact]
        public void ReportCommandsFollowTheSelectedMeasurement()
        {
            // The report tab is created before the controller changes, and its answers follow
            // those later changes.
            var report = new ReportRibbonTabModel();
            controller.CurrentProfile = new Profile { Id = 7 };
            controller.CurrentSelectionType = SelectionType.Profile;
            // A profile selection gives no report.
            Assert.False(report.OpenReportCommand.CanExecute(null));

            controller.CurrentTrafoCheck = new TrafoCheck { Id = 3 };
            controller.CurrentSelectionType = SelectionType.CTCheck;

            // A selected trafo check under CTCheck enables the report, shows the CT data section,
            // hides the TR graph section and takes the CT title from the DataExport settings.
            Assert.True(report.OpenReportCommand.CanExecute(null));
            Assert.True(report.CtDataSectionVisible);
            Assert.False(report.TrGraphSectionVisible);
            Assert.Equal(Peldetix.Toolbox.DataExport.Properties.Settings.Default.CtReportTitel, report.ReportTitle);
        }

        [Fact]
        public void RibbonFilterSendsTheChosenColumns()
        {
            IRibbonFilterParameterContainer received = null;
            Messenger.Default.Register<IRibbonFilterParameterContainer>(this, f => received = f);
            var tab = new DataTabViewModel
            {
                // What the ribbon's combo boxes of ComboBoxItems hand to the bound strings.
                ProfileFilterFirstSelection = "System.Windows.Controls.ComboBoxItem: " + StaticUi.PROFILE_NAME,
                ProfileFilterSecondSelection = "System.Windows.Controls.ComboBoxItem: " + StaticUi.SELECT,
                FirstFilterKeyword = "T1",
            };
            // Setting the selections while the filter is off sends nothing.
            Assert.Null(received);

            // Switching the filter on sends the container with the combo box prefix stripped, so
            // "System.Windows.Controls.ComboBoxItem: " + PROFILE_NAME arrives as PROFILE_NAME.
            tab.IsDataFilterActivated = true;

            Assert.Equal(StaticUi.PROFILE_NAME, received.FirstProfileColumn);
            Assert.Equal(StaticUi.SELECT, received.SecondProfileColumne);
            Assert.Equal("T1", received.FirstProfileColumnKeyword);
        }

        [Fact]
        public void RibbonFilterWithTheSecondColumnUnsetSendsOnlyTheFirst()
        {
            IRibbonFilterParameterContainer received = null;
            Messenger.Default.Register<IRibbonFilterParameterContainer>(this, f => received = f);
            // Here the filter is on first, so changing a selection sends the container by itself.
            var tab = new DataTabViewModel { IsDataFilterActivated = true };

            tab.ProfileFilterFirstSelection = "System.Windows.Controls.ComboBoxItem: " + StaticUi.PROFILE_NAME;

            Assert.Equal(StaticUi.PROFILE_NAME, received.FirstProfileColumn);
            // A second selection that was never set arrives as null, not as SELECT.
            Assert.Null(received.SecondProfileColumne);
        }

        [Fact]
        public void ColumnFilterKeepsTemplatesUnlessExcluded()
        {
            // The three IsTemplate states are false, null and true, so the template rule is seen
            // for each one.
            var profiles = new[]
            {
                new Profile { Id = 1, Name = "T1-Nord", IsTemplate = false },
                new Profile { Id = 2, Name = "T2-Sued", IsTemplate = null },
                new Profile { Id = 3, Name = "Vorlage", IsTemplate = true },
            };
            var filter = new RibbonFilterParameterContainer
            {
                FirstProfileColumn = StaticUi.PROFILE_NAME,
                FirstProfileColumnKeyword = "T1",
                SecondProfileColumne = StaticUi.SELECT,
            };

            // Keyword "T1" on the name column keeps profile 1. It drops profile 2, whose
            // IsTemplate is null. It keeps template 3 even though its name does not contain "T1".
            Assert.Equal(new[] { 1, 3 }, Filter(profiles, filter));

            filter.ExcludeTemplatesFromFilter = true;
            // With templates excluded, only the keyword match, profile 1, remains.
            Assert.Equal(new[] { 1 }, Filter(profiles, filter));

            filter.FirstProfileColumn = StaticUi.SELECT;
            // With both columns at SELECT, no column condition applies, and all three profiles
            // stay even though the exclude flag is still set.
            Assert.Equal(new[] { 1, 2, 3 }, Filter(profiles, filter));
        }

        [Fact]
        public void CopyNeedsASerialNumberForProfilesOnly()
        {
            // The true argument makes this a profile copy, whose OK stays disabled until a serial
            // is entered.
            var profileCopy = new ProfileCopyDialogViewModel("Copy of: T1", true);
            Assert.False(profileCopy.OkCommand.CanExecute(null));
            profileCopy.Serial = "4711";
            Assert.True(profileCopy.OkCommand.CanExecute(null));

            // With false, OK is enabled without any serial.
            var templateCopy = new ProfileCopyDialogViewModel("From profile: T1", false);
            Assert.True(templateCopy.OkCommand.CanExecute(null));

            // An empty name is refused (the dialog shows the message) and disables OK.
            var error = Assert.Throws<FormatException>(() => templateCopy.ProfileName = string.Empty);
            Assert.Equal(StaticUi.PROFILE_NAME_EMPTY_ERROR, error.Message);
            Assert.False(templateCopy.OkCommand.CanExecute(null));
        }

        [Fact]
        public void ATreeNodeWithoutLazyLoadingKeepsItsChildrenWhenExpandedOrCollapsed()
        {
            var node = new TreeViewItemViewModel(null, null, false);
            var child = new TreeViewItemViewModel(node, node, false);
            node.Children.Add(child);

            // Expanding the child expands its parent as well.
            child.IsExpanded = true;
            Assert.True(node.IsExpanded);
            Assert.Same(child, Assert.Single(node.Children));

            // Collapsing does not clear the children of a node built without lazy loading.
            node.IsExpanded = false;
            Assert.Same(child, Assert.Single(node.Children));
        }

        /// <summary>
        /// Treats the profiles as an in-memory IQueryable and lets BuildFilter replace it through
        /// ref with the filtered query. It returns the remaining ids in their input order.
        /// </summary>
        private static int[] Filter(IEnumerable<Profile> profiles, IRibbonFilterParameterContainer filter)
        {
            // No trafo check dates are set, so the filter does not query the database.
            var query = profiles.AsQueryable();
            DataFilterBuilder.BuildFilter(null, filter, ref query);
            return query.Select(p => p.Id).ToArray();
        }
    }
}
