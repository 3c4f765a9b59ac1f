namespace Peldetix.Toolbox.Library.MVVM.CommonMessages
{
    /// <summary>
    /// What a PluginMessage asks the host to do with a module. MODULE_CLOSE (the host's name) and
    /// Remove are names of Close.
    /// </summary>
    public enum PluginAction
    {
        Close,
        MODULE_CLOSE = Close,
        Remove = Close,
        Hide
    }
}
