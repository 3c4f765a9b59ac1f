// Stand-in for a measuring board as the flash loader (005 Peldetix.Device.Driver.Flash) sees it
// over its serial line: the PSOC that takes the text commands StartFlashBootLoader*/Reset*, the
// running firmware that answers the version query, the RX210/RX660 boot mode (00h sync, 55h,
// 20h/10h device, 21h/11h clock, 3Fh bit rate, 40h erase, 4Fh status, 43h area, 50h 256-byte
// programming) and the H8/3687 boot ROM (00h/55h/AAh, size and program echo) with the TLF1 flash
// loader it receives (S, @I, @W, w-frames, @D, @E). The flash is kept in memory; the firmware's
// version answer is read from what was programmed (RX: the record at 0xFFFFFF70).
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;

namespace Peldetix.Stubs.FlashBoardDevice
{
    public enum Cpu { H8_3687, RX210, RX660 }

    public sealed class Board : IDisposable
    {
        enum St { App, RxSync, RxCmd, RxBitrateAck, H8Sync, H8Load, Tlf }

        public readonly Cpu Cpu;
        public readonly uint FlashStart;
        readonly byte[] flash;
        readonly Pty pty;
        readonly Thread thread;

        /// <summary>Version the H8 firmware reports (its image carries none the loader knows).</summary>
        public string H8Version = "1.00";
        public int PagesWritten { get; private set; }
        public event Action<string> Logged;

        St state = St.App;
        bool synced, erased, areaSelected;
        StringBuilder text;
        byte[] frame;
        int need, got;
        Action<byte[]> onFrame;
        byte[] tlf = new byte[0];
        int tlfCount;

        public string PortName { get { return pty.SlavePath; } }

        public Board(Cpu cpu)
        {
            Cpu = cpu;
            switch (cpu)
            {
                case Cpu.RX210: FlashStart = 0xFFFC0000; flash = new byte[0x40000]; break;
                case Cpu.RX660: FlashStart = 0xFFF80000; flash = new byte[0x80000]; break;
                default: FlashStart = 0; flash = new byte[0xE000]; break;
            }
            Fill(flash, 0xFF);
            pty = new Pty();
            thread = new Thread(Run) { IsBackground = true, Name = "FlashBoardDevice" };
            thread.Start();
        }

        public byte[] ReadFlash(uint adr, int len)
        {
            byte[] r = new byte[len];
            Array.Copy(flash, adr - FlashStart, r, 0, len);
            return r;
        }

        void Run()
        {
            byte[] buf = new byte[4096];
            int n;
            while ((n = pty.Read(buf)) > 0)
                for (int i = 0; i < n; i++)
                    Feed(buf[i]);
        }

        void Log(string s)
        {
            Action<string> h = Logged;
            if (h != null) h(s);
        }

        void Send(params byte[] b) { pty.Write(b); }

        void Need(int count, Action<byte[]> then)
        {
            frame = new byte[count];
            got = 0;
            need = count;
            onFrame = then;
        }

        void Feed(byte b)
        {
            if (need > 0)
            {
                frame[got++] = b;
                if (got == need)
                {
                    need = 0;
                    onFrame(frame);
                }
                return;
            }
            bool textStart = state == St.App
                || ((state == St.RxSync || state == St.RxCmd) && b == '\r')
                || (state == St.H8Sync && b != 0x00 && b != 0x55)
                || (state == St.Tlf && b != 'S' && b != '@' && b != 'w' && b != 'e');
            if (text != null || textStart)
            {
                if (text == null)
                {
                    text = new StringBuilder();
                    // in the boot states a PSOC command begins with CR: it opens the line
                    if (b == '\r' && state != St.App) return;
                }
                if (b == '\r')
                {
                    string l = text.ToString();
                    text = null;
                    Line(l);
                }
                else if (b != 0)
                    text.Append((char)b);
                return;
            }
            switch (state)
            {
                case St.RxSync: RxSync(b); break;
                case St.RxCmd: RxCommand(b); break;
                case St.RxBitrateAck:
                    if (b == 0x06) { Send(0x06); state = St.RxCmd; }
                    break;
                case St.H8Sync: H8Sync(b); break;
                case St.H8Load: H8Load(b); break;
                case St.Tlf: TlfCommand(b); break;
            }
        }

