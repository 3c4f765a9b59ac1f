using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.IO.Ports;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Peldetix.Device.Driver.Common;
using Peldetix.Device.Driver.Helpers;
using Peldetix.Device.Driver.Helpers.Ext;
using Peldetix.Device.Driver.InformationHandling;
using Peldetix.Device.Driver.WRxx;

namespace Peldetix.Device.WRxx
{
    /// <summary>
    /// Device class for the Peldetix WRxx devices.
    /// </summary>
    /// <remarks>
    /// The Peldetix WR14, WR50-1, WR100 and WR50-2 devices are remote controllable over a USB serial connection.
    /// </remarks>
    public class WRxxDevice : DriverBase, IWRxxAdapter
    {
        #region Fields and Constants
        // Fields should always be declared at the top and named with the 'lowerCamelCase' convention.
        // Constants are to be declared in 'ALL_UPPERCASE' convention.

        private const string DEVICE_NAME_START = "WR";
        private const string EMERGENCY = "EMERGENCY";
        private const string LOCKED = "LOCKED";
        private const int PRODUCT_ID = 0x05A8;
        private const int TIMEOUT = 2000;
        private const int VENDOR_ID = 0x16D0;

        private Version currentVersion;
        private long demagMessageSpan;
        private readonly object firmwareUpdateLock;
        private CancellationTokenSource keepAliveCancellation;
        private float keepAliveInterval; // keep alive reload time in seconds
        private string lastNewDataResult;
        private string longVersionString;
        private readonly Version MINIMAL_FIRMWARE_VERSION;
        private bool isMeasuring;
        private Stopwatch stopwatch;



        #endregion

        #region Events
        // Events should always be declared at the top and named with the 'UpperCamelCase' convention prefixed with 'On...'.

        /// <summary>
        /// WRxx demag result received event
        /// </summary>
        public event EventHandler<WRxxDemagResultArgs> DemagResultReceived;

        #endregion

        #region Constructor
        /// <summary>
        /// This default public constructor can be used to instantiate a device. The constructor needs no parameters
        /// because all required device information is already known. All  configuration
        /// setting are determined by the device software. No configuration information is needed during the
        /// creation of the device.
        /// </summary>
        public WRxxDevice()
            : base(VENDOR_ID, PRODUCT_ID)
        {
            // Initialize Serial parameters
            SetSerialConfiguration(38400, 8, StopBits.One, Parity.None, Handshake.None, Encoding.UTF8);

            // Init USB settings
            SetUsbConfiguration(1, 0);

            // Stop Command
            SetStopCommand("CSTOP");

            // Connect and Disconnect are registered with the base class, which calls them on
            // connect and disconnect requests.
            SetConnectAndDisconnectActions(Connect, Disconnect);

            SetLockingCommandList(new List<string>(WRxxHelper.GetLockingCommands()));
            SetCommandCollection(WRxxHelper.GetCommandCollection());

            // These values apply until CheckDevice picks a table by device type; min and max stay
            // NaN until then.
            DefaultRangeValues = new float[] { 0.025f, 0.1f, 0.2f, 0.5f, 1f, 2f, 5f, 7f, 10f, 13f, 15f };
            MinimumRangeValue = float.NaN;
            MaximumRangeValue = float.NaN;
            // Both sensors subscribe to OnSendExecutionData once in the constructor; subscribing
            // again would raise every event twice.
            StartMeasurementSensor();
            StartMessageSensor();
            ExportType = DriverExportType.Standard;

            firmwareUpdateLock = new object();
        }
        #endregion

        #region Interface IWRxxAdapter: Events
        /// <summary>
        /// On device message received event, informs about device messages, eg. emergency
        /// </summary>
        public override event EventHandler<DeviceMessageEventArgs> OnDeviceMessage;

        /// <summary>
        /// On firmware update status event.
        /// </summary>
        public override event EventHandler<FirmwareUpdateStatusEventArgs> OnFirmwareUpdateStatus;

        /// <summary>
        /// On measurement completed event.
        /// </summary>
        public override event EventHandler OnMeasurementOver;

        /// <summary>
        /// On measurement started event.
        /// </summary>
        public override event EventHandler OnMeasurementStarted;

        /// <summary>
        /// On send result event.
        /// </summary>
        public override event EventHandler<MeasurementResultArgs> OnSendResult;

        /// <summary>
        /// To local switched event.
        /// </summary>
        public override event EventHandler SwitchedToLocal;

        #endregion

        #region Interface IWRxxAdapter: Properties
        /// <summary>
        /// Gets the amount of channels supported by connected device.
        /// </summary>
        /// <value>
        /// The channels.
        /// </value>
        public int Channels
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the default range index selection.
        /// </summary>
        /// <value>
        /// The default range index selection.
        /// </value>
        public int DefaultRangeIndexSelection
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the default range values.
        /// </summary>
        /// <value>
        /// The default range values.
        /// </value>
        public float[] DefaultRangeValues
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets or sets the demag parameter values.
        /// </summary>
        /// <value>
        /// The demag parameter values.
        /// </value>
        public float[] DemagParameterValues
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the type of the device.
        /// </summary>
        /// <value>
        /// The type of the device.
        /// </value>
        public WRDeviceType DeviceType
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets a value indicating whether [keep alive is running].
        /// </summary>
        /// <value>
        /// <c>true</c> if [keep alive is running]; otherwise, <c>false</c>.
        /// </value>
        public bool KeepAliveIsRunning
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the maximum range value.
        /// </summary>
        /// <value>
        /// The maximum range value.
        /// </value>
        public float MaximumRangeValue
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the minimum range value.
        /// </summary>
        /// <value>
        /// The minimum range value.
        /// </value>
        public float MinimumRangeValue
        {
            get;
            private set;
        }
        #endregion

        #region Interface IWRxxAdapter: Methods

        /// <summary>
        /// This method can be used to check if new data is present at the device. Sending the ??NEWDATA command to identify available data.
        /// </summary>
        /// <param name="profileId">The id of the profile.</param>
        /// <param name="checkId">The id of the check.</param>
        /// <returns>
        ///   <c>true</c> if new data available; otherwise, <c>false</c>.
        /// </returns>
        public override bool CheckNewData(out string profileId, out string checkId)
        {
            FireDiagnosticMessage("Checking new data...");
            ExecutionData ret = SendAndReceive("??NEWDATA");

            // lastNewDataResult holds the raw answer of the most recent check, whatever its
            // result.
            lastNewDataResult = ret.Answer;
            bool retVal = DriverHelper.GetCheckNewDataResult("??NEWDATA", lastNewDataResult, out profileId, out checkId);

            // The NEWDATA flag is cleared only when data was reported, and the clear counts only
            // if the device echoes an all-zero NEWDATA answer; anything else throws, so the caller
            // never gets true with the flag left set.
            if (retVal && !SendAndReceive("??NEWDATACLR").Answer.ToLowerInvariant().Equals("??newdata,0,0,0,0"))
            {
                throw new CommunicationException("Failed to clear 'NEWDATA' flag");
            }

            FireDiagnosticMessage(retVal ? "New data detected." : "No new data found.");
            return retVal;
        }

