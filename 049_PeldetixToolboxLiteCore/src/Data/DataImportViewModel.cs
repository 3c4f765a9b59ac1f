/*
 * Lets the user pick transformer measurement checks read from a device, then either import them as
 * zipped profile archives into the document folder or delete them from the device's internal
 * memory. On construction it loads every dataset through the device controller and builds one
 * selectable item per check. In Synchronize mode it lists only checks whose measurements are newer
 * than what earlier imports recorded in the controller's ImportedData list. The OK command imports
 * first: each selected check is written through Transformer into a fresh temp folder, its import
 * record is replaced, and each folder is zipped. It then deletes the marked checks and asks the
 * window to close. The measurements collection, the per-pass temp folder path and ImportedData are
 * the state shared between loading, filtering and importing.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using log4net;
using Peldetix.DataAdapter;
using Peldetix.Toolbox.Library.Helpers;
using Peldetix.Toolbox.Library.MVVM;
using Peldetix.Toolbox.Library.MVVM.Extended;
using Peldetix.Toolbox.Lite.Device;
using Peldetix.Toolbox.Lite.Core.Properties;

namespace Peldetix.Toolbox.Lite.Core.Data
{
	/// <summary>
	/// View model for the import/synchronize dialog; the mode passed in decides both the busy text
	/// and how items are filtered into the list.
	/// </summary>
	internal class DataImportViewModel : ViewModelBase
	{
		/// <summary>
		/// Text shown by the busy indicator; IsBusy sets it, so callers normally do not assign it
		/// directly.
		/// </summary>
		private string busyContent;

		/// <summary>
		/// Destination folder for the .prof archives, fixed at construction.
		/// </summary>
		private readonly string dataPath;
		private IDeviceController deviceController;
		private bool isBusy;
		private readonly ObservableCollection<MeasurementItem> measurements;
		private readonly DataImportMode mode;
		/// <summary>
		/// Set by CreateTempWorkingFolder at the start of each import pass and read by
		/// GetFolderName, ZipAndMoveFiles and RemoveTempWorkingFolder; it is null until the first
		/// import.
		/// </summary>
		private string tempDir;

		public DataImportViewModel(IMessenger messenger, IDeviceController controller, DataImportMode mode)
		{
			this.mode = mode;
			MessengerInstance = messenger;
			deviceController = controller;

			measurements = new ObservableCollection<MeasurementItem>();
			// The view binds to this default view, so items added to measurements later in
			// FillSelectionCollection appear without rebinding.
			MeasurementCollectionView = CollectionViewSource.GetDefaultView(measurements);

			OkCommand = new RelayCommand(OkCommandExecuted, OkCommandCanExecute);
			SelectAllCommand = new RelayCommand(SelectAllCommandExecuted);
			ImportAllCommand = new RelayCommand(ImportAllCommandExecuted);
			CancelCommand = new RelayCommand(CancelCommandExecuted);

			dataPath = AppController.GetDocumentFolder();

			// LoadData is async void, so the constructor returns before data arrives; the list
			// fills in later while IsBusy is true.
			LoadData();
		}

		public string BusyContent
		{
			get { return busyContent; }
			set
			{
				busyContent = value;
				RaisePropertyChanged(() => BusyContent);
			}
		}

		public RelayCommand CancelCommand { get; }

		/// <summary>
		/// Setting true picks a wait message matching the mode; setting false clears the message.
		/// Any mode other than Import or Synchronize leaves the previous text in place.
		/// </summary>
		public bool IsBusy
		{
			get { return isBusy; }
			set
			{
				isBusy = value;
				RaisePropertyChanged(() => IsBusy);

				if (value)
				{
					switch (mode)
					{
						case DataImportMode.Import:
							BusyContent = Resources.LOADING_WAIT_MESSAGE;
							break;

						case DataImportMode.Synchronize:
							BusyContent = Resources.SYNCHRONIZING_DATA_WAIT_MESSAGE;
							break;
					}
				}
				else
				{
					BusyContent = null;
				}
			}
		}

		public ICollectionView MeasurementCollectionView { get; }

		public RelayCommand OkCommand { get; }

		public RelayCommand SelectAllCommand { get; }

		public RelayCommand ImportAllCommand { get; }

		/// <summary>
		/// These four flags are computed on every read, so LoadData raises change notifications for
		/// them once the list is filled in order to show or hide each measurement tab.
		/// </summary>
		public bool TrMeasurementsVisible => measurements.Any(m => m.TRMeasurementCount > 0);

		/// <summary>
		/// With no driver, the null-conditional makes the name empty and the title becomes " | Data
		/// Import".
		/// </summary>
		public string WindowTitle => deviceController.Driver?.DeviceName + " | Data Import";

		public bool WrMeasurementsVisible => measurements.Any(m => m.WRMeasurementCount > 0);

		public bool CtMeasurementsVisible => measurements.Any(m => m.CTMeasurementCount > 0);

		public bool CapoMeasurementsVisible => measurements.Any(m => m.CAPOMeasurementCount > 0);

		private void CancelCommandExecuted()
		{
			log.Info("Sending close parent window notification message");

			// Closes the window indirectly: a receiver of the messenger must recognise
			// CLOSE_WINDOW_NOTIFICATION. This is also used as the close step after OK, on empty
			// synchronize results and when nothing changed.
			MessengerInstance.Send(new NotificationMessage(CLOSE_WINDOW_NOTIFICATION));
		}

		/// <summary>
		/// Runs on the background thread of ImportData. It returns None when the file does not
		/// exist, so the caller zips straight away. Otherwise it sends a question dialog and waits
		/// for the answer, deleting the file on Yes so that ZipFile.CreateFromDirectory does not
		/// fail on an existing target.
		/// </summary>
		private async Task<MessageBoxResult> CheckFileExistsAndAskWhatToDo(string filename)
		{
			MessageBoxResult result = MessageBoxResult.None;

			if (File.Exists(filename))
			{
				await ExtendedDispatcher.RunAsync(() =>
				{
					string message = string.Format(Resources.REWRITE_FILE_DIALOG_QUESTION, filename);
					log.Info("Send question dialog " + message);

					MessengerInstance.Send(new DialogMessage(message,
						r =>
						{
							result = r;
						}));
				});

				// Polls every millisecond until the dialog callback writes a value other than None
				// into the captured result variable; this blocks the calling thread until the user
				// answers.
				while (result == MessageBoxResult.None)
				{
					Thread.Sleep(1);
				}

				log.Info(string.Format("Qustion dialog result: {0}", result));

				if (result == MessageBoxResult.Yes)
				{
					log.Info("Delete file \"" + filename + "\"");
					File.Delete(filename);
				}
			}

			return result;
		}

		private void CreateTempWorkingFolder()
		{
			// A new GUID per call gives each import pass its own folder under the user temp path,
			// so the existence check normally takes the create branch.
			tempDir = Path.Combine(Path.GetTempPath(), string.Format("tbl.{0}", Guid.NewGuid()));

			if (!Directory.Exists(tempDir))
			{
				log.Info("Create working folder name: " + tempDir);
				Directory.CreateDirectory(tempDir);
			}
			else
			{
				log.Info("Working folder exists, using: " + tempDir);
			}
		}

		/// <summary>
		/// True when at least one measurement type has both header rows and result rows anywhere in
		/// the dataset. This check covers the whole dataset, not one particular check.
		/// </summary>
		private static bool DataSetHasMeasurements(TrafoProfilStructure ds)
		{
			bool result = ds.WRHeader.Count > 0 && ds.WRResults.Count > 0 ||
			              ds.TRHeader.Count > 0 && ds.TRResults.Count > 0 ||
			              ds.CTHeader.Count > 0 && ds.CTResults.Count > 0 ||
			              ds.CAPOHeader.Count > 0 && ds.CAPOResult.Count > 0;
			return result;
		}

		private async Task DeleteData()
		{
			// Delete flags are independent of Import flags, so an item can be both imported and
			// then removed from the device in the same OK action.
			List<MeasurementItem> measurementItems = measurements.Where(m => m.Delete).ToList();

			if (measurementItems?.Count > 0)
			{
				foreach (MeasurementItem item in measurementItems)
				{
					// The device identifies a check by the first profile's Guid and the check date
					// formatted with the invariant culture, e.g. "03/15/2021 14:05:00".
					string profileId = item.DataSet.Profiles[0].Guid.ToString();
					string checkId = item.MeasurementDate.ToString(CultureInfo.InvariantCulture);

					// A failed delete is only logged; the loop continues with the remaining items.
					if (await Task.Run(() => deviceController.Driver.DeleteTrafoCheck(profileId, checkId)))
					{
						log.Info("Removed measurement (profile id: " + profileId +
						         " | check id: " + checkId + ") from internal memory");
					}
					else
					{
						log.Error("Failed to remove measurement (profile id: " + profileId +
						          " | check id: " + checkId + ") from internal memory");
					}
				}
			}
		}

		/// <summary>
		/// Builds one MeasurementItem per TrafoCheck row of every dataset, counts its headers and
		/// results per measurement type, and lets HandleAddItemToList decide inclusion and the
		/// default Import flag.
		/// </summary>
		private void FillSelectionCollection(IEnumerable<TrafoProfilStructure> datasetCollection)
		{
			log.Info("Assembling measurement import selection collection...");

			if (datasetCollection != null)
			{
				log.Info(string.Format("Measurements import selection collection contains {0} profiles",
					datasetCollection.Count()));

				List<MeasurementItem> importList = new List<MeasurementItem>();

				foreach (TrafoProfilStructure ds in datasetCollection)
				{
					// The DataSetHasMeasurements test below does not depend on the row, so either
					// every check of a dataset is considered or none is.
					foreach (TrafoProfilStructure.TrafoCheckRow row in ds.TrafoCheck)
					{
						// check if there are any measurements at all
						if (DataSetHasMeasurements(ds))
						{
							MeasurementItem item = new MeasurementItem(ds)
							{
								MeasurementDate = row.Date,
								ProfileName = row.ProfilesRow.Name,
								ProfileType = row.ProfilesRow.AddInfoTrafoType,
								Import = true
							};

							// Each counter overwrites LastMeasurementTime when its type has
							// headers, so the value that remains comes from the last type in this
							// call order (CAPO, then CT, then WR, then TR) that has any.
							GetTurnRatioMeasurementCount(ds, row, item);
							GetWindingResistanceMeasurementCount(ds, row, item);
							GetCTResistanceMeasurementCount(ds, row, item);
							GetCapoResistanceMeasurementCount(ds, row, item);

							HandleAddItemToList(importList, item);
						}
					}
				}

				// Seeds the ImportAll toggle: if every listed item is preselected, importAll is
				// true and the first press clears all Import flags. An empty list also yields
				// true.
				importAll = importList.Count(i => !i.Import) == 0;

				if (importList.Count < 1)
				{
					OnNoDataFoundAction();
				}
				else
				{
					foreach (MeasurementItem item in importList)
					{
						// Any change on an item, such as toggling Import or Delete, re-evaluates
						// whether OK is enabled.
						item.PropertyChanged += (s, e) => OkCommand.RaiseCanExecuteChanged();
						measurements.Add(item);
					}

					OkCommand.RaiseCanExecuteChanged();
				}
			}
			else
			{
				log.Info("Dataset collection is null, no data for import selection");
			}
		}

		private string GetFolderName(MeasurementItem item)
		{
			// The folder name comes from Helper from the device name, check date and profile name.
			// ZipAndMoveFiles later uses that name as the archive file name.
			string folderName = Helper.FormatZipFileFolderName(deviceController.Driver.DeviceName,
				item.MeasurementDate, item.ProfileName);
			return Path.Combine(tempDir, folderName);
		}

		private static void GetTurnRatioMeasurementCount(TrafoProfilStructure ds, TrafoProfilStructure.TrafoCheckRow row, MeasurementItem item)
		{
			// The query is lazy, so Count, Max and the foreach each re-run the filter over the
			// header table.
			EnumerableRowCollection<DataRow> headers = HeaderQueryConstructor(ds, row, TR_HEADER);
			item.TRMeasurementCount = headers.Count();

			if (item.TRMeasurementCount > 0)
			{
				// Column names differ per type; CT uses "MeasDate" while the others use "Date".
				item.LastMeasurementTime = headers.Max(x => x.Field<DateTime>(TR_MEAS_DATE));
			}

			foreach (DataRow h in headers)
			{
				// Results are linked to a header by equal DateTime values in the header-id column.
				// For example, a header with two matching result rows adds 2.
				item.TRResultCount += ResultQueryConstructor(ds, h, TR_RESULTS, TR_HEADER_ID).Count();
			}
		}

		private static void GetWindingResistanceMeasurementCount(TrafoProfilStructure ds, TrafoProfilStructure.TrafoCheckRow row, MeasurementItem item)
		{
			EnumerableRowCollection<DataRow> headers = HeaderQueryConstructor(ds, row, WR_HEADER);
			item.WRMeasurementCount = headers.Count();

			if (item.WRMeasurementCount > 0)
			{
				item.LastMeasurementTime = headers.Max(x => x.Field<DateTime>(WR_MEAS_DATE));
			}

			foreach (DataRow h in headers)
			{
				item.WRResultCount += ResultQueryConstructor(ds, h, WR_RESULTS, WR_HEADER_ID).Count();
			}
		}

		private static void GetCTResistanceMeasurementCount(TrafoProfilStructure ds, TrafoProfilStructure.TrafoCheckRow row, MeasurementItem item)
		{
			EnumerableRowCollection<DataRow> headers = HeaderQueryConstructor(ds, row, CT_HEADER);
			item.CTMeasurementCount = headers.Count();

			if (item.CTMeasurementCount > 0)
			{
				item.LastMeasurementTime = headers.Max(x => x.Field<DateTime>(CT_MEAS_DATE));
			}

			foreach (DataRow h in headers)
			{
				item.CTResultCount += ResultQueryConstructor(ds, h, CT_RESULTS, CT_HEADER_ID).Count();
			}
		}

		private static void GetCapoResistanceMeasurementCount(TrafoProfilStructure ds, TrafoProfilStructure.TrafoCheckRow row, MeasurementItem item)
		{
			EnumerableRowCollection<DataRow> headers = HeaderQueryConstructor(ds, row, CAPO_HEADER);
			item.CAPOMeasurementCount = headers.Count();

			if (item.CAPOMeasurementCount > 0)
			{
				item.LastMeasurementTime = headers.Max(x => x.Field<DateTime>(CAPO_MEAS_DATE));
			}

			foreach (DataRow h in headers)
			{
				item.CAPOResultCount += ResultQueryConstructor(ds, h, CAPO_RESULTS, CAPO_HEADER_ID).Count();
			}
		}

		/// <summary>
		/// Selects the rows of the named header table whose TrafoCheckId column equals the check's
		/// TrafoCheckId; both are DateTime values.
		/// </summary>
		private static EnumerableRowCollection<DataRow> HeaderQueryConstructor(TrafoProfilStructure ds, TrafoProfilStructure.TrafoCheckRow row, string tableName)
		{
			return ds.Tables[tableName].AsEnumerable().Where(t => t.Field<DateTime>(TRAFOCHECKID) == row.TrafoCheckId);
		}

		private static EnumerableRowCollection<DataRow> ResultQueryConstructor(TrafoProfilStructure ds, DataRow header, string tableName, string headerId)
		{
			// Matches result rows to a header by comparing the same-named DateTime id column in
			// both tables.
			return ds.Tables[tableName].AsEnumerable().Where(r => r.Field<DateTime>(headerId) == header.Field<DateTime>(headerId));
		}

		private void HandleAddItemToList(List<MeasurementItem> list, MeasurementItem item)
		{
			// Profile identity used for ImportedData lookups and device deletes is the first
			// profile row's Guid, an int here.
			int profileGuid = item.DataSet.Profiles[0].Guid;

			// In Import mode every item is listed; in Synchronize mode it is listed once when any
			// of its types has newer data than the stored entry.
			switch (mode)
			{
				case DataImportMode.Import:
					list.Add(item);
					break;

				case DataImportMode.Synchronize:
					// The Add methods skip an item already in the list, so an item with newer data
					// in several types is listed only once.
					AddWrItemsToImportList(list, item, profileGuid);
					AddTRItemsToImportList(list, item, profileGuid);
					AddCTItemToImportList(list, item, profileGuid);
					AddCapoItemsToImportList(list, item, profileGuid);
					break;
			}

			int trafoCheckCount = 0;

			// Chooses one type's header count as the expected number of measurements, preferring
			// CAPO, then CT, then TR, then WR. For example, CAPO 0, CT 3 and TR 5 gives 3.
			if (item.CAPOMeasurementCount > 0)
			{
				trafoCheckCount = item.CAPOMeasurementCount;
			}
			else if (item.CTMeasurementCount > 0)
			{
				trafoCheckCount = item.CTMeasurementCount;
			}
			else if (item.TRMeasurementCount > 0)
			{
				trafoCheckCount = item.TRMeasurementCount;
			}
			else if (item.WRMeasurementCount > 0)
			{
				trafoCheckCount = item.WRMeasurementCount;
			}
			// Check if the measurements in the device and the imported measurements are
			// equal. If this is true, we will not import measurements.

			ImportEntry entry = deviceController.DeviceData.ImportedData.
				SingleOrDefault(i => i.ProfileGuid == profileGuid &&
				                     i.CheckId == item.MeasurementDate);

			if (entry != null)
			{
				// The stored entry keeps one more file than the measurement count, hence the minus
				// one. For example, 4 stored files with 3 CT headers and a stored LastMeasurement
				// no earlier than the item's time leaves the item listed but unchecked.
				if (entry.Files.Count - 1 == trafoCheckCount)
				{
					if (entry.LastMeasurement >= item.LastMeasurementTime)
					{
						item.Import = false;
					}
				}
			}
		}

		private void AddCapoItemsToImportList(IList<MeasurementItem> list, MeasurementItem item, int profileGuid)
		{
			if (item.CAPOResultCount > 0)
			{
				// Max over an empty sequence of nullable DateTime returns null, which means the
				// check has never been imported and is always added.
				DateTime? deviceCheckDateTime =
					deviceController.DeviceData.ImportedData.Where(
							x => x.ProfileGuid == profileGuid && x.CheckId == item.MeasurementDate)
						.Max(x => x.LastMeasurement);

				// The check has results of this type, so at least one of its headers matches.
				DateTime importCheckDateTime = item.DataSet.CAPOHeader.Cast<TrafoProfilStructure.CAPOHeaderRow>()
					.Where(x => x.TrafoCheckId == item.MeasurementDate)
					.Max(x => x.Date);

				if ((!deviceCheckDateTime.HasValue || deviceCheckDateTime < importCheckDateTime) && !list.Contains(item))
				{
					list.Add(item);
				}
			}
		}

		private void AddCTItemToImportList(IList<MeasurementItem> list, MeasurementItem item, int profileGuid)
		{
			if (item.CTResultCount > 0)
			{
				DateTime? deviceCheckDateTime =
					deviceController.DeviceData.ImportedData.Where(
							x => x.ProfileGuid == profileGuid && x.CheckId == item.MeasurementDate)
						.Max(x => x.LastMeasurement);

				// For CT the comparison value is the latest CTHeaderId, not a date column, and it
				// is compared against the stored LastMeasurement.
				DateTime importCheckDateTime = item.DataSet.CTHeader.Cast<TrafoProfilStructure.CTHeaderRow>()
					.Where(x => x.TrafoCheckId == item.MeasurementDate)
					.Max(x => x.CTHeaderId);

				if ((!deviceCheckDateTime.HasValue || deviceCheckDateTime < importCheckDateTime) && !list.Contains(item))
				{
					list.Add(item);
				}
			}
		}

		private void AddTRItemsToImportList(List<MeasurementItem> list, MeasurementItem item, int profileGuid)
		{
			if (item.TRResultCount > 0)
			{
				DateTime? deviceCheckDateTime =
					deviceController.DeviceData.ImportedData.Where(
							x => x.ProfileGuid == profileGuid && x.CheckId == item.MeasurementDate)
						.Max(x => x.LastMeasurement);

				DateTime importCheckDateTime = item.DataSet.TRHeader.Cast<TrafoProfilStructure.TRHeaderRow>()
					.Where(x => x.TrafoCheckId == item.MeasurementDate)
					.Max(x => x.Date);

				if ((!deviceCheckDateTime.HasValue || deviceCheckDateTime < importCheckDateTime) && !list.Contains(item))
				{
					list.Add(item);
				}
			}
		}

		private void AddWrItemsToImportList(List<MeasurementItem> list, MeasurementItem item, int profileGuid)
		{
			if (item.WRResultCount > 0)
			{
				DateTime? deviceCheckDateTime =
					deviceController.DeviceData.ImportedData.Where(
						x => x.ProfileGuid == profileGuid && x.CheckId == item.MeasurementDate).Max(x => x.LastMeasurement);

				DateTime importCheckDateTime = item.DataSet.WRHeader.Cast<TrafoProfilStructure.WRHeaderRow>()
					.Where(x => x.TrafoCheckId == item.MeasurementDate)
					.Max(x => x.Date);

				if ((!deviceCheckDateTime.HasValue || deviceCheckDateTime < importCheckDateTime) && !list.Contains(item))
				{
					list.Add(item);
				}
			}
		}

		private async Task ImportData()
		{
			// Deferred query over measurements; it is enumerated again inside the background task,
			// so the flags are read as they are at that moment.
			IEnumerable<MeasurementItem> importList = measurements.Where(m => m.Import);

			if (importList?.Count() > 0)
			{
				// Runs file writing, device file listing and zipping off the calling thread; the
				// finally block removes the temp folder even when a step throws.
				await Task.Run(async () =>
				{
					try
					{
						CreateTempWorkingFolder();

						foreach (MeasurementItem item in importList)
						{
							// A new Transformer per item, all rooted at the same temp folder; each
							// writes into its own subfolder named by GetFolderName.
							Transformer tl = new Transformer(tempDir,
								Environment.MachineName,
								false);
							tl._structure = TranformerDataSetCleaner.Clean(item);
							tl.TransformerFolderSET = GetFolderName(item);

							tl.SaveAll();

							ImportEntry importEntry;
							int profileGuid = item.DataSet.Profiles[0].Guid;

							string guidString = profileGuid.ToString(CultureInfo.InvariantCulture);
							// Fetches the device's file list for this profile; a null result is
							// passed on as a null array to ImportEntry.Create.
							IEnumerable<string> measurementFiles = await deviceController.GetFilesAsync(guidString);
							importEntry = ImportEntry.Create(tl, measurementFiles?.ToArray());

							// Earlier records with the same CheckId are removed regardless of
							// profile, so ImportedData keeps at most one entry per check date
							// after the add below.
							List<ImportEntry> existingEntries = deviceController.DeviceData.ImportedData.Where(
								d => d.CheckId == importEntry.CheckId).ToList();

							if (existingEntries?.Count > 0)
							{
								log.Info(string.Format("Removing exitsting import entries, count: {0}",
									existingEntries.Count));

								existingEntries.ForEach(e => deviceController.DeviceData.ImportedData.Remove(e));
							}

							deviceController.DeviceData.ImportedData.Add(importEntry);
						}
						// The import time is recorded before zipping, so it is set even if the
						// user later cancels an overwrite prompt.
						deviceController.SetCurrentDataImportTime();

						await ZipAndMoveFiles();
					}
					finally
					{
						RemoveTempWorkingFolder();
					}
				});
			}
		}

		private bool importAll;

		private async void LoadData()
		{
			// Skipped under unit tests so the constructor does not call into the device there.
			if (UnitTestDetector.IsInUnitTest == false)
			{
				try
				{
					IsBusy = true;

					if (mode == DataImportMode.Synchronize)
					{
						if (!await deviceController.CheckHasChangesAsync())
						{
							// Nothing changed on the device, so the window closes at once; the
							// finally block still clears IsBusy.
							CancelCommand.Execute(null);
							return;
						}
					}

					List<TrafoProfilStructure> collection =
						(await deviceController.GetAllDataAsync()).ToList();

					FillSelectionCollection(collection);

					// Check if there are any measurements for every type, if yes raise the corresponding tab to make it visible
					RaisePropertyChanged(() => WrMeasurementsVisible);
					RaisePropertyChanged(() => TrMeasurementsVisible);
					RaisePropertyChanged(() => CapoMeasurementsVisible);
					RaisePropertyChanged(() => CtMeasurementsVisible);

				}
				finally
				{
					IsBusy = false;
				}
			}
		}

		private bool OkCommandCanExecute()
		{
			// OK is enabled when at least one item is marked for import or for deletion.
			return measurements.Any(m => m.Import) || measurements.Any(m => m.Delete);
		}

		private async void OkCommandExecuted()
		{
			try
			{
				IsBusy = true;

				// Import runs before delete so that checks marked for both are archived before
				// they are removed from the device.
				await ImportData();
				await DeleteData();

				CancelCommand.Execute(null);
			}
			finally
			{
				IsBusy = false;
			}
		}

		private bool deleteAll;

		private void SelectAllCommandExecuted()
		{
			try
			{
				IsBusy = true;

				// Toggles rather than reads the items, so the first press marks all for deletion
				// and the next press unmarks all, regardless of individual changes made in
				// between.
				deleteAll = !deleteAll ? true : false;

				foreach (MeasurementItem m in measurements)
				{
					m.Delete = deleteAll;
				}
			}
			finally
			{
				IsBusy = false;
			}
		}

		private void ImportAllCommandExecuted()
		{
			try
			{
				IsBusy = true;

				// Same toggle pattern as SelectAll, seeded by FillSelectionCollection.
				importAll = !importAll ? true : false;

				foreach (MeasurementItem m in measurements)
				{
					m.Import = importAll;
				}
			}
			finally
			{
				IsBusy = false;
			}
		}

		/// <summary>
		/// Token carried by the close NotificationMessage; the receiving window matches on this
		/// exact string.
		/// </summary>
		public const string CLOSE_WINDOW_NOTIFICATION = "{F867C6AF-CC49-4F96-9D0A-9B02152487DB}";
		private const string GUID_ELEMENT_NAME = "Guid";
		
		/// <summary>
		/// TR and WR share the same header-id and date column names, so the same queries work for
		/// both tables.
		/// </summary>
		private const string TR_HEADER_ID = "HeaderId";
		private const string WR_HEADER_ID = "HeaderId";
		private const string CAPO_HEADER_ID = "CAPOHeaderId";
		private const string CT_HEADER_ID = "CTHeaderId";

		private const string TR_MEAS_DATE = "Date";
		private const string WR_MEAS_DATE = "Date";
		private const string CAPO_MEAS_DATE = "Date";
		private const string CT_MEAS_DATE = "MeasDate";

		private const string PROFILE_ELEMENT_NAME = "Profiles";
		private const string PROFILEID_ELEMENT_NAME = "ProfilId";

		private const string TR_HEADER = "TRHeader";
		private const string TR_RESULTS = "TRResults";

		private const string TRAFOCHECK = "TrafoCheck";
		private const string TRAFOCHECKID = "TrafoCheckId";

		private const string WR_HEADER = "WRHeader";
		private const string WR_RESULTS = "WRResults";

		private const string CT_HEADER = "CTHeader";
		private const string CT_RESULTS = "CTResults";

		private const string CAPO_HEADER = "CAPOHeader";
		private const string CAPO_RESULTS = "CAPOResult";

		private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		private void OnNoDataFoundAction()
		{
			// An empty list produces an information dialog on import, but the window simply closes
			// when synchronizing.
			switch (mode)
			{
				case DataImportMode.Import:
					InformationDialogMessage msg = new InformationDialogMessage(this,
						Resources.INTERNAL_STORAGE_CONTAINS_NO_DATA, null);
					MessengerInstance.Send(msg);
					break;

				case DataImportMode.Synchronize:
					CancelCommand.Execute(null);
					break;
			}
		}

		private void RemoveTempWorkingFolder()
		{
			// Directory.Exists returns false for a null path, so this is harmless before any
			// import pass and deletes the whole tree otherwise.
			if (Directory.Exists(tempDir))
			{
				log.Info("Removing directory: " + tempDir);
				Directory.Delete(tempDir, true);
			}
		}

		private async Task ZipAndMoveFiles()
		{
			DirectoryInfo workingDir = new DirectoryInfo(tempDir);

			if (workingDir.Exists)
			{
				foreach (DirectoryInfo subDir in workingDir.GetDirectories())
				{
					// Each subfolder written by Transformer becomes one archive named after the
					// folder with a .prof extension in the document folder.
					string filename = Path.Combine(dataPath, subDir.Name + ".prof");

					MessageBoxResult checkResult = await CheckFileExistsAndAskWhatToDo(filename);

					// No skips only this archive, while Cancel stops all remaining archives. None
					// (no existing file) and Yes (file already deleted) fall through to zipping.
					switch (checkResult)
					{
						case MessageBoxResult.No:
							continue;

						case MessageBoxResult.Cancel:
							return;
					}

					log.Info("Creating archive file: " + filename + " | source dir: " + subDir.FullName);
					ZipFile.CreateFromDirectory(subDir.FullName, filename);
				}
			}
		}
	}
}
