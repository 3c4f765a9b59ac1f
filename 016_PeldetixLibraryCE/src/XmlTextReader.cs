using System;
using System.Data;
using System.Globalization;
using System.IO;

namespace Peldetix.Library.CE
{
    /// <summary>
    /// Vorwärts lesender XML-Leser für die Messdateien der Geräte: springt zum nächsten Element
    /// eines Namens und kopiert dessen Text in eine Spalte einer DataRow.
    /// </summary>
    public class XmlTextReader : System.Xml.XmlTextReader
    {
        public XmlTextReader(string fileName) : base(fileName)
        {
            WhitespaceHandling = System.Xml.WhitespaceHandling.None;
        }

        public XmlTextReader(Stream stream) : base(stream)
        {
            WhitespaceHandling = System.Xml.WhitespaceHandling.None;
        }

        public XmlTextReader(TextReader reader) : base(reader)
        {
            WhitespaceHandling = System.Xml.WhitespaceHandling.None;
        }

        /// <summary>
        /// Liest vorwärts bis zum nächsten Start-Element name; false am Dateiende.
        /// </summary>
        public bool MoveToStartElement(string name)
        {
            while (Read())
            {
                if (NodeType == System.Xml.XmlNodeType.Element && LocalName == name)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Liest vorwärts bis zum Element name und schreibt dessen Text, umgewandelt in den Typ der
        /// Spalte, in row[name]. Fehlt das Element, bleibt die Spalte unverändert (false).
        /// </summary>
        public bool CopyValueToDataRowColumn(DataRow row, string name)
        {
            return CopyValueToDataRowColumn(row, name, name);
        }

        public bool CopyValueToDataRowColumn(DataRow row, string elementName, string columnName)
        {
            if (!MoveToStartElement(elementName))
                return false;
            string text = IsEmptyElement ? string.Empty : ReadString();
            DataColumn col = row.Table.Columns[columnName];
            if (col == null)
                return false;
            if (text.Length == 0 && col.DataType != typeof(string))
            {
                row[col] = DBNull.Value;
                return true;
            }
            row[col] = GetType(col.DataType, text);
            return true;
        }

        /// <summary>
        /// Wandelt den Text einer Datei (invariante Kultur, Datum im XML-Format) in type um.
        /// </summary>
        public static object GetType(Type type, string value)
        {
            if (type == typeof(string))
                return value;
            if (value == null)
                return DBNull.Value;
            value = value.Trim();
            if (type == typeof(DateTime))
            {
                DateTime dt;
                if (DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out dt))
                    return dt;
                return System.Xml.XmlConvert.ToDateTime(value, System.Xml.XmlDateTimeSerializationMode.RoundtripKind);
            }
            if (type == typeof(bool))
            {
                if (value == "1") return true;
                if (value == "0") return false;
                return bool.Parse(value);
            }
            if (type == typeof(TimeSpan))
                return System.Xml.XmlConvert.ToTimeSpan(value);
            if (type == typeof(Guid))
                return new Guid(value);
            if (type.IsEnum)
                return Enum.Parse(type, value, true);
            return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }
    }
}
