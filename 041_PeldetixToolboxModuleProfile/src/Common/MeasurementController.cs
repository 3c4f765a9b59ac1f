/*
 * Controls one measurement tab. It links a tab id and its configuration to the module controller
 * and keeps connection, measuring, generation and safety state as properties that log and raise
 * events only when the value changes. InitializeMeasurementAsync checks whether the profile fits
 * the mode, then CreateMesurementAsync either reopens the profile's newest trafo check or creates
 * one through CreateNewTrafoCheckAsync. In turn-ratio mode, creating a check also calls
 * GenerateTurnRatioMeasurementsAsync, which saves a header and empty result rows. Readings from
 * the device feed CheckAndUpdateVectorGroupsAsync and CheckAndUpdateVGRelaisConfigsAsync, which
 * store vector-group and relay data in Entity Framework contexts. OnTabClosedAsync detaches from
 * the module and deletes a current check that holds no headers. The methods share
 * CurrentTrafoCheck, CurrentSelectedVGCaption and the avoidGenerateTrResult flag.
 */
#region

using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Validation;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using GalaSoft.MvvmLight.Messaging;
using log4net;
using Peldetix.Device.Driver.Common;
using Peldetix.DataAdapter;
using Peldetix.Toolbox.Database;
using Peldetix.Toolbox.Database.Common;
using Peldetix.Toolbox.Database.Entities;
using Peldetix.Toolbox.Database.Queries;
using Peldetix.Toolbox.Library;
using Peldetix.Toolbox.Library.Data;
using Peldetix.Toolbox.Library.Helpers;
using Peldetix.Toolbox.Library.MessageHandling;
using Peldetix.Toolbox.Library.MVVM;
using Peldetix.Toolbox.Library.MVVM.CommonMessages;
using Peldetix.Toolbox.Library.MVVM.Extended;
using Peldetix.Toolbox.Module.Profile.Properties;
using Peldetix.Toolbox.Module.Profile.Resources;
using Peldetix.Toolbox.Module.Profile.View;
using Peldetix.Toolbox.Module.Profile.ViewModel;

#endregion

namespace Peldetix.Toolbox.Module.Profile.Common
{
    /// <summary>
    /// Each instance creates its own Messenger in ControllerMessenger, and messages sent on it
    /// reach only receivers registered with that instance. Messenger.Default reaches receivers
    /// across the whole application. Several methods send the same message on both.
    /// </summary>
    public class MeasurementController : IMeasurementController
    {
        #region Constants

        /// <summary>
        /// Status text set by the constructor and by ResetStatusText. SetStatus raises
        /// StatusChanged only when the new text differs from CurrentStatus.
        /// </summary>
        private const string DEFAULT_STATUS = "Off";

        #endregion

        #region Fields

        /// <summary>
        /// flag to generate/not TRResult entry
        /// </summary>
        private bool avoidGenerateTrResult;

        /// <summary>
        ///     Logging instance
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(typeof(MeasurementController));

        /// <summary>
        ///     Measurement connection state
        /// </summary>
        private bool isConnected;

        /// <summary>
        ///     Measurement generating measurement data flag
        /// </summary>
        private bool isGeneratingMeasurements;

        /// <summary>
        /// Backing field of IsMeasuring. Change it through the property, or MeasurementStateChanged
        /// is not raised and the change is not logged.
        /// </summary>
        private bool isMeasuring;

        /// <summary>
        /// Backing fields for IsUnsafe and IsEmergency. SetSecurityMode changes both together.
        /// </summary>
        private bool isUnsafe = false;
        private bool isEmergency = false;
        /// <summary>
        /// Guards OnTabClosedAsync so its cleanup runs once, even when the module-closing handler
        /// and a direct caller both invoke it.
        /// </summary>
        private bool isTabClosing = false;

        #endregion

        #region Constructors

        /// <summary>
        ///     Inits controller class instance
        /// </summary>
        public MeasurementController(string id, IConfigurationParameter parameter)
        {
            // The module controller is looked up by the tab id. When Helper returns null,
            // VoltageValuesFull stays null and no module events are subscribed.
            CurrentId = id;
            Configuration = parameter;
            CurrentConfigurationMode = parameter.Mode;
            CommunicationType = parameter.CommunicationType;
            ModuleControllerInstance = Helper.GetControllerInstance(CurrentId);
            // A private messenger for this tab. GenerateTurnRatioMeasurementsAsync registers and
            // unregisters its cancel handler on it.
            ControllerMessenger = new Messenger();

            if (ModuleControllerInstance != null)
            {
                // Takes the module's current voltage list now. The VoltageValuesListChanged
                // handler refreshes it later, and OnTabClosedAsync removes both subscriptions.
                VoltageValuesFull = ModuleControllerInstance.VoltageValues;
                ModuleControllerInstance.VoltageValuesListChanged += ModuleControllerInstance_VoltageValuesListChanged;

                ModuleControllerInstance.ModuleClosing += ModuleControllerInstance_ModuleClosingAsync;
            }

            // The winding-system dictionary is built lazily, so the profile is read only when
            // WSSelectionSource.Value is first used.
            InitializeWsSelectionSource();

            CurrentStatus = DEFAULT_STATUS;
            // MeasurementId is this object's hash code as an invariant decimal string. It tags the
            // instance in logs, but hash codes are not guaranteed unique across instances.
            MeasurementId = GetHashCode().ToString(CultureInfo.InvariantCulture);

            log.Info("Measurement controller created, id " + CurrentId + ", measurement id " + MeasurementId);
        }

        /// <summary>
        /// Keeps VoltageValuesFull in step with the module controller whenever the module reports a
        /// new voltage list.
        /// </summary>
        private void ModuleControllerInstance_VoltageValuesListChanged(object sender, EventArgs e)
        {
            VoltageValuesFull = ModuleControllerInstance.VoltageValues;
        }

        #endregion

        #region Events

        /// <summary>
        ///     Occurs, when user wants to close tab
        /// </summary>
        public event EventHandler CloseTab;

