using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Peldetix.Toolbox.Library.Communication;
using Peldetix.Toolbox.Library.Driver;

namespace Peldetix.Toolbox.Library.AddIn
{
	/// <summary>
	/// A function of a device program that the Toolbox lists and runs with the device's driver.
	/// </summary>
	public interface IAddIn
	{
		bool Available { get; }

		string Title { get; }

		string GroupName { get; }

		string Description { get; }

		Icon Icon { get; }

		CommunicationTypes[] ComTypes { get; }

		/// <summary>
		/// The IDriver class the host creates and connects before Run.
		/// </summary>
		Type DriverType { get; }

		bool CloseConnectionAfterExecution { get; }

		bool SimulationSupport { get; }

		bool Run(IDriver driver, IWin32Window owner);
	}

	/// <summary>
	/// Add-in that exports the stored measurements of a device through DataExportDialog.
	/// </summary>
	public interface IDataExport : IAddIn
	{
		string GetDeviceInfo();

		string GetSerialNumber();

		int GetRecordCount();

		void Preview(Form parent);

		List<ExportFormat> GetExportFormats();

		bool Export(string strFileName, DataExportTypes enmDataExportType, out string strErrorMessage, DataExportDialog.RefreshProgressDelegate delProgress);
	}

	/// <summary>
	/// Add-in that loads new firmware into a device through FirmwareUpdateDialog.
	/// </summary>
	public interface IFirmwareUpdate : IAddIn
	{
		string GetDeviceInfo();

		string GetSerialNumber();

		Version GetVersion();

		string GetDefaultExtension();

		string GetFilters();

		bool IsValidFirmwareFile(string strFirmwareFileName, out Version fileVersion);

		bool Update(string strFirmwareFile, out string errorMessage, FirmwareUpdateDialog.RefreshProgressDelegate delProgress);

		bool IsRebootRequired();
	}

	/// <summary>
	/// Export file kinds. The spellings of the device programs for one kind are names of the same
	/// value.
	/// </summary>
	public enum DataExportTypes
	{
		TAB_DELIMITED = 0,
		TabDelimitedTextFile = TAB_DELIMITED,
		TextTabulator = TAB_DELIMITED,
		CSV = 1,
		CommaDelimitedTextFile = CSV,
		TextSemicolonFixed = CSV,
		MICROSOFT_EXCEL = 2,
		NewExcelSheet = MICROSOFT_EXCEL,
		Excel = MICROSOFT_EXCEL
	}

	/// <summary>
	/// One entry of the export format list: shown name, file dialog filter and extension.
	/// ReadOnly formats take part in the filter list but are not offered for export.
	/// </summary>
	public class ExportFormat
	{
		public ExportFormat(string name, string filter, string defaultExtension, DataExportTypes dataExportType, bool readOnly = false)
		{
			Name = name;
			Filter = filter;
			DefaultExtension = defaultExtension;
			DataExportType = dataExportType;
			ReadOnly = readOnly;
		}

		public string Name { get; }

		public string Filter { get; }

		public string DefaultExtension { get; }

		public DataExportTypes DataExportType { get; }

		public bool ReadOnly { get; }
	}

	/// <summary>
	/// The export formats every device program offers.
	/// </summary>
	public static class StandardExportFormats
	{
		public static List<ExportFormat> StandardFormats
		{
			get
			{
				return new List<ExportFormat>
				{
					new ExportFormat("Text (tab delimited)", "Text (tab delimited) (*.txt)|*.txt", "txt", DataExportTypes.TAB_DELIMITED),
					new ExportFormat("CSV (semicolon delimited)", "CSV (semicolon delimited) (*.csv)|*.csv", "csv", DataExportTypes.CSV),
					new ExportFormat("Microsoft Excel", "Microsoft Excel (*.xlsx)|*.xlsx", "xlsx", DataExportTypes.MICROSOFT_EXCEL)
				};
			}
		}

		/// <summary>
		/// The export type of the format with the given name.
		/// </summary>
		/// <exception cref="ArgumentException">No format has this name.</exception>
		public static DataExportTypes FindDataExportType(List<ExportFormat> formats, string name)
		{
			var format = formats.FirstOrDefault(f => f.Name == name);
			if (format == null)
			{
				throw new ArgumentException("Unknown export format: " + name, nameof(name));
			}

			return format.DataExportType;
		}
	}

	/// <summary>
	/// The tables DataPreviewDialog shows. Row 0 holds the column titles; column 0 holds the record
	/// key that links a detail row to its header row.
	/// </summary>
	public class PreviewData
	{
		public PreviewData(string[,] headers, string[,] details)
		{
			Headers = headers;
			Details = details;
		}

		public string[,] Headers { get; }

		public string[,] Details { get; }
	}
}
