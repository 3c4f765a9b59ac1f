/*
 * Fits a curve's parameters to measured points by damped least squares. The caller fills curve
 * with the data (t_n, y_n, m_dat), the parameter count n_par and starting values in Para, then
 * calls lm_minimize_der, which changes curve.Para in place and reports through info and nfev. Each
 * iteration builds the normal equations from the curve's dFx derivatives and the current
 * residuals. Solve then gives a damped step, and the step is kept only if the sum of squared
 * residuals does not rise. Print receives the residuals once per iteration and once at the end.
 */
using System;

namespace Peldetix.Library.CE.Mathematics
{
    /// <summary>
    /// Ausgleichsrechnung nach Levenberg-Marquardt: passt die Parameter curve.Para (n_par Stück)
    /// an die Messpunkte (t_n, y_n; m_dat Stück) an, so dass die Summe der Fehlerquadrate minimal
    /// wird. Die Ableitungen nach den Parametern liefert die Kurve (dFx).
    /// info nach dem Lauf: 0 unzulässige Eingabe, 1 relative Änderung der Fehlerquadratsumme
    /// kleiner ftol, 2 relative Änderung der Parameter kleiner xtol, 3 beides, 4 Gradient
    /// (Orthogonalität) kleiner gtol, 5 maximale Zahl der Funktionsaufrufe erreicht,
    /// 6 keine weitere Verbesserung möglich.
    /// </summary>
    public class LevenbergMarquardt
    {
        public Curve curve = new Curve();
        public PrintOutNull Print = new PrintOutNull();
        public int info;
        /// <summary>
        /// Counts Residuals calls, including the first evaluation of the starting parameters; it is
        /// reset at the start of each run.
        /// </summary>
        public int nfev;
        /// <summary>
        /// Limit for nfev; it is checked before every iteration and before every damped trial step.
        /// </summary>
        public int maxcall = 1000;
        /// <summary>
        /// ftol, xtol and gtol are relative thresholds for the stop codes 1, 2 and 4.
        /// </summary>
        public double ftol = 1e-12;
        public double xtol = 1e-12;
        public double gtol = 1e-12;

        #region Kurven
        /// <summary>
        /// Exponentielle Annäherung y = Para[0] * e^(Para[1] * t) + Para[2] (drei Parameter).
        /// </summary>
        public class Curve
        {
            public double[] t_n = new double[0];
            public double[] y_n = new double[0];
            public int m_dat;
            public int n_par;
            /// <summary>
            /// Four slots, so the cubic's coefficients fit; only the first n_par entries are
            /// fitted.
            /// </summary>
            public double[] Para = new double[4];

            public virtual int Ordnung
            {
                get { return 3; }
            }

            public virtual double Fx(double t)
            {
                return Para[0] * Math.Exp(Para[1] * t) + Para[2];
            }

            /// <summary>Ableitung von Fx nach Para[i] an der Stelle t.</summary>
            public virtual double dFx(double t, int i)
            {
                switch (i)
                {
                    case 0: return Math.Exp(Para[1] * t);
                    case 1: return Para[0] * t * Math.Exp(Para[1] * t);
                    // Index 2 and above is the derivative with respect to the additive offset
                    // Para[2], which is constant 1.
                    default: return 1.0;
                }
            }
        }

        /// <summary>Gerade y = Para[0] + Para[1] * t.</summary>
        public class CurveLinear : Curve
        {
            public override int Ordnung { get { return 2; } }
            public override double Fx(double t) { return Para[0] + Para[1] * t; }
            public override double dFx(double t, int i) { return i == 0 ? 1.0 : t; }
        }

        /// <summary>Polynom y = Para[0] + Para[1] * t + Para[2] * t².</summary>
        public class Curve2ndOrder : Curve
        {
            public override int Ordnung { get { return 3; } }
            public override double Fx(double t) { return Para[0] + Para[1] * t + Para[2] * t * t; }
            /// <summary>
            /// Math.Pow(t, i) gives 1, t, t²; Math.Pow(0, 0) is 1, so the constant term still has
            /// derivative 1 at t = 0.
            /// </summary>
            public override double dFx(double t, int i) { return Math.Pow(t, i); }
        }

