/*
 * Loads the XAML and then binds to a new DriverSelectionViewModel, which fills its port and USB
 * lists on creation.
 */
namespace Peldetix.Toolbox.Plugin.DriverTest.Views
{
    using System.Windows.Controls;

    using Peldetix.Toolbox.Plugin.DriverTest.ViewModels;

    public partial class DriverSelectionView : UserControl
    {
        public DriverSelectionView()
        {
            this.InitializeComponent();
            this.DataContext = new DriverSelectionViewModel();
        }
    }
}
