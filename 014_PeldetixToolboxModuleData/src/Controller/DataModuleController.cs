/*
 * Acts as the single controller for the data module. It holds the current profile, trafo check and
 * selection type, and exposes the commands that act on them. Each command opens a dialog or a
 * yes/no question through the MVVM Light Messenger, then calls ProfileDataHandler or
 * TrafoCheckDataHandler with the current selection. The delete and move commands hold IsBusy true
 * while they run. Changing the selection re-queries part of the commands, and every
 * NavigationMessage re-queries all of them on the UI thread. Many enable checks ask other
 * recipients, through a status query message, whether the current profile is open elsewhere.
 */
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Peldetix.Toolbox.Database;
using Peldetix.Toolbox.Database.Entities;
using Peldetix.Toolbox.Library.Data;
using Peldetix.Toolbox.Library.MessageHandling;
using Peldetix.Toolbox.Library.MVVM;
using Peldetix.Toolbox.Library.MVVM.CommonMessages;
using Peldetix.Toolbox.Library.MVVM.Extended;
using Peldetix.Toolbox.Module.Data.Resources;
using Peldetix.Toolbox.Module.Data.View;
using Peldetix.Toolbox.Module.Data.ViewModel;
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using log4net;
using Peldetix.Toolbox.Component.Dialog;
using Peldetix.Toolbox.Library.Helpers;

namespace Peldetix.Toolbox.Module.Data.Common
{
    /// <summary>
    /// Controller class for the main module controller.
    /// </summary>
    /// <remarks>
    /// This type represents a Singleton and only exists once only.
    /// </remarks>
    public class DataModuleController
    {
        #region Public Events & Fields

        /// <summary>
        /// Raised when <see cref="CurrentProfile" /> has changed
        /// </summary>
        public event EventHandler CurrentProfileChanged;

        /// <summary>
        /// Raised when <see cref="CurrentTrafoCheck" /> has changed
        /// </summary>
        public event EventHandler CurrentTrafoCheckChanged;

        /// <summary>
        /// Raised when one of the observed properties has changed.
        /// </summary>
        /// <remarks>
        /// Used to support data-binding.
        /// </remarks>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raised when <see cref="CurrentSelectionType" /> has changed
        /// </summary>
        public event EventHandler<SelectionTypeEventArgs> SelectionChanged;

        #endregion Public Events & Fields

        #region Private Fields

        /// <summary>
        /// Volatile so that the unlocked null check in Instance sees either null or a fully
        /// constructed controller.
        /// </summary>
        private static volatile DataModuleController instance;
        private static readonly ILog log = LogManager.GetLogger(typeof(DataModuleController));
        /// <summary>
        /// Guards creation of the singleton, so that two threads reaching Instance together build
        /// only one controller.
        /// </summary>
        private static readonly object mLock = new object();
        /// <summary>
        /// Shared by the copy, extract-profile and extract-template dialogs. The
        /// create-from-template dialog uses its own 410 by 190 size.
        /// </summary>
        private readonly Size DEFAULT_COPY_DIALOG_SIZE = new Size(344,160);
        /// <summary>
        /// Backing fields for the selection properties. They are changed only through the setters,
        /// so the change events and command re-queries always follow.
        /// </summary>
        private Profile currentProfileObject;
        private SelectionType currentSelectionType;
        private TrafoCheck currentTrafoCheckObject;
        private bool isBusy;

        #endregion Private Fields

        #region Lifecycle Management

        /// <summary>
        /// Prevents a default instance of the <see cref="DataModuleController" /> class from being created.
        /// </summary>
        /// <remarks>This is required to setup the Singleton.</remarks>
        private DataModuleController()
        {
            // Must run before registering for messages. The navigation handler ends in
            // RefreshCommandStatus, which calls RaiseCanExecuteChanged on every command and needs
            // them all assigned.
            InitializeCommands();
            // Every NavigationMessage, including those this controller sends itself, is routed to
            // OnNavigationMessageReceived.
            Messenger.Default.Register<NavigationMessage>(this, OnNavigationMessageReceived);
        }

