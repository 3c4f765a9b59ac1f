/*
 * Display formatters for measurement quantities, each built on FormatBase and splitting a raw SI
 * value into a number string (Format) and a matching unit string (Unit). Most choose a range from
 * the magnitude, scale the value into that range and then pick decimals from further magnitude
 * bands. Format and Unit therefore have to share the same range test to agree. Infinity, NaN and
 * values out of band become fixed placeholder texts. Three static FormatUnit tables are built
 * here, and two formatters hand their values to them. string.Format and ToString use the current
 * culture throughout, so the decimal separator follows it.
 */
using System;
using Peldetix.Library.CE.Misc;
using Peldetix.DataAdapter;

namespace Peldetix.Device.Driver.CAPO.Format
{
    public static class FormatCapo
    {
        /// <summary>
        /// Rows pair a rising threshold with a composite mask in which {0} is the number and {1}
        /// the unit. The last row uses float.MaxValue with a fixed overflow text.
        /// </summary>
        static FormatUnit.FormatInfo[] TabFmtCurrentVar =
                 {new FormatUnit.FormatInfo(0.09f    , "{0:F6}{1}"),
                  new FormatUnit.FormatInfo(0.9f     , "{0:F5}{1}"),
                  new FormatUnit.FormatInfo(9.0f     , "{0:F4}{1}"),
                  new FormatUnit.FormatInfo(90.0f    , "{0:F3}{1}"),
                  new FormatUnit.FormatInfo(900.0f   , "{0:F2}{1}"),
                  new FormatUnit.FormatInfo(1999.5f  , "{0:F1}{1}"),
                  new FormatUnit.FormatInfo(float.MaxValue, " +++  ")
                  };
        public static readonly FormatUnit FmtCurrent = new FormatUnit("Current", TabFmtCurrentVar, "mA");

        /// <summary>
        /// Same thresholds as the table above, but each band shows two fewer decimals, and the two
        /// top bands both show whole numbers.
        /// </summary>
        static FormatUnit.FormatInfo[] TabFmtCurrent =
                 {new FormatUnit.FormatInfo(0.09f    , "{0:F4}{1}"),
                  new FormatUnit.FormatInfo(0.9f     , "{0:F3}{1}"),
                  new FormatUnit.FormatInfo(9.0f     , "{0:F2}{1}"),
                  new FormatUnit.FormatInfo(90.0f    , "{0:F1}{1}"),
                  new FormatUnit.FormatInfo(900.0f   , "{0:F0}{1}"),
                  new FormatUnit.FormatInfo(1999.5f  , "{0:F0}{1}"),
                  new FormatUnit.FormatInfo(float.MaxValue, " +++  ")
                  };
        public static readonly FormatUnit FmtCurrent4 = new FormatUnit("Current", TabFmtCurrent, "mA");

        /// <summary>
        /// Thresholds rise by a factor of ten while decimals fall from seven to two; the first two
        /// rows share one mask.
        /// </summary>
        static FormatUnit.FormatInfo[] TabFmtUNom =
                 {new FormatUnit.FormatInfo(0.08999f  , "{0:F7}{1}"),
                  new FormatUnit.FormatInfo(0.89999f  , "{0:F7}{1}"),
                  new FormatUnit.FormatInfo(8.99999f  , "{0:F6}{1}"),
                  new FormatUnit.FormatInfo(89.9999f  , "{0:F5}{1}"),
                  new FormatUnit.FormatInfo(899.999f  , "{0:F4}{1}"),
                  new FormatUnit.FormatInfo(8999.99f  , "{0:F3}{1}"),
                  new FormatUnit.FormatInfo(89999.9f  , "{0:F2}{1}"),
                  new FormatUnit.FormatInfo(float.MaxValue , "+++")
                  };
        public static readonly FormatUnit FmtUNom = new FormatUnit("VoltageNom", TabFmtUNom, "kV");
        /// <summary>
        /// Capacitance in farads, shown in pF, nF or uF. Example: 4.7e-9 is at least 0.9e-9 and
        /// below 0.9e-6, so nF is chosen; it is below 0.9e-8, so 4.7 is printed with four decimals
        /// as "4.7000" nF.
        /// </summary>
        public class Cx<T>:FormatBase<T>
        {
            public Cx(delGetValue<T> getValue):base(getValue){}
            bool isLowRange(double value){
                return double.IsNaN(value) || Math.Abs(value) < 0.9e-9;
            }
            enum eRange{pF,nF,uF}
            /// <summary>
            /// NaN maps to pF so that Unit still returns text. The 0.9 factors switch to the next
            /// unit just before a value would reach 1 in it.
            /// </summary>
            eRange selRange(double value)
            {
                if (double.IsNaN(value)) return eRange.pF;
                var amp = Math.Abs(value);
                if (amp < 0.9e-9)      return eRange.pF;
                if (amp < 0.9e-6) return eRange.nF;
                return eRange.uF;
            }
        
