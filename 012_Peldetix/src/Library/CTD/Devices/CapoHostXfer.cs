/*
 * Mirrors selected DeviceParameter values in two flat objects so they can be set by field name and
 * saved to or loaded from text: CfgR holds values mainly read from the device, CfgRW values
 * exchanged both ways. The constructor copies from the parameter object into CfgR and CfgRW, and
 * Set copies them back. Export writes each CfgRW field as a Name=value line. Import reads such
 * lines and hands each one to SetValue, which finds the field by reflection, first in CfgRW and
 * then in CfgR, and converts the text to the field's type. No device communication happens here,
 * so the usual order is: construct, then Import or SetValue, then Set.
 */
using System;
using Peldetix.Library.CE;
using System.Text;
using System.Windows.Forms;
using System.Reflection;

namespace Peldetix.Library.CTD.Devices
{
    /// <summary>
    /// Zugriff auf Differenzen zwischen Hostsoftware+Device zum Kommunizieren der Parameter-Einstellung
    /// </summary>
    /// <remarks>Die Daten werden NICHT automatisch aus dem Device ausgelesen.
    /// Und auch nicht in das Device gesetzt.
    /// Es wird der Zugriff auf bestimmte Parameter gebuendelt und vereinfacht. </remarks>
    public class CapoHostXfer
    {
        /// <summary>
        /// The caller's parameter object, kept by reference. Set writes straight into it.
        /// </summary>
        DeviceParameter p;
        
        /// <summary>
        /// Konfiguration fuer Read Write beinhaltet alle Daten fuer Kommunikation Host/Device
        /// </summary>
        /// <remarks>Die Daten werden NICHT automatisch aus dem Device ausgelesen.
        /// Und auch nicht in das Device gesetzt.</remarks>
        public ConfigRW CfgRW = new ConfigRW();

        /// <summary>
        /// Konfiguration fuer device to host 
        /// </summary>
        public ConfigR CfgR = new ConfigR();


        /// <summary>
        /// Takes a snapshot: later changes to para are not seen until a new instance is built.
        /// </summary>
        public CapoHostXfer(DeviceParameter para)
        {
            p = para;
            //-------------------------------------------------------------------
            //                            READ
            //-------------------------------------------------------------------
            CfgR.DeviceSN = p.Equip.iSN;
            // strVers pads the minor part to two digits, e.g. version 1.5 gives "1.05".
            CfgR.ACS_FWVers = p.FWACS.strVers;
            // strSN formats a number such as 12345 as "012-345" when no SN string is set.
            CfgR.ACS_SN = p.HWACS.strSN;
            CfgR.ACS_HWVers = p.HWACS.strVers;
            
            //-------------------------------------------------------------------
            //                            WRITE
            //-------------------------------------------------------------------
            CfgRW.CapoType = (int)p.Equip.CAPOType.Code;
            // The ItKorr value is stored under the name RtKorr, and Set copies it back the same
            // way.
            CfgRW.RtKorr = p.HWFRE.ItKorr;
            CfgRW.InKorr = p.HWFRE.InKorr;
            // ToString(2) keeps only major and minor, e.g. 1.2.3 becomes "1.2", which Set can
            // parse back.
            CfgRW.HWMainVers = p.HWMain.Vers.ToString(2);
            CfgRW.HWFreVers = p.HWFRE.Vers.ToString(2);
            CfgRW.Cn = p.Equip.Cn_pF;
            // Cn_sn_premag formats the number Cn_Sn, e.g. 1234567 becomes "P01-2345/67". Its
            // setter strips P, dashes, slashes and spaces on the way back, and keeps the old
            // number when parsing fails.
            CfgRW.CnSn = p.Equip.Cn_sn_premag;
            CfgRW.UbatEnd = p.UBatEnd_mV;
            CfgRW.Opt_OVP = p.OptOVP;
            CfgRW.Opt_ICL = p.OptICL;
            CfgRW.Opt_Bat = p.OptBatt;
            CfgRW.Opt_HVGC = p.OptHVGChk;
            // Opt250V takes precedence, so at most one of the two voltage flags ends up true.
            if (p.Opt250V)
            {
                CfgRW.Opt_250V = true;
                CfgRW.Opt_500V = false;
            }
            else if (p.Opt500V)
            {
                CfgRW.Opt_250V = false;
                CfgRW.Opt_500V = true;
            }
            else
            {
                CfgRW.Opt_250V = false;
                CfgRW.Opt_500V = false;
            }

            CfgRW.Cx0r_pF = p.Equip.Cx0_pF.Re;
            CfgRW.Cx0i_pF = p.Equip.Cx0_pF.Im;
            CfgRW.F0 = p.Equip.F0;
            CfgRW.Rsx = p.Equip.Rsx;
            CfgRW.F2 = p.Equip.F2;
            CfgRW.F3 = p.Equip.F3;
            CfgRW.CorrNtand = p.HWFRE.CorrNtand;

            // A name missing from CompIFInfo yields an empty string.
            FillString(ref CfgRW.CoIFX0, p.Parameter.CompIFInfo, "CoIFX0");
            FillString(ref CfgRW.CoIFX1, p.Parameter.CompIFInfo, "CoIFX1");
            FillString(ref CfgRW.CoIFX2, p.Parameter.CompIFInfo, "CoIFX2");
            FillString(ref CfgRW.CoIFX3, p.Parameter.CompIFInfo, "CoIFX3");
            FillString(ref CfgRW.CoIFX4, p.Parameter.CompIFInfo, "CoIFX4");
            FillString(ref CfgRW.CoIFX5, p.Parameter.CompIFInfo, "CoIFX5");

            FillString(ref CfgRW.CoIFN0, p.Parameter.CompIFInfo, "CoIFN0");
            FillString(ref CfgRW.CoIFN1, p.Parameter.CompIFInfo, "CoIFN1");
            FillString(ref CfgRW.CoIFN2, p.Parameter.CompIFInfo, "CoIFN2");

            FillString(ref CfgRW.CoIFS0, p.Parameter.CompIFInfo, "CoIFS0");
            FillString(ref CfgRW.CoIFS1, p.Parameter.CompIFInfo, "CoIFS1");
            FillString(ref CfgRW.CoIFS2, p.Parameter.CompIFInfo, "CoIFS2");
        }

