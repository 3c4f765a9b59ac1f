/*
 * Turns a measured resistance into a fixed-width display string with a metric prefix, taking scale
 * and rounding from tables keyed by measuring current. Two shared instances are created lazily,
 * one per table family, and each fixes its tables and low-range threshold in the constructor.
 * FormatResult lets GetUISet pick a table row and hands the value with one of that row's format
 * records to FormatUnit. FormatUnit scales with AdjustNumber and MultPow10, rounds, and writes
 * digits right to left through PrintDigit. It stores the chosen prefix in _LastUnit, which GetUnit
 * and GetFactor later report.
 */
using System;

namespace Peldetix.DataAdapter.Format
{
    /// <summary>
    /// Abbreviation for the following classes and structures used
    /// </summary>
    /// <remarks>
    /// FormatWR = Resistance and Winding Resistance
    /// sct = structure
    /// Pkt = dot
    /// N = normal (dot between digits)
    /// E = Exponent (DeciDot in an exponent like 1200.0 * 10^1V)
    /// Cmd = Command
    /// Fmt = Format
    /// </remarks>
    public class FormatWR
    {
        /// <summary>One structure for formatting with the necessary data.</summary>
        private struct sctFormatCmd
        {
            /// <summary>Numbers behind the dot.</summary>
            public byte Digits;
            /// <summary>
            /// Upper bound for the integer mantissa: AdjustNumber scales the value by powers of ten
            /// until it no longer exceeds this, which fixes how many significant digits are
            /// printed.
            /// </summary>
            public float MaxVal;
            /// <summary>Sign for negative values, Measurement data package must be "-" for negative values.</summary>
            public char NegSign;
            /// <summary>Error tag if out of range.</summary>
            public string Ovld;
            /// <summary>Decimal dot with exponential notation</summary>
            public char Pkt_E;
            /// <summary>Decimal dot without exponential notation</summary>
            public char Pkt_N;
            /// <summary>
            /// Written into the sign column for non-negative values; every format defined here uses
            /// a blank.
            /// </summary>
            public char PosSign;
            /// <summary>
            /// Rounding selector read by FormatUnit: 2 rounds to even counts, 5 to multiples of
            /// five, 45 to a step that grows with magnitude, anything else to the nearest count.
            /// </summary>
            public byte Reso;
            /// <summary>
            /// Mantissa limit after the prefix shift: above it FormatUnit moves to the next larger
            /// prefix, so 1234.5 with a limit of 900 prints as 1.235 k rather than 1234.5.
            /// </summary>
            public float Umbruch;

            public sctFormatCmd(float MaxVal, float Umbruch,
                                byte Digits, byte Reso, char Pkt_E, char Pkt_N,
                                string Ovld, char PosSign, char NegSign)
            {
                this.MaxVal = MaxVal;
                this.Umbruch = Umbruch;
                this.Digits = Digits;
                this.Reso = Reso;
                this.Pkt_E = Pkt_E;
                this.Pkt_N = Pkt_N;
                this.Ovld = Ovld;
                this.PosSign = PosSign;
                this.NegSign = NegSign;
            }
        }

        /// <summary>Structure of one switching level.</summary>
        private struct UISet
        {
            /// <summary>
            /// Used when the absolute resistance is below R_Min; Format2 covers R_Min up to R_Max.
            /// </summary>
            public sctFormatCmd Format;
            public sctFormatCmd Format2;
            /// <summary>
            /// Selection key: GetUISet and GetResolution keep the last row whose nominal current is
            /// at least the range or measured current.
            /// </summary>
            public float I_Nominal;
            // max. Resistance, at this one (!) Current range
            public float R_Max;
            /// <summary>
            /// Boundary between Format and Format2, and the floor FormatUnit uses to fix the
            /// decimal position of smaller values.
            /// </summary>
            public float R_Min;
            /// <summary>
            /// Read only by GetResolution.
            /// </summary>
            public float R_Reso;
            /// <summary>The Voltage keyword is hardcoded to 60V.</summary>
            public float U_Max;

