using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Peldetix.Library.CE.DeviceControl;
using Peldetix.Library.CTD;
using Peldetix.Library.CTD.DeviceControl;
using Peldetix.Library.CTD.Devices;
using Xunit;

/// <summary>
/// The jobs of DeviceControlDev against the board stand-in: joined as the firmware does it
/// (DeviceControl_Dev_Init on the serial line, Initialize, Initialize2); after the identification
/// the driver talks to the same board through 047's ISerialPort2 seam.
/// </summary>
public class DeviceControlDevTests : IDisposable
{
    /// <summary>
    /// xUnit creates a new instance for each test, so every test gets its own board and lists.
    /// </summary>
    readonly CapoBoardStandIn board = new CapoBoardStandIn();
    readonly List<GotResultEventArgs> results = new List<GotResultEventArgs>();
    readonly List<DCMessage.Data> messages = new List<DCMessage.Data>();
    int started, ended;
    DeviceControlDev dc;

    /// <summary>
    /// The driver must be handed the in-process Port before Initialize. Connect waits for both the
    /// ready state and the first OOC data, so tests can start at once.
    /// </summary>
    DeviceControlDev Connect()
    {
        DeviceControl_Dev_Init init;
        using (var line = new CapoBoardStandIn.PtyLine(board))
            init = new DeviceControl_Dev_Init(line.PortName, false);
        Assert.True(init.Device.Equip.CAPOType.isCAPO12);
        init.Drv.SerPort = new CapoBoardStandIn.Port(board);

        dc = DeviceControlDev.GetInstance();
        dc.MsgHandler.MessageHandler += d => { lock (messages) messages.Add(d); };
        dc.GotResult += (s, e) => { lock (results) results.Add(e); };
        dc.MeasureStarted += (s, e) => Interlocked.Increment(ref started);
        dc.MeasureEnded += (s, e) => Interlocked.Increment(ref ended);
        dc.Initialize(init);
        dc.Initialize2();
        WaitFor(() => dc.ActState.isReady() && dc.LastOOCData != null, "device ready");
        return dc;
    }

    /// <summary>
    /// WaitFor polls every 10 ms and throws TimeoutException naming the condition. AcsFirmwareTests
    /// uses it too.
    /// </summary>
    internal static void WaitFor(Func<bool> cond, string what, int ms = 10000)
    {
        int t = Environment.TickCount;
        while (!cond())
        {
            if (Environment.TickCount - t > ms) throw new TimeoutException(what);
            Thread.Sleep(10);
        }
    }

    string[] Texts(DCMessage.ErrorCode code)
    {
        lock (messages) return messages.Where(m => m.ErrorCode == code).Select(m => m.Message).ToArray();
    }

    /// <summary>
    /// Got compares whole command lines, arguments included.
    /// </summary>
    bool Got(string cmd)
    {
        lock (board.Received) return board.Received.Contains(cmd);
    }

    /// <summary>
    /// With Ut_2500V, the board receives "OAcsSig,2375,-1". Any extra commands are appended after
    /// the fixed four.
    /// </summary>
    static MeasureParameter Single(params CapoCommand[] more)
    {
        var cmds = new List<CapoCommand> {
            new CapoMeasureMode(CapoMeasureMode.eMeasMode.Single, 600, 1000, CapoMeasureMode.eAvgTime.AvgTime1s, CapoTPFilter.TP_No),
            Capo25.Mode_UST_A_, Capo25.Ut_2500V, Capo25.Freq_50Hz };
        cmds.AddRange(more);
        return new MeasureParameter(cmds.ToArray());
    }

    public void Dispose()
    {
        DeviceControlDev.ClearInstance();
    }

