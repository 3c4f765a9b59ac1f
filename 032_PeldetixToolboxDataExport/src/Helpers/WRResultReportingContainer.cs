/*
 * Report container pairing a WRHeader with its calculated results, adding nothing beyond the base
 * class's header and read-only result list.
 */
using Peldetix.Toolbox.Database.Entities;
using Peldetix.Toolbox.Library.Data;
using System.Collections.Generic;

namespace Peldetix.Toolbox.DataExport.Helpers
{
    class WRResultReportingContainer : ReportingContainerBase<WRHeader, WrResultCalculated>
    {
        public WRResultReportingContainer(WRHeader header, IEnumerable<WrResultCalculated> results) : base(header, results)
        {
        }
    }
}
