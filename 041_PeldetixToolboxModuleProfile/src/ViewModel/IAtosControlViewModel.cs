/*
 * Declares the ATOS control view model: the setup's master device, the shared WR base, the TR/WR
 * mode switch, read-only result panels, a turn ratio slave and an AtosConnected event.
 */
using System;
using System.Collections.ObjectModel;
using Peldetix.Toolbox.Database.Entities;
using Peldetix.Toolbox.Module.Profile.ViewModel.Extended;

namespace Peldetix.Toolbox.Module.Profile.ViewModel
{
    /// <summary>
    /// Contract of the ATOS control view model (see AtosControlViewModel).
    /// </summary>
    public interface IAtosControlViewModel
    {
        void Cleanup();
        event EventHandler AtosConnected;
        AtosDevice AtosMasterDevice { get; }
        bool IsAtosDevice { get; }
        bool DoSequentialMeasurementStart { get; set; }
        IWrAtosControlBase Base { get; }
        IAtosModeControlModel ModeControl { get; }
        ReadOnlyCollection<IWrResultPanelViewModel> ResultPanelModelCollection { get; }
        bool SequenceLicenceOk { get; }
        ITrControlViewModel TurnRatioSlave { get; }
        /// <summary>
        /// Kept separate from Cleanup, so callers can stop these checkers without releasing the
        /// whole model.
        /// </summary>
        void StopSafeUnsafeChekers();
    }
}
