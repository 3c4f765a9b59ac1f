#define CODE_ANALYSIS

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Xml.Linq;
using Peldetix.Device.Driver.InformationHandling;

namespace Peldetix.Device.Driver.Helpers
{
    /// <summary>
    /// Converter for current profiles from TR3 device to XML-format
    /// </summary>
    public class DataToXmlConverter
    {
        #region Fields

        /// <summary>
        ///   List of types from device
        /// </summary>
        private readonly IList<string> types;

        /// <summary>
        ///   List of references from device
        /// </summary>
        private readonly IList<string> references;

        /// <summary>
        ///   List of generalInfos from device
        /// </summary>
        private readonly IList<string> generalInfos;

        /// <summary>
        ///   List of additionals from device
        /// </summary>
        private readonly IList<string> additionals;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="DataToXmlConverter"/> class.
        /// </summary>
        /// <param name="types">The types.</param>
        /// <param name="references">The references.</param>
        /// <param name="generalInfos">The general infos.</param>
        /// <param name="additionals">The additionals.</param>
        /// <exception cref="System.ArgumentNullException">
        /// references;'references' cannot be null
        /// or
        /// generalInfos;'generalInfos' cannot be null
        /// or
        /// additionals;'additionals' cannot be null
        /// </exception>
        /// <exception cref="Peldetix.Device.Driver.InformationHandling.DriverException">Invalid record count in one or more arguments</exception>
        public DataToXmlConverter(ReadOnlyCollection<string> types, ReadOnlyCollection<string> references, ReadOnlyCollection<string> generalInfos, ReadOnlyCollection<string> additionals)
        {
            this.types = types;
            this.references = references;
            this.generalInfos = generalInfos;
            this.additionals = additionals;

            // With null types, RecordCount stays 0, and the count check below then fails for any
            // non-empty list.
            if (types != null) RecordCount = types.Count;

            if (references == null)
            {
                throw new ArgumentNullException("references", "'references' cannot be null");
            }

            if (generalInfos == null)
            {
                throw new ArgumentNullException("generalInfos", "'generalInfos' cannot be null");
            }

            if (additionals == null)
            {
                throw new ArgumentNullException("additionals", "'additionals' cannot be null");
            }

            // All four lists must have the same count, since each profile index is looked up in
            // every dictionary.
            if (references.Count != RecordCount || generalInfos.Count != RecordCount || additionals.Count != RecordCount)
            {
                throw new DriverException("Invalid record count in one or more arguments");
            }

            Names = new Dictionary<int, string>();

            AddInfoTrafoTypes = new Dictionary<int, string>();
            AddInfoTrafoSNs = new Dictionary<int, string>();
            AddInfoTrafoLocations = new Dictionary<int, string>();
            AddInfoTrafoRemarks = new Dictionary<int, string>();
            AddInfoTrafoRatings = new Dictionary<int, string>();
            AddInfoTrafoManufacturers = new Dictionary<int, string>();
            WRTCRefs = new Dictionary<int, string>();

            Stds = new Dictionary<int, string>();
            GPSLocations = new Dictionary<int, string>();
            Guids = new Dictionary<int, string>();
            GuidsProfile = new Dictionary<int, int>();

            Creators = new Dictionary<int, string>();
            Owners = new Dictionary<int, string>();
            Caption2s = new Dictionary<int, string>();
            Standard = new Dictionary<int, int>();

            Operators = new Dictionary<int, string>();
            Prims = new Dictionary<int, KeyValuePair<int, string>>();
            Secs = new Dictionary<int, KeyValuePair<int, string>>();
            VectorGroups = new Dictionary<int, string>();
            TrasnformerDescriptions = new Dictionary<int, string>();
            TransformerVoltage = new Dictionary<int, string>();
            TransformerVoltageNom = new Dictionary<int, float>();
            TapsCount = new Dictionary<int, int>();
            FirstTap = new Dictionary<int, int>();
            Date = new Dictionary<int, DateTime>();

            RefType = new Dictionary<int, string>();
            TRatio = new Dictionary<int, string>();
            VRatio = new Dictionary<int, string>();
            PrimVolt = new Dictionary<int, double>();
            SecVolt = new Dictionary<int, double>();
            TapType = new Dictionary<int, string>();
            RefTap = new Dictionary<int, int>();
            relStepVolt1 = new Dictionary<int, double>();
            relStepVolt2 = new Dictionary<int, double>();
            TapChRange2Low = new Dictionary<int, int>();
            TapChRange2High = new Dictionary<int, int>();

            TapOffsetSec = new Dictionary<int, int>();
            TapOffsetTert = new Dictionary<int, int>();

            Tertiary = new Dictionary<int, bool>();
            TrafoWithST = new Dictionary<int, bool>();

            // Parsing runs last because every dictionary must exist first.
            ParseData();
        }

        #endregion

        #region Properties && Indexer

        /// <summary>
        /// Gets number of profile records
        /// </summary>
        public int RecordCount { get; private set; }

        /// <summary>
        /// Gets names of profile records
        /// </summary>
        public Dictionary<int, string> Names { get; private set; }

        /// <summary>
        /// Gets additional trafo types of profile records
        /// </summary>
        public Dictionary<int, string> AddInfoTrafoTypes { get; private set; }

        /// <summary>
        /// Gets additional trafo serial number of profile records
        /// </summary>
        public Dictionary<int, string> AddInfoTrafoSNs { get; private set; }

        /// <summary>
        /// Gets additional trafo locations of profile records
        /// </summary>
        public Dictionary<int, string> AddInfoTrafoLocations { get; private set; }

        /// <summary>
        /// Gets additional trafo remarks of profile records
        /// </summary>
        public Dictionary<int, string> AddInfoTrafoRemarks { get; private set; }

        /// <summary>
        /// Gets additional trafo ratings of profile records
        /// </summary>
        public Dictionary<int, string> AddInfoTrafoRatings { get; private set; }

        /// <summary>
        /// Gets additional trafo manufacturers of profile records
        /// </summary>
        public Dictionary<int, string> AddInfoTrafoManufacturers { get; private set; }

        /// <summary>
        /// Gets WRTCRefs of profile records
        /// </summary>
        public Dictionary<int, string> WRTCRefs { get; private set; }

        /// <summary>
        /// Gets stds of profile records
        /// </summary>
        public Dictionary<int, string> Stds { get; private set; }

        /// <summary>
        /// Gets GPS location of profile records
        /// </summary>
        public Dictionary<int, string> GPSLocations { get; private set; }

