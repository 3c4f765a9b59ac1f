/*
 * Drives the WRxx USB driver, reached through Modules.UsbDriver, against the WrInstrument
 * simulator, checking it by the command strings the simulator records. Each test plugs the
 * simulator in through Connect and then asserts on the exact order of sim.Commands. It also checks
 * the values and events the driver reports back. The tests cover configuration, measurement,
 * database export, diagnostics logging, demagnetisation, mux relays, the watchdog, firmware update
 * and the locked and timeout failures.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using DeviceDriver.Tests.Sim;
using Peldetix.Device.Driver.Common;
using Peldetix.Device.Driver.InformationHandling;
using Peldetix.Device.Driver.WRxx;
using Xunit;

namespace DeviceDriver.Tests
{
    /// <summary>
    /// 023 WRxx through its MEF module, over the LibUsbDotNet stand-in.
    /// </summary>
    public class WrxxTests
    {
        /// <summary>
        /// Passed both to the simulator when it is plugged in and to the module lookup, so the
        /// driver found is the one for the plugged device.
        /// </summary>
        private const string PRODUCT = "WR100,12233";

        /// <summary>
        /// Plugs the simulator in before the driver lookup, then connects; every test starts its
        /// command assertions from the handshake this sends.
        /// </summary>
        private static IWRxxAdapter Connect(WrInstrument sim)
        {
            sim.PlugUsb(5840, 1448, PRODUCT, "12233");
            var driver = (IWRxxAdapter)Modules.UsbDriver(PRODUCT);
            driver.Connect();
            return driver;
        }

        [Fact]
        public void Connect_configure_measure_and_read_the_database()
        {
            using (var sim = new WrInstrument())
            {
                IWRxxAdapter driver = Connect(sim);
                // Connecting sends exactly these six commands in this order; later assertions skip
                // them by count.
                Assert.Equal(new[] { "SETLOCAL 0", "SETREMOTE 1", "?SIVER", "?CHANNELS", "GETLICENSE", "SETWD 0" }, sim.Commands);
                Assert.Equal(WRDeviceType.WR100, driver.DeviceType);
                Assert.Equal(3, driver.Channels);
                Assert.Equal(100f, driver.MaximumRangeValue);

                var config = new WRxxConfiguration();
                config.SetCurrentRange(5);
                config.SetTemperatureCorrection(WRxxMaterial.Cu, null, 75, true, false, false, null);
                config.SetMeasurementMode('S');
                config.SetAutoStop(WRxxAutoStopTime.t_5s, WRxxAutoStopR.Percent_0_10, WRxxQualityAssistantMode.ON);
                config.SetLenghtCorrection(false, WRxxLenghtCorrectionUnit.None, 0);
                driver.SetConfiguration(config);
                // Each setter adds one command, so the six connect commands are skipped and the
                // remaining six must match one for one.
                Assert.Equal(new[] { "SETIR 5", "SETTC Cu,75,T1", "SETMODE S", "SETMODE T,1,10", "SETMODE Q,0,1,1", "SETLENCORR False,0,0" }, sim.Commands.Skip(6));
                // The driver keeps the configuration object it was given instead of a copy.
                Assert.Same(config, driver.GetConfiguration<WRxxConfiguration>());

                // Thread-safe collections let the test block in Wait.For until the driver raises
                // its events.
                var results = new BlockingCollection<MeasurementResultArgs>();
                var over = new BlockingCollection<EventArgs>();
                driver.OnSendResult += (s, e) => results.Add(e);
                driver.OnMeasurementOver += (s, e) => over.Add(e);
                driver.StartMeasure(WRxxMeasurementMode.SendResult, IntermediateResultDisplay.Show);
                Wait.For(over, e => true);
                // the measurement is over when the device leaves Measuring (here into Discharge)
                Assert.Equal(WRxxMeasurementStatus.Discharge, ((WRxxMeasurement)results.Last().Result).Status);
                // Starting in SendResult mode is the last command the driver sends before the
                // measurement ends.
                Assert.Equal("CSTARTRES", sim.Commands.Last());
                // The last result carries Discharge, so the measured values are taken from a
                // result still in the Measuring state.
                var measurement = (WRxxMeasurement)Wait.For(results, r => ((WRxxMeasurement)r.Result).Status == WRxxMeasurementStatus.Measuring).Result;
                Assert.Equal(0.0012345f, measurement.R1_Unformatted);
                Assert.Equal(WRxxMeasurementQuality.Good, measurement.Quality_1);
                driver.StopMeasure();
                // After StopMeasure the current measurement reports Off.
                Assert.Equal(WRxxMeasurementStatus.Off, driver.GetCurrentMeasurement().Status);

                Assert.Equal("W1", XDocument.Parse(driver.GetProfiles()).Root.Element("Profiles").Element("Name").Value);
                // The export is an XML document whose root holds exactly one WRHeader in the
                // root's namespace.
                XDocument export = XDocument.Parse(driver.ExportData("4711"));
                Assert.Single(export.Root.Elements(export.Root.Name.Namespace + "WRHeader"));
                string profileId, checkId;
                // The check id reported here, 42, reappears in the GETXML command checked below.
                Assert.True(driver.CheckNewData(out profileId, out checkId));
                Assert.Equal("42", checkId);
                Assert.Equal(3, driver.ExportCurrentProfileData().Count());
                Assert.Contains("DATAEXCHANGE GETXML,2,0,TrafoCheck,42", sim.Commands);
                driver.Disconnect();
                // Disconnect ends with the same SETLOCAL 0 command that opened the handshake.
                Assert.Equal("SETLOCAL 0", sim.Commands.Last());
            }
        }

        /// <summary>
        /// What the Toolbox log writes for a WR: the driver's diagnostics (device type, start) and the
        /// configuration the profile module logs (WrAtosControlBase.ConfigurationsAreEqual) name the
        /// values by their enum value names.
        /// </summary>
        [Fact]
        public void The_log_names_type_configuration_and_start_by_their_enum_values()
        {
            // Diagnostic messages are collected in a concurrent queue, since the handler is called
            // from the driver's code, not from the test.
            var log = new ConcurrentQueue<string>();
            EventHandler<DiagnosticEventArgs> logger = (s, e) => log.Enqueue(e.Message);
            // DiagnosticMessage is static, so the handler is removed in finally; otherwise it
            // would keep receiving messages from later tests.
            DriverBase.DiagnosticMessage += logger;
            try
            {
                // The simulator is named WR20, yet the log is expected to name the device type
                // WRunknown.
                using (var sim = new WrInstrument { Name = "WR20" })
                {
                    IWRxxAdapter driver = Connect(sim);
                    var config = new WRxxConfiguration();
                    config.SetCurrentRange(5);
                    config.SetTemperatureCorrection(WRxxMaterial.Cu, null, 75, true, false, false, null);
                    config.SetMeasurementMode('S');
                    config.SetAutoStop(WRxxAutoStopTime.t_5s, WRxxAutoStopR.Percent_0_20, WRxxQualityAssistantMode.OFF);
                    config.SetLenghtCorrection(true, WRxxLenghtCorrectionUnit.Ohm_1m, 10);
                    driver.SetConfiguration(config);
                    // ToString of the stored configuration writes each setting under its enum
                    // value name, e.g. t_5s and Ohm_1m.
                    string text = driver.GetConfiguration<WRxxConfiguration>().ToString();
                    Assert.Contains("Auto stop time: t_5s", text);
                    Assert.Contains("Auto stop R: Percent_0_20", text);
                    Assert.Contains("Quality assistent mode: OFF", text);
                    Assert.Contains("Lenght correction: Ohm_1m", text);

                    var over = new BlockingCollection<EventArgs>();
                    driver.OnMeasurementOver += (s, e) => over.Add(e);
                    driver.StartMeasure(WRxxMeasurementMode.SendResult, IntermediateResultDisplay.Show);
                    Wait.For(over, e => true);
                    driver.Disconnect();
                }
            }
            finally
            {
                DriverBase.DiagnosticMessage -= logger;
            }

            // Checked after the simulator is disposed, so every message up to the disconnect has
            // been queued.
            Assert.Contains("Set device type: WRunknown", log);
            Assert.Contains("Starting measurement, mode SendResult, show intermediate results: Show", log);
        }

        [Fact]
        public void Demag_mux_relays_channels_timer_and_watchdog()
        {
            using (var sim = new WrInstrument())
            {
                IWRxxAdapter driver = Connect(sim);
                var demag = new BlockingCollection<WRxxDemagResultArgs>();
                driver.DemagResultReceived += (s, e) => demag.Add(e);

                driver.Demag(5f);
                // The first demag result reports the Demag state; the test then waits for the one
                // with IsRunning false, which carries the final text.
                Assert.Equal(WRxxDemagState.Demag, Wait.For(demag, d => true).Status);
                Assert.Equal("Rs=OK", Wait.For(demag, d => !d.IsRunning).DemagResult);
                Assert.Equal(WRxxDemagResult.OK, driver.GetDemagResult().Result);

                var muxes = driver.GetCompleteMuxInfos();
                // The mux infos are keyed by a letter; the simulator reports one mux, A, on
                // channel 1.
                MuxInfo mux = muxes['A'];
                Assert.Single(muxes);
                Assert.Equal(1, mux.Channel);
                Assert.True(driver.GetRelay(mux, WRxxMuxRelays.Relay12));
                Assert.False(driver.GetRelay(mux, WRxxMuxRelays.Relay11));
                driver.SetRelay(mux, WRxxMuxRelays.Relay11, true);
                // Switching a relay sends one SETMUX command for that mux.
                Assert.Equal("SETMUX A,M11,100000", sim.Commands.Last());

                Assert.True(driver.SetChannelOn(2));
                Assert.True(driver.SetCaption(2, "Phase B"));
                Assert.True(driver.StartTimer());
                // Skip by Count - 3 keeps only the last three commands, one per call above.
                Assert.Equal(new[] { "SETCH 2, True", "SETCAPTION 2,Phase B", "Timer True" }, sim.Commands.Skip(sim.Commands.Count - 3));

                Assert.True(driver.SetWatchDog(1));
                driver.StartKeepAliveService();
                // Waits at most 5000 ms for the keep-alive service to send RESETWD; the Contains
                // assertion below fails if it never came.
                SpinWait.SpinUntil(() => sim.Commands.Contains("RESETWD"), 5000);
                driver.StopKeepAliveService();
                Assert.Contains("SETWD 1", sim.Commands);
                Assert.Contains("RESETWD", sim.Commands);
                driver.Disconnect();
            }
        }

        [Fact]
        public void A_firmware_update_sends_every_file_of_the_zip_and_reboots()
        {
            string file = Path.Combine(Path.GetTempPath(), "Peldetix.Firmware.WR5012.Update.3.3.0.0.zip");
            // ZipArchiveMode.Create fails if the file already exists, so a leftover from an
            // earlier run is removed first.
            File.Delete(file);
            using (ZipArchive zip = ZipFile.Open(file, ZipArchiveMode.Create))
            {
                using (var w = new StreamWriter(zip.CreateEntry("wr50.exe").Open()))
                {
                    // A StreamWriter writes UTF-8 by default, so 1500 'x' characters become 1500
                    // bytes in the entry.
                    w.Write(new string('x', 1500));
                }

                using (var w = new StreamWriter(zip.CreateEntry("update.txt").Open()))
                {
                    w.Write("3.3.0.0");
                }
            }

            using (var sim = new WrInstrument())
            {
                IWRxxAdapter driver = Connect(sim);
                // The archive is found by searching the temp folder it was written to.
                Assert.Equal(file, driver.LocateFirmwareUpdateArchive(Path.GetTempPath()));

                Assert.True(driver.StartFirmwareUpdate(file));
                // Each zip entry is stored on the device under \Storage\WR50_update with its own
                // name and unchanged content.
                Assert.Equal(1500, sim.Files[@"\Storage\WR50_update\wr50.exe"].Length);
                Assert.Equal("3.3.0.0", System.Text.Encoding.ASCII.GetString(sim.Files[@"\Storage\WR50_update\update.txt"]));
                Assert.Contains("REBOOT 1000", sim.Commands);
                // The update ends with a reboot command, after which the driver reports itself
                // disconnected.
                Assert.False(driver.IsConnected);
            }

            // Deleted outside the using block, after the test's use of the archive is over.
            File.Delete(file);
        }

        [Fact]
        public void A_locked_device_refuses_the_measurement_and_an_unanswered_demag_fails()
        {
            // Locked makes the simulator refuse a measurement, and AnswerDemag false makes it
            // never reply to demag.
            using (var sim = new WrInstrument { Locked = true, AnswerDemag = false })
            {
                IWRxxAdapter driver = Connect(sim);

                var locked = Assert.Throws<DeviceLockedException>(() => driver.StartMeasure(WRxxMeasurementMode.NoResult, IntermediateResultDisplay.Show));
                // The exception message names the instrument holding the lock.
                Assert.Equal("WR locked by WR2", locked.Message);

                var demag = Assert.Throws<ExecutionException>(() => driver.Demag(5f));
                // An unanswered demag surfaces as an ExecutionException carrying the timeout
                // status code.
                Assert.Equal(ExecutionData.TimeoutStatusCode, demag.StatusCode);
                driver.Disconnect();
            }
        }
    }
}
