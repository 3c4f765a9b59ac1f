/*
 * Describes the three terminal-naming standards, IEC, ANSI and AUS. Each one holds its transformer
 * combination table, winding names, terminal names and a format string. Callers pick a standard
 * through Get, either by enum or by position in All. They then use GetRelaisConf to expand a relay
 * code's Value into readable terminal names. The expansion replaces each terminal digit in the
 * Value through GetTermName and copies all other characters unchanged.
 */
using System;

namespace Peldetix.DataAdapter
{
	public class clStandard
	{
		public DataAdapter.Standards Id;
		public string Name;
		public string NameKurz;
		public ProfilTypes.TrafoCombinations[] TrafoTable;

		private string[] NameTerm;
		private string[] NameWS;
		private string[] RelaisConfig;

// ctors

		private clStandard(DataAdapter.Standards Id, string NameKurz, string Name, ProfilTypes.TrafoCombinations[] tab, string[] NameWS, string[] Nameterm, string[] rc)
		{
			this.Name = Name;
			this.NameKurz = NameKurz;
			this.Id = Id;
			this.TrafoTable = tab;
			this.NameWS = NameWS;
			this.RelaisConfig = rc;
			this.NameTerm = Nameterm;
		}
// static methods

		public static clStandard Get(DataAdapter.Standards s)
		{
			// Searches All in order and throws if no standard has the given Id.
			foreach (clStandard s2 in All)
			{
				if (s2.Id == s) return s2;
			}
			throw new Exception("Unknown Standard");
		}

		public static clStandard Get(int n)
		{
			try
			{
				// Returns the standard at position n of All, which is IEC at 0, ANSI at 1 and AUS
				// at 2. Any index outside the array yields null through the catch.
				return All[n];
			}
			catch
			{
				return null;
			}
		}
// public methods

		public ProfilTypes.TrafoCombinations FindTrafoCombination(ProfilTypes.strWindingCombi WSCombi)
		{
			// Returns the first entry whose WindingCombi equals the argument, or null when none
			// matches. GetTrafoCombination does the same search but throws instead.
			foreach (ProfilTypes.TrafoCombinations wtc in TrafoTable)
			{
				if (wtc.WindingCombi.Equals(WSCombi)) return wtc;
			}
			return null;
		}

		public string GetNameWs(DataAdapter.WS WS)
		{
			try
			{
				// Indexes the winding names by the numeric value of WS. A value past the end of
				// NameWS falls into the catch and yields an empty string.
				return NameWS[(int)WS];
			}
			catch
			{}
			return "";
		}

		public string GetRelaisConf(RelaisCombination RC)
		{
			return GetRelaisConf(RC.Prim) + ":" + GetRelaisConf(RC.Sec);
		}

		public string GetRelaisConf(RelaisCombination RC, char Ph)
		{
			// Moves both codes to phase Ph before naming them. An unlinked code returns null here,
			// and reading its Value then throws.
			return GetRelaisConf(RC.Prim.Phase(Ph)) + ":" + GetRelaisConf(RC.Sec.Phase(Ph));
		}

		public string GetRelaisConf(RelaisCombination RC, char Ph, DataAdapter.WS ws2)
		{
			// Names the secondary terminals with winding ws2 instead of the default secondary
			// winding.
			return GetRelaisConf(RC.Prim.Phase(Ph)) + ":" + GetRelaisConf(RC.Sec.Phase(Ph), ws2);
		}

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
			string result = string.Empty;
			// Replaces each terminal digit 0 to 3 with its standard-specific name and keeps dashes
			// and other characters. Under AUS, with winding name W, "1-2" becomes "WA-WB" for a
			// primary winding and "Wa-Wb" for the secondary.
			for (int i = 0; i < TerminalConfig.Length; i++)
			{
				if ("0123".IndexOf(TerminalConfig[i]) != -1)
				{
					result += GetTermName(TerminalConfig[i], WS);
				}
				else
				{
					result += TerminalConfig[i];
				}
			}
			return result;
		}

