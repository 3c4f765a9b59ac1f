/*
 * Static helpers that build the text commands for the transformer-ratio device. They provide a
 * reflected name-to-value table of TRCommand fields, generic command strings, the configuration
 * string of a TRConfiguration and the start command for a measurement mode. They also check
 * firmware file names and profile arguments. No state is kept; each call works only from its
 * arguments or from TRCommand read by reflection.
 */
namespace Peldetix.Device.Driver.TR
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Reflection;
    using System.Text;
    using System.Text.RegularExpressions;

    using Device.Driver.Common;
    using Device.Driver.Helpers;

    public static class TRHelper
    {
        /// <summary>
        /// Rebuilt by reflection on every read. Each public field of TRCommand becomes an entry
        /// from field name to value text. GetValue(null) reads the value of a static field.
        /// </summary>
        public static Dictionary<string, string> CommandCollection
        {
            get
            {
                var dictionary = new Dictionary<string, string>();
                System.Type type = typeof(TRCommand);
                var fields = type.GetFields();
                foreach (var field in fields)
                {
                    dictionary.Add(field.Name, field.GetValue(null).ToString());
                }

                return dictionary;
            }
        }

        /// <summary>
        /// Writes the command and a space, then each parameter followed by a comma. ("X", "1", "2")
        /// gives "X 1,2,", and no parameters give "X ".
        /// </summary>
        public static string BuildCommandString(string command, params string[] parameter)
        {
            var sb = new StringBuilder();
            sb.AppendFormat("{0} ", command);
            foreach (var p in parameter)
            {
                sb.AppendFormat("{0},", p);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Joins the eight primary and secondary values with commas. The five tertiary values,
        /// preceded by a separator, are appended only when WindingSystemTertiary is non-empty.
        /// Example: defaults with windings "D" and "yn" and vector group "5" give
        /// "D,yn,5,A,1,0,1,0".
        /// </summary>
        public static string GetConfigurationString(this TRConfiguration arg)
        {
            const string separator = ",";
            var sb = new StringBuilder();
            sb.Append(arg.WindingSystemPrimary + separator);
            sb.Append(arg.WindingSystemSecondary + separator);
            sb.Append(arg.VectorGroupSecondary + separator);
            sb.Append(arg.TestVoltageSecondary + separator);
            sb.Append(arg.PrimaryTapsCount.ToString() + separator);
            sb.Append(arg.FirstTapPrimary + separator);
            sb.Append(arg.SecondaryTapsCount.ToString() + separator);
            sb.Append(arg.FirstTapSecondary);
            if (string.IsNullOrEmpty(arg.WindingSystemTertiary) == false)
            {
                sb.Append(separator);
                sb.Append(arg.WindingSystemTertiary + separator);
                sb.Append(arg.VectorGroupTertiary + separator);
                sb.Append(arg.TestVoltageTertiary + separator);
                sb.Append(arg.TertiaryTapsCount.ToString() + separator);
                sb.Append(arg.FirstTapTertiary);
            }

            return sb.ToString();
        }
        /// <summary>
        /// Lazily yields the values of TRCommand fields whose names contain "MEASURE", matched
        /// case-sensitively. The reflection runs only when the sequence is enumerated.
        /// </summary>
        public static IEnumerable<string> GetLockingCommands()
        {
            var fields =
                typeof(TRCommand).GetFields().Where(f => f.Name.Contains("MEASURE"));
            foreach (var field in fields)
            {
                yield return field.GetValue(null).ToString();
            }
        }

        public static string GetProfileCollectionXml(
            ReadOnlyCollection<string> types,
            ReadOnlyCollection<string> references,
            ReadOnlyCollection<string> generalInfos,
            ReadOnlyCollection<string> additionals)
        {
            var converter = new DataToXmlConverter(types, references, generalInfos, additionals);
            return converter.ProfileCollectionXml(int.MinValue);
        }

        /// <summary>
        /// Single-phase modes append " 1" unless intermediate results are hidden. Continuous modes
        /// always use " 11", whatever the display setting. All maps to plain "MF". A mode not
        /// listed yields an empty string. For example, SinglePhaseB with Hide gives "MB".
        /// </summary>
        public static string GetStartMeasurementModeCommand(TRMeasurementMode mode, IntermediateResultDisplay showIntermediateResults)
        {
            var command = string.Empty;
            switch (mode)
            {
                case TRMeasurementMode.SinglePhaseA:
                    command = showIntermediateResults == IntermediateResultDisplay.Hide ? "MA" : "MA 1";
                    break;

                case TRMeasurementMode.SinglePhaseB:
                    command = showIntermediateResults == IntermediateResultDisplay.Hide ? "MB" : "MB 1";
                    break;

                case TRMeasurementMode.SinglePhaseC:
                    command = showIntermediateResults == IntermediateResultDisplay.Hide ? "MC" : "MC 1";
                    break;

                case TRMeasurementMode.SinglePhaseAll:
                    command = showIntermediateResults == IntermediateResultDisplay.Hide ? "MF" : "MF 1";
                    break;

                case TRMeasurementMode.ContinuousPhaseA:
                    command = "MA 11";
                    break;

                case TRMeasurementMode.ContinuousPhaseB:
                    command = "MB 11";
                    break;

                case TRMeasurementMode.ContinuousPhaseC:
                    command = "MC 11";
                    break;

                case TRMeasurementMode.ContinuousAll:
                    command = "MF 11";
                    break;

                case TRMeasurementMode.All:
                    command = "MF";
                    break;
            }
            return command;
        }

        /// <summary>
        /// The regex is not anchored, so the pattern may occur anywhere in the file name. Each
        /// unescaped '.' in it matches any character.
        /// </summary>
        public static bool IsFirmwareFileTrCompatible(string filename)
        {
            string pattern = @"Peldetix.Firmware.TR.Update.\d+.\d+.\d+.\d+.zip";
            return Regex.IsMatch(filename, pattern, RegexOptions.CultureInvariant);
        }

        /// <summary>
        /// Reads the third argument as a comma list. The profile counts as not Mark2 only when the
        /// first value ends with "S" and the next two are "S" and "?", or the same with "C". So
        /// "YS,S,?" gives false and "YS,S,1" gives true. Fewer than three arguments, or fewer than
        /// three list values, make the indexing throw.
        /// </summary>
        public static bool IsProfileMark2Compatible(string[] args)
        {
            var vars = args[2].Split(',');
            bool isMark2 = true;
            var stringComparison = StringComparison.Ordinal;
            if (vars[0].EndsWith("S", stringComparison) && vars[1] == "S" && vars[2] == "?")
            {
                isMark2 = false;
            }
            else if ((vars[0].EndsWith("C", StringComparison.Ordinal)) && vars[1] == "C" && vars[2] == "?")
            {
                isMark2 = false;
            }
            return isMark2;
        }
    }
}
