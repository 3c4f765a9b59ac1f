using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Xunit;

namespace FirmwareWR50.Tests
{
    /// <summary>
    /// The command-line modes of Peldetix.Firmware.WR50.exe (Startup.Main), each started as its own process under
    /// Mono from the test folder (the board folders are the same).
    /// </summary>
    public class CommandLineTests
    {
        static Process Run(string args)
        {
            ProcessStartInfo si = new ProcessStartInfo("mono", "Peldetix.Firmware.WR50.exe " + args);
            si.WorkingDirectory = App.Root;
            si.UseShellExecute = false;
            si.RedirectStandardOutput = true;
            si.RedirectStandardError = true;
            si.EnvironmentVariables["MONO_IOMAP"] = "all";
            si.EnvironmentVariables.Remove("LD_PRELOAD");
            return Process.Start(si);
        }

        static int RunToEnd(string args, int ms = 60000)
        {
            using (Process p = Run(args))
            {
                if (!p.WaitForExit(ms)) { p.Kill(); throw new TimeoutException(args); }
                return p.ExitCode;
            }
        }

        /// <summary>testboard writes InstallTest.Result.txt on the flash disk: the board line and one line per failed test.</summary>
        [Fact]
        public void TestBoard_WritesResultFile()
        {
            Directory.CreateDirectory(App.FlashDisk);
            string result = Path.Combine(App.FlashDisk, "InstallTest.Result.txt");
            File.Delete(result);
            // ends through WinCE.ExitApplication with its own exit code; the never opened SerialNET port is not closed when finalized
            Assert.Equal(0, RunToEnd("testboard"));
            string[] lines = File.ReadAllLines(result);
            Assert.StartsWith("Test Board", lines[0]);
            // no printer answers on COM3 here (and the SerialNET port licence refuses every port)
            Assert.Contains("Test Printer failed", lines);
        }

        /// <summary>checksystem &lt;ticks&gt; runs the system check, sets the clock and ends (reboot is neutral here).</summary>
        [Fact]
        public void CheckSystem_RunsAndEnds()
        {
            Assert.Equal(0, RunToEnd("checksystem " + DateTime.Now.Ticks));
        }

        /// <summary>/usb:connecthost hands over to the USB host connection and ends.</summary>
        [Fact]
        public void UsbConnectHost_Ends()
        {
            Assert.Equal(0, RunToEnd("/usb:connecthost"));
        }

        /// <summary>/exception &lt;file&gt; &lt;text&gt; shows the report in the string viewer until it is closed.</summary>
        [Fact]
        public void Exception_ShowsViewer()
        {
            using (Process p = Run("/exception Except_1.log Exception:#NewLine  Test"))
            {
                bool ended = p.WaitForExit(8000);
                if (!ended) p.Kill();
                Assert.False(ended);   // the viewer waits for the user
            }
        }
    }
}
