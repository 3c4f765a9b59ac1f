/*
 * Sorts DataRow objects with a non-generic comparer that compares one named column, or else a
 * readable property of the row type, negating the result for descending order; SortWrapper just
 * pairs a row with a column name.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Data;
using System.Reflection;
namespace Peldetix.DataAdapter
{
	///
	///This Wrapper Class is to sort datatable structures
	///

	public class SortWrapper
	{
		internal string sortColumn;
		internal DataRow sortItem;

		public SortWrapper(DataRow Row, string Column)
		{
			this.sortItem = Row;
			this.sortColumn = Column;
		}

		public class SortComparer : IComparer
		{
			private bool ascending = true;
			private string Column = "";

			public SortComparer(bool asc, string Column)
			{
				this.ascending = asc;
				this.Column = Column;
			}

			public int Compare(object oRowX, object oRowY)
			{
				DataRow X = (DataRow)oRowX;
				DataRow Y = (DataRow)oRowY;
				// The Name column is the fallback when the column matches neither a table column
				// nor a property.
				object a = X["Name"];
				object b = Y["Name"];
				if (X.Table.Columns.Contains(Column))
				{
					a = X[Column];
					b = Y[Column];
				}
				else
				{
					PropertyInfo pi = X.GetType().GetProperty(Column);
					if (pi != null && pi.CanRead)
					{
						a = pi.GetValue(X, null);
						b = pi.GetValue(Y, null);
					}
				}
				return Comparer.Default.Compare(a, b) * (ascending ? 1 : -1);
			}
		}
	}

}
