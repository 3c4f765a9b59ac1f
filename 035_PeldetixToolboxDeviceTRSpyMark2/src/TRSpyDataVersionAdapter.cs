/*
 * Maps the column display names reported by the current driver to the column names that report
 * generation expects, and back again. The constructor gathers every header and detail DisplayName,
 * then builds three lookups: new name to old name, old name to export position, and old name to
 * unit suffix. After construction the lookups are only read, through linear LINQ scans that return
 * null or an empty result when nothing matches. Fixed string sequences give the layout of the
 * spreadsheet sections. Their entries are mostly old names, which getDataAdapterColName turns back
 * into driver columns.
 */
using Peldetix.Toolbox.Library.AddIn;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Peldetix.Toolbox.Device.TRSpyMark2
{
    /// <summary>
    /// Adapter class for report generation
    ///    use for older versions of TRSpy driver
    ///    
    /// </summary>
    internal class TRSpyDataVersionAdapter
    {
        #region members
        /// <summary>
        /// Shared by both null checks, so the exception message does not say which list was null.
        /// </summary>
        private readonly string PARAMETER_IS_NULL = "Parameter cant be null";
        /// <summary>
        /// Key is the new driver's DisplayName and value is the old report name, e.g. "ID" maps to
        /// "Record".
        /// </summary>
        private Dictionary<string, string> headerNames;
        /// <summary>
        /// Keyed by old report name; only the eleven summary columns, "Record" through "Remarks",
        /// get positions 0 to 10.
        /// </summary>
        private Dictionary<string, int?> exportOrder;
        /// <summary>
        /// Unit suffix keyed by old report name, used by getExtensionForResult.
        /// </summary>
        private Dictionary<string, string> ext;
        /// <summary>
        /// List contains column names from driver(reloaded)
        ///     Not necessary both lists contain the same entries!!!
        /// </summary>
        private List<string> newDriverVersionNames;
        #endregion
        #region constructor
        /// <summary>
        /// Header names are stored first, then detail names, and both lists must be non-null. A
        /// null details list is reported only after the headers have already been copied.
        /// </summary>
        public TRSpyDataVersionAdapter(IList<ReportDataAdapter.DataSetColumn> headers, IList<ReportDataAdapter.DataSetColumn> details)
        {
            newDriverVersionNames = new List<string>();
            if (headers == null)
                throw new ArgumentNullException("IList<ReportDataAdapter.DataSetColumn> headers", PARAMETER_IS_NULL);
            foreach (ReportDataAdapter.DataSetColumn h in headers)
            {
                newDriverVersionNames.Add(h.DisplayName);
            }
            if (details == null)
                throw new ArgumentNullException("IList<ReportDataAdapter.DataSetColumn> details", PARAMETER_IS_NULL);
            foreach (ReportDataAdapter.DataSetColumn d in details)
            {
                newDriverVersionNames.Add(d.DisplayName);
            }
            // Must come last, because loadDictionary searches the names collected above.
            loadDictionary();
        }
        #endregion

        #region methods
        /// <summary>
        /// loads  Dictionary-> mapping old headerNames to new ones
        /// </summary>
        private void loadDictionary()
        {
            headerNames = new Dictionary<string, string>();
            exportOrder = new Dictionary<string, int?>();

            #region default new value kvp

            var defaultSValue = new KeyValuePair<string, string>(string.Empty, string.Empty);
            var defaultIValue = new KeyValuePair<string, int?>(string.Empty, null);

            headerNames.DefaultIfEmpty(defaultSValue);
            exportOrder.DefaultIfEmpty(defaultIValue);

            #endregion
            // First() throws InvalidOperationException when no collected DisplayName equals the
            // text, so every name listed here must be present in headers or details, matched
            // case-sensitively, or construction fails.
            headerNames.Add(newDriverVersionNames.Where(s => s.Equals("ID")).First(), "Record");
            exportOrder.Add("Record", 0);
            headerNames.Add(newDriverVersionNames.Where(s => s.Equals("Date Test")).First(), "Date");
            exportOrder.Add("Date", 1);
            headerNames.Add(newDriverVersionNames.Where(s => s.Equals("Trafo Type")).First(), "Trafo Type");
            exportOrder.Add("Trafo Type", 2);
            headerNames.Add(newDriverVersionNames.Where(s => s.Equals("No of Taps")).First(), "Taps");
            exportOrder.Add("Taps", 3);
            headerNames.Add(newDriverVersionNames.Where(s => s.Equals("Nameplate Primary")).First(), "Primary Voltage");
            exportOrder.Add("Primary Voltage", 4);
            headerNames.Add(newDriverVersionNames.Where(s => s.Equals("Nameplate Secondary")).First(), "Secondary Voltage");
            exportOrder.Add("Secondary Voltage", 5);
            headerNames.Add(newDriverVersionNames.Where(s => s.Equals("Manufacturer")).First(), "Type");
            exportOrder.Add("Type", 6);
            headerNames.Add(newDriverVersionNames.Where(s => s.Equals("S/N")).First(), "Serial Number");
            exportOrder.Add("Serial Number", 7);
            headerNames.Add(newDriverVersionNames.Where(s => s.Equals("Operator")).First(), "Operator");
            exportOrder.Add("Operator", 8);
            headerNames.Add(newDriverVersionNames.Where(s => s.Equals("Trafo Location")).First(), "Location");
            exportOrder.Add("Location", 9);
            headerNames.Add(newDriverVersionNames.Where(s => s.Equals("Remarks")).First(), "Remarks");
            exportOrder.Add("Remarks", 10);
            // From here on the entries have no export order, so getExportOrder returns null for
            // them.
            headerNames.Add(newDriverVersionNames.Where(s => s.Equals("Nominal Voltage Ratio")).First(), "Nominal Voltage Ratio");
            headerNames.Add(newDriverVersionNames.Where(s => s.Equals("Nominal Turn Ratio")).First(), "Nominal Turn Ratio");
            headerNames.Add(newDriverVersionNames.Where(s => s.Equals("Test Voltage")).First(), "Test Voltage");
            headerNames.Add(newDriverVersionNames.Where(s => s.Equals("Standard")).First(), "Standard");

            // The driver's "Firmware" column is reported under the old name "S/N Firmware".
            headerNames.Add(newDriverVersionNames.Where(s => s.Equals("Firmware")).First(), "S/N Firmware");


            // Per-tap result columns: "Ratio Meas X" becomes "Ratio X", while the phase and
            // current names stay unchanged.
            headerNames.Add(newDriverVersionNames.Where(s => s.Equals("Tap")).First(), "Tap");
            headerNames.Add(newDriverVersionNames.Where(s => s.Equals("Ratio Meas A")).First(), "Ratio A");
            headerNames.Add(newDriverVersionNames.Where(s => s.Equals("Phase A [°]")).First(), "Phase A [°]");
            headerNames.Add(newDriverVersionNames.Where(s => s.Equals("Current A [mA]")).First(), "Current A [mA]");
            headerNames.Add(newDriverVersionNames.Where(s => s.Equals("Ratio Meas B")).First(), "Ratio B");
            headerNames.Add(newDriverVersionNames.Where(s => s.Equals("Phase B [°]")).First(), "Phase B [°]");
            headerNames.Add(newDriverVersionNames.Where(s => s.Equals("Current B [mA]")).First(), "Current B [mA]");
            headerNames.Add(newDriverVersionNames.Where(s => s.Equals("Ratio Meas C")).First(), "Ratio C");
            headerNames.Add(newDriverVersionNames.Where(s => s.Equals("Phase C [°]")).First(), "Phase C [°]");
            headerNames.Add(newDriverVersionNames.Where(s => s.Equals("Current C [mA]")).First(), "Current C [mA]");

            ext = new Dictionary<string, string>();

            #region default new 
            ext.DefaultIfEmpty(new KeyValuePair<string, string>(string.Empty, string.Empty));
            #endregion

            ext.Add("Primary Voltage", "kV");
            ext.Add("Secondary Voltage", "kV");
            ext.Add("Test Voltage", "V");
        }

        /// <summary>
        /// Header Names the DataAdapter expector
        ///     "Old"-> From Driver version older than 2.1.8
        /// </summary>
        /// <returns> enumberable collection of <s>System.String</s> </returns>
        public IEnumerable<string> getOldHeaderNames()
        {
            // Yields the old names, meaning the dictionary's values, in dictionary enumeration
            // order rather than export order. It runs lazily on each enumeration.
            foreach (string k in headerNames.Values)
            {
                yield return k;
            }
        }

        /// <summary>
        /// Gets equivalent name of new driver column name for old name
        ///     Equivalen of <see cref="ReportDataAdapter.DataSetColumn.DisplayName"/> 
        /// </summary>
        /// <param name="key">header name of old driver version</param>
        /// <returns>corresponding header name, or null if there is no equivalent</returns>
        public string getEquivalentName(string key)
        {
            // Matches the argument against the keys, which are new driver names, and returns the
            // old name, e.g. "Trafo Type" gives "Trafo Type" and "S/N" gives "Serial Number".
            // Scanning instead of using the indexer means a missing key yields null rather than
            // throwing.
            string newName = headerNames.Where(s => s.Key.Equals(key)).Select(s => s.Value).FirstOrDefault();
            if (!string.IsNullOrEmpty(newName))
                return newName;
            else
                return null;
        }

        /// <summary>
        ///  Gets export order for given Header name
        ///     if export order exists it is returned wrapped in Nullable<int>
        ///     
        /// </summary>
        /// <param name="headerName">Peldetix driver header name</param>
        /// <returns></returns>
        public int? getExportOrder(string headerName)
        {
            // Matches against old names. "Date" gives 1, while "Ratio A" or an unknown name gives
            // null, because FirstOrDefault on int? defaults to null.
            return exportOrder.Where(s => s.Key.Equals(headerName)).Select(i => i.Value).FirstOrDefault();
        }

        /// <summary>
        /// Gets equivalent(data adapter) column name from older version
        /// </summary>
        /// <param name="oldHeaderName"></param>
        /// <returns></returns>
        public string getDataAdapterColName(string oldHeaderName)
        {
            // Reverse lookup by value, from old name to new driver name, e.g. "Ratio A" gives
            // "Ratio Meas A". Names not among the values, including null, give null.
            string value = headerNames.Where(s => s.Value.Equals(oldHeaderName)).Select(s => s.Key).FirstOrDefault();
            return value;
        }
        /// <summary>
        /// Gets list of old column names which are not in used for report generation
        /// </summary>
        /// <returns></returns>
        public List<string> blackList()
        {
            // The entries are new driver names, the keys of headerNames, so callers should compare
            // them with DisplayName rather than with old names.
            var l = new List<string>
            {
                { "Tap" },
                 { "Firmware" },
                { "Standard" },
                { "Test Voltage" },
               { "Ratio Meas A" },
                { "Nominal Voltage Ratio" },
                { "Nominal Turn Ratio" },
                { "Ratio Meas A" },
                { "Phase A [°]" },
                { "Current A [mA]" },
               { "Ratio Meas B" },
                { "Phase B [°]" },
                { "Current B [mA]" },
               { "Ratio Meas C" },
                { "Phase C [°]" },
                { "Current C [mA]" }
            };
            // A new list is built on every call, so callers may modify it without affecting later
            // calls.
            return l;
        }
        /// <summary>
        /// Enumerator for collection of trafo informaton headers
        /// </summary>
        /// <returns>IEnumerator of <s>System.String</s>></returns>
        public IEnumerable<string> excelTrafoInformtionHeaders()
        {
            // "Transformer Information", "Additional Information" and "Test Equipment" are not
            // values of headerNames, so getDataAdapterColName returns null for them. The other
            // entries resolve to driver columns.
            string[] ha = {
            "Transformer Information",
            "Trafo Type",
            "Taps",
            "Primary Voltage",
            "Secondary Voltage",
            "Nominal Voltage Ratio",
            "Nominal Turn Ratio",
            "Test Voltage",
            "Additional Information",
            "Type",
            "Serial Number",
            "Operator",
            "Location",
            "Remarks",
            "Standard",
            "Test Equipment"
            };
            foreach (string i in ha)
            {
                yield return i;
            }
        }
        /// <summary>
        /// Enumerator for collection of Header names for ratio table, and  results
        ///     https://msdn.microsoft.com/en-us/library/dscyhhch(v=vs.110).aspx
        /// </summary>
        /// <returns>Enumerator of <s>System.String</s></returns>
        public IEnumerable<string> excelTrafoDetails()
        {
            // Each entry is an old per-tap name that getDataAdapterColName maps back to a detail
            // column, e.g. "Current B [mA]" maps to itself.
            string[] ycols = {
                "Tap",
                "Ratio A",
                "Phase A [°]",
                "Current A [mA]",
                "Ratio B",
                "Phase B [°]",
                "Current B [mA]",
                "Ratio C",
                "Phase C [°]",
                "Current C [mA]"
            };
            foreach (string i in ycols)
            {
                yield return i;
            }
        }

        /// <summary>
        /// Enumerator for collection (excel) of header for optional trafo information
        /// </summary>
        /// <returns>IEnumerator of <s>System.String</s></returns>
        public IEnumerable<string> excelAdditionalInfoHeaders()
        {
            // Same names, in the same order, as the tail of excelTrafoInformtionHeaders from
            // "Type" on.
            string[] newHeaders = {
            "Type",
            "Serial Number",
            "Operator",
            "Location",
            "Remarks",
            "Standard",
            "Test Equipment"
            };
            foreach (string i in newHeaders) {
                yield return i;
            }
        }
        #endregion
        #region properties

        /// <summary>
        /// These properties return the live collections, not copies, so changes made through them
        /// alter every later lookup.
        /// </summary>
        public IDictionary<string, int?> ExportOrderList { get { return exportOrder; } }
        public IList<string> NewVersionNames { get { return newDriverVersionNames; } }
        public IDictionary<string,string> Headers { get { return headerNames; } }
        #endregion
        /// <summary>
        /// Gets unit for given result and header
        /// </summary>
        /// <param name="header"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public string getExtensionForResult(string header, string result)
        {
            // For a header without a unit the extension is null, which string.Format renders as
            // empty. So ("Primary Voltage", "110") gives "110 kV", while ("Taps", "17") gives "17
            // " with a trailing space.
            string extension = ext.Where(k => k.Key.Equals(header)).Select(v => v.Value).FirstOrDefault();
            return string.Format("{0} {1}", result, extension);
        }
    }

    /// <summary>
    /// Handlers receive only the sender; no event data is passed.
    /// </summary>
    public delegate void ChangedEventHandler(Object sender);
}
