/*
 * None has the value 0, so default(ConfigurationMode) reads as None.
 */
namespace Peldetix.Toolbox.Module.Profile.Common;



public enum ConfigurationMode
{
	None,
	TurnRatio,
	WindingResistance,
	CT,
	CAPO,
	ATOS,
	Sequence,
	NoConnection
}
