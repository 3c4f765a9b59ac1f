/*
 * Defines a fixed catalogue of search descriptions. Each one pairs a search kind, a numeric code
 * and a flux profile with a table of RelaisCombination entries. The relay tables are built first
 * as static arrays of primary RelaisCodeH and secondary RelaisCodeX codes. They are then wrapped
 * in static Kennzahlsuche instances that refer to those arrays. C# runs static field initializers
 * in textual order, so every table must stay above the instance that uses it. CheckTable lets a
 * caller confirm this for the first instance.
 */
using System;

namespace Peldetix.DataAdapter
{
	public class Kennzahlsuche
	{
		/// <summary>
		/// Holds candidate relay settings for this search. The constructor stores the array it is
		/// given, so the instances below share the static tables rather than owning copies.
		/// </summary>
		public RelaisCombination[] RCTab;
		public eSuche SuchTyp;
		/// <summary>
		/// Holds the identifier given at construction. In the static catalogue it runs from 100 to
		/// 113. Codes 111 and 112 are each given to two instances and 108 is not used, so a Code
		/// alone does not single out one instance.
		/// </summary>
		public int Code;
		public ProfilTypes.eFlux Flux;

		/// <summary>
		/// Each later member is an alias with the same underlying value as an earlier one: Min
		/// equals MinRatio, Max equals MaxRatio, Fix equals SignOnly and ByAngle equals TRex.
		/// Comparisons therefore match whichever of the two names is used.
		/// </summary>
		public enum eSuche
		{
			MinRatio,
			MaxRatio,
			SignOnly,
			TRex,
			// Namen, unter denen Peldetix.Library.TR die Suchtypen abfragt
			Min = MinRatio,
			Max = MaxRatio,
			Fix = SignOnly,
			ByAngle = TRex
		}

// ctors
		public Kennzahlsuche(eSuche _suchtyp, RelaisCombination[] rctab, int cd, bool diffSign, ProfilTypes.eFlux _flux)
		{
			RCTab = rctab;
			SuchTyp = _suchtyp;
			Code = cd;
			Flux = _flux;
		}

// public methods
		public override string ToString()
		{
			// Returns the array's own ToString, which for a .NET array is its type name, so every
			// instance yields the same text.
			return RCTab.ToString();
		}

// statics
		public static RelaisCombination[] KZS_RC_YN_yn = new RelaisCombination[]
		{
			new RelaisCombination( 0, RelaisCodeH.H1_H23, RelaisCodeX.X1_X0),
			new RelaisCombination( 8, RelaisCodeH.H1_H23, RelaisCodeX.X2_X0),
			new RelaisCombination( 4, RelaisCodeH.H1_H23, RelaisCodeX.X3_X0)
		};

		/// <summary>
		/// Like the table above, each entry passes an integer to VectorGroups.Get and pairs it with
		/// a primary and a secondary code. Most tables hold three entries whose integers differ by
		/// 4, listed as 0, 8, 4 or 1, 5, 9 as written.
		/// </summary>
		public static RelaisCombination[] KZS_RC_Y__y_ = new RelaisCombination[]
		{
			new RelaisCombination( 0, RelaisCodeH.H1_H2, RelaisCodeX.X1_X2Op),
			new RelaisCombination( 8, RelaisCodeH.H1_H2, RelaisCodeX.X2_X3Op),
			new RelaisCombination( 4, RelaisCodeH.H1_H2, RelaisCodeX.X3_X1Op)
		};

		/// <summary>
		/// The integers run 1, 5, 9 while the secondary codes run X1, X3, X2. Each secondary code
		/// is a different member of the X3_X0 ring.
		/// </summary>
		public static RelaisCombination[] KZS_RC_D__yn = new RelaisCombination[]
		{
			new RelaisCombination( 1, RelaisCodeH.H1_H3, RelaisCodeX.X1_X0),
			new RelaisCombination( 5, RelaisCodeH.H1_H3, RelaisCodeX.X3_X0),
			new RelaisCombination( 9, RelaisCodeH.H1_H3, RelaisCodeX.X2_X0)
		};

		public static RelaisCombination[] KZS_RC_D__y_ = new RelaisCombination[]
		{
			new RelaisCombination( 1, RelaisCodeH.H1_H23, RelaisCodeX.X1_X20),
			new RelaisCombination( 5, RelaisCodeH.H1_H23, RelaisCodeX.X3_X10),
			new RelaisCombination( 9, RelaisCodeH.H1_H23, RelaisCodeX.X2_X30)
		};