    [Fact]
    public void Initialize2_ReadsAllDeviceParametersAndGoesReady()
    {
        Connect();
        var d = dc.Device;
        Assert.Equal("CAPO 12", d.CapoDevice.DeviceName);
        Assert.Equal(new Version(1, 3), d.Equip.Vers);
        Assert.Equal("RAN42252", d.FWMain.RAN);
        Assert.Equal(100.05f, d.Equip.Cn_pF, 3);
        Assert.Equal("P12-3456/78", d.Equip.Cn_sn_premag);
        Assert.Equal(0.0012f, d.HWFRE.ItKorr, 5);
        Assert.Equal(11500, d.UBatEnd_mV);
        Assert.True(d.OptBatt && d.OptOVP && d.OptHVGChk && !d.OptICL);
        Assert.Equal(2.5f, d.Parameter.CompIFInfo["CoIFX0"].b, 3);
        Assert.True(d.isCalibValid());
        Assert.Equal(new DateTime(2016, 11, 22), d.CalibDate);
        Assert.Equal(new Version(2, 0), d.HWACS.Vers);
        Assert.Equal(12600, dc.LastOOCData.Ubat_mV);
        Assert.True(DeviceControlDev.CapoFlgs.OOC_SafetySwitch.Value);
        Assert.False(DeviceControlDev.CapoFlgs.ACS_On.Value);
    }

    [Fact]
    public void SingleMeasurement_SetsTheBoardUpSwitchesHVAndReportsAveragedResultsUntilTheLast()
    {
        Connect();
        dc.StartMeasurement(Single());
        WaitFor(() => ended == 1 && dc.ActState.isReady(), "measurement end");

        // Voltage and frequency go out in separate OAcsSig commands, with frequency in thousandths
        // (50000 for 50 Hz).
        Assert.True(Got("gsrma") && Got("OAcsSig,2375,-1") && Got("OAcsSig,-1,50000") && Got("OACSON") && Got("OACSOFF"));
        Assert.False(board.HVOn);
        Assert.Equal(1, started);
        GotResultEventArgs[] r;
        lock (results) r = results.ToArray();
        Assert.True(r.First().MeasFlgs.bFirst);
        Assert.Equal(1, r.Count(x => x.MeasFlgs.bLast));
        var last = r.Last();
        // RelTime_s of at least 0.6 matches the 600 in the measure mode. Exactly one result
        // carries bLast.
        Assert.True(last.MeasFlgs.bLast && last.RelTime_s >= 0.6);
        Assert.Equal(1e-9, last.Cxp, 12);
        Assert.Equal(0.005, last.Tand, 6);
        Assert.Equal(2375, last.Ux, 1);
        Assert.Equal(2 * Math.PI * 50 * 1e-9 * 2375 * 1000, last.Ix, 3);
        Assert.Same(Capo25.Mode_UST_A_, last.MeasParameter.TestSetup);
        Assert.NotEmpty(Texts(CAPOMessage.HVOff));
    }

    [Fact]
    public void ContinuousMeasurement_RunsUntilStopAndMarksTheLastResult()
    {
        Connect();
        dc.StartMeasurement(new MeasureParameter(CapoMeasureMode.ContShort, Capo25.Mode_GST_AB, Capo25.Ut_1000V, Capo25.Freq_60Hz));
        WaitFor(() => results.Count >= 3, "results");
        Assert.True(dc.ActState.isMeasuring() && board.HVOn);
        // No result may carry bLast before StopMeasurement.
        Assert.DoesNotContain(results.ToArray(), x => x.MeasFlgs.bLast);

        dc.StopMeasurement();
        WaitFor(() => ended == 1 && dc.ActState.isReady(), "measurement end");
        Assert.True(results.Last().MeasFlgs.bLast);
        Assert.Equal(60, results.Last().Freq, 3);
        Assert.False(board.HVOn);
    }

