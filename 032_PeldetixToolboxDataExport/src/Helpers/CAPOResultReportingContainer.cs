/*
 * Pairs one CAPO measurement header with its measurement results, so reporting code can pass both
 * around as one object.
 */
using System.Collections.Generic;
using Peldetix.Toolbox.Database.Entities;

namespace Peldetix.Toolbox.DataExport.Helpers
{
    /// <summary>
    /// Container für einen CAPO Messvorgang mit den Messwerten bzw Messwerttypen.
    /// </summary>
    public class CAPOResultReportingContainer
    {
        #region Constructors

        /// <summary>
        /// Stores both references as given, with no null check.
        /// </summary>
        public CAPOResultReportingContainer(CAPOHeader header, IEnumerable<CAPOResult> results)
        {
            CheckResultData = results;
            CheckResultHeader = header;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Only the result set is settable; the header is fixed once constructed.
        /// </summary>
        public IEnumerable<CAPOResult> CheckResultData { get; set; }

        #endregion Properties

        #region Fields

        public CAPOHeader CheckResultHeader { get; }

        #endregion Fields
    }
}
