/*
 * Backs a localization settings page that offers an interface language and date and number formats
 * built from the installed Windows cultures, and writes every choice straight into a Settings
 * instance, saving after each change. The format lists are dictionaries keyed by LCID, but the
 * chosen format is stored as a position in those keys, and SetCustormCulture turns positions back
 * into LCIDs when the format type is Custom. All three format-type properties read and write the
 * single FormatType string. The constructor fixes that string before it loads the language,
 * because every path that sets the language ends in parsing it.
 */
namespace Peldetix.Toolbox.Core.ViewModels.SettingsViewModel
{
    using System;
    using System.Runtime.InteropServices;
    using System.Linq;
    using System.Collections.Generic;
    using System.Globalization;
    using GalaSoft.MvvmLight;
    using Peldetix.Toolbox.Core.StaticResources;
    using Peldetix.Toolbox.Core.Properties;

    internal class LocalizationSettingsViewModel : ViewModelBase, ILocalizationSettingsViewModel
    {
        // General variables
        private const string DE_DE_CULTURE = "de-DE";
        private const string EN_US_CULTURE = "en-US";

        /// <summary>
        /// Installed Win32 cultures, searched by SetInstalledUiCulture to find the culture with the
        /// user's default locale ID.
        /// </summary>
        private readonly CultureInfo[] cultures;

        /// <summary>
        /// Display names that SaveSelectedLanguage compares against SelectedLanguageValue to map a
        /// shown name back to a culture code.
        /// </summary>
        private readonly string english;

        private readonly string german;

        /// <summary>
        /// True only while the constructor runs. SetStatusText checks it so that loading the
        /// settings does not show the settings-changed label.
        /// </summary>
        private readonly bool isConstructing;

        private string[] languages;
        private string selectedLanguge;

        private readonly Settings settings;

        private string statusText;

