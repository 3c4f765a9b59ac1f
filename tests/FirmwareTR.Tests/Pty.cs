using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

namespace FirmwareTR.Tests
{
    /// <summary>
    /// A pseudo-terminal: the firmware opens the slave side as its serial port ("COMn" in the current folder, a link
    /// to the slave), the test is the other end of the cable (the PC on the host link, the printer on the printer port).
    /// Everything the firmware writes is collected; WriteLine sends a line to it.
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

        public string SlavePath { get; private set; }

        public Pty()
        {
            master = posix_openpt(O_RDWR | O_NOCTTY);
            if (master < 0 || grantpt(master) != 0 || unlockpt(master) != 0)
                throw new InvalidOperationException("no pseudo-terminal");
            SlavePath = Marshal.PtrToStringAnsi(ptsname(master));
            slave = open(SlavePath, O_RDWR | O_NOCTTY);
            byte[] t = new byte[256];
            if (tcgetattr(slave, t) == 0)
            {
                cfmakeraw(t);
                tcsetattr(slave, 0, t);
            }
            Thread reader = new Thread(Read);
            reader.IsBackground = true;
            reader.Start();
        }

        /// <summary>A port name of the firmware ("COM7") linked to the slave in the current folder.</summary>
        public static void Link(string name, string target)
        {
            string link = Path.Combine(Environment.CurrentDirectory, name);
            unlink(link);
            if (symlink(target, link) != 0)
                throw new InvalidOperationException("cannot link " + link);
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
                    lock (received) received.Append(Encoding.UTF8.GetString(buf, 0, (int)n));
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

        public void WriteLine(string line)
        {
            byte[] data = Encoding.UTF8.GetBytes(line + "\r");
            write(master, data, (IntPtr)data.Length);
        }

        public void Dispose()
        {
            int m = master;
            master = -1;
            if (m >= 0) close(m);
            if (slave >= 0) close(slave);
        }
    }
}
