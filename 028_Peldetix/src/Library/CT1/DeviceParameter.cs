/*
 * Holds the descriptive data for a CT1 device: type codes with a lookup, hardware and firmware
 * identity records with version and serial formatting, option flags, and calibration data.
 * DeviceParameter gathers one Equipment, the board and firmware records, and an sParameter. Its
 * option properties read and write DCOptionGroup entries by key. CalibDate and isCalibValid
 * interpret entries of the untyped CalibInfo dictionary. ListAllParameter and AdjustmentInfo
 * render these records as text lines through AddLine. The file also holds small event-argument
 * types for notifications and new settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Peldetix.Library.CE.DeviceControl;
using Peldetix.Library.CT1.Devices;

namespace Peldetix.Library.CT1
{


    public class CTTypes
    {
        public enum eTypes : int
        {
            /// <summary>
            /// CTT1_VD has the same value as CTT1 (0), so converting 0 back to a name may yield
            /// either name.
            /// </summary>
            NoDeviceFound = -1, CTT1 = 0, CTT1Rack = 1, Diag = 97, unkn = 98, CTT1Sim = 99,
            // Name der Firmware für den CTT1
            CTT1_VD = CTT1
        };


        public CTTypes.eTypes Code;
        public string Name;
        public bool isPresent;
        public bool isSimulation;
        public bool isRack;
        public static readonly CTTypes NoDevice = new CTTypes(CTTypes.eTypes.NoDeviceFound, "NoDeviceFound");
        public static readonly CTTypes unkn = new CTTypes(CTTypes.eTypes.unkn, "unkn");
        public static readonly CTTypes CTT1 = new CTTypes(CTTypes.eTypes.CTT1, "CTT1");
        public static readonly CTTypes CTT1R = new CTTypes(CTTypes.eTypes.CTT1Rack, "CTT1-R");
        public static readonly CTTypes CTT1Sim = new CTTypes(CTTypes.eTypes.CTT1Sim, "CTT1Sim");
        /// <summary>
        /// FindType searches only this array: 0 gives CTT1, 1 gives CTT1R, and any other code,
        /// including 99 or -1, gives unkn.
        /// </summary>
        public static readonly CTTypes[] AllCAPO = new CTTypes[] { CTT1, CTT1R };

        public CTTypes(CTTypes.eTypes Cd, string Na)
        {
            Code = Cd;
            Name = Na;
            // isPresent is false only for NoDeviceFound, and isSimulation is true only for
            // CTT1Sim.
            isPresent = Cd != CTTypes.eTypes.NoDeviceFound;
            isSimulation = Cd == CTTypes.eTypes.CTT1Sim;
            isRack = false;
        }

        public static CTTypes FindType(int Cd)
        {
            foreach (CTTypes CAPO in AllCAPO)
            {
                if ((int)CAPO .Code == Cd)
                {
                    return CAPO;
                }
            }
            return unkn;
        }

        public override string ToString()
        {
            return Name;
        }



    }

    public class DeviceConfig
    {
        public string ComPort;
        public Exception _lastException;
    }

    public class HWFW
    {
        public string Name;
        public string RAN;
        public int iSN;
        public string SN;

        /// <summary>
        /// Defaults are empty strings and serial 0. The version is set through Vers, so strVers
        /// becomes "0.00".
        /// </summary>
        public HWFW()
        {
            RAN = SN = Name = string.Empty;
            Vers =new Version ( 0,0 );
            iSN = 0;
        }
        public HWFW(string Name, string RAN, string Vers, int iSN)
        {
            this.Name = Name;
            this.RAN = RAN;
            try
            {
                // System.Version needs at least major.minor, so input such as "2" or null throws
                // and falls back to 0.0.
                this.Vers =new Version(Vers);
            }
            catch
            {
                this.Vers =new Version(0, 0);
            }
            this.iSN = iSN;
        }

        /// <summary>
        /// Writing this field directly skips the strVers update. Assign through Vers to keep both
        /// in step.
        /// </summary>
        public Version _Vers;
        public Version Vers
        {
            get
            {
                return _Vers;
            }
            set
            {
                _Vers =value;
                // The minor part is padded to two digits: version 2.5 gives "2.05".
                strVers = string.Format("{0}.{1:D02}", value.Major, value.Minor);
            }
        }

        public string strVers { get; set; }

        /// <summary>
        /// A non-empty SN is returned as it is. Otherwise a positive iSN is split into thousands
        /// (12345 gives "012-345"), and zero or negative gives "".
        /// </summary>
        public string strSN
        {
            get {
                if (string.IsNullOrEmpty(SN))
                {
                    if (iSN > 0)
                    {
                        return string.Format("{0:D03}-{1:D03}", iSN / 1000, iSN % 1000);
                    }
                return "";
                }
                return SN;
            }
        }


        public override string ToString()
        {
            // The Trafo record built by DeviceParameter prints as "Tra,55041-0.00,", because its
            // iSN of -1 yields an empty serial.
            return string.Format("{0},{1}-{2},{3}", Name, RAN, strVers, strSN);
            
        }
    }

    public class Equipment : HWFW
    {
        public CTTypes CT1Type;

        /// <summary>
        /// The placeholder identity has type NoDevice; the four-argument constructor assumes CTT1
        /// instead.
        /// </summary>
        public Equipment() : base("No", "0", "0.0", 0)
        {
           CT1Type = CTTypes.NoDevice;
        }

        public Equipment(string Name, string RAN, string Vers, int iSN) : base(Name, RAN, Vers, iSN)
        {
           CT1Type = CTTypes.CTT1;
        }



        public override string ToString()
        {
            return base.ToString();
        }
    }

    public class BoardREL : HWFW
    {
        public int Type;

        public BoardREL()
        {
        }

    }

    public class BoardMain : HWFW
    {
        public float KorrUx;
        public float KorrIx;

        public BoardMain()
        {
        }
    }

    public class FW : HWFW
    {
        public string HexFilePattern;

        public FW()
        {
        }
    }

    public class DeviceParameter
    {
        public Equipment Equip;

        public IDevice CTDevice;

        public BoardMain HWMain;
        public BoardREL HWREL;
        public HWFW FWMain;
        public HWFW ELVARHW;
        public HWFW ELVARFW;
        public HWFW Trafo;
        public sParameter Parameter;

        public DCOptionGroup Options;
        public string FWMainCRCC;

        public float Res2;
        public float Res3;

        #region Option:
        /// <summary>
        /// The getters cast the stored option Value to bool. The three keys OVP, ICL and TR2 are
        /// registered in the constructor.
        /// </summary>
        public bool OptOVP
        {
            get
            {
                return (bool)Options["OVP"].Value;
            }
            set
            {
                Options["OVP"].Value = (bool)value;
            }
        }
        public bool OptICL
        {
            get
            {
                return (bool)Options["ICL"].Value;
            }
            set
            {
                Options["ICL"].Value = (bool)value;
            }
        }
        public bool OptTR2
        {
            get
            {
                return (bool)Options["TR2"].Value;
            }
            set
            {
                Options["TR2"].Value = (bool)value;
            }
        }
        #endregion

        public DeviceParameter()
        {
            Equip = new Equipment();
            HWMain = new BoardMain();
            HWREL = new BoardREL();
            FWMain =new HWFW();
            ELVARHW =new HWFW();
            ELVARFW =new HWFW("ELFW", "80070", "0.0", 0);
            Trafo = new HWFW("Tra", "55041", "0.0", -1);
            Options = new DCOptionGroup();
            Options.Add("OVP",2);
            Options.Add("ICL",3);
            Options.Add("TR2",4);

            Parameter = new sParameter();
        }

        /// <summary>
        /// "Date" is read as DDMMYY with the year taken in the 2000s. A missing key, a string
        /// shorter than six characters, non-digits or an impossible date all fall back to the fixed
        /// date below.
        /// </summary>
        public DateTime CalibDate
        {
            get
            {
                if( Parameter.CalibInfo.ContainsKey ("Date"))
                {
                    try
                    {
                        string Caldat = Parameter.CalibInfo["Date"].ToString();
                        int D =Convert.ToInt32(Caldat.Substring(0, 2));
                        int M =Convert.ToInt32(Caldat.Substring(2, 2));
                        int Y =Convert.ToInt32( Caldat.Substring(4,2))+2000;
                        return new DateTime(Y  , M, D);
                    }
                    catch
                    {
                    }
                }
                return new DateTime (2014 , 1,1);
             }
        }

        public bool isCalibValid()
        {
            // Valid only when the "Valid" entry's string form is exactly "1"; a missing key counts
            // as invalid.
            return Parameter.CalibInfo.ContainsKey("Valid") && Parameter.CalibInfo["Valid"].ToString() == "1";
        }

        /// <summary>
        /// The caption is padded to 8 characters, then Fmt is applied to Vals. string.Format
        /// ignores arguments beyond the placeholders.
        /// </summary>
        public void AddLine(StringBuilder sb, string Cap, string Fmt, params  object[] Vals)
        {
            sb.Append(Cap.PadRight(8));
            sb.AppendFormat( Fmt, Vals);
            sb.AppendLine();
        }

        public  void ListAllParameter(StringBuilder sb)
        {
            AddLine(sb, "Device", "CTT1");
            AddLine(sb, " HW:", "{0}",HWMain );
            AddLine(sb, " ", "{0}", HWREL, HWREL.Type);
            AddLine(sb, " ", "{0}", ELVARHW);
            AddLine(sb, " ", "{0}", ELVARFW );
            AddLine(sb, " ", "{0}", Trafo );
            AddLine(sb, " FW:", "{0}", FWMain);
            AddLine(sb, "    ", "{0}", FWMainCRCC  );
        }

        public  void AdjustmentInfo(StringBuilder sb)
        {
            sb.AppendLine("Calibration:");
            foreach (KeyValuePair<string, object> P in Parameter.CalibInfo)
            {
                // Each calibration entry goes on its own line, with the key left-aligned in 8
                // characters.
                sb.AppendFormat(" {0,-8} {1}\r\n", P.Key, P.Value);
            }
            // Corrections are stored as fractions and shown as percent: 0.0123 prints as "1.23%".
            AddLine(sb, "CorrUx:", "{0:F2}%", HWMain.KorrUx *100);
            AddLine(sb, "CorrIx:", "{0:F2}%", HWMain.KorrIx*100);
            sb.AppendLine();
        }
    }



    public class sParameter
    {
        public List < clGainKorr > GainKorr;
        public List<clGainKorr> GainKorrFreq;
        public  clCalibInfo CalibInfo;

        public sParameter()
        {
            GainKorr = new List<clGainKorr>();
            CalibInfo = new clCalibInfo();
        }

        public class clGainKorr
        {
            public clGainKorr(string name, int freq, float re, float im)
            {
                Name = name;
                // Frequency is scaled by 0.001, so 50000 is stored as 50.
                Freq = freq * 0.001f;
                Re = re;
                Im = im;

            }
            public string Name;
            public float Freq;
            public float Re;
            public float Im;

            public override string ToString()
            {
                return string.Format("{0},{1:F3},{2:F6},{3:F6}",Name,Freq,Re,Im );
            }
        }


        /// <summary>
        /// Calibration values keyed by name, as read by CalibDate, isCalibValid and AdjustmentInfo.
        /// </summary>
        public class clCalibInfo : Dictionary<string, object>
        {

        }
    }

    /// <summary>
    /// Argument für die Notification Events
    /// </summary>
    public class NotificationEventArgs : EventArgs
    {
        public Exception ex;

        /// <summary>
        /// Ctr for Notification events
        /// </summary>
        public NotificationEventArgs(Exception ex)
        {
            this.ex = ex;
        }

    }


    public class NewSettingsEventArgs : EventArgs
    {
        public CT1Command parameter;
        public NewSettingsEventArgs(CT1Command cmd)
        {
            parameter = cmd;
        }

    }
}
