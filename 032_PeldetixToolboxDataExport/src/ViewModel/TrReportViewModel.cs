/*
 * Builds the turn-ratio report. CreateAsync loads the TR headers of the current trafo check, or
 * only the selected ones, and turns each into a reporting container holding its calculated
 * results, winding captions and relay configuration text. It then renders the requested graphs.
 * The calculated results of all headers are pooled in calculatedResults, so each graph covers
 * every loaded header. GetInstanceAsync returns a filled model, and CopyTrResultsValuesAsync
 * copies its containers, results and graph images into the ReportingSource tables, which needs
 * CreateAsync to have run first.
 */
using Microsoft.Win32;
using Peldetix.Toolbox.Component.Converter;
using Peldetix.Toolbox.DataExport.Helpers;
using Peldetix.Toolbox.DataExport.Reporting;
using Peldetix.Toolbox.Database;
using Peldetix.Toolbox.Database.Entities;
using Peldetix.Toolbox.Graphics;
using Peldetix.Toolbox.Library.Common;
using Peldetix.Toolbox.Library.Data;
using Peldetix.Toolbox.Library.Helpers;
using System.Collections.Generic;
using System.Data.Entity;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Serialization;
using WinForms = Microsoft.Win32;

namespace Peldetix.Toolbox.DataExport.ViewModel
{
    class TrReportViewModel : ReportViewModelBase<TRResultReportingContainer>, ITrReportViewModel
    {
        private readonly TrResultCalculated.Mode trViewMode;

        public TrReportViewModel(IReportParameterContainer parameter)
            : base(parameter)
        {
        }

        /// <summary>
        /// Each graph property stays null unless ShowGraphs and its own flag are both set, and
        /// GetTrGraphDataSources skips the null ones.
        /// </summary>
        public FrameworkElement TurnRatioActualGraph { get; private set; }
        public FrameworkElement TurnRatioAngleGraph { get; private set; }
        public FrameworkElement TurnRatioItestGraph { get; private set; }
        public FrameworkElement TurnRatioTrGraph { get; private set; }

        public override async Task CreateAsync()
        {
            // Containers from an earlier run are dropped before the headers are loaded again.
            ResultsTemplateSource.Clear();

            using (var context = new ToolboxDatabaseEntities(true))
            {
                IEnumerable<TRHeader> tcHeaders;
                // A null selection list means every header of the current trafo check; otherwise
                // the headers must also have an Id in the list.
                if (ParameterContainerObject.HeadersSelectionIdList != null)
                {
                    // get the selected headers only
                    tcHeaders = await context.TRHeaders.Where(h => h.TrafoCheckId == CurrentTrafoCheck.Id).Where(h => ParameterContainerObject.HeadersSelectionIdList.Contains(h.Id)).ToListAsync();
                }
                else
                {
                    // get all headers
                    tcHeaders = await context.TRHeaders.Where(h => h.TrafoCheckId == CurrentTrafoCheck.Id).ToListAsync();
                }

                foreach (TRHeader header in tcHeaders)
                {
                    // get the calculated result
                    TRResult result = await Task.Run(() =>
                    {
                        // get the selected result
                        return header.TRResults.FirstOrDefault();
                    });

                    // When a header has no result, Vector keeps its stored value and no relay
                    // configurations are listed.
                    if (result != null)
                    {
                        // set the vector group as a string; that we can see the vector in the report
                        header.Vector = SelectionDataFactory.GetWsExpressionString(result.VectorGroup);
                    }

                    // Every calculated row of the header is pooled in calculatedResults, so the
                    // graphs built after the loop span all headers.
                    var calcResults = await TrResultCalculated.GetCalculatedResultAsync(header);

                    calculatedResults.AddRange(calcResults);

                    foreach (var trResultWrapper in calcResults)
                    {
                        trResultWrapper.SwitchMode(trViewMode);
                    }

                    TRResultReportingContainer cModel = new TRResultReportingContainer(header, calcResults);

                    // The first character of the vector string picks the captions for the second
                    // winding: "2" gives "Tap Sec"/"U Sec", "3" gives "Tap Tert"/"U Tert", and any
                    // other character such as "4" gives "Tap 4."/"U 4.".
                    var ws = header.Vector.Substring(0, 1);
                    switch (ws)
                    {
                        case "2":
                            cModel.CaptionTap2 = "Tap Sec";
                            cModel.CaptionVolt2 = "U Sec";
                            break;

                        case "3":
                            cModel.CaptionTap2 = "Tap Tert";
                            cModel.CaptionVolt2 = "U Tert";
                            break;

                        default:
                            cModel.CaptionTap2 = string.Format(CultureInfo.InvariantCulture, "Tap {0}.", ws);
                            cModel.CaptionVolt2 = string.Format(CultureInfo.InvariantCulture, "U {0}.", ws);
                            break;
                    }

                    // Each configuration is wrapped in brackets and followed by two spaces, and
                    // TrimEnd removes the trailing spaces, so two configurations A and B become
                    // "[A]  [B]". Without a result the text is empty.
                    var sb = new StringBuilder();
                    if (result != null)
                    {
                        var rc = MeasurementDescriptionViewModel.GetRelaisConfigurations(result.VectorGroup.Id);
                        foreach (var relaisConfig in rc)
                        {
                            sb.Append(string.Format(CultureInfo.InvariantCulture, "[{0}]  ", relaisConfig));
                        }
                    }

                    cModel.RelayConfigs = sb.ToString().TrimEnd();

                    ResultsTemplateSource.Add(cModel);
                }
            }

            // Graphs are rendered once, after all headers are processed, from the pooled results.
            GetTurnRatioGraphs();
        }

