/*
 * Runs the main window of a profile module. The constructor resolves a module controller by id,
 * builds the profile edit box and windings view models, and subscribes to configuration parameters
 * on the module messenger. Each accepted parameter gets a measurement controller registered with
 * the module controller and a tab view added to Docs; closing that tab reverses both steps. On
 * load in New mode a settings dialog runs once: confirming saves the profile and broadcasts
 * refresh messages, while cancelling asks for the plugin to close. Cleanup unregisters this
 * instance and cleans up both child view models.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Peldetix.Toolbox.Library;
using Peldetix.Toolbox.Library.MVVM;
using Peldetix.Toolbox.Library.MVVM.CommonMessages;
using Peldetix.Toolbox.Module.Profile.Common;
using Peldetix.Toolbox.Module.Profile.View;
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Threading.Tasks;
using System.Windows;

namespace Peldetix.Toolbox.Module.Profile.ViewModel
{
    public class MainApplicationViewModel : ViewModelBase
    {
        #region Private Fields

        private readonly string id;

        private object activeDocument;
        private readonly IModuleController controller;
        private bool isMeasurementTabSelected;
        private bool openProfileWizard;

        #endregion Private Fields

        #region Public Constructors

        public MainApplicationViewModel(string id)
        {
            this.id = id;

            // Resolved first because every later step reads CurrentId or ModuleMessenger from the
            // controller.
            controller = Helper.GetControllerInstance(id);

            // Static, so it holds the id of the most recently constructed instance, shared by all
            // instances.
            HelpFieldModuleId = controller.CurrentId;
            MessengerInstance = controller.ModuleMessenger;

            // Starts true so the first load in New mode shows the dialog;
            // ControlLoadedCommandExecutedAsync clears it after the dialog completes.
            openProfileWizard = true;

            Docs = new ObservableCollection<UIElement>();
            ProfileEditBoxModel = new ProfileEditViewBoxViewModel(controller.CurrentId);
            WindingsModel = new WindingSystemsViewModel(controller.CurrentId);

            this.ControlLoadedCommand = new RelayCommand(this.ControlLoadedCommandExecutedAsync);

            // Registered after Docs exists, since the handler reads and adds to Docs.
            MessengerInstance.Register<InternalMessage<IConfigurationParameter>>(this, OnConfigurationParameterReceived);
        }

        #endregion Public Constructors

        #region Public Properties

        /// <summary>
        /// Each get builds a new command whose action does nothing.
        /// </summary>
        public static RelayCommand<string> CancelGenerateMeassurementsCommand
        {
            get
            {
                return new RelayCommand<string>((string commandParameter) =>
                {
                    return;
                });
            }
        }

        public object ActiveDocument
        {
            get
            {
                return this.activeDocument;
            }

            set
            {
                this.activeDocument = value;
                this.RaisePropertyChanged(nameof(this.ActiveDocument));
            }
        }

        public RelayCommand ControlLoadedCommand { get; private set; }

        public ObservableCollection<UIElement> Docs { get; private set; }

        public bool IsMeasurementTabSelected
        {
            get
            {
                return this.isMeasurementTabSelected;
            }

            set
            {
                this.isMeasurementTabSelected = value;
                this.RaisePropertyChanged(nameof(this.IsMeasurementTabSelected));
            }
        }

        public string ModuleId => this.controller.CurrentId;

        public ProfileEditViewBoxViewModel ProfileEditBoxModel { get; private set; }

        public WindingSystemsViewModel WindingsModel { get; private set; }

        private static string HelpFieldModuleId { get; set; }

        #endregion Public Properties

        #region Public Methods

        public override void Cleanup()
        {
            this.ProfileEditBoxModel?.Cleanup();
            this.WindingsModel?.Cleanup();
            this.MessengerInstance?.Unregister(this);
            base.Cleanup();
        }

        #endregion Public Methods

        #region Private Methods

        private async void ControlLoadedCommandExecutedAsync()
        {
            // Both conditions must hold, so other modes and later loads skip the dialog.
            if (this.controller.Mode == NavigationAction.New && this.openProfileWizard)
            {
                await this.OpenNewProfileDialog();

                this.openProfileWizard = false;
            }
        }

        private void OnConfigurationParameterReceived(InternalMessage<IConfigurationParameter> message)
        {
            // Drops messages for another module id and parameters flagged IsAtosSlave.
            if (message.Id != this.controller.CurrentId || message.Content.IsAtosSlave)
            {
                return;
            }

            bool closedDuringinitialization = false;

            // Each element of Docs is cast to ITabItem here, so anything added to Docs must
            // implement it. A parameter whose key matches an open tab is ignored; items with a
            // null or empty key never match.
            foreach (ITabItem item in this.Docs)
            {
                if (item.Parameter != null && !string.IsNullOrEmpty(item.Parameter.Key) && item.Parameter.Key == message.Content.Key)
                {
                    return;
                }
            }

            // Edit mode is switched off before a measurement tab opens.
            if (this.controller.IsInEditMode)
            {
                this.controller.SetModuleEditMode(false);
            }

            var measurementController = new MeasurementController(this.id, message.Content);
            this.controller.RegisterMeasurementController(measurementController);

            // The view constructor may raise CloseTab on the controller while it runs; the flag
            // records that so the half-built tab is discarded. The finally block detaches the
            // handler so it does not outlive this call.
            EventHandler onCloseTab = (sender, e) => closedDuringinitialization = true;
            measurementController.CloseTab += onCloseTab;
            try
            {
                var view = new DeviceControlTabItemView(this.id, measurementController);

                // A tab closed during construction is unregistered and cleaned up, and never
                // reaches Docs.
                if (closedDuringinitialization)
                {
                    this.controller.UnregisterMeasurementController(measurementController);
                    view.CleanupAndClose();
                    return;
                }

                this.Docs.Add(view);
                view.IsSelected = true;

                // Subscribed only after the view is added, so TabClose handles later closes.
                view.Close += this.TabClose;
            }
            finally
            {
                measurementController.CloseTab -= onCloseTab;
            }
        }

        private async Task OpenNewProfileDialog()
        {
            var dialogView = new ProfileSettingsDialogView();
            // ShowDialog returns a nullable bool; only true counts as confirmation, so false and
            // null both lead to the close request.
            var result = dialogView.ShowDialog();

            if (result == true)
            {
                var dialogViewModel = (ProfileSettingsDialogViewModel)dialogView.DataContext;

                // Saved before any messages, so their receivers work with the stored profile.
                await DbHelper.SaveNewProfileData(this.ProfileEditBoxModel.TrafoProfile, dialogViewModel);

                string windowTitle = string.Format(CultureInfo.InvariantCulture, "WINDOW_TITLE {0}", this.ProfileEditBoxModel.TrafoProfile.Name);

                this.controller.ModuleMessenger.Send(new InternalMessage<string>(this.id, this, windowTitle));
                // The edit box and the windings were loaded before the profile was stored.
                this.controller.ModuleMessenger.Send(new InternalMessage<Actions>(this.id, Actions.Profile));
                this.controller.ModuleMessenger.Send(new InternalMessage<Actions>(this.id, Actions.Refresh));
                this.controller.ModuleMessenger.Send(new NotificationMessage("{D509D21B-3B68-4580-ABC1-A313FEB53B80}"));
            }
            else
            {
                // Sent on the default messenger rather than the module messenger, so it reaches
                // listeners outside this module.
                Messenger.Default.Send(new PluginMessage(this.id, PluginAction.Close));
            }
        }

        private void TabClose(object sender, EventArgs e)
        {
            if (sender is DeviceControlTabItemView item)
            {
                // Unregisters the controller and detaches the handler so a repeated Close event is
                // not handled twice. OnTabClosedAsync is not awaited, so removal from Docs does
                // not wait for it.
                this.controller.UnregisterMeasurementController(item.Controller);
                item.Close -= this.TabClose;
                item.Controller.OnTabClosedAsync();

                if (this.Docs.Contains(item))
                {
                    this.Docs.Remove(item);
                }
            }
        }

        #endregion Private Methods
    }
}
