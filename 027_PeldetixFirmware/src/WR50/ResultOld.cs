/*
 * Keeps stored measurement records in a database folder on the board: it defines the column layout
 * of a Header and a Detail table, lists and loads XML or CSV record files into DataTables,
 * converts XML records to CSV, and saves CSV through DataLoadSave. The static constructor works
 * out the folder paths from the active board before any member is used. LoadMeasurements first
 * runs ConvertXML2CSV and then opens a ResultLegacy dialog on the file list. ConvertXML2CSV fills
 * temporary tables built by InitializeNewMeasurementDataSet, renames their DBF values, saves them
 * and copies the header row into the static _dataSet. The static fields _dataSet,
 * _dataSetMeasurement and _CurrentDBFDetailsLoaded hold state shared by every instance and caller.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Windows.Forms;
using static Peldetix.DataAdapter.TrafoProfilStructure;
using Peldetix.Firmware.BaseBoards;
using Peldetix.Firmware.Drivers.Prt;
using Peldetix.Firmware.WR50.ResWR;
using Peldetix.Library.CE;
using Peldetix.Library.CE.Forms;
using System.Collections.Generic;
using StatusBar = Peldetix.Library.CE.StatusBar;

namespace Peldetix.Firmware.WR50
{
    public class ResultOld
    {
        /// <summary>
        /// Used with Directory.GetFiles to pick record files of each format; GetAllDataBaseFiles
        /// lists CSV before XML.
        /// </summary>
        private const string DATABASE_SEARCH_PATTERN1 = "*.xml";
        private const string DATABASE_SEARCH_PATTERN2 = "*.csv";
        private const XmlWriteMode XMLSCHEMAMODE = XmlWriteMode.IgnoreSchema;
        private const char Terminator = '\r';
        private const char Separator = ',';
        private UniversalPrinter _printer;

        /// <summary>
        /// Static, so the loaded-file markers and data sets below are shared across all ResultOld
        /// instances.
        /// </summary>
        public static string _CurrentDBF = string.Empty;
        /// <summary>
        /// Name of the record whose detail rows are in the caller's table; starts as null, which
        /// never equals a real file name, so the first LoadDetails call always loads.
        /// </summary>
        public static string _CurrentDBFDetailsLoaded;
        public static DataSet _dataSet;
        public static DataSet _dataSetMeasurement;
        private bool _FirstMeasurementSaved;
        private int _UChannels;

        public static string DATABASE_FOLDER;
        /// <summary>
        /// These field initializers run before the static constructor body, which assigns all three
        /// again, so the final EXPORT_DIRROOT is the USB key path itself, without the "Hard Disk"
        /// part.
        /// </summary>
        public static string EXPORT_DIRROOT = Path.Combine(ActualBoard.GetBoard.PathUSBKey, "Hard Disk");
        public static string EXPORT_DIRROOTDIR = Path.Combine(EXPORT_DIRROOT, "PeldetixWRxx");
        public static string PATH_EXPORT_UPGRADE = Path.Combine(EXPORT_DIRROOTDIR, "Upgrade");

        /// <summary>
        /// Only assigned in the static constructor; the arrays are readonly, but their struct
        /// elements can still be changed in place.
        /// </summary>
        public static readonly DataSetColumn[] HeaderColumns;
        public static readonly DataSetColumn[] DetailColumns;

        static ResultOld()
        {
            // Date and time are two views of one DTM column with different formats ({0:d} and
            // {0:t}), so the 16 entries here give a table of 15 columns once the Contains checks
            // drop the second DTM.
            HeaderColumns = new DataSetColumn[]
			{
				new DataSetColumn("DBF","",typeof (string),0,HorizontalAlignment.Left,""),
				new DataSetColumn("DTM",MainRes.Result_HeaderColumnDate,typeof (DateTime),80,HorizontalAlignment.Left,"{0:d}"),
				new DataSetColumn("DTM",MainRes.Result_HeaderColumnTime,typeof (DateTime),70,HorizontalAlignment.Right,"{0:t}"),
				new DataSetColumn("SN",MainRes.Result_HeaderColumnSN,typeof (string),0,HorizontalAlignment.Center,""),
				new DataSetColumn("Range",MainRes.Result_HeaderColumnRange,typeof (float),50,HorizontalAlignment.Right,"{0} A"),
				new DataSetColumn("Mode",MainRes.Result_HeaderColumnMode,typeof (string),100,HorizontalAlignment.Left,""),
				new DataSetColumn("R1Caption",MainRes.Result_HeaderColumnR1,typeof (string),50,HorizontalAlignment.Left,""),
				new DataSetColumn("R2Caption",MainRes.Result_HeaderColumnR2,typeof (string),50,HorizontalAlignment.Left,""),
				new DataSetColumn("R3Caption",MainRes.Result_HeaderColumnR3,typeof (string),50,HorizontalAlignment.Left,""),
				new DataSetColumn("TCCoeff",MainRes.Result_HeaderColumnTCCoeff,typeof (float),50,HorizontalAlignment.Right,""),
				new DataSetColumn("TCRef",MainRes.Result_HeaderColumnTCRef,typeof (float),50,HorizontalAlignment.Right,""),
				new DataSetColumn("TCT1",MainRes.Result_HeaderColumnTCT1,typeof (bool),20,HorizontalAlignment.Left,""),
				new DataSetColumn("TCT2",MainRes.Result_HeaderColumnTCT2,typeof (bool),20,HorizontalAlignment.Left,""),
				new DataSetColumn("TCT3",MainRes.Result_HeaderColumnTCT3,typeof (bool),20,HorizontalAlignment.Left,""),
				new DataSetColumn("TCTExt",MainRes.Result_HeaderColumnTCTExt,typeof (bool),20,HorizontalAlignment.Left,""),
				new DataSetColumn("TCTExtValue",MainRes.Result_HeaderColumnTCTExtValue,typeof (float),50,HorizontalAlignment.Right,"")
			};
            // All 15 names are distinct, so each entry becomes one Detail column; R values and
            // their Value/PreValue variants are stored as strings.
            DetailColumns = new DataSetColumn[]
			{
				new DataSetColumn("DBF","",typeof (string),0,HorizontalAlignment.Left,""),
				new DataSetColumn("Time",MainRes.Result_DetailColumnTime,typeof (string),80,HorizontalAlignment.Left,""),
				new DataSetColumn("R1",MainRes.Result_DetailColumnR1,typeof (string),80,HorizontalAlignment.Right,""),
				new DataSetColumn("R2",MainRes.Result_DetailColumnR2,typeof (string),80,HorizontalAlignment.Right,""),
				new DataSetColumn("R3",MainRes.Result_DetailColumnR3,typeof (string),80,HorizontalAlignment.Right,""),
				new DataSetColumn("R1Value",MainRes.Result_DetailColumnR1,typeof (string),0,HorizontalAlignment.Center,""),
				new DataSetColumn("R2Value",MainRes.Result_DetailColumnR2,typeof (string),0,HorizontalAlignment.Center,""),
				new DataSetColumn("R3Value",MainRes.Result_DetailColumnR3,typeof (string),0,HorizontalAlignment.Center,""),
				new DataSetColumn("R1PreValue",MainRes.Result_DetailColumnR1,typeof (string),0,HorizontalAlignment.Center,""),
				new DataSetColumn("R2PreValue",MainRes.Result_DetailColumnR2,typeof (string),0,HorizontalAlignment.Center,""),
				new DataSetColumn("R3PreValue",MainRes.Result_DetailColumnR3,typeof (string),0,HorizontalAlignment.Center,""),
				new DataSetColumn("T1",MainRes.Result_DetailColumnT1,typeof (float),80,HorizontalAlignment.Right,"{0:0.0} C"),
				new DataSetColumn("T2",MainRes.Result_DetailColumnT2,typeof (float),80,HorizontalAlignment.Right,"{0:0.0} C"),
				new DataSetColumn("T3",MainRes.Result_DetailColumnT3,typeof (float),80,HorizontalAlignment.Right,"{0:0.0} C"),
				new DataSetColumn("I",MainRes.Result_DetailColumnI,typeof (float),80,HorizontalAlignment.Right,"")
            };
            // Display names above are read from MainRes here, in the culture in effect when the
            // class is first touched; the instance constructor sets the culture only afterwards.
            IBoard board = ActualBoard.GetBoard;
            DATABASE_FOLDER = Path.Combine(board.PathFirmware, "DATABASE");
            EXPORT_DIRROOT = board.PathUSBKey;
            EXPORT_DIRROOTDIR = Path.Combine(board.PathUSBKey, "PeldetixWRxx");
            PATH_EXPORT_UPGRADE = Path.Combine(EXPORT_DIRROOTDIR, "Upgrade");

            // Done once here, so it runs before GetAllDataBaseFiles, the loaders or the converter
            // first use DATABASE_FOLDER.
            FileSystem.CheckAndCreateTransformerFolder(DATABASE_FOLDER); 
        }

        public ResultOld()
        {
            Config config = Config.GetInstance;

            // MainRes.Culture is set on the type, so every later resource lookup in the program
            // uses this culture, not just this instance.
            MainRes.Culture = config.Culture;
            _printer = UniversalPrinter.GetInstance;
            _UChannels = config.UChannels.Num;
        }

        /// <summary>
        /// Returns the Connect text of the first row whose Ch matches, or an empty string when no
        /// row matches or the list is empty.
        /// </summary>
        private static string FindCaption(IList<WRResultsRow> WRResults, int Ch)
        {
            foreach (WRResultsRow r in WRResults)
                if (r.Ch == Ch)
                    return r.Connect;

            return "";
        }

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

        /// <summary>
        /// Returns the full paths of the CSV files, then the XML files; both lookups run before the
        /// list is filled, so if either one throws, the result is an empty list.
        /// </summary>
        public static ArrayList GetAllDataBaseFiles()
        {
            ArrayList alFiles = new ArrayList();

            try
            {
                string[] s1 = Directory.GetFiles(DATABASE_FOLDER, DATABASE_SEARCH_PATTERN2);
                string[] s2 = Directory.GetFiles(DATABASE_FOLDER, DATABASE_SEARCH_PATTERN1);

                alFiles = new ArrayList(s1);

                if (s2.Length > 0)
                {
                    alFiles.AddRange(new ArrayList(s2));
                }
            }
            catch { }

            return alFiles;
        }

        /// <summary>
        /// Any exception, from the folder scan, the conversion or the dialog, is swallowed, so the
        /// status bar text may be left unchanged.
        /// </summary>
        public void LoadMeasurements(StatusBar statusBar)
        {
            try
            {
                if (!Directory.Exists(DATABASE_FOLDER))
                    return;

                // This array is taken before the conversion below, so CSV files that
                // ConvertXML2CSV writes during this call are not in the list handed to the dialog.
                String[] files = Directory.GetFiles(DATABASE_FOLDER);

                if (files.Length == 0)
                    return;

                //XML-Files zu CSV konvertieren falls vorhanden
                ConvertXML2CSV(statusBar);

                if (files.Length != 0)
                {
                    Peldetix.Firmware.WR50.MeasurementData.ResultLegacy messwerte = new Peldetix.Firmware.WR50.MeasurementData.ResultLegacy(DATABASE_FOLDER, PATH_EXPORT_UPGRADE, files);
                    messwerte.ShowDialog();
                }
                statusBar.ShowText(0, String.Empty);
            }
            catch { }
        }

        [Obsolete("sollte nicht mehr nötig sein")]
        public static void LoadDetails(string DBF, DataTable dtDetail)
        {
            // Caches by file name: asking again for the record already loaded does nothing, so the
            // detail table keeps its rows.
            if (DBF == _CurrentDBFDetailsLoaded)
                return;

            // When another record was loaded, its rows are cleared first; an empty DBF then just
            // leaves the table empty.
            if (!string.IsNullOrEmpty(_CurrentDBFDetailsLoaded))
            {
                try
                {
                    dtDetail.Rows.Clear();
                }
                catch { }

                _CurrentDBFDetailsLoaded = string.Empty;

                if (DBF == string.Empty)
                    return;
            }

            LoadMeasurement(Path.Combine(DATABASE_FOLDER, DBF), null, dtDetail, null);
            // The name is recorded even if the XML loader caught an error, so a later call with
            // the same name does not retry.
            _CurrentDBFDetailsLoaded = DBF;
        }

        [Obsolete("sollte nicht mehr nötig sein")]
        public static void LoadMeasurement(string File, DataTable dtHeader, DataTable dtDetail, ArrayList InvalidFilesToDelete)
        {
            // The extension check is case-sensitive: "A.XML" matches neither branch and is added
            // to InvalidFilesToDelete, which must then be non-null.
            if (File.EndsWith(".xml"))
            {
                LoadMeasurementXML(File, dtHeader, dtDetail, InvalidFilesToDelete);
                return;
            }
            if (File.EndsWith(".csv"))
            {
                Peldetix.Firmware.WR50.MeasurementData.DataLoadSave.LoadMeasurementCSV(File, dtHeader, dtDetail, InvalidFilesToDelete);
                return;
            }
            InvalidFilesToDelete.Add(File);
        }
        /// <summary>
        /// dtHeader and dtDetail may each be null to skip that part; on any read error the user is
        /// asked whether to mark the file for deletion, and the reader is closed in every case.
        /// </summary>
        public static void LoadMeasurementXML(string File, DataTable dtHeader, DataTable dtDetail, ArrayList InvalidFilesToDelete)
        {
            string xmlFileName = File;
            string measurementFileName = Path.GetFileName(xmlFileName);

            XmlTextReader tr = null;

            try
            {
                tr = new XmlTextReader(xmlFileName);

                // First pass only checks whether the R3 element has text; with an empty R3, the R3
                // caption and all R3 detail fields are skipped and stay DBNull.
                tr.MoveToStartElement("R3");
                bool R3abled = tr.ReadString().Length > 0;
                tr.Close();

                // A fresh reader starts again at the beginning of the file, so the header values
                // after the R3 check are read in document order.
                tr = new XmlTextReader(xmlFileName);

                DataRow rowXML = null;

                if (dtHeader != null)
                {
                    rowXML = dtHeader.NewRow();
                    // DBF holds the file name without its folder, e.g. "A.xml", so rows from
                    // several files can be told apart in one table.
                    rowXML["DBF"] = measurementFileName;
                    tr.CopyValueToDataRowColumn(rowXML, "DTM");
                    tr.CopyValueToDataRowColumn(rowXML, "SN");
                    tr.CopyValueToDataRowColumn(rowXML, "Range");
                    tr.CopyValueToDataRowColumn(rowXML, "Mode");
                    tr.CopyValueToDataRowColumn(rowXML, "R1Caption");
                    tr.CopyValueToDataRowColumn(rowXML, "R2Caption");
                    if (R3abled)
                        tr.CopyValueToDataRowColumn(rowXML, "R3Caption");
                    tr.CopyValueToDataRowColumn(rowXML, "TCCoeff");
                    tr.CopyValueToDataRowColumn(rowXML, "TCRef");
                    tr.CopyValueToDataRowColumn(rowXML, "TCT1");
                    tr.CopyValueToDataRowColumn(rowXML, "TCT2");
                    tr.CopyValueToDataRowColumn(rowXML, "TCT3");
                    tr.CopyValueToDataRowColumn(rowXML, "TCTExt");
                    tr.CopyValueToDataRowColumn(rowXML, "TCTExtValue");
                    // The header row is added before the details are read, so if a detail element
                    // fails, this row stays in dtHeader while the catch runs.
                    dtHeader.Rows.Add(rowXML);
                }

                if (dtDetail == null)
                {
                    return;
                }

                // One Detail row per "measurement" element, until none is left; a file without any
                // gives a header row and no detail rows.
                while (tr.MoveToStartElement("measurement"))
                {
                    rowXML = dtDetail.NewRow();
                    rowXML["DBF"] = measurementFileName;
                    tr.CopyValueToDataRowColumn(rowXML, "Time");
                    tr.CopyValueToDataRowColumn(rowXML, "R1");
                    tr.CopyValueToDataRowColumn(rowXML, "R2");
                    if (R3abled)
                        tr.CopyValueToDataRowColumn(rowXML, "R3");
                    tr.CopyValueToDataRowColumn(rowXML, "R1Value");
                    tr.CopyValueToDataRowColumn(rowXML, "R2Value");
                    if (R3abled)
                        tr.CopyValueToDataRowColumn(rowXML, "R3Value");
                    tr.CopyValueToDataRowColumn(rowXML, "R1PreValue");
                    tr.CopyValueToDataRowColumn(rowXML, "R2PreValue");
                    if (R3abled)
                        tr.CopyValueToDataRowColumn(rowXML, "R3PreValue");

                    tr.CopyValueToDataRowColumn(rowXML, "T1");
                    tr.CopyValueToDataRowColumn(rowXML, "T2");
                    tr.CopyValueToDataRowColumn(rowXML, "T3");
                    tr.CopyValueToDataRowColumn(rowXML, "I");

                    dtDetail.Rows.Add(rowXML);
                }
            }
            catch
            {
                string ErrorMessage = string.Format(MainRes.Result_InvalidDatabaseFile, Path.GetFileName(xmlFileName));
                // Button2 (No) is the default; only a Yes adds the file to the deletion list, and
                // only when the caller passed one.
                if (MessageBox1.Show(ErrorMessage, MainRes.Result_DatabaseError, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                {
                    if (InvalidFilesToDelete != null)
                        InvalidFilesToDelete.Add(xmlFileName);
                }
            }
            finally
            {
                if (tr != null)
                    tr.Close();
            }
        }

        /// <summary>
        /// Copies every file in the database folder named after the record plus "_", e.g. "M1_*"
        /// for "M1.csv", into EXPORT_DIRROOTDIR and overwrites files already there.
        /// </summary>
        private void CopyGifs(String FileIn)
        {
            String[] tmp = Directory.GetFiles(DATABASE_FOLDER, Path.GetFileNameWithoutExtension(FileIn) + "_*");
            foreach (String s in tmp)
                File.Copy(s, Path.Combine(EXPORT_DIRROOTDIR, Path.GetFileName(s)), true);
        }

        public void ConvertOldDataStructure()
        {
            // Deletes two fixed files from the firmware folder; nothing is read or converted from
            // them.
            Peldetix.Library.CE.FileSystem.FileDelete(@"FFSDISK\WR50_FIRMWARE\DataSet.xml");
            Peldetix.Library.CE.FileSystem.FileDelete(@"FFSDISK\WR50_FIRMWARE\DataSet.xml.old");
        }

        public void ConvertXML2CSV(StatusBar statusBar)
        {
            //Messungen ohne Details
            String[] fileNames = Directory.GetFiles(DATABASE_FOLDER, DATABASE_SEARCH_PATTERN1);

            //falls File nicht existiert
            if (fileNames.Length == 0)
                return;

            //DataSet and Tables for every file
            DataSet tmpDataSet;
            // One pair of temporary tables is reused for every file; the finally block empties
            // them, so Rows[0] is always the header of the current file.
            InitializeNewMeasurementDataSet(out tmpDataSet); 
            DataTable tmpDtHeader = tmpDataSet.Tables["Header"];
            DataTable tmpDtDetail = tmpDataSet.Tables["Detail"];

            // read all measurements
            foreach (String tmpFileNameXml in fileNames)
            {
                //build csv filename
                string tmpFileNameCsv = Path.GetFileNameWithoutExtension(tmpFileNameXml) + @".csv";
                // "A.xml" in the folder becomes "A.csv" next to it; the XML file itself is kept.
                string tmpFileNameCsvFull = Path.Combine(DATABASE_FOLDER, tmpFileNameCsv);

                // LoadMeasurementXML gets a null deletion list, so a bad file only shows its
                // message box; the empty header table then makes Rows[0] throw, and the catch
                // shows "Converting failed".
                statusBar.ShowText(0, String.Format(@"Converting DataRecord {0}", tmpFileNameCsv), 500);

                try
                {
                    //read xml file
                    LoadMeasurementXML(tmpFileNameXml, tmpDtHeader, tmpDtDetail, null);

                    //prepare for csv
                    SetNewDBF(tmpFileNameCsv, tmpDtHeader.Rows[0]);
                    // Replaces the "A.xml" DBF value set by the loader with "A.csv" in the header
                    // and every detail row, so the saved and imported rows point at the CSV file.
                    SetNewDBF(tmpFileNameCsv, tmpDtDetail.Rows);

                    //save as csv file and add the row 
                    SaveMeasurement(tmpFileNameCsvFull, tmpFileNameCsv, tmpDtHeader.Rows[0], tmpDtDetail);
                    // Needs _dataSet to already hold a Header table; if it does not, this throws
                    // after the CSV was written and the catch shows the failure text.
                    _dataSet.Tables["Header"].ImportRow(tmpDtHeader.Rows[0]);
                }
                catch
                {
                    statusBar.ShowText(0, String.Format(@"Converting failed {0}", tmpFileNameCsv), 500);
                }
                finally
                {
                    // clean up in each run   
                    tmpDtHeader.Rows.Clear();
                    tmpDtDetail.Rows.Clear();
                }
            }
            statusBar.ShowText(0, String.Format(@"Converting finished"), 500);
        }

        private void InitializeNewDataSet()
        {
            // A new DataSet is built on every call, so both tables are created here and the column
            // Contains checks only drop the duplicate DTM entry.
            _dataSet = new DataSet();

            DataTable table;

            if (!_dataSet.Tables.Contains("Header"))
            {
                table = _dataSet.Tables.Add("Header");
            }
            else
            {
                table = _dataSet.Tables["Header"];
            }

            foreach (DataSetColumn column in HeaderColumns)
            {
                if (!table.Columns.Contains(column.ColumnName))
                {
                    table.Columns.Add(column.ColumnName, column.Type);
                }
            }

            if (!_dataSet.Tables.Contains("Detail"))
            {
                table = _dataSet.Tables.Add("Detail");
            }
            else
            {
                table = _dataSet.Tables["Header"];
            }

            foreach (DataSetColumn column in ResultOld.DetailColumns)
            {
                if (!table.Columns.Contains(column.ColumnName))
                {
                    table.Columns.Add(column.ColumnName, column.Type);
                }
            }
        }

        public void InitializeNewMeasurementDataSet()
        {
            // Gives the shared _dataSetMeasurement a fresh, empty pair of Header and Detail
            // tables, replacing any earlier one.
            InitializeNewMeasurementDataSet(out _dataSetMeasurement);
        }

        /// <summary>
        /// Builds a new DataSet with tables named "Header" and "Detail", the names ConvertXML2CSV
        /// looks up; Header gets 15 columns and Detail 15.
        /// </summary>
        public static void InitializeNewMeasurementDataSet(out DataSet tmpDataSet)
        {
            //sets new DataSet
            tmpDataSet = new DataSet();

            //DataTable Header schema
            DataTable tableHeader = tmpDataSet.Tables.Add("Header");
            foreach (DataSetColumn column in ResultOld.HeaderColumns)
            {
                if (!tableHeader.Columns.Contains(column.ColumnName))
                {
                    tableHeader.Columns.Add(column.ColumnName, column.Type);
                }
            }

            //DataTable Detail schema
            DataTable tableDetail = tmpDataSet.Tables.Add("Detail");
            foreach (DataSetColumn column in ResultOld.DetailColumns)
            {
                if (!tableDetail.Columns.Contains(column.ColumnName))
                {
                    tableDetail.Columns.Add(column.ColumnName, column.Type);
                }
            }
        }


        /// <summary>
        /// Saves as csv; xml files are not written
        /// </summary>
        /// <param name="File"></param>
        /// <param name="DBF"></param>
        /// <param name="HeaderRow"></param>
        /// <param name="details"></param>
        public static void SaveMeasurement(String File, String DBF, DataRow HeaderRow, DataTable details)
        {
            // XML targets are skipped without writing, and any extension other than .xml or .csv
            // is also ignored silently.
            if (File.EndsWith(".xml"))
                return;
            if (File.EndsWith(".csv"))
            {
                // The single header row is wrapped in an array, and details.Select() with no
                // filter passes all rows of the detail table.
                Peldetix.Firmware.WR50.MeasurementData.DataLoadSave.SaveMeasurementCSV(File, DBF, new DataRow[] { HeaderRow }, details.Select());
            }
        }

        /// <summary>
        /// Setzt den DBF-Namen in der Zeile
        /// </summary>
        /// <param name="DBF"></param>
        /// <param name="row"></param>
        public static void SetNewDBF(String DBF, DataRow row)
        {
            // Overwrites the DBF column, which every Header and Detail table built from
            // HeaderColumns and DetailColumns contains.
            row["DBF"] = DBF;
        }

        /// <summary>
        /// Applies the same name to every row of the collection, e.g. all detail rows of one
        /// record.
        /// </summary>
        public static void SetNewDBF(String DBF, DataRowCollection rows)
        {
            foreach (DataRow row in rows)
                SetNewDBF(DBF, row);
        }

        public static void SetNewDBF(String DBF, DataRow[] rows)
        {
            foreach (DataRow row in rows)
                SetNewDBF(DBF, row);
        }

        public static TimeSpan roundTimespan(TimeSpan tsDelta)
        {
            return tsDelta;
        }

        /// <summary>
        /// Describes one table column: ColumnName is the DataTable column key, DisplayName the
        /// resource caption, Width a byte (0 to 255), and Format a composite format string such as
        /// "{0:0.0} C" or an empty string.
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
    }
}
