/*
 * Exercises the two firmware update paths in the running app against an update package this file
 * writes itself. The package is a zip holding one release text file, written to the USB key
 * folder. One test walks Setup, Firmware Update and Install through the real dialogs and ends at
 * the reboot form. The other reports an attached disk and waits for the package to appear unpacked
 * in the board's UPDATE folder. Each test deletes its package in finally, so later tests do not
 * find it on the key.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ICSharpCode.SharpZipLib.Zip;
using Peldetix.Firmware.Capo;
using Peldetix.Library.CE.FirmwareUpdate;
using Peldetix.Library.CE.Forms;
using Xunit;

namespace FirmwareCapo.Tests
{
    public class FirmwareUpdateTests
    {
        static string WriteUpdate()
        {
            string zip = Path.Combine(App.UsbKey, "Peldetix.FW.CAPO.Update.9.9.9.9.zip");
            // Disposing the stream finishes the zip and closes the file before the firmware reads
            // it.
            using (ZipOutputStream z = new ZipOutputStream(File.Create(zip)))
            {
                z.PutNextEntry(new ZipEntry("capo_release.txt"));
                // The second test treats this entry reaching FlashDisk/UPDATE as proof that the
                // package was unpacked.
                byte[] b = System.Text.Encoding.ASCII.GetBytes("9.9.9.9");
                z.Write(b, 0, b.Length);
            }
            return zip;
        }

        /// <summary>
        /// Setup -> Firmware Update: the update chosen from the USB key is unpacked, written to the firmware log
        /// (FlashDisk\log\CAPO.log) and ends with the reboot.
        /// </summary>
        [Fact]
        public void SetupFirmwareUpdate_UnpacksLogsAndReboots()
        {
            Main m = App.Main;
            // Setup is only clicked once the device control reports ready, waiting up to 60 s.
            Assert.True(App.WaitFor(() => m.DC.ActState.isReady(), 60000));
            string zip = WriteUpdate();
            try
            {
                // Setup stays open while Firmware Update runs, so r is ended only after btnOK
                // closes Setup.
                IAsyncResult r = App.Begin(() => App.Click(App.Find(m, "btnSetup")));
                Setup setup = App.Dialog<Setup>();
                IAsyncResult u = App.Begin(() => App.Click(App.Find(setup, "btnFirmwareUpdate")));
                FirmwareUpdateSelector sel = App.Dialog<FirmwareUpdateSelector>();
                App.Ui(() =>
                {
                    ((ListBox)App.Find(sel, "lstVersion")).SelectedIndex = 0;
                    App.Click(App.Find(sel, "btnInstall"));
                });
                App.End(u);
                App.Dialog<RebootForm>();
                App.Ui(() =>
                {
                    // ToList copies the open forms first, because Close changes
                    // Application.OpenForms while they are being enumerated.
                    foreach (RebootForm reboot in Application.OpenForms.OfType<RebootForm>().ToList())
                        reboot.Close();
                    App.Click(App.Find(setup, "btnOK"));
                });
                App.End(r);
                // The install is shown to have run by its "Firmwareupdate:" entry in CAPO.log.
                Assert.Contains("Firmwareupdate:", File.ReadAllText(Path.Combine(App.FlashDisk, "log/CAPO.log")));
            }
            finally
            {
                File.Delete(zip);
            }
        }

        /// <summary>
        /// A USB key with a newer Capo update package (Peldetix.FW.CAPO.Update.*.zip) is offered when attached; taking
        /// the offer unpacks it into the update folder of the board (FlashDisk\UPDATE) for the loader.
        /// </summary>
        [Fact]
        public void UsbKeyWithNewerUpdate_IsOfferedAndUnpacked()
        {
            Main m = App.Main;
            Assert.True(App.WaitFor(() => m.DC.ActState.isReady(), 60000));
            string zip = WriteUpdate();
            string update = Path.Combine(App.FlashDisk, "UPDATE");
            try
            {
                // Redirect swallows the firmware's message boxes so the offer cannot block, and
                // collects their text for the assertion messages.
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
