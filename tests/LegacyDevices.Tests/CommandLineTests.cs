/*
 * Starts the device programs and the report program as child processes under mono with
 * command-line switches, then checks the switch values they echo, their error text and their exit
 * code. Run is the only place a process is launched, and each test calls it once and asserts on
 * the captured standard output and exit code.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

/// <summary>
/// The device programs started with /ex: /p: (or /dev: for the report program), as a separate
/// process under Mono.
/// </summary>
public class CommandLineTests
{
    static string Run(string exe, string arguments, out int exitCode)
    {
        // The executable path is built from the test's base directory and put in quotes, so a path
        // with spaces reaches mono as one argument. UseShellExecute must be false for output
        // redirection to work.
        var start = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, exe) + "\" " + arguments)
        {
            UseShellExecute = false,
            RedirectStandardOutput = true
        };
        using (Process process = Process.Start(start))
        {
            // Standard output is read to the end before WaitForExit. Waiting first could leave the
            // child blocked on a full pipe.
            string output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            exitCode = process.ExitCode;
            return output;
        }
    }

    [Fact]
    public void TRMark2ProgramHasNoFirmwareAddIn()
    {
        int exitCode;
        string output = Run("Peldetix.Toolbox.Device.TRSpyMark2.exe", "/ex:firmware /p:COM3", out exitCode);

        Assert.Contains("Execution(/ex:):firmware", output);
        Assert.Contains("Interface(/p:):COM3", output);
        Assert.Contains("No add-in for execution 'firmware'.", output);
        Assert.Equal(1, exitCode);
    }

    [Fact]
    public void MC2ProgramWithoutPortReportsTheFailedConnect()
    {
        int exitCode;
        string output = Run("Peldetix.Toolbox.Device.MC2.exe", "/ex:export", out exitCode);

        // Without /p: the echoed port value is empty, so the format error text must follow
        // directly on the next line.
        Assert.Contains("Interface(/p:):" + Environment.NewLine + "Input string was not in a correct format.", output);
        Assert.Equal(1, exitCode);
    }

    [Fact]
    public void ReportProgramPrintsDeviceGroupAndInterface()
    {
        int exitCode;
        string output = Run("Peldetix.Toolbox.Reports.exe", "/dev:TRMark2 /p:COM3", out exitCode);

        Assert.Contains("DeviceGroup(/dev:): TRMark2", output);
        Assert.Contains("Interface(/p:): COM3", output);
        Assert.Equal(1, exitCode);
    }
}
