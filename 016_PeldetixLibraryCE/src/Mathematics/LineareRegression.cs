/*
 * Fits a least-squares line y = a + b·x to paired samples, in double and in float. Each
 * constructor keeps references to the input arrays, accumulates five sums once and solves slope b
 * and intercept a from them. Fx, the variance and correlation getters and SmartCpy all work from
 * those stored sums and arrays. SmartCpy and CpyWithoutZero return filtered copies shaped like the
 * constructor's inputs.
 */
using System;

namespace Peldetix.Library.CE.Mathematics
{
    /// <summary>
    /// Double-precision fit; a, b, the sums and N are public fields filled by the constructor.
    /// </summary>
    public class LineareRegression
    {
        #region Variable
        double[] _x = null;
        double[] _y = null;

        public double  a = 0;
        public double  b = 0;
        public double  sum_x = 0;
        public double  sum_x2 = 0;
        public double  sum_y = 0;
        public double  sum_y2 = 0;
        public double  sum_xy = 0;
        public int  N;
        #endregion

        #region Constructor
        public LineareRegression(double[] X, double[] Y)
        {
            _x = X;
            _y = Y;

            // Empty input leaves a, b and N at 0.
            if (X.Length == 0) return;

            // A single point gives a flat line through it; N stays 0, so cov and r return 0.
            if (X.Length == 1)
            { a = Y[0]; b = 0; return; }

            // Mismatched lengths leave a = b = 0 and N = 0.
            if (X.Length != Y.Length)
                return;

            N = X.Length;

            {
                double x, y;
                for (int i = 0; i < X.Length; i++)
                {

                    x = _x[i];
                    y = _y[i];

                    sum_x += x;
                    sum_x2 += x * x;

                    sum_y += y;
                    sum_y2 += y * y;

                    sum_xy += x * y;
                }
            }

            try
            {
                // Normal-equation slope (NΣxy − ΣxΣy)/(NΣx² − (Σx)²). For X = {0,1,2} and Y =
                // {1,3,5}, b = (39 − 27)/(15 − 9) = 2, and then a = (9 − 2·3)/3 = 1.
                b = (N * sum_xy - sum_x * sum_y) / ((double)N * sum_x2 - sum_x * sum_x);
            }
            catch { b = 0; }
            try
            {
                a = (sum_y - b * sum_x) / (double)N;
            }
            catch { a = 0; };

            // When all X are equal the denominator is 0. X = {2,2}, Y = {1,3} gives 0/0 = NaN, and
            // this check resets both coefficients to 0.
            if (double.IsNaN(a) || Double.IsNaN(b))
            { a = 0; b = 0; }
        }
        #endregion

        #region Methode
        /// <summary>
        /// Keeps, in their original order, the points whose residual from the line is strictly
        /// below Fac times the sample standard deviation of Y. With all Y equal that deviation is 0
        /// and nothing is kept.
        /// </summary>
        public void SmartCpy(double Fac, out double[] X, out  double[] Y)
        {
            int[] tmp = new int[N];
            double sd = Math.Sqrt(VarianzY);

            int j = 0;
            for (int i = 0; i < _x.Length; i++)
                if (Math.Abs(_y[i] - Fx(_x[i])) < (Fac * sd))
                    tmp[j++] = i;

            X = new double[j];
            Y = new double[j];

            j = 0;
            for (; j < X.Length; j++)
            { X[j] = _x[tmp[j]]; Y[j] = _y[tmp[j]]; }

        }

        /// <summary>
        /// Copies the pairs whose Y is not exactly 0, in order; Yin is indexed up to Xin's length,
        /// so it must be at least as long.
        /// </summary>
        public static void CpyWithoutZero(double[] Xin, double[] Yin, out double[] X, out  double[] Y)
        {
            int[] tmp = new int[Xin.Length];
            int j = 0;

            for (int i = 0; i < Xin.Length; i++)
                if (Yin[i] != 0)
                    tmp[j++] = i;

            X = new double[j];
            Y = new double[j];
            j = 0;
            for (; j < X.Length; j++)
            { X[j] = Xin[tmp[j]]; Y[j] = Yin[tmp[j]]; }
        }
        #endregion

        #region Funktion
        /// <summary>
        /// Sample variance with divisor N − 1, so N must be at least 2; r checks this first.
        /// </summary>
        double VarianzX
        {
            get { return (N * sum_x2 - sum_x * sum_x) / (N * (N - 1)); }
        }
        double VarianzY
        {
            get { return (N * sum_y2 - sum_y * sum_y) / (N * (N - 1)); }
        }

