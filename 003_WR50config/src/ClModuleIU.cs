/*
 * Extends the base module for a current-measuring device with four shunt corrections, firmware and
 * board versions, a serial number and three temperatures. Init must run first, because Control
 * does nothing until bModulePresent is set. Control is called repeatedly: it first sends pending
 * averaging and offset commands, then writes changed shunt corrections and saves them together,
 * and every fourth call it reads the temperatures. Temp values of -100 mark a missing reading, and
 * the format helpers turn that value into empty text. Wait4NewData polls a separate data-ready
 * address until it gets a reply or a limit is reached.
 */
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Windows.Forms;

namespace WR50.config
{
    [CLSCompliant(false)]
    public class ClModuleIU : ClModule
    {
        #region Attribute

        public double dblVersionPS;
        public double dblVersionBoard;
        public string strSN;
        public ClModule.GainKorrNom ShuntA;
        public ClModule.GainKorrNom ShuntB;
        public ClModule.GainKorrNom ShuntC;
        public ClModule.GainKorrNom ShuntD;
        /// <summary>
        /// Holds the same four objects as ShuntA–ShuntD, in that order, so QueryIUShunts can loop
        /// over them by index.
        /// </summary>
        public ClModule.GainKorrNom[] ShuntABCD = new ClModule.GainKorrNom[4];
        public ClModule.GainKorrNom ShuntAct;
        public double Ix;
        /// <summary>
        /// Three temperatures. -100 means not read or failed.
        /// </summary>
        public double[] Temp = new double[3];
        public bool bNewTemps;
        public enum Shunt
        {
            ShuntA,
            ShuntB,
            ShuntC,
            ShuntD
        }
        public enum eWRxxTypes
        {
            WR50,
            WR100,
            WR14,
            WRUnkn
        }


#pragma warning disable CS0414
        private bool bNewSetting;
        private ClModule.NewCommand CmdAverage;
        private ClModule.NewCommand CmdOffset;
        private double LastCorrectRespond;
#pragma warning restore CS0414
        /// <summary>
        /// Call counter for Control that sets when the temperatures are read.
        /// </summary>
        private int Cnt;
        /// <summary>
        /// Separate module address used only for polling whether new data is ready.
        /// </summary>
        public global::Peldetix.Library.SerialDriver.GALDAVIK_Module GALDAVIK_C_IU_NewDataRdy = new global::Peldetix.Library.SerialDriver.GALDAVIK_Module(global::Peldetix.Library.SerialDriver.GALDAVIK_Module.eMod.C, global::Peldetix.Library.SerialDriver.GALDAVIK_Module.eCmd.IU_Rdy, "IU_Rdy?");
        private ListBox lstbx;
        #endregion

        public ClModuleIU(global::Peldetix.Library.SerialDriver.ISerialPort2 _ser, global::Peldetix.Library.SerialDriver.GALDAVIK_Module Unit)
        {
            this.Unit = Unit;
            Drv = new global::Peldetix.Library.SerialDriver.GALDAVIK_SerialDriver(_ser, this.Unit);
            ShuntA = new ClModule.GainKorrNom('A');
            ShuntB = new ClModule.GainKorrNom('B');
            ShuntC = new ClModule.GainKorrNom('C');
            // Given in lower case, but the constructor converts every letter to lower case, so it
            // matches the other three.
            ShuntD = new ClModule.GainKorrNom('d');
            ShuntABCD[0] = ShuntA;
            ShuntABCD[1] = ShuntB;
            ShuntABCD[2] = ShuntC;
            ShuntABCD[3] = ShuntD;
            ShuntAct = ShuntA;
        }

        #region Funktionen

        /// <summary>
        /// Declared with new, so a call through a ClModule reference runs only the base Init.
        /// </summary>
        public new void Init()
        {
            string resp = "";
            string[] fields = new string[2];
            base.Init();
            Drv.ExecCmd("MN");
            if (Drv.ExecCmd("vn", out resp).IfTerminator())
            {
                strSN = resp;
            }
            else
            {
                // "0" stands for the serial number when "vn" gives no terminated reply.
                strSN = "0";
            }
            dblVersionPS = 0;
            // Each version query has its own try, so a bad power-supply reply still lets the board
            // version be read. A missing or non-numeric field leaves the value at 0.
            try
            {
                if (Drv.ExecCmdPara("vp", out fields).IfTerminator())
                {
                    dblVersionPS = Convert.ToDouble(fields[0], System.Globalization.CultureInfo.InvariantCulture);
                }

            }
            catch (Exception)
            {
            }
            dblVersionBoard = 0;
            try
            {
                if (Drv.ExecCmdPara("vb", out fields).IfTerminator())
                {
                    dblVersionBoard = Convert.ToDouble(fields[0], System.Globalization.CultureInfo.InvariantCulture);
                }
            }
            catch (Exception)
            {
            }
            // Marks the temperatures as unknown until Control reads them.
            Temp[0] = -100d;
            Temp[1] = -100d;
            Temp[2] = -100d;
        }

