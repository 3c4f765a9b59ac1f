/*
 * Shows one group of CT results that share a key, which becomes the title. The rows built by the
 * base class are split into ACT, Excitation, Turnsratio and Impedance views, each with an
 * emptiness flag for the UI. The plot is an excitation curve on log-log axes, with voltage against
 * current, plus the tap's knee-point markers and impedance points. InitPlotModel is called at the
 * end of the constructor, after the grouping has been stored and the views built.
 */
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using OxyPlot;
using OxyPlot.Axes;
using OxyPlot.Series;
using Peldetix.Toolbox.Database.Entities;
using Peldetix.Toolbox.Library.Data;

namespace Peldetix.Toolbox.Graphics.ViewModel
{
    public class CtPartialViewModel:CtModelBase
    {
        /// <summary>
        /// This field is only set after the base constructor has run. For that reason the plot is
        /// built from this constructor and not from the base.
        /// </summary>
        private readonly IGrouping<string, CTResult> tapResults;

        public CtPartialViewModel(IGrouping<string, CTResult> tapResults) : base(tapResults.Key, tapResults)
        {
            this.tapResults = tapResults;

            // Each view copies the rows with ToList, so every filter works on its own list.
            ActView = CollectionViewSource.GetDefaultView(calculatedResults.ToList());
            ActView.Filter = IsAct;

            ExcitationView = CollectionViewSource.GetDefaultView(calculatedResults.ToList());
            ExcitationView.Filter = IsExci;

            TurnsratioView = CollectionViewSource.GetDefaultView(calculatedResults.ToList());
            TurnsratioView.Filter = IsTr;

            ImpedanceView = CollectionViewSource.GetDefaultView(calculatedResults.ToList());
            ImpedanceView.Filter = IsImpedance;
            
            InitPlotModel();
        }

        public ICollectionView SummaryView { get; private set; }
        public ICollectionView ActView { get; private set; }
        public ICollectionView ExcitationView { get; private set; }
        public ICollectionView TurnsratioView { get; private set; }
        public ICollectionView ImpedanceView { get; private set; }

        /// <summary>
        /// IsEmpty takes the view's filter into account, so these flags report whether any row of
        /// that group exists.
        /// </summary>
        public bool HasAct { get { return !ActView.IsEmpty; } }
        public bool HasExcitation { get { return !ExcitationView.IsEmpty; } }
        public bool HasTurnsratio { get { return !TurnsratioView.IsEmpty; } }
        public bool HasImpedance { get { return !ImpedanceView.IsEmpty; } }
        public bool HasTurnsratioResults { get { return !TurnsratioResultView.IsEmpty; } }
        public bool HasSummaryResults { get { return !SummaryResultView.IsEmpty; } }

        private static bool IsTurnsratio(object o)
        {
            return ((CtResultCalculated)o).GroupType == TURNSRATIO;
        }
        private static bool IsAct(object o)
        {
            return ((CtResultCalculated) o).GroupType == ACT;
        }
        private static bool IsExci(object o)
        {
            return ((CtResultCalculated)o).GroupType == EXCITATION;
        }
        private static bool IsTr(object o)
        {
            return ((CtResultCalculated)o).GroupType == TURNSRATIO;
        }
        private static bool IsImpedance(object o)
        {
            return ((CtResultCalculated)o).GroupType == IMPEDANCE;
        }

        protected override void InitPlotModel()
        {
            // The voltage axis runs from 0.1 V to 2000 V and the current axis from 0.001 A to 10
            // A, both on a logarithmic scale.
            PlotModel.Axes.Add(new LogarithmicAxis {Position = AxisPosition.Left, Title = "Excitation Voltage [V]", MajorGridlineStyle=LineStyle.Solid, MajorGridlineColor = OxyPlot.OxyColors.Gray, MinorGridlineStyle= LineStyle.Automatic, MinorGridlineColor = OxyPlot.OxyColors.LightGray, Minimum= 0.1, Maximum = 2000});
            PlotModel.Axes.Add(new LogarithmicAxis { Position = AxisPosition.Bottom, Title = "Excitation Current [A]", MajorGridlineStyle = LineStyle.Solid, MajorGridlineColor = OxyPlot.OxyColors.Gray, MinorGridlineStyle = LineStyle.Automatic, MinorGridlineColor = OxyPlot.OxyColors.LightGray, Minimum = 0.001, Maximum = 10 });

            // The markers use the tap id of the first result in the group. First throws if the
            // grouping is empty.
            AddMarkers(tapResults.First().SetupTapId, OxyColors.Green);
            var excitationResults = tapResults.Where(x => x.ResultType.StartsWith(EXCITATION, System.StringComparison.OrdinalIgnoreCase)).ToList();
            if (excitationResults.Count > 0)
            {
                LineSeries lineSeries = new LineSeries{Title = tapResults.Key, Color = OxyColors.Green};
                foreach (CTResult ctr in excitationResults)
                {
                    // Points are added in the order the grouping yields them, not sorted by
                    // current. Value2 is the current and Value1 the voltage.
                    lineSeries.Points.Add(new DataPoint(ctr.Value2, ctr.Value1));
                }
                PlotModel.Series.Add(lineSeries);
            }
        }
    }
}
