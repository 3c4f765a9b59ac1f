using System.Windows.Controls;
using GalaSoft.MvvmLight.Messaging;
using Peldetix.Toolbox.Graphics;
using Peldetix.Toolbox.Library.Helpers;
using Peldetix.Toolbox.Library.MVVM.CommonMessages;
using Peldetix.Toolbox.Module.Data.Common;
using Peldetix.Toolbox.Module.Data.ViewModel;

namespace Peldetix.Toolbox.Module.Data.View
{
    /// <summary>
    /// Main view of the data module: the navigation tree, the profile details, the measurement data
    /// and graphs of Peldetix.Toolbox.Graphics and the measurement description.
    /// </summary>
    public partial class ApplicationView : UserControl
    {
        public ApplicationView()
        {
            InitializeComponent();

            var parentDataGrid = new ParentDataGridViewModel();

            naviPanel.DataContext = new MainNaviViewModel();
            headerText.DataContext = parentDataGrid;
            descriptionPanel.DataContext = parentDataGrid.DescriptionModel;
            profileDetailPanel.DataContext = new ProfileDetailViewModel();
            windingsPanel.DataContext = new WindingsModel();
            vectorGroupPanel.DataContext = new VectorGroupSymbolsViewModel();

            trTab.Content = GraphFactory.GetTurnRatioDataView();
            wrTab.Content = GraphFactory.GetWindingResistanceDataView();
            ctTab.Content = GraphFactory.GetCtDataView();
            capoTab.Content = GraphFactory.GetCapoDataView();

            Messenger.Default.Register<NavigationMessage>(this, OnTreeNavigationMessage);
        }

        /// <summary>
        /// Hands a selection in the tree on to the panels, each under the navigation target it
        /// loads on: the header line (the *History targets), the description (the measurement
        /// kind with Update) and then the measurement data of the selected kind (turn ratio on
        /// TapChanger, winding resistance on HeatRunTest, CT on TrafoChecks, CAPO on Test; each data
        /// view clears itself on any other target, so the data message is sent last).
        /// </summary>
        private void OnTreeNavigationMessage(NavigationMessage m)
        {
            if (m.Sender is ProfileItemBase && m.Action == NavigationAction.SimpleSelected)
            {
                Send(m, NavigationTarget.ProfileHistory, NavigationAction.Open);
            }
            else if (m.Sender is TrafoCheckTreeModel && m.Action == NavigationAction.Select)
            {
                Send(m, NavigationTarget.TRHistory, NavigationAction.Open);
            }
            else if (m.Sender is BaseMeasurementTreeModel && m.Action == NavigationAction.NavigatedTo)
            {
                switch (DataModuleController.Instance.CurrentSelectionType)
                {
                    case SelectionType.TRCheck:
                        measurementTabs.SelectedItem = trTab;
                        Send(m, NavigationTarget.WRHistory, NavigationAction.Open);
                        Send(m, NavigationTarget.TurnRatio, NavigationAction.Update);
                        Send(m, NavigationTarget.TapChanger, NavigationAction.NavigatedTo);
                        break;
                    case SelectionType.WRCheck:
                        measurementTabs.SelectedItem = wrTab;
                        Send(m, NavigationTarget.CTHistory, NavigationAction.Open);
                        Send(m, NavigationTarget.WindingResistance, NavigationAction.Update);
                        Send(m, NavigationTarget.HeatRunTest, NavigationAction.NavigatedTo);
                        break;
                    case SelectionType.CTCheck:
                        measurementTabs.SelectedItem = ctTab;
                        Send(m, NavigationTarget.ActiveCurrentHistory, NavigationAction.Open);
                        Send(m, NavigationTarget.CT, NavigationAction.Update);
                        Send(m, NavigationTarget.TrafoChecks, NavigationAction.NavigatedTo);
                        break;
                    case SelectionType.CAPOCheck:
                        measurementTabs.SelectedItem = capoTab;
                        Send(m, NavigationTarget.ChopHistory, NavigationAction.Open);
                        Send(m, NavigationTarget.CAPO, NavigationAction.Update);
                        Send(m, NavigationTarget.Test, NavigationAction.NavigatedTo);
                        break;
                }
            }
        }

        private void Send(NavigationMessage m, NavigationTarget target, NavigationAction action)
        {
            Messenger.Default.Send(new NavigationMessage(this, m.MasterProfile, m.SelectionObject, target, action));
        }
    }
}
