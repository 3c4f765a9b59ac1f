/*
 * Builds the winding-resistance report. CreateAsync loads the WR headers, either the selected ones
 * or all of those in the current trafo check. It wraps every result in a WrResultCalculated and
 * stores one container per header, with its results sorted by WS. The pooled results of all
 * headers then feed the requested graphs, and each graph is stored as an image in Graphs under a
 * caption. CopyWrResultsValuesAsync writes the headers, formatted results and graph images into
 * the ReportingSource tables, so CreateAsync must have run first, as GetInstanceAsync ensures.
 */
using Peldetix.Toolbox.DataExport.Helpers;
using Peldetix.Toolbox.DataExport.Reporting;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using WinForms = Microsoft.Win32;
using System.Xml.Serialization;
using System.Windows.Documents;
using System.Windows.Controls;
using Peldetix.Toolbox.Library.Common;
using Peldetix.Toolbox.Library.Helpers;
using Peldetix.Toolbox.Database;
using Peldetix.Toolbox.Database.Entities;
using System.Data.Entity;
using Peldetix.Toolbox.Graphics;
using Peldetix.Toolbox.Graphics.ViewModel;
using Peldetix.Toolbox.Component.Converter;
using Peldetix.Toolbox.Library.Data;

namespace Peldetix.Toolbox.DataExport.ViewModel
{
    class WrReportViewModel : ReportViewModelBase<WRResultReportingContainer>, IWrReportViewModel
    {


        public WrReportViewModel(IReportParameterContainer parameter)
            : base(parameter)
        {
            // Keys are a caption plus ": " plus the winding filter entry; Dictionary.Add throws if
            // the same key is added twice.
            Graphs = new Dictionary<string, byte[]>();
        }

        public IDictionary<string, byte[]> Graphs { get; }

        public static async Task CopyWrResultsValuesAsync(IReportViewModel<WRResultReportingContainer> source, ReportingSource target)
        {
            var timeConverter = new MeasurementTimeSpanFormatConverter();

            foreach (var header in source.ResultsTemplateSource)
            {
                var headerRow = (ReportingSource.WrHeaderRow)target.WrHeader.NewWrHeaderRow();

                await Cloner.CopyValuesAsync(header.Header, headerRow, true, true);

                target.WrHeader.AddWrHeaderRow(headerRow);

                foreach (var result in header.Results)
                {
                    var resultRow = (ReportingSource.WrResultsRow)target.WrResults.NewWrResultsRow();

                    await Peldetix.Toolbox.Library.Helpers.Cloner.CopyValuesAsync(result.Result, resultRow, true, true);

                   
                    // The cloned TimeRel text is run back through the time span converter, so the
                    // report shows the converter's format.
                    resultRow.TimeRel = (string)timeConverter.Convert(resultRow.TimeRel, null, null, null);

                    var result2 = result.Result;

                    // When RPre equals R and RPreValue equals RValue, the R column is left empty.
                    if (result2.RPre == result2.R)
                    {
                        var pre = result2.RPreValue;

                        var rValue = result2.RValue;

                        if (pre == rValue)
                        {
                            resultRow.R = "";
                        }
                    }


                    // WS and the tap description are set after cloning, so they replace whatever
                    // the clone wrote to these columns.
                    resultRow.WS = result.WS;

                    resultRow.Tap = result.Tap.Description;

                    target.WrResults.AddWrResultsRow(resultRow);
                }
            }

            // copy graphs
            if (source.ResultsTemplateSource.Count > 0)
            {
                // The source must be a WrReportViewModel for this cast to work.
                foreach (var graph in ((WrReportViewModel)source).Graphs)
                {
                    var graphRow = target.WRGraph.NewWRGraphRow();

                    graphRow.TrafoCheckId = source.ResultsTemplateSource[0].Header.TrafoCheckId;
                    graphRow.Caption = graph.Key;
                    graphRow.Image = graph.Value;

                    target.WRGraph.AddWRGraphRow(graphRow);
                }
            }
        }

        public static async Task<IReportViewModel<WRResultReportingContainer>> GetInstanceAsync(IReportParameterContainer source)
        {
            var model = new WrReportViewModel(source);

            await model.CreateAsync();

            return model;
        }

        public override async Task CreateAsync()
        {
            // create and fill the TrafoCheck object values
            using (var context = new ToolboxDatabaseEntities(true))
            {
                IEnumerable<WRHeader> wrHeader;

                // Selected headers are matched by Id alone, while the full list is limited to the
                // current trafo check.
                if (ParameterContainerObject.HeadersSelectionIdList != null)
                {
                    // get the selected headers only
                    wrHeader = await context.WRHeaders.Where(h => ParameterContainerObject.HeadersSelectionIdList.Contains(h.Id))
                  .ToListAsync();
                }
                else
                {
                    // get all headers

                    wrHeader = await context.WRHeaders.Where(h => h.TrafoCheckId == CurrentTrafoCheck.Id)
                  .ToListAsync();
                }

                foreach (WRHeader header in wrHeader)
                {
                    List<WrResultCalculated> resultsCalculatedCollection = new List<WrResultCalculated>();

                    foreach (WRResult result in header.WRResults)
                    {
                        // get the calculated result
                        var result1 = result;
                        // Each calculated result is built on a thread-pool task from the result,
                        // its setup tap and that tap's winding system WS.
                        var wrCalc = await Task.Run(() =>
                        {
                            return new WrResultCalculated(result1, result1.SetupTap, result1.SetupTap.WindingSystem.WS);
                        });

                        resultsCalculatedCollection.Add(wrCalc);
                    }

                    // Results inside each container are sorted by WS; the pooled list keeps
                    // database order.
                    WRResultReportingContainer rModel = new WRResultReportingContainer(header, resultsCalculatedCollection.OrderBy(r => r.WS));

                    ResultsTemplateSource.Add(rModel);

                    calculatedResults.AddRange(resultsCalculatedCollection);
                }
            }

            await GetWindingResistanceGraphs();
        }