        /// <summary>
        /// Connects the device to the PC.
        /// </summary>
        public override void Connect()
        {
            try
            {
                EstablishConnection();
                if (IsSerialConnected || IsUsbConnected)
                {
                    // Local mode is set first so that SETREMOTE starts from a known state.
                    SendAndReceive("SETLOCAL 0");
                    SetRemote();

                    ExecutionData ret = ExecutionData.Empty;
                    // Up to five identification attempts are made, 10 ms apart, because the device
                    // may not answer ?SIVER correctly at once after the port opens.
                    for (int i = 0; i < 5; i++)
                    {
                        ret = SendAndReceive("?SIVER");
                        if (CheckDevice(ret))
                        {
                            Channels = SendAndReceive("?CHANNELS").AnswerAsInt;
                            ExecutionData licenseData = SendAndReceive("GETLICENSE");
                            License = LicenseInfo.Create(licenseData.Answer);
                            // The order matters: CheckDevice must succeed first, since it sets
                            // DeviceType and the range values that SetDemagRange copies.
                            ResetWatchDog();
                            SetDemagRange();
                            SafeUnsafeChecker = WRxxHelper.SafeUnsafeChekerTask(this);
                            FireConnectionChanged(true);
                            return;
                        }

                        Thread.Sleep(10);
                    }

                    throw new CommunicationException("Device not responding as expected. Communication error");
                }
            }
            catch (Exception ex)
            {
                // Any failure, including identification failing five times, disconnects before the
                // error is rethrown as CommunicationException, so the port is not left
                // half-configured.
                Disconnect();
                throw new CommunicationException(ex.Message, ex);
            }
        }

        /// <summary>
        /// Deletes the profile.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <returns></returns>
        public override bool DeleteProfile(string id)
        {
            FireDiagnosticMessage($"Deleting profile with id {id}");

            string cmd = string.Format(CultureInfo.InvariantCulture, "DATAEXCHANGE DELETE,0,{0},Profiles", id);
            ExecutionData proceedData = this.SendAndReceive(cmd);
            return proceedData.StatusCode == 1;
        }

        /// <summary>
        /// Deletes the trafo check.
        /// </summary>
        /// <param name="profileId">The profile identifier.</param>
        /// <param name="trafoCheckId">The trafo check identifier.</param>
        /// <returns></returns>
        public override bool DeleteTrafoCheck(string profileId, string trafoCheckId)
        {
            FireDiagnosticMessage(string.Format("Deleting measurement with id {0}, profile id {1}", trafoCheckId, profileId));

            string cmd = string.Format(CultureInfo.InvariantCulture, "DATAEXCHANGE DELETE,0,{0},TrafoCheck,{1}", profileId, trafoCheckId);
            ExecutionData proceedData = this.SendAndReceive(cmd);
            return proceedData.StatusCode == 1;
        }

        /// <summary>
        /// This method can be used to demagnetize the device (startig the anti-magnetizing by putting the device into the anti-magnetizing mode).
        /// </summary>
        /// <param name="value">Demag value in A.</param>
        public void Demag(float value)
        {
            FireDiagnosticMessage("Starting demag");

            string sendString = string.Format(CultureInfo.InvariantCulture, "CDEMAG {0},r", value);
            
            StartDemagWatcher();

            ExecutionData returnData = SendAndReceive(sendString);
            if (returnData.StatusCode != 1)
            {
                throw new ExecutionException("Demag failed", returnData.StatusCode, returnData.StatusMessage);
            }
        }

        /// <summary>
        /// Disconnects the device from the PC.
        /// </summary>
        protected override void DisconnectCore()
        {
            SendAndReceive("SETLOCAL 0");
        }

        /// <summary>
        /// Exports the current profile data (fetches the current profile data from device).
        /// </summary>
        /// <returns>
        /// Returns the XML as a <see cref="string"/> of exported data.
        /// </returns>
        public override IEnumerable<string> ExportCurrentProfileData()
        {
            FireDiagnosticMessage("Exporting current profile data...");

            // The check id from the NEWDATA query selects the TrafoCheck and header that are
            // exported; as a side effect, this call clears the device's new-data flag.
            this.CheckNewData(out string profileId, out string checkId);
            StringBuilder sb = new StringBuilder();
            List<string> answerDataList = this.SendAndReceive("DATAEXCHANGE GETXML,2,0,Profiles", TIMEOUT, ReceiveMode.MultipleAnswers).MultipleAnswerList;
            answerDataList?.ForEach(r => sb.Append(r));
            // This is an iterator, so each GETXML request is sent only when the caller enumerates
            // that element; partial enumeration skips the later requests.
            yield return sb.ToString();

            sb.Clear();
            // The check id is appended after "TrafoCheck" with a comma, like the
            // WRHeader request below.
            string cmd = string.Format("DATAEXCHANGE GETXML,2,0,TrafoCheck,{0}", checkId);
            answerDataList = this.SendAndReceive(cmd, TIMEOUT, ReceiveMode.MultipleAnswers).MultipleAnswerList;
            answerDataList?.ForEach(r => sb.Append(r));
            yield return sb.ToString();

            sb.Clear();
            answerDataList = this.SendAndReceive(string.Format("DATAEXCHANGE GETXML,2,0,WRHeader,{0}", checkId), TIMEOUT, ReceiveMode.MultipleAnswers).MultipleAnswerList;
            if (answerDataList != null)
            {
                IEnumerable<string> cleanHeaderAnswerList = WRxxHelper.CleanHeaderAnswerList(answerDataList);
                cleanHeaderAnswerList?.ToList()?.ForEach(r => sb.Append(r));

            }

            yield return sb.ToString();
        }

        /// <summary>
        /// Exports the data by profile id.
        /// </summary>
        /// <param name="profileId">The id of the profile to be exported.</param>
        /// <returns>
        /// Returns <see cref="string"/> of exported profile data. 
        /// </returns>
        public override string ExportData(string profileId)
        {
            FireDiagnosticMessage("Exporting data for profile: " + profileId + "...");

            string cmd = string.Format(CultureInfo.InvariantCulture, "DATAEXCHANGE GETXML,0,{0},Profiles", profileId);
            StringBuilder profileSb = new StringBuilder();
            this.SendAndReceive(cmd, TIMEOUT, ReceiveMode.MultipleAnswers).MultipleAnswerList?.ForEach(r => profileSb.Append(r));
            string profileTrafo = profileSb.ToString();

            cmd = string.Format(CultureInfo.InvariantCulture, "DATAEXCHANGE GETXML,0,{0},TrafoCheck", profileId);
            StringBuilder checkSb = new StringBuilder();
            this.SendAndReceive(cmd, TIMEOUT, ReceiveMode.MultipleAnswers).MultipleAnswerList?.ForEach((r) => checkSb.Append(r));
            // The check and header XML have their own XML declaration removed before the merge, so
            // the merged document keeps only the profile's.
            string checkTrafo = DriverHelper.RemoveRedundantXmlDefinition(checkSb.ToString());

            cmd = string.Format(CultureInfo.InvariantCulture, "DATAEXCHANGE GETXML,0,{0},WRHeader", profileId);
            StringBuilder profileHeadersb = new StringBuilder();
            this.SendAndReceive(cmd, TIMEOUT, ReceiveMode.MultipleAnswers).MultipleAnswerList?.ForEach((r) => profileHeadersb.Append(r));
            string profileHeader = DriverHelper.RemoveRedundantXmlDefinition(profileHeadersb.ToString());

            return DriverHelper.MergeXml(profileTrafo, checkTrafo, profileHeader);
        }

