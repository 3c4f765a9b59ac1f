using System.Windows;
using Peldetix.Toolbox.Extensibility;
using Peldetix.Toolbox.Module.Data.ViewModel;

namespace Peldetix.Toolbox.Module.Data.View
{
    /// <summary>
    /// Asks for the name (and, for a profile, the serial number) of a copied or extracted profile
    /// or template. OK hands the view model back as the dialog result; Cancel leaves it null.
    /// </summary>
    public partial class ProfileCopyDialog : DialogControlBase
    {
        public ProfileCopyDialog(string currentName, bool isProfile)
        {
            InitializeComponent();
            DataContext = new ProfileCopyDialogViewModel(currentName, isProfile);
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
