/*
 * Drives the TR Mark II driver against a simulated device on a pseudo-terminal. The tests check
 * text and Excel exports, report rows computed by TRSpyDataAdapter, nameplate voltage moves, and
 * the overview config file round trip. Each instance stores two records in the simulated device,
 * starts the device loop on a PtyPort and connects a driver to that port in the constructor.
 * Dispose disconnects the driver before it tears down the port. The firmware file class needs no
 * device and works only on files it writes to the temp folder.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Xml.Linq;
using FlashDriver.Tests;
using Peldetix.Toolbox.Device.TRSpyMark2;
using Peldetix.Toolbox.Library.AddIn;
using Peldetix.Toolbox.Library.Driver;
using Peldetix.Toolbox.Reports.Report;
using Xunit;
using TRMark2Device = Peldetix.Stubs.TRMark2Device;

/// <summary>
/// TR Mark II device program (035) and its report preview data (045 through TRSpyDataAdapter)
/// against the TR Mark II stand-in: two records of five taps each, tap changer on the primary.
/// </summary>
public sealed class TRMark2Tests : IDisposable
{
    /// <summary>
    /// Records are stored here before the PtyPort starts the device loop that serves them.
    /// </summary>
    readonly TRMark2Device.Device device = new TRMark2Device.Device();
    readonly PtyPort port;
    readonly Peldetix.Toolbox.Device.TRSpyMark2.Driver.TRSpyMark2 driver;

    /// <summary>The export add-in with the driver the host hands to Run, without its dialog.</summary>
    sealed class HeadlessExport : DataExport
    {
        public HeadlessExport(IDriver driver)
        {
            // Assigning the inherited _driver gives Export the driver it reads from, and no dialog
            // is created.
            _driver = driver;
        }
    }

    public TRMark2Tests()
    {
        // Both records have 5 taps that start at -2 with 1.25 % steps. They differ in secondary
        // voltage, ratio deviation and serial, and the checks rely on the second record's values.
        device.Store(new DateTime(2024, 3, 15, 9, 30, 0), 110f, 20f, -2, 5, 1.25f, 0.05f, "YNyn0", "TR-4711-1");
        device.Store(new DateTime(2024, 3, 16, 14, 5, 0), 110f, 22f, -2, 5, 1.25f, -0.2f, "YNyn0", "TR-4711-2");
        port = new PtyPort(p => TRMark2Device.Program.Run(p, device));
        driver = new Peldetix.Toolbox.Device.TRSpyMark2.Driver.TRSpyMark2 { PortName = port.PortName };
        // If Connect fails here, every test in the class fails during setup.
        Assert.True(driver.Connect());
    }

    public void Dispose()
    {
        driver.Disconnect();
        port.Dispose();
    }

    static string TempFile(string extension)
    {
        // A GUID file name keeps repeated runs from colliding in the temp folder.
        return Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + extension);
    }

    [Fact]
    public void TextExportWritesOneLinePerRecordInTheOldColumnOrder()
    {
        string file = TempFile(".txt");

        string error;
        Assert.True(new HeadlessExport(driver).Export(file, DataExportTypes.TabDelimitedTextFile, out error), error);

        // Each line is split on tabs and its cells are trimmed, so padding in the export does not
        // matter. The three lines are one header row plus one row per record.
        string[][] lines = File.ReadAllLines(file).Select(l => l.Split('\t').Select(c => c.Trim()).ToArray()).ToArray();
        Assert.Equal(3, lines.Length);
        Assert.Equal(new[] { "Record", "Date", "Trafo Type", "Taps", "Primary Voltage", "Secondary Voltage", "Type", "Serial Number" }, lines[0].Take(8));
        Assert.Equal("2", lines[2][0]);
        // The export is expected to write the stored winding code in its own display spelling.
        Assert.Equal("Yn:yn-0", lines[2][2]);
        Assert.Equal("5", lines[2][3]);
        Assert.Equal("TR-4711-2", lines[2][7]);
    }

    [Fact]
    public void ExcelExportWritesASheetPerRecordWithItsTapTable()
    {
        string file = TempFile(".xlsx");

        string error;
        Assert.True(new HeadlessExport(driver).Export(file, DataExportTypes.NewExcelSheet, out error), error);

        using (ZipArchive zip = ZipFile.OpenRead(file))
        {
            Assert.NotNull(zip.GetEntry("xl/worksheets/sheet2.xml"));
            using (Stream sheet = zip.GetEntry("xl/worksheets/sheet2.xml").Open())
            {
                XNamespace ns = "http://schemas.openxmlformats.org/spreadsheetml/2006/main";
                // Each row becomes the text of its t elements, so a row's length counts only cells
                // that have text.
                var rows = XDocument.Load(sheet).Descendants(ns + "row").Select(r => r.Descendants(ns + "t").Select(t => t.Value).ToArray()).ToList();
                // The export writes the serial number with a trailing space.
                Assert.Contains(rows, r => r.Length == 2 && r[0] == "Serial Number" && r[1] == "TR-4711-2 ");
                Assert.Contains(rows, r => r.Length == 2 && r[0] == "Test Equipment" && r[1].EndsWith("SPY 2.41"));
                // The tap table starts at the first ten-cell row that begins with Tap. Every row
                // after it counts as a tap row, so the sheet must end with the table.
                int table = rows.FindIndex(r => r.Length == 10 && r[0] == "Tap");
                Assert.Equal(5, rows.Count - table - 1);
                Assert.Equal("-2", rows[table + 1][0]);
            }
        }
    }

    [Fact]
    public void ReportDataGivesNominalTapVoltagesAndRatioDeviation()
    {
        var adapter = new TRSpyDataAdapter(driver);

        // The headers are loaded first, then the detail rows of header 1 are loaded and
        // recalculated.
        adapter.LoadHeaders(0.5f);
        adapter.LoadDetail(1);
        adapter.ReCalcDetails(1);

        Assert.Equal(2, adapter.dsReport.Tables["dtHeader"].Rows.Count);
        // Sorting by Tap puts tap -2 first: 110 × (1 − 2 × 0.0125) = 107.25. Values are compared
        // as formatted strings.
        DataRow[] taps = adapter.dsReport.Tables["dtResults"].Select("Header = 1", "Tap");
        Assert.Equal(5, taps.Length);
        // Tap -2: 110 kV less two steps of 1.25 %.
        Assert.Equal(107.25f.ToString("#0.00"), taps[0]["Volts_Primary"]);
        Assert.Equal(22f.ToString("#0.000"), taps[0]["Volts_Secondary"]);
        // Header 1 is the second stored record, since its ratio deviation of -0.2 shows on every
        // tap.
        Assert.All(taps, t => Assert.Equal((-0.2f).ToString("#0.00"), t["Ratio_Dev_A"]));
    }

    [Fact]
    public void SecondaryToTertiaryMovesTheNameplateVoltage()
    {
        var adapter = new TRSpyDataAdapter(driver);
        adapter.LoadHeaders(0.5f);
        DataRow header = adapter.dsReport.Tables["dtHeader"].Rows[0];
        object secondary = header["Nameplate_Secondary"];

        // SecToTer moves the secondary nameplate value to tertiary and clears secondary to DBNull.
        // TerToSec moves it back.
        adapter.PerformDeviceMethod("SecToTer", 0);
        Assert.Equal(secondary, header["Nameplate_Tertiary"]);
        Assert.Equal(DBNull.Value, header["Nameplate_Secondary"]);

        adapter.PerformDeviceMethod("TerToSec", 0);
        Assert.Equal(secondary, header["Nameplate_Secondary"]);
    }

    [Fact]
    public void OverviewOptionsAreKeptInTheGroupConfigFile()
    {
        // A GUID in the group name gives a fresh config file, so the first read sees the default
        // of 0.5.
        string group = "TR Test " + Guid.NewGuid().ToString("N");
        var config = new MeasurementOverviewConfig(group);
        Assert.Equal(0.5f, config._MaxRatioDev);
        config._MaxRatioDev = 0.25f;
        config._UseStandardReport = false;
        config._ExtHeaderEditEnableMode = 1;
        // SafeConfig writes the file, and the new instance below reads it back.
        config.SafeConfig();

        config = new MeasurementOverviewConfig(group);

        Assert.Equal(0.25f, config._MaxRatioDev);
        Assert.False(config._UseStandardReport);
        Assert.Equal(1, config._ExtHeaderEditEnableMode);
        // _ExtHeaderEditEnable follows from the stored mode of 1 after the reload.
        Assert.True(config._ExtHeaderEditEnable);
        // The config file lies beside the assembly and is named after the group, with spaces
        // replaced by underscores.
        File.Delete(Path.GetDirectoryName(typeof(MeasurementOverviewConfig).Assembly.Location) + @"\" + group.Replace(" ", "_") + ".cfg");
    }
}

/// <summary>
/// The TR Mark II firmware file check (035 FlashBootLoader) on S-record files (.a20).
/// </summary>
public sealed class TRMark2FirmwareFileTests
{
    [Fact]
    public void AHexFileIsValidOnlyWhenEveryRecordPassesItsChecksum()
    {
        var loader = Peldetix.Toolbox.Device.TRSpyMark2.Firmware.FlashBootLoader.GetInstance();
        string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".a20");
        // SRec.Rec builds each S1 line with its checksum. The first record holds version text, the
        // second holds three bytes.
        string first = SRec.Rec(1, 0x4100, System.Text.Encoding.ASCII.GetBytes("SPY 2.10\0"));
        string second = SRec.Rec(1, 0x4200, new byte[] { 1, 2, 3 });
        try
        {
            File.WriteAllLines(file, new[] { first, second });
            Assert.True(loader.GetFileInformation(file));

            // The second record's checksum is B1.
            File.WriteAllLines(file, new[] { first, second.Substring(0, second.Length - 2) + "00" });
            // Zeroing the second record's checksum digits makes the whole file invalid.
            Assert.False(loader.GetFileInformation(file));
        }
        finally
        {
            File.Delete(file);
        }
    }
}