        /// <summary>
        /// Gets the complete mux infos.
        /// </summary>
        /// <returns>
        /// Returns <see cref="IDictionary{Char, MuxInfo}"/> of complete mux infos.
        /// </returns>
        public IDictionary<char, MuxInfo> GetCompleteMuxInfos()
        {
            FireDiagnosticMessage("Get mux info...");

            Dictionary<char, MuxInfo> retval = new Dictionary<char, MuxInfo>();
            string muxStr = GetMux();
            Thread.Sleep(10);

            // Each character of the ?MUX answer stands for one switch unit A to D by position, and
            // '0' means not present. An answer longer than four characters throws
            // IndexOutOfRangeException.
            for (int i = 0; i < muxStr.Length; i++)
            {
                if (muxStr[i] != '0')
                {
                    retval.Add("ABCD"[i], GetMuxInfo("ABCD"[i]));
                }
            }

            return retval;
        }

        /// <inheritdoc/>
        public WRxxMeasurement GetCurrentMeasurement()
        {
            FireDiagnosticMessage("Getting current measurement...");

            ExecutionData ret = SendAndReceive("?GRESALL");

            bool inEmergencyMode = ret.Answer.ToUpperInvariant().Contains(EMERGENCY);

            if (inEmergencyMode)
            {
                IsEmergencyPressed = true;
            }
            else
            {
                IsEmergencyPressed = false;
            }

            WRxxMeasurement retVal = WRxxMeasurement.Empty;
            if (WRxxMeasurement.Validate(ret.Answer))
            {
                retVal = new WRxxMeasurement(ret.Answer);
            }

            return retVal;
        }

        /// <summary>
        /// Gets the result form a recent demag.
        /// </summary>
        /// <returns>
        /// Structured demag result.
        /// </returns>
        public WRxxDemag GetDemagResult()
        {
            FireDiagnosticMessage("Getting demag results...");
            ExecutionData ret = SendAndReceive("?DEMAG");

            if (ret.StatusCode != 1)
            {
                throw new ExecutionException("Failed to get demag results", ret.StatusCode, ret.StatusMessage);
            }

            return new WRxxDemag(ret.Answer);

        }

        /// <inheritdoc/>
        public override string GetDeviceInfo()
        {
            // example result: $Answer: WR14,1.2.0.25,11865 
            //  $Answer: WR100,1.2.0.26,12325, $StatusCode: 1, $StatusMessage: Device detected
            return longVersionString;
        }

        /// <summary>
        /// Gets the files contained in profile folder.
        /// </summary>
        /// <param name="profileId">The profile identifier (0 for active profile).</param>
        /// <returns>
        /// The <see cref="IEnumerable{String}"/>
        /// </returns>
        public override IEnumerable<string> GetFiles(string profileId)
        {
            FireDiagnosticMessage($"Getting files, profile id: {profileId}...");

            // CultureInfo here is an unused format argument; only the profile id is inserted.
            string cmd = string.Format("DATAEXCHANGE GETDIR,0,{0}", profileId, CultureInfo.InvariantCulture);
            return this.SendAndReceive(cmd, TIMEOUT, ReceiveMode.MultipleAnswers)?.MultipleAnswerList;
        }

        /// <summary>
        /// Gets the header.
        /// </summary>
        /// <param name="profileId">The ID of profile.</param>
        /// <param name="checkId">The ID of check.</param>
        /// <returns>
        /// Result headers in XML format.
        /// </returns>
        public override string GetHeader(string profileId, string checkId)
        {
            FireDiagnosticMessage($"Getting header, profil id {profileId}, measurement id {checkId}...");

            string filterDateString = DriverHelper.FormatFilterDateString(checkId);

            // Spaces in the filter are replaced with underscores, so the device receives for
            // example TrafoCheckId_=_'…' with no blanks in the argument.
            string trafoString = string.Format(CultureInfo.InvariantCulture, "{0} = '{1}'", "TrafoCheckId", filterDateString).Replace(" ", "_");
            string cmd = string.Format(CultureInfo.InvariantCulture, "DATAEXCHANGE GETDATA,0,{0},WRHeader,{1}", profileId, trafoString);
            var sb = new StringBuilder();
            this.SendAndReceive(cmd, 30000, ReceiveMode.MultipleAnswers)?.MultipleAnswerList?.ForEach(r => sb.Append(r));

            return sb.ToString();
        }

        /// <summary>
        /// Reads help information from the device.
        /// </summary>
        /// <returns></returns>
        public override ExecutionData GetHelp()
        {
            FireDiagnosticMessage("Getting help...");
            return SendAndReceive("XHELP", TIMEOUT, ReceiveMode.MultipleAnswers);
        }

        /// <summary>
        /// Gets the mux.
        /// </summary>
        /// <returns>
        /// WRxx mux information.
        /// </returns>
        public string GetMux()
        {
            FireDiagnosticMessage("Getting mux...");
            return SendAndReceive("?MUX").Answer;
        }

        /// <summary>
        /// Gets the mux information.
        /// </summary>
        /// <param name="arg">The WRxx switch unit argument.</param>
        /// <returns>
        /// WRxx mux information.
        /// </returns>
        public MuxInfo GetMuxInfo(char arg)
        {
            FireDiagnosticMessage($"Getting info for mux {arg}");

            // The first query with ",?" gives the data for MuxInfo.Create; the second, with no
            // suffix, gives the parameters that are parsed into the same object.
            string command = string.Format(CultureInfo.InvariantCulture, "?SETMUX {0} {1}", arg, ",?");
            ExecutionData ret = SendAndReceive(command);
            MuxInfo retVal = MuxInfo.Create(arg, ret.Answer);
            command = string.Format(CultureInfo.InvariantCulture, "?SETMUX {0} {1}", arg, "");
            ExecutionData ret2 = SendAndReceive(command);
            retVal.ParseMuxParameters(ret2.Answer);
            return retVal;
        }

        /// <summary>
        /// Gets the profiles.
        /// </summary>
        /// <returns>
        /// All stored profiles on device.
        /// </returns>
        public override string GetProfiles()
        {
            FireDiagnosticMessage("Getting profiles...");
            return DriverHelper.JoinMultipleAnswers(SendAndReceive("DATAEXCHANGE GETTRAFOS,0", TIMEOUT, ReceiveMode.MultipleAnswers));
        }

        /// <summary>
        /// Gets the relay.
        /// </summary>
        /// <param name="arg">The mux argument.</param>
        /// <param name="relay">The relay.</param>
        /// <returns>
        /// The state of the relay.
        /// </returns>
        /// <exception cref="System.ArgumentException">Unknow Member in relay - relay</exception>
        public bool GetRelay(MuxInfo arg, WRxxMuxRelays relay)
        {
            FireDiagnosticMessage($"Getting relay, mux {arg.Adress}, relay {relay}...");

            bool retVal = false;

            switch (relay)
            {
                case WRxxMuxRelays.Relay10:
                    retVal = arg.Relay10;
                    break;

                case WRxxMuxRelays.Relay11:
                    retVal = arg.Relay11;
                    break;

                case WRxxMuxRelays.Relay12:
                    retVal = arg.Relay12;
                    break;

                case WRxxMuxRelays.Relay13:
                    retVal = arg.Relay13;
                    break;

                default:
                    throw new ArgumentException("Unknow Member in relay", "relay");
            }

            return retVal;
        }

        /// <summary>
        /// Gets the relay config.
        /// </summary>
        /// <param name="arg">The mux argument.</param>
        /// <param name="relaisConfigString">The next relais config string.</param>
        /// <returns>
        /// The current relay configuration.
        /// </returns>
        public string GetRelayConfig(MuxInfo arg, string relaisConfigString)
        {
            FireDiagnosticMessage($"Getting relay configuration, mux {arg.Adress}, config string \"{relaisConfigString}\"...");

            return arg.RelayConfig;
        }

