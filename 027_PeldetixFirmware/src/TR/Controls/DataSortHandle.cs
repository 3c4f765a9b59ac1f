/*
 * Sorts DataRow objects by an ordered list of keys, each DataSortHandle giving a column and a
 * direction. SortComparer tries the keys in array order and stops at the first one that separates
 * two rows.
 */
using System;
using System.Collections;
using System.Reflection;

using System.Data;

namespace Peldetix.Firmware.TR.Controls
{
    public class DataSortHandle
    {
        internal string Column;
        internal bool Ascending;
        public DataSortHandle(string column, bool ascending)
        {
            Column = column;
            Ascending = ascending;
        }
    }
    public class SortComparer : IComparer
    {
        private DataSortHandle[] Columns;
        public SortComparer(DataSortHandle[] Columns)
        {
            this.Columns = Columns;
        }
        #region IComparer Implementation
        public int Compare(object x, object y)
        {
            if (x == null || y == null)
            {
                return 0;
            }

            DataRow xRow = (DataRow)x;
            DataRow yRow = (DataRow)y;
            object xValue = null;
            object yValue = null;

            int compVal = 0;
            for (int i = 0; i < Columns.Length; i++)
            {
                GetValue(ref xValue, xRow, Columns[i].Column);
                GetValue(ref yValue, yRow, Columns[i].Column);
                // Descending keys flip the sign. With equal first keys and a descending Date of 1
                // versus 2, -1 times -1 gives 1, so the later date sorts first.
                compVal = Comparer.Default.Compare(xValue, yValue) * (Columns[i].Ascending ? 1 : -1);
                if (compVal != 0)
                {
                    return compVal;
                }
            }

            return 0;
        }
        #endregion
        /// <summary>
        /// Uses the table column when one has that name, or else a readable public property of the
        /// row's runtime type. Otherwise value keeps its previous content.
        /// </summary>
        private void GetValue(ref object value, DataRow rRow, string Column)
        {
            if (rRow.Table.Columns.Contains(Column))
            {
                value = rRow[Column];
            }
            else
            {
                PropertyInfo pinfo = rRow.GetType().GetProperty(Column);
                if (pinfo.CanRead)
                {
                    value = pinfo.GetValue(rRow, null);
                }
            }
        }
    }
}
