using System;

namespace Peldetix.Device.Driver.TR.Format
{
    /// <summary>
    /// Definiert ein Format für die Ausgabe skalierter Zahlen mit Einheiten
    /// </summary>
    public class FormatUnit
    {
        #region Subklassen

        /// <summary>
        /// Beschreibt ein Formatierungsstring, eine obere Begrenzung sowie einem Faktor der für den Prefix (Einheit) verwendet wird.
        /// </summary>
        public class FormatInfo
        {
            /// <summary>
            /// Formatierung eines positiven Wertes
            /// </summary>
            public string FmtPos;
            /// <summary>
            /// Formatierung eines negativen Wertes
            /// </summary>
            public string FmtNeg;
            /// <summary>
            /// Obere Limite für diese Formatierung
            /// </summary>
            public float UpLim;
            /// <summary>
            /// Faktor für den Prefix (Einheit)
            /// </summary>
            public float Fak1e3;
            /// <summary>
            /// Konstruktor. 
            /// </summary>
            /// <param name="UpLim">Obere Begrenzung</param>
            /// <param name="Fmt">Formatierungsstring</param>
            public FormatInfo(float UpLim, string Fmt) : this(UpLim, Fmt, Fmt, 1) { }
            /// <summary>
            /// Konstruktor. 
            /// </summary>
            /// <param name="UpLim">Obere Begrenzung</param>
            /// <param name="Fmt">Formatierungsstring</param>
            /// <param name="Fak1e3">Einheit</param>
            public FormatInfo(float UpLim, string Fmt, float Fak1e3) : this(UpLim, Fmt, Fmt, Fak1e3) { }
            /// <summary>
            /// Konstruktor. 
            /// </summary>
            /// <param name="UpLim">Obere Begrenzung</param>
            /// <param name="FmtPos">Positives Format</param>
            /// <param name="FmtNeg">Negatives Format</param>
            /// <param name="Fak1e3">Einheit</param>
            public FormatInfo(float UpLim, string FmtPos, string FmtNeg, float Fak1e3)
            {
                this.FmtPos = FmtPos;
                this.FmtNeg = FmtNeg;
                this.UpLim = UpLim;
                this.Fak1e3 = Fak1e3;
            }
        }
        #endregion
        #region Felder
        /// <summary>Formatierung</summary>
        public FormatInfo[] FmtInf;
        /// <summary>Einheit, mit Limit geliefert von Basis-Format-Info</summary>
        public string Unit1;
        /// <summary>Einheit, mit Limit geliefert von Basis-Format-Info</summary>
        public string Unit2;
        /// <summary>Einheit für darüberliegende Werte</summary>
        public string Unit3;
        /// <summary>Name des Formats</summary>
        public string Name;
        /// <summary>
        /// Wert bis zu dem die FormatInfo verwendet wird
        /// </summary>
        public float ValMax;
        #endregion
        #region Konstruktoren
        /// <summary>
        /// Konstruktor. Mit Einheit in der FormatInfo
        /// <see cref="FormatInfo.UpLim"/>
        /// </summary>
        /// <param name="typ">Name</param>
        /// <param name="fi">Formatierung</param>
        public FormatUnit(string typ, FormatInfo[] fi) : this(typ, fi, "", "", "", float.MaxValue) { }
        /// <summary>
        /// Konstruktor. Mit Wertebegrenzung. Für Verhältnis.
        /// <see cref="FormatInfo.UpLim"/>
        /// <see cref="FormatUnit.ValMax"/>
        /// </summary>
        /// <param name="typ">Name</param>
        /// <param name="fi">Formatierung</param>
        public FormatUnit(string typ, FormatInfo[] fi, float MaxVal) : this(typ, fi, "", "", "", MaxVal) { }
        /// <summary>
        /// Konstruktor. Mit nur einer Einheit
        /// <see cref="FormatUnit.Unit1"/>
        /// </summary>
        /// <param name="typ">Name</param>
        /// <param name="fi">Formatierung</param>
        /// <param name="Unit">Einheit</param>
        public FormatUnit(string typ, FormatInfo[] fi, string Unit) : this(typ, fi, Unit, Unit, Unit, float.MaxValue) { }
        /// <summary>
        /// Konstruktor. Mit allen Parametern
        /// <see cref="FormatInfo.UpLim"/>
        /// <see cref="FormatUnit.Unit1"/>
        /// <see cref="FormatUnit.Unit2"/>
        /// <see cref="FormatUnit.Unit3"/>
        /// <see cref="FormatUnit.ValMax"/>
        /// </summary>
        /// <param name="typ">Name</param>
        /// <param name="fi">Formatierung</param>
        /// <param name="Unit">Einheit</param>
        /// <param name="Unit2">Einheit</param>
        /// <param name="Unit3">Einheit</param>
        /// <param name="ValMax">Wertebegrenzung</param>
        public FormatUnit(string typ, FormatInfo[] fi, string Unit, string Unit2, string Unit3, float ValMax)
        {
            Name = typ;
            FmtInf = fi;
            Unit1 = Unit;
            this.Unit2 = Unit2;
            this.Unit3 = Unit3;
            this.ValMax = ValMax;
        }
        #endregion
        #region Methoden
        /// <summary>
        /// Bildet einen String nach Formatierung
        /// </summary>
        /// <param name="f">Zahl</param>
        /// <param name="ShowUnit">Einheit ausgeben</param>
        /// <returns>String</returns>
        public string Format(float f, bool ShowUnit)
        {
            if (ShowUnit)
            {
                return FormatValUnit(f);
            }
            return Format(f);
        }
        /// <summary>
        /// Bildet einen String nach Formatierung
        /// </summary>
        /// <param name="f">Zahl</param>
        /// <returns>String</returns>
        public string Format(float f)
        {
            return FormatValUnit(f, "", "", "");
        }

