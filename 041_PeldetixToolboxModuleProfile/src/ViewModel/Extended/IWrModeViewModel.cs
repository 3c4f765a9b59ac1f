/*
 * Declares the WR measurement mode settings: single, continuous or interval mode, the interval
 * count and time, automatic stop conditions by resistance and by time, and a quality assistant
 * toggle. Each selection pairs a WRxx enum value with its display string, drawn from the matching
 * source collection. WriteConfigurationValues copies the chosen settings into a WRxxConfiguration.
 */
using System;
using System.Collections.Generic;
using GalaSoft.MvvmLight.Command;
using Peldetix.Device.Driver.WRxx;
using Peldetix.Toolbox.Library.Data;

namespace Peldetix.Toolbox.Module.Profile.ViewModel.Extended
{
    /// <summary>
    /// Contract of the WR measurement mode settings (see WrModeViewModel).
    /// </summary>
    public interface IWrModeViewModel
    {
        void Cleanup();
        event EventHandler QualityAssistantChanged;
        bool ControlEnabled { get; }
        string DBMode { get; }
        string GroupName { get; }
        int IntervalCountValue { get; set; }
        SerializableKeyValuePair<WRxxIntervalTime, string> IntervalTimeSelection { get; set; }
        ICollection<SerializableKeyValuePair<WRxxIntervalTime, string>> IntervalTimeSource { get; }
        bool IsContiniousModeChecked { get; set; }
        bool IsIntervalModeChecked { get; set; }
        bool IsQualityAssistantEnabled { get; set; }
        bool IsSingleModeChecked { get; set; }
        /// <summary>
        /// Nullable, so an implementation can report no remaining count at all, which is different
        /// from zero.
        /// </summary>
        int? RemainingIntervalSteps { get; set; }
        RelayCommand ResetCommand { get; }
        void SetResultCounter();
        SerializableKeyValuePair<WRxxAutoStopR, string> StopConditionProcSelection { get; set; }
        ICollection<SerializableKeyValuePair<WRxxAutoStopR, string>> StopConditionProcSource { get; }
        SerializableKeyValuePair<WRxxAutoStopTime, string> StopConditionTimeSelection { get; set; }
        ICollection<SerializableKeyValuePair<WRxxAutoStopTime, string>> StopConditionTimeSource { get; }
        /// <summary>
        /// The configuration is passed by ref, so any assignment made inside reaches the caller's
        /// own variable.
        /// </summary>
        void WriteConfigurationValues(ref WRxxConfiguration configuration);
    }
}
