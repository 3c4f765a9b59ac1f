using System.Windows;
using Peldetix.Toolbox.Extensibility;
using Peldetix.Toolbox.Module.Data.ViewModel;

namespace Peldetix.Toolbox.Module.Data.View
{
    /// <summary>
    /// Picks a template and the name and serial number of the profile made from it. OK hands the
    /// view model back as the dialog result; Cancel leaves it null.
    /// </summary>
    public partial class TemplateSelectorDialogView : DialogControlBase
    {
        public TemplateSelectorDialogView()
        {
            InitializeComponent();
            DataContext = new TemplateSelectorDialogViewModel();
        }

        private void OkClick(object sender, RoutedEventArgs e)
        {
            DialogResult = new object[] { DataContext };
            Window.GetWindow(this).Close();
        }

        private void CancelClick(object sender, RoutedEventArgs e)
        {
            Window.GetWindow(this).Close();
        }
    }
}
