namespace Peldetix.Toolbox.Core.Common
{
    /// <summary>
    /// Holds a single member, which opens the settings window.
    /// </summary>
    internal enum CoreAction
    {
        /// <summary>
        /// Action for opening settings window
        /// </summary>
        OpenSettingsWindow
    }
}
