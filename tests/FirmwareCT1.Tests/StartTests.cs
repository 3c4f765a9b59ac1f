using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Peldetix.Firmware;
using Peldetix.Library.CT1;
using Xunit;

namespace FirmwareCT1.Tests
{
    public class StartTests
    {
        /// <summary>The start finds the main board on its port and reads its identity (no simulation).</summary>
        [Fact]
        public void StartFindsMainBoard()
        {
            var m = App.Main;
            IDeviceControl dc = App.Ui(() => m.DC);
            Assert.IsType<DeviceControlDev>(dc);
            Assert.Equal("342-099", Config.GetInstance.SerialNumber);
            Assert.True(App.WaitFor(() => dc.ActState.isReady(), 20000));
            Assert.Contains("ggid", App.Board.Board.Commands);
        }

        /// <summary>
        /// The exe started as the README does, with no COM port in its folder: with Simulation=True in ctt1.cfg it
        /// stays up on its own simulator and writes the current measurement; without it, the start ends at the
        /// missing port (board updater) before any measurement is made.
        /// </summary>
        [Fact]
        public void WithoutPortStartsIntoSimulation()
        {
            string dir = Path.Combine(Path.GetTempPath(), "ct1start");
            if (Directory.Exists(dir)) Directory.Delete(dir, true);
            Directory.CreateDirectory(Path.Combine(dir, "FlashDisk", "Config"));
            foreach (string f in Directory.GetFiles(App.Root))
                if (new[] { ".dll", ".exe", ".config", ".so" }.Contains(Path.GetExtension(f)))
                    File.Copy(f, Path.Combine(dir, Path.GetFileName(f)));
            string cfg = Path.Combine(dir, "FlashDisk", "Config", "ctt1.cfg");
            string profil = Path.Combine(dir, "FlashDisk", "MEASUREMENT", "Profil.xml");

            File.WriteAllText(cfg, "[CT-T1]\r\nSimulation=True\r\n");
            using (Process p = Start(dir))
            {
                try
                {
                    Assert.True(App.WaitFor(() => File.Exists(profil), 30000), "no current measurement written");
                    Assert.False(p.WaitForExit(2000), "firmware ended");
                }
                finally
                {
                    if (!p.HasExited) p.Kill();
                }
            }

            Directory.Delete(Path.Combine(dir, "FlashDisk", "MEASUREMENT"), true);
            File.WriteAllText(cfg, "[CT-T1]\r\nSimulation=False\r\n");
            using (Process p = Start(dir))
            {
                Assert.True(p.WaitForExit(30000), "firmware did not end without its board");
                Assert.False(File.Exists(profil));
            }
            Directory.Delete(dir, true);
        }

        static Process Start(string dir)
        {
            ProcessStartInfo psi = new ProcessStartInfo("mono", "Peldetix.Firmware.CT1.exe");
            psi.WorkingDirectory = dir;
            psi.UseShellExecute = false;
            psi.RedirectStandardOutput = true;
            psi.RedirectStandardError = true;
            psi.EnvironmentVariables["MONO_IOMAP"] = "all";
            Process p = Process.Start(psi);
            p.BeginOutputReadLine();
            p.BeginErrorReadLine();
            return p;
        }
    }
}