        /// <summary>
        ///     Occurs, when <see cref="IsConnected" /> changed
        /// </summary>
        public event EventHandler<ConnectionStateEventArgs> ConnectionStateChanged;

        /// <summary>
        ///     Occurs, when <see cref="CurrentSelectedVGCaption" /> changed
        /// </summary>
        public event EventHandler CurrentSelectedVGCaptionChanged;

        /// <summary>
        /// Raised by FireFocuseTab with empty event arguments.
        /// </summary>
        public event EventHandler FocuseTab;

        /// <summary>
        ///     Occurs, when measurement state changed
        /// </summary>
        public event EventHandler<MeasurementStateEventArgs> MeasurementStateChanged;

        /// <summary>
        ///     Occurs, when <see cref="NoReactionOnTrVoltageChanges" /> changed
        /// </summary>
        public event EventHandler NoReactOnVoltageChangesChanged;

        /// <summary>
        ///     Occurs, when <see cref="IsGeneratingMeasurements" /> changed
        /// </summary>
        public event EventHandler<MeasurementGeneratorEventArgs> OnMasurementGeneratorStateChanged;

        /// <summary>
        /// Occurs, when safe or unsafe switch changed state
        /// </summary>
        public event EventHandler SafeUnsafeChanged;

        /// <summary>
        /// Raised by SetStatus with the new status text, and only after CurrentStatus has been
        /// updated.
        /// </summary>
        public event EventHandler<MeasurementStatusEventArgs> StatusChanged;

        /// <summary>
        ///     Occurs, when <see cref="CurrentTrafoCheck" /> changed
        /// </summary>
        public event EventHandler TrafoCheckChanged;

        /// <summary>
        ///     Occurs, when relays are refreshed
        /// </summary>
        public event EventHandler VGRelaisUpdated;

        /// <summary>
        ///     Occurs, when <see cref="CurrentWindingSystemSelection" /> changed
        /// </summary>
        public event EventHandler WindingSystemSelectionChanged;

        /// <summary>
        /// Occurs, when <see cref="IsEmergency"/> changed
        /// </summary>
        public event EventHandler IsEmergencyChanged;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets current device communication type
        /// </summary>
        public Device.Driver.Common.CommunicationTypes CommunicationType { get; set; }

        /// <summary>
        /// Set once at construction. Mode, IsAtosSlave, TrafoCheckObject and AtosMessengerInstance
        /// from it select the mode-specific branches in the methods below.
        /// </summary>
        public IConfigurationParameter Configuration { get; private set; }

        /// <summary>
        ///     Gets or sets connection view model
        /// </summary>
        public IConnectionViewModel ConnectionModel { get; set; }

        /// <summary>
        ///     Messenger object for communication between module view and controller
        /// </summary>
        public Messenger ControllerMessenger { get; private set; }

        /// <summary>
        ///     Gets current measurement configuration mode <see cref="ConfigurationMode" />
        /// </summary>
        public ConfigurationMode CurrentConfigurationMode { get; private set; }

        /// <summary>
        ///     Gets current id of tab
        /// </summary>
        public string CurrentId { get; private set; }

        /// <summary>
        ///     Gets selected key-value vector group reference
        /// </summary>
        public KeyValuePair<int, string> CurrentSelectedVGCaption { get; private set; }

        /// <summary>
        ///     Gets current state of measurement
        /// </summary>
        public string CurrentStatus { get; private set; }

        /// <summary>
        ///     Gets currently open working trafo check
        /// </summary>
        public TrafoCheck CurrentTrafoCheck { get; private set; }

        /// <summary>
        ///     Gets selected winding system reference
        /// </summary>
        public DataAdapter.DataAdapter.WS CurrentWindingSystemSelection { get; private set; }

        /// <summary>
        /// Setting the same value does nothing. A real change is logged and raises
        /// ConnectionStateChanged with the new state. Opening or creating a check sets it to true,
        /// and OnTabClosedAsync sets it to false.
        /// </summary>
        public bool IsConnected
        {
            get { return isConnected; }
            set
            {
                if (isConnected != value)
                {
                    isConnected = value;
                    log.Info($"Connection state changed to {isConnected}");
                    ConnectionStateChanged?.Invoke(this, new ConnectionStateEventArgs(isConnected));
                }
            }
        }

