using System.Windows.Controls;
using GalaSoft.MvvmLight.Messaging;
using Peldetix.Toolbox.Graphics.ViewModel;

namespace Peldetix.Toolbox.Graphics.View
{
    /// <summary>
    /// Interação lógica para CapoMeasurementDataView.xam
    /// </summary>
    public partial class CapoMeasurementDataView
    {
        public CapoMeasurementDataView()
        {
            // Unlike CapoGraphView, components are created before the DataContext is set, so
            // bindings first evaluate with an inherited or empty context.
            this.InitializeComponent();
            this.DataContext = new CapoMeasurementDataViewModel();
        }

        public CapoMeasurementDataView(IMessenger messengerInstance)
        {
            this.InitializeComponent();
            this.DataContext = new CapoMeasurementDataViewModel(messengerInstance);
        }

        private void dgResult_LoadingRow(object sender, DataGridRowEventArgs e)
        { }

        /// <summary>
        /// Event to switch tab.
        /// There are two DataGrid 
        /// </summary>
        /// Capacitance measurement (target C1-0, C1-2, etc) and
        /// Indirect measurement (Target Pf, IPow, etc)
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tbcTrMesurements_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Those event can be other ways 
            if (e.AddedItems.Count > 0 && e.AddedItems[0] is TabItem)
            {
                // Toggle DataGrid to be selectable
                if (((TabItem)e.AddedItems[0]).Name.Equals("tabMeasurementsCap"))
                {
                    dgInd.UnselectAll();
                }
                else if (((TabItem)e.AddedItems[0]).Name.Equals("tabMeasurementsInd"))
                {
                    dgCap.UnselectAll();
                }
                
                // SwitchTab runs for every tab change, including the frequency, time and custom
                // tabs, which clear no grid.
                CapoMeasurementDataViewModel lViewModel = (CapoMeasurementDataViewModel)this.DataContext;
                lViewModel.SwitchTab();
            }
        }
    }
}
