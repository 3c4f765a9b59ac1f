using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using OxyPlot;
using OxyPlot.Annotations;
using OxyPlot.Axes;
using OxyPlot.Legends;
using OxyPlot.Series;
using Peldetix.Toolbox.Library.Data;

namespace Peldetix.Toolbox.Graphics.Common
{
    /// <summary>
    /// Building blocks of the Toolbox graphs: plot model, axes and series of the common style, axis
    /// ranges for the turn-ratio and resistance graphs and the time graph of resistance
    /// measurements.
    /// </summary>
    internal static class GraphHelper
    {
        /// <summary>Key of the right-hand temperature axis of the heat-run test graph.</summary>
        internal const string HRT_TEMPERATURE_AXIS_KEY = "{8C4419E3-E66B-44DE-B953-D835ED12F1A8}";

        /// <summary>Zoom levels in percent offered by the graphs; 100 shows the whole range.</summary>
        public static readonly int[] ZoomValueArray = { 50, 75, 100, 125, 150, 200, 300, 400 };

        public static readonly OxyColor PlotAreaBackgroundColor = OxyColors.White;

        /// <summary>Seconds as "h:mm:ss" for time axes.</summary>
        public static readonly Func<double, string> TimeAxisFormatter = seconds =>
        {
            var time = TimeSpan.FromSeconds(seconds);
            return string.Format(CultureInfo.InvariantCulture, "{0}:{1:mm\\:ss}", (int)time.TotalHours, time);
        };

        /// <summary>Zoom level in percent as factor for PlotModel.ZoomAllAxes (100 % is 1.0).</summary>
        public static double CalculateZoomFactor(int zoomValue)
        {
            return zoomValue / 100.0;
        }

        public static OxyColor ConvertColor(System.Windows.Media.Color color)
        {
            return OxyColor.FromArgb(color.A, color.R, color.G, color.B);
        }

        /// <summary>A number text as float (invariant or current culture); defaultValue otherwise.</summary>
        public static float TryGetFloat(string value, float defaultValue)
        {
            float result;
            if (float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out result)
                || float.TryParse(value, NumberStyles.Float, CultureInfo.CurrentCulture, out result))
            {
                return result;
            }

            return defaultValue;
        }

        public static PlotModel GetPlotModelInstance()
        {
            var model = new PlotModel { IsLegendVisible = true, PlotAreaBackground = PlotAreaBackgroundColor };
            model.Legends.Add(new Legend { LegendPosition = LegendPosition.RightTop, LegendPlacement = LegendPlacement.Outside });
            return model;
        }

        public static LinearAxis GetLinearAxisInstance()
        {
            return new CustomFormatLinearAxis(AxisPosition.Left)
            {
                MajorGridlineStyle = LineStyle.Solid,
                MinorGridlineStyle = LineStyle.Dot
            };
        }

        public static CategoryAxis GetCategoryAxisInstance()
        {
            return new CategoryAxis { Position = AxisPosition.Bottom, MajorGridlineStyle = LineStyle.Solid, GapWidth = 0 };
        }

        public static TimeSpanAxis GetTimeAxisInstance()
        {
            return new TimeSpanAxis
            {
                Position = AxisPosition.Bottom,
                StringFormat = "h:mm:ss",
                MajorGridlineStyle = LineStyle.Solid,
                MinorGridlineStyle = LineStyle.Dot
            };
        }

        public static LinearAxis GetHrtTemperatureAxisInstance()
        {
            return new LinearAxis
            {
                Position = AxisPosition.Right,
                Key = HRT_TEMPERATURE_AXIS_KEY,
                Title = "°C"
            };
        }

        public static LineSeries GetLineInstance(string key, string title)
        {
            return new LineSeries
            {
                Tag = key,
                Title = title,
                MarkerType = MarkerType.Circle,
                MarkerSize = 3,
                StrokeThickness = 1.5,
                CanTrackerInterpolatePoints = false
            };
        }

        public static LineSeries GetLineInstance(string key, string title, OxyColor color)
        {
            var line = GetLineInstance(key, title);
            line.Color = color;
            line.MarkerFill = color;
            return line;
        }

        public static StairStepSeries GetStepInstance(string key, string title, OxyColor color)
        {
            return new StairStepSeries
            {
                Tag = key,
                Title = title,
                Color = color,
                MarkerType = MarkerType.None,
                StrokeThickness = 1.5
            };
        }

        /// <summary>
        /// Limits of the turn-ratio deviation (±nominal) as red horizontal lines.
        /// </summary>
        public static void AddAnnotationLines(PlotModel model, double nominalDeviation)
        {
            foreach (var limit in new[] { nominalDeviation, -nominalDeviation })
            {
                model.Annotations.Add(new LineAnnotation
                {
                    Type = LineAnnotationType.Horizontal,
                    Y = limit,
                    Color = OxyColors.Red,
                    LineStyle = LineStyle.Dash,
                    Text = limit.ToString("+0.###;-0.###", CultureInfo.InvariantCulture) + " %"
                });
            }
        }

