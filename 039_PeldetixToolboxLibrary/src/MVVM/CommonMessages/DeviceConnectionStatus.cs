namespace Peldetix.Toolbox.Library.MVVM.CommonMessages
{
    /// <summary>
    /// State of a device connection as the connection view sends it (CloseConnection: the driver
    /// test plug-in closes the link).
    /// </summary>
    public enum DeviceConnectionStatus
    {
        Connected,
        Disconnected,
        CloseConnection
    }
}
