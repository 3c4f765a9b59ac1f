/*
 * Fits a straight line y = a + b·x by ordinary least squares. The constructor accumulates the sums
 * once, and slope, intercept, sample variances, covariance and correlation are all derived from
 * them. Fx evaluates the fitted line. SmartCpy reuses the fit to drop points far from the line, so
 * a caller can fit again on the filtered arrays. CpyWithoutZero is a separate static filter that
 * removes pairs whose y is zero, and a float variant repeats the same steps in single precision.
 */
using System;

namespace Peldetix.Toolbox.Graphics.Common.HRT
{
    public class LineareRegression
    {
        /// <summary>
        /// These hold the caller's arrays by reference, not as copies, so SmartCpy and cov see any
        /// later change to them.
        /// </summary>
        double[] _x;
        double[] _y;

        /// <summary>
        /// Intercept a and slope b stay 0 for empty or unequal-length input.
        /// </summary>
        public double a;
        public double b;
        public double sum_x;
        public double sum_x2;
        public double sum_y;
        public double sum_y2;
        public double sum_xy;
        /// <summary>
        /// Point count behind all statistics; it stays 0 unless both arrays have the same length of
        /// at least two.
        /// </summary>
        public int N;

        public LineareRegression(double[] X, double[] Y)
        {
            _x = X;
            _y = Y;
            if (X.Length == 0)
                return;
            // A single point sets the intercept to that y value and slope 0; N stays 0, so r and
            // cov give 0.
            if (X.Length == 1)
            {
                a = Y[0];
                b = 0;
                return;
            }
            // Unequal lengths leave a, b and N at 0, so Fx returns 0 and r and cov return 0.
            if (X.Length != Y.Length)
                return;
            N = X.Length;

            for (int i = 0; i < X.Length; i++)
            {
                double x = _x[i];
                double y = _y[i];
                sum_x += x;
                sum_x2 += x * x;
                sum_y += y;
                sum_y2 += y * y;
                sum_xy += x * y;
            }

            try
            {
                // Least-squares slope. For X={0,1,2}, Y={1,3,5}: N=3, Σx=3, Σx²=5, Σy=9, Σxy=13,
                // so b=(39−27)/(15−9)=2 and a=(9−2·3)/3=1. Floating-point division does not throw,
                // so a 0/0 here becomes NaN, which the check below resets.
                b = (N * sum_xy - sum_x * sum_y) / (N * sum_x2 - sum_x * sum_x);
            }
            catch { b = 0; }
            try
            {
                a = (sum_y - b * sum_x) / N;
            }
            catch
            {
                a = 0;
            }
            if (Double.IsNaN(a) || Double.IsNaN(b))
            {
                a = 0; b = 0;
            }
        }
        /// <summary>
        /// Keeps, in input order, only points whose distance from the line is strictly below Fac
        /// times the sample standard deviation of y, not of the residuals. In the example sy=2, so
        /// Fac=1.5 keeps points within 3 of the line. FT gathers the kept indices, and the second
        /// pass copies them into arrays sized to the count j.
        /// </summary>
        public void SmartCpy(double Fac, out double[] X, out double[] Y)
        {
            int n = N;
            int[] FT = new int[n];
            double sy = Math.Sqrt(VarianzY);
            int j = 0;
            for (int i = 0; i < _x.Length; i++)
            {
                if (Math.Abs(_y[i] - Fx(_x[i])) < Fac * sy)
                    FT[j++] = i;
            }
            X = new double[j];
            Y = new double[j];
            j = 0;
            for (int i = 0; i < X.Length; i++)
            {
                X[i] = _x[FT[i]];
                Y[i] = _y[FT[i]];
            }
        }
        /// <summary>
        /// The first pass records the indices whose y is not exactly zero. The second copies those
        /// pairs in order, so each x is dropped together with its zero y.
        /// </summary>
        public static void CpyWithoutZero(double[] Xin, double[] Yin, out double[] X, out double[] Y)
        {
            int[] FT = new int[Xin.Length];
            int j = 0;
            for (int i = 0; i < Xin.Length; i++)
            {
                if (Yin[i] != 0)
                    FT[j++] = i;
            }
            X = new double[j];
            Y = new double[j];
            j = 0;
            for (int i = 0; i < X.Length; i++)
            {
                X[i] = Xin[FT[i]];
                Y[i] = Yin[FT[i]];
            }
        }

        /// <summary>
        /// Sample variance as (N·Σx² − (Σx)²)/(N(N−1)). The example gives (15−9)/6 = 1, and
        /// VarianzY gives (3·35−81)/6 = 4.
        /// </summary>
        double VarianzX
        {
            get
            {
                return (N * sum_x2 - sum_x * sum_x) / (N * (N - 1));
            }
        }
        double VarianzY
        {
            get
            {
                return (N * sum_y2 - sum_y * sum_y) / (N * (N - 1));
            }
        }
        /// <summary>
        /// Sample covariance from the sums, (Σxy − ΣxΣy/N)/(N−1), which is (13−9)/2 = 2 for the
        /// example.
        /// </summary>
        double CoVarianz
        {
            get
            {
                return (sum_xy - (sum_x * sum_y) / N) / (N - 1);
            }
        }
        /// <summary>
        /// Below two points this returns 0. Otherwise it comes from Statistics.CoVar over the
        /// stored arrays, not from the accumulated sums.
        /// </summary>
        public double cov
        {
            get
            {
                if (N < 2)
                    return 0;
                return Statistics.CoVar(_x, _y);
            }
        }