            public UISet(float U_Max, float I_Nominal, float R_Min, float R_Max, float R_Reso, sctFormatCmd Format, sctFormatCmd Format2)
            {
                this.U_Max = U_Max;
                this.I_Nominal = I_Nominal;
                this.R_Min = R_Min;
                this.R_Max = R_Max;
                this.R_Reso = R_Reso;
                this.Format = Format;
                this.Format2 = Format2;
            }
        }

        /// <summary>Structure for a complete switching selection (I, R, excitation reversal) with the data necessary to calculate.</summary>
        private struct structUISet
        {
            /// <summary>
            /// Rows used in the low current range once the resistance exceeds 900; ordered by
            /// rising R_Max because GetUISet takes the first row the resistance stays below.
            /// </summary>
            public UISet[] UISets_R;
            /// <summary>
            /// Rows for ranges at or above the instance's low-range threshold.
            /// </summary>
            public UISet[] UISetsIHigh;
            /// <summary>
            /// Rows for ranges below that threshold with resistances up to 900.
            /// </summary>
            public UISet[] UISetsILow;

            public structUISet(UISet[] UISetsIHigh, UISet[] UISetsILow, UISet[] UISets_R)
            {
                this.UISetsIHigh = UISetsIHigh;
                this.UISetsILow = UISetsILow;
                this.UISets_R = UISets_R;
            }
        }
        /// <summary>Format instructions for several numbers pre and after the dot.</summary>
        private static readonly sctFormatCmd Format20000 =
        new sctFormatCmd(20000F, 900F, 5, 1, '_', '.', " ++++  ", ' ', '-');
        /// <summary>Format instructions 4.5 numbers pre and after the dot.</summary>
        private static readonly sctFormatCmd Format90000_1 =
        new sctFormatCmd(90000F, 900F, 5, 1, '_', '.', " ++++  ", ' ', '-');
        /// <summary>Format instructions 4.5 numbers pre and after the dot.</summary>
        private static readonly sctFormatCmd Format90000_2 =
        new sctFormatCmd(90000F, 900F, 5, 2, '_', '.', " ++++  ", ' ', '-');
        /// <summary>Format instructions 4.5 numbers pre and after the dot.</summary>
        private static readonly sctFormatCmd Format90000_5 =
        new sctFormatCmd(90000F, 900F, 5, 5, '_', '.', " ++++  ", ' ', '-');
        /// <summary>Format instructions 4.5 numbers pre and after the dot.</summary>
        private static readonly sctFormatCmd Format9000 =
        new sctFormatCmd(9000F, 900F, 4, 1, '_', '.', " ++++  ", ' ', '-');
        /// <summary>Format instructions 4.5 numbers pre and after the dot.</summary>
        private static readonly sctFormatCmd Format9000_2 =
        new sctFormatCmd(9000F, 900F, 4, 2, '_', '.', " ++++  ", ' ', '-');
        /// <summary>Format instructions 4.5 numbers pre and after the dot.</summary>
        private static readonly sctFormatCmd Format9000_5 =
        new sctFormatCmd(9000F, 900F, 4, 5, '_', '.', " ++++  ", ' ', '-');
        /// <summary>Format instructions for several numbers pre and after the dot.</summary>
        private static readonly sctFormatCmd Format2000 =
        new sctFormatCmd(2000F, 900F, 4, 1, '_', '.', " ++++  ", ' ', '-');
        /// <summary>
        /// Reso 45 makes FormatUnit round in steps of 1 below 20000 counts, 2 below 50000 and 5
        /// from 50000 on.
        /// </summary>
        private static readonly sctFormatCmd Format20000_S =
        new sctFormatCmd(90000F, 900F, 5, 45, '_', '.', " ++++  ", ' ', '-');

