using System;

namespace Peldetix.Library.CE.Controls
{
    /// <summary>
    /// Aufzählungen der Eingabe (TextBox2, TextInput, NumericInput). Die weiteren Namen sind die
    /// Namen, unter denen die Firmwares dieselben Werte verwenden.
    /// </summary>
    public static class SipEnums
    {
        /// <summary>
        /// Prüfung des eingegebenen Textes.
        /// </summary>
        public enum eValidation
        {
            None = 0,
            /// <summary>Freier Text (Tastatur TextInput).</summary>
            Text,
            /// <summary>Zahl mit Nachkommastellen.</summary>
            Numeric,
            /// <summary>Ganze Zahl.</summary>
            NumericInt,
            /// <summary>Zahl mit Einheit (SIPNumericUnits).</summary>
            NumericUnit,
            /// <summary>Nennwert (Faktor für die Anzeige).</summary>
            NumericNom,
            /// <summary>Nennspannung.</summary>
            NumericNomVolt,
            /// <summary>Zahl innerhalb der Grenzen.</summary>
            NumericLimits,
            /// <summary>Zahl innerhalb der Grenzen oder leer.</summary>
            NumericLimitsOrEmpty,
            /// <summary>Text mit der Belegung der Sonderzeichen.</summary>
            TextNumeric,

            ALL = Text,
            All = Text,
            STANDARD = Text,
            Char = Text,
            AlfaOrNumberFreeText = Text,
            AlfaOrNumberWithSpecChar = Text,
            NUMERIC = Numeric,
            Num = Numeric,
            Number = Numeric,
            NumberAllowed = Numeric,
            Double = Numeric,
            Float = Numeric,
            SignedWithDecimals = Numeric,
            Int = NumericInt,
            Integer = NumericInt,
            NumberInts = NumericInt,
        }

        /// <summary>
        /// Erlaubtes Vorzeichen; nur bei PosNeg werden Unter- und Obergrenze geprüft.
        /// </summary>
        public enum eNegPos
        {
            Pos = 0,
            Neg,
            PosNeg,

            Positive = Pos,
            posOnly = Pos,
            neg = Neg,
            NegativeAllowed = PosNeg,
            nFormalOnly = PosNeg,
            Both = PosNeg,
            neg_pos = PosNeg,
        }

        /// <summary>
        /// Tastaturbelegung von TextInput (Index in KeyboardLayouts).
        /// </summary>
        public enum eLayout
        {
            CharsLower = 0,
            CharsUpper = 1,
            CharsSpecial = 2,
            AlphaNumeric = CharsLower,
        }
    }
}
