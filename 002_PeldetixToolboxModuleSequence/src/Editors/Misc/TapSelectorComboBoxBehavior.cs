/*
 * Drives a channel combo box together with a tap combo box named cbTaps under the same StackPanel.
 * Once cbTaps can be found, the channel box gets one letter, A to D, for each channel of the root
 * activity whose winding system setting is not "OFF", and is filled again whenever the root
 * activity reports a change. Each channel selection reads that channel's winding system number and
 * loads the current profile's matching winding system with its setup taps from the database. It
 * then lists the tap descriptions in cbTaps, keeping the bound value selected when it is still
 * present.
 */
using System;
using System.Data.Entity;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;

using Peldetix.Toolbox.Database;

using Peldetix.Toolbox.Library.Helpers;

using Peldetix.Toolbox.Module.Profile.Common;

using Peldetix.Toolbox.Module.Sequence.Common;

namespace Peldetix.Toolbox.Module.Sequence.Editors.Misc
{
    internal class TapSelectorComboBoxBehavior : Behavior<ComboBox>
    {
        /// <summary>
        /// Nearest StackPanel ancestor of the channel box; cbTaps is searched for beneath it.
        /// </summary>
        private StackPanel parentStackPanel;
        /// <summary>
        /// Found on first use and kept afterwards.
        /// </summary>
        private ComboBox tapSelectionComboBox;
        private IModuleController profileController;
        private IWorkflowDataService dataService;

        #region Methods
        protected override void OnAttached()
        {
            base.OnAttached();

            profileController = BehaviorHelper.FindProfileControllerObject(AssociatedObject);
            dataService = BehaviorHelper.GetDataService(profileController);

            parentStackPanel = AssociatedObject.FindVisualParent<StackPanel>();

            // Before the panel has loaded, its children may be absent, so the search waits for
            // Loaded; after that, LayoutUpdated retries until cbTaps appears.
            if(parentStackPanel.IsLoaded)
            {
                if(!Initalize(parentStackPanel))
                {
                    // Find the combobox on layout update of parent stackpanel to ensure finding the combobox
                    parentStackPanel.LayoutUpdated += parentStackPanel_LayoutUpdated;
                }
            }
            else
            {
                parentStackPanel.Loaded += parentStackPanel_Loaded;
            }

            AssociatedObject.Tag = "TEST";
        }

        protected override void OnDetaching()
        {
            dataService.RootActivity.Changed -= new EventHandler(root_Changed);
        }

        private void root_Changed(object sender, EventArgs e)
        {
            GetData();
        }

        void parentStackPanel_Loaded(object sender, RoutedEventArgs e)
        {
            if(!Initalize(parentStackPanel))
            {
                parentStackPanel.LayoutUpdated += parentStackPanel_LayoutUpdated;
            }
            // Loaded is handled once; if cbTaps was still missing, the retries continue through
            // LayoutUpdated.
            parentStackPanel.Loaded -= parentStackPanel_Loaded;
        }

        void parentStackPanel_LayoutUpdated(object sender, EventArgs e)
        {
            // LayoutUpdated fires after every layout pass, so the handler is removed as soon as
            // the search succeeds.
            if(Initalize(parentStackPanel))
            {
                parentStackPanel.LayoutUpdated -= parentStackPanel_LayoutUpdated;
            }
        }

        /// <summary>
        /// Looks for the combobox with the specified name.
        /// Returns true if found.
        /// </summary>
        private bool Initalize(StackPanel parentStackPanel)
        {
            // cbTaps name must match to the name set in the Grid.
            bool found = parentStackPanel.FindChild<ComboBox>("cbTaps") != null;

            // Once cbTaps is found, both lists are filled, and every later root activity change
            // fills them again.
            if(found)
            {
                GetData();
                dataService.RootActivity.Changed += new EventHandler(root_Changed);
            }

            return found;
        }

