using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Peldetix.DataAdapter;
using Peldetix.Firmware;
using Peldetix.Firmware.Capo;
using Peldetix.Firmware.Capo.DataAdapters;
using Peldetix.Firmware.Capo.Drivers.DrvHost;
using Peldetix.Firmware.Capo.MeasurementData.Chart;
using Peldetix.Firmware.Capo.Measurement;
using Peldetix.Firmware.Capo.MeasurementData;
using Peldetix.Firmware.DataAdapters;
using Peldetix.Library.CTD;
using Peldetix.Library.CTD.Devices;
using Xunit;

namespace FirmwareCapo.Tests
{
    public class MeasurementTests
    {
        /// <summary>Start as the operator presses it, then waits for the end of the measurement.</summary>
        internal static void Measure(Main m)
        {
            int stored = DataAdapterMeasurement.GetInstance.GetCAPOResults().Length;
            App.Ui(() => App.Click((System.Windows.Forms.Control)App.Field(m, "btnStart")));
            Assert.True(App.WaitFor(() => m.DC.ActState.isWorking(), 5000), "did not start");
            Assert.True(App.WaitFor(() => !m.DC.ActState.isWorking(), 60000), "did not end");
            // das Ergebnis wird nach dem Ende der Messung gespeichert
            Assert.True(App.WaitFor(() => DataAdapterMeasurement.GetInstance.GetCAPOResults().Length > stored, 10000), "not stored");
            App.Ui(() => 0);
        }

        /// <summary>
        /// Start (voltage, frequency and test mode of the choosers): the single measurement of the simulation (1 nF
        /// class object, about 211 pF) shows on the main screen and is stored as a Capo result of the current
        /// measurement, in its file in the measurement folder, and flagged for the PC (??NEWDATA).
        /// </summary>
        [Fact]
        public void Start_SingleMeasurement_ShownStoredAndFlagged()
        {
            Main m = App.Main;
            DataAdapterMeasurement da = DataAdapterMeasurement.GetInstance;
            var before = da.GetCAPOResults();
            HostDrv.NewResults.ClrData();

            Measure(m);

            // das neu gespeicherte Ergebnis (die Zeilen stehen nach ihrem Schlüssel, nicht nach der Zeit)
            TrafoProfilStructure.CAPOResultRow r = da.GetCAPOResults().Except(before).Single();
            Assert.InRange(r.fCx, 210e-12, 213e-12);
            Assert.Equal(2000f, r.Utest);
            Assert.Equal(50.0, r.Freq, 3);
            Assert.Equal("UST A  ", r.Config);
            Assert.Equal(CapoSweepMode.eCapoSweepMode.single, CapoSweepMode.Parse(r.CAPOHeaderRow.Mode));
            Assert.Contains(r.Cx, File.ReadAllText(da.GetMeasurementFileSRC(r.CAPOHeaderRow)));
            var results = (Peldetix.Controls.CAPO.Main.ucMainResults)App.Field(m, "ucMainResults1");
            Assert.InRange(App.Ui(() => results.LastResult.Cxp), 210e-12f, 213e-12f);
            Assert.True(HostDrv.NewResults.NewData);
            Assert.Equal(da.Profil.Guid, HostDrv.NewResults.Guid);
        }

        /// <summary>
        /// A frequency sweep (sweep list of the frequency chooser) measures once per frequency into a measurement of
        /// its own (mode "f sweep"); its chart plots Cx over the frequencies.
        /// </summary>
        [Fact]
        public void FrequencySweep_OwnMeasurementAndChart()
        {
            Main m = App.Main;
            DataAdapterMeasurement da = DataAdapterMeasurement.GetInstance;
            FreqChanger freq = (FreqChanger)App.Field(m, "chgFreq");
            CapoFrequency old = App.Ui(() => freq.ActualValue);
            try
            {
                App.Ui(() => { freq.ActualValue = new CapoFrequency(new float[] { 45f, 65f }); });
                Measure(m);
            }
            finally
            {
                App.Ui(() => { freq.ActualValue = old; });
            }
            TrafoProfilStructure.CAPOHeaderRow h = da.GetCAPOHeaders().Last();
            Assert.Equal(CapoSweepMode.eCapoSweepMode.fsweep, CapoSweepMode.Parse(h.Mode));
            Assert.Equal(new double[] { 45, 65 }, h.GetCAPOResultRows().Select(r => Math.Round(r.Freq, 3)).ToArray());

            int points = App.Ui(() =>
            {
                using (ShowChart chart = new ShowChart(ShowChart.UnitXAxis.freq, da, h))
                {
                    var c = (Peldetix.Library.CE.Controls.ChartControl.Chart)App.Field(chart, "ChartCx");
                    Assert.Equal("Cx", chart.YAxisCx.Name);
                    Assert.True(c.GetBitmap().Width > 0);
                    var series = (System.Collections.IList)App.Field(c, "seriesContainer");
                    return ((System.Collections.ICollection)series[0]).Count;
                }
            });
            Assert.Equal(2, points);
        }

