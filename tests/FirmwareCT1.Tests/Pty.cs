using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

namespace FirmwareCT1.Tests
{
    /// <summary>
    /// A pseudo-terminal in place of a serial cable: the firmware opens the slave side as its port ("COMn" in the
    /// current folder, a link to the slave); the test is the other end (the PC on the host link, the printer, the
    /// main board). Received collects what the firmware wrote, unless a Data handler takes the bytes.
    /// </summary>
    sealed class Pty : IDisposable
    {
        const int O_RDWR = 2;
        const int O_NOCTTY = 0x100;

        [DllImport("libc", SetLastError = true)] static extern int posix_openpt(int flags);
        [DllImport("libc", SetLastError = true)] static extern int grantpt(int fd);
        [DllImport("libc", SetLastError = true)] static extern int unlockpt(int fd);
        [DllImport("libc", SetLastError = true)] static extern IntPtr ptsname(int fd);
        [DllImport("libc", SetLastError = true)] static extern int open(string path, int flags);
        [DllImport("libc", SetLastError = true)] static extern int close(int fd);
        [DllImport("libc", SetLastError = true)] static extern IntPtr read(int fd, byte[] buf, IntPtr count);
        [DllImport("libc", SetLastError = true)] static extern IntPtr write(int fd, byte[] buf, IntPtr count);
        [DllImport("libc", SetLastError = true)] static extern int tcgetattr(int fd, byte[] termios);
        [DllImport("libc", SetLastError = true)] static extern int tcsetattr(int fd, int action, byte[] termios);
        [DllImport("libc")] static extern void cfmakeraw(byte[] termios);
        [DllImport("libc", SetLastError = true)] static extern int poll(ref PollFd fds, UIntPtr nfds, int timeout);
        [DllImport("libc", SetLastError = true)] static extern int symlink(string target, string link);
        [DllImport("libc", SetLastError = true)] static extern int unlink(string path);

        [StructLayout(LayoutKind.Sequential)]
        struct PollFd
        {
            public int fd;
            public short events;
            public short revents;
        }

        volatile int master = -1;
        int slave = -1;
        readonly StringBuilder received = new StringBuilder();

        /// <summary>Takes every block of bytes the firmware writes (in place of Received).</summary>
        public Action<byte[]> Data;

        public string SlavePath { get; private set; }

        /// <summary>Opens a pty and links the port name (e.g. "COM2") in the current folder to its slave side.</summary>
        public Pty(string portName)
        {
            master = posix_openpt(O_RDWR | O_NOCTTY);
            if (master < 0 || grantpt(master) != 0 || unlockpt(master) != 0)
                throw new InvalidOperationException("no pseudo-terminal");
            SlavePath = Marshal.PtrToStringAnsi(ptsname(master));
            // held open, so the master does not read EIO while the firmware has the port closed
            slave = open(SlavePath, O_RDWR | O_NOCTTY);
            byte[] t = new byte[256];
            if (tcgetattr(slave, t) == 0)
            {
                cfmakeraw(t);
                tcsetattr(slave, 0, t);
            }
            string link = Path.Combine(Environment.CurrentDirectory, portName);
            unlink(link);
            if (symlink(SlavePath, link) != 0)
                throw new InvalidOperationException("cannot link " + link);
            Thread reader = new Thread(Read);
            reader.IsBackground = true;
            reader.Start();
        }

        void Read()
        {
            byte[] buf = new byte[1024];
            while (master >= 0)
            {
                PollFd p = new PollFd { fd = master, events = 1 };
                if (poll(ref p, (UIntPtr)1, 100) <= 0)
                    continue;
                long n = (long)read(master, buf, (IntPtr)buf.Length);
                if (n > 0)
                {
                    byte[] d = new byte[n];
                    Array.Copy(buf, d, n);
                    if (Data != null) Data(d);
                    else lock (received) received.Append(Encoding.UTF8.GetString(d));
                }
                else
                    Thread.Sleep(5);
            }
        }

        /// <summary>All the firmware wrote so far.</summary>
        public string Received
        {
            get { lock (received) return received.ToString(); }
        }

        public void Clear()
        {
            lock (received) received.Length = 0;
        }

        public void Write(byte[] data)
        {
            if (master >= 0) write(master, data, (IntPtr)data.Length);
        }

        public void WriteLine(string line)
        {
            Write(Encoding.UTF8.GetBytes(line + "\r"));
        }

        public void Dispose()
        {
            int m = master;
            master = -1;
            if (m >= 0) close(m);
            if (slave >= 0) close(slave);
        }
    }

    /// <summary>
    /// The CT1 main board (028's CT1BoardStandIn) on the firmware's device port: commands from the pty go to the
    /// stand-in, its replies and the packets it sends at its own pace go back.
    /// </summary>
    sealed class BoardLine
    {
        public readonly CT1BoardStandIn Board = new CT1BoardStandIn();
        readonly Pty pty;

        public BoardLine(string portName)
        {
            Board.FirmwareVersion = "3.54";          // the firmware asks for at least 3.54
            pty = new Pty(portName);
            pty.Data = d => Board.Write(d);
            Thread t = new Thread(() =>
            {
                while (true)
                {
                    string s = Board.ReadExisting();
                    if (s.Length > 0)
                    {
                        byte[] b = new byte[s.Length];
                        for (int i = 0; i < s.Length; i++) b[i] = (byte)s[i];
                        pty.Write(b);
                    }
                    Thread.Sleep(5);
                }
            });
            t.IsBackground = true;
            t.Start();
        }
    }
}
