/*
 * Writes one tap-changer switching recording as semicolon-separated text through StringSaver,
 * tagged with the configured serial number. A header gives the date, tap and trigger settings, and
 * then each raw sample is listed with its time relative to the trigger. Invariant culture keeps
 * decimal points independent of the device locale.
 */
using System;
using System.Text;
using System.IO;
using Peldetix.Firmware.WR50.Commands;
using static Peldetix.Firmware.WR50.Commands.FCI;

using Peldetix.Firmware.WR50;
using Peldetix.Library.CE.Forms;

namespace Peldetix.Firmware.WR50.FCID
{
	public class FCIDHelper
	{
		public static void CSVSafe(string Path, string FilenameMask, Data Data, string Tap)
		{
			StringBuilder sb = new StringBuilder();

			System.Globalization.CultureInfo info = System.Globalization.CultureInfo.InvariantCulture;

			sb.Append("TapChanger Switching\r\n");
			sb.Append("====================\r\n");
			sb.AppendFormat(info, "Date;{0}\r\n", DateTime.Now.ToString(info));
			sb.AppendFormat(info, "Tap;{0}\r\n", Tap);
			sb.AppendFormat(info, "Trigger;{0}ms;{1}%\r\n", (Data.ClockRate * 1000).ToString(), (Data.TrgLevel * 100));
			sb.AppendFormat(info, "Time[ms];Value\r\n");

			float cf = 0.0047058826f;

			for (int i = 0; i < Data.IData.Length; i++)
			{
				// Index 100 is time zero, so with ClockRate 0.0005 index 0 is -50.00, index 100 is
				// 0.00 and index 101 is 0.50; each raw value is scaled by the fixed factor cf.
				sb.AppendFormat(info, "{0:0.00};{1:0.00}\r\n", (i - 100) * Data.ClockRate * 1000, (Data.IData[i] * cf));
			}

			object board = Peldetix.Firmware.BaseBoards.ActualBoard.GetBoard;
			StringSaver.SaveString(Path, "", FilenameMask, sb.ToString(), Config.GetInstance.SerialNumber);
		}

		#region unused
		public static void XMLSafe(string Filename, Data Data, string Tap)
		{
			
		}
		#endregion
	}
}
