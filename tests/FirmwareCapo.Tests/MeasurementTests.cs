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
            App.Ui(() => App.Call(m, "btnStart_Click", m, EventArgs.Empty));
            Assert.True(App.WaitFor(() => m.DC.ActState.isWorking(), 5000), "did not start");
            Assert.True(App.WaitFor(() => !m.DC.ActState.isWorking(), 60000), "did not end");
            // das Ergebnis wird nach dem Ende der Messung gespeichert
            Assert.True(App.WaitFor(() => DataAdapterMeasurement.GetInstance.GetCAPOResults().Length > stored, 10000), "not stored");
            App.Ui(() => 0);
        }

        /// <summary>
        /// Start (voltage, frequency and test mode of the choosers): the single measurement of the simulation (1 nF
        /// class object, about 211 pF) shows on the main screen and is stored as a Capo result of the current
        /// measurement, in Measurement.xml, and flagged for the PC (??NEWDATA).
        /// </summary>
        [Fact]
        public void Start_SingleMeasurement_ShownStoredAndFlagged()
        {
            Main m = App.Main;
            DataAdapterMeasurement da = DataAdapterMeasurement.GetInstance;
            int before = da.GetCAPOResults().Length;
            HostDrv.NewResults.ClrData();

            Measure(m);

            TrafoProfilStructure.CAPOResultRow r = da.GetCAPOResults().Last();
            Assert.Equal(before + 1, da.GetCAPOResults().Length);
            Assert.InRange(r.fCx, 210e-12, 213e-12);
            Assert.Equal(2000f, r.Utest);
            Assert.Equal(50.0, r.Freq, 3);
            Assert.Equal("UST A  ", r.Config);
            Assert.Equal(CapoSweepMode.eCapoSweepMode.single, CapoSweepMode.Parse(r.CAPOHeaderRow.Mode));
            Assert.Contains(r.Cx, File.ReadAllText(Path.Combine(App.FlashDisk, @"MEASUREMENT/Measurement.xml")));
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
    }
}
