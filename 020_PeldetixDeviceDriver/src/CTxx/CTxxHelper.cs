using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Reflection;
using Peldetix.Device.Driver.Scheduling;
using System;


namespace Peldetix.Device.Driver.CTxx
{
    /// <summary>
    /// Helper class for CTxx interface.
    /// </summary>
    public class CTxxHelper
    {
        /// <summary>String Collection of commands</summary>
        /// <remarks>Used for debugging.</remarks>
        public static Dictionary<string, string> CommandCollection 
        { get {
            var Res = new Dictionary<string, string>();
            // Lists the public fields of CTxxCommand by name. GetValue(null) assumes the fields
            // are static.
            foreach (var fi in typeof(CTxxCommand).GetFields())
            { Res.Add(fi.Name, fi.GetValue(null).ToString());}
            return Res;
        }}


        /// <summary>Verifies if firmware file is CTxx compatible.</summary>
        /// <param name="filename">Filename</param>
        /// <returns>True if compatible.</returns>
        public static bool IsFirmwareFileCTxxCompatible(string filename)
        {
            // The file name needs four numeric groups after "Update"; compatibility is decided by
            // the name alone.
            string cmpFileNam = @"Peldetix.Firmware.CT1.Update.\d+.\d+.\d+.\d+.zip";
            Regex reg = new Regex(cmpFileNam, RegexOptions.CultureInvariant);
            return reg.IsMatch(filename);
        }

        /// <summary>Status Task to use to poll the device in regular intervalls at 500 ms to get EVent notification enabled.</summary>
        /// <param name="driver">Driver instance to use</param>
        /// <returns>Tasker Task</returns>
        public static Tasker StatusCheckerTask(ICTxxAdapter driver)
        {
            // The status result is discarded; the call exists only so the polling runs. The action
            // always returns false.
            Func<bool> action = () => { driver.GetStatus(); return false; };
            return new Tasker(driver, action, 500);
        }

    }
}
