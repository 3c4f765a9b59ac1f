/*
 * Runs the CAPO driver against the CapoInstrument simulator. Connect plugs in the simulated USB
 * device with the PRODUCT string, fetches the matching driver through Modules and connects it.
 * From then on, sim.Commands records each command the device got, in order. Driver events are
 * collected into BlockingCollection instances and awaited with Wait.For or Wait.Until, so
 * asynchronous replies are checked without fixed sleeps. Tests with a connected driver end with
 * Disconnect or Dispose inside the simulator's using block.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using DeviceDriver.Tests.Sim;
using Peldetix.Device.Driver.CAPO;
using Peldetix.Device.Driver.Common;
using Peldetix.Device.Driver.InformationHandling;
using Xunit;

namespace DeviceDriver.Tests
{
    /// <summary>
    /// 018 Capo through its MEF module, over the LibUsbDotNet stand-in.
    /// </summary>
    public class CapoTests
    {
        /// <summary>
        /// The same string identifies the plugged device and selects its driver, so both must
        /// match.
        /// </summary>
        private const string PRODUCT = "CAPO25,12345";

        /// <summary>
        /// The device is plugged in first, and UsbDriver is then given its product string.
        /// </summary>
        private static ICapoAdapter Connect(CapoInstrument sim)
        {
            sim.PlugUsb(5840, 1449, PRODUCT, "12345");
            var driver = (ICapoAdapter)Modules.UsbDriver(PRODUCT);
            driver.Connect();
            return driver;
        }

        [Fact]
        public void Connect_identifies_the_device_and_the_status_poll_reports_its_state()
        {
            using (var sim = new CapoInstrument())
            {
                ICapoAdapter driver = Connect(sim);
                var messages = new BlockingCollection<DeviceMessageEventArgs>();
                driver.OnDeviceMessage += (s, e) => messages.Add(e);

                Assert.True(driver.IsUsbConnected);
                // Connecting sends exactly these four commands in this order; any extra command
                // fails the equality.
                Assert.Equal(new[] { "STOP", "RM", "GV 2", "GETLICENSE" }, sim.Commands);
                Assert.Equal("CAPO 12345", driver.DeviceName);
                Assert.Equal(new Version(0, 8, 1, 2), driver.FirmwareVersion);
                Assert.True(driver.License.Fimware);
                // While connected, the connection manager holds the device. After Disconnect, a
                // freshly opened handle to it counts as free again.
                Assert.False(ConnectionManager.Instance.IsFree(driver.UsbDevice));

                driver.StatusChecker.Start();
                // The poll is stopped once the message with code 90 arrives. The state text and
                // flags are checked afterwards.
                DeviceMessageEventArgs status = Wait.For(messages, m => m.Code == 90);
                driver.StatusChecker.Stop();
                Assert.Equal("Idle", status.Message);
                Assert.True(driver.IsHVLoopOpen);
                Assert.False(driver.IsEmergencyPressed);

                driver.Disconnect();
                // SL may arrive after Disconnect returns, so the test polls until it is the last
                // command. On failure, the message lists all commands.
                Assert.True(Wait.Until(() => sim.Commands.LastOrDefault() == "SL"), string.Join(" | ", sim.Commands));
                Assert.False(driver.IsConnected);
                Assert.True(ConnectionManager.Instance.IsFree(Modules.OpenUsb(PRODUCT)));
            }
        }

        [Fact]
        public void Raw_commands_help_and_configuration_as_the_driver_test_console_uses_them()
        {
            using (var sim = new CapoInstrument())
            {
                ICapoAdapter driver = Connect(sim);
                var lines = new BlockingCollection<ExecutionData>();
                driver.OnSendExecutionData += (s, e) => lines.Add(e.Data);

                driver.Send("?S");
                // The raw answer arrives as an event, and the wait ends on the first line starting
                // with STAT.
                Wait.For(lines, l => l.Answer.StartsWith("STAT", StringComparison.Ordinal));
                Assert.Equal(3, driver.GetHelp().MultipleAnswerList.Count);
                Assert.Equal("SCONF", driver.CommandCollection["SET_CONFIG"]);

                var config = new CapoConfiguration { Utest_V = "2000", Freq = "60" };
                driver.SetConfiguration(config);
                // The configuration is kept by reference, not copied.
                Assert.Same(config, driver.GetConfiguration<ConfigurationBase>());
                driver.Disconnect();
            }
        }

        [Fact]
        public void A_configuration_reads_its_command_string_and_writes_it_back()
        {
            // The unit kV after 10.5 is dropped on reading, so ToCmdString writes U=10.5. Fields
            // left unset, as in the second check, are not written at all.
            var config = CapoConfiguration.Create("U=10.5kV,F=50,T=CX,M=S");
            Assert.Equal("10.5", config.Utest_V);
            Assert.Equal("50", config.Freq);
            Assert.Equal("CX", config.TestMode);
            Assert.Equal("U=10.5,F=50,T=CX,M=S", config.ToCmdString());
            Assert.Equal("T=CX", new CapoConfiguration { TestMode = "CX" }.ToCmdString());
        }

        [Fact]
        public void A_configured_measurement_reports_its_result()
        {
            using (var sim = new CapoInstrument())
            {
                ICapoAdapter driver = Connect(sim);
                var results = new BlockingCollection<MeasurementResultArgs>();
                var over = new BlockingCollection<EventArgs>();
                driver.OnSendResult += (s, e) => results.Add(e);
                driver.OnMeasurementOver += (s, e) => over.Add(e);

                driver.SetConfiguration(new CapoConfiguration { Utest_V = "10000", Freq = "50", TestMode = "CX", MeasureMode = "S" });
                driver.StartMeasure(CapoMeasurementModeDummyEnum.none, IntermediateResultDisplay.Show);
                var result = (CapoMeasurement)Wait.For(results, r => true).Result;
                Wait.For(over, e => true);

                // The configuration goes out after SCONF, and starting the measurement sends the
                // same field string after MU.
                Assert.Contains("SCONF U=10000,F=50,T=CX,M=S", sim.Commands);
                Assert.Contains("MU U=10000,F=50,T=CX,M=S", sim.Commands);
                // Compared to 15 and 6 decimal places, which is enough to pin down 1.234E-09 and
                // 0.00321.
                Assert.Equal(1.234E-09, result.Cxp.Value, 15);
                Assert.Equal(0.00321, result.Tand.Value, 6);
                // The last result is the same object that came with the event.
                Assert.Same(result, driver.GetMeasurementResult<CapoMeasurement>());
                driver.Disconnect();
            }
        }

        [Fact]
        public void The_device_database_is_read_exported_imported_and_deleted()
        {
            using (var sim = new CapoInstrument())
            {
                ICapoAdapter driver = Connect(sim);

                Assert.Equal("T1", XDocument.Parse(driver.GetProfiles()).Root.Element("Profiles").Element("Name").Value);
                Assert.Contains("<CAPOResult>", driver.GetResults("1661441836", "2022-08-25 16:09:17"));
                // The date "2022-08-25 16:09:17" goes out as '2022-08-25T16:09:17.0000000', quoted
                // and joined to the column name with _=_.
                Assert.Contains("DATAEXCHANGEGETDATA 0,1661441836,CapoResult,HeaderId_=_'2022-08-25T16:09:17.0000000'", sim.Commands);
                Assert.Equal(2, driver.GetFiles("1661441836").Count());

                // one merged document; the repeated measurement is dropped
                XDocument export = XDocument.Parse(driver.ExportData("1661441836"));
                XNamespace ns = export.Root.Name.Namespace;
                // Single: the merged export has one header and one profile element, although two
                // files exist for this profile.
                Assert.Single(export.Root.Elements(ns + "CAPOHeader"));
                Assert.Single(export.Root.Elements(ns + "Profiles"));

                string[] current = driver.ExportCurrentProfileData().ToArray();
                // Three documents for the current profile. The request for CapoHeader carries the
                // GUID and timestamp shown in the expected command.
                Assert.Equal(3, current.Length);
                Assert.Contains("DATAEXCHANGEGETXML,0,0F8FAD5B-D9CB-469F-A165-70867728950E,CapoHeader,2022-08-25T16:09:00.0000000", sim.Commands);

                Assert.True(driver.ImportData(new[] { "DATAEXCHANGEPUTXML Profiles,<Profiles/>" }));
                // A successful import ends with the load command.
                Assert.Equal("DATAEXCHANGELOADPROFIL,0", sim.Commands.Last());
                Assert.True(driver.DeleteProfile("1661441836"));
                Assert.True(driver.DeleteTrafoCheck("1661441836", "2022-08-25 16:09:17"));
                // Deleting a check converts its date the same way as reading its results does.
                Assert.Equal("DATAEXCHANGEDELETE 0,1661441836,TrafoCheck,TrafoCheckId_=_'2022-08-25T16:09:17.0000000'", sim.Commands.Last());
                driver.Disconnect();
            }
        }

        [Fact]
        public void New_data_is_reported_once_and_its_flag_cleared()
        {
            using (var sim = new CapoInstrument { NewData = true })
            {
                ICapoAdapter driver = Connect(sim);
                string profileId, checkId;

                // The first check returns the profile id and clears the device flag with
                // ??NEWDATACLR, so the second check finds nothing.
                Assert.True(driver.CheckNewData(out profileId, out checkId));
                Assert.Equal("1661441836", profileId);
                Assert.Equal("??NEWDATACLR", sim.Commands.Last());
                Assert.False(driver.CheckNewData(out profileId, out checkId));
                driver.Disconnect();
            }
        }

        [Fact]
        public void A_firmware_update_transfers_the_file_unzips_it_and_disconnects()
        {
            // The local archive is named with "Capo", while the device below receives the name
            // with "CAPO".
            string file = Path.Combine(Path.GetTempPath(), "Peldetix.Firmware.Capo.Update.0.9.0.1.zip");
            // 2500 bytes from a Random with a fixed seed are the same on every run.
            var content = new byte[2500];
            new Random(1).NextBytes(content);
            File.WriteAllBytes(file, content);
            using (var sim = new CapoInstrument())
            {
                ICapoAdapter driver = Connect(sim);
                var status = new BlockingCollection<FirmwareUpdateStatusEventArgs>();
                driver.OnFirmwareUpdateStatus += (s, e) => status.Add(e);

                Assert.Equal(file, driver.LocateFirmwareUpdateArchive(Path.GetTempPath()));
                // the driver waits up to five minutes for the device's reboot message
                Task<bool> update = Task.Run(() => driver.StartFirmwareUpdate(file));
                Assert.True(update.Wait(10000), "no reboot message");
                Assert.True(update.Result);

                Assert.Equal("Peldetix.Firmware.CAPO.Update.0.9.0.1.zip", sim.ReceivedFileName);
                Assert.Equal(content, sim.ReceivedFile);
                Assert.Contains("UNZIPFU Peldetix.Firmware.CAPO.Update.0.9.0.1.zip", sim.Commands);
                Assert.Contains(status, s => s.Message.Contains("Rebooting"));
                // After the update the driver ends the connection itself.
                Assert.False(driver.IsConnected);
            }

            File.Delete(file);
        }

        [Fact]
        public void An_unplugged_device_disconnects_the_driver_and_is_reconnected_when_plugged_in_again()
        {
            using (var sim = new CapoInstrument())
            {
                ICapoAdapter driver = Connect(sim);
                try
                {
                    var changes = new BlockingCollection<bool>();
                    driver.ConnectionChanged += (s, e) => changes.Add(e.IsConnected);
                    // Both are switched on before the unplug, so that the unplug and replug below
                    // are observed.
                    driver.UsbWatcherEnabled = true;
                    driver.USBAutoReconnect = true;

                    sim.UnplugUsb();
                    // The first change reports false (disconnected), and the next one, after the
                    // replug, reports true.
                    Assert.False(Wait.For(changes, c => true));
                    Assert.False(driver.IsConnected);

                    sim.ReplugUsb();
                    Assert.True(Wait.For(changes, c => true));
                    Assert.True(driver.IsUsbConnected);
                    // Reconnecting repeats the connect sequence, so its last command, GETLICENSE,
                    // is the last one seen.
                    Assert.Equal("GETLICENSE", sim.Commands.Last());
                }
                finally
                {
                    // Disposed in finally so the driver is released even when an assertion fails.
                    driver.Dispose();
                }
            }
        }

        [Fact]
        public void A_missing_or_foreign_device_is_refused()
        {
            // With no device plugged in, the driver is taken by its name and set to USB mode, and
            // Connect then fails with the message checked.
            var none = (ICapoAdapter)Modules.Driver("capo");
            none.SetUsbCommunicationMode();
            Assert.Equal("USB device not found", Assert.Throws<CommunicationException>(() => none.Connect()).Message);

            // A simulator built with "CTT1" plugs in under the same ids but is refused: the driver
            // sends GV 2 five times, then throws and stays disconnected.
            using (var sim = new CapoInstrument("CTT1"))
            {
                sim.PlugUsb(5840, 1449, PRODUCT, "12345");
                var driver = (ICapoAdapter)Modules.UsbDriver(PRODUCT);

                var e = Assert.Throws<CommunicationException>(() => driver.Connect());
                Assert.Equal("Device not responding as expected. Communication error", e.Message);
                Assert.Equal(5, sim.Commands.Count(c => c == "GV 2"));
                Assert.False(driver.IsConnected);
            }
        }
    }
}
