/*
 * Unit tests for the toolbox library, one class per area. They cover result calculations and
 * terminal-name factories, a database bulk save and a migration rollback, and the Excel writer,
 * whose output is read back as Open XML parts from its zip package. They also cover command-line
 * parsing and add-in dispatch in DeviceBase, export format lookup, messaging and the dispatcher,
 * profile XML collection, assembly lookup, and the read loop of the ActiveSync TCP server.
 * Non-public members (DbMigration.Operations, the ActiveSyncTcpServer type) are reached by
 * reflection. Nested test classes record what DeviceBase does with them in static fields, and the
 * tests that create temp files or folders delete them in Dispose.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Model;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using GalaSoft.MvvmLight.Messaging;
using Peldetix.Toolbox.Database.Entities;
using Peldetix.Toolbox.Library;
using Peldetix.Toolbox.Library.AddIn;
using Peldetix.Toolbox.Library.Data;
using Peldetix.Toolbox.Library.Device;
using Peldetix.Toolbox.Library.Helpers;
using Peldetix.Toolbox.Library.MVVM;
using Peldetix.Toolbox.Library.MVVM.CommonMessages;
using Peldetix.Toolbox.Library.MVVM.Extended;
using Xunit;
using static Peldetix.DataAdapter.DataAdapter;

namespace ToolboxLibrary.Tests
{
    /// <summary>
    /// Checks the values that result records derive from the raw arguments passed to their
    /// constructors.
    /// </summary>
    public class ResultCalculationTests
    {
        [Fact]
        public void TrResultCalculatedComparesRatedAndMeasuredTurnRatio()
        {
            // 110 kV / 20 kV with a vector-group factor of 2 gives a rated turn ratio of 2.75
            var good = new TrResultCalculated(1, 2, "A", "10V", 0.01f, 0.1f, 110000f, "Tap 1", 20000f, "Tap 2", 2f, 2.75f, "2.750", "10mA", "0.1", 10f, 0.5f, 2);
            Assert.Equal(2.75f, good.TurnRatioRatedValue.Value, 3);
            // U1_kV is the 110000 V argument scaled to kilovolts.
            Assert.Equal(110f, good.U1_kV.Value, 3);
            // The measured ratio of 2.75 equals the rated ratio, so the result passes.
            Assert.True(good.Pass);
            // The last constructor argument picks the winding expression: 2 gives "Sec", and
            // below, 1 gives "1.".
            Assert.Equal("Sec", good.WSExpression);

            // A measured ratio of 2.9 against the same rated 2.75 fails.
            var bad = new TrResultCalculated(1, 3, "A", "10V", 0.01f, 0.1f, 110000f, "Tap 1", 20000f, "Tap 2", 2f, 2.9f, "2.900", "10mA", "0.1", 10f, 0.5f, 1);
            Assert.False(bad.Pass);
            Assert.Equal("1.", bad.WSExpression);

            // a missing measurement gives no actual ratio and does not pass
            var empty = new TrResultCalculated(1, 4, "A", "10V", null, null, 110000f, "Tap 1", 20000f, "Tap 2", 2f, null, null, null, null, null, 0.5f, 3);
            // A missing measurement leaves the actual ratio as an empty string, not null.
            Assert.Equal(string.Empty, empty.TurnRatioActual);
            Assert.False(empty.Pass);
        }

        [Fact]
        public void WrResultCalculatedNamesTheWinding()
        {
            var result = new WrResultCalculated(new WRResult(), new SetupTap(), 5);
            // Winding number 5 is named with its ordinal, "5th".
            Assert.Equal("5th", result.WS);
            // The record's own naming agrees with the DataAdapter's short name for the primary
            // winding.
            Assert.Equal(GetWSShortName(WS.Primary), WrResultCalculated.GetWsString(1));
        }

        [Fact]
        public void SelectionDataFactoryDescribesVectorGroup()
        {
            var vg = new VectorGroup
            {
                VectorGroupDescription = "Dyn5",
                WindingSystem = new WindingSystem { WS = 1, WSystem = "D" },
                WindingSystem_1 = new WindingSystem { WS = 2, WSystem = "yn" }
            };
            // The expression joins the two winding numbers, then their systems, then the
            // description: 1 and 2, D and yn, and Dyn5 give "1:2 D:yn-Dyn5".
            Assert.Equal("1:2 D:yn-Dyn5", SelectionDataFactory.GetWsExpressionString(vg));
        }

        [Fact]
        public void CombinationFactoryGivesTerminalNamesPerStandardAndWinding()
        {
            Assert.Equal(CombinationFactory.IecPrimary, CombinationFactory.GetDefaultTerminalNames(Standards.IEC, WS.Primary));
            Assert.Equal(CombinationFactory.AnsiSecondary, CombinationFactory.GetDefaultTerminalNames(Standards.ANSI, WS.Secondary));
            // windings past the fixed tables get a letter by position and the neutral as 0
            var quaternary = CombinationFactory.GetAnsiCollection(WS.Quaternary);
            // Ordering by key makes the comparison independent of the collection's own order.
            Assert.Equal(new[] { "Z1", "Z2", "Z3", "Z0" }, quaternary.OrderBy(k => k.Key).Select(k => k.Value));
        }
    }

    public class DatabaseTests
    {
        [Fact]
        public void WrResultsWithoutCurrentOrOwnValueGoThroughTheTableCopy()
        {
            // no measured current and R equal to its pre-value leave I, IRange and RValue null
            var result = new WRResult { Date = DateTime.Now, TimeRel = "00:10", Connect = "1U-1V", R = "1.000 Ohm", RPreValue = 1f, Phase = "U", Guid = Guid.NewGuid(), LastChangeTime = DateTime.Now };
            // Record.Exception returns null when the call throws nothing. The connection string
            // names tb.sdf by a relative path.
            Assert.Null(Record.Exception(() => Peldetix.Toolbox.Database.Common.Helpers.BulkSaveWrResults("Data Source=tb.sdf", new[] { result })));
        }

        [Fact]
        public void CapoAndCtRollbackUndoesOnlyWhatItsUpDid()
        {
            // Up creates tables and adds keys, and leaves HRTSettings as it is
            var migration = new Peldetix.Toolbox.Database.Migrations.CreateCapoAndCtTables();
            // Calling Down on an EF migration only records its operations in the migration's list
            // and runs nothing against a database.
            migration.Down();
            // Operations is non-public on DbMigration, so it is read by reflection.
            var operations = (IEnumerable<MigrationOperation>)typeof(DbMigration).GetProperty("Operations", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(migration);
            Assert.DoesNotContain(operations, o => o is AddForeignKeyOperation || o is PrimaryKeyOperation || (o as DropColumnOperation)?.Table == "dbo.HRTSettings");
        }
    }

    public class ExcelTests : IDisposable
    {
        /// <summary>
        /// A new GUID per test instance gives each test its own file, which Dispose removes.
        /// </summary>
        private readonly string file = Path.Combine(Path.GetTempPath(), "tbx-" + Guid.NewGuid().ToString("N") + ".xlsx");

        public void Dispose()
        {
            File.Delete(file);
        }

        [Fact]
        public void SaveWritesASpreadsheetThatReadsBack()
        {
            var excel = new Peldetix.Toolbox.Library.Excel.Excel();
            excel.CreateSheet("Overview");
            excel.WriteCell(0, 0, "Serial");
            excel.CreateSheet("Measurement 1");
            excel.WriteCell(0, 1, 2, "R1 <Ohm>");
            excel.WriteCell(2, 27, 12.5, true);
            excel.AutofitColumnes();
            excel.Save(file);

            // An .xlsx file is a zip of XML parts, so the saved file is checked directly without
            // the writer's own reader.
            using (var zip = ZipFile.OpenRead(file))
            {
                XNamespace ns = "http://schemas.openxmlformats.org/spreadsheetml/2006/main";
                var workbook = XDocument.Load(zip.GetEntry("xl/workbook.xml").Open());
                // Sheets appear in the workbook in the order they were created.
                Assert.Equal(new[] { "Overview", "Measurement 1" }, workbook.Descendants(ns + "sheet").Select(s => (string)s.Attribute("name")));

                // the 4-argument WriteCell writes to the first sheet: row 1, column 2 is C2
                var overview = XDocument.Load(zip.GetEntry("xl/worksheets/sheet1.xml").Open());
                // Keys cells by their A1-style reference, so the asserts can look them up by
                // address.
                var cells = overview.Descendants(ns + "c").ToDictionary(c => (string)c.Attribute("r"), c => c.Value);
                Assert.Equal("Serial", cells["A1"]);
                Assert.Equal("R1 <Ohm>", cells["C2"]);

                var detail = XDocument.Load(zip.GetEntry("xl/worksheets/sheet2.xml").Open());
                // The detail sheet holds exactly the one cell written to it.
                var framed = detail.Descendants(ns + "c").Single();
                // Zero-based row 2 and column 27 become AB3: columns 0 to 25 are A to Z, 26 is AA
                // and 27 is AB. The true flag shows as style index 1.
                Assert.Equal("AB3", (string)framed.Attribute("r"));
                Assert.Equal("1", (string)framed.Attribute("s"));
                // The stored text is expected to match 12.5 formatted in the current culture.
                Assert.Equal(12.5.ToString(), framed.Value);
            }
        }

        [Fact]
        public void WriteCellWithoutSheetFails()
        {
            // Writing before any CreateSheet call throws instead of creating a sheet.
            Assert.Throws<InvalidOperationException>(() => new Peldetix.Toolbox.Library.Excel.Excel().WriteCell(0, 0, "x"));
        }
    }

    public class DeviceBaseTests
    {
        [Fact]
        public void CommandLineRunsTheExportAddInOnTheGivenPort()
        {
            // The static fields outlive each test, so they are reset before DeviceBase fills them.
            TestProgram.LastPort = null;
            TestProgram.Ran = false;
            // Of the two /p: switches the last one wins, and the port reaches the driver
            // lowercased, as "com3". Success returns 0.
            Assert.Equal(0, TestProgram.Run(new[] { "/p:com1", "/ex:export", "/p:COM3" }));
            Assert.True(TestProgram.Ran);
            Assert.Equal("com3", TestProgram.LastPort);

            // without /p: the driver runs in simulation; an unknown execution finds no add-in
            Assert.Equal(0, TestProgram.Run(new[] { "/ex:export" }));
            // The driver sees the simulation flag set when no port is given.
            Assert.True(TestProgram.LastSimulation);
            // An execution name with no matching add-in returns 1.
            Assert.Equal(1, TestProgram.Run(new[] { "/ex:remote", "/p:COM3" }));
        }

        [Fact]
        public void ParseTakesTheLastValueOfEachSwitch()
        {
            // The bare "x" is not a switch, and the later /ex: replaces "firmware".
            TestProgram.Parse(new[] { "/ex:firmware", "x", "/p:usb", "/ex:export" }, out var execute, out var port);
            Assert.Equal("export", execute);
            Assert.Equal("usb", port);
        }

        /// <summary>
        /// Exposes DeviceBase's protected statics, and holds the static fields that TestDriver and
        /// TestExport write to.
        /// </summary>
        private class TestProgram : DeviceBase
        {
            public static bool Ran;
            public static string LastPort;
            public static bool LastSimulation;

            public static int Run(string[] args) => ProcessCommandLineArguments(args);

            public static void Parse(string[] args, out string execute, out string port) => ParseCommandLineArguments(args, out execute, out port);
        }

        public class TestDriver : Peldetix.Toolbox.Library.Driver.DriverBase
        {
            /// <summary>
            /// Records the port name and simulation flag that DeviceBase set on the driver.
            /// Returning true lets the add-in run.
            /// </summary>
            public override bool Connect()
            {
                TestProgram.LastPort = PortName;
                TestProgram.LastSimulation = Simulation;
                return true;
            }

            public override bool CheckConnectivity() => true;

            protected override void ConfigureSerialPort(Peldetix.Toolbox.Library.Communication.Serial port)
            {
            }

            /// <summary>
            /// Fills every out parameter, as C# requires, with empty or zero values.
            /// </summary>
            protected override void ConfigureUsbPort(out string firmwareAssembly, out int tcpPort, out int timeoutSecons)
            {
                firmwareAssembly = string.Empty;
                tcpPort = 0;
                timeoutSecons = 0;
            }
        }

        /// <summary>
        /// An export add-in whose Run only sets TestProgram.Ran. It names TestDriver as its driver
        /// and supports COM and simulation.
        /// </summary>
        public class TestExport : IDataExport
        {
            public bool Available => true;
            public string Title => "Export";
            public string GroupName => "Test";
            public string Description => string.Empty;
            public System.Drawing.Icon Icon => null;
            public Peldetix.Toolbox.Library.Communication.CommunicationTypes[] ComTypes => new[] { Peldetix.Toolbox.Library.Communication.CommunicationTypes.COM };
            public Type DriverType => typeof(TestDriver);
            public bool CloseConnectionAfterExecution => true;
            public bool SimulationSupport => true;
            public string GetDeviceInfo() => string.Empty;
            public string GetSerialNumber() => string.Empty;
            public int GetRecordCount() => 0;
            public void Preview(System.Windows.Forms.Form parent) { }
            public List<ExportFormat> GetExportFormats() => StandardExportFormats.StandardFormats;
            public bool Export(string strFileName, DataExportTypes enmDataExportType, out string strErrorMessage, DataExportDialog.RefreshProgressDelegate delProgress)
            {
                strErrorMessage = string.Empty;
                return true;
            }

            public bool Run(Peldetix.Toolbox.Library.Driver.IDriver driver, System.Windows.Forms.IWin32Window owner)
            {
                TestProgram.Ran = true;
                return true;
            }
        }
    }

    public class StandardExportFormatTests
    {
        [Fact]
        public void FormatNamesMapToExportTypesAndTheAddInSpellingsAgree()
        {
            var formats = StandardExportFormats.StandardFormats;
            // Relies on the list's order: the name at index 1 maps to TextSemicolonFixed.
            Assert.Equal(DataExportTypes.TextSemicolonFixed, StandardExportFormats.FindDataExportType(formats, formats[1].Name));
            // Both spellings are the same enum value.
            Assert.Equal(DataExportTypes.NewExcelSheet, DataExportTypes.Excel);
            // An unknown format name throws instead of falling back to a default type.
            Assert.Throws<ArgumentException>(() => StandardExportFormats.FindDataExportType(formats, "PDF"));
        }
    }

    public class MessagingTests
    {
        [Fact]
        public void MessagesSentUnderOneNameReachHandlersOfAnother()
        {
            // Clears any dispatcher a previous test left before ExtendedDispatcher sets one up
            // again.
            GalaSoft.MvvmLight.Threading.DispatcherHelper.Reset();
            ExtendedDispatcher.Initialize();
            // A private messenger keeps these handlers away from the default messenger that other
            // tests use.
            var messenger = new Messenger();
            var opened = new List<Profile>();
            var closed = new List<string>();
            var profile = new Profile { Name = "T1" };

            // the host (048) matches Profile/Open and MODULE_CLOSE
            messenger.Register<NavigationMessage>(this, m =>
            {
                if (m.Type == NavigationTarget.Profile && m.Action == NavigationAction.Open)
                {
                    // The assert right after Send expects this to have run already.
                    ExtendedDispatcher.CheckBeginInvokeOnUI(() => opened.Add(m.MasterProfile));
                }
            });
            messenger.Register<PluginMessage>(this, m =>
            {
                if (m.Action == PluginAction.MODULE_CLOSE)
                {
                    closed.Add(m.PluginId);
                }
            });

            // the data module (014) sends Profile/Open, the profile module (041) PluginAction.Remove
            messenger.Send(new NavigationMessage(this, profile, null, NavigationTarget.Profile, NavigationAction.Open));
            // The TrafoCheck target is ignored by the handler, so only one profile is recorded as
            // opened.
            messenger.Send(new NavigationMessage(this, profile, null, NavigationTarget.TrafoCheck, NavigationAction.Open));
            // Remove is sent, yet the handler's MODULE_CLOSE check matches it.
            messenger.Send(new PluginMessage("tab-1", PluginAction.Remove));

            Assert.Same(profile, opened.Single());
            Assert.Equal("tab-1", closed.Single());
        }

        [Fact]
        public void RunAsyncRunsOnTheDispatcherAndReportsFailures()
        {
            GalaSoft.MvvmLight.Threading.DispatcherHelper.Reset();
            ExtendedDispatcher.Initialize();
            var ran = false;
            // Wait blocks until the action has run.
            ExtendedDispatcher.RunAsync(() => ran = true).Wait();
            Assert.True(ran);
            // Task.Wait wraps the action's exception in an AggregateException.
            Assert.Throws<AggregateException>(() => ExtendedDispatcher.RunAsync(() => throw new InvalidOperationException()).Wait());
        }
    }

    public class XmlFileHandlerTests : IDisposable
    {
        /// <summary>
        /// Each test instance gets its own folder, which Dispose deletes with everything in it.
        /// </summary>
        private readonly string root = Path.Combine(Path.GetTempPath(), "tbx-xml-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            Directory.Delete(root, true);
        }

        [Fact]
        public void ProfileFilesOfAllFoldersAreCollected()
        {
            var sub = Directory.CreateDirectory(Path.Combine(root, "T1")).FullName;
            File.WriteAllText(Path.Combine(sub, "profil.xml"),
                "<TrafoProfilStructure xmlns=\"http://tempuri.org/TrafoProfilStructure.xsd\"><Profiles><ProfilId>1</ProfilId><Name>T1</Name></Profiles></TrafoProfilStructure>");
            // A file in the root that is not a profile structure must not show up, which Single
            // below checks.
            File.WriteAllText(Path.Combine(root, "other.xml"), "<x/>");

            // Searches the root and its subfolders.
            var document = XmlFileHandler.GetXmlProfileFiles(root);

            // The collected Profiles elements are found without a namespace, although the source
            // file declared a default namespace.
            var profile = document.Root.Elements("Profiles").Single();
            Assert.Equal("T1", (string)profile.Element("Name"));
            // Each collected profile gets a Filename element holding the full path of its file.
            Assert.Equal(Path.GetFullPath(Path.Combine(sub, "profil.xml")), (string)profile.Element("Filename"));
            Assert.Throws<DirectoryNotFoundException>(() => XmlFileHandler.GetXmlProfileFiles(Path.Combine(root, "missing")));
        }
    }

    public class AssemblySupportTests
    {
        [Fact]
        public void AClassIsFoundInALibraryBesideFilesWhoseTypesCannotBeListed()
        {
            // Peldetix.Toolbox.Library beside it holds WPF types, which Mono cannot list
            var support = new AssemblySupport("Peldetix.Toolbox.Communication.RAPI");
            // The class name ending in RAPI resolves to the assembly
            // Peldetix.Toolbox.Communication.
            Assert.Equal("Peldetix.Toolbox.Communication", support.Assembly.GetName().Name);
        }
    }

    public class ActiveSyncTcpServerTests
    {
        [Fact]
        public void AnAnswerArrivingInPiecesIsReadWhole()
        {
            // Binding to port 0 makes the OS pick a free port. The listener is stopped again so
            // the server can bind that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            // The server type is not public, so it is loaded by name from the library assembly.
            var type = typeof(AssemblySupport).Assembly.GetType("Peldetix.Toolbox.Library.Communication.ActiveSyncTcpServer");
            using (var server = (IDisposable)Activator.CreateInstance(type, port))
            using (var bridge = new TcpClient("127.0.0.1", port))
            {
                // Returns true once the bridge's connection has been accepted.
                Assert.True((bool)type.GetMethod("WaitForClient").Invoke(server, new object[] { 5000 }));
                var device = Task.Run(() =>
                {
                    var stream = bridge.GetStream();
                    // The request is read as eight bytes, the size of a four-byte prefix plus
                    // "ping".
                    var request = new byte[4 + 4];
                    // Read may return fewer bytes than asked for, so the loop repeats until all
                    // eight have arrived.
                    for (int n = 0; n < request.Length; n += stream.Read(request, n, request.Length - n)) { }
                    // The reply starts with its length, 10, as four bytes in machine byte order.
                    stream.Write(BitConverter.GetBytes(10), 0, 4);
                    stream.Write(System.Text.Encoding.ASCII.GetBytes("01234"), 0, 5);
                    // The pause splits the reply in two, so Send must keep reading until all 10
                    // bytes are in.
                    Thread.Sleep(300);
                    stream.Write(System.Text.Encoding.ASCII.GetBytes("56789"), 0, 5);
                });

                // args[2] is Send's out parameter, which Invoke writes back into the array.
                var args = new object[] { "ping", true, null };
                Assert.True((bool)type.GetMethod("Send").Invoke(server, args));
                device.Wait();
                Assert.Equal("0123456789", args[2]);
            }
        }

        [Fact]
        public void ABridgeThatClosesInsteadOfAnsweringEndsTheWait()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            var type = typeof(AssemblySupport).Assembly.GetType("Peldetix.Toolbox.Library.Communication.ActiveSyncTcpServer");
            using (var server = (IDisposable)Activator.CreateInstance(type, port))
            using (var bridge = new TcpClient("127.0.0.1", port))
            {
                Assert.True((bool)type.GetMethod("WaitForClient").Invoke(server, new object[] { 5000 }));
                var device = Task.Run(() =>
                {
                    var stream = bridge.GetStream();
                    var request = new byte[4 + 4];
                    for (int n = 0; n < request.Length; n += stream.Read(request, n, request.Length - n)) { }
                    // Closes the connection after reading the request, without any answer.
                    bridge.Close();
                });

                // Send runs on its own task, so a hang shows up as a failed Wait instead of
                // blocking the test.
                var send = Task.Run(() => (bool)type.GetMethod("Send").Invoke(server, new object[] { "ping", true, null }));
                Assert.True(send.Wait(5000));
                Assert.False(send.Result);
            }
        }
    }
}
