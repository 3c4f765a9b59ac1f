/*
 * Reads the CAPO headers of the current trafo check, with their results, from the database. The
 * list can be narrowed to selected header ids, and each header is wrapped with its results in a
 * container in ResultsTemplateSource. GetInstanceAsync builds and fills a model in one call.
 * CopyCapoValuesAsync later turns those containers into CAPOHeader rows of a ReportingSource,
 * filling each row from its inductive results by result type.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Peldetix.Device.Driver.CAPO.Format;
using Peldetix.Toolbox.DataExport.Helpers;
using Peldetix.Toolbox.DataExport.Reporting;
using Peldetix.Toolbox.Database;
using Peldetix.Toolbox.Database.Entities;
using Peldetix.Toolbox.Graphics.Helpers;
using System.Data.Entity;
using Peldetix.Toolbox.Library.Helpers;

namespace Peldetix.Toolbox.DataExport.ViewModel
{
    /// <summary>
    /// ViewModel für den CAPO Musterbefundreport
    /// Dieser Viewmodel holt die Werte der CAPO Headerwerte und der zugehöretigen CAPO Ergebnisse [Grafik]
    /// und überträgt sie auf ein Vorlagenobjekt <see cref="CAPOResultReportingContainer"/> (Messungen und Messergebnisse)
    /// </summary>
    internal class CapoReportViewModel : ReportViewModelBase<CAPOResultReportingContainer>, ICapoReportViewModel
    {
        #region Constructors

        public CapoReportViewModel(IReportParameterContainer parameter) : base(parameter)
        {
        }

        #endregion Constructors

        #region Methods

        public override async Task CreateAsync()
        {
            using (var context = new ToolboxDatabaseEntities())
            {
                // Include loads each header's CapoResults in the same query, so the collections
                // are still usable after the context is disposed at the end of the using block.
                IEnumerable<CAPOHeader> templateSource =
                    await context.CAPOHeaders.Include(h => h.CapoResults).Where(h => h.TrafoCheckId == CurrentTrafoCheck.Id).ToListAsync();

                // A null id list keeps every header of the check, while an empty list filters all
                // of them out.
                if (ParameterContainerObject.HeadersSelectionIdList != null)
                {
                    templateSource = templateSource.Where(h => ParameterContainerObject.HeadersSelectionIdList.Contains(h.Id));
                }

                foreach (var h in templateSource)
                {
                    // One container per remaining header, each holding the results loaded by the
                    // Include above.
                    ResultsTemplateSource.Add(new CAPOResultReportingContainer(h, h.CapoResults));
                }
            }
        }

        public static async Task<IReportViewModel<CAPOResultReportingContainer>> GetInstanceAsync (IReportParameterContainer source)
        {
            var model = new CapoReportViewModel(source);
            // The model is awaited before it is returned, so callers get containers that are
            // already loaded.
            await model.CreateAsync();
            return model;
        }

        #endregion Methods

        /// <summary>
        /// Reads only the containers already in the view model, not the database, and appends one
        /// row per header after any rows already in target.CAPOHeader.
        /// </summary>
        public static async Task CopyCapoValuesAsync(IReportViewModel<CAPOResultReportingContainer> source,ReportingSource target)
        {
            foreach (var header in source.ResultsTemplateSource)
            {
                var row = target.CAPOHeader.NewCAPOHeaderRow();

                // Only inductive results are used. SelectMany is needed because
                // CapoReportResult.FromResult can turn one stored result into several report
                // results, each handled by the switch.
                foreach (var result in header.CheckResultData.Where(x=>x.IsInductive).SelectMany(CapoReportResult.FromResult))
                {
                    

                    // Most branches pass the raw value, its exponent, a FormatCapo formatter
                    // factory and the row to UnitConvertHelper.GetValue instead of setting a
                    // column here.
                    switch (result.ResultType)
                    {
                        // UX
                        case 1:
                            UnitConvertHelper.GetValue(result.ResultRawValue, result.Exponent, c => new FormatCapo.Lx<double>(c), v => v, row);
                            break;
                        
                        // Cos phi1, Cos phi2
                        case 0:
                            // Subtype 257 goes through the PF formatter. Any other subtype of type
                            // 0 is converted with UnitConvertHelper.To and written straight into
                            // PF2.
                            if (result.DisplaySubtype == 257)
                            {
                                UnitConvertHelper.GetValue(result.ResultRawValue, result.Exponent, c => new FormatCapo.PF<double>(c), v => v, row);
                            }

                            else
                            {
                                row.PF2 = UnitConvertHelper.To(result.ResultRawValue, result.Exponent);
                            }                            
                            break;
                        
                        // tan Delta
                        case 2:
                            UnitConvertHelper.GetValue(result.ResultRawValue, result.Exponent, c => new FormatCapo.Tand<double>(c), v => v, row);
                            break;
                        
                        //Q1
                        case 4:
                            UnitConvertHelper.GetValue(result.ResultRawValue, result.Exponent, c => new FormatCapo.Qind<double>(c), v => v, row);
                            break;

                        // Verlustleistung
                        case 5:
                            // Subtype 10000 selects the Pwr_10k formatter, and every other subtype
                            // of type 5 uses Pwr.
                            if (result.DisplaySubtype == 10000)
                            {
                                UnitConvertHelper.GetValue(result.ResultRawValue, result.Exponent, c => new FormatCapo.Pwr_10k<double>(c), v => v, row);
                            }

                            else
                            {
                                UnitConvertHelper.GetValue(result.ResultRawValue, result.Exponent, c => new FormatCapo.Pwr<double>(c), v => v, row);
                            }
                            break;


                        // IO
                        case 6:
                            UnitConvertHelper.GetValue(result.ResultRawValue, result.Exponent, c => new FormatCapo.I_NX<double>(c), v => v, row);
                            break;

                        // Result types not listed, such as 3, leave the row unchanged.
                        default:
                            break;
                    }

                }

                // The count is read before AddCAPOHeaderRow, so it equals the position the row is
                // about to take. With two rows already in the table, the new row gets 2.
                row.CAPOHeaderRefID = target.CAPOHeader.Count;

                // The row is added even if no result filled it, so every header yields a row.
                target.CAPOHeader.AddCAPOHeaderRow(row);
            }
        }
    }
}