        #endregion Lifecycle Management

        #region Public Properties

        /// <summary>
        /// Gets an sepernarte reference to the singleton object.
        /// </summary>
        /// <remarks>
        /// This method takes care about that only one instance of the <see cref="DataModuleController" /> exists at
        /// the same time.
        /// </remarks>
        public static DataModuleController Instance
        {
            get
            {
                // The first check skips the lock once the instance exists. The second check,
                // inside the lock, stops a thread that waited on the lock from creating a second
                // controller.
                if (instance == null)
                {
                    lock (mLock)
                    {
                        if (instance == null)
                        {
                            instance = new DataModuleController();
                        }
                    }
                }
                return instance;
            }
        }

        /// <summary>
        /// The command to copy or extract a profile and their data to another profile
        /// </summary>
        public RelayCommand<bool> CopyProfileCommand { get; private set; }

        public RelayCommand CopyTemplateCommand { get; }

        /// <summary>
        /// The command to create a new profile from an existing template
        /// </summary>
        public RelayCommand CreateProfileFromTemplateCommand { get; private set; }

        public Profile CurrentProfile
        {
            // The current profile currently used from this module
            get
            {
                return this.currentProfileObject;
            }
            set
            {
                // Assigning the value that is already held raises no event and re-queries nothing.
                if (this.currentProfileObject != value)
                {
                    this.currentProfileObject = value;
                    // Raised before the commands are re-queried, so handlers already see the new
                    // profile when CanExecute runs.
                    this.CurrentProfileChanged?.Invoke(this, EventArgs.Empty);

                    // This re-queries only the delete, move and copy commands. The other commands are
                    // re-queried by RefreshCommandStatus when a navigation message arrives.
                    SetCommandCanExecuteStatus();
                }
            }
        }

        public SelectionType CurrentSelectionType
        {
            get
            {
                return this.currentSelectionType;
            }
            set
            {
                // There is no equality check here, so every assignment raises SelectionChanged and
                // re-queries the commands, even when the value has not changed.
                this.currentSelectionType = value;
                this.SelectionChanged?.Invoke(this, new SelectionTypeEventArgs(value));

                SetCommandCanExecuteStatus();
            }
        }

        public TrafoCheck CurrentTrafoCheck
        {
            // The current TrafoObjekt currently used from this module
            get
            {
                return this.currentTrafoCheckObject;
            }
            set
            {
                // As with CurrentProfile, assigning the value already held raises nothing. The
                // trafo-check commands check CurrentTrafoCheck for null, so they are disabled
                // until a check is selected.
                if (this.currentTrafoCheckObject != value)
                {
                    this.currentTrafoCheckObject = value;
                    this.CurrentTrafoCheckChanged?.Invoke(this, EventArgs.Empty);

                    // This also re-queries the commands that act on the trafo check.
                    SetCommandCanExecuteStatus();
                }
            }
        }

        /// <summary>
        /// The command to delete a profile and all associated measument data
        /// </summary>
        public RelayCommand DeleteProfileCommand { get; private set; }

        /// <summary>
        /// The command to delete a TrafoCheck and all associated data
        /// </summary>
        public RelayCommand DeleteTrafoCheckCommand { get; private set; }

        /// <summary>
        /// The command to the move TrafoCheck
        /// </summary>
        public RelayCommand MoveTrafoCheckCommand { get; private set; }

        /// <summary>
        /// The command to delete all trafo measurements for a TrafoCheck and all associated data
        /// </summary>
        public RelayCommand DeleteTrMeasurementCommand { get; private set; }

        /// <summary>
        /// The command to delete all winding resitance measurements for a TrafoCheck and all associated data
        /// </summary>
        public RelayCommand DeleteWrMeasurementCommand { get; private set; }

        /// <summary>
        /// The command to extract a template into a profile
        /// </summary>
        public RelayCommand ExtractProfileCommand { get; private set; }

        /// <summary>
        /// The command to extract a profile into a template
        /// </summary>
        public RelayCommand ExtractTemplateCommand { get; private set; }

