/*
 * Builds an OxyPlot chart model from measurement results. The user picks an X value and a left Y
 * value, and may add a right Y value. Results arrive through SetResults, the constructor or a
 * messenger message, and all three go through LoadResult. LoadResult stores the results and their
 * distinct captions, then calls Load. Load rebuilds the axes and series under the plot's lock.
 * Every axis or series-type setter also calls Load, so the chart is rebuilt in full on each
 * change; nothing is updated piece by piece. Subclasses supply the three lists of selectable value
 * types, and each list's first entry is the default.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using OxyPlot;
using OxyPlot.Axes;
using OxyPlot.Series;
using Peldetix.Device.Driver.CAPO;
using Peldetix.Device.Driver.CAPO.Format;
using Peldetix.Toolbox.Database.Entities;
using Peldetix.Toolbox.Graphics.Common;
using Peldetix.Toolbox.Library.Data;
using Peldetix.Toolbox.Library.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Peldetix.Toolbox.Graphics.ViewModel
{
	/// <summary>
	/// Subclasses must return non-empty axis lists, because both constructors and
	/// IsRightYAxisAvailable read index 0 of them without checking.
	/// </summary>
	public abstract class CapoGraphViewModelBase : GraphModelBase
	{
		/// <summary>
		/// Shown wherever a caption is null, empty or out of range, both on the category axis and
		/// in CaptionFormatter.
		/// </summary>
		private const string EmptyCaption = "<none>";

		/// <summary>
		/// Distinct captions in the order they were first seen. The index of a caption in this list
		/// is its X position when the X axis is Caption, so this order must match the category axis
		/// labels.
		/// </summary>
		private List<string> mCaptions = new List<string>();
		/// <summary>
		/// Stays null until LoadResult runs. GetAxis and GetSeries() treat null and empty alike:
		/// axis limits fall back to 0 and no series are produced.
		/// </summary>
		private List<IdentDataSource<CAPOResult>> mResults;

		private CapoValueType mSelectedXAxis;
		private CapoValueType mSelectedYAxisLeft;
		private CapoValueType mSelectedYAxisRight;

        /// <summary>
        /// Must match one of the SeriesTypes strings. GetSeries picks the series class and the
        /// casts from it by string comparison.
        /// </summary>
        private string mSelectedSeriesType = "Line";

        /// <summary>
        /// A new array is returned on each read, so the list of choices can't be changed from
        /// outside.
        /// </summary>
        public string[] SeriesTypes { get { return new string[] { "Line", "Step", "Points" }; } }

        public string SelectedSeriesType
        {
            get { return this.mSelectedSeriesType; }
            // Any value triggers a full rebuild, even if it equals the current value.
            set
            {
                this.mSelectedSeriesType = value;
                this.Load();
            }
        }

        /// <summary>
        /// The color generator and the series counter are local, so each call numbers its series
        /// again from 1.
        /// </summary>
        public void SetResults(List<CAPOResult> results)
        {
            RandomPastelColorGenerator generator = new RandomPastelColorGenerator();
            List<IdentDataSource<CAPOResult>> selection = new List<IdentDataSource<CAPOResult>>();
            // The counter goes up whenever the header id differs from the one before. For ids
            // 5,5,7,5 the numbers are 1,1,2,3. A header that shows up again after another id gets
            // a new number, and a leading id of 0 keeps number 0.
            int series = 0;
            int lastId = 0;
            foreach (CAPOResult result in results)
            {
                if (result.CAPOHeaderId != lastId)
                {
                    lastId = result.CAPOHeaderId;
                    series++;
                }
                // Each result gets its own color, but GetSeries() later uses only the color and
                // number of the first result in each header group. The number ends up in the
                // series name as "(n)".
                var identity = new Identity<int, System.Windows.Media.SolidColorBrush>(series, generator.GetNextFromFixedColorList());
                var dataSource = new IdentDataSource<CAPOResult>(result, identity);
                selection.Add(dataSource);
            }
            this.LoadResult(selection);
        }

		/// <summary>
		/// This constructor selects the first entry of each axis list and loads the given
		/// results.
		/// </summary>
		public CapoGraphViewModelBase(List<CAPOResult> capoResults)
            : base(true, true, null)
        {
			// Fields are set directly so that SetResults or Load below runs only once, with all
			// three axes already chosen.
			this.mSelectedXAxis = XAxisSeries[0];
			this.mSelectedYAxisLeft = YAxisLeftSeries[0];
			this.mSelectedYAxisRight = YAxisRightSeries[0];
			if (capoResults != null)
				this.SetResults(capoResults);
			else
				this.Load();
		}

        /// <summary>
        /// When a messenger is given, results arrive later as messages. Until then Load draws only
        /// the empty axes.
        /// </summary>
        public CapoGraphViewModelBase(IMessenger messengerInstance) 
			: base(true, true, messengerInstance)
		{
			// The null checks let defaults that a base constructor or a subclass may already have
			// set survive. Otherwise the first entry of each list is used.
			if (SelectedXAxis == null)
			{
				this.mSelectedXAxis = XAxisSeries[0];
				this.RaisePropertyChanged(() => this.SelectedXAxis);
			}

			if (this.SelectedYAxisLeft == null)
			{
				this.mSelectedYAxisLeft = YAxisLeftSeries[0];
				this.RaisePropertyChanged(() => this.SelectedYAxisLeft);
			}

			if (this.SelectedYAxisRight == null)
			{
				// This line goes through the property setter, unlike the two above, so Load
				// already runs here once with no results.
				this.SelectedYAxisRight = YAxisRightSeries[0];
				this.RaisePropertyChanged(() => this.SelectedYAxisRight);
			}

			this.RaisePropertyChanged(() => this.XAxisSeries);
			this.RaisePropertyChanged("YAxisSeries");

			// Assigned before InitializeMessenger, which registers on this instance.
			this.MessengerInstance = messengerInstance;
			if (messengerInstance != null)
				this.InitializeMessenger();

			// Draws the axes and title right away, before any result message arrives.
			this.Load();
			
        }

		public abstract List<CapoValueType> YAxisLeftSeries { get; }

		public abstract List<CapoValueType> YAxisRightSeries { get; }

		public abstract List<CapoValueType> XAxisSeries { get; }

		/// <summary>
		/// A menu is only worth offering when there is more than one value type to choose from.
		/// </summary>
		public bool IsXAxisMenuEnabled { get { return this.XAxisSeries.Count > 1; } }

		public bool IsYAxisMenuEnabled { get { return this.YAxisLeftSeries.Count > 1; } }

		public bool IsRightYAxisAvailable
		{
			get
			{
				// A right axis is offered if its only entry is a real value type or if there are
				// several to choose from. A list holding just None means the subclass has no right
				// axis.
				return this.YAxisRightSeries[0] != CapoValueType.None ||
					this.YAxisRightSeries.Count > 1;
			}
		}

		/// <summary>
		/// A message replaces the whole result set and does not merge into it.
		/// </summary>
		private void CAPOResultNotificationMessageReceived(List<IdentDataSource<CAPOResult>> resultMessage)
		{
			this.LoadResult(resultMessage);
		}

		private void InitializeMessenger()
		{
            // Any message of type List<IdentDataSource<CAPOResult>> sent through this messenger
            // reaches every registered instance.
            this.MessengerInstance.Register<List<IdentDataSource<CAPOResult>>>(this, CAPOResultNotificationMessageReceived);
		}

		public CapoValueType SelectedXAxis
		{
			get { return this.mSelectedXAxis; }
            set
            {
                this.mSelectedXAxis = value;
				Load();
            }
		}


		public CapoValueType SelectedYAxisLeft
		{
            get { return this.mSelectedYAxisLeft; }
            set
            {
                this.mSelectedYAxisLeft = value;
				Load();
            }
		}

		public CapoValueType SelectedYAxisRight
		{
            get { return this.mSelectedYAxisRight; }
            set
            {
                this.mSelectedYAxisRight = value;
				Load();
            }
		}

		/// <summary>
		/// Makes a fresh axis for a value type. Fixed types get fixed limits, and data-driven types
		/// span the min to the max of the current results. The key ties the axis to series whose
		/// YAxisKey (or default X axis) points at it.
		/// </summary>
		private Axis GetAxis(CapoValueType type, AxisPosition position, string key, bool gridLines)
		{
			// A type with no branch below, such as None, keeps a plain LinearAxis with automatic
			// limits and the default number labels.
			Axis axis = new LinearAxis();
			if (type.Equals(CapoValueType.Ux))
			{
				axis.Minimum = 0;
				// Ux and Freq use fixed limits, so that plots of different result sets stay
				// comparable.
				axis.Maximum = 12500;
			}
			else if (type.Equals(CapoValueType.Freq))
			{
				axis.Minimum = 0;
				axis.Maximum = 410;
				axis.IsZoomEnabled = false;
				axis.LabelFormatter = FreqFormatter;
			}
			else if (type.Equals(CapoValueType.CXP))
			{
				// With no results both limits become 0. The float cast narrows the value before it
				// is stored as a double.
				axis.Minimum = this.mResults != null && this.mResults.Count > 0 ? (float) this.mResults.Min(r => r.Key.FCxp) : 0;
				axis.Maximum = this.mResults != null && this.mResults.Count > 0 ? (float) this.mResults.Max(r => r.Key.FCxp) : 0;
				axis.LabelFormatter = CxFormatter;
			}
			else if (type.Equals(CapoValueType.CXS))
			{
				axis.Minimum = this.mResults != null && this.mResults.Count > 0 ? (float)this.mResults.Min(r => r.Key.FCxs) : 0;
				axis.Maximum = this.mResults != null && this.mResults.Count > 0 ? (float)this.mResults.Max(r => r.Key.FCxs) : 0;
				axis.LabelFormatter = CxFormatter;

			}
			else if (type.Equals(CapoValueType.LXP))
			{
				axis.Minimum = this.mResults != null && this.mResults.Count > 0 ? (float)this.mResults.Min(r => r.Key.LXp) : 0;
				axis.Maximum = this.mResults != null && this.mResults.Count > 0 ? (float)this.mResults.Max(r => r.Key.LXp) : 0;
				axis.LabelFormatter = LxFormatter;
			}
			else if (type.Equals(CapoValueType.LXS))
			{
				axis.Minimum = this.mResults != null && this.mResults.Count > 0 ? (float)this.mResults.Min(r => r.Key.LXs) : 0;
				axis.Maximum = this.mResults != null && this.mResults.Count > 0 ? (float)this.mResults.Max(r => r.Key.LXs) : 0;
				axis.LabelFormatter = LxFormatter;
			}
			else if (type.Equals(CapoValueType.Tand))
			{
				axis.Minimum = this.mResults != null && this.mResults.Count > 0 ? this.mResults.Min(r => r.Key.FTand) : 0;
				axis.Maximum = this.mResults != null && this.mResults.Count > 0 ? this.mResults.Max(r => r.Key.FTand) : 0;
				axis.LabelFormatter = TandFormatter;
			}
			else if (type.Equals(CapoValueType.PF))
			{
				axis.Minimum = 0;
				// PF always starts at 0, so only the maximum comes from the data.
				axis.Maximum = this.mResults != null && this.mResults.Count > 0 ? (float)this.mResults.Max(r => r.Key.PF) : 0;
				axis.LabelFormatter =PfFormatter;
			}
			else if (type.Equals(CapoValueType.Q_Ind))
			{
				axis.Minimum = this.mResults != null && this.mResults.Count > 0 ? (float)this.mResults.Min(r => r.Key.Q_ind) : 0;
				axis.Maximum = this.mResults != null && this.mResults.Count > 0 ? (float)this.mResults.Max(r => r.Key.Q_ind) : 0;
				axis.LabelFormatter = QIndFormatter;
			}
			else if (type.Equals(CapoValueType.Temp))
			{
				axis.Minimum = -20;
				axis.Maximum = 120;
				axis.LabelFormatter = TempFormatter;
			}
			else if (type.Equals(CapoValueType.RelTime))
			{
				axis.Minimum = 0;
				// Relative time runs from 0 up to the largest TimeRel found. Pan and zoom are
				// switched off so the whole run stays in view.
				axis.Maximum = this.mResults != null && this.mResults.Count > 0 ? (float)this.mResults.Max(r => r.Key.TimeRel) : 0;
				axis.LabelFormatter = GraphHelper.TimeAxisFormatter;
				axis.IsPanEnabled = false;
				axis.IsZoomEnabled = false;
				axis.TickStyle = TickStyle.Crossing;
			}
			else if (type.Equals(CapoValueType.S))
			{
				axis.Minimum = this.mResults != null && this.mResults.Count > 0 ? (float)this.mResults.Min(r => r.Key.S) : 0;
				axis.Maximum = this.mResults != null && this.mResults.Count > 0 ? (float)this.mResults.Max(r => r.Key.S) : 0;
				axis.LabelFormatter = APwrFormatter;
			}
			else if (type.Equals(CapoValueType.P))
			{
				axis.Minimum = this.mResults != null && this.mResults.Count > 0 ? (float)this.mResults.Min(r => r.Key.P) : 0;
				axis.Maximum = this.mResults != null && this.mResults.Count > 0 ? (float)this.mResults.Max(r => r.Key.P) : 0;
				axis.LabelFormatter = PwrFormatter;
			}
			else if (type.Equals(CapoValueType.S_AT_10KV))
			{
				axis.Minimum = this.mResults != null && this.mResults.Count > 0 ? (float)this.mResults.Min(r => r.Key.S_at_10kV) : 0;
				axis.Maximum = this.mResults != null && this.mResults.Count > 0 ? (float)this.mResults.Max(r => r.Key.S_at_10kV) : 0;
				axis.LabelFormatter = APwr10kFormatter;
			}
			else if (type.Equals(CapoValueType.P_AT_10KV))
			{
				axis.Minimum = this.mResults != null && this.mResults.Count > 0 ? (float)this.mResults.Min(r => r.Key.P_at_10kV) : 0;
				axis.Maximum = this.mResults != null && this.mResults.Count > 0 ? (float)this.mResults.Max(r => r.Key.P_at_10kV) : 0;
				axis.LabelFormatter = Pwr10kFormatter;
			}
			else if (type.Equals(CapoValueType.IX_MA))
			{
				axis.Minimum = this.mResults != null && this.mResults.Count > 0 ? (float)this.mResults.Min(r => r.Key.Ix) : 0;
				axis.Maximum = this.mResults != null && this.mResults.Count > 0 ? (float)this.mResults.Max(r => r.Key.Ix) : 0;
				axis.LabelFormatter = InxFormatter;
			}
			else if (type.Equals(CapoValueType.IFE))
			{
				axis.Minimum = this.mResults != null && this.mResults.Count > 0 ? (float)this.mResults.Min(r => r.Key.Ife_mA) : 0;
				axis.Maximum = this.mResults != null && this.mResults.Count > 0 ? (float)this.mResults.Max(r => r.Key.Ife_mA) : 0;
				axis.LabelFormatter = InxFormatter; 
			}
			else if (type.Equals(CapoValueType.IM))
			{
				axis.Minimum = this.mResults != null && this.mResults.Count > 0 ? (float)this.mResults.Min(r => r.Key.Im_mA) : 0;
				axis.Maximum = this.mResults != null && this.mResults.Count > 0 ? (float)this.mResults.Max(r => r.Key.Im_mA) : 0;
				axis.LabelFormatter = InxFormatter; 
			}
			else if (type.Equals(CapoValueType.Caption))
			{
				// A category axis places label i at X = i. This lines up with the index that
				// GetSeries uses for the Caption type.
				CategoryAxis axis1 = new CategoryAxis();
				axis1.Labels.AddRange(this.mCaptions.Select(x => string.IsNullOrEmpty(x) ? EmptyCaption : x));

				axis = axis1;
				axis.IsPanEnabled = false;
				axis.IsZoomEnabled = false;
			}

            // The bottom axis always gets gridlines. The Y axes get them only when there is no
            // right axis, because two Y scales would draw two grids that don't line up.
            if (gridLines || position == AxisPosition.Bottom)
            {
                axis.MajorGridlineThickness = 1;
                axis.MajorGridlineColor = OxyColors.Gray;
                axis.MajorGridlineStyle = OxyPlot.LineStyle.Dash;
            }
            // The keys "X", "YL" and "YR" must match the YAxisKey values set in GetSeries, or the
            // series get bound to the wrong axis.
            axis.Key = key;
			axis.Title = type.Label;
			axis.Position = position;
			return axis;
		}

		public void LoadResult(List<IdentDataSource<CAPOResult>> results)
		{
			this.mResults = results;
			this.mCaptions = this.mResults != null && this.mResults.Count > 0 ? this.mResults.Select(r => r.Key.Caption).Distinct().ToList() : new List<string>() { string.Empty };
			this.Load();
		}
		
		protected override void Load()
		{
			// The lock keeps the plot from rendering while the axes and series are cleared and
			// refilled.
			lock (this.GraphModel.SyncRoot)
			{
				this.GraphModel.Axes.Clear();

				// The title reads "Left / X", or "Left - Right / X" when a right axis is selected.
				if (SelectedYAxisRight == CapoValueType.None)
					GraphModel.Title = SelectedYAxisLeft.Label + " / " + SelectedXAxis.Label;
				else
					GraphModel.Title = SelectedYAxisLeft.Label + " - " + SelectedYAxisRight.Label + " / " + SelectedXAxis.Label;

				// Gridlines depend on whether a right axis is selected; see GetAxis.
				var gridLines = SelectedYAxisRight == CapoValueType.None;
				this.GraphModel.Axes.Add(GetAxis(SelectedXAxis, AxisPosition.Bottom, "X", gridLines));
				this.GraphModel.Axes.Add(GetAxis(SelectedYAxisLeft, AxisPosition.Left, "YL", gridLines));
				if (SelectedYAxisRight != CapoValueType.None)
					this.GraphModel.Axes.Add(GetAxis(SelectedYAxisRight, AxisPosition.Right, "YR", gridLines));

				this.GraphModel.Series.Clear();
				// GetSeries() is a lazy iterator, so it runs here inside the lock and reads the
				// current selections.
				foreach (var series in this.GetSeries())
					this.GraphModel.Series.Add(series);

				// Passing true makes OxyPlot read ItemsSource again instead of only redrawing.
				this.GraphModel.InvalidatePlot(true);
			}
		}

        /// <summary>
        /// Builds one series for one header. It takes every result with that header id, in list
        /// order, and maps each to an (x, y) point of the chosen value types. rightY draws the
        /// series dotted and binds it to the "YR" axis.
        /// </summary>
        private Series GetSeries(int capoHeaderId, string capoHeaderMode, string seriesName, CapoValueType xType, CapoValueType yType, OxyColor color, bool rightY)
        {
            Series series = null;
            // Line is matched with StartsWith, and Step and Points by exact string.
            if (SelectedSeriesType.StartsWith("Line"))
                series = GraphHelper.GetLineInstance(seriesName, seriesName, color);
            else if ("Step".Equals(SelectedSeriesType))
                series = GraphHelper.GetStepInstance(seriesName, seriesName, color);
            else if ("Points".Equals(SelectedSeriesType))
                series = new ScatterSeries();

            var lineSourceItems = new List<CapoLineSourceItem>();
            // The mode is kept in the series Tag, with an empty mode when the result has no
            // header.
            series.Tag = "Mode: " + capoHeaderMode;
            foreach (var result in this.mResults.Where(r=>r.Key.CAPOHeaderId == capoHeaderId).Select(r=>r.Key))
            {
                double x = 0.0;
                string xStr = null;
                if (xType.Equals(CapoValueType.Ux))
                    x = result.Utest;
                else if (xType.Equals(CapoValueType.Freq))
                    x = result.Freq;
                else if (xType.Equals(CapoValueType.CXP))
                    x = result.FCxp;
                else if (xType.Equals(CapoValueType.CXS))
                    x = result.FCxs;
                else if (xType.Equals(CapoValueType.LXP))
                    x = result.LXp;
                else if (xType.Equals(CapoValueType.LXS))
                    x = result.LXs;
                else if (xType.Equals(CapoValueType.Tand))
                    x = result.FTand;
                else if (xType.Equals(CapoValueType.PF))
                    x = result.PF;
                else if (xType.Equals(CapoValueType.Q_Ind))
                    x = result.Q_ind;
                else if (xType.Equals(CapoValueType.Temp))
                    x = result.Temp;
                else if (xType.Equals(CapoValueType.RelTime))
                    x = result.TimeRel;
                else if (xType.Equals(CapoValueType.S))
                    x = result.S;
                else if (xType.Equals(CapoValueType.P))
                    x = result.P;
                else if (xType.Equals(CapoValueType.S_AT_10KV))
                    x = result.S_at_10kV;
                else if (xType.Equals(CapoValueType.P_AT_10KV))
                    x = result.P_at_10kV;
                else if (xType.Equals(CapoValueType.IX_MA))
                    x = result.Ix;
                else if (xType.Equals(CapoValueType.IFE))
                    x = result.Ife_mA;
                else if (xType.Equals(CapoValueType.IM))
                    x = result.Im_mA;
                else if (xType.Equals(CapoValueType.Caption))
                {
                    // For the Caption type, X is the caption's index in mCaptions. A caption that
                    // isn't found gives x = -1 and an empty label string.
                    var captionIdx = this.mCaptions.FindIndex(r => r == result.Caption);
                    xStr = captionIdx < 0 ? string.Empty : this.mCaptions[captionIdx];
                    x = captionIdx;
                }

                // Y has no Caption branch, so a Caption or unmatched Y type plots every point at
                // 0.
                var y = 0.0;
                if (yType.Equals(CapoValueType.Ux))
                    y = result.Utest;
                else if (yType.Equals(CapoValueType.Freq))
                    y = result.Freq;
                else if (yType.Equals(CapoValueType.CXP))
                    y = result.FCxp;
                else if (yType.Equals(CapoValueType.CXS))
                    y = result.FCxs;
                else if (yType.Equals(CapoValueType.LXP))
                    y = result.LXp;
                else if (yType.Equals(CapoValueType.LXS))
                    y = result.LXs;
                else if (yType.Equals(CapoValueType.Tand))
                    y = result.FTand;
                else if (yType.Equals(CapoValueType.PF))
                    y = result.PF;
                else if (yType.Equals(CapoValueType.Q_Ind))
                    y = result.Q_ind;
                else if (yType.Equals(CapoValueType.Temp))
                    y = result.Temp;
                else if (yType.Equals(CapoValueType.RelTime))
                    y = result.TimeRel;
                else if (yType.Equals(CapoValueType.S))
                    y = result.S;
                else if (yType.Equals(CapoValueType.P))
                    y = result.P;
                else if (yType.Equals(CapoValueType.S_AT_10KV))
                    y = result.S_at_10kV;
                else if (yType.Equals(CapoValueType.P_AT_10KV))
                    y = result.P_at_10kV;
                else if (yType.Equals(CapoValueType.IX_MA))
                    y = result.Ix;
                else if (yType.Equals(CapoValueType.IFE))
                    y = result.Ife_mA;
                else if (yType.Equals(CapoValueType.IM))
                    y = result.Im_mA;

                var lsi = new CapoLineSourceItem(x, y, xType, yType, xStr);
                if (SelectedSeriesType.StartsWith("Line"))
                {
                    var lineSeries = (LineSeries)series;
                    lineSourceItems.Add(lsi);
                    // Set on every point, with the same result each time. A right-axis series is
                    // drawn dotted so it can be told apart from its left-axis twin, which has the
                    // same color.
                    lineSeries.YAxisKey = "YL";
                    if (rightY)
                    {
                        lineSeries.LineStyle = OxyPlot.LineStyle.Dot;
                        lineSeries.YAxisKey = "YR";
                    }
                }
                else if ("Step".Equals(SelectedSeriesType))
                {
                    var lineSeries = (StairStepSeries)series;
                    lineSourceItems.Add(lsi);
					lineSeries.YAxisKey = "YL";
                    if (rightY)
                    {
						lineSeries.LineStyle = OxyPlot.LineStyle.Dot;
                        lineSeries.YAxisKey = "YR";
                    }
                }
                else if ("Points".Equals(SelectedSeriesType))
                {
                    // Point series get no YAxisKey here, so rightY has no effect on them.
                    lineSourceItems.Add(lsi);
                }
            }

            // ScatterSeries isn't a DataPointSeries in OxyPlot, so it needs its own cast even
            // though the binding is the same.
            if ("Points".Equals(SelectedSeriesType))
            {
                var pointSeries = (ScatterSeries)series;
                pointSeries.ItemsSource = lineSourceItems;
                // OxyPlot reads the points through reflection, using the CapoLineSourceItem
                // properties named X and Y.
                pointSeries.DataFieldX = "X";
                pointSeries.DataFieldY = "Y";
            }
            else
            {
                var pointSeries = (DataPointSeries)series;
                pointSeries.ItemsSource = lineSourceItems;
                pointSeries.DataFieldX = "X";
                pointSeries.DataFieldY = "Y";
            }

            return series;
        }


        /// <summary>
        /// Yields one series per header id, plus a second one per header when a right axis is
        /// selected. For example, two headers with a right axis give four series.
        /// </summary>
        private IEnumerable<Series> GetSeries()
		{
			if (this.mResults == null || this.mResults.Count == 0)
				yield break;
			// The first result of each header group supplies the color, the series number and the
			// header mode for the whole group.
			foreach (var capoResult in this.mResults.GroupBy(r => r.Key.CAPOHeaderId).Select(
				r => r.First()))
			{
				var color = OxyColor.FromRgb(
					capoResult.Value.Value.Color.R,
					capoResult.Value.Value.Color.G,
					capoResult.Value.Value.Color.B);
				// Gives, for example, "LeftLabel (2)". The right-axis series wraps this as
				// "RightLabel (LeftLabel (2))".
				var seriesName = string.Format("{0} ({1})", this.mSelectedYAxisLeft.Label, capoResult.Value.Key);
				yield return GetSeries(capoResult.Key.CAPOHeaderId,
                    capoResult.Key.CAPOHeader?.Mode ?? "",
                    seriesName,
                    SelectedXAxis, SelectedYAxisLeft, color, false);
                if (SelectedYAxisRight != CapoValueType.None)
					yield return GetSeries(capoResult.Key.CAPOHeaderId,
                        capoResult.Key.CAPOHeader?.Mode ?? "",
                        SelectedYAxisRight.Label + " (" + seriesName + ")", SelectedXAxis, SelectedYAxisRight, color, true);
			}
		}

        public string CaptionFormatter(double value)
        {
            var lastIndex = (int)System.Math.Round(value, 0);
            if (lastIndex < 0 || lastIndex >= this.mCaptions.Count)
                return EmptyCaption;
            return this.mCaptions[lastIndex];
        }


        /// <summary>
        /// Each formatter makes a new FormatCapo object per call, with an identity selector, and
        /// appends the unit after one space.
        /// </summary>
        public static string APwrFormatter(double value)
        {
            var format = new FormatCapo.APwr<double>(d => d);
            return format.Format(value) + " " + format.Unit(value);
        }

        public static string APwr10kFormatter(double value)
        {
            var format = new FormatCapo.APwr_10k<double>(d => d);
            // Removes the "@10k" marker from the unit, so tick labels show the bare unit.
            return format.Format(value) + " " + format.Unit(value).Replace("@10k", string.Empty);
        }

        public static string PwrFormatter(double value)
        {
            // MoreResolution is set only for active power and tan delta, the two values formatted
            // with extra resolution.
            var format = new FormatCapo.Pwr<double>(d => d)
            {
                MoreResolution = true
            };
            return format.Format(value) + " " + format.Unit(value);
        }

        public static string Pwr10kFormatter(double value)
        {
            var format = new FormatCapo.Pwr_10k<double>(d => d);
            return format.Format(value) + " " + format.Unit(value).Replace("@10k", string.Empty);
        }

        public static string TempFormatter(double value)
        {
            var format = new FormatCapo.Temp<double>(d => d);
            return format.Format(value) + " " + format.Unit(value);
        }

        public static string PfFormatter(double value)
        {
            var format = new FormatCapo.PF<double>(d => d);
            return format.Format(value) + " " + format.Unit(value);
        }

        public static string TandFormatter(double value)
        {
            var format = new FormatCapo.Tand<double>(d => d)
            {
                MoreResolution = true
            };
            return format.Format(value) + " " + format.Unit(value);
        }

        public static string FreqFormatter(double value)
        {
            var format = new FormatCapo.Freq<double>(d => d);
            return format.Format(value) + " " + format.Unit(value);
        }

        public static string InxFormatter(double value)
        {
            var format = new FormatCapo.I_NX<double>(d => d);
            return format.Format(value) + " " + format.Unit(value);
        }

        public static string CxFormatter(double value)
        {
            var format = new FormatCapo.Cx<double>(d => d);
            return format.Format(value) + " " + format.Unit(value);
        }

        public static string LxFormatter(double value)
        {
            var format = new FormatCapo.Lx<double>(d => d);
            return format.Format(value) + " " + format.Unit(value);
        }

        public static string QIndFormatter(double value)
        {
            var format = new FormatCapo.Qind<double>(d => d);
            return format.Format(value) + " " + format.Unit(value);
        }
    }
}
