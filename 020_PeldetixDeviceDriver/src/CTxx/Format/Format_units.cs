/*
 * Turns float readings into display strings in three ways. FormatUnit picks a format string from a
 * table of upper limits and feeds it the value and up to three unit strings.
 * FormatPrefix.FormatNumber picks an SI prefix from G down to n and scales the value to a digit
 * count set by FormatCmd.MinReso. It then rounds to a step of 1, 2 or 5 in the last digit and
 * writes sign, digits, point and prefix right to left into a 16-character buffer. FormatRange
 * chooses one FormatCmd plus floor and overload limits from a table by magnitude and calls
 * FormatNumber with them.
 */
using System;
using System.Linq;

namespace Peldetix.Device.Driver.CTxx.Format
{ 
    public class FormatUnit
    {
        /// <summary>
        /// One table row: magnitudes below UpLim use FmtPos or FmtNeg, after the value is
        /// multiplied by Fak1e3 when that is not 1.
        /// </summary>
        public class FormatInfo
        {
            public string FmtPos; public string FmtNeg; 
            public float UpLim; public float Fak1e3;
            public FormatInfo(float UpLim, string Fmt) : this (UpLim, Fmt, Fmt, 1.0f) { } //UpLim = Obere Limite; Fmt = Format-Steuerzeichen für diese Limite;    
            public FormatInfo (float UpLim, string Fmt, float Fak1e3) : this(UpLim, Fmt, Fmt, Fak1e3) { }
            public FormatInfo(float UpLim, string FmtPos, string FmtNeg, float Fak1e3) 
            {
                this.FmtPos = FmtPos; this.FmtNeg = FmtNeg; 
                this.UpLim = UpLim; this.Fak1e3 = Fak1e3; 
            }
        }

        /// <summary>
        /// The first row whose UpLim exceeds the magnitude wins, so rows with rising UpLim give the
        /// tightest fit; an empty array throws IndexOutOfRangeException when formatting.
        /// </summary>
        public FormatInfo[] FmtInf; //bestehend aus Limite und Format-Steuerzeichen 
        public string Unit1; // Einheit mit Prefix true
        public string Unit2; // Einheit mit Prefix false 150kR1k2 kOhm
        public string Unit3; // Einheit mit Prefix true

        public string Name;
        /// <summary>
        /// Magnitudes at or above this skip the search and the scaling and use the last row as is;
        /// the shorter constructors set float.MaxValue.
        /// </summary>
        public float ValMax;

        /// <summary>
        /// Constructors without a unit argument leave all three unit strings empty.
        /// </summary>
        public FormatUnit(string typ, FormatInfo[] fi)  : this (typ, fi, "", "", "", float.MaxValue) { }
        public FormatUnit(string typ, FormatInfo[] fi, float MaxVal) : this(typ, fi, "", "", "", MaxVal) { }
        public FormatUnit(string typ, FormatInfo[] fi, string Unit) : this (typ, fi, Unit, Unit, Unit, float.MaxValue) { }
        public FormatUnit(string typ, FormatInfo[] fi, string Unit, string Unit2, string Unit3, float ValMax)
        {
            this.Name = typ;
            this.FmtInf = fi;
            this.Unit1 = Unit;
            this.Unit2 = Unit2; this.Unit3 = Unit3;
            this.ValMax = ValMax;
        }
        /// <summary>
        /// With ShowUnit false, the same format strings are used with empty units.
        /// </summary>
        public string Format(float f, bool ShowUnit)
        {
            if (ShowUnit)
            {
                return FormatValUnit(f);
            }
            return Format(f);
        }

        public string Format(float f)
        {
            return FormatValUnit(f, "", "", "");
        }

        public string FormatValUnit(float f) { return FormatValUnit(f, Unit1, Unit2, Unit3); }

        /// <summary>
        /// Placeholders are {0} for the possibly scaled value and {1} to {3} for the units;
        /// formatting uses the current culture. With rows (1, "{0:0.0} m{1}", 1000) and (1000,
        /// "{0:0.0} {1}") and unit "V", -0.25 is below 1, becomes -250, and prints "-250.0 mV"
        /// where '.' is the separator.
        /// </summary>
        public string FormatValUnit(float  f, string Unit1, string Unit2, string Unit3)            
        {
            float fa=System.Math.Abs(f);
            // The last row is the default when no row fits or the magnitude reaches ValMax; NaN
            // also lands here because every comparison with it is false.
            FormatInfo fmt = this.FmtInf[this.FmtInf.Length - 1];
            if (fa < this.ValMax)
            {
                foreach (var fi in FmtInf)
                {
                    if (fa < fi.UpLim)
                    {
                        fmt = fi; break;
                    }
                }
                if (fmt.Fak1e3 != 1f)
                {
                    f = f * fmt.Fak1e3;
                }
            }
            // The sign picks the format string, but f keeps its sign, so FmtNeg still receives the
            // negative number.
            string retstr = string.Format((f<0f)?fmt.FmtNeg:fmt.FmtPos, f, Unit1, Unit2, Unit3);

            
            return retstr;
        }
    }

