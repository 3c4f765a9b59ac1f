using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Peldetix.Stubs.FlashBoardDevice;
using Xunit;

namespace FirmwareTR.Tests
{
    /// <summary>
    /// The command-line modes of Peldetix.Firmware.TR.exe (Startup.Main) that end the process or show their own
    /// window, each started as its own process under Mono from a copy of the build output in a temp folder with the
    /// board folders beside it. The windows of the crash-report viewer are found through xdotool on the xvfb display:
    /// Mono names each control's X window after its Text.
    /// </summary>
    public class CommandLineTests : IDisposable
    {
        readonly string dir = Path.Combine(Path.GetTempPath(), "trcmd_" + Guid.NewGuid().ToString("N"));

        // eigener Xvfb-Bildschirm: die Fenster der anderen Testprojekte (gleichzeitig unter demselben xvfb-run) stören xdotool nicht
        static string display;
        Process xvfb;

        public CommandLineTests()
        {
            int n = 200 + new Random().Next(500);
            while (File.Exists("/tmp/.X11-unix/X" + n)) n++;
            display = ":" + n;
            xvfb = Process.Start(new ProcessStartInfo("Xvfb", display + " -nolisten tcp") { UseShellExecute = false });
            App.WaitFor(() => File.Exists("/tmp/.X11-unix/X" + n), 10000);
            Directory.CreateDirectory(dir);
            foreach (string f in Directory.GetFiles(App.Root))
                File.Copy(f, Path.Combine(dir, Path.GetFileName(f)));
            Directory.CreateDirectory(Path.Combine(dir, "SD Card", "Config"));
            Directory.CreateDirectory(Path.Combine(dir, "FlashDisk"));
            Directory.CreateDirectory(Path.Combine(dir, "USB HD"));
            File.WriteAllText(Path.Combine(dir, "SD Card", "Config", "Firmware.cfg"), "[WR50]\r\nSimulation=True\r\n");
        }

        public void Dispose()
        {
            // SIGTERM: Xvfb räumt seine Sperrdatei und seinen Socket in /tmp selbst weg (Process.Kill ist SIGKILL)
            Process.Start("kill", xvfb.Id.ToString()).WaitForExit();
            xvfb.WaitForExit(5000);
            Kill(xvfb);
            try { Directory.Delete(dir, true); } catch (IOException) { }
        }

        /// <summary>Starts the exe of the temp folder, which is also its current folder (its own COMn links, none of App's).</summary>
        Process Run(params string[] args)
        {
            ProcessStartInfo si = new ProcessStartInfo("mono", "\"" + Path.Combine(dir, "Peldetix.Firmware.TR.exe") + "\" " + string.Join(" ", args));
            si.WorkingDirectory = dir;
            si.UseShellExecute = false;
            si.RedirectStandardOutput = true;
            si.RedirectStandardError = true;
            si.EnvironmentVariables["MONO_IOMAP"] = "all";
            si.EnvironmentVariables["DISPLAY"] = display;
            Process p = Process.Start(si);
            p.BeginOutputReadLine();
            p.BeginErrorReadLine();
            return p;
        }

        static string XDoTool(string args)
        {
            ProcessStartInfo si = new ProcessStartInfo("xdotool", args);
            si.EnvironmentVariables["DISPLAY"] = display;
            si.UseShellExecute = false;
            si.RedirectStandardOutput = true;
            using (Process p = Process.Start(si))
            {
                string o = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                return o;
            }
        }

