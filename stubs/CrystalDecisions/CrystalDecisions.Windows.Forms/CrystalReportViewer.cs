// Stand-in for CrystalDecisions.Windows.Forms.CrystalReportViewer (SAP Crystal Reports for .NET):
// a WinForms control holding the report source; it names the loaded report, it lays out no pages.
using System.Windows.Forms;
using CrystalDecisions.CrystalReports.Engine;

namespace CrystalDecisions.Windows.Forms
{
    public class CrystalReportViewer : Control
    {
        private object reportSource;

        public object ReportSource
        {
            get { return reportSource; }
            set
            {
                reportSource = value;
                Text = (value as ReportDocument)?.FileName ?? string.Empty;
                Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            TextRenderer.DrawText(e.Graphics, Text, Font, ClientRectangle, ForeColor);
        }
    }
}
