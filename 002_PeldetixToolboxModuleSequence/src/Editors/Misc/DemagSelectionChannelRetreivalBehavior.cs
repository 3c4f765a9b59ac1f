/*
 * Lists in a channel combo the letters A to D whose winding-system setting on the root activity is
 * not "OFF". It then fills the sibling "cbCaptions" combo with the mux configurations of the
 * selected channel's winding system. Setup waits until the parent StackPanel has loaded and
 * cbCaptions can be found, first through Loaded and then through LayoutUpdated until the combo
 * appears. After setup, root activity changes and channel selection changes refill the captions
 * combo. The database lookup runs as a task, and the combo is filled back on the UI thread.
 */
using System.Linq;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;

using Peldetix.Toolbox.Database;
using Peldetix.Toolbox.Library.Helpers;
using Peldetix.Toolbox.Module.Profile.Common;
using Peldetix.Toolbox.Module.Profile.ViewModel.Extended;

using Seq = Peldetix.Toolbox.Module.Sequence.Common;

using System.Threading.Tasks;
using System;

using System.Globalization;

namespace Peldetix.Toolbox.Module.Sequence.Editors.Misc
{
    class DemagSelectionChannelRetreivalBehavior : Behavior<ComboBox>
    {
        StackPanel parentStackPanel;
        ComboBox captionSelectionComboBox;

        IModuleController profileController;
        Seq.IWorkflowDataService dataService;

        protected override void OnAttached()
        {
            base.OnAttached();

            profileController = BehaviorHelper.FindProfileControllerObject(AssociatedObject);
            dataService = BehaviorHelper.GetDataService(profileController);

            // Both combos are expected inside this nearest StackPanel ancestor.
            parentStackPanel = UiHelper.FindVisualParent<StackPanel>(AssociatedObject);
            if (parentStackPanel.IsLoaded)
            {
                // Initalize returns false while cbCaptions is not yet in the tree, so
                // LayoutUpdated keeps retrying after each layout pass.
                if (!Initalize(parentStackPanel))
                {
                    parentStackPanel.LayoutUpdated += parentStackPanel_LayoutUpdated;
                }
            }
            else
            {
                parentStackPanel.Loaded += parentStackPanel_Loaded;
            }
        }

        protected override void OnDetaching()
        {
            dataService.RootActivity.Changed -= root_Changed;
        }

        void root_Changed(object sender, System.EventArgs e)
        {
            GetData();
        }

        void parentStackPanel_Loaded(object sender, RoutedEventArgs e)
        {
            // The Loaded handler removes itself, so setup is tried from Loaded only once.
            parentStackPanel.Loaded -= parentStackPanel_Loaded;
            if (!Initalize(parentStackPanel))
            {
                parentStackPanel.LayoutUpdated += parentStackPanel_LayoutUpdated;
            }
        }

        void parentStackPanel_LayoutUpdated(object sender, System.EventArgs e)
        {
            // Unsubscribing on the first successful pass stops the per-layout checks.
            if (Initalize(parentStackPanel))
            {
                parentStackPanel.LayoutUpdated -= parentStackPanel_LayoutUpdated;
            }
        }

        bool Initalize(StackPanel parentStackPanel)
        {
            var foundit = UiHelper.FindChild<ComboBox>(parentStackPanel, "cbCaptions") != null;
            if (foundit)
            {
                GetData();

                // The Changed subscription is made after the first fill, and each root Changed
                // event then repeats GetData.
                dataService.RootActivity.Changed += root_Changed;
            }
            return foundit;
        }

        void GetData()
        {
            FindCaptionSelectionBox();

            // A channel letter already listed is not added again when root Changed reloads.
            if (dataService.RootActivity.WindingSystemChannelA != "OFF" && !AssociatedObject.Items.Contains("A"))
                AssociatedObject.Items.Add("A");

            if (dataService.RootActivity.WindingSystemChannelB != "OFF" && !AssociatedObject.Items.Contains("B"))
                AssociatedObject.Items.Add("B");

            if (dataService.RootActivity.WindingSystemChannelC != "OFF" && !AssociatedObject.Items.Contains("C"))
                AssociatedObject.Items.Add("C");

            if (dataService.RootActivity.WindingSystemChannelD != "OFF" && !AssociatedObject.Items.Contains("D"))
                AssociatedObject.Items.Add("D");

            // When nothing is shown yet, the first listed channel is selected; with B and D
            // listed, that is B.
            if (string.IsNullOrEmpty(AssociatedObject.Text))
            {
                AssociatedObject.SelectedIndex = 0;
            }

            FillCaptionSelectionCombo();

            // Removing the handler before adding it keeps one subscription across repeated GetData
            // calls.
            AssociatedObject.SelectionChanged -= AssociatedObject_SelectionChanged;
            AssociatedObject.SelectionChanged += AssociatedObject_SelectionChanged;
        }

