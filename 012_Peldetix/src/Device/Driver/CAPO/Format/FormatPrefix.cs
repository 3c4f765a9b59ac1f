/*
 * Formats a float as fixed-width text with a sign, digits, a decimal point and an SI prefix
 * letter. The number of digits shown follows a minimum resolution, and the last digit can step by
 * 1, 2 or 5. A FormatCmd bundles the settings, and its Prefixes table picks the prefix.
 * FormatNumber divides the value by the prefix factor, scales the mantissa with AdjustNumber and
 * MultPow10, rounds it by the chosen step and writes characters right to left into a buffer.
 * Values at or above the overload limit skip all of this and return the overload text.
 */
using System;
using System.Linq;

namespace Peldetix.Device.Driver.CAPO.Format {
    /// <summary>
    /// formats numbers with additional prefixes (SI Prefixes)
    /// Advantage over build-in format function is adjustable resolution for different values
    /// Fix resolution formating is avaiable too.
    /// </summary>
    public static class FormatPrefix {
        /// <summary>
        /// Holds the prefix table for one PrefixType; FindPrefix expects the entries ordered from
        /// the largest factor to the smallest.
        /// </summary>
        public class Prefixes {
            public enum PrefixType { NoPrefix, Prefix_0_900 };

            /// <summary>
            /// SI Prefix
            /// </summary>
            public class Prefix {
                public char Bez;// Prefix Name
                public float Faktor; // Faktor
                public float Limit; // Limit for automatic change
                public sbyte Exp10; // Exponent for faktor

                /// <summary>
                /// Limit is stored multiplied by the factor, so with Lim 0.9 the 'k' entry switches
                /// at 900 and the 'm' entry at 0.0009.
                /// </summary>
                public Prefix(char Bez, sbyte Exp10, float Fak, float Lim) {
                    this.Bez = Bez;
                    this.Exp10 = Exp10;
                    Faktor = Fak;
                    Limit = Lim * Fak;
                }

                public override string ToString() {
                    return Bez.ToString();
                }
            }

            public Prefix[] Tab;

            public PrefixType typ;

            /// <summary>
            /// NoPrefix and any unlisted type get a single blank entry with factor 1, so the value
            /// is shown unscaled.
            /// </summary>
            public Prefixes(PrefixType pt) {
                typ = pt;
                switch (pt) {
                    case PrefixType.NoPrefix:
                    default: {
                            Tab = new Prefix[] { new Prefix(' ', 0, 1, 0) };
                            break;
                        }
                    case PrefixType.Prefix_0_900: {
                            Tab = GetArray(0.9f);
                            break;
                        }
                }
            }

            /// <summary>
            /// All seven entries share the same relative switch limit; FindPrefix relies on their
            /// order from 'G' down to 'n'.
            /// </summary>
            private Prefix[] GetArray(float Limit) {
                return new Prefix[] { 
                    new Prefix('G', 9, 1e9f, Limit), 
                    new Prefix('M', 6, 1e6f, Limit), 
                    new Prefix('k', 3, 1e3f, Limit), 
                    new Prefix(' ', 0, 1, Limit), 
                    new Prefix('m', -3, 1e-3f, Limit), 
                    new Prefix('u', -6, 1e-6f, Limit), 
                    new Prefix('n', -9, 1e-9f, Limit) 
                };
            }

            /// <summary>
            /// Returns the first entry whose scaled limit is below Val: 950 gives 'k' (shown as
            /// 0.95 k), while 850 gives the blank prefix. Values at or below every limit, including
            /// zero, negatives and NaN, get the last entry 'n'.
            /// </summary>
            public Prefix FindPrefix(float Val) {

                // With NoPrefix the single entry is used without any comparison.
                if (typ == PrefixType.NoPrefix) {
                    return Tab[0];
                }
                foreach (var item in Tab) {
                    if (Val > item.Limit) {
                        return item; // this prefix
                    }
                }
                return Tab[Tab.Length - 1];
            }
        }


