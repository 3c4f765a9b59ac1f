// Stand-in for the CT1 (CTT1) main board on 047's ISerialPort2 seam.
// It answers the GALDAVIK protocol 028 speaks: a command is ASCII ended by CR (the CT1 module has
// prefix code 0, so no prefix byte is sent); a reply is text ended by CR (13) or a status byte
// (1 = ok, 3 = range). Identity: Ggid/ggid -> "gid,CTT1,RAN,Vx.y,SN,type,conv", ggv/ggvb/ggvr/ggve/
// ggvef, NV parameters (Gnv*, gcala, gcux, gcix); status poll gif -> "gif,flags,temp,encoder".
// Measurements: gADeEx sends an excitation ramp (MDG then MEX packets from the highest voltage
// down, then MF_); gADeExTr sends the ramp with the next-step flag on its last MEX packet and,
// on gNXTR,<volts>, MTR packets at those volts, then MF_; gATr sends MTR packets, then MF_;
// gFTr sends MTR packets until gMSTP (or gATr). Each packet goes out after the gACK of the one
// before. The ratio is that of the taps asked for: TapTurns are the secondary's turns from X1
// to each tap X1..X5 on a one-turn primary. gCC answers the connection check.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO.Ports;
using System.Linq;
using System.Text;
using Peldetix.Library.SerialDriver;

public class CT1BoardStandIn : ISerialPort2
{
    private readonly object _lock = new object();
    private readonly Queue<byte> _out = new Queue<byte>();
    private readonly StringBuilder _in = new StringBuilder();
    private readonly List<string> _log = new List<string>();
    private readonly Queue<string> _packets = new Queue<string>();
    private string _tap = "12";
    private double _ratio;
    private bool _running;
    private double _trUx;
    private int _trCount;
    private string _pending;             // next packet, sent when its time has come
    private int _pendingAt;

    // what the board reports (set by the test)
    public int SerialNumber = 342099;
    public string FirmwareVersion = "1.05";
    public double[] TapTurns = { 0, 20, 50, 80, 120 };
    public string ErrorAfterRamp;        // e.g. "UhLim": ERR packet in place of MF_
    public bool Silent;                  // no reply at all (lost communication)

    /// <summary>Excitation curve of the test transformer: knee (45°) at 100 V.</summary>
    public static double Current(double u)
    {
        return KneeCurve.A * Math.Sqrt(u) + KneeCurve.B * Math.Pow(u, 9);
    }

    public string[] Commands
    {
        get { lock (_lock) return _log.ToArray(); }
    }

    #region ISerialPort2
    public SerialPort SerPort { get { return null; } }
    public bool IsOpen { get; private set; }
    public string PortName { get; set; } = "CT1BOARD";
    public bool DtrEnable { get; set; }
    public bool RtsEnable { get; set; }
    public int BytesToRead { get { lock (_lock) { Pump(); return _out.Count; } } }
    public void Open() { IsOpen = true; }
    public void Close() { IsOpen = false; }
    public void Reconnect() { }
    public void Settings(int baudrate, Parity Parity, StopBits sb, int db, byte ParRep) { }
    public int ReadByte() { lock (_lock) { Pump(); return _out.Count > 0 ? _out.Dequeue() : -1; } }
    public string Read() { return ReadExisting(); }

    public string ReadExisting()
    {
        lock (_lock)
        {
            Pump();
            var s = new string(_out.Select(b => (char)b).ToArray());
            _out.Clear();
            return s;
        }
    }

    public void Write(string a) { Write(Encoding.ASCII.GetBytes(a)); }
    public void Write(byte[] Data) { Write(Data, 0, Data.Length); }

    public void Write(byte[] Data, int offset, int count)
    {
        lock (_lock)
        {
            for (int i = offset; i < offset + count; i++)
            {
                if (Data[i] == 13)
                {
                    string cmd = _in.ToString();
                    _in.Length = 0;
                    if (cmd.Length == 0) continue;
                    _log.Add(cmd);
                    if (!Silent)
                        Answer(cmd);
                }
                else
                    _in.Append((char)Data[i]);
            }
        }
    }
    #endregion

