/*
 * Drives a CTxx measuring device over a serial or USB link by sending text commands through
 * SendAndReceive and reading back the status code and answer text of each ExecutionData. Connect
 * has to run first: it stops any running measurement, may request remote mode, and sends GV 2 up
 * to five times to identify the device. When it succeeds, it reads the license and creates the
 * status checker. Profile, trafo check, header and result data move through DATAEXCHANGE commands,
 * and their multi-part answers are joined into strings. Two handlers registered in the constructor
 * see every command execution and turn asynchronous results and status codes into this driver's
 * events.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Peldetix.Device.Driver;
using Peldetix.Device.Driver.Common;
using Peldetix.Device.Driver.CTxx;
using Peldetix.Device.Driver.Helpers;
using Peldetix.Device.Driver.InformationHandling;
using Peldetix.Device.Driver.Scheduling;

namespace Peldetix.Device.CTxx
{
    /// <summary>
    ///     Device driver for Peldetix CTxx
    /// </summary>
    public class CTxxDevice : DriverBase, ICTxxAdapter
    {
        /// <summary>
        /// CheckDevice accepts an identification answer only if this name appears within its first
        /// characters, and those first characters are all it searches.
        /// </summary>
        private const string DEVICE_NAME = "CTT1";
        private const int PRODUCT_ID = 0x5AA;
        private const int TIMEOUT = 2000;
        private const int VENDOR_ID = 0x16D0;
        private readonly CultureInfo CI;

        private readonly object firmwareUpdateLock;
        /// <summary>
        /// Holds the full GV 2 answer from the last successful CheckDevice and is returned as-is by
        /// GetDeviceInfo, so it is null until a connection succeeds.
        /// </summary>
        private string longVersionString;
        /// <summary>
        /// Firmware older than this still connects, but CheckDevice reports it as a Locked device
        /// message.
        /// </summary>
        private readonly Version MINIMAL_FIRMWARE_VERSION;

        /// <summary>
        ///     Measurement results received asynchronously from  device. Prefix for result string
        /// </summary>
        public const string ASYNC_RESULT_HEADER = "@*R0";

        /// <summary>
        /// Both sensors are registered last, after the link and command settings are in place;
        /// because they subscribe in this order, the measurement handler runs before the message
        /// handler for each execution.
        /// </summary>
        public CTxxDevice() : base(VENDOR_ID, PRODUCT_ID)
        {
            MINIMAL_FIRMWARE_VERSION = new Version(0, 4, 0, 0);
            // Serial link: 38400 baud, 8 data bits, one stop bit, no parity, no handshake, with
            // text encoded as UTF-8.
            SetSerialConfiguration(38400, 8, StopBits.One, Parity.None, Handshake.None, Encoding.UTF8);
            SetUsbConfiguration(1, 0);
            SetConnectAndDisconnectActions(Connect, Disconnect);
            SetStopCommand("STOP");
            SetCommandCollection(CTxxHelper.CommandCollection);
            StartMeasurementSensor();
            StartMessageSensor();
        }

        /// <inheritdoc />
        public override event EventHandler<DeviceMessageEventArgs> OnDeviceMessage;

        /// <inheritdoc />
        public override event EventHandler<FirmwareUpdateStatusEventArgs> OnFirmwareUpdateStatus;

        /// <inheritdoc />
        public override event EventHandler OnMeasurementOver;

        /// <inheritdoc />
        public override event EventHandler OnMeasurementStarted;

        /// <inheritdoc />
        public override event EventHandler<MeasurementResultArgs> OnSendResult;

        // CTxx specific
        /// <inheritdoc />
        public override event EventHandler SwitchedToLocal;

        /// <summary>
        /// Set from the fourth flag character of the ?S answer in GetStatus.
        /// </summary>
        public bool IsCTxxUnSafe { get; private set; }

        /// <summary>
        ///     Is high voltage loop open?
        /// </summary>
        public bool IsHVLoopOpen { get; private set; }

        /// <summary>
        ///     Is measurement trigger switch closed
        /// </summary>
        public bool IsTriggerSwitchClose { get; private set; }

        /// <summary>
        ///     Device state
        /// </summary>
        public string State { get; private set; }

        /// <summary>
        ///     Status check background task
        /// </summary>
        public Tasker StatusChecker { get; private set; }

        /// <inheritdoc />
        public override bool CheckNewData(out string profileId, out string checkId)
        {
            // The NEWDATA answer is parsed by the helper, which also fills both out parameters.
            string status = SendAndReceive("??NEWDATA", TIMEOUT).Answer;
            bool newData = DriverHelper.GetCheckNewDataResult("??NEWDATA", status, out profileId, out checkId);
            // The flag is cleared only when new data was reported, so a caller sees each new data
            // set once; if the clear command fails, an exception is thrown instead of returning
            // true.
            if (newData)
                if (SendAndReceive("??NEWDATACLR", TIMEOUT).StatusCode != 0)
                    throw new CommunicationException("Failed to clear 'NEWDATA' flag");

            return newData;
        }

        /// <inheritdoc />
        public override void Connect()
        {
            try
            {
                EstablishConnection();

                // A STOP is sent before identification so that any measurement left running does
                // not interfere with the answers that follow.
                SendAndReceive("STOP", TIMEOUT);

                // If neither link came up, the method returns without an exception and without
                // raising the connection-changed notification.
                if (IsSerialConnected || IsUsbConnected)
                {
                    SetRemote();

                    // Up to five GV 2 attempts, 10 ms apart; only an answer that CheckDevice
                    // accepts ends the loop with a connected state.
                    for (var i = 0; i < 5; i++)
                    {
                        var execData = SendAndReceive("GV 2", TIMEOUT);

                        if (CheckDevice(execData))
                        {
                            ExecutionData licenseData = SendAndReceive("GETLICENSE", TIMEOUT);
                            License = LicenseInfo.Create(licenseData.Answer);

                            // The status checker is created only after the device and license are
                            // known, and DisconnectCore disposes of it.
                            StatusChecker = CTxxHelper.StatusCheckerTask(this);
                            StatusChecker.AutoManagament = false;
                            FireConnectionChanged(true);
                            return;
                        }

                        Thread.Sleep(10);
                    }

                    throw new CommunicationException("Device not responding as expected. Communication error");
                }
            }
            catch (Exception exp)
            {
                // Any failure, including the "not responding" exception below, tears the
                // connection down first and is then rethrown wrapped in a CommunicationException
                // that keeps the original as its inner exception.
                Disconnect();
                throw new CommunicationException(exp.Message, exp);
            }
        }


        /// <inheritdoc />
        public override bool DeleteProfile(string id)
        {
            FireDiagnosticMessage(DeviceName + ": delete profile with id:" + id);
            // The trailing * deletes every Profiles entry under this id, with no narrower filter.
            string cmd = string.Format(CI, "DATAEXCHANGEDELETE 0,{0},Profiles,*", id);
            return SendAndReceive(cmd, TIMEOUT).StatusCode == 0;
        }

        /// <inheritdoc />
        public override bool DeleteTrafoCheck(string profileId, string trafoCheckId)
        {
            var trafoCheckIdFormatted = DriverHelper.FormatFilterDateString(trafoCheckId);
            string filter = string.Format(CI, "{0} = '{1}'", "TrafoCheckId", trafoCheckIdFormatted);

            // Spaces in the filter are turned into underscores because the command uses spaces and
            // commas as separators; for example, TrafoCheckId = 'x' is sent as TrafoCheckId_=_'x'.
            var query = filter.Replace(" ", "_");
            string cmd = string.Format(CI, "DATAEXCHANGEDELETE 0,{0},TrafoCheck,{1}", profileId, query);
            return SendAndReceive(cmd, TIMEOUT).StatusCode == 0;
        }

        /// <inheritdoc />
        protected override void DisconnectCore()
        {
            // The null-conditional call covers a Connect that failed before the status checker was
            // created.
            StatusChecker?.Dispose();
            // SL is sent while the link is still open so that the device can leave remote mode.
            SendAndReceive("SL", TIMEOUT);
        }

        /// <inheritdoc />
        public override IEnumerable<string> ExportCurrentProfileData()
        {
            // This is an iterator, so each command is sent only when the caller asks for the next
            // string; stopping the enumeration early means the later commands are never sent.
            var sb = new StringBuilder();

            // When the answer has no part list, an empty string is yielded for that table.
            SendAndReceive("DATAEXCHANGEGETXML,2,0,Profiles", TIMEOUT, ReceiveMode.LoopSend)
                .MultipleAnswerList?.ForEach(r => sb.Append(r));
            // The three tables are yielded in this order: Profiles, TrafoCheck, then CTHeader.
            yield return sb.ToString();
            sb.Clear();

            SendAndReceive("DATAEXCHANGEGETXML,2,0,TrafoCheck", TIMEOUT, ReceiveMode.LoopSend)
                .MultipleAnswerList?.ForEach(r => sb.Append(r));
            yield return sb.ToString();
            sb.Clear();

            SendAndReceive("DATAEXCHANGEGETXML,2,0,CTHeader", TIMEOUT, ReceiveMode.LoopSend)
                .MultipleAnswerList?.ForEach(r => sb.Append(r));
            yield return sb.ToString();
        }

        /// <inheritdoc />
        public override string ExportData(string profileId)
        {
            // don't catch exception here throw it to client
            string cmd = string.Format(CI, "DATAEXCHANGEGETXML,0,{0},Profiles", profileId);
            // One builder is reused for all three tables and cleared after each one, so their
            // texts never mix.
            var sb = new StringBuilder();
            SendAndReceive(cmd, TIMEOUT, ReceiveMode.LoopSend).MultipleAnswerList?.ForEach(r => sb.Append(r));
            var profileXml = sb.ToString();
            sb.Clear();

            cmd = string.Format(CI, "DATAEXCHANGEGETXML,0,{0},TrafoCheck", profileId);
            SendAndReceive(cmd, TIMEOUT, ReceiveMode.LoopSend).MultipleAnswerList?.ForEach(r => sb.Append(r));
            // The profile XML is passed on as received, while the TrafoCheck and CTHeader parts go
            // through RemoveRedundantXmlDefinition before the three are merged.
            var trafoCheckXml = DriverHelper.RemoveRedundantXmlDefinition(sb.ToString());
            sb.Clear();

            cmd = string.Format(CI, "DATAEXCHANGEGETXML,0,{0},CTHeader", profileId);
            SendAndReceive(cmd, TIMEOUT, ReceiveMode.LoopSend).MultipleAnswerList?.ForEach(r => sb.Append(r));
            var ctheaderXml = DriverHelper.RemoveRedundantXmlDefinition(sb.ToString());
            sb.Clear();

            return DriverHelper.MergeXml(profileXml, trafoCheckXml, ctheaderXml);
        }

        /// <inheritdoc />
        public override string GetDeviceInfo()
        {
            return longVersionString;
        }

        /// <inheritdoc />
        public override IEnumerable<string> GetFiles(string profileId)
        {
            // The command text is the profile id appended to DATAEXCHANGEGETDIR,0, and its
            // multi-part answer list is returned as-is, which may be null.
            var cmd = string.Format("DATAEXCHANGEGETDIR,0,{0}", profileId, CultureInfo.InvariantCulture);
            return SendAndReceive(cmd, TIMEOUT, ReceiveMode.LoopSend)?.MultipleAnswerList;
        }

        /// <inheritdoc />
        public override string GetHeader(string profileId, string checkId)
        {
            var checkIdFormatted = DriverHelper.FormatFilterDateString(checkId);
            // The filter is built the same way as in DeleteTrafoCheck: the check id is formatted
            // as a date string and its spaces become underscores.
            string filter = string.Format(CI, "{0} = '{1}'", "TrafoCheckId", checkIdFormatted)
                .Replace(" ", "_");
            var cmd = string.Format(CI, "DATAEXCHANGEGETDATA 0,{0},CTHeader,{1}", profileId, filter);
            // Header and result queries allow 5000 ms instead of the usual 2000 ms TIMEOUT.
            ExecutionData answer = SendAndReceive(cmd, 5000, ReceiveMode.LoopSend);
            var sb = new StringBuilder();

            // A missing answer or answer list yields an empty result, as with the ForEach calls
            // elsewhere.
            answer?.MultipleAnswerList?.ForEach(r => sb.Append(r));

            return sb.ToString();
        }

        /// <inheritdoc />
        public override ExecutionData GetHelp()
        {
            // LoopSend collects the multi-part help text into MultipleAnswerList instead of a
            // single answer.
            return SendAndReceive("XHELP", TIMEOUT, ReceiveMode.LoopSend);
        }

        /// <inheritdoc />
        public override string GetProfiles()
        {
            var cmd = string.Format("DATAEXCHANGEGETTRAFOS 0");
            // The parts of the answer are joined by the helper instead of a local StringBuilder.
            return DriverHelper.JoinMultipleAnswers(SendAndReceive(cmd, 5000, ReceiveMode.LoopSend));
        }

        /// <inheritdoc />
        public override string GetResults(string profileId, string headerId)
        {
            // Results are filtered on HeaderId, using the same date formatting and
            // space-to-underscore rule as the header query.
            string headerIdFormatted = DriverHelper.FormatFilterDateString(headerId);
            string filter = string.Format(CI, "{0} = '{1}'", "HeaderId", headerIdFormatted)
                .Replace(" ", "_");
            var cmd = string.Format(CI, "DATAEXCHANGEGETDATA 0,{0},CTResults,{1}", profileId,
                filter);

            var sb = new StringBuilder();
            SendAndReceive(cmd, 5000, ReceiveMode.LoopSend).MultipleAnswerList?.ForEach(r => sb.Append(r));
            return sb.ToString();
        }

        /// <summary>
        ///     Get device status
        /// </summary>
        public void GetStatus()
        {
            // The expected answer is STAT,<state>,<flags>, and the flag field must hold at least
            // four characters; for example, STAT,IDLE,TfTf gives trigger closed, no emergency, HV
            // loop open and not unsafe.
            ExecutionData status = SendAndReceive("?S", TIMEOUT);
            // A non-zero status code or any other answer prefix leaves all state properties
            // unchanged and raises no event.
            if (status.StatusCode == 0 && status.Answer.StartsWith("STAT"))
            {
                var data = status.Answer.Split(',');
                State = data[1];
                IsTriggerSwitchClose = IsBool(data[2][0]);
                IsEmergencyPressed = IsBool(data[2][1]);
                IsHVLoopOpen = IsBool(data[2][2]);
                IsCTxxUnSafe = IsBool(data[2][3]);
                // The update is raised with the StatusUpdate code, which the message sensor's
                // switch has no case for, so it reaches subscribers only through this call.
                OnDeviceMessage?.Invoke(this,
                    new DeviceMessageEventArgs(State, DeviceMessageType.Locked, (int) CTxxStatusCode.StatusUpdate));
            }
        }

        /// <inheritdoc />
        public override string GetTrafoCheck(string profileId)
        {
            // The * filter fetches every TrafoCheck record of the profile.
            string cmd = string.Format(CI, "DATAEXCHANGEGETDATA 0,{0},TrafoCheck,*", profileId);
            var result = SendAndReceive(cmd, 5000, ReceiveMode.LoopSend).MultipleAnswerList;
            var sb = new StringBuilder();

            result?.ForEach(s => sb.Append(s));

            return sb.ToString();
        }

        /// <inheritdoc />
        public override bool ImportData(string[] args)
        {
            // A null or empty array returns false without sending anything.
            if (args == null || args.Length == 0)
                return false;

            // Each entry is sent as a raw command, and the first non-zero status stops the import
            // before the profile load is requested.
            foreach (var cmd in args)
                if (SendAndReceive(cmd, TIMEOUT).StatusCode != 0)
                    return false;
            // Loading the profile is given 6000 ms.
            return SendAndReceive("DATAEXCHANGELOADPROFIL,0", 6000).StatusCode == 0;
        }

        /// <inheritdoc />
        public override string LocateFirmwareUpdateArchive(string sourceDirectory)
        {
            var directory = new DirectoryInfo(sourceDirectory);
            // A missing directory returns null.
            if (directory.Exists)
            {
                // The regex takes four dot-separated digit groups from each compatible file name
                // and parses them as a Version.
                var versionRegex = new Regex(@"\d+.\d+.\d+.\d+", RegexOptions.Compiled);
                FileInfo[] firmwareFiles = directory.GetFiles();
                var query = firmwareFiles.Where(f => CTxxHelper.IsFirmwareFileCTxxCompatible(f.Name))
                    .Select(f => new {f, v = versionRegex.Match(f.Name).Value})
                    .Select(e => new {w = e, ver = new Version(e.v)})
                    .Select(e => new {FileName = e.w.f.FullName, Version = e.ver});

                // The file whose version equals the highest one found is chosen, or the first such
                // file if several share it.
                var newerFirmware = query?.FirstOrDefault(m => m.Version == query.Max(n => n.Version));

                if (newerFirmware != null && FirmwareVersion < newerFirmware.Version)
                    return newerFirmware.FileName;
            }

            return null;
        }

        /// <summary>
        /// The accepted configuration is stored before it is sent, and StartMeasure&lt;T&gt; builds
        /// its command from this stored object, so this overload must be called before
        /// StartMeasure&lt;T&gt;.
        /// </summary>
        public override void SetConfiguration<T>(T parameter)
        {
            if (parameter == null)
                throw new ArgumentNullException(nameof(parameter), "Configuration 'parameter' cannot be null");

            // Any T other than CTxxConfiguration is rejected with an ArgumentException.
            var actualconfig = parameter as CTxxConfiguration;
            if (actualconfig == null)
                throw new ArgumentException("Expected 'T' type must be specific CTxx Configuration object",
                    nameof(parameter));

            actualConfiguration = actualconfig;
            SetConfiguration(actualconfig.ToCmdString());
        }

        /// <inheritdoc />
        public override void SetConfiguration(string parameter)
        {
            // The device is sent SCONF followed by the parameter text, and a non-zero status is
            // turned into a CommunicationException.
            string cmd = string.Format("{0} {1}", "SCONF", parameter);
            var execution = SendAndReceive(cmd, TIMEOUT);
            if (execution.StatusCode != 0)
                throw new CommunicationException(execution);
        }

        /// <summary>
        ///     Helper routine, which solves compatibility issue between TraXX and CapoDevice projects.
        ///     Fixes(as temporary solution) renaming of firmware files for CAPO887x's project:
        ///     - all old (<= v0.5.0.0) project firmwares still named: "CAPO887x..."
        ///     - all new (> v0.5.0.0) firmwares named: "CT1..."
        /// </summary>
        /// <param name="filename">Original firmware filename</param>
        /// <returns>Fixed firmware filename</returns>
        private string FixFirmwareIssueWithFirmwareFile(string filename)
        {
            var latestCAPOVersion = new Version(0, 5, 0, 0);
            if (FirmwareVersion <= latestCAPOVersion)
                return filename.Replace("CT1", "CAPO");

            return filename;
        }

        /// <inheritdoc />
        public override void StartMeasure<T>(T mode, IntermediateResultDisplay showIntermediateResults)
        {
            // The command is built from the configuration stored by SetConfiguration<T>, not from
            // the mode argument.
            string cmd = string.Format("{0} {1}", "MU",
                ((CTxxConfiguration) (object) actualConfiguration).ToCmdString());

            // Starting a measurement waits only 500 ms for the acknowledgement; the start itself
            // is reported later through the asynchronous ASyncMeasureStart status.
            var execution = SendAndReceive(cmd, 500);

            if (execution.StatusCode != 0)
                throw new DriverException(string.Format("Failed to start measurement, status code {0}",
                    execution.StatusCode));
        }

        /// <summary>
        /// Unlike the generic overload, this one uses the passed configuration directly without
        /// storing it, and its exception message also includes the status message.
        /// </summary>
        public void StartMeasure(CTxxConfiguration CmdList)
        {
            string cmd = string.Format("{0} {1}", "MU", CmdList.ToCmdString());
            var execution = SendAndReceive(cmd, 500);
            if (execution.StatusCode != 0)
                throw new DriverException(string.Format("Failed to start measurement, status code {0} {1}",
                    execution.StatusCode, execution.StatusMessage));
        }

        /// <inheritdoc />
        public override void StopMeasure()
        {
            // LoopSend is used so that any answer parts that follow the STOP are collected.
            SendAndReceive("STOP", 500, ReceiveMode.LoopSend);
        }

        protected override void SetMeasurement(object measurement)
        {
            LastMeasurementObject = measurement;
        }

        private bool CheckDevice(ExecutionData receivedData)
        {
            if (receivedData.Answer.Length < DEVICE_NAME.Length)
                return false;

            var nameMatch = new Regex(@"\b" + DEVICE_NAME + @"\b");
            Match match = nameMatch.Match(receivedData.Answer, 0, DEVICE_NAME.Length);

            var data = receivedData.Answer.Split(',').ToList();
            if (data.Count < 3)
                return false;
            // DeviceName and DeviceSerial are set before the name check, so they change even when
            // the answer is later rejected.
            DeviceName = data[0] + " " + data[2];
            DeviceSerial = DriverHelper.GetValidSerialNumber(data[2]);

            if (match.Success)
            {
                // A version field that does not parse leaves FirmwareVersion unchanged, and the
                // device is still accepted.
                if (Version.TryParse(data[1], out var version))
                {
                    if (version < MINIMAL_FIRMWARE_VERSION)
                    {
                        var msg = $@"Required firmware is {MINIMAL_FIRMWARE_VERSION}, current version is {version}";
                        FireDiagnosticMessage(msg);
                        OnDeviceMessage?.Invoke(this,
                            new DeviceMessageEventArgs(msg, DeviceMessageType.Locked));
                    }

                    FirmwareVersion = version;
                }
            }
            else
            {
                return false;
            }

            longVersionString = receivedData.Answer;
            // The lock is released here, on every accepted answer, including one that is below the
            // minimum firmware version.
            IsLocked = false;
            return true;
        }

        /// <summary>
        /// Only 't' or 'T' counts as true; every other character, including 'f', gives false.
        /// </summary>
        private static bool IsBool(char p)
        {
            return p == 't' || p == 'T';
        }

        private void SetRemote()
        {
            // When SetRemoteOnConnect is off, no RM command is sent and the device stays in
            // whatever mode it is in.
            if (SetRemoteOnConnect)
            {
                ExecutionData remoteRequestResult = SendAndReceive("RM", TIMEOUT);
                if (remoteRequestResult.StatusCode != 0)
                    throw new CommunicationException(remoteRequestResult);
            }
        }

        /// <summary>
        ///     Catches measurement data while they are sent asynchronously from device.
        /// </summary>
        private void StartMeasurementSensor()
        {
            OnSendExecutionData += (s, e) =>
            {
                // The @*R0 prefix is matched without regard to case; all other answers are ignored
                // by this handler.
                if (e.Data.Answer.StartsWith(ASYNC_RESULT_HEADER, StringComparison.OrdinalIgnoreCase))
                {
                    var data = new CTxxMeasurement(e.Data.Answer);
                    // The parsed measurement is stored before OnSendResult is raised, so handlers
                    // can already read LastMeasurementObject.
                    SetMeasurement(data);

                    if (OnSendResult != null && data != null)
                    {
                        var resultargs = new MeasurementResultArgs();
                        resultargs.Set(data);
                        OnSendResult?.Invoke(this, resultargs);
                    }
                }
            };
        }

        /// <summary>
        ///     Sets up a general purpose sensor, which performs an action at every
        ///     command execution.Triggers Device messages when a data with device message instance returns from device.
        /// </summary>
        private void StartMessageSensor()
        {
            OnSendExecutionData += (s, e) =>
            {
                // The raw status code is cast to the enum, so a code with no case here, such as 6
                // or StatusUpdate (90), falls through to default and raises nothing.
                var status = (CTxxStatusCode) e.Data.StatusCode;

                switch (status)
                {
                    case CTxxStatusCode.Ok:
                        OnDeviceMessage?.Invoke(this,
                            new DeviceMessageEventArgs(e.Data.StatusMessage, DeviceMessageType.Ready,
                                e.Data.StatusCode));
                        break;
                    case CTxxStatusCode.Unknown:
                    case CTxxStatusCode.SyntaxError:
                        OnDeviceMessage?.Invoke(this,
                            new DeviceMessageEventArgs(e.Data.StatusMessage, DeviceMessageType.Exception,
                                e.Data.StatusCode));
                        break;
                    case CTxxStatusCode.Range:
                    case CTxxStatusCode.MissingParameter:
                    case CTxxStatusCode.InternalError:
                        OnDeviceMessage?.Invoke(this,
                            new DeviceMessageEventArgs(e.Data.StatusMessage, DeviceMessageType.Error,
                                e.Data.StatusCode));
                        break;
                    case CTxxStatusCode.Emergency:
                        OnDeviceMessage?.Invoke(this,
                            new DeviceMessageEventArgs(e.Data.StatusMessage, DeviceMessageType.Error,
                                e.Data.StatusCode));
                        break;
                    case CTxxStatusCode.InvalidLicense:
                        OnDeviceMessage?.Invoke(this,
                            new DeviceMessageEventArgs(e.Data.StatusMessage, DeviceMessageType.Locked,
                                e.Data.StatusCode));
                        break;
                    case CTxxStatusCode.ASyncException:
                    case CTxxStatusCode.ASyncError:
                        OnDeviceMessage?.Invoke(this,
                            new DeviceMessageEventArgs(e.Data.StatusMessage, DeviceMessageType.Error,
                                e.Data.StatusCode));
                        break;
                    case CTxxStatusCode.ASyncWarning:
                        OnDeviceMessage?.Invoke(this,
                            new DeviceMessageEventArgs(e.Data.StatusMessage, DeviceMessageType.Locked,
                                e.Data.StatusCode));
                        break;
                    case CTxxStatusCode.ASyncMessage:
                        OnDeviceMessage?.Invoke(this,
                            new DeviceMessageEventArgs(e.Data.StatusMessage, DeviceMessageType.Ready,
                                e.Data.StatusCode));
                        break;
                    case CTxxStatusCode.ASyncNewSettings:
                        OnDeviceMessage?.Invoke(this,
                            new DeviceMessageEventArgs(e.Data.StatusMessage, DeviceMessageType.Ready,
                                e.Data.StatusCode));
                        break;
                    case CTxxStatusCode.ASyncDeviceLocal:
                        OnDeviceMessage?.Invoke(this,
                            new DeviceMessageEventArgs(e.Data.StatusMessage, DeviceMessageType.Locked,
                                e.Data.StatusCode));
                        // A switch to local mode raises both a Locked device message and
                        // SwitchedToLocal.
                        SwitchedToLocal?.Invoke(this, EventArgs.Empty);
                        break;
                    case CTxxStatusCode.ASyncMeasureStart:
                        // Measurement start and end are raised on their own events, each carrying
                        // a DeviceMessageEventArgs with the device's status message.
                        OnMeasurementStarted?.Invoke(this,
                            new DeviceMessageEventArgs(e.Data.StatusMessage, DeviceMessageType.Ready,
                                e.Data.StatusCode));
                        break;
                    case CTxxStatusCode.ASyncMeasureEnd:
                        OnMeasurementOver?.Invoke(this,
                            new DeviceMessageEventArgs(e.Data.StatusMessage, DeviceMessageType.Ready,
                                e.Data.StatusCode));
                        break;
                    // Firmware update progress is reported as a plain Message through
                    // OnDeviceMessage and not through OnFirmwareUpdateStatus.
                    case CTxxStatusCode.FirmwareUpdateStatus:
                        OnDeviceMessage?.Invoke(this,
                            new DeviceMessageEventArgs(e.Data.StatusMessage, DeviceMessageType.Message,
                                e.Data.StatusCode));
                        break;
                    default:
                        break;
                }
            };
        }
    }
}
