/*
 * Formats a value from a table of FormatInfo rows sorted by rising UpLim. FormatValUnit uses the
 * first row whose UpLim exceeds the magnitude, applies its Fak1e3 factor, and fills {0} with the
 * value and {1} to {3} with unit strings. Format(float) passes empty units, while
 * FormatValUnit(float) uses the stored ones.
 */
using System;

namespace Peldetix.Device.Driver.CAPO.Format
{
    public class FormatUnit
    {
        public FormatInfo[] FmtInf;
        public string Unit1;
        public string Unit2;
        public string Unit3;
        public string Name;
        public float ValMax;

        public FormatUnit(string typ, FormatInfo[] fi) : this(typ, fi, "", "", "", float.MaxValue) { }
        public FormatUnit(string typ, FormatInfo[] fi, float MaxVal) : this(typ, fi, "", "", "", MaxVal) { }
        /// <summary>
        /// The single-unit form puts the same unit string in all three slots and sets no maximum.
        /// </summary>
        public FormatUnit(string typ, FormatInfo[] fi, string Unit) : this(typ, fi, Unit, Unit, Unit, float.MaxValue) { }

        public FormatUnit(string typ, FormatInfo[] fi, string Unit, string Unit2, string Unit3, float ValMax)
        {
            Name = typ;
            FmtInf = fi;
            Unit1 = Unit;
            this.Unit2 = Unit2;
            this.Unit3 = Unit3;
            this.ValMax = ValMax;
        }

        public class FormatInfo
        {
            public string FmtPos;
            public string FmtNeg;
            public float UpLim;
            /// <summary>
            /// Multiplier applied before formatting whenever it is not 1; the shorter constructors
            /// set it to 1.
            /// </summary>
            public float Fak1e3;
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


        public string Format(float f, bool ShowUnit)
        {
            if (ShowUnit) return FormatValUnit(f);
            return Format(f);
        }


        public string Format(float f) { return FormatValUnit(f, "", "", ""); }
        public string FormatValUnit(float f) { return FormatValUnit(f, Unit1, Unit2, Unit3); }

        /// <summary>
        /// For example, with TabFmtCurrent, -3.2 has magnitude 3.2, falls in the 9F row and uses
        /// FmtNeg "{0:F2}{1}", giving "-3.20" plus the unit.
        /// </summary>
        public string FormatValUnit(float f, string Unit1, string Unit2, string Unit3)
        {
            var v = Math.Abs(f);

            // Stays selected when no row matches, and is used when the magnitude is at or above
            // ValMax or is NaN.
            var fmtInfo = FmtInf[FmtInf.Length - 1];
            if (v < ValMax)
            {
                foreach (var info in FmtInf)
                {
                    if (v < info.UpLim)
                    {
                        fmtInfo = info;
                        break;
                    }
                }
                // Scaling happens only inside the ValMax branch, so values that reach the last row
                // through ValMax print unscaled.
                if (fmtInfo.Fak1e3 != 1) f *= fmtInfo.Fak1e3;
            }

            // The negative pattern is chosen from the sign of the possibly scaled value.
            return string.Format(f < 0 ? fmtInfo.FmtNeg : fmtInfo.FmtPos, f, Unit1, Unit2, Unit3);
        }
    }


}
