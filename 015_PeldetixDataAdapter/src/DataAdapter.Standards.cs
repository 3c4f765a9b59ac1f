/*
 * Holds the naming rules for the IEC, ANSI and Australian standards, built once as three fixed
 * instances in the static constructor. Each instance has a table of transformer combinations,
 * winding prefixes indexed by (int)WS, terminal names indexed by the terminal digits '0' to '3',
 * and a format string. GetRelaisConf turns a relay code string into terminal labels by replacing
 * each digit 0 to 3 with the result of GetTermName, which fills that format string with the
 * winding prefix and terminal name. RelaisCombination pairs a primary H code with a secondary X
 * code and a vector group, and renders them as "prim:sec" through a chosen standard.
 */
using System;
using Peldetix.DataAdapter.Misc;

namespace Peldetix.DataAdapter
{
	//The Standard Class represents a set of settings 
	//related to one global standard (e.g. IEC, ANSI) 
	//. Instances of this standard type will then be converted to a set of
	//Classes to deal with Trafo-Types, Markings and Relais Configurations.
	public class clStandard
	{
		public DataAdapter.Standards Id;
		public string Name, NameKurz;
		public ProfilTypes.TrafoCombinations[] TrafoTable;
		/// <summary>
		/// NameWS has ten entries against eleven WS values, so WS.Denary has no prefix. NameTerm is
		/// indexed by the position of a terminal digit in "0123". Only RelaisConfig[0] is ever
		/// read.
		/// </summary>
		private string[] NameTerm, NameWS, RelaisConfig;

		/// <summary>
		/// Private, so the three static instances below are the only instances that can exist.
		/// </summary>
		private clStandard(DataAdapter.Standards Id, string NameKurz, string Name, ProfilTypes.TrafoCombinations[] tab, string[] NameWS, string[] Nameterm, string[] rc)
		{
			this.Name = Name;
			this.NameKurz = NameKurz;
			this.Id = Id;
			TrafoTable = tab;
			this.NameWS = NameWS;
			RelaisConfig = rc;
			NameTerm = Nameterm;
		}

        static public clStandard[] All;
        static public clStandard IEC, ANSI, AUS;

        /// <summary>
        /// Worked labels: IEC, terminal '1', Primary gives "{0}{1}" with "1" and "U", i.e. "1U".
        /// ANSI, terminal '2', Secondary gives "X2". AUS uses "{0}{3}" with an empty prefix, so
        /// Primary '1' gives "A" and Secondary '1' gives lower-case "a".
        /// </summary>
        static clStandard()
        {
			ANSI = new clStandard(DataAdapter.Standards.ANSI, "ANSI", "ANSI",
				ProfilTypes.TrafoConstAnsi, new string[] { "", "H", "X", "Y", "Z", "x", "y", "z", "u", "v" },
                new string[] { "0", "1", "2", "3" }, new string[] { "{0}{1}" });

			AUS = new clStandard(DataAdapter.Standards.Australian, "AUS", "Australian",
				ProfilTypes.TrafoConstAus, new string[] { "", "", "", "3", "4", "5", "6", "7", "8", "9" },
                new string[] { "N", "A", "B", "C" }, new string[] { "{0}{3}" });

			IEC = new clStandard(DataAdapter.Standards.IEC, "IEC", "IEC",
				ProfilTypes.TrafoConstIEC, new string[] { "", "1", "2", "3", "4", "5", "6", "7", "8", "9" },
                new string[] { "N", "U", "V", "W" }, new string[] { "{0}{1}" });

            // The array order must stay aligned with the Standards enum values, because Get(int)
            // indexes it directly.
            All = new clStandard[] {  IEC, ANSI, AUS  };
        }

        static public clStandard Get(DataAdapter.Standards s)
        {
            foreach (clStandard t in All)
                if (t.Id == s) return t;
            // Only reached if a Standards value has no instance in All.
            throw new Exception("Unknown Standard");
        }

