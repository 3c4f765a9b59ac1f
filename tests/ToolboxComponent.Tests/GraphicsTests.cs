/*
 * Checks the heat-run curve fitter against synthetic resistance readings whose parameters are
 * known. It also checks the graph helpers that pick the resistance axis unit and render a plot
 * model to PNG bytes. Every fit test shares the same 61 sample times.
 */
using System;
using System.Linq;
using OxyPlot;
using OxyPlot.Series;
using Peldetix.Toolbox.Graphics.Common;
using Peldetix.Toolbox.Graphics.Common.HRT;
using Xunit;

namespace ToolboxComponent.Tests
{
    /// <summary>
    /// 008: the heat-run test curve fit, the resistance axis and the graph image for reports.
    /// </summary>
    public class HeatRunTestFitTests
    {
        /// <summary>
        /// The array is rebuilt on each access: 0, 10, 20 … 600 s.
        /// </summary>
        private static double[] Times => Enumerable.Range(0, 61).Select(i => i * 10.0).ToArray();

        [Fact]
        public void ExponentialFitFindsEndValueAndTimeConstant()
        {
            // R(t) = 20 e^(-0.01 t) + 90: R(0) = 110, R(end) = 90, tau = 100 s
            var r = Times.Select(t => 20 * Math.Exp(-0.01 * t) + 90).ToArray();
            // For the exponential fit, the assertions show that Para[2] is the end value (90) and
            // Para[1] the rate (-0.01), and that dRt0 is the fitted value at t = 0 (110).
            var fit = HrtProfil.AnalyzeData(Times, r, CurveType.Exp);
            Assert.True(fit.Valid);
            Assert.Equal(90, fit.curve.Para[2], 3);
            Assert.Equal(-0.01, fit.curve.Para[1], 5);
            Assert.Equal(110, fit.dRt0, 3);
            // Cor measures how well the fit matches the data; readings computed from the exact
            // curve give a value close to 1.
            Assert.True(fit.Cor > 0.999);
        }

        [Fact]
        public void LinearFitGivesStartValueAndSlope()
        {
            var r = Times.Select(t => 100 - 0.01 * t).ToArray();
            var fit = HrtProfil.AnalyzeData(Times, r, CurveType.Linear);
            Assert.True(fit.Valid);
            // Fx evaluates the fitted line: Fx(0) gives the start value 100, and Para[1] is the
            // slope, -0.01 per second.
            Assert.Equal(100, fit.curve.Fx(0), 6);
            Assert.Equal(-0.01, fit.curve.Para[1], 8);
        }

        [Fact]
        public void AFirstReadingOfZeroGivesNoSolution()
        {
            // zero readings are left out of the fit, but R(0) is compared with the first reading
            var r = Times.Select(t => t == 0 ? 0 : 20 * Math.Exp(-0.01 * t) + 90).ToArray();
            var fit = HrtProfil.AnalyzeData(Times, r, CurveType.Exp);
            // A failed fit reports Valid false, puts the fixed message into strRt0 and leaves the
            // end-value parameter at 0.
            Assert.False(fit.Valid);
            Assert.Equal("No Solution found", fit.strRt0);
            Assert.Equal(0, fit.curve.Para[2]);
        }
    }

    public class GraphTests
    {
        [Fact]
        public void ResistanceAxisTakesTheUnitOfTheLargestValue()
        {
            // The last two arguments are the smallest and largest value. Because 0.010 to 0.012 Ω
            // is below 1 Ω, the axis uses mΩ with factor 1000, and the range extends beyond both
            // values.
            var milli = GraphHelper.CalculateMaxMinWR(1, 0.010f, 0.012f);
            Assert.Equal(" mΩ", milli.Unit);
            Assert.Equal(1000, milli.Factor);
            Assert.True(milli.Min < 0.010 && milli.Max > 0.012);

            Assert.Equal(" Ω", GraphHelper.CalculateMaxMinWR(1, 2f, 5f).Unit);
            // Equal smallest and largest values still give a range that strictly contains 1500, so
            // the axis has a width.
            var kilo = GraphHelper.CalculateMaxMinWR(1, 1500f, 1500f);
            Assert.Equal(" kΩ", kilo.Unit);
            Assert.True(kilo.Min < 1500 && kilo.Max > 1500);
        }

        [Fact]
        public void ReportGraphIsRenderedAsPng()
        {
            var model = GraphHelper.GetPlotModelInstance();
            var line = GraphHelper.GetLineInstance("caption", "H1", OxyColors.Blue);
            line.Points.Add(new DataPoint(0, 1));
            line.Points.Add(new DataPoint(1, 2));
            model.Series.Add(line);

            // The model is passed with the numbers 96, 400 and 300, and the returned buffer must
            // begin with the PNG file signature.
            var png = OxyPlotImageHandler.GetGraphImageBuffer(model, 96, 400, 300);
            Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, png.Take(4).ToArray());
            // A null model yields null rather than an exception.
            Assert.Null(OxyPlotImageHandler.GetGraphImageBuffer(null, 96, 400, 300));
        }
    }
}