    public class FormatPrefix
    {
        public class Prefixes
        {
            /// <summary>
            /// Bez is the prefix character, Faktor its power of ten and Exp10 the exponent. Limit
            /// is Lim times Faktor, the threshold above which the prefix applies; for 'k' with 0.9
            /// that is 900.
            /// </summary>
            public class Prefix
            {
                public char Bez;
                public float Faktor;
                public float Limit;
                public sbyte Exp10;

                public Prefix(char Bez, sbyte Exp10, float Fak, float Lim) { this.Bez = Bez;  this.Exp10 = Exp10; this.Faktor = Fak; this.Limit = Lim * Fak; }
                public override string ToString()
                {
                    return Bez.ToString();
                }
            }
            public enum PrefixType
            {
                NoPrefix,
                Prefix_0_900
            }

            public Prefixes.Prefix[] Tab;
            public Prefixes.PrefixType typ;

            public Prefixes(Prefixes.PrefixType pt)
            {
                this.typ = pt;

                switch (pt)
            {
                case  PrefixType.NoPrefix:
                default:
                    // A single blank prefix with factor 1; the default branch gives the same for
                    // any other enum value.
                    Tab = new Prefixes.Prefix[] { new Prefixes.Prefix(' ', 0, 1, 0), };
                    break;
                case PrefixType.Prefix_0_900:
                    Tab = this.GetArray(0.9f);
                    break;
            }
                }

            /// <summary>
            /// Ordered from largest to smallest, which FindPrefix relies on to return the biggest
            /// prefix whose limit is exceeded.
            /// </summary>
            private Prefixes.Prefix[] GetArray(float Limit)
            {
                    
                        return new Prefixes.Prefix[]
                        {
                            new Prefixes.Prefix ('G', 9, 1e9f, Limit),
                            new Prefixes.Prefix ('M', 6, 1e6f, Limit),
                            new Prefixes.Prefix ('k', 3, 1e3f, Limit),
                            new Prefixes.Prefix (' ', 0, 1, Limit),
                            new Prefixes.Prefix ('m', -3, 1e-3f, Limit),
                            new Prefixes.Prefix ('u', -6, 1e-6f, Limit),
                            new Prefixes.Prefix ('n', -9, 1e-9f, Limit),
                        };
            }

            /// <summary>
            /// Sucht passenden Prefix:
            ///     NoPrefix:       Fester Prefix
            ///     Prefix_0_900:   Suche den Prefix, wo Zahlenwert > 0.9 ist z.B. 500 -> 0.5k 
            /// </summary>
            /// <param name="Val"></param>
            /// <returns></returns>
            public Prefixes.Prefix FindPrefix(float Val)
            {
                // For Prefix_0_900, 950 exceeds the 'k' limit of 900 and gets 'k', shown as 0.95k,
                // while 500 stays below 900 and gets ' '. Values at or below 0.9e-9, including 0,
                // fall through to 'n'.
                if (this.typ == Prefixes.PrefixType.NoPrefix)
                {
                    return this.Tab[0];
                }
                foreach (var li in this.Tab)
                {
                    if (Val > li.Limit)
                    {
                        return li;
                    }
                }
                return this.Tab[this.Tab.Length - 1];
            }
        }

        /// <summary>
        /// Index s + 9 holds 10^s for s from -9 to 9.
        /// </summary>
        private static float[] ArrExp10Faktoren =
            new float[] { 1e-9f, 1e-8f, 1e-7f, 1e-6f, 1e-5f, 1e-4f, 1e-3f, 1e-2f, 1e-1f, 1f,
                                1e1f, 1e2f, 1e3f, 1e4f, 1e5f, 1e6f, 1e7f, 1e8f, 1e9f, };

        
        // 50uH : inp=50 und Exp10=-6
        // 50e6Hz : inp=50 und Exp10=6
        private static float MultPow10(float f, sbyte s)
        {
            // Whole steps of 10^9 come first so the remainder fits the table. For example, s = -12
            // multiplies by 1e-9 and then by 1e-3.
            while (s <= -9)
            {
                f = f * 1e-9f; s += 9;
            }
            while (s >= 9)
            {
                f = f * 1e+9f;
                s -= 9;
            }
            // After both loops s lies between -8 and 8, so the index is always valid.
            if ((s >= -9) && (s <= 9))
            {
                f = f * ArrExp10Faktoren[s + 9];
            }

            return f;
        }