        public bool IsBusy
        {
            get
            {
                return this.isBusy;
            }
            set
            {
                // Raises PropertyChanged on every assignment, including one that does not change
                // the value. The delete and move handlers set it in try/finally, so it returns to
                // false even when the awaited call throws.
                this.isBusy = value;
                OnProperyChaged(nameof(this.IsBusy));
            }
        }

        /// <summary>
        /// The command to create a new profile from scratch
        /// </summary>
        public RelayCommand NewProfileCommand { get; private set; }

        /// <summary>
        /// The command to open a selected profile
        /// </summary>
        public RelayCommand OpenProfileCommand { get; private set; }

        #endregion Public Properties


        #region Private Methods

        // This code will be executed, if the command is used
        private static void CreateProfileFromTemplateCommandExecuted()
        {
            // Static because it reads no controller state: the template comes from the dialog's
            // own view model, not from CurrentProfile.
            var title = StaticUi.CREATE_NEW_PROFILE_FROM_TEMPLATE;
            var view = new TemplateSelectorDialogView();
            var diag = new CustomContentDialog(title,
                                               new Size(410, 190),
                                               view,
                                               r =>
                                               {
                                                   // A null result means the dialog was closed without
                                                   // confirming, and nothing is created. Otherwise r[0]
                                                   // is the dialog's view model, and its
                                                   // TemplateViewSource.CurrentItem is the chosen
                                                   // template.
                                                   if (r != null)
                                                   {
                                                       var vm = (TemplateSelectorDialogViewModel)r[0];
                                                       var templateProfile = (Profile)vm.TemplateViewSource.CurrentItem;
                                                       ProfileDataHandler.ExtractProfile(templateProfile,
                                                                                         vm.Name,
                                                                                         vm.Serial,
                                                                                         withTrafoCheck: true,
                                                                                         openAfterSave: vm.OpenAfterSave);
                                                   }
                                               });

            // The dialog is not shown here. It is sent as a message, and displaying it, then
            // calling the callback, is left to the recipient.
            Messenger.Default.Send(diag);
        }

        /// <summary>
        /// Check so the CurrentProfile is not edited somewhere else than this module
        /// </summary>
        /// <returns>true if CurrentProfile exists and is not edited by anyone else</returns>
        private bool CheckIsProfileFree()
        {
            // Starts as true and changes only if a recipient invokes the callback while Send is
            // running, because isFree is read right after Send returns. If no recipient answers, a
            // selected profile counts as free.
            bool isFree = true;

            if (CurrentProfile != null)
            {
                // CurrentProfile is not null, so ask if it is open in some other module
                Action<bool> response = r =>
                {
                    // A true answer means the profile is open in another module, so the profile is
                    // not free.
                    isFree = !r;
                };

                var msg = new ProfileStatusQueryMessage("{1CDE6B34-94B9-4350-9425-81D8F2E481D9}",
                                                        CurrentProfile.Id,
                                                        response);
                Messenger.Default.Send(msg);
            }
            else
            {
                // Without a current profile, every command that depends on this check is disabled.
                isFree = false;
            }

            return isFree;
        }

        /// <summary>
        /// Decides whether the copy and extract commands can be used
        /// </summary>
        private bool CopyAndExctractJobCanExecute()
        {
            // If CurrentProfile is not null, so we can copy the Profile.
            return CurrentProfile != null;
        }

        // This Method decides, if the CopyProfileCommand can be used
        private bool CopyAndExctractJobCanExecute(bool isProfile)
        {
            // The isProfile argument is ignored, and this gives the same answer as the
            // parameterless overload. It exists so the method fits the CanExecute of
            // RelayCommand<bool>. Unlike the delete commands, copying does not ask whether the
            // profile is open elsewhere.
            return CurrentProfile != null;
        }

