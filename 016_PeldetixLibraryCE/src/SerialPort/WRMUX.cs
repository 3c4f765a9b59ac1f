/*
 * Represents up to four units, A to D, each a fixed static instance built on WRMUXUnit. A command
 * is issued by assigning RelaisConfig, which updates the flags Rel10 to Rel13 and marks the unit
 * busy. WRMuxCommand frames the command as the address byte, the command text and byte 13. Callers
 * then poll with WaitUntilFinish until boolWorking clears or about one second passes, and read the
 * answer from sbInBuffer. Cycle counters are queried and parsed into MuxCyclesStatus, which also
 * decides when a cleaning is due.
 */
using Peldetix.Library.CE.SerialPort;
using System;
using Peldetix.Library.CE.SerialPort;
using System.IO.Ports;
using System.Threading;

namespace Peldetix.Library.CE.SerialPort
{
    public class WRMUX : WRMUXUnit
    {

        /// <summary>
        /// The private constructor limits the class to these four instances, numbered 0 to 3 in the
        /// second argument.
        /// </summary>
        public static WRMUX WrMux_A = new WRMUX('A', 0);
        public static WRMUX WrMux_B = new WRMUX('B', 1);
        public static WRMUX WrMux_C = new WRMUX('C', 2);
        public static WRMUX WrMux_D = new WRMUX('D', 3);

        public byte[] CmdQueryLastCmd;

        public string LastRelConfig = string.Empty;
        public string _RelaisConfig = string.Empty;
        public bool Rel10, Rel11, Rel12, Rel13;

        /// <summary>
        /// These units use an ExecTimeOut of 250. CmdQueryLastCmd is the address byte, 'A' and byte
        /// 13.
        /// </summary>
        private WRMUX(char a, byte s) : base(a, s)
        {
            this.ExecTimeOut = 250;

            this.CmdQueryLastCmd = new byte[3];
            this.CmdQueryLastCmd[0] = SndAdr;
            this.CmdQueryLastCmd[1] = (byte)'A';
            this.CmdQueryLastCmd[2] = 13;
        }

        #region Contact

        public string RelaisConfig
        {
            get { return _RelaisConfig; }
            set
            {
                // A null value throws on Length. Commands starting with T, R, X or Z are
                // remembered in LastRelConfig.
                if (value.Length > 0)
                    if (value[0] == 'T' || value[0] == 'R' || value[0] == 'X' || value[0] == 'Z')
                        LastRelConfig = value;
                // The flags follow prefix matches only: "M10,0…" clears Rel10 and "M10,9999…" sets
                // it, while any other text leaves the flags as they are.
                if (value.StartsWith("M10,0"))
                    Rel10 = false;
                if (value.StartsWith("M11,0"))
                    Rel11 = false;
                if (value.StartsWith("M12,0"))
                    Rel12 = false;
                if (value.StartsWith("M13,0"))
                    Rel13 = false;

                if (value.StartsWith("M10,9999"))
                    Rel10 = true;
                if (value.StartsWith("M11,9999"))
                    Rel11 = true;
                if (value.StartsWith("M12,9999"))
                    Rel12 = true;
                if (value.StartsWith("M13,9999"))
                    Rel13 = true;

                // Every assignment marks the unit busy, even one that repeats the current value;
                // WaitUntilFinish waits for boolWorking to go false again.
                SomeThingToDo = true;
                boolWorking = true;
                _RelaisConfig = value;
            }
        }

        #endregion

        /// <summary>
        /// Accepts the control characters 1 to 4, the digits 1 to 4 and upper- or lower-case A to
        /// D. Anything else returns null, so callers must check the result.
        /// </summary>
        public static WRMUX Get(char A)
        {
            switch (A)
            {
                case '\x01':
                case '1':
                case 'A':
                case 'a':
                    return WrMux_A;

                case '\x02':
                case '2':
                case 'B':
                case 'b':
                    return WrMux_B;

                case '\x03':
                case '3':
                case 'C':
                case 'c':
                    return WrMux_C;

                case '\x04':
                case '4':
                case 'D':
                case 'd':
                    return WrMux_D;
            }
            return null;


        }

        /// <summary>
        /// Sleeps 10 ms before each check, so it always waits at least 10 ms. It gives up with
        /// false after 101 sleeps, about one second; otherwise it returns boolResultOK.
        /// </summary>
        public bool WaitUntilFinish()
        {
            int Cnt;

            Cnt = 0;
            do
            {
                Thread.Sleep(10);
                Cnt++;
                if (Cnt > 100)
                    return false;
            }
            while (boolWorking);

            return boolResultOK;
        }

