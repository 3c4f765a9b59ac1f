/*
 * Holds the self-test table and the static status flags of the device controller. Each table entry
 * pairs a command string with delegates that pick a value out of the parsed reply and judge it
 * against an expected value and tolerance. SelftestAll is run by the Working state when a SelfTest
 * command is queued. It walks the table in order, sends each command, parses the reply through
 * SerialParser, and reports the verdict with SendInfo and OnGotResult. Steps can read earlier
 * steps' results through Results and FindItem, so table order matters, and CTT1_Flags holds the
 * bits that gif polling updates and that tests and measurement loops read.
 */
using System;
using System.Threading;
using System.Text;

using Peldetix.Library.CT1.Controller;
using Peldetix.Library.CT1.Calculate;
using Peldetix.Library.SerialDriver;
using Peldetix.Library.CT1.Devices;
using Peldetix.Library.CT1.DeviceControl;
using Peldetix.Library.CT1.MeasurementData;
using Peldetix.Library.CE.DeviceControl;

namespace Peldetix.Library.CT1
{
    public partial class DeviceControlDev
    {
        #region SELF_TEST_TAB
        /// <summary>
        /// Test delegates receive the item itself as me, so shared static lambdas such as Higher or
        /// AbsLower can read that item's Val, ExpectedValue and Tol. dVal picks a number from a
        /// parsed reply, dRel gives the relative deviation, dCond the pass rule, and dTest the pass
        /// flag plus a formatted text.
        /// </summary>
        public delegate double dVal(GotResultEventArgs r);
        public delegate double dRel(SelfTestItem me,GotResultEventArgs r);
        public delegate bool dCond(SelfTestItem me,GotResultEventArgs r);
        public delegate bool dTest(SelfTestItem me, GotResultEventArgs r, out string Info);
        private delegate void delGotResult(GotResultEventArgs d);

        /// <summary>
        /// One self-test step: Cmd is sent to the device, Val extracts the measured number from the
        /// parsed result, and Test combines isPass and FmtMask into a verdict and text. The
        /// constructor installs the default DiffRel, isPass and Test rules. The table's object
        /// initializers run after it and replace isPass or Val where a step needs a different rule.
        /// </summary>
        public class SelfTestItem
        {
            /// <summary>
            /// Lookup key for FindItem; in the table only the first 110V step sets it, as "110A".
            /// </summary>
            public string Mark;
            public string Caption;
            public string Cmd;
            /// <summary>
            /// When set, SelftestAll does not expect a self-test reply. It waits briefly for any
            /// data, refreshes the status flags and evaluates the step even if nothing was parsed,
            /// so the step's isPass has to rely on flags rather than on the reply.
            /// </summary>
            public bool NoAnswer;
            /// <summary>
            /// Composite format used by Test: argument 0 is the measured value, 1 is ExpectedValue,
            /// 2 is the relative deviation (shown as percent with P formats) and 3 is the tolerance
            /// fraction.
            /// </summary>
            public string FmtMask;
            public double ExpectedValue;
            public double Tol;