    private void Text(string t)
    {
        foreach (char c in t) _out.Enqueue((byte)c);
        _out.Enqueue(13);
    }

    private void Status(byte code) { _out.Enqueue(code); }

    /// <summary>Packets follow each other at the board's pace (ramp 20 ms, ratio 100 ms).</summary>
    private void Later(string packet, int ms)
    {
        _pending = packet;
        _pendingAt = Environment.TickCount + ms;
    }

    private void Pump()
    {
        if (_pending != null && Environment.TickCount - _pendingAt >= 0)
        {
            Text(_pending);
            _pending = null;
        }
    }

    private static string F(double f, string fmt = "0.######") { return f.ToString(fmt, CultureInfo.InvariantCulture); }

    // flag characters: bit 6 marks each byte; MeasureRunning is group 1, bit 2
    private string Flags { get { return _running ? "@D@@" : "@@@@"; } }

    private string Header(string type, string flags = null) { return string.Format("{0}_{1}_{2}_25", type, _tap, flags ?? Flags); }

    /// <summary>Taps of a start command (gFTr,high,low,...): header name and the ratio of that winding.</summary>
    private void Taps(string[] p)
    {
        _tap = p[1] + p[2];
        _ratio = Math.Abs(TapTurns[int.Parse(p[1]) - 1] - TapTurns[int.Parse(p[2]) - 1]);
    }

    /// <summary>Volts of a start command; the firmware may send them with the unit ("100.00V").</summary>
    private static double Volts(string v) { return double.Parse(v.TrimEnd('V'), CultureInfo.InvariantCulture); }

    private void Answer(string cmd)
    {
        string[] p = cmd.Split(',');
        switch (p[0])
        {
            case "Ggid":
            case "ggid": Text($"gid,CTT1,80090,V{FirmwareVersion},{SerialNumber},0,7"); return;
            case "ggv": Text($"gv,CTT1-Main,80090,{FirmwareVersion},{SerialNumber}"); return;
            case "ggvb": Text("gvb,Main,80091,1.2,1001"); return;
            case "ggvr": Text("gvr,Relay,80092,1.1,1002"); return;
            case "ggve": Text("gve,Elvar,80093,1.0,1003"); return;
            case "ggvef": Text("gvef,ElvarFW,80070,1.3,1004"); return;
            case "Gnvrtype": Text("Gnvrtype,1"); return;
            case "Gnvtvers": Text("Gnvtvers,1.0"); return;
            case "Gnvopt": Text("Gnvopt,7"); return;
            case "gXCRC": Text("XCRC,1A2B"); return;
            case "gcala": Text("cala;Date,150314;Valid,1"); return;
            case "gcux": Text("Gcux,0.001"); return;
            case "gcix": Text("Gcix,-0.002"); return;
            case "gif": Text($"gif,{Flags},25,0"); return;
            case "gCC": Text("CC,1,1,12.5,0.1"); return;
            case "GXIS": return;                          // flag reset: no reply
            case "gACK": SendNext(); return;              // acknowledge: next packet, no reply
            case "gMSTP":
                _running = false;
                _packets.Clear();
                _pending = null;
                Status(1);
                return;
            case "gADeEx":
            case "gADeExTr":
                Taps(p);
                _running = true;
                _trUx = 0;
                Ramp(p[0] == "gADeExTr");
                Status(1);
                SendNext();
                return;
            case "gFTr":
                Taps(p);
                _running = true;
                _trUx = Volts(p[3]);
                _trCount = 0;
                Status(1);
                SendNext();
                return;
            case "gATr":
                Taps(p);
                _running = true;
                _trUx = 0;
                RatioRun(Volts(p[3]));
                Status(1);
                SendNext();
                return;
            case "gNXTR":
                RatioRun(Volts(p[1]));
                Status(1);
                SendNext();
                return;
            case "gwdt":
            case "gnvrread":
            case "gnvmread":
            case "tSC1":
            case "tUX":
            case "tL1":
            case "gEXT":
                Status(1);
                return;
        }
        Status(3);
    }

