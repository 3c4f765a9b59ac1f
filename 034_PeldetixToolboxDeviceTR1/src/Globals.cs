/*
 * Supplies the fixed group name "TR-1" under which the add-in is listed.
 */
namespace Peldetix.Toolbox.Device.TR1
{
	internal static class Globals
	{
		public static string GroupName
		{
			get { return "TR-1"; }
		}
	}
}
