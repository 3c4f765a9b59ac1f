/*
 * A base view model that draws WrResultCalculated results on an OxyPlot graph with one vertical
 * linear axis. It keeps the results in a list and exposes that list through a default collection
 * view. It also offers a combo box of the distinct WS values that the results hold. Results arrive
 * through the constructor or a WrResultsMessage, and both paths copy them into the list and call
 * Load. Later messages can remove results by id, re-enable loading, or clear the graph, and
 * changing the WS selection also reloads. Derived classes supply Load and can override the
 * construction, clean-up and message hooks.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Peldetix.Toolbox.Database;
using Peldetix.Toolbox.Database.Entities;
using Peldetix.Toolbox.Graphics.Common;
using Peldetix.Toolbox.Library.Data;
using Peldetix.Toolbox.Library.MVVM;
using Peldetix.Toolbox.Library.MVVM.CommonMessages;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using OxyPlot;
using OxyPlot.Axes;
using OxyPlot.Series;
using OxyPlot.Annotations;

namespace Peldetix.Toolbox.Graphics.ViewModel
{
    public abstract class WrGraphViewModelBase : GraphModelBase
    {
        /// <summary>
        /// Graph type given to the constructor; it is stored and never read here.
        /// </summary>
        protected WindigResistanceGraphType graphType;
        protected IList<IdentDataSource<WrResultCalculated>> results;
        protected SetupTap[] setupTaps;

        protected readonly object mlock = new object();

        private int wsFilterSelectIndex;

        protected WrGraphViewModelBase(
            WindigResistanceGraphType type,
            IMessenger messengerInstance) : base(true, true, messengerInstance)
        {
            graphType = type;
            Construction();
            Initialize();
            InitializeMessenger();
        }

        protected WrGraphViewModelBase(WindigResistanceGraphType type, List<IdentDataSource<WrResultCalculated>> args)
        {
            graphType = type;
            Construction();
            Initialize();
            SetInitialValues();
            SetResultSource(args);
        }

        #region properties

        /// <summary>
        /// While true, changing WsFilterSelectIndex does not call Load.
        /// </summary>
        public bool IsLoading { get; protected set; }

        public IEnumerable<IdentDataSource<WrResultCalculated>> ResultsFiltered
        {
            get { return ResultsView.Cast<IdentDataSource<WrResultCalculated>>(); }
        }

        /// <summary>
        /// Default view over the results list, created once in Construction; ResultsFiltered reads
        /// the items through it.
        /// </summary>
        public ICollectionView ResultsView { get; private set; }

        public ObservableCollection<string> WsFilterComboSource { get; private set; }

        /// <summary>
        /// Index into WsFilterComboSource; a new value raises the change and calls Load unless
        /// IsLoading is set.
        /// </summary>
        public int WsFilterSelectIndex
        {
            get { return wsFilterSelectIndex; }
            set
            {
                if (wsFilterSelectIndex != value)
                {
                    wsFilterSelectIndex = value;
                    RaisePropertyChanged("WsFilterSelectIndex");
                    if (!IsLoading)
                    {
                        Load();
                    }
                }
            }
        }

        #endregion
        #region methods

        /// <summary>
        /// The field already starts at 0, so setting 0 here raises nothing and calls Load only if
        /// the index was changed earlier.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            SelectedZoomValue = 100;
            WsFilterSelectIndex = 0;
        }

        protected virtual void CleanGraph()
        {
            GraphModel.Series.Clear();
            GraphModel.Annotations.Clear();
            GraphModel.InvalidatePlot(true);
        }

        /// <summary>
        /// Both constructors call this before anything else, because later steps need the combo
        /// source, the results list and the view.
        /// </summary>
        protected virtual void Construction()
        {
            VerticalLinearAxis = GraphHelper.GetLinearAxisInstance();
            GraphModel.Axes.Add(VerticalLinearAxis);
            WsFilterComboSource = new ObservableCollection<string>();
            results = new List<IdentDataSource<WrResultCalculated>>();
            ResultsView = CollectionViewSource.GetDefaultView(results);
        }

        /// <summary>
        /// Returns the selected WS entry, or null when the combo is empty. An index outside the
        /// range, negative or too large, falls back to the first entry.
        /// </summary>
        protected string GetWsSelection()
        {
            string data = null;
            if (WsFilterComboSource.Count > 0)
            {
                try
                {
                    data = WsFilterComboSource.ElementAt(WsFilterSelectIndex);
                }
                catch (ArgumentOutOfRangeException)
                {
                    data = WsFilterComboSource.ElementAt(0);
                }
            }
            return data;
        }

        /// <summary>
        /// Maps the selected WS entry to a number by its first letter, ignoring case: P gives 1, S
        /// gives 2 and T gives 3. Anything else gives -1, as does no selection; for example, "s2"
        /// gives 2.
        /// </summary>
        protected short GetWsSelectionInt()
        {
            short result = -1;
            string selection = GetWsSelection();
            if (!string.IsNullOrEmpty(selection))
            {
                if (selection.StartsWith("P", StringComparison.InvariantCultureIgnoreCase))
                {
                    result = 1;
                }
                else if (selection.StartsWith("S", StringComparison.InvariantCultureIgnoreCase))
                {
                    result = 2;
                }
                else if (selection.StartsWith("T", StringComparison.InvariantCultureIgnoreCase))
                {
                    result = 3;
                }
            }
            return result;
        }

        protected void HandleWsSelectionSource()
        {
            // Distinct WS values of the current results, sorted.
            List<string> ws = results.Select(x => x.Key.WS).Distinct().OrderBy(x => x).ToList();
            // When the entries are unchanged, the combo is left alone so that the current
            // selection survives.
            if (ws.Count.Equals(WsFilterComboSource.Count) && ws.All(s => WsFilterComboSource.Contains(s))) { return; }
            WsFilterComboSource.Clear();
            ws.ForEach(s => WsFilterComboSource.Add(s));
            // A negative index is reset to 0, and this calls Load through the setter unless
            // IsLoading is set.
            if (WsFilterSelectIndex < 0)
            {
                WsFilterSelectIndex = 0;
            }
        }

        /// <summary>
        /// Messages that disable selection are ignored.
        /// </summary>
        protected virtual void OnWrEnabledSelectionMessage(WrEnabledSelectionMessage m)
        {
            if (m.IsSelectionEnabled)
            {
                IsDataLoaded = false;
                Load();
            }
        }

        /// <summary>
        /// A null message empties the results and clears the graph. Otherwise the setup taps are
        /// stored and the WS combo is refreshed before the new results replace the old ones.
        /// </summary>
        protected virtual void OnWrResultsMessage(WrResultsMessage m)
        {
            IsDataLoaded = false;
            if (m != null)
            {
                setupTaps = m.SetupTaps;
                SetInitialValues();
                SetResultSource(m.Results);
            }
            else
            {
                results.Clear();
                CleanGraph();
            }
        }

        protected virtual void OnWrResultsRemoveMessage(WrResultsRemoveMessage m)
        {
            // Runs through the UI dispatcher. Removal walks a copy of the list, so the list can
            // change during the loop.
            ExtendedDispatcher.CheckBeginInvokeOnUI(() =>
            {
                IsDataLoaded = false;
                var reload = false;
                results.ToList().ForEach(item =>
                {
                    if (m.IdCollection.Contains(item.Key.Result.Id))
                    {
                        results.Remove(item);
                        reload = true;
                    }
                });
                // Reloads only if at least one result matched an id in the message.
                if (reload) { Load(); }
            });
        }

        protected virtual void SetInitialValues()
        {
            HandleWsSelectionSource();
        }

        /// <summary>
        /// Sets the vertical axis unit, factor, minimum and maximum from the average current and
        /// the pre-value range. GraphHelper computes these, and the cast throws if the axis is not
        /// a CustomFormatLinearAxis.
        /// </summary>
        protected void SetLeftAxisLimits(IEnumerable<IdentDataSource<WrResultCalculated>> resultList)
        {
            if (resultList.Any(v => v.Key.Result.RPreValue.HasValue) == true)
            {
                // Minimum and maximum consider only results with a pre-value; if none has one, no
                // point is drawn and the limits are left as they are. The average current reads
                // IRange.Value without a null check.
                float avgI = resultList.Average(v => v.Key.Result.IRange.Value);
                float minR = resultList.Where(v => v.Key.Result.RPreValue.HasValue).Min(v => v.Key.Result.RPreValue.Value);
                float maxR = resultList.Where(v => v.Key.Result.RPreValue.HasValue).Max(v => v.Key.Result.RPreValue.Value);
                YLimitsGraph limits = GraphHelper.CalculateMaxMinWR(avgI, minR, maxR);
                CustomFormatLinearAxis ca = (CustomFormatLinearAxis)VerticalLinearAxis;
                ca.UnitFormat = limits.Unit;
                ca.Faktor = limits.Factor;
                ca.Minimum = limits.Min;
                ca.Maximum = limits.Max;
                // Passing false redraws the plot with its new axis settings and leaves the series
                // data as it is.
                GraphModel.InvalidatePlot(false);
            }
        }
        /// <summary>
        /// Refills the same list instance instead of replacing it, so that ResultsView keeps
        /// viewing it. After that the zoom is reset and Load draws the new set.
        /// </summary>
        protected void SetResultSource<T>(T source) where T : IEnumerable<IdentDataSource<WrResultCalculated>>
        {
            results.Clear();
            source.ToList().ForEach(i => results.Add(i));
            ResetZoomLevelCommand.Execute(null);
            Load();

        }
        #endregion
        #region messenger

        /// <summary>
        /// Handlers are registered on the messenger given to the constructor. Remove messages are
        /// also registered on the default messenger.
        /// </summary>
        private void InitializeMessenger()
        {
            MessengerInstance.Register<WrResultsMessage>(this, OnWrResultsMessage);
            MessengerInstance.Register<WrEnabledSelectionMessage>(this, OnWrEnabledSelectionMessage);
            MessengerInstance.Register<WrResultsRemoveMessage>(this, OnWrResultsRemoveMessage);
            //Zum Löschen vom Suchergebnis
            Messenger.Default.Register<WrResultsRemoveMessage>(this, OnWrResultsRemoveMessage);
        }
        #endregion
    }
}
