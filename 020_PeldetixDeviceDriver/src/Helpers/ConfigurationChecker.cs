/*
 * Compares a configuration stored on a driver object with one read back from the device, for two
 * configuration kinds, WRxx and TR. Two public entry points choose a checker by the generic type
 * argument: one gives a yes/no answer, and the other gives text listing each setting that differs.
 * Each kind has a boolean checker and a report checker that test the same settings in the same
 * order. The WRxx pair compares the length-correction settings only when correction is enabled in
 * the first configuration. Report text is built through one shared formatter, and an empty report
 * is returned as null.
 */
using System;
using System.Text;
using Peldetix.Device.Driver.Common;
using Peldetix.Device.Driver.TR;
using Peldetix.Device.Driver.WRxx;

namespace Peldetix.Device.Driver.Helpers
{
    public static class ConfigurationChecker
    {
        /// <summary>
        /// Check if previously set configuration and currentconfiguration from device are the same
        /// </summary>
        /// <typeparam name="T">Type of configuration</typeparam>
        /// <param name="deviceConfiguration">Configuration of device object</param>
        /// <param name="currentConfiguration">Configuration of current device (read from device)</param>
        /// <returns>True if both configurations match</returns>
        public static bool Equals<T>(T deviceConfiguration, T currentConfiguration) where T : ConfigurationBase
        {
            // The branch is picked from the compile-time type argument, not from the runtime type
            // of the objects. A call where T is ConfigurationBase, or any other subtype, matches
            // neither branch, so the method returns false.
            var type = typeof(T);
            bool isEqual = false;
            if (type == typeof(WRxxConfiguration))
            {
                isEqual = CheckWRConfigurations(deviceConfiguration, currentConfiguration);
            }
            else if (type == typeof(TRConfiguration))
            {
                isEqual = CheckTRConfiguration(deviceConfiguration, currentConfiguration);
            }
            return isEqual;
        }

        /// <summary>
        /// Returns the mismatch text built by the report checkers. As in Equals, the branch depends
        /// on typeof(T) alone. A null result means either that every compared setting matched or
        /// that T is neither WRxxConfiguration nor TRConfiguration, so callers cannot tell these
        /// two cases apart from the value.
        /// </summary>
        public static string EqualsWithReport<T>(T deviceConfiguration, T currentConfiguration) where T : ConfigurationBase
        {
            var type = typeof(T);
            string result = null;
            if (type == typeof(WRxxConfiguration))
            {
                result = CheckWRConfigurationsReport(deviceConfiguration, currentConfiguration);
            }
            else if (type == typeof(TRConfiguration))
            {
                result = CheckTRConfigurationReport(deviceConfiguration, currentConfiguration);
            }
            return result;
        }

