/*
 * Declares one WR result panel: a channel with its winding system, phase and mux settings, plus
 * commands to move between taps. It also exposes tap collection views, the quality assistant state
 * and display texts for the latest measurement. Because it is INotifyPropertyChanged,
 * implementations report their changes to bound views. Update takes each new WRxxMeasurement
 * together with whether quality evaluation is on, and ResetDisplay clears the display.
 * SwitchRelaysAsync is the only awaitable member.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows;
using GalaSoft.MvvmLight.Command;
using Peldetix.Device.Driver.InformationHandling;
using Peldetix.Device.Driver.WRxx;
using Peldetix.Toolbox.Database.Entities;
using Peldetix.Toolbox.Library.Data;
using Peldetix.Toolbox.Module.Profile.Common;
using Peldetix.Toolbox.Module.Profile.ViewModel.Extended;
using static Peldetix.DataAdapter.DataAdapter;

namespace Peldetix.Toolbox.Module.Profile.ViewModel
{
    /// <summary>
    /// Contract of one WR result display panel (see WrResultPanelViewModel).
    /// </summary>
    public interface IWrResultPanelViewModel : INotifyPropertyChanged
    {
        void Cleanup();
        event EventHandler CaptionSourceChanged;
        string BusyContentText { get; }
        ObservableDictionary<string, string> CaptionItemsSource { get; }
        int CaptionSelection { get; set; }
        KeyValuePair<int, char> Channel { get; set; }
        string DisplayText { get; set; }
        IWRxxAdapter DriverInstance { get; }
        RelayCommand GoToFirstTapCommand { get; }
        RelayCommand GoToLastTapCommand { get; }
        bool IsActivated { get; set; }
        bool IsActive { get; }
        bool IsAtosControl { get; set; }
        bool IsAutomaticTapChanger { get; set; }
        bool IsChannelOff { get; set; }
        bool IsEnabled { get; }
        bool IsTapchangeActive { get; }
        bool IsTapChangerEnabled { get; }
        WRxxMeasurement LastMeasurementObj { get; }
        string MemberChannel { get; set; }
        string MemberDetails { get; }
        string Mux { get; set; }
        IMuxSettingsGridViewModel MuxGridModel { get; }
        MuxInfo MuxInfoObject { get; set; }
        RelayCommand NextTapCommand { get; }
        string[] OnOffChannelSelectionSource { get; }
        int OnOffSelection { get; set; }
        int OnOrOffloadTapChanger { get; set; }
        string Phase { get; }
        RelayCommand PreviousTapCommand { get; }
        int Quality { get; set; }
        bool QualityAssistantEnabled { get; set; }
        Visibility QualityAssistantVisibility { get; }
        /// <summary>
        /// Only a setter is declared, so a WRxxMeasurementQuality can be pushed into the panel but
        /// not read back through this contract.
        /// </summary>
        WRxxMeasurementQuality QualityParmeter { set; }
        int SetupTapId { get; }
        RelayCommand SwitchTapModeCommand { get; }
        ICollectionView TapChangerCollectionView { get; }
        ObservableDictionary<int, string> TapChangerSource { get; }
        float TapSwitchTime { get; set; }
        /// <summary>
        /// Each key pairs a WindingSystem with a string and maps to its own collection view of
        /// taps.
        /// </summary>
        Dictionary<KeyValuePair<WindingSystem, string>, ICollectionView> TapViewSourceCollection { get; set; }
        string Title { get; set; }
        WS WindingSystem { get; set; }
        WindingSystem WindingSystemObject { get; }
        short WrChannel { get; set; }
        int WsSelection { get; set; }
        IDictionary<WindingSystem, string> WsSource { get; }
        void ResetDisplay();
        void SetMuxConfiguration(ICollection<DriverInformationCombo> arg);
        Task SwitchRelaysAsync();
        /// <summary>
        /// The qualityEnabled flag arrives with each measurement rather than being read from
        /// QualityAssistantEnabled, so the caller decides it on every update.
        /// </summary>
        void Update(WRxxMeasurement measurement, bool qualityEnabled);
        void UpdateTapsSelectionSource();
    }
}
