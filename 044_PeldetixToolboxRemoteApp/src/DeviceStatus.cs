/*
 * Device operating states; Unknown is -1 and the rest are numbered 0 to 6.
 */
namespace Peldetix.Toolbox.RemoteApp {
    public enum DeviceStatus
    {
        Unknown = -1,
        Off = 0,
        Charge = 1,
        On = 2,
        Discharge = 3,
        Emergency = 4,
        Protect = 5,
        Hot = 6
    }
}
