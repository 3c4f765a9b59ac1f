using System;
using System.Linq;
using Peldetix.DataAdapter;
using Peldetix.Firmware.TR;
using Peldetix.Firmware.TR.Drivers.DrvHost;
using Peldetix.Firmware.TR.Drivers.DrvHost.CMD;
using Peldetix.Stubs.FlashBoardDevice;
using Xunit;

namespace FirmwareTR.Tests
{
    /// <summary>
    /// The PC's commands as the host link hands them to HostDrv.Execute (one line, reply text), and once over the
    /// serial host link (COM1, a pseudo-terminal).
    /// </summary>
    public class HostCommandTests
    {
        static string Exec(string cmd)
        {
            App.Main.ToString();
            return HostDrv.CreateInstance().Execute(cmd);
        }

        [Fact]
        public void RemoteLocalAndUnknown()
        {
            Assert.Equal("*0 ok", Exec("RM"));
            Assert.Equal("*0 ok", Exec("SL"));
            Assert.Equal("*1 unkn", Exec("NOSUCHCMD"));
            Assert.Equal(string.Empty, Exec("   "));
        }

        /// <summary>Parameters lose the separators around them ("10, 20"), but a value keeps its minus sign.</summary>
        [Fact]
        public void Parameters_SeparatorsDropped_SignKept()
        {
            App.Main.ToString();
            HostCMD.SubCommand sc = null;
            HostCMD.HOption opt = null;
            string prm = null;
            HostCMD cmd = HostDrv.FindCommand("EXPORTCSV", ref sc, ref opt, ref prm);
            Assert.Equal(new[] { "10", "20" }, cmd.SplitParams("10, 20"));
            Assert.Equal(new[] { "10", "-20" }, cmd.SplitParams("10, -20"));
        }

        [Fact]
        public void SerialNumberVersionAndStandard()
        {
            Assert.StartsWith("GS ", Exec("GS"));
            string[] gv = Exec("GV 2").Split(',');
            Assert.Equal("TRMk3", gv[0]);
            Assert.Matches(@"^\d+\.\d{4}$", gv[1]);
            // SO: the 4th character picks the standard, the reply reports the standard in force
            Assert.Equal("SO 000100", Exec("SO 0001"));
            Assert.Equal(DataAdapter.Standards.ANSI, Config.GetInstance.Standard);
            Assert.Equal("*0 ok", Exec("SETSTD 0"));
            Assert.Equal(clStandard.Get(DataAdapter.Standards.IEC).NameKurz, Exec("?SETSTD"));
        }

        [Fact]
        public void NonVolatileParameterAndEmergency()
        {
            // the PC driver reads the 250 V option this way on connect
            string opt = Exec("XPARAGET Opt250V");
            Assert.True(opt == "True" || opt == "False", opt);
            Assert.Equal("*1 unkn", Exec("XPARAGET NoSuchParameter"));
            Assert.Contains("UHKorr=", Exec("XPARASHOWALL"));
            Assert.Equal("*0 ok", Exec("GETEMERG"));
        }

        /// <summary>??NEWDATA reports a saved result (profile guid, check id) until the PC clears it with CLR.</summary>
        [Fact]
        public void NewDataFlag_SetBySave_ClearedByClr()
        {
            Main m = App.Main;
            App.Ui(() =>
            {
                Peldetix.Firmware.TR.DataAdapters.DataAdapterMeasurement.GetInstance.Profil.Name = "NewDataTrafo";
                App.Call(m, "btnSave_Click", m, EventArgs.Empty);
            });
            string[] nd = Exec("??NEWDATA").Split(',');
            Assert.Equal("??NEWDATA", nd[0]);
            Assert.Equal("1", nd[1]);
            Assert.Equal(Peldetix.Firmware.TR.DataAdapters.DataAdapterMeasurement.GetInstance.Profil.Guid.ToString(), nd[2]);
            Assert.Equal("1", Exec("??NEWDATACLR").Split(',')[1]);
            Assert.Equal("0", Exec("??NEWDATA").Split(',')[1]);
        }

        /// <summary>CSV export of the current measurement (EXPORTCSV 0) ends with *eof*.</summary>
        [Fact]
        public void ExportCsv_OfTheCurrentMeasurement()
        {
            string csv = Exec("EXPORTCSV 0");
            Assert.EndsWith("*eof*\r\n", csv);
            Assert.Contains(Peldetix.Firmware.TR.Res.MainRes.PrtRep_TitNamePlate, csv);
            Assert.Contains(Peldetix.Firmware.TR.Res.MainRes.PrtRep_ColTitle_Phase, csv);
        }

        /// <summary>TS with taps beyond the last on both windings: the tap changer stays on real taps (the last ones).</summary>
        [Fact]
        public void SetTap_BeyondTheLast_StaysOnTheLastTaps()
        {
            Main m = App.Main;
            ArchiveTests.NewYnd(m, "TapTrafo", 3, 2);
            App.Ui(() => Exec("TS 9,9"));
            Assert.Same(App.Ui(() => m.tapChanger.TapsPrimary.Last()), App.Ui(() => m.tapChanger.CurrentTapPrimary));
            Assert.Same(App.Ui(() => m.tapChanger.TapsSecondary.Last()), App.Ui(() => m.tapChanger.CurrentTapSecondary));
        }

        /// <summary>
        /// Over the serial host link: GS answers with the serial number, MF starts the three phases ("*6 Wait"),
        /// the results come as M lines and the end as "*0 ok".
        /// </summary>
        [Fact]
        public void SerialHostLink_MeasuresAndReportsResults()
        {
            Main m = App.Main;
            ArchiveTests.NewYnd(m, "HostTrafo", 1);
            Pty pc = App.HostLine;
            pc.Clear();
            pc.WriteLine("GS");
            Assert.True(App.WaitFor(() => pc.Received.Contains("GS "), 5000), pc.Received);

            pc.Clear();
            pc.WriteLine("MF 1");
            Assert.True(App.WaitFor(() => pc.Received.Contains("*6 Wait"), 5000), pc.Received);
            Assert.True(App.WaitFor(() => pc.Received.Contains("*0 ok"), 60000), pc.Received);
            string[] results = pc.Received.Split('\r', '\n').Where(l => l.StartsWith("M")).ToArray();
            Assert.Contains(results, l => l.StartsWith("MA,"));
            Assert.Contains(results, l => l.StartsWith("MC,"));
            float ratio = float.Parse(results.Last(l => l.StartsWith("MA,")).Split(',')[1], System.Globalization.CultureInfo.InvariantCulture);
            Assert.InRange(ratio, 25f, 26f);

            // on a device with a decimal comma the phase result keeps its four fields
            System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
            System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try
            {
                string[] ga = Exec("GA").Split(',');
                Assert.Equal(4, ga.Length);
                Assert.InRange(float.Parse(ga[1], System.Globalization.CultureInfo.InvariantCulture), 25f, 26f);
            }
            finally
            {
                System.Globalization.CultureInfo.CurrentCulture = culture;
            }
        }
    }
}
