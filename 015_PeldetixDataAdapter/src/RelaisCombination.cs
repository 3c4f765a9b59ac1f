/*
 * Pairs a primary and a secondary relay code with a vector-group value. It can move both codes to
 * another phase together, or render them as relay-configuration text through a clStandard.
 */
namespace Peldetix.DataAdapter
{
	public class RelaisCombination
	{
		public ProfilTypes.VectorGroups Kennz;
		public RelaisCodeH Prim;
		public RelaisCodeX Sec;

// ctors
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

// public methods
		public RelaisCombination Phase(char ph)
		{
			// Builds a new combination rather than changing this one. Kennz is kept, and both
			// codes are stepped by the same phase letter, so an unlinked code becomes null.
			return new RelaisCombination(this.Kennz, this.Prim.Phase(ph), this.Sec.Phase(ph));
		}

		public override string ToString()
		{
			// Joins the two codes' Bez names, for example "H1_H23:X1_X20".
			return Prim.ToString() + ":" + Sec.ToString();
		}

		public string GetRelaisConf(clStandard std) { return std.GetRelaisConf(this); }

		public string GetRelaisConf(char Ph, clStandard std) { return std.GetRelaisConf(Phase(Ph)); }
	}
}
