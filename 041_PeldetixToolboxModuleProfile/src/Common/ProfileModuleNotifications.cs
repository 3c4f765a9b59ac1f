/*
 * Holds two braced-GUID string keys; being const, their values are compiled into callers.
 */
namespace Peldetix.Toolbox.Module.Profile.Common;



public static class ProfileModuleNotifications
{
	public const string SET_EDIT_MODE = "{D509D21B-3B68-4580-ABC1-A313FEB53B80}";

	public const string OPEN_ATOS_DEVICE = "{C9A17FBE-5505-4CA5-BB60-B5E1BE112B93}";
}
