using System;
using System.Collections;
using System.IO;
using System.Linq;
using ICSharpCode.SharpZipLib.Zip;
using Peldetix.Firmware.BaseBoards;
using Peldetix.Firmware.WR50;
using Xunit;

namespace FirmwareWR50.Tests
{
    /// <summary>
    /// Firmware update (/fu, Setup > Firmware update): an update zip on the USB key is found by its name
    /// (Peldetix.Firmware.WR5012.Update.*.zip for a WR50-12), chosen, unpacked into the update folder of the
    /// board; the H8 board images (80041-x.xx.a20) in it are what H8Updater then offers.
    /// </summary>
    public class FirmwareUpdateTests
    {
        static string MakeZip(string name, params string[] entries)
        {
            string file = Path.Combine(App.UsbKey, name);
            using (ZipOutputStream z = new ZipOutputStream(File.Create(file)))
            {
                foreach (string e in entries)
                {
                    z.PutNextEntry(new ZipEntry(e));
                    byte[] b = System.Text.Encoding.ASCII.GetBytes("content of " + e);
                    z.Write(b, 0, b.Length);
                    z.CloseEntry();
                }
            }
            return file;
        }

        [Fact]
        public void UpdateZipOnUsbKey_FoundChosenAndUnpacked()
        {
            App.Main.ToString();
            string zip = MakeZip("Peldetix.Firmware.WR5012.Update.3.9.1.0.zip", "80041-1.42.a20", "update.bat", "WRxx.zip");
            string other = MakeZip("Peldetix.Firmware.WR14.Update.9.9.9.9.zip", "x.txt");   // another instrument's update
            try
            {
                FirmwareUpdate fu = new FirmwareUpdate();
                ArrayList found = fu.FindAllFirmwareFiles();
                Assert.Single(found);
                var file = (Peldetix.Library.CE.FirmwareUpdate.FirmwareFile)found[0];
                Assert.Equal(Path.GetFileName(zip), Path.GetFileName(file.FileName.Replace('\\', '/')));
                Assert.Equal(new Version(3, 9, 1, 0), file.Version);

                // as /fu does: confirm the USB key, Install the offered file
                var shown = App.Answering(() => fu.Run(true), "OK", "Install", "OK");
                string dir = ActualBoard.GetBoard.PathUpdate;
                Assert.True(File.Exists(Path.Combine(dir, "80041-1.42.a20")), string.Join(" | ", shown));
                Assert.True(File.Exists(Path.Combine(dir, "WRxx.zip")));
                // the H8 updater offers the image when the board runs another version
                Assert.EndsWith("80041-1.42.a20", H8Updater.GetNewestA20(1.30f));
                Assert.Equal(string.Empty, H8Updater.GetNewestA20(1.42f));
            }
            finally
            {
                File.Delete(zip);
                File.Delete(other);
            }
        }

        [Fact]
        public void NoUpdateOnUsbKey_IsReported()
        {
            App.Main.ToString();
            foreach (string f in Directory.GetFiles(App.UsbKey, "*.zip")) File.Delete(f);
            var shown = App.Answering(() => new FirmwareUpdate().Run(true), "OK", "OK");
            Assert.Contains("[" + Peldetix.Firmware.WR50.MainRes.FirmwareUpdate_NoUpdateFoundTitle + "]", shown);
        }

        [Fact]
        public void H8Image_VersionFromName()
        {
            Assert.Equal("1.23", H8Updater.GetA20VersionShort(@"\x\80041-1.23.a20"));
            Assert.Equal(1.23f, H8Updater.GetA20Version("80041-1.23.a20"), 3);
            Assert.True(float.IsNaN(H8Updater.GetA20Version("80041-1.a")));
            // the same under a device culture with a decimal comma
            var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try { Assert.Equal(1.23f, H8Updater.GetA20Version("80041-1.23.a20"), 3); }
            finally { System.Threading.Thread.CurrentThread.CurrentCulture = culture; }
        }
    }
}
