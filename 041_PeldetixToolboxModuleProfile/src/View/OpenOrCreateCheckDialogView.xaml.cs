using System.Globalization;
using System.Windows;
using Peldetix.Toolbox.Extensibility;

namespace Peldetix.Toolbox.Module.Profile.View
{
    /// <summary>
    /// Asks whether measurements go into a new trafo check (Yes), are appended to the last one
    /// (No) or the tab is closed (Cancel, also when the window is closed).
    /// </summary>
    public partial class OpenOrCreateCheckDialogView : DialogControlBase
    {
        public OpenOrCreateCheckDialogView(int days, int hours)
        {
            InitializeComponent();
            txtAge.Text = string.Format(CultureInfo.CurrentCulture, "Last check: {0} d {1} h ago", days, hours);
            DialogResult = new object[] { MessageBoxResult.Cancel };
        }

        private void NewClick(object sender, RoutedEventArgs e)
        {
            Answer(MessageBoxResult.Yes);
        }

        private void AppendClick(object sender, RoutedEventArgs e)
        {
            Answer(MessageBoxResult.No);
        }

        private void CancelClick(object sender, RoutedEventArgs e)
        {
            Answer(MessageBoxResult.Cancel);
        }

        private void Answer(MessageBoxResult result)
        {
            DialogResult = new object[] { result };
            Window.GetWindow(this)?.Close();
        }
    }
}