            public override string Unit(double value)
            {
                switch(selRange(value))
                {
                    case eRange.pF:return "pF";
                    case eRange.nF:return "nF";
                    default:       return "uF";
                }
            }
            public override string Format(double value)
            {
                // The placeholder checks come before selRange, so Infinity and NaN are never
                // scaled.
                if (double.IsInfinity(value)) return "∞";
                if (double.IsNaN(value)) return "---.-";
                double amp = Math.Abs(value);
                switch(selRange(value))
                {
                    // Example: 1e-10 scales to 100 and prints "100.00", or "100.000" when
                    // MoreResolution is set.
                    case eRange.pF:
                        if (MoreResolution)
                        {
                            if (amp<4.9e-10) 
                                return string.Format("{0:F3}", value*1e12);
                            return string.Format("{0:F3}", value*1e12);
                        }
                        if (amp<2.5e-10) return string.Format("{0:F2}", value*1e12);
                        return           string.Format("{0:F2}", value*1e12);
                    // Example: 5e-8 is below 0.9e-7, scales to 50 and prints "50.000".
                    case eRange.nF:
                        if (MoreResolution)
                        {
                            if (amp<0.9e-8) return string.Format("{0:F4}", value*1e9);
                            if (amp<0.9e-7) return string.Format("{0:F3}", value*1e9);
                            return              string.Format("{0:F2}", value*1e9);
                        }
                        if (amp<0.9e-8) return string.Format("{0:F4}", value*1e9);
                        if (amp<0.9e-7) return string.Format("{0:F3}", value*1e9);
                        return              string.Format("{0:F2}", value*1e9);
                    // Example: 2e-5 is below 0.9e-4, scales to 20 and prints "20.000".
                    default:
                        if (MoreResolution)
                        {
                            if (amp<0.9e-5) return string.Format("{0:F4}", value*1e6);
                            if (amp<0.9e-4) return string.Format("{0:F3}", value*1e6);
                            return              string.Format("{0:F2}", value*1e6);
                        }
                        if (amp<0.9e-5) return string.Format("{0:F4}", value*1e6);
                        if (amp<0.9e-4) return string.Format("{0:F3}", value*1e6);
                        return              string.Format("{0:F2}", value*1e6);
                }
            }
        }
        /// <summary>
        /// Inductance in henry, shown in mH, H or kH. The number is scaled into its unit first,
        /// then loses decimals as it grows, from three down to none.
        /// </summary>
        public class Lx<T> : FormatBase<T>
        {
            public Lx(delGetValue<T> getValue):base(getValue){}
            enum eRange{mH,H,kH}  
            /// <summary>
            /// NaN fails every comparison and selects kH, so Unit gives "kH" for NaN while Format
            /// gives "---.-".
            /// </summary>
            eRange selRange(double value)
            {
                var amp = Math.Abs(value);
                if (amp< 0.9)    return eRange.mH;
                if (amp< 900.0)  return eRange.H;
                return eRange.kH;
            }
            public override string Unit(double value)
            {
                switch(selRange(value))
                {
                    case eRange.mH: return "mH";
                    case eRange.H:  return "H";
                    default:        return "kH";
                }
            }
            public override string Format(double value)
            {
                if (double.IsInfinity(value)) return "∞";
                if (double.IsNaN(value)) return "---.-";
                // Magnitudes above 1.1e6 are cut off before any scaling.
                if (Math.Abs(value)>1.1e6)return "+++.+";
                switch(selRange(value))
                {
                    // Example: 0.5 selects mH and scales to 500, which is below 900, giving
                    // "500.0". 1500 selects kH and scales to 1.5, giving "1.500".
                    case eRange.mH: value *= 1000.0;break;
                    case eRange.kH: value *= 1.0 / 1000.0;break;
                }
                
                double amp = Math.Abs(value);
                if (amp <9.0)    return string.Format("{0:F3}", value);
                if (amp <90.0)   return string.Format("{0:F2}", value);
                if (amp <900.0)  return string.Format("{0:F1}", value);
                return                   string.Format("{0:F0}", value);
            }
        }
        /// <summary>
        /// Unitless ratio whose decimals come from magnitude bands, with "+++" from 9000 up.
        /// ReducedResolution moves the band edges from 0.09, 0.9, 9 and so on down to 0.03, 0.3, 3
        /// and so on, with the same digit counts. MoreResolution adds a sixth decimal only in the
        /// smallest band of the normal mode.
        /// </summary>
        public class Tand<T> : FormatBase<T>
        {
            public Tand(delGetValue<T> getValue):base(getValue){}
            public override string Unit(double value)
            {
                return "";
            }
            public override string Format(double value)
            {
                if (double.IsInfinity(value)) return "∞";
                if (double.IsNaN(value)) return "---.-";
                if (ReducedResolution)
                {
                    double a = Math.Abs(value);
                    if (a <0.03 && MoreResolution)   return FmtF(value, 5);
                    if (a <0.03)  return FmtF(value,5);
                    if (a <0.3)   return FmtF(value,4);
                    if (a <3.0)   return FmtF(value,3);
                    if (a <30.0)  return FmtF(value,2);
                    if (a <300.0) return FmtF(value,1);
                    if (a <9000.0)return FmtF(value,0);
                    return "+++";
                }    
                else
                {
                    double a = Math.Abs(value);
                    // Example: 0.0123 is below 0.09 and gives "0.01230", or "0.012300" with
                    // MoreResolution; 0.5 gives "0.5000".
                    if (a <0.09 && MoreResolution)   return FmtF(value,6);
                    if (a <0.09)  return FmtF(value,5);
                    if (a <0.9)   return FmtF(value,4);
                    if (a <9.0)   return FmtF(value,3);
                    if (a <90.0)  return FmtF(value,2);
                    if (a <900.0) return FmtF(value,1);
                    if (a <9000.0)return FmtF(value,0);
                    return "+++";
                }
            }
            /// <summary>
            /// The value is shown only when Cxp exceeds 1e-14 in magnitude; otherwise NaN is passed
            /// on and the result is "---.-".
            /// </summary>
            public string FormatCond(double val, double Cxp)
            {
                return Format(Math.Abs(Cxp) > 1e-14 ? val : double.NaN);
            }
        }
        /// <summary>
        /// Uses Tand's bands, tested on the raw ratio, but applies the digits to the value times
        /// 100. Each band therefore shows two fewer decimals, and the top bands round to tens or
        /// hundreds through FmtF. Example: 0.0123 becomes 1.23 and prints "1.230" %. 150 becomes
        /// 15000; 150 is below 900, so FmtF(-1) gives "15000".
        /// </summary>
        public class TandPercent<T>:Tand<T>
        {
            public TandPercent(delGetValue<T> getValue):base(getValue){}
            public override string Unit(double value)
            {
                return "%";
            }
            public override string Format(double value)
            {
                if (double.IsInfinity(value)) return "∞";
                if (double.IsNaN(value)) return "---.-";
                double v = value*100.0;
                if (ReducedResolution)
                {
                    double a = Math.Abs(value);
                    if (a <0.03 && MoreResolution)   return FmtF(v, 3);
                    if (a <0.03)  return FmtF(v,3);
                    if (a <0.3)   return FmtF(v,2);
                    if (a <3.0)   return FmtF(v,1);
                    if (a <30.0)  return FmtF(v,0);
                    if (a <300.0) return FmtF(v,-1);
                    if (a <9000.0)return FmtF(v,-2);
                    return "+++";
                }
                {
                    // Reached only when ReducedResolution is false, because every path of the
                    // branch above returns.
                    double a = Math.Abs(value);
                    if (a <0.09 && MoreResolution)   return FmtF(v,4);
                    if (a <0.09)  return FmtF(v,3);
                    if (a <0.9)   return FmtF(v,2);
                    if (a <9.0)   return FmtF(v,1);
                    if (a <90.0)  return FmtF(v,0);
                    if (a <900.0) return FmtF(v,-1);
                    if (a <9000.0)return FmtF(v,-2);
                    return "+++";
                }
            }
            /// <summary>
            /// new hides Tand.FormatCond instead of overriding it. Format is virtual, though, so
            /// either version calls this class's Format and produces the same text.
            /// </summary>
            public new string FormatCond(double val, double Cxp)
            {
                return Format(Math.Abs(Cxp) > 1e-14 ? val : double.NaN);
            }
        }

