/*
 * Dialog control that hosts a ProfileImportViewModel for a path and tells listeners when it
 * closes. Closing with the Cancel button sends a close notification carrying the view model's Id.
 * If the control is unloaded any other way, it sends the same notification and also runs the view
 * model's CancelCommand.
 */
using Peldetix.Toolbox.Component.Dialog;
using Peldetix.Toolbox.Extensibility;
using System;
using System.Windows;
using System.Xml.Linq;
using GalaSoft.MvvmLight.Messaging;

namespace Peldetix.Toolbox.Component.Dialog {
    public partial class ProfileImportView : DialogControlBase {
        /// <summary>
        /// True only after the Cancel button closed the dialog, which stops Unloaded from notifying
        /// a second time.
        /// </summary>
        private bool isRegularClosed;

        public ProfileImportView() {
            InitializeComponent();

            // Clears each selection at once, so no grid cell stays selected.
            dgResults.SelectionChanged += (s, e) => dgResults.UnselectAllCells();
        }

        public ProfileImportView(string path) : this() {
            // The id is sent as the close notification's content, so receivers can tell which
            // import dialog closed.
            var id = Guid.NewGuid().ToString();
            DataContext = new ProfileImportViewModel(path, id);
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e) {
            // Set before Close, because closing the window unloads this control and fires
            // Unloaded.
            isRegularClosed = true;
            NotifyClose();
            Window.GetWindow(this).Close();
        }

        private void NotifyClose() {
            var message = new NotificationMessage<string>(((ProfileImportViewModel) DataContext).Id, "{54FD6F8C-1F6A-4A60-B473-416498E410EB}");
            Messenger.Default.Send(message);
        }

        private void ListBoxGotFocus(object sender, RoutedEventArgs e) {
            var vm = (ProfileImportViewModel)DataContext;
            // With no selected item the cast yields null, and CurrentSelectedObject is cleared.
            var xElement = (XElement)(((System.Windows.Controls.ListBox)sender).SelectedItem);
            vm.CurrentSelectedObject = xElement;
        }

        private void DialogControlBase_Unloaded(object sender, RoutedEventArgs e) {
            if(!isRegularClosed) {
                NotifyClose();
                ((ProfileImportViewModel) DataContext).CancelCommand.Execute(null);
            }
        }
    }
}
