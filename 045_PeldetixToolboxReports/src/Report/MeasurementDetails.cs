using System.Data;
using System.Linq;
using System.Windows.Forms;
using Peldetix.Toolbox.Library.AddIn;

namespace Peldetix.Toolbox.Reports.Report
{
    /// <summary>
    /// Shows the results of one measurement: the rows of the result table whose Header is the
    /// measurement's index, in the adapter's result columns.
    /// </summary>
    public class MeasurementDetails : Form
    {
        private readonly DataGridView dGResults = new DataGridView();

        public MeasurementDetails()
        {
            dGResults.Dock = DockStyle.Fill;
            dGResults.AllowUserToAddRows = false;
            dGResults.AllowUserToDeleteRows = false;
            dGResults.ReadOnly = true;
            dGResults.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
            Controls.Add(dGResults);
            ClientSize = new System.Drawing.Size(900, 350);
            StartPosition = FormStartPosition.CenterParent;
        }

        public void ShowDetails(int MeasurementId, DataSet dsReport, ReportDataAdapter adapter)
        {
            DataTable results = dsReport.Tables["dtResults"];
            DataTable rows = results.Clone();
            foreach (DataRow row in results.Rows.Cast<DataRow>().Where(r => r["Header"] != System.DBNull.Value && System.Convert.ToInt32(r["Header"]) == MeasurementId))
            {
                rows.ImportRow(row);
            }
            adapter.FillGridView(dGResults, adapter.getColumnsDetails(), rows);
            ShowDialog();
        }
    }
}
