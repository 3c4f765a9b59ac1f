/*
 * This enum is internal, and None is 0, so an unset value reads as None.
 */
namespace Peldetix.Toolbox.Module.Profile.Common;



internal enum CoolingType
{
	None,
	ONAN,
	ONAF,
	OFAF,
	OFWF,
	ODAF,
	ODWF
}
