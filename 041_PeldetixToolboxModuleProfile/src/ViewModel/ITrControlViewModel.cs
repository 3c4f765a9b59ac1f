/*
 * Declares the contract for a control view model with commands to go to A, B, C or all three, to
 * go to a tap, store and stop, plus primary and secondary tap-switch navigation. Results come back
 * through three result panel contexts and a flat ResultCollection. AtosMasterModel and IsAtosSlave
 * tie it to a master model.
 */
using GalaSoft.MvvmLight.Command;
using Peldetix.Toolbox.Database.Entities;
using Peldetix.Toolbox.Library.Data;
using Peldetix.Toolbox.Module.Profile.Common;
using Peldetix.Toolbox.Module.Profile.ViewModel.Extended;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;

namespace Peldetix.Toolbox.Module.Profile.ViewModel
{
    public interface ITrControlViewModel 
    {
        AtosControlViewModel AtosMasterModel { get; }
        RelayCommand GoAbcCommand { get; }
        RelayCommand GoACommand { get; }
        RelayCommand GoBCommand { get; }
        RelayCommand StoreCommand { get; }
        RelayCommand GoCCommand { get; }
        bool GoTap1Checked { get; set; }
        bool GoTap2Checked { get; set; }
        string GoTapButtonToolTip { get; set; }
        RelayCommand GoTapCommand { get; }
        string GoTapContent { get; }
        ICollectionView GradualSwitchPrimView { get; }
        ICollectionView GradualSwitchSecView { get; }
        /// <summary>
        /// IsAtosSlave is a read-only flag next to AtosMasterModel; neither can be set through this
        /// interface.
        /// </summary>
        bool IsAtosSlave { get; }
        bool IsChangeEnabled { get; }
        bool IsContinious { get; set; }
        bool IsControlEnabled { get; }
        IMeasurementController MeasurementControllerInstance { get; }
        bool PrimGradualSwitchEnabled { get; }
        TrResultPanelViewModel ResultPanelContextA { get; }
        TrResultPanelViewModel ResultPanelContextB { get; }
        TrResultPanelViewModel ResultPanelContextC { get; }
        bool SecGradualSwitchEnabled { get; }
        RelayCommand StopCommand { get; }
        /// <summary>
        /// Primary and secondary sides each get first, last, next and previous commands, matching
        /// GradualSwitchPrimView and GradualSwitchSecView and their enable flags.
        /// </summary>
        RelayCommand SwitchPrimFirst { get; }
        RelayCommand SwitchPrimLast { get; }
        RelayCommand SwitchPrimNext { get; }
        RelayCommand SwitchPrimPrev { get; }
        RelayCommand SwitchSecFirst { get; }
        RelayCommand SwitchSecLast { get; }
        RelayCommand SwitchSecNext { get; }
        RelayCommand SwitchSecPrev { get; }
        IVectorGroupSelectionViewModel VectorModel { get; }
        /// <summary>
        /// VoltageSelectionSource supplies the choices as strings and VoltageSelectionValue is the
        /// settable selection, a pair suited to a combo box binding.
        /// </summary>
        IEnumerable<string> VoltageSelectionSource { get; }
        string VoltageSelectionValue { get; set; }
        /// <summary>
        /// ResultCollection is an IList of TrResultCalculated that sits beside the three per-panel
        /// result contexts A, B and C.
        /// </summary>
        IList<TrResultCalculated> ResultCollection { get; }
    }
}
