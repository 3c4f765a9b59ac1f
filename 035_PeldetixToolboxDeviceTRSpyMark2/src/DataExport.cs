/*
 * Exports records from a TR-Spy Mark 2 device database to a delimited text file or to an Excel
 * workbook with one sheet per record. It also opens a preview through a report add-in loaded by
 * reflection. Run must come first: it stores the driver that Preview, Export and the Driver cast
 * property rely on, then hands this object to DataExportDialog. Export reads the column lists from
 * TRSpyDataAdapter, renames, filters and orders them through TRSpyDataVersionAdapter, loads the
 * rows into the adapter's dsReport and writes them out. Progress goes through the delegate kept
 * from the four-argument Export overload.
 */
using Peldetix.Toolbox.Library.AddIn;
using static Peldetix.Toolbox.Library.AddIn.ReportDataAdapter;
using Peldetix.Toolbox.Library.Common;
using Peldetix.Toolbox.Library.Common.Ressources;
using Peldetix.Toolbox.Library.Communication;
using Peldetix.Toolbox.Library.Driver;
using Peldetix.Toolbox.Library.Excel;
using Peldetix.Toolbox.Library.MessageHandling;
using Peldetix.Toolbox.Device.TRSpyMark2.Driver;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;

namespace Peldetix.Toolbox.Device.TRSpyMark2
{
    public class DataExport : IDataExport
    {
        /// <summary>
        /// Ratio passed to LoadHeaders in both the text branch and the Excel branch.
        /// </summary>
        private const float MAXRATIODEV = 0.5f;
        /// <summary>
        /// Set only by Run; Preview, Export and every Driver-based getter dereference it, so
        /// calling them before Run throws.
        /// </summary>
        protected IDriver _driver;             // Dirver Interface
        /// <summary>
        /// Set by the four-argument Export and never cleared, so a later three-argument call still
        /// reports to the last delegate given.
        /// </summary>
        private DataExportDialog.RefreshProgressDelegate _delProgress; // Delegate to reat progress bar

        #region IDataExport and IAddin implementation

        /// <summary>
        /// Driver casts _driver to TRSpyMark2, so with any other IDriver implementation these
        /// getters throw InvalidCastException.
        /// </summary>
        public string GetDeviceInfo()
        {
            return Driver.GetLongVersion();
        }

        public string GetSerialNumber()
        {
            return Driver.GetSerialNumber();
        }

        public int GetRecordCount()
        {
            return Driver.GetDatabaseRecordCount();
        }

        public void Preview(Form parent)
        {
            // Disconnect, to be able to access database
            _driver.Disconnect();

            try
            {
                // Show record preview using the plug-in TRSpymark2Reports
                var reportDll = $@"{Environment.CurrentDirectory}\Peldetix.Toolbox.Reports.EXE";
                var assembly = Assembly.LoadFile(reportDll);
                // The type is picked by simple name only, in any namespace; with no match, First
                // throws InvalidOperationException, which the general catch shows as a message
                // box.
                var reportclss = assembly.GetTypes()
                    .AsEnumerable()
                    .Where(t => t.Name.Equals("AddInTRSpyMark2"));
                // The created instance is not kept, so the preview work happens inside that
                // constructor, which receives the parent form, the driver, the group name and
                // true.
                Activator.CreateInstance(reportclss.First(), parent, _driver, GroupName, true);
            }
            catch (FileLoadException ex)
            {
                // A FileLoadException is reported with its InnerException formatted into the
                // not-found message; any other failure shows its own message.
                MessageBoxFactory.ShowError(string.Format(
                    CommonMessages.REPORT_ADDIN_NOT_FOUND, ex.InnerException),
                    CommonMessages.TITLE_DATA_EXPORT);
            }
            catch (Exception ex)
            {
                MessageBoxFactory.ShowError(ex.Message,
                    CommonMessages.TITLE_DATA_EXPORT);
            }
        }


