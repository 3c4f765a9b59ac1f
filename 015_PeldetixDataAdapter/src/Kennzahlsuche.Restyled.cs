/*
 * Declares static lookup data. Each KZS_RC_ table lists RelaisCombination entries, and each KZS_
 * object bundles one table with a search mode, a numeric code and a flux pattern. The objects hold
 * references to the tables, so editing a table element shows through its object. CheckTable
 * verifies that this wiring happened during type initialisation.
 */
using System;

namespace Peldetix.DataAdapter
{
	public class Kennzahlsuche
	{
		/// <summary>
		/// Refers to the array passed in, which is not copied.
		/// </summary>
		public RelaisCombination[] RCTab;
		public Kennzahlsuche.eSuche SuchTyp;
		public int Code;
		public ProfilTypes.eFlux Flux;
		/// <summary>
		/// All shown objects use MinRatio except KZS_S__s_ (SignOnly), KZS_Zn_d_ (MaxRatio) and
		/// KZS_3P_3p (TRex).
		/// </summary>
		public enum eSuche
		{
			MinRatio = 0,
			MaxRatio = 1,
			SignOnly = 2,
			TRex = 3,
		}
		public Kennzahlsuche(Kennzahlsuche.eSuche _suchtyp, RelaisCombination[] rctab, int cd, bool diffSign, ProfilTypes.eFlux _flux)
		{
			this.RCTab = rctab;
			this.SuchTyp = _suchtyp;
			this.Code = cd;
			this.Flux = _flux;
		}
		public override string ToString()
		{
			return this.RCTab.ToString();
		}
		/// <summary>
		/// Static fields initialise in textual order, so each KZS_ object must stay below the
		/// KZS_RC_ array it uses. If moved above, it would capture null, and this check on
		/// KZS_YN_yn would throw.
		/// </summary>
		public static void CheckTable()
		{
			if (Kennzahlsuche.KZS_YN_yn.RCTab == null)
			{
				throw new Exception("RCTab ist null, refactoring ??");
			}
		}
		/// <summary>
		/// Each entry pairs a number with an H and an X relay code. Within a table the numbers
		/// differ by 4 modulo 12 (0, 8, 4 or 1, 5, 9 or 0, 4, 8), and every entry uses the same H
		/// code.
		/// </summary>
		public static RelaisCombination[] KZS_RC_YN_yn = new RelaisCombination[]
		{
			new RelaisCombination(0, RelaisCodeH.H1_H23, RelaisCodeX.X1_X0),
			new RelaisCombination(8, RelaisCodeH.H1_H23, RelaisCodeX.X2_X0),
			new RelaisCombination(4, RelaisCodeH.H1_H23, RelaisCodeX.X3_X0)
		};
		public static RelaisCombination[] KZS_RC_Y__y_ = new RelaisCombination[]
		{
			new RelaisCombination(0, RelaisCodeH.H1_H2, RelaisCodeX.X1_X2Op),
			new RelaisCombination(8, RelaisCodeH.H1_H2, RelaisCodeX.X2_X3Op),
			new RelaisCombination(4, RelaisCodeH.H1_H2, RelaisCodeX.X3_X1Op)
		};
		public static RelaisCombination[] KZS_RC_D__yn = new RelaisCombination[]
		{
			new RelaisCombination(1, RelaisCodeH.H1_H3, RelaisCodeX.X1_X0),
			new RelaisCombination(5, RelaisCodeH.H1_H3, RelaisCodeX.X3_X0),
			new RelaisCombination(9, RelaisCodeH.H1_H3, RelaisCodeX.X2_X0)
		};
		/// <summary>
		/// KZS_RC_D__y_, Y__d_, Y__z_, Z__yn and Zn_yn hold identical entries but are separate
		/// arrays, so changing one leaves the others as they are.
		/// </summary>
		public static RelaisCombination[] KZS_RC_D__y_ = new RelaisCombination[]
		{
			new RelaisCombination(1, RelaisCodeH.H1_H23, RelaisCodeX.X1_X20),
			new RelaisCombination(5, RelaisCodeH.H1_H23, RelaisCodeX.X3_X10),
			new RelaisCombination(9, RelaisCodeH.H1_H23, RelaisCodeX.X2_X30)
		};
		public static RelaisCombination[] KZS_RC_D__d_ = new RelaisCombination[]
		{
			new RelaisCombination(0, RelaisCodeH.H1_H3, RelaisCodeX.X1_X30),
			new RelaisCombination(4, RelaisCodeH.H1_H3, RelaisCodeX.X3_X20),
			new RelaisCombination(8, RelaisCodeH.H1_H3, RelaisCodeX.X2_X10)
		};
		public static RelaisCombination[] KZS_RC_YN_d_ = new RelaisCombination[]
		{
			new RelaisCombination(1, RelaisCodeH.H1_H0, RelaisCodeX.X1_X20),
			new RelaisCombination(5, RelaisCodeH.H1_H0, RelaisCodeX.X3_X10),
			new RelaisCombination(9, RelaisCodeH.H1_H0, RelaisCodeX.X2_X30)
		};
		public static RelaisCombination[] KZS_RC_Y__d_ = new RelaisCombination[]
		{
			new RelaisCombination(1, RelaisCodeH.H1_H23, RelaisCodeX.X1_X20),
			new RelaisCombination(5, RelaisCodeH.H1_H23, RelaisCodeX.X3_X10),
			new RelaisCombination(9, RelaisCodeH.H1_H23, RelaisCodeX.X2_X30)
		};
		/// <summary>
		/// Together with KZS_RC_3P_3p, the only table with a single entry.
		/// </summary>
		public static RelaisCombination[] KZS_RC_S__s_ = new RelaisCombination[]
		{
			new RelaisCombination(0, RelaisCodeH.H1_H0, RelaisCodeX.X1_X0)
		};
		public static RelaisCombination[] KZS_RC_D__z_ = new RelaisCombination[]
		{
			new RelaisCombination(0, RelaisCodeH.H1_H23, RelaisCodeX.X1_X230),
			new RelaisCombination(4, RelaisCodeH.H1_H23, RelaisCodeX.X3_X120),
			new RelaisCombination(8, RelaisCodeH.H1_H23, RelaisCodeX.X2_X310)
		};
		public static RelaisCombination[] KZS_RC_Y__z_ = new RelaisCombination[]
		{
			new RelaisCombination(1, RelaisCodeH.H1_H23, RelaisCodeX.X1_X20),
			new RelaisCombination(5, RelaisCodeH.H1_H23, RelaisCodeX.X3_X10),
			new RelaisCombination(9, RelaisCodeH.H1_H23, RelaisCodeX.X2_X30)
		};
		public static RelaisCombination[] KZS_RC_Z__yn = new RelaisCombination[]
		{
			new RelaisCombination(1, RelaisCodeH.H1_H23, RelaisCodeX.X1_X20),
			new RelaisCombination(5, RelaisCodeH.H1_H23, RelaisCodeX.X3_X10),
			new RelaisCombination(9, RelaisCodeH.H1_H23, RelaisCodeX.X2_X30)
		};
		public static RelaisCombination[] KZS_RC_Zn_yn = new RelaisCombination[]
		{
			new RelaisCombination(1, RelaisCodeH.H1_H23, RelaisCodeX.X1_X20),
			new RelaisCombination(5, RelaisCodeH.H1_H23, RelaisCodeX.X3_X10),
			new RelaisCombination(9, RelaisCodeH.H1_H23, RelaisCodeX.X2_X30)
		};
		public static RelaisCombination[] KZS_RC_Z__d_ = new RelaisCombination[]
		{
			new RelaisCombination(0, RelaisCodeH.H1_H2, RelaisCodeX.X1_X20),
			new RelaisCombination(4, RelaisCodeH.H1_H2, RelaisCodeX.X3_X10),
			new RelaisCombination(8, RelaisCodeH.H1_H2, RelaisCodeX.X2_X30)
		};
		public static RelaisCombination[] KZS_RC_Zn_d_ = new RelaisCombination[]
		{
			new RelaisCombination(0, RelaisCodeH.H1_H23, RelaisCodeX.X3_X20),
			new RelaisCombination(4, RelaisCodeH.H1_H23, RelaisCodeX.X2_X10),
			new RelaisCombination(8, RelaisCodeH.H1_H23, RelaisCodeX.X1_X30)
		};
		public static RelaisCombination[] KZS_RC_3P_3p = new RelaisCombination[]
		{
			new RelaisCombination(0, RelaisCodeH.H1_H0, RelaisCodeX.X1_X3Op)
		};
		/// <summary>
		/// Codes run from 100 to 113 without 108. Codes 111 and 112 are each shared by two objects
		/// (Z__yn and Zn_yn, Z__d_ and Zn_d_), so Code alone does not single out those objects.
		/// </summary>
		public static Kennzahlsuche KZS_YN_yn = new Kennzahlsuche(Kennzahlsuche.eSuche.MinRatio, Kennzahlsuche.KZS_RC_YN_yn, 100, false, ProfilTypes.eFlux._1P_0M5_0M5_);
		public static Kennzahlsuche KZS_Y__y_ = new Kennzahlsuche(Kennzahlsuche.eSuche.MinRatio, Kennzahlsuche.KZS_RC_Y__y_, 101, false, ProfilTypes.eFlux._1P_0M5_0M5_);
		public static Kennzahlsuche KZS_D__yn = new Kennzahlsuche(Kennzahlsuche.eSuche.MinRatio, Kennzahlsuche.KZS_RC_D__yn, 102, false, ProfilTypes.eFlux._1P_x_x);
		public static Kennzahlsuche KZS_D__y_ = new Kennzahlsuche(Kennzahlsuche.eSuche.MinRatio, Kennzahlsuche.KZS_RC_D__y_, 103, false, ProfilTypes.eFlux._1P_1M_0);
		public static Kennzahlsuche KZS_D__d_ = new Kennzahlsuche(Kennzahlsuche.eSuche.MinRatio, Kennzahlsuche.KZS_RC_D__d_, 104, false, ProfilTypes.eFlux._1P_0M5_0M5_);
		public static Kennzahlsuche KZS_YN_d_ = new Kennzahlsuche(Kennzahlsuche.eSuche.MinRatio, Kennzahlsuche.KZS_RC_YN_d_, 105, false, ProfilTypes.eFlux._1P_x_x);
		public static Kennzahlsuche KZS_Y__d_ = new Kennzahlsuche(Kennzahlsuche.eSuche.MinRatio, Kennzahlsuche.KZS_RC_Y__d_, 106, false, ProfilTypes.eFlux._1P_0M5_0M5_);
		public static Kennzahlsuche KZS_S__s_ = new Kennzahlsuche(Kennzahlsuche.eSuche.SignOnly, Kennzahlsuche.KZS_RC_S__s_, 107, false, ProfilTypes.eFlux._1P_1M);
		public static Kennzahlsuche KZS_D__z_ = new Kennzahlsuche(Kennzahlsuche.eSuche.MinRatio, Kennzahlsuche.KZS_RC_D__z_, 109, false, ProfilTypes.eFlux._1P_1M_0);
		public static Kennzahlsuche KZS_Y__z_ = new Kennzahlsuche(Kennzahlsuche.eSuche.MinRatio, Kennzahlsuche.KZS_RC_Y__z_, 110, false, ProfilTypes.eFlux._1P_1M_0);
		public static Kennzahlsuche KZS_Z__yn = new Kennzahlsuche(Kennzahlsuche.eSuche.MinRatio, Kennzahlsuche.KZS_RC_Z__yn, 111, false, ProfilTypes.eFlux._1P_1M_0);
		public static Kennzahlsuche KZS_Zn_yn = new Kennzahlsuche(Kennzahlsuche.eSuche.MinRatio, Kennzahlsuche.KZS_RC_Zn_yn, 111, false, ProfilTypes.eFlux._1P_1M_0);
		public static Kennzahlsuche KZS_Z__d_ = new Kennzahlsuche(Kennzahlsuche.eSuche.MinRatio, Kennzahlsuche.KZS_RC_Z__d_, 112, false, ProfilTypes.eFlux._1P_0M5_0M5_);
		public static Kennzahlsuche KZS_Zn_d_ = new Kennzahlsuche(Kennzahlsuche.eSuche.MaxRatio, Kennzahlsuche.KZS_RC_Zn_d_, 112, false, ProfilTypes.eFlux._1P_1M_0);
		/// <summary>
		/// The only object with flux _1P_1P_1P.
		/// </summary>
		public static Kennzahlsuche KZS_3P_3p = new Kennzahlsuche(Kennzahlsuche.eSuche.TRex, Kennzahlsuche.KZS_RC_3P_3p, 113, false, ProfilTypes.eFlux._1P_1P_1P);
	}
}
