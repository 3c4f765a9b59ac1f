/*
 * Holds the group name that both add-in constructors pass to their base.
 */
namespace Peldetix.Toolbox.Device.MC2
{
	static class Globals
	{
		public static string GroupName
		{
			get
			{
				return "Micro Centurion II";
			}
		}
	}
}
