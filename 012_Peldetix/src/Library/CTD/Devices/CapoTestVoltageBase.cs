#define CALIBRATE
using System;
using System.Windows.Forms;

namespace Peldetix.Library.CTD.Devices
{
    /// <summary>
    /// Basis fr Capo-Testspannugn
    /// </summary>
    public abstract class CapoTestVoltageBase : CapoCommand, CE.Misc.ICaption
    {
        /// <summary>
        /// für die Klasse, für optional ausfüllung, soll evtl wieder raus
        /// 
        /// </summary>
        public abstract string FormatMask { get; }

        public int[] SweepValues { get; set; }

        public bool isSweep { get { return SweepValues != null; } }

        #region Statics, der Strom ist configurierbar

        /// <summary>
        /// Hartgesetzt, kann nicht einmal bei Capo25 1kV überschritten werden
        /// maximale Ausgangsspannung des Trafo, wird konfiguriert.... je nach Gegebenheiten
        /// </summary>
        public static int U_MAX { get; private set; }

        /// <summary>
        /// maximale Ausgangsspannung ACS, wird durch konfiguration der HW festgelegt.
        /// </summary>
        public static int U_MAX_ACS { get; set; }

        /// <summary>
        /// U_Max eingestellt, für Trafosättigung je nach Frequenz
        /// </summary>
        public static int U_MAX_Trafo { get; set; }

        /// <summary>
        /// Zulässige Erhöhung der Spannung zur Kompensation der Belastung/verlust
        /// </summary>
        public static int MaxVoltageIncrease { get; set; }

        /// <summary>
        /// Für Capo21/32 Balanceregelung
        /// reduzierte Spannung wegen Balanceregelung bei hohen Frequenzen
        /// Bei HochSpg-ELCBs fliesst bei Messung vom Gehäuse gegen Schutzleiter ein Strom im Ableiter-Kondensator
        /// Weil die KV-Regelung die Ges„mtspannung regelt, bleibt die Messspannung direkt am Prüfling zu niedrig
        /// Deshalb Spannung reduzieren
        /// </summary>
        public static int U_Reduction
        {
            get { return _U_Reduction; }
            // The reduction is kept within -100 to 600 V, whatever the caller passes.
            set { _U_Reduction = CE.Mathematics.Misc.LimitNumber(value, -100, 600); }
        }
        private static int _U_Reduction = 0;

        /// <summary>
        /// Spannung darf [MaxCorrRatio] ( 15) mehr sein als gewünscht
        /// </summary>
        public static float MaxCorrRatio;

        /// <summary>
        /// The defaults below hold until ConfigCapoTestVoltage overrides the limits.
        /// </summary>
        static CapoTestVoltageBase()
        {
            MaxCorrRatio = 15;
            CorrectLoadDropOut = 1.0f;
            HVCorr = 0.0f;
            //Soll Wert für Trafo Sättigung = insgesamt 12,5kV Trafo
            U_MAX = 12500;
            MaxVoltageIncrease = 500;
        }

        /// <summary>
        /// Herumschummel Function, die die statics konfiguriert
        /// nochverbleible Fehler/Negativeffekte:
        /// wenn die gesetzte Spg >10kV --> Dann langsam anfahren. Ggf hier auch zusätzlich einen negativen "Ramping-offset" rechnen
        /// v15
        /// </summary>
        /// <param name="Umax"></param>
        /// <param name="Umax_acs"></param>
        /// <param name="MaxVoltageInc"></param>
        public static void ConfigCapoTestVoltage(int Umax, int Umax_acs, int MaxVoltageInc)
        {
            // Lowering U_MAX does not re-clamp test voltages that were already built; the new
            // limit applies only on later assignment.
            U_MAX = Umax;
            U_MAX_ACS = Umax_acs;
            MaxVoltageIncrease = MaxVoltageInc;
        }
        #endregion

        #region LastResult-Statics

        /// <summary>
        /// Kompensation des vom letztem mal beobachtetem Ausgangsspannungsverlustes an der Last.
        /// </summary>
        public static float CorrectLoadDropOut
        {
            get { return _CorrectLoadDropOut; }
            // The lower bound of 0.3 stops a bad measurement from driving the voltage toward zero.
            set { _CorrectLoadDropOut = Math.Min(MaxCorrRatio, Math.Max(value, 0.3f)); }
        }
        private static float _CorrectLoadDropOut;

