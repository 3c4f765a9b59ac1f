/*
 * Builds fixed-width number text with an SI prefix. FormatNumber picks a prefix, normalises the
 * value until its integer part reaches at least FormatCmd.MinReso, and rounds it to a step of 1, 2
 * or 5. It then writes right to left into a 16-character buffer: the prefix letter, an optional
 * space, the decimals, '.', up to eight integer digits and a sign. FormatCmd carries the
 * per-format settings, and the prefix chosen last is kept in a shared static field.
 */
using System;

namespace Peldetix.Device.Driver.CAPO.Format
{
    public static class FormatPrefix
    {
        /// <summary>
        /// Entry s + 9 holds 10^s for s from -9 to 9; the long literals are converted to float.
        /// </summary>
        static float[] ArrExp10Faktoren = { .000000001f, 0.00000001f, 0.0000001f, 0.000001f, 0.00001f, 0.0001f, 0.001f, 0.01f, 0.1f, 1.0f, 10f, 100f, 1000f, 10000L, 100000L, 1000000L, 10000000L, 100000000L, 1000000000L };

        /// <summary>
        /// The loops first take out whole steps of 1e9 until s lies between -8 and 8, then one
        /// table lookup finishes the job; for example, s = -12 multiplies by 1e-9 and then by
        /// 0.001.
        /// </summary>
        private static float MultPow10(float f, sbyte s)
        {
            while (s <= -9) { f *= 0.000000001f; s += 9; }
            while (s >= 9) { f *= 1000000000f; s -= 9; }

            if ((s >= -9) && (s <= 9)) f *= ArrExp10Faktoren[s + 9];

            return f;
        }

        public class Prefixes
        {
            public enum PrefixType : int
            {
                NoPrefix,
                Prefix_0_900
            }

            /// <summary>
            /// Limit is stored already multiplied by Faktor, so FindPrefix can compare raw values
            /// directly; for example, 'k' with 0.9 gets a Limit of 900.
            /// </summary>
            public class Prefix
            {
                public char Bez;
                public float Faktor;
                public float Limit;
                public sbyte Exp10;

                public Prefix(char Bez, sbyte Exp10, float Fak, float Lim) { this.Bez = Bez; this.Exp10 = Exp10; Faktor = Fak; Limit = Lim * Fak; }

                public override string ToString()
                {
                    return Bez.ToString();
                }
            }

            public Prefix[] Tab;

            public PrefixType typ;

            /// <summary>
            /// Built from largest to smallest, because FindPrefix returns the first entry whose
            /// limit is exceeded.
            /// </summary>
            private Prefix[] GetArray(float Limit)
            {
                return new[]
                           {
                                new Prefix('G', 9, 1000000000, Limit ),
                                new Prefix('M', 6, 1000000, Limit ),
                                new Prefix('k', 3, 1000, Limit ),
                                new Prefix(' ', 0, 1, Limit ),
                                new Prefix('m', -3, 0.001f, Limit),
                                new Prefix('u', -6, 0.000001f, Limit),
                                new Prefix('n', -9, 0.000000001f, Limit)
                    };
            }

            public Prefixes(PrefixType pt)
            {
                typ = pt;
                switch (pt)
                {
                    case PrefixType.NoPrefix:
                        // A single blank prefix with factor 1.
                        Tab = new[] { new Prefix(' ', 0, 1, 0) };
                        break;
                    case PrefixType.Prefix_0_900:
                        Tab = GetArray(0.9f);
                        break;
                }
            }

            /// <summary>
            /// For example, 1500 exceeds the 'k' limit of 900 and gets 'k'. Exactly 900 does not
            /// exceed it and gets ' '. Zero, or anything up to the 'n' limit, falls through to the
            /// last entry, 'n'.
            /// </summary>
            public Prefix FindPrefix(float Val)
            {
                if (typ == PrefixType.NoPrefix) return Tab[0];

                foreach (var pr in Tab) if (Val > pr.Limit) return pr;

                return Tab[Tab.Length - 1];
            }
        }

        /// <summary>
        /// Counts decimal digits, and every value of 10^7 and above counts as 8.
        /// </summary>
        public static sbyte NumDigits(long l)
        {
            l = Math.Abs(l);
            if (l < 10) return 1;
            if (l < 100) return 2;
            if (l < 1000) return 3;
            if (l < 10000) return 4;
            if (l < 100000) return 5;
            if (l < 1000000) return 6;
            if (l < 10000000) return 7;
            return 8;
        }

