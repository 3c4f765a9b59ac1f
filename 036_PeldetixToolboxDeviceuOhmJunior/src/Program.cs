/*
 * Entry point that passes command-line arguments to inherited DeviceBase handling and returns its
 * result as the exit code.
 */
using Peldetix.Toolbox.Library;

namespace Peldetix.Toolbox.Device.uOhmJunior
{
    class Program : DeviceBase
    {
        static int Main(string[] args)
        {
            return ProcessCommandLineArguments(args);
        }
    }
}
