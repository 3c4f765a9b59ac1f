// Stand-in for the WR50 measuring modules on the service tool's serial line: runs ModuleBus on a
// pseudo-terminal and links the pty to the port name WR50.config opens ("Com1:" in the current
// folder: Mono opens the port name as a file path). Runs until it is ended (kill).
//
//   mono WR50ModuleBus.exe [link]        link defaults to "Com1:"
using System;
using System.Runtime.InteropServices;
using Peldetix.Stubs.FlashBoardDevice;

namespace Peldetix.Stubs.WR50ModuleBus
{
    public static class Program
    {
        [DllImport("libc", SetLastError = true)] static extern int symlink(string target, string link);
        [DllImport("libc", SetLastError = true)] static extern int unlink(string path);

        public static int Main(string[] args)
        {
            string link = args.Length > 0 ? args[0] : "Com1:";
            ModuleBus bus = ModuleBus.WR50();
            bus.Logged += s => Console.WriteLine("WR50ModuleBus: " + s);
            using (Pty pty = new Pty())
            {
                unlink(link);
                if (symlink(pty.SlavePath, link) != 0)
                {
                    Console.Error.WriteLine("WR50ModuleBus: cannot link {0} -> {1}", link, pty.SlavePath);
                    return 1;
                }
                Console.WriteLine("WR50ModuleBus: modules UUa UUb UUc IU LDU PCU on {0} (port name {1})", pty.SlavePath, link);
                byte[] buf = new byte[1024];
                int n;
                while ((n = pty.Read(buf)) > 0)
                    for (int i = 0; i < n; i++)
                    {
                        byte[] reply = bus.Feed(buf[i]);
                        if (reply != null)
                            pty.Write(reply);
                    }
            }
            return 0;
        }
    }
}
