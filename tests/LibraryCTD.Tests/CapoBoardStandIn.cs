// Stand-in for the CAPO measuring board (main board, OOC controller, ACS amplifier and the ACS
// boot loader) as Peldetix.Library.CTD talks to it: GALDAVIK framing (ASCII command + CR, reply text
// ended by a status byte below 16). Reached through 047's ISerialPort2 seam (Port) or a
// pseudo-terminal (PtyLine, for code that opens a real SerialPort).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO.Ports;
using System.Linq;
using System.Text;
using System.Threading;
using Peldetix.Library.SerialDriver;

public class CapoBoardStandIn
{
    /// <summary>
    /// OK and FAIL are the status bytes that close an empty acknowledgement, and TERM (carriage
    /// return) closes a text reply. All three are below 16, so the host reads the last byte of
    /// every reply as its status.
    /// </summary>
    const byte OK = 1, FAIL = 2, TERM = 13;
    /// <summary>
    /// Invariant culture makes doubles parse and format with '.' on any test machine, both in
    /// OAcsSig arguments and in the Ogif and gr replies.
    /// </summary>
    static readonly CultureInfo IC = CultureInfo.InvariantCulture;

    // Identification
    public string Type = "CAPO12";
    /// <summary>
    /// Type appears in the ggv, Oid and Ogvo replies, and SerialNumber appears in Oid, so setting
    /// them changes what detection identifies.
    /// </summary>
    public string SerialNumber = "35478";

    // Test object on the terminals and the board state
    public double Cx_F = 1e-9;
    /// <summary>
    /// Cx_F and Tand feed Result(). Cn_F feeds both Result() and the gcal reply, which gives it in
    /// pF: 100e-12 becomes "100.00".
    /// </summary>
    public double Tand = 0.005;
    public double Cn_F = 100e-12;
    /// <summary>
    /// These are volatile because tests flip them on the test thread while the reader thread builds
    /// Ogif replies from them through Flags().
    /// </summary>
    public volatile bool SafetySwitch = true;
    public volatile bool Emergency;
    public bool HVGndOpen;
    /// <summary>
    /// HVOn changes only through OACSON and OACSOFF. While it is false, every gr command gets an
    /// empty FAIL reply instead of a reading.
    /// </summary>
    public volatile bool HVOn;
    /// <summary>
    /// U_V and F_Hz are changed only by OAcsSig. F_Hz starts at 50 so a reading is meaningful
    /// before any frequency is sent.
    /// </summary>
    public double U_V;
    public double F_Hz = 50;
    /// <summary>
    /// ReplyDelayMs delays every reply except those to commands starting with "gr", which wait
    /// ResultDelayMs instead.
    /// </summary>
    public int ReplyDelayMs = 0;
    /// <summary>true: the board answers nothing (cable pulled).</summary>
    public volatile bool Mute;
    public int ResultDelayMs = 50;

    /// <summary>Every command line received, in order.</summary>
    public readonly List<string> Received = new List<string>();

    /// <summary>Non-volatile parameters (reply text of the query commands).</summary>
    public readonly Dictionary<string, string> Nv = new Dictionary<string, string>
    {
        { "Gnvm", "Gnvm,35478,1.02,100.05,12345678,0.012,1.5,0,0,0.25,0.01" },
        { "Gnvf", "Gnvf,2.01,3,0.0012,-0.0008,1.5,0,0,0,0,0" },
        { "Onvopt", "Onvopt,16646,11500" },
        { "gcoif", "coif;CoIFX0,1.5,2.5,3.5;CoIFN0,0.5,0,0" },
        { "gcala", "cala;Date,221116;Valid,1" },
    };
    /// <summary>
    /// SafeCount counts each GNVMSAFE and ONVSAFE command, so tests can check how many store
    /// operations the host asked for.
    /// </summary>
    public int SafeCount;

    // ACS boot loader
    public readonly Dictionary<int, byte[]> AcsFlash = new Dictionary<int, byte[]>();
    /// <summary>
    /// AcsErased records every "err" address in order of arrival. AcsFlash maps each "wr" address
    /// to the 256-byte block that the preceding "buf" loaded.
    /// </summary>
    public readonly List<int> AcsErased = new List<int>();
    /// <summary>
    /// While pending is set and not yet full, Feed treats incoming bytes as raw block data, not
    /// command text. pendingSum is the expected checksum taken from the "buf" command.
    /// </summary>
    byte[] pending;
    int pendingSum, pendingLen;