        /// <summary>
        /// Counts the decimal digits of |l|: 1 for 0 to 9, capped at 8 for anything from
        /// 10,000,000. long.MinValue makes Math.Abs throw OverflowException.
        /// </summary>
        public static sbyte NumDigits(long l)
        {
            l = System.Math.Abs(l);
            if (l < 10) return (sbyte)(1);
            if (l < 100) return (sbyte)(2);
            if (l < 1000) return (sbyte)(3);
            if (l < 10000) return (sbyte)(4);
            if (l < 100000) return (sbyte)(5);
            if (l < 1000000) return (sbyte)(6);
            if (l < 10000000) return (sbyte)(7);
            return (sbyte)(8);
        }

        /// <summary>
        /// First divides f by ten until it is at most Max, then multiplies it by ten until it is at
        /// least Max, so a positive f ends roughly in [Max, 10·Max). Returns the net number of
        /// tenfold steps up. For example, f = 0.95 with Max = 1000 ends near 9500 and returns 4;
        /// zero, negatives and NaN stay unchanged and return 0.
        /// </summary>
        public static sbyte AdjustNumber(ref float f, float Max)
        {
            sbyte newExp = 0;

            while (f > Max)
            {
                f = f * 0.1f;
                newExp -= 1;
            }
            while (f < Max && f > 0)
            {
                f = f * 10;
                newExp += 1;
            }

            return newExp;


        }
        /// <summary>
        /// Settings for FormatNumber. MinReso sets how many digits show, because the scaled value
        /// lands between MinReso and ten times it. reso picks the rounding step, PrFix the prefix
        /// table, ValMinFmt the floor used to choose prefix and digits, and ValOvldFmt the
        /// magnitude at which Ovld is returned instead.
        /// </summary>
        public class FormatCmd
        {
            /// <summary>
            /// Every preset uses the 0.9 prefix table, the automatic step, a blank for positive
            /// signs, a floor of 0 and an overload limit of 1e9.
            /// </summary>
            public static readonly FormatCmd Format400_S = new FormatCmd(200, Prefixes.PrefixType.Prefix_0_900, FormatCmd.Reso.Auto, " ++++  ", ' ', '-', 0, 1e9f);
            public static readonly FormatCmd Format1000_S = new FormatCmd(1000, Prefixes.PrefixType.Prefix_0_900, FormatCmd.Reso.Auto, " ++++  ", ' ', '-', 0, 1e9f);
            public static readonly FormatCmd Format2000_S = new FormatCmd(2000, Prefixes.PrefixType.Prefix_0_900, FormatCmd.Reso.Auto, " ++++  ", ' ', '-', 0, 1e9f);
            public static readonly FormatCmd Format4000_S = new FormatCmd(2000, Prefixes.PrefixType.Prefix_0_900, FormatCmd.Reso.Auto, " ++++  ", ' ', '-', 0, 1e9f);
            public static readonly FormatCmd Format10000_S = new FormatCmd(10000, Prefixes.PrefixType.Prefix_0_900, FormatCmd.Reso.Auto, " ++++  ", ' ', '-', 0, 1e9f);
            public static readonly FormatCmd Format20000_S = new FormatCmd(20000, Prefixes.PrefixType.Prefix_0_900, FormatCmd.Reso.Auto, " ++++  ", ' ', '-', 0, 1e9f);

            // Reso_1 1. Aufloesung * 3 mit Reso_5 eine Stelle weiter. 20: 2
            public enum Reso { e1, e2, e5, Auto };

            public float MinReso;
            public Reso reso;
            public char PosSign;
            public Prefixes PrFix;
            public float ValMinFmt; // Untergrenze; Wert im Anzeigebereich
            public float ValOvldFmt; // Overload 
            public int MaxVal_1;
            public int MaxVal_2;
            public int MaxVal_5;
            
            public string Ovld;


            public FormatCmd(float _MinReso, Prefixes.PrefixType pretyp, Reso reso,
                             string Ovld, char PosSign, char NegSign, 
                             float _ValMinFmt, float _ValOverload)
            {
                MinReso = _MinReso;  this.reso = reso;
                
                this.Ovld = Ovld; this.PosSign = PosSign;
                
                this.PrFix = new Prefixes(pretyp);

                ValMinFmt = _ValMinFmt;
                ValOvldFmt = _ValOverload;

                // Thresholds for the automatic step. With MinReso 1000, scaled values below 2000
                // round to 1, those up to 4999 round to 2, and those from 5000 round to 5.
                MaxVal_1 = (int)MinReso;
                MaxVal_2 = MaxVal_1 * 2;
                MaxVal_5 = MaxVal_1 * 5;
            }
        }