        /// <summary>
        /// Gets the results.
        /// </summary>
        /// <param name="profileId">The profile identifier.</param>
        /// <param name="headerId">The header identifier.</param>
        /// <returns>
        /// Result data from measurement in XML format. <seealso cref="WRxxXmlSchemeV1"/>
        /// </returns>
        public override string GetResults(string profileId, string headerId)
        {
            FireDiagnosticMessage("Getting results, profile id " + profileId + ", hader id " + headerId);

            string filterDateString = DriverHelper.FormatFilterDateString(headerId);

            string trafoString = string.Format(CultureInfo.InvariantCulture, "{0} = '{1}'", "HeaderId", filterDateString).Replace(" ", "_");
            string cmd = string.Format(CultureInfo.InvariantCulture, "DATAEXCHANGE GETDATA,0,{0},WRResults,{1}", profileId, trafoString);
            var sb = new StringBuilder();
            this.SendAndReceive(cmd, 5000, ReceiveMode.MultipleAnswers)?.MultipleAnswerList?.ForEach(r => sb.Append(r));

            return sb.ToString();
        }

        /// <summary>
        /// Gets the trafo check.
        /// </summary>
        /// <param name="profileId">The ID of profile.</param>
        /// <returns>
        /// The description of measurements in XML format.
        /// </returns>
        public override string GetTrafoCheck(string profileId)
        {
            FireDiagnosticMessage("Getting measurements, profileId " + profileId + "...");

            string cmd = string.Format(CultureInfo.InvariantCulture, "DATAEXCHANGE GETDATA,0,{0},TrafoCheck,*", profileId);
            List<string> answer = this.SendAndReceive(cmd, 30000, ReceiveMode.MultipleAnswers).MultipleAnswerList;
            StringBuilder sb = new StringBuilder();
            answer?.ForEach(r => sb.Append(r));

            return sb.ToString();
        }

        /// <summary>
        /// Imports the data from XML into device profile. Arguments must be accepted by device parser (send them one per one).
        /// </summary>
        /// <param name="args">The XML arguments to be sent.</param>
        /// <returns>
        /// Result of operation.
        /// </returns>
        public override bool ImportData(string[] args)
        {
            FireDiagnosticMessage("Importing data...");

            foreach (string arg in args)
            {
                if (SendAndReceive(arg).StatusCode != 1)
                {
                    return false;
                }
            }

            return this.SendAndReceive("DATAEXCHANGE LOADPROFIL,0").StatusCode == 1;
        }

        /// <summary>
        /// Locates the firmware update archive in folder (On Peldetix it's the folder on the device found with <see cref="M:GetDeviceFirmwareUpdateLocation" />, where the firmware update files should go).
        /// </summary>
        /// <param name="sourceDirectory">The source directory.</param>
        /// <returns>Full path to firmware update file, null if none.</returns>
        public override string LocateFirmwareUpdateArchive(string sourceDirectory)
        {
            FireDiagnosticMessage($"Locating firmware update, checking folder {sourceDirectory}");

            DirectoryInfo di = new DirectoryInfo(sourceDirectory);
            if (di.Exists)
            {
                FileInfo[] files = di.GetFiles();
                // The dots are unescaped, so any character may separate the four number groups.
                Regex versionRegEx = new Regex(@"\d+.\d+.\d+.\d+");
                var query = from f in files
                            where WRxxHelper.IsFirmwareFileWrCompatible(f.Name)
                            select new { f, val = versionRegEx.Match(f.Name).Value } into filePathVerString
                            select new { filePathVerString, ver = new Version(filePathVerString.val) } into e
                            select new { FileName = e.filePathVerString.f.FullName, Version = e.ver };

                // Max is evaluated again for every element, and the query enumerates the files
                // again each time. Any compatible file name without an a.b.c.d version makes new
                // Version throw.
                var maxItem = query?.FirstOrDefault(m => m.Version == query.Max(n => n.Version));

                if (maxItem != null && FirmwareVersion < maxItem.Version)
                {
                    FireDiagnosticMessage($"Firmware update file found. File {maxItem.FileName} contains firmware update");
                    return maxItem.FileName;
                }

                FireDiagnosticMessage($"Folder {sourceDirectory} contains no newer firmware files");
            }
            else
            {
                FireDiagnosticMessage($"Warning, folder {sourceDirectory} couldn't be found");
            }

            return null;
        }

        /// <summary>
        /// Resets the watch dog.
        /// </summary>
        /// <returns></returns>
        public bool ResetWatchDog()
        {
            FireDiagnosticMessage("Resetting watch dog...");
            return SendAndReceive("SETWD 0").StatusCode == 1;
        }

        /// <summary>
        /// Sets the caption.
        /// </summary>
        /// <param name="channel">Channel number.</param>
        /// <param name="caption">Caption text.</param>
        /// <returns></returns>
        public bool SetCaption(int channel, string caption)
        {
            FireDiagnosticMessage($"Setting caption on channel {channel}, value: {caption}...");

            string sendString = string.Format(CultureInfo.InvariantCulture, "SETCAPTION {0},{1}", channel, caption);
            return SendAndReceive(sendString).StatusCode == 1;
        }

        /// <summary>
        /// Sets the channel off.
        /// </summary>
        /// <param name="channel">Channel number.</param>
        /// <returns></returns>
        public bool SetChannelOff(int channel)
        {
            FireDiagnosticMessage($"Setting channel {channel} off...");

            string sendString = string.Format(CultureInfo.InvariantCulture, "SETCH {0}, False", channel);
            return SendAndReceive(sendString).StatusCode == 1;
        }

        /// <summary>
        /// Sets the channel on.
        /// </summary>
        /// <param name="channel">Channel number.</param>
        /// <returns></returns>
        public bool SetChannelOn(int channel)
        {
            FireDiagnosticMessage($"Setting channel {channel} on...");

            string sendString = string.Format(CultureInfo.InvariantCulture, "SETCH {0}, True", channel);
            return SendAndReceive(sendString).StatusCode == 1;
        }

        /// <summary>
        /// Sets the configuration.
        /// </summary>
        /// <typeparam name="T">Expected <see href="WRxxConfiguration"/> type.</typeparam>
        /// <param name="parameter">Configuration parameter.</param>
        /// <exception cref="ArgumentNullException">Configuration 'parameter' cannot be null - parameter</exception>
        /// <exception cref="ArgumentException">Expected 'T' type must be specific WRxx Configuration object - parameter</exception>
        /// <exception cref="CommunicationException"></exception>
        public override void SetConfiguration<T>(T parameter)
        {
            FireDiagnosticMessage("Setting configuration...");

            if (parameter == null)
            {
                throw new ArgumentNullException("parameter", "Configuration 'parameter' cannot be null");
            }

            WRxxConfiguration conf = parameter as WRxxConfiguration;
            if (conf == null)
            {
                throw new ArgumentException("Expected 'T' type must be specific WRxx Configuration object", "parameter");
            }

            actualConfiguration = conf;

            ExecutionData retRange = SendAndReceive(WRxxHelper.GetCurrentRangeCommand(conf));
            if (retRange.StatusCode != 1)
            {
                throw new CommunicationException(retRange);
            }

            string tempCorrCommand = WRxxHelper.GetTemperatureCorrectionCommand(conf);
            if (!string.IsNullOrEmpty(tempCorrCommand))
            {
                ExecutionData retTemp = SendAndReceive(tempCorrCommand);
                if (retTemp.StatusCode != 1)
                {
                    throw new CommunicationException(retTemp);
                }
            }

            ExecutionData retMeasMode = SendAndReceive(WRxxHelper.GetMeasurementModeCommand(conf));
            if (retMeasMode.StatusCode != 1)
            {
                throw new CommunicationException(retMeasMode);
            }

            ExecutionData retMeasTime = SendAndReceive(WRxxHelper.GetMeasurementIntervallTime(conf));
            if (retMeasTime.StatusCode != 1)
            {
                throw new CommunicationException(retMeasTime);
            }

            ExecutionData retAutoStop = SendAndReceive(WRxxHelper.GetMeasurementAutoStopCommand(conf));
            if (retAutoStop.StatusCode != 1)
            {
                throw new CommunicationException(retAutoStop);
            }

            ExecutionData retLenCorr = SendAndReceive(WRxxHelper.LenghtCorrectionCommand(conf));
            if (retLenCorr.StatusCode != 1)
            {
                throw new CommunicationException(retLenCorr);
            }
        }

