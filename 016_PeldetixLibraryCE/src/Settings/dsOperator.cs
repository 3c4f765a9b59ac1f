/*
 * Typed DataSet holding one table, Operator, with two string columns, FirstName and LastName. The
 * nested table overrides the row factory so that every row it creates is an OperatorRow. That lets
 * the typed indexer and NewOperatorRow cast without checks. The row reads its columns through the
 * table's column fields and turns DBNull into an empty string.
 */
using System;
using System.Data;

namespace Peldetix.Library.CE.Settings
{
    /// <summary>
    /// Typisiertes DataSet der Bediener (Tabelle Operator mit FirstName und LastName).
    /// </summary>
    [Serializable]
    public class dsOperator : DataSet
    {
        private OperatorDataTable tableOperator;

        public dsOperator()
        {
            this.DataSetName = "dsOperator";
            // The table must be added to Tables so that the DataSet owns it when reading, writing
            // or copying data.
            this.tableOperator = new OperatorDataTable();
            this.Tables.Add(this.tableOperator);
        }

        public OperatorDataTable Operator
        {
            get { return this.tableOperator; }
        }

        public class OperatorDataTable : DataTable
        {
            private DataColumn columnFirstName;
            private DataColumn columnLastName;

            public OperatorDataTable()
                : base("Operator")
            {
                this.columnFirstName = new DataColumn("FirstName", typeof(string));
                this.columnLastName = new DataColumn("LastName", typeof(string));
                this.Columns.Add(this.columnFirstName);
                this.Columns.Add(this.columnLastName);
            }

            public DataColumn FirstNameColumn
            {
                get { return this.columnFirstName; }
            }

            public DataColumn LastNameColumn
            {
                get { return this.columnLastName; }
            }

            public int Count
            {
                get { return this.Rows.Count; }
            }

            /// <summary>
            /// An index outside 0 to Count - 1 throws from Rows.
            /// </summary>
            public OperatorRow this[int index]
            {
                get { return (OperatorRow)this.Rows[index]; }
            }

            public OperatorRow NewOperatorRow()
            {
                // NewRow calls NewRowFromBuilder below, which is why this cast holds; the new row
                // stays detached until it is added.
                return (OperatorRow)this.NewRow();
            }

            /// <summary>
            /// Rows.Add rejects a row that already belongs to a table, so pass a row from
            /// NewOperatorRow that has not yet been added.
            /// </summary>
            public void AddOperatorRow(OperatorRow row)
            {
                this.Rows.Add(row);
            }

            /// <summary>
            /// Creates, fills and attaches the row in one step, and returns it so the caller can
            /// keep the reference.
            /// </summary>
            public OperatorRow AddOperatorRow(string FirstName, string LastName)
            {
                OperatorRow row = this.NewOperatorRow();
                row.FirstName = FirstName;
                row.LastName = LastName;
                this.Rows.Add(row);
                return row;
            }

            /// <summary>
            /// Clone and Copy create the new table through this method, so copies stay typed.
            /// </summary>
            protected override DataTable CreateInstance()
            {
                return new OperatorDataTable();
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new OperatorRow(builder);
            }

            /// <summary>
            /// Tells DataTable which row type to use for its typed row arrays.
            /// </summary>
            protected override Type GetRowType()
            {
                return typeof(OperatorRow);
            }
        }

        public class OperatorRow : DataRow
        {
            private readonly OperatorDataTable tableOperator;

            internal OperatorRow(DataRowBuilder rb)
                : base(rb)
            {
                // The table is cast once here. Rows are created only through NewRowFromBuilder of
                // OperatorDataTable, so the cast holds.
                this.tableOperator = (OperatorDataTable)this.Table;
            }

            public string FirstName
            {
                // A column never set, or set to DBNull, reads as "", so callers need no null
                // check.
                get { return this.IsNull(this.tableOperator.FirstNameColumn) ? string.Empty : (string)this[this.tableOperator.FirstNameColumn]; }
                set { this[this.tableOperator.FirstNameColumn] = value; }
            }

            public string LastName
            {
                get { return this.IsNull(this.tableOperator.LastNameColumn) ? string.Empty : (string)this[this.tableOperator.LastNameColumn]; }
                set { this[this.tableOperator.LastNameColumn] = value; }
            }

            public override string ToString()
            {
                // Trim removes the space when one name is empty: an empty first name gives just
                // the last name, and two empty names give "".
                return (FirstName + " " + LastName).Trim();
            }
        }
    }
}