        /// <summary>
        /// Rows are ordered by falling I_Nominal; GetUISet keeps the last row whose nominal current
        /// still covers the current, so this order yields the smallest matching range.
        /// </summary>
        private static readonly UISet[] UISetsWR50_1_50A = new UISet[]{
        new UISet(60F,   50F, 0.0009F,      4F, 0.00000005F, Format90000_5, Format20000_S),
        new UISet(60F, 29.9F, 0.0009F,     20F, 0.0000001F, Format9000, Format20000_S),
        new UISet(60F, 14.9F, 0.005F,      50F, 0.0000002F, Format90000_2, Format20000_S),
        new UISet(60F, 7.9F,  0.009F,      100F, 0.0000005F, Format90000_5, Format20000_S),
        new UISet(60F, 2.9F,  0.02F,      550F, 0.000001F, Format90000_1, Format20000_S),
        new UISet(60F, 1.05F,  0.02F,     500F, 0.000002F, Format90000_1, Format20000_S),
        new UISet(60F, 0.499F, 0.02F,     500F, 0.000005F, Format90000_1, Format9000_2),
        new UISet(60F, 0.199F, 0.02F,     500F, 0.00001F, Format90000_1, Format9000_5)};

        /// <summary>
        /// Low-current rows of the same family, also ordered by falling I_Nominal and selected the
        /// same way.
        /// </summary>
        private static readonly UISet[] UISetsWR50_0_1A = new UISet[]{
        new UISet(60F, 1.05F, 0.05F,      500F, 0.000002F, Format90000_2, Format20000_S),
        new UISet(60F, 0.69F, 0.09F,    1000F, 0.000005F, Format90000_5, Format20000_S),
        new UISet(60F, 0.29F, 0.2F,    3000F, 0.00001F, Format90000_1, Format20000_S),
        new UISet(60F, 0.09F, 0.5F,    5000F, 0.00002F, Format90000_2, Format20000_S),
        new UISet(60F, 0.069F, 0.9F,   110000F, 0.00005F, Format90000_5, Format20000_S),
        new UISet(60F, 0.029F, 2F,   110000F, 0.0001F, Format90000_1, Format20000_S),
        new UISet(60F, 0.010F, 5F,   110000F, 0.0002F, Format90000_2, Format20000_S)
    };
        private UISet FullR = new UISet(60F, 50F, 0.0009F, 400000F, 0.00000005F, Format90000_5, Format20000_S);
        /// <summary>
        /// Range currents strictly below this threshold select the low-current tables; set by the
        /// constructor.
        /// </summary>
        private float fLowRange;
        /// <summary>
        /// GetUISet falls back to index 6, so this table and its WR14 counterpart need seven rows.
        /// </summary>
        private static readonly UISet[] UISetsWR50_R =
           {
        new UISet(60F, 0.1F, 0.01F,   900F, 0.01F, Format9000,   Format20000_S),
        new UISet(60F, 0.1F, 900F,  2000F, 0.2F, Format9000,   Format90000_2),
        new UISet(60F, 0.1F, 2000F,  5000F, 0.5F, Format9000,   Format90000_5),
        new UISet(60F, 0.1F, 5000F,  9000F, 1F, Format9000,   Format9000),
        new UISet(60F, 0.1F, 9000F,  20000F, 20F, Format9000,   Format9000_2),
        new UISet(60F, 0.1F, 20000F,  50000F, 50F, Format9000,   Format9000_5),
        new UISet(60F, 0.1F, 50000F,  110000F, 100F, Format9000, Format2000)
        };
        /// <summary>
        /// Table set assigned by the constructor when WR14 is false.
        /// </summary>
        private static structUISet UISetWR50 = new structUISet(FormatWR.UISetsWR50_1_50A, FormatWR.UISetsWR50_0_1A, FormatWR.UISetsWR50_R);
        /// <summary>
        /// Same ordering rule as the other current tables: falling I_Nominal.
        /// </summary>
        private static readonly UISet[] UISetsWR14_1_15A = new UISet[]{
        new UISet(60F,   15F, 0.0009F,      150F, 0.00000005F, Format90000_5, Format20000_S),
        new UISet(60F, 9.95F, 0.0009F,     150F, 0.0000001F, Format9000, Format20000_S),
        new UISet(60F, 4.95F, 0.009F,      150F, 0.0000005F, Format90000_5, Format20000_S),
        new UISet(60F, 1.05F,  0.02F,      150F, 0.000001F, Format90000_1, Format20000_S),
        new UISet(60F, 0.499F, 0.02F,     150F, 0.000002F, Format90000_2, Format9000_2),
        new UISet(60F, 0.199F, 0.02F,     150F, 0.000005F, Format90000_5, Format9000_5)};
        private static readonly UISet[] UISetsWR14_0_1A = new UISet[]{
        new UISet(60F, 1F, 0.09F,      250F, 0.000001F, Format90000_1, Format20000_S),
        new UISet(60F, 0.499F, 0.09F,      250F, 0.000002F, Format90000_2, Format20000_S),
        new UISet(60F, 0.099F, 0.9F,      1200F, 0.000010F, Format90000_1, Format20000_S),
        new UISet(60F, 0.024F, 0.9F,      10000F, 0.1F, Format9000, Format20000_S)};

