namespace Peldetix.Device.Driver.CAPO
{
    /// <summary>
    /// Marks a CAPO configuration.
    /// </summary>
    public interface ICapoConfiguration
    {
    }
}
