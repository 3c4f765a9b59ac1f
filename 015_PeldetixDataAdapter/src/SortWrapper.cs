using System;
using System.Data;
using System.Collections;
using System.Reflection;

namespace Peldetix.DataAdapter {
	public class SortWrapper {
		internal string sortColumn;
		internal DataRow sortItem;

		public SortWrapper (DataRow Row, string Column) { 
			this.sortItem = Row;
			this.sortColumn = Column;			
		}
	
		public class SortComparer:IComparer { 
			private bool ascending;
			private string Column;

			public SortComparer (bool asc, string Column) { 
				this.ascending = asc;
				this.Column = Column;
			}

			public int Compare (object oRowX, object oRowY) {
				DataRow objRowX = (DataRow) oRowX;
				DataRow objRowY = (DataRow) oRowY;
				

				// "Name" is read only when Column is neither a column nor a readable property,
				// and is then the key.
				object objDataX;
				object objDataY;

				// Only X's table is checked; Y must share its columns.
				if (objRowX.Table.Columns.Contains(Column)) {
					objDataX = objRowX[Column];
					objDataY = objRowY[Column];
				} else {
					// not a DataRow column, see if it's something that can be eval'ed at runtime
					PropertyInfo info = objRowX.GetType().GetProperty(Column);
					if ( info != null && info.CanRead ) {
						objDataX = info.GetValue(objRowX, null);
						objDataY = info.GetValue(objRowY, null);
					} else {
						objDataX = objRowX["Name"];
						objDataY = objRowY["Name"];
					}
				}

				return System.Collections.Comparer.Default.Compare(objDataX, objDataY) * ((ascending)?1:-1);
			}
		}
	}
}
