/*
 * Drives a transformer ratio meter over a serial or USB link through the DriverBase command
 * channel. The constructor fixes the link settings and hooks two listeners onto
 * OnSendExecutionData: one assembles measurement lines into a TRMeasurement, the other turns
 * status codes into device messages and tracks the emergency flag. Connect must run first, because
 * the identity check there sets FirmwareVersion, the device name and the serial, and these drive
 * the emergency command choice and the firmware update comparison. The data-exchange methods build
 * text commands with invariant formatting and join multi-line answers. StartMeasure only sends a
 * command, so results arrive later through the measurement listener.
 */
using Peldetix.Device.Driver.Common;
using Peldetix.Device.Driver.Helpers;
using Peldetix.Device.Driver.InformationHandling;
using Peldetix.Device.Driver.Scheduling;
using Peldetix.Device.Driver.TR;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace Peldetix.Device.TRMark3
{
    /// <summary>
    /// Transformer ratio meter
    /// Interfaces:
    /// IDriverBase
    /// Implements abstract DriverBase class
    /// </summary>
    public class TrMk3Device : DriverBase, ITRAdapter
    {
        private const string DEVICE_NAME = "TRMk3";
        /// <summary>
        /// Firmware below this version only raises a warning in CheckDevice; the connection still
        /// succeeds.
        /// </summary>
        private readonly Version MINIMAL_FIRMWARE_VERSION = new Version(2, 4, 52, 44);
        private const int PRODUCT_ID = 1447;
        private const int TIMEOUT = 2000; // default timeout
        private const int VENDOR_ID = 5840;
        /// <summary>
        /// Every command string is formatted with the invariant culture, so numbers never pick up
        /// locale-specific separators.
        /// </summary>
        private readonly CultureInfo CI = CultureInfo.InvariantCulture;
        private readonly object firmwareUpdateLock;

        /// <summary>
        /// The raw identity answer saved by CheckDevice and returned by GetDeviceInfo; it stays
        /// null until a connect succeeds.
        /// </summary>
        private string longVersionString;

        /// <summary>
        /// default constructor
        /// configures device at start
        /// </summary>
        public TrMk3Device()
            : base(VENDOR_ID, PRODUCT_ID)
        {
            // The link settings are set before the sensors start, and each sensor subscribes one
            // handler to OnSendExecutionData in this order.
            SetSerialConfiguration(19200, 8, StopBits.One, Parity.None, Handshake.None, Encoding.UTF8);
            SetStopCommand("STOP");
            SetUsbConfiguration(1, 0);
            SetConnectAndDisconnectActions(Connect, Disconnect);
            SetLockingCommandList(new List<string>(TRHelper.GetLockingCommands()));
            SetCommandCollection(TRHelper.CommandCollection);

            // Both sensors keep their handlers for the life of the object, so every answer the
            // base class reports passes through both.
            StartMeasurementSensor();
            StartMessageSensor();

            ExportType = DriverExportType.Standard;
            firmwareUpdateLock = new object();
        }

        public override event EventHandler<DeviceMessageEventArgs> OnDeviceMessage;

        public override event EventHandler<FirmwareUpdateStatusEventArgs> OnFirmwareUpdateStatus;

        public override event EventHandler OnMeasurementOver;

        public override event EventHandler OnMeasurementStarted;

        public override event EventHandler<MeasurementResultArgs> OnSendResult;

        public override event EventHandler SwitchedToLocal;

        /// <summary>
        /// Option 250 V
        /// which allow transformators over 250 V
        /// </summary>
        public bool Is250VoltOption { get; private set; }

        /// <summary>
        /// Returns true only when the NEWDATA answer parses as new data, and then clears the device
        /// flag at once so the same data is not reported again.
        /// </summary>
        public override bool CheckNewData(out string profileId, out string checkId)
        {
            FireDiagnosticMessage("Checking new data...");
            string answer = SendAndReceive("??NEWDATA", TIMEOUT).Answer;
            bool result = DriverHelper.GetCheckNewDataResult("??NEWDATA", answer, out profileId, out checkId);
            // The clear command is sent only for a positive result; a non-zero status on the clear
            // throws even though new data was found.
            if (result && SendAndReceive("??NEWDATACLR", TIMEOUT).StatusCode != 0)
            {
                throw new CommunicationException("Failed to clear 'NEWDATA' flag");
            }
            FireDiagnosticMessage(result ? "New data detected." : "No new data found.");
            return result;
        }

        /// <summary>
        /// Sends STOP so the device answers in a known state, switches to remote, and retries the
        /// identity query up to five times with 10 ms pauses. On success it reads the license and
        /// the 250 V option, polls the emergency state once and fires the connection change. Any
        /// exception, including the one after failed retries, triggers Disconnect and is rethrown
        /// wrapped in a CommunicationException.
        /// </summary>
        public override void Connect()
        {
            try
            {
                EstablishConnection();

                // if connection is established, device must respond
                // to all commands (with Ok or Error message)
                SendAndReceive("STOP", TIMEOUT);
                // When neither link came up, the method returns without throwing and without
                // firing a connection change.
                if (IsSerialConnected || IsUsbConnected)
                {
                    SetRemote();

                    int maxRetryCount = 5;

                    // we can have several tries, should need only one, but just in case
                    for (int index = 0; index < maxRetryCount; index++)
                    {
                        ExecutionData receivedDataBegin = SendAndReceive("GV 2", TIMEOUT);
                        if (CheckDevice(receivedDataBegin))  // identity check
                        {
                            ExecutionData execLicense = SendAndReceive("GETLICENSE", TIMEOUT);
                            License = LicenseInfo.Create(execLicense.Answer);

                            // bool.Parse accepts only "True" or "False" (any case); any other
                            // answer throws and ends in Disconnect through the catch below.
                            Is250VoltOption = bool.Parse(SendAndReceive("xparaget Opt250V", TIMEOUT).Answer);
                            GetEmergencyStatus();

                            // The checker is created only on the first successful connect and
                            // reused on later ones; it calls GetEmergencyStatus with the argument
                            // 1000.
                            SafeUnsafeChecker = SafeUnsafeChecker ?? new Tasker(this, GetEmergencyStatus, 1000);

                            FireConnectionChanged(true);

                            // success, nothing more to this method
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
            catch (Exception ex)
            {
                Disconnect();
                throw new CommunicationException(ex.Message, ex);
            }
        }

        public override bool DeleteProfile(string id)
        {
            FireDiagnosticMessage("Deleting profile with id " + id);
            // The Profiles table is addressed with the wildcard filter; the result is true only
            // for status code 0.
            string command = string.Format(CI, "DATAEXCHANGEDELETE 0,{0},Profiles,*", id);
            return SendAndReceive(command, TIMEOUT).StatusCode == 0;
        }

        // example DATAEXCHANGEDELETE 0,1661441836,TrafoCheck,TrafoCheckId_=_%27223866_241012%2016%3A09%2017%27
        public override bool DeleteTrafoCheck(string profileId, string trafoCheckId)
        {
            FireDiagnosticMessage("Deleting measurement with id " + trafoCheckId + ", profile id " + profileId);

            // Spaces in the filter become underscores, including those inside the quoted id; an id
            // formatted as "A B" gives "TrafoCheckId_=_'A_B'".
            string formatId = DriverHelper.FormatFilterDateString(trafoCheckId);
            string filter = string.Format(CI, "{0} = '{1}'", "TrafoCheckId", formatId).Replace(" ", "_");
            string command = string.Format(CI, "DATAEXCHANGEDELETE 0,{0},TrafoCheck,{1}", profileId, filter);
            return SendAndReceive(command, TIMEOUT).StatusCode == 0;
        }

        protected override void DisconnectCore()
        {
            SendAndReceive("SL", TIMEOUT);
        }

        /// <summary>
        /// As an iterator this sends nothing until enumerated, and each query runs only when its
        /// result is requested, so stopping after the first item skips the TrafoCheck and TRHeader
        /// queries. The single StringBuilder is cleared after each yield, so each string holds one
        /// table's joined answer lines; a null answer list yields an empty string.
        /// </summary>
        public override IEnumerable<string> ExportCurrentProfileData()
        {
            FireDiagnosticMessage("Exporting current profile data...");
            StringBuilder sb = new StringBuilder();

            // using 2 -> Profil Configuration (action XML)
            SendAndReceive("DATAEXCHANGEGETXML,2,0,Profiles", TIMEOUT, ReceiveMode.Multiple).MultipleAnswerList?.ForEach(r =>
            {
                sb.Append(r);
            });
            yield return sb.ToString();
            sb.Clear();

            SendAndReceive("DATAEXCHANGEGETXML,2,0,TrafoCheck", TIMEOUT, ReceiveMode.Multiple).MultipleAnswerList?.ForEach(r =>
            {
                sb.Append(r);
            });
            yield return sb.ToString();
            sb.Clear();

            SendAndReceive("DATAEXCHANGEGETXML,2,0,TRHeader", TIMEOUT, ReceiveMode.Multiple).MultipleAnswerList?.ForEach(r =>
            {
                sb.Append(r);
            });
            yield return sb.ToString();
        }

        /// <summary>
        /// Runs three queries for the profile in a fixed order, joining each answer list into one
        /// XML string. The XML declaration is stripped only from the TrafoCheck and TRHeader parts,
        /// then the three parts are merged into one document.
        /// </summary>
        public override string ExportData(string profileId)
        {
            FireDiagnosticMessage("Exporting data for profile: " + profileId + "...");
            string command = string.Format(CI, "DATAEXCHANGEGETXML,0,{0},Profiles", profileId);
            StringBuilder sb = new StringBuilder();
            SendAndReceive(command, TIMEOUT, ReceiveMode.Multiple).MultipleAnswerList?.ForEach(r =>
            {
                sb.Append(r);
            });

            string xmlProfiles = sb.ToString();
            sb.Clear();

            // TrafoCheck data - measurement for given Trafo
            command = string.Format(CI, "DATAEXCHANGEGETXML,0,{0},TrafoCheck", profileId);
            SendAndReceive(command, TIMEOUT, ReceiveMode.Multiple).MultipleAnswerList?.ForEach(r =>
            {
                sb.Append(r);
            });

            string xmlTrafoChecks = sb.ToString();
            xmlTrafoChecks = DriverHelper.RemoveRedundantXmlDefinition(xmlTrafoChecks);
            sb.Clear();

            // TRHeader data - result from measurement
            command = string.Format(CI, "DATAEXCHANGEGETXML,0,{0},TRHeader", profileId);
            SendAndReceive(command, TIMEOUT, ReceiveMode.Multiple).MultipleAnswerList?.ForEach(r =>
            {
                sb.Append(r);
            });

            string xmlTrHeaders = sb.ToString();
            xmlTrHeaders = DriverHelper.RemoveRedundantXmlDefinition(xmlTrHeaders);
            sb.Clear();

            return DriverHelper.MergeXml(xmlProfiles, xmlTrafoChecks, xmlTrHeaders);
        }

        /// <summary>
        /// Null before the first successful identity check.
        /// </summary>
        public override string GetDeviceInfo()
        {
            return longVersionString;
        }

        public override IEnumerable<string> GetFiles(string profileId)
        {
            FireDiagnosticMessage("Getting files, profile id: " + profileId + "...");
            // Returns the answer lines as they are, or null when the device sends none.
            string command = $"DATAEXCHANGEGETDIR,0,{profileId}";
            return SendAndReceive(command, TIMEOUT, ReceiveMode.Multiple)?.MultipleAnswerList;
        }

        public override string GetHeader(string profileId, string checkId)
        {
            FireDiagnosticMessage("Getting header, profil id " + profileId + ", measurement id " + checkId + "...");
            // The filter is built as in DeleteTrafoCheck but queries TRHeader, with a 5000 timeout
            // because the answer can span many lines.
            string date = DriverHelper.FormatFilterDateString(checkId);
            string filter = string.Format(CI, "{0} = '{1}'", "TrafoCheckId", date).Replace(" ", "_");
            string command = string.Format(CI, "DATAEXCHANGEGETDATA 0,{0},TRHeader,{1}", profileId, filter);
            ExecutionData receivedData = SendAndReceive(command, 5000, ReceiveMode.Multiple);

            StringBuilder sb = new StringBuilder();
            // A missing answer list is treated as empty, so the result is an empty string rather
            // than null.
            foreach (var s in receivedData?.MultipleAnswerList ?? new List<string>())
            {
                sb.Append(s);
            }
            return sb.ToString();
        }

        public override ExecutionData GetHelp()
        {
            FireDiagnosticMessage("Getting help...");
            // The short 100 timeout bounds how long the multiple-line collection waits for the
            // help text.
            return SendAndReceive("XHELP", 100, ReceiveMode.Multiple);
        }

        public override string GetProfiles()
        {
            FireDiagnosticMessage("Getting profiles...");

            return DriverHelper.JoinMultipleAnswers(SendAndReceive("DATAEXCHANGEGETTRAFOS 0", 5000, ReceiveMode.Multiple));
        }

        public override string GetResults(string profileId, string headerId)
        {
            FireDiagnosticMessage("Getting results, profile id " + profileId + ", hader id " + headerId);
            string date = DriverHelper.FormatFilterDateString(headerId);
            // Results are selected by HeaderId rather than TrafoCheckId, with the same
            // space-to-underscore filter format.
            string filter = string.Format(CI, "{0} = '{1}'", "HeaderId", date).Replace(" ", "_");
            string command = string.Format(CI, "DATAEXCHANGEGETDATA 0,{0},TRResults,{1}", profileId, filter);

            StringBuilder sb = new StringBuilder();
            SendAndReceive(command, 5000, ReceiveMode.Multiple).MultipleAnswerList?.ForEach(r =>
            {
                sb.Append(r);
            });

            return sb.ToString();
        }

        /// <summary>
        /// Sends the bare TC query and reads the second comma field as an integer, where any
        /// non-zero value gives true; an answer with fewer than two fields throws.
        /// </summary>
        public bool GetTap()
        {
            return Convert.ToBoolean(int.Parse(SendAndReceive("TC", TIMEOUT).GetAnswerAsStringArray[1], CI));
        }

        public override string GetTrafoCheck(string profileId)
        {
            FireDiagnosticMessage("Getting measurements, profileId " + profileId + "...");
            // The wildcard filter requests every TrafoCheck record of the profile.
            string command = string.Format(CI, "DATAEXCHANGEGETDATA 0,{0},TrafoCheck,*", profileId);
            var list = SendAndReceive(command, 5000, ReceiveMode.Multiple).MultipleAnswerList;
            StringBuilder sb = new StringBuilder();
            list?.ForEach(s =>
            {
                sb.Append(s);
            });
            return sb.ToString();
        }

        /// <summary>
        /// Sends each argument as a raw command and stops at the first non-zero status, so later
        /// arguments are not sent. The final load command runs only when all succeeded; a null or
        /// empty array returns false without touching the device.
        /// </summary>
        public override bool ImportData(string[] args)
        {
            FireDiagnosticMessage("Importing data...");

            if (args == null || args.Length == 0)
            {
                return false;
            }

            foreach (string a in args)
            {
                if (SendAndReceive(a, TIMEOUT).StatusCode != 0)
                {
                    return false;
                }
            }

            // Loading the profile gets a longer timeout of 6000.
            return SendAndReceive("DATAEXCHANGELOADPROFIL,0", 6000).StatusCode == 0;
        }

        /// <summary>
        /// If not firmware update return null, 
        /// else return path of update
        /// </summary>
        /// <param name="sourceDirectory"></param>
        /// <returns></returns>
        public override string LocateFirmwareUpdateArchive(string sourceDirectory)
        {
            // Returns the full path of the newest compatible firmware file in the folder only when
            // it is newer than the connected firmware; a missing folder or no newer file gives
            // null.
            FireDiagnosticMessage("Locating firmware update, checking folder " + sourceDirectory);

            DirectoryInfo source = new DirectoryInfo(sourceDirectory);

            if (source.Exists)
            {
                FileInfo[] files = source.GetFiles();
                Regex versionRegex = new Regex(@"\d+.\d+.\d+.\d+");

                var query = files
                    .Where(f => TRHelper.IsFirmwareFileTrCompatible(f.Name))
                    .Select(f => new { f, val = versionRegex.Match(f.Name).Value })
                    .Select(e => new { e, ver = new Version(e.val) })
                    .Select(e => new { e.e.f.FullName, e.ver });


                // Picks the entry whose version equals the highest version in the filtered set; an
                // empty set gives null.
                var v = query?.FirstOrDefault(m => m.ver == query.Max(n => n.ver));

                // A null FirmwareVersion compares as lower than any version, so with an unknown
                // firmware the newest file is returned.
                if (v != null && FirmwareVersion < v.ver)
                {
                    return v.FullName;
                }
            }

            return null;
        }

        /// <summary>
        /// <see cref="DriverBase.SetConfiguration{T}(T)"/>
        /// Except with some extra configuration command
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="parameter"></param>
        /// <exception cref="ArgumentNullException"></exception>
        /// <exception cref="ArgumentException"></exception>
        /// <exception cref="CommunicationException"></exception>
        public override void SetConfiguration<T>(T parameter)
        {
            // Checks the argument, stores it as the active configuration, sends the standard with
            // SETSTD, then sends the STT line built from the same object.
            FireDiagnosticMessage("Setting configuration...");

            if (parameter == null)
            {
                throw new ArgumentNullException(nameof(parameter), "'parameter' must not be null");
            }

            if (!(parameter is TRConfiguration configData))
            {
                throw new ArgumentException("'parameter' wrong type", nameof(parameter));
            }

            // The configuration is stored before either command is sent, so it stays recorded even
            // when the device rejects it.
            actualConfiguration = parameter;

            // STD first
            string cmd = string.Format(CI, "{0} {1}", "SETSTD", configData.Standard);
            // Only a positive status counts as failure here; zero and negative codes pass.
            if (SendAndReceive(cmd, TIMEOUT).StatusCode > 0)
            {
                throw new CommunicationException("Standard could not be set");
            }

            string configAsString = BuildStringConfiguration(configData);

            // The STT command gets 15000 because the device may take long to accept a full
            // configuration.
            ExecutionData receivedData = SendAndReceive(configAsString, 15000);

            if (receivedData.StatusCode > 0)
            {
                throw new CommunicationException(string.Format(CI, "Error set configuration, code {0}", receivedData.StatusCode.ToString(CI)));
            }
        }

        /// <summary>
        /// Primary, secondary and tertiary send TC0, TC1 and TC2; any other value sends the bare TC
        /// query. The reply is read like GetTap's, giving true when its second field is non-zero.
        /// </summary>
        public bool SetTap(TRTapSetup setup)
        {
            ExecutionData receivedData = ExecutionData.Empty;
            switch (setup)
            {
                case TRTapSetup.Primary:
                    receivedData = SendAndReceive($"TC0", TIMEOUT);
                    break;

                case TRTapSetup.Secondary:
                    receivedData = SendAndReceive($"TC1", TIMEOUT);
                    break;

                case TRTapSetup.Tertiary:
                    receivedData = SendAndReceive($"TC2", TIMEOUT);
                    break;

                default:
                    receivedData = SendAndReceive("TC", TIMEOUT);
                    break;
            }
            bool result = false;
            try
            {
                result = Convert.ToBoolean(int.Parse(receivedData.GetAnswerAsStringArray[1], CI));
            }
            catch (IndexOutOfRangeException e)
            {
                // Only a missing second field is caught and gives false; a non-numeric field still
                // throws from int.Parse.
                FireDiagnosticMessage("Set tap action failed. Process was probabbly interupted by stop command. Message: " + e.Message);
            }

            return result;
        }

        /// <summary>
        /// Rejects any mode that is not a TRMeasurementMode and does not start while the emergency
        /// flag is set.
        /// </summary>
        public override void StartMeasure<T>(T mode, IntermediateResultDisplay showIntermediateResults)
        {
            FireDiagnosticMessage($"Starting measurement, mode {mode}, show intermediate results: {showIntermediateResults}");

            if (!(mode is TRMeasurementMode))
            {
                throw new ArgumentException("Parameter mode is not TR MK III");
            }

            // With the emergency button pressed, StopMeasure is issued and no start command is sent.
            if (IsEmergencyPressed)
            {
                FireDiagnosticMessage("Warning, emergency button pressed, measurement aborted.");
                // StopMeasure also raises OnMeasurementOver, so listeners see a finished
                // measurement even though none started.
                StopMeasure();
                return;
            }

            SetRemote();
            TRMeasurementMode measureMode = (TRMeasurementMode)Convert.ChangeType(mode, typeof(TRMeasurementMode));

            // Clearing the last result before sending keeps a previous measurement from being read
            // as the result of this one.
            LastMeasurementObject = null;

            string command = TRHelper.GetStartMeasurementModeCommand(measureMode, showIntermediateResults);
            // Send does not wait for an answer; the measurement lines arrive later through the
            // handler set up in StartMeasurementSensor.
            Send(command);

            OnMeasurementStarted?.Invoke(this, EventArgs.Empty);
        }

        public override void StopMeasure()
        {
            FireDiagnosticMessage("Stopping measurement...");
            // OnMeasurementOver is raised whatever the device answers to STOP, including a timeout
            // with no answer.
            SendAndReceive("STOP", 500, ReceiveMode.Multiple);
            OnMeasurementOver?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Called by the measurement sensor when a measurement closes with an "ok" status.
        /// </summary>
        protected override void SetMeasurement(object measurement)
        {
            LastMeasurementObject = measurement;
        }

        /// <summary>
        /// translates config object into string
        /// which represent command to device
        /// </summary>
        /// <param name="config"></param>
        /// <returns></returns>
        private string BuildStringConfiguration(TRConfiguration config)
        {
            StringBuilder configAsString = new StringBuilder();
            configAsString.Append("STT ");
            configAsString.AppendFormat(CI, "{0}:", config.WindingSystemPrimary);
            configAsString.AppendFormat(CI, "{0}-", config.WindingSystemSecondary);
            configAsString.AppendFormat(CI, "{0},", config.VectorGroupSecondary);
            configAsString.AppendFormat(CI, "{0},", config.TestVoltageSecondary);
            configAsString.AppendFormat(CI, "{0},", config.PrimaryTapsCount);
            configAsString.AppendFormat(CI, "{0},", config.FirstTapPrimary);
            configAsString.AppendFormat(CI, "{0},", config.SecondaryTapsCount);
            configAsString.AppendFormat(CI, "{0}", config.FirstTapSecondary);
            // The tertiary block is added only when a tertiary winding system is set.
            if (!string.IsNullOrEmpty(config.WindingSystemTertiary))
            {
                configAsString.AppendFormat(CI, ",{0}:", !string.IsNullOrEmpty(config.WindingSystemTertiary) ? config.WindingSystemTertiary : string.Empty);
                configAsString.AppendFormat(CI, "{0}-", !string.IsNullOrEmpty(config.VectorGroupTertiary) ? config.VectorGroupTertiary : string.Empty);
                configAsString.AppendFormat(CI, "{0},", !string.IsNullOrEmpty(config.TestVoltageTertiary) ? config.TestVoltageTertiary : string.Empty);
                configAsString.AppendFormat(CI, "{0},", !string.IsNullOrEmpty(config.TertiaryTapsCount.ToString(CI)) ? config.TertiaryTapsCount.ToString(CI) : string.Empty);
                configAsString.AppendFormat(CI, "{0}", !string.IsNullOrEmpty(config.FirstTapTertiary) ? config.FirstTapTertiary : string.Empty);
            }

            FireDiagnosticMessage(string.Format("Build string configuration: {0}", configAsString));
            return configAsString.ToString();
        }

        /// <summary>
        /// checks if device is correct one 
        /// if yes, sets serial number 
        /// checks firmware version (in case 'strV14C25') because we should later use it
        /// </summary>
        /// <param name="receivedData"></param>
        /// <returns></returns>
        private bool CheckDevice(ExecutionData receivedData)
        {
            FireDiagnosticMessage("Checking device...");

            // An answer shorter than the device name would make the bounded match below fail, so
            // it is rejected first.
            if (receivedData.Answer.Length < DEVICE_NAME.Length)
            {
                return false;
            }

            Regex nameRegex = new Regex($@"\b{DEVICE_NAME}\b");
            // The match is limited to the first characters, so the name must open the answer.
            Match match = nameRegex.Match(receivedData.Answer, 0, DEVICE_NAME.Length);

            // The identity answer is read as comma-separated fields: 0 is the name, 1 the firmware
            // and 2 the serial. An answer with fewer than three fields is rejected, so Connect
            // tries again.
            var versionInfoElements = receivedData.Answer.Split(',').ToList();
            if (versionInfoElements.Count < 3)
            {
                return false;
            }

            // name
            DeviceName = versionInfoElements[0] + " " + versionInfoElements[2];
            FireDiagnosticMessage("Set device name: " + DeviceName);

            // serial number
            DeviceSerial = DriverHelper.GetValidSerialNumber(versionInfoElements[2]);
            FireDiagnosticMessage($"Set device serial: {DeviceSerial}");

            // firmware version
            if (match.Success)
            {
                string v = versionInfoElements[1].Insert(versionInfoElements[1].Length - 2, ".") + ".00";
                if (Version.TryParse(v, out Version version))
                {
                    if (version < MINIMAL_FIRMWARE_VERSION)
                    {
                        string msg = string.Format(CultureInfo.InvariantCulture, "Required firmware is {0}, current version is {1}", MINIMAL_FIRMWARE_VERSION, version);
                        FireDiagnosticMessage(msg);
                        OnDeviceMessage?.Invoke(this, new DeviceMessageEventArgs(msg, DeviceMessageType.Warning));
                    }

                    FirmwareVersion = version;
                    FireDiagnosticMessage($"Set firmware version: {FirmwareVersion}");
                }
            }
            else
            {
                return false;
            }

            longVersionString = receivedData.Answer;

            IsLocked = false;
            return true;
        }

        /// <summary>
        /// Polled by the checker created in Connect and called once during Connect; it updates
        /// IsEmergencyPressed and logs only when the value changes.
        /// </summary>
        private bool GetEmergencyStatus()
        {
            bool oldStatus = IsEmergencyPressed;

            string command = FirmwareVersion < new Version(3, 1, 27, 12) ? "MF GetEmergencyStatus" : "getemerg";
            TRStatusCode result = (TRStatusCode)SendAndReceive(command, 500).StatusCode;

            switch (command)
            {
                case "MF GetEmergencyStatus":
                    // With the older command any status other than Undefined counts as pressed,
                    // while the newer command needs exactly the Emergency status.
                    IsEmergencyPressed = result != TRStatusCode.Undefined;
                    break;

                case "getemerg":
                    IsEmergencyPressed = result == TRStatusCode.Emergency;
                    break;

                default:
                    break;
            }
            if (IsEmergencyPressed != oldStatus)
            {
                FireDiagnosticMessage($"Emergency status check, result: {IsEmergencyPressed}");
            }

            return IsEmergencyPressed;
        }

        private void SetRemote()
        {
            // Remote mode is requested only when SetRemoteOnConnect is set; a non-zero status
            // throws, which aborts Connect or StartMeasure.
            if (SetRemoteOnConnect)
            {
                ExecutionData result = SendAndReceive("RM", TIMEOUT);
                if (result.StatusCode != 0)
                {
                    throw new CommunicationException(result);
                }
            }
        }

        private void StartMeasurementSensor()
        {
            FireDiagnosticMessage("Starting measurement sensor...");

            // These two locals are captured by the handler, so they keep the measurement being
            // built across successive answers.
            TRMeasurement measurement = null;
            string header = null;
            OnSendExecutionData += (s, e) =>
            {
                // An MH line opens a measurement if none is open and replaces the header; MA, MB
                // and MC lines are added with the latest header only while one is open, so data
                // lines before any header are dropped.
                if (e.Data.Answer.StartsWith("MH", StringComparison.OrdinalIgnoreCase))
                {
                    // new measun
                    if (measurement == null)
                    {
                        measurement = new TRMeasurement();
                    }

                    header = e.Data.Answer;
                    measurement.Set(header);
                }
                else if (measurement != null && e.Data.Answer.StartsWith("MA", StringComparison.OrdinalIgnoreCase))
                {
                    measurement.Add(TRMeasurementTuple.Create(header, e.Data.Answer));
                }
                else if (measurement != null && e.Data.Answer.StartsWith("MB", StringComparison.OrdinalIgnoreCase))
                {
                    measurement.Add(TRMeasurementTuple.Create(header, e.Data.Answer));
                }
                else if (measurement != null && e.Data.Answer.StartsWith("MC", StringComparison.OrdinalIgnoreCase))
                {
                    measurement.Add(TRMeasurementTuple.Create(header, e.Data.Answer));
                }
                else if (measurement != null && e.Data.StatusMessage == "ok")
                {
                    SetMeasurement(measurement);
                    measurement = null;
                    OnMeasurementOver?.Invoke(this, EventArgs.Empty);
                }

                // After each line that leaves a measurement open, listeners get the partial state;
                // the closing "ok" line sends no result because the local was just reset.
                if (OnSendResult != null && measurement != null)
                {
                    MeasurementResultArgs measurementResult = new MeasurementResultArgs();
                    measurementResult.Set(measurement);
                    OnSendResult?.Invoke(this, measurementResult);
                }
            };
        }

        private void StartMessageSensor()
        {
            FireDiagnosticMessage("Starting message sensor...");

            // Any status message containing "emergency" sets the flag, stops the measurement and
            // warns. Every other answer first clears the flag, then its status code chooses the
            // message type.
            OnSendExecutionData += (s, e) =>
            {
                if (e.Data.StatusMessage.IndexOf("emergency", StringComparison.InvariantCultureIgnoreCase) >= 0)
                {
                    IsEmergencyPressed = true;
                    StopMeasure();
                    OnDeviceMessage?.Invoke(this, new DeviceMessageEventArgs("Emergency button pressed", DeviceMessageType.Warning));
                }
                else
                {
                    if (IsEmergencyPressed)
                    {
                        IsEmergencyPressed = false;
                    }

                    switch (e.Data.StatusCode)
                    {
                        case (int)TRStatusCode.Undefined:
                            OnDeviceMessage?.Invoke(this, new DeviceMessageEventArgs("Unknown", DeviceMessageType.None));
                            break;

                        case (int)TRStatusCode.DeviceError:
                            OnDeviceMessage?.Invoke(this, new DeviceMessageEventArgs(e.Data.StatusMessage, DeviceMessageType.Error));
                            break;

                        case (int)TRStatusCode.Emergency:
                            // The Emergency code sets the flag again only when the message starts
                            // with "emerg"; otherwise it is passed on as a plain warning.
                            if (e.Data.StatusMessage.StartsWith("emerg", StringComparison.OrdinalIgnoreCase))
                            {
                                IsEmergencyPressed = true;
                                OnDeviceMessage?.Invoke(this, new DeviceMessageEventArgs("Emergency button pressed", DeviceMessageType.Warning));
                            }
                            else
                            {
                                OnDeviceMessage?.Invoke(this, new DeviceMessageEventArgs(e.Data.StatusMessage, DeviceMessageType.Warning));
                            }
                            break;

                        case (int)TRStatusCode.Attention:
                            OnDeviceMessage?.Invoke(this, new DeviceMessageEventArgs(e.Data.StatusMessage, DeviceMessageType.Error));
                            break;

                        case (int)TRStatusCode.Information:
                            OnDeviceMessage?.Invoke(this, new DeviceMessageEventArgs(e.Data.StatusMessage, DeviceMessageType.Information));
                            break;

                        case (int)TRStatusCode.MessageUpdate:
                            OnDeviceMessage?.Invoke(this, new DeviceMessageEventArgs(e.Data.StatusMessage, DeviceMessageType.Message, e.Data.StatusCode));
                            break;

                        case (int)TRStatusCode.MessageMCU:
                            if (e.Data.StatusMessage.StartsWith("warn", StringComparison.OrdinalIgnoreCase))
                            {
                                // The prefix and one following character are cut: "warn:low"
                                // becomes "low", and "err:x" with four characters removed becomes
                                // "x".
                                string warning = e.Data.StatusMessage.Remove(0, 5);
                                OnDeviceMessage?.Invoke(this, new DeviceMessageEventArgs(warning, DeviceMessageType.Warning));
                            }
                            else if (e.Data.StatusMessage.StartsWith("err", StringComparison.OrdinalIgnoreCase))
                            {
                                string error = e.Data.StatusMessage.Remove(0, 4);
                                OnDeviceMessage?.Invoke(this, new DeviceMessageEventArgs(error, DeviceMessageType.Error));
                            }
                            else
                            {
                                OnDeviceMessage?.Invoke(this, new DeviceMessageEventArgs(e.Data.StatusMessage, DeviceMessageType.Error));
                            }
                            break;

                        case (int)TRStatusCode.SPIBusError:
                            OnDeviceMessage?.Invoke(this, new DeviceMessageEventArgs(e.Data.StatusMessage, DeviceMessageType.Warning));
                            // Besides the warning, this code also raises SwitchedToLocal.
                            SwitchedToLocal?.Invoke(this, EventArgs.Empty);
                            break;

                        case (int)TRStatusCode.WrongMethodParameter:
                            OnDeviceMessage?.Invoke(this, new DeviceMessageEventArgs(e.Data.StatusMessage, DeviceMessageType.Information));
                            break;

                        // Status code 99 is reported as an error with the device's message.
                        case 99:
                            OnDeviceMessage?.Invoke(this, new DeviceMessageEventArgs(e.Data.StatusMessage, DeviceMessageType.Error));
                            break;

                        default:
                            break;
                    }
                }
            };
        }
    }
}
