/*******************************************************************************
 * UU-Module Functions.                                                        
 *  Module  = UU
 *  ModType = UU 1.9x


    + mn;
    m    ?
    vb   B-Ug= 3.0273 uV
         I-Uk= 26.579 uV
    vc:  C-Ug= 4.5426 uV
    rb:  B-Rs= 60.1 Ohm
    ra:  A-Rs= 169.4 Ohm
    rc:  C-Rs= 37.4 Ohm
    t    U-Temp=  27.5 °C

    + m(n|a|b|c)    Betriebsmodus
        n: Normal  (Mean of filtered (U-I) results, continuously)
        a: Avarage (Mean of filtered (U-I) results in gain-range A)
        b: Avarage (Mean of filtered (U-I) results in gain-range B)
        c: Avarage (Mean of filtered (U-I) results in gain-range C)
     Only the 'Normal' mode gives continuously results, in the other modes there are  'old' results,  until a new one is available.
     The a,b,c-modes reset the average-counter with gain-range changes.
      
    M returns status result ( e.g.: 'M0', if in normal mode)

    + mi    Measure (Uk) once: resets counters and returns filtered Uk-result in A (e.g.: 'A' + 29.90000E-06, at A-range)

    + F(A|B|C)     fix measure range to A, B or C (m = normal results, only)

        (increases gain automaticaly, if overrange limit is reached)
    + F             switches back to auto range function 
        - The Gain-Flag in Y15h is set to auto-gain mode
          all LED 'off':  autorange function
          all LED 'on' :  auto-ranging after Overrange
          one LED   'on' :         after F-command, with specific gain function

    + QA         gain range A
        w     wait time (s)
        i      measure counter (largest value at increasing measure frequency)
        a-:    Analog-Output value (A) (10 mV/uV = 0..10 V FSR)
        ua     last measurement (U-I), filtered
        ub     current  measurement (U-I), filtered
        uc     current  measurement (U-I), unfiltered (A)
        g:     current  Sherry-Factor (g = 1+ Unf/Us = 1+(Us-U0)/Us, :: Us=f(Ui,IO,T) recalculated value ('Unfiltered')
        Ty: (y=D|K) Control value for reference swich (on ADC-card D: or Keithley K1-K12'A','B','b','c')
        Rkor: Shunt value correction Resistor (corrected to perfect 0.1 Ohm shunt)
        Rnom: Shunt value
        Uoff: offset voltage value
    
+ c0;		Auto-calibration starten;
	m0 	Getting values

   c1;		Shunt & Uoff Tabelle löschen (Auto-Calib), xxxMeß (Zeitkonstante) auf Vorgabe setzen;
		read message: 
		POR Application: Reset 10.11.07 12:23:25 v1. + AD: U-Ga/2
(') PCU-UUC-3V1.9x uk Accuracy: U-A;        RUSt: Auto-Ranging (fixe Shunts)
		
+ va        Normal mode

   vb       mit Offset comp.
   va        one run
  
 + F(a|b|c) switch on range a|b|c (any discharge of sypply capacitors will destroy the filter func)
xxx
+ vr1;  1 Ohm
xxx
+ U1 - 10V

 * 
 *
 ******************************************************************************/
#region " Def "
using System;
using System.Windows;
using System.Windows.Forms;
using Peldetix.Library.SerialDriver;
#endregion

namespace WR50.config
{
/// <summary>
/// Drives one UU measuring module: averaging mode, offset compensation, fixed gain range, shunt
/// values per gain, and polling for new data.
/// </summary>
public class ClModuleUU : ClModule
{
#region "Private "
    public ClModuleUU(ISerialPort2 _ser, GALDAVIK_Module Unit)
    {
        GainA = new ClModule.GainKorrNom('a');
        GainB = new ClModule.GainKorrNom('b');
        GainC = new ClModule.GainKorrNom('c');
        // GainABC is indexed by the Gains enum, so A, B and C must stay 0, 1, 2.
        GainABC[(int)Gains.GainA] = GainA;
        GainABC[(int)Gains.GainB] = GainB;
        GainABC[(int)Gains.GainC] = GainC;
        this.Unit = Unit;
        Drv = new GALDAVIK_SerialDriver(_ser, Unit);
        // Uses the same address as the module with the v command, and is only used to poll whether
        // new data is ready.
        GALDAVIK_C_UU_NewDataRdy = new GALDAVIK_Module(this.Unit.Adr, GALDAVIK_Module.eCmd.v, Unit.Name + "_Rdy?");
        // This also sets the pending letter to "C", so the first Control sends "FC".
        FixGain = eFixGain.eGainABC;
        GainAct = GainA;
    }
    private int LastCorrectRespond;
    private GALDAVIK_Module GALDAVIK_C_UU_NewDataRdy;
#endregion
#region "Public "
    public double Ux;
    public double Ux_1;
    public ClModule.GainKorrNom GainA;
    public ClModule.GainKorrNom GainB;
    public ClModule.GainKorrNom GainC;
    /// <summary>
    /// Sized GainC + 1 = 3 so that a cast Gains value can index it directly.
    /// </summary>
    public ClModule.GainKorrNom[] GainABC = new ClModule.GainKorrNom[(int)Gains.GainC + 1];
    public ClModule.GainKorrNom GainAct;
    public bool FilterOn;
    public double FilterFaktor = 0.25;

