/*
 * Builds an OxyPlot line chart of winding resistance results in one of three layouts (by tap, by
 * caption or over time), with optional caption and tap filters picked from two combo lists. Load
 * fills the filter lists from the full results for the current WS selection and then calls
 * LoadGraph. LoadGraph clears the plot, turns the current selections into a filter on ResultsView,
 * and then builds the axes and series for the graph type from ResultsFiltered. The IsLoading flag
 * stops the selection-change handlers and the IsFilterEnabled setter from redrawing while Load is
 * still rebuilding the lists, so a load draws once.
 */
using GalaSoft.MvvmLight.Messaging;
using OxyPlot;
using OxyPlot.Axes;
using OxyPlot.Series;
using Peldetix.Toolbox.Database.Entities;
using Peldetix.Toolbox.Graphics.Common;
using Peldetix.Toolbox.Library.Data;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace Peldetix.Toolbox.Graphics.ViewModel
{

    /// <seealso cref="Peldetix.Toolbox.Graphics.ViewModel.WrGraphViewModelBase" />
    internal class WrCommonGraphViewModel : WrGraphViewModelBase
    {
        #region Fields

        /// <summary>
        /// Sentinel kept as the first entry of both combo lists; when it is the current item,
        /// Filter adds no predicate for that list.
        /// </summary>
        private const string ALL = "All";

        /// <summary>
        /// Holds ALL plus each distinct Result.Connect value of the results for the current WS
        /// selection; CaptionFilterView is the view over it.
        /// </summary>
        private ObservableCollection<string> captionFilterComboSource;

        private bool isCaptionFilterEnabled;

        /// <summary>
        /// Backing field of IsFilterEnabled.
        /// </summary>
        private bool isFilterActive;

        private bool isTapFilterEnabled;

        /// <summary>
        /// Holds ALL plus each distinct SetupTap.Description for the current WS selection;
        /// TapFilterView is the view over it.
        /// </summary>
        private ObservableCollection<string> tapFilterComboSource;

        #endregion Fields

        #region Constructors

        /// <param name="type">The type.</param>
        /// <param name="messengerInstance">The messenger instance.</param>
        public WrCommonGraphViewModel(WindigResistanceGraphType type, IMessenger messengerInstance)
            : base(type, messengerInstance)
        {
        }

        public WrCommonGraphViewModel(WindigResistanceGraphType type, List<IdentDataSource<WrResultCalculated>> args)
            : base(type, args)
        {
        }

        #endregion Constructors

        #region Properties

        /// <value>The caption filter.</value>
        public ICollectionView CaptionFilterView
        {
            // Created in Construction; its CurrentItem is the caption value that Filter matches
            // against Result.Connect.
            get;
            private set;
        }

        /// <value>The is caption filter enabled.</value>
        public bool IsCaptionFilterEnabled
        {
            get => isCaptionFilterEnabled;

            // Only SetFilterControls sets this, so it always follows IsFilterEnabled and the graph
            // type.
            private set
            {
                isCaptionFilterEnabled = value;
                this.RaisePropertyChanged();
            }
        }

        /// <value>The is filter enabled.</value>
        public bool IsFilterEnabled
        {
            get => isFilterActive;

            [SuppressMessage(
                "Code Quality",
                "IDE0051:Remove unused private members",
                Justification = "Used in XAML Data Binding")]
            set
            {
                // Acts only on a real change, so setting the same value twice neither re-derives
                // the combo states nor redraws.
                if (isFilterActive != value)
                {
                    isFilterActive = value;
                    SetFilterControls();
                    this.RaisePropertyChanged();
                    // During Load the graph is drawn once at the end, so a redraw here would be
                    // wasted.
                    if (!IsLoading)
                    {
                        LoadGraph();
                    }
                }
            }
        }

        /// <value>The is tap filter enabled.</value>
        public bool IsTapFilterEnabled
        {
            get => isTapFilterEnabled;

            private set
            {
                isTapFilterEnabled = value;
                this.RaisePropertyChanged();
            }
        }

        /// <value>The tap filter.</value>
        public ICollectionView TapFilterView
        {
            // Created in Construction; its CurrentItem is the tap description that Filter matches
            // against Result.SetupTap.Description.
            get;
            private set;
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Adds a time axis for Time graphs and a category axis otherwise, then wraps both combo
        /// lists in their default collection views and hooks their CurrentChanged events so a new
        /// selection redraws the graph.
        /// </summary>
        protected override void Construction()
        {
            base.Construction();

            if (graphType == WindigResistanceGraphType.Time)
            {
                TimeSpanHorizontalAxis = GraphHelper.GetTimeAxisInstance();
                TimeSpanHorizontalAxis.Key = "r axis";
                GraphModel.Axes.Add(TimeSpanHorizontalAxis);
            }
            else
            {
                CategoryHorizontalAxis = GraphHelper.GetCategoryAxisInstance();
                GraphModel.Axes.Add(CategoryHorizontalAxis);
            }

            captionFilterComboSource = new ObservableCollection<string>();
            CaptionFilterView = CollectionViewSource.GetDefaultView(captionFilterComboSource);
            CaptionFilterView.CurrentChanged += CaptionFilterView_CurrentChanged;
            tapFilterComboSource = new ObservableCollection<string>();
            TapFilterView = CollectionViewSource.GetDefaultView(tapFilterComboSource);
            TapFilterView.CurrentChanged += TapFilterView_CurrentChanged;
        }

        /// <summary>
        /// Builds the ResultsView filter from the two selections: each list not set to ALL adds one
        /// predicate to a GroupFilter. For example, caption "X" with tap ALL gives a Count of 1,
        /// and ResultsView.Filter becomes the group's Filter. With both lists on ALL, or with
        /// filtering turned off, the filter is cleared so every result is shown.
        /// </summary>
        protected void Filter()
        {
            if (IsFilterEnabled)
            {
                GroupFilter filter = new GroupFilter();
                if ((string)CaptionFilterView.CurrentItem != ALL)
                {
                    string selectedCaption = (string)CaptionFilterView.CurrentItem;
                    // The item is cast to IdentDataSource<WrResultCalculated>, and Connect is
                    // compared ordinally, so case and culture both count.
                    Predicate<object> captionPredicate = arg => ((IdentDataSource<WrResultCalculated>)arg).Key.Result.Connect.Equals(selectedCaption, StringComparison.Ordinal);
                    filter.AddFilter(captionPredicate);
                }

                if ((string)TapFilterView.CurrentItem != ALL)
                {
                    string selectedTap = (string)TapFilterView.CurrentItem;

                    Predicate<object> tapPredicate = arg => ((IdentDataSource<WrResultCalculated>)arg).Key.Result.SetupTap.Description.Equals(selectedTap, StringComparison.Ordinal);
                    filter.AddFilter(tapPredicate);
                }

                if (filter.Count > 0)
                {
                    ResultsView.Filter = filter.Filter;
                }
                else
                {
                    ResultsView.Filter = null;
                }
            }
            else
            {
                ResultsView.Filter = null;
            }
        }

        /// <summary>
        /// Picks the series builder for the graph type; for any other type it returns null.
        /// </summary>
        protected Series GetLine(IGrouping<string, IdentDataSource<WrResultCalculated>> resultGroup, List<string> labels)
        {
            LineSeries line = null;
            switch (graphType)
            {
                case WindigResistanceGraphType.Tap:
                    line = GetTapStyleLine(resultGroup, labels, line);
                    break;
                case WindigResistanceGraphType.Caption:
                    line = GetCaptionStyleLine(resultGroup, labels, line);
                    break;
                case WindigResistanceGraphType.Time:
                    line = GraphHelper.GetTimeStyleLine(resultGroup);
                    break;
                default:
                    break;
            }

            return line;
        }

        /// <summary>
        /// IsLoading is set after base.Load and reset in finally, so it is cleared on every exit,
        /// including the early returns and exceptions.
        /// </summary>
        protected override void Load()
        {
            base.Load();
            try
            {
                IsLoading = true;
                if (!IsControlLoaded)
                {
                    return;
                }

                // With no results, the plot is only cleared, and the filter lists keep their old
                // entries.
                if (results.Count < 1)
                {
                    CleanGraph();
                    return;
                }

                SetInitialValues();
                // The lists are filled before the graph is drawn. MoveCurrentToFirst fires
                // CurrentChanged, but the handlers skip the redraw while IsLoading is set, so
                // LoadGraph runs once, below.
                LoadFilterComboSources();
                LoadGraph();
            }
            finally
            {
                IsLoading = false;
            }
        }

        /// <summary>
        /// Get R1 line to be displayed based on Caption
        /// </summary>
        /// <param name="resultGroup"></param>
        /// <param name="labels"></param>
        /// <param name="line"></param>
        /// <returns></returns>
        private static LineSeries GetCaptionStyleLine(
            IGrouping<string, IdentDataSource<WrResultCalculated>> resultGroup,
            List<string> labels,
            LineSeries line)
        {
            // Title and colour come from the first item of the group, and the series is titled by
            // its Tap.Description.
            string lineTitle = resultGroup.First().Key.Tap.Description;
            line = GraphHelper.GetLineInstance("caption", lineTitle);
            line.Color = GraphHelper.ConvertColor(resultGroup.First().Value.Value.Color);
            Collection<CaptionLineSourceItem> lineData = new Collection<CaptionLineSourceItem>();
            // Emits points at X = the label's index. Each result in the group whose
            // CaptionGrouping equals the label and has an RPreValue adds one point. If none match,
            // a NaN point is added so the line breaks at that category. Example: labels [a, b, c]
            // with values only for a and c give (0, va), (1, NaN), (2, vc).
            for (int i = 0; i < labels.Count; i++)
            {
                int counter = 0;
                foreach (IdentDataSource<WrResultCalculated> result in resultGroup)
                {
                    if (result.Key.Result.CaptionGrouping == labels[i])
                    {
                        if (result.Key.Result.RPreValue != null)
                        {
                            lineData.Add(new CaptionLineSourceItem(i, (double)result.Key.Result.RPreValue) { Tag = labels[i] });
                            counter++;
                        }
                    }
                }

                if (counter == 0)
                {
                    lineData.Add(new CaptionLineSourceItem(i, double.NaN) { Tag = labels[i] });
                }
            }

            // The series reads its coordinates from the items' X and Y members.
            line.DataFieldX = "X";
            line.DataFieldY = "Y";
            line.MarkerSize = 3;
            line.ItemsSource = lineData;
            return line;
        }

        /// <summary>
        /// Get R1 line to be displayed based on Tap
        /// </summary>
        /// <param name="resultGroup"></param>
        /// <param name="labels"></param>
        /// <param name="line"></param>
        /// <returns></returns>
        private static LineSeries GetTapStyleLine(
            IGrouping<string, IdentDataSource<WrResultCalculated>> resultGroup,
            List<string> labels,
            LineSeries line)
        {
            WRResult firstResult = resultGroup.First().Key.Result;
            // The title is the first two characters of CaptionGrouping, right-padded with spaces,
            // followed by Connect. For example, "5" and "Y" give "5 Y", and "ABC" and "Y" give
            // "ABY".
            string lineTitle = firstResult.CaptionGrouping.PadRight(2).Substring(0, 2) + firstResult.Connect;

            line = GraphHelper.GetLineInstance("tap", lineTitle);
            line.Color = GraphHelper.ConvertColor(resultGroup.First().Value.Value.Color);
            Collection<TapLineSourceItem> lineData = new Collection<TapLineSourceItem>();
            // Same point layout as the caption line, but results are matched on
            // Result.SetupTap.Description. A label with no usable RPreValue gets a NaN point that
            // breaks the line.
            for (int i = 0; i < labels.Count; i++)
            {
                int counter = 0;
                foreach (IdentDataSource<WrResultCalculated> result in resultGroup)
                {
                    if (result.Key.Result.SetupTap.Description == labels[i])
                    {
                        if (result.Key.Result.RPreValue != null)
                        {
                            lineData.Add(new TapLineSourceItem(i, (double)result.Key.Result.RPreValue) { Tag = labels[i] });
                            counter++;
                        }
                    }
                }

                if (counter == 0)
                {
                    lineData.Add(new TapLineSourceItem(i, double.NaN) { Tag = labels[i] });
                }
            }

            line.DataFieldX = "X";
            line.DataFieldY = "Y";
            line.MarkerSize = 3;
            line.ItemsSource = lineData;
            return line;
        }

        /// <summary>
        /// Handles the CurrentChanged event of the CaptionFilter control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void CaptionFilterView_CurrentChanged(object sender, EventArgs e)
        {
            // A selection change redraws at once, except while Load is rebuilding the list.
            if (!IsLoading)
            {
                LoadGraph();
            }
        }

        private void LoadCaptionFilterSource()
        {
            captionFilterComboSource.Clear();
            captionFilterComboSource.Add(ALL);

            // The values come from all results, not the filtered ones, so choosing one filter does
            // not shrink the other list.
            foreach (var filterItem in results
                .Where(r => r.Key.WS == GetWsSelection())
                .Select(r => r.Key.Result.Connect)
                .Distinct())
            {
                captionFilterComboSource.Add(filterItem);
            }

            // The list holds at least ALL here, so the current item is reset to ALL after each
            // reload.
            if (captionFilterComboSource.Count > 0)
            {
                CaptionFilterView.MoveCurrentToFirst();
            }
        }

        private void LoadCaptionGraphData(IEnumerable<IdentDataSource<WrResultCalculated>> idents)
        {
            // Categories are the distinct CaptionGrouping values, sorted, so a label's index is
            // the X used by GetCaptionStyleLine.
            List<string> labels = idents
                .Select(l => l.Key.Result.CaptionGrouping).Distinct()
                .OrderBy(l => l).ToList();
            // Replaces the category labels so the axis positions match the label indexes of the
            // series.
            CategoryHorizontalAxis.Labels.Clear();
            CategoryHorizontalAxis.Labels.AddRange(labels);

            // Graph Data
            foreach (var resultGroup in ResultsFiltered
                .Where(r => r.Key.WS == GetWsSelection())
                .OrderBy(r => r.Key.Tap.Id)
                .GroupBy(r => r.Key.Tap.Id.ToString(CultureInfo.InvariantCulture)))
            {
                // One series per tap, grouped by Tap.Id (ordered by Id), so each tap becomes a
                // separate line across the captions.
                GraphModel.Series.Add(GetLine(resultGroup, labels));
            }

            GraphModel.InvalidatePlot(true);
        }

        private void LoadFilterComboSources()
        {
            LoadCaptionFilterSource();
            LoadTapFilterSource();
        }

        private void LoadGraph()
        {
            // The model can be null before construction. The handlers can call this method early,
            // so it just returns then.
            if (GraphModel == null)
            {
                return;
            }

            // The plot model's SyncRoot is locked so rendering does not see the series and axes
            // while they are being rebuilt.
            lock (GraphModel.SyncRoot)
            {
                CleanGraph();
                // The filter is set before ResultsFiltered is read below.
                Filter();

                // Filtering Results
                if (ResultsFiltered.Any())
                {
                    string wsSelection = GetWsSelection();
                    // Only results for the current WS selection, ordered by SetupTapId; these set
                    // the left axis limits and the category labels.
                    var idents = ResultsFiltered
                        .Where(r => r.Key.WS == wsSelection)
                        .OrderBy(r => r.Key.Result.SetupTapId)
                        .Distinct();
                    SetLeftAxisLimits(idents);
                    switch (graphType)
                    {
                        case WindigResistanceGraphType.Tap:
                            LoadTapGraphData(idents);
                            break;

                        case WindigResistanceGraphType.Caption:
                            LoadCaptionGraphData(idents);
                            break;

                        case WindigResistanceGraphType.Time:
                            // The time graph is built from ResultsFiltered, so the selected filters apply.
                            ReadOnlyCollection<IdentDataSource<WrResultCalculated>> items = new ReadOnlyCollection<IdentDataSource<WrResultCalculated>>(ResultsFiltered.ToList());
                            GraphHelper.LoadTimeGraphData(wsSelection, GraphModel, items);
                            break;
                    }
                }
                // The plot is refreshed, the zoom restored and IsDataLoaded set even when nothing
                // passed the filter, so an empty plot is also shown as loaded.
                GraphModel.InvalidatePlot(true);

                SetCurrentZoomAsync();
                IsDataLoaded = true;
            }
        }

        private void LoadTapFilterSource()
        {
            tapFilterComboSource.Clear();
            tapFilterComboSource.Add(ALL);

            // Same rule as the caption list, using tap descriptions from the unfiltered results.
            foreach (var filterItem in results
                .Where(r => r.Key.WS == GetWsSelection())
                .Select(r => r.Key.Result.SetupTap.Description)
                .Distinct())
            {
                tapFilterComboSource.Add(filterItem);
            }

            if (tapFilterComboSource.Count > 0)
            {
                TapFilterView.MoveCurrentToFirst();
            }
        }

        private void LoadTapGraphData(IEnumerable<IdentDataSource<WrResultCalculated>> idents)
        {
            // Categories are the distinct tap descriptions in SetupTapId order, so the X index
            // follows tap order rather than alphabetical order.
            List<string> labels = idents
                .OrderBy(d => d.Key.Result.SetupTapId)
                .Select(d => d.Key.Tap.Description)
                .Distinct().ToList();

            // The category axis is created here if Construction did not add one (Time graphs get
            // only a time axis). Otherwise its labels are replaced.
            if (CategoryHorizontalAxis == null)
            {
                CategoryHorizontalAxis = GraphHelper.GetCategoryAxisInstance();
                GraphModel.Axes.Add(CategoryHorizontalAxis);
            }
            else
            {
                CategoryHorizontalAxis.Labels.Clear();
                CategoryHorizontalAxis.Labels.AddRange(labels);
            }

            // Graph Data
            foreach (var resultGroup in ResultsFiltered
                .Where(r => r.Key.WS == GetWsSelection())
                .GroupBy(r => r.Key.Result.Phase))
            {
                GraphModel.Series.Add(GetLine(resultGroup, labels));
            }

            GraphModel.InvalidatePlot(true);
        }

        /// <summary>
        /// Enables the filter combos from IsFilterEnabled: a Caption graph gets only the tap
        /// filter, a Tap graph only the caption filter, and a Time graph both.
        /// </summary>
        private void SetFilterControls()
        {
            switch (graphType)
            {
                case WindigResistanceGraphType.Caption:
                    IsCaptionFilterEnabled = false;
                    IsTapFilterEnabled = IsFilterEnabled;
                    break;

                case WindigResistanceGraphType.Tap:
                    IsTapFilterEnabled = false;
                    IsCaptionFilterEnabled = IsFilterEnabled;
                    break;

                case WindigResistanceGraphType.Time:
                    IsCaptionFilterEnabled = IsFilterEnabled;
                    IsTapFilterEnabled = IsFilterEnabled;
                    break;
            }
        }

        /// <summary>
        /// Handles the CurrentChanged event of the TapFilter control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void TapFilterView_CurrentChanged(object sender, EventArgs e)
        {
            // Same as the caption handler: redraws on a new tap selection unless Load is running.
            if (!IsLoading)
            {
                LoadGraph();
            }
        }

        #endregion Methods
    }
}
