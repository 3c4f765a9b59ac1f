namespace Peldetix.Toolbox.Module.Data.Common
{
    /// <summary>
    /// What is selected in the navigation tree of the data module.
    /// </summary>
    public enum SelectionType
    {
        NoSelection,
        Profile,
        Template,
        TrafoCheck,
        TRCheck,
        WRCheck,
        CTCheck,
        CAPOCheck
    }
}
