using Peldetix.Library.CE.Controls.SIPTR;

namespace Peldetix.Library.CE.Controls
{
    /// <summary>
    /// Kurzformen der Eingabefenster (Namen der TR-Firmware): Text über TextInput, Zahlen über
    /// NumericInput. Jede Methode öffnet das Fenster modal und liefert den eingegebenen Text
    /// (bei Abbruch den alten).
    /// </summary>
    public static class SIP
    {
        public static string InputText(string title, string text)
        {
            return TextInput.Input(title, text);
        }

        public static string InputText(string title, string text, SipEnums.eLayout layout)
        {
            return TextInput.Input(title, text, layout);
        }

        /// <summary>
        /// Text mit höchstens maxLength Zeichen (längere Eingaben werden abgeschnitten).
        /// </summary>
        public static string InputText(string title, string text, int maxLength)
        {
            string s = TextInput.Input(title, text);
            if (s != null && maxLength > 0 && s.Length > maxLength)
                s = s.Substring(0, maxLength);
            return s;
        }

        /// <summary>
        /// Texteingabe mit Rückmeldung: true bei Abbruch (text bleibt), false bei OK (text ist die Eingabe).
        /// </summary>
        public static bool InputText(string title, ref string text)
        {
            string s = TextInput.Input(title, text);
            if (TextInput.LastDialogResult != System.Windows.Forms.DialogResult.OK)
                return true;
            text = s;
            return false;
        }

        public static string InputNumeric(string title, string text)
        {
            return NumericInput.Input(title, text);
        }

        public static string InputNumeric(string title, string text, float lowerLimit, float upperLimit)
        {
            return NumericInput.Input(title, text, lowerLimit, upperLimit);
        }

        public static string InputNumeric(string title, string text, bool forceInteger, SipEnums.eNegPos posNeg)
        {
            return NumericInput.Input(title, text, forceInteger, posNeg);
        }
    }
}
