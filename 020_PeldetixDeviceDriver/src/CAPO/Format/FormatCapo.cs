/*
 * Holds the unit-specific formatters used by CapoValueType, plus shared FormatUnit tables. Each
 * nested class derives from FormatBase<T>: it handles infinity and NaN first with fixed
 * placeholder text, then picks a display range from the magnitude, scales into it, and chooses a
 * decimal count from thresholds. Unit(double) works out the range again, separately, from the same
 * raw value, so the thresholds in Format and Unit have to match for number and unit to agree.
 */
using System;

namespace Peldetix.Device.Driver.CAPO.Format
{
    public static class FormatCapo
    {
        /// <summary>
        /// FormatUnit scans these rows in order and uses the first whose limit exceeds the
        /// magnitude; for example, 5.0 falls in the 9F row and prints as "5.0000". Magnitudes of
        /// 1999.5 and above reach the last row, which prints the overload text and no number.
        /// </summary>
        private static FormatUnit.FormatInfo[] TabFmtCurrentVar = new FormatUnit.FormatInfo[]{
            new FormatUnit.FormatInfo(0.09F, "{0:F6}{1}"),
            new FormatUnit.FormatInfo(0.9F, "{0:F5}{1}"),
            new FormatUnit.FormatInfo(9F, "{0:F4}{1}"),
            new FormatUnit.FormatInfo(90F, "{0:F3}{1}"),
            new FormatUnit.FormatInfo(900F, "{0:F2}{1}"),
            new FormatUnit.FormatInfo(1999.5F, "{0:F1}{1}"),
            new FormatUnit.FormatInfo(Single.MaxValue, " +++  ")};
        /// <summary>
        /// All three unit slots hold "mA", but Format(float) passes empty units, so {1} prints
        /// nothing unless FormatValUnit is used.
        /// </summary>
        public static readonly FormatUnit FmtCurrent = new FormatUnit("Current", TabFmtCurrentVar, "mA");

        /// <summary>
        /// Same bands as TabFmtCurrentVar with two fewer decimals, so 0.5 falls in the 0.9F row and
        /// prints as "0.500".
        /// </summary>
        private static FormatUnit.FormatInfo[] TabFmtCurrent = new FormatUnit.FormatInfo[]{
            new FormatUnit.FormatInfo(0.09F, "{0:F4}{1}"),
            new FormatUnit.FormatInfo(0.9F, "{0:F3}{1}"),
            new FormatUnit.FormatInfo(9F, "{0:F2}{1}"),
            new FormatUnit.FormatInfo(90F, "{0:F1}{1}"),
            new FormatUnit.FormatInfo(900F, "{0:F0}{1}"),
            new FormatUnit.FormatInfo(1999.5F, "{0:F0}{1}"),
            new FormatUnit.FormatInfo(Single.MaxValue, " +++  ")};
        public static readonly FormatUnit FmtCurrent4 = new FormatUnit("Current", TabFmtCurrent, "mA");

        /// <summary>
        /// Feeds Ratio through FmtUNom; for example, 12.3 falls in the 89.9999 row and prints as
        /// "12.30000".
        /// </summary>
        private static FormatUnit.FormatInfo[] TabFmtUNom = new FormatUnit.FormatInfo[]{
            new FormatUnit.FormatInfo(0.08999F, "{0:F7}{1}"),
            new FormatUnit.FormatInfo(0.89999F, "{0:F7}{1}"),
            new FormatUnit.FormatInfo(8.99999F, "{0:F6}{1}"),
            new FormatUnit.FormatInfo(89.9999F, "{0:F5}{1}"),
            new FormatUnit.FormatInfo(899.999F, "{0:F4}{1}"),
            new FormatUnit.FormatInfo(8999.99F, "{0:F3}{1}"),
            new FormatUnit.FormatInfo(89999.9F, "{0:F2}{1}"),
            new FormatUnit.FormatInfo(Single.MaxValue, "+++")};
        public static readonly FormatUnit FmtUNom = new FormatUnit("VoltageNom", TabFmtUNom, "kV");

