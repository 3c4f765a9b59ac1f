/*
 * Turns resistance readings into fixed-width text with a metric prefix and Ω, taking the digit
 * layout from measurement tables. FormatResult gets a UISet row from GetUISet, which searches the
 * table set returned by CurrentUISets using the range, the measured current and the resistance.
 * FormatResult then passes the value and one of the row's two layouts to FormatUnit. FormatUnit
 * scales the value with AdjustNumber and MultPow10, rounds it, writes the digits right to left
 * with PrintDigit and stores the chosen prefix in static _LastUnit. GetUnit and GetFactor read
 * that prefix, so they reflect only the latest FormatUnit call.
 */
using System;

namespace Peldetix.Firmware.WR50
{
    public class Format
    {
        private struct sctFormatCmd
        {
            /// <summary>
            /// Bound toward which AdjustNumber scales the absolute value; the printed digits come
            /// from that scaled value.
            /// </summary>
            public float MaxVal;
            /// <summary>
            /// If the scaled value, reduced to its prefix group, exceeds this, FormatUnit moves to
            /// the next larger prefix and shows three more decimals.
            /// </summary>
            public float Umbruch;
            /// <summary>
            /// Digit budget; the output buffer is Digits plus four characters long: sign, point,
            /// blank and prefix.
            /// </summary>
            public byte Digits;
            /// <summary>
            /// Rounding step on the last digit: 1, 2 or 5; 45 uses step 5 from 50000, step 2 from
            /// 20000 and step 1 below.
            /// </summary>
            public byte Reso;
            /// <summary>
            /// Written in the point's cell when there are no decimals; Pkt_N is written there when
            /// there are decimals.
            /// </summary>
            public char Pkt_E;
            public char Pkt_N;
            /// <summary>
            /// Returned in place of the number when the value is out of range.
            /// </summary>
            public string Ovld;
            public char PosSign;
            public char NegSign;
            public sctFormatCmd(float MaxVal, float Umbruch, byte Digits, byte Reso, char Pkt_E, char Pkt_N,
                  string Ovld, char PosSign, char NegSign)
            {
                this.MaxVal = MaxVal; this.Umbruch = Umbruch;
                this.Digits = Digits; this.Reso = Reso;
                this.Pkt_E = Pkt_E; this.Pkt_N = Pkt_N;
                this.Ovld = Ovld;
                this.PosSign = PosSign; this.NegSign = NegSign;
            }
        }

        private static readonly sctFormatCmd Format20000 = new sctFormatCmd(20000f, 900, 5, 1, '_', '.', " ++++  ", ' ', '-');
        private static readonly sctFormatCmd Format90000_1 = new sctFormatCmd(90000f, 900, 5, 1, '_', '.', " ++++  ", ' ', '-');
        private static readonly sctFormatCmd Format90000_2 = new sctFormatCmd(90000f, 900, 5, 2, '_', '.', " ++++  ", ' ', '-');
        private static readonly sctFormatCmd Format90000_5 = new sctFormatCmd(90000f, 900, 5, 5, '_', '.', " ++++  ", ' ', '-');
        private static readonly sctFormatCmd Format9000 = new sctFormatCmd(9000f, 900, 4, 1, '_', '.', " ++++  ", ' ', '-');
        private static readonly sctFormatCmd Format9000_2 = new sctFormatCmd(9000f, 900, 4, 2, '_', '.', " ++++  ", ' ', '-');
        private static readonly sctFormatCmd Format9000_5 = new sctFormatCmd(9000f, 900, 4, 5, '_', '.', " ++++  ", ' ', '-');
        private static readonly sctFormatCmd Format2000 = new sctFormatCmd(2000f, 900, 4, 1, '_', '.', " ++++  ", ' ', '-');
        /// <summary>
        /// The only layout with Reso 45, which selects the size-dependent rounding in FormatUnit.
        /// </summary>
        private static readonly sctFormatCmd Format20000_S = new sctFormatCmd(90000f, 900, 5, 45, '_', '.', " ++++  ", ' ', '-');

        /// <summary>
        /// One table row: R_Min and R_Max bound the resistance shown with it, R_Reso is what
        /// GetResolution returns, Format applies below R_Min and Format2 from R_Min up.
        /// </summary>
        private struct UISet
        {
            public float U_Max;
            public float I_Nominal;
            public float R_Min;
            public float R_Max;
            public float R_Reso;
            public sctFormatCmd Format;
            public sctFormatCmd Format2;

