/*
 * Fits the parameters of an exponential-decay or straight-line curve to sampled points by damped
 * least squares. lm_minimize_der works on the caller's Curve in place: it reads t_n, y_n, m_dat
 * and n_par, and calls Fx and DFx for the residuals and the gradient. It leaves the fitted values
 * in curve.Para and the outcome in info. Each iteration forms the normal equations once, then
 * raises the damping until a step lowers the sum of squares, with Solve handling each damped
 * system. A Print object receives progress at the start of every iteration.
 */
using System;

/// <summary>
/// Least-squares curve fit by the Levenberg-Marquardt method with analytic derivatives (lmfit
/// style): lm_minimize_der fits curve.Para to the points (t_n, y_n) and sets info:
/// 0 improper input, 1 the sum of squares no longer falls (relative change below ftol),
/// 2 the parameters no longer move (relative change below xtol), 3 both, 5 too many iterations.
/// </summary>
public class LevenbergMarquardt
{
    public Curve curve;

    public PrintOutNull Print = new PrintOutNull();

    /// <summary>
    /// Every return path of lm_minimize_der sets this outcome code; besides the documented codes, 4
    /// occurs when the damped system stays singular until lambda passes 1e16.
    /// </summary>
    public int info;

    public double ftol = 1e-12;

    public double xtol = 1e-12;

    public int maxIterations = 500;

    public void lm_minimize_der()
    {
        // The number of points used is m_dat when it is positive, else the length of t_n, and
        // never more than either array holds; m_dat 0 with 10 times and 8 values gives m = 8.
        int m = Math.Min(curve.m_dat > 0 ? curve.m_dat : curve.t_n.Length, Math.Min(curve.t_n.Length, curve.y_n.Length));
        // A zero n_par falls back to the curve's own order: 3 for Curve and 2 for CurveLinear.
        int n = curve.n_par > 0 ? curve.n_par : curve.Ordnung;
        if (n <= 0 || m < n)
        {
            info = 0;
            return;
        }

        double lambda = 1e-3;
        double[] fvec = Residuals(m);
        double sum = SumOfSquares(fvec);
        int nfev = 1;

        for (int iter = 1; iter <= maxIterations; iter++)
        {
            // Normal equations J^T J and J^T r of the current parameters.
            var jtj = new double[n, n];
            var jtr = new double[n];
            for (int i = 0; i < m; i++)
            {
                var gradient = new double[n];
                for (int k = 0; k < n; k++)
                {
                    gradient[k] = curve.DFx(curve.t_n[i], k);
                }

                for (int k = 0; k < n; k++)
                {
                    // The residuals are y minus Fx and the gradient is that of Fx, so the step
                    // solved from J^T J d = J^T r is added to the parameters as it stands.
                    jtr[k] += gradient[k] * fvec[i];
                    for (int l = 0; l < n; l++)
                    {
                        jtj[k, l] += gradient[k] * gradient[l];
                    }
                }
            }

            Print.Print(fvec, curve, 1, iter, nfev);

            bool improved = false;
            while (!improved)
            {
                // Solve overwrites its matrix, so each damping attempt starts from a fresh copy
                // and jtj stays intact for the retries.
                var a = new double[n, n];
                for (int k = 0; k < n; k++)
                {
                    for (int l = 0; l < n; l++)
                    {
                        a[k, l] = jtj[k, l];
                    }

                    // Damping scales the diagonal: jtj[k,k] = 4 with lambda = 1e-3 gives 4.004. A
                    // zero diagonal is damped by lambda alone, so the system can still become
                    // solvable.
                    a[k, k] += lambda * (jtj[k, k] == 0 ? 1 : jtj[k, k]);
                }

                var step = Solve(a, jtr);
                if (step == null)
                {
                    lambda *= 10;
                    if (lambda > 1e16)
                    {
                        info = 4;
                        return;
                    }

                    continue;
                }

                // The old parameters are saved so a rejected step can be undone without rebuilding
                // the normal equations.
                var old = (double[])curve.Para.Clone();
                for (int k = 0; k < n; k++)
                {
                    curve.Para[k] += step[k];
                }

                double[] trial = Residuals(m);
                double trialSum = SumOfSquares(trial);
                nfev++;
                // An equal sum counts as success; a NaN sum from an overflowing Fx fails the
                // comparison and the step is rejected.
                if (trialSum <= sum && !double.IsNaN(trialSum))
                {
                    improved = true;
                    lambda = Math.Max(lambda / 10, 1e-20);
                    bool smallReduction = sum - trialSum <= ftol * sum;
                    bool smallStep = true;
                    for (int k = 0; k < n; k++)
                    {
                        // A step is small only when every component stays within xtol of its
                        // parameter's size; with xtol 1e-12 and Para[k] = 2, components up to
                        // about 2e-12 count.
                        if (Math.Abs(step[k]) > xtol * (Math.Abs(curve.Para[k]) + xtol))
                        {
                            smallStep = false;
                        }
                    }

                    fvec = trial;
                    sum = trialSum;
                    if (smallReduction || smallStep)
                    {
                        info = smallReduction && smallStep ? 3 : smallReduction ? 1 : 2;
                        return;
                    }
                }
                else
                {
                    Array.Copy(old, curve.Para, n);
                    lambda *= 10;
                    if (lambda > 1e16)
                    {
                        // No step lowers the sum any more: the minimum is reached as far as
                        // double precision goes.
                        info = 2;
                        return;
                    }
                }
            }
        }

        info = 5;
    }

