/*
 * Holds the identification records, hardware and firmware records, calibration data and option
 * flags of a CAPO device, and renders them as text reports. The constructor creates each record
 * and registers the option keys that the Opt* properties look up by name, so those properties
 * depend on it. Calibration date and validity are read from entries in Parameter.CalibInfo.
 * ListAllParameter and AdjustmentInfo append aligned lines to a StringBuilder supplied by the
 * caller, and AdjustmentInfo also adds live temperature and alarm data taken from
 * DeviceControlDev.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Peldetix.Library.CTD.Devices;
using Peldetix.Library.CE.Misc;
using Peldetix.Library.CTD.DeviceControl;
using Peldetix.Library.CE.DeviceControl;

namespace Peldetix.Library.CTD
{
    public class DeviceParameter
    {
        public Equipment Equip;
        public HWFW HWMain;
        public BoardFRE HWFRE;
        public HWFW FWMain;
        public HWFW FWOOC;
        public HWFW HWACS;
        public HWFW FWACS;
        public string FWMainCRCC;
        public string FWOOCCRCC;
        public sParameter Parameter;
        public DCOptionGroup Options;
        /// <summary>
        /// Held in millivolts, and ListAllParameter multiplies it by 0.001 to print volts, so 11500
        /// prints as 11.50V.
        /// </summary>
        public int UBatEnd_mV;
        // CAPO12
        public float Res2;
        public float Res3;


        /// <summary>
        /// Stays null until SetCapoDevice assigns it.
        /// </summary>
        public IDevice CapoDevice { get; private set; }

        public bool isCAPO12 { get { return Equip.CAPOType.isCAPO12; } }
        public bool isCAPO25 { get { return Equip.CAPOType.isCAPO2_5; } }


        /// <summary>
        /// Resets Equip and the hardware and firmware records only, and leaves Parameter, Options,
        /// the CRC strings, UBatEnd_mV, Res2 and Res3 as they are.
        /// </summary>
        public void Clear()
        {
            Equip.Clear();
            HWMain.Clear();
            HWMain.Clear();
            HWFRE.Clear();
            FWMain.Clear();
            FWOOC.Clear();
            HWACS.Clear();
            FWACS.Clear();
        }


        public bool OptBatt
        {
            // Options is indexed by the keys registered in the constructor, so any key used here
            // must be added there first.
            get { return Options["BAT"].Value; }
            set { Options["BAT"].Value = value; }
        }

        public bool OptOVP
        {
            get { return Options["OVP"].Value; }
            set { Options["OVP"].Value = value; }
        }

        public bool OptICL
        {
            get { return Options["ICL"].Value; }
            set { Options["ICL"].Value = value; }
        }

        public bool Opt500V
        {
            // Reports 500V only while the 250V flag is clear, so it stays false if both flags were
            // set directly through Options.
            get { return (Options["500V"].Value && !Options["250V"].Value); }
            // Setting true clears 250V, which keeps the two voltage options exclusive, while
            // setting false leaves 250V unchanged.
            set { Options["500V"].Value = value; if (value) Options["250V"].Value = false; }
        }

        public bool Opt250V
        {
            get { return Options["250V"].Value; }
            set { Options["250V"].Value = value; if (value) Options["500V"].Value = false; }
        }

        public bool OptHVGChk
        {
            get { return Options["HVGC"].Value; }
            set { Options["HVGC"].Value = value; }
        }

        public void SetCapoDevice(IDevice dev)
        {
            CapoDevice = dev;
        }

        /// <summary>
        /// Construktor
        /// changed:2012-08-08 decapsuled from Class DeviceProperties
        /// </summary>
        public DeviceParameter()
        {
            Equip = new Equipment();

            HWMain = new HWFW();
            HWFRE = new BoardFRE();
            HWACS = new HWFW();

            FWACS = new HWFW();
            FWMain = new HWFW();
            FWOOC = new HWFW();

            // changed:2012-08-08 
            // border is 3 for CAPO12
            Options = new DCOptionGroup();
            // Each Opt* property reads one of these keys, so renaming a key here breaks the
            // matching property.
            Options.Add("BAT", 1);
            Options.Add("OVP", 2);
            Options.Add("ICL", 3);
            Options.Add("500V", 4);
            Options.Add("HVGC", 8);
            Options.Add("250V", 9);
            // NOTE: 09 oly with CAPO12 (WORD 3)

            Parameter = new sParameter();
        }

        /// <summary>
        /// changed:2012-06-01 maybe unchanged not 100% sure
        /// </summary>
        public DateTime CalibDate
        {
            get
            {
                // Without a "Date" entry, or when parsing fails, the getter falls through to the
                // fixed default date below.
                if (Parameter.CalibInfo.ContainsKey("Date"))
                {
                    try
                    {
                        // Calib-Datum
                        string CALdat = Parameter.CalibInfo["Date"].ToString();
                        // CALdat = "221100"
                        int tag = Convert.ToInt32(CALdat.Substring(0, 2));
                        int mon = Convert.ToInt32(CALdat.Substring(2, 2));
                        int jhr = Convert.ToInt32(CALdat.Substring(4, 2)) + 2000;
                        // A string shorter than six characters, non-digit text or an impossible
                        // date such as month 13 throws, and the empty catch sends these cases to
                        // the default.
                        return new DateTime(jhr, mon, tag);
                    }
                    catch
                    {
                    }
                }
                return new DateTime(2014, 1, 1);
            }
        }

        /// <summary>
        /// changed:2012-05-23 from Form1.isCalibValide()
        /// </summary>
        public bool isCalibValid()
        {
            // True only when the entry's string form is exactly "1", so a missing key, "true" or
            // "01" all count as invalid.
            return (Parameter.CalibInfo.ContainsKey("Valid") &&
                (Parameter.CalibInfo["Valid"].ToString() == "1"));
        }

        /// <summary>
        /// changed:2012-05-23
        /// </summary>
        public void AddLine(StringBuilder sb, string Cap, string Fmt, params object[] Vals)
        {
            // Pads the caption to 8 characters so that values line up in one column, and longer
            // captions are not cut.
            sb.Append(Cap.PadRight(8));
            // With an empty format only the caption is written, which gives a section header.
            sb.AppendFormat(Fmt, Vals);
            sb.AppendLine();
        }

        public void ListAllParameter(StringBuilder sb)
        {
            AddLine(sb, "Hardware", "");
            AddLine(sb, " CAPO:", "{0}",
                Equip);
            AddLine(sb, " S/N: ", "{0}",
                Equip.strSN);
            AddLine(sb, " CN:  ", "{0:F3}pF, {1} ",
                Equip.Cn_pF, Equip.Cn_sn_premag);
            AddLine(sb, " Cx0e:", "{0:F2}pF  {1:F2} ipF",
                Equip.Cx0_pF.Re, Equip.Cx0_pF.Im);

            AddLine(sb, " ACS: ", "{0}",
                this.HWACS);
            AddLine(sb, "", "{0}",
                this.FWACS);

            // The battery end voltage is listed only when Capo25.isCAPO12 is false.
            if (!Capo25.isCAPO12)
            {
                AddLine(sb, "", "UbatEnd,{0:F2}V",
                    this.UBatEnd_mV * 0.001);
            }
            AddLine(sb, " HW:", "{0}",
                this.HWMain);
            AddLine(sb, "", "{0},{1}",
                this.HWFRE,
                this.HWFRE.Type);

            AddLine(sb, " FW:", "{0}",
                this.FWMain);
            AddLine(sb, "    ", "{0}",
                this.FWMainCRCC);
            AddLine(sb, "    ", "{0}",
                this.FWOOC);
            AddLine(sb, "    ", "{0}",
                this.FWOOCCRCC);

            AddLine(sb, " Corr:", "");
            // The P2 format multiplies by 100 and adds a percent sign, so 0.0123 prints as about
            // 1.23 %, with spacing that depends on the current culture.
            AddLine(sb, " ", "It=  {0:P2}",
                this.HWFRE.ItKorr);
            AddLine(sb, " ", "In=  {0:P2}",
                this.HWFRE.InKorr);
            AddLine(sb, " ", "HV=  {0:P1}",
                this.Equip.F0);
            AddLine(sb, " ", "Ntan={0:F2} ppm/Hz",
                this.HWFRE.CorrNtand);
            AddLine(sb, " ", "Rsx= {0:F1} Ohm",
                this.Equip.Rsx);
            AddLine(sb, " ", "C0x= {0:F2} {1:F2}i",
                this.Equip.Cx0_pF.Re, this.Equip.Cx0_pF.Im);
            AddLine(sb, " ", "KUI= {0:F1}i ppt",
                this.HWFRE.F0);
        }


        public void AdjustmentInfo(StringBuilder sb)
        {
            sb.Append("Adjustment:\r\n");
            double Val;
            double Imag;

            // One line per gain correction, then every CalibInfo entry, then every CompIFInfo
            // entry, each shown through its ToString.
            foreach (sParameter.clGainKorr par in this.Parameter.GainKorr)
            {
                Imag = par.Im;
                // Re holds a gain near 1, so subtracting 1 and scaling by 100 below gives the
                // deviation in percent: Re 1.0025 prints 0.2500%.
                Val = par.Re - 1;

                // Right-aligns the name in 3 characters and the frequency in 6 with two decimals,
                // so rows form columns.
                sb.AppendFormat(" Cor({0,3},{1,6:F2})   {2,7:F4}%,{3,7:F4}% \r\n",
                    par.Name,
                    par.Freq,
                    Val * 100,
                    Imag * 100
                    );
            }

            foreach (KeyValuePair<string, object> kvp in this.Parameter.CalibInfo)
            {
                sb.AppendFormat(" {0,-8} {1}\r\n",
                     kvp.Key,
                     kvp.Value);
            }

            foreach (KeyValuePair<string, sParameter.clEq> kvp in Parameter.CompIFInfo)
            {
                sb.AppendFormat(" {0,-8} {1}\r\n",
                     kvp.Key,
                     kvp.Value);
            }
            sb.Append("\r\n");

            DeviceControlDev ctrl = DeviceControlDev.GetInstance();
            sb.Append("Live Values:\r\n");
            // Without LastOOCData only the "Live Values:" header is written.
            if (ctrl.LastOOCData != null)
            {
                sb.Append(" Temp OOC/Main/ACS: ");
                ctrl.LastOOCData.TempToString(sb, "", "/");
                sb.Append("\r\n");

                if (Capo25.isCAPO12)
                {
                    sb.Append(" Fan: ");
                    // An AlarmSignal of 0 prints "Alarm" and any other value prints "ok".
                    if (ctrl.LastOOCData.AlarmSignal == 0) sb.Append("Alarm ");
                    else sb.Append("ok");

                    // Adds the charge-stop note only for positive values.
                    if (ctrl.LastOOCData.ChargeStop > 0)
                    {
                        sb.Append(" Bat: ChrgStop");
                    }
                }
                sb.Append("\r\n");
            }
        }   // AdjustmentInfo
    }
}