        private static readonly UISet[] UISetsWR14_R =
              {
        new UISet(60F, 0.1F, 0.01F,   900F, 0.01F,   Format9000,   Format20000_S),
        new UISet(60F, 0.1F, 900F,  2000F, 0.2F,   Format9000,   Format90000_2),
        new UISet(60F, 0.1F, 2000F,  5000F, 0.5F,   Format9000,   Format90000_5),
        new UISet(60F, 0.1F, 5000F,  9000F, 1F,     Format9000,   Format9000),
        new UISet(60F, 0.1F, 9000F,  20000F, 20F,   Format9000,   Format9000_2),
        new UISet(60F, 0.1F, 20000F,  50000F, 50F,   Format9000,   Format9000_5),
        new UISet(60F, 0.1F, 50000F,  110000F, 100F, Format9000, Format2000)
        };
        /// <summary>
        /// Table set assigned by the constructor when WR14 is true.
        /// </summary>
        private static structUISet UISetWR14 = new structUISet(FormatWR.UISetsWR14_1_15A, FormatWR.UISetsWR14_0_1A, FormatWR.UISetsWR14_R);

        /// <summary>
        /// Cached instances, created on first request through FormatWR14 and FormatWRxx and then
        /// shared by all callers.
        /// </summary>
        private static FormatWR _Fmt14;
        private static FormatWR _Fmt50;
        /// <summary>
        /// Prefixes from largest to smallest; FormatUnit indexes them with unitIndex + 3, so
        /// unitIndex -1 gives 'k', 0 the blank for no prefix and 1 'm'.
        /// </summary>
        private static readonly char[] Units = new char[] { 'G', 'M', 'k', ' ', 'm', 'μ', 'n' };

        /// <summary>
        /// Prefix of the last number FormatUnit printed; overflow and zero-current results return
        /// before updating it, so GetUnit then still reports the previous prefix. Before any
        /// formatting it is the blank, for which GetFactor gives 1.
        /// </summary>
        private char _LastUnit = ' ';

        /// <summary>
        /// Set once in the constructor to one of the two table sets.
        /// </summary>
        private structUISet CurrentUISets
        {
            get;
            set;
        }
        /// <summary>
        /// Creates the WR14 instance on first access and returns the same object afterwards.
        /// </summary>
        public static FormatWR FormatWR14
        {
            get
            {
                if (_Fmt14 == null)
                {
                    _Fmt14 = new FormatWR(true);
                }
                return _Fmt14;
            }
        }
        /// <summary>WR50-Format, statisch aufrufbar (FormatWR50.FormatResult)</summary>
        public static class FormatWR50
        {
            /// <summary>
            /// Delegates to the shared non-WR14 instance, so it also updates that instance's
            /// _LastUnit.
            /// </summary>
            public static string FormatResult(float I, float R, float Range)
            {
                return FormatWR.FormatWRxx(false).FormatResult(I, R, Range);
            }
        }

