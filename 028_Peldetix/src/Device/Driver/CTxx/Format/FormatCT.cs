/*
 * Turns measured doubles (volts, amps, ohms, degrees, ratios and plain numbers) into display
 * strings, with one nested FormatBase subclass per quantity that overrides Format, Unit and
 * sometimes Prefix. Most classes pick a unit range from the absolute value, then a decade step
 * that fixes the number of decimals, so the text keeps a similar digit count as the magnitude
 * changes. The KP classes and the public RoundKP methods instead look up a RoundPoint row in an
 * ascending threshold table. That row supplies the rounding step, the format mask and an optional
 * scale factor and prefix. Every Format catches Infinity and NaN first and maps them to fixed
 * placeholder strings.
 */
using System;
using System.Linq;

namespace Peldetix.Device.Driver.CTxx.Format
{
    /// <summary>
    /// Formatting System
    /// </summary>
    public static class FormatCT
    {
        /// <summary>
        /// Ux
        /// KPV
        /// ..20V   0.01V
        ///  20..200V?  0.1V
        ///  saturated   10V
        ///  uneven?     1V
        /// </summary>
        private static double RoundReso(double x, double minReso)
        {
            // Rounds to the nearest whole multiple of minReso: x = 12.347 with minReso 0.01 gives
            // Math.Round(1234.7) = 1235, so 12.35 within floating-point error. Math.Round rounds
            // exact halves to even, and minReso must be non-zero.
            return minReso * Math.Round(x / minReso);
        }
        /// <summary>
        /// Finds the table row for |value| with RoundPoint.FindRP and rounds to that row's step,
        /// with MoreResolution dividing the step by ten. For example, 150 in RoundUx hits the
        /// 199.95 row, which gives step 0.1, or 0.01 with MoreResolution. Only the rounded number
        /// is returned; the row's Mask, factor and Prefix are not applied here.
        /// </summary>
        private static double RoundKPxx(RoundPoint[] Tab, double value, bool MoreResolution)
        {
            RoundPoint rp = RoundPoint.FindRP(Tab, value);

            double reso = rp.Reso;
            if (MoreResolution)
            {
                reso *= 0.1;
            }


            return RoundReso(value, reso);
        }

        /// <summary>
        /// Rounds a voltage in volts with the RoundUx steps, so 12.347 becomes 12.35.
        /// </summary>
        public static double RoundKPUx(double ux, bool MoreResolution)
        {
            return RoundKPxx(RoundUx, ux, MoreResolution);
        }


        /// <summary>
        /// Rounds a current in amperes with RoundIx; the row factor is not applied, so the result
        /// stays in amperes, e.g. 0.05234 becomes 0.0523.
        /// </summary>
        public static double RoundKPIx(double ix, bool MoreResolution)
        {
            return RoundKPxx(RoundIx, ix, MoreResolution);
        }

        /// <summary>
        /// Same rounding with the RoundIxmA table, which KP_Ix also uses for display.
        /// </summary>
        public static double RoundKPIxmA(double ix, bool MoreResolution)
        {
            return RoundKPxx(RoundIxmA, ix, MoreResolution);
        }

        /// <summary>
        /// Rows must stay in ascending Lim order because FindRP returns the first row whose Lim
        /// exceeds |value|. Each of the first three limits is where a value rounded to that row's
        /// step reaches the next decade: 19.995 at 0.01 gives 20.00, 199.95 at 0.1 gives 200.0, and
        /// 1999.5 at 1 gives 2000. Values of 19000 and above fall back to the last row.
        /// </summary>
        private static RoundPoint[] RoundUx = new RoundPoint[]
        {
            new RoundPoint(19.995, 0.01, "{0:F2}"),
            new RoundPoint(199.95, 0.1, "{0:F1}"),
            new RoundPoint(1999.5, 1, "{0:F1}"),
            new RoundPoint(19000, 10, "{0:F0}"),
        };