        static public clStandard Get(int n)
        {
            try
            {
                // Any out-of-range index, negative ones included, returns null instead of
                // throwing.
                return All[n];
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Returns null when there is no match, while GetTrafoCombination throws for the same case.
        /// </summary>
        public ProfilTypes.TrafoCombinations FindTrafoCombination(ProfilTypes.strWindingCombi WSCombi)
        {
            foreach (ProfilTypes.TrafoCombinations tc in TrafoTable)
            {
                if (tc.WindingCombi.Equals(WSCombi))
                {
                    return tc;
                }
            }
            return null;
        }
		public string GetNameWs(DataAdapter.WS WS)
		{
			try
			{
				// An index outside NameWS, such as WS.Denary, gives an empty prefix instead of an
				// error.
				return NameWS[(int)WS];
			}
			catch { }

			return string.Empty;
		}
		public string GetRelaisConf(RelaisCombination RC) { return GetRelaisConf(RC.Prim) + ":" + GetRelaisConf(RC.Sec); }
		public string GetRelaisConf(RelaisCombination RC, char Ph) { return GetRelaisConf(RC.Prim.Phase(Ph)) + ":" + GetRelaisConf(RC.Sec.Phase(Ph)); }
		/// <summary>
		/// Uses ws2 as the winding for the secondary side in place of the default Secondary used by
		/// the other overloads.
		/// </summary>
		public string GetRelaisConf(RelaisCombination RC, char Ph, DataAdapter.WS ws2) { return GetRelaisConf(RC.Prim.Phase(Ph)) + ":" + GetRelaisConf((RelaisCodeHX)RC.Sec.Phase(Ph), ws2); }

        public string GetRelaisConf(RelaisCodeH RelCode)
        {
            return GetRelaisConf(RelCode, DataAdapter.WS.Primary);
        }
        public string GetRelaisConf(RelaisCodeX RelCode)
        {
            return GetRelaisConf(RelCode, DataAdapter.WS.Secondary);
        }

		public string GetRelaisConf(string TerminalConfig, DataAdapter.WS WS)
		{
			string rc = string.Empty;
			for (int i = 0; i < TerminalConfig.Length; i++)
			{
				// Example for IEC with Primary: "1-2" becomes "1U-1V"; the hyphen is copied
				// unchanged.
				if ("0123".IndexOf(TerminalConfig[i]) != -1) rc += GetTermName(TerminalConfig[i], WS);
				else rc = rc + TerminalConfig[i];
			}
			return rc;
		}
		public string GetRelaisConf(RelaisCodeHX RelCode, DataAdapter.WS WS)
		{
			return GetRelaisConf(RelCode.Value, WS);
		}
		public string GetTermName(char Term, DataAdapter.WS ws)
		{
			int pi = "0123".IndexOf(Term);
			// Only reachable from direct calls, since GetRelaisConf passes nothing but the digits
			// 0 to 3.
			if (pi == -1) return "??";
			// The fourth argument is lower-cased only for WS.Secondary, which is what makes AUS
			// secondary labels lower case.
			return string.Format(RelaisConfig[0], GetNameWs(ws), NameTerm[pi], pi, (ws == DataAdapter.WS.Secondary) ? NameTerm[pi].ToLower() : NameTerm[pi]);
		}
		/// <summary>
		/// The winding prefix comes from this instance, while the terminal name always comes from
		/// the named standard. Ph indexes NameTerm directly, so only 0 to 3 are valid.
		/// </summary>
		public string GetTermNameANSI(DataAdapter.WS ws, byte Ph) { return NameWS[(int)ws] + ANSI.NameTerm[Ph]; }
		public string GetTermNameAUS(DataAdapter.WS ws, byte Ph) { return NameWS[(int)ws] + AUS.NameTerm[Ph]; }
		public string GetTermNameIEC(DataAdapter.WS ws, byte Ph) { return NameWS[(int)ws] + IEC.NameTerm[Ph]; }
		public ProfilTypes.TrafoCombinations GetTrafoCombination(ProfilTypes.strWindingCombi WSCombi)
		{
			foreach (ProfilTypes.TrafoCombinations tc in TrafoTable)
			{
				if (tc.WindingCombi.Equals(WSCombi))
				{
					return tc;
				}
			}
			// Throws instead of returning null when no table entry has an equal WindingCombi.
			throw new Exception("No Valid Transformer Combination found");
		}
		public ProfilTypes.TrafoCombinations GetTrafoCombination(ProfilTypes.TrafoCombinations WSCombi)
		{
			foreach (ProfilTypes.TrafoCombinations tc in TrafoTable)
			{
				if (tc.WindingCombi.Equals(WSCombi.WindingCombi))
				{
					return tc;
				}
			}
			throw new Exception("No Valid Transformer Combination found");
		}
		public override string ToString()
		{
			return NameKurz;
		}
		public string ToString(bool Kurz)
		{
			return Kurz ? NameKurz : Name;
		}
	}

	//The Relais Combintion class stands for any reltionship between the Designator H and X in
	//any Standard.
	public class RelaisCombination
	{
		public ProfilTypes.VectorGroups Kennz;
		public RelaisCodeH Prim;
		public RelaisCodeX Sec;

		/// <summary>
		/// The integer is converted through ProfilTypes.VectorGroups.Get before it is stored.
		/// </summary>
		public RelaisCombination(int Kennz, RelaisCodeH Prim, RelaisCodeX Sec)
		{
			this.Kennz = ProfilTypes.VectorGroups.Get(Kennz);
			this.Prim = Prim;
			this.Sec = Sec;
		}
		public RelaisCombination(ProfilTypes.VectorGroups Kennz, RelaisCodeH Prim, RelaisCodeX Sec)
		{
			this.Kennz = Kennz;
			this.Prim = Prim;
			this.Sec = Sec;
		}
		/// <summary>
		/// Builds a new combination for one phase; this instance is left unchanged.
		/// </summary>
		public RelaisCombination Phase(char ph) { return new RelaisCombination(Kennz, Prim.Phase(ph), Sec.Phase(ph)); }
		public override string ToString()
		{
			return Prim.ToString() + ":" + Sec.ToString();
		}

		public string GetRelaisConf(clStandard std)
		{
			return std.GetRelaisConf(this);
		}

		public string GetRelaisConf(char Ph, clStandard std)
		{
			return std.GetRelaisConf(this.Phase(Ph));
		}
    }
}
