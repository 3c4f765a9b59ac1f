using System.Collections.Generic;
using System.Text;
using System.Threading;
using Peldetix.Stubs.FlashBoardDevice;
using Peldetix.Toolbox.Device.uOhmJunior.Driver;
using Xunit;

/// <summary>
/// uOhmJunior device program (036): its managed driver opening a meter on a pseudo-terminal.
/// </summary>
public class uOhmJuniorTests
{
    /// <summary>
    /// An older meter answers the empty probe with a syntax error, then its serial number and
    /// short version; each CR-ended command is answered after 50 ms, as a meter takes its time.
    /// </summary>
    static void Meter(Pty pty, List<string> commands)
    {
        byte[] buf = new byte[256];
        StringBuilder line = new StringBuilder();
        int n;
        while ((n = pty.Read(buf)) > 0)
        {
            for (int i = 0; i < n; i++)
            {
                char c = (char)buf[i];
                if (c != '\r')
                {
                    line.Append(c);
                    continue;
                }
                string cmd = line.ToString();
                line.Length = 0;
                lock (commands)
                    commands.Add(cmd);
                string reply = cmd == "GS" ? "GS 104711" : cmd == "GV 1" ? "uJun 1.70" : "*1 syntax error";
                Thread.Sleep(50);
                pty.Write(Encoding.ASCII.GetBytes(reply + "\r"));
            }
        }
    }

    [Fact]
    public void OpenPortWaitsForTheMetersAnswerToTheProbe()
    {
        var commands = new List<string>();
        Pty meter = null;
        using (var port = new PtyPort(p => { meter = p; Meter(p, commands); }))
        {
            var driver = new uOhmJuniorDriver { PortName = port.PortName };
            Assert.True(driver.Connect());
            driver.ClosePort();
            // A line left in the input buffer, which OpenPort drops before its probe (Mono's
            // ReadExisting waits for a byte and, finding none yet, takes none).
            SpinWait.SpinUntil(() => meter != null, 2000);
            meter.Write(Encoding.ASCII.GetBytes("*0 ok\r"));
            Thread.Sleep(200);
            try
            {
                Assert.Equal(uOhmJuniorDriver.OPEN_STATUS.OPS_OK, driver.OpenPort());
            }
            finally
            {
                driver.ClosePort();
            }
        }
        lock (commands)
            Assert.Contains("GS", commands);
    }

    [Fact]
    public void OpenPortOnAnOpenPortReportsAnError()
    {
        using (var port = new PtyPort(p => Meter(p, new List<string>())))
        {
            var driver = new uOhmJuniorDriver { PortName = port.PortName };
            Assert.True(driver.Connect());
            try
            {
                Assert.Equal(uOhmJuniorDriver.OPEN_STATUS.OPS_COMMUNICATION_ERROR, driver.OpenPort());
            }
            finally
            {
                driver.ClosePort();
            }
        }
    }
}
