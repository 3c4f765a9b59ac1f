/*
 * Reads a device group from a /dev: argument and an interface from a /p: argument and echoes both
 * to the console. For the TRMark2 group it creates a TRSpy driver on that interface, in simulation
 * mode when no interface was given. Main returns 1 on every path.
 */
using System;
using System.Windows.Forms;

namespace Peldetix.Toolbox.Reports
{
    class Program : Peldetix.Toolbox.Library.DeviceBase
    {
        [STAThread]
        static int Main(string[] args)
        {
            string in_Interface = string.Empty;
            string in_DeviceGroup = string.Empty;

            foreach (string s in args)
            {
                // A later matching argument overwrites an earlier one, and Replace removes every
                // occurrence of the prefix, not only the leading one.
                if (s.StartsWith("/dev:"))
                {
                    in_DeviceGroup = s.Replace("/dev:", "");
                }

                if (s.StartsWith("/p:"))
                {
                    in_Interface = s.Replace("/p:", "");
                }
            }

            Console.WriteLine("DeviceGroup(/dev:): " + in_DeviceGroup);
            Console.WriteLine("Interface(/p:): " + in_Interface);

            switch (in_DeviceGroup)
            {
                case "TRMark2":
                    Devices.TRSpy.Driver dvr = new Devices.TRSpy.Driver();
                    dvr.PortName = in_Interface;
                    if (in_Interface == string.Empty)
                    {
                        dvr.Simulation = true; //Automatisch Simulationsmodus starten, wenn kein Interface übergeben wird.
                    }
                    break;
            }

            return 1;


        }
    }
}
