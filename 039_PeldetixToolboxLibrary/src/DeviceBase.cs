using System;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Peldetix.Toolbox.Library.AddIn;
using Peldetix.Toolbox.Library.Driver;

namespace Peldetix.Toolbox.Library
{
    /// <summary>
    /// Base of the device programs. Started alone, a device program runs one of its add-ins:
    /// /ex:export (data export) or /ex:firmware (firmware update), on the interface given by /p:
    /// (e.g. /p:COM3 or /p:usb); without /p: the driver runs in simulation.
    /// </summary>
    public class DeviceBase
    {
        public const string ParameterExecute = "/ex:";
        public const string ParameterInterface = "/p:";

        public const string ExecuteDataExport = "export";
        public const string ExecuteFirmwareUpdate = "firmware";
        public const string ExecuteRemote = "remote";

        /// <summary>
        /// Reads /ex: and /p: (the last of each wins), finds the add-in of the calling program for
        /// the execution, connects its driver and runs it. Returns 0 when the add-in ran successfully,
        /// else 1.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected static int ProcessCommandLineArguments(string[] args)
        {
            return ProcessCommandLineArguments(args, Assembly.GetCallingAssembly());
        }

        /// <summary>
        /// Splits the arguments into the execution (/ex:) and the interface (/p:).
        /// </summary>
        protected static void ParseCommandLineArguments(string[] args, out string execute, out string interFace)
        {
            execute = string.Empty;
            interFace = string.Empty;
            foreach (string arg in args)
            {
                if (arg.StartsWith(ParameterExecute))
                {
                    execute = arg.Replace(ParameterExecute, string.Empty);
                }
                else if (arg.StartsWith(ParameterInterface))
                {
                    interFace = arg.Replace(ParameterInterface, string.Empty);
                }
            }
        }

        /// <summary>
        /// The add-in class of the program for an execution: the IDataExport (or class DataExport) for
        /// "export", the IFirmwareUpdate (or class FirmwareUpdate) for "firmware"; null if none.
        /// </summary>
        protected static IAddIn FindAddIn(Assembly assembly, string execute)
        {
            Type[] addIns = assembly.GetTypes()
                .Where(t => t.IsClass && !t.IsAbstract && typeof(IAddIn).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null)
                .ToArray();

            Type found = null;
            switch ((execute ?? string.Empty).ToLowerInvariant())
            {
                case ExecuteDataExport:
                    found = addIns.FirstOrDefault(t => typeof(IDataExport).IsAssignableFrom(t)) ?? addIns.FirstOrDefault(t => t.Name == "DataExport");
                    break;
                case ExecuteFirmwareUpdate:
                    found = addIns.FirstOrDefault(t => typeof(IFirmwareUpdate).IsAssignableFrom(t)) ?? addIns.FirstOrDefault(t => t.Name == "FirmwareUpdate");
                    break;
            }

            return found == null ? null : (IAddIn)Activator.CreateInstance(found, true);
        }

        private static int ProcessCommandLineArguments(string[] args, Assembly program)
        {
            string execute;
            string interFace;
            ParseCommandLineArguments(args, out execute, out interFace);
            Console.WriteLine(string.Format("Execution({0}):{1}", ParameterExecute, execute));
            Console.WriteLine(string.Format("Interface({0}):{1}", ParameterInterface, interFace));

            IAddIn addIn = FindAddIn(program, execute);
            if (addIn == null)
            {
                Console.WriteLine(string.Format("No add-in for execution '{0}'.", execute));
                return 1;
            }

            IDriver driver = (IDriver)Activator.CreateInstance(addIn.DriverType, true);
            if (string.IsNullOrEmpty(interFace))
            {
                driver.Simulation = true;
            }
            else
            {
                driver.PortName = interFace;
            }

            try
            {
                if (!driver.Connect())
                {
                    Console.WriteLine(driver.LastException != null ? driver.LastException.Message : "Connection failed.");
                    return 1;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return 1;
            }

            try
            {
                return addIn.Run(driver, null) ? 0 : 1;
            }
            finally
            {
                driver.Disconnect();
            }
        }
    }
}
