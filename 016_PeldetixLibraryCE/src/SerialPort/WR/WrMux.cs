/*
 * Models the four mux units A to D on the shared serial bus. Setting RelaisConfig stores a command
 * string and marks the unit pending and busy; the base-class CmdExecute turns it into a frame
 * through WRMuxCommand and sends it, then clears the busy flag, which the WaitUntilFinish methods
 * poll. The static CheckIntCode receives every interrupt byte, counts each unit's protect code
 * over short time windows and raises evtWRMuxProtect when protection as a whole starts or ends.
 * The cycle-handling part reads and confirms cleaning counters through the same command path.
 */
using System;
using System.Linq;

namespace Peldetix.Library.CE.SerialPort.WR
{
	public class WRMUX : WRMUXUnit
	{
		public delegate void delWRMuxProtected(WRMUX mux);

		static int NextTickAction=0;
		public static event delWRMuxProtected evtWRMuxProtect ;

		/// <summary>
		/// _ProtectCounter1 sums the current window's protect codes at 1000 each; _ProtectCounter2
		/// holds the previous window's sum.
		/// </summary>
		int _ProtectCounter1=0;
		int _ProtectCounter2=0;
		int _TicksLast = 0;

		public eAdrCmdWR IrqProtectActive;
		/// <summary>
		/// Unit reported at the last event, or a space when none was active.
		/// </summary>
		static char LastState = ' ';

	    public static WRMUX WrMux_A = new WRMUX('A', 0,eAdrCmdWR.MxA_Prot);
	    public static WRMUX WrMux_B = new WRMUX('B', 1,eAdrCmdWR.MxB_Prot);
	    public static WRMUX WrMux_C = new WRMUX('C', 2,eAdrCmdWR.MxC_Prot);
	    public static WRMUX WrMux_D = new WRMUX('D', 3,eAdrCmdWR.MxD_Prot);
		public string LastRelConfig = string.Empty;

		/// <summary>
		/// Accepts upper- and lower-case letters, the digits 1 to 4 and the raw values 1 to 4;
		/// anything else gives null.
		/// </summary>
		public static WRMUX Get(char A)
		{
			switch (A)
			{
				case 'A': case 'a': case '1': case (char)1: return WRMUX.WrMux_A;
				case 'B': case 'b': case '2': case (char)2: return WRMUX.WrMux_B;
				case 'C': case 'c': case '3': case (char)3: return WRMUX.WrMux_C;
				case 'D': case 'd': case '4': case (char)4: return WRMUX.WrMux_D;
				default: return null;
			}
		}

		/// <summary>
		/// Called for every received interrupt byte; each mux counts its own protect code.
		/// </summary>
		public static void CheckIntCode(eAdrCmdWR b)
		{
			int ticks = Environment.TickCount;
			bool reset = false;
			if (ticks > NextTickAction)
			{
				reset = true;
				NextTickAction = ticks + 100;
			}
			WrMux_A.CheckProtect(b, reset);
			WrMux_B.CheckProtect(b, reset);
			WrMux_C.CheckProtect(b, reset);
			WrMux_D.CheckProtect(b, reset);

			char active = ' ';
			// The first unit in A to D order with protection active is the one reported.
			for (char c = 'A'; c <= 'D'; c++)
			{
				if (Get(c).ProtectActiv)
				{
					active = c;
					break;
				}
			}
			// Fires only when the set goes from no active unit to some, or back; a switch from one
			// active unit to another raises nothing. When protection ends, active is a space, so
			// the handler receives null from Get.
			if (char.IsLetter(active) != char.IsLetter(LastState))
			{
				LastState = active;
				if (evtWRMuxProtect != null)
					evtWRMuxProtect(Get(active));
			}
		}

		public static void DebugReport(WRMUX mux)
		{
		}

		public static string AllActiveWrMux()
		{
			string s = string.Empty;
			s = s + (WrMux_A.ProtectActiv ? 'A' : ' ');
			s = s + (WrMux_B.ProtectActiv ? 'B' : ' ');
			s = s + (WrMux_C.ProtectActiv ? 'C' : ' ');
			s = s + (WrMux_D.ProtectActiv ? 'D' : ' ');
			return s;
		}