        public char GetUnit()
        {
            return this._LastUnit;
        }
        /// <summary>
        /// Only the table set and the low-range threshold differ between variants: 0.205 for WR14
        /// and 1.05 otherwise.
        /// </summary>
        public FormatWR(bool WR14)
        {
            if (WR14)
            {
                this.CurrentUISets = FormatWR.UISetWR14;
                this.fLowRange = 0.205F;
            }
            else
            {
                this.CurrentUISets = FormatWR.UISetWR50;
                this.fLowRange = 1.05F;
            }
        }
        /// <summary>
        /// Returns the cached instance for the requested variant, creating the non-WR14 one here on
        /// first use and the WR14 one through its property.
        /// </summary>
        public static FormatWR FormatWRxx(bool bWR14)
        {
            if (bWR14)
            {
                return FormatWR.FormatWR14;
            }
            if (_Fmt50 == null)
            {
                _Fmt50 = new FormatWR(false);
            }
            return _Fmt50;
        }
        /// <summary>
        /// The comparison is strict: with the 1.05 threshold a range of 1.0 is low, while 1.05
        /// itself selects the high-current table.
        /// </summary>
        public bool IsLowRange(float I)
        {
            return Math.Abs(I) < this.fLowRange;
        }

        /// <summary>
        /// Returns the row whose limits and formats apply to one result; all three inputs are used
        /// as absolute values.
        /// </summary>
        private UISet GetUISet(float IRange, float Rist, float Ix)
        {
            IRange = Math.Abs(IRange);
            Ix = Math.Abs(Ix);
            float absR = Math.Abs(Rist);
            UISet result;
            if (this.IsLowRange(IRange))
            {
                // Up to 900 the low-current table is searched by current; above that the
                // resistance alone picks a row from UISets_R.
                if (absR <= 900f)
                {
                    result = this.CurrentUISets.UISetsILow[0];
                    // A measured current below 90 % of the range becomes the search key, so a
                    // smaller range row can match: in the WR50 low table, range 0.5 with current
                    // 0.1 and resistance up to 900 gives the 0.29 row instead of the 0.69 row.
                    if (Ix < 0.9f * IRange)
                    {
                        // We have not reached 90%, so use lowest measuring range.
                        IRange = Ix;
                    }
                    UISet[] sets = this.CurrentUISets.UISetsILow;
                    // No break: each matching row overwrites result, so the last match wins; if
                    // none matches, row 0 remains.
                    for (int i = 0; i < sets.Length; i++)
                    {
                        UISet uiSet = sets[i];
                        if (uiSet.I_Nominal >= Math.Abs(IRange))
                        {
                            result = uiSet;
                        }
                    }
                }
                else
                {
                    UISet[] sets = this.CurrentUISets.UISets_R;
                    for (int i = 0; i < sets.Length; i++)
                    {
                        UISet uiSet = sets[i];
                        if (absR < uiSet.R_Max)
                        {
                            return uiSet;
                        }
                    }
                    // Resistances not below any R_Max fall back to the last row; FormatResult
                    // formats one equal to its R_Max and reports overload above it.
                    return this.CurrentUISets.UISets_R[6];
                }
            }
            else
            {
                // High-current search: same 90 % rule and last-match selection as the low table.
                result = this.CurrentUISets.UISetsIHigh[0];
                if (Ix < 0.9f * IRange)
                {
                    // We have not reached 90%, so use lowest measuring range.
                    IRange = Ix;
                }
                UISet[] sets = this.CurrentUISets.UISetsIHigh;
                for (int i = 0; i < sets.Length; i++)
                {
                    UISet uiSet = sets[i];
                    if (uiSet.I_Nominal >= IRange)
                    {
                        result = uiSet;
                    }
                }
            }
            return result;
        }

        /// <summary>Gets the real Resolution value from the Range-Value showed in the Trafo-profile-creator.</summary>
        public float GetResolution(float Range)
        {
            float result;
            // Same row choice as GetUISet's current search, but keyed by the range alone, without
            // the 90 % rule or the resistance split, and returning R_Reso; for WR50, range 0.5
            // gives 0.000005.
            if (IsLowRange(Range))
            {
                result = this.CurrentUISets.UISetsILow[0].R_Reso;
                UISet[] sets = this.CurrentUISets.UISetsILow;
                for (int i = 0; i < sets.Length; i++)
                {
                    UISet uiSet = sets[i];
                    if (uiSet.I_Nominal >= Range)
                    {
                        result = uiSet.R_Reso;
                    }
                }
            }
            else
            {
                result = this.CurrentUISets.UISetsIHigh[0].R_Reso;
                UISet[] sets = this.CurrentUISets.UISetsIHigh;
                for (int i = 0; i < sets.Length; i++)
                {
                    UISet uiSet = sets[i];
                    if (uiSet.I_Nominal >= Range)
                    {
                        result = uiSet.R_Reso;
                    }
                }
            }
            return result;
        }

