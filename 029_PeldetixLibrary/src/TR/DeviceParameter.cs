/*
 * Holds the per-device data: equipment identity, the device model, hardware versions and
 * calibration values. sParameter keeps one AC-offset entry per voltage range and one gain
 * correction per gain step. Each entry is reachable both through a named field and through an
 * array. GetAcOffset and GetGainKorr search those arrays and return null when nothing matches. The
 * two small structs store complex values in polar and in rectangular form.
 */
using System.Windows.Forms;
using Peldetix.Library.TR.DeviceControl;
using Peldetix.DataAdapter;
using Peldetix.Library.TR.Devices;

namespace Peldetix.Library.TR
{
    /// <summary>
    /// Class with paramters of TR-Device
    /// </summary>
    public class DeviceParameter
    {
        public Equipment Equip;
        public IDevice TRDevice;
        public float VersHWAnalog;
        public float VersHWRelais;
        public float VersHWCtrl;

        public sParameter Parameter;

        public sMk3Info Mk3Info;

        public float UHKorr;
        public float ItestKorr;
        public float Res2;
        public float Res3;
        public string CalibDate;

        /// <summary>
        /// Only Parameter and Mk3Info.OffsetValues get values here. Equip, TRDevice and the
        /// correction floats keep their defaults until a caller fills them, as DeviceControl_Sim
        /// does for Equip.
        /// </summary>
        public DeviceParameter()
        {
            Parameter = new sParameter();
            Mk3Info.OffsetValues = string.Empty;
            
        }
    }

    /// <summary>
    /// Commplex number with abs/phi representaion
    /// </summary>
    public struct sComplexBP
    {
        public float Abs;
        public float Phase;
        public override string ToString()
        {
            return string.Format("Abs={0},Ph={1}", Abs, Phase);
        }
    }

    /// <summary>
    /// Commplex number with real/imag representaion
    /// </summary>
    public struct sComplexRI
    {
        public float Re;
        public float Im;
        public override string ToString()
        {
            return string.Format("Re={0},Im={1}", Re, Im);
        }
    }

    /// <summary>
    /// The named fields and the arrays point to the same objects. A change made through AcOff_100V
    /// is therefore seen through GetAcOffset, and the reverse.
    /// </summary>
    public class sParameter
    {
        public clACOffset AcOff_250V = new clACOffset(ProfilTypes.VoltageType.Voltage_250V);
        public clACOffset AcOff_100V = new clACOffset(ProfilTypes.VoltageType.Voltage_100V);
        public clACOffset AcOff_40V = new clACOffset(ProfilTypes.VoltageType.Voltage_40V);
        public clACOffset AcOff_10V = new clACOffset(ProfilTypes.VoltageType.Voltage_10V);
        public clACOffset AcOff_1V = new clACOffset(ProfilTypes.VoltageType.Voltage_1V);
        public clACOffset[] ACOffset;
        public clGainKor GainKorr_1 = new clGainKor("SG1", "?kg1", "1", eGains.Gain1);
        public clGainKor GainKorr_8 = new clGainKor("SG2", "?kg2", "8", eGains.Gain8);
        public clGainKor GainKorr_64 = new clGainKor("SG3", "?kg3", "64", eGains.Gain64);
        public clGainKor GainKorr_512 = new clGainKor("SG4", "?kg4", "512", eGains.Gain512);
        public clGainKor GainKorr_05 = new clGainKor("", "?kh", "0.5", eGains.Gain05);
        public clGainKor[] GainKorr;

        public sParameter ()
        {
            // The array order runs from 250 V down to 1 V. The lookup returns the first match, so
            // a repeated voltage would hide the later entry.
            ACOffset =  new clACOffset[]  {
            AcOff_250V,   AcOff_100V,   AcOff_40V,	AcOff_10V,  AcOff_1V};


            // The gain order is 1, 8, 64, 512, then 0.5. Each entry starts with a neutral
            // correction of magnitude 1 and phase 0.
            GainKorr = new clGainKor[] {
            GainKorr_1,   GainKorr_8,   GainKorr_64, GainKorr_512, GainKorr_05
            };
        }

        /// <summary>
        /// Klasse zur Verwaltung der Gerätekenndaten
        /// Component von DeviceParameter
        /// </summary>
        public class clACOffset
        {
            public sComplexRI AcOff;
            public ProfilTypes.VoltageType Volt;

            /// <summary>
            /// Offsets start at 0 + 0i until calibration data replaces them. ToString then gives
            /// the range name followed by "Re=0,Im=0".
            /// </summary>
            public clACOffset(ProfilTypes.VoltageType volt)
            {
                this.AcOff.Re = this.AcOff.Im = 0F;
                this.Volt = volt;
            }
            public override string ToString()
            {
                return string.Format("{0},{1}", Volt.Bez, AcOff);
            }
        }

        /// <summary>
        /// Linear search over the five entries using ==. Returns null for a voltage without an
        /// entry, so callers must check before use.
        /// </summary>
        public clACOffset GetAcOffset(ProfilTypes.VoltageType volt)
        {
            foreach (clACOffset x in ACOffset)
                if (x.Volt == volt)
                    return x;
            return null;
        }

        /// <summary>
        /// Klasse zur Verwaltung der Gerätekenndaten
        /// Component von DeviceParameter
        /// </summary>
        public class clGainKor
        {
            public sComplexBP GainKorr;
            public string CmdSet;
            public string CmdAsk;
            public string Gain;
            public eGains eGain;

            public clGainKor(string CmdSet, string CmdAsk, string Gain, eGains eGain)
            {
                this.CmdAsk = CmdAsk;
                this.CmdSet = CmdSet;
                this.GainKorr.Abs = 1.0F;
                this.GainKorr.Phase = 0F;
                this.Gain = Gain;
                this.eGain = eGain;
            }
            public override string ToString()
            {
                return string.Format("Gain{0},{1},{2},{3}", Gain, CmdSet, CmdAsk, GainKorr);
            }
        }

        /// <summary>
        /// Returns null for a gain without an entry. Callers must check the result before reading
        /// GainKorr.
        /// </summary>
        public clGainKor GetGainKorr(eGains gain)
        {
            foreach (clGainKor x in GainKorr)
                if (x.eGain == gain)
                    return x;
            return null;
        }

    }
}
