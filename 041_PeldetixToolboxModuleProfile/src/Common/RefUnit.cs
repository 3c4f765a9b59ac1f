/*
 * There are three reference units, and Unom is 0, so it is the default.
 */
namespace Peldetix.Toolbox.Module.Profile.Common;



public enum RefUnit
{
	Unom,
	Inom,
	Rnom
}
