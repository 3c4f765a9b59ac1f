namespace Peldetix.Device.Driver.Common
{
    /// <summary>
    /// Base of every device configuration (CapoConfiguration, CTxxConfiguration, TRConfiguration,
    /// WRxxConfiguration) handed to IDriverBase.SetConfiguration.
    /// </summary>
    public abstract class ConfigurationBase
    {
    }
}