		public static RelaisCombination[] KZS_RC_D__d_ = new RelaisCombination[]
		{
			new RelaisCombination( 0, RelaisCodeH.H1_H3, RelaisCodeX.X1_X30),
			new RelaisCombination( 4, RelaisCodeH.H1_H3, RelaisCodeX.X3_X20),
			new RelaisCombination( 8, RelaisCodeH.H1_H3, RelaisCodeX.X2_X10)
		};

		public static RelaisCombination[] KZS_RC_YN_d_ = new RelaisCombination[]
		{
			new RelaisCombination( 1, RelaisCodeH.H1_H0, RelaisCodeX.X1_X20),
			new RelaisCombination( 5, RelaisCodeH.H1_H0, RelaisCodeX.X3_X10),
			new RelaisCombination( 9, RelaisCodeH.H1_H0, RelaisCodeX.X2_X30)
		};

		public static RelaisCombination[] KZS_RC_Y__d_ = new RelaisCombination[]
		{
			new RelaisCombination( 1, RelaisCodeH.H1_H23, RelaisCodeX.X1_X20),
			new RelaisCombination( 5, RelaisCodeH.H1_H23, RelaisCodeX.X3_X10),
			new RelaisCombination( 9, RelaisCodeH.H1_H23, RelaisCodeX.X2_X30)
		};

		/// <summary>
		/// Holds a single entry, used below by the only SignOnly search.
		/// </summary>
		public static RelaisCombination[] KZS_RC_S__s_ = new RelaisCombination[]
		{
			new RelaisCombination( 0, RelaisCodeH.H1_H0, RelaisCodeX.X1_X0)
		};

		public static RelaisCombination[] KZS_RC_D__z_ = new RelaisCombination[]
		{
			new RelaisCombination( 0, RelaisCodeH.H1_H23, RelaisCodeX.X1_X230),
			new RelaisCombination( 4, RelaisCodeH.H1_H23, RelaisCodeX.X3_X120),
			new RelaisCombination( 8, RelaisCodeH.H1_H23, RelaisCodeX.X2_X310)
		};

		/// <summary>
		/// Has the same entries as KZS_RC_D__y_, KZS_RC_Y__d_, KZS_RC_Z__yn and KZS_RC_Zn_yn, but
		/// is a separate array, so editing one of these tables leaves the others unchanged.
		/// </summary>
		public static RelaisCombination[] KZS_RC_Y__z_ = new RelaisCombination[]
		{
			new RelaisCombination( 1, RelaisCodeH.H1_H23, RelaisCodeX.X1_X20),
			new RelaisCombination( 5, RelaisCodeH.H1_H23, RelaisCodeX.X3_X10),
			new RelaisCombination( 9, RelaisCodeH.H1_H23, RelaisCodeX.X2_X30)
		};

		public static RelaisCombination[] KZS_RC_Z__yn = new RelaisCombination[]
		{
			new RelaisCombination( 1, RelaisCodeH.H1_H23, RelaisCodeX.X1_X20),
			new RelaisCombination( 5, RelaisCodeH.H1_H23, RelaisCodeX.X3_X10),
			new RelaisCombination( 9, RelaisCodeH.H1_H23, RelaisCodeX.X2_X30)
		};

		public static RelaisCombination[] KZS_RC_Zn_yn = new RelaisCombination[]
		{
			new RelaisCombination(1, RelaisCodeH.H1_H23, RelaisCodeX.X1_X20),
			new RelaisCombination(5, RelaisCodeH.H1_H23, RelaisCodeX.X3_X10),
			new RelaisCombination(9, RelaisCodeH.H1_H23, RelaisCodeX.X2_X30)
		};

		public static RelaisCombination[] KZS_RC_Z__d_ = new RelaisCombination[]
		{
			new RelaisCombination( 0, RelaisCodeH.H1_H2, RelaisCodeX.X1_X20),
			new RelaisCombination( 4, RelaisCodeH.H1_H2, RelaisCodeX.X3_X10),
			new RelaisCombination( 8, RelaisCodeH.H1_H2, RelaisCodeX.X2_X30)
		};

		/// <summary>
		/// Unlike the other three-entry tables, the secondary codes here start at X3 and end at X1.
		/// </summary>
		public static RelaisCombination[] KZS_RC_Zn_d_ = new RelaisCombination[]
		{
			new RelaisCombination(0, RelaisCodeH.H1_H23, RelaisCodeX.X3_X20),
			new RelaisCombination(4, RelaisCodeH.H1_H23, RelaisCodeX.X2_X10),
			new RelaisCombination(8, RelaisCodeH.H1_H23, RelaisCodeX.X1_X30)
		};		

		/// <summary>
		/// Holds a single entry, used below by the only TRex search.
		/// </summary>
		public static RelaisCombination[] KZS_RC_3P_3p = new RelaisCombination[]
		{
			new RelaisCombination(0, RelaisCodeH.H1_H0, RelaisCodeX.X1_X3Op)
		};