        /// <summary>
        /// Gets guids of profile records
        /// </summary>
        public Dictionary<int, string> Guids { get; private set; }

        /// <summary>
        /// Gets guid of profile records
        /// </summary>
        public Dictionary<int, int> GuidsProfile { get; private set; }

        /// <summary>
        /// Gets creators of profile records
        /// </summary>
        public Dictionary<int, string> Creators { get; private set; }

        /// <summary>
        /// Gets owners of profile records
        /// </summary>
        public Dictionary<int, string> Owners { get; private set; }

        /// <summary>
        /// Gets caption2 of profile records
        /// </summary>
        public Dictionary<int, string> Caption2s { get; private set; }

        /// <summary>
        /// Gets generalInfos of profile records
        /// </summary>
        public Dictionary<int, int> Standard { get; private set; }

        /// <summary>
        /// Gets operators of profile records
        /// </summary>
        public Dictionary<int, string> Operators { get; private set; }

        /// <summary>
        /// Gets primary descriptions of profile records
        /// </summary>
        public Dictionary<int, KeyValuePair<int, string>> Prims { get; private set; }

        /// <summary>
        /// Gets secondary descriptions of profile records
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        public Dictionary<int, KeyValuePair<int, string>> Secs { get; private set; }

        /// <summary>
        /// Gets vector groups of profile records
        /// </summary>
        public Dictionary<int, string> VectorGroups { get; private set; }

        /// <summary>
        /// Gets transformer descriptions of profile records
        /// </summary>
        public Dictionary<int, string> TrasnformerDescriptions { get; private set; }

        /// <summary>
        /// Gets transformer voltage of profile records
        /// </summary>
        public Dictionary<int, string> TransformerVoltage { get; private set; }

        /// <summary>
        /// Gets transformer voltage nom of profile records
        /// </summary>
        public Dictionary<int, float> TransformerVoltageNom { get; private set; }

        /// <summary>
        /// Gets taps count of profile records
        /// </summary>
        public Dictionary<int, int> TapsCount { get; private set; }

        /// <summary>
        /// Gets first tap of profile records
        /// </summary>
        public Dictionary<int, int> FirstTap { get; private set; }

        /// <summary>
        /// Gets dates of profile records
        /// </summary>
        public Dictionary<int, DateTime> Date { get; private set; }

        /// <summary>
        /// Gets refType of profile records
        /// </summary>
        public Dictionary<int, string> RefType { get; private set; }

        /// <summary>
        /// Gets TRatio of profile records
        /// </summary>
        public Dictionary<int, string> TRatio { get; private set; }

        /// <summary>
        /// Gets VRatio of profile records
        /// </summary>
        public Dictionary<int, string> VRatio { get; private set; }

        /// <summary>
        /// Gets prim_volt of profile records
        /// </summary>
        public Dictionary<int, double> PrimVolt { get; private set; }

        /// <summary>
        /// Gets sec_volt of profile records
        /// </summary>
        public Dictionary<int, double> SecVolt { get; private set; }

        /// <summary>
        /// Gets taptype of profile records
        /// </summary>
        public Dictionary<int, string> TapType { get; private set; }

        /// <summary>
        /// Gets reftap of profile records
        /// </summary>
        public Dictionary<int, int> RefTap { get; private set; }

        /// <summary>
        /// Gets rel_step_volt1 of profile records
        /// </summary>
        public Dictionary<int, double> relStepVolt1 { get; private set; }

        /// <summary>
        /// Gets rel_step_volt2 of profile records
        /// </summary>
        public Dictionary<int, double> relStepVolt2 { get; private set; }

        /// <summary>
        /// Gets lower limit of the tap changer range of profile records
        /// </summary>
        public Dictionary<int, int> TapChRange2Low { get; private set; }

        /// <summary>
        /// Gets upper limit of the tap changer range of profile records
        /// </summary>
        public Dictionary<int, int> TapChRange2High { get; private set; }

        /// <summary>
        /// Gets secondary tap offset of profile records
        /// </summary>
        public Dictionary<int, int> TapOffsetSec { get; private set; }

        /// <summary>
        /// Gets tertiary tap offset of profile records
        /// </summary>
        public Dictionary<int, int> TapOffsetTert { get; private set; }

        /// <summary>
        /// If true, the corresponding profile is the tertiary-Winding
        /// </summary>
        public Dictionary<int, bool> Tertiary { get; private set; }

        /// <summary>
        /// If true, the corresponding profile is with sec and tert winding
        /// </summary>
        public Dictionary<int, bool> TrafoWithST { get; private set; }

        /// <summary>
        /// Gets or sets the current result collection.
        /// </summary>
        /// <value>
        /// The current result collection.
        /// </value>
        public ICollection<string> CurrentResultCollection { get; set; }

        #endregion

        ///<summary>
        ///  Writes all profile records to an xml string
        ///</summary>
        ///<param name = "id">Can be specified to limit the xml to contain a specific profile only.</param>
        ///<returns>String containing xml</returns>
        public string ProfileCollectionXml(int id = int.MinValue)
        {
            int from, to;
            // int.MinValue means all records. Otherwise only that single index is written.
            if (id == int.MinValue)
            {
                from = 0;
                to = RecordCount - 1;
            }
            else
            {
                from = to = id;
            }

            XDocument doc = new XDocument(new XDeclaration("1.0", "utf-8", "yes"));
            XElement structure = new XElement("Structure");
            for (int index = from; index <= to; index++)
            {
                XEProfiles(structure, index, false);
            }

            doc.Add(structure);
            return doc.ToString();
        }

        /// <summary>
        /// Creates new Guid
        /// </summary>
        /// <returns>Returns a random 8-digit hexadecimal id</returns>
        public static int NewGuid()
        {
            // A new Random per call is time-seeded, so calls in quick succession can return the
            // same value. The range keeps the result at 8 hex digits.
            Random random = new Random();
            return random.Next(0x10000000, int.MaxValue); // uuid ist 8stellig
        }