    private double[] Residuals(int m)
    {
        var fvec = new double[m];
        for (int i = 0; i < m; i++)
        {
            fvec[i] = curve.y_n[i] - curve.Fx(curve.t_n[i]);
        }

        return fvec;
    }

    private static double SumOfSquares(double[] fvec)
    {
        double sum = 0;
        foreach (var f in fvec)
        {
            sum += f * f;
        }

        return sum;
    }

    /// <summary>Gaussian elimination with partial pivoting; null for a singular matrix.</summary>
    private static double[] Solve(double[,] a, double[] b)
    {
        int n = b.Length;
        var x = (double[])b.Clone();
        for (int c = 0; c < n; c++)
        {
            int pivot = c;
            for (int r = c + 1; r < n; r++)
            {
                if (Math.Abs(a[r, c]) > Math.Abs(a[pivot, c]))
                {
                    pivot = r;
                }
            }

            // A near-zero or NaN pivot gives no usable solution, and the caller then raises lambda
            // and tries again.
            if (Math.Abs(a[pivot, c]) < 1e-300 || double.IsNaN(a[pivot, c]))
            {
                return null;
            }

            if (pivot != c)
            {
                for (int k = 0; k < n; k++)
                {
                    var t = a[c, k]; a[c, k] = a[pivot, k]; a[pivot, k] = t;
                }

                var tb = x[c]; x[c] = x[pivot]; x[pivot] = tb;
            }

            for (int r = c + 1; r < n; r++)
            {
                double f = a[r, c] / a[c, c];
                for (int k = c; k < n; k++)
                {
                    a[r, k] -= f * a[c, k];
                }

                x[r] -= f * x[c];
            }
        }

        for (int r = n - 1; r >= 0; r--)
        {
            double s = x[r];
            for (int k = r + 1; k < n; k++)
            {
                s -= a[r, k] * x[k];
            }

            // Each a[r, r] was checked as a pivot in its own column and not changed afterwards, so
            // this division is never by a value below the threshold.
            x[r] = s / a[r, r];
        }

        return x;
    }

    /// <summary>
    /// Exponential decay y = Para[0] * e^(Para[1] * t) + Para[2] (Para[2] is the end value).
    /// </summary>
    public class Curve
    {
        public double[] t_n = new double[0];
        public double[] y_n = new double[0];
        /// <summary>
        /// CurveLinear keeps this length-3 array and uses only its first two entries.
        /// </summary>
        public double[] Para = new double[3];
        public int m_dat;
        public int n_par;

        public virtual int Ordnung => 3;

        public virtual double Fx(double t)
        {
            // Para {2, -0.5, 1} at t = 2 gives 2·e^-1 + 1 ≈ 1.74; with a negative Para[1] the
            // curve settles toward Para[2].
            return Para[0] * Math.Exp(Para[1] * t) + Para[2];
        }

        /// <summary>Derivative of Fx by Para[k].</summary>
        public virtual double DFx(double t, int k)
        {
            switch (k)
            {
                case 0: return Math.Exp(Para[1] * t);
                case 1: return Para[0] * t * Math.Exp(Para[1] * t);
                // Para[2] is an additive constant, so its derivative is 1, and any k past 2 also
                // lands here.
                default: return 1.0;
            }
        }
    }

    /// <summary>Straight line y = Para[0] + Para[1] * t.</summary>
    public class CurveLinear : Curve
    {
        public override int Ordnung => 2;

        public override double Fx(double t)
        {
            return Para[0] + Para[1] * t;
        }

        public override double DFx(double t, int k)
        {
            return k == 0 ? 1.0 : t;
        }
    }

    /// <summary>Progress output of the fit; prints nothing.</summary>
    public class PrintOutNull
    {
        public virtual void Print(double[] fvec, Curve curve, int iflag, int iter, int nfev)
        {
        }
    }
}
