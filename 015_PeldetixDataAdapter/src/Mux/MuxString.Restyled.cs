/*
 * Converts between a five-character multiplexer string and a profile string. The multiplexer
 * string is an 'R' followed by one flag each for terminals 1, 2, 3 and 0. The profile string lists
 * the '1'-flagged terminals, then a dash, then the '0'-flagged ones, so "R10-0" becomes "1-20" and
 * back.
 */
using System;
using System.Text;

namespace Peldetix.DataAdapter.Mux
{
	public class MuxString
	{
		public static string ConvertMuxString2ProfilString(string MuxString)
		{
			if ( MuxString.StartsWith("R") &&  MuxString.Length >= 5 )
			{
				StringBuilder sb = new StringBuilder();
				for (int i = 1; i < 5; i++)
				{
					if( MuxString[i] == '1') sb.Append( (i%4).ToString() );
				}
				sb.Append('-');
				for (int i = 1; i < 5; i++)
				{
					if (MuxString[i] == '0') sb.Append((char)('0' + i % 4));
				}
				return sb.ToString();
			}
			return null;
		}

		public static string ConvertProfilString2MuxString(string ProfilString)
		{
			char[] ca = new char[5] { 'R', '-', '-', '-', '-' };
			char B = '1';
			foreach (char c in ProfilString)
			{
				switch (c)
				{
					case '1': ca[1] = B; break;
					case '2': ca[2] = B; break;
					case '3': ca[3] = B; break;
					case '0': ca[4] = B; break;
					case '-': B = '0'; break;
				}
			}
			return new string(ca);
		}
	}
}
