/*
 * Drives the CTxx driver module end to end against a simulated instrument on a pseudo-terminal.
 * The test connects and identifies the device, configures and starts a turn-ratio measurement,
 * waits for the result and end events, reads profiles and export data, then disconnects. Results
 * and end signals are collected in blocking collections and awaited with Wait.For, so the test
 * blocks until the driver raises them.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Xml.Linq;
using DeviceDriver.Tests.Sim;
using Peldetix.Device.Driver.Common;
using Peldetix.Device.Driver.CTxx;
using Xunit;

namespace DeviceDriver.Tests
{
    /// <summary>
    /// 019 CTxx through its MEF module, over a serial line (pseudo-terminal).
    /// </summary>
    public class CTxxTests
    {
        [Fact]
        public void Connect_configure_measure_and_read_the_database_over_the_serial_port()
        {
            using (var sim = new CapoInstrument("CTT1", "CTHeader") { Version = "0.5.1.0", Result = "TR,S1-S2,0,0,100.0,0.5,1.0,0" })
            {
                var driver = (ICTxxAdapter)Modules.SerialDriver("ctxx", sim.OpenSerial());
                var results = new BlockingCollection<MeasurementResultArgs>();
                var over = new BlockingCollection<EventArgs>();
                // The handlers are attached before Connect and StartMeasure, so no event raised
                // during the run goes unobserved.
                driver.OnSendResult += (s, e) => results.Add(e);
                driver.OnMeasurementOver += (s, e) => over.Add(e);

                driver.Connect();
                Assert.True(driver.IsSerialConnected);
                Assert.Equal("CTT1 12345", driver.DeviceName);
                Assert.Equal(new Version(0, 5, 1, 0), driver.FirmwareVersion);

                driver.SetConfiguration(new CTxxConfiguration(CTxxConfiguration.eMeasureType.TR) { UTest = "100V" });
                driver.StartMeasure(CTxxMeasurementMode.none, IntermediateResultDisplay.Show);
                var result = (CTxxMeasurement)Wait.For(results, r => true).Result;
                Wait.For(over, e => true);
                Assert.Equal(100.0, result.TR.Value, 6);
                // The configured type and voltage must appear in the MU command sent to the
                // instrument.
                Assert.Contains("MU T=TR,U=100V,M=S,X=X1-X2", sim.Commands);

                Assert.Equal("T1", XDocument.Parse(driver.GetProfiles()).Root.Element("Profiles").Element("Name").Value);
                XDocument export = XDocument.Parse(driver.ExportData("1661441836"));
                // CTHeader is looked up in the root's own namespace; a name without that namespace
                // would match no element.
                Assert.Equal(2, export.Root.Elements(export.Root.Name.Namespace + "CTHeader").Count());

                driver.Disconnect();
                // Disconnect must end with SL being sent; if the wait fails, the message lists
                // every command seen.
                Assert.True(Wait.Until(() => sim.Commands.LastOrDefault() == "SL"), string.Join(" | ", sim.Commands));
                Assert.False(driver.IsSerialConnected);
            }
        }
    }
}
