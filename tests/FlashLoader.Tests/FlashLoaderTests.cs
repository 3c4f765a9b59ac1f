/*
 * Tests the FlashLoader form and its Misc, Prog_1xx and Prog_2xx modules against a boot loader
 * Device served over a pty by a background thread. Rig builds that pair, opens the form's MSComm1
 * on the pty's slave side unless told not to, and closes everything in turn. Many tests first
 * switch the device into its boot loader with Misc.CallMonitor. They then load an S-record file
 * from MakeA20 into the shared static Misc.FlashData, call the boot loader 1 or 2 routines and
 * inspect the device's Flash array.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Peldetix.FlashLoader;
using Peldetix.FlashLoader.My;
using Peldetix.Stubs.BootLoaderDevice;
using Peldetix.Stubs.FlashBoardDevice;
using Xunit;

/// <summary>
/// FlashLoader's form with its serial port on a pty, and the boot loader stand-in on the other end.
/// </summary>
sealed class Rig : IDisposable
{
    public readonly Device Dev;
    public readonly FormMain Form;
    readonly Pty pty = new Pty();
    readonly Thread loop;

    public Rig(int fbl, string image = null, bool open = true)
    {
        // The first argument is the boot loader version, 205 shown as 2.05; 4711 is the serial
        // number the form later shows.
        Dev = new Device(fbl, "4711");
        if (image != null)
            Dev.LoadImage(image);
        // A background thread, so a device loop still running after Dispose cannot keep the test
        // process alive.
        loop = new Thread(() => Peldetix.Stubs.BootLoaderDevice.Program.Run(pty, Dev)) { IsBackground = true };
        loop.Start();
        // The default form instance; after it is closed, the next access makes a new one, which
        // TheLastFilesAreKeptInTheSettings relies on.
        Form = MyProject.Forms.FormMain;
        Form.Show();
        Application.DoEvents();
        if (open)
        {
            Form.MSComm1.PortName = pty.SlavePath;
            Form.MSComm1.Open();
        }
    }

    public string PortPath => pty.SlavePath;

    /// <summary>
    /// Closes the port and the log file before the form and the pty, then waits at most two seconds
    /// for the device thread.
    /// </summary>
    public void Dispose()
    {
        if (Form.MSComm1.IsOpen)
            Form.MSComm1.Close();
        if (Form.LogFile != null)
            Form.LogFile.Close();
        Form.Close();
        pty.Dispose();
        loop.Join(2000);
    }
}

public class FlashLoaderTests
{
    /// <summary>S-record file: vector block at 0x4000, name at 0x4100, data at 0x4200.</summary>
    static string MakeA20(string name, byte seed = 7)
    {
        // Bytes left at 0xFF count as blank, so only 16-byte rows holding some other byte become
        // records.
        var img = new byte[0x4300];
        for (int i = 0; i < img.Length; i++) img[i] = 0xFF;
        for (int i = 0; i < 16; i++) img[0x4000 + i] = (byte)(0x40 + i);
        var n = Encoding.ASCII.GetBytes(name + "\0");
        Array.Copy(n, 0, img, 0x4100, n.Length);
        for (int i = 0x4200; i < 0x4300; i++) img[i] = (byte)(i * seed);
        // A fixed S0 header opens the file and a fixed S8 record closes it.
        var sb = new StringBuilder("S00600004844521B\r\n");
        for (int a = 0x4000; a < img.Length; a += 16)
            if (Enumerable.Range(a, 16).Any(i => img[i] != 0xFF))
                sb.Append(Record(a, img.Skip(a).Take(16).ToArray())).Append("\r\n");
        sb.Append("S804000000FB\r\n");
        var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".a20");
        File.WriteAllText(file, sb.ToString());
        return file;
    }

    static string Record(int adr, byte[] data)
    {
        // S2 layout: a count of the data plus three address bytes plus checksum, then the 24-bit
        // address high byte first, then the data. The checksum is 0xFF minus the low byte of the
        // sum of count, address and data.
        var b = new[] { (byte)(data.Length + 4), (byte)(adr >> 16), (byte)(adr >> 8), (byte)adr }.Concat(data).ToArray();
        return "S2" + string.Concat(b.Select(x => x.ToString("X2"))) + (0xFF - (b.Sum(x => x) & 0xFF)).ToString("X2");
    }

    static void LoadFile(string file)
    {
        // Misc keeps the image in static fields, so clearing first stops data from an earlier load
        // showing through.
        Misc.ClearFlashData();
        Misc.LoadFlashData(ref file);
    }

    static bool FlashEqualsLoadedData(Device dev) =>
        Enumerable.Range(Device.AppStart, Device.FlashSize - Device.AppStart).All(i => dev.Flash[i] == Misc.FlashData[i]);

    [Fact]
    public void TheFormStartsWithItsIconAndLogo()
    {
        var f = MyProject.Forms.FormMain;
        f.Show();
        Application.DoEvents();
        Assert.StartsWith("FlashLoader3", f.Text);
        Assert.NotNull(f.Icon);
        Assert.NotNull(f.Picture1.Image);
        f.Close();
    }

    [Fact]
    public void PortOpenOpensThePortAndReadsTheApplicationInfo()
    {
        // With open false, MSComm1 stays closed so the form's Port Open button does the opening.
        using (var rig = new Rig(205, MakeA20("TestApp"), open: false))
        {
            // The first opening would also ask for a file; that part is not under test here.
            typeof(FormMain).GetField("FirstTime", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(rig.Form, false);
            rig.Form.cbxCOMx.Text = rig.PortPath;
            // The click opens the port named in cbxCOMx and fills the labels with the name and
            // serial number from the device.
            rig.Form.Cmd_PortOpen.PerformClick();

            Assert.True(rig.Form.MSComm1.IsOpen);
            Assert.Equal("TestApp", rig.Form.lblEquipApp.Text);
            Assert.Equal("4711", rig.Form.lblEquipSN.Text);
        }
    }

    [Fact]
    public void InfoSwitchesTheApplicationIntoBootLoader2Programming()
    {
        using (var rig = new Rig(205, MakeA20("TestApp")))
        {
            // Afterwards the device is in Programming mode and the form knows the boot loader
            // version: mode 2 for version 205.
            Misc.CallMonitor();

            Assert.Equal(2, Misc.ModeFBL);
            Assert.Equal(205, Misc.FBLVersionNum);
            Assert.Equal("2.05", rig.Form.lblEqupFBL.Text);
            Assert.Equal(Mode.Programming, rig.Dev.Mode);
        }
    }

    [Fact]
    public void LoadFlashDataPutsTheRecordsAtTheirAddresses()
    {
        LoadFile(MakeA20("TestApp"));

        Assert.Equal(0x40, Misc.FlashData[0x4000]);
        // FlashData is indexed by absolute address; 0x42FF * 7 = 0x1D2F9 keeps 0xF9, and 0x42FF is
        // the last byte MakeA20 fills.
        Assert.Equal(unchecked((byte)(0x42FF * 7)), Misc.FlashData[0x42FF]);
        Assert.Equal(0x42FF, Misc.FindHighestDataByte());
        // The name is the null-terminated text MakeA20 put at 0x4100.
        Assert.Equal("TestApp", Misc.LoadAppNameFromSRec());
    }

    [Fact]
    public void LoadFlashDataStopsAtARecordWithABadChecksum()
    {
        var file = MakeA20("TestApp");
        var lines = File.ReadAllLines(file);
        // The 0x4200 record is found by its fixed start, and its checksum is replaced with 00.
        int bad = Array.FindIndex(lines, l => l.StartsWith("S214004200", StringComparison.Ordinal));
        lines[bad] = lines[bad].Substring(0, lines[bad].Length - 2) + "00";
        File.WriteAllLines(file, lines);

        LoadFile(file);

        Assert.Equal(0x40, Misc.FlashData[0x4000]);
        // Loading stops at the bad record: rows before it are in place, while it and every later
        // row stay 0xFF.
        Assert.Equal(0xFF, Misc.FlashData[0x4200]);
        Assert.Equal(0xFF, Misc.FlashData[0x42F0]);
    }

    [Fact]
    public void ProgRefusesAFileWithABadRecord()
    {
        var file = MakeA20("NewApp");
        var lines = File.ReadAllLines(file);
        int bad = Array.FindIndex(lines, l => l.StartsWith("S214004200", StringComparison.Ordinal));
        lines[bad] = lines[bad].Substring(0, lines[bad].Length - 2) + "00";
        File.WriteAllLines(file, lines);

        using (var rig = new Rig(205, MakeA20("OldApp", 3)))
        using (var boxes = new ModalWindows(DialogResult.OK))
        {
            // The file picked in the list of recent files.
            rig.Form.cmbFileList.SelectedIndex = rig.Form.cmbFileList.Items.Add(file);
            // The click loads the picked file; the bad record is logged, the load is refused, and
            // one message box is answered with OK.
            rig.Form.btnProg.PerformClick();

            var log = rig.Form.List1.Items.Cast<string>().ToList();
            Assert.Contains("SREC CRC Error: " + lines[bad], log);
            Assert.Equal("No File loaded", log.Last());
            Assert.Single(boxes.Seen);
            // The device still holds the old image's byte rather than 0xFF, so its flash was not
            // erased.
            Assert.Equal(unchecked((byte)(0x4200 * 3)), rig.Dev.Flash[0x4200]);
        }
    }

    [Fact]
    public void CheckSrecCrcIsTrueForABadRecord()
    {
        // The checksum 33 matches: 0x14 + 0x40 + the sum of 0x40 to 0x4F gives 0x4CC, and 0xFF -
        // 0xCC = 0x33. badSum differs only in that byte.
        string good = "S214004000404142434445464748494A4B4C4D4E4F33";
        string badSum = "S214004000404142434445464748494A4B4C4D4E4F34";
        // Its count promises 0x14 bytes, but the line stops early.
        string shortRec = "S21400400040414243";
        int adr = 0x4000;
        string data = new string((char)0xFF, 16);
        string made = Prog_1xx.Make_SREC_Str(ref adr, ref data);

        // Check_SREC_CRC returns true for a faulty record, so the good and the generated records
        // give false.
        Assert.False(Misc.Check_SREC_CRC(ref good));
        Assert.True(Misc.Check_SREC_CRC(ref badSum));
        Assert.True(Misc.Check_SREC_CRC(ref shortRec));
        Assert.False(Misc.Check_SREC_CRC(ref made));
    }

    [Fact]
    public void TheLastFilesAreKeptInTheSettings()
    {
        var file = MakeA20("TestApp");
        var f = MyProject.Forms.FormMain;
        f.Show();
        Application.DoEvents();
        // What "Load..." does after the file dialog.
        f.cmbFileList.Items.Insert(0, file);
        // Exit keeps the file list in the settings and closes the form, so the next FormMain
        // access builds a new instance that reads the list back.
        f.Cmd_Exit.PerformClick();

        var again = MyProject.Forms.FormMain;
        again.Show();
        Application.DoEvents();
        Assert.NotSame(f, again);
        Assert.Equal(file, again.cmbFileList.Items[0]);
        again.Close();
    }

    [Fact]
    public void CrcCheckComparesTheLoadedDataWithTheBootLoaderCrc()
    {
        var file = MakeA20("TestApp");
        using (var rig = new Rig(205, file))
        {
            // The device is put into boot loader mode, its info is loaded, and then the file whose
            // CRC is compared.
            Misc.CallMonitor();
            Prog_2xx.LoadFBLInfo200();
            LoadFile(file);
            short all = 1;

            // With the flag at 1, CheckCRC gives 0 while the loaded data matches the device, and 1
            // once a bit at 0x4201 is flipped.
            Assert.Equal(0, Prog_2xx.CheckCRC(ref all));
            // FBLCRCCheck returns the boot loader's CRC over the whole application area, as the
            // device computes it.
            Assert.Equal(rig.Dev.Crc(Device.AppStart, Device.FlashSize), Prog_2xx.FBLCRCCheck());
            Misc.FlashData[0x4201] ^= 1;
            Assert.Equal(1, Prog_2xx.CheckCRC(ref all));
        }
    }

    [Fact]
    public void ProgrammingThroughBootLoader2WritesTheFileIntoTheFlash()
    {
        // No image is loaded on the device, so the whole application area must come from the file.
        using (var rig = new Rig(205))
        {
            Misc.CallMonitor();
            LoadFile(MakeA20("NewApp"));

            // The test expects False from ProgAll_200 and FBLRun_200 together with flash equal to
            // the file and the device back in Application mode.
            Assert.False(Prog_2xx.ProgAll_200());
            Assert.True(FlashEqualsLoadedData(rig.Dev));
            Assert.False(Prog_2xx.FBLRun_200());
            Assert.Equal(Mode.Application, rig.Dev.Mode);
        }
    }

    [Fact]
    public void ProgrammingThroughBootLoader1SendsSRecords()
    {
        using (var rig = new Rig(110, MakeA20("OldApp", 3)))
        {
            Misc.CallMonitor();
            // Boot loader version 110 puts FlashLoader into mode 1, where the file goes to the
            // device as S-records.
            Assert.Equal(1, Misc.ModeFBL);
            LoadFile(MakeA20("NewApp"));

            // The flash is erased, then programmed, then the application is started.
            Prog_1xx.FBLEraseFlash_1xx();
            Prog_1xx.ProgAll_100();
            Prog_1xx.FBLRun_100();

            Assert.True(FlashEqualsLoadedData(rig.Dev));
            Assert.Equal(Mode.Application, rig.Dev.Mode);
        }
    }

    [Fact]
    public void EraseLeavesTheFlashBlank()
    {
        using (var rig = new Rig(205, MakeA20("TestApp")))
        {
            Misc.CallMonitor();
            Prog_2xx.FBLEraseFlash_2xx();

            Assert.All(rig.Dev.Flash.Skip(Device.AppStart), b => Assert.Equal(0xFF, b));
            // The last log line reports the blank state found after erasing.
            Assert.Equal("FlashErase200:Flash Blank", rig.Form.List1.Items[rig.Form.List1.Items.Count - 1]);
        }
    }

    [Fact]
    public void BlankCheckTellsWhetherTheFlashHoldsData()
    {
        using (var rig = new Rig(205, MakeA20("TestApp")))
        {
            Misc.CallMonitor();
            Assert.False(Prog_2xx.FBLBlankCheck_2xx());
            // The device's flash is written directly, bypassing the loader, so the second check
            // must read the device's current contents.
            for (int i = Device.AppStart; i < Device.FlashSize; i++) rig.Dev.Flash[i] = 0xFF;
            Assert.True(Prog_2xx.FBLBlankCheck_2xx());
        }
    }

    [Fact]
    public void TheLogArgumentWritesFlashLoaderLog()
    {
        // The build output, not xunit's shadow copy of the assembly.
        string dir = AppDomain.CurrentDomain.BaseDirectory;
        string log = Path.Combine(dir, "FlashLoader.log");
        File.Delete(log);
        // Runs the built exe under mono with the /log argument, in a separate process.
        var psi = new ProcessStartInfo("mono", "\"" + Path.Combine(dir, "FlashLoader.exe") + "\" /log") { UseShellExecute = false };
        using (var p = Process.Start(psi))
        {
            // Polls for the log up to 300 times at 100 ms, thirty seconds in all, then kills the
            // program if it is still running.
            for (int i = 0; i < 300 && !File.Exists(log); i++)
                Thread.Sleep(100);
            if (!p.HasExited)
                p.Kill();
        }
        Assert.True(File.Exists(log));
    }
}
