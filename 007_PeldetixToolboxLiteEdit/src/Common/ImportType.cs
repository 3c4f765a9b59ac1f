namespace Peldetix.Toolbox.Lite.Edit.Common
{
    /// <summary>
    /// What the editor shows: nothing yet, a Crystal report file (.rpt) or a profile archive (.prof).
    /// </summary>
    public enum ImportType
    {
        None,
        Crystal,
        Profile
    }
}