        /// <summary>Polynom y = Para[0] + Para[1] * t + Para[2] * t² + Para[3] * t³.</summary>
        public class Curve3rdOrder : Curve
        {
            public override int Ordnung { get { return 4; } }
            public override double Fx(double t) { return Para[0] + t * (Para[1] + t * (Para[2] + t * Para[3])); }
            public override double dFx(double t, int i) { return Math.Pow(t, i); }
        }

        /// <summary>
        /// Ausgabe des Verlaufs (je Iteration); ohne Ableitung gibt sie nichts aus.
        /// </summary>
        public class PrintOutNull
        {
            public virtual void Print(double[] fvec, Curve curve, int iflag, int iter, int nfev)
            {
            }
        }
        #endregion

        /// <summary>
        /// Stores y − Fx(t) per point in fvec, returns the sum of squares and counts one function
        /// call.
        /// </summary>
        private double Residuals(double[] fvec)
        {
            double sum = 0;
            for (int i = 0; i < curve.m_dat; i++)
            {
                fvec[i] = curve.y_n[i] - curve.Fx(curve.t_n[i]);
                sum += fvec[i] * fvec[i];
            }
            nfev++;
            return sum;
        }

        /// <summary>
        /// Führt die Anpassung aus; curve.Para enthält danach die Lösung, info das Ergebnis.
        /// </summary>
        public void lm_minimize_der()
        {
            int m = curve.m_dat, n = curve.n_par;
            nfev = 0;
            // Rejects the input with info 0 if there are fewer points than parameters or the
            // arrays are shorter than m or n.
            if (n <= 0 || m < n || curve.t_n == null || curve.y_n == null || curve.t_n.Length < m || curve.y_n.Length < m || curve.Para.Length < n)
            {
                info = 0;
                return;
            }

            double[] fvec = new double[m];
            double[,] jac = new double[m, n];
            double sse = Residuals(fvec);
            // The damping starts small, so the first trials are close to a Gauss-Newton step.
            double lambda = 1e-3;
            // Stays 5 if the for loop ends because nfev reached maxcall.
            info = 5;

            for (int iter = 0; nfev < maxcall; iter++)
            {
                Print.Print(fvec, curve, 1, iter, nfev);

                // Jacobi-Matrix der Residuen (negatives dFx) und Normalgleichungen
                double[,] a = new double[n, n];
                double[] g = new double[n];
                // With r = y − F, the equation a·step = g is the Gauss-Newton step for the
                // positive derivatives dFx.
                for (int k = 0; k < m; k++)
                    for (int j = 0; j < n; j++)
                        jac[k, j] = curve.dFx(curve.t_n[k], j);
                double gmax = 0;
                for (int j = 0; j < n; j++)
                {
                    // Only l ≤ j is summed and mirrored, because a = JᵀJ is symmetric.
                    for (int l = 0; l <= j; l++)
                    {
                        double s = 0;
                        for (int k = 0; k < m; k++) s += jac[k, j] * jac[k, l];
                        a[j, l] = s;
                        a[l, j] = s;
                    }
                    double gs = 0;
                    for (int k = 0; k < m; k++) gs += jac[k, j] * fvec[k];
                    g[j] = gs;
                    // The cosine between column j and the residual vector; the floor of
                    // double.Epsilon avoids dividing by zero when sse or a[j,j] is 0.
                    gmax = Math.Max(gmax, Math.Abs(gs) / Math.Sqrt(Math.Max(a[j, j] * sse, double.Epsilon)));
                }
                if (gmax <= gtol)
                {
                    info = 4;
                    break;
                }

                // Schritte mit wachsender Dämpfung, bis die Fehlerquadratsumme sinkt
                bool improved = false;
                // Copy of the parameters, so a rejected trial can be undone.
                double[] old = (double[])curve.Para.Clone();
                double[] step = null;
                double newSse = sse;
                while (nfev < maxcall && lambda < 1e16)
                {
                    double[,] b = (double[,])a.Clone();
                    for (int j = 0; j < n; j++)
                        b[j, j] += lambda * Math.Max(a[j, j], 1e-300);
                    step = Solve(b, g, n);
                    if (step == null)
                    {
                        lambda *= 10;
                        continue;
                    }
                    for (int j = 0; j < n; j++)
                        curve.Para[j] = old[j] + step[j];
                    newSse = Residuals(fvec);
                    // A NaN sum, for example from Math.Exp overflowing, counts as a failed trial.
                    if (!double.IsNaN(newSse) && newSse <= sse)
                    {
                        improved = true;
                        // After a success the damping drops tenfold but not below 1e-12. Example:
                        // 1e-3 becomes 1e-4.
                        lambda = Math.Max(lambda / 10, 1e-12);
                        break;
                    }
                    // Restores the parameters before the next, more strongly damped trial.
                    Array.Copy(old, curve.Para, old.Length);
                    lambda *= 10;
                }
                if (!improved)
                {
                    // Recomputes fvec for the restored parameters, so the final Print shows
                    // matching residuals.
                    Residuals(fvec);
                    info = nfev >= maxcall ? 5 : 6;
                    break;
                }

                // Relative decrease of the sum of squares. Example: sse 2.0 to 1.9999999999999 is
                // a decrease of 1e-13, which is at most 1e-12 × 2.0, so fconv is true.
                bool fconv = (sse - newSse) <= ftol * Math.Max(sse, double.Epsilon);
                double pnorm = 0, snorm = 0;
                for (int j = 0; j < n; j++)
                {
                    pnorm += curve.Para[j] * curve.Para[j];
                    snorm += step[j] * step[j];
                }
                // The step length is compared with the length of the new parameter vector.
                bool xconv = Math.Sqrt(snorm) <= xtol * Math.Max(Math.Sqrt(pnorm), double.Epsilon);
                sse = newSse;
                if (fconv || xconv)
                {
                    // Stop codes 1 and 2 add up to 3 when both tests hold.
                    info = (fconv ? 1 : 0) + (xconv ? 2 : 0);
                    break;
                }
            }
            // Flag 0 marks the final output after the loop.
            Print.Print(fvec, curve, 0, 0, nfev);
        }

