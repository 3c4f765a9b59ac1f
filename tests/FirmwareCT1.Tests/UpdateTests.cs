using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Windows.Forms;
using Peldetix.Firmware;
using Peldetix.Firmware.CT1;
using Peldetix.Library.CE.Forms;
using Xunit;

namespace FirmwareCT1.Tests
{
    /// <summary>Firmware update from the USB key and clearing results.</summary>
    public class UpdateTests
    {
        /// <summary>
        /// A USB key with a newer update package is attached: the firmware offers it, and after OK unpacks it into
        /// its update folder and logs the update before it restarts.
        /// </summary>
        [Fact]
        public void NewerFirmwareOnKeyIsInstalled()
        {
            Main m = App.Main;
            string zip = Path.Combine(App.UsbKey, "Peldetix.Firmware.CT1.Update.9.9.9.9.zip");
            string work = Path.Combine(Path.GetTempPath(), "ct1update");
            if (Directory.Exists(work)) Directory.Delete(work, true);
            Directory.CreateDirectory(work);
            File.WriteAllText(Path.Combine(work, "Peldetix.Firmware.CT1.exe"), "new firmware 9.9.9.9");
            File.Delete(zip);
            ZipFile.CreateFromDirectory(work, zip);
            try
            {
                // the device notification of the key (CEDeviceNotificator.DiskAttached) reaches Main on its own thread
                System.Threading.ThreadPool.QueueUserWorkItem(_ => App.Call(m, "DevNotificator_DiskAttached", true));
                Form ask = App.DialogWith(Peldetix.Firmware.CT1.Res.MainResCT.AutoFirmwareUpdate_Title);
                App.Answer(ask, DialogResult.OK);
                Form reboot = App.Dialog<RebootForm>(30000);
                App.Ui(() => reboot.Close());
            }
            finally
            {
                File.Delete(zip);
            }
            string updated = Path.Combine(App.FlashDisk, "UPDATE", "Peldetix.Firmware.CT1.exe");
            Assert.Equal("new firmware 9.9.9.9", File.ReadAllText(updated));
            Assert.Contains("To:9.9.9.9", File.ReadAllText(Path.Combine(App.FlashDisk, "Config", "CTT1.log")));
        }

        /// <summary>[x] on the main screen, confirmed: the stored results of the selected winding are deleted.</summary>
        [Fact]
        public void ClearDeletesResultsOfSelectedWinding()
        {
            MeasurementSteps.EnsureResults();
            Main m = App.Main;
            var da = Config.GetInstance.CurrentTransformer;
            IAsyncResult r = App.Begin(() =>
            {
                var tap = App.Field(m, "uctrTapconfig1");
                App.Call(App.Field(tap, "tcClr"), "OnClick", EventArgs.Empty);
            });
            App.Answer(App.Dialog<MessageBox2>(), DialogResult.Yes);
            App.End(r);
            Assert.Empty(App.Ui(() => da.GetCTResults()));
            Assert.False(App.Ui(() => ((Button)App.Field(m, "btnResult")).Visible));
        }
    }
}