    public enum Gains {
    GainA =0,
    GainB =1,
    GainC =2
    }

    private eFixGain _FixGain;
    private string _strFixGain;
    /// <summary>
    /// Stores the range letter that the next Control sends as "F" plus the letter. An undefined
    /// value changes nothing.
    /// </summary>
    public eFixGain FixGain {
        get { return _FixGain; }
        set {
            switch (value) {
                case eFixGain.eGainA__:
                    _FixGain = eFixGain.eGainA__;
                    _strFixGain = "A";
                    break;
                case eFixGain.eGainAB_:
                    _FixGain = eFixGain.eGainAB_;
                    _strFixGain = "B";
                    break;
                case eFixGain.eGainABC:
                    _FixGain = eFixGain.eGainABC;
                    _strFixGain = "C";
                    break;
                default:
                    break;
            }
        }
    }
    public enum eFixGain
    {
        eGainA__,
        eGainAB_,
        eGainABC
    }
    public void Init()
    {
        base.Init();
        if (bModulePresent) {
            Drv.ExecCmd("MN");
        }
    }
    bool bNewSetting;
    string strAverageMode;
    bool bOffset;

    public enum eMode
    {
        AverageNormal,
        AverageA,
        AverageB,
        OffsetNoComp,
        OffsetCompensate
    }
    /// <summary>
    /// Averaging modes set the mode letter and offset modes set bOffset. Either change makes
    /// Control resend both the mode command and the offset command.
    /// </summary>
    public eMode SetMode
    {
        set {
            switch (value) {
                case eMode.AverageNormal:
                    strAverageMode = "N";
                    break;
                case eMode.AverageA:
                    strAverageMode = "A";
                    break;
                case eMode.AverageB:
                    strAverageMode = "A2";
                    break;
                case eMode.OffsetNoComp:
                    bOffset = false;
                    break;
                case eMode.OffsetCompensate:
                    bOffset = true;
                    break;
            }
            bNewSetting = true;
        }
    }

    public void Control()
    {
        string strAnwser = "";
        string[] strBuff = new string[2];
        if (!bModulePresent) {
            return;
        }
        if (bNewSetting) {
            // The mode command is sent first. strAnwser is then reused as the offset command ("X"
            // when compensating, "Y0" when not) and is overwritten by the reply.
            Drv.ExecCmd("M" + strAverageMode, out strAnwser);
            if (bOffset) {
                strAnwser = "X";
            } else {
                strAnwser = "Y0";
            }
            Drv.ExecCmd(strAnwser, out strAnwser);
            bNewSetting = false;
        }
        // Set manual Gain
        if (!string.IsNullOrEmpty(_strFixGain)) {
            Drv.ExecCmd("F" + _strFixGain, out strAnwser);
            // Cleared after sending, so each FixGain assignment produces exactly one F command.
            _strFixGain = null;
        }
        // All changed shunts are written first. The EEPROM save and the reset then run once for
        // the whole batch, not once per gain.
        if (GainA.NewGain | GainB.NewGain | GainC.NewGain) {
            if (GainA.NewGain) {
                GainA.SetShunt(Drv);
            }
            if (GainB.NewGain) {
                GainB.SetShunt(Drv);
            }
            if (GainC.NewGain) {
                GainC.SetShunt(Drv);
            }
            SafeParameterEEPROM();
            Reset();
        }
    }
    private bool bRdyFlank;
    private bool bLastRdyFlank = true;
    /// <summary>
    /// waits max 280 ms for new data
    /// </summary>
    public void Wait4NewData()
    {
        string strDataBack = "";
        int counter;
        // The loop ends on DataReady, after 280 ms, or when counter reaches 200. The caller is not
        // told which of these happened.
        int ToutZeit = Environment.TickCount + 280;
        counter = 0;
        GALDAVIK_Responds Respond;
        bool bDataReady = false;
        //Active Data-Sync: Requesting for new data
        do
        {
            Drv.SendCmd(GALDAVIK_C_UU_NewDataRdy, "", true);
            // Sleep(0) gives up the rest of the time slice before waiting for the reply.
            System.Threading.Thread.Sleep(0);
            // If the UU-Card is in AwaitDataMode, it gives one ACK at the end of the measure-time
            Respond = Drv.RecData(out strDataBack, 10, true);
            switch (Respond.Code) {
                case TRYI_Responds_Codes.DataReady:
                    // Received 'c' char -> OK
                    bDataReady = true;
                    LastCorrectRespond = Environment.TickCount;
                    break;
                case TRYI_Responds_Codes.NoCommunication:
                    // wrong Port-Config -> No OK
                    counter += 1;
                    System.Threading.Thread.Sleep(5);
                    break;
                case TRYI_Responds_Codes.AnswerCharOcurred:
                    counter += 50;
                    break;
                default:
                    break;
            }
        //TOut-Check changed to 'Environment.TickCount' for Running W95
        } while (!bDataReady & (ToutZeit >= Environment.TickCount) & (counter < 200));
        // Only the last response is logged, together with the error count.
        Logging.LogCommand(GALDAVIK_C_UU_NewDataRdy, "");
        Logging.LogRespond(Respond, "-(" + counter + "x)");
    }