    [Fact]
    public void Measurement_WaitsForTheSafetySwitchBeforeHighVoltage()
    {
        Connect();
        board.SafetySwitch = false;
        dc.StartMeasurement(Single());
        // The test waits for the safety-switch substate. The 300 ms pause then shows that HV is
        // still not switched on.
        WaitFor(() => dc.ActState.Major.Actual == Status.Working && dc.ActState.Major.Actual.SubGrp.Actual == Status.WorkingWaitSafetySw, "waiting for the switch");
        Thread.Sleep(300);
        Assert.False(Got("OACSON"));
        Assert.NotEmpty(Texts(CAPOMessage.InfoShowMessageSafetySwitch));

        board.SafetySwitch = true;
        WaitFor(() => ended == 1 && dc.ActState.isReady(), "measurement end");
        Assert.True(Got("OACSON"));
        Assert.True(results.Last().MeasFlgs.bLast);
    }

    [Fact]
    public void SafetySwitchReleasedDuringMeasurement_SwitchesHVOffAndReturnsToReady()
    {
        Connect();
        dc.StartMeasurement(new MeasureParameter(CapoMeasureMode.ContShort, Capo25.Mode_UST_A_, Capo25.Ut_2500V, Capo25.Freq_50Hz));
        WaitFor(() => results.Count >= 2, "results");
        // Releasing the switch alone must end the running continuous measurement and switch HV
        // off.
        board.SafetySwitch = false;
        WaitFor(() => ended == 1 && dc.ActState.isReady(), "abort");
        Assert.False(board.HVOn);
    }

    [Fact]
    public void EmergencyStop_PutsTheDeviceIntoErrorUntilReleased()
    {
        Connect();
        dc.StartMeasurement(new MeasureParameter(CapoMeasureMode.ContShort, Capo25.Mode_UST_A_, Capo25.Ut_2500V, Capo25.Freq_50Hz));
        WaitFor(() => results.Count >= 2, "results");
        board.Emergency = true;
        WaitFor(() => dc.ActState.isErrorEmergency(), "emergency state");
        WaitFor(() => ended == 1, "measurement end");
        Assert.False(board.HVOn);
        Assert.NotEmpty(Texts(DCMessage.ExcEmergencyPressed));

        board.Emergency = false;
        WaitFor(() => dc.ActState.isReady(), "ready again");
    }

    [Fact]
    public void LostBoard_GoesToErrorNoComAndRecovers()
    {
        Connect();
        // A muted board answers nothing, which must lead to ErrNoCom, and ready must return once
        // it answers again.
        board.Mute = true;
        WaitFor(() => dc.ActState.isError() && dc.ActState.Major.Actual.SubGrp.Actual == Status.ErrNoCom, "no communication");
        Assert.NotEmpty(Texts(DCMessage.ExcCommLost));
        board.Mute = false;
        WaitFor(() => dc.ActState.isReady(), "ready again");
    }

    [Fact]
    public void NewParameterDuringMeasurement_IsSentAndAnnounced()
    {
        Connect();
        var announced = new List<CapoCommand>();
        dc.EventNewSettings += (s, e) => { lock (announced) announced.Add(e.parameter); };
        dc.StartMeasurement(new MeasureParameter(CapoMeasureMode.ContShort, Capo25.Mode_UST_A_, Capo25.Ut_2500V, Capo25.Freq_50Hz));
        WaitFor(() => results.Count >= 2, "results");
        // A new parameter queued mid-measurement must reach the board as "OAcsSig,-1,60000". It
        // must also be announced, and later results must carry it.
        dc.NewParameter.Enqueue(Capo25.Freq_60Hz);
        WaitFor(() => results.Count(x => Math.Abs(x.Freq - 60) < 0.01) >= 2, "results at 60 Hz");
        dc.StopMeasurement();
        WaitFor(() => ended == 1, "measurement end");

        Assert.True(Got("OAcsSig,-1,60000"));
        Assert.Contains(Capo25.Freq_60Hz, announced);
        Assert.Same(Capo25.Freq_60Hz, results.Last().MeasParameter.Freq);
    }

    [Fact]
    public void Calibration_ReportsEachCalibrationValueAndTheEnd()
    {
        Connect();
        // The gcal reply's Cn value of 100.00 pF reappears in the DataCalib message.
        dc.StartCalib(CalibParameter.FastForced);
        WaitFor(() => Texts(CAPOMessage.InfoCalibEnd).Length == 1 && dc.ActState.isReady(), "calibration end");
        Assert.True(Got("gcal,1,1"));
        Assert.Contains("Calib data,100.00", Texts(CAPOMessage.DataCalib));
    }

