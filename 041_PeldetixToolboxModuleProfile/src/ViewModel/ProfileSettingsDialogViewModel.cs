/*
 * Backs a dialog that collects a new profile's name, serial number, location, template flag and
 * standard, plus an ordered list of winding systems that are filled by dropping winding type
 * selections onto them. Winding system 1 is the primary one. Choosing its type sets the minimum
 * and maximum winding count and the types allowed to follow, and the add, remove and enable checks
 * then read these. Every change to the windings ends by recomputing which selections are enabled
 * and re-evaluating all command states. Each winding wrapper's own errors feed into IsValid and
 * the OK command.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using MvvmValidation;
using static Peldetix.DataAdapter.ProfilTypes;
using Peldetix.Device.Driver.Common;
using Peldetix.Toolbox.Library.MessageHandling;
using Peldetix.Toolbox.Module.Profile.Common;
using Peldetix.Toolbox.Module.Profile.Properties;
using Peldetix.Toolbox.Module.Profile.Resources;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;

namespace Peldetix.Toolbox.Module.Profile.ViewModel
{
    public class ProfileSettingsDialogViewModel : ValidatableViewModelBase
    {
        #region Field
        private bool isTemplate;
        private string profileName;
        private string serialNumber;
        private string location;

        /// <summary>
        /// Chosen standard as a number. The setter also writes it to the DefaultStandard setting,
        /// which the constructor reads back as the initial value.
        /// </summary>
        private int selectedStandard;

        /// <summary>
        /// Limits and allowed follow-up types come from the primary winding's selection.
        /// SetPrimaryWindingState sets them back to 1..10 with no follow-ups while no primary type
        /// is chosen.
        /// </summary>
        private int maximumWindingCount;
        private int minimumWindingCount;
        private DataAdapter.ProfilTypes.strWinding[] possibleWindings;
        #endregion
        #region Constructor
        public ProfileSettingsDialogViewModel()
        {
            // The default name carries the current date in the current culture's short date
            // format, so it passes the required-name rule at once.
            ProfileName = "New Profile " + DateTime.Now.ToShortDateString();
            // A stored default of -1 falls back to the first standard, 0. Because the setter saves
            // any value that differs from the stored one, a -1 setting is replaced by 0 here.
            SelectedStandard = Properties.Settings.Default.DefaultStandard != -1 ? Properties.Settings.Default.DefaultStandard : 0;

            // Any later change in the dialog's own validation errors re-evaluates whether OK may
            // run.
            ErrorsChanged += (_, __) =>
            {
                this.OkCommand.RaiseCanExecuteChanged();
            };

            // OK does no work itself. Only its CanExecute matters, and that follows IsValid.
            OkCommand = new RelayCommand((() => { }), OkCommandCanExecute);
            AddWindingCommand = new RelayCommand(AddWinding, this.CanAddWinding);
            ResetCommand = new RelayCommand(ResetWindings);
            ResetWindingsCommand = new RelayCommand<int>(this.ResetWindingState);
            RemoveWindingCommand = new RelayCommand(this.RemoveWinding, this.CanRemoveWinding);
            // The two template rules fail when IsTemplate is set and a serial number or location
            // is present. The IsTemplate setter clears both fields, so turning on template mode
            // does not leave these errors behind.
            this.Validator.AddRequiredRule(() => ProfileName, StaticUi.EMPTY_NAME_FIELD_ERROR);
            this.Validator.AddRule(nameof(this.SerialNumber), () => RuleResult.Assert(!this.IsTemplate || String.IsNullOrEmpty(this.SerialNumber), "Field must be empty for template."));
            this.Validator.AddRule(nameof(this.Location), () => RuleResult.Assert(!this.IsTemplate || String.IsNullOrEmpty(this.Location), "Field must be empty for template."));

            // The handler is attached before any winding is added, so every wrapper, including the
            // two initial ones, gets its ErrorsChanged hooked.
            Windings = new ObservableCollection<WindingSettingsWrapper>();

            Windings.CollectionChanged += Windings_CollectionChanged;
            // Order matters here. The selection lists must be filled and the commands created
            // before SetInitialWindingState runs, because it enables selections through
            // AllWindingTypes and raises every command's CanExecuteChanged.
            InitializeWindingTypes();
            SetInitialWindingState();
        }

        #endregion

        #region Properties

        public bool IsValid
        {
            // Valid only when the dialog's own fields have no errors and every winding wrapper
            // reports valid. An empty windings list passes the second check.
            get { return !HasErrors && this.Windings.All(x => x.IsValid); }
        }

        public string[] Standards
        {
            // Names of the Standards enum in declaration order.
            get { return Enum.GetNames(typeof(DataAdapter.DataAdapter.Standards)); }
        }


        /// <summary>
        /// AllWindingTypes holds the same objects as the three group lists. Setting IsEnabled
        /// through it in EnableWindingSystems therefore also shows in the groups.
        /// </summary>
        public List<WindingTypeSelectionModel> AllWindingTypes { get; } = new List<WindingTypeSelectionModel>();

        public List<WindingTypeSelectionModel> ThreePhasesWindingTypes { get; } =
            new List<WindingTypeSelectionModel>();

        public List<WindingTypeSelectionModel> SinglePhaseWindingTypes { get; } =
            new List<WindingTypeSelectionModel>();

        public List<WindingTypeSelectionModel> SpecialWindingTypes { get; } = new List<WindingTypeSelectionModel>();

        public ObservableCollection<WindingSettingsWrapper> Windings { get; }

        public RelayCommand ResetCommand { get; }

        public RelayCommand OkCommand { get; }

        public RelayCommand AddWindingCommand { get; }

        public RelayCommand<int> ResetWindingsCommand { get; }

        public RelayCommand RemoveWindingCommand { get; }

        public bool IsTemplate
        {
            get => this.isTemplate;
            set
            {
                this.isTemplate = value;
                this.RaisePropertyChanged(nameof(this.IsTemplate));
                // Setting the flag to true blanks the serial number and location. Setting it to
                // false leaves them as they are.
                if (value)
                {
                    this.SerialNumber = String.Empty;
                    this.Location = String.Empty;
                }

                this.ValidateProperty(nameof(this.IsTemplate));
            }
        }

        public string SerialNumber
        {
            get => serialNumber;
            set
            {
                serialNumber = value;
                RaisePropertyChanged(nameof(SerialNumber));
                this.ValidateProperty(nameof(this.SerialNumber));
            }
        }
        public string Location
        {
            get => location;
            set
            {
                location = value;
                RaisePropertyChanged(nameof(Location));
                this.ValidateProperty(nameof(this.Location));
            }
        }
        public string ProfileName
        {
            get => profileName;
            set
            {
                profileName = value;
                this.RaisePropertyChanged(nameof(this.ProfileName));
                this.ValidateProperty(nameof(this.ProfileName));
            }
        }

        public int SelectedStandard
        {
            get => this.selectedStandard;
            set
            {
                this.selectedStandard = value;
                this.RaisePropertyChanged(nameof(this.SelectedStandard));
                // The value is written to user settings and saved only when it differs from the
                // stored default, so reassigning the same value causes no save.
                if (Properties.Settings.Default.DefaultStandard != value)
                {
                    Properties.Settings.Default.DefaultStandard = value;
                    Properties.Settings.Default.Save();
                }
                this.ValidateProperty(nameof(this.SelectedStandard));
            }
        }
        #endregion
        #region Public Method
        /// <summary>
        /// Refuses a drop onto a winding system whose predecessor is still empty, so systems are
        /// filled in order. For example, dropping on system 3 while Windings[1] (system 2) has no
        /// type returns false. System 1 has no predecessor, and a target beyond the current count
        /// skips this check.
        /// </summary>
        public bool CheckIfDropIsPossible(int ws, WindingTypeSelectionModel windingTypeSelection)
        {
            if (ws > 1
                && ws <= this.Windings.Count
                && this.Windings[ws - 2].WindingType.IsEmpty)
            {
                return false;
            }

            return this.CheckIfTargetPossible(ws, windingTypeSelection);
        }

        /// <summary>
        /// Assigns the models produced by the selection to consecutive systems starting at
        /// windingSystem, adding wrappers as needed, then clears every system after the last one
        /// filled.
        /// </summary>
        public void SetWindingTypeSelection(int windingSystem, WindingTypeSelectionModel windingTypeSelection)
        {
            // Needs at least one winding. The primary type is passed so the selection can build
            // models that depend on it.
            var primaryWindingType = this.Windings[0].WindingType;

            var windingTypeModels =
                windingTypeSelection.GetWindingTypeModels((DataAdapter.DataAdapter.WS)windingSystem, primaryWindingType);

            var windingSystemCounter = windingSystem;

            foreach (var windingTypeModel in windingTypeModels)
            {
                // SelectWindingType appends at most one wrapper per call. That is enough because
                // the counter grows by exactly one each step.
                this.SelectWindingType(windingSystemCounter++, windingTypeModel);
            }

            // Only a drop on the primary system changes the count limits and the allowed follow-up
            // types.
            if (windingSystem == 1)
            {
                this.SetPrimaryWindingState(windingTypeSelection);
            }

            // Example: a drop on system 1 that yields two models fills systems 1 and 2, the
            // counter ends at 3, and systems 3 onward are reset. If no model comes back for system
            // 1, the counter stays at 1 and this reset restores the default primary state.
            this.ResetWindingState(windingSystemCounter);
            this.RaiseAllCommandsExecuteChanged();
        }
        #endregion
        #region Non-Public Method
        private void InitializeWindingTypes()
        {
            this.ThreePhasesWindingTypes.Add(new WindingTypeSelectionModel(DataAdapter.ProfilTypes.strWinding.Winding_D_));
            this.ThreePhasesWindingTypes.Add(new WindingTypeSelectionModel(DataAdapter.ProfilTypes.strWinding.Winding_Yn));
            this.ThreePhasesWindingTypes.Add(new WindingTypeSelectionModel(DataAdapter.ProfilTypes.strWinding.Winding_Y_));
            this.ThreePhasesWindingTypes.Add(new WindingTypeSelectionModel(DataAdapter.ProfilTypes.strWinding.Winding_Ya));
            this.ThreePhasesWindingTypes.Add(new WindingTypeSelectionModel(DataAdapter.ProfilTypes.strWinding.Winding_Z_));
            this.ThreePhasesWindingTypes.Add(new WindingTypeSelectionModel(DataAdapter.ProfilTypes.strWinding.Winding_ZN));

            this.SinglePhaseWindingTypes.Add(new WindingTypeSelectionModel(DataAdapter.ProfilTypes.strWinding.Winding_S_));
            this.SinglePhaseWindingTypes.Add(new WindingTypeSelectionModel(DataAdapter.ProfilTypes.strWinding.Winding_Sa));
            this.SinglePhaseWindingTypes.Add(new WindingTypeSelectionModel(DataAdapter.ProfilTypes.strWinding.Winding_Sd));
            this.SinglePhaseWindingTypes.Add(new WindingTypeSelectionModel(DataAdapter.ProfilTypes.strWinding.Winding_C_));
            this.SinglePhaseWindingTypes.Add(new WindingTypeSelectionModel(DataAdapter.ProfilTypes.strWinding.Winding_Cm));

            // The special group uses other selection subclasses, but all of them are enabled and
            // checked through the same WindingTypeSelectionModel members.
            this.SpecialWindingTypes.Add(new SingleWindingTypeSelectionModel(DataAdapter.ProfilTypes.strWinding.Winding_3P));
            this.SpecialWindingTypes.Add(new SingleWindingTypeSelectionModel(DataAdapter.ProfilTypes.strWinding.Winding_T_));
            this.SpecialWindingTypes.Add(new WindingTypeSelectionModelCt5());

            this.AllWindingTypes.AddRange(this.ThreePhasesWindingTypes);
            this.AllWindingTypes.AddRange(this.SinglePhaseWindingTypes);
            this.AllWindingTypes.AddRange(this.SpecialWindingTypes);
        }

        /// <summary>
        /// Items are removed one at a time instead of calling Clear. Clear raises a Reset event
        /// with no old items, while Remove lets Windings_CollectionChanged detach each wrapper's
        /// handler.
        /// </summary>
        private void SetInitialWindingState()
        {
            foreach (var windingSetting in this.Windings.ToList())
            {
                this.Windings.Remove(windingSetting);
            }

            // Starts with systems 1 and 2, both without a type, and with the default primary
            // limits.
            this.Windings.Add(new WindingSettingsWrapper(1));
            this.Windings.Add(new WindingSettingsWrapper(2));
            this.SetPrimaryWindingState();

            this.EnableWindingSystems();
            this.RaiseAllCommandsExecuteChanged();
        }

        private void SetPrimaryWindingState(WindingTypeSelectionModel windingTypeSelection = null)
        {
            if (windingTypeSelection == null)
            {
                // Without a primary type the count may range from 1 to 10 and no follow-up type is
                // allowed. CheckIfTargetPossible then enables only types that can be primary, and
                // only for system 1.
                this.maximumWindingCount = 10;
                this.minimumWindingCount = 1;
                this.possibleWindings = new DataAdapter.ProfilTypes.strWinding[] { };
                return;
            }
            this.maximumWindingCount = windingTypeSelection.MaximumWindingSystemCount;
            this.minimumWindingCount = windingTypeSelection.MinimumWindingSystemCount;
            this.possibleWindings = windingTypeSelection.GetPossibleFollowingWinding();
        }

        private void RaiseAllCommandsExecuteChanged()
        {
            this.OkCommand.RaiseCanExecuteChanged();
            this.AddWindingCommand.RaiseCanExecuteChanged();
            this.ResetCommand.RaiseCanExecuteChanged();
            this.ResetWindingsCommand.RaiseCanExecuteChanged();
            this.RemoveWindingCommand.RaiseCanExecuteChanged();
        }

        private bool OkCommandCanExecute()
        {
            return this.IsValid;
        }

        private void ResetWindings()
        {
            this.SetInitialWindingState();
        }

        private bool CanAddWinding()
        {
            // Compares the count, not the highest system number, against the primary selection's
            // maximum.
            return this.Windings.Count < this.maximumWindingCount;
        }

        private void AddWinding()
        {
            if (!this.CanAddWinding())
            {
                return;
            }

            // The new system is numbered one above the highest existing number; systems 1 and 2
            // give 3.
            var nextWindingSystem = this.Windings.Max(x => x.WS) + 1;
            this.Windings.Add(new WindingSettingsWrapper(nextWindingSystem));
            this.EnableWindingSystems();
            this.RaiseAllCommandsExecuteChanged();
        }

        private bool CanRemoveWinding()
        {
            return this.Windings.Count > this.minimumWindingCount;
        }
        private void RemoveWinding()
        {
            if (!this.CanRemoveWinding())
            {
                return;
            }
            // Only the last winding can be removed. If its number lies within the minimum, an
            // error message is shown and nothing changes, even though the count check above
            // passed.
            var removable = this.Windings.Last();
            if (removable.WS <= this.minimumWindingCount)
            {
                MessageBoxFactory.ShowError(null, string.Format(CultureInfo.CurrentUICulture, "Selection need at least {0} windings.", this.minimumWindingCount));
                return;
            }
            this.Windings.Remove(removable);
            this.EnableWindingSystems();
            this.RaiseAllCommandsExecuteChanged();
        }

        private void ResetWindingState(int fromWindingSystem)
        {
            // Converts the 1-based system number to a list index, so fromWindingSystem 3 resets
            // Windings[2] onward. The wrappers stay in the list; only their values are reset.
            for (var index = fromWindingSystem - 1; index < this.Windings.Count; index++)
            {
                this.Windings[index].ResetValues();
            }

            // Resetting from the primary system also drops the primary selection's limits back to
            // the defaults.
            if (fromWindingSystem == 1)
            {
                this.SetPrimaryWindingState();
            }

            this.EnableWindingSystems();
            this.RaiseAllCommandsExecuteChanged();
        }

        private void Windings_CollectionChanged(object sender, NotifyCollectionChangedEventArgs args)
        {
            // Wrappers get the handler when added and lose it when removed, so a removed wrapper's
            // later errors no longer refresh the commands.
            switch (args.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    foreach (var item in args.NewItems.Cast<WindingSettingsWrapper>())
                    {
                        item.ErrorsChanged += OnWindingErrorChanged;
                    }

                    break;
                case NotifyCollectionChangedAction.Remove:
                    foreach (var item in args.OldItems.Cast<WindingSettingsWrapper>())
                    {
                        item.ErrorsChanged -= OnWindingErrorChanged;
                    }

                    break;
            }
        }

        private void OnWindingErrorChanged(object sender, EventArgs e)
        {
            this.RaiseAllCommandsExecuteChanged();
        }

        private void SelectWindingType(int windingSystem, WindingTypeModel windingType)
        {
            // A system number one past the end appends a new wrapper with that number.
            if (windingSystem > this.Windings.Count)
            {
                this.Windings.Add(new WindingSettingsWrapper(windingSystem));
            }

            this.Windings[windingSystem - 1].WindingType = windingType;
        }
        
        private void EnableWindingSystems()
        {
            // The target is the first system without a type, or the count (the last system) when
            // all have types. For example, system 1 filled and system 2 empty gives 2.
            var firstEmptyWindingSystem =
                this.Windings.FirstOrDefault(x => x.WindingType.IsEmpty)?.WS ?? this.Windings.Count;

            // Recomputes every selection's IsEnabled against that one target.
            this.AllWindingTypes.ForEach(x => { x.IsEnabled = this.CheckIfTargetPossible(firstEmptyWindingSystem, x); });
        }

        /// <summary>
        /// A selection may become the primary type only when the target is system 1 and the current
        /// count lies within its own minimum and maximum. Otherwise it is allowed only if the
        /// primary selection lists its type as a possible follow-up.
        /// </summary>
        private bool CheckIfTargetPossible(int targetWindingSystem, WindingTypeSelectionModel windingTypeSelection)
        {
            if (this.Windings.Count < windingTypeSelection.MinimumWindingSystemCount
                || this.Windings.Count > windingTypeSelection.MaximumWindingSystemCount
                || targetWindingSystem != 1)
            {
                // Example: with the initial two windings, a selection whose minimum is 3 fails the
                // count test even for system 1. It falls through to the follow-up list, which is
                // empty by default, so it is disabled.
                return this.possibleWindings.Contains(windingTypeSelection.WindingType);
            }

            return windingTypeSelection.CanBePrimaryWinding;
        }

        #endregion
    }
}
