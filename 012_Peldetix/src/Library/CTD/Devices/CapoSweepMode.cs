/*
 * Maps sweep-mode text to enum values and back; aliases share numbers, so ToString(Trafo) gives
 * "Multi".
 */
namespace Peldetix.Library.CTD.Devices
{
	public class CapoSweepMode
	{
		public enum eCapoSweepMode
		{
			single = 0, cont=1, multi=2, fsweep=3, usweep=4, iexci = 5, multi_fsweep=6, multi_usweep = 7,
			// Namen der Firmware (Druck, Anzeige, Auswahl) fuer dieselben Arten
			Trafo = multi, multifreq = multi, currexci = iexci, IExciYN = iexci,
			fSweep = fsweep, SWEEPF = fsweep, uSweep = usweep, SWEEPU = usweep,
			fSweepN = multi_fsweep, SWEEPFA = multi_fsweep, uSweepN = multi_usweep, SWEEPUA = multi_usweep
		}
		/// <summary>
		/// Lowercases first; null or empty means single. Exact names win; otherwise "usw" anywhere
		/// gives multi_usweep, checked before "fsw", and all other text falls back to cont. E.g. "3
		/// Fsw" becomes "3 fsw", matches no case and yields multi_fsweep, while "fsw" alone yields
		/// fsweep.
		/// </summary>
		public static eCapoSweepMode Parse(string mode)
		{
			if (string.IsNullOrEmpty(mode)) return eCapoSweepMode.single;
			eCapoSweepMode ret;
			var mm = mode.ToLower();
			switch (mm)
			{
			case "multi":
				ret = eCapoSweepMode.multi;
				break;
			case "fsw":
			case "f sweep":
				ret = eCapoSweepMode.fsweep;
				break;
			case "usw":
			case "u sweep":
				ret = eCapoSweepMode.usweep;
				break;
			case "single":
				ret = eCapoSweepMode.single;
				break;
			case "iexci":
				ret = eCapoSweepMode.iexci;
				break;
			case "cont":
				ret = eCapoSweepMode.cont;
				break;
			default:
				if (mm.Contains("usw")) return eCapoSweepMode.multi_usweep;
				if (mm.Contains("fsw")) return eCapoSweepMode.multi_fsweep;
				ret = eCapoSweepMode.cont;
				break;
			}
			return ret;
		}
		public static string ToString(eCapoSweepMode mode)
		{
			switch (mode)
			{
			case eCapoSweepMode.usweep:
				return "U sweep";
			case eCapoSweepMode.fsweep:
				return "f sweep";
			case eCapoSweepMode.multi:
				return "Multi";
			case eCapoSweepMode.single:
				return "Single";
			case eCapoSweepMode.iexci:
				return "Iexci";
			case eCapoSweepMode.cont:
				return "Cont";
			case eCapoSweepMode.multi_usweep :
				// Both multi variants return a format template with a {0} placeholder, not
				// finished text.
				return "{0} Usw";
			case eCapoSweepMode.multi_fsweep :
				return "{0} Fsw";
			default:
				return "?";
			}
		}
	}
}
