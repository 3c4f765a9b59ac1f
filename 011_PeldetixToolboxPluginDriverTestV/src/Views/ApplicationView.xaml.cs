/*
 * Creates its own ApplicationViewModel as DataContext right after the XAML is loaded, so the view
 * needs no outside setup.
 */
namespace Peldetix.Toolbox.Plugin.DriverTest.Views
{
    using System.Windows.Controls;

    using Peldetix.Toolbox.Plugin.DriverTest.ViewModels;

    public partial class ApplicationView : UserControl
    {
        public ApplicationView()
        {
            this.InitializeComponent();
            this.DataContext = new ApplicationViewModel();
        }
    }
}
