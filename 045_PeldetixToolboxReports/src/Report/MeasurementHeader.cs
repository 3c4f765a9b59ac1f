using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Peldetix.Toolbox.Library.AddIn;

namespace Peldetix.Toolbox.Reports.Report
{
    /// <summary>
    /// Lets the user check and edit the header of a measurement before the report is made. The
    /// editable columns are written back to the header row on OK.
    /// </summary>
    public class MeasurementHeader : Form
    {
        /// <summary>
        /// Which header columns are shown: those marked for the report overview (ShowOverview2) or all.
        /// </summary>
        public enum ShowMode
        {
            Overview2 = 0,
            All = 1
        }

        private readonly TableLayoutPanel table = new TableLayoutPanel();
        private readonly Dictionary<string, TextBox> editors = new Dictionary<string, TextBox>();
        private DataRow headerRow;

        public MeasurementHeader()
        {
            table.Dock = DockStyle.Fill;
            table.AutoScroll = true;
            table.ColumnCount = 2;
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 180));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));

            Button btnOk = new Button { Text = "OK", DialogResult = DialogResult.OK, Size = new Size(80, 26), Location = new Point(200, 8) };
            Button btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Size = new Size(80, 26), Location = new Point(290, 8) };
            btnOk.Click += btnOk_Click;
            Panel buttons = new Panel { Dock = DockStyle.Bottom, Height = 42 };
            buttons.Controls.Add(btnOk);
            buttons.Controls.Add(btnCancel);

            Controls.Add(table);
            Controls.Add(buttons);
            AcceptButton = btnOk;
            CancelButton = btnCancel;
            ClientSize = new Size(480, 520);
            StartPosition = FormStartPosition.CenterParent;
        }

        public DialogResult ShowMeasurmentHeader(ReportDataAdapter.DataSetColumn[] columns, DataRow row, ShowMode mode)
        {
            headerRow = row;
            foreach (ReportDataAdapter.DataSetColumn column in columns)
            {
                if (mode == ShowMode.Overview2 && !column.ShowOverview2)
                {
                    continue;
                }
                TextBox editor = new TextBox { Text = row[column.ColumnName].ToString(), ReadOnly = !column.EnableEdit, Dock = DockStyle.Fill };
                table.Controls.Add(new Label { Text = column.DisplayName, Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleLeft });
                table.Controls.Add(editor);
                if (column.EnableEdit)
                {
                    editors.Add(column.ColumnName, editor);
                }
            }
            return ShowDialog();
        }

        /// <summary>
        /// Writes the edited values back; a value the column cannot hold keeps the dialog open.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            foreach (KeyValuePair<string, TextBox> editor in editors)
            {
                try
                {
                    headerRow[editor.Key] = editor.Value.Text.Length == 0 ? (object)DBNull.Value : editor.Value.Text;
                }
                catch (ArgumentException ex)
                {
                    MessageBox.Show(ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    editor.Value.Focus();
                    DialogResult = DialogResult.None;
                    return;
                }
            }
        }
    }
}
