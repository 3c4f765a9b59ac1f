using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Peldetix.Firmware.WR50;
using Peldetix.Firmware.WR50.DevControl;
using Xunit;

namespace FirmwareWR50.Tests
{
    public class MeasurementTests
    {
        static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

        /// <summary>
        /// Without a measuring board and with Simulation=True/WrType=2 in WR50.cfg, the device control takes its own
        /// simulation of a WR50-12 (GetWRxxType), the main form is up and Start is offered.
        /// </summary>
        [Fact]
        public void WithoutBoard_SimulationConfig_MainFormRunsOnOwnSimulation()
        {
            Main m = App.Main;
            Assert.True(Config.GetInstance.SimulationActive);
            Assert.Equal(Config.WRTypes.WR50_12, Config.GetInstance.Type);
            Assert.True(App.WaitFor(() => App.Ui(() => ((System.Windows.Forms.Button)App.Field(m, "btnStart")).Enabled), 20000));
            Assert.True(App.Ui(() => m.Visible));
        }

        /// <summary>
        /// The modules' version replies ("IUx,1.07,09.07.05", dotted) read the same under a host culture with a decimal
        /// comma; the device control tells the WR50-12/WR50-2/WR100 apart by these numbers.
        /// </summary>
        [Fact]
        public void ModuleVersions_ReadWithDecimalCommaCulture()
        {
            CultureInfo old = System.Threading.Thread.CurrentThread.CurrentCulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                Assert.Equal(1.07f, new Peldetix.Firmware.WR50.Commands.IU(null, true).GetVersionInfo().fltVersion);
                Assert.Equal(1.07f, new Peldetix.Firmware.WR50.Commands.LDU(null, true).GetVersionInfo().fltVersion);
                Assert.Equal(1.02f, new Peldetix.Firmware.WR50.Commands.PCU(null, true).GetVersionInfo().fltVersion);
                Assert.Equal(1.03f, new Peldetix.Firmware.WR50.Commands.UU(null, Peldetix.Firmware.WR50.Commands.UU.Channel.A, true).GetVersionInfo().fltVersion);
            }
            finally { System.Threading.Thread.CurrentThread.CurrentCulture = old; }
        }

        /// <summary>GetSupplyIset2 queries the low-range current setting (index 2, set by "MM2"), not the one GetSupplyIset reads.</summary>
        [Fact]
        public void PCU_GetSupplyIset2_QueriesTheLowRangeSetting()
        {
            var pcu = new Peldetix.Firmware.WR50.Commands.PCU(null, true);
            string sent = null;
            pcu.Executing += (cmd, prm) => sent = cmd.Command;
            pcu.GetSupplyIset2();
            Assert.Equal("Mm2", sent);
        }

        /// <summary>
        /// Start, Store, Stop on the main form with the simulated WR50-12 and three channels (UChannels=3): each
        /// channel's resistance shows, Store writes one row per channel into the measurement file of the
        /// measurement without profile, Stop switches the current off and closes the file.
        /// </summary>
        [Fact]
        public void StartStoreStop_StoresOneRowPerChannel()
        {
            Main m = App.Main;
            Config cfg = Config.GetInstance;
            Assert.Equal(3, cfg.UChannels.Num);
            int before = Meas.MeasurementFiles().Length;

            DeviceControl.MeasurementData r;
            try
            {
                Meas.Start();
                r = Meas.Result;
                for (int ch = 0; ch < 3; ch++)
                    Assert.InRange(r.Ch[ch].dWidKorrLCTC, 1e-4f, 10f);   // simulated windings: some 10..200 mΩ
                App.Click("btnStore");
            }
            finally { Meas.Stop(); }

            string[] files = Meas.MeasurementFiles();
            Assert.Equal(before + 1, files.Length);
            string file = files.Last();
            string[][] rows = Meas.ResultRows(file);
            Assert.Equal(3, rows.Length);
            int chCol = Meas.Column(file, "Ch"), rCol = Meas.Column(file, "RValue");
            Assert.Equal(new[] { "1", "2", "3" }, rows.Select(x => x[chCol]).ToArray());
            for (int ch = 0; ch < 3; ch++)
                Assert.InRange(F(rows[ch][rCol]), r.Ch[ch].dWidKorrLCTC * 0.8f, r.Ch[ch].dWidKorrLCTC * 1.2f);
            Assert.Equal(DeviceControl.eDeviceStatus.Off, Meas.Status);
        }