        /// <summary>
        /// The target is cleared first, so a missing key leaves "" rather than a stale value.
        /// </summary>
        private void FillString(ref string s, sParameter.clCompIFInfo CI, string Name)
        {
            s = "";
            if (CI.ContainsKey(Name))
            {
                s = CI[Name].ToString();
            }
        }
        /// <summary>
        /// Only names already present in CompIFInfo are updated, and missing names are ignored.
        /// SetValues receives the text even when it is empty.
        /// </summary>
        private void FillEq(sParameter.clCompIFInfo CI, string Name, string s)
        {
            if (CI.ContainsKey(Name))
            {
                CI[Name].SetValues(s);
            }
        }


        private void SetCompIZ()
        {
        }

        /// <summary>
        /// Copies every mirrored value back into the parameter object. If an exception occurs, such
        /// as an unparsable version, the assignments made before it stay applied.
        /// </summary>
        public void Set()
        {
            //-------------------------------------------------------------------
            //                            READ
            //-------------------------------------------------------------------
            p.Equip.iSN = CfgR.DeviceSN;
            // With SN empty, strSN formats iSN, e.g. 12345 gives "012-345".
            p.Equip.SN = "";    // da ja uebergeben wurde, alten String loeschen, dann wird er wieder gebildet
            //-------------------------------------------------------------------
            //                            WRITE
            //-------------------------------------------------------------------
            CAPOTypes tmpCapoType = CAPOTypes.FindType(p.isCAPO12,CfgRW.CapoType);
            // FindType restricts the code to the family given by p.isCAPO12. An unknown code or
            // one from the other family leaves the current type unchanged.
            if (tmpCapoType.Code != CAPOTypes.eTypes.NoDeviceFound)
            {
                p.Equip.CAPOType = tmpCapoType;
            }
            p.HWFRE.ItKorr = CfgRW.RtKorr;
            p.HWFRE.InKorr = CfgRW.InKorr;
            // new Version needs at least major and minor, e.g. "1.2"; text such as "3" throws.
            p.HWMain.Vers = new Version(CfgRW.HWMainVers);
            p.HWFRE.Vers = new Version(CfgRW.HWFreVers);
            p.Equip.Cn_pF = CfgRW.Cn;
            p.Equip.Cn_sn_premag = CfgRW.CnSn;
            p.UBatEnd_mV = CfgRW.UbatEnd;
            p.OptOVP = CfgRW.Opt_OVP;
            p.OptICL = CfgRW.Opt_ICL;
            p.OptBatt = CfgRW.Opt_Bat;
            // Same precedence as in the constructor: Opt_250V wins if both are true.
            if (CfgRW.Opt_250V)
            {
                p.Opt250V = true;
                p.Opt500V = false;
            }
            else if (CfgRW.Opt_500V)
            {
                p.Opt250V = false;
                p.Opt500V = true;
            }
            else
            {
                p.Opt250V = false;
                p.Opt500V = false;
            }

            p.OptHVGChk = CfgRW.Opt_HVGC;
            p.Equip.Cx0_pF.Re = CfgRW.Cx0r_pF;
            p.Equip.Cx0_pF.Im = CfgRW.Cx0i_pF;
            p.Equip.F0 = CfgRW.F0;
            p.Equip.Rsx = CfgRW.Rsx;
            p.Equip.F2 = CfgRW.F2;
            p.Equip.F3 = CfgRW.F3;

            p.HWFRE.CorrNtand = CfgRW.CorrNtand;

            // Only keys that CompIFInfo already has receive values; see FillEq.
            FillEq(p.Parameter.CompIFInfo, "CoIFX0", CfgRW.CoIFX0);
            FillEq(p.Parameter.CompIFInfo, "CoIFX1", CfgRW.CoIFX1);
            FillEq(p.Parameter.CompIFInfo, "CoIFX2", CfgRW.CoIFX2);
            FillEq(p.Parameter.CompIFInfo, "CoIFX3", CfgRW.CoIFX3);
            FillEq(p.Parameter.CompIFInfo, "CoIFX4", CfgRW.CoIFX4);
            FillEq(p.Parameter.CompIFInfo, "CoIFX5", CfgRW.CoIFX5);

            FillEq(p.Parameter.CompIFInfo, "CoIFN0", CfgRW.CoIFN0);
            FillEq(p.Parameter.CompIFInfo, "CoIFN1", CfgRW.CoIFN1);
            FillEq(p.Parameter.CompIFInfo, "CoIFN2", CfgRW.CoIFN2);

            FillEq(p.Parameter.CompIFInfo, "CoIFS0", CfgRW.CoIFS0);
            FillEq(p.Parameter.CompIFInfo, "CoIFS1", CfgRW.CoIFS1);
            FillEq(p.Parameter.CompIFInfo, "CoIFS2", CfgRW.CoIFS2);

        }


