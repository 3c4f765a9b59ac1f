/*
 * Computes sums, products, covariance and correlation over double arrays; an instance keeps one
 * array's sum, sum of squares and count. CoVar and Kor center each array on its mean, taken from
 * Summe, before combining them.
 */
using System;

namespace Peldetix.Toolbox.Graphics.Common.HRT
{
	/// <summary>
	/// Statistics.
	/// </summary>
	public class Statistics
	{
		#region Constructors and Destructors

		public Statistics(double[] X)
		{
			sum_x = Summe(X);
			sum_x2 = SummeProd(X, X);

			N = X.Length;
			// An empty array sets N to 1, so the count is never zero as a divisor; both sums are
			// then 0.
			if (N == 0)
			{
				N = 1;
			}
		}

		#endregion Constructors and Destructors

		#region Public Properties

		public int N { get; set; }

		public double sum_x { get; set; }

		public double sum_x2 { get; set; }

		#endregion Public Properties

		#region Properties

		private double VarianzX => ((N * sum_x2) - (sum_x * sum_x)) / (N * (N - 1));

		#endregion Properties

		#region Public Methods

		public static double CoVar(double[] x, double[] y)
		{
			if (x.Length == 0 || y.Length == 0)
			{
				return 0.0;
			}

			if (x.Length != y.Length)
			{
				return 0.0;
			}

			double erg = 0;
			double Mx = Summe(x) / x.Length;
			double My = Summe(y) / y.Length;
			for (int i = 0; i < x.Length; i++)
			{
				erg += (x[i] - Mx) * (y[i] - My);
			}

			// Divides by the count, not by count minus one: for x {1,2,3} and y {2,4,6} the
			// centered products sum to 4, giving 4/3.
			return erg / x.Length;
		}

		public static double Kor(double[] x, double[] y)
		{
			double KovSum = 0;
			double StD2X = 0.0;
			double StD2Y = 0.0;
			double x1, y1, Wurzel;

			double Mx = Summe(x) / x.Length;
			double My = Summe(y) / y.Length;
			int len = x.Length;

			for (int i = 0; i < len; i++)
			{
				x1 = x[i] - Mx;
				y1 = y[i] - My;

				KovSum += x1 * y1;
				StD2X += x1 * x1;
				StD2Y += y1 * y1;
			}

			Wurzel = Math.Sqrt(StD2X * StD2Y);

			// For the same arrays KovSum is 4 and the root of 2 times 8 is 4, giving 1; an array
			// of equal values has no spread and yields 0 here.
			if (Wurzel == 0)
			{
				return 0.0;
			}

			return KovSum / Wurzel;
		}

		public static double Summe(double[] x)
		{
			double tmp = 0;
			for (int i = 0; i < x.Length; i++)
			{
				tmp = tmp + x[i];
			}

			return tmp;
		}

		public static double SummeProd(double[] x, double[] y)
		{
			if (x.Length == 0 || y.Length == 0)
			{
				return 0.0;
			}

			if (x.Length != y.Length)
			{
				return 0.0;
			}

			double erg = 0.0;
			for (int i = 0; i < x.Length; i++)
			{
				erg += x[i] * y[i];
			}

			return erg;
		}

		#endregion Public Methods
	}
}
