/*
 * Lets the TR1 device export its stored measurements, either shown as a dialog through Run or used
 * directly after Run2. Both entry points only store the driver, and every data member reads it
 * through the Driver property, so one of them must be called before any other member.
 * GetDeviceInfo, GetSerialNumber, GetRecordCount, Preview and Export all query that driver. Export
 * writes a tab-delimited or CSV text file, or an Excel workbook. It reports progress through a
 * delegate that is kept once the four-argument overload has set it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Peldetix.Toolbox.Library.AddIn;
using System.Windows.Forms;
using System.Drawing;
using System.Reflection;
using Peldetix.Toolbox.Library.Driver;
using Peldetix.Toolbox.Library.Communication;
using Peldetix.Toolbox.Library.Excel;
using System.IO;
using Peldetix.Toolbox.Library;

namespace Peldetix.Toolbox.Device.TR1
{
    class DataExport : IDataExport
    {
        #region =====> Private Member <=====
        private IDriver _driver;
        /// <summary>
        /// Stays set after the four-argument Export returns, so later three-argument calls still
        /// report to it; while null, progress is not reported.
        /// </summary>
        private DataExportDialog.RefreshProgressDelegate _delProgress;
        #endregion

        #region =====> IAddIn Implementation <=====
        public bool Available
        {
            get { return true; }
        }

        public string Title
        {
            get { return ResDataExport.Title; }
        }

        public string GroupName
        {
            get { return Globals.GroupName; }
        }

        public string Description
        {
            get { return ResDataExport.Description; }
        }

        public System.Drawing.Icon Icon
        {
            get
            {
                Assembly myAssembly = Assembly.GetExecutingAssembly();
                // A new Icon is built from the embedded resource stream each time the property is
                // read.
                return new Icon(myAssembly.GetManifestResourceStream("Peldetix.Toolbox.Device.TR1.Resources.DataExport.ico"));
            }
        }

        public CommunicationTypes[] ComTypes
        {
            get
            {
                // Only COM port connections are offered for this add-in.
                CommunicationTypes[] types = new CommunicationTypes[1];
                types[0] = CommunicationTypes.COM_PORT;
                return types;
            }
        }

        public Type DriverType
        {
            get { return typeof(Driver); }
        }

        public bool CloseConnectionAfterExecution
        {
            get { return false; }
        }

        public bool SimulationSupport
        {
            get { return false; }
        }

        public bool Run(IDriver driver, IWin32Window owner)
        {
            _driver = driver;

            DataExportDialog dlg = new DataExportDialog();
            // Passes this instance so the dialog can call back into the IDataExport members; Run
            // returns true whatever the dialog result.
            dlg.ShowDialog(this, owner);
            return true;
        }

        public void Run2(IDriver driver)
        {
            // Stores the driver without showing any UI, so Export and the other members can be
            // called directly afterwards.
            _driver = driver;
        }
        #endregion

        #region =====> IDataExport Implementation <=====
        public string GetDeviceInfo()
        {
            return Driver.GetVersion();
        }

        public string GetSerialNumber()
        {
            return Driver.GetSerialNumber();
        }

        public int GetRecordCount()
        {
            return Driver.GetMeasurementCount();
        }

        public void Preview(Form parent)
        {
            parent.Cursor = Cursors.WaitCursor;

            // load all data
            MeasurementSet ms = Driver.GetAllMeasurements();

            // open preview dialog
            PreviewData pd = new PreviewData(ms.GetHeaderData(), ms.GetDetailData());
            // The preview receives the header and detail data of the whole measurement set, loaded
            // in one driver call.
            DataPreviewDialog dlg = new DataPreviewDialog(pd);
            dlg.ShowDialog(parent);

            // reset cursor
            parent.Cursor = Cursors.Default;
        }

        public List<ExportFormat> GetExportFormats()
        {
            // the driver supports all standard export formats
            return StandardExportFormats.StandardFormats;
        }

        public bool Export(string strFileName, DataExportTypes enmDataExportType, out string strErrorMessage, DataExportDialog.RefreshProgressDelegate delProgress)
        {
            _delProgress = delProgress;
            return Export(strFileName, enmDataExportType, out strErrorMessage);
        }

        /// <summary>
        /// Returns true on success, or false with strErrorMessage filled in; exceptions raised
        /// while writing are caught and turned into that message.
        /// </summary>
        public bool Export(string strFileName, DataExportTypes enmDataExportType, out string strErrorMessage)
        {
            // perpare progress bar
            SetExportProgress(0, 0);

            strErrorMessage = string.Empty;

            // The count is read once and used both as the loop bound and as the progress total;
            // with 3 measurements the reports are (0,0), (0,3), (1,3), (2,3), (3,3).
            int nCount = Driver.GetMeasurementCount();
            SetExportProgress(0, nCount);

            if (enmDataExportType == DataExportTypes.TAB_DELIMITED || enmDataExportType == DataExportTypes.CSV)
            {
                // perpare file format
                string strSeparator = string.Empty;
                string LimitTextLeft = string.Empty;
                string LimitTextRight = string.Empty;
                switch (enmDataExportType)
                {
                    // Tab-delimited output leaves values unquoted; CSV uses a semicolon and wraps
                    // every column name and value in double quotes.
                    case DataExportTypes.TAB_DELIMITED: strSeparator = "	"; break;
                    case DataExportTypes.CSV: strSeparator = ";"; LimitTextLeft = "\""; LimitTextRight = "\""; break;
                }

                StreamWriter writer = null;
                try
                {
                    // create file
                    writer = OpenFile(strFileName);
                    // OpenFile catches its own errors and returns null, so this check is where a
                    // failed create is reported.
                    if (writer == null)
                    {
                        strErrorMessage = string.Format(ResDataExport.FileCreationFailed, strFileName);
                        return false;
                    }

                    // write file
                    bool bFirst = true;
                    for (int i = 0; i < nCount; i++)
                    {
                        StringBuilder sb = new StringBuilder();

                        // write all columns
                        Measurement measurement = Driver.GetMeasurement(i);

                        // write column names
                        if (bFirst)
                        {
                            foreach (string strColumn in MeasurementHeader.GetColumns())
                            {
                                sb.Append(LimitTextLeft + strColumn + LimitTextRight);
                                // Every cell is followed by the separator, so each line ends with
                                // one; for CSV columns A and B the line is "A";"B"; followed by
                                // CRLF.
                                sb.Append(strSeparator);
                            }
                            foreach (string strColumn in MeasurementDetail.GetColumns())
                            {
                                sb.Append(LimitTextLeft + strColumn + LimitTextRight);
                                sb.Append(strSeparator);
                            }
                            sb.Append("\r\n");

                            bFirst = false;
                        }


                        // Writes one line per detail and repeats the measurement's header values
                        // at the start of each line; a measurement with no details adds no line.
                        // With header value H1 and detail values D1 and D2, the CSV line is
                        // "H1";"D1";"D2";.
                        foreach (MeasurementDetail detail in measurement.Details)
                        {
                            // write header
                            MeasurementHeader header = measurement.Header;
                            foreach (string strColumn in header.GetValues())
                            {
                                sb.Append(LimitTextLeft + strColumn + LimitTextRight);
                                sb.Append(strSeparator);
                            }

                            // write detail
                            foreach (string strColumn in detail.GetValues())
                            {
                                sb.Append(LimitTextLeft + strColumn + LimitTextRight);
                                sb.Append(strSeparator);
                            }

                            sb.Append("\r\n");
                        }

                        // write line
                        writer.Write(sb.ToString());

                        // set progress
                        SetExportProgress(i + 1, nCount);
                    }

                    // close file
                    CloseFile(writer);

                    // finished
                    return true;
                }
                catch (Exception ex)
                {
                    strErrorMessage = string.Format(ResDataExport.TextFileCreationError, ex.Message);
                    if (writer != null)
                    {
                        // Errors from Close are ignored so the message of the original exception
                        // is the one returned.
                        try { writer.Close(); } catch { }
                    }
                    return false;
                }
            }
            else if (enmDataExportType == DataExportTypes.MICROSOFT_EXCEL)
            {
                // Export to excel

                try
                {
                    // open excel
                    Excel excel = new Excel();

                    bool bFirst = true;
                    for (int i = 0; i < nCount; i++)
                    {
                        // get measurement
                        Measurement measurement = Driver.GetMeasurement(i);

                        // create a worksheet
                        if (bFirst)
                        {
                            // The sheet and its column names are created only while handling the
                            // first measurement, so with zero measurements Save runs without this
                            // sheet being created.
                            excel.CreateSheet(ResDataExport.ExcelOverviewSheetName);

                            // write column name
                            int nColumnIndex = 0;
                            foreach (string strColumn in MeasurementHeader.GetColumns())
                            {
                                excel.WriteCell(0, nColumnIndex++, strColumn);
                            }
                            foreach (string strColumn in MeasurementDetail.GetColumns())
                            {
                                excel.WriteCell(0, nColumnIndex++, strColumn);
                            }

                            bFirst = false;
                        }

                        // write data
                        int nColumn = 0;
                        // write header
                        MeasurementHeader header = measurement.Header;
                        foreach (string strColumn in header.GetValues())
                        {
                            // Column names go to 0 as the second argument position, and
                            // measurement i goes to i + 1, so measurement 0 lands on 1, right
                            // after the names.
                            excel.WriteCell(0, i + 1, nColumn++, strColumn);
                        }

                        // Unlike the text export, all details of one measurement are placed on a
                        // single row after its header values, continuing the column index. With 2
                        // header values and 2 details of 3 values each, columns 0 to 7 are filled.
                        foreach (MeasurementDetail detail in measurement.Details)
                        {
                            // write detail
                            foreach (string strColumn in detail.GetValues())
                            {
                                excel.WriteCell(0, i + 1, nColumn++, strColumn);
                            }
                        }

                        // set progress
                        SetExportProgress(i + 1, nCount);
                    }

                    // save excel file
                    excel.Save(strFileName);

                    // finished
                    return true;
                }
                catch (Exception ex)
                {
                    strErrorMessage = string.Format(ResDataExport.ExcelFileCreationError, ex.Message);
                    return false;
                }
            }

            // format to export is not supported
            strErrorMessage = ResDataExport.UnknownExportFormat;
            return false;
        }

        private Driver Driver
        {
            // The cast throws InvalidCastException when the stored driver is not this device's
            // Driver; while no driver is stored it yields null.
            get { return (Driver)_driver; }
        }

        private void SetExportProgress(int nCurrent, int nTotal)
        {
            if (_delProgress != null)
            {
                _delProgress(nCurrent, nTotal);
            }
        }

        private StreamWriter OpenFile(string strFileName)
        {
            try
            {
                // delete old file
                if (File.Exists(strFileName))
                {
                    // Any existing file is deleted first so the export replaces it; any failure in
                    // deleting or creating the file makes this method return null.
                    File.Delete(strFileName);
                }

                return File.CreateText(strFileName);
            }
            catch 
            {
                return null;
            }
        }

        private void CloseFile(StreamWriter sw)
        {
            // Flushes before closing so buffered text is written to the file.
            sw.Flush();
            sw.Close();
        }

        #endregion
    }
}