        /// <summary>
        /// Capacitance in farads: below 0.9e-9 the value is shown in pF, below 0.9e-6 in nF, and
        /// otherwise in uF.
        /// </summary>
        public class Cx<T> : FormatBase<T>
        {
            enum eRange
            { 
                pF,
                nF,
                uF,
            }

            public Cx(delGetValue<T> getValue) : base(getValue)
            {}

            bool isLowRange(Double value)
            {
                return Double.IsNaN(value) || (Math.Abs(value) < 0.9e-9);
            } 
            
            eRange selRange(Double value)
            {
                // NaN is placed in the pF band, so Unit returns "pF" next to the "---.-" that
                // Format prints.
                if (Double.IsNaN(value)) return eRange.pF;
                Double val = Math.Abs(value);
                if (val < 0.9e-9) return eRange.pF;
                if (val < 0.9e-6) return eRange.nF;
                return eRange.uF;
            }

            public override string Unit(Double value)
            {
                switch (selRange(value))
                {
                    case eRange.pF: return "pF";
                    case eRange.nF: return "nF";
                    default:
                    case eRange.uF: return "uF";
                }
            }
            public override string Format(Double value)
            {
                // Infinity passes through selRange as the uF band, so it displays as "∞" with
                // "uF".
                if (Double.IsInfinity(value)) return ("∞");
                if (Double.IsNaN(value)) return ("---.-");

                Double val = Math.Abs(value);
                switch (selRange(value))
                {
                    case eRange.pF:
                        // For example, 1.5e-10 F becomes "150.00", or "150.000" with
                        // MoreResolution.
                        if (MoreResolution) return String.Format("{0:F3}", value * 1000000000000.0);
                        return String.Format("{0:F2}", value * 1000000000000.0);
                    case eRange.nF:
                        if (MoreResolution)
                        {
                            // Within the nF band the decimals fall as magnitude rises: four below
                            // 9 nF, three below 90 nF, and two above that, so 0.2e-6 F prints as
                            // "200.00".
                            if (val < 0.9e-8) return String.Format("{0:F4}", value * 1000000000.0);
                            if (val < 0.9e-7) return String.Format("{0:F3}", value * 1000000000.0);
                        } else
                        {
                            if (val < 0.9e-8) return String.Format("{0:F4}", value * 1000000000.0);
                            if (val < 0.9e-7) return String.Format("{0:F3}", value * 1000000000.0);
                        }
                        return String.Format("{0:F2}", value * 1000000000.0);
                    default:
                    // The uF band uses the same pattern one decade group higher, so 2.2e-5 F is
                    // below 9e-5 and prints as "22.000".
                    case eRange.uF:
                        if (MoreResolution)
                        {
                            if (val < 0.9e-5) return String.Format("{0:F4}", value * 1000000.0);
                            if (val < 0.9e-4) return String.Format("{0:F3}", value * 1000000.0);
                        } else
                        {
                            if (val < 0.9e-5) return String.Format("{0:F4}", value * 1000000.0);
                            if (val < 0.9e-4) return String.Format("{0:F3}", value * 1000000.0);
                        }
                        return String.Format("{0:F2}", value * 1000000.0);
                }
            }
        }

        /// <summary>
        /// Inductance in henries: below 0.9 it is shown in mH, below 900 in H, and otherwise in kH.
        /// </summary>
        public class Lx<T> : FormatBase<T>
        {
            enum eRange
            { 
                mH,
                H,
                kH,
            }

            public Lx(delGetValue<T> getValue) : base(getValue)
            {}

            eRange selRange(Double value)
            {
                Double val = Math.Abs(value);
                if (val < 0.9) return eRange.mH;
                if (val < 900F) return eRange.H;
                return eRange.kH;
            }

