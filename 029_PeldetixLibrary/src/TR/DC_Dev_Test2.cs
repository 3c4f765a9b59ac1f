/*
 * Defines the test points of a device self-test and checks measured results against them. Each
 * Testpoint2 pairs a test type (ratio +1, ratio -1, CMRR, AC offset or voltage) with an output
 * voltage and a code Cd. Its constructors derive the label Bez and the window min/max from nom and
 * diff. Per-type properties supply fixed hardware codes, averaging and delay counts and the
 * expected gain. isValueOk and Format both read a GotResultEventArgs, choosing the result field by
 * Typ. Table250 holds the full static list, and Table100 is the same list without the 250 V
 * entries, built on first access and then cached.
 */
using Peldetix.DataAdapter;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Peldetix.Library.TR
{
    /// <summary>
    /// 
    /// </summary>
    public class DC_Dev_Test2
    {

        /// <summary>
        /// 
        /// </summary>
        public class Testpoint2
        {
            /// <summary>
            /// Label for the point. The main constructor fills it from the type text and voltage
            /// name, and only the LED constructor can replace it.
            /// </summary>
            public string Bez;
            public string Code;
            /// <summary>
            /// min, max and nom are related: the main constructor sets max = nom + diff and min =
            /// nom - diff. The CMRR/ACOf constructors pass their limit as nom with diff 0, so min,
            /// max and nom are all equal.
            /// </summary>
            public float max;
            public float min;
            public float nom;
            public float diff;
            public string Comment;
            public eTestTyp Typ;
            public ProfilTypes.VoltageType Volt;
            /// <summary>
            /// In the tables the tens digit of Cd groups the type (1x +1, 2x -1, 3x CMRR, 4x ACOf,
            /// 5x Volt). The units digit follows the voltage order 250V, 100V, 40V, 10V, 10VP, 1V.
            /// </summary>
            public int Cd;    // muss bei mk3 ungleich 0 sein  0 wäre leermessung

            /// <summary>
            /// Für Messungen mit ExtraFiltern wo eine Widerstandskompensation zu diesem Zeitpunkt blödsinn ist.
            /// </summary>
            public bool NoWireCompensation;

            /// <summary>
            /// 
            /// </summary>
            public enum eTestTyp { R_P1 = 0,
                                   R_M1,
                                   CMRR,
                                   ACOf,
                                   Volt
                                  } 

            /// <summary>
            /// 
            /// </summary>
            public string eTestTypBez
            {
                get
                {
                    // Texts are four characters wide so labels line up. Volt and any value outside
                    // the named members fall to the default.
                    switch (Typ)
                    {
                        case eTestTyp.ACOf:     return "ACOf";
                        case eTestTyp.CMRR:     return "CMRR";
                        case eTestTyp.R_M1:     return "-1  ";
                        case eTestTyp.R_P1:     return "+1  ";

                        default:
                            return "Volt";
                    }
                }
            }

            /// <summary>
            /// Angabe als Hex-Wert 
            /// 12 = 18
            /// </summary>
            public int CodeH
            {
                get
                {
                    // Only Volt tests vary. They get 0x15 unless the voltage is Voltage_10VP,
                    // which gets 0x16, the same value every other type gets.
                    if (Typ==eTestTyp.Volt)
                    {
                        if (Volt==ProfilTypes.VoltageType.Voltage_10VP)
                            return 0x16; // 2DC
                        else
                            return 0x15; // 2DC
                    }
                    return 0x16; // 2DC
                }
            }

            /// <summary>
            /// Voltage war der einzige Eintrag mit 2DC.
            ///  0x4E = 78
            ///  0x2F = 47
            /// </summary>
            public int CodeX
            {
                get
                {
                    // One fixed code per type. The default branch serves Volt.
                    switch (Typ)
                    {
                        case eTestTyp.ACOf:  return 0x016; // 2DC
                        case eTestTyp.CMRR:  return 0x02F; // 2DC
                        case eTestTyp.R_M1:  return 0x020; // 2DC
                        case eTestTyp.R_P1:  return 0x017; // 2DC
                        default:
                            return 0x014; // 2DC
                    }
                }
            }

            /// <summary>
            /// Durchschnitt der Messungen
            /// </summary>
            public int AvgCnt
            {
                get
                {
                    // Averaging count per type, from 7 for R_M1 down to 1 for Volt (default
                    // branch).
                    switch (Typ)
                    {
                        case eTestTyp.ACOf:  return 5;
                        case eTestTyp.CMRR:  return 2;
                        case eTestTyp.R_M1:  return 7;
                        case eTestTyp.R_P1:  return 5;
                        default:
                            return 1;
                    }
                }
            }

            /// <summary>
            /// 
            /// </summary>
            public int DelayCnt
            {
                get
                {
                    // R_P1, CMRR and Volt (via default) share 3. Only ACOf (8) and R_M1 (6)
                    // differ.
                    switch (Typ)
                    {
                        case eTestTyp.ACOf:  return 8;
                        case eTestTyp.CMRR:  return 3;
                        case eTestTyp.R_M1:  return 6;
                        case eTestTyp.R_P1:  return 3;
                        default:
                            return 3;
                    }
                }
            }

            /// <summary>
            /// Wird das für isWertOk verwendet. Zur Umschaltung SetNumber
            /// Antwort enthält ein Feld das einen Gain anzeigt. 
            /// </summary>
            public eGains GainX
            {
                get
                {
                    // Only CMRR has a gain. Voltage_250V maps to Gain05, Voltage_100V to Gain1,
                    // and every other voltage, e.g. Voltage_40V, to Gain8.
                    switch (Typ)
                    {
                        case eTestTyp.CMRR:
                            if (Volt == ProfilTypes.VoltageType.Voltage_250V)
                            { return eGains.Gain05; }
                            else
                            if (Volt == ProfilTypes.VoltageType.Voltage_100V)
                            { return eGains.Gain1; }
                            else
                            {
                                return eGains.Gain8;
                            }

                        // Every non-CMRR type returns 0, which matches no named eGains member; the
                        // lowest is Gain1 = 1.
                        default: return 0;
                    }
                }
            }

            /// <summary>
            /// Für LED Testgenerator
            /// </summary>
            /// <param name="Cd"></param>
            /// <param name="Typ"></param>
            /// <param name="Volt"></param>
            /// <param name="Bez"></param>
            /// <param name="min"></param>
            /// <param name="Comment"></param>
            public Testpoint2(int Cd, eTestTyp Typ, ProfilTypes.VoltageType Volt, string Bez, float min, string Comment)
                : this(Cd, Typ, Volt, min, 0.0f, Comment)
            {
                // A null or empty Bez keeps the generated label. TP_CMMR05 replaces "CMRR
                // Voltage_250V" with "CMMR 05".
                if (string.IsNullOrEmpty(Bez) == false)
                {
                    this.Bez = Bez;
                }
            }
            /// <summary>
            /// Nur Typ und Spannung (GainX), z.B. für den CMRR-Test in der Messung
            /// </summary>
            /// <param name="Cd"></param>
            /// <param name="Typ"></param>
            /// <param name="Volt"></param>
            public Testpoint2(int Cd, eTestTyp Typ, ProfilTypes.VoltageType Volt)
                : this(Cd, Typ, Volt, 0f, 0f, "")
            {
            }
            /// <summary>
            /// Für CMRR + Widerstand
            /// </summary>
            /// <param name="Cd"></param>
            /// <param name="Typ"></param>
            /// <param name="Volt"></param>
            /// <param name="min"></param>
            /// <param name="Comment"></param>
            public Testpoint2(int Cd, eTestTyp Typ, ProfilTypes.VoltageType Volt, float min, string Comment)
                : this(Cd, Typ, Volt, min, 0, Comment)
            {
            }

            /// <summary>
            /// Für Widerstand
            /// </summary>
            /// <param name="Cd"></param>
            /// <param name="Typ"></param>
            /// <param name="Volt"></param>
            /// <param name="nom"></param>
            /// <param name="diff"></param>
            /// <param name="Comment"></param>
            public Testpoint2(int Cd, eTestTyp Typ, ProfilTypes.VoltageType Volt, float nom, float diff, string Comment)
            {
                this.Cd = Cd;
                this.Typ = Typ;
                this.Volt = Volt;
                // PadRight only pads and never cuts, so the voltage keeps its full enum name. For
                // example, R_M1 at Voltage_10V gives "-1   Voltage_10V".
                this.Bez = string.Format("{0} {1}", eTestTypBez.PadRight(4), Volt.ToString().PadRight(4));
                this.nom = nom;
                this.diff = diff;
                // Worked example for entry 14: nom 1.0008 and diff 0.0004499 give max ≈ 1.0012499
                // and min ≈ 1.0003501, subject to float rounding.
                this.max = nom + diff;
                this.min = nom - diff;
                this.Comment = Comment;
            }

            /// <summary>
            /// 
            /// </summary>
            /// <param name="results"></param>
            /// <returns></returns>
            public bool isValueOk(GotResultEventArgs results)
            {
                // Chooses the result field and the rule by Typ. Ratio and voltage use the
                // inclusive min/max window, while CMRR and ACOf use a strict lower bound on nom.
                switch (Typ)
                {
                    case eTestTyp.R_P1:
                    case eTestTyp.R_M1:
                        // Both ratio types check TurnRatio inclusively. For R_M1 at 250V the
                        // window is about -1.0005499 to -0.9994501.
                        return (min <= results.TurnRatio) && (results.TurnRatio <= max);

                    case eTestTyp.Volt:
                        return (min <= results.Voltage) && (results.Voltage <= max);

                    case eTestTyp.CMRR:
                        // The sign of TurnRatio is dropped, so -6000 passes a 5000 limit just like
                        // 6000. A value equal to nom fails.
                        return this.nom < Math.Abs(results.TurnRatio);

                    case eTestTyp.ACOf:
                        // AC offset checks the magnitude of Ux_Re, not TurnRatio.
                        return this.nom < Math.Abs(results.Ux_Re);

                    default:
                        // Reached only by an eTestTyp value outside the five named members.
                        return false;
                }
            }

            /// <summary>
            /// 
            /// </summary>
            /// <param name="results"></param>
            /// <returns></returns>
            public string Format(GotResultEventArgs results)
            {
                // Builds the display text with the same type-based field choice as isValueOk.
                // Format prints the signed value, even where the check uses the magnitude.
                switch (Typ)
                {
                    case eTestTyp.R_P1:
                    case eTestTyp.R_M1:
                        // Shows the ratio to four decimals and its deviation from nom in percent.
                        // The three format sections give a leading space instead of a minus sign.
                        // For example, TurnRatio 1.0003 with nom 1 prints " 1.0003, 0.03%".
                        return string.Format("{0: 0.0000;-0.0000; 0.0000},{1: 0.00;-0.00; 0.00}%", results.TurnRatio, (results.TurnRatio - nom) * 100);

                    case eTestTyp.Volt:
                        return string.Format("{0:F1}", results.Voltage);

                    case eTestTyp.CMRR:
                        // Prints the value in thousands: TurnRatio 6000 becomes " 6.0k".
                        return string.Format("{0: #0.0;-#0.0;   0.0}k", results.TurnRatio * 0.001);

                    case eTestTyp.ACOf:
                        // Prints the value in millions: Ux_Re 25000000 becomes " 25.0M".
                        return string.Format("{0: ###0.0;-###0.0; ###0.0}M", results.Ux_Re * 0.000001);

                    default:
                        return "x";
                }
            }

            /// <summary>
            /// 
            /// </summary>
            public static Testpoint2 TP_CMMR05 = new Testpoint2(30, eTestTyp.CMRR, ProfilTypes.VoltageType.Voltage_250V, "CMMR 05", 5000, ">5000");
            /// <summary>
            /// Static initializers run in textual order, so these three CMRR points exist before
            /// _Table250 is built and the table holds these same objects. Moving them below the
            /// table would put nulls into it.
            /// </summary>
            public static Testpoint2 TP_CMMR1 = new Testpoint2(31, eTestTyp.CMRR, ProfilTypes.VoltageType.Voltage_100V, "CMMR 1", 5000, ">5000");
            public static Testpoint2 TP_CMMR8 = new Testpoint2(32, eTestTyp.CMRR, ProfilTypes.VoltageType.Voltage_40V, "CMRR 8", 5000, ">5000");

            /// <summary>
            /// 
            /// </summary>
            public static Testpoint2[] _Table250 = new Testpoint2[]
            {
                new Testpoint2(10 ,eTestTyp.R_P1,       ProfilTypes.VoltageType.Voltage_250V,  1.0000f,   0.0001499f, ""),
                new Testpoint2(11 ,eTestTyp.R_P1,       ProfilTypes.VoltageType.Voltage_100V,  1.0000f,   0.0001499f, ""),
                new Testpoint2(12 ,eTestTyp.R_P1,       ProfilTypes.VoltageType.Voltage_40V,   1.0000f,   0.0001499f, ""),
                new Testpoint2(13 ,eTestTyp.R_P1,       ProfilTypes.VoltageType.Voltage_10V,   1.0000f,   0.0002499f, ""),

                new Testpoint2(14 ,eTestTyp.R_P1,       ProfilTypes.VoltageType.Voltage_10VP,  1.0008f, 0.0004499f, "")
                                  { NoWireCompensation=true } ,

                new Testpoint2(15 ,eTestTyp.R_P1,       ProfilTypes.VoltageType.Voltage_1V,    1.0000f,   0.0002499f, ""),

                new Testpoint2(20 ,eTestTyp.R_M1,       ProfilTypes.VoltageType.Voltage_250V, -1.0000f,   0.0005499f, ""),
                new Testpoint2(21 ,eTestTyp.R_M1,       ProfilTypes.VoltageType.Voltage_100V, -1.0000f,   0.0002499f, ""),
                new Testpoint2(22 ,eTestTyp.R_M1,       ProfilTypes.VoltageType.Voltage_40V,  -1.0000f,   0.0002499f, ""),
                new Testpoint2(23 ,eTestTyp.R_M1,       ProfilTypes.VoltageType.Voltage_10V,  -1.0000f,   0.0003499f, ""),

                new Testpoint2(24 ,eTestTyp.R_M1,       ProfilTypes.VoltageType.Voltage_10VP, -1.0008f,   0.0005499f, "")
                                   { NoWireCompensation=true } ,

                new Testpoint2(25 ,eTestTyp.R_M1,       ProfilTypes.VoltageType.Voltage_1V,   -1.0000f,   0.0005499f, ""),

                TP_CMMR05,
                TP_CMMR1,
                TP_CMMR8,

                new Testpoint2(40 ,eTestTyp.ACOf,       ProfilTypes.VoltageType.Voltage_250V,  20000000f, ">20M"),
                new Testpoint2(41 ,eTestTyp.ACOf,       ProfilTypes.VoltageType.Voltage_100V,  20000000f, ">20M"),
                new Testpoint2(42 ,eTestTyp.ACOf,       ProfilTypes.VoltageType.Voltage_40V,    8000000f, ">8M"),
                new Testpoint2(43 ,eTestTyp.ACOf,       ProfilTypes.VoltageType.Voltage_10V,    1500000f, ">1.5M"),
                new Testpoint2(44 ,eTestTyp.ACOf,       ProfilTypes.VoltageType.Voltage_10VP,   1000000f, ">1M"),
                new Testpoint2(45 ,eTestTyp.ACOf,       ProfilTypes.VoltageType.Voltage_1V,      200000f, ">0.2M"),

                new Testpoint2(50 ,eTestTyp.Volt,       ProfilTypes.VoltageType.Voltage_250V,  241.3f,   15.22f, ""),
                new Testpoint2(51 ,eTestTyp.Volt,       ProfilTypes.VoltageType.Voltage_100V,  100.0f,    8.0f, ""),
                new Testpoint2(52 ,eTestTyp.Volt,       ProfilTypes.VoltageType.Voltage_40V ,   39.9f,    2.5f, ""),
                new Testpoint2(53 ,eTestTyp.Volt,       ProfilTypes.VoltageType.Voltage_10V,    10.0f,    0.8f, ""),
                new Testpoint2(54 ,eTestTyp.Volt,       ProfilTypes.VoltageType.Voltage_10VP,    8.0f,    1f  , ""),
                new Testpoint2(55 ,eTestTyp.Volt,       ProfilTypes.VoltageType.Voltage_1V,      1.03f,   0.1015f, ""),
            };

            /// <summary>
            /// 
            /// </summary>
            public static DC_Dev_Test2.Testpoint2[] _Table100;

            /// <summary>
            /// 
            /// </summary>
            public static DC_Dev_Test2.Testpoint2[] Table250
            {
                // Returns the shared array itself, not a copy, so any change to an element or slot
                // is seen by every caller.
                get { return DC_Dev_Test2.Testpoint2._Table250; }
            }

            /// <summary>
            /// 
            /// </summary>
            public static DC_Dev_Test2.Testpoint2[] Table100
            {
                get 
                {
                    // The filtered list is built once, on the first read while _Table100 is null.
                    // Because the field is public, a non-null value assigned elsewhere is returned
                    // as is.
                    if (DC_Dev_Test2.Testpoint2._Table100==null)
                    {
                        List<DC_Dev_Test2.Testpoint2> tbl100 = new List<DC_Dev_Test2.Testpoint2>();
                        foreach (DC_Dev_Test2.Testpoint2 testpoint in DC_Dev_Test2.Testpoint2.Table250)
                        {
                            // Drops every Voltage_250V entry and keeps the order. The five such
                            // points (codes 10, 20, 30, 40 and 50) leave 22 of the 27.
                            if (testpoint.Volt != ProfilTypes.VoltageType.Voltage_250V)
                                tbl100.Add(testpoint);
                        }
                        // The elements are the same objects as in Table250, so a change made
                        // through one table shows in the other.
                        DC_Dev_Test2.Testpoint2._Table100 = tbl100.ToArray();
                    }
                    return DC_Dev_Test2.Testpoint2._Table100; 
                }
            }

        } //// end class Testpoint2

    } // end class
}
