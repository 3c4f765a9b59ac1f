/*
 * Four quality levels for a device, from Good down to None.
 */
namespace Peldetix.Toolbox.RemoteApp {
    public enum DeviceQuality
    {
        Good,
        Fair,
        Poor,
        None
    }
}
