/*
 * Declares the Capo driver through its metadata attribute and supplies a device control object;
 * every read of DeviceControlDriver builds a new CapoDevice.
 */
using Peldetix.Device.Driver;
using Peldetix.Device.Driver.Common;

namespace Peldetix.Device.Capo
{
    [DriverMetadata("Capo",
        "1.0.1",
        "16.05.2017",
        "Peldetix AG",
        true,
        true,
        5840,
        1449,
        "Driver for Peldetix Capo series",
        "capo")]    
    public class CapoDeviceModule : IDriver
    {
        public IDriverBase DeviceControlDriver {
            // No instance is cached, so two reads yield two separate objects.
            get { return new CapoDevice();}
        }
    }
}