        /// <summary>
        /// Every measurement of the check stays in the stored files: after a single measurement and a frequency
        /// sweep, the files the next start reads (measurement folder) and the archive copy (Save) hold all results
        /// of the check.
        /// </summary>
        [Fact]
        public void SingleAndSweep_AllResultsKeptInStoredFilesAndArchive()
        {
            Main m = App.Main;
            DataAdapterMeasurement da = DataAdapterMeasurement.GetInstance;
            FreqChanger freq = (FreqChanger)App.Field(m, "chgFreq");
            CapoFrequency old = App.Ui(() => freq.ActualValue);
            App.NewTestObject();
            Measure(m);
            try
            {
                App.Ui(() => { freq.ActualValue = new CapoFrequency(new float[] { 45f, 65f }); });
                Measure(m);
            }
            finally
            {
                App.Ui(() => { freq.ActualValue = old; });
            }
            TrafoProfilStructure.TrafoCheckRow tc = Config.GetInstance.CurrentTrafoCheck;
            int results = tc.GetCAPOHeaderRows().Sum(h => h.GetCAPOResultRows().Length);

            // read as the next start reads the measurement folder
            var next = (DataAdapterMeasurement)Activator.CreateInstance(typeof(DataAdapterMeasurement),
                System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic, null, new object[] { true }, null);
            Assert.Equal(results, next.GetCAPOResults().Length);

            App.Ui(() => { da.Profil.Name = "Sweep 1"; Archive.SaveCurrentTransformer(); });
            Transformer archived = DataAdapterDeviceFast.GetInstance.GetTransformer(da.Profil.Guid).LoadTransformer(false);
            archived.LoadTrafoChecks(true);
            // the files keep the check's time to the second
            Assert.Equal(results, archived.GetCAPOResults().Count(r => r.CAPOHeaderRow.TrafoCheckId.ToString("s") == tc.TrafoCheckId.ToString("s")));
        }

        /// <summary>
        /// A sweep chosen with the frequency chooser (Sweep tab, Select) is stored in capo.cfg, so the next start
        /// measures the sweep again.
        /// </summary>
        [Fact]
        public void FrequencySweepChosen_IsStoredForTheNextStart()
        {
            Main m = App.Main;
            FreqChanger freq = (FreqChanger)App.Field(m, "chgFreq");
            CapoFrequency old = App.Ui(() => freq.ActualValue);
            try
            {
                IAsyncResult r = App.Begin(() => App.Click(freq));
                FreqChangerForm f = App.Dialog<FreqChangerForm>();
                App.Ui(() =>
                {
                    ((System.Windows.Forms.TabControl)App.Field(f, "tabControl1")).SelectedTab = (System.Windows.Forms.TabPage)App.Field(f, "tpgSweep");
                    App.Click(App.Find((System.Windows.Forms.Control)App.Field(f, "FreqSweep"), "btnOk"));
                });
                App.End(r);
                Assert.Contains("ActualTestFreqSweep=11000;17000;27000;41000;51000;61000;97000;155000;249000;400000",
                    File.ReadAllText(Path.Combine(App.FlashDisk, "Config/capo.cfg")));
            }
            finally
            {
                App.Ui(() => { freq.ActualValue = old; });
            }
        }
    }
}
