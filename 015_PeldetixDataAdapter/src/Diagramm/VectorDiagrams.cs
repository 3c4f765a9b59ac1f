/*
 * Builds vector diagrams for up to three winding systems (primary, secondary, tertiary) as line
 * segments and labelled points on a 12-position dial. Each Punkt pairs a length class eL with a
 * phase Ph in 30° steps. Static tables hold the shapes for D, Y, Z, S and T windings and the label
 * positions, and GetLines and GetLabels return copies of them rotated by the row's number KZ. The
 * constructors fill VDLines and VDLabels row by row, with row 0 unrotated. The string-based
 * constructor also sets the per-row vertical offsets in _AlignY. ToListBox and Test write the
 * results as text into a ListBox.
 */
using System;

namespace Peldetix.DataAdapter.Diagramm
{
	public class VectorDiagrams
	{
		/// <summary>
		/// A point in polar form: a length class L and a phase Ph counted in 30° steps, which the
		/// constructor keeps in 0..11.
		/// </summary>
		public struct Punkt
		{
			public eL L;

			public ushort Ph;

			/// <summary>
			/// Holds sin(i·30°) for i = 0..11; GetSin and GetCos both index it modulo 12.
			/// </summary>
			private static float[] SinTab;

			/// <summary>
			/// Reads SinTab three steps back, which gives sin(Ph·30° + 270°) = -cos(Ph·30°).
			/// Example: Ph 0 reads SinTab[9] = -1, so with y growing downward as in System.Drawing,
			/// phase 0 points up.
			/// </summary>
			public float GetCos => VectorDiagrams.Punkt.SinTab[(this.Ph + 9) % 12];

			/// <summary>
			/// Gives the radius of each length class relative to D = 1. N and any undefined value
			/// give 0, so such points sit at the origin whatever their phase.
			/// </summary>
			public float GetLength
			{
				get
				{
					switch (this.L)
					{
					case eL.N:
						return 0f;
					case eL.A:
						return 0.6f;
					case eL.B:
						return 0.57735f;
					case eL.D:
						return 1f;
					case eL.E:
						return 1.5f;
					case eL.T:
						return 0.5f;
					default:
						return 0f;
					}
				}
			}

			public float GetSin => VectorDiagrams.Punkt.SinTab[(this.Ph + 12) % 12];

			/// <summary>
			/// With GetSin and the negated cosine, Ph 3 lies to the right (x = length, y = 0) and
			/// Ph 6 straight down, so phases run clockwise on screen.
			/// </summary>
			public float PosX => this.GetLength * this.GetSin;

			public float PosY => this.GetLength * this.GetCos;

			/// <summary>
			/// Adding 12 before the modulo maps any Ph of -12 or more onto 0..11. For example, -1
			/// becomes 11 and 13 becomes 1.
			/// </summary>
			public Punkt(eL L, int Ph)
			{
				this.L = L;
				this.Ph = (ushort)((Ph + 12) % 12);
			}

			static Punkt()
			{
				VectorDiagrams.Punkt.SinTab = new float[]
				{
					0f,
					0.5f,
					0.866025379f,
					1f,
					0.866025379f,
					0.5f,
					0f,
					-0.5f,
					-0.866025379f,
					-1f,
					-0.866025379f,
					-0.5f
				};
			}

			/// <summary>
			/// Scales the unit-based position to pixels and truncates toward zero. Example: D4 at
			/// Scale 100 gives x = (int)86.6 = 86 and y = 100·0.5 = 50.
			/// </summary>
			public System.Drawing.Point GetPoint(float Scale)
			{
				return new System.Drawing.Point((int)(Scale * this.PosX), (int)(Scale * this.PosY));
			}

			public Punkt P120()
			{
				return this.P30(4);
			}

			/// <summary>
			/// Returns a point of the same length turned n steps clockwise; the constructor wraps
			/// the phase, so D8.P30(5) is D1.
			/// </summary>
			public Punkt P30(int n)
			{
				return new Punkt(this.L, this.Ph + n);
			}

			/// <summary>
			/// Gives the enum name followed by the phase, e.g. "E4" or "B11"; Linie and VGLabel
			/// build their text from it.
			/// </summary>
			public override string ToString()
			{
				return $"{this.L.ToString()}{this.Ph}";
			}
		}

		public enum eL : ushort 
		{
			N,
			A,
			B,
			D,
			E,
			T
		}

