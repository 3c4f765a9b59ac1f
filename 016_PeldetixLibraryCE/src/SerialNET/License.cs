using System;

namespace SerialNET
{
    /// <summary>
    /// Lizenz der SerialNET-Bibliothek. Der Schlüssel wird vor dem ersten Port gesetzt
    /// (SerialPortStandardProvider.Init); Port.Enabled prüft ihn mit IsStandard.
    /// Das Prüfverfahren des Herstellers liegt hier nicht vor: kein Schlüssel gilt als gültig,
    /// die Prüfung verweigert jeden Port.
    /// </summary>
    public class License
    {
        private static string s_key;

        public string LicenseKey
        {
            get { return s_key; }
            set { s_key = value; }
        }

        /// <summary>
        /// Wirft, wenn keine gültige Standard-Lizenz vorliegt.
        /// </summary>
        internal static void IsStandard()
        {
            if (!IsValidKey(s_key))
                throw new Exception("SerialNET: no valid license key");
        }

        /// <summary>
        /// Prüft die Pro-Lizenz (virtuelle Ports); wirft ohne gültigen Schlüssel.
        /// </summary>
        internal static bool IsPro()
        {
            if (!IsValidKey(s_key))
                throw new Exception("SerialNET: no valid Pro license key");
            return true;
        }

        private static bool IsValidKey(string key)
        {
            // Es ist kein Verfahren vorhanden, mit dem ein Schlüssel bestätigt werden könnte.
            return false;
        }
    }
}