        /// <summary>
        /// Settings for FormatNumber. The presets below all use SI prefixes switching at 0.9,
        /// automatic resolution, a blank positive sign, a minimum of 0 and an overload limit of
        /// 1e9, and differ only in the minimum resolution.
        /// </summary>
        public class FormatCmd {
            public static readonly FormatCmd Format400_S = new FormatCmd(
    200, Prefixes.PrefixType.Prefix_0_900, Reso.Auto, " ++++  ", ' ', '-',0,1.0e9f); // " ++++  "
            public static readonly FormatCmd Format1000_S = new FormatCmd(
                1000, Prefixes.PrefixType.Prefix_0_900, Reso.Auto, " ++++  ", ' ', '-',0,1.0e9f); // " ++++  "
            public static readonly FormatCmd Format2000_S = new FormatCmd(
                2000, Prefixes.PrefixType.Prefix_0_900, Reso.Auto, " ++++  ", ' ', '-',0,1.0e9f); // " ++++  "
            public static readonly FormatCmd Format4000_S = new FormatCmd(
                2000, Prefixes.PrefixType.Prefix_0_900, Reso.Auto, " ++++  ", ' ', '-',0,1.0e9f); // " ++++  "
            public static readonly FormatCmd Format10000_S = new FormatCmd(
                10000, Prefixes.PrefixType.Prefix_0_900, Reso.Auto, " ++++  ", ' ', '-',0,1.0e9f); // " ++++  "
            public static readonly FormatCmd Format20000_S = new FormatCmd(
                20000, Prefixes.PrefixType.Prefix_0_900, Reso.Auto, " ++++  ", ' ', '-',0,1.0e9f); // " ++++  "

            /// <summary>
            /// Sets how large the scaled integer mantissa must become, and so how many digits are
            /// shown.
            /// </summary>
            public float MinReso;
            public Reso Resolution;
            public char PosSign;
            public Prefixes PrFix;
            public float ValMinFmt, ValOvldFmt;
            /// <summary>
            /// Thresholds for the automatic resolution, derived from MinReso in the constructor.
            /// </summary>
            public int MaxVal_1, MaxVal_2, MaxVal_5;

            /// <summary>
            /// Text returned unchanged, with no sign or prefix, when a value reaches the overload
            /// limit.
            /// </summary>
            public string Ovld;

            public enum Reso { e1, e2, e5, Auto }

            /// <summary>
            /// Creates a new Format Setting Structure
            /// </summary>
            /// <param name="MinReso">Minimal Resolution</param>
            /// <param name="pretyp"></param>
            /// <param name="reso"></param>
            /// <param name="Ovld"></param>
            /// <param name="PosSign"></param>
            /// <param name="NegSign"></param>
            /// <param name="_ValMinFmt">Returns "NaN" below this value</param>
            /// <param name="_ValOverload">Returns "Ovld" above this value</param>
            public FormatCmd(float _MinReso, Prefixes.PrefixType pretyp, Reso reso, string Ovld, char PosSign, char NegSign, float _ValMinFmt, float _ValOverload) {
                MinReso = _MinReso;
                Resolution = reso;
                this.Ovld = Ovld;
                this.PosSign = PosSign;
                PrFix = new Prefixes(pretyp);
                ValMinFmt = _ValMinFmt;
                ValOvldFmt = _ValOverload;
                // With MinReso 1000, the automatic resolution steps by 1 for mantissas 1000..1999,
                // by 2 for 2000..4999 and by 5 from 5000 up.
                MaxVal_1 = (int)MinReso;
                MaxVal_2 = MaxVal_1 * 2;
                MaxVal_5 = MaxVal_1*5;
            }
        }


        /// <summary>
        /// Powers of ten from 1e-9 to 1e9; entry s+9 holds 10^s.
        /// </summary>
        static float[] ArrExp10Faktoren = { 1e-9f, 1e-8f, 1e-7f, 1e-6f, 1e-5f, 1e-4f, 1e-3f, 1e-2f, .1f,
			                             1,1e1f, 1e2f, 1e3f, 1e4f, 1e5f, 1e6f, 1e7f, 1e8f, 1e9f };


        /// <summary>
        /// Multiplies f by 10^s. Whole steps of 1e9 are taken first, which leaves s between -8 and
        /// 8 for the table lookup; for example, s = 12 gives f·1e9·1e3.
        /// </summary>
        static float MultPow10(float f, sbyte s) {
            while (s <= -9) {
                f = f * 1e-9f;
                s = (sbyte)(s + 9);
            }

            while (s >= 9) {
                f = f * 1e9f;
                s = (sbyte)(s - 9);
            }
            if ((s >= -9) && (s <= 9)) {
                return f = f * ArrExp10Faktoren[s + 9];
            }
            return f;
        }

