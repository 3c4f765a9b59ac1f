/*
 * Tracks the safety state of the three units A, B and C from interrupt code bytes that the serial
 * reader passes in one at a time through AllCheckIntCode. Each instance keeps a short history of
 * its recent codes, so its state changes only after repeated identical codes and its lock flag
 * only after repeated lock codes. A unit falls back to unknown when a byte arrives more than 400
 * ms after its last state code. Every change calls OnWRStateChange, which folds the states of the
 * other units into one global state and raises evtWRxxStateChange. OwnAdress selects the local
 * unit, whose state is copied from OwnState and sent out by WROwnStateString.
 */
using System;
using Peldetix.Library.CE.SerialPort.WR;

namespace Peldetix.Library.CE.SerialPort.WR
{
    public class WRxx
    {
    	#region Fields
		public char Adr;
		public eAdrCmdWR AdrIntSafe;
		public eAdrCmdWR AdrIntUnsafe;
		public eAdrCmdWR AdrIntProtect;
   		public eAdrCmdWR AdrIntTR;
   		public eAdrCmdWR AdrIntEmerg;
        public eAdrCmdWR AdrLock;
        /// <summary>
        /// Cd_1 is the previous and Cd_2 the one before that among this unit's state codes; a new
        /// state is accepted only when both equal the incoming code.
        /// </summary>
        private eAdrCmdWR Cd_2;
        private eAdrCmdWR Cd_1;
        /// <summary>
        /// Environment.TickCount at this unit's last state code, the reference point for the 400 ms
        /// timeout.
        /// </summary>
        private int LastContactTicks;
        /// <summary>
        /// LockCmd notes a lock code seen since the last state code, and LockCmd_1 the same flag
        /// for the window before it.
        /// </summary>
        private bool LockCmd;
        private bool LockCmd_1;
    	#endregion
    	#region static Fields
        /// <summary>
        /// Last combined state passed to the event; a new combination is reported only when it
        /// differs from this one.
        /// </summary>
        private static WrAtosState LastGlobalATOSState = new WrAtosState(eWrAtosState.ATOSUnkn, false);
        /// <summary>
        /// Unit that last lowered the combined state; it keeps its old value in a pass where no
        /// unit lowers it.
        /// </summary>
        private static char LastGlobalATOS =' ';

        public static WRxx WRA = new WRxx('A', eAdrCmdWR.WrA_safe, eAdrCmdWR.WrA_unsafe, eAdrCmdWR.WrA_Prot, eAdrCmdWR.WrA_TR,eAdrCmdWR.WrA_Emerg, eAdrCmdWR.WrA_LockBC);
        public static WRxx WRB = new WRxx('B', eAdrCmdWR.WrB_safe, eAdrCmdWR.WrB_unsafe, eAdrCmdWR.WrB_Prot, eAdrCmdWR.WrB_TR, eAdrCmdWR.WrB_Emerg, eAdrCmdWR.WrB_LockC);
        public static WRxx WRC = new WRxx('C', eAdrCmdWR.WrC_safe, eAdrCmdWR.WrC_unsafe, eAdrCmdWR.WrC_Prot, eAdrCmdWR.WrC_TR,  eAdrCmdWR.WrC_Emerg, eAdrCmdWR.ndef);
        /// <summary>
        /// AllCheckIntCode and OnWRStateChange walk this array in A, B, C order.
        /// </summary>
        public static WRxx[] AllWR = new WRxx[3] { WRA, WRB, WRC };

        /// <summary>
        /// State of the local unit; CheckIntCode copies it into OwnWR.AtosState and
        /// WROwnStateString encodes it.
        /// </summary>
        public static WrAtosState OwnState;

    	#endregion

    	#region Properties
        public WrAtosState AtosState { get; set; }
    	#endregion

		#region Konstruktor
        /// <summary>
        /// Private, so WRA, WRB and WRC are the only instances, each bound to its own set of codes.
        /// </summary>
        private WRxx(char a, eAdrCmdWR AdrSafe, eAdrCmdWR AdrUnsafe, eAdrCmdWR AdrProtect, eAdrCmdWR AdrTR, eAdrCmdWR AdrEmerg, eAdrCmdWR AdrLock)
        {
            Adr = a;
            AdrIntSafe = AdrSafe;
            AdrIntUnsafe = AdrUnsafe;
            AdrIntProtect = AdrProtect;
            AdrIntTR = AdrTR;
            AdrIntEmerg = AdrEmerg;
            this.AdrLock = AdrLock;
            AtosState = new WrAtosState(eWrAtosState.ATOSUnkn, false);
        }

