/*
 * Checks the desktop core's logic outside its windows. The main window's device list follows
 * plugging and unplugging, import archive folders are named from device, time and profile, and the
 * cleaner keeps only one check. The synchronize list adds each check once. Settings are kept in
 * the current user's registry, and the update handler loads its file list from a local HTTP
 * server. Like the device tests, each instance starts the shared environment and deletes the
 * product's record file, and Dispose unplugs the simulator with no controller. Registry tests save
 * the original value and restore it in finally, so the user's settings stay as they were.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using System.Threading;
using Microsoft.Win32;
using Peldetix.DataAdapter;
using Peldetix.Toolbox.Lite.Core;
using Peldetix.Toolbox.Lite.Core.Common;
using Peldetix.Toolbox.Lite.Core.Data;
using ToolboxLite.Tests.Sim;
using Xunit;
using LiteSettings = Peldetix.Toolbox.Lite.Core.Properties.Settings;

namespace ToolboxLite.Tests
{
    /// <summary>
    /// T-Base Lite (049): the plain C# logic of its main window model (device list), the import's
    /// archive naming and cleaner, the settings and the update check. (The imports themselves read
    /// the storage folder through AppController, whose window fields Mono cannot load.)
    /// </summary>
    [Collection("Lite")]
    public class LiteCoreTests : IDisposable
    {
        private readonly TrMark3LiteInstrument sim = new TrMark3LiteInstrument();
        public LiteCoreTests()
        {
            Lite.Start();
            File.Delete(Path.Combine(Lite.TblFolder, TrMark3LiteInstrument.PRODUCT + ".xml"));
        }

        public void Dispose()
        {
            // No test in this class keeps a controller, so null is passed.
            Lite.Unplug(sim, null);
        }

        [Fact]
        public void The_device_list_follows_plugging_and_shows_a_placeholder_when_empty()
        {
            var model = new MainWindowModel();
            // With no device plugged, the list holds exactly one dummy placeholder instead of
            // being empty.
            Assert.True(Assert.Single(model.UsbDeviceCollection).IsDummy);

            sim.Plug();
            // The lambda stores every snapshot in list, so the assertion after the wait reads the
            // same entry that satisfied the condition.
            var list = new Peldetix.Toolbox.Lite.Device.DeviceController[0];
            Assert.True(Wait.Until(() => (list = Wait.Snapshot(model.UsbDeviceCollection)).Length == 1 && !list[0].IsDummy));
            Assert.Equal(TrMark3LiteInstrument.PRODUCT, list[0].Device.Info.ProductString);

            sim.UnplugUsb();
            // After unplugging, the entries become dummies; Assert.Single then confirms that only
            // one placeholder remains.
            Assert.True(Wait.Until(() => Wait.Snapshot(model.UsbDeviceCollection).All(c => c.IsDummy)));
            Assert.Single(model.UsbDeviceCollection);
        }

        [Fact]
        public void Import_archives_are_named_by_device_date_and_profile()
        {
            var date = new DateTime(2022, 8, 25, 16, 9, 17);

            // Spaces and the slash turn into underscores, and the time is written as day, month,
            // year, hours, minutes and seconds joined by underscores. The profile name comes last.
            Assert.Equal("TRMk3_4711_25_08_2022_16_09_17_T1_a_b", Helper.FormatZipFileFolderName("TRMk3 4711", date, "T1 a/b"));
            // The dot in the device name becomes an underscore, and a blank profile name adds no
            // suffix.
            Assert.Equal("WR100_12233_25_08_2022_16_09_17", Helper.FormatZipFileFolderName("WR100.12233", date, " "));
        }

        [Fact]
        public void The_import_keeps_only_the_selected_check_and_its_measurements()
        {
            TrafoProfilStructure ds = TrMark3LiteInstrument.Archive();
            DateTime other = TrMark3LiteInstrument.CheckId.AddDays(1);
            // A second check one day later, with one header and one TR result, gives the cleaner
            // something to drop.
            var check = ds.TrafoCheck.AddTrafoCheckRow(other, ds.Profiles[0], other, "", "", "", "", "");
            var header = ds.TRHeader.AddTRHeaderRow(other.AddMinutes(1), check, other.AddMinutes(1), "TR III", "4711", "8V", "");
            ds.TRResults.AddTRResultsRow(header, ds.VectorGroups[0], ds.SetupTaps[0], ds.SetupTaps[1], 'A', "8V", 1f, 0f, 10f, "", "", "", "", 8f);
            var item = new MeasurementItem(ds) { MeasurementDate = TrMark3LiteInstrument.CheckId };

            TrafoProfilStructure cleaned = TranformerDataSetCleaner.Clean(item);

            Assert.Equal(TrMark3LiteInstrument.CheckId, Assert.Single(cleaned.TrafoCheck.Cast<TrafoProfilStructure.TrafoCheckRow>()).TrafoCheckId);
            Assert.Equal(TrMark3LiteInstrument.HeaderId, Assert.Single(cleaned.TRHeader.Cast<TrafoProfilStructure.TRHeaderRow>()).HeaderId);
            // Only the three results of the selected check survive. The source still has two
            // checks, so Clean leaves its input's checks in place.
            Assert.Equal(3, cleaned.TRResults.Count);
            Assert.Equal(2, ds.TrafoCheck.Count);
        }

        [Fact]
        public void Synchronize_lists_each_check_once_by_its_own_measurements()
        {
            TrafoProfilStructure ds = TrMark3LiteInstrument.Archive();
            var wr = ds.WRHeader.NewWRHeaderRow();
            // The WR header, five minutes after the TR header, is tied to the first check and gets
            // one result row, so that check holds both kinds of measurement.
            wr.HeaderId = wr.Date = TrMark3LiteInstrument.HeaderId.AddMinutes(5);
            wr.TrafoCheckRow = ds.TrafoCheck[0];
            ds.WRHeader.AddWRHeaderRow(wr);
            ds.WRResults.AddWRResultsRow(wr, wr.Date, ds.SetupTaps[0], "", "", 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 1f, "1", 1f, 1f, 1, "A", "");
            var controller = new Peldetix.Toolbox.Lite.Device.DeviceController();
            // The default-constructed controller is given an empty activity record, so no earlier
            // import can hide an item.
            typeof(Peldetix.Toolbox.Lite.Device.DeviceController).GetProperty("DeviceData").SetValue(controller, new Peldetix.Toolbox.Lite.Device.DeviceActivityHandler());
            // GetUninitializedObject skips the view model's constructor. Only the mode and
            // controller fields set by reflection are in place when the private method runs.
            object model = FormatterServices.GetUninitializedObject(typeof(DataImportViewModel));
            typeof(DataImportViewModel).GetField("mode", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(model, DataImportMode.Synchronize);
            typeof(DataImportViewModel).GetField("deviceController", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(model, controller);
            var list = new System.Collections.Generic.List<MeasurementItem>();
            MethodInfo add = typeof(DataImportViewModel).GetMethod("HandleAddItemToList", BindingFlags.Instance | BindingFlags.NonPublic);

            // The first check, with three TR results and one WR result, is added once.
            add.Invoke(model, new object[] { list, new MeasurementItem(ds) { MeasurementDate = TrMark3LiteInstrument.CheckId, TRResultCount = 3, WRResultCount = 1 } });
            Assert.Single(list);

            // A second check with TR data only is judged by its own measurements, not by the WR
            // data of the first check.
            DateTime other = TrMark3LiteInstrument.CheckId.AddDays(1);
            var check = ds.TrafoCheck.AddTrafoCheckRow(other, ds.Profiles[0], other, "", "", "", "", "");
            var header = ds.TRHeader.AddTRHeaderRow(other.AddMinutes(1), check, other.AddMinutes(1), "TR III", "4711", "8V", "");
            ds.TRResults.AddTRResultsRow(header, ds.VectorGroups[0], ds.SetupTaps[0], ds.SetupTaps[1], 'A', "8V", 1f, 0f, 10f, "", "", "", "", 8f);
            add.Invoke(model, new object[] { list, new MeasurementItem(ds) { MeasurementDate = other, TRResultCount = 1 } });
            // The second check counts only its own single TR result and is added as a separate
            // entry.
            Assert.Equal(2, list.Count);
        }

        [Fact]
        public void Dissipation_setting_defaults_to_PF_and_switches_to_tan_delta()
        {
            string saved = Read("Dissipation");
            try
            {
                // The value is cleared so that the constructor has to fall back to its default.
                Lite.SetRegistry("Dissipation", null);
                var settings = new SettingViewModel();

                Assert.True(settings.UsePf);
                // Building the settings model writes the default "PF" back into the registry.
                Assert.Equal("PF", Read("Dissipation"));

                // Setting UseTand clears UsePf and stores "TAND", so the two flags stay exclusive.
                settings.UseTand = true;
                Assert.False(settings.UsePf);
                Assert.Equal("TAND", Read("Dissipation"));
            }
            finally
            {
                Lite.SetRegistry("Dissipation", saved);
            }
        }

        [Fact]
        public void Report_files_default_to_the_reporting_folder_beside_the_program()
        {
            string saved = Read("WindingResistanceReportFile");
            try
            {
                Lite.SetRegistry("WindingResistanceReportFile", null);
                string folder = Path.GetDirectoryName(typeof(MainWindowModel).Assembly.Location);

                // With no stored value, the path is resolved relative to the folder of the
                // assembly that holds MainWindowModel.
                Assert.Equal(Path.Combine(folder, @"Reporting\WRxxReport.rpt"), new SettingViewModel().WrReportFile);
            }
            finally
            {
                Lite.SetRegistry("WindingResistanceReportFile", saved);
            }
        }

        [Fact]
        public async System.Threading.Tasks.Task Update_check_loads_the_file_list_from_the_configured_server()
        {
            using (var server = new SrvXmlServer("<update><version-lite>1.0.0.0</version-lite></update>"))
            {
                // This assigns the global default settings, so the address stays in effect for any
                // later test in the process.
                LiteSettings.Default.UpdateXmlFileAddress = server.Address + "files/srv.xml";
                var handler = new UpdateHandler();

                Assert.True(await handler.LoadOnlineUpdateData());
                // The handler appends a query beginning with "?=" to the configured path, which is
                // why only the start of the request is compared.
                Assert.StartsWith("/files/srv.xml?=", server.LastRequest);
            }

            using (var server = new SrvXmlServer(null))
            {
                LiteSettings.Default.UpdateXmlFileAddress = server.Address + "files/srv.xml";
                var handler = new UpdateHandler();

                // A 404 answer makes the load return false and puts the status code into the error
                // message.
                Assert.False(await handler.LoadOnlineUpdateData());
                Assert.Contains("404", handler.ErrorMessage);
            }
        }

        private static string Read(string name)
        {
            // CreateSubKey opens the key, creating it if needed. A missing value reads back as
            // null.
            using (var key = Registry.CurrentUser.CreateSubKey(Lite.REG_KEY))
            {
                return (string)key.GetValue(name);
            }
        }

        /// <summary>
        /// Update server on 127.0.0.1: answers every request with the given file list, or 404.
        /// </summary>
        private sealed class SrvXmlServer : IDisposable
        {
            private readonly HttpListener listener = new HttpListener();

            public SrvXmlServer(string content)
            {
                // Binding a listener to port 0 makes the system choose a free port. That port is
                // read and the probe is released so the HTTP listener can use it.
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                int port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();

                Address = "http://127.0.0.1:" + port + "/";
                listener.Prefixes.Add(Address);
                listener.Start();
                // The thread is a background thread, so a serving loop that is still running
                // cannot keep the test process alive.
                new Thread(() =>
                {
                    try
                    {
                        while (listener.IsListening)
                        {
                            // GetContext blocks until a request arrives. After the listener is
                            // closed it throws one of the caught exceptions, and the thread then
                            // ends quietly.
                            HttpListenerContext context = listener.GetContext();
                            // RawUrl holds the path and the query string, which the update test
                            // checks.
                            LastRequest = context.Request.RawUrl;
                            if (content == null)
                            {
                                context.Response.StatusCode = 404;
                            }
                            else
                            {
                                byte[] bytes = Encoding.UTF8.GetBytes(content);
                                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                            }

                            // Closing the response sends it. A 404 answer carries no body.
                            context.Response.Close();
                        }
                    }
                    catch (HttpListenerException)
                    {
                    }
                    catch (ObjectDisposedException)
                    {
                    }
                }) { IsBackground = true }.Start();
            }

            public string Address { get; }

            public string LastRequest { get; private set; }

            public void Dispose()
            {
                // Closing the listener stops the loop, because its blocked GetContext call throws.
                listener.Close();
            }
        }
    }
}