        // ---------------- PSOC and running firmware ----------------

        static readonly string[] VersionCommands = { "gvl", "?v1", "Mv1", "@v1", "Ggv", "Ogv", "wgv", "tgv" };

        void Line(string l)
        {
            if (l.Contains("StartFlashBootLoader"))
            {
                state = Cpu == Cpu.H8_3687 ? St.H8Sync : St.RxSync;
                synced = erased = areaSelected = false;
                Log("PSOC: " + l.Trim() + " -> boot mode " + Cpu);
            }
            else if (l.Contains("Reset"))
            {
                state = St.App;
                Log("PSOC: " + l.Trim() + " -> firmware runs (" + PagesWritten + " pages programmed, version " + (VersionAnswer() ?? "none") + ")");
            }
            else if (state == St.App && Array.IndexOf(VersionCommands, l.Trim()) >= 0)
            {
                string v = VersionAnswer();
                if (v != null)
                {
                    Send(Encoding.ASCII.GetBytes(l.Trim() + "," + v + "\r"));
                    Log("firmware: " + l.Trim() + " -> " + v);
                }
            }
        }

        /// <summary>RX: name, RAN and version from the record at 0xFFFFFF70 of the programmed
        /// image; null while that record is erased (no firmware).</summary>
        string VersionAnswer()
        {
            if (Cpu == Cpu.H8_3687)
                return H8Version;
            byte[] r = ReadFlash(0xFFFFFF70, 16);
            bool empty = true;
            foreach (byte x in r) empty &= x == 0xFF;
            if (empty)
                return null;
            StringBuilder name = new StringBuilder();
            for (int i = 0; i < 8 && r[i] != 0; i++)
                name.Append((char)r[i]);
            int ran = (r[8] | r[9] << 8 | r[10] << 16) & 0xFFFFFF;
            int vers = (r[12] | r[13] << 8 | r[14] << 16) & 0xFFFFFF;
            return string.Format("{0},{1},{2}.{3:D2}", name, ran, vers / 100, vers % 100);
        }

        // ---------------- RX210 / RX660 boot mode ----------------

        void RxSync(byte b)
        {
            if (b == 0x00 && !synced)
            {
                synced = true;
                Send(0x00);
            }
            else if (b == 0x55 && synced)
            {
                Send(Cpu == Cpu.RX210 ? (byte)0xE6 : (byte)0xC1);
                state = St.RxCmd;
                Log("boot mode: connected");
            }
        }

        byte[] DeviceCode { get { return Encoding.ASCII.GetBytes(Cpu == Cpu.RX210 ? "2106" : "6604"); } }

        void RxCommand(byte cmd)
        {
            switch (cmd)
            {
                case 0x20:      // supported device inquiry
                    {
                        List<byte> r = new List<byte> { 0x01, 0x04 };
                        r.AddRange(DeviceCode);
                        r.Add(0x08);
                        r.AddRange(Encoding.ASCII.GetBytes(Cpu == Cpu.RX210 ? "R5F52106" : "R5F56604"));
                        r.Insert(0, (byte)r.Count);
                        r.Insert(0, 0x30);
                        r.Add(CheckSum(r));
                        Send(r.ToArray());
                    }
                    break;
                case 0x10:      // device selection
                    Need(6, f =>
                    {
                        byte[] dc = DeviceCode;
                        bool ok = Sum(0x10, f) == 0 && f[1] == dc[0] && f[2] == dc[1] && f[3] == dc[2] && f[4] == dc[3];
                        if (ok) Send(0x06); else Send(0x90, 0x21);
                    });
                    break;
                case 0x21:      // clock mode inquiry
                    Send(0x31, 0x01, 0x00);
                    break;
                case 0x11:      // clock mode selection
                    Need(3, f => Send(Sum(0x11, f) == 0 ? new byte[] { 0x06 } : new byte[] { 0x91, 0x11 }));
                    break;
                case 0x3F:      // new bit rate selection
                    Need(9, f =>
                    {
                        if (Sum(0x3F, f) != 0) { Send(0xBF, 0x11); return; }
                        Log("boot mode: bit rate " + ((f[1] << 8) + f[2]) * 100);
                        Send(0x06);
                        state = St.RxBitrateAck;
                    });
                    break;
                case 0x40:      // programming/erasure state transition: erases the user area
                    Fill(flash, 0xFF);
                    erased = true;
                    Log("boot mode: flash erased");
                    Send(0x26);
                    break;
                case 0x4F:      // boot program status inquiry
                    Send(0x5F, 0x02, areaSelected ? (byte)0x4F : (byte)0x3F, 0x00);
                    break;
                case 0x43:      // user/data area programming selection
                    areaSelected = erased;
                    Send(0x06);
                    break;
                case 0x50:      // 256-byte programming
                    Need(261, f =>
                    {
                        uint adr = (uint)(f[0] << 24 | f[1] << 16 | f[2] << 8 | f[3]);
                        if (Sum(0x50, f) != 0) { Send(0xD0, 0x11); return; }
                        if (!areaSelected || (adr & 0xFF) != 0 || adr < FlashStart || adr - FlashStart + 256 > flash.Length)
                        {
                            Send(0xD0, 0x2A);
                            return;
                        }
                        Array.Copy(f, 4, flash, adr - FlashStart, 256);
                        PagesWritten++;
                        Send(0x06);
                    });
                    break;
            }
        }