        /// <summary>
        /// Returns false on success. Returns true when the name matches no public field of CfgRW or
        /// CfgR, or when the field type is not handled. Names are matched case-sensitively, and
        /// CfgRW is searched first.
        /// </summary>
        public bool SetValue(string Name, object Value)
        {
            object ob = CfgRW;
            FieldInfo FI = ob.GetType().GetField(Name);
            if (FI == null)
            {
                ob = CfgR;
                FI = ob.GetType().GetField(Name);
                if (FI == null)
                {
                    return true;
                }
            }


            // The target type comes from the field's current value, so a string field holding null
            // throws here instead of being set.
            Type T = FI.GetValue(ob).GetType();
            
            if (T == typeof(float))
            {
                // Convert.ToSingle parses text with the current culture, matching the float text
                // Export writes on the same machine.
                FI.SetValue(ob, Convert.ToSingle(Value));
                return false;
            }
            else if (T == typeof(string))
            {
                // The value is stored as given; from Import it is always a string.
                FI.SetValue(ob, Value);
                return false;
            }
            else if (T == typeof(int))
            {
                FI.SetValue(ob, Convert.ToInt32(Value));
                return false;
            }
            else if (T == typeof(bool))
            {
                // Convert.ToBoolean accepts "True" or "False" in any letter case, which is what
                // Export writes for bool fields.
                FI.SetValue(ob, Convert.ToBoolean(Value));
                return false;
            }
            else
                return true;
        }

        
        /// <summary>
        /// Writes only CfgRW fields, in the order GetFields returns them, after two lines starting
        /// with "#" that Import skips. Each field becomes a Name=value line, e.g. "Cn=12.5"; a
        /// field holding null throws at ToString.
        /// </summary>
        public void Export(StringBuilder sb)
        {
            sb.AppendFormat("# Export from DeviceSN={0}",CfgR.DeviceSN);sb.AppendLine();
            sb.AppendFormat("# Export Date:{0}",DateTime.Now.ToShortDateString());sb.AppendLine();
            sb.AppendLine();
            ConfigRW rw = CfgRW;
            foreach (FieldInfo fi in rw.GetType().GetFields())
            {
                sb.Append(fi.Name);
                sb.Append("=");
                sb.Append(fi.GetValue(rw).ToString());
                sb.AppendLine();
            }
        }