            public UISet(float U_Max, float I_Nominal, float R_Min, float R_Max, float R_Reso,
                  sctFormatCmd Format, sctFormatCmd Format2)
            {
                this.U_Max = U_Max; this.I_Nominal = I_Nominal;
                this.R_Min = R_Min; this.R_Max = R_Max;
                this.R_Reso = R_Reso;
                this.Format = Format; this.Format2 = Format2;
            }
        }

        /// <summary>
        /// Holds the high-current, low-current and resistance-selected row tables for one
        /// instrument variant.
        /// </summary>
        private struct structUISet
        {
            public UISet[] UISetsIHigh;
            public UISet[] UISetsILow;
            public UISet[] UISets_R;
            public structUISet(UISet[] UISetsIHigh, UISet[] UISetsILow, UISet[] UISets_R)
            {
                this.UISetsIHigh = UISetsIHigh;
                this.UISetsILow = UISetsILow;
                this.UISets_R = UISets_R;
            }

        }

        /// <summary>
        /// Each current table lists rows from largest to smallest I_Nominal, which the last-match
        /// searches in GetUISet and GetResolution rely on.
        /// </summary>
        private static readonly UISet[] UISetsWR50_1_50A = new UISet[]
		{
			new UISet(60f,	50f  ,	0.0009f	,4f ,	0.00000005f	,Format90000_5	,Format20000_S),
			new UISet(60f,	29.9f,	0.0009f	,20f,	0.0000001f	,Format9000		,Format20000_S),
			new UISet(60f,	14.9f,	0.005f	,50f,	0.0000002f	,Format90000_2	,Format20000_S),
			new UISet(60f,	7.9f ,	0.009f	,100,	0.0000005f	,Format90000_5	,Format20000_S),
			new UISet(60f,	2.9f ,	0.02f	,550,	0.000001f	,Format90000_1	,Format20000_S),
			new UISet(60f,	1.05f,	0.02f	,500,	0.000002f	,Format90000_1	,Format20000_S),
			new UISet(60f,	0.499f,	0.02f	,500,	0.000005f	,Format90000_1	,Format9000_2),
			new UISet(60f,	0.199f,	0.02f	,500,	0.00001f	,Format90000_1	,Format9000_5)
		};

        private static readonly UISet[] UISetsWR50_0_1A = new UISet[]
		{
			new UISet(60f, 1.05f	,0.05f	,500,	0.000002f	,Format90000_2	,Format20000_S),
			new UISet(60f, 0.69f	,0.09f	,1000,	0.000005f	,Format90000_5	,Format20000_S),
			new UISet(60f, 0.29f	,0.2f	,3000,	0.00001f	,Format90000_1	,Format20000_S),
			new UISet(60f, 0.09f	,0.5f	,5000,	0.00002f	,Format90000_2	,Format20000_S),
			new UISet(60f, 0.069f	,0.9f	,110000,0.00005f	,Format90000_5	,Format20000_S),
			new UISet(60f, 0.029f	,2f		,110000,0.0001f		,Format90000_1	,Format20000_S),
			new UISet(60f, 0.01f	,5f		,110000,0.0002f		,Format90000_2	,Format20000_S)
		};

        /// <summary>
        /// Rows are ordered by rising R_Max; GetUISet takes the first whose R_Max exceeds the
        /// resistance.
        /// </summary>
        private static readonly UISet[] UISetsWR50_R = new UISet[]
		{
			new UISet(60f, 0.1f, 0.01f	,900 ,	0.01f	,Format9000	 ,Format20000_S),
			new UISet(60f, 0.1f, 900   ,2000 ,	0.2f	,Format9000	 ,Format90000_2),
			new UISet(60f, 0.1f, 2000  ,5000 ,	0.5f	,Format9000	 ,Format90000_5),
			new UISet(60f, 0.1f, 5000  ,9000 ,	1f		,Format9000	 ,Format9000),
			new UISet(60f, 0.1f, 9000  ,20000,	20f		,Format9000	 ,Format9000_2),
			new UISet(60f, 0.1f, 20000 ,50000,	50f		,Format9000	 ,Format9000_5),
			new UISet(60f, 0.1f, 50000 ,110000,	100f	,Format9000	 ,Format2000)
		};
        private static structUISet UISetWR50 = new structUISet(UISetsWR50_1_50A,
              UISetsWR50_0_1A, UISetsWR50_R);

