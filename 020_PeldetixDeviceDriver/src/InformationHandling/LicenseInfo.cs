/*
 * Parses a licence string into per-feature remaining counts and enabled flags. Create splits the
 * string on commas and each entry on colons, uses the second part, uppercased, as the feature name
 * and the third as its count, and ignores the first part. Example: "a:FIRMWARE:5,b:Heat:full" sets
 * FirmwareRemaining 5 and HeatRunTestRemaining 999, both flags true. Any parse failure is caught
 * and its message stored in Error, and the instance is still returned with the entries read before
 * the failure.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace Peldetix.Device.Driver.InformationHandling
{
    public sealed class LicenseInfo : ILicenseInfo
    {
        #region Constants
        private const string FIRMWARE = "FIRMWARE";
        private const string TOOLBOX = "TOOLBOX";
        private const string ATOS = "ATOS";
        private const string SEQUENCE = "SEQUENCE";
        private const string HEAT ="HEAT";
        private const string FULL = "FULL";
        #endregion

        #region .ctor
        private LicenseInfo()
        {
        }
        #endregion

        #region Public Methods
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public static ILicenseInfo Create(string licenceString)
        {
            var instance = new LicenseInfo();
            try
            {
                var licenceSplit = licenceString.Split(',');
                foreach (var item in licenceSplit)
                {
                    var keyAndValue = item.Split(':');
                    // Names are matched by substring in the order below, so a name holding both
                    // FIRMWARE and HEAT sets only the firmware fields; names that match nothing
                    // are skipped.
                    var key = keyAndValue[1].ToUpperInvariant();
                    var value = keyAndValue[2];
                    if (key.Contains(FIRMWARE))
                    {
                        instance.FirmwareRemaining = GetInt(keyAndValue[2]);
                        // A flag is true only for a count above zero; 0 or a negative count leaves
                        // it false.
                        instance.Fimware = instance.FirmwareRemaining > 0;
                    }
                    else if (key.Contains(TOOLBOX))
                    {
                        instance.RemoteRemaining = GetInt(value);
                        instance.RemoteToolbox = instance.RemoteRemaining > 0;
                    }
                    else if (key.Contains(ATOS))
                    {
                        instance.AtosRemaining = GetInt(value);
                        instance.Atos = instance.AtosRemaining > 0;
                        // ATOS and SEQUENCE share one counter: either entry writes both pairs, so
                        // with both present the later one in the string wins.
                        instance.SequenceRemaining = instance.AtosRemaining;
                        instance.Sequence = instance.Atos;
                    }
                    else if (key.Contains(SEQUENCE))
                    {
                        instance.SequenceRemaining = GetInt(value);
                        instance.Sequence = instance.SequenceRemaining > 0;
                        instance.AtosRemaining = instance.SequenceRemaining;
                        instance.Atos = instance.Sequence;
                    }
                    else if (key.Contains(HEAT))
                    {
                        instance.HeatRunTestRemaining = GetInt(value);
                        instance.HeatRunTest = instance.HeatRunTestRemaining > 0;
                    }
                }
            }
            catch (Exception e)
            {
                // Reached for a null string (NullReferenceException), an entry with fewer than
                // three parts (IndexOutOfRangeException) or a count that is not a number
                // (FormatException).
                instance.Error = e.Message;
                return instance;
            }
            return instance;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Null means the string had no matching entry; RemoteRemaining is a plain int and is 0 in
        /// that case.
        /// </summary>
        public bool? Fimware { get; private set; }

        public int? FirmwareRemaining { get; private set; }

        public bool? HeatRunTest { get; private set; }

        public int? HeatRunTestRemaining { get; private set; }

        public bool? RemoteToolbox { get; private set; }

        public int RemoteRemaining { get; private set; }

        public bool? Atos { get; private set; }

        public int? AtosRemaining { get; private set; }

        public bool? Sequence { get; private set; }

        public int? SequenceRemaining { get; private set; }

        public string Error { get; private set; }

        /// <summary>
        /// Examples: "full" or "FULL" gives 999, "12" gives 12, " 7" parses because
        /// NumberStyles.Integer allows surrounding white space, and "abc" throws FormatException,
        /// which Create catches.
        /// </summary>
        private static int GetInt(string arg)
        {
            if (arg.Equals(FULL, StringComparison.OrdinalIgnoreCase))
            {
                return 999;
            }
            return int.Parse(arg, NumberStyles.Integer, CultureInfo.InvariantCulture);
        }
        #endregion
    }
}
