namespace Peldetix.Toolbox.Library.MVVM.CommonMessages
{
    /// <summary>
    /// Commands for a progress display.
    /// </summary>
    public enum ShowProgressAction
    {
        None,
        Start,
        End,
        SetValue,
        SetControl,
        RemoveControl
    }
}
