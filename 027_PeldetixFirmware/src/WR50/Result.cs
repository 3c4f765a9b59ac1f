/*
 * Manages the device's stored measurement records. A full-screen form lists one header row per
 * record file in the database folder, and the same class loads, saves, converts, exports, prints
 * and deletes those records, and also answers remote database commands about them.
 * LoadMeasurements reads every record header into the shared static _dataSet. LoadDetails keeps
 * the detail rows of just one record in its Detail table and remembers which record that is in
 * _CurrentDBFDetailsLoaded. A running measurement builds up in _dataSetMeasurement through
 * WriteDetail, and SaveResults writes it to a new file and adds it to _dataSet. _CurrentDBF holds
 * the file name of the selected list row, and most menu actions and argument-less commands act on
 * that record.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.Data;
using System.IO;
using System.Globalization;
using System.Xml;
using System.Text;
using Peldetix.Library.CE;
using Peldetix.Library.CE.Misc;
using Peldetix.Library.CE.Forms;
using Peldetix.Firmware.WR50.Drivers;
using static Peldetix.Firmware.WR50.Drivers.Host;
using Peldetix.Firmware.WR50.MeasurementData;
using Peldetix.Firmware.WR50.DevControl;
using Peldetix.Firmware.Drivers.Prt;

namespace Peldetix.Firmware.WR50
{
    /// <summary>
    /// Full-screen results form. Most data methods are static and work on the static _dataSet, so
    /// they act on the same shared state whichever instance or caller invokes them.
    /// </summary>
    public class Result : ExtendedForm
    {
        #region Delegates
        #endregion Delegates
        #region Structs
        /// <summary>
        /// Column alignment for the list views. The first three values map to the WinForms
        /// alignments of the same name. None marks a column that exists in the data table but that
        /// FillListView leaves out of the list view entirely, with neither a header nor a cell.
        /// </summary>
        public enum HorizontalAlignment : int
        {
            Left = 0,
            Center = 1,
            Right = 2,
            None = 3,
        }

        /// <summary>
        /// Describes one data column and how it is shown. ColumnName keys the DataTable column,
        /// DisplayName and Width set the list view header, and Format is a composite format string
        /// with the value as {0}. An empty Format means the value's ToString is shown.
        /// </summary>
        public struct DataSetColumn
        {
            public string ColumnName;
            public string DisplayName;
            public Type Type;
            public byte Width;
            public HorizontalAlignment Alignment;
            public string Format;

            public DataSetColumn(string ColumnName, string DisplayName, Type Type, byte Width, HorizontalAlignment Alignment, string Format)
            {
                this.ColumnName = ColumnName;
                this.DisplayName = DisplayName;
                this.Type = Type;
                this.Width = Width;
                this.Alignment = Alignment;
                this.Format = Format;
            }
        }
        /// <summary>
        /// Orders record file paths by the nine characters that end four characters before the end
        /// of the name. For names like x_000000042.csv those characters are the zero-padded file ID
        /// 000000042, so records sort by ID rather than by full path.
        /// </summary>
        public sealed class FileSortComparer : IComparer
        {
            static CaseInsensitiveComparer cIC = new CaseInsensitiveComparer();

            #region IComparer Members
            int IComparer.Compare(Object x, Object y)
            {
                try
                {
                    // Convert.ToString turns null into an empty string, which is too short for the
                    // ID comparison and goes straight to the fallback.
                    string x1 = Convert.ToString(x);
                    string y1 = Convert.ToString(y);
                    xx++;
                    // Example: x_000000042.csv has length 15, so Substring(2, 9) gives 000000042.
                    // Zero-padded digits compare correctly as text, so 000000009 sorts before
                    // 000000042.
                    if (x1.Length > 13 && y1.Length > 13)
                    {
                        x1 = x1.Substring(x1.Length - 13, 9);
                        y1 = y1.Substring(y1.Length - 13, 9);

                        int i = cIC.Compare(x1, y1);
                        if (i != 0)
                            return i;
                    }
                    // Names of 13 characters or fewer, and pairs with equal IDs, are ordered by a
                    // case-insensitive comparison of the whole value.
                    return cIC.Compare(x, y);
                }
                catch { }
                // Any exception makes the pair compare as equal instead of aborting the sort.
                return 0;
            }

            #endregion
        }
        #endregion Structs

        #region Statics and Constants
        /// <summary>
        /// Folder that holds the record files and their companion files; loading, saving,
        /// converting and deleting records all work inside it.
        /// </summary>
        public const string DATABASE_FOLDER = @"\FFSDISK\WR50_FIRMWARE\DATABASE";
        /// <summary>
        /// Root of the export drive. Wherever an export path is shown to the user, this prefix is
        /// replaced by \USB.
        /// </summary>
        private const string EXPORT_DIRROOT = @"\Hard Disk";
        /// <summary>
        /// Export folder under that root; CheckAndCreateTransformerFolder is called on it before
        /// each export.
        /// </summary>
        private const string EXPORT_DIRROOTDIR = EXPORT_DIRROOT + @"\PeldetixWRxx";
        /// <summary>
        /// GetAllDataBaseFiles lists both patterns, CSV files first and then XML files.
        /// </summary>
        private const string DATABASE_SEARCH_PATTERN1 = "*.xml";
        private const string DATABASE_SEARCH_PATTERN2 = "*.csv";

        private const XmlWriteMode XMLSCHEMAMODE = XmlWriteMode.IgnoreSchema;

        /// <summary>
        /// Terminator and Separator frame the text built by the get and GET2 commands. Each value
        /// is followed by Separator, and the last Separator of every line is overwritten with
        /// Terminator.
        /// </summary>
        private const char Terminator = '\r';
        private const char Separator = ',';

        /// <summary>
        /// File name, without folder, of the record selected in the list; an empty string means no
        /// record is selected.
        /// </summary>
        public static string _CurrentDBF = string.Empty;
        /// <summary>
        /// Names the record whose rows are currently in _dataSet's Detail table. LoadDetails
        /// compares against it to skip reloading; null or empty means no record's rows are loaded.
        /// </summary>
        public static string _CurrentDBFDetailsLoaded;
        
        /// <summary>
        /// DTM is listed twice so the list can show the date and the time of the same DateTime in
        /// two columns. Code that builds tables or writes fields from this array skips the repeated
        /// name. DBF has width 0, so it is the first list column, and therefore each item's Text,
        /// without being visible.
        /// </summary>
        public static readonly DataSetColumn[] HeaderColumns = new DataSetColumn[] {
			new DataSetColumn("DBF", "", typeof(string), 0, HorizontalAlignment.Left, ""),
			new DataSetColumn("DTM", MainRes.Result_HeaderColumnDate, typeof(DateTime), 80, HorizontalAlignment.Left, "{0:d}"),
			new DataSetColumn("DTM", MainRes.Result_HeaderColumnTime, typeof(DateTime), 70, HorizontalAlignment.Right, "{0:t}"),
			new DataSetColumn("SN", MainRes.Result_HeaderColumnSN, typeof(string), 0, HorizontalAlignment.None, ""),
			new DataSetColumn("Range", MainRes.Result_HeaderColumnRange, typeof(float), 50, HorizontalAlignment.Right, "{0} A"),
			new DataSetColumn("Mode", MainRes.Result_HeaderColumnMode, typeof(string), 100, HorizontalAlignment.Left, ""),
			new DataSetColumn("R1Caption", MainRes.Result_HeaderColumnR1, typeof(string), 50, HorizontalAlignment.Left, ""),
			new DataSetColumn("R2Caption", MainRes.Result_HeaderColumnR2, typeof(string), 50, HorizontalAlignment.Left, ""),
			new DataSetColumn("R3Caption", MainRes.Result_HeaderColumnR3, typeof(string), 50, HorizontalAlignment.Left, ""),
			new DataSetColumn("TCCoeff", MainRes.Result_HeaderColumnTCCoeff, typeof(float), 50, HorizontalAlignment.Right, ""),
			new DataSetColumn("TCRef", MainRes.Result_HeaderColumnTCRef, typeof(float), 50, HorizontalAlignment.Right, ""),
			new DataSetColumn("TCT1", MainRes.Result_HeaderColumnTCT1, typeof(bool), 20, HorizontalAlignment.Left, ""),
			new DataSetColumn("TCT2", MainRes.Result_HeaderColumnTCT2, typeof(bool), 20, HorizontalAlignment.Left, ""),
			new DataSetColumn("TCT3", MainRes.Result_HeaderColumnTCT3, typeof(bool), 20, HorizontalAlignment.Left, ""),
			new DataSetColumn("TCTExt", MainRes.Result_HeaderColumnTCTExt, typeof(bool), 20, HorizontalAlignment.Left, ""),
			new DataSetColumn("TCTExtValue", MainRes.Result_HeaderColumnTCTExtValue, typeof(float), 50, HorizontalAlignment.Right, "")
		};

        /// <summary>
        /// R1 to R3 hold display strings. The Value and PreValue columns receive the numbers
        /// WriteDetail takes from each channel's dWidKorrLCTC and dWidUnkorrigiert; they have None
        /// alignment, so they are stored and exported but not listed.
        /// </summary>
        public static readonly DataSetColumn[] DetailColumns = new DataSetColumn[] {
			new DataSetColumn("DBF", "", typeof(string), 0, HorizontalAlignment.Left, ""),
			new DataSetColumn("Time", MainRes.Result_DetailColumnTime, typeof(string), 80, HorizontalAlignment.Left, ""),
			new DataSetColumn("R1", MainRes.Result_DetailColumnR1, typeof(string), 80, HorizontalAlignment.Right, ""),
			new DataSetColumn("R2", MainRes.Result_DetailColumnR2, typeof(string), 80, HorizontalAlignment.Right, ""),
			new DataSetColumn("R3", MainRes.Result_DetailColumnR3, typeof(string), 80, HorizontalAlignment.Right, ""),
			new DataSetColumn("R1Value", MainRes.Result_DetailColumnR1, typeof(string), 0, HorizontalAlignment.None, ""),
			new DataSetColumn("R2Value", MainRes.Result_DetailColumnR2, typeof(string), 0, HorizontalAlignment.None, ""),
			new DataSetColumn("R3Value", MainRes.Result_DetailColumnR3, typeof(string), 0, HorizontalAlignment.None, ""),
			new DataSetColumn("R1PreValue", MainRes.Result_DetailColumnR1, typeof(string), 0, HorizontalAlignment.None, ""),
			new DataSetColumn("R2PreValue", MainRes.Result_DetailColumnR2, typeof(string), 0, HorizontalAlignment.None, ""),
			new DataSetColumn("R3PreValue", MainRes.Result_DetailColumnR3, typeof(string), 0, HorizontalAlignment.None, ""),
			new DataSetColumn("T1", MainRes.Result_DetailColumnT1, typeof(float), 80, HorizontalAlignment.Right, "{0:0.0} C"),
			new DataSetColumn("T2", MainRes.Result_DetailColumnT2, typeof(float), 80, HorizontalAlignment.Right, "{0:0.0} C"),
			new DataSetColumn("T3", MainRes.Result_DetailColumnT3, typeof(float), 80, HorizontalAlignment.Right, "{0:0.0} C"),
			new DataSetColumn("I", MainRes.Result_DetailColumnI, typeof(float), 80, HorizontalAlignment.Right, "")
		};
        #endregion Statics and Constants

        #region Properties
        /// <summary>
        /// True once WriteDetail has created the header row of the current measurement. Setting it
        /// false makes the next WriteDetail call start a new header row and allocate a new file ID.
        /// </summary>
        public bool FirstMeasurementSaved
        {
            get
            {
                return _FirstMeasurementSaved;
            }
            set
            {
                _FirstMeasurementSaved = value;
            }
        }
        #endregion Properties

        #region Fields
        UniversalPrinter _printer;

        /// <summary>
        /// Static and shared. Header holds one row per record file, and Detail holds the rows of
        /// only one record at a time (see _CurrentDBFDetailsLoaded). InitializeNewDataSet replaces
        /// the whole object, so table references taken earlier go stale.
        /// </summary>
        public static DataSet _dataSet;
        /// <summary>
        /// Collects the header row and detail rows of the measurement in progress until SaveResults
        /// writes them to a file.
        /// </summary>
        public static DataSet _dataSetMeasurement;
        bool _FirstMeasurementSaved = false;
        byte _UChannels;
        /// <summary>
        /// Number of record files found by the last LoadMeasurements call; it is used only for the
        /// too-many-records warning.
        /// </summary>
        int NumOfHeaders = 0;
        static int xx = 0;
        /// <summary>
        /// -1 until the files on disk have been scanned. After that it holds the highest file ID
        /// known, advanced by GetNextFileID(true).
        /// </summary>
        private int _lastFileID = -1;
        #endregion Fields

        #region Constructor
        /// <summary>
        /// Culture is set before InitializeComponent so that MainRes lookups made from here on use
        /// the configured culture. The HRT menu is enabled here from the license alone;
        /// SetMnuMainEnabled later also combines it with the safe-action flag on load.
        /// </summary>
        public Result()
        {
            Config config = Config.GetInstance();
            MainRes.Culture = config.Culture;

            InitializeComponent();

            mnuHRT.Enabled = RentTime.GetInstance().IsValidLicense(RentTimeOption.Heat_Run_Test);


            _printer = UniversalPrinter.getInstance();
            _UChannels = config.UChannels;
            lvwResultGridHeader.SelectedIndexChanged += new EventHandler(lvwResultGridHeader_SelectedIndexChanged);
            // With TwoClick activation, ItemActivate (and so ShowDetails) fires on a second click
            // of an item. SelectedIndexChanged keeps _CurrentDBF in step with the focused row.
            lvwResultGridHeader.Activation = ItemActivation.TwoClick;
            lvwResultGridHeader.ItemActivate += new EventHandler(lvwResultGridHeader_ItemActivate);
        }
        #endregion Constructor

        #region Methods
        /// <summary>
        /// Rebuilds a list view from scratch. Columns with None alignment get neither a header nor
        /// a cell. The first shown column's text becomes the item's Text and each later one a
        /// subitem, so headers and cells line up by position.
        /// </summary>
        private void FillListView(ListView lvw, DataSetColumn[] cols, DataRow[] rows)
        {
            lvw.Items.Clear();
            lvw.Columns.Clear();

            lvw.View = View.Details;
            System.Windows.Forms.HorizontalAlignment align;
            foreach (DataSetColumn col in cols)
            {
                switch (col.Alignment)
                {
                    case HorizontalAlignment.Center: align = System.Windows.Forms.HorizontalAlignment.Center; break;
                    case HorizontalAlignment.Right: align = System.Windows.Forms.HorizontalAlignment.Right; break;
                    default: align = System.Windows.Forms.HorizontalAlignment.Left; break;
                }
                if (col.Alignment != HorizontalAlignment.None)
                    lvw.Columns.Add(col.DisplayName, col.Width, align);
            }

            bool firstval;
            ListViewItem lvwli;
            string s;
            foreach (DataRow row in rows)
            {
                firstval = false;
                lvwli = new ListViewItem();
                foreach (DataSetColumn col in cols)
                {
                    if (col.Alignment == HorizontalAlignment.None)
                        continue;

                    // A non-empty Format is applied with string.Format. For example, Range 200
                    // with "{0} A" shows "200 A", and DTM with "{0:d}" shows only the short date.
                    // An empty Format falls back to the value's ToString.
                    if (col.Format.Length > 0 && row[col.ColumnName] != null)
                        s = string.Format(col.Format, row[col.ColumnName]);
                    else
                        s = row[col.ColumnName].ToString();
                    if (!firstval)
                    {
                        lvwli.Text = s;
                        firstval = true;
                    }
                    else
                    {
                        // Temperature cells whose formatted text is exactly "-100.0 C" are shown
                        // empty. The empty subitem is still added so that the later columns keep
                        // their positions.
                        if (col.ColumnName == "T1" || col.ColumnName == "T2" || col.ColumnName == "T3")
                        {
                            if (s == "-100.0 C")
                            {
                                lvwli.SubItems.Add("");
                                continue;
                            }
                        }
                        lvwli.SubItems.Add(s);
                    }
                }
                lvw.Items.Add(lvwli);
            }
        }

        /// <summary>
        /// Lists every header row and selects the last one. After SN is skipped, the list columns
        /// are DBF, date, time, Range and Mode at indices 0 to 4, then R1Caption through
        /// TCTExtValue at indices 5 to 14. Those later columns get width 0, so only date, time,
        /// range and mode are visible.
        /// </summary>
        private void FillResultGridHeader()
        {
            DataRow[] allRows = _dataSet.Tables["Header"].Select();
            FillListView(lvwResultGridHeader, HeaderColumns, allRows);

            for (int i = 5; i <= 14; i++)
                lvwResultGridHeader.Columns[i].Width = 0;

            // Selecting and focusing the last item makes it the current record. FocusedItem.Text
            // comes from the hidden DBF column, so _CurrentDBF becomes that row's file name. With
            // no rows, _CurrentDBF keeps its previous value.
            if (lvwResultGridHeader.Items.Count > 0)
            {
                lvwResultGridHeader.Items[lvwResultGridHeader.Items.Count - 1].Selected = true;
                lvwResultGridHeader.Items[lvwResultGridHeader.Items.Count - 1].Focused = true;
                lvwResultGridHeader.EnsureVisible(lvwResultGridHeader.Items.Count - 1);
                _CurrentDBF = lvwResultGridHeader.FocusedItem.Text;
            }
        }


        /// <summary>
        /// Returns full paths of the CSV files and then the XML files in the database folder.
        /// Directory.GetFiles throws if the folder does not exist.
        /// </summary>
        public static ArrayList GetAllDataBaseFiles()
        {
            string[] fileNames1 = Directory.GetFiles(DATABASE_FOLDER, DATABASE_SEARCH_PATTERN2);
            string[] fileNames2 = Directory.GetFiles(DATABASE_FOLDER, DATABASE_SEARCH_PATTERN1);
            ArrayList ret = new ArrayList(fileNames1);
            if (fileNames2.Length > 0)
                ret.AddRange(new ArrayList(fileNames2));
            return ret;
        }

        #region File management
        /// <summary>
        /// Rebuilds the header list from disk. XML records are first converted to CSV, the file IDs
        /// are scanned, the file list is sorted by ID, _dataSet is replaced with empty tables, and
        /// each file then adds one header row. Files collected by the loaders for deletion are
        /// removed only after the loop, so the list is not changed while it is being walked.
        /// </summary>
        public void LoadMeasurements(Peldetix.Library.CE.StatusBar statusBar)
        {
            if (!FileSystem.CheckAndCreateTransformerFolder(DATABASE_FOLDER))
                return;

            ConvertXML2CSV(statusBar);

            ArrayList fileNames = Result.GetAllDataBaseFiles();
            NumOfHeaders = fileNames.Count;
            

            // More than 500 files only triggers a two-second status warning; loading continues
            // anyway.
            if (NumOfHeaders > 500)
                statusBar.ShowText(0, string.Format(MainRes2.Result_Status_TooManyDataRecords, NumOfHeaders), 2000);
            
            // Runs before sorting and sets the ID base that WriteDetail and SaveResults use when
            // naming new files.
            _lastFileID = FindHighestIndex(fileNames);

            IComparer myComparer = new FileSortComparer();
            fileNames.Sort(myComparer);
            // Everything below fills a fresh _dataSet, so header rows that ConvertXML2CSV imported
            // into the previous one are not carried over.
            InitializeNewDataSet();

            
            DataTable dtHeader = _dataSet.Tables["Header"];

            ArrayList InvalidFilesToDelete = new ArrayList();

            int i = 1;
            // c is the total shown in every "i of c" status line, and i counts from 1.
            int c = fileNames.Count;
            foreach (object filename in fileNames)
            {
                statusBar.ShowText(0, string.Format(MainRes.Result_LoadingDatabaseStatusInfo, i, c), 500);
                i++;
                Result.LoadMeasurement(filename.ToString(), dtHeader, null, InvalidFilesToDelete);
            }
            // A failed delete shows one message box for that file and does not stop the remaining
            // deletions.
            foreach (string s in InvalidFilesToDelete)
            {
                try
                {
                    File.Delete(s);
                }
                catch (Exception ex)
                {
                    MessageBox1.Show(ex.Message);
                }
            }
            statusBar.ShowText(0, string.Empty);
        }

        /// <summary>
        /// Makes dtDetail hold the rows of record DBF, doing nothing when that record is already
        /// loaded. Rows of an earlier record are cleared first, and passing an empty string after a
        /// record was loaded only clears them. Example: LoadDetails(a) twice reads a's file once; a
        /// following LoadDetails(b) clears a's rows and reads b.
        /// </summary>
        public static void LoadDetails(string DBF, DataTable dtDetail)
        {
            if (DBF == _CurrentDBFDetailsLoaded)
                return;
            
            if (!string.IsNullOrEmpty(_CurrentDBFDetailsLoaded))
            {
                try
                {
                    DataRowCollection rows = dtDetail.Rows;
                    rows.Clear();
                }
                catch { }

                _CurrentDBFDetailsLoaded = string.Empty;
                if (DBF == string.Empty)
                    return;
            }

            // The header table is passed as null, so only detail rows are read. No delete list is
            // passed, so an unreadable XML file is reported but never queued for deletion.
            LoadMeasurement(Path.Combine(DATABASE_FOLDER, DBF), null, dtDetail, null);
            _CurrentDBFDetailsLoaded = DBF;
        }

        /// <summary>
        /// Chooses the reader by how the file name ends, and this check is case-sensitive, so .XML
        /// or .CSV reach the last branch. Any other name is queued for deletion when a list is
        /// given and is otherwise ignored.
        /// </summary>
        public static void LoadMeasurement(string File, DataTable dtHeader, DataTable dtDetail, ArrayList InvalidFilesToDelete)
        {
            if (File.EndsWith(".xml"))
            {
                LoadMeasurementXML(File, dtHeader, dtDetail, InvalidFilesToDelete);
                return;
            }
            if (File.EndsWith(".csv"))
            {
                DataLoadSave.LoadMeasurementCSV(File, dtHeader, dtDetail, InvalidFilesToDelete);
                return;
            }
            if (InvalidFilesToDelete != null)
                InvalidFilesToDelete.Add(File);
        }

        /// <summary>
        /// Reads one XML record into a header row, detail rows, or both, depending on which tables
        /// are non-null. A first reader only checks whether the R3 element has text. The file is
        /// then opened again so that reading starts from the top, and the R3 fields are copied only
        /// if that check succeeded; otherwise those columns stay unset.
        /// </summary>
        public static void LoadMeasurementXML(string File, DataTable dtHeader, DataTable dtDetail, ArrayList InvalidFilesToDelete)
        {
            string fileName = File;
            string DBF = Path.GetFileName(fileName);
            Peldetix.Library.CE.XmlTextReader reader = null;
            try
            {
                reader = new Peldetix.Library.CE.XmlTextReader(fileName);
                reader.MoveToStartElement("R3");
                bool hasR3 = reader.ReadString().Length > 0;
                reader.Close();

                reader = new Peldetix.Library.CE.XmlTextReader(fileName);
                DataRow row = null;
                if (dtHeader != null)
                {
                    row = dtHeader.NewRow();
                    row["DBF"] = DBF;
                    reader.CopyValueToDataRowColumn(row, "DTM");
                    reader.CopyValueToDataRowColumn(row, "SN");
                    reader.CopyValueToDataRowColumn(row, "Range");
                    reader.CopyValueToDataRowColumn(row, "Mode");
                    reader.CopyValueToDataRowColumn(row, "R1Caption");
                    reader.CopyValueToDataRowColumn(row, "R2Caption");
                    if (hasR3)
                        reader.CopyValueToDataRowColumn(row, "R3Caption");
                    reader.CopyValueToDataRowColumn(row, "TCCoeff");
                    reader.CopyValueToDataRowColumn(row, "TCRef");
                    reader.CopyValueToDataRowColumn(row, "TCT1");
                    reader.CopyValueToDataRowColumn(row, "TCT2");
                    reader.CopyValueToDataRowColumn(row, "TCT3");
                    reader.CopyValueToDataRowColumn(row, "TCTExt");
                    reader.CopyValueToDataRowColumn(row, "TCTExtValue");
                    dtHeader.Rows.Add(row);
                }

                // Header-only loads stop here; the finally block still closes the reader.
                if (dtDetail == null)
                    return;

                // Each measurement element becomes one detail row tagged with the file name in
                // DBF; later code selects a record's rows by that tag.
                while (reader.MoveToStartElement("measurement"))
                {
                    row = dtDetail.NewRow();
                    row["DBF"] = DBF;
                    reader.CopyValueToDataRowColumn(row, "Time");
                    reader.CopyValueToDataRowColumn(row, "R1");
                    reader.CopyValueToDataRowColumn(row, "R2");
                    if (hasR3)
                        reader.CopyValueToDataRowColumn(row, "R3");
                    reader.CopyValueToDataRowColumn(row, "R1Value");
                    reader.CopyValueToDataRowColumn(row, "R2Value");
                    if (hasR3)
                        reader.CopyValueToDataRowColumn(row, "R3Value");
                    reader.CopyValueToDataRowColumn(row, "R1PreValue");
                    reader.CopyValueToDataRowColumn(row, "R2PreValue");
                    if (hasR3)
                        reader.CopyValueToDataRowColumn(row, "R3PreValue");
                    reader.CopyValueToDataRowColumn(row, "T1");
                    reader.CopyValueToDataRowColumn(row, "T2");
                    reader.CopyValueToDataRowColumn(row, "T3");
                    reader.CopyValueToDataRowColumn(row, "I");
                    dtDetail.Rows.Add(row);
                }
            }
            catch
            {
                // Any exception while reading ends in a Yes/No prompt that defaults to No. Yes
                // queues the file only when the caller passed a delete list, so detail-only loads
                // never delete anything.
                string message = string.Format(MainRes.Result_InvalidDatabaseFile, Path.GetFileName(fileName));
                if (MessageBox1.Show(message, MainRes.Result_DatabaseError, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.Yes
                    && InvalidFilesToDelete != null)
                {
                    InvalidFilesToDelete.Add(fileName);
                }
            }
            finally
            {
                if (reader != null)
                    reader.Close();
            }
        }
        #endregion File management


        
        #region Eventhandlings
        private void btnResultClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Writes schema.xsd and an Export_&lt;serial&gt;_&lt;timestamp&gt;.xml file into the
        /// export folder. A null or empty argument exports every header row; any other value
        /// exports the header row whose DBF equals _CurrentDBF. The header rows come first,
        /// followed by one detail block per exported record, each produced by loading that record
        /// into the shared Detail table.
        /// </summary>
        private void ExportUSB_XML(string DBF)
        {
            string curDtm = string.Format("Export_{0}_{1:yyyyMMdd_HHmmss}.xml", DeviceControl.GetInstance().SerialNumber, DateTime.Now);
            string outputFile = Path.Combine(EXPORT_DIRROOTDIR, curDtm);
            string outputSchema = Path.Combine(EXPORT_DIRROOTDIR, "schema.xsd");
            if (!FileSystem.CheckAndCreateTransformerFolder(EXPORT_DIRROOTDIR))
            {
                MessageBox1.Show(MainRes.Result_USBDriveNotAvailable, MainRes.Result_USBDriveNotAvailableTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                return;
            }

            StatusForm sf = new StatusForm();
            try
            {
                sf.Show(MainRes2.Results_Status_Exporting_Title, string.Empty, true);

                DataTable dt = _dataSet.Tables["Header"];
                DataTable detail = _dataSet.Tables["Detail"];
                DataLoadSave.ColNames(detail);

                int iSteps = 0;

                using (XmlTextWriter writer = new XmlTextWriter(outputSchema, System.Text.Encoding.UTF8))
                {
                    writer.Indentation = 1;
                    writer.IndentChar = '\t';
                    writer.Formatting = Formatting.Indented;

                    writer.WriteStartDocument(false);
                    
                    // The Header-Detail relation on DBF is added only while the schema is written
                    // and is cleared right after, so the shared _dataSet is left without
                    // relations.
                    _dataSet.Relations.Add(_dataSet.Tables["Header"].Columns["DBF"], _dataSet.Tables["Detail"].Columns["DBF"]);
                    
                    // data
                    dt.WriteXmlSchema(writer, true);

                    _dataSet.Relations.Clear();
                    writer.WriteEndDocument();
                }

                using (XmlTextWriter writer = new XmlTextWriter(outputFile, System.Text.Encoding.UTF8))
                {
                    writer.WriteStartDocument(false);
                    
                    writer.WriteStartElement("WRData");
                    
                    writer.Indentation = 1;
                    writer.IndentChar = '\t';
                    writer.Formatting = Formatting.Indented;

                    if (string.IsNullOrEmpty(DBF))
                    {
                        dt.WriteXml(writer, XmlWriteMode.IgnoreSchema);
                    }
                    else
                    {
                        DataRow DBFHeader = _dataSet.Tables["Header"].Select("DBF = '" + _CurrentDBF + "'")[0];

                        sf.Update(MainRes2.Results_Status_Exporting_Msg_XML);

                        // A separate one-table DataSet holds a copy of the selected header row, so
                        // WriteXml writes only that row. dt then points at this copy, so the loop
                        // below exports only that record's details.
                        DataSet dsx = new DataSet();
                        DataTable dtx = dsx.Tables.Add("Header");
                        foreach (DataSetColumn dsc in Result.HeaderColumns)
                        {
                            if (!dtx.Columns.Contains(dsc.ColumnName))
                                dtx.Columns.Add(dsc.ColumnName, dsc.Type);
                        }
                        dtx.ImportRow(DBFHeader);
                        dtx.WriteXml(writer, XmlWriteMode.IgnoreSchema);

                        dt = dtx;
                    }

                    int rows = dt.Rows.Count;

                    foreach (DataRow dr in dt.Rows)
                    {
                        iSteps++;
                        sf.Update(string.Format("Record {0}/{1}", iSteps, rows));
                        // LoadDetails replaces the Detail table contents with this record's rows
                        // before the table is written. Cancel is checked only after a record is
                        // complete, so the record in progress is always finished.
                        Result.LoadDetails(dr["DBF"].ToString(), detail);
                        CopyGifs(dr["DBF"].ToString());
                        detail.WriteXml(writer, XmlWriteMode.IgnoreSchema);
                        if (sf.Status == StatusForm.DialogStatus.Cancel)
                            break;
                    }
                    writer.WriteEndElement();
                    writer.WriteEndDocument();
                }
                // The path shown to the user names the drive \USB instead of \Hard Disk.
                outputFile = outputFile.Replace(EXPORT_DIRROOT, @"\USB");
                MessageBox1.Show(string.Format(MainRes.Result_SuccessfullyExported, outputFile), MainRes.Result_SuccessfullyExportedTitle);
            }
            catch
            {
                // Any error hides the status form and shows one generic failure message. Files
                // written before the error stay in the export folder.
                sf.Hide();
                MessageBox1.Show(MainRes.Result_NotSuccessfullyExported, MainRes.Result_USBDriveNotAvailable, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
            }
            sf.Close();
            sf.Dispose();
        }
        /// <summary>
        /// Copies, with overwrite, every file in the database folder whose name is the record's
        /// base name followed by an underscore; for record x_000000042.csv the pattern is
        /// x_000000042_*. Works with either a bare file name or a full path, because only the name
        /// part is used.
        /// </summary>
        private void CopyGifs(string FileIn)
        {

            string[] files = Directory.GetFiles(DATABASE_FOLDER, Path.GetFileNameWithoutExtension(FileIn) + @"_*");
            foreach (string f in files)
                File.Copy(f, Path.Combine(EXPORT_DIRROOTDIR, Path.GetFileName(f)), true);
        }

        /// <summary>
        /// Exports the given header rows' record files to the export folder. Because
        /// _bAllInSameFile is set, the lines of every record file are appended in order to one
        /// Export_&lt;serial&gt;_&lt;timestamp&gt;.csv, and each record's companion files are
        /// copied next to it.
        /// </summary>
        private void ExportUSB_CSV(DataRow[] DBFs)
        {
            bool _bAllInSameFile = true;
            
            if (!FileSystem.CheckAndCreateTransformerFolder(EXPORT_DIRROOTDIR))
            {
                MessageBox1.Show(MainRes.Result_USBDriveNotAvailable, MainRes.Result_USBDriveNotAvailableTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                return;
            }


            using (StatusForm sf = new StatusForm())
            {
                try
                {
                    sf.Show(MainRes2.Results_Status_Exporting_Title, string.Empty, true);

                    int rows = DBFs.Length;
                    int iSteps = 0;
                    if (_bAllInSameFile)
                    {
                        string curDtm = string.Format("Export_{0}_{1:yyyyMMdd_HHmmss}.csv", DeviceControl.GetInstance().SerialNumber, DateTime.Now);
                        string outputFile = Path.Combine(EXPORT_DIRROOTDIR, curDtm);
                        using (StreamWriter sw = new StreamWriter(outputFile))
                        {
                            foreach (DataRow dr in DBFs)
                            {
                                string DBFFile = Path.Combine(DATABASE_FOLDER, dr["DBF"].ToString());
                                iSteps++;
                                sf.Update(string.Format("Record {0}/{1}", iSteps, rows));

                                // The source file is copied line by line with WriteLine, so line
                                // endings in the output come from the writer, not from the source.
                                using (StreamReader sr = new StreamReader(DBFFile))
                                {
                                    while(!sr.EndOfStream)
                                        sw.WriteLine(sr.ReadLine());
                                }

                                CopyGifs(DBFFile);
                                if (sf.Status == StatusForm.DialogStatus.Cancel)
                                    break;
                            }
                        }
                        outputFile = outputFile.Replace(EXPORT_DIRROOT, @"\USB");
                        MessageBox1.Show(string.Format(MainRes.Result_SuccessfullyExported, outputFile), MainRes.Result_SuccessfullyExportedTitle);
                    }
                    else
                    {
                        foreach (DataRow dr in DBFs)
                        {
                            iSteps++;
                            sf.Update(string.Format("Record {0}/{1}", iSteps, rows));
                            string DBFFile = Path.Combine(DATABASE_FOLDER, dr["DBF"].ToString());
                            string outputFile = Path.Combine(EXPORT_DIRROOTDIR, dr["DBF"].ToString());
                            File.Copy(DBFFile, outputFile);
                            if (sf.Status == StatusForm.DialogStatus.Cancel)
                                break;
                        }
                    }
                }
                catch
                {
                    sf.Hide();
                    MessageBox1.Show(MainRes.Result_NotSuccessfullyExported, MainRes.Result_USBDriveNotAvailable, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                }
                sf.Close();
                sf.Dispose();
            }
        }

        private void mnuResultExportAllXML_Click(object sender, EventArgs e)
        {
            // null takes ExportUSB_XML's export-everything path.
            ExportUSB_XML(null);
        }

        private void mnuResultExportAllCSV_Click(object sender, EventArgs e)
        {
            ExportUSB_CSV(_dataSet.Tables["Header"].Select());
        }

        /// <summary>
        /// Selects the current record by a DBF filter. With nothing selected the filter matches no
        /// row, and the export file is created empty.
        /// </summary>
        private void mnuResultExportSelCSV_Click(object sender, EventArgs e)
        {
            ExportUSB_CSV(_dataSet.Tables["Header"].Select("DBF = '" + _CurrentDBF + "'"));
        }

        private void mnuResultExportSelXML_Click(object sender, EventArgs e)
        {
            // Passing _CurrentDBF takes ExportUSB_XML's single-record path. If nothing is
            // selected, the string is empty and every record is exported instead.
            ExportUSB_XML(_CurrentDBF);
        }


        /// <summary>
        /// After confirmation, empties the database folder and tries up to ten times while
        /// ClearDirectory or CreateDirectory throws. It then replaces _dataSet with empty tables
        /// and refreshes the list; the refresh happens even if every attempt failed.
        /// </summary>
        private void mnuResultClearAll_Click(object sender, EventArgs e)
        {
            string sQuestion = MainRes.Result_ClearAllMeasurements;
            if (MessageBox2.Show(MainRes.Result_ClearAllMeasurementsTitle, sQuestion, MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                StatusForm sf = new StatusForm();
                sf.Show(MainRes2.Results_Status_Clearing_Title, string.Empty, false);

                int iCount = 0;
                bool Done = false;
                do
                {
                    try
                    {
                        FileSystem.ClearDirectory(DATABASE_FOLDER);
                        Directory.CreateDirectory(DATABASE_FOLDER);
                        Done = true;
                    }
                    catch
                    {
                        iCount++;
                    }
                } while (!Done && (iCount < 10));

                InitializeNewDataSet();
                FillResultGridHeader();
                sf.Close();
                sf.Dispose();
            }
        }

        /// <summary>
        /// Deletes the selected record's header row and files, then refreshes the list.
        /// ClearMeasurement always returns true, so the refresh always runs.
        /// </summary>
        private void mnuResultClearMeasurement_Click(object sender, EventArgs e)
        {
            string sQuestion = MainRes.Result_ClearSelectedMeasurement;
            if (MessageBox2.Show(MainRes.Result_ClearSelectedMeasurementTitle, sQuestion, MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                StatusForm sf = new StatusForm();
                sf.Show(MainRes2.Results_Status_Clearing_Title, string.Format(MainRes2.Results_Status_Clearing_Msg, "1", "1"), false);

                if (ClearMeasurement(_CurrentDBF))
                {
                    FillResultGridHeader();
                }
                sf.Close();
                sf.Dispose();
            }
        }

        /// <summary>
        /// Empties the Detail table and the loaded-record marker, marks the matching header rows
        /// deleted, and then removes the record's files. With an empty DBF it returns after the
        /// table steps without touching the disk.
        /// </summary>
        public static bool ClearMeasurement(string DBF)
        {
            _dataSet.Tables["Detail"].Rows.Clear();
            _CurrentDBFDetailsLoaded = string.Empty;

            DataRow[] rows = _dataSet.Tables["Header"].Select("DBF = '" + DBF + "'");
            foreach (DataRow row in rows)
                row.Delete();

            if (string.IsNullOrEmpty(DBF))
                return true;

            int NumTries = 0;
            bool Done = false;
            do
            {
                try
                {
                    // The mask is the base name plus *.*, so x_000000042.csv also removes
                    // x_000000042_1.gif and any other file whose name starts with x_000000042. Up
                    // to ten attempts are made, and a final failure is not reported.
                    string sFileMask = Path.GetFileNameWithoutExtension(DBF) + "*.*";
                    string[] files = Directory.GetFiles(DATABASE_FOLDER, sFileMask);
                    foreach (string f in files)
                        File.Delete(f);
                    Done = true;
                }
                catch
                {
                    NumTries++;
                }
            }
            while (!Done && (NumTries < 10));

            return true;
        }

        private void lvwResultGridHeader_ItemActivate(object sender, EventArgs e)
        {
            // Activating an item opens its details only while DeviceControl.IsSafeUserActions is
            // true; the menus get the same guard through SetMnuMainEnabled.
            if (DeviceControl.IsSafeUserActions)
                ShowDetails();
        }

        private void lvwResultGridHeader_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The focused item's Text is the hidden DBF column, so _CurrentDBF tracks the selected
            // record's file name, or becomes empty when nothing is focused.
            if (lvwResultGridHeader.FocusedItem != null)
            {
                _CurrentDBF = lvwResultGridHeader.FocusedItem.Text;
                DataRow HeaderRow = _dataSet.Tables["Header"].Select("DBF = '" + _CurrentDBF + "'")[0];
                string sMode = System.Convert.ToString(HeaderRow["Mode"]);
            }
            else
            {
                _CurrentDBF = string.Empty;
            }
        }


        private void mnuResultPrintMeasurement_Click(object sender, EventArgs e)
        {
            // Loads the selected record's details into the shared Detail table before asking the
            // printer to print that record.
            LoadDetails(_CurrentDBF, _dataSet.Tables["Detail"]);
            _printer.PrintMeasurement(_CurrentDBF);
        }

        private void mnuResultPrintAll_Click(object sender, EventArgs e)
        {
            _printer.PrintMeasurementAll();
        }

        private void mnuHRTDiagramRx_Click(object sender, EventArgs e)
        {
            // Opens the HRT dialog only when the selected record has at least one detail row after
            // loading. No selection and no rows both end in the no-data message.
            if (_CurrentDBF.Length > 0)
            {
                LoadDetails(_CurrentDBF, _dataSet.Tables["Detail"]);
                if (_dataSet.Tables["Detail"].Select("DBF = '" + _CurrentDBF + "'").Length > 0)
                {
                    HRT f = new HRT(_dataSet.Tables["Header"], _dataSet.Tables["Detail"], _CurrentDBF);
                    f.ShowDialog();
                    return;
                }
            }
            MessageBox1.Show(MainRes.Result_NoDataAvailable, MainRes.Result_DatabaseError, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
        }
        #endregion Eventhandling

        #region Conversion

        public void ConvertOldDataStructure()
        {
            try
            {
                // Deletes two files at relative paths, ignoring any error.
                File.Delete(@"FFSDISK\WR50_FIRMWARE\DataSet.xml");
                File.Delete(@"FFSDISK\WR50_FIRMWARE\DataSet.xml.old");
            }
            catch { }
        }

        /// <summary>
        /// Converts each XML record in the database folder to a CSV file with the same base name,
        /// reading it through a private temporary dataset. The DBF column is rewritten to the new
        /// .csv name before saving, so the rows in the file match its name. The XML file itself is
        /// left in place.
        /// </summary>
        public void ConvertXML2CSV(Peldetix.Library.CE.StatusBar statusBar)
        {
            string[] FilesXML = Directory.GetFiles(Result.DATABASE_FOLDER, DATABASE_SEARCH_PATTERN1);
            if (FilesXML.Length == 0)
                return;
            DataSet dSet;
            InitializeNewMeasurementDataSet(out dSet);
            DataTable dtHeader = dSet.Tables["Header"];
            DataTable dtDetail = dSet.Tables["Detail"];

            foreach (string fileXML in FilesXML)
            {
                string dbf = Path.GetFileNameWithoutExtension(fileXML) + ".csv";
                string fileCSV = Path.Combine(Result.DATABASE_FOLDER, dbf);
                statusBar.ShowText(0, string.Format("Converting DataRecord {0}", dbf), 500);
                try
                {
                    Result.LoadMeasurementXML(fileXML, dtHeader, dtDetail, null);
                    // Rows[0] is this file's header because the finally block empties both tables
                    // after every file, whether or not the conversion succeeded.
                    SetNewDBF(dbf, dtHeader.Rows[0]);
                    SetNewDBF(dbf, dtDetail.Rows);
                    Result.SaveMeasurement(fileCSV, dbf, dtHeader.Rows[0], dtDetail);
                    // The converted header is also added to the current _dataSet, which must
                    // already exist at this point.
                    _dataSet.Tables["Header"].ImportRow(dtHeader.Rows[0]);
                }
                catch
                {
                    statusBar.ShowText(0, string.Format("Converting failed {0}", dbf), 500);
                }
                finally
                {
                    dtHeader.Rows.Clear();
                    dtDetail.Rows.Clear();
                }
            }
            statusBar.ShowText(0, string.Format("Converting finished"), 500);
        }

        /// <summary>
        /// Replaces _dataSet with a new DataSet holding empty Header and Detail tables built from
        /// the column arrays. A repeated column name such as DTM is added only once.
        /// </summary>
        private void InitializeNewDataSet()
        {
            _dataSet = new DataSet();
            
            DataTable dt;
            if (!_dataSet.Tables.Contains("Header"))
                dt = _dataSet.Tables.Add("Header");
            else
                dt = _dataSet.Tables["Header"];
            foreach (DataSetColumn dsc in Result.HeaderColumns)
                if (!dt.Columns.Contains(dsc.ColumnName))
                    dt.Columns.Add(dsc.ColumnName, dsc.Type);
            

            DataTable dt2;
            if (!_dataSet.Tables.Contains("Detail"))
                dt2 = _dataSet.Tables.Add("Detail");
            else
                dt2 = _dataSet.Tables["Header"];
            foreach (DataSetColumn dsc in Result.DetailColumns)
                if (!dt2.Columns.Contains(dsc.ColumnName))
                    dt2.Columns.Add(dsc.ColumnName, dsc.Type);
        }

        /// <summary>
        /// Create dataset for temporary measurement storage
        /// </summary>
        public void InitializeNewMeasurementDataSet()
        {
            Result.InitializeNewMeasurementDataSet(out _dataSetMeasurement);
        }

        /// <summary>
        /// Builds the same two-table layout as InitializeNewDataSet into a new DataSet returned
        /// through out. It is used for the running measurement and for conversion.
        /// </summary>
        public static void InitializeNewMeasurementDataSet(out DataSet tmpDataSet)
        {
            tmpDataSet = new DataSet();
            DataTable dt = tmpDataSet.Tables.Add("Header");
            foreach (DataSetColumn dsc in Result.HeaderColumns)
                if (!dt.Columns.Contains(dsc.ColumnName))
                    dt.Columns.Add(dsc.ColumnName, dsc.Type);

            DataTable dt2 = tmpDataSet.Tables.Add("Detail");
            foreach (DataSetColumn dsc in Result.DetailColumns)
                if (!dt2.Columns.Contains(dsc.ColumnName))
                    dt2.Columns.Add(dsc.ColumnName, dsc.Type);
        }
        #endregion Conversion

        #region DayaCollection

        public static TimeSpan roundTimespan(TimeSpan tsDelta)
        {
            // Returns its argument unchanged.
            return tsDelta;
        }

        /// <summary>
        /// Appends one reading of the running measurement to _dataSetMeasurement. The first call
        /// while FirstMeasurementSaved is false also creates the header row, allocates a new file
        /// ID and starts the auto-store file. Every call builds a detail row from up to three
        /// channels, hands it to AutoStore when auto-saving is active, and prints it when asked.
        /// </summary>
        public void WriteDetail(TimeSpan TimePast,
            DateTime dtmMeasurementStart,
            DeviceControl.MeasurementData _Result,
            float _Range,
            string strSerialNumber,
            string strMeasurementMode,
            string strR1Capt,
            string strR2Capt,
            string strR3Capt,
            float TCCoeff,
            float TCRef,
            bool TCT1,
            bool TCT2,
            bool TCT3,
            bool TCTExt,
            float TCTExtValue,
            bool bAutoPrintResult,
            bool bFirstMeasurement,
            bool bStoreR1,
            bool bStoreR2,
            bool bStoreR3)
        {
            Config config = Config.GetInstance();
            DataTable dtHeader = _dataSetMeasurement.Tables["Header"];
            DataTable dtDetail = _dataSetMeasurement.Tables["Detail"];

            
            if (!_FirstMeasurementSaved)
            {
                // Incrementing here and reading with false below give the same new ID. For
                // example, a last ID of 41 gives 42 for the file name, and SaveResults later reads
                // 42 again.
                GetNextFileID(true);

                DataRow HeaderRow = dtHeader.NewRow();
                HeaderRow["DTM"] = dtmMeasurementStart;
                HeaderRow["SN"] = strSerialNumber;
                HeaderRow["Range"] = _Range;
                HeaderRow["Mode"] = strMeasurementMode;
                HeaderRow["R1Caption"] = strR1Capt;
                HeaderRow["R2Caption"] = strR2Capt;
                HeaderRow["R3Caption"] = strR3Capt;
                HeaderRow["TCCoeff"] = TCCoeff;
                HeaderRow["TCRef"] = TCRef;
                HeaderRow["TCT1"] = TCT1;
                HeaderRow["TCT2"] = TCT2;
                HeaderRow["TCT3"] = TCT3;
                HeaderRow["TCTExt"] = TCTExt;
                HeaderRow["TCTExtValue"] = TCTExtValue;

                _FirstMeasurementSaved = true;
                // The name combines the start time, to the second, with the nine-digit ID, so ID
                // 42 ends in _000000042.csv. The name is joined to the export root, not the
                // database folder, to form the auto-store file path.
                string DBF = string.Format("{0:yyyyMMdd_HHmmss}_{1:000000000}.csv", dtmMeasurementStart, GetNextFileID(false));
                HeaderRow["DBF"] = DBF;
                string DBFFile = Path.Combine(Result.EXPORT_DIRROOT, DBF);
                dtHeader.Rows.Add(HeaderRow);

                AutoStore.WriteHeader(DBFFile, HeaderRow, dtDetail);
            }
            // Channels that are unused or switched off keep the "--.-" text and zero values.
            string R1 = "--.-";
            float R1Value = 0f;
            float R1PreValue = 0f;
            string R2 = "--.-";
            float R2Value = 0f;
            float R2PreValue = 0f;
            string R3 = "--.-";
            float R3Value = 0f;
            float R3PreValue = 0f;


            // A channel is used only if the configured channel count exceeds its index and its
            // store flag is set. The formatted text is produced only for a nonzero value, but the
            // raw values are stored either way, so a zero reading shows "--.-" and stores 0.
            if (config.UChannels > 0)
            {

                if (bStoreR1)
                {
                    if (_Result.Ch[0].dWidKorrLCTC != 0)
                    {
                        R1 = Format.FormatResult(_Result.dStrom, _Result.Ch[0].dWidKorrLCTC, _Range);
                    }
                    R1Value = _Result.Ch[0].dWidKorrLCTC;
                    R1PreValue = _Result.Ch[0].dWidUnkorrigiert;
                }
            }
            if (config.UChannels > 1)
            {
                if (bStoreR2)
                {
                    if (_Result.Ch[1].dWidKorrLCTC != 0)
                    {
                        R2 = Format.FormatResult(_Result.dStrom, _Result.Ch[1].dWidKorrLCTC, _Range);
                    }
                    R2Value = _Result.Ch[1].dWidKorrLCTC;
                    R2PreValue = _Result.Ch[1].dWidUnkorrigiert;

                }
            }
            if (config.UChannels > 2)
            {
                if (bStoreR3)
                {
                    if (_Result.Ch[2].dWidKorrLCTC != 0)
                    {
                        R3 = Format.FormatResult(_Result.dStrom, _Result.Ch[2].dWidKorrLCTC, _Range);
                    }
                    R3Value = _Result.Ch[2].dWidKorrLCTC;
                    R3PreValue = _Result.Ch[2].dWidUnkorrigiert;
                }
            }

            Zeitmessung z = new Zeitmessung();
            DataRow DetailRow = dtDetail.NewRow();
            z.Capture();
            // DBF stays empty until SaveResults stamps the file name on every row.
            DetailRow["DBF"] = "";
            // Elapsed time as hours, minutes and seconds, with days folded into the hours. For
            // example, 1 day 2 h 3 min 4 s gives 26:03:04, and hours above 99 simply take more
            // digits.
            DetailRow["Time"] = string.Format("{0:D02}:{1:D02}:{2:D02}", TimePast.Days * 24 + TimePast.Hours, TimePast.Minutes, TimePast.Seconds);
            DetailRow["R1"] = R1;
            DetailRow["R2"] = R2;
            DetailRow["R3"] = R3;
            DetailRow["R1Value"] = R1Value;
            DetailRow["R2Value"] = R2Value;
            DetailRow["R3Value"] = R3Value;
            DetailRow["R1PreValue"] = R1PreValue;
            DetailRow["R2PreValue"] = R2PreValue;
            DetailRow["R3PreValue"] = R3PreValue;
            DetailRow["T1"] = _Result.fTemp1;
            DetailRow["T2"] = _Result.fTemp2;
            DetailRow["T3"] = _Result.fTemp3;
            DetailRow["I"] = _Result.dStrom;
            dtDetail.Rows.Add(DetailRow);

            z.Capture();

            z.Capture();

            // The row goes to the auto-store file only when both the configuration and AutoStore's
            // own switch are on.
            if (config.AutoSafeUSB && Peldetix.Firmware.WR50.AutoStore.AutoSafeOn)
                AutoStore.WriteDetailRow(DetailRow);

            if (bAutoPrintResult)
            {
                if (bFirstMeasurement)
                    _printer.PrintMeasurementHeader();
                // The row just added is the last one, so its index is Count - 1. The header is
                // printed first only for the first measurement.
                int iRow = _dataSetMeasurement.Tables["Detail"].Rows.Count - 1;
                _printer.PrintMeasurementDetail(iRow);
            }
        }

        /// <summary>
        /// Returns the largest nine-digit ID found four characters before the end of each name, but
        /// never less than the number of files, since the search starts from List.Count. Names too
        /// short or not numeric at that position are skipped. Example: IDs 5, 7 and 2 in three
        /// files give 7; IDs 1 and 2 in four files give 4.
        /// </summary>
        private int FindHighestIndex(ArrayList List)
        {
            int iHighest = List.Count;
            string s;
            int iFileID;
            foreach (object item in List)
            {
                try
                {
                    s = item.ToString();
                    s = s.Substring(s.Length - 13, 9);
                    iFileID = Convert.ToInt32(s);
                    if (iFileID > iHighest)
                        iHighest = iFileID;
                }
                catch { }
            }
            return iHighest;
        }

        /// <summary>
        /// Scans the disk only on first use, while the ID is still -1. With _bInc true it advances
        /// the ID and returns the new value; with false it returns the last value unchanged.
        /// Example: after a scan finds 7, GetNextFileID(true) returns 8, and GetNextFileID(false)
        /// keeps returning 8 until the next increment.
        /// </summary>
        private int GetNextFileID(bool _bInc)
        {
            if (_lastFileID == -1)
            {
                ArrayList fileNames = GetAllDataBaseFiles();
                _lastFileID = FindHighestIndex(fileNames);
            }
            if (_bInc)
                _lastFileID++;
            return _lastFileID;
        }

        /// <summary>
        /// These overloads write the record file name into the DBF column of one row, a row
        /// collection or a row array. That column is what ties rows to their file.
        /// </summary>
        public static void SetNewDBF(string DBF, DataRow row) 
        {
            row["DBF"] = DBF;
        }
        public static void SetNewDBF(string DBF, DataRowCollection rows)
        {
            foreach (DataRow row in rows)
                SetNewDBF(DBF, row);
        }
        public static void SetNewDBF(string DBF, DataRow[] rows)
        {
            foreach (DataRow row in rows)
                SetNewDBF(DBF, row);
        }

        /// <summary>
        /// Writes the running measurement to a new CSV in the database folder and makes it the
        /// loaded record. Nothing happens without a header row, and a missing folder that cannot be
        /// created shows a warning. The name uses today's date and the ID from
        /// GetNextFileID(false), which is the one WriteDetail allocated; ID 42 gives
        /// &lt;yyyyMMdd&gt;_000000042.csv.
        /// </summary>
        public void SaveResults()
        {
            if (_dataSetMeasurement == null || _dataSetMeasurement.Tables["Header"].Rows.Count == 0)
                return;

            if (!FileSystem.CheckAndCreateTransformerFolder(Result.DATABASE_FOLDER))
            {
                ShowDiskNotReadyWarning(Result.DATABASE_FOLDER);
                return;
            }
            string DBF = string.Format("{0:yyyyMMdd}_{1:000000000}.csv", DateTime.Now, GetNextFileID(false));
            string DBFFile = Path.Combine(Result.DATABASE_FOLDER, DBF);
            DataRow HeaderRow = _dataSetMeasurement.Tables["Header"].Rows[0];

            // Header and detail rows are stamped with the name before saving, so both the file and
            // the Detail-table rows added below carry it.
            SetNewDBF(DBF, HeaderRow);
            SetNewDBF(DBF, _dataSetMeasurement.Tables["Detail"].Rows);

            Result.SaveMeasurement(DBFFile, DBF, HeaderRow, _dataSetMeasurement.Tables["Detail"]);

            // load into current DataSet

            bool allInOneDataSetMeasurements = true;
            if (allInOneDataSetMeasurements)
            {
                try
                {
                    // Copying the rows into _dataSet and setting _CurrentDBFDetailsLoaded lets
                    // LoadDetails treat this record as already loaded, so it is not read back from
                    // disk. Any exception here is swallowed, and the file on disk has already been
                    // written.
                    _dataSet.Tables["Header"].ImportRow(HeaderRow);
                    DataTable detail = _dataSet.Tables["Detail"];
                    detail.Rows.Clear();
                    detail.Merge(_dataSetMeasurement.Tables["Detail"], false);
                    _CurrentDBFDetailsLoaded = DBF;
                }
                catch(Exception ex)
                {
                    ex.ToString();
                }
            }
        }

        public static void SaveMeasurement(string File, string DBF, DataRow HeaderRow, DataTable details)
        {
            // Dispatches on how the file name ends. .xml goes to the XML writer; .csv goes to
            // DataLoadSave with the header as a one-element array plus all detail rows. Any other
            // name writes nothing.
            if (File.EndsWith(".xml"))
                SaveMeasurementXML(File, DBF, HeaderRow, details);
            else if (File.EndsWith(".csv"))
                DataLoadSave.SaveMeasurementCSV(File, DBF, new DataRow[] { HeaderRow }, details.Select());
        }

        /// <summary>
        /// Writes a &lt;measurements&gt; root. Inside it, a &lt;header&gt; element has one child
        /// per distinct HeaderColumns name, and a &lt;details&gt; element has one
        /// &lt;measurement&gt; per detail row. A null header row writes nothing, and an existing
        /// file is deleted first, ignoring errors.
        /// </summary>
        public static void SaveMeasurementXML(string strFileName, string DBFName, DataRow HeaderRow, DataTable details)
        {
            if (HeaderRow != null)
            {
                if (!FileSystem.CheckAndCreateTransformerFolder(Result.DATABASE_FOLDER))
                    return;

                if (FileSystem.FileExists(strFileName))
                {
                    try
                    {
                        File.Delete(strFileName);
                    }
                    catch { }
                }

                ArrayList AlreadyDone = new ArrayList();

                XmlTextWriter writer = new XmlTextWriter(strFileName, System.Text.Encoding.UTF8);
                writer.Indentation = 1;
                writer.IndentChar = '\t';
                writer.Formatting = Formatting.Indented;
                writer.WriteStartDocument();

                writer.WriteStartElement("measurements");

                writer.WriteStartElement("header");
                string FieldName;
                string FieldValue;
                foreach (DataSetColumn col in Result.HeaderColumns)
                {
                    FieldName = col.ColumnName;
                    // AlreadyDone stops the doubled DTM column from being written twice.
                    if (!AlreadyDone.Contains(FieldName))
                    {
                        string FieldType = col.Type.ToString();
                        FieldValue = String.Empty;
                        if (HeaderRow[FieldName] != null)
                        {
                            // DateTime values are written with the invariant culture, so the text
                            // does not depend on regional settings. Other values use their own
                            // ToString, which turns DBNull into an empty element.
                            if (HeaderRow[FieldName].GetType() == typeof(DateTime))
                                FieldValue = Convert.ToString(HeaderRow[FieldName], CultureInfo.InvariantCulture);
                            else
                                FieldValue = HeaderRow[FieldName].ToString();
                        }
                        writer.WriteStartElement(FieldName);
                        writer.WriteString(FieldValue);
                        writer.WriteEndElement();
                        AlreadyDone.Add(FieldName);
                    }
                }
                writer.WriteEndElement();

                writer.WriteStartElement("details");

                string FieldNameDetail;
                string FieldValueDetail;
                foreach (DataRow row in details.Rows)
                {
                    writer.WriteStartElement("measurement");

                    // The list is reset for each row so that every detail row gets each column
                    // once.
                    AlreadyDone.Clear();

                    foreach (DataSetColumn col in Result.DetailColumns)
                    {
                        FieldNameDetail = col.ColumnName;
                        if (!AlreadyDone.Contains(FieldNameDetail))
                        {
                            string FieldTypeDetail = col.Type.ToString();
                            FieldValueDetail = string.Empty;
                            if (row[FieldNameDetail] != null)
                                FieldValueDetail = row[FieldNameDetail].ToString();
                            writer.WriteStartElement(FieldNameDetail);
                            writer.WriteString(FieldValueDetail);
                            writer.WriteEndElement();
                            AlreadyDone.Add(FieldNameDetail);
                        }
                    }
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();

                writer.WriteEndElement();
                writer.WriteEndDocument();
                writer.Flush();
                writer.Close();
            }
        }
        #endregion Data

        /// <summary>
        /// WR50 database command interpreter
        /// </summary>
        public void ExecuteDatabaseCommand(string[] strParams, out string strResponse, out CommandReturn executionCode)
        {
            // The verb is strParams[0], matched case-insensitively through ToLower. The reply goes
            // to strResponse and the status to executionCode. Failed is the default, so any path
            // that returns without setting the code reports failure.
            String quote = "";
            strResponse = string.Empty;
            executionCode = CommandReturn.Failed;
            DataRow headerRow = null;
            string DBF;

            // A single argument is treated as a whole command line and split on spaces; for
            // example, "get2 -1" becomes verb get2 with argument -1.
            if (strParams.Length == 1)
                strParams = strParams[0].Split(' ');
            if ((strParams != null) && (strParams.Length > 0))
            {
                switch (strParams[0].ToLower())
                {
                    // count returns the number of rows in the Header table.
                    case "count":
                        strResponse = _dataSet.Tables["Header"].Rows.Count.ToString();
                        executionCode = CommandReturn.Ok;
                        break;
                    // index renders all header rows as text in memory through
                    // DataLoadSave.WriteHeaderRow and returns that text with EOF.
                    case "index":
                        MemoryStream memStr = new MemoryStream(10000);
                        StreamWriter write = new StreamWriter(memStr);
                        DataRow[] headerRows = _dataSet.Tables["Header"].Select();
                        DataLoadSave.WriteHeaderRow(write, 0, headerRows);
                        write.Flush();
                        memStr.Position = 0;
                        StreamReader outRead = new StreamReader(memStr);
                        strResponse = outRead.ReadToEnd();
                        executionCode = CommandReturn.EOF;
                        break;
                    // hrtload loads the chosen record's details so that a later hrtcalc can
                    // analyse them. It returns no text and leaves executionCode at the Ok set by
                    // GetDBF.
                    case "hrtload":
                        DBF = GetDBF(strParams, out executionCode);
                        if (executionCode != CommandReturn.Ok)
                            return;
                        LoadDetails(DBF, _dataSet.Tables["Detail"]);
                        break;
                    // hrtcalc needs the Heat_Run_Test license and at least one argument. Argument
                    // 1 is the one-based start temperature, argument 2 set to 1 selects the Exp
                    // curve, and argument 3 set to 1 selects Tx mode, which then needs arguments 4
                    // to 6. Example: hrtcalc 2 1 1 1.2 300 75 gives start index 1, Exp, Tx,
                    // RxOrRatio 1.2, TimeOfStableTemperature 300 and StableTemperature 75.
                    case "hrtcalc":
                        if (!RentTime.GetInstance().IsValidLicense(RentTimeOption.Heat_Run_Test))
                        {
                            executionCode = CommandReturn.InvalidLicense;
                            return;
                        }
                        {
                            HRT.CurveType CT = HRT.CurveType.Linear;
                            HRT.HRTMode m = HRT.HRTMode.Rx;
                            int StartTemperature = 0; // one-based
                            float RxOrRatio = 1;
                            float TimeOfStableTemperature = 234.5f;
                            float StableTemperature = 25;
                            if (strParams.Length == 1)
                            {
                                executionCode = CommandReturn.MissingParameter;
                                return;
                            }
                            try
                            {
                                StartTemperature = Convert.ToInt32(strParams[1]) - 1;
                                if (StartTemperature < 0)
                                    StartTemperature = 0;
                                if (strParams.Length >= 3)
                                {
                                    {
                                        if (Convert.ToInt32(strParams[2]) == 1)
                                            CT = HRT.CurveType.Exp;
                                        if (strParams.Length >= 4)
                                        {
                                            int iMode = Convert.ToInt32(strParams[3]);
                                            if (iMode == 1)
                                            {
                                                if (strParams.Length < 7)
                                                {
                                                    executionCode = CommandReturn.MissingParameter;
                                                    return;
                                                }
                                                m = HRT.HRTMode.Tx;
                                                RxOrRatio = (float)Convert.ToSingle(strParams[4]);
                                                TimeOfStableTemperature = Convert.ToSingle(strParams[5]);
                                                StableTemperature = Convert.ToSingle(strParams[6]);
                                            }
                                        }
                                    }
                                }
                            }
                            catch
                            {
                                // Any argument that fails to convert answers Range.
                                executionCode = CommandReturn.Range;
                                return;
                            }

                            executionCode = CommandReturn.Ok;
                            // The analysis uses whichever record was last loaded by hrtload or
                            // another LoadDetails call. With none loaded, the reply text is *80
                            // NoData while the code stays Ok.
                            if (string.IsNullOrEmpty(_CurrentDBFDetailsLoaded) || _dataSet.Tables["Detail"].Rows.Count == 0)
                            {
                                strResponse = @"*80 NoData";
                                return;
                            }

                            strResponse = HRT.AnalyzeData(_dataSet.Tables["Header"], _dataSet.Tables["Detail"], _CurrentDBFDetailsLoaded, 
                                StartTemperature, CT, m, RxOrRatio, TimeOfStableTemperature, StableTemperature);
                        }
                        break;
                    case "get":
                        // get wraps every field in double quotes and then shares the GET2 code.
                        quote = @"""";
                        goto case "GET2";


                    // Send the whole header- and dataset (two tables: result-header and headerdetails combined into one csv file) of 
                    // the selected DBF as csv text.
                    case "GET2":
                        // The verb is lower-cased before the switch, so this upper-case label is
                        // reached only through goto from get and get2. The output has a line of
                        // header column names, a line of this record's header values, a line of
                        // detail column names, and then one line per detail row.
                        StringBuilder sb = new StringBuilder(1024);
                        DBF = GetDBF(strParams, out executionCode);
                        if (executionCode != CommandReturn.Ok)
                            return;
                        // Index [0] requires a header row with this name. GetDBF only returns
                        // names taken from the Header table, or, for the current selection,
                        // checked against it.
                        headerRow = _dataSet.Tables["Header"].Select("DBF = '" + DBF + "'")[0];
                        LoadDetails(DBF, _dataSet.Tables["Detail"]);
                        foreach (DataColumn col in Result._dataSet.Tables["Header"].Columns)
                        {
                            sb.Append(quote);
                            sb.Append(col.ColumnName);
                            sb.Append(quote);
                            sb.Append(Separator);
                        }
                        // The trailing Separator becomes Terminator; with quotes, "DBF","DTM",
                        // ends as "DBF","DTM" followed by \r.
                        sb.Replace(Separator, Terminator, sb.Length - 1, 1);
                        foreach (DataColumn col in Result._dataSet.Tables["Header"].Columns)
                        {
                            sb.Append(quote);
                            sb.Append(string.Format("{0}", headerRow[col]));
                            sb.Append(quote);
                            sb.Append(Separator);
                        }
                        sb.Replace(Separator, Terminator, sb.Length - 1, 1);
                        DataRow[] ds = Result._dataSet.Tables["Detail"].Select("DBF = '" + DBF + "'");
                        foreach (DataColumn col in Result._dataSet.Tables["Detail"].Columns)
                        {
                            sb.Append(quote);
                            sb.Append(col.ColumnName);
                            sb.Append(quote);
                            sb.Append(Separator);
                        }
                        sb.Replace(Separator, Terminator, sb.Length - 1, 1);
                        foreach (DataRow row in ds)
                        {
                            foreach (DataColumn col in Result._dataSet.Tables["Detail"].Columns)
                            {
                                sb.Append(quote);
                                sb.Append(string.Format("{0}",row[col]));
                                sb.Append(quote);
                                sb.Append(Separator);
                            }
                            sb.Replace(Separator, Terminator, sb.Length - 1, 1);
                        }
                        strResponse = sb.ToString();
                        executionCode = CommandReturn.EOF;
                        return;
                    case "get2":
                        // get2 answers with the full path and FileCopy when the record is a CSV
                        // file (checked case-insensitively), so the caller transfers the file
                        // itself. Otherwise it falls back to GET2 text without quotes.
                        DBF = GetDBF(strParams, out executionCode);
                        if (executionCode == CommandReturn.Ok && DBF.ToLower().EndsWith(".csv"))
                        {
                            strResponse = System.IO.Path.Combine(DATABASE_FOLDER, DBF);
                            executionCode = CommandReturn.FileCopy;
                            return;
                        }
                        goto case "GET2";
                        
                    case "del":
                        // del removes the record's detail and header rows, then deletes every file
                        // whose name starts with its base name.
                        DBF = GetDBF(strParams, out executionCode);
                        if (executionCode != CommandReturn.Ok)
                            return;
                        {
                            try
                            {
                                DataRow[] Details = _dataSet.Tables["Detail"].Select("DBF = '" + DBF + "'");
                                foreach (DataRow d in Details)
                                    d.Delete();
                                DataRow[] Headers = _dataSet.Tables["Header"].Select("DBF = '" + DBF + "'");
                                foreach (DataRow h in Headers)
                                    h.Delete();


                                int NumTries = 0;
                                bool Done = false;
                                do
                                {
                                    try
                                    {
                                        // x_000000042.csv gives the mask x_000000042*.*. Up to ten
                                        // attempts are made; if all fail, the ArgumentException
                                        // below turns into Failed.
                                        string[] files = Directory.GetFiles(DATABASE_FOLDER, DBF.Replace(".xml", "*.*").Replace(".csv", "*.*"));
                                        foreach (string f in files)
                                            File.Delete(f);
                                        Done = true;
                                    }
                                    catch
                                    {
                                        NumTries++;
                                    }
                                }
                                while (!Done && (NumTries < 10));

                                if(!Done)
                                    throw new ArgumentException("del");

                                // Invoke runs the list refresh on the thread that owns the form,
                                // because the list view is a control.
                                EventHandler ev = new EventHandler(this.InvokeRefreshDB);
                                this.Invoke(ev);

                                executionCode = CommandReturn.Ok;
                            }
                            catch 
                            {
                                executionCode = CommandReturn.Failed;
                            }
                        }
                        break;
                    
                    case "delall":
                        // delall empties and recreates the database folder with the same ten-try
                        // rule. It then rebuilds _dataSet with empty tables and refreshes the list
                        // on the form's thread.
                        try
                        {
                            int NumTries = 0;
                            bool Done = false;
                            do
                            {
                                try
                                {
                                    FileSystem.ClearDirectory(DATABASE_FOLDER);
                                    Directory.CreateDirectory(DATABASE_FOLDER);
                                    Done = true;
                                }
                                catch
                                {
                                    NumTries++;
                                }
                            }
                            while (!Done && (NumTries < 10));

                            if (!Done)
                                throw new ArgumentException("delall");

                            EventHandler ev = new EventHandler(this.InvokeRefreshDBComplete);
                            this.Invoke(ev);

                            executionCode = CommandReturn.Ok;
                        }
                        catch
                        {
                            executionCode = CommandReturn.Failed;
                        }
                        break;
                    default:
                        // Unknown verbs answer Unknown. An empty parameter array never reaches the
                        // switch and keeps the default Failed.
                        executionCode = CommandReturn.Unknown;
                        break;
                }
            }
        }

        /// <summary>
        /// Resolves the record a command acts on. With no argument it is the current selection,
        /// which must exist in the Header table; with one argument it is a zero-based row index,
        /// where -1 means the last row. More than one argument gives TooManyParameter, a
        /// non-numeric argument gives MissingParameter, and an out-of-range index or empty name
        /// gives Range. Example: with 5 header rows, -1 selects row 4, while 5 answers Range.
        /// </summary>
        private string GetDBF(string[] strValues, out CommandReturn executionCode)
        {
            if (strValues.Length > 2)
            {
                executionCode = CommandReturn.TooManyParameter;
                return string.Empty;
            }

            if (strValues.Length == 1)
            {
                if (string.IsNullOrEmpty(_CurrentDBF) || _dataSet.Tables["Header"].Select("DBF = '" + _CurrentDBF + "'").Length == 0)
                {
                    executionCode = CommandReturn.Range;
                    return string.Empty;
                }
                executionCode = CommandReturn.Ok;
                return _CurrentDBF;
            }

            int index;
            try
            {
                index = Convert.ToInt32(strValues[1]);
            }
            catch
            {
                executionCode = CommandReturn.MissingParameter;
                return string.Empty;
            }

            if(index == -1)
                index = _dataSet.Tables["Header"].Rows.Count - 1;

            string DBF;
            try
            {
                DBF = (String)_dataSet.Tables["Header"].Rows[index]["DBF"];
            }
            catch
            {
                executionCode = CommandReturn.Range;
                return string.Empty;
            }
            if (string.IsNullOrEmpty(DBF))
            {
                executionCode = CommandReturn.Range;
                return string.Empty;
            }
            executionCode = CommandReturn.Ok;
            return DBF;
        }

        private void InvokeRefreshDB(Object o, EventArgs ea)
        {
            // Called through Invoke from del; relists the header rows still in _dataSet.
            FillResultGridHeader();
        }

        private void InvokeRefreshDBComplete(Object o, EventArgs ea)
        {
            // Called through Invoke from delall. The folder is now empty, so it rebuilds _dataSet
            // with empty tables before relisting.
            InitializeNewDataSet();
            FillResultGridHeader();
        }

        private void Result_Load(object sender, EventArgs e)
        {
            // Places the panel below the top and the list view one pixel beyond the panel on every
            // side. It also centres the close button, and lets pending messages run with DoEvents
            // before the grid is filled.
            pnlResults.Location = new Point(-1, 24);
            pnlResults.Size = new Size(322, 192);
            
            lvwResultGridHeader.Location = new Point(-1, -1);
            lvwResultGridHeader.Size = new Size(pnlResults.Width + 2, pnlResults.Height + 2);


            btnResultClose.Location = new Point(Width / 2 - btnResultClose.Width / 2, btnResultClose.Location.Y);
            btnResultClose.BringToFront();

            pnlResults.Visible = true;
            pnlResults.BringToFront();
            Application.DoEvents();

            FillResultGridHeader();
            lvwResultGridHeader.Focus();

            // Menus start enabled or disabled according to DeviceControl.IsSafeUserActions at load
            // time.
            SetMnuMainEnabled(DeviceControl.IsSafeUserActions);
        }

        #region Menu
        public void SetMnuMainEnabled(bool enable)
        {
            // Enables the menus when enable is true. Printing also needs
            // UniversalPrinter.PrintingPossible, and HRT also needs a valid Heat_Run_Test license.
            mnuPrint.Enabled = enable & UniversalPrinter.PrintingPossible;
            mnuClear.Enabled = enable;
            mnuOpen.Enabled = enable;
            mnuExport.Enabled = enable;
            mnuHRT.Enabled = RentTime.GetInstance().IsValidLicense(RentTimeOption.Heat_Run_Test) & enable;
        }

        private void mnuShowDetail_Click(object sender, EventArgs e)
        {
            ShowDetails();
        }

        private void ShowDetails()
        {
            ShowCurrentDetails();
        }

        private void ShowCurrentDetails()
        {
            // Loads the selected record's details and shows them in ResultOpenDetails2. If the
            // dialog reports that every detail was deleted, the header row is removed from the
            // table and the list is refreshed. If the dialog asks for the header, the header
            // dialog opens, and it can in turn call this method again.
            try
            {
                DataTable dtHeader = _dataSet.Tables["Header"];
                DataTable dtDetail = _dataSet.Tables["Detail"];

                Cursor.Current = Cursors.WaitCursor;
                LoadDetails(_CurrentDBF, dtDetail);
                Cursor.Current = Cursors.Default;
                ResultOpenDetails2.ResultShowResult sr;
                DataRow HeaderRow = dtHeader.Select("DBF = '" + _CurrentDBF + "'")[0];
                using (ResultOpenDetails2 rod = new ResultOpenDetails2())
                    sr = rod.ShowDetails(HeaderRow, dtDetail);
                
                GC.Collect();
                if (sr.AllDetailsDeleted)
                {
                    DataRow[] Headers = _dataSet.Tables["Header"].Select("DBF = '" + _CurrentDBF + "'");
                    foreach (DataRow h in Headers)
                        h.Delete();
                    FillResultGridHeader();
                }

                if (sr.ShowHeader)
                    ShowCurrentHeader();
            }
            catch{}
        }

        private void mnuShowHeader_Click(object sender, EventArgs e)
        {
            ShowCurrentHeader();
        }

        private void ShowCurrentHeader()
        {
            // Shows the selected record's header. Choosing details there calls ShowCurrentDetails,
            // so the two dialogs can alternate until one closes without asking for the other.
            // Errors are swallowed.
            try
            {
                DataRow HeaderRow = _dataSet.Tables["Header"].Select("DBF = '" + _CurrentDBF + "'")[0];
                ResultOpenHeader rof = new ResultOpenHeader();
                ResultOpenHeader.ResultOpenHeaderResult r = rof.Show(HeaderRow);
                if (r == ResultOpenHeader.ResultOpenHeaderResult.ShowDetails)
                    ShowCurrentDetails();
            }
            catch
            {
            }
        }
        #endregion Menu

        private void ShowDiskNotReadyWarning(string dir)
        {
            MessageBox1.Show(String.Format("Disk not ready '{0}'", dir));
        }
        #endregion Methods

        #region Dispose
        protected override void Dispose(bool disposing)
        {
            // Only forwards to the base class; the form adds no disposal of its own.
            base.Dispose(disposing);
        }
        #endregion Dispose

        #region Designer generated Code
        #region Control declarations
        private System.Windows.Forms.MainMenu mnuMain;
        private System.Windows.Forms.MenuItem mnuResultPrintMeasurement;
        private System.Windows.Forms.MenuItem mnuResultPrintAll;
        private System.Windows.Forms.MenuItem mnuResultClearMeasurement;
        private System.Windows.Forms.MenuItem mnuResultClearAll;
        private System.Windows.Forms.Panel pnlResults;
        private System.Windows.Forms.Button btnResultClose;
        private System.Windows.Forms.MenuItem mnuResultExportAllXML;
        private System.Windows.Forms.MenuItem mnuPrint;
        private System.Windows.Forms.MenuItem mnuClear;
        private System.Windows.Forms.MenuItem mnuExport;
        private System.Windows.Forms.MenuItem mnuHRT;
        private System.Windows.Forms.MenuItem mnuHRTAnalyze;
        private System.Windows.Forms.MenuItem mnuResultExportSelXML;
        private System.Windows.Forms.MenuItem mnuOpen;
        private System.Windows.Forms.MenuItem mnuOpenDetail;
        private System.Windows.Forms.ListView lvwResultGridHeader;
        private System.Windows.Forms.MenuItem mnuOpenHeader;
        private System.Windows.Forms.MenuItem mnuResultExportSelCSV;
        private System.Windows.Forms.MenuItem mnuResultExportAllCSV;
        #endregion Control declarations

        /// <summary>
        /// Builds the Print, Clear, Open, Export and HRT menus with their items and handlers; texts
        /// and layout come from the resources. Open &gt; Header and Open &gt; Detail call
        /// mnuShowHeader_Click and mnuShowDetail_Click, and the single HRT item calls
        /// mnuHRTDiagramRx_Click. The form is full screen and uses mnuMain as its menu.
        /// </summary>
        private void InitializeComponent()
        {
            Peldetix.Library.CE.Resources.ComponentResourceManager resources = new Peldetix.Library.CE.Resources.ComponentResourceManager(typeof(Result));
            this.mnuMain = new System.Windows.Forms.MainMenu();
            this.mnuPrint = new System.Windows.Forms.MenuItem();
            this.mnuResultPrintMeasurement = new System.Windows.Forms.MenuItem();
            this.mnuResultPrintAll = new System.Windows.Forms.MenuItem();
            this.mnuClear = new System.Windows.Forms.MenuItem();
            this.mnuResultClearMeasurement = new System.Windows.Forms.MenuItem();
            this.mnuResultClearAll = new System.Windows.Forms.MenuItem();
            this.mnuOpen = new System.Windows.Forms.MenuItem();
            this.mnuOpenHeader = new System.Windows.Forms.MenuItem();
            this.mnuOpenDetail = new System.Windows.Forms.MenuItem();
            this.mnuExport = new System.Windows.Forms.MenuItem();
            this.mnuResultExportSelXML = new System.Windows.Forms.MenuItem();
            this.mnuResultExportAllXML = new System.Windows.Forms.MenuItem();
            this.mnuResultExportSelCSV = new System.Windows.Forms.MenuItem();
            this.mnuResultExportAllCSV = new System.Windows.Forms.MenuItem();
            this.mnuHRT = new System.Windows.Forms.MenuItem();
            this.mnuHRTAnalyze = new System.Windows.Forms.MenuItem();
            this.pnlResults = new System.Windows.Forms.Panel();
            this.lvwResultGridHeader = new System.Windows.Forms.ListView();
            this.btnResultClose = new System.Windows.Forms.Button();
            this.pnlResults.SuspendLayout();
            this.SuspendLayout();
            // 
            // mnuMain
            // 
            this.mnuMain.MenuItems.Add(this.mnuPrint);
            this.mnuMain.MenuItems.Add(this.mnuClear);
            this.mnuMain.MenuItems.Add(this.mnuOpen);
            this.mnuMain.MenuItems.Add(this.mnuExport);
            this.mnuMain.MenuItems.Add(this.mnuHRT);
            // 
            // mnuPrint
            // 
            this.mnuPrint.MenuItems.Add(this.mnuResultPrintMeasurement);
            this.mnuPrint.MenuItems.Add(this.mnuResultPrintAll);
            resources.ApplyResources(this.mnuPrint, "mnuPrint");
            // 
            // mnuResultPrintMeasurement
            // 
            resources.ApplyResources(this.mnuResultPrintMeasurement, "mnuResultPrintMeasurement");
            this.mnuResultPrintMeasurement.Click += new System.EventHandler(this.mnuResultPrintMeasurement_Click);
            // 
            // mnuResultPrintAll
            // 
            resources.ApplyResources(this.mnuResultPrintAll, "mnuResultPrintAll");
            this.mnuResultPrintAll.Click += new System.EventHandler(this.mnuResultPrintAll_Click);
            // 
            // mnuClear
            // 
            this.mnuClear.MenuItems.Add(this.mnuResultClearMeasurement);
            this.mnuClear.MenuItems.Add(this.mnuResultClearAll);
            resources.ApplyResources(this.mnuClear, "mnuClear");
            // 
            // mnuResultClearMeasurement
            // 
            resources.ApplyResources(this.mnuResultClearMeasurement, "mnuResultClearMeasurement");
            this.mnuResultClearMeasurement.Click += new System.EventHandler(this.mnuResultClearMeasurement_Click);
            // 
            // mnuResultClearAll
            // 
            resources.ApplyResources(this.mnuResultClearAll, "mnuResultClearAll");
            this.mnuResultClearAll.Click += new System.EventHandler(this.mnuResultClearAll_Click);
            // 
            // mnuOpen
            // 
            this.mnuOpen.MenuItems.Add(this.mnuOpenHeader);
            this.mnuOpen.MenuItems.Add(this.mnuOpenDetail);
            resources.ApplyResources(this.mnuOpen, "mnuOpen");
            // 
            // mnuOpenHeader
            // 
            resources.ApplyResources(this.mnuOpenHeader, "mnuOpenHeader");
            this.mnuOpenHeader.Click += new System.EventHandler(this.mnuShowHeader_Click);
            // 
            // mnuOpenDetail
            // 
            resources.ApplyResources(this.mnuOpenDetail, "mnuOpenDetail");
            this.mnuOpenDetail.Click += new System.EventHandler(this.mnuShowDetail_Click);
            // 
            // mnuExport
            // 
            this.mnuExport.MenuItems.Add(this.mnuResultExportSelXML);
            this.mnuExport.MenuItems.Add(this.mnuResultExportAllXML);
            this.mnuExport.MenuItems.Add(this.mnuResultExportSelCSV);
            this.mnuExport.MenuItems.Add(this.mnuResultExportAllCSV);
            resources.ApplyResources(this.mnuExport, "mnuExport");
            // 
            // mnuResultExportSelXML
            // 
            resources.ApplyResources(this.mnuResultExportSelXML, "mnuResultExportSelXML");
            this.mnuResultExportSelXML.Click += new System.EventHandler(this.mnuResultExportSelXML_Click);
            // 
            // mnuResultExportAllXML
            // 
            resources.ApplyResources(this.mnuResultExportAllXML, "mnuResultExportAllXML");
            this.mnuResultExportAllXML.Click += new System.EventHandler(this.mnuResultExportAllXML_Click);
            // 
            // mnuResultExportSelCSV
            // 
            resources.ApplyResources(this.mnuResultExportSelCSV, "mnuResultExportSelCSV");
            this.mnuResultExportSelCSV.Click += new System.EventHandler(this.mnuResultExportSelCSV_Click);
            // 
            // mnuResultExportAllCSV
            // 
            resources.ApplyResources(this.mnuResultExportAllCSV, "mnuResultExportAllCSV");
            this.mnuResultExportAllCSV.Click += new System.EventHandler(this.mnuResultExportAllCSV_Click);
            // 
            // mnuHRT
            // 
            this.mnuHRT.MenuItems.Add(this.mnuHRTAnalyze);
            resources.ApplyResources(this.mnuHRT, "mnuHRT");
            // 
            // mnuHRTAnalyze
            // 
            resources.ApplyResources(this.mnuHRTAnalyze, "mnuHRTAnalyze");
            this.mnuHRTAnalyze.Click += new System.EventHandler(this.mnuHRTDiagramRx_Click);
            // 
            // pnlResults
            // 
            this.pnlResults.Controls.Add(this.lvwResultGridHeader);
            resources.ApplyResources(this.pnlResults, "pnlResults");
            this.pnlResults.Name = "pnlResults";
            // 
            // lvwResultGridHeader
            // 
            this.lvwResultGridHeader.FullRowSelect = true;
            this.lvwResultGridHeader.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            resources.ApplyResources(this.lvwResultGridHeader, "lvwResultGridHeader");
            this.lvwResultGridHeader.Name = "lvwResultGridHeader";
            // 
            // btnResultClose
            // 
            resources.ApplyResources(this.btnResultClose, "btnResultClose");
            this.btnResultClose.Name = "btnResultClose";
            this.btnResultClose.Click += new System.EventHandler(this.btnResultClose_Click);
            // 
            // Result
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.pnlResults);
            this.Controls.Add(this.btnResultClose);
            this.FullScreen = true;
            this.Menu = this.mnuMain;
            this.Name = "Result";
            this.Load += new System.EventHandler(this.Result_Load);
            this.pnlResults.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion Designer generated Code
    }
}
