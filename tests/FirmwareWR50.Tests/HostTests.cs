using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using Peldetix.Firmware.WR50;
using Peldetix.Firmware.WR50.DevControl;
using Xunit;

namespace FirmwareWR50.Tests
{
    /// <summary>
    /// The PC link as the PC side (023 Peldetix.Device.WRxx over 020's DriverBase) uses it: a command line ended by
    /// CR on the host port (COM1, a pty), the answer lines back, ended by a status line "*n text" or "*eof*".
    /// </summary>
    static class Pc
    {
        public static List<string> Send(string command, int timeoutMs = 10000)
        {
            App.Main.ToString();
            App.HostLine.Clear();
            App.HostLine.WriteLine(command);
            List<string> lines = new List<string>();
            App.WaitFor(() =>
            {
                // "*10 Msg,..." lines come unasked (demag steps, messages): they answer no command
                lines = App.HostLine.Received.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries).Where(l => !l.StartsWith("*10 Msg,")).ToList();
                return lines.Any(l => l == "*eof*" || System.Text.RegularExpressions.Regex.IsMatch(l, @"^\*\d+ ") || l.StartsWith("*R0,"));
            }, timeoutMs);
            return lines;
        }
    }

    public class HostTests
    {
        [Fact]
        public void Identification_AsThePcConnects()
        {
            List<string> v = Pc.Send("?SIVER");
            Assert.Equal("*1 Ok", v.Last());
            string[] f = v[0].Split(',');
            Assert.StartsWith("WR50", f[0]);
            Assert.Equal("283097", f[2].Replace("-", ""));

            List<string> ch = Pc.Send("?CHANNELS");
            Assert.Equal(new[] { "3", "*1 Ok" }, ch.ToArray());

            List<string> lic = Pc.Send("GETLICENSE");
            Assert.StartsWith("0:Firmware:", lic[0]);
            Assert.Equal("*1 Ok", lic.Last());
        }

        [Fact]
        public void UnknownCommand_AnswersSyntaxError()
        {
            Assert.Equal(new[] { "*2 Syntax error" }, Pc.Send("NOSUCHCOMMAND 1").ToArray());
        }

        [Fact]
        public void Help_ListsCommandsUpToEof()
        {
            List<string> h = Pc.Send("XHELP");
            Assert.Equal("*eof*", h.Last());
            Assert.Contains("CSTART", h);
            Assert.Contains("RESETWD", h);
        }

        /// <summary>
        /// Remote measurement as the PC runs it: SETREMOTE 1, CSTART, ?GRESALL until resistances come, CSTORE,
        /// CSTOP, ??NEWDATA names the stored measurement, SETLOCAL 0.
        /// </summary>
        [Fact]
        public void RemoteMeasurement_StartResultsStoreStopNewData()
        {
            Meas.WaitIdle();
            Assert.Equal("*1 Ok", Pc.Send("SETREMOTE 1").Last());
            try
            {
                Assert.Equal("*1 Ok", Pc.Send("??NEWDATACLR").Last());
                Assert.Equal("*1 Ok", Pc.Send("CSTART").Last());
                string[] r = null;
                Assert.True(App.WaitFor(() =>
                {
                    string line = Pc.Send("?GRESALL").FirstOrDefault(l => l.StartsWith("*R0,"));
                    if (line == null) return false;
                    r = line.Split(',');
                    float r1;
                    return float.TryParse(r[4], NumberStyles.Float, CultureInfo.InvariantCulture, out r1) && r1 > 0 && r1 < 10;
                }, 40000), "no resistance in ?GRESALL");
                Assert.True(App.WaitFor(() => App.Ui(() => ((System.Windows.Forms.Button)App.Field(App.Main, "btnStore")).Enabled), 20000));
                Assert.Equal("*1 Ok", Pc.Send("CSTORE").Last());
                Assert.Equal("*1 Ok", Pc.Send("CSTOP").Last());
                Meas.WaitIdle();
                string nd = Pc.Send("??NEWDATA").First();
                Assert.StartsWith("??newdata,1,", nd);
            }
            finally
            {
                Meas.Stop();
                Assert.Equal("*1 Ok", Pc.Send("SETLOCAL 0").Last());
            }
        }

        /// <summary>Length correction (cable resistance per length) set and read back over the link (SETLENCORR active,unit,length).</summary>
        [Fact]
        public void LengthCorrection_SetAndGet()
        {
            try
            {
                Assert.Equal("*1 Ok", Pc.Send("SETLENCORR True,3,250").Last());
                List<string> g = Pc.Send("?SETLENCORR");
                Assert.Equal("LenCorr,True,3,250,Ohm/km,4", g[0]);
                Assert.Equal(4f, Meas.DC.LengthCorr);
                // the measured value is shown per km: 250 m of cable -> raw value x 4
                try
                {
                    Meas.Start();
                    var r = Meas.Result;
                    Assert.InRange(r.Ch[0].dWidKorrLC / r.Ch[0].dWidUnkorrigiert, 3.99f, 4.01f);
                }
                finally { Meas.Stop(); }
                Assert.Equal("*5 Missing parameter", Pc.Send("SETLENCORR").Last());
            }
            finally
            {
                Pc.Send("SETLENCORR False,1,1");
            }
            Assert.Equal(1f, Meas.DC.LengthCorr);
        }

        /// <summary>
        /// Host watchdog (SETWD seconds): a measurement started from the PC is stopped when the PC stays silent
        /// longer than the watchdog time, as if Stop had been pressed.
        /// </summary>
        [Fact]
        public void Watchdog_SilentPc_StopsMeasurement()
        {
            Meas.WaitIdle();
            Assert.Equal("*6 Too many parameter", Pc.Send("SETWD 1,2").Last());
            Assert.Equal("*1 Ok", Pc.Send("SETREMOTE 1").Last());
            try
            {
                Assert.Equal("*1 Ok", Pc.Send("SETWD 5").Last());
                Assert.Equal("*1 Ok", Pc.Send("CSTART").Last());
                Assert.True(App.WaitFor(() => Meas.Status != DeviceControl.eDeviceStatus.Off, 20000), "not started");
                Assert.True(App.WaitFor(() => Meas.Status == DeviceControl.eDeviceStatus.Off, 30000), "watchdog did not stop");
            }
            finally
            {
                Pc.Send("SETWD 0");
                Meas.Stop();
                Assert.Equal("*1 Ok", Pc.Send("SETLOCAL 0").Last());
            }
        }
    }
}