        /// <summary>
        /// Berechnet eine Korrektur aufgrund der Resonanz in Abhängigkeit von Prüfspannung uns Frequenz
        /// </summary>
        /// <param name="volt"></param>
        /// <param name="freq"></param>
        /// <returns></returns>
        public static float CalcResonanceFactor(CapoTestVoltageBase volt, CapoFrequency freq)
        {
            float corr = freq != null ? freq.As_Hz() : 0;
            float f = 1;

            if (volt == null || freq == null)
                return f;


			// Above 50 Hz the factor falls by 1/175 per Hz. At 225 Hz, for example, f = 1 / 2 =
			// 0.5.
			if (corr > 50) // Spannungsabfallkorrektur für f > 50Hz
				f /= 1f + (corr - 50) / 175f;

			// Above 8 kV a second division applies. At 12000 V the factor is divided by 1.1.
			if (volt.Utest_V > 8000)
				f /= (1f + (volt.Utest_V - 8000) / 40000f);


			return f;
        }

        /// <summary>
        /// Spannungsverlustkorrektur setzen.
        /// aufgrund von Spannungsverlust durch Testobjekt findet eine Korrektur am Ausgang des CAPO statt
        /// Ziel ist es, dass die gültige Prüfspannung am Prüfling anliegt.
        /// dies wird aber ohnehin nicht von der Software geregelt, sondern von der Steuer-Eletronik der Box.
        /// </summary>
        /// <param name="volt"></param>
        /// <param name="freq"></param>
        public static void SetLoadDropoutDefault(CapoTestVoltageBase volt, CapoFrequency freq)
        {
            // The factor is reset to 1 first, so a null voltage or frequency leaves no stale
            // factor from an earlier run.
            CorrectLoadDropOut = 1.0f;
            if (volt == null || freq == null)
                return;

            // The CorrectLoadDropOut setter clamps this value to the range 0.3 to MaxCorrRatio.
            CorrectLoadDropOut = CalcResonanceFactor(volt, freq);
            // CalcReduction also updates U_MAX_Trafo, which GetCorrectedVoltage uses as a cap.
            // Skipping this call leaves the previous frequency's limit in place.
            volt.CalcReduction(freq);
        }
        #endregion

        #region HVCorr
        /// <summary>
        /// Zusätzliche Hv-Korrektur zur HV-Nachregelung aus einem 0,95-Abgleich heraus.
        /// 
        /// eig, sollte für Calibrieren evtl HVCorr im Zusammenhang mit "OAcsSig" gesendet werden, einen anderen Zähler
        /// </summary>
        public static float HVCorr
        {
            get { return _HVCorr; }
            // The correction is held between -10 % and +5 % on top of the 0.95 base.
            set { _HVCorr = Math.Max(-0.1f, Math.Min(value, 0.05f)); }
        }
        private static float _HVCorr = 0;
        #endregion

        #region Calculations
        /// <summary>
        /// Neue ReglerStruktur
        /// erst VoltReduction für Da80D bugfix, dann mit HVCorr an den HV ausgang...
        /// bzw. Spannungsverlustkorrektur für 0,95-Regelung
        /// </summary>
        /// <returns></returns>
        public float GetCorrectedVoltage()
        {
            // The command aims at 95 % of the test voltage, shifted by HVCorr (from -0.10 to
            // +0.05), and is capped by U_MAX_Trafo. With Utest_V 10000 and HVCorr 0 the result is
            // 9500.
            return Math.Min(U_MAX_Trafo, Utest_V * (0.95f + HVCorr));
        }

        /// <summary>
        /// Fromatiert den Spannungswert mit gegebenenfalls imer den korrektem korrekturfaktor
        /// zum binary-Übertragu Spannung
        /// </summary>
        /// <param name="volt"></param>
        /// <returns></returns>
        public string FormatCmdString(float volt)
        {
            // The "-1" in the frequency slot leaves the frequency unchanged. The voltage is
            // rounded to whole volts and capped at U_MAX_ACS.
            return string.Format("OAcsSig,{0:F0},-1", Math.Min(U_MAX_ACS, volt));
        }

