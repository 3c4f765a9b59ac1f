using System;
using System.Reflection;
using Peldetix.Library.TR;

namespace Peldetix.Firmware.TR.Drivers.DrvHost.CMD
{
    /// <summary>
    /// "XPARA": nichtflüchtige Parameter der Messplatine lesen und setzen. GET ohne Namen listet
    /// die Namen, GET Name liefert den Wert (z.B. "XPARAGET Opt250V" -> True), SET Name=Wert setzt
    /// ihn zwischen, SAVE 131199 schreibt alles ins Gerät, SHOWALL listet Name=Wert.
    /// </summary>
    public class HostCMD_NonVolParameter : HostCMD
    {
        private static Xfer xfr;

        public HostCMD_NonVolParameter() :
            base("XPARA", "Set/Get Parameters", false,
                new HOption[] { new HOption("SET", true), new HOption("GET", true),
                                new HOption("SAVE", true), new HOption("SHOWALL", false)
                }) { }

        internal override void Execute(SubCommand SubCommand, HOption Option, string[] prms, string prm, ref string resp)
        {
            string Name = prms[0];

            if (xfr == null)
            {
                DeviceControlDev dcl = DeviceControlDev.GetInstance();
                // Die Werte werden erst aus dem Gerät gelesen (nicht in der Simulation).
                if (_dc == dcl && DeviceControlDev.ProceedAndWait(ref dcl.boolReadSysInfo))
                {
                    resp = "*2 Error";
                    return;
                }
                xfr = new Xfer(_dc.Device);
            }

            if (Option.strOption == "SET")
            {
                string[] val = prm.Split('=');
                if (val.Length != 2 || xfr.SetValue(val[0].Trim(), val[1].Trim()))
                    resp = "*4 Range";
            }
            else if (Option.strOption == "GET")
            {
                if (string.IsNullOrEmpty(Name))
                {
                    var sb = new System.Text.StringBuilder();
                    sb.Append("[");
                    bool first = true;
                    foreach (FieldInfo fi in typeof(Xfer).GetFields())
                    {
                        if (!first) sb.Append(",");
                        first = false;
                        sb.Append(fi.Name);
                    }
                    sb.Append("]");
                    resp = sb.ToString();
                    return;
                }
                FieldInfo f = typeof(Xfer).GetField(Name);
                if (f == null)
                    resp = "*1 unkn";
                else
                    resp = f.GetValue(xfr).ToString();
            }
            else if (Option.strOption == "SAVE")
            {
                if (prms.Length > 0 && prms[0] == "131199")
                {
                    xfr.Set();
                    DeviceControlDev dcl = DeviceControlDev.GetInstance();
                    if (_dc == dcl && DeviceControlDev.ProceedAndWait(ref dcl.boolWriteSysInfo))
                    {
                        resp = "*2 Error";
                        return;
                    }
                    resp = "*0 ok";
                    xfr = null;
                }
                else
                    resp = "*1 unkn";
            }
            else if (Option.strOption == "SHOWALL")
            {
                var sb = new System.Text.StringBuilder();
                foreach (FieldInfo fi in typeof(Xfer).GetFields())
                {
                    sb.Append(fi.Name);
                    sb.Append("=");
                    sb.Append(fi.GetValue(xfr).ToString());
                    sb.AppendLine();
                }
                sb.Append("*eof*\r\n");
                resp = sb.ToString();
            }
        }

        /// <summary>
        /// Die Parameter als Felder (Name = Feldname): Versionen, AC-Offsets je Spannung,
        /// Verstärkungskorrektur je Verstärkung, Korrekturen, Kalibrierdatum, Optionen. Set()
        /// schreibt sie in die DeviceParameter zurück.
        /// </summary>
        public class Xfer
        {
            private DeviceParameter p;

            public int DeviceSN;
            public float VersHWAnalog;
            public float VersHWRelais;
            public float VersHWCtrl;
            public float ParaACOffsetRe250V;
            public float ParaACOffsetIm250V;
            public float ParaACOffsetRe100V;
            public float ParaACOffsetIm100V;
            public float ParaACOffsetRe40V;
            public float ParaACOffsetIm40V;
            public float ParaACOffsetRe10V;
            public float ParaACOffsetIm10V;
            public float ParaACOffsetRe1V;
            public float ParaACOffsetIm1V;
            public float ParaGainKorrAbs1;
            public float ParaGainKorrPha1;
            public float ParaGainKorrAbs8;
            public float ParaGainKorrPha8;
            public float ParaGainKorrAbs64;
            public float ParaGainKorrPha64;
            public float ParaGainKorrAbs512;
            public float ParaGainKorrPha512;
            public float UHKorr;
            public float ItestKorr;
            public string CalibDate;
            public bool Opt250V;
            public bool OptOVP;
            public bool OptICL;
            public bool OptSafety;
            public bool Opt1VTrafo;

