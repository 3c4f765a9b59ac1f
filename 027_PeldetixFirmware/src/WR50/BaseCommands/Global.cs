namespace Peldetix.Firmware.WR50.BaseCommands
{
	/// <summary>
	/// Two shared command definitions, each sent as a single character and expecting no response
	/// code.
	/// </summary>
	public class Global
	{
		public static BaseCommand HoldResult = new BaseCommand("Global.HoldResult", ((char)0xee).ToString(), false, ResponseCode.None);
		public static BaseCommand SyncAll = new BaseCommand("Global.SyncAll", ((char)0xae).ToString(), false, ResponseCode.None);
	}
}
