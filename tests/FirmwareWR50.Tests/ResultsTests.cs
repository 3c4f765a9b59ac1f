using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Peldetix.DataAdapter;
using Peldetix.Firmware.WR.Profil.DataAdapters;
using Peldetix.Firmware.WR50;
using Peldetix.Firmware.WR50.HRTCalc;
using Xunit;

namespace FirmwareWR50.Tests
{
    /// <summary>
    /// Stored results (Show results: ResultOpenDetails3 for the measurement without profile): the runs of today's
    /// test object, their values, printing on the serial printer (a pty on COM3 stands for it), deleting, the heat-run analysis.
    /// </summary>
    public class ResultsTests
    {
        internal static void MeasureAndStore(int stores = 1)
        {
            try
            {
                Meas.Start();
                for (int i = 0; i < stores; i++)
                {
                    if (i > 0) System.Threading.Thread.Sleep(1500);
                    App.Click("btnStore");
                }
            }
            finally { Meas.Stop(); }
        }

        /// <summary>
        /// Show results, Details, Print.. > Print: with a thermal printer on the printer line (the firmware finds it by
        /// its answer to the chain probe), the result lines of the run are printed.
        /// </summary>
        [Fact]
        public void Browse_Details_PrintToSerialPrinter()
        {
            App.Main.ToString();
            MeasureAndStore();
            App.Attach(WrMuxChainStandIn.Device.Printer);
            try
            {
                var shown = App.Answering(() => App.Click("btnShowResults"), "Details", "Print..", "Print", "Header", "Exit");
                Assert.True(App.WaitFor(() => App.Chain.PrintedText.Contains("Y1-Y2"), 30000), "printed: " + App.Chain.PrintedText + " / " + string.Join("|", shown));
                string printed = App.Chain.PrintedText;
                Assert.Contains("H1-H2", printed);
                Assert.Contains("X1-X2", printed);
            }
            finally { App.Attach(WrMuxChainStandIn.Device.None); }
        }

        /// <summary>Show results, Delete (all runs, confirmed), Exit, save the changes: the run files are gone.</summary>
        [Fact]
        public void Browse_DeleteAllRuns_AndSave()
        {
            App.Main.ToString();
            MeasureAndStore();
            Assert.NotEmpty(Meas.MeasurementFiles());
            var shown = App.Answering(() => App.Click("btnShowResults"), "Delete", "Yes", "Yes");
            Assert.True(Meas.MeasurementFiles().Length == 0, string.Join("|", shown));
        }

        /// <summary>
        /// Heat-run test: a run stored several times while the simulated windings cool (the simulation lets the
        /// temperature fall from 80 °C towards 25 °C), shown over time in the HRT window (HrtProfil, as Diagram in the
        /// stored results opens it), analysed with the model "winding exp, oil const" as HRT Setup > OK does: the
        /// fitted curve follows the winding temperatures measured through the resistance and gives the one at
        /// switch-off (t = 0).
        /// </summary>
        [Fact]
        public void CoolingCurve_AnalysedToResistanceAtSwitchOff()
        {
            App.Main.ToString();
            ResultsTests.MeasureAndStore(5);

            Peldetix.Firmware.WR50.HRTCalc.MeasurementData d = null;
            string title = null;
            App.Ui(() =>
            {
                DataAdapterProfileLess da = DataAdapterProfileLess.GetInstance;
                Transformer tr = da.ActualTransformer;
                tr.LoadMeasurements(da.ActualTrafoCheck, Transformer.eLoadTrafoChecks.Load_Results_single);
                TrafoProfilStructure.WRHeaderRow h = tr._structure.WRHeader.Cast<TrafoProfilStructure.WRHeaderRow>().OrderBy(x => x.Date).Last();
                // the readings of the run, loaded as the result window does (ResultOpenDetails3.LoadResults)
                string file = Meas.MeasurementFiles().Last();
                XMLParser.LoadXML(file, new string[] { "WRResults" }, tr._structure);
                List<TrafoProfilStructure.WRResultsRow> ch1 = h.GetWRResultsRows().Where(r => r.Ch == 1).ToList();
                Assert.Equal(5, ch1.Count);
                var groups = new List<HrtProfil.BezWRResultRow> { new HrtProfil.BezWRResultRow("R1", ch1) };
                HrtProfil f = new HrtProfil(tr, groups, ParameterType.Time);
                f.Show();                         // Load prepares the series (PrepareData)
                title = ((System.Windows.Forms.Label)App.Field(f, "lblHrtTitle")).Text;
                d = (Peldetix.Firmware.WR50.HRTCalc.MeasurementData)App.Field(f, "comboBox1").GetType().GetProperty("SelectedItem").GetValue(App.Field(f, "comboBox1"), null);
                // HRT Setup left without OK after another model was picked: the model stays as it was
                CurveType stored = d.Fit.curveType;
                using (HrtProfilSetup3 setup = new HrtProfilSetup3(d))
                {
                    setup.Show();
                    var model = (System.Windows.Forms.ComboBox)App.Field(setup, "ckbModel");
                    model.SelectedIndex = (model.SelectedIndex + 1) % model.Items.Count;
                    setup.Close();
                }
                Assert.Equal(stored, d.Fit.curveType);
                // HRT Setup: cold resistance at the reference temperature, copper, oil temperature constant
                d.Rcold.Rcold = d.RWindMeas.Min() * 0.8f;
                d.Rcold.Tref = 25f;
                d.Rcold.Tk = 234.5f;
                d.Fit.curveType = CurveType.W_Exp__O_const;
                d.Fit.Oil = new Peldetix.Firmware.WR50.MeasurementData.HrtModelOilTemp(25.0);
                // Show θ before the analysis switches to the temperature view without throwing
                App.Call(f, "btnShowT_Click", null, EventArgs.Empty);
                Assert.Equal(HRTMode.Tx, d.Fit.ShowMode);
                App.Call(f, "btnShowR_Click", null, EventArgs.Empty);
                App.Call(typeof(HrtProfil2), "AnalyzeMeasurements", d, CurveType.W_Exp__O_const);
                f.Close();
            });
            Assert.Equal(Peldetix.Firmware.WR50.ResWR.MainRes.HRT_Form_lblHrtTitle, title);   // licensed (rent time / simulation)
            Assert.Equal(5, d.Time.Length);
            Assert.True(d.Time.Last() > d.Time.First());
            Assert.True(d.RWindMeas.First() >= d.RWindMeas.Last());                  // cooling
            Assert.True(d.Approx.Valid, d.Approx.strY_t0);
            // the winding temperature measured through the resistance, and extrapolated to switch-off
            float tw0 = d.TempWindMeas.Max();
            Assert.InRange(tw0, 60f, 120f);
            float tApp0 = (float)d.Approx.mmTempApp.MaxVal;
            // the fitted curve follows the measured winding temperatures, and its value at switch-off lies next to them
            for (int i = 0; i < d.Time.Length; i++)
            {
                double fit = d.Approx.curve.Fx(d.Time[i]) + d.TempOil[i];
                Assert.True(Math.Abs(fit - d.TempWindMeas[i]) < 3, "t=" + d.Time[i] + ": " + fit + " vs " + d.TempWindMeas[i]);
            }
            Assert.True(Math.Abs(tApp0 - d.TempWindMeas[0]) < 5f, tApp0 + " vs " + d.TempWindMeas[0]);
        }
    }
}
