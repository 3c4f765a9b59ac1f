/*
 * A button that opens the mux settings view from ContentProvider in a dialog when clicked. The
 * button itself becomes the view's DataContext, so bindings reach MuxGridModel, which is the
 * button's own DataContext. The dialog is requested by sending a CustomContentDialog on the
 * default messenger. Once the wrapping UserControl loads, btnOk and btnCancel are hooked up to
 * close its window.
 */
using System.Windows;
using System.Windows.Controls;

using GalaSoft.MvvmLight.Messaging;

using Peldetix.Toolbox.Library.Helpers;
using Peldetix.Toolbox.Library.MVVM.Extended;
using Peldetix.Toolbox.Module.Sequence.Editors.Misc;

using MessengerX = GalaSoft.MvvmLight.Messaging.Messenger;

namespace Peldetix.Toolbox.Module.Sequence.Editors.UI
{
    class MuxDialogLauncherButton : Button
    {
        public object MuxGridModel
        {
            get { return DataContext; }
        }

        public object Mux
        {
            get
            {
                // Each read returns a new empty object.
                return new object();
            }
        }

        protected override void OnClick()
        {
            base.OnClick();

            var view = ContentProvider.MuxSettingsView;
            view.DataContext = this;

            var userControl = new UserControl();
            userControl.Loaded += view_Loaded;
            userControl.Content = view;

            var size = ContentProvider.MuxSettingsDialogSize;
            CustomContentDialog cd = new CustomContentDialog("Caption", size, userControl);

            MessengerX.Default.Send<CustomContentDialog>(cd);
        }

        private void view_Loaded(object sender, RoutedEventArgs e)
        {
            var userControl = (UserControl)sender;
            // The Loaded handler removes itself, so a later reload does not hook the buttons
            // again.
            userControl.Loaded -= view_Loaded;

            RoutedEventHandler delExit =
                (s, ev) => Window.GetWindow(userControl).Close();

            var btnOk = UiHelper.FindChild<Button>(userControl, "btnOk");
            if (btnOk != null)
            {
                btnOk.Click -= delExit;
                btnOk.Click += delExit;
            }

            var btnCancel = UiHelper.FindChild<Button>(userControl, "btnCancel");
            if (btnCancel != null)
            {
                btnCancel.Click -= delExit;
                btnCancel.Click += delExit;
            }
        }
    }
}