		public struct Linie
		{
			public Punkt P1;

			public Punkt P2;

			public Linie(Punkt P1, Punkt P2)
			{
				this.P1 = P1;
				this.P2 = P2;
			}

			/// <summary>
			/// Joins the segments as "P1-P2" with ':' between them and trims the final separator; a
			/// null array gives an empty string. Example: VG_D gives "D0-D4:D4-D8:D8-D0".
			/// </summary>
			public static string ArrToString(Linie[] Lines)
			{
				string s = string.Empty;
				if (Lines != null)
				{
					foreach (Linie linie in Lines)
					{
						s += $"{linie.ToString()}:";
					}
				}
				return s.TrimEnd(new char[1] { ':' });
			}

			public override string ToString()
			{
				return $"{this.P1.ToString()}-{this.P2.ToString()}";
			}
		}

		/// <summary>
		/// A terminal name placed at a dial point; empty Text marks an unused slot.
		/// </summary>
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
			/// Writes each label with non-empty Text as "point:text" plus a space, so the result
			/// keeps a trailing space. Empty slots and a null array add nothing.
			/// </summary>
			public static string ArrToString(VGLabel[] lbls)
			{
				string s = string.Empty;
				if (lbls != null)
				{
					foreach (VGLabel lbl in lbls)
					{
						if (!string.IsNullOrEmpty(lbl.Text))
						{
							s += lbl.ToString();
							s += " ";
						}
					}
				}
				return s;
			}

			public override string ToString()
			{
				return $"{this.xy.ToString()}:{this.Text}";
			}
		}

		/// <summary>
		/// One row per winding system: 0 primary, 1 secondary, 2 tertiary. A row stays null when
		/// that winding is absent or its number is -1.
		/// </summary>
		public VectorDiagrams.VGLabel[][] VDLabels; 
		public VectorDiagrams.Linie[][] VDLines; 

		/// <summary>
		/// Vertical offset per row, in Punkt length units; only the string-based constructor writes
		/// non-zero values.
		/// </summary>
		public float[] _AlignY;

		/// <summary>
		/// Indexed by the row number modulo 12 and repeating every four steps; GetOffset multiplies
		/// the entry by E0's length of 1.5.
		/// </summary>
		private readonly float[] OffsetsY = new float[12]
		{
			0f, 0.1339f, 0.5f, 0.1339f, 0f, 0.1339f, 0.5f, 0.1339f, 0f, 0.1339f,
			0.5f, 0.1339f
		};

		/// <summary>
		/// Leaves every row null and every offset at 0; the other constructors start from this
		/// state.
		/// </summary>
		public VectorDiagrams()
		{
			VDLabels = new VectorDiagrams.VGLabel[3][];
			VDLines = new VectorDiagrams.Linie[3][];
			_AlignY = new float[3];
		}

		/// <summary>
		/// _AlignY is not computed here and stays all zero.
		/// </summary>
		public VectorDiagrams(ProfilTypes.strWinding Prim, ProfilTypes.strWinding Sec, ProfilTypes.strWinding Tert, int KzSec, int KzTert, DataAdapter.Standards Std)
			: this()
		{
			this.VectorDiagramsConstructor(Prim, Sec, Tert, KzSec, KzTert, Std);
		}

		/// <summary>
		/// Reads entries 0..2 of WindingSystems and 0..1 of VectorGroups, so the transformer must
		/// provide them.
		/// </summary>
		[Obsolete]
		public VectorDiagrams(Transformer Trafo)
			: this(Trafo.WindingSystems[0].Schaltgruppe, Trafo.WindingSystems[1].Schaltgruppe, Trafo.WindingSystems[2].Schaltgruppe, Trafo.VectorGroups[0].Kennzahl.i, Trafo.VectorGroups[1].Kennzahl.i, Trafo.Profil.Standard)
		{
		}

		/// <summary>
		/// Returns 0 for an empty name and, ignoring case, for c, cm, s, sa and sd, which GetLines
		/// also draws with VG_S. Otherwise, for example, Kz 2 gives 0.5·1.5 = 0.75 and Kz 13 gives
		/// 0.1339·1.5 ≈ 0.2.
		/// </summary>
		private float GetOffset(string WS, int Kz)
		{
			if (string.IsNullOrEmpty(WS))
			{
				return 0f;
			}
			string wsLower = WS.ToLower();
			if (wsLower == "c" || wsLower == "cm" || wsLower == "s" || wsLower == "sa" || wsLower == "sd")
			{
				return 0f;
			}
			return this.OffsetsY[(Kz + 12) % 12] * VectorDiagrams.E0.GetLength;
		}

