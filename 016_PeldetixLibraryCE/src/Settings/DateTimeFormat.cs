/*
 * Pairs a date pattern with a time pattern and formats DateTime values with them under the
 * invariant culture, so month names and separators do not follow the device language. AllFormats
 * is the fixed choice list, and a position in it is the number kept in the configuration. IndexOf
 * and FromIndex convert between format and position, and both fall back to position 0.
 * DefaultFormat reads the loaded configuration once Config._config is set and uses its own field
 * only before that.
 */
using System;
using System.Globalization;

using Peldetix.Library.CE.Settings;

namespace Peldetix.Library.CE
{
    /// <summary>
    /// Ein Datums-/Zeitformat der Anzeige. AllFormats ist die Auswahlliste; DefaultFormat ist das
    /// Format der Anwendung und wird in der Konfiguration (Config._UserDateTimeFormat) gehalten.
    /// </summary>
    public class DateTimeFormat
    {
        public readonly string fmtDate;
        public readonly string fmtTime;

        public DateTimeFormat(string fmtDate, string fmtTime)
        {
            this.fmtDate = fmtDate;
            this.fmtTime = fmtTime;
        }

        public string fmtDateTime
        {
            get { return fmtDate + " " + fmtTime; }
        }

        /// <summary>
        /// 24-Stunden-Anzeige (kein AM/PM-Kennzeichen im Zeitformat).
        /// </summary>
        public bool is24h
        {
            // Only the lowercase t of the AM/PM designator counts, so the "hh:mm:ss tt" entry
            // gives false and the other entries give true.
            get { return !fmtTime.Contains("t"); }
        }

        public static readonly DateTimeFormat[] AllFormats = new DateTimeFormat[]
        {
            new DateTimeFormat("dd.MM.yyyy", "HH:mm:ss"),
            new DateTimeFormat("MM/dd/yyyy", "hh:mm:ss tt"),
            new DateTimeFormat("dd/MM/yyyy", "HH:mm:ss"),
            new DateTimeFormat("yyyy-MM-dd", "HH:mm:ss"),
        };

        /// <summary>
        /// Read only while no configuration is loaded; once Config._config is set, the getter
        /// ignores it.
        /// </summary>
        private static DateTimeFormat _defaultFormat = AllFormats[0];

        /// <summary>
        /// Format der Anwendung: aus der Konfiguration, sobald eine geladen ist.
        /// </summary>
        public static DateTimeFormat DefaultFormat
        {
            get
            {
                if (Config._config != null)
                    return Config._config.UserDateTimeFormat;
                return _defaultFormat;
            }
            set
            {
                if (value == null)
                    return;
                _defaultFormat = value;
                // Writes the position back so that Config.Save stores the choice; a format that is
                // not in AllFormats is stored as 0.
                if (Config._config != null)
                    Config._config._UserDateTimeFormat.Value = IndexOf(value);
            }
        }

        /// <summary>
        /// Position in AllFormats, 0 wenn nicht enthalten.
        /// </summary>
        public static int IndexOf(DateTimeFormat fmt)
        {
            // Array.IndexOf compares references because Equals is not overridden, so a new
            // DateTimeFormat with the same patterns as an entry still maps to 0.
            int i = Array.IndexOf(AllFormats, fmt);
            return i < 0 ? 0 : i;
        }

        public static DateTimeFormat FromIndex(int index)
        {
            // Covers indexes from an edited configuration file; for example, 7 gives the first
            // entry, "dd.MM.yyyy HH:mm:ss".
            if (index < 0 || index >= AllFormats.Length)
                return AllFormats[0];
            return AllFormats[index];
        }

        public string ToStringDate(DateTime dt)
        {
            return dt.ToString(fmtDate, CultureInfo.InvariantCulture);
        }

        public string ToStringTime(DateTime dt)
        {
            return dt.ToString(fmtTime, CultureInfo.InvariantCulture);
        }

        public string ToStringDateTime(DateTime dt)
        {
            return dt.ToString(fmtDateTime, CultureInfo.InvariantCulture);
        }

        public override string ToString()
        {
            return fmtDateTime;
        }
    }
}