        /// <summary>
        /// Sets the relay.
        /// </summary>
        /// <param name="arg">The MUX argument passed as array of bytes with two parameters, index 0 is the MUX and index 1 is the steering signal with input for example 'M11,0' or 'M12,30'. The value 0 switches the relay off, the value 1000 switches the relay on and thus it's OnState function is setup. In 100ms steps the OnState function can be set. If the value is bigger than 10000, than the relay remains On in OnState till it gets another command for example 'SETMUX B,M12,10000' switch relay 12 of mux unit B on.</param>
        /// <param name="relay">The relay.</param>
        /// <param name="time_s">The time to set on relay.</param>
        /// <exception cref="ArgumentException">Unknow Member in relay - relay</exception>
        /// <exception cref="CommunicationException"></exception>
        public void SetRelay(MuxInfo arg, WRxxMuxRelays relay, float time_s)
        {
            FireDiagnosticMessage($"Setting relay, mux {arg.Adress}, relay {relay}, time {time_s}");

            // Only 10000 s or more counts as latched on; shorter pulses leave the stored relay
            // state false. The time is sent as tenths, for example 2.5 s gives "M12,25" and true
            // gives "M12,100000".
            bool activeState = time_s >= 10000f;
            string idx;

            switch (relay)
            {
                case WRxxMuxRelays.Relay10:
                    idx = "10";
                    arg.Relay10 = activeState;
                    break;
                case WRxxMuxRelays.Relay11:
                    idx = "11";
                    arg.Relay11 = activeState;
                    break;
                case WRxxMuxRelays.Relay12:
                    idx = "12";
                    arg.Relay12 = activeState;
                    break;
                case WRxxMuxRelays.Relay13:
                    idx = "13";
                    arg.Relay13 = activeState;
                    break;
                default:
                    throw new ArgumentException("Unknow Member in relay", "relay");
            }

            CultureInfo culture = CultureInfo.InvariantCulture;
            // The relay state on the MuxInfo is updated before the command is sent, so after a
            // failure the object no longer matches the device.
            string cmd = $"SETMUX {arg.Adress},{string.Format(culture, "M{0},{1:F0}", idx, time_s * 10)}";

            ExecutionData ret = SendAndReceive(cmd);

            if (ret.StatusCode != 1)
            {
                throw new CommunicationException(string.Format(culture, "{0}\nFailed to set Relay{1} ({2}: {3})", DeviceName, idx, ret.StatusCode, ret.StatusMessage));
            }
        }

        /// <summary>
        /// Sets the relay.
        /// </summary>
        /// <param name="arg">The MUX argument passed as array of bytes with two parameters, index 0 is the MUX and index 1 is the steering signal with input for example 'M11,0' or 'M12,30'. The value 0 switches the relay off, the value 1000 switches the relay on and thus it's OnState function is setup. In 100ms steps the OnState function can be set. If the value is bigger than 10000, than the relay remains On in OnState till it gets another command for example 'SETMUX B,M12,10000' switch relay 12 of mux unit B on.</param>
        /// <param name="relay">The relay.</param>
        /// <param name="setrelay">if set to <c>true</c> [setrelay].</param>
        public void SetRelay(MuxInfo arg, WRxxMuxRelays relay, bool setrelay)
        {
            SetRelay(arg, relay, setrelay ? 10000 : 0);
        }

        /// <summary>
        /// Sets the relay configuration.
        /// </summary>
        /// <param name="muxInfo">The mux information.</param>
        /// <param name="relaisConfigString">The next relais config string.</param>
        /// <exception cref="CommunicationException">
        /// Failed to set Mux {0} configuration - muxInfo.Adress
        /// or
        /// Failed to set Mux {0}, error code {1} - muxInfo.Adress, ret.StatusCode
        /// or
        /// Mux {0}: Relais could not be set ! - muxInfo.Adress
        /// or
        /// Failed to set Mux {0}, error code {1} - muxInfo.Adress, ret.StatusCode
        /// </exception>
        public void SetRelayConfig(MuxInfo muxInfo, string relaisConfigString)
        {
            FireDiagnosticMessage($"Setting relay config, mux {muxInfo}, value {relaisConfigString}");

            if (muxInfo == null)
            {
                return;
            }

            // RelayConfig is stored before sending, so it keeps the new string even when the
            // device rejects it.
            muxInfo.RelayConfig = relaisConfigString;
            string cmd = string.Format(CultureInfo.InvariantCulture, "SETMUX {0},{1}", muxInfo.Adress, muxInfo.RelayConfig);

            ExecutionData ret = SendAndReceive(cmd);

            switch (ret.StatusCode)
            {
                // Status -1 is accepted the same as success.
                case -1:
                case 1: // ok
                    {
                        break;
                    }

                case 4:
                    {
                        throw new CommunicationException(string.Format(CultureInfo.InvariantCulture, "Failed to set Mux {0} configuration", muxInfo.Adress));
                    }

                case 10:
                    {
                        throw new CommunicationException(string.Format(CultureInfo.InvariantCulture, "Failed to set Mux {0}, error code {1}", muxInfo.Adress, ret.StatusCode));
                    }

                case 21:
                    {
                        throw new CommunicationException(string.Format(CultureInfo.InvariantCulture, "Mux {0}: Relais could not be set !", muxInfo.Adress));
                    }
                default:
                    {
                        throw new CommunicationException(string.Format(CultureInfo.InvariantCulture, "Failed to set Mux {0}, error code {1}{2}{3}", muxInfo.Adress, ret.StatusCode, Environment.NewLine, ret.Answer));
                    }
            }
        }

        /// <summary>
        /// A package which is send during a time of 30 seconds will prevent the device from going to a locked state.
        /// </summary>
        public bool SetWatchDog(float reloadTime)
        {
            FireDiagnosticMessage($"Setting watch dog, reload time {reloadTime}");

            // currentVersion is set only by CheckDevice during Connect; before a successful
            // connect it is null, and comparing against null is false, so the version check does
            // not reject the call.
            if (currentVersion < new Version(3, 1, 5, 1))
            {
                FireDiagnosticMessage("This firmware version has no support for watch dog, aborting");

                return false;
            }

            // The keep-alive period is 90% of the device reload time, so the reset arrives before
            // the device watchdog runs out; for example 30 s gives 27 s. The value is stored
            // before the range check below, so an out-of-range call still changes
            // keepAliveInterval.
            keepAliveInterval = (float)reloadTime / 100 * 90; // devise watchdog shouldn't be reloaded with reek result

            // Both ends of 0 and 60 are accepted, even though the message says (0,60).
            if (reloadTime < 0 || reloadTime > 60)
            {
                throw new ArgumentOutOfRangeException("reloadTime", "reloadTime must be in range (0,60)");
            }

            string message = string.Format(CultureInfo.InvariantCulture, "{0} {1}", "SETWD", reloadTime);

            return SendAndReceive(message).StatusCode == 1;
        }