        [System.Diagnostics.Conditional("DEBUG")]
        public static void DebugReport(char wr, WrAtosState state)
        {
        }
        #endregion

        public delegate void delWRxxState(char wr,WrAtosState state, WrAtosState Oldstate);
        /// <summary>
        /// Receives the unit that last lowered the combined state, the new combined state and the
        /// previous one.
        /// </summary>
        public static event delWRxxState evtWRxxStateChange ;
        /// <summary>
        /// Runs for every received byte on each of the three units, so one byte can change several
        /// of them.
        /// </summary>
        private void CheckIntCode(eAdrCmdWR b)
        {
            // The lock flag is noted before any branch, so a lock byte that arrives just before a
            // state byte counts for that state byte.
            if (AdrLock != 0 && b != 0 && b == AdrLock)
            {// LockCmd = true wenn ein Lock Kommando empfangen wurde.
                LockCmd = true;
            }
            
            // The local unit takes no state from the bus. When OwnWR is null, OwnAdress is a
            // space, so no unit matches here.
            if (this.Adr == OwnAdress)
            {
                AtosState = OwnState;
            }
            else
            {
                bool bStateChanged = false;
                if (b == AdrIntProtect || b == AdrIntSafe || b == AdrIntTR || b == AdrIntUnsafe || b == AdrIntEmerg)
                {
                    // Interrupt kommt vom WR x
                    WrAtosState st = AtosState;

				    // nur auf korrekt empfangen Interrupt reagieren
				    if (Cd_1 == Cd_2 && Cd_1 == b) 
				    {
					    // Reached only when the same code arrived three times in a row for this
					    // unit, e.g. safe, safe, safe; a sequence such as safe, TR, safe leaves
					    // Cd_1 at TR and needs a fresh run of three.
					    if (b == AdrIntProtect) st.State = eWrAtosState.ATOSprotected;
					    else if (b == AdrIntSafe) st.State = eWrAtosState.ATOSsafe;
					    else if (b == AdrIntTR) st.State = eWrAtosState.ATOSTR;
					    else if (b == AdrIntUnsafe) st.State = eWrAtosState.ATOSunsafe;
					    else st.State = eWrAtosState.ATOSEmergency;
                    }
                    
                    // Lock nur aktivieren wenn b2 und b1 !=0
                    if (LockCmd_1 & LockCmd)
                    {
                        // Set when a lock code came before this state code and before the previous
                        // one, as in the interleaved lock, state, lock, state frame from
                        // WROwnStateString.
                        st.Locked = true;
                    }
                    // Lock nur löschen wenn b2 und b1 ==0
                    else if (!LockCmd && !LockCmd_1) 
                    { 
                        // Cleared only after two state codes with no lock code before either; a
                        // mixed pair keeps the previous Locked value.
                        st.Locked = false;
                    }
                    // This state code closes the current lock window, which becomes the previous
                    // one.
                    LockCmd_1 = LockCmd;
                    LockCmd = false;

                    // Compares State and Locked through the struct's == operator.
                    if (st != this.AtosState)
                    {
                        AtosState = st;
                        OnWRStateChange();
                    }
                    // The history shifts after the three-in-a-row test, so the test always sees
                    // the two codes received before this one.
                    Cd_2 = Cd_1;
                    Cd_1 = b;
                    LastContactTicks = Environment.TickCount;
                }
                else
                {
                    // Any other byte runs the timeout: a unit in a known state becomes unknown and
                    // unlocked when more than 400 ms passed since its last state code. Clearing
                    // Cd_1 forces a new run of three codes before a state is accepted again.
                    int t2 = Environment.TickCount - LastContactTicks;
				    if (AtosState.State != eWrAtosState.ATOSUnkn && t2 > 400) 
				    {
					    Cd_1 = eAdrCmdWR.ndef;
					    AtosState = new WrAtosState(eWrAtosState.ATOSUnkn, false);
					    OnWRStateChange();
				    }
                }
             }
        }