        /// <summary>
        /// Fills the channel box from the root activity and then the tap box; it runs on
        /// initialization and on each root activity change.
        /// </summary>
        private async void GetData()
        {
            FindCaptionSelectionBox();

            // Items are added without clearing first; a channel letter already listed is not added again.
            if(dataService.RootActivity.WindingSystemChannelA != "OFF" && !AssociatedObject.Items.Contains("A"))
            {
                AssociatedObject.Items.Add("A");
            }

            if(dataService.RootActivity.WindingSystemChannelB != "OFF" && !AssociatedObject.Items.Contains("B"))
            {
                AssociatedObject.Items.Add("B");
            }

            if(dataService.RootActivity.WindingSystemChannelC != "OFF" && !AssociatedObject.Items.Contains("C"))
            {
                AssociatedObject.Items.Add("C");
            }

            if(dataService.RootActivity.WindingSystemChannelD != "OFF" && !AssociatedObject.Items.Contains("D"))
            {
                AssociatedObject.Items.Add("D");
            }

            // With no text yet, the first listed letter is selected.
            if(String.IsNullOrEmpty(AssociatedObject.Text))
            {
                AssociatedObject.SelectedIndex = 0;
            }

            await FillCaptionSelectionCombo();

            // Removing before adding keeps exactly one subscription, since GetData runs again on
            // every root activity change.
            AssociatedObject.SelectionChanged -= new SelectionChangedEventHandler(AssociatedObject_SelectionChanged);
            AssociatedObject.SelectionChanged += new SelectionChangedEventHandler(AssociatedObject_SelectionChanged);
        }

        private async void AssociatedObject_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            FindCaptionSelectionBox();

            await FillCaptionSelectionCombo();
        }

        private void FindCaptionSelectionBox()
        {
            if(tapSelectionComboBox == null)
            {
                tapSelectionComboBox = parentStackPanel.FindChild<ComboBox>("cbTaps");
            }
        }

        private async Task FillCaptionSelectionCombo()
        {
            if(!String.IsNullOrEmpty(AssociatedObject.Text))
            {
                Char prop = 'n';

                // The selected item takes precedence over the typed text; both are upper-cased, so
                // "b" picks channel B.
                if(AssociatedObject.SelectedItem != null)
                {
                    prop = AssociatedObject.SelectedItem.ToString().ToUpperInvariant()[0];
                }
                else
                {
                    prop = AssociatedObject.Text.ToUpperInvariant()[0];
                }

                if(prop == 'n') // n = none
                {
                    return;
                }

                string windingSystem = String.Empty;

                // Letters A to D read the matching winding system setting of the root activity;
                // any other letter leaves the tap box untouched.
                switch(prop)
                {
                    case 'A':
                        windingSystem = dataService.RootActivity.WindingSystemChannelA;
                        break;
                    case 'B':
                        windingSystem = dataService.RootActivity.WindingSystemChannelB;
                        break;
                    case 'C':
                        windingSystem = dataService.RootActivity.WindingSystemChannelC;
                        break;
                    case 'D':
                        windingSystem = dataService.RootActivity.WindingSystemChannelD;
                        break;
                    default:
                        return;
                }

                // A letter other than A to D returns above; an empty setting is treated like OFF.
                if(windingSystem == "OFF" || String.IsNullOrWhiteSpace(windingSystem))
                {
                    tapSelectionComboBox.Items.Clear();
                }
                else
                {
                    await HandleTapSelectionComboAsync(windingSystem);
                }
            }
        }

        private async Task HandleTapSelectionComboAsync(String windingSystem)
        {
            // The bound value is read through dynamic before clearing, so that it can be
            // reselected; a null data context gives null.
            string selectedValue = ((dynamic)tapSelectionComboBox.DataContext)?.Value;
            tapSelectionComboBox.Items.Clear();
            using(var context = new ToolboxDatabaseEntities())
            {
                // Only the first non-blank character is parsed, so " 2 yn" gives winding system 2;
                // a non-digit first character makes int.Parse throw.
                int wsno = int.Parse(windingSystem.Trim()[0].ToString(), CultureInfo.InvariantCulture);

                // Takes the first winding system with that number in the current profile, together
                // with its setup taps; with no match, items is null and cbTaps stays empty.
                var items = (await context.WindingSystems.Include(x => x.SetupTaps)
                    .Where(w => w.ProfileId == profileController.CurrentProfile.Id && w.WS == wsno).FirstOrDefaultAsync())?.SetupTaps?.ToList();

                if(items?.Count > 0)
                {
                    items.ForEach(d =>
                                 {
                                     tapSelectionComboBox.Items.Add(d.Description);
                                 });

                    // An ordinal match keeps the earlier selection when its description is still
                    // listed; otherwise the first tap is selected.
                    if(items.Any(t => t.Description.Equals(selectedValue, StringComparison.Ordinal)))
                    {
                        tapSelectionComboBox.SelectedValue = selectedValue;
                    }
                    else
                    {
                        tapSelectionComboBox.SelectedIndex = 0;
                    }
                }
            }
        }
        #endregion
    }
}
