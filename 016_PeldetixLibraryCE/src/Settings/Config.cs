using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;

namespace Peldetix.Library.CE.Settings
{
    /// <summary>
    /// Basis der Konfiguration einer Firmware. Die Firmware registriert ihre Cfg-Einträge in
    /// ArrConfig; Load liest sie aus dem Abschnitt [CONFIG_GROUP] der Datei CONFIG_FILE
    /// (Zeilen "Schlüssel=Wert"), Save schreibt sie dorthin zurück und lässt andere Abschnitte stehen.
    /// Einträge aus ArrConfigWithDefault, die in der Datei fehlen, werden beim Laden mit ihrem
    /// Standardwert gespeichert.
    /// </summary>
    public abstract class Config
    {
        /// <summary>
        /// Die geladene Konfiguration der laufenden Firmware (von GetInstance der Firmware gesetzt).
        /// </summary>
        public static Config _config;

        /// <summary>
        /// Die geladene Konfiguration (wie _config); die Firmware-Klassen haben ihr eigenes GetInstance.
        /// </summary>
        public static Config GetInstance
        {
            get { return _config; }
        }

        /// <summary>
        /// Gruppen der geladenen und gespeicherten Einträge.
        /// </summary>
        protected List<Cfg[]> ArrConfig = new List<Cfg[]>();

        /// <summary>
        /// Gruppen, deren Standardwerte gespeichert werden, wenn sie in der Datei fehlen.
        /// </summary>
        protected List<Cfg[]> ArrConfigWithDefault = new List<Cfg[]>();

        #region Einträge der Bibliothek
        public CfgString _Language;
        public CfgString _LastVersion;
        public CfgInt32 _UserDateTimeFormat;
        public CfgBool _ActiveSync;
        public CfgColor ColorBackground;
        public CfgColor ColorPanel;
        public CfgColor ColorHeader;
        public CfgColor ColorHeaderText;
        public CfgColor VistaButtonForeColorDisabled;
        public CfgInt32 Printer_USB_Emulation;
        public CfgString Printer_USB_LastName;
        public CfgString Printer_PDF_OutFileName;
        #endregion

        protected Config()
        {
            _Language = new CfgString("Language", "en");
            _LastVersion = new CfgString("LastVersion", "0.0.0.0");
            _UserDateTimeFormat = new CfgInt32("UserDateTimeFormat", 0, 0, DateTimeFormat.AllFormats.Length - 1);
            _ActiveSync = new CfgBool("ActiveSync", true);
            ColorBackground = new CfgColor("ColorBackground", Color.FromArgb(0xD4, 0xD0, 0xC8));
            ColorPanel = new CfgColor("ColorPanel", Color.FromArgb(0xEC, 0xE9, 0xD8));
            ColorHeader = new CfgColor("ColorHeader", Color.FromArgb(0x00, 0x33, 0x66));
            ColorHeaderText = new CfgColor("ColorHeaderText", Color.White);
            VistaButtonForeColorDisabled = new CfgColor("VistaButtonForeColorDisabled", Color.DarkGray);
            Printer_USB_Emulation = new CfgInt32("Printer_USB_Emulation", 0);
            Printer_USB_LastName = new CfgString("Printer_USB_LastName", "");
            Printer_PDF_OutFileName = new CfgString("Printer_PDF_OutFileName", "Report.pdf");

            ArrConfig.Add(new Cfg[] {
                _Language, _LastVersion, _UserDateTimeFormat, _ActiveSync,
                ColorBackground, ColorPanel, ColorHeader, ColorHeaderText, VistaButtonForeColorDisabled,
                Printer_USB_Emulation, Printer_USB_LastName, Printer_PDF_OutFileName });
        }

        #region Von der Firmware bereitgestellt
        /// <summary>Vollständiger Pfad der Konfigurationsdatei.</summary>
        protected abstract string CONFIG_FILE { get; }

        /// <summary>Abschnitt der Firmware in der Konfigurationsdatei.</summary>
        protected abstract string CONFIG_GROUP { get; }

        public abstract string GetLogFileName { get; }
        public abstract string SerialNumber { get; }
        public abstract int iSerialNumber { get; }
        public abstract Version GetApplicationVersion { get; }
        public abstract bool IsEvalBoard { get; }
        public abstract LanguageDefinition[] GetAvailableLanguages();

        /// <summary>Nach dem Einlesen der Einträge (Ports, Kultur).</summary>
        protected virtual void OnLoad() { }

        /// <summary>Gerätespezifische Einstellungen nach dem Laden übernehmen.</summary>
        protected abstract void LoadConfiguration();

        /// <summary>Gerätespezifische Einstellungen vor dem Speichern übernehmen.</summary>
        protected abstract void SafeConfiguration();

        /// <summary>Setzt die Werte der Anwendung zurück.</summary>
        public abstract void ResetValuesApp();

        /// <summary>Anpassungen nach einem Versionswechsel der Firmware.</summary>
        protected abstract void MakesVersionUpdates();
        #endregion

        #region Ports
        public int ComPortDevice { get; set; }
        public int ComPortPC { get; set; }
        public int ComPortPrinter { get; set; }
        public int ComPortUSB { get; set; }
        #endregion

        #region Sprache
        /// <summary>
        /// Kultur der Oberfläche, z. B. "de"; beim Setzen wird die Kultur neu bestimmt.
        /// </summary>
        public string Language
        {
            get { return _Language.Value; }
            set { _Language.Value = value; }
        }

