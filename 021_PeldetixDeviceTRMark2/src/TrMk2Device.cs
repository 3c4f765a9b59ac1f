/*
 * Drives a serially attached transformer-test device through text commands and adapts it to
 * DriverBase and ITRAdapter. The constructor configures the serial line and registers two handlers
 * on OnSendExecutionData. One handler assembles streamed measurement lines into TRMeasurement
 * objects; the other turns reply status codes into OnDeviceMessage events. Connect stops the
 * device, checks its identity reply and firmware version, and then reads the serial number that
 * the XML exports use. GetProfiles must run before ExportData, GetHeader or GetTrafoCheck, because
 * it builds the importConverter those methods use, and ExportData writes new identifiers back into
 * that converter.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO.Ports;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Peldetix.Device.Driver;
using Peldetix.Device.Driver.Common;
using Peldetix.Device.Driver.Helpers;
using Peldetix.Device.Driver.InformationHandling;
using Peldetix.Device.Driver.TR;

namespace Peldetix.Device.TR_Mark2
{
    /// <summary>
    /// Instance state is filled in stages: CheckDevice sets longVersionString, Connect sets
    /// serialNumber, and GetProfiles sets importConverter.
    /// </summary>
    public class TrMk2Device : DriverBase, ITRAdapter
    {
        /// <summary>
        /// Timeout value passed to most SendAndReceive calls; the second command in Connect uses
        /// 200 and StopMeasure uses 500.
        /// </summary>
        private const int DEFAULT_TIMEOUT = 2000;
        /// <summary>
        /// Name that CheckDevice looks for within the first DEVICE_NAME.Length characters of the
        /// version reply.
        /// </summary>
        private const string DEVICE_NAME = "TRSpy";
        /// <summary>
        /// Replaced on every GetProfiles call and null until the first one, so ExportData,
        /// GetHeader and GetTrafoCheck throw NullReferenceException if called earlier.
        /// </summary>
        private DataToXmlConverter importConverter;
        /// <summary>
        /// Full version reply stored by CheckDevice only after it accepts the reply; GetDeviceInfo
        /// returns it and yields null before that.
        /// </summary>
        private string longVersionString;
        private readonly Version MINIMAL_FIRMWARE_VERSION = new Version(2, 0, 0, 0);
        private const string FULL_REMOTE_NO_SUPPORTED = "Full remote control is not supported for TR Mark 2";

        /// <summary>
        /// Second space-separated token of the "GS" reply, trimmed; it is passed into the header
        /// and export XML.
        /// </summary>
        private string serialNumber;
        public TrMk2Device()
        {
            // 19200 baud, 8 data bits, one stop bit, no parity and no handshake.
            SetSerialConfiguration(19200, 8, StopBits.One, Parity.None, Handshake.None, Encoding.Default);
            SetStopCommand("STOP");
            SetConnectAndDisconnectActions(Connect, Disconnect);
            SetLockingCommandList(new List<string>(TRHelper.GetLockingCommands()));
            SetCommandCollection(TRHelper.CommandCollection);
            // Both sensors subscribe to OnSendExecutionData, so every reply passes through the
            // measurement assembler and the message mapper.
            StartMeasurementSensor();
            StartMessageSensor();
            ExportType = Driver.Common.DriverExportType.TRMarkII;
        }

        public bool GetTap()
        {
            // Parses the second element of the "TC" answer as an integer, where any nonzero value
            // gives true; non-numeric text throws FormatException and a one-element answer throws
            // IndexOutOfRangeException.
            return Convert.ToBoolean(int.Parse(SendAndReceive("TC", DEFAULT_TIMEOUT, Driver.Common.ReceiveMode.SingleString).GetAnswerAsStringArray[1], CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// First, Second and Third send TC0, TC1 and TC2; any other enum value falls back to the
        /// bare "TC" query, so the device is only read. The reply is interpreted exactly as in
        /// GetTap.
        /// </summary>
        public bool SetTap(TRTapSetup setup)
        {
            var result = ExecutionData.Empty;
            switch (setup)
            {
                case TRTapSetup.First:
                    result = SendAndReceive("TC0", DEFAULT_TIMEOUT, Driver.Common.ReceiveMode.SingleString);
                    break;
                case TRTapSetup.Second:
                    result = SendAndReceive("TC1", DEFAULT_TIMEOUT, Driver.Common.ReceiveMode.SingleString);
                    break;
                case TRTapSetup.Third:
                    result = SendAndReceive("TC2", DEFAULT_TIMEOUT, Driver.Common.ReceiveMode.SingleString);
                    break;
                default:
                    result = SendAndReceive("TC", DEFAULT_TIMEOUT, Driver.Common.ReceiveMode.SingleString);
                    break;
            }
            return Convert.ToBoolean(int.Parse(result.GetAnswerAsStringArray[1], CultureInfo.InvariantCulture));
        }

        public bool Is250VoltOption { get { return false; } }

        /// <summary>
        /// Returns a value in [0x10000000, int.MaxValue), so it always prints as eight hex digits
        /// and is always at least 100, which ExportData treats as an identifier that is already
        /// assigned.
        /// </summary>
        public static int NewGuid()
        {
            return new Random().Next(0x10000000, int.MaxValue);
        }

        /// <summary>
        /// New-data polling is not supported, so this always reports nothing and sets both ids to
        /// null.
        /// </summary>
        public override bool CheckNewData(out string profileId, out string checkId)
        {
            profileId = null;
            checkId = null;
            return false;
        }

        /// <summary>
        /// Order matters: open the link, send STOP, then handshake, and fire ConnectionChanged only
        /// after the identity has been accepted. If IsSerialConnected is false after STOP, the
        /// method returns without throwing and without firing the event.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "setLineFeedDummy")]
        public override void Connect()
        {
            try
            {
                EstablishConnection();
                SendAndReceive(@"STOP", DEFAULT_TIMEOUT, Driver.Common.ReceiveMode.SingleString);

                if (IsSerialConnected)
                {
                    SendAndReceive(@"SO   1", 200, Driver.Common.ReceiveMode.SingleString);

                    // A non-Success status on "RM" aborts here; the catch below disconnects and
                    // rewraps this exception.
                    var dataString = this.SendAndReceive("RM", DEFAULT_TIMEOUT, Driver.Common.ReceiveMode.SingleString);
                    if (dataString.StatusCode != (int)TRStatusCode.Success)
                    {
                        throw new CommunicationException("Failed to establish connection with the TR-Mark II device." + Environment.NewLine + "Make sure the device is up and running and proper communication" + Environment.NewLine + "(COM) port is provided.");
                    }

                    // Up to five "GV 2" queries are sent, 10 apart; the first reply CheckDevice
                    // accepts ends the method. A FirmwareVersionException from CheckDevice escapes
                    // the loop at once.
                    for (int tryi = 0; tryi < 5; tryi++)
                    {
                        var response2 = SendAndReceive(@"GV 2", DEFAULT_TIMEOUT, Driver.Common.ReceiveMode.SingleString);
                        if (CheckDevice(response2))
                        {
                            var response3 = this.SendAndReceive("GS", DEFAULT_TIMEOUT, Driver.Common.ReceiveMode.SingleString);
                            // For an answer such as "GS 12345" this yields "12345"; an answer with
                            // no space throws IndexOutOfRangeException and goes through the catch.
                            serialNumber = response3.Answer.Split(' ')[1].Trim();
                            DeviceSerial = DriverHelper.GetValidSerialNumber(serialNumber);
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
                // Every failure, including the exceptions thrown above, disconnects first and is
                // rewrapped with its original message and inner exception, so callers always
                // receive CommunicationException.
                Disconnect();
                throw new CommunicationException(ex.Message, ex);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        public override bool DeleteProfile(string id)
        {
            int idInt = Convert.ToInt32(id, CultureInfo.InvariantCulture);
            if (idInt < 100)
            {
                return (SendAndReceive(@"cm -" + id.Trim(), DEFAULT_TIMEOUT, Driver.Common.ReceiveMode.SingleString).StatusCode == 0);
            }
            // Becomes true once any listing line matches and only decides whether "cmp" is sent;
            // for ids of 100 and above the method returns true even when nothing matched.
            bool allSucceeded = false;
            id = string.Format(CultureInfo.InvariantCulture, "@{0:X8}", idInt);
            var result = SendAndReceive(@"?da ", DEFAULT_TIMEOUT, Driver.Common.ReceiveMode.MultiStrings);

            foreach (string l in result.MultipleAnswerList)
            {
                string[] items = l.Split(',');
                // The Count() > 4 test guards index 4, so lines with fewer than five fields are
                // skipped.
                if (items.Count() > 4 && items[4].Trim(new char[] { '"' }).Contains(id))
                {
                    SendAndReceive(@"cm " + items[1], DEFAULT_TIMEOUT, Driver.Common.ReceiveMode.SingleString);
                    allSucceeded = true;
                }
            }
            if (allSucceeded)
            {
                SendAndReceive(@"cmp", DEFAULT_TIMEOUT, Driver.Common.ReceiveMode.SingleString);
            }
            return true;
        }

        /// <summary>
        /// The check id is ignored and the whole profile is deleted through DeleteProfile.
        /// </summary>
        public override bool DeleteTrafoCheck(string profileId, string trafoCheckId)
        {
            return DeleteProfile(profileId);
        }

        protected override void DisconnectCore()
        {
            // Sent without waiting for a reply.
            Send("SL");
        }

        public override IEnumerable<string> ExportCurrentProfileData()
        {
            return null;
        }
        /// <summary>
        /// Needs importConverter from GetProfiles. When the profile has no stored identifier, or
        /// one below 100, a new one from NewGuid is sent to the device through gm, sa2 (quoted) and
        /// sm. It is then recorded in Operators and GuidsProfile so later exports reuse it. The
        /// "?dm &lt;id&gt;" listing is then put on the converter and turned into XML together with
        /// serialNumber.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "resp")]
        public override string ExportData(string profileId)
        {
            int profileIdInt = int.Parse(profileId, CultureInfo.InvariantCulture);
            int guidToAssign = 0;
            // A missing key leaves 0, which the < 100 test below treats as unassigned.
            if (importConverter.GuidsProfile.ContainsKey(profileIdInt)) guidToAssign = importConverter.GuidsProfile[profileIdInt];
            if (guidToAssign < 100)
            {
                int newGuid = NewGuid();
                // X08 pads to eight hex digits, for example 0x1A2B3C4D becomes "@1A2B3C4D".
                string newGuidString = string.Format(CultureInfo.InvariantCulture, "@{0:X08}", newGuid);
                var resp = SendAndReceive(@"gm " + profileId, DEFAULT_TIMEOUT, Driver.Common.ReceiveMode.SingleString).Answer;
                resp = SendAndReceive(@"sa2 """ + newGuidString + @"""", DEFAULT_TIMEOUT, Driver.Common.ReceiveMode.SingleString).Answer;
                resp = SendAndReceive(@"sm " + profileId, DEFAULT_TIMEOUT, Driver.Common.ReceiveMode.SingleString).Answer;
                importConverter.Operators[profileIdInt] = newGuidString;
                importConverter.GuidsProfile[profileIdInt] = newGuid;
            }

            string command = string.Format(CultureInfo.InvariantCulture, @"?dm {0}", profileId);
            IEnumerable<string> answ = SendAndReceive(command, DEFAULT_TIMEOUT, Driver.Common.ReceiveMode.MultiStrings).MultipleAnswerList;
            // Set on the shared converter just before GenerateExportXmlData, replacing the listing
            // from any earlier export.
            importConverter.CurrentResultCollection = new System.Collections.ObjectModel.Collection<string>(answ.ToList());
            return importConverter.GenerateExportXmlData(profileId, serialNumber);
        }

        public override T GetConfiguration<T>()
        {
            throw new DriverException(FULL_REMOTE_NO_SUPPORTED);
        }

        public override string GetDeviceInfo()
        {
            return longVersionString;
        }

        public override IEnumerable<string> GetFiles(string profileId)
        {
            return null;
        }

        [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "System.Int32.TryParse(System.String,System.Globalization.NumberStyles,System.IFormatProvider,System.Int32@)")]
        public override string GetHeader(string profileId, string checkId)
        {
            int profileIdInt = int.MinValue;
            int.TryParse(profileId, NumberStyles.Integer, CultureInfo.InvariantCulture, out profileIdInt);
            return importConverter.GetHeaderXML(profileIdInt, @"TR-Mark II", serialNumber);
        }

        public override ExecutionData GetHelp()
        {
            return null;
        }

        /// <summary>
        /// Runs SaveUnsavedData first, then reads the second comma field of "?di", the same count
        /// that ImportData compares with 97. If that count is 0, the four lists stay empty and no
        /// listings are requested. Otherwise ?dta, ?dra, ?dga and ?daa are fetched in that order.
        /// The new converter replaces the old one and discards identifiers that ExportData
        /// recorded.
        /// </summary>
        public override string GetProfiles()
        {
            SaveUnsavedData();
            System.Collections.ObjectModel.ReadOnlyCollection<string> resp;
            System.Collections.ObjectModel.ReadOnlyCollection<string> dta;
            System.Collections.ObjectModel.ReadOnlyCollection<string> tal;
            System.Collections.ObjectModel.ReadOnlyCollection<string> daa;
            // A "?di" answer without a comma throws IndexOutOfRangeException, and a non-numeric
            // field throws FormatException.
            if (Convert.ToInt32(SendAndReceive("?di", DEFAULT_TIMEOUT, Driver.Common.ReceiveMode.SingleString).Answer.Split(',')[1], CultureInfo.InvariantCulture) == 0)
            {
                resp = new System.Collections.ObjectModel.ReadOnlyCollection<string>(new List<string>());
                dta = new System.Collections.ObjectModel.ReadOnlyCollection<string>(new List<string>());
                tal = new System.Collections.ObjectModel.ReadOnlyCollection<string>(new List<string>());
                daa = new System.Collections.ObjectModel.ReadOnlyCollection<string>(new List<string>());
            }
            else
            {
                resp = new System.Collections.ObjectModel.ReadOnlyCollection<string>((SendAndReceive(@"?dta", DEFAULT_TIMEOUT, Driver.Common.ReceiveMode.MultiStrings).MultipleAnswerList));
                dta = new System.Collections.ObjectModel.ReadOnlyCollection<string>((SendAndReceive(@"?dra", DEFAULT_TIMEOUT, Driver.Common.ReceiveMode.MultiStrings).MultipleAnswerList));
                tal = new System.Collections.ObjectModel.ReadOnlyCollection<string>((SendAndReceive(@"?dga", DEFAULT_TIMEOUT, Driver.Common.ReceiveMode.MultiStrings).MultipleAnswerList));
                daa = new System.Collections.ObjectModel.ReadOnlyCollection<string>((SendAndReceive(@"?daa", DEFAULT_TIMEOUT, Driver.Common.ReceiveMode.MultiStrings).MultipleAnswerList));
            }
            // The constructor receives the ?dta, ?dra, ?dga and ?daa results in that order,
            // whatever the local variable names suggest.
            importConverter = new DataToXmlConverter(resp, dta, tal, daa);
            return importConverter.ProfileCollectionXml(int.MinValue);
        }

        public override string GetResults(string profileId, string headerId)
        {
            // Unlike the other unsupported members, which throw DriverException, this one throws
            // NotImplementedException.
            throw new NotImplementedException(FULL_REMOTE_NO_SUPPORTED);
        }

        [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "System.Int32.TryParse(System.String,System.Globalization.NumberStyles,System.IFormatProvider,System.Int32@)")]
        public override string GetTrafoCheck(string profileId)
        {
            int profileIdInt = int.MinValue;
            // As in GetHeader, a failed parse leaves profileIdInt at 0.
            int.TryParse(profileId, NumberStyles.Integer, CultureInfo.InvariantCulture, out profileIdInt);
            return importConverter.GetTrafoCheckXML(profileIdInt);
        }

        /// <summary>
        /// args[1] names the profile in error messages, and the device commands start at args[2].
        /// Incompatible profiles are refused before anything is sent. The "?di" count must not
        /// exceed 97; 98 throws before any command is sent.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "dataspaces")]
        public override bool ImportData(string[] args)
        {
            if (!TRHelper.IsProfileMark2Compatible(args))
                throw new CommunicationException("SS? and CC? profiles are not supported by TR Mark II");
            bool checkCondition = true;
            string resp = SendAndReceive(@"?di", DEFAULT_TIMEOUT, Driver.Common.ReceiveMode.SingleString).Answer;
            if (Convert.ToInt32(resp.Split(',')[1], CultureInfo.InvariantCulture) > 97)
            {
                throw new CommunicationException("Too less free dataspaces in TRMark II\r\nDelete old Profiles in Mark II");
            }

            // Each command is sent in turn, and a failure does not stop the loop, so earlier
            // commands stay applied on the device.
            for (int index = 2; index < args.Length; index++)
            {
                var command = args[index];
                var statusCode = (TRStatusCode)SendAndReceive(command, DEFAULT_TIMEOUT, Driver.Common.ReceiveMode.SingleString).StatusCode;
                // A transformer-type command is verified by reading "?TT" back and comparing its
                // fields with those that were sent.
                if (command.StartsWith("stt", StringComparison.OrdinalIgnoreCase))
                {
                    string respSetTransfInfo = SendAndReceive("?TT", DEFAULT_TIMEOUT, Driver.Common.ReceiveMode.SingleString).Answer;
                    // Both sides are lowercased before the prefix is removed, so "STT 1,2,3,x,41"
                    // becomes the fields 1, 2, 3, x and 41. Field 3 is never compared. The reply
                    // is also split on ':' and '-', which shifts its field positions whenever
                    // those characters appear.
                    string[] cmdSttn = command.ToLowerInvariant().Replace("stt ", "").Split(',');
                    string[] respSttn = respSetTransfInfo.ToLowerInvariant().Replace("?tt ", "").Split(new char[] { ',', ':', '-' });
                    // A mismatch in fields 0 to 2 means a transformer type the device rejected;
                    // fewer than five fields on either side throws IndexOutOfRangeException
                    // instead.
                    if (cmdSttn[0].Trim() != respSttn[0].Trim() || cmdSttn[1].Trim() != respSttn[1].Trim() || cmdSttn[2].Trim() != respSttn[2].Trim())
                    {
                        throw new CommunicationException(string.Format(CultureInfo.InvariantCulture, "Profile: {0} \r\nTR Mark II does not support this transformer type", args[1]));
                    }
                    if (cmdSttn[4].Trim() != respSttn[4].Trim())
                    {
                        throw new CommunicationException(string.Format(CultureInfo.InvariantCulture, "Profile: {0} \r\nTR Mark II does not support more than 41 Taps", args[1]));
                    }
                }
                // The result is false if any command's status was not Success.
                checkCondition &= (statusCode == TRStatusCode.Success);
            }
            return checkCondition;
        }

        public override string LocateFirmwareUpdateArchive(string sourceDirectory)
        {
            return null;
        }

        public override void SetConfiguration<T>(T parameter)
        {
            throw new DriverException(FULL_REMOTE_NO_SUPPORTED);
        }

        public override void SetConfiguration(string parameter)
        {
            throw new DriverException(FULL_REMOTE_NO_SUPPORTED);
        }

        public override bool StartFirmwareUpdate(string firmwareFile)
        {
            return false;
        }

        /// <summary>
        /// Only TRMeasurementMode is accepted. LastMeasurementObject is cleared so that an earlier
        /// result is not mistaken for this one. The command is sent without waiting for a reply,
        /// and results arrive later through the measurement sensor.
        /// </summary>
        public override void StartMeasure<T>(T mode, Driver.Common.IntermediateResultDisplay showIntermediateResults)
        {
            if (!(mode is TRMeasurementMode))
                throw new ArgumentException("Parameter mode is not TR Mark II");
            var inputParam = (object)mode;
            LastMeasurementObject = null;
            string strCommand = TRHelper.GetStartMeasurementModeCommand((TRMeasurementMode)inputParam, showIntermediateResults);
            Send(strCommand);
            OnMeasurementStarted?.Invoke(this, EventArgs.Empty);
        }

        public override void StopMeasure()
        {
            // OnMeasurementOver is raised whatever the STOP reply contains.
            SendAndReceive(@"STOP", 500, Driver.Common.ReceiveMode.MultiStrings);
            OnMeasurementOver?.Invoke(this, EventArgs.Empty);
        }
        public override event EventHandler<Driver.InformationHandling.DeviceMessageEventArgs> OnDeviceMessage;
        public override event EventHandler OnMeasurementOver;
        public override event EventHandler OnMeasurementStarted;
        public override event EventHandler<Driver.Common.MeasurementResultArgs> OnSendResult;
        /// <summary>
        /// Called by the measurement sensor when an "ok" reply completes a measurement.
        /// </summary>
        protected override void SetMeasurement(object measurement)
        {
            LastMeasurementObject = measurement;
        }

        /// <summary>
        /// Sets DeviceName to the first space-separated token and resets DeviceSerial to 0 before
        /// deciding, so both change even when the reply is rejected. A reply is accepted when
        /// DEVICE_NAME matches within its first DEVICE_NAME.Length characters. Every token that
        /// parses as a Version is checked, and the last one becomes FirmwareVersion. A token such
        /// as "1.5" parses as 1.5 and throws, because it is below 2.0.0.0.
        /// </summary>
        private bool CheckDevice(ExecutionData receivedData)
        {
            if (receivedData.Answer.Length < DEVICE_NAME.Length)
            {
                return false;
            }
            Regex devicePattern = new Regex(@"\b" + DEVICE_NAME + @"\b");
            Match matchBeginning = devicePattern.Match(receivedData.Answer, 0, DEVICE_NAME.Length);
            var firmwareParameters = receivedData.Answer.Split(' ').ToList();
            DeviceName = firmwareParameters[0];
            DeviceSerial = 0;

            if (matchBeginning.Success)
            {
                foreach (string s in firmwareParameters)
                {
                    Version parsedVersion;
                    if (Version.TryParse(s, out parsedVersion))
                    {
                        // if firmware do not match required minimal firmware version for correct driver functioning
                        if (parsedVersion < MINIMAL_FIRMWARE_VERSION)
                        {
                            var message = string.Format(CultureInfo.InvariantCulture, "Required firmware version is {0}, current version is {1}\r\nUse \"Peldetix T-Base Pro\\Tools\\TR-MK2 Firmware Update.exe\"Tool in Windows Program Manager to upgrade Firmware", MINIMAL_FIRMWARE_VERSION, parsedVersion);
                            throw new FirmwareVersionException(message, parsedVersion, MINIMAL_FIRMWARE_VERSION);
                        }
                        FirmwareVersion = parsedVersion;
                    }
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
        /// Reads "?tg", and if the sixth comma field is exactly "1", sends "sm -1". It always
        /// returns true.
        /// </summary>
        private bool SaveUnsavedData()
        {
            string[] elements = SendAndReceive(@"?tg", DEFAULT_TIMEOUT, Driver.Common.ReceiveMode.SingleString).Answer.Split(',');
            if (elements.Length > 5 && elements[5] == "1")
            {
                SendAndReceive(@"sm -1", DEFAULT_TIMEOUT, Driver.Common.ReceiveMode.SingleString);
            }
            return true;
        }

        /// <summary>
        /// The captured measurement and lock are shared by every handler call. Each reply is
        /// processed on a task while holding the lock, so only one reply changes the measurement at
        /// a time.
        /// </summary>
        private void StartMeasurementSensor()
        {
            TRMeasurement measurement = null;
            object measurementLock = new object();
            OnSendExecutionData += (object sender, ExecutionDataEventArgs e) =>
            {
                System.Threading.Tasks.Task.Factory.StartNew(() =>
                {
                    lock (measurementLock)
                    {

                    if (measurement == null)
                    {
                        // While no measurement is open, an MA, MB or MC line only opens a new
                        // TRMeasurement, and that line itself is not added.
                        if (e.Data.Answer.StartsWith("MA", StringComparison.OrdinalIgnoreCase) ||
                            e.Data.Answer.StartsWith("MB", StringComparison.OrdinalIgnoreCase) ||
                            e.Data.Answer.StartsWith("MC", StringComparison.OrdinalIgnoreCase))
                        {
                            measurement = new TRMeasurement();
                        }
                    }
                    else
                    if (measurement != null && e.Data.Answer.StartsWith("MA", StringComparison.OrdinalIgnoreCase))
                    {
                        // Later lines are added tagged "A", "B" or "C" according to their prefix.
                        measurement.Add(TRMeasurementTuple.Create(null, e.Data.Answer, "A"));
                    }
                    else
                    if (measurement != null && e.Data.Answer.StartsWith("MB", StringComparison.OrdinalIgnoreCase))
                    {
                        measurement.Add(TRMeasurementTuple.Create(null, e.Data.Answer, "B"));
                    }
                    else
                    if (measurement != null && e.Data.Answer.StartsWith("MC", StringComparison.OrdinalIgnoreCase))
                    {
                        measurement.Add(TRMeasurementTuple.Create(null, e.Data.Answer, "C"));
                    }
                    else
                    if (measurement != null && e.Data.StatusMessage == "ok")
                    {
                        SetMeasurement(measurement);
                        measurement = null;
                        OnMeasurementOver?.Invoke(this, EventArgs.Empty);
                    }

                    // While a measurement is still open, every processed reply republishes the
                    // same growing object through OnSendResult; the completing reply publishes
                    // nothing because measurement is null by then.
                    if (OnSendResult != null && measurement != null)
                    {
                        var argsSendResult = new Driver.Common.MeasurementResultArgs();
                        argsSendResult.Set<TRMeasurement>(measurement);
                        OnSendResult?.Invoke(this, (argsSendResult));
                    }
                    }
                });
            };
        }

        /// <summary>
        /// Maps status codes to OnDeviceMessage events. Code 1 gives a fixed "Unknown" error; 2, 4
        /// and 99 give information; 3 gives a warning, with a fixed text when the message starts
        /// with "emerg". Code 6 gives success, 7 gives cancel, and 8 is handled below. Any other
        /// code, including 0, raises nothing.
        /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "Peldetix.Device.Driver.InformationHandling.DeviceMessage.#ctor(System.String,Peldetix.Device.Driver.InformationHandling.DeviceMessageType,System.Nullable<System.Int32>)")]
        private void StartMessageSensor()
        {
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                OnSendExecutionData += (object sender, ExecutionDataEventArgs e) =>
                {
                    switch (e.Data.StatusCode)
                    {
                        case 1:
                            OnDeviceMessage?.Invoke(this, new Driver.InformationHandling.DeviceMessageEventArgs("Unknown", DeviceMessageType.Error));
                            break;
                        case 2:
                            OnDeviceMessage?.Invoke(this, new Driver.InformationHandling.DeviceMessageEventArgs(e.Data.StatusMessage, DeviceMessageType.Information));
                            break;
                        case 3:
                            if (e.Data.StatusMessage.StartsWith("emerg", StringComparison.OrdinalIgnoreCase))
                            {
                                OnDeviceMessage?.Invoke(this, new Driver.InformationHandling.DeviceMessageEventArgs("Emergency button pressed", DeviceMessageType.Warning));
                                break;
                            }
                            OnDeviceMessage?.Invoke(this, new Driver.InformationHandling.DeviceMessageEventArgs(e.Data.StatusMessage, DeviceMessageType.Warning));
                            break;
                        case 4:
                            OnDeviceMessage?.Invoke(this, new Driver.InformationHandling.DeviceMessageEventArgs(e.Data.StatusMessage, DeviceMessageType.Information));
                            break;
                        case 6:
                            OnDeviceMessage?.Invoke(this, new Driver.InformationHandling.DeviceMessageEventArgs(e.Data.StatusMessage, DeviceMessageType.Success));
                            break;
                        case 7:
                            OnDeviceMessage?.Invoke(this, new Driver.InformationHandling.DeviceMessageEventArgs(e.Data.StatusMessage, DeviceMessageType.Cancel));
                            break;
                        case 8:
                            if (e.Data.StatusMessage.StartsWith("warn", StringComparison.OrdinalIgnoreCase))
                            {
                                // Remove(0, 5) drops "warn" plus the following character, so "warn
                                // overload" becomes "overload".
                                var msg = e.Data.StatusMessage.Remove(0, 5);
                                OnDeviceMessage?.Invoke(this, new Driver.InformationHandling.DeviceMessageEventArgs(msg, DeviceMessageType.Warning));
                                break;
                            }
                            if (e.Data.StatusMessage.StartsWith("err", StringComparison.OrdinalIgnoreCase))
                            {
                                // Remove(0, 4) drops "err" plus one character, and this case is
                                // also reported as a warning rather than an error.
                                var msg = e.Data.StatusMessage.Remove(0, 4);
                                OnDeviceMessage?.Invoke(this, new Driver.InformationHandling.DeviceMessageEventArgs(msg, DeviceMessageType.Warning));
                                break;
                            }
                            OnDeviceMessage?.Invoke(this, new Driver.InformationHandling.DeviceMessageEventArgs(e.Data.StatusMessage, DeviceMessageType.Information));
                            break;
                        case 99:
                            OnDeviceMessage?.Invoke(this, new Driver.InformationHandling.DeviceMessageEventArgs(e.Data.StatusMessage, DeviceMessageType.Information));
                            break;

                    }
                };
            });
        }
    }
}