		public VectorDiagrams(string sPrim, string sSec, string sTert, int iKzSec, int iKzTert, DataAdapter.Standards Std)
			: this()
		{
			ProfilTypes.strWinding Prim = null;
			ProfilTypes.strWinding Sec = null;
			ProfilTypes.strWinding Tert = null;
			int KzSec = 0;
			int KzTert = 0;
			// Any exception below is swallowed. The diagram is then left empty, with no rows and
			// no vertical offsets.
			try
			{
				Prim = ProfilTypes.GetWinding(sPrim);
				// An empty secondary, like a null one, means a single winding system.
				if (!string.IsNullOrEmpty(sSec))
				{
					Sec = ProfilTypes.GetWinding(sSec);
				}
				// A negative number is looked up instead: the first relay combination of primary
				// and secondary for the standard supplies it. The lookup runs even when sSec is
				// empty, and a failure ends in the catch below.
				if (iKzSec < 0)
				{
					KzSec = ProfilTypes.GetTrafoCombination(sPrim, sSec, Std).RelaisCombis[0].Kennz.i;
				}
				else
				{
					KzSec = iKzSec;
				}
				// Same lookup for the tertiary, also run when sTert is empty.
				if (iKzTert < 0)
				{
					KzTert = ProfilTypes.GetTrafoCombination(sPrim, sTert, Std).RelaisCombis[0].Kennz.i;
				}
				else
				{
					KzTert = iKzTert;
				}
				this._AlignY[0] = 0f;
				// Offsets are computed only for rows that have a winding string; row 0 is the
				// reference and stays at 0.
				if (string.IsNullOrEmpty(sSec))
				{
					this._AlignY[1] = 0f;
				}
				else
				{
					this._AlignY[1] = this.GetOffset(sSec, KzSec);
				}
				if (string.IsNullOrEmpty(sTert))
				{
					this._AlignY[2] = 0f;
				}
				else
				{
					this._AlignY[2] = this.GetOffset(sTert, KzTert);
					// _AlignY[2] is assigned before the tertiary string is parsed.
					Tert = ProfilTypes.GetWinding(sTert);
				}
			}
			catch
			{
				this._AlignY = new float[3];
				return;
			}
			this.VectorDiagramsConstructor(Prim, Sec, Tert, KzSec, KzTert, Std);
		}

		/// <summary>
		/// Row 0 is drawn with KZ 0; rows 1 and 2 are turned by their numbers and filled only for
		/// non-null windings. Prim must not be null, since GetLabels reads its fields.
		/// </summary>
		private void VectorDiagramsConstructor(ProfilTypes.strWinding Prim, ProfilTypes.strWinding Sec, ProfilTypes.strWinding Tert, int KzSec, int KzTert, DataAdapter.Standards Std)
		{
			this.VDLabels = new VectorDiagrams.VGLabel[3][];
			this.VDLines = new VectorDiagrams.Linie[3][];
			this.VDLabels[0] = GetLabels(Prim, 0, Std, DataAdapter.WS.Primary);
			this.VDLines[0] = this.GetLines(Prim, 0);
			if (Sec != null)
			{
				this.VDLabels[1] = GetLabels(Sec, KzSec, Std, DataAdapter.WS.Secondary);
				this.VDLines[1] = this.GetLines(Sec, KzSec);
			}
			if (Tert != null)
			{
				this.VDLabels[2] = GetLabels(Tert, KzTert, Std, DataAdapter.WS.Tertiary);
				this.VDLines[2] = this.GetLines(Tert, KzTert);
			}
		}

		/// <summary>
		/// With three rows each, adds six items: three label rows, then three line rows. A null row
		/// adds an empty string.
		/// </summary>
		public void ToListBox(System.Windows.Forms.ListBox lb)
		{
			this.ToListBox(lb, this.VDLabels);
			this.ToListBox(lb, this.VDLines);
		}

		public void ToListBox(System.Windows.Forms.ListBox lb, VectorDiagrams.VGLabel[][] lbls)
		{
			for (int i = 0; i < lbls.Length; i++)
			{
				VectorDiagrams.VGLabel[] Arr = lbls[i];
				lb.Items.Add(VectorDiagrams.VGLabel.ArrToString(Arr));
			}
		}

