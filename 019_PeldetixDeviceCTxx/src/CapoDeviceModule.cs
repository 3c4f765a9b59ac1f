using Peldetix.Device.Driver;
using Peldetix.Device.Driver.Common;

namespace Peldetix.Device.CTxx
{
    /// <summary>
    ///     Module to get device information and to create instance
    /// </summary>
    [DriverMetadata("CT", "1.0.0", "16.05.2017", "Peldetix AG", true, true, 0x16D0, -1,
        "Driver for Peldetix CTxx series", "ctxx")]
    public class CapoDeviceModule : IDriver
    {
        /// <inheritdoc />
        public IDriverBase DeviceControlDriver => new CTxxDevice();
    }
}