        /// <summary>Uses the unit and returns the necessary factor.</summary>
        /// <remarks>Quite useless..</remarks>
        public float GetFactor()
        {
            // Maps the last printed prefix to its power of ten; the default of 0 is reached only
            // by a character not in Units.
            switch (this._LastUnit)
            {
                case 'G':
                    return 1E+09f;
                case 'M':
                    return 1E+06f;
                case 'k':
                    return 1E+03f;
                case ' ':
                    return 1f;
                case 'm':
                    return 0.001f;
                case 'μ':
                    return 1E-06f;
                case 'n':
                    return 1E-09f;
                default:
                    return 0f;
            }
        }

        /// <summary>Measured temperature as a string.</summary>
        public static string FormatTemperature(float T)
        {
            string result = string.Empty;

            // Readings below -30 or above 200 are replaced by fixed placeholders; -30 and 200
            // themselves still print as numbers.
            if (T < -30f)
            {
                result = "--.- °C";
            }
            else
            {
                if (T > 200f)
                {
                    result = "++.+ °C";
                }
                else
                {
                    // string.Format without a provider uses the current culture, so the decimal
                    // separator may be a comma.
                    result = string.Format("{0:0.0} °C", T);
                }
            }
            return result;
        }

        /// <summary>Result with calculation for the best resolution of R</summary>
        public string FormatResult(float I, float R, float Range)
        {
            // Appends the Ω sign by default.
            return FormatResult(I, R, Range, true);
        }
        public string FormatResult(float I, float R, float Range, bool WithOhm)
        {
            string text = string.Empty;
            // Only an exact zero current yields the placeholder; any nonzero current, however
            // small, goes through table selection.
            if (I == 0f)
            {
                //Fehlerhafte Ergebnis
                text = "---.- ";
            }
            else
            {
                UISet uISet = this.GetUISet(Range, R, I);
                // Values above the row's R_Max print the overload text of Format; otherwise Format
                // serves |R| below R_Min and Format2 the rest, with R_Min as the scaling floor.
                if (R <= uISet.R_Max)
                {
                    text = this.FormatUnit(R, Math.Abs(R) < uISet.R_Min ? uISet.Format : uISet.Format2, uISet.R_Min);
                }
                else
                {
                    text = uISet.Format.Ovld;
                }
            }
            if (WithOhm)
            {
                text += "Ω";
            }
            // A single Replace pass turns each pair of spaces into one, so the blank column before
            // the unit collapses: ' 12.34  Ω' becomes ' 12.34 Ω'.
            return text.Replace("  ", " "); // remove double space
        }

        /// <summary>Multiplies f with 10^s  with advanced calculation for the Prefix.</summary>
        private static float MultPow10(float f, short s)
        {
            // Scales by thousands first and then tens; negative exponents multiply by 0.001 and
            // 0.1, so s = -4 applies 0.001 once and 0.1 once.
            if (s >= 0)
            {
                while (s >= 3)
                {
                    f *= 1000f;
                    s -= 3;
                }
                while (s >= 1)
                {
                    f *= 10f;
                    s -= 1;
                }
            }
            else
            {
                while (s <= -3)
                {
                    f *= 0.001f;
                    s += 3; // new for negative values
                }
                while (s <= -1)
                {
                    f *= 0.1f;
                    s += 1; // new for negative values
                }
            }
            return f;
        }

        /// <summary>Uses this quite nice calculation from the original firmware to calculate the right prefix for the number.</summary>
        private static short AdjustNumber(ref float f, float Max)
        {
            // Brings a positive f to the largest value not above Max by powers of ten and returns
            // the exponent used: 12.34 with Max 9000 ends at 1234 and returns 2, while 123456 ends
            // near 1234.56 and returns -2.
            short exponent = 0;
            while (f < Max)
            {
                f *= 10f;
                exponent += 1;
            }
            while (f > Max)
            {
                f *= 0.1f;
                exponent -= 1;
            }
            return exponent;
        }

