using System;
using System.Linq;
using System.Reflection;
using Peldetix.DataAdapter;
using Peldetix.Firmware.TR;
using Peldetix.Firmware.TR.LicenseManager;
using Peldetix.Library.CE.LicenseManager;
using Peldetix.Library.TR;
using Xunit;

namespace FirmwareTR.Tests
{
    public class StartupTests
    {
        /// <summary>
        /// Without a measuring board (no COM port answers) and with Simulation=True in Firmware.cfg, the main form
        /// takes the firmware's own simulated device, as Main.OnLoad intends.
        /// </summary>
        [Fact]
        public void WithoutBoard_SimulationConfig_RunsOnDeviceControlSim()
        {
            Main m = App.Main;
            Assert.IsType<DeviceControl_Sim>(m.DC);
            Assert.True(Config.GetInstance.Simulation.Value);
            Assert.Equal(Status.eMajorState.Ready, App.Ui(() => m.DC.State));
        }
    }

    public class LicenceTests
    {
        /// <summary>A made-up licence code is not taken: the rent time stays as it is.</summary>
        [Fact]
        public void WrongLicenceCode_IsRefused()
        {
            short code, days;
            ushort option;
            long kver;
            CheckLicenseResult r = RentTime.GetInstance.CheckLicense("123456789", out code, out days, out option, out kver);
            Assert.NotEqual(CheckLicenseResult.Ok, r);
            Assert.NotEqual(CheckLicenseResult.FullLicense, r);
            Assert.NotEqual(CheckLicenseResult.LicenseExtended, r);
        }

        /// <summary>Without a valid licence a measurement does not start (Go buttons disabled, Start refuses).</summary>
        [Fact]
        public void WithoutLicence_StartIsRefusedAndGoDisabled()
        {
            Main m = App.Main;
            object before = App.Field(m, "_Licensed");
            try
            {
                Exception ex = App.Ui(() =>
                {
                    App.SetField(m, "_Licensed", false);
                    m.RefreshEnable();
                    try { m.Start(Main.eStart.GoABC, 'A'); return null; }
                    catch (Exception e) { return e; }
                });
                Assert.NotNull(ex);
                Assert.Equal("Device Not Licensed", ex.Message);
                Assert.False(App.Ui(() => ((System.Windows.Forms.Button)App.Field(m, "btnGoABC")).Enabled));
                Assert.Equal(Status.eMajorState.Ready, m.DC.State);
            }
            finally
            {
                App.Ui(() => { App.SetField(m, "_Licensed", before); m.RefreshEnable(); });
            }
        }
    }

    public class MeasurementTests
    {
        static void WaitReady(Main m)
        {
            Assert.True(App.WaitFor(() => App.Ui(() => m.DC.State) != Status.eMajorState.Ready, 5000), "did not start");
            Assert.True(App.WaitFor(() => App.Ui(() => m.DC.State) == Status.eMajorState.Ready, 60000), "did not end");
            App.Ui(() => 0);
        }

        /// <summary>Go ABC (Main.Start -> DC.StartPh) measures the three phases; the grid rows get the ratios.</summary>
        [Fact]
        public void GoABC_MeasuresAllPhases()
        {
            Main m = App.Main;
            ArchiveTests.NewYnd(m, "GoTrafo", 1);
            App.Ui(() => { App.Call(m, "SelectMeasurement"); m.Start(Main.eStart.GoABC, 'A'); });
            WaitReady(m);
            TrafoProfilStructure.TRResultsRow[] res = App.Ui(() => m.CurrentResults);
            Assert.Equal(3, res.Length);
            Assert.All(res, r => Assert.True(r.RatioMeasValue > 25f && r.RatioMeasValue < 26f));
            Assert.Equal(new[] { 'A', 'B', 'C' }, res.Select(r => r.Phase).ToArray());
            // the measurement is saved to the SD card as the run ends
            Assert.True(App.WaitFor(() => System.IO.File.ReadAllText(System.IO.Path.Combine(App.SDCard, "MEASUREMENT", "Measurement.xml")).Contains("RatioMeas"), 10000));
        }

        /// <summary>Vector-group detection (Go "VG", phase 'K') takes the group the device reports.</summary>
        [Fact]
        public void GoVG_DetectsTheVectorGroup()
        {
            Main m = App.Main;
            App.Ui(() =>
            {
                Peldetix.Firmware.TR.MeasurementData.Archive.CreateTransformator(true,
                    ProfilTypes.GetTrafoCombination(ProfilTypes.strWindingCombi.Combi_D_yn, DataAdapter.Standards.IEC),
                    ProfilTypes.VoltageType.Voltage_Auto, ProfilTypes.VectorGroups.Ukn, 0, 0, 0, 0,
                    null, null, null, 0, 0, false, -1);
                Peldetix.Firmware.TR.MeasurementData.Archive.AddMeasurement(Config.GetInstance.CurrentTransformer);
                App.Call(m, "SelectMeasurement");
            });
            Assert.True(App.Ui(() => m.CurrentKennzahl.isUnk));
            App.Ui(() => m.Start(Main.eStart.GoVG, 'A'));
            WaitReady(m);
            Assert.True(App.WaitFor(() => !App.Ui(() => m.CurrentKennzahl.isUnk), 5000));
            ProfilTypes.VectorGroups[] possible = ProfilTypes.strWindingCombi.Combi_D_yn.VG;
            Assert.Contains(App.Ui(() => m.CurrentKennzahl), possible);
        }
    }
}
