/*
 * Drives a turn-ratio measuring device from a WPF view. It receives the driver, connection
 * requests and the expected results over the controller's messenger, then connects and configures
 * the device. It starts single-phase, all-phase or continuous runs and matches each measured value
 * to the expected result for the current primary and secondary tap. Every start goes through
 * GoMeasureAsync, which writes the configuration and attaches per-run driver handlers; execution
 * data, results and the end of the run then come back from the driver and are shown and saved.
 * Programmatic voltage changes are bracketed by AvoidReactionOnVoltageChanges so they don't
 * regenerate results. An Atos slave takes its tap views and vector group model from a master model
 * reached over a second messenger.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using log4net;
using MahApps.Metro.Controls.Dialogs;
using Peldetix.Device.Driver;
using Peldetix.Device.Driver.Common;
using Peldetix.Device.Driver.Helpers;
using Peldetix.Device.Driver.InformationHandling;
using Peldetix.Device.Driver.Scheduling;
using Peldetix.Device.Driver.TR;
using Peldetix.Toolbox.Database;
using Peldetix.Toolbox.Database.Entities;
using Peldetix.Toolbox.Database.Queries;
using Peldetix.Toolbox.Library.Data;
using Peldetix.Toolbox.Library.Device;
using Peldetix.Toolbox.Library.MVVM;
using Peldetix.Toolbox.Library.MVVM.CommonMessages;
using Peldetix.Toolbox.Library.MVVM.Extended;
using Peldetix.Toolbox.Module.Profile.Common;
using Peldetix.Toolbox.Module.Profile.Properties;
using Peldetix.Toolbox.Module.Profile.Resources;
using Peldetix.Toolbox.Module.Profile.View;
using Peldetix.Toolbox.Module.Profile.ViewModel.Extended;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data.Entity;
using System.Linq;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Data;
using System.Threading.Tasks;

namespace Peldetix.Toolbox.Module.Profile.ViewModel
{
    /// <summary>
    /// Serves both as the controller-facing model and as the view's data context; everything except
    /// design mode needs a measurement controller.
    /// </summary>
    public class TrControlViewModel : ViewModelBase, IDeviceControllerModel, ITrControlViewModel
    {
        /// <summary>
        /// Voltage selection meaning the device's own test voltage is used: while selected, the
        /// voltage reported in execution data is adopted, and a header with this value gets the
        /// current selection written into it.
        /// </summary>
        private const string AUTO = "auto";
        private static readonly ILog log = LogManager.GetLogger(typeof(TrControlViewModel));
        /// <summary>
        /// Serializes Disconnect and ReleaseDriver. Disconnect is run on the thread pool from
        /// several places, while Cleanup and tab closing run it from the UI side.
        /// </summary>
        private readonly object disconnectObject = new object();
        private DeviceConnectionStatus connectionStatus;
        private ConnectionType connectionType;
        private readonly IMeasurementController controller;
        /// <summary>
        /// Vector group id from the last vector group notification; passed to ConfigurationFactory
        /// when the device configuration is built. It is 0 until the first notification arrives.
        /// </summary>
        private int currentVectorGroupId;
        private Lazy<IDriver, IDriverMetadata> deviceApplication;
        private IDriverBase driver;
        private IWrResultPanelViewModel firstAtosModel;
        /// <summary>
        /// Set when CheckAndUpdateOrGenerateResultsAsync generates new results. The incoming result
        /// collection then doesn't overwrite the voltage and vector group just chosen, and winding
        /// system changes are ignored meanwhile. SetResultAndSwitchCollection clears it in its
        /// finally block.
        /// </summary>
        private bool flagSkipVoltageSettingsFromCollection;
        private string goTapContent;
        /// <summary>
        /// Direction passed into each GoTapDialog and read back after it closes, so the operator's
        /// choice carries over between dialogs and between Go Tap runs; starts at 1.
        /// </summary>
        private int goTapDirection;
        private ObservableCollection<string> gradualSwitchPrim;
        private ObservableCollection<string> gradualSwitchSec;
        private bool isChangeEnabled;
        private bool isContinious;
        private bool isGoTap1Checked;
        private bool isGoTap2Checked;
        /// <summary>
        /// Keeps the Go Tap loop running; StopCommand clears it so the loop ends after the current
        /// step.
        /// </summary>
        private bool isGoTapDialogActive;
        /// <summary>
        /// Gate for DriverOnSendResultAsync. It is cleared when a run is started and when it ends,
        /// and set only once execution data starting with "mh" has been handled, so results
        /// arriving before that are dropped.
        /// </summary>
        private bool isSavingResultsEnabled;
        /// <summary>
        /// Mode of the last started run; SaveResultAsync uses it to choose which phase panels to
        /// store.
        /// </summary>
        private TRMeasurementMode lastTrMeasurementMode;
        /// <summary>
        /// Command handler that started the current run; invoked again when the device reports
        /// changed vector groups, so the run restarts with the new configuration.
        /// </summary>
        private Action lastUsedStartMeasurementAction;
        /// <summary>
        /// The master's four display contexts, filled lazily by GetPanels; stays null while all of
        /// them are null.
        /// </summary>
        private List<IWrResultPanelViewModel> panelModels;
        /// <summary>
        /// Lock for ResultCollection, which is replaced from messenger callbacks and read from
        /// driver result callbacks.
        /// </summary>
        private readonly object resultCollectionSyncRoot;
        private IWrResultPanelViewModel secondAtosModel;
        private string toolTip;
        private string vector;
        private string voltageSelectionValue;

        /// <summary>
        /// Order matters here: the messenger must be set before InitializeMessenger registers on
        /// it, and commands must exist before SetTapChangers refreshes their CanExecute. For slaves
        /// the vector group model is created later, in the master callback set up by
        /// InitalizeOptionalAtosMessenger. In design mode nothing is wired up.
        /// </summary>
        public TrControlViewModel(IMeasurementController measurementController)
        {
            if (IsInDesignMode)
            {
                return;
            }

            goTapDirection = 1;
            // Own property changes are watched so the notifications of PrimGradualSwitchEnabled
            // and SecGradualSwitchEnabled can choose the Go Tap side.
            PropertyChanged += TrControlViewModel_PropertyChanged;

            isSavingResultsEnabled = false;
            controller = measurementController;
            MessengerInstance = measurementController.ControllerMessenger;
            ResultCollection = new List<TrResultCalculated>();
            // The list's SyncRoot is the one lock used by LoadTapSwitchSources,
            // GetResultFromCollection and SetResultAndSwitchCollection. Monitor locks are
            // re-entrant, so SetResultAndSwitchCollection can call LoadTapSwitchSources while
            // holding it.
            resultCollectionSyncRoot = ((ICollection)ResultCollection).SyncRoot;
            InitializeControllerEventHandling();
            InitializeMessenger();
            InitializeCommands();
            InitializeResultPanels();
            // Slaves get their vector group model later, from the master's callback, because it is
            // bound to the master.
            if (!IsAtosSlave)
            {
                VectorModel = new VectorGroupSelectionViewModel(controller);
            }

            IsChangeEnabled = true;
            // Goes through the setter, so unless the controller suppresses voltage reactions the
            // result check runs; with no current trafo check that check returns true and only
            // raises the change.
            VoltageSelectionValue = "10V";
            InitalizeOptionalAtosMessenger();
            SetTapChangers();
        }

        /// <summary>
        /// Detaches what the constructor, GetPanels and InitalizeOptionalAtosMessenger attached. It
        /// then disposes the driver under disconnectObject so this can't overlap a Disconnect
        /// running on another thread.
        /// </summary>
        public override void Cleanup()
        {
            if (controller != null)
            {
                controller.MeasurementStateChanged -= Controller_MeasurementStateChanged;
                controller.TrafoCheckChanged -= Controller_TrafoCheckChanged;
                controller.WindingSystemSelectionChanged -= Controller_WindingSystemSelectionChanged;
                controller.CloseTab -= Controller_CloseTab;
                controller.Configuration?.AtosMessengerInstance?.Unregister(this);
            }

            if (VectorModel != null)
            {
                ((ViewModelBase)VectorModel).PropertyChanged -= VectorModel_PropertyChanged;
                VectorModel.Cleanup();
            }

            List<IWrResultPanelViewModel> panels = panelModels;
            panels?.Where(p => p != null).ToList().ForEach(p => ((WrResultPanelViewModel)p).PropertyChanged -= WrResultPanelViewModel_PropertyChangedAsync);

            MessengerInstance.Unregister(this);
            lock (disconnectObject)
            {
                ReleaseDriver();
            }

            base.Cleanup();
        }

        public AtosControlViewModel AtosMasterModel { get; private set; }

        public RelayCommand GoAbcCommand { get; private set; }

        public RelayCommand GoACommand { get; private set; }

        public RelayCommand GoBCommand { get; private set; }

        public RelayCommand GoCCommand { get; private set; }

        /// <summary>
        /// Selects the primary tap changer for Go Tap. Only a true value updates the button text
        /// and tooltip, so unchecking keeps the texts of the side set last; GetSwitchView prefers
        /// the primary side when both flags are true.
        /// </summary>
        public bool GoTap1Checked
        {
            get
            {
                return isGoTap1Checked;
            }

            set
            {
                isGoTap1Checked = value;
                RaisePropertyChanged("GoTap1Checked");

                if (isGoTap1Checked)
                {
                    GoTapContent = "Go Tap P";
                    GoTapButtonToolTip = "Go Tap Changer Primary";
                }
            }
        }

        public bool GoTap2Checked
        {
            get
            {
                return isGoTap2Checked;
            }

            set
            {
                isGoTap2Checked = value;
                RaisePropertyChanged("GoTap2Checked");
                if (isGoTap2Checked)
                {
                    GoTapContent = "Go Tap S";
                    GoTapButtonToolTip = "Go Tap Changer Secondary";
                }
            }
        }

        public string GoTapButtonToolTip
        {
            get
            {
                return toolTip;
            }

            set
            {
                toolTip = value;
                RaisePropertyChanged("GoTapButtonToolTip");
            }
        }

        public RelayCommand GoTapCommand { get; private set; }

        public string GoTapContent
        {
            get => goTapContent;
            private set
            {
                goTapContent = value;
                RaisePropertyChanged("GoTapContent");
            }
        }

        public ICollectionView GradualSwitchPrimView { get; private set; }

        public ICollectionView GradualSwitchSecView { get; private set; }

        /// <summary>
        /// Read from the controller configuration on every access, so it needs a controller; in
        /// design mode the constructor returns before one is stored.
        /// </summary>
        public bool IsAtosSlave
        {
            get
            {
                return controller.Configuration.IsAtosSlave;
            }
        }

        public bool IsChangeEnabled
        {
            get
            {
                return isChangeEnabled;
            }

            private set
            {
                isChangeEnabled = value;
                RaisePropertyChanged("IsChangeEnabled");
            }
        }

        public bool IsContinious
        {
            get
            {
                return isContinious;
            }

            set
            {
                isContinious = value;
                RaisePropertyChanged("IsContinious");
            }
        }

        /// <summary>
        /// Follows controller.IsMeasuring; Controller_MeasurementStateChanged raises its change
        /// notification.
        /// </summary>
        public bool IsControlEnabled
        {
            get
            {
                return !controller.IsMeasuring;
            }
        }

        public IMeasurementController MeasurementControllerInstance
        {
            get
            {
                return controller;
            }
        }

        /// <summary>
        /// Tap stepping is offered only when there is more than one primary tap, and never for
        /// slaves whose taps come from the master panels. Its change notification lets
        /// TrControlViewModel_PropertyChanged pick the Go Tap side.
        /// </summary>
        public bool PrimGradualSwitchEnabled
        {
            get
            {
                return !IsAtosSlave && gradualSwitchPrim.Count > 1;
            }
        }

        /// <summary>
        /// Expected results for each tap pair and phase, replaced in place by
        /// SetResultAndSwitchCollection; reads and writes go through resultCollectionSyncRoot
        /// because driver result callbacks read it too.
        /// </summary>
        public IList<TrResultCalculated> ResultCollection { get; }

        public TrResultPanelViewModel ResultPanelContextA { get; private set; }

        public TrResultPanelViewModel ResultPanelContextB { get; private set; }

        public TrResultPanelViewModel ResultPanelContextC { get; private set; }

        public bool SecGradualSwitchEnabled
        {
            get
            {
                return !IsAtosSlave && gradualSwitchSec.Count > 1;
            }
        }

        public RelayCommand StopCommand { get; private set; }

        public RelayCommand StoreCommand { get; private set; }

        public RelayCommand SwitchPrimFirst { get; private set; }

        public RelayCommand SwitchPrimLast { get; private set; }

        public RelayCommand SwitchPrimNext { get; private set; }

        public RelayCommand SwitchPrimPrev { get; private set; }

        public RelayCommand SwitchSecFirst { get; private set; }

        public RelayCommand SwitchSecLast { get; private set; }

        public RelayCommand SwitchSecNext { get; private set; }

        public RelayCommand SwitchSecPrev { get; private set; }

        public IVectorGroupSelectionViewModel VectorModel { get; private set; }

        public IEnumerable<string> VoltageSelectionSource
        {
            get
            {
                return controller.VoltageValuesFull;
            }
        }

        public string VoltageSelectionValue
        {
            get
            {
                return voltageSelectionValue;
            }

            set
            {
                // Ordinal comparison stops repeated bindings of the same text from rerunning the
                // check; setting "10V" twice runs it once.
                if (string.Equals(voltageSelectionValue, value, StringComparison.Ordinal))
                {
                    return;
                }

                // The field takes the new value before the check, because
                // CheckAndUpdateOrGenerateResultsAsync and the configuration read
                // VoltageSelectionValue; oldValue is kept to undo the change.
                string oldValue = voltageSelectionValue;
                voltageSelectionValue = value;

                // Programmatic changes bracketed by AvoidReactionOnVoltageChanges only store and
                // announce the value, without looking up or generating results.
                if (controller.NoReactionOnTrVoltageChanges)
                {
                    RaisePropertyChanged("VoltageSelectionValue");
                    return;
                }

                // Local async void so the setter returns at once; the check's result decides
                // whether the new value is announced or rolled back.
                async void Command()
                {
                    bool createNewResults = await CheckAndUpdateOrGenerateResultsAsync(true);

                    if (createNewResults)
                    {
                        RaisePropertyChanged("VoltageSelectionValue");
                        return;
                    }

                    // A false result means new results were needed and generation returned false,
                    // so the old value is restored. The revert is queued at ContextIdle, so it
                    // runs after the pending binding work and the bound control then receives the
                    // restored value.
                    System.Windows.Threading.Dispatcher dispatcher = System.Windows.Application.Current.Dispatcher;
                    await dispatcher.BeginInvoke((Action)(() =>
                    {
                        voltageSelectionValue = oldValue;
                        RaisePropertyChanged("VoltageSelectionValue");
                    }), System.Windows.Threading.DispatcherPriority.ContextIdle);
                }

                Command();
            }
        }

        /// <summary>
        /// One-shot: detaches itself, so tap views are rebuilt only on the master's first
        /// connection.
        /// </summary>
        private void AtosMasterModelAtosConnected(object sender, EventArgs e)
        {
            AtosMasterModel.AtosConnected -= AtosMasterModelAtosConnected;
            SetTapChangers();
        }

        /// <summary>
        /// Returns true when the current voltage and vector group can be used, and false only when
        /// generating new results returns false. Without a trafo check there is nothing to match,
        /// so the result is true.
        /// </summary>
        private async Task<bool> CheckAndUpdateOrGenerateResultsAsync(bool askToRewrite)
        {
            if (controller.CurrentTrafoCheck == null)
            {
                return true;
            }

            // Messenger sends are synchronous; the recipient of this request hands the existing
            // headers to the callback, which fills result before the next line runs.
            TRHeader[] result = null;
            MessengerInstance.Send(new NotificationMessageAction<TRHeader[]>("{1C6A474C-0577-49E4-83BD-59D9FCE22514}",
                s =>
                {
                    result = s;
                }));

            // The vector group caption up to its first space is matched against the start of each
            // header's vector; a caption "X Y" yields "X". With SingleOrDefault, two headers of
            // equal voltage and vector prefix throw.
            string searchPattern = VectorModel.VectorGroupSelection.Value.Split(' ')[0];
            TRHeader trHeader = result.Where(s => s.Testvoltage.Equals(VoltageSelectionValue, StringComparison.OrdinalIgnoreCase)).SingleOrDefault(s => s.Vector.StartsWith(searchPattern));

            // A matching header is announced on the messenger instead of creating new results.
            if (result != null && trHeader != null)
            {
                MessengerInstance.Send(new NotificationMessage<TRHeader>(trHeader, "{08DA6FC3-3A6F-4F92-B197-7C8CCE5C7641}"));
            }
            else
            {
                // voltage changed ->  create new results
                flagSkipVoltageSettingsFromCollection = true;
                // Without a current vector group nothing is generated and the method falls through
                // to true.
                VectorGroup vectorGroup = await VectorModel.GetCurrentVectorGroupAsync();
                if (vectorGroup != null)
                {
                    VectorModel.KeepVectorGroupSelection = true;
                    // Unsupported Vector Group -> skip
                    return await controller.GenerateTurnRatioMeasurementsAsync(vectorGroup, true, askToRewrite);
                }
            }

            return true;
        }

        /// <summary>
        /// Runs the query on the thread pool. It is true if any header of the current trafo check
        /// already holds a result for the selected vector group id; Single throws when that trafo
        /// check is not in the database.
        /// </summary>
        private Task<bool> CheckResultsWithVectorGroupAsync()
        {
            return Task.Run(() =>
            {
                using (ToolboxDatabaseEntities context = new ToolboxDatabaseEntities(true))
                {
                    return context.TrafoChecks.Single(x => x.Id == controller.CurrentTrafoCheck.Id).TRHeaders.Any(h => h.TRResults.Any(r => r.VectorGroupId == VectorModel.VectorGroupSelection.Key));
                }
            });
        }

        /// <summary>
        /// Writes the check to the console either way, but only a match is confirmed; a mismatch is
        /// left to SetConfigurationAsync.
        /// </summary>
        private bool ConfigurationsAreEqual(TRConfiguration deviceConfiguration, TRConfiguration currentConfiguration)
        {
            MessengerInstance.Send(new ConsoleMessage(MessageCollection.CheckConfiguration));

            if (ConfigurationChecker.Equals(deviceConfiguration, currentConfiguration))
            {
                MessengerInstance.Send(new ConsoleMessage(MessageCollection.ConfigurationOk));

                return true;
            }

            return false;
        }

        /// <summary>
        /// Connects over the transport chosen in InitializeConnectionAsync, skipping the driver
        /// connect when that transport is already up. It checks the license before attaching device
        /// handlers and starting safe/unsafe polling. Firmware and communication failures are shown
        /// to the user after disconnecting; any other exception is logged and rethrown, which skips
        /// the final command refresh.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private async Task ConnectAsync()
        {
            try
            {
                MessengerInstance.Send(new ConsoleMessage(MessageCollection.Connecting));
                // Panels are cleared first, so values from an earlier session are gone even if
                // connecting fails.
                ResetResultPanels();

                switch (connectionType)
                {
                    case ConnectionType.USB:

                        if (!driver.IsUsbConnected)
                        {
                            driver.SetUsbCommunicationMode();
                            // Connect runs on the thread pool so the UI thread is not held during
                            // the connection attempt.
                            await Task.Run(() =>
                            {
                                driver.Connect();
                            });
                        }

                        break;
                    case ConnectionType.Serial:

                        if (!driver.IsSerialConnected)
                        {
                            driver.SetSerialCommunicationMode();
                            await Task.Run(() =>
                            {
                                driver.Connect();
                            });
                        }

                        break;
                }

                // Without a valid license the connection is dropped again and no handlers are
                // attached.
                if (!LicenceChecker.Check(controller, driver.License))
                {
                    await Task.Run(Disconnect);
                    return;
                }

                driver.OnDeviceMessage += DriverOnDeviceMessage;
                driver.OnSendResult += DriverOnSendResultAsync;
                driver.SwitchedToLocal += DriverSwitchedToLocal;
                // Polling is put under manual control: GoMeasureAsync stops it for each run and
                // DriverOnMeasurementOverAsync starts it again.
                driver.SafeUnsafeChecker.AutoManagament = false;
                driver.SafeUnsafeChecker.StartDelay = 2000;
                driver.SafeUnsafeChecker.OnResultReceived += SafeUnsafeCheckerOnResultReceived;
                driver.SafeUnsafeChecker.Start();

                MessengerInstance.Send(new ConsoleMessage(MessageCollection.ConnectionOk));
                controller.IsConnected = true;
            }
            catch (Exception exception)
            {
                // Disconnect runs first, so handlers are detached and controller state reset
                // before the error is reported.
                await Task.Run(Disconnect);
                log.Error(exception.Message, exception);
                MessengerInstance.Send(new ConsoleMessage(exception.Message));

                if (exception is FirmwareVersionException)
                {
                    MessengerInstance.Send(
                        new PopupMessage(MessageType.Error, exception.Message));
                }
                else if (exception is CommunicationException || exception is DriverConnectionException)
                {
                    // Communication and driver connection errors show a generic connection error
                    // dialog on the default messenger, with the device name filled into the
                    // resource format string.
                    string message = string.Format(CultureInfo.InvariantCulture, StaticUi.DEVICE_CONNECTION_ERROR, "TR Mark III");
                    Messenger.Default.Send(new ErrorDialogMessage(message));
                }
                else
                {
                    throw;
                }
            }

            SetCommandsExecutionState();
        }

        /// <summary>
        /// Stops any running measurement and disconnects a driver that is still connected. The
        /// finally block detaches the session handlers and resets the controller state even when
        /// disconnecting throws. With no driver only the CloseTab handler is removed.
        /// </summary>
        private void Disconnect()
        {
            // Removed first so a later tab close doesn't run Disconnect a second time.
            controller.CloseTab -= Controller_CloseTab;
            lock (disconnectObject)
            {
                if (driver != null)
                {
                    StopCommand.Execute(null);

                    try
                    {
                        if (driver.IsConnected)
                        {
                            driver.Disconnect();
                        }
                    }
                    finally
                    {
                        driver.OnSendResult -= DriverOnSendResultAsync;
                        driver.OnDeviceMessage -= DriverOnDeviceMessage;
                        driver.SwitchedToLocal -= DriverSwitchedToLocal;
                        if (driver.SafeUnsafeChecker != null)
                        {
                            driver.SafeUnsafeChecker.OnResultReceived -= SafeUnsafeCheckerOnResultReceived;
                        }

                        controller.IsConnected = false;
                        controller.SetSecurityMode(false, driver.IsEmergencyPressed);
                        MessengerInstance.Send(new ConsoleMessage(MessageCollection.ConnectionClosed));
                    }
                }
            }

            SetCommandsExecutionState();
        }

        /// <summary>
        /// Mirrors driver connection changes into the controller, writing only on a real change so
        /// controller listeners aren't triggered by repeats.
        /// </summary>
        private void driver_ConnectionChanged(object sender, ConnectionEventArgs e)
        {
            if (controller.IsConnected != e.IsConnected)
            {
                controller.IsConnected = e.IsConnected;
            }
        }

        /// <summary>
        /// True only when a serial or USB link is up and the device is idle: connected while
        /// measuring or while unsafe gives false, so start commands stay disabled.
        /// </summary>
        private bool DriverIsConnectedOrActive()
        {
            bool result = driver.IsSerialConnected || driver.IsUsbConnected;
            bool isActive = controller.IsMeasuring || controller.IsUnsafe;

            return result && !isActive;
        }

        /// <summary>
        /// Forwards the device message, then stops a run on an emergency; the CanExecute check
        /// skips the stop when neither measuring nor unsafe.
        /// </summary>
        private void DriverOnDeviceMessage(object sender, DeviceMessageEventArgs e)
        {
            Helper.DriverMessageHandler(MessengerInstance, e);
            if (e.MessageType == DeviceMessageType.Emergency)
            {
                if (StopCommand.CanExecute(null))
                {
                    StopCommand.Execute(null);
                }
            }
        }

        /// <summary>
        /// End of a run, handled on the UI dispatcher. The per-run handlers attached in
        /// GoMeasureAsync are removed here, since the next start attaches them again and would
        /// otherwise receive events twice. The handler then clears security mode, saves and
        /// notifies listeners.
        /// </summary>
        private async void DriverOnMeasurementOverAsync(object sender, EventArgs e)
        {
            await ExtendedDispatcher.RunAsync(() =>
            {
                driver.OnMeasurementOver -= DriverOnMeasurementOverAsync;
                driver.OnSendExecutionData -= DriverOnSendExecutionDataAsync;

                controller.SetSecurityMode(false, driver.IsEmergencyPressed);
                controller.IsMeasuring = false;
                controller.ResetStatusText();

                // Continuous runs and runs ended by the emergency stop are not saved here.
                if (!IsContinious && !driver.IsEmergencyPressed)
                {
                    SaveResultAsync();
                }

                MessengerInstance.Send(new ConsoleMessage(MessageCollection.MeasurementStop));
                Messenger.Default.Send(new StatusProgressMessage(controller.MeasurementId)
                                      {
                                          Action = ShowProgressAction.HideProgress
                                      });

                // A slave tells the master through the Atos messenger that its run has ended.
                if (controller.Configuration.IsAtosSlave)
                {
                    if (controller.Configuration.AtosMessengerInstance != null)
                    {
                        controller.Configuration.AtosMessengerInstance.Send(new NotificationMessage("{1439CE36-8152-4841-A5F0-A7626F117921}"));
                    }
                }

                MessengerInstance.Send(new NotificationMessage("{ECBB1DA0-D34E-45E1-A6E8-3C82DEA2A65E}"));

                SetCommandsExecutionState();
            });

            // Polling resumes only after the dispatcher work has reset the controller state;
            // results arriving from now on are refused.
            driver.SafeUnsafeChecker.Start();
            isSavingResultsEnabled = false;
        }

        /// <summary>
        /// Handles the device's execution data during a run. Only answers starting with "mh" (any
        /// case) are used; others return without opening the result gate.
        /// </summary>
        private async void DriverOnSendExecutionDataAsync(object sender, ExecutionDataEventArgs e)
        {
            if (!e.Data.Answer.StartsWith("mh", StringComparison.OrdinalIgnoreCase))
            {
                return;
            }

            // Both checks receive the raw answer together with the driver or alone; the first one
            // reports whether the stored vector groups changed.
            bool vectorGoupUpdated = await controller.CheckAndUpdateVectorGroupsAsync(e.Data.Answer, driver);
            await controller.CheckAndUpdateVGRelaisConfigsAsync(e.Data.Answer);

            // Changed vector groups re-announce the header and restart the run. The per-run
            // handlers are removed first because the stored start action goes through
            // GoMeasureAsync, which attaches them again.
            if (vectorGoupUpdated)
            {
                await SendTrHeaderUpdateMessageAsync();
                driver.OnMeasurementOver -= DriverOnMeasurementOverAsync;
                driver.OnSendExecutionData -= DriverOnSendExecutionDataAsync;
                lastUsedStartMeasurementAction?.Invoke();
            }
            else
            {
                //Check if voltage changed on side of device
                string[] deviceConfiguration = e.Data.Answer.Split(',');

                // The answer is comma separated and its field at index 5 (the sixth) is taken as
                // the device's test voltage. It is adopted only while the selection is auto, with
                // voltage reactions suppressed so no result check runs, and the header is then
                // updated by UpdateTrafoCheckInfosAsync.
                if (VoltageSelectionValue.Equals(AUTO, StringComparison.OrdinalIgnoreCase))
                {
                    await ExtendedDispatcher.RunAsync(() =>
                    {
                        controller.AvoidReactionOnVoltageChanges(true);

                        if (VoltageSelectionValue != deviceConfiguration[5])
                        {
                            VoltageSelectionValue = deviceConfiguration[5];
                        }

                        controller.AvoidReactionOnVoltageChanges(false);

                        UpdateTrafoCheckInfosAsync();
                    });
                }
            }

            // From here on results from the driver are stored; this also runs after the restart
            // branch.
            isSavingResultsEnabled = true;
        }

        /// <summary>
        /// Matches a measured value to its expected result by the current primary and secondary tap
        /// and the upper-cased phase, then passes both to that phase's panel. Results before the
        /// gate opens are dropped, and an unmatched one is reported on the console. Phases other
        /// than A, B and C fall through the switch.
        /// </summary>
        private async void DriverOnSendResultAsync(object sender, MeasurementResultArgs e)
        {
            if (!isSavingResultsEnabled)
            {
                return;
            }

            TRMeasurement trResult = (TRMeasurement)e.Result;
            string primTap = TrControlModelHelper.GetTapStringValue(GradualSwitchPrimView.CurrentItem);
            string secTap = TrControlModelHelper.GetTapStringValue(GradualSwitchSecView.CurrentItem);
            TrResultCalculated trResultCalc = GetResultFromCollection(primTap, secTap, trResult.ActualPhase.ToUpperInvariant());

            if (trResultCalc == null)
            {
                await ExtendedDispatcher.RunAsync(() =>
                {
                    MessengerInstance.Send(new ConsoleMessage(MessageCollection.FormatErrorMessage("Invalid results!")));
                });
                return;
            }

            switch (trResult.ActualPhase.ToUpperInvariant())
            {
                case "A":
                    TrControlModelHelper.HandleResult(ResultPanelContextA, trResult, trResultCalc, 'a');
                    break;
                case "B":
                    TrControlModelHelper.HandleResult(ResultPanelContextB, trResult, trResultCalc, 'b');
                    break;
                case "C":
                    TrControlModelHelper.HandleResult(ResultPanelContextC, trResult, trResultCalc, 'c');
                    break;
            }
        }

        private void DriverSwitchedToLocal(object sender, EventArgs e)
        {
            controller.IsConnected = false;
        }

        /// <summary>
        /// Returns the tap name of the view's current item, which the dialog starts from; with no
        /// current item the first name is used, so ["1","2","3"] gives "1". Slave views hold
        /// KeyValuePair&lt;int,string&gt; items, others plain strings.
        /// </summary>
        private string GetNextTap(ICollectionView view, string[] tapCollection)
        {
            if (view.CurrentItem == null)
            {
                return tapCollection[0];
            }

            if (IsAtosSlave)
            {
                return ((KeyValuePair<int, string>)view.CurrentItem).Value;
            }

            return (string)view.CurrentItem;
        }

        /// <summary>
        /// Collects the master's four display contexts once and watches their property changes, so
        /// a winding system selection rebuilds the tap views. If all four are still null the list
        /// is dropped and a later call tries again. Needs AtosMasterModel to be set.
        /// </summary>
        private void GetPanels()
        {
            if (panelModels == null)
            {
                panelModels = new List<IWrResultPanelViewModel>
                              {
                                  AtosMasterModel.FirstDisplayContext,
                                  AtosMasterModel.SecondDisplayContext,
                                  AtosMasterModel.ThirdDisplayContext,
                                  AtosMasterModel.FourthDisplayContext
                              };

                if (panelModels.All(p => p == null))
                {
                    panelModels = null;
                    return;
                }

                panelModels.Where(p => p != null).ToList().ForEach(p => ((WrResultPanelViewModel)p).PropertyChanged += WrResultPanelViewModel_PropertyChangedAsync);
            }
        }

        /// <summary>
        /// Taps are compared with ==, so their case matters, while the phase ignores case; the
        /// first match or null is returned.
        /// </summary>
        private TrResultCalculated GetResultFromCollection(string tap1, string tap2, string phase)
        {
            lock (resultCollectionSyncRoot)
            {
                return ResultCollection.Where(r => r.Tap1 == tap1).Where(r => r.Tap2 == tap2).Where(r => r.Phase.Equals(phase, StringComparison.OrdinalIgnoreCase)).FirstOrDefault();
            }
        }

        /// <summary>
        /// Primary wins when both flags are set; null when neither side is selected, which disables
        /// Go Tap.
        /// </summary>
        private ICollectionView GetSwitchView()
        {
            if (GoTap1Checked)
            {
                return GradualSwitchPrimView;
            }

            if (GoTap2Checked)
            {
                return GradualSwitchSecView;
            }

            return null;
        }

        /// <summary>
        /// Slave views come from an ObservableDictionary&lt;int,string&gt; and yield its values,
        /// all others from an ObservableCollection&lt;string&gt;; any other source type makes the
        /// cast throw.
        /// </summary>
        private string[] GetTapNames(ICollectionView view)
        {
            return IsAtosSlave
                       ? ((ObservableDictionary<int, string>)view.SourceCollection).Values.ToArray()
                       : ((ObservableCollection<string>)view.SourceCollection).ToArray();
        }

        /// <summary>
        /// Starts an all-phase single run. This path has no continuous variant, so continuous mode
        /// is switched off and reported before the run.
        /// </summary>
        private async void GoAbcCommandExecutedAsync()
        {
            lastUsedStartMeasurementAction = GoAbcCommandExecutedAsync;

            if (IsContinious)
            {
                IsContinious = false;
                MessengerInstance.Send(new ConsoleMessage(MessageCollection.TrContiniousModeDisabled));
            }

            await GoMeasureAsync(async () =>
            {
                // Panels are cleared inside the action, so only after the configuration has been
                // accepted.
                ResetResultPanels();
                await Task.Run(() =>
                {
                    driver.StartMeasure<TRMeasurementMode>(TRMeasurementMode.SinglePhaseAll);
                });

                lastTrMeasurementMode = TRMeasurementMode.SinglePhaseAll;
            });

        }

        /// <summary>
        /// Starts a run on phase A, continuous or single according to IsContinious at the start;
        /// the mode is recorded for SaveResultAsync.
        /// </summary>
        private async void GoACommandExecutedAsync()
        {
            lastUsedStartMeasurementAction = GoACommandExecutedAsync;

            await GoMeasureAsync(async () =>
            {
                if (IsContinious)
                {
                    await Task.Run(() =>
                    {
                        driver.StartMeasure<TRMeasurementMode>(TRMeasurementMode.ContinuousPhaseA);
                    });

                    lastTrMeasurementMode = TRMeasurementMode.ContinuousPhaseA;
                }
                else
                {
                    await Task.Run(() =>
                    {
                        driver.StartMeasure<TRMeasurementMode>(TRMeasurementMode.SinglePhaseA);
                    });

                    lastTrMeasurementMode = TRMeasurementMode.SinglePhaseA;
                }
            });
        }

        /// <summary>
        /// Same pattern for phase B.
        /// </summary>
        private async void GoBCommandExecutedAsync()
        {
            lastUsedStartMeasurementAction = GoBCommandExecutedAsync;

            await GoMeasureAsync(async () =>
            {
                if (IsContinious)
                {
                    await Task.Run(() =>
                    {
                        driver.StartMeasure<TRMeasurementMode>(TRMeasurementMode.ContinuousPhaseB);
                    });

                    lastTrMeasurementMode = TRMeasurementMode.ContinuousPhaseB;
                }
                else
                {
                    driver.StartMeasure<TRMeasurementMode>(TRMeasurementMode.SinglePhaseB);
                    lastTrMeasurementMode = TRMeasurementMode.SinglePhaseB;
                }
            });
        }

        /// <summary>
        /// Same pattern for phase C.
        /// </summary>
        private async void GoCCommandExecutedAsync()
        {
            lastUsedStartMeasurementAction = GoCCommandExecutedAsync;

            await GoMeasureAsync(async () =>
            {
                if (IsContinious)
                {
                    await Task.Run(() =>
                    {
                        driver.StartMeasure<TRMeasurementMode>(TRMeasurementMode.ContinuousPhaseC);
                    });

                    lastTrMeasurementMode = TRMeasurementMode.ContinuousPhaseC;
                }
                else
                {
                    await Task.Run(() =>
                    {
                        driver.StartMeasure<TRMeasurementMode>(TRMeasurementMode.SinglePhaseC);
                    });

                    lastTrMeasurementMode = TRMeasurementMode.SinglePhaseC;
                }
            });
        }

        /// <summary>
        /// Shared start sequence for every measurement command: voltage option check, polling stop,
        /// per-run handlers, configuration, then the start action and the controller's measuring
        /// state.
        /// </summary>
        private async Task GoMeasureAsync(Action measurementAction)
        {
            // Results are refused until this run's execution data has been handled.
            isSavingResultsEnabled = false;

            try
            {
                // Needs an ITRAdapter driver. A selection containing "250", such as "250V", is
                // refused on devices without the 250 V option before anything is sent.
                if (!((ITRAdapter)driver).Is250VoltOption && VoltageSelectionValue.Contains("250"))
                {
                    Messenger.Default.Send(new ErrorDialogMessage(StaticUi.TR_OPTION_250_VOLT_NOT_SUPPORTED));
                    MessengerInstance.Send(new ConsoleMessage(MessageCollection.TrIsNot250VoltOption));

                    return;
                }
                
                // Polling stops for the run, and the per-run handlers are attached before the
                // configuration is written, so execution data from this start is received.
                driver.SafeUnsafeChecker.Stop();
                MessengerInstance.Send(new NotificationMessage("{9B59724B-5DC2-492E-8877-A81D6AFC6B7C}"));
                driver.OnMeasurementOver += DriverOnMeasurementOverAsync;
                driver.OnSendExecutionData += DriverOnSendExecutionDataAsync;

                // The measurement is not started when setting the configuration failed. A run
                // restarted after a vector group change keeps its handlers, so its end is still
                // handled; a new start is undone.
                if (!await SetConfigurationAsync())
                {
                    if (!controller.IsMeasuring)
                    {
                        driver.OnMeasurementOver -= DriverOnMeasurementOverAsync;
                        driver.OnSendExecutionData -= DriverOnSendExecutionDataAsync;
                        driver.SafeUnsafeChecker.Start();
                        MessengerInstance.Send(new NotificationMessage("{ECBB1DA0-D34E-45E1-A6E8-3C82DEA2A65E}"));
                    }
                    return;
                }

                // The action isn't awaited; it runs until its first await, so the status and
                // security updates below can happen while the start is still in progress.
                measurementAction?.Invoke();


                MessengerInstance.Send(new ConsoleMessage(MessageCollection.MeasurementStart));
                Messenger.Default.Send(new StatusProgressMessage(controller.MeasurementId)
                                      {
                                          Action = ShowProgressAction.ShowProgress,
                                          IsContinuos = true,
                                          Text = "MEASUREMENT!"
                                      });

                controller.SetStatus(MessageCollection.Measuring);
                controller.SetSecurityMode(true, driver.IsEmergencyPressed);
                controller.IsMeasuring = true;

                SetCommandsExecutionState();

                // A slave tells the master that its run has started.
                if (controller.Configuration.IsAtosSlave)
                {
                    if (controller.Configuration.AtosMessengerInstance != null)
                    {
                        controller.Configuration.AtosMessengerInstance.Send(new NotificationMessage("{B07938CB-7C11-4CE6-8380-583E34C27A6E}"));
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure stops the device, removes the per-run handlers and rethrows, wrapped
                // with the same message.
                driver.StopMeasure();
                driver.OnMeasurementOver -= DriverOnMeasurementOverAsync;
                driver.OnSendExecutionData -= DriverOnSendExecutionDataAsync;
                throw new Exception(ex.Message, ex);
            }
        }

        /// <summary>
        /// Parameterless overload used by the RelayCommands; it applies the rules below without a
        /// phase parameter.
        /// </summary>
        private bool GoMeasureCommandCanExecute()
        {
            return GoMeasureCommandCanExecute(null);
        }

        /// <summary>
        /// Enabled only for a connected, idle device whose license has RemoteToolbox set to true;
        /// slaves also need valid winding system settings. A phase parameter adds a check on the
        /// expected results: "abc" needs results for a, b and c, while "a" needs them only for a.
        /// </summary>
        private bool GoMeasureCommandCanExecute(string commandParameter)
        {
            bool status = false;

            if (IsAtosSlave && !TrControlModelHelper.CheckWsSettings(VectorModel))
            {
                return status;
            }

            if (driver != null)
            {
                status = DriverIsConnectedOrActive();
            }
            else
            {
                status = false;
            }

            if (ResultCollection != null && !string.IsNullOrEmpty(commandParameter))
            {
                Func<string, bool> checkCommandParameter = p => ResultCollection.Any(r => r.Phase.Equals(p, StringComparison.OrdinalIgnoreCase));

                if (commandParameter == "abc")
                {
                    status = checkCommandParameter("a") && checkCommandParameter("b") && checkCommandParameter("c") && DriverIsConnectedOrActive();
                }
                else
                {
                    status = checkCommandParameter(commandParameter) && DriverIsConnectedOrActive();
                }
            }

            // License Handling
            if (driver != null)
            {
                if (driver.License == null)
                {
                    status = false;
                }
                else if (!driver.License.RemoteToolbox.HasValue || driver.License.RemoteToolbox.Value == false)
                {
                    status = false;
                }

                // For a slave, both tap views must also have been found in the master panels.
                if (IsAtosSlave && status)
                {
                    status = GradualSwitchPrimView != null && GradualSwitchSecView != null;
                }
            }

            return status;
        }

        /// <summary>
        /// Go Tap needs the measuring rules to pass, a supported vector group and a selected tap
        /// side with at least two taps; a side with a single tap leaves it disabled.
        /// </summary>
        private bool GoTapCommandCanExecute()
        {
            bool status = false;

            if (controller?.CurrentSelectedVGCaption.Value != null)
            {
                // Check if current vector group is supported by the TR device:
                status |= !controller.CurrentSelectedVGCaption.Value.Contains("?") && GoMeasureCommandCanExecute();
            }
            else
            {
                status |= GoMeasureCommandCanExecute();
            }

            // Depends on the actual tap selection:
            ICollectionView view = GetSwitchView();
            status &= view != null && GetTapNames(view).Length > 1;

            return status;
        }

        /// <summary>
        /// Walks the selected tap changer step by step. Each dialog lets the operator set the tap;
        /// then an all-phase run is started, the loop waits for it, sets the device tap setup to
        /// neutral and moves the view to the tap chosen in the dialog. It stops when the dialog
        /// gives no next tap or asks to stop, when StopCommand clears the flag, or when a run
        /// doesn't start in time.
        /// </summary>
        private async void GoTapCommandExecutedAsync()
        {
            log.Info("Go Tap command executed...");

            try
            {
                isGoTapDialogActive = true;
                ICollectionView view = GetSwitchView();

                if (view == null)
                {
                    log.Error("Graudual switch view is null, aborting go tap action");
                    return;
                }

                string[] tapCollection = GetTapNames(view);
                string nextTap = GetNextTap(view, tapCollection);
                bool startTimer = false;
                int timerValue = Settings.Default.GoTapTimerSelectionValue;
                // Direction, timer flag and timer value are carried from each dialog into the
                // next.
                while (nextTap != null && isGoTapDialogActive)
                {
                    GoTapDialog dialog = new GoTapDialog(driver, tapCollection, nextTap, startTimer, timerValue, goTapDirection);
                    dialog.ShowDialog();

                    goTapDirection = dialog.Direction;
                    startTimer = dialog.StartTimer;
                    timerValue = dialog.TimerValue;

                    // Stopping from the dialog returns before the timer value can be saved.
                    if (dialog.StopExecution)
                    {
                        return;
                    }

                    // A run is only started while the view points at a real item; a position
                    // before the first or after the last item skips it.
                    if (!view.IsCurrentBeforeFirst && !view.IsCurrentAfterLast)
                    {
                        // The parameterless RelayCommand ignores the "abc" argument.
                        GoAbcCommand.Execute("abc");
                    }

                    // True means the run didn't start within about five seconds, and the loop
                    // gives up.
                    if (await WaitForExecutionFinishAsync())
                    {
                        //Aborted because of time over
                        log.Warn("Aborting go tap command execution, timeout");
                        return;
                    }

                    nextTap = dialog.NextTap;

                    // The device tap setup goes back to neutral on the thread pool before the view
                    // moves on.
                    await Task.Run(() => ((ITRAdapter)driver).SetTap(TRTapSetup.Neutral));

                    SetCurrentItem(view, nextTap);
                }

                // The timer value is persisted only when the loop ends normally, and only if it
                // changed.
                if (timerValue != Settings.Default.GoTapTimerSelectionValue)
                {
                    Settings.Default.GoTapTimerSelectionValue = timerValue;
                    Settings.Default.Save();
                }
            }
            finally
            {
                // Cleared on every exit path, including early returns and exceptions.
                isGoTapDialogActive = false;
            }
        }

        /// <summary>
        /// Each phase handler announces and then saves the panel's calculated result; a panel
        /// without one is skipped.
        /// </summary>
        private async Task HandleResultPhaseAAsync()
        {
            if (ResultPanelContextA.CalculatedResult != null)
            {
                SendUpdatedResultMessage(ResultPanelContextA.CalculatedResult);
                await TrControlModelHelper.SaveResultAsync(ResultPanelContextA.CalculatedResult);
            }
        }

        private async Task HandleResultPhaseBAsync()
        {
            if (ResultPanelContextB.CalculatedResult != null)
            {
                SendUpdatedResultMessage(ResultPanelContextB.CalculatedResult);
                await TrControlModelHelper.SaveResultAsync(ResultPanelContextB.CalculatedResult);
            }
        }

        private async Task HandleResultPhaseCAsync()
        {
            if (ResultPanelContextC.CalculatedResult != null)
            {
                SendUpdatedResultMessage(ResultPanelContextC.CalculatedResult);

                await TrControlModelHelper.SaveResultAsync(ResultPanelContextC.CalculatedResult);
            }
        }

        /// <summary>
        /// Only a slave with an Atos messenger takes part: it announces itself to the master, asks
        /// for the master model and answers the master's requests for the vector group parameter.
        /// </summary>
        private void InitalizeOptionalAtosMessenger()
        {
            IConfigurationParameter configuration = controller.Configuration;

            if (IsAtosSlave)
            {
                if (configuration.AtosMessengerInstance != null)
                {
                    configuration.AtosMessengerInstance.Send(
                        new NotificationMessage<TrControlViewModel>(this, "{A97CD6FA-B027-4421-8D42-185C50A9DA2C}"));

                    // The master answers through this callback. It stores the master and waits for
                    // its connection to build the tap views; it then creates the vector group
                    // model bound to the master, whose selection changes are sent back.
                    Action<AtosControlViewModel> callback = c =>
                       {
                           AtosMasterModel = c;
                           AtosMasterModel.AtosConnected += AtosMasterModelAtosConnected;
                           VectorModel = new VectorGroupSelectionViewModel(controller, c);
                           ((ViewModelBase)VectorModel).PropertyChanged += VectorModel_PropertyChanged;
                       };

                    configuration.AtosMessengerInstance.Send(new NotificationMessageWithCallback("{DCEAD720-A1F6-4C57-819D-266DF98B2CAA}", callback));

                    // Handle Vector Group change to generate AUX message:
                    configuration.AtosMessengerInstance.Register<NotificationMessageAction<string>>(
                        this,
                        c =>
                        {
                            // Answers only this request with the current vector group parameter;
                            // other notifications of this type are ignored.
                            if (c.Notification == "{0BD576BA-BC42-4EDB-8BF4-CA39F7929985}")
                            {
                                c.Execute(VectorModel.CurrentSelectionParameter);
                            }
                        });
                }
            }
        }

        /// <summary>
        /// Watches the slave's vector group model: a change re-evaluates the commands and sends the
        /// new selection parameter to the master. It is subscribed only in the slave callback,
        /// where the Atos messenger exists.
        /// </summary>
        private void VectorModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("VectorGroupSelection", StringComparison.Ordinal))
            {
                SetCommandsExecutionState();

                controller.Configuration.AtosMessengerInstance.Send(
                    new NotificationMessage<string>(
                        this,
                        VectorModel.CurrentSelectionParameter,
                        "{9C112760-500A-44BF-8E61-2539DBB0885A}"));
            }
        }

        /// <summary>
        /// Stop is available while measuring or unsafe, Store only while measuring. Slaves get no
        /// tap stepping commands because their tap views belong to the master panels, so those
        /// properties stay null.
        /// </summary>
        private void InitializeCommands()
        {
            GoACommand = new RelayCommand(GoACommandExecutedAsync, GoMeasureCommandCanExecute);
            GoBCommand = new RelayCommand(GoBCommandExecutedAsync, GoMeasureCommandCanExecute);
            GoCCommand = new RelayCommand(GoCCommandExecutedAsync, GoMeasureCommandCanExecute);
            GoAbcCommand = new RelayCommand(GoAbcCommandExecutedAsync, GoMeasureCommandCanExecute);
            GoTapCommand = new RelayCommand(GoTapCommandExecutedAsync, GoTapCommandCanExecute);
            StopCommand = new RelayCommand(StopCommandExecutedAsync, () => controller.IsMeasuring || controller.IsUnsafe);
            StoreCommand = new RelayCommand(SaveResultAsync, () => controller.IsMeasuring);

            if (IsAtosSlave)
            {
                return;
            }

            // Next and previous clamp at the ends: with taps [1,2,3] and 3 current,
            // MoveCurrentToNext goes past the last item and is moved back to 3.
            SwitchPrimNext = new RelayCommand(() =>
            {
                GradualSwitchPrimView.MoveCurrentToNext();

                if (GradualSwitchPrimView.IsCurrentAfterLast)
                {
                    GradualSwitchPrimView.MoveCurrentToLast();
                }
            });
            SwitchPrimLast = new RelayCommand(() => GradualSwitchPrimView.MoveCurrentToLast());
            SwitchPrimPrev = new RelayCommand(() =>
            {
                GradualSwitchPrimView.MoveCurrentToPrevious();

                if (GradualSwitchPrimView.IsCurrentBeforeFirst)
                {
                    GradualSwitchPrimView.MoveCurrentToFirst();
                }
            });
            SwitchPrimFirst = new RelayCommand(() => GradualSwitchPrimView.MoveCurrentToFirst());

            SwitchSecNext = new RelayCommand(() =>
            {
                GradualSwitchSecView.MoveCurrentToNext();

                if (GradualSwitchSecView.IsCurrentAfterLast)
                {
                    GradualSwitchSecView.MoveCurrentToLast();
                }
            });
            SwitchSecLast = new RelayCommand(() => GradualSwitchSecView.MoveCurrentToLast());
            SwitchSecPrev = new RelayCommand(() =>
            {
                GradualSwitchSecView.MoveCurrentToPrevious();

                if (GradualSwitchSecView.IsCurrentBeforeFirst)
                {
                    GradualSwitchSecView.MoveCurrentToFirst();
                }
            });
            SwitchSecFirst = new RelayCommand(() => GradualSwitchSecView.MoveCurrentToFirst());
        }

        /// <summary>
        /// Connection requests from the messenger; a request for the state already in place on a
        /// live link is ignored.
        /// </summary>
        private async void InitializeConnectionAsync(InternalMessage<KeyValuePair<ConnectionType, DeviceConnectionStatus>> message)
        {
            if (connectionStatus == message.Content.Value
                && connectionType == message.Content.Key
                && (driver.IsSerialConnected || driver.IsUsbConnected))
            {
                // Ist bereits verbunden...
                return;
            }

            // Type and status are stored first because ConnectAsync switches on connectionType.
            connectionType = message.Content.Key;
            connectionStatus = message.Content.Value;

            switch (connectionStatus)
            {
                case DeviceConnectionStatus.Connected:
                    await ConnectAsync();
                    // After connecting, device name, serial and voltage are written into the
                    // current header.
                    UpdateTrafoCheckInfosAsync();
                    break;
                case DeviceConnectionStatus.Disconnected:
                    await Task.Run(() => Disconnect());
                    break;
            }
        }

        private void InitializeControllerEventHandling()
        {
            controller.MeasurementStateChanged += Controller_MeasurementStateChanged;
            controller.TrafoCheckChanged += Controller_TrafoCheckChanged;
            controller.WindingSystemSelectionChanged += Controller_WindingSystemSelectionChanged;
            controller.CloseTab += Controller_CloseTab;
        }

        /// <summary>
        /// One-shot handler: removes itself, then disconnects.
        /// </summary>
        private void Controller_CloseTab(object sender, EventArgs e)
        {
            controller.CloseTab -= Controller_CloseTab;
            Disconnect();
        }

        private void Controller_MeasurementStateChanged(object sender, MeasurementStateEventArgs e)
        {
            IsChangeEnabled = !e.IsMeasuring;
            RaisePropertyChanged(() => IsControlEnabled);
        }

        /// <summary>
        /// Takes the voltage of the newly selected winding system and checks the results for it.
        /// Nothing happens while the controller creates its main measurement or while freshly
        /// generated results are still awaited.
        /// </summary>
        private async void Controller_WindingSystemSelectionChanged(object sender, EventArgs e)
        {
            if (!controller.MainMeasurementCreatingProcess && !flagSkipVoltageSettingsFromCollection)
            {
                controller.AvoidReactionOnVoltageChanges(true);
                // Reactions stay off while the voltage is set from the winding system, so the
                // setter itself doesn't start a check; the check below runs explicitly.
                bool checkAndUpdateTheseResults = await CheckResultsWithVectorGroupAsync();

                // The winding system enum value is the index into the controller's winding voltage
                // list.
                SetVoltageSelectionValue((int)controller.CurrentWindingSystemSelection);

                // With stored results for the selected vector group, reactions are turned back on
                // before the check; otherwise they stay off during the check and any generation
                // and are turned on afterwards.
                if (checkAndUpdateTheseResults)
                {
                    controller.AvoidReactionOnVoltageChanges(false);
                    await CheckAndUpdateOrGenerateResultsAsync(false);
                }
                else
                {
                    await CheckAndUpdateOrGenerateResultsAsync(false);
                    controller.AvoidReactionOnVoltageChanges(false);
                }

                GoTapCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Only the removal of the trafo check resets panels and continuous mode; switching to
        /// another check keeps them.
        /// </summary>
        private void Controller_TrafoCheckChanged(object sender, EventArgs e)
        {
            if (controller.CurrentTrafoCheck == null)
            {
                ResetAll();
            }
        }

        /// <summary>
        /// Registers the inputs that arrive over the controller messenger: driver, USB device,
        /// serial port name, connection requests, expected results, vector group changes and tap
        /// setting updates.
        /// </summary>
        private void InitializeMessenger()
        {
            MessengerInstance.Register<InternalMessage<Lazy<IDriver, IDriverMetadata>>>(this, SetDeviceDriverApplication);
            MessengerInstance.Register<InternalMessage<LibUsbDotNet.IUsbDevice>>(this, SetUsbDevice);
            MessengerInstance.Register<InternalMessage<string>>(this, SetSerialChannel);
            MessengerInstance.Register<InternalMessage<KeyValuePair<ConnectionType, DeviceConnectionStatus>>>(this, InitializeConnectionAsync);
            MessengerInstance.Register<NotificationMessage<IReadOnlyCollection<TrResultCalculated>>>(this, SetResultAndSwitchCollection);
            // Vector group notification: the id is kept for the next configuration, and only when
            // it actually changed do slaves rebuild their tap views.
            MessengerInstance.Register<NotificationMessage<KeyValuePair<TrafoCheck, int>>>(this, m =>
            {
                if (m.Notification.Equals("{15C102F2-C567-49C3-A65F-C6DE82C44FCB}"))
                {
                    if (currentVectorGroupId != m.Content.Value)
                    {
                        currentVectorGroupId = m.Content.Value;
                        if (IsAtosSlave)
                        {
                            SetTapChangers();
                        }
                    }
                }
            });
            // Tap setting updates rebuild the tap lists from the current results.
            MessengerInstance.Register<InternalMessage<Actions>>(this, (m) =>
                                                                {
                                                                    if (m.Content == Actions.UpdateTapSettings)
                                                                    {
                                                                        LoadTapSwitchSources();
                                                                    }
                                                                });
        }

        /// <summary>
        /// Panels are created once, with the lower-case phase letters that are also passed to
        /// HandleResult.
        /// </summary>
        private void InitializeResultPanels()
        {
            ResultPanelContextA = new TrResultPanelViewModel("a");
            ResultPanelContextB = new TrResultPanelViewModel("b");
            ResultPanelContextC = new TrResultPanelViewModel("c");
        }

        /// <summary>
        /// Rebuilds the primary and secondary tap lists from the expected results, one entry per
        /// distinct tap and voltage pair. Each view then points at its first tap, and the enabled
        /// flags are raised, which can pick the Go Tap side.
        /// </summary>
        private void LoadTapSwitchSources()
        {
            if (!IsAtosSlave)
            {
                // Nicht nötig oder sogar falsch falls Atos Slave
                lock (resultCollectionSyncRoot)
                {
                    gradualSwitchPrim.Clear();
                    gradualSwitchSec.Clear();

                    // A result with Tap1 "5" and U1_kV 110 yields the entry "5 (110kV)"; equal
                    // texts from other phases collapse into one entry.
                    foreach (string tap1 in ResultCollection.Select(r => $"{r.Tap1} ({r.U1_kV}kV)").Distinct())
                    {
                        gradualSwitchPrim.Add(tap1);
                    }

                    RaisePropertyChanged(() => PrimGradualSwitchEnabled);
                    GradualSwitchPrimView.MoveCurrentToFirst();

                    foreach (string tap2 in ResultCollection.Select(r => $"{r.Tap2} ({r.U2_kV}kV)").Distinct())
                    {
                        gradualSwitchSec.Add(tap2);
                    }

                    RaisePropertyChanged(() => SecGradualSwitchEnabled);
                    GradualSwitchSecView.MoveCurrentToFirst();
                }
            }
        }

        private void ResetAll()
        {
            ResetResultPanels();
            IsContinious = false;
        }

        private void ResetResultPanels()
        {
            ResultPanelContextA.Reset();
            ResultPanelContextB.Reset();
            ResultPanelContextC.Reset();
        }

        /// <summary>
        /// Acts only when idle and when the driver's emergency state differs from the controller's:
        /// a pressed emergency while the controller is not in emergency switches security mode on.
        /// </summary>
        private void SafeUnsafeCheckerOnResultReceived(object sender, TaskerResultArgs e)
        {
            if (controller.IsMeasuring || controller.IsEmergency == driver.IsEmergencyPressed)
            {
                return;
            }

            controller.SetSecurityMode(driver.IsEmergencyPressed, driver.IsEmergencyPressed);
        }

        /// <summary>
        /// Stores the panels of the phases measured by the last run; all-phase runs save A, B and C
        /// in that order. Nothing is saved when disconnected or without tap views, and failures are
        /// only logged.
        /// </summary>
        private async void SaveResultAsync()
        {
            try
            {
                if (!controller.IsConnected)
                {
                    return;
                }

                if (GradualSwitchPrimView == null || GradualSwitchSecView == null)
                {
                    return;
                }

                switch (lastTrMeasurementMode)
                {
                    case TRMeasurementMode.SinglePhaseA:
                    case TRMeasurementMode.ContinuousPhaseA:
                        await HandleResultPhaseAAsync();
                        break;
                    case TRMeasurementMode.SinglePhaseB:
                    case TRMeasurementMode.ContinuousPhaseB:
                        await HandleResultPhaseBAsync();
                        break;
                    case TRMeasurementMode.SinglePhaseC:
                    case TRMeasurementMode.ContinuousPhaseC:
                        await HandleResultPhaseCAsync();
                        break;
                    case TRMeasurementMode.SinglePhaseAll:
                        await HandleResultPhaseAAsync();
                        await HandleResultPhaseBAsync();
                        await HandleResultPhaseCAsync();
                        break;
                }
            }
            catch (Exception ex)
            {
                log.Warn(ex.Message, ex);
            }
        }

        /// <summary>
        /// Without a header argument, the header of the first expected result is loaded from the
        /// database; with an empty collection nothing is sent. The notification goes to the
        /// controller messenger and the default messenger on the UI thread.
        /// </summary>
        private async Task SendTrHeaderUpdateMessageAsync(TRHeader trHeader = null)
        {
            TRHeader header = trHeader;
            if (header == null)
            {
                if (ResultCollection?.Count > 0)
                {
                    using (ToolboxDatabaseEntities context = new ToolboxDatabaseEntities())
                    {
                        header = await context.TRHeaders.FindAsync(ResultCollection[0].TRHeaderId);
                    }
                }
            }

            if (header != null)
            {
                NotificationMessage<TRHeader> notification = new NotificationMessage<TRHeader>(header, "{F48EEFB4-C342-4FC4-A1E7-E8D472E0F738}");

                await ExtendedDispatcher.RunAsync(() =>
                {
                    controller.ControllerMessenger.Send(notification);
                    Messenger.Default.Send(notification);
                });
            }
        }

        /// <summary>
        /// Broadcast on both messengers so listeners on either one receive the updated result.
        /// </summary>
        private void SendUpdatedResultMessage(TrResultCalculated result)
        {
            NotificationMessage<TrResultCalculated> message = new NotificationMessage<TrResultCalculated>(this, result, "{A640FA72-44A7-4F3A-9893-25B001DE91D2}");
            Messenger.Default.Send(message);
            MessengerInstance.Send(message);
        }

        /// <summary>
        /// Marshals the refresh to the UI thread because Disconnect calls it from the thread pool;
        /// only the measuring, Go Tap and stop commands are refreshed.
        /// </summary>
        private void SetCommandsExecutionState()
        {
            ExtendedDispatcher.CheckBeginInvokeOnUI(() =>
                                                    {
                                                        GoAbcCommand.RaiseCanExecuteChanged();
                                                        GoTapCommand.RaiseCanExecuteChanged();
                                                        GoACommand.RaiseCanExecuteChanged();
                                                        GoBCommand.RaiseCanExecuteChanged();
                                                        GoCCommand.RaiseCanExecuteChanged();
                                                        StopCommand.RaiseCanExecuteChanged();
                                                    });
        }

        /// <summary>
        /// Builds the wanted configuration from the trafo check, voltage selection and vector group
        /// id, reads the device's, and writes only on a difference. After writing it reads back and
        /// compares again, returning false with an error dialog when they still differ. Driver
        /// calls run on the thread pool.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private async Task<bool> SetConfigurationAsync()
        {
            TRConfiguration currentConfiguration = await ConfigurationFactory.CreateTRConfigurationAsync(controller.CurrentTrafoCheck,
                                                                                                    VoltageSelectionValue,
                                                                                                    currentVectorGroupId);

            TRConfiguration deviceConfiguration = await Task.Run(() => driver.GetConfiguration<TRConfiguration>());

            if (ConfigurationsAreEqual(deviceConfiguration, currentConfiguration))
            {
                return true;
            }

            MessengerInstance.Send(new ConsoleMessage(MessageCollection.SetConfiguration));
            await Task.Run(() => driver.SetConfiguration(currentConfiguration));
            deviceConfiguration = await Task.Run(() => driver.GetConfiguration<TRConfiguration>());
            string configurationError = ConfigurationChecker.EqualsWithReport(deviceConfiguration, currentConfiguration);

            if (string.IsNullOrEmpty(configurationError))
            {
                MessengerInstance.Send(new ConsoleMessage(MessageCollection.SetConfigurationOk));

                return true;
            }

            Messenger.Default.Send(new ErrorDialogMessage(StaticUi.FAILED_TO_SET_CONFIGURATON));

            return false;
        }

        /// <summary>
        /// Empty names leave the view unchanged. Slave views move to the dictionary pair whose
        /// value is the name, and Single throws if none or several match.
        /// </summary>
        private void SetCurrentItem(ICollectionView view, string nextTap)
        {
            if (string.IsNullOrEmpty(nextTap))
            {
                return;
            }

            if (IsAtosSlave)
            {
                KeyValuePair<int, string> currentItem = ((ObservableDictionary<int, string>)view.SourceCollection).Single(x => x.Value == nextTap);
                view.MoveCurrentTo(currentItem);
            }
            else
            {
                view.MoveCurrentTo(nextTap);
            }
        }

        /// <summary>
        /// Ignores null and the driver already in use; otherwise the previous driver is released
        /// before the new one is taken and watched for connection changes.
        /// </summary>
        private void SetDeviceDriverApplication(InternalMessage<Lazy<IDriver, IDriverMetadata>> message)
        {
            if (deviceApplication == message.Content || message.Content == null)
            {
                return;
            }

            ReleaseDriver();

            deviceApplication = message.Content;
            driver = deviceApplication.Value.DeviceControlDriver;
            driver.ConnectionChanged += driver_ConnectionChanged;
        }

        /// <summary>
        /// Detaches every driver handler this class may have attached and disposes the driver;
        /// afterwards driver is null, which GoMeasureCommandCanExecute treats as not connected.
        /// </summary>
        private void ReleaseDriver()
        {
            if (driver == null)
            {
                return;
            }

            driver.ConnectionChanged -= driver_ConnectionChanged;
            driver.OnDeviceMessage -= DriverOnDeviceMessage;
            driver.OnSendResult -= DriverOnSendResultAsync;
            driver.SwitchedToLocal -= DriverSwitchedToLocal;
            driver.OnMeasurementOver -= DriverOnMeasurementOverAsync;
            driver.OnSendExecutionData -= DriverOnSendExecutionDataAsync;
            
            if (driver.SafeUnsafeChecker != null)
            {
                driver.SafeUnsafeChecker.OnResultReceived -= SafeUnsafeCheckerOnResultReceived;
            }

            driver.Dispose();
            driver = null;
        }

        /// <summary>
        /// Selects the primary side whenever its source has items and the secondary side otherwise.
        /// </summary>
        private void SetGoTapCheckStatus()
        {
            if (GradualSwitchPrimView == null)
            {
                return;
            }

            if (((ICollection)GradualSwitchPrimView.SourceCollection).Count > 0)
            {
                GoTap1Checked = true;
            }
            else
            {
                //Atos Slave - default is Prim zero tap count
                GoTap2Checked = true;
            }
        }

        /// <summary>
        /// Takes a new set of expected results and replaces the list in place under the lock.
        /// Voltage and vector group reactions are silenced while the tap lists are rebuilt and,
        /// unless new results were just requested, the voltage and vector group of the first result
        /// are adopted. The finally block resets all those flags even on failure.
        /// </summary>
        private void SetResultAndSwitchCollection(NotificationMessage<IReadOnlyCollection<TrResultCalculated>> m)
        {
            // Null and empty both end here, because a null count makes the comparison false.
            if (!(m.Content?.Count > 0))
            {
                return;
            }

            try
            {
                lock (resultCollectionSyncRoot)
                {
                    ResultCollection.Clear();
                    ((List<TrResultCalculated>)ResultCollection).AddRange(m.Content);
                    controller.AvoidReactionOnVoltageChanges(true);
                    VectorModel.SilentVectorGroupSelection = true;
                    LoadTapSwitchSources();

                    if (!flagSkipVoltageSettingsFromCollection)
                    {
                        TrResultCalculated resultItem = ResultCollection.FirstOrDefault();
                        string utestnom = resultItem?.UTestNom;
                        if (!string.IsNullOrEmpty(utestnom) && utestnom != VoltageSelectionValue)
                        {
                            VoltageSelectionValue = utestnom;
                        }

                        // Single throws if the result's vector group id is not among the captions.
                        if (VectorModel.VectorGroupSelection.Key != resultItem.VectorGroupId)
                        {
                            VectorModel.VectorGroupSelection = VectorModel.CaptionExpression.Single(c => c.Key == resultItem.VectorGroupId);
                        }
                    }
                }

                UpdateTrafoCheckInfosAsync();
            }
            finally
            {
                flagSkipVoltageSettingsFromCollection = false;
                controller.AvoidReactionOnVoltageChanges(false);
                // Also ends the controller's main measurement creation phase, which
                // Controller_WindingSystemSelectionChanged waits out.
                controller.MainMeasurementCreatingProcess = false;
                VectorModel.SilentVectorGroupSelection = false;
            }
        }

        /// <summary>
        /// Accepts only a non-empty name that contains "COM" in any case and differs from the
        /// current one; "com3" passes, while a name without "COM" is ignored.
        /// </summary>
        private void SetSerialChannel(InternalMessage<string> message)
        {
            if (driver.SerialPortName != message.Content && !string.IsNullOrEmpty(message.Content) &&
                message.Content.ToUpperInvariant().Contains("COM"))
            {
                driver.SerialPortName = message.Content;
            }
        }

        /// <summary>
        /// Rebuilds the primary and secondary tap views, which are null while the master or its
        /// panels are missing. Slaves take each view from the first master panel that has a Mux and
        /// whose winding system matches the vector group text. Other instances get empty local
        /// lists that LoadTapSwitchSources fills.
        /// </summary>
        private void SetTapChangers()
        {
            GradualSwitchPrimView = null;
            GradualSwitchSecView = null;

            if (IsAtosSlave && AtosMasterModel != null)
            {
                GetPanels();

                if (panelModels == null)
                {
                    return;
                }

                vector = VectorModel.VectorGroupSelection.Value;

                if (!string.IsNullOrEmpty(vector))
                {
                    // For a vector text "1:2", the leading digits give 1 and the single digit
                    // after the colon gives 2.
                    int first = int.Parse(Regex.Match(vector, @"^[\d]+").Value);
                    firstAtosModel = panelModels.Where(x => x?.WindingSystemObject?.WS == first).FirstOrDefault(x => !string.IsNullOrEmpty(x.Mux));
                    GradualSwitchPrimView = firstAtosModel?.TapChangerCollectionView;
                    int second = int.Parse(Regex.Match(vector, @"(?<=:)[\d+]").Value);
                    secondAtosModel = panelModels.Where(x => x?.WindingSystemObject?.WS == second).FirstOrDefault(x => !string.IsNullOrEmpty(x.Mux));
                    GradualSwitchSecView = secondAtosModel?.TapChangerCollectionView;
                }
            }
            else
            {
                gradualSwitchPrim = new ObservableCollection<string>();
                GradualSwitchPrimView = CollectionViewSource.GetDefaultView((gradualSwitchPrim));
                gradualSwitchSec = new ObservableCollection<string>();
                GradualSwitchSecView = CollectionViewSource.GetDefaultView(gradualSwitchSec);
            }

            SetGoTapCheckStatus();
            SetCommandsExecutionState();
        }

        /// <summary>
        /// An open device is closed before being handed over, and only a driver without a USB
        /// device takes it; later devices are closed but not assigned.
        /// </summary>
        private void SetUsbDevice(InternalMessage<LibUsbDotNet.IUsbDevice> message)
        {
            if (message.Content != null)
            {
                if (message.Content.IsOpen)
                {
                    message.Content.Close();
                }

                if (driver.UsbDevice == null)
                {
                    driver.UsbDevice = message.Content;
                }
            }
        }

        private void SetVoltageSelectionValue(int ws)
        {
            VoltageSelectionValue = controller.ModuleControllerInstance.WindingVoltageCollection[ws];
        }

        /// <summary>
        /// Clears the Go Tap flag first so its loop ends, then asks the driver to stop; the end of
        /// the run is handled by DriverOnMeasurementOverAsync.
        /// </summary>
        private void StopCommandExecutedAsync()
        {
            isGoTapDialogActive = false;
           
            if (driver != null)
            {
                driver.StopMeasure();
            }
        }

        /// <summary>
        /// Picks the Go Tap side automatically when exactly one side has more than one tap; when
        /// both or neither do, the current choice stays.
        /// </summary>
        private void TrControlViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(PrimGradualSwitchEnabled):
                case nameof(SecGradualSwitchEnabled):
                    {
                        if (PrimGradualSwitchEnabled && !SecGradualSwitchEnabled)
                        {
                            GoTap1Checked = true;
                        }
                        else if (SecGradualSwitchEnabled && !PrimGradualSwitchEnabled)
                        {
                            GoTap2Checked = true;
                        }

                        GoTapCommand.RaiseCanExecuteChanged();
                    }

                    break;
            }
        }

        private async void UpdateTrafoCheckInfosAsync()
        {
            // Writes device identity and test voltage into the header of the current results. It
            // needs results, a connected driver and device info of at least three comma-separated
            // fields.
            if (!(ResultCollection?.Count > 0) || driver == null || !(driver.IsSerialConnected || driver.IsUsbConnected) || string.IsNullOrEmpty(driver.GetDeviceInfo()))
            {
                return;
            }

            string[] deviceInfo = driver.GetDeviceInfo().Split(',');

            if (deviceInfo.Length < 3)
            {
                return;
            }

            using (ToolboxDatabaseEntities context = new ToolboxDatabaseEntities())
            {
                TrafoCheck trafoCheck = await context.TrafoChecks.Include(x => x.TRHeaders).FirstAsync(tc => tc.Id == controller.CurrentTrafoCheck.Id);
                
                if (ResultCollection.Count > 0)
                {
                    TRHeader trHeader = trafoCheck.TRHeaders.First(h => h.Id == ResultCollection[0].TRHeaderId);

                    // Field 0 of the device info is appended to the device name, and slaves append
                    // the master's name instead; field 2 is appended to the serial. Each is added
                    // only if not already contained.
                    if (IsAtosSlave)
                    {
                        string adapterName = AtosMasterModel.AtosMasterDevice.Name;
                        if (!trHeader.DeviceName.Contains(adapterName))
                        {
                            trHeader.DeviceName += $"ATOS: {adapterName}";
                        }
                    }
                    else
                    {
                        if (!trHeader.DeviceName.Contains(deviceInfo[0]))
                        {
                            trHeader.DeviceName += deviceInfo[0] + " ";
                        }
                    }

                    if (!trHeader.DeviceSerial.Contains(deviceInfo[2]))
                    {
                        trHeader.DeviceSerial += deviceInfo[2] + " ";
                    }

                    // An empty or auto test voltage is replaced by the current selection, saved
                    // and announced; otherwise the stored voltage is shown in the selection
                    // without starting a result check.
                    if (string.IsNullOrEmpty(trHeader.Testvoltage) || trHeader.Testvoltage.Equals(AUTO, StringComparison.OrdinalIgnoreCase))
                    {
                        trHeader.Testvoltage = VoltageSelectionValue;
                        trHeader.LastChangeTime = DateTime.Now;
                        await LongTimeoutSaver.SaveAsync(context);

                        await SendTrHeaderUpdateMessageAsync(trHeader);
                    }
                    else
                    {
                        controller.AvoidReactionOnVoltageChanges(true);
                        try
                        {
                            // Voltage settings are defined for this header - display it
                            VoltageSelectionValue = trHeader.Testvoltage;
                        }
                        finally
                        {
                            controller.AvoidReactionOnVoltageChanges(false);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A winding system selection in a master panel reloads the turn-ratio data and rebuilds
        /// the tap views.
        /// </summary>
        private async void WrResultPanelViewModel_PropertyChangedAsync(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("wsselection", StringComparison.OrdinalIgnoreCase))
            {
                await VectorModel.LoadDataAsync(Actions.LoadTurnRatioData);
                SetTapChangers();
            }
        }

        /// <summary>
        /// Waits on the thread pool for the run to start, polling every 5 ms for 1001 rounds (about
        /// 5 s), then waits until it ends. It returns true only when the run never started.
        /// </summary>
        private async Task<bool> WaitForExecutionFinishAsync()
        {
            bool breakExecution = false;
            await Task.Run(() =>
                           {
                               for(int i = 0; i <= 1000; i++)
                               {
                                   if (controller.IsMeasuring)
                                   {
                                       break;
                                   }

                                   Thread.Sleep(5);
                                   // Becomes true only after the sleep of round 1000, so a start
                                   // seen at that round's check still counts.
                                   breakExecution = i == 1000;
                                }
                               
                               while (controller.IsMeasuring)
                               {
                                   Thread.Sleep(5);
                               }
                           });

            return breakExecution;
        }
    }
}