		public void ToListBox(System.Windows.Forms.ListBox lb, VectorDiagrams.Linie[][] lbls)
		{
			for (int i = 0; i < lbls.Length; i++)
			{
				VectorDiagrams.Linie[] Arr = lbls[i];
				lb.Items.Add(VectorDiagrams.Linie.ArrToString(Arr));
			}
		}

		/// <summary>
		/// Returns a rotated copy, leaving the shared static tables unchanged.
		/// </summary>
		private VectorDiagrams.Punkt[] Rotate(VectorDiagrams.Punkt[] Pkts, int Rot)
		{
			VectorDiagrams.Punkt[] R = new VectorDiagrams.Punkt[Pkts.Length];
			for (int i = 0; i < Pkts.Length; i++)
			{
				R[i] = Pkts[i].P30(Rot);
			}
			return R;
		}

		/// <summary>
		/// Assigning through R[i] modifies the struct stored in the array element; the input lines
		/// are left as they are.
		/// </summary>
		private VectorDiagrams.Linie[] Rotate(VectorDiagrams.Linie[] Lines, int Rot)
		{
			VectorDiagrams.Linie[] R = new VectorDiagrams.Linie[Lines.Length];
			for (int i = 0; i < Lines.Length; i++)
			{
				R[i].P1 = Lines[i].P1.P30(Rot);
				R[i].P2 = Lines[i].P2.P30(Rot);
			}
			return R;
		}

		/// <summary>
		/// Returns the field itself, not a copy, so changes by the caller show in this instance.
		/// </summary>
		public float[] AlignY()
		{
			return this._AlignY;
		}

		/// <summary>
		/// KZ -1 means no diagram for this row and returns null. The table is chosen by PrimText
		/// first, then by PrimId and the terminal count. These comparisons are case-sensitive,
		/// unlike those in GetLines, and an unsupported terminal count gives null.
		/// </summary>
		public VectorDiagrams.VGLabel[] GetLabels(ProfilTypes.strWinding WS1, int KZ, DataAdapter.Standards Std, DataAdapter.WS ws)
		{
			clStandard standard = clStandard.Get(Std);
			VectorDiagrams.VGLabel[] Labels = new VectorDiagrams.VGLabel[4];
			if (KZ == -1)
			{
				return null;
			}
			VectorDiagrams.Punkt[] PktLabels;
			if (WS1.PrimText == "Sd")
			{
				PktLabels = VectorDiagrams.PktLabelsd3;
			}
			else if (WS1.PrimText == "CTm")
			{
				PktLabels = VectorDiagrams.PktLabels2;
			}
			else if (WS1.PrimId != "Zn")
			{
				switch (WS1.Terminals)
				{
				case 4:
					PktLabels = VectorDiagrams.PktLabels4;
					break;
				case 3:
					PktLabels = VectorDiagrams.PktLabels3;
					break;
				case 2:
					PktLabels = VectorDiagrams.PktLabels2;
					break;
				default:
					return null;
				}
			}
			else
			{
				PktLabels = VectorDiagrams.PktLabels4Zn;
			}
			// Turns the four label positions by KZ steps. Example: PktLabels4 at KZ 1 becomes A3,
			// E1, E5, E9.
			PktLabels = this.Rotate(PktLabels, KZ);
			for (int i = 0; i < Labels.Length; i++)
			{
				// Slots at the origin get empty text, which VGLabel.ArrToString skips.
				if (PktLabels[i].L == eL.N)
				{
					Labels[i] = new VectorDiagrams.VGLabel("", PktLabels[i]);
				}
				else
				{
					// Slot i asks the standard for the name of terminal '0' + i, that is '0' to
					// '3', on the given winding side.
					Labels[i] = new VectorDiagrams.VGLabel(standard.GetTermName((char)(48 + i), ws), PktLabels[i]);
				}
			}
			return Labels;
		}

