using LibUsbDotNet;
using Peldetix.DataAdapter;
using Peldetix.Device.Driver.Common;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Peldetix.Toolbox.Lite.Device
{
  /// <summary>Interface defining member of the communcation instruments</summary>
  public interface IDeviceController
  {
    /// <summary>Raised when new data is available</summary>
    event EventHandler<NewDataEventArgs> OnNewDataNotification;

    /// <summary>Flag indicating if there is ongoing process</summary>
    bool IsBusy { get; }

    /// <summary>
    /// Read-only string for the connection status. Empty if connected.
    /// </summary>
    string Status { get; }

    /// <summary>Instance of the attached usb connection to the device</summary>
    IUsbDevice Device { get; }

    /// <summary>Flag inidicating if the device is connected</summary>
    bool IsConnected { get; }

    /// <summary>
    /// Flag indicating if the processing is going on.
    /// This flag is turned when an import is in progress
    /// </summary>
    bool SchedulerActivity { get; set; }
    
    /// <summary>
    /// The time of the last device data import
    /// </summary>
    DateTime LastImportTime { get; }

    /// <summary>
    /// driver
    /// </summary>
    IDriverBase Driver { get; }

    /// <summary>
    /// Get all tranformer measurements in the device
    /// </summary>
    IEnumerable<TrafoProfilStructure> GetAllData();

    /// <summary>
    /// Async version of GetAllData
    /// </summary>
    Task<IEnumerable<TrafoProfilStructure>> GetAllDataAsync();

    /// <summary>
    /// This method is invoked after a successful sync/data readout operation.
    /// LastImportTime will be set and the changes will be persisted.
    /// </summary>
    void SetCurrentDataImportTime();

    /// <summary>
    /// this flag is turned off (false) by the Dispatcher when the readout/sync is performed
    /// This flag is turned on (true) by Raise data event subscriber when the data has been successfully stored.
    /// </summary>
    bool IsImport { get; set; }

    /// <summary>
    /// Per-device record of product string, imported entries and last sync time, persisted with
    /// WriteToFile or WriteToFileAsync.
    /// </summary>
    IDeviceData DeviceData { get; }

    /// <summary>
    /// Reports whether the attached device holds data that has not been imported yet.
    /// </summary>
    Task<bool> CheckHasChangesAsync();

    /// <summary>
    /// get the files associated with the import
    /// </summary>
    IEnumerable<string> GetFiles(string profileId);

    /// <summary>
    /// Async version of GetFiles
    /// </summary>
    Task<IEnumerable<string>> GetFilesAsync(string profileId);

    /// <summary>
    /// Flag to enable auto opening of the editor upon import completion
    /// </summary>
    bool AutoOpenEditor { get; set; }

    /// <summary>
    /// Close the device
    /// </summary>
    void Close();
  }

  /// <summary>
  /// ImportedData lists one ImportEntry per imported check; InstanceCreationTime on each entry is
  /// used to delete old entries.
  /// </summary>
  public interface IDeviceData
  {
    string ProductString { get; set; }
    /// <summary>
    /// Exposed without a setter, so the list is changed in place rather than replaced.
    /// </summary>
    List<ImportEntry> ImportedData { get; }
    void WriteToFile();
    Task WriteToFileAsync();
    /// <summary>
    /// Set after a sync so later imports can be compared against it.
    /// </summary>
    DateTime LastSyncTime { get; set; }
  }
}