        /// <summary>
        /// Pearson correlation from covariance and both variances. The example gives 2/√(1·4) = 1,
        /// a perfect rising line, and fewer than two points return 0.
        /// </summary>
        public double r
        {
            get
            {
                try
                {
                    if (N < 2)
                        return 0;
                    return CoVarianz / Math.Sqrt(VarianzX * VarianzY);
                }
                catch
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Gibt y-Wert zurück
        /// </summary>
        /// <param name="x">x-Wert</param>
        /// <returns>y-Wert</returns>
        public double Fx(double x)
        {
            return (a + b * x);
        }
    }

    /// <summary>
    /// Same fit and filters as the double class, with sums and results kept in single precision.
    /// </summary>
    public class LineareRegression_flt
    {
        float[] _x;
        float[] _y;

        public float a;
        public float b;
        public float sum_x;
        public float sum_x2;
        public float sum_y;
        public float sum_y2;
        public float sum_xy;
        public int N;

        public LineareRegression_flt(float[] X, float[] Y)
        {
            _x = X;
            _y = Y;
            if (X.Length == 0)
                return;
            if (X.Length == 1)
            {
                a = Y[0];
                b = 0;
                return;
            }
            if (X.Length != Y.Length)
                return;
            N = X.Length;

            for (int i = 0; i < X.Length; i++)
            {
                float x = _x[i];
                float y = _y[i];

                sum_x += x;
                sum_x2 += x * x;
                sum_y += y;
                sum_y2 += y * y;
                sum_xy += x * y;
            }

            try
            {
                b = (N * sum_xy - sum_x * sum_y) / (N * sum_x2 - sum_x * sum_x);
            }
            catch { b = 0; }
            try
            {
                a = (sum_y - b * sum_x) / N;
            }
            catch
            {
                a = 0;
            }
            if (Single.IsNaN(a) || Single.IsNaN(b))
            {
                a = 0; b = 0;
            }
        }
        public void SmartCpy(float Fac, out float[] X, out float[] Y)
        {
            int n = N;
            int[] FT = new int[n];
            float sy = (float)Math.Sqrt(VarianzY);
            int j = 0;
            for (int i = 0; i < _x.Length; i++)
            {
                if (Math.Abs(_y[i] - Fx(_x[i])) < Fac * sy)
                    FT[j++] = i;
            }
            X = new float[j];
            Y = new float[j];
            j = 0;
            for (int i = 0; i < X.Length; i++)
            {
                X[i] = _x[FT[i]];
                Y[i] = _y[FT[i]];
            }
        }
       
        public static void CpyWithoutZero(float[] Xin, float[] Yin, out float[] X, out float[] Y)
        {
            int[] FT = new int[Xin.Length];
            int j = 0;
            for (int i = 0; i < Xin.Length; i++)
            {
                if (Yin[i] != 0)
                    FT[j++] = i;
            }
            X = new float[j];
            Y = new float[j];
            j = 0;
            for (int i = 0; i < X.Length; i++)
            {
                X[i] = Xin[FT[i]];
                Y[i] = Yin[FT[i]];
            }
        }

        /// <summary>
        /// Filters float input the same way but widens the kept values into double output arrays.
        /// </summary>
        public static void CpyWithoutZero(float[] Xin, float[] Yin, out double[] X, out double[] Y)
        {
            int[] FT = new int[Xin.Length];
            int j = 0;
            for (int i = 0; i < Xin.Length; i++)
            {
                if (Yin[i] != 0)
                    FT[j++] = i;
            }
            X = new double[j];
            Y = new double[j];
            j = 0;
            for (int i = 0; i < X.Length; i++)
            {
                X[i] = Xin[FT[i]];
                Y[i] = Yin[FT[i]];
            }
        }

        float VarianzX
        {
            get
            {
                return (N * sum_x2 - sum_x * sum_x) / (N * (N - 1));
            }
        }
        float VarianzY
        {
            get
            {
                return (N * sum_y2 - sum_y * sum_y) / (N * (N - 1));
            }
        }
        float CoVarianz
        {
            get
            {
                return (sum_xy - (sum_x * sum_y) / N) / (N - 1);
            }
        }
        /// <summary>
        /// Unlike the double class, the covariance here comes from the accumulated sums via
        /// CoVarianz.
        /// </summary>
        public float cov
        {
            get
            {
                if (N < 2)
                    return 0;
                return CoVarianz;
            }
        }
        public float r
        {
            get
            {
                try
                {
                    if (N < 2)
                        return 0;
                    return (float)(CoVarianz / Math.Sqrt(VarianzX * VarianzY));
                }
                catch
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Gibt y-Wert zurück
        /// </summary>
        /// <param name="x">x-Wert</param>
        /// <returns>y-Wert</returns>
        public float Fx(float x)
        {
            return (a + b * x);
        }
    }
}
