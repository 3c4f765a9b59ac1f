/*
 * Holds the winding, vector-group, test-voltage and tap settings of a transformer-ratio test for
 * up to three windings: primary, secondary and tertiary. An object comes from one of three places.
 * The parameterless constructor fills defaults. The five-argument constructor starts from those
 * defaults and overrides the primary and secondary description. Create parses a comma-separated
 * configuration string. The delta symbol in winding systems is turned into 'D' only on the
 * constructor path.
 */
namespace Peldetix.Device.Driver.TR
{
    using System;

    using Device.Driver.Common;

    public class TRConfiguration : ConfigurationBase, ITRConfiguration
    {
        /// <summary>
        /// Defaults are standard "IEC", empty winding systems, "?" vector groups, test voltage "A",
        /// and one tap per side starting at "0". The empty WindingSystemTertiary keeps
        /// GetConfigurationString from writing the tertiary part.
        /// </summary>
        public TRConfiguration()
        {
            this.Standard = "IEC";
            this.WindingSystemPrimary = "";
            this.WindingSystemSecondary = "";
            this.VectorGroupSecondary = "?";
            this.TestVoltageSecondary = "A";
            this.PrimaryTapsCount = 1;
            this.FirstTapPrimary = "0";
            this.SecondaryTapsCount = 1;
            this.FirstTapSecondary = "0";
            this.WindingSystemTertiary = "";
            this.VectorGroupTertiary = "?";
            this.TestVoltageTertiary = "A";
            this.TertiaryTapsCount = 1;
            this.FirstTapTertiary = "0";
        }

        /// <summary>
        /// Chains to the default constructor first, so tap counts, first taps and all tertiary
        /// values keep their defaults. A null or empty standard keeps "IEC".
        /// </summary>
        public TRConfiguration(string standard, string windingSystemPrimary, string windingSystemSecondary, string vectorGroupSecondary, string testVoltageSecondary)
            : this()
        {
            if (!string.IsNullOrEmpty(standard))
            {
                this.Standard = standard;
            }

            this.WindingSystemPrimary = CorrectDelta(windingSystemPrimary);
            this.WindingSystemSecondary = CorrectDelta(windingSystemSecondary);
            this.VectorGroupSecondary = vectorGroupSecondary;
            this.TestVoltageSecondary = testVoltageSecondary;
        }

        /// <summary>
        /// Element 0 of the split string is not read. Elements 1 to 8 fill the primary and
        /// secondary fields. Elements 9 to 13 fill the tertiary fields only when the string has
        /// exactly 14 elements; any other length keeps the tertiary defaults. Standard is taken as
        /// passed, even when null or empty. Tap counts go through Convert.ToInt32, which throws
        /// FormatException on non-numeric text.
        /// </summary>
        public static TRConfiguration Create(string standard, string configurationString)
        {
            var cfg = new TRConfiguration();
            cfg.Standard = standard;

            var array = configurationString.Split(',');
            if (array.Length < 8)
            {
                throw new ArgumentOutOfRangeException("configurationString");
            }

            cfg.WindingSystemPrimary = array[1];
            cfg.WindingSystemSecondary = array[2];
            cfg.VectorGroupSecondary = array[3];
            cfg.TestVoltageSecondary = array[4];
            cfg.PrimaryTapsCount = Convert.ToInt32(array[5]);
            cfg.FirstTapPrimary = array[6];
            cfg.SecondaryTapsCount = Convert.ToInt32(array[7]);
            cfg.FirstTapSecondary = array[8];
            if (array.Length == 14)
            {
                cfg.WindingSystemTertiary = array[9];
                cfg.VectorGroupTertiary = array[10];
                cfg.TestVoltageTertiary = array[11];
                cfg.TertiaryTapsCount = Convert.ToInt32(array[12]);
                cfg.FirstTapTertiary = array[13];
            }
            return cfg;
        }

        /// <summary>
        /// Replaces every '∆' with the letter 'D', so "∆yn" becomes "Dyn". Strings without the
        /// symbol are returned unchanged.
        /// </summary>
        private static string CorrectDelta(string windingSystem)
        {
            if(windingSystem.Contains("∆"))
            {
                return windingSystem.Replace('∆', 'D');
            }
            return windingSystem;
        }

        public string Standard { get; set; }
        public string WindingSystemPrimary { get; set; }
        public string WindingSystemSecondary { get; set; }
        public string VectorGroupSecondary { get; set; }
        public string TestVoltageSecondary { get; set; }
        public int PrimaryTapsCount { get; set; }
        public string FirstTapPrimary { get; set; }
        public int SecondaryTapsCount { get; set; }
        public string WindingSystemTertiary { get; set; }
        public string FirstTapSecondary { get; set; }
        public string VectorGroupTertiary { get; set; }
        public string TestVoltageTertiary { get; set; }
        public int TertiaryTapsCount { get; set; }
        public string FirstTapTertiary { get; set; }

    }
}