        private static Prefixes.Prefix _LastUnit;
        /// <summary>
        ///  formatiert einen Wert als String    
        /// </summary>
        /// <param name="Val"></param>  
        /// <param name="fmtinfo"></param>
        /// <returns></returns>

        public static string FormatNumber (float Val, FormatCmd fmtinfo)
        {
            return FormatNumber(Val, fmtinfo, true, false, fmtinfo.ValMinFmt, fmtinfo.ValOvldFmt);
        }
        public static string FormatNumber(float Val, FormatCmd fmtinfo, float _ValMinFmt)
        {
            return FormatNumber(Val, fmtinfo, true, false, _ValMinFmt, fmtinfo.ValOvldFmt);
        }
        /// <summary>
        /// Worked trace with Format1000_S and SpacePrefix on: Val 950 picks 'k' and scales 0.95 up
        /// to about 9500 with expo 4. The step is therefore 5, and the digits 9500 get four
        /// decimals, giving " 0.9500 k".
        /// </summary>
        public static string FormatNumber(float Val, FormatCmd fmtinfo, bool SpacePrefix, bool TrimBegin, 
                                          float _ValMinFmt, float _ValOvldFmt)
        {
            float vabs;
            float valmin2;


            vabs = System.Math.Abs(Val);

            // The overload check uses the raw magnitude, before any floor is applied.
            if (vabs >= _ValOvldFmt) 
            {
                return fmtinfo.Ovld;
            }

            // Prefix and digit count come from the larger of the value and the floor, so values
            // below _ValMinFmt keep the floor's layout and just show smaller digits.
            valmin2=System.Math.Max(vabs, _ValMinFmt);


            // A sixteen-character buffer of blanks, written from the end; i1 always points at the
            // last character written.
            char[] ch = new char[16];
            for (int k = 0; k < ch.Length; k++)
            {
                ch[k] = ' ';
            }
            int i1 = ch.Length - 1;



            Prefixes.Prefix pr;
            pr = fmtinfo.PrFix.FindPrefix(valmin2);

            valmin2 = valmin2 / pr.Faktor;
            sbyte expo = FormatPrefix.AdjustNumber(ref valmin2, fmtinfo.MinReso);
            // Brings vabs to the same scale as valmin2 by shifting by expo and removing the prefix
            // exponent; for 950 with 'k' that is 950 × 10^(4-3) = 9500.
            vabs = MultPow10(vabs, (sbyte)(expo - pr.Exp10));

            //== Anzeigewert mit zwei Stelle berechnen
            //= Aufloesung bestimmen und runden
            long l = (long)(valmin2);
            FormatPrefix.FormatCmd.Reso reso = fmtinfo.reso;
            // The automatic step is read from the floor-based value l, not from the actual value.
            if (reso == FormatCmd.Reso.Auto)
            {
                if (l >= fmtinfo.MaxVal_5) reso = FormatCmd.Reso.e5;
                else if (l >= fmtinfo.MaxVal_2) reso = FormatCmd.Reso.e2;
                else reso = FormatCmd.Reso.e1;

            }

            // rundet gleich auf die zweite Stelle
            // 1, 2 oder 5
            long i = (long)(vabs * 2);
            // i holds twice the scaled value, truncated, so adding half a step before dividing
            // rounds half up; s1i records the digit count before rounding.
            int s1i = NumDigits(i / 2);


            // e1 rounds to the nearest integer (12.6 gives i 25, then 13), e2 to the nearest even
            // number (2003 gives 2004), and e5 to the nearest multiple of five (9498 gives 9500).
            switch (reso)
            {
                case FormatCmd.Reso.e1:
                default:
                    i = (i + 1) / 2;
                    s1i = NumDigits(i);
                    break;
                case FormatCmd.Reso.e2:
                    i = ((i + 2) / 4) * 2;
                    break;
                case FormatCmd.Reso.e5:
                    i = ((i + 5) / 10) * 5;
                    break;
            }


            //= Zahl umsetzen

            byte e1 = (byte)expo;
            // If rounding carried into an extra digit, one decimal is dropped. e5 on 9998 gives
            // 10000, which becomes 1000 with one decimal fewer, so 0.9998 k shows as 1.000 k.
            if (s1i < NumDigits(i))
            {
                e1--;
                i = i / 10;
            }

            _LastUnit = pr;
            
            // The prefix character takes the last position, optionally preceded by a blank.
            ch[i1] = pr.Bez;
            if (SpacePrefix) { ch[--i1] = ' '; }
            

            // expo is cast to byte, so a negative expo wraps to a large count.
            // Decimals beyond what the buffer can hold, next to '.', the integer digits and the sign,
            // are dropped.
            while (e1 + 2 + Math.Max(1, NumDigits(i) - e1) > i1)
            {
                e1--;
                i = i / 10;
            }
            // Writes e1 fractional digits, least significant first.
            for (int zi = e1; zi != 0; zi--)
            {
                i1--;
                ExtractLastDigit(out ch[i1], ref i);
            }

            // The point is always written, even with no decimals; zero with a floor of 0 comes out
            // as " 0. n".
            ch[--i1] = '.';

            // Integer part: at least one digit, a lone 0 when nothing is left, and at most eight.
            for (int zi = 8; zi > 0;zi--)
            {
                i1--;
                ExtractLastDigit(out ch[i1], ref i);     
                if (i == 0)
                    break;
            }

            // Negative values always get '-'; all others get the preset's PosSign.
            ch[--i1] = (Val < 0) ? '-' : fmtinfo.PosSign;

            // Only the written tail is returned, so the length varies with the digit count;
            // TrimBegin strips a blank sign and any leading spaces.
            string FmtFullRoundString = new string(ch, i1, ch.Length - i1);
            if (TrimBegin)
            {
                return FmtFullRoundString.TrimStart();
            }
            else
            {
                return FmtFullRoundString;
            }
        }

