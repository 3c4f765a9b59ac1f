namespace Peldetix.Toolbox.Library.USB
{
    /// <summary>
    /// Values start at 1, so zero matches no event kind.
    /// </summary>
    public enum RemovableDeviceEventType
    {
        ConfigurationChanged = 1,
        DeviceConnected = 2,
        DeviceRemoved = 3,
        Docked = 4,
        Any = 5,
    }
}