        public void Import(string file,StringBuilder sb,StringBuilder sberr)
        {
            using (var sr = new System.IO.StreamReader(file))
            {
                sb.AppendLine("Import Configuration ");
                sb.AppendLine("File: " + file);
                while (!sr.EndOfStream)
                {
                    string line = sr.ReadLine();
                    sb.AppendLine("  " + line);
                    if (!string.IsNullOrEmpty(line) && !line.StartsWith("/*") && !line.StartsWith("#"))
                    {
                        try
                        {
                            // A line without '=' throws on sbval[1] and is reported as an error.
                            // Text after a second '=' is dropped. Names are not trimmed, so "Cn =
                            // 1" targets "Cn " and is ignored, because the result of SetValue is
                            // discarded.
                            string[] sbval = line.Split('=');
                            bool ret = SetValue(sbval[0], sbval[1]);
                        }
                        catch
                        {
                            sberr.AppendLine("Error Could not import line " + line);
                            sb.AppendLine("Error Could not import line " + line);
                        }
                    }
                }
            }
            // Appended even when some lines failed; failures are listed in sberr and also inline
            // in sb. An error opening the file propagates before anything is written.
            sb.AppendLine("Successful");
        }

        /// <summary>
        /// Daten zwischen Device und Host werden hier bestimmt
        /// Generell zwischen Device und Host abgestimmt
        /// </summary>
        public class ConfigRW
        {
            /// <summary>
            /// Holds the numeric eTypes code, e.g. 3 for CAPO25Rack.
            /// </summary>
            public int CapoType;
            public float RtKorr;
            public float InKorr;
            public string HWMainVers;
            public string HWFreVers;
            public float Cn;
            public string CnSn;
            public int UbatEnd;
            public bool Opt_OVP;        // Overvoltage Protection
            public bool Opt_ICL;        // Overcurrent Protection
            public bool Opt_Bat;        // Battery Control
            public bool Opt_500V;       // 500V Test
            public bool Opt_250V;       // 250V Test
            public bool Opt_HVGC;       // Check between HV and Guard
            public float Cx0r_pF;
            public float Cx0i_pF;
            public float F0;
            public float Rsx;
            public float F2;
            public float F3;
            public float CorrNtand;
            public string CoIFX0 = "";         // Keyword fuer xC_IF0 xacs Parameter
            public string CoIFX1 = "";         // Keyword fuer xC_IF1 xacs Parameter
            public string CoIFX2 = "";         // Keyword fuer xC_IF2 xacs Parameter
            public string CoIFX3 = "";         // Keyword fuer xC_IF3 xacs Parameter
            public string CoIFX4 = "";         // Keyword fuer xC_IF4 xacs Parameter
            public string CoIFX5 = "";         // Keyword fuer xC_IF5 xacs Parameter
            public string CoIFN0 = "";         // Keyword fuer xN_IF0 xacs Parameter
            public string CoIFN1 = "";         // Keyword fuer xN_IF1 xacs Parameter
            public string CoIFN2 = "";         // Keyword fuer xN_IF2 xacs Parameter
            public string CoIFS0 = "";         // Keyword fuer xS_IF0 xacs Parameter
            public string CoIFS1 = "";         // Keyword fuer xS_IF1 xacs Parameter
            public string CoIFS2 = "";         // Keyword fuer xS_IF2 xacs Parameter
        }

        /// <summary>
        /// Daten, die hauptsaechlich aus dem Device in die Hostsoftware gelesen werden
        /// </summary>
        public class ConfigR
        {
            public int DeviceSN;
            public string ACS_SN;
            public string ACS_FWVers;
            public string ACS_HWVers;
            public int ACS_;
        }
    }
}