        /// <summary>
        /// Percentage whose bands are tested on the value after it is multiplied by 100, with a cap
        /// at 101. Example: 0.05 becomes 5, is below 9 and prints "5.000". 0.5 becomes 50 and
        /// prints "50.00". 1.02 becomes 102 and prints "+++".
        /// </summary>
        public class PF<T>:FormatBase<T>
        {
            public PF(delGetValue<T> getValue):base(getValue){}
            public override string Unit(double value)
            {
                return "%";
            }
            public override string Format(double value)
            {
                if (double.IsInfinity(value)) return "∞";
                if (double.IsNaN(value)) return "---.-";
                double v = value*100.0;
                double a = Math.Abs(v); 
                // In reduced mode the band edges are 3, 30 and 101, and the smallest band gains a
                // fourth decimal with MoreResolution.
                if (ReducedResolution)
                {
                    if (a <3.0 && MoreResolution)   return FmtF(v, 4);
                    if (a <3.0)   return FmtF(v,3);
                    if (a <30.0)   return FmtF(v,2);
                    if (a <101.0)   return FmtF(v,1);
                    return "+++";
                }    
                else
                {
                    if (a <9.0 && MoreResolution)   return FmtF(v, 4);
                    if (a <9.0)   return FmtF(v,3);
                    if (a <101.0)   return FmtF(v,2);
                    return "+++";
                }
            }
            /// <summary>
            /// Same gate as Tand.FormatCond: Cxp at or below 1e-14 in magnitude turns the output
            /// into "---.-".
            /// </summary>
            public string FormatCond(double val, double Cxp)
            {
                return Format(Math.Abs(Cxp) > 1e-14 ? val : double.NaN);
            }
        }

