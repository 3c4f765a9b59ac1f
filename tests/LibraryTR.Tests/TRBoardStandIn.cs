// Stand-in for the TR measurement board (TR Mark III / TR3) on 047's ISerialPort2 seam.
// It answers the GALDAVIK protocol the library speaks: a command is ASCII ended by CR (the TR
// board's module has prefix code 0, so no prefix byte is sent); a reply is text ended by a
// status byte below 16 (13 = CR: text follows, 1 = ok, 3 = range/syntax).
// It keeps a small board state: main state (2 Ready, 3 PowerOn, 5 Error), the relays set by XS,
// the voltage set by XP and the four status flag characters reported by ?s1.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO.Ports;
using System.Linq;
using System.Text;
using Peldetix.Library.SerialDriver;

public class TRBoardStandIn : ISerialPort2
{
    private readonly object _lock = new object();
    private readonly Queue<byte> _out = new Queue<byte>();
    private readonly StringBuilder _in = new StringBuilder();
    private readonly List<string> _log = new List<string>();

    // board state
    public int State = 2;
    public char[] Flags = { '@', '@', '@', '@' };
    private string _hCode = "", _xCode = "";
    private string _voltCode = "";

    // what the board reports (set by the test)
    public int DeviceType = 1;                    // ?vt
    public string Version = "TR MARK III,3.21";   // ?v1
    public int Serial = 302099;                   // ?vn
    public float Ratio = 25f;                     // ?m1 ratio unless XRatios names the X relay code
    public Dictionary<string, float> XRatios = new Dictionary<string, float>();
    public float Angle = 0.1f;
    public float VoltageFactor = 1f;              // measured voltage = nominal * factor
    public string CalibResult = "1";              // first field of the XK reply
    public float PolarityCurrent = 10f;           // MP: current of the polarity check
    public int PolarityResult = 1;                // MP: result code of the polarity check (0: failed)
    public bool Silent;                           // no reply at all (lost communication)
    public bool EmergencyOnPowerOn;               // presses the emergency stop when XP comes

    private static readonly Dictionary<string, float> Volts = new Dictionary<string, float>
    {
        { "1", 100f }, { "2", 40f }, { "3", 10f }, { "4", 1f }, { "5", 9f }, { "8", 250f }, { "7", 14f }, { "6", 14f }
    };

    public string[] Commands
    {
        get { lock (_lock) return _log.ToArray(); }
    }

    public void PressEmergency()
    {
        lock (_lock)
        {
            Flags[1] = (char)(Flags[1] | 1);
            State = 5;
        }
    }

    #region ISerialPort2
    public SerialPort SerPort { get { return null; } }
    public bool IsOpen { get; private set; }
    public string PortName { get; set; } = "TRBOARD";
    public bool DtrEnable { get; set; }
    public bool RtsEnable { get; set; }
    public int BytesToRead { get { lock (_lock) return _out.Count; } }
    public void Open() { IsOpen = true; }
    public void Close() { IsOpen = false; }
    public void Reconnect() { }
    public void Settings(int baudrate, Parity Parity, StopBits sb, int db, byte ParRep) { }
    public int ReadByte() { lock (_lock) return _out.Count > 0 ? _out.Dequeue() : -1; }
    public string Read() { return ReadExisting(); }

    public string ReadExisting()
    {
        lock (_lock)
        {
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

    private static string F(float f) { return f.ToString(CultureInfo.InvariantCulture); }

    private float Nominal { get { return Volts.TryGetValue(_voltCode, out var v) ? v : 10f; } }

    private void Answer(string cmd)
    {
        if (cmd == "?s1") { Text($"{State},{new string(Flags)},0"); return; }
        if (cmd == "?vt") { Text(DeviceType.ToString()); return; }
        if (cmd == "?v1") { Text(Version); return; }
        if (cmd == "?vn") { Text(Serial.ToString()); return; }
        if (cmd == "?s2") { Text("230"); return; }
        if (cmd == "?so") { Text("16384"); return; }
        if (cmd == "?vb" || cmd == "?vd" || cmd == "?ve") { Text("3.1"); return; }
        if (cmd.StartsWith("?kg") || cmd == "?kh" || cmd.StartsWith("?ka")) { Text("1,0"); return; }
        if (cmd == "?kv" || cmd == "?ki") { Text("1"); return; }
        if (cmd == "?f1") { Text("130326"); return; }
        if (cmd == "?o" || cmd == "?d") { Text("0"); return; }
        if (cmd.StartsWith("XK "))
        {
            _voltCode = cmd.Substring(3);
            // result, ratio, Itest, angle, -Utest (the library negates the voltage)
            Text($"{CalibResult},1,0.5,0,{F(-Nominal)}");
            return;
        }
        if (cmd.StartsWith("XS"))
        {
            // XS + 4 characters of the H relay code + 3 characters of the X relay code
            _hCode = cmd.Substring(2, 4);
            _xCode = cmd.Substring(6);
            Status(1);
            return;
        }
        if (cmd == "MP") { Text($"{PolarityResult},{F(PolarityCurrent)},10,{F(Ratio)}"); return; }
        if (cmd.StartsWith("XP "))
        {
            _voltCode = cmd.Substring(3);
            State = 3;
            if (EmergencyOnPowerOn) PressEmergency();
            Status(1);
            return;
        }
        if (cmd == "XO" || cmd == "XO1")
        {
            if (State == 3) State = 2;
            Status(1);
            return;
        }
        if (cmd == "?m1" || cmd == "?m2")
        {
            float ratio = XRatios.TryGetValue(_xCode, out var r) ? r : Ratio;
            // ratio, angle, Itest, gain, -Utest
            Text($"{F(ratio)},{F(Angle)},5,1,{F(-Nominal * VoltageFactor)}");
            return;
        }
        if (cmd == "z" || cmd == "XIR" || cmd.StartsWith("XG ") || cmd.StartsWith("XR ") || cmd.StartsWith("XT ")
            || cmd.StartsWith("SF1,"))
        {
            Status(1);
            return;
        }
        Status(3);
    }
}
