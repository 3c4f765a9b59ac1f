/*
 * Names the four multiplexers MuxA to MuxD, which have the values 0 to 3.
 */
namespace Peldetix.Toolbox.Library.Device.Atos
{
    public enum Mux
    {
        MuxA,
        MuxB,
        MuxC,
        MuxD
    }
}
