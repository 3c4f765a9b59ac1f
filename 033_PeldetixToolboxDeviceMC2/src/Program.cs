/*
 * Main passes the command-line arguments to the inherited processor and returns its result as the
 * exit code.
 */
using Peldetix.Toolbox.Library;

namespace Peldetix.Toolbox.Device.MC2
{
	class Program : DeviceBase
	{
		#region Main Entry Point
		static int Main(string[] args)
		{
			return ProcessCommandLineArguments(args);
		}
		#endregion
	}
}