        /// <summary>
        /// danke an Capo2.1 für den Spagat... 2.0 brachte nervige abgleichsprobleme und kontrast verlust
        /// </summary>
        /// <returns></returns>
        public string GetCommand()
        {
            // Order matters: the trafo cap is applied before the load factor, so the factor can
            // lift the value above U_MAX_Trafo. Only FormatCmdString's U_MAX_ACS limit then bounds
            // the result.
            return FormatCmdString(GetCorrectedVoltage() * CorrectedCorrFactor());
        }
        #endregion

        #region Added Final Calibration
        /// <summary>
        /// CorrectRatio adjusted by Final-Calibration
        /// </summary>
        /// <returns></returns>
        public float CorrectedCorrFactor()
        {
            // The load-dropout factor is capped so that the correction adds at most
            // MaxVoltageIncrease volts. For example, 5000 V with 500 V allowed gives at most 1.1.
            return Math.Min(MaxAllowedFactor(this.Utest_V), CorrectLoadDropOut);
        }

        /// <summary>
        /// max erlaubter Korrekurfaktor für CorecctRatio zu interne Berechnung.
        /// 
        /// Bsp: CorrectRatio = 1 - > 1,5 -> es können max 500V dazuaddiert werden--> muss gerundet sein.
        /// 
        /// Bei U_Test beschreibet nicht den tatsächlichen Korrekturfaktor, der sich aus tiefen Frequenz ergibt.
        /// 
        /// Deshalb 20Hz -> U_Test Soll...möglicherweise 40... nur da wird einfach mehr auf den CorrectRatioErhöht, bis max gültig
        /// </summary>
        /// <param name="U"></param>
        /// <returns></returns>
        public static float MaxAllowedFactor(float U)
        {
            // If U is 0, the float division gives infinity, so MaxCorrRatio is returned. Very low
            // voltages are therefore always capped at MaxCorrRatio.
            return Math.Min(MaxCorrRatio, 1 + MaxVoltageIncrease / U);
        }

        /// <summary>
        /// U_Trafo muss korrigiert werden, bei Frequenz-Kennlinien-Knicken.
        /// 
        /// Grund: U_Max wird wenn Trafo in Sättigung ist überschritten. Je Frequenz kann Trafo etwas mehr Spannung ausgeben.
        /// bzw. erst in Sättigung gehen...
        /// U_Max vorher mit 15% überhöhen!!! 
        /// </summary>
        /// <param name="freq_mHz"></param>
        /// <returns></returns>
        private int UmaxTrafoSat(int freq_mHz)
        {
            // Multiplying as long keeps freq_mHz * CAPO_UMAX from overflowing int at high
            // frequencies; the limit grows linearly with frequency and is capped at U_MAX.
            int a = (int)((long)freq_mHz * Capo25.CAPO_UMAX / 44000L);
            return Math.Min(a, U_MAX);
        }

        /// <summary>
        /// Für Capo3.2 (15kV)
        /// Hohe Frequenzen werden stark mit kapazitiven blindstrom-Lasten belastet
        /// Spannung dann mit 15kV nicht erreichbar
        /// deshalb für 24400 die Spannung reduzieren
        /// 
        /// Diese Logik gilt nur für Capo20/32, Capo21/31 haben 24000 statt 24400
        /// </summary>
        /// <param name="freq"></param>
        public void CalcReduction(CapoFrequency freq)
        {
            if (freq == null) 
                return;

            // U_MAX_Trafo is set before the CAPO12 check, so it updates for every device type.
            U_MAX_Trafo = UmaxTrafoSat(freq.As_mHz());

            //Da8D, Da8d, Da6C, alle anderen
            if (!DeviceControlDev.GetInstance().Device.Equip.CAPOType.isCAPO12)
            {
                U_Reduction = 0;
                return;
            }

            if (freq.As_mHz() < 330000)//330Hz, ab hier beginnt die Reduzierung
            {
                U_Reduction = 0;
                return;
            }

            //Capo3.2 hat bei 24,4kHz 0,575 von 14kV.
            //Damit reduziert sich die Störfestigkeit vom Capo2.1
            //UR ist die Spannung am ELCB im 12kV Einsatzbereich
            int Utest_Limit = (int)(14000 - (long)(freq.As_mHz() - 330000) * (2300) / 70000);

            if (Utest_V > Utest_Limit)
            {
                // Only the excess over the limit is removed, so Utest_V_red lands exactly on
                // Utest_Limit.
                U_Reduction = Utest_V - Utest_Limit;
            }
            else
                U_Reduction = 0;
        }
        #endregion

