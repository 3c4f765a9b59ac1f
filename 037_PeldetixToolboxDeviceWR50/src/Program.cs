/*
 * Serves as the console entry point, passing the arguments to the inherited
 * ProcessCommandLineArguments and returning its result as the exit code.
 */
using System.IO.Ports;
using Peldetix.Toolbox.Library;
using Peldetix.Toolbox.Library.AddIn;
using Peldetix.Toolbox.Library.Communication;
using Peldetix.Toolbox.Library.Driver;
using Peldetix.Toolbox.Library.Excel;

namespace Peldetix.Toolbox.Device.WR50 {
	class Program : DeviceBase {
		static int Main(string[] args) {
			return ProcessCommandLineArguments(args);
		}
	}
}
