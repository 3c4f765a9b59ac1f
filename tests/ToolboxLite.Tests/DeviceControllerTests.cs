/*
 * Checks a device controller, built from the USB device entry found by product string, against a
 * simulated instrument: connecting, status shown by the connect command, closing, new-data export,
 * reading profiles and tracking imports against the device's files. The constructor starts the
 * shared environment and deletes the product's record file, so each test starts without a stored
 * device record. Dispose unplugs the simulator and releases the controller the test assigned, or
 * null if it built none. The "Lite" collection keeps these tests from running in parallel with
 * other classes in that collection.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using Peldetix.DataAdapter;
using Peldetix.Toolbox.Library.Common;
using Peldetix.Toolbox.Lite.Device;
using ToolboxLite.Tests.Sim;
using Xunit;

namespace ToolboxLite.Tests
{
    /// <summary>
    /// 040 DeviceController over a simulated TR Mark III behind the LibUsbDotNet stand-in, as
    /// T-Base Lite joins it: device from the USB handler's list, driver module by product string.
    /// </summary>
    [Collection("Lite")]
    public class DeviceControllerTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new class instance for each test, so each test gets a fresh simulator and
        /// its own recorded command list.
        /// </summary>
        private readonly TrMark3LiteInstrument sim = new TrMark3LiteInstrument();
        private DeviceController controller;

        public DeviceControllerTests()
        {
            Lite.Start();
            // File.Delete does nothing when the file is absent. Deleting it here is what lets the
            // connect test prove that connecting writes the record.
            File.Delete(Path.Combine(Lite.TblFolder, TrMark3LiteInstrument.PRODUCT + ".xml"));
        }

        public void Dispose()
        {
            Lite.Unplug(sim, controller);
        }

        /// <summary>
        /// The simulator has to be plugged first, because the controller is built from the USB
        /// device looked up by product string.
        /// </summary>
        private DeviceController Connect()
        {
            sim.Plug();
            controller = new DeviceController(Lite.UsbDevice(TrMark3LiteInstrument.PRODUCT));
            Lite.Connect(controller);
            return controller;
        }

        [Fact]
        public void Connect_opens_the_driver_of_the_product_over_usb_and_records_the_device()
        {
            Connect();

            Assert.IsAssignableFrom<Peldetix.Device.Driver.TR.ITRAdapter>(controller.Driver);
            // Lite connects without switching the device to remote (SetRemoteOnConnect = false).
            Assert.Equal(new[] { "STOP", "GV 2", "GETLICENSE" }, sim.Commands.Take(3));
            // Fimware is the license flag as the driver names it; the simulator grants it.
            Assert.True(controller.Driver.License.Fimware);
            // The record file was deleted in the constructor, so a fresh record has never imported
            // anything.
            Assert.Equal(DateTime.MinValue, controller.LastImportTime);
            Assert.True(File.Exists(Path.Combine(Lite.TblFolder, TrMark3LiteInstrument.PRODUCT + ".xml")));
        }

        [Fact]
        public void The_connect_button_shows_the_connected_status()
        {
            sim.Plug();
            controller = new DeviceController(Lite.UsbDevice(TrMark3LiteInstrument.PRODUCT));

            // The command runs inside the program context, and connecting completes in the
            // background. The test therefore waits for the controller to stop being busy, and
            // reports the status text if the wait times out.
            Lite.InProgramContext(() => controller.ChangeConnectionStatusCommand.Execute(null));

            Assert.True(Wait.Until(() => !controller.IsBusy && controller.IsConnected), controller.Status);
            Assert.Equal("Connected", controller.Status);
        }

        [Fact]
        public void The_connect_button_on_a_device_without_driver_leaves_it_not_connected()
        {
            // The product string matches no driver module, so connecting has to fail rather than
            // open a driver.
            sim.PlugUsb(5840, 1451, "XY-Meter,4711", "4711");
            controller = new DeviceController(Lite.UsbDevice("XY-Meter,4711"));

            Lite.InProgramContext(() => controller.ChangeConnectionStatusCommand.Execute(null));

            // These states are checked as soon as Execute returns. The failure itself reaches the
            // dispatcher later, which is why only the last check waits.
            Assert.Null(controller.Driver);
            Assert.False(controller.IsBusy);
            Assert.Equal("Not connected", controller.Status);
            // The program's dispatcher shows the reason.
            Assert.True(Wait.Until(() => Lite.Failures.Any(f => f is DeviceException && f.Message == "Driver instance not found")));
        }

        [Fact]
        public void Close_disconnects_the_device()
        {
            Connect();

            Lite.InProgramContext(() => controller.Close());

            // Closing ends with the device receiving "SL". The joined command list is the failure
            // message, so a timeout shows what was actually sent.
            Assert.True(Wait.Until(() => sim.Commands.LastOrDefault() == "SL"), string.Join(" | ", sim.Commands));
            Assert.False(controller.IsConnected);
            Assert.True(Wait.Until(() => controller.Status == "Not connected"), controller.Status);
        }

        [Fact]
        public void New_data_on_the_device_is_exported_and_announced()
        {
            Connect();
            // The event may be raised on another thread, and a BlockingCollection lets the test
            // block until it arrives. The handler is attached before the scan starts so no event
            // is lost.
            var events = new BlockingCollection<NewDataEventArgs>();
            controller.OnNewDataNotification += (s, e) => events.Add(e);
            Lite.StartNewDataScan(controller);

            sim.NewData = true;

            // The test waits up to ten seconds for the first announcement.
            Assert.True(events.TryTake(out var e, 10000), "no new data event");
            Assert.Equal(controller.Driver.DeviceName, e.DeviceName);
            Assert.Equal(TrMark3LiteInstrument.CheckId, e.MeasurementDate);
            // Three XML strings arrive in order: profile, check and then header.
            Assert.Equal(3, e.ProfileXmlData.Length);
            Assert.Contains("<Name>T1</Name>", e.ProfileXmlData[0]);
            Assert.Contains("<TrafoCheck>", e.ProfileXmlData[1]);
            Assert.Contains("<TRHeader>", e.ProfileXmlData[2]);
            // The controller clears the device's new-data flag after exporting. Without this, the
            // next scan would report the same data again.
            Assert.Contains("??NEWDATACLR", sim.Commands);
            // A further 1.5 s with no event shows that the cleared flag stops a repeat.
            Assert.False(events.TryTake(out e, 1500), "the same data announced twice");
        }

        [Fact]
        public void All_profiles_are_read_into_data_sets()
        {
            Connect();

            TrafoProfilStructure ds = controller.GetAllData().Single();

            Assert.Equal("T1", Assert.Single(ds.Profiles.Cast<TrafoProfilStructure.ProfilesRow>()).Name);
            Assert.Equal(TrMark3LiteInstrument.GUID, ds.Profiles[0].Guid);
            Assert.Equal(TrMark3LiteInstrument.CheckId, Assert.Single(ds.TrafoCheck.Cast<TrafoProfilStructure.TrafoCheckRow>()).TrafoCheckId);
            Assert.Equal(TrMark3LiteInstrument.HeaderId, Assert.Single(ds.TRHeader.Cast<TrafoProfilStructure.TRHeaderRow>()).HeaderId);
            // Concatenating the phases of the three result rows gives "ABC" and pins both their
            // count and their order.
            Assert.Equal("ABC", new string(ds.TRResults.Cast<TrafoProfilStructure.TRResultsRow>().Select(r => r.Phase).ToArray()));
            Assert.Equal(10.012f, ds.TRResults[0].RatioMeasValue);
        }

        [Fact]
        public async System.Threading.Tasks.Task All_profiles_are_read_by_the_task_not_by_the_caller()
        {
            Connect();

            var all = await controller.GetAllDataAsync();

            Assert.Contains("DATAEXCHANGEGETTRAFOS 0", sim.Commands);
            Assert.Equal("T1", Assert.Single(all).Profiles[0].Name);
        }

        [Fact]
        public async System.Threading.Tasks.Task Changes_are_found_when_the_device_holds_files_the_import_lacks()
        {
            Connect();
            // Indexes 1 and 2 are used, so the device lists at least three files for the profile.
            string[] files = (await controller.GetFilesAsync(TrMark3LiteInstrument.GUID.ToString())).ToArray();
            var entry = new ImportEntry { ProfileGuid = TrMark3LiteInstrument.GUID, CheckId = TrMark3LiteInstrument.CheckId };
            entry.Files.Add(files[1]);
            controller.DeviceData.ImportedData.Add(entry);

            // The import records only files[1], and the device also holds files[2], so changes are
            // reported. Once files[2] is added the result is false, even though files[0] was never
            // recorded.
            Assert.True(await controller.CheckHasChangesAsync());

            entry.Files.Add(files[2]);
            Assert.False(await controller.CheckHasChangesAsync());
        }

        [Fact]
        public void The_device_record_keeps_imports_and_sync_time_between_sessions()
        {
            var record = new DeviceActivityHandler(TrMark3LiteInstrument.PRODUCT);
            var entry = new ImportEntry { ProfileGuid = 7, CheckId = TrMark3LiteInstrument.CheckId };
            entry.Files.Add("TC_220825-1609H.xml");
            record.ImportedData.Add(entry);
            record.LastSyncTime = new DateTime(2022, 9, 1, 8, 0, 0);
            // A second handler created for the same product reads back what this one wrote, which
            // shows the record survives between sessions.
            record.WriteToFile();

            var next = new DeviceActivityHandler(TrMark3LiteInstrument.PRODUCT);

            Assert.Equal(new DateTime(2022, 9, 1, 8, 0, 0), next.LastSyncTime);
            ImportEntry back = Assert.Single(next.ImportedData);
            Assert.Equal(7, back.ProfileGuid);
            Assert.Equal(new[] { "TC_220825-1609H.xml" }, back.Files);
        }

        [Fact]
        public void An_import_entry_keeps_the_files_of_its_check_and_refuses_mixed_instruments()
        {
            using (var tmp = new TempFolder())
            {
                // The data set is assigned directly to _structure, so Create reads the archive
                // without loading files from the temporary folder.
                var transformer = new Transformer(tmp.Path, "pc", false) { _structure = TrMark3LiteInstrument.Archive() };
                string begin = Transformer.GetTrafoCheckFileNameBegin(TrMark3LiteInstrument.CheckId);

                // Of the three names, only the file that starts with the check's file-name prefix
                // is kept. "Profil.xml" and the file of another check are dropped.
                ImportEntry entry = ImportEntry.Create(transformer, new[] { "Profil.xml", begin + "H.xml", "TC_990101-0000H.xml" });

                Assert.Equal(TrMark3LiteInstrument.GUID, entry.ProfileGuid);
                Assert.Equal(new[] { begin + "H.xml" }, entry.Files);
                Assert.Equal(TrMark3LiteInstrument.HeaderId, entry.LastMeasurement);

                // Adding a WR header to the same check gives it measurements of two instrument
                // kinds. Create then throws even though no file list is given.
                var ds = transformer._structure;
                var wr = ds.WRHeader.NewWRHeaderRow();
                wr.HeaderId = TrMark3LiteInstrument.HeaderId;
                wr.TrafoCheckRow = ds.TrafoCheck[0];
                ds.WRHeader.AddWRHeaderRow(wr);
                Assert.Throws<ToolboxException>(() => ImportEntry.Create(transformer, null));
            }
        }
    }
}
