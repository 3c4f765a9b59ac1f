/*
 * Code-behind for a dialog view that forwards user actions to its DataContext through dynamic late
 * binding, so the view model must expose Id, AddSelectedItemsCommand and
 * RemoveSelectedItemsCommand. Cancel broadcasts a notification through the default Messenger and
 * then closes the hosting window, while double-clicks on the left and right lists run the add and
 * remove commands.
 */
using GalaSoft.MvvmLight.Messaging;
using Peldetix.Toolbox.Extensibility;
using System.Windows;

namespace Peldetix.Toolbox.Component.Dialog
{
    /// <summary>
    /// Interaction logic for ProfileSelectionView.xaml
    /// </summary>
    public partial class ProfileSelectionView : DialogControlBase
    {
        public ProfileSelectionView()
        {
            InitializeComponent();
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "CC0001:You should use 'var' whenever possible.", Justification = "reflection")]
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            dynamic viewModel = this.DataContext;
            string message = viewModel.Id;
            // The view model's Id is the message content, and the fixed GUID string is the
            // notification text that receivers can use to tell this close request apart.
            NotificationMessage<string> msgClose = new NotificationMessage<string>(message, "{54FD6F8C-1F6A-4A60-B473-416498E410EB}");
            Messenger.Default.Send(msgClose);
            // Closes whichever window hosts this control, after listeners have been notified.
            Window.GetWindow(this).Close();
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "CC0001:You should use 'var' whenever possible.", Justification = "reflection")]
        private void LeftListViewItemDoubleClick(object sender, RoutedEventArgs e)
        {
            dynamic viewModel = this.DataContext;
            // The command is run with a null parameter, so it must act on the view model's own
            // current selection.
            viewModel.AddSelectedItemsCommand.Execute(null);
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "CC0001:You should use 'var' whenever possible.", Justification = "reflection")]
        private void RightListViewItemDoubleClick(object sender, RoutedEventArgs e)
        {
            dynamic viewModel = this.DataContext;
            viewModel.RemoveSelectedItemsCommand.Execute(null);
        }
    }
}
