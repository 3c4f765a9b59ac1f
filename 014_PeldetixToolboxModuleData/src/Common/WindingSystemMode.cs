namespace Peldetix.Toolbox.Module.Data.Common
{
    /// <summary>
    /// Winding system of the selected vector group caption (its leading WS number).
    /// </summary>
    public enum WindingSystemMode
    {
        None,
        Primary,
        Secondary,
        Tertiary
    }
}
