/*
 * Hosts the data import screen in a window that owns a private messenger shared only with its
 * DataImportViewModel, and turns the messages the view model sends into MahApps dialogs or window
 * actions. Construction sets the device controller's IsImport flag, builds the view model on the
 * same messenger and registers three message handlers. Closing resets the flag and unregisters
 * them. Yes/No/Cancel answers go back through the callback carried by each DialogMessage, and
 * clicks on the Delete and Import column headers run the matching view model commands.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using GalaSoft.MvvmLight.Messaging;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using Peldetix.Toolbox.Library.MVVM.Extended;
using Peldetix.Toolbox.Lite.Device;
using DialogManager = MahApps.Metro.Controls.Dialogs.DialogManager;
using DialogMessage = Peldetix.Toolbox.Library.MVVM.Extended.DialogMessage;


namespace Peldetix.Toolbox.Lite.Core.Data
    {
    internal partial class DataImportView : MetroWindow
        {

        /// <summary>
        /// A per-window messenger rather than Messenger.Default, so messages between this window
        /// and its view model do not reach other listeners; it is unregistered in OnClosing.
        /// </summary>
        private readonly IMessenger messengerInstance;

        private readonly IDeviceController deviceController;

        public DataImportView
         (
        DataImportMode mode,
          IDeviceController deviceController
         )
            {

            InitializeComponent ();

            this . deviceController = deviceController;

            // IsImport stays true from here until OnClosing sets it back to false.
            this . deviceController . IsImport = true;

            messengerInstance = new Messenger ();

            // The view model gets the same messenger, so whatever it sends arrives at the handlers
            // registered below.
            DataContext = new DataImportViewModel ( messengerInstance , deviceController , mode );

            messengerInstance . Register < DialogMessage > ( this, OnDialogMessageReceived );

            messengerInstance . Register < InformationDialogMessage > ( this, OnInformationDialogMessageReceived );

            messengerInstance . Register < NotificationMessage > ( this, OnNotificationMessageReceived );

            }

        /// <summary>
        /// Information messages from any sender other than a DataImportViewModel are ignored; the
        /// accepted ones show a dialog with a single OK button.
        /// </summary>
        private async void OnInformationDialogMessageReceived(InformationDialogMessage m)
            {

            object caller = m.Sender;

            if (caller is DataImportViewModel)
                {
                var mySettings = new MetroDialogSettings()
                    {
                    AffirmativeButtonText = Properties.Resources.OK,
                    };

                await DialogManager.ShowMessageAsync (this, m.Caption,  m.Content, MessageDialogStyle.Affirmative, mySettings);
                }
            }

        /// <summary>
        /// The base handler runs first, then the import flag is cleared and every registration this
        /// window made on its messenger is removed.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
            {

            base.OnClosing (e);

            deviceController . IsImport = false;

            messengerInstance . Unregister ( this ) ;

            }

        private void OnNotificationMessageReceived(NotificationMessage m)
            {
            // The notification text is compared with a fixed token string; every other
            // notification is ignored.
            if (m.Notification == "{F867C6AF-CC49-4F96-9D0A-9B02152487DB}")
                {
                // Dispatcher.Invoke runs Close on the window's own thread, whatever thread sent
                // the message.
                Dispatcher . Invoke ( Close ) ;
                }
            }

        private async void OnDialogMessageReceived(DialogMessage m)
            {
            var mySettings = new MetroDialogSettings()
                {
                AffirmativeButtonText = Properties.Resources.YES ,
                NegativeButtonText = Properties.Resources.NO ,
                FirstAuxiliaryButtonText = Properties.Resources.CANCEL ,
                };

            // Affirmative, Negative and FirstAuxiliary map to Yes, No and Cancel; the switch has
            // no default branch, so any other result invokes no callback.
            switch ( await DialogManager.ShowMessageAsync ( this, m.Caption, m.Content, MessageDialogStyle.AffirmativeAndNegativeAndSingleAuxiliary, mySettings ) )
                {

                case MessageDialogResult.Affirmative:

                    m . Callback ( MessageBoxResult . Yes ) ;

                    break;

                case MessageDialogResult.Negative:

                    m . Callback ( MessageBoxResult . No ) ;

                    break;

                case MessageDialogResult.FirstAuxiliary:

                    m . Callback ( MessageBoxResult . Cancel ) ;

                    break;

                }

            }

        /// <summary>
        /// Only the exact, case-sensitive header texts "Delete" and "Import" trigger a command, and
        /// the cast relies on the DataContext set in the constructor.
        /// </summary>
        private void columnHeader_Click ( object sender , RoutedEventArgs e )
            {

            // See if there is a sender to process
            if ( sender is DataGridColumnHeader headerClicked )
                {
                // Check type of button
                if ( "Delete" .Equals ( headerClicked . Content ) )
                    {
                    var x = ( ( DataImportViewModel ) DataContext ) . SelectAllCommand ;
                    x . Execute ( null ) ;
                    }
                else if ( "Import" . Equals ( headerClicked . Content ) )
                    {
                    var x = ( ( DataImportViewModel ) DataContext ) . ImportAllCommand ;
                    x . Execute ( null ) ;
                    }
                }
            }

        }

    }
