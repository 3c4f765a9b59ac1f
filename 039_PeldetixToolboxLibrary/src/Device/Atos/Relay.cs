/*
 * Names the four relays Rel11 to Rel14, which have the values 0 to 3.
 */
namespace Peldetix.Toolbox.Library.Device.Atos
{
    public enum Relay
    {
        Rel11,
        Rel12,
        Rel13,
        Rel14
    }
}