        /// <summary>
        /// Starts the firmware update.
        /// </summary>
        /// <param name="firmwareFile">The firmware file.</param>
        /// <returns></returns>
        public override bool StartFirmwareUpdate(string firmwareFile)
        {
            if (!WRxxHelper.IsFirmwareFileWrCompatible(firmwareFile))
            {
                FireDiagnosticMessage("Current firmware version support no remote firmware updates, aborting.");
                return false;
            }

            FireDiagnosticMessage("Startng firmware update using file " + firmwareFile + "...");

            lock (firmwareUpdateLock)
            {
                if (IsConnected)
                {
                    string devicePath = GetDeviceFirmwareUpdateLocation();

                    if (string.IsNullOrEmpty(devicePath))
                    {
                        return false;
                    }

                    // An archive that produces no chunks returns false without rebooting.
                    List<string> xModemChunks = new List<string>();

                    // XMODEM uses a zip file firmware package and extracts it to firmware update folder on device in case of descent version.
                    using (ZipArchive archive = ZipFile.OpenRead(firmwareFile))
                    {
                        foreach (ZipArchiveEntry entry in archive.Entries)
                        {
                            using (Stream stream = entry.Open())
                            {
                                using (var streamReader = new StreamReader(stream))
                                {
                                    // Every archive entry is converted to transfer chunks
                                    // addressed to the device update folder under its own entry
                                    // name; all chunks are built before any is sent.
                                    string[] chunks = FileXFer.ConvertFileToXFR(streamReader, entry.Length, devicePath + entry.Name);

                                    xModemChunks.AddRange(chunks);
                                }
                            }
                        }
                    }

                    if (xModemChunks.Count > 0)
                    {
                        for (int i = 0; i < xModemChunks.Count; i++)
                        {
                            if (!string.IsNullOrEmpty(xModemChunks[i]))
                            {
                                ExecutionData executionData = SendAndReceive(xModemChunks[i]);

                                if (executionData.StatusCode != 1)
                                {
                                    throw new CommunicationException($"{"Firmware file transfer failed with status code"} {executionData.StatusCode}, message: {executionData.StatusMessage}");
                                }

                                // Progress is reported for every tenth chunk starting at 0, so the
                                // last chunk is not always reported.
                                if ((i % 10) == 0)
                                {
                                    FireDiagnosticMessage($"Firmware status: status code: {executionData.StatusCode}, message {executionData.StatusMessage}, count {xModemChunks.Count}, current {i}");
                                    OnFirmwareUpdateStatus?.Invoke(this, new FirmwareUpdateStatusEventArgs(executionData.StatusCode, executionData.StatusMessage, xModemChunks.Count, i));
                                }

                            }
                        }

                        FireDiagnosticMessage("Rebooting device...");

                        // if all executiondata was succesfull we should restart
                        ExecutionData reboot = SendAndReceive("REBOOT 1000");

                        if (reboot.StatusCode == 1)
                        {
                            // A successful reboot command ends the connection here; the caller
                            // must reconnect after the device restarts.
                            Disconnect();
                            OnFirmwareUpdateStatus?.Invoke(this, new FirmwareUpdateStatusEventArgs(1, "Rebooting"));

                            return true;
                        }

                        string message = $"Device reboot failed with status code {reboot.StatusCode}, message: {reboot.StatusMessage}";

                        FireDiagnosticMessage(message);

                        throw new CommunicationException(message);
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Starts the keep alive service.
        /// </summary>
        public async void StartKeepAliveService()
        {
            // This gate uses FirmwareVersion and a higher threshold than SetWatchDog.
            // keepAliveInterval must already be set by SetWatchDog, because with the default 0 the
            // loop sends RESETWD with no pause.
            if (FirmwareVersion > new Version(3, 1, 6, 0))
            {
                FireDiagnosticMessage("Starting keep alive service...");

                KeepAliveIsRunning = true;
                keepAliveCancellation = new CancellationTokenSource();

                TimeSpan sleepTime = TimeSpan.FromSeconds(keepAliveInterval);

                // async void: exceptions from Send inside the loop are not observed by the caller.
                await Task.Factory.StartNew((t) =>
                {
                    // Sleep comes before send, and cancellation is checked only after a send, so
                    // stopping can still let one more RESETWD go out up to one interval later.
                    do
                    {
                        Thread.Sleep(sleepTime);
                        Send("RESETWD");
                    }
                    while (!keepAliveCancellation.IsCancellationRequested);
                },
                keepAliveCancellation, TaskCreationOptions.LongRunning);
            }
            else
            {
                FireDiagnosticMessage("Error, Keep alive service, incopatible firmware version. Firmware update required.");
            }
        }

        ///<inheritdoc/>
        public override void StartMeasure<T>(T mode, IntermediateResultDisplay showIntermediateResults)
        {
            FireDiagnosticMessage($"Starting measurement, mode {mode}, show intermediate results: {showIntermediateResults}");

            if (!(mode is WRxxMeasurementMode))
            {
                throw new ArgumentException("'mode' is not WRxxMeasurementMode", "mode");
            }

            // StopMeasure is sent when emergency is pressed, and no start command is sent
            // afterwards.
            if (IsEmergencyPressed)
            {
                FireDiagnosticMessage("Warning, emergency button pressed, measurement aborted.");
                StopMeasure();
                return;
            }

            // Parsing the string form back into the enum works only if T formats as the enum
            // member name.
            WRxxMeasurementMode currentMeasurementMode = (WRxxMeasurementMode)Enum.Parse(typeof(WRxxMeasurementMode), mode.ToString(CultureInfo.InvariantCulture));

            ExecutionData ede = ExecutionData.Empty;
            switch (currentMeasurementMode)
            {
                case WRxxMeasurementMode.NoLocalResultSave:
                    ede = SendAndReceive("CSTARTNOS");
                    break;

                case WRxxMeasurementMode.SendResult:
                    ede = SendAndReceive("CSTARTRES");
                    break;

                case WRxxMeasurementMode.NoResult:
                    ede = SendAndReceive("CSTART");
                    break;
            }

            // ede stays Empty for enum values with no case here, so its StatusMessage must be
            // non-null for this check.
            if (ede.StatusMessage.ToUpperInvariant().Contains(LOCKED))
            {
                ClearLastExecuteionDataValue();
                throw new DeviceLockedException(this, ede.StatusMessage);
            }

            isMeasuring = true;

            OnMeasurementStarted?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Starts the timer.
        /// </summary>
        /// <returns></returns>
        public bool StartTimer()
        {
            FireDiagnosticMessage("Starting timer...");
            var command = $"Timer True";
            return SendAndReceive(command).StatusCode == 1;
        }

        /// <summary>
        /// Stops the keep alive service.
        /// </summary>
        public void StopKeepAliveService()
        {
            FireDiagnosticMessage("Stopping keep alive service...");

            keepAliveCancellation?.Cancel();
            KeepAliveIsRunning = false;
        }

        /// <inheritdoc/>
        public override void StopMeasure()
        {
            FireDiagnosticMessage("Stopping measurement...");

            // A 500 ms timeout keeps stopping short; answers are collected in multiple-answer
            // mode.
            SendAndReceive("CSTOPRES", 500, ReceiveMode.MultipleAnswers);
        }

        /// <summary>
        /// Stops the timer.
        /// </summary>
        /// <returns></returns>
        public bool StopTimer()
        {
            FireDiagnosticMessage("Stopping timer...");
            var command = $"Timer False";
            return SendAndReceive(command)?.StatusCode == 1;
        }

        /// <summary>
        /// Defines set measurement method on DriverBase class (IDriverBase interface).
        /// </summary>
        protected override void SetMeasurement(object m)
        {
            LastMeasurementObject = m;
        }

        /// <summary>
        /// Checks the device, returns false if no device is connected.
        /// </summary>
        /// <param name="receivedData">The received data.</param>
        /// <returns></returns>
        private bool CheckDevice(ExecutionData receivedData)
        {
            FireDiagnosticMessage("Checking device...");

            if (receivedData.Answer.Length < DEVICE_NAME_START.Length)
            {
                return false;
            }

            if (receivedData.Answer.StartsWith(DEVICE_NAME_START, StringComparison.OrdinalIgnoreCase))
            {
                // Example for input data looks like WR100,1.2.0.30,12233
                List<string> sl = receivedData.Answer.Split(',').ToList();
                // DeviceName combines model and serial, for example "WR100 12233"; CheckDeviceType
                // looks for model substrings in it.
                DeviceName = sl[0] + " " + sl[2];
                FireDiagnosticMessage($"Set device name: {DeviceName}");

                DeviceSerial = DriverHelper.GetValidSerialNumber(sl[2]);
                FireDiagnosticMessage($"Set device serial: {DeviceSerial}");

                // The type has to be known before SetMinMaxRangeValues picks the range table.
                CheckDeviceType(DeviceName);
                SetMinMaxRangeValues();
                currentVersion = new Version(sl[1]);
                FireDiagnosticMessage($"Set firmware version: {currentVersion}");

                // An outdated firmware only raises a device message; the connection still goes
                // ahead. MINIMAL_FIRMWARE_VERSION is never assigned here, so this comparison is
                // always false.
                if (currentVersion < MINIMAL_FIRMWARE_VERSION)
                {
                    string message = string.Format(CultureInfo.InvariantCulture, "{0} \r\nRequired firmware is {1}, current is {2}", DeviceName, MINIMAL_FIRMWARE_VERSION.ToString(3), currentVersion.ToString(3));
                    FireDiagnosticMessage(message);

                    OnDeviceMessage?.Invoke(this, new DeviceMessageEventArgs(message, DeviceMessageType.RealError));
                }

                FirmwareVersion = currentVersion;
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
        /// Checks the type of the device (WR14, WR50, WR100).
        /// </summary>
        /// <param name="deviceName">Name of the device.</param>
        private void CheckDeviceType(string deviceName)
        {
            // WR100 is tested after WR14; both substring checks are independent, because "WR100"
            // does not contain "WR14".
            if (deviceName.ToUpperInvariant().Contains("WR14"))
            {
                DeviceType = WRDeviceType.WR14;
            }
            else if (deviceName.ToUpperInvariant().Contains("WR100"))
            {
                DeviceType = WRDeviceType.WR100;
            }
            else if (deviceName.ToUpperInvariant().Contains("WR50-1"))
            {
                DeviceType = WRDeviceType.WR50_12;
            }
            else if (deviceName.ToUpperInvariant().Contains("WR50-2"))
            {
                DeviceType = WRDeviceType.WR50_2;
            }
            else
            {
                DeviceType = WRDeviceType.WRunknown;
            }

            FireDiagnosticMessage($"Set device type: {DeviceType}");
        }


        /// <summary>
        /// Fires the demag result.
        /// </summary>
        /// <param name="message">The message.</param>
        private void FireDemagResult(string message)
        {
            // Each demag message records its elapsed time, which the watcher uses as the start of
            // the silence window.
            if (stopwatch.IsRunning)
            {
                demagMessageSpan = stopwatch.ElapsedMilliseconds;
            }

            if (DemagResultReceived != null)
            {
                var e = new WRxxDemagResultArgs(message);
                DemagResultReceived?.Invoke(this, e);

                // A handler that sets IsRunning to false stops the stopwatch, which also ends the
                // watcher loop.
                if (!e.IsRunning)
                {
                    // demag finished, user chose termination
                    stopwatch.Stop();
                }
            }
        }

        /// <summary>
        /// Gets the device FirmwareUpdate file copy location.
        /// </summary>
        /// <returns></returns>
        private string GetDeviceFirmwareUpdateLocation()
        {
            FireDiagnosticMessage("Getting firmware update location...");

            ExecutionData execData = SendAndReceive("DATAEXCHANGE GETDIR,0,0", TIMEOUT, ReceiveMode.MultipleAnswers);

            string execString = null;

            if (execData?.MultipleAnswerList?.Count > 1)
            {
                // The first GETDIR line is split on backslashes and element 1 is taken as the
                // device root folder; an answer with no backslash throws IndexOutOfRangeException.
                // At least two answer lines are required, otherwise null is returned and the
                // firmware update aborts.
                var splitString = execData.MultipleAnswerList[0].Split('\\')[1];
                if (!string.IsNullOrEmpty(splitString))
                {
                    // Example: a first line of "\Storage\Profiles" gives "\Storage\WR50_update\",
                    // which prefixes every file name in the XMODEM transfer.
                    execString = "\\" + splitString + "\\WR50_update\\";
                }

            }

            return execString;
        }

        /// <summary>
        /// Handles the received message.
        /// </summary>
        /// <param name="e">The <see cref="Common.ExecutionDataEventArgs"/> instance containing the event data.</param>
        private void HandleReceivedMessage(ExecutionDataEventArgs e)
        {
            // The emergency message is raised only on the change from released to pressed, so
            // repeated emergency answers do not flood OnDeviceMessage.
            if (e.Data.StatusMessage.ToUpperInvariant().Contains(EMERGENCY))
            {
                if (!IsEmergencyPressed)
                {
                    IsEmergencyPressed = true;

                    OnDeviceMessage?.Invoke(this, new DeviceMessageEventArgs("Emergency button pressed", DeviceMessageType.RealError));
                }
            }
            else
            {
                if (IsEmergencyPressed)
                {
                    IsEmergencyPressed = false;
                }

                // While no emergency is reported, status messages that contain "DEMAG" are routed
                // to the demag result event and not to OnDeviceMessage.
                if (e.Data.StatusMessage.ToUpperInvariant().Contains("DEMAG"))
                {
                    FireDemagResult(e.Data.Answer);
                }
                else
                {
                    OnDeviceMessage?.Invoke(this, new DeviceMessageEventArgs(e.Data.StatusMessage, DeviceMessageType.OtherErrorOrMessage));
                }
            }
        }


        /// <summary>
        /// Sets the demag range.
        /// </summary>
        private void SetDemagRange()
        {
            // The array is shared with DefaultRangeValues and not copied.
            DemagParameterValues = DefaultRangeValues;
        }

        /// <summary>
        /// Sets the minimum and maximum range values.
        /// </summary>
        private void SetMinMaxRangeValues()
        {
            FireDiagnosticMessage($"Setting min. and max. range values for device type {DeviceType}");

            switch (DeviceType)
            {
                case WRDeviceType.WR14:
                    MinimumRangeValue = .025f;
                    MaximumRangeValue = 15f;
                    DefaultRangeValues = new float[] { 0.025f, 0.1f, 0.2f, 0.5f, 1f, 2f, 5f, 7f, 10f, 12f, 15f };
                    DefaultRangeIndexSelection = 6;
                    break;

                case WRDeviceType.WR100:
                    MinimumRangeValue = .025f;
                    MaximumRangeValue = 100f;
                    DefaultRangeValues = new float[] { 0.025f, 0.1f, 0.5f, 1f, 2f, 5f, 10f, 25f, 50f, 75f, 100f };
                    DefaultRangeIndexSelection = 5;
                    break;

                case WRDeviceType.WR50_12:
                    MinimumRangeValue = .025f;
                    MaximumRangeValue = 50f;
                    DefaultRangeValues = new float[] { 0.025f, 0.1f, 0.5f, 1f, 2f, 5f, 10f, 20f, 30f, 40f, 50f };
                    DefaultRangeIndexSelection = 5;
                    break;

                case WRDeviceType.WR50_2:
                    MinimumRangeValue = 0.01f;
                    MaximumRangeValue = 50f;
                    DefaultRangeValues = new float[] { 0.01f, 1f, 2f, 5f, 10f, 15f, 25f, 30f, 35f, 40f, 50f };
                    DefaultRangeIndexSelection = 3;
                    break;

                // Unknown types keep the constructor's range table and default index 0.
                default:
                    MinimumRangeValue = .025f;
                    MaximumRangeValue = 50f;
                    break;
            }
        }

        /// <summary>
        /// Sets the relay to remote mode (uses SETREMOTE command).
        /// </summary>
        /// <exception cref="CommunicationException"></exception>
        private void SetRemote()
        {
            if (SetRemoteOnConnect)
            {
                ExecutionData ret = SendAndReceive("SETREMOTE 1");
                if (ret.StatusCode != 1)
                {
                    throw new CommunicationException(ret);
                }
            }
        }

        /// <summary>
        /// Starts the demag watcher.
        /// </summary>
        private void StartDemagWatcher()
        {
            FireDiagnosticMessage("Starting demag watcher...");

            // The stopwatch is reused and not reset, so elapsed time and demagMessageSpan carry
            // over from an earlier demag.
            if (stopwatch == null)
            {
                stopwatch = new Stopwatch();
            }
            stopwatch.Start();

            Task.Factory.StartNew(() =>
            {
                while (stopwatch.IsRunning)                                // assume "finished" without message after ms
                {
                    Thread.Sleep(TIMEOUT);
                    // The watcher treats demag as finished once more than 2000 ms pass without a
                    // demag message; demagMessageSpan is updated by FireDemagResult, so each
                    // incoming message restarts that window. The check runs only every TIMEOUT ms,
                    // so the end is reported between 2000 and about 4000 ms after the last
                    // message.
                    if ((stopwatch.ElapsedMilliseconds - demagMessageSpan) > 2000)
                    {
                        stopwatch.Stop();
                        // A null message is what signals the timeout-based end to
                        // DemagResultReceived handlers, as opposed to a message the device sent.
                        FireDemagResult(null);
                    }
                }
            });
        }

        /// <summary>
        /// Starts the measurement sensor.
        /// </summary>
        private void StartMeasurementSensor()
        {
            FireDiagnosticMessage("Starting measurement sensor...");

            OnSendExecutionData += (s, e) =>
            {
                // Only unsolicited answers beginning with "*R0" (any case) are parsed as
                // measurement results; every other answer is left to the message sensor.
                if (e.Data.Answer.StartsWith("*R0", StringComparison.OrdinalIgnoreCase))
                {
                    var newMessObj = new WRxxMeasurement(e.Data.Answer);
                    WRxxMeasurementStatus lastStatus;

                    if (OnSendResult != null && newMessObj != null)
                    {
                        MeasurementResultArgs newArgs = new MeasurementResultArgs();
                        newArgs.Set(newMessObj);

                        OnSendResult(this, newArgs);
                    }

                    // Before the first result has been stored, the previous status counts as
                    // Off, so the very first result can never raise OnMeasurementOver.
                    if (LastMeasurementObject == null)
                    {
                        lastStatus = WRxxMeasurementStatus.Off;
                    }
                    else
                    {
                        lastStatus = ((WRxxMeasurement)LastMeasurementObject).Status;
                    }

                    // Measurement end is signalled on a transition out of Measuring into another
                    // status while isMeasuring is set; isMeasuring is cleared right away, so
                    // OnMeasurementOver fires at most once per StartMeasure.
                    if (isMeasuring && lastStatus == WRxxMeasurementStatus.Measuring && newMessObj.Status != WRxxMeasurementStatus.Measuring)
                    {
                        isMeasuring = false;
                        OnMeasurementOver?.Invoke(this, EventArgs.Empty);
                    }

                    // The new result is stored only after the comparison above, which needs the
                    // previous object still in LastMeasurementObject.
                    SetMeasurement(newMessObj);
                }
            };
        }

        /// <summary>
        /// Starts the message sensor.
        /// </summary>
        private void StartMessageSensor()
        {
            FireDiagnosticMessage("Starting message sensor...");

            OnSendExecutionData += (s, e) =>
            {
                switch (e.Data.StatusCode)
                {
                    case 2:
                        {
                            OnDeviceMessage?.Invoke(this, new DeviceMessageEventArgs(e.Data.StatusMessage, DeviceMessageType.ActionNotPossible));
                            break;
                        }

                    case 3:
                        {
                            OnDeviceMessage?.Invoke(this, new DeviceMessageEventArgs(e.Data.StatusMessage, DeviceMessageType.InformationOrOtherMessage));
                            break;
                        }

                    // Status 4 is also used for the locked state; locked answers are kept out of
                    // OnDeviceMessage here, and StartMeasure turns them into DeviceLockedException
                    // instead.
                    case 4: // this can be also LOCKED status code, if we do not want to see it we should ignore it
                        {
                            if (!e.Data.StatusMessage.ToUpperInvariant().Contains(LOCKED))
                            {
                                OnDeviceMessage?.Invoke(this, new DeviceMessageEventArgs(e.Data.StatusMessage, DeviceMessageType.InformationOrOtherMessage));
                            }

                            break;
                        }

                    case 5:
                    case 6:
                        {
                            OnDeviceMessage?.Invoke(this, new DeviceMessageEventArgs(e.Data.StatusMessage, DeviceMessageType.InformationOrOtherMessage));
                            break;
                        }

                    case 7:
                        {
                            OnDeviceMessage?.Invoke(this, new DeviceMessageEventArgs(e.Data.StatusMessage, DeviceMessageType.RealError));
                            break;
                        }
                    case 8:
                        {
                            OnDeviceMessage?.Invoke(this, new DeviceMessageEventArgs(e.Data.StatusMessage, DeviceMessageType.InformationOrOtherMessage));
                            break;
                        }

                    case 9:
                        {
                            OnDeviceMessage?.Invoke(this, new DeviceMessageEventArgs(e.Data.StatusMessage, DeviceMessageType.RealError));
                            break;
                        }

                    case 10:
                        {
                            // Status 10 carries emergency and demag notifications, which
                            // HandleReceivedMessage sorts by the text of the status message.
                            HandleReceivedMessage(e);
                            break;
                        }

                    case 19: // switched to local
                        {
                            OnDeviceMessage?.Invoke(this, new DeviceMessageEventArgs(e.Data.StatusMessage, DeviceMessageType.RealError));
                            SwitchedToLocal?.Invoke(this, EventArgs.Empty);
                            break;
                        }
                }
            };
        }

        #endregion
    }
}
