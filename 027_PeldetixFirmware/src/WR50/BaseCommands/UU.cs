/*
 * Holds the fixed command table for the single resistance transmitter. Each static BaseCommand
 * pairs a name with the text sent to the board. The entries whose template has a {0} slot pass
 * true as the third argument. Commands.UU wraps each entry in a method that hands it to Execute,
 * adding a value for the {0} templates.
 */
namespace Peldetix.Firmware.WR50.BaseCommands
{
	/// <summary>
	/// Command set of the single resistance transmitter (UU)
	/// </summary>
	public class UU
	{
		/// <summary>
		/// The sample string has the comma-separated board, version and date form that
		/// GetVersionInfo splits into three fields.
		/// </summary>
		public static BaseCommand UnlockAll = new BaseCommand("UU.UnlockAll", "@UnlockAll", false, ResponseCode.Terminator, "UUx,1.02,30.05.05", new ResponseCode[] { ResponseCode.Terminator, ResponseCode.Fail });
		public static BaseCommand GetStatus = new BaseCommand("UU.GetStatus", "@s", false, ResponseCode.Ok);
		public static BaseCommand GetResult = new BaseCommand("UU.GetResult", "@r", false, ResponseCode.Terminator, "3.541");
		/// <summary>
		/// Calibration is one of the listed response codes. Commands.UU.GetResultHold still returns
		/// float.MinValue when the board answers with it, so a calibration cycle never reads as a
		/// resistance.
		/// </summary>
		public static BaseCommand GetResultHold = new BaseCommand("UU.GetResult", "@rh", false, ResponseCode.Terminator, "3.542", 30, new ResponseCode[] { ResponseCode.Terminator, ResponseCode.Calibration, ResponseCode.NoResult, ResponseCode.Overload });
		public static BaseCommand GetVersionShort = new BaseCommand("UU.GetVersionShort", "@v", false, ResponseCode.Terminator, "1.03", 20);
		public static BaseCommand GetVersionLong = new BaseCommand("UU.GetVersionLong", "@v1", false, ResponseCode.Terminator, "UUx,1.03,12.06.05", 20);
		public static BaseCommand GetVersionBoard = new BaseCommand("UU.GetVersionBoard", "@vb", false, ResponseCode.Terminator, "0.50", 20);
		/// <summary>
		/// SetVersionBoard trims the value to 16 characters before filling {0}. Outside simulation,
		/// it then reads the name back through GetVersionBoard and succeeds only on an exact match.
		/// </summary>
		public static BaseCommand SetVersionBoard = new BaseCommand("UU.SetVersionBoard", "@VB{0}", true, ResponseCode.Terminator);
		public static BaseCommand GetVersionPCB = new BaseCommand("UU.GetVersionPCB", "@vc", false, ResponseCode.Terminator, "UU 10122-1.xx", 20);
		public static BaseCommand Reset = new BaseCommand("UU.Reset", "@#", false, ResponseCode.Ok);
		public static BaseCommand ReCalib = new BaseCommand("UU.ReCalib", "@#c", false, ResponseCode.Ok);
		/// <summary>
		/// Gain replies hold two comma-separated floats: GetGain reads the first as Correction and
		/// the second as GainNominal, e.g. "0.984,1.35" gives 0.984 and 1.35.
		/// </summary>
		public static BaseCommand GetGainA = new BaseCommand("UU.GetGainA", "@ga", false, ResponseCode.Terminator, "0.984,1.35", 20);
		public static BaseCommand GetGainB = new BaseCommand("UU.GetGainB", "@gb", false, ResponseCode.Terminator, "0.283,1.15", 20);
		public static BaseCommand GetGainC = new BaseCommand("UU.GetGainC", "@gc", false, ResponseCode.Terminator, "0.488,1.25", 20);
		/// <summary>
		/// SetGain sends the value through one of these and then compares it with
		/// GetGain(Type).Correction, so a board that rounds the factor makes the set report false.
		/// </summary>
		public static BaseCommand SetGainA = new BaseCommand("UU.SetGainA", "@GA{0}", true, ResponseCode.Ok);
		public static BaseCommand SetGainB = new BaseCommand("UU.SetGainB", "@GB{0}", true, ResponseCode.Ok);
		public static BaseCommand SetGainC = new BaseCommand("UU.SetGainC", "@GC{0}", true, ResponseCode.Ok);
		public static BaseCommand GetFreeText = new BaseCommand("UU.GetFreeText", "@t", false, ResponseCode.Terminator, "Simulation", 20);
		/// <summary>
		/// SetFreeText trims to 16 characters and, outside simulation, verifies the text by reading
		/// it back with GetFreeText.
		/// </summary>
		public static BaseCommand SetFreeText = new BaseCommand("UU.SetFreeText", "@T{0}", true, ResponseCode.Ok);
		public static BaseCommand CalibrationOffset = new BaseCommand("UU.CalibrationOffset", "@X", false, ResponseCode.Ok);
		public static BaseCommand ClearCalibrationOffset = new BaseCommand("UU.ClearCalibrationOffset", "@Y", false, ResponseCode.Ok);
		public static BaseCommand SetCalibrationOffset = new BaseCommand("UU.SetCalibrationOffset", "@Y{0}", true, ResponseCode.Ok);
		public static BaseCommand GetCalibrationOffset = new BaseCommand("UU.GetCalibrationOffset", "@y", false, ResponseCode.Terminator, "1");
		public static BaseCommand GetMode = new BaseCommand("UU.GetMode", "@m", false, ResponseCode.Terminator, "N");
		public static BaseCommand SetModeNormal = new BaseCommand("UU.SetModeNormal", "@MN", false, ResponseCode.Ok);
		public static BaseCommand SetModeFullSpeed = new BaseCommand("UU.SetModeFullSpeed", "@MF", false, ResponseCode.Ok);
		public static BaseCommand SetModeRawData = new BaseCommand("UU.SetModeRawData", "@MR", false, ResponseCode.Ok);
		public static BaseCommand SetModeAveragedA = new BaseCommand("UU.SetModeAveragedA", "@MA", false, ResponseCode.Ok);
		public static BaseCommand SetModeAveragedB = new BaseCommand("UU.SetModeAveragedB", "@MB", false, ResponseCode.Ok);
		public static BaseCommand SaveSettings = new BaseCommand("UU.SaveSettings", "@Safe", false, ResponseCode.Ok);
		public static BaseCommand FixGain = new BaseCommand("UU.FixGain", "@F{0}", true, ResponseCode.Ok);
		/// <summary>
		/// Commands.UU.FixGain sends one of these three only when Config.GetInstance.bWR50_12 is
		/// true, and otherwise returns false without contacting the board.
		/// </summary>
		public static BaseCommand FixGainA = new BaseCommand("UU.FixGainA", "@FA", false, ResponseCode.Ok);
		public static BaseCommand FixGainB = new BaseCommand("UU.FixGainB", "@FB", false, ResponseCode.Ok);
		public static BaseCommand FixGainC = new BaseCommand("UU.FixGainC", "@FC", false, ResponseCode.Ok);
	}
}