        private void GetTurnRatioGraphs()
        {
            if (ParameterContainerObject.ShowGraphs)
            {
                var tmpList = calculatedResults.Cast<TrResultCalculated>().ToList();

                if (ParameterContainerObject.ShowTurnRatioActualGraph)
                {
                    TurnRatioActualGraph = GraphFactory.GetTrActualView(tmpList);
                    SetTurnRatioViewTypeSelection(TurnRatioActualGraph);
                }

                if (ParameterContainerObject.ShowTurnRatioAngleGraph)
                {
                    TurnRatioAngleGraph = GraphFactory.GetTrAngleView(tmpList);
                    SetTurnRatioViewTypeSelection(TurnRatioAngleGraph);
                }

                if (ParameterContainerObject.ShowTurnRatioItestGraph)
                {
                    TurnRatioItestGraph = GraphFactory.GetTrItestView(tmpList);
                    SetTurnRatioViewTypeSelection(TurnRatioItestGraph);
                }

                if (ParameterContainerObject.ShowTurnRatioDeviationGraph)
                {
                    TurnRatioTrGraph = GraphFactory.GetTrDeviationView(tmpList);
                    SetTurnRatioViewTypeSelection(TurnRatioTrGraph);
                }
            }
        }

        /// <summary>
        /// The element's DataContext must be a TurnRatioGraphViewModel, or the cast throws; the
        /// report's GraphViewType is copied into it as the selected view type.
        /// </summary>
        private void SetTurnRatioViewTypeSelection(FrameworkElement e)
        {
            var c = (Graphics.ViewModel.TurnRatioGraphViewModel)e.DataContext;

            c.SelectedViewType = ParameterContainerObject.GraphViewType;
        }

        /// <summary>
        /// Construct, then fill with CreateAsync, so callers only ever receive a loaded model.
        /// </summary>
        public static async Task<IReportViewModel<TRResultReportingContainer>> GetInstanceAsync(IReportParameterContainer source)
        {
            var model = new TrReportViewModel(source);

            await model.CreateAsync();

            return model;
        }

        /// <summary>
        /// For each container a header row is cloned from the header entity and given the relay
        /// text and graph images, then one result row is cloned per calculated result. The header
        /// row is added before its result rows.
        /// </summary>
        public static async Task CopyTrResultsValuesAsync(IReportViewModel<TRResultReportingContainer> source, ReportingSource target)
        {
            foreach (var header in source.ResultsTemplateSource)
            {
                var headerRow = (ReportingSource.TrHeaderRow)target.TrHeader.NewTrHeaderRow();

                await Peldetix.Toolbox.Library.Helpers.Cloner.CopyValuesAsync(header.Header, headerRow, true, true);

                headerRow.RelayConfigs = header.RelayConfigs;

                // The graph images come from the view model, not from the header, so every header
                // row receives the same images.
                GetTrGraphDataSources(headerRow, source);

                target.TrHeader.AddTrHeaderRow(headerRow);

                foreach (var result in header.Results)
                {
                    var resultRow = (ReportingSource.TrResultsRow)target.TrResults.NewTrResultsRow();

                    await Cloner.CopyValuesAsync(result, resultRow, true, true);

                    target.TrResults.AddTrResultsRow(resultRow);
                }
            }
        }

        private static void GetTrGraphDataSources(ReportingSource.TrHeaderRow row, IReportViewModel<TRResultReportingContainer> source)
        {
            ITrReportViewModel m;

            // The source must implement ITrReportViewModel, as a model from GetInstanceAsync does,
            // or the cast throws.
            m = (ITrReportViewModel)source;

            if (m.TurnRatioActualGraph != null)
            {
                // Each description is the graph name followed by the report's GraphViewType, for
                // example "Actual graph: " plus that value.
                row.ActualGraphDescription = "Actual graph: " + source.ParameterContainerObject.GraphViewType;
                row.ActualGraph = ReportHelper.GetGraphImageBufferFromControl(m.TurnRatioActualGraph);
            }
            if (m.TurnRatioAngleGraph != null)
            {
                row.AngleGraphDescription = "Angle graph: " + source.ParameterContainerObject.GraphViewType;
                row.AngleGraph = ReportHelper.GetGraphImageBufferFromControl(m.TurnRatioAngleGraph);
            }
            if (m.TurnRatioItestGraph != null)
            {
                row.ITestGraphDescription = "ITest graph: " + source.ParameterContainerObject.GraphViewType;
                row.ITestGraph = ReportHelper.GetGraphImageBufferFromControl(m.TurnRatioItestGraph);
            }
            if (m.TurnRatioTrGraph != null)
            {
                row.TurnRatioGraphDescription = "Turn ratio graph: " + source.ParameterContainerObject.GraphViewType;
                row.TurnRatioGraph = ReportHelper.GetGraphImageBufferFromControl(m.TurnRatioTrGraph);
            }
        }
    }
}
