/*
 * Backs the sequence designer screen. It hosts a WorkflowDesigner with its toolbox, property and
 * outline views, tracks edits for undo/redo and the unsaved-changes prompt, and runs the designed
 * sequence. A run goes through RunCommandExecutedAsync: a validation check, then device connection
 * and licence check through ConnectionManager, then saving the designer to a temp file and
 * reloading the designer from it, then building a WorkflowApplication with extensions and a
 * tracking participant that highlights activities and appends to TrackingText. Running is stored
 * in the designer's ReadOnlyState, so it both locks editing and gates most commands. Completion
 * and abort reset the timer, delete the temp file and refresh command state.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Peldetix.Toolbox.Library.Data;
using Peldetix.Toolbox.Library.Helpers;
using Peldetix.Toolbox.Library.MVVM;
using Peldetix.Toolbox.Library.MVVM.CommonMessages;
using Peldetix.Toolbox.Library.MVVM.Extended;
using Peldetix.Toolbox.Module.Profile.Common;
using Peldetix.Toolbox.Module.Profile.ViewModel;
using Peldetix.Toolbox.Module.Sequence.Common;
using Peldetix.Toolbox.Module.Sequence.Properties;
using Peldetix.Toolbox.Module.Sequence.Resources;
using Peldetix.Toolbox.Module.Sequence.Statements;
using Peldetix.Toolbox.Module.Sequence.View;
using System;
using System.Activities;
using System.Activities.Core.Presentation;
using System.Activities.Debugger;
using System.Activities.Presentation;
using System.Activities.Presentation.Debug;
using System.Activities.Presentation.Hosting;
using System.Activities.Presentation.Services;
using System.Activities.Presentation.Toolbox;
using System.Activities.Presentation.Validation;
using System.Activities.Tracking;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using Timer = System.Timers.Timer;

namespace Peldetix.Toolbox.Module.Sequence.ViewModel
{
    /// <summary>
    /// Passes itself to SequenceHelper.CreateWorkflowDesigner as the IValidationErrorService; the
    /// list given to ShowValidationErrors is kept, and HasValidationErrors checks it before each
    /// run.
    /// </summary>
    internal class ApplicationViewModel : ViewModelBase, IValidationErrorService, IApplicationViewModel
    {
        #region [ Field ]

        /// <summary>
        /// Device model set by ConnectAsync; null until a connection is made. It is stopped on
        /// abort and added to each WorkflowApplication as an extension.
        /// </summary>
        private IAtosControlViewModel atosMaster;
        /// <summary>
        /// Maps an output position (positionIndex) to the source location of the activity written
        /// at that position; cleared at the start of each run.
        /// </summary>
        private Dictionary<int, SourceLocation> textLineToSourceLocationMap;
        /// <summary>
        /// Starts at 0 for each run and advances by 2 for each activity record written.
        /// </summary>
        private int positionIndex;
        /// <summary>
        /// Raw log of every tracking record; cleared when a run completes.
        /// </summary>
        private readonly StringBuilder logBuilder;
        /// <summary>
        /// Context item of the current designer. Its IsReadOnly doubles as the Running flag, and it
        /// is re-read each time the designer is rebuilt.
        /// </summary>
        private ReadOnlyState readOnlyState;
        private readonly IModuleController profileController;
        /// <summary>
        /// Set on every designer model change and cleared only by a confirmed save or a successful
        /// open; it decides whether the unsaved-changes prompt is shown.
        /// </summary>
        private bool hasChanges;

        /// <summary>
        /// Raises Elapsed, which updates TimerText from workflowStartTime; started by StartWorkflow
        /// and stopped when the run completes.
        /// </summary>
        private readonly Timer timer;
        private DateTime workflowStartTime;
        /// <summary>
        /// Kept so its ModelChanged handler can be detached before the designer is rebuilt.
        /// </summary>
        private ModelService modelService;
        /// <summary>
        /// Temp file the running sequence was saved to and loaded from; deleted when the run
        /// completes.
        /// </summary>
        private string currentWorkflowFile;


        private IList<ValidationErrorInfo> validationErrors;
        private bool isBusy;
        private string timerText;
        private string trackingText;
        /// <summary>
        /// Runtime instance of the latest run; replaced on each run that finds a runtime root.
        /// </summary>
        private WorkflowApplication workflowApp;
        private WorkflowDesigner workflowDesigner;

        #endregion [ Field ]

        #region [ .Ctor ]

        /// <summary>
        /// DataService and the timer are created before Initialize, because Initialize subscribes
        /// to DataService and builds the designer that Designer, Properties and Outline read from.
        /// </summary>
        public ApplicationViewModel(IModuleController profileController)
        {
            this.profileController = profileController;
            positionIndex = 0;
            logBuilder = new StringBuilder();
            DataService = new WorkflowDataService();
            timer = new Timer();
            timer.Elapsed += Timer_Elapsed;
            TimerText = StaticUi.OFF;
            Initialize();
            InitalizeCommands();
            textLineToSourceLocationMap = new Dictionary<int, SourceLocation>();
            // Registers on the profile controller's module messenger; Cleanup unregisters the same
            // instance.
            InitializeMessanger();
        }

        public override void Cleanup()
        {
            // Null-conditional, because the controller or its messenger may be absent, matching
            // the check in InitializeMessanger.
            profileController?.ModuleMessenger?.Unregister(this);
            base.Cleanup();
        }

        #endregion [ .Ctor ]

        #region [ Property ]

        public IWorkflowDataService DataService { get; private set; }

        /// <summary>
        /// These view properties read the current workflowDesigner, so they change whenever
        /// Initialize rebuilds it; Initialize raises their change notifications.
        /// </summary>
        public IDesignerDebugView DebuggerService => workflowDesigner.DebugManagerView;

        public UIElement Designer => workflowDesigner.View;

        public bool IsBusy
        {
            get => isBusy;
            set
            {
                isBusy = value;
                RaisePropertyChanged("IsBusy");
            }
        }
        public RelayCommand NewCommand { get; private set; }

        public RelayCommand OpenCommand { get; private set; }

        public RelayCommand OpenWizardCommand { get; private set; }

        public UIElement Outline => workflowDesigner.OutlineView;

        public IModuleController ProfileController => profileController;

        public UIElement Properties => workflowDesigner.PropertyInspectorView;

        public RelayCommand RedoCommand { get; private set; }

        public RelayCommand RunCommand { get; private set; }

        /// <summary>
        /// Setting this also makes the designer read-only for the duration of a run. The command
        /// buttons are not refreshed here; SetCommandState does that.
        /// </summary>
        public bool Running
        {
            get => readOnlyState.IsReadOnly;
            set
            {
                readOnlyState.IsReadOnly = value;
                RaisePropertyChanged("Running");
            }
        }

        public RelayCommand SaveCommand { get; private set; }

        public RelayCommand StopCommand { get; private set; }

        public string TimerText
        {
            get => timerText;
            set
            {
                timerText = value;
                RaisePropertyChanged("TimerText");
            }
        }

        public ToolboxControl Toolbox { get; private set; }

        /// <summary>
        /// Grows line by line through SetTrackingText and is reset to empty at the start of each
        /// run.
        /// </summary>
        public string TrackingText
        {
            get => trackingText;
            private set
            {
                trackingText = value;
                RaisePropertyChanged("TrackingText");
            }
        }

        public RelayCommand UndoCommand { get; private set; }

        /// <summary>
        /// Receives the designer's current validation errors, or null; the list is stored for
        /// HasValidationErrors.
        /// </summary>
        public void ShowValidationErrors(IList<ValidationErrorInfo> errors)
        {
            validationErrors = errors;
            if (errors != null)
                errors.ToList().ForEach(e =>
                {
                });

        }

        #endregion [ Property ]

        #region [ Method ]

        #region [ Event handler ]

        /// <summary>
        /// When an item is removed from a model collection, calls Clean on it if it implements
        /// ICleanable; all other change types are ignored.
        /// </summary>
        private static void ModelServiceModelChanged(object sender, ModelChangedEventArgs e)
        {
            // Invoke clean up if remove an item from collection

            ModelChangeInfo changeInfo = e.ModelChangeInfo;
            if (changeInfo.ModelChangeType == ModelChangeType.CollectionItemRemoved)
            {
                ICleanable item = changeInfo.Value.GetCurrentValue() as ICleanable;
                if (item != null)
                    item.Clean();
            }
        }

        /// <summary>
        /// Registers the standard activity designers, then the custom ones. It runs on every
        /// Initialize, that is, on each new, open and run.
        /// </summary>
        private static void RegisterMetadata()
        {
            var builder = new DesignerMetadata();
            builder.Register();
            SequenceHelper.RegisterCustomMetadata();
        }

        /// <summary>
        /// Stops the device's base and, when present, its turn-ratio slave, then on a pool thread
        /// signals cancellation to the data service and cancels the workflow with a 10-second
        /// timeout. An aborted workflow is ignored, a timeout message goes to the tracking text,
        /// and command state is refreshed in the finally block.
        /// </summary>
        private async void AbortExecutionAsync()
        {
            try
            {
                SetTrackingText("Canceling execution, please wait...");

                if (atosMaster != null)
                {
                    // Each stop runs only when its command allows it; the turn-ratio slave is
                    // optional.
                    if (atosMaster.Base.StopCommand.CanExecute(null))
                        atosMaster.Base.StopCommand.Execute(null);

                    if (atosMaster.TurnRatioSlave != null && atosMaster.TurnRatioSlave.StopCommand.CanExecute(null))
                        atosMaster.TurnRatioSlave.StopCommand.Execute(null);
                }

                // Run off the calling thread because Cancel blocks until the workflow is cancelled
                // or the timeout passes.
                await Task.Run(new Action(() =>
                {
                    DataService.InvokeCancellationRequest(workflowApp);
                    workflowApp.Cancel(TimeSpan.FromSeconds(10));
                }));
            }
            catch (WorkflowApplicationAbortedException)
            {
            }
            catch (TimeoutException e)
            {
                SetTrackingText(e.Message);
            }
            finally
            {
                SetCommandState();
            }
        }

        /// <summary>
        /// Host-facing close check; false means the close should not go ahead.
        /// </summary>
        public bool CanClose()
        {
            return CheckForChangesAndAskWhatToDo();
        }

        #endregion [ Event handler ]

        /// <summary>
        /// Returns false when the user picks Cancel, or picks Yes and the save is cancelled. The
        /// answer is taken from the callback, so this relies on the dialog message being handled
        /// synchronously during Send; otherwise proceed stays true.
        /// </summary>
        private bool CheckForChangesAndAskWhatToDo()
        {
            bool proceed = true;
            if (hasChanges)
            {
                var msg = new QuestionDialogMessage("There are unsaved changes in the sequence designer.\n" +
                    "Do you want to save changes now?",
                    r =>
                    {
                        // No is not handled, so it keeps proceed true without saving.
                        switch (r)
                        {
                            case MessageBoxResult.Yes:
                                // Saving can itself be cancelled in the file dialog; proceed is
                                // false in that case.
                                SaveCommand.Execute(null);
                                proceed = !hasChanges;
                                break;

                            case MessageBoxResult.Cancel:
                                proceed = false;
                                break;
                        }
                    }, MessageBoxButton.YesNoCancel);

                Messenger.Default.Send(msg);
            }
            return proceed;
        }

        /// <summary>
        /// Runs on every designer model change: it refreshes Undo/Redo availability and marks the
        /// sequence as changed.
        /// </summary>
        private void CheckUndoEngine()
        {
            UndoCommand.RaiseCanExecuteChanged();
            RedoCommand.RaiseCanExecuteChanged();
            hasChanges = true;
        }

        /// <summary>
        /// Passes 60 to ConnectionManager.ConnectAsync and then reads the master model. It returns
        /// true only when the connection succeeded, a master model exists and its licence check
        /// passes. A SequenceException is caught and its message reported. The finally block
        /// chooses its message from connected alone, so the early returns for a missing master or
        /// failed licence still write that message.
        /// </summary>
        private async Task<bool> ConnectAsync()
        {
            SetTrackingText("Connecting, please wait...");
            bool connected = false;
            Exception lastException = null;
            try
            {
                connected = await ConnectionManager.ConnectAsync(profileController, 60);
                atosMaster = ConnectionManager.GetAtosMasterModel(profileController);

                if (atosMaster == null)
                    return false;

                if (atosMaster.SequenceLicenceOk)
                {
                    SetTrackingText("Licence check OK");
                }
                else
                {
                    SetTrackingText("ERROR: Licence check failed!");
                    Messenger.Default.Send(new ErrorDialogMessage(StaticUi.LICENCE_CHECK_FAILED));
                    return false;
                }
            }
            catch (SequenceException e)
            {
                lastException = e;
            }
            finally
            {
                if (!connected)
                {
                    HandleConnectionFailure(lastException);
                }
                else
                {
                    SetTrackingText("Connection OK");
                }
            }
            return connected;
        }

        /// <summary>
        /// Raised by the data service. It does nothing before any WorkflowApplication exists;
        /// otherwise it logs the reason and starts the abort without awaiting it.
        /// </summary>
        private void DataService_AbortRequested(object sender, SequenceAbortExecutionEventArgs e)
        {
            if (workflowApp != null)
            {
                SetTrackingText($"Abort requested, ERROR: {e.Reason}");
                AbortExecutionAsync();
            }
        }

        /// <summary>
        /// Appends the exception message when there is one, otherwise a device-check hint. It then
        /// writes the text to TrackingText and shows it in an error dialog.
        /// </summary>
        private void HandleConnectionFailure(Exception lastException)
        {
            string trackingText = StaticUi.ATOS_INITILIZATION_FAILURE;

            if (lastException != null)
                trackingText += $"{Environment.NewLine}Reason: {lastException.Message}";
            else
                trackingText += $"{Environment.NewLine}{StaticUi.CHECK_DEVICE}";

            SetTrackingText(trackingText);

            Messenger.Default.Send(new ErrorDialogMessage(trackingText));
        }

        /// <summary>
        /// A null or empty list means no errors. Otherwise it shows one dialog with the header
        /// followed by each error as "[ID: x] Message: y" on its own line, and returns true so the
        /// run stops.
        /// </summary>
        private bool HasValidationErrors()
        {
            if (validationErrors != null && validationErrors.Count > 0)
            {
                var sb = new StringBuilder();
                sb.AppendLine(StaticUi.FIX_VALIDATION_ERRORS_MESSAGE);

                foreach (var e in validationErrors)
                {
                    sb.AppendLine();
                    sb.Append("[ID: ");
                    sb.Append(e.Id);
                    sb.Append("] ");
                    sb.Append("Message: ");
                    sb.Append(e.Message);
                }

                Messenger.Default.Send(new ErrorDialogMessage(sb.ToString()));
                return true;
            }

            return false;
        }

        /// <summary>
        /// Searches the property inspector's visual tree for a TextBlock named _typeLabel and
        /// collapses it; nothing happens if it is not found. Initialize calls it after each
        /// designer rebuild.
        /// </summary>
        private void HideTypeNameFieldFromPropertyEditor()
        {
            if (Properties != null)
            {
                var findChild = UiHelper.FindChild<TextBlock>(Properties, "_typeLabel");

                if (findChild != null)
                    findChild.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Running disables run, new, open, save and the wizard and enables stop; undo and redo ask
        /// the current designer's UndoEngine.
        /// </summary>
        private void InitalizeCommands()
        {
            RunCommand = new RelayCommand(RunCommandExecutedAsync, () => !Running);
            StopCommand = new RelayCommand(StopCommandExecuted, () => Running);
            NewCommand = new RelayCommand(NewCommandExecuted, () => !Running);
            OpenCommand = new RelayCommand(OpenCommandExecuted, () => !Running);
            SaveCommand = new RelayCommand(SaveCommandExecuted, () => !Running);
            UndoCommand = new RelayCommand(UndoCommandExecuted, UndoCommandCanExecute);
            RedoCommand = new RelayCommand(RedoCommandExecuted, RedoCommandCanExecute);
            OpenWizardCommand = new RelayCommand(OpenWizardCommandExecuted, () => !Running);
        }

        private void Initialize()
        {
            Initialize(null);
        }

        /// <summary>
        /// Rebuilds the designer from filename, which is null when reached through Initialize(). It
        /// first detaches handlers from the previous data service, model service and designer, so
        /// repeated calls do not stack subscriptions. It keeps the toolbox, builds a new designer,
        /// re-raises the view properties and reattaches the handlers. It then points DataService at
        /// the new model root.
        /// </summary>
        private void Initialize(string filename)
        {
            if (DataService != null)
                DataService.AbortRequested -= DataService_AbortRequested;

            if (modelService != null)
                modelService.ModelChanged -= ModelServiceModelChanged;

            if (workflowDesigner != null)
                workflowDesigner.ModelChanged -= workflowDesigner_ModelChanged;

            RegisterMetadata();

            // The toolbox is created once and reused across rebuilds.
            if (Toolbox == null)
                Toolbox = SequenceHelper.CreateToolboxControl();

            InitializeDesigner(filename);

            RaisePropertyChanged(() => Designer);
            RaisePropertyChanged(() => DebuggerService);
            RaisePropertyChanged(() => Properties);
            RaisePropertyChanged(() => Outline);

            workflowDesigner.ModelChanged += workflowDesigner_ModelChanged;
            HideTypeNameFieldFromPropertyEditor();

            modelService = workflowDesigner.Context.Services.GetService<ModelService>();
            modelService.ModelChanged += ModelServiceModelChanged;

            // The cast throws InvalidCastException unless the model root is a GlobalSettings.
            DataService.RootActivity = (GlobalSettings)modelService.Root.GetCurrentValue();
            DataService.RootActivity.ProfileController = profileController;

            DataService.AbortRequested += DataService_AbortRequested;
        }

        /// <summary>
        /// readOnlyState has to be re-read from each new designer's context, because Running reads
        /// and writes it.
        /// </summary>
        private void InitializeDesigner(string filename)
        {
            workflowDesigner = SequenceHelper.CreateWorkflowDesigner(filename, this);
            readOnlyState = workflowDesigner.Context.Items.GetValue<ReadOnlyState>();
        }

        /// <summary>
        /// Answers two callback notifications on the module messenger: one callback is invoked with
        /// null, the other receives DataService.
        /// </summary>
        private void InitializeMessanger()
        {
            if (profileController != null && profileController.ModuleMessenger != null)
            {
                profileController.ModuleMessenger.Register<NotificationMessageWithCallback>(this, m =>
                {
                    switch (m.Notification)
                    {
                        case "{EA159BF3-9A8C-4C08-84EF-36AFB7C6C2EF}":
                            m.Execute(null);
                            break;

                        case "{11267A5B-FE73-4C3C-A2ED-AD8757C7B8BA}":
                            m.Execute(DataService);
                            break;
                    }
                });
            }
        }

        /// <summary>
        /// Loads the runtime root from filename. It returns false, leaving workflowApp unchanged,
        /// when there is none. Otherwise the profile controller, device model and data service are
        /// added as workflow extensions.
        /// </summary>
        private bool InitializeWorkflowApplication(string filename)
        {
            Activity wf = SequenceHelper.GetRuntimeExecutionRoot(filename);

            if (wf != null)
            {
                workflowApp = new WorkflowApplication(wf);
                workflowApp.Extensions.Add(profileController);
                workflowApp.Extensions.Add(atosMaster);
                workflowApp.Extensions.Add(DataService);
            }

            return wf != null;
        }

        /// <summary>
        /// Returns early if the prompt is cancelled; otherwise rebuilds an empty designer.
        /// </summary>
        private void NewCommandExecuted()
        {
            if (!CheckForChangesAndAskWhatToDo())
                return;

            Initialize();
        }

        /// <summary>
        /// Invoked on the UI dispatcher from the workflow runtime thread; command state is
        /// refreshed through the UI dispatcher at the end.
        /// </summary>
        private async void OnWorkflowAppCompletedActionAsync(WorkflowApplicationCompletedEventArgs e)
        {
            // Moves the highlight off the last activity before the temp file is deleted, then logs
            // the completion state and any termination exception. It then resets Running, the
            // timer, the log and the timer text, and sends the end notification. An exception here
            // is only written to the tracking text.
            try
            {
                RemoveFinallAdornment(currentWorkflowFile);
                File.Delete(currentWorkflowFile);

                SetTrackingText(string.Format(CultureInfo.InvariantCulture, "Sequence terminated [{0}]", e.CompletionState));

                if (e.TerminationException != null)
                    SetTrackingText(string.Format(CultureInfo.InvariantCulture, "Termination exception: [{0}]", e.TerminationException.Message));

                Running = false;
                timer.Stop();
                logBuilder.Clear();
                TimerText = StaticUi.OFF;

                await SequenceHelper.SendEndNotificationAsync(TimerText, TrackingText);
            }
            catch (Exception ex)
            {
                SetTrackingText(ex.Message);
            }

            ExtendedDispatcher.CheckBeginInvokeOnUI(SetCommandState);
        }

        /// <summary>
        /// Replaces the designer with the chosen file and clears hasChanges. Nothing changes if the
        /// prompt or the file dialog is cancelled.
        /// </summary>
        private void OpenCommandExecuted()
        {
            if (CheckForChangesAndAskWhatToDo())
            {
                var dialog = DialogFactory.SequenceFileImportDialog;

                if (dialog.ShowDialog() == true)
                {
                    ReloadDesigner(dialog.FileName);
                    hasChanges = false;
                }
            }
        }

        /// <summary>
        /// Shows the wizard in an 800×450 custom dialog. The wizard is given the profile
        /// controller, the data service and the current designer.
        /// </summary>
        private void OpenWizardCommandExecuted()
        {
            var dialogSize = new Size(800, 450);
            var content = new SequenceGeneratorWizardControl(this.profileController, this.DataService, workflowDesigner);
            MessengerInstance.Send(new CustomContentDialog("Wizard", dialogSize, content));
        }

        /// <summary>
        /// Reads the UndoEngine of the current designer, so availability follows designer rebuilds.
        /// </summary>
        private bool RedoCommandCanExecute()
        {
            return workflowDesigner.Context.Services.GetService<UndoEngine>().GetRedoActions().Any();
        }

        private void RedoCommandExecuted()
        {
            workflowDesigner.Context.Services.GetService<UndoEngine>().Redo();
        }

        /// <summary>
        /// Used both for opening a file and before each run. profileController must be non-null
        /// here, since its messenger is used without a null check.
        /// </summary>
        private void ReloadDesigner(string filename)
        {
            Initialize(filename);

            RaisePropertyChanged(() => Designer);
            RaisePropertyChanged(() => Properties);
            RaisePropertyChanged(() => DebuggerService);

            //This enable the to extend behaviour for designer
            profileController.ModuleMessenger.Send(new NotificationMessage("{656FD50F-52F4-4441-B2A7-84E3995BF4C1}"));
        }

        private void RemoveFinallAdornment(string filename)
        {
            DebuggerService.CurrentLocation = new SourceLocation(filename, 1, 1, 1, 10);
        }

        /// <summary>
        /// Steps in order: stop on validation errors; reset the debug location, position counter
        /// and tracking output; connect; wait one second; save to a fresh temp file and reload the
        /// designer from it so the designer and the runtime use the same file; build the
        /// WorkflowApplication; map elements to locations; start. Running is reassigned from the
        /// connection and build steps, so a failed connection or a missing root leaves it false.
        /// </summary>
        private async void RunCommandExecutedAsync()
        {
            if (HasValidationErrors())
                return;

            DebuggerService.CurrentLocation = null;
            positionIndex = 0;

            TrackingText = string.Empty;
            textLineToSourceLocationMap.Clear();

            // True from here makes the designer read-only until the run completes.
            Running = await ConnectAsync();

            await Task.Delay(1000);

            if (!Running)
                return;

            currentWorkflowFile = Path.GetTempFileName();

            workflowDesigner.Save(currentWorkflowFile);
            ReloadDesigner(currentWorkflowFile);

            Running = InitializeWorkflowApplication(currentWorkflowFile);

            if (Running)
            {
                // Clears any cancellation left over from an earlier run before this one starts.
                DataService.ResetCancellationRequest(workflowApp);

                // Maps each designer element to its text location in the temp file. The
                // activity-id map built from it lets the tracking participant resolve records back
                // to those elements.
                Dictionary<object, SourceLocation> wfElementToSourceLocationMap = SequenceHelper
                    .UpdateSourceLocationMappingInDebuggerService(workflowDesigner, currentWorkflowFile);

                Dictionary<string, Activity> activityIdToWfElementMap = SequenceHelper
                    .BuildActivityIdToWfElementMap(wfElementToSourceLocationMap);

                VisualTrackingParticipant trackingParticipant = SequenceHelper.NewTrackingParticipant;
                trackingParticipant.ActivityIdToWorkflowElementMap = activityIdToWfElementMap;
                // Each tracking record is formatted and logged, and activity records also move the
                // designer highlight.
                trackingParticipant.TrackingRecordReceived += (s, e) =>
                {
                    WriteNotifications(wfElementToSourceLocationMap, e);
                };
                workflowApp.Extensions.Add(trackingParticipant);
                StartWorkflow();
            }

            SetCommandState();
        }

        /// <summary>
        /// hasChanges is cleared only when the dialog is confirmed; CheckForChangesAndAskWhatToDo
        /// relies on this to detect a cancelled save.
        /// </summary>
        private void SaveCommandExecuted()
        {
            var dialog = DialogFactory.SaveSequenceFileDialog;
            if (dialog.ShowDialog() == true)
            {
                workflowDesigner.Save(dialog.FileName);
                hasChanges = false;
            }
        }

        /// <summary>
        /// Undo and Redo are not refreshed here; CheckUndoEngine refreshes them on model changes.
        /// </summary>
        private void SetCommandState()
        {
            RunCommand.RaiseCanExecuteChanged();
            StopCommand.RaiseCanExecuteChanged();
            OpenCommand.RaiseCanExecuteChanged();
            SaveCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Appends one line per call, e.g. "&gt;03:15:42:07: Connection OK", using local time on a
        /// 12-hour clock with hundredths of a second.
        /// </summary>
        private void SetTrackingText(string text)
        {
            var timeStamp = DateTime.Now.ToString("hh:mm:ss:ff");
            TrackingText += string.Format(CultureInfo.InvariantCulture, ">{0}: {1}{2}", timeStamp, text, Environment.NewLine);
        }

        /// <summary>
        /// An ArgumentException from setting the location is swallowed, leaving the previous
        /// highlight in place.
        /// </summary>
        private void ShowDebug(SourceLocation srcLoc)
        {
            try
            {
                DebuggerService.CurrentLocation = srcLoc;
            }
            catch (ArgumentException)
            {
            }
        }

        /// <summary>
        /// Formats the time since start as days:hours:minutes:seconds; for example, 1 h 2 min 5 s
        /// gives "00:01:02:05". No SynchronizingObject is set, so this runs on a thread-pool
        /// thread.
        /// </summary>
        private void Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            TimeSpan runningTime = e.SignalTime.Subtract(workflowStartTime);

            TimerText = string.Format(
                CultureInfo.InvariantCulture,
                "{0:00}:{1:00}:{2:00}:{3:00}",
                runningTime.Days,
                runningTime.Hours,
                runningTime.Minutes,
                runningTime.Seconds);
        }

        /// <summary>
        /// Records the start time and starts the timer before BeginRun, which returns without
        /// waiting. Completed is marshalled to the UI dispatcher.
        /// </summary>
        private void StartWorkflow()
        {
            workflowStartTime = DateTime.Now;
            timer.Start();
            workflowApp.Completed = e => ExtendedDispatcher.CheckBeginInvokeOnUI(() => OnWorkflowAppCompletedActionAsync(e));
            workflowApp.BeginRun(null, null);
        }

        /// <summary>
        /// Asks for confirmation, and only Yes starts the abort.
        /// </summary>
        private void StopCommandExecuted()
        {
            var msg = new QuestionDialogMessage(StaticUi.ABORT_EXECTUION_QUESTION,
                r =>
                {
                    if (r == MessageBoxResult.Yes)
                        AbortExecutionAsync();
                }, MessageBoxButton.YesNo);
            Messenger.Default.Send(msg);
        }

        private bool UndoCommandCanExecute()
        {
            return workflowDesigner.Context.Services.GetService<UndoEngine>().GetUndoActions().Count() > 0;
        }

        private void UndoCommandExecuted()
        {
            workflowDesigner.Context.Services.GetService<UndoEngine>().Undo();
        }

        private void workflowDesigner_ModelChanged(object sender, EventArgs e)
        {
            CheckUndoEngine();
        }

        /// <summary>
        /// Every record goes to logBuilder. Activity records also move the debugger highlight,
        /// append "DisplayName State" and record their position. Custom records append their level
        /// and key/value data. All other records only reach the log.
        /// </summary>
        private void WriteNotifications(Dictionary<object, SourceLocation> wfElementToSourceLocationMap, TrackingEventArgs trackingEventArgs)
        {
            string trackingRecordLine = string.Format(
            CultureInfo.InvariantCulture,
            "SEQUENCE: Activity Tracking Record, ActivityId: {0}, record: {1} ",
            trackingEventArgs.Activity == null ? "---" : trackingEventArgs.Activity.Id,
            trackingEventArgs.Record);
            logBuilder.AppendLine(trackingRecordLine);
            if (trackingEventArgs.Activity != null)
            {
                // The activity must be present in the map; otherwise the indexer throws
                // KeyNotFoundException.
                ShowDebug(wfElementToSourceLocationMap[trackingEventArgs.Activity]);

                // GUI
                SetTrackingText(trackingEventArgs.Activity.DisplayName + " " + ((ActivityStateRecord)trackingEventArgs.Record).State);
                // Positions step by 2, so a run's first activity record maps to 0, the second to
                // 2, and so on; an existing key is never overwritten.
                if (!textLineToSourceLocationMap.ContainsKey(positionIndex))
                    textLineToSourceLocationMap.Add(positionIndex, wfElementToSourceLocationMap[trackingEventArgs.Activity]);
                positionIndex += 2;
            }
            else if (trackingEventArgs.Record is CustomTrackingRecord)
            {
                // Each key/value pair becomes "key value" on its own line. Trailing \r and \n
                // characters are then trimmed before the text is logged under the record level.
                IDictionary<string, object> data = ((CustomTrackingRecord)trackingEventArgs.Record).Data;

                StringBuilder infoData = new StringBuilder();

                foreach (var item in data)
                {
                    infoData.Append(string.Format("{0} {1}{2}", item.Key, item.Value, Environment.NewLine));
                }

                string strInfoData = infoData.ToString().TrimEnd(Environment.NewLine.ToCharArray());
                SetTrackingText($"{trackingEventArgs.Record.Level}{Environment.NewLine}{strInfoData}");
            }
        }

        #endregion [ Method ]
    }
}
