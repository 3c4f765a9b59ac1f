using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using CE_Serial_Interface;
using Xunit;

namespace CESerialInterface.Tests
{
    /// <summary>Pseudo-Terminal: Master beim Test, Slave als "COMn" in CE_DEVDIR.</summary>
    internal sealed class Pty : IDisposable
    {
        [DllImport("libc", SetLastError = true)] static extern int posix_openpt(int flags);
        [DllImport("libc", SetLastError = true)] static extern int grantpt(int fd);
        [DllImport("libc", SetLastError = true)] static extern int unlockpt(int fd);
        [DllImport("libc", SetLastError = true)] static extern IntPtr ptsname(int fd);
        [DllImport("libc", SetLastError = true)] static extern int open(string path, int flags);
        [DllImport("libc", SetLastError = true)] static extern int close(int fd);
        [DllImport("libc", SetLastError = true)] static extern IntPtr read(int fd, byte[] buf, IntPtr count);
        [DllImport("libc", SetLastError = true)] static extern IntPtr write(int fd, byte[] buf, IntPtr count);
        [DllImport("libc", SetLastError = true)] static extern int poll(byte[] fds, uint nfds, int timeout);
        [DllImport("libc", SetLastError = true)] static extern int tcgetattr(int fd, byte[] termios);
        [DllImport("libc", SetLastError = true)] static extern int tcsetattr(int fd, int act, byte[] termios);
        [DllImport("libc")] static extern void cfmakeraw(byte[] termios);
        [DllImport("libc", SetLastError = true)] static extern int symlink(string target, string link);

        private readonly int _master, _keep;

        public Pty(string dir, string name)
        {
            _master = posix_openpt(2 | 0x100);
            grantpt(_master);
            unlockpt(_master);
            string slave = Marshal.PtrToStringAnsi(ptsname(_master));
            _keep = open(slave, 2 | 0x100);
            byte[] t = new byte[128];
            tcgetattr(_keep, t);
            cfmakeraw(t);
            tcsetattr(_keep, 0, t);
            symlink(slave, Path.Combine(dir, name));
        }

        public void Write(string s)
        {
            byte[] b = new byte[s.Length];
            for (int i = 0; i < s.Length; i++) b[i] = (byte)s[i];
            write(_master, b, (IntPtr)b.Length);
        }

        public string Read(int timeoutMs, string until)
        {
            var sb = new System.Text.StringBuilder();
            int end = Environment.TickCount + timeoutMs;
            byte[] buf = new byte[256];
            while (Environment.TickCount - end < 0 && !sb.ToString().EndsWith(until))
            {
                byte[] pfd = new byte[8];
                BitConverter.GetBytes(_master).CopyTo(pfd, 0);
                BitConverter.GetBytes((short)1).CopyTo(pfd, 4);
                Application.DoEvents();
                if (poll(pfd, 1, 20) > 0)
                {
                    int n = (int)read(_master, buf, (IntPtr)buf.Length);
                    for (int i = 0; i < n; i++) sb.Append((char)buf[i]);
                }
            }
            return sb.ToString();
        }

        public void Dispose()
        {
            close(_keep);
            close(_master);
        }
    }

    public class BridgeTests
    {
        private static object Field(object o, string name)
        {
            return o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        private static void Click(Form1 f, string handler, string item)
        {
            f.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(f, new object[] { Field(f, item), EventArgs.Empty });
        }

        /// <summary>
        /// Menü B 1.0 "Host(Com3) &lt;&gt; WR50(Com1)": was am Host-Port ankommt, geht zum WR50-Port
        /// und umgekehrt, und mit eingeschaltetem Log erscheint der Verkehr in der Liste
        /// (1: = Com1, 2: = Com3, CR als %0D). Das DIO-Menü schaltet Relais und Warnlampe über
        /// DigitalIO (Treiber DIO1:, hier eine Datei mit drei Port-Bytes).
        /// </summary>
        [Fact]
        public void Bridge_ForwardsAndLogs_AndDioSwitches()
        {
            string dir = Path.Combine(Path.GetTempPath(), "ceser_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            Environment.SetEnvironmentVariable("CE_DEVDIR", dir);
            File.WriteAllBytes(Path.Combine(dir, "DIO1"), new byte[3]);
            using (var wr50 = new Pty(dir, "COM1"))
            using (var host = new Pty(dir, "COM3"))
            {
                var form = new Form1();
                try
                {
                    form.Show();
                    Application.DoEvents();
                    Click(form, "menuV1_HW_Click", "menuV1_HW");
                    Assert.True(((MenuItem)Field(form, "menuV1_HW")).Checked);
                    Click(form, "menuItem8_Click", "menuItem8");   // Debug > Log

                    host.Write("HELLO WR50\r");
                    Assert.Equal("HELLO WR50\r", wr50.Read(3000, "\r"));
                    wr50.Write("ANSWER 42\r");
                    Assert.Equal("ANSWER 42\r", host.Read(3000, "\r"));

                    var list = (ListBox)Field(form, "listBox1");
                    bool logged = false;
                    int end = Environment.TickCount + 3000;
                    while (!logged && Environment.TickCount - end < 0)
                    {
                        Application.DoEvents();
                        Thread.Sleep(20);
                        string all = string.Join("\n", System.Linq.Enumerable.Select(System.Linq.Enumerable.Cast<object>(list.Items), x => x.ToString()));
                        logged = all.Contains("2:HELLO WR50%0D") && all.Contains("1:ANSWER 42%0D");
                    }
                    Assert.True(logged, "log list: " + list.Items.Count);

                    // DIO: Relais "Interface" (Bit 0) und Warnlampe "Flash" (Bit 1) im Port-Byte 0.
                    Click(form, "menuItem4_Click", "menuItem4");
                    Assert.Equal(0x01, File.ReadAllBytes(Path.Combine(dir, "DIO1"))[0]);
                    Click(form, "menuItem6_Click", "menuItem6");
                    Assert.Equal(0x03, File.ReadAllBytes(Path.Combine(dir, "DIO1"))[0]);
                    Click(form, "menuItem4_Click", "menuItem4");
                    Assert.Equal(0x02, File.ReadAllBytes(Path.Combine(dir, "DIO1"))[0]);
                }
                finally
                {
                    form.GetType().GetField("KillThread", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(form, true);
                    Thread.Sleep(200);
                    form.Close();
                    form.Dispose();
                    try { Directory.Delete(dir, true); } catch { }
                }
            }
        }
    }
}
