using System;
using System.Linq;
using Peldetix.Firmware.WR50;
using Peldetix.Firmware.WR50.DevControl;
using Xunit;

namespace FirmwareWR50.Tests
{
    /// <summary>Demagnetisation (Demag button: DemagSh form; PC: CDEMAG current[,mode/r], ?DEMAG step,result).</summary>
    public class DemagTests
    {
        /// <summary>
        /// The Demag form opens on the current range chosen last time (DemagRangeIndex); on the simulated instrument
        /// it refuses Start (the code's own rule) and nothing runs.
        /// </summary>
        [Fact]
        public void DemagForm_StartRefusedInSimulation()
        {
            Main m = App.Main;
            Meas.WaitIdle();
            int range = -1;
            var shown = App.Answering(() =>
            {
                Config.GetInstance.DemagRangeIndex.Value = 5;
                DemagSh dlg = DemagSh.GetInstance(m);
                dlg.Show();
                range = ((System.Windows.Forms.ComboBox)App.Field(dlg, "cbxIset")).SelectedIndex;
                App.Call(dlg, "btnStart_Click", dlg, EventArgs.Empty);
                dlg.Close();
                DemagSh.CloseInstance();
            }, "OK");
            Assert.Equal(5, range);
            Assert.Contains("[WR Simulator]", shown);
            Assert.Equal(DeviceControlDemag.eSteps.eStepIdle, DeviceControlDemag.GetInstance().dd.Step);
            Assert.Equal(DeviceControl.eDeviceStatus.Off, Meas.Status);
        }

        /// <summary>CDEMAG needs the current; more than two parameters are refused.</summary>
        [Fact]
        public void Cdemag_ParameterRules()
        {
            App.Main.ToString();
            Meas.WaitIdle();
            Assert.True(App.WaitFor(() => App.Ui(() => ((System.Windows.Forms.Button)App.Field(App.Main, "btnDemag")).Enabled), 10000));
            Assert.Equal("*5 Missing parameter", Pc.Send("CDEMAG").Last());
            Assert.Equal("*6 Too many parameter", Pc.Send("CDEMAG 5,1,2").Last());
            string[] idle = Pc.Send("?DEMAG")[0].Split(',');
            Assert.Equal(((int)DeviceControlDemag.eSteps.eStepIdle).ToString(), idle[0]);
        }

        /// <summary>
        /// CDEMAG 5,r from the PC starts the demagnetisation state machine on the simulated instrument: ?DEMAG reports
        /// its steps; without the measuring circuit answering it ends with a test-setup result and the current off.
        /// </summary>
        [Fact]
        public void Cdemag_RunsStateMachineAndEnds()
        {
            App.Main.ToString();
            Meas.WaitIdle();
            Assert.True(App.WaitFor(() => App.Ui(() => ((System.Windows.Forms.Button)App.Field(App.Main, "btnDemag")).Enabled), 10000));
            try
            {
                Assert.Equal("*1 Ok", Pc.Send("CDEMAG 5,r").Last());
                Assert.True(App.WaitFor(() => Pc.Send("?DEMAG")[0].Split(',')[0] != "0", 10000), "demag did not start");
                Assert.True(App.WaitFor(() => DeviceControlDemag.GetInstance().dd.Step == DeviceControlDemag.eSteps.eStepIdle
                                              && Meas.Status == DeviceControl.eDeviceStatus.Off, 90000), "demag did not end: " + Pc.Send("?DEMAG")[0]);
                string[] r = Pc.Send("?DEMAG")[0].Split(',');
                Assert.NotEqual(((int)DeviceControlDemag.eResult.eResultNo).ToString(), r[1]);

                // The stepwise method (accuracy 1, "Coarse") waits in its first measuring step for Next; pressed there, it
                // ends the same way and reports the test-setup result, not success.
                App.Ui(() => { DemagSh.CloseInstance(); });
                Assert.True(App.WaitFor(() => App.Ui(() => ((System.Windows.Forms.Button)App.Field(App.Main, "btnDemag")).Enabled), 10000));
                Assert.Equal("*1 Ok", Pc.Send("CDEMAG 5,1r").Last());
                DeviceControlDemag demag = DeviceControlDemag.GetInstance();
                Assert.True(App.WaitFor(() => demag.dd.Status == 110 && demag.dd.StatusTicks > 4500, 20000), "no first step: " + demag.dd.Status);
                App.Ui(() => App.Call(DemagSh.GetInstance(App.Main), "btnNext_Click", null, EventArgs.Empty));
                Assert.True(App.WaitFor(() => demag.dd.Step == DeviceControlDemag.eSteps.eStepIdle
                                              && Meas.Status == DeviceControl.eDeviceStatus.Off, 90000), "demag did not end: " + Pc.Send("?DEMAG")[0]);
                Assert.Equal(((int)DeviceControlDemag.eResult.eResultTestSetupUUCh).ToString(), Pc.Send("?DEMAG")[0].Split(',')[1]);
            }
            finally
            {
                App.Ui(() => { DemagSh.CloseInstance(); });
                Pc.Send("SETLOCAL 0");
            }
        }
    }
}
