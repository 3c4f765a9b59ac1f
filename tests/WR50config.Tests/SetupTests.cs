/*
 * Drives the WR50 setup dialogs against a simulated module bus on a pseudo-terminal, with a serial
 * port set up by WR50.InitComm and held open for each test. Each Get method fills a dialog's text
 * boxes from the modules, and each Set method writes edited values back. The tests check the
 * boxes, the values the bus modules keep and the frames they logged. Module slot 1 answers as UUb
 * and slot 11 as IU, and slot 13 holds the PCU version the IU dialog reads. One test also runs a
 * UU module object on FakePort under a comma-decimal culture.
 */
using System.Globalization;
using System.IO.Ports;
using System.Linq;
using System.Reflection;
using System.Threading;
using Peldetix.Library.SerialDriver;
using Peldetix.Stubs.WR50ModuleBus;
using WR50.config;
using Xunit;

namespace WR50config.Tests
{
    /// <summary>Setup (behind the access code): the calibration dialogs on the module bus.</summary>
    public class SetupTests
    {
        [Fact]
        public void Setup_UU_reads_the_module_and_stores_the_edited_gain()
        {
            using (BusLine line = new BusLine())
            using (SerialPort p = line.OpenPort())
            {
                FrmSetupUU f = new FrmSetupUU(65);
                f.SetupGetUU();
                Assert.Equal(new[] { "UU,1.95,10.11.07", "Channel UUb", "0.0012", "UU 10123-2" },
                    new[] { f.txtVersion.Text, f.txtRemark.Text, f.txtGainA.Text, f.txtPCUb.Text });
                f.txtGainA.Text = "0.0031";
                f.SetupSetUU();
                // Set stores gain A as the edited text followed by ",1.0", and its closing frame
                // puts the module into Safe.
                Assert.Equal("0.0031,1.0", line.Bus.Modules[1].Values["ga"]);
                Assert.Equal("UUb Safe", line.Frames.Last());
            }
        }

        [Fact]
        public void Setup_IU_fills_the_gains_tab_and_stores_the_type_without_spoiling_the_next_command()
        {
            using (BusLine line = new BusLine())
            using (SerialPort p = line.OpenPort())
            {
                FrmSetupIU f = new FrmSetupIU();
                f.SetupGetIU();
                Assert.Equal(new[] { "0.001000", "0.023000", "... 20.5A ...", "0.100000", "0.001000", "... 1A ..." },
                    new[] { f.txtShuntA1.Text, f.txtShuntA1c.Text, f.lblA1.Text, f.txtShuntB2.Text, f.txtShuntB2c.Text, f.lblB2.Text });
                Assert.Equal("WR14", f.cbxWRType.Text);
                f.txtShuntB1c.Text = "0.015";
                // SelectedIndex 2 goes out as type 3 in the VT3 frame, one above the list index.
                // That frame has to arrive whole and apart from the Safe frame that follows it.
                f.cbxWRType.SelectedIndex = 2;
                f.SetupSetIU();
                var iu = line.Bus.Modules[11].Values;
                Assert.Equal(new[] { "0.015,1.00e-1,1A", "3" }, new[] { iu["gb"], iu["vt"] });
                Assert.Equal(new[] { "IU VT3", "IU Safe" }, line.Frames.Skip(line.Frames.Length - 2).ToArray());
            }
        }

        [Fact]
        public void Setup_IU_with_an_unknown_type_still_stores_the_gains()
        {
            using (BusLine line = new BusLine())
            using (SerialPort p = line.OpenPort())
            {
                // Type 7 matches no entry of the type list, so Get selects nothing, and Set leaves
                // the stored type at 7.
                line.Bus.Modules[11].Values["vt"] = "7";
                FrmSetupIU f = new FrmSetupIU();
                f.SetupGetIU();
                Assert.Null(f.cbxWRType.SelectedItem);
                f.txtShuntB1c.Text = "0.015";
                f.SetupSetIU();
                Assert.Equal(new[] { "0.015,1.00e-1,1A", "7" }, new[] { line.Bus.Modules[11].Values["gb"], line.Bus.Modules[11].Values["vt"] });
                Assert.Equal("IU Safe", line.Frames.Last());
            }
        }

        [Fact]
        public void Versions_and_IU_gains_keep_their_dot_in_a_comma_culture()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // de-DE writes decimals with a comma. The old culture is restored in finally so later
            // tests on this thread keep theirs.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                using (BusLine line = new BusLine())
                using (SerialPort p = line.OpenPort())
                {
                    // PCU 2.05 is below 2.07, not 205.
                    line.Bus.Modules[13].Values["v1"] = "PCU,2.05,30.05.05";
                    FrmSetupIU f = new FrmSetupIU();
                    f.SetupGetIU();
                    Assert.False((bool)typeof(FrmSetupIU).GetField("bPCU207", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f));
                    Assert.Equal(new[] { "0.001000", "0.023000" }, new[] { f.txtShuntA1.Text, f.txtShuntA1c.Text });
                }
                ClModuleUU uu = new ClModuleUU(new FakePort(ModuleBus.WR50()), GALDAVIK_Module.ModUUb);
                uu.Init();
                Assert.Equal(1.95, uu.Version.dblVersion);
                // A UU gain read, changed and written back keeps its value.
                uu.QueryUUGains();
                // The gain read from the module is 0.0012, and adding 0.0003 gives 0.0015. NewGain
                // makes Control send it, and the value must come through that unchanged.
                uu.GainA.dblKorrValue += 0.0003;
                uu.GainA.NewGain = true;
                uu.Control();
                Assert.Equal(0.0015, uu.GainA.dblKorrValue, 6);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void Setup_PCU_and_LDU_show_limits_and_version()
        {
            using (BusLine line = new BusLine())
            using (SerialPort p = line.OpenPort())
            {
                FrmSetupPCU pcu = new FrmSetupPCU();
                pcu.SetupGetPCU();
                // Pmax 2750 is Umax 55.00 times Imax 50.00.
                Assert.Equal(new[] { "PCU,2.07,30.05.05", "55.00", "50.00", "2750" },
                    new[] { pcu.txtVersion.Text, pcu.txtUmax.Text, pcu.txtImax.Text, pcu.txtPmax.Text });
                FrmSetupLDU ldu = new FrmSetupLDU();
                ldu.SetupGetLDU();
                Assert.Equal("LDU,3.01,12.03.08", ldu.Text1.Text);
            }
        }
    }
}
