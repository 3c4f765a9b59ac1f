/*
 * Report container for a TRHeader and its calculated results, exposing two header strings and
 * three extra captions the caller sets after construction.
 */
using System.Collections.Generic;
using Peldetix.Toolbox.Database.Entities;
using Peldetix.Toolbox.Library.Data;

namespace Peldetix.Toolbox.DataExport.Helpers
{
    class TRResultReportingContainer : ReportingContainerBase<TRHeader, TrResultCalculated>
    {
        public TRResultReportingContainer(TRHeader header, IEnumerable<TrResultCalculated> results) : base(header, results)
        {
        }

        /// <summary>
        /// Read from Header on every access, so it tracks the header object's current value.
        /// </summary>
        public string WindingSystemExpression
        {
            get { return Header.Vector; }
        }

        public string UTest
        {
            get { return Header.Testvoltage; }
        }

        public string RelayConfigs { get; set; }

        public string CaptionVolt2 { get; set; }

        public string CaptionTap2 { get; set; }
    }
}