        /// <summary>Stop without Store: nothing is stored (the split result file is only made by the first Store).</summary>
        [Fact]
        public void StartStopWithoutStore_StoresNothing()
        {
            App.Main.ToString();
            int before = Meas.MeasurementFiles().Length;
            try { Meas.Start(); }
            finally { Meas.Stop(); }
            Assert.Equal(before, Meas.MeasurementFiles().Length);
        }

        /// <summary>
        /// Auto-store to the USB key (Setup "AutoSafe USB"): each Store also appends to a CSV file in the USB folder,
        /// header first (profile, device, mode, range) and one line per channel.
        /// </summary>
        [Fact]
        public void AutoSafeUsb_StoreAppendsCsvOnUsbKey()
        {
            App.Main.ToString();
            Config cfg = Config.GetInstance;
            string[] old = Directory.GetFiles(App.UsbKey, "*.csv");
            cfg.AutoSafeUSB.Value = true;
            try
            {
                Meas.Start();
                App.Click("btnStore");
            }
            finally { Meas.Stop(); cfg.AutoSafeUSB.Value = false; }
            string csv = Directory.GetFiles(App.UsbKey, "*.csv").Except(old).Single();
            string[] lines = File.ReadAllLines(csv);
            Assert.Contains(lines, l => l.StartsWith("Device;WR50-1"));
            Assert.Equal(3, lines.Count(l => System.Text.RegularExpressions.Regex.IsMatch(l, @"^\d{4}-\d\d-\d\d \d\d:\d\d:\d\d;")));
        }

        /// <summary>
        /// Temperature correction: with correction on, channel T1 and reference 20 °C on copper (234.5), the shown
        /// value is the raw value times (Tref + k) / (T1 + k) of the simulated temperature; off, the factor is 1.
        /// </summary>
        [Fact]
        public void TemperatureCorrection_ScalesToReferenceTemperature()
        {
            Main m = App.Main;
            Config cfg = Config.GetInstance;
            try
            {
                Meas.Start();
                App.Ui(() =>
                {
                    cfg.TempCorrCuSelected.Value = true;
                    cfg.TempCorrAlSelected.Value = false;
                    cfg.TempCorrChannelT1.Value = true;
                    cfg.TempCorrChannelT2.Value = false;
                    cfg.TempCorrChannelT3.Value = false;
                    cfg.TempCorrChannelTExt.Value = false;
                    cfg.TempCorrReference.Value = 20f;
                    cfg.TempCorrEnabled.Value = true;
                });
                Assert.True(App.WaitFor(() => Meas.DC.TempCorr != 1f, 10000));
                DeviceControl.MeasurementData r = Meas.Result;
                float k = cfg.TempCorrCoefficientSelected;
                Assert.Equal(234.5f, k, 1);
                float expected = (20f + k) / (r.fTemp1 + k);
                Assert.InRange(Meas.DC.TempCorr, expected - 0.01f, expected + 0.01f);
                Assert.True(App.WaitFor(() =>
                {
                    DeviceControl.MeasurementData x = Meas.Result;
                    float f = x.Ch[0].dWidKorrLCTC / x.Ch[0].dWidKorrLC;
                    return Math.Abs(f - Meas.DC.TempCorr) < 0.01f;
                }, 10000));
            }
            finally
            {
                App.Ui(() => cfg.TempCorrEnabled.Value = false);
                Meas.Stop();
            }
            Assert.True(App.WaitFor(() => { App.Ui(() => App.Call(m, "CalcTempCorr")); return Meas.DC.TempCorr == 1f; }, 5000));
        }