        /// <summary>
        /// Bildet einen String mit Einheit
        /// </summary>
        /// <param name="f">Zahl</param>
        /// <returns>String</returns>
        public string FormatValUnit(float f)
        {
            return FormatValUnit(f, Unit1, Unit2, Unit3);
        }

        /// <summary>
        /// Bildet einen String mit optionaler Einheit
        /// </summary>
        /// <param name="f">Zahl</param>
        /// <param name="Unit1">Einheit</param>
        /// <param name="Unit2">Einheit</param>
        /// <param name="Unit3">Einheit</param>
        /// <returns>String</returns>
        public string FormatValUnit(float f, string Unit1, string Unit2, string Unit3)
        {
            // Selection uses the magnitude, so negative values pick the same FormatInfo entry as
            // positive ones.
            var abs = Math.Abs(f);

            //Standard ist das Letzte - und wenn die Zahl ungültig ist
            FormatInfo fmt = FmtInf[FmtInf.Length - 1];

            // FmtInf must be in ascending UpLim order; the first entry with abs below UpLim wins.
            // Values at or above ValMax, and NaN, use the last entry and are not scaled.
            if (abs < ValMax) //if valmax==0 => stimmt das Ergebnis nicht
            {
                foreach (FormatInfo fi in FmtInf)
                {
                    if (abs < fi.UpLim)
                    {
                        fmt = fi;
                        break;
                    }
                }
                if (fmt.Fak1e3 != 1)
                {
                    // For example, with an entry (UpLim 1, "{0:0.00} m{1}", Fak1e3 1000) and a
                    // value of 0.0123, the output is "12.30 m" followed by Unit1.
                    f *= fmt.Fak1e3;
                }
            }
            // The format string gets the scaled value as {0} and the units as {1} to {3}. The
            // negative format is chosen from the sign after scaling.
            return String.Format((f < 0) ? fmt.FmtNeg : fmt.FmtPos, f, Unit1, Unit2, Unit3);
        }
        #endregion
    }
}
