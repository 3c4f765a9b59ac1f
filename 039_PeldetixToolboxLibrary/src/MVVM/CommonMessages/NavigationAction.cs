namespace Peldetix.Toolbox.Library.MVVM.CommonMessages
{
    /// <summary>
    /// Actions a navigation message can ask for.
    /// </summary>
    public enum NavigationAction
    {
        None,
        Import,
        Remove,
        Removed,
        New,
        Select,
        Open,
        Edit,
        Update,
        Lock,
        Unlock,
    }
}
