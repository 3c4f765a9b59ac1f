/*
 * Turns resistance, temperature, voltage and ratio values into display strings. For resistance,
 * FormatResult uses GetUISet to pick a row from the range tables, then chooses one of that row's
 * two format commands. FormatUnit then scales the value to the command's digit count, rounds it to
 * the command's step and writes the characters from right to left, ending with an SI prefix.
 * FormatUnit also stores that prefix in the static _LastUnit, which GetUnit and GetFactor read
 * back. Those two therefore describe the last value that got a prefix, and before any such value
 * they return the default char and 0.0. GetResolution walks the same current tables to give the
 * step for a range.
 */
using System;

namespace Peldetix.DataAdapter
{
    /// <summary>
    /// Format for Ampère and ohm. Adaptive to the resistance size, the readings will be auto adjusted to fit the display of screen. 
    /// </summary>
    public class Format
    {
        /// <summary>
        /// One display layout; FormatUnit reads MaxVal for scaling, Umbruch for prefix choice,
        /// Digits for width, Reso as a rounding mode (1, 2, 5 or the stepped mode 45), and the
        /// point, sign and overflow texts.
        /// </summary>
        private struct sctFormatCmd
        {
            public float MaxVal;// limit of automatic selecting of next higher unit
            public float Umbruch;// limit of adjusting of 3-digit-Block to the greatest significance will be taken over from last fork of  a row
            public byte Digits;// numbers of display positions of the resulting representation 4 or 5 displays digits without the point
            public byte Reso;// resolution acc. To Digits
            public char Pkt_E;// decimal point set behind the SI-Prefix
            public char Pkt_N;// decimal point set between the 3-digit-Block
            public string Ovld;// representation of overflow (exceeding overflow limit)
            public char PosSign;//sign for positive numbers example: "+", " " or " "
            public char NegSign;// Sign for negative numbers example "-", '-' or "-"
            public sctFormatCmd(float MaxVal,
                float Umbruch,
                byte Digits,
                byte Reso,
                char Pkt_E,
                char Pkt_N,
                string Ovld,
                char PosSign,
                char NegSign
                )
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
        /// <summary>
        /// One row of a range table: the current it applies to, its resistance window and
        /// resolution, and the two layouts FormatResult chooses between.
        /// </summary>
        private struct UISet
        {
            public float U_Max;
            /// <summary>
            /// Selection key: GetUISet and GetResolution keep the last row whose value is at least
            /// the requested current.
            /// </summary>
            public float I_Nominal;
            /// <summary>
            /// FormatResult uses Format below this magnitude and Format2 at or above it. FormatUnit
            /// also never scales from a value smaller than this.
            /// </summary>
            public float R_Min;
            /// <summary>
            /// Readings above this become the overflow text; in UISetsWR50_R it also selects the
            /// row by resistance.
            /// </summary>
            public float R_Max;
            /// <summary>
            /// Returned by GetResolution for the selected row.
            /// </summary>
            public float R_Reso;
            public sctFormatCmd Format;
            public sctFormatCmd Format2;
            public UISet(
                float U_Max,
                float I_Nominal,
                float R_Min,
                float R_Max,
                float R_Reso,
                sctFormatCmd Format,
                sctFormatCmd Format2
                )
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
        /// <summary>
        /// Shared layouts; apart from the last one, they differ only in MaxVal, digit count and
        /// rounding step.
        /// </summary>
        private static readonly sctFormatCmd Format20000 = new sctFormatCmd(20000f, 900f, 5, 1, '_', '.', " ++++  ", ' ', '-');
        private static readonly sctFormatCmd Format90000_1 = new sctFormatCmd(90000f, 900f, 5, 1, '_', '.', " ++++  ", ' ', '-');
        private static readonly sctFormatCmd Format90000_2 = new sctFormatCmd(90000f, 900f, 5, 2, '_', '.', " ++++  ", ' ', '-');
        private static readonly sctFormatCmd Format90000_5 = new sctFormatCmd(90000f, 900f, 5, 5, '_', '.', " ++++  ", ' ', '-');
        private static readonly sctFormatCmd Format9000 = new sctFormatCmd(9000f, 900f, 4, 1, '_', '.', " ++++  ", ' ', '-');
        private static readonly sctFormatCmd Format9000_2 = new sctFormatCmd(9000f, 900f, 4, 2, '_', '.', " ++++  ", ' ', '-');
        private static readonly sctFormatCmd Format9000_5 = new sctFormatCmd(9000f, 900f, 4, 5, '_', '.', " ++++  ", ' ', '-');
        private static readonly sctFormatCmd Format2000 = new sctFormatCmd(2000f, 900f, 4, 1, '_', '.', " ++++  ", ' ', '-');
        /// <summary>
        /// Rounding mode 45 makes FormatUnit use step 5 from 50000 counts, step 2 from 20000 and
        /// step 1 below that.
        /// </summary>
        private static readonly sctFormatCmd Format20000_S = new sctFormatCmd(90000f, 900f, 5, 45, '_', '.', " ++++  ", ' ', '-');
        /// <summary>
        /// Rows for ranges from 1.05 A upward, in falling I_Nominal order so that the last match is
        /// the smallest nominal that still covers the current.
        /// </summary>
        private static readonly UISet[] UISetsWR50_1_50A = {
                                                              new UISet(60f, 50f, 0.0009f, 4f,          0.00000005f,    Format90000_5, Format20000_S),

                                                              new UISet(60f, 29.9f, 0.0009f, 20f,       0.0000001f,     Format9000, Format20000_S),
                                                              new UISet(60f, 14.9f, 0.005f, 50f,        0.0000002f,     Format90000_2, Format20000_S),
                                                              new UISet(60f, 7.9f, 0.009f, 100f,       0.0000005f,     Format90000_5, Format20000_S),

                                                              new UISet(60f, 2.9f, 0.02f,  550f,      0.000001f,      Format90000_1, Format20000_S),
                                                              new UISet(60f, 1.05f, 0.02f,  500f,      0.000002f,      Format90000_1, Format20000_S),

                                                              new UISet(60f, 0.499f, 0.02f,  500f,     0.000005f,      Format90000_1, Format9000_2),
                                                              new UISet(60f, 0.199f, 0.02f,  500f,     0.00001f,       Format90000_1, Format9000_5),

                                                          };
        /// <summary>
        /// Rows for ranges below 1.05 A when the resistance is at most 900; ordered by falling
        /// I_Nominal like the table above.
        /// </summary>
        private static readonly UISet[] UISetsWR50_0_1A = {
                #region 0-1A  

                new UISet(60f, 1.05f, 0.05f, 500f,      0.000002f,       Format90000_2, Format20000_S),

                new UISet(60f, 0.69f, 0.09f, 1000f,      0.000005f,      Format90000_5, Format20000_S),

                new UISet(60f, 0.29f, 0.2f,  3000f,      0.00001f,       Format90000_1, Format20000_S),

                new UISet(60f, 0.09f, 0.5f,  5000f,      0.00002f,       Format90000_2, Format20000_S),

                new UISet(60f, 0.069f, 0.9f,  110000f,      0.00005f,       Format90000_5, Format20000_S),

                new UISet(60f, 0.029f, 2f,  110000f,      0.0001f,        Format90000_1, Format20000_S),

                new UISet(60f, 0.01f, 5f,  110000f,      0.0002f,        Format90000_2, Format20000_S),

                #endregion
                                                          };
        /// <summary>
        /// Rows for ranges below 1.05 A with resistance above 900, chosen by ascending R_Max rather
        /// than by current.
        /// </summary>
        private static readonly UISet[] UISetsWR50_R = {

                new UISet(60f, 0.1f, 0.01f, 900f,          0.01f,          Format9000, Format20000_S),               
                new UISet(60f, 0.1f, 900f,  2000f,         0.2f,           Format9000, Format90000_2),         
                new UISet(60f, 0.1f, 2000f,  5000f,        0.5f,           Format9000, Format90000_5),               
                new UISet(60f, 0.1f, 5000f,  9000f,        1f,             Format9000, Format9000),       
                new UISet(60f, 0.1f, 9000f,  20000f,       20f,            Format9000, Format9000_2),        
                new UISet(60f, 0.1f, 20000f,  50000f,      50f,            Format9000, Format9000_5),              
                new UISet(60f, 0.1f, 50000f, 110000f,       100f,           Format9000, Format2000),
                                                        };
        /// <summary>
        /// Indexed by the prefix exponent plus 3: index 3 is no prefix, lower indices step up by
        /// 1000 and higher ones step down.
        /// </summary>
        private static readonly char[] Units = { 'G', 'M', 'k', ' ', 'm', 'μ', 'n' };
        /// <summary>
        /// Written only by FormatUnit; it stays the default char until a value reaches prefix
        /// selection.
        /// </summary>
        static char _LastUnit;

