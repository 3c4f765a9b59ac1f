/*
 * Entry point: reads the serial port from the command line, sets up a NetDCU driver for real
 * rather than simulated use, and shows the Main dialog modally until it closes.
 */
namespace Peldetix.Toolbox.RemoteApp {
    using Peldetix.Toolbox.Library;
    using Peldetix.Toolbox.Library.Driver;
    using Peldetix.Toolbox.RemoteApp.Remote;
    using Peldetix.Toolbox.RemoteApp.Remote.Drivers;
    using System;
    using System.Windows.Forms;
    using Driver = Peldetix.Toolbox.RemoteApp.NetDCU;

    internal class Program : DeviceBase {
        [STAThread]
        private static int Main(string[] args)
        {
            String interFace = String.Empty;
            String exec = String.Empty;
            // Later arguments win, and /ex: is only echoed to the console. For /p:COM3 the port is
            // COM3, and with no /p: it falls back to com2.
            foreach (string arg in args) {
                if (arg.StartsWith("/ex:")) {
                    exec = arg.Replace("/ex:", "");
                } else if (arg.StartsWith("/p:")) {
                    interFace = arg.Replace("/p:", "");
                }
            }
            Console.WriteLine(string.Format("Execution(/ex:):{0}", exec));
            Console.WriteLine(string.Format("Interface(/p:):{0}", interFace));
            Driver drv = new Driver();
            if (string.IsNullOrEmpty(interFace)) {
                interFace = "com2";
            }
            drv.PortName = interFace;
            drv.Simulation = false;
            new Main(drv, new TRSpyMark2()).ShowDialog();
            return 1;
        }
    }
}
