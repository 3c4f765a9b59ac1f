/*
 * Defines a fixed catalogue of winding types, winding pairs, voltage ranges, vector groups and
 * per-standard transformer combinations, plus helpers that look them up and turn measured voltages
 * into turns ratios. Most catalogue objects come from static field initializers, but the
 * TrafoCombinations entries and the three standard tables are built in the static constructor,
 * which runs after all field initializers and creates the entries in statement order. Lookups go
 * from text to shared instances: GetWinding resolves a name, strWindingCombi.Get pairs two
 * windings, and a clStandard object returns the TrafoCombinations for that pair. GetTrafoTypeSplit
 * breaks a type string into those pieces, and CalcTR divides the voltage ratio by the
 * combination's factor after corrections for T windings and the S/sd pair.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace Peldetix.DataAdapter
{
	/// <summary>
	/// Statische Klasse, in der alle statischen Enitäten zusammengefaßt werden
	/// </summary>
	public class ProfilTypes
	{
		/// <summary>
		/// Aktuelle Version des Trafoadapters gemäß Assembly-Einstellung
		/// </summary>
		public static Version VersionTrafoAdapter = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;

		/// <summary>
		/// Zugelassene Einheiten
		/// </summary>
		public class Unit
		{
            /// <summary>
            /// Index
            /// </summary>
			public int i;
            /// <summary>
            /// Einheit
            /// </summary>
			public string Einheit;
            /// <summary>
            /// Bezeichnung
            /// </summary>
			public string Bez;

            /// <summary>
            /// Erstellt ein neues Element
            /// </summary>
            /// <param name="i">Idx</param>
            /// <param name="unit">Einheit</param>
            /// <param name="Bez">Name der Einheit</param>
			private Unit(int i, string unit, string Bez)
			{
				// Private constructor: Volt, kVolt and Current are the only Unit objects, so
				// references can be compared directly. The numbers do not follow declaration
				// order: Volt 0, Current 1, kVolt 2.
				this.i = i;
				this.Einheit = unit;
				this.Bez = Bez;
			}
            /// <summary>
            /// Ausgabe der Einheit als String
            /// </summary>
            /// <returns></returns>
            public override string ToString()
            {
                // Prints the short symbol rather than Bez, so kVolt gives "kV" while its Bez reads
                // "Voltage" like Volt's.
                return Einheit;
            }
			/// <summary>
			/// Einheit Spannung
			/// </summary>			
			public static Unit Volt = new Unit(0, "V", "Voltage");
            /// <summary>
            /// Einheit Spannung
            /// </summary>
            public static Unit kVolt = new Unit(2, "kV", "Voltage");
            /// <summary>
            /// Einheit Strom
            /// </summary>
            public static Unit Current = new Unit(1, "A", "Current");
        }
        /// <summary>
        /// Einheit
        /// </summary>
        public enum eUnit
        {
            // Weitere Namen aus den Geräteprogrammen; die Reihenfolge hält ToString() bei Voltage/Current
            Volt = Voltage, V = Voltage, kV = Voltage, U = Voltage,
            /// <summary>
            /// Spannung
            /// </summary>
            Voltage = 0,
            /// <summary>
            /// tr takes Voltage's value 0; Current follows with no initializer, so it becomes tr +
            /// 1 = 1, and inserting a member between them would renumber Current and its aliases.
            /// </summary>
            tr = Voltage,
            /// <summary>
            /// Strom
            /// </summary>
            Current,
            /// <summary>
            /// Ampere and A share Current's value 1, and Volt, V, kV and U share 0, so Enum.Parse
            /// with "A" or "Ampere" yields the same number as Current.
            /// </summary>
            Ampere = Current, A = Current
        }
        /// <summary>
        /// Flussverteilung
        /// </summary>
        public enum eFlux
        {
            /// <summary>
            /// unkn
            /// </summary>
            unkn,
            /// <summary>
            /// _1P_1M_0
            /// </summary>
            _1P_1M_0,
            /// <summary>
            /// _1P_0M5_0M5_
            /// </summary>
            _1P_0M5_0M5_,
            /// <summary>
            /// _1P_1M
            /// </summary>
            _1P_1M,
            /// <summary>
            /// _1P_1P_1P
            /// </summary>
            _1P_1P_1P,
            /// <summary>
            /// _1P_x_x
            /// </summary>
            _1P_x_x
        }

        /// <summary>
        /// Struktur für die Definition der zusätzlichen Spannungsserien
        /// </summary>
        public class strWinding
        {
            /// <summary>
            /// Kennung für die Primärseite
            /// </summary>
            public string PrimId;
            /// <summary>
            /// Textname für die Primärseite
            /// </summary>
            public string PrimText;
            /// <summary>
            /// Kennung für die Sekundärseite
            /// </summary>
            public string SecId;
            /// <summary>
            /// Textname für die Sekundärseite
            /// </summary>
            public string SecText;
            /// <summary>
            /// Tap-Wahlmöglichkeit ??
            /// </summary>
            public bool TapsAllowed;
            /// <summary>
            /// zul. Spannung
            /// </summary>
            public eUnit Unit;
            /// <summary>
            /// Klemmenzahl
            /// </summary>
            public int Terminals;
            /// <summary>
            /// Liste
            /// </summary>
            public IList<VoltageType> Udef;
            /// <summary>
            /// Liste bei Option 250V
            /// </summary>
            public IList<VoltageType> Udef250;

            /// <summary>
            /// Erstellt eine neue Winding Struktur
            /// </summary>
            /// <param name="PrimId">PrimId</param>
            /// <param name="PrimText">PrimText</param>
            /// <param name="SecId">SecId</param>
            /// <param name="SecText">SecText</param>
            /// <param name="TapsAllowed">TapsAllowed</param>
            /// <param name="Unit">Unit</param>
            /// <param name="Terminals">Terminals</param>
            /// <param name="Udef">Udef</param>
            public strWinding(string PrimId, string PrimText, string SecId, string SecText, bool TapsAllowed, ProfilTypes.eUnit Unit, int Terminals, VoltageType[] Udef)
                : this(PrimId, PrimText, SecId, SecText, TapsAllowed, Unit, Terminals, (IList<VoltageType>)Udef, (IList<VoltageType>)Udef)
            {
            }
            /// <summary>
            /// Erstellt eine neue Winding Struktur
            /// </summary>
            /// <param name="PrimId">PrimId</param>
            /// <param name="PrimText">PrimText</param>
            /// <param name="SecId">SecId</param>
            /// <param name="SecText">SecText</param>
            /// <param name="TapsAllowed">TapsAllowed</param>
            /// <param name="Unit">Unit</param>
            /// <param name="Terminals">Terminals</param>
            /// <param name="Udef">Udef</param>
            /// <param name="Udef250">Udef250</param>
            public strWinding(string PrimId, string PrimText, string SecId, string SecText, bool TapsAllowed, ProfilTypes.eUnit Unit, int Terminals, IList<VoltageType> Udef, IList<VoltageType> Udef250)
            {
                // Keeps the list references as given; the static lists are shared, not copied, so
                // every winding built from Voltages_10_100A refers to one List object.
                this.PrimId = PrimId;
                this.PrimText = PrimText;
                this.SecId = SecId;
                this.SecText = SecText;
                this.TapsAllowed = TapsAllowed;
                this.Unit = Unit;
                this.Terminals = Terminals;
                // Windings made through the array constructor get the same array in Udef and
                // Udef250, so UdefAuto returns the same list for them either way.
                this.Udef = Udef;
                this.Udef250 = Udef250;
            }
            /// <summary>
            /// Liste der Spannungen
            /// </summary>
            /// <param name="Opt250V">Option 250V</param>
            /// <returns></returns>
            public IList<VoltageType> UdefAuto(bool Opt250V)
            {
                // With the option off Udef is returned, otherwise Udef250: Winding_D_ gives
                // Voltages_10_100A or Voltages_10_250A, while Winding_C_ gives Voltages_1_40
                // either way.
                if (!Opt250V)
                    return Udef;
                return Udef250;
            }
            /// <summary>
            /// Stringwert
            /// </summary>
            /// <returns></returns>
            public override string ToString()
            {
                // Primary id even when the winding serves as a secondary, so Winding_Yn prints
                // "Yn", not "yn".
                return this.PrimId;
            }
            /// <summary>
            /// Winding Systeme
            /// </summary>
            public static ProfilTypes.strWinding Winding_D_ = new ProfilTypes.strWinding("D", "∆", "d", "∆", true, ProfilTypes.eUnit.Voltage, 3, ProfilTypes.VoltageType.Voltages_10_100A, ProfilTypes.VoltageType.Voltages_10_250A);
            /// <summary>
            /// Winding Systeme
            /// </summary>
            public static ProfilTypes.strWinding Winding_Yn = new ProfilTypes.strWinding("Yn", "Yn", "yn", "yn", true, ProfilTypes.eUnit.Voltage, 4, ProfilTypes.VoltageType.Voltages_10_100A, ProfilTypes.VoltageType.Voltages_10_250A);
            /// <summary>
            /// Winding Systeme
            /// </summary>
            public static ProfilTypes.strWinding Winding_Y_ = new ProfilTypes.strWinding("Y", "Y", "y", "y", true, ProfilTypes.eUnit.Voltage, 3, ProfilTypes.VoltageType.Voltages_10_100A, ProfilTypes.VoltageType.Voltages_10_250A);
            /// <summary>
            /// Winding Systeme
            /// </summary>
            public static ProfilTypes.strWinding Winding_Z_ = new ProfilTypes.strWinding("Z", "Z", "z", "z", true, ProfilTypes.eUnit.Voltage, 3, ProfilTypes.VoltageType.Voltages_10_100A, ProfilTypes.VoltageType.Voltages_10_250A);
            /// <summary>
            /// Winding Systeme
            /// </summary>
            public static ProfilTypes.strWinding Winding_ZN = new ProfilTypes.strWinding("Zn", "Zn", "zn", "zn", true, ProfilTypes.eUnit.Voltage, 4, ProfilTypes.VoltageType.Voltages_10_100A, ProfilTypes.VoltageType.Voltages_10_250A);
            /// <summary>
            /// Winding Systeme
            /// </summary>
            public static ProfilTypes.strWinding Winding_S_ = new ProfilTypes.strWinding("S", "S", "s", "s", true, ProfilTypes.eUnit.Voltage, 2, ProfilTypes.VoltageType.Voltages_10_100A, ProfilTypes.VoltageType.Voltages_10_250A);
            /// <summary>
            /// Winding Systeme
            /// </summary>
            public static ProfilTypes.strWinding Winding_Sd = new ProfilTypes.strWinding("Sd", "Sd", "sd", "sd", true, ProfilTypes.eUnit.Voltage, 4, ProfilTypes.VoltageType.Voltages_10_100A, ProfilTypes.VoltageType.Voltages_10_250A);
            /// <summary>
            /// Winding Systeme
            /// </summary>
            public static ProfilTypes.strWinding Winding_T_ = new ProfilTypes.strWinding("T", "T", "t", "t", true, ProfilTypes.eUnit.Voltage, 3, ProfilTypes.VoltageType.Voltages_10_100A, ProfilTypes.VoltageType.Voltages_10_250A);
            /// <summary>
            /// Winding Systeme
            /// </summary>
            public static ProfilTypes.strWinding Winding_C_ = new ProfilTypes.strWinding("C", "CT", "c", "ct", true, ProfilTypes.eUnit.Current, 2, ProfilTypes.VoltageType.Voltages_1_40);
            /// <summary>
            /// Winding Systeme
            /// </summary>
            public static ProfilTypes.strWinding Winding_Cm = new ProfilTypes.strWinding("Cm", "CTm", "cm", "ctm", false, ProfilTypes.eUnit.Current, 4, ProfilTypes.VoltageType.Voltages_1_40);
            /// <summary>
            /// Winding Systeme
            /// </summary>
            public static ProfilTypes.strWinding Winding_3P = new ProfilTypes.strWinding("3P", "3P", "3p", "3P", true, ProfilTypes.eUnit.Voltage, 3, ProfilTypes.VoltageType.Voltages_Ext);
            /// <summary>
            /// Winding Systeme
            /// </summary>
            public static ProfilTypes.strWinding Winding_XX = new ProfilTypes.strWinding("X", "X", "x", "x", true, ProfilTypes.eUnit.Voltage, 1, ProfilTypes.VoltageType.Voltages_1_100, ProfilTypes.VoltageType.Voltages_1_250);
            /// <summary>
            /// Winding Systeme
            /// </summary>
            public static ProfilTypes.strWinding Winding_QM = new ProfilTypes.strWinding("?", "?", "?", "?", true, ProfilTypes.eUnit.Voltage, 4, ProfilTypes.VoltageType.Voltages_10_100A, ProfilTypes.VoltageType.Voltages_10_250A);
            /// <summary>
            /// Winding Systeme
            /// </summary>
            public static ProfilTypes.strWinding Winding_Ya = new ProfilTypes.strWinding("Ya", "Ya", "ya", "ya", true, eUnit.Voltage, 3, ProfilTypes.VoltageType.Voltages_10_100A, ProfilTypes.VoltageType.Voltages_10_250A);
            /// <summary>
            /// Winding Systeme
            /// </summary>
            public static ProfilTypes.strWinding Winding_Sa = new ProfilTypes.strWinding("Sa", "Sa", "sa", "sa", true, eUnit.Voltage, 2, ProfilTypes.VoltageType.Voltages_10_100A, ProfilTypes.VoltageType.Voltages_10_250A);

            /// <summary>
            /// Konstante Liste von Winding-Strukturen
            /// </summary>
            public static ProfilTypes.strWinding[] WindingConst = new ProfilTypes.strWinding[]
            {
                Winding_D_,
                Winding_Yn,
                Winding_Y_,
                Winding_Z_,
                Winding_ZN,
                Winding_S_,
                Winding_C_,
                Winding_Cm,
                Winding_3P,
                Winding_QM,
                Winding_Ya,
                Winding_Sa,
                Winding_Sd,
                Winding_T_
            };
        }

        /// <summary>
        /// Separators skipped by GetTrafoTypeSplit before each token; "Dyn-11", "D yn 11" and
        /// "D(yn)11" therefore split alike.
        /// </summary>
        static readonly char[] cTrimType = new char[] { '-', ':', ';', ' ', '(', ')' };

        /// <summary>
        /// Gibt die Wicklung zur Bezeichnung an
        /// </summary>
        /// <param name="Bez"></param>
        /// <returns></returns>
        public static strWinding GetWinding(string Bez)
        {
            // Exact, case-sensitive match on any of the four name fields, in WindingConst order,
            // first hit wins: "d", "D" and "∆" all give Winding_D_, and "3P" or "3p" give
            // Winding_3P. Only windings listed in WindingConst can be found.
            foreach (strWinding SW in strWinding.WindingConst)
            {
                if (SW.PrimId == Bez || SW.SecId == Bez || SW.PrimText == Bez || SW.SecText == Bez)
                    return SW;
            }
            // Thrown for null or any unmatched name; GetTrafoTypeSplit catches it to try the next
            // token form, while the other callers pass it on.
            throw new Exception("No Valid Winding System found");
        }

        /// <summary>
        /// Validiert die Bezeichnung
        /// </summary>
        /// <param name="Bez"></param>
        /// <returns></returns>
        public static bool Validate(string Bez)
        {
            // Same predicate as GetWinding, answered as a bool, so input can be checked before
            // GetWinding would throw.
            foreach (strWinding SW in strWinding.WindingConst)
            {
                if (SW.PrimId == Bez || SW.SecId == Bez || SW.PrimText == Bez || SW.SecText == Bez)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Label sets by terminal count; the four-terminal set adds the three pairs that end at
        /// terminal 0.
        /// </summary>
        static string[] WindingTerminals_2 = { "1-2" };
        static string[] WindingTerminals_3 = { "1-2", "2-3", "3-1" };
        static string[] WindingTerminals_4 = { "1-2", "2-3", "3-1", "1-0", "2-0", "3-0" };

        /// <summary>
        /// Gibt die Namen der Klemmen an
        /// </summary>
        /// <param name="N">Anzahl der Klemmen</param>
        /// <returns></returns>
        static public string[] GetWindingTerminals(int N)
        {
            // Hands out the shared static arrays themselves, so a caller writing into the result
            // changes it for all later callers.
            switch (N)
            {
                case 2:
                    return WindingTerminals_2;
                case 3:
                    return WindingTerminals_3;
                case 4:
                    return WindingTerminals_4;
            }
            // Counts other than 2, 3 or 4, such as Winding_XX's 1, get a fresh empty array.
            return new string[0];
        }

        static public string[] GetWindingTerminals(TrafoProfilStructure.WindingSystemRow Winding)
        {
            // Resolves the row's Schaltgruppe text through GetWinding, so an unknown text throws
            // instead of giving an empty array.
            return GetWindingTerminals(GetWinding(Winding.Schaltgruppe).Terminals);
        }

        static public WindingTerminalType[] GetWindingTerminals(DataAdapter.Standards Standard, TrafoProfilStructure.WindingSystemRow Winding)
        {
            // Same resolution, then the labels are formatted for the given standard by the
            // overload below.
            return GetWindingTerminals(GetWinding(Winding.Schaltgruppe), Standard, Winding);
        }

        /// <summary>
        /// Gibt die Namen der Klemmen zurück, welche zu den verkabelten Relaistypen passen.
        /// </summary>
        /// <param name="WindingCombi"></param>
        /// <param name="Standard"></param>
        /// <param name="Winding"></param>
        /// <returns></returns>
        static public WindingTerminalType[] GetWindingTerminals(strWinding WindingCombi, DataAdapter.Standards Standard, TrafoProfilStructure.WindingSystemRow Winding)
        {
            // Labels follow the winding's terminal count: a four-terminal winding such as
            // Winding_Yn gives six.
            string[] wind = GetWindingTerminals(WindingCombi.Terminals);
            WindingTerminalType[] res = new WindingTerminalType[wind.Length];
            for (int i = 0; i < wind.Length; i++)
            {
                // Each label is turned into the standard's text for this row's WindingSystem;
                // clStandard.Get runs once per label, and the WindingTerminalType constructor
                // reads the row again.
                res[i] = new WindingTerminalType(clStandard.Get(Standard).GetRelaisConf(wind[i], Winding.WindingSystem), Winding);
            }
            // Entries keep the label order, so when labels exist the first one stems from "1-2".
            return res;
        }

        /// <summary>
        /// Wicklungszusammenstellung
        /// </summary>
        /// <param name="TypPrim">Bezeichnung der Primärwicklung</param>
        /// <param name="TypSec">Bezeichnung der Sekundärwicklung</param>
        /// <returns></returns>
        static public strWindingCombi GetWindingCombination(string TypPrim, string TypSec)
        {
            // Throws when either name or the resulting pair is unknown.
            return strWindingCombi.Get(TypPrim, TypSec);
        }
        /// <summary>
        /// Wicklungszusammenstellung
        /// </summary>
        /// <param name="TypPrim">strWinding</param>
        /// <param name="TypSec">strWinding</param>
        /// <returns></returns>
        static public strWindingCombi GetWindingCombination(strWinding TypPrim, strWinding TypSec)
        {
            // Compares the given windings by reference, so they must be the catalogue instances
            // that GetWinding or the static fields supply.
            return strWindingCombi.Get(TypPrim, TypSec);
        }

        /// <summary>
        /// Stellt eine Wicklungszusammenstellung bereit
        /// </summary>
        public class strWindingCombi
        {
            /// <summary>
            /// Winding
            /// </summary>
            public strWinding TypPrim;

            /// <summary>
            /// Winding
            /// </summary>
            public strWinding TypSec;
            /// <summary>
            /// Limbs
            /// </summary>
            public int Limbs;
            /// <summary>
            /// VG
            /// </summary>
            public VectorGroups[] VG;

            /// <summary>
            /// Combi_D_d_
            /// </summary>
            static public strWindingCombi Combi_D_d_ = new strWindingCombi(strWinding.Winding_D_, strWinding.Winding_D_, 3, VectorGroups.VG_Q0_2_4_6_8_A_);
            /// <summary>
            /// Combi_D_yn
            /// </summary>
            static public strWindingCombi Combi_D_yn = new strWindingCombi(strWinding.Winding_D_, strWinding.Winding_Yn, 3, VectorGroups.VG_Q_1_3_5_7_9_B);
            /// <summary>
            /// Combi_D_y_
            /// </summary>
            static public strWindingCombi Combi_D_y_ = new strWindingCombi(strWinding.Winding_D_, strWinding.Winding_Y_, 3, VectorGroups.VG_Q_1_3_5_7_9_B);
            /// <summary>
            /// Combi_D_zn
            /// </summary>
            static public strWindingCombi Combi_D_zn = new strWindingCombi(strWinding.Winding_D_, strWinding.Winding_ZN, 3, VectorGroups.VG_Q0_2_4_6_8_A_);
            /// <summary>
            /// Combi_D_z_
            /// </summary>
            static public strWindingCombi Combi_D_z_ = new strWindingCombi(strWinding.Winding_D_, strWinding.Winding_Z_, 3, VectorGroups.VG_Q0_2_4_6_8_A_);
            /// <summary>
            /// Combi_Ynd_
            /// </summary>
            static public strWindingCombi Combi_Ynd_ = new strWindingCombi(strWinding.Winding_Yn, strWinding.Winding_D_, 3, VectorGroups.VG_Q_1_3_5_7_9_B);
            /// <summary>
            /// Combi_Ynyn
            /// </summary>
            static public strWindingCombi Combi_Ynyn = new strWindingCombi(strWinding.Winding_Yn, strWinding.Winding_Yn, 3, VectorGroups.VG_Q0_2_4_6_8_A_);
            /// <summary>
            /// Combi_Yny_
            /// </summary>
            static public strWindingCombi Combi_Yny_ = new strWindingCombi(strWinding.Winding_Yn, strWinding.Winding_Y_, 3, VectorGroups.VG_Q0_2_4_6_8_A_); 
            /// <summary>
            /// Combi_Ynzn
            /// </summary>
            static public strWindingCombi Combi_Ynzn = new strWindingCombi(strWinding.Winding_Yn, strWinding.Winding_ZN, 3, VectorGroups.VG_Q_1_3_5_7_9_B); 
            /// <summary>
            /// Combi_Ynz_
            /// </summary>
            static public strWindingCombi Combi_Ynz_ = new strWindingCombi(strWinding.Winding_Yn, strWinding.Winding_Z_, 3, VectorGroups.VG_Q_1_3_5_7_9_B); 
            /// <summary>
            /// Combi_Ynya
            /// </summary>
            static public strWindingCombi Combi_Ynya = new strWindingCombi(strWinding.Winding_Yn, strWinding.Winding_Ya, 3, VectorGroups.VG__0___________);
            /// <summary>
            /// Combi_Y_d_
            /// </summary>
            static public strWindingCombi Combi_Y_d_ = new strWindingCombi(strWinding.Winding_Y_, strWinding.Winding_D_, 3, VectorGroups.VG_Q_1_3_5_7_9_B);
            /// <summary>
            /// Combi_Y_yn
            /// </summary>
            static public strWindingCombi Combi_Y_yn = new strWindingCombi(strWinding.Winding_Y_, strWinding.Winding_Yn, 3, VectorGroups.VG_Q0_2_4_6_8_A_);
            /// <summary>
            /// Combi_Y_y_
            /// </summary>
            static public strWindingCombi Combi_Y_y_ = new strWindingCombi(strWinding.Winding_Y_, strWinding.Winding_Y_, 3, VectorGroups.VG_Q0_2_4_6_8_A_);
            /// <summary>
            /// Combi_Y_zn
            /// </summary>
            static public strWindingCombi Combi_Y_zn = new strWindingCombi(strWinding.Winding_Y_, strWinding.Winding_ZN, 3, VectorGroups.VG_Q_1_3_5_7_9_B);
            /// <summary>
            /// Combi_Y_z_
            /// </summary>
            static public strWindingCombi Combi_Y_z_ = new strWindingCombi(strWinding.Winding_Y_, strWinding.Winding_Z_, 3, VectorGroups.VG_Q_1_3_5_7_9_B);
            /// <summary>
            /// Combi_Y_Ya
            /// </summary>
            static public strWindingCombi Combi_Y_Ya = new strWindingCombi(strWinding.Winding_Y_, strWinding.Winding_Ya, 3, VectorGroups.VG__0___________);
            /// <summary>
            /// Combi_Z_d_
            /// </summary>
            static public strWindingCombi Combi_Z_d_ = new strWindingCombi(strWinding.Winding_Z_, strWinding.Winding_D_, 3, VectorGroups.VG_Q0_2_4_6_8_A_);
            /// <summary>
            /// Combi_Z_yn
            /// </summary>
            static public strWindingCombi Combi_Z_yn = new strWindingCombi(strWinding.Winding_Z_, strWinding.Winding_Yn, 3, VectorGroups.VG_Q_1_3_5_7_9_B);
            /// <summary>
            /// Combi_Z_y_
            /// </summary>
            static public strWindingCombi Combi_Z_y_ = new strWindingCombi(strWinding.Winding_Z_, strWinding.Winding_Y_, 3, VectorGroups.VG_Q_1_3_5_7_9_B);
            /// <summary>
            /// Combi_Znd_
            /// </summary>
            static public strWindingCombi Combi_Znd_ = new strWindingCombi(strWinding.Winding_ZN, strWinding.Winding_D_, 3, VectorGroups.VG_Q0_2_4_6_8_A_);
            /// <summary>
            /// Combi_Znyn
            /// </summary>
            static public strWindingCombi Combi_Znyn = new strWindingCombi(strWinding.Winding_ZN, strWinding.Winding_Yn, 3, VectorGroups.VG_Q_1_3_5_7_9_B);
            /// <summary>
            /// Combi_Zny_
            /// </summary>
            static public strWindingCombi Combi_Zny_ = new strWindingCombi(strWinding.Winding_ZN, strWinding.Winding_Y_, 3, VectorGroups.VG_Q_1_3_5_7_9_B);
            /// <summary>
            /// Combi_S_s_
            /// </summary>
            static public strWindingCombi Combi_S_s_ = new strWindingCombi(strWinding.Winding_S_, strWinding.Winding_S_, 1, VectorGroups.VG_Q0_____6_____);
            /// <summary>
            /// Combi_S_sa	
            /// </summary>
            static public strWindingCombi Combi_S_sa = new strWindingCombi(strWinding.Winding_S_, strWinding.Winding_Sa, 1, VectorGroups.VG__0___________);
            /// <summary>
            /// Combi_S_sm
            /// </summary>
            static public strWindingCombi Combi_S_sm = new strWindingCombi(strWinding.Winding_S_, strWinding.Winding_Sd, 3, VectorGroups.VG_Q0_____6_____);
            /// <summary>
            /// Combi_C_c_
            /// </summary>
            static public strWindingCombi Combi_C_c_ = new strWindingCombi(strWinding.Winding_C_, strWinding.Winding_C_, 1, VectorGroups.VG_Q0_____6_____);
            /// <summary>
            /// Combi_C_cm
            /// </summary>
            static public strWindingCombi Combi_C_cm = new strWindingCombi(strWinding.Winding_C_, strWinding.Winding_Cm, 3, VectorGroups.VG__0_____6_____);
            /// <summary>
            /// Combi_3P3p
            /// </summary>
            static public strWindingCombi Combi_3P3p = new strWindingCombi(strWinding.Winding_3P, strWinding.Winding_3P, 3, VectorGroups.VG_Q0123456789AB);
            /// <summary>
            /// Combi_XXxx
            /// </summary>
            static public strWindingCombi Combi_XXxx = new strWindingCombi(strWinding.Winding_XX, strWinding.Winding_XX, 1, VectorGroups.VG__0___________);	// 1 Limbs, unterstellt
            /// <summary>
            /// Combi_Qmqm
            /// </summary>
            static public strWindingCombi Combi_Qmqm = new strWindingCombi(strWinding.Winding_QM, strWinding.Winding_QM, 3, VectorGroups.VG_Q____________);
            /// <summary>
            /// Combi_T_t_
            /// </summary>
            static public strWindingCombi Combi_T_t_ = new strWindingCombi(strWinding.Winding_T_, strWinding.Winding_T_, 2, VectorGroups.VG__01_________B);

            /// <summary>
            /// Konstante Liste von Wicklungszusammenstellungen
            /// </summary>
            public static strWindingCombi[] AllCombies = new strWindingCombi[]
            {
                Combi_D_d_,
                Combi_D_yn,
                Combi_D_y_,
                Combi_D_zn,
                Combi_D_z_,
                Combi_Ynd_,
                Combi_Ynyn,
                Combi_Yny_,
                Combi_Ynzn,
                Combi_Ynz_,
                Combi_Ynya,
                Combi_Y_d_,
                Combi_Y_yn,
                Combi_Y_y_,
                Combi_Y_zn,
                Combi_Y_z_,
                Combi_Y_Ya,
                Combi_Z_d_,
                Combi_Z_yn,
                Combi_Z_y_,
                Combi_Znd_,
                Combi_Znyn,
                Combi_Zny_,
                Combi_S_s_,
                Combi_S_sa,
                Combi_S_sm,
                Combi_C_c_,
                Combi_C_cm,
                Combi_3P3p,
                Combi_Qmqm,
                Combi_T_t_
            };

            /// <summary>
            /// Konstruktor
            /// </summary>
            /// <param name="TypPrim">Primary Winding</param>
            /// <param name="TypSec">Secondary Winding</param>
            /// <param name="Limbs">Limbs</param>
            /// <param name="_vg">Vektorgruppe</param>
            public strWindingCombi(strWinding TypPrim, strWinding TypSec, int Limbs, VectorGroups[] _vg)
            {
                // VG is kept by reference, so pairs built from the same set, such as Combi_D_yn
                // and Combi_Ynd_, share one array.
                this.TypPrim = TypPrim;
                this.TypSec = TypSec;
                this.Limbs = Limbs;
                VG = _vg;
            }

            /// <summary>
            /// Stellt ein string bereit
            /// </summary>
            /// <returns></returns>
            override public string ToString()
            {
                // Primary's PrimId and secondary's SecId, e.g. "D:yn" for Combi_D_yn and "Yn:d"
                // for Combi_Ynd_.
                return string.Format("{0}:{1}", TypPrim.PrimId, TypSec.SecId);
            }
            /// <summary>
            /// Wicklungszusammenstellung
            /// </summary>
            /// <param name="TypPrim">strWinding</param>
            /// <param name="TypSec">strWinding</param>
            /// <returns></returns>
            static public strWindingCombi Get(strWinding TypPrim, strWinding TypSec)
            {
                // strWinding does not override Equals, so both tests are reference comparisons;
                // the first match in AllCombies wins.
                foreach (strWindingCombi SWC in AllCombies)
                {
                    if (SWC.TypPrim.Equals(TypPrim) && SWC.TypSec.Equals(TypSec))
                        return SWC;
                }
                // Raised for any pair not listed in AllCombies.
                throw new Exception("Combi not found");
            }
            /// <summary>
            /// Wicklungszusammenstellung
            /// </summary>
            /// <param name="TypPrim">Bezeichnung der Primärwicklung</param>
            /// <param name="TypSec">Bezeichnung der Sekundärwicklung</param>
            /// <returns></returns>
            static public strWindingCombi Get(string TypPrim, string TypSec)
            {
                // GetWinding ignores which side a name belongs to, so Get("yn", "D") finds
                // Combi_Ynd_; an unknown name throws there before the pair search starts.
                strWinding TypPrimw = GetWinding(TypPrim);
                strWinding TypSecw = GetWinding(TypSec);
                return Get(TypPrimw, TypSecw);
            }
            /// <summary>
            /// Wicklungszusammenstellung
            /// </summary>
            /// <param name="TypPrim">strWinding</param>
            /// <param name="TypSec">strWinding</param>
            /// <returns></returns>
            static public strWindingCombi Find(strWinding TypPrim, strWinding TypSec)
            {
                // Same search as Get, first match in AllCombies wins.
                foreach (strWindingCombi SWC in AllCombies)
                {
                    if (SWC.TypPrim.Equals(TypPrim) && SWC.TypSec.Equals(TypSec))
                        return SWC;
                }
                // An unlisted pair gives null instead of an exception.
                return null;
            }
            /// <summary>
            /// Wicklungszusammenstellung
            /// </summary>
            /// <param name="TypPrim">Bezeichnung der Primärwicklung</param>
            /// <param name="TypSec">Bezeichnung der Sekundärwicklung</param>
            /// <returns></returns>
            static public strWindingCombi Find(string TypPrim, string TypSec)
            {
                // Returns null only for valid names forming an unlisted pair; an unknown name
                // still throws from GetWinding.
                strWinding TypPrimw = GetWinding(TypPrim);
                strWinding TypSecw = GetWinding(TypSec);
                return Find(TypPrimw, TypSecw);
            }
        }

        /// <summary>
        /// Wicklungssysteme, Spannung = U, mit ext. Winkel verknüpft, Strom = I
        /// </summary>
        public class VoltageType
        {
            /// <summary>
            /// Bez
            /// </summary>
            public string Bez;
            /// <summary>
            /// TRMk2Code
            /// </summary>
            public string TRMk2Code;
            /// <summary>
            /// TRMk3Code
            /// </summary>
            public string TRMk3Code;
            /// <summary>
            /// TRMk3Idx
            /// </summary>
            public int TRMk3Idx;
            /// <summary>
            /// Nennspannung
            /// </summary>
            public float Unom;

            /// <summary>
            /// Wicklungssystem 1 Volt, verknüpft mit i extern, Strom = i
            /// </summary>
            static public VoltageType Voltage_1V = new VoltageType("1V", "1", "4", 3, 1);
            /// <summary>
            /// Wicklungssystem 10 Volt, verknüpft mit i extern, Strom = i
            /// </summary>
            static public VoltageType Voltage_10V = new VoltageType("10V", "10", "3", 2, 10);
            /// <summary>
            /// Wicklungssystem 10 Volt Phase, verknüpft mit i extern, Strom = i
            /// </summary>
            static public VoltageType Voltage_10VP = new VoltageType("10VP", "10P", "5", 2, 9);
            /// <summary>
            /// Wicklungssystem 40 Volt, verknüpft mit i extern, Strom = i
            /// </summary>
            static public VoltageType Voltage_40V = new VoltageType("40V", "40", "2", 1, 40);
            /// <summary>
            /// Wicklungssystem 100 Volt, verknüpft mit i extern, Strom = i
            /// </summary>
            static public VoltageType Voltage_100V = new VoltageType("100V", "100", "1", 0, 100);
            /// <summary>
            /// Wicklungssystem 250 Volt, verknüpft mit i extern, Strom = i
            /// </summary>
            static public VoltageType Voltage_250V = new VoltageType("250V", "250", "8", 4, 250);
            /// <summary>
            /// Wicklungssystem Extern, verknüpft mit i extern, Strom = i
            /// </summary>
            static public VoltageType Voltage_Ext = new VoltageType("Extern", "E", "7", 1, 14);
            /// <summary>
            /// Wicklungssystem Extern, verknüpft mit i extern, Strom = i
            /// </summary>
            static public VoltageType Voltage_ExtC = new VoltageType("ExtCal", "", "6", 1, 14);
            /// <summary>
            /// Wicklungssystem Auto, 40V, verknüpft mit i extern, Strom = i
            /// </summary>
            static public VoltageType Voltage_Auto = new VoltageType("Auto", "A", "2", 1, 40);

            /// <summary>
            /// Konstante Liste von Wicklungssystemen
            /// </summary>
            static public List<VoltageType> Voltages_1_100 = new List<VoltageType>(new VoltageType[] { Voltage_1V, Voltage_10V, Voltage_40V, Voltage_100V });
            /// <summary>
            /// Konstante Liste von Wicklungssystemen
            /// </summary>
            static public List<VoltageType> Voltages_10_100A = new List<VoltageType>(new VoltageType[] { Voltage_10V, Voltage_40V, Voltage_100V, Voltage_Auto });
            /// <summary>
            /// Konstante Liste von Wicklungssystemen
            /// </summary>
            static public List<VoltageType> Voltages_1_250 = new List<VoltageType>(new VoltageType[] { Voltage_1V, Voltage_10V, Voltage_40V, Voltage_100V, Voltage_250V });
            /// <summary>
            /// Konstante Liste von Wicklungssystemen
            /// </summary>
            static public List<VoltageType> Voltages_10_250A = new List<VoltageType>(new VoltageType[] { Voltage_10V, Voltage_40V, Voltage_100V, Voltage_250V, Voltage_Auto });
            /// <summary>
            /// Konstante Liste von Wicklungssystemen
            /// </summary>
            static public VoltageType[] Voltages_1_40 = new VoltageType[] { Voltage_1V, Voltage_10V, Voltage_40V };
            /// <summary>
            /// Konstante Liste von Wicklungssystemen
            /// </summary>
            static public VoltageType[] Voltages_Ext = new VoltageType[] { Voltage_Ext };
            /// <summary>
            /// Konstante Liste von Wicklungssystemen
            /// </summary>
            static public List<VoltageType> Voltages_All = new List<VoltageType>(new VoltageType[] { Voltage_1V, Voltage_10V, Voltage_40V, Voltage_100V, Voltage_250V, Voltage_Ext, Voltage_Auto });

            /// <summary>
            /// Konstruktor
            /// </summary>
            /// <param name="Bez"></param>
            /// <param name="TRMk2Code"></param>
            /// <param name="TRMk3Code"></param>
            /// <param name="Idx"></param>
            /// <param name="Unom"></param>
            private VoltageType(string Bez, string TRMk2Code, string TRMk3Code, int Idx, float Unom)
            {
                // Private, so the static instances are the only VoltageType objects, which is what
                // makes the reference comparisons in Validate and isMemberOf sufficient.
                this.Bez = Bez;
                this.TRMk2Code = TRMk2Code;
                this.TRMk3Code = TRMk3Code;
                this.TRMk3Idx = Idx;
                // Nominal value; Voltage_Auto has 40 like Voltage_40V, and both external types
                // have 14.
                this.Unom = Unom;
            }
            /// <summary>
            /// Bez
            /// </summary>
            /// <returns></returns>
            public override string ToString()
            {
                // Shows Bez, e.g. "Extern" for Voltage_Ext.
                return Bez;
            }

            /// <summary>
            /// Validiert
            /// </summary>
            /// <param name="PossibleVoltages"></param>
            /// <param name="CheckVoltage"></param>
            /// <returns></returns>
            static public VoltageType Validate(IList<VoltageType> PossibleVoltages, VoltageType CheckVoltage)
            {
                // VoltageType defines no == operator, so this compares references.
                foreach (VoltageType V in PossibleVoltages)
                {
                    if (V == CheckVoltage)
                        return CheckVoltage;
                }
                // Fallback when nothing matched or CheckVoltage is null: Validate(Voltages_1_40,
                // Voltage_100V) returns Voltage_1V, and Voltages_10_100A falls back to
                // Voltage_10V. An empty list throws here.
                return PossibleVoltages[0];
            }

            /// <summary>
            /// GetVoltageType
            /// </summary>
            /// <param name="Value"></param>
            /// <returns></returns>
            static public VoltageType GetVoltageType(string Value)
            {
                // Matches TRMk2Code or Bez, so "10" and "10V" both give Voltage_10V, and "A" or
                // "Auto" give Voltage_Auto.
                foreach (VoltageType V in Voltages_All)
                {
                    if (V.TRMk2Code == Value || V.Bez == Value)
                        return V;
                }
                // Also the result for "10VP" and "ExtCal", whose instances are not in
                // Voltages_All; callers must check for null.
                return null;
            }

            /// <summary>
            /// isMemberOf
            /// </summary>
            /// <param name="volts"></param>
            /// <returns></returns>
            public bool isMemberOf(IList<VoltageType> volts)
            {
                // Equals is not overridden, so membership is by reference; Voltage_Auto is a
                // member of Voltages_10_250A but not of Voltages_1_250.
                foreach (VoltageType v in volts)
                {
                    if (this.Equals(v))
                        return true;
                }
                return false;
            }

            /// <summary>
            /// isExtVoltage
            /// </summary>
            /// <returns></returns>
            public bool isExtVoltage()
            {
                // True only for the "Extern" and "ExtCal" instances among those defined here.
                return this.Bez.StartsWith("Ext");
            }
        }

        /// <summary>
        /// Vektorgruppe auf dem Trafo
        /// </summary>
        public class VectorGroups
        {
            /// <summary>
            /// Vektorgruppe unbekannt
            /// </summary>
            public static VectorGroups Ukn = new VectorGroups(-1, "?");
            /// <summary>
            /// Vektorgruppe 0
            /// </summary>
            public static VectorGroups V0 = new VectorGroups(0);
            /// <summary>
            /// Vektorgruppe 1
            /// </summary>
            public static VectorGroups V1 = new VectorGroups(1);
            /// <summary>
            /// Vektorgruppe 2
            /// </summary>
            public static VectorGroups V2 = new VectorGroups(2);
            /// <summary>
            /// Vektorgruppe 3
            /// </summary>
            public static VectorGroups V3 = new VectorGroups(3);
            /// <summary>
            /// Vektorgruppe 4
            /// </summary>
            public static VectorGroups V4 = new VectorGroups(4);
            /// <summary>
            /// Vektorgruppe 5
            /// </summary>
            public static VectorGroups V5 = new VectorGroups(5);
            /// <summary>
            /// Vektorgruppe 6
            /// </summary>
            public static VectorGroups V6 = new VectorGroups(6);
            /// <summary>
            /// Vektorgruppe 7
            /// </summary>
            public static VectorGroups V7 = new VectorGroups(7);
            /// <summary>
            /// Vektorgruppe 8
            /// </summary>
            public static VectorGroups V8 = new VectorGroups(8);
            /// <summary>
            /// Vektorgruppe 9
            /// </summary>
            public static VectorGroups V9 = new VectorGroups(9);
            /// <summary>
            /// Vektorgruppe 10
            /// </summary>
            public static VectorGroups V10 = new VectorGroups(10);
            /// <summary>
            /// Vektorgruppe 11
            /// </summary>
            public static VectorGroups V11 = new VectorGroups(11);

            /// <summary>
            /// Konstante Liste der Vektorgruppen
            /// </summary>
            public static VectorGroups[] VG_Q0_2_4_6_8_A_ = new VectorGroups[] { Ukn, V0, V2, V4, V6, V8, V10 };
            /// <summary>
            /// Konstante Liste der Vektorgruppen
            /// </summary>
            public static VectorGroups[] VG__0_2_4_6_8_A_ = new VectorGroups[] { V0, V2, V4, V6, V8, V10 };
            /// <summary>
            /// Konstante Liste der Vektorgruppen
            /// </summary>
            public static VectorGroups[] VG_Q_1_3_5_7_9_B = new VectorGroups[] { Ukn, V1, V3, V5, V7, V9, V11 };
            /// <summary>
            /// Konstante Liste der Vektorgruppen
            /// </summary>
            public static VectorGroups[] VG___1_3_5_7_9_B = new VectorGroups[] { V1, V3, V5, V7, V9, V11 };
            /// <summary>
            /// Konstante Liste der Vektorgruppen
            /// </summary>
            public static VectorGroups[] VG_Q0123456789AB = new VectorGroups[] { Ukn, V0, V1, V2, V3, V4, V5, V6, V7, V8, V9, V10, V11 };
            /// <summary>
            /// Konstante Liste der Vektorgruppen
            /// </summary>
            public static VectorGroups[] VG__0123456789AB = new VectorGroups[] { V0, V1, V2, V3, V4, V5, V6, V7, V8, V9, V10, V11 };
            /// <summary>
            /// Konstante Liste der Vektorgruppen
            /// </summary>
            public static VectorGroups[] VG_Q_1___5_7___B = new VectorGroups[] { Ukn, V1, V5, V7, V11 };
            /// <summary>
            /// Konstante Liste der Vektorgruppen
            /// </summary>
            public static VectorGroups[] VG___1___5_7___B = new VectorGroups[] { V1, V5, V7, V11 };
            /// <summary>
            /// Konstante Liste der Vektorgruppen
            /// </summary>
            public static VectorGroups[] VG__01_________B = new VectorGroups[] { V0, V1, V11 };
            /// <summary>
            /// Konstante Liste der Vektorgruppen
            /// </summary>
            public static VectorGroups[] VG_Q0_____6_____ = new VectorGroups[] { Ukn, V0, V6 };
            /// <summary>
            /// Konstante Liste der Vektorgruppen
            /// </summary>
            public static VectorGroups[] VG__0_____6_____ = new VectorGroups[] { V0, V6 };
            /// <summary>
            /// Konstante Liste der Vektorgruppen
            /// </summary>
            public static VectorGroups[] VG__0___________ = new VectorGroups[] { V0 };
            /// <summary>
            /// Konstante Liste der Vektorgruppen
            /// </summary>
            public static VectorGroups[] VG_Q____________ = new VectorGroups[] { Ukn };

            /// <summary>
            /// Int-Wert der Vektorgruppe
            /// </summary>
            public int i;
            /// <summary>
            /// String-Wert der Vektorgruppe
            /// </summary>
            public string Bez;

            /// <summary>
            /// Konstruktor
            /// </summary>
            /// <param name="_i">Idx</param>
            /// <param name="B">Bez</param>
            private VectorGroups(int _i, string B)
            {
                // Used only for Ukn, whose text "?" differs from its number -1.
                this.i = _i;
                this.Bez = B;
            }
            /// <summary>
            /// Konstruktor
            /// </summary>
            /// <param name="_i">Idx</param>
            private VectorGroups(int _i)
            {
                // Text from number: 11 gives "11".
                this.i = _i;
                this.Bez = _i.ToString();
            }

            /// <summary>
            /// Gibt die Vektorgruppe an
            /// </summary>
            /// <param name="N">Unsigned Int</param>
            /// <returns></returns>
            static public VectorGroups Get(int N)
            {
                try
                {
                    // Index n of VG__0123456789AB is group n, so Get(7) returns V7.
                    return VG__0123456789AB[N];
                }
                catch
                {
                    // A number outside 0 to 11 throws IndexOutOfRangeException and lands here:
                    // Get(-1) and Get(12) both give Ukn.
                    return Ukn;
                }
            }

            /// <summary>
            /// Get
            /// </summary>
            /// <param name="N">Bezeichnung der Vektorgruppe - Z.B. "?"</param>
            /// <returns></returns>
            static public VectorGroups Get(string N)
            {
                try
                {
                    // "?" is handled before parsing because it is not a number.
                    if (N == "?")
                        return Ukn;
                    // Convert.ToInt32 turns a null string into 0, so Get(null) yields V0; "12"
                    // passes the parse but is out of range.
                    return VG__0123456789AB[Convert.ToInt32(N)];
                }
                catch
                {
                    // Parse and range failures both end here, so "x" and "12" give Ukn.
                    return Ukn;
                }
            }

            /// <summary>
            /// IncBy
            /// </summary>
            /// <param name="inc"></param>
            /// <returns></returns>
            public VectorGroups IncBy(int inc)
            {
                // Ukn has no position on the clock and is returned unchanged.
                if (isUnk)
                    return this;
                // Wraps modulo 12: V11 with inc 2 gives (11 + 2) % 12 = 1. C#'s % keeps the
                // dividend's sign, so V1 with inc -3 gives -2.
                int res = (this.i + inc) % VG__0123456789AB.Length;
                // Get maps 0 to 11 to the group and anything else, such as -2, to Ukn.
                return ProfilTypes.VectorGroups.Get(res);
            }

            /// <summary>
            /// Die "==" Operation
            /// </summary>
            /// <param name="a">Fall a</param>
            /// <param name="b">Fall b</param>
            /// <returns>true/false</returns>
            public static bool operator ==(VectorGroups a, VectorGroups b)
            {
                // If both are null, or both are same instance, return true.
                if (Object.ReferenceEquals(a, b))
                {
                    // Covers the same instance and two nulls; the object casts in the next test
                    // keep the null checks from calling this operator again.
                    return true;
                }

                // If one is null, but not both, return false.
                if (((object)a == null) || ((object)b == null))
                {
                    return false;
                }

                // Return true if the fields match:
                return a.i == b.i;
            }
            /// <summary>
            /// Die "!=" Operation
            /// </summary>
            /// <param name="a">Fall a</param>
            /// <param name="b">Fall b</param>
            /// <returns>true/false</returns>
            public static bool operator !=(VectorGroups a, VectorGroups b)
            {
                // If both are null, or both are same instance, return false.
                if (Object.ReferenceEquals(a, b))
                {
                    // The != operator repeats the null rules of == rather than calling it, and
                    // otherwise returns the negated number comparison.
                    return false;
                }

                // If one is null, but not both, return true.
                if (((object)a == null) || ((object)b == null))
                {
                    return true;
                }

                // Return true if the fields differ:
                return !(a.i == b.i);
            }
            /// <summary>
            /// Operation "Equals"
            /// </summary>
            /// <param name="vg"></param>
            /// <returns></returns>
            public bool Equals(VectorGroups vg)
            {
                // If parameter is null, return false.
                if (Object.ReferenceEquals(vg, null))
                {
                    // ReferenceEquals is used instead of vg == null, which would pass through the
                    // overloaded operator.
                    return false;
                }

                // Return true if the fields match:
                return (this.i == vg.i);
            }

            /// <summary>
            /// Operation "obj"
            /// </summary>
            /// <param name="obj"></param>
            /// <returns></returns>
            public override bool Equals(Object obj)
            {
                // If parameter is null return false.
                if (obj == null)
                {
                    // Together with == and GetHashCode this keeps equality by number consistent
                    // for collections.
                    return false;
                }

                // If parameter cannot be cast to VectorGroups return false.
                VectorGroups vg = obj as VectorGroups;
                // as yields null for any other type, so such an argument is unequal rather than an
                // error.
                if ((object)vg == null)
                {
                    return false;
                }

                // Return true if the fields match:
                return this.i == vg.i;
            }

            /// <summary>
            /// GetHashCode
            /// </summary>
            /// <returns></returns>
            public override int GetHashCode()
            {
                // Equal numbers give equal hashes, matching the equality above; Ukn hashes to -1.
                return this.i;
            }

            /// <summary>
            /// is Unknown
            /// </summary>
            public bool isUnk
            {
                get
                {
                    // -1 is Ukn's number; no numbered group uses it.
                    return i == -1;
                }
            }
            /// <summary>
            /// isEven
            /// </summary>
            public bool isEven
            {
                get
                {
                    // Low-bit test; -1 has its low bit set in two's complement, so Ukn is not
                    // even.
                    return (i & 0x0001) == 0;
                }
            }
            /// <summary>
            /// isOdd
            /// </summary>
            public bool isOdd
            {
                get
                {
                    // (-1 & 1) is 1, so Ukn counts as odd; for 0 to 11 this is the exact
                    // complement of isEven.
                    return (i & 0x0001) == 1;
                }
            }

            /// <summary>
            /// Validiert
            /// </summary>
            /// <param name="PossibleVGs"></param>
            /// <param name="CheckVG"></param>
            /// <returns></returns>
            public static VectorGroups Validate(VectorGroups[] PossibleVGs, VectorGroups CheckVG)
            {
                foreach (VectorGroups V in PossibleVGs)
                {
                    // Number-based comparison through the overloaded ==, so any object with
                    // CheckVG's number matches.
                    if (V == CheckVG)
                        return CheckVG;
                }
                // Fallback is the first element: Ukn for the VG_Q sets and the lowest group
                // otherwise. Example: Validate(VG__0_2_4_6_8_A_, V3) returns V0. An empty array
                // throws here.
                return PossibleVGs[0];
            }

            /// <summary>
            /// isMemberOf
            /// </summary>
            /// <param name="vg"></param>
            /// <returns></returns>
            public bool isMemberOf(VectorGroups[] vg)
            {
                foreach (VectorGroups v in vg)
                {
                    // Number-based test; null elements are skipped as unequal.
                    if (this.Equals(v))
                        return true;
                }
                return false;
            }

            /// <summary>
            /// Gibt den Bezeichner aus
            /// </summary>
            /// <returns></returns>
            public override string ToString()
            {
                // "?" for Ukn, the number otherwise.
                return Bez;
            }
        }
        /// <summary>
        /// Struktur für Wicklungstyp
        /// </summary>
        public class WindingTerminalType
        {
            /// <summary>
            /// Bezeichnung
            /// </summary>
            public string Terminal;
            /// <summary>
            /// Wicklungsstruktur
            /// </summary>
            public TrafoProfilStructure.WindingSystemRow Winding;
            /// <summary>
            /// Wicklungstyp
            /// </summary>
            public DataAdapter.WS WindingType;

            /// <summary>
            /// Konstruktor
            /// </summary>
            /// <param name="Terminal"></param>
            /// <param name="Winding"></param>
            public WindingTerminalType(string Terminal, TrafoProfilStructure.WindingSystemRow Winding)
            {
                // Reads Winding.WindingSystem immediately, so a null row throws
                // NullReferenceException here.
                this.Terminal = Terminal;
                this.WindingType = Winding.WindingSystem;
                this.Winding = Winding;
            }
            /// <summary>
            /// Ausgabe als String
            /// </summary>
            /// <returns></returns>
            public override string ToString()
            {
                // The label as formatted for the standard.
                return Terminal;
            }
        }

        /// <summary>
        /// Trafo-Wicklungszusammenstellung
        /// Wird zum Abfragen der Wicklungszusammenstellung der einzelnen Trafostandards benötigt
        /// </summary>
        public class TrafoCombinations
        {
            /// <summary>
            /// Winding
            /// </summary>
            public strWindingCombi WindingCombi;
            /// <summary>
            /// Nennübersetzung des Transformators
            /// </summary>
            public float FakRat;
            /// <summary>
            /// Float form of the eTR2VR argument; CalcTR divides the measured voltage ratio by it
            /// and CalcVR(TR, Combi) multiplies a turns ratio by it.
            /// </summary>
            public float FakTR2VR;
            /// <summary>
            /// Relaistypen
            /// </summary>
            public RelaisCombination[] RelaisCombis;
            /// <summary>
            /// Flux tag passed to the constructor; entries such as ANSInew_Combi_D_z_ use unkn.
            /// </summary>
            public eFlux Flux;
            /// <summary>
            /// Kennzahlsuche object for this combination; null for Gen_Combi_Y_ya, Gen_Combi_Ynya
            /// and Gen_Combi_XXxx, so readers must allow for null.
            /// </summary>
            public Kennzahlsuche KZS;

            /// <summary>
            /// Konstruktor
            /// </summary>
            /// <param name="WindingCombi"></param>
            /// <param name="FakRat"></param>
            /// <param name="_FakTR2VR"></param>
            /// <param name="RelaisCombis"></param>
            /// <param name="_flux"></param>
            /// <param name="_KZS"></param>
            public TrafoCombinations(strWindingCombi WindingCombi, float FakRat,
                eTR2VR _FakTR2VR, RelaisCombination[] RelaisCombis, eFlux _flux, Kennzahlsuche _KZS)
            {
                // Checked first because ToString, Limbs and CalcTR dereference WindingCombi.
                if (WindingCombi == null)
                {
                    throw new Exception("Winding Combi == null");
                }
                this.WindingCombi = WindingCombi;
                this.FakRat = FakRat;
                // Maps the enum to its factor; the names follow the first digits of each value.
                switch (_FakTR2VR)
                {
                    case eTR2VR.Fak_0_33:
                        FakTR2VR = 1.0f / 3f;
                        break;
                    case eTR2VR.Fak_0_57:
                        // 1/√3 written out as a literal, about 0.57735.
                        FakTR2VR = 0.57735026f;
                        break;
                    case eTR2VR.Fak_1_00:
                        FakTR2VR = 1f;
                        break;
                    case eTR2VR.Fak_1_73:
                        // √3 as a literal, about 1.73205.
                        FakTR2VR = 1.7320508f;
                        break;
                    case eTR2VR.Fak_3_00:
                        FakTR2VR = 3.0f;
                        break;
                    default:
                        // Reached only for an integer cast to eTR2VR outside the five names.
                        throw new Exception("Ungültiger Faktor");
                }
                // Kept by reference: several combinations are built from another's RelaisCombis,
                // so they share that array.
                this.RelaisCombis = RelaisCombis;
                this.Flux = _flux;
                this.KZS = _KZS;
            }

            /// <summary>
            /// Umrechnungsfaktor für Trafos, die in den Standard-Algorithmen nicht bereits berücksichtigt worden sind
            /// </summary>
            /// <param name="TypPrim">TypPrim</param>
            /// <param name="Kennzahl">Kennzahl</param>
            /// <returns></returns>
            static public float KorrFakTR2VR_TT(string TypPrim, int Kennzahl)
            {
                // Only T windings get a correction.
                if (TypPrim != "T")
                    return 1;
                switch (Kennzahl)
                {
                    case 0:
                        return 1f;
                    case 1:
                    case 11:
                        // √3/2 for groups 1 and 11; group 0 and every other group keep 1.
                        return 0.8660254f;
                    default:
                        return 1f;
                }
            }

            /// <summary>
            /// Second T correction; CalcTR multiplies it with the two-argument one.
            /// </summary>
            static public float KorrFakTR2VR_TT(string TypPrim, int Kennzahl, char Phase)
            {
                if (TypPrim != "T")
                    return 1f;
                // Group 0 or phase 'A' need no correction; groups 1 and 11 on another phase get
                // 1/0.75 = 4/3, so together with the first correction the total is 0.8660254 ×
                // 1.3333 ≈ 1.1547.
                if (Kennzahl == 0 || Phase == 'A')
                    return 1f;
                else if (Kennzahl == 1 || Kennzahl == 11)
                    return 1.0f / 0.75f;
                // Any other group, e.g. 6, keeps 1.
                return 1f;
            }

            /// <summary>
            /// eTR2VR
            /// </summary>
            public enum eTR2VR
            {
                /// <summary>
                /// Fak_1_00
                /// </summary>
                Fak_1_00,
                /// <summary>
                /// Fak_1_73	
                /// </summary>
                Fak_1_73,
                /// <summary>
                /// Fak_0_57
                /// </summary>
                Fak_0_57,
                /// <summary>
                /// Fak_3_00
                /// </summary>
                Fak_3_00,
                /// <summary>
                /// Fak_0_33
                /// </summary>
                Fak_0_33
            }

            /// <summary>
            /// ToString
            /// </summary>
            /// <returns></returns>
            public override string ToString()
            {
                // "D:yn" style text from the pair's windings.
                return string.Format("{0}:{1}", WindingCombi.TypPrim.PrimId, WindingCombi.TypSec.SecId);
            }

            /// <summary>
            /// Limbs
            /// </summary>
            public int Limbs
            {
                get
                {
                    // Forwarded from the winding pair: 3 for most pairs, 1 for S/s, S/sa, C/c and
                    // X/x, 2 for T/t.
                    return WindingCombi.Limbs;
                }
            }
        }

        /// <summary>
        /// Trafo-Wicklungszusammenstellung (strWindingCombi, float=FakRat, eTR2VR, RelaisCombination, eflux, Kennzahlsuche)
        /// </summary>
        public static TrafoCombinations
            Gen_Combi_Ynyn, Gen_Combi_Y_y_, Gen_Combi_Yny_, ANSInew_Combi_Yny_,
            Gen_Combi_Ynd_, xANSInew_Combi_Y_d_, Gen_Combi_Y_d_,
            Gen_Combi_Y_yn, ANSInew_Combi_Y_yn, Gen_Combi_D_yn, Gen_Combi_D_d_,
            Gen_Combi_D_y_, Gen_Combi_S_s_, Gen_Combi_S_sa, Gen_Combi_S_Sm,
            Gen_Combi_C_c_, Gen_Combi_C_cm,
            Gen_Combi_T_t_,
            Gen_Combi_D_zn, Gen_Combi_D_z_, ANSInew_Combi_D_z_,
            Gen_Combi_Y_z_, Gen_Combi_Y_zn, Gen_Combi_Y_ya, Gen_Combi_Ynya, Gen_Combi_Ynzn, Gen_Combi_Ynz_,
            Gen_Combi_Z_y_, Gen_Combi_Zny_, Gen_Combi_Z_yn, Gen_Combi_Znyn, Gen_Combi_Z_d_, Gen_Combi_Znd_, 
            ANSInew_Combi_Z_d_, ANSInew_Combi_Znd_,
            Gen_Combi_3P3p, Gen_Combi_QMqm, Gen_Combi_XXxx,
            ANSI_Combi_D_yn, ANSI_Combi_D_y_, ANSI_Combi_D_d_;

        /// <summary>
        /// Builds every TrafoCombinations entry and the three standard tables. The runtime runs it
        /// once, after all static field initializers and before any static member is first used;
        /// its statements run top to bottom, so an entry that borrows another's RelaisCombis must
        /// come after it.
        /// </summary>
        static ProfilTypes()
        {
            // Yn/yn: one entry for each even group 0 to 10 that Combi_Ynyn allows besides Ukn, all
            // with primary code H1_H0. With factor 1, CalcTR returns the plain voltage ratio, e.g.
            // 110 V and 10 V give 11.
            Gen_Combi_Ynyn = new TrafoCombinations(strWindingCombi.Combi_Ynyn, 1, TrafoCombinations.eTR2VR.Fak_1_00, new RelaisCombination[6]
			{
			    new RelaisCombination(0,RelaisCodeH.H1_H0,RelaisCodeX.X1_X0),	//1-2		0-1		1ua-1ub		1ua-1ub
			    new RelaisCombination(2,RelaisCodeH.H1_H0,RelaisCodeX.X0_X2),	//1-3		0-2		1ub-1uc		1ub-1uc
			    new RelaisCombination(4,RelaisCodeH.H1_H0,RelaisCodeX.X3_X0),	//2-3		0-0		1uc-1ua		1uc-1ua
			    new RelaisCombination(6,RelaisCodeH.H1_H0,RelaisCodeX.X0_X1),	//2-1		0-2		1ua-1ub		1ua-1ub
			    new RelaisCombination(8,RelaisCodeH.H1_H0,RelaisCodeX.X2_X0),	//3-1		0-1		1ub-1uc		1ub-1uc
			    new RelaisCombination(10,RelaisCodeH.H1_H0,RelaisCodeX.X0_X3)		//3-2		0-0		1uc-1ua		1uc-1ua
		}
            , eFlux._1P_0M5_0M5_, Kennzahlsuche.KZS_YN_yn);

            // Y/y with factor 1; its six code pairs are the same as those of Gen_Combi_Y_yn,
            // ANSInew_Combi_Y_yn and ANSI_Combi_D_d_.
            Gen_Combi_Y_y_ = new TrafoCombinations(strWindingCombi.Combi_Y_y_, 1, TrafoCombinations.eTR2VR.Fak_1_00, new RelaisCombination[6]
			{
			    new RelaisCombination(0,RelaisCodeH.H1_H3,RelaisCodeX.X1_X30),	//1-2		0-1		u1a-u1z
			    new RelaisCombination(2,RelaisCodeH.H1_H3,RelaisCodeX.X1_X20),	//1-3		0-2		u1b-u1y
			    new RelaisCombination(4,RelaisCodeH.H1_H3,RelaisCodeX.X3_X20),	//2-3		0-0		u1c-u1x
			    new RelaisCombination(6,RelaisCodeH.H1_H3,RelaisCodeX.X3_X10),	//2-1		0-2		u1x-u1c
			    new RelaisCombination(8,RelaisCodeH.H1_H3,RelaisCodeX.X2_X10),	//3-1		0-1		u1y-u1b
			    new RelaisCombination(10,RelaisCodeH.H1_H3,RelaisCodeX.X2_X30)	//3-2		0-0		u1z-u1a
		}
            , eFlux._1P_1M_0, Kennzahlsuche.KZS_Y__y_);

            // Yn/y entry with primary H1_H20; the three standard tables use ANSInew_Combi_Yny_ for
            // this pair instead.
            Gen_Combi_Yny_ = new TrafoCombinations(strWindingCombi.Combi_Yny_, 1, TrafoCombinations.eTR2VR.Fak_1_00, new RelaisCombination[6]
			{
			    //PRIM,SEK	Faktor = 1
			    new RelaisCombination(0,RelaisCodeH.H1_H20,RelaisCodeX.X1_X20),	//1-2		0-1		1ua-1vb
			    new RelaisCombination(2,RelaisCodeH.H1_H20,RelaisCodeX.X3_X20),	//1-3		0-2		1ub-1wb
			    new RelaisCombination(4,RelaisCodeH.H1_H20,RelaisCodeX.X3_X10),	//2-3		0-0		1uc-1wa
			    new RelaisCombination(6,RelaisCodeH.H1_H20,RelaisCodeX.X2_X10),	//2-1		0-2		1va-1wa
			    new RelaisCombination(8,RelaisCodeH.H1_H20,RelaisCodeX.X2_X30),	//3-1		0-1		1vb-1wc
			    new RelaisCombination(10,RelaisCodeH.H1_H20,RelaisCodeX.X1_X30)	//3-2		0-0		1vc-1ub
		}
            , eFlux._1P_1M_0, Kennzahlsuche.KZS_Y__y_);

            // The Yn/y entry of all three tables: primary H1_H30 for every group, secondary codes
            // as in Gen_Combi_Y_y_.
            ANSInew_Combi_Yny_ = new TrafoCombinations(strWindingCombi.Combi_Yny_, 1, TrafoCombinations.eTR2VR.Fak_1_00, new RelaisCombination[6]
			{
			    //PRIM,SEK	Faktor = 1
			    new RelaisCombination(0,RelaisCodeH.H1_H30,RelaisCodeX.X1_X30),	//1-2		0-1		ua-zc
			    new RelaisCombination(2,RelaisCodeH.H1_H30,RelaisCodeX.X1_X20),	//1-3		0-2		ub-za
			    new RelaisCombination(4,RelaisCodeH.H1_H30,RelaisCodeX.X3_X20),	//2-3		0-0		uc-zb
			    new RelaisCombination(6,RelaisCodeH.H1_H30,RelaisCodeX.X3_X10),	//2-1		0-2		vb-xa
			    new RelaisCombination(8,RelaisCodeH.H1_H30,RelaisCodeX.X2_X10),	//3-1		0-1		vc-xb
			    new RelaisCombination(10,RelaisCodeH.H1_H30,RelaisCodeX.X2_X30)	//3-2		0-0		va-xc
		}
            , eFlux._1P_1M_0, Kennzahlsuche.KZS_Y__y_);

            // Odd groups 1 to 11 as Combi_Ynd_ allows; Fak_1_73 makes CalcTR divide by √3, so 110
            // V and 10 V give 11 / 1.7320508 ≈ 6.351.
            Gen_Combi_Ynd_ = new TrafoCombinations(strWindingCombi.Combi_Ynd_, 1, TrafoCombinations.eTR2VR.Fak_1_73, new RelaisCombination[6]
			{
			    new RelaisCombination(1,RelaisCodeH.H1_H0,RelaisCodeX.X1_X20),	//1-2		0-1		1va-1vb
			    new RelaisCombination(3,RelaisCodeH.H1_H0,RelaisCodeX.X3_X20),	//1-3		0-2		1vb-1vc
			    new RelaisCombination(5,RelaisCodeH.H1_H0,RelaisCodeX.X3_X10),	//2-3		0-0		1vc-1va
			    new RelaisCombination(7,RelaisCodeH.H1_H0,RelaisCodeX.X2_X10),	//2-1		0-2		1ua-1vb
			    new RelaisCombination(9,RelaisCodeH.H1_H0,RelaisCodeX.X2_X30),	//3-1		0-1		1ub-1vc
			    new RelaisCombination(11,RelaisCodeH.H1_H0,RelaisCodeX.X1_X30)	//3-2		0-0		1uc-1va
		}
            , eFlux._1P_0M5_0M5_, Kennzahlsuche.KZS_YN_d_);

            // The primary code alternates between H3_H1 and H1_H3 from one odd group to the next,
            // and the secondary cycles with period three; the tables use Gen_Combi_Y_d_ for Y/d
            // instead.
            xANSInew_Combi_Y_d_ = new TrafoCombinations(strWindingCombi.Combi_Y_d_, 1, TrafoCombinations.eTR2VR.Fak_1_73, new RelaisCombination[6]
			{
			    //PRIM,SEK	Faktor = 1,7320508075689		0.6667?
			    new RelaisCombination(1,RelaisCodeH.H3_H1,RelaisCodeX.X2_X310),	//1-2		0-1		ub-uc+va
			    new RelaisCombination(3,RelaisCodeH.H1_H3,RelaisCodeX.X3_X120),	//1-3		0-2		uc-ua+ub
			    new RelaisCombination(5,RelaisCodeH.H3_H1,RelaisCodeX.X1_X230),	//2-3		0-0		ua-ub+uc
			    new RelaisCombination(7,RelaisCodeH.H1_H3,RelaisCodeX.X2_X310),	//2-1		0-2		va-vb+vc
			    new RelaisCombination(9,RelaisCodeH.H3_H1,RelaisCodeX.X3_X120),	//3-1		0-1		vc-va+vb
			    new RelaisCombination(11,RelaisCodeH.H1_H3,RelaisCodeX.X1_X230)	//3-2		0-0		vb-vc+va
		}
            , eFlux._1P_1M_0, Kennzahlsuche.KZS_Y__d_);

            // The Y/d entry of all three tables: FakRat 2/3 and the √3 factor, with one primary
            // code for all groups.
            Gen_Combi_Y_d_ = new TrafoCombinations(strWindingCombi.Combi_Y_d_, 2f / 3f, TrafoCombinations.eTR2VR.Fak_1_73, new RelaisCombination[6]
			{
			    new RelaisCombination(1,RelaisCodeH.H1_H23,RelaisCodeX.X1_X20),
			    new RelaisCombination(3,RelaisCodeH.H1_H23,RelaisCodeX.X3_X20),
			    new RelaisCombination(5,RelaisCodeH.H1_H23,RelaisCodeX.X3_X10),
			    new RelaisCombination(7,RelaisCodeH.H1_H23,RelaisCodeX.X2_X10),
			    new RelaisCombination(9,RelaisCodeH.H1_H23,RelaisCodeX.X2_X30),
			    new RelaisCombination(11,RelaisCodeH.H1_H23,RelaisCodeX.X1_X30)
		}
            , eFlux._1P_0M5_0M5_, Kennzahlsuche.KZS_Y__d_);

            // Same codes, factor and flux as ANSInew_Combi_Y_yn but a separate object; the tables
            // hold the ANSInew one.
            Gen_Combi_Y_yn = new TrafoCombinations(strWindingCombi.Combi_Y_yn, 1, TrafoCombinations.eTR2VR.Fak_1_00, new RelaisCombination[6]
			{
			    //PRIM,SEK
			    new RelaisCombination(0,RelaisCodeH.H1_H3,RelaisCodeX.X1_X30),	//1-2		0-1		ua-zc
			    new RelaisCombination(2,RelaisCodeH.H1_H3,RelaisCodeX.X1_X20),	//1-3		0-2		ub-za
			    new RelaisCombination(4,RelaisCodeH.H1_H3,RelaisCodeX.X3_X20),	//2-3		0-0		uc-zb
			    new RelaisCombination(6,RelaisCodeH.H1_H3,RelaisCodeX.X3_X10),	//2-1		0-2		vb-xa
			    new RelaisCombination(8,RelaisCodeH.H1_H3,RelaisCodeX.X2_X10),	//3-1		0-1		vc-xb
			    new RelaisCombination(10,RelaisCodeH.H1_H3,RelaisCodeX.X2_X30)	//3-2		0-0		va-xc
		}
            , eFlux._1P_1M_0, Kennzahlsuche.KZS_Y__y_);

            // The Y/yn entry of all three tables.
            ANSInew_Combi_Y_yn = new TrafoCombinations(strWindingCombi.Combi_Y_yn, 1, TrafoCombinations.eTR2VR.Fak_1_00, new RelaisCombination[6]
			{
			    //PRIM,SEK
			    new RelaisCombination(0,RelaisCodeH.H1_H3,RelaisCodeX.X1_X30),	//1-2		0-1		ua-zc
			    new RelaisCombination(2,RelaisCodeH.H1_H3,RelaisCodeX.X1_X20),	//1-3		0-2		ub-za
			    new RelaisCombination(4,RelaisCodeH.H1_H3,RelaisCodeX.X3_X20),	//2-3		0-0		uc-zb
			    new RelaisCombination(6,RelaisCodeH.H1_H3,RelaisCodeX.X3_X10),	//2-1		0-2		vb-xa
			    new RelaisCombination(8,RelaisCodeH.H1_H3,RelaisCodeX.X2_X10),	//3-1		0-1		vc-xb
			    new RelaisCombination(10,RelaisCodeH.H1_H3,RelaisCodeX.X2_X30)	//3-2		0-0		va-xc
		}
            , eFlux._1P_1M_0, Kennzahlsuche.KZS_Y__y_);

            // D/yn for the IEC and Aus tables; factor 1/√3, so 110 V and 10 V give 11 / 0.57735 ≈
            // 19.05. Primary code H1_H2 at groups 5 and 11, H1_H3 elsewhere.
            Gen_Combi_D_yn = new TrafoCombinations(strWindingCombi.Combi_D_yn, 1, TrafoCombinations.eTR2VR.Fak_0_57, new RelaisCombination[6]
			{
			    new RelaisCombination(1,RelaisCodeH.H1_H3,RelaisCodeX.X1_X0),
			    new RelaisCombination(3,RelaisCodeH.H1_H3,RelaisCodeX.X0_X2),
			    new RelaisCombination(5,RelaisCodeH.H1_H2,RelaisCodeX.X0_X1),
			    new RelaisCombination(7,RelaisCodeH.H1_H3,RelaisCodeX.X0_X1),
			    new RelaisCombination(9,RelaisCodeH.H1_H3,RelaisCodeX.X2_X0),
			    new RelaisCombination(11,RelaisCodeH.H1_H2,RelaisCodeX.X1_X0)
		}
            , eFlux._1P_0M5_0M5_, Kennzahlsuche.KZS_D__y_);

            // D/d for the IEC and Aus tables; primary H1_H2 at groups 4 and 10, H1_H3 elsewhere,
            // with factor 1.
            Gen_Combi_D_d_ = new TrafoCombinations(strWindingCombi.Combi_D_d_, 1, TrafoCombinations.eTR2VR.Fak_1_00, new RelaisCombination[6]
			{
			    new RelaisCombination(0,RelaisCodeH.H1_H3,RelaisCodeX.X1_X30),
			    new RelaisCombination(2,RelaisCodeH.H1_H3,RelaisCodeX.X1_X20),
			    new RelaisCombination(4,RelaisCodeH.H1_H2,RelaisCodeX.X3_X10),
			    new RelaisCombination(6,RelaisCodeH.H1_H3,RelaisCodeX.X3_X10),
			    new RelaisCombination(8,RelaisCodeH.H1_H3,RelaisCodeX.X2_X10),
			    new RelaisCombination(10,RelaisCodeH.H1_H2,RelaisCodeX.X1_X30)
		}
            , eFlux._1P_0M5_0M5_, Kennzahlsuche.KZS_D__d_);

            // D/y for IEC and Aus with FakRat 2: the primary code cycles H1_H23, H3_H12, H2_H31
            // every three groups while the secondary alternates X1_X20 and X2_X10.
            Gen_Combi_D_y_ = new TrafoCombinations(strWindingCombi.Combi_D_y_, 2, TrafoCombinations.eTR2VR.Fak_0_57, new RelaisCombination[6]
			{
			    new RelaisCombination(1,RelaisCodeH.H1_H23,RelaisCodeX.X1_X20),
			    new RelaisCombination(3,RelaisCodeH.H3_H12,RelaisCodeX.X2_X10),
			    new RelaisCombination(5,RelaisCodeH.H2_H31,RelaisCodeX.X1_X20),
			    new RelaisCombination(7,RelaisCodeH.H1_H23,RelaisCodeX.X2_X10),
			    new RelaisCombination(9,RelaisCodeH.H3_H12,RelaisCodeX.X1_X20),
			    new RelaisCombination(11,RelaisCodeH.H2_H31,RelaisCodeX.X2_X10)
		}
            , eFlux._1P_1M_0, Kennzahlsuche.KZS_D__y_);

            // Single-phase S/s with groups 0 and 6; the secondary code changes from X1_X0 to X0_X1
            // at 6.
            Gen_Combi_S_s_ = new TrafoCombinations(strWindingCombi.Combi_S_s_, 1, TrafoCombinations.eTR2VR.Fak_1_00, new RelaisCombination[2]
			{
			    new RelaisCombination(0,RelaisCodeH.H1_H0,RelaisCodeX.X1_X0),
			    new RelaisCombination(6,RelaisCodeH.H1_H0,RelaisCodeX.X0_X1)
		}
            , eFlux._1P_1M, Kennzahlsuche.KZS_S__s_);
            // S/sa has just group 0, as Combi_S_sa allows.
            Gen_Combi_S_sa = new TrafoCombinations(strWindingCombi.Combi_S_sa, 1, TrafoCombinations.eTR2VR.Fak_1_00, new RelaisCombination[1]
			{
			    new RelaisCombination(0,RelaisCodeH.H1_H2,RelaisCodeX.X1_X2Op)
		}
            , eFlux._1P_1M, Kennzahlsuche.KZS_S__s_);
            // The S/sd pair CalcTR recognizes by its texts; ratios measured on phase 'C' are
            // halved there.
            Gen_Combi_S_Sm = new TrafoCombinations(strWindingCombi.Combi_S_sm, 1, TrafoCombinations.eTR2VR.Fak_1_00, new RelaisCombination[2]
			{
			    new RelaisCombination(0,RelaisCodeH.H1_H0fix,RelaisCodeX.X1_X2_sm),
			    new RelaisCombination(6,RelaisCodeH.H1_H0fix,RelaisCodeX.X2_X1_sm)
		}
            , eFlux._1P_1M, Kennzahlsuche.KZS_S__s_);
            // Same code pairs as Gen_Combi_S_s_, for the C/c pair whose windings are marked
            // eUnit.Current.
            Gen_Combi_C_c_ = new TrafoCombinations(strWindingCombi.Combi_C_c_, 1, TrafoCombinations.eTR2VR.Fak_1_00, new RelaisCombination[2]
			{
			    new RelaisCombination(0,RelaisCodeH.H1_H0,RelaisCodeX.X1_X0),
			    new RelaisCombination(6,RelaisCodeH.H1_H0,RelaisCodeX.X0_X1)
		}
            , eFlux._1P_1M, Kennzahlsuche.KZS_S__s_);
            // C/cm with groups 0 and 6; Combi_C_cm's set has no Ukn.
            Gen_Combi_C_cm = new TrafoCombinations(strWindingCombi.Combi_C_cm, 1, TrafoCombinations.eTR2VR.Fak_1_00, new RelaisCombination[2]
			{
			    new RelaisCombination(0,RelaisCodeH.H1_H0,RelaisCodeX.X1_X0fix),
			    new RelaisCombination(6,RelaisCodeH.H1_H0,RelaisCodeX.X0_X1fix)
		}
            , eFlux._1P_1M, Kennzahlsuche.KZS_S__s_);
            // Groups 0, 1 and 11, exactly the cases the KorrFakTR2VR_TT corrections distinguish;
            // factor 1, so only those corrections change the ratio.
            Gen_Combi_T_t_ = new TrafoCombinations(strWindingCombi.Combi_T_t_, 1, TrafoCombinations.eTR2VR.Fak_1_00, new RelaisCombination[3]
			{
			    new RelaisCombination(0,RelaisCodeH.TT0_H1_H2,RelaisCodeX.TT0_X1_X20),			/* 0-1,2 StUbS einheitlich 1A*/
			    new RelaisCombination(1,RelaisCodeH.TT1_H1_H23,RelaisCodeX.TT1_X1_X20),			/* 0-1,2 StUbS einheitlich 1A*/
			    new RelaisCombination(11,RelaisCodeH.TT11_H1_H23,RelaisCodeX.TT11_X1_X30)		/* 0-1,3 StUbS einheitlich 1A*/
		}
            , eFlux._1P_1M, Kennzahlsuche.KZS_S__s_);

            // FakRat 2 and factor 1/3, so CalcTR turns 110 V and 10 V into 11 / 0.3333 = 33.
            Gen_Combi_D_zn = new TrafoCombinations(strWindingCombi.Combi_D_zn, 2, TrafoCombinations.eTR2VR.Fak_0_33, new RelaisCombination[6]
			{
			    //Wicklungsart PRIM,SEK, PRIM			SEK		   *2 da C20 alt
			    //siehe StUbS 2010 Tabelle 2-1
			    //       TRM-Bezeichner E,1,4		1,4,E	[10V]		[40V]
			    new RelaisCombination(0,RelaisCodeH.H1_H23,RelaisCodeX.X1_X0),   //1-2				0-1		1u,1v,1w	1v,1u,1w
			    new RelaisCombination(2,RelaisCodeH.H1_H23,RelaisCodeX.X0_X2),     //1-3				0-2		1u,1v,1w	1v,1w,1u
			    new RelaisCombination(4,RelaisCodeH.H1_H23,RelaisCodeX.X3_X0),     //2-3				0-0		1u,1w,1v	1w,1v,1u
			    new RelaisCombination(6,RelaisCodeH.H1_H23,RelaisCodeX.X0_X1),     //2-1				0-2		1w,1u,1v	1v,1w,1u
			    new RelaisCombination(8,RelaisCodeH.H1_H23,RelaisCodeX.X2_X0),     //3-1				0-1		1w,1v,1u	1v,1u,1w
			    new RelaisCombination (10,RelaisCodeH.H1_H23,RelaisCodeX.X0_X3)    //3-2				0-0		1w,1u,1v	1w,1v,1u
		}
            , eFlux._1P_1M_0, Kennzahlsuche.KZS_D__z_);

            // FakRat 3 with the 1/3 factor; the tables use ANSInew_Combi_D_z_ for D/z.
            Gen_Combi_D_z_ = new TrafoCombinations(strWindingCombi.Combi_D_z_, 3, TrafoCombinations.eTR2VR.Fak_0_33, new RelaisCombination[6]
			{
			    new RelaisCombination(0,RelaisCodeH.H1_H23,RelaisCodeX.X1_X230),
			    new RelaisCombination(2,RelaisCodeH.H1_H23,RelaisCodeX.X310_X2),
			    new RelaisCombination(4,RelaisCodeH.H1_H23,RelaisCodeX.X3_X120),
			    new RelaisCombination(6,RelaisCodeH.H1_H23,RelaisCodeX.X230_X1),
			    new RelaisCombination(8,RelaisCodeH.H1_H23,RelaisCodeX.X2_X310),
			    new RelaisCombination(10,RelaisCodeH.H1_H23,RelaisCodeX.X120_X3)
		}
            , eFlux._1P_1M_0, Kennzahlsuche.KZS_D__z_);

            // The D/z entry of all three tables, with flux unkn and the same code pairs as
            // Gen_Combi_Y_y_.
            ANSInew_Combi_D_z_ = new TrafoCombinations(strWindingCombi.Combi_D_z_, 3, TrafoCombinations.eTR2VR.Fak_0_33, new RelaisCombination[6]
			{
			    //PRIM		SEK
			    new RelaisCombination (0,RelaisCodeH.H1_H3, RelaisCodeX.X1_X30),   // 1-2		0-1		ua-zc+zb
			    new RelaisCombination (2,RelaisCodeH.H1_H3, RelaisCodeX.X1_X20),   // 1-3		0-2		ub-za+zc
			    new RelaisCombination (4,RelaisCodeH.H1_H3, RelaisCodeX.X3_X20),   // 2-3		0-0
			    new RelaisCombination (6,RelaisCodeH.H1_H3, RelaisCodeX.X3_X10),   // 2-1		0-2
			    new RelaisCombination (8,RelaisCodeH.H1_H3, RelaisCodeX.X2_X10),   // 3-1		0-1
			    new RelaisCombination (10,RelaisCodeH.H1_H3,RelaisCodeX.X2_X30)    // 3-2		0-0
		}
            , eFlux.unkn, Kennzahlsuche.KZS_D__z_);

            // FakRat 2, factor 1/√3; Gen_Combi_Ynz_ below reuses this relay array.
            Gen_Combi_Y_z_ = new TrafoCombinations(strWindingCombi.Combi_Y_z_, 2, TrafoCombinations.eTR2VR.Fak_0_57, new RelaisCombination[6]
			{
			    //PRIM,SEK
			    new RelaisCombination(1,RelaisCodeH.H1_H23,RelaisCodeX.X1_X20),	//1-2		0-1		u1z-u1y
			    new RelaisCombination(3,RelaisCodeH.H1_H23,RelaisCodeX.X3_X20),	//1-3		0-2		u1a-u1x
			    new RelaisCombination(5,RelaisCodeH.H1_H23,RelaisCodeX.X3_X10),	//2-3		0-0		u1b-u1w
			    new RelaisCombination(7,RelaisCodeH.H1_H23,RelaisCodeX.X2_X10),	//2-1		0-2		u1y-u1z
			    new RelaisCombination(9,RelaisCodeH.H1_H23,RelaisCodeX.X2_X30),	//3-1		0-1		u1x-u1a
			    new RelaisCombination(11,RelaisCodeH.H1_H23,RelaisCodeX.X1_X30)	//3-2		0-0		u1w-u1b
		}
            , eFlux.unkn, Kennzahlsuche.KZS_Y__z_);

            // Odd groups with primary H1_H3; Gen_Combi_Ynzn below reuses this relay array.
            Gen_Combi_Y_zn = new TrafoCombinations(strWindingCombi.Combi_Y_zn, 1, TrafoCombinations.eTR2VR.Fak_0_57, new RelaisCombination[6]
			{
			    //PRIM,SEK
			    new RelaisCombination(1,RelaisCodeH.H1_H3,RelaisCodeX.X1_X0),		//1-2		0-1		va-2u1z+1u1c*0.577
			    new RelaisCombination(3,RelaisCodeH.H1_H3,RelaisCodeX.X0_X2),		//1-3		0-2		vb-2u1a+u1z*0.577
			    new RelaisCombination(5,RelaisCodeH.H1_H3,RelaisCodeX.X3_X0),		//2-3		0-0		vc-2u1b+u1a*0.577
			    new RelaisCombination(7,RelaisCodeH.H1_H3,RelaisCodeX.X0_X1),		//2-1		0-2		u1va-2u1vz+u1vc*0.577
			    new RelaisCombination(9,RelaisCodeH.H1_H3,RelaisCodeX.X2_X0),		//3-1		0-1		u1vb-2u1va+u1vz*0.577
			    new RelaisCombination(11,RelaisCodeH.H1_H3,RelaisCodeX.X0_X3)	//3-2		0-0		u1vc-2u1vb+u1va*0.577
		}
            , eFlux._1P_0M5_0M5_, Kennzahlsuche.KZS_Y__z_);

            // Single group 0 and no Kennzahlsuche object, so KZS is null.
            Gen_Combi_Y_ya = new TrafoCombinations(strWindingCombi.Combi_Y_Ya, 1, TrafoCombinations.eTR2VR.Fak_1_00, new RelaisCombination[1]
			{
			    new RelaisCombination(0,RelaisCodeH.H1_H3,RelaisCodeX.X1_X3Op)
		}
            , eFlux._1P_1M, null);
            // Same shape as Gen_Combi_Y_ya: group 0 only and KZS null.
            Gen_Combi_Ynya = new TrafoCombinations(strWindingCombi.Combi_Ynya, 1, TrafoCombinations.eTR2VR.Fak_1_00, new RelaisCombination[1]
			{
			    new RelaisCombination(0,RelaisCodeH.H1_H0,RelaisCodeX.X1_X0)
		}
            , eFlux._1P_1M, null);
            // Takes Gen_Combi_Y_zn.RelaisCombis, so Gen_Combi_Y_zn must already be assigned or
            // this throws NullReferenceException; the two then share one array, though their flux
            // tags differ.
            Gen_Combi_Ynzn = new TrafoCombinations(strWindingCombi.Combi_Ynzn, 1, TrafoCombinations.eTR2VR.Fak_0_57, Gen_Combi_Y_zn.RelaisCombis, eFlux._1P_1M_0, Kennzahlsuche.KZS_Y__z_);
            // Takes Gen_Combi_Y_z_'s array under the same ordering rule, with FakRat 2 like it.
            Gen_Combi_Ynz_ = new TrafoCombinations(strWindingCombi.Combi_Ynz_, 2, TrafoCombinations.eTR2VR.Fak_0_57, Gen_Combi_Y_z_.RelaisCombis, eFlux._1P_1M_0, Kennzahlsuche.KZS_Y__z_);

            // FakRat 2/3 with the √3 factor; Gen_Combi_Z_yn and Gen_Combi_Znyn reuse this array.
            Gen_Combi_Z_y_ = new TrafoCombinations(strWindingCombi.Combi_Z_y_, 2f / 3f, TrafoCombinations.eTR2VR.Fak_1_73, new RelaisCombination[6]
			{
			    //PRIM,SEK

			    new RelaisCombination(1,RelaisCodeH.H1_H23,RelaisCodeX.X1_X20),	//1-2		0-1		u1z-u1y	Wert
			    new RelaisCombination(3,RelaisCodeH.H1_H23,RelaisCodeX.X3_X20),	//1-3		0-2		u1a-u1x	Kabel
			    new RelaisCombination(5,RelaisCodeH.H1_H23,RelaisCodeX.X3_X10),	//2-3		0-0		u1b-u1w		1
			    new RelaisCombination(7,RelaisCodeH.H1_H23,RelaisCodeX.X2_X10),	//2-1		0-2		u1y-u1z		2
			    new RelaisCombination(9,RelaisCodeH.H1_H23,RelaisCodeX.X2_X30),	//3-1		0-1		u1x-u1a		3
			    new RelaisCombination(11,RelaisCodeH.H1_H23,RelaisCodeX.X1_X30)	//3-2		0-0		u1w-u1b		4
		}
            , eFlux._1P_1M_0, Kennzahlsuche.KZS_Z__yn);
            // Same codes as Gen_Combi_Z_y_ in an array of its own.
            Gen_Combi_Zny_ = new TrafoCombinations(strWindingCombi.Combi_Zny_, 2f / 3f, TrafoCombinations.eTR2VR.Fak_1_73, new RelaisCombination[6]
			{
			    //PRIM,SEK

			    new RelaisCombination(1,RelaisCodeH.H1_H23,RelaisCodeX.X1_X20),	//1-2		0-1		u1z-u1y	Wert
			    new RelaisCombination(3,RelaisCodeH.H1_H23,RelaisCodeX.X3_X20),	//1-3		0-2		u1a-u1x	Kabel
			    new RelaisCombination(5,RelaisCodeH.H1_H23,RelaisCodeX.X3_X10),	//2-3		0-0		u1b-u1w		1
			    new RelaisCombination(7,RelaisCodeH.H1_H23,RelaisCodeX.X2_X10),	//2-1		0-2		u1y-u1z		2
			    new RelaisCombination(9,RelaisCodeH.H1_H23,RelaisCodeX.X2_X30),	//3-1		0-1		u1x-u1a		3
			    new RelaisCombination(11,RelaisCodeH.H1_H23,RelaisCodeX.X1_X30)	//3-2		0-0		u1w-u1b		4
		}
            , eFlux._1P_1M_0, Kennzahlsuche.KZS_Zn_yn);
            // Shares Gen_Combi_Z_y_'s array, so it must follow it.
            Gen_Combi_Z_yn = new TrafoCombinations(strWindingCombi.Combi_Z_yn, 2f / 3f, TrafoCombinations.eTR2VR.Fak_1_73, Gen_Combi_Z_y_.RelaisCombis, eFlux._1P_1M_0, Kennzahlsuche.KZS_Z__yn);
            // Also shares Gen_Combi_Z_y_'s array; three combinations now point at that one object.
            Gen_Combi_Znyn = new TrafoCombinations(strWindingCombi.Combi_Znyn, 2f / 3f, TrafoCombinations.eTR2VR.Fak_1_73, Gen_Combi_Z_y_.RelaisCombis, eFlux._1P_1M_0, Kennzahlsuche.KZS_Zn_yn);
            // Factor 3, so 110 V and 10 V give 11 / 3 ≈ 3.667; the tables use ANSInew_Combi_Z_d_
            // instead.
            Gen_Combi_Z_d_ = new TrafoCombinations(strWindingCombi.Combi_Z_d_, 1f / 3f, TrafoCombinations.eTR2VR.Fak_3_00, new RelaisCombination[6]
			{
			    new RelaisCombination(0,RelaisCodeH.H1_H23,RelaisCodeX.X1_X230),		//1-2		0-1		u1z-u1y+u1a+u1x*0.577 <> 2UA-xb/sqrt3
			    new RelaisCombination(2,RelaisCodeH.H1_H23,RelaisCodeX.X310_X2),		//1-3		0-2		u1y-u1z+u1b+u1w*0.577
			    new RelaisCombination(4,RelaisCodeH.H1_H23,RelaisCodeX.X3_X120),		//2-3		0-0		u1x-u1a+u1c+u1y*0.577
			    new RelaisCombination(6,RelaisCodeH.H1_H23,RelaisCodeX.X230_X1),		//2-1		0-2		u1x-u1a+u1b+u1w*0.577
			    new RelaisCombination(8,RelaisCodeH.H1_H23,RelaisCodeX.X2_X310),		//3-1		0-1		u1y-u1z+u1c+u1v*0.577
			    new RelaisCombination(10,RelaisCodeH.H1_H23,RelaisCodeX.X120_X3)		//3-2		0-0		u1z-u1y+u1a+u1x*0.577
		}
            , eFlux.unkn, Kennzahlsuche.KZS_Z__d_);
            // Same codes and factors as Gen_Combi_Z_d_; the tables use ANSInew_Combi_Znd_.
            Gen_Combi_Znd_ = new TrafoCombinations(strWindingCombi.Combi_Znd_, 1f / 3f, TrafoCombinations.eTR2VR.Fak_3_00, new RelaisCombination[6]
			{
			    new RelaisCombination(0,RelaisCodeH.H1_H23,RelaisCodeX.X1_X230),		//1-2		0-1		u1z-u1y+u1a+u1x*0.577 <> 2UA-xb/sqrt3
			    new RelaisCombination(2,RelaisCodeH.H1_H23,RelaisCodeX.X310_X2),		//1-3		0-2		u1y-u1z+u1b+u1w*0.577
			    new RelaisCombination(4,RelaisCodeH.H1_H23,RelaisCodeX.X3_X120),		//2-3		0-0		u1x-u1a+u1c+u1y*0.577
			    new RelaisCombination(6,RelaisCodeH.H1_H23,RelaisCodeX.X230_X1),		//2-1		0-2		u1x-u1a+u1b+u1w*0.577
			    new RelaisCombination(8,RelaisCodeH.H1_H23,RelaisCodeX.X2_X310),		//3-1		0-1		u1y-u1z+u1c+u1v*0.577
			    new RelaisCombination(10,RelaisCodeH.H1_H23,RelaisCodeX.X120_X3)		//3-2		0-0		u1z-u1y+u1a+u1x*0.577
		}
            , eFlux.unkn, Kennzahlsuche.KZS_Z__d_);
            // The Z/d entry of all three tables.
            ANSInew_Combi_Z_d_ = new TrafoCombinations(strWindingCombi.Combi_Z_d_, 1f / 3f, TrafoCombinations.eTR2VR.Fak_3_00, new RelaisCombination[6]
			{
			    //PRIM,SEK
			    new RelaisCombination(0,RelaisCodeH.H1_H3,RelaisCodeX.X1_X30),		//1-2		0-1		ua-zc
			    new RelaisCombination(2,RelaisCodeH.H1_H3,RelaisCodeX.X1_X20),		//1-3		0-2		ub-za
			    new RelaisCombination(4,RelaisCodeH.H1_H3,RelaisCodeX.X3_X20),		//2-3		0-0		uc-zb
			    new RelaisCombination(6,RelaisCodeH.H1_H3,RelaisCodeX.X3_X10),		//2-1		0-2		vb-xa
			    new RelaisCombination(8,RelaisCodeH.H1_H3,RelaisCodeX.X2_X10),		//3-1		0-1		vc-xb
			    new RelaisCombination(10,RelaisCodeH.H1_H3,RelaisCodeX.X2_X30)		//3-2		0-0		va-xc
		}
            , eFlux.unkn, Kennzahlsuche.KZS_Z__d_);
            // The Zn/d entry of all three tables, otherwise the same as ANSInew_Combi_Z_d_.
            ANSInew_Combi_Znd_ = new TrafoCombinations(strWindingCombi.Combi_Znd_, 1f / 3f, TrafoCombinations.eTR2VR.Fak_3_00, new RelaisCombination[6]
			{
			    //PRIM,SEK
			    new RelaisCombination(0,RelaisCodeH.H1_H3,RelaisCodeX.X1_X30),		//1-2		0-1		ua-zc
			    new RelaisCombination(2,RelaisCodeH.H1_H3,RelaisCodeX.X1_X20),		//1-3		0-2		ub-za
			    new RelaisCombination(4,RelaisCodeH.H1_H3,RelaisCodeX.X3_X20),		//2-3		0-0		uc-zb
			    new RelaisCombination(6,RelaisCodeH.H1_H3,RelaisCodeX.X3_X10),		//2-1		0-2		vb-xa
			    new RelaisCombination(8,RelaisCodeH.H1_H3,RelaisCodeX.X2_X10),		//3-1		0-1		vc-xb
			    new RelaisCombination(10,RelaisCodeH.H1_H3,RelaisCodeX.X2_X30)		//3-2		0-0		va-xc
		}
            , eFlux.unkn, Kennzahlsuche.KZS_Z__d_);
            // Twelve entries, one per clock number, matching Combi_3P3p; the primary code changes
            // every two groups in the order H1, H3, H2, FakRat is √3 and the eTR2VR factor stays
            // 1.
            Gen_Combi_3P3p = new TrafoCombinations(strWindingCombi.Combi_3P3p, 1.7320508f, TrafoCombinations.eTR2VR.Fak_1_00, new RelaisCombination[12]
			{
			    //PRIM		SEK
			    new RelaisCombination(0,RelaisCodeH.H1_H0,RelaisCodeX.X1_X3Op),			//	wie E13 / E31
			    new RelaisCombination(1,RelaisCodeH.H3_H0,RelaisCodeX.X3_X1Op),			//zustand an 3P-vorsatz
			    new RelaisCombination(2,RelaisCodeH.H3_H0,RelaisCodeX.X3_X1Op),			//zustand an 3P-vorsatz
			    new RelaisCombination(3,RelaisCodeH.H2_H0,RelaisCodeX.X1_X3Op),			//zustand an 3P-vorsatz
			    new RelaisCombination(4,RelaisCodeH.H2_H0,RelaisCodeX.X1_X3Op),			//zustand an 3P-vorsatz
			    new RelaisCombination(5,RelaisCodeH.H1_H0,RelaisCodeX.X3_X1Op),			//	wie E31 / E13
			    new RelaisCombination(6,RelaisCodeH.H1_H0,RelaisCodeX.X3_X1Op),			//	wie E31 / E13
			    new RelaisCombination(7,RelaisCodeH.H3_H0,RelaisCodeX.X1_X3Op),			//	wie 1E / 13
			    new RelaisCombination(8,RelaisCodeH.H3_H0,RelaisCodeX.X1_X3Op),			//liefert Zustand im Vorsatz  
			    new RelaisCombination(9,RelaisCodeH.H2_H0,RelaisCodeX.X3_X1Op),			//liefert Zustand im Vorsatz  
			    new RelaisCombination(10,RelaisCodeH.H2_H0,RelaisCodeX.X3_X1Op),			//liefert Zustand im Vorsatz 
			    new RelaisCombination(11,RelaisCodeH.H1_H0,RelaisCodeX.X1_X3Op)			//	wie 1E / 13
		}
            , eFlux._1P_1P_1P, Kennzahlsuche.KZS_3P_3p);
            // A single entry for group 0.
            Gen_Combi_QMqm = new TrafoCombinations(strWindingCombi.Combi_Qmqm, 1, TrafoCombinations.eTR2VR.Fak_1_00, new RelaisCombination[1]
			{
			    new RelaisCombination(0,RelaisCodeH.H1_H0,RelaisCodeX.X1_X3Op)
		}
            , eFlux.unkn, Kennzahlsuche.KZS_3P_3p);
            // Single entry and KZS null.
            Gen_Combi_XXxx = new TrafoCombinations(strWindingCombi.Combi_XXxx, 1, TrafoCombinations.eTR2VR.Fak_1_00, new RelaisCombination[1]
			{
			    new RelaisCombination(0,RelaisCodeH.H1_H0,RelaisCodeX.X1_X3Op)
		}
            , eFlux.unkn, null);

            // D/yn for the Ansi table: primary H1_H3 for every group, unlike Gen_Combi_D_yn.
            ANSI_Combi_D_yn = new TrafoCombinations(strWindingCombi.Combi_D_yn, 1, TrafoCombinations.eTR2VR.Fak_0_57, new RelaisCombination[6]
			{
			    new RelaisCombination (1,RelaisCodeH.H1_H3,RelaisCodeX.X1_X0),
			    new RelaisCombination (3,RelaisCodeH.H1_H3,RelaisCodeX.X0_X2),
			    new RelaisCombination (5,RelaisCodeH.H1_H3,RelaisCodeX.X3_X0),
			    new RelaisCombination (7,RelaisCodeH.H1_H3,RelaisCodeX.X0_X1),
			    new RelaisCombination (9,RelaisCodeH.H1_H3,RelaisCodeX.X2_X0),
			    new RelaisCombination (11,RelaisCodeH.H1_H3,RelaisCodeX.X0_X3)
		}
            , eFlux._1P_0M5_0M5_, Kennzahlsuche.KZS_D__y_);

            // D/y for the Ansi table, FakRat 1.5 and one primary code throughout.
            ANSI_Combi_D_y_ = new TrafoCombinations(strWindingCombi.Combi_D_y_, 1.5f, TrafoCombinations.eTR2VR.Fak_0_57, new RelaisCombination[6]
			{
			    new RelaisCombination (1,RelaisCodeH.H1_H3,RelaisCodeX.X1_X230),
			    new RelaisCombination (3,RelaisCodeH.H1_H3,RelaisCodeX.X310_X2),
			    new RelaisCombination (5,RelaisCodeH.H1_H3,RelaisCodeX.X3_X120),
			    new RelaisCombination (7,RelaisCodeH.H1_H3,RelaisCodeX.X230_X1),
			    new RelaisCombination (9,RelaisCodeH.H1_H3,RelaisCodeX.X2_X310),
			    new RelaisCombination (11,RelaisCodeH.H1_H3,RelaisCodeX.X120_X3)
		}
            , eFlux._1P_0M5_0M5_, Kennzahlsuche.KZS_D__y_);

            // D/d for the Ansi table: primary H1_H3 for every group, whereas Gen_Combi_D_d_
            // switches to H1_H2 at 4 and 10.
            ANSI_Combi_D_d_ = new TrafoCombinations(strWindingCombi.Combi_D_d_, 1, TrafoCombinations.eTR2VR.Fak_1_00, new RelaisCombination[6]
			{
			    new RelaisCombination(0,RelaisCodeH.H1_H3,RelaisCodeX.X1_X30),
			    new RelaisCombination(2,RelaisCodeH.H1_H3,RelaisCodeX.X1_X20),
			    new RelaisCombination(4,RelaisCodeH.H1_H3,RelaisCodeX.X3_X20),
			    new RelaisCombination(6,RelaisCodeH.H1_H3,RelaisCodeX.X3_X10),
			    new RelaisCombination(8,RelaisCodeH.H1_H3,RelaisCodeX.X2_X10),
			    new RelaisCombination(10,RelaisCodeH.H1_H3,RelaisCodeX.X2_X30)
		}
            , eFlux._1P_0M5_0M5_, Kennzahlsuche.KZS_D__d_);

            {
                // The block scopes the three locals. The Ansi table starts with the three
                // ANSI_Combi_* objects; every later position holds the same object as in the IEC
                // and Aus tables.
                TrafoCombinations[] ansi = 
				{
                        ANSI_Combi_D_d_,
                        ANSI_Combi_D_yn,
                        ANSI_Combi_D_y_,
                        Gen_Combi_D_zn,

                        ANSInew_Combi_D_z_,
                        Gen_Combi_Ynd_,
                        Gen_Combi_Ynyn,
                        ANSInew_Combi_Yny_,
                        Gen_Combi_Ynzn,
                        Gen_Combi_Ynz_,
                        Gen_Combi_Ynya,
                        Gen_Combi_Y_d_,
                        ANSInew_Combi_Y_yn,
                        Gen_Combi_Y_y_,
                        Gen_Combi_Y_zn,
                        Gen_Combi_Y_z_,
                        Gen_Combi_Y_ya,
                        ANSInew_Combi_Z_d_,
                        Gen_Combi_Z_yn,
                        Gen_Combi_Z_y_,
                        ANSInew_Combi_Znd_,
                        Gen_Combi_Znyn,
                        Gen_Combi_Zny_,
                        Gen_Combi_S_s_,
                        Gen_Combi_S_sa,
                        Gen_Combi_S_Sm,
                        Gen_Combi_C_c_,
                        Gen_Combi_C_cm,
                        Gen_Combi_3P3p,
                        Gen_Combi_QMqm,
                        Gen_Combi_T_t_
				};
                // Assigned here because the field declared near the end of the class has no
                // initializer.
                TrafoConstAnsi = ansi;

                // 31 entries, the same entries in the same order as the Aus table.
                TrafoCombinations[] iec = 
				{
					Gen_Combi_D_d_,
					Gen_Combi_D_yn,
					Gen_Combi_D_y_,
                    Gen_Combi_D_zn,

                    ANSInew_Combi_D_z_,
					Gen_Combi_Ynd_,
					Gen_Combi_Ynyn,
                    ANSInew_Combi_Yny_,
					Gen_Combi_Ynzn,
					Gen_Combi_Ynz_,
					Gen_Combi_Ynya,
					Gen_Combi_Y_d_,
                    ANSInew_Combi_Y_yn,
					Gen_Combi_Y_y_,
					Gen_Combi_Y_zn,
					Gen_Combi_Y_z_,
					Gen_Combi_Y_ya,
                    ANSInew_Combi_Z_d_,
					Gen_Combi_Z_yn,
					Gen_Combi_Z_y_,
                    ANSInew_Combi_Znd_,
					Gen_Combi_Znyn,
					Gen_Combi_Zny_,
					Gen_Combi_S_s_,
					Gen_Combi_S_sa,
					Gen_Combi_S_Sm,
					Gen_Combi_C_c_,
					Gen_Combi_C_cm,
					Gen_Combi_3P3p,
					Gen_Combi_QMqm,
					Gen_Combi_T_t_
				};
                TrafoConstIEC = iec;

                // Its own array with the IEC entries, so replacing a slot in one table leaves the
                // other unchanged.
                TrafoCombinations[] aus = 
				{
					Gen_Combi_D_d_,
					Gen_Combi_D_yn,
					Gen_Combi_D_y_,
                    Gen_Combi_D_zn,

                    ANSInew_Combi_D_z_,
					Gen_Combi_Ynd_,
					Gen_Combi_Ynyn,
					ANSInew_Combi_Yny_,
					Gen_Combi_Ynzn,
					Gen_Combi_Ynz_,
					Gen_Combi_Ynya,
					Gen_Combi_Y_d_,
					ANSInew_Combi_Y_yn,
					Gen_Combi_Y_y_,
					Gen_Combi_Y_zn,
					Gen_Combi_Y_z_,
					Gen_Combi_Y_ya,
					ANSInew_Combi_Z_d_,
					Gen_Combi_Z_yn,
					Gen_Combi_Z_y_,
					ANSInew_Combi_Znd_,
					Gen_Combi_Znyn,
					Gen_Combi_Zny_,
					Gen_Combi_S_s_,
					Gen_Combi_S_sa,
					Gen_Combi_S_Sm,
					Gen_Combi_C_c_,
					Gen_Combi_C_cm,
					Gen_Combi_3P3p,
					Gen_Combi_QMqm,
					Gen_Combi_T_t_
				};
                TrafoConstAus = aus;
            }
        }

        /// <summary>
        /// No initializer, so the values set by the static constructor stay; an initializer here
        /// would run before the constructor and then be overwritten by it.
        /// </summary>
        static public TrafoCombinations[] TrafoConstAnsi, TrafoConstIEC, TrafoConstAus;

        /// <summary>
        /// Letters 'A' to 'Z', so Phases[n] is the letter for phase index n; the letters 'A' and
        /// 'C' tested in CalcTR and KorrFakTR2VR_TT are among them.
        /// </summary>
        public static char[] Phases = "ABCDEFGHIJKLMNOPQRSTUVWXYZ".ToCharArray();

        /// <summary>
        /// Berechnet das Übersetzungsverhältnis aus den eingegebenen Primär- und Sekundärspannungen (=Klemmenspannungen)
        /// Bei Unbalance-Eingaben wird VR an U der Phase A ermittelt.
        /// </summary>
        /// <param name="UPrim">UPrim</param>
        /// <param name="USec">USec</param>
        /// <returns></returns>
        static public float CalcVR(float UPrim, float USec)
        {
            // A zero on either side gives NaN rather than 0 or infinity, and NaN then carries
            // through CalcTR.
            if (UPrim == 0f || USec == 0f)
            {
                return float.NaN;
            }
            // Example: 110 and 10 give 11.
            return UPrim / USec;
        }

        /// <summary>
        /// Berechnet das Nennübersetzungsverhältnis aus dem Gemessenen
        /// </summary>
        /// <param name="TR">TR</param>
        /// <param name="Combi">Combi</param>
        /// <returns></returns>
        static public float CalcVR(float TR, TrafoCombinations Combi)
        {
            // Multiplies back by the factor CalcTR divides by: a TR of 6.351 with √3 gives about
            // 11.
            return TR * Combi.FakTR2VR;
        }

        /// <summary>
        /// Berechnet aus den Spannung und dem Winkel die TR
        /// </summary>
        /// <param name="Combi">Combi</param>
        /// <param name="UPrim">UPrim</param>
        /// <param name="USec">USec</param>
        /// <param name="kennzahl">kennzahl</param>
        /// <param name="phase">phase</param>
        /// <returns></returns>
        static public float CalcTR(TrafoCombinations Combi, float UPrim, float USec, int kennzahl, char phase)
        {
            // Only the S/sd pair and T windings change corr; every other combination divides the
            // plain voltage ratio by its factor.
            float corr = 1;//Die mit Testset gemessenen TR sind Kennzahlunabhängig und bereits korrigiert
            // Matches the S/sd pair by its texts rather than by reference.
            if (Combi.WindingCombi.TypPrim.PrimText == "S" && Combi.WindingCombi.TypSec.SecText == "sd")
            {
                if (phase == 'C')
                {
                    // Phase 'C' is halved: Gen_Combi_S_Sm with 100 V and 10 V gives 10 × 0.5 / 1 =
                    // 5.
                    corr = (float)0.5;
                }
            }
            else
                if (Combi.WindingCombi.TypPrim.PrimText == "T")
                {
                    // Both T corrections multiply: group 11 on phase 'C' gives 0.8660254 × 4/3 ≈
                    // 1.1547.
                    corr = TrafoCombinations.KorrFakTR2VR_TT(Combi.WindingCombi.TypPrim.PrimId, kennzahl);
                    corr *= TrafoCombinations.KorrFakTR2VR_TT(Combi.WindingCombi.TypPrim.PrimId, kennzahl, phase);
                }

            // NaN when either voltage is 0, and it carries through the rest.
            float v = CalcVR(UPrim, USec);
            float TR = v * corr;
            // Worked: Gen_Combi_Ynd_ with 110 V and 10 V, group 1, phase 'A' gives 11 / 1.7320508
            // ≈ 6.351.
            return (TR / Combi.FakTR2VR);
        }
        /// <summary>
        /// Berechnet aus den Spannung und dem Winkel die TR
        /// </summary>
        /// <param name="Combi">Combi</param>
        /// <param name="UPrim">UPrim</param>
        /// <param name="USec">USec</param>
        /// <returns></returns>
        [Obsolete("neu mit kennzahl", true)]
        static public float CalcTR(TrafoCombinations Combi, float UPrim, float USec)
        {
            // Obsolete with error set, so calls to this overload do not compile.
            float v = CalcVR(UPrim, USec);
            float TR = v;
            return (TR / Combi.FakTR2VR);
        }

        /// <summary>
        /// Liefert die Relaistypen aus Wicklungssystem und Vektorgruppe für Trafos nach IEC
        /// </summary>
        /// <param name="Trafo">Trafo</param>
        /// <param name="VectorGroup">VectorGroup</param>
        /// <returns></returns>
        static public RelaisCombination GetRelaisCombination(TrafoCombinations Trafo, int VectorGroup)
        {
            // Linear search by clock number; the first match wins.
            foreach (RelaisCombination RC in Trafo.RelaisCombis)
            {
                if (VectorGroup == RC.Kennz.i)
                    return RC;
            }
            // Null when the number is not listed: Gen_Combi_Ynd_ with 0 finds nothing because it
            // lists only odd groups, while 5 finds the X3_X10 entry.
            return null;
        }

        /// <summary>
        /// Liefert die Relaistypen aus Wicklungssystem und Vektorgruppe für Trafos nach IEC
        /// </summary>
        /// <param name="Trafo">Trafo</param>
        /// <param name="VectorGroup">VectorGroup</param>
        /// <returns></returns>
        static public RelaisCombination GetRelaisCombination(TrafoCombinations Trafo, VectorGroups VectorGroup)
        {
            // Same search through the overloaded ==, i.e. by number.
            foreach (RelaisCombination RC in Trafo.RelaisCombis)
            {
                if (VectorGroup == RC.Kennz)
                    return RC;
            }
            return null;
        }

        /// <summary>
        /// Liefert die Relaistypkonfiguration für einen bestimmten Standard
        /// </summary>
        /// <param name="Ph">Ph</param>
        /// <param name="Combi">Combi</param>
        /// <param name="Standard">Standard</param>
        /// <param name="WS1">WS1</param>
        /// <param name="WS2">WS2</param>
        /// <returns></returns>
        static public string GetRelaisConfig(char Ph, RelaisCombination Combi, DataAdapter.Standards Standard, DataAdapter.WS WS1, DataAdapter.WS WS2)
        {
            // Fetches the standard object once and uses it for both sides.
            clStandard std = clStandard.Get(Standard);
            string res = std.GetRelaisConf((RelaisCodeHX)Combi.Prim.Phase(Ph), WS1);
            // Secondary code for the same phase, formatted for WS2 and appended after ":", giving
            // "primary:secondary".
            res += ":" + std.GetRelaisConf((RelaisCodeHX)Combi.Sec.Phase(Ph), WS2);
            return res;
        }

        /// <summary>
        /// Liefert die Trafo-Wicklungszusammenstellungen eines Standards
        /// </summary>
        /// <param name="Standard">Standard</param>
        /// <returns></returns>
        static public TrafoCombinations[] GetTrafoCombinations(DataAdapter.Standards Standard)
        {
            // Delegates to the TrafoTable of the standard object.
            return clStandard.Get(Standard).TrafoTable;
        }

        /// <summary>
        /// Liefert die Trafo-Wicklungszusammenstellung zu einer Wicklungszusammenstellung
        /// </summary>
        /// <param name="WSCombi">WSCombi</param>
        /// <param name="Std">Std</param>
        /// <returns></returns>
        static public TrafoCombinations GetTrafoCombination(strWindingCombi WSCombi, clStandard Std)
        {
            // Std performs the search; the other overloads only build its arguments.
            return Std.GetTrafoCombination(WSCombi);
        }

        /// <summary>
        /// Liefert die Trafo-Wicklungszusammenstellung zu einer Wicklungszusammenstellung
        /// </summary>
        /// <param name="WSCombi">WSCombi</param>
        /// <param name="Standard">Standard</param>
        /// <returns></returns>
        static public TrafoCombinations GetTrafoCombination(strWindingCombi WSCombi, DataAdapter.Standards Standard)
        {
            // Converts the enum with clStandard.Get first.
            return GetTrafoCombination(WSCombi, clStandard.Get(Standard));
        }

        /// <summary>
        /// Liefert die Trafo-Wicklungszusammenstellung zu den Wicklungsbezeichnungen
        /// </summary>
        /// <param name="TypPrim">TypPrim</param>
        /// <param name="TypSec">TypSec</param>
        /// <param name="std">std</param>
        /// <returns></returns>
        static public TrafoCombinations GetTrafoCombination(string TypPrim, string TypSec, clStandard std)
        {
            // strWindingCombi.Get throws for unknown names or an unlisted pair before the standard
            // is asked.
            return std.GetTrafoCombination(strWindingCombi.Get(TypPrim, TypSec));
        }

        /// <summary>
        /// Liefert die Trafo-Wicklungszusammenstellung zu den Wicklungsbezeichnungen
        /// </summary>
        /// <param name="TypPrim">TypPrim</param>
        /// <param name="TypSec">TypSec</param>
        /// <param name="Standard">Standard</param>
        /// <returns></returns>
        static public TrafoCombinations GetTrafoCombination(string TypPrim, string TypSec, DataAdapter.Standards Standard)
        {
            // Converts the enum, then calls the overload above.
            return GetTrafoCombination(TypPrim, TypSec, clStandard.Get(Standard));
        }

        /// <summary>
        /// Sucht die Trafo-Wicklungszusammenstellung zu einer Wicklungszusammenstellung
        /// </summary>
        /// <param name="WSCombi">WSCombi</param>
        /// <param name="Std">Std</param>
        /// <returns></returns>
        static public TrafoCombinations FindTrafoCombination(strWindingCombi WSCombi, clStandard Std)
        {
            // Find variant; what happens with an unlisted pair is left to Std.
            return Std.FindTrafoCombination(WSCombi);
        }

        /// <summary>
        /// Sucht die Trafo-Wicklungszusammenstellung zu einer Wicklungszusammenstellung
        /// </summary>
        /// <param name="WSCombi">WSCombi</param>
        /// <param name="Standard">Standard</param>
        /// <returns></returns>
        static public TrafoCombinations FindTrafoCombination(strWindingCombi WSCombi, DataAdapter.Standards Standard)
        {
            // Converts the enum with clStandard.Get first.
            return FindTrafoCombination(WSCombi, clStandard.Get(Standard));
        }

        /// <summary>
        /// Sucht die Trafo-Wicklungszusammenstellung zu den Wicklungsbezeichnungen
        /// </summary>
        /// <param name="TypPrim">TypPrim</param>
        /// <param name="TypSec">TypSec</param>
        /// <param name="std">std</param>
        /// <returns></returns>
        static public TrafoCombinations FindTrafoCombination(string TypPrim, string TypSec, clStandard std)
        {
            // strWindingCombi.Find gives null for a valid but unlisted pair, and that null is
            // handed to std; unknown names still throw from GetWinding.
            return std.FindTrafoCombination(strWindingCombi.Find(TypPrim, TypSec));
        }

        /// <summary>
        /// Sucht die Trafo-Wicklungszusammenstellung zu den Wicklungsbezeichnungen
        /// </summary>
        /// <param name="TypPrim">TypPrim</param>
        /// <param name="TypSec">TypSec</param>
        /// <param name="Standard">Standard</param>
        /// <returns></returns>
        static public TrafoCombinations FindTrafoCombination(string TypPrim, string TypSec, DataAdapter.Standards Standard)
        {
            // Converts the enum, then calls the overload above.
            return FindTrafoCombination(TypPrim, TypSec, clStandard.Get(Standard));
        }

        /// <summary>
        /// Liefert den Trafotyp aus einem String
        /// </summary>
        /// <param name="TransformerType">TransformerType</param>
        /// <returns></returns>
		static public ArrayList GetTrafoTypeSplit(string TransformerType)
		{
            // Splits a type string into windings and vector groups. At each position it tries a
            // two-character winding name, a one-character one, '?', a two-digit group (10 or 11
            // only) and a one-digit group, keeping the first that works. Worked: "Yd5" → "Y" gives
            // Winding_Y_, "d" gives Winding_D_, "5" gives V5. A null input throws at the first
            // TrimStart.
            string src = TransformerType;
			ArrayList Liste = new ArrayList();
			// Characters consumed by the current token; each branch that adds an element sets it,
			// and Remove uses it below.
			int Length = 0;
			// Remove Trimable chars.
            src = src.TrimStart(cTrimType);
            // Runs until every character is consumed; each round removes Length characters plus
            // any separators after them.
            while (src.Length > 0)
            {
			    // Two characters are tried first so "yn" becomes Winding_Yn rather than Winding_Y_
			    // and a stray n; with one character left Substring throws and the single-character
			    // try runs.
			    try
			    {
                    // First read the winding systems.
                    Liste.Add(ProfilTypes.GetWinding(src.Substring(0, 2)));
				    Length = 2;
			    }
			    catch
			    {
				    try
				    {
                        // Single-character names, e.g. "D" at the start of "Dyn11".
                        Liste.Add(ProfilTypes.GetWinding(src.Substring(0, 1)));
					    Length = 1;
				    }
				    catch
				    {
					    if (src[0] == '?')
					    {
						    Liste.Add(ProfilTypes.VectorGroups.Ukn);
						    Length = 1;
					    }
					    else
					    {
						    try
						    {
							    // Then read the vector groups.
								int i = Convert.ToInt16(src.Substring(0, 2));
                                // Only 10 and 11 are taken as two digits; "05" is rejected here
                                // and becomes V0 then V5 one digit at a time, and a non-number
                                // such as "5y" throws in the conversion.
                                if (i < 10 || i > 11) throw new Exception();
								// VectorGroups.Get(int) returns V10 or V11 here.
								Liste.Add(ProfilTypes.VectorGroups.Get(i));
							    Length = 2;
						    }
						    catch
						    {
							    try
							    {
                                    // Get(string) catches its own errors and returns Ukn, so an
                                    // unrecognized character is added as Ukn and consumed.
                                    Liste.Add(ProfilTypes.VectorGroups.Get(src.Substring(0, 1)));
								    Length = 1;
							    }
							    catch
							    {
								    break;
							    }
						    }
					    }
				    }
			    }
                // Removes the token and the separators after it before the next round.
                src = src.Remove(0, Length);
                src = src.TrimStart(cTrimType);
            }
			// A mixed list of strWinding and VectorGroups objects in input order; callers must
			// check each element's type.
			return Liste;
		}
    }
}
