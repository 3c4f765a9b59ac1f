using System.Windows.Controls;
using Peldetix.Toolbox.Module.Data.ViewModel.SettingsViewModel;

namespace Peldetix.Toolbox.Module.Data.View.SettingsView
{
    /// <summary>
    /// Settings page of the data module: the stored heat run test licences.
    /// </summary>
    public partial class HeatRunTestSettingsView : UserControl
    {
        public HeatRunTestSettingsView()
        {
            InitializeComponent();
            DataContext = new HeatRunTestSettingsViewModel();
        }
    }
}
