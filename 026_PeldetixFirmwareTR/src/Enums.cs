/*
 * Quality ratings and battery symbol choices; the battery enum stays internal to the assembly.
 */
namespace Peldetix.Firmware.TR
{
    public enum QualityType
    {
        Good,
        Fair,
        Poor,
        None
    }
    enum eBatterySymbol
    {
        None,
        Charging,
        Battery,
        PS,
        Aux
    }
}