        public class Pwr<T> : FormatBase<T>
        {
            public Pwr(delGetValue<T> getValue):base(getValue){}
            public eRangePwr selRange(double value)
            {
                // Infinity and NaN select W, so Unit returns a plain unit while Format shows a
                // placeholder.
                if (double.IsInfinity(value)) return eRangePwr.W;
                if (double.IsNaN(value))      return eRangePwr.W;
                var amp = Math.Abs(value);
                if (amp< 0.9)       return eRangePwr.mW;
                if (amp< 900.0)     return eRangePwr.W;
                if (amp< 0.9e6)     return eRangePwr.kW;
                return eRangePwr.MWa;
            }
            public override string Unit(double value)
            {
                switch(selRange(value))
                {
                    case eRangePwr.mW: return "mW";
                    case eRangePwr.W:  return "W";
                    case eRangePwr.kW: return "kW";
                    default:           return "MW";
                }
            }
            public override string Format(double value)
            {
                if (double.IsInfinity(value)) return "∞";
                if (double.IsNaN(value)) return "---.-";
                switch(selRange(value))
                {
                    // Example: 0.0005 selects mW and scales to 0.5, giving "0.500". 1500 selects
                    // kW and scales to 1.5, giving "1.500". 2e6 selects MWa and scales to 2,
                    // giving "2.000".
                    case eRangePwr.mW: value *= 1000.0;break;
                    case eRangePwr.kW: value *= 1.0 / 1000.0;break;
                    case eRangePwr.MWa: value *= 1.0 / 1e6;break;
                }
                double amp = Math.Abs(value);
                if (amp <0.9)    return value.ToString("F3");
                if (amp <9.0)    return value.ToString("F3");
                if (amp <90.0)   return value.ToString("F2");
                if (amp <900.0)  return value.ToString("F1");
                                 return value.ToString("F0");
            }
        }
        /// <summary>
        /// Public because selRange is public and returns it.
        /// </summary>
        public enum eRangePwr{mW,W,kW,MWa}
        /// <summary>
        /// Reuses Pwr's range choice and number text and swaps only the unit names.
        /// </summary>
        public class APwr<T>:Pwr<T>
        {
            public APwr(delGetValue<T> getValue):base(getValue){}
            public override string Unit(double value)
            {
                switch(selRange(value))
                {
                    case eRangePwr.mW: return "mVA";
                    case eRangePwr.W:  return "VA";
                    case eRangePwr.kW: return "kVA";
                    default:           return "MVA";
                }
            }
        }
        public class Pwr_10k<T>:Pwr<T>
        {
            public Pwr_10k(delGetValue<T> getValue):base(getValue){}
            public override string Unit(double value)
            {
                return base.Unit(value)+"@10k";
            }
        }
        public class APwr_10k<T>:APwr<T>
        {
            public APwr_10k(delGetValue<T> getValue):base(getValue){}
            public override string Unit(double value)
            {
                return base.Unit(value)+"@10k";
            }
        }