        public List<ExportFormat> GetExportFormats()
        {
            return StandardExportFormats.StandardFormats;
        }

        /// <summary>
        /// Keeps the progress delegate in the field and then runs the normal export, which reports
        /// through setExportProgress.
        /// </summary>
        public bool Export(string strFileName, DataExportTypes enmDataExportType,
        out string strErrorMessage, DataExportDialog.RefreshProgressDelegate delProgress)
        {
            _delProgress = delProgress;
            return Export(strFileName, enmDataExportType, out strErrorMessage);
        }

        /// <summary>
        /// Returns true only after a file has been written. A failure sets strErrorMessage and
        /// falls through to the final return false, and any type other than the two text formats
        /// and NewExcelSheet returns false with an empty message.
        /// </summary>
        public bool Export(string strFileName, DataExportTypes enmDataExportType,
        out string strErrorMessage)
        {
            // First disconnect in order not to block the database
            _driver.Disconnect();

            // Reconnect
            _driver.Connect();

            strErrorMessage = string.Empty;

            var cnt = 0;
            // Read while connected; bounds the progress range and, in the Excel branch, the number
            // of sheets.
            var numrecords = Driver.GetDatabaseRecordCount();
            setExportProgress(0, numrecords);

            var traspyHeaderAdapter = new TRSpyDataAdapter(_driver);
            // Copies of the adapter's header and detail column lists; each DataSetColumn pairs a
            // DisplayName, used for renaming, with the ColumnName used to index DataRows.
            var deviceColumnHeaders = new List<DataSetColumn>(traspyHeaderAdapter.getColumnsHeader());
            var deviceColumnDetails = new List<DataSetColumn>(traspyHeaderAdapter.getColumnsDetails());
            var nameAdapter = new TRSpyDataVersionAdapter(deviceColumnHeaders, deviceColumnDetails);

            #region TXT, TAR exports
            if (((enmDataExportType == DataExportTypes.CommaDelimitedTextFile) ||
                 (enmDataExportType == DataExportTypes.TabDelimitedTextFile)))
            {
                var delimiter = string.Empty;
                var valueSeparator = string.Empty;
                var messureSeparator = string.Empty;
                // The tab type puts a bare tab between fields; the comma type actually separates
                // with a semicolon and wraps every field in double quotes.
                switch (enmDataExportType)
                {
                    case DataExportTypes.TabDelimitedTextFile:
                        delimiter = "\t";
                        break;
                    case DataExportTypes.CommaDelimitedTextFile:
                        delimiter = ";";
                        valueSeparator = "\"";
                        messureSeparator = "\"";
                        break;
                }

                try
                {
                    // openFile deletes any existing file first and returns null instead of
                    // throwing, which the check below turns into the creation error.
                    using (var sw = openFile(strFileName))
                    {
                        if (sw == null)
                        {
                            strErrorMessage = string.Format(
                               CommonMessages.TEXT_FILE_CREATION_ERROR,
                               strFileName);
                            return false;
                        }

                        // Don't know if the disconnection is nessesary...
                        Driver.Disconnect();
                        var stringbuilder = new StringBuilder();
                        var blacklist = nameAdapter.blackList();
                        var headerLines = new List<string>();
                        // One empty slot per ExportOrderList entry. Slots are filled by export
                        // position, so the file's column order follows that list, not the device
                        // column order, and a slot no header maps to stays empty.
                        for(int i = 0; i < nameAdapter.ExportOrderList.Count; i++)
                        {
                            headerLines.Add(string.Empty);
                        }

                        #region export header

                        foreach (DataSetColumn header in deviceColumnHeaders)
                        {
                            // A display name without an equivalent is added to the blacklist so
                            // the later passes skip it.
                            var name = nameAdapter.getEquivalentName(header.DisplayName);

                            if (!blacklist.Contains(header.DisplayName))
                            {
                                if (string.IsNullOrEmpty(name))
                                {
                                    blacklist.Add(header.DisplayName);
                                }
                                else
                                {
                                    // Header width is 20 for Date or any name longer than 13
                                    // characters, else 8; e.g. a 14-character name gets 20, while
                                    // Date, with 4 characters, gets 20 only through the explicit
                                    // check.
                                    var maxLength = (name.Equals("Date") ||
                                            (name.Length > 13)) ? 20 : 8;
                                    var exportOrder = nameAdapter.getExportOrder(name);
                                    name = name.FixedLenght(maxLength, false);
                                    if (exportOrder.HasValue)
                                    {
                                        // The stored slot carries its own quotes and delimiter:
                                        // the fixed-length name between double quotes, then ';'
                                        // for the comma type or a tab for the tab type.
                                        headerLines[exportOrder.Value] = $"{messureSeparator}{name}{messureSeparator}{delimiter}";
                                    }
                                }
                            }
                        }

                        // Slots are appended in export order, and empty ones add nothing.
                        foreach(var headerLine in headerLines)
                        {
                            stringbuilder.Append(headerLine);
                        }

                        // Detail column names are appended after the header slots on the same
                        // first line, without an export-order mapping and with width 20 only for
                        // Date.
                        foreach (DataSetColumn header in deviceColumnDetails)
                        {
                            var name = nameAdapter.getEquivalentName(header.DisplayName);
                            if (!blacklist.Contains(header.DisplayName))
                            {
                                if (string.IsNullOrEmpty(name))
                                {
                                    blacklist.Add(header.DisplayName);
                                }
                                else
                                {
                                    var maxLength = name.Equals("Date") ? 20 : 8;
                                    name = name.FixedLenght(maxLength, false);
                                    stringbuilder.Append($"{valueSeparator}{name}{messureSeparator}");
                                    stringbuilder.Append(delimiter);
                                }
                            }
                        }

                        // New Line after headers
                        stringbuilder.Append(Environment.NewLine);

                        #endregion

                        #region export measurements

                        // Fills dsReport.Tables[0] with the record rows; the loop below walks only
                        // headerLines, so each data line holds the header columns in the same
                        // order as the header slots.
                        traspyHeaderAdapter.LoadHeaders(MAXRATIODEV);

                        foreach (DataRow measurement in traspyHeaderAdapter.dsReport.Tables[0].Rows)
                        {
                            foreach (var headerLine in headerLines)
                            {
                                if (blacklist.Contains(nameAdapter.getDataAdapterColName(headerLine))) continue;

                                // Get name from line string
                                var readableHeader = headerLine;
                                // The display name is recovered from the stored slot: quotes and
                                // semicolons are removed, Trim drops the tab and surrounding
                                // whitespace, and getDataAdapterColName maps the result back to
                                // the adapter's display name.
                                readableHeader = readableHeader.Replace("\"", string.Empty);
                                readableHeader = readableHeader.Replace(";", string.Empty);
                                readableHeader = nameAdapter.getDataAdapterColName(readableHeader.Trim());
                                // Maps that display name to its DataRow column name; the first
                                // match wins.
                                var name = deviceColumnHeaders.Where(h => h.DisplayName.Equals(readableHeader))
                                    .Select(h => h.ColumnName)
                                    .FirstOrDefault();

                                // Get measurement
                                var value = measurement[name];

                                // use record index instead of record id starting from 1
                                if (name.Equals("Id"))
                                {
                                    // For example, a stored Id of 4 is written as 5.
                                    value = int.Parse(value.ToString()) + 1;
                                }

                                // Get value with adjusted string length and extra spaces if needed
                                var valuemaxLength = name.Contains("Date") ||
                                              name.Contains("Primary") ||
                                              name.Contains("Secondary")
                                    ? 20
                                    : 8;
                                var valueString = value.ToString().FixedLenght(valuemaxLength, false);
                                var stringLine = $"{valueSeparator}{valueString}{messureSeparator}";

                                stringbuilder.Append(stringLine);
                                stringbuilder.Append(delimiter);
                            }

                            stringbuilder.Append(Environment.NewLine);
                            // cnt is incremented before the call, so the first row reports 1 and
                            // the last reports the row count.
                            setExportProgress(++cnt, numrecords);
                        }

                        #endregion

                        // The whole file is built in memory and written in one call.
                        sw.Write(stringbuilder.ToString());
                        // Close File
                        closeFile(sw);
                    }

                    return true;
                }
                catch (FileNotFoundException)
                {
                    strErrorMessage = string.Format(
                                CommonMessages.FILE_CREATION_FAILED,
                                strFileName);
                }
                catch
                {
                    strErrorMessage = CommonMessages.TEXT_FILE_CREATION_ERROR;
                }
                finally
                {
                    // Runs on success, early return and failure alike, leaving the driver
                    // disconnected after a text export.
                    Driver.Disconnect();
                }
            }

            #endregion

            #region Excel Export

            if (enmDataExportType == DataExportTypes.NewExcelSheet)
            {
                // Don't know if the disconnection is nessesary...
                Driver.Disconnect();

                try
                {
                    // Loads the header rows and the dtResults rows; each result row links to its
                    // record through its Header column, which is compared with the record index i.
                    traspyHeaderAdapter.LoadHeaders(MAXRATIODEV);
                    traspyHeaderAdapter.LoadDetails();

                    var excel = new Excel();
                    var celCounter = 0;
                    var rowCounter = 0;

                    // Record i consists of row i of the header tables plus the result rows whose
                    // Header equals i; its worksheet is named i+1, so sheets run from 1 to
                    // numrecords.
                    for (int i = 0; i < numrecords; i++)
                    {
                        celCounter = 0;
                        excel.CreateSheet((i + 1).ToString());

                        #region Date (fixed line)

                        // Insert date of measurement
                        var header = "Date";
                        // The Date cell on row 0 finds its column by mapping "Date" through
                        // getDataAdapterColName and then to the matching ColumnName.
                        var dateName = deviceColumnHeaders.Where(h => h.DisplayName.Equals(nameAdapter.getDataAdapterColName(header)))
                            .Select(h => h.ColumnName)
                            .FirstOrDefault();
                        var date = traspyHeaderAdapter.dsReport.Tables[0].Rows[i][dateName].ToString();

                        excel.WriteCell(0, 0, header);
                        excel.WriteCell(0, 1, date);

                        #endregion

                        #region Information lines

                        // Each entry writes its name in column 0 and its value in column 1 on the
                        // next row. An Information entry instead skips a row and writes only a
                        // section title: from row 0, the first title lands on row 2 and the next
                        // entry on row 3.
                        foreach (var information in nameAdapter.excelTrafoInformtionHeaders())
                        {
                            if (information.Contains("Information"))
                            {
                                // Don't write in table if information header
                                rowCounter += 2;
                                excel.WriteCell(rowCounter, 0, information);
                            }
                            else if (information.Contains("Test Eq"))
                            {
                                var firmVersion = traspyHeaderAdapter.dsReport.Tables["dTHeader"].Rows[i]["Firmware"].ToString();
                                var dev = traspyHeaderAdapter.dsReport.Tables["dTHeader"].Rows[i]["Serial_Device"].ToString();
                                // Device serial plus the firmware, parsed as a float in the
                                // current culture and shown with two decimals; e.g. serial 123 and
                                // firmware 1.5 give "123  SPY 1.50".
                                date = $"{dev}  SPY {float.Parse(firmVersion):F2}";
                                excel.WriteCell(++rowCounter, 0, information);
                                excel.WriteCell(rowCounter, 1, date);
                            }
                            else
                            {
                                // Get name
                                var exHeader = deviceColumnHeaders
                                    .Where(h => h.DisplayName.Equals(nameAdapter.getDataAdapterColName(information)))
                                    .Select(h => h.ColumnName)
                                    .FirstOrDefault();

                                // get value
                                if (!string.IsNullOrEmpty(exHeader))
                                {
                                    // Taken from the header table when the name maps to a header
                                    // column, otherwise from the first result row of record i.
                                    date = traspyHeaderAdapter.dsReport.Tables["dTHeader"].Rows[i][exHeader].ToString();
                                }
                                else {
                                    // create an extension to value stored
                                    var deHeader = deviceColumnDetails
                                        .Where(d => d.DisplayName.Equals(nameAdapter.getDataAdapterColName(information)))
                                        .Select(d => d.ColumnName)
                                        .FirstOrDefault();
                                    // Only the first result row of record i is used; when the
                                    // record has no result row, the value is empty.
                                    var resultRow = traspyHeaderAdapter.dsReport.Tables["dtResults"].Rows
                                        .Cast<DataRow>()
                                        .FirstOrDefault(r => Convert.ToInt32(r["Header"]) == i);
                                    date = resultRow != null ? resultRow[deHeader].ToString() : string.Empty;
                                }

                                // The entry name and raw value go to getExtensionForResult, and
                                // its return value is what gets written.
                                date = nameAdapter.getExtensionForResult(information, date);

                                excel.WriteCell(++rowCounter, 0, information);
                                excel.WriteCell(rowCounter, 1, date);
                            }
                        }

                        #endregion

                        #region Table heders

                        // Enter 2 blank lines
                        rowCounter += 2;

                        // Enter table headers if existing
                        foreach (var detailheader in nameAdapter.excelTrafoDetails())
                        {
                            // After two blank rows, the excelTrafoDetails names fill one row from
                            // column 0 to the right; the same list drives the column order of the
                            // data rows below.
                            excel.WriteCell(rowCounter, celCounter++, detailheader, true);
                        }

                        #endregion

                        #region Table details

                        // Enter table information
                        foreach (DataRow detailRow in traspyHeaderAdapter.dsReport.Tables["dtResults"].Rows)
                        {
                            // The whole dtResults table is scanned for every record, keeping only
                            // rows whose Header equals i; each match gets its own spreadsheet row.
                            if (Convert.ToInt32(detailRow["Header"]) == i)
                            {
                                rowCounter++;
                                celCounter = 0;
                                foreach (var details in nameAdapter.excelTrafoDetails())
                                {
                                    // Each detail name is mapped to its ColumnName the same way as
                                    // the information lines.
                                    var detailHeader = deviceColumnDetails
                                        .Where(d => d.DisplayName.Equals(nameAdapter.getDataAdapterColName(details)))
                                        .Select(d => d.ColumnName)
                                        .FirstOrDefault();

                                    // Table row
                                    excel.WriteCell(rowCounter, celCounter++, detailRow[detailHeader], true);
                                }
                            }
                        }

                        #endregion
                        // rowCounter and celCounter are reset so the next sheet starts again at
                        // row 0.
                        setExportProgress(++cnt, numrecords);
                        celCounter = 0;
                        rowCounter = 0;
                    }

                    // Columns are fitted and the workbook is saved only after all sheets are
                    // written, so a failure midway saves nothing.
                    excel.AutofitColumnes();
                    excel.Save(strFileName);
                    return true;
                }
                catch (Exception ex)
                {
                    // The exception text is formatted into the message, then the method reaches
                    // the final return false.
                    strErrorMessage = string.Format(
                       CommonMessages.EXCEL_FILE_CREATION_ERROR, ex.Message);
                }
                finally
                {
                    Driver.Disconnect();
                }
            }

            #endregion

            // Reached after any caught failure and for export types that neither branch handles.
            return false;
        }
        #endregion

