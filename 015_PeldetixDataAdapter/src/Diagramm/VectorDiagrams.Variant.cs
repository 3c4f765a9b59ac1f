/*
 * Turns up to three windings, each with a code, into drawable geometry on a dial of 12 steps and
 * several rings. For each winding it produces a list of line segments and four labelled points.
 * Fixed shapes and label layouts at code 0 are chosen by winding type and rotated by the code in
 * 30-degree steps. Rotate copies the tables, so the static ones stay unchanged. Constructors fill
 * VDLines, VDLabels and _AlignY, with index 0 for the primary, 1 for the secondary and 2 for the
 * tertiary. Punkt turns ring and step into coordinates, and the ListBox methods dump the rows as
 * text.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Peldetix.DataAdapter.Diagramm
{
    public class VectorDiagrams
    {
        /// <summary>
        /// Offset factor per code, multiplied in GetOffset by the E ring radius 1.5; the pattern
        /// repeats every four codes, so code 6 gives 0.5 * 1.5 = 0.75 and codes 0, 4 and 8 give 0.
        /// </summary>
        private readonly float[] OffsetsY = new float[12]
        {
            0, 0.1339f, 0.5f, 0.1339f, 0, 0.1339f, 0.5f, 0.1339f, 0, 0.1339f, 0.5f, 0.1339f
        };

        public enum eL : ushort { N = 0, A, B, D, E, T }

        #region Points
        /// <summary>
        /// Holds the same values as N0; the label tables use it for slots that get no text, because
        /// GetLabels leaves every point on ring N empty.
        /// </summary>
        public static readonly Punkt xx = new Punkt(eL.N, 0);
        public static readonly Punkt N0 = new Punkt(eL.N, 0);
        public static readonly Punkt A1 = new Punkt(eL.A, 1);
        public static readonly Punkt A2 = new Punkt(eL.A, 2);
        public static readonly Punkt A3 = new Punkt(eL.A, 3);
        public static readonly Punkt D0 = new Punkt(eL.D, 0);
        public static readonly Punkt D4 = new Punkt(eL.D, 4);
        public static readonly Punkt D6 = new Punkt(eL.D, 6);
        public static readonly Punkt D8 = new Punkt(eL.D, 8);
        public static readonly Punkt E0 = new Punkt(eL.E, 0);
        public static readonly Punkt E4 = new Punkt(eL.E, 4);
        public static readonly Punkt E6 = new Punkt(eL.E, 6);
        public static readonly Punkt E8 = new Punkt(eL.E, 8);
        public static readonly Punkt B2 = new Punkt(eL.B, 2);
        public static readonly Punkt B6 = new Punkt(eL.B, 6);
        public static readonly Punkt Ba = new Punkt(eL.B, 10);
        public static readonly Punkt B3 = new Punkt(eL.B, 3);
        public static readonly Punkt B7 = new Punkt(eL.B, 7);
        public static readonly Punkt Bb = new Punkt(eL.B, 11);
        public static readonly Punkt T6 = new Punkt(eL.T, 6);
        #endregion

        #region VectorGroups
        /// <summary>
        /// Shapes at code 0. VG_D is a triangle D0-D4-D8 and VG_Y three spokes from the centre. In
        /// VG_Z each corner reaches the centre through a ring-B point one step lower. VG_S is one
        /// line across the dial. VG_T runs from D0 to T6 on the half-radius ring, plus the D4-D8
        /// side.
        /// </summary>
        static readonly Linie[] VG_D = new Linie[] { new Linie(D0, D4), new Linie(D4, D8), new Linie(D8, D0) };
        static readonly Linie[] VG_Y = new Linie[] { new Linie(N0, D4), new Linie(N0, D8), new Linie(N0, D0) };
        static readonly Linie[] VG_Z = new Linie[] { new Linie(D0, Bb), new Linie(Bb, N0), new Linie(D4, B3), new Linie(B3, N0), new Linie(D8, B7), new Linie(B7, N0) };
        static readonly Linie[] VG_S = new Linie[] { new Linie(D0, D6) };
        static readonly Linie[] VG_T = new Linie[] { new Linie(D0, T6), new Linie(D4, D8) };
        #endregion

        #region Label
        /// <summary>
        /// Slot i carries terminal digit i, and slots holding xx stay unlabelled.
        /// </summary>
        static readonly Punkt[] PktLabels4Zn = new Punkt[4] { A1, E0, E4, E8 };
        static readonly Punkt[] PktLabels4 = new Punkt[4] { A2, E0, E4, E8 };
        static readonly Punkt[] PktLabels3 = new Punkt[4] { xx, E0, E4, E8 };
        static readonly Punkt[] PktLabels2 = new Punkt[4] { E6, E0, xx, xx };
        static readonly Punkt[] PktLabelsd3 = new Punkt[4] { xx, E0, A3, E6 };
        #endregion

        public struct Punkt
        {
            public eL L;
            public ushort Ph;
            
            public Punkt(eL L, int Ph)
            {
                this.L  = L;
                // Wraps any step from -12 upward into 0..11, so -1 gives 11 and 13 gives 1; P30
                // relies on this instead of wrapping itself.
                this.Ph = (ushort)((Ph + 12) % 12);
            }

            private static float[] SinTab = { 0, 0.5f, 0.8660254f, 1, 0.8660254f, 0.5f, 0, -0.5f, -0.8660254f, -1, -0.8660254f, -0.5f };
            /// <summary>
            /// A shift of nine steps yields minus the cosine: Ph 0 reads SinTab[9] = -1. With Y
            /// growing downward, step 0 therefore sits at the top and step 3 (sine 1, cosine 0) at
            /// the right, with steps running clockwise.
            /// </summary>
            public  float GetCos    { get { return SinTab[(Ph + 9) % 12]; } }
            public  float GetLength {
                get {
                    // Radius relative to ring D; ring N, like any value not listed, is the centre.
                    switch (L)
                    {
                        case eL.N:
                            return 0;
                        case eL.A:
                            return 0.6f;
                        case eL.B:
                            return 0.57735f;
                        case eL.D:
                            return 1;
                        case eL.E:
                            return 1.5f;
                        case eL.T:
                            return 0.5f;
                        default :
                            return 0;
                    }
                }
            }
            public float GetSin { get { return SinTab[(Ph + 12) % 12]; } }
            public float PosX { get { return GetLength * GetSin; } }
            public float PosY { get { return GetLength * GetCos; } }

            /// <summary>
            /// Truncates toward zero: D4 at Scale 100 gives X = 0.866 * 100 → 86 and Y = 0.5 * 100
            /// → 50.
            /// </summary>
            public Point GetPoint(float Scale)
            {
                return new Point((int)(Scale * this.PosX), (int)(Scale * this.PosY));
            }

            /// <summary>
            /// Four 30-degree steps; D8 becomes D0 because 12 wraps to 0.
            /// </summary>
            public Punkt P120() { return P30(4); }
            public Punkt P30(int n) { return new Punkt(this.L, this.Ph + n); }
            public override string ToString()
            {
                return string.Format("{0}{1}", L.ToString(), Ph);
            }
        };
        public struct Linie
        {
            public Punkt P1, P2;
            public Linie(Punkt P1, Punkt P2) { this.P1 = P1; this.P2 = P2; }
            /// <summary>
            /// Colon-separated P1-P2 pairs, e.g. D0-D4:D4-D8:D8-D0 for VG_D; a null array gives an
            /// empty string.
            /// </summary>
            public static string ArrToString(Linie[] Lines)
            {
                string s=string.Empty;
                if (Lines != null)
                {
                    foreach (Linie l in Lines)
                        s += string.Format("{0}:",l);
                }
                return s.TrimEnd(':');
            }
            public override string ToString()
            {
                return string.Format("{0}-{1}", P1, P2);
            }
        }
        public class VGLabel
        {
            public string Text;
            public Punkt xy;

            public VGLabel(string Text, Punkt xy)
            {
                this.Text = Text;
                this.xy = xy;
            }

            /// <summary>
            /// Writes only labels with text, each as point:text plus a space, and keeps the
            /// trailing space. Every element must be non-null, since l.Text is read before the
            /// emptiness test.
            /// </summary>
            public static string ArrToString(VGLabel[] lbls)
            {
                string s = string.Empty;
                if (lbls != null)
                {
                    foreach (VGLabel l in lbls)
                    {
                        if (string.IsNullOrEmpty(l.Text)) continue;
                        s += l.ToString();
                        s += " ";
                    }   
                }
                return s;
            }
            public override string ToString()
            {
                return string.Format("{0}:{1}", xy, Text);
            }
        }

        public float[] _AlignY;
        
        /// <summary>
        /// Rows 0 to 2 by winding; a row stays null when its winding is absent or its code is -1.
        /// </summary>
        public VGLabel[][] VDLabels;
        public Linie[][] VDLines;

        /// <summary>
        /// The string constructor starts from here, so its failure path still leaves three
        /// allocated rows filled with null.
        /// </summary>
        public VectorDiagrams()
        {
            VDLabels = new VGLabel[3][];
            VDLines = new Linie[3][];
            _AlignY = new float[3];
        }
        /// <summary>
        /// Offsets stay zero here; only the string constructor computes them.
        /// </summary>
        public VectorDiagrams(ProfilTypes.strWinding Prim, ProfilTypes.strWinding Sec, ProfilTypes.strWinding Tert, int KzSec, int KzTert,DataAdapter.Standards Std)
        {
            _AlignY = new float[3];
            VectorDiagramsConstructor(Prim, Sec, Tert, KzSec, KzTert, Std);
        }

        [Obsolete]
        public VectorDiagrams(Transformer Trafo)
            : this(Trafo.WindingSystems[0].Schaltgruppe, Trafo.WindingSystems[1].Schaltgruppe, Trafo.WindingSystems[2].Schaltgruppe, Trafo.VectorGroups[0].Kennzahl.i, Trafo.VectorGroups[1].Kennzahl.i, Trafo.Profil.Standard)
        { }

        /// <summary>
        /// Winding types c, cm, s, sa and sd, in any case, get 0; other types get OffsetsY times
        /// 1.5. For example Kz 1 gives 0.1339 * 1.5 ≈ 0.2009, and Kz -1 wraps to index 11.
        /// </summary>
        private float GetOffset(string WS, int Kz)
        {
            if (string.IsNullOrEmpty(WS))
                return 0;

            switch (WS.ToLower())
            {
                case "c":
                case "cm":
                case "s":
                case "sa":
                case "sd":
                    return 0f;
            }
            return OffsetsY[(Kz + 12) % 12]*E0.GetLength;
        }

        /// <summary>
        /// A negative code is replaced by the code of the first combination that
        /// GetTrafoCombination returns for the primary paired with that winding.
        /// </summary>
        public VectorDiagrams(string sPrim, string sSec, string sTert, int iKzSec, int iKzTert, DataAdapter.Standards Std)
            : this()
        {
            ProfilTypes.strWinding WS0 = null, WS1 = null, WS2 = null;
            int kzsec = 0, kztert = 0;
            _AlignY = new float[3];
            // Any failure while parsing the windings or looking up a combination leaves the
            // diagram empty, with no rows and no vertical offsets, instead of building it from
            // what was reached.
            try
            {
                WS0 = ProfilTypes.GetWinding(sPrim);
                if (sSec != null)
                    WS1 = ProfilTypes.GetWinding(sSec);

                if (iKzSec < 0)
                    kzsec = ProfilTypes.GetTrafoCombination(sPrim, sSec, Std).RelaisCombis[0].Kennz.i;
                else
                    kzsec = iKzSec;  

                if (iKzTert < 0)
                    kztert = ProfilTypes.GetTrafoCombination(sPrim, sTert, Std).RelaisCombis[0].Kennz.i;
                else
                    kztert = iKzTert;

                _AlignY[0] = 0;
                if (string.IsNullOrEmpty(sSec))
                    _AlignY[1] = 0;
                else
                    _AlignY[1] = GetOffset(sSec, kzsec);
                if (string.IsNullOrEmpty(sTert))
                    _AlignY[2] = 0;
                else
                {
                    // The tertiary is parsed only here, so without a name WS2 stays null and row 2
                    // is not built.
                    _AlignY[2] = GetOffset(sTert, kztert);
                    WS2 = ProfilTypes.GetWinding(sTert);
                }
            }
            catch
            {
                _AlignY = new float[3];
                return;
            }

            VectorDiagramsConstructor(WS0, WS1, WS2, kzsec, kztert, Std);
        }

        /// <summary>
        /// Reallocates both row arrays, replacing any earlier rows; the primary always uses code 0.
        /// </summary>
        private void VectorDiagramsConstructor(ProfilTypes.strWinding Prim, ProfilTypes.strWinding Sec, ProfilTypes.strWinding Tert, int KzSec, int KzTert, DataAdapter.Standards Std)
        {
            VDLabels = new VGLabel[3][];
            VDLines = new Linie[3][];

            VDLabels[0] = GetLabels(Prim, 0, Std, WS.Primary);
            VDLines[0] = GetLines(Prim, 0);

            if (Sec != null)
            {
                VDLabels[1] = GetLabels(Sec, KzSec, Std, WS.Secondary);
                VDLines[1] = GetLines(Sec, KzSec);
            }

            if (Tert != null)
            {
                VDLabels[2] = GetLabels(Tert, KzTert, Std, WS.Tertiary);
                VDLines[2] = GetLines(Tert, KzTert);
            }
        }
		
        /// <summary>
        /// Label rows come first, then line rows; null rows become empty items.
        /// </summary>
        public void ToListBox(ListBox lb)
        {
            ToListBox(lb, VDLabels);
            ToListBox(lb, VDLines);
        }
        public void ToListBox(ListBox lb, VGLabel[][] lbls)
        {
            foreach (VGLabel[] Arr in lbls)
                lb.Items.Add(VGLabel.ArrToString(Arr));
        }
        public void ToListBox(ListBox lb, Linie[][] lbls)
        {
            foreach (Linie[] Arr in lbls)
                lb.Items.Add(Linie.ArrToString(Arr));
        }
        /// <summary>
        /// Fills a new array, so the shared static tables passed in are left unaltered.
        /// </summary>
        private Punkt[] Rotate(Punkt[] Pkts, int Rot)
        {
            Punkt[] R = new Punkt[Pkts.Length];
            for (int i = 0; i < Pkts.Length; i++)
                R[i] = Pkts[i].P30(Rot);

            return R;
        }
        private Linie[] Rotate(Linie[] Lines, int Rot)
        {
            Linie[] R = new Linie[Lines.Length];
            for (int i = 0; i < Lines.Length; i++)
            {
                R[i].P1 = Lines[i].P1.P30(Rot);
                R[i].P2 = Lines[i].P2.P30(Rot);
            }
            return R;
        }
        /// <summary>
        /// Returns the live array, not a copy, so changes made by the caller affect this object.
        /// </summary>
        public float[] AlignY()
        {
            return _AlignY;
        }

        /// <summary>
        /// Picks a layout by PrimText, then PrimId, then terminal count, rotates it by KZ and names
        /// each slot off ring N with digit i via GetTermName. For three terminals at KZ 5, xx stays
        /// empty while E0, E4 and E8 move to E5, E9 and E1 for '1', '2' and '3'. KZ -1 or another
        /// terminal count returns null.
        /// </summary>
        public VGLabel[] GetLabels(ProfilTypes.strWinding WS1, int KZ, DataAdapter.Standards Std, DataAdapter.WS ws)
        {
            clStandard Cst = clStandard.Get(Std);
            VGLabel[] Labels = new VGLabel[4];
            Punkt[] PktLabels;

            if (KZ == -1) return null;

            if (WS1.PrimText == "Sd")
                PktLabels = PktLabelsd3;
            else if (WS1.PrimText == "CTm")
                PktLabels = PktLabels2;
            else {
                if (WS1.PrimId == "Zn")
                    PktLabels = PktLabels4Zn;
                else
                    switch (WS1.Terminals)
                    {
                        case 4: PktLabels = PktLabels4;
                            break;
                        case 3: PktLabels = PktLabels3;
                            break;
                        case 2: PktLabels = PktLabels2;
                            break;
                        default:
                            return null;
                    }
            }
            PktLabels = Rotate(PktLabels, KZ);
            // Rotation keeps the ring, so L == 0 still marks placeholders; (char)(i + 0x30) is the
            // digit '0' to '3'.
            for (int i = 0; i < Labels.Length; i++)
                if (PktLabels[i].L == 0)
                    Labels[i] = new VGLabel("", PktLabels[i]);
                else
                    Labels[i] = new VGLabel(Cst.GetTermName((char)(i+0x30), ws), PktLabels[i]);
            
            return Labels;
        }

        /// <summary>
        /// The shape is chosen by the lower-cased PrimId; 3p and unknown ids fall back to VG_Y.
        /// </summary>
        public Linie[] GetLines(ProfilTypes.strWinding Wdg, int KZ)
        {
            if (KZ == -1) return null;
                
            switch (Wdg.PrimId.ToLower())
            {
                case "d":
                    return Rotate(VG_D, KZ);
                case "ya":
                case "yn":
                case "y":
                    return Rotate(VG_Y, KZ);
                case "z":
                case "zn":
                    return Rotate(VG_Z, KZ);
                case "sd":
                case "sa":
                case "s":
                case "c":
                case "cm":
                    return Rotate(VG_S, KZ);
                case "3p":
                    break;
                // For t the turn does not follow KZ: KZ 1 turns by 9 steps, KZ 11 by 3 and all
                // other codes by 0. With KZ 1, D0-T6 becomes D9-T3.
                case "t":
                    switch (KZ)
            {
                        case 1:
                            return Rotate(VG_T, 9);
                        case 11:
                            return Rotate(VG_T, 3);
                        default:
                            return Rotate(VG_T, 0);
                    }
            }
            return Rotate(VG_Y, KZ);
        }
        /// <summary>
        /// Adds two items: id, code and lines, then the primary labels at code 0 followed by the
        /// secondary labels at KZ.
        /// </summary>
        private void AddItem(ListBox lb, ProfilTypes.strWinding Wdg, int KZ, DataAdapter.Standards Std)
        {
            lb.Items.Add(string.Format("{0}{1}:{2}", Wdg.PrimId, KZ, Linie.ArrToString(GetLines(Wdg, KZ))));
            lb.Items.Add(VGLabel.ArrToString(GetLabels(Wdg, 0, Std,WS.Primary)) +
                        VGLabel.ArrToString(GetLabels(Wdg, KZ, Std,WS.Secondary)));
        }
        /// <summary>
        /// Covers D, Y and ZN at codes 0 to 3 plus S at 0 and 1, which makes 14 AddItem calls and
        /// 28 items.
        /// </summary>
        public void Test(ListBox lb, DataAdapter.Standards Std)
        {
            foreach (ProfilTypes.strWinding Wdg in new ProfilTypes.strWinding[]{
														ProfilTypes.strWinding.Winding_D_, 
														ProfilTypes.strWinding.Winding_Y_, 
														ProfilTypes.strWinding.Winding_ZN})
                for (int KZ = 0; KZ < 4; KZ++)
                    AddItem(lb, Wdg, KZ, Std);

            AddItem(lb, ProfilTypes.strWinding.Winding_S_, 0, Std);
            AddItem(lb, ProfilTypes.strWinding.Winding_S_, 1, Std);
        }
    }

}