		/// <summary>
		/// s is the bus address; for s = 2 the base gives SndAdr 0xC2, so CmdQueryLastCmd becomes
		/// 0xC2, 'A', CR.
		/// </summary>
		private WRMUX(char a, byte s, eAdrCmdWR AdrMuxProtect) : base(a, s)
		{
			ExecTimeOut = 250;
			CmdQueryLastCmd = new byte[3];
			CmdQueryLastCmd[0] = SndAdr;
			CmdQueryLastCmd[1] = (byte)'A';
			CmdQueryLastCmd[2] = Term;
			IrqProtectActive = AdrMuxProtect;
		}

		/// <summary>
		/// Bypass ist angefordert, Messungen sollen ausgelassen werden.
		/// </summary>
		public bool isBypass
		{
			// Depends on LastRelConfig, which only T, R, X and Z commands update.
			get { return LastRelConfig.StartsWith("T"); }
		}

		/// <summary>
		/// The code is counted before the time check, so the byte that ends a window of at least
		/// 100 ms is still counted in that window.
		/// </summary>
		public void CheckProtect(eAdrCmdWR b, bool Reset)
		{
            if (b == IrqProtectActive) 
                _ProtectCounter1 += 1000;
            
            int ticks = Environment.TickCount;
			int deltatt = ticks - _TicksLast;
			if (deltatt < 100) return;
			_TicksLast = ticks;
			// Needs four protect codes across the last two windows: 2 + 2 gives 4000 > 3000 and
			// sets active, while 3 codes give 3000 and clear it. The evaluation only happens when
			// a byte arrives.
			this.ProtectActiv = (this._ProtectCounter1 + _ProtectCounter2) > 3000;
			_ProtectCounter2 = _ProtectCounter1;
			_ProtectCounter1 = 0;
		}

	    private bool _ProtectActiv;
		public bool ProtectActiv
	    {
		    get { return _ProtectActiv; }
		    private set { _ProtectActiv = value; }
	    }
        
        /// <summary>
        /// Relay states tracked from the M1x commands sent through RelaisConfig.
        /// </summary>
        public bool Rel10 = false;
        public bool Rel11 = false;
        public bool Rel12 = false;
        public bool Rel13 = false;

        public string _RelaisConfig = string.Empty;
		public string RelaisConfig
		{
			set
			{
				// Only commands starting with T, R, X or Z are remembered in LastRelConfig;
				// others, such as C or M, are sent but not kept there.
				if (value.Length > 0 && (value[0] == 'T' || value[0] == 'R' || value[0] == 'X' || value[0]== 'Z')) LastRelConfig = value;
                // An M1x,0 prefix turns a flag off and M1x,9999 turns it on; other M values leave
                // the flags unchanged.
                if (value.StartsWith("M10,0")) Rel10 = false;
                if (value.StartsWith("M11,0")) Rel11 = false;
                if (value.StartsWith("M12,0")) Rel12 = false;
                if (value.StartsWith("M13,0")) Rel13 = false;
                
                if (value.StartsWith("M10,9999")) Rel10 = true;
                if (value.StartsWith("M11,9999")) Rel11 = true;
                if (value.StartsWith("M12,9999")) Rel12 = true;
                if (value.StartsWith("M13,9999")) Rel13 = true;        
              
                // Marking the unit pending and busy is what makes the next CmdExecute send
                // _RelaisConfig.
                this.SomeThingToDo = true;
				this.boolWorking = true;
				this._RelaisConfig = value;
            }
            get
            {
                return this._RelaisConfig;
            }
		}

		/// <summary>
		/// Sleeps first and then polls every 10 ms until CmdExecute clears boolWorking; after 101
		/// polls, about one second, it gives up and returns false.
		/// </summary>
		public bool WaitUntilFinish()
		{
			int i = 0;
			do
			{
				System.Threading.Thread.Sleep(10);
				i++;
				if (i > 100) return false;
			}
			while (this.boolWorking == true);
			return this.boolResultOK;
		}

        public bool WaitUntilFinish(out string Resp)
        {
            int i = 0;
            do
            {
                System.Threading.Thread.Sleep(10);
                i++;
                if (i > 100) {Resp = ""; return false;}
            }
            while (this.boolWorking == true);
            // sbInBuffer holds the reply text CmdExecute collected, including its error texts.
            Resp = sbInBuffer.ToString();
            return this.boolResultOK;
        }

