/*
 * Declares the contract for a settings grid view model with twelve settable MuxConfigCombi cells,
 * in which no letter is paired with its own position number. It also carries lookup collections,
 * captions and terminal names. OK and cancel commands, group and reset operations, and four events
 * (Changed, Reset, Canceled, SelectionChanged) let owners react to edits without polling the
 * cells.
 */
using GalaSoft.MvvmLight.Command;
using Peldetix.Toolbox.Library.Data;
using Peldetix.Toolbox.Module.Profile.Common;
using System;
using System.Collections.Generic;

namespace Peldetix.Toolbox.Module.Profile.ViewModel.Extended
{
    public interface IMuxSettingsGridViewModel
    {
        MuxConfigCombi A2 { get; set; }
        MuxConfigCombi A3 { get; set; }
        MuxConfigCombi A4 { get; set; }
        void ActivateGroup();
        MuxConfigCombi B1 { get; set; }
        MuxConfigCombi B3 { get; set; }
        MuxConfigCombi B4 { get; set; }
        MuxConfigCombi C1 { get; set; }
        MuxConfigCombi C2 { get; set; }
        MuxConfigCombi C4 { get; set; }
        RelayCommand CancelCommand { get; }
        event EventHandler Canceled;
        string Caption { get; }
        IEnumerable<string> Captions { get; }
        event EventHandler Changed;
        ObservableDictionary<int, string> CombinationCollection { get; }
        MuxConfigCombi[] ConfigurationCollection { get; }
        MuxConfigCombi D1 { get; set; }
        MuxConfigCombi D2 { get; set; }
        MuxConfigCombi D3 { get; set; }
        bool ExtraChecked { get; set; }
        bool ExtraEnabled { get; set; }
        string GetDisplayString(string config);
        RelayCommand OkCommand { get; }
        event EventHandler Reset;
        void ResetAll();
        void ResetGroup();
        /// <summary>
        /// SelectionChanged is the only event here with a typed argument,
        /// MuxConfigCombiChangedArgs; the other three use plain EventHandler.
        /// </summary>
        event EventHandler<MuxConfigCombiChangedArgs> SelectionChanged;
        void SetFirstTerminalName(string name);
        void SetFourthTerminalName(string name);
        void SetSecondTerminalName(string name);
        /// <summary>
        /// SetTerminalNames takes one string, beside four setters that take one name each; T1 to T4
        /// are get-only, so callers change them only through these methods.
        /// </summary>
        void SetTerminalNames(string terminalNames);
        void SetThirdTerminalName(string name);
        string T1 { get; }
        string T2 { get; }
        string T3 { get; }
        string T4 { get; }
        Peldetix.DataAdapter.DataAdapter.WS WindingSystem { get; set; }
        string WrConfigString { get; set; }
        bool ShowNeutrals { get; set; }
    }
}