    /// <summary>
    /// The command text is collected here across calls to Feed until a carriage return ends it.
    /// </summary>
    readonly StringBuilder line = new StringBuilder();

    /// <summary>
    /// One byte from the host; complete commands are answered through send.
    /// </summary>
    public void Feed(byte b, Action<byte[], int> send)
    {
        // A muted board also drops any half-received command, so nothing sent before or during the
        // mute is answered once Mute is cleared.
        if (Mute) { line.Length = 0; return; }
        // In the raw phase a carriage return is plain data too: all 256 bytes after "buf" go into
        // the block before any command is parsed again.
        if (pending != null && pendingLen < pending.Length)
        {
            pending[pendingLen++] = b;
            if (pendingLen == pending.Length)
            {
                // The block sum is taken modulo 65536 and compared with the decimal sum from
                // "buf". For example, 256 bytes of 0x30 sum to 12288. A mismatch answers "Err" and
                // drops the block, so a following "wr" also fails.
                int sum = 0;
                foreach (byte x in pending) sum = (sum + x) & 0xffff;
                send(Encoding.ASCII.GetBytes(sum == pendingSum ? "OK\r" : "Err\r"), 0);
                if (sum != pendingSum) pending = null;
            }
            return;
        }
        if (b == '\r')
        {
            // Trim removes surrounding whitespace, so a CR LF sequence from the host still yields
            // a clean command. Blank lines are neither recorded nor answered.
            string cmd = line.ToString().Trim();
            line.Length = 0;
            if (cmd.Length == 0) return;
            // Received is locked because tests read it from their own thread while the reader or
            // writer thread appends to it.
            lock (Received) Received.Add(cmd);
            byte[] reply = Answer(cmd);
            // A null reply means the board stays silent, which is the case for ResetRXController
            // commands. Replies to "gr" commands use the result delay.
            if (reply != null) send(reply, cmd.StartsWith("gr") ? ResultDelayMs : ReplyDelayMs);
            return;
        }
        line.Append((char)b);
    }

    /// <summary>
    /// Text builds the ASCII text followed by one status byte. For example, Text("OK", TERM) gives
    /// 'O','K',13, and Text("", OK) is just the single byte 1.
    /// </summary>
    static byte[] Text(string s, byte status)
    {
        byte[] t = Encoding.ASCII.GetBytes(s);
        Array.Resize(ref t, t.Length + 1);
        t[t.Length - 1] = status;
        return t;
    }

    /// <summary>
    /// With only SafetySwitch set and HV off, this returns "A@A@". The third character always reads
    /// 0x41 and the fourth 0x40.
    /// </summary>
    public string Flags()
    {
        // Four flag characters, bit 6 set in each (BoolFlagGroup): byte 0 safety switch (bit 0),
        // emergency (1), HV ground open (2); byte 1 ACS on (0); byte 2 battery full/charging/on battery.
        int b0 = (SafetySwitch ? 1 : 0) | (Emergency ? 2 : 0) | (HVGndOpen ? 4 : 0);
        int b1 = HVOn ? 1 : 0;
        return new string(new[] { (char)(0x40 | b0), (char)(0x40 | b1), (char)(0x40 | 1), (char)0x40 });
    }