        /// <summary>
        /// Same change-only pattern as IsConnected. SetSecurityMode assigns it before IsUnsafe, so
        /// IsEmergencyChanged is raised first.
        /// </summary>
        public bool IsEmergency
        {
            get => isEmergency;
            set
            {
                if (isEmergency != value)
                {
                    isEmergency = value;
                    log.Info($"Emenrgency state changed to {isEmergency}");
                    IsEmergencyChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Set to true while GenerateTurnRatioMeasurementsAsync builds rows, and reset by that
        /// method's finally block. Each run that reaches the try therefore raises one true and one
        /// false notification, and a run cancelled at the first question raises none.
        /// </summary>
        public bool IsGeneratingMeasurements
        {
            get { return isGeneratingMeasurements; }
            set
            {
                if (isGeneratingMeasurements != value)
                {
                    isGeneratingMeasurements = value;
                    OnMasurementGeneratorStateChanged?.Invoke(this, new MeasurementGeneratorEventArgs(value));
                }
            }
        }

        /// <summary>
        /// Change-only setter that logs and raises MeasurementStateChanged with the new measuring
        /// state.
        /// </summary>
        public bool IsMeasuring
        {
            get { return isMeasuring; }
            set
            {
                if (isMeasuring != value)
                {
                    isMeasuring = value;
                    log.Info($"Mesurement state changed to {isMeasuring}");
                    MeasurementStateChanged?.Invoke(this, new MeasurementStateEventArgs(isMeasuring));
                }
            }
        }

        /// <summary>
        /// Gets or sets false, on safe mode, when true, on unsafe mode
        /// </summary>
        public bool IsUnsafe
        {
            get => isUnsafe;
            // Private setter, so only SetSecurityMode inside this class changes the unsafe state.
            private set
            {
                if (isUnsafe != value)
                {
                    isUnsafe = value;
                    log.Info($"Unsafe state changed to {isUnsafe}");
                    SafeUnsafeChanged?.Invoke(this, new MeasurementStateEventArgs(isMeasuring));

                    // When an external messenger is configured, each change is also broadcast as a
                    // NotificationMessage. Its token is chosen from two flags, whether this
                    // instance is a slave and the new unsafe value, which gives four distinct
                    // tokens. Without that messenger, only SafeUnsafeChanged is raised.
                    if (Configuration.AtosMessengerInstance != null)
                    {
                        string messengerToken = null;

                        if (Configuration.IsAtosSlave)
                        {
                            messengerToken = isUnsafe ? "{E6E40381-5606-47A9-9978-6C0416522616}" : "{F59BAEFD-A493-4D45-BC94-9AAEFE3A3669}";
                        }
                        else
                        {
                            messengerToken = isUnsafe ? "{9EAE2494-8E47-49FF-B702-DE7987A519FA}" : "{93708DE6-3488-4EB4-B4CF-5B214A9E3D9D}";
                        }

                        Configuration.AtosMessengerInstance.Send(new NotificationMessage(messengerToken));
                    }
                }
            }
        }

        /// <summary>
        ///     Gets flag that indicates, controller monitors, that is main creation measure process
        /// </summary>
        public bool MainMeasurementCreatingProcess { get; set; }

        /// <summary>
        ///     Gets measurement id
        /// </summary>
        public string MeasurementId { get; private set; }

        /// <summary>
        ///     Gets instance of module controller
        /// </summary>
        public IModuleController ModuleControllerInstance { get; private set; }

        /// <summary>
        ///     Gets or sets flag that indicates showing of dialogs
        /// </summary>
        public bool NoDialogs { get; set; }

        /// <summary>
        ///     Gets flag that indicates avoiding of measurement action after tr measures change
        /// </summary>
        public bool NoReactionOnTrVoltageChanges { get; private set; }

        /// <summary>
        ///     Gets displayed transformer configuration, cunfigured in module settings
        /// </summary>
        public string TransformerConfiguration { get; private set; }

        /// <summary>
        ///     Gets current selected vector group type
        /// </summary>
        public int VectorGroupType { get; private set; }

        /// <summary>
        ///     Gets current voltage values
        /// </summary>
        public List<string> VoltageValuesFull { get; private set; }

        /// <summary>
        ///     Gets lazy source for winding system selection dictionary where key is winding system
        /// </summary>
        public Lazy<IDictionary<WindingSystem, string>> WSSelectionSource { get; private set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Raises NoReactOnVoltageChangesChanged only on a real change. InitializeMeasurementAsync
        /// and CreateNewTrafoCheckAsync set it to true. Within this class only the
        /// incompatible-profile exit of InitializeMeasurementAsync sets it back to false.
        /// </summary>
        public void AvoidReactionOnVoltageChanges(bool avoid)
        {
            if (NoReactionOnTrVoltageChanges != avoid)
            {
                log.Info($"Set reaction to voltage changes: {avoid}");
                NoReactionOnTrVoltageChanges = avoid;
                NoReactOnVoltageChangesChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Handles a device reading for a vector group that is still marked '?'. It stops the
        /// driver, asks whether to accept the reported group and, on Yes, saves it, replaces its
        /// relay configs and notifies the views. Returns true only when the group was updated.
        /// Returns false when the group already had a description, the user said No, or validation
        /// failed.
        /// </summary>
        public async Task<bool> CheckAndUpdateVectorGroupsAsync(string value, IDriverBase driver)
        {
            log.Info("Checking vector group value (" + value + ")");

            try
            {
                VectorGroup vectorGroup;

                using (var context = new ToolboxDatabaseEntities())
                {
                    // Looks the group up by the key of the selected caption, so
                    // SetCurrentSelectedVGCaption must have run before this call.
                    vectorGroup = await context.VectorGroups.FindAsync(CurrentSelectedVGCaption.Key);

                    log.Info($"Checking vector group id {vectorGroup.Id}, value {vectorGroup.VectorGroupDescription}");

                    //if the vg is not set, set it to current
                    if (vectorGroup.VectorGroupDescription == "?")
                    {
                        // The driver is stopped on a worker thread, so the awaiting caller is not
                        // blocked while the device stops.
                        await Task.Run(() => { driver.StopMeasure(); });

                        // The reported group is the fifth comma-separated field. For example,
                        // 'a,b,c,d, Dyn5 ,x' gives newValue 'Dyn5'. With fewer than five fields
                        // this throws IndexOutOfRangeException, which the catch below does not
                        // handle.
                        var newValue = value.Split(',')[4].Trim();

                        var result = MessageBoxResult.None;
                        var question = string.Format(CultureInfo.InvariantCulture, StaticUi.CHANGE_VECTOR_GROUP_DIALOG, newValue);

                        // The question box is shown on the UI thread through the dispatcher, and
                        // result is read only after that call has completed.
                        await ExtendedDispatcher.RunAsync(() =>
                        {
                            result = MessageBoxFactory.ShowQuestion(question, MessageBoxButton.YesNo);
                        });

                        if (result == MessageBoxResult.Yes)
                        {
                            vectorGroup.VectorGroupDescription = newValue;
                            // Every '?' in the caption is replaced. For example, 'HV-LV ?' becomes
                            // 'HV-LV Dyn5'.
                            vectorGroup.Caption = vectorGroup.Caption.Replace("?", newValue);
                            log.Info("Changing vector group ? to " + newValue);
                            vectorGroup.LastChangeTime = DateTime.Now;

                            // The new description is saved before the relay configs are touched,
                            // so the group stays updated even if a later step throws.
                            await LongTimeoutSaver.SaveAsync(context);

                            //check to remove vg relai configs, if already exist for current vector group, because the data are not valid anymore
                            log.Info($"Checking VG relai configs for vector group id {vectorGroup.Id}");

                            var vgRelaisConfigs = context.VGRelaisConfigs.Where(x => x.VectorGroupId == vectorGroup.Id);

                            if (vgRelaisConfigs != null && vgRelaisConfigs.Count() > 0)
                            {
                                log.Info($"Found {vgRelaisConfigs.Count()} configs. Objects will be removed from the database");
                                // Count() sends a new query on each call. The stale rows are then
                                // deleted in their own save, before DbHelper adds configs for the
                                // new group.
                                context.VGRelaisConfigs.RemoveRange(vgRelaisConfigs);
                                await LongTimeoutSaver.SaveAsync(context);
                            }
                            else
                            {
                                log.Info("No existing VG configs found...");
                            }

                            //add relay config base on phase count
                            await DbHelper.CreateRelayConfigurationsAsync(vectorGroup);

                            // Reloads the group from the database so the tracked entity matches
                            // what was stored by the previous steps before the update messages go
                            // out.
                            await context.Entry(vectorGroup).ReloadAsync();

                            await ExtendedDispatcher.RunAsync(() =>
                            {
                                // The same update message goes to the module's messenger and to
                                // this tab's messenger. A navigation Update for the current
                                // profile then refreshes the profile view, all on the UI thread.
                                var msg = new InternalMessage<Actions>(ModuleControllerInstance.CurrentId, Actions.UpdateVectorGroups);

                                ModuleControllerInstance.ModuleMessenger.Send(msg);
                                ControllerMessenger.Send(msg);

                                Messenger.Default.Send(new NavigationMessage(this, ModuleControllerInstance.CurrentProfile, null, NavigationTarget.Profile, NavigationAction.Update));
                            });

                            return true;
                        }
                    }
                }

                // Reached when the group already had a description or the user did not answer Yes.
                return false;
            }
            catch (DbEntityValidationException exc)
            {
                // Validation errors are shown in an error dialog and reported as false. Any other
                // exception passes to the caller.
                Messenger.Default.Send(new ErrorDialogMessage(Peldetix.Toolbox.Database.Common.Helpers.GetValidationErrorMessage(exc)));
                return false;
            }
        }

        /// <summary>
        /// Stores the relay configuration reported for one phase of the selected vector group. A
        /// phase with no row gets a new one. An existing row is filled only when its configuration
        /// is empty, so a stored value is never overwritten here. VGRelaisUpdated is raised at the
        /// end, including after a validation failure.
        /// </summary>
        public async Task CheckAndUpdateVGRelaisConfigsAsync(string value)
        {
            log.Info("Checking and updating vg relay configuration (" + value + ")");

            try
            {
                // Field 1 is the phase and field 6 is the relay configuration. For example,
                // 'x,a,2,3,4,5,R1' gives phase 'a', stored as 'A', and configuration 'R1'. With
                // fewer than seven fields this throws IndexOutOfRangeException.
                var valueArray = value.Split(',');

                using (var context = new ToolboxDatabaseEntities())
                {
                    var vectorGroup = await context.VectorGroups.FindAsync(CurrentSelectedVGCaption.Key);

                    // Loads the group's configs explicitly so the phase filter below runs over
                    // that loaded collection.
                    await context.Entry(vectorGroup).Collection(x => x.VGRelaisConfigs).LoadAsync();
                    // Phases are compared without regard to case, which matches storing them in
                    // upper case when a row is inserted.
                    var vgRelaisConfig = vectorGroup.VGRelaisConfigs.Where(rc => rc.Phase.Equals(valueArray[1], StringComparison.OrdinalIgnoreCase));

                    // The new config is added to the context, so the save below inserts it.
                    if (!vgRelaisConfig.Any())
                    {
                        //relai was not set initially, create it
                        var newRelaisConfig = new VGRelaisConfig
                        {
                            VectorGroup = vectorGroup,
                            Phase = valueArray[1].ToUpperInvariant(),
                            RelaisConfig = valueArray[6],
                            LastChangeTime = DateTime.Now,
                            Guid = Guid.NewGuid()
                        };
                        context.VGRelaisConfigs.Add(newRelaisConfig);
                    }
                    else
                    {
                        //relai already exist, update it
                        var relaisConfig = vgRelaisConfig.First();

                        if (string.IsNullOrEmpty(relaisConfig.RelaisConfig))
                        {
                            relaisConfig.RelaisConfig = valueArray[6];
                            relaisConfig.LastChangeTime = DateTime.Now;
                        }
                    }

                    await LongTimeoutSaver.SaveAsync(context);

                    // Only this tab's messenger is told to reload relay configs, and only after
                    // the save succeeded.
                    ControllerMessenger.Send(new InternalMessage<Actions>(ModuleControllerInstance.CurrentId, Actions.UpdateVGRelaisConfigs));
                }
            }
            catch (DbEntityValidationException exc)
            {
                Messenger.Default.Send(new ErrorDialogMessage(Peldetix.Toolbox.Database.Common.Helpers.GetValidationErrorMessage(exc)));
            }

            // Also raised after a validation failure, because the catch above swallows it.
            VGRelaisUpdated?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        ///     Creates new instance of trafo check with default values
        /// </summary>
        public TrafoCheck CreateNewTrafoCheck()
        {
            // The check is built but not added to any context. Text fields are empty strings
            // rather than null, both timestamps use local time, and
            // ModuleControllerInstance.CurrentProfile must be set.
            var trafoCheck = new TrafoCheck
            {
                AddInfoRelativeHumidity = string.Empty,
                AddInfoTemperature = string.Empty,
                OperatorFirstName = string.Empty,
                OperatorSurname = string.Empty,
                Date = DateTime.Now,
                Guid = Guid.NewGuid(),
                ProfileId = ModuleControllerInstance.CurrentProfile.Id,
                LastChangeTime = DateTime.Now
            };

            return trafoCheck;
        }

        /// <summary>
        ///     Sends tab close event
        /// </summary>
        public void FireCloseTab()
        {
            CloseTab?.Invoke(this, EventArgs.Empty);
        }

        public void FireFocuseTab()
        {
            FocuseTab?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Adds a turn-ratio header to CurrentTrafoCheck, then one empty TRResult for every pair of
        /// setup taps from the group's two winding systems and for every limb. Returns false when
        /// the user cancels or when the slave skip applies. Cancellation while rows are built
        /// throws OperationCanceledException out of this method, after the finally block has reset
        /// the state.
        /// </summary>
        public async Task<bool> GenerateTurnRatioMeasurementsAsync(VectorGroup vectorGroup, bool sendUpdateMessage, bool askRewriteOrNew)
        {
            log.Info("Generating turn ration measurement data...");

            try
            {
                var createNewTRHeader = false;

                // The question is asked only when dialogs are allowed and the caller requests it.
                // Cancel stops before any state changes. No deletes the newest header before the
                // new one is added. Yes, or no answer at all, keeps it.
                if (!NoDialogs && askRewriteOrNew)
                {
                    var question = PreserveCurrentMeasurementDialog();

                    if (question == MessageBoxResult.Cancel)
                    {
                        return false;
                    }

                    if (question == MessageBoxResult.No)
                    {
                        createNewTRHeader = true;
                    }
                }

                using (var cancelationTokenSource = new CancellationTokenSource())
                {
                    var cancellationToken = cancelationTokenSource.Token;

                    // While generation runs, a CancelGeneratingMeasurements message on this tab's
                    // messenger cancels the token. The finally block unregisters every
                    // InternalMessage<Actions> handler of this controller, not just this one.
                    ControllerMessenger.Register<InternalMessage<Actions>>(this, message =>
                    {
                        if (message.Content == Actions.CancelGeneratingMeasurements)
                        {
                            cancelationTokenSource.Cancel();
                        }
                    });

                    IsGeneratingMeasurements = true;

                    if (createNewTRHeader)
                    {
                        // Runs in its own context and finishes before this method's context is
                        // created.
                        await RemoveLastTrMeasurementAsync();
                    }

                    using (var context = new ToolboxDatabaseEntities())
                    {
                        // Together with avoidGenerateTrResult, this makes a slave's first
                        // generation do nothing when its supplied check already has headers. The
                        // flag is cleared so the next call proceeds.
                        var trHeaderCleared = await context.TRHeaders.CountAsync(h => h.TrafoCheckId == CurrentTrafoCheck.Id);

                        if (avoidGenerateTrResult && trHeaderCleared > 0)
                        {
                            avoidGenerateTrResult = false;

                            return false;
                        }

                        // The header is saved and reloaded before any result is built, because
                        // every result references header.Id.
                        var header = GetTrHeader();

                        context.TRHeaders.Add(header);

                        await LongTimeoutSaver.SaveAsync(context);

                        context.Entry(header).Reload();

                        // Both winding systems are loaded eagerly because the combination lookup
                        // reads WSystem from each of them.
                        var selectedVectorGroup = await context.VectorGroups
                            .Include(x => x.WindingSystem)
                            .Include(x => x.WindingSystem_1)
                            .SingleAsync(v => vectorGroup.Id == v.Id);

                        var vg = selectedVectorGroup;
                        // combi.Limbs sets how many results are made per tap pair, and Phases[j]
                        // gives each result its phase name.
                        var combi = ProfilTypes.GetWindingCombination(vg.WindingSystem.WSystem, vg.WindingSystem_1.WSystem);

                        // Rows made = taps on the first system × taps on the second system ×
                        // limbs. For example, 5 and 1 taps with 3 limbs give 15 results.
                        var setupTapsRef = context.SetupTaps.Where(st => st.WindingSystemId == vg.WindingSystemId);

                        List<TRResult> resultList = new List<TRResult>();

                        foreach (var setupTap in setupTapsRef)
                        {
                            foreach (var setupTap1 in await context.SetupTaps.Where(st => st.WindingSystemId == vg.WindingSystemId1).ToListAsync())
                            {
                                for (var j = 0; j < combi.Limbs; j++)
                                {
                                    // Measured values start as NaN or empty strings so unmeasured
                                    // rows differ from zero readings. Only the nominal test
                                    // voltage is copied from the group.
                                    var result = new TRResult
                                    {
                                        TRHeaderId = header.Id,
                                        VectorGroupId = vg.Id,
                                        SetupTapId = setupTap.Id,
                                        SetupTapId1 = setupTap1.Id,
                                        Phase = ProfilTypes.Phases[j].ToString(),
                                        Guid = Guid.NewGuid(),
                                        LastChangeTime = DateTime.Now,
                                        UTestNom = vg.TRUTest,
                                        UTestAct = float.NaN,
                                        Angle = string.Empty,
                                        AngleValue = float.NaN,
                                        Current = string.Empty,
                                        CurrentValue = float.NaN,
                                        RatioMeas = string.Empty,
                                        RatioMeasValue = float.NaN,
                                        RelaisConfig = string.Empty
                                    };

                                    // Checked once per row. Throwing here leaves the already saved
                                    // header in place and skips the bulk insert.
                                    if (cancellationToken.IsCancellationRequested)
                                    {
                                        cancellationToken.ThrowIfCancellationRequested();
                                    }

                                    resultList.Add(result);
                                }
                            }
                        }

                        // The bulk helper runs on a worker thread. It is skipped when no row was
                        // built, for example when either winding system has no setup taps.
                        if (resultList.Count > 0)
                        {
                            //save bulk insert
                            await Task.Run(() => Peldetix.Toolbox.Database.Common.Helpers.BulkSaveTrResults(context, resultList));
                        }

                        // Views on this tab reload turn-ratio data. The new-header notification
                        // goes to both messengers only when the caller asks for it.
                        ControllerMessenger.Send(new InternalMessage<Actions>(ModuleControllerInstance.CurrentId, Actions.LoadTurnRatioData));

                        if (sendUpdateMessage)
                        {
                            var message = new NotificationMessage<TRHeader>(this, header, "{F48EEFB4-C342-4FC4-A1E7-E8D472E0F738}");

                            ControllerMessenger.Send(message);
                            Messenger.Default.Send(message);
                        }

                        try
                        {
                            // Saves any remaining changes. On failure the whole trafo check is
                            // removed and cleared, validation errors are shown, cancellation is
                            // swallowed, and any other error is rethrown wrapped with the same
                            // message.
                            await LongTimeoutSaver.SaveAsync(context);
                        }
                        catch (Exception exc)
                        {
                            await TrafoCheckDataHandler.RemoveTrafoCheckAsync(CurrentTrafoCheck);
                            SetCurrentTrafoCheck(null);

                            var ex = exc as DbEntityValidationException;

                            if (ex != null)
                            {
                                var errorMessage = Peldetix.Toolbox.Database.Common.Helpers.GetValidationErrorMessage(ex);
                                Messenger.Default.Send(new ErrorDialogMessage(errorMessage));
                            }
                            else if (exc is OperationCanceledException == false)
                            {
                                throw new Exception(exc.Message, exc);
                            }
                        }
                    }
                }
            }
            finally
            {
                // Runs on every exit from the try, including the early returns and exceptions, so
                // the generating flag and the cancel handler never outlive the call.
                IsGeneratingMeasurements = false;
                ControllerMessenger.Unregister<InternalMessage<Actions>>(this);
            }

            return true;
        }

        /// <summary>
        /// async void: exceptions from these steps are not observed by the caller. The profile
        /// check result stops creation only in turn-ratio mode.
        /// </summary>
        public async void InitializeMeasurementAsync()
        {
            // Voltage-change reactions stay suppressed for the whole creation run. Within this
            // method, only the incompatible-profile exit restores them.
            AvoidReactionOnVoltageChanges(true);

            MainMeasurementCreatingProcess = true;

            // The compatibility check returns false for modes it has no case for, such as CAPO and
            // CT. Here those modes still go on to creation.
            if (!await GetCheckCurrentProfileTaskAsync() && Configuration.Mode == ConfigurationMode.TurnRatio)
            {
                AvoidReactionOnVoltageChanges(false);
                MainMeasurementCreatingProcess = false;
                return;
            }
            await CreateMesurementAsync();
        }

        public void ResetStatusText()
        {
            // Goes through SetStatus, so StatusChanged is raised only if the status was not
            // already the default.
            SetStatus(DEFAULT_STATUS);
        }

        public void SetCurrentConfigurationMode(ConfigurationMode mode)
        {
            CurrentConfigurationMode = mode;
        }

        /// <summary>
        ///     Invokes when vg changed
        /// </summary>
        public void SetCurrentSelectedVGCaption(KeyValuePair<int, string> value)
        {
            // The caption is stored first and its text is then parsed for the winding system.
            // WindingSystemSelectionChanged is therefore raised before
            // CurrentSelectedVGCaptionChanged, and a parse error stops both events.
            CurrentSelectedVGCaption = value;

            SetCurrentWindingSystemSelection(value.Value);
            CurrentSelectedVGCaptionChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        ///     Sets new <see cref="CurrentTrafoCheck" /> and sends notification event
        /// </summary>
        public void SetCurrentTrafoCheck(TrafoCheck trafoCheck)
        {
            // Compares references, so passing the current instance again raises nothing. Passing
            // null clears the check and notifies.
            if (CurrentTrafoCheck != trafoCheck)
            {
                CurrentTrafoCheck = trafoCheck;
                TrafoCheckChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Parses the text before the first space as 'label:number'. For example, 'WS:2 HV' gives
        /// 'WS:2', then '2', then WS value 2. No ':' throws IndexOutOfRangeException, and a
        /// non-numeric value throws FormatException before the event.
        /// </summary>
        public void SetCurrentWindingSystemSelection(string wsExpression)
        {
            var wsKeyPart = wsExpression.Split(' ')[0];
            var value = wsKeyPart.Split(':')[1];
            var result = short.Parse(value.Trim());

            CurrentWindingSystemSelection = (DataAdapter.DataAdapter.WS)result;
            WindingSystemSelectionChanged?.Invoke(this, EventArgs.Empty);
        }

        public void SetStatus(string status)
        {
            // Compared by string value. Equal text is ignored, so nothing is logged or raised.
            if (status != CurrentStatus)
            {
                log.Info("Status set to " + status);
                CurrentStatus = status;
                StatusChanged?.Invoke(this, new MeasurementStatusEventArgs(CurrentStatus));
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Asks through a Yes/No/Cancel dialog message whether to keep the current measurement. The
        /// answer comes back only if a receiver runs the callback before Send returns. Otherwise
        /// None is returned, which both callers handle as they handle Yes.
        /// </summary>
        private static MessageBoxResult PreserveCurrentMeasurementDialog()
        {
            var msgResult = MessageBoxResult.None;

            var question = new QuestionDialogMessage(StaticUi.SAVE_CURRENT_MEASUREMENT_QST, dialogResult => { msgResult = dialogResult; }, MessageBoxButton.YesNoCancel);

            Messenger.Default.Send(question);

            return msgResult;
        }

        /// <summary>
        ///     Trying to create measurement instance
        /// </summary>
        private async Task CreateMesurementAsync()
        {
            // Decides between reopening the profile's newest trafo check and creating a new one.
            // The user is asked only when the newest check is recent and holds data for the
            // current mode.
            log.Info("Creating measurement...");

            using (var context = new ToolboxDatabaseEntities())
            {
                // All checks in the query share one ProfileId, so there is at most one group.
                // check is therefore the newest check by Date, or null when the profile has none.
                var query = context.TrafoChecks.Where(tc => tc.ProfileId == ModuleControllerInstance.CurrentProfile.Id)
                    .GroupBy(tc => tc.ProfileId)
                    .Select(g => g.OrderByDescending(tc => tc.Date).FirstOrDefault());

                var check = query.FirstOrDefault();

                //check, if profile has no checks
                if (check == null)
                {
                    await CreateNewTrafoCheckAsync(context);
                }
                else
                {
                    // A check can be reopened only if its Date is within MaxEditDaysCount days of
                    // now. With 7 days, a check from 3 days ago qualifies, while one from 10 days
                    // ago leads straight to a new check.
                    var days = Settings.Default.MaxEditDaysCount;
                    var dateCheckFlag = check.Date >= DateTime.Now.AddDays(-days);
                    var checkIsNotEmpty = false;

                    // Each mode loads only its own header collections to judge whether the check
                    // holds data. In turn-ratio mode a slave never counts the check as filled, so
                    // it always creates a new one. Modes without a case leave checkIsNotEmpty
                    // false.
                    switch (Configuration.Mode)
                    {
                        case ConfigurationMode.TurnRatio:
                            await context.Entry(check).Collection(c => c.TRHeaders).LoadAsync();
                            checkIsNotEmpty = check.TRHeaders.Count > 0 && Configuration.IsAtosSlave == false;
                            break;

                        case ConfigurationMode.WindingResistance:
                            await context.Entry(check).Collection(c => c.WRHeaders).LoadAsync();
                            checkIsNotEmpty = check.WRHeaders.Count > 0;
                            break;

                        case ConfigurationMode.CAPO:
                            await context.Entry(check).Collection(c => c.CAPOHeaders).LoadAsync();
                            checkIsNotEmpty = check.CAPOHeaders.Count > 0;
                            break;

                        case ConfigurationMode.CT:
                            await context.Entry(check).Collection(c => c.CTHeaders).LoadAsync();
                            checkIsNotEmpty = check.CTHeaders.Count > 0;
                            break;

                        case ConfigurationMode.ATOS:
                            await context.Entry(check).Collection(c => c.TRHeaders).LoadAsync();
                            await context.Entry(check).Collection(c => c.WRHeaders).LoadAsync();
                            checkIsNotEmpty = check.WRHeaders.Count > 0 || check.TRHeaders.Count > 0;
                            break;
                    }

                    if (dateCheckFlag && checkIsNotEmpty)
                    {
                        // The age is passed as whole days plus leftover hours. For example, 2.5
                        // days shows 2 days and 12 hours.
                        var ts = DateTime.Now - check.Date;
                        var ageDays = ts.Days;
                        var hours = ts.Hours;

                        var msgResult = MessageBoxResult.None;
                        var view = new OpenOrCreateCheckDialogView(ageDays, hours);

                        // msgResult is read right after Send, so it is set only if the dialog's
                        // callback runs during Send. If it stays None, no case below matches and
                        // nothing happens.
                        Messenger.Default.Send(new CustomContentDialog("", new Size(500, 200), view, (parameters) =>
                        {
                            msgResult = (MessageBoxResult)parameters[0];
                        }));

                        // Yes creates a new check, No reopens the check that was found, and Cancel
                        // closes the tab.
                        switch (msgResult)
                        {
                            case MessageBoxResult.Yes:
                                await CreateNewTrafoCheckAsync(context);
                                break;

                            case MessageBoxResult.No:
                                OpenTrafoCheckAction(check);
                                break;

                            case MessageBoxResult.Cancel:
                                FireCloseTab();
                                break;
                        }
                    }
                    else
                    {
                        await CreateNewTrafoCheckAsync(context);
                    }
                }
            }
        }

        private async Task CreateNewTrafoCheckAsync(ToolboxDatabaseEntities context)
        {
            // Creates or adopts a trafo check, makes it current, then sets up data for the mode.
            // Voltage-change reactions are suppressed again here and stay so on every exit.
            log.Info("Creating trafo check...");
            AvoidReactionOnVoltageChanges(true);

            var question = MessageBoxResult.None;
            // With a check already open, the user is asked first. Cancel aborts, No deletes the
            // open check from the database, and Yes or no answer keeps it stored while the new one
            // replaces it as current.
            if (CurrentTrafoCheck != null)
            {
                question = PreserveCurrentMeasurementDialog();
            }

            if (question == MessageBoxResult.Cancel) return;

            var profile = ModuleControllerInstance.CurrentProfile;

            if (question == MessageBoxResult.No)
            {
                await TrafoCheckDataHandler.RemoveTrafoCheckAsync(CurrentTrafoCheck);
                SetCurrentTrafoCheck(null);
            }

            // A slave uses the check supplied in the configuration and neither adds nor saves it.
            // Otherwise a fresh check is saved, reloaded and opened through a navigation message.
            var tc = Configuration.IsAtosSlave ? Configuration.TrafoCheckObject : CreateNewTrafoCheck();

            if (Configuration.IsAtosSlave)
            {
                // Makes the next turn-ratio generation skip when the supplied check already has
                // headers.
                avoidGenerateTrResult = true;
            }
            else
            {
                context.TrafoChecks.Add(tc);
                await LongTimeoutSaver.SaveAsync(context);
                context.Entry(tc).Reload();

                Messenger.Default.Send(new NavigationMessage(profile, tc, NavigationTarget.Profile, NavigationAction.Open));
            }

            SetCurrentTrafoCheck(tc);

            switch (Configuration.Mode)
            {
                case ConfigurationMode.TurnRatio:
                    // Turn-ratio mode needs exactly one vector group of the profile whose second
                    // winding system has WS equal to 2. Single throws when there is none or more
                    // than one.
                    var vectorGroup = context.VectorGroups.Where(v => v.ProfileId == profile.Id)
                        .Single(v => v.WindingSystem_1.WS == 2);

                    // Generated without an update message and without a question. The skip flag is
                    // cleared afterwards whether or not generation used it.
                    await GenerateTurnRatioMeasurementsAsync(vectorGroup, false, false);
                    avoidGenerateTrResult = false;

                    //set the connection state to true, becouase atos automatically opens connection to measurement module and expects measured data on response
                    IsConnected = true;

                    break;

                case ConfigurationMode.WindingResistance:
                    //set the connection state to true, becouase atos automatically opens connection to measurement module and expects measured data on response
                    IsConnected = true;
                    break;

                case ConfigurationMode.CAPO:
                    //set the connection state to true, becouase atos automatically opens connection to measurement module and expects measured data on response
                    IsConnected = true;
                    break;

                // Other modes, such as ATOS and CT, leave the connection state unchanged here.
                default:
                    break;
            }
        }

        private async Task<bool> GetCheckCurrentProfileTaskAsync()
        {
            // Returns true for winding resistance and ATOS, and in turn-ratio mode only when the
            // profile has at least one vector group. Every other mode yields false.
            var isCompatible = false;

            switch (Configuration.Mode)
            {
                case ConfigurationMode.TurnRatio:
                    using (var context = new ToolboxDatabaseEntities())
                    {
                        var trafoProfile = await context.Profiles
                            .Include(x => x.VectorGroups)
                            .FirstOrDefaultAsync(p => p.Id == ModuleControllerInstance.CurrentProfile.Id);

                        if (trafoProfile == null)
                        {
                            // A profile id that is not in the database throws instead of returning
                            // false.
                            throw new ArgumentNullException(nameof(trafoProfile));
                        }

                        isCompatible = trafoProfile.VectorGroups.Count >= 1;
                    }

                    break;

                case ConfigurationMode.WindingResistance:
                    isCompatible = true;
                    break;

                case ConfigurationMode.ATOS:
                    isCompatible = true;
                    break;

            }

            log.Info($"Profile compatibility check result: {isCompatible}");
            return isCompatible;
        }

        private TRHeader GetTrHeader()
        {
            // Builds an unsaved header for CurrentTrafoCheck, which must not be null. Its text
            // fields start empty, and both timestamps use local time.
            return new TRHeader
            {
                Date = DateTime.Now,
                DeviceName = string.Empty,
                DeviceSerial = string.Empty,
                Testvoltage = string.Empty,
                TrafoCheckId = CurrentTrafoCheck.Id,
                LastChangeTime = DateTime.Now,
                Guid = Guid.NewGuid(),
                Remarks = string.Empty
            };
        }

        private void InitializeWsSelectionSource()
        {
            // The profile id is read only when the Lazy value is first requested, so it uses the
            // profile that is current at that moment.
            WSSelectionSource = new Lazy<IDictionary<WindingSystem, string>>(() => SelectionDataFactory.WindingSystemSelectionSource(ModuleControllerInstance.CurrentProfile.Id));
        }

        private async void ModuleControllerInstance_ModuleClosingAsync(object sender, EventArgs e)
        {
            // async void event handler. It closes the tab, then runs the shared cleanup, and
            // exceptions from the cleanup are not returned to the module controller.
            log.Info("Module closing action...");

            FireCloseTab();

            await OnTabClosedAsync();
        }

        public async Task OnTabClosedAsync()
        {
            // Cleanup detaches the module events, drops the connection, and deletes the current
            // trafo check if it has no headers of any kind. Later calls return at once.
            if (isTabClosing)
            {
                return;
            }

            isTabClosing = true;

            if (ModuleControllerInstance != null)
            {
                ModuleControllerInstance.ModuleClosing -= ModuleControllerInstance_ModuleClosingAsync;
                ModuleControllerInstance.VoltageValuesListChanged -= ModuleControllerInstance_VoltageValuesListChanged;
            }

            if (IsConnected)
            {
                // Setting it through the property raises ConnectionStateChanged with false for any
                // listeners.
                IsConnected = false;
            }

            if (CurrentTrafoCheck != null)
            {
                using (var context = new ToolboxDatabaseEntities())
                {
                    // Loads all four header collections in one query so emptiness is judged across
                    // every measurement type.
                    var trafoCheck = await context.TrafoChecks
                        .Include(x => x.TRHeaders)
                        .Include(x => x.WRHeaders)
                        .Include(x => x.CAPOHeaders)
                        .Include(x => x.CTHeaders)
                        .SingleOrDefaultAsync(tc => tc.Id == CurrentTrafoCheck.Id);

                    if (trafoCheck == null)
                    {
                        // The current check must still exist in the database. If it is gone, this
                        // throws instead of finishing the cleanup.
                        throw new ArgumentNullException($"TrafoCheck {CurrentTrafoCheck.Date} could not be found.");
                    }

                    if (trafoCheck.TRHeaders.Count < 1 && trafoCheck.WRHeaders.Count < 1 && trafoCheck.CAPOHeaders.Count < 1 && trafoCheck.CTHeaders.Count < 1)
                    {
                        await TrafoCheckDataHandler.RemoveTrafoCheckAsync(trafoCheck);
                        // Assigned directly, so TrafoCheckChanged is not raised here, unlike
                        // SetCurrentTrafoCheck(null).
                        CurrentTrafoCheck = null;
                    }
                }
            }
        }

        private void OpenTrafoCheckAction(TrafoCheck tc)
        {
            // Reopens an existing check: it becomes current, this tab is asked to load turn-ratio
            // data, and the connection is marked open.
            log.Info($"Opening trafo check id: {tc.Id}");

            //set the trafo check
            SetCurrentTrafoCheck(tc);
            var message = new InternalMessage<Actions>(CurrentId, Actions.LoadTurnRatioData);
            ControllerMessenger.Send(message);

            //set the connection state to true, becouase atos automatically opens connection to measurement module and expects measured data on response
            IsConnected = true;
        }

        private async Task RemoveLastTrMeasurementAsync()
        {
            // Deletes the newest turn-ratio header of the current check in a separate context. The
            // removed header is then announced on both messengers under a fixed token for
            // receivers registered on it.
            log.Info("Removing last tr measurement...");

            using (var context = new ToolboxDatabaseEntities())
            {
                // Removes the most recently created header of the check; FirstAsync throws if the
                // check has none.
                var header = await context.TRHeaders.Where(h => h.TrafoCheckId == CurrentTrafoCheck.Id).OrderByDescending(h => h.Id).FirstAsync();

                context.TRHeaders.Remove(header);

                await LongTimeoutSaver.SaveAsync(context);

                var message = new NotificationMessage<TRHeader>(header, "{34AC190F-99AA-406B-8613-F8D23BFB495E}");

                ControllerMessenger.Send(message);
                Messenger.Default.Send(message);
            }
        }

        /// <summary>
        /// Invokes, when safe/unsafe switch changes
        /// </summary>
        public void SetSecurityMode(bool isUnsafe, bool isEmergency)
        {
            // Emergency is applied before unsafe, so IsEmergencyChanged comes before
            // SafeUnsafeChanged and the external notification. Each is raised only when its own
            // value changed.
            IsEmergency = isEmergency;
            IsUnsafe = isUnsafe;
        }

        #endregion
    }
}
