using System;
using System.Linq;
using System.Windows.Forms;
using Peldetix.Library.CE.DeviceControl;
using Peldetix.Library.CTD;
using Peldetix.Library.CTD.DeviceControl;
using Peldetix.Library.CTD.Devices;
using Xunit;

/// <summary>
/// Board detection on the serial line (DeviceControl_Dev_Init opens a real SerialPort, here on the
/// stand-in's pseudo-terminal) and the firmware's own simulation.
/// </summary>
public class DetectionAndSimulationTests
{
    /// <summary>
    /// The pty exists only while the constructor runs. Later assertions rely on what the init
    /// object stored, and the test expects the port it opened to be closed again.
    /// </summary>
    static DeviceControl_Dev_Init Detect(CapoBoardStandIn board)
    {
        using (var line = new CapoBoardStandIn.PtyLine(board))
            return new DeviceControl_Dev_Init(line.PortName, false);
    }

    [Fact]
    public void DevInit_IdentifiesTheUnitAndPicksItsDeviceModel()
    {
        var init = Detect(new CapoBoardStandIn { Type = "CAPO25", SerialNumber = "12345" });
        var eq = init.Device.Equip;
        Assert.Same(CAPOTypes.CAPO25, eq.CAPOType);
        Assert.Equal("012-345", eq.strSN);
        Assert.Equal("42251", eq.RAN);
        Assert.Equal(new Version(1, 3), eq.Vers);
        Assert.Equal("CAPO25_OpAmpP1Controller", init.Device.FWOOC.Name);
        Assert.Equal(new Version(0, 9), init.Device.FWMain.Vers);
        Assert.IsType<Capo25>(init.CAPODevice);
        Assert.Equal("CAPO 2.5", init.CAPODevice.DeviceName);
        // CAPO_UMAX is static. The same member reads 2500 after detecting a CAPO25 and 12000 after
        // a CAPO12, so detection sets shared state and the order of these assertions matters.
        Assert.Equal(2500, Capo25.CAPO_UMAX);
        Assert.False(init.Drv.SerPort.IsOpen);

        init = Detect(new CapoBoardStandIn { Type = "CAPO12" });
        Assert.Equal("CAPO 12", init.CAPODevice.DeviceName);
        Assert.Equal(12000, Capo25.CAPO_UMAX);
        // OptBatt stays false after detection alone; in DeviceControlDevTests it is true only
        // after Initialize2.
        Assert.False(init.Device.OptBatt);
    }

    [Fact]
    public void DevInit_UnknownOrSilentUnitGetsCapoUnkn()
    {
        // A type the library does not know still answers every query, yet it yields no present
        // device.
        var init = Detect(new CapoBoardStandIn { Type = "TR3" });
        Assert.False(init.Device.Equip.CAPOType.isPresent);
        Assert.IsType<CapoUnkn>(init.CAPODevice);

        init = Detect(new CapoBoardStandIn { Mute = true });
        Assert.IsType<CapoUnkn>(init.CAPODevice);

        // no such port: no unit, so the firmware can take the simulation
        init = new DeviceControl_Dev_Init("/nonexistent/COM9", false);
        Assert.Same(CAPOTypes.NoDevice, init.Device.Equip.CAPOType);
    }

    /// <summary>
    /// Pump runs the WinForms message queue for up to five seconds. It returns silently on timeout,
    /// so the assertion after each call is what fails.
    /// </summary>
    static void Pump(Func<bool> cond)
    {
        int t = Environment.TickCount;
        while (!cond() && Environment.TickCount - t < 5000)
        {
            Application.DoEvents();
            System.Threading.Thread.Sleep(10);
        }
    }

    [Fact]
    public void Simulation_BecomesReadyMeasuresOnItsTimerAndRefusesCalibration()
    {
        // The simulation is a singleton and reports a simulation type before it is ready.
        var sim = DeviceControl_Sim.GetInstance();
        Assert.True(sim.Device.Equip.CAPOType.isSimulation);
        Pump(() => sim.ActState.isReady());
        Assert.True(sim.ActState.isReady());

        var results = new System.Collections.Generic.List<GotResultEventArgs>();
        int ended = 0;
        sim.GotResult += (s, e) => results.Add(e);
        sim.MeasureEnded += (s, e) => ended++;
        sim.StartMeasurement(new MeasureParameter(new CapoMeasureMode(CapoMeasureMode.eMeasMode.Single, 1500, 1000, CapoMeasureMode.eAvgTime.AvgTime1s, CapoTPFilter.TP_No),
            Capo25.Ut_1000V, Capo25.Freq_60Hz));
        Assert.True(sim.ActState.isMeasuring());
        Pump(() => ended == 1);
        Assert.Equal(1, ended);
        Assert.True(sim.ActState.isReady());
        Assert.True(results.First().MeasFlgs.bFirst && results.Last().MeasFlgs.bLast);
        Assert.InRange(results.Count, 2, 4);
        // Cxp must lie in this narrow range, and Ux and Freq must match the requested 1000 V and
        // 60 Hz.
        Assert.InRange(results.Last().Cxp, 211e-12, 212.1e-12);
        Assert.Equal(1000, results.Last().Ux);
        Assert.Equal(60, results.Last().Freq, 3);

        string error = null;
        // The calibration refusal arrives as an Error message with the text "Simulation".
        sim.MsgHandler.MessageHandler += d => { if (d.ErrorCode == DCMessage.Error) error = d.Message; };
        sim.StartCalib(CalibParameter.FastAuto);
        Assert.Equal("Simulation", error);

        // a continuous measurement runs until it is stopped
        sim.StartMeasurement(new MeasureParameter(CapoMeasureMode.ContShort, Capo25.Ut_1000V, Capo25.Freq_50Hz));
        Pump(() => results.Count > 4);
        sim.StopMeasurement();
        Assert.Equal(2, ended);
        Assert.True(sim.ActState.isReady());

        // A simulation type switches the model to Capo25, while the real CAPO12 type gives
        // CapoUnkn in the simulation.
        sim.SetDevice(CAPOTypes.eTypes.CAPO25Sim);
        Assert.IsType<Capo25>(sim.Device.CapoDevice);
        sim.SetDevice(CAPOTypes.eTypes.CAPO12);
        Assert.IsType<CapoUnkn>(sim.Device.CapoDevice);
    }
}
