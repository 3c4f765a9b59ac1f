using CrystalDecisions.CrystalReports.Engine;

namespace Peldetix.Toolbox.Reports.Devices.TRSpy
{
    /// <summary>
    /// The built-in TR Mark II report over the tables dtHeader and dtResults with the parameter
    /// IdHeader. Placeholder: its layout (Report.rpt) is not in the repository.
    /// </summary>
    public class Report : ReportDocument
    {
    }
}