        public ClModuleUU.eMode SetMode
        {
            // Averaging modes write CmdAverage and offset modes write CmdOffset, which raises that
            // command's NewSetting. Any other value changes neither command, but still sets
            // bNewSetting.
            set
            {
                switch (value)
                {
                    case ClModuleUU.eMode.AverageNormal:
                        CmdAverage.Command = "MN";
                        break;
                    case ClModuleUU.eMode.AverageA:
                        CmdAverage.Command = "MA";
                        break;
                    case ClModuleUU.eMode.AverageB:
                        CmdAverage.Command = "MA2";
                        break;
                    case ClModuleUU.eMode.OffsetNoComp:
                        CmdOffset.Command = "Y0";
                        break;
                    case ClModuleUU.eMode.OffsetCompensate:
                        CmdOffset.Command = "X";
                        break;
                }
                bNewSetting = true;
            }
        }

        public void Control()
        {
            string resp = "";
            string[] fields = new string[2];
            if (!bModulePresent)
            {
                return;
            }
            // After any mode change, both stored commands are sent, offset before averaging.
            if (bNewSetting)
            {
                SetCommand(CmdOffset);
                SetCommand(CmdAverage);
                bNewSetting = false;
            }
            SetCommandCond(ref CmdAverage);
            SetCommandCond(ref CmdOffset);
            // Changed shunts are written in the order A to D, and then a single EEPROM save
            // follows them all.
            if (ShuntA.NewGain | ShuntB.NewGain | ShuntC.NewGain | ShuntD.NewGain)
            {
                if (ShuntA.NewGain)
                {
                    ShuntA.SetShunt(Drv);
                }
                if (ShuntB.NewGain)
                {
                    ShuntB.SetShunt(Drv);
                }
                if (ShuntC.NewGain)
                {
                    ShuntC.SetShunt(Drv);
                }
                if (ShuntD.NewGain)
                {
                    ShuntD.SetShunt(Drv);
                }
                SafeParameterEEPROM();
            }
            // Cnt starts at 0, so the first read happens on the fifth call. After that, reset to 0
            // plus the increment below gives a read on every fourth call.
            if (Cnt == 4)
            {
                try
                {
                    // A reply with fewer than three fields, or a non-numeric one, throws, and all
                    // three values go back to -100.
                    Drv.ExecCmdPara("z\r", out fields);
                    Temp[0] = Conversions.ToDouble(fields[0]);
                    Temp[1] = Conversions.ToDouble(fields[1]);
                    Temp[2] = Conversions.ToDouble(fields[2]);
                    bNewTemps = true;
                }
                catch (Exception)
                {
                    Temp[0] = -100;
                    Temp[1] = -100;
                    Temp[2] = -100;
                }
                Cnt = 0;
            }
            Cnt += 1;
        }

        public void Wait4NewData()
        {
            string rec = "";
            int cnt = 0;
            // A limit of about 280 ms, measured with TickCount.
            int deadline = System.Environment.TickCount + 280;
            global::Peldetix.Library.SerialDriver.GALDAVIK_Responds respond;
            do
            {
                Drv.SendCmd(GALDAVIK_C_IU_NewDataRdy, "", true);
                System.Threading.Thread.Sleep(0);
                respond = Drv.RecData(out rec, 10, true);
                // Code 2 adds 1 and waits 5 ms, and code 15 adds 50. Four code-15 replies
                // therefore reach the 200 limit at once, while code-2 replies mostly end through
                // the time limit.
                switch (respond.Code)
                {
                    case 2:
                        cnt += 1;
                        System.Threading.Thread.Sleep(5);
                        break;
                    case 15:
                        cnt += 50;
                        break;
                }
            }
            while (!(deadline < System.Environment.TickCount | cnt >= 200 | respond.Code == 1));

            // The poll is logged once with its repeat count instead of once per try.
            global::Peldetix.Library.SerialDriver.Logging.TestLogModule(GALDAVIK_C_IU_NewDataRdy);
            if (global::Peldetix.Library.SerialDriver.Logging.bLogBinary)
            {
                global::Peldetix.Library.SerialDriver.Logging.LogCommand(GALDAVIK_C_IU_NewDataRdy, "");
                global::Peldetix.Library.SerialDriver.Logging.LogRespond(respond, "-(" + Conversions.ToString(cnt) + "x)");
            }

        }