            /// <summary>
            /// Parsed reply of the last run. SelftestAll assigns it for every step it reaches,
            /// including a default Error result when nothing usable came back; it stays null for
            /// steps not yet run.
            /// </summary>
            public GotResultEventArgs Results { get; set; }
            public dVal Val;
            public dCond isPass;
            public dRel DiffRel;
            public dTest Test;
            /// <summary>
            /// Verdict written by Test, exposed as text through sPassed.
            /// </summary>
            public bool bPassed;
            public string sPassed { get { return bPassed ? "passed" : "failed"; } }
            public SelfTestItem(string Caption, dVal Val, double ExpectedValue, double Tol,
                string FmtMask,string cmd)
            {
                
                this.Caption = Caption;
                this.Val = Val;
                this.ExpectedValue = ExpectedValue;
                // Tol is passed in percent and stored as a fraction, so 20 becomes 0.2; 0 selects
                // the plain below-limit rule in the default isPass.
                this.Tol = Tol * 0.01;
                this.Cmd = cmd;
                this.FmtMask = FmtMask;

                // Relative deviation from the expected value: measuring 12.1 against 11 gives
                // 12.1/11 - 1 = 0.1. An expected value of 0 would make it infinite, and no table
                // entry uses 0.
                DiffRel = ((me, r) => (me.Val(r) / me.ExpectedValue) - 1.0);

                // Default rule: with Tol 0 the step passes when the value is below ExpectedValue,
                // otherwise when the absolute deviation is within Tol. For "V 22V" (11, 20%), 12.1
                // gives 0.1 <= 0.2 and passes, while 13.5 gives about 0.227 and fails. For
                // expected -1 with 1%, a value of -0.995 gives -0.005 and passes.
                isPass = ((me, r) => me.Tol == 0?
                                        me.Val(r) < me.ExpectedValue:
                                        Math.Abs(me.DiffRel(me,r))<= me.Tol);

                // The closure stores the verdict in bPassed and formats with the FmtMask of the
                // item that built it, not of me. SelftestAll always passes each item as its own
                // me, so both refer to the same step.
                Test = (SelfTestItem me, GotResultEventArgs r, out string Info) =>
                    
                {
                    StringBuilder inf= new StringBuilder();
                    bPassed = me.isPass(me,r);
                    inf.AppendFormat(FmtMask, me.Val(r), me.ExpectedValue, me.DiffRel(me, r), me.Tol);
                    Info = inf.ToString(); 
                    return bPassed;
                };

            }
            
            /// <summary>
            /// Caption and command joined by a comma.
            /// </summary>
            public override string ToString()
            {
                return string.Format("{0},{1}", Caption, Cmd);
            }
            
        }

        /// <summary>
        /// Shared value pickers for the table. Ux_V reads the signed Ux_Vsign field, which lets
        /// steps expect negative voltages such as -25.
        /// </summary>
        private static dVal TR = (r => r.TR);
        private static dVal Uh_VDC = (r => r.Uh_VDC);
        private static dVal Ux_V = (r => r.Ux_Vsign);
        private static dVal Ix_A = (r => r.Ix_A);

        /// <summary>
        /// Shared pass rules that ignore Tol. Higher needs value &gt; expected, PosLower needs 0
        /// &lt;= value &lt; expected, and AbsLower needs |value| &lt; expected; "Xph op" passes
        /// with -1.9 against 2.5.
        /// </summary>
        private static dCond Higher = ((me, r) => me.Val(r) > me.ExpectedValue);
        private static dCond PosLower = ((me, r) => (me.Val(r) >= 0) && (me.Val(r) < me.ExpectedValue));
        private static dCond AbsLower = ((me, r) => Math.Abs(me.Val(r)) < me.ExpectedValue);

