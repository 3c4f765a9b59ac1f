/*
 * Runs a three-phase measurement on the simulated device and checks what the thermal printer and
 * the ratio chart make of it. MeasureABC starts Go ABC on the UI thread and blocks until the
 * device state has left Ready and come back to it, so each test reads finished results in
 * m.CurrentResults. The print test reads the text that reaches the printer's serial line. The
 * chart tests build a ShowChart from the current measurement and read its private controls through
 * App.Field.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Peldetix.DataAdapter;
using Peldetix.Firmware.Drivers.Prt;
using Peldetix.Firmware.TR;
using Peldetix.Firmware.TR.DataAdapters;
using Peldetix.Firmware.TR.MeasurementData.Chart;
using Peldetix.Library.TR;
using Xunit;

namespace FirmwareTR.Tests
{
    public class PrintChartTests
    {
        static void MeasureABC(Main m)
        {
            App.Ui(() => { App.Call(m, "SelectMeasurement"); m.Start(Main.eStart.GoABC, 'A'); });
            // The first wait proves the run actually started; without it, the second wait would
            // pass at once on the Ready state from before the start.
            Assert.True(App.WaitFor(() => App.Ui(() => m.DC.State) != Status.eMajorState.Ready, 5000));
            Assert.True(App.WaitFor(() => App.Ui(() => m.DC.State) == Status.eMajorState.Ready, 60000));
        }

        /// <summary>
        /// Print (no USB printer attached): the results go to the serial thermal printer (COM3) with the report
        /// head (transformer, measurement) and one line per phase.
        /// </summary>
        [Fact]
        public void Print_GoesToTheSerialThermalPrinter()
        {
            Main m = App.Main;
            ArchiveTests.NewYnd(m, "PrintTrafo", 1);
            MeasureABC(m);
            // Yn-d: the report gives the voltage ratio, the phase ratio times sqrt(3)
            float[] ratios = App.Ui(() => m.CurrentResults.Select(r => r.RatioMeasValue * (float)Math.Sqrt(3)).ToArray());
            // Emptying the line first means Received holds only this report, not text left from
            // earlier tests.
            App.PrinterLine.Clear();
            App.Ui(() => App.Call(m, "btnPrint_Click", m, EventArgs.Empty));
            // Phase C is printed last, so its line with three decimals marks a complete report.
            Assert.True(App.WaitFor(() => Regex.IsMatch(App.PrinterLine.Received, @" C +\d+\.\d{3} "), 30000), App.PrinterLine.Received);
            string printed = App.PrinterLine.Received;
            Assert.Contains(Peldetix.Firmware.TR.Res.MainRes.PrtRep_Thermal_Title, printed);
            Assert.Contains(Peldetix.Firmware.TR.Res.MainRes.PrtRep_Thermal_Meas, printed);
            Assert.Contains("Ratio", printed);
            for (int i = 0; i < 3; i++)
            {
                // This pulls the value after each phase letter; the 0.01 tolerance absorbs
                // rounding to three decimals.
                string v = Regex.Match(printed, " " + "ABC"[i] + @" +(\d+\.\d{3}) ").Groups[1].Value;
                Assert.InRange(float.Parse(v, CultureInfo.InvariantCulture), ratios[i] - 0.01f, ratios[i] + 0.01f);
            }
        }

        /// <summary>The chart of a measurement fits its ratio axis around the measured ratios.</summary>
        [Fact]
        public void Chart_ShowsTheMeasuredRatios()
        {
            Main m = App.Main;
            MeasureABC(m);
            float ratioA = App.Ui(() => m.CurrentResults[0].RatioMeasValue);
            double[] axis = App.Ui(() =>
            {
                // The chart is disposed before leaving the UI thread; only the plain numbers are
                // handed back.
                using (ShowChart chart = new ShowChart(DataAdapterMeasurement.GetInstance, Config.GetInstance.CurrentMeasurement))
                {
                    var c = (Peldetix.Library.CE.Controls.ChartControl.Chart)App.Field(chart, "ChartRatio");
                    return new[] { c.YAxisMin, c.YAxisMax, c.GetBitmap().Width };
                }
            });
            Assert.InRange(ratioA, axis[0], axis[1]);
            // A bitmap width above zero shows the chart actually rendered.
            Assert.True(axis[2] > 0);
        }

        /// <summary>
        /// Ref Tap (several taps on both windings) closed with OK unchanged: the tap changer and the reference tap
        /// stay on different windings, so the ratio chart still fits the measured ratios.
        /// </summary>
        [Fact]
        public void ChartRefTap_OkKeepsTheTapChangerAndTheReferenceApart()
        {
            Main m = App.Main;
            ArchiveTests.NewYnd(m, "RefTapTrafo", 3, 2);
            MeasureABC(m);
            float ratioA = App.Ui(() => m.CurrentResults[0].RatioMeasValue);
            // This chart lives across the dialog run, so it is disposed in finally rather than by
            // a using block.
            ShowChart chart = App.Ui(() => new ShowChart(DataAdapterMeasurement.GetInstance, Config.GetInstance.CurrentMeasurement));
            bool ok = false;
            try
            {
                ModesTests.WithDialogs(() => App.Call(App.Field(chart, "btnTCRef"), "OnClick", EventArgs.Empty), f =>
                {
                    // The flag makes sure OK is clicked once, even if the timer ticks again before
                    // the dialog closes.
                    if (f is TCRefChanger && !ok)
                    {
                        ok = true;
                        // The click is posted so the timer tick returns and the modal loop goes
                        // on.
                        f.BeginInvoke((Action)(() => ((System.Windows.Forms.Button)App.Field(f, "btnOK")).PerformClick()));
                    }
                });
                Assert.True(ok);
                var tapSec = (TrafoProfilStructure.SetupTapsRow)App.Field(chart, "TapSec");
                Assert.NotSame(App.Field(chart, "TapChangerWS"), tapSec.WindingSystemRow);
                var c = (Peldetix.Library.CE.Controls.ChartControl.Chart)App.Field(chart, "ChartRatio");
                Assert.InRange(ratioA, App.Ui(() => c.YAxisMin), App.Ui(() => c.YAxisMax));
            }
            finally
            {
                App.Ui(() => chart.Dispose());
            }
        }
    }
}