        #region Constructors

        /// <summary>
        /// with Voltage = 0
        /// </summary>
        protected CapoTestVoltageBase() :this(0){}

        /// <summary>
        /// Constructor, Voltage = Utest
        /// </summary>
        /// <param name="Ut_V"></param>
        protected CapoTestVoltageBase(int Ut_V)
        {
            Utest_V = Ut_V;
        }

        /// <summary>
        /// Constructor, Voltage as string e.g. "180 V10mA" without Exception, Voltage = 0 if not valid
        /// </summary>
        /// <param name="Ut_V"></param>
        protected CapoTestVoltageBase(string Ut_V) :this(Ut_V,false){}

        /// <summary>
        /// Constructor, Voltage as string e.g. "180 V10mA" with Exceptions
        /// </summary>
        /// <param name="Ut_V"></param>
        /// <param name="SendExceptions"></param>
        protected CapoTestVoltageBase(string Ut_V, bool SendExceptions)
        {
            try
            {
                if (String.IsNullOrEmpty(Ut_V))
                {
                    Utest_V = 0;
                }
                else
                {
                    Ut_V = Ut_V.Replace("...", "");
                    // This strips leading and trailing 'V', space and 'm' only, so input like "180
                    // V10mA" fails to parse. Utest_V then stays 0 unless exceptions are requested.
                    int v = Convert.ToInt32(Ut_V.Trim('V', ' ', 'm'));
                    Utest_V = v;
                }
            }
            catch
            {
                // A parse failure is swallowed unless SendExceptions is set. The voltage then
                // remains 0.
                if (SendExceptions)
                    throw new ArgumentException("Voltage out of range");
            }
        }
        #endregion

        #region OwnStatic
        /// <summary>
        /// statisches Checker, bekommt eine Box, evtl kommt noch einer für "rt-box"...dann aber anders benämt...
        /// </summary>
        /// <param name="cbx"></param>
        /// <returns></returns>
        public static CapoTestVoltageBase Verify(ComboBox cbx)
        {
            CapoTestVoltageBase cv = cbx.SelectedItem as CapoTestVoltageBase;
            if (cv != null)
                return cv;

            // Free text typed into the box becomes a Capo25 voltage. An unparsable text yields 0 V
            // rather than null.
            return new Capo25.CapoTestVoltage(cbx.Text);
        }

        #endregion

        #region Implementation of CTD.ICaption, CapoCommand

        public override string Cmd
        {
            get { return GetCommand(); }
        }

        public override int GetHashCode()
        {
            // The negative sign for Toggle makes toggled and plain items with the same voltage
            // hash differently.
            return Toggle ? -Utest_V : Utest_V;
        }

        public override string Caption
        {
            get { return string.Format("{0:F0} V", Utest_V); }
        }
        #endregion

        #region Public Methods/properties

        /// <summary>
        /// swap flag for MuliTestItems
        /// </summary>
        public bool Toggle;

        public int Utest_V
        {
            get { return _Utest_V; }
            // Negative input is made positive and then capped at U_MAX.
            set { _Utest_V = Math.Min(U_MAX, Math.Abs(value)); }
        }
        private int _Utest_V;

        /// <summary>
        /// AC-Verstärker Kompensation
        /// Wenn Verstärker an die Grenze geht, bei hohen Strömen und geringer bzw ohne Last
        /// </summary>
        public int Utest_V_red { get { return Math.Min(U_MAX_Trafo,_Utest_V - U_Reduction); } }

        public string ToString(string Fmt)
        {
            return string.Format(Fmt, Utest_V);
        }
        #endregion
    }
}
