using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Peldetix.Toolbox.Extensibility;

namespace Peldetix.Toolbox.Module.Profile.View
{
    /// <summary>
    /// Lets the user pick the ATOS channel to demagnetise; the result is the chosen entry
    /// ("A: Title"), none when cancelled.
    /// </summary>
    public partial class AtosDemagSelectionDialogView : DialogControlBase
    {
        public AtosDemagSelectionDialogView(IEnumerable<string> channels)
        {
            InitializeComponent();
            lbChannels.ItemsSource = channels.ToList();
            lbChannels.SelectedIndex = 0;
        }

        private void ChannelsSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            btnOk.IsEnabled = lbChannels.SelectedItem != null;
        }

        private void OkClick(object sender, RoutedEventArgs e)
        {
            DialogResult = new object[] { lbChannels.SelectedItem };
            Window.GetWindow(this)?.Close();
        }

        private void CancelClick(object sender, RoutedEventArgs e)
        {
            DialogResult = null;
            Window.GetWindow(this)?.Close();
        }
    }
}
