/*
 * An empty helper class holding no state and no members.
 */
using Peldetix.Firmware.Capo.Drivers.DrvHost;
using Peldetix.Library.CTD.Devices;

namespace Peldetix.Firmware.Capo.Drivers.DrvHost.CMD
{
    public class Helpers
    {
        public Helpers()
        {
        }

    }
}
