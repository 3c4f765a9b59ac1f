using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Xunit;

namespace FirmwareCT1.Tests
{
    /// <summary>
    /// Peldetix.Firmware.CT1.exe started as the README says, as its own process under Mono from a copy of the build
    /// output in a temp folder (FlashDisk\Config\ctt1.cfg with Simulation=False, "USB HD" beside it), with the main
    /// board stand-in (stubs/CT1BoardDevice) linked as COM2 in that folder. Its windows are found through xdotool on
    /// an Xvfb display of its own: Mono names each control's X window after its Text.
    /// </summary>
    public class ReadmeStartTests : IDisposable
    {
        readonly string dir = Path.Combine(Path.GetTempPath(), "ct1readme_" + Guid.NewGuid().ToString("N"));
        readonly string display;
        readonly Process xvfb;

        public ReadmeStartTests()
        {
            int n = 200 + new Random().Next(500);
            while (File.Exists("/tmp/.X11-unix/X" + n)) n++;
            display = ":" + n;
            xvfb = Process.Start(new ProcessStartInfo("Xvfb", display + " -nolisten tcp") { UseShellExecute = false });
            App.WaitFor(() => File.Exists("/tmp/.X11-unix/X" + n), 10000);
            Directory.CreateDirectory(Path.Combine(dir, "FlashDisk", "Config"));
            Directory.CreateDirectory(Path.Combine(dir, "USB HD"));
            foreach (string f in Directory.GetFiles(App.Root))
                if (new[] { ".dll", ".exe", ".config", ".so" }.Contains(Path.GetExtension(f)))
                    File.Copy(f, Path.Combine(dir, Path.GetFileName(f)));
            File.WriteAllText(Path.Combine(dir, "FlashDisk", "Config", "ctt1.cfg"), "[CT-T1]\r\nSimulation=False\r\n");
        }

        public void Dispose()
        {
            Process.Start("kill", xvfb.Id.ToString()).WaitForExit();
            xvfb.WaitForExit(5000);
            try { Directory.Delete(dir, true); } catch (IOException) { }
        }

        /// <summary>mono &lt;exe&gt; args in the temp folder; the firmware keeps the test host's LD_PRELOAD (pty shims).</summary>
        Process Run(string exe, string args, StringBuilder output, bool preload)
        {
            ProcessStartInfo si = new ProcessStartInfo("mono", "\"" + exe + "\" " + args);
            si.WorkingDirectory = dir;
            si.UseShellExecute = false;
            si.RedirectStandardOutput = true;
            si.RedirectStandardError = true;
            si.EnvironmentVariables["MONO_IOMAP"] = "all";
            si.EnvironmentVariables["DISPLAY"] = display;
            if (!preload) si.EnvironmentVariables.Remove("LD_PRELOAD");
            Process p = Process.Start(si);
            p.OutputDataReceived += (s, e) => { lock (output) output.AppendLine(e.Data); };
            p.ErrorDataReceived += (s, e) => { lock (output) output.AppendLine(e.Data); };
            p.BeginOutputReadLine();
            p.BeginErrorReadLine();
            return p;
        }

        string XDoTool(string args)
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

        string Window(string nameRegex, int ms = 60000)
        {
            string w = null;
            App.WaitFor(() => (w = XDoTool("search --onlyvisible --name \"" + nameRegex + "\"").Split('\n').FirstOrDefault(x => x != "")) != null, ms);
            Assert.True(w != null, "no window " + nameRegex);
            return w;
        }

        static void Kill(Process p)
        {
            if (!p.HasExited) p.Kill();
            p.WaitForExit(5000);
        }

        /// <summary>/EXCEPTION &lt;file&gt; &lt;words&gt;, then "Save to USB": the report is written onto the board's USB key.</summary>
        [Fact]
        public void ExceptionReportIsSavedToTheUsbKey()
        {
            var output = new StringBuilder();
            using (Process p = Run(Path.Combine(dir, "Peldetix.Firmware.CT1.exe"), "/EXCEPTION Except_000042.log Test failed", output, true))
            {
                try
                {
                    XDoTool("mousemove --window " + Window("^Save to USB$") + " 5 5 click 1");
                    string file = Path.Combine(dir, "USB HD", "Except_000042.log");
                    Assert.True(App.WaitFor(() => File.Exists(file), 20000), "no report on the USB key");
                    Assert.Contains("Test failed", File.ReadAllText(file));
                }
                finally { Kill(p); }
            }
        }

        /// <summary>
        /// Start held on the main screen (auto, "Exci &amp; TR", winding X1-X2): the excitation, knee points and ratio
        /// are stored in FlashDisk\MEASUREMENT\Measurement.xml under the result names the PC programs read back.
        /// </summary>
        [Fact]
        public void KneePointMeasurementIsStoredUnderItsNames()
        {
            string root = App.Root;
            string board = Path.Combine(root.Replace(Path.Combine("tests", "FirmwareCT1.Tests"), Path.Combine("stubs", "CT1BoardDevice")), "CT1BoardDevice.exe");
            string xml = Path.Combine(dir, "FlashDisk", "MEASUREMENT", "Measurement.xml");
            var boardOut = new StringBuilder();
            var output = new StringBuilder();
            using (Process b = Run(board, "COM2", boardOut, false))
            using (Process p = Run(Path.Combine(dir, "Peldetix.Firmware.CT1.exe"), "", output, true))
            {
                try
                {
                    Assert.True(App.WaitFor(() => boardOut.ToString().Contains("gcix"), 60000), "board not read: " + output);
                    string start = Window("^Start$");
                    Thread.Sleep(3000);
                    // the start button (uctrMeasurementStarter.btnGo at 3,64, 79x48) is held for its 750 ms
                    XDoTool("mousemove --window " + start + " 40 88 mousedown 1 sleep 1.5 mouseup 1");
                    Assert.True(App.WaitFor(() => File.Exists(xml) && File.ReadAllText(xml).Contains(",ResultTR,"), 90000),
                        "no results stored; board: " + boardOut);
                }
                finally
                {
                    Kill(p);
                    Kill(b);
                }
            }
            string[] types = File.ReadAllLines(xml).Where(l => l.Contains("<DATARROW>") && l.Split(',').Length == 11)
                .Select(l => l.Split(',')[2]).Distinct().OrderBy(t => t).ToArray();
            Assert.Equal(new[] { "Excitation", "ResultASA1050", "ResultIEEE30", "ResultIEEE45", "ResultTR", "Turnsratio" }, types);
        }
    }
}