        #region IAddIn implementation


        /// <summary>
        /// Gets whether the plug-in must be loaded or not
        /// </summary>
        public bool Avilable
        {
            get { return true; }
        }

        /// <summary>
        /// Gets the plug-in title
        /// </summary>
        public string Title
        {
            get
            {
                return ResDataExport.Title;
            }
        }

        /// <summary>
        /// Gets the name of the group in which the Add-In
        /// must be sorted in the toolbox
        /// </summary>
        public string GroupName
        {
            get { return Globals.GroupName; }
        }

        /// <summary>
        /// Gets the plug-in description
        /// </summary>
        public string Description
        {
            get
            {
                return string.Format(CommonMessages.EXPORT_DESCRIPTION, "TR-Spy Mark 2");
            }
        }

        /// <summary>
        /// Gets the plug-in image
        /// </summary>
        public Icon Icon
        {
            get
            {
                // GetManifestResourceStream returns null when the name does not match an embedded
                // resource; a new Icon is created on every read.
                var assembly = Assembly.GetExecutingAssembly();
                var stream = assembly.GetManifestResourceStream(
                   "Peldetix.Toolbox.Device.TRSpyMark2.Resources.DataExport.ico");
                var icon = new Icon(stream);
                return icon;
            }
        }

        /// <summary>
        /// Gets the supported communication types
        /// </summary>
        public CommunicationTypes[] ComTypes
        {
            // A new array on every read, with the serial line as the only type offered: the driver
            // has no USB link (ConfigureUsbPort throws).
            get { return new CommunicationTypes[] { CommunicationTypes.Serial }; }
        }

