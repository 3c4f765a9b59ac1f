/*
 * Holds the state of one open profile tab: its profile, a private messenger, the edit-mode and
 * has-changes flags, and the registered measurement controllers. The flag setters raise their
 * events only when a value actually changes, and the controller list is guarded by a lock. The
 * Change*Async methods each open a fresh database context and load the matching rows of the
 * current profile. They write a value only when it differs from the stored one, stamp
 * LastChangeTime, and save through LongTimeoutSaver. Because they read CurrentProfile.Id, the
 * profile must be set before they are called.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Entity;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Messaging;
using log4net;
using Peldetix.DataAdapter;
using Peldetix.Toolbox.Database;
using Peldetix.Toolbox.Database.Entities;
using Peldetix.Toolbox.Database.Queries;
using Peldetix.Toolbox.Library.MVVM.CommonMessages;

namespace Peldetix.Toolbox.Module.Profile.Common
{
    /// <summary>
    /// Implements <see cref="IModuleController"/> for one open profile tab. Edits made by the
    /// views are tracked through SetHasChanges; the winding values the views change are written
    /// to the database through the Change*Async methods.
    /// </summary>
    public class ModuleController : IModuleController
    {
        /// <summary>
        /// Removed by RemoveTemperatureLabel wherever it occurs in the text.
        /// </summary>
        private const string TEMPERATURE_LABEL = "°C";

        private static readonly ILog log = LogManager.GetLogger(typeof(ModuleController));

        /// <summary>
        /// Guards ActiveMeasurementControllerList in RegisterMeasurementController,
        /// UnregisterMeasurementController and IsMeasuring; the events are raised after the lock is
        /// released.
        /// </summary>
        private readonly object listLock = new object();
        /// <summary>
        /// The constructor assigns this field directly, so no EntitiesUpdated is raised for the
        /// initial profile.
        /// </summary>
        private Database.Entities.Profile currentProfile;
        private bool hasChanges;

        public ModuleController(Database.Entities.Profile profile, string id, NavigationAction mode)
        {
            currentProfile = profile;
            CurrentId = id;
            Mode = mode;
            // A separate Messenger instance, not Messenger.Default, so notifications sent on it
            // reach only the recipients registered with this tab.
            ModuleMessenger = new Messenger();
            ActiveMeasurementControllerList = new List<IMeasurementController>();
            VoltageValues = new List<string>();
            WindingDescriptionCollection = new Dictionary<int, string>();
            WindingVoltageCollection = new Dictionary<int, string>();

            // A newly created profile is opened in edit mode once its settings are saved.
            ModuleMessenger.Register<NotificationMessage>(this, m =>
            {
                // Other notifications on this messenger are ignored; a repeated SET_EDIT_MODE is
                // harmless because SetModuleEditMode returns early when already in edit mode.
                if (m.Notification == ProfileModuleNotifications.SET_EDIT_MODE)
                {
                    SetModuleEditMode(true);
                }
            });

            log.Info($"Module controller created, id {id}, profile {profile?.Name}, mode {mode}");
        }

        public event EventHandler ActiveMeasurementControllerListChanged;

        public event EventHandler<CancelEventArgs> CheckAndSaveChanges;

        public event EventHandler<EditModeEventArgs> EditModeChanged;

        public event EventHandler EntitiesUpdated;

        public event EventHandler HasChangesChanged;

        public event EventHandler MeasurementStateChaged;

        public event EventHandler ModuleClosing;

        public event EventHandler RollbackChanges;

        public event EventHandler SavingChanges;

        public event EventHandler VoltageValuesListChanged;

        public List<IMeasurementController> ActiveMeasurementControllerList { get; }

        public string CurrentId { get; }

        public Database.Entities.Profile CurrentProfile
        {
            get { return currentProfile; }
            set
            {
                currentProfile = value;
                // Raised on every assignment, even when the same instance is set again.
                EntitiesUpdated?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Changed only through SetHasChanges, which raises HasChangesChanged.
        /// </summary>
        public bool HasChanges => hasChanges;

        public bool IsClosing { get; private set; }

        public bool IsInEditMode { get; private set; }

        public bool IsMeasuring
        {
            get
            {
                lock (listLock)
                {
                    // Any returns false for an empty list, so a module with no registered
                    // controllers is never measuring.
                    return ActiveMeasurementControllerList.Any(m => m.IsMeasuring);
                }
            }
        }

        public NavigationAction Mode { get; }

        public Messenger ModuleMessenger { get; }

        public List<string> VoltageValues { get; private set; }

        public Dictionary<int, string> WindingDescriptionCollection { get; }

        public Dictionary<int, string> WindingVoltageCollection { get; }

        /// <summary>
        /// Removes a trailing temperature unit, e.g. "180 °C" gives "180".
        /// </summary>
        public static string RemoveTemperatureLabel(string value)
        {
            // "180 °C" becomes "180 " after Replace and "180" after Trim; every occurrence of the
            // label is removed, not only a trailing one, and null yields null.
            return value?.Replace(TEMPERATURE_LABEL, string.Empty).Trim();
        }

        /// <summary>
        /// Whether the text is a number in invariant notation, e.g. "234.5".
        /// </summary>
        public static bool CheckIsValidFloat(string value)
        {
            // Invariant culture means "234.5" passes while "234,5" fails; NumberStyles.Float also
            // accepts a sign, surrounding spaces and an exponent such as "1e3", but not thousands
            // separators. A null input returns false.
            return float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out _);
        }

        /// <summary>
        /// Lets the views save or drop pending edits; false when one of them cancels.
        /// </summary>
        public bool CanClose()
        {
            // Every handler receives the same args, so a single handler that sets Cancel blocks
            // the close; with no handlers the method returns true.
            var args = new CancelEventArgs();
            CheckAndSaveChanges?.Invoke(this, args);
            return !args.Cancel;
        }

        /// <summary>
        /// Stores the winding system's material: Cu and Al with their temperature coefficient,
        /// User with the given one.
        /// </summary>
        public async Task ChangeMaterialCodeAsync(string code, int ws, string coefficient = null)
        {
            float tcMaterial;
            // Any code other than "Cu" or "Al", including "User", parses coefficient; a null or
            // non-invariant coefficient makes float.Parse throw before the database is touched.
            switch (code)
            {
                case "Cu":
                    tcMaterial = MaterialTempIndex.CopperTempIndex.Min;
                    break;
                case "Al":
                    tcMaterial = MaterialTempIndex.AluminumTempIndex.Min;
                    break;
                default:
                    tcMaterial = float.Parse(coefficient, NumberStyles.Float, CultureInfo.InvariantCulture);
                    break;
            }

            await UpdateWindingSystemAsync(ws, w =>
            {
                // Nothing is saved and LastChangeTime stays as it is when both the code and the
                // coefficient already match.
                if (w.TCMaterialHelpField == code && w.TCMaterial == tcMaterial)
                {
                    return false;
                }

                w.TCMaterialHelpField = code;
                w.TCMaterial = tcMaterial;
                return true;
            });
        }

        /// <summary>
        /// Stores a user material coefficient for a winding system whose material is User.
        /// </summary>
        public Task ChangeMaterialCoefficientAsync(float coefficient, int ws)
        {
            return UpdateWindingSystemAsync(ws, w =>
            {
                // A winding system whose material is Cu or Al keeps its coefficient; the value is
                // written only while the material is User and the coefficient differs.
                if (w.TCMaterialHelpField != "User" || w.TCMaterial == coefficient)
                {
                    return false;
                }

                w.TCMaterial = coefficient;
                return true;
            });
        }

        /// <summary>
        /// Stores the TR test voltage on the vector groups whose second winding system is ws.
        /// </summary>
        public async Task ChangeTrUtestAsync(string value, int ws)
        {
            using (var context = new ToolboxDatabaseEntities())
            {
                // Matches vector groups of the current profile by the WS of their WindingSystem_1
                // navigation.
                var vectorGroups = await context.VectorGroups
                    .Where(v => v.ProfileId == CurrentProfile.Id && v.WindingSystem_1.WS == ws)
                    .ToListAsync();

                // Only the rows whose value differs are touched, and each gets a new
                // LastChangeTime; the save is skipped when none differ.
                var changed = vectorGroups.Where(v => v.TRUTest != value).ToList();
                foreach (var vectorGroup in changed)
                {
                    vectorGroup.TRUTest = value;
                    vectorGroup.LastChangeTime = DateTime.Now;
                }

                if (changed.Count > 0)
                {
                    await LongTimeoutSaver.SaveAsync(context);
                }
            }
        }

        /// <summary>
        /// Stores the WR current range of a winding system.
        /// </summary>
        public Task ChangeWrRangeAsync(string value, int ws)
        {
            return UpdateWindingSystemAsync(ws, w =>
            {
                if (w.WRRange == value)
                {
                    return false;
                }

                w.WRRange = value;
                return true;
            });
        }

        public void FireRollbackChanges()
        {
            RollbackChanges?.Invoke(this, EventArgs.Empty);
        }

        public void RegisterMeasurementController(IMeasurementController measurementController)
        {
            lock (listLock)
            {
                // A duplicate registration returns here, before the subscription, so each
                // controller's MeasurementStateChanged handler is attached only once.
                if (ActiveMeasurementControllerList.Contains(measurementController))
                {
                    return;
                }

                ActiveMeasurementControllerList.Add(measurementController);
            }

            measurementController.MeasurementStateChanged += OnMeasurementStateChanged;
            log.Info($"Measurement controller {measurementController.MeasurementId} registered in module {CurrentId}");
            // Raised only for a real addition, outside the lock.
            ActiveMeasurementControllerListChanged?.Invoke(this, EventArgs.Empty);
        }

        public void SetHasChanges(bool hasChanges)
        {
            // A repeated value raises no HasChangesChanged.
            if (this.hasChanges == hasChanges)
            {
                return;
            }

            this.hasChanges = hasChanges;
            HasChangesChanged?.Invoke(this, EventArgs.Empty);
        }

        public void SetModuleEditMode(bool isInEditMode)
        {
            if (IsInEditMode == isInEditMode)
            {
                return;
            }

            IsInEditMode = isInEditMode;
            log.Info($"Module {CurrentId} edit mode {isInEditMode}");
            EditModeChanged?.Invoke(this, new EditModeEventArgs(isInEditMode));
        }

        public void SetModuleIsClosing(bool isClosing)
        {
            // IsClosing is stored for both values, but ModuleClosing is raised only when it
            // becomes true; setting false notifies nobody.
            IsClosing = isClosing;
            if (isClosing)
            {
                log.Info($"Module {CurrentId} closing");
                ModuleClosing?.Invoke(this, EventArgs.Empty);
            }
        }

        public void SetSavingChangesState()
        {
            SavingChanges?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Offers the test voltages of the primary winding type (e.g. "∆" or "Yn").
        /// </summary>
        public void SetVoltageValues(string windingSystem)
        {
            // Assigns a new list rather than filling the old one, so a list obtained earlier keeps
            // its old values; the event fires even when the values are unchanged.
            VoltageValues = ProfilTypes.GetWinding(windingSystem).Udef250.Select(v => v.Bez).ToList();
            VoltageValuesListChanged?.Invoke(this, EventArgs.Empty);
        }

        public void UnregisterMeasurementController(IMeasurementController measurementController)
        {
            lock (listLock)
            {
                // Remove returns false for a controller that was never registered; then nothing is
                // unsubscribed and no event is raised.
                if (!ActiveMeasurementControllerList.Remove(measurementController))
                {
                    return;
                }
            }

            measurementController.MeasurementStateChanged -= OnMeasurementStateChanged;
            log.Info($"Measurement controller {measurementController.MeasurementId} unregistered from module {CurrentId}");
            ActiveMeasurementControllerListChanged?.Invoke(this, EventArgs.Empty);
        }

        private void OnMeasurementStateChanged(object sender, MeasurementStateEventArgs e)
        {
            // Forwards without the measuring flag and with this controller as sender; listeners
            // re-read IsMeasuring, which covers all registered controllers.
            MeasurementStateChaged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Loads the winding system ws of the current profile, applies the change and saves when
        /// the change function reports a difference.
        /// </summary>
        private async Task UpdateWindingSystemAsync(int ws, Func<WindingSystem, bool> change)
        {
            using (var context = new ToolboxDatabaseEntities())
            {
                // SingleOrDefaultAsync yields null when no row matches and throws when more than
                // one does.
                var windingSystem = await context.WindingSystems
                    .SingleOrDefaultAsync(w => w.ProfileId == CurrentProfile.Id && w.WS == ws);

                // The change function runs only when the row exists, so a missing winding system
                // is skipped silently.
                if (windingSystem != null && change(windingSystem))
                {
                    // LastChangeTime is stamped only when the change function reported a
                    // difference.
                    windingSystem.LastChangeTime = DateTime.Now;
                    await LongTimeoutSaver.SaveAsync(context);
                }
            }
        }
    }
}