        /// <summary>
        /// Range of the turn-ratio axis: 5 % of the span (or of the value) added on both sides.
        /// </summary>
        public static YLimitsGraph CalculateMaxMinTR(double min, double max)
        {
            var margin = Margin(min, max);
            return new YLimitsGraph { Min = min - margin, Max = max + margin, Factor = 1, Unit = string.Empty };
        }

        /// <summary>Angle axis range (key: maximum, value: minimum), at least ±1 minute around the values.</summary>
        public static KeyValuePair<double, double> CalculateMaxMinAngle(double min, double max)
        {
            var margin = Math.Max(Margin(min, max), 1);
            return new KeyValuePair<double, double>(max + margin, min - margin);
        }

        /// <summary>Test current axis range (key: maximum, value: minimum).</summary>
        public static KeyValuePair<double, double> CalculateMaxMinItest(double min, double max)
        {
            var margin = Margin(min, max);
            return new KeyValuePair<double, double>(max + margin, Math.Max(0, min - margin));
        }

        /// <summary>
        /// Resistance axis: unit and factor from the largest value (mΩ below 1 Ω, kΩ from 1 kΩ on)
        /// and the range with 5 % margin. The average test current is the measuring range the
        /// values were taken in; the axis keeps the range of one digit of it at least.
        /// </summary>
        public static YLimitsGraph CalculateMaxMinWR(float averageCurrent, float minR, float maxR)
        {
            var limits = new YLimitsGraph();
            if (Math.Abs(maxR) < 1)
            {
                limits.Unit = " mΩ";
                limits.Factor = 1000;
            }
            else if (Math.Abs(maxR) >= 1000)
            {
                limits.Unit = " kΩ";
                limits.Factor = 0.001;
            }
            else
            {
                limits.Unit = " Ω";
                limits.Factor = 1;
            }

            var margin = Margin(minR, maxR);
            limits.Min = minR - margin;
            limits.Max = maxR + margin;
            limits.Step = (limits.Max - limits.Min) / 10;
            return limits;
        }

        /// <summary>
        /// Range, title and number format of the vertical turn-ratio axis for the graph type.
        /// </summary>
        public static void FormatTrVerticalAxis(TurnRatioGraphType graphType, LinearAxis axis, double max, double min)
        {
            if (max <= min)
            {
                max = min + 1;
            }

            axis.Minimum = min;
            axis.Maximum = max;
            switch (graphType)
            {
                case TurnRatioGraphType.Actual:
                    axis.Title = "Ratio";
                    break;
                case TurnRatioGraphType.Deviation:
                    axis.Title = "Deviation [%]";
                    break;
                case TurnRatioGraphType.Itest:
                    axis.Title = "Itest [mA]";
                    break;
                case TurnRatioGraphType.Angle:
                    axis.Title = "Angle [min]";
                    break;
            }

            axis.Reset();
        }

        /// <summary>
        /// One line of resistance over the relative measuring time for a group of results.
        /// </summary>
        public static LineSeries GetTimeStyleLine(IGrouping<string, IdentDataSource<WrResultCalculated>> resultGroup)
        {
            var first = resultGroup.First();
            var line = GetLineInstance("time", resultGroup.Key);
            line.Color = ConvertColor(first.Value.Value.Color);
            line.DataFieldX = "X";
            line.DataFieldY = "Y";
            var items = new Collection<TimeLineSourceItem>();
            foreach (var result in resultGroup)
            {
                TimeSpan time;
                if (result.Key.Result.RPreValue.HasValue && TryGetTime(result.Key.Result.TimeRel, out time))
                {
                    items.Add(new TimeLineSourceItem(time, result.Key.Result.RPreValue.Value) { Tag = result.Key });
                }
            }

            line.ItemsSource = items;
            return line;
        }

        /// <summary>
        /// Adds a time line per caption of the winding system ws to the model.
        /// </summary>
        public static void LoadTimeGraphData(string ws, PlotModel model, ReadOnlyCollection<IdentDataSource<WrResultCalculated>> results)
        {
            foreach (var group in results.Where(r => r.Key.WS == ws)
                                         .GroupBy(r => r.Key.Result.CaptionGrouping + " " + r.Key.Result.Connect))
            {
                model.Series.Add(GetTimeStyleLine(group));
            }
        }

        /// <summary>"hh:mm:ss.fff" of the device (relative time) as TimeSpan.</summary>
        private static bool TryGetTime(string timeRel, out TimeSpan time)
        {
            return TimeSpan.TryParse((timeRel ?? string.Empty).Trim(), CultureInfo.InvariantCulture, out time);
        }

        private static double Margin(double min, double max)
        {
            var span = Math.Abs(max - min);
            return span > 0 ? span * 0.05 : Math.Max(Math.Abs(max) * 0.05, 0.1);
        }
    }
}
