/*
 * Declares an empty public class whose only member is a parameterless constructor.
 */
namespace Peldetix.Firmware.CT1.Drivers.DrvHost.CMD
{
    public class Helpers
    {
        public Helpers()
        {
        }
    }
}
