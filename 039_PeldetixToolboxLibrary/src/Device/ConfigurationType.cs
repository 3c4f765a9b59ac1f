/*
 * Tells which measurement a configuration belongs to: turn ratio or winding resistance.
 */
namespace Peldetix.Toolbox.Library.Device
{
    public enum ConfigurationType
    {
        TurnRatio,
        WindingResistance
    }
}
