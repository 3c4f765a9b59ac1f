/*
 * Defines ExCept, an exception base with the three usual constructors, and nested subclasses for
 * separate fault conditions, each with a fixed default message and the same three constructor
 * shapes. Every nested type derives directly from ExCept and not from another nested type, so a
 * catch for ExCept takes all of them while a catch for one nested type takes only that type.
 */
using System;

namespace Peldetix.Library.CTD
{
	/// <summary>
	/// Nested types are named through this class, as ExCept.ExcError. A catch for one of them must
	/// come before a catch for ExCept, since C# rejects a clause that an earlier one already
	/// covers.
	/// </summary>
	public class ExCept: Exception
	{
		public ExCept() {}
		public ExCept(string Bez) : base(Bez) {}
		public ExCept(string Bez, Exception e) : base (Bez, e) {}

		/// <summary>
		/// A caller may pass any string as the message, so code that needs to tell conditions apart
		/// has to test the type, not Message.
		/// </summary>
		public class ExcCalibAbort: ExCept {
			public ExcCalibAbort(): base("Calib Abort") {}
			public ExcCalibAbort(string s):base(s) {}
			/// <summary>
			/// Keeps the original exception as InnerException, so its type and stack trace stay
			/// available to the handler.
			/// </summary>
			public ExcCalibAbort(string s, System.Exception e): base(s,e){}
		}

		public class ExcCommLost : ExCept {
			public ExcCommLost() : base ("Comm Lost") {}
			public ExcCommLost(string s) : base(s) {}
			public ExcCommLost(string s, Exception e) : base(s,e){}
		}

		public class ExcError : ExCept {
			public ExcError() : base ("Error") {}
			public ExcError(string s) : base(s) {}
			public ExcError(string s, Exception e) : base(s,e){}
		}

		/// <summary>
		/// ExcResetMain, ExcResetOOC and ExcResetACS are unrelated siblings, so catching one reset
		/// type does not catch the other two.
		/// </summary>
		public class ExcResetMain: ExCept {
			public ExcResetMain() : base ("Reset Main") {}
			public ExcResetMain(string s) : base(s) {}
			public ExcResetMain(string s, System.Exception e): base(s,e){}
		}
		
		public class ExcResetOOC: ExCept {
			public ExcResetOOC() : base ("Reset OOC") {}
			public ExcResetOOC(string s) : base(s) {}
			public ExcResetOOC(string s, System.Exception e): base(s,e){}
		}

		public class ExcResetACS: ExCept {
			public ExcResetACS() : base ("Reset ACS") {}
			public ExcResetACS(string s) : base(s) {}
			public ExcResetACS(string s, System.Exception e): base(s,e){}
		}

		public class ExcOvercurrent: ExCept {
			public ExcOvercurrent() : base ("Overcurrent") {}
			public ExcOvercurrent(string s) : base(s) {}
			public ExcOvercurrent(string s, System.Exception e): base(s,e){}
		}
		
		public class ExcOverload: ExCept {
			public ExcOverload() : base ("Overload") {}
			public ExcOverload(string s) : base(s) {}
			public ExcOverload(string s, System.Exception e): base(s,e){}
		}

		public class ExcACSError: ExCept {
			public ExcACSError() : base ("ACS Error") {}
			public ExcACSError(string s) : base(s) {}
			public ExcACSError(string s, System.Exception e): base(s,e){}
		}

		public class ExcEmergenyPressed: ExCept {
			public ExcEmergenyPressed() : base ("Emergency Pressed") {}
			public ExcEmergenyPressed(string s) : base(s) {}
			public ExcEmergenyPressed(string s, System.Exception e): base(s,e){}
		}

		public class ExcHVGndOpen: ExCept {
			public ExcHVGndOpen() : base ("HVGnd Connection Open") {}
			public ExcHVGndOpen(string s) : base(s) {}
			public ExcHVGndOpen(string s, System.Exception e): base(s,e){}
		}

		public class ExcWrongParameter: ExCept {
			public ExcWrongParameter() : base ("Parameter Wrong") {}
			public ExcWrongParameter(string s) : base(s) {}
			public ExcWrongParameter(string s, System.Exception e): base(s,e){}
		}

		public class ExcSafteySwitch: ExCept {
			public ExcSafteySwitch() : base ("Safety Switch Open") {}
			public ExcSafteySwitch(string s) : base(s) {}
			public ExcSafteySwitch(string s, System.Exception e): base(s,e){}
		}
		public class ExcPsocReboot: ExCept {
			public ExcPsocReboot() : base ("PSOC Reboot") {}
			public ExcPsocReboot(string s) : base(s) {}
			public ExcPsocReboot(string s, System.Exception e): base(s,e){}
		}
		public class ExcTestSetup: ExCept {
			public ExcTestSetup() : base ("Check Test Setup") {}
			public ExcTestSetup(string s) : base(s) {}
			public ExcTestSetup(string s, System.Exception e): base(s,e){}
		}
		public class ExcFATAL: ExCept {
			public ExcFATAL() : base ("Fatal") {}
			public ExcFATAL(string s) : base(s) {}
			public ExcFATAL(string s, System.Exception e): base(s,e){}
		}
		public class ExcOverTempTrafo: ExCept {
			public ExcOverTempTrafo() : base ("Overtemp Trafo") {}
			public ExcOverTempTrafo(string s) : base(s) {}
			public ExcOverTempTrafo(string s, System.Exception e): base(s,e){}
		}

	}
}