        /// <summary>
        /// Rows below 0.89995 A carry factor 1000 and prefix "m", so a caller that applies the
        /// factor shows milliamperes. Their step of 0.0001 is then applied to the scaled number.
        /// Currents of 20 A and above use the last row.
        /// </summary>
        private static RoundPoint[] RoundIx = new RoundPoint[]
        {
            new RoundPoint(0.019995, 0.0001, "{0:F1}", 1000,"m"),
            new RoundPoint(0.19995, 0.0001, "{0:F1}", 1000,"m"),
            new RoundPoint(0.89995, 0.0001, "{0:F1}", 1000,"m"),
            new RoundPoint(1.9995, 0.001, "{0:F3}"),
            new RoundPoint(20, 0.01, "{0:F2}"),
        };

        /// <summary>
        /// Read by KP_Ix for Unit, Prefix and Format, and by RoundKPIxmA.
        /// </summary>
        private static RoundPoint[] RoundIxmA = new RoundPoint[]
        {
            new RoundPoint(0.019995, 0.0001, "{0:F1}", 1000,"m"),
            new RoundPoint(0.19995, 0.0001, "{0:F1}", 1000,"m"),
            new RoundPoint(0.89995, 0.0001, "{0:F1}", 1000,"m"),
            new RoundPoint(1.9995, 0.001, "{0:F3}"),
            new RoundPoint(20, 0.01, "{0:F2}"),
        };


        /// <summary>
        /// Voltage
        /// </summary>
        public class Ux<T> : FormatBase<T>
        {
            public Ux(delGetValue<T> getValue) : base(getValue) { }

            private enum eRange
            {
                mV,
                V
            }

            /// <summary>
            /// The sign is ignored: magnitudes below 0.9 are shown in millivolts and all others in
            /// volts.
            /// </summary>
            private eRange selRange(double value)
            {
                double x = Math.Abs(value);
                if (x < 0.9)
                {
                    return eRange.mV;
                }
                else
                {
                    return eRange.V;
                }
            }

            public override string Unit(double value)
            {
                switch (selRange(value))
                {
                    case eRange.mV:
                        return "mV";
                    case eRange.V:
                        return "V";
                    default:
                        return "?";
                }
            }

            /// <summary>
            /// The volt range returns a single space rather than an empty string.
            /// </summary>
            public override string Prefix(double value)
            {
                switch (selRange(value))
                {
                    case eRange.mV:
                        return "m";
                    case eRange.V:
                        return " ";
                    default:
                        return "";
                }
            }


            /// <summary>
            /// string.Format uses the current culture, so the decimal separator follows it.
            /// </summary>
            public override string Format(double value)
            {
                if (double.IsInfinity(value))
                {
                    return "∞";
                }
                if (double.IsNaN(value))
                {
                    return "---.-";
                }

                double x = Math.Abs(value);

                switch (selRange(value))
                {
                    // For example, 0.0153 V becomes 15.3 mV and prints "15.30", while 0.5 V
                    // becomes 500 mV and prints "500.0". Both x and value are scaled: x drives the
                    // comparison and value keeps the sign.
                    case eRange.mV:
                        // 20mV sets the range to 200 mV
                        x *= 1000;
                        value *= 1000;

                        if (x < 19.995)
                        {
                            return string.Format("{0:F2}", value);
                        }
                        else
                        {
                            return string.Format("{0:F1}", value);
                        }
                    // The volt ladder prints 1.5 as "1.500", 12.3 as "12.30", 150 as "150.0" and
                    // 250 as "250". Each limit sits half a last digit below 2, 20 or 200.
                    case eRange.V:
                    default:
                        if (x < 1.9995)
                        {
                            return string.Format("{0:F3}", value);
                        }

                        if (x < 19.995)
                        {
                            return string.Format("{0:F2}", value);
                        }

                        if (x < 199.95)
                        {
                            return string.Format("{0:F1}", value);
                        }

                        return string.Format("{0:F0}", value);
                }
            }
        }

        /// <summary>
        /// Voltage only
        /// </summary>
        public class Ux_V<T> : FormatBase<T>
        {
            public Ux_V(delGetValue<T> getValue) : base(getValue) { }


            public override string Unit(double value)
            {
                return "V";
            }


            /// <summary>
            /// Same volt ladder as Ux but with no millivolt range, so 0.0153 prints "0.015".
            /// </summary>
            public override string Format(double value)
            {
                if (double.IsInfinity(value))
                {
                    return "∞";
                }
                if (double.IsNaN(value))
                {
                    return "---.-";
                }

                double x = Math.Abs(value);

                if (x < 1.9995)
                {
                    return string.Format("{0:F3}", value);
                }

                if (x < 19.995)
                {
                    return string.Format("{0:F2}", value);
                }

                if (x < 199.95)
                {
                    return string.Format("{0:F1}", value);
                }

                return string.Format("{0:F0}", value);

            }
        }