        /// <summary>
        /// Starts from safe and keeps the lowest enum value among the other units, so an unknown
        /// unit (5) never lowers the result. Example with own unit B: A unsafe and C TR give unsafe
        /// with LastGlobalATOS 'A', and Locked comes from A alone.
        /// </summary>
        public static void OnWRStateChange()
        {
            WrAtosState nstate = new WrAtosState(eWrAtosState.ATOSsafe, false); 
            foreach (WRxx wrx in WRxx.AllWR)
            {
                if (!(WRxx.OwnWR != null && wrx.Adr == WRxx.OwnWR.Adr))
                {
                    if (wrx.AtosState.State < nstate.State )
                    {
                        nstate.State = wrx.AtosState.State;
                        LastGlobalATOS = wrx.Adr;
                    }
                    // funktioniert nur wenn OwnWR.Adr = bAck Adresse
                    if (wrx.Adr < WRxx.OwnAdress)
                    {
                        // When no own unit is set, OwnAdress is a space, which is below every
                        // letter, so no lock flag is collected.
                        nstate.Locked |= wrx.AtosState.Locked;
                    }
                }
            }
            if (WRxx.LastGlobalATOSState != nstate)
            {
                // The event fires only on a real change and before LastGlobalATOSState is updated,
                // so handlers receive the old state as the third argument.
                if (evtWRxxStateChange != null)
                    evtWRxxStateChange(LastGlobalATOS, nstate, WRxx.LastGlobalATOSState);

                WRxx.LastGlobalATOSState = nstate;
            }
        }


		/// <summary>
		/// Accepts only upper-case A, B and C; any other character gives null, so assigning it to
		/// OwnAdress clears OwnWR.
		/// </summary>
		public static WRxx Get(char Adr)
		{
			if (Adr == 'A') return WRxx.WRA;
			else if (Adr == 'B') return WRxx.WRB;
			else if (Adr == 'C') return WRxx.WRC;
			else return null;
		}
        #region static Methods

        /// <summary>
        /// Entry point for each received interrupt byte; each of the three units evaluates it.
        /// </summary>
        public static void AllCheckIntCode(eAdrCmdWR b)
        {
            foreach (WRxx wrx in WRxx.AllWR)
            {
                wrx.CheckIntCode(b);
            }
        }


        /// <summary>
        /// OwnWR our own WR (The WR the MasterBittelino is connected to)
        /// </summary>
		static WRxx _OwnWR;
        /// <summary>
        /// WR Adr which is Master for the next sens cycle 
        /// </summary>
        public static  WRxx OwnWR
        {
            get { return WRxx._OwnWR; }
            private set { WRxx._OwnWR = value; }
        }

        /// <summary>
        /// LockAllOtherWR means, that all other WR should be locked
        /// </summary>
		static bool _LockAllOtherWR ;

        public static bool LockAllOtherWR
        {
            get { return WRxx._LockAllOtherWR; }
            set { WRxx._LockAllOtherWR = value; }
        }

		/// <summary>
		/// Reads a space when no own unit is set; setting it looks up the instance through Get.
		/// </summary>
		public static char OwnAdress
		{
			get 
			{
				if (WRxx.OwnWR == null) return ' ';
                return WRxx.OwnWR.Adr;
			}
			set 
			{
                WRxx.OwnWR = WRxx.Get(value);
			}
		}

        /// <summary>
        /// Countdown that WROwnStateString uses to throttle messages.
        /// </summary>
        static int Cnt=0;
        