		/// <summary>
		/// Picks the line table from the lower-cased PrimId and returns a rotated copy; "3p" and
		/// unknown ids fall back to the star table VG_Y.
		/// </summary>
		public VectorDiagrams.Linie[] GetLines(ProfilTypes.strWinding Wdg, int KZ)
		{
			if (KZ == -1)
			{
				return null;
			}
			switch (Wdg.PrimId.ToLower())
			{
			case "d":
				return this.Rotate(VectorDiagrams.VG_D, KZ);
			case "ya":
			case "yn":
			case "y":
				return this.Rotate(VectorDiagrams.VG_Y, KZ);
			case "z":
			case "zn":
				return this.Rotate(VectorDiagrams.VG_Z, KZ);
			case "sd":
			case "sa":
			case "s":
			case "c":
			case "cm":
				return this.Rotate(VectorDiagrams.VG_S, KZ);
			case "t":
				// T uses KZ only for 1 and 11, which turn the shape by 9 and 3 steps. Example: KZ
				// 1 maps D0-T6 to D9-T3 and D4-D8 to D1-D5.
				switch (KZ)
				{
				case 1:
					return this.Rotate(VectorDiagrams.VG_T, 9);
				case 11:
					return this.Rotate(VectorDiagrams.VG_T, 3);
				default:
					return this.Rotate(VectorDiagrams.VG_T, 0);
				}
			case "3p":
			default:
				return this.Rotate(VectorDiagrams.VG_Y, KZ);
			}
		}

		/// <summary>
		/// Adds two items: "&lt;PrimId&gt;&lt;KZ&gt;:" followed by the lines, then the winding's
		/// labels as primary at 0 followed by its labels as secondary at KZ.
		/// </summary>
		private void AddItem(System.Windows.Forms.ListBox lb, ProfilTypes.strWinding Wdg, int KZ, DataAdapter.Standards Std)
		{
			lb.Items.Add($"{Wdg.PrimId}{KZ}:{VectorDiagrams.Linie.ArrToString(this.GetLines(Wdg, KZ))}");
			lb.Items.Add(VectorDiagrams.VGLabel.ArrToString(GetLabels(Wdg, 0, Std, DataAdapter.WS.Primary)) + VectorDiagrams.VGLabel.ArrToString(GetLabels(Wdg, KZ, Std, DataAdapter.WS.Secondary)));
		}

		/// <summary>
		/// Lists D, Y and ZN at numbers 0 to 3, and S at 0 and 1: 14 AddItem calls, so 28 ListBox
		/// items.
		/// </summary>
		public void Test(System.Windows.Forms.ListBox lb, DataAdapter.Standards Std)
		{
			ProfilTypes.strWinding[] windings = new ProfilTypes.strWinding[3]
			{
				ProfilTypes.strWinding.Winding_D_,
				ProfilTypes.strWinding.Winding_Y_,
				ProfilTypes.strWinding.Winding_ZN
			};
			foreach (ProfilTypes.strWinding Wdg in windings)
			{
				for (int KZ = 0; KZ < 4; KZ++)
				{
					this.AddItem(lb, Wdg, KZ, Std);
				}
			}
			this.AddItem(lb, ProfilTypes.strWinding.Winding_S_, 0, Std);
			this.AddItem(lb, ProfilTypes.strWinding.Winding_S_, 1, Std);
		}

		/// <summary>
		/// Static readonly fields are initialised in text order, so these points must stay above
		/// the tables that use them; placed below, the tables would hold default points (length N,
		/// phase 0). xx and N0 are equal, and since N has length 0, any phase sits at the origin.
		/// </summary>
		public static readonly VectorDiagrams.Punkt xx = new VectorDiagrams.Punkt(VectorDiagrams.eL.N, 0);

		public static readonly VectorDiagrams.Punkt N0 = new VectorDiagrams.Punkt(VectorDiagrams.eL.N, 0);

		public static readonly VectorDiagrams.Punkt A1 = new VectorDiagrams.Punkt(VectorDiagrams.eL.A, 1);

		public static readonly VectorDiagrams.Punkt A2 = new VectorDiagrams.Punkt(VectorDiagrams.eL.A, 2);

		public static readonly VectorDiagrams.Punkt A3 = new VectorDiagrams.Punkt(VectorDiagrams.eL.A, 3);

		public static readonly VectorDiagrams.Punkt D0 = new VectorDiagrams.Punkt(VectorDiagrams.eL.D, 0);

		public static readonly VectorDiagrams.Punkt D4 = new VectorDiagrams.Punkt(VectorDiagrams.eL.D, 4);

		public static readonly VectorDiagrams.Punkt D6 = new VectorDiagrams.Punkt(VectorDiagrams.eL.D, 6);

		public static readonly VectorDiagrams.Punkt D8 = new VectorDiagrams.Punkt(VectorDiagrams.eL.D, 8);

		public static readonly VectorDiagrams.Punkt E0 = new VectorDiagrams.Punkt(VectorDiagrams.eL.E, 0);

