/*
 * Carries one measurement result as public fields and derives further quantities through read-only
 * properties that delegate to static Calc_ formulas. Overloads taking a CAPOResultRow feed its
 * Utest, Ix, ftand, fCx, Freq and fOilCorrFactor into the same formulas. Average merges two
 * results into one that keeps both originals in FreqPair, and tan2sin, sin2tan and tan2cos convert
 * a loss tangent to the sine or cosine of the same angle and back.
 */
using System;
using Peldetix.Library.CTD.Devices;
using Peldetix.Library.CE.Mathematics;
using static Peldetix.DataAdapter.TrafoProfilStructure;

namespace Peldetix.Library.CTD.DeviceControl
{

	public class GotResultEventArgs : EventArgs 
	{
		public Complex cRatio = new Complex(); //Raw Ratio
		public double Time, RelTime_s; //Systime in ms, sec rel to the Start of the messurement
		
		public float 
			Ratio; //Raw Ratio
		public bool NegRatio;
		
		public float
			Cxp_unfilt, Tand_unfilt; // ungefiltert
		public Complex
			Zn,
			Zx;

		// direct from TE1000
		public float
			Cxp, Cxpim, RatioQual, Tand, TandKorr,
			Ux, Freq, In, Ix, Indc, Ixdc, Itavg, Itrms_mA, It_angle, Uo_angle;
		
		public int
			Gain, 
			AnzPerioden;
		public string Relais;
		public MeasureParameter 
			MeasParameter;

		public MeasurementFlgs
			MeasFlgs;
		
		public float Temp;
		public bool bTempUser;
		public bool bCorrectionActive;
		public bool ValidResults;
		public float CorrectionFactor;
		public GotResultEventArgs[] FreqPair;

		/// <summary>
		/// Cxp, Tand and Ix start as NaN and Temp as -100, so a value never filled in shows up as
		/// NaN in derived properties such as PF or Ife rather than as a plausible zero; other
		/// numeric fields start at 0.
		/// </summary>
		public GotResultEventArgs()
		{
			cRatio = new Complex();
			Zx = new Complex();
			Zn = new Complex();
			MeasFlgs = new MeasurementFlgs();
			MeasParameter = new MeasureParameter();
			Temp = -100;
			Cxp = float.NaN;
			Tand = float.NaN;
			Ix = float.NaN;
		}

		public double IFRi 
		{
			// The scale factor depends on the last decimal digit of Gain: Gain 13 gives 3 > 2 and
			// factor 20, while Gain 12 gives factor 0.2.
			get { return  Cxpim*Freq*2*Math.PI*1e12 * ((Gain % 10)>2? 20: 0.2); }
		}
		public double IFRi_rounded
		{
			// Rounds to the nearest 0.5: 3.3 becomes Math.Round(6.6) * 0.5 = 3.5; Math.Round
			// rounds halves to even, so 3.25 gives 6.5, then 6, then 3.0.
			get { return Math.Round(this.IFRi*2)*0.5; }
		}

		private static float avg(float f1, float f2) {
			return (f1 + f2) * 0.5f;
		}

		public static GotResultEventArgs Average(GotResultEventArgs r1, GotResultEventArgs r2) {
			// Numeric values are averaged, Time and MeasParameter come from r2, and Gain, Relais
			// and ValidResults come from r1. RatioQual is the larger of the two minus 0.3, rounded
			// to two places: 0.95 and 0.80 give 0.65. Unlisted fields such as Cxpim, Zx and Temp
			// keep constructor defaults, and the flags are set on the MeasFlgs the constructor
			// created.
			return new GotResultEventArgs {
				FreqPair = new GotResultEventArgs[]{ r1, r2 },
				Time = r2.Time,
				cRatio = (r1.cRatio+r2.cRatio) * 0.5f,
				Ratio = (r1.Ratio+r2.Ratio) * 0.5f,
				Cxp_unfilt = avg(r1.Cxp_unfilt, r2.Cxp_unfilt),
				Cxp = avg(r1.Cxp, r2.Cxp),
				Tand_unfilt = avg(r1.Tand_unfilt, r2.Tand_unfilt),
				Tand = avg(r1.Tand, r2.Tand),
				RatioQual = (float) Math.Round(Math.Max(r1.RatioQual, r2.RatioQual) - 0.3f, 2),
				TandKorr = avg(r1.TandKorr, r2.TandKorr),
				Ux = avg(r1.Ux, r2.Ux),
				Freq = avg(r1.Freq, r2.Freq),
				In = avg(r1.In, r2.In),
				Ix = avg(r1.Ix, r2.Ix),
				Indc = avg(r1.Indc, r2.Indc),
				Ixdc = avg(r1.Ixdc, r2.Ixdc),
				Itavg = avg(r1.Itavg, r2.Itavg),
				Itrms_mA = avg(r1.Itrms_mA, r2.Itrms_mA),
				Gain = r1.Gain,
				Relais = r1.Relais,
				MeasParameter = r2.MeasParameter,
				MeasFlgs = {
					bShow = true,
					bLast = true,
					bFirst = false,
					bStore = false,
				},
				RelTime_s = 0,
				ValidResults = r1.ValidResults
			};
		}

