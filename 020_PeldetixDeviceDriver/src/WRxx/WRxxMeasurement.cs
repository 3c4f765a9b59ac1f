/*
 * Parses one comma-separated measurement row from the WRxx device into typed values. The
 * constructor resets the numeric properties to NaN, splits the row and checks that field 0 is
 * "*R0". It then runs the field parsers over the shared resultArray in a fixed order: status, test
 * currents, resistances, formatted resistances, temperatures, quality grades, relative time and
 * store flag. Fields the device marks as missing keep NaN, while text that is present but not a
 * number throws ArgumentException. A row with fewer than 18 fields makes the indexing throw.
 */
namespace Peldetix.Device.Driver.WRxx
{
    using System;
    using System.Globalization;

    using Common;

    public class WRxxMeasurement : MeasurementBase
    {
        #region Fields

        /// <summary>
        /// Markers that GetQualityParamater searches for in the upper-cased quality fields.
        /// </summary>
        private const string none = "NONE";
        private const string poor = "POOR";
        private const string good = "GOOD";
        private const string fair = "FAIR";

        /// <summary>
        /// The split row shared by all parse steps. Index 0 is the "*R0" marker, index 1 the
        /// status, and indexes 2 to 17 the values.
        /// </summary>
        private string[] resultArray;

        #endregion Fields

        /// <summary>
        /// Initialize has to run before parsing, so that fields marked missing end as NaN instead
        /// of 0.
        /// </summary>
        public WRxxMeasurement(string measurementRow)
        {
            Initialize();
            this.resultArray = measurementRow.Split(',');
            CheckInputParameter();
            Parse();
        }