        /// <summary>
        /// Same wait as above. On timeout Resp is empty; otherwise it holds the text in sbInBuffer.
        /// </summary>
        public bool WaitUntilFinish(out string Resp)
        {
            int Cnt;

            Cnt = 0;
            do
            {
                Thread.Sleep(10);
                Cnt++;
                if (Cnt > 100)
                {
                    Resp = "";
                    return false;
                }
            }
            while (boolWorking);

            Resp = sbInBuffer.ToString();
            return boolResultOK;
        }

        public struct MuxCyclesStatus
        {
            public bool Valid;
            public int CyclesAtLastCleaning;
            public int ActualCycles;
            public int NumOfCleaningCycles;
            public DateTime LastCleaning;

            /// <summary>
            /// Writes cycles at last cleaning, actual cycles, the number of cleanings, and the date
            /// as day.month.year.
            /// </summary>
            public override string ToString()
            {
                return string.Format("{0},{1},{2},{3}", CyclesAtLastCleaning, ActualCycles, NumOfCleaningCycles, LastCleaning.ToString("dd.MM.yyyy"));
            }

            /// <summary>
            /// Expects at least four comma-separated integers, in this order: actual cycles, cycles
            /// at last cleaning, days from the base date to the last cleaning, and number of
            /// cleanings. Any missing or non-numeric field leaves Valid false. Example:
            /// "120,5000,8000,3" gives ActualCycles 120 and NumOfCleaningCycles 3.
            /// </summary>
            public void Parse(string s)
            {
                Valid = false;
                try
                {
                    string[] values = s.Split(',');
                    CyclesAtLastCleaning = Convert.ToInt32(values[1]);
                    ActualCycles = Convert.ToInt32(values[0]);
                    NumOfCleaningCycles = Convert.ToInt32(values[3]);
                    TimeSpan dt = new TimeSpan(Convert.ToInt32(values[2]), 0, 0, 0);
                    LastCleaning = new DateTime(2000, 1, 1) + dt;
                    Valid = true;
                }
                catch
                {
                    //ignore
                }
            }
            /// <summary>
            /// Days from the base date to today, never below 2; MuxCleanConfirm sends this value as
            /// its last field.
            /// </summary>
            public int NumOfDays()
            {
                TimeSpan dt = DateTime.Now.Date - new DateTime(2000, 1, 1);
                return Math.Max(2, dt.Days);

            }
            /// <summary>
            /// The else binds to the inner if, so the result is true only for valid data with more
            /// than 365 days since the last cleaning or more than 10000 actual cycles.
            /// </summary>
            public bool CheckCleaning()
            {
                if (Valid)
                    if ((DateTime.Now - LastCleaning).TotalDays > 365.0)
                    {
                        return true;
                    }
                    else if (ActualCycles > 10000)
                    {
                        return true;
                    }
                return false;

            }
        }
        public WRMUX.MuxCyclesStatus MuxCycles = new WRMUX.MuxCyclesStatus();

        /// <summary>
        /// Sends "C", resets MuxCycles and parses the reply only when the wait succeeds; on timeout
        /// or failure the returned status has Valid false.
        /// </summary>
        public WRMUX.MuxCyclesStatus QueryMuxCycles()
        {
            RelaisConfig = "C";
            MuxCycles = new MuxCyclesStatus();
            string strMuxCycles;
            if (WaitUntilFinish(out strMuxCycles))
            {
                MuxCycles.Parse(strMuxCycles);
            }
            return MuxCycles;

        }

        public void MuxCleanStart(bool SenseSide, int n)
        {
            // Example: SenseSide true and n 2 give "B2,1".
            RelaisConfig = string.Format("{0}{1},{2}", SenseSide ? 'B' : 'P', n, 1);
            WaitUntilFinish();
        }
        public void MuxCleanConfirm(bool SenseSide, int n)
        {
            // Same frame, but with today's day count from NumOfDays as the last field instead of
            // 1.
            RelaisConfig = string.Format("{0}{1},{2}", SenseSide ? 'B' : 'P', n, MuxCycles.NumOfDays());
            WaitUntilFinish();
        }

        public override byte[] WRMuxCommand
        {
            get
            {
                // The frame is the address byte, each command character as one byte (its low 8
                // bits), then byte 13. After the loop n equals the text length, so n + 1 is the
                // last slot. Example: "C" gives three bytes, and an empty command gives two.
                byte[] bufOut;
                bufOut = new byte[_RelaisConfig.Length + 2];

                int n;

                n = 0;
                bufOut[n] = SndAdr;
                for (n = 0; n < _RelaisConfig.Length; n++)
                    bufOut[n + 1] = (byte)_RelaisConfig[n];

                bufOut[n + 1] = 13;

                return bufOut;
            }
        }
    }
}
