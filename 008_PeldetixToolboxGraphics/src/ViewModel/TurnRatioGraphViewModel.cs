/*
 * Draws turn-ratio test results as OxyPlot line charts. The chart can show deviation, actual
 * ratio, test current or angle, chosen once by the graph type given to the constructor. Results
 * arrive either through the constructor or through messenger notifications. LoadResultsAsync
 * stores them in a locked list, looks up a profile/check pair from the database, then calls
 * Initialize and Load. Initialize rebuilds the view-type options and the phase, Tap1 and Tap2
 * filter lists. Load sets the axes and adds one line per group. The selected view type decides
 * which dimension lies along the x axis and how the remaining two dimensions are grouped into
 * lines.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using GalaSoft.MvvmLight.Messaging;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Peldetix.Toolbox.Graphics.Common;
using Peldetix.Toolbox.Library.Helpers;
using OxyPlot;
using OxyPlot.Series;
using Peldetix.Toolbox.Database;
using Peldetix.Toolbox.Database.Entities;
using Peldetix.Toolbox.Grahics.Common;
using Peldetix.Toolbox.Library.Data;
using Peldetix.Toolbox.Graphics.Properties;
using OxyPlot.Axes;
using Peldetix.Toolbox.Graphics.Resources;
using System.Collections;
using System.Reflection;
using System.Windows.Controls.Primitives;
using System.Globalization;
using OxyPlot.Annotations;

namespace Peldetix.Toolbox.Graphics.ViewModel
{
    public class TurnRatioGraphViewModel : GraphModelBase
    {
        private const string PHASE_A_LONG = "Phase A";
        private const string PHASE_A_SHORT = "A";
        private const string PHASE_B_LONG = "Phase B";
        private const string PHASE_B_SHORT = "B";
        private const string PHASE_C_LONG = "Phase C";
        private const string PHASE_C_SHORT = "C";
        /// <summary>
        /// Supplies a new pastel colour for each line drawn while the filter is off.
        /// </summary>
        private RandomPastelColorGenerator colorGenerator;
        /// <summary>
        /// Backing field of IsFilterEnabled.
        /// </summary>
        private bool isFilterActive;
        private bool isPhaseFilterEnabled;
        private bool isTap1FilterEnabled;
        private bool isTap2FilterEnabled;
        /// <summary>
        /// Filter entries: StaticUi.ALL first, then the long names of the phases found in the
        /// results.
        /// </summary>
        private ObservableCollection<string> phaseCombo;
        /// <summary>
        /// Holds every loaded result, unfiltered; ResultView wraps it for filtering. Read and write
        /// it only while holding resultCollectionSyncRoot.
        /// </summary>
        private List<TrResultCalculated> resultCollection;
        private string selectedViewType;
        /// <summary>
        /// Tap1 filter entries: StaticUi.ALL first, then each distinct Tap1 value.
        /// </summary>
        private ObservableCollection<string> tap1Combo;
        private ObservableCollection<string> tap2Combo;
        private readonly TurnRatioGraphType graphType;
        /// <summary>
        /// First profile/check pair found by GetTrCheckKeyAsync. Its Key stays null until a match
        /// is found, and while it is null SetAxisAndLabels leaves the axes and labels untouched.
        /// </summary>
        private KeyValuePair<Profile, TrafoCheck> trCheckKey;
        /// <summary>
        /// The list's own SyncRoot. Every method that touches resultCollection locks on this
        /// object.
        /// </summary>
        private object resultCollectionSyncRoot;

        /// <summary>
        /// Used with a messenger. Results arrive later through notifications, and registration is
        /// skipped in design mode.
        /// </summary>
        public TurnRatioGraphViewModel(TurnRatioGraphType graphType, IMessenger messengerInstance = null) : base(true, true, messengerInstance)
        {
            this.graphType = graphType;
            Construct();

            if (IsInDesignMode == false)
            {
                InitializeMessenger();
            }
        }

        /// <summary>
        /// Used with results known up front. They are loaded at once, outside design mode, without
        /// registering for notifications.
        /// </summary>
        public TurnRatioGraphViewModel(TurnRatioGraphType graphType, List<TrResultCalculated> args)
        {
            this.graphType = graphType;
            Construct();
            if (IsInDesignMode == false)
            {
                LoadResultsAsync(args);
            }
        }

        public bool IsFilterEnabled
        {
            get => isFilterActive;
            // The setter always re-applies the filter and redraws, even when the value has not
            // changed.
            set
            {
                isFilterActive = value;
                RaisePropertyChanged("IsFilterEnabled");
                SetFilter();
                Load();
            }
        }

        /// <summary>
        /// Turned on or off by SetFilterControls, depending on the selected view type; the UI only
        /// reads it.
        /// </summary>
        public bool IsPhaseFilterEnabled
        {
            get => isPhaseFilterEnabled;
            private set
            {
                isPhaseFilterEnabled = value;
                RaisePropertyChanged("IsPhaseFilterEnabled");
            }
        }

        public bool IsTap1FilterEnabled
        {
            get => isTap1FilterEnabled;
            private set
            {
                isTap1FilterEnabled = value;
                RaisePropertyChanged("IsTap1FilterEnabled");
            }
        }

        public bool IsTap2FilterEnabled
        {
            get => isTap2FilterEnabled;
            private set
            {
                isTap2FilterEnabled = value;
                RaisePropertyChanged("IsTap2FilterEnabled");
            }
        }

        public ICollectionView PhaseView { get; private set; }

        public ICollectionView ResultView { get; private set; }

        /// <summary>
        /// The view type sets which dimension runs along the x axis (phase, Tap1 or Tap2). Each of
        /// its values matches a constant of TrChartViewType.
        /// </summary>
        public string SelectedViewType
        {
            get => selectedViewType;
            set
            {
                // Null is ignored, so the previous selection stays in effect.
                if (value != null)
                {
                    selectedViewType = value;
                    RaisePropertyChanged("SelectedViewType");
                    SetFilter();
                    Load();
                }
            }
        }

        public ICollectionView Tap1View { get; private set; }

        public ICollectionView Tap2View { get; private set; }

        /// <summary>
        /// Rebuilds the option lists from resultCollection, so call it after the results change.
        /// IsLoadGraphBlocked stays true throughout. The setters and CurrentChanged handlers that
        /// fire along the way therefore cannot redraw with half-built lists. The finally block
        /// clears the flag even if a step throws.
        /// </summary>
        public override void Initialize()
        {
            try
            {
                IsLoadGraphBlocked = true;
                LoadViewTypeCombo();
                LoadPhaseFilterComboSource();
                LoadTapFilterComboSource();
                // Starting with the filter off clears all three per-dimension filter flags.
                IsFilterEnabled = false;
                SetFilter();
                SelectedZoomValue = 100;
            }
            finally
            {
                IsLoadGraphBlocked = false;
            }
        }

        /// <summary>
        /// Redraws only when the control is loaded, redraws are not blocked, and results exist.
        /// Otherwise the previous plot stays as it is. The plot lock is taken before the results
        /// lock.
        /// </summary>
        protected override void Load()
        {
            if (IsControlLoaded == true && IsLoadGraphBlocked == false && resultCollection.Count > 0)
            {
                lock (GraphModel.SyncRoot)
                {
                    lock (resultCollectionSyncRoot)
                    {
                        SetCurrentZoomAsync();
                        // This clears the existing series first, so the switch below always starts
                        // from an empty plot.
                        SetAxisAndLabels();
                        switch (SelectedViewType)
                        {
                            case Grahics.Common.TrChartViewType.Phase:
                                LoadPhaseGraphData();
                                break;
                            case Grahics.Common.TrChartViewType.Tap_Prim:
                                LoadTap1GraphData();
                                break;
                            case Grahics.Common.TrChartViewType.Tap_Sec:
                                LoadTap2GraphData();
                                break;
                        }
                        // Passing true makes OxyPlot also update its data, so the newly added
                        // series are drawn.
                        GraphModel.InvalidatePlot(true);
                    }
                }
            }
        }

        /// <summary>
        /// With StaticUi.ALL selected every tap passes; otherwise only an exact match passes.
        /// </summary>
        private static bool TapSelectionFilter(string tap, string selection)
        {
            return selection == Peldetix.Toolbox.Graphics.Resources.StaticUi.ALL || tap == selection;
        }

        /// <summary>
        /// Called by both constructors. It wires each filter list to a default collection view. It
        /// also hooks CurrentChanged on all three views, so choosing another entry re-filters and
        /// redraws. The category and linear axes are created and added to the model here, once
        /// only.
        /// </summary>
        private void Construct()
        {
            this.phaseCombo = new ObservableCollection<string>();
            PhaseView = CollectionViewSource.GetDefaultView(phaseCombo);
            PhaseView.CurrentChanged += FilterViewCurrentChanged;
            this.tap1Combo = new ObservableCollection<string>();
            Tap1View = CollectionViewSource.GetDefaultView(tap1Combo);
            Tap1View.CurrentChanged += FilterViewCurrentChanged;
            this.tap2Combo = new ObservableCollection<string>();
            Tap2View = CollectionViewSource.GetDefaultView(tap2Combo);
            Tap2View.CurrentChanged += FilterViewCurrentChanged;
            this.colorGenerator = new RandomPastelColorGenerator();
            this.resultCollection = new List<TrResultCalculated>();
            // The list is not observable, so ResultView sees its contents only when the view is
            // refreshed, for example when a new Filter is set.
            this.resultCollectionSyncRoot = ((ICollection)resultCollection).SyncRoot;
            this.ResultView = CollectionViewSource.GetDefaultView(resultCollection);
            CategoryHorizontalAxis = GraphHelper.GetCategoryAxisInstance();
            GraphModel.Axes.Add(CategoryHorizontalAxis);
            VerticalLinearAxis = GraphHelper.GetLinearAxisInstance();
            GraphModel.Axes.Add(VerticalLinearAxis);
        }

        private void FilterViewCurrentChanged(object sender, EventArgs e)
        {
            SetFilter();
            Load();
        }

        /// <summary>
        /// Enumerates through ResultView, so only results that pass the current filter are drawn.
        /// </summary>
        private IEnumerable<TrResultCalculated> GetEnumerableResults()
        {
            return ResultView.Cast<TrResultCalculated>();
        }

        /// <summary>
        /// Returns the distinct values of the x-axis dimension, in the order they first appear.
        /// They come from the whole, unfiltered collection. An unknown view type gives null.
        /// </summary>
        private IEnumerable<string> GetLabelCollection()
        {
            lock (resultCollectionSyncRoot)
            {
                switch (SelectedViewType)
                {
                    case Grahics.Common.TrChartViewType.Phase:
                        return resultCollection.Select(r => r.Phase).Distinct();
                    case Grahics.Common.TrChartViewType.Tap_Prim:
                        return resultCollection.Select(r => r.Tap1).Distinct();
                    case Grahics.Common.TrChartViewType.Tap_Sec:
                        return resultCollection.Select(r => r.Tap2).Distinct();
                }
                return null;
            }
        }

        /// <summary>
        /// Builds one line from one group of results. The tooltip is taken from the group's first
        /// result. A valid value is placed at x = i, and then i advances, so the nth result of the
        /// group lands on category index n-1. If a result has no usable actual ratio (missing, NaN
        /// or zero), a NaN point is added instead, which breaks the line rather than joining across
        /// the gap.
        /// </summary>
        private Series GetLine(IGrouping<string, TrResultCalculated> resultGroup)
        {
            string ttipContent = GetTooltipContent(resultGroup.First());
            LineSeries line = GraphHelper.GetLineInstance(resultGroup.Key, ttipContent);
            float i = 0;
            foreach (TrResultCalculated result in resultGroup)
            {
                //Skip results that have no actual
                float actualValue = GraphHelper.TryGetFloat(result.TurnRatioActual, float.NaN);
                if (actualValue == 0 || float.IsNaN(actualValue) == true)
                {
                    i++; //Move x axis 
                    line.Points.Add(new DataPoint(i, double.NaN));
                    continue;
                }
                DataPoint point = DataPoint.Undefined;
                switch (graphType)
                {
                    // For deviation, a missing value also breaks the line.
                    case TurnRatioGraphType.Deviation:
                        if (result.TurnRatioDeviationValue.HasValue == false)
                        {
                            i++; //Move x axis 
                            line.Points.Add(new DataPoint(i, double.NaN));
                            continue; //If the value is null, there is not point to add here
                        }
                        else
                        {
                            point = new DataPoint(i, result.TurnRatioDeviationValue.Value);
                        }

                        break;
                    case TurnRatioGraphType.Actual:
                        point = new DataPoint(i, GraphHelper.TryGetFloat(result.TurnRatioActual, float.NaN));
                        break;
                    // A missing test current becomes NaN in the same way.
                    case TurnRatioGraphType.Itest:
                        if (result.ItestValue.HasValue == true)
                        {
                            point = new DataPoint(i, result.ItestValue.Value);
                        }
                        else
                        {
                            point = new DataPoint(i, double.NaN);
                        }
                        break;
                    case TurnRatioGraphType.Angle:
                        point = new DataPoint(i, GraphHelper.TryGetFloat(result.Angle, float.NaN));
                        break;
                    // For an unhandled graph type the point stays DataPoint.Undefined and is still
                    // added.
                    default: break;
                }
                line.Points.Add(point);
                i++;
            }
            return SetLineColor(line);
        }

        /// <summary>
        /// Builds the tooltip from the dimensions that are neither on the x axis nor fixed. Each
        /// list holds StaticUi.ALL plus its values, so Count &gt; 2 means at least two distinct
        /// values, which makes that dimension worth showing. j counts the lines written. The
        /// separator is added only after two or more lines. Trailing line breaks are trimmed, so
        /// the tooltip does not end with an empty line.
        /// </summary>
        private string GetTooltipContent(TrResultCalculated args)
        {
            StringBuilder builder = new StringBuilder();
            int j = 0;
            bool tap1Process = this.tap1Combo.Count > 2;
            bool tap2Process = this.tap2Combo.Count > 2;
            switch (SelectedViewType)
            {
                case Grahics.Common.TrChartViewType.Phase:
                    // Both taps vary, so they are combined on a single "Tap P/S" line.
                    if (tap1Process == true && tap2Process == true)
                    {
                        builder.AppendFormat(CultureInfo.InvariantCulture, "Tap P/S: {0}/{1} ", args.Tap1, args.Tap2);
                        builder.AppendLine();
                    }
                    else
                    {
                        if (tap1Process == true)
                        {
                            builder.AppendFormat(CultureInfo.InvariantCulture, "Tap P: {0} ", args.Tap1);
                            builder.AppendLine();
                            j++;
                        }
                        else if (tap2Process == true)
                        {
                            builder.AppendFormat(CultureInfo.InvariantCulture, "Tap S: {0} ", args.Tap2);
                            builder.AppendLine();
                            j++;
                        }
                    }
                    break;
                case Grahics.Common.TrChartViewType.Tap_Prim:
                    if (this.phaseCombo.Count > 2)
                    {
                        builder.AppendFormat(CultureInfo.InvariantCulture, "Phase: {0} ", args.Phase);
                        builder.AppendLine();
                        j++;
                    }

                    if (this.tap2Combo.Count > 2)
                    {
                        builder.AppendFormat(CultureInfo.InvariantCulture, "Tap S: {0} ", args.Tap2);
                        builder.AppendLine();
                        j++;
                    }
                    break;
                // Reached for the Tap_Sec view, where the secondary tap is on the x axis, so phase
                // and primary tap are shown.
                default:
                    if (this.phaseCombo.Count > 2)
                    {
                        builder.AppendFormat(CultureInfo.InvariantCulture, "Phase: {0} ", args.Phase);
                        builder.AppendLine();
                        j++;
                    }
                    if (this.tap1Combo != null && this.tap1Combo.Count > 2)
                    {
                        builder.AppendFormat(CultureInfo.InvariantCulture, "Tap P: {0} ", args.Tap1);
                        builder.AppendLine();
                        j++;
                    }
                    break;
            }
            if (j > 1)
            {
                builder.Append("---------");
            }

            return builder.ToString().TrimEnd(new char[] { '\r', '\n' });
        }

        /// <summary>
        /// Joins the TR headers with their trafo checks and profiles, then keeps the first pair
        /// found. If nothing matches, trCheckKey is left as it was. The context is disposed once
        /// the query has run.
        /// </summary>
        private async Task GetTrCheckKeyAsync()
        {
            using (var ctx = new ToolboxDatabaseEntities())
            {
                var data = await (from h in ctx.TRHeaders
                                  join c in ctx.TrafoChecks on h.TrafoCheckId equals c.Id
                                  join p in ctx.Profiles on c.ProfileId equals p.Id
                                  select new { profile = p, check = c }).ToListAsync();
                if (data.Count > 0)
                {
                    this.trCheckKey = new KeyValuePair<Profile, TrafoCheck>(data.First().profile, data.First().check);
                }
            }
        }

        /// <summary>
        /// Offers the Phase view only when the results hold at least two distinct phases. When it
        /// is added back, it goes in at index 1, second in the list.
        /// </summary>
        private void HandlePhaseViewType()
        {
            lock (resultCollectionSyncRoot)
            {
                int count = resultCollection.Select(p => p.Phase).Distinct().Count();
                if (count < 2)
                {
                    if (ViewType.Contains(Grahics.Common.TrChartViewType.Phase))
                    {
                        ViewType.Remove(Grahics.Common.TrChartViewType.Phase);
                    }
                }
                else
                {
                    if (ViewType.Contains(Grahics.Common.TrChartViewType.Phase) == false)
                    {
                        ViewType.Insert(1, Grahics.Common.TrChartViewType.Phase);
                    }
                }
            }
        }

        /// <summary>
        /// Offers Tap_Prim only when there are at least two distinct Tap1 values; when shown, it is
        /// appended at the end.
        /// </summary>
        private void HandleTap1VisibilityInViewOptions()
        {
            lock (resultCollectionSyncRoot)
            {
                int count = resultCollection.Select(t => t.Tap1).Distinct().Count();
                if (count < 2)
                {
                    ViewType.Remove(Grahics.Common.TrChartViewType.Tap_Prim);
                }
                else
                {
                    if (ViewType.Contains(Grahics.Common.TrChartViewType.Tap_Prim) == false)
                    {
                        ViewType.Add(Grahics.Common.TrChartViewType.Tap_Prim);
                    }
                }
            }
        }

        private void HandleTap2VisibilityInViewOptions()
        {
            lock (resultCollectionSyncRoot)
            {
                int count = resultCollection.Select(t => t.Tap2).Distinct().Count();
                if (count < 2)
                {
                    ViewType.Remove(Grahics.Common.TrChartViewType.Tap_Sec);
                }
                else
                {
                    if (ViewType.Contains(Grahics.Common.TrChartViewType.Tap_Sec) == false)
                    {
                        ViewType.Add(Grahics.Common.TrChartViewType.Tap_Sec);
                    }
                }
            }
        }

        /// <summary>
        /// Registers two message types. One is a whole collection of results, which replaces
        /// everything. The other is a single result, which replaces one entry in place.
        /// </summary>
        private void InitializeMessenger()
        {
            MessengerInstance.Register<NotificationMessage<IReadOnlyCollection<TrResultCalculated>>>(this, TrResultNotificationMessageReceived);
            MessengerInstance.Register<NotificationMessage<TrResultCalculated>>(this, TrResultNotificationReceived);
        }

        /// <summary>
        /// With no results this returns before clearing, so the previous entries stay in the list.
        /// </summary>
        private void LoadPhaseFilterComboSource()
        {
            if (resultCollection.Count < 1)
            {
                return;
            }

            this.phaseCombo.Clear();
            this.phaseCombo.Add(Peldetix.Toolbox.Graphics.Resources.StaticUi.ALL);
            lock (resultCollectionSyncRoot)
            {
                // Maps the short phase codes A, B and C to their long display names. Any other
                // code gets no filter entry. The return statements only leave the lambda for the
                // current item.
                resultCollection.Select(t => t.Phase).Distinct().ToList().ForEach(item =>
                {
                    switch (item)
                    {
                        case "A":
                            this.phaseCombo.Add(PHASE_A_LONG);
                            return;
                        case "B":
                            this.phaseCombo.Add(PHASE_B_LONG);
                            return;
                        case "C":
                            this.phaseCombo.Add(PHASE_C_LONG);
                            return;
                    }
                });
                int count = resultCollection.Select(p => p.Phase).Distinct().Count();
                if (count < 2)
                {
                    if (ViewType.Contains(Grahics.Common.TrChartViewType.Phase))
                    {
                        ViewType.Remove(Grahics.Common.TrChartViewType.Phase);
                    }
                    else
                    {
                        if (ViewType.Contains(Grahics.Common.TrChartViewType.Phase) == false)
                        {
                            ViewType.Insert(1, Grahics.Common.TrChartViewType.Phase);
                        }
                    }
                }
                // The final presence of the Phase option is settled here, by the distinct-phase
                // count.
                HandlePhaseViewType();
                // Selects StaticUi.ALL. This can raise CurrentChanged and so call
                // FilterViewCurrentChanged. In Initialize, that redraw is blocked.
                PhaseView.MoveCurrentToFirst();
            }
        }

        /// <summary>
        /// Phases lie on the x axis. There is one line per (Tap1, Tap2) pair, so for example 2
        /// primary × 3 secondary taps give 6 lines.
        /// </summary>
        private void LoadPhaseGraphData()
        {
            var tap1Results = GetEnumerableResults()
                              .GroupBy(p => p.Tap1);
            foreach (var tap1Result in tap1Results)
            {
                var tap2Results = tap1Result
                                   .GroupBy(p => p.Tap2);
                foreach (var tap2Result in tap2Results)
                {
                    Series line = GetLine(tap2Result);
                    GraphModel.Series.Add(line);
                }
            }
        }

        /// <summary>
        /// Replaces the whole collection while holding the lock; a null or empty input leaves it
        /// empty. The database lookup must finish before Initialize and Load run, because
        /// SetAxisAndLabels needs trCheckKey to format the axes. The method is async void, so
        /// callers cannot await it.
        /// </summary>
        private async void LoadResultsAsync(IEnumerable<TrResultCalculated> results)
        {
            lock (resultCollectionSyncRoot)
            {
                resultCollection.Clear();
                if (results?.Count() > 0)
                {
                    resultCollection.AddRange(results);
                }
            }

            await GetTrCheckKeyAsync();
            Initialize();

            Load();
        }

        /// <summary>
        /// Tap1 values lie on the x axis. There is one line per (Tap2, phase) pair.
        /// </summary>
        private void LoadTap1GraphData()
        {
            var tap2Results = GetEnumerableResults()
                             .GroupBy(p => p.Tap2);
            foreach (var tap2Result in tap2Results)
            {
                var phaseResults = tap2Result
                                   .GroupBy(p => p.Phase);
                foreach (var phaseResult in phaseResults)
                {
                    //Each line represents data from a phase using the same Tap1 However, the phase does not have to be the same between panels. For example, one tap 1 or tap 2 can have phase a,b,c results and another one have only results for phase b and c
                    Series line = GetLine(phaseResult);
                    GraphModel.Series.Add(line);
                }
            }
        }

        /// <summary>
        /// Tap2 values lie on the x axis. There is one line per (phase, Tap1) pair.
        /// </summary>
        private void LoadTap2GraphData()
        {
            var phaseResults = GetEnumerableResults()
                              .GroupBy(p => p.Phase);
            foreach (var phaseResult in phaseResults)
            {
                var tap1Results = phaseResult.GroupBy(p => p.Tap1);
                foreach (var tap1Result in tap1Results)
                {
                    //Each line represents data from a phase using the same Tap1 However, the phase does not have to be the same between panels. For example, one tap 1 or tap 2 can have phase a,b,c results and another one have only results for phase b and c
                    Series line = GetLine(tap1Result);
                    GraphModel.Series.Add(line);
                }
            }
        }

        /// <summary>
        /// Rebuilds both tap lists, with StaticUi.ALL first and then each distinct value. Unlike
        /// the phase list, this runs even when there are no results. Each Handle call then shows or
        /// hides the matching view option based on the new values.
        /// </summary>
        private void LoadTapFilterComboSource()
        {
            this.tap1Combo.Clear();
            this.tap1Combo.Add(Peldetix.Toolbox.Graphics.Resources.StaticUi.ALL);
            lock (resultCollectionSyncRoot)
            {
                foreach (string t in resultCollection.Select(t => t.Tap1).Distinct())
                {
                    this.tap1Combo.Add(t);
                }
                HandleTap1VisibilityInViewOptions();

                if (tap2Combo.Count > 0)
                {
                    tap2Combo.Clear();
                }
                this.tap2Combo.Add(Peldetix.Toolbox.Graphics.Resources.StaticUi.ALL);
                foreach (string t in resultCollection.Select(t => t.Tap2).Distinct())
                {
                    this.tap2Combo.Add(t);
                }
                HandleTap2VisibilityInViewOptions();
            }

            //Select first in filter by default
            Tap1View.MoveCurrentToFirst();
            Tap2View.MoveCurrentToFirst();
        }

        /// <summary>
        /// Fills the view-type options from the const string fields of TrChartViewType. IsLiteral
        /// keeps constants only. The first option is then selected. The Phase and tap options are
        /// pruned later by the Handle methods.
        /// </summary>
        private void LoadViewTypeCombo()
        {
            ViewType.Clear();
            foreach (FieldInfo field in typeof(Peldetix.Toolbox.Grahics.Common.TrChartViewType).GetFields())
            {
                if (field.IsLiteral)
                {
                    ViewType.Add((string)field.GetRawConstantValue());
                }
            }
            SelectedViewType = ViewType[0];
        }

        /// <summary>
        /// Maps the selected long phase name back to its short code. StaticUi.ALL, or any other
        /// entry, lets every result through.
        /// </summary>
        private bool PhaseFilterPredicate(object arg)
        {
            TrResultCalculated r = (TrResultCalculated)arg;
            switch ((string)PhaseView.CurrentItem)
            {
                case PHASE_A_LONG:
                    return r.Phase == "A";
                case PHASE_B_LONG:
                    return r.Phase == "B";
                case PHASE_C_LONG:
                    return r.Phase == "C";
                default: return true;
            }
        }

        /// <summary>
        /// Missing, NaN or zero actual ratios are treated as 1 when finding the maximum and 0 when
        /// finding the minimum. So if every value is missing, CalculateMaxMinTR gets min 0 and max
        /// 1. With no results at all, the axis spans 0 to 10.
        /// </summary>
        private void SetActualFormat()
        {
            if (resultCollection.Count > 0)
            {
                double max = resultCollection.Max(t => t.TurnRatioActualValue.HasValue == false || float.IsNaN(t.TurnRatioActualValue.Value) == true || t.TurnRatioActualValue.Value == 0 ? 1 : t.TurnRatioActualValue.Value);
                YLimitsGraph yLimits = GraphHelper.CalculateMaxMinTR(
                                         resultCollection.Min(t => t.TurnRatioActualValue.HasValue == false || float.IsNaN(t.TurnRatioActualValue.Value) == true || t.TurnRatioActualValue.Value == 0 ? 0 : t.TurnRatioActualValue.Value),
                                        max);
                GraphHelper.FormatTrVerticalAxis(graphType, VerticalLinearAxis, yLimits.Max, yLimits.Min);
            }
            else
            {
                GraphHelper.FormatTrVerticalAxis(graphType, VerticalLinearAxis, 10, 0);
            }
        }

        /// <summary>
        /// Missing angles count as 10 for the maximum and -10 for the minimum. With no results, the
        /// axis is given 0 for both limits.
        /// </summary>
        private void SetAngleFormat()
        {
            if (resultCollection.Count > 0)
            {
                double max = resultCollection.Max(t => GraphHelper.TryGetFloat(t.Angle, 10));
                KeyValuePair<double, double> yLimits = GraphHelper.CalculateMaxMinAngle(resultCollection.Min(t => GraphHelper.TryGetFloat(t.Angle, -10)), max);
                GraphHelper.FormatTrVerticalAxis(graphType, VerticalLinearAxis, yLimits.Key, yLimits.Value);
            }
            else
            {
                GraphHelper.FormatTrVerticalAxis(graphType, VerticalLinearAxis, 0, 0);
            }
        }

        /// <summary>
        /// Series are always cleared here, even when trCheckKey has no profile. Without a profile
        /// the method returns, and the axis formatting and category labels are not updated.
        /// </summary>
        private void SetAxisAndLabels()
        {
            GraphModel.Series.Clear();
            if (trCheckKey.Key == null)
            {
                return;
            }
            switch (graphType)
            {
                case TurnRatioGraphType.Deviation:
                    SetDeviationFormat();
                    break;
                case TurnRatioGraphType.Actual:
                    SetActualFormat();
                    break;
                case TurnRatioGraphType.Itest:
                    SetItestFormat();
                    break;
                case TurnRatioGraphType.Angle:
                    SetAngleFormat();
                    break;
            }
            this.CategoryHorizontalAxis.Labels.Clear();
            IEnumerable<string> axisLabels = GetLabelCollection();
            this.CategoryHorizontalAxis.Labels.AddRange(axisLabels);
        }

        /// <summary>
        /// The range always includes twice the profile's maximum ratio deviation either side of
        /// zero, and is capped at ±100. Missing, NaN or zero deviations are mapped to
        /// float.MinValue or float.MaxValue, so they drop out of the max and min. Example: limit
        /// 0.5, data from -0.3 to 0.4 gives max(0.4, 1.0) = 1.0 and min(-0.3, -1.0) = -1.0. The
        /// limit annotation lines are then redrawn.
        /// </summary>
        private void SetDeviationFormat()
        {
            double nominalRatioDeviation = trCheckKey.Key.MaxRatioDev;
            if (resultCollection.Count > 0)
            {
                double max = resultCollection.Max(t => t.TurnRatioDeviationValue.HasValue == false || float.IsNaN(t.TurnRatioDeviationValue.Value) == true || t.TurnRatioDeviationValue.Value == 0 ? float.MinValue : t.TurnRatioDeviationValue.Value);
                double min = resultCollection.Min(t => t.TurnRatioDeviationValue.HasValue == false || float.IsNaN(t.TurnRatioDeviationValue.Value) == true || t.TurnRatioDeviationValue.Value == 0 ? float.MaxValue : t.TurnRatioDeviationValue.Value);
                max = Math.Min(Math.Max(max, 2 * nominalRatioDeviation), 100);
                min = Math.Max(Math.Min(min, -2 * nominalRatioDeviation), -100);
                GraphHelper.FormatTrVerticalAxis(graphType, VerticalLinearAxis, max, min);
            }
            else
            {
                GraphHelper.FormatTrVerticalAxis(graphType, VerticalLinearAxis, 10, -10);
            }

            GraphModel.Annotations.Clear();
            GraphHelper.AddAnnotationLines(GraphModel, nominalRatioDeviation);
        }

        /// <summary>
        /// The control flags are set first, because the predicates added below depend on them. The
        /// old filter is removed before any new one is set. When the filter is off, ResultView
        /// shows every result.
        /// </summary>
        private void SetFilter()
        {
            SetFilterControls();
            ResultView.Filter = null;
            if (IsFilterEnabled == true)
            {
                GroupFilter filter = new GroupFilter();
                if (IsPhaseFilterEnabled == true)
                {
                    filter.AddFilter(PhaseFilterPredicate);
                }

                if (IsTap1FilterEnabled == true)
                {
                    filter.AddFilter(Tap1Filter);
                }

                if (IsTap2FilterEnabled == true)
                {
                    filter.AddFilter(Tap2Filter);
                }
                ResultView.Filter = filter.Filter;
            }
        }

        /// <summary>
        /// The dimension on the x axis gets no filter of its own, and its list is reset to its
        /// first entry (StaticUi.ALL). The other two dimensions get a filter only if their view
        /// option exists, meaning they have at least two values. The |= keeps a flag that is
        /// already on. Redraws are blocked while this runs, so MoveCurrentToFirst cannot trigger
        /// Load halfway through.
        /// </summary>
        private void SetFilterControls()
        {
            if (IsFilterEnabled == true)
            {
                IsLoadGraphBlocked = true;
                switch (selectedViewType)
                {
                    case Grahics.Common.TrChartViewType.Phase:
                        PhaseView.MoveCurrentToFirst();
                        IsPhaseFilterEnabled = false;
                        IsTap1FilterEnabled |= ViewType.Contains(Grahics.Common.TrChartViewType.Tap_Prim);
                        IsTap2FilterEnabled |= ViewType.Contains(Grahics.Common.TrChartViewType.Tap_Sec);
                        break;
                    case Grahics.Common.TrChartViewType.Tap_Prim:
                        Tap1View.MoveCurrentToFirst();
                        IsPhaseFilterEnabled |= ViewType.Contains(Grahics.Common.TrChartViewType.Phase);
                        IsTap1FilterEnabled = false;
                        IsTap2FilterEnabled |= ViewType.Contains(Grahics.Common.TrChartViewType.Tap_Sec);
                        break;
                    case Grahics.Common.TrChartViewType.Tap_Sec:
                        Tap2View.MoveCurrentToFirst();
                        IsPhaseFilterEnabled |= ViewType.Contains(Grahics.Common.TrChartViewType.Phase);
                        IsTap1FilterEnabled |= ViewType.Contains(Grahics.Common.TrChartViewType.Tap_Prim);
                        IsTap2FilterEnabled = false;
                        break;
                }
                IsLoadGraphBlocked = false;
            }
            else
            {
                IsPhaseFilterEnabled = false;
                IsTap1FilterEnabled = false;
                IsTap2FilterEnabled = false;
            }
        }

        /// <summary>
        /// The lower limit is fixed at 0, and missing test currents count as 0 for the maximum.
        /// With no results, the axis spans 0 to 10.
        /// </summary>
        private void SetItestFormat()
        {
            if (resultCollection.Count > 0)
            {
                float max = resultCollection.Max(t => GraphHelper.TryGetFloat(t.Itest, 0));
                KeyValuePair<double, double> yLimits = GraphHelper.CalculateMaxMinItest(0, max);
                GraphHelper.FormatTrVerticalAxis(graphType, VerticalLinearAxis, yLimits.Key, yLimits.Value);
            }
            else
            {
                GraphHelper.FormatTrVerticalAxis(graphType, VerticalLinearAxis, 10, 0);
            }
        }

        /// <summary>
        /// Sets the line's colour and returns the same line.
        /// </summary>
        private LineSeries SetLineColor(LineSeries line)
        {
            string phase = (string)PhaseView.CurrentItem;
            if (IsFilterEnabled == true && phase.Equals(Peldetix.Toolbox.Graphics.Resources.StaticUi.ALL))
            {
                switch (phase)
                {
                    case PHASE_A_LONG:
                        line.Color = GraphHelper.ConvertColor(System.Windows.Media.Colors.Green);
                        break;
                    case PHASE_B_LONG:
                        line.Color = GraphHelper.ConvertColor(System.Windows.Media.Colors.Orange);
                        break;
                    case PHASE_C_LONG:
                        line.Color = GraphHelper.ConvertColor(System.Windows.Media.Colors.DarkRed);
                        break;
                }
            }
            else
            {
                line.Color = GraphHelper.ConvertColor(colorGenerator.GetNext());
            }

            return line;
        }

        /// <summary>
        /// Passes a result whose Tap1 matches the Tap1 list's current entry, or every result when
        /// StaticUi.ALL is selected.
        /// </summary>
        private bool Tap1Filter(object arg)
        {
            TrResultCalculated r = (TrResultCalculated)arg;

            string t1Selection = (string)Tap1View.CurrentItem;
            return TapSelectionFilter(r.Tap1, t1Selection);
        }

        private bool Tap2Filter(object arg)
        {
            TrResultCalculated r = (TrResultCalculated)arg;

            string t2Selection = (string)Tap2View.CurrentItem;
            return TapSelectionFilter(r.Tap2, t2Selection);
        }

        /// <summary>
        /// Only a notification equal to this fixed identifier string replaces the whole result set;
        /// any other string is ignored.
        /// </summary>
        private void TrResultNotificationMessageReceived(NotificationMessage<IReadOnlyCollection<TrResultCalculated>> m)
        {
            if (m.Notification == "{9E979CA9-66A2-4E32-AA7C-CBD0DC22B481}")
            {
                LoadResultsAsync(m.Content);
            }
        }

        /// <summary>
        /// Replaces the entry with the same TRResultId at the same position. Results with an
        /// unknown id are ignored. Only Load runs afterwards, outside the lock, so the filter lists
        /// and view options are not rebuilt.
        /// </summary>
        private void TrResultNotificationReceived(NotificationMessage<TrResultCalculated> m)
        {
            bool replaced = false;
            lock (resultCollectionSyncRoot)
            {
                TrResultCalculated modifiedResult = m.Content;
                TrResultCalculated prevResult = resultCollection.FirstOrDefault(r => r.TRResultId == modifiedResult.TRResultId);
                if (prevResult != null)
                {
                    int index = resultCollection.IndexOf(prevResult);
                    resultCollection[index] = modifiedResult;
                    replaced = true;
                }
            }
            if (replaced)
            {
                Load();
            }
        }
    }
}