            public Xfer(DeviceParameter para)
            {
                p = para;
                DeviceSN = p.Equip.iSN;
                VersHWAnalog = p.VersHWAnalog;
                VersHWRelais = p.VersHWRelais;
                VersHWCtrl = p.VersHWCtrl;
                ParaACOffsetRe250V = p.Parameter.AcOff_250V.AcOff.Re;
                ParaACOffsetIm250V = p.Parameter.AcOff_250V.AcOff.Im;
                ParaACOffsetRe100V = p.Parameter.AcOff_100V.AcOff.Re;
                ParaACOffsetIm100V = p.Parameter.AcOff_100V.AcOff.Im;
                ParaACOffsetRe40V = p.Parameter.AcOff_40V.AcOff.Re;
                ParaACOffsetIm40V = p.Parameter.AcOff_40V.AcOff.Im;
                ParaACOffsetRe10V = p.Parameter.AcOff_10V.AcOff.Re;
                ParaACOffsetIm10V = p.Parameter.AcOff_10V.AcOff.Im;
                ParaACOffsetRe1V = p.Parameter.AcOff_1V.AcOff.Re;
                ParaACOffsetIm1V = p.Parameter.AcOff_1V.AcOff.Im;
                ParaGainKorrAbs1 = p.Parameter.GainKorr_1.GainKorr.Abs;
                ParaGainKorrPha1 = p.Parameter.GainKorr_1.GainKorr.Phase;
                ParaGainKorrAbs8 = p.Parameter.GainKorr_8.GainKorr.Abs;
                ParaGainKorrPha8 = p.Parameter.GainKorr_8.GainKorr.Phase;
                ParaGainKorrAbs64 = p.Parameter.GainKorr_64.GainKorr.Abs;
                ParaGainKorrPha64 = p.Parameter.GainKorr_64.GainKorr.Phase;
                ParaGainKorrAbs512 = p.Parameter.GainKorr_512.GainKorr.Abs;
                ParaGainKorrPha512 = p.Parameter.GainKorr_512.GainKorr.Phase;
                UHKorr = p.UHKorr;
                ItestKorr = p.ItestKorr;
                CalibDate = p.CalibDate ?? string.Empty;
                Opt250V = p.Mk3Info.Opt250V;
                OptOVP = p.Mk3Info.OptOVP;
                OptICL = p.Mk3Info.OptICL;
                OptSafety = p.Mk3Info.OptSafety;
                Opt1VTrafo = p.Mk3Info.Opt1VTrafo;
            }

            public void Set()
            {
                p.Equip.iSN = DeviceSN;
                p.VersHWAnalog = VersHWAnalog;
                p.VersHWRelais = VersHWRelais;
                p.VersHWCtrl = VersHWCtrl;
                p.Parameter.AcOff_250V.AcOff.Re = ParaACOffsetRe250V;
                p.Parameter.AcOff_250V.AcOff.Im = ParaACOffsetIm250V;
                p.Parameter.AcOff_100V.AcOff.Re = ParaACOffsetRe100V;
                p.Parameter.AcOff_100V.AcOff.Im = ParaACOffsetIm100V;
                p.Parameter.AcOff_40V.AcOff.Re = ParaACOffsetRe40V;
                p.Parameter.AcOff_40V.AcOff.Im = ParaACOffsetIm40V;
                p.Parameter.AcOff_10V.AcOff.Re = ParaACOffsetRe10V;
                p.Parameter.AcOff_10V.AcOff.Im = ParaACOffsetIm10V;
                p.Parameter.AcOff_1V.AcOff.Re = ParaACOffsetRe1V;
                p.Parameter.AcOff_1V.AcOff.Im = ParaACOffsetIm1V;
                p.Parameter.GainKorr_1.GainKorr.Abs = ParaGainKorrAbs1;
                p.Parameter.GainKorr_1.GainKorr.Phase = ParaGainKorrPha1;
                p.Parameter.GainKorr_8.GainKorr.Abs = ParaGainKorrAbs8;
                p.Parameter.GainKorr_8.GainKorr.Phase = ParaGainKorrPha8;
                p.Parameter.GainKorr_64.GainKorr.Abs = ParaGainKorrAbs64;
                p.Parameter.GainKorr_64.GainKorr.Phase = ParaGainKorrPha64;
                p.Parameter.GainKorr_512.GainKorr.Abs = ParaGainKorrAbs512;
                p.Parameter.GainKorr_512.GainKorr.Phase = ParaGainKorrPha512;
                p.UHKorr = UHKorr;
                p.ItestKorr = ItestKorr;
                p.CalibDate = CalibDate;
            }

            /// <summary>
            /// true bei unbekanntem Namen oder nicht umwandelbarem Wert.
            /// </summary>
            public bool SetValue(string Name, string Value)
            {
                FieldInfo fi = GetType().GetField(Name);
                if (fi == null)
                    return true;
                try
                {
                    Type type = fi.FieldType;
                    if (type == typeof(float))
                        fi.SetValue(this, Convert.ToSingle(Value, System.Globalization.CultureInfo.InvariantCulture));
                    else if (type == typeof(string))
                        fi.SetValue(this, Value);
                    else if (type == typeof(int))
                        fi.SetValue(this, Convert.ToInt32(Value));
                    else if (type == typeof(bool))
                        fi.SetValue(this, Convert.ToBoolean(Value));
                    else
                        return true;
                }
                catch
                {
                    return true;
                }
                return false;
            }
        }
    }
}
