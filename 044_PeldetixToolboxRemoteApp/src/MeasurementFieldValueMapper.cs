using System;
using System.Collections.Generic;

namespace Peldetix.Toolbox.RemoteApp
{
    /// <summary>
    /// Einfacher Konverter, für die Werte einzelner Felder, welche vom TR MK geliefert wurden
    /// </summary>
    internal struct MeasurementFieldValueMapper
    {
        #region Variables

        private Dictionary<String, String> _Dictionary;

        #endregion

        /// <summary>
        /// Erstellt den Konverter anhand der einzelnen Feld- und Wertebeschreibungen
        /// </summary>
        /// <param name="field">Feldbeschreibung</param>
        /// <param name="values">Werte der Felder</param>
        public MeasurementFieldValueMapper(String field, String values)
        {
            // Both lines must look like "A", "B", "C" or "A","B","C". The outer quotes are cut off,
            // and only quote, comma, quote splits, with or without a space after the comma.
            // Example: "A", "B" or "A","B" becomes A and B.
            this._Dictionary = new Dictionary<string, string>();
            field = field.Trim();
            // A line shorter than two characters after trimming makes Substring throw
            // ArgumentOutOfRangeException.
            field = field.Substring(1, field.Length - 2);
            field = field.Replace("\", \"", "\x0").Replace("\",\"", "\x0");
            String[] columns = field.Split(new char[] { '\x0' });

            values = values.Trim();
            values = values.Substring(1, values.Length - 2);
            // A value that itself contains quote, comma, quote is split there too.
            values = values.Replace("\", \"", "\x0").Replace("\",\"", "\x0");
            String[] fields = values.Split(new char[] { '\x0' });

            // Differing counts throw here, and a repeated field name makes Add throw
            // ArgumentException.
            if (columns.Length != fields.Length)
            {
                throw new ArgumentException("Feldbeschreibungen und Werte weisen unterschiedliche Anzahl auf.");
            }

            for (int i = 0; i < columns.Length; i++)
            {
                this._Dictionary.Add(columns[i], fields[i]);
            }
        }

        /// <summary>
        /// Überprüft, ob ein bestimmter Feldname beschrieben wurde
        /// </summary>
        /// <param name="fieldName">Name des abzufragenden Feldes</param>
        /// <returns>True, wenn das Feld beschrieben wurde</returns>
        public Boolean HasValue(String fieldName)
        {
            return this._Dictionary.ContainsKey(fieldName);
        }

        /// <summary>
        /// Fragt den Wert eines Feldes als Zeichenkette ab
        /// </summary>
        /// <param name="fieldName">Feldname</param>
        /// <returns>Wert des Feldes als Zeichenkette</returns>
        public String GetValueAsString(String fieldName)
        {
            // Throws KeyNotFoundException for an unknown name, so callers check HasValue first.
            return this._Dictionary[fieldName];
        }

        /// <summary>
        /// Fragt den Wert eines Feldes als Datums- und Zeitwert ab
        /// </summary>
        /// <param name="fieldName">Feldname</param>
        /// <returns>Wert des Feldes als Datums- und Zeitwert</returns>
        public DateTime GetValueAsDateTime(String fieldName)
        {
            // Dates are parsed with en-US rules, independent of the machine culture.
            return Convert.ToDateTime(this._Dictionary[fieldName], System.Globalization.CultureInfo.GetCultureInfo("en-US"));
        }

        /// <summary>
        /// Fragt den Wert eines Feldes als Boolschen Wert ab
        /// </summary>
        /// <param name="fieldName">Feldname</param>
        /// <returns>Wert des Feldes als Boolschen Wert</returns>
        public Boolean GetValueAsBool(String fieldName)
        {
            return Convert.ToBoolean(this._Dictionary[fieldName]);
        }

        /// <summary>
        /// Fragt den Wert eines Feldes als Fliesskommawert ab
        /// </summary>
        /// <param name="fieldName">Feldname</param>
        /// <returns>Wert des Feldes als Fliesskommawert</returns>
        public Single GetValueAsFloat(String fieldName)
        {
            // Numbers use de-CH rules, matching the culture used for export.
            return Convert.ToSingle(this._Dictionary[fieldName], System.Globalization.CultureInfo.GetCultureInfo("de-CH"));
        }
    }
}
