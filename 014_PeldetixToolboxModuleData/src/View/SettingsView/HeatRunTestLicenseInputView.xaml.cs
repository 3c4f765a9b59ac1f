using System.Windows.Controls;
using Peldetix.Toolbox.Module.Data.ViewModel.SettingsViewModel;

namespace Peldetix.Toolbox.Module.Data.View.SettingsView
{
    /// <summary>
    /// Manual entry of a heat run test licence (serial number and licence code).
    /// </summary>
    public partial class HeatRunTestLicenseInputView : UserControl
    {
        public HeatRunTestLicenseInputView()
        {
            InitializeComponent();
            DataContext = new HeatRunTestLicenseInputViewModel();
        }
    }
}
