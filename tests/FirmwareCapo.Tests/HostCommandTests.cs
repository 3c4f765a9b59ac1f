using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Peldetix.DataAdapter;
using Peldetix.Firmware;
using Peldetix.Firmware.Capo;
using Peldetix.Firmware.Capo.DataAdapters;
using Peldetix.Firmware.Capo.Drivers.DrvHost;
using Peldetix.Firmware.Capo.Drivers.DrvHost.CMD;
using Peldetix.Library.CE.Drivers;
using Peldetix.Library.CTD;
using Peldetix.Library.CTD.DeviceControl;
using Xunit;

namespace FirmwareCapo.Tests
{
    /// <summary>
    /// The PC's commands (018/020 Capo module) as the host link hands them to HostDrv.Execute (one line, reply text),
    /// and over the serial host link (COM1, a pseudo-terminal) where replies and results go to the PC's line.
    /// </summary>
    public class HostCommandTests
    {
        static string Exec(string cmd)
        {
            App.Main.ToString();
            return HostDrv.CreateInstance().Execute(cmd);
        }

        static void WaitIdle(Main m)
        {
            Assert.True(App.WaitFor(() => !m.DC.ActState.isWorking(), 60000), "measurement did not end");
            App.Ui(() => 0);
        }

        /// <summary>RM locks the local user out (remote), SL gives control back; unknown text is refused.</summary>
        [Fact]
        public void RemoteLocalAndUnknown()
        {
            Assert.Equal("*0 ok", Exec("RM"));
            Assert.True(UserLockOut.isActive);
            Assert.Equal("*0 ok", Exec("SL"));
            Assert.False(UserLockOut.isActive);
            Assert.Equal("*1 unkn", Exec("NOSUCHCMD"));
            Assert.Equal(string.Empty, Exec("   "));
        }

        /// <summary>GV 2 (firmware download of the PC) and GETLICENSE report type, version, serial and rent times.</summary>
        [Fact]
        public void VersionAndLicence()
        {
            string[] gv = Exec("GV 2").Split(',');
            Assert.Equal("CAPO2.5Sim", gv[0]);
            Assert.Equal(typeof(Main).Assembly.GetName().Version.ToString(), gv[1]);
            Assert.Equal("342099", gv[2]);
            Assert.StartsWith("0:Firmware:", Exec("GETLICENSE"));
            Assert.Contains(",1:Remote Toolbox:", Exec("GETLICENSE"));
        }

        /// <summary>
        /// MU over the host line starts the measurement with the PC's parameters (U=, F=, T=): "*0 ok", then the
        /// results as "@*R0" lines with the set test voltage and frequency; ?S reports the state and STOP ends it.
        /// </summary>
        [Fact]
        public void MeasureOverHostLine_ResultsStatusAndStop()
        {
            Main m = App.Main;
            WaitIdle(m);
            App.HostLine.Clear();
            App.HostLine.WriteLine("MU U=500,F=60,T=UST B");
            Assert.True(App.WaitFor(() => App.HostLine.Received.Contains("@*R0"), 15000), App.HostLine.Received);
            Assert.Contains("*0 ok", App.HostLine.Received);
            string line = App.HostLine.Received.Split('\n').First(l => l.StartsWith("@*R0"));
            string[] v = line.Split(',');
            Assert.Equal(500.0, double.Parse(v[4], System.Globalization.CultureInfo.InvariantCulture));
            Assert.Equal(60.0, double.Parse(v[5], System.Globalization.CultureInfo.InvariantCulture), 2);
            Assert.StartsWith("STAT,", Exec("?S"));
            Assert.True(m.DC.ActState.isWorking());
            Assert.Equal("*0 ok", Exec("STOP"));
            Assert.True(App.WaitFor(() => !m.DC.ActState.isWorking(), 5000));
            Exec("SL");
        }

