/*
 * Orders DataRow objects by a list of sort keys, checking key by key until one differs. Each key
 * reads a table column, or else a public property of the row, and flips the sign for descending
 * keys. If either argument is null, the two count as equal.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Data;
using System.Reflection;

namespace Peldetix.Firmware.TR.Controls {
// Implements the manual sorting of items by columns.
public class SortComparer : IComparer
{
	private DataSortHandle[] Columns;
  
	public SortComparer (DataSortHandle[] Columns) {
		this.Columns = Columns;
	}

	public int Compare (object x, object y) {
		object ox = null; 
		object oy = null; 
		int result=0;

		// Compare the two items.
		if (x!=null && y!=null) {
			DataRow rx=(DataRow)x;
			DataRow ry=(DataRow)y;
			for (int i=0;i<Columns.Length;i++) {
				GetValue (ref ox,rx,Columns[i].Column);
				GetValue (ref oy,ry,Columns[i].Column);
				// DBNull becomes null so that Comparer.Default ranks a missing value before any
				// other value.
				if (ox is DBNull) ox = null;
				if (oy is DBNull) oy = null;
				result = System.Collections.Comparer.Default.Compare (ox,oy)*(Columns[i].Ascending ? 1 : -1);
				if (result!=0) return result;
			}
		}
		return 0;
	}
	private void GetValue (ref object value,DataRow rRow,string Column) {
		if (rRow.Table.Columns.Contains (Column))
			value = rRow[Column];
		else {
			PropertyInfo info=rRow.GetType ().GetProperty (Column);
			if (info.CanRead) 
				value = info.GetValue (rRow,null);
		}
	}
}
}