	    #region Zyklen Handling

        public struct MuxCyclesStatus
        {
            public bool Valid;
            public int CyclesAtLastCleaning;
            public int ActualCycles;
            public int NumOfCleaningCycles;
            public DateTime LastCleaning;
            public override string ToString()
            {
                return String.Format("{0},{1},{2},{3}",
                    CyclesAtLastCleaning, ActualCycles,NumOfCleaningCycles,LastCleaning.ToString("dd.MM.yyyy"));
            }

            /// <summary>
            /// Fields arrive as actual cycles, cycles at last cleaning, days since the base day,
            /// cleaning count. A missing field or a non-number leaves Valid false, with fields
            /// parsed before it already set. Example: "1200,1000,8000,5" gives ActualCycles 1200,
            /// CyclesAtLastCleaning 1000, NumOfCleaningCycles 5 and LastCleaning 8000 days after
            /// the base day.
            /// </summary>
            public void Parse(string s)
            {
                Valid = false;
                try 
	            {
                    string[] split = s.Split(',');
                    CyclesAtLastCleaning = Convert.ToInt32( split[1]);
                    ActualCycles = Convert.ToInt32(split[0]);
                    NumOfCleaningCycles = Convert.ToInt32(split[3]);
                    TimeSpan dt = new TimeSpan(Convert.ToInt32(split[2]), 0,0,0);
                    LastCleaning = new DateTime(2000, 1, 1) + dt;
                    Valid = true;
	            }
	            catch 
	            {

                }
            }

            /// <summary>
            /// Anzahl Tage seit dem 01.01.2000
            /// </summary>
            public int NumOfDays()
            {
                TimeSpan dt = DateTime.Now.Date - new DateTime(2000, 1, 1);
                // Never below 2, even for a clock set before the base day.
                return Math.Max(2,dt.Days);
            }

            public bool CheckCleaning()
            {
                if (Valid)
                {
                    // Due when the parsed record is valid and more than 60 days have passed since
                    // LastCleaning; an invalid record never reports due.
                    if ((DateTime.Now - LastCleaning).TotalDays > 60.0)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

	    public MuxCyclesStatus MuxCycles = new MuxCyclesStatus();

        /// <summary>
        /// Sends the "C" command and parses the reply; if the wait fails, the returned status is
        /// new and Valid stays false.
        /// </summary>
        public MuxCyclesStatus QueryMuxCycles()
        {
            this.RelaisConfig = "C";
            MuxCycles = new MuxCyclesStatus();
            string Resp;
         
            if (WaitUntilFinish(out Resp))
            {
                MuxCycles.Parse(Resp);
            }
            return MuxCycles;
        }
        public byte[] CmdQueryLastCmd;
        
        public void MuxCleanStart(bool SenseSide, int n)
        {
            // For SenseSide true and n = 3 the command is "B3,1"; false gives "P3,1".
            this.RelaisConfig = String.Format("{0}{1},{2}",SenseSide ? 'B':'P', n, 1);
         	WaitUntilFinish();
        }
        public void MuxCleanConfirm(bool SenseSide, int n)
        {
			// Same frame as MuxCleanStart, but with today's day number from NumOfDays in place of
			// 1.
			this.RelaisConfig = String.Format("{0}{1},{2}", SenseSide ? 'B' : 'P', n, MuxCycles.NumOfDays());
			WaitUntilFinish();
        }

		#endregion
		
		public override byte[] WRMuxCommand
		{
			get
			{
				// Frame is SndAdr, the config characters and Term; for mux A and "C" it is 0xC0,
				// 'C', 0x0D. With an empty config the loop is skipped, i stays 0 and the frame is
				// SndAdr, Term.
				byte[] cmd = new byte[this._RelaisConfig.Length+2];
				int i = 0;
				cmd[i] = SndAdr;

				for (i = 0; i < this._RelaisConfig.Length; i++)
				{
					cmd[i + 1] = (byte)this._RelaisConfig[i];
				}
				cmd[i + 1] = Term;
				return cmd;
			}
		}
	}
}