            public override string Unit(Double value)
            {
                switch (selRange(value))
                {
                    case eRange.mH: return "mH";
                    case eRange.H: return "H";
                    default:
                        return "kH";
                }
            }
            public override string Format(Double value)
            {
                if (Double.IsInfinity(value))
                    return ("∞");
                if (Double.IsNaN(value)) return ("---.-"); 
                // Beyond 1.1e6 H the text becomes "+++.+", while Unit still reports "kH".
                if (Math.Abs(value) > 1100000) return ("+++.+");

                // The value is scaled into the chosen unit first, and the decimal count then
                // depends on the scaled number; for example, 0.25 H becomes 250 mH and prints as
                // "250.0".
                switch (selRange(value))
                {
                    case eRange.mH: value = value * 1000; break;
                    case eRange.kH: value = value * 0.001; break;
                }
                Double val = Math.Abs(value);
                if (val < 9) return String.Format("{0:F3}", value);
                if (val < 90) return String.Format("{0:F2}", value);
                if (val < 900) return String.Format("{0:F1}", value);
                return String.Format("{0:F0}", value);
            }
        }

        /// <summary>
        /// Dimensionless loss factor with no unit text. The decimal count falls from five (six with
        /// MoreResolution) to zero as the magnitude grows, and ReducedResolution lowers each
        /// threshold by a factor of three.
        /// </summary>
        public class Tand<T> : FormatBase<T>
        {
            public Tand(delGetValue<T> getValue) : base(getValue) { }
            
            public override string Unit(Double value)
            {
                return "";
            }

            public override string Format(Double value)
            {
                if (Double.IsInfinity(value)) return ("∞");
                if (Double.IsNaN(value)) return ("---.-");
                Double val = Math.Abs(value);
                // For example, 0.05 gives "0.05000" normally, but "0.0500" under ReducedResolution
                // because it is not below 0.03.
                if (ReducedResolution)
                {
                    if (val < 0.03 && MoreResolution) return FmtF(value, 5);
                    if (val < 0.03) return FmtF(value, 5);
                    if (val < 0.3) return FmtF(value, 4);
                    if (val < 3.0) return FmtF(value, 3);
                    if (val < 30.0) return FmtF(value, 2);
                    if (val < 300.0) return FmtF(value, 1);
                    if (val < 9000.0) return FmtF(value, 0);
                    // Magnitudes of 9000 and above print "+++".
                    return "+++";
                }
                else
                {
                    if (val < 0.09 && MoreResolution) return FmtF(value, 6);
                    if (val < 0.09) return FmtF(value, 5);
                    if (val < 0.9) return FmtF(value, 4);
                    if (val < 9.0) return FmtF(value, 3);
                    if (val < 90.0) return FmtF(value, 2);
                    if (val < 900.0) return FmtF(value, 1);
                    if (val < 9000.0) return FmtF(value, 0);
                    return "+++";
                }
            }

            /// <summary>
            /// When |Cxp| is 1e-14 or less, or Cxp is NaN, the value is replaced by NaN and prints
            /// as "---.-"; for example, Cxp = 0 hides any loss factor.
            /// </summary>
            public string FormatCond(Double val, Double Cxp)
            {
                return Format(Math.Abs(Cxp) > 1.0e-014 ? val : Double.NaN);
            }
        }

        /// <summary>
        /// Shows the loss factor as a percentage. The thresholds are tested on the raw fraction,
        /// while the printed number is the fraction times 100.
        /// </summary>
        public class TandPercent<T> : FormatCapo.Tand<T>
        {
            public TandPercent(delGetValue<T> getValue) : base(getValue) { }

            public override string Unit(Double value)
            {
                return ("%");
            }