		public string GetRelaisConf(RelaisCodeHX RelCode, DataAdapter.WS WS)
		{
			return GetRelaisConf(RelCode.Value, WS);
		}

		public string GetTermName(char Term, DataAdapter.WS ws)
		{
			// The digit's position in "0123" is also the index into NameTerm, so terminal '0' maps
			// to the first name.
			int num = "0123".IndexOf(Term);
			if (num == -1) return "??";
			// The format receives the winding name as {0}, the terminal name as {1}, the digit as
			// {2} and, for the secondary winding only, the lower-cased terminal name as {3}. ANSI
			// and IEC use {0}{1}, so under IEC terminal '1' becomes the winding name followed by
			// "U".
			return string.Format(this.RelaisConfig[0], this.GetNameWs(ws), this.NameTerm[num], num, (ws == DataAdapter.WS.Secondary) ? this.NameTerm[num].ToLower() : this.NameTerm[num]);
		}

		public string GetTermNameANSI(DataAdapter.WS ws, byte Ph)
		{
			// Combines this standard's winding name with ANSI's terminal name. Unlike GetNameWs
			// there is no catch, so a ws or Ph outside the arrays throws IndexOutOfRangeException.
			return NameWS[(int)ws] + ANSI.NameTerm[(int)Ph];
		}

		public string GetTermNameAUS(DataAdapter.WS ws, byte Ph)
		{
			return NameWS[(int)ws] + AUS.NameTerm[(int)Ph];
		}

		public string GetTermNameIEC(DataAdapter.WS ws, byte Ph)
		{
			return NameWS[(int)ws] + IEC.NameTerm[(int)Ph];
		}

		public ProfilTypes.TrafoCombinations GetTrafoCombination(ProfilTypes.strWindingCombi WSCombi)
		{
			foreach (ProfilTypes.TrafoCombinations wtc in TrafoTable)
			{
				if (wtc.WindingCombi.Equals(WSCombi)) return wtc;
			}
			throw new Exception("No Valid Transformer Combination found");
		}

		public ProfilTypes.TrafoCombinations GetTrafoCombination(ProfilTypes.TrafoCombinations WSCombi)
		{
			foreach (ProfilTypes.TrafoCombinations wtc in TrafoTable)
			{
				// Matches on the WindingCombi of the given combination, so a combination from
				// another standard's table finds the entry in this standard with the same
				// windings.
				if (wtc.WindingCombi.Equals(WSCombi.WindingCombi)) return wtc;
			}
			throw new Exception("No Valid Transformer Combination found");
		}

		public override string ToString()
		{
			return NameKurz;
		}

		public string ToString(bool Kurz)
		{
			// Kurz set to true gives the short name and false gives the full name; ToString()
			// alone always gives the short name.
			if (!Kurz) return Name;
			return NameKurz;
		}
// static table

// ANSI
		public static clStandard ANSI = new clStandard(DataAdapter.Standards.ANSI, "ANSI", "ANSI",
			ProfilTypes.TrafoConstAnsi, new string[] { "", "H", "X", "Y", "Z", "x", "y", "z", "u", "v", },
			new string[] { "0", "1", "2", "3" },
			new string[] { "{0}{1}" });

// AUS
		public static clStandard AUS = new clStandard(DataAdapter.Standards.Australian, "AUS", "Australian",
			ProfilTypes.TrafoConstAus, new string[] { "", "", "", "3", "4", "5", "6", "7", "8", "9" },
			new string[] { "N", "A", "B", "C" },
			new string[] { "{0}{3}" });

// IEC
		public static clStandard IEC = new clStandard(DataAdapter.Standards.IEC, "IEC", "IEC",
			ProfilTypes.TrafoConstIEC, new string[] { "", "1", "2", "3", "4", "5", "6", "7", "8", "9", },
			new string[] { "N", "U", "V", "W" },
			new string[] { "{0}{1}" });

		/// <summary>
		/// Declared after the three standards, so it holds the built instances. Their order here
		/// fixes the indices used by Get(int).
		/// </summary>
		public static clStandard[] All = new clStandard[]
		{
			IEC, ANSI, AUS
		};
	}
}
