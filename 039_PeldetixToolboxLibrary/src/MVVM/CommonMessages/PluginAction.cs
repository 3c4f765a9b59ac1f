namespace Peldetix.Toolbox.Library.MVVM.CommonMessages
{
    /// <summary>
    /// What a plugin should do.
    /// </summary>
    public enum PluginAction
    {
        Close,
        Hide
    }
}