        /// <summary>
        /// Steps run strictly in array order, and "110V def" reads the stored reply of the earlier
        /// "110A" step, so that step must stay ahead of it. "110V def" takes the current reading
        /// over the "110A" reading when Line110V is set, and the inverse otherwise, and checks the
        /// ratio against 1 within 20%. The CMMR steps replace Val with the applied voltage over the
        /// reply's unsigned Ux_V: 250 V giving 2 V yields 125, which passes Higher against 80.
        /// </summary>
        static SelfTestItem[] SelfTestTab = {
        new SelfTestItem("Pwr op   ", Ux_V, 0.5, 0   ,"ZCD not running", "tSELFO,-0.1,") {isPass =((me,r)=>!CTT1_Flags.LvrZDRunning.Value),
                                                                                        NoAnswer=true },
	   new SelfTestItem("Pwr cl   ", Ux_V, 0.5, 0   ,"ZCD running", "tSELFO,0.1,") {isPass =((me,r)=>CTT1_Flags.LvrZDRunning.Value)},
        new SelfTestItem("110V inv ", Ux_V, 60, 0   ,"Ux  {0:F1}          ", "tSELFU,25,UxInt,Lvr110") {Mark="110A",isPass = PosLower},
        new SelfTestItem("110V def ", null, 1,  20  ,"Ux  {2:P0}/{1:F2}   ", "tSELFU,25,UxInt")
        {                            Val = (r=>{return CTT1_Flags.Line110V.Value? Ux_V(r)/Ux_V(FindItem("110A")):
                                                                                Ux_V(FindItem("110A"))/ Ux_V(r);})},
        new SelfTestItem("V op 5M a", Ux_V, 1.8 , 0 ,"Ux  {0:F2}/{1:F2} ", "tSELFO,0.95,UxInt"),
        new SelfTestItem("V op 5M b", Ux_V, 0.1, 0  ,"Ux {0:F3}/{1:F3}", "tSELFO,0.95"),
        new SelfTestItem("V op 440k", Ux_V, 0.02,0  ,"Ux {0:F3}/{1:F3}", "tSELFO,0.10,UxInt,CalUx"),
        new SelfTestItem("V 1V     ", Ux_V, 0.5,20  ,"Ux  {0:F2}/{1:F2} ", "tSELFU,0.5,UxInt"),
        new SelfTestItem("V 5V     ", Ux_V, 2.5,20  ,"Ux   {0:F1}/{1:F1} ", "tSELFU,2.5,UxInt"),
        new SelfTestItem("V 22V    ", Ux_V,11,  20  ,"Ux   {0:F1}/{1:F1} ", "tSELFU,11,UxInt"),
        new SelfTestItem("V 96V    ", Ux_V,48  ,20  ,"Ux   {0:F1}/{1:F1}", "tSELFU,48,UxInt"),
        new SelfTestItem("V 400V   ", Ux_V,200, 20  ,"Ux   {0:F0}/{1:F0}", "tSELFU,200,UxInt"),
        new SelfTestItem("V 2000V  ", Ux_V,1000,20  ,"Ux  {0:F0}/{1:F0}", "tSELFU,1000,UxInt"),
        new SelfTestItem("UxInt op ", Ux_V,0.5, 0   ,"Ux {0:F3}/{1:F3}", "tSELFU,1000"),
        new SelfTestItem("CMMR 250V", Ux_V, 80, 0   ,"CMMR   {0:F2}/{1:F0}", "tSELFU,250,X2PH,X2SH,X2SL"){Val=(r=>250.0 / r.Ux_V),isPass=Higher},
        new SelfTestItem("CMMR 25V", Ux_V, 80, 0   ,"CMMR   {0:F2}/{1:F0}", "tSELFU,25,X2PH,X2SH,X2SL"){Val=(r=>25.0 / r.Ux_V),isPass=Higher},
        new SelfTestItem("Xph op   ", Ux_V, 2.5,0   ,"Ux {0:F2}/{1:F2}", "tSELFU,25,X1SH,X2SH,X3SH,X4SH"){isPass=AbsLower},
        new SelfTestItem("Xpl op   ", Ux_V, 2.5,0   ,"Ux {0:F2}/{1:F2}", "tSELFU,25,X2SL,X3SL,X4SL,X5SL"){isPass=AbsLower},
        new SelfTestItem("Xsh op   ", Ux_V, 2 , 0   ,"Ux {0:F2}/{1:F2}", "tSELFU,25,X1PH,X2PH,X3PH,X4PH"){isPass=AbsLower},
        new SelfTestItem("Xsl op   ", Ux_V, 2 , 0   ,"Ux {0:F2}/{1:F2}", "tSELFU,25,X2PL,X3PL,X4PL,X5PL"){isPass=AbsLower},
        new SelfTestItem("X1PH X1SH", Ux_V, 25 ,20  ,"Ux  {2:P0}/{1:F2}", "tSELFU,25,CalUx,X1PH,X1SH"),
        new SelfTestItem("X2PH X2SH", Ux_V, 25 ,20  ,"Ux  {2:P0}/{1:F2}", "tSELFU,25,CalUx,X2PH,X2SH"),
        new SelfTestItem("X3PH X3SH", Ux_V, 25 ,20  ,"Ux  {2:P0}/{1:F2}", "tSELFU,25,CalUx,X3PH,X3SH"),
        new SelfTestItem("X4PH X4SH", Ux_V, 25 ,20  ,"Ux  {2:P0}/{1:F2}", "tSELFU,25,CalUx,X4PH,X4SH"),
        new SelfTestItem("X1PH X5SL", Ux_V, -25,20  ,"Ux  {2:P0}/{1:F2}", "tSELFU,25,CalUx,X1PH,X5SL"),
        new SelfTestItem("X2PH X2SL", Ux_V, -25,20  ,"Ux  {2:P0}/{1:F2}", "tSELFU,25,CalUx,X2PH,X2SL"),
        new SelfTestItem("X3PH X3SL", Ux_V, -25,20  ,"Ux  {2:P0}/{1:F2}", "tSELFU,25,CalUx,X3PH,X3SL"),
        new SelfTestItem("X4PH X4SL", Ux_V, -25,20  ,"Ux  {2:P0}/{1:F2}", "tSELFU,25,CalUx,X4PH,X4SL"),
        new SelfTestItem("X1PH X5SL", Ix_A,  1 , 0  ,"Ix {0:F2}/{1:F2}", "tSELFI,0.6,uhIX,UxInt,X1PH,X5SL"){isPass=Higher},
        new SelfTestItem("X2PH X2SL", Ix_A,  1 , 0  ,"Ix {0:F2}/{1:F2}", "tSELFI,0.6,uhIX,UxInt,X2PH,X2SL"){isPass=Higher},
        new SelfTestItem("X3PH X3SL", Ix_A,  1 , 0  ,"Ix {0:F2}/{1:F2}", "tSELFI,0.6,uhIX,UxInt,X3PH,X3SL"){isPass=Higher},
        new SelfTestItem("X4PH X4SL", Ix_A,  1 , 0  ,"Ix {0:F2}/{1:F2}", "tSELFI,0.6,uhIX,UxInt,X4PH,X4SL"){isPass=Higher},
        new SelfTestItem("X1SH X5PL", Ix_A,  1 , 0  ,"Ix {0:F2}/{1:F2}", "tSELFI,0.6,uhIX,UxInt,X1SH,X5PL"){isPass=Higher},
        new SelfTestItem("X2SH X2PL", Ix_A,  1 , 0  ,"Ix {0:F2}/{1:F2}", "tSELFI,0.6,uhIX,UxInt,X2SH,X2PL"){isPass=Higher},
        new SelfTestItem("X3SH X3PL", Ix_A,  1 , 0  ,"Ix {0:F2}/{1:F2}", "tSELFI,0.6,uhIX,UxInt,X3SH,X3PL"){isPass=Higher},
        new SelfTestItem("X4SH X4PL", Ix_A,  1 , 0  ,"Ix {0:F2}/{1:F2}", "tSELFI,0.6,uhIX,UxInt,X4SH,X4PL"){isPass=Higher},
        new SelfTestItem("Ratio +1 H", TR,   1,  1  ,"TR  {0:F3}/{2:P1}","tSELFU,25,UxInt,CalUx"),
        new SelfTestItem("Ratio -1 H", TR,  -1,  1  ,"TR {0:F3}/{2:P1}","tSELFU,25,UxInt,CalUx,UhInv"),
        new SelfTestItem("Ratio +1 L", TR,    1,  1  ,"TR  {0:F3}/{2:P1}","tSELFU,1,UxInt,CalUx,UhRngL"),
        new SelfTestItem("Uhext ",  Uh_VDC,0.18, 20 ,"Uhdc {0:F3}/{1:F3}","tSELFU,1,UhExt,UhRngL"),
        new SelfTestItem("Uhext inv",Uh_VDC,-.18, 20 ,"Uhdc {0:F3}/{1:F3}","tSELFU,1,UhExt,UhRngL,UhInv")
        };
        private static StringBuilder sbSelfTest = new StringBuilder();

