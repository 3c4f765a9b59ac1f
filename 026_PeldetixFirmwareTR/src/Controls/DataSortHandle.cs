/*
 * Holds one sort key: a column or property name and whether it sorts ascending.
 */
using Peldetix.DataAdapter;
using System.Windows.Forms;

namespace Peldetix.Firmware.TR.Controls {
public class DataSortHandle
{
	internal string Column;
	internal bool Ascending;
	public DataSortHandle (string column, bool ascending) {
		this.Column = column;
		this.Ascending = ascending;
	}
}
}