    /// <summary>
    /// The first comma-separated field selects the reply. Exact command names are tried first, then
    /// stored Nv queries, then prefix matches. Anything else gets FAIL.
    /// </summary>
    byte[] Answer(string cmd)
    {
        string[] p = cmd.Split(',');
        switch (p[0])
        {
            case "ggv": return Text("FW," + Type + "_MainController,RAN42252,V0.09,35477,20161103", TERM);
            case "Oid": return Text("id," + Type + ",42251,V1.03," + SerialNumber + ",20161103,3", TERM);
            case "Ogvo": return Text("FW," + Type + "_OpAmpP1Controller,RAN42256,V0.08,35478,20161103", TERM);
            case "Ogva": return Text("FW,ACS,10193,V1.06,4711", TERM);
            case "Ogvah": return Text("HW,ACS,10193,V2.00,815", TERM);
            case "gXCRC": return Text("CRC,A1B2", TERM);
            case "OXCRC": return Text("CRC,C3D4", TERM);
            // The status block starts with Flags(). The temperature fields are 35.5, 31.0 and
            // 33.5. The field after them is 1 while HV is on and 5 otherwise; everything else is
            // fixed.
            case "Ogif":
                return Text(string.Format(IC, "gif,{0},1,12600,12550,87,-350,{1:F1},{2:F1},{3:F1},{4},48.0,24.1,30,1,0",
                    Flags(), 35.5, 31.0, 33.5, HVOn ? 1 : 5), TERM);
            case "OACSON": HVOn = true; return Text("", OK);
            case "OACSOFF": HVOn = false; return Text("", OK);
            // A negative argument leaves that value as it is, so the host sets voltage and
            // frequency in separate commands such as "OAcsSig,2375,-1" and "OAcsSig,-1,50000".
            // Frequency arrives in thousandths: 50000 becomes 50 Hz.
            case "OAcsSig":
                {
                    double u = double.Parse(p[1], IC), f = double.Parse(p[2], IC);
                    if (u >= 0) U_V = u;
                    if (f >= 0) F_Hz = f * 0.001;
                    return Text("", OK);
                }
            case "OACSFAN": return Text("", OK);
            case "ggetline": return Text("line,50.00", TERM);
            case "gcal":
                return Text("Cal,Cn," + (Cn_F * 1e12).ToString("F2", IC) + ",Cx0,0.12,Gain,ok", TERM);
            case "tws":
                return Text("Unoise,2.4,LSB", TERM);
            case "GNVMSAFE":
            case "ONVSAFE":
                SafeCount++;
                return Text("", OK);
            // Each write command stores every field after its name under the matching query key,
            // so the next Gnvm, Gnvf or Onvopt query returns exactly what was written.
            case "GNVM": Nv["Gnvm"] = "Gnvm," + string.Join(",", p.Skip(1)); return Text("", OK);
            case "GNVF": Nv["Gnvf"] = "Gnvf," + string.Join(",", p.Skip(1)); return Text("", OK);
            case "ONVOPT": Nv["Onvopt"] = "Onvopt," + string.Join(",", p.Skip(1)); return Text("", OK);
            // GCOIF replaces the item whose name equals the first argument. For example,
            // "GCOIF,CoIFX0,1,2,3" removes "CoIFX0,1.5,2.5,3.5" and appends "CoIFX0,1,2,3". The
            // leading "coif" item stays because it has no comma after its name.
            case "GCOIF":
                {
                    var items = Nv["gcoif"].Split(';').Where(s => !s.StartsWith(p[1] + ",")).ToList();
                    items.Add(string.Join(",", p.Skip(1)));
                    Nv["gcoif"] = string.Join(";", items);
                    return Text("", OK);
                }
            case "Tsilent": return Text("", OK);
            // These are the boot loader dialog replies that the firmware update walks through
            // before and after programming.
            case "Twacsupdate": return Text("acsupdate", TERM);
            case "L?V": return Text("ACS V1.06", TERM);
            case "LFup": return Text("EMCt BOOTLoader V1.2", TERM);
            case "boot": return Text("OK", TERM);
            case "L?I": return Text("ACS V2.00 running", TERM);
        }
        // The query commands are the Nv keys with their exact case. This check comes after the
        // switch, so the upper-case write commands are handled there first.
        if (Nv.ContainsKey(p[0])) return Text(Nv[p[0]], TERM);
        if (cmd.StartsWith("ResetRXController")) return null;
        if (cmd.StartsWith("gr"))
            return HVOn ? Text(Result(), TERM) : Text("", FAIL);
        if (cmd.StartsWith("tp "))
            return Text("ptest," + cmd.Substring(3) + ",ok,1.25", TERM);
        if (cmd.StartsWith("tw,"))
            return Text("wave,1,2,3", TERM);
        // The erase address is parsed as a decimal integer after "err ".
        if (cmd.StartsWith("err "))
        {
            AcsErased.Add(int.Parse(cmd.Substring(4)));
            return Text("OK", TERM);
        }
        // This arms a fresh 256-byte block and resets the fill count. The bytes that follow are
        // taken raw until the block is full.
        if (cmd.StartsWith("buf "))
        {
            pendingSum = int.Parse(cmd.Substring(4));
            pending = new byte[256];
            pendingLen = 0;
            return Text("OK", TERM);
        }
        // "wr" succeeds only after a full block has passed its checksum. That array is stored as
        // the page, and pending is cleared so the next "buf" allocates a new one.
        if (cmd.StartsWith("wr "))
        {
            if (pending == null || pendingLen != pending.Length) return Text("Err", TERM);
            AcsFlash[int.Parse(cmd.Substring(3))] = pending;
            pending = null;
            return Text("OK", TERM);
        }
        // Set-up and test commands that need no data are simply acknowledged.
        if (cmd.StartsWith("gsrm") || cmd.StartsWith("gsrt") || cmd.StartsWith("tgn") || cmd.StartsWith("tgx")
            || cmd.StartsWith("tut") || cmd.StartsWith("tf") || cmd.StartsWith("gsetifs") || cmd.StartsWith("gSETLINE"))
            return Text("", OK);
        return Text("", FAIL);
    }

