/*
 * Holds the settings a report is built from: title and pass text, the profile or trafo check it
 * covers, and its NavigationTarget kind.
 */
using System.Collections.Generic;
using Peldetix.Toolbox.Database.Entities;

namespace Peldetix.Toolbox.Library.Helpers
{
    public interface IReportParameterContainer
    {
        string ReportTitle { get; set; }

        string Pass { get; set; }

        Profile ProfileObject { get; set; }
        TrafoCheck TrafoCheckObject { get; set; }
        NavigationTarget Type { get; set; }
        /// <summary>
        /// These id lists choose which headers and which results go into the report.
        /// </summary>
        ICollection<int> HeadersSelectionIdList { get; set; }
        ICollection<int> ResultSelectionIdList { get; set; }
        /// <summary>
        /// ShowData and ShowGraphs switch the data and graph sections, and GraphViewType carries a
        /// view name as free text.
        /// </summary>
        bool ShowData { get; set; }
        bool ShowGraphs { get; set; }
        string GraphViewType { get; set; }
        /// <summary>
        /// Turn ratio graphs follow: actual ratio, test current, angle and deviation.
        /// </summary>
        bool ShowTurnRatioActualGraph { get; set; }
        bool ShowTurnRatioItestGraph { get; set; }
        bool ShowTurnRatioAngleGraph { get; set; }
        bool ShowTurnRatioDeviationGraph { get; set; }
        /// <summary>
        /// Winding resistance graphs are chosen by caption, by tap and by time.
        /// </summary>
        bool ShowWindingResistanceCaptionGraph { get; set; }
        bool ShowWindingResistanceTapGraph { get; set; }
        bool ShowWindingResistanceTimeGraph { get; set; }
        bool ShowHeatRunTestGraph { get; set; }
        /// <summary>
        /// These switches control the CT data sections: summary, excitation, act and turns ratio.
        /// </summary>
        bool ShowCtSummaryData { get; set; }
        bool ShowCtExcitationData { get; set; }
        bool ShowCtActData { get; set; }
        bool ShowCtTurnsratioData { get; set; }
        /// <summary>
        /// Tag is an untyped extra value that this interface leaves open.
        /// </summary>
        object Tag { get; set; }

        /// <summary>
        /// These flags select the Capo graphs against time, frequency, temperature and test
        /// voltage.
        /// </summary>
        bool IncludeCapoTimeGraph { get; set; }
        bool IncludeCapoTandFreqGraph { get; set; }
        bool IncludeCapoCxFreqGraph { get; set; }
        bool IncludeCapoTempGraph { get; set; }
        bool IncludeCapoCxUTestGraph { get; set; }
        bool IncludeCapoTandUTestGraph { get; set; }
    }
}
