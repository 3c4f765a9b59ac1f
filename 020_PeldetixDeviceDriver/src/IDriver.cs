using Peldetix.Device.Driver.Common;

namespace Peldetix.Device.Driver
{
    /// <summary>
    /// A device module exported to DriverManager (see DriverMetadataAttribute).
    /// </summary>
    public interface IDriver
    {
        IDriverBase DeviceControlDriver { get; }
    }
}
