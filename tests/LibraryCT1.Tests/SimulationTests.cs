/*
 * Covers the path with no board. The device init on a port that does not exist reports no device,
 * and the simulated device control runs a turns-ratio measurement. The simulation runs on a
 * Windows Forms timer, so the waits pump the message loop.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Peldetix.Library.CT1;
using Peldetix.Library.CT1.DeviceControl;
using Peldetix.Library.CT1.Devices;
using Peldetix.Library.CT1.MeasurementData;
using Xunit;

/// <summary>
/// Without a board: DeviceControl_Dev_Init finds nothing, and the firmware takes DeviceControl_Sim
/// (Config.Simulation), which runs the measurement on a forms timer.
/// </summary>
public class SimulationTests
{
    [Fact]
    public void NoBoardOnThePortMeansNoDevice()
    {
        // The port path does not exist, so the equipment reads as absent and the port stays
        // closed.
        var init = new DeviceControl_Dev_Init("/nonexistent/COM9");

        Assert.False(init.Device.Equip.CT1Type.isPresent);
        Assert.False(init.Drv.SerPort.IsOpen);
    }

    /// <summary>
    /// Like DeviceFixture.WaitFor, but it calls Application.DoEvents on each pass so that the forms
    /// timer's ticks are handled on this thread; it gives up after 15 s.
    /// </summary>
    private static void Pump(Func<bool> cond, string what)
    {
        int t = Environment.TickCount;
        while (!cond())
        {
            if (Environment.TickCount - t > 15000) throw new TimeoutException(what);
            Application.DoEvents();
            System.Threading.Thread.Sleep(10);
        }
    }

    [Fact]
    public void SimulationRunsAMeasurement()
    {
        DeviceControl_Sim sim = DeviceControl_Sim.GetInstance();
        var results = new List<GotResultEventArgs>();
        int started = 0, ended = 0;
        sim.GotResult += (s, e) => results.Add(e);
        sim.MeasureStarted += (s, e) => started++;
        sim.MeasureEnded += (s, e) => ended++;
        Pump(() => sim.ActState.isReady(), "simulation ready");
        Assert.Equal("CTT1", sim.Device.CTDevice.DeviceName);

        sim.StartMeasurement(new MeasureParameter
        {
            MeasureType = new CT1Cmd_MeasureType(eMeasureType.TR),
            Outputs = new CT1Cmd_Outputs(1, 2),
            Utest = new CT1Cmd_Utest(10.0),
        }, true);
        // The state must already be working when StartMeasurement returns.
        Assert.True(sim.ActState.isWorking());
        Pump(() => ended > 0, "simulated measurement end");

        Assert.Equal(1, started);
        Assert.True(sim.ActState.isReady());
        // The number of results is only bounded, from 5 to 12. The last result must be flagged as
        // last and carry the ratio 25.714, to three decimals, for X1-X2.
        Assert.InRange(results.Count, 5, 12);
        GotResultEventArgs last = results.Last();
        Assert.True(last.bLastResult);
        Assert.Equal(MeasurementState.Turnsratio, last.MeasureState);
        var tr = Assert.IsType<MeasurementResultValuesAsTurnsratio>(last.ResultValues);
        Assert.Equal(25.714, tr.Turnsratio, 3);
        Assert.Equal("X1-X2", tr._Winding.ToString());
    }
}
