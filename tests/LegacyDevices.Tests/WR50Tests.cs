using System.Globalization;
using System.Linq;
using System.Threading;
using Peldetix.Toolbox.Device.WR50;
using Xunit;
using WR50Device = Peldetix.Stubs.WR50Device;

/// <summary>
/// WR50 device program (037): a stored measurement block as "db get" delivers it.
/// </summary>
public class WR50Tests
{
    [Fact]
    public void MeasurementBlockGivesHeaderAndOneDetailPerValue()
    {
        var device = new WR50Device.Device();
        device.Store("2010-03-01 10:00:00", 14f, 11.04f, 11.03f);

        var set = new MeasurementSet();
        set.Measurements.Add(new Measurement(device.Handle("db get 0")));

        Measurement measurement = set.Measurements[0];
        Assert.Equal("100206", measurement.Header.SerialNumber);
        Assert.Equal(14f, measurement.Header.Range);
        Assert.Equal(new float?[] { 11.04f, 11.03f }, measurement.Details.Select(d => d.R1Value));
        string[,] details = set.GetDetailData();
        // Two stored values give three rows, so the detail table carries one row beyond its
        // details, as the preview tables do.
        Assert.Equal(3, details.GetLength(0));
    }

    [Fact]
    public void MeasurementBlockWithoutSpaceAfterTheCommaGivesHeaderAndDetails()
    {
        var device = new WR50Device.Device();
        device.Store("2010-03-01 10:00:00", 14f, 11.04f, 11.03f);

        // Removing the space after each quoted field's comma checks that the parser doesn't depend
        // on it.
        var measurement = new Measurement(device.Handle("db get 0").Replace("\", \"", "\",\""));

        Assert.Equal("100206", measurement.Header.SerialNumber);
        Assert.Equal(14f, measurement.Header.Range);
        Assert.Equal(new float?[] { 11.04f, 11.03f }, measurement.Details.Select(d => d.R1Value));
    }

    [Fact]
    public void DbGetOverTheSerialLineReadsTheWholeBlock()
    {
        var device = new WR50Device.Device();
        // Three values check that the driver reads the block to its end over the line, not just
        // its first part.
        device.Store("2010-03-01 10:00:00", 14f, 11.04f, 11.03f, 11.02f);
        using (var port = new PtyPort(p => WR50Device.Program.Run(p, device)))
        {
            var driver = new Driver { PortName = port.PortName };
            Assert.True(driver.Connect());
            try
            {
                Measurement measurement = driver.GetMeasurement(0);
                Assert.Equal(new float?[] { 11.04f, 11.03f, 11.02f }, measurement.Details.Select(d => d.R1Value));
            }
            finally
            {
                driver.Disconnect();
            }
        }
    }

    [Fact]
    public void SettingsGoOutWithADecimalPointUnderACommaCulture()
    {
        var device = new WR50Device.Device();
        CultureInfo culture = Thread.CurrentThread.CurrentCulture;
        using (var port = new PtyPort(p => WR50Device.Program.Run(p, device)))
        {
            var driver = new Driver { PortName = port.PortName };
            Assert.True(driver.Connect());
            // The culture is switched only after Connect, so only the setting commands run under
            // "de-DE".
            Thread.CurrentThread.CurrentCulture = CultureInfo.GetCultureInfo("de-DE");
            try
            {
                driver.SetModeSettingsAutoStop(true, 2.5f, 0.5f);
                driver.SetTempCorrection(true, TempCorrectionMaterial.UserDefined, 234.5f, 20.5f, false, false, false, true, 25.5f);
            }
            finally
            {
                // The culture is restored before Disconnect, so a failing call doesn't leave it
                // set for later tests.
                Thread.CurrentThread.CurrentCulture = culture;
                driver.Disconnect();
            }
        }
        // The commands must carry "2.5" and "0.5", not the "de-DE" forms "2,5" and "0,5".
        Assert.Contains("SETMODE Q,True,2.5,0.5", device.Commands);
        Assert.Contains("settc 234.5, 20.5, 25.5", device.Commands);
    }
}
