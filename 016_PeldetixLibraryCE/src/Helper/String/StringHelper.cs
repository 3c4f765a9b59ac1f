using System.Linq;

namespace Peldetix.Library.CE.Helper.String
{
    public static class StringHelper
	{
		/// <summary>
		/// skip all after del
		/// e.g.: ret = "test;test1;".SkipEnd(';')
		/// ret: "test"
		/// </summary>
		public static string SkipEnd(this string InString, char Del)
		{
			// Split always returns at least one element, so First never throws; without Del the
			// whole string comes back.
			return (InString.Split(Del)).First();
		}
	}
}
