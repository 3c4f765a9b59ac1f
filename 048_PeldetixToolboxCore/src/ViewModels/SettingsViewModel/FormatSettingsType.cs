namespace Peldetix.Toolbox.Core.ViewModels.SettingsViewModel
{
    /// <summary>
    /// Represents type of formats selected in user interface.
    /// </summary>
    internal enum FormatSettingsType
    {
        /// <summary>
        /// No formats.
        /// </summary>
        None = 0,

        /// <summary>
        /// Formats same as in selected language.
        /// </summary>
        SameAsSelected = 1,

        /// <summary>
        /// Formats same as in current windows.
        /// </summary>
        SameAsWindows = 2, 

        /// <summary>
        /// Custom user-defined formats.
        /// </summary>
        Custom = 3
    }
}