        /// <summary>
        /// Voltage only
        /// </summary>
        public class Uh<T> : Ux<T>
        {
            /// <summary>
            /// Adds nothing of its own; formatting, unit and prefix all come from Ux.
            /// </summary>
            public Uh(delGetValue<T> getValue) : base(getValue) { }
        }

        /// <summary>
        /// Current
        /// </summary>
        public class Ix<T> : FormatBase<T>
        {
            public Ix(delGetValue<T> getValue) : base(getValue) { }

            public enum eRange
            {
                mA,
                A
            }

            /// <summary>
            /// Uses the same 0.9 threshold as Ux, here to choose between milliamperes and amperes.
            /// </summary>
            private eRange selRange(double value)
            {
                double x = Math.Abs(value);
                if (x < 0.9)
                {
                    return eRange.mA;
                }
                else
                {
                    return eRange.A;
                }
            }

            public override string Unit(double value)
            {
                switch (selRange(value))
                {
                    case eRange.mA:
                        return "mA";
                    case eRange.A:
                        return "A";
                    default:
                        return "?";
                }
            }

            public override string Prefix(double value)
            {
                switch (selRange(value))
                {
                    case eRange.mA:
                        return "m";
                    case eRange.A:
                        return " ";
                    default:
                        return "";
                }
            }

            public override string Format(double value)
            {
                if (double.IsInfinity(value))
                {
                    return "∞";
                }
                if (double.IsNaN(value))
                {
                    return "---.-";
                }

                double x = Math.Abs(value);

                switch (selRange(value))
                {
                    // For example, 0.25 A becomes 250 mA and prints "250.0"; both branches use one
                    // decimal.
                    case eRange.mA:
                        {
                            x *= 1000;
                            value *= 1000;

                            // 20mA -> 200 mA
                            if (x < 19.995)
                            {
                                return string.Format("{0:F1}", value);
                            }
                            else
                            {
                                return string.Format("{0:F1}", value);
                            }
                        }
                    // 1.2 A prints "1.200" and 5 A prints "5.00"; the switch point here is 1.995,
                    // not the 1.9995 used by the voltage ladders.
                    case eRange.A:
                        {
                            if (x < 1.995)
                            {
                                return string.Format("{0:F3}", value);
                            }
                            else
                            {
                                return string.Format("{0:F2}", value);
                            }
                        }
                    default:
                        return value.ToString();
                }
            }
        }

        /// <summary>
        /// Current
        /// </summary>
        public class Ix_A<T> : FormatBase<T>
        {
            public Ix_A(delGetValue<T> getValue) : base(getValue) { }



            public override string Unit(double value)
            {
                return "A";
            }

            public override string Format(double value)
            {
                if (double.IsInfinity(value))
                {
                    return "∞";
                }
                if (double.IsNaN(value))
                {
                    return "---.-";
                }

                double x = Math.Abs(value);

                // Stays in amperes with four decimals below 0.1995: 0.15 prints "0.1500", 1.2
                // prints "1.200" and 3 prints "3.00".
                if (x < 0.1995)
                {
                    return string.Format("{0:F4}", value);
                }
                else if (x < 1.995)
                {
                    return string.Format("{0:F3}", value);
                }
                else
                {
                    return string.Format("{0:F2}", value);
                }
            }
        }


        /// <summary>
        /// Angle
        /// </summary>
        public class Angle_Deg<T> : FormatBase<T>
        {
            public Angle_Deg(delGetValue<T> getValue) : base(getValue) { }

            public override string Unit(double value)
            {
                return "°";
            }

            public override string Format(double value)
            {
                if (double.IsInfinity(value))
                {
                    return "∞";
                }
                if (double.IsNaN(value))
                {
                    return "---.-";
                }

                // Plain one-decimal degrees, with no wrapping or range check.
                return string.Format("{0:F1}", value);
            }
        }


