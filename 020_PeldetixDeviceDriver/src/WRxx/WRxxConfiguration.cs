namespace Peldetix.Device.Driver.WRxx
{
    using Peldetix.Device.Driver.Common;
    using System;
    using System.Globalization;
    using System.Linq;
    using System.Text;

    /// <summary>
    /// Defines valid configuration parameters for WRxx device.
    /// </summary>
    public class WRxxConfiguration : ConfigurationBase, IWRxxConfiguration
    {
        /// <summary>
        /// Sets current measurement range.
        /// </summary>
        /// <param name="value">Valid current range value.</param>
        public void SetCurrentRange(float value)
        {
            CurrentRange = value;
        }

        /// <summary>
        /// Sets measurement mode.
        /// </summary>
        /// <param name="mode">Valid mode 'S', 'M' or 'T'.</param>
        public void SetMeasurementMode(char mode)
        {
            this.MeasurementMode = mode;
        }

        /// <summary>
        /// Sets measurement auto stop parameters.
        /// </summary>
        /// <param name="autoStopTime">Expected auto stop time in milliseconds.</param>
        /// <param name="autoStopR">Valid auto stop R measurement parameter.</param>
        /// <param name="qualityAssistentMode">Quality assitent mode to be set in effect.</param>
        public void SetAutoStop(WRxxAutoStopTime autoStopTime, WRxxAutoStopR autoStopR, WRxxQualityAssistantMode qualityAssistentMode)
        {
            this.AutoStopTime = autoStopTime;
            this.AutoStopR = autoStopR;
            this.QualityAssistentMode = qualityAssistentMode;
        }

        /// <summary>
        /// Sets interval mode configuration in effect.
        /// </summary>
        /// <param name="count">Number of intervals.</param>
        /// <param name="time">Lenght time of interval.</param>
        public void SetIntervalCountAndTime(int count, int time)
        {
            this.IntervalCount = count;
            this.IntervalTime = time;
        }

        /// <summary>
        /// Sets lenght correction parameter.
        /// Parameter is set only in context of single measurement.
        /// </summary>
        /// <param name="enable">Value that inidicates if correction parameters is enabled or not.</param>
        /// <param name="lenghtCorrection">Valid lenght correction unit.</param>
        /// <param name="lenght">Valid lenght value in meters. Must be greater than zero.</param>
        public void SetLenghtCorrection(bool enable, WRxxLenghtCorrectionUnit lenghtCorrection, float lenght)
        {
            this.EnableLenghtCorrection = enable;
            this.LenghtCorrection = lenghtCorrection;
            this.LenghtInMeter = lenght;
        }

        /// <summary>
        /// Sets temperature correction parameters values to be set in effect.
        /// </summary>
        /// <param name="material">Material to be set in effect.</param>
        /// <param name="userMaterialIndex">User material index. Mandatory if user material is used.</param>
        /// <param name="referenceTemperature">Reference temperature.</param>
        /// <param name="temperatureProbe1">Value that specifies if probe 1 is used.</param>
        /// <param name="temperatureProbe2">Value that specifies if probe 2 is used.</param>
        /// <param name="temperatureProbe3">Value that specifies if probe 3 is used.</param>
        /// <param name="temperatureExternal">Value that specifies external temperature used.</param>
        public void SetTemperatureCorrection(
            WRxxMaterial material, 
            float? userMaterialIndex,
            float referenceTemperature,
            bool temperatureProbe1, 
            bool temperatureProbe2, 
            bool temperatureProbe3, 
            float? temperatureExternal)
        {
            this.Material = material;
            if (this.Material == WRxxMaterial.User)
            {
                if (!userMaterialIndex.HasValue)
                {
                    throw new ArgumentNullException("userMaterialIndex", @"For user material definition, custom material index must be set");
                }

                this.UserMaterialIndex = userMaterialIndex;
            }

            this.ReferenceTemperature = referenceTemperature;
            this.TemperatureProbe1 = temperatureProbe1;
            this.TemperatureProbe2 = temperatureProbe2;
            this.TemperatureProbe3 = temperatureProbe3;
            this.TemperatureExternal = temperatureExternal;
        }

        /// <summary>
        /// Gets current range set in effect.
        /// Nullable value used since range is configured per measurement basis.
        /// </summary>
        public float? CurrentRange { get; private set; }

        /// <summary>
        /// Gets value that indicates current material used in effect. 
        /// Zero is set by default.
        /// </summary>
        public WRxxMaterial Material { get; private set; }

        /// <summary>
        /// Gets value that defines user material index.
        /// Nullable value since user material needs to be specified manually by user (in case of non standard probe attachement).
        /// </summary>
        public float? UserMaterialIndex { get; private set; }

        /// <summary>
        /// Gets value that indicates value of reference temperature. Zero is set by default.
        /// </summary>
        public float? ReferenceTemperature { get; private set; }

        /// <summary>
        /// Gets value that indicates if probe 1 is set to gather external temperature.
        /// </summary>
        public bool TemperatureProbe1 { get; private set; }

        /// <summary>
        /// Gets value that indicates if probe 2 is set to gather external temperature.
        /// </summary>
        public bool TemperatureProbe2 { get; private set; }

        /// <summary>
        /// Gets value that indicates if probe 3 is set to gather external temperature.
        /// </summary>
        public bool TemperatureProbe3 { get; private set; }

        /// <summary>
        /// Gets value that indicates if probe ext is set to gather external temperature.
        /// Nullable value since with this parameter it is possible to disable external temperature sensor usage.
        /// </summary>
        public float? TemperatureExternal { get; private set; }

        /// <summary>
        /// Gets value that indicates current measurement mode.
        /// Measurement mode indiciates if normal value listening is used or count and time basis is used.
        /// Measurement mode codes:
        ///     'S' for single value;
        ///     'M' for count, value measurement;
        ///     'T' for time measurement.
        /// </summary>
        public char MeasurementMode { get; private set; }

        /// <summary>
        /// Gets value that indicates auto stop time in miliseconds.
        /// </summary>
        public WRxxAutoStopTime AutoStopTime { get; private set; }

        /// <summary>
        /// Gets value that indicates auto stop R measurement parameter in ohms.
        /// </summary>
        public WRxxAutoStopR AutoStopR { get; private set; }

        /// <summary>
        /// Gets or sets value that indicates current quality assistent mode.
        /// </summary>
        public WRxxQualityAssistantMode QualityAssistentMode { get; set; }

        /// <summary>
        /// Gets interval configuation count value.
        /// Nullable value since interval configuation is valid only in certain configuration modes.
        /// </summary>
        public int? IntervalCount { get; private set; }

        /// <summary>
        /// Gets interval mode time value.
        /// Nullable value since interval configuation is valid only in certain configuration modes.
        /// </summary>
        public int? IntervalTime { get; private set; }

        /// <summary>
        /// Gets value that defines if lenght correction is enabled.
        /// </summary>
        public bool EnableLenghtCorrection { get; private set; }

        /// <summary>
        /// Gets valid lenght correction unit.
        /// </summary>
        public WRxxLenghtCorrectionUnit? LenghtCorrection { get; private set; }

        /// <summary>
        /// Gets valid lenght unit value in meters.
        /// </summary>
        public float? LenghtInMeter { get; private set; }

        /// <summary>
        /// Gets Unit.
        /// </summary>
        public new string Unit { get; private set; }

        /// <summary>
        /// Gets lenght factor.
        /// </summary>
        public float? LenghtFactor { get; private set; }

        /// <summary>
        /// Creates new configuration.
        /// </summary>
        /// <param name="currentRange">Current range.</param>
        /// <param name="temperatureCorrection">Temperature correction.</param>
        /// <param name="measurementConfiguration">Measurement configuration.</param>
        /// <param name="lenghtCorrection">Lenght correction.</param>
        /// <returns>Valid configuration reference.</returns>
        public static WRxxConfiguration Create(
            string currentRange, 
            string temperatureCorrection, 
            string measurementConfiguration, 
            string lenghtCorrection)
        {
            var configuration = new WRxxConfiguration();
            // The parse order matters only for errors: the first invalid part throws, and the
            // remaining parts are not parsed.
            ParseCurrentRangeValue(currentRange, ref configuration);
            ParseTemperatureCorrection(temperatureCorrection, ref configuration);
            ParseMeasurementConfiguration(measurementConfiguration, ref configuration);
            ParseLenghtCorrection(lenghtCorrection, ref configuration);

            return configuration;
        }

        /// <summary>
        /// Returns string representation of configuration.
        /// </summary>
        /// <returns>Valid configuration string.</returns>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.AppendLine(string.Format("Current range: {0}", this.CurrentRange));
            sb.AppendLine(string.Format("Material: {0}", this.Material));
            sb.AppendLine(string.Format("User material index: {0}", this.UserMaterialIndex));
            sb.AppendLine(string.Format("Referece temperature: {0}", this.ReferenceTemperature));
            sb.AppendLine(string.Format("Temperature probe 1: {0}", this.TemperatureProbe1));
            sb.AppendLine(string.Format("Temperature probe 2: {0}", this.TemperatureProbe2));
            sb.AppendLine(string.Format("Temperature probe 3: {0}", this.TemperatureProbe3));
            sb.AppendLine(string.Format("Temperature external: {0}", this.TemperatureExternal));
            sb.AppendLine(string.Format("Measurement mode: {0}", this.MeasurementMode));
            sb.AppendLine(string.Format("Auto stop time: {0}", this.AutoStopTime));
            sb.AppendLine(string.Format("Auto stop R: {0}", this.AutoStopR));
            sb.AppendLine(string.Format("Quality assistent mode: {0}", this.QualityAssistentMode));
            sb.AppendLine(string.Format("Interval count: {0}", this.IntervalCount));
            sb.AppendLine(string.Format("Interval time: {0}", this.IntervalTime));
            sb.AppendLine(string.Format("Enable lenght correction: {0}", this.EnableLenghtCorrection));
            sb.AppendLine(string.Format("Lenght correction: {0}", this.LenghtCorrection));
            sb.AppendLine("Unit: " + this.Unit);
            sb.AppendLine(string.Format("Lenght factor: {0}", this.LenghtFactor));

            return sb.ToString();
        }

        private static void ParseCurrentRangeValue(string currentRange, ref WRxxConfiguration configuration)
        {
            float value;
            // The invariant culture is used, so a decimal comma such as "0,5" is rejected.
            if (!float.TryParse(currentRange, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            {
                throw new ArgumentException("Invalid current range parameter");
            }

            configuration.CurrentRange = value;
        }

        private static void ParseTemperatureCorrection(string temperatureCorrection, ref WRxxConfiguration configuration)
        {
            var tempResult = temperatureCorrection.Split(',');
            // Any first field other than No/Cu/Al is taken as a user material. Its index is the
            // text before the first space, and if that text is not a number the index stays null
            // without an error.
            if (tempResult[0] == "No" || tempResult[0] == "Cu" || tempResult[0] == "Al")
            {
                // Enum.Parse needs WRxxMaterial to have members named exactly No, Cu and Al.
                configuration.Material = (WRxxMaterial)Enum.Parse(typeof(WRxxMaterial), tempResult[0]);
            }
            else
            {
                configuration.Material = WRxxMaterial.User;
                float value;
                var validIndex = tempResult[0].Split(' ');
                if (float.TryParse(validIndex[0].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                {
                    configuration.UserMaterialIndex = value;
                }
            }
            
            if (tempResult.Length > 1)
            {
                float value;
                if (float.TryParse(tempResult[1], NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                {
                    configuration.ReferenceTemperature = value;
                }

                // The probe flags are found by substring anywhere in the whole string, not by
                // field. They are set only when there is a second field.
                configuration.TemperatureProbe1 |= temperatureCorrection.Contains("T1");
                configuration.TemperatureProbe2 |= temperatureCorrection.Contains("T2");
                configuration.TemperatureProbe3 |= temperatureCorrection.Contains("T3");

                if (tempResult.Length > 2)
                {
                    float value2;
                    // The external temperature is always read from the last field. A final field
                    // that is not numeric sets it to null, which turns off the external sensor.
                    if (float.TryParse(tempResult[tempResult.Length - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out value2))
                    {
                        configuration.TemperatureExternal = value2;
                    }
                    else
                    {
                        configuration.TemperatureExternal = null;
                    }
                }
            }
        }

        private static void ParseMeasurementConfiguration(string measurementConfiguration, ref WRxxConfiguration configuration)
        {
            var result = measurementConfiguration.Split(',');
            // There must be exactly seven fields, and one of them must be exactly "Mode" with no
            // spaces. Only fields 1 to 6 are read by position.
            if (result.Length != 7 || !result.Contains("Mode"))
            {
                throw new ArgumentException("Invalid configuration string");
            }

            // Only the first character of field 1 becomes the mode. An empty field 1 throws
            // IndexOutOfRangeException.
            configuration.MeasurementMode = result[1][0];
            // The enum casts accept any integer without range checking, and Convert.ToInt32 throws
            // on text that is not an integer.
            configuration.AutoStopTime = (WRxxAutoStopTime)Convert.ToInt32(result[2].Trim());
            configuration.AutoStopR = (WRxxAutoStopR)Convert.ToInt32(result[3].Trim());
            configuration.QualityAssistentMode = (WRxxQualityAssistantMode)Convert.ToInt32(result[4].Trim());
            configuration.IntervalCount = Convert.ToInt32(result[5].Trim());
            configuration.IntervalTime = Convert.ToInt32(result[6].Trim());
        }

        private static void ParseLenghtCorrection(string lenghtCorrection, ref WRxxConfiguration configuration)
        {
            if (!lenghtCorrection.Contains("LenCorr"))
            {
                throw new ArgumentException("Invalid lenght correction parameter.");
            }

            var result = lenghtCorrection.Split(',');
            // The check allows five fields, but result[5] is read below, so the string needs six
            // fields.
            if (result.Length < 5)
            {
                throw new ArgumentException("Invalid lenght correction parameter.");
            }

            // Correction is on only for exactly "True", compared with case sensitivity.
            configuration.EnableLenghtCorrection = result[1].Trim() == "True";
            configuration.LenghtCorrection = (WRxxLenghtCorrectionUnit)Convert.ToInt32(result[2].Trim());
            // float.Parse throws FormatException on values that are not numeric.
            configuration.LenghtInMeter = float.Parse(result[3].Trim(), CultureInfo.InvariantCulture);
            configuration.Unit = result[4].Trim();
            configuration.LenghtFactor = float.Parse(result[5].Trim(), CultureInfo.InvariantCulture);
        }
    }
}