        private static readonly UISet[] UISetsWR14_1_15A = new UISet[]
		{
			new UISet(60f,	15f, 0.0009f, 150, 0.00000005f	,Format90000_5,Format20000_S),
			new UISet(60f,	9.95f,0.0009f,150, 0.0000001f	,Format9000,   Format20000_S),
			new UISet(60f,	4.95f,0.009f, 150, 0.0000005f	,Format90000_5,Format20000_S),
			new UISet(60f,	1.05f,0.02f,  150, 0.000001f	,Format90000_1,Format20000_S),
			new UISet(60f,	0.499f,0.02f, 150, 0.000002f	,Format90000_2,Format9000_2),
			new UISet(60f,	0.199f,0.02f, 150, 0.000005f	,Format90000_5,Format9000_5)
		};

        private static readonly UISet[] UISetsWR14_0_1A = new UISet[]
		{
			new UISet(60f, 1f   , 0.09f	  ,250,		0.000001f,	Format90000_1,		Format20000_S),
			new UISet(60f, 0.499f, 0.09f	,250,		0.000002f,	Format90000_2,		Format20000_S),
			new UISet(60f, 0.099f, 0.9f	,1200,			0.00001f,	Format90000_1,		Format20000_S),
			new UISet(60f, 0.024f, 0.9f	,10000,			0.1f,	Format9000,			Format20000_S)
		};

        private static readonly UISet[] UISetsWR14_R = new UISet[]
		{
			new UISet(60f, 0.1f, 0.01f	,900 ,	0.01f	,Format9000	 ,Format20000_S),
			new UISet(60f, 0.1f, 900   ,2000 ,	0.2f	,Format9000	 ,Format90000_2),
			new UISet(60f, 0.1f, 2000  ,5000 ,	0.5f	,Format9000	 ,Format90000_5),
			new UISet(60f, 0.1f, 5000  ,9000 ,	1f		,Format9000	 ,Format9000),
			new UISet(60f, 0.1f, 9000  ,20000,	20f		,Format9000	 ,Format9000_2),
			new UISet(60f, 0.1f, 20000 ,50000,	50f		,Format9000	 ,Format9000_5),
			new UISet(60f, 0.1f, 50000 ,110000,	100f	,Format9000	 ,Format2000)
		};

        private static structUISet UISetWR14 = new structUISet(UISetsWR14_1_15A,
              UISetsWR14_0_1A, UISetsWR14_R);

        /// <summary>
        /// Re-reads the config flag on every access, so a changed flag takes effect at the next
        /// lookup.
        /// </summary>
        private static structUISet CurrentUISets
        {
            get
            {
                if (Config.GetInstance.bWR14) return UISetWR14;
                else return UISetWR50;
            }
        }

        /// <summary>
        /// Signs of all inputs are dropped. In high range, and in low range up to 900 Ω, the
        /// current replaces the range when it is below 90 % of it. The row kept is then the last
        /// one whose I_Nominal still covers that value, or row 0 if none does. In low range above
        /// 900 Ω, the row is picked by resistance instead.
        /// </summary>
        private static UISet GetUISet(float IRange, float Rist, float Ix)
        {
            IRange = Math.Abs(IRange);
            Ix = Math.Abs(Ix);
            float Absval = Math.Abs(Rist);

            if (Config.GetInstance.IsLowRange(IRange))
            {
                if (Absval <= 900f)
                {
                    UISet UISetLow = CurrentUISets.UISetsILow[0];
                    if (Ix < (0.9f * IRange))
                        IRange = Ix;
                    foreach (UISet M in CurrentUISets.UISetsILow)
                        if (M.I_Nominal >= Math.Abs(IRange)) UISetLow = M;

                    return UISetLow;
                }
                else
                {
                    foreach (UISet M in CurrentUISets.UISets_R)
                        if (Absval < M.R_Max) return M;

                    // A positive resistance beyond every R_Max falls back to the last row, and
                    // that row's R_Max then makes FormatResult show the overflow text.
                    return CurrentUISets.UISets_R[CurrentUISets.UISets_R.Length - 1];
                }
            }
            else
            {
                UISet UISetHigh = CurrentUISets.UISetsIHigh[0];
                // Example, high WR50 table, range 50, current 10: 10 is below 45, so 10 is used;
                // rows 50, 29.9 and 14.9 qualify, and 14.9 is kept.
                if (Ix < (0.9f * IRange))
                    IRange = Ix;
                foreach (UISet M in CurrentUISets.UISetsIHigh)
                    if (M.I_Nominal >= IRange) UISetHigh = M;

                return UISetHigh;
            }
        }