        /// <summary>
        /// Gets drivertype for this plug-in
        /// </summary>
        public Type DriverType
        {
            // Matches the type that the private Driver property casts to.
            get { return typeof(Driver.TRSpyMark2); }
        }

        /// <summary>
        /// Gets wether the connection must be closed after
        /// running this plug-in or not
        /// </summary>
        public bool CloseConnectionAfterExecution
        {
            get { return false; }
        }

        /// <summary>
        /// Gets wether this plug-in can be started in simulation
        /// mode or not
        /// </summary>
        public bool SimulationSupport
        {
            get { return false; }
        }

        /// <summary>
        /// Gets wether this plug-in is available or not
        /// </summary>
        public bool Available
        {
            get { return true; }
        }

        /// <summary>
        /// This function is called by the Toolbox core
        /// to execute this plug-in.
        /// </summary>
        /// <param name="driver">The driver used for the execution</param>
        /// <param name="owner">The Owner form</param>
        public bool Run(IDriver driver, IWin32Window owner)
        {
            try
            {
                // Stored before the dialog opens, since the dialog receives this object and
                // Preview and Export read _driver.
                _driver = driver;
                using (var dialog = new DataExportDialog())
                {
                    dialog.ShowDialog(this, owner);
                    // Returns true whatever the user did in the dialog; false comes only from an
                    // exception, which is shown and logged.
                    return true;
                }
            }
            catch (Exception ex)
            {
                MessageBoxFactory.ShowError(ex.Message,
                    "TR-Spy Mark II Data Export");
                LogWriter.getInstance().writeError(GetType(), "DataExport", ex.Message, ex.StackTrace);
                return false;
            }
        }
        #endregion

        #region Private methods

        private void setExportProgress(int current, int total)
        {
            // The null check lets the three-argument Export run without a progress callback.
            if (_delProgress != null)
                _delProgress(current, total);
        }

        #endregion

        #region Private properties

        private Driver.TRSpyMark2 Driver
        {
            // Throws InvalidCastException for any other driver type; a null _driver gives null.
            get { return (Driver.TRSpyMark2)_driver; }
        }



        private StreamWriter openFile(string strFileName)
        {
            try
            {
                // Any failure, including one while deleting an existing file, is swallowed and
                // returned as null.
                if (File.Exists(strFileName))
                {
                    File.Delete(strFileName);
                }
                return File.CreateText(strFileName);
            }
            catch
            {
                return null;
            }
        }

        private void closeFile(StreamWriter sw)
        {
            // Flush writes the buffered text before Close; the caller's using block then disposes
            // the writer again.
            sw.Flush();
            sw.Close();
        }

        #endregion
    }
}