        /// <summary>
        /// A new range set while charging is in sub-status Wait2 (Wait1 has already read the range), as the host's
        /// SetRange sets it: the measurement runs on the new set current, not on the one read in Wait1.
        /// </summary>
        [Fact]
        public void RangeSetDuringChargeWait2_IsApplied()
        {
            App.Main.ToString();
            DeviceControl dc = Meas.DC;
            Config cfg = Config.GetInstance;
            float saved = cfg.MeasurementRange.Value;
            bool set = false;
            try
            {
                Meas.WaitIdle();
                cfg.MeasurementRange.Value = 5f;
                dc.Range = 5f;
                dc.OnMainLoop = () =>
                {
                    if (!set && dc.Status == DeviceControl.eDeviceStatus.Charge && dc.SubStatus == DeviceControl.eDeviceSubStatus.Wait2)
                    {
                        cfg.MeasurementRange.Value = 4f;
                        dc.Range = 4f;
                        set = true;
                    }
                };
                Meas.Start();
                Assert.True(set);
                Assert.Equal(4f, dc.GetPCUData().Isoll);
            }
            finally
            {
                dc.OnMainLoop = null;
                Meas.Stop();
                cfg.MeasurementRange.Value = saved;
                dc.Range = saved;
            }
        }

        /// <summary>
        /// Channels taken out of the measurement (check boxes of R2 and R3 cleared on the main form): Store writes
        /// only channel 1's row.
        /// </summary>
        [Fact]
        public void OneChannel_StoresOneRow()
        {
            Main m = App.Main;
            Config cfg = Config.GetInstance;
            try
            {
                App.Ui(() => m.GetCkbRxVisible(1).Checked = false);
                App.Ui(() => m.GetCkbRxVisible(2).Checked = false);
                try
                {
                    Meas.Start();
                    App.Click("btnStore");
                }
                finally { Meas.Stop(); }
                string file = Meas.MeasurementFiles().Last();
                string[][] rows = Meas.ResultRows(file);
                Assert.Single(rows);
                Assert.Equal("1", rows[0][Meas.Column(file, "Ch")]);
            }
            finally
            {
                App.Ui(() => m.GetCkbRxVisible(1).Checked = true);
                App.Ui(() => m.GetCkbRxVisible(2).Checked = true);
            }
        }

        /// <summary>
        /// Setup > user currents (SetupUserCurrent) on the WR50-12: the slider of U1 moved to its lowest position and
        /// OK store 25 mA; the dialog opens again with that value at the same position.
        /// </summary>
        [Fact]
        public void UserCurrent_LowestPosition_StoredAndOpensAgain()
        {
            App.Main.ToString();
            Config cfg = Config.GetInstance;
            float[] saved = (float[])cfg.UserCurrent.Value.Clone();
            try
            {
                App.Ui(() =>
                {
                    using (var suc = new Peldetix.Firmware.WR50.Settings.SetupUserCurrent())
                    {
                        var sb = (System.Windows.Forms.HScrollBar)App.Field(suc, "hScrollBar1");
                        sb.Value = sb.Minimum;
                        App.Call(suc, "button1_Click", null, EventArgs.Empty);
                    }
                });
                Assert.Equal(0.025f, cfg.UserCurrent.Value[0], 4);
                int pos = App.Ui(() =>
                {
                    using (var suc = new Peldetix.Firmware.WR50.Settings.SetupUserCurrent())
                        return ((System.Windows.Forms.HScrollBar)App.Field(suc, "hScrollBar1")).Value;
                });
                Assert.Equal(3, pos);
            }
            finally { cfg.UserCurrent.Value = saved; }
        }
    }
}
