using System;
using System.Globalization;
using Microsoft.Win32;

namespace Peldetix.Toolbox.Library
{
    /// <summary>
    /// Settings of the old Toolbox and its add-ins, kept per section under
    /// HKEY_CURRENT_USER\Software\Peldetix\Toolbox. A value that is missing or cannot be read gives
    /// the default of its type.
    /// </summary>
    public class Config
    {
        private const string ROOT_KEY = @"Software\Peldetix\Toolbox";

        private static readonly object syncRoot = new object();
        private static Config instance;

        private Config()
        {
        }

        public static Config GetInstance()
        {
            lock (syncRoot)
            {
                return instance ?? (instance = new Config());
            }
        }

        public string GetValueAsString(string section, string name)
        {
            return Convert.ToString(GetValue(section, name) ?? string.Empty, CultureInfo.InvariantCulture);
        }

        public int GetValueAsInteger(string section, string name)
        {
            int result;
            return int.TryParse(GetValueAsString(section, name), NumberStyles.Integer, CultureInfo.InvariantCulture, out result) ? result : 0;
        }

        /// <summary>
        /// The stored text, or the default when the value is missing.
        /// </summary>
        public string GetValueAsString(string section, string name, string defaultValue)
        {
            object value = GetValue(section, name);
            return value == null ? defaultValue : Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        public float GetValueAsFloat(string section, string name, float defaultValue)
        {
            float result;
            return float.TryParse(GetValueAsString(section, name), NumberStyles.Float, CultureInfo.InvariantCulture, out result) ? result : defaultValue;
        }

        /// <summary>
        /// A list stored by SetValue; null when there is none.
        /// </summary>
        public System.Collections.Specialized.StringCollection GetValueAsArrayList(string section, string name)
        {
            string[] values = GetValue(section, name) as string[];
            if (values == null)
                return null;
            var list = new System.Collections.Specialized.StringCollection();
            list.AddRange(values);
            return list;
        }

        public bool GetValueAsBoolean(string section, string name)
        {
            return GetValueAsBoolean(section, name, false);
        }

        public bool GetValueAsBoolean(string section, string name, bool defaultValue)
        {
            bool result;
            return bool.TryParse(GetValueAsString(section, name), out result) ? result : defaultValue;
        }

        /// <summary>
        /// Stores the value as invariant text; a list of texts is stored as a list.
        /// </summary>
        public void SetValue(string section, string name, object value)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(ROOT_KEY + "\\" + section))
            {
                var list = value as System.Collections.Specialized.StringCollection;
                if (list != null)
                {
                    string[] values = new string[list.Count];
                    list.CopyTo(values, 0);
                    key.SetValue(name, values, RegistryValueKind.MultiString);
                    return;
                }
                key.SetValue(name, Convert.ToString(value, CultureInfo.InvariantCulture) ?? string.Empty);
            }
        }

        /// <summary>
        /// Deletes all settings.
        /// </summary>
        public void Reset()
        {
            Registry.CurrentUser.DeleteSubKeyTree(ROOT_KEY, false);
        }

        private static object GetValue(string section, string name)
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(ROOT_KEY + "\\" + section))
            {
                return key?.GetValue(name);
            }
        }
    }
}
