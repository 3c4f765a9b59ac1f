using System;
using System.Linq;
using System.Threading;
using Peldetix.Firmware;
using Peldetix.Firmware.CT1;
using Peldetix.Firmware.CT1.Drivers.DrvHost;
using Xunit;

namespace FirmwareCT1.Tests
{
    /// <summary>
    /// The PC link (COM1, a pseudo-terminal; the PC is the test): the commands the PC module (019 CTxxDevice)
    /// sends on connect and for a measurement.
    /// </summary>
    public class HostTests
    {
        /// <summary>Sends one line and returns what the firmware answered (up to the line end).</summary>
        static string Ask(string line, int ms = 5000)
        {
            App.Main.ToString();
            App.HostLine.Clear();
            App.HostLine.WriteLine(line);
            Assert.True(App.WaitFor(() => App.HostLine.Received.Contains("\n"), ms), "no answer to " + line);
            Thread.Sleep(100);
            return App.HostLine.Received.Split('\n')[0].TrimEnd('\r');
        }

        [Fact]
        public void ConnectSequence()
        {
            Assert.Equal("*0 ok", Ask("RM"));
            bool locked = App.Ui(() => UserLockOut.GetInstance.Visible);
            Assert.Equal("*0 ok", Ask("SL"));
            Assert.True(locked);
            Assert.Equal("*0 ok", Ask("RM"));
            // name, firmware version, serial number of the main board (019 CheckDevice reads them)
            Assert.Matches(@"^CTT1,\d+\.\d+\.\d+\.\d+,342099,", Ask("GV 2"));
            // no key entered: the firmware option runs on the rent time the device starts with (90 days)
            Assert.Equal("0:Firmware:90,1:Remote Toolbox:0", Ask("GETLICENSE"));
            Assert.Equal("STAT,Ready,ffff", Ask("?S"));
            Assert.Equal("*0 ok", Ask("SL"));
            Assert.False(App.Ui(() => UserLockOut.GetInstance.Visible));
            Assert.Equal("*1 unkn", Ask("NOSUCH"));
        }

        /// <summary>
        /// MU from the PC (after the user has looked at results on the device): the winding X1-X2 is measured with the
        /// PC's limits and the results come back as one "@*R01" block (knee points, ACT and excitation values).
        /// </summary>
        [Fact]
        public void RemoteMeasurementSendsResults()
        {
            MeasurementSteps.EnsureResults();
            MeasurementSteps.ShowResults();
            Assert.Equal("*0 ok", Ask("RM"));
            string got;
            try
            {
                App.HostLine.Clear();
                App.HostLine.WriteLine("MU T=U,X=X1-X2,UL=200,IL=1");
                App.WaitFor(() => App.HostLine.Received.Contains("Turnsratio;"), 60000);
                got = App.HostLine.Received;
            }
            finally
            {
                Ask("SL");
            }
            Assert.StartsWith("*0 ok", got);
            Assert.True(got.Contains("@*R01,X1-X2;"), got + App.OpenForms() + string.Join(" ", App.Board.Board.Commands.Where(c => c != "gif" && c != "gACK").Reverse().Take(12)));
            Assert.Matches(@"IEEE45;(9\d|10\d)\.\d;V;", got);
            Assert.Contains("gADeExTr,1,2", App.Board.Board.Commands);
        }

        /// <summary>A measurement parameter the firmware does not know is answered with "*7 Internal" and the reason.</summary>
        [Fact]
        public void UnknownParameterIsReported()
        {
            string answer = Ask("MU T=U,Q=1");
            Ask("SL");      // a measure command switches to remote first
            Assert.StartsWith("*7 Internal", answer);
        }
    
        /// <summary>
        /// The PC reads the device archive (DATAEXCHANGEGETTRAFOS 0, as 019 does): the saved transformer is listed
        /// as an XML Profiles row with its name and guid; its rows (DATAEXCHANGEGETDATA) end with "*eof*" too.
        /// </summary>
        [Fact]
        public void PcReadsDeviceArchive()
        {
            App.Main.ToString();
            if (App.Ui(() => Peldetix.Firmware.DataAdapters.DataAdapterDeviceFast.GetInstance.Transformers.Length) == 0)
                new ArchiveTests().SaveStoresMeasurementInDeviceArchive();
            var t = App.Ui(() => Peldetix.Firmware.DataAdapters.DataAdapterDeviceFast.GetInstance.Transformers[0].ProfilRow);
            App.HostLine.Clear();
            App.HostLine.WriteLine("DATAEXCHANGEGETTRAFOS 0");
            Assert.True(App.WaitFor(() => App.HostLine.Received.Contains("*eof*"), 10000));
            string xml = App.HostLine.Received;
            Assert.Contains("<Profiles>", xml);
            Assert.Contains("<Guid>" + t.Guid + "</Guid>", xml);
            Assert.Contains("<Name>" + t.Name + "</Name>", xml);

            App.HostLine.Clear();
            App.HostLine.WriteLine("DATAEXCHANGEGETDATA 0," + t.Guid + ",Profiles,*");
            Assert.True(App.WaitFor(() => App.HostLine.Received.Contains("*eof*"), 10000), App.HostLine.Received);
        }
    }
}