        /// <summary>Copied from the Firmware.</summary>
        private static long PrintDigit(ref char t, long z)
        {
            // 48 is the character code of '0', so z = 1234 writes '4' and returns 123 for the next
            // digit.
            t = (char)(z % 10L + 48L);
            return z / 10L;
        }

        private string FormatUnit(float f, sctFormatCmd format, float fMin)
        {
            float value;
            // value becomes the printed digits, while scaled only steers the exponent and prefix
            // choice.
            float scaled = value = Math.Abs(f);
            char[] chars;

            // Magnitudes above 1e9 print the overload text and leave _LastUnit unchanged.
            if (value > 1E+09)
            {
                //Ausgabe von String in char-Array
                chars = format.Ovld.ToCharArray();
                return new string(chars);
            }
            // Digits places plus sign, dot, the blank before the unit and the unit itself, filled
            // from the right.
            chars = new char[(int)(format.Digits + 2 + 2)];
            for (byte index = 0; index < chars.Length; index += 1)
            {
                chars[(int)index] = ' ';
            }
            byte pos = (byte)(chars.Length - 1);
            // Small values borrow fMin's scale so their decimal point sits where fMin's would;
            // with a positive fMin this also keeps a zero value from reaching AdjustNumber as
            // zero.
            if (value < fMin)
            {
                scaled = fMin;
            }
            // AdjustNumber verändert scaled (ByRef)
            short exponent = FormatWR.AdjustNumber(ref scaled, format.MaxVal);
            // value is scaled by the same power, so its integer part holds the digits to print.
            value = FormatWR.MultPow10(value, exponent);

            long digits;
            // Reso 2 rounds the truncated count up to the next even number by adding 1 and
            // clearing the lowest bit, so 1233.7 and 1234.2 both give 1234.
            if (format.Reso == 2)
            {
                //Gerade, halbe Reso
                digits = ((long)value + 1L) & 4294967294L;
            }
            else
            {
                digits = (long)(value + 0.5);
                if (format.Reso == 5)
                {
                    // Rounds to the nearest multiple of five: 1237 gives 1235 and 1238 gives 1240.
                    digits = (digits + 2L) / 5L * 5L;
                }
            }
            // 20.06.12: New to deal with FullRange resulting in 0.00x
            if (format.Reso == 45)
            {
                // Reso 45 overrides the count computed above with a step chosen by magnitude:
                // 52347.6 gives 52350, 31234.3 gives 31234, and smaller counts round to the
                // nearest unit.
                if (digits >= 50000)
                {
                    digits = (long)(value + 2.5) / 5L * 5L;
                }
                else
                {
                    if (digits >= 20000)
                    {
                        digits = (long)(value + 1.0) & 4294967294L;
                    }
                    else
                    {
                        digits = (long)(value + 0.5);
                    }
                }
            }

            // if without Abs(f), then lowest range is 3digits (e.g. 5,00x).
            int unitIndex = ((int)exponent + 30) % 3;
            // Adding 30 keeps % and / non-negative for exponents down to -30; together with the
            // next line the exponent splits into a prefix step of three and a leftover shift:
            // exponent 2 gives remainder 2 and unitIndex 0, exponent -2 gives remainder 1 and
            // unitIndex -1.
            scaled = FormatWR.MultPow10(scaled, (short)(-unitIndex));
            unitIndex = ((int)exponent + 30) / 3 - 10;
            // if without Abs(f), then lowest range is 4digits (e.g. 15,12)
            if (scaled > format.Umbruch)
            {
                // scaled now holds the mantissa for this prefix; above Umbruch one step to the
                // larger prefix adds three decimals, e.g. 1234.5 becomes 1.235 with 'k'.
                unitIndex--;
            }
            // if without Abs(f), then lowest range is 5digits (e.g. 150,12)

            byte decimals = (byte)((int)exponent - 3 * unitIndex);
            // decimals counts the digits after the dot: 123456 with Format9000 has exponent -2 and
            // unitIndex -1, giving one decimal and 'k', printed as 123.5 k.
            char unit = Units[(int)((sbyte)(unitIndex + 3))];
            this._LastUnit = unit;
            chars[(int)pos] = unit;
            // Skips one slot so a blank always separates the number from the unit.
            pos = (byte)(pos - 1);

            int count;
            // Check for dot after number
            if (decimals == 0)
            {
                // With no decimals the number ends in Pkt_E instead of a decimal dot.
                chars[(int)(pos = (byte)(pos - 1))] = format.Pkt_E;
            }
            else
            {
                count = (int)decimals;
                do
                {
                    pos = (byte)(pos - 1);
                    digits = FormatWR.PrintDigit(ref chars[(int)pos], digits);
                    count--;
                }
                while (count != 0);
                chars[(int)(pos = (byte)(pos - 1))] = format.Pkt_N;
            }

            // Digits is the total digit count, so the rest go before the dot; one is printed there
            // even when all are decimals.
            count = (int)format.Digits - (int)decimals;
            if (count == 0)
            {
                // Print a digit before the dot
                count = 1;
            }
            do
            {
                pos = (byte)(pos - 1);
                digits = FormatWR.PrintDigit(ref chars[(int)pos], digits);
                // Leading zeros are dropped: the loop ends once the remaining count reaches zero,
                // after at least one digit.
                if (digits == 0L)
                {
                    break;
                }
                count--;
            }
            while (count != 0);

            // The sign sits directly left of the first printed digit; unused positions further
            // left stay blank.
            if (f < 0f)
            {
                chars[(int)(pos = (byte)(pos - 1))] = format.NegSign;
            }
            else
            {
                chars[(int)(pos = (byte)(pos - 1))] = format.PosSign;
            }
            return new string(chars);
        }

