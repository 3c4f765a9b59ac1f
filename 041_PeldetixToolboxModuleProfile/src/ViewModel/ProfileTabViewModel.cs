/*
 * Drives one profile tab. It resolves the module controller for its id, adopts that controller's
 * messenger, and follows the controller's events to lock controls and edit mode while measurements
 * run. Closing disconnects measurements, writes changed profile values to the database, then
 * announces the close. The other commands export the profile to a chosen folder or to selected USB
 * drives, or request a sequence configuration. The profile field is replaced whenever the
 * controller reports updated entities. Cleanup or the controller's ModuleClosing event detaches
 * the controller handlers.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Peldetix.Device.Driver.Common;
using Peldetix.Toolbox.Database;
using Peldetix.Toolbox.Database.Entities;
using Peldetix.Toolbox.Database.Queries;
using Peldetix.Toolbox.Extensibility;
using IModuleController = Peldetix.Toolbox.Module.Profile.Common.IModuleController;
using ModuleController = Peldetix.Toolbox.Extensibility.ModuleController;
using CommunicationTypes = Peldetix.Device.Driver.Common.CommunicationTypes;
using Peldetix.Toolbox.Library.Communication;
using Peldetix.Toolbox.Library.Data;
using Peldetix.Toolbox.Library.Helpers;
using Peldetix.Toolbox.Library.MVVM;
using Peldetix.Toolbox.Library.MVVM.CommonMessages;
using Peldetix.Toolbox.Library.MVVM.Extended;
using Peldetix.Toolbox.Module.Profile.Common;
using Peldetix.Toolbox.Module.Profile.Resources;
using Peldetix.Toolbox.Module.Profile.View;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace Peldetix.Toolbox.Module.Profile.ViewModel
{
    public class ProfileTabViewModel : ViewModelBase
    {
        /// <summary>
        /// Relative folder appended to each selected drive name during USB export.
        /// </summary>
        private const string PELDETIX_DATA_DIR = @"PELDETIX\DATA";
        /// <summary>
        /// Module name looked up to decide whether the sequence button is shown.
        /// </summary>
        private const string SEQUENCE = "sequence";
        private bool controlEnabled;
        private readonly IModuleController controller;
        private string header;
        private readonly string identifier;
        private bool isEditButtonChecked;
        private Database.Entities.Profile profile;

        public ProfileTabViewModel(Database.Entities.Profile profile, NavigationAction mode, string id)
        {
            // The controller is resolved first because its messenger, events and CurrentId are
            // used by every later step.
            this.controller = Helper.GetControllerInstance(id);
            this.MessengerInstance = this.controller.ModuleMessenger;
            this.identifier = id;

            this.ControlEnabled = true;
            this.IsEditEnabled = true;

            // New modes start from an empty entity and open modes keep the given one. Any other
            // mode leaves the field null.
            switch (mode)
            {
                case NavigationAction.CreateNewFile:
                case NavigationAction.New:
                    this.profile = new Database.Entities.Profile();
                    break;
                case NavigationAction.Open:
                case NavigationAction.OpenFile:
                case NavigationAction.OpenTemplate:
                case NavigationAction.OpenFromGridView:
                    this.profile = profile;
                    break;
            }

            this.InitializeControllerActions();
            this.InitializeMessanger();

            // The header reads the profile argument, not the field, so a non-null argument is
            // needed even when a new profile is created. An empty or null name shows "New
            // Profile".
            this.Header = string.IsNullOrEmpty(profile.Name) ? "New Profile" : profile.Name;

            this.InitializeCommands();

            this.ConnectionModel = new ConfigurationViewModel(this.controller.CurrentId);

            // Subscribed apart from InitializeControllerActions. Both Cleanup and
            // controller_ModuleClosing remove all four controller handlers.
            this.controller.EntitiesUpdated += this.ControllerEntitiesUpdated;
        }


        /// <summary>
        /// Detaches from the controller events and the messenger so neither calls into this tab
        /// after cleanup.
        /// </summary>
        public override void Cleanup()
        {
            if (this.controller != null)
            {
                this.controller.EntitiesUpdated -= this.ControllerEntitiesUpdated;
                this.controller.MeasurementStateChaged -= this.controller_MeasurementStateChaged;
                this.controller.ModuleClosing -= this.controller_ModuleClosing;
                this.controller.ActiveMeasurementControllerListChanged -= this.controller_ActiveMeasurementControllerListChanged;
            }

            this.MessengerInstance?.Unregister(this);
            base.Cleanup();
        }

        public RelayCommand CloseCommand { get; private set; }

        public IConfigurationViewModel ConnectionModel { get; private set; }

        public bool ControlEnabled
        {
            get
            {
                return this.controlEnabled;
            }

            private set
            {
                this.controlEnabled = value;
                this.RaisePropertyChanged(nameof(this.ControlEnabled));
            }
        }

        public RelayCommand ExportProfileCommand { get; private set; }
        public RelayCommand ExportToUsbCommand { get; private set; }

        public string Header
        {
            get
            {
                return this.header;
            }

            private set
            {
                this.header = value;
                this.RaisePropertyChanged(nameof(this.Header));
            }
        }

        public bool IsEditEnabled { get; private set; }

        public bool IsEditEnabledButtonChecked
        {
            get
            {
                return this.isEditButtonChecked;
            }

            set
            {
                this.isEditButtonChecked = value;
                this.RaisePropertyChanged(nameof(this.IsEditEnabledButtonChecked));

                // Every assignment switches the controller's edit mode, including the automatic
                // uncheck when a measurement becomes active.
                this.controller.SetModuleEditMode(this.IsEditEnabledButtonChecked);
            }
        }

        public bool IsObjectProfile
        {
            get
            {
                // A profile counts as an object profile unless IsTemplate is explicitly true; a
                // null IsTemplate counts as an object profile.
                bool flag = true;

                if (this.profile.IsTemplate.HasValue)
                {
                    if (this.profile.IsTemplate.Value)
                    {
                        flag = false;
                    }
                }
                return flag;
            }
        }

        public bool IsSequenceButtonVisible => ModuleController.Instance.GetModule(SEQUENCE) != null;

        public RelayCommand OpenSequenceCommand { get; private set; }

        #region Command Actions

        private async void CloseCommandExecutedAsync()
        {
            // Closing stops here if the controller refuses. Otherwise edit mode is left and the
            // controller is marked as closing before anything is saved.
            if (!this.controller.CanClose())
            {
                return;
            }

            if (this.controller.IsInEditMode)
            {
                this.controller.SetModuleEditMode(false);
            }

            this.controller.SetModuleIsClosing(true);
            // Every active measurement controller is disconnected before the database work.
            this.controller.ActiveMeasurementControllerList.ForEach(m => m.IsConnected = false);

            using (var context = new ToolboxDatabaseEntities())
            {
                // The stored row is loaded and given the controller's current profile values; only
                // a Modified state of that row triggers a save, stamped with the change time.
                var item = await context.Profiles.SingleOrDefaultAsync(p => p.Id == this.controller.CurrentProfile.Id);
                if (item != null)
                {
                    context.Entry(item).CurrentValues.SetValues(this.controller.CurrentProfile);
                }
                if (item != null && context.Entry(item).State == EntityState.Modified)
                {
                    this.profile.LastChangeTime = DateTime.Now;
                    item.LastChangeTime = this.profile.LastChangeTime;
                    await LongTimeoutSaver.SaveAsync(context);
                }
            }

            // The close navigation and the plugin removal go out on the default messenger, not the
            // module messenger, and only after the save has finished.
            Messenger.Default.Send(new NavigationMessage(this, this.controller.CurrentProfile, null, NavigationTarget.Tab, NavigationAction.Close));
            Messenger.Default.Send(new PluginMessage(this.identifier, PluginAction.Remove));
        }

        private void controller_ActiveMeasurementControllerListChanged(object sender, EventArgs e)
        {
            // Editing is allowed only while no measurement controller is active. Unchecking the
            // button also turns off the controller's edit mode through its setter.
            this.IsEditEnabled = this.controller.ActiveMeasurementControllerList.Count <= 0;

            if (!this.IsEditEnabled && this.IsEditEnabledButtonChecked)
            {
                this.IsEditEnabledButtonChecked = false;
            }
            // IsEditEnabled is an auto-property without notification, so its change is raised
            // here.
            this.RaisePropertyChanged(nameof(this.IsEditEnabled));
        }

        private void controller_MeasurementStateChaged(object sender, EventArgs e)
        {
            // Controls stay disabled for as long as the controller reports a running measurement.
            this.ControlEnabled = !this.controller.IsMeasuring;
        }

        /// <summary>
        /// Detaches the same four handlers as Cleanup but keeps the messenger registrations.
        /// </summary>
        private void controller_ModuleClosing(object sender, EventArgs e)
        {
            this.controller.EntitiesUpdated -= this.ControllerEntitiesUpdated;
            this.controller.MeasurementStateChaged -= this.controller_MeasurementStateChaged;
            this.controller.ModuleClosing -= this.controller_ModuleClosing;
            this.controller.ActiveMeasurementControllerListChanged -= this.controller_ActiveMeasurementControllerListChanged;
        }

        private void ControllerEntitiesUpdated(object sender, EventArgs e)
        {
            // Keeps the field in step with the controller's current profile; USB export writes
            // from this field.
            this.profile = this.controller.CurrentProfile;
        }

        private async void ExportProfileCommandExecutedAsync()
        {
            // A null or empty path from the selector means nothing was chosen, and the export is
            // skipped.
            var path = DialogFactory.ExportDirectorySelector();

            if (!string.IsNullOrEmpty(path))
            {
                // The export runs on a thread-pool thread and is awaited, so the UI thread stays
                // free meanwhile.
                await Task.Run(() => ProfileDataHandler.Export(path, this.controller.CurrentProfile));
            }
        }

        private void ExportToUsbCommandExecuted()
        {
            var size = new System.Windows.Size(300, 300);
            var view = new UsbExportHandler();

            // The dialog hosts a 300 by 300 UsbExportHandler view and is given UsbExportAsync as
            // the callback that receives its result models.
            Messenger.Default.Send(new CustomContentDialog(StaticUi.DATA_EXPORT, size, view, this.UsbExportAsync));
        }

        private void InitializeCommands()
        {
            this.CloseCommand = new RelayCommand(this.CloseCommandExecutedAsync);
            this.ExportProfileCommand = new RelayCommand(this.ExportProfileCommandExecutedAsync);
            this.ExportToUsbCommand = new RelayCommand(this.ExportToUsbCommandExecuted);
            this.OpenSequenceCommand = new RelayCommand(this.OpenSequenceCommandExecuted);
        }

        #endregion Command Actions

        #region Private

        private void InitializeControllerActions()
        {
            this.controller.MeasurementStateChaged += this.controller_MeasurementStateChaged;
            this.controller.ModuleClosing += this.controller_ModuleClosing;
            this.controller.ActiveMeasurementControllerListChanged += this.controller_ActiveMeasurementControllerListChanged;
        }

        private void InitializeMessanger()
        {
            // Handles only string messages carrying this tab's identifier. A content such as
            // "WINDOW_TITLE My Profile" becomes the header "My Profile": the prefix is matched
            // ignoring case, removed by length, and the rest trimmed.
            this.MessengerInstance.Register<InternalMessage<string>>(this, message =>
            {
                if (message.Id != this.identifier)
                {
                    return;
                }
                if (message.Content.StartsWith("WINDOW_TITLE", StringComparison.OrdinalIgnoreCase))
                {
                    this.Header = message.Content.Remove(0, "WINDOW_TITLE".Length).Trim();
                    // IsObjectProfile is raised as well, so bindings re-read it from the current
                    // profile.
                    this.RaisePropertyChanged(nameof(this.IsObjectProfile));
                }
            });
            this.MessengerInstance.Register<InternalMessage<Actions>>(this, (message) =>
            {
                // Action messages are matched on the controller's CurrentId rather than on the tab
                // identifier.
                if (message.Id == this.controller.CurrentId && (message.Content == Actions.ObjectProfileChanged))
                {
                    this.RaisePropertyChanged(nameof(this.IsObjectProfile));
                }
            });
        }

        private void OpenSequenceCommandExecuted()
        {
            // No further sequence configuration is requested while a sequence-mode controller is
            // active. SingleOrDefault throws if more than one matches.
            if (this.controller.ActiveMeasurementControllerList.SingleOrDefault(c => c.Configuration.Mode == ConfigurationMode.Sequence) != null)
            {
                return;
            }

            // The request names sequence mode with no communication type, carries the controller
            // itself, and is sent on the module messenger.
            IConfigurationParameter parameter =
                new ConfigurationParameter(ConfigurationMode.Sequence, CommunicationTypes.None, this.controller.CurrentId)
                    {
                        Controller = this.controller
                    };
            var message = new InternalMessage<IConfigurationParameter>(this.controller.CurrentId, parameter);

            this.controller.ModuleMessenger.Send(message);
        }

        private async void UsbExportAsync(object[] resultModel)
        {
            // The first result model must be the UsbExportHandlerViewModel. A null or empty Result
            // list skips the export.
            var model = (UsbExportHandlerViewModel)resultModel[0];

            if (model.Result?.Count > 0)
            {
                await TaskHelper.RunSimpleTaskAsync(() =>
                {
                    // Drives are handled in parallel. Each creates the data folder when it is
                    // missing and exports the tab's profile field into it.
                    Parallel.ForEach(model.Result, driveName =>
                    {
                        // driveName is expected to end with a separator, e.g. "E:\" gives
                        // "E:\PELDETIX\DATA".
                        var path = $"{driveName}{PELDETIX_DATA_DIR}";
                        if (!Directory.Exists(path))
                        {
                            Directory.CreateDirectory(path);
                        }

                        ProfileDataHandler.Export(path, this.profile, false);
                    });
                }, this.GetType(), nameof(this.UsbExportAsync));
            }
        }
        #endregion Private
    }
}