        double CoVarianz
        {
            get { return ((sum_xy - sum_x * sum_y / N) / (N - 1)); }
        }
        /// <summary>
        /// Computes from the stored arrays through Statistics.CoVar rather than from the sums.
        /// </summary>
        public double cov
        {
            get
            {
                if (N < 2) return 0;
                return Peldetix.Library.CE.Mathematics.Statistics.CoVar(_x, _y);
            }
        }
        /// <summary>
        /// Pearson correlation; the N − 1 divisors cancel, and the example points give cov 2,
        /// variances 1 and 4, so r = 2/√4 = 1.
        /// </summary>
        public double r
        {
            get
            {
                try
                {
                    if (N < 2) return 0;

                    return CoVarianz / Math.Sqrt(VarianzX * VarianzY);
                }
                catch { return 0; }

            }
        }

        /// <summary>
        /// Evaluates the fitted line; with the example fit Fx(3) = 7.
        /// </summary>
        public double Fx(double x)
        {
            return a + b * x;
        }


        #endregion
    }

    /// <summary>
    /// The same fit in single precision; the sums accumulate in float, so they keep fewer
    /// significant digits than in the double class.
    /// </summary>
    public class LineareRegression_flt
    {
        #region Variable
        float[] _x = null;
        float[] _y = null;

        public float a = 0;
        public float b = 0;
        public float sum_x = 0;
        public float sum_x2 = 0;
        public float sum_y = 0;
        public float sum_y2 = 0;
        public float sum_xy = 0;

        public int N;
        #endregion

        #region Constructor
        public LineareRegression_flt(float[] X, float[] Y)
        {
            _x = X;
            _y = Y;

            if (X.Length == 0) return;

            if (X.Length == 1)
            { a = Y[0]; b = 0; return; }

            if (X.Length != Y.Length)
                return;

            N = X.Length;

            {
                float x, y;
                for (int i = 0; i < X.Length; i++)
                {

                    x = _x[i];
                    y = _y[i];

                    sum_x += x;
                    sum_x2 += x * x;

                    sum_y += y;
                    sum_y2 += y * y;

                    sum_xy += x * y;
                }
            }

            try
            {
                b = (N * sum_xy - sum_x * sum_y) / ((float)N * sum_x2 - sum_x * sum_x);
            }
            catch { b = 0; }
            try
            {
                a = (sum_y - b * sum_x) / (float)N;
            }
            catch { a = 0; };

            // A NaN coefficient from a zero denominator resets both coefficients to 0.
            if (float.IsNaN(a) || float.IsNaN(b))
            { a = 0; b = 0; }
        }
        #endregion

        #region Methode
        public void SmartCpy(float Fac, out float[] X, out float[] Y)
        {
            int[] tmp = new int[N];
            // The sample deviation of Y is computed in double and narrowed to float before the
            // comparison.
            float sd = (float)Math.Sqrt(VarianzY);

            int j = 0;
            for (int i = 0; i < _x.Length; i++)
                if (Math.Abs(_y[i] - Fx(_x[i])) < (Fac * sd))
                    tmp[j++] = i;

            X = new float[j];
            Y = new float[j];

            j = 0;
            for (; j < X.Length; j++)
            { X[j] = _x[tmp[j]]; Y[j] = _y[tmp[j]]; }
        }

        public static void CpyWithoutZero(float[] Xin, float[] Yin, out float[] X, out float[] Y)
        {
            int[] tmp = new int[Xin.Length];
            int j = 0;

            for (int i = 0; i < Xin.Length; i++)
                if (Yin[i] != 0)
                    tmp[j++] = i;

            X = new float[j];
            Y = new float[j];
            j = 0;
            for (; j < X.Length; j++)
            { X[j] = Xin[tmp[j]]; Y[j] = Yin[tmp[j]]; }
        }
        /// <summary>
        /// Overload that widens the kept float values to double.
        /// </summary>
        public static void CpyWithoutZero(float[] Xin, float[] Yin, out double[] X, out double[] Y)
        {
            int[] tmp = new int[Xin.Length];
            int j = 0;

            for (int i = 0; i < Xin.Length; i++)
                if (Yin[i] != 0)
                    tmp[j++] = i;

            X = new double[j];
            Y = new double[j];
            j = 0;
            for (; j < X.Length; j++)
            { X[j] = Xin[tmp[j]]; Y[j] = Yin[tmp[j]]; }
        }
        #endregion

        #region Funktion
        float VarianzX
        {
            get { return (N * sum_x2 - sum_x * sum_x) / (N * (N - 1)); }
        }
        float VarianzY
        {
            get { return (N * sum_y2 - sum_y * sum_y) / (N * (N - 1)); }
        }

        float CoVarianz
        {
            get { return ((sum_xy - sum_x * sum_y / N) / (N - 1)); }
        }
        public float cov
        {
            get
            {
                if (N < 2) return 0;
                // Uses the sum-based sample covariance rather than Statistics.CoVar.
                return CoVarianz;
            }
        }
        public float r
        {
            get
            {
                try
                {
                    if (N < 2) return 0;

                    return (float)(CoVarianz / Math.Sqrt(VarianzX * VarianzY));
                }
                catch { return 0; }

            }
        }

        public float Fx(float x)
        {
            return a + b * x;
        }


        #endregion
    
    }
}
