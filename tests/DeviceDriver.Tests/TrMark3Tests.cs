/*
 * Runs the TR Mark III driver module end to end against TrMark3Instrument on the simulated USB
 * device. It covers the connect handshake, emergency-stop polling, configuration, a three-phase
 * measurement, tap setting, profile and export reads, and the diagnostic line logged at
 * measurement start. The last test checks that a connect fails when the 250 V option reply cannot
 * be read.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Xml.Linq;
using DeviceDriver.Tests.Sim;
using Peldetix.Device.Driver.Common;
using Peldetix.Device.Driver.InformationHandling;
using Peldetix.Device.Driver.Scheduling;
using Peldetix.Device.Driver.TR;
using Xunit;

namespace DeviceDriver.Tests
{
    /// <summary>
    /// 022 TR Mark III through its MEF module, over the LibUsbDotNet stand-in.
    /// </summary>
    public class TrMark3Tests
    {
        /// <summary>
        /// Used both to register the simulated device and to pick the driver module by product
        /// string.
        /// </summary>
        private const string PRODUCT = "TR-Mark III,4711";

        [Fact]
        public void Connect_polls_the_emergency_stop_configures_measures_and_reads_the_database()
        {
            using (var sim = new TrMark3Instrument())
            {
                sim.PlugUsb(5840, 1447, PRODUCT, "4711");
                var driver = (ITRAdapter)Modules.UsbDriver(PRODUCT);
                driver.Connect();

                // Commands are recorded in the driver's own case; the simulator upper-cases them
                // only for matching.
                Assert.Equal(new[] { "STOP", "RM", "GV 2", "GETLICENSE", "xparaget Opt250V", "getemerg" }, sim.Commands);
                // Trace: from "TRMk3,3127,4711" the name joins the first and third fields with a
                // space.
                Assert.Equal("TRMk3 4711", driver.DeviceName);
                // The firmware field 3127 is expected as version 31.27.0.
                Assert.Equal(new Version(31, 27, 0), driver.FirmwareVersion);
                Assert.False(driver.Is250VoltOption);

                var polls = new BlockingCollection<TaskerResultArgs>();
                driver.SafeUnsafeChecker.OnResultReceived += (s, e) => polls.Add(e);
                // Emergency is set before the checker starts, so any poll can see it. Wait.For
                // skips polls whose Result is false.
                sim.Emergency = true;
                driver.SafeUnsafeChecker.Start();
                Wait.For(polls, p => p.Result);
                // Stopping the checker keeps its polls out of the command log that the later
                // assertions, such as the last-command check, rely on.
                driver.SafeUnsafeChecker.Stop();
                Assert.True(driver.IsEmergencyPressed);
                sim.Emergency = false;

                driver.SetConfiguration(new TRConfiguration("IEC", "YN", "yn", "0", "A"));
                Assert.Contains("SETSTD IEC", sim.Commands);
                // Trace: "YN", "yn" and "0" join into "YN:yn-0", followed by the phase and fixed
                // fields.
                Assert.Contains("STT YN:yn-0,A,1,0,1,0", sim.Commands);

                var results = new BlockingCollection<MeasurementResultArgs>();
                var over = new BlockingCollection<EventArgs>();
                driver.OnSendResult += (s, e) => results.Add(e);
                driver.OnMeasurementOver += (s, e) => over.Add(e);
                driver.StartMeasure(TRMeasurementMode.SinglePhaseAll, IntermediateResultDisplay.Hide);
                Wait.For(over, e => true);
                TRMeasurement measurement = driver.GetMeasurementResult<TRMeasurement>();
                // Each phase is filled from its own MH header and result line: PhaseA's ratio
                // comes from MA, PhaseC's current from MC.
                Assert.Equal(10.012f, measurement.PhaseA.Ratio);
                Assert.Equal("B", measurement.PhaseB.Phase);
                Assert.Equal(2.6f, measurement.PhaseC.Current);
                Assert.True(results.Count > 0);

                // Primary is sent as TC0. The simulator answers "TC,0", which the test expects as
                // false.
                Assert.False(driver.SetTap(TRTapSetup.Primary));
                Assert.Equal("TC0", sim.Commands.Last());

                Assert.Equal("T3", XDocument.Parse(driver.GetProfiles()).Root.Element("Profiles").Element("Name").Value);
                XDocument export = XDocument.Parse(driver.ExportData("1661441836"));
                // The header element is in the document's namespace, so the lookup must add it.
                // Exactly one stored header is expected.
                Assert.Single(export.Root.Elements(export.Root.Name.Namespace + "TRHeader"));
                driver.Disconnect();
            }
        }

        /// <summary>
        /// The Toolbox logs every driver diagnostic (AppController: DriverBase.DiagnosticMessage); the
        /// start line names mode and display by their enum value names.
        /// </summary>
        [Fact]
        public void The_start_is_logged_with_the_enum_value_names()
        {
            var log = new ConcurrentQueue<string>();
            EventHandler<DiagnosticEventArgs> logger = (s, e) => log.Enqueue(e.Message);
            using (var sim = new TrMark3Instrument())
            {
                sim.PlugUsb(5840, 1447, PRODUCT, "4711");
                var driver = (ITRAdapter)Modules.UsbDriver(PRODUCT);
                driver.Connect();
                var over = new BlockingCollection<EventArgs>();
                driver.OnMeasurementOver += (s, e) => over.Add(e);
                // DiagnosticMessage is static, so the handler is attached only around the
                // measurement and removed in finally. Otherwise it would keep collecting messages
                // from later tests.
                DriverBase.DiagnosticMessage += logger;
                try
                {
                    driver.StartMeasure(TRMeasurementMode.SinglePhaseAll, IntermediateResultDisplay.Show);
                    Wait.For(over, e => true);
                }
                finally
                {
                    DriverBase.DiagnosticMessage -= logger;
                }

                // The message names mode and display by their enum member names.
                Assert.Contains("Starting measurement, mode SinglePhaseAll, show intermediate results: Show", log);
                driver.Disconnect();
            }
        }

        [Fact]
        public void An_unreadable_250V_option_reply_fails_the_connect()
        {
            // A reply that is not a boolean is expected to raise a CommunicationException wrapping
            // a FormatException, and to leave the driver disconnected.
            using (var sim = new TrMark3Instrument { Option250V = "*1 unkn" })
            {
                sim.PlugUsb(5840, 1447, PRODUCT, "4711");
                var driver = (ITRAdapter)Modules.UsbDriver(PRODUCT);

                var e = Assert.Throws<CommunicationException>(() => driver.Connect());
                Assert.IsType<FormatException>(e.InnerException);
                Assert.False(driver.IsConnected);
            }
        }
    }
}
