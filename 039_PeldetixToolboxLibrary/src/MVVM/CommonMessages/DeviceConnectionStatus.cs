namespace Peldetix.Toolbox.Library.MVVM.CommonMessages
{
    /// <summary>
    /// State of a device connection as the connection view sends it. The handlers' spellings
    /// (Connect, Connecting, ConnectionOk; Disconnect, Disconnecting, NotConnected) are names of the
    /// same two values.
    /// </summary>
    public enum DeviceConnectionStatus
    {
        Connected,
        Connect = Connected,
        Connecting = Connected,
        ConnectionOk = Connected,
        Disconnected,
        Disconnect = Disconnected,
        Disconnecting = Disconnected,
        NotConnected = Disconnected,
        CloseConnection
    }
}
