// Stand-in for the measuring board on the flash loader's serial line: runs Board on a
// pseudo-terminal and links the pty to a port name the loader opens (COM2 in the current folder:
// Mono opens "COM2" as a file path). Runs until it is ended (kill).
//
//   mono FlashBoardDevice.exe [link] [--cpu RX660|RX210|H8] [--version 1.00]
//
// link defaults to COM2, --cpu to RX660; --version is what an H8 board's firmware reports.
using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace Peldetix.Stubs.FlashBoardDevice
{
    public static class Program
    {
        [DllImport("libc", SetLastError = true)] static extern int symlink(string target, string link);
        [DllImport("libc", SetLastError = true)] static extern int unlink(string path);

        public static int Main(string[] args)
        {
            string link = "COM2";
            Cpu cpu = Cpu.RX660;
            string version = "1.00";
            for (int i = 0; i < args.Length; i++)
            {
                switch (args[i])
                {
                    case "--cpu":
                        string c = args[++i].ToUpperInvariant();
                        cpu = c == "RX210" ? Cpu.RX210 : c == "H8" ? Cpu.H8_3687 : Cpu.RX660;
                        break;
                    case "--version": version = args[++i]; break;
                    default: link = args[i]; break;
                }
            }
            Board board = new Board(cpu);
            board.H8Version = version;
            board.Logged += s => Console.WriteLine("FlashBoardDevice: " + s);
            unlink(link);
            if (symlink(board.PortName, link) != 0)
            {
                Console.Error.WriteLine("FlashBoardDevice: cannot link {0} -> {1}", link, board.PortName);
                return 1;
            }
            Console.WriteLine("FlashBoardDevice: {0} board on {1} (port name {2})", cpu, board.PortName, link);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