            public override string Format(Double value)
            {
                if (Double.IsInfinity(value)) return ("∞");
                if (Double.IsNaN(value)) return ("---.-");
                // For example, 0.0123 is below 0.09, so FmtF(1.23, 3) returns "1.230".
                Double val = value * 100;
                Double val2 = Math.Abs(value);

                if (ReducedResolution)
                {
                    if (val2 < 0.03 && MoreResolution) return FmtF(val, 3);
                    if (val2 < 0.03) return FmtF(val, 3);
                    if (val2 < 0.3) return FmtF(val, 2);
                    if (val2 < 3.0) return FmtF(val, 1);
                    if (val2 < 30.0) return FmtF(val, 0);
                    // Here the decimal count goes negative, so large percentages are rounded by
                    // FmtF to tens (-1) or hundreds (-2).
                    if (val2 < 300.0) return FmtF(val, -1);
                    if (val2 < 9000.0) return FmtF(val, -2);
                    return "+++";
                }
                else
                {
                    if (val2 < 0.09 && MoreResolution) return FmtF(val, 4);
                    if (val2 < 0.09) return FmtF(val, 3);
                    if (val2 < 0.9) return FmtF(val, 2);
                    if (val2 < 9.0) return FmtF(val, 1);
                    if (val2 < 90.0) return FmtF(val, 0);
                    if (val2 < 900.0) return FmtF(val, -1);
                    if (val2 < 9000.0) return FmtF(val, -2);
                    return ("+++");
                }
            }

            public string FormatCond(Double val, Double Cxp)
            {
                return Format(Math.Abs(Cxp) > 1.0e-014 ? val : Double.NaN);
            }
        }

        /// <summary>
        /// Power factor shown as a percentage. Unlike TandPercent, the thresholds are tested on the
        /// percent value, and anything from 101 % upward prints "+++".
        /// </summary>
        public class PF<T> : FormatBase<T>
        {
            public PF(delGetValue<T> getValue) : base(getValue) { }

            public override string Unit(Double value)
            {
                return ("%");
            }

            public override string Format(Double value)
            {
                if (Double.IsInfinity(value)) return ("∞");
                if (Double.IsNaN(value)) return ("---.-");
                // For example, 0.85 becomes 85, which is below 101 and prints as "85.00", or
                // "85.0" under ReducedResolution.
                Double val = value * 100F;
                Double val2 = Math.Abs(val);

                if (ReducedResolution)
                {
                    if (val2 < 3.0 && MoreResolution) return FmtF(val, 4);
                    if (val2 < 3.0) return FmtF(val, 3);
                    if (val2 < 30.0) return FmtF(val, 2);
                    if (val2 < 101.0) return FmtF(val, 1);
                    return "+++";
                }
                else
                {
                    if (val2 < 9.0 && MoreResolution) return FmtF(val, 4);
                    if (val2 < 9.0) return FmtF(val, 3);
                    if (val2 < 101.0) return FmtF(val, 2);
                    return ("+++");
                }
            }

            public string FormatCond(Double val, Double Cxp)
            {
                return Format(Math.Abs(Cxp) > 1.0e-014 ? val : Double.NaN);
            }
        }

        /// <summary>
        /// Shared by Pwr and its subclasses; the MWa member is displayed as "MW" or "MVA".
        /// </summary>
        public enum eRangePwr { mW, W, kW, MWa }
        public class Pwr<T> : FormatBase<T>
        {
            public Pwr(delGetValue<T> getValue) : base(getValue) { }

            /// <summary>
            /// Public so that APwr and the 10 kV variants can reuse the same bands; NaN and
            /// infinity are treated as the plain W band.
            /// </summary>
            public eRangePwr selRange(Double value)
            {
                if (Double.IsInfinity(value)) return eRangePwr.W;
                if (Double.IsNaN(value)) return eRangePwr.W;

                Double val = Math.Abs(value);
                if (val < 0.9) return eRangePwr.mW;
                if (val < 900) return eRangePwr.W;
                if (val < 900000) return eRangePwr.kW;
                return eRangePwr.MWa;
            }

            public override string Unit(Double value)
            {
                switch (selRange(value))
                {
                    case eRangePwr.mW: return "mW";
                    case eRangePwr.W: return "W";
                    case eRangePwr.kW: return "kW";
                    default:
                        return "MW";
                }
            }

