using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml.Linq;

namespace Peldetix.Toolbox.Reports.Library
{
    /// <summary>
    /// Settings kept as key/value pairs in an XML file (&lt;Configuration&gt;&lt;Value Key="..."&gt;...&lt;/Value&gt;).
    /// Values are written with the invariant culture; a missing or unreadable value gives the
    /// default the caller passes.
    /// </summary>
    public class Configuration
    {
        private readonly string _path;
        private readonly Dictionary<string, string> _values = new Dictionary<string, string>();

        public Configuration(string path)
        {
            _path = path;
        }

        /// <summary>
        /// Reads the file; false when it is missing or not readable (the values are then empty).
        /// </summary>
        public bool Load()
        {
            _values.Clear();
            try
            {
                using (FileStream stream = File.OpenRead(_path))
                {
                    foreach (XElement value in XDocument.Load(stream).Root.Elements("Value"))
                    {
                        _values[(string)value.Attribute("Key")] = value.Value;
                    }
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public void Save()
        {
            XElement root = new XElement("Configuration");
            foreach (KeyValuePair<string, string> value in _values)
            {
                root.Add(new XElement("Value", new XAttribute("Key", value.Key), value.Value));
            }
            using (FileStream stream = File.Create(_path))
            {
                new XDocument(root).Save(stream);
            }
        }

        public void SetValue(string key, object value)
        {
            _values[key] = Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        public string GetValueAsString(string key, string defaultValue)
        {
            string value;
            return _values.TryGetValue(key, out value) ? value : defaultValue;
        }

        public bool GetValueAsBool(string key, bool defaultValue)
        {
            bool result;
            return bool.TryParse(GetValueAsString(key, null), out result) ? result : defaultValue;
        }

        public float GetValueAsFloat(string key, float defaultValue)
        {
            float result;
            return float.TryParse(GetValueAsString(key, null), NumberStyles.Float, CultureInfo.InvariantCulture, out result) ? result : defaultValue;
        }

        public int GetValueAsInt(string key, int defaultValue)
        {
            int result;
            return int.TryParse(GetValueAsString(key, null), NumberStyles.Integer, CultureInfo.InvariantCulture, out result) ? result : defaultValue;
        }
    }
}