		public static GotResultEventArgs TestData(int i)
		{
			Random r=new Random();
			return new GotResultEventArgs() 
			{ 
				Cxp = (float)((211.012 + r.NextDouble()) * 1e-12f),
				Tand  = 0.0f,
				Temp = 42,
			};
		}
		public double Lxp { get { return Calc_Lp(Cxp, Freq); } }
		public double Lxs { get { return Calc_Lp(Cxs, (double) Freq); } }
		public double PF { get { return Calc_PF(Tand); } }
		public double S { get { return Calc_S(Ux, Ix); } }
		public double S_at10kV { get { return Calc_S_at10k(Ux, Ix); } }
		public double P { get { return Calc_P(S, PF); } }
		public double P_at10kV { get { return Calc_P(S_at10kV, PF); } }
		public double Ife { get { return Calc_Ife(Ix, (double) Tand); } }
		public double Im { get { return Calc_Im(Ix, (double) Tand); } }
		public double Q_ind { get { return Calc_Qind(Tand); } }
		
		public double Rs { get { return Zx.Re; } }
		public double Rp { get { return Zx.absSq()/Rs; } }
		/// <summary>
		/// Converts the parallel capacitance to its series equivalent, Cxp times (1 + Tand
		/// squared); Lxs feeds this into the same Calc_Lp formula that Lxp uses.
		/// </summary>
		public double Cxs { get { return Cxp * (1 + Tand * Tand); } }

		// main calculations, internal things!
		public static double Calc_S(double ux, double ix_mA) 
		{
			// ix_mA is in milliamps, so 0.001 turns it into amps: 10000 and 2 mA give 20.
			return Math.Abs(ix_mA*ux*0.001);
		}
		public static double Calc_S_at10k(double ux, double ix_mA) 
		{
			if (ux == 0) return double.PositiveInfinity;
			// Scales voltage and current linearly to 10000: ux 5000 with 1 mA gives 0.001 * 1e8 /
			// 5000 = 20, the same as 10000 with 2 mA. A zero ux returns positive infinity.
			return Math.Abs(ix_mA*0.001 * 10000*10000/ux);
		}

		public static double Calc_I_at10k(double ux, double ix_mA)
		{
			if (double.IsNaN(ix_mA)) return double.NaN;
			if (ux == 0) return double.PositiveInfinity;
			return ix_mA * 10000 / ux;
		}


		public static double Calc_Lp(double cp, double freq) 
		{
			// Returns -1 / (cp * omega squared): cp -1e-6 at 50 gives about 10.13, a positive cp
			// gives a negative value, and zero cp returns infinity.
			if (cp == 0) return Double.PositiveInfinity;
			double x = freq * 2 * Math.PI;
			return -1/(cp*x*x);
		}
		public static double Calc_PF(double tand) 
		{ 
			return tan2sin(tand);
		}
		public static double Calc_tand(double PF)
		{
			return sin2tan(PF);
		}
		public static double Calc_P(double S, double PF) 
		{ 
			return S * PF;
		}
		public static double Calc_Ife(double ix, double tand) 
		{
			// Splits ix by the loss angle: tand 0.75 gives sine 0.6 and cosine 0.8, so ix 10
			// yields Ife 6 and Im 8.
			return ix * tan2sin(tand);
		}
		public static double Calc_Im(double ix, double tand) 
		{ 
			return ix * tan2cos(tand);
		}
		public static double Calc_Qind(double tand) 
		{
			if (tand == 0) return Double.PositiveInfinity;
			return Math.Abs(1 / tand);
		}
		public static double Calc_TandOilTempCorr(double Tand, double OilCorrFactor)
		{
			// A NaN or zero factor leaves Tand unchanged instead of producing NaN or infinity;
			// otherwise 0.01 with factor 1.25 gives 0.008.
			if (double.IsNaN(OilCorrFactor) || OilCorrFactor == 0)
				return Tand;
			return Tand/OilCorrFactor;
		}
		public static double Calc_PFOitTempCorr(double Tand, double OilCorrFactor)
		{
			return Calc_PF(Calc_TandOilTempCorr(Tand, OilCorrFactor));
		}

