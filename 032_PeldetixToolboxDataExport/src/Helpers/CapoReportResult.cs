using System.Collections.Generic;
using Peldetix.Toolbox.Database.Entities;

namespace Peldetix.Toolbox.DataExport.Helpers
{
    /// <summary>
    /// One value of a CAPO result as the CAPO report reads it: result type, raw value with decimal
    /// exponent and display subtype. The stored CAPOResult holds all values of a measurement as
    /// named fields; FromResult lists them under the report's result types (1 Lx, 0 PF with subtype
    /// 257, 2 tan delta, 4 Q, 5 loss power with subtype 10000 for the 10 kV value, 6 I0).
    /// </summary>
    internal class CapoReportResult
    {
        public int ResultType { get; private set; }

        public double ResultRawValue { get; private set; }

        public int Exponent { get; private set; }

        public int DisplaySubtype { get; private set; }

        public static IEnumerable<CapoReportResult> FromResult(CAPOResult result)
        {
            yield return new CapoReportResult { ResultType = 1, ResultRawValue = result.LXp };
            yield return new CapoReportResult { ResultType = 0, ResultRawValue = result.PF, DisplaySubtype = 257 };
            yield return new CapoReportResult { ResultType = 2, ResultRawValue = result.FTand };
            yield return new CapoReportResult { ResultType = 4, ResultRawValue = result.Q_ind };
            yield return new CapoReportResult { ResultType = 5, ResultRawValue = result.P };
            yield return new CapoReportResult { ResultType = 5, ResultRawValue = result.P_at_10kV, DisplaySubtype = 10000 };
            yield return new CapoReportResult { ResultType = 6, ResultRawValue = result.In };
        }
    }
}
