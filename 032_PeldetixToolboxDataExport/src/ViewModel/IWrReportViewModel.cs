/*
 * Exposes report graphs as image bytes keyed by string name.
 */
using System.Collections.Generic;

namespace Peldetix.Toolbox.DataExport.ViewModel
{
    interface IWrReportViewModel
    {
        IDictionary<string, byte[]> Graphs { get; }
    }
}