        /// <summary>
        /// Same last-match search as GetUISet, but on the range alone, with its sign kept, and
        /// without substituting the current or consulting the resistance table.
        /// </summary>
        public static float GetResolution(float Range)
        {
            if (Config.GetInstance.IsLowRange(Range))
            {
                float rResol = CurrentUISets.UISetsILow[0].R_Reso;
                foreach (UISet U in CurrentUISets.UISetsILow)
                    if (U.I_Nominal >= Range) rResol = U.R_Reso;
                return rResol;
            }
            else
            {
                float rResol = CurrentUISets.UISetsIHigh[0].R_Reso;
                foreach (UISet U in CurrentUISets.UISetsIHigh)
                    if (U.I_Nominal >= Range) rResol = U.R_Reso;
                return rResol;
            }
        }

        /// <summary>
        /// Prefixes run from largest to smallest; FormatUnit indexes this array with rep + 3, so
        /// rep 0 is no prefix, -1 is k and 1 is m.
        /// </summary>
        private static readonly char[] Units = new char[] { 'G', 'M', 'k', ' ', 'm', 'μ', 'n' };
        private static char _LastUnit;

        /// <summary>
        /// Multiplier for the prefix of the last formatted value, e.g. 1000 after 'k'; any other
        /// character, including the initial '\0', yields 0.
        /// </summary>
        public static float GetFactor()
        {
            switch (_LastUnit)
            {
                case 'G': return 1000000000.0f;
                case 'M': return 1000000.0f;
                case 'k': return 1000.0f;
                case ' ': return 1.0f;
                case 'm': return 0.001f;
                case 'μ': return 0.000001f;
                case 'n': return 0.000000001f;
                default:
                    break;
            }

            return 0.0f;
        }

        public static char GetUnit()
        {
            return _LastUnit;
        }

        /// <summary>
        /// Readings below -30 show a placeholder instead of a number.
        /// </summary>
        public static string FormatTemperature(float T)
        {
            if (T < -30)
                return "--.- °C";
            else
                return string.Format("{0:0.0} °C", T);
        }

        /// <summary>
        /// Zero current yields the dash placeholder. Otherwise R_Max is compared with the signed
        /// resistance, and the layout is Format below R_Min and Format2 from R_Min up.
        /// </summary>
        public static String FormatResult(float I, float R, float Range)
        {
            string strRetVal = String.Empty;

            if (I == 0) strRetVal = "---.- ";
            else
            {
                UISet U = Format.GetUISet(Range, R, I);

                if (R <= U.R_Max)
                {
                    sctFormatCmd ss = Math.Abs(R) < U.R_Min ? U.Format : U.Format2;
                    strRetVal = FormatUnit(R, ss, U.R_Min);
                }
                else
                    strRetVal = U.Format.Ovld;
            }

            // Ω is appended in every case; replacing double blanks then merges the blank before
            // the prefix cell with an empty prefix, so " 1.2345  " ends as " 1.2345 Ω".
            strRetVal += "Ω";
            strRetVal = strRetVal.Replace("  ", " ");
            return strRetVal;
        }

        /// <summary>
        /// Multiplies by ten to the power s, in steps of 1000 and 10, or 0.001 and 0.1 for negative
        /// s.
        /// </summary>
        private static float MultPow10(float f, short s)
        {
            if (s < 0)
            {
                while (s <= -3) { f *= 0.001f; s += 3; }
                while (s <= -1) { f *= 0.1f; s += 1; }
            }
            else
            {
                while (s >= 3) { f *= 1000.0f; s -= 3; }
                while (s >= 1) { f *= 10.0f; s -= 1; }
            }
            return f;
        }

        /// <summary>
        /// Scales f up by tens past fMax, then down until it no longer exceeds fMax, and returns
        /// the net exponent. Example: 1.2345 with fMax 90000 rises to 123450 (n 5) and falls back
        /// to 12345, giving n 4.
        /// </summary>
        private static short AdjustNumber(ref float f, float fMax)
        {
            short n = 0;
            while (f < fMax)
            {
                f = f * 10.0f;
                n += 1;
            }
            while (f > fMax)
            {
                f = f * 0.1f;
                n -= 1;
            }
            return n;
        }

