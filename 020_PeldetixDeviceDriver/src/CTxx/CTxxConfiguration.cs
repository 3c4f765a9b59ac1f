/*
 * Holds the settings of one CTxx measurement (a measure type, several string values and an
 * optional float array) and converts them to and from a comma-separated command string of
 * KEY=value items. ParseCommandString splits the text and offers every item to each typed
 * ParseItem overload, which acts only when the item starts with its key. ToCmdString writes the
 * non-empty values back in a fixed key order. Create parses onto a default-constructed object, so
 * keys missing from the text keep their constructor defaults.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Globalization;
using Peldetix.Device.Driver.Common;

namespace Peldetix.Device.Driver.CTxx
{

    /// <summary>
    /// Configuration wrapper for CTxx.
    /// </summary>
    public class CTxxConfiguration : ConfigurationBase, ICTxxConfiguration
    {
        /// <summary> measurement type. </summary>
        public enum eMeasureType { KP, KPTR, TR, TRM, TRPM, Exci, CAL };

        eMeasureType measuretype;
        string utest;
        string testmode;
        string testsetup;
        string ulimit;
        string ilimit;
        float[] actvalues;

        /// <summary>Constructor.</summary>
        public CTxxConfiguration()
        {
            // With these defaults ToCmdString yields T=Exci,M=S,X=X1-X2, because the empty strings
            // and the null array are left out.
            MeasureType = eMeasureType.Exci;
            testsetup = "X1-X2";
            testmode = "S";
            utest = "";
            ulimit = string.Empty;
            ilimit = string.Empty;
            actvalues = null;
        }

        /// <summary>Constructor for type parameter.</summary>
        /// <param name="type"> <see cref="eMeasureType"/></param>
        public CTxxConfiguration(eMeasureType type)
        {
            MeasureType = type;
            testsetup = "X1-X2";
            ulimit = string.Empty;
            ilimit = string.Empty;
            actvalues = null;
            // KP and KPTR leave UTest empty, while TR, TRM, TRPM and Exci preset 100V. For CAL no
            // case matches, so testmode and utest keep the field default null, and ToCmdString
            // then omits M= and U= as it does for empty values.
            switch (type)
            {
                case eMeasureType.KP:
                case eMeasureType.KPTR:
                    testmode = "S";
                    utest = "";
                    break;
                case eMeasureType.TR:
                case eMeasureType.TRM:
                case eMeasureType.TRPM:
                case eMeasureType.Exci:
                    testmode = "S";
                    UTest = "100V";
                    break;
            }

        }

        /// <summary>Measure type to use.</summary>
        public eMeasureType MeasureType{
            get{ return measuretype;}
            set{measuretype = value;}
        }
        /// <summary>Voltage.</summary>
        public string UTest {
            get { return utest; }
            set { utest = value; }
        }
        /// <summary>Measure setup.</summary>
        public string TestSetup {
            get { return testsetup; }
            set { testsetup = value; }
        }
 
        /// <summary>Measure mode.</summary>
        public string TestMode {
            get { return testmode; }
            set { testmode = value; }
        }
        /// <summary>Advanced check values.</summary>
        public float[] ACTValues
        {
            get { return actvalues; }
            set { actvalues = value; }
        }
        /// <summary>Voltage limit check.</summary>
        public string ULimit
        {
            get { return ulimit; }
            set { ulimit = value; }
        }
        /// <summary>Current limit check.</summary>
        public string ILimit
        {
            get { return ilimit; }
            set { ilimit = value; }
        }

        /// <summary>Creates a configuration from a command string.</summary>
        /// <param name="arg">Command string.</param>
		public static CTxxConfiguration Create(string arg)
		{
            // A partial command string overrides only the keys it contains; everything else stays
            // at Exci, X1-X2 and mode S.
            var config = new CTxxConfiguration();
			config.ParseCommandString(arg);
			return config;
		}

        /// <summary>Fills the configuration from the passed command string.</summary>
        /// <param name="arg">Command string.</param>
        public void ParseCommandString(string arg)
        {
            // Items are not trimmed, so a space after a comma stops the key prefix from matching
            // and that item is ignored. An empty string gives one empty item and changes nothing,
            // and a null string makes Split throw NullReferenceException.
            string[] commands = arg.Split(new char[] { ',' });
            foreach (string command in commands)
            {
                // Every item is tried against all keys, and an item that matches none is ignored.
                // A key given twice keeps its last value, and U= never matches a UL= item because
                // the second character differs.
                ParseItem(ref measuretype, "T=", command);
                ParseItem(ref utest, "U=", command);
                ParseItem(ref testmode, "M=", command);
                ParseItem(ref testsetup, "X=", command);
                ParseItem(ref ulimit, "UL=", command);
                ParseItem(ref ilimit, "IL=", command);
                ParseItem(ref actvalues, "ACT=", command);
            }
        }
        /// <summary>Returns the current configuration as command string.</summary>
        public string ToCmdString()
        {
            // Keys come out in the order T, U, M, X, UL, IL, ACT whatever the input order was;
            // each format ends with a comma, and the final one is trimmed below.
            var sb = new StringBuilder();
            Add(sb, "T={0},", measuretype.ToString());
            Add(sb, "U={0},", utest);
            Add(sb, "M={0},", testmode);
            Add(sb, "X={0},", TestSetup);
            Add(sb, "UL={0},", ulimit);
            Add(sb, "IL={0},", ilimit);

            Add(sb, "ACT={0},", ACTValues);
            return sb.ToString().TrimEnd(new char[] { ',' });
        }

        /// <summary>
        /// Joins the values with semicolons, so {1.5f, 2f} appends ACT=1.5;2, to the builder; a
        /// null or empty array appends nothing at all.
        /// </summary>
        static void Add(StringBuilder sb, string key, float[] ACTVals)
        {
            var sa = new StringBuilder();
            if (ACTVals != null && ACTVals.Length > 0)
            {
                var first = true;
                foreach (var v in ACTVals)
                {
                    if (first) first = false;
                    else sa.Append(";");
                    // Values use the invariant culture's number format. ParseItem for arrays uses
                    // float.Parse with the same culture, so the text round-trips under any current
                    // culture.
                    sa.Append(v.ToString(CultureInfo.InvariantCulture));

                }
                sb.AppendFormat(key, sa.ToString());
            }
        }
        static void Add(StringBuilder sb, string Key, string Val)
        {
            if (!string.IsNullOrEmpty(Val))
            {
                sb.AppendFormat(Key, Val);
            }
        }
        /// <summary>Parse double from command string.</summary>
        /// <param name="val">Value.</param>
        /// <param name="key">Prefix.</param>
        /// <param name="para">Command string.</param>
		public static void ParseItem(ref double val, string key, string para)
		{
			if(para.StartsWith(key))
			{
				// double.TryParse here uses the current culture, unlike the float array parser. On
				// failure TryParse has already set val to 0 before the exception is thrown.
				if(!double.TryParse(para.Replace(key, ""), out val))
					throw new ArgumentException(string.Format("ParseItem {0} {1}",key,para));
			}
		}
        /// <summary>CTxx Measurement type string.</summary>
        /// <param name="val"><see cref="eMeasureType"/>.</param>
        /// <param name="key">Prefix.</param>
        /// <param name="para">Command string Items.</param>
        public static void ParseItem(ref eMeasureType val, string key, string para)
        {
            if (para.StartsWith(key))
            {
                // Enum.TryParse is case-sensitive here and also accepts numeric text. On failure
                // it has already written KP, the default enum value, into val before the
                // ArgumentException is thrown.
                if (!Enum.TryParse(para.Replace(key, ""), out val))
                    throw new ArgumentException(string.Format("ParseItem {0} {1}", key, para));
            }
        }
        private static void ParseItem(ref float[] fvals, string key, string para)
        {
            if (para.StartsWith(key))
            {
                var el = para.Replace(key, "").Split(new char[] { ';' });
                var lf = new List<float>();
                try
                {
                    foreach (var e in el) { lf.Add(float.Parse(e, CultureInfo.InvariantCulture)); }
                    // The target is assigned only after every element has parsed, so a bad item
                    // such as ACT= with nothing after it leaves the previous array unchanged and
                    // surfaces as ArgumentException.
                    fvals = lf.ToArray();
                }
                catch
                {
                    throw new ArgumentException(string.Format("ParseItem {0} {1}", key, para));
                }
            }
        }

        /// <summary>Generic Command parser.</summary>
        /// <param name="val">Value target.</param>
        /// <param name="Key">Prefix.</param>
        /// <param name="para">Command string item.</param>
        public static void ParseItem(ref string val, string Key, string para)
		{
			if(para.StartsWith(Key))
			{
				val = para.Replace(Key, "");
			}
		}

        /// <summary>ToString()</summary>
        public override string ToString()
        {
            return ToCmdString();
        }
    }
}
