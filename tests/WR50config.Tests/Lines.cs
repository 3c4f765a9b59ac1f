using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using Peldetix.Library.SerialDriver;
using Peldetix.Stubs.WR50ModuleBus;
using Peldetix.Stubs.FlashBoardDevice;
using Xunit;

namespace WR50config.Tests
{
    /// <summary>
    /// The module bus stand-in on a pseudo-terminal: the program opens PortName (or a link to it)
    /// as its serial port. Frames lists what the modules took, e.g. "IU vn".
    /// </summary>
    sealed class BusLine : IDisposable
    {
        public readonly ModuleBus Bus = ModuleBus.WR50();
        readonly List<string> frames = new List<string>();
        readonly Pty pty = new Pty();

        public BusLine()
        {
            Bus.Logged += s => { lock (frames) frames.Add(s); };
            new Thread(Run) { IsBackground = true }.Start();
        }

        public string PortName { get { return pty.SlavePath; } }

        public string[] Frames { get { lock (frames) return frames.ToArray(); } }

        /// <summary>Bytes on the line that no module sent as a reply.</summary>
        public void Inject(params byte[] data)
        {
            pty.Write(data);
            Thread.Sleep(50);
        }

        /// <summary>A port on the line, set up and opened as WR50.InitComm gives it.</summary>
        public SerialPort OpenPort()
        {
            SerialPort p = new SerialPort(PortName);
            global::WR50.config.WR50.InitComm(p);
            p.Open();
            return p;
        }

        void Run()
        {
            byte[] buf = new byte[256];
            int n;
            while ((n = pty.Read(buf)) > 0)
                for (int i = 0; i < n; i++)
                {
                    byte[] reply = Bus.Feed(buf[i]);
                    if (reply != null)
                        pty.Write(reply);
                }
        }

        public void Dispose()
        {
            pty.Dispose();
        }
    }

    /// <summary>A port name of the program's list (e.g. "Com1:") linked to the pty in the current folder.</summary>
    sealed class PortLink : IDisposable
    {
        [DllImport("libc", SetLastError = true)] static extern int symlink(string target, string link);
        [DllImport("libc", SetLastError = true)] static extern int unlink(string path);

        readonly string link;

        public PortLink(string link, string target)
        {
            this.link = link;
            unlink(link);
            Assert.Equal(0, symlink(target, link));
        }

        public void Dispose()
        {
            unlink(link);
        }
    }

    /// <summary>The module bus stand-in behind 047's port seam, for the module objects.</summary>
    sealed class FakePort : ISerialPort2
    {
        readonly ModuleBus bus;
        readonly Queue<byte> input = new Queue<byte>();

        public FakePort(ModuleBus bus)
        {
            this.bus = bus;
            IsOpen = true;
        }

        public SerialPort SerPort { get { return null; } }
        public int BytesToRead { get { return input.Count; } }
        public bool IsOpen { get; private set; }
        public string PortName { get; set; }
        public bool DtrEnable { get; set; }
        public bool RtsEnable { get; set; }

        public void Open() { IsOpen = true; }
        public void Close() { IsOpen = false; }
        public void Reconnect() { }
        public void Settings(int baudrate, Parity Parity, StopBits sb, int db, byte ParRep) { }
        public int ReadByte() { return input.Dequeue(); }
        public string Read() { return ReadExisting(); }

        public string ReadExisting()
        {
            StringBuilder s = new StringBuilder();
            while (input.Count > 0)
                s.Append((char)input.Dequeue());
            return s.ToString();
        }

        public void Write(string a)
        {
            Write(Encoding.GetEncoding(28591).GetBytes(a));
        }

        public void Write(byte[] Data)
        {
            Write(Data, 0, Data.Length);
        }

        /// <summary>Number of writes, one for each frame sent.</summary>
        public int Writes;

        public void Write(byte[] Data, int offset, int count)
        {
            Writes++;
            for (int i = 0; i < count; i++)
            {
                byte[] reply = bus.Feed(Data[offset + i]);
                if (reply != null)
                    foreach (byte b in reply)
                        input.Enqueue(b);
            }
        }
    }
}
