/*
 * Defines a typed DataSet with a single table, Operators, that has three string columns. Row
 * getters turn null or DBNull values into empty strings. The constructor builds the table and
 * registers it in Tables. The table overrides CreateInstance, NewRowFromBuilder and GetRowType, so
 * every row the table creates is an OperatorsRow that reads and writes through the table's column
 * fields.
 */
using System;
using System.Data;

namespace Peldetix.DataAdapter
{
    /// <summary>
    /// Typisiertes DataSet der Bediener (Tabelle Operators: FirstName, SurName, Remark).
    /// RemoteApp-Einstellungen und TR-Setup binden an OperatorsRow; OperatorStructureUtil gehört dazu.
    /// </summary>
    [Serializable]
    public class OperatorStructure : DataSet
    {
        private OperatorsDataTable tableOperators;

        public OperatorStructure()
        {
            this.DataSetName = "OperatorStructure";
            this.tableOperators = new OperatorsDataTable();
            this.Tables.Add(this.tableOperators);
        }

        public OperatorsDataTable Operators
        {
            get { return this.tableOperators; }
        }

        public class OperatorsDataTable : DataTable
        {
            /// <summary>
            /// Column fields are internal so that OperatorsRow can index its values by column
            /// object instead of by name.
            /// </summary>
            internal DataColumn columnFirstName;
            internal DataColumn columnSurName;
            internal DataColumn columnRemark;

            public OperatorsDataTable()
                : base("Operators")
            {
                this.columnFirstName = this.Columns.Add("FirstName", typeof(string));
                this.columnSurName = this.Columns.Add("SurName", typeof(string));
                this.columnRemark = this.Columns.Add("Remark", typeof(string));
            }

            /// <summary>
            /// When DataTable needs a new table of the same kind, this makes it the derived type,
            /// and that type's constructor adds the three columns.
            /// </summary>
            protected override DataTable CreateInstance()
            {
                return new OperatorsDataTable();
            }

            /// <summary>
            /// NewRow and row loading call this factory, which makes every row of this table an
            /// OperatorsRow; the cast in the row constructor depends on it.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new OperatorsRow(builder);
            }

            protected override Type GetRowType()
            {
                return typeof(OperatorsRow);
            }
        }

        public class OperatorsRow : DataRow
        {
            private readonly OperatorsDataTable tableOperators;

            internal OperatorsRow(DataRowBuilder rb)
                : base(rb)
            {
                // Keeps the owning table in its typed form; the cast holds because
                // NewRowFromBuilder is the only code shown that creates these rows.
                this.tableOperators = (OperatorsDataTable)this.Table;
            }

            public string FirstName
            {
                // An unset or DBNull value reads as string.Empty instead of failing the string
                // cast, so a fresh row reads as three empty strings.
                get { return this.IsNull(this.tableOperators.columnFirstName) ? string.Empty : (string)this[this.tableOperators.columnFirstName]; }
                set { this[this.tableOperators.columnFirstName] = value; }
            }

            public string SurName
            {
                get { return this.IsNull(this.tableOperators.columnSurName) ? string.Empty : (string)this[this.tableOperators.columnSurName]; }
                set { this[this.tableOperators.columnSurName] = value; }
            }

            public string Remark
            {
                get { return this.IsNull(this.tableOperators.columnRemark) ? string.Empty : (string)this[this.tableOperators.columnRemark]; }
                set { this[this.tableOperators.columnRemark] = value; }
            }
        }
    }
}
