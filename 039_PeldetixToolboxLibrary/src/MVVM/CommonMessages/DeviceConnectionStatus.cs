namespace Peldetix.Toolbox.Library.MVVM.CommonMessages
{
    /// <summary>
    /// Whether the device is connected.
    /// </summary>
    public enum DeviceConnectionStatus
    {
        Connected,
        Disconnected
    }
}
