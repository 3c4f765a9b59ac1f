/*
 * Turns a float measurement into text by picking a format entry from an ordered table according to
 * the value's magnitude. It can scale the value by the entry's factor before passing it, together
 * with up to three unit strings, to String.Format. The table is searched for the first entry whose
 * upper limit exceeds the absolute value, and the last entry is the fallback. Values whose
 * magnitude reaches ValMax skip both the search and the scaling.
 */
using System;

namespace Peldetix.Device.Driver.CAPO.Format
{
    /// <summary>
    /// Format Einheit ist für formatierung der Messwerte nach gegebenen Regeln zuständig
    /// </summary>
    public class FormatUnit
    {
        public FormatInfo[] FmtInf;
        public string Name;
        public string Unit1, Unit2, Unit3;
        public float ValMax;

        public class FormatInfo
        {
            public string FmtPos;
            public string FmtNeg;
            public float UpLim;
            public float Fak1e3;
            /// <summary>
            /// The shorter constructors use the same format for negative values and a factor of 1,
            /// which means no scaling.
            /// </summary>
            public FormatInfo(float UpLim, string Fmt) : this(UpLim, Fmt, Fmt, 1) { }
            public FormatInfo(float UpLim, string Fmt, float Fak1e3) : this(UpLim, Fmt, Fmt, Fak1e3) { }
            public FormatInfo(float UpLim, string FmtPos, string FmtNeg, float Fak1e3)
            {
                this.FmtPos = FmtPos;
                this.FmtNeg = FmtNeg;
                this.UpLim = UpLim;
                this.Fak1e3 = Fak1e3;
            }
        }

        /// <summary>
        /// Without a ValMax argument the limit is Single.MaxValue, so every finite value goes
        /// through the table search; the units default to empty strings.
        /// </summary>
        public FormatUnit(string typ, FormatInfo[] fi) : this(typ, fi, "", "", "", Single.MaxValue) { }
        public FormatUnit(string typ, FormatInfo[] fi, float MaxVal) : this(typ, fi, "", "", "", MaxVal) { }
        public FormatUnit(string typ, FormatInfo[] fi, string Unit) : this(typ, fi, Unit, Unit, Unit, Single.MaxValue) { }
        public FormatUnit(string typ, FormatInfo[] fi, string Unit, string Unit2, string Unit3, float ValMax)
        {
            Name = typ;
            FmtInf = fi;
            Unit1 = Unit;
            this.Unit2 = Unit2;
            this.Unit3 = Unit3;
            this.ValMax = ValMax;
        }
        public string Format(float f, bool ShowUnit)
        {
            if (ShowUnit)
                return FormatValUnit(f);
            else
                return Format(f);
        }
        public string Format(float f)
        {
            return FormatValUnit(f, "", "", "");
        }
        public string FormatValUnit(float f)
        {
            return FormatValUnit(f, Unit1, Unit2, Unit3);
        }
        public string FormatValUnit(float f, string Unit1, string Unit2, string Unit3)
        {
            float af = Math.Abs(f);
            // The last entry is the default whenever no UpLim is above the magnitude or the
            // magnitude is at least ValMax; an empty FmtInf array throws here.
            FormatInfo fi = FmtInf[FmtInf.Length - 1];

            if (af < ValMax)
            {
                // The first entry with a matching limit wins, so the entries are meant to be in
                // ascending UpLim order.
                foreach (FormatInfo f2 in FmtInf)
                {
                    if (af < f2.UpLim)
                    {
                        fi = f2;
                        break;
                    }
                }
                if (fi.Fak1e3 != 1)
                    f *= fi.Fak1e3;
            }

            // The sign is tested after scaling. Placeholders {0} to {3} are the value and the
            // three units. Example: f = 0.5 with an entry (UpLim 1, factor 1000) gives 500,
            // formatted with FmtPos.
            return String.Format((f < 0) ? fi.FmtNeg : fi.FmtPos, f, Unit1, Unit2, Unit3);
        }
    }
}
