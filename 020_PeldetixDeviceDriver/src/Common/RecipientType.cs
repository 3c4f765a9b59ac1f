namespace Peldetix.Device.Driver.Common
{
    /// <summary>
    /// USB request recipient; CapoDevice passes Interface (1) as the USB configuration value.
    /// </summary>
    public enum RecipientType : byte
    {
        Interface = 1,
    }
}
