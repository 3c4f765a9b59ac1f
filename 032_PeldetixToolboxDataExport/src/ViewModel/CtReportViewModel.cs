/*
 * Builds the report data for CT measurements of the current trafo check. CreateAsync loads the CT
 * headers with their results from the database, optionally narrows them to a selected id list, and
 * wraps each header in a container together with a per-tap secondary Inom lookup.
 * CopyCtValuesAsync then walks those containers and fills a ReportingSource: one header row per
 * container, one group row per measurement graph, detail rows per result type, a sorted summary
 * block, and optional ACT and excitation tables laid out by Tab4Col. GetInstanceAsync returns a
 * model whose CreateAsync has already completed, which CopyCtValuesAsync needs because it only
 * reads ResultsTemplateSource.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Data.Entity;
using System.ComponentModel;
using Peldetix.Toolbox.Database;
using Peldetix.Toolbox.Database.Entities;
using Peldetix.Toolbox.Library.Helpers;
using Peldetix.Toolbox.Graphics.Common;
using Peldetix.Toolbox.Graphics.ViewModel;
using Peldetix.Toolbox.DataExport.Helpers;
using Peldetix.Toolbox.DataExport.Reporting;

using log4net;
using Peldetix.Device.Driver.CTxx.Format;

namespace Peldetix.Toolbox.DataExport.ViewModel
{
    /// <summary>
    /// Report view model whose template source holds one CTResultReportingContainer per selected CT
    /// header.
    /// </summary>
    class CtReportViewModel : ReportViewModelBase<CTResultReportingContainer>, ICtReportViewModel
    {
        private static readonly ILog log = LogManager.GetLogger("CtReportViewModel");

        /// <summary>
        /// These strings are matched against ResultType as case-insensitive prefixes. "Result" is
        /// also a prefix of "ResultTR", so every check that singles out plain Result entries must
        /// exclude RESULT_TR as well.
        /// </summary>
        private const string RESULT = "Result";
        private const string RES_SUM_KP = "ResSumKP";
        private const string RES_SUM_TR = "ResSumTR";
        private const string SUMMARY = "Summary";
        private const string ACT = "ACT";
        private const string LIMIX = "LimIx";
        private const string LIMUX = "LimUx";
        private const string IMPEDANCE = "Impedance";
        private const string EXCITATION = "Excitation";
        private const string TURNSRATIO = "Turnsratio";
        private const string RESULT_TR = "ResultTR";
        private const string IEXCI = "Iexci";
        private const string UEXCI = "Uexci";
        private const string ANGLE = "Angle";
        private const string TR = "TR";
        private const string IX = "Ix";
        private const string UX = "Ux";
        private const string Z = "Z";
        private const string COS_B = "cosB";

        public CtReportViewModel(IReportParameterContainer parameter) : base(parameter) { }

        public override async Task CreateAsync() 
        {
            using (ToolboxDatabaseEntities context = new ToolboxDatabaseEntities())
                {
                    // The Include loads results, setup taps, winding systems and vector groups in
                    // this one query, so the navigation in the loops below reads data that is
                    // already loaded.
                    IEnumerable<CTHeader> headers = await context.CTHeaders
                        .Include(h => h.CTResults.Select(x => x.SetupTap.WindingSystem.VectorGroups_1))
                        .Where(h => h.TrafoCheckId == CurrentTrafoCheck.Id)
                        .ToListAsync();

                    // A null list means no filter. An empty list removes every header. The Where
                    // runs over the in-memory list.
                    if (ParameterContainerObject.HeadersSelectionIdList != null)
                    {
                        headers = headers.Where(h =>
                        {
                            return ParameterContainerObject.HeadersSelectionIdList.Contains(h.Id);
                        });
                    }

                    foreach (CTHeader header in headers)
                    {
                        // Keyed by setup tap id. The value is the Inom of the first setup tap in
                        // the winding system of the tap's first vector group, or 1 when no such
                        // tap exists or its Inom is null. Taps without a vector group get no
                        // entry.
                        var secundaryInomDict = new Dictionary<int, float>();
                        foreach (var result in header.CTResults.Select(x => x.SetupTap).Distinct())
                        {
                            var vectorGroup = result.WindingSystem.VectorGroups_1.FirstOrDefault();
                            if (vectorGroup != null)
                            {
                                // A separate query is issued for each distinct tap that has a
                                // vector group.
                                var secTap = context.SetupTaps.FirstOrDefault(x => x.WindingSystemId == vectorGroup.WindingSystemId);

                                secundaryInomDict[result.Id] = secTap?.Inom ?? 1;
                            }
                        }

                        ResultsTemplateSource.Add(new CTResultReportingContainer(header, header.CTResults, secundaryInomDict));
                    }
                }            
        }

        /// <summary>
        /// Factory that awaits CreateAsync, so callers always receive a populated model.
        /// </summary>
        public static async Task<IReportViewModel<CTResultReportingContainer>> GetInstanceAsync(IReportParameterContainer source)
        {
            var model = new CtReportViewModel(source);
            await model.CreateAsync();
            return model;
        }

        public static async Task CopyCtValuesAsync(IReportViewModel<CTResultReportingContainer> source, ReportingSource target, IReportParameterContainer qp)
        {
            FormatCT.Ux<double> formatUx = new FormatCT.Ux<double>(d => d);
            FormatCT.Ix<double> formatIx = new FormatCT.Ix<double>(d => d);
            FormatCT.TR<double> formatTR = new FormatCT.TR<double>(d => d);
            FormatCT.Rx<double> formatRx = new FormatCT.Rx<double>(d => d);
            FormatCT.CosB_1<double> formatCosB = new FormatCT.CosB_1<double>(d => d);
            FormatCT.Angle_Deg<double> formatAngle = new FormatCT.Angle_Deg<double>(d => d);
            FormatCT.Proz<double> formatPercent = new FormatCT.Proz<double>(d => d);

            // All prefix checks below ignore case.
            StringComparison comp = StringComparison.OrdinalIgnoreCase;

            foreach (var h in source.ResultsTemplateSource)
            {
                var headerRow = await GetHeaderRow(target, h, qp);

                // The measurement view model is built on a thread-pool thread for this single
                // header. Its collection supplies the graph groups.
                var tmp = await Task.Run(() => new CtMeasurementDataViewModel(new[] { h.Header.Id }));

                var graphData = tmp.ResultCollectionView.SourceCollection.Cast<ICtPartial>();

                foreach (var data in graphData)
                {
                    var groupRow = target.CtGroup.NewCtGroupRow();
                    groupRow.CTHeaderRow = headerRow;
                    groupRow.Description = data.Title;
                    // Every graph item must also implement IImageExport, or this cast throws.
                    groupRow.Graph = ((IImageExport)data).GetImageBuffer();
                    // Caption3 starts empty. Captions are filled only when an impedance result is
                    // found.
                    groupRow.Caption3 = "";

                    target.CtGroup.AddCtGroupRow(groupRow);

                    ReportingSource.CtResultsRow row;

                    foreach (var r in data.Results)
                    {
                        // ACT and excitation results are written later as tables. LimIx and LimUx
                        // results are never written.
                        if (r.ResultType.StartsWith(ACT, comp) ||
                            r.ResultType.StartsWith(EXCITATION, comp) ||
                            r.ResultType.StartsWith(LIMIX, comp) ||
                            r.ResultType.StartsWith(LIMUX, comp))
                            continue;

                        // Plain Result entries go to the summary block after this loop. ResultTR
                        // passes here because it also starts with "Result".
                        if (!r.ResultType.StartsWith(RESULT, comp) || r.ResultType.StartsWith(RESULT_TR, comp))
                        {
                            row = target.CtResults.NewCtResultsRow();
                            row.CtGroupRow = groupRow;
                            row.Value3 = r.SetupTap.Description;

                            if (r.ResultType.StartsWith(RESULT_TR, comp))
                            {
                                row.Value1 = TR;
                                // The ratio is Value1 / Value2. For example, 1000 and 5 give 200.
                                // Value3 is replaced here, so the tap description set above is
                                // lost for this type.
                                row.Value2 = formatTR.Format(r.Value1 / r.Value2, "{0} :1").PadLeft(12);
                                row.Value3 = formatUx.Format(r.Value1, "{0} {1}").PadLeft(12);
                                row.Value4 = "";
                                row.ResultType = RES_SUM_TR;
                                row.GroupType = SUMMARY;
                            }
                            else if (r.ResultType.StartsWith(TURNSRATIO, comp))
                            {
                                // Sekundär Inom
                                float inom = h.SecondaryInomDictionary.ContainsKey(r.SetupTap.Id) ? h.SecondaryInomDictionary[r.SetupTapId] : 1;
                                // Deviation compares the measured ratio with the nominal ratio,
                                // tap Inom / secondary Inom. For example, Inom 1000 with secondary
                                // 5 gives 200. A measurement of 1000 / 4.95 ≈ 202.02 then gives a
                                // deviation of about 0.0101. Deviation stays 0 when the tap has no
                                // Inom.
                                double deviation = 0;
                                if(r.SetupTap.Inom != null){
                                    float ratTrafo = r.SetupTap.Inom.Value / inom;
                                    row.Value1 = string.Format("{0}:{1}", r.SetupTap.Inom.Value, inom);
                                    deviation = (r.Value1 / r.Value2 / ratTrafo) - 1;
                                }

                                row.Value1 = formatTR.Format(r.Value1 / r.Value2, "{0} :1").PadLeft(12);
                                row.Value2 = formatUx.Format(r.Value1, "{0} {1}").PadLeft(12);
                                row.Value3 = formatAngle.Format(r.Value4, "{0}{1}").PadLeft(12);
                                row.Value4 = formatPercent.Format(deviation).PadLeft(12);
                                row.Value5 = r.SetupTap.Description;
                                row.GroupType = TURNSRATIO;
                            }
                            else if (r.ResultType.StartsWith(IMPEDANCE, comp))
                            {
                                // Impedance results also set the group's column captions. With
                                // several impedance results, the same captions are written again
                                // each time.
                                row.Value1 = formatIx.Format(r.Value2, "{0} {1}").PadLeft(12);
                                row.Value2 = formatUx.Format(r.Value1, "{0} {1}").PadLeft(12);
                                row.Value3 = formatRx.Format(r.Value3, "{0} {1}").PadLeft(12);
                                row.Value4 = formatCosB.Format(r.Value4, "{0} {1}").PadLeft(12);
                                groupRow.Caption1 = IX;
                                groupRow.Caption2 = UX;
                                groupRow.Caption3 = Z;
                                groupRow.Caption4 = COS_B;
                                row.GroupType = IMPEDANCE;
                            }
                            else
                            {
                                // Unknown types are only logged. Their row was created but is
                                // never added to the table.
                                string error = "Unable to find group type for \"" + r.ResultType + "\"";
                                log.Warn(error);
                                continue;
                            }

                            target.CtResults.AddCtResultsRow(row);
                        }
                    }
                    // The summary holds plain Result entries, ordered by setup tap id and then by
                    // Value2.
                    var resSum = data.Results.Where(r => r.ResultType.StartsWith(RESULT, comp))
                                             .Where(r => !r.ResultType.StartsWith(RESULT_TR, comp))
                                             .OrderBy(r => r.SetupTapId)
                                             .ThenBy(r => r.Value2)
                                             .ToArray();

                    foreach (var r in resSum)
                    {
                        row = target.CtResults.NewCtResultsRow();
                        row.CtGroupRow = groupRow;
                        // Replace is case-sensitive, unlike the filter above. "ResultKP1" becomes
                        // "KP1", but a type written as "RESULTKP1" keeps its prefix.
                        row.Value1 = r.ResultType.Replace(RESULT, "");
                        row.Value2 = formatUx.Format(r.Value1, "{0} {1}").PadLeft(12);
                        row.Value3 = formatIx.Format(r.Value2, "{0} {1}").PadLeft(12);
                        row.Value4 = r.SetupTap.Description;
                        row.ResultType = RES_SUM_KP;
                        row.GroupType = SUMMARY;
                        target.CtResults.AddCtResultsRow(row);
                    }

                    // The group titled exactly "Summary" (exact, case-sensitive match) gets no ACT
                    // or excitation tables.
                    if (data.Title != SUMMARY)
                    {
                        if (qp.ShowCtActData)
                        {
                            // The results are sorted by Value2 before Tab4Col spreads them over
                            // four columns.
                            var act = data.Results.Where(r=>r.ResultType.StartsWith(ACT, comp)).OrderBy(r=>r.Value2).ToArray();
                            Tab4Col(target, formatUx, formatIx, groupRow, act, ACT);
                        }

                        if (qp.ShowCtExcitationData)
                        {
                            var exi = data.Results.Where(r=>r.ResultType.StartsWith(EXCITATION, comp)).OrderBy(r=>r.Value2).ToArray();
                            Tab4Col(target, formatUx, formatIx, groupRow, exi, EXCITATION);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Creates a header row from the CT header's values, sets the section visibility flags from
        /// the report parameters, and adds the row to the table so group rows can reference it.
        /// </summary>
        private static async Task<ReportingSource.CTHeaderRow> GetHeaderRow(ReportingSource target, CTResultReportingContainer h, IReportParameterContainer qp)
        {
            var headerRow = target.CTHeader.NewCTHeaderRow();
            await Cloner.CopyValuesAsync(h.Header, headerRow, true, true);
            headerRow.ShowSummaryData = qp.ShowCtSummaryData;
            headerRow.ShowActData = qp.ShowCtActData;
            headerRow.ShowExcitationData = qp.ShowCtExcitationData;
            headerRow.ShowTurnsrationData = qp.ShowCtTurnsratioData;
            target.CTHeader.AddCTHeaderRow(headerRow);
            return headerRow;
        }

        /// <summary>
        /// Lays out results as a table with four value pairs per report row. Each pair is the
        /// formatted Value2 followed by the formatted Value1.
        /// </summary>
        static void Tab4Col(ReportingSource target, FormatCT.Ux<double> formatUx, FormatCT.Ix<double> formatIx, ReportingSource.CtGroupRow groupRow, CTResult[] data, string grouptype)
        {
            // Rounds up to whole rows. For example, 10 results give 3 rows, and an empty array
            // gives 0 rows, so nothing is added.
            int maxRow = (data.Length + 3) / 4;

            for (int row = 0; row < maxRow; row++)
            {
                var act = target.CtResults.NewCtResultsRow();
                act.CtGroupRow = groupRow;
                act.GroupType = grouptype;
                // The row is added before its values are set. The later assignments change the row
                // already in the table.
                target.CtResults.AddCtResultsRow(act);

                for (int col = 0; col < 4; col++)
                {
                    // The fill goes down each column before moving to the next. With 10 results
                    // and 3 rows, row 0 holds indices 0, 3, 6 and 9, and row 2 holds 2, 5 and 8,
                    // leaving its fourth pair empty.
                    int i = row + maxRow * col;

                    if (i < data.Length)
                    {
                        CTResult x = data[i];
                        string value1 = formatIx.Format(x.Value2, "{0} {1}").PadLeft(12);
                        string value2 = formatUx.Format(x.Value1, "{0} {1}").PadLeft(12);

                        switch (col)
                        {
                            case 0:
                                act.Value1 = value1;
                                act.Value2 = value2;
                                break;
                            case 1:
                                act.Value3 = value1;
                                act.Value4 = value2;
                                break;
                            case 2:
                                act.Value5 = value1;
                                act.Value6 = value2;
                                break;
                            case 3:
                                act.Value7 = value1;
                                act.Value8 = value2;
                                break;
                        }
                    }
                }
            }
        }
    }
}
