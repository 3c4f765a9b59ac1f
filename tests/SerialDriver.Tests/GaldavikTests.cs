/*
 * Checks the GALDAVIK serial driver against FakePort, an in-memory ISerialPort2. FakePort records
 * each write as one frame and queues the scripted reply, which the driver then reads back. The
 * frame tests check the byte layout of commands. The reply tests cover the status byte, comma
 * splitting, parity replacement, a timeout and a closed port. The last test sets up a real
 * SerialPort2 without opening it.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using Peldetix.Library.SerialDriver;
using Xunit;

/// <summary>
/// A module on the other end of ISerialPort2: records what is written and, for each written
/// frame, queues the reply given by Answer.
/// </summary>
class FakePort : ISerialPort2
{
    /// <summary>
    /// There is one entry per Write call, cut to the offset and count that were given.
    /// </summary>
    public readonly List<byte[]> Frames = new List<byte[]>();
    public readonly Queue<byte> Input = new Queue<byte>();
    /// <summary>
    /// By default there is no reply, so the driver sees a silent line.
    /// </summary>
    public Func<byte[], byte[]> Answer = f => new byte[0];
    /// <summary>
    /// The field can be set, so a test can start with a closed port.
    /// </summary>
    public bool Open_ = true;

    public SerialPort SerPort => null;
    public int BytesToRead => Input.Count;
    public bool IsOpen => Open_;
    public string PortName { get; set; }
    public bool DtrEnable { get; set; }
    public bool RtsEnable { get; set; }
    public void Close() => Open_ = false;
    public void Open() => Open_ = true;
    public string Read() => ReadExisting();
    /// <summary>
    /// Queue.Dequeue throws InvalidOperationException when no reply bytes are left.
    /// </summary>
    public int ReadByte() => Input.Dequeue();
    /// <summary>
    /// Each byte becomes one char of the same value, and the queue is emptied.
    /// </summary>
    public string ReadExisting() { var s = new string(Input.Select(b => (char)b).ToArray()); Input.Clear(); return s; }
    public void Reconnect() { }
    public void Settings(int baudrate, Parity Parity, StopBits sb, int db, byte ParRep) { }
    public void Write(byte[] Data) => Write(Data, 0, Data.Length);
    public void Write(string a) => Write(a.Select(c => (byte)c).ToArray());
    public void Write(byte[] Data, int offset, int count)
    {
        var frame = Data.Skip(offset).Take(count).ToArray();
        Frames.Add(frame);
        // The reply is queued inside Write, so it is ready before the driver starts reading.
        foreach (var b in Answer(frame))
            Input.Enqueue(b);
    }

    /// <summary>
    /// The reply is the text's bytes followed by one status byte. For example, "UU 1.05" gives
    /// seven text bytes and then the status.
    /// </summary>
    public static byte[] Reply(string text, byte status) => text.Select(c => (byte)c).Concat(new[] { status }).ToArray();
}

public class GaldavikTests
{
    /// <summary>
    /// Each module puts its own prefix byte before the command, and kBas puts none. All cases end
    /// with CR (13).
    /// </summary>
    [Theory]
    [InlineData(GALDAVIK_Module.eMod.ModPCU, GALDAVIK_Module.eCmd.Cmd, new byte[] { 77, (byte)'v', (byte)'1', 13 })]
    [InlineData(GALDAVIK_Module.eMod.ModGlbA, GALDAVIK_Module.eCmd.Cmd_S1, new byte[] { 206, (byte)'v', (byte)'1', 13 })]
    [InlineData(GALDAVIK_Module.eMod.kBas, GALDAVIK_Module.eCmd.kCTT1, new byte[] { (byte)'v', (byte)'1', 13 })]
    public void SendCmdPutsThePrefixByteOfTheModuleBeforeTheAsciiCommandAndCr(GALDAVIK_Module.eMod mod, GALDAVIK_Module.eCmd cmd, byte[] expected)
    {
        var port = new FakePort();
        new GALDAVIK_SerialDriver(port, new GALDAVIK_Module(mod, cmd, "M")).SendCmd("v1");
        // Assert.Single also checks that SendCmd wrote exactly once.
        Assert.Equal(expected, Assert.Single(port.Frames));
    }

    [Fact]
    public void ReadyQueriesOfWr50ConfigSendOnlyTheirPrefixByte()
    {
        // 003 polls with an empty command: UUa ready is 192 | 0, IU ready is 203.
        var port = new FakePort();
        var drv = new GALDAVIK_SerialDriver(port, GALDAVIK_Module.ModIU);
        // With an empty command, only the prefix byte is sent: no text and no CR.
        drv.SendCmd(new GALDAVIK_Module(GALDAVIK_Module.eMod.C, GALDAVIK_Module.eCmd.IU_Rdy, "IU_Rdy?"), "", true);
        drv.SendCmd(new GALDAVIK_Module(GALDAVIK_Module.ModUUa.Adr, GALDAVIK_Module.eCmd.v, "UUa_Rdy?"), "", true);
        Assert.Equal(new[] { new byte[] { 203 }, new byte[] { 192 } }, port.Frames);
    }

    [Fact]
    public void ExecCmdReturnsTheReplyTextAndTheStatusByteThatEndsIt()
    {
        var port = new FakePort { Answer = f => FakePort.Reply("UU 1.05", GALDAVIK_Responds.GALDAVIK_Ok) };
        var drv = new GALDAVIK_SerialDriver(port, GALDAVIK_Module.ModUUa);

        var res = drv.ExecCmd("v1", out string text);

        // The status byte decides the result and is not part of the returned text.
        Assert.Equal(GALDAVIK_Responds.cGALDAVIK_Ok, res);
        Assert.Equal("UU 1.05", text);
    }

    [Fact]
    public void ExecCmdParaSplitsATerminatedReplyAtCommas()
    {
        // The reply ends in 13 (CR), which the driver reads as a terminator rather than an ok
        // status.
        var port = new FakePort { Answer = f => FakePort.Reply("gif,3,21.5,100", 13) };
        var drv = new GALDAVIK_SerialDriver(port, new GALDAVIK_Module(GALDAVIK_Module.eMod.None, GALDAVIK_Module.eCmd.None, "CTT1"));

        var res = drv.ExecCmdPara("gif", out string[] para);

        Assert.True(res.IfTerminator());
        Assert.Equal(GALDAVIK_Responds.cGALDAVIK_Terminator, res.Code);
        // The split keeps the echoed command as the first element.
        Assert.Equal(new[] { "gif", "3", "21.5", "100" }, para);
    }

    [Fact]
    public void AParityMarkedByteBecomesQuestionMarkAndTheReplyAParityError()
    {
        // The second byte of the reply is the one marked as a parity error. The status byte
        // follows the '5'.
        var port = new FakePort { Answer = f => new byte[] { (byte)'1', 254, (byte)'5', 1 } };
        var drv = new GALDAVIK_SerialDriver(port, GALDAVIK_Module.ModIU);

        var res = drv.ExecCmd("m", out string text);

        Assert.Equal(GALDAVIK_Responds.cGALDAVIK_ParityErr, res);
        Assert.Equal(GALDAVIK_Responds.cGALDAVIK_MalformedPacket, res.Code);
        // The marked byte is replaced by '?', and the bytes around it are kept.
        Assert.Equal("1?5", text);
    }

    [Fact]
    public void RecDataWithoutStatusByteTimesOutAndKeepsThePartialText()
    {
        var port = new FakePort { Answer = f => new byte[] { (byte)'1', (byte)'2' } };
        // A short wait value is passed as the third argument, so the missing status byte soon ends
        // in a timeout.
        var drv = new GALDAVIK_SerialDriver(port, GALDAVIK_Module.ModIU, 50);

        var res = drv.ExecCmd("m", out string text);

        Assert.Equal(GALDAVIK_Responds.cGALDAVIK_Error, res);
        Assert.Equal(GALDAVIK_Responds.cGALDAVIK_timeout, res.Code);
        Assert.Equal("12", text);
        // Each timeout raises TimeOutCounter, here from zero to one.
        Assert.Equal(1, drv.TimeOutCounter);
    }

    [Fact]
    public void ATimeoutUnderFiveMsOnASilentLineEndsWithATimeout()
    {
        var port = new FakePort();
        var drv = new GALDAVIK_SerialDriver(port, GALDAVIK_Module.ModIU);

        // The call runs on a task, so a hang fails the test after five seconds instead of blocking
        // it.
        var run = System.Threading.Tasks.Task.Run(() => drv.ExecCmd("m", out string text, 3));

        Assert.True(run.Wait(TimeSpan.FromSeconds(5)), "RecData did not return");
        Assert.Equal(GALDAVIK_Responds.cGALDAVIK_Error, run.Result);
    }

    [Fact]
    public void AClosedPortSendsNothingAndAnswersNoCom()
    {
        var port = new FakePort { Open_ = false };
        var drv = new GALDAVIK_SerialDriver(port, GALDAVIK_Module.ModIU);

        var res = drv.ExecCmd("m", out string text);

        // On a closed port nothing is written and the driver answers NoCom at once.
        Assert.Empty(port.Frames);
        Assert.Equal(GALDAVIK_Responds.cGALDAVIK_NoCom, res);
        Assert.Equal(GALDAVIK_Responds.cGALDAVIK_NoAnswerWithError, res.Code);
    }

    [Fact]
    public void SettingsRunsOnMonoWhereParityReplaceIsMissing()
    {
        var sp = new SerialPort2();
        // The port is never opened. The test only checks that Settings applies the baud rate and
        // parity.
        sp.Settings(19200, Parity.Even, StopBits.One, 8, 254);
        Assert.Equal(19200, sp.SerPort.BaudRate);
        Assert.Equal(Parity.Even, sp.SerPort.Parity);
    }
}