        // Copies a profile or a template
        private void CopyProfileCommandExecuted(bool isProfile)
        {
            // Proposes a default name built with the invariant culture. For example, a profile
            // named "T1" gives "Copy of: T1", which the user can edit in the dialog.
            var newProfileName =
                $"{string.Format(CultureInfo.InvariantCulture, "Copy of: {0}", CurrentProfile.Name)}";

            // isProfile chooses both the dialog title and the mode passed to ProfileCopyDialog, so
            // the same command copies either a profile or a template.
            var title = isProfile ? StaticUi.COPY_PROFILE : StaticUi.COPY_TEMPLATE;
            var view = new ProfileCopyDialog(newProfileName, isProfile);
            var diag = new CustomContentDialog(title,
                                                DEFAULT_COPY_DIALOG_SIZE,
                                                view,
                                                r =>
                                                 {
                                                     if (r != null)
                                                     {
                                                         var vm = (ProfileCopyDialogViewModel)r[0];
                                                         // CurrentProfile is read when the dialog closes, not
                                                         // when it opens. If the selection changes while the
                                                         // dialog is up, the profile selected at closing is
                                                         // the one copied.
                                                         ProfileDataHandler.CopyProfile(CurrentProfile,
                                                                                        vm.ProfileName,
                                                                                        vm.Serial,
                                                                                        withTrafoCheck: true,
                                                                                        openAfterSave: vm.OpenAfterSave);
                                                     }
                                                 });

            Messenger.Default.Send(diag);
        }

        // Deletes the current profile
        private void DeleteProfileCommandExecuted()
        {
            // The confirmation text is formatted with the profile name through the invariant
            // culture.
            var msg =
                $"{string.Format(CultureInfo.InvariantCulture, StaticUi.DELETE_PROFILE_CONFIRMATION, CurrentProfile.Name)}";

            // Ask the user before deleting the Profile !!!!
            Messenger.Default.Send(new QuestionDialogMessage(msg, async r =>
            {
                // Anything other than Yes closes the question and changes nothing.
                if (r == MessageBoxResult.Yes)
                {
                    try
                    {
                        IsBusy = true;
                        // CurrentProfile is read after the user answers, so the profile deleted is
                        // the one selected at that moment.
                        await ProfileDataHandler.DeleteProfileAsync(CurrentProfile);
                    }
                    finally
                    {
                        IsBusy = false;
                    }
                }
            }, MessageBoxButton.YesNo));

        }

        /// <summary>
        /// Asks for confirmation before RemoveTrafoCheckAsync deletes the current trafo check, and
        /// holds IsBusy while the deletion runs.
        /// </summary>
        private void DeleteTrafoCheckCommandExecuted()
        {
            var msgData = new QuestionDialogMessage(StaticUi.DELETE_TRAFO_CHECK_CONFIRMATION,
                                                    async r =>
                                                    {
                                                        if (r == MessageBoxResult.Yes)
                                                        {
                                                            try
                                                            {
                                                                IsBusy = true;
                                                                // CurrentTrafoCheck is read when the user answers
                                                                // Yes, not when the question is sent.
                                                                await TrafoCheckDataHandler.RemoveTrafoCheckAsync(CurrentTrafoCheck);
                                                            }
                                                            finally
                                                            {
                                                                IsBusy = false;
                                                            }
                                                        }
                                                    },
                                                    MessageBoxButton.YesNo);

            Messenger.Default.Send(msgData);
        }

        /// <summary>
        /// Asks for confirmation, then removes the trafo measurements of the current trafo check
        /// while IsBusy is held.
        /// </summary>
        private void DeleteTrMeasurementCommandExecuted()
        {
            var msgData = new QuestionDialogMessage(StaticUi.DELETE_TR_MEASUREMENTS_CONFIRMATION,
                                                    async r =>
                                                    {
                                                        if (r == MessageBoxResult.Yes)
                                                        {
                                                            try
                                                            {
                                                                IsBusy = true;
                                                                await TrafoCheckDataHandler.RemoveTrMeasurementsAsync(CurrentTrafoCheck);
                                                            }
                                                            finally
                                                            {
                                                                IsBusy = false;
                                                            }
                                                        }
                                                    },
                                                    MessageBoxButton.YesNo);

            Messenger.Default.Send(msgData);
        }