        /// <summary>
        /// Cos(fi) -180..180°
        /// </summary>
        public class CosB_1<T> : FormatBase<T>
        {
            public CosB_1(delGetValue<T> getValue) : base(getValue) { }

            public override string Unit(double value)
            {
                return "";
            }

            public override string Format(double value)
            {
                if (double.IsInfinity(value))
                {
                    return "∞";
                }
                if (double.IsNaN(value))
                {
                    return "-.--";
                }

                // value is taken in degrees and multiplied by π/180 before Math.Cos, so 60 prints
                // "0.50" and 180 prints "-1.00".
                return string.Format("{0:F2}", Math.Cos(value * 0.0174532925));
            }
        }



        /// <summary>
        /// Resistance
        /// </summary>
        public class Rx<T> : FormatBase<T>
        {
            public Rx(delGetValue<T> getValue) : base(getValue) { }

            private enum eRange
            {
                mOhm,
                Ohm,
                kOhm
            }

            /// <summary>
            /// Three ranges by magnitude: below 0.9 Ω in milliohms, below 900 Ω in ohms, and
            /// everything else in kilohms.
            /// </summary>
            private eRange selRange(double value)
            {
                double x = Math.Abs(value);
                if (x < 0.9)
                {
                    return eRange.mOhm;
                }
                else if (x < 900)
                {
                    return eRange.Ohm;
                }
                else
                {
                    return eRange.kOhm;
                }
            }

            public override string Unit(double value)
            {
                switch (selRange(value))
                {
                    case eRange.mOhm:
                        return "mΩ";
                    case eRange.Ohm:
                        return "Ω";
                    case eRange.kOhm:
                        return "kΩ";
                    default:
                        return "?";
                }
            }

            public override string Prefix(double value)
            {
                switch (selRange(value))
                {
                    case eRange.mOhm:
                        return "m";
                    case eRange.Ohm:
                        return "";
                    case eRange.kOhm:
                        return "k";
                    default:
                        return "";
                }
            }


            public override string Format(double value)
            {
                if (double.IsInfinity(value))
                {
                    return "∞";
                }
                if (double.IsNaN(value))
                {
                    return "---.-";
                }

                double x = Math.Abs(value);
                switch (selRange(value))
                {
                    // After scaling, each range reuses the same decade ladder; here 0.0042 Ω
                    // becomes 4.2 mΩ and prints "4.20".
                    case eRange.mOhm:
                        x *= 1000;
                        value *= 1000;

                        if (x < 1.9995)
                        {
                            return string.Format("{0:F3}", value);
                        }

                        if (x < 19.995)
                        {
                            return string.Format("{0:F2}", value);
                        }

                        if (x < 199.95)
                        {
                            return string.Format("{0:F1}", value);
                        }

                        return string.Format("{0:F0}", value);
                    // 47 Ω prints "47.0" and 850 Ω prints "850".
                    case eRange.Ohm:
                        if (x < 1.9995)
                        {
                            return string.Format("{0:F3}", value);
                        }

                        if (x < 19.995)
                        {
                            return string.Format("{0:F2}", value);
                        }

                        if (x < 199.95)
                        {
                            return string.Format("{0:F1}", value);
                        }

                        return string.Format("{0:F0}", value);
                    // 1500 Ω becomes 1.5 kΩ and prints "1.500"; 250000 Ω becomes 250 kΩ and prints
                    // "250".
                    case eRange.kOhm:
                        x *= 0.001;
                        value *= 0.001;

                        if (x < 1.9995)
                        {
                            return string.Format("{0:F3}", value);
                        }

                        if (x < 19.995)
                        {
                            return string.Format("{0:F2}", value);
                        }

                        if (x < 199.95)
                        {
                            return string.Format("{0:F1}", value);
                        }

                        return string.Format("{0:F0}", value);
                    default:
                        return value.ToString();
                }
            }
        }

        public class TR<T> : FormatBase<T>
        {
            /// <summary>
            /// When true, Format shows values of 16000 and above in thousands with a "k" suffix
            /// instead of "+++".
            /// </summary>
            public bool NoLimit;
            public TR(delGetValue<T> getValue) : base(getValue) { }


