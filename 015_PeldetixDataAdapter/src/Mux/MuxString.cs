/*
 * Translates between the multiplexer form, an "R" plus four flags for terminals 1, 2, 3 and 0, and
 * the dash-separated profile form.
 */
namespace Peldetix.DataAdapter.Mux {
	using System.Text;

	/// <summary>
	/// Summary description for MuxString.
	/// </summary>
	public class MuxString {
		public static string ConvertMuxString2ProfilString(string MuxString) {
			// Returns null unless the text starts with 'R' and has at least five characters.
			// Characters past the fifth are ignored, and a flag other than '1' or '0' leaves that
			// terminal out.
			if (MuxString.StartsWith("R") && MuxString.Length >= 5) {
				StringBuilder sb = new StringBuilder();
				int i;
				for (i = 1; i < 5; i++) {
					if (MuxString[i] == '1') {
						// i % 4 maps position 4 to terminal 0, so positions 1 to 3 keep their own
						// numbers.
						sb.Append(i % 4);
					}
				}
				sb.Append('-');
				for (i = 1; i < 5; i++) {
					if (MuxString[i] == '0') {
						sb.Append((char)('0' + i % 4));
					}
				}
				return sb.ToString();
			} 
			return null;
		}
		
		public static string ConvertProfilString2MuxString(string ProfilString) {
			char[] chars = {'R', '-', '-', '-', '-'};
			// This is '1' until the dash is seen and '0' afterwards. Terminals never named stay
			// '-', so "1-20" gives "R10-0".
			char tappingNumber = '1';
			foreach (char chr in ProfilString) {
				switch (chr) {
					case '0':
						chars[4] = tappingNumber;
						break;
					case '1':
						chars[1] = tappingNumber;
						break;
					case '2':
						chars[2] = tappingNumber;
						break;
					case '3':
						chars[3] = tappingNumber;
						break;
					case '-':
						tappingNumber = '0';
						break;
				}
			}
			return new string(chars);
		}
	}
}
