/*
 * Holds the group name that both add-ins pass to their base class.
 */
namespace Peldetix.Toolbox.Device.uOhmJunior
{	
	internal static class Globals
	{
		public static string GroupName
		{
			get
			{
				return "µOhm-Junior";
			}
		}
	}
}