        /// <summary>
        /// The range (at least 1) stands in for the current, so it avoids the zero-current dashes and
        /// never falls below 90% of the range: the range alone chooses the table.
        /// </summary>
        public string Format_Prefix(float d, float Range)
        {
            // Trim removes the sign blank and the trailing blank, so a plain value comes back as
            // '12.34'.
            return this.FormatResult(Math.Max(1f, Math.Abs(Range)), d, Range, false).Trim();
        }
        public static float Parse_Prefix(string NumberwithPrefix)
        {
            //= "0.5 mOhm"
            string text = string.Empty;
            // A null argument throws a NullReferenceException here, before the try block.
            text = NumberwithPrefix.Trim();
            int i;
            float factor = 1f;
            // i stops at the first character that is not a digit or dot; a leading minus stops it
            // at 0.
            for (i = 0; i < text.Length; i++)
            {
                if ("0123456789.".IndexOf(text[i]) == -1)
                {
                    break;
                }
            }
            if (text.Length > i)
            {
                // Only the first non-blank character after the number counts: k multiplies by
                // 1000, m by 0.001, μ or u by 0.000001, anything else by 1, so '0.5 mOhm' gives
                // 0.0005.
                char c = text.Substring(i).Trim()[0];
                switch (c)
                {
                    case 'k':
                        factor = 1000f;
                        break;
                    case 'm':
                        factor = 0.001f;
                        break;
                    default:
                        if (c == 'μ' || c == 'u')
                        {
                            factor = 0.000001f;
                        }
                        break;
                }
            }
            float result;
            try
            {
                // Convert.ToSingle uses the invariant culture, so the dot is always read as the
                // decimal separator.
                float number = System.Convert.ToSingle(text.Substring(0, i), System.Globalization.CultureInfo.InvariantCulture);
                number *= factor;
                result = number;
            }
            catch
            {
                // An empty or malformed number part, as for '-5' or '1.2.3', yields 0.
                result = 0f;
            }
            return result;
        }
        /// <summary>Formatted value for full range (R).</summary>
        public string FormatR_FullRange(float f)
        {
            // Fixed format with Reso 5 and a floor of 0.0001, bypassing table selection; it still
            // updates _LastUnit.
            return this.FormatUnit(f, FormatWR.Format90000_5, 0.0001f);
        }
    }
}