		public static void CheckTable()
		{
			// Throws when the first catalogue instance was built before its table had been
			// assigned. This happens if a table field is moved below the instance that uses it.
			if (KZS_YN_yn.RCTab == null) throw new Exception("RCTab ist null, refactoring ??");
		}

		/// <summary>
		/// Each instance is declared after every table, so its RCTab argument is already set when
		/// this initializer runs.
		/// </summary>
		public static Kennzahlsuche KZS_YN_yn = new Kennzahlsuche(Kennzahlsuche.eSuche.MinRatio, KZS_RC_YN_yn, 100, false, ProfilTypes.eFlux._1P_0M5_0M5_);

		public static Kennzahlsuche KZS_Y__y_ = new Kennzahlsuche(Kennzahlsuche.eSuche.MinRatio, KZS_RC_Y__y_, 101, false, ProfilTypes.eFlux._1P_0M5_0M5_);

		public static Kennzahlsuche KZS_D__yn = new Kennzahlsuche(Kennzahlsuche.eSuche.MinRatio, KZS_RC_D__yn, 102, false, ProfilTypes.eFlux._1P_x_x);

		public static Kennzahlsuche KZS_D__y_ = new Kennzahlsuche(Kennzahlsuche.eSuche.MinRatio, KZS_RC_D__y_, 103, false, ProfilTypes.eFlux._1P_1M_0);

		public static Kennzahlsuche KZS_D__d_ = new Kennzahlsuche(Kennzahlsuche.eSuche.MinRatio, KZS_RC_D__d_, 104, false, ProfilTypes.eFlux._1P_0M5_0M5_);

		public static Kennzahlsuche KZS_YN_d_ = new Kennzahlsuche(Kennzahlsuche.eSuche.MinRatio, KZS_RC_YN_d_, 105, false, ProfilTypes.eFlux._1P_x_x);

		public static Kennzahlsuche KZS_Y__d_ = new Kennzahlsuche(Kennzahlsuche.eSuche.MinRatio, KZS_RC_Y__d_, 106, false, ProfilTypes.eFlux._1P_0M5_0M5_);

		/// <summary>
		/// This is the only SignOnly search; it uses the single-entry table KZS_RC_S__s_.
		/// </summary>
		public static Kennzahlsuche KZS_S__s_ = new Kennzahlsuche(Kennzahlsuche.eSuche.SignOnly, KZS_RC_S__s_, 107, false, ProfilTypes.eFlux._1P_1M);

		public static Kennzahlsuche KZS_D__z_ = new Kennzahlsuche(Kennzahlsuche.eSuche.MinRatio, KZS_RC_D__z_, 109, false, ProfilTypes.eFlux._1P_1M_0);

		public static Kennzahlsuche KZS_Y__z_ = new Kennzahlsuche(Kennzahlsuche.eSuche.MinRatio, KZS_RC_Y__z_, 110, false, ProfilTypes.eFlux._1P_1M_0);

		public static Kennzahlsuche KZS_Z__yn = new Kennzahlsuche(Kennzahlsuche.eSuche.MinRatio, KZS_RC_Z__yn, 111, false, ProfilTypes.eFlux._1P_1M_0);

		/// <summary>
		/// Shares Code 111 with KZS_Z__yn, and their tables hold equal entries.
		/// </summary>
		public static Kennzahlsuche KZS_Zn_yn = new Kennzahlsuche(Kennzahlsuche.eSuche.MinRatio, KZS_RC_Zn_yn, 111, false, ProfilTypes.eFlux._1P_1M_0);

		public static Kennzahlsuche KZS_Z__d_ = new Kennzahlsuche(Kennzahlsuche.eSuche.MinRatio, KZS_RC_Z__d_, 112, false, ProfilTypes.eFlux._1P_0M5_0M5_);

		/// <summary>
		/// This is the only MaxRatio search, and it shares Code 112 with KZS_Z__d_.
		/// </summary>
		public static Kennzahlsuche KZS_Zn_d_ = new Kennzahlsuche(Kennzahlsuche.eSuche.MaxRatio, KZS_RC_Zn_d_, 112, false, ProfilTypes.eFlux._1P_1M_0);

		/// <summary>
		/// This is the only TRex search; it is paired with the single-entry table KZS_RC_3P_3p.
		/// </summary>
		public static Kennzahlsuche KZS_3P_3p = new Kennzahlsuche(Kennzahlsuche.eSuche.TRex, KZS_RC_3P_3p, 113, false, ProfilTypes.eFlux._1P_1P_1P);
	}
}
