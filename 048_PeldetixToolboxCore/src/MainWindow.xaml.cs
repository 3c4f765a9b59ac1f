/*
 * Hosts the main ribbon and keeps its tabs in step with the ribbon view model. The constructor
 * binds the system commands, creates the view model and makes it the DataContext, then copies the
 * model's current tabs into rbnMainMenu. After that it subscribes to the model's collection
 * changes so that later additions and removals reach the ribbon. Selection flows the other way:
 * the ribbon's selected tab is pushed back into the model.
 */
using Fluent;
using System.Collections.Specialized;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;

namespace Peldetix.Toolbox.Core
{
    public partial class MainWindow : RibbonWindow
    {
        private global::Peldetix.Toolbox.Core.ViewModels.RibbonViewModel model;

        public MainWindow()
        {
            this.InitializeComponent();

            global::Peldetix.Toolbox.Core.Common.SystemCommandHandler.Bind(this);

            model = new global::Peldetix.Toolbox.Core.ViewModels.RibbonViewModel();
            this.DataContext = model;

            // Tabs already in the collection must be added here because CollectionChanged only
            // reports changes made after the subscription below; on this path the Tag is not
            // checked, so these tabs get no group.
            foreach (var item in model.RibbonTabsCollection)
            {
                rbnMainMenu.Tabs.Add((RibbonTabItem)item);
            }

            model.RibbonTabsCollection.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(RibbonTabsCollection_CollectionChanged);
            rbnMainMenu.SelectedTabChanged += RbnMainMenu_SelectedTabChanged;
        }

        private void RbnMainMenu_SelectedTabChanged(object sender, SelectionChangedEventArgs e)
        {
            // A null selected item is skipped, so model.SelectedTab keeps its previous value.
            if (rbnMainMenu.SelectedTabItem != null)
            {
                model.SelectedTab = (RibbonTabItem)rbnMainMenu.SelectedTabItem;
            }
        }

        private void RibbonTabsCollection_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (RibbonTabItem item in e.NewItems)
                {
                    // Only a Tag holding boolean true puts the tab into profileGroup; a null Tag
                    // or a value of another type leaves Group as it is.
                    if (item.Tag is bool && (bool)item.Tag)
                    {
                        item.Group = profileGroup;
                    }
                    rbnMainMenu.Tabs.Add(item);
                }
            }
            if (e.OldItems != null)
            {
                foreach (RibbonTabItem item in e.OldItems)
                {
                    item.Group = null;
                    rbnMainMenu.Tabs.Remove(item);
                }
                // After any removal the selection returns to the first tab.
                rbnMainMenu.SelectedTabIndex = 0;
            }
        }
    }
}
