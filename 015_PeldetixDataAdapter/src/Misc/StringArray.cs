/*
 * Joins strings with the separator placed only between items, so an empty array gives an empty
 * string.
 */
using System.Text;

namespace Peldetix.DataAdapter.Misc
{
	public static class StringArray
	{
		public static string ToString(string[] strings, string Sep)
		{
			StringBuilder sb = new StringBuilder();
			bool start = false;
			foreach (string s in strings)
			{
				if (start) sb.Append(Sep);
				start = true;
				sb.Append(s);
			}
			return sb.ToString();
		}
	}
}
