namespace Peldetix.Device.Driver
{
    /// <summary>
    /// MEF metadata view of DriverMetadataAttribute; the names must match its properties.
    /// </summary>
    public interface IDriverMetadata
    {
        string Date { get; }
        bool IsSupportingSerialPort { get; }
        bool IsSupportingUSB { get; }
        string Key { get; }
        string Manufacturer { get; }
        string Name { get; }
        int ProductID { get; }
        string Remarks { get; }
        int VendorID { get; }
        string Version { get; }
    }
}
