/*
 * Two view-model contracts. The main sequence view model exposes the designer, outline, properties
 * and toolbox elements, the debugger view, the workflow data service and the profile controller.
 * It also carries busy and running flags, timer and tracking text, and relay commands for new,
 * open, wizard, save, undo, redo, run and stop. The notification settings view model covers SMTP
 * e-mail settings, send-on-end and send-on-error flags, save, test-mail and clean commands, and
 * validation through an Error string plus a per-property indexer.
 */
using Peldetix.Toolbox.Module.Profile.Common;
using Peldetix.Toolbox.Module.Sequence.Common;
using GalaSoft.MvvmLight.Command;
using System.Activities.Presentation;
using System.Activities.Presentation.Debug;
using System.Activities.Presentation.Toolbox;
using System.Windows;

namespace Peldetix.Toolbox.Module.Sequence.ViewModel
{
    internal interface IApplicationViewModel
    {
        IWorkflowDataService DataService { get; }

        IDesignerDebugView DebuggerService { get; }

        UIElement Designer { get; }

        UIElement Outline { get; }

        bool IsBusy { get; set; }

        RelayCommand NewCommand { get; }

        RelayCommand OpenCommand { get; }

        RelayCommand OpenWizardCommand { get; }

        IModuleController ProfileController { get; }

        UIElement Properties { get; }

        RelayCommand RedoCommand { get; }

        RelayCommand RunCommand { get; }

        bool Running { get; set; }

        RelayCommand SaveCommand { get; }

        RelayCommand StopCommand { get; }

        string TimerText { get; set; }

        ToolboxControl Toolbox { get; }

        string TrackingText { get; }

        RelayCommand UndoCommand { get; }
    }

    internal interface INotificationSettingsViewModel
    {
        string CcEmailList { get; set; }

        RelayCommand CleanModelCommand { get; }

        void Cleanup();

        string Error { get; }

        string FromEmail { get; set; }

        string ToEmail { get; set; }

        string FromName { get; set; }

        bool HasError { get; set; }

        int Port { get; set; }

        RelayCommand SaveCommand { get; }

        bool SendOnEnd { get; set; }

        bool SendOnError { get; set; }

        RelayCommand SendTestEmailCommand { get; }

        string SmtpLogin { get; set; }

        string SmtpPassword { get; set; }

        string SmtpPasswordVerification { get; set; }

        string SmtpServer { get; set; }

        /// <summary>
        /// Takes a property name, in the shape of IDataErrorInfo; with Error and HasError it gives
        /// both per-field and overall error state.
        /// </summary>
        string this[string columnName] { get; }

        bool UseSmtpSecureConnection { get; set; }

        void ForceValidation();
    }
}
