/*
 * Hosts a Crystal Reports viewer that fills a 900 by 700 window and shows whatever report document
 * it is handed.
 */
using System.Windows.Forms;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Windows.Forms;

namespace Peldetix.Toolbox.Reports.Report
{
    /// <summary>
    /// Shows a report in the report viewer.
    /// </summary>
    public class ShowReport : Form
    {
        private readonly CrystalReportViewer crvReport = new CrystalReportViewer();

        public ShowReport()
        {
            crvReport.Dock = DockStyle.Fill;
            Controls.Add(crvReport);
            ClientSize = new System.Drawing.Size(900, 700);
        }

        public void Show(ReportDocument report)
        {
            crvReport.ReportSource = report;
            // The call without an argument resolves to Form.Show, so it does not recurse, and it
            // returns at once with the window open.
            Show();
        }
    }
}
