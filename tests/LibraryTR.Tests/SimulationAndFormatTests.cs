using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Peldetix.DataAdapter;
using Peldetix.Library.TR;
using Peldetix.Library.TR.Devices;
using Xunit;

public class SimulationTests
{
    /// <summary>
    /// Start-up without a board: the firmware picks the simulated device, which measures on a
    /// WinForms timer (pumped here), resolves Auto voltage and an unknown vector group from the
    /// winding pair, then reports results and ends by itself.
    /// </summary>
    [Fact]
    public void DeviceControl_Sim_MeasuresAPhaseWithoutABoard()
    {
        var sim = DeviceControl_Sim.GetInstance();
        sim.SetDevice(TRTypes.eTypes.TR3);
        Assert.Equal("TR III", sim.Device.TRDevice.DeviceName);
        var results = new List<GotResultEventArgs>();
        bool ended = false;
        sim.GotResult += (s, e) => results.Add(e);
        sim.MeasureEnded += (s, e) => ended = true;

        sim.StartPh('A', ProfilTypes.VoltageType.Voltage_Auto, ProfilTypes.strWinding.Winding_D_, ProfilTypes.strWinding.Winding_Yn,
            ProfilTypes.VectorGroups.Ukn, DataAdapter.Standards.IEC);
        int t = Environment.TickCount;
        while (!ended && Environment.TickCount - t < 15000)
        {
            Application.DoEvents();
            System.Threading.Thread.Sleep(10);
        }

        Assert.True(ended);
        var last = results.Last();
        Assert.True(last.LastMeasurement);
        Assert.Equal('A', last.Phase);
        Assert.Equal(25.714f, last.TurnRatio, 3);
        Assert.Equal(100f, last.Voltage);
        var vg = ProfilTypes.GetTrafoCombination("D", "yn", DataAdapter.Standards.IEC).WindingCombi.VG;
        Assert.Equal((vg[0].isUnk ? vg[1] : vg[0]).i, last.Kennzahl.i);
        Assert.Equal(Status.eMajorState.Ready, sim.State);
    }
}

public class StatusTests
{
    [Fact]
    public void StateChangedComesOnceForEachChangeWithTheMajorState()
    {
        var st = new Status(Status.eMinorState.Ready);
        var seen = new List<Status.eMajorState>();
        st.StateChanged += (s, e) => seen.Add(e.State);

        st.Set(Status.eMinorState.WorkingMesse);
        st.Set(Status.eMinorState.WorkingMesse);
        st.Set(Status.eMinorState.ErrorEmergency);

        Assert.Equal(2, seen.Count);
        Assert.Equal(Status.eMajorState.Running, seen[0]);
        Assert.Equal(Status.eMajorState.Error, seen[1]);
        Assert.Equal(Status.eMinorState.EMERGENCY_STOP, st.Minor);
    }
}

public class TRMark3FormatTests
{
    private readonly IDevice dev = new TRMark3();

    [Fact]
    public void RatiosArePrintedWithTheirRangeResolutionAndOverloadBeyondTheRange()
    {
        Assert.Equal(" 25.714 ", dev.FormatTurnRatio(25.714f, ProfilTypes.VoltageType.Voltage_100V));
        // 100 V range ends at 16000
        Assert.Equal(" ++++  ", dev.FormatTurnRatio(20000f, ProfilTypes.VoltageType.Voltage_100V));
    }

    /// <summary>
    /// A value ten times the format's resolution or more (here without prefixes) keeps its
    /// magnitude, rounded to the resolution's digits; a carry at the last digit adds one.
    /// </summary>
    [Fact]
    public void LargeValuesWithoutPrefixAreRoundedToTheResolution()
    {
        Assert.Equal(" 123460.  ", Peldetix.Library.Format.FormatPrefix.FormatNumber(123456f, TRMark3.Format10000));
        Assert.Equal(" 100000.  ", Peldetix.Library.Format.FormatPrefix.FormatNumber(99999.6f, TRMark3.Format10000));
    }

    [Fact]
    public void TinyValuesDropTheDecimalsTheBufferCannotHold()
    {
        Assert.Equal(" 0.00000010000 n", Peldetix.Library.Format.FormatPrefix.FormatNumber(1e-16f, Peldetix.Library.Format.FormatPrefix.FormatCmd.Format20000_S));
    }

    [Fact]
    public void CheckPhasesABC_NamesThePhasesOutsideTheLimit()
    {
        var v = ProfilTypes.VoltageType.Voltage_100V;
        Assert.Equal("C", dev.CheckPhasesABC(100f, 100f, 103f, 1f, v));
        Assert.Null(dev.CheckPhasesABC(100f, 100.5f, 100f, 1f, v));
        // an overloaded phase is named alone, before any balance check
        Assert.Equal("B", dev.CheckPhasesABC(100f, 17000f, 103f, 1f, v));
        // a single missing phase takes the mean of the others
        Assert.Null(dev.CheckPhasesABC(100f, 0f, 101f, 1f, v));
        // limits outside (0, 5] switch the check off
        Assert.Null(dev.CheckPhasesABC(100f, 100f, 200f, 6f, v));
    }
}
