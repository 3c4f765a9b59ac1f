// Stand-in for the measuring modules of a WR50 on their serial bus (UUa, UUb, UUc, IU, LDU, PCU),
// as 003 WR50.config and 047 GALDAVIK_SerialDriver talk to them. Framing: a prefix byte 64..79
// (64 | module address 0..15) starts a text command ended by CR; a prefix byte of 128 and up
// (S0 160, S1 192, S2 224 | address) is a one-byte ready query. A reply is ASCII text ended by one
// status byte below 16 (1 Ok, 2 Fail, 13 terminator after a text reply). Addresses 14 and 15 are
// the global ones: every module takes the command, none replies.
//
// Each module holds its values as text under their query command ("v1", "ga", "m6"...). A query
// (lower-case first letter) returns the value with the terminator, an unknown one Fail. A setting
// (upper-case) stores into the query whose name it starts with ("GA0.002" -> "ga", "M01.5" -> "m0"):
// a value of several comma fields gets only its first field (the correction) replaced. Settings
// of text ("T", "GI", "VT") are answered with the stored text and the terminator, others with Ok.
// "UnlockAll" is answered with the version text. Other commands (modes, "#", "Safe", "X") are taken
// with Ok. What is set is kept for the run.
using System;
using System.Collections.Generic;
using System.Text;

namespace Peldetix.Stubs.WR50ModuleBus
{
    public sealed class Module
    {
        public readonly int Address;
        public readonly string Name;
        public readonly Dictionary<string, string> Values = new Dictionary<string, string>();

        public Module(int address, string name, params string[] keyValues)
        {
            Address = address;
            Name = name;
            for (int i = 0; i + 1 < keyValues.Length; i += 2)
                Values[keyValues[i]] = keyValues[i + 1];
        }
    }

    public sealed class ModuleBus
    {
        public const byte Ok = 1;
        public const byte Fail = 2;
        public const byte Terminator = 13;

        static readonly string[] TextSettings = { "t", "gi", "vt" };

        public readonly Dictionary<int, Module> Modules = new Dictionary<int, Module>();
        /// <summary>Every frame taken, e.g. "IU vn" or "UUa [ready]".</summary>
        public event Action<string> Logged;

        int address = -1;
        readonly StringBuilder text = new StringBuilder();

        /// <summary>A WR50 with three UU modules, IU, LDU and PCU.</summary>
        public static ModuleBus WR50()
        {
            ModuleBus bus = new ModuleBus();
            string[] uu = { "UUa", "UUb", "UUc" };
            for (int n = 0; n < 3; n++)
                bus.Add(new Module(n, uu[n],
                    "v1", "UU,1.95,10.11.07", "v", "1.95", "m", "N", "t", "Channel " + uu[n],
                    "vb", "1.20", "vc", "UU 10123-" + (n + 1), "f", "A",
                    "ga", "0.0012,1.0", "gb", "-0.0008,10.0", "gc", "0.0005,100.0"));
            bus.Add(new Module(11, "IU",
                "v1", "IU,1.07,09.07.05", "v", "1.07", "vb", "0.50", "vn", "438123", "vc", "IU 20412-2",
                "vp", "0.32", "vt", "1", "t", "PS 15A", "gi", "0.12", "gt", "23,0", "m", "N", "f", "A",
                "i", "0", "z", "25.1,26.2,27.3",
                "ga", "0.023,1.00e-3,20.5A", "gb", "0.011,1.00e-1,1A",
                "gc", "0.002,1.00e-3,20.5A", "gd", "0.001,1.00e-1,1A"));
            bus.Add(new Module(12, "LDU", "v1", "LDU,3.01,12.03.08", "v", "3.01"));
            bus.Add(new Module(13, "PCU",
                "v1", "PCU,2.07,30.05.05", "v", "2.07", "m0", "55.00", "m1", "5.00", "m3", "100.00",
                "m5", "0.00", "m6", "50.00", "m7", "55.00", "m8", "2750", "i", "0", "r2", "1,34.0,33.4,33"));
            return bus;
        }

        public void Add(Module m)
        {
            Modules[m.Address] = m;
        }

        /// <summary>Takes one byte from the line; returns the reply to send, or null.</summary>
        public byte[] Feed(byte b)
        {
            if (address < 0)
            {
                if (b >= 128)
                    return Ready(b & 15);
                if (b >= 64 && b < 80)
                {
                    address = b & 15;
                    text.Length = 0;
                }
                return null;
            }
            if (b != 13)
            {
                text.Append((char)b);
                return null;
            }
            int adr = address;
            address = -1;
            return Command(adr, text.ToString());
        }

        byte[] Ready(int adr)
        {
            Module m;
            if (!Modules.TryGetValue(adr, out m))
                return null;
            Log(m.Name + " [ready]");
            return new[] { Ok };
        }

        byte[] Command(int adr, string cmd)
        {
            if (adr >= 14)
            {
                Log("global " + cmd);
                return null;
            }
            Module m;
            if (!Modules.TryGetValue(adr, out m))
                return null;
            Log(m.Name + " " + cmd);
            string v;
            if (cmd == "UnlockAll")
                return Reply(m.Values.TryGetValue("v1", out v) ? v : "", Terminator);
            if (cmd.Length == 0)
                return new[] { Fail };
            if (char.IsLower(cmd[0]))
                return m.Values.TryGetValue(cmd, out v) ? Reply(v, Terminator) : new[] { Fail };
            if (char.IsUpper(cmd[0]))
            {
                string key = null;
                foreach (string k in m.Values.Keys)
                    if (cmd.StartsWith(k.ToUpperInvariant(), StringComparison.Ordinal) && (key == null || k.Length > key.Length))
                        key = k;
                if (key != null)
                {
                    string value = cmd.Substring(key.Length).TrimStart(' ');
                    string[] old = m.Values[key].Split(',');
                    if (old.Length > 1 && value.IndexOf(',') < 0)
                    {
                        old[0] = value;
                        value = string.Join(",", old);
                    }
                    m.Values[key] = value;
                    if (Array.IndexOf(TextSettings, key) >= 0)
                        return Reply(value, Terminator);
                }
            }
            return new[] { Ok };
        }

        static byte[] Reply(string s, byte status)
        {
            byte[] r = new byte[s.Length + 1];
            for (int i = 0; i < s.Length; i++)
                r[i] = (byte)s[i];
            r[s.Length] = status;
            return r;
        }

        void Log(string s)
        {
            Action<string> h = Logged;
            if (h != null) h(s);
        }
    }
}
