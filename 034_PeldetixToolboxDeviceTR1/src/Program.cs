/*
 * Entry point passes the command-line arguments to inherited processing and returns its result as
 * exit code.
 */
using Peldetix.Toolbox.Library;

namespace Peldetix.Toolbox.Device.TR1
{
    public enum DeviceStatus { Unknown = -1, Ok = 0 }

    class Program : DeviceBase
    {
        static int Main(string[] args)
        {
            return ProcessCommandLineArguments(args);
        }
    }
}