            /// <summary>
            /// For example, 1500 W falls in the kW band, scales to 1.5 and prints as "1.500" with
            /// "kW", and 0.5 W becomes "500.0" with "mW".
            /// </summary>
            public override string Format(Double value)
            {
                if (Double.IsInfinity(value)) return "∞";
                if (Double.IsNaN(value)) return "---.-";
                switch (selRange(value))
                {
                    case eRangePwr.mW: value = value * 1000; break;
                    case eRangePwr.kW: value = value * 0.001; break;
                    case eRangePwr.MWa: value = value * 0.000001; break;
                }
                Double val = Math.Abs(value);
                if (val < 0.9) return value.ToString("F3");
                if (val < 9) return value.ToString("F3");
                if (val < 90) return value.ToString("F2");
                if (val < 900) return value.ToString("F1");
                return value.ToString("F0");
            }
        }

        /// <summary>
        /// Only the unit text differs from Pwr; the numbers come from Pwr.Format, and each unit
        /// keeps the same band as in Pwr.
        /// </summary>
        public class APwr<T>  : Pwr<T>
        {
            public APwr(delGetValue<T> getValue) : base(getValue) { }

            public override string Unit(Double value)
            {
                switch (selRange(value))
                {
                    case eRangePwr.mW: return "mVA";
                    case eRangePwr.W: return "VA";
                    case eRangePwr.kW: return "kVA";
                    default: return "MVA";
                }
            }
        }

        public class Pwr_10k<T> : Pwr<T>
        {
            public Pwr_10k(delGetValue<T> getValue) : base(getValue) { }

            public override string Unit(Double value)
            {
                return base.Unit(value) + "@10k";
            }
        }

        public class APwr_10k<T> : APwr<T>
        {
            public APwr_10k(delGetValue<T> getValue) : base(getValue) { }

            public override string Unit(Double value)
            {
                // Produces units such as "kVA@10k".
                return base.Unit(value) + "@10k";
            }
        }

        /// <summary>
        /// Unitless quality value: two decimals below 9, then fewer decimals as the value grows.
        /// From 900000 upward it prints "+++.+ ", with a trailing space.
        /// </summary>
        public class Qind<T> : FormatBase<T>
        {
            public Qind(delGetValue<T> getValue) : base(getValue) { }
            public override string Unit(Double value)
            {
                return "";
            }
            public override string Format(Double value)
            {
                if (Double.IsInfinity(value)) return "∞";
                if (Double.IsNaN(value)) return "---.-";
                Double val = Math.Abs(value);
                if (val < 9.0) return value.ToString("F2");
                if (val < 90.0) return value.ToString("F1");
                if (val < 900.0) return value.ToString("F0");
                if (val < 9000.0) return value.ToString("F0");
                if (val < 900000.0) return value.ToString("F0");
                return ("+++.+ ");
            }
        }

        /// <summary>
        /// Current in mA: values below 0.9 are multiplied by 1000 and labelled "uA", and the text
        /// comes from the FmtCurrent4 table.
        /// </summary>
        public class I_NX<T> : FormatBase<T>
        {
            public I_NX(delGetValue<T> getValue) : base(getValue) { }

            bool isLowRange(Double cx)
            {
                return Math.Abs(cx) < 0.9;
            }

            public override string Unit(Double value)
            {
                return isLowRange(value) ? "uA" : "mA";
            }
            public override string Format(Double value)
            {
                if (Double.IsInfinity(value)) return ("∞");
                if (Double.IsNaN(value)) return ("---.-");
                // For example, 0.25 becomes 250, which falls in the 900F row and prints as "250";
                // 12.5 stays in mA and prints as "12.5".
                if (isLowRange(value)) value *= 1000;
                // FmtCurrent4.Format passes empty unit strings, so the unit text comes only from
                // Unit, and magnitudes of 1999.5 and above print the table's overload text.
                return FormatCapo.FmtCurrent4.Format((float)value);
            }
        }

        public class Freq<T> : FormatBase<T>
        {
            /// <summary>
            /// Set only by the two-argument constructor; otherwise false.
            /// </summary>
            bool FullReso;

