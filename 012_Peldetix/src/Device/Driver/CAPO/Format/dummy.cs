/*
 * Declares an empty public class with only a parameterless constructor.
 */
namespace Peldetix.Device.Driver.CAPO.Format
{
    public class dummy
    {
        public dummy()
        {
        }
    }
}
