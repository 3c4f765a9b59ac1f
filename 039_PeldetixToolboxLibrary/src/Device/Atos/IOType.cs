/*
 * Names four outputs and three inputs, which have the values 0 to 6 in order.
 */
namespace Peldetix.Toolbox.Library.Device.Atos
{
    public enum IOType
    {
        Out1,
        Out2,
        Out3,
        Out4,
        In1,
        In2,
        In3
    }
}
