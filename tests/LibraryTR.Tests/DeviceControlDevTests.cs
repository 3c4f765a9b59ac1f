/*
 * Drives the TR device control against TRBoardStandIn, which sits on the serial driver's port and
 * logs every command it receives. Connect builds the init object, swaps in the board, subscribes
 * to messages, results and measure-end, then initializes and waits until the device is ready. Each
 * test then starts one job and polls with WaitFor for its end or an expected state. Events arrive
 * off the test thread, so the collected lists are locked and the end counter is incremented
 * atomically. Dispose clears the singleton so the next test connects afresh.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Peldetix.DataAdapter;
using Peldetix.Library.TR;
using Peldetix.Library.TR.DeviceControl;
using Xunit;

/// <summary>
/// The jobs of DeviceControlDev against the board stand-in. The device control is a singleton with
/// static state, so these tests run one after the other (one collection).
/// </summary>
[Collection("DeviceControl")]
public class DeviceControlDevTests : IDisposable
{
    /// <summary>
    /// xUnit creates a new class instance for each test, so board settings made before Connect
    /// apply only to that test.
    /// </summary>
    private readonly TRBoardStandIn board = new TRBoardStandIn();
    private readonly List<GotResultEventArgs> results = new List<GotResultEventArgs>();
    private readonly List<TRMessage.Data> messages = new List<TRMessage.Data>();
    /// <summary>
    /// Counts MeasureEnded events; it starts at 0 in each test instance and is never reset.
    /// </summary>
    private int ended;
    private DeviceControlDev dc;

    /// <summary>
    /// Joined as Main does it: DeviceControl_Dev_Init, Initialize(Init), Initialize2. The port
    /// name opens nothing here; the board stand-in is put on the driver's ISerialPort2 seam.
    /// </summary>
    private DeviceControlDev Connect()
    {
        var init = new DeviceControl_Dev_Init("TRBOARD_STANDIN");
        // The board is attached before Initialize so that the start-up exchange reaches it.
        init.Drv.SerPort = board;
        dc = DeviceControlDev.GetInstance();
        // Handlers are attached before Initialize so no start-up message or result is missed.
        dc.MsgHandler.MessageHandler += d => { lock (messages) messages.Add(d); };
        dc.GotResult += (s, e) => { lock (results) results.Add(e); };
        dc.MeasureEnded += (s, e) => Interlocked.Increment(ref ended);
        dc.Initialize(init);
        dc.Initialize2();
        // Ready alone is not enough: the system info read must also have finished, since tests
        // check device type and serial number right after Connect.
        WaitFor(() => dc.cActState.Minor == Status.eMinorState.Ready && dc.boolReadSysInfo == ExecState.Finished_Ok, "device ready");
        return dc;
    }

    private static void WaitFor(Func<bool> cond, string what, int ms = 20000)
    {
        // TickCount wraps around, but the int subtraction still gives the elapsed time in C#'s
        // default unchecked arithmetic; the condition is retried every 20 ms.
        int t = Environment.TickCount;
        while (!cond())
        {
            if (Environment.TickCount - t > ms) throw new TimeoutException(what);
            Thread.Sleep(20);
        }
    }

    private void WaitForEnd()
    {
        // An end event alone is not enough; ExeState must be back to No and the state back to
        // Ready before commands and results are inspected.
        WaitFor(() => ended > 0 && dc.ExeState == ExecState.No && dc.cActState.Minor == Status.eMinorState.Ready, "measurement end");
    }

    private string[] Texts(TRMessage.ErrorCode code)
    {
        // Copies the matching texts under the lock, since messages are added from the device side.
        lock (messages) return messages.Where(m => m.ErrorCode == code).Select(m => m.Message).ToArray();
    }

    private GotResultEventArgs Last
    {
        // Last throws InvalidOperationException when no result is marked LastMeasurement, so a job
        // that never finished fails here.
        get { lock (results) return results.Last(r => r.LastMeasurement); }
    }

    public void Dispose()
    {
        // Only a test that called Connect created the singleton.
        if (dc != null) DeviceControlDev.ClearInstance();
    }

    [Fact]
    public void StartPh_MeasuresOnePhaseAndReportsTheAveragedRatio()
    {
        Connect();
        Assert.True(dc.Device.Equip.TRType.isMark3);
        // Serial 302099 from the board's ?vn reply is shown as 302-099.
        Assert.Equal("302-099", dc.Device.Equip.strSN);

        dc.StartPh('A', ProfilTypes.VoltageType.Voltage_10V, ProfilTypes.strWinding.Winding_Y_, ProfilTypes.strWinding.Winding_Y_,
            ProfilTypes.VectorGroups.Get(0), DataAdapter.Standards.IEC);
        WaitForEnd();

        var r = Last;
        Assert.Equal('A', r.Phase);
        // Every ?m1 reply carries ratio 25 and angle 0.1, so the averaged result equals them.
        Assert.Equal(25f, r.TurnRatio, 3);
        Assert.Equal(0.1f, r.Angle, 3);
        Assert.Equal(0, r.Kennzahl.i);
        // calibration, polarity check, power on at 10 V, measurement, power off
        var cmds = board.Commands;
        // In the board's voltage table code 3 is 10 V, so XK 3 and XP 3 calibrate and power on at
        // 10 V.
        Assert.Contains("XK 3", cmds);
        Assert.Contains("MP", cmds);
        Assert.Contains("XP 3", cmds);
        Assert.True(cmds.Count(c => c == "?m1") >= 32);
        Assert.Equal("XO1", cmds.Last(c => c.StartsWith("XO")));
    }

    /// <summary>
    /// An unknown vector group is searched first: the relay combinations of the winding pair are
    /// measured and the one with the smallest ratio names the group; a negative ratio there means
    /// reversed polarity, six steps (180°) on.
    /// </summary>
    [Theory]
    [InlineData(10f, 5)]
    [InlineData(-10f, 11)]
    public void VectorGroupIsDetectedFromTheRatios(float ratioAtX3, int group)
    {
        var kzs = ProfilTypes.GetTrafoCombination("D", "yn", DataAdapter.Standards.IEC).KZS;
        // every combination of the search gives 40, the one for group 5 gives ratioAtX3
        foreach (var rc in kzs.RCTab)
            board.XRatios[rc.Sec.Code] = rc.Kennz.i == 5 ? ratioAtX3 : 40f;
        // The ratios are set before Connect, so they are in place for the search.
        Connect();

        dc.StartPh('A', ProfilTypes.VoltageType.Voltage_10V, ProfilTypes.strWinding.Winding_D_, ProfilTypes.strWinding.Winding_Yn,
            ProfilTypes.VectorGroups.Ukn, DataAdapter.Standards.IEC);
        WaitForEnd();

        // Exactly one vector-group message is sent: 10 is the smallest ratio and names group 5,
        // while −10 names 5 + 6 = 11.
        var found = Texts(TRMessage.DataKennzahl).Single();
        Assert.StartsWith("Kennzahl,True," + ProfilTypes.VectorGroups.Get(group), found);
        Assert.Equal(group, Last.Kennzahl.i);
    }

    /// <summary>
    /// CMRR uses relay code 110 and the gain of its test point; without the 250 V option a 250 V
    /// request runs at 100 V.
    /// </summary>
    [Fact]
    public void StartCMMR_MeasuresWithTheCmrrRelaysAndGain()
    {
        board.Ratio = 6000f;
        Connect();

        dc.StartCMMR(ProfilTypes.VoltageType.Voltage_250V);
        WaitForEnd();

        var cmds = board.Commands;
        Assert.Contains(cmds, c => c.StartsWith("XS") && c.EndsWith("110"));
        // XP 1 is the 100 V code in the board's table, which is the voltage used for the 250 V
        // request.
        Assert.Contains("XP 1", cmds);
        Assert.Contains(cmds, c => c.StartsWith("XG "));
        Assert.Equal(6000f, Last.TurnRatio, 0);
    }

    [Fact]
    public void StartTestRelais_ChecksOneTestPointAndLogsTheTraffic()
    {
        board.Ratio = 1f;
        board.VoltageFactor = 0.9f; // 0.81 of the calibrated 10 V at the 9 V of 10VP
        var dir = Path.Combine(Path.GetTempPath(), "trlog" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        var file = Path.Combine(dir, "tr.log");
        Connect();
        // The log file lies in a fresh temporary folder and is read after StopLogging.
        dc.StartLogging(file, dir, dir);

        dc.StartTestRelais(11);
        // The test waits for the "#End of Test !" text sent with the Error code.
        WaitFor(() => Texts(TRMessage.Error).Contains("#End of Test !"), "relay test end");
        dc.StopLogging();

        // Test point 11 switches its relays with XR 2223, yields exactly one result, and its line
        // ends in ok.
        Assert.Contains("XR 2223", board.Commands);
        Assert.Contains("11,H1-H0  : X1-X0 ,ok", Texts(TRMessage.Debug));
        Assert.Single(results);
        var log = File.ReadAllText(file);
        Assert.Contains("Start new Logging", log);
        Assert.Contains("XR 2223", log);
    }

    [Fact]
    public void StartTestParameter_ChecksATestPointAgainstItsLimits()
    {
        // 1.0001 deviates from 1.0000 by 0.0001, less than the tolerance, so the point's line
        // carries ok.
        board.Ratio = 1.0001f;
        Connect();

        dc.StartTestParameter(11);
        WaitFor(() => Texts(TRMessage.Error).Contains("#End of Test !"), "parameter test end");

        // test point 11: +1 at 100 V, 1.0000 ± 0.00015
        Assert.Contains("XP 1", board.Commands);
        Assert.Contains(Texts(TRMessage.Debug), t => t.StartsWith("11,") && t.Contains(",ok  ,"));
    }

    [Fact]
    public void Stop_EndsAContinuousMeasurementAndSwitchesThePowerOff()
    {
        Connect();
        // In continuous mode the job repeats until Stop; two shown results prove that it repeats.
        dc.Continious = true;
        dc.StartPh('A', ProfilTypes.VoltageType.Voltage_10V, ProfilTypes.strWinding.Winding_Y_, ProfilTypes.strWinding.Winding_Y_,
            ProfilTypes.VectorGroups.Get(0), DataAdapter.Standards.IEC);
        WaitFor(() => { lock (results) return results.Count(r => r.ShowMeasurement) >= 2; }, "continuous results");

        dc.Stop();
        WaitForEnd();

        // The board returns to state 2 only on XO while in state 3; together with the command
        // order, this shows power went off after the last power-on.
        Assert.Equal(2, board.State);
        var cmds = board.Commands;
        Assert.True(Array.LastIndexOf(cmds, "XO") > Array.LastIndexOf(cmds, "XP 3"));
    }

    #region rules and error paths

    [Fact]
    public void StartIsRefusedForAThreePhasePrimaryWithoutExternalVoltage()
    {
        Connect();
        int started = 0;
        dc.MeasureStarted += (s, e) => started++;

        // StartPh refuses before it returns, so the assertions below need no wait.
        dc.StartPh('A', ProfilTypes.VoltageType.Voltage_10V, ProfilTypes.strWinding.Winding_3P, ProfilTypes.strWinding.Winding_3P,
            ProfilTypes.VectorGroups.Get(0), DataAdapter.Standards.IEC);

        Assert.Equal(0, started);
        Assert.Equal(ExecState.No, dc.ExeState);
        Assert.NotEmpty(Texts(TRMessage.Exc3PExtVolt));
    }

    [Fact]
    public void EmergencyStopDuringAMeasurementAbortsItAndSwitchesThePowerOff()
    {
        // The board sets its emergency flag and error state 5 as soon as XP arrives.
        board.EmergencyOnPowerOn = true;
        Connect();

        dc.StartPh('A', ProfilTypes.VoltageType.Voltage_10V, ProfilTypes.strWinding.Winding_Y_, ProfilTypes.strWinding.Winding_Y_,
            ProfilTypes.VectorGroups.Get(0), DataAdapter.Standards.IEC);
        WaitFor(() => dc.cActState.Minor == Status.eMinorState.ErrorEmergency, "emergency state");

        Assert.NotEmpty(Texts(TRMessage.ExcEmergencyPressed));
        Assert.Equal(Status.eMajorState.Error, dc.State);
        // The aborted job reports no final result, yet a power-off still follows the last
        // power-on.
        Assert.DoesNotContain(results, r => r.LastMeasurement);
        var cmds = board.Commands;
        Assert.True(Array.LastIndexOf(cmds, "XO") > Array.LastIndexOf(cmds, "XP 3"));
    }

    [Fact]
    public void FailedCalibrationAbortsTheJobBeforeMeasuring()
    {
        // A first field of 0 in the XK reply fails the calibration, and the job ends before any
        // power-on.
        board.CalibResult = "0";
        Connect();

        dc.StartPh('A', ProfilTypes.VoltageType.Voltage_10V, ProfilTypes.strWinding.Winding_Y_, ProfilTypes.strWinding.Winding_Y_,
            ProfilTypes.VectorGroups.Get(0), DataAdapter.Standards.IEC);
        WaitForEnd();

        Assert.NotEmpty(Texts(TRMessage.ExcNoCalib));
        Assert.DoesNotContain("XP 3", board.Commands);
        Assert.Empty(results);
    }

    [Fact]
    public void WrongWiringFoundByThePolarityCheckAbortsTheJob()
    {
        // 700 instead of the default 10 makes the polarity check report a wrong setup.
        board.PolarityCurrent = 700f;
        Connect();

        dc.StartPh('A', ProfilTypes.VoltageType.Voltage_10V, ProfilTypes.strWinding.Winding_Y_, ProfilTypes.strWinding.Winding_Y_,
            ProfilTypes.VectorGroups.Get(0), DataAdapter.Standards.IEC);
        WaitForEnd();

        Assert.NotEmpty(Texts(TRMessage.ExcCheckTrafoSetup));
        Assert.Empty(results);
    }

    [Fact]
    public void APolarityCheckTheBoardFailsAbortsTheJob()
    {
        // Result code 0 in the MP reply is reported as ErrCalib, and power is never switched on.
        board.PolarityResult = 0;
        Connect();

        dc.StartPh('A', ProfilTypes.VoltageType.Voltage_10V, ProfilTypes.strWinding.Winding_Y_, ProfilTypes.strWinding.Winding_Y_,
            ProfilTypes.VectorGroups.Get(0), DataAdapter.Standards.IEC);
        WaitForEnd();

        Assert.NotEmpty(Texts(TRMessage.ErrCalib));
        Assert.DoesNotContain("XP 3", board.Commands);
        Assert.Empty(results);
    }

    [Fact]
    public void ABoardThatStopsAnsweringIsReportedAsNoCommunication()
    {
        Connect();
        // Silencing after Connect lets start-up succeed, so only later exchanges go unanswered.
        board.Silent = true;

        WaitFor(() => dc.cActState.Minor == Status.eMinorState.ErrorNoComm, "no communication");

        // Exactly one ErrNoCom message has arrived by the time the state is reached.
        Assert.Single(Texts(TRMessage.ErrNoCom));
    }

    [Fact]
    public void APortThatDoesNotOpenLeavesNoDeviceForTheSimulationFallback()
    {
        // Connect is not called, so dc stays null and Dispose does nothing; the port that fails to
        // open gives an absent TR type and a TRUnkn device.
        var init = new DeviceControl_Dev_Init("TRBOARD_MISSING");

        Assert.False(init.Equip.TRType.isPresent);
        Assert.IsType<Peldetix.Library.TR.Devices.TRUnkn>(init.TRDevice);
    }

    #endregion
}