        /// <summary>
        /// Returns the stored Results of the first step whose Mark matches. With no match it
        /// returns a fresh GotResultEventArgs; it returns null if the matching step has not run
        /// yet.
        /// </summary>
        private static GotResultEventArgs FindItem(string Mark)
        {
            foreach (SelfTestItem item in SelfTestTab)
            {
                if (item.Mark == Mark)
                    return item.Results;
            }
            return new GotResultEventArgs();
        }

        /// <summary>Runs all entries of the self test table.</summary>
        private void SelftestAll()
        {
            // Cleared at start so a Stop() left from an earlier run does not end the test at once.
            // A Stop() from another thread ends it after the current step.
            _Stop = false;
            Controller.SerialParser sp = Controller.SerialParser.GetInstance();
            // Same preparation as Messen and Listen: stop any running measurement, set the
            // watchdog, let the device settle for 50 ms, and discard stale input so the first
            // reply read belongs to the first step.
            SendCommandOk("gMSTP");
            StartWatchdog();
            System.Threading.Thread.Sleep(50);
            _Drv.SerPort.ReadExisting();
            try
            {
                GALDAVIK_Responds rec;
                string buff;
                foreach (SelfTestItem item in SelfTestTab)
                {
                    // Each step starts as an Error result. Only a reply classified as SelfTest
                    // turns it into Standby, which is what allows the step to be evaluated.
                    GotResultEventArgs res = new GotResultEventArgs();
                    res.MeasureState = MeasurementState.Error;
                    if (item.NoAnswer)
                    {
                        // Steps without a self-test reply are only sent. The 500 ms read takes
                        // whatever arrives, and the silent gif poll refreshes CTT1_Flags, which
                        // the NoAnswer step's isPass reads.
                        _Drv.SendCmd(item.Cmd);
                        rec = _Drv.RecData(out buff, 500, true);
                        StatusHandler(false, false, false);
                    }
                    else
                    {
                        // Normal steps wait up to 1500 ms for their reply.
                        rec = _Drv.ExecCmd(item.Cmd, out buff, 1500);
                    }

                    if (rec.IfTerminator())
                    {
                        ErrorCnt = 0;
                        Logging.LogTextNL(buff);
                        string[] data = buff.Split(',');
                        if (sp.ProcessSerial(data) == SerialParserMeasurementMessageClassification.SelfTest)
                        {
                            res = sp.SerialParserSelftest(data);
                            res.MeasureState = MeasurementState.Standby;
                        }
                    }
                    else if (rec.IfOk())
                    {
                        // An Ok without data counts as a miss in the shared ErrorCnt, which only
                        // data lines reset. Because of the post-increment, the test ends when the
                        // count was already above 3, which is the fifth consecutive miss when
                        // starting from 0.
                        if (ErrorCnt++ > 3)
                            return;
                    }
                    else
                    {
                        // Timeouts and other codes count the same way. They also end the test at
                        // once when the MeasureRunning flag is not set.
                        if (ErrorCnt++ > 3)
                            return;
                        if (!CTT1_Flags.MeasureRunning.Value)
                            return;
                    }

                    // Stored before evaluation so later steps can find it through FindItem, even
                    // when it is still the Error default.
                    item.Results = res;
                    // Evaluated and reported only when a self-test reply was parsed, or for
                    // NoAnswer steps. Otherwise the step is silently skipped, but its Error result
                    // stays stored.
                    if (item.NoAnswer || res.MeasureState == MeasurementState.Standby)
                    {
                        string info;
                        item.Test(item, res, out info);
                        SendInfo(CT1Message.DataSelfTest, item, info);
                        OnGotResult(res);
                    }
                    // Checked after each step, so Stop() takes effect between steps.
                    if (_Stop)
                        return;
                }
            }
            finally
            {
                // Runs on every exit, including early returns and exceptions, so the end marker is
                // always sent.
                SendInfo(CT1Message.DataSelfTest, "#End of test");
            }
        }