		public static readonly VectorDiagrams.Punkt E4 = new VectorDiagrams.Punkt(VectorDiagrams.eL.E, 4);

		public static readonly VectorDiagrams.Punkt E6 = new VectorDiagrams.Punkt(VectorDiagrams.eL.E, 6);

		public static readonly VectorDiagrams.Punkt E8 = new VectorDiagrams.Punkt(VectorDiagrams.eL.E, 8);

		public static readonly VectorDiagrams.Punkt B2 = new VectorDiagrams.Punkt(VectorDiagrams.eL.B, 2);

		public static readonly VectorDiagrams.Punkt B6 = new VectorDiagrams.Punkt(VectorDiagrams.eL.B, 6);

		public static readonly VectorDiagrams.Punkt Ba = new VectorDiagrams.Punkt(VectorDiagrams.eL.B, 10);

		public static readonly VectorDiagrams.Punkt B3 = new VectorDiagrams.Punkt(VectorDiagrams.eL.B, 3);

		public static readonly VectorDiagrams.Punkt B7 = new VectorDiagrams.Punkt(VectorDiagrams.eL.B, 7);

		public static readonly VectorDiagrams.Punkt Bb = new VectorDiagrams.Punkt(VectorDiagrams.eL.B, 11);

		public static readonly VectorDiagrams.Punkt T6 = new VectorDiagrams.Punkt(VectorDiagrams.eL.T, 6);

		/// <summary>
		/// Triangle through D0, D4 and D8.
		/// </summary>
		private static readonly VectorDiagrams.Linie[] VG_D = new VectorDiagrams.Linie[3]
		{
			new VectorDiagrams.Linie(D0, D4),
			new VectorDiagrams.Linie(D4, D8),
			new VectorDiagrams.Linie(D8, D0)
		};

		/// <summary>
		/// Three spokes from the origin to the triangle corners.
		/// </summary>
		private static readonly VectorDiagrams.Linie[] VG_Y = new VectorDiagrams.Linie[3]
		{
			new VectorDiagrams.Linie(N0, D4),
			new VectorDiagrams.Linie(N0, D8),
			new VectorDiagrams.Linie(N0, D0)
		};

		/// <summary>
		/// Each corner links to a shorter B point one step counter-clockwise, then to the origin.
		/// </summary>
		private static readonly VectorDiagrams.Linie[] VG_Z = new VectorDiagrams.Linie[6]
		{
			new VectorDiagrams.Linie(D0, Bb),
			new VectorDiagrams.Linie(Bb, N0),
			new VectorDiagrams.Linie(D4, B3),
			new VectorDiagrams.Linie(B3, N0),
			new VectorDiagrams.Linie(D8, B7),
			new VectorDiagrams.Linie(B7, N0)
		};

		/// <summary>
		/// A single line through the origin, from phase 0 to phase 6.
		/// </summary>
		private static readonly VectorDiagrams.Linie[] VG_S = new VectorDiagrams.Linie[1]
		{
			new VectorDiagrams.Linie(D0, D6)
		};

		/// <summary>
		/// A line from D0 to the half-length point opposite it, plus the chord D4-D8.
		/// </summary>
		private static readonly VectorDiagrams.Linie[] VG_T = new VectorDiagrams.Linie[2]
		{
			new VectorDiagrams.Linie(D0, T6),
			new VectorDiagrams.Linie(D4, D8)
		};

		/// <summary>
		/// Four label slots per table: slot 0 is an inner A point, E6 or unused (xx), and the
		/// remaining slots use E points at length 1.5 beyond the line ends or xx.
		/// </summary>
		private static readonly VectorDiagrams.Punkt[] PktLabels4Zn = new VectorDiagrams.Punkt[4] { A1, E0, E4, E8 };

		private static readonly VectorDiagrams.Punkt[] PktLabels4 = new VectorDiagrams.Punkt[4] { A2, E0, E4, E8 };

		private static readonly VectorDiagrams.Punkt[] PktLabels3 = new VectorDiagrams.Punkt[4] { xx, E0, E4, E8 };

		private static readonly VectorDiagrams.Punkt[] PktLabels2 = new VectorDiagrams.Punkt[4] { E6, E0, xx, xx };

		private static readonly VectorDiagrams.Punkt[] PktLabelsd3 = new VectorDiagrams.Punkt[4] { xx, E0, A3, E6 };
	}
}
