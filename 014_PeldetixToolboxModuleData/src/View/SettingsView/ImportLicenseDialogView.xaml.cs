using System.Windows.Controls;
using Peldetix.Toolbox.Module.Data.ViewModel.SettingsViewModel;

namespace Peldetix.Toolbox.Module.Data.View.SettingsView
{
    /// <summary>
    /// Imports the heat run test licence of a connected device.
    /// </summary>
    public partial class ImportLicenseDialogView : UserControl
    {
        public ImportLicenseDialogView()
        {
            InitializeComponent();
            DataContext = new ImportLicenseDialogViewModel { ParentView = this };
        }
    }
}