        /// <summary>
        /// Choice for a failed connection check. With Abort, ConnectionCheck returns true; with
        /// Ignore it returns false and the measurement proceeds; with Retry the checks restart.
        /// </summary>
        public enum eConnectionCheckResult { Abort = 0, Ignore = 1, Retry = 2 }
        /// <summary>
        /// Result of one gCC connection check, filled by Check from the fields of a CC reply. X_ok
        /// and H_ok are true when the reported counts are above 0.
        /// </summary>
        public class sConnectionCheck
        {
            public bool X_ok;
            public bool H_ok;
            public float X_volt;
            public float H_volt_dc;
            public CT1Cmd_Outputs Outputs;

            public string msg;
            /// <summary>
            /// ConnectionCheck reads this right after passing the object to SendInfo, so whatever
            /// the message handling stores here decides the outcome. Left untouched it stays Abort,
            /// the enum's 0 value.
            /// </summary>
            public eConnectionCheckResult Answer;

            public override string ToString()
            {
                // Names only the failing sides; a passing side leaves an empty field, as in
                // "ConCheck: ,H open".
                return string.Format("ConCheck: {0},{1}", X_ok ? "" : "X open", H_ok ? "" : "H open");
            }
        }
        #endregion
        #region CTT1 Flags
          /// <summary>
          /// Static status bits of the device. The static constructor creates every flag before
          /// first use, and ProcessFlags updates them from each gif reply through
          /// AllMainFlag.ScanBits. The measurement and self-test code and the state handlers then
          /// read Value directly.
          /// </summary>
          public class CTT1_Flags
        {