        /// <summary>
        /// Multiplies or divides by ten until f is at least Max and below 10 × Max, and returns the
        /// net shift (positive means it was multiplied). For example, 1.5 with Max 200 becomes 1500
        /// and returns 3. Zero and negative inputs return 0 unchanged.
        /// </summary>
        public static sbyte AdjustNumber(ref float f, float Max)
        {
            sbyte expo = 0;
            if (f <= 0) return expo;

            while (f > Max) { f *= 0.1f; expo--; }
            while (f < Max) { f *= 10; expo++; }

            return expo;
        }


        private static void ExtractLastDigit(ref char t, ref long z) { t = (char)((z % 10) + '0'); z /= 10; }

        /// <summary>
        /// Overwritten by every FormatNumber call; as a static field it is shared by all callers
        /// and threads.
        /// </summary>
        static private FormatPrefix.Prefixes.Prefix _LastUnit;

        /// <summary>
        /// These shorter overloads use a space before the prefix, no trimming, and the limits
        /// stored in fmtinfo unless one is passed.
        /// </summary>
        public static string FormatNumber(float Val, FormatCmd fmtinfo)
        {
            return FormatNumber(Val, fmtinfo, true, false, fmtinfo.ValMinFmt, fmtinfo.ValOvldFmt);
        }

        public static string FormatNumber(float Val, FormatCmd fmtinfo, float _ValMinFmt)
        {
            return FormatNumber(Val, fmtinfo, true, false, _ValMinFmt, fmtinfo.ValOvldFmt);
        }

        /// <summary>
        /// Worked case for 1.5 with Format1000_S: prefix ' ', AdjustNumber gives expo 3 and 1500,
        /// and Auto picks a step of 1 because 1500 is below 2000. The buffer then receives "500",
        /// '.', "1" and the sign ' ', giving " 1.500  ".
        /// </summary>
        public static string FormatNumber(float Val, FormatCmd fmtinfo, bool SpacePrefix, bool TrimBegin, float _ValMinFmt, float _ValOvldFmt)
        {
            float a = Math.Abs(Val);
            // The overload check comes first and returns fmtinfo.Ovld without digits.
            if (a >= _ValOvldFmt) return fmtinfo.Ovld;

            // Magnitudes below the minimum pick their prefix and exponent as if they were the
            // minimum, while the digits still come from the real magnitude a.
            float d = Math.Max(a, _ValMinFmt);

            const int MaxDigits = 16; // Puffer mit der Länge begrenzen

            char[] str = new char[MaxDigits];
            for (int i = 0; i < str.Length; i++) str[i] = ' ';

            var ix = str.Length - 1;

            var pr = fmtinfo.PrFix.FindPrefix(d);        // Ausgabewert aufaddieren, ob ein Prefix passt

            d /= pr.Faktor;

            var expo = AdjustNumber(ref d, fmtinfo.MinReso);    // nach unten skalieren und exponent ausgeben.
            // Applies the same power of ten to the real magnitude, less the prefix exponent, so
            // the integer part of a holds the significant digits, for example 1.5 becomes 1500.
            a = MultPow10(a, (sbyte)(expo - pr.Exp10));

            var PrNoDigits = pr.Bez;

            var l = (long)d;
            var reso = fmtinfo.Resolution;
            // The thresholds are 2× and 5× MinReso; with MinReso 1000, normalised values from 1000
            // to 1999 use a step of 1, 2000 to 4999 a step of 2, and 5000 and above a step of 5.
            if (reso == FormatCmd.Reso.Auto)
            {
                if (l >= fmtinfo.MaxVal_5) reso = FormatCmd.Reso.e5;
                else if (l >= fmtinfo.MaxVal_2) reso = FormatCmd.Reso.e2;
                else reso = FormatCmd.Reso.e1;
            }

            // Doubling keeps one binary place of the fraction, so each step can round in integer
            // arithmetic; for a step of 1, 1500.6 gives 3001, then 3002 / 2 = 1501.
            var l2 = (long)(a * 2);
            var cnt = NumDigits(l2 / 2);
            switch (reso)
            {
                case FormatCmd.Reso.e5:
                    // Rounds to the nearest multiple of 5; for example, 5678 gives 11356, then
                    // 11361 / 10 × 5 = 5680.
                    l2 = (l2 + 5) / 10 * 5;
                    break;
                case FormatCmd.Reso.e2:
                    // Rounds to the nearest even number; for example, 2345 gives 4690, then 4692 /
                    // 4 × 2 = 2346.
                    l2 = (l2 + 2) / 4 * 2;
                    break;
                case FormatCmd.Reso.e1:
                default:
                    // cnt is recounted after this rounding, so the carry check below only applies
                    // to the 2 and 5 steps.
                    l2 = (l2 + 1) / 2;
                    cnt = NumDigits(l2);
                    break;
            }

            // The number of decimals equals the power-of-ten shift from AdjustNumber, for example
            // three for " 1.500  ".
            var decDigits = (byte)expo;
            // If rounding adds a digit, one decimal is dropped so the width stays the same; for
            // example, 9998 with step 5 gives 10000, so one decimal is dropped.
            if (cnt < NumDigits(l2)) { decDigits--; l2 /= 10; }

            _LastUnit = pr;
            // The prefix letter takes the rightmost position, so every result ends with it, or
            // with a space when there is no prefix.
            str[ix] = PrNoDigits;
            if (SpacePrefix) str[ix -= 1] = ' ';

            // Decimals beyond what the buffer can hold, next to '.', the integer digits and the sign,
            // are dropped.
            while (decDigits + 2 + Math.Max(1, NumDigits(l2) - decDigits) > ix) { decDigits--; l2 /= 10; }

            for (var i = decDigits; i > 0; i--)
            {
                ix -= 1;
                ExtractLastDigit(ref str[ix], ref l2);
            }

            str[ix -= 1] = '.';
            // Writes at most eight integer digits and stops once the rest is zero, but always
            // writes at least one digit, so a value below 1 still gets its leading "0".
            for (var i = 8; i > 0; i--)
            {
                ix -= 1;
                ExtractLastDigit(ref str[ix], ref l2);
                if (l2 == 0) break;
            }

            // The sign comes from the original Val; for a positive value, the slot holds the sign
            // character set in FormatCmd.
            str[ix -= 1] = (Val < 0) ? '-' : fmtinfo.PosSign;

            var s = new string(str, ix, str.Length - ix);
            // TrimBegin also removes a blank sign slot.
            return TrimBegin ? s.TrimStart() : s;
        }

