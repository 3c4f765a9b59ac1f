/*
 * Estimates a knee point from a series of voltage/current measurements. Each point gets rk = uk /
 * ik^Exponent, using the exponent from one of three static CalcKP settings, and the point with the
 * largest rk anchors the relative values rkrel and ukrel. A fit strategy chosen by FitType selects
 * points around that maximum. A LevenbergMarquardt curve is then fitted to rkrel over uk, and the
 * curve's peak gives the knee voltage uk, from which ik follows by inverting the rk formula. The
 * outcome is kept in Sol, R and MeasResAsExci, and PrintValues and PrintKP write the data and
 * results as comma-separated text.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Linq;


using Peldetix;
using Peldetix.Library;
using Peldetix.Library.CE;
using Peldetix.Library.CE.Mathematics;
using Peldetix.Library.CT1;
using Peldetix.Library.CT1.MeasurementData;
using Peldetix.Device.Driver;
using Peldetix.Device.Driver.CTxx;
using Peldetix.Device.Driver.CTxx.Format;
using System.Text;
using Peldetix.Library.CT1.DeviceControl;

namespace Peldetix.Library.CT1
{
	namespace Calculate
	{
		public class CalcKnP
		{
			/// <summary>
			/// Picks the curve model and the point selection in CalcKnP_Common: Order2 and Order2B
			/// fit a second-order curve and Order3 a third-order one; Order2B uses the third-order
			/// point selection with narrower windows.
			/// </summary>
			public enum FitType
			{
				Order2,
				Order3,
				Order2B,
			}
			/// <summary>
			/// One measurement point: rk and the relative values stay 0 until CalcRx and SetRel
			/// run, which CalcKnP_Common does in that order for every point.
			/// </summary>
			public class KPData
			{
				public double uk;
				public double rk;
				public double rkrel;
				public double ukrel;
				public double ik;
				public object source;

				public KPData (double uk, double rk, double ik, object src) {
					this.uk = uk;
					this.rk = rk;
					this.ik = ik;
					this.rkrel = 0;
					this.ukrel = 0;
					this.source = src;
				}
				public KPData (double uk, double ik, object src) {
					this.uk = uk;
					this.ik = ik;
					this.rk = 0;
					this.rkrel = 0;
					this.ukrel = 0;
					this.source = src;
				}
				/// <summary>
				/// Example: uk 100 and ik 4 give rk 25 with Exponent 1, and rk 50 with Exponent
				/// 0.5.
				/// </summary>
				public void CalcRx (double Exponent) {
					rk = uk / Math.Pow (ik, Exponent);
				}

				/// <summary>
				/// uk is printed with one decimal, and both relative values as whole percentages.
				/// </summary>
				public override string ToString () {
					return string.Format (@"{0:F1},{1:P0},{2:P0}", uk, ukrel, rkrel);
				}
				/// <summary>
				/// max must be the point with the largest rk, so rkrel is at most 1 and exactly 1
				/// at the maximum; a zero rk or uk in max gives infinite or NaN ratios.
				/// </summary>
				public void SetRel (KPData max) {
					rkrel = rk / max.rk;
					ukrel = uk / max.uk;
				}
				/// <summary>
				/// Squared relative distance in both coordinates: a point with 1.1 times the rk and
				/// 0.9 times the uk of d gives 0.01 + 0.01 = 0.02.
				/// </summary>
				public double Dist (KPData d) {
					double a = (rk / d.rk) - 1;
					double b = (uk / d.uk) - 1;
					return a * a + b * b;
				}

				/// <summary>
				/// Each overload keeps the original record as source, which PrintValues compares by
				/// reference to find the points a fit used.
				/// </summary>
				public static List<KPData> ConvertData (ICollection<GotResultEventArgs> data) {
					List<KPData> res = new List<KPData> ();
					foreach (GotResultEventArgs d in data)
						res.Add (new KPData (d.Ux_V, d.Ix_A, d));
					return res;
				}
				public static List<KPData> ConvertData (ICollection<MeasurementResultValuesAsExcitation> data) {
					List<KPData> res = new List<KPData> ();
					foreach (MeasurementResultValuesAsExcitation d in data)
						res.Add (new KPData (d.MeasurementResultUx.ValueMeasurement, d.MeasurementResultIx.ValueMeasurement, d));
					return res;
				}
				public static List<KPData> ConvertData (MeasurementResultValuesSerie data) {
					List<KPData> dat = new List<KPData> ();
					data.GetAllValuesExcitation ().ToList<MeasurementResultValuesAsExcitation> ().ForEach (d => {
						dat.Add (new KPData (d.MeasurementResultUx.ValueMeasurement, d.MeasurementResultIx.ValueMeasurement, d));
					});
					return dat;
				}
			}
			/// <summary>
			/// Settings for one knee-point method: the exponent applied to ik and the
			/// MeasurementState stamped on the result. PrintValues finds curves by reference
			/// equality with the three static instances below, so those columns fill only when KP
			/// is one of them.
			/// </summary>
			public class CalcKP
			{
				public string Name;
				public double Exponent;
				public MeasurementState MeasState;

				public CalcKP (string name) {
					Name = name;
				}
			}

			/// <summary>
			/// With exponent 1, rk is the plain ratio uk / ik.
			/// </summary>
			public static CalcKP IEEE45 = new CalcKP ("IEEE45") { Exponent = 1.0, MeasState = MeasurementState.ResultIEEE45 };
			public static CalcKP IEEE30 = new CalcKP ("IEEE30") { Exponent = 0.57735, MeasState = MeasurementState.ResultIEEE30 };
			public static CalcKP ASA1050 = new CalcKP ("ASA1050") { Exponent = 0.235, MeasState = MeasurementState.ResultASA1050 };

			public CalcKP KP;

			/// <summary>
			/// Umax and Umin mean the knee lies above or below the measured voltage range;
			/// NoSolution means too few points or no usable peak.
			/// </summary>
			public enum Solution
			{
				Umax,
				Umin,
				Ok,
				NoSolution
			}
			/// <summary>
			/// Short reason text for a non-Ok outcome; the Ok path does not assign it.
			/// </summary>
			public string R;

			public CalcFitTypeBase FitCurve;
			private FitType Fit;

			public string Caption;

			public Solution Sol;

			/// <summary>
			/// Holds NaN values for every non-Ok outcome that sets R, and the rounded knee voltage
			/// and current when Sol is Ok.
			/// </summary>
			public MeasurementResultValuesAsExcitation MeasResAsExci;

			public List<KPData> dat;

			public LevenbergMarquardt LM;

			/// <summary>
			/// Points chosen by FitCurve.SelectData; the fit runs on them after sorting by uk.
			/// </summary>
			public List<KPData> SelData = new List<KPData> ();

			/// <summary>
			/// uk is set once the minimizer has run, and ik only when uk is a number.
			/// </summary>
			public double ik;
			public double uk;

			[Obsolete ("hh", true)]
			public CalcKnP (ICollection<GotResultEventArgs> data, FitType fit, CalcKP KP) {
				this.dat = CalcKnP.KPData.ConvertData (data);
				CalcKnP_Common (fit, KP);
			}
			public CalcKnP (string Caption, List<KPData> dat, FitType fit, CalcKP KP) {
				this.dat = dat;
				CalcKnP_Common (fit, KP);
			}
			/// <summary>
			/// Order matters here: every rk must exist before the maximum is found, and the maximum
			/// must be known before SetRel, because selection works on rkrel and ukrel.
			/// </summary>
			void CalcKnP_Common (FitType fit, CalcKP KP){

				this.KP = KP;
				this.Fit = fit;

				switch (Fit) {
				case FitType.Order2:
					FitCurve = new NewFit2ndOrder (KP.Name);
					break;
				case FitType.Order2B:
					FitCurve = new NewFit2ndOrderB (KP.Name);
					break;
				case FitType.Order3:
					FitCurve = new NewFit3rdOrder (KP.Name);
					break;
				default:
					throw new NotImplementedException ("CalcKnP");
				}

				// The strict comparison keeps the first index on ties; an empty list leaves idxmax
				// at 0, which both selection strategies report as Umax.
				int idxmax = 0;
				int nval = this.dat.Count;

				for (int i = 0; i < nval; i++) {
					dat [i].CalcRx (KP.Exponent);
					if (dat [i].rk > dat [idxmax].rk)
						idxmax = i;
				}

				LM = new LevenbergMarquardt ();
				dat.ForEach (d => d.SetRel (dat [idxmax]));

				// Any exception from the selection delegate becomes NoSolution; SelData may then
				// hold a partial selection.
				try {
					Sol = FitCurve.SelectData (dat, idxmax, SelData);
				} catch {
					this.Sol = Solution.NoSolution;
				}
				switch (this.Sol) {
				case Solution.Umax:
					this.R = @"Ukn>Umax";
					this.MeasResAsExci = new MeasurementResultValuesAsExcitation (double.NaN, double.NaN, KP.MeasState);
					break;
				case Solution.Umin:
					this.R = @"Ukn<Umin";
					this.MeasResAsExci = new MeasurementResultValuesAsExcitation (double.NaN, double.NaN, KP.MeasState);
					break;
				case Solution.NoSolution:
					this.R = @"Too less datapoints";
					this.MeasResAsExci = new MeasurementResultValuesAsExcitation (double.NaN, double.NaN, KP.MeasState);
					break;
				default:
					// Sorting gives the minimizer ascending abscissae; the target values are
					// rkrel, so the fitted curve is relative to the largest rk.
					SelData = SelData.OrderBy (r => r.uk).ToList ();

					LM.curve = FitCurve.Curve;
					LM.curve.t_n = SelData.Select (x => x.uk).ToArray ();
					LM.curve.y_n = SelData.Select (x => x.rkrel).ToArray ();
					LM.curve.m_dat = LM.curve.t_n.Length;
					LM.curve.n_par = LM.curve.Ordnung;

					// Fewer points than curve parameters stops here before minimizing; R and
					// MeasResAsExci are not assigned on this path.
					if (LM.curve.Ordnung > LM.curve.t_n.Length) {
						Sol = Solution.NoSolution;
						return;
					}

					LM.lm_minimize_der ();

					// A NaN here (for the third-order curve, no real turning point) ends as
					// NoSolution with reason "lin?".
					uk = FitCurve.CalcKP (FitCurve);
					if (double.IsNaN (uk)) {
						Sol = Solution.NoSolution;
						R = "lin?";
						MeasResAsExci = new MeasurementResultValuesAsExcitation (double.NaN, double.NaN, KP.MeasState);
						break;
					}
					// The curve value at uk is relative, so multiplying by the largest rk gives
					// the absolute rk at the knee; ik then inverts rk = uk / ik^Exponent. Example:
					// Exponent 1, uk 100 and RkSkale 50 give ik 2.
					FitCurve.RkSkale = FitCurve.Curve.Fx (uk) * dat[idxmax].rk;
					ik = Math.Pow ((uk / FitCurve.RkSkale), (1.0 / KP.Exponent));
					// alle Evalierungsmodi detecten und vorbereiten

					if (uk > dat.First ().uk) {
						// These checks treat the first point as the highest and the last as the
						// lowest measured voltage, so a knee outside that span is reported as Umax
						// or Umin.
						Sol = Solution.Umax;
						R = @"Ukn>Umax";
						MeasResAsExci = new MeasurementResultValuesAsExcitation (double.NaN, double.NaN, KP.MeasState);
						break;
					} 
					if (uk < dat.Last ().uk) {
						Sol = Solution.Umin;
						R = @"Ukn<Umin";
						MeasResAsExci = new MeasurementResultValuesAsExcitation (double.NaN, double.NaN, KP.MeasState);
						break;
					}
					
					// The curve is in rkrel units, so 0.8 means 80 percent of the largest rk; only
					// IEEE45 results are rejected by this test.
					double f = FitCurve.Curve.Fx (dat.First ().uk);
					if (KP.MeasState == MeasurementState.ResultIEEE45 && f > 0.8) {
						Sol = Solution.NoSolution;
						R = "lin?";
						MeasResAsExci = new MeasurementResultValuesAsExcitation (double.NaN, double.NaN, KP.MeasState);
						break;
					}

					Sol = Solution.Ok;
					// On the Ok path, uk and ik go through the FormatCT rounding helpers before
					// they are stored.
					MeasResAsExci = new MeasurementResultValuesAsExcitation (Peldetix.Device.Driver.CTxx.Format.FormatCT.RoundKPUx (uk, true),
                    Peldetix.Device.Driver.CTxx.Format.FormatCT.RoundKPIx (ik, true), KP.MeasState);

					break;
				}
			}

			/// <summary>
			/// Writes one header line and one row per point. Null entries in curves still get an
			/// empty column, so the columns stay aligned.
			/// </summary>
			public static void PrintValues (StringBuilder sb, IList<CalcKnP> curves) {
				sb.AppendFormat ("uk,rk,rkrel_45,rkrel_30,rkrel_11");
				foreach (var c in curves) {
					sb.Append (",");
					if (c != null) {
						sb.Append (c.FitCurve.Caption);
					}
				}
				sb.AppendLine ();

				IEnumerable<KPData> df;

				CalcKnP c45 = curves.Where (c => c != null && c.KP == IEEE45).FirstOrDefault ();
				double rk45 = 0;
				if (c45 != null)
					rk45 = 1 / c45.FitCurve.RkSkale;

				// The IEEE30 and ASA1050 columns print each point's rk for that exponent divided
				// by the curve's RkSkale, which makes them relative to the fitted knee rk; when
				// the curve is absent, the factor is 1e9.
				CalcKnP c30 = curves.Where (c => c != null && c.KP == IEEE30).FirstOrDefault ();
				double rk30 = 1e9;
				if (c30 != null)
					rk30 = 1 / c30.FitCurve.RkSkale;

				CalcKnP c11 = curves.Where (c => c != null && c.KP == ASA1050).FirstOrDefault ();
				double rk11 = 1e9;
				if (c11 != null)
					rk11 = 1 / c11.FitCurve.RkSkale;

				// Rows follow the first non-null curve's data. For each curve, a fitted value is printed
				// only for points that curve actually used, matched by source reference.
				foreach (var d in curves.Where (c => c != null).Select (c => c.dat).FirstOrDefault () ?? new List<KPData> ()) {
					// Daten werden immer mit IEEE 45° bewertet
					sb.AppendFormat ("{0:F2},{1:F3},{2:F3},{3:F3},{4:F3}", d.uk, d.uk / d.ik, d.rkrel,
						d.uk * Math.Pow (d.ik, -IEEE30.Exponent) * rk30, d.uk * Math.Pow (d.ik, -ASA1050.Exponent) * rk11);
					foreach (var c in curves) {
						sb.Append (",");
						if (c == null)
							continue;
						var sd = c.SelData;
						// Because the match is on source, curves built from the same measurement
						// records match even when their KPData objects differ.
						df = sd.Where (dx => dx.source == d.source);   
						if (df != null && df.Count () > 0)
							sb.Append (c.FitCurve.Curve.Fx (d.uk).ToString (@"F3"));
						else
							sb.Append (" ");
					}
					sb.AppendLine ();
				}

			}
			/// <summary>
			/// One CSV line: method name, fit caption, knee voltage with three decimals and knee
			/// current with four.
			/// </summary>
			public string PrintKP () {
				return string.Format (@"{0},{1},{2:F3},{3:F4}", 
					KP.Name, FitCurve.Caption, this.uk, this.ik);
			}
			/// <summary>
			/// Bundles a curve model with two delegates: SelectData fills the selection list and
			/// returns a Solution, and CalcKP reads the fitted parameters to give the knee voltage.
			/// CalcKnP_Common writes RkSkale after the fit.
			/// </summary>
			public class CalcFitTypeBase
			{
				public string Caption;
				public double RkSkale;
				public LevenbergMarquardt.Curve Curve;
				public Func<CalcFitTypeBase, double> CalcKP;
				public Func<List<KPData>, int, List<KPData>, Solution> SelectData;
				public int MaxValues;
				public CalcFitTypeBase (string Name) {
					Caption = Name;
					MaxValues = 40;
				}
				/// <summary>
				/// Always writes four parameter fields and pads with 0 beyond the curve's Ordnung,
				/// so rows from second- and third-order fits line up.
				/// </summary>
				public string PrintParameter () {
					StringBuilder sb = new StringBuilder ();
					sb.Append (Caption);
					sb.AppendFormat (",{0}", RkSkale);
					for (int i = 0; i < 4; i++) {
						if (i < this.Curve.Ordnung)
							sb.AppendFormat (",{0}", this.Curve.Para [i]);
						else
							sb.Append (",0");
					}

					return sb.ToString ();
				}
			}
			public class NewFit2ndOrder : CalcFitTypeBase
			{

				public NewFit2ndOrder (string Caption) : base (Caption + "_2nd") {
					Curve = new LevenbergMarquardt.Curve2ndOrder ();
					// Vertex of a parabola whose linear and quadratic coefficients are Para[1] and
					// Para[2]. A Para[2] of 0 gives an infinite or NaN result.
					this.CalcKP = c => {
						return -c.Curve.Para [1] / (c.Curve.Para [2] * 2.0);
					};
					// The maximum needs a neighbour on each side: index 0 reports Umax and the
					// last index reports Umin.
					this.SelectData = (alldata, idxmax, seldata) => {
						if (idxmax == 0)
							return Solution.Umax;
						if (idxmax == alldata.Count - 1)
							return Solution.Umin;

						KPData d0 = alldata [idxmax - 1];
						KPData d1 = alldata [idxmax];
						KPData d2 = alldata [idxmax + 1];

						/* wichtigste Werte auswählen */
						seldata.Add (d0);
						seldata.Add (d1);
						seldata.Add (d2);

						// aussortieren der ungünstigeren Werte
						if (d0.rkrel > d2.rkrel) {
							// linke Seite ist vorteilhafter
							if (idxmax < 2)
								return Solution.Ok;
							
							// A fourth point from the stronger side is added only if its rkrel is
							// at least 0.8 and the other neighbour falls more than twice as far
							// below 1. Example: d0.rkrel 0.96 and d2.rkrel 0.88 give 0.06 > 0.04,
							// so the point is added.
							KPData d = alldata [idxmax - 2];
							if (d.rkrel < 0.8)
								return Solution.Ok;

							if ((1 - d2.rkrel) / 2 > 1 - d0.rkrel)
								seldata.Add (d);

						} else {
							// Mirror case on the right, which needs index idxmax + 2 to exist.
							if (idxmax >= alldata.Count - 2)
								return Solution.Ok;

							KPData d = alldata [idxmax + 2];
							if (d.rkrel < 0.8)
								return Solution.Ok;

							if ((1 - d0.rkrel) / 2 > 1 - d2.rkrel)
								seldata.Add (d);
						}

						return Solution.Ok;
					};
				}
			}
			public class NewFit3rdOrder : CalcFitTypeBase
			{
				/// <summary>
				/// Acceptance windows for extra points. SelectLow is wider and is used when ik at
				/// the maximum is below 20e-3; SelectHigh is used otherwise.
				/// </summary>
				public Func<KPData, bool> SelectLow;
				public Func<KPData, bool> SelectHigh;
				public NewFit3rdOrder (string Caption) : base (Caption + "_3rd") {
					Curve = new LevenbergMarquardt.Curve3rdOrder ();
					this.CalcKP = c => {
						// The two candidates below are the roots of 3·Para[3]·x² + 2·Para[2]·x +
						// Para[1]; a negative discriminant makes Math.Sqrt return NaN.
						double D = Math.Sqrt (c.Curve.Para [2] * c.Curve.Para [2] - 3.0 * c.Curve.Para [1] * c.Curve.Para [3]);

						if (double.IsNaN (D))
							return Double.NaN;
						
						double Umin3 = (-c.Curve.Para [2] + D) / (3.0 * c.Curve.Para [3]);
						double Umax3 = (-c.Curve.Para [2] - D) / (3.0 * c.Curve.Para [3]);
						/* 
						 * ist das Vorzeichen der 2. Ableitung negativ an der Stelle Umin3, dann ist Umin3 das Maximum 
						 * ansonsten der Wendepunkt 
						 * */
						if (2 * c.Curve.Para [2] + 6 * Umin3 * c.Curve.Para [3] < 0)
							return Umin3;
						return Umax3;

					};
					// Example: a point at 0.9 times the maximum's voltage needs rkrel above 0.85,
					// and one at 1.2 times needs only above 0.5.
					this.SelectLow = (d => {
						return d.ukrel > 0.5 && d.ukrel <= 1.0 && d.rkrel > 0.85 
							|| d.ukrel >= 1.0 && d.ukrel < 1.5 && d.rkrel > 0.5;
					});
					this.SelectHigh = (d => {
						return d.ukrel > 0.75 && d.ukrel <= 1 && d.rkrel > 0.95
							|| d.ukrel >= 1.0 && d.ukrel < 1.25 && d.rkrel > 0.75;
					});
					// These guards make sure indices idxmax - 2 through idxmax + 3 exist for the
					// six seed points below.
					this.SelectData = ((dat, idxmax, seldata) => {
						if (idxmax < 2)
							return Solution.Umax;
						if (idxmax >= dat.Count - 3)
							return Solution.Umin;

						Func<KPData, bool> Select;
						if (dat [idxmax].ik < 20e-3)
							Select = this.SelectLow;
						else
							Select = this.SelectHigh;

						seldata.Add (dat [idxmax + 3]);
						seldata.Add (dat [idxmax + 2]);
						seldata.Add (dat [idxmax + 1]);
						seldata.Add (dat [idxmax + 0]);
						seldata.Add (dat [idxmax - 1]);
						seldata.Add (dat [idxmax - 2]);

						// Candidates outside the seed window that pass Select. Each list stays in
						// index order, so listRight.First and listLeft.Last are the candidates
						// nearest the maximum.
						List<KPData> listRight = new List<KPData> ();
						List<KPData> listLeft = new List<KPData> ();

						for (int i = 0; i < dat.Count; i++) {
							if (i < idxmax - 2) {
								if (Select (dat [i]))
									listLeft.Add (dat [i]);
							} else if (i > idxmax + 3) {
								if (Select (dat [i]))
									listRight.Add (dat [i]);
							}
						}

						// Points are first taken in nearest-first pairs, one from each side. The
						// shorter list is then empty, and the next two loops add up to nPair more
						// from the longer one. Example: 2 left and 5 right candidates give 6
						// seeds, 4 paired points and 2 more from the right, 12 in all.
						int nPair = Math.Min (listLeft.Count, listRight.Count);
						for (int i = 0; i < nPair; i++) {
							KPData d;
							d = listRight.First ();
							seldata.Add (d);
							listRight.Remove (d);

							d = listLeft.Last ();
							seldata.Add (d);
							listLeft.Remove (d);
						}
						for (int i = 0; i < nPair; i++) {
							if (listRight.Count == 0)
								break;
							KPData d = listRight.First ();
							seldata.Add (d);
							listRight.Remove (d);
						}
						for (int i = 0; i < nPair; i++) {
							if (listLeft.Count == 0)
								break;
							KPData d = listLeft.Last ();
							seldata.Add (d);
							listLeft.Remove (d);
						}

						seldata.Sort ((x, y) => x.uk.CompareTo (y.uk));

						// After sorting, the first entry has the lowest uk. While its rkrel is
						// below that of the highest-uk entry, more left candidates are added,
						// nearest first.
						while (seldata.First ().rkrel < seldata.Last ().rkrel && listLeft.Count > 0) {
							KPData d = listLeft.Last ();
							seldata.Add (d);
							listLeft.Remove (d);
						}

						seldata.Sort ((x, y) => x.uk.CompareTo (y.uk));

						// If the lowest-uk point lies above its neighbour, the farthest right
						// candidate is added (it stays in listRight); when none are left, that
						// point is dropped instead.
						if (seldata [0].rkrel > seldata [1].rkrel) {
							if (listRight.Count > 0)
								seldata.Add (listRight.Last ());
							else
								seldata.RemoveAt (0);
						}
						seldata.Sort ((x, y) => x.uk.CompareTo (y.uk));
						int n1 = seldata.Count - 1;
						// Same check at the highest-uk end, using the farthest left candidate.
						if (seldata [n1 - 1].rkrel < seldata [n1].rkrel) {
							if (listLeft.Count > 0)
								seldata.Add (listLeft.First ());
							else
								seldata.RemoveAt (n1);
						}

						return Solution.Ok;
					});
				}
			}
			/// <summary>
			/// Reuses the third-order point selection with a second-order curve and the same vertex
			/// formula as NewFit2ndOrder, but with narrower acceptance windows.
			/// </summary>
			public class NewFit2ndOrderB : NewFit3rdOrder
			{
				public NewFit2ndOrderB (string Caption) : base (Caption) {
					// Replaces the "_3rd" caption set by the base constructor.
					this.Caption = Caption + "_2ndB";
					Curve = new LevenbergMarquardt.Curve2ndOrder ();
					this.CalcKP = c => {
						return -c.Curve.Para [1] / (c.Curve.Para [2] * 2.0);
					};
					this.SelectLow = (d => {
						return d.ukrel > 0.6 && d.ukrel <= 1.0 && d.rkrel > 0.85 
							|| d.ukrel >= 1.0 && d.ukrel < 1.4 && d.rkrel > 0.6;
					});
					this.SelectHigh = (d => {
						return d.ukrel > 0.8 && d.ukrel <= 1 && d.rkrel > 0.95
							|| d.ukrel >= 1.0 && d.ukrel < 1.2 && d.rkrel > 0.8;
					});
				}
			}
		}
	}
}
