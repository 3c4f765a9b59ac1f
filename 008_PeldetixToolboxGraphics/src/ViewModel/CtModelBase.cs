/*
 * Turns a list of current-transformer test results into formatted table rows and an OxyPlot chart
 * for one titled group. The constructor runs FormatSummary, then FormatResultSum, then
 * FormatActAndExcitationTypes, each appending rows to calculatedResults. Afterwards it copies that
 * list into two filtered views for the summary and turns-ratio tables. The plot is created empty
 * here, because InitPlotModel is abstract and the base constructor never calls it. Subclasses add
 * axes and series later, usually through AddMarkers, and GetImageBuffer renders the plot only once
 * it has at least one series.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using GalaSoft.MvvmLight;
using log4net;
using OxyPlot;
using OxyPlot.Axes;
using OxyPlot.Series;
using Peldetix.Device.Driver.CTxx.Format;
using Peldetix.Toolbox.Database;
using Peldetix.Toolbox.Database.Entities;
using Peldetix.Toolbox.Graphics.Common;
using Peldetix.Toolbox.Library.Data;

namespace Peldetix.Toolbox.Graphics.ViewModel
{
    public abstract class CtModelBase:ViewModelBase, ICtPartial, IImageExport
    {
        /// <summary>
        /// One logger is shared by every instance; FormatSummary uses it to warn about result types
        /// it cannot place in a group.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(typeof (CtModelBase));

        /// <summary>
        /// These keys are matched case-insensitively as prefixes of CTResult.ResultType, and are
        /// also written into the GroupType and ResultType tags of the calculated rows.
        /// </summary>
        protected const string ACT = "ACT";
        protected const string EXCITATION = "Excitation";
        protected const string IEXCI = "Iexci";
        protected const string RES_SUM_KP = "ResSumKP";
        protected const string RES_SUM_TR = "ResSumTR";
        protected const string RESULT = "Result";
        protected const string RESULT_TR = "ResultTR";
        protected const string SUMMARY = "Summary";
        protected const string TR = "TR";
        protected const string TURNSRATIO = "Turnsratio";
        protected const string IMPEDANCE = "Impedance";
        protected const string UEXCI = "Uexci";
        protected const string IX = "Ix";
        protected const string UX = "Ux";
        protected const string Z = "Z";
        protected const string LIMIX = "LimIx";
        protected const string LIMUX = "LimUx";
        protected const string COS_B = "cosB";

        /// <summary>
        /// Each formatter is built with an identity conversion and is shared by all instances; the
        /// format string passed to each call chooses the layout.
        /// </summary>
        protected static readonly FormatCT.Ix<double> FormatIx = new FormatCT.Ix<double>(d => d);
        protected static readonly FormatCT.TR<double> FormatTR = new FormatCT.TR<double>(d => d);
        protected static readonly FormatCT.Ux<double> FormatUx = new FormatCT.Ux<double>(d => d);
        protected static readonly FormatCT.Rx<double> FormatRx = new FormatCT.Rx<double>(d => d);
        protected static readonly FormatCT.Angle_Deg<double> FormatAngle = new FormatCT.Angle_Deg<double>(d => d);
        protected static readonly FormatCT.CosB_1<double> FormatCosB = new FormatCT.CosB_1<double>(d => d);

        /// <summary>
        /// This list holds the table rows that HandleResults fills. Views built from it take a
        /// copy, so rows added after a view is created do not show in that view.
        /// </summary>
        protected IList<CtResultCalculated> calculatedResults;

        protected abstract void InitPlotModel();
        protected CtModelBase(string title, IEnumerable<CTResult> results)
        {
            Title = title;
            // ToList fixes the input once, so the several queries below do not re-enumerate the
            // source, such as a grouping.
            Results = results.ToList();
            calculatedResults = new List<CtResultCalculated>();
            // The rows must exist before the views below, because each view snapshots
            // calculatedResults with ToList.
            HandleResults();
            // Each view gets its own fresh list, so GetDefaultView returns a separate view and
            // each filter stays independent.
            SummaryResultView = CollectionViewSource.GetDefaultView(calculatedResults.ToList());
            SummaryResultView.Filter = IsSummaryKpType;

            TurnsratioResultView = CollectionViewSource.GetDefaultView(calculatedResults.ToList());
            TurnsratioResultView.Filter = IsSummaryTrType;

            PlotModel = new PlotModel { IsLegendVisible = true, PlotAreaBackground = GraphHelper.PlotAreaBackgroundColor };

        }

        /// <summary>
        /// Keeps only the rows that FormatResultSum adds, which are tagged as Summary with
        /// ResultSumKP; any other object type in the view would make the cast throw.
        /// </summary>
        private static bool IsSummaryKpType(object o)
        {
            CtResultCalculated ctr = (CtResultCalculated)o;
            return ctr.GroupType == SUMMARY && ctr.ResultType == RES_SUM_KP;
        }

        /// <summary>
        /// Keeps only the turns-ratio summary rows that FormatSummary builds from ResultTR results.
        /// </summary>
        private static bool IsSummaryTrType(object o)
        {
            CtResultCalculated ctr = (CtResultCalculated)o;
            return ctr.GroupType == SUMMARY && ctr.ResultType == RES_SUM_TR;
        }

        public ICollectionView SummaryResultView { get; private set; }
        public ICollectionView TurnsratioResultView { get; private set; }

        public PlotModel PlotModel {get; private set; }
        public IList<CTResult> Results { get; private set; }

        public string Title { get; private set; }

        public string Caption1 { get; private set; }
        public string Caption2 { get; private set; }
        public string Caption3 { get; private set; }

        public bool PlotHasSeries { get { return PlotModel.Series.Count > 0; } }

        public byte[] GetImageBuffer()
        {
            // Returns null instead of an image when nothing has been plotted, so callers can skip
            // export.
            if (!PlotHasSeries) { return null; }
            return OxyPlotImageHandler.GetGraphImageBuffer(PlotModel, 192, 800, 743);
        }

        /// <summary>
        /// Adds the knee-point markers and impedance points of one tap to the plot. Value2 is drawn
        /// on the x axis as current and Value1 on the y axis as voltage.
        /// </summary>
        protected void AddMarkers(int tapId, OxyColor color)
        {
            // The prefix test is case-insensitive, but the checks below compare exact strings. Any
            // other ResultIEEE variant therefore becomes Undefined and draws nothing.
            var markerResults = from x in Results where x.SetupTap.Id == tapId && (x.ResultType.StartsWith("ResultIEEE", StringComparison.OrdinalIgnoreCase) || x.ResultType.Equals("ResultASA1050", StringComparison.OrdinalIgnoreCase))
                                select x;
            FormatCT.Ux<double> formatUx = new FormatCT.Ux<double>(d => d);
            FormatCT.Ix<double> formatIx = new FormatCT.Ix<double>(d => d);
            foreach (CTResult ctr in markerResults.ToList())
            {
                LineSeries lineSeries = new LineSeries();
                lineSeries.StrokeThickness = 1;
                MarkerType type = MarkerType.Undefined;
                if ("ResultIEEE45".Equals(ctr.ResultType))
                {
                    type = MarkerType.IEEE45;
                }
                else if ("ResultIEEE30".Equals(ctr.ResultType))
                {
                    type = MarkerType.IEEE30;
                }
                else if ("ResultASA1050".Equals(ctr.ResultType))
                {
                    type = MarkerType.ASA1050;
                }
                else
                {
                    type = MarkerType.Undefined;
                }


                if (type != MarkerType.Undefined)
                {
                    lineSeries.TrackerFormatString = type.ToString();
                    lineSeries.TrackerFormatString += Environment.NewLine + "Excitation current: " + formatIx.Format(ctr.Value2, "{0} {1}");
                    lineSeries.TrackerFormatString += Environment.NewLine + "Excitation voltage: " + formatUx.Format(ctr.Value1, "{0} {1}");
                    lineSeries.Color = color;

                    DataPoint firstPoint;
                    DataPoint secondPoint;

                    double degrees = 0.0;
                    switch (type)
                    {
                        case MarkerType.IEEE30:
                            degrees = 30;
                            break;
                        case MarkerType.IEEE45:
                            degrees = 45;
                            break;
                        case MarkerType.ASA1050:
                            degrees = 13.2;
                            break;
                    }
                    double errorPercantage = 0.05;
                    // On log axes, the two points lie 0.05 decade on each side of the knee point,
                    // along a direction at right angles to a line of the given angle. For 45
                    // degrees, both factors are 10^(0.05·0.7071) ≈ 1.085, so the points are
                    // (I·1.085, U/1.085) and (I/1.085, U·1.085). For 30 degrees the factors are
                    // about 1.059 and 1.105.
                    double phaseErrorFactor = Math.Pow(10, errorPercantage * Math.Sin(degrees * Math.PI / 180));
                    double ratioErrorFactor = Math.Pow(10, errorPercantage * Math.Cos(degrees * Math.PI / 180));

                    firstPoint = new DataPoint(ctr.Value2 * phaseErrorFactor, ctr.Value1 / ratioErrorFactor);
                    secondPoint = new DataPoint(ctr.Value2 / phaseErrorFactor, ctr.Value1 * ratioErrorFactor);

                    lineSeries.Points.Add(firstPoint);
                    lineSeries.Points.Add(secondPoint);
                    PlotModel.Series.Add(lineSeries);
                }
            }

            // Impedance results of the tap become plus-shaped scatter points. The legend title
            // comes from the tap description of the first match.
            var excitationResults = Results.Where(x => x.SetupTapId == tapId && x.ResultType.StartsWith(IMPEDANCE, StringComparison.OrdinalIgnoreCase)).ToList();
            if (excitationResults.Count > 0)
            {
                ScatterSeries series = new ScatterSeries { Title = excitationResults[0].SetupTap.Description, TextColor = color};
                series.MarkerType = OxyPlot.MarkerType.Plus;
                series.MarkerStroke = color;
                series.MarkerStrokeThickness = 2;
                series.MarkerSize = 7;
                foreach (CTResult ctr in excitationResults)
                {
                    series.Points.Add(new ScatterPoint(ctr.Value2, ctr.Value1));
                }
                PlotModel.Series.Add(series);
            }
        }

        private void HandleResults()
        {
            FormatSummary();
            FormatResultSum();
            FormatActAndExcitationTypes();
        }


        /// <summary>
        /// Builds the ACT rows first and then the Excitation rows, each sorted by current. It does
        /// nothing for the group titled Summary, compared case-insensitively. Current goes into
        /// Value1 and voltage into Value2, which is the reverse of the order in CTResult.
        /// </summary>
        private void FormatActAndExcitationTypes()
        {
            if (!Title.Equals(SUMMARY, StringComparison.OrdinalIgnoreCase))
            {
                foreach (string type in new[] { ACT, EXCITATION })
                {
                    foreach (CTResult ctr in GetOrderedResultsOfType(type))
                    {
                        calculatedResults.Add(new CtResultCalculated
                        {
                            GroupType = type,
                            Value1 = FormatIx.Format(ctr.Value2, "{0} {1}"),
                            Value2 = FormatUx.Format(ctr.Value1, "{0} {1}"),
                            SetupTaps = ctr.SetupTap.Description
                        });
                    }
                }
            }
        }

        /// <summary>
        /// Matches by prefix, so any ResultType that begins with the key is included, and the
        /// results are ordered by Value2 in ascending order.
        /// </summary>
        private IEnumerable<CTResult> GetOrderedResultsOfType(string type)
        {
            return from r in Results
                   where r.ResultType.StartsWith(type, StringComparison.OrdinalIgnoreCase)
                   orderby r.Value2
                   select r;
        }

        /// <summary>
        /// Turns each Result* row that is not ResultTR* into a summary row for SummaryResultView,
        /// ordered by tap id and then by current.
        /// </summary>
        private void FormatResultSum()
        {
            foreach (CTResult ctr in
                (from r in Results
                 where
                     r.ResultType.StartsWith(RESULT, StringComparison.OrdinalIgnoreCase) &&
                     !r.ResultType.StartsWith(RESULT_TR, StringComparison.OrdinalIgnoreCase)
                 orderby r.SetupTapId, r.Value2
                 select r).ToArray())
            {
                CtResultCalculated calculated = new CtResultCalculated
                {
                    Value1 = ctr.ResultType.Replace(RESULT, ""),
                    Value2 = FormatUx.Format(ctr.Value1, "{0} {1}"),
                    Value3 = FormatIx.Format(ctr.Value2, "{0} {1}"),
                    Value4 = ctr.SetupTap.Description,
                    ResultType = RES_SUM_KP,
                    GroupType = SUMMARY,
                    SetupTaps = ctr.SetupTap.Description
                };
                calculatedResults.Add(calculated);
            }
        }

        /// <summary>
        /// Builds the turns-ratio and impedance rows and fills the captions, with the pass/fail
        /// check based on the profile limit. It returns at once when there are no results, because
        /// the profile lookup reads Results[0].
        /// </summary>
        private void FormatSummary()
        {
            if (Results.Count == 0)
            {
                return;
            }

            var profile = default(Profile);
            Dictionary<int, float> kPrimaryPerTapId = new Dictionary<int, float>();
            // A single database context serves both the profile lookup and the per-tap primary
            // lookups, and it is closed before the results are processed.
            using (var db = new ToolboxDatabaseEntities())
            {
                int profileId = Results[0].SetupTap.WindingSystem.ProfileId;
                // Single throws unless exactly one profile has the id taken from the first
                // result's winding system.
                profile = db.Profiles.Single(p => p.Id == profileId);
                // For each distinct tap whose winding system has a vector group, the primary value
                // is the Inom of the first setup tap in that vector group's winding system, or 1
                // if there is none. Taps without a vector group get no entry.
                foreach (var setupTap in Results.Select(x => x.SetupTap).Distinct())
                {
                    var vectorGroup = setupTap.WindingSystem.VectorGroups_1.FirstOrDefault();
                    if (vectorGroup != null)
                    {
                        SetupTap tempSetupTap = db.SetupTaps.FirstOrDefault(x => x.WindingSystemId == vectorGroup.WindingSystemId);
                        kPrimaryPerTapId[setupTap.Id] = tempSetupTap?.Inom ?? 1.0f;
                    }
                }
            }

            // Skips ACT, Excitation, LimIx, LimUx and Result* results other than ResultTR*,
            // because the other two passes handle those. Only ResultTR, Turnsratio and Impedance
            // rows are built here.
            foreach (CTResult ctr in Results)
            {
                if (ctr.ResultType.StartsWith(ACT, StringComparison.OrdinalIgnoreCase) ||
                    ctr.ResultType.StartsWith(EXCITATION, StringComparison.OrdinalIgnoreCase) ||
                    ctr.ResultType.StartsWith(LIMIX, StringComparison.OrdinalIgnoreCase) ||
                    ctr.ResultType.StartsWith(LIMUX, StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }
                if (ctr.ResultType.StartsWith(RESULT, StringComparison.OrdinalIgnoreCase) &&
                    !ctr.ResultType.StartsWith(RESULT_TR, StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }

                CtResultCalculated calculated = new CtResultCalculated
                {
                    Value3 = ctr.SetupTap.Description
                };

                // Taps that have no entry in the dictionary use 1 as the primary value.
                float kPrimary = kPrimaryPerTapId.ContainsKey(ctr.SetupTap.Id) ? kPrimaryPerTapId[ctr.SetupTapId] : 1.0f;
                // While Caption3 is null, this condition is true, so the first tap text starts the
                // list.
                if (Caption3?.Contains(ctr.SetupTap.Description) != true)
                {
                    string afw = $"{ctr.SetupTap.Inom}:{kPrimary}";
                    // Each tap adds its description and a right-aligned Inom:primary text that is
                    // at least five characters wide, such as 600:5. An impedance result later
                    // replaces the whole caption with Z.
                    Caption3 += ctr.SetupTap.Description + " " + afw.PadLeft(5);
                }

                if (ctr.ResultType.StartsWith(RESULT_TR, StringComparison.OrdinalIgnoreCase))
                {
                    double ratioDeviation = 0.0;
                    if (ctr.SetupTap.Inom != null)
                    {
                        float kSec = (float)ctr.SetupTap.Inom / kPrimary;
                        calculated.Value1 = string.Format("{0}:{1}", ctr.SetupTap.Inom.Value, kPrimary);
                        // The ratio deviation is the measured ratio divided by the nominal ratio,
                        // minus one. With Inom 600 and primary 5, kSec is 120, so a measured 119.4
                        // gives −0.005. That is −0.5 %, which passes when MaxRatioDev is 1.
                        ratioDeviation = (ctr.Value1 / ctr.Value2) / kSec - 1;
                        // A missing Inom or a MaxRatioDev of zero or less turns the pass check
                        // off, and Passed stays unset. MaxRatioDev is in percent, so the deviation
                        // is multiplied by 100 before comparing.
                        if (profile.MaxRatioDev > 0)
                        {
                            calculated.Passed = (Math.Abs(ratioDeviation * 100) < profile.MaxRatioDev) ? "Yes" : "No";
                        }
                    }
                    // The ratio, voltage and angle are always formatted, even when Inom is missing
                    // and Diff stays 0.
                    calculated.Value2 = FormatTR.Format(ctr.Value1 / ctr.Value2, "{0}:1");
                    calculated.Value3 = FormatUx.Format(ctr.Value1, "{0} {1}");
                    calculated.Value4 = FormatAngle.Format(ctr.Value4, "{0}{1}");
                    calculated.Diff = ratioDeviation;
                    calculated.ResultType = RES_SUM_TR;
                    calculated.GroupType = SUMMARY;
                }
                else if (ctr.ResultType.StartsWith(TURNSRATIO, StringComparison.OrdinalIgnoreCase))
                {
                    double ratioDeviation = 0.0;
                    if (ctr.SetupTap.Inom != null)
                    {
                        float kSec = (float)ctr.SetupTap.Inom / kPrimary;
                        ratioDeviation = (ctr.Value1 / ctr.Value2) / kSec - 1;
                        if (profile.MaxRatioDev > 0)
                        {
                            calculated.Passed = (Math.Abs(ratioDeviation * 100) < profile.MaxRatioDev) ? "Yes" : "No";
                        }
                    }
                    calculated.Value1 = FormatTR.Format(ctr.Value1 / ctr.Value2, "{0}:1");
                    calculated.Value2 = FormatUx.Format(ctr.Value1, "{0} {1}");
                    calculated.Value3 = $"{ctr.Value3}:{ctr.Unit3}";
                    calculated.Diff = ratioDeviation;
                    Caption1 = TURNSRATIO;
                    Caption2 = UEXCI;
                    calculated.GroupType = TURNSRATIO;
                }
                else if (ctr.ResultType.StartsWith(IMPEDANCE, StringComparison.OrdinalIgnoreCase))
                {
                    calculated.Value1 = FormatIx.Format(ctr.Value2, "{0} {1}");
                    calculated.Value2 = FormatUx.Format(ctr.Value1, "{0} {1}");
                    calculated.Value3 = FormatRx.Format(ctr.Value3, "{0} {1}");
                    calculated.Value4 = FormatCosB.Format(ctr.Value4, "{0} {1}");
                    Caption1 = IX;
                    Caption2 = UX;
                    Caption3 = Z;
                    calculated.GroupType = IMPEDANCE;
                }
                else
                {
                    // Result types outside the known groups are logged and left out of the rows.
                    string message =
                        $"Unable to find group type for \"{ctr.ResultType}\"";
                    log.Warn(message);
                    continue;
                }
                calculated.SetupTaps = ctr.SetupTap.Description;
                calculatedResults.Add(calculated);
            }
        }

        /// <summary>
        /// IEEE30 maps to 30 degrees, IEEE45 to 45 degrees and ASA1050 to 13.2 degrees in
        /// AddMarkers. Undefined marks a result that draws nothing.
        /// </summary>
        private enum MarkerType
        {
            IEEE45,
            IEEE30,
            ASA1050,
            Undefined
        }
    }
}