    /// <summary>
    /// Degauss (two MDG packets), then the excitation points from 200 V down to 20 V, then MF_
    /// (or the ERR packet set by the test). With the ratio step, the last MEX packet carries the
    /// next-step flag and the board waits for gNXTR.
    /// </summary>
    private void Ramp(bool withRatio)
    {
        _packets.Clear();
        double t = 0;
        foreach (double u in new[] { 250.0, 120.0 })
            _packets.Enqueue(Exci("MDG", t += 0.5, u));
        for (int n = 0; n < 25; n++)
        {
            double u = 200.0 * Math.Pow(0.1, n / 24.0);
            _packets.Enqueue(Exci("MEX", t += 0.5, u, withRatio && n == 24));
        }
        if (!withRatio || ErrorAfterRamp != null)
            _packets.Enqueue(ErrorAfterRamp != null ? "ERR," + ErrorAfterRamp : Header("MF"));
    }

    /// <summary>Five ratio packets at the given volts, then MF_.</summary>
    private void RatioRun(double ux)
    {
        _packets.Clear();
        for (int k = 1; k <= 5; k++)
            _packets.Enqueue(Mtr(ux, k * 0.2));
        _packets.Enqueue(Header("MF"));
    }

    private string Mtr(double ux, double t)
    {
        // hdr, t, Uh, Ux, UxSet, TR, UhDC, IxInt, Uearth, UhInt, angle
        return string.Join(",", Header("MTR"), F(t), F(ux / _ratio, "0.000000"), F(ux, "0.000"),
            F(ux, "0.00"), F(_ratio, "0.0000"), "0", "0.001", "0", "0.05", "0.12");
    }

    private string Exci(string type, double t, double u, bool nextStep = false)
    {
        double i = Current(u);
        // the next-step flag (group 1, bit 4) asks the firmware for the ratio step's volts
        string hdr = Header(type, nextStep ? "@T@@" : null);
        // hdr, t, Ix, Ux, UxSet, slope, range, UhInt, IxInt, Uearth, KP45, <45, <30, <11, phase, angle
        return string.Join(",", hdr, F(t), F(i, "0.000000"), F(u, "0.0000"), F(u, "0.00"), "0.5", "1",
            "0.1", F(i, "0.000000"), "0", "100", "", "", "", "45", "80.5");
    }

    private void SendNext()
    {
        if (!_running) return;
        if (_packets.Count > 0)
        {
            string pk = _packets.Dequeue();
            if (pk.StartsWith("MF") || pk.StartsWith("ERR")) _running = false;
            Later(pk, pk.StartsWith("MTR") ? 100 : 20);
            return;
        }
        if (_trUx > 0)
        {
            _trCount++;
            Later(Mtr(_trUx, _trCount * 0.2), 100);
        }
    }
}

/// <summary>
/// Excitation curve I = A * sqrt(U) + B * U^9. Its slope d(log U)/d(log I) is 2 at low voltage and
/// 1/9 in saturation; a knee point with exponent e (rk = U / I^e at its maximum) lies where
/// d(log I)/d(log U) = 1/e, i.e. U^8.5 = (1/e - 0.5) A / ((9 - 1/e) B).
/// </summary>
public static class KneeCurve
{
    public const double A = 1e-3;
    public static readonly double B = A / (16 * Math.Pow(100, 8.5)); // IEEE 45°: knee at 100 V

    public static double KneeVoltage(double exponent)
    {
        double k = 1 / exponent;
        return Math.Pow((k - 0.5) * A / ((9 - k) * B), 1 / 8.5);
    }
}
