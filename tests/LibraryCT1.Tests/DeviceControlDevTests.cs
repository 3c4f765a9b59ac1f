/*
 * Runs the device control singleton end to end against CT1BoardStandIn, which answers the board
 * commands on the driver's serial seam. DeviceFixture builds the control once for the class,
 * collects its messages, results and end events in locked lists, and waits until the device
 * reports ready. Each test starts a run, polls with WaitFor until the counters move, then checks
 * both the command log the board kept and the results the control raised. Because the control and
 * the board are shared, every test starts with Reset and puts back the board's error switches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Peldetix.Library.CE.DeviceControl;
using Peldetix.Library.CT1;
using Peldetix.Library.CT1.Calculate;
using Peldetix.Library.CT1.Controller;
using Peldetix.Library.CT1.DeviceControl;
using Peldetix.Library.CT1.Devices;
using Peldetix.Library.CT1.MeasurementData;
using Peldetix.Library.CT1.MeasurementWinding;
using Peldetix.Library.CT1.Serial;
using Xunit;

/// <summary>
/// The device control as the CT1 firmware joins it (Main.OnLoad: DeviceControl_Dev_Init,
/// Initialize(init), Initialize2), with the board stand-in on the driver's ISerialPort2 seam.
/// DeviceControlDev is a singleton whose state actions hang on static state items, so one
/// instance serves all tests of this class.
/// </summary>
public class DeviceFixture : IDisposable
{
    public readonly CT1BoardStandIn Board = new CT1BoardStandIn();
    public readonly List<GotResultEventArgs> Results = new List<GotResultEventArgs>();
    public readonly List<DCMessage.Data> Messages = new List<DCMessage.Data>();
    public int Ended;
    public DeviceControlDev Dc;

    public DeviceFixture()
    {
        // the port name opens nothing: the probe finds no board, then the stand-in takes the port
        var init = new DeviceControl_Dev_Init("CT1BOARD_STANDIN");
        // The driver's port is replaced by the board object before Initialize, so every command
        // sent from here on reaches the board and lands in its log.
        init.Drv.SerPort = Board;
        Dc = DeviceControlDev.GetInstance();
        Dc.MsgHandler.MessageHandler += d => { lock (Messages) Messages.Add(d); };
        Dc.GotResult += (s, e) => { if (e.MeasureState != MeasurementState.Standby) lock (Results) Results.Add(e); };
        Dc.MeasureEnded += (s, e) => Interlocked.Increment(ref Ended);
        Dc.Initialize(init);
        SerialParserDriver.serdrv = Dc._sp;
        Dc.Initialize2();
        // The constructor blocks until the state reports ready, or throws after the default 20 s,
        // so no test starts on a device still starting up.
        WaitFor(() => Dc.ActState.isReady(), "device ready");
    }

    /// <summary>
    /// Polls cond every 20 ms and throws TimeoutException carrying what once more than ms
    /// milliseconds have passed; subtracting two TickCount values still gives the elapsed time when
    /// the counter wraps around.
    /// </summary>
    public static void WaitFor(Func<bool> cond, string what, int ms = 20000)
    {
        int t = Environment.TickCount;
        while (!cond())
        {
            if (Environment.TickCount - t > ms) throw new TimeoutException(what);
            Thread.Sleep(20);
        }
    }

    /// <summary>
    /// Waits for ready before clearing, so results still coming from the previous test's run are
    /// not left behind in the lists.
    /// </summary>
    public void Reset()
    {
        WaitFor(() => Dc.ActState.isReady(), "device ready");
        lock (Results) Results.Clear();
        lock (Messages) Messages.Clear();
        Ended = 0;
    }

    public GotResultEventArgs[] Got { get { lock (Results) return Results.ToArray(); } }

    public DCMessage.Data[] Msgs(DCMessage.ErrorCode code)
    {
        lock (Messages) return Messages.Where(m => m.ErrorCode == code).ToArray();
    }

    public void Dispose()
    {
        Dc.TaskAbort = true;
    }
}

public class DeviceControlDevTests : IClassFixture<DeviceFixture>
{
    private readonly DeviceFixture f;

    /// <summary>
    /// xUnit builds a new instance of this class for each test, so this constructor runs before
    /// every test and undoes any ErrorAfterRamp or Silent that an earlier test set on the shared
    /// board.
    /// </summary>
    public DeviceControlDevTests(DeviceFixture fixture)
    {
        f = fixture;
        f.Reset();
        f.Board.ErrorAfterRamp = null;
        f.Board.Silent = false;
    }

    [Fact]
    public void StartUpReadsTheBoardIdentity()
    {
        // The values come from the board's replies during start-up: serial number 342099 is shown
        // as "342-099", firmware "1.05" parses to version 1.5, RAN 80070 comes from ggvef and
        // KorrUx 0.001 comes from gcux.
        DeviceParameter d = f.Dc.Device;

        Assert.Equal(CTTypes.eTypes.CTT1, d.Equip.CT1Type.Code);
        Assert.Equal("CTT1", d.Equip.Name);
        Assert.Equal("342-099", d.Equip.strSN);
        Assert.Equal(new Version(1, 5), d.FWMain.Vers);
        Assert.Equal("80070", d.ELVARFW.RAN);
        Assert.True(d.isCalibValid());
        Assert.Equal(new DateTime(2014, 3, 15), d.CalibDate);
        Assert.Equal(0.001f, d.HWMain.KorrUx);
        Assert.Contains("ggid", f.Board.Commands);
    }

    [Fact]
    public void KneePointMeasurement()
    {
        var w = new Winding(1, 2);
        SerialParser sp = SerialParser.GetInstance(LiveMeasurementControlMode.Auto);

        Assert.True(sp.StartMeasurement(w, new List<Winding> { w }, false));
        DeviceFixture.WaitFor(() => f.Ended > 0, "measurement end");

        string[] cmds = f.Board.Commands;
        // The log spans all tests, so LastIndexOf finds this run's start; start > 0 means commands
        // went before it, and the connection check gCC must be among them.
        int start = Array.LastIndexOf(cmds, "gADeEx,1,2");
        Assert.True(start > 0);
        Assert.Contains("gCC,1,2", cmds.Take(start));
        // one acknowledge per packet (2 degauss, 25 excitation, end), then the stop
        Assert.Equal(28, cmds.Skip(start).Count(c => c == "gACK"));
        Assert.Equal("gMSTP", cmds.Last(c => c != "gif" && c != "gACK"));

        GotResultEventArgs[] got = f.Got;
        // The counts match the board's packets: two MDG degauss packets, 25 MEX excitation
        // packets, then MF_ as the last result, which is Ok.
        Assert.Equal(2, got.Count(r => r.MeasureState == MeasurementState.Degauss));
        Assert.Equal(25, got.Count(r => r.MeasureState == MeasurementState.Excitation));
        GotResultEventArgs last = got.Last();
        Assert.Equal(MeasurementState.Ok, last.MeasureState);
        Assert.True(last.bLastResult);
        foreach (CalcKnP kp in last.ResultKP)
        {
            // For exponent 1, KneeVoltage gives 100 V, because (1 - 0.5) * 16 / (9 - 1) = 1; each
            // computed knee must lie within 2 % of the curve's own knee.
            double expected = KneeCurve.KneeVoltage(kp.KP.Exponent);
            Assert.Equal(CalcKnP.Solution.Ok, kp.Sol);
            Assert.InRange(kp.uk, expected * 0.98, expected * 1.02);
            Assert.Equal(w, kp.MeasResAsExci._Winding);
        }
        Assert.Single(f.Msgs(CT1Message.DataResultKP));
        // every command of the run was accepted
        Assert.Empty(f.Msgs(DCMessage.ErrRespNotOk));
    }

    [Fact]
    public void TurnsRatioMeasurementRunsUntilStopped()
    {
        // In continuous mode the board sends a new MTR packet after each gACK, so this run only
        // ends on Stop.
        var para = new MeasureParameter
        {
            MeasureType = new CT1Cmd_MeasureType(eMeasureType.TR),
            MeasureMode = new CT1Cmd_MeasureMode(eMeasuremode.Cont),
            Outputs = new CT1Cmd_Outputs(1, 3),
            Utest = new CT1Cmd_Utest(10.0),
        };

        f.Dc.StartMeasure(para);
        DeviceFixture.WaitFor(() => f.Got.Length >= 5, "ratio results");
        f.Dc.Stop();
        DeviceFixture.WaitFor(() => f.Ended > 0, "measurement end");

        // The start command carries the taps and the 10 V of para; the board reports the ratio |0
        // - 50| = 50 for taps 1 and 3.
        Assert.Contains("gFTr,1,3,10,0", f.Board.Commands);
        Assert.Equal("gMSTP", f.Board.Commands.Last(c => c != "gif" && c != "gACK"));
        GotResultEventArgs r = f.Got.First();
        Assert.Equal(MeasurementState.Turnsratio, r.MeasureState);
        Assert.Equal(50, r.TR, 4);          // X1-X3: 50 turns on the one-turn primary
        // host line: type, setup, temperature, time, Ux, NaN, Uh, TR, angle
        string[] host = r.HostMsg.Split(',');
        Assert.Equal(new[] { "TR", "X1-X3", "25" }, host.Take(3));
        Assert.Equal("10.000", host[4]);
        Assert.Equal("NaN", host[5]);
    }

    [Fact]
    public void LimitErrorFromTheBoardEndsTheMeasurement()
    {
        f.Board.ErrorAfterRamp = "UhLim";
        var w = new Winding(2, 4);

        SerialParser.GetInstance(LiveMeasurementControlMode.Auto).StartMeasurement(w, null, false);
        DeviceFixture.WaitFor(() => f.Ended > 0, "measurement end");

        // The board error arrives as one ExcError message with its classification in Obj[0], and
        // the last result is Error with no knee points.
        DCMessage.Data err = Assert.Single(f.Msgs(DCMessage.ExcError));
        Assert.Equal(SerialParserMeasurementMessageClassification.Err_UhLimit, err.Obj[0]);
        GotResultEventArgs last = f.Got.Last();
        Assert.Equal(MeasurementState.Error, last.MeasureState);
        Assert.Null(last.ResultKP);
    }

    [Fact]
    public void LostBoardPutsTheDeviceIntoErrorUntilItAnswersAgain()
    {
        // While Silent, the board logs commands but answers none; the finally block restores it
        // even if an assert fails, because the other tests share the board.
        try
        {
            f.Board.Silent = true;
            DeviceFixture.WaitFor(() => f.Dc.ActState.ToString() == "Error/ErrNoCom", "error state");
            // a measurement is refused meanwhile
            Assert.False(f.Dc.StartCalibration(false));
        }
        finally
        {
            f.Board.Silent = false;
        }
        // Once replies resume, the device must leave ErrNoCom on its own and report ready.
        DeviceFixture.WaitFor(() => f.Dc.ActState.isReady(), "ready again");
    }
}
