using System;
using System.IO;

namespace Peldetix.Library.CE.ZipLib.Core
{
    /// <summary>
    /// This filter can be used to restict a fast scan to files having the 
    /// specified name and size range.
    /// 
    /// Each element of the name is treated as a vertical bar seperated set
    /// of filter elements.  See <see cref="PathFilter"/> for more detail.
    /// 
    /// minSize and maxSize set the inclusive boundaries for file sizes.
    /// </summary>
    public class NameAndSizeFilter : PathFilter {
    	
    	/// <summary>
    	/// Both bounds are inclusive. minSize starts at 0 and maxSize at long.MaxValue, so by
    	/// default every size matches.
    	/// </summary>
    	long minSize;
    	long maxSize = long.MaxValue;

		/// <summary>
		/// Initialise a new instance of <see cref="NameAndSizeFilter"/>.
		/// </summary>
		/// <param name="filter">The filter to apply.</param>
		/// <param name="minSize">The minimum file size to include.</param>
		/// <param name="maxSize">The maximum file size to include.</param>
		public NameAndSizeFilter(string filter, long minSize, long maxSize)
			: base(filter) 
		{
			this.minSize = minSize;
			this.maxSize = maxSize;
		}
		
		/// <summary>
		/// Test a filename to see if it matches this filter.
		/// </summary>
		/// <param name="fileName">The filename to test.</param>
		/// <returns>True if matches, false otherwise.</returns>
		public override bool IsMatch(string fileName) 
		{
			// FileInfo.Length throws if the file does not exist, so a name that is missing on disk
			// does not return false; the call fails.
			FileInfo file = new FileInfo(fileName);
			long length = file.Length;
			// The name is matched first and the size limits after it. A minimum above the maximum
			// makes every file fail.
			return
				(base.IsMatch(fileName)) &&
				(MinSize <= length) &&
				(MaxSize >= length);
		}
		
		#region Properties
		/// <summary>
		///	Get/set the minimum size/length for a file that will match this
		/// filter.
		/// </summary>
		/// <remarks>The default value is zero.</remarks>
		public long MinSize {
			get { return minSize; }
			set { minSize = value; }
		}

		/// <summary>
		/// Get/set the maximum size/length for a file that will match this
		/// filter.
		/// </summary>
		/// <remarks>The default value is <see cref="System.Int64.MaxValue">Int64.MaxValue</see>.</remarks>
		public long MaxSize {
			get { return maxSize; }
			set { 
				maxSize = value; 
			}
		}
		#endregion
    }
}
