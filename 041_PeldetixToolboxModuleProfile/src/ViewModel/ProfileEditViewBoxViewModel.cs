/*
 * Backs a profile edit panel: ProfileEditViewBoxViewModel copies the controller's current profile
 * into bindable properties, marks the controller as changed whenever one of them is edited in edit
 * mode, and writes the differences back to the database through SaveChangesCommand. The controller
 * is the shared state: its edit mode, has-changes flag and current profile drive the read-only
 * state, command availability and the save-or-discard prompt shown on leaving edit mode or
 * closing. A module message naming the current id triggers a reload.
 * ProfileModuleSettingsViewModel exposes one settings value and enables its save command only
 * after that value changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;

using Peldetix.DataAdapter;
using Peldetix.Toolbox.Database;
using Peldetix.Toolbox.Database.Entities;
using Peldetix.Toolbox.Database.Queries;
using Peldetix.Toolbox.Library.Common;
using Peldetix.Toolbox.Library.Helpers;
using Peldetix.Toolbox.Library.MVVM;
using Peldetix.Toolbox.Library.MVVM.CommonMessages;
using Peldetix.Toolbox.Library.MVVM.Extended;
using Peldetix.Toolbox.Module.Profile.Common;
using Peldetix.Toolbox.Module.Profile.Resources;

using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;

namespace Peldetix.Toolbox.Module.Profile.ViewModel
{
    /// <summary>
    /// Release with Cleanup: the constructor subscribes to controller events and the module
    /// messenger, and those subscriptions keep this instance reachable from the controller.
    /// </summary>
    public class ProfileEditViewBoxViewModel : ViewModelBase
    {
        #region fields
        /// <summary>
        /// Obtained from Helper.GetControllerInstance for the id passed to the constructor; holds
        /// the edit mode, the has-changes flag and the profile being edited.
        /// </summary>
        private readonly IModuleController controller;
        private string cooling;
        private string gpsLocation;
        private string headerText;
        /// <summary>
        /// Backs IsReadOnly, so a value of true means editing is off.
        /// </summary>
        private bool isEditEnabled;
        private string location;
        private string manufacterer;
        private float maxRatioDev;
        private float maxResDev;
        private string name;
        private string rating;
        private string remarks;
        private string sn;
        private short standardSelection;
        private string type;
        /// <summary>
        /// Kept within -50..150 by the WrtcRef setter.
        /// </summary>
        private float wrtcref;
        #endregion

        #region ctor
        public ProfileEditViewBoxViewModel(string id)
        {
            controller = Helper.GetControllerInstance(id);

            //set headertext
            HeaderText = "Test text";

            //set readonly
            IsReadOnly = !controller.IsInEditMode;

            //Messenger registration
            controller.EditModeChanged += this.Controller_EditModeChanged;
            controller.CheckAndSaveChanges += Controller_CheckAndSaveChanges;

            //Registrate Commands
            SaveChangesCommand = new RelayCommand(SaveCommandExecutedAsync, SaveCommandCanExecute);
            SaveChangesCommand.CanExecuteChanged += (s, e) => RaisePropertyChanged("CanSave");

            //set binding worm properties from database
            this.Load();

            //register to property changed to store properties in memory
            var excludedPropertyNameList = new List<string> { "IsReadOnly", "IsProfile", "HasChangesWarningWisible", "CanSave" };
            this.PropertyChanged += (sender, e) =>
            {
                // Any other property change counts as an edit only in edit mode: for example, a
                // new Name typed in edit mode sets HasChanges true and refreshes the save command,
                // while the same change in read-only mode is ignored.
                if (!excludedPropertyNameList.Contains(e.PropertyName) && controller.IsInEditMode)
                {
                    controller.SetHasChanges(true);
                    SaveChangesCommand.RaiseCanExecuteChanged();
                }
            };

            controller.HasChangesChanged += Controller_HasChangesChanged;

            // Reloads from the controller's profile when a Profile action arrives for this
            // controller's current id; messages with other ids or actions are ignored.
            controller.ModuleMessenger.Register<InternalMessage<Actions>>(this, message =>
            {
                if (message.Id == controller.CurrentId)
                {
                    switch (message.Content)
                    {
                        case Actions.Profile:
                            {
                                this.Load();
                                break;
                            }
                    }
                }
            });
        }
        #endregion

        #region dctor
        /// <summary>
        /// Detaches the three controller events and the module messenger registration made in the
        /// constructor.
        /// </summary>
        public override void Cleanup()
        {
            if (controller != null)
            {
                controller.EditModeChanged -= Controller_EditModeChanged;
                controller.HasChangesChanged -= Controller_HasChangesChanged;
                controller.CheckAndSaveChanges -= Controller_CheckAndSaveChanges;

                controller.ModuleMessenger.Unregister(this);
            }

            base.Cleanup();
        }
        #endregion

        #region controller events
        private void Controller_HasChangesChanged(object sender, EventArgs e)
        {
            // Marshals onto the UI thread through CheckBeginInvokeOnUI before refreshing the
            // command and the warning binding, which reads controller.HasChanges.
            ExtendedDispatcher.CheckBeginInvokeOnUI(delegate
            {
                SaveChangesCommand.RaiseCanExecuteChanged();
                RaisePropertyChanged(() => HasChangesWarningWisible);
            });
        }

        private void Controller_EditModeChanged(object sender, EditModeEventArgs e)
        {
            // Leaving edit mode makes the view read-only and offers pending changes for saving;
            // passing false gives a Yes/No prompt with no Cancel.
            IsReadOnly = !e.IsInEditMode;

            if (IsReadOnly && !AskToSaveChanges(false))
                controller.SetModuleEditMode(true);
        }

        private void Controller_CheckAndSaveChanges(object sender, CancelEventArgs e)
        {
            // Cancels the close only when the answer is Cancel in the Yes/No/Cancel prompt; with
            // no pending changes nothing is asked and the close goes ahead.
            e.Cancel = !AskToSaveChanges(true);
        }
        #endregion

        #region public methods
        /// <summary>
        /// Returns false only when the dialog callback reaches its Cancel branch, and returns true
        /// without asking when there are no pending changes. Yes starts a save that is not awaited.
        /// No, or any answer other than Yes when cancel is not offered, reloads the fields, asks
        /// the controller to roll back and clears the flag.
        /// </summary>
        public bool AskToSaveChanges(bool canCancelClose)
        {
            var canClose = true;

            // has been any change to the database. ask to save is needed
            if (controller.HasChanges)
            {
                var questionMessage = new QuestionDialogMessage(StaticUi.TRANSFORMER_PROFILE_CHANGED_MESSAGE, dialogResult =>
                {
                    if (dialogResult == MessageBoxResult.Yes)
                    {
                        this.SaveCommandExecutedAsync();
                    }
                    else if (dialogResult == MessageBoxResult.No || !canCancelClose)
                    {
                        // Load runs while the PropertyChanged hook is attached and can set the
                        // flag again in edit mode, so SetHasChanges(false) has to come after it.
                        Load();
                        controller.FireRollbackChanges();
                        controller.SetHasChanges(false);
                    }
                    else
                    {
                        canClose = false;
                    }
                }, canCancelClose ? MessageBoxButton.YesNoCancel : MessageBoxButton.YesNo);

                Messenger.Default.Send(questionMessage);
            }

            return canClose;
        }
        #endregion

        #region properties
        /// <summary>
        /// Mirrors SaveCommandCanExecute; its change notice is raised from the command's
        /// CanExecuteChanged hook.
        /// </summary>
        public bool CanSave
        {
            get { return this.SaveCommandCanExecute(); }
        }

        public static string[] CoolingItemsSource
        {
            // Names of CoolingType; Cooling holds the chosen name as a string.
            get { return Enum.GetNames(typeof(CoolingType)); }
        }

        public string Cooling
        {
            get { return cooling; }
            set
            {
                cooling = value;
                RaisePropertyChanged("Cooling");
            }
        }

        public string GpsLocation
        {
            get { return gpsLocation; }
            set
            {
                gpsLocation = value;
                RaisePropertyChanged("GpsLocation");
            }
        }

        public bool HasChangesWarningWisible
        {
            // Read straight from the controller; Controller_HasChangesChanged raises its change
            // notice.
            get { return controller.HasChanges; }
        }

        public string HeaderText
        {
            get { return this.headerText; }
            set
            {
                this.headerText = value;
                this.RaisePropertyChanged("HeaderText");
            }
        }

        public bool IsProfile
        {
            // True for a regular profile, meaning IsTemplate is null or false; only an explicit
            // true marks a template.
            get { return controller.CurrentProfile.IsTemplate == null || controller.CurrentProfile.IsTemplate == false; }
        }

        public bool IsReadOnly
        {
            get { return this.isEditEnabled; }
            private set
            {
                isEditEnabled = value;
                RaisePropertyChanged("IsReadOnly");

                // The command is still null when the constructor sets IsReadOnly, because the
                // command is created afterwards, so this check skips it then.
                if (this.SaveChangesCommand != null)
                {
                    ExtendedDispatcher.CheckBeginInvokeOnUI(this.SaveChangesCommand.RaiseCanExecuteChanged);
                }
            }
        }

        /// <summary>
        /// Location string
        /// </summary>
        public string Location
        {
            get { return this.location; }
            set
            {
                this.location = value;
                this.RaisePropertyChanged("Location");
            }
        }

        /// <summary>
        /// Manufacturer string
        /// </summary>
        public string Manufacturer
        {
            get
            {
                return this.manufacterer;
            }
            set
            {
                this.manufacterer = value;
                this.RaisePropertyChanged("Manufacturer");
            }
        }

        /// <summary>
        /// MaxRatioDev
        /// </summary>
        public float MaxRatioDev
        {
            get
            {
                return this.maxRatioDev;
            }
            set
            {
                this.maxRatioDev = value;
                this.RaisePropertyChanged("MaxRatioDev");
            }
        }

        /// <summary>
        /// MaxResDev
        /// </summary>
        public float MaxResDev
        {
            get
            {
                return this.maxResDev;
            }
            set
            {
                this.maxResDev = value;
                this.RaisePropertyChanged("MaxResDev");
            }
        }

        /// <summary>
        /// Name string
        /// </summary>
        public string Name
        {
            get
            {
                return this.name;
            }
            set
            {
                this.name = value;
                this.RaisePropertyChanged("Name");
            }
        }

        /// <summary>
        /// rating string
        /// </summary>
        public string Rating
        {
            get { return this.rating; }
            set
            {
                this.rating = value;
                this.RaisePropertyChanged("Rating");
            }
        }

        /// <summary>
        /// Remarks
        /// </summary>
        public string Remarks
        {
            get { return remarks; }
            set
            {
                remarks = value;
                RaisePropertyChanged("Remarks");
            }
        }

        /// <summary>
        /// Save command
        /// </summary>
        public RelayCommand SaveChangesCommand { get; private set; }

        /// <summary>
        /// Serial Number String
        /// </summary>
        public string Serial
        {
            get
            {
                return this.sn;
            }
            set
            {
                this.sn = value;
                this.RaisePropertyChanged("Serial");
            }
        }

        public short StandardSelection
        {
            get { return this.standardSelection; }
            set
            {
                this.standardSelection = value;
                this.RaisePropertyChanged("StandardSelection");
            }
        }

        public static string[] StandardItemSource
        {
            // Enum names of DataAdapter.Standards; the selection itself is kept as a short in
            // StandardSelection.
            get { return Enum.GetNames(typeof(DataAdapter.DataAdapter.Standards)); }
        }

        public Database.Entities.Profile TrafoProfile
        {
            get { return controller.CurrentProfile; }
        }

        /// <summary>
        /// Type String
        /// </summary>
        public string Type
        {
            get
            {
                return this.type;
            }
            set
            {
                this.type = value;
                this.RaisePropertyChanged("Type");
            }
        }

        /// <summary>
        /// Stored value for Wrtcref.
        /// </summary>        
        public float WrtcRef
        {
            get { return this.wrtcref; }
            set
            {
                // Rejects values outside -50..150 with a ToolboxException before storing. For
                // example, 151 throws and leaves the old value in place with no change notice, and
                // 150 is accepted.
                int minTemp = -50;
                int maxTemp = 150;

                if (value < minTemp || value > maxTemp)
                {
                    throw new ToolboxException(StaticUi.INVALID_REF_TEMP_VALUES_MESSAGE);
                }
                this.wrtcref = value;

                this.RaisePropertyChanged("WrtcRef");
            }
        }
        #endregion

        #region private methods
        /// <summary>
        /// Loads the data from database
        /// </summary>
        private void Load()
        {
            // Each assignment goes through its property setter and raises a change notice; a
            // stored WRTCRef outside the setter's range throws here, and the fields after it are
            // then left unloaded.
            Name = controller.CurrentProfile.Name;
            Type = controller.CurrentProfile.AddInfoTrafoType;
            Serial = controller.CurrentProfile.AddInfoTrafoSN;
            Location = controller.CurrentProfile.AddInfoTrafoLocation;
            Manufacturer = controller.CurrentProfile.AddInfoTrafoManufacturer;
            Rating = controller.CurrentProfile.AddInfoTrafoRating;
            WrtcRef = controller.CurrentProfile.WRTCRef;
            MaxResDev = controller.CurrentProfile.MaxResistanceDev;
            MaxRatioDev = controller.CurrentProfile.MaxRatioDev;
            StandardSelection = controller.CurrentProfile.Std;
            Cooling = controller.CurrentProfile.AddInfoCoolingType;
            Remarks = controller.CurrentProfile.AddInfoTrafoRemarks;
            GpsLocation = controller.CurrentProfile.GPSLocation;
            // IsProfile depends on the profile rather than a field, so it is raised by hand; it is
            // on the excluded list and marks no change.
            RaisePropertyChanged(() => IsProfile);
        }

        private bool SaveCommandCanExecute()
        {
            // Both conditions are needed: for example, edit mode with no edits gives false and
            // disables saving.
            return controller.IsInEditMode && controller.HasChanges;
        }

        /// <summary>
        /// Command to save data in database
        /// </summary>
        private async void SaveCommandExecutedAsync()
        {
            // Copies each field that differs from the controller's profile onto it. hasChanges is
            // local and only decides whether the database is touched, while the controller flag is
            // cleared afterwards in either case.
            controller.SetSavingChangesState();
            var hasChanges = false;

            if (controller.CurrentProfile.Name != Name)
            {
                controller.CurrentProfile.Name = Name;
                hasChanges = true;
            }

            if (controller.CurrentProfile.AddInfoTrafoType != Type)
            {
                controller.CurrentProfile.AddInfoTrafoType = Type;
                hasChanges = true;
            }

            if (controller.CurrentProfile.AddInfoTrafoSN != Serial)
            {
                controller.CurrentProfile.AddInfoTrafoSN = Serial;
                hasChanges = true;
            }

            if (controller.CurrentProfile.AddInfoTrafoLocation != Location)
            {
                controller.CurrentProfile.AddInfoTrafoLocation = Location;
                hasChanges = true;
            }

            if (controller.CurrentProfile.AddInfoTrafoManufacturer != Manufacturer)
            {
                controller.CurrentProfile.AddInfoTrafoManufacturer = Manufacturer;
                hasChanges = true;
            }

            if (controller.CurrentProfile.AddInfoTrafoRating != Rating)
            {
                controller.CurrentProfile.AddInfoTrafoRating = Rating;
                hasChanges = true;
            }

            // Floats are compared with plain !=, so any difference in value counts as a change.
            if (controller.CurrentProfile.WRTCRef != WrtcRef)
            {
                controller.CurrentProfile.WRTCRef = WrtcRef;
                hasChanges = true;
            }

            if (controller.CurrentProfile.MaxRatioDev != MaxRatioDev)
            {
                controller.CurrentProfile.MaxRatioDev = MaxRatioDev;
                hasChanges = true;
            }

            if (controller.CurrentProfile.MaxResistanceDev != MaxResDev)
            {
                controller.CurrentProfile.MaxResistanceDev = MaxResDev;
                hasChanges = true;
            }

            if (controller.CurrentProfile.Std != StandardSelection)
            {
                controller.CurrentProfile.Std = StandardSelection;
                hasChanges = true;
            }

            if (controller.CurrentProfile.AddInfoCoolingType != Cooling)
            {
                controller.CurrentProfile.AddInfoCoolingType = Cooling;
                hasChanges = true;
            }

            if (controller.CurrentProfile.AddInfoTrafoRemarks != Remarks)
            {
                controller.CurrentProfile.AddInfoTrafoRemarks = Remarks;
                hasChanges = true;
            }

            if (controller.CurrentProfile.GPSLocation != GpsLocation)
            {
                controller.CurrentProfile.GPSLocation = GpsLocation;
                hasChanges = true;
            }

            if (hasChanges)
            {
                // A fresh context loads the stored row by Id, copies the edited profile's property
                // values onto it, then saves through LongTimeoutSaver.
                using (var context = new ToolboxDatabaseEntities())
                {
                    var trafo = await context.Profiles.FindAsync(controller.CurrentProfile.Id);
                    // SetValues copies matching properties by name onto the tracked entity, and
                    // the context marks the ones whose values differ as modified.
                    context.Entry(trafo).CurrentValues.SetValues(controller.CurrentProfile);
                    await LongTimeoutSaver.SaveAsync(context);

                    // The tracked entity just saved replaces the controller's current profile.
                    controller.CurrentProfile = trafo;
                    SaveChangesCommand.RaiseCanExecuteChanged();
                }
            }

            // Runs even when nothing differed, so a save with identical values still clears the
            // flag and sends the navigation message.
            controller.SetHasChanges(false);
            // Announces the edited profile on both the default messenger and the module messenger,
            // targeting the right dock window with an Edit action.
            var navigationMessage = new NavigationMessage(this, controller.CurrentProfile,
                    null, NavigationTarget.RightDockWindow, NavigationAction.Edit);

            Messenger.Default.Send(navigationMessage);
            controller.ModuleMessenger.Send(navigationMessage);
        }

        #endregion
    }

    /// <summary>
    /// Edits the MaxEditDaysCount setting in memory and persists it only through
    /// SaveSettingsCommand.
    /// </summary>
    public class ProfileModuleSettingsViewModel : ViewModelBase
    {
        #region fields

        private readonly Properties.Settings settings;
        private int editTimeLimitValueOld;
        private bool editTimeValueChanged;

        #endregion

        #region ctor

        public ProfileModuleSettingsViewModel()
        {
            settings = new Properties.Settings();
            // The setter's equality guard turns this into a no-op, so its body, which uses
            // SaveSettingsCommand, does not run before InitializeCommands creates the command.
            EditTimeLimitValue = settings.MaxEditDaysCount;

            editTimeValueChanged = false;
            InitializeCommands();
        }

        #endregion

        #region properties

        public int EditTimeLimitValue
        {
            // Reads and writes the settings object directly, with no separate backing field.
            get { return settings.MaxEditDaysCount; }

            set
            {
                // Assigning an equal value raises nothing and leaves the save command's state as
                // it is.
                if (settings.MaxEditDaysCount != value)
                {
                    settings.MaxEditDaysCount = value;

                    if (!editTimeValueChanged)
                    {
                        editTimeValueChanged = true;
                        editTimeLimitValueOld = value;
                    }

                    RaisePropertyChanged("EditTimeLimitValue");
                    SaveSettingsCommand.RaiseCanExecuteChanged();
                }
            }
        }

        public RelayCommand SaveSettingsCommand { get; private set; }

        #endregion

        #region methods

        private void InitializeCommands()
        {
            // Saving persists the settings and disables the command until the next change: for
            // example, changing 7 to 10 enables it, and saving disables it again.
            SaveSettingsCommand = new RelayCommand(() =>
            {
                settings.Save();
                editTimeValueChanged = false;
                SaveSettingsCommand.RaiseCanExecuteChanged();
            }, () => editTimeValueChanged);
        }

        #endregion
    }
}
