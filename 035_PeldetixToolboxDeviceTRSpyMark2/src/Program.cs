using System;

using Peldetix.Toolbox.Library;

namespace Peldetix.Toolbox.Device.TRSpyMark2
{
    class Program : DeviceBase
    {
        /// <summary>
        /// With /ex: the add-in of that execution runs (DeviceBase); without arguments the
        /// ProgramChooser shows the programs and their command lines.
        /// </summary>
        [STAThread]
        static int Main(string[] args)
        {
            if (args.Length == 0)
            {
                new ProgramChooser(new Driver.TRSpyMark2(), string.Empty);
                return 1;
            }
            return ProcessCommandLineArguments(args);
        }
    }
}
