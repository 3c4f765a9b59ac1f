/*
 * Smooths a stream of measurements with two cascaded exponential averages and returns the second
 * stage, or the first when FilterOrdnung1 is set. FLT_MIN marks an unset stage, so after Init the
 * first sample seeds both stages directly. Without Init the fields start at zero, and early output
 * is pulled toward zero. With AdaptiveFilter, the blend factor grows from MinFiltKoeff toward 1
 * while the input keeps drifting one way, and shrinks back when the deviations cancel out.
 */
using System;
using Peldetix.Firmware.WR50.Commands;
using Peldetix.Library.CE;
using Peldetix.Firmware.WR50.MeasurementData;

namespace Peldetix.Firmware.WR50
{
	public class Filter
	{
		private const float FLT_MIN = 1.1754944E-38F;
        public bool AdaptiveFilter;
        public bool FilterOrdnung1;
        public float MinFiltKoeff = 0.2f;
		private struct sctFilt
		{
			//Filter
			public float fFilt_a;
			public float fFilt_b;
			//Dyn
			public float fFiltFak;
			public float sDiffInt;
			public float uDiffIntabs;
		}
        private sctFilt IFilt;
        #region Public Methods

        /// <summary>
		/// Retrieve the flitered measuring data from subsequent measurement data.
		/// </summary>
		/// <param name="fValue">The unfiltered value.</param>
		/// <returns>The filtered value.</returns>
		public float GetFilteredValue(float fValue)
		{
			if (float.IsNaN(fValue))
			{
                // NaN returns a tiny constant and leaves the filter state unchanged.
                return 1e-12f;
			}

		    var fAdaptK = MinFiltKoeff;

            if (AdaptiveFilter)
		    {
                fAdaptK = CalcDynAvgFak(fValue);
		    }
            
            DynAvgFak(ref IFilt.fFilt_a, fValue, fAdaptK);
            DynAvgFak(ref IFilt.fFilt_b, IFilt.fFilt_a, fAdaptK);

            // Allow first_order filter instead of second_order.
		    return FilterOrdnung1 ? IFilt.fFilt_a : IFilt.fFilt_b;
		}


		/// <summary>
		/// Initializes the filter.
		/// </summary>
		public void Init()
		{
			IFilt.fFilt_a = FLT_MIN;
			IFilt.fFilt_b = FLT_MIN;

			IFilt.fFiltFak = 1.0f;
			IFilt.sDiffInt = FLT_MIN;
			IFilt.uDiffIntabs = FLT_MIN;
		}
		#endregion

		#region private methods
		/// <summary>
		/// ISK-Max equivalent.
		/// </summary>
		/// <param name="f">The f.</param>
		/// <returns></returns>
		private float CalcDynAvgFak(float f)
		{
			float s;
			if (System.Math.Abs(IFilt.fFilt_b) > 0.00001 || System.Math.Abs(f) > 0.00001)
			{
				if (System.Math.Abs(f) > System.Math.Abs(IFilt.fFilt_b))
				{
					// s is the relative deviation of the input from the filtered value; an
					// infinite result from a zero fFilt_b is limited by the clamp below.
					s = f / IFilt.fFilt_b - 1.0f;
				}
				else
				{
					s = 1.0f - IFilt.fFilt_b / f;
				}
			}
			else
			{
				s = 0;
			}


			s = System.Math.Min(s, 0.2f);
			s = System.Math.Max(s, -0.2f);

			DynAvgFak(ref IFilt.sDiffInt, s, 0.125f);
			DynAvgFak(ref IFilt.uDiffIntabs, System.Math.Abs(s), 0.125f);

			float fNewFak;
			// A large average deviation makes the filter follow the input at once, and a tiny one
			// keeps the slowest factor. In between, take MinFiltKoeff 0.2, sDiffInt 0.015 and
			// uDiffIntabs 0.02: the ratio is 0.75, 1 - 0.75 = 0.25, doubled gives 0.5, so fNewFak
			// = 0.2 / 0.5 = 0.4.
			if (IFilt.uDiffIntabs > 0.1)
			{
				fNewFak = 1.0f;
			}
			else if (IFilt.uDiffIntabs > 0.0004)
			{
				float fNewFakAbs = IFilt.sDiffInt / IFilt.uDiffIntabs;
				fNewFakAbs = 1.0f - System.Math.Abs(fNewFakAbs);
				fNewFakAbs = 2.0f * fNewFakAbs;
				fNewFakAbs = _MinMax(fNewFakAbs, MinFiltKoeff, 1.0f);
				fNewFak = MinFiltKoeff / fNewFakAbs;
			}
			else
			{
				fNewFak = MinFiltKoeff;
			}

			DynAvgFak(ref IFilt.fFiltFak, fNewFak, 0.25f);
		
			return IFilt.fFiltFak;
		}


		private void DynAvgFak(ref float pf, float f, float Fak)
		{
			// invalid -> reset
			if (pf == FLT_MIN)
			{
				pf = f ;
				return;
			}

			// Moves pf a fraction Fak of the way toward f; for example, pf 10, f 20 and Fak 0.2
			// give 12.
			pf = Fak * (f - pf) + pf;
		}

		/// <summary>
		/// Mins the max.
		/// </summary>
		/// <param name="zahl">The zahl.</param>
		/// <param name="min">The min.</param>
		/// <param name="max">The max.</param>
		/// <returns></returns>
		private float _MinMax(float zahl, float min, float max)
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
		#endregion
	}
}
