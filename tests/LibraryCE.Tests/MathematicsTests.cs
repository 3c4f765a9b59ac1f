/*
 * Checks the numeric helpers against data whose answers are exact. A Levenberg-Marquardt fit runs
 * on noise-free samples of 1.5 − 0.25t + 0.125t², a linear regression on points of y = 1 + 2x,
 * MinMax on an array and on merged ranges, and RoundUp to a step, including edge cases of exact
 * multiples and single-point regressions.
 */
using System;
using Peldetix.Library.CE.Mathematics;
using Xunit;

namespace LibraryCE.Tests
{
    public class MathematicsTests
    {
        /// <summary>
        /// Levenberg-Marquardt passt eine Gerade und eine Parabel an Messpunkte an; die lineare
        /// Regression und MinMax liefern Steigung und Grenzen.
        /// </summary>
        [Fact]
        public void Fits_FindTheParameters()
        {
            var lm = new LevenbergMarquardt();
            lm.curve = new LevenbergMarquardt.Curve2ndOrder();
            int n = 20;
            lm.curve.t_n = new double[n];
            lm.curve.y_n = new double[n];
            for (int i = 0; i < n; i++)
            {
                // Twenty samples at steps of 0.5 cover t from 0 to 9.5.
                double t = i * 0.5;
                lm.curve.t_n[i] = t;
                lm.curve.y_n[i] = 1.5 - 0.25 * t + 0.125 * t * t;
            }
            lm.curve.m_dat = n;
            lm.curve.n_par = lm.curve.Ordnung;
            // The start values lie away from the solution, so the minimiser has to move all three
            // coefficients.
            lm.curve.Para = new double[] { 1, 1, 1, 0 };
            lm.lm_minimize_der();
            Assert.Equal(1.5, lm.curve.Para[0], 6);
            Assert.Equal(-0.25, lm.curve.Para[1], 6);
            Assert.Equal(0.125, lm.curve.Para[2], 6);
            // At t = 3 the curve gives 1.5 − 0.75 + 1.125 = 1.875.
            Assert.Equal(1.5 - 0.25 * 3 + 0.125 * 9, lm.curve.Fx(3), 6);

            // The points lie exactly on y = 1 + 2x, so slope b = 2, intercept a = 1, Fx(5) = 11
            // and correlation r = 1.
            var reg = new LineareRegression(new double[] { 1, 2, 3, 4 }, new double[] { 3, 5, 7, 9 });
            Assert.Equal(2.0, reg.b, 9);
            Assert.Equal(1.0, reg.a, 9);
            Assert.Equal(11.0, reg.Fx(5), 9);
            Assert.Equal(1.0, reg.r, 9);

            var mm = new MinMax(new float[] { 3, -1, 7, 2 });
            Assert.Equal(-1, mm.MinVal);
            Assert.Equal(7, mm.MaxVal);
            // Merging takes the smaller minimum and the larger maximum: min(−1, 0) = −1 and max(7,
            // 10) = 10.
            var both = new MinMax(mm, new MinMax(10f, 0f));
            Assert.Equal(-1, both.MinVal);
            Assert.Equal(10, both.MaxVal);
            // 7.2 rounded up to a multiple of 5 gives 10.
            Assert.Equal(10f, Misc.RoundUp(7.2f, 5f));
        }

        /// <summary>
        /// RoundUp lässt ein volles Vielfaches stehen (Achsengrenzen der Diagramme); die Regression
        /// über einen einzigen Punkt gibt dessen y-Wert.
        /// </summary>
        [Fact]
        public void RoundUp_KeepsMultiples_AndOnePointFitsItsY()
        {
            Assert.Equal(10.0, Misc.RoundUp(10.0, 5.0), 9);
            Assert.Equal(10f, Misc.RoundUp(10f, 5f));
            // 1.05 rounded up to steps of 0.1 must give 1.1 to nine decimals, not the step above.
            Assert.Equal(1.1, Misc.RoundUp(1.05, 0.1), 9);
            // A single point carries no slope, so Fx at its x is expected to return its y, for
            // both the double and the float regression.
            Assert.Equal(7.0, new LineareRegression(new double[] { 2 }, new double[] { 7 }).Fx(2), 9);
            Assert.Equal(7f, new LineareRegression_flt(new float[] { 2 }, new float[] { 7 }).Fx(2));
        }
    }
}
