/*
 * Names the four channels A to D, which have the values 0 to 3.
 */
namespace Peldetix.Toolbox.Library.Device.Atos
{
    public enum AtosChannel
    {
        A,
        B,
        C,
        D
    }
}
