using System;
using System.Linq;
using Peldetix.Firmware.WR50.Measurement;
using Peldetix.Library.CE.SerialPort.WR;
using Xunit;

namespace FirmwareWR50.Tests
{
    /// <summary>
    /// WR-MUX (a relay multiplexer on the printer/mux line, here the stand-in answering as mux A): the firmware finds
    /// it by the chain probe, reads its identity, and sends relay configurations to it (SETMUX from the PC, as the
    /// WR-Mux setup does for each measurement).
    /// </summary>
    public class MuxTests
    {
        [Fact]
        public void MuxA_FoundIdentifiedAndSwitched()
        {
            App.Main.ToString();
            Meas.WaitIdle();
            App.Attach(WrMuxChainStandIn.Device.MuxA);
            try
            {
                Assert.True(App.WaitFor(() => WRMUX.WrMux_A.boolPresent && WRMUX.WrMux_A.SN == 4711, 20000));
                Assert.Equal("A", App.ChainProvider.WRMuxChain);
                // the status bar of the main form shows the mux chain
                Assert.True(App.WaitFor(() => App.Ui(() => ((Peldetix.Library.CE.StatusBarPanel)App.Field(App.Main, "stbPanelMux")).Text) == "Mux", 10000));

                // inputs of the four mux addresses: A present ('@' = no input set), B..D absent
                Assert.Equal("@000", Pc.Send("?MUX")[0]);
                Assert.Equal("4711", Pc.Send("?SETMUX A,?")[0].Split(',')[0]);
                Assert.Equal("*100 Mux not found", Pc.Send("?SETMUX B")[0]);

                // a relay configuration for mux A reaches the mux and is acknowledged
                int before = App.Chain.MuxCommands.Count;
                Assert.Equal("*1 Ok", Pc.Send("SETMUX A,M10,1", 15000).Last());
                Assert.True(App.WaitFor(() => App.Chain.MuxCommands.Skip(before).Contains("M10,1"), 5000),
                            string.Join("|", App.Chain.MuxCommands));
                Assert.Equal("*2 Syntax error", Pc.Send("SETMUX Q,M10,1").Last());   // no such mux address
            }
            finally
            {
                App.Attach(WrMuxChainStandIn.Device.None);
            }
        }
    }
}