            public Freq(delGetValue<T> getValue) : base(getValue) { }
            
            public Freq(delGetValue<T> getValue, bool full) : base(getValue) { FullReso = full; }

            public override string Unit(Double value)
            {
                return ("Hz");
            }
            public override string Format(Double value)
            {
                if (Double.IsInfinity(value)) return ("∞");
                if (Double.IsNaN(value)) return ("---.-");
                // Up to three decimals with trailing zeros dropped, so 50.1234 prints as "50.123"
                // and 50.1 prints as "50.1".
                if (FullReso) return string.Format("{0:0.###}", value);
                // Whole-number form is used when rounding to 0 and to 1 decimal give the same
                // result: 50.02 gives 50 both ways and prints "50", while 50.3 prints "50.3".
                if (Math.Round(value, 0) == Math.Round(value, 1))
                    return string.Format("{0:F0}", value);
                return string.Format("{0:F1}", value);
            }
        }

        /// <summary>
        /// Current in mA with one decimal below 9 and none above.
        /// </summary>
        public class I_T<T> : FormatBase<T>
        {
            public I_T(delGetValue<T> getValue) : base(getValue) { }

            public override string Unit(Double value)
            {
                return ("mA");
            }

            public override string Format(Double value)
            {
                if (Double.IsInfinity(value)) return ("∞");
                if (Double.IsNaN(value)) return ("---.-");
                Double val = Math.Abs(value);
                if (val < 9.0) return value.ToString("F1");
                return value.ToString("F0");
            }
        }

        public class Temp<T> : FormatBase<T>
        {
            public Temp(delGetValue<T> getValue) : base(getValue) { }

            public override string Unit(Double value)
            {
                return ("°C");
            }

            public override string Format(Double value)
            {
                if (Double.IsInfinity(value)) return ("∞");
                if (Double.IsNaN(value)) return ("-.-");
                // Readings below -25 °C are shown as "-.-", the same as NaN, and readings above
                // 120 °C as "+++.+".
                if (value < -25.0F) return ("-.-");
                if (value > 120.0F) return ("+++.+");
                return string.Format("{0:F1}", value);
            }
        }

        public class MeasQ<T> : FormatBase<T>
        {
            public MeasQ(delGetValue<T> getValue) : base(getValue) { }

            public override string Unit(Double value)
            {
                return "";
            }
            public override string Format(Double value)
            {
                if (Double.IsInfinity(value)) return "∞";
                if (Double.IsNaN(value)) return "-.- ";

                // The sign is dropped: -3.26 prints as "3.3", magnitudes of 9.9 or more print
                // "+.+", and zero prints "-".
                value = Math.Abs(value);
                if (value >= 9.9) return "+.+";
                if (value > 0) return value.ToString("F1");
                return "-";
            }
        }

        /// <summary>
        /// Voltage: magnitudes below 2900 print as whole volts, and larger ones as kV with two
        /// decimals, so 10500 prints as "10.50" with "kV". From 100000 V upward it prints "+++.+".
        /// </summary>
        public class Volt<T> : FormatBase<T>
        {
            public Volt(delGetValue<T> getValue) : base(getValue) { }

            bool isLowRange(Double value)
            {
                return (Math.Abs(value) < 2900.0F);
            }

            public override string Unit(Double value)
            {
                return isLowRange(value) ? "V" : "kV";
            }
            public override string Format(Double value)
            {
                if (Double.IsInfinity(value)) return ("∞");
                if (Double.IsNaN(value)) return ("-.--");
                Double val = Math.Abs(value);
                if (isLowRange(val))
                    return String.Format("{0:F0}", value);
                if (val < 100000) return String.Format("{0:F2}", value * 0.001);
                return "+++.+";
            }
        }

        public class Ratio<T> : FormatBase<T>
        {
            public Ratio(delGetValue<T> getValue) : base(getValue) { }