        /// <summary>
        /// Asks for confirmation, then removes the winding resistance measurements of the current
        /// trafo check while IsBusy is held.
        /// </summary>
        private void DeleteWrMeasurementCommandExecuted()
        {
            var msgData = new QuestionDialogMessage(StaticUi.DELETE_WR_MEASUREMENTS_CONFIRMATION,
                                                    async r =>
                                                    {
                                                        if (r == MessageBoxResult.Yes)
                                                        {
                                                            try
                                                            {
                                                                IsBusy = true;
                                                                await TrafoCheckDataHandler.RemoveWrMeasurementsAsync(CurrentTrafoCheck);
                                                            }
                                                            finally
                                                            {
                                                                IsBusy = false;
                                                            }
                                                        }
                                                    },
                                                    MessageBoxButton.YesNo);

            Messenger.Default.Send(msgData);
        }

        /// <summary>
        /// Uses the current profile as the source and opens the copy dialog in profile mode (true).
        /// ExtractProfile is then called with the entered name and serial. For example, a source
        /// named "T1" proposes "From template: T1".
        /// </summary>
        private void ExtractProfileCommandExecuted()
        {
            var newProfileName =
                $"{string.Format(CultureInfo.InvariantCulture, "From template: {0}", CurrentProfile.Name)}";

            var title = StaticUi.EXTRACT_PROFILE;
            var view = new ProfileCopyDialog(newProfileName, true);
            var diag = new CustomContentDialog(title,
                                                DEFAULT_COPY_DIALOG_SIZE,
                                                view,
                                                r =>
                                                 {
                                                     if (r != null)
                                                     {
                                                         var vm = (ProfileCopyDialogViewModel)r[0];
                                                         ProfileDataHandler.ExtractProfile(CurrentProfile,
                                                                                           vm.ProfileName,
                                                                                           vm.Serial,
                                                                                           withTrafoCheck: true,
                                                                                           openAfterSave: vm.OpenAfterSave);
                                                     }
                                                 });

            Messenger.Default.Send(diag);
        }

        /// <summary>
        /// Opens the copy dialog in template mode (false) and proposes "From profile:
        /// &lt;name&gt;". ExtractTemplate takes no serial, so the Serial entered in the dialog is
        /// not passed on.
        /// </summary>
        private void ExtractTemplateCommandExecuted()
        {
            var newProfileName =
                $"{string.Format(CultureInfo.InvariantCulture, "From profile: {0}", CurrentProfile.Name)}";


            var title = StaticUi.EXTRACT_TEMPLATE;
            var view = new ProfileCopyDialog(newProfileName, false);
            var diag = new CustomContentDialog(title,
                                               DEFAULT_COPY_DIALOG_SIZE,
                                               view,
                                               r =>
                                               {
                                                   if (r != null)
                                                   {
                                                       var vm = (ProfileCopyDialogViewModel)r[0];
                                                       ProfileDataHandler.ExtractTemplate(CurrentProfile,
                                                                                          vm.ProfileName,
                                                                                          withTrafoCheck: true,
                                                                                          openAfterSave: vm.OpenAfterSave);
                                                   }
                                               });

            Messenger.Default.Send(diag);
        }

        


