/*
 * Declares the shared contract for Wr and Atos control view models. It holds four result display
 * contexts, mode, range, temperature and length correction models, demag and tap-switch settings,
 * and start, stop and store commands. Range view models are held per driver, and tap views are
 * held per winding system and string key.
 */
using Peldetix.Device.Driver.Common;
using Peldetix.Toolbox.Database.Entities;
using Peldetix.Toolbox.Library.Data;
using Peldetix.Toolbox.Module.Profile.Common;
using Peldetix.Toolbox.Module.Profile.ViewModel.Extended;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;

namespace Peldetix.Toolbox.Module.Profile.ViewModel
{
    public interface IWrAtosControlBase
    {
        IWrAutoTapSwitchViewModel AutoTapSwitchSettingsModel { get; }
        string CurrentTime { get; }
        WrDemagButtonViewModel DemagButtonModel { get; }
        /// <summary>
        /// DemagCommand is the only generic command here and takes an object array parameter.
        /// </summary>
        RelayCommand<object[]> DemagCommand { get; }
        IWrResultPanelViewModel FirstDisplayContext { get; }
        IWrResultPanelViewModel FourthDisplayContext { get; }
        WrLenghtCorrectionViewModel LenghtCorrectionModel { get; }
        IMeasurementController MeasurementControllerInstance { get; }
        IWrModeViewModel ModeTabContext { get; }
        ObservableDictionary<IDriverBase, IWrRangeViewModel> RangeTabContextCollection { get; }
        IWrResultPanelViewModel SecondDisplayContext { get; }
        string StartButtonText { get; }
        RelayCommand StartCommand { get; }
        RelayCommand StopCommand { get; }
        RelayCommand StoreCommand { get; }
        /// <summary>
        /// The key pairs a WindingSystem with a string, so one winding system can map to several
        /// views, one per distinct string.
        /// </summary>
        Dictionary<KeyValuePair<WindingSystem, string>, ICollectionView> TapViewSourceCollection { get; }
        IWrTempCorrectionViewModel TempCorrectionModel { get; }
        WrTempGridViewModel TempGridModel { get; }
        IWrResultPanelViewModel ThirdDisplayContext { get; }
        /// <summary>
        /// TimerActive and ShowDialogAtTimerStop are the only settable members here.
        /// </summary>
        bool TimerActive { get; set; }
        bool ShowDialogAtTimerStop { get; set; }
    }
}
