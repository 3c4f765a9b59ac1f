using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Peldetix.Firmware;
using Peldetix.Firmware.CT1;
using Peldetix.Firmware.CT1.Res;
using Peldetix.Firmware.Drivers.Prt;
using Xunit;

namespace FirmwareCT1.Tests
{
    /// <summary>Printing on the thermal printer (COM3, a pseudo-terminal: the printer is the test) and the screenshot.</summary>
    public class PrintTests
    {
        /// <summary>Result view > Print > thermal printer: the report with the winding's knee points goes to the printer.</summary>
        [Fact]
        public void ResultIsPrintedOnThermalPrinter()
        {
            MeasurementSteps.EnsureResults();
            Main m = App.Main;
            App.PrinterLine.Clear();
            IAsyncResult r = App.Begin(() => App.Call(m, "btnResult_Click", null, EventArgs.Empty));
            frmMeasurementLive live = App.Dialog<frmMeasurementLive>();
            IAsyncResult p = App.Begin(() => App.Call(live, "btnPrint_Click", null, EventArgs.Empty));
            FormPrint form = App.Dialog<FormPrint>();
            App.Ui(() => App.Call(form, "btnPrint_Click", null, EventArgs.Empty));
            App.End(p, 60000);
            App.Click(live, MainResCT.MB_btnBack);
            App.End(r);

            string printed = App.PrinterLine.Received;
            Assert.Contains("X1-X2", printed);
            Assert.Matches(@"KP IEEE 45.*(9\d|10\d)\.\d V/", printed);
        }
    
        /// <summary>XSU (screenshot to USB): the screen goes to the USB key as Screen_HHmmss.png.</summary>
        [Fact]
        public void ScreenshotGoesToUsbKey()
        {
            App.Main.ToString();
            foreach (string f in Directory.GetFiles(App.UsbKey, "Screen_*.png")) File.Delete(f);
            Assert.Equal("*0 ok", App.Ui(() => Peldetix.Firmware.CT1.Drivers.DrvHost.HostDrv.CreateInstance().Execute("XSU")));
            string[] shots = Directory.GetFiles(App.UsbKey, "Screen_*.png");
            Assert.Single(shots);
            using (var bmp = new System.Drawing.Bitmap(shots[0]))
                Assert.True(bmp.Width >= 320 && bmp.Height >= 240);
        }
    }
}
