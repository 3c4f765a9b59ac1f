// Stand-in part: a Linux pseudo-terminal in place of the serial cable to the measuring board.
// The board stand-in reads and writes the master side; the flash loader opens the slave path
// (or a symlink to it, e.g. COM2) as its serial port. Also the other end of the serial lines in the
// tests (firmware host link and printer, simulated instruments, which read it as a Stream).
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

namespace Peldetix.Stubs.FlashBoardDevice
{
    public sealed class Pty : Stream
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
        string link;
        readonly StringBuilder received = new StringBuilder();

        /// <summary>Every block of bytes the other side writes, once Listen has started.</summary>
        public event Action<byte[]> BytesReceived;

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

        /// <summary>Opens a pty and links the port name (e.g. "COM2") in the current folder to its slave side.</summary>
        public Pty(string portName) : this()
        {
            link = Path.Combine(Environment.CurrentDirectory, portName);
            unlink(link);
            if (symlink(SlavePath, link) != 0)
                throw new InvalidOperationException("cannot link " + link);
        }

        /// <summary>Reads on a background thread from now on (in place of Read): Received collects what
        /// the other side writes, BytesReceived gets each block.</summary>
        public void Listen()
        {
            Thread reader = new Thread(() =>
            {
                byte[] buf = new byte[1024];
                int n;
                while ((n = Read(buf)) > 0)
                {
                    byte[] d = new byte[n];
                    Array.Copy(buf, d, n);
                    lock (received) received.Append(Encoding.UTF8.GetString(d));
                    Action<byte[]> h = BytesReceived;
                    if (h != null) h(d);
                }
            });
            reader.IsBackground = true;
            reader.Start();
        }

        /// <summary>All the other side wrote since Listen or Clear.</summary>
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
            Write(Encoding.UTF8.GetBytes(line + "\r"));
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

        public override int Read(byte[] buffer, int offset, int count)
        {
            byte[] b = new byte[count];
            int n = Read(b);
            Array.Copy(b, 0, buffer, offset, n);
            return n;
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            byte[] b = new byte[count];
            Array.Copy(buffer, offset, b, 0, count);
            Write(b);
        }

        public override bool CanRead { get { return true; } }
        public override bool CanSeek { get { return false; } }
        public override bool CanWrite { get { return true; } }
        public override long Length { get { throw new NotSupportedException(); } }
        public override long Position { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
        public override void Flush() { }
        public override long Seek(long offset, SeekOrigin origin) { throw new NotSupportedException(); }
        public override void SetLength(long value) { throw new NotSupportedException(); }

        protected override void Dispose(bool disposing)
        {
            int m = master;
            master = -1;
            if (slave >= 0) close(slave);
            slave = -1;
            if (m >= 0) close(m);
            if (link != null) unlink(link);
            link = null;
            base.Dispose(disposing);
        }
    }
}