    public void Query(ref ListBox lst)
    {
        if (bMakeQuery) {
            bMakeQuery = false;
            lst.Items.Clear();
            if (!bModulePresent) {
                lst.Items.Add("No Module found");
                return;
            }
            QueryItem r = new QueryItem(lst, Drv, Unit);
            QueryItem Selected = r;
            Selected.g("m", "m: ");
            Selected.g("v1");
            Selected.g("vb", "vb:");
            Selected.g("vc", "vc:");
            Selected.g("t", "t: ");
            Selected.g("ga", "ga:");
            Selected.g("gb", "gb:");
            Selected.g("gc", "gc:");
            bool bNewModType = Version.dblVersion >= 1.195;
            // Convert.ToDateTime uses the current culture and throws if strDate is not a date. A
            // null string gives DateTime.MinValue.
            DateTime dObjDate = Convert.ToDateTime(Version.strDate);
            DateTime dOldDate = new System.DateTime(2009, 1, 1);
            // "f" is listed for version 1.195 and up or for a date after 1 Jan 2009. "i" is listed
            // only below version 1.
            if (bNewModType | DateTime.Compare(dObjDate, dOldDate) > 0) {
                Selected.g("f", "f: ");
            }
            if (Version.dblVersion < 1) {
                Selected.g("i", "i: ");
            }
        }

    }
    /// <summary>
    /// Reads the shunt values for A, B and C in that order.
    /// </summary>
    public void QueryUUGains()
    {
        int i = (int)Gains.GainA;
        do
        {
            GainABC[i].QueryShunt(Drv);
            i += 1;
        } while (!(i > (int)Gains.GainC));
    }
    #endregion

    #region "Utilities"
    /// <summary>
    /// Returns string containing units as 'uV', 'mV' or 'V'
    /// </summary>
    /// <param name="a"></param>
    /// <returns></returns>
    public string FormatUx(ref double a)
    {
        // Limits sit at 2.1 times a decade, so a value just past a round limit stays in the
        // smaller unit. Examples: 0.0015 gives "1500.00 uV", 0.05 gives "50.0000 mV", 3.3 gives
        // "3.30000 V". NaN fails every test and prints as "NaN V". The decimal separator follows
        // the current culture.
        double abs_val = Math.Abs(a);
        string strResult;
        if (abs_val < 2.1E-05) {
            strResult = string.Format("{0:0.00} uV", a * 1E6);
        } else if (abs_val < 0.00021) {
            strResult = string.Format("{0:0.00} uV", a * 1E6);
        } else if (abs_val < 0.0021) {
            strResult = string.Format("{0:0.00} uV", a * 1E6);
        } else if (abs_val < 0.021) {
            strResult = string.Format("{0:0.0000} mV", a * 1000);
        } else if (abs_val < 0.21) {
            strResult = string.Format("{0:0.0000} mV", a * 1000);
        } else if (abs_val < 2.1) {
            strResult = string.Format("{0:0.000} mV", a * 1000);
        } else if (abs_val < 21) {
            strResult = string.Format("{0:0.00000} V", a * 1);
        } else {
            strResult = string.Format("{0:0.0000} V", a);
        }
        return strResult;
    }
    public double FilterTP(ref double a, ref double last)
    {
        double result = a;
        if (FilterOn)
        {
            // First-order low-pass. For example a = 10, last = 6, factor 0.25 gives 7. The caller
            // has to store the result as the next last.
            result = last + FilterFaktor * (a - last);
        }
        // An infinite result falls back to the raw value. NaN passes through unchanged.
        if (double.IsInfinity(result))
        {
            result = a;
        }
        return result;
    }
    #endregion
    public void ChkModuleAlive()
    {
        if (!bModulePresent)
            return;

        // Same 2000 ms unlock as the PCU, but it also forces a resend of the mode with offset
        // compensation off (Y0).
        if ((LastCorrectRespond + 2000) < Environment.TickCount) {
            UnlockModul();
            LastCorrectRespond = Environment.TickCount;
            bNewSetting = true;
            bOffset = false;
        }
    }
    public GALDAVIK_Responds SafeParameterEEPROM()
    {
        GALDAVIK_Responds respond = Drv.ExecCmd("Safe");
        return respond;
    }
} // end class
} // end ns class
