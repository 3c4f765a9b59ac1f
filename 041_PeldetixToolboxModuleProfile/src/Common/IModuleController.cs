using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Messaging;
using Peldetix.Toolbox.Library.MVVM.CommonMessages;

namespace Peldetix.Toolbox.Module.Profile.Common
{
    /// <summary>
    /// The controller of one open profile tab: the profile, the tab's messenger, the edit mode
    /// with its change tracking, and the measurement controllers of the tab's device tabs.
    /// </summary>
    public interface IModuleController
    {
        event EventHandler ActiveMeasurementControllerListChanged;

        /// <summary>Asks the views to save or drop pending edits; Cancel stops the close.</summary>
        event EventHandler<CancelEventArgs> CheckAndSaveChanges;

        event EventHandler<EditModeEventArgs> EditModeChanged;

        /// <summary>CurrentProfile was replaced by a newly loaded instance.</summary>
        event EventHandler EntitiesUpdated;

        event EventHandler HasChangesChanged;

        event EventHandler MeasurementStateChaged;

        event EventHandler ModuleClosing;

        event EventHandler RollbackChanges;

        event EventHandler SavingChanges;

        event EventHandler VoltageValuesListChanged;

        List<IMeasurementController> ActiveMeasurementControllerList { get; }

        string CurrentId { get; }

        Database.Entities.Profile CurrentProfile { get; set; }

        bool HasChanges { get; }

        bool IsClosing { get; }

        bool IsInEditMode { get; }

        bool IsMeasuring { get; }

        NavigationAction Mode { get; }

        Messenger ModuleMessenger { get; }

        List<string> VoltageValues { get; }

        Dictionary<int, string> WindingDescriptionCollection { get; }

        Dictionary<int, string> WindingVoltageCollection { get; }

        bool CanClose();

        Task ChangeMaterialCodeAsync(string code, int ws, string coefficient = null);

        Task ChangeMaterialCoefficientAsync(float coefficient, int ws);

        Task ChangeTrUtestAsync(string value, int ws);

        Task ChangeWrRangeAsync(string value, int ws);

        void FireRollbackChanges();

        void RegisterMeasurementController(IMeasurementController measurementController);

        void SetHasChanges(bool hasChanges);

        void SetModuleEditMode(bool isInEditMode);

        void SetModuleIsClosing(bool isClosing);

        void SetSavingChangesState();

        void SetVoltageValues(string windingSystem);

        void UnregisterMeasurementController(IMeasurementController measurementController);
    }
}