        /// <summary>
        /// Returns false when either argument is null, before the casts run. Standard is compared
        /// with !=, while the four string settings are compared ordinally with case ignored, so
        /// values that differ only in letter case count as equal.
        /// </summary>
        private static bool CheckTRConfiguration(ConfigurationBase configA, ConfigurationBase configB)
        {
            if (configA is null || configB is null)
            {
                return false;
            }
            var tr_A = (TRConfiguration) configA;
            var tr_B = (TRConfiguration) configB;
            if(tr_A.Standard!= tr_B.Standard || !tr_A.WindingSystemPrimary.Equals(tr_B.WindingSystemPrimary, StringComparison.OrdinalIgnoreCase)
                || !tr_A.WindingSystemSecondary.Equals(tr_B.WindingSystemSecondary, StringComparison.OrdinalIgnoreCase)
                || !tr_A.TestVoltageSecondary.Equals(tr_B.TestVoltageSecondary, StringComparison.OrdinalIgnoreCase)
                || !tr_A.VectorGroupSecondary.Equals(tr_B.VectorGroupSecondary, StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Checks the same five settings as CheckTRConfiguration, in the same order, and appends
        /// one formatted line for each difference. Unlike that method it has no null check, so both
        /// arguments must be non-null TRConfiguration instances.
        /// </summary>
        private static string CheckTRConfigurationReport(ConfigurationBase configA, ConfigurationBase configB)
        {
            var tr_A = (TRConfiguration)configA;
            var tr_B = (TRConfiguration)configB;
            var mismatchDetected = new StringBuilder();
            if(tr_A.Standard != tr_B.Standard)
            {
                mismatchDetected.Append(GetFormattedLine("Standard", tr_A.Standard, tr_B.Standard));
            }
            if (!tr_A.WindingSystemPrimary.Equals(tr_B.WindingSystemPrimary, StringComparison.OrdinalIgnoreCase))
            {
                mismatchDetected.Append(GetFormattedLine("Winding system primary", tr_A.WindingSystemPrimary, tr_B.WindingSystemPrimary));
            }
            if (!tr_A.WindingSystemSecondary.Equals(tr_B.WindingSystemSecondary, StringComparison.OrdinalIgnoreCase))
            {
                mismatchDetected.Append(GetFormattedLine("Winding system secondary", tr_A.WindingSystemSecondary, tr_B.WindingSystemSecondary));
            }
            if (!tr_A.TestVoltageSecondary.Equals(tr_B.TestVoltageSecondary, StringComparison.OrdinalIgnoreCase))
            {
                mismatchDetected.Append(GetFormattedLine("Test voltage", tr_A.TestVoltageSecondary, tr_B.TestVoltageSecondary));
            }
            if(!tr_A.VectorGroupSecondary.Equals(tr_B.VectorGroupSecondary, StringComparison.OrdinalIgnoreCase))
            {
                mismatchDetected.Append(GetFormattedLine("Vector group", tr_A.VectorGroupSecondary, tr_B.VectorGroupSecondary));
            }
            string result = mismatchDetected.ToString();
            // An empty builder means no setting differed. Null is returned in that case, so
            // callers test for null rather than for an empty string.
            if (String.IsNullOrEmpty(result))
            {
                return null;
            }
            return result;
        }

        /// <summary>
        /// Null arguments yield false. Both objects are cast to IWRxxConfiguration, so each must
        /// implement it or the cast throws InvalidCastException.
        /// </summary>
        private static bool CheckWRConfigurations(ConfigurationBase configA, ConfigurationBase configB)
        {
            if (configA is null || configB is null)
            {
                return false;
            }
            var wrxx_A = (IWRxxConfiguration) configA;
            var wrxx_B = (IWRxxConfiguration) configB;
            if (wrxx_A.AutoStopR != wrxx_B.AutoStopR || wrxx_A.MeasurementMode != wrxx_B.MeasurementMode ||
                wrxx_A.AutoStopTime != wrxx_B.AutoStopTime
                || wrxx_A.CurrentRange != wrxx_B.CurrentRange || wrxx_A.EnableLenghtCorrection != wrxx_B.EnableLenghtCorrection
                || wrxx_A.IntervalCount != wrxx_B.IntervalCount
                || wrxx_A.IntervalTime != wrxx_B.IntervalTime || wrxx_A.QualityAssistentMode != wrxx_B.QualityAssistentMode)
            {
                return false;
            }
            // This point is reached only when the flags already match, so here both configurations
            // have correction enabled. When both have it disabled, the three length settings are
            // ignored whatever they hold.
            if (wrxx_A.EnableLenghtCorrection)
            {
                if (wrxx_A.LenghtCorrection != wrxx_B.LenghtCorrection || wrxx_A.LenghtFactor != wrxx_B.LenghtFactor ||
                    wrxx_A.LenghtInMeter != wrxx_B.LenghtInMeter)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Has no null guard, so both arguments must be non-null IWRxxConfiguration instances.
        /// QualityAssistentMode is reported here, as the boolean check compares it.
        /// </summary>
        private static string CheckWRConfigurationsReport(ConfigurationBase configA, ConfigurationBase configB)
        {
            var wrxx_A = (IWRxxConfiguration)configA;
            var wrxx_B = (IWRxxConfiguration)configB;
            var mismatchDetected = new StringBuilder();
            // Each differing setting adds one line, in the same order as the boolean checker
            // compares them.
            if (wrxx_A.AutoStopR != wrxx_B.AutoStopR)
            {
                mismatchDetected.Append(GetFormattedLine("Auto stop R", wrxx_A.AutoStopR, wrxx_B.AutoStopR));
            }
            if (wrxx_A.MeasurementMode != wrxx_B.MeasurementMode)
            {
                mismatchDetected.Append(GetFormattedLine("Measurement Mode", wrxx_A.MeasurementMode, wrxx_B.MeasurementMode));
            }
            if (wrxx_A.AutoStopTime != wrxx_B.AutoStopTime)
            {
                mismatchDetected.Append(GetFormattedLine("Auto stop time", wrxx_A.AutoStopTime, wrxx_B.AutoStopTime));
            }
            if (wrxx_A.CurrentRange != wrxx_B.CurrentRange)
            {
                mismatchDetected.Append(GetFormattedLine("Current range", wrxx_A.CurrentRange, wrxx_B.CurrentRange));
            }
            if (wrxx_A.EnableLenghtCorrection != wrxx_B.EnableLenghtCorrection)
            {
                mismatchDetected.Append(GetFormattedLine("Enable lenght correction", wrxx_A.EnableLenghtCorrection, wrxx_B.EnableLenghtCorrection));
            }
            if (wrxx_A.IntervalCount != wrxx_B.IntervalCount)
            {
                mismatchDetected.Append(GetFormattedLine("Interval count", wrxx_A.IntervalCount, wrxx_B.IntervalCount));
            }
            if (wrxx_A.IntervalTime != wrxx_B.IntervalTime)
            {
                mismatchDetected.Append(GetFormattedLine("Interval time", wrxx_A.IntervalTime, wrxx_B.IntervalTime));
            }
            if (wrxx_A.QualityAssistentMode != wrxx_B.QualityAssistentMode)
            {
                mismatchDetected.Append(GetFormattedLine("Quality assistent mode", wrxx_A.QualityAssistentMode, wrxx_B.QualityAssistentMode));
            }
            // Only the first configuration's flag gates the length checks. If A is enabled and B
            // disabled, the report shows the flag difference plus any differing length values. If
            // A is disabled and B enabled, it shows only the flag difference.
            if (wrxx_A.EnableLenghtCorrection)
            {
                if (wrxx_A.LenghtCorrection != wrxx_B.LenghtCorrection)
                {
                    mismatchDetected.Append(GetFormattedLine("Lenght correction", wrxx_A.LenghtCorrection, wrxx_B.LenghtCorrection));
                }
                if (wrxx_A.LenghtFactor != wrxx_B.LenghtFactor)
                {
                    mismatchDetected.Append(GetFormattedLine("Lenght factor", wrxx_A.LenghtFactor, wrxx_B.LenghtFactor));
                }
                if (wrxx_A.LenghtInMeter != wrxx_B.LenghtInMeter)
                {
                    mismatchDetected.Append(GetFormattedLine("Lenght in meter", wrxx_A.LenghtInMeter, wrxx_B.LenghtInMeter));
                }
            }
            string result = mismatchDetected.ToString();
            // As in the TR report, an empty result becomes null.
            if (String.IsNullOrEmpty(result))
            {
                return null;
            }
            return result;
        }

        #region HelperMethods

        /// <summary>
        /// Values are formatted with the invariant culture, so decimals use a point whatever the
        /// machine's locale. For example, ("Auto stop R", 0.5, 1) gives "Auto stop R configuration:
        /// 0.5, expected: 1". The first value comes from the deviceConfiguration argument and the
        /// second from currentConfiguration. No line break is added, so several mismatches run
        /// together directly in one string.
        /// </summary>
        private static string GetFormattedLine(string expression, object actual, object expected) =>
            String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} configuration: {1}, expected: {2}" ,expression, actual,expected);

        #endregion
    }
}
