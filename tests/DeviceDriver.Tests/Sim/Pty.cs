using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;

namespace DeviceDriver.Tests.Sim
{
    /// <summary>
    /// A Linux pseudo-terminal: the simulated instrument uses the master side (this stream), the
    /// driver opens SlaveName as its serial port.
    /// </summary>
    internal sealed class Pty : Stream
    {
        private const int O_RDWR = 2;
        private const int O_NOCTTY = 0x100;
        private const int TCSANOW = 0;
        private const short POLLIN = 1;

        private readonly int master;
        private readonly int slave;
        private volatile bool closed;

        public Pty()
        {
            master = posix_openpt(O_RDWR | O_NOCTTY);
            if (master < 0 || grantpt(master) != 0 || unlockpt(master) != 0)
            {
                throw new IOException("no pseudo-terminal");
            }

            var name = new byte[256];
            ptsname_r(master, name, name.Length);
            SlaveName = System.Text.Encoding.ASCII.GetString(name, 0, Array.IndexOf(name, (byte)0));

            // raw line discipline, and one slave handle kept open so that the master never reads
            // EIO while the driver has the port closed
            var termios = new byte[256];
            tcgetattr(master, termios);
            cfmakeraw(termios);
            tcsetattr(master, TCSANOW, termios);
            slave = open(SlaveName, O_RDWR | O_NOCTTY);
        }

        public string SlaveName { get; private set; }

        public override bool CanRead => true;

        public override bool CanSeek => false;

        public override bool CanWrite => true;

        public override long Length => throw new NotSupportedException();

        public override long Position { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }

        /// <summary>
        /// Blocks until data arrives; 0 once closed.
        /// </summary>
        public override int Read(byte[] buffer, int offset, int count)
        {
            var fds = new PollFd { fd = master, events = POLLIN };
            while (!closed)
            {
                if (poll(ref fds, 1, 100) > 0)
                {
                    var tmp = new byte[count];
                    int n = (int)read(master, tmp, (IntPtr)count);
                    if (n > 0)
                    {
                        Array.Copy(tmp, 0, buffer, offset, n);
                        return n;
                    }

                    Thread.Sleep(10);
                }
            }

            return 0;
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            var tmp = new byte[count];
            Array.Copy(buffer, offset, tmp, 0, count);
            write(master, tmp, (IntPtr)count);
        }

        public override void Flush()
        {
        }

        public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();

        public override void SetLength(long value) => throw new NotSupportedException();

        protected override void Dispose(bool disposing)
        {
            if (!closed)
            {
                closed = true;
                close(slave);
                close(master);
            }

            base.Dispose(disposing);
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct PollFd
        {
            public int fd;
            public short events;
            public short revents;
        }

        [DllImport("libc", SetLastError = true)]
        private static extern int posix_openpt(int flags);

        [DllImport("libc")]
        private static extern int grantpt(int fd);

        [DllImport("libc")]
        private static extern int unlockpt(int fd);

        [DllImport("libc")]
        private static extern int ptsname_r(int fd, byte[] buf, int buflen);

        [DllImport("libc")]
        private static extern int tcgetattr(int fd, byte[] termios);

        [DllImport("libc")]
        private static extern int tcsetattr(int fd, int action, byte[] termios);

        [DllImport("libc")]
        private static extern void cfmakeraw(byte[] termios);

        [DllImport("libc")]
        private static extern int open(string path, int flags);

        [DllImport("libc")]
        private static extern int close(int fd);

        [DllImport("libc")]
        private static extern IntPtr read(int fd, byte[] buf, IntPtr count);

        [DllImport("libc")]
        private static extern IntPtr write(int fd, byte[] buf, IntPtr count);

        [DllImport("libc")]
        private static extern int poll(ref PollFd fds, uint nfds, int timeout);
    }
}