        /// <summary>
        /// Looser than the constructor: a case-insensitive "*r0" prefix is enough here. The
        /// constructor needs field 0 to equal "*R0" exactly.
        /// </summary>
        public static bool Validate(string inputParameter)
        {
            const string ANSWER = "*r0";
            return inputParameter.StartsWith(ANSWER, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Used only by Empty. Initialize is not called, so numbers stay 0 rather than NaN, Status
        /// keeps its default and strings stay null.
        /// </summary>
        private WRxxMeasurement()
        {
        }

        #region Properties

        /// <summary>
        /// Returns a new instance on each read.
        /// </summary>
        public static WRxxMeasurement Empty
        {
            get
            {
                return new WRxxMeasurement();
            }
        }

        public WRxxMeasurementStatus Status { get; private set; }
        public float TimeRel { get; private set; }
        public float ITestActual { get; private set; }
        public float ITest { get; private set; }
        public float R1_Unformatted { get; private set; }
        public float R2_Unformatted { get; private set; }
        public float R3_Unformatted { get; private set; }
        public string R1_Formatted { get; private set; }
        public string R2_Formatted { get; private set; }
        public string R3_Formatted { get; private set; }
        public float Temperature_1 { get; private set; }
        public float Temperature_2 { get; private set; }
        public float Temperature_3 { get; private set; }
        public WRxxMeasurementQuality Quality_1 { get; private set; }
        public WRxxMeasurementQuality Quality_2 { get; private set; }
        public WRxxMeasurementQuality Quality_3 { get; private set; }

        public bool StoreResult { get; private set; }

        #endregion Properties

        /// <summary>
        /// Each step reads its own fixed indexes of resultArray. ParseQuality also reads the status
        /// field again, alongside fields 13 to 15.
        /// </summary>
        private void Parse()
        {
            ParseStatus();
            ParseItestResults();
            ParseResistanceUnformatted();
            ParseResistnaceFormatted();
            ParseTemperatureValues();
            ParseQuality();
            ParseTimeRel();
            ParseStoreResult();
        }

        /// <summary>
        /// Status starts as None and the eight values that parse steps may skip start as NaN.
        /// TimeRel, the formatted strings, the quality fields and StoreResult are always set later
        /// or the constructor throws.
        /// </summary>
        private void Initialize()
        {
            this.Status = WRxxMeasurementStatus.None;
            ITestActual = float.NaN;
            ITest = float.NaN;
            R1_Unformatted = float.NaN;
            R2_Unformatted = float.NaN;
            R3_Unformatted = float.NaN;
            Temperature_1 = float.NaN;
            Temperature_2 = float.NaN;
            Temperature_3 = float.NaN;
        }

        /// <summary>
        /// The comparison is exact and case-sensitive, so "*r0" or "*R0x" throws.
        /// </summary>
        private void CheckInputParameter()
        {
            if (this.resultArray[0] != "*R0")
            {
                throw new ArgumentException("Invalid parameter");
            }
        }

        /// <summary>
        /// Only the text before the first space counts, so "2 abc" gives status 2. The integer is
        /// cast without a range check, so an unlisted number becomes an unnamed enum value.
        /// </summary>
        private void ParseStatus()
        {
            int measStatus;
            if (Int32.TryParse(this.resultArray[1].Split(' ')[0].Trim(), out measStatus))
            {
                this.Status = (WRxxMeasurementStatus)measStatus;
            }
            else
            {
                throw new ArgumentException("Failed to parse measurement status", "resultArray");
            }
        }

        /// <summary>
        /// Field 2 goes to ITestActual and field 3 to ITest. NumberStyles.Float accepts exponents
        /// such as "1.5E-3" but not thousands separators.
        /// </summary>
        private void ParseItestResults()
        {
            if (IsValid(this.resultArray[2]))
            {
                float iTestActual;
                if (float.TryParse(this.resultArray[2], NumberStyles.Float, CultureInfo.InvariantCulture, out iTestActual))
                {
                    this.ITestActual = iTestActual;
                }
                else
                {
                    throw new ArgumentException("Failed to parse actual itest value", "resultArray");
                }
            }

            if (IsValid(this.resultArray[3]))
            {
                float iTest;
                if (float.TryParse(this.resultArray[3], NumberStyles.Float, CultureInfo.InvariantCulture, out iTest))
                {
                    this.ITest = iTest;
                }
                else
                {
                    throw new ArgumentException("Failed to parse itest value", "resultArray");
                }
            }
        }

        /// <summary>
        /// Fields 4 to 6 map to R1 to R3. As with the other numeric fields, a missing value is
        /// skipped and bad text throws.
        /// </summary>
        private void ParseResistanceUnformatted()
        {
            if (IsValid(this.resultArray[4]))
            {
                float r1;
                if (float.TryParse(this.resultArray[4], NumberStyles.Float, CultureInfo.InvariantCulture, out r1))
                {
                    this.R1_Unformatted = r1;
                }
                else
                {
                    throw new ArgumentException("Failed to parse R1 value", "resultArray");
                }
            }

            if (IsValid(this.resultArray[5]))
            {
                float r2;
                if (float.TryParse(this.resultArray[5], NumberStyles.Float, CultureInfo.InvariantCulture, out r2))
                {
                    this.R2_Unformatted = r2;
                }
                else
                {
                    throw new ArgumentException("Failed to parse R2 value", "resultArray");
                }
            }

            if (IsValid(this.resultArray[6]))
            {
                float r3;
                if (float.TryParse(this.resultArray[6], NumberStyles.Float, CultureInfo.InvariantCulture, out r3))
                {
                    this.R3_Unformatted = r3;
                }
                else
                {
                    throw new ArgumentException("Filed to parse R3 value", "resultArray");
                }
            }
        }

        /// <summary>
        /// Fields 7 to 9 are copied verbatim, without any validity check.
        /// </summary>
        private void ParseResistnaceFormatted()
        {
            this.R1_Formatted = this.resultArray[7];
            this.R2_Formatted = this.resultArray[8];
            this.R3_Formatted = this.resultArray[9];
        }

        /// <summary>
        /// Fields 10 to 12 map to temperatures 1 to 3.
        /// </summary>
        private void ParseTemperatureValues()
        {
            if (IsValid(this.resultArray[10]))
            {
                float temp1;
                if (float.TryParse(this.resultArray[10], NumberStyles.Float, CultureInfo.InvariantCulture, out temp1))
                {
                    this.Temperature_1 = temp1;
                }
                else
                {
                    throw new ArgumentException("Failed to parse Temperature 1 value", "resultArray");
                }
            }

            if (IsValid(this.resultArray[11]))
            {
                float temp2;
                if (float.TryParse(this.resultArray[11], NumberStyles.Float, CultureInfo.InvariantCulture, out temp2))
                {
                    this.Temperature_2 = temp2;
                }
                else
                {
                    throw new ArgumentException("Failed to parse Temperature 2 value", "resultArray");
                }
            }

            if (IsValid(this.resultArray[12]))
            {
                float temp3;
                if (float.TryParse(this.resultArray[12], NumberStyles.Float, CultureInfo.InvariantCulture, out temp3))
                {
                    this.Temperature_3 = temp3;
                }
                else
                {
                    throw new ArgumentException("Failed to parse Temperature 3 value", "resultArray");
                }
            }
        }

        /// <summary>
        /// The whole status field is passed along with each of the quality fields 13 to 15.
        /// </summary>
        private void ParseQuality()
        {
            var dataStatus = this.resultArray[1];

            this.Quality_1 = GetQualityParamater(dataStatus, this.resultArray[13]);
            this.Quality_2 = GetQualityParamater(dataStatus, this.resultArray[14]);
            this.Quality_3 = GetQualityParamater(dataStatus, this.resultArray[15]);
        }

        /// <summary>
        /// Unlike the other numbers, this field has no IsValid check and uses float.Parse. An empty
        /// or non-numeric field therefore throws FormatException, while "NaN" parses to NaN.
        /// </summary>
        private void ParseTimeRel()
        {
            this.TimeRel = float.Parse(this.resultArray[16], CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// A field that fails to parse leaves 0 and so gives false. Any non-zero integer, such as
        /// "1" or "-1", gives true.
        /// </summary>
        private void ParseStoreResult()
        {
            int result = 0;
            Int32.TryParse(this.resultArray[17], NumberStyles.Integer, CultureInfo.InvariantCulture, out result);
            this.StoreResult = Convert.ToBoolean(result);
        }

        /// <summary>
        /// Matches by substring on the upper-cased text, checked in the order NONE, POOR, GOOD,
        /// FAIR, so "good" gives Good. NONE becomes Iton when the status field starts with "2".
        /// Text that matches no marker gives None.
        /// </summary>
        private static WRxxMeasurementQuality GetQualityParamater(string status, string quality)
        {
            var upperCase = quality.ToUpperInvariant();
            var qualityParameter = WRxxMeasurementQuality.None;
            if (upperCase.Contains(none))
            {
                if (status.StartsWith("2", StringComparison.Ordinal))
                {
                    qualityParameter = WRxxMeasurementQuality.Iton;
                }
                else
                {
                    qualityParameter = WRxxMeasurementQuality.None;
                }
            }
            else if (upperCase.Contains(poor))
            {
                qualityParameter = WRxxMeasurementQuality.Poor;
            }
            else if (upperCase.Contains(good))
            {
                qualityParameter = WRxxMeasurementQuality.Good;
            }
            else if (upperCase.Contains(fair))
            {
                qualityParameter = WRxxMeasurementQuality.Fair;
            }
            return qualityParameter;
        }

        /// <summary>
        /// "NaN", "-100.00", null and empty count as missing. Any other text is treated as a value
        /// to parse.
        /// </summary>
        private static bool IsValid(string args)
        {
            switch (args)
            {
                case "NaN":
                    return false;

                case "-100.00":
                    return false;

                case null:
                    return false;

                case "":
                    return false;

                default:
                    return true;
            }
        }
    }
}
