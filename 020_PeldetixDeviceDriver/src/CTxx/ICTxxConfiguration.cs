namespace Peldetix.Device.Driver.CTxx
{
    /// <summary>
    /// Marks a CTxx configuration.
    /// </summary>
    public interface ICTxxConfiguration
    {
    }
}