        public void Query(ref ListBox lst)
        {
            if (bMakeQuery)
            {
                // Cleared before querying, so the list is filled only once per request.
                bMakeQuery = false;
                lst.Items.Clear();
                if (!bModulePresent)
                {
                    lst.Items.Add("Module not found");
                    return;
                }
                var queryItem = new ClModule.QueryItem(lst, Drv, Unit);
                queryItem.g("i", "i: ");
                queryItem.g("m", "m: ");
                queryItem.g("v1");
                queryItem.g("vb", "vb: ");
                queryItem.g("vc", "vc: ");
                queryItem.g("vn", "vn: ");
                queryItem.g("vp", "vp: ");
                queryItem.g("vt", "vt: ");
                queryItem.g("f", "f:  ");
                queryItem.g("t", "t:  ");
                queryItem.g("ga", "ga:  ");
                queryItem.g("gb", "gb:  ");
                queryItem.g("gc", "gc:  ");
                queryItem.g("gd", "gd:  ");
            }
        }


        /// <summary>
        /// Reads all four corrections, A to D. A shunt that does not reply is cleared and marked
        /// unused.
        /// </summary>
        public void QueryIUShunts()
        {
            string[] res = new string[2];
            int i = 0;
            do
            {
                ShuntABCD[i].QueryShunt(Drv);
                i += 1;
            }
            while (i <= 3);
        }

        /// <summary>
        /// Chooses the unit and the number of decimals from the magnitude. For example, 0.0015
        /// gives "1500.00 uA", 0.015 gives "15.0000 mA", 0.5 gives "500.00 mA" and 25 gives "25.000
        /// A". The decimal separator follows the current culture.
        /// </summary>
        public string FormatIx(ref double a)
        {
            double magnitude = Math.Abs(a);
            string result;
            if (magnitude < 0.002100d)
            {
                result = string.Format("{0:0.00} uA", a * 1000000d);
            }
            else if (magnitude < 0.021d)
            {
                result = string.Format("{0:0.0000} mA", a * 1000d);
            }
            else if (magnitude < 0.21d)
            {
                result = string.Format("{0:0.000} mA", a * 1000d);
            }
            else if (magnitude < 0.95d)
            {
                result = string.Format("{0:0.00} mA", a * 1000d);
            }
            else if (magnitude < 21d)
            {
                result = string.Format("{0:0.0000} A", a * 1d);
            }
            else
            {
                result = string.Format("{0:0.000} A", a);
            }
            return result;
        }

        public string FormatTemp(double temp)
        {
            // -100 or lower is the unknown marker and gives empty text.
            if (temp <= -100)
            {
                return "";
            }
            else
            {
                return temp.ToString("0.0");
            }
        }
        public string FormatTemp(int Ch)
        {
            // An index of 3 or more, beyond the three stored values, gives "x".
            if (Ch >= Temp.GetLength(0))
            {
                return "x";
            }
            if (Temp[Ch] <= -100d)
            {
                return "";
            }
            else
            {
                return Temp[Ch].ToString("0.00°");
            }
        }

        /// <summary>Ermittelt den WR-Typ</summary>
        /// <remarks>mit 'm6' Meter Konstante wird der WR Typ ermittelt</remarks>
        public eWRxxTypes DetectWRxxType()
        {
            string res = "";
            double meterConstant;
            // The default value is WR50, so a reply without a terminator also reports WR50. Only a
            // non-numeric reply gives WRUnkn.
            eWRxxTypes wr = default;
            try
            {
                if (Drv.ExecCmd(global::Peldetix.Library.SerialDriver.GALDAVIK_Module.ModPCU, "m6\r", out res).IfTerminator())
                {
                    meterConstant = Convert.ToDouble(res, System.Globalization.CultureInfo.InvariantCulture);
                    // For example, 120 gives WR100, 16 gives WR14 and 50 gives WR50.
                    if (meterConstant >= 100)
                    {
                        wr = eWRxxTypes.WR100;
                    }
                    else if (meterConstant <= 16)
                    {
                        wr = eWRxxTypes.WR14;
                    }
                    else
                    {
                        wr = eWRxxTypes.WR50;
                    }
                }
            }
            catch (Exception)
            {
                wr = eWRxxTypes.WRUnkn;
            }
            return wr;
        }


        /// <summary>Sichert die Shunts in EEPROM</summary>
        public global::Peldetix.Library.SerialDriver.GALDAVIK_Responds SafeParameterEEPROM()
        {
            // Control calls this after writing shunts, so the corrections are stored in the
            // module.
            return Drv.ExecCmd("Safe");
        }

        #endregion
    }
}