        /// <summary>
        /// Löst b·x = g (Gauss mit Pivotsuche); null bei singulärer Matrix.
        /// </summary>
        private static double[] Solve(double[,] b, double[] g, int n)
        {
            // Works on an augmented copy [b | g], so the caller's matrices stay unchanged.
            double[,] m = new double[n, n + 1];
            for (int i = 0; i < n; i++)
            {
                for (int j = 0; j < n; j++) m[i, j] = b[i, j];
                m[i, n] = g[i];
            }
            for (int c = 0; c < n; c++)
            {
                int p = c;
                for (int r = c + 1; r < n; r++)
                    if (Math.Abs(m[r, c]) > Math.Abs(m[p, c])) p = r;
                // A pivot magnitude below 1e-300 counts as singular; the caller then raises lambda
                // and tries again.
                if (Math.Abs(m[p, c]) < 1e-300)
                    return null;
                if (p != c)
                    for (int j = c; j <= n; j++) { double t = m[c, j]; m[c, j] = m[p, j]; m[p, j] = t; }
                for (int r = c + 1; r < n; r++)
                {
                    double f = m[r, c] / m[c, c];
                    for (int j = c; j <= n; j++) m[r, j] -= f * m[c, j];
                }
            }
            double[] x = new double[n];
            // Back substitution on the upper triangular matrix, from the last row upward.
            for (int i = n - 1; i >= 0; i--)
            {
                double s = m[i, n];
                for (int j = i + 1; j < n; j++) s -= m[i, j] * x[j];
                x[i] = s / m[i, i];
            }
            return x;
        }
    }
}
