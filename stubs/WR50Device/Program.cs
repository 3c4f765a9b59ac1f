// Stand-in for the WR50 on the other end of the WR50 program's serial cable: runs
// Device on a pseudo-terminal linked to a port name the program can open (default com3 in the
// current folder; the device programs open the port in lower case).
//
//   mono WR50Device.exe [link] [--blocks n]
using System;
using System.Runtime.InteropServices;
using System.Text;
using Peldetix.Stubs.FlashBoardDevice;

namespace Peldetix.Stubs.WR50Device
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
                if (args[i] == "--blocks")
                    count = int.Parse(args[++i]);
                else
                    link = args[i];
            }
            Device dev = new Device();
            for (int i = 0; i < count; i++)
                dev.Store("2010-03-0" + (i + 1) + " 10:00:00", 14f, 11.04f + i, 11.03f + i, 11.02f + i);
            using (Pty pty = new Pty())
            {
                unlink(link);
                if (symlink(pty.SlavePath, link) != 0)
                    Console.WriteLine("cannot link {0}, use {1}", link, pty.SlavePath);
                Console.WriteLine("WR50Device: {0} blocks, port {1} -> {2}", count, link, pty.SlavePath);
                Run(pty, dev);
            }
            return 0;
        }

        /// <summary>Answers each LF-terminated command until the pty closes.</summary>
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
                        pty.Write(Encoding.ASCII.GetBytes(reply + "\n"));
                }
            }
        }
    }
}
