/*
 * There are two step directions, and Up is 0, so an unset value reads as Up.
 */
namespace Peldetix.Toolbox.Module.Profile.Common;



public enum TapStepDirection
{
	Up,
	Down
}