        static byte[] NullBuffer = new byte[0];
        static int t0;
        /// <summary>
        /// Wird Aufgerufen um einem WR den state seines Eigentümers zu mittzuteilen
        /// </summary>
		public static byte[] WROwnStateString()
        {
            // If the own unit is not WRA, nothing is sent while WRA's state is unknown. As WRA,
            // with WRB unknown, the countdown runs from 30 to 0 returning empty frames; the next
            // call passes with Cnt at -1 and resets it to 30, so one call in 31 sends. Once WRB is
            // known, every call sends.
            if (WRxx.OwnWR != WRxx.WRA)
            {
                if (WRA.AtosState.State == eWrAtosState.ATOSUnkn) return NullBuffer;
            }
            else
            {
                if (WRxx.WRB.AtosState.State == eWrAtosState.ATOSUnkn)
                {
                    if (Cnt-- > 0) return NullBuffer;

                }
                Cnt = 30;
            }

            // keine OwnWR nachricht senden
            if (WRxx.OwnWR == null) return NullBuffer;

			eAdrCmdWR b;
			
            // Maps the local state to the own unit's code; unknown state sends nothing.
            switch (OwnState.State)
			{
                case eWrAtosState.ATOSprotected: b = WRxx.OwnWR.AdrIntProtect; break; // Not for WR-A
                case eWrAtosState.ATOSsafe: b = WRxx.OwnWR.AdrIntSafe; break;
                case eWrAtosState.ATOSTR: b = WRxx.OwnWR.AdrIntTR; break; // Not for WR-A
                case eWrAtosState.ATOSunsafe: b = WRxx.OwnWR.AdrIntUnsafe; break; // No action
                case eWrAtosState.ATOSEmergency: b = WRxx.OwnWR.AdrIntEmerg; break; // No action
				default: return NullBuffer;
			}

            byte[] trBuffer;
            
            // noch ein Kommando für alle anderen WRs senden ?
            if (WRxx.LockAllOtherWR)
            {
                // With a lock code the frame interleaves lock and state three times, so on the
                // receiver each state byte follows a lock byte and Locked is set from the second
                // state byte on.
                if (WRxx.OwnWR.AdrLock != 0)
                {
					// Lockcommand plus akt. State
					trBuffer = new byte[6];
					trBuffer[0] = trBuffer[2] = trBuffer[4] = (byte)WRxx.OwnWR.AdrLock;
					trBuffer[1] = trBuffer[3] = trBuffer[5] = (byte)b;
				}
				else
				{
					// nur akt. State
					trBuffer = new byte[3];
					// Three identical bytes meet the receiver's three-in-a-row rule in
					// CheckIntCode.
					trBuffer[0] = trBuffer[1] = trBuffer[2] = (byte)b;
				}
            }
            else
            {
				// nur akt. State
				trBuffer = new byte[3];
				// Three identical bytes meet the receiver's three-in-a-row rule in CheckIntCode.
				trBuffer[0] = trBuffer[1] = trBuffer[2] = (byte)b;
			}
			t0 = Environment.TickCount;
			return trBuffer;
		}
        #endregion
        public override string ToString()
        {
            return String.Format("WR{0},{1}", Adr, AtosState);  
        }

        /// <summary>
        /// == and != compare State and Locked; Equals and GetHashCode keep the default value-type
        /// behavior.
        /// </summary>
        public struct WrAtosState
        {
            public eWrAtosState State;
            public bool Locked;

            public WrAtosState(eWrAtosState st, bool locked)
            {
                State = st; Locked = locked;
            }

            public override string ToString()
            {
                return String.Format("{0}:{1}", State.ToString(),Locked ? "Lock" : "");
            }

            public override int GetHashCode()
            {
                return base.GetHashCode();
            }

            public override bool Equals(object obj)
            {
                return base.Equals(obj);
            }

            public static bool operator ==(WrAtosState a, WrAtosState b)
            {
                return a.State == b.State && a.Locked == b.Locked;
            }
            public static bool operator !=(WrAtosState a, WrAtosState b)
            {
                return !(a==b);
            }
        }

        /// <summary>
        /// Numeric order serves as severity in OnWRStateChange: lower is more severe, ATOSUnkn is
        /// highest. The aliases share the same values as the names they mirror.
        /// </summary>
        public enum eWrAtosState 
	    {
            ATOSEmergency = 0,
            ATOSprotected = 1,
            ATOSunsafe = 2,
            ATOSTR = 3,
            ATOSsafe = 4,
            ATOSUnkn = 5,

            // Namen der WR50-Firmware für dieselben Zustände: StandBy = bereit und sicher,
            // Locking = ein Gerät misst (TR) und sperrt die anderen, Protecting = geschützt,
            // ProtectingOther = ein anderes Gerät hat Not-Aus ausgelöst.
            StandBy = ATOSsafe,
            Locking = ATOSTR,
            Protecting = ATOSprotected,
            ProtectingOther = ATOSEmergency,
            Unsafe = ATOSunsafe,
            Unknown = ATOSUnkn
        }

	}
}