            public static BoolFlag Main_IIC_Fail;
            public static BoolFlag Main_E2PROM_Fail;
            public static BoolFlag Rel_E2PROM_Fail;
            public static BoolFlag Main_POR;
            public static BoolFlag WatchdogMain;
            public static BoolFlag Main_RelaisFail;

            public static BoolFlag Main_NextStep;
            public static BoolFlag MeasureRunning;

            public static BoolFlag OverloadCh1;
            public static BoolFlag OverloadCh2;

            public static BoolFlag LvrStatOverCurrent;
            public static BoolFlag LvrStatError;
            public static BoolFlag LvrStatOverTemp;
            public static BoolFlag LvrZDRunning;
            public static BoolFlag LvrEnabled;
            public static BoolFlag EncPB;

            public static BoolFlag TrafoOverTemp;
            public static BoolFlag Line110V;
            public static BoolFlag Calibrating;
            public static BoolFlag Emer;
            public static BoolFlag UEarth;
            public static BoolFlag Fatal;
            public static BoolFlagGroup AllMainFlag;
            public static BoolFlagGroup[] AllFlags;
            static CTT1_Flags()
            {
                // Across all flags the first argument runs 0 to 3 and the second 0 to 5, and
                // ProcessFlags accepts only flag strings of exactly four characters. The message
                // codes given here are what the flag-change handler set up in InitEvents can send.
                Main_IIC_Fail = new BoolFlag(0, 5, "MAIN IIC Fail", BoolFlag.ErrorClass.MAIN, 
                                                                    DCMessage.Error);
                Main_E2PROM_Fail = new BoolFlag(0, 4, "MAIN EEPROM Fail", BoolFlag.ErrorClass.MAIN, 
                                                                    DCMessage.Error);
                Rel_E2PROM_Fail = new BoolFlag(0, 3, "Rel EEPROM Fail", BoolFlag.ErrorClass.MAIN, 
                                                                    DCMessage.Error);
                Main_POR = new BoolFlag(0, 1, "MAIN HWReset", BoolFlag.ErrorClass.MAIN,
                                                                CT1Message.ErrResetMain);
                WatchdogMain = new BoolFlag(0, 0, "MAIN Watchdog", BoolFlag.ErrorClass.MAIN, 
                                                                    DCMessage.Error);

                Main_RelaisFail = new BoolFlag(1, 5, "MAIN Relais Fail", BoolFlag.ErrorClass.MAIN, 
                                                                    DCMessage.Error);
                Main_NextStep = new BoolFlag(1, 4, "NextStep", BoolFlag.ErrorClass.MAIN, 
                                                                    DCMessage.Info);
                MeasureRunning = new BoolFlag(1, 2, "MeasureRunning", BoolFlag.ErrorClass.LVR,
                                                                DCMessage.Info, DCMessage.Info);

                OverloadCh1 = new BoolFlag(1, 1, "OverloadCh1", BoolFlag.ErrorClass.LVR,
                                                                CT1Message.InfoOverloadCh1);
                OverloadCh2 = new BoolFlag(1, 0, "OverloadCh2", BoolFlag.ErrorClass.LVR,
                                                                CT1Message.InfoOverloadCh2);
                LvrStatOverCurrent = new BoolFlag(2, 5, "Elvar OverCurrent", BoolFlag.ErrorClass.LVR,
                                                    CT1Message.InfoElvarOverCurrent, CT1Message.InfoElvarOverCurrent);
                LvrStatError = new BoolFlag(2, 4, "Elvar Error", BoolFlag.ErrorClass.LVR,
                                                    CT1Message.InfoElvarError, CT1Message.InfoElvarError);
                LvrStatOverTemp = new BoolFlag(2, 3, "Elvar OverTemp", BoolFlag.ErrorClass.MAIN,
                                                    CT1Message.ExcElvarOverTemp, CT1Message.ExcElvarOverTemp);
                LvrZDRunning = new BoolFlag(2, 2, "LvrZDRunning", BoolFlag.ErrorClass.LVR,
                                                    DCMessage.Info, DCMessage.Info);
                LvrEnabled = new BoolFlag(2, 1, "ELVAR Enabled", BoolFlag.ErrorClass.LVR,
                                                    CT1Message.InfoElvarEnabled, CT1Message.InfoElvarEnabled);
                EncPB = new BoolFlag(2, 0, "EncPB", BoolFlag.ErrorClass.MAIN, DCMessage.Info);
            
                TrafoOverTemp = new BoolFlag(3, 5, "TrafoOverTemp", BoolFlag.ErrorClass.TRAFO,
                                                CT1Message.ErrTrafoOverTemp, CT1Message.ErrTrafoOverTemp);
                Line110V = new BoolFlag(3, 4, "Line 110V", BoolFlag.ErrorClass.LVR, DCMessage.Info);
                Calibrating = new BoolFlag(3, 3, "Calibrating", BoolFlag.ErrorClass.LVR, DCMessage.Info);
                Emer = new BoolFlag(3, 2, "Emergency Pressed", BoolFlag.ErrorClass.LVR,
                                                                    DCMessage.ErrEmergencyPressed, DCMessage.ErrEmergencyPressed);
                UEarth = new BoolFlag(3, 1, "Uearth", BoolFlag.ErrorClass.MAIN, DCMessage.Info);
            
                Fatal = new BoolFlag(3, 0, "Fatal", BoolFlag.ErrorClass.LVR,
                                                DCMessage.Info, DCMessage.Info);

                // ProcessFlags scans flags through this group, and ErrorResetCode builds the GXIS
                // reset bits from it.
                AllMainFlag = new BoolFlagGroup( new BoolFlag[]{Main_RelaisFail, Main_IIC_Fail, Main_E2PROM_Fail, Rel_E2PROM_Fail, 
                                                                     Main_POR, WatchdogMain, Main_RelaisFail,
                                                                     Main_NextStep, MeasureRunning,
                                                                     OverloadCh1, OverloadCh2,
                                                                     LvrStatOverCurrent, LvrStatError, LvrStatOverTemp, LvrZDRunning,LvrEnabled,EncPB,
                                                                     TrafoOverTemp, Line110V,Calibrating,Emer,
                                                                     UEarth, Fatal});
                
                // Wraps the one group as an array; ProcessFlags uses AllMainFlag directly.
                AllFlags = new BoolFlagGroup[] {AllMainFlag};
                }


        }
    	public enum Ch2Setting { Ix = 0, UhHighGain = 1, UhLowGain = 2 };

        public enum DebugMainCommDirection { Main2Host = 0, Host2Main = 1 }

        /// <summary>
        /// Queued by StartMeasurement ahead of the Listen command when windings are given. The
        /// Working state hands it to ConnectionCheck, and IncludeTR also requires the H side of
        /// each check to pass.
        /// </summary>
        public class ConnectionCheckData
        {
            public System.Collections.Generic.List<Peldetix.Library.CT1.MeasurementWinding.Winding> outputs;
            public bool IncludeTR;
            public ConnectionCheckData(System.Collections.Generic.List<Peldetix.Library.CT1.MeasurementWinding.Winding> outputs, bool IncludeTR)
            {
                this.outputs = outputs;
                this.IncludeTR = IncludeTR;
                
            }

        }
        #endregion

    }
}
