/*
 * Drives a CAPO measuring instrument over serial or USB by exchanging text commands through the
 * inherited SendAndReceive. Connect opens the link, stops any running operation, optionally
 * switches the device to remote, identifies it with up to five "GV 2" queries and reads its
 * license before it reports the connection. Profile, trafo-check and measurement data move through
 * DATAEXCHANGE commands, and the export methods merge the XML answers. Unsolicited device output
 * arrives through OnSendExecutionData: result lines become measurement objects, and status codes
 * become device, firmware and measurement events. A firmware update uploads XFR chunks, starts an
 * unzip, then waits on OnFirmwareMessage for a reboot message.
 */
using Peldetix.Device.Driver.Common;
using Peldetix.Device.Driver.CAPO;
using Peldetix.Device.Driver.Helpers;
using Peldetix.Device.Driver.Helpers.Ext;
using Peldetix.Device.Driver.InformationHandling;
using Peldetix.Device.Driver.Scheduling;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace Peldetix.Device.Capo
{
    /// <summary>
    /// Status flags and State change only when GetStatus runs, and the status-checker task created
    /// in Connect is expected to call it. actualConfiguration, set by SetConfiguration&lt;T&gt;, is
    /// the configuration StartMeasure sends.
    /// </summary>
    public class CapoDevice : DriverBase, ICapoAdapter
    {
        #region Private fields
        private const int VENDOR_ID = 0x16D0;
        private const int PRODUCT_ID = 0x05A9;
        /// <summary>
        /// Case-insensitive prefix that marks an answer as an asynchronous measurement result for
        /// OnMeasurementData.
        /// </summary>
        public const string ASYNC_RESULT_HEADER = "@*R0";
        /// <summary>
        /// Captures a 36-character run of uppercase letters, digits and hyphens after "PARA = '",
        /// with exactly one whitespace character on each side of the equals sign.
        /// </summary>
        private readonly Regex profileGuidRegex = new Regex(@"PARA\s=\s'(?<guid>[A-Z0-9-]{36})'");
        /// <summary>
        /// Captures exactly 17 characters of letters, digits, hyphens, commas, colons or whitespace
        /// after "TrafoCheckId = '".
        /// </summary>
        private readonly Regex trafoCheckIdRegex = new Regex(@"TrafoCheckId\s=\s'(?<trafoCheckId>[-0-9a-zA-Z\,\s\:]{17})'");

        private const string DEVICE_NAME = "CAPO";
        /// <summary>
        /// Default timeout passed to SendAndReceive by connect, stop and the XML export commands.
        /// </summary>
        private const int TIMEOUT = 2000;
        /// <summary>
        /// Equals 300000; StartFirmwareUpdate adds it to DateTime.UtcNow with AddMilliseconds to
        /// get the deadline for the reboot message.
        /// </summary>
        private const int UNZIP_TIMEOUT = 5 * 60 * 1000; // unzip, loader install and reboot message on the device
        private string longVersionString;
        /// <summary>
        /// Serializes GetStatus calls, and mGetStatusRunning lets a call that finds one already
        /// running return at once instead of waiting for the lock.
        /// </summary>
        private readonly object mGetStatusLock = new object();
        /// <summary>
        /// Only one StartFirmwareUpdate at a time can upload and unzip on this instance.
        /// </summary>
        private readonly object firmwareUpdateLock = new object();
        /// <summary>
        /// CheckDevice only warns about firmware below this version; the connection still goes
        /// ahead.
        /// </summary>
        private readonly Version MINIMAL_FIRMWARE_VERSION = new Version(0, 8, 0, 3);
        private readonly CultureInfo CI = CultureInfo.InvariantCulture;
        private bool mGetStatusRunning = false;
        #endregion

        #region Public properties
        public bool IsCapoUnSafe { get; private set; }
        public bool IsHVLoopOpen { get; private set; }
        public bool IsTriggerSwitchClose { get; private set; }
        public string State { get; private set; }
        public Tasker StatusChecker { get; private set; }
        #endregion

        /// <summary>
        /// The serial settings are 38400 baud, 8 data bits, one stop bit, no parity and no
        /// handshake, with UTF-8 text. "STOP" is registered as the base stop command and is also
        /// sent directly by Connect and StopMeasure.
        /// </summary>
        public CapoDevice() : base(VENDOR_ID, PRODUCT_ID)
        {
            SetSerialConfiguration(38400, 8, StopBits.One, Parity.None, Handshake.None, Encoding.UTF8);
            SetUsbConfiguration((byte)RecipientType.Interface, 0);
            SetConnectAndDisconnectActions(Connect, Disconnect);
            SetStopCommand("STOP");
            SetCommandCollection(CapoHelper.CommandCollection);
            // Both handlers receive every execution-data event, so an answer can produce a
            // measurement and a status event at once.
            OnSendExecutionData += OnMeasurementData;
            OnSendExecutionData += OnMessageData;

            // The checker reads flags that only GetStatus refreshes, so its view is only as recent
            // as the last status poll.
            SafeUnsafeChecker = SafeUnsafeChekerTask(this);
        }

        protected Tasker SafeUnsafeChekerTask(ICapoAdapter driver)
        {
            // True when either the emergency flag or the unsafe flag from the last "?S" answer is
            // set.
            Func<bool> checker = new Func<bool>(() => driver.IsEmergencyPressed || driver.IsCapoUnSafe);
            return new Tasker(driver, checker, 1000);
        }
        #region Events
        public override event EventHandler<DeviceMessageEventArgs> OnDeviceMessage;
        public event EventHandler<DeviceMessageEventArgs> OnFirmwareMessage;
        public override event EventHandler<FirmwareUpdateStatusEventArgs> OnFirmwareUpdateStatus;
        public override event EventHandler OnMeasurementOver;
        public override event EventHandler OnMeasurementStarted;
        public override event EventHandler<MeasurementResultArgs> OnSendResult;
        public override event EventHandler SwitchedToLocal;
        #endregion

        #region Public
        /// <summary>
        /// The helper parses the "??NEWDATA" answer into the out values. When it reports new data,
        /// the flag is cleared with "??NEWDATACLR". If the clear fails, the method throws even
        /// though new data was found.
        /// </summary>
        public override bool CheckNewData(out string profileId, out string checkId)
        {
            var data = SendAndReceive("??NEWDATA").Answer;
            var result = DriverHelper.GetCheckNewDataResult("??NEWDATA", data, out profileId, out checkId);

            if (result)
            {
                if (SendAndReceive("??NEWDATACLR").StatusCode != 0)
                {
                    throw new CommunicationException("Failed to clear 'NEWDATA' flag");
                }
            }

            return result;
        }
        /// <summary>
        /// Any exception, including the "not responding" one raised inside the try, ends in
        /// Disconnect and is rethrown as CommunicationException with the original as inner
        /// exception. If neither serial nor USB is connected after EstablishConnection, the method
        /// returns without raising the connection-changed event.
        /// </summary>
        public override void Connect()
        {
            try
            {
                EstablishConnection();

                // Sent before the link is checked, so the device stops any leftover operation
                // before it is queried.
                SendAndReceive("STOP", TIMEOUT, ReceiveMode.AnswerExpected); // stop all operations (if any)

                if (IsSerialConnected || IsUsbConnected)
                {
                    SetRemote();

                    // Up to five identification attempts, 10 ms apart, before the device is
                    // treated as unresponsive.
                    for (var i = 0; i < 5; ++i)
                    {
                        var answer = SendAndReceive("GV 2");

                        if (CheckDevice(answer))
                        {
                            var license = SendAndReceive("GETLICENSE");
                            // The license, status checker and connection event are set up only
                            // after CheckDevice has accepted the answer.
                            License = LicenseInfo.Create(license.Answer);
                            StatusChecker = CapoHelper.StatusCheckerTask(this);
                            // The checker is created with automatic management off, so its
                            // lifetime is handled here: it is created on connect and disposed in
                            // DisconnectCore.
                            StatusChecker.AutoManagament = false;
                            FireConnectionChanged(true);
                            return;
                        }
                        else
                        {
                            Thread.Sleep(10);
                        }
                    }

                    throw new CommunicationException("Device not responding as expected. Communication error");
                }
            }
            catch (Exception e)
            {
                Disconnect();
                throw new CommunicationException(e.Message, e);
            }
        }
        /// <summary>
        /// The trailing "*" filter deletes every Profiles entry under the given id; success means
        /// status code 0.
        /// </summary>
        public override bool DeleteProfile(string id)
        {
            FireDiagnosticMessage($"{DeviceName}: delete profile with id:" + id);
            string command = string.Format(CI, "DATAEXCHANGEDELETE 0,{0},Profiles,*", id);
            return SendAndReceive(command).StatusCode == 0;
        }
        public override bool DeleteTrafoCheck(string profileId, string trafoCheckId)
        {
            var id = DriverHelper.FormatFilterDateString(trafoCheckId);
            // Spaces in the whole filter are turned into underscores, so an id of "A B" yields
            // "TrafoCheckId_=_'A_B'".
            string filterString = string.Format(CI, "{0} = '{1}'", "TrafoCheckId", id).Replace(" ", "_");
            string command = string.Format(CI, "DATAEXCHANGEDELETE 0,{0},TrafoCheck,{1}", profileId, filterString);
            return SendAndReceive(command).StatusCode == 0;
        }
        protected override void DisconnectCore()
        {
            // Null-conditional because Disconnect can run from a failed Connect before the checker
            // exists.
            StatusChecker?.Dispose();
            SendAndReceive("SL");
        }
        /// <summary>
        /// An iterator: each device command runs only when the caller advances the enumeration, and
        /// the third query needs the profile GUID and trafo-check id found by the first two.
        /// </summary>
        public override IEnumerable<string> ExportCurrentProfileData()
        {
            string answer = DriverHelper.MergeXmls(SendAndReceive("DATAEXCHANGEGETXML,2,0,Profiles", TIMEOUT, ReceiveMode.MultipleAnswerExpected)?.MultipleAnswerList);
            // When the merged XML holds several profiles, the last PARA match wins; with no match
            // the GUID is null.
            var profileGuid = profileGuidRegex.Matches(answer)
                                          .Cast<Match>()
                                          .Select(match => match.Groups["guid"].Value)
                                          .LastOrDefault();
            yield return answer; // profile info is ready.

            answer = DriverHelper.MergeXmls(SendAndReceive("DATAEXCHANGEGETXML,2,0,TrafoCheck", TIMEOUT, ReceiveMode.MultipleAnswerExpected)?.MultipleAnswerList);
            var trafoCheckId = trafoCheckIdRegex.Matches(answer)
                                          .Cast<Match>()
                                          .Select(match => match.Groups["trafoCheckId"].Value)
                                          .LastOrDefault();
            yield return answer; // Trafomodes are ready.

            // The current measurement headers are selected by the last profile GUID and last
            // trafo-check id found above.
            var command = string.Format(CI, "DATAEXCHANGEGETXML,0,{0},CapoHeader,{1}", profileGuid, DriverHelper.FormatFilterDateString(trafoCheckId));
            var capoMeasureTmp = DriverHelper.MergeXmls(SendAndReceive(command, TIMEOUT, ReceiveMode.MultipleAnswerExpected)?.MultipleAnswerList);
            yield return capoMeasureTmp; // measurements are ready.
        }
        /// <summary>
        /// Queries Profiles, TrafoCheck and CapoHeader for one profile id in that order, and merges
        /// the three XML results into one document. Only the header list goes through duplicate
        /// filtering.
        /// </summary>
        public override string ExportData(string profileId)
        {
            string command = string.Format(CI, "DATAEXCHANGEGETXML,0,{0},Profiles", profileId);
            string profiles = DriverHelper.MergeXmls(SendAndReceive(command, TIMEOUT, ReceiveMode.MultipleAnswerExpected)?.MultipleAnswerList);
            command = string.Format(CI, "DATAEXCHANGEGETXML,0,{0},TrafoCheck", profileId);
            string trafoChecks = DriverHelper.MergeXmls(SendAndReceive(command, TIMEOUT, ReceiveMode.MultipleAnswerExpected)?.MultipleAnswerList);
            command = string.Format(CI, "DATAEXCHANGEGETXML,0,{0},CapoHeader", profileId);
            var capoMeasure = SendAndReceive(command, TIMEOUT, ReceiveMode.MultipleAnswerExpected)?.MultipleAnswerList;
            var capoMeasureTmp = DriverHelper.MergeXmls(CheckCapoMeasurements(capoMeasure));
            return DriverHelper.MergeXml(profiles, trafoChecks, capoMeasureTmp);
        }
        /// <summary>
        /// Keeps the first measurement for each key and drops later repeats, blank entries and
        /// entries that fail to parse or lack the expected elements. The key is the text before the
        /// first comma in CAPOHeader/DATARROW. A null list returns null; otherwise a new list is
        /// returned.
        /// </summary>
        private List<string> CheckCapoMeasurements(List<string> multipleAnswerList)
        {
            if (multipleAnswerList == null)
            {
                return null;
            }

            // check for repeated entries
            List<string> capoMeasurementsFiltered = new List<string>();
            List<string> capoMeasurementsDates = new List<string>();
            foreach (var measurement in multipleAnswerList)
            {
                if (!string.IsNullOrWhiteSpace(measurement))
                {
                    var uniqueMeasurement = false;
                    // Any parse or lookup error, such as a missing CAPOHeader element, lands in
                    // the catch and silently excludes that entry.
                    try
                    {
                        var doc = System.Xml.Linq.XDocument.Parse(measurement);
                        System.Xml.Linq.XNamespace ns = doc.Root.Name.Namespace;
                        // For DATARROW values "K,1" and then "K,2", both keys are "K", so only the
                        // first entry is kept.
                        var measurementDate = doc.Root.Element(ns + "CAPOHeader").Element(ns + "DATARROW").Value.Split(',')[0];
                        if (!capoMeasurementsDates.Contains(measurementDate))
                        {
                            uniqueMeasurement = true;
                            capoMeasurementsDates.Add(measurementDate);
                        }
                    }
                    catch (Exception)
                    {
                        uniqueMeasurement = false;
                    }

                    if (uniqueMeasurement)
                    {
                        capoMeasurementsFiltered.Add(measurement);
                    }
                }
            }

            return capoMeasurementsFiltered;
        }
        public override string GetDeviceInfo()
        {
            // Returns the full identification answer stored by CheckDevice; it is null until a
            // device has been accepted.
            return longVersionString;
        }
        public override IEnumerable<string> GetFiles(string profileId)
        {
            string command = string.Format(CI, "DATAEXCHANGEGETDIR,0,{0}", profileId);
            // Returns null when SendAndReceive returns null, and otherwise the following answer
            // lines.
            return SendAndReceive(command, TIMEOUT, ReceiveMode.NextLinesExpected)?.MultipleAnswerList;
        }
        public override string GetHeader(string profileId, string checkId)
        {
            var id = DriverHelper.FormatFilterDateString(checkId);
            // The same underscore filter as DeleteTrafoCheck, used here to fetch CapoHeader rows
            // with a 5000 timeout and all answer lines joined.
            string filterString = string.Format(CI, "{0} = '{1}'", "TrafoCheckId", id).Replace(" ", "_");
            string command = string.Format(CI, "DATAEXCHANGEGETDATA 0,{0},CapoHeader,{1}", profileId, filterString); ;
            return SendAndReceive(command, 5000, ReceiveMode.NextLinesExpected).JoinMultipleAnswers();
        }
        public override ExecutionData GetHelp()
        {
            return SendAndReceive("XHELP", TIMEOUT, ReceiveMode.NextLinesExpected);
        }
        public override string GetProfiles()
        {
            return SendAndReceive("DATAEXCHANGEGETTRAFOS 0", 5000, ReceiveMode.NextLinesExpected).JoinMultipleAnswers();
        }
        public override string GetResults(string profileId, string headerId)
        {
            var id = DriverHelper.FormatFilterDateString(headerId);
            string filterString = string.Format(CI, "{0} = '{1}'", "HeaderId", id).Replace(" ", "_");
            // Filters CapoResult rows by HeaderId rather than TrafoCheckId.
            string command = string.Format(CI, "DATAEXCHANGEGETDATA 0,{0},CapoResult,{1}", profileId, filterString); ;
            return SendAndReceive(command, 5000, ReceiveMode.NextLinesExpected).JoinMultipleAnswers();
        }
        /// <summary>
        /// Parses a "?S" answer of the form "STAT,&lt;state&gt;,&lt;flags&gt;", where each of the
        /// first four flag characters is 't' or 'T' for true. For example, "STAT,X,tftf" gives
        /// State "X", trigger switch closed, emergency not pressed, HV loop open and not unsafe.
        /// Afterwards the state is raised as a derived-status device message.
        /// </summary>
        public void GetStatus()
        {
            // The early return drops a poll while another is in progress rather than queuing it
            // behind the lock.
            if (mGetStatusRunning)
            {
                return;
            }
            lock (mGetStatusLock)
            {
                try
                {
                    mGetStatusRunning = true;
                    var res = SendAndReceive("?S");
                    // Non-zero status or a non-"STAT" answer leaves all flags and State at their
                    // previous values, and no event is raised.
                    if (res.StatusCode == 0 && res.Answer.StartsWith("STAT"))
                    {
                        var chars = res.Answer.Split(',');
                        State = chars[1];
                        // Indexes four characters of the third field, so the answer needs at least
                        // three comma fields, and the third needs at least four characters.
                        IsTriggerSwitchClose = IsBool(chars[2][0]);
                        IsEmergencyPressed = IsBool(chars[2][1]);
                        IsHVLoopOpen = IsBool(chars[2][2]);
                        IsCapoUnSafe = IsBool(chars[2][3]);
                        OnDeviceMessage?.Invoke(this, new DeviceMessageEventArgs(State, DeviceMessageType.DERIVED_DEVICE_STATUS, 90));
                    }
                }
                finally
                {
                    mGetStatusRunning = false;
                }
            }
        }
        public bool GetTap()
        {
            // The second element of the "TC" answer array is parsed as an integer; any nonzero
            // value gives true and 0 gives false.
            return Convert.ToBoolean(int.Parse(SendAndReceive("TC").GetAnswerAsStringArray[1], CI));
        }
        public override string GetTrafoCheck(string profileId)
        {
            string command = string.Format(CI, "DATAEXCHANGEGETDATA 0,{0},TrafoCheck,*", profileId);
            return SendAndReceive(command, 5000, ReceiveMode.NextLinesExpected).JoinMultipleAnswers();
        }
        public override bool ImportData(string[] args)
        {
            // Null or empty input returns false without sending anything.
            if (args == null || args.Length == 0)
            {
                return false;
            }

            // Each argument is sent verbatim as a command, in order; the first non-zero status
            // stops the loop, and the load command is not sent.
            foreach (var xmlImportCommand in args)
            {
                if (SendAndReceive(xmlImportCommand).StatusCode != 0)
                {
                    return false;
                }
            }
            // After all imports succeed, the profile is loaded with a longer 6000 timeout.
            return SendAndReceive("DATAEXCHANGELOADPROFIL,0", 6000).StatusCode == 0;
        }
        public override string LocateFirmwareUpdateArchive(string sourceDirectory)
        {
            DirectoryInfo directory = new DirectoryInfo(sourceDirectory);
            if (!directory.Exists)
            {
                return null;
            }

            // Returns the full path of the highest-versioned compatible file only when it is newer
            // than the connected firmware. Otherwise it returns null, and it also returns null for
            // a missing directory.
            var files = directory.GetFiles();

            // Checking if any Version file locate at the same directory is newer then current device firmware
            Regex versionRegEx = new Regex(@"\d+.\d+.\d+.\d+");

            // Holds every file that passes the compatibility check, paired with the version parsed
            // from the first dotted number group in its name.
            var compatibleFilesGreaterThanMinimalVersion = files.Where(f => f.Name.IsFirmwareFileCapoCompatible())
              .Select(f => new { f, val = versionRegEx.Match(f.Name).Value })
              .Select(e => new { e, ver = new Version(e.val) })
              .Select(e => new { e.e.f.FullName, e.ver }).ToList();
            // Version compares numerically part by part, so a second part of 10 ranks above 9,
            // unlike plain text ordering.
            Version maxVersion = compatibleFilesGreaterThanMinimalVersion.Max(n => n.ver);
            // When several files share the top version, the first one in GetFiles order is chosen.
            var FWLatestVersion = compatibleFilesGreaterThanMinimalVersion.FirstOrDefault(m => m.ver == maxVersion);
            if (FWLatestVersion != null && FirmwareVersion < FWLatestVersion.ver)
            {
                return FWLatestVersion.FullName;
            }

            return null;
        }
        public override void SetConfiguration<T>(T parameter)
        {
            if (parameter == null)
            {
                throw new ArgumentNullException("parameter", "Configuration 'parameter' cannot be null");
            }

            // The pattern match both checks the type and casts it; any other type is rejected
            // before anything is sent.
            if (!(parameter is CapoConfiguration cfg))
            {
                throw new ArgumentException("Expected 'T' type must be specific CAPO Configuration object", "parameter");
            }
            else
            {
                // Stored before SCONF is sent, so a failed send still leaves this as the
                // configuration StartMeasure will use.
                actualConfiguration = cfg;
            }

            SetConfiguration(cfg.ToCmdString());
        }
        public override void SetConfiguration(string parameter)
        {
            // Non-zero status throws CommunicationException carrying the execution data.
            var command = "SCONF " + parameter;

            var data = SendAndReceive(command);
            if (data.StatusCode != 0)
            {
                throw new CommunicationException(data);
            }
        }
        /// <summary>
        /// Returns false for an incompatible file name, when not connected, or when a transfer
        /// chunk returns status 1. Other chunk failures throw. On success it waits for the reboot
        /// message, disconnects and returns true, so the caller must reconnect after the device
        /// restarts.
        /// </summary>
        public override bool StartFirmwareUpdate(string firmwareFile)
        {
            if (!firmwareFile.IsFirmwareFileCapoCompatible())
            {
                return false;
            }

            lock (firmwareUpdateLock)
            {
                if (IsConnected)
                {
                    SendAndReceive("XFR9"); // stop unload if anything is loaded

                    // The device-side name is the local file name with "Capo" replaced by "CAPO";
                    // UNZIPFU later refers to the file by this name.
                    string tempFileName = Path.GetFileName(firmwareFile).Replace("Capo", DEVICE_NAME);
                    // The file is split into XFR commands sent one by one; progress below is
                    // reported against commands.Length.
                    string[] commands = FileXFer.ConvertFileToXFR(firmwareFile, tempFileName);
                    for (int i = 0; i < commands.Length; i++)
                    {
                        var status = SendAndReceive(commands[i]);
                        if (status.StatusCode != 0)
                        {
                            if (status.StatusCode == 1)
                            {
                                return false;
                            }
                            else
                            {
                                throw new CommunicationException($"{"Firmware file transfer failed with status code"} {status.StatusCode}, message: {status.StatusMessage}");
                            }
                        }
                        else
                        {
                            if (i % 10 == 0) // send each 10th command status event.
                            {
                                // With 25 commands, progress events go out for indexes 0, 10 and
                                // 20, so the final reported index is below the total.
                                OnFirmwareUpdateStatus?.Invoke(this, new FirmwareUpdateStatusEventArgs(status.StatusCode, status.StatusMessage, commands.Length, i));
                            }
                        }
                    }

                    int lastStatusCode = 0;
                    string lastDeviceMessage = string.Empty;
                    // Captures the latest firmware message and its code (1 when the code is null)
                    // for the wait loop, and forwards each one as a progress event.
                    EventHandler<DeviceMessageEventArgs> handler = (s, e) =>
                    {
                        lastStatusCode = e.Code ?? 1;
                        lastDeviceMessage = e.Message;
                        OnFirmwareUpdateStatus?.Invoke(this, new FirmwareUpdateStatusEventArgs(lastStatusCode, lastDeviceMessage));
                    };

                    try
                    {
                        // Subscribed before UNZIPFU is sent, so messages raised while the command
                        // is in flight are not missed.
                        OnFirmwareMessage += handler;

                        // tranferr is completed, unzip file
                        var finalStatus = SendAndReceive($"UNZIPFU {tempFileName}");
                        // Seeds the loop with the UNZIPFU status, so a direct status 2 aborts
                        // before any message arrives.
                        lastStatusCode = finalStatus.StatusCode;
                        DateTime until = DateTime.UtcNow.AddMilliseconds(UNZIP_TIMEOUT);

                        // Busy-waits until a device message containing "reboot" arrives through
                        // OnFirmwareMessage. Status code 2 aborts the wait; a device that sends
                        // neither "reboot" nor code 2 within UNZIP_TIMEOUT ends it with an exception.
                        while (!lastDeviceMessage.ToLowerInvariant().Contains("reboot"))
                        {
                            if (lastStatusCode == 2)
                            {
                                throw new DriverException($"{"Firmware file transfer failed with status code"} {lastStatusCode}, message: {lastDeviceMessage}");
                            }
                            else if (DateTime.UtcNow > until)
                            {
                                throw new CommunicationException($"Firmware update got no reboot message within {UNZIP_TIMEOUT} ms, message: {lastDeviceMessage}");
                            }
                            else
                            {
                                Thread.Sleep(1);
                            }
                        }
                    }
                    finally
                    {
                        OnFirmwareMessage -= handler;
                    }
                    // Runs only after the reboot message; on a timeout or status 2, the exception
                    // leaves the device connected.
                    Disconnect();

                    return true;
                }
            }
            return false;
        }
        public void StartMeasure()
        {
            // Requires a CapoConfiguration stored earlier by SetConfiguration<T>; the cast fails
            // for any other stored type, and a null configuration fails on ToCmdString. Uses a
            // short 500 timeout.
            var cmd = $"MU {((CapoConfiguration)actualConfiguration).ToCmdString()}";

            var data = SendAndReceive(cmd, 500);
            if (data.StatusCode != 0)
            {
                throw new DriverException($"Failed to start measurement, status code {data.StatusCode}");
            }
        }
        /// <summary>
        /// The mode and intermediate-result arguments are ignored; the stored configuration decides
        /// the measurement.
        /// </summary>
        public override void StartMeasure<T>(T mode, IntermediateResultDisplay showIntermediateResults)
        {
            StartMeasure();
        }
        /// <summary>
        /// Several configurations are combined into a single MU command rather than sent one after
        /// another.
        /// </summary>
        public void StartMeasure(List<CapoConfiguration> CmdList)
        {
            var cmd = $"MU {CapoConfiguration.ToCmdStringMultiple(CmdList)}";

            var data = SendAndReceive(cmd, 500);
            if (data.StatusCode != 0)
            {
                throw new DriverException($"Failed to start measurement, status code {data.StatusCode}");
            }
        }
        public override void StopMeasure()
        {
            // The answer lines are read and discarded; a failed stop does not raise an exception.
            SendAndReceive("STOP", 500, ReceiveMode.NextLinesExpected);
        }
        #endregion

        #region Private
        protected override void SetMeasurement(object measurement)
        {
            LastMeasurementObject = measurement;
        }
        /// <summary>
        /// The answer must be at least four characters long and start with "CAPO", because the
        /// regex searches only the first DEVICE_NAME.Length characters. Fields are read as name,
        /// version and serial.
        /// </summary>
        private bool CheckDevice(ExecutionData receivedData)
        {
            if (receivedData.Answer.Length < DEVICE_NAME.Length)
            {
                return false;
            }

            Regex regex = new Regex(@"\bCAPO\b");
            Match m = regex.Match(receivedData.Answer, 0, DEVICE_NAME.Length);
            var parts = receivedData.Answer.Split(',').ToList();

            // DeviceName and DeviceSerial are set before the CAPO check, so a rejected answer
            // still overwrites them. The split needs at least three fields: "CAPO,<ver>,<serial>"
            // gives "CAPO <serial>".
            DeviceName = parts[0] + " " + parts[2];
            DeviceSerial = DriverHelper.GetValidSerialNumber(parts[2]);

            if (m.Success)
            {
                Version ver;
                if (Version.TryParse(parts[1], out ver))
                {
                    // An older version only raises a diagnostic message and an information
                    // message; FirmwareVersion is still set and the device is accepted.
                    if (ver < MINIMAL_FIRMWARE_VERSION)
                    {
                        var message = string.Format(CultureInfo.InvariantCulture, "Required firmware is {0}, current version is {1}", MINIMAL_FIRMWARE_VERSION, ver);
                        FireDiagnosticMessage(message);
                        OnDeviceMessage?.Invoke(this, new DeviceMessageEventArgs(message, DeviceMessageType.INFORMATION_MSG));
                    }

                    FirmwareVersion = ver;
                }
            }
            else
            {
                return false;
            }

            // Also reached when the version field fails to parse, so FirmwareVersion then keeps
            // its previous value.
            longVersionString = receivedData.Answer;
            IsLocked = false;

            return true;
        }
        private static bool IsBool(char p)
        {
            // Only 't' or 'T' counts as true; any other character, including 'f', means false.
            return p == 't' || p == 'T';
        }
        private void SetRemote()
        {
            // Skipped entirely unless SetRemoteOnConnect is set; a failed "RM" throws, and Connect
            // turns that into a disconnect.
            if (SetRemoteOnConnect)
            {
                var answer = SendAndReceive("RM");
                if (answer.StatusCode != 0)
                {
                    throw new CommunicationException(answer);
                }
            }
        }
        /// <summary>
        /// Every answer is checked, so measurement results can arrive unsolicited while other
        /// commands run.
        /// </summary>
        private void OnMeasurementData(object sender, ExecutionDataEventArgs e)
        {
            // OnMeasurementData is subscribed to DeviceBehavior.OnSendExecutionData event. 
            // So, just parse and extract measurement result data 
            // from the message event and push it to an abstraction observer

            if (e.Data.Answer.StartsWith(ASYNC_RESULT_HEADER, StringComparison.OrdinalIgnoreCase))
            {
                var measurement = new CapoMeasurement(e.Data.Answer);
                // Stored as the last measurement even when no listener is attached to
                // OnSendResult.
                SetMeasurement(measurement);

                if (OnSendResult != null)
                {
                    var measurementData = new MeasurementResultArgs();
                    measurementData.Set<CapoMeasurement>(measurement);

                    OnSendResult?.Invoke(this, measurementData);
                }
            }
        }
        /// <summary>
        /// Status codes not listed in the switch produce no event. Firmware messages go out for
        /// codes 80, 0, 1, 2, 5, 7, 10, 11, 12 and 13, and StartFirmwareUpdate's wait loop depends
        /// on these; code 2 is the one that aborts it.
        /// </summary>
        private void OnMessageData(object sender, ExecutionDataEventArgs e)
        {
            // OnMessageData is subscribed to the OnSendExecutionData event. 
            // So, just parse and extract firmware message data and measurement events
            // from the message event and push it to an abstraction observer
            switch (e.Data.StatusCode)
            {
                case 80:
                    OnFirmwareMessage?.Invoke(this, new DeviceMessageEventArgs(e.Data.StatusMessage, DeviceMessageType.DERIVED_DEVICE_STATUS, e.Data.StatusCode)); break;
                case 0:
                    {
                        OnFirmwareMessage?.Invoke(this, new DeviceMessageEventArgs(e.Data.StatusMessage, DeviceMessageType.STATUS_MSG, e.Data.StatusCode));
                        break;
                    }
                case 20:
                    // Raised with DeviceMessageEventArgs as the EventArgs, so listeners can cast
                    // to read the message and code.
                    OnMeasurementStarted?.Invoke(this, new DeviceMessageEventArgs(e.Data.StatusMessage, DeviceMessageType.STATUS_MSG, e.Data.StatusCode)); break;
                case 21:
                    OnMeasurementOver?.Invoke(this, new DeviceMessageEventArgs(e.Data.StatusMessage, DeviceMessageType.STATUS_MSG, e.Data.StatusCode)); break;
                case 19:
                    OnDeviceMessage?.Invoke(this, new DeviceMessageEventArgs(e.Data.StatusMessage, DeviceMessageType.INFORMATION_MSG, e.Data.StatusCode));
                    // Code 19 raises both an information message and SwitchedToLocal, in that
                    // order.
                    SwitchedToLocal?.Invoke(this, EventArgs.Empty);
                    break;
                case 3:
                    // Uses fixed text instead of the device's status message.
                    OnDeviceMessage?.Invoke(this, new DeviceMessageEventArgs("Emergency button pressed", DeviceMessageType.INFORMATION_MSG, e.Data.StatusCode)); break;
                case 4:
                    OnDeviceMessage?.Invoke(this, new DeviceMessageEventArgs(e.Data.StatusMessage, DeviceMessageType.USER_ACTION_REQUIRED, e.Data.StatusCode)); break;
                case 99:
                    OnDeviceMessage?.Invoke(this, new DeviceMessageEventArgs(e.Data.StatusMessage, DeviceMessageType.INFORMATION_MSG, e.Data.StatusCode)); break;
                case 15:
                    OnDeviceMessage?.Invoke(this, new DeviceMessageEventArgs(e.Data.StatusMessage, DeviceMessageType.STATUS_MSG, e.Data.StatusCode)); break;
                case 30:
                case 31:
                    OnDeviceMessage?.Invoke(this, new DeviceMessageEventArgs(e.Data.StatusMessage, DeviceMessageType.DERIVED_DEVICE_STATUS, e.Data.StatusCode)); break;
                case 1:
                case 2:
                case 5:
                    {
                        // The same args instance goes to both events, so both listener sets see
                        // identical message, type and code.
                        var message = new DeviceMessageEventArgs(e.Data.StatusMessage, DeviceMessageType.WARNING_MSG, e.Data.StatusCode);
                        OnDeviceMessage?.Invoke(this, message);
                        OnFirmwareMessage?.Invoke(this, message);
                    }
                    break;
                case 7:
                case 10:
                case 11:
                    {
                        var message = new DeviceMessageEventArgs(e.Data.StatusMessage, DeviceMessageType.USER_ACTION_REQUIRED, e.Data.StatusCode);
                        OnDeviceMessage?.Invoke(this, message);
                        OnFirmwareMessage?.Invoke(this, message);
                    }
                    break;
                case 12:
                    {
                        var message = new DeviceMessageEventArgs(e.Data.StatusMessage, DeviceMessageType.INFORMATION_MSG, e.Data.StatusCode);
                        OnDeviceMessage?.Invoke(this, message);
                        OnFirmwareMessage?.Invoke(this, message);
                    }
                    break;
                case 13:
                    {
                        var message = new DeviceMessageEventArgs(e.Data.StatusMessage, DeviceMessageType.STATUS_MSG, e.Data.StatusCode);
                        // Status messages containing "Emergency Pressed" are replaced by the fixed
                        // emergency text and raised as information instead of status.
                        if (e.Data.StatusMessage.Contains("Emergency Pressed"))
                        {
                            message = new DeviceMessageEventArgs("Emergency button pressed", DeviceMessageType.INFORMATION_MSG, e.Data.StatusCode);
                        }
                        OnDeviceMessage?.Invoke(this, message);
                        OnFirmwareMessage?.Invoke(this, message);
                    }
                    break;
            }
        }
        #endregion
    }
}
