using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Peldetix.Stubs.FlashBoardDevice;

namespace FirmwareWR50.Tests
{
    /// <summary>
    /// Stand-in (tests only) for the devices on the WR50's printer/mux line (016 SerialPortWRMUXProvider): the line
    /// is probed with ESC 'V' 0xFA; a Gebe thermal printer answers 0xFA and then takes the print bytes; a WR-MUX unit
    /// answers its OK code (0xF0 | address) and then its query ("?": "A,sn,fw,ran,vers,hwran,hwvers,din,jumper"),
    /// cycle counter ("C"), last command ("A": "config,state") and relay commands (answered with its OK code).
    /// </summary>
    sealed class WrMuxChainStandIn
    {
        public enum Device { None, Printer, MuxA }

        readonly Pty line;
        readonly List<byte> pending = new List<byte>();
        public volatile Device Present = Device.None;
        /// <summary>Bytes the printer got (Gebe mode).</summary>
        public readonly List<byte> Printed = new List<byte>();
        /// <summary>Commands (without address byte and CR) the mux A got, other than its queries.</summary>
        public readonly List<string> MuxCommands = new List<string>();
        string lastConfig = "";

        public WrMuxChainStandIn(Pty line)
        {
            this.line = line;
            line.BytesReceived += OnBytes;
        }

        public string PrintedText
        {
            get { lock (Printed) return Encoding.GetEncoding(28591).GetString(Printed.ToArray()); }
        }

        void OnBytes(byte[] data)
        {
            lock (pending)
            {
                pending.AddRange(data);
                Process();
            }
        }

        void Process()
        {
            while (pending.Count > 0)
            {
                // probe of the chain
                if (pending.Count >= 3 && pending[0] == 27 && pending[1] == (byte)'V' && pending[2] == 0xFA)
                {
                    pending.RemoveRange(0, 3);
                    if (Present == Device.Printer) line.Write(new byte[] { 0xFA });
                    else if (Present == Device.MuxA) line.Write(new byte[] { 0xF0 });
                    continue;
                }
                if (pending[0] == 27 && pending.Count < 3) return;     // wait for the rest of a probe
                if (Present == Device.MuxA && pending[0] == 0xC0)
                {
                    int cr = pending.IndexOf(0x0D);
                    if (cr < 0) return;
                    string cmd = Encoding.GetEncoding(28591).GetString(pending.Skip(1).Take(cr - 1).ToArray());
                    pending.RemoveRange(0, cr + 1);
                    Answer(cmd);
                    continue;
                }
                if (Present == Device.Printer)
                    lock (Printed) Printed.Add(pending[0]);
                pending.RemoveAt(0);
            }
        }

        void Answer(string cmd)
        {
            Encoding l1 = Encoding.GetEncoding(28591);
            if (cmd == "?")
                line.Write(l1.GetBytes("A,4711,WRMUX,80050,1.10,80051,1.00,0,0"));
            else if (cmd == "$")
                line.Write(new byte[] { 0x40, 0x40, 0xF0 });
            else if (cmd == "C")
                line.Write(l1.GetBytes("12,0").Concat(new byte[] { 0xF0 }).ToArray());
            else if (cmd == "A")
                line.Write(l1.GetBytes(lastConfig + ",\x01"));
            else
            {
                lock (MuxCommands) MuxCommands.Add(cmd);
                lastConfig = cmd;
                line.Write(new byte[] { 0xF0 });
            }
        }
    }
}
