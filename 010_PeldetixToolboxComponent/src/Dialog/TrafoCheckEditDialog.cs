/*
 * A WPF dialog for editing one TrafoCheck measurement, optionally tied to a TR, WR, CAPO or CT
 * header. The constructor tests the header's runtime type and builds a view model generic over
 * that header type, which becomes the DataContext. The Save and Cancel handlers call that view
 * model's async save or cancel, set DialogResult from its IsCancelled flag and then close the
 * hosting window.
 */
using GalaSoft.MvvmLight.Messaging;
using log4net;
using Microsoft.Win32;
using Peldetix.Toolbox.Database.Entities;
using Peldetix.Toolbox.Extensibility;
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace Peldetix.Toolbox.Component.Dialog
{
    /// <summary>
    /// Interaction logic for TrafoCheckEditDialog.xaml
    /// </summary>
    public partial class TrafoCheckEditDialog: DialogControlBase
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(TrafoCheckEditDialog));

        /// <summary>
        /// Typed as dynamic so the handlers can call SaveChangesAsync, CancelChangesAsync and
        /// IsCancelled on whichever generic view model was built; these calls are resolved only at
        /// run time.
        /// </summary>
        private dynamic context;

        public TrafoCheckEditDialog(TrafoCheck trafoCheck, object header)
        {
            InitializeComponent();

            // A null header is logged without any Guid, and the view model uses Object as its type
            // argument.
            if (header == null)
            {
                log.Info($"Edit measurement {trafoCheck.Date}, header is null");

                DataContext = new TrafoCheckEditDialogViewModel<Object>(trafoCheck, null);
            } 
            else 
            if ( header is TRHeader )
            {
                // The is test above ensures this cast succeeds; each branch closes the view model
                // over the concrete header type.
                var trHeader = (TRHeader) header;

                log.Info($"Edit measurement {trafoCheck.Date} [{trafoCheck.Guid}], TR header {trHeader.Date} [{trHeader.Guid}]");

                DataContext = new TrafoCheckEditDialogViewModel<TRHeader>(trafoCheck, trHeader);
            }
            else
            if ( header is WRHeader )
            {
                var wrHeader = (WRHeader) header;

                log.Info($"Edit measurement {trafoCheck.Date} [{trafoCheck.Guid}], WR header {wrHeader.Date} [{wrHeader.Guid}]");

                DataContext = new TrafoCheckEditDialogViewModel<WRHeader>(trafoCheck, wrHeader);
            }
            else
            if (header is CAPOHeader)
            {
                var capoHeader = (CAPOHeader)header;

                log.Info($"Edit measurement {trafoCheck.Date} [{trafoCheck.Guid}], CAPO header {capoHeader.Date} [{capoHeader.Guid}]");

                DataContext = new TrafoCheckEditDialogViewModel<CAPOHeader>(trafoCheck, capoHeader);
            }
            else
            if (header is CTHeader)
            {
                var ctHeader = (CTHeader)header;

                log.Info($"Edit measurement {trafoCheck.Date} [{trafoCheck.Guid}], CT header {ctHeader.Date} [{ctHeader.Guid}]");

                DataContext = new TrafoCheckEditDialogViewModel<CTHeader>(trafoCheck, ctHeader);
            }

            // Cached after DataContext is assigned, so every handler talks to the same view model
            // instance.
            context = DataContext;
        }

        private async void SaveButtonClick(object sender, RoutedEventArgs e)
        {
            log.Info("Measurement changed, saving...");

            // The save is awaited before IsCancelled is read and the window is closed.
            await context.SaveChangesAsync();

            DialogResult = context.IsCancelled;

            // Fermeture du mode édition
            CloseParent();
        }

        private async void CancelButtonClick(object sender, RoutedEventArgs e)
        {
            await CancelChangesAsync();

            CloseParent();
        }

        /// <summary>
        /// Shared by the Cancel button and Escape; it sets DialogResult but leaves closing the
        /// window to the caller.
        /// </summary>
        private async System.Threading.Tasks.Task CancelChangesAsync()
        {
            log.Info("Canceling mesurement editor...");

            await context.CancelChangesAsync();
            DialogResult = context.IsCancelled;
        }

        private void CloseParent()
        {
            log.Info("Closing mesurement editor window");

            // GetWindow finds the window that hosts this control, and closing it ends the dialog.
            Window.GetWindow(this).Close();
        }

        public override async void OnEscapeKeyDown()
        {
            // Escape cancels the changes and, unlike the Cancel button,
            // does not close the window here.
            await CancelChangesAsync();
        }
    }
}
