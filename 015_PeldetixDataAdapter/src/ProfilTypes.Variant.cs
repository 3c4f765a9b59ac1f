/*
 * Holds a fixed catalogue for describing transformer windings, and helpers that look entries up by
 * name and do the ratio arithmetic. The catalogue has single windings (strWinding) with terminal
 * counts and voltage lists, primary/secondary pairs (strWindingCombi) with their allowed clock
 * numbers, and per-standard TrafoCombinations that add ratio factors and one relay-code pair per
 * clock number. Lookups go from text to shared objects: GetWinding resolves a name,
 * strWindingCombi.Get pairs two windings, and a clStandard object returns the TrafoCombinations
 * for that pair. GetTrafoTypeSplit breaks a type string such as "Dyn11" into those windings and
 * vector groups, and CalcTR and CalcVR convert between measured voltage ratio and turns ratio
 * using the combination's factor. All catalogue objects are static singletons built by field
 * initializers in textual order, and windings and voltage types are compared by reference, which
 * only works because everyone uses these shared instances.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Peldetix.DataAdapter;

namespace Peldetix.DataAdapter
{
    /// <summary>
    /// All fields and methods declared directly in this class are static, so it works as a holder:
    /// the nested catalogue types, their shared instances and the lookup helpers are reached
    /// through ProfilTypes without creating an object.
    /// </summary>
    public class ProfilTypes
    {
        /// <summary>
        /// Evaluated once when ProfilTypes initializes; GetExecutingAssembly returns the assembly
        /// that contains this code, so the value is the adapter's own version even when a caller in
        /// another assembly reads it.
        /// </summary>
        public static Version VersionTrafoAdapter = Assembly.GetExecutingAssembly().GetName().Version;

        /// <summary>
        /// Closed set of units: the constructor is private, so Volt, kVolt and Current are the only
        /// instances and code can compare Unit references directly.
        /// </summary>
        public class Unit
        {
            /// <summary>
            /// Per-unit number; it does not follow declaration order: Volt is 0, Current 1 and
            /// kVolt 2.
            /// </summary>
            public int i;
            public string Einheit;
            /// <summary>
            /// Long name; Volt and kVolt both carry "Voltage", so Bez alone cannot tell them apart
            /// while Einheit can.
            /// </summary>
            public string Bez;

            private Unit(int i, string unit, string Bez)
            {
                this.i = i;
                this.Einheit = unit;
                this.Bez = Bez;
            }

            /// <summary>
            /// Returns the short symbol rather than Bez, so kVolt prints as "kV" and Current as
            /// "A".
            /// </summary>
            public override string ToString()
            {
                return this.Einheit;
            }
            public static Unit Volt = new Unit(0, "V", "Voltage");
            public static Unit kVolt = new Unit(2, "kV", "Voltage");
            public static Unit Current = new Unit(1, "A", "Current");
        }

        /// <summary>
        /// One winding type: an upper-case id and text for use as a primary, lower-case ones for
        /// use as a secondary, a terminal count and two candidate voltage lists. GetWinding accepts
        /// any of the four names, so "D", "d" and "∆" all resolve to the same Winding_D_ object,
        /// and pairing code then compares these objects by reference.
        /// </summary>
        public class strWinding
        {
            public string PrimId;
            public string PrimText;
            public string SecId;
            public string SecText;
            public bool TapsAllowed;
            /// <summary>
            /// Current for Winding_C_ and Winding_Cm, Voltage for every other instance defined
            /// below.
            /// </summary>
            public eUnit Unit;
            /// <summary>
            /// Terminal count passed to GetWindingTerminals(int): 2 gives one label, 3 gives three,
            /// 4 gives six, and any other count, such as Winding_XX's 1, gives an empty array.
            /// </summary>
            public int Terminals;
            /// <summary>
            /// Voltage choices without the 250 V option; Udef250 is used with it. For windings
            /// built through the array constructor both fields hold the same array.
            /// </summary>
            public IList<VoltageType> Udef;
            public IList<VoltageType> Udef250;

            /// <summary>
            /// Constructor for windings that have a single voltage list: it forwards the array as
            /// both Udef and Udef250, so UdefAuto returns it whatever the option. Winding_C_, for
            /// instance, offers Voltages_1_40 in both cases.
            /// </summary>
            public strWinding(string PrimId, string PrimText, string SecId, string SecText, bool TapsAllowed, eUnit Unit, int Terminals, VoltageType[] Udef)
                : this(PrimId, PrimText, SecId, SecText, TapsAllowed, Unit, Terminals, (IList<VoltageType>)Udef, (IList<VoltageType>)Udef)
            {
            }
            /// <summary>
            /// Stores the list references as given; the static lists are shared, not copied, so
            /// every winding built from Voltages_10_100A refers to the one List object and a change
            /// to it affects all of them.
            /// </summary>
            public strWinding(string PrimId, string PrimText, string SecId, string SecText, bool TapsAllowed, eUnit Unit, int Terminals, IList<VoltageType> Udef, IList<VoltageType> Udef250)
            {
                this.PrimId = PrimId;
                this.PrimText = PrimText;
                this.SecId = SecId;
                this.SecText = SecText;
                this.TapsAllowed = TapsAllowed;
                this.Unit = Unit;
                this.Terminals = Terminals;
                this.Udef = Udef;
                this.Udef250 = Udef250;
            }

            /// <summary>
            /// Chooses by the option flag: Winding_D_ returns Voltages_10_250A (10V, 40V, 100V,
            /// 250V, Auto) when Opt250V is true and Voltages_10_100A (10V, 40V, 100V, Auto) when it
            /// is false.
            /// </summary>
            public IList<VoltageType> UdefAuto(bool Opt250V)
            {
                if (Opt250V)
                    return Udef250;
                else
                    return Udef;
            }

            /// <summary>
            /// Prints the primary id even when the winding serves as a secondary, so Winding_Yn
            /// shows "Yn" rather than "yn".
            /// </summary>
            public override string ToString()
            {
                return PrimId;
            }

            /// <summary>
            /// These constructors read VoltageType's static lists; VoltageType is a separate nested
            /// class that the runtime initializes on first access, so those lists are already built
            /// when the constructors run.
            /// </summary>
            public static strWinding Winding_D_ = new strWinding("D", "∆", "d", "∆", true, ProfilTypes.eUnit.Voltage, 3, VoltageType.Voltages_10_100A, VoltageType.Voltages_10_250A);
            public static strWinding Winding_Yn = new strWinding("Yn", "Yn", "yn", "yn", true, ProfilTypes.eUnit.Voltage, 4, VoltageType.Voltages_10_100A, VoltageType.Voltages_10_250A);
            public static strWinding Winding_Y_ = new strWinding("Y", "Y", "y", "y", true, ProfilTypes.eUnit.Voltage, 3, VoltageType.Voltages_10_100A, VoltageType.Voltages_10_250A);
            public static strWinding Winding_Z_ = new strWinding("Z", "Z", "z", "z", true, ProfilTypes.eUnit.Voltage, 3, VoltageType.Voltages_10_100A, VoltageType.Voltages_10_250A);
            public static strWinding Winding_ZN = new strWinding("Zn", "Zn", "zn", "zn", true, ProfilTypes.eUnit.Voltage, 4, VoltageType.Voltages_10_100A, VoltageType.Voltages_10_250A);
            public static strWinding Winding_S_ = new strWinding("S", "S", "s", "s", true, ProfilTypes.eUnit.Voltage, 2, VoltageType.Voltages_10_100A, VoltageType.Voltages_10_250A);
            public static strWinding Winding_Sd = new strWinding("Sd", "Sd", "sd", "sd", true, ProfilTypes.eUnit.Voltage, 4, VoltageType.Voltages_10_100A, VoltageType.Voltages_10_250A);
            public static strWinding Winding_T_ = new strWinding("T", "T", "t", "t", true, ProfilTypes.eUnit.Voltage, 3, VoltageType.Voltages_10_100A, VoltageType.Voltages_10_250A);
            /// <summary>
            /// Current winding with the single list Voltages_1_40 and two terminals, so
            /// GetWindingTerminals gives only "1-2".
            /// </summary>
            public static strWinding Winding_C_ = new strWinding("C", "CT", "c", "ct", true, ProfilTypes.eUnit.Current, 2, VoltageType.Voltages_1_40);
            /// <summary>
            /// The only winding here with TapsAllowed false; four terminals give the six labels
            /// from "1-2" to "3-0".
            /// </summary>
            public static strWinding Winding_Cm = new strWinding("Cm", "CTm", "cm", "ctm", false, ProfilTypes.eUnit.Current, 4, VoltageType.Voltages_1_40);
            /// <summary>
            /// Offers only Voltage_Ext, whatever the 250 V option.
            /// </summary>
            public static strWinding Winding_3P = new strWinding("3P", "3P", "3p", "3P", true, ProfilTypes.eUnit.Voltage, 3, VoltageType.Voltages_Ext);
            /// <summary>
            /// One terminal, so GetWindingTerminals yields no labels; its lists start at 1V and
            /// reach 100V or, with the option, 250V.
            /// </summary>
            public static strWinding Winding_XX = new strWinding("X", "X", "x", "x", true, ProfilTypes.eUnit.Voltage, 1, VoltageType.Voltages_1_100, VoltageType.Voltages_1_250);
            /// <summary>
            /// All four names are "?", so GetWinding("?") returns this winding.
            /// </summary>
            public static strWinding Winding_QM = new strWinding("?", "?", "?", "?", true, ProfilTypes.eUnit.Voltage, 4, VoltageType.Voltages_10_100A, VoltageType.Voltages_10_250A);
            public static strWinding Winding_Ya = new strWinding("Ya", "Ya", "ya", "ya", true, ProfilTypes.eUnit.Voltage, 3, VoltageType.Voltages_10_100A, VoltageType.Voltages_10_250A);
            public static strWinding Winding_Sa = new strWinding("Sa", "Sa", "sa", "sa", true, ProfilTypes.eUnit.Voltage, 2, VoltageType.Voltages_10_100A, VoltageType.Voltages_10_250A);

            /// <summary>
            /// Search order for GetWinding and Validate: the first entry whose name fields match
            /// wins, and only windings listed here can be found by name.
            /// </summary>
            public static strWinding[] WindingConst = new strWinding[] { Winding_D_, Winding_Yn, Winding_Y_, Winding_Z_, Winding_ZN, Winding_S_, Winding_C_, Winding_Cm, Winding_3P, Winding_QM, Winding_Ya, Winding_Sa, Winding_Sd, Winding_T_ };
        }

        /// <summary>
        /// Pairs a terminal label, as formatted for a standard, with the winding-system row it was
        /// made for; GetWindingTerminals(strWinding, ...) builds one per terminal pair.
        /// </summary>
        public class WindingTerminalType
        {
            public string Terminal;
            public TrafoProfilStructure.WindingSystemRow Winding;
            /// <summary>
            /// Taken from the row's WindingSystem once, in the constructor, rather than read from
            /// the row on each access.
            /// </summary>
            public DataAdapter.WS WindingType;

            /// <summary>
            /// Reads Winding.WindingSystem at once, so passing a null row throws
            /// NullReferenceException here.
            /// </summary>
            public WindingTerminalType(string Terminal, TrafoProfilStructure.WindingSystemRow Winding)
            {
                this.Terminal = Terminal;
                this.WindingType = Winding.WindingSystem;
                this.Winding = Winding;
            }

            public override string ToString()
            {
                return Terminal;
            }
        }

        /// <summary>
        /// Specifies the Voltage
        /// </summary>
        public class VoltageType
        {
            /// <summary>
            /// Display name and one of the two keys GetVoltageType matches; isExtVoltage tests its
            /// "Ext" prefix.
            /// </summary>
            public string Bez;
            /// <summary>
            /// Second lookup key for GetVoltageType, e.g. "10" for Voltage_10V and "A" for
            /// Voltage_Auto.
            /// </summary>
            public string TRMk2Code;
            public string TRMk3Code;
            /// <summary>
            /// Filled from the constructor's Idx argument; values repeat, e.g. 2 for both
            /// Voltage_10V and Voltage_10VP and 1 for Voltage_40V, Voltage_Ext, Voltage_ExtC and
            /// Voltage_Auto, so it is not a unique key.
            /// </summary>
            public int TRMk3Idx;
            /// <summary>
            /// Nominal value as a float; Voltage_Auto carries 40, the same as Voltage_40V.
            /// </summary>
            public float Unom;

            /// <summary>
            /// Declared without an access modifier, so it is private: the static fields below are
            /// the only VoltageType objects, which is what lets Validate and isMemberOf compare
            /// references.
            /// </summary>
            VoltageType(string Bez, string TRMk2Code, string TRMk3Code, int Idx, float Unom)
            {
                this.Bez = Bez;
                this.TRMk2Code = TRMk2Code;
                this.TRMk3Code = TRMk3Code;
                this.TRMk3Idx = Idx;
                this.Unom = Unom;
            }

            public override string ToString()
            {
                return Bez;
            }

            /// <summary>
            /// Return CheckVoltage if it is is in PossiblevVoltages Else the first item of PossibleVoltages
            /// </summary>
            /// <param name="PossibleVoltages"></param>
            /// <param name="CheckVoltage"></param>
            /// <returns></returns>
            public static VoltageType Validate(IList<VoltageType> PossibleVoltages, VoltageType CheckVoltage)
            {
                // VoltageType defines no equality of its own, and the object casts make this a
                // plain reference test. Example: Validate(Voltages_1_40, Voltage_100V) finds no
                // match and returns Voltage_1V; a null CheckVoltage also falls back. An empty list
                // makes PossibleVoltages[0] throw.
                foreach (VoltageType v in PossibleVoltages)
                    if ((object)v == (object)CheckVoltage)
                        return CheckVoltage;

                return PossibleVoltages[0];
            }

            /// <summary>
            /// Searches Voltages_All only, so Voltage_10VP and Voltage_ExtC are never returned.
            /// "10" or "10V" give Voltage_10V, "A" or "Auto" give Voltage_Auto, and an unmatched
            /// value returns null, which callers must check.
            /// </summary>
            public static VoltageType GetVoltageType(string Value)
            {
                foreach (VoltageType v in Voltages_All)
                {
                    if (v.TRMk2Code == Value || v.Bez == Value)
                        return v;
                }

                return null;
            }


            /// <summary>
            /// The list fields further down must stay below these instances: static initializers
            /// run in textual order, and a list built earlier would capture null entries.
            /// </summary>
            public static VoltageType Voltage_1V = new VoltageType("1V", "1", "4", 3, 1);
            public static VoltageType Voltage_10V = new VoltageType("10V", "10", "3", 2, 10);
            public static VoltageType Voltage_10VP = new VoltageType("10VP", "10P", "5", 2, 9);
            public static VoltageType Voltage_40V = new VoltageType("40V", "40", "2", 1, 40);
            public static VoltageType Voltage_100V = new VoltageType("100V", "100", "1", 0, 100);
            public static VoltageType Voltage_250V = new VoltageType("250V", "250", "8", 4, 250);
            public static VoltageType Voltage_Ext = new VoltageType("Extern", "E", "7", 1, 14);
            public static VoltageType Voltage_ExtC = new VoltageType("ExtCal", "", "6", 1, 14);

            /// <summary>
            /// Shares TRMk3Code, TRMk3Idx and Unom with Voltage_40V but has its own Bez and
            /// TRMk2Code, so lookups and reference tests keep the two apart.
            /// </summary>
            public static VoltageType Voltage_Auto = new VoltageType("Auto", "A", "2", 1, 40);

            /// <summary>
            /// Candidate ranges per winding. The lists whose names end in A close with
            /// Voltage_Auto; Validate falls back to element 0, which is 10V for Voltages_10_100A
            /// and Voltages_10_250A and 1V for Voltages_1_100 and Voltages_1_250.
            /// </summary>
            public static List<VoltageType> Voltages_1_100 = new List<VoltageType>(new VoltageType[] { Voltage_1V, Voltage_10V, Voltage_40V, Voltage_100V });
            public static List<VoltageType> Voltages_10_100A = new List<VoltageType>(new VoltageType[] { Voltage_10V, Voltage_40V, Voltage_100V, Voltage_Auto });
            public static List<VoltageType> Voltages_1_250 = new List<VoltageType>(new VoltageType[] { Voltage_1V, Voltage_10V, Voltage_40V, Voltage_100V, Voltage_250V });
            public static List<VoltageType> Voltages_10_250A = new List<VoltageType>(new VoltageType[] { Voltage_10V, Voltage_40V, Voltage_100V, Voltage_250V, Voltage_Auto });
            /// <summary>
            /// Plain arrays rather than List objects; both kinds satisfy IList&lt;VoltageType&gt;,
            /// so Validate, isMemberOf and UdefAuto accept them alike, but an array cannot grow.
            /// </summary>
            public static VoltageType[] Voltages_1_40 = new VoltageType[] { Voltage_1V, Voltage_10V, Voltage_40V };
            public static VoltageType[] Voltages_Ext = new VoltageType[] { Voltage_Ext };
            /// <summary>
            /// The set GetVoltageType searches; it leaves out Voltage_10VP and Voltage_ExtC.
            /// </summary>
            public static List<VoltageType> Voltages_All = new List<VoltageType>(new VoltageType[] { Voltage_1V, Voltage_10V, Voltage_40V, Voltage_100V, Voltage_250V, Voltage_Ext, Voltage_Auto });

            /// <summary>
            /// Equals is not overridden, so each test is by reference:
            /// Voltage_Auto.isMemberOf(Voltages_1_250) is false, while
            /// Voltage_Auto.isMemberOf(Voltages_10_250A) is true.
            /// </summary>
            public bool isMemberOf(IList<VoltageType> volts)
            {
                foreach (VoltageType vol in volts)
                    if (this.Equals(vol))
                        return true;
                return false;
            }

            /// <summary>
            /// True for "Extern" (Voltage_Ext) and "ExtCal" (Voltage_ExtC), false for every other
            /// instance defined here.
            /// </summary>
            public bool isExtVoltage()
            {
                return this.Bez.StartsWith("Ext");
            }
        }

        /// <summary>
        /// Specifies the Vectorgroup
        /// </summary>
        public class VectorGroups
        {
            /// <summary>
            /// Clock number 0 to 11, or -1 for Ukn. ==, !=, both Equals overloads, GetHashCode and
            /// the parity properties all work on this field alone.
            /// </summary>
            public int i;
            /// <summary>
            /// Display text: the number as a string, or "?" for Ukn.
            /// </summary>
            public string Bez;

            /// <summary>
            /// Sentinel for an unknown group; Get returns it for any input it cannot map and IncBy
            /// leaves it unchanged.
            /// </summary>
            public static VectorGroups Ukn = new VectorGroups(-1, "?");
            /// <summary>
            /// The twelve numbered groups, each created once; VG__0123456789AB holds them so that
            /// index n is group n.
            /// </summary>
            public static VectorGroups V0 = new VectorGroups(0);
            public static VectorGroups V1 = new VectorGroups(1);
            public static VectorGroups V2 = new VectorGroups(2);
            public static VectorGroups V3 = new VectorGroups(3);
            public static VectorGroups V4 = new VectorGroups(4);
            public static VectorGroups V5 = new VectorGroups(5);
            public static VectorGroups V6 = new VectorGroups(6);
            public static VectorGroups V7 = new VectorGroups(7);
            public static VectorGroups V8 = new VectorGroups(8);
            public static VectorGroups V9 = new VectorGroups(9);
            public static VectorGroups V10 = new VectorGroups(10);
            public static VectorGroups V11 = new VectorGroups(11);

            /// <summary>
            /// Allowed-group sets. Those named VG_Q begin with Ukn, so VectorGroups.Validate falls
            /// back to Ukn for them; the others begin with their lowest group, so the fallback
            /// there is V0 or V1.
            /// </summary>
            public static VectorGroups[] VG_Q0_2_4_6_8_A_ = new VectorGroups[] { Ukn, V0, V2, V4, V6, V8, V10 };
            public static VectorGroups[] VG__0_2_4_6_8_A_ = new VectorGroups[] { V0, V2, V4, V6, V8, V10 };
            public static VectorGroups[] VG_Q_1_3_5_7_9_B = new VectorGroups[] { Ukn, V1, V3, V5, V7, V9, V11 };
            public static VectorGroups[] VG___1_3_5_7_9_B = new VectorGroups[] { V1, V3, V5, V7, V9, V11 };
            public static VectorGroups[] VG_Q0123456789AB = new VectorGroups[] { Ukn, V0, V1, V2, V3, V4, V5, V6, V7, V8, V9, V10, V11 };
            /// <summary>
            /// Lookup table for Get and IncBy; index n holds group n, and its Length of 12 is the
            /// modulus IncBy wraps by.
            /// </summary>
            public static VectorGroups[] VG__0123456789AB = new VectorGroups[] { V0, V1, V2, V3, V4, V5, V6, V7, V8, V9, V10, V11 };
            public static VectorGroups[] VG_Q_1___5_7___B = new VectorGroups[] { Ukn, V1, V5, V7, V11 };
            public static VectorGroups[] VG___1___5_7___B = new VectorGroups[] { V1, V5, V7, V11 };
            public static VectorGroups[] VG__01_________B = new VectorGroups[] { V0, V1, V11 };
            public static VectorGroups[] VG_Q0_____6_____ = new VectorGroups[] { Ukn, V0, V6 };
            public static VectorGroups[] VG__0_____6_____ = new VectorGroups[] { V0, V6 };
            public static VectorGroups[] VG__0___________ = new VectorGroups[] { V0 };
            public static VectorGroups[] VG_Q____________ = new VectorGroups[] { Ukn };

            /// <summary>
            /// Used only for Ukn, whose text "?" differs from its number.
            /// </summary>
            private VectorGroups(int _i, string B)
            {
                i = _i;
                Bez = B;
            }

            /// <summary>
            /// Derives the text from the number, e.g. 11 gives "11".
            /// </summary>
            private VectorGroups(int _i)
            {
                i = _i;
                Bez = _i.ToString();
            }

            /// <summary>
            /// An index outside 0 to 11 throws IndexOutOfRangeException, which is caught and turned
            /// into Ukn: Get(-1) and Get(12) both return Ukn, while Get(7) returns V7.
            /// </summary>
            public static VectorGroups Get(int N)
            {
                try { return VG__0123456789AB[N]; }
                catch { return Ukn; }
            }

            /// <summary>
            /// Every failure returns Ukn: "7" gives V7, while "12" (out of range) and "x" (not a
            /// number) give Ukn. Convert.ToInt32 turns a null string into 0, so Get(null) returns
            /// V0.
            /// </summary>
            public static VectorGroups Get(string N)
            {
                try
                {
                    if (N == "?")
                        return Ukn;
                    else
                        return VG__0123456789AB[Convert.ToInt32(N)];
                }
                catch { return Ukn; }
            }

            /// <summary>
            /// Increment this by Value
            /// </summary>
            /// <param name="inc"></param>
            /// <returns></returns>
            public VectorGroups IncBy(int inc)
            {
                // Ukn is returned unchanged. Otherwise the sum wraps modulo 12: V11.IncBy(2) gives
                // (11 + 2) % 12 = 1, i.e. V1. C#'s % keeps the sign of the dividend, so
                // V1.IncBy(-3) gives -2, which Get maps to Ukn.
                if (isUnk)
                    return this;
                return VectorGroups.Get((this.i + inc) % VG__0123456789AB.Length);
            }

            /// <summary>
            /// Compares by number, so any two objects with i equal to 5 are equal. The object casts
            /// in the null checks force reference comparison, which keeps this operator from
            /// calling itself.
            /// </summary>
            public static bool operator ==(VectorGroups a, VectorGroups b)
            {
                // If both are null, or both are same instance, return true.
                if (System.Object.ReferenceEquals(a, b))
                {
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
            /// The exact negation of ==, with the same null rules: null against an instance is
            /// unequal, null against null is equal.
            /// </summary>
            public static bool operator !=(VectorGroups a, VectorGroups b)
            {
                // If both are null, or both are same instance, return false.
                if (System.Object.ReferenceEquals(a, b))
                    return false;
                // If one is null, but not both, return true.
                if (((object)a == null) || ((object)b == null))
                    return true;
                // Return true if the fields differ:
                return !(a.i == b.i);
            }
            /// <summary>
            /// Here vg == null goes through the overloaded operator above, which handles null via
            /// ReferenceEquals, so this does not recurse.
            /// </summary>
            public bool Equals(VectorGroups vg)
            {
                if (vg == null)
                    return false;
                return i == vg.i;
            }
            /// <summary>
            /// Agrees with == and GetHashCode; an argument of another type is simply unequal rather
            /// than an error.
            /// </summary>
            public override bool Equals(Object obj)
            {
                // If parameter is null return false.
                if (obj == null)
                    return false;
                // If parameter cannot be cast to VectorGroups return false.
                VectorGroups OtherVectorGroup = obj as VectorGroups;
                if ((object)OtherVectorGroup == null)
                    return false;
                // Return true if the fields match
                return this.i == OtherVectorGroup.i;
            }
            /// <summary>
            /// Returns i, consistent with the number-based equality, so equal groups land in the
            /// same hash bucket; Ukn hashes to -1.
            /// </summary>
            public override int GetHashCode()
            {
                return i;
            }
            public bool isUnk
            {
                get { return i == -1; }
            }

            public bool isEven
            {
                // Low-bit test. In two's complement -1 has its low bit set, so Ukn counts as odd,
                // not even; 0, 2, ..., 10 are even.
                get { return (this.i & 1) == 0; }
            }

            public bool isOdd
            {
                // Negation of isEven, so Ukn is odd as well.
                get { return !this.isEven; }
            }

            /// <summary>
            /// Uses the number-based ==, so CheckVG is returned when its number is in the set,
            /// otherwise the first element. Example: Validate(VG_Q0_2_4_6_8_A_, V3) returns Ukn and
            /// Validate(VG__0_2_4_6_8_A_, V3) returns V0. An empty array throws at PossibleVGs[0].
            /// </summary>
            public static VectorGroups Validate(VectorGroups[] PossibleVGs, VectorGroups CheckVG)
            {
                foreach (VectorGroups p in PossibleVGs)
                    if (p == CheckVG)
                        return CheckVG;

                return PossibleVGs[0];
            }

            /// <summary>
            /// Number-based test through Equals(VectorGroups); null elements are skipped as
            /// unequal, and Ukn is a member only of sets that list it.
            /// </summary>
            public bool isMemberOf(VectorGroups[] vg)
            {
                foreach (VectorGroups V in vg)
                    if (this.Equals(V))
                        return true;
                return false;
            }

            public override string ToString()
            {
                return Bez;
            }
        }
        /// <summary>
        /// A primary and secondary winding pair with its limb count and allowed groups. Get and
        /// Find search AllCombies for the pair by reference, and TrafoCombinations entries point at
        /// these instances.
        /// </summary>
        public class strWindingCombi
        {
            public strWinding TypPrim;
            public strWinding TypSec;
            /// <summary>
            /// 3 for most pairs, 1 for Combi_S_s_, Combi_S_sa, Combi_C_c_ and Combi_XXxx, 2 for
            /// Combi_T_t_; TrafoCombinations.Limbs forwards it.
            /// </summary>
            public int Limbs;
            /// <summary>
            /// Allowed groups for this pair, e.g. the even numbers plus Ukn for D/d and the odd
            /// numbers plus Ukn for D/yn.
            /// </summary>
            public VectorGroups[] VG;

            /// <summary>
            /// Pair instances. They read strWinding and VectorGroups fields, which belong to other
            /// nested classes and are initialized on first access, so declaration order across
            /// classes does not matter here.
            /// </summary>
            public static strWindingCombi Combi_D_d_ = new strWindingCombi(strWinding.Winding_D_, strWinding.Winding_D_, 3, VectorGroups.VG_Q0_2_4_6_8_A_);
            public static strWindingCombi Combi_D_yn = new strWindingCombi(strWinding.Winding_D_, strWinding.Winding_Yn, 3, VectorGroups.VG_Q_1_3_5_7_9_B);
            public static strWindingCombi Combi_D_y_ = new strWindingCombi(strWinding.Winding_D_, strWinding.Winding_Y_, 3, VectorGroups.VG_Q_1_3_5_7_9_B);
            public static strWindingCombi Combi_D_zn = new strWindingCombi(strWinding.Winding_D_, strWinding.Winding_ZN, 3, VectorGroups.VG_Q0_2_4_6_8_A_);
            public static strWindingCombi Combi_D_z_ = new strWindingCombi(strWinding.Winding_D_, strWinding.Winding_Z_, 3, VectorGroups.VG_Q0_2_4_6_8_A_);
            public static strWindingCombi Combi_Ynd_ = new strWindingCombi(strWinding.Winding_Yn, strWinding.Winding_D_, 3, VectorGroups.VG_Q_1_3_5_7_9_B);
            public static strWindingCombi Combi_Ynyn = new strWindingCombi(strWinding.Winding_Yn, strWinding.Winding_Yn, 3, VectorGroups.VG_Q0_2_4_6_8_A_);
            public static strWindingCombi Combi_Yny_ = new strWindingCombi(strWinding.Winding_Yn, strWinding.Winding_Y_, 3, VectorGroups.VG_Q0_2_4_6_8_A_);
            public static strWindingCombi Combi_Ynzn = new strWindingCombi(strWinding.Winding_Yn, strWinding.Winding_ZN, 3, VectorGroups.VG_Q_1_3_5_7_9_B);
            public static strWindingCombi Combi_Ynz_ = new strWindingCombi(strWinding.Winding_Yn, strWinding.Winding_Z_, 3, VectorGroups.VG_Q_1_3_5_7_9_B);
            public static strWindingCombi Combi_Ynya = new strWindingCombi(strWinding.Winding_Yn, strWinding.Winding_Ya, 3, VectorGroups.VG__0___________);
            public static strWindingCombi Combi_Y_d_ = new strWindingCombi(strWinding.Winding_Y_, strWinding.Winding_D_, 3, VectorGroups.VG_Q_1_3_5_7_9_B);
            public static strWindingCombi Combi_Y_yn = new strWindingCombi(strWinding.Winding_Y_, strWinding.Winding_Yn, 3, VectorGroups.VG_Q0_2_4_6_8_A_);
            public static strWindingCombi Combi_Y_y_ = new strWindingCombi(strWinding.Winding_Y_, strWinding.Winding_Y_, 3, VectorGroups.VG_Q0_2_4_6_8_A_);
            public static strWindingCombi Combi_Y_zn = new strWindingCombi(strWinding.Winding_Y_, strWinding.Winding_ZN, 3, VectorGroups.VG_Q_1_3_5_7_9_B);
            public static strWindingCombi Combi_Y_z_ = new strWindingCombi(strWinding.Winding_Y_, strWinding.Winding_Z_, 3, VectorGroups.VG_Q_1_3_5_7_9_B);
            public static strWindingCombi Combi_Y_Ya = new strWindingCombi(strWinding.Winding_Y_, strWinding.Winding_Ya, 3, VectorGroups.VG__0___________);
            public static strWindingCombi Combi_Z_d_ = new strWindingCombi(strWinding.Winding_Z_, strWinding.Winding_D_, 3, VectorGroups.VG_Q0_2_4_6_8_A_);
            public static strWindingCombi Combi_Z_yn = new strWindingCombi(strWinding.Winding_Z_, strWinding.Winding_Yn, 3, VectorGroups.VG_Q_1_3_5_7_9_B);
            public static strWindingCombi Combi_Z_y_ = new strWindingCombi(strWinding.Winding_Z_, strWinding.Winding_Y_, 3, VectorGroups.VG_Q_1_3_5_7_9_B);
            public static strWindingCombi Combi_Znd_ = new strWindingCombi(strWinding.Winding_ZN, strWinding.Winding_D_, 3, VectorGroups.VG_Q0_2_4_6_8_A_);
            public static strWindingCombi Combi_Znyn = new strWindingCombi(strWinding.Winding_ZN, strWinding.Winding_Yn, 3, VectorGroups.VG_Q_1_3_5_7_9_B);
            public static strWindingCombi Combi_Zny_ = new strWindingCombi(strWinding.Winding_ZN, strWinding.Winding_Y_, 3, VectorGroups.VG_Q_1_3_5_7_9_B);
            public static strWindingCombi Combi_S_s_ = new strWindingCombi(strWinding.Winding_S_, strWinding.Winding_S_, 1, VectorGroups.VG_Q0_____6_____);
            public static strWindingCombi Combi_S_sa = new strWindingCombi(strWinding.Winding_S_, strWinding.Winding_Sa, 1, VectorGroups.VG__0___________);
            /// <summary>
            /// Secondary is Winding_Sd; CalcTR recognizes this pair by its "S" and "sd" texts and
            /// halves the ratio for phase 'C'.
            /// </summary>
            public static strWindingCombi Combi_S_sm = new strWindingCombi(strWinding.Winding_S_, strWinding.Winding_Sd, 3, VectorGroups.VG_Q0_____6_____);
            public static strWindingCombi Combi_C_c_ = new strWindingCombi(strWinding.Winding_C_, strWinding.Winding_C_, 1, VectorGroups.VG_Q0_____6_____);
            public static strWindingCombi Combi_C_cm = new strWindingCombi(strWinding.Winding_C_, strWinding.Winding_Cm, 3, VectorGroups.VG__0_____6_____);
            /// <summary>
            /// The only pair that accepts all twelve groups as well as Ukn.
            /// </summary>
            public static strWindingCombi Combi_3P3p = new strWindingCombi(strWinding.Winding_3P, strWinding.Winding_3P, 3, VectorGroups.VG_Q0123456789AB);
            public static strWindingCombi Combi_XXxx = new strWindingCombi(strWinding.Winding_XX, strWinding.Winding_XX, 1, VectorGroups.VG__0___________);
            /// <summary>
            /// Accepts only Ukn.
            /// </summary>
            public static strWindingCombi Combi_Qmqm = new strWindingCombi(strWinding.Winding_QM, strWinding.Winding_QM, 3, VectorGroups.VG_Q____________);
            /// <summary>
            /// Two limbs and groups 0, 1 and 11, the same numbers KorrFakTR2VR_TT distinguishes and
            /// Gen_Combi_T_t_ lists.
            /// </summary>
            public static strWindingCombi Combi_T_t_ = new strWindingCombi(strWinding.Winding_T_, strWinding.Winding_T_, 2, VectorGroups.VG__01_________B);

            /// <summary>
            /// Search table for Get and Find: a pair not listed here cannot be found, and the first
            /// match wins.
            /// </summary>
            public static strWindingCombi[] AllCombies = new strWindingCombi[] { Combi_D_d_, Combi_D_yn, Combi_D_y_, Combi_D_zn, Combi_D_z_, Combi_Ynd_, Combi_Ynyn, Combi_Yny_, Combi_Ynzn, Combi_Ynz_, Combi_Ynya,
                                                                              Combi_Y_d_, Combi_Y_yn, Combi_Y_y_, Combi_Y_zn, Combi_Y_z_, Combi_Y_Ya, Combi_Z_d_, Combi_Z_yn, Combi_Z_y_, Combi_Znd_, Combi_Znyn,
                                                                              Combi_Zny_, Combi_S_s_, Combi_S_sa, Combi_S_sm, Combi_C_c_, Combi_C_cm, Combi_3P3p, Combi_Qmqm, Combi_T_t_ };

            /// <summary>
            /// Keeps the VG array by reference, so pairs built from the same set, such as
            /// Combi_D_yn and Combi_Ynd_, share one array.
            /// </summary>
            public strWindingCombi(strWinding TypPrim, strWinding TypSec, int Limbs, VectorGroups[] _vg)
            {
                this.TypPrim = TypPrim;
                this.TypSec = TypSec;
                this.Limbs = Limbs;
                VG = _vg;
            }

            /// <summary>
            /// Joins the primary's PrimId and the secondary's SecId, e.g. Combi_D_yn gives "D:yn"
            /// and Combi_Ynd_ gives "Yn:d".
            /// </summary>
            public override string ToString()
            {
                return string.Format("{0}:{1}", TypPrim.PrimId, TypSec.SecId);
            }

            /// <summary>
            /// strWinding does not override Equals, so this compares references; a pair is found
            /// because GetWinding and the static fields hand out the same instances. An unlisted
            /// pair throws.
            /// </summary>
            public static strWindingCombi Get(strWinding TypPrim, strWinding TypSec)
            {
                foreach (strWindingCombi wc in AllCombies)
                    if (wc.TypPrim.Equals(TypPrim) && wc.TypSec.Equals(TypSec))
                        return wc;
                throw (new System.Exception("Combi not found"));
            }

            /// <summary>
            /// GetWinding ignores which side a name belongs to, so Get("yn", "D") finds Combi_Ynd_,
            /// while Get("d", "YN") throws because "YN" matches no name. An unknown name throws
            /// from GetWinding before the pair search starts.
            /// </summary>
            public static strWindingCombi Get(string TypPrim, string TypSec)
            {
                strWinding prim = GetWinding(TypPrim);
                strWinding sec = GetWinding(TypSec);
                return Get(prim, sec);
            }

            /// <summary>
            /// Same search as Get, but an unlisted pair gives null instead of an exception.
            /// </summary>
            public static strWindingCombi Find(strWinding TypPrim, strWinding TypSec)
            {
                foreach (strWindingCombi wc in AllCombies)
                    if (wc.TypPrim.Equals(TypPrim) && wc.TypSec.Equals(TypSec))
                        return wc;
                return null;
            }

            /// <summary>
            /// Returns null only for valid names that form an unlisted pair; an unknown name still
            /// throws from GetWinding.
            /// </summary>
            public static strWindingCombi Find(string TypPrim, string TypSec)
            {
                strWinding prim = GetWinding(TypPrim);
                strWinding sec = GetWinding(TypSec);
                return Find(prim, sec);
            }
        }
        /// <summary>
        /// Voltage is 0 and Current 1; strWinding.Unit holds one of these.
        /// </summary>
        public enum eUnit : int { Voltage, Current };
        /// <summary>
        /// Stored as a tag in TrafoCombinations.Flux; unkn is 0 and the rest follow in declaration
        /// order.
        /// </summary>
        public enum eFlux { unkn, _1P_1M_0, _1P_0M5_0M5_, _1P_1M, _1P_1P_1P, _1P_x_x };

        /// <summary>
        /// Binds a winding pair to the figures a standard uses for it: a rating factor, the factor
        /// between turns ratio and voltage ratio, one relay-code pair per allowed group, a flux tag
        /// and a Kennzahlsuche object. The standard tables further down are arrays of these.
        /// </summary>
        public class TrafoCombinations
        {
            public strWindingCombi WindingCombi;
            /// <summary>
            /// Kept as given; instances use values such as 1, 2, 3, 1/3, 2/3, 1.5 and 1.7320508.
            /// </summary>
            public float FakRat;
            /// <summary>
            /// Float form of the eTR2VR argument; CalcTR divides the measured voltage ratio by it
            /// and CalcVR(TR, Combi) multiplies a turns ratio by it.
            /// </summary>
            public float FakTR2VR;
            /// <summary>
            /// One entry per allowed clock number, searched linearly by GetRelaisCombination.
            /// </summary>
            public RelaisCombination[] RelaisCombis;
            public eFlux Flux;
            /// <summary>
            /// Null for Gen_Combi_Y_ya, Gen_Combi_Ynya and Gen_Combi_XXxx, so code reading it must
            /// allow for null.
            /// </summary>
            public Kennzahlsuche KZS;

            public enum eTR2VR { Fak_1_00, Fak_1_73, Fak_0_57, Fak_3_00, Fak_0_33 };

            public TrafoCombinations(strWindingCombi WindingCombi, float FakRat, eTR2VR _FakTR2VR, RelaisCombination[] RelaisCombis, eFlux _flux, Kennzahlsuche _KZS)
            {
                // A null WindingCombi is rejected early because ToString, Limbs and CalcTR
                // dereference it.
                if (WindingCombi == null)
                    throw new Exception("Winding Combi == null");

                this.WindingCombi = WindingCombi;
                this.FakRat = FakRat;
                // Converts the enum to its factor: Fak_0_33 → 1/3, Fak_0_57 → 1/√3 ≈ 0.57735,
                // Fak_1_00 → 1, Fak_1_73 → √3 ≈ 1.73205, Fak_3_00 → 3. The enum names follow the
                // first digits of these values.
                switch (_FakTR2VR)
                {
                    case eTR2VR.Fak_0_33:
                        this.FakTR2VR = 1 / 3f;
                        break;
                    case eTR2VR.Fak_0_57:
                        this.FakTR2VR = 1 / (float)Math.Sqrt(3);
                        break;
                    case eTR2VR.Fak_1_00:
                        this.FakTR2VR = 1;
                        break;
                    case eTR2VR.Fak_1_73:
                        this.FakTR2VR = (float)Math.Sqrt(3);
                        break;
                    case eTR2VR.Fak_3_00:
                        this.FakTR2VR = 3;
                        break;
                    default:
                        // Reached only for an integer cast to eTR2VR that is none of the five
                        // names.
                        throw new Exception("Ungültiger Faktor");
                }
                // Kept by reference: Gen_Combi_Ynzn, Gen_Combi_Ynz_, Gen_Combi_Z_yn and
                // Gen_Combi_Znyn are built with another entry's RelaisCombis, so they share that
                // array with it.
                this.RelaisCombis = RelaisCombis;
                this.Flux = _flux;
                this.KZS = _KZS;
            }

            /// <summary>
            /// Correction for T windings only: groups 1 and 11 give 0.8660254 (√3/2); group 0, any
            /// other group and any other winding give 1.
            /// </summary>
            public static float KorrFakTR2VR_TT(string TypPrim, int Kennzahl)
            {
                if (TypPrim == "T")
                    switch (Kennzahl)
                    {
                        case 0: return 1f;
                        case 1:
                        case 11: return 0.8660254f;
                        default: return 1;
                    }
                else
                    return 1f;
            }

            /// <summary>
            /// Second T correction: group 0 or phase 'A' give 1, groups 1 and 11 on any other phase
            /// give 4/3. CalcTR multiplies both corrections, so for T, group 1, phase 'B' it uses
            /// 0.8660254 × 1.3333 ≈ 1.1547, and for phase 'A' only 0.8660254.
            /// </summary>
            public static float KorrFakTR2VR_TT(string TypPrim, int Kennzahl, char Phase)
            {
                if (TypPrim != "T") return 1;
                if (Kennzahl == 0 || Phase == 'A')
                    return 1;
                if (Kennzahl == 1 || Kennzahl == 11)
                {
                    return 4 / 3f;
                }
                return 1f;
            }

            /// <summary>
            /// Forwarded from the winding pair, e.g. 2 for Gen_Combi_T_t_.
            /// </summary>
            public int Limbs
            {
                get { return WindingCombi.Limbs; }
            }

            /// <summary>
            /// Same "D:yn" form as strWindingCombi.ToString, built from the pair's windings.
            /// </summary>
            public override string ToString()
            {
                return string.Format("{0}:{1}", WindingCombi.TypPrim.PrimId, WindingCombi.TypSec.SecId);
            }
        }

        /// <summary>
        /// Separators GetTrafoTypeSplit skips before each token, so "Dyn-11", "D yn 11" and
        /// "D(yn)11" split alike.
        /// </summary>
        private static readonly char[] cTrimType = new char[] { '-', ':', ';', ' ', '(', ')' };



        #region Winding
        /// <summary>
        /// Convert a string to a strWinding. String can be id and Text
        /// </summary>
        /// <param name="Bez"></param>
        /// <returns></returns>
        public static strWinding GetWinding(string Bez)
        {
            // Compares Bez exactly and case-sensitively with all four name fields of each winding,
            // in WindingConst order, and returns the first hit: "d", "D" and "∆" all give
            // Winding_D_. A null or unmatched name ends in the exception below.
            foreach (strWinding w in strWinding.WindingConst)
                if (w.PrimId == Bez || w.SecId == Bez || w.PrimText == Bez || w.SecText == Bez)
                    return w;

            throw new Exception("No Valid Winding System found");
        }
        /// <summary>
        /// Same test as GetWinding but answers with a bool instead of throwing, so input can be
        /// checked before GetWinding is called.
        /// </summary>
        public static bool Validate(string Bez)
        {
            foreach (strWinding w in strWinding.WindingConst)
                if (w.PrimId == Bez || w.SecId == Bez || w.PrimText == Bez || w.SecText == Bez)
                    return true;
            return false;
        }

        #endregion

        #region Windingterminals

        /// <summary>
        /// Terminal-pair labels by terminal count; the four-terminal set adds the three pairs that
        /// end at terminal 0.
        /// </summary>
        static string[] WindingTerminals_2 = new string[] { "1-2" };
        static string[] WindingTerminals_3 = new string[] { "1-2", "2-3", "3-1" };
        static string[] WindingTerminals_4 = new string[] { "1-2", "2-3", "3-1", "1-0", "2-0", "3-0" };

        /// <summary>
        /// Returns the shared static arrays themselves, so writing into a result changes it for
        /// every later caller; any count other than 2, 3 or 4 gets a new empty array.
        /// </summary>
        public static string[] GetWindingTerminals(int N)
        {
            switch (N)
            {
                case 2:
                    return WindingTerminals_2;
                case 3:
                    return WindingTerminals_3;
                case 4:
                    return WindingTerminals_4;
                default:
                    return new string[0];
            }
        }

        /// <summary>
        /// Resolves the row's Schaltgruppe text with GetWinding, so an unknown text throws instead
        /// of yielding an empty array.
        /// </summary>
        public static string[] GetWindingTerminals(TrafoProfilStructure.WindingSystemRow Winding)
        {
            return GetWindingTerminals(GetWinding(Winding.Schaltgruppe).Terminals);
        }

        #endregion

        #region betrifft Winding Objekt

        /// <summary>
        /// Same name resolution as above, then the labels are formatted for the given standard.
        /// </summary>
        static public WindingTerminalType[] GetWindingTerminals(DataAdapter.Standards Standard, TrafoProfilStructure.WindingSystemRow Winding)
        {
            return GetWindingTerminals(GetWinding(Winding.Schaltgruppe), Standard, Winding);
        }

        /// <summary>
        /// For each label from the winding's terminal count, asks the standard's GetRelaisConf for
        /// the text matching this row's WindingSystem and wraps it with the row. A three-terminal
        /// winding gives three entries made from "1-2", "2-3" and "3-1", in that order;
        /// clStandard.Get is called once per label.
        /// </summary>
        static public WindingTerminalType[] GetWindingTerminals(strWinding WindingCombi, DataAdapter.Standards Standard, TrafoProfilStructure.WindingSystemRow Winding)
        {
            string[] WI_Text = ProfilTypes.GetWindingTerminals(WindingCombi.Terminals);
            // WI_Text=Windingart welche zb aus 3 terminal (1-2 2-3 3-1)  = WI_Text[]
            WindingTerminalType[] RetVal = new WindingTerminalType[WI_Text.Length];
            // Durchschleifen der Artenliste
            // Dabei wird aus der Liste des Standard (zb Ansi) welche für das jeweilige Winding "Erzeugt" wird
            // ausgelesen
            for (int i = 0; i < WI_Text.Length; i++)
                RetVal[i] = new WindingTerminalType(clStandard.Get(Standard).GetRelaisConf(WI_Text[i], Winding.WindingSystem), Winding);
            return RetVal;

        }
        #endregion

        /// <summary>
        /// Thin wrappers over strWindingCombi.Get; both throw when a name or the pair is unknown.
        /// </summary>
        public static strWindingCombi GetWindingCombination(string TypPrim, string TypSec)
        {
            return strWindingCombi.Get(TypPrim, TypSec);
        }
        public static strWindingCombi GetWindingCombination(strWinding TypPrim, strWinding TypSec)
        {
            return strWindingCombi.Get(TypPrim, TypSec);
        }

        /// <summary>
        /// Returns RelaisCode Configuration for a winding. Example 1:2 
        /// </summary>
        /// <param name="Ph"></param>
        /// <param name="Combi"></param>
        /// <param name="Standard"></param>
        /// <param name="WS1"></param>
        /// <param name="WS2"></param>
        /// <returns></returns>
        public static string GetRelaisConfig(char Ph, RelaisCombination Combi, DataAdapter.Standards Standard, DataAdapter.WS WS1, DataAdapter.WS WS2)
        {

            // Looks up the primary and secondary codes for phase Ph, formats the primary one for
            // WS1 and the secondary one for WS2 through the same standard object, and joins them
            // as "primary:secondary".
            clStandard CStd = clStandard.Get(Standard);
            return CStd.GetRelaisConf((RelaisCodeHX)Combi.Prim.Phase(Ph), WS1) + ":" + CStd.GetRelaisConf((RelaisCodeHX)Combi.Sec.Phase(Ph), WS2);
        }



        #region TrafoCombinations

        #region Generic
        /// <summary>
        /// Generic entries. Each has one RelaisCombination per clock number its pair allows, e.g. 0
        /// to 10 in steps of 2 for Yn/yn. Static initializers run in textual order, so an entry
        /// that reuses another's RelaisCombis must stay below it.
        /// </summary>
        public static TrafoCombinations Gen_Combi_Ynyn = new TrafoCombinations(strWindingCombi.Combi_Ynyn, 1, TrafoCombinations.eTR2VR.Fak_1_00,
                                                            new RelaisCombination[]{new RelaisCombination(0,  RelaisCodeH.H1_H0,  RelaisCodeX.X1_X0),
                                                                                    new RelaisCombination(2,  RelaisCodeH.H1_H0,  RelaisCodeX.X0_X2),
                                                                                    new RelaisCombination(4,  RelaisCodeH.H1_H0,  RelaisCodeX.X3_X0),
                                                                                    new RelaisCombination(6,  RelaisCodeH.H1_H0,  RelaisCodeX.X0_X1),
                                                                                    new RelaisCombination(8,  RelaisCodeH.H1_H0,  RelaisCodeX.X2_X0),
                                                                                    new RelaisCombination(10, RelaisCodeH.H1_H0,  RelaisCodeX.X0_X3)}, eFlux._1P_0M5_0M5_, Kennzahlsuche.KZS_YN_yn);
        public static TrafoCombinations Gen_Combi_Y_y_ = new TrafoCombinations(strWindingCombi.Combi_Y_y_, 1, TrafoCombinations.eTR2VR.Fak_1_00,
                                                    new RelaisCombination[]{new RelaisCombination(0,  RelaisCodeH.H1_H3,  RelaisCodeX.X1_X30),
                                                                            new RelaisCombination(2,  RelaisCodeH.H1_H3,  RelaisCodeX.X1_X20),
                                                                            new RelaisCombination(4,  RelaisCodeH.H1_H3,  RelaisCodeX.X3_X20),
                                                                            new RelaisCombination(6,  RelaisCodeH.H1_H3,  RelaisCodeX.X3_X10),
                                                                            new RelaisCombination(8,  RelaisCodeH.H1_H3,  RelaisCodeX.X2_X10),
                                                                            new RelaisCombination(10, RelaisCodeH.H1_H3,  RelaisCodeX.X2_X30)}, eFlux._1P_1M_0, Kennzahlsuche.KZS_Y__y_);
        //Neu Ansi 27-04-19
        public static TrafoCombinations Gen_Combi_Yny_ = new TrafoCombinations(strWindingCombi.Combi_Yny_, 1, TrafoCombinations.eTR2VR.Fak_1_00,
                                            new RelaisCombination[]{new RelaisCombination(0,  RelaisCodeH.H1_H20,  RelaisCodeX.X1_X20),
                                                                    new RelaisCombination(2,  RelaisCodeH.H1_H20,  RelaisCodeX.X3_X20),
                                                                    new RelaisCombination(4,  RelaisCodeH.H1_H20,  RelaisCodeX.X3_X10),
                                                                    new RelaisCombination(6,  RelaisCodeH.H1_H20,  RelaisCodeX.X2_X10),
                                                                    new RelaisCombination(8,  RelaisCodeH.H1_H20,  RelaisCodeX.X2_X30),
                                                                    new RelaisCombination(10, RelaisCodeH.H1_H20,  RelaisCodeX.X1_X30)}, eFlux._1P_1M_0, Kennzahlsuche.KZS_Y__y_);
        public static TrafoCombinations ANSInew_Combi_Yny_ = new TrafoCombinations(strWindingCombi.Combi_Yny_, 1, TrafoCombinations.eTR2VR.Fak_1_00,
                                    new RelaisCombination[]{new RelaisCombination(0,  RelaisCodeH.H1_H30,  RelaisCodeX.X1_X30),
                                                            new RelaisCombination(2,  RelaisCodeH.H1_H30,  RelaisCodeX.X1_X20),
                                                            new RelaisCombination(4,  RelaisCodeH.H1_H30,  RelaisCodeX.X3_X20),
                                                            new RelaisCombination(6,  RelaisCodeH.H1_H30,  RelaisCodeX.X3_X10),
                                                            new RelaisCombination(8,  RelaisCodeH.H1_H30,  RelaisCodeX.X2_X10),
                                                            new RelaisCombination(10, RelaisCodeH.H1_H30,  RelaisCodeX.X2_X30)}, eFlux._1P_1M_0, Kennzahlsuche.KZS_Y__y_);
        /// <summary>
        /// Fak_1_73 makes CalcTR divide by √3: 110 V and 10 V give 11 / 1.7320508 ≈ 6.351.
        /// </summary>
        public static TrafoCombinations Gen_Combi_Ynd_ = new TrafoCombinations(strWindingCombi.Combi_Ynd_, 1, TrafoCombinations.eTR2VR.Fak_1_73,
                                                            new RelaisCombination[]{new RelaisCombination(1,  RelaisCodeH.H1_H0,  RelaisCodeX.X1_X20),
                                                                                    new RelaisCombination(3,  RelaisCodeH.H1_H0,  RelaisCodeX.X3_X20),
                                                                                    new RelaisCombination(5,  RelaisCodeH.H1_H0,  RelaisCodeX.X3_X10),
                                                                                    new RelaisCombination(7,  RelaisCodeH.H1_H0,  RelaisCodeX.X2_X10),
                                                                                    new RelaisCombination(9,  RelaisCodeH.H1_H0,  RelaisCodeX.X2_X30),
                                                                                    new RelaisCombination(11, RelaisCodeH.H1_H0,  RelaisCodeX.X1_X30)}, eFlux._1P_0M5_0M5_, Kennzahlsuche.KZS_YN_d_);
        public static TrafoCombinations xANSInew_Combi_Y_d_ = new TrafoCombinations(strWindingCombi.Combi_Y_d_, 1, TrafoCombinations.eTR2VR.Fak_1_73,
                                                            new RelaisCombination[]{new RelaisCombination(1,  RelaisCodeH.H3_H1,  RelaisCodeX.X2_X310),
                                                                                    new RelaisCombination(3,  RelaisCodeH.H1_H3,  RelaisCodeX.X3_X120),
                                                                                    new RelaisCombination(5,  RelaisCodeH.H3_H1,  RelaisCodeX.X1_X230),
                                                                                    new RelaisCombination(7,  RelaisCodeH.H1_H3,  RelaisCodeX.X2_X310),
                                                                                    new RelaisCombination(9,  RelaisCodeH.H3_H1,  RelaisCodeX.X3_X120),
                                                                                    new RelaisCombination(11, RelaisCodeH.H1_H3,  RelaisCodeX.X1_X230)}, eFlux._1P_1M_0, Kennzahlsuche.KZS_Y__d_);
        public static TrafoCombinations Gen_Combi_Y_d_ = new TrafoCombinations(strWindingCombi.Combi_Y_d_, 1 / 1.5f, TrafoCombinations.eTR2VR.Fak_1_73,
                                                            new RelaisCombination[]{new RelaisCombination(1,  RelaisCodeH.H1_H23,  RelaisCodeX.X1_X20),
                                                                                    new RelaisCombination(3,  RelaisCodeH.H1_H23,  RelaisCodeX.X3_X20),
                                                                                    new RelaisCombination(5,  RelaisCodeH.H1_H23,  RelaisCodeX.X3_X10),
                                                                                    new RelaisCombination(7,  RelaisCodeH.H1_H23,  RelaisCodeX.X2_X10),
                                                                                    new RelaisCombination(9,  RelaisCodeH.H1_H23,  RelaisCodeX.X2_X30),
                                                                                    new RelaisCombination(11, RelaisCodeH.H1_H23,  RelaisCodeX.X1_X30)}, eFlux._1P_0M5_0M5_, Kennzahlsuche.KZS_Y__d_);
        //Generic Y_y_
        public static TrafoCombinations Gen_Combi_Y_yn = new TrafoCombinations(strWindingCombi.Combi_Y_yn, 1, TrafoCombinations.eTR2VR.Fak_1_00,
                                                            new RelaisCombination[]{new RelaisCombination(0,  RelaisCodeH.H1_H3,  RelaisCodeX.X1_X30),
                                                                                    new RelaisCombination(2,  RelaisCodeH.H1_H3,  RelaisCodeX.X1_X20),
                                                                                    new RelaisCombination(4,  RelaisCodeH.H1_H3,  RelaisCodeX.X3_X20),
                                                                                    new RelaisCombination(6,  RelaisCodeH.H1_H3,  RelaisCodeX.X3_X10),
                                                                                    new RelaisCombination(8,  RelaisCodeH.H1_H3,  RelaisCodeX.X2_X10),
                                                                                    new RelaisCombination(10, RelaisCodeH.H1_H3,  RelaisCodeX.X2_X30)}, eFlux._1P_1M_0, Kennzahlsuche.KZS_Y__y_);
        public static TrafoCombinations ANSInew_Combi_Y_yn = new TrafoCombinations(strWindingCombi.Combi_Y_yn, 1, TrafoCombinations.eTR2VR.Fak_1_00,
                                                    new RelaisCombination[]{new RelaisCombination(0,  RelaisCodeH.H1_H3,  RelaisCodeX.X1_X30),
                                                                            new RelaisCombination(2,  RelaisCodeH.H1_H3,  RelaisCodeX.X1_X20),
                                                                            new RelaisCombination(4,  RelaisCodeH.H1_H3,  RelaisCodeX.X3_X20),
                                                                            new RelaisCombination(6,  RelaisCodeH.H1_H3,  RelaisCodeX.X3_X10),
                                                                            new RelaisCombination(8,  RelaisCodeH.H1_H3,  RelaisCodeX.X2_X10),
                                                                            new RelaisCombination(10, RelaisCodeH.H1_H3,  RelaisCodeX.X2_X30)}, eFlux._1P_1M_0, Kennzahlsuche.KZS_Y__y_);
        /// <summary>
        /// Factor 1/√3, so CalcTR turns 110 V and 10 V into 11 / 0.57735 ≈ 19.05; primary code
        /// H1_H2 appears at groups 5 and 11, H1_H3 elsewhere.
        /// </summary>
        public static TrafoCombinations Gen_Combi_D_yn = new TrafoCombinations(strWindingCombi.Combi_D_yn, 1, TrafoCombinations.eTR2VR.Fak_0_57,
                                                    new RelaisCombination[]{new RelaisCombination(1,  RelaisCodeH.H1_H3,  RelaisCodeX.X1_X0),
                                                                            new RelaisCombination(3,  RelaisCodeH.H1_H3,  RelaisCodeX.X0_X2),
                                                                            new RelaisCombination(5,  RelaisCodeH.H1_H2,  RelaisCodeX.X0_X1),
                                                                            new RelaisCombination(7,  RelaisCodeH.H1_H3,  RelaisCodeX.X0_X1),
                                                                            new RelaisCombination(9,  RelaisCodeH.H1_H3,  RelaisCodeX.X2_X0),
                                                                            new RelaisCombination(11, RelaisCodeH.H1_H2,  RelaisCodeX.X1_X0)}, eFlux._1P_0M5_0M5_, Kennzahlsuche.KZS_D__y_);
        public static TrafoCombinations Gen_Combi_D_d_ = new TrafoCombinations(strWindingCombi.Combi_D_d_, 1, TrafoCombinations.eTR2VR.Fak_1_00,
                                                new RelaisCombination[]{new RelaisCombination(0,  RelaisCodeH.H1_H3,  RelaisCodeX.X1_X30),
                                                                        new RelaisCombination(2,  RelaisCodeH.H1_H3,  RelaisCodeX.X1_X20),
                                                                        new RelaisCombination(4,  RelaisCodeH.H1_H2,  RelaisCodeX.X3_X10),
                                                                        new RelaisCombination(6,  RelaisCodeH.H1_H3,  RelaisCodeX.X3_X10),
                                                                        new RelaisCombination(8,  RelaisCodeH.H1_H3,  RelaisCodeX.X2_X10),
                                                                        new RelaisCombination(10, RelaisCodeH.H1_H2,  RelaisCodeX.X1_X30)}, eFlux._1P_0M5_0M5_, Kennzahlsuche.KZS_D__d_);
        /// <summary>
        /// FakRat is 1/0.5 = 2; the primary code cycles H1_H23, H3_H12, H2_H31 every three groups
        /// while the secondary alternates X1_X20 and X2_X10.
        /// </summary>
        public static TrafoCombinations Gen_Combi_D_y_ = new TrafoCombinations(strWindingCombi.Combi_D_y_, 1 / 0.5f, TrafoCombinations.eTR2VR.Fak_0_57,
                                                            new RelaisCombination[]{new RelaisCombination(1,  RelaisCodeH.H1_H23,  RelaisCodeX.X1_X20),
                                                                                    new RelaisCombination(3,  RelaisCodeH.H3_H12,  RelaisCodeX.X2_X10),
                                                                                    new RelaisCombination(5,  RelaisCodeH.H2_H31,  RelaisCodeX.X1_X20),
                                                                                    new RelaisCombination(7,  RelaisCodeH.H1_H23,  RelaisCodeX.X2_X10),
                                                                                    new RelaisCombination(9,  RelaisCodeH.H3_H12,  RelaisCodeX.X1_X20),
                                                                                    new RelaisCombination(11, RelaisCodeH.H2_H31,  RelaisCodeX.X2_X10)}, eFlux._1P_1M_0, Kennzahlsuche.KZS_D__y_);
        //Sonderfall
        public static TrafoCombinations Gen_Combi_S_s_ = new TrafoCombinations(strWindingCombi.Combi_S_s_, 1, TrafoCombinations.eTR2VR.Fak_1_00,
                                                    new RelaisCombination[]{new RelaisCombination(0,  RelaisCodeH.H1_H0,  RelaisCodeX.X1_X0),
                                                                       new RelaisCombination(6,  RelaisCodeH.H1_H0,  RelaisCodeX.X0_X1)}, eFlux._1P_1M, Kennzahlsuche.KZS_S__s_);
        public static TrafoCombinations Gen_Combi_S_sa = new TrafoCombinations(strWindingCombi.Combi_S_sa, 1, TrafoCombinations.eTR2VR.Fak_1_00,
                                                    new RelaisCombination[]{new RelaisCombination(0,  RelaisCodeH.H1_H2,  RelaisCodeX.X1_X2Op)}, eFlux._1P_1M, Kennzahlsuche.KZS_S__s_);

        /// <summary>
        /// The pair CalcTR matches by the "S" and "sd" texts, where a ratio measured on phase 'C'
        /// is halved.
        /// </summary>
        public static TrafoCombinations Gen_Combi_S_Sm = new TrafoCombinations(strWindingCombi.Combi_S_sm, 1, TrafoCombinations.eTR2VR.Fak_1_00,
                                                             new RelaisCombination[]{new RelaisCombination(0,  RelaisCodeH.H1_H0fix,  RelaisCodeX.X1_X2_sm),
                                                                                     new RelaisCombination(6,  RelaisCodeH.H1_H0fix,  RelaisCodeX.X2_X1_sm)}, eFlux._1P_1M, Kennzahlsuche.KZS_S__s_);
        public static TrafoCombinations Gen_Combi_C_c_ = new TrafoCombinations(strWindingCombi.Combi_C_c_, 1, TrafoCombinations.eTR2VR.Fak_1_00,
                                            new RelaisCombination[]{new RelaisCombination(0,  RelaisCodeH.H1_H0,  RelaisCodeX.X1_X0),
                                                                    new RelaisCombination(6,  RelaisCodeH.H1_H0,  RelaisCodeX.X0_X1)}, eFlux._1P_1M, Kennzahlsuche.KZS_S__s_);
        public static TrafoCombinations Gen_Combi_C_cm = new TrafoCombinations(strWindingCombi.Combi_C_cm, 1, TrafoCombinations.eTR2VR.Fak_1_00,
                                                    new RelaisCombination[]{new RelaisCombination(0,  RelaisCodeH.H1_H0,  RelaisCodeX.X1_X0fix),
                                                                            new RelaisCombination(6,  RelaisCodeH.H1_H0,  RelaisCodeX.X0_X1fix)}, eFlux._1P_1M, Kennzahlsuche.KZS_S__s_);
        /// <summary>
        /// Covers exactly groups 0, 1 and 11, the cases KorrFakTR2VR_TT distinguishes.
        /// </summary>
        public static TrafoCombinations Gen_Combi_T_t_ = new TrafoCombinations(strWindingCombi.Combi_T_t_, 1, TrafoCombinations.eTR2VR.Fak_1_00,
                                                    new RelaisCombination[]{new RelaisCombination(0,  RelaisCodeH.TT0_H1_H2,  RelaisCodeX.TT0_X1_X20),
                                                                            new RelaisCombination(1,  RelaisCodeH.TT1_H1_H23,  RelaisCodeX.TT1_X1_X20),
                                                                            new RelaisCombination(11, RelaisCodeH.TT11_H1_H23, RelaisCodeX.TT11_X1_X30)}, eFlux._1P_1M, Kennzahlsuche.KZS_S__s_);
        //Z
        public static TrafoCombinations Gen_Combi_D_zn = new TrafoCombinations(strWindingCombi.Combi_D_zn, 2, TrafoCombinations.eTR2VR.Fak_0_33,
                                                new RelaisCombination[]{new RelaisCombination(0,  RelaisCodeH.H1_H23,  RelaisCodeX.X1_X0),
                                                                        new RelaisCombination(2,  RelaisCodeH.H1_H23,  RelaisCodeX.X0_X2),
                                                                        new RelaisCombination(4,  RelaisCodeH.H1_H23,  RelaisCodeX.X3_X0),
                                                                        new RelaisCombination(6,  RelaisCodeH.H1_H23,  RelaisCodeX.X0_X1),
                                                                        new RelaisCombination(8,  RelaisCodeH.H1_H23,  RelaisCodeX.X2_X0),
                                                                        new RelaisCombination(10, RelaisCodeH.H1_H23,  RelaisCodeX.X0_X3)}, eFlux._1P_1M_0, Kennzahlsuche.KZS_D__z_);
        /// <summary>
        /// FakRat 3 with the same 1/3 factor; the standard tables use ANSInew_Combi_D_z_ for the
        /// D/z pair.
        /// </summary>
        public static TrafoCombinations Gen_Combi_D_z_ = new TrafoCombinations(strWindingCombi.Combi_D_z_, 3, TrafoCombinations.eTR2VR.Fak_0_33,
                                                    new RelaisCombination[]{new RelaisCombination(0,  RelaisCodeH.H1_H23,  RelaisCodeX.X1_X230),
                                                                            new RelaisCombination(2,  RelaisCodeH.H1_H23,  RelaisCodeX.X310_X2),
                                                                            new RelaisCombination(4,  RelaisCodeH.H1_H23,  RelaisCodeX.X3_X120),
                                                                            new RelaisCombination(6,  RelaisCodeH.H1_H23,  RelaisCodeX.X230_X1),
                                                                            new RelaisCombination(8,  RelaisCodeH.H1_H23,  RelaisCodeX.X2_X310),
                                                                            new RelaisCombination(10, RelaisCodeH.H1_H23,  RelaisCodeX.X120_X3)}, eFlux._1P_1M_0, Kennzahlsuche.KZS_D__z_);
        public static TrafoCombinations ANSInew_Combi_D_z_ = new TrafoCombinations(strWindingCombi.Combi_D_z_, 3, TrafoCombinations.eTR2VR.Fak_0_33,
                                                    new RelaisCombination[]{new RelaisCombination(0,  RelaisCodeH.H1_H3,  RelaisCodeX.X1_X30),
                                                                            new RelaisCombination(2,  RelaisCodeH.H1_H3,  RelaisCodeX.X1_X20),
                                                                            new RelaisCombination(4,  RelaisCodeH.H1_H3,  RelaisCodeX.X3_X20),
                                                                            new RelaisCombination(6,  RelaisCodeH.H1_H3,  RelaisCodeX.X3_X10),
                                                                            new RelaisCombination(8,  RelaisCodeH.H1_H3,  RelaisCodeX.X2_X10),
                                                                            new RelaisCombination(10, RelaisCodeH.H1_H3,  RelaisCodeX.X2_X30)}, eFlux.unkn, Kennzahlsuche.KZS_D__z_);
        public static TrafoCombinations Gen_Combi_Y_z_ = new TrafoCombinations(strWindingCombi.Combi_Y_z_, 1 / 0.5f, TrafoCombinations.eTR2VR.Fak_0_57,
                                                new RelaisCombination[]{new RelaisCombination(1,  RelaisCodeH.H1_H23,  RelaisCodeX.X1_X20),
                                                                        new RelaisCombination(3,  RelaisCodeH.H1_H23,  RelaisCodeX.X3_X20),
                                                                        new RelaisCombination(5,  RelaisCodeH.H1_H23,  RelaisCodeX.X3_X10),
                                                                        new RelaisCombination(7,  RelaisCodeH.H1_H23,  RelaisCodeX.X2_X10),
                                                                        new RelaisCombination(9,  RelaisCodeH.H1_H23,  RelaisCodeX.X2_X30),
                                                                        new RelaisCombination(11, RelaisCodeH.H1_H23,  RelaisCodeX.X1_X30)}, eFlux.unkn, Kennzahlsuche.KZS_Y__z_);
        public static TrafoCombinations Gen_Combi_Y_zn = new TrafoCombinations(strWindingCombi.Combi_Y_zn, 1, TrafoCombinations.eTR2VR.Fak_0_57,
                    new RelaisCombination[]{new RelaisCombination(1,  RelaisCodeH.H1_H3,  RelaisCodeX.X1_X0),
                                       new RelaisCombination(3,  RelaisCodeH.H1_H3,  RelaisCodeX.X0_X2),
                                       new RelaisCombination(5,  RelaisCodeH.H1_H3,  RelaisCodeX.X3_X0),
                                       new RelaisCombination(7,  RelaisCodeH.H1_H3,  RelaisCodeX.X0_X1),
                                       new RelaisCombination(9,  RelaisCodeH.H1_H3,  RelaisCodeX.X2_X0),
                                       new RelaisCombination(11, RelaisCodeH.H1_H3,  RelaisCodeX.X0_X3)}, eFlux._1P_0M5_0M5_, Kennzahlsuche.KZS_Y__z_);
        public static TrafoCombinations Gen_Combi_Y_ya = new TrafoCombinations(strWindingCombi.Combi_Y_Ya, 1, TrafoCombinations.eTR2VR.Fak_1_00, new RelaisCombination[]{new RelaisCombination(0,  RelaisCodeH.H1_H3,  RelaisCodeX.X1_X3Op)}, eFlux._1P_1M, null);
        public static TrafoCombinations Gen_Combi_Ynya = new TrafoCombinations(strWindingCombi.Combi_Ynya, 1, TrafoCombinations.eTR2VR.Fak_1_00, new RelaisCombination[]{new RelaisCombination(0,  RelaisCodeH.H1_H0,  RelaisCodeX.X1_X0)}, eFlux._1P_1M, null);
        /// <summary>
        /// Shares Gen_Combi_Y_zn's RelaisCombis array, so Gen_Combi_Y_zn must be declared above
        /// this line, or reading its RelaisCombis here would throw NullReferenceException.
        /// </summary>
        public static TrafoCombinations Gen_Combi_Ynzn = new TrafoCombinations(strWindingCombi.Combi_Ynzn, 1, TrafoCombinations.eTR2VR.Fak_0_57, Gen_Combi_Y_zn.RelaisCombis, eFlux._1P_1M_0, Kennzahlsuche.KZS_Y__z_);
        /// <summary>
        /// Shares Gen_Combi_Y_z_'s array under the same ordering rule; its FakRat is 2 like
        /// Gen_Combi_Y_z_'s.
        /// </summary>
        public static TrafoCombinations Gen_Combi_Ynz_ = new TrafoCombinations(strWindingCombi.Combi_Ynz_, 2, TrafoCombinations.eTR2VR.Fak_0_57, Gen_Combi_Y_z_.RelaisCombis, eFlux._1P_1M_0, Kennzahlsuche.KZS_Y__z_);
        public static TrafoCombinations Gen_Combi_Z_y_ = new TrafoCombinations(strWindingCombi.Combi_Z_y_, 1 / 1.5f, TrafoCombinations.eTR2VR.Fak_1_73,
                                            new RelaisCombination[]{new RelaisCombination(1,  RelaisCodeH.H1_H23,  RelaisCodeX.X1_X20),
                                                                    new RelaisCombination(3,  RelaisCodeH.H1_H23,  RelaisCodeX.X3_X20),
                                                                    new RelaisCombination(5,  RelaisCodeH.H1_H23,  RelaisCodeX.X3_X10),
                                                                    new RelaisCombination(7,  RelaisCodeH.H1_H23,  RelaisCodeX.X2_X10),
                                                                    new RelaisCombination(9,  RelaisCodeH.H1_H23,  RelaisCodeX.X2_X30),
                                                                    new RelaisCombination(11, RelaisCodeH.H1_H23,  RelaisCodeX.X1_X30)}, eFlux._1P_1M_0, Kennzahlsuche.KZS_Z__yn);
        public static TrafoCombinations Gen_Combi_Zny_ = new TrafoCombinations(strWindingCombi.Combi_Zny_, 1 / 1.5f, TrafoCombinations.eTR2VR.Fak_1_73,
                                            new RelaisCombination[]{new RelaisCombination(1,  RelaisCodeH.H1_H23,  RelaisCodeX.X1_X20),
                                                                    new RelaisCombination(3,  RelaisCodeH.H1_H23,  RelaisCodeX.X3_X20),
                                                                    new RelaisCombination(5,  RelaisCodeH.H1_H23,  RelaisCodeX.X3_X10),
                                                                    new RelaisCombination(7,  RelaisCodeH.H1_H23,  RelaisCodeX.X2_X10),
                                                                    new RelaisCombination(9,  RelaisCodeH.H1_H23,  RelaisCodeX.X2_X30),
                                                                    new RelaisCombination(11, RelaisCodeH.H1_H23,  RelaisCodeX.X1_X30)}, eFlux._1P_1M_0, Kennzahlsuche.KZS_Zn_yn);
        /// <summary>
        /// Gen_Combi_Z_yn and Gen_Combi_Znyn both reuse Gen_Combi_Z_y_'s array, which is why
        /// Gen_Combi_Z_y_ comes first.
        /// </summary>
        public static TrafoCombinations Gen_Combi_Z_yn = new TrafoCombinations(strWindingCombi.Combi_Z_yn, 1 / 1.5f, TrafoCombinations.eTR2VR.Fak_1_73, Gen_Combi_Z_y_.RelaisCombis, eFlux._1P_1M_0, Kennzahlsuche.KZS_Z__yn);
        public static TrafoCombinations Gen_Combi_Znyn = new TrafoCombinations(strWindingCombi.Combi_Znyn, 1 / 1.5f, TrafoCombinations.eTR2VR.Fak_1_73, Gen_Combi_Z_y_.RelaisCombis, eFlux._1P_1M_0, Kennzahlsuche.KZS_Zn_yn);
        /// <summary>
        /// Factor 3, so 110 V and 10 V give 11 / 3 ≈ 3.667.
        /// </summary>
        public static TrafoCombinations Gen_Combi_Z_d_ = new TrafoCombinations(strWindingCombi.Combi_Z_d_, 1 / 3f, TrafoCombinations.eTR2VR.Fak_3_00,
                                                new RelaisCombination[]{new RelaisCombination(0,  RelaisCodeH.H1_H23,  RelaisCodeX.X1_X230),
                                                                        new RelaisCombination(2,  RelaisCodeH.H1_H23,  RelaisCodeX.X310_X2),
                                                                        new RelaisCombination(4,  RelaisCodeH.H1_H23,  RelaisCodeX.X3_X120),
                                                                        new RelaisCombination(6,  RelaisCodeH.H1_H23,  RelaisCodeX.X230_X1),
                                                                        new RelaisCombination(8,  RelaisCodeH.H1_H23,  RelaisCodeX.X2_X310),
                                                                        new RelaisCombination(10, RelaisCodeH.H1_H23,  RelaisCodeX.X120_X3)}, eFlux.unkn, Kennzahlsuche.KZS_Z__d_);
        public static TrafoCombinations Gen_Combi_Znd_ = new TrafoCombinations(strWindingCombi.Combi_Znd_, 1 / 3f, TrafoCombinations.eTR2VR.Fak_3_00,
                                                new RelaisCombination[]{new RelaisCombination(0,  RelaisCodeH.H1_H23,  RelaisCodeX.X1_X230),
                                                                        new RelaisCombination(2,  RelaisCodeH.H1_H23,  RelaisCodeX.X310_X2),
                                                                        new RelaisCombination(4,  RelaisCodeH.H1_H23,  RelaisCodeX.X3_X120),
                                                                        new RelaisCombination(6,  RelaisCodeH.H1_H23,  RelaisCodeX.X230_X1),
                                                                        new RelaisCombination(8,  RelaisCodeH.H1_H23,  RelaisCodeX.X2_X310),
                                                                        new RelaisCombination(10, RelaisCodeH.H1_H23,  RelaisCodeX.X120_X3)}, eFlux.unkn, Kennzahlsuche.KZS_Z__d_);
        public static TrafoCombinations ANSInew_Combi_Z_d_ = new TrafoCombinations(strWindingCombi.Combi_Z_d_, 1 / 3f, TrafoCombinations.eTR2VR.Fak_3_00,
                                                new RelaisCombination[]{new RelaisCombination(0,  RelaisCodeH.H1_H3,  RelaisCodeX.X1_X30),
                                                                        new RelaisCombination(2,  RelaisCodeH.H1_H3,  RelaisCodeX.X1_X20),
                                                                        new RelaisCombination(4,  RelaisCodeH.H1_H3,  RelaisCodeX.X3_X20),
                                                                        new RelaisCombination(6,  RelaisCodeH.H1_H3,  RelaisCodeX.X3_X10),
                                                                        new RelaisCombination(8,  RelaisCodeH.H1_H3,  RelaisCodeX.X2_X10),
                                                                        new RelaisCombination(10, RelaisCodeH.H1_H3,  RelaisCodeX.X2_X30)}, eFlux.unkn, Kennzahlsuche.KZS_Z__d_);
        public static TrafoCombinations ANSInew_Combi_Znd_ = new TrafoCombinations(strWindingCombi.Combi_Znd_, 1 / 3f, TrafoCombinations.eTR2VR.Fak_3_00,
                                                new RelaisCombination[]{new RelaisCombination(0,  RelaisCodeH.H1_H3,  RelaisCodeX.X1_X30),
                                                                        new RelaisCombination(2,  RelaisCodeH.H1_H3,  RelaisCodeX.X1_X20),
                                                                        new RelaisCombination(4,  RelaisCodeH.H1_H3,  RelaisCodeX.X3_X20),
                                                                        new RelaisCombination(6,  RelaisCodeH.H1_H3,  RelaisCodeX.X3_X10),
                                                                        new RelaisCombination(8,  RelaisCodeH.H1_H3,  RelaisCodeX.X2_X10),
                                                                        new RelaisCombination(10, RelaisCodeH.H1_H3,  RelaisCodeX.X2_X30)}, eFlux.unkn, Kennzahlsuche.KZS_Z__d_);
        /// <summary>
        /// Twelve entries for all clock numbers, matching Combi_3P3p; FakRat is √3 while the eTR2VR
        /// factor stays 1.
        /// </summary>
        public static TrafoCombinations Gen_Combi_3P3p = new TrafoCombinations(strWindingCombi.Combi_3P3p, 1.7320508f, TrafoCombinations.eTR2VR.Fak_1_00,
                                            new RelaisCombination[]{new RelaisCombination(0,  RelaisCodeH.H1_H0,  RelaisCodeX.X1_X3Op),
                                                                    new RelaisCombination(1,  RelaisCodeH.H3_H0,  RelaisCodeX.X3_X1Op),
                                                                    new RelaisCombination(2,  RelaisCodeH.H3_H0,  RelaisCodeX.X3_X1Op),
                                                                    new RelaisCombination(3,  RelaisCodeH.H2_H0,  RelaisCodeX.X1_X3Op),
                                                                    new RelaisCombination(4,  RelaisCodeH.H2_H0,  RelaisCodeX.X1_X3Op),
                                                                    new RelaisCombination(5,  RelaisCodeH.H1_H0,  RelaisCodeX.X3_X1Op),
                                                                    new RelaisCombination(6,  RelaisCodeH.H1_H0,  RelaisCodeX.X3_X1Op),
                                                                    new RelaisCombination(7,  RelaisCodeH.H3_H0,  RelaisCodeX.X1_X3Op),
                                                                    new RelaisCombination(8,  RelaisCodeH.H3_H0,  RelaisCodeX.X1_X3Op),
                                                                    new RelaisCombination(9,  RelaisCodeH.H2_H0,  RelaisCodeX.X3_X1Op),
                                                                    new RelaisCombination(10, RelaisCodeH.H2_H0,  RelaisCodeX.X3_X1Op),
                                                                    new RelaisCombination(11, RelaisCodeH.H1_H0,  RelaisCodeX.X1_X3Op)}, eFlux._1P_1P_1P, Kennzahlsuche.KZS_3P_3p);
        public static TrafoCombinations Gen_Combi_QMqm = new TrafoCombinations(strWindingCombi.Combi_Qmqm, 1, TrafoCombinations.eTR2VR.Fak_1_00, new RelaisCombination[]{new RelaisCombination(0,  RelaisCodeH.H1_H0,  RelaisCodeX.X1_X3Op)}, eFlux.unkn, Kennzahlsuche.KZS_3P_3p);
        public static TrafoCombinations Gen_Combi_XXxx = new TrafoCombinations(strWindingCombi.Combi_XXxx, 1, TrafoCombinations.eTR2VR.Fak_1_00, new RelaisCombination[]{new RelaisCombination(0,  RelaisCodeH.H1_H0,  RelaisCodeX.X1_X3Op)}, eFlux.unkn, null);
        #endregion
        #region Ansi

        /// <summary>
        /// ANSI entries; they take the first three places of TrafoConstAnsi, where the IEC and Aus
        /// tables hold the Gen_Combi_D_* objects instead.
        /// </summary>
        public static TrafoCombinations ANSI_Combi_D_yn = new TrafoCombinations(strWindingCombi.Combi_D_yn, 1, TrafoCombinations.eTR2VR.Fak_0_57,
                                                new RelaisCombination[]{new RelaisCombination(1,  RelaisCodeH.H1_H3,  RelaisCodeX.X1_X0),
                                                                        new RelaisCombination(3,  RelaisCodeH.H1_H3,  RelaisCodeX.X0_X2),
                                                                        new RelaisCombination(5,  RelaisCodeH.H1_H3,  RelaisCodeX.X3_X0),
                                                                        new RelaisCombination(7,  RelaisCodeH.H1_H3,  RelaisCodeX.X0_X1),
                                                                        new RelaisCombination(9,  RelaisCodeH.H1_H3,  RelaisCodeX.X2_X0),
                                                                        new RelaisCombination(11, RelaisCodeH.H1_H3,  RelaisCodeX.X0_X3)}, eFlux._1P_0M5_0M5_, Kennzahlsuche.KZS_D__y_);
        /// <summary>
        /// FakRat 1.5 with factor 1/√3; unlike Gen_Combi_D_y_, every group uses primary code H1_H3.
        /// </summary>
        public static TrafoCombinations ANSI_Combi_D_y_ = new TrafoCombinations(strWindingCombi.Combi_D_y_, 1.5f, TrafoCombinations.eTR2VR.Fak_0_57,
                                                new RelaisCombination[]{new RelaisCombination(1,  RelaisCodeH.H1_H3,  RelaisCodeX.X1_X230),
                                                                        new RelaisCombination(3,  RelaisCodeH.H1_H3,  RelaisCodeX.X310_X2),
                                                                        new RelaisCombination(5,  RelaisCodeH.H1_H3,  RelaisCodeX.X3_X120),
                                                                        new RelaisCombination(7,  RelaisCodeH.H1_H3,  RelaisCodeX.X230_X1),
                                                                        new RelaisCombination(9,  RelaisCodeH.H1_H3,  RelaisCodeX.X2_X310),
                                                                        new RelaisCombination(11, RelaisCodeH.H1_H3,  RelaisCodeX.X120_X3)}, eFlux._1P_0M5_0M5_, Kennzahlsuche.KZS_D__y_);
        public static TrafoCombinations ANSI_Combi_D_d_ = new TrafoCombinations(strWindingCombi.Combi_D_d_, 1, TrafoCombinations.eTR2VR.Fak_1_00,
                                                new RelaisCombination[]{new RelaisCombination(0,  RelaisCodeH.H1_H3,  RelaisCodeX.X1_X30),
                                                                        new RelaisCombination(2,  RelaisCodeH.H1_H3,  RelaisCodeX.X1_X20),
                                                                        new RelaisCombination(4,  RelaisCodeH.H1_H3,  RelaisCodeX.X3_X20),
                                                                        new RelaisCombination(6,  RelaisCodeH.H1_H3,  RelaisCodeX.X3_X10),
                                                                        new RelaisCombination(8,  RelaisCodeH.H1_H3,  RelaisCodeX.X2_X10),
                                                                        new RelaisCombination(10, RelaisCodeH.H1_H3,  RelaisCodeX.X2_X30)}, eFlux._1P_0M5_0M5_, Kennzahlsuche.KZS_D__d_);
        #endregion

        /// <summary>
        /// Per-standard tables of 31 entries each. They must stay below every entry they list,
        /// since an initializer reading a field that is still unset would store null. The Ansi
        /// table differs from the other two only in its first three entries.
        /// </summary>
        static public TrafoCombinations[] TrafoConstAnsi = new TrafoCombinations[]
        { ANSI_Combi_D_d_,ANSI_Combi_D_yn,ANSI_Combi_D_y_,Gen_Combi_D_zn,ANSInew_Combi_D_z_,Gen_Combi_Ynd_,Gen_Combi_Ynyn,ANSInew_Combi_Yny_,Gen_Combi_Ynzn,Gen_Combi_Ynz_,
        Gen_Combi_Ynya,Gen_Combi_Y_d_,ANSInew_Combi_Y_yn,Gen_Combi_Y_y_,Gen_Combi_Y_zn,Gen_Combi_Y_z_,Gen_Combi_Y_ya,ANSInew_Combi_Z_d_,Gen_Combi_Z_yn,Gen_Combi_Z_y_,
        ANSInew_Combi_Znd_,Gen_Combi_Znyn,Gen_Combi_Zny_,Gen_Combi_S_s_,Gen_Combi_S_sa,Gen_Combi_S_Sm,Gen_Combi_C_c_,Gen_Combi_C_cm,
        Gen_Combi_3P3p,Gen_Combi_QMqm,Gen_Combi_T_t_
        };
        /// <summary>
        /// IEC table; same entries in the same order as TrafoConstAus, but its own array.
        /// </summary>
        static public TrafoCombinations[] TrafoConstIEC = new TrafoCombinations[]
        { Gen_Combi_D_d_ ,Gen_Combi_D_yn,Gen_Combi_D_y_ ,Gen_Combi_D_zn,ANSInew_Combi_D_z_
          ,Gen_Combi_Ynd_,Gen_Combi_Ynyn,ANSInew_Combi_Yny_,Gen_Combi_Ynzn,Gen_Combi_Ynz_,
        Gen_Combi_Ynya,Gen_Combi_Y_d_,ANSInew_Combi_Y_yn,Gen_Combi_Y_y_,Gen_Combi_Y_zn,Gen_Combi_Y_z_,Gen_Combi_Y_ya,ANSInew_Combi_Z_d_,Gen_Combi_Z_yn,Gen_Combi_Z_y_,
        ANSInew_Combi_Znd_,Gen_Combi_Znyn,Gen_Combi_Zny_,Gen_Combi_S_s_,Gen_Combi_S_sa,Gen_Combi_S_Sm,Gen_Combi_C_c_,Gen_Combi_C_cm,
        Gen_Combi_3P3p,Gen_Combi_QMqm,Gen_Combi_T_t_  };
        static public TrafoCombinations[] TrafoConstAus = new TrafoCombinations[]
        { Gen_Combi_D_d_ ,Gen_Combi_D_yn,Gen_Combi_D_y_ ,Gen_Combi_D_zn,ANSInew_Combi_D_z_
          ,Gen_Combi_Ynd_,Gen_Combi_Ynyn,ANSInew_Combi_Yny_,Gen_Combi_Ynzn,Gen_Combi_Ynz_,
        Gen_Combi_Ynya,Gen_Combi_Y_d_,ANSInew_Combi_Y_yn,Gen_Combi_Y_y_,Gen_Combi_Y_zn,Gen_Combi_Y_z_,Gen_Combi_Y_ya,ANSInew_Combi_Z_d_,Gen_Combi_Z_yn,Gen_Combi_Z_y_,
        ANSInew_Combi_Znd_,Gen_Combi_Znyn,Gen_Combi_Zny_,Gen_Combi_S_s_,Gen_Combi_S_sa,Gen_Combi_S_Sm,Gen_Combi_C_c_,Gen_Combi_C_cm,
        Gen_Combi_3P3p,Gen_Combi_QMqm,Gen_Combi_T_t_  };
        #endregion

        #region GetTrafoCombination
        /// <summary>
        /// Get the TrafoCombinations of a standard.
        /// </summary>
        /// <param name="Standard"></param>
        /// <returns></returns>
        public static TrafoCombinations[] GetTrafoCombinations(DataAdapter.Standards Standard)
        {
            // Delegates to the TrafoTable that the standard object exposes.
            return clStandard.Get(Standard).TrafoTable;
        }
        /// <summary>
        /// The GetTrafoCombination overloads only turn an enum or names into a strWindingCombi and
        /// clStandard; the search itself is Std.GetTrafoCombination.
        /// </summary>
        public static TrafoCombinations GetTrafoCombination(strWindingCombi WSCombi, clStandard Std)
        {
            return Std.GetTrafoCombination(WSCombi);
        }
        public static TrafoCombinations GetTrafoCombination(strWindingCombi WSCombi, DataAdapter.Standards Standard)
        {
            return GetTrafoCombination(WSCombi, clStandard.Get(Standard));
        }
        /// <summary>
        /// Uses strWindingCombi.Get, so unknown names or an unlisted pair throw before the standard
        /// is asked.
        /// </summary>
        public static TrafoCombinations GetTrafoCombination(string TypPrim, string TypSec, clStandard std)
        {
            return std.GetTrafoCombination(strWindingCombi.Get(TypPrim, TypSec));
        }
        public static TrafoCombinations GetTrafoCombination(string TypPrim, string TypSec, DataAdapter.Standards Standard)
        {
            return GetTrafoCombination(TypPrim, TypSec, clStandard.Get(Standard));
        }

        /// <summary>
        /// The Find overloads mirror the Get ones but resolve the pair with strWindingCombi.Find.
        /// </summary>
        public static TrafoCombinations FindTrafoCombination(strWindingCombi WSCombi, clStandard Std)
        {
            return Std.FindTrafoCombination(WSCombi);
        }
        public static TrafoCombinations FindTrafoCombination(strWindingCombi WSCombi, DataAdapter.Standards Standard)
        {
            return FindTrafoCombination(WSCombi, clStandard.Get(Standard));
        }
        /// <summary>
        /// A valid but unlisted pair reaches std.FindTrafoCombination as null; unknown names still
        /// throw from GetWinding.
        /// </summary>
        public static TrafoCombinations FindTrafoCombination(string TypPrim, string TypSec, clStandard std)
        {
            return std.FindTrafoCombination(strWindingCombi.Find(TypPrim, TypSec));
        }
        public static TrafoCombinations FindTrafoCombination(string TypPrim, string TypSec, DataAdapter.Standards Standard)
        {
            return FindTrafoCombination(TypPrim, TypSec, clStandard.Get(Standard));
        }
        #endregion

        /// <summary>
        /// Returns RelaisCombi with VectorGroup == RC.Kennz .
        /// </summary>
        /// <param name="Trafo"></param>
        /// <param name="VectorGroup"></param>
        /// <returns>null if no Gruppe</returns>
        public static RelaisCombination GetRelaisCombination(TrafoCombinations Trafo, int VectorGroup)
        {
            // Linear search by number, returning the first match or null. Example: Gen_Combi_Ynd_
            // with 5 yields the entry with X3_X10, and with 0 yields null because it lists only
            // odd groups.
            foreach (RelaisCombination RC in Trafo.RelaisCombis)
                if (VectorGroup == RC.Kennz.i)
                    return RC;
            return null;
        }
        public static RelaisCombination GetRelaisCombination(TrafoCombinations Trafo, VectorGroups VectorGroup)
        {
            // Same search, comparing through the overloaded == of VectorGroups, i.e. by number
            // rather than by reference.
            foreach (RelaisCombination RC in Trafo.RelaisCombis)
                if (VectorGroup == RC.Kennz)
                    return RC;
            return null;
        }

        #region TrafoTypeSplit
        /// <summary>
        /// converts the Schützsting (TrafoType) into a arraylist
        /// </summary>
        /// <param name="TransformerType"></param>
        /// <returns></returns>
        public static ArrayList GetTrafoTypeSplit(string TransformerType)
        {
            // Splits a type string into windings and groups. At each position it tries, in turn, a
            // two-character winding name, a one-character one, '?', a two-digit group 10 or 11,
            // and a one-digit group, and keeps the first that works. Worked: "Dyn11" → "D" gives
            // Winding_D_, "yn" gives Winding_Yn, "11" gives V11, so the list is [Winding_D_,
            // Winding_Yn, V11].
            int iAnz;
            string STrType = TransformerType;
            ArrayList RetList = new ArrayList();
            // Drops leading separators; a null input throws NullReferenceException here.
            STrType = STrType.TrimStart(cTrimType);
            while (STrType.Length > 0)
            {
                iAnz = 0;
                try
                {
                    // Two characters are tried first so that "yn" becomes Winding_Yn instead of
                    // Winding_Y_ followed by an unmatched n; when one character is left Substring
                    // throws and control falls through to the single-character try.
                    RetList.Add(GetWinding(STrType.Substring(0, 2)));
                    iAnz = 2;
                }
                catch
                {
                    try
                    {
                        // Single-character names such as "D", "y" or "d"; "Yd5" yields Winding_Y_
                        // and then Winding_D_ here, one character each.
                        RetList.Add(GetWinding(STrType.Substring(0, 1)));
                        iAnz = 1;
                    }
                    catch
                    {
                        if (STrType[0] == '?')
                        {
                            RetList.Add(VectorGroups.Ukn);
                            iAnz = 1;
                        }
                        else
                        {
                            try
                            {
                                // Only 10 and 11 are accepted as two digits; other numbers are
                                // rejected so they are read one digit at a time, e.g. "05" becomes
                                // V0 and then V5. A pair that is not a number, such as "5y",
                                // throws in the conversion.
                                Int16 Buff = Convert.ToInt16(STrType.Substring(0, 2));
                                if (Buff < 10 || Buff > 11)
                                    throw new Exception();
                                RetList.Add(VectorGroups.Get(Buff));
                                iAnz = 2;
                            }
                            catch
                            {
                                try
                                {
                                    // VectorGroups.Get(string) catches its own errors and returns
                                    // Ukn, so an unrecognized character is added as Ukn and
                                    // consumed.
                                    RetList.Add(VectorGroups.Get(STrType.Substring(0, 1)));
                                    iAnz = 1;
                                }
                                catch
                                {
                                    break;
                                }
                            }
                        }
                    }
                }

                // Consumes the token and any separators after it; iAnz is 1 or 2 here, matching
                // the token just added.
                STrType = STrType.Remove(0, iAnz);
                STrType = STrType.TrimStart(cTrimType);

            }
            return RetList;
        }
        #endregion

        /// <summary>
        /// Calc VoltageRatio 
        /// </summary>
        /// <param name="UPrim"></param>
        /// <param name="USec"></param>
        /// <returns></returns>
        public static float CalcVR(float UPrim, float USec)
        {
            // A zero on either side gives NaN rather than 0 or infinity, and NaN carries through
            // CalcTR's multiplication and division. Example: 110 and 10 give 11.
            if (UPrim == 0 || USec == 0)
                return float.NaN;
            else
                return UPrim / USec;
        }
        public static float CalcVR(float TR, TrafoCombinations Combi)
        {
            // Reverse of CalcTR's final division, without the T or S/sd correction: a TR of 6.351
            // with the √3 factor gives about 11.
            return TR * Combi.FakTR2VR;
        }
        public static float CalcTR(TrafoCombinations Combi, float UPrim, float USec, int kennzahl, char phase)
        {
            // Stays 1 unless the pair is S/sd or the primary is a T winding.
            float Korr = 1;
            // Matches the S/sd pair by its texts, so any pair with those texts qualifies; for
            // phase 'C' the ratio is halved: Gen_Combi_S_Sm with 100 V and 10 V gives 10 × 0.5 / 1
            // = 5.
            if (Combi.WindingCombi.TypPrim.PrimText == strWindingCombi.Combi_S_sm.TypPrim.PrimText &&
                Combi.WindingCombi.TypSec.SecText == strWindingCombi.Combi_S_sm.TypSec.SecText)
            {
                if (phase == 'C')
                    Korr = 1 / 2f;
            }
            else if (Combi.WindingCombi.TypPrim.PrimText == strWindingCombi.Combi_T_t_.TypPrim.PrimText)
            {
                // The two T corrections multiply; for group 11 on phase 'C' that is 0.8660254 ×
                // 4/3 ≈ 1.1547, and for phase 'A' 0.8660254.
                Korr = TrafoCombinations.KorrFakTR2VR_TT(Combi.WindingCombi.TypPrim.PrimId, kennzahl);
                Korr *= TrafoCombinations.KorrFakTR2VR_TT(Combi.WindingCombi.TypPrim.PrimId, kennzahl, phase);
            }
            // Worked: Gen_Combi_Ynd_ with 110 V, 10 V, group 1 and phase 'A' gives 11 × 1 /
            // 1.7320508 ≈ 6.351.
            return (CalcVR(UPrim, USec) * Korr) / Combi.FakTR2VR;
        }

        /// <summary>
        /// Obsolete with error set to true, so any call is a compile error; callers must use the
        /// overload that takes the group number and phase.
        /// </summary>
        [Obsolete("neu mit kennzahl", true)]
        public static float CalcTR(TrafoCombinations Combi, float UPrim, float USec)
        {
            return CalcVR(UPrim, USec) / Combi.FakTR2VR;
        }

        /// <summary>
        /// Letters 'A' to 'Z' in order, so Phases[n] is the letter for phase index n; the phase
        /// letters tested in this class, 'A' and 'C', are among them.
        /// </summary>
        public static char[] Phases = "ABCDEFGHIJKLMNOPQRSTUVWXYZ".ToCharArray();
    }
}
