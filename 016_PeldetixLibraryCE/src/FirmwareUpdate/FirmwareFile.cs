using System;
using System.Collections;

namespace Peldetix.Library.CE.FirmwareUpdate
{
	public class FirmwareFile
	{
		public string FileName;
		public string DisplayName;
		public string SearchPattern;
        public int    ID;
        public Version Version;
        public FirmwareFile() 
        {
            Version = new Version(0, 0, 0, 0);
        }

		/// <summary>
		/// Sorts a list of FirmwareFile objects.
		/// It compares the display names with an insensitive case comparer.
		/// </summary>
		/// <param name="list"></param>
		public static void Sort(System.Collections.ArrayList list)
		{
			// The order is textual, not by Version, so "1.10" sorts before "1.9".
			list.Sort(new FirmwareFileComparer());
		}

		/// <summary>
		/// a local comparer class.
		/// </summary>
		private class FirmwareFileComparer:IComparer
		{
			int IComparer.Compare(object x, object y)
			{
				FirmwareFile xa = (FirmwareFile)x;
				FirmwareFile ya = (FirmwareFile)y;
				CaseInsensitiveComparer c = new CaseInsensitiveComparer();
				//compare the display names
				return c.Compare(xa.DisplayName,ya.DisplayName);
			}//function
		}//local class

		public override string ToString()
		{
			return FileName;
		}
	}//class
}//namespace