    /// <summary>
    /// One reading of the test object at the set voltage and frequency (parallel Cx with tan d).
    /// </summary>
    public string Result()
    {
        // Ix = ωCxU·√(1+tan²δ)·1000 and In = ωCnU·1000. At 50 Hz, 1 nF and 2375 V, ωCxU is about
        // 7.461e-4, so Ix comes to about 0.7461. The square-root factor is about 1.0000125.
        double w = 2 * Math.PI * F_Hz;
        double ix = w * Cx_F * U_V * Math.Sqrt(1 + Tand * Tand) * 1000;
        double inn = w * Cn_F * U_V * 1000;
        double ratio = Cx_F / Cn_F;
        // Argument 8 (Ix) fills four fields and argument 9 is the frequency rounded to whole
        // hertz. The last two fields are Cx/Cn (10 by default) and that ratio times tan δ.
        return string.Format(IC, "gr,{0:G7},{1:G5},{2:F1},{3:G6},{4:G6},{5:F1},{6:F3},{7:G6},{8:G6},0,0,{8:G6},{8:G6},90.0,0.0,2,{9:F0},R1,{10:G6},{11:G6}",
            Cx_F, 0.0, 12.0, Tand, Tand, U_V, F_Hz, inn, ix, F_Hz, ratio, ratio * Tand);
    }

    /// <summary>
    /// The board on 047's ISerialPort2 seam (in-process, no serial line).
    /// </summary>
    public class Port : ISerialPort2
    {
        /// <summary>
        /// Each queued reply byte carries the tick count at which it becomes readable. A reply
        /// delay therefore never blocks the writing thread.
        /// </summary>
        readonly CapoBoardStandIn board;
        readonly Queue<KeyValuePair<int, byte>> rx = new Queue<KeyValuePair<int, byte>>();
        bool open;

        public Port(CapoBoardStandIn board) { this.board = board; }

        /// <summary>
        /// No real SerialPort stands behind this seam, so SerPort is null.
        /// </summary>
        public SerialPort SerPort { get { return null; } }
        public string PortName { get; set; } = "CAPOBOARD";
        public bool IsOpen { get { return open; } }
        public bool DtrEnable { get; set; }
        public bool RtsEnable { get; set; }
        public void Open() { open = true; }
        /// <summary>
        /// Closing discards any reply bytes still queued.
        /// </summary>
        public void Close() { open = false; lock (rx) rx.Clear(); }
        public void Reconnect() { Close(); Open(); }
        /// <summary>
        /// Line settings have no effect on the in-process board.
        /// </summary>
        public void Settings(int baudrate, Parity Parity, StopBits sb, int db, byte ParRep) { }

        /// <summary>
        /// Only bytes already due are counted. Comparing by subtraction keeps this correct when
        /// Environment.TickCount wraps around.
        /// </summary>
        public int BytesToRead
        {
            get
            {
                lock (rx)
                    return rx.Count(kv => Environment.TickCount - kv.Key >= 0);
            }
        }

        /// <summary>
        /// ReadByte polls for up to about one second until the head byte is due, then throws
        /// TimeoutException. Only the head is checked, so bytes leave in the order written even if
        /// a later reply has a shorter delay.
        /// </summary>
        public int ReadByte()
        {
            int t = Environment.TickCount + 1000;
            while (Environment.TickCount - t < 0)
            {
                lock (rx)
                    if (rx.Count > 0 && Environment.TickCount - rx.Peek().Key >= 0)
                        return rx.Dequeue().Value;
                Thread.Sleep(1);
            }
            throw new TimeoutException();
        }

