namespace Peldetix.Toolbox.Library.MVVM.CommonMessages
{
    /// <summary>
    /// What a StatusProgressMessage does with the progress display. The other spellings of
    /// showing and hiding are names of Start and End.
    /// </summary>
    public enum ShowProgressAction
    {
        None,
        Start,
        Show = Start,
        ShowProgress = Start,
        StartProgress = Start,
        RegisterAndShow = Start,
        Init = Start,
        End,
        Stop = End,
        StopProgress = End,
        Hide = End,
        HideProgress = End,
        DeleteAndHide = End,
        SetValue,
        SetControl,
        RemoveControl
    }
}