        /// <summary>
        /// Unitless quantity: two decimals below 9, one below 90, whole numbers below 900e3, and
        /// "+++.+ " with a trailing space beyond that.
        /// </summary>
        public class Qind<T> : FormatBase<T>
        {
            public Qind(delGetValue<T> getValue):base(getValue){}
            public override string Unit(double value)
            {
                return "";
            }
            public override string Format(double value)
            {
                if (double.IsInfinity(value)) return "∞";
                if (double.IsNaN(value)) return "---.-";
                double amp = Math.Abs(value);
                if (amp< 9.0)    return value.ToString("F2");
                if (amp< 90.0)   return value.ToString("F1");
                if (amp< 900.0)  return value.ToString("F0");
                if (amp< 9e3)    return value.ToString("F0");
                if (amp< 900e3)  return value.ToString("F0");
                return                   "+++.+ ";
            }
        }
        /// <summary>
        /// Current given in mA. Below 0.9 it is multiplied by 1000 so the number matches the "uA"
        /// unit picked by the same test, then it is narrowed to float and handed to the shared
        /// FmtCurrent4 table formatter.
        /// </summary>
        public class I_NX<T>:FormatBase<T>
        {
            public I_NX(delGetValue<T> getValue):base(getValue){}
            bool isLowRange(double cx)
            {
                return Math.Abs(cx) < 0.9;
            }
            public override string Unit(double value)
            {
                return isLowRange(value) ? "uA" : "mA";
            }
            public override string Format(double value)
            {
                if (double.IsInfinity(value)) return "∞";
                if (double.IsNaN(value)) return "---.-";
                if (isLowRange(value)) value *= 1000;
                return FmtCurrent4.Format((float) value);
            }
        }
        public class Freq<T> : FormatBase<T>
        {
            /// <summary>
            /// Set only by the two-argument constructor; otherwise it stays false.
            /// </summary>
            bool FullReso;