        /// <summary>
        /// Prefix used by the most recent FormatNumber call; the field is static, so every caller
        /// shares it.
        /// </summary>
        static Prefixes.Prefix _LastUnit;

        /// <summary>
        /// returns the number of digits of a number
        /// Example: NumDigits(0)-->1; NumDigits(12)-->2
        /// </summary>
        /// <param name="l">Number</param>
        /// <returns></returns>
        public static sbyte NumDigits(long l) {
            // Counts the digits of the absolute value; anything of 10,000,000 or more reports 8.
            l = Math.Abs(l);
            if (l < 10) {
                return 1;
            }
            if (l < 100) {
                return 2;
            }
            if (l < 1000) {
                return 3;
            }
            if (l < 10000) {
                return 4;
            }
            if (l < 100000) {
                return 5;
            }
            if (l < 1000000) {
                return 6;
            }
            if (l < 10000000) {
                return 7;
            }
            return 8;
        }

        /// <summary>
        /// Adjust f
        /// Lowest value represented: Max * 0.1
        /// Highes value represented: Max
        /// Exponent = Exp10 (f) + return value (Exp10 = exponent of decadic logarithm)
        /// </summary>
        /// <param name="f">f must be greater than 0</param>
        /// <param name="Max">f=Max possible Number </param>
        /// <returns></returns>
        public static sbyte AdjustNumber(ref float f, float Max) {
            // Scales f by powers of ten until it lies between Max and 10·Max, counting each ×10 as
            // +1 and each ×0.1 as -1. For example, f 1.5 with Max 200 becomes 1500 and returns 3.
            // A zero or negative f never reaches Max, so FormatNumber only calls this with a
            // positive value.
            sbyte Exp = 0;
            while (f > Max) {
                f = f * 0.1f;
                Exp--;
            }
            while (f < Max) {
                f = f * 10f;
                Exp++;
            }
            return Exp;
        }

        /// <summary>
        /// Writes the last decimal digit of z as a character into t and removes that digit from z;
        /// z must not be negative.
        /// </summary>
        private static void ExtractLastDigit(ref char t, ref long z) {
            t = (char)((z % 10) + '0');
            z = z / 10;
        }

        /// <summary>
        /// Uses the limits stored in fmtinfo, a space before the prefix and no trimming.
        /// </summary>
        public static string FormatNumber(float Val, FormatCmd fmtinfo) {
            return FormatNumber(Val, fmtinfo, true, false,fmtinfo.ValMinFmt, fmtinfo.ValOvldFmt);
        }

        /// <summary>
        /// Same as above, but with a minimum supplied by the caller.
        /// </summary>
        public static string FormatNumber(float Val, FormatCmd fmtinfo, float _ValMinFmt) {
            return FormatNumber(Val, fmtinfo, true, false,_ValMinFmt, fmtinfo.ValOvldFmt);
        }

