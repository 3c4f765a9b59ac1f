using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Xml.Linq;
using Peldetix.Toolbox.Device.TR1;
using Peldetix.Toolbox.Library.AddIn;
using Xunit;
using TR1Device = Peldetix.Stubs.TR1Device;

/// <summary>
/// TR-1 device program (034): data export and name plates against the TR-1 stand-in.
/// </summary>
public sealed class TR1Tests : IDisposable
{
    readonly TR1Device.Device device = new TR1Device.Device();
    readonly PtyPort port;
    readonly Driver driver;

    public TR1Tests()
    {
        // The second measurement's ratio 27.55 and deviation -0.05 are what the CSV test reads
        // back.
        device.Store(27.5, 0.0, 12.5, 11000, 400, "T4711-1", "Stadtwerke", "Trafo AG", "2010-03-01");
        device.Store(27.55, -0.05, 12.4, 11000, 400, "T4711-2", "Stadtwerke", "Trafo AG", "2010-03-01");
        port = new PtyPort(p => TR1Device.Program.Run(p, device));
        driver = new Driver { PortName = port.PortName };
        // If Connect fails here, the constructor throws and the test fails before it runs.
        Assert.True(driver.Connect());
    }

    public void Dispose()
    {
        driver.Disconnect();
        port.Dispose();
    }

    static string TempFile(string extension)
    {
        // The 32-hex-digit GUID gives each export its own file, so tests never overwrite each
        // other's output.
        return Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + extension);
    }

    [Fact]
    public void TextExportWritesTitlesAndOneLinePerMeasurement()
    {
        var export = new DataExport();
        export.Run2(driver);
        string file = TempFile(".csv");

        string error;
        Assert.True(export.Export(file, DataExportTypes.CSV, out error), error);

        string[] lines = File.ReadAllLines(file);
        // The file holds one title line plus one line per stored measurement.
        Assert.Equal(3, lines.Length);
        Assert.StartsWith("\"Data set\";\"Serial number\";", lines[0]);
        // Second measurement: header values, then ratio, current, phase and deviation from 27.5.
        string[] cells = lines[2].Split(';').Select(c => c.Trim('"')).ToArray();
        Assert.Equal(new[] { "2", "T4711-2", "Stadtwerke", "Trafo AG", "2010-03-01" }, cells.Take(5));
        Assert.Equal(27.55, double.Parse(cells[9]), 6);
        Assert.Equal(-0.05, double.Parse(cells[11]), 6);
        // Deviation in percent from 27.5: (27.55 - 27.5) / 27.5 * 100 = 0.1818.
        Assert.Equal(0.1818, double.Parse(cells[12]), 3);
    }

    [Fact]
    public void TextExportTitlesTheSubscriberColumnAsSuch()
    {
        var export = new DataExport();
        export.Run2(driver);
        string file = TempFile(".csv");

        string error;
        Assert.True(export.Export(file, DataExportTypes.CSV, out error), error);

        Assert.StartsWith("\"Data set\";\"Serial number\";\"Subscriber\";\"Manufacturer\";", File.ReadAllLines(file)[0]);
    }

    [Fact]
    public void ExcelExportPutsEachMeasurementOnOneRowOfTheSheet()
    {
        var export = new DataExport();
        export.Run2(driver);
        string file = TempFile(".xlsx");

        string error;
        Assert.True(export.Export(file, DataExportTypes.MICROSOFT_EXCEL, out error), error);

        using (ZipArchive zip = ZipFile.OpenRead(file))
        using (Stream sheet = zip.GetEntry("xl/worksheets/sheet1.xml").Open())
        {
            XNamespace ns = "http://schemas.openxmlformats.org/spreadsheetml/2006/main";
            var rows = XDocument.Load(sheet).Descendants(ns + "row").Select(r => r.Descendants(ns + "t").Select(t => t.Value).ToArray()).ToArray();
            Assert.Equal(3, rows.Length);
            Assert.Equal("Data set", rows[0][0]);
            // A measurement's row of the sheet has 13 text cells.
            Assert.Equal(13, rows[2].Length);
            Assert.Equal("T4711-2", rows[2][1]);
        }
    }

    [Fact]
    public void PreviewTablesHoldOneRowPerMeasurement()
    {
        MeasurementSet set = driver.GetAllMeasurements();

        string[,] headers = set.GetHeaderData();
        string[,] details = set.GetDetailData();
        // Like the CSV, each table has a title row, so two measurements give three rows.
        Assert.Equal(3, headers.GetLength(0));
        Assert.Equal("T4711-1", headers[1, 2]);
        Assert.Equal(3, details.GetLength(0));
        // Column 0 holds the data set number, so the second measurement's row shows "2".
        Assert.Equal("2", details[2, 0]);
    }

    [Fact]
    public void NamePlateIsStoredAndReadBackWithDotsAndComputedRatio()
    {
        var plate = new NamePlateTemplates { SerialNumber = "SN 1.2", Subscriber = "EW", Manufacturer = "Trafo AG", ManuDate = "01.03.2010", Utest = "0", RatHighVoltage = 11000, RatLowVoltage = 400 };

        driver.NamePlateStore("3", plate);
        NamePlateTemplates read = driver.NamePlateRecall("3");

        // The dot in "SN 1.2" reaches the device as a semicolon, and recall turns it back into a
        // dot.
        Assert.Equal("SN 1;2", device.NamePlates[3][3]);
        Assert.Equal("SN 1.2", read.SerialNumber);
        Assert.Equal("01.03.2010", read.ManuDate);
        Assert.Equal(11000, read.RatHighVoltage, 3);
        // RatedRatio is computed from the voltages on recall: 11000 / 400 = 27.5.
        Assert.Equal(27.5, read.RatedRatio, 3);

        driver.NamePlateClear("3");
        // A cleared slot reads back with an empty serial number.
        Assert.Equal(string.Empty, driver.NamePlateRecall("3").SerialNumber);
    }
}
