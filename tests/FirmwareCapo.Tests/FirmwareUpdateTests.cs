using System;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using Peldetix.Firmware.Capo;
using Xunit;

namespace FirmwareCapo.Tests
{
    public class FirmwareUpdateTests
    {
        /// <summary>
        /// A USB key with a newer Capo update package (Peldetix.FW.CAPO.Update.*.zip) is offered when attached; taking
        /// the offer unpacks it into the update folder of the board (FlashDisk\UPDATE) for the loader.
        /// </summary>
        [Fact]
        public void UsbKeyWithNewerUpdate_IsOfferedAndUnpacked()
        {
            Main m = App.Main;
            Assert.True(App.WaitFor(() => m.DC.ActState.isReady(), 60000));
            string zip = Path.Combine(App.UsbKey, "Peldetix.FW.CAPO.Update.9.9.9.9.zip");
            using (ZipOutputStream z = new ZipOutputStream(File.Create(zip)))
            {
                z.PutNextEntry(new ZipEntry("capo_release.txt"));
                byte[] b = System.Text.Encoding.ASCII.GetBytes("9.9.9.9");
                z.Write(b, 0, b.Length);
            }
            string update = Path.Combine(App.FlashDisk, "UPDATE");
            try
            {
                using (Redirect r = new Redirect())
                {
                    App.Ui(() => m.DiskAttached(true));
                    Assert.True(App.WaitFor(() => File.Exists(Path.Combine(update, "capo_release.txt")), 30000), r.All);
                    Assert.Contains(Peldetix.Firmware.Res.MainRes.AutoFirmwareUpdate_Title, r.All);
                }
            }
            finally
            {
                File.Delete(zip);
            }
        }
    }
}