        // ---------------- H8/3687 boot ROM and TLF1 flash loader ----------------

        void H8Sync(byte b)
        {
            if (b == 0x00 && !synced)
            {
                synced = true;
                Send(0x00);
            }
            else if (b == 0x55 && synced)
            {
                Send(0xAA);
                Need(2, f =>
                {
                    Send(f[0], f[1]);
                    tlf = new byte[(f[0] << 8) + f[1]];
                    tlfCount = 0;
                    state = St.H8Load;
                });
            }
        }

        void H8Load(byte b)
        {
            tlf[tlfCount++] = b;
            Send(b);
            if (tlfCount == tlf.Length)
            {
                Send(0xAA);
                state = St.Tlf;
                Log(string.Format("boot ROM: flash loader received ({0} bytes), runs", tlf.Length));
            }
        }

        void TlfCommand(byte cmd)
        {
            switch (cmd)
            {
                case (byte)'S':
                    Send((byte)'m');
                    break;
                case (byte)'@':
                    Need(1, c =>
                    {
                        switch ((char)c[0])
                        {
                            case 'I':       // info record of the loader (bytes 48-63 as received)
                                byte[] info = new byte[16];
                                Array.Copy(tlf, 48, info, 0, Math.Min(16, Math.Max(0, tlf.Length - 48)));
                                Send(info);
                                break;
                            case 'W': Send((byte)'w'); break;
                            case 'E': Send((byte)'e'); break;
                            case 'D':
                                Need(2, a =>
                                {
                                    int adr = (a[0] << 8) + a[1];
                                    byte[] d = new byte[128];
                                    Array.Copy(flash, Math.Min(adr, flash.Length - 128), d, 0, 128);
                                    Send(d);
                                });
                                break;
                        }
                    });
                    break;
                case (byte)'w':     // write frame: 00 00 adrH adrL 128 data, checksum
                    Need(133, f =>
                    {
                        int adr = (f[2] << 8) + f[3];
                        if (Sum((byte)'w', f) != 0) { Send(0xF8); return; }
                        if (adr + 128 > flash.Length) { Send(0xFB); return; }
                        // The 128 bytes are copied over whatever the memory holds, with no erase
                        // needed first; on real flash, programming can only clear bits, so a block
                        // must be erased before it can be written with different data.
                        Array.Copy(f, 4, flash, adr, 128);
                        PagesWritten++;
                        Send((byte)'w');
                    });
                    break;
                case (byte)'e':     // erase block: 00 block checksum
                    Need(3, f => Send(Sum((byte)'e', f) == 0 ? (byte)'e' : (byte)0xF8));
                    break;
            }
        }

        // ---------------- helpers ----------------

        static byte Sum(byte first, byte[] rest)
        {
            int s = first;
            foreach (byte x in rest) s += x;
            return (byte)s;
        }

        static byte CheckSum(List<byte> b)
        {
            int s = 0;
            foreach (byte x in b) s += x;
            return (byte)(0x100 - (s & 0xFF));
        }

        static void Fill(byte[] a, byte v)
        {
            for (int i = 0; i < a.Length; i++) a[i] = v;
        }

        public void Dispose()
        {
            pty.Dispose();
            thread.Join(1000);
        }
    }
}