        private async Task GetWindingResistanceGraphs()
        {
            // create a list which has a pastel color
            var identDsList = new List<IdentDataSource<WrResultCalculated>>();

            // generate some pastel colors for enum type producing
            var pastelGenerator = new RandomPastelColorGenerator();

            // j and i advance together, so each result's identity number equals its position in
            // calculatedResults, and each result is paired with the next colour from the
            // generator's fixed list.
            for (int j = 0, i = 0; j < calculatedResults.Count; j++, i++)
            {
                // create the ident of the color
                var ident = new Identity<int, System.Windows.Media.SolidColorBrush>(i, pastelGenerator.GetNextFromFixedColorList());

                // add the item
                var src = new IdentDataSource<WrResultCalculated>((WrResultCalculated)calculatedResults[j], ident);

                identDsList.Add(src);
            }

            // The caption and tap flags are paired with the captions "Caption graph" and "Tap
            // graph" respectively.
            if (ParameterContainerObject.ShowWindingResistanceCaptionGraph)
            {
                // create the result graph
                await AddGraphs(GraphFactory.GetWrCaptionView(identDsList), "Caption graph");
            }
            // Each flag is checked on its own, so any combination of graphs can be added, in the
            // order caption, tap, time, heat run.
            if (ParameterContainerObject.ShowWindingResistanceTapGraph)
            {
                // create the result graph
                await AddGraphs(GraphFactory.GetWrTapView(identDsList), "Tap graph");
            }
            if (ParameterContainerObject.ShowWindingResistanceTimeGraph)
            {
                // create the result graph
                await AddGraphs(GraphFactory.GetWrTimeView(identDsList), "Time graph");
            }
            if (ParameterContainerObject.ShowHeatRunTestGraph)
            {
                // create the result graph
                await AddGraphs(GraphFactory.GetHeatRunTestView(identDsList),
                    "Heat run test");
            }
        }

        /// <summary>
        /// Uses only the first character of GraphViewType. An empty or null value adds nothing. "a"
        /// or "A" renders the graph once per winding filter entry, and any other character renders
        /// only the entry whose first character matches it.
        /// </summary>
        private async Task AddGraphs(FrameworkElement e, string caption)
        {
            var c = (WrGraphViewModelBase)e.DataContext;

            // The control is marked as loaded before any filter index is set.
            c.IsControlLoaded = true;

            var tmpPattern = ParameterContainerObject.GraphViewType;
            var pattern = string.IsNullOrEmpty(tmpPattern) ? null : tmpPattern[0].ToString();

            if (!string.IsNullOrEmpty(pattern))
            {
                if (pattern.ToLowerInvariant().Equals("a"))
                {
                    // all graphs, add all
                    foreach (var v in c.WsFilterComboSource)
                    {
                        // Selecting an entry starts loading that winding's data in the graph view
                        // model.
                        c.WsFilterSelectIndex = c.WsFilterComboSource.IndexOf(v);

                        // Polls every millisecond on a thread-pool task until IsLoading clears, so
                        // the image is taken only after the selected winding has loaded.
                        await Task.Run(() =>
                        {
                            while (c.IsLoading)
                            {
                                // wait loading has completed
                                System.Threading.Thread.Sleep(1);
                            }
                        });

                        var graphBuffer = ReportHelper.GetGraphImageBufferFromControl(e);

                        Graphs.Add(caption + ": " + c.WsFilterComboSource[c.WsFilterSelectIndex], graphBuffer);
                    }
                }
                else
                {
                    // by vector string
                    SetWindingResistanceViewTypeSelection(c);

                    // When the view type matches no entry, the current filter index is kept and
                    // the graph is captured as it stands; a null buffer is not stored.
                    var graphBuffer = ReportHelper.GetGraphImageBufferFromControl(e);

                    if (graphBuffer != null)
                    {
                        Graphs.Add(caption + ": " + c.WsFilterComboSource[c.WsFilterSelectIndex], graphBuffer);
                    }
                }
            }
        }
        private void SetWindingResistanceViewTypeSelection(WrGraphViewModelBase c)
        {
            c.IsControlLoaded = true;

            // we select by a specific vector group by using the vector group string
            var s = c.WsFilterComboSource.SingleOrDefault(
               e => e[0].ToString().Equals(ParameterContainerObject.GraphViewType[0].ToString(), StringComparison.OrdinalIgnoreCase));

            // With no match the filter index is left unchanged.
            if (!string.IsNullOrEmpty(s))
            {
                c.WsFilterSelectIndex = c.WsFilterComboSource.IndexOf(s);
            }
        }
    }
}
