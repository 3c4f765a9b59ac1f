using Peldetix.Device.Driver.InformationHandling;
using Peldetix.Device.Driver.Scheduling;
using System;
using System.Collections.Generic;

namespace Peldetix.Device.Driver.Common
{

    /// <summary>
    /// This enum is a bit set: All (3) is Serial | Usb, so test for a link with HasFlag rather than
    /// by equality.
    /// </summary>
    [Flags]
    public enum CommunicationTypes
    {
        None = 0,
        Serial = 1,
        Usb = 2,
        All = 3,
    }

    /// <summary>
    /// Tells SendAndReceive whether to collect a single reply, several replies, or several replies
    /// that carry XML.
    /// </summary>
    public enum ReceiveMode
    {
        Once,
        Multiple,
        MultipleXml,
    }

    public enum IntermediateResultDisplay
    {
        Show,
        Hide
    }

    /// <summary>
    /// Common contract for every device driver: connection over serial or USB, events, measurement
    /// control and access to the device database.
    /// </summary>
    public interface IDriverBase : IDisposable
    {
        bool UsbWatcherEnabled { get; set; }

        int PID { get; }

        int VID { get; }

        string DeviceName { get; }

        int DeviceSerial { get; }

        void Connect();

        void Disconnect();

        bool USBAutoReconnect { get; set; }

        Dictionary<string, string> GetUsbDriverInfoCollection();

        bool IsConnected { get; }
        bool IsSerialConnected { get; }
        bool IsUsbConnected { get; }

        bool IsEmergencyPressed { get; }

        Dictionary<string, string> CommandCollection { get; }

        /// <summary>
        /// T must derive from MeasurementBase, and the caller picks the concrete result type.
        /// </summary>
        T GetMeasurementResult<T>() where T : MeasurementBase;

        event EventHandler<ReceivedDataStringEventArgs> OnSendDataRow;
        event EventHandler<ExecutionDataEventArgs> OnSendExecutionData;
        event EventHandler<MeasurementResultArgs> OnSendResult;
        event EventHandler<DeviceMessageEventArgs> OnDeviceMessage;
        event EventHandler OnMeasurementStarted;
        event EventHandler OnMeasurementOver;
        event EventHandler SwitchedToLocal;
        event EventHandler<ConnectionEventArgs> ConnectionChanged;

        event EventHandler<FirmwareUpdateStatusEventArgs> OnFirmwareUpdateStatus;

        void Send(string command);

        string SerialPortName { get; set; }

        void SetSerialCommunicationMode();

        void SetUsbCommunicationMode();

        LibUsbDotNet.IUsbDevice UsbDevice { get; set; }

        Version FirmwareVersion { get; }

        string GetDeviceInfo();

        void SetConfiguration<T>(T parameter) where T : ConfigurationBase;

        void SetConfiguration(string parameter);

        T GetConfiguration<T>() where T : ConfigurationBase;

        /// <summary>
        /// T is constrained to a struct that implements IConvertible so that any device-specific
        /// enum, such as TRMeasurementMode, can be passed as the mode.
        /// </summary>
        void StartMeasure<T>(T mode, IntermediateResultDisplay showIntermediateResults) where T : struct, IConvertible;

        void StopMeasure();

        ExecutionData GetHelp();

        /// <summary>
        /// timeout limits how long to wait for a reply. receiveMode decides how many replies are
        /// collected.
        /// </summary>
        ExecutionData SendAndReceive(string command, int timeout, ReceiveMode receiveMode);

        ILicenseInfo License { get; }

        #region Internal Database
        string GetProfiles();

        string GetTrafoCheck(string profileId);

        string GetHeader(string profileId, string checkId);

        string GetResults(string profileId, string headerId);

        bool DeleteProfile(string id);

        bool DeleteTrafoCheck(string profileId, string trafoCheckId);
        #endregion

        #region Export/Import
        string ExportData(string profileId);

        IEnumerable<string> ExportCurrentProfileData();

        bool ImportData(string[] args);
        #endregion

        DriverExportType ExportType { get; }

        Tasker SafeUnsafeChecker { get; }

        Tasker ConnectionChecker { get; }

        T GetActualConfiguration<T>() where T : ConfigurationBase;

        bool SetRemoteOnConnect { get; set; }

        /// <summary>
        /// Returns true when the device reports new data. The out parameters identify the profile
        /// and check concerned.
        /// </summary>
        bool CheckNewData(out string profileId, out string checkId);

        IEnumerable<string> GetFiles(string profileId);

		bool StartFirmwareUpdate(string firmwareFile);

		string LocateFirmwareUpdateArchive(string sourceDirectory);
    }
}
