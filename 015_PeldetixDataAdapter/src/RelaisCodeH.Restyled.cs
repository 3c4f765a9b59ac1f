/*
 * Models relay codes as nodes of small rings, so that the code for one phase can be turned into
 * the matching code for another phase. RelaisCodeHX holds the code text, its terminal value and a
 * display name, plus a link to the next node. Its multi-argument constructors close a ring of two
 * or three nodes when the last member is built. RelaisCodeH adds four-character primary codes
 * whose positions stand for terminals 1, 2, 3 and 0. It also adds a static catalogue that must
 * keep its declaration order, because each ring-closing field needs its partners already
 * constructed.
 */
using System;
using Peldetix.DataAdapter;

namespace Peldetix.DataAdapter
{
	public class RelaisCodeHX
	{
		/// <summary>
		/// Code is the raw relay pattern, Value is the terminal text that clStandard.GetRelaisConf
		/// expands into terminal names, and Bez is the name returned by ToString.
		/// </summary>
		public string Code, Value, Bez;
		public RelaisCodeHX _Next;

		/// <summary>
		/// Requires each entry and its next two ring members to have codes of length Len, and
		/// requires three steps to lead back to the entry. Otherwise it throws with the entry's
		/// Bez. An entry without a Next fails with a NullReferenceException instead.
		/// </summary>
		public static void CheckCodes(RelaisCodeHX[] ArrCodes, int Len)
		{
			foreach (RelaisCodeHX RCx0 in ArrCodes)
			{
				if (   RCx0.Code.Length != Len
					|| RCx0.Next.Code.Length != Len
					|| RCx0.Next.Next.Code.Length != Len
					||  RCx0 != RCx0.Next.Next.Next)
				{
					throw new Exception(RCx0.Bez + " Wrong");
				}
			}
		}
// ctors
		public RelaisCodeHX()
		{
			Bez = string.Empty;
			Code = string.Empty;
			Value = string.Empty;
			_Next = null;
		}

		public RelaisCodeHX(string Code, string Value, string Bez)
		{
			this.Code = Code;
			this.Value = Value;
			// Leaves _Next null, so codes built this way are unlinked until a later constructor
			// links them.
			this.Bez = Bez;
		}

		/// <summary>
		/// Builds the ring this -&gt; Next -&gt; NextNext -&gt; this, overwriting any earlier links
		/// of both partners, which must not be null. For H3_H0 built from H1_H0 and H2_H0, the ring
		/// is H3_H0 -&gt; H1_H0 -&gt; H2_H0 -&gt; H3_H0.
		/// </summary>
		public RelaisCodeHX(string Code, string Value, string Bez, RelaisCodeHX Next, RelaisCodeHX NextNext)
			: this(Code, Value, Bez)
		{
			_Next = Next;
			_Next._Next = NextNext;
			_Next._Next._Next = this;
		}

		/// <summary>
		/// Builds a two-member ring, this -&gt; Next -&gt; this.
		/// </summary>
		public RelaisCodeHX(string Code, string Value, string Bez, RelaisCodeHX Next)
			: this(Code, Value, Bez)
		{
			_Next = Next;
			_Next._Next = this;
		}

// properties
		public RelaisCodeHX Next { get { return _Next; } }

// public methods
		public RelaisCodeHX Phase(char ph)
		{
			// 'B' steps one node and 'C' steps two. Any other character returns this node. An
			// unlinked code gives null for both 'B' and 'C'. In a two-member ring 'C' comes back
			// to the start, and a self-linked code returns itself for every phase.
			switch (ph)
			{
				case 'B':
					return Next;
				case 'C':
					if (Next == null) return null;
					return Next.Next;
				default:
					return this;
			}
		}

		public override string ToString()
		{
			return Bez;
		}
	}

	public class RelaisCodeH : RelaisCodeHX
	{
// Statics ----------------------------------------------------------------

