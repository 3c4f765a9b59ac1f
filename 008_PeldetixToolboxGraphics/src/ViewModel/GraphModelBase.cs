/*
 * Holds a PlotModel for a chart view and zooms it to a percentage picked from
 * GraphHelper.ZoomValueArray. When the view reports itself loaded, Load runs unless IsDataLoaded
 * is already true. Each change to SelectedZoomValue is turned into ZoomFactor by GraphHelper, and
 * the axes are then reset and zoomed by that factor. The reset command forces this to run again
 * even when the selection is already 100.
 */
using Peldetix.Toolbox.Graphics.Common;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;
using OxyPlot;
using OxyPlot.Axes;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;

namespace Peldetix.Toolbox.Graphics.ViewModel
{
    public abstract class GraphModelBase : ViewModelBase
    {
        private bool isLoaded;

        /// <summary>
        /// Commands are created, but the messenger is null, so MessengerInstance keeps the base
        /// class default.
        /// </summary>
        protected GraphModelBase() : this(true, true, null)
        {
        }
        private int selectedZoomValue = 100;
        protected GraphModelBase(bool initializeCommands, bool initializeMessenger, IMessenger messengerInstance)
        {
            GraphModel = GraphHelper.GetPlotModelInstance();
            ViewType = new ObservableCollection<string>();

            // The messenger is replaced only when the flag is set and an instance is passed.
            if (initializeMessenger && messengerInstance != null)
            {
                MessengerInstance = messengerInstance;
            }

            // When this flag is false, ResetZoomLevelCommand stays null.
            if (initializeCommands)
            {
                ResetZoomLevelCommand = new RelayCommand(ResetZoomCommandExecuted);
            }
        }

        public PlotModel GraphModel { get; }

        public bool IsControlLoaded
        {
            get => isLoaded;
            set
            {
                // Setting the same value again raises no notification and starts no load.
                if (isLoaded != value)
                {
                    isLoaded = value;
                    RaisePropertyChanged(() => IsControlLoaded);

                    // Load runs on each change to true while IsDataLoaded is false, so a subclass
                    // must set IsDataLoaded to stop later loads.
                    if (value && !IsDataLoaded)
                    {
                        Load();
                    }
                }
            }
        }

        public RelayCommand ResetZoomLevelCommand { get; }

        public int SelectedZoomValue
        {
            get => selectedZoomValue;

            set
            {
                if (selectedZoomValue != value)
                {
                    selectedZoomValue = value;
                    RaisePropertyChanged(() => SelectedZoomValue);
                    // The zoom is applied after listeners have been told about the new selection.
                    HandleZoomFactor();
                }
            }
        }

        public ObservableCollection<string> ViewType { get; }

        /// <summary>
        /// This stays 0.0 until the first change to SelectedZoomValue.
        /// </summary>
        public double ZoomFactor { get; private set; } = 0.0;

        public IEnumerable<int> ZoomLevelSource => GraphHelper.ZoomValueArray;

        protected CategoryAxis CategoryHorizontalAxis { get; set; }

        protected bool GraphIsUpdating { get; }

        protected bool IsDataLoaded { get; set; } = false;

        protected bool IsLoadGraphBlocked { get; set; }

        protected TimeSpanAxis TimeSpanHorizontalAxis { get; set; }

        protected LinearAxis VerticalLinearAxis { get; set; }

        public virtual void Initialize()
        {
        }

        protected virtual void Load()
        {
        }

        /// <summary>
        /// Acts only if the graph is updating at the moment of the call. In that case it polls
        /// every millisecond on a pool thread, then reapplies ZoomFactor and redraws without
        /// refreshing series data.
        /// </summary>
        protected async void SetCurrentZoomAsync()
        {
            if (GraphIsUpdating)
            {
                await Task.Run(() =>
                {
                    while (GraphIsUpdating)
                    {
                        Thread.Sleep(1);
                    }
                });
                GraphModel.ZoomAllAxes(ZoomFactor);
                GraphModel.InvalidatePlot(false);
            }
        }

        private void HandleZoomFactor()
        {
            ZoomFactor = GraphHelper.CalculateZoomFactor(selectedZoomValue);

            if (GraphModel != null)
            {
                // The axes are reset first so that each zoom starts from the full view and does
                // not compound with the previous zoom. A factor of 1.0 leaves the reset view as it
                // is.
                GraphModel.ResetAllAxes();
                if (ZoomFactor != 1.0)
                {
                    GraphModel.ZoomAllAxes(ZoomFactor);
                }
                GraphModel.InvalidatePlot(false);
            }
        }

        private void ResetZoomCommandExecuted()
        {
            // Going through 99 makes 100 a real change even when 100 is already selected, so
            // HandleZoomFactor resets and redraws. Each assignment raises its own notification and
            // zoom.
            SelectedZoomValue = 99;
            SelectedZoomValue = 100;
        }
    }
}
