using System;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace Peldetix.FlashLoader
{
	sealed partial class Prog_2xx
	{
		/// <summary>
		/// Asks the boot loader for the CRC of its flash ("Z", answered "0x....") and returns it;
		/// 0 when the reply holds no "0x".
		/// </summary>
		public static int FBLCRCCheck()
		{
			string s = "Z";
			short TimeOut = 25;
			s = Misc.SendCommand(ref s, ref TimeOut);
			int i = Strings.InStr(s, "0x", CompareMethod.Binary);
			if (i != 0) {
				return Conversions.ToInteger("&h" + Strings.Mid(s, i + 2));
			}
			return 0;
		}
	}
}
