/*
 * Smooths a stream of float samples with two chained exponential stages and returns the first or
 * the second stage. Init must run first: it sets every state field to FLT_MIN, which DynAvgFak
 * treats as empty and replaces with the first input it gets. In adaptive mode the smoothing factor
 * follows how steadily the input drifts away from the filtered value.
 */
namespace Peldetix.Firmware.TR
{
using System;
	public class Filter
	{
		internal bool AdaptiveFilter;
		internal bool FilterOrdnung1;
		private sctFilt IFilt;

		internal const float FLT_MIN = 1.1754944E-38F;
		internal float MinFiltKoeff = 0.2F;

		public float GetFilteredValue(float fValue)
		{
			// NaN input leaves the state untouched and returns a tiny nonzero constant.
			if (float.IsNaN(fValue))
			{
				return 1E-12F;
			}

			//Skaliert den Filter mit der Änderung der Eingangsgröße
			float MinAvg = MinFiltKoeff;
			if (this.AdaptiveFilter)
				MinAvg = CalcDynAvgFak(fValue);

			//Einbringung neuerWert (Filter 1. Ordnung)
			DynAvgFak(ref IFilt.fFilt_a, fValue, MinAvg);				

			//Einbringung neuerWert (Filter 2. Ordnung)
			DynAvgFak(ref IFilt.fFilt_b, IFilt.fFilt_a, MinAvg);

			//Wieviele Filterstufen?
			if (FilterOrdnung1)
				return IFilt.fFilt_a;

			//auslesen des ermittelten ergebnisstufe 2
			return IFilt.fFilt_b;
		}
		public void Init()
		{
			IFilt.fFilt_a = FLT_MIN;
			IFilt.fFilt_b = FLT_MIN;
			IFilt.fFiltFak = 1f;
			IFilt.sDiffInt = FLT_MIN;
			IFilt.uDiffIntabs = FLT_MIN;
		}
		private float CalcDynAvgFak(float f)
		{				
			#region MagicBox
			// Changes in Relation zur Größe																	
			float t;
			// Measures relative change against the second stage. With fFilt_b 10, f 12 gives t =
			// 0.2, and f 8 gives t = 1 - 10/8 = -0.25, which is then clipped to -0.2.
			if (Math.Abs(this.IFilt.fFilt_b) > 1e-5 || Math.Abs(f) > 1e-5)
			{
				if (Math.Abs(f) > Math.Abs(this.IFilt.fFilt_b))
				{
					t = f / this.IFilt.fFilt_b - 1.0f;
				}
				else
				{
					t = 1.0f - this.IFilt.fFilt_b / f;
				}
			}
			else
			{
				t = 0;
			}
			t = Math.Min(t, 0.2f);
			t = Math.Max(t, -0.2f);

			//reguliert auf 0-Schnittdetektor
			DynAvgFak(ref this.IFilt.sDiffInt, t, 0.125f);

			//reguliert auf Signaldetektor
			DynAvgFak(ref this.IFilt.uDiffIntabs, Math.Abs(t), 0.125f);

			const double c_DynFilterLow = 4E-4;
			const double c_DynFilterAC = 0.1;
			float fRet;
			if (IFilt.uDiffIntabs > c_DynFilterAC)
			{
				fRet = 1.0F;
			}
			else if (IFilt.uDiffIntabs > c_DynFilterLow)
			{
				// The ratio nears ±1 for steady drift and 0 for noise that changes sign. Drift
				// drives fSNR to MinFiltKoeff and fRet to 1, while noise caps fSNR at 1 and leaves
				// fRet at MinFiltKoeff.
				float fSNR = IFilt.sDiffInt / IFilt.uDiffIntabs;
				fSNR = 1.0f - Math.Abs(fSNR);
				fSNR *= 2;
				fSNR = _MinMax(fSNR, this.MinFiltKoeff, 1.0F);
				fRet = this.MinFiltKoeff / fSNR;				
			}
			else
			{
				fRet = this.MinFiltKoeff;
			}
			
			DynAvgFak(ref this.IFilt.fFiltFak, fRet, 0.25F);
			#endregion

			return this.IFilt.fFiltFak;
		}
		private static void DynAvgFak(ref float pf, float f, float Fak)
		{
			if (pf == FLT_MIN)
			{
				pf = f;
			}
			else
			{
				// Exponential step: with Fak 0.25, pf 10 and f 14, the result is 11.
				pf = Fak * (f - pf) + pf;
			}
		}
		private static float _MinMax(float zahl, float min, float max)
		{
			if (zahl > max)
			{
				return max;
			}
			if (zahl < min)
			{
				return min;
			}
			return zahl;
		}
		private struct sctFilt
		{
			public float fFilt_a;
			public float fFilt_b;
			public float fFiltFak;
			public float sDiffInt;
			public float uDiffIntabs;
		}

	}
}
