/*
 * Base holding a report header and a read-only results list, both set once in the constructor.
 */
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;

namespace Peldetix.Toolbox.DataExport.Helpers
{
    public abstract class ReportingContainerBase<Theader, Tresult> where Theader : class where Tresult : class
    {
        protected ReportingContainerBase(Theader header, IEnumerable<Tresult> results)
        {
            Header = header;
            // ToList snapshots the sequence, so later changes to the source are not reflected.
            Results = new ReadOnlyCollection<Tresult>(results.ToList());
        }

        public Theader Header { get; private set; }
        public IReadOnlyCollection<Tresult> Results { get; private set; }
    }
}