        /// <summary>
        /// Async void, so the command returns to its caller at the first await. IsBusy stays true
        /// until the whole flow, including the dialogs, has finished.
        /// </summary>
        private async void MoveTrafoCheckCommandExecuted()
        {
            try
            {
                IsBusy = true;
                using (var context = new ToolboxDatabaseEntities())
                {
                    // Single requires exactly one TrafoChecks row with the current check's Id. The
                    // query yields whether that check has any CAPO headers, which restricts the
                    // profiles it can be moved to.
                    var hasCapoHeader = (from tc in context.TrafoChecks where tc.Id == CurrentTrafoCheck.Id select tc.CAPOHeaders.Any()).Single();


                    // Materialised with ToList, so the count check and the later lookup by Id both
                    // work on the same fixed set.
                    var values = (await ProfileDataHandler.FindCompatibleProfilesAsync(CurrentProfile, hasCapoHeader)).ToList();

                    if (values.Count > 0)
                    {
                        var dialog = new ProfileMergeSelectionDialog(CurrentProfile,values);
                        // A modal dialog. Only an explicit true result continues; cancelling or
                        // closing ends the flow with no change.
                        var result = dialog.ShowDialog();

                        if (result == true)
                        {
                            // A second, explicit warning has to be accepted before anything is
                            // moved.
                            if (MessageBoxFactory.ShowWarning(StaticUi.MOVE_MEASUREMENT_WARNING, MessageBoxButton.YesNo) ==
                                MessageBoxResult.Yes)
                            {
                                // The selected Id is looked up in the same list the dialog was
                                // given. Single requires that Id to occur exactly once in it.
                                var destination = values.Single(p => p.Id == dialog.ProfileSelectionId);

                                // The boolean result only decides which report is written. Both
                                // reports name the check date, the source profile (CurrentProfile
                                // is not changed here) and the destination. The success report is
                                // logged as info, the failure report as an error, and both are
                                // shown to the user.
                                if (await TrafoCheckDataHandler.MoveMeasurementAsync(destination, CurrentTrafoCheck) )
                                {
                                    var message = string.Format(CultureInfo.InvariantCulture,
                                                                StaticUi.MEASUREMENT_MOVED_REPORT_FORMAT_STRING,
                                                                CurrentTrafoCheck.Date,
                                                                CurrentProfile.Name,
                                                                destination.Name);
                                    log.Info(message);
                                    MessageBoxFactory.ShowInformation(message, MessageBoxButton.OK);
                                }
                                else
                                {
                                    var message = string.Format(CultureInfo.InvariantCulture,
                                                                StaticUi.MOVE_MEASUREMENT_FAILED_FORMAT_STRING,
                                                                CurrentTrafoCheck.Date,
                                                                CurrentProfile.Name,
                                                                destination.Name);
                                    log.Error(message);
                                    MessageBoxFactory.ShowInformation(message, MessageBoxButton.OK);
                                }
                            }

                        }
                    }
                    else
                    {
                        // Reached when no compatible profile exists. In that case no selection
                        // dialog or warning is shown.
                        MessageBoxFactory.ShowInformation(StaticUi.MEASUREMENT_CAN_NOT_BE_MOVED, MessageBoxButton.OK);
                    }}
            }
            finally
            {
                // The database context is disposed before this point, and IsBusy is reset even
                // when a query or the move throws.
                IsBusy = false;
            }
        }

        private void InitializeCommands()
        {

            // Opening or deleting a profile needs a selected profile that CheckIsProfileFree
            // reports as not open elsewhere.
            DeleteProfileCommand = new RelayCommand(DeleteProfileCommandExecuted, CheckIsProfileFree);
            // NewProfile and CreateProfileFromTemplate have no CanExecute, so they are always
            // enabled.
            NewProfileCommand    = new RelayCommand(NewProfileCommandExecuted);
            OpenProfileCommand   = new RelayCommand(OpenProfileCommandExecuted, CheckIsProfileFree);
            // The && short-circuits, so the status query for the profile is sent only when a trafo
            // check is selected.
            DeleteTrafoCheckCommand = new RelayCommand(DeleteTrafoCheckCommandExecuted, () => CurrentTrafoCheck != null && CheckIsProfileFree());
            MoveTrafoCheckCommand = new RelayCommand(MoveTrafoCheckCommandExecuted, () => CurrentTrafoCheck != null && CheckIsProfileFree());
            DeleteTrMeasurementCommand = new RelayCommand(DeleteTrMeasurementCommandExecuted, () => CurrentTrafoCheck != null && CheckIsProfileFree());
            DeleteWrMeasurementCommand = new RelayCommand(DeleteWrMeasurementCommandExecuted, () => CurrentTrafoCheck != null && CheckIsProfileFree());
            // Copy and extract need only a current profile. They do not ask whether it is open
            // elsewhere.
            CopyProfileCommand            = new RelayCommand<bool>(CopyProfileCommandExecuted, CopyAndExctractJobCanExecute);
            ExtractProfileCommand         = new RelayCommand(ExtractProfileCommandExecuted, CopyAndExctractJobCanExecute);
            ExtractTemplateCommand        = new RelayCommand(ExtractTemplateCommandExecuted, CopyAndExctractJobCanExecute);
            CreateProfileFromTemplateCommand = new RelayCommand(CreateProfileFromTemplateCommandExecuted);
        }