            public override string Unit(Double value)
            {
                return "";
            }
            public override string Format(Double value)
            {
                if (Double.IsInfinity(value)) return ("∞");
                if (Double.IsNaN(value)) return ("---.-");
                // Formats through the FmtUNom table with no unit text, after narrowing the value
                // to float.
                return FormatCapo.FmtUNom.Format((float)value);
            }
        }

        /// <summary>
        /// Fixed four decimals, so 1.0 prints as "1.0000".
        /// </summary>
        public class CorrectionFactor<T> : FormatBase<T>
        {
            public CorrectionFactor(delGetValue<T> getValue) : base(getValue) { }

            public override string Unit(Double value)
            {
                return "";
            }
            public override string Format(Double value)
            {
                if (Double.IsInfinity(value)) return ("∞");
                if (Double.IsNaN(value)) return ("--.-");
                return value.ToString("F4");
            }
        }

        public class RelTime<T> : FormatBase<T>
        {
            public RelTime(delGetValue<T> getValue) : base(getValue) { }

            public override string Unit(Double value)
            {
                return "s";
            }
            /// <summary>
            /// One decimal in seconds. NaN and infinity are not handled separately and go straight
            /// to ToString.
            /// </summary>
            public override string Format(Double value)
            {
                return value.ToString("F1");
            }
        }

        public enum eRangeOhm { mOhm, Ohm, kOhm, MOhm, GOhm }
        /// <summary>
        /// Resistance in ohms, with bands that step by 1000 at each 0.9 boundary, from mΩ up to GΩ.
        /// </summary>
        public class Rs<T> : FormatBase<T>
        {
            public Rs(delGetValue<T> getValue) : base(getValue) { }

            public eRangeOhm selRange(Double value)
            {

                if (Double.IsInfinity(value)) return eRangeOhm.Ohm;
                if (Double.IsNaN(value)) return eRangeOhm.Ohm;

                Double val = Math.Abs(value);
                if (val < 0.9) return eRangeOhm.mOhm;
                if (val < 900) return eRangeOhm.Ohm;
                if (val < 0.9e6) return eRangeOhm.kOhm;
                if (val < 0.9e9) return eRangeOhm.MOhm;
                return eRangeOhm.GOhm;
            }

            public override string Unit(Double value)
            {
                switch (selRange(value))
                {
                    case eRangeOhm.mOhm: return "mΩ";
                    case eRangeOhm.Ohm: return "Ω";
                    case eRangeOhm.kOhm: return "kΩ";
                    case eRangeOhm.MOhm: return "MΩ";
                    case eRangeOhm.GOhm: return "GΩ";
                    default: return "?Ω";
                }
            }

            public override string Format(Double value)
            {
                if (Double.IsInfinity(value)) return "∞";
                if (Double.IsNaN(value)) return "---.-";
                // For example, 4700 Ω falls in the kΩ band, scales to 4.7 and prints as "4.700",
                // or "4.7000" with MoreResolution.
                switch (selRange(value))
                {
                    case eRangeOhm.mOhm: value = value * 1000; break;
                    case eRangeOhm.kOhm: value = value * 0.001; break;
                    case eRangeOhm.MOhm: value = value * 0.000001; break;
                    case eRangeOhm.GOhm: value = value * 0.000000001; break;
                }
                Double val = Math.Abs(value);

                // Tested after scaling to GΩ, so this needs a raw value above 9e20 Ω.
                if (val > 900e09) return "∞";

                if (MoreResolution)
                {
                    if (val < 0.9) return value.ToString("F4");
                    if (val < 9.0) return value.ToString("F4");
                    if (val < 90.0) return value.ToString("F3");
                    if (val < 900.0) return value.ToString("F2");
                    return value.ToString("F1");
                }
                else
                {
                    if (val < 0.9) return value.ToString("F3");
                    if (val < 9.0) return value.ToString("F3");
                    if (val < 90.0) return value.ToString("F2");
                    if (val < 900.0) return value.ToString("F1");
                    return value.ToString("F0");
                }
            }
        }
    }
}