        /// <summary>
        /// Kultur zu Language; eine unbekannte Kultur ergibt die neutrale Kultur.
        /// </summary>
        public CultureInfo Culture
        {
            get
            {
                try
                {
                    return string.IsNullOrEmpty(Language) ? CultureInfo.InvariantCulture : new CultureInfo(Language);
                }
                catch (ArgumentException)
                {
                    return CultureInfo.InvariantCulture;
                }
            }
        }

        /// <summary>
        /// Eine wählbare Sprache: Anzeigename, Kulturname und LCID.
        /// </summary>
        public class LanguageDefinition
        {
            public string Language;
            public string CultureInfo;
            public int LCID;

            public LanguageDefinition(string Language, string CultureInfo, int LCID)
            {
                this.Language = Language;
                this.CultureInfo = CultureInfo;
                this.LCID = LCID;
            }

            public override string ToString()
            {
                return Language;
            }
        }

        /// <summary>
        /// Nimmt die Sprache in die Liste auf, wenn das System die Kultur kennt.
        /// </summary>
        protected bool CheckCultureAvailable(string Language, string Culture, int LCID, List<LanguageDefinition> Languages)
        {
            try
            {
                new CultureInfo(Culture);
            }
            catch (ArgumentException)
            {
                return false;
            }
            Languages.Add(new LanguageDefinition(Language, Culture, LCID));
            return true;
        }
        #endregion

        #region Weitere Werte
        public Version LastVersion
        {
            get
            {
                try { return new Version(_LastVersion.Value); }
                catch { return new Version(0, 0, 0, 0); }
            }
            set { _LastVersion.Value = value.ToString(); }
        }

        public bool ActiveSync
        {
            get { return _ActiveSync.Value; }
            set { _ActiveSync.Value = value; }
        }

        public DateTimeFormat UserDateTimeFormat
        {
            get { return DateTimeFormat.FromIndex(_UserDateTimeFormat.Value); }
        }

        /// <summary>
        /// Seriennummer mit Bindestrich nach den ersten drei Ziffern, z. B. "100123" -> "100-123";
        /// eine Seriennummer, die ihn schon hat ("342-099"), bleibt wie sie ist.
        /// </summary>
        public string SerialNumberDash
        {
            get
            {
                string sn = SerialNumber ?? string.Empty;
                return sn.Length > 3 && sn.IndexOf('-') < 0 ? sn.Substring(0, 3) + "-" + sn.Substring(3) : sn;
            }
        }
        #endregion

        #region Laden und Speichern
        /// <summary>
        /// Liest alle Einträge; fehlende Einträge erhalten ihren Standardwert.
        /// </summary>
        public void Load()
        {
            Dictionary<string, string> values = ReadGroup(CONFIG_FILE, CONFIG_GROUP);
            bool missingDefaults = false;

            foreach (Cfg[] group in ArrConfig)
            {
                foreach (Cfg cfg in group)
                {
                    string s;
                    if (values.TryGetValue(cfg.Key, out s))
                    {
                        cfg.Parse(s);
                    }
                    else
                    {
                        cfg.SetDefault();
                        if (ArrConfigWithDefault.Exists(g => Array.IndexOf(g, cfg) >= 0))
                            missingDefaults = true;
                    }
                }
            }

            OnLoad();
            LoadConfiguration();

            if (LastVersion != GetApplicationVersion)
            {
                MakesVersionUpdates();
                missingDefaults = true;
            }

            if (missingDefaults)
                Save();
        }

        /// <summary>
        /// Schreibt alle Einträge in den eigenen Abschnitt der Datei.
        /// </summary>
        public void Save()
        {
            SafeConfiguration();

            List<string> lines = new List<string>();
            string file = CONFIG_FILE;
            string header = "[" + CONFIG_GROUP + "]";
            if (File.Exists(file))
            {
                bool inOwnGroup = false;
                foreach (string line in File.ReadAllLines(file, Encoding.UTF8))
                {
                    string t = line.Trim();
                    if (t.StartsWith("[") && t.EndsWith("]"))
                        inOwnGroup = t == header;
                    if (!inOwnGroup)
                        lines.Add(line);
                }
            }

            lines.Add(header);
            foreach (Cfg[] group in ArrConfig)
            {
                foreach (Cfg cfg in group)
                    lines.Add(cfg.Key + "=" + cfg.ToString());
            }

            string dir = Path.GetDirectoryName(file);
            if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir))
                Directory.CreateDirectory(dir);
            File.WriteAllLines(file, lines.ToArray(), Encoding.UTF8);
        }

        /// <summary>
        /// Alle Einträge auf ihren Standardwert setzen.
        /// </summary>
        public void SetDefaults()
        {
            foreach (Cfg[] group in ArrConfig)
                foreach (Cfg cfg in group)
                    cfg.SetDefault();
        }

        private static Dictionary<string, string> ReadGroup(string file, string group)
        {
            Dictionary<string, string> values = new Dictionary<string, string>();
            if (!File.Exists(file))
                return values;

            bool inGroup = false;
            foreach (string line in File.ReadAllLines(file, Encoding.UTF8))
            {
                string t = line.Trim();
                if (t.StartsWith("[") && t.EndsWith("]"))
                {
                    inGroup = t == "[" + group + "]";
                    continue;
                }
                if (!inGroup)
                    continue;
                int eq = line.IndexOf('=');
                if (eq <= 0)
                    continue;
                values[line.Substring(0, eq)] = line.Substring(eq + 1);
            }
            return values;
        }
        #endregion
    }
}
