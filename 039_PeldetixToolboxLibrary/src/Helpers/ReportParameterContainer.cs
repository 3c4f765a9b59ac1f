/*
 * Carries the options for building one report: title, target type, pass, graph view, and a set of
 * show/include switches for data sections and graphs. XmlSerializer writes its scalar properties.
 * The id lists and the Profile and TrafoCheck entity references are marked XmlIgnore and exist
 * only in memory.
 */
namespace Peldetix.Toolbox.Library.Helpers             
{
    using Database.Entities;
    using System;
    using System.Collections.Generic;
    using System.Xml.Serialization;

    #region Type definitions

    [Serializable]
    public class ReportParameterContainer : IReportParameterContainer
    {
        #region Properties

        public string GraphViewType { get; set; }
        /// <summary>
        /// Left out of XML output, and since no constructor sets it, this list comes back null
        /// after an XML round trip.
        /// </summary>
        [XmlIgnore]
        public ICollection<int> HeadersSelectionIdList { get; set; }
        public string Pass { get; set; }
        [XmlIgnore]
        public Profile ProfileObject { get; set; }
        public string ReportTitle { get; set; }
        [XmlIgnore]
        public ICollection<int> ResultSelectionIdList { get; set; }
        public bool ShowCtActData { get; set; }
        public bool ShowCtExcitationData { get; set; }
        public bool ShowCtSummaryData { get; set; }
        public bool ShowCtTurnsratioData { get; set; }
        public bool ShowData { get; set; }
        public bool ShowGraphs { get; set; }
        public bool ShowHeatRunTestGraph { get; set; }
        public bool ShowTurnRatioActualGraph { get; set; }
        public bool ShowTurnRatioAngleGraph { get; set; }
        public bool ShowTurnRatioDeviationGraph { get; set; }
        public bool ShowTurnRatioItestGraph { get; set; }
        public bool ShowWindingResistanceCaptionGraph { get; set; }
        public bool ShowWindingResistanceTapGraph { get; set; }
        public bool ShowWindingResistanceTimeGraph { get; set; }
        public object Tag { get; set; }
        [XmlIgnore]
        public TrafoCheck TrafoCheckObject { get; set; }
        public NavigationTarget Type { get; set; }
        public bool IncludeCapoTimeGraph { get; set; }

        public bool IncludeCapoTandFreqGraph { get; set; }

        public bool IncludeCapoCxFreqGraph { get; set; }

        public bool IncludeCapoTempGraph { get; set; }

        public bool IncludeCapoCxUTestGraph { get; set; }

        public bool IncludeCapoTandUTestGraph { get; set; }

        #endregion
    }

    #endregion
}
