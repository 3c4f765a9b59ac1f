using System;
using System.Diagnostics;
using System.IO;
using Peldetix.Firmware;
using Peldetix.Firmware.Capo;
using Peldetix.Firmware.Capo.DataAdapters;
using Peldetix.Library.CTD;
using Xunit;

namespace FirmwareCapo.Tests
{
    /// <summary>
    /// The console modes of Startup.Main, run as the device's caller runs them: the exe with one argument.
    /// </summary>
    public class StartupArgumentTests
    {
        static string Run(string arg)
        {
            ProcessStartInfo psi = new ProcessStartInfo("mono", "Peldetix.Firmware.Capo.exe " + arg);
            psi.WorkingDirectory = App.Root;
            psi.UseShellExecute = false;
            psi.RedirectStandardOutput = true;
            using (Process p = Process.Start(psi))
            {
                string output = p.StandardOutput.ReadToEnd();
                Assert.True(p.WaitForExit(60000));
                Assert.Equal(0, p.ExitCode);
                return output;
            }
        }

        /// <summary>/V prints the exe and its version and ends.</summary>
        [Fact]
        public void Version()
        {
            Assert.Matches(@"Peldetix\.Firmware\.Capo\.exe \d+\.\d+\.\d+\.\d+", Run("/V"));
        }

        /// <summary>/LISTHOST prints the host command table (no device, NOINIT) for the PC tools.</summary>
        [Fact]
        public void ListHostCommands()
        {
            string s = Run("/LISTHOST");
            foreach (string cmd in new[] { "RM ", "GV ", "MU ", "?S ", "GETLICENSE", "STOP", "??NEWDATA ", "DATAEXCHANGEGETTRAFOS", "XFR0", "UNZIPFU", "EXPORTCSV" })
                Assert.Contains(cmd, s);
            Assert.EndsWith("End of File", s.TrimEnd());
        }
    }

    public class StartupTests
    {
        /// <summary>
        /// Without a measuring board (no COM port answers) and with Simulation=True in capo.cfg the main form takes the
        /// firmware's own DeviceControl_Sim; the current test object is made (default profile, a trafo check with a
        /// Capo measurement) and written to the measurement folder.
        /// </summary>
        [Fact]
        public void WithoutBoard_SimulationConfig_RunsOnSimAndMakesCurrentTestObject()
        {
            Main m = App.Main;
            Assert.IsType<DeviceControl_Sim>(m.DC);
            Assert.True(App.WaitFor(() => m.DC.ActState.isReady() || m.DC.ActState.isWorking(), 5000), m.DC.ActState.ToString());
            DataAdapterMeasurement da = DataAdapterMeasurement.GetInstance;
            Assert.NotNull(da.Profil);
            Assert.NotEmpty(da.TrafoChecks);
            Assert.NotEmpty(da.GetCAPOHeaders());
            Assert.True(File.Exists(Path.Combine(App.FlashDisk, @"MEASUREMENT/Profil.xml")), string.Join(";", Directory.GetFiles(App.FlashDisk, "*", SearchOption.AllDirectories)));
        }
    }
}