		public static double Calc_Lp(CAPOResultRow row) 
		{ 
			return Calc_Lp(row.fCx, row.Freq); 
		}

		/* P, S configured back to 10k */
		public static double Calc_P_at10kV(CAPOResultRow row) 
		{ 
			return Calc_S_at10k(row)*Calc_PF(row); 
		}
		/* P configured back to 10k, temp corrected */
		public static double Calc_Pco_at10kV(CAPOResultRow row)
		{ 
			return Calc_S_at10k(row)*Calc_PFco(row); 
		}
		public static double Calc_PF(CAPOResultRow row) 
		{ 
			return Calc_PF(row.ftand); 
		}
		public static double Calc_PFco(CAPOResultRow row) 
		{ 
			return Calc_PF(Calc_Tandco(row));
		}
		public static double Calc_Tandco(CAPOResultRow row) 
		{
			return Calc_TandOilTempCorr(row.ftand, row.fOilCorrFactor);
		}
		public static double Calc_P(CAPOResultRow row) 
		{ 
			return Calc_P(Calc_S(row.Utest, row.Ix), Calc_PF(row)); 
		}
		public static double Calc_Pco(CAPOResultRow row) 
		{ 
			return Calc_P(Calc_S(row.Utest, row.Ix), Calc_PFco(row)); 
		}
		public static double Calc_Ife(CAPOResultRow row) 
		{ 
			return Calc_Ife(row.Ix, row.ftand); 
		}
		public static double Calc_Im(CAPOResultRow row) 
		{ 
			return Calc_Im(row.Ix, row.ftand); 
		}
		public static double Calc_Qind(CAPOResultRow row) 
		{ 
			return Calc_Qind(row.ftand); 
		}
		public static double Calc_S(CAPOResultRow row) 
		{ 
			return Calc_S(row.Utest, row.Ix); 
		}
		public static double Calc_S_at10k(CAPOResultRow row) 
		{ 
			return Calc_S_at10k(row.Utest, row.Ix); 
		}
		public static double Calc_Cxs(CAPOResultRow row) 
		{ 
			return row.fCx * (1 + row.ftand * row.ftand); 
		}
		public static double Calc_Xx(CAPOResultRow row) 
		{ 
			return 1/(row.fCx * 2 * Math.PI * row.Freq);
		}
		public static double Calc_Rxs(CAPOResultRow row) 
		{ 
			// Scales with ftand, so zero losses give zero resistance.
			return row.ftand/(Calc_Cxs(row) * 2 * Math.PI * row.Freq); 
		}

		// tangens <--> sinus 
		public static double tan2sin(double tan) 
		{
			// Infinite tangents map straight to ±1, since tan / sqrt(1 + tan²) would be infinity
			// over infinity, which is NaN.
			if (double.IsPositiveInfinity(tan)) return 1;
			if (double.IsNegativeInfinity(tan)) return -1;
			return tan / Math.Sqrt(1 + tan*tan);
		}

		public static double sin2tan(double sin) 
		{
			// At or beyond ±1 the square root would be of zero or a negative number, so these
			// cases return signed infinity.
			if (sin >= 1) return double.PositiveInfinity;
			if (sin <= -1) return double.NegativeInfinity;
			return sin / Math.Sqrt(1 - sin*sin);
		}

		public static double tan2cos(double tan) 
		{
			if (double.IsInfinity(tan)) return 0;
			return 1 / Math.Sqrt(1 + tan*tan);
		}

	}
}