    [Fact]
    public void ParameterTest_LogsItsResultBlock()
    {
        Connect();
        // The tws reply "Unoise,2.4,LSB" is expected as one log message per field after a header
        // line.
        dc.StartTestParameter(new TestParameter(ParaTest.PT_Unoise, Capo25.Freq_50Hz, CapoTestCurrent.Itest0));
        WaitFor(() => Texts(CAPOMessage.LogResultMessageLast).Length == 1, "test end");
        Assert.True(Got("tws") && Got("OAcsSig,-1,50000"));
        var log = Texts(CAPOMessage.LogResultMessage);
        Assert.Equal(new[] { "LogResultMsg,Waveform Noise (in LSB -> 2LSB/uV)", "LogResultMsg,Unoise", "LogResultMsg,2.4", "LogResultMsg,LSB" }, log);
        WaitFor(() => dc.ActState.isReady(), "ready");
    }

    [Fact]
    public void SysInfoWriteAndRead_StoreTheParametersOnTheBoard()
    {
        Connect();
        dc.Device.Equip.Cn_pF = 99.5f;
        dc.Device.Opt500V = true;
        // The writes are made with the selectors 2, 4 and 99. Afterwards the board holds Cn 99.5
        // in its Gnvm record, and exactly one SAFE command was sent.
        Assert.Equal(ExecAsync.eResp.Ok, dc.exeWriteSysInfoSingle.GOandWAIT(1500, 2, true));
        Assert.Equal(ExecAsync.eResp.Ok, dc.exeWriteSysInfoSingle.GOandWAIT(1500, 4, true));
        Assert.Equal(ExecAsync.eResp.Ok, dc.exeWriteSysInfoSingle.GOandWAIT(1500, 99, true));
        Assert.StartsWith("Gnvm,35478,1.02,99.5,", board.Nv["Gnvm"]);
        Assert.Equal(1, board.SafeCount);

        // Clearing the option locally and then reading selector 4 back must restore it from what
        // the board stored.
        dc.Device.Opt500V = false;
        Assert.True(dc.CheckSysReadWait(4));
        Assert.True(dc.Device.Opt500V);
    }

    [Fact]
    public void FanControl_SendsTheSpeedFromTheOOCTemperaturesThroughTheAsyncQueue()
    {
        Connect();
        // OOC 31/33.5 degC, ACS 35.5 degC, no current: the lowest speed
        WaitFor(() => Got("OACSFAN,15"), "fan command");

        dc.Fan.ModeAuto = false;
        dc.Fan.FanManualSpeed = 60;
        WaitFor(() => Got("OACSFAN,60"), "manual fan command");
    }

    [Fact]
    public void Logging_WritesTheBoardTrafficToTheLogFile()
    {
        Connect();
        // Only the root folder is created here, and the log folder inside it is left to
        // StartLogging. The 300 ms pause gives the logger time to write before StopLogging, and
        // finally removes everything.
        string root = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "ctdlog" + Guid.NewGuid().ToString("N"));
        string dir = System.IO.Path.Combine(root, "log");
        System.IO.Directory.CreateDirectory(root);
        try
        {
            string file = System.IO.Path.Combine(dir, "capo.log");
            dc.StartLogging(file, dir, root, "SYSINFO HEADER");
            dc.AsyncCommand.Enqueue("OACSFAN,30");
            WaitFor(() => Got("OACSFAN,30"), "command");
            Thread.Sleep(300);
            dc.StopLogging();
            string text = System.IO.File.ReadAllText(file);
            Assert.Contains("SYSINFO HEADER", text);
            Assert.Contains("OACSFAN,30", text);
        }
        finally { System.IO.Directory.Delete(root, true); }
    }
}
