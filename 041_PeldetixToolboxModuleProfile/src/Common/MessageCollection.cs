/*
 * Supplies the fixed texts written to the console during connection, configuration, measurement
 * and ATOS setup, plus helpers that tag a message with its severity prefix. Each property builds
 * its string on every read. Several properties pass through FormatErrorMessage or
 * FormatWarningMessage, so they already carry a prefix and must not be wrapped again.
 * Helper.DriverMessageHandler uses the Format methods to label driver messages before sending them
 * as console messages.
 */
using System;
using System.Globalization;

namespace Peldetix.Toolbox.Module.Profile.Common
{
    public static class MessageCollection
    {
        public static string Connecting { get { return "Connecting..."; } }
        public static string ConnectionOk { get { return "Connection OK"; } }
        public static string ConnectionClosed { get { return "Connection closed"; } }
        public static string SetConfiguration { get { return "Set configuration..."; } }
        public static string SetConfigurationOk { get { return "Set configuration OK"; } }

        public static string CheckConfiguration { get { return "Check configuration..."; } }
        public static string ConfigurationOk { get { return "Configuration OK"; } }

        public static string MeasurementStart { get { return "Measurement start"; } }
        public static string MeasurementStop { get { return "Measurement stop"; } }
        public static string Measuring { get { return "Measuring"; } }
        public static string StoreResultInvalidArgument { get { return "STORE: invalid result"; } }

        /// <summary>
        /// Contains a {0} placeholder, so callers must pass it through string.Format with the
        /// current value before it is displayed.
        /// </summary>
        public static string DemageStart { get { return "Demag Imax {0} start"; } }
        public static string DemagStop { get { return "Demag stop"; } }

        public static string WrResultStored { get { return "Store result OK"; } }

        public static string TrContiniousModeDisabled { get { return "Continious  OFF"; } }

        public static string TimerCannotBeStopped { get { return "WARNING: Timer cannot be stopped while measuring!"; } }
        public static string TrAtosSlaveInvalidConfiguration { get { return FormatErrorMessage("Check ATOS configuration"); } }
        public static string TrMeasurmentsError { get { return FormatErrorMessage("Measurements not possible"); } }

        public static string CheckMuxConfigurationWarning { get { return FormatWarningMessage("Check MUX devices"); } }

        public static string TrIsNot250VoltOption { get { return FormatErrorMessage("250 V"); } }



        /// <summary>
        /// All formatters use the invariant culture and only add a prefix, for example
        /// FormatErrorMessage("250 V") returns "ERROR: 250 V".
        /// </summary>
        public static string FormatErrorMessage(string message)
        {
            return string.Format(CultureInfo.InvariantCulture, "ERROR: {0}", message);
        }

        /// <summary>
        /// Helper.DriverMessageHandler gives both driver Error and Warning messages this STATUS
        /// prefix, not the ERROR or WARNING prefix.
        /// </summary>
        public static string FormatStatusMessage(string message)
        {
            return string.Format(CultureInfo.InvariantCulture, "STATUS: {0}", message);
        }

        public static string FormatActionMessage(string message)
        {
            return string.Format(CultureInfo.InvariantCulture, "ACTION: {0}", message);
        }

        public static string FormatWarningMessage(string message)
        {
            return string.Format(CultureInfo.InvariantCulture, "WARNING: {0}", message);
        }

        public static string FormatInformationMessage(string message)
        {
            return string.Format(CultureInfo.InvariantCulture, "MESSAGE: {0}", message);
        }

        public static string InitializingAtosSystem { get { return "Initializing ATOS..."; } }

        public static string IntializingAtosSystemOk { get { return "ATOS init OK"; } }

        /// <summary>
        /// Spans two lines through Environment.NewLine, so the line break follows the platform's
        /// line ending.
        /// </summary>
        public static string AbortingAtosConnection { get { return "One or more devices could not be found." + Environment.NewLine + "Aborting connection!"; } }

        public static string ConfigurationContainsTr { get { return "TR device detected"; } }

        public static string OpeningTrView { get { return "Opening TR control"; } }
    }
}
