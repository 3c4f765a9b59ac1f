/*
 * Binds a DataTable to a WinForms grid and builds its columns by hand from an array of column
 * descriptions, so only columns flagged for the first overview appear, each with its own header,
 * width, alignment and edit setting. DataSetColumn carries those settings together with a format,
 * a type, a second-overview flag and a description.
 */
namespace Peldetix.Toolbox.RemoteApp.Library {
    using System;
    using System.Data;
    using System.Windows.Forms;

    public class DataGridViewAddon
    {
        // Methods
        public static void FillGridView(DataGridView lvw, DataSetColumn[] cols, DataTable rows)
        {
            lvw.AllowUserToOrderColumns = false;
            // Must be off before DataSource is set, or the grid would add a column for every
            // DataTable column on top of the ones built below.
            lvw.AutoGenerateColumns = false;
            lvw.DataSource = rows;
            foreach (DataSetColumn column in cols)
            {
                if (!column.ShowOverview1)
                    {
                        continue;
                }
                DataGridViewTextBoxColumn column1 = new DataGridViewTextBoxColumn();
                column1.Name = column.ColumnName;
                column1.HeaderText = column.DisplayName;
                // Binding goes by ColumnName, so it has to match a column name in the DataTable.
                column1.DataPropertyName = column.ColumnName;
                // Width is a byte, so a column is at most 255 pixels wide.
                column1.Width = column.Width;
                column1.DefaultCellStyle.Alignment = column.Alignment;
                if (!column.EnableEdit)
                    {
                        column1.ReadOnly = true;
                    }
                // Sorting is disabled for each column, in line with the ban on reordering columns
                // set above.
                column1.SortMode = DataGridViewColumnSortMode.NotSortable;
                lvw.Columns.Add(column1);
            }
        }

        // Nested Types
        public struct DataSetColumn
        {
            public string ColumnName;
            public string DisplayName;
            public Type Type;
            public byte Width;
            public DataGridViewContentAlignment Alignment;
            public string Format;
            public bool EnableEdit;
            public bool ShowOverview1;
            public bool ShowOverview2;
            public string Description;
            public DataSetColumn(string ColumnName, string DisplayName, Type Type, byte Width, DataGridViewContentAlignment Alignment, string Format, bool EnableEdit, bool ShowOverview1, bool ShowOverview2, string Description)
            {
                this.ColumnName = ColumnName;
                this.DisplayName = DisplayName;
                this.Type = Type;
                this.Width = Width;
                this.Alignment = Alignment;
                this.Format = Format;
                this.EnableEdit = EnableEdit;
                this.ShowOverview1 = ShowOverview1;
                this.ShowOverview2 = ShowOverview2;
                this.Description = Description;
            }
        }
    }
}