        /// <summary>
        /// Worked example with minimum resolution 1000, minimum 0 and Val 1.234: the blank prefix
        /// is chosen, AdjustNumber gives 1234 with Exp10 3, and the automatic resolution picks step
        /// 1. The buffer then ends as " 1.234  ": sign, digits, point, digits, space, prefix.
        /// </summary>
        public static string FormatNumber(float Val, FormatCmd fmtinfo, bool SpacePrefix, bool TrimBegin, float _ValMinFmt, float _ValOvldFmt) {

            float AbsVal = Math.Abs(Val);

            // An infinite Val always returns here.
            if (AbsVal >= _ValOvldFmt) {
                return fmtinfo.Ovld;
            }

            // Values below the minimum are formatted as the minimum; a zero result skips
            // AdjustNumber.
            float fVal = Math.Max(AbsVal, _ValMinFmt);

            // Sixteen blanks hold the prefix, the optional space, the decimals, the point, up to
            // eight integer digits and the sign, written from the end backwards.
            char[] Buf = new char[16];

            for (int k = 0; k < Buf.Length; k++) {
                Buf[k] = ' ';// blank
            }

            int Idx = Buf.Length - 1;

            // The prefix and exponent come from the clamped value, but the digits below come from
            // the unclamped AbsVal. A value under the minimum is therefore printed with the
            // minimum's prefix and number of decimal places.
            Prefixes.Prefix SI = fmtinfo.PrFix.FindPrefix(fVal);
            fVal = fVal / SI.Faktor;

            // Exp10 becomes the number of decimal places: how many times the prefix-scaled value
            // was multiplied by ten to reach MinReso.
            sbyte Exp10 = fVal > 0 ? AdjustNumber(ref fVal, fmtinfo.MinReso) : (sbyte)0;

            // Brings AbsVal to the same integer mantissa as fVal; the prefix exponent is
            // subtracted because fVal was already divided by the prefix factor.
            AbsVal = MultPow10(	// Mantisse wie in fVal
				AbsVal,
				(sbyte)(Exp10 - SI.Exp10));

            char pre = SI.Bez;

            // Integer mantissa used only to choose the automatic resolution.
            long x = (long)fVal;


            FormatCmd.Reso sReso = fmtinfo.Resolution;
            if (sReso == FormatCmd.Reso.Auto) {
                if (x >= fmtinfo.MaxVal_5) {
                    sReso = FormatCmd.Reso.e5;
                } else if (x >= fmtinfo.MaxVal_2) {
                    sReso = FormatCmd.Reso.e2;
                } else {
                    sReso = FormatCmd.Reso.e1;
                }
            }
            // Doubling keeps one extra binary place, so each case below can round half up with
            // integer division.
            long Zahl = (long)(AbsVal * 2f); // 1 additional digit for rounding (sbyte)

            sbyte NumOfPreDecimalPoint = (sbyte)NumDigits(Zahl / 2); // dig vor ','

            // Rounding examples on the mantissa m, where Zahl = 2m. Step 2 turns 2345 into
            // (4690+2)/4·2 = 2346, step 5 turns 5432 into (10864+5)/10·5 = 5430, and step 1 turns
            // 1234.5 into (2469+1)/2 = 1235.
            switch (sReso) {
                case FormatCmd.Reso.e2: {
                        Zahl = (Zahl + 2) / 4 * 2;
                        break;
                    }
                case FormatCmd.Reso.e5: {
                        Zahl = (Zahl + 5) / 10 * 5;
                        break;
                    }
                case FormatCmd.Reso.e1:
                default: {
                        Zahl = (Zahl + 1) / 2;
                        NumOfPreDecimalPoint = NumDigits(Zahl);
                        break;
                    }

            }// switch

            // es muss jetzt nochmal zur Sicherheit nachgerechnet werden weil durch die
            // Auflösung evt. Fehler auftreten
            byte NachkommaStellen = (byte)(Exp10);

            // Rounding can add a digit: step 5 on 9998 gives 10000. One decimal place is then
            // dropped so the width stays the same, and 9.998 prints as 10.00. In the step-1 case
            // the digit count was already taken after rounding, so this branch does not fire
            // there.
            if (NumOfPreDecimalPoint < NumDigits(Zahl)) {
                NachkommaStellen--;
                Zahl = Zahl / 10;
            }

            _LastUnit = SI;
            Buf[Idx] = SI.Bez;				// prefix letter

            // With SpacePrefix, one blank separates the prefix from the digits.
            if (SpacePrefix) {
                Buf[--Idx] = ' ';					// space einfügen
            }

            int i = NachkommaStellen;

            // The check is needed because the do-while would otherwise count down past zero and
            // run off the buffer. With no decimal places only a bare point is written, e.g. "0."
            // for zero with minimum 0.
            if (i != 0) {
                do {
                    Idx--;
                    ExtractLastDigit(ref Buf[Idx], ref Zahl); // Pointer an das Zielarray
                } while (--i != 0);
            }

            Buf[--Idx] = '.';								// decimal point

            // At least one integer digit is always written and at most eight; no leading zeros are
            // added.
            i = 8;
            do {
                Idx--;
                ExtractLastDigit(ref Buf[Idx], ref Zahl);
                if (Zahl == 0) {
                    break;
                }
            } while (--i > 0);


            // Negative values always get '-', all others get the configured positive sign.
            Buf[--Idx] = (Val < 0 ? '-' : fmtinfo.PosSign);			// sign

            string s = new string(Buf,Idx,Buf.Length-Idx);

            // Removes the leading blanks, such as a blank positive sign.
            if (TrimBegin) {
                return s.TrimStart();
            }
            return s;
        }
        
    }
}