        // This code will be executed, if the command is used
        private void NewProfileCommandExecuted()
        {
            // Carries no profile, and this controller is the sender, so its own handler skips the
            // profile handling and only refreshes the commands.
            var msg = new NavigationMessage(this, null, null, NavigationTarget.Profile, NavigationAction.New);
            Messenger.Default.Send(msg);
        }

        private void OnNavigationMessageReceived(NavigationMessage m)
        {
            // If the message was sent from this module (by the controller) we can filter it.
            if (m.Sender != this)
            {
                if (m.Type == NavigationTarget.Profile)
                {
                    // Profile list changed, so all currently displayed things must be invalidated!
                    switch (m.Action)
                    {
                        // A new profile cannot be the current one, so nothing is cleared.
                        case NavigationAction.New:
                            break;

                        case NavigationAction.Remove:
                        case NavigationAction.Update:
                            // Only a Remove or Update of the profile that is currently selected
                            // clears it. Clearing goes through the setter, so
                            // CurrentProfileChanged fires and the selection commands are
                            // re-queried. Other actions fall out of the switch unchanged.
                            if (CurrentProfile != null && CurrentProfile.Id == m.MasterProfile.Id)
                            {
                                CurrentProfile = null;
                            }

                            break;

                    }
                }
            }
            // Runs for every message, including this controller's own. Handing the refresh to
            // ExtendedDispatcher.CheckBeginInvokeOnUI keeps the CanExecute re-query on the UI
            // thread, whichever thread sent the message.
            ExtendedDispatcher.CheckBeginInvokeOnUI(RefreshCommandStatus);
        }

        private void OnProperyChaged(string propertyName)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        // This code will be executed, if the command is used
        private void OpenProfileCommandExecuted()
        {
            // Hands the open request to the navigation recipients, with the current profile as the
            // master profile.
            var msg = new NavigationMessage(this,
                                            CurrentProfile,
                                            null,
                                            NavigationTarget.Profile,
                                            NavigationAction.Open);
            Messenger.Default.Send(msg);
        }

        /// <summary>
        /// Re-queries all eleven assigned commands. Each re-query that ends in CheckIsProfileFree
        /// sends its own status query message.
        /// </summary>
        private void RefreshCommandStatus()
        {
            DeleteProfileCommand.RaiseCanExecuteChanged();
            NewProfileCommand.RaiseCanExecuteChanged();
            OpenProfileCommand.RaiseCanExecuteChanged();
            DeleteTrafoCheckCommand.RaiseCanExecuteChanged();
            MoveTrafoCheckCommand.RaiseCanExecuteChanged();
            DeleteTrMeasurementCommand.RaiseCanExecuteChanged();
            DeleteWrMeasurementCommand.RaiseCanExecuteChanged();
            CopyProfileCommand.RaiseCanExecuteChanged();
            ExtractProfileCommand.RaiseCanExecuteChanged();
            ExtractTemplateCommand.RaiseCanExecuteChanged();
            CreateProfileFromTemplateCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// This re-queries only the delete, move and copy commands. Keep it in step if other commands
        /// come to depend on the selection.
        /// </summary>
        private void SetCommandCanExecuteStatus()
        {
            DeleteProfileCommand.RaiseCanExecuteChanged();
            CopyProfileCommand.RaiseCanExecuteChanged();
            DeleteTrafoCheckCommand.RaiseCanExecuteChanged();
            MoveTrafoCheckCommand.RaiseCanExecuteChanged();
            DeleteTrMeasurementCommand.RaiseCanExecuteChanged();
            DeleteWrMeasurementCommand.RaiseCanExecuteChanged();

        }



        #endregion Private Methods
    }
}