        /// <summary>
        /// Moves the lowest decimal digit of z into t as a character and removes it from z; z is
        /// never negative here.
        /// </summary>
        private static void ExtractLastDigit(out char t, ref long z)
        {
            t = (char)((z % 10) + '0');
            z = z / 10;
        }
    }


    /// <summary>
    /// Chooses among several FormatCmd settings by magnitude and formats through FormatNumber.
    /// </summary>
    public class FormatRange
    {
        /// <summary>
        /// P_MaxValue is the selection threshold; V_MinVal and V_MaxVal become FormatNumber's floor
        /// and overload limit.
        /// </summary>
        public class FormatSet
        {
            public FormatPrefix.FormatCmd Fmt;
            public float P_MaxValue;
            public float V_MinVal;
            public float V_MaxVal;
            public float MinReso;

            public FormatSet(float _P_MaxVal, float _V_MinVal, float _V_MaxVal, 
                             FormatPrefix.FormatCmd _Fmt, float _MinReso)
            {
                Fmt = _Fmt;
                P_MaxValue = _P_MaxVal; V_MinVal = _V_MinVal; V_MaxVal = _V_MaxVal; 
                MinReso = _MinReso;
            }
        }

        public string Name;
        public FormatRange.FormatSet[] Tab;
        public float MaxVal;
        public bool SpacePrefix;
        public bool TrimBegin;

            
        /// <summary>
        /// By default a blank goes before the prefix and no trimming is done.
        /// </summary>
        public FormatRange(string _name, FormatSet[] _tab) : this (_name, _tab, true, false, float.MaxValue)     { }

        public FormatRange(string _name, FormatSet[] _tab, bool _SpacePrefix, bool _TrimBegin, float _maxVal)
        {
            Tab = _tab;
            Name = _name;
            SpacePrefix = _SpacePrefix;
            TrimBegin = _TrimBegin;
            MaxVal = _maxVal;
        }

        /// <summary>
        /// The first set whose P_MaxValue exceeds |para| wins, otherwise the last one. With
        /// thresholds 1 and 1000, 0.5 selects the first set and 5000 the last; an empty Tab throws
        /// IndexOutOfRangeException.
        /// </summary>
        public FormatRange.FormatSet FindSetPara(float para)
        {
            foreach (FormatSet fs in Tab)
            {
                if (System.Math.Abs(para ) < fs.P_MaxValue)
                {
                    return fs;
                }
            }
            return Tab[Tab.Length - 1];
        }

        public string Format (float f)
        {
            // The printed value itself picks the set.
            return Format(f, f);        
        }

        public string Format(float f, float para)
        {
            // para picks the set while f is the number printed, so the two can differ.
            FormatRange.FormatSet fs=FindSetPara(para);
            return FormatPrefix.FormatNumber(f, fs.Fmt, SpacePrefix, TrimBegin,  fs.V_MinVal, fs.V_MaxVal );
        }

        public override String ToString()
        {
            return Name;
        }

    }


}
