/*
 * Plots winding-resistance measurements over time and fits a heat-run-test curve, linear or
 * exponential, to the points that lie between two draggable vertical markers. It then draws the
 * fitted curve, an arrow at its t=0 value and a text summary. Load first requires that every
 * result share one header whose device serials are all licensed and whose mode is interval. It
 * reads a default reference temperature and material coefficient from the database, restores saved
 * settings, plots the data, places the markers and only then draws the fit. Afterwards the option
 * setters and marker drags call LoadHeatRunTestLine, which rebuilds the fitted series and its
 * annotations under GraphModel.SyncRoot and then stores the current choices through
 * SaveSettingsAsync, while the isLoadingSettings flag stops restores from triggering refits.
 */
namespace Peldetix.Toolbox.Graphics.ViewModel
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Data.Entity;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using System.Text;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows.Data;
    using System.Windows.Threading;

    using FormatWR50 = Peldetix.DataAdapter.Format.FormatWR.FormatWR50;
    using Common;
    using Library.Data;
    using Database;
    using Database.Entities;
    using Library.Device;
    using OxyPlot;
    using OxyPlot.Annotations;
    using OxyPlot.Axes;
    using OxyPlot.Series;
    using Common.HRT;
    using GalaSoft.MvvmLight.Messaging;
    using Resources;

    internal class HeatRunTestViewModel : WrGraphViewModelBase
    {
        /// <summary>
        /// Index 0 selects CurveType.Linear and any other index selects CurveType.Exp. The selected
        /// string itself is what gets stored as HRTType, and LoadSettingsAsync maps it back to an
        /// index with IndexOf.
        /// </summary>
        public string[] HrtSelectionSource { get; } = { "Lin.", "Exp." };

        private ObservableCollection<string> captionFilterComboSource;
        /// <summary>
        /// The fitted series is found by this exact title, using an ordinal match that includes the
        /// trailing spaces, and GetDataPoints skips any series with this title. Both lookups break
        /// if the title passed to GetLineInstance differs from this one.
        /// </summary>
        private const string HRT_LINE_TITLE = "HRT                  ";
        private bool hrt;
        private int hrtTypeSelection;
        private bool tempEnabled;
        private float tempValue;
        private float rnom;
        private string hrtResultReport;

        /// <summary>
        /// Marker X values are in seconds and bound the fit window. Both fields stay null until
        /// HandleVerticalAnnotations first runs, and SaveSettingsAsync returns early while either
        /// is null.
        /// </summary>
        private SelectableAnnotation rightAnnotation;
        private SelectableAnnotation leftAnnotation;

        private IHeatRunTestLicenseManager licenseManager;
        /// <summary>
        /// Settings row matched by header id, winding-system type and caption, reloaded by each
        /// GetDbSettingsEntityAsync call. When it is non-null, its marker positions and Rnom win
        /// over the computed defaults.
        /// </summary>
        private HRTSettings dbHrtSettings;
        /// <summary>
        /// True only inside LoadSettingsAsync, so that the property setters it calls skip their
        /// refit and save.
        /// </summary>
        private bool isLoadingSettings;
        private bool isControlEnabled;
        private bool isBusy;
        /// <summary>
        /// Material coefficient read from the matching winding system. It is passed as Tk in
        /// NewTxData.
        /// </summary>
        private float tkMaterial;
        private string error;
        private bool summaryEnabled;
        /// <summary>
        /// SaveSettingsAsync is fire-and-forget and is called from many setters. This gate runs the
        /// saves one at a time, so each save re-reads the row the previous one may have just
        /// inserted instead of adding a second one.
        /// </summary>
        private readonly SemaphoreSlim saveLock = new SemaphoreSlim(1, 1);

        public HeatRunTestViewModel(IMessenger messenger) : base(WindigResistanceGraphType.HeatRunTest, messenger)
        {
        }

        public HeatRunTestViewModel(List<IdentDataSource<WrResultCalculated>> args) : base(WindigResistanceGraphType.HeatRunTest, args)
        {
        }

        /// <summary>
        /// The defaults are written with Set on the backing fields rather than through the
        /// properties, so the setters' LoadHeatRunTestLine call is skipped. HRT starts on, the
        /// curve type starts as linear, and the time axis is added under the key "r axis" before
        /// the second axis.
        /// </summary>
        protected override void Construction()
        {
            base.Construction();
            licenseManager = HeatRunTestLicenseManager.Instance;

            captionFilterComboSource = new ObservableCollection<string>();
            CaptionView = CollectionViewSource.GetDefaultView(captionFilterComboSource);
            summaryEnabled = true;

            Set(() => HrtTypeSelection, ref hrtTypeSelection, 0, false);
            Set(() => HRT, ref hrt, true, false);

            var graphInstance = GraphHelper.GetTimeAxisInstance();
            graphInstance.Key = "r axis";
            GraphModel.Axes.Add(graphInstance);

            var temparature = GraphHelper.GetHrtTemperatureAxisInstance();
            GraphModel.Axes.Add(temparature);
        }

        /// <summary>
        /// A different caption selects a different data subset and a different settings row, so the
        /// whole graph is reloaded. LoadCaptionSelectionSource detaches this handler while it
        /// rebuilds the list.
        /// </summary>
        private void CaptionView_CurrentChanged(object sender, EventArgs e)
        {
            Load();
        }

        /// <summary>
        /// All series are removed, including the fitted line, so that Load replots from scratch.
        /// </summary>
        protected override void SetInitialValues()
        {
            base.SetInitialValues();
            GraphModel.Series.Clear();
        }

        public ICollectionView CaptionView { get; private set; }

        public bool IsControlEnabled
        {
            get { return isControlEnabled; }
            set
            {
                isControlEnabled = value;
                RaisePropertyChanged(nameof(IsControlEnabled));
            }
        }

        public string Error
        {
            get { return error; }
            set
            {
                error = value;
                RaisePropertyChanged(nameof(Error));
            }
        }

        public bool IsBusy
        {
            get { return isBusy; }
            set
            {
                isBusy = value;
                RaisePropertyChanged(nameof(IsBusy));
            }
        }

        /// <summary>
        /// Turning the option on builds the fitted line and turning it off removes the line and its
        /// annotations. Both happen only when the value actually changes.
        /// </summary>
        public bool HRT
        {
            get { return hrt; }
            set
            {
                if (hrt != value)
                {
                    hrt = value;
                    RaisePropertyChanged(nameof(HRT));
                    LoadHeatRunTestLine();
                }
            }
        }

        /// <summary>
        /// Changing the summary does not refit. It only adds or removes the summary text, redraws
        /// the plot and saves.
        /// </summary>
        public bool SummaryEnabled
        {
            get { return summaryEnabled; }
            set
            {
                if (summaryEnabled != value)
                {
                    summaryEnabled = value;
                    RaisePropertyChanged(nameof(SummaryEnabled));
                    SetHrtResultAnnotation(true);
                    SaveSettingsAsync();
                }
            }
        }
        
        public int HrtTypeSelection
        {
            get { return hrtTypeSelection; }
            set
            {
                if (hrtTypeSelection != value)
                {
                    hrtTypeSelection = value;
                    RaisePropertyChanged(nameof(HrtTypeSelection));
                    LoadHeatRunTestLine();
                }
            }
        }

        public bool TempEnabled
        {
            get { return tempEnabled; }
            set
            {
                if (tempEnabled != value)
                {
                    tempEnabled = value;
                    RaisePropertyChanged(nameof(TempEnabled));
                    LoadHeatRunTestLine();
                }
            }
        }

        /// <summary>
        /// Rnom is used as Rcold when resistance values are converted to temperature. A change
        /// refits the curve and rebuilds the report.
        /// </summary>
        public float Rnom
        {
            get { return rnom; }
            set
            {
                if (rnom != value)
                {
                    rnom = value;
                    RaisePropertyChanged(nameof(Rnom));
                    LoadHeatRunTestLine();
                }
            }
        }

        /// <summary>
        /// The comparison uses float.Epsilon as its tolerance. The value is used as Tref in the
        /// resistance-to-temperature conversion.
        /// </summary>
        public float TempValue
        {
            get { return tempValue; }
            set
            {
                if (Math.Abs(tempValue - value) > float.Epsilon)
                {
                    tempValue = value;
                    RaisePropertyChanged(nameof(TempValue));
                    LoadHeatRunTestLine();
                }
            }
        }

        /// <summary>
        /// A new instance is built on every read, so each calculator sees the current Rnom,
        /// TempValue and tkMaterial.
        /// </summary>
        private Calc_Rx_to_Tx.TxData NewTxData => new Calc_Rx_to_Tx.TxData { Rcold = Rnom, Tref = TempValue, Tk = tkMaterial };

        /// <summary>
        /// This is async void, so callers do not wait for it. IsLoading is set before the first
        /// await, so a CurrentChanged or base-class call made during the awaits returns at the
        /// guard instead of loading twice. The finally block clears the busy flags even if
        /// validation or the database throws.
        /// </summary>
        protected override async void Load()
        {
            base.Load();

            if (!IsControlLoaded || IsLoading)
            {
                return;
            }

            try
            {
                IsBusy = true;
                IsLoading = true;

                bool controlEnabled = await ValidateTestDataAndGetDefaultValuesAsync();
                IsControlEnabled = controlEnabled;

                if (IsControlEnabled)
                {
                    Error = null;
                    SetInitialValues();
                    // Captions must be rebuilt before LoadSettingsAsync, because the settings
                    // lookup is keyed on CaptionView.CurrentItem.
                    LoadCaptionSelectionSource();
                    await LoadSettingsAsync();

                    string ws = GetWsSelection();

                    // Monitor locks are re-entrant, so the nested locks taken by
                    // LoadHeatRunTestLine and RemoveHrtAnnotations on the same SyncRoot do not
                    // block here.
                    lock (GraphModel.SyncRoot)
                    {
                        // The left-axis limits come from the filtered results for the chosen
                        // winding system, ordered by tap. The plot itself is built from the full
                        // results list together with the winding-system selection.
                        if (ResultsFiltered.Any())
                        {
                            var data = ResultsFiltered.Where(r => r.Key.WS == ws)
                                                      .OrderBy(r => r.Key.Result.SetupTapId)
                                                      .Distinct();

                            SetLeftAxisLimits(data);

                            if (graphType == WindigResistanceGraphType.HeatRunTest)
                            {
                                var rt = new ReadOnlyCollection<IdentDataSource<WrResultCalculated>>(results);
                                GraphHelper.LoadTimeGraphData(ws, GraphModel, rt);
                            }
                        }

                        // The order matters here. Rnom reads the plotted points and runs after
                        // LoadSettingsAsync so that a saved Rnom is kept, and the markers need the
                        // plotted series before LoadHeatRunTestLine can cut its window out of it.
                        GetRnomValue();
                        HandleVerticalAnnotations();

                        LoadHeatRunTestLine();
                        GraphModel.InvalidatePlot(true);
                        SetCurrentZoomAsync();
                        IsDataLoaded = true;
                    }
                }
                else
                {
                    // Data that fails validation leaves an empty graph with the error text, and
                    // controls stay disabled.
                    CleanGraph();
                    Error = StaticUi.HRT_ERROR_MESSAGE;
                }
            }
            finally
            {
                IsLoading = false;
                IsBusy = false;
            }
        }


        /// <summary>
        /// Old markers are removed before new ones are created, so only one left and one right
        /// marker exist at a time. When there is no data series, no markers are placed.
        /// </summary>
        protected void HandleVerticalAnnotations()
        {
            foreach (var annotation in GraphModel.Annotations.OfType<SelectableAnnotation>().ToList())
            {
                GraphModel.Annotations.Remove(annotation);
            }
            var listOfPoints = GetDataPoints();

            if (listOfPoints != null)
            {
                SetLeftSelectableAnnotationLine(listOfPoints);
                SetRightSelectableAnnotationLine(listOfPoints);
            }
        }

        /// <summary>
        /// The handler is removed first so that Clear and MoveCurrentToFirst do not re-enter Load.
        /// The finally block re-attaches it even on failure.
        /// </summary>
        private void LoadCaptionSelectionSource()
        {
            try
            {
                CaptionView.CurrentChanged -= CaptionView_CurrentChanged;

                var ws = GetWsSelection();
                var orderStrings = results.Where(r => r.Key.WS == ws).Select(r => r.Key.Result.Connect).Distinct().ToList();

                // The list is rebuilt only when the captions differ in content or order. For
                // example, if it still holds ["A","B"], the current selection is kept and the
                // matching settings row stays selected.
                if (!orderStrings.SequenceEqual(captionFilterComboSource))
                {
                    captionFilterComboSource.Clear();

                    orderStrings.ForEach(s => captionFilterComboSource.Add(s));
                    if (captionFilterComboSource.Count > 0)
                    {
                        CaptionView.MoveCurrentToFirst();
                    }
                }
            }
            finally
            {
                CaptionView.CurrentChanged += CaptionView_CurrentChanged;
            }
        }

        /// <summary>
        /// Without saved settings, the right marker goes on the last point when there are fewer
        /// than 30 points. Otherwise it goes on index Count-10, which is index 90 for 100 points,
        /// so the tail of the curve is trimmed.
        /// </summary>
        private void SetRightSelectableAnnotationLine(ICollection<TimeLineSourceItem> points)
        {
            rightAnnotation = GetSelectableAnnotationInstance();
            rightAnnotation.SetRight();
            if (dbHrtSettings != null)
            {
                rightAnnotation.X = dbHrtSettings.ToTimeSelection;
            }
            else
            {
                rightAnnotation.X = points.Count < 30 ? points.ToList().Last().X.TotalSeconds : points.ToList().ElementAt(points.Count - 10).X.TotalSeconds;
            }
            GraphModel.Annotations.Add(rightAnnotation);
            rightAnnotation.Refresh();
        }

        /// <summary>
        /// Without saved settings, the left marker goes on the first point when there are fewer
        /// than 30 points. Otherwise it goes on index 10, the eleventh point, so the first samples
        /// are skipped.
        /// </summary>
        private void SetLeftSelectableAnnotationLine(ICollection<TimeLineSourceItem> points)
        {
            leftAnnotation = GetSelectableAnnotationInstance();
            leftAnnotation.SetLeft();

            if (dbHrtSettings != null)
            {
                leftAnnotation.X = dbHrtSettings.FromTimeSelection;
            }
            else
            {
                leftAnnotation.X = points.Count < 30 ? points.ToList().First().X.TotalSeconds : points.ToList().ElementAt(10).X.TotalSeconds;
            }

            GraphModel.Annotations.Add(leftAnnotation);
            leftAnnotation.Refresh();
        }

        /// <summary>
        /// Each marker is a vertical line clipped to the X axis. Its PositionChanged event is wired
        /// so that every drag clamps the marker and refits the curve.
        /// </summary>
        private SelectableAnnotation GetSelectableAnnotationInstance()
        {
            var instance = new SelectableAnnotation
            {
                Type = LineAnnotationType.Vertical,
                TextOrientation = AnnotationTextOrientation.Horizontal,
                ClipByXAxis = true
            };
            instance.PositionChanged += AnnotationPositionChanged;
            return instance;
        }

        private void AnnotationPositionChanged(object sender, EventArgs e)
        {
            CheckAndCorrectAnnotationPosition((SelectableAnnotation) sender);
            LoadHeatRunTestLine();
        }

        /// <summary>
        /// The left marker is held at or after the earliest plotted time and the right marker at or
        /// before the latest. A marker that is neither of the two current fields is left unchanged.
        /// </summary>
        private void CheckAndCorrectAnnotationPosition(SelectableAnnotation annotation)
        {
            var points = GetDataPoints();

            if (points == null)
            {
                return;
            }

            if (Equals(leftAnnotation, annotation))
            {
                double secondsMinValue = points.Min(p => p.X.TotalSeconds);
                if (annotation.X < secondsMinValue)
                {
                    annotation.X = secondsMinValue;
                }
            }
            else if (Equals(rightAnnotation, annotation))
            {
                double secondsMaxValue = points.Max(p => p.X.TotalSeconds);
                if (annotation.X > secondsMaxValue)
                {
                    annotation.X = secondsMaxValue;
                }
            }
        }

        /// <summary>
        /// The data source is the first series not titled as the fitted line, and its ItemsSource
        /// is cast to a collection of TimeLineSourceItem. The result is null when the graph has no
        /// such series, which callers use to skip marker and fit work.
        /// </summary>
        private ICollection<TimeLineSourceItem> GetDataPoints()
        {
            ICollection<TimeLineSourceItem> points = null;
            if (GraphModel.Series.Count > 0)
            {
                var based = (LineSeries) GraphModel.Series.FirstOrDefault(s => s.Title != HRT_LINE_TITLE);
                if (based != null)
                { 
                    points = (ICollection<TimeLineSourceItem>) based.ItemsSource;
                }
            }
            return points;
        }

        /// <summary>
        /// Old line and annotations are removed first, so that toggling HRT off leaves nothing
        /// behind. The axis limits are set after the series is added because SetRightAxisLimits
        /// reads it, and the summary is added after GetHeatTestRunStyleLine because that call fills
        /// hrtResultReport.
        /// </summary>
        private void LoadHeatRunTestLine()
        {
            if (isLoadingSettings)
            {
                return;
            }

            lock (GraphModel.SyncRoot)
            {
                RemoveHrtLineSeries();
                RemoveHrtAnnotations();

                if (HRT)
                {
                    var points = GetHrtdResultCollection();
                    var series = GetHeatTestRunStyleLine(points, TempEnabled);

                    GraphModel.Series.Add(series);

                    SetRightAxisLimits();
                    SetHrtResultAnnotation();
                }

                GraphModel.InvalidatePlot(true);
            }

            // The save runs outside the lock and is not awaited, so the plot updates without
            // waiting for the database.
            SaveSettingsAsync();
        }

        /// <summary>
        /// The axis chosen is the right one when temperatures are shown and the left one otherwise.
        /// The range only ever widens, with a 0.5% margin: a fitted maximum of 200 above an axis
        /// maximum of 190 gives 200 + 1 = 201, and a minimum of 50 below 60 gives 50 - 0.25 =
        /// 49.75.
        /// </summary>
        private void SetRightAxisLimits()
        {
            var hrtLineSeries = (LineSeries) GetHrtLineSeries();
            Axis axis = null;

            if (TempEnabled)
            {
                axis = GraphModel.Axes.First(a => a.Position == AxisPosition.Right);
            }
            else
            {
                axis = GraphModel.Axes.First(a => a.Position == AxisPosition.Left);
            }

            double secondsMaxValue = ((ICollection<TimeLineSourceItem>) hrtLineSeries.ItemsSource).Max(p => p.Y);

            if (secondsMaxValue > axis.Maximum)
            {
                axis.Maximum = secondsMaxValue + (secondsMaxValue * 0.5 / 100);
            }

            double secondsMinValue = ((ICollection<TimeLineSourceItem>) hrtLineSeries.ItemsSource).Min(p => p.Y);

            if (secondsMinValue < axis.Minimum)
            {
                axis.Minimum = secondsMinValue - (secondsMinValue * 0.5 / 100);
            }
        }
        private void RemoveHrtLineSeries()
        {
            Series hrtLineSeries = GetHrtLineSeries();
            if (hrtLineSeries != null)
            {
                GraphModel.Series.Remove(hrtLineSeries);
                GraphModel.InvalidatePlot(true);
            }
        }

        private void RemoveHrtAnnotations()
        {
            lock (GraphModel.SyncRoot)
            {
                RemoveAnnotationsOfType<DelegateAnnotation>();
                RemoveAnnotationsOfType<ArrowAnnotation>();
                RemoveAnnotationsOfType<TextAnnotation>();
            }
        }

        /// <summary>
        /// Matches are copied to a list before removal, because removing from Annotations while
        /// enumerating it would throw. The redraw uses InvalidatePlot(false), which redraws without
        /// refreshing series data, and happens only when something was removed.
        /// </summary>
        private void RemoveAnnotationsOfType<T>() where T : Annotation
        {
            if (GraphModel.Annotations.Any(a => a is T))
            {
                foreach (var annotation in GraphModel.Annotations.OfType<T>().ToList())
                {
                    GraphModel.Annotations.Remove(annotation);
                }
                GraphModel.InvalidatePlot(false);
            }
        }

        /// <summary>
        /// SingleOrDefault throws if two series carry this title. LoadHeatRunTestLine always
        /// removes the old line before adding a new one, which keeps this at one.
        /// </summary>
        private Series GetHrtLineSeries()
        {
            return GraphModel.Series.SingleOrDefault(x => x.Title.Equals(HRT_LINE_TITLE, StringComparison.Ordinal));
        }

        /// <summary>
        /// Both marker bounds are inclusive. The Where is lazy, so the marker positions are read
        /// when GetHeatTestRunStyleLine enumerates the result, and the result is null when no data
        /// series exists.
        /// </summary>
        private IEnumerable<TimeLineSourceItem> GetHrtdResultCollection()
        {
            var points = GetDataPoints();
            IEnumerable<TimeLineSourceItem> result = null;

            if (points != null)
            {
                result = points.Where(i =>i.X.TotalSeconds >= leftAnnotation.X &&
                                          i.X.TotalSeconds <= rightAnnotation.X);
            }

            return result;
        }

        /// <summary>
        /// HRT is enabled only when all three conditions hold, and each check runs only if the
        /// previous one passed. On success it also sets TempValue and tkMaterial as side effects,
        /// before LoadSettingsAsync can override TempValue.
        /// </summary>
        private async Task<bool> ValidateTestDataAndGetDefaultValuesAsync()
        {
            bool isSingleHeader = false; // HRT only available for single Header measurements.
            bool isIntervalMeasurement = false; // HRT only possible for interval mode
            bool hasValidLicenseForHrt = false; // Has license.

            isSingleHeader = results.Select(r => r.Key.Result.WRHeaderId).Distinct().Count() == 1;

            if (isSingleHeader)
            {
                using (var context = new ToolboxDatabaseEntities())
                {
                    var header = await context.WRHeaders.FindAsync(results[0].Key.Result.WRHeaderId);
                    if (header != null)
                    {
                        hasValidLicenseForHrt = CheckLicense(header.DeviceSerial);
                        if (hasValidLicenseForHrt)
                        {
                            // A header counts as an interval measurement when its lower-cased mode
                            // string contains the letter 'i' anywhere.
                            isIntervalMeasurement = header.Mode.ToLowerInvariant().Contains('i');

                            await GetWrtcrefAndMaterialValuesAsync(context, header);
                        }
                    }
                }
            }

            return isSingleHeader && isIntervalMeasurement && hasValidLicenseForHrt;
        }

        /// <summary>
        /// The serial field may list several devices separated by ';', and every one of them must
        /// have a valid license. A missing license counts as invalid, so "A;B" with no license for
        /// B gives false.
        /// </summary>
        private bool CheckLicense(string arg)
        {
            bool result = false;

            var serials = arg.Split(';');
            if (serials != null && serials.Length > 0)
            {
                result = serials.All(s => licenseManager.GetLicense(s)?.IsValid == true);
            }

            return result;
        }

        /// <summary>
        /// Rnom comes from the tap of the first plotted point, unless LoadSettingsAsync restored a
        /// saved Rnom. Set with broadcast off avoids a refit while Load is still running.
        /// </summary>
        private void GetRnomValue()
        {
            var points = GetDataPoints();
            if (points != null && points.Any())
            {
                var resultCollection = points.Select(s => s.Tag);
                if (resultCollection != null && resultCollection.Any())
                {
                    var firstResult = resultCollection.FirstOrDefault();

                    var rnomValue = firstResult?.Tap.Rnom;

                    if (rnomValue.HasValue && dbHrtSettings == null)
                    {
                        Set(() => Rnom, ref rnom, rnomValue.Value, false);
                    }
                }
            }
        }

        /// <summary>
        /// A negative winding-system index skips both lookups. The query runs synchronously inside
        /// Task.Run. Without a stored reference temperature, TempValue falls back to 25, written
        /// through Set so that no refit is triggered.
        /// </summary>
        private async Task GetWrtcrefAndMaterialValuesAsync(ToolboxDatabaseEntities context, WRHeader header)
        {
            var wsint = GetWsSelectionInt();
            if (wsint >= 0)
            {
                var query = context.TrafoChecks.Include(t => t.Profile)
                                               .Include(t => t.Profile.WindingSystems)
                                               .Where(t => t.Id == header.TrafoCheckId)
                                               .Select(t => new { wrtcrf = t.Profile.WRTCRef, ws = t.Profile.WindingSystems.FirstOrDefault(w => w.WS == wsint) });

                var result = await Task.Run(() => query.ToList());

                float? wrtcref = result.First().wrtcrf;
                Set(() => TempValue, ref tempValue, wrtcref ?? 25, false);
                var ws =(WindingSystem)result.First().ws;
                tkMaterial = ws.TCMaterial.Value;
            }
        }

        /// <summary>
        /// The fit uses only the windowed points: seconds on X and values on Y. The curve is then
        /// sampled at 100 evenly spaced times from 0 up to, but not including, the last time of the
        /// full series. With a maximum of 3000 s the samples are 0, 30, ..., 2970, so the line
        /// extends back to t=0 beyond the left marker.
        /// </summary>
        private LineSeries GetHeatTestRunStyleLine(IEnumerable<TimeLineSourceItem> source, bool ShowTemp)
        {
            var calc = new Calc_Rx_to_Tx(NewTxData);
            var series = GraphHelper.GetLineInstance("hrt", HRT_LINE_TITLE);
            series.Color = OxyColors.Red;
            series.LineStyle = LineStyle.Dash;
            series.StrokeThickness = 1.0;
            series.DataFieldX = "X";
            series.DataFieldY = "Y";

            // When temperatures are shown, the line is bound to the axis with this key, the same
            // key the arrow annotation uses.
            if(ShowTemp)
                series.YAxisKey = "{8C4419E3-E66B-44DE-B953-D835ED12F1A8}";

            var dataX = source.Select(d => d.X.TotalSeconds).ToArray();
            var dataY = source.Select(d => d.Y).ToArray();
            var type = (HrtTypeSelection == 0) ? CurveType.Linear : CurveType.Exp;
            var approxResult = HrtProfil.AnalyzeData(dataX, dataY, type);

            double maxTimeSpanInSeconds = GetDataPoints().Max(d => d.X).TotalSeconds;
            var collection = new Collection<TimeLineSourceItem>();

            for (int i = 0; i < 100; i++)
            {
                var d = (i * maxTimeSpanInSeconds) / 100;
                double x = approxResult.curve.Fx(d);

                // With temperature enabled, each fitted value is passed through calc.Calc before
                // it is plotted, so the series holds converted values rather than fitted ones.
                if (ShowTemp)
                    x = calc.Calc(x);

                var item = new TimeLineSourceItem(new TimeSpan((long)(d * TimeSpan.TicksPerSecond)), x);
                collection.Add(item);
            }

            // The count is always 100, so markers are hidden.
            series.MarkerSize = (collection.Count > 50) ? 0 : 3;

            series.ItemsSource = collection;

            // The report is built here as a side effect, and building it also replaces the arrow
            // annotation.
            hrtResultReport = GetHrtResult(type, approxResult);

            return series;
        }

        private string GetHrtResult(CurveType curve, Approximation approx)
        {
            var calc = new Calc_Rx_to_Tx(NewTxData);
            // The measuring range of the first result is used to format every resistance value in
            // the report.
            var iRange = results.First().Key.Result.IRange.Value;
            var sb = new StringBuilder();
            switch (curve)
            {
                case CurveType.Linear:
                    BuildLinearHrtReport(approx, calc, iRange, sb);
                    break;
                case CurveType.Exp:
                    BuildExpHrtReport(approx, calc, iRange, sb);
                    break;
            }

            return sb.ToString();
        }

        private void BuildExpHrtReport(Approximation approx, Calc_Rx_to_Tx calc, float iRange, StringBuilder sb)
        {
            // The exponent parameter is converted to minutes. For example, Para[1] = -0.001 per
            // second gives -1/60/(-0.001) ≈ 16.67 min.
            double tau = -1 / 60f / approx.curve.Para[1];

            var culture = CultureInfo.InvariantCulture;

            var r0 = (float)approx.curve.Fx(0);
            var t0 = (float)calc.Calc(r0);
            var rt0Text = string.Format(culture, "R(t=0):{0}", FormatWR50.FormatResult(iRange, r0, iRange));
            var ttText = string.Format(culture, "T(t=0):{0:F1}°C", t0);

            // Para[2] is printed as the value at t=∞, and the temperature lines are added only
            // when temperatures are shown. The arrow label then follows the same choice between
            // temperature and resistance.
            sb.AppendLine("Approx: exp(-t)");
            sb.Append(rt0Text);
            sb.AppendLine();
            sb.AppendFormat(culture, "R(t=∞):{0}", FormatWR50.FormatResult(iRange, (float)approx.curve.Para[2], iRange));
            sb.AppendLine();

            if (TempEnabled)
            {
                sb.AppendLine();
                sb.AppendFormat(culture, ttText);
                sb.AppendLine();
                sb.AppendFormat(culture, "T(t=∞):{0:F1}°C", calc.Calc((float)approx.curve.Para[2]));
                sb.AppendLine();
            }

            sb.AppendLine();
            sb.AppendFormat(culture, "τ: {0:F2} min", tau);
            sb.AppendLine();

            if (TempEnabled)
            {
                SetArrowAnnotation($"{ttText}", t0);
            }
            else
            {
                SetArrowAnnotation($"{rt0Text}", r0);
            }
        }

        private void BuildLinearHrtReport(Approximation approx, Calc_Rx_to_Tx calc, float iRange, StringBuilder sb)
        {
            var culture = CultureInfo.InvariantCulture;

            var r0 = (float)approx.curve.Fx(0);
            var t0 = (float)calc.Calc(r0);

            var rt0Text = string.Format(culture, "R(t=0):{0}", FormatWR50.FormatResult(iRange, r0, iRange));
            var ttText = string.Format(culture, "T(t=0):{0:F1}°C", t0);
            sb.AppendLine("Approx: Linear");

            sb.AppendLine(rt0Text);
            if (TempEnabled)
            {
                sb.AppendLine(ttText);
            }
            sb.AppendLine();

            // The slope is expressed per minute as a percentage of the t=0 value. For example, a
            // slope of 0.0001 per second with r0 = 1 gives 100·60·0.0001/1 = 0.6 %/min.
            sb.AppendFormat(culture, "m: {0:F2} %/min", 100 * 60 * approx.curve.Para[1] / r0);
            sb.AppendLine();

            if (TempEnabled)
            {
                SetArrowAnnotation($"{ttText}", t0);
            }
            else
            {
                SetArrowAnnotation($"{rt0Text}", r0);
            }
        }

        /// <summary>
        /// Earlier arrows are removed first. The arrow runs horizontally at the given value, from
        /// one tenth of the last time to t=0: with a maximum of 3000 s it starts at x = 300. The
        /// value may be the t=0 temperature rather than a resistance, in which case the arrow is
        /// placed on the axis used for temperatures.
        /// </summary>
        private void SetArrowAnnotation(string result, float r0)
        {
            RemoveArrowAnnotations();

            double xFactor = (GetDataPoints().Max(p => p.X).TotalSeconds) /10;

            var annotation = new ArrowAnnotation
            {
                Text = result,
                Color = OxyColors.Green,
                StartPoint = new DataPoint(xFactor, r0),
                EndPoint =  new DataPoint(0, r0),
                StrokeThickness = 1.0
            };

            if(TempEnabled)
                annotation.YAxisKey = "{8C4419E3-E66B-44DE-B953-D835ED12F1A8}";

            GraphModel.Annotations.Add(annotation);
            GraphModel.InvalidatePlot(false);
        }

        /// <summary>
        /// Matches are copied to a list before removal so that the annotation collection is not
        /// changed while it is being enumerated.
        /// </summary>
        private void RemoveArrowAnnotations()
        {
            lock (GraphModel.SyncRoot)
            {
                if (GraphModel.Annotations.Any(a => a is ArrowAnnotation))
                {
                    GraphModel.Annotations.OfType<ArrowAnnotation>().ToList().ForEach(a => GraphModel.Annotations.Remove(a));
                }
            }
        }

        /// <summary>
        /// The summary is drawn at render time relative to the legend centre, offset 50 left and
        /// 100 down. Because the draw callback reads hrtResultReport when it runs, a rebuilt report
        /// shows on the next render. Disabling the summary removes the first delegate annotation
        /// found.
        /// </summary>
        private void SetHrtResultAnnotation(bool invalidatePlot = false)
        {
            if (SummaryEnabled)
            {
                var annotation = new DelegateAnnotation(rc =>
                {
                    var legendArea = GraphModel.Legends.First().LegendArea;
                    var position = new ScreenPoint(legendArea.Center.X - 50, legendArea.Center.Y + 100);
                    rc.DrawText(position, hrtResultReport, OxyColors.Black, null, 11.0, 450.0, 0);
                }, GraphModel);
                GraphModel.Annotations.Add(annotation);
            }
            else
            {
                if (GraphModel.Annotations.Any(x => x is DelegateAnnotation))
                {
                    GraphModel.Annotations.Remove(GraphModel.Annotations.First(x => x is DelegateAnnotation));
                }
            }

            if (invalidatePlot)
            {
                GraphModel.InvalidatePlot(false);
            }
        }

        [SuppressMessage("Redundancies in Code", "RECS0134:Check for inequality before assignment is redundant if (x != value) x = value;")]
        private async void SaveSettingsAsync()
        {
            if (leftAnnotation == null || rightAnnotation == null)
            {
                return;
            }

            await saveLock.WaitAsync();
            try
            {
                using (var context = new ToolboxDatabaseEntities())
                {
                    int headerId = results[0].Key.Result.WRHeaderId;
                    await GetDbSettingsEntityAsync(context, headerId);

                    if (dbHrtSettings == null)
                    {
                        dbHrtSettings = new HRTSettings
                        {
                            WRHeaderId = headerId
                        };
                        context.HRTSettingsSet.Add(dbHrtSettings);
                    }

                    if (dbHrtSettings.Type != WsFilterComboSource[WsFilterSelectIndex])
                    {
                        dbHrtSettings.Type = WsFilterComboSource[WsFilterSelectIndex];
                    }

                    var selectionFromView = (string) CaptionView.CurrentItem;
                    if (dbHrtSettings.Caption != selectionFromView)
                    {
                        dbHrtSettings.Caption = selectionFromView;
                    }

                    if (dbHrtSettings.HRT != HRT)
                    {
                        dbHrtSettings.HRT = HRT;
                    }

                    if (dbHrtSettings.HRTType != HrtSelectionSource[HrtTypeSelection])
                    {
                        dbHrtSettings.HRTType = HrtSelectionSource[HrtTypeSelection];
                    }

                    if (dbHrtSettings.Temp != TempEnabled)
                    {
                        dbHrtSettings.Temp = TempEnabled;
                    }

                    if (dbHrtSettings.Summary != SummaryEnabled)
                    {
                        dbHrtSettings.Summary = SummaryEnabled;
                    }

                    if (Math.Abs(dbHrtSettings.TempValue - TempValue) > float.Epsilon)
                    {
                        dbHrtSettings.TempValue = TempValue;
                    }

                    if (Math.Abs(dbHrtSettings.Rnom - Rnom) > float.Epsilon)
                    {
                        dbHrtSettings.Rnom = Rnom;
                    }

                    if (Math.Abs(dbHrtSettings.FromTimeSelection - leftAnnotation.X) > float.Epsilon)
                    {
                        dbHrtSettings.FromTimeSelection = leftAnnotation.X;
                    }
                
                    if (Math.Abs(dbHrtSettings.ToTimeSelection - rightAnnotation.X) > float.Epsilon)
                    {
                        dbHrtSettings.ToTimeSelection = rightAnnotation.X;
                    }

                    await context.SaveChangesAsync();
                }
            }
            finally
            {
                saveLock.Release();
            }
        }

        [SuppressMessage("Redundancies in Code", "RECS0134:Check for inequality before assignment is redundant if (x != value) x = value;")]
        private async Task LoadSettingsAsync()
        {
            try
            {
                isLoadingSettings = true;
                using (var context = new ToolboxDatabaseEntities())
                {
                    var headerId = results.First().Key.Result.WRHeaderId;
                    await GetDbSettingsEntityAsync(context, headerId);

                    if (dbHrtSettings != null)
                    {
                        HRT = dbHrtSettings.HRT;

                        var hrtTypeIndex = HrtSelectionSource.ToList().IndexOf(dbHrtSettings.HRTType);
                        if (HrtTypeSelection != hrtTypeIndex)
                        {
                            HrtTypeSelection = hrtTypeIndex;
                        }

                        if (TempEnabled != dbHrtSettings.Temp)
                        {
                            TempEnabled = dbHrtSettings.Temp;
                        }

                        if (SummaryEnabled != dbHrtSettings.Summary)
                        {
                            SummaryEnabled = dbHrtSettings.Summary;
                        }

                        if (Math.Abs(TempValue - dbHrtSettings.TempValue) > float.Epsilon)
                        {
                            TempValue = dbHrtSettings.TempValue;
                        }

                        if (Math.Abs(Rnom - dbHrtSettings.Rnom) > float.Epsilon)
                        {
                            Rnom = dbHrtSettings.Rnom;
                        }
                    }
                }
            }
            finally
            {
                isLoadingSettings = false;
            }
        }

        /// <summary>
        /// The result is stored in dbHrtSettings rather than returned, and it is null when no row
        /// matches. SingleOrDefaultAsync throws on duplicates. The type and caption are copied to
        /// locals first so that the query compares against plain values.
        /// </summary>
        private async Task GetDbSettingsEntityAsync(ToolboxDatabaseEntities context, int headerId)
        {
            var type = WsFilterComboSource[WsFilterSelectIndex];
            var caption = (string) CaptionView.CurrentItem;

            dbHrtSettings = await context.HRTSettingsSet.Where(s => s.WRHeaderId == headerId)
                .Where(s => s.Type == type)
                .Where(s => s.Caption == caption)
                .SingleOrDefaultAsync();
        }
    }
}
