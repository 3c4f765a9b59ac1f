// Stand-in part: a Linux pseudo-terminal in place of the RS485 line to the WR50 measuring modules.
// The module bus stand-in reads and writes the master side; WR50.config opens the slave path (or a
// symlink to it, e.g. "Com1:") as its serial port.
using System;
using System.Runtime.InteropServices;

namespace Peldetix.Stubs.WR50ModuleBus
{
    public sealed class Pty : IDisposable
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

        [StructLayout(LayoutKind.Sequential)]
        struct PollFd
        {
            public int fd;
            public short events;
            public short revents;
        }

        volatile int master = -1;
        int slave = -1;

        /// <summary>Path of the slave side, e.g. /dev/pts/3.</summary>
        public string SlavePath { get; private set; }

        public Pty()
        {
            master = posix_openpt(O_RDWR | O_NOCTTY);
            if (master < 0 || grantpt(master) != 0 || unlockpt(master) != 0)
                throw new InvalidOperationException("no pseudo-terminal, errno " + Marshal.GetLastWin32Error());
            SlavePath = Marshal.PtrToStringAnsi(ptsname(master));
            // Held open, so the master never reads EIO while the loader has closed the port between steps.
            slave = open(SlavePath, O_RDWR | O_NOCTTY);
            // Raw line discipline until the loader sets its own (termios is larger than this buffer needs).
            byte[] t = new byte[256];
            if (tcgetattr(slave, t) == 0)
            {
                cfmakeraw(t);
                tcsetattr(slave, 0, t);
            }
        }

        /// <summary>Waits for bytes; returns 0 once disposed.</summary>
        public int Read(byte[] buf)
        {
            while (master >= 0)
            {
                PollFd p = new PollFd { fd = master, events = 1 };
                if (poll(ref p, (UIntPtr)1, 100) <= 0)
                    continue;
                long n = (long)read(master, buf, (IntPtr)buf.Length);
                if (n > 0)
                    return (int)n;
                System.Threading.Thread.Sleep(5);
            }
            return 0;
        }

        public void Write(byte[] data)
        {
            int done = 0;
            while (done < data.Length && master >= 0)
            {
                byte[] rest = new byte[data.Length - done];
                Array.Copy(data, done, rest, 0, rest.Length);
                long n = (long)write(master, rest, (IntPtr)rest.Length);
                if (n <= 0)
                    return;
                done += (int)n;
            }
        }

        public void Dispose()
        {
            int m = master;
            master = -1;
            if (slave >= 0) close(slave);
            slave = -1;
            if (m >= 0) close(m);
        }
    }
}