        /// <summary>
        /// One set of FormatNumber settings. Resolution Auto derives the step from MaxVal_2 and
        /// MaxVal_5, which the constructor sets to 2× and 5× the integer part of MinReso.
        /// </summary>
        public class FormatCmd
        {
            public enum Reso
            {
                e1,
                e2,
                e5,
                Auto
            }

            public float MinReso;
            public Reso Resolution;
            public char PosSign;
            public Prefixes PrFix;
            public float ValMinFmt;
            public float ValOvldFmt;
            public int MaxVal_1;       // skalierte Anzeigeauflösung 1,2,5 für Auto-Resolution
            public int MaxVal_2;       // skalierte Anzeigeauflösung 1,2,5 für Auto-Resolution
            public int MaxVal_5;       // skalierte Anzeigeauflösung 1,2,5 für Auto-Resolution

            public string Ovld;

            /// <summary>
            /// Each preset is named for its MinReso, except Format4000_S, which uses 2000. All of
            /// them share a minimum of 0, an overload limit of 1e9 with the text " ++++  ", and ' '
            /// as the positive sign.
            /// </summary>
            public static readonly FormatCmd Format400_S = new FormatCmd(200f, Prefixes.PrefixType.Prefix_0_900, Reso.Auto, " ++++  ", ' ', '-', 0, 1000000000);
            public static readonly FormatCmd Format1000_S = new FormatCmd(1000f, Prefixes.PrefixType.Prefix_0_900, Reso.Auto, " ++++  ", ' ', '-', 0, 1000000000);
            public static readonly FormatCmd Format2000_S = new FormatCmd(2000f, Prefixes.PrefixType.Prefix_0_900, Reso.Auto, " ++++  ", ' ', '-', 0, 1000000000);
            public static readonly FormatCmd Format4000_S = new FormatCmd(2000f, Prefixes.PrefixType.Prefix_0_900, Reso.Auto, " ++++  ", ' ', '-', 0, 1000000000);
            public static readonly FormatCmd Format10000_S = new FormatCmd(10000f, Prefixes.PrefixType.Prefix_0_900, Reso.Auto, " ++++  ", ' ', '-', 0, 1000000000);
            public static readonly FormatCmd Format20000_S = new FormatCmd(20000f, Prefixes.PrefixType.Prefix_0_900, Reso.Auto, " ++++  ", ' ', '-', 0, 1000000000);

            public FormatCmd(float _MinReso, Prefixes.PrefixType pretyp, Reso reso, string Ovld, char PosSign, char NegSign, float _ValMinFmt,
                                    float _ValOverload)
            {
                MinReso = _MinReso;
                Resolution = reso;
                this.Ovld = Ovld;
                this.PosSign = PosSign;

                PrFix = new Prefixes(pretyp);
                ValMinFmt = _ValMinFmt;
                ValOvldFmt = _ValOverload;
                MaxVal_1 = (int)MinReso;
                MaxVal_2 = MaxVal_1 * 2;
                MaxVal_5 = MaxVal_1 * 5;
            }
        }
    }
}
