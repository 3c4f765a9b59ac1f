using DevExpress.XtraReports.UI;

namespace Peldetix.Toolbox.RemoteApp.Library
{
    /// <summary>
    /// Shows a report in the print preview.
    /// </summary>
    public class ReportShower
    {
        public void ShowNow(XtraReport Report)
        {
            Report.ShowPreviewDialog();
        }
    }
}
