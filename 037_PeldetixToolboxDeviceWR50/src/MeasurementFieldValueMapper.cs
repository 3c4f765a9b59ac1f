using System;
using System.Collections.Generic;
using System.Globalization;

namespace Peldetix.Toolbox.Device.WR50
{
    /// <summary>
    /// Hilfsklasse zum Mappen von Feldern zu Werten
    /// </summary>
    internal struct MeasurementFieldValueMapper
    {
        /// <summary>
        /// Maps each field name to its raw value text. Keys are compared case-sensitively.
        /// </summary>
        private Dictionary<string, string> _Dictionary;

        /// <summary>
        /// Both lines must be wrapped in double quotes, with entries separated by quote, comma,
        /// quote, with or without a space after the comma. The n-th name is paired with the n-th
        /// value.
        /// </summary>
        public MeasurementFieldValueMapper(string field, string values)
        {
            _Dictionary = new Dictionary<string, string>();

            // Aufbereiten der Felder 
            // '"DTM","SN","Range","Mode","Time","R1","R1Value","R1PreValue","R2","R2Value","R2PreValue","I","T1","T2"'
            field = field.Trim();           // Entfernen Leerzeichen am Anfang und am Ende
            // A null line throws on Trim. A trimmed line shorter than two characters makes
            // Substring throw ArgumentOutOfRangeException.
            field = field.Substring(1, field.Length - 2);       // Entfernen 1. und letztes Zeichen (hochkommas)
            // Only the quote-comma-quote sequence (with or without a space after the comma) is a
            // separator, so commas inside a value, such as the decimal comma in "11,04", survive
            // the split. Example: "a", "b,1" or "a","b,1" becomes a\0b,1 and splits into a and b,1.
            field = field.Replace(@""", """, "\0").Replace(@""",""", "\0");             // Ersetzen nach aussen "," Zeichen (mit Null-Zeichen damit es nicht als Separation zu anderen "" interpretiert wird)
            string[] fields = field.Split('\0');      // Split  an nach aussen "," Zeichen

            // Aufbereiten der Feldwerte 
            // '"2007-10-28 20:55:28","100001","14,0 Ohm","R<","20:36:14","11,04Ω","11,04Ω","11,01Ω","2,00u","2,019Ω","1,999Ω","-5u","23,3 C","23,4 C"   '
            values = values.Trim();         // Entfernen Leerzeichen am Anfang und am Ende
            values = values.Substring(1, values.Length - 2);     // Entfernen 1. und letztes Zeichen (hochkommas)
            values = values.Replace(@""", """, "\0").Replace(@""",""", "\0");            // Ersetzen nach aussen "," Zeichen (mit Null-Zeichen damit es nicht als Separation zu anderen "" interpretiert wird)

            // Split der Werte an den einzelnen Nach-Aussen-Kommata
            string[] valuess = values.Split('\0');


            // Fehler prüfen
            if (fields.Length != valuess.Length)
            {
                // A count mismatch means the value line does not belong to the field line, so
                // nothing is mapped.
                throw new ArgumentException(@"Feldbeschreibungen und Werte weisen unterschiedliche Anzahl auf.");
            }

            // Aufbereitete Arrays in die Dictionary uebernehmen
            for (int nIndex = 0; nIndex < fields.Length; nIndex++)
            {
                // A field name that appears twice makes Dictionary.Add throw ArgumentException.
                _Dictionary.Add(fields[nIndex], valuess[nIndex]);
            }
        }


        public bool HasValue(string fieldName)
        {
            return _Dictionary.ContainsKey(fieldName);
        }


        public string GetValueAsString(string fieldName)
        {
            return _Dictionary[fieldName];
        }

        public DateTime GetValueAsDateTime(string fieldName)
        {
            // Dates are parsed with en-US rules, regardless of the machine culture.
            return Convert.ToDateTime(_Dictionary[fieldName], CultureInfo.GetCultureInfo("en-US"));
        }

        public bool GetValueAsBool(string fieldName)
        {
            return Convert.ToBoolean(_Dictionary[fieldName]);
        }

        public float GetValueAsFloat(string fieldName)
        {
            // Parsed with de-CH rules. A value carrying a unit, such as "14,0 Ohm", makes
            // Convert.ToSingle throw FormatException, so float fields must hold a bare number.
            return Convert.ToSingle(_Dictionary[fieldName], CultureInfo.GetCultureInfo("de-CH"));
        }
    }
}
