/*
 * Presents and edits one winding system of the controller's current profile: its setup taps as a
 * DataTable, its description, conductor material, test current and voltage, four terminal names
 * and WR configuration string, all read from and written back to the database. The constructor
 * hooks controller events and starts an unawaited load that builds the tap table, reads the
 * description and fields, applies the default terminal-name selection and then saves once. Later,
 * the controller's save event writes edits back, rollback clears state and reloads, and module
 * closing unhooks everything through Cleanup. While in edit mode, property changes on this object
 * or its mux grid model mark the controller as having changes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Data.Entity;
using System.Data.Entity.Validation;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Peldetix.Toolbox.Component.Controls;
using Peldetix.Toolbox.Component.Validation;
using Peldetix.Toolbox.Database;
using Peldetix.Toolbox.Database.Common;
using Peldetix.Toolbox.Database.Queries;
using Peldetix.Toolbox.Library.Common;
using Peldetix.Toolbox.Library.Device;
using Peldetix.Toolbox.Library.Extensions;
using Peldetix.Toolbox.Library.MVVM;
using Peldetix.Toolbox.Library.MVVM.Extended;
using Peldetix.Toolbox.Module.Profile.Common;
using Peldetix.Toolbox.Module.Profile.View;
using Peldetix.Toolbox.Module.Profile.ViewModel.Extended;
using Standards = Peldetix.DataAdapter.DataAdapter.Standards;
using WindingSystemType = Peldetix.DataAdapter.DataAdapter.WS;
using WindingSystemEntity = Peldetix.Toolbox.Database.Entities.WindingSystem;

namespace Peldetix.Toolbox.Module.Profile.ViewModel
{
    public class WindingSystemViewModel : ViewModelBase
    {
        #region fields

        private bool alChecked;
        private readonly IModuleController controller;
        private bool cuChecked;
        private KeyValuePair<Standards, string> defaultTermNameSelection;
        private string description;
        private string firstTerminalName;
        /// <summary>
        /// False until the first assignment to DefaultTermNameSelection. That first assignment
        /// therefore only fills empty terminal names, and every later one overwrites all four.
        /// </summary>
        private bool forceTerminalNamesChange;
        private string fourthTerminalName;
        private string groupName;
        private bool hasNeutrals;
        private bool isReadOnly;
        private string secondTerminalName;
        /// <summary>
        /// Backing field of DataGridItemSource. SaveChangesAsync reads it directly, so a table has
        /// to be in place before any save runs.
        /// </summary>
        private DataTable setupTapsDataTable;
        private string thirdTerminalName;
        private string trutest;
        private bool userChecked;
        private string userMaterialCoefficient;
        /// <summary>
        /// Loaded from the winding system's WizardSettings, replaced when the tap reference wizard
        /// finishes, and written back by SaveChangesAsync.
        /// </summary>
        private string wizardConfigurationString;
        private string writest;

        #endregion

        public WindingSystemViewModel(IModuleController controller, WindingSystemType ws)
        {
            this.controller = controller;
            WindingSystem = ws;
            forceTerminalNamesChange = false;
            // A new Guid string gives each instance a GroupName no other instance shares.
            GroupName = Guid.NewGuid().ToString();
            IsReadOnly = true;
            controller.VoltageValuesListChanged += Controller_VoltageValuesListChanged;
            CombinationList = new ObservableCollection<string>();
            // Built as the concrete MuxSettingsGridViewModel because its PropertyChanged event is
            // reached only through that type. Cleanup casts back to it to unsubscribe.
            MuxGridModel = new MuxSettingsGridViewModel((Messenger)null);
            DefaultTermNamesSource = CombinationFactory.TerminalNameDictionary;
            ((MuxSettingsGridViewModel)MuxGridModel).PropertyChanged += WindingSystemViewModelPropertyChanged;
            // The graphic must exist before InitalizeGraphicModuleAsync runs, because that method
            // assigns its vector diagrams.
            Graphic = new VectorGroupSymbolView();
            Graphic.Context.LineScale = 50f;
            Graphic.Context.LabelScale = 50f;
            Graphic.Context.LineThickness = 4f;
            // These calls start async void work that is not awaited, so the constructor returns
            // before the tap table, description and fields are loaded. Until then those properties
            // hold their defaults.
            InitalizeGraphicModuleAsync();
            InitializeCommands();
            LoadAsync();
            controller.EditModeChanged += Controller_EditModeChanged;
            // An UpdateVectorGroups message reloads the table, description and fields. Unlike
            // LoadAsync, it does not reapply the default terminal names and does not save.
            controller.ModuleMessenger.Register<InternalMessage<Actions>>(this, message =>
            {
                if (message.Content == Actions.UpdateVectorGroups)
                {
                    UpdateAsync();
                }
            });
            controller.SavingChanges += controller_SavingChangesAsync;
            controller.RollbackChanges += controller_RollbackChanges;
            controller.ModuleClosing += controller_ModuleClosing;
        }

        private void Controller_EditModeChanged(object sender, EditModeEventArgs e)
        {
            IsReadOnly = !e.IsInEditMode;
            // OpenReferenceWizardCommand's CanExecute depends on IsReadOnly, so it is requeried
            // through the UI dispatcher after the flag changes.
            ExtendedDispatcher.CheckBeginInvokeOnUI(OpenReferenceWizardCommand.RaiseCanExecuteChanged);
        }

        private void Controller_VoltageValuesListChanged(object sender, EventArgs e)
        {
            // TRtestItemsSource reads the controller's list on every get, so raising these
            // notifications is enough to refresh the bound list and the selected value.
            RaisePropertyChanged(() => TRtestItemsSource);
            RaisePropertyChanged(() => TRUtest);
        }

        #region Properties

        public bool ALchecked
        {
            get => alChecked;
            set
            {
                alChecked = value;
                RaisePropertyChanged(nameof(ALchecked));
            }
        }

        public RelayCommand CellEditingOverNotifyCommand { get; private set; }

        public ObservableCollection<string> CombinationList { get; private set; }

        public bool CUchecked
        {
            get => cuChecked;
            set
            {
                cuChecked = value;
                RaisePropertyChanged(nameof(CUchecked));
            }
        }

        public DataTable DataGridItemSource
        {
            get => setupTapsDataTable;
            private set
            {
                setupTapsDataTable = value;
                RaisePropertyChanged(nameof(DataGridItemSource));
            }
        }

        /// <summary>
        /// Each assignment fills terminal names from the chosen standard. On the first assignment,
        /// made by SetInitialTerminalNameSelection after the stored names are loaded, only empty
        /// names are filled and the stored ones are kept. After that the flag stays true, so a
        /// later pick by the user replaces all four.
        /// </summary>
        public KeyValuePair<Standards, string> DefaultTermNameSelection
        {
            get => defaultTermNameSelection;
            set
            {
                defaultTermNameSelection = value;
                RaisePropertyChanged(() => DefaultTermNameSelection);
                FillDefaultTerminalNames(DefaultTermNameSelection.Key, forceTerminalNamesChange);
                if (!forceTerminalNamesChange)
                {
                    forceTerminalNamesChange = true;
                }
            }
        }

        public IDictionary<Standards, string> DefaultTermNamesSource { get; private set; }

        public string Description
        {
            get => description;
            private set
            {
                description = value;
                RaisePropertyChanged(nameof(Description));
            }
        }

        /// <summary>
        /// The setter does nothing when the value is unchanged. Otherwise it throws on a null or
        /// empty name, or on a name equal to any of the other three, and a name that passes is also
        /// pushed to the mux grid model. The other three terminal-name setters follow the same
        /// pattern.
        /// </summary>
        public string FirstTerminalName
        {
            get => firstTerminalName;
            set
            {
                if (firstTerminalName != value)
                {
                    if (string.IsNullOrEmpty(value))
                    {
                        throw new EmptyValueException();
                    }
                    if (!CheckFirstTermName(value))
                    {
                        throw new MultipleValueValidationException();
                    }
                    firstTerminalName = value;
                    RaisePropertyChanged(nameof(FirstTerminalName));
                    MuxGridModel.SetFirstTerminalName(value);
                }
            }
        }

        public string FourthTerminalName
        {
            get => fourthTerminalName;
            set
            {
                if (fourthTerminalName != value)
                {
                    if (string.IsNullOrEmpty(value))
                    {
                        throw new EmptyValueException();
                    }
                    if (!CheckFourthTermName(value))
                    {
                        throw new MultipleValueValidationException();
                    }
                    fourthTerminalName = value;
                    RaisePropertyChanged(nameof(FourthTerminalName));
                    MuxGridModel.SetFourthTerminalName(value);
                }
            }
        }

        public VectorGroupSymbolView Graphic { get; private set; }

        public string GroupName
        {
            get => groupName;
            private set
            {
                groupName = value;
                RaisePropertyChanged(nameof(GroupName));
            }
        }

        public bool HasNeutrals
        {
            get => hasNeutrals;
            private set
            {
                hasNeutrals = value;
                RaisePropertyChanged(nameof(HasNeutrals));
            }
        }

        public bool IsReadOnly
        {
            get => isReadOnly;
            private set
            {
                isReadOnly = value;
                RaisePropertyChanged(nameof(IsReadOnly));
            }
        }

        public IMuxSettingsGridViewModel MuxGridModel { get; private set; }

        public RelayCommand OpenReferenceWizardCommand { get; private set; }

        public string SecondTerminalName
        {
            get => secondTerminalName;
            set
            {
                if (secondTerminalName != value)
                {
                    if (string.IsNullOrEmpty(value))
                    {
                        throw new EmptyValueException();
                    }
                    if (!CheckSecondTermName(value))
                    {
                        throw new MultipleValueValidationException();
                    }
                    secondTerminalName = value;
                    RaisePropertyChanged(nameof(SecondTerminalName));
                    MuxGridModel.SetSecondTerminalName(value);
                }
            }
        }

        public string ThirdTerminalName
        {
            get => thirdTerminalName;
            set
            {
                if (thirdTerminalName != value)
                {
                    if (string.IsNullOrEmpty(value))
                    {
                        throw new EmptyValueException();
                    }
                    if (!CheckThirdTermName(value))
                    {
                        throw new MultipleValueValidationException();
                    }
                    thirdTerminalName = value;
                    RaisePropertyChanged(nameof(ThirdTerminalName));
                    MuxGridModel.SetThirdTerminalName(value);
                }
            }
        }

        /// <summary>
        /// Read straight from the controller on every get, with no copy kept here.
        /// </summary>
        public IEnumerable<string> TRtestItemsSource => controller.VoltageValues;

        public string TRUtest
        {
            get => trutest;
            set
            {
                trutest = value;
                RaisePropertyChanged(nameof(TRUtest));
            }
        }

        public bool UserChecked
        {
            get => userChecked;
            set
            {
                userChecked = value;
                RaisePropertyChanged(nameof(UserChecked));
            }
        }

        public string UserMaterialCoefficient
        {
            get => userMaterialCoefficient;
            set
            {
                // The temperature label is stripped before validation, and the value is stored
                // back in invariant format with " °C" appended. For example, "235 °C" becomes
                // "235", is checked, is stored as "235 °C", and 235 is sent to the controller for
                // this winding system's index.
                var coefficient = ModuleController.RemoveTemperatureLabel(value);
                if (!ModuleController.CheckIsValidFloat(coefficient))
                {
                    throw new ToolboxException("Invalid value");
                }
                userMaterialCoefficient = string.Format(CultureInfo.InvariantCulture, "{0} °C", coefficient);
                RaisePropertyChanged(nameof(UserMaterialCoefficient));
                controller.ChangeMaterialCoefficientAsync(float.Parse(coefficient, CultureInfo.InvariantCulture), (int)WindingSystem);
            }
        }

        /// <summary>
        /// Collapsed only for the primary winding system. Every other system shows its vector
        /// group.
        /// </summary>
        public Visibility VectorGroupVisible => WindingSystem != WindingSystemType.Primary ? Visibility.Visible : Visibility.Collapsed;

        public WindingSystemType WindingSystem { get; private set; }

        public short WS => (short)WindingSystem;

        /// <summary>
        /// Null or empty input is ignored and keeps the previous value. Only the first "A" is
        /// removed, so "12.5A" is stored as "12.5". A numeric value above 100 throws, so "120" is
        /// rejected with "max 100A".
        /// </summary>
        public string WRItest
        {
            get => writest;
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    return;
                }
                if (value.Contains("A"))
                {
                    value = value.Remove(value.IndexOf("A"), 1);
                }
                if (!string.IsNullOrEmpty(value) && !ModuleController.CheckIsValidFloat(value))
                {
                    throw new ToolboxException("Invalid value");
                }
                if (Convert.ToDouble(value, CultureInfo.InvariantCulture) > 100d)
                {
                    throw new ToolboxException("max 100A");
                }
                writest = value;
                RaisePropertyChanged(nameof(WRItest));
            }
        }

        #endregion

        #region Terminal names

        /// <summary>
        /// Uses the non-short-circuit &amp; so all four checks are evaluated. The result is true
        /// only when the four names are pairwise different. Before loading, unset names are all
        /// null and compare equal, which makes this false.
        /// </summary>
        private bool AreTerminalNamesValid()
        {
            var first = CheckFirstTermName(FirstTerminalName);
            var second = CheckSecondTermName(SecondTerminalName);
            var third = CheckThirdTermName(ThirdTerminalName);
            var fourth = CheckFourthTermName(FourthTerminalName);
            return first & second & third & fourth;
        }

        private bool CheckFirstTermName(string value)
        {
            return !(value == SecondTerminalName || value == ThirdTerminalName || value == FourthTerminalName);
        }

        private bool CheckFourthTermName(string value)
        {
            return !(value == FirstTerminalName || value == SecondTerminalName || value == ThirdTerminalName);
        }

        private bool CheckSecondTermName(string value)
        {
            return !(value == FirstTerminalName || value == ThirdTerminalName || value == FourthTerminalName);
        }

        private bool CheckThirdTermName(string value)
        {
            return !(value == FirstTerminalName || value == SecondTerminalName || value == FourthTerminalName);
        }

        #endregion

        /// <summary>
        /// Disposes the tap table and detaches every handler the constructor attached, including
        /// the messenger registration. Without this, the controller's events would keep the
        /// instance reachable and keep calling it.
        /// </summary>
        public override void Cleanup()
        {
            DataGridItemSource?.Dispose();
            if (controller != null)
            {
                controller.SavingChanges -= controller_SavingChangesAsync;
                controller.RollbackChanges -= controller_RollbackChanges;
                controller.ModuleClosing -= controller_ModuleClosing;
                controller.VoltageValuesListChanged -= Controller_VoltageValuesListChanged;
                controller.EditModeChanged -= Controller_EditModeChanged;
                controller.ModuleMessenger.Unregister(this);
            }
            if (MuxGridModel != null)
            {
                ((MuxSettingsGridViewModel)MuxGridModel).PropertyChanged -= WindingSystemViewModelPropertyChanged;
            }
            base.Cleanup();
        }

        private void controller_ModuleClosing(object sender, EventArgs e)
        {
            Cleanup();
        }

        private void controller_RollbackChanges(object sender, EventArgs e)
        {
            // The field is cleared directly because the WRItest setter ignores empty input. With
            // the field empty, InitializeFieldsAsync reloads the stored WR range during the reload
            // that follows.
            writest = "";
            MuxGridModel?.ResetAll();
            LoadAsync();
        }

        /// <summary>
        /// An async void handler, so the controller's SavingChanges event returns before the save
        /// completes. Exceptions escaping SaveChangesAsync surface on the synchronization context
        /// rather than at the caller.
        /// </summary>
        private async void controller_SavingChangesAsync(object sender, EventArgs e)
        {
            await SaveChangesAsync();
        }

        /// <summary>
        /// Builds one row per setup tap of this winding system in the current profile. DbId keeps
        /// the database key used for saving, and Id is the 1-based position in the order the
        /// database returned the taps. Missing nominal values are stored as NaN so the float
        /// columns never hold DBNull, and SaveChangesAsync turns NaN back into null. In design mode
        /// the table has columns but no rows.
        /// </summary>
        private async Task<DataTable> CreateDataTableAsync()
        {
            var table = new DataTable("Table")
            {
                Locale = CultureInfo.InvariantCulture
            };
            table.Columns.Add(new DataColumn("DbId", typeof(int)));
            table.Columns.Add(new DataColumn("Id", typeof(int)));
            table.Columns.Add(new DataColumn("Label", typeof(string)));
            table.Columns.Add(new DataColumn("Unom", typeof(float)));
            table.Columns.Add(new DataColumn("Inom", typeof(float)));
            table.Columns.Add(new DataColumn("Rnom", typeof(float)));
            table.Columns.Add(new DataColumn("Settings", typeof(string)));

            if (!IsInDesignModeStatic)
            {
                using (var context = new ToolboxDatabaseEntities())
                {
                    var query = from ws in context.WindingSystems
                                from st in context.SetupTaps
                                where ws.ProfileId == controller.CurrentProfile.Id
                                where ws.WS == (int)WindingSystem
                                where st.WindingSystemId == ws.Id
                                select st;
                    var taps = await query.ToListAsync();
                    for (var i = 0; i < query.Count(); i++)
                    {
                        var row = table.NewRow();
                        row["DbId"] = taps[i].Id;
                        row["Id"] = i + 1;
                        row["Label"] = taps[i].Description;
                        if (taps[i].Unom.HasValue)
                        {
                            row["Unom"] = taps[i].Unom;
                        }
                        else
                        {
                            row["Unom"] = float.NaN;
                        }
                        if (taps[i].Inom.HasValue)
                        {
                            row["Inom"] = taps[i].Inom;
                        }
                        else
                        {
                            row["Inom"] = float.NaN;
                        }
                        if (taps[i].Rnom.HasValue)
                        {
                            row["Rnom"] = taps[i].Rnom;
                        }
                        else
                        {
                            row["Rnom"] = float.NaN;
                        }
                        table.Rows.Add(row);
                    }
                }
            }

            // Marks every row as unchanged, so only later edits show up as row changes.
            table.AcceptChanges();
            return table;
        }

        private void FillDefaultTerminalNames(Standards standard, bool forceChange)
        {
            // The defaults are read at indexes 1 to 4, so the returned collection must have at
            // least five entries.
            var names = CombinationFactory.GetDefaultTerminalNames(standard, WindingSystem);
            if (forceChange || string.IsNullOrEmpty(FirstTerminalName))
            {
                // The names go through the validating setters one at a time. If the current names
                // are A;B;C;D and the new defaults begin with B, setting the first name throws,
                // because the second name is still B at that moment.
                FirstTerminalName = names[1];
            }
            if (forceChange || string.IsNullOrEmpty(SecondTerminalName))
            {
                SecondTerminalName = names[2];
            }
            if (forceChange || string.IsNullOrEmpty(ThirdTerminalName))
            {
                ThirdTerminalName = names[3];
            }
            if (forceChange || string.IsNullOrEmpty(FourthTerminalName))
            {
                FourthTerminalName = names[4];
            }
        }

        /// <summary>
        /// Does nothing when the controller is removing the profile or the profile row no longer
        /// exists. A missing winding-system row sets the description to "?". Otherwise the
        /// description is the system name, a space and the first matching vector group's
        /// description. The result is added to or updated in the controller's description map under
        /// this system's index.
        /// </summary>
        private async Task GetDescriptionAsync()
        {
            if (controller.Mode == Peldetix.Toolbox.Library.MVVM.CommonMessages.NavigationAction.Remove)
            {
                return;
            }
            using (var context = new ToolboxDatabaseEntities())
            {
                if (await context.Profiles.FindAsync(controller.CurrentProfile.Id) == null)
                {
                    return;
                }
                // SingleOrDefaultAsync throws if more than one row matches this profile and
                // system.
                var windingSystem = await context.WindingSystems
                    .Where(ws => ws.ProfileId == controller.CurrentProfile.Id)
                    .Where(ws => ws.WS == (short)WindingSystem)
                    .SingleOrDefaultAsync();
                if (windingSystem == null)
                {
                    Description = "?";
                    return;
                }
                var vectorGroupDescription = await context.VectorGroups
                    .Where(vg => vg.WindingSystemId1 == windingSystem.Id)
                    .Select(vg => vg.VectorGroupDescription)
                    .FirstOrDefaultAsync();
                Description = windingSystem.WSystem + " " + vectorGroupDescription;
                var key = (int)WindingSystem;
                // Only system index 1 supplies the name from which the controller builds its
                // voltage value list.
                if (key == 1)
                {
                    controller.SetVoltageValues(windingSystem.WSystem);
                }
                if (controller.WindingDescriptionCollection.ContainsKey(key))
                {
                    controller.WindingDescriptionCollection[key] = Description;
                    return;
                }
                controller.WindingDescriptionCollection.Add(key, Description);
            }
        }

        /// <summary>
        /// An async void method whose result arrives later. It is called at construction and again
        /// after changed terminal names are saved, so the diagrams match the stored names.
        /// </summary>
        private async void InitalizeGraphicModuleAsync()
        {
            Graphic.CurrentVectorDiagrams = await VectorDiagramsExtractor.GetVectorDiagramsAsync(controller.CurrentProfile, (int)WindingSystem);
        }

        private void InitializeCommands()
        {
            // The wizard can run only while edit mode is on. A finished cell edit only flags the
            // controller as having changes and does not save.
            OpenReferenceWizardCommand = new RelayCommand(OpenReferenceWizardCommandExecuted, () => !IsReadOnly);
            CellEditingOverNotifyCommand = new RelayCommand(() => controller.SetHasChanges(true));
        }

        /// <summary>
        /// Reads this winding system's stored settings into the properties and publishes its test
        /// voltage to the controller. Does nothing when the controller is removing the profile.
        /// </summary>
        private async Task InitializeFieldsAsync()
        {
            if (controller.Mode == Peldetix.Toolbox.Library.MVVM.CommonMessages.NavigationAction.Remove)
            {
                return;
            }
            // The handler is detached while the fields load, so loading does not mark the
            // controller as changed, and it is attached again at the end. Removing a handler that
            // was never attached has no effect, so the first load only attaches it.
            PropertyChanged -= WindingSystemViewModelPropertyChanged;
            using (var context = new ToolboxDatabaseEntities())
            {
                // Including VectorGroups loads them into the context, which lets the TRUtest
                // lookup below read context.VectorGroups.Local without another query.
                var profile = await context.Profiles
                    .Include(x => x.WindingSystems)
                    .Include(x => x.VectorGroups)
                    .FirstAsync(p => p.Id == controller.CurrentProfile.Id);
                // Single() requires exactly one stored winding system with this index in the
                // profile and throws otherwise.
                var query = profile.WindingSystems
                    .Where(IsCurrentWindingSystem)
                    .Select(m => new
                    {
                        id = m.Id,
                        tcmaterial = m.TCMaterial,
                        material = m.TCMaterialHelpField,
                        wrRange = m.WRRange,
                        terminalNames = m.TermNames,
                        wrConfigs = m.WRConfigs,
                        configString = m.WizardSettings,
                        windingSystemName = m.WSystem,
                        hasNeutrals = m.HasNeutrals()
                    })
                    .Single();

                HasNeutrals = query.hasNeutrals;
                wizardConfigurationString = query.configString;
                if ((int)WindingSystem > 1)
                {
                    TRUtest = context.VectorGroups.Local.FirstOrDefault(v => v.WindingSystemId1 == query.id)?.TRUTest;
                }
                // tcmaterial is nullable, and .Value throws if the stored material coefficient is
                // null.
                SetMaterialConfiguration(query.tcmaterial.Value, query.material);
                if (string.IsNullOrEmpty(UserMaterialCoefficient))
                {
                    // The setter appends the label, so the stored default becomes "180 °C".
                    UserMaterialCoefficient = "180";
                }
                if (string.IsNullOrEmpty(WRItest))
                {
                    WRItest = query.wrRange;
                }
                var key = (int)WindingSystem;
                // Only non-primary systems with a test voltage are published, added or replaced
                // under their index.
                if (key > 1 && !string.IsNullOrEmpty(TRUtest))
                {
                    if (controller.WindingVoltageCollection.ContainsKey(key))
                    {
                        controller.WindingVoltageCollection[key] = TRUtest;
                    }
                    else
                    {
                        controller.WindingVoltageCollection.Add(key, TRUtest);
                    }
                }
                SetTerminalNames(query.terminalNames);
                SetWrConfigurations(query.wrConfigs);
                PropertyChanged += WindingSystemViewModelPropertyChanged;
            }
        }

        /// <summary>
        /// Only sets the matching flag to true and never clears the others. A null or unknown
        /// material falls back to copper, and the coefficient is used only for "User".
        /// </summary>
        private void SetMaterialConfiguration(float materialCoefficient, string material)
        {
            switch (material)
            {
                case "Cu":
                    CUchecked = true;
                    return;
                case "Al":
                    ALchecked = true;
                    return;
                case "User":
                    UserMaterialCoefficient = materialCoefficient.ToString(CultureInfo.InvariantCulture);
                    UserChecked = true;
                    return;
                default:
                    CUchecked = true;
                    return;
            }
        }

        /// <summary>
        /// The table comes first because SaveChangesAsync iterates it. Stored fields and terminal
        /// names are loaded before the default selection, so the defaults only fill gaps. The final
        /// save writes those filled names back when they differ from the stored ones.
        /// </summary>
        private async void LoadAsync()
        {
            DataGridItemSource = await CreateDataTableAsync();
            await GetDescriptionAsync();
            await InitializeFieldsAsync();
            SetInitialTerminalNameSelection();
            await SaveChangesAsync();
        }

        private void OpenReferenceWizardCommandExecuted()
        {
            // The dialog receives the current table and configuration string. Its result comes
            // back through TapReferenceWizardCallback.
            var view = new TapReferenceDialogView(DataGridItemSource, wizardConfigurationString);
            var size = new Size(717d, 377d);
            Messenger.Default.Send(new CustomContentDialog("Tap Reference Wizard", size, view, TapReferenceWizardCallback));
        }

        /// <summary>
        /// Writes the tap rows whose values differ from the database in one save, then the terminal
        /// names or wizard settings, then the WR configuration. After that it pushes the material,
        /// test voltage and WR range to the controller. Only entity validation errors are caught
        /// and shown in an error dialog, and the controller calls run even after such an error.
        /// </summary>
        private async Task SaveChangesAsync()
        {
            using (var context = new ToolboxDatabaseEntities())
            {
                try
                {
                    var hasChanges = false;
                    foreach (DataRow row in setupTapsDataTable.Rows)
                    {
                        var dbId = row.Field<int>("DbId");
                        // Each row is matched by its stored key, so a row must carry the DbId of
                        // an existing setup tap.
                        var setupTap = await context.SetupTaps.FindAsync(dbId);
                        var label = row.Field<string>("Label");
                        if (setupTap.Description != label)
                        {
                            setupTap.Description = label;
                            hasChanges = true;
                        }
                        // NaN in the table stands for an absent value, so it is compared and
                        // stored as null.
                        float? unom = float.IsNaN(row.Field<float>("Unom")) ? (float?)null : row.Field<float>("Unom");
                        if (setupTap.Unom != unom)
                        {
                            setupTap.Unom = unom;
                            hasChanges = true;
                        }
                        float? inom = float.IsNaN(row.Field<float>("Inom")) ? (float?)null : row.Field<float>("Inom");
                        if (setupTap.Inom != inom)
                        {
                            setupTap.Inom = inom;
                            hasChanges = true;
                        }
                        float? rnom = float.IsNaN(row.Field<float>("Rnom")) ? (float?)null : row.Field<float>("Rnom");
                        if (setupTap.Rnom != rnom)
                        {
                            setupTap.Rnom = rnom;
                            hasChanges = true;
                        }
                    }
                    if (hasChanges)
                    {
                        await LongTimeoutSaver.SaveAsync(context);
                        // Other view models of the same module are told that tap settings changed,
                        // but only when at least one tap was saved.
                        controller.ModuleMessenger.Send(new InternalMessage<Actions>(controller.CurrentId, Actions.UpdateTapSettings));
                    }

                    var windingSystem = await context.WindingSystems
                        .Where(ws => ws.ProfileId == controller.CurrentProfile.Id)
                        .Where(ws => ws.WS == (short)WindingSystem)
                        .FirstOrDefaultAsync();
                    // A null WizardSettings is replaced by an empty string, so the Equals call
                    // further down is never made on null.
                    if (windingSystem != null && string.IsNullOrEmpty(windingSystem.WizardSettings))
                    {
                        windingSystem.WizardSettings = string.Empty;
                    }
                    if (windingSystem != null && AreTerminalNamesValid())
                    {
                        // The names are joined with semicolons, for example "A;B;C;D", in the
                        // format SetTerminalNames splits. The comparison with the stored value
                        // ignores case, so a change that only differs in case is not saved.
                        var builder = new StringBuilder();
                        builder.Append(FirstTerminalName);
                        builder.Append(";");
                        builder.Append(SecondTerminalName);
                        builder.Append(";");
                        builder.Append(ThirdTerminalName);
                        builder.Append(";");
                        builder.Append(FourthTerminalName);
                        var termNames = builder.ToString();
                        var storedTermNames = windingSystem.TermNames;
                        if (string.Compare(termNames, storedTermNames, StringComparison.OrdinalIgnoreCase) != 0)
                        {
                            windingSystem.TermNames = termNames;
                            windingSystem.WizardSettings = wizardConfigurationString;
                            windingSystem.LastChangeTime = DateTime.Now;
                            await LongTimeoutSaver.SaveAsync(context);
                            // Other listeners learn the new names, and the vector diagrams are
                            // reloaded to match them.
                            var message = new TerminalNamesChangeMessage(WindingSystem, FirstTerminalName, SecondTerminalName, ThirdTerminalName, FourthTerminalName);
                            controller.ModuleMessenger.Send(new InternalMessage<TerminalNamesChangeMessage>(controller.CurrentId, message));
                            InitalizeGraphicModuleAsync();
                        }
                        else if (!string.IsNullOrEmpty(wizardConfigurationString) && !windingSystem.WizardSettings.Equals(wizardConfigurationString, StringComparison.OrdinalIgnoreCase))
                        {
                            windingSystem.WizardSettings = wizardConfigurationString;
                            windingSystem.LastChangeTime = DateTime.Now;
                            await LongTimeoutSaver.SaveAsync(context);
                        }
                    }
                    if (windingSystem != null && string.Compare(windingSystem.WRConfigs, MuxGridModel.WrConfigString, StringComparison.OrdinalIgnoreCase) != 0)
                    {
                        windingSystem.WRConfigs = MuxGridModel.WrConfigString;
                        await LongTimeoutSaver.SaveAsync(context);
                        controller.ModuleMessenger.Send(new InternalMessage<Actions>(controller.CurrentId, Actions.UpdateCaptionSources));
                    }
                }
                catch (DbEntityValidationException ex)
                {
                    Messenger.Default.Send(new ErrorDialogMessage(Helpers.GetValidationErrorMessage(ex), null));
                }

                // Each flag that is true issues its own call, in the order copper, aluminium,
                // user.
                if (CUchecked)
                {
                    await controller.ChangeMaterialCodeAsync("Cu", (int)WindingSystem);
                }
                if (ALchecked)
                {
                    await controller.ChangeMaterialCodeAsync("Al", (int)WindingSystem);
                }
                if (userChecked)
                {
                    var coefficient = ModuleController.RemoveTemperatureLabel(UserMaterialCoefficient);
                    await controller.ChangeMaterialCodeAsync("User", (int)WindingSystem, coefficient);
                }
                if (WindingSystem != WindingSystemType.Primary)
                {
                    await controller.ChangeTrUtestAsync(TRUtest, (int)WindingSystem);
                }
                await controller.ChangeWrRangeAsync(WRItest, (int)WindingSystem);
            }
        }

        private void SetInitialTerminalNameSelection()
        {
            // If the profile's standard has no entry, FirstOrDefault yields a default pair, and
            // its key is still used to fill terminal names.
            var standard = (Standards)controller.CurrentProfile.Std;
            DefaultTermNameSelection = DefaultTermNamesSource.FirstOrDefault(i => i.Key == standard);
        }

        /// <summary>
        /// Expects at least four semicolon-separated parts. Unchanged names are skipped, and the
        /// rest go through the validating setters in order. Stored "A;B;C;D" over current "B;A;C;D"
        /// throws on the first name, because the second name is still A.
        /// </summary>
        private void SetTerminalNames(string arg)
        {
            if (string.IsNullOrEmpty(arg))
            {
                return;
            }
            var names = arg.Split(';');
            if (FirstTerminalName != names[0])
            {
                FirstTerminalName = names[0];
            }
            if (SecondTerminalName != names[1])
            {
                SecondTerminalName = names[1];
            }
            if (ThirdTerminalName != names[2])
            {
                ThirdTerminalName = names[2];
            }
            if (FourthTerminalName != names[3])
            {
                FourthTerminalName = names[3];
            }
        }

        private void SetWrConfigurations(string arg)
        {
            MuxGridModel.WrConfigString = arg;
        }

        private void TapReferenceWizardCallback(object[] dialogResult)
        {
            // The first element must be the wizard's view model.
            if (dialogResult == null || dialogResult.Length < 1)
            {
                throw new ToolboxException("DialogResult cannot be null or empty");
            }
            var wizard = (TapReferenceDialogViewModel)dialogResult[0];
            if (!wizard.IsCanceled)
            {
                // A copy of the wizard's table replaces the grid source, so later edits in the
                // wizard do not reach it. The new data is stored only on the next save, but the
                // property change flags the controller as changed while in edit mode.
                DataGridItemSource = wizard.Data.Copy();
                wizardConfigurationString = wizard.ConfigurationString;
            }
        }

        /// <summary>
        /// Repeats the first three loading steps of LoadAsync, without the default terminal-name
        /// selection and without saving.
        /// </summary>
        private async void UpdateAsync()
        {
            DataGridItemSource = await CreateDataTableAsync();
            await GetDescriptionAsync();
            await InitializeFieldsAsync();
        }

        /// <summary>
        /// Handles changes from this object and from the mux grid model. IsReadOnly is ignored
        /// because it follows edit mode rather than user edits. HasChanges is set only when it is
        /// not already set.
        /// </summary>
        private void WindingSystemViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (controller.IsInEditMode && e.PropertyName != "IsReadOnly" && !controller.HasChanges)
            {
                controller.SetHasChanges(true);
            }
        }

        private bool IsCurrentWindingSystem(WindingSystemEntity windingSystem)
        {
            return windingSystem.WS == (short)WindingSystem;
        }
    }
}
