/*
 * Registers the driver with its metadata, and each read of DeviceControlDriver returns a brand-new
 * TrMk2Device instance.
 */
using Peldetix.Device.Driver;
using Peldetix.Device.Driver.Common;

namespace Peldetix.Device.TR_Mark2
{
    [DriverMetadata("TR-MARK II", "4.0.0", "16.05.2017", "Peldetix AG", false, true, -1, -1, "Peldetix TR-Mark 2 T-Base controll application", "trmk2")]
    public class TrMk2DeviceModule : IDriver
    {
        public IDriverBase DeviceControlDriver
        {
            get { return new TrMk2Device(); }
        }
    }
}