        /// <summary>
        /// Writes the lowest decimal digit of z into t and returns the remaining higher digits.
        /// </summary>
        private static long PrintDigit(ref char t, long z)
        {
            t = (char)(z % 10 + '0');
            return (z / 10);
        }

        /// <summary>
        /// Fills a Digits + 4 buffer right to left: prefix in the last cell, a blank before it,
        /// then decimals, point, integer digits and sign; cells left over stay blank.
        /// </summary>
        private static String FormatUnit(float f, sctFormatCmd format, float fMin)
        {
            float faktor, fPos = faktor = Math.Abs(f);
            short o, rep;
            int k;
            long n;
            byte m;
            byte decimals;
            char[] cRetval;

            if (faktor > 1000000000.0f)
            {
                cRetval = format.Ovld.ToCharArray();
                return new String(cRetval);
            }

            cRetval = new char[format.Digits + 2 + 2];

            for (byte i = 0; i < cRetval.Length; i++)
                cRetval[i] = ' ';

            m = (byte)(cRetval.Length - 1);

            // The exponent comes from the value clamped up to fMin, so smaller values keep fMin's
            // layout; with a positive fMin, the clamp also gives the scaling loop a positive
            // start.
            if (faktor < fMin) fPos = fMin;

            o = AdjustNumber(ref fPos, format.MaxVal);
            // faktor is the unclamped value times 10^o; its rounded integer part is the digit
            // string to print.
            faktor = MultPow10(faktor, o);

            // Reso 2 rounds to an even integer: the truncated value plus one, with the low bit
            // cleared, so 12344.7 gives 12344 and 12345.3 gives 12346.
            if (format.Reso == 2) n = (long)((int)faktor + 1 & ~1);
            else n = (long)(faktor + 0.5);

            // Rounds to the nearest multiple of five, e.g. 12347 to 12345 and 12348 to 12350.
            if (format.Reso == 5) n = (n + 2) / 5 * 5;

            if (format.Reso == 45)
            {
                if (n >= 50000) n = (long)(faktor + 2.5) / 5 * 5;
                else if (n >= 20000) n = (long)(faktor + 1.0) & ~1;
                else n = (long)(faktor + 0.5);
            }

            // Adding 30 keeps the modulo and division non-negative for o down to -30; rep becomes
            // o divided by 3 rounded down, and fPos loses o mod 3 places.
            rep = (short)(((o + 30) % 3));
            fPos = MultPow10(fPos, (short)(-rep));
            rep = (short)(((o + 30) / 3) - 10);

            // Example, Format9000 and 1500: o is 0 and rep is 0, but fPos 1500 exceeds 900, so rep
            // becomes -1, giving prefix k, three decimals and " 1.500 k".
            if (fPos > format.Umbruch) rep -= 1;

            // Example, Format90000_1 and 1.2345: o is 4, rep drops from 1 to 0 because 1234.5
            // exceeds 900, so there are 4 decimals, no prefix, and n is 12345.
            decimals = (byte)(o - 3 * rep);
            _LastUnit = Units[rep + 3];
            // The post-decrement leaves the cell before the prefix blank, since digits are written
            // with a pre-decrement.
            cRetval[m--] = _LastUnit;

            if ((rep = decimals) > 0)
            {
                do
                    n = PrintDigit(ref cRetval[--m], n);
                while (--rep > 0);

                cRetval[--m] = format.Pkt_N;
            }
            else cRetval[--m] = format.Pkt_E;

            // Integer digits get what remains of Digits, but at least one, so a value with Digits
            // decimals still shows a leading 0.
            if ((k = format.Digits - decimals) == 0) k = 1;

            do
            {
                // Stops once the remainder is zero, which prints no leading zeros, or when the
                // integer digit budget is used up.
                if ((n = PrintDigit(ref cRetval[--m], n)) == 0) break;
                if (--k == 0) break;
            } while (true);

            // The sign lands just before the first digit; cells to its left stay blank.
            if (f < 0.0f) cRetval[--m] = format.NegSign;
            else cRetval[--m] = format.PosSign;

            return new String(cRetval);
        }
    }
}
