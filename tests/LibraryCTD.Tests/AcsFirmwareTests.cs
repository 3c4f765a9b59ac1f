using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Peldetix.Library.CTD;
using Peldetix.Library.CTD.AcsFirmware;
using Peldetix.Library.CTD.DeviceControl;
using Xunit;

/// <summary>
/// ACS firmware update (service dialog): the device thread is stopped, the OOC controller is put
/// into bypass and the PIC32 boot loader is programmed from an Intel HEX file over the same serial
/// line (P15_ACS uses the SerialPort itself, so the board stand-in sits on a pseudo-terminal).
/// </summary>
public class AcsFirmwareTests : IDisposable
{
    readonly CapoBoardStandIn board = new CapoBoardStandIn();
    readonly CapoBoardStandIn.PtyLine line;
    readonly string file = Path.GetTempFileName();

    public AcsFirmwareTests()
    {
        line = new CapoBoardStandIn.PtyLine(board);
    }

    public void Dispose()
    {
        DeviceControlDev.ClearInstance();
        line.Dispose();
        File.Delete(file);
    }

    static string Record(int len, int adr, int type, byte[] data)
    {
        var b = new List<byte> { (byte)len, (byte)(adr >> 8), (byte)adr, (byte)type };
        b.AddRange(data);
        b.Add((byte)(-b.Sum(x => x) & 0xff));
        return ":" + string.Concat(b.Select(x => x.ToString("X2"))) + "\r\n";
    }

    static readonly byte[] Code = Enumerable.Range(0x30, 16).Select(i => (byte)i).ToArray();

    List<string> Program()
    {
        DeviceControl_Dev_Init init = new DeviceControl_Dev_Init(line.PortName, false);
        line.Rearm();
        DeviceControlDev dc = DeviceControlDev.GetInstance();
        dc.Initialize(init);
        dc.Initialize2();
        DeviceControlDevTests.WaitFor(() => dc.ActState.isReady(), "device ready");
        dc.TaskAbort = true;

        var log = new List<string>();
        using (var acs = new Pic32_HexFileProgrammer())
        {
            acs.Notification += (s, e) => log.Add(e.Message);
            acs.DoFirmwareUpdate(file);
        }
        return log;
    }

    [Fact]
    public void FirmwareUpdate_ErasesProgramsTheBlocksAndResetsTheACS()
    {
        // 16 bytes at byte address 0x1800 = word address 0xC00, the start of the user area
        File.WriteAllText(file, Record(2, 0, 4, new byte[] { 0, 0 }) + Record(16, 0x1800, 0, Code) + Record(0, 0, 1, new byte[0]));
        var log = Program();

        Assert.Equal(Code, board.AcsFlash[0xC00].Take(16));
        Assert.Equal(new byte[] { 0x00, 0x04, 0xff }, board.AcsFlash[0].Take(3));
        Assert.Equal(2, board.AcsFlash.Count);
        Assert.Equal(0xC00, board.AcsErased.First());
        Assert.Equal(78, board.AcsErased.Count);            // user area page by page, then page 0
        Assert.Contains("Info:ACS V2.00 running", log);
        Assert.True(board.Received.Contains("Twacsupdate") && board.Received.Contains("ResetRXController1") && board.Received.Contains("ResetRXController2"));
    }

    [Fact]
    public void FirmwareUpdate_RefusesACorruptHexFile()
    {
        string good = Record(16, 0x1800, 0, Code);
        File.WriteAllText(file, good.Substring(0, good.Length - 4) + "00\r\n" + Record(0, 0, 1, new byte[0]));
        var log = Program();

        Assert.Contains("Error:Hex File corrupt", log);
        Assert.Empty(board.AcsErased);
        Assert.Empty(board.AcsFlash);
    }

    [Fact]
    public void FirmwareUpdate_TakesAHexFileWithAStartAddressRecord()
    {
        // the entry point record (type 5) that linkers write before the end record
        File.WriteAllText(file, Record(2, 0, 4, new byte[] { 0, 0 }) + Record(16, 0x1800, 0, Code)
            + Record(4, 0, 5, new byte[] { 0x9D, 0x00, 0x10, 0x00 }) + Record(0, 0, 1, new byte[0]));
        var log = Program();

        Assert.DoesNotContain("Error:Hex File corrupt", log);
        Assert.Equal(Code, board.AcsFlash[0xC00].Take(16));
    }
}