        ///<summary>
        ///  Gets the TrafoCheckXML.
        ///</summary>
        ///<param name = "index">index.</param>
        ///<returns>String with XML format</returns>
        public string GetTrafoCheckXML(int index)
        {
            XDocument doc = new XDocument(new XDeclaration("1.0", "utf-8", "yes"));
            XElement structure = new XElement("Structure");

            // Dates at or before 2000-01-01 00:00:01 produce an empty Structure with no
            // TrafoCheck.
            if (this.Date[index] > new DateTime(2000, 1, 1, 0, 0, 1))
            {
                XElement trafocheck = new XElement("TrafoCheck");
                trafocheck.Add(new XElement("TrafoCheckId", this.Date[index].ToString(CultureInfo.InvariantCulture)));
                trafocheck.Add(new XElement("Date", this.Date[index].ToString(CultureInfo.InvariantCulture)));

                structure.Add(trafocheck);
            }

            doc.Add(structure);
            return doc.ToString();
        }

        /// <summary>
        /// Gets the T rheader XML.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="deviceName">Name of the device.</param>
        /// <param name="serial">The serial.</param>
        /// <returns></returns>
        public string GetHeaderXML(int index, string deviceName, string serial)
        {
            XDocument doc = new XDocument(new XDeclaration("1.0", "utf-8", "yes"));
            XElement structure = new XElement("Structure");

            if (this.Date[index] > new DateTime(2000, 1, 1, 0, 0, 1))
            {
                XElement header = new XElement("TRHeader");
                header.Add(new XElement("DeviceName", deviceName));
                header.Add(new XElement("DeviceSerial", serial));
                header.Add(new XElement("OperatorFirstName", this.Operators[index]));
                header.Add(new XElement("OperatorSurName", string.Empty));
                header.Add(new XElement("TrafoCheckId", this.Date[index].ToString(CultureInfo.InvariantCulture)));

                structure.Add(header);
            }

            doc.Add(structure);
            return doc.ToString();
        }

        /// <summary>
        /// Generates the XML data to be exported.
        /// </summary>
        /// <param name="profileId">The profile identifier.</param>
        /// <param name="SerialNumber">The serial number.</param>
        /// <returns>
        /// Xml document
        /// </returns>
        public string GenerateExportXmlData(string profileId, string SerialNumber)
        {       
            // profileId must be a plain integer string; parsing throws otherwise.
            int profileIndex = int.Parse(profileId, CultureInfo.InvariantCulture);

            string temp;
            XDocument doc = DriverHelper.PeldetixXDocument;
            doc.Add(DriverHelper.PeldetixXDocumentRootElement);
            // The order of the sections follows table dependencies: windings before taps and
            // vector groups, the header before results that reference its HeaderId.
            XEProfiles(doc.Root, profileIndex, true);
            XEWindingSystem(doc.Root, profileIndex);
            XEVectorGroup(doc.Root, profileIndex);
            XESetupTaps(doc.Root, profileIndex);
            XETrafoCheck(doc.Root, profileIndex);
            XETRHeader(doc.Root, profileIndex, SerialNumber);
            XETRResults(doc.Root, profileIndex);
            temp = doc.ToString();


            return temp;
        }

        /// <summary>
        /// Parses the raw data into dictionaries.
        /// </summary>
        private void ParseData()
        {
            // Order matters: ParseAdditionals reads Date and TrasnformerDescriptions, which the
            // earlier calls fill. Duplicate indices throw on Dictionary.Add.
            ParseTypes();
            ParseGeneralInfos();
            ParseReferences();
            ParseAdditionals();
        }

