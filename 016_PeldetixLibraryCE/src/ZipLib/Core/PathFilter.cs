using System.IO;

namespace Peldetix.Library.CE.ZipLib.Core
{
	/// <summary>
	/// PathFilter filters directories and files using a form of requular expression
	/// by full path name.
	/// See <see cref="NameFilter">NameFilter</see> for more detail on filtering.
	/// </summary>
	public class PathFilter : IScanFilter
	{
		NameFilter nameFilter;
		
		/// <summary>
		/// Initialise a new instance of PathFilter.
		/// </summary>
		/// <param name="filter">The filter to apply.</param>
		public PathFilter(string filter)
		{
			nameFilter = new NameFilter(filter);
		}

		/// <summary>
		/// Test a name to see if it matches the filter.
		/// </summary>
		/// <param name="name">The name to test.</param>
		/// <returns>True if the name matches, false otherwise.</returns>
		/// <remarks>The name is first converted to a full path.</remarks>
		public virtual bool IsMatch(string name)
		{
			// Path.GetFullPath throws on an invalid path; that exception is passed on to the
			// caller.
			return nameFilter.IsMatch(Path.GetFullPath(name));
		}
	}
}
