namespace Peldetix.Toolbox.Core.ViewModels.SettingsViewModel
{
    using System.Collections.Generic;

    /// <summary>
    /// AsSelected, AsWindows and User correspond to the FormatSettingsType choices. DateFormatKey
    /// and NumberFormatKey are keys into DateFormats and NumberFormats.
    /// </summary>
    internal interface ILocalizationSettingsViewModel
    {
        /// <summary>
        /// Value indicates，if user selects same formats，as selected application language。
        /// </summary>
        bool AsSelected { get; set; }

        /// <summary>
        /// Value indicates，if user selects same formats，as current computer's windows language。
        /// </summary>
        bool AsWindows { get; set; }

        /// <summary>
        /// Key of date format selected in user interface.
        /// </summary>
        int DateFormatKey { get; set; }

        /// <summary>
        /// Dictionary of custom date formats for user.
        /// </summary>
        Dictionary<int, string> DateFormats { get; }

        string[] Languages { get; }

        /// <summary>
        /// Key of number format selected in user interface.
        /// </summary>
        int NumberFormatKey { get; set; }

        /// <summary>
        /// Dictionary of custom number formats for user.
        /// </summary>
        Dictionary<int, string> NumberFormats { get; }

        /// <summary>
        /// The selected language value
        /// </summary>
        string SelectedLanguageValue { get; set; }

        /// <summary>
        /// Status text.
        /// </summary>
        string StatusText { get; }

        /// <summary>
        /// User formats indicator.
        /// </summary>
        bool User { get; set; }
    }
}
