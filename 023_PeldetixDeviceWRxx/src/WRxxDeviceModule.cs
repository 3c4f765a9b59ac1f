/*
 * Exposes the WRxx device control driver as an IDriver, described by its metadata attribute; each
 * read of DeviceControlDriver constructs a new WRxxDevice, so no instance is shared.
 */
namespace Peldetix.Device.WRxx
{
    using Peldetix.Device.Driver;
    using Peldetix.Device.Driver.Common;

    [DriverMetadata("WRxx", "3.1.0", "02.05.2016", "Peldetix AG", true, true, 5840, 1448, "Driver for Peldetix WR Series", "wrxx")]
    public class WRxxDeviceModule : IDriver
    {
        /// <summary>
        /// Gets the device control driver.
        /// </summary>
        public IDriverBase DeviceControlDriver => new WRxxDevice();
    }
}