        /// <summary>
        /// ReadExisting drains due bytes from the head and stops at the first one not yet due,
        /// turning each byte into one char.
        /// </summary>
        public string ReadExisting()
        {
            StringBuilder sb = new StringBuilder();
            lock (rx)
                while (rx.Count > 0 && Environment.TickCount - rx.Peek().Key >= 0)
                    sb.Append((char)rx.Dequeue().Value);
            return sb.ToString();
        }
        public string Read() { return ReadExisting(); }

        public void Write(byte[] Data) { Write(Data, 0, Data.Length); }
        /// <summary>
        /// Code page 28591 (ISO-8859-1) maps each char below 256 to exactly one byte.
        /// </summary>
        public void Write(string a) { Write(Encoding.GetEncoding(28591).GetBytes(a)); }
        /// <summary>
        /// Writing on a closed port throws. Each byte is fed to the board at once, and any reply is
        /// queued with a due time of now plus the requested delay.
        /// </summary>
        public void Write(byte[] Data, int offset, int count)
        {
            if (!open) throw new InvalidOperationException("port closed");
            for (int i = offset; i < offset + count; i++)
                board.Feed(Data[i], (reply, delay) =>
                {
                    int at = Environment.TickCount + delay;
                    lock (rx)
                        foreach (byte b in reply) rx.Enqueue(new KeyValuePair<int, byte>(at, b));
                });
        }
    }

    /// <summary>
    /// The board on a pseudo-terminal (Mono's SerialPort opens it with libptyshim.so preloaded).
    /// </summary>
    public class PtyLine : IDisposable
    {
        /// <summary>
        /// These libc calls are used only by Rearm.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("libc")] static extern int open(string path, int flags);
        [System.Runtime.InteropServices.DllImport("libc")] static extern int close(int fd);
        [System.Runtime.InteropServices.DllImport("libc")] static extern int tcgetattr(int fd, byte[] termios);
        [System.Runtime.InteropServices.DllImport("libc")] static extern int tcsetattr(int fd, int action, byte[] termios);

        /// <summary>
        /// SlavePath of this pseudo-terminal is the port name handed to the code under test.
        /// </summary>
        readonly Peldetix.Stubs.FlashBoardDevice.Pty pty = new Peldetix.Stubs.FlashBoardDevice.Pty();
        readonly Thread thread;
        /// <summary>
        /// run is volatile so the reader thread sees Dispose clear it.
        /// </summary>
        volatile bool run = true;
        public string PortName { get { return pty.SlavePath; } }

        /// <summary>
        /// A pty drops the parity bit, so opening it again with the same settings changes nothing
        /// and glibc's tcsetattr then refuses the open (EINVAL). Clearing IGNBRK (Mono sets it)
        /// after the program closed the port lets the next open change the line again.
        /// </summary>
        public void Rearm()
        {
            // The slave side is opened separately and its settings are read into a buffer larger
            // than the termios structure. Only the lowest bit of the first byte is cleared before
            // the settings are written back. If tcgetattr fails, nothing is written.
            int fd = open(pty.SlavePath, 2 | 0x100);
            byte[] t = new byte[256];
            if (tcgetattr(fd, t) == 0)
            {
                t[0] &= 0xfe;
                tcsetattr(fd, 0, t);
            }
            close(fd);
        }

        /// <summary>
        /// A background thread feeds every byte the host writes on the pty to the board. Replies go
        /// back on the same thread after sleeping for their delay, so input waits behind a delayed
        /// reply.
        /// </summary>
        public PtyLine(CapoBoardStandIn board)
        {
            thread = new Thread(() =>
            {
                byte[] buf = new byte[512];
                while (run)
                {
                    int n = pty.Read(buf);
                    for (int i = 0; i < n; i++)
                        board.Feed(buf[i], (reply, delay) => { if (delay > 0) Thread.Sleep(delay); pty.Write(reply); });
                }
            });
            // As a background thread, the reader does not keep the test process alive.
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>
        /// Join waits at most one second, so Dispose returns even if the reader is still blocked.
        /// </summary>
        public void Dispose()
        {
            run = false;
            pty.Dispose();
            thread.Join(1000);
        }
    }
}