        /// <summary>
        /// Stores the list of types to appropriate dictionaries.
        /// </summary>
        private void ParseTypes()
        {
            foreach (var item in types)
            {
                // Field 1 of each record is the profile index that keys every dictionary. An
                // unparsable index becomes -1.
                int index = GetItemIndex(item);
                string[] splitedStrings = item.Trim().Split(DriverHelper.StringSeparatorComma);

                string transformerDescription = CleanString(splitedStrings[2]);
                this.TrasnformerDescriptions.Add(index, transformerDescription);

                string prim = GetPrimaryDescription(splitedStrings[2]);
                this.Prims.Add(index, new KeyValuePair<int, string>(0, prim));//pos sollte je nach profile prim od sec gen sein

                string sec = GetSecondaryDescription(splitedStrings[2]);
                this.Secs.Add(index, new KeyValuePair<int, string>(1, sec));

                string group = GetVectorGroup(splitedStrings[2]);
                this.VectorGroups.Add(index, group);

                string voltage;
                float volt;
                // Only the listed test voltages have a nominal value. "Ext" and anything else keep
                // 0, and anything else is labelled "Auto".
                switch (splitedStrings[3].Trim())
                {
                    case "1":
                        voltage = "1V";
                        volt = 1.0f;
                        break;
                    case "10":
                        voltage = "10V";
                        volt = 10.0f;
                        break;
                    case "40":
                        voltage = "40V";
                        volt = 40.0f;
                        break;
                    case "100":
                        voltage = "100V";
                        volt = 100.0f;
                        break;
                    case "Ext":
                        voltage = "Ext";
                        volt = 0.0f;
                        break;
                    default:
                        voltage = "Auto";
                        volt = 0.0f;
                        break;
                }

                this.TransformerVoltage.Add(index, voltage);
                this.TransformerVoltageNom.Add(index, volt);

                this.TapsCount.Add(index, int.Parse(splitedStrings[4], CultureInfo.InvariantCulture));
                this.FirstTap.Add(index, int.Parse(splitedStrings[5], CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Stores the list of general infos to appropriate dictionaries.
        /// </summary>
        private void ParseGeneralInfos()
        {
            foreach (var item in generalInfos)
            {
                int index = GetItemIndex(item);
                string[] splitedStrings = item.Trim().Split(DriverHelper.StringSeparatorComma);

                DateTime temp = GetProfileDate(splitedStrings[3], splitedStrings[4]);
                this.Date.Add(index, temp);

                // Any value other than "1" or "2" maps to standard 0.
                switch (splitedStrings[5])
                {
                    case "1":
                        this.Standard.Add(index, 1);
                        break;
                    case "2":
                        this.Standard.Add(index, 2);
                        break;
                    default:
                        this.Standard.Add(index, 0);
                        break;
                }
            }
        }

        /// <summary>
        /// Stores the list of references to appropriate dictionaries.
        /// </summary>
        private void ParseReferences()
        {
            foreach (var item in references)
            {
                int index = GetItemIndex(item);
                string[] splitedStrings = item.Trim().Split(DriverHelper.StringSeparatorComma);

                this.RefType.Add(index, splitedStrings[2]);
                this.TRatio.Add(index, splitedStrings[3]);
                this.VRatio.Add(index, splitedStrings[4]);
                // The device value is multiplied by 1000 before storing, so the dictionary holds
                // 1000 times the field value. Example: 20 becomes 20000.
                this.PrimVolt.Add(index, (float.Parse(splitedStrings[5], CultureInfo.InvariantCulture) * 1000.0f));
                this.SecVolt.Add(index, (float.Parse(splitedStrings[6], CultureInfo.InvariantCulture) * 1000.0f));

                this.TapType.Add(index, splitedStrings[7]);
                this.RefTap.Add(index, int.Parse(splitedStrings[8], CultureInfo.InvariantCulture));

                this.relStepVolt1.Add(index, float.Parse(splitedStrings[9], CultureInfo.InvariantCulture));
                // relStepVolt2 comes from field 12, after the range fields 10 and 11.
                this.relStepVolt2.Add(index, float.Parse(splitedStrings[12], CultureInfo.InvariantCulture));

                this.TapChRange2Low.Add(index, int.Parse(splitedStrings[10], CultureInfo.InvariantCulture));
                this.TapChRange2High.Add(index, int.Parse(splitedStrings[11], CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Stores the list of additionals to appropriate dictionaries.
        /// </summary>
        private void ParseAdditionals()
        {
            foreach (var item in additionals)
            {
                int idx = GetItemIndex(item);
                string[] splitedStrings = item.Trim().Split(DriverHelper.StringSeparatorComma);

                string additionalInfoTrafoType = CleanString(splitedStrings[2]);
                // Relies on ParseGeneralInfos and ParseTypes having filled Date and
                // TrasnformerDescriptions for this index, which is why ParseData keeps that order.
                this.Names.Add(idx, string.IsNullOrEmpty(additionalInfoTrafoType)
                                        ? "Import " + Date[idx].ToShortDateString() + " " + TrasnformerDescriptions[idx]
                                        : additionalInfoTrafoType);
                this.AddInfoTrafoTypes.Add(idx, additionalInfoTrafoType);

                string additionalInfoTrafoSN = CleanString(splitedStrings[3]);
                this.AddInfoTrafoSNs.Add(idx, additionalInfoTrafoSN);

                string temp = CleanString(splitedStrings[4]);
                // An "@" field encodes the profile guid as hex in characters 1-8, the tap order in
                // character 9 and the tap offset in character 10, stored as (character - 64), so
                // 'A' gives 1. Any other text is treated as a plain operator name.
                if (temp.StartsWith("@", StringComparison.Ordinal))
                {
                    // PadRight(8) still leaves only 8 characters, so Substring(1, 8) throws when
                    // the field is shorter than 9 characters. Convert.ToInt32 throws on non-hex
                    // text.
                    string temp2 = temp.PadRight(8).Substring(1, 8);
                    this.GuidsProfile.Add(idx, Convert.ToInt32(temp2, 16));

                    char taporder;
                    int tapoffset;
                    // The order and offset characters are read only when both exist, so the length
                    // must be at least 11.
                    if (temp.Length > 10)
                    {
                        taporder = temp[9];
                        tapoffset = temp[10] - 64;
                    }
                    else
                    {
                        taporder = ' ';
                        tapoffset = 0;
                    }

                    // 'S' puts the offset on the tertiary filler. 'T' puts it on the secondary
                    // filler and marks the profile as the tertiary winding. Any nonzero offset
                    // means the transformer has both secondary and tertiary windings.
                    if (taporder == 'S')
                    {
                        this.TapOffsetSec.Add(idx, 0);
                        this.TapOffsetTert.Add(idx, tapoffset);
                        this.Tertiary.Add(idx, false);
                        this.TrafoWithST.Add(idx, tapoffset != 0);
                    }
                    else if (taporder == 'T')
                    {
                        this.TapOffsetSec.Add(idx, tapoffset);
                        this.TapOffsetTert.Add(idx, 0);
                        this.Tertiary.Add(idx, true);
                        this.TrafoWithST.Add(idx, tapoffset != 0);
                    }
                    else
                    {
                        this.TapOffsetSec.Add(idx, 0);
                        this.TapOffsetTert.Add(idx, 0);
                        this.Tertiary.Add(idx, false);
                        this.TrafoWithST.Add(idx, false);
                    }
                }
                else
                {
                    this.TapOffsetSec.Add(idx, 0);
                    this.TapOffsetTert.Add(idx, 0);
                    this.Tertiary.Add(idx, false);
                    this.TrafoWithST.Add(idx, false);
                }

                // Operators keeps the raw cleaned field, including the "@" form. XETrafoCheck uses
                // that prefix to decide whether to emit a name.
                this.Operators.Add(idx, temp);

                string additionalInfoTrafoLocation = CleanString(splitedStrings[5]);
                this.AddInfoTrafoLocations.Add(idx, additionalInfoTrafoLocation);

                string additionalInfoTrafoRemark = CleanString(splitedStrings[6]);
                this.AddInfoTrafoRemarks.Add(idx, additionalInfoTrafoRemark);

                Guids.Add(idx, idx.ToString());
            }
        }

        #region Helper Functions

        /// <summary>
        /// Gets the index of the item.
        /// </summary>
        /// <param name="arg">The arg.</param>
        /// <returns></returns>
        private static int GetItemIndex(string arg)
        {
            string[] splitedStrings = arg.Trim().Split(DriverHelper.StringSeparatorComma);
            int index = -1;
            // On failure TryParse sets index to 0, not -1, so a bad index silently maps to profile
            // 0.
            int.TryParse(splitedStrings[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out index);
            return index;
        }

        /// <summary>
        /// Cleans the string.
        /// </summary>
        /// <param name="str">The STR.</param>
        /// <returns></returns>
        private static string CleanString(string str)
        {
            return str.Replace('"', ' ').Trim();
        }

        /// <summary>
        /// Gets the primary description.
        /// </summary>
        /// <param name="arg">The arg.</param>
        /// <returns></returns>
        private static string GetPrimaryDescription(string arg)
        {
            string[] splitedStrings = arg.Split(new[] { ':' });
            return CleanString(splitedStrings[0]);
        }

        /// <summary>
        /// Gets the secondary description.
        /// </summary>
        /// <param name="arg">The arg.</param>
        /// <returns></returns>
        private static string GetSecondaryDescription(string arg)
        {
            string[] splitedStrings = arg.Split(new[] { ':' });
            // Expects "prim:sec-group"; text without ':' throws. The secondary description is the
            // part between ':' and '-'.
            string[] splitedStrings2 = splitedStrings[1].Split(new[] { '-' });
            return CleanString(splitedStrings2[0]);
        }

        /// <summary>
        /// Gets the vector group.
        /// </summary>
        /// <param name="arg">The arg.</param>
        /// <returns></returns>
        private static string GetVectorGroup(string arg)
        {
            // The vector group is the text after the first '-'; there must be at least one '-'.
            string[] splitedStrings = arg.Split(new[] { '-' });
            return CleanString(splitedStrings[1]);
        }

        /// <summary>
        /// Gets the profile date.
        /// </summary>
        /// <param name="date">The date.</param>
        /// <param name="time">The time.</param>
        /// <returns></returns>
        private static DateTime GetProfileDate(string date, string time)
        {
            // The date has the form ddmmyy with the year taken as 20yy, and the time has the form
            // hhmm. Example: "150323" and "0930" give 15.03.2023 09:30.
            int day = int.Parse(date.Substring(0, 2), CultureInfo.InvariantCulture);
            int month = int.Parse(date.Substring(2, 2), CultureInfo.InvariantCulture);
            int year = int.Parse("20" + date.Substring(4), CultureInfo.InvariantCulture);

            int hour = int.Parse(time.Substring(0, 2), CultureInfo.InvariantCulture);
            int minute = int.Parse(time.Substring(2), CultureInfo.InvariantCulture);
            return new DateTime(year, month, day, hour, minute, 0);
        }

        #endregion

        #region XEProfiles
        /// <summary>
        /// Creates an xml element for profile raw data
        /// </summary>
        /// <param name="structure">XML-Value from device</param>
        /// <param name="ProfilId">ID of the current profile</param>
        /// <param name="UseExport">if export is used, the stored profile guid is written as Guid instead of the profile id
        ///                         and no separate GuidProfile element is added.</param>
        private void XEProfiles(XElement structure, int ProfilId, bool UseExport)
        {
            XElement profile = new XElement("Profiles");
            profile.Add(new XElement("ProfilId", ProfilId));
            profile.Add(new XElement("Name", Names[ProfilId]));
            string temp = String.IsNullOrEmpty(AddInfoTrafoTypes[ProfilId]) ? TrasnformerDescriptions[ProfilId] : AddInfoTrafoTypes[ProfilId];
            profile.Add(new XElement("AddInfoTrafoType", temp));
            profile.Add(new XElement("AddInfoTrafoSN", AddInfoTrafoSNs[ProfilId]));
            profile.Add(new XElement("AddInfoTrafoLocation", AddInfoTrafoLocations[ProfilId]));
            profile.Add(new XElement("AddInfoTrafoRemarks", ""));
            profile.Add(new XElement("AddInfoTrafoRating", string.Empty));
            profile.Add(new XElement("AddInfoTrafoManufacturer", string.Empty));
            profile.Add(new XElement("WRTCRef", 25));
            profile.Add(new XElement("MaxResistanceDev", 1.0f));
            profile.Add(new XElement("MaxRatioDev", 1.0f));
            profile.Add(new XElement("Std", this.Standard[ProfilId]));
            profile.Add(new XElement("GPSLocation", string.Empty));
            profile.Add(new XElement("Creator", "TR-MARK II"));
            profile.Add(new XElement("Owner", "TR-MARK II"));
            profile.Add(new XElement("Caption2", this.TrasnformerDescriptions[ProfilId]));
            if (UseExport)
            {
                // Export prefers the stored device guid and falls back to the index when there is
                // none.
                if (GuidsProfile.ContainsKey(ProfilId)) profile.Add(new XElement("Guid", GuidsProfile[ProfilId]));
                else profile.Add(new XElement("Guid", ProfilId));
            }
            else
            {
                profile.Add(new XElement("Guid", ProfilId));
                if (GuidsProfile.ContainsKey(ProfilId)) profile.Add(new XElement("GuidProfile", GuidsProfile[ProfilId]));
                else profile.Add(new XElement("GuidProfile", ProfilId));
            }
            structure.Add(profile);
        }
        #endregion

        #region XEWindingSystem
        /// <summary>
        /// Creates an xml element for windingsystem raw data
        /// </summary>
        /// <param name="structure">XML-Value from device</param>
        /// <param name="ProfilId">ID of the current profile</param>
        private void XEWindingSystem(XElement structure, int ProfilId)
        {
            XElement windingPrim = new XElement("WindingSystem");
            XElement windingSec = new XElement("WindingSystem");
            XElement windingTert = new XElement("WindingSystem");

            windingPrim.Add(new XElement("WindingSystemId", 0));
            windingSec.Add(new XElement("WindingSystemId", 1));
            windingTert.Add(new XElement("WindingSystemId", 2));

            windingPrim.Add(new XElement("ProfilId", ProfilId));
            windingSec.Add(new XElement("ProfilId", ProfilId));
            windingTert.Add(new XElement("ProfilId", ProfilId));

            windingPrim.Add(new XElement("Schaltgruppe", this.Prims[ProfilId].Value));
            windingSec.Add(new XElement("Schaltgruppe", this.Secs[ProfilId].Value));
            // The tertiary winding reuses the secondary description. It is appended only for
            // profiles that have both secondary and tertiary windings.
            windingTert.Add(new XElement("Schaltgruppe", this.Secs[ProfilId].Value));

            windingPrim.Add(new XElement("WS", 1));
            windingSec.Add(new XElement("WS", 2));
            windingTert.Add(new XElement("WS", 3));

            windingPrim.Add(new XElement("Material", 234.5));
            windingSec.Add(new XElement("Material", 234.5));
            windingTert.Add(new XElement("Material", 234.5));

            structure.Add(windingPrim);
            structure.Add(windingSec);
            if (TrafoWithST.ContainsKey(ProfilId) && TrafoWithST[ProfilId])
            {
                structure.Add(windingTert);
            }
        }
        #endregion

        #region XESetupTaps
        /// <summary>
        /// Creates an xml element for setup tap raw data
        /// </summary>
        /// <param name="structure">XML-Value from device</param>
        /// <param name="ProfilId">ID of the current profile</param>
        private void XESetupTaps(XElement structure, int ProfilId)
        {
            // SetupTapsId runs through all windings. winding advances past filler windings only
            // when they receive taps, which is what the ids in XETRResults rely on.
            int setTapIndex = 0;
            int winding = 0;
            //Creates Setuptaps, for ratio check it is:
            //- One setuptap for each tap for the winding that has a tapchanger (primary or secondary depending on the type of transformer)
            //- One setuptap for the next winding (zero because there is no tap changer)
            //- TapOffsetSec is the amount of created taps that are placed on the next winding, fills with zero
            //  this value is discovered in the "additionalinfotrafolocation string"
            //- TapOffsetTert is the amount of created taps that are placed on the last winding, fills with zero
            //  this value is discovered in the "additionalinfotrafolocation string"

            if (this.TapType[ProfilId] == "0")//PrimärUmstufig
            {
                for (int i = 0; i < this.TapsCount[ProfilId]; i++)
                {
                    XElement taps_prim = new XElement("SetupTaps");
                    taps_prim.Add(new XElement("SetupTapsId", setTapIndex));
                    taps_prim.Add(new XElement("WindingSystemId", winding));
                    taps_prim.Add(new XElement("Bezeichnung", setTapIndex + this.FirstTap[ProfilId]));
                    double getTapChangerUH = this.GetTapChangerUH(ProfilId, setTapIndex + this.FirstTap[ProfilId]);
                    taps_prim.Add(new XElement("Unom", getTapChangerUH.ToString("F2", CultureInfo.InvariantCulture)));
                    taps_prim.Add(new XElement("Inom", 0));
                    taps_prim.Add(new XElement("Rnom", 0));

                    structure.Add(taps_prim);
                    setTapIndex++;
                }

                winding++;
                FillEmptyLines(structure, ref winding, this.TapOffsetSec[ProfilId], ref setTapIndex);

                XElement taps_sec = new XElement("SetupTaps");
                taps_sec.Add(new XElement("SetupTapsId", setTapIndex));
                taps_sec.Add(new XElement("WindingSystemId", winding));
                taps_sec.Add(new XElement("Bezeichnung", "0"));
                taps_sec.Add(new XElement("Unom", this.SecVolt[ProfilId].ToString("F2", CultureInfo.InvariantCulture)));
                taps_sec.Add(new XElement("Inom", 0));
                taps_sec.Add(new XElement("Rnom", 0));
                structure.Add(taps_sec);
                setTapIndex++;

                FillEmptyLines(structure, ref winding, this.TapOffsetTert[ProfilId], ref setTapIndex);
            }
            else
            {
                XElement taps_prim = new XElement("SetupTaps");
                taps_prim.Add(new XElement("SetupTapsId", setTapIndex));
                taps_prim.Add(new XElement("WindingSystemId", winding));
                taps_prim.Add(new XElement("Bezeichnung", "0"));
                taps_prim.Add(new XElement("Unom", this.PrimVolt[ProfilId].ToString("F2", CultureInfo.InvariantCulture)));
                taps_prim.Add(new XElement("Inom", 0));
                taps_prim.Add(new XElement("Rnom", 0));
                structure.Add(taps_prim);
                setTapIndex++;
                winding++;

                FillEmptyLines(structure, ref winding, this.TapOffsetSec[ProfilId], ref setTapIndex);

                for (int i = 0; i < TapsCount[ProfilId]; i++)
                {
                    XElement taps_sec = new XElement("SetupTaps");
                    taps_sec.Add(new XElement("SetupTapsId", setTapIndex));
                    taps_sec.Add(new XElement("WindingSystemId", winding));
                    taps_sec.Add(new XElement("Bezeichnung", i + this.FirstTap[ProfilId]));
                    double getTapChangerUX = this.GetTapChangerUX(ProfilId, i + this.FirstTap[ProfilId]);
                    taps_sec.Add(new XElement("Unom", getTapChangerUX.ToString("F2", CultureInfo.InvariantCulture)));
                    taps_sec.Add(new XElement("Inom", 0));
                    taps_sec.Add(new XElement("Rnom", 0));

                    structure.Add(taps_sec);
                    setTapIndex++;
                }

                winding++;

                FillEmptyLines(structure, ref winding, this.TapOffsetTert[ProfilId], ref setTapIndex);
            }
        }
        #endregion

        private static void FillEmptyLines(XElement structure, ref int ws, int Num, ref int idx)
        {
            for (int i = 0; i < Num; i++)
            {
                XElement taps_sec = new XElement("SetupTaps");
                taps_sec.Add(new XElement("SetupTapsId", idx));
                taps_sec.Add(new XElement("WindingSystemId", ws));
                taps_sec.Add(new XElement("Bezeichnung", "0"));
                taps_sec.Add(new XElement("Unom", 0));
                taps_sec.Add(new XElement("Inom", 0));
                taps_sec.Add(new XElement("Rnom", 0));
                structure.Add(taps_sec);
                idx++;
            }

            // A filler winding is consumed only when it received at least one tap.
            if (Num > 0)
            {
                ws++;
            }
        }

        #region XEVectorGroup
        /// <summary>
        /// Creates an xml element for vectorgroup raw data
        /// </summary>
        /// <param name="structure">XML-Value from device</param>
        /// <param name="ProfilId">ID of the current profile</param>
        private void XEVectorGroup(XElement structure, int ProfilId)
        {
            XElement vectorGroup = new XElement("VectorGroups");

            vectorGroup.Add(new XElement("VectorGroupId", 0));
            vectorGroup.Add(new XElement("WindingSystemId1", 0));
            vectorGroup.Add(new XElement("WindingSystemId2", 1));
            vectorGroup.Add(new XElement("VectorGroup", this.VectorGroups[ProfilId]));
            vectorGroup.Add(new XElement("TapPos", 1));
            vectorGroup.Add(new XElement("ProfilId", ProfilId));
            vectorGroup.Add(new XElement("Caption", this.VectorGroups[ProfilId]));
            structure.Add(vectorGroup);

            if (TrafoWithST.ContainsKey(ProfilId) && TrafoWithST[ProfilId])
            {
                vectorGroup = new XElement("VectorGroups");

                vectorGroup.Add(new XElement("VectorGroupId", 1));
                vectorGroup.Add(new XElement("WindingSystemId1", 0));
                vectorGroup.Add(new XElement("WindingSystemId2", 2));
                vectorGroup.Add(new XElement("VectorGroup", this.VectorGroups[ProfilId]));
                vectorGroup.Add(new XElement("TapPos", 1));
                vectorGroup.Add(new XElement("ProfilId", ProfilId));
                vectorGroup.Add(new XElement("Caption", this.VectorGroups[ProfilId]));
                structure.Add(vectorGroup);
            }
        }
        #endregion

        #region XETrafoCheck
        /// <summary>
        /// Creates an xml element for trafocheck raw data
        /// </summary>
        /// <param name="structure">XML-Value from device</param>
        /// <param name="ProfilId">ID of the current profile</param>
        private void XETrafoCheck(XElement structure, int ProfilId)
        {
            XElement trafocheck = new XElement("TrafoCheck");
            trafocheck.Add(new XElement("TrafoCheckId", this.Date[ProfilId].ToString(CultureInfo.InvariantCulture)));
            trafocheck.Add(new XElement("ProfilId", ProfilId));
            trafocheck.Add(new XElement("Date", this.Date[ProfilId].ToString(CultureInfo.InvariantCulture)));
            //create remarks to show import info
            string remarks = this.AddInfoTrafoRemarks[ProfilId] + "\r\n" + "Import Date:" + DateTime.Now.ToShortDateString() + "  " + DateTime.Now.ToShortTimeString();
            trafocheck.Add(new XElement("Remarks", remarks));
            // Operator texts that start with "@" carry the profile guid and tap encoding, not a
            // name, so they are left out.
            if (!Operators[ProfilId].StartsWith("@")) //if not then the operator is added to the summary of the device
            {
                trafocheck.Add(new XElement("OperatorFirstName", Operators[ProfilId]));
            }
            structure.Add(trafocheck);
        }
        #endregion

        #region XETRHeader
        /// <summary>
        /// Creates an xml element for header raw data
        /// </summary>
        /// <param name="structure">XML-Value from device</param>
        /// <param name="ProfilId">ID of the current profile</param>
        /// <param name="SerialNumber">serial number from device</param>
        private void XETRHeader(XElement structure, int ProfilId, string SerialNumber)
        {
            XElement header = new XElement("TRHeader");
            header.Add(new XElement("HeaderId", this.Date[ProfilId].ToString(CultureInfo.InvariantCulture)));
            header.Add(new XElement("TrafoCheckId", this.Date[ProfilId].ToString(CultureInfo.InvariantCulture)));
            header.Add(new XElement("Date", this.Date[ProfilId].ToString(CultureInfo.InvariantCulture)));
            header.Add(new XElement("DeviceName", "TR-Mark II"));
            header.Add(new XElement("DeviceSerial", SerialNumber));
            header.Add(new XElement("Testvoltage", TransformerVoltage[ProfilId]));
            structure.Add(header);
        }
        #endregion

        #region XETRResults
        /// <summary>
        /// Creates an xml element for results raw data
        /// </summary>
        /// <param name="structure">XML-Value from device</param>
        /// <param name="ProfilId">ID of the current profile</param>
        private void XETRResults(XElement structure, int ProfilId)
        {
            // The collection is copied, so later changes to the collection do not affect this
            // export.
            List<string> results = new List<string>(CurrentResultCollection);

            string sec = this.Prims[ProfilId].Value;
            // Phases A..C are emitted unless the primary description is "S" or "C", in which case
            // only phase A is emitted.
            char chLastPhase = (sec == "S" || sec == "C") ? 'A' : 'C';
            for (int i = 0; i < TapsCount[ProfilId]; i++)
            {
                //Nehme x-ten eintrag in Results
                //Schalte je nach chLastPhase auch Mehrere früherer Resultlines dazu
                string[] splitedResultStrings = results[i].TrimEnd().Split(',');

                for (char chPhase = 'A'; chPhase <= chLastPhase; chPhase++)
                {
                    string s2;
                    string s3;
                    string s4;

                    // s2= value of current, s3 = value of ratio, s4 = value of angle
                    switch (chPhase)
                    {
                        case 'A':
                            s3 = splitedResultStrings[3];
                            s2 = splitedResultStrings[5];
                            s4 = splitedResultStrings[4];
                            break;
                        case 'B':
                            // Lines too short for phase B or C skip that phase instead of
                            // throwing.
                            if (splitedResultStrings.Length < 9) continue;
                            s3 = splitedResultStrings[6];
                            s2 = splitedResultStrings[8];
                            s4 = splitedResultStrings[7];
                            break;
                        default:
                            if (splitedResultStrings.Length < 12) continue;
                            s3 = splitedResultStrings[9];
                            s2 = splitedResultStrings[11];
                            s4 = splitedResultStrings[10];
                            break;
                    }

                    XElement temp2 = new XElement("TRResults");
                    temp2.Add(new XElement("HeaderId", this.Date[ProfilId].ToString(CultureInfo.InvariantCulture)));
                    // The second vector group (primary to winding 2) is used when the profile
                    // marks the tertiary winding.
                    temp2.Add(new XElement("VectorGroupId", Tertiary[ProfilId] ? 1 : 0));

                    if (this.TapType[ProfilId] == "0")//Primärumstufig
                    {
                        temp2.Add(new XElement("SetupTapId1", i));
                        // With the primary tap changer, the secondary's setup tap comes after all
                        // primary taps plus the TapOffsetSec filler taps. This must match the id
                        // assigned in XESetupTaps. Example: 5 taps and offset 2 give id 7.
                        temp2.Add(new XElement("SetupTapId2", this.TapsCount[ProfilId] + this.TapOffsetSec[ProfilId]));
                    }
                    else
                    {
                        temp2.Add(new XElement("SetupTapId1", 0));
                        // With the secondary tap changer, id 0 is the single primary tap. Result i
                        // points at secondary tap i+1, shifted by the fillers. Example: offset 2
                        // and i 0 give id 3.
                        temp2.Add(new XElement("SetupTapId2", (i + 1) + this.TapOffsetSec[ProfilId]));
                    }

                    temp2.Add(new XElement("Phase", chPhase));
                    float current = float.Parse(s2, CultureInfo.InvariantCulture);
                    float ratio = float.Parse(s3, CultureInfo.InvariantCulture);
                    float angle = float.Parse(s4, CultureInfo.InvariantCulture);

                    // A zero ratio is treated as "no measurement": the numeric fields become NaN
                    // and the text fields stay empty.
                    if (Math.Abs(ratio) < float.Epsilon)
                    {
                        ratio = float.NaN;
                        angle = float.NaN;
                        current = float.NaN;

                        s3 = "";
                        s4 = "";
                        s2 = "";
                    }
                    else
                    {
                        s2 = current.ToString("F1", CultureInfo.InvariantCulture);
                        s4 = angle.ToString("F2", CultureInfo.InvariantCulture);
                        // The number of decimals shrinks as the ratio grows, keeping about five
                        // significant digits. Example: 11.5 gives "11.5000" and 150 gives
                        // "150.00".
                        if (Math.Abs(ratio) < 12.0f) s3 = ratio.ToString("F4", CultureInfo.InvariantCulture);
                        else if (Math.Abs(ratio) < 120.0f) s3 = ratio.ToString("F3", CultureInfo.InvariantCulture);
                        else if (Math.Abs(ratio) < 1200.0f) s3 = ratio.ToString("F2", CultureInfo.InvariantCulture);
                        else if (Math.Abs(ratio) < 12000.0f) s3 = ratio.ToString("F1", CultureInfo.InvariantCulture);
                        else s3 = ratio.ToString("F0", CultureInfo.InvariantCulture);
                    }

                    temp2.Add(new XElement("UTestNom", this.TransformerVoltageNom[ProfilId].ToString("F0", CultureInfo.InvariantCulture)));
                    temp2.Add(new XElement("CurrentValue", current));
                    temp2.Add(new XElement("AngleValue", angle));
                    temp2.Add(new XElement("RatioMeasValue", ratio));
                    temp2.Add(new XElement("RelaisConfig", string.Empty));
                    temp2.Add(new XElement("RatioMeas", s3));
                    temp2.Add(new XElement("Current", s2));
                    temp2.Add(new XElement("Angle", s4));
                    temp2.Add(new XElement("UTestAct", this.TransformerVoltageNom[ProfilId].ToString("F0", CultureInfo.InvariantCulture)));
                    structure.Add(temp2);
                }
            }
        }
        #endregion

        #region Taps Helpers

        /// <summary>
        /// Primary tap voltage is PrimVolt * (1 + correction). The correction applies only when the
        /// primary carries the tap changer (TapType "0") and there is more than one tap. Example:
        /// PrimVolt 20000, correction 0.05 gives 21000.
        /// </summary>
        private double GetTapChangerUH(int ProfilId, int aktTap)
        {
            double rToKorr = 1;
            double uH = this.PrimVolt[ProfilId];

            //Transformatoren ohne Umstufung
            if ((TapsCount[ProfilId] > 1) && (this.TapType[ProfilId] == "0"))
            {
                //Neue Spannung errechnen
                rToKorr += this.CalcTapChangerCorrection(ProfilId, aktTap);

            }
            return uH * rToKorr;
        }

        /// <summary>
        /// Secondary counterpart of GetTapChangerUH: the correction applies only when TapType is
        /// not "0" and there is more than one tap.
        /// </summary>
        private double GetTapChangerUX(int ProfilId, int aktTap)
        {
            double rToKorr = 1;

            //Transformatoren ohne Umstufung
            if ((TapsCount[ProfilId] > 1) && (this.TapType[ProfilId] != "0"))
            {
                //Neue Spannung errechnen
                rToKorr += this.CalcTapChangerCorrection(ProfilId, aktTap);
            }
            return (this.SecVolt[ProfilId]) * rToKorr;
        }

        /// <summary>
        /// Clamps zahl into [min, max]. If min &gt; max, min is checked first and wins for values
        /// below it.
        /// </summary>
        private int ScLimitNumber(int zahl, int min, int max)
        {
            if (zahl < min)
                return min; /* außerhalb ? Wert nehmen der außerhalb liegt */
            if (zahl > max)
                return max;
            return zahl; /* nichts von beiden, passt so alles */
        }

        /// <summary>
        /// The band limits are clamped to the taps this profile actually has (FirstTap ..
        /// FirstTap+TapsCount-1), so an out-of-range device value cannot widen the band.
        /// </summary>
        private int TapChangerStepLowerLimit(int profilId)
        {
            return ScLimitNumber(TapChRange2Low[profilId], FirstTap[profilId], FirstTap[profilId] + TapsCount[profilId] - 1);
        }

        private int TapChangerStepUpperLimit(int profilId)
        {
            return ScLimitNumber(TapChRange2High[profilId], FirstTap[profilId], FirstTap[profilId] + TapsCount[profilId] - 1);
        }

        private double CalcTapChangerCorrection(int profilId, int aktTap)
        {
            int i, start, stop, diff;

            // Signed step counts from the reference tap: positive above it, negative below. Steps
            // inside the regulating band [start, stop] are weighted with relStepVolt2, all others
            // with relStepVolt1.
            int dtf_steps = 0;
            int bottom_steps = 0;

            /* Anzahl der Stufen vom Referenz Tap*/
            diff = aktTap - RefTap[profilId];
            /* Stufengrenzen berechnen*/
            start = TapChangerStepLowerLimit(profilId);
            stop = TapChangerStepUpperLimit(profilId);

            // Eingestellte Stufe ist bei Referenz Stufe   
            // dann bleibt der Relativwert auf 0
            if (diff == 0)
                return 0.0f;

            //stufe liegt über Referenz Stufe
            if (diff > 0)
            {
                // Schleife startet bei der eingestellten Stufe 
                // und wird runtergezählt bis die Referenz Stufe erreicht ist.
                for (i = aktTap; i > RefTap[profilId]; i--)
                {
                    // Going down, step i spans taps i-1..i, so it counts as in-band when i is in
                    // (start, stop]. Example: RefTap 3, aktTap 6, band 4..9 gives steps 6,5 in
                    // band and 4 outside, so dtf_steps 2 and bottom_steps 1.
                    if ((i > start) && (i <= stop))
                        dtf_steps++;  //Innerhalb der Regelbandgrenzen 
                    else
                        bottom_steps++;// Außerhalb der Regelbandgrenzen
                }

            }
            else	//stufe liegt unter Referenz Stufe       
            {
                // Schleife startet bei der eingestellten Stufe 
                // und wird hochgezählt bis die Referenz Stufe erreicht ist.
                for (i = aktTap; i < RefTap[profilId]; i++)
                {
                    // Going up, step i spans taps i..i+1, so it counts as in-band when i is in
                    // [start, stop). The counts are decremented so that the correction comes out
                    // negative below the reference tap.
                    if ((i >= start) && (i < stop))
                        dtf_steps--; //Innerhalb der Regelbandgrenzen
                    else
                        bottom_steps--;// Außerhalb der Regelbandgrenzen
                }
            }

            // Korrekturfaktor - Multiplikation mit der Relativen Spannung (bezogen auf die MIN Stufe)
            return ((float)bottom_steps * relStepVolt1[profilId] + (float)dtf_steps * relStepVolt2[profilId]);
        }
        #endregion
    }
}