            public override string Unit(double value)
            {
                return "";
            }
            /// <summary>
            /// Test if tr is in range for plot
            /// </summary>
            /// <param name="tr">TR value</param>
            /// <returns>true = tr OK</returns>
            public bool isInRange(double tr)
            {
                // Uses the same 16000 bound as the last plain-number step in Format.
                return Math.Abs(tr) < 16000;
            }

            public override string Format(double value)
            {
                if (double.IsInfinity(value))
                {
                    return "∞";
                }
                if (double.IsNaN(value))
                {
                    return "---.-";
                }

                double x = Math.Abs(value);

                // Decimals drop by one per decade starting at 4: 3.2 prints "3.2000", 25 prints
                // "25.000", 1234 prints "1234.0" and 15000 prints "15000". value.ToString uses the
                // current culture.
                if (x < 4)
                {
                    return value.ToString("F4");
                }

                if (x < 40)
                {
                    return value.ToString("F3");
                }

                if (x < 400)
                {
                    return value.ToString("F2");
                }

                if (x < 4000)
                {
                    return value.ToString("F1");
                }

                if (x < 16000)
                {
                    return value.ToString("F0");
                }

                if (NoLimit)
                {
                    // In thousands: 25000 prints "25.00k", 500000 prints "500.0k" and 5000000
                    // prints "5000k".
                    if (x < 400000)
                    {
                        double tr = value * 0.001;
                        return tr.ToString("F2") + "k";
                    }

                    if (x < 4000000)
                    {
                        double tr = value * 0.001;
                        return tr.ToString("F1") + "k";
                    }

                    if (x < 40000000)
                    {
                        double tr = value * 0.001;
                        return tr.ToString("F0") + "k";
                    }

                    return value.ToString("++++");
                }
                else
                {
                    return "+++";
                }
            }
        }


        /// <summary>
        /// Proz
        /// </summary>
        public class Proz<T> : FormatBase<T>
        {
            public bool NoLimit;
            public Proz(delGetValue<T> getValue) : base(getValue) { }

            public override string Unit(double value)
            {
                return "";
            }

            public override string Format(double value)
            {
                // Unlike the other formatters, Infinity and NaN give an empty string rather than a
                // placeholder.
                if (double.IsInfinity(value))
                {
                    return "";
                }
                if (double.IsNaN(value))
                {
                    return "";
                }

                double x = Math.Abs(value);

                // value is a fraction: the "P" format multiplies it by 100 and adds the culture's
                // percent symbol, so 0.05 shows 5.00 and 0.5 shows 50.0 with that symbol.
                // Magnitudes of 1 or more show only the overflow text for their sign.
                if (x < 0.11)
                {
                    return value.ToString("P2");
                }


                if (x < 1)
                {
                    return value.ToString("P1");
                }

                if (value < 0)
                {
                    return "--- %";
                }
                else
                {
                    return "+++ %";
                }
            }
        }

        public class MeasQ<T> : FormatBase<T>
        {
            public MeasQ(delGetValue<T> getValue) : base(getValue) { }


            public override string Unit(double value)
            {
                return "";

            }

            public override string Format(double value)
            {
                if (double.IsInfinity(value))
                {
                    return "∞";
                }
                if (double.IsNaN(value))
                {
                    return "-.-";
                }

                // The sign is dropped before any test, so -3.46 prints "3.5"; values of 9.9 and
                // above print "+.+" and exactly zero prints "-".
                value = Math.Abs(value);
                if (value >= 9.9)
                {
                    return "+.+";
                }

                if (value > 0)
                {
                    return value.ToString("F1");
                }

                return "-";
            }
        }

        public class KP_Ux<T> : FormatBase<T>
        {
            public KP_Ux(delGetValue<T> getValue) : base(getValue) { }

            private enum eRange
            {
                mV,
                V
            }

            private eRange selRange(double value)
            {
                return eRange.V;
            }

            public override string Unit(double value)
            {
                switch (selRange(value))
                {
                    case eRange.mV:
                        return "mV";
                    case eRange.V:
                        return "V";
                    default:
                        return "?";
                }
            }

            public override string Prefix(double value)
            {
                switch (selRange(value))
                {
                    case eRange.mV:
                        return "m";
                    case eRange.V:
                        return "";
                    default:
                        return "";
                }
            }