        void AssociatedObject_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            FindCaptionSelectionBox();
            FillCaptionSelectionCombo();
        }

        void FindCaptionSelectionBox()
        {
            // The lookup result is cached after the first successful search.
            if (captionSelectionComboBox == null)
            {
                captionSelectionComboBox = UiHelper.FindChild<ComboBox>(parentStackPanel, "cbCaptions");
            }
        }

        void FillCaptionSelectionCombo()
        {
            // Clearing first means that an OFF, blank or unknown channel leaves the captions combo
            // empty.
            captionSelectionComboBox.Items.Clear();
            if (!string.IsNullOrEmpty(AssociatedObject.Text))
            {
                char item = 'n';

                // The selected item is preferred, and the typed Text is the fallback when nothing
                // is selected. Only the upper-cased first character is used.
                if (AssociatedObject.SelectedItem != null)
                {
                    item = AssociatedObject.SelectedItem.ToString().ToUpperInvariant()[0];
                }
                else
                {
                    item = AssociatedObject.Text.ToUpperInvariant()[0];

                }

                if (item == 'n')
                    return;

                string wsconf = string.Empty;

                switch (item)
                {
                    case 'A': wsconf = dataService.RootActivity.WindingSystemChannelA; break;
                    case 'B': wsconf = dataService.RootActivity.WindingSystemChannelB; break;
                    case 'C': wsconf = dataService.RootActivity.WindingSystemChannelC; break;
                    case 'D': wsconf = dataService.RootActivity.WindingSystemChannelD; break;
                }

                if (wsconf == "OFF" || string.IsNullOrWhiteSpace(wsconf))
                {
                    return;
                }

                Database.Entities.WindingSystem ws = null;
                // The first non-space character of the setting gives the winding system number, so
                // a setting beginning with "3" gives 3. A non-digit makes int.Parse throw
                // FormatException.
                var wsno = int.Parse(wsconf.Trim()[0].ToString(CultureInfo.InvariantCulture), NumberStyles.AllowLeadingWhite);

                // The scheduler is captured on the calling UI thread, so the continuation that
                // touches the combo runs there.
                var scheduler = TaskScheduler.FromCurrentSynchronizationContext();
                // The query assigns ws through the closure, and the continuation reads it after
                // the task ends. ContinueWith runs whatever the task's outcome, and a null ws
                // leaves the combo empty.
                TaskHelper.RunSimpleTaskAsync(() =>
                {
                    using (var ctx = new ToolboxDatabaseEntities())
                    {
                        ws = ctx.WindingSystems
                                .Where(w => w.ProfileId == profileController.CurrentProfile.Id)
                                .Where(w => w.WS == wsno)
                                .FirstOrDefault();
                    }
                }, GetType(), "FillCaptionSelectionCombo").ContinueWith(t =>
                {
                    if (ws == null)
                        return;

                    // A fresh model is built for each fill and used only for its configurations
                    // and display strings.
                    var model = new MuxSettingsGridViewModel(null, ws.TermNames);

                    if (string.IsNullOrEmpty(ws.WRConfigs))
                    {
                        foreach (MuxConfigCombi muxconfig in model.ConfigurationCollection)
                        {
                            captionSelectionComboBox.Items.Add(
                                model.GetDisplayString(muxconfig.Configuration));
                        }
                    }
                    else
                    {
                        foreach (var wrconfig in ws.WRConfigs.Split(';'))
                        {
                            captionSelectionComboBox.Items.Add(
                                model.GetDisplayString(wrconfig));
                        }
                    }

                    // The first configuration is preselected.
                    captionSelectionComboBox.SelectedIndex = 0;

                }, scheduler);
            }
        }
    }
}
