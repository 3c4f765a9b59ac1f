using Peldetix.Toolbox.Extensibility;
using System.Windows;

namespace Peldetix.Toolbox.Module.Atos.View
{
    /// <summary>
    /// Asks for the name of an ATOS device group. OK returns the entered name as the first result,
    /// Cancel returns no result (the caller then leaves the name unchanged).
    /// </summary>
    internal partial class AtosDeviceNameDialogView : DialogControlBase
    {
        public AtosDeviceNameDialogView(string name)
        {
            InitializeComponent();
            txtName.Text = name;
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = new object[] { txtName.Text };
            Window.GetWindow(this).Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = null;
            Window.GetWindow(this).Close();
        }
    }
}