        /// <summary>Visible windows whose name matches the regex.</summary>
        static string[] Windows(string nameRegex)
        {
            return XDoTool("search --onlyvisible --name \"" + nameRegex + "\"").Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>Waits for a visible window matching nameRegex that was not there before (none of the test host's).</summary>
        static string WaitForNewWindow(string nameRegex, string[] before, int ms = 30000)
        {
            string w = null;
            App.WaitFor(() => (w = Windows(nameRegex).Except(before).FirstOrDefault()) != null, ms);
            return w;
        }

        static void Click(string window)
        {
            XDoTool("mousemove --window " + window + " 5 5 click 1");
        }

        static void Kill(Process p)
        {
            if (!p.HasExited) p.Kill();
            p.WaitForExit(5000);
        }

        #region /EXCEPTION <file> <words...>

        /// <summary>
        /// /EXCEPTION &lt;file&gt; &lt;words&gt;: the string viewer shows "Exception" and the words joined by one space
        /// each, #NewLine turned into a line break; its OK closes the viewer and ends the process.
        /// </summary>
        [Fact]
        public void Exception_ShowsTheReportInTheViewer_OkEnds()
        {
            string[] before = Windows("^OK$");
            using (Process p = Run("/EXCEPTION", "Except_000042_251213_1200.log", "Exception:#NewLine", "Test", "failed"))
            {
                try
                {
                    string text = WaitForNewWindow("^Exception:", new string[0]);
                    Assert.NotNull(text);
                    Assert.Equal("Exception:" + "\n" + " Test failed ", XDoTool("getwindowname " + text).TrimEnd('\n'));
                    Assert.NotEmpty(Windows("^Exception$"));
                    string ok = WaitForNewWindow("^OK$", before);
                    Assert.NotNull(ok);
                    Click(ok);
                    Assert.True(p.WaitForExit(20000), "viewer closed, process ended");
                    Assert.Equal(0, p.ExitCode);
                }
                finally { Kill(p); }
            }
        }

        /// <summary>
        /// /EXCEPTION with only the file name: the message box "Can not Display Exception" (its OK button the only
        /// window) comes before the viewer; after its OK the viewer opens with no text.
        /// </summary>
        [Fact]
        public void Exception_WithoutText_ShowsCanNotDisplay_ThenAnEmptyViewer()
        {
            string[] before = Windows("^OK$");
            using (Process p = Run("/EXCEPTION", "Except_1.log"))
            {
                try
                {
                    string box = WaitForNewWindow("^OK$", before);
                    Assert.NotNull(box);
                    Assert.Empty(Windows("^Save to USB$"));
                    Click(box);
                    Assert.NotNull(WaitForNewWindow("^Save to USB$", new string[0]));
                    Assert.NotEmpty(Windows("^Exception$"));
                    Assert.Empty(Windows("^Exception:"));
                    Assert.False(p.HasExited);
                }
                finally { Kill(p); }
            }
        }

        #endregion

        #region CHECKSYSTEM

        /// <summary>
        /// CHECKSYSTEM &lt;ticks&gt;: the system check removes the WaitSD.crd marker of the loader folder, then sets the
        /// clock, suspends and reboots (the device's part: nothing here) and the process ends.
        /// </summary>
        [Fact]
        public void CheckSystem_RemovesTheWaitMarker_AndEnds()
        {
            string marker = Path.Combine(dir, "FlashDisk", "LOADER", "WaitSD.crd");
            Directory.CreateDirectory(Path.GetDirectoryName(marker));
            File.WriteAllText(marker, "");
            using (Process p = Run("CHECKSYSTEM", new DateTime(2026, 12, 13, 12, 0, 0).Ticks.ToString()))
            {
                try
                {
                    Assert.True(p.WaitForExit(60000), "CHECKSYSTEM ends");
                }
                finally { Kill(p); }
            }
            Assert.False(File.Exists(marker));
        }

        #endregion

        #region TESTBOARD

        /// <summary>
        /// TESTBOARD with the printer port (the board's ComPortPrinter, COM3) on a line that echoes: the result file
        /// holds the board line and the failed DIO test (the desktop board has no DIO), no printer failure.
        /// </summary>
        [Fact]
        public void TestBoard_PrinterEchoes_NoPrinterFailure()
        {
            string[] lines = TestBoard(true);
            Assert.StartsWith("Test Result Board \"", lines[0]);
            Assert.Contains("Test DIO failed", lines);
            Assert.DoesNotContain("Test Printer failed", lines);
        }

        /// <summary>TESTBOARD with a printer line that stays silent: "Test Printer failed" is written.</summary>
        [Fact]
        public void TestBoard_PrinterSilent_PrinterFailed()
        {
            string[] lines = TestBoard(false);
            Assert.StartsWith("Test Result Board \"", lines[0]);
            Assert.Contains("Test Printer failed", lines);
        }

        string[] TestBoard(bool echo)
        {
            string result = Path.Combine(dir, "FlashDisk", "InstallTest.Result.txt");
            // an old result is removed first
            File.WriteAllText(result, "old\r\n");
            int com = new Peldetix.Firmware.BaseBoards.TR.TRNullBoard().ComPortPrinter;
            using (Pty printer = new Pty(Path.Combine(dir, "COM" + com)))
            {
                if (echo)
                    printer.BytesReceived += b => printer.Write(b);
                printer.Listen();
                using (Process p = Run("TESTBOARD"))
                {
                    try
                    {
                        Assert.True(p.WaitForExit(60000), "TESTBOARD ends");
                    }
                    finally { Kill(p); }
                }
            }
            return File.ReadAllLines(result);
        }

        #endregion
    }
}
