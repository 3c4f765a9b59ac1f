/*
 * Declares the WR current range selection: eleven caption and checked pairs, the selected value
 * with its IRange number, and the minimum and maximum range values. It also carries the device
 * name, a set command and a SelectionChanged event. Initialize receives an IWRxxAdapter, and
 * WriteConfigurationValues copies the chosen range into a WRxxConfiguration.
 */
using System;
using GalaSoft.MvvmLight.Command;
using Peldetix.Device.Driver.WRxx;

namespace Peldetix.Toolbox.Module.Profile.ViewModel.Extended
{
    /// <summary>
    /// Contract of the WR current range selection (see WrRangeViewModel).
    /// </summary>
    public interface IWrRangeViewModel
    {
        event EventHandler SelectionChanged;
        void Cleanup();
        RelayCommand SetCommand { get; }
        float IRange { get; }
        string GroupName { get; }
        /// <summary>
        /// Each Caption_n labels the choice whose state is Checked_n, giving eleven numbered slots
        /// from 1 to 11.
        /// </summary>
        string Caption_1 { get; }
        bool Checked_1 { get; set; }
        string Caption_2 { get; }
        bool Checked_2 { get; set; }
        string Caption_3 { get; }
        bool Checked_3 { get; set; }
        string Caption_4 { get; }
        bool Checked_4 { get; set; }
        string Caption_5 { get; }
        bool Checked_5 { get; set; }
        string Caption_6 { get; }
        bool Checked_6 { get; set; }
        string Caption_7 { get; }
        bool Checked_7 { get; set; }
        string Caption_8 { get; }
        bool Checked_8 { get; set; }
        string Caption_9 { get; }
        bool Checked_9 { get; set; }
        string Caption_10 { get; }
        bool Checked_10 { get; set; }
        string Caption_11 { get; }
        bool Checked_11 { get; set; }
        string HeaderContent { get; }
        string SelectedValue { get; set; }
        string DeviceName { get; }
        float MinimumRangeValue { get; }
        float MaximumRangeValue { get; }
        void Initialize(IWRxxAdapter wrxx);
        /// <summary>
        /// Passed by ref, as in the mode settings, so assignments reach the caller's configuration
        /// variable.
        /// </summary>
        void WriteConfigurationValues(ref WRxxConfiguration configuration);
    }
}
