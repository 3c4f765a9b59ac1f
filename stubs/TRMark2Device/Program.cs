// Stand-in for the TR Mark II on the other end of the TR Mark II program's serial cable: runs
// Device on a pseudo-terminal linked to a port name the program can open (default com3 in the
// current folder; the device programs open the port in lower case).
//
//   mono TRMark2Device.exe [link] [--records n]
using System;
using System.Runtime.InteropServices;
using System.Text;
using Peldetix.Stubs.FlashBoardDevice;

namespace Peldetix.Stubs.TRMark2Device
{
    public static class Program
    {
        [DllImport("libc", SetLastError = true)] static extern int symlink(string target, string link);
        [DllImport("libc", SetLastError = true)] static extern int unlink(string path);

        public static int Main(string[] args)
        {
            string link = "com3";
            int count = 3;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--records")
                    count = int.Parse(args[++i]);
                else
                    link = args[i];
            }
            Device dev = new Device();
            for (int i = 0; i < count; i++)
                dev.Store(new DateTime(2024, 3, 15 + i, 9, 30, 0), 110f, 20f + i, -2, 5, 1.25f, 0.05f * (i + 1), "YNyn0-" + (i + 1), "TR-4711-" + (i + 1));
            using (Pty pty = new Pty())
            {
                unlink(link);
                if (symlink(pty.SlavePath, link) != 0)
                    Console.WriteLine("cannot link {0}, use {1}", link, pty.SlavePath);
                Console.WriteLine("TRMark2Device: {0} records, port {1} -> {2}", count, link, pty.SlavePath);
                Run(pty, dev);
            }
            return 0;
        }

        /// <summary>Answers each CR-terminated command until the pty closes.</summary>
        public static void Run(Pty pty, Device dev)
        {
            byte[] buf = new byte[4096];
            StringBuilder line = new StringBuilder();
            int n;
            while ((n = pty.Read(buf)) > 0)
            {
                for (int i = 0; i < n; i++)
                {
                    char c = (char)buf[i];
                    if (c != '\r' && c != '\n')
                    {
                        line.Append(c);
                        continue;
                    }
                    if (line.Length == 0)
                        continue;
                    string reply = dev.Handle(line.ToString());
                    Console.WriteLine("RX {0} -> {1}", line, reply);
                    line.Length = 0;
                    if (reply != null)
                        pty.Write(Encoding.ASCII.GetBytes(reply + "\r"));
                }
            }
        }
    }
}
