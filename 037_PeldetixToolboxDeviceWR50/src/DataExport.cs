/*
 * Exports the measurements stored on a WR50 device to a tab-separated or quoted
 * semicolon-separated text file or to an Excel workbook, and offers a modal preview. Run stores
 * the driver and opens DataExportDialog, passing this object to it. Every data call goes through
 * the Driver property, which casts the stored IDriver, so Run must come first. The progress
 * overload of Export stores a callback that SetExportProgress invokes after each measurement.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Peldetix.Toolbox.Library.AddIn;
using Peldetix.Toolbox.Library.Driver;
using Peldetix.Toolbox.Library.Excel;

namespace Peldetix.Toolbox.Device.WR50 {
	internal class DataExport : IDataExport {
		/// <summary>
		/// Set only in Run. Until then the Driver property yields null, and any data call throws
		/// NullReferenceException.
		/// </summary>
		private IDriver _driver;
		/// <summary>
		/// A null value means no progress is reported. Once an Export overload sets it, it stays
		/// set for later calls.
		/// </summary>
		private DataExportDialog.RefreshProgressDelegate _delProgress;

		public bool Available {
			get { return true; }
		}

		public string Title {
			get { return DataExport_Resources.Title; }
		}

		public string GroupName {
			get { return Globals.GroupName; }
		}

		public string Description {
			get { return DataExport_Resources.Description; }
		}

		public Icon Icon {
			get {
				System.Reflection.Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
				return new Icon(assembly.GetManifestResourceStream(@"Peldetix.Toolbox.Device.WR50.Resources.DataExport.ico"));
			}
		}

		public Peldetix.Toolbox.Library.Communication.CommunicationTypes[] ComTypes {
			get {
				return new Peldetix.Toolbox.Library.Communication.CommunicationTypes[] {
					Peldetix.Toolbox.Library.Communication.CommunicationTypes.Usb,
					Peldetix.Toolbox.Library.Communication.CommunicationTypes.Serial,
				};
			}
		}

		public Type DriverType {
			get { return typeof(Driver); }
		}

		public bool CloseConnectionAfterExecution {
			get { return false; }
		}

		public bool SimulationSupport {
			get { return false; }
		}

		public bool Run(IDriver driver, IWin32Window owner) {
			_driver = driver;

			DataExportDialog ctrl = new DataExportDialog();
			// Run returns true whatever the dialog result is.
			ctrl.ShowDialog(this, owner);
			
			return true;
		}

		public string GetDeviceInfo() {
			return Driver.GetVersion();
		}
		public string GetSerialNumber() {
			return Driver.GetSerialNumber();
		}

		public int GetRecordCount() {
			return Driver.GetMeasurementCount();
		}

		/// <summary>
		/// Reads every measurement in one call and turns the result into the header and detail
		/// tables built by MeasurementSet. It then shows them modally and resets the cursor when
		/// the dialog closes.
		/// </summary>
		public void Preview(Form parent) {
			parent.Cursor = Cursors.WaitCursor;

			MeasurementSet measurementSet = Driver.GetAllMeasurements();

			PreviewData previewData = new PreviewData(measurementSet.GetHeaderData(), measurementSet.GetDetailData());
			DataPreviewDialog frm = new DataPreviewDialog(previewData);
			frm.ShowDialog(parent);

			parent.Cursor = Cursors.Default;
		}

		public List<ExportFormat> GetExportFormats() {
			return StandardExportFormats.StandardFormats;
		}

		/// <summary>
		/// The callback stays stored after this call, so later calls to the plain overload also
		/// report through it.
		/// </summary>
		public bool Export(string strFileName, DataExportTypes enmDataExportType, out string strErrorMessage, DataExportDialog.RefreshProgressDelegate delProgress) {
			_delProgress = delProgress;
			return Export(strFileName, enmDataExportType, out strErrorMessage);
		}

		public bool Export(string strFileName, DataExportTypes enmDataExportType, out string strErrorMessage) {
			// Reports 0 of 0 before the count is read, then 0 of N.
			SetExportProgress(0, 0);
			strErrorMessage = string.Empty;

			int nAnzahlMesswerte = Driver.GetMeasurementCount();
			SetExportProgress(0, nAnzahlMesswerte);
			// Only the two text types take this branch. Tab mode writes fields bare, while
			// semicolon mode wraps each field in double quotes. Every field, including the last,
			// is followed by the separator. For example, values a and b in semicolon mode give
			// "a";"b"; followed by CRLF.
			if (enmDataExportType == DataExportTypes.TextTabulator || enmDataExportType == DataExportTypes.TextSemicolonFixed) {
				string strSeparator = string.Empty;
				string strDelimiter = string.Empty;
				string strDelimiterEnd = string.Empty;
				switch(enmDataExportType) {
					case DataExportTypes.TextTabulator: strSeparator = "\t"; break;
					case DataExportTypes.TextSemicolonFixed: strSeparator = ";"; strDelimiter = "\""; strDelimiterEnd = "\""; break;
				}

				try {
					StreamWriter sw = OpenFile(strFileName);
					if (sw == null) {
						strErrorMessage = string.Format(DataExport_Resources.FileCreationFailed, strFileName);
						return false;
					}

					// The column-title line is written once, before the first measurement's rows.
					// With zero measurements the file is created but left empty.
					bool bIsFirst = true;
					for (int n = 0; n < nAnzahlMesswerte; n++) {
						StringBuilder sb = new StringBuilder();

						Measurement   measurement = Driver.GetMeasurement(n);

						if (bIsFirst) {
							foreach (string strHeader in MeasurementHeader.GetColumns()) {
								sb.Append(strDelimiter + strHeader +strDelimiterEnd);
								sb.Append(strSeparator);
							}
							foreach (string strDetail in MeasurementDetail.GetColumns()) {
								sb.Append(strDelimiter + strDetail + strDelimiterEnd);
								sb.Append(strSeparator);
							}
							sb.Append("\r\n");
							bIsFirst = false;
						}

						// Writes one line per detail row, and each line repeats the measurement's
						// header values before that row's own values. A measurement with no
						// details adds no data line.
						foreach (MeasurementDetail item in measurement.Details) {
							foreach(string strHeaderItem in measurement.Header.GetValues()) {
								sb.Append(strDelimiter + strHeaderItem + strDelimiterEnd);
								sb.Append(strSeparator);
							}
							foreach (string strItem in item.GetValues()) {
								sb.Append(strDelimiter + strItem + strDelimiterEnd);
								sb.Append(strSeparator);
							}
							sb.Append("\r\n");
						}

						// Text is written per measurement, and progress then reports n+1 of the
						// total.
						sw.Write(sb.ToString());
						SetExportProgress(n + 1, nAnzahlMesswerte);
					}
					
					CloseFile(sw);
				}
				catch (Exception e) {
					strErrorMessage = string.Format(DataExport_Resources.TextFileCreationError, e.Message);
					return false;
				}
			}
			else if (enmDataExportType == DataExportTypes.Excel) {
				try {
					// In the Excel branch the workbook is saved only after every measurement is
					// written. Any exception ends the export with ExcelFileCreationError and the
					// exception message.
					Excel excel = new Excel();

					bool bFirst = true;
					for (int n = 0; n < nAnzahlMesswerte; n++) {
						Measurement measurement = Driver.GetMeasurement(n);
						if (bFirst) {
							// The overview sheet and its header titles are created only once,
							// before the first measurement.
							excel.CreateSheet(DataExport_Resources.ExcelOverviewSheetName);
							int m = 0;
							foreach (string strHeader in MeasurementHeader.GetColumns()) {
								excel.WriteCell(0, m++, strHeader);
							}
							bFirst = false;
						}

						int nRow = 0;
						foreach (string strHeaderData in measurement.Header.GetValues()) {
							// This four-argument call keeps 0 and n+1 fixed for the measurement
							// and advances the third argument once per header value.
							excel.WriteCell(0,n+1, nRow++, strHeaderData);
						}
						
						// Each measurement then gets its own sheet, named with the 1-based number
						// n+1. It holds the detail titles in row 0 and the detail rows from row 1.
						excel.CreateSheet(string.Format(DataExport_Resources.ExcelSheetName, n + 1));
						int nCol = 0;
						foreach (string strCellHeader in MeasurementDetail.GetColumns()) {
							excel.WriteCell(0, nCol++, strCellHeader);
						}
						int nRow2 = 1;
						nCol = 0;
						foreach (MeasurementDetail item in measurement.Details) {
							foreach (string strItem in item.GetValues()) {
								excel.WriteCell(nRow2, nCol++, strItem);
							}
							nRow2++;
							nCol = 0;
						}
                        SetExportProgress(n+1, nAnzahlMesswerte);
					}
					excel.Save(strFileName);
				}
				catch (Exception e) {
					strErrorMessage = string.Format(DataExport_Resources.ExcelFileCreationError, e.Message);
					return false;
				}
			}
			else {
				// Any export type other than the two text types and Excel lands here.
				strErrorMessage = DataExport_Resources.UnknownExportFormat;
				return false;
			}

			return true;
		}

		private Driver Driver {
			get { return (Driver)_driver; }
		}

		private void SetExportProgress(int nCurrent, int nTotal) {
			if (_delProgress != null) {
				_delProgress(nCurrent, nTotal);
			}
		}

		/// <summary>
		/// An existing file is deleted first, so the export replaces it. Any failure while deleting
		/// or creating is swallowed and returns null, which Export reports as FileCreationFailed.
		/// </summary>
		private StreamWriter OpenFile(string strFileName) {
			try {
				if (File.Exists(strFileName)) {
					File.Delete(strFileName);
				}

				return File.CreateText(strFileName);
			}
			catch {
				return null;
			}
		}
		private void CloseFile(StreamWriter sw) {
			sw.Flush();
			sw.Close();
		}
	}
}
