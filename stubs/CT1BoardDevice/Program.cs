// Stand-in for the CT1 (CT-T1) main board on the firmware's device port: the board stand-in
// (CT1BoardStandIn, as used by tests/LibraryCT1.Tests) behind a pseudo-terminal, linked to the
// port name the firmware opens (COM2 in the current folder: Mono opens "COM2" as a file path).
// Runs until it is ended (kill).
//
//   mono CT1BoardDevice.exe [link] [--version 3.54] [--turns 0,20,50,80,120] [--sn 342099] [--error UhLim]
//
// link defaults to COM2; --version is the main board firmware it reports (the CT1 firmware asks
// for at least 3.54); --turns are the secondary's turns from X1 to the taps X1..X5 (one-turn
// primary), so the ratio of X1-X3 is 50. Every command the firmware sends is printed.
using System;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Threading;
using Peldetix.Stubs.FlashBoardDevice;

namespace Peldetix.Stubs.CT1BoardDevice
{
    public static class Program
    {
        [DllImport("libc", SetLastError = true)] static extern int symlink(string target, string link);
        [DllImport("libc", SetLastError = true)] static extern int unlink(string path);

        public static int Main(string[] args)
        {
            string link = "COM2";
            CT1BoardStandIn board = new CT1BoardStandIn();
            board.FirmwareVersion = "3.54";
            for (int i = 0; i < args.Length; i++)
            {
                switch (args[i])
                {
                    case "--version": board.FirmwareVersion = args[++i]; break;
                    case "--turns": board.TapTurns = Array.ConvertAll(args[++i].Split(','), t => double.Parse(t, CultureInfo.InvariantCulture)); break;
                    case "--sn": board.SerialNumber = int.Parse(args[++i]); break;
                    case "--error": board.ErrorAfterRamp = args[++i]; break;
                    default: link = args[i]; break;
                }
            }
            Pty pty = new Pty();
            unlink(link);
            if (symlink(pty.SlavePath, link) != 0)
            {
                Console.Error.WriteLine("CT1BoardDevice: cannot link {0} -> {1}", link, pty.SlavePath);
                return 1;
            }
            Console.WriteLine("CT1BoardDevice: CT1 main board on {0} (port name {1})", pty.SlavePath, link);

            // firmware -> board
            Thread rx = new Thread(() =>
            {
                byte[] buf = new byte[256];
                int logged = 0;
                while (true)
                {
                    int n = pty.Read(buf);
                    if (n <= 0) break;
                    byte[] data = new byte[n];
                    Array.Copy(buf, data, n);
                    board.Write(data);
                    string[] cmds = board.Commands;
                    for (; logged < cmds.Length; logged++)
                        if (cmds[logged] != "gif" && cmds[logged] != "gACK")
                            Console.WriteLine("CT1BoardDevice: " + cmds[logged]);
                }
            });
            rx.IsBackground = true;
            rx.Start();

            // board -> firmware (replies and the packets that follow at the board's pace)
            while (true)
            {
                string s = board.ReadExisting();
                if (s.Length > 0)
                {
                    byte[] b = new byte[s.Length];
                    for (int i = 0; i < s.Length; i++) b[i] = (byte)s[i];
                    pty.Write(b);
                }
                Thread.Sleep(5);
            }
        }
    }
}
