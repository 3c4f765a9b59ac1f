/*
 * Runs the TR Mark II driver module end to end against TrMark2Instrument over a pseudo-terminal
 * serial line. It checks the connect handshake, one measurement, the profile and trafo-check
 * reads, an export and the command sent on disconnect.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Xml.Linq;
using DeviceDriver.Tests.Sim;
using Peldetix.Device.Driver.Common;
using Peldetix.Device.Driver.TR;
using Xunit;

namespace DeviceDriver.Tests
{
    /// <summary>
    /// 021 TR Mark II (serial only) through its MEF module, over a pseudo-terminal.
    /// </summary>
    public class TrMark2Tests
    {
        [Fact]
        public void Connect_measure_and_read_the_profiles_over_the_serial_port()
        {
            using (var sim = new TrMark2Instrument())
            {
                var driver = (ITRAdapter)Modules.SerialDriver("trmk2", sim.OpenSerial());
                driver.Connect();
                // Connect must send exactly these commands, in this order, and nothing else.
                Assert.Equal(new[] { "STOP", "SO   1", "RM", "GV 2", "GS" }, sim.Commands);
                Assert.Equal(4711, driver.DeviceSerial);
                Assert.Equal(new Version(2, 10, 0, 3), driver.FirmwareVersion);
                Assert.Equal(DriverExportType.TRMarkII, driver.ExportType);

                var over = new BlockingCollection<EventArgs>();
                driver.OnMeasurementOver += (s, e) => over.Add(e);
                driver.StartMeasure(TRMeasurementMode.SinglePhaseA, IntermediateResultDisplay.Hide);
                // The result is read only after OnMeasurementOver fires; Wait.For throws if it has
                // not fired within its timeout.
                Wait.For(over, e => true);
                // 10.01 is the ratio of the second MA line, so the test expects the last result
                // line to be the one kept.
                Assert.Equal(10.01f, driver.GetMeasurementResult<TRMeasurement>().PhaseA.Ratio);

                XElement profile = XDocument.Parse(driver.GetProfiles()).Root.Element("Profiles");
                Assert.Equal("T1", profile.Element("Name").Value);
                Assert.Contains("03/15/2023 09:30:00", driver.GetTrafoCheck("0"));

                XDocument export = XDocument.Parse(driver.ExportData("0"));
                // Trace: each ?dm record carries three reading triples and there are two records,
                // so 2 × 3 = 6 TRResults.
                Assert.Equal(6, export.Root.Elements("TRResults").Count());
                Assert.Contains(sim.Commands, c => c.StartsWith("sa2 \"@", StringComparison.Ordinal));
                Assert.Equal("?dm 0", sim.Commands.Last());

                driver.Disconnect();
                // SL is sent without waiting for a reply, so the test polls the command log until
                // it appears.
                Assert.True(Wait.Until(() => sim.Commands.LastOrDefault() == "SL"), string.Join(" | ", sim.Commands));
            }
        }
    }
}
