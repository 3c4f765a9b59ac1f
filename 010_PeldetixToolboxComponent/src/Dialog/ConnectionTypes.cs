namespace Peldetix.Toolbox.Component.Dialog
{
    /// <summary>
    /// The entries of DeviceConnectionViewModel.ConnectionType, in the same order.
    /// </summary>
    public enum ConnectionTypes
    {
        USB,
        Serial
    }
}
