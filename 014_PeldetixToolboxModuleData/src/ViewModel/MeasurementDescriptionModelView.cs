/*
 * Backs a WPF panel that shows and edits one selected trafo check: vector group captions, relay
 * configurations, remarks, a pass/fail/other/none result and a device header. Navigation messages
 * from the default messenger drive it. An Update for a measurement type enables the panel and
 * loads the given profile and check, while close, remove and reset messages clear it. Loading runs
 * a background query, fills CaptionExpression and selects its first entry. The class's own
 * PropertyChanged handler catches that selection, broadcasts the chosen group and winding system,
 * and loads relay configs. The result flag setters and the save command write straight to the
 * database through short-lived contexts.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using MahApps.Metro.Controls;
using Peldetix.Toolbox.Component.Dialog;
using Peldetix.Toolbox.Database;
using Peldetix.Toolbox.Database.Entities;
using Peldetix.Toolbox.Database.QueryHelpers;
using Peldetix.Toolbox.Library.Data;
using Peldetix.Toolbox.Library.Helpers;
using Peldetix.Toolbox.Library.MVVM;
using Peldetix.Toolbox.Library.MVVM.CommonMessages;
using Peldetix.Toolbox.Library.MVVM.Extended;
using Peldetix.Toolbox.Module.Data.Common;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data.Entity;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;

namespace Peldetix.Toolbox.Module.Data.ViewModel
{
    /// <summary>
    /// View model describing the selected trafo check measurement.
    /// </summary>
    /// <seealso cref="GalaSoft.MvvmLight.ViewModelBase" />
    internal class MeasurementDescriptionModelView : ViewModelBase
    {
        #region ResultString
        /// <summary>
        /// Stored values of a trafo check's Pass column. Reads compare against them
        /// case-insensitively, and writes use these exact strings.
        /// </summary>
        private const string FAIL = "fail";
        private const string NONE = "none";
        private const string OTHER = "other";
        private const string PASS = "pass";
        #endregion ResultString
        #region Fields

        private readonly Common.DataModuleController controller;

        /// <summary>
        /// True only after DescriptionExpression changes outside a load; the save command also
        /// needs a loaded check.
        /// </summary>
        private bool descriptionCanBeSaved = false;

        private string descriptionExpression;

        /// <summary>
        /// Header row of the current measurement type, chosen in SetTrafoCheckProperties. It is
        /// dynamic because it comes from one of four header tables, so DeviceName and DeviceSerial
        /// are resolved at run time.
        /// </summary>
        private dynamic header;

        /// <summary>
        /// Set by the first result-calculated message after a load and reset to null whenever a new
        /// check is loaded, so each loaded check reloads at most once on such messages.
        /// </summary>
        private int? headerId;

        private bool isEnabled;

        private bool isExpanded;

        private string measurementHeader;

        private NavigationTarget measurementType;

        /// <summary>
        /// Profile whose vector groups or winding systems feed the captions; GetDescriptionsAsync
        /// re-reads it by id.
        /// </summary>
        private Profile profile;

        private bool resultFail;

        private bool resultNone;

        private bool resultOther;

        private bool resultPass;

        private int selectedVectorGroupId;

        private TrafoCheck trafoCheck;

        private string trafoCheckDescription;

        private KeyValuePair<int, string> vectorGroupSelection;

        private string vgRelaisConfig;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="MeasurementDescriptionModelView"/> class.
        /// </summary>
        public MeasurementDescriptionModelView()
        {
            // Design-time instances stop here, so the controller, messenger, commands and handlers
            // stay unset.
            if (IsInDesignModeStatic)
            {
                return;
            }

            this.controller = Common.DataModuleController.Instance;
            this.MessengerInstance = Messenger.Default;

            this.CaptionExpression = new ObservableCollection<KeyValuePair<int, string>>();
            // This runs before the save command exists, which SetSaveDescriptionCommandCanExecute
            // handles with its null-conditional call.
            this.SetSaveDescriptionCommandCanExecute(false);

            this.Mode = NavigationTarget.None;

            this.SaveDescriptionCommand = new RelayCommand(
                new Action(this.OnSaveDescriptionExecutedAsync),
                new Func<bool>(this.OnSaveDescriptionCanExecute));

            this.OpenTrafoCheckEditDialog = new RelayCommand(
                new Action(this.OnOpenTrafoCheckEditDialogExecuted),
                new Func<bool>(this.OnOpenTrafoCheckEditDialogCanExecute));

            this.InitializeMessenger();
            // The handler is attached after the setup above, so only later changes of the
            // selection or description reach it.
            this.PropertyChanged += this.MeasurementDescriptionModelView_PropertyChanged;

            // All four flags are still false at this point, so outside design mode Other and None
            // always start set. Each of these setters also starts a SetResultStatusAsync write
            // before any check is loaded.
            if (!this.Pass && !this.Fail && !this.Other && !this.None)
            {
                this.Other = true;
                this.None = true;
            }
        }

        /// <summary>
        /// Loads the given profile and check at once. Mode is still None here, so
        /// SetTrafoCheckProperties looks up no measurement header.
        /// </summary>
        public MeasurementDescriptionModelView(Profile profile, TrafoCheck trafoCheck)
            : this()
        {
            this.OnKeyValuePairReceived(new KeyValuePair<Profile, TrafoCheck>(profile, trafoCheck));
        }

        #endregion Constructors

        #region Events

        /// <summary>
        /// Raised at the end of every LoadDataAsync, also when the query returned nothing.
        /// </summary>
        public event EventHandler OnDataLoaded;

        #endregion Events

        #region Properties

        /// <summary>
        /// Captions keyed by vector group id. When the profile has no vector groups it holds a
        /// single key-0 entry, either for a winding system or '?' when there is neither.
        /// LoadDataAsync refills it and selects the first entry.
        /// </summary>
        public ObservableCollection<KeyValuePair<int, string>> CaptionExpression { get; }

        public string DescriptionExpression
        {
            get
            {
                return this.descriptionExpression;
            }
            set
            {
                this.descriptionExpression = value;
                this.RaisePropertyChanged(nameof(this.DescriptionExpression));
            }
        }

        /// <summary>
        /// Pass, Fail, Other and None mirror the stored result. Each setter acts only on a real
        /// change and then writes the flags back through SetResultStatusAsync.
        /// </summary>
        public bool Fail
        {
            get
            {
                return this.resultFail;
            }
            set
            {
                if (this.resultFail != value)
                {
                    this.resultFail = value;
                    this.RaisePropertyChanged(nameof(this.Fail));

                    this.SetResultStatusAsync();
                }
            }
        }

        /// <summary>
        /// Enabling also expands the panel and disabling collapses it; only navigation messages set
        /// this.
        /// </summary>
        public bool IsEnabled
        {
            get
            {
                return this.isEnabled;
            }
            private set
            {
                if (this.isEnabled != value)
                {
                    this.isEnabled = value;

                    this.RaisePropertyChanged(nameof(this.IsEnabled));

                    this.IsExpanded = this.isEnabled;
                }
            }
        }

        public bool IsExpanded
        {
            get
            {
                return this.isExpanded;
            }
            set
            {
                if (this.IsExpanded != value)
                {
                    this.isExpanded = value;
                    this.RaisePropertyChanged(nameof(this.IsExpanded));
                }
            }
        }

        public string MeasurementHeader
        {
            get
            {
                return this.measurementHeader;
            }
            private set
            {
                this.measurementHeader = value;
                this.RaisePropertyChanged(nameof(this.MeasurementHeader));
            }
        }

        /// <summary>
        /// Last navigation target received. SetTrafoCheckProperties uses it to pick the header
        /// table, so it must be set before a check is loaded.
        /// </summary>
        public NavigationTarget Mode
        {
            get
            {
                return this.measurementType;
            }
            private set
            {
                this.measurementType = value;
                this.RaisePropertyChanged(nameof(this.Mode));
            }
        }

        public bool None
        {
            get
            {
                return this.resultNone;
            }
            set
            {
                if (this.resultNone != value)
                {
                    this.resultNone = value;
                    this.RaisePropertyChanged(nameof(this.None));

                    this.SetResultStatusAsync();
                }
            }
        }

        public RelayCommand OpenTrafoCheckEditDialog { get; }

        public bool Other
        {
            get
            {
                return this.resultOther;
            }
            set
            {
                if (this.resultOther != value)
                {
                    this.resultOther = value;
                    this.RaisePropertyChanged(nameof(this.Other));

                    this.SetResultStatusAsync();
                }
            }
        }

        public bool Pass
        {
            get
            {
                return this.resultPass;
            }
            set
            {
                if (this.resultPass != value)
                {
                    this.resultPass = value;
                    this.RaisePropertyChanged(nameof(this.Pass));

                    this.SetResultStatusAsync();
                }
            }
        }

        /// <summary>
        /// Relay configurations of the selected vector group as 'phase config' pairs joined by ';'.
        /// </summary>
        public string RelaisConfigs
        {
            get
            {
                return this.vgRelaisConfig;
            }
            private set
            {
                this.vgRelaisConfig = value;

                this.RaisePropertyChanged(nameof(this.RelaisConfigs));
            }
        }

        public RelayCommand SaveDescriptionCommand { get; }

        public string TrafoCheckDescription
        {
            get
            {
                return this.trafoCheckDescription;
            }
            private set
            {
                this.trafoCheckDescription = value;
                this.RaisePropertyChanged(nameof(this.TrafoCheckDescription));
            }
        }

        /// <summary>
        /// Replaced by a freshly queried entity after each load and each save.
        /// </summary>
        public TrafoCheck TrafoCheckObj
        {
            get
            {
                return this.trafoCheck;
            }
            private set
            {
                this.trafoCheck = value;
                this.RaisePropertyChanged(nameof(this.TrafoCheckObj));
            }
        }

        /// <summary>
        /// No change check: every assignment, even of the same pair, runs the selection branch of
        /// the PropertyChanged handler.
        /// </summary>
        public KeyValuePair<int, string> VectorGroupSelection
        {
            get
            {
                return this.vectorGroupSelection;
            }
            set
            {
                this.vectorGroupSelection = value;
                this.RaisePropertyChanged(nameof(this.VectorGroupSelection));
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        ///     Performs application-defined tasks associated with
        ///     freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public override void Cleanup()
        {
            // The reset runs on the UI thread. TrafoCheckObj is cleared first, so the
            // VectorGroupSelection assignment makes the handler send a null check with key 0 and a
            // None winding system mode, and requery relay configs for id 0.
            ExtendedDispatcher.CheckBeginInvokeOnUI(() =>
            {
                this.TrafoCheckObj = null;
                this.CaptionExpression.Clear();
                this.VectorGroupSelection = new KeyValuePair<int, string>(0, string.Empty);

                this.DescriptionExpression = string.Empty;

                this.RelaisConfigs = string.Empty;

                this.TrafoCheckDescription = string.Empty;

                this.MeasurementHeader = string.Empty;

                this.Mode = NavigationTarget.None;
            });
        }

        /// <summary>
        /// Lazily yields 'phase config' lines for one vector group and skips empty configs. The
        /// context stays open until enumeration ends or the enumerator is disposed.
        /// </summary>
        internal static IEnumerable<string> GetRelaisConfigurations(int vectorGroupId)
        {
            using (var context = new ToolboxDatabaseEntities())
            {
                foreach (var voltageRelaisConfig in Database.Queries.CommonQuerys.GetVgRelaisConfigQuery(context, vectorGroupId))
                {
                    if (!string.IsNullOrEmpty(voltageRelaisConfig.RelaisConfig))
                    {
                        yield return string.Format(CultureInfo.InvariantCulture, "{0} {1}", voltageRelaisConfig.Phase, voltageRelaisConfig.RelaisConfig);
                    }
                }
            }
        }

        /// <summary>
        /// Empties the shown data before a new load, or when the trafo check itself is updated.
        /// Unlike Cleanup, it keeps TrafoCheckObj and Mode.
        /// </summary>
        private void ClearProperites()
        {
            this.CaptionExpression.Clear();
            // Writes the field rather than the property, so the PropertyChanged handler does not
            // run: no messages are sent and no relay query is made.
            this.vectorGroupSelection = new KeyValuePair<int, string>(0, string.Empty);
            this.DescriptionExpression = null;
            this.RelaisConfigs = null;
            this.TrafoCheckDescription = null;
            this.MeasurementHeader = null;
            // Assigning DescriptionExpression above switched saving on through the handler; this
            // switches it off again.
            this.SetSaveDescriptionCommandCanExecute(false);
        }

        /// <summary>
        /// Runs on a background task and returns the caption dictionary in slot 0 and the remarks
        /// in slot 1, or null when a TargetException is caught. Along the way it replaces
        /// TrafoCheckObj with the re-read row and sets the result flags from it.
        /// </summary>
        private Task<object[]> GetDescriptionsAsync()
        {
            return TaskHelper.RunSimpleTaskAsync(() =>
            {
                try
                {
                    object[] descriptions = new object[3];

                    using (var context = new ToolboxDatabaseEntities(true))
                    {
                        // Profile and check are re-read by id in this context; First throws when
                        // either row is missing.
                        var profile = context.Profiles.First(p => p.Id == this.profile.Id);

                        this.TrafoCheckObj = context.TrafoChecks.First(t => t.Id == this.TrafoCheckObj.Id);
                        this.GetOrSetResultStatus(context, this.TrafoCheckObj);

                        Dictionary<int, string> vectorGroupDescriptions = new Dictionary<int, string>();

                        if (profile.VectorGroups.Count > 0)
                        {
                            this.selectedVectorGroupId = profile.VectorGroups.First().Id;
                            foreach (var vg in profile.VectorGroups)
                            {
                                string prim = vg.WindingSystem_1.WS.ToString();
                                string second = vg.WindingSystem.WSystem;
                                string third = vg.WindingSystem_1.WSystem;
                                string vgDescription = vg.VectorGroupDescription;

                                // Example: WindingSystem_1.WS 1, WindingSystem.WSystem 'YN',
                                // WindingSystem_1.WSystem 'd' and description '5' give '1:
                                // YN:d-5'. The leading digit later decides the winding system
                                // mode.
                                vectorGroupDescriptions.Add(vg.Id, prim + ": " + second + ":" + third + "-" + vgDescription);
                            }
                        }
                        else if (profile.WindingSystems.Count > 0)
                        {
                            WindingSystem ws = profile.WindingSystems.First(); //For testbench there is only one WindigsSystem.
                            string num = ws.WS.ToString();
                            string name = ws.WSystem;

                            // Example: WS 2 and name 'Yy' give the caption '2: Yy' under key 0.
                            vectorGroupDescriptions.Add(0, num + ": " + name);
                        }
                        else
                        {
                            // A '?' caption starts with no digit, so SendWindingSystemMode turns
                            // it into mode None.
                            vectorGroupDescriptions.Add(0, "?");
                        }

                        descriptions[0] = vectorGroupDescriptions;

                        // Read through the trafoCheck field, which now holds the row re-read
                        // above; null remarks become an empty string.
                        descriptions[1] = string.IsNullOrEmpty(trafoCheck.Remarks) ? string.Empty : trafoCheck.Remarks;
                    }

                    return descriptions;
                }
                catch (System.Reflection.TargetException)
                {
                    return null;
                }
            }, this.GetType(), nameof(this.GetDescriptionsAsync));
        }

        private void GetOrSetResultStatus(ToolboxDatabaseEntities context, TrafoCheck tc)
        {
            // An empty stored result is written back as NONE and the flags are then read from it as
            // usual. A stored value matching none of the four constants sets all flags false.
            if (string.IsNullOrEmpty(tc.Pass))
            {
                tc.Pass = NONE;

                context.SaveChanges();
            }

            // Each assignment that changes a flag starts SetResultStatusAsync, which stores the
            // highest-priority set flag. Example: stored 'fail' while Other and None are set. Fail
            // turns true, then Other and None turn false, and every write in between stores fail.
            this.Pass = tc.Pass.Equals(PASS, StringComparison.OrdinalIgnoreCase);
            this.Fail = tc.Pass.Equals(FAIL, StringComparison.OrdinalIgnoreCase);
            this.Other = tc.Pass.Equals(OTHER, StringComparison.OrdinalIgnoreCase);
            this.None = tc.Pass.Equals(NONE, StringComparison.OrdinalIgnoreCase);
        }

        private void GetRelaisConfigs(int vectorGroupId)
        {
            using (var context = new ToolboxDatabaseEntities())
            {
                var builder = new StringBuilder();

                foreach (var voltageRelaisConfig in Database.Queries.CommonQuerys.GetVgRelaisConfigQuery(context, vectorGroupId))
                {
                    if (!string.IsNullOrEmpty(voltageRelaisConfig.RelaisConfig))
                    {
                        builder.Append(string.Format(CultureInfo.InvariantCulture, "{0} {1};", voltageRelaisConfig.Phase, voltageRelaisConfig.RelaisConfig));
                    }
                }

                // Example: L1 'A', L2 empty and L3 'B' build 'L1 A;L3 B;', trimmed to 'L1 A;L3 B'.
                // With no configs the result is an empty string.
                this.RelaisConfigs = builder.ToString().Trim(';');
            }
        }

        private void InitializeMessenger()
        {
            // Registered per instance for navigation, int-carrying generic and reset messages.
            this.MessengerInstance.Register<NavigationMessage>(this, this.OnNavigationMessageReceived);
            this.MessengerInstance.Register<GenericMessage<int>>(this, this.OnGenericMessageReceived);
            this.MessengerInstance.Register<ResetViewMessage>(this, this.OnResetViewMessageReceived);
        }

        private async Task LoadDataAsync()
        {
            this.CaptionExpression.Clear();

            object[] descriptions = await this.GetDescriptionsAsync();

            if (descriptions != null)
            {
                if (descriptions[0] != null)
                {
                    foreach (var item in (Dictionary<int, string>)descriptions[0])
                    {
                        this.CaptionExpression.Add(item);
                    }
                }

                // A non-null result always holds at least one caption, because
                // GetDescriptionsAsync adds a '?' entry when nothing else exists. Selecting it
                // runs the selection handler, which broadcasts it and loads relay configs.
                this.VectorGroupSelection = this.CaptionExpression[0];
                this.DescriptionExpression = (string)descriptions[1];
            }

            this.OnDataLoaded?.Invoke(this, EventArgs.Empty);
            // Assigning DescriptionExpression above switched saving on; loaded remarks are not an
            // edit, so saving is switched off again.
            this.SetSaveDescriptionCommandCanExecute(false);
        }

        /// <summary>
        /// Reacts to this instance's own changes. A new vector group selection is broadcast and
        /// loads its relay configs, and a description change enables saving.
        /// </summary>
        private void MeasurementDescriptionModelView_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(this.VectorGroupSelection):
                    {
                        if (this.MessengerInstance != null)
                        {
                            var caption = new KeyValuePair<TrafoCheck, int>(this.TrafoCheckObj, VectorGroupSelection.Key);
                            // The string is the message's notification text, which recipients can
                            // match against.
                            var message = new NotificationMessage<KeyValuePair<TrafoCheck, int>>(this, caption, "{15C102F2-C567-49C3-A65F-C6DE82C44FCB}");

                            this.MessengerInstance.Send(message);

                            this.SendWindingSystemMode();
                        }

                        // Uses the selection key, so a winding-system or '?' caption queries id 0.
                        this.GetRelaisConfigs(this.vectorGroupSelection.Key);
                        break;
                    }
                case nameof(this.DescriptionExpression):
                    {
                        this.SetSaveDescriptionCommandCanExecute(true);
                        break;
                    }
            }
        }

        private async void OnGenericMessageReceived(GenericMessage<int> message)
        {
            // Only messages sent by a TrResultCalculated reload the data. Only the first one after
            // each load does, because headerId is then set.
            if (message.Sender is TrResultCalculated)
            {
                if (this.headerId != null)
                {
                    return; //Reload is already relairzed.
                }

                this.headerId = message.Content;
                await this.LoadDataAsync();
            }
        }

        /// <summary>
        /// As async void, callers continue before loading ends. Properties are cleared, the new
        /// profile and check stored and headerId reset before loading. Header and description text
        /// are built only after the reload has replaced TrafoCheckObj.
        /// </summary>
        private async void OnKeyValuePairReceived(KeyValuePair<Profile, TrafoCheck> args)
        {
            this.ClearProperites();

            this.profile = args.Key;
            this.TrafoCheckObj = args.Value;
            this.headerId = null;

            await this.LoadDataAsync();

            this.SetTrafoCheckProperties();
            this.OpenTrafoCheckEditDialog.RaiseCanExecuteChanged();
        }

        private void OnNavigationMessageReceived(NavigationMessage m)
        {
            if (m.Type == NavigationTarget.TrafoCheck)
            {
                // Refresh and busy actions for the trafo check target return before Mode is
                // touched, so the current measurement mode stays.
                if (m.Action == NavigationAction.REFRESH_EDITOR_VIEW || m.Action == NavigationAction.START_BUSY_MODE || m.Action == NavigationAction.STOP_BUSY_MODE)
                {
                    return;
                }
            }

            // Every other message sets Mode, also for targets with no branch below.
            this.Mode = m.Type;

            switch (m.Type)
            {
                case NavigationTarget.TEST_VG:
                case NavigationTarget.TurnRatio:
                case NavigationTarget.WindingResistance:
                case NavigationTarget.CAPO:
                case NavigationTarget.CT:
                    {
                        switch (m.Action)
                        {
                            case NavigationAction.Update:
                                {

                                    this.IsEnabled = true;
                                    // SelectionObject must be a TrafoCheck; the cast throws for
                                    // any other type.
                                    this.OnKeyValuePairReceived(new KeyValuePair<Profile, TrafoCheck>(m.MasterProfile, (TrafoCheck)m.SelectionObject));

                                    break;
                                }
                            case NavigationAction.REMOVE_EDITOR_VIEW:
                            case NavigationAction.Close:
                                {

                                    // Clears only when the closed view belongs to the loaded
                                    // check, so closing another check's view leaves this one
                                    // shown.
                                    if (this.TrafoCheckObj != null && this.TrafoCheckObj.Id == ((TrafoCheck)m.SelectionObject).Id)
                                    {
                                        this.Cleanup();
                                    }

                                    break;
                                }
                        }

                        break;
                    }
                case NavigationTarget.TrafoCheck:
                    {
                        if (m.Action == NavigationAction.Update)
                        {
                            // Updating the trafo check itself disables and collapses the panel and
                            // clears its data, but keeps TrafoCheckObj.
                            this.IsEnabled = false;
                            this.ClearProperites();
                        }

                        break;
                    }
            }
        }

        private bool OnOpenTrafoCheckEditDialogCanExecute() => this.TrafoCheckObj != null;

        private void OnOpenTrafoCheckEditDialogExecuted()
        {
            // Passes the header from the last SetTrafoCheckProperties, which is null for modes
            // without a header table.
            var flyout = new TrafoCheckEditDialog(this.TrafoCheckObj, this.header);
            var size = new Size(360, 360);

            Messenger.Default.Send(new CustomContentDialog("Trafo check editor", size, flyout, (r) =>
            {
                // Whatever the dialog result, the description and header text are rebuilt from
                // TrafoCheckObj.
                this.SetTrafoCheckProperties();
            }));
        }

        private void OnResetViewMessageReceived(ResetViewMessage m)
        {
            if (m.IsReset)
            {
                this.Cleanup();
            }
        }

        /// <summary>
        /// Needs both a loaded check and an edit since the last load or save.
        /// </summary>
        private bool OnSaveDescriptionCanExecute()
        {
            if (this.trafoCheck == null)
            {
                return false;
            }

            return this.descriptionCanBeSaved;
        }

        /// <summary>
        /// Called when [save description executed].
        /// </summary>
        private async void OnSaveDescriptionExecutedAsync()
        {
            try
            {
                using (var context = new ToolboxDatabaseEntities())
                {
                    // SingleAsync throws when the id is absent or matches more than one row.
                    var check = await context.TrafoChecks.SingleAsync(t => t.Id == this.TrafoCheckObj.Id);

                    check.Remarks = this.DescriptionExpression;
                    check.LastChangeTime = DateTime.Now;

                    Database.Queries.LongTimeoutSaver.Save(context);

                    // Reloading refreshes the entity from the store before it replaces
                    // TrafoCheckObj.
                    await context.Entry(check).ReloadAsync();

                    this.TrafoCheckObj = check;
                }
            }
            catch (System.Data.Entity.Validation.DbEntityValidationException ex)
            {
                Messenger.Default.Send(new ErrorDialogMessage(Database.Common.Helpers.GetValidationErrorMessage(ex)));
            }
            finally
            {
                // Saving is switched off after success and after a validation error alike, so only
                // another edit re-enables it.
                SetSaveDescriptionCommandCanExecute(false);
            }
        }

        private void SendWindingSystemGenericMessage(WindingSystemMode mode) => this.MessengerInstance.Send(new GenericMessage<WindingSystemMode>(mode));

        private void SendWindingSystemMode()
        {
            // Only the first character of the caption counts: '1' gives Primary, '2' Secondary,
            // '3' Tertiary, and anything else, such as '?' or an empty caption, gives None.
            if (this.VectorGroupSelection.Value.StartsWith("1", StringComparison.Ordinal))
            {
                this.SendWindingSystemGenericMessage(WindingSystemMode.Primary);
            }
            else if (this.VectorGroupSelection.Value.StartsWith("2", StringComparison.Ordinal))
            {
                this.SendWindingSystemGenericMessage(WindingSystemMode.Secondary);
            }
            else if (this.VectorGroupSelection.Value.StartsWith("3", StringComparison.Ordinal))
            {
                this.SendWindingSystemGenericMessage(WindingSystemMode.Tertiary);
            }
            else
            {
                this.SendWindingSystemGenericMessage(WindingSystemMode.None);
            }
        }

        /// <summary>
        /// Stores the first set flag in the order Pass, Fail, Other, None, so Pass and Other both
        /// true store 'pass'. With no flag set, the stored value stays as it is. The result is
        /// copied into TrafoCheckObj and into the controller's current check.
        /// </summary>
        private async void SetResultStatusAsync()
        {
            using (var context = new ToolboxDatabaseEntities())
            {
                var tc = await context.TrafoChecks.FindAsync(this.TrafoCheckObj?.Id);

                if (tc != null)
                {
                    if (this.Pass)
                    {
                        tc.Pass = PASS;
                    }
                    else if (this.Fail)
                    {
                        tc.Pass = FAIL;
                    }
                    else if (this.Other)
                    {
                        tc.Pass = OTHER;
                    }
                    else if (this.None)
                    {
                        tc.Pass = NONE;
                    }

                    await context.SaveChangesAsync();

                    this.TrafoCheckObj.Pass = tc.Pass;
                    controller.CurrentTrafoCheck.Pass = tc.Pass;
                }
            }
        }

        private void SetSaveDescriptionCommandCanExecute(bool flag)
        {
            this.descriptionCanBeSaved = flag;
            // Null-conditional because the constructor calls this before SaveDescriptionCommand is
            // created.
            this.SaveDescriptionCommand?.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Picks the header row for the current Mode, then builds the date, time, operator,
        /// humidity and temperature text in the current culture.
        /// </summary>
        private void SetTrafoCheckProperties()
        {
            using (var context = new ToolboxDatabaseEntities())
            {
                switch (this.Mode)
                {
                    case NavigationTarget.TurnRatio:
                        {
                            this.header = context.TRHeaders.FirstOrDefault(trh => trh.TrafoCheckId == this.TrafoCheckObj.Id);
                            break;
                        }
                    case NavigationTarget.WindingResistance:
                        {
                            this.header = context.WRHeaders.FirstOrDefault(wrh => wrh.TrafoCheckId == this.TrafoCheckObj.Id);
                            break;
                        }
                    case NavigationTarget.CAPO:
                        {
                            this.header = context.CAPOHeaders.FirstOrDefault(ch => ch.TrafoCheckId == this.TrafoCheckObj.Id);
                            break;
                        }
                    case NavigationTarget.CT:
                        {
                            this.header = context.CTHeaders.FirstOrDefault(ct => ct.TrafoCheckId == this.TrafoCheckObj.Id);
                            break;
                        }
                    default:
                        {
                            this.header = null;
                            break;
                        }
                }

                var current = CultureInfo.CurrentCulture;
                StringBuilder description = new StringBuilder();

                description.AppendFormat(current, "Date:\t\t{0}", this.TrafoCheckObj.Date.ToShortDateString());
                description.AppendLine();

                description.AppendFormat(current, "Time:\t\t{0}", this.TrafoCheckObj.Date.ToLongTimeString());
                description.AppendLine();

                description.AppendFormat(current, "Operator:\t{0} {1}", this.TrafoCheckObj.OperatorFirstName, this.TrafoCheckObj.OperatorSurname);
                description.AppendLine();

                description.AppendFormat(current, "Humidity:\t{0}", this.TrafoCheckObj.AddInfoRelativeHumidity);
                description.AppendLine();

                description.AppendFormat(current, "Temperature:\t{0}", this.TrafoCheckObj.AddInfoTemperature);

                this.TrafoCheckDescription = description.ToString();

                // MeasurementHeader changes only when a header row is found; otherwise it keeps
                // its previous value.
                if (this.header != null)
                {
                    StringBuilder headerString = new StringBuilder();

                    headerString.AppendFormat(current, "Device:\t{0}", this.header.DeviceName);
                    headerString.AppendLine();

                    headerString.AppendFormat(current, "Serial:\t{0}", this.header.DeviceSerial);
                    this.MeasurementHeader = headerString.ToString();
                }
            }
        }

        #endregion Methods
    }
}