            public override string Format(double value)
            {
                if (double.IsInfinity(value))
                {
                    return "∞";
                }
                if (double.IsNaN(value))
                {
                    return "---.-";
                }

                double x = Math.Abs(value);

                switch (selRange(value))
                {
                    case eRange.mV:
                        // 20mV sets the range to 200 mV
                        x *= 1000;
                        value *= 1000;

                        if (x < 19.995)
                        {
                            return string.Format("{0:F2}", value);
                        }
                        else
                        {
                            return string.Format("{0:F1}", value);
                        }
                    // Values from 0.09 V up are rounded with their RoundUx row and printed with
                    // its mask. 12.347 uses step 0.01 and prints "12.35", 150.26 uses step 0.1 and
                    // prints "150.3", and 1234.4 uses step 1 with mask F1 and prints "1234.0".
                    case eRange.V:
                    default:

                        // Do not display values below 0.09
                        if (x < 0.09)
                        {
                            return "";
                        }

                        var rp = RoundPoint.FindRP(RoundUx, value);
                        double reso = rp.Reso;

                        return string.Format(rp.Mask, RoundReso(value, reso));
                }
            }
        }
        public class KP_Ix<T> : FormatBase<T>
        {
            public KP_Ix(delGetValue<T> getValue) : base(getValue) { }


            private enum eRange
            {
                mA,
                A
            }

            private eRange selRange(double value)
            {
                double x = Math.Abs(value);
                if (x < 0.9)
                {
                    return eRange.mA;
                }
                else
                {
                    return eRange.A;
                }
            }


            /// <summary>
            /// Unit and prefix come from the same table row as Format, so 0.05 A gives "mA" and 1.5
            /// A gives "A".
            /// </summary>
            public override string Unit(double value)
            {
                var rp = RoundPoint.FindRP(RoundIxmA, value);
                return rp.Prefix + "A";
            }

            public override string Prefix(double value)
            {
                return RoundPoint.FindRP(RoundIxmA, value).Prefix;
            }


            public override string Format(double value)
            {
                if (double.IsInfinity(value))
                {
                    return "∞";
                }
                if (double.IsNaN(value))
                {
                    return "---.-";
                }

                Math.Abs(value);

                // Both ranges share one branch, so the RoundIxmA row alone decides scaling, step
                // and mask.
                switch (selRange(value))
                {
                    case eRange.mA:
                    case eRange.A:
                    default:
                        var rp = RoundPoint.FindRP(RoundIxmA, value);
                        // The factor is applied before rounding, so Reso is in displayed units.
                        // 0.0523 A becomes 52.3 and prints "52.3", and 1.2347 A uses step 0.001
                        // and prints "1.235". 25.123 A exceeds every Lim, falls back to the last
                        // row and prints "25.12".
                        return string.Format(rp.Mask, RoundReso(value * rp.factor, rp.Reso));
                }
            }
        }


        /// <summary>
        /// One row of a rounding table. Lim is an exclusive upper bound on |value| and Reso is the
        /// rounding step in displayed units. Mask is a composite format string with a {0}
        /// placeholder. factor is the multiplier KP_Ix applies before rounding, and Prefix is the
        /// unit prefix that goes with it.
        /// </summary>
        private class RoundPoint
        {
            public double Lim;
            public double Reso;
            public string Mask;
            public double factor;
            public string Prefix;

            /// <summary>
            /// Unscaled row: factor 1 and no prefix.
            /// </summary>
            public RoundPoint(double lim, double reso, string mask) :
                this(lim, reso, mask, 1, "")
            { }

            public RoundPoint(double lim, double reso, string mask, double factor, string prefix)
            {
                this.Lim = lim;
                this.Reso = reso;
                this.Mask = mask;
                this.factor = factor;
                this.Prefix = prefix;
            }

            /// <summary>
            /// Returns the first row, in table order, whose Lim exceeds |ux|, so tables must be
            /// sorted by Lim; larger values get the last row. An empty table makes Last() throw
            /// InvalidOperationException.
            /// </summary>
            public static RoundPoint FindRP(RoundPoint[] RoundTab, double ux)
            {
                double abs = Math.Abs(ux);
                foreach (var rp in RoundTab)
                {
                    if (abs < rp.Lim)
                    {
                        return rp;
                    }
                }

                return RoundTab.Last();
            }
        }
    }
}
