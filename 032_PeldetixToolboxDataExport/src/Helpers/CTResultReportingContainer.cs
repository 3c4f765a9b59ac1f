/*
 * Packages a CT header and its results for reporting, plus a caller-supplied map from int keys to
 * float values.
 */
using System.Collections.Generic;
using Peldetix.Toolbox.Database.Entities;

namespace Peldetix.Toolbox.DataExport.Helpers
{
    class CTResultReportingContainer : ReportingContainerBase<CTHeader, CTResult>
    {
        public Dictionary<int, float> SecondaryInomDictionary;
        public CTResultReportingContainer(CTHeader header, IEnumerable<CTResult> results, Dictionary<int, float> secondaryInomDictionary) : base(header, results)
        {
            // Stores the caller's dictionary reference itself, not a copy.
            SecondaryInomDictionary = secondaryInomDictionary;
        }
    }
}