		public static RelaisCodeH H1_H0 = new RelaisCodeH("1--0", "1-0", "H1-H0");
		public static RelaisCodeH H2_H0 = new RelaisCodeH("-1-0", "2-0", "H2-H0");
		/// <summary>
		/// Passing H1_H0 and H2_H0 closes their ring, so both must be declared above this line.
		/// Otherwise they would still be null when this initializer runs and the constructor would
		/// throw.
		/// </summary>
		public static RelaisCodeH H3_H0 = new RelaisCodeH("--10", "3-0", "H3-H0", H1_H0, H2_H0);
		public static RelaisCodeH H1_H2 = new RelaisCodeH("10--", "1-2", "H1_H2");
		public static RelaisCodeH H2_H3 = new RelaisCodeH("-10-", "2-3", "H2_H3");
		public static RelaisCodeH H3_H1 = new RelaisCodeH("0-1-", "3-1", "H3_H1", H1_H2, H2_H3);
		public static RelaisCodeH H1_H20 = new RelaisCodeH("10-0", "1-2", "H1_H20");
		public static RelaisCodeH H2_H30 = new RelaisCodeH("-100", "2-3", "H2_H30");
		public static RelaisCodeH H3_H10 = new RelaisCodeH("0-10", "3-1", "H3_H10", H1_H20, H2_H30);
		public static RelaisCodeH H1_H3 = new RelaisCodeH("1-0-", "1-3", "H1_H3");
		public static RelaisCodeH H2_H1 = new RelaisCodeH("01--", "2-1", "H2_H1");
		public static RelaisCodeH H3_H2 = new RelaisCodeH("-01-", "3-2", "H3_H2", H1_H3, H2_H1);
		public static RelaisCodeH H1_H30 = new RelaisCodeH("1-00", "1-30", "H1_H30");
		public static RelaisCodeH H2_H10 = new RelaisCodeH("01-0", "2-10", "H2_H10");
		public static RelaisCodeH H3_H20 = new RelaisCodeH("-010", "3-20", "H3_H20", H1_H30, H2_H10);
		public static RelaisCodeH H1_H23 = new RelaisCodeH("100-", "1-23", "H1_H23");
		public static RelaisCodeH H2_H31 = new RelaisCodeH("010-", "2-31", "H2_H31");
		public static RelaisCodeH H3_H12 = new RelaisCodeH("001-", "3-12", "H3_H12", H1_H23, H2_H31);
		public static RelaisCodeH H1_H230 = new RelaisCodeH("1000", "1-23", "H1_H230");
		public static RelaisCodeH H2_H310 = new RelaisCodeH("0100", "2-31", "H2_H310");
		public static RelaisCodeH H3_H120 = new RelaisCodeH("0010", "3-12", "H3_H120", H1_H230, H2_H310);

		public static RelaisCodeH H123_H0 = new RelaisCodeH("1110", "123-0", "H123_H0");
		public static RelaisCodeH H123_ = new RelaisCodeH("111-", "123", "H123_");

		/// <summary>
		/// HNull and HProt have empty Values and no Next, so Phase 'B' and 'C' return null for
		/// them.
		/// </summary>
		public static RelaisCodeH HNull = new RelaisCodeH("####", "", "null");
		public static RelaisCodeH HProt = new RelaisCodeH("----", "", "Prot");

		public static RelaisCodeH TT0_H1_H2 = new RelaisCodeH("10--", "1-2", "H1_H2");
		/// <summary>
		/// Each TT pair forms a two-member ring, so Phase 'C' from either member returns that same
		/// member.
		/// </summary>
		public static RelaisCodeH TT0_H3_H12 = new RelaisCodeH("001-", "3-12", "H3_H12", TT0_H1_H2);
		public static RelaisCodeH TT1_H1_H23 = new RelaisCodeH("100-", "1-23", "H1_H23");
		public static RelaisCodeH TT1_H3_H2 = new RelaisCodeH("-01-", "3-2", "H3_H2", TT1_H1_H23);
		public static RelaisCodeH TT11_H1_H23 = new RelaisCodeH("100-", "1-23", "H1_H23");
		public static RelaisCodeH TT11_H2_H3 = new RelaisCodeH("-10-", "2-3", "H2_H3", TT11_H1_H23);

		// Notbehelf für ErkDy-g-Prot beim HS-Satz 0
		public static RelaisCodeH H1_H0fix = new RelaisCodeH("1--0", "1-0", "H1_H0", true);

		/// <summary>
		/// Derives Value and Bez from a four-character code. Positions 0 to 3 stand for terminals
		/// 1, 2, 3 and 0. Positions holding '1' are listed before a dash and those holding '0'
		/// after it, and other characters are skipped, so "100-" gives "1-23". A code shorter than
		/// four characters throws IndexOutOfRangeException.
		/// </summary>
		public RelaisCodeH(string Code)
		{
			this.Code = Code;
			string Erg = "";
			if (Code[0] == '1') Erg += "1";
			if (Code[1] == '1') Erg += "2";
			if (Code[2] == '1') Erg += "3";
			if (Code[3] == '1') Erg += "0";
			Erg += "-";
			if (Code[0] == '0') Erg += "1";
			if (Code[1] == '0') Erg += "2";
			if (Code[2] == '0') Erg += "3";
			if (Code[3] == '0') Erg += "0";
			Value = Erg;
			Bez = Erg;
		}

		public RelaisCodeH(string Code, string Value, string Bez)
			: base(Code, Value, Bez)
		{}

		public RelaisCodeH(string Code, string Value, string Bez, RelaisCodeH Next)
			: base(Code, Value, Bez, Next)
		{}

		public RelaisCodeH(string Code, string Value, string Bez, bool self)
			: base(Code, Value, Bez)
		{
			// A self-link makes Phase return this same code for 'B' and 'C' as well.
			if (self) _Next = this;
		}

		public RelaisCodeH(string Code, string Value, string Bez, RelaisCodeH Next, RelaisCodeH NextNext)
			: base(Code, Value, Bez, Next, NextNext)
		{}

		/// <summary>
		/// Gives a typed view of the base link by casting. Code that calls through a RelaisCodeHX
		/// reference still reaches the base member.
		/// </summary>
		public new RelaisCodeH Next { get { return (RelaisCodeH)base.Next; } }

		public new RelaisCodeH Phase(char ph) { return (RelaisCodeH)base.Phase(ph); }
	}
}
