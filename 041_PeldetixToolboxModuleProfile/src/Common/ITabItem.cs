namespace Peldetix.Toolbox.Module.Profile.Common
{
    /// <summary>
    /// A document tab of a profile that belongs to one device configuration.
    /// </summary>
    public interface ITabItem
    {
        IConfigurationParameter Parameter { get; }
    }
}