        /// <summary>
        /// Reads the current user's default locale ID from Windows. SetInstalledUiCulture uses it
        /// to pick the format entry that matches the system.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Design",
            "CA1060:MovePInvokesToNativeMethodsClass")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Usage",
            "CA2205:UseManagedEquivalentsOfWin32Api",
            Justification = "Equivalent not found")]
        [DllImport("Kernel32.dll", EntryPoint = "GetUserDefaultLCID")]
        public static extern int GetUserDefaultLCID();

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", Justification = "Unknown which memebers are overridable")]
        public LocalizationSettingsViewModel()
        {
            // Set first because the property setters called below reach SetStatusText.
            this.isConstructing = true;

            try
            {
                this.settings = new Settings();
                this.cultures = CultureInfo.GetCultures(CultureTypes.InstalledWin32Cultures);
                this.german = new CultureInfo(DE_DE_CULTURE).DisplayName; // de-DE
                this.english = new CultureInfo(EN_US_CULTURE).DisplayName; // en-US
                this.DateFormats = new Dictionary<int, string>();
                this.NumberFormats = new Dictionary<int, string>();

                this.FillLanguageArray();
                this.FillNumberAndDateFormats();

                // An empty or "None" FormatType means no format type has been chosen yet.
                string none = Enum.GetName(typeof(FormatSettingsType), FormatSettingsType.None);

                // Initialize settings if not done yet
                if (this.settings.DateFormatSelection < 0 ||
                    this.settings.NumberFormatSelection < 0 ||
                    this.settings.DateCultureLCID < 0 ||
                    this.settings.NumberCultureLCID < 0)
                {
                    // Reset date and number settings to "None"
                    this.settings.FormatType = string.Empty;
                    // Any negative selection or LCID clears FormatType, so the check below falls
                    // back to the Windows formats.
                    this.settings.Save();
                }

                // On a first run FormatType is empty, so AsWindows = true stores SameAsWindows and
                // SetInstalledUiCulture fills both positions and LCIDs from the user's locale.
                if (string.IsNullOrEmpty(this.settings.FormatType) || this.settings.FormatType == none)
                {
                    // Set default to "As Windows"
                    this.AsWindows = true;
                }

                // Runs after FormatType is fixed, because setting the language ends in
                // SetCustormCulture, which parses FormatType.
                this.LoadSettings();
            }
            finally
            {
                this.isConstructing = false;
            }
        }

        /// <summary>
        /// Setting false does nothing. Only true stores SameAsSelected and then aligns both formats
        /// to the culture of the interface language.
        /// </summary>
        public bool AsSelected
        {
            get
            {
                return (FormatSettingsType)Enum.Parse(typeof(FormatSettingsType), this.settings.FormatType) == FormatSettingsType.SameAsSelected;
            }

            set
            {
                if (value)
                {
                    this.settings.FormatType = Enum.GetName(typeof(FormatSettingsType), FormatSettingsType.SameAsSelected);
                    this.settings.Save();
                    this.RaisePropertyChanged(() => this.AsSelected);
                    this.SetSelectedCulture();

                    this.SetStatusText();
                }
            }
        }

        /// <summary>
        /// Only true has an effect. It stores SameAsWindows and aligns both formats to the user's
        /// default locale.
        /// </summary>
        public bool AsWindows
        {
            get
            {
                return (FormatSettingsType)Enum.Parse(typeof(FormatSettingsType), this.settings.FormatType) == FormatSettingsType.SameAsWindows;
            }

            set
            {
                if (value)
                {
                    this.settings.FormatType = Enum.GetName(typeof(FormatSettingsType), FormatSettingsType.SameAsWindows);
                    this.settings.Save();
                    this.RaisePropertyChanged(() => this.AsWindows);
                    this.SetInstalledUiCulture();

                    this.SetStatusText();
                }
            }
        }

        /// <summary>
        /// Holds a position in DateFormats.Keys, not an LCID. After saving, SetCustormCulture
        /// converts it to an LCID when the type is Custom.
        /// </summary>
        public int DateFormatKey
        {
            get
            {
                return this.settings.DateFormatSelection;
            }

            set
            {
                this.settings.DateFormatSelection = value;
                this.RaisePropertyChanged(() => this.DateFormatKey);
                this.settings.Save();
                this.SetCustormCulture();

                this.SetStatusText();
            }
        }

        public Dictionary<int, string> DateFormats { get; private set; }

        public string[] Languages
        {
            get
            {
                return this.languages;
            }
            private set
            {
                this.languages = value;
                this.RaisePropertyChanged(() => this.Languages);
            }
        }

        /// <summary>
        /// Holds a position in NumberFormats.Keys. It is converted the same way as DateFormatKey.
        /// </summary>
        public int NumberFormatKey
        {
            get
            {
                return this.settings.NumberFormatSelection;
            }

            set
            {
                this.settings.NumberFormatSelection = value;
                this.RaisePropertyChanged(() => this.NumberFormatKey);
                this.settings.Save();
                this.SetCustormCulture();

                this.SetStatusText();
            }
        }

        public Dictionary<int, string> NumberFormats { get; private set; }

        /// <summary>
        /// The order matters: the field is stored first so that SaveSelectedLanguage reads the new
        /// value, and the custom LCIDs are refreshed last.
        /// </summary>
        public string SelectedLanguageValue
        {
            get
            {
                return this.selectedLanguge;
            }

            set
            {
                this.selectedLanguge = value;
                this.SaveSelectedLanguage();
                this.RaisePropertyChanged(() => this.SelectedLanguageValue);
                this.SetCustormCulture();
            }
        }

        public string StatusText
        {
            get
            {
                return this.statusText;
            }
            private set
            {
                this.statusText = value;
                this.RaisePropertyChanged(() => this.StatusText);
            }
        }

        /// <summary>
        /// Only true has an effect. It selects Custom, where the two stored positions decide the
        /// LCIDs.
        /// </summary>
        public bool User
        {
            get
            {
                return (FormatSettingsType)Enum.Parse(typeof(FormatSettingsType), this.settings.FormatType) == FormatSettingsType.Custom;
            }

            set
            {
                if (value)
                {
                    this.settings.FormatType = Enum.GetName(typeof(FormatSettingsType), FormatSettingsType.Custom);
                    this.settings.Save();
                    this.RaisePropertyChanged(() => this.User);
                    this.SetCustormCulture();

                    this.SetStatusText();
                }
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "Peldetix.Toolbox.Core.ViewModels.SettingsViewModel.LocalizationSettingsViewModel", Justification = "Initialization only")]
        public static void Initalize()
        {
            new LocalizationSettingsViewModel();
        }

        private void FillLanguageArray()
        {
            // Only the English name is offered, although SaveSelectedLanguage still maps the
            // German name.
            this.Languages = new[] { this.english };
        }

        private void FillNumberAndDateFormats()
        {
            foreach (var item in CultureInfo.GetCultures(CultureTypes.InstalledWin32Cultures))
            {
                // Each entry shows the culture's native name and the current date and time
                // formatted by that same culture.
                var dateString = string.Format(
                    item,
                    "{0} [{1}]", 
                    item.NativeName, 
                    DateTime.Now.ToString(item));

                // The key is the LCID. If two installed cultures share an LCID, the first is kept.
                if (!this.DateFormats.ContainsKey(item.LCID))
                {
                    this.DateFormats.Add(item.LCID, dateString);
                }
            }

            foreach (var item in CultureInfo.GetCultures(CultureTypes.InstalledWin32Cultures))
            {
                // A positive and a negative sample number are formatted per culture, so each entry
                // shows that culture's separators and sign style.
                var numberString = string.Format(
                    item, 
                    "{0} [{1}] [{2}]", 
                    item.NativeName, 
                    123456789.9f, 
                    -123456789.9f);

                if (!this.NumberFormats.ContainsKey(item.LCID))
                {
                    this.NumberFormats.Add(item.LCID, numberString);
                }
            }

            // The keys are raised too, so bound selections are read again against the filled
            // lists.
            this.RaisePropertyChanged(() => this.DateFormats);
            this.RaisePropertyChanged(() => this.NumberFormats);

            this.RaisePropertyChanged(() => this.DateFormatKey);
            this.RaisePropertyChanged(() => this.NumberFormatKey);
        }

        private void LoadSettings()
        {
            // Goes through the property, not the field, so the code is mapped, saved and the
            // custom LCIDs are refreshed.
            this.SelectedLanguageValue = new CultureInfo(this.settings.LanguageCode).DisplayName;
        }

        private void SaveSelectedLanguage()
        {
            var value = this.SelectedLanguageValue;

            // Names other than German and English are ignored. Nothing is saved and no status is
            // set when the code is already the stored one.
            if (value.Equals(this.german))
            {
                if (this.settings.LanguageCode != DE_DE_CULTURE)
                {
                    this.settings.LanguageCode = DE_DE_CULTURE;
                    this.settings.Save();
                    
                    this.SetStatusText();
                }
            }
            else if (value.Equals(this.english))
            {
                if (this.settings.LanguageCode != EN_US_CULTURE)
                {
                    this.settings.LanguageCode = EN_US_CULTURE;
                    this.settings.Save();
                    
                    this.SetStatusText();
                }
            }
        }

        private void SetCustormCulture()
        {
            if ((FormatSettingsType)Enum.Parse(typeof(FormatSettingsType), this.settings.FormatType) == FormatSettingsType.Custom)
            {
                // ElementAt maps the stored position to an LCID. For example, with keys
                // enumerating 1031, 1033, 2057, a NumberFormatKey of 1 stores 1033.
                this.settings.NumberCultureLCID = this.NumberFormats.Keys.ToList().ElementAt(this.NumberFormatKey);
                this.settings.DateCultureLCID = this.DateFormats.Keys.ToList().ElementAt(this.DateFormatKey);
                this.settings.Save();
            }
        }

        private void SetInstalledUiCulture()
        {
            var lcid = GetUserDefaultLCID();
            var ci = this.cultures.First(c => c.LCID == lcid);

            // Gives the position of the LCID among the NumberFormats keys; the inner First returns
            // that same key. The same position is used for dates, because both dictionaries are
            // filled from the same culture list with the same duplicate rule.
            var index = this.NumberFormats.Keys.ToList().IndexOf(this.NumberFormats.First(n => n.Key == ci.LCID).Key);

            // These setters save and set the status. The SetCustormCulture call inside them does
            // nothing here, because FormatType is not Custom, so the LCIDs are written directly
            // below.
            this.NumberFormatKey = index;
            this.DateFormatKey = index;

            this.settings.NumberCultureLCID = ci.LCID;
            this.settings.DateCultureLCID = ci.LCID;
            this.settings.Save();
        }

        private void SetSelectedCulture()
        {
            // Culture of the interface language code. Its LCID is located among the format keys
            // the same way as in SetInstalledUiCulture.
            var ci = new CultureInfo(this.settings.LanguageCode);
            var index = this.NumberFormats.Keys.ToList().IndexOf(this.NumberFormats.First(n => n.Key == ci.LCID).Key);

            this.NumberFormatKey = index;
            this.DateFormatKey = index;

            this.settings.NumberCultureLCID = ci.LCID;
            this.settings.DateCultureLCID = ci.LCID;
            this.settings.Save();
        }

        /// <summary>
        /// Set Statustext if it is a different then last statustext
        /// </summary>
        private void SetStatusText()
        {
            // Skipped during construction. Since the label text is fixed, the property changes
            // only the first time after loading.
            if (!this.isConstructing)
            {
                var text = StaticUi.SETTINGS_CHANGED_LABEL_TEXT;
                if (this.StatusText != text)
                {
                    this.StatusText = text;
                }
            }
        }
    }
}