        /// <summary>
        /// Picks the range row from the range, the resistance and the measured current; all three
        /// are taken as magnitudes.
        /// </summary>
        private static UISet GetUISet(float IRange, float Rist, float Ix)
        {
            IRange = Math.Abs(IRange);
            Ix = Math.Abs(Ix);
            float num = Math.Abs(Rist);
            // Ranges below 1.05 use the low-current tables.
            if (Math.Abs(IRange) < 1.05f)
            {
                #region
                // Up to 900 the row follows current; above that it follows resistance alone.
                if (num <= 900f)
                {
                    var uISet = UISetsWR50_0_1A[0];
                    // A current under 90 % of the range stands in for the range. Example: range
                    // 0.1 with Ix 0.05 selects the 0.069 row instead of the 0.29 row.
                    if (Ix < 0.9f * IRange)
                    {
                        IRange = Ix;
                    }
                    // No break, so the last row that still covers the current wins; if none does,
                    // row 0 is kept.
                    foreach (UISet current in UISetsWR50_0_1A)
                    {
                        if (current.I_Nominal >= Math.Abs(IRange))
                        {
                            uISet = current;
                        }
                    }
                    return uISet;
                }
                // First row whose R_Max exceeds the resistance.
                foreach (UISet current2 in UISetsWR50_R)
                {
                    if (num < current2.R_Max)
                    {
                        return current2;
                    }
                }

                // Resistances at or beyond the last R_Max fall back to the top row, and
                // FormatResult then shows overflow for them.
                return UISetsWR50_R[6];
                #endregion
            }
            var uISet2 = UISetsWR50_1_50A[0];
            // Same substitution for high ranges; the 1-50A table also has rows below 1.05 that a
            // small Ix can reach.
            if (Ix < 0.9f * IRange)
            {
                IRange = Ix;
            }
            foreach (UISet current3 in UISetsWR50_1_50A)
            {
                if (current3.I_Nominal >= IRange)
                {
                    uISet2 = current3;
                }
            }
            return uISet2;
        }
        /// <summary>
        /// Gets the resulution of the reading, based on currnet range
        /// </summary>
        /// <param name="Range">The range. Corresponding with readings</param>
        /// <returns></returns>
        public static float GetResolution(float Range)
        {
            float num;
            // Uses the same last-covering-row walk as GetUISet, but with neither the current
            // substitution nor the resistance table, and Range is not made absolute.
            if (Range < 1.05f)
            {
                num = UISetsWR50_0_1A[0].R_Reso;
                foreach (UISet item in UISetsWR50_0_1A)
                {
                    if (item.I_Nominal >= Range)
                    {
                        num = item.R_Reso;
                    }
                }
            }
            else
            {
                num = UISetsWR50_1_50A[0].R_Reso;
                foreach (UISet item2 in UISetsWR50_1_50A)
                {
                    if (item2.I_Nominal >= Range)
                    {
                        num = item2.R_Reso;
                    }
                }
            }
            return num;
        }
        /// <summary>
        /// Gets the factor corresponding with current UI prefix
        /// </summary>
        /// <returns></returns>
        public static double GetFactor()
        {
            // Reports the multiplier for the prefix last chosen by FormatUnit.
            switch (_LastUnit)
            {
                #region
                case 'G':
                    return 1E+09;
                case 'M':
                    return 1000000.0;
                case 'k':
                    return 1000.0;
                case ' ':
                    return 1.0;
                case 'm':
                    return 0.001;
                case 'μ':
                    return 1E-06;
                case 'n':
                    return 1E-09;
                // Reached before any prefix has been chosen, so callers get 0.0 then.
                default:
                    return 0.0;
                #endregion
            }
        }
        /// <summary>
        /// Gets the unit.
        /// </summary>
        /// <returns></returns>
        public static char GetUnit()
        {
            return _LastUnit;
        }
        /// <summary>
        /// Formats the temperature.
        /// </summary>
        /// <param name="T">The T.</param>
        /// <returns></returns>
        public static string FormatTemperature(float T)
        {
            // Values below -30 show a placeholder; otherwise one decimal in the current culture.
            if (T < -30f)
                return "--.- °C";
            return $"{T:0.0} °C";
        }
        /// <summary>
        /// Format the resistance reading in UI x.xxx, based on the range(full scale)
        /// </summary>
        /// <param name="I">The i.</param>
        /// <param name="R">The r.</param>
        /// <param name="Range">The Range.</param>
        /// <returns></returns>
        public static string FormatResult(float I, float R, float Range)
        {
            string text = string.Empty;
            // Zero current gives the placeholder and skips table selection; the ohm sign is still
            // added below.
            if (I == 0f)
            {
                text = "---.- ";
            }
            else
            {
                UISet uISet = GetUISet(Range, R, I);
                if (R <= uISet.R_Max)
                {
                    sctFormatCmd format;
                    // Magnitudes below R_Min use the row's first layout, where FormatUnit scales
                    // from R_Min itself.
                    if (Math.Abs(R) < uISet.R_Min)
                    {
                        format = uISet.Format;
                    }
                    else
                    {
                        format = uISet.Format2;
                    }
                    text = FormatUnit(R, format, uISet.R_Min);
                }
                else
                {
                    // Beyond R_Max, the first layout's overflow text is used and _LastUnit keeps
                    // its previous prefix.
                    text = uISet.Format.Ovld;
                }
            }
            text += "Ω";
            // Collapses each pair of spaces once, so the space left before a blank prefix merges
            // with the one before Ω. Example: " 1.234  Ω" becomes " 1.234 Ω".
            text = text.Replace("  ", " ");
            return text;
        }
        /// <summary>
        /// Multiplies by 10 to the power s using steps of 1000 and 10. Example: s = 5 gives ×1000
        /// then ×10 ×10, and s = 0 returns f unchanged.
        /// </summary>
        private static float MultPow10(float f, short s)
        {
            // The inner loops bring s to 0, so this outer loop runs at most once.
            while (s > 0)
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
            if (s < 0)
            {
                while (s <= -3)
                {
                    f *= 0.001f;
                    s += 3;
                }
                while (s <= -1)
                {
                    f *= 0.1f;
                    s += 1;
                }
            }
            return f;
        }
        /// <summary>
        /// Shifts f by powers of ten into the span (Max/10, Max] and returns the shift. Example:
        /// 1.234 with Max 9000 rises to 12340 and falls back to 1234, which returns 3.
        /// </summary>
        private static short AdjustNumber(ref float f, float Max)
        {
            short num = 0;
            while (f < Max)
            {
                f = (float)(f * 10.0);
                num++;
            }
            while (f > Max)
            {
                f = (float)(f * 0.10000000149011612);
                num--;
            }
            return num;
        }
        /// <summary>
        /// Writes the lowest decimal digit of z as its ASCII character and returns z with that
        /// digit removed.
        /// </summary>
        private static long PrintDigit(ref char t, long z)
        {
            t = (char)(z % 10 + 48L);
            return z / 10;
        }
        /// <summary>
        /// Builds sign, digits, point, space and prefix into a fixed-width char array, filling it
        /// from the right end.
        /// </summary>
        private static string FormatUnit(float f, sctFormatCmd format, float fMin)
        {
            float num3 = Math.Abs(f);
            float num = num3;
            if (num3 > 1E+09)
            {
                return format.Ovld;
            }
            // Below fMin, the scale is taken from fMin while the digits still come from the true
            // value, so small readings keep the row's scale.
            if (num3 < fMin)
            {
                num = fMin;
            }
            // num2 is the power of ten that turns the value into whole display counts.
            short num2 = AdjustNumber(ref num, format.MaxVal);
            num3 = MultPow10(num3, num2);
            long num4;
            // Mode 2 truncates and then rounds an odd count up to even. Example: 1233 becomes
            // 1234, and 1234 stays 1234.
            if (format.Reso == 2)
            {
                num4 = ((long)num3 + 1 & 4294967294L);
            }
            else
            {
                num4 = (long)(num3 + 0.5);
                // Rounds to the nearest multiple of 5. Example: 1232 becomes 1230 and 1233 becomes
                // 1235.
                if (format.Reso == 5)
                {
                    num4 = (num4 + 2) / 5 * 5;
                }
            }
            // Replaces the rounding above, choosing the step from the size of the rounded count.
            if (format.Reso == 45)
            {
                if (num4 >= 50000L)
                {
                    num4 = (long)(num3 + 2.5) / 5 * 5;
                }
                else if (num4 >= 20000L)
                {
                    num4 = ((long)num3 + 1L & 4294967294L);
                }
                else
                {
                    num4 = (long)(num3 + 0.5);
                }
            }
            // The +30 keeps the modulo and the division non-negative for shifts down to -30.
            // Dividing by 10^(num2 mod 3) leaves the value in the unit of the tentative prefix.
            int num5 = (num2 + 30) % 3;
            num = MultPow10(num, (short)(-num5));
            num5 = (num2 + 30) / 3 - 10;
            // A value above Umbruch in the tentative prefix moves to the next larger prefix.
            // Example: 0.5 with Format9000 has num2 = 4; its scaled value is 500, which is not
            // above 900, so the prefix stays m with one decimal and gives " 500.0 m".
            if (num > format.Umbruch)
            {
                num5--;
            }
            // Decimal places: whatever part of the shift the prefix exponent does not cover.
            byte b = (byte)(num2 - 3 * num5);
            _LastUnit = Units[num5 + 3];
            // Sized for Digits digits plus sign, point, a space and the prefix.
            char[] array = new char[format.Digits + 2 + 2];
            for (int i = 0; i < array.Length; i++)
            {
                array[i] = ' ';
            }
            // The prefix goes in the last slot, and the slot before it stays a space.
            byte b2 = (byte)(array.Length - 1);
            array[b2--] = _LastUnit;
            int count = b;
            // Writes the fractional digits from the right, then places the normal point.
            if (b != 0)
            {
                do
                {
                    b2--;
                    num4 = PrintDigit(ref array[b2], num4);
                } while (--count != 0);
                array[--b2] = format.Pkt_N;
            }
            else
            {
                // With no decimal places, Pkt_E takes the point slot.
                array[--b2] = format.Pkt_E;
            }
            // Integer digits allowed; at least one is written, so a zero integer part still shows
            // "0".
            num5 = format.Digits - b;
            if (num5 == 0)
            {
                num5 = 1;
            }
            // Stops once the count runs out, which suppresses leading zeros. Example: 1234 with
            // three decimals writes only "1" here.
            do
            {
                b2--;
                num4 = PrintDigit(ref array[b2], num4);
                if (num4 == 0L)
                {
                    break;
                }
            } while (--num5 != 0);
            // The sign sits just left of the first digit; the remaining slots to its left stay
            // spaces.
            if (f < 0f)
            {
                array[--b2] = format.NegSign;
            }
            else
            {
                array[--b2] = format.PosSign;
            }
            return new string(array);
        }

        /// <summary>
        /// Formats the voltage.
        /// </summary>
        /// <param name="Number">The number.</param>
        /// <returns></returns>
        public static string FormatVoltage(float Number)
        {
            // Zero shows "-"; the thresholds below compare the signed value, so negative values
            // always get three decimals.
            if (Number == 0f)
            {
                return "-";
            }
            if (Number < 100f)
            {
                return $"{Number.ToString("#0.000")}";
            }
            return $"{Number.ToString("#0.00")}";
        }
        /// <summary>
        /// Formats the ratio.
        /// </summary>
        /// <param name="Number">The number.</param>
        /// <returns></returns>
        public static string FormatRatio(float Number)
        {
            // Thresholds use the magnitude, so the sign does not change how many decimals are
            // shown.
            float num = Math.Abs(Number);
            if (num == 0f)
            {
                return "-";
            }
            if (num < 10f)
            {
                return $"{Number.ToString("#0.0000")}";
            }
            if (num < 100f)
            {
                return $"{Number.ToString("#0.000")}";
            }
            if (num < 1000f)
            {
                return $"{Number.ToString("#0.00")}";
            }
            return $"{Number.ToString("#0.0")}";
        }
    }
}