            public Freq(delGetValue<T> getValue):base(getValue){}
            public Freq(delGetValue<T> getValue, bool full) : base(getValue) { FullReso = full; }
            public override string Unit(double value)
            {
                return "Hz";
            }
            public override string Format(double value)
            {
                if (double.IsInfinity(value))return "∞";
                if (double.IsNaN(value)) return "---.-";
                // This custom format shows up to three decimals and drops trailing zeros, so 50.25
                // prints as "50.25" and 50.0 as "50".
                if (FullReso) return string.Format("{0:0.###}", value);
                // 50.04 rounds to 50 at both precisions and prints "50", while 50.2 differs from
                // 50 and prints "50.2".
                if (Math.Round(value,0)==Math.Round(value,1)) 
                    return string.Format("{0:F0}",value);
                return string.Format("{0:F1}", value);
            }
        }
        /// <summary>
        /// Current in mA with one decimal below 9 and whole numbers above.
        /// </summary>
        public class I_T<T> : FormatBase<T>
        {
            public I_T(delGetValue<T> getValue):base(getValue){}
            public override string Unit(double value)
            {
                return "mA";
            }
            public override string Format(double value)
            {
                if (double.IsInfinity(value)) return "∞";
                if (double.IsNaN(value)) return "---.-";
                if (Math.Abs(value) < 9.0) return value.ToString("F1");
                return value.ToString("F0");
            }
        }
        /// <summary>
        /// Readings below -25 share the NaN text "-.-", readings above 120 show "+++.+", and
        /// anything between gets one decimal.
        /// </summary>
        public class Temp<T> : FormatBase<T>
        {
            public Temp(delGetValue<T> getValue) : base(getValue) { }
            public override string Unit(double value)
            {
                return "°C";
            }
            public override string Format(double value)
            {
                if (double.IsInfinity(value)) return "∞";
                if (double.IsNaN(value)) return "-.-";
                if (value < -25.0) return "-.-";
                if (value > 120.0) return "+++.+";
                return string.Format("{0:F1}", value);
            }
        }
        /// <summary>
        /// The sign is dropped. 9.9 and above shows "+.+", positive values get one decimal, and
        /// zero shows "-". The NaN text ends with a space.
        /// </summary>
        public class MeasQ<T> : FormatBase<T>
        {
            public MeasQ(delGetValue<T> getValue):base(getValue){}
            public override string Unit(double value)
            {
                return "";
            }
            public override string Format(double value)
            {
                if (double.IsInfinity(value)) return "∞";
                if (double.IsNaN(value)) return "-.- ";
                value =Math.Abs(value);
                if (value >= 9.9) return "+.+";
                if (value > 0.0) return value.ToString("F1");
                return "-";
            }
        }
        /// <summary>
        /// Below 2900 in magnitude the value is shown as whole volts. Otherwise it is divided by
        /// 1000 and shown with two decimals in kV, up to 1e5. Unit uses the same 2900 bound.
        /// Example: 12340 gives "12.34" kV.
        /// </summary>
        public class Volt<T> : FormatBase<T>
        {
            public Volt(delGetValue<T> getValue):base(getValue){}
            bool isLowRange(double value)
            {
                return Math.Abs(value) < 2900.0;
            }
            public override string Unit(double value)
            {
                return isLowRange(value) ? "V" : "kV";
            }
            public override string Format(double value)
            {
                if (double.IsInfinity(value)) return "∞";
                if (double.IsNaN(value)) return "-.--";
                double amp = Math.Abs(value);
                if (isLowRange(amp))  return string.Format("{0:F0}", value);
                if (amp < 1e5)
                    return string.Format("{0:F2}", value * 1e-3);
                return "+++.+";
        }
        }
        /// <summary>
        /// Narrows the value to float and formats it through the FmtUNom table; Unit stays empty.
        /// </summary>
        public class Ratio<T>:FormatBase<T>
        {
            public Ratio(delGetValue<T> getValue):base(getValue){}
            public override string Unit(double value)
            {
                return "";
            }
            public override string Format(double value)
            {
                if (double.IsInfinity(value)) return "∞";
                if (double.IsNaN(value)) return "---.-";
                return FmtUNom.Format((float) value);
            }
        }
        /// <summary>
        /// Unitless factor with four fixed decimals.
        /// </summary>
        public class CorrectionFactor<T>:FormatBase<T>
        {
            public CorrectionFactor(delGetValue<T> getValue):base(getValue){}
            public override string Unit(double value)
            {
                return "";
            }
            public override string Format(double value)
            {
                if (double.IsInfinity(value)) return "∞";
                if (double.IsNaN(value)) return "--.-";
                return value.ToString("F4");
            }
        }
        /// <summary>
        /// There is no Infinity or NaN check here, so such values print as double.ToString renders
        /// them.
        /// </summary>
        public class RelTime<T> : FormatBase<T>
        {
            public RelTime(delGetValue<T> getValue):base(getValue){}
            public override string Unit(double value)
            {
                return "s";
            }
            public override string Format(double value)
            {
                return value.ToString("F1");
            }
        }
        /// <summary>
        /// Resistance in ohms across five ranges from mΩ to GΩ, scaled and then given decimals by
        /// size. MoreResolution adds one decimal to every band.
        /// </summary>
        public class Rs<T>: FormatBase<T>
        {
            public Rs(delGetValue<T> getValue):base(getValue){}
            public eRangeOhm selRange(double value)
            {
                if (double.IsInfinity(value)) return eRangeOhm.Ohm;
                if (double.IsNaN(value)) return eRangeOhm.Ohm;
                var amp = Math.Abs(value);
                if (amp< 0.9)       return eRangeOhm.mOhm;
                if (amp< 900.0)     return eRangeOhm.Ohm;
                if (amp< 0.9e6)     return eRangeOhm.kOhm;
                if (amp< 0.9e9)     return eRangeOhm.MOhm;
                return eRangeOhm.GOhm;
            }
            public override string Unit(double value)
            {
                switch(selRange(value))
                {
                    case eRangeOhm.mOhm: return "mΩ";
                    case eRangeOhm.Ohm:  return "Ω";
                    case eRangeOhm.kOhm: return "kΩ";
                    case eRangeOhm.MOhm: return "MΩ";
                    case eRangeOhm.GOhm: return "GΩ";
                    default:             return "?Ω";
                }
            }
            public override string Format(double value)
            {
                if (double.IsInfinity(value)) return "∞";
                if (double.IsNaN(value)) return "---.-";
                // Example: 4700 selects kΩ and scales to 4.7, giving "4.700". 0.047 selects mΩ and
                // scales to 47, giving "47.00".
                switch(selRange(value))
                {
                    case eRangeOhm.mOhm: value *= 1000.0;break;
                    case eRangeOhm.kOhm: value *= 1.0/1000.0;break;
                    case eRangeOhm.MOhm: value *= 1.0 / 1e6;break;
                    case eRangeOhm.GOhm: value *= 1.0 / 1e9;break;
                }
                double amp = Math.Abs(value);
                // The test runs after scaling, so in the GΩ range it needs an input above 9e20.
                if (amp >9e11) return "∞";
                if (MoreResolution)
                {
                    if (amp <0.9)    return value.ToString("F4");
                    if (amp <9.0)    return value.ToString("F4");
                    if (amp <90.0)   return value.ToString("F3");
                    if (amp <900.0)  return value.ToString("F2");
                    return                   value.ToString("F1");
                }
                if (amp <0.9)    return value.ToString("F3");
                if (amp <9.0)    return value.ToString("F3");
                if (amp <90.0)   return value.ToString("F2");
                if (amp <900.0)  return value.ToString("F1");
                return                   value.ToString("F0");
            }
        }
        /// <summary>
        /// Public because Rs.selRange is public and returns it.
        /// </summary>
        public enum eRangeOhm {mOhm,Ohm,kOhm,MOhm,GOhm}
    }
}
