/*
 * Builds the text commands sent to the WRxx device from a WRxxConfiguration: current range,
 * measurement mode, auto-stop, interval, temperature correction and length correction. It also
 * merges XML header answers into one document. It creates, starts and stops the two Tasker
 * watchers that poll the connection and the measurement state. Builders that depend on optional
 * configuration values throw when a required value is missing.
 */
namespace Peldetix.Device.Driver.WRxx
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Reflection;
    using System.Text;
    using System.Text.RegularExpressions;
    using Peldetix.Device.Driver.Scheduling;

    using Common;

    public static class WRxxHelper
    {
        /// <summary>
        /// Drops every line that contains the XML declaration start "&lt;?xml version=", the root
        /// start "&lt;TrafoProfilStructure xmlns=" or the closing root tag. The remaining lines are
        /// then wrapped in a single declaration, root element and closing tag. The root is inserted
        /// first, so the declaration ends up at index 0. This merges the fragments of several
        /// answers into one document.
        /// </summary>
        public static IEnumerable<string> CleanHeaderAnswerList(ICollection<string> collection)
        {
            List<string> headerList = collection.Where(s => !s.Contains(new string("<?xml version=\"1.0\" encoding=\"utf-8\"?>".Take(14).ToArray()))).Where(
               s => !s.Contains(new string("<TrafoProfilStructure xmlns=\"http://tempuri.org/TrafoProfilStructure.xsd\">".Take(28).ToArray()))).Where(s => !s.Contains("</TrafoProfilStructure>")).ToList();
            if (headerList != null)
            {
                headerList.Insert(0, @"<TrafoProfilStructure xmlns=""http://tempuri.org/TrafoProfilStructure.xsd"">" + Environment.NewLine);
                headerList.Insert(0, @"<?xml version=""1.0"" encoding=""utf-8""?>" + Environment.NewLine);
                headerList.Add(@"</TrafoProfilStructure>");
            }
            return headerList;
        }

        /// <summary>
        /// The Tasker gets the driver, a predicate that reads driver.IsConnected, and the value
        /// 1000.
        /// </summary>
        public static Tasker ConnectionCheckerTask(IWRxxAdapter driver)
        {
            return new Tasker(driver, () => driver.IsConnected, 1000);
        }

        /// <summary>
        /// Builds the same kind of reflected table as for TR: each public field of WRxxCommand maps
        /// to its value text. The table is rebuilt on every call.
        /// </summary>
        public static System.Collections.Generic.Dictionary<string, string> GetCommandCollection()
        {
            var dic = new Dictionary<string, string>();
            var fields = typeof(WRxxCommand).GetFields();
            foreach (var field in fields)
            {
                dic.Add(field.Name, field.GetValue(null).ToString());
            }

            return dic;
        }

        /// <summary>
        /// Throws ArgumentNullException when no current range is set. Otherwise the result is
        /// "SETIR " followed by the value.
        /// </summary>
        public static string GetCurrentRangeCommand(this WRxxConfiguration config)
        {
            if (config.CurrentRange.HasValue == false)
            {
                throw new ArgumentNullException("CurrentRange", "Parameter 'range' is null");
            }

            return string.Format("SETIR {0}", config.CurrentRange.Value);
        }

        public static IEnumerable<string> GetLockingCommands()
        {
            yield return "CSTART";
            yield return "CSTARTNOS";
        }

        /// <summary>
        /// Both numbers are cast to int before formatting. Example: AutoStopTime 30, AutoStopR 5
        /// and quality assistant ON give "SETMODE Q,30,5,1".
        /// </summary>
        public static string GetMeasurementAutoStopCommand(this WRxxConfiguration config)
        {
            return string.Format(
                CultureInfo.InvariantCulture,
                "{0} Q,{1},{2},{3}",
                "SETMODE",
                (int)config.AutoStopTime,
                (int)config.AutoStopR,
                config.QualityAssistentMode == WRxxQualityAssistantMode.ON ? 1 : 0);
        }

        /// <summary>
        /// Only mode 'I' requires both interval values. In other modes a missing count falls back
        /// to 1 and a missing time to 10, so a configuration without them gives "SETMODE T,1,10".
        /// </summary>
        public static string GetMeasurementIntervallTime(this WRxxConfiguration config)
        {
            int count = 1;
            int time = 10;

            if (config.MeasurementMode == 'I')
            {
                if (config.IntervalCount.HasValue == false || config.IntervalTime.HasValue == false)
                {
                    throw new Peldetix.Device.Driver.InformationHandling.DriverException("IntervalCount & IntervalTime must be defined");
                }
            }

            if (config.IntervalTime.HasValue)
            {
                time = config.IntervalTime.Value;
            }

            if (config.IntervalCount.HasValue)
            {
                count = config.IntervalCount.Value;
            }

            return string.Format(
                CultureInfo.InvariantCulture,
                "{0} T,{1},{2}",
                "SETMODE",
                count,
                time);

        }

        /// <summary>
        /// Writes the mode character after SETMODE, for example "SETMODE I".
        /// </summary>
        public static string GetMeasurementModeCommand(this WRxxConfiguration config)
        {
            return string.Format(
                CultureInfo.InvariantCulture,
                "{0} {1}",
                "SETMODE",
                config.MeasurementMode);
        }

        /// <summary>
        /// Returns null when no material is selected, so there is then no command to send.
        /// Parameters are ordered as material (user index or enum name), reference temperature, T1,
        /// T2 and T3 for the selected probes, then the external temperature with two decimals.
        /// Empty entries are dropped and the trailing comma is trimmed. It throws when no reference
        /// temperature is set, or when no probe and no external temperature is given. Example: user
        /// index 3, reference 75, probe 1 and external 20.5 give "SETTC 3,75,T1,20.50".
        /// </summary>
        public static string GetTemperatureCorrectionCommand(this WRxxConfiguration config)
        {
            var parameterList = new List<string>();
            if (config.Material == WRxxMaterial.None)
            {
                return null;
            }

            if (config.Material == WRxxMaterial.User)
            {
                parameterList.Add(config.UserMaterialIndex.ToString());
            }
            else
            {
                parameterList.Add(Enum.GetName(typeof(WRxxMaterial), config.Material));
            }

            if (config.ReferenceTemperature.HasValue == false)
            {
                throw new ArgumentNullException(nameof(config.ReferenceTemperature), "Reference temperature");
            }
            var refTemp = config.ReferenceTemperature.Value.ToString(CultureInfo.InvariantCulture);
            parameterList.Add(string.IsNullOrEmpty(refTemp) ? string.Empty : refTemp);

            if (config.TemperatureProbe1 == false && config.TemperatureProbe2 == false &&
                config.TemperatureProbe3 == false)
            {
                if (!config.TemperatureExternal.HasValue)
                {
                    throw new ArgumentException("At least one Probe must be selected!");
                }
            }

            if (config.TemperatureProbe1)
            {
                parameterList.Add("T1");
            }

            if (config.TemperatureProbe2)
            {
                parameterList.Add("T2");
            }

            if (config.TemperatureProbe3)
            {
                parameterList.Add("T3");
            }

            if (config.TemperatureExternal.HasValue)
            {
                parameterList.Add(config.TemperatureExternal.Value.ToString("F2", CultureInfo.InvariantCulture));
            }

            var command = "SETTC ";
            var sb = new StringBuilder();
            sb.Append(command);
            foreach (string parameter in parameterList.Where(arg => !string.IsNullOrEmpty(arg)))
            {
                sb.Append(parameter + ",");
            }
            command = sb.ToString();
            return command.TrimEnd(',');
        }


        /// <summary>
        /// Uses the same unanchored matching as the TR firmware check; each '.' matches any
        /// character.
        /// </summary>
        public static bool IsFirmwareFileWrCompatible(string filename)
        {
            string pattern = @"Peldetix.Firmware.WR5012.Update.\d+.\d+.\d+.\d+.zip";
            return Regex.IsMatch(filename, pattern, RegexOptions.CultureInvariant);
        }

        /// <summary>
        /// LenghtCorrection must have a value, because .Value on an empty nullable throws
        /// InvalidOperationException. A null LenghtInMeter leaves the last field empty, as in
        /// "SETLENCORR True,2,".
        /// </summary>
        public static string LenghtCorrectionCommand(this WRxxConfiguration config)
        {
            string writeLengthPulses = config.EnableLenghtCorrection ? "True" : "False";
            var input = ((int)config.LenghtCorrection.Value).ToString();
            var lenInMeter = config.LenghtInMeter?.ToString(CultureInfo.InvariantCulture);
            return string.Format(
                System.Globalization.CultureInfo.InvariantCulture,
                "{0} {1},{2},{3}",
                "SETLENCORR",
                writeLengthPulses,
                input,
                lenInMeter);
        }

        /// <summary>
        /// The predicate calls GetCurrentMeasurement on every evaluation and reports safe only when
        /// that status is Off.
        /// </summary>
        public static Tasker SafeUnsafeChekerTask(IWRxxAdapter driver)
        {
            Func<bool> isSafeMethod = () =>{ return driver.GetCurrentMeasurement().Status == WRxxMeasurementStatus.Off; };

            return new Tasker(driver, isSafeMethod, 1000);
        }

        /// <summary>
        /// Both watchers get the same start delay, and it is assigned before Start is called on
        /// either of them.
        /// </summary>
        public static void StartAllWatchers(this IDriverBase driver, int startDelay)
        {
            driver.ConnectionChecker.StartDelay = startDelay;
            driver.SafeUnsafeChecker.StartDelay = startDelay;
            driver.ConnectionChecker.Start();
            driver.SafeUnsafeChecker.Start();
        }

        public static void StopAllWatchers(this IDriverBase driver)
        {
            driver.ConnectionChecker.Stop();
            driver.SafeUnsafeChecker.Stop();
        }
    }
}
