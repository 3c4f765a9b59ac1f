/*
 * Builds a typed DataSet with one table, dtIxUx, of six columns. The table overrides row creation,
 * so every row it makes is a dtIxUxRow whose properties read and write those columns by name.
 * AdddtIxUxRow creates a row through NewRow, fills it by position and adds it to the table.
 */
using System;
using System.Data;

namespace Peldetix.Control.Controls.CT1.Model
{
    /// <summary>
    /// Typisiertes DataSet für die Rohdatenanzeige (uCRawData): eine Zeile je Messwert mit
    /// Ix, Ux, TR, Diff (Abweichung bzw. Impedanz), Angle und dem Messwert-Objekt selbst (Src).
    /// </summary>
    public class dsIxUx : DataSet
    {
        private dtIxUxDataTable tabledtIxUx;

        public dsIxUx()
        {
            this.DataSetName = "dsIxUx";
            // The table is created and added here, so the dtIxUx property always returns the same
            // instance that is in Tables.
            this.tabledtIxUx = new dtIxUxDataTable();
            this.Tables.Add(this.tabledtIxUx);
        }

        public dtIxUxDataTable dtIxUx
        {
            get { return this.tabledtIxUx; }
        }

        public class dtIxUxDataTable : DataTable
        {
            public dtIxUxDataTable()
            {
                this.TableName = "dtIxUx";
                // The order of these columns fixes the positions that ItemArray in AdddtIxUxRow
                // relies on: Src comes fifth and Angle last.
                this.Columns.Add("Ix", typeof(double));
                this.Columns.Add("Ux", typeof(double));
                this.Columns.Add("TR", typeof(double));
                this.Columns.Add("Diff", typeof(double));
                this.Columns.Add("Src", typeof(object));
                this.Columns.Add("Angle", typeof(double));
            }

            public dtIxUxRow this[int index]
            {
                // The cast holds because NewRowFromBuilder makes every row of this table a
                // dtIxUxRow.
                get { return (dtIxUxRow)this.Rows[index]; }
            }

            public dtIxUxRow AdddtIxUxRow(double Ix, double Ux, double TR, double Diff, object Src, double Angle)
            {
                dtIxUxRow row = (dtIxUxRow)this.NewRow();
                // ItemArray assigns by position, so the array must keep the column order set in
                // the constructor.
                row.ItemArray = new object[] { Ix, Ux, TR, Diff, Src, Angle };
                this.Rows.Add(row);
                return row;
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                // This override is what lets NewRow, and with it the casts above, return
                // dtIxUxRow.
                return new dtIxUxRow(builder);
            }

            protected override Type GetRowType()
            {
                return typeof(dtIxUxRow);
            }
        }

        public class dtIxUxRow : DataRow
        {
            internal dtIxUxRow(DataRowBuilder rb) : base(rb)
            {
            }

            /// <summary>
            /// Each getter unboxes the stored value, so it throws InvalidCastException while the
            /// column still holds DBNull, as a fresh NewRow row does before its values are set.
            /// </summary>
            public double Ix { get { return (double)this["Ix"]; } set { this["Ix"] = value; } }
            public double Ux { get { return (double)this["Ux"]; } set { this["Ux"] = value; } }
            public double TR { get { return (double)this["TR"]; } set { this["TR"] = value; } }
            public double Diff { get { return (double)this["Diff"]; } set { this["Diff"] = value; } }
            public object Src { get { return this["Src"]; } set { this["Src"] = value; } }
            public double Angle { get { return (double)this["Angle"]; } set { this["Angle"] = value; } }
        }
    }
}
