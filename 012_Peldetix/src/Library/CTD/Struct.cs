using System;
using Peldetix.Library.CE.Mathematics;

namespace Peldetix.Library.CTD
{
    /// <summary>
    /// ComPort Configurations
    /// </summary>
    public class DeviceConfig
    {
        public string ComPort;
        /// <summary>
        /// eigene exceptions
        /// </summary>
        public Exception _lastException = null;
    }

    /// <summary>
    /// Containerklasse fuer SW und FW-Informationen aller Komponenten
    /// SW/FW liegen immer im CAPO
    /// </summary>
    public class HWFW
    {
        public string Name;
        public string RAN;
        public int iSN;
        public string SN;
        public System.Version _Vers;

        /// <summary>
        /// Objekt erzeugen und alles auf 0 initialisieren
        /// </summary>
        public HWFW()
        {
            Clear();
        }
        /// <summary>
        /// Objekt erzeugen und alle wichtigen Informationen setzen
        /// </summary>
        /// <param name="Name">Namen vergeben</param>
        /// <param name="RAN">RAN mit Punkten als string</param>
        /// <param name="Vers">Version als string</param>
        /// <param name="iSN">Seriennummer als Zahl</param>
        public HWFW(string Name, string RAN, string Vers, int iSN)
        {
            this.Name = Name;
            this.RAN = RAN;
            try
            {
                this.Vers = new Version(Vers);
            }
            catch
            {
                this.Vers = new Version(0, 0);
            }
            this.iSN = iSN;
        }
        /// <summary>
        /// gibt die Version als Version-Object zurueck
        /// </summary>
        public Version Vers
        {
            get
            {
                return _Vers;
            }

            set
            {
                // Setting the version also rebuilds strVers with a two-digit minor, for example
                // 1.5 gives "1.05".
                _Vers = value;
                strVers = String.Format("{0}.{1:D02}", value.Major, value.Minor);
                
            }
        }
        public int Vers_Vvv
        {
            get
            {
                // For example, version 2.07 gives 207; a minor above 99 would run into the major.
                return (Vers.Major * 100 + Vers.Minor); 
            }
        } 
        /// <summary>
        /// liefert die Version als string zurueck
        /// </summary>
        public string strVers
        {
            get; set;
        }

        /// <summary>
        /// liefert die Seriennummer als string zurueck
        /// </summary>
        public string strSN
        {
            get
            {
                if (!String.IsNullOrEmpty(SN))
                {
                    return SN;
                }
                // Used only when SN is empty: iSN 12345 gives "012-345".
                return String.Format("{0:D03}-{1:D03}", iSN / 1000, iSN % 1000);
            }
        }

        /// <summary>
        /// Loescht
        /// </summary>
        public void Clear()
        {
            RAN = SN = Name = String.Empty;
            Vers = new Version(0, 0);
            iSN = 0;

        }
        public override string ToString()
        {
            return String.Format("{0},{1}-{2},{3}", Name, RAN, strVers, strSN);
        }
    }
    /// <summary>
    /// Container of device data (Hardware and Firmware Versions)
    /// </summary>
    public class Equipment : HWFW
    {

        /// <summary>
        /// welcher CAPO-Typ ist der CAPO2.5/CAPO12...., wird von der Firmware gesetzt
        /// </summary>
        public CAPOTypes CAPOType;
        /// <summary>
        /// Capacity of Cn in pF
        /// </summary>
        public float Cn_pF;
        /// <summary>
        /// Serial number of Cn
        /// </summary>
        public int Cn_Sn;
        public float F0;
        public float Rsx;
        public float F2;
        public float F3;
        public Complex Cx0_pF = new Complex();

        /// <summary>
        /// erzeugt ein Equipment-Object ohne alle Hardware, um Daten
        /// auf defaultzustand zu erzeugen
        /// </summary>
        public Equipment()
            : base("No", "0", "0.0", 0)
        {
            CAPOType=CAPOTypes.NoDevice;
        }
        /// <summary>
        /// erzeugt ein Equipment-Object mit vollstaendigen Informationen
        /// </summary>
        /// <param name="Name">Name zur leichten Unterscheidung und bessrer Handhabung</param>
        /// <param name="RAN">RAN ohne punkte interne Darstellung</param>
        /// <param name="Vers">Version als string</param>
        /// <param name="iSN">Seriennummer als Zahl</param>
        public Equipment(string Name, string RAN, string Vers,  int iSN)
            : base(Name, RAN, Vers, iSN)
        {
            // The full constructor always assumes CAPO2.5; the type is corrected later from the
            // device.
            CAPOType = CAPOTypes.CAPO25;
        }
        /// <summary>
        /// Hides HWFW.Clear rather than overriding it, so the base constructor's call to Clear does
        /// not reset these fields.
        /// </summary>
        public void Clear()
        {
            base.Clear();
            CAPOType = CAPOTypes.NoDevice;
             Cn_pF= 0;
             Cn_Sn=0;
             F0 = 0;
             Rsx = 0;
             F2 = 0;
             F3 = 0;
             Cx0_pF.Re = Cx0_pF.Im = 0;
        }
 
        public override string ToString()
        {
            return base.ToString();
        }
        public string Cn_sn_premag
        {
            get
            {
                // Cn_Sn 12345678 gives "P12-3456/78": the dash goes after the second digit and the
                // slash after the sixth.
                return String.Format("P{0:D08}", Cn_Sn).Insert(3, "-").Insert(8, "/");
            }
            set
            {
                try
                {
                    // Strips spaces, dashes, slashes and P, so the formatted text parses back.
                    // Invalid text leaves Cn_Sn unchanged without notice.
                    Cn_Sn=Int32.Parse(value.Replace(" ", "").Replace("-", "").Replace("P", "").Replace("p", "").Replace("/", ""));
                }
                catch
                {}
            }
        }
    }

    public class BoardFRE : HWFW
    {
        public float InKorr;
        public float ItKorr;
        public int Type;
        public float CorrNtand;
        public float CorrXtand;
        public float F0, F1, F2,F3;

    }




public class FW:HWFW
{
    public string HexFilePattern;
}
}
