/*
 * Declares what a device tab's measurement controller exposes to the rest of the profile module:
 * change events for connection, measuring, status, safety and selection state, properties that
 * hold that state, and methods that act on it. ModuleController keeps a list of registered
 * implementations. It subscribes to MeasurementStateChanged on each one and reads IsMeasuring
 * across all of them to get the module's own measuring state.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Messaging;
using Peldetix.Device.Driver.Common;
using Peldetix.Toolbox.Database.Entities;
using Peldetix.Toolbox.Module.Profile.ViewModel;

namespace Peldetix.Toolbox.Module.Profile.Common
{
    /// <summary>
    /// Contract of one device tab's measurement controller (see MeasurementController).
    /// </summary>
    public interface IMeasurementController
    {
        event EventHandler CloseTab;
        event EventHandler<ConnectionStateEventArgs> ConnectionStateChanged;
        event EventHandler CurrentSelectedVGCaptionChanged;
        event EventHandler FocuseTab;
        /// <summary>
        /// ModuleController subscribes to this when a controller registers and forwards it as its
        /// own MeasurementStateChaged. Without it being raised, a change in IsMeasuring goes
        /// unnoticed by the module's listeners.
        /// </summary>
        event EventHandler<MeasurementStateEventArgs> MeasurementStateChanged;
        event EventHandler NoReactOnVoltageChangesChanged;
        event EventHandler<MeasurementGeneratorEventArgs> OnMasurementGeneratorStateChanged;
        event EventHandler SafeUnsafeChanged;
        event EventHandler<MeasurementStatusEventArgs> StatusChanged;
        event EventHandler TrafoCheckChanged;
        event EventHandler VGRelaisUpdated;
        event EventHandler WindingSystemSelectionChanged;
        event EventHandler IsEmergencyChanged;
        Device.Driver.Common.CommunicationTypes CommunicationType { get; set; }
        IConfigurationParameter Configuration { get; }
        IConnectionViewModel ConnectionModel { get; set; }
        Messenger ControllerMessenger { get; }
        /// <summary>
        /// The Current* values have no setter in this contract, so callers change them only through
        /// the matching Set* methods further down.
        /// </summary>
        ConfigurationMode CurrentConfigurationMode { get; }
        string CurrentId { get; }
        KeyValuePair<int, string> CurrentSelectedVGCaption { get; }
        string CurrentStatus { get; }
        TrafoCheck CurrentTrafoCheck { get; }
        DataAdapter.DataAdapter.WS CurrentWindingSystemSelection { get; }
        bool IsConnected { get; set; }
        bool IsEmergency { get; set; }
        bool IsGeneratingMeasurements { get; set; }
        /// <summary>
        /// ModuleController.IsMeasuring is true while at least one registered controller returns
        /// true here.
        /// </summary>
        bool IsMeasuring { get; set; }
        /// <summary>
        /// IsUnsafe and IsEmergency are read here, but IsUnsafe has no setter, so SetSecurityMode
        /// is the only member of this contract that takes an unsafe value.
        /// </summary>
        bool IsUnsafe { get; }
        bool MainMeasurementCreatingProcess { get; set; }
        /// <summary>
        /// ModuleController writes this id into its log lines when the controller is registered or
        /// unregistered.
        /// </summary>
        string MeasurementId { get; }
        IModuleController ModuleControllerInstance { get; }
        bool NoDialogs { get; set; }
        bool NoReactionOnTrVoltageChanges { get; }
        string TransformerConfiguration { get; }
        int VectorGroupType { get; }
        List<string> VoltageValuesFull { get; }
        Lazy<IDictionary<WindingSystem, string>> WSSelectionSource { get; }
        void AvoidReactionOnVoltageChanges(bool avoid);
        Task<bool> CheckAndUpdateVectorGroupsAsync(string value, IDriverBase driver);
        Task CheckAndUpdateVGRelaisConfigsAsync(string value);
        TrafoCheck CreateNewTrafoCheck();
        void FireCloseTab();
        void FireFocuseTab();
        Task<bool> GenerateTurnRatioMeasurementsAsync(VectorGroup vectorGroup, bool sendUpdateMessage, bool askRewriteOrNew);
        void InitializeMeasurementAsync();
        void ResetStatusText();
        void SetCurrentConfigurationMode(ConfigurationMode mode);
        void SetCurrentSelectedVGCaption(KeyValuePair<int, string> value);
        void SetCurrentTrafoCheck(TrafoCheck trafoCheck);
        void SetCurrentWindingSystemSelection(string wsExpression);
        void SetStatus(string status);
        Task OnTabClosedAsync();
        void SetSecurityMode(bool isUnsafe, bool isEmergency);
    }
}
