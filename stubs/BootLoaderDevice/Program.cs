// Stand-in for the instrument on the other end of FlashLoader's serial cable: runs Device on a
// pseudo-terminal and links the pty to a port name FlashLoader can open (e.g. COM3 in the
// current folder, which Mono opens as a file path).
//
//   mono BootLoaderDevice.exe [link] [--fbl 2.05] [--sn 4711] [--image app.a20]
//
// link defaults to COM3; --fbl 1.xx gives the S-record boot loader, 2.xx the binary one;
// --image preloads the flash (the device then starts in its application, else in the boot loader).
using System;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using Peldetix.Stubs.FlashBoardDevice;

namespace Peldetix.Stubs.BootLoaderDevice
{
    public static class Program
    {
        [DllImport("libc", SetLastError = true)] static extern int symlink(string target, string link);
        [DllImport("libc", SetLastError = true)] static extern int unlink(string path);

        public static int Main(string[] args)
        {
            string link = "COM3";
            int fbl = 205;
            string sn = "4711";
            string image = null;
            for (int i = 0; i < args.Length; i++)
            {
                switch (args[i])
                {
                    case "--fbl": fbl = (int)Math.Round(double.Parse(args[++i], CultureInfo.InvariantCulture) * 100); break;
                    case "--sn": sn = args[++i]; break;
                    case "--image": image = args[++i]; break;
                    default: link = args[i]; break;
                }
            }
            Device dev = new Device(fbl, sn) { Log = Console.Out };
            if (image != null)
                dev.LoadImage(image);
            using (Pty pty = new Pty())
            {
                unlink(link);
                if (symlink(pty.SlavePath, link) != 0)
                    Console.WriteLine("cannot link {0}, use {1}", link, pty.SlavePath);
                Console.WriteLine("BootLoaderDevice: FBL {0}, {1}, port {2} -> {3}", fbl, dev.Mode, link, pty.SlavePath);
                Run(pty, dev);
            }
            return 0;
        }

        /// <summary>Feeds every received byte to the device and sends its replies, until the pty closes.</summary>
        public static void Run(Pty pty, Device dev)
        {
            byte[] buf = new byte[4096];
            int n;
            while ((n = pty.Read(buf)) > 0)
            {
                for (int i = 0; i < n; i++)
                {
                    string reply = dev.Receive(buf[i]);
                    if (reply != null)
                    {
                        dev.Log.WriteLine("TX {0}", reply.TrimEnd());
                        pty.Write(Encoding.ASCII.GetBytes(reply));
                    }
                }
                dev.Log.Flush();
            }
        }
    }
}
