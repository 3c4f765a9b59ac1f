/*
 * Plots excitation voltage against excitation current on log-log axes, with one coloured line per
 * setup tap description. Results are grouped by that description. Each group draws its markers
 * through AddMarkers and, if it has excitation rows, a line series in the same colour.
 * InitPlotModel is called only after the base constructor has run, because it reads Results and
 * PlotModel from the base class.
 */
using Peldetix.Toolbox.Database.Entities;
using System.Collections.Generic;
using System.Linq;
using OxyPlot;
using OxyPlot.Axes;
using OxyPlot.Series;

namespace Peldetix.Toolbox.Graphics.ViewModel
{
    public class CtSummaryViewModel : CtModelBase
    {
        public CtSummaryViewModel(IEnumerable<CTResult> results) : base("Summary", results)
        {
            InitPlotModel();
        }

        protected override void InitPlotModel()
        {
            // Voltage goes on the vertical axis, fixed from 0.1 V to 2000 V, and current on the
            // horizontal axis, from 0.001 A to 10 A.
            PlotModel.Axes.Add(new LogarithmicAxis
            {
                Position = AxisPosition.Left,
                Title = "Excitation Voltage [V]",
                MajorGridlineStyle = LineStyle.Solid,
                MajorGridlineColor = OxyColors.Gray,
                MinorGridlineStyle = (LineStyle)11,
                MinorGridlineColor = OxyColors.LightGray,
                Minimum = 0.1,
                Maximum = 2000
            });

            PlotModel.Axes.Add(new LogarithmicAxis
            {
                Position = AxisPosition.Bottom,
                Title = "Excitation Current [A]",
                MajorGridlineStyle = LineStyle.Solid,
                MajorGridlineColor = OxyColors.Gray,
                MinorGridlineStyle = (LineStyle)11,
                MinorGridlineColor = OxyColors.LightGray,
                Minimum = 0.001,
                Maximum = 10
            });

            // Taps that share a description merge into one group, and the shared description
            // (setup.Key) becomes the series title.
            var setups = Results.GroupBy(x => x.SetupTap.Description);

            int idx = 0;
            foreach (var setup in setups)
            {
                // idx counts every group, including groups with no excitation rows, so a group's
                // colour depends only on its position in the grouping.
                var color = PlotModel.DefaultColors[idx];

                // Markers are keyed by the first row's SetupTapId, even when several taps share
                // the description.
                AddMarkers(setup.First().SetupTapId, color);

                // Keeps rows whose ResultType starts with EXCITATION, ignoring case.
                var data = setup.Where(x =>
                    x.ResultType.StartsWith(EXCITATION, System.StringComparison.OrdinalIgnoreCase)).ToList();

                // A group without matching rows still gets its markers but no line series.
                if (data.Count > 0)
                {
                    var series = new LineSeries
                    {
                        Title = setup.Key,
                        Color = color
                    };

                    foreach (var item in data)
                    {
                        // Value2 is the x value (current) and Value1 the y value (voltage),
                        // matching the axes, and points are joined in result order.
                        series.Points.Add(new DataPoint(item.Value2, item.Value1));
                    }
                    PlotModel.Series.Add(series);
                }

                idx++;
            }
        }
    }
}