        /// <summary>
        /// A result line for the PC (@*R0) keeps one field per value with '.' decimals under a comma culture, and with
        /// no PC port in use (a command from the USB connection handler) the result is dropped, not thrown.
        /// </summary>
        [Fact]
        public void ResultLine_CommaCultureAndNoPcPort()
        {
            Main m = App.Main;
            WaitIdle(m);
            GotResultEventArgs res = null;
            EventHandler<GotResultEventArgs> take = (s, e) => { if (e.MeasFlgs.bLast) res = e; };
            m.DC.GotResult += take;
            try { MeasurementTests.Measure(m); }
            finally { m.DC.GotResult -= take; }
            HostDrv host = HostDrv.CreateInstance();
            Host pc = HostDrv.LastCmdHost;
            HostCMD.CMDResultType = HostCMD.eResultType.Values;
            HostCMD.CMDStartShowResults = true;
            HostCMD.CMDStart = true;
            try
            {
                App.HostLine.Clear();
                App.Ui(() =>
                {
                    CultureInfo c = Thread.CurrentThread.CurrentCulture;
                    Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
                    try { host.SendResult(res); }
                    finally { Thread.CurrentThread.CurrentCulture = c; }
                });
                Assert.True(App.WaitFor(() => App.HostLine.Received.Contains("@*R0"), 5000), App.HostLine.Received);
                string[] v = App.HostLine.Received.Split('\n').First(l => l.StartsWith("@*R0")).Split(',');
                Assert.Equal(2000.0, double.Parse(v[4], CultureInfo.InvariantCulture));
                Assert.Equal(50.0, double.Parse(v[5], CultureInfo.InvariantCulture), 2);

                HostDrv.LastCmdHost = null;
                App.Ui(() => host.SendResult(res));
            }
            finally
            {
                HostDrv.LastCmdHost = pc;
                HostCMD.CMDStart = false;
                HostCMD.CMDStartShowResults = false;
            }
        }

        /// <summary>??NEWDATA tells the PC that a result was stored (flag, profile guid, trafo check); CLR clears it.</summary>
        [Fact]
        public void NewDataFlag_AfterStoredResult()
        {
            Main m = App.Main;
            WaitIdle(m);
            MeasurementTests.Measure(m);
            string[] r = Exec("??NEWDATA").Split(',');
            Assert.Equal("??NEWDATA", r[0]);
            Assert.Equal("1", r[1]);
            Assert.Equal(DataAdapterMeasurement.GetInstance.Profil.Guid.ToString(), r[2]);
            Assert.StartsWith("??NEWDATA,1,", Exec("??NEWDATACLR"));
            Assert.StartsWith("??NEWDATA,0,0,", Exec("??NEWDATA"));
        }

        /// <summary>
        /// DATAEXCHANGE (the PC's archive download): the current profile and its Capo results go as XML rows to the
        /// PC's line, the reply ends with *eof*; EXPORTCSV 0 returns the CSV of the newest trafo check.
        /// </summary>
        [Fact]
        public void DataExchangeAndExportCsv()
        {
            Main m = App.Main;
            WaitIdle(m);
            if (DataAdapterMeasurement.GetInstance.GetCAPOResults().Length == 0)
                MeasurementTests.Measure(m);
            App.HostLine.Clear();
            Assert.Equal("*eof*\r\n", Exec("DATAEXCHANGEGETTRAFOS 2"));
            Assert.True(App.WaitFor(() => App.HostLine.Received.Contains("</Structure>"), 5000), App.HostLine.Received);
            Assert.Contains("<Profiles>", App.HostLine.Received);
            App.HostLine.Clear();
            Assert.Equal("*eof*\r\n", Exec("DATAEXCHANGEGETDATA 2,0,CAPOResult,*"));
            Assert.True(App.WaitFor(() => App.HostLine.Received.Contains("</Structure>"), 5000), App.HostLine.Received);
            Assert.Contains("<CAPOResult>", App.HostLine.Received);
            Assert.Contains("pF", App.HostLine.Received);

            string csv = Exec("EXPORTCSV 0");
            Assert.EndsWith("*eof*\r\n", csv);
            Assert.Contains("pF", csv);
        }

        /// <summary>XFR0/XFR1/XFR9 write a file sent by the PC in base64 blocks.</summary>
        [Fact]
        public void FileTransfer()
        {
            string dest = Path.Combine(App.Root, "xfer.bin");
            byte[] data = Enumerable.Range(0, 1500).Select(i => (byte)i).ToArray();
            Assert.Equal("*0 ok", Exec("XFR0 " + dest + "," + data.Length));
            Assert.Equal("*0 ok", Exec("XFR1 " + Convert.ToBase64String(data, 0, 1024)));
            Assert.Equal("*0 ok", Exec("XFR1 " + Convert.ToBase64String(data, 1024, data.Length - 1024)));
            Assert.Equal("*0 ok", Exec("XFR9"));
            Assert.Equal(data, File.ReadAllBytes(dest));
        }
    }
}
