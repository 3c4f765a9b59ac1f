/*
 * Drives a measuring instrument over a serial port using ASCII commands and replies that end in a
 * carriage return. A reply starting with '*' carries a numeric status code, and other lines carry
 * comma-separated data. OpenPort must run first: it opens the port, switches the instrument to
 * remote mode, stores its serial number and checks its version. Send then re-reads that serial
 * number on every twentieth counted send. Public commands share a busy flag and record their
 * outcome in shared success and response-code fields. With the simulation flag set, most queries
 * return fixed sample data.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Text;
using System.Xml;
using Peldetix.Toolbox.Device.TRSpyMark2.Firmware;
using Peldetix.Toolbox.Device.TRSpyMark2.Resources;
using Peldetix.Toolbox.Library.AddIn.Firmware_Update;
using Peldetix.Toolbox.Library.Common;
using Peldetix.Toolbox.Library.Common.Ressources;
using Peldetix.Toolbox.Library.Communication;
using Peldetix.Toolbox.Library.Driver;
using Peldetix.Toolbox.Library.Driver.DriverEventHandling;
using Peldetix.Toolbox.Library.Driver.ExceptionHandling;
using Peldetix.Toolbox.Library.MessageHandling;
using static Peldetix.Toolbox.Device.TRSpyMark2.Driver.DriverParams;

namespace Peldetix.Toolbox.Device.TRSpyMark2.Driver
{
    /// <summary>
    /// Public commands such as SetRemote and the GetDatabase methods follow one busy pattern. If
    /// mblnExecuting is clear, they set it, run, and clear it again. If it is already set, they
    /// raise OnBusy and send nothing. Commands with a try/finally clear the flag in finally, so an
    /// early return or a caught exception also releases it.
    /// </summary>
    public class TRSpyMark2 : DriverBase
    {
        /// <summary>
        /// Holds the outcome of the most recent Send, Receive or ReceiveArray. OpenPort reads it
        /// after each handshake step to decide whether to continue, and Success exposes it. It
        /// starts as true, so Success reports true before any traffic.
        /// </summary>
        private bool mblnSuccess = true;
        /// <summary>
        /// Holds the serial number read during OpenPort. Send compares the instrument's current
        /// serial number with it on every twentieth counted send and closes the port on a mismatch.
        /// </summary>
        private string mstrSerialNumber = string.Empty;
        private string mstrPropTraceFileName = string.Empty;
        private SerialPort _port;
        /// <summary>
        /// Holds the last status parsed from a reply, or the code set for a timeout, a failed
        /// serial check or a missing-firmware reply. OpenPort checks it for RSP_NO_FIRMWARE right
        /// after the handshake commands.
        /// </summary>
        private RESPONSE menmResponseCode;
        /// <summary>
        /// OpenPort sets this to the firmware version it rejected; an accepted version leaves it
        /// unchanged.
        /// </summary>
        private float mfPropInvalidFirmwareVersion;
        /// <summary>
        /// Counts sends that take part in the serial-number check; sends with blnSkipSNCheck set do
        /// not advance it. Example: the 20th counted send triggers a check, then the 40th, and so
        /// on.
        /// </summary>
        private int mlngSendCounter;
        /// <summary>
        /// Busy flag shared by the public commands. Send and Receive do not look at it themselves,
        /// so the public Send overloads can write while a command is running.
        /// </summary>
        private bool mblnExecuting;
        /// <summary>
        /// OpenPort sets this to true when the handshake did not report RSP_NO_FIRMWARE; otherwise
        /// it keeps its previous value.
        /// </summary>
        private bool mblnPropFirmwareAvailable;
        /// <summary>
        /// Gates only TraceReceive_Renamed, which ReceiveArray uses. Receive raises OnTraceReceive
        /// for every line whether or not this is set, and OnTraceSend is not gated at all.
        /// </summary>
        private bool mblnPropTrace;
        /// <summary>
        /// The catch handlers use this writer to record exception messages and stack traces. CFloat
        /// and GetResponseCode also use it for conversion failures.
        /// </summary>
        private ILogWriter logfile;

        /// <summary>
        /// Raised from catch handlers with code 0, the exception message and a method label. The
        /// handler logs the exception first and then swallows it.
        /// </summary>
        public event EventHandler<DriverErrorEventArgs> OnDriverError;

        /// <summary>
        /// Raised only by MeasurePhase, once per result line, with Phase, Ratio, Angle and Current
        /// as strings.
        /// </summary>
        public event EventHandler<ResultEventArgs> OnResultReceived;

        /// <summary>
        /// Raised by Send before it writes, when its blnRaiseEvent argument is true.
        /// </summary>
        public event EventHandler<BeforeExecuteEventArgs> OnBeforeExecute;

        /// <summary>
        /// Send and Receive raise this with the exchange's success flag and response code, each
        /// only when its blnRaiseEvent argument is true. ReceiveArray always raises it.
        /// </summary>
        public event EventHandler<AfterExecuteEventArgs<RESPONSE>> OnAfterExecute;

        /// <summary>
        /// Receive raises this for every line it reads, including an empty one after a timeout.
        /// TraceReceive_Renamed raises it only when Trace is on.
        /// </summary>
        public event EventHandler<TraceEventArgs> OnTraceReceive;

        /// <summary>
        /// Raised by Send with the command text, without the terminator. It is raised even when the
        /// port was closed and nothing was written.
        /// </summary>
        public event EventHandler<TraceEventArgs> OnTraceSend;

        /// <summary>
        /// Raised instead of running a command when another command holds the busy flag.
        /// </summary>
        public event EventHandler<EventArgs> OnBusy;

        /// <summary>
        /// Raised after a failed exchange unless mblnIgnoreCommunicationError is set. OpenPort sets
        /// that flag during the remote-mode and terminator steps.
        /// </summary>
        public event EventHandler<EventArgs> OnCommunicationError;

        /// <summary>
        /// OpenPort raises this with the version it read when the version text or number is
        /// rejected.
        /// </summary>
        public event EventHandler<InvalidFirmwareEventArgs<float>> OnInvalidFirmware;

        public event EventHandler OnAbortUpdate;

        /// <summary>
        /// Forwards the boot loader's download progress during UpdateFirmware, with the loader as
        /// sender.
        /// </summary>
        public event EventHandler<DownloadStatusEventArgs> OnFirmwareUpdate;

        private bool bSimualtion;

        /// <summary>
        /// _port is taken once from the base class's SerialPort, and every read and write in this
        /// class goes through it. ConfigureSerialPort receives the base SerialPort and also sets
        /// properties on _port.
        /// </summary>
        public TRSpyMark2()
        {
            _port = SerialPort;
            logfile = LogWriter.getInstance();
        }

        public string ComPort
        {
            get { return _port.PortName; }

            // Setting the same name is ignored. Otherwise an open port is closed, renamed and
            // reopened through OpenPort, which repeats the whole handshake. The setter cannot
            // return the OpenPort status, so callers learn the outcome from Success and the
            // events.
            set
            {
                if (_port.PortName == value)
                    return;

                if (_port.IsOpen)
                    ClosePort();

                _port.PortName = value;
                OpenPort();
            }
        }

        /// <summary>
        /// Reports mblnSuccess, the outcome of the last exchange rather than of the last public
        /// command as a whole.
        /// </summary>
        public bool Success { get { return mblnSuccess; } }

        /// <summary>
        /// Re-entry guard. While a previous call is still inside OpenPort, a new call does nothing
        /// and returns OPS_OK.
        /// </summary>
        private bool mblnOpening;

        /// <summary>
        /// When this is set, commands skip port traffic. Query methods fill their outputs with
        /// fixed sample values, and setters send nothing.
        /// </summary>
        private bool mblnPropSimulation;

        /// <summary>
        /// While set, OnCommunicationError is not raised. OpenPort sets it around the first
        /// remote-mode and terminator commands, so failures there do not raise the event.
        /// </summary>
        private bool mblnIgnoreCommunicationError;

        public bool Trace
        {
            get { return mblnPropTrace; }

            set { mblnPropTrace = value; }
        }

        /// <summary>
        /// Core write path. It optionally re-checks the serial number, raises OnBeforeExecute,
        /// clears stale input and writes the command with an optional CR. It then raises
        /// OnTraceSend and either assumes RSP_OK or reads one reply line through Receive. The
        /// result is stored in mblnSuccess and returned, and a failure also raises
        /// OnCommunicationError unless that is suppressed.
        /// </summary>
        private bool Send(string strData, bool blnCheckResponse, bool blnRaiseEvent, bool blnSkipSNCheck, bool blnSendTermination)
        {
            bool blnCompleted = false;
            bool blnSuccess = false;

            // Sends with blnSkipSNCheck set bypass both the counter and the check. GetSerialNumber
            // relies on this: it is called from the check itself and would otherwise recurse.
            if (!blnSkipSNCheck)
            {
                mlngSendCounter++;
                // Only every twentieth counted send pays for the extra GS exchange. Counter values
                // 20, 40 and 60 trigger a check, and all other values pass straight through.
                if (mlngSendCounter % 20 == 0)
                {
                    blnSuccess = CheckSerialNumber(mstrSerialNumber);
                    if (!blnSuccess)
                    {
                        // On a serial-number mismatch the port is closed and the busy flag is
                        // released. The send then falls into the failure branch below with
                        // RSP_PORT_NOT_OPEN.
                        mblnExecuting = false;
                        ClosePort();
                    }
                }
                else
                {
                    blnSuccess = true;
                }
            }
            else
            {
                blnSuccess = true;
            }

            if (blnSuccess)
            {
                if (blnRaiseEvent && OnBeforeExecute != null)
                {
                    OnBeforeExecute(this, new BeforeExecuteEventArgs(blnCompleted));
                }

                // When the port is closed nothing is written. The rest of the method still runs,
                // including the reply read when blnCheckResponse is set.
                if (!blnCompleted && _port.IsOpen)
                {
                    // Unread input is discarded first so that a leftover line from an earlier
                    // exchange is not taken as the reply to this command.
                    _port.DiscardInBuffer();
                    if (blnSendTermination)
                    {
                        // The appended CR is the same character that ReadLine uses as its line
                        // end, as set in OpenPort and ConfigureSerialPort.
                        string tempString = strData + "\r";
                        _port.Write(tempString);
                    }
                    else
                    {
                        _port.Write(strData);
                    }
                }

                if (OnTraceSend != null)
                {
                    OnTraceSend(this, new TraceEventArgs(strData));
                }
                // strData is cleared so the same variable can serve as the buffer for Receive.
                // After a timeout it stays empty, and Receive reports that as RSP_TIMEOUT.
                strData = string.Empty;

                // Without a reply check, the send counts as successful and RSP_OK is recorded.
                // Callers that read the reply themselves, such as Execute and the query methods,
                // get the real status from Receive.
                if (!blnCheckResponse)
                {
                    blnSuccess = true;
                    menmResponseCode = RESPONSE.RSP_OK;
                    mblnSuccess = blnSuccess;
                    if (blnRaiseEvent && OnAfterExecute != null)
                    {
                        OnAfterExecute(this, new AfterExecuteEventArgs<RESPONSE>(blnSuccess, menmResponseCode));
                    }
                }
                else if (Receive(ref strData, false))
                {
                    // Receive returns true only for a '*' line whose code is RSP_OK, or for a line
                    // that does not start with '*'. Re-parsing here therefore gives RSP_OK in the
                    // first case and RSP_UNKNOWN_CODE in the second. That code is what
                    // menmResponseCode and OnAfterExecute carry.
                    blnSuccess = strData == "*0 ok";
                    blnSuccess = true;
                    menmResponseCode = GetResponseCode(strData);
                    if (blnRaiseEvent && OnAfterExecute != null)
                    {
                        OnAfterExecute(this, new AfterExecuteEventArgs<RESPONSE>(blnSuccess, menmResponseCode));
                    }
                }
                else
                {
                    // Receive has already recorded the timeout or error code in menmResponseCode.
                    blnSuccess = false;
                }

                mblnSuccess = blnSuccess;
            }
            else
            {
                // This branch is reached only after a failed serial-number check, which closed the
                // port; hence RSP_PORT_NOT_OPEN.
                blnSuccess = false;
                menmResponseCode = RESPONSE.RSP_PORT_NOT_OPEN;
                mblnSuccess = blnSuccess;
                if (blnRaiseEvent && OnAfterExecute != null)
                {
                    OnAfterExecute(this, new AfterExecuteEventArgs<RESPONSE>(blnSuccess, menmResponseCode));
                }
            }

            if (!blnSuccess && !mblnIgnoreCommunicationError && OnCommunicationError != null)
            {
                OnCommunicationError(this, EventArgs.Empty);
            }

            return blnSuccess;
        }

        /// <summary>
        /// Reads one CR-terminated line, trims it and classifies it. A '*' line is a status that
        /// succeeds only with RSP_OK. A line containing "Warmboot vector not found", in any letter
        /// case, maps to RSP_NO_FIRMWARE. Any other non-empty line is data and succeeds, and an
        /// empty result is a timeout. Other exceptions are logged and raised as OnDriverError, and
        /// the method then returns false.
        /// </summary>
        private bool Receive(ref string strData, bool blnRaiseEvent = true)
        {
            bool blnSuccess = false;
            try
            {
                string strReceived;

                try
                {
                    // A read timeout is swallowed and leaves strData as it came in. When the
                    // caller passed an empty string, the result is classified as RSP_TIMEOUT after
                    // ReadTimeout, which is 2000 ms unless a command changed it.
                    strReceived = _port.ReadLine();

                    strData = strReceived.Trim();
                }
                catch (TimeoutException)
                {
                    // Nichts zu tun
                }
                catch (Exception e)
                {
                    throw e;
                }

                if (OnTraceReceive != null)
                {
                    OnTraceReceive(this, new TraceEventArgs(strData));
                }

                // Examples: "*0 ok" is parsed by GetResponseCode to code 0. "?DI,5" is data and
                // succeeds. An empty line after a timeout fails with RSP_TIMEOUT.
                if (strData.Length > 0)
                {
                    if (strData[0] == '*')
                    {
                        menmResponseCode = GetResponseCode(strData);
                        blnSuccess = menmResponseCode == RESPONSE.RSP_OK;
                    }
                    else if (strData.ToLower().Contains("Warmboot vector not found".ToLower()))
                    {
                        menmResponseCode = RESPONSE.RSP_NO_FIRMWARE;
                        blnSuccess = false;
                    }
                    else
                    {
                        menmResponseCode = RESPONSE.RSP_OK;
                        blnSuccess = true;
                    }
                }
                else
                {
                    menmResponseCode = RESPONSE.RSP_TIMEOUT;
                    blnSuccess = false;
                }

                // Send calls Receive with blnRaiseEvent false and raises the event itself. The
                // query methods use the default true, so each line they read is reported.
                if (blnRaiseEvent && OnAfterExecute != null)
                {
                    OnAfterExecute(this, new AfterExecuteEventArgs<RESPONSE>(blnSuccess, menmResponseCode));
                }

                // mblnSuccess is overwritten with this line's result, so after a command and its
                // reply read it reflects the reply, not the write.
                mblnSuccess = blnSuccess;
                if (!blnSuccess &&!mblnIgnoreCommunicationError && OnCommunicationError != null)
                {
                    OnCommunicationError(this, EventArgs.Empty);
                }
            }
            catch (Exception ex)
            {
                // Any other exception from ReadLine is rethrown by the inner catch and ends up
                // here. The method then returns false.
                logfile.writeError(this.GetType(), "Receive", ex.Message, ex.StackTrace.ToString());
                if (OnDriverError != null)
                {
                    OnDriverError(this, new DriverErrorEventArgs(0, ex.Message, "Receive"));
                }
            }

            return blnSuccess;
        }

        /// <summary>
        /// Shorthand for Execute without the extra status-line read on a prefix mismatch.
        /// </summary>
        private long Execute(string strCommand, ref string[] astrData)
        {
            return Execute(strCommand, ref astrData, false);
        }

        /// <summary>
        /// Sends a query, reads its single data line and splits it on commas into astrData. It
        /// returns the highest field index when field 0 equals the command prefix, and 0 otherwise,
        /// so callers treat a result above 0 as a valid reply with at least two fields. astrData is
        /// assigned whenever a line arrived, even on a mismatch, and stays unchanged if Send or
        /// Receive failed. After a match, the trailing status line is left for the caller to read.
        /// </summary>
        private long Execute(string strCommand, ref string[] astrData, bool blnCheckResponse)
        {
            string strData = string.Empty;
            string strCommandPrefix = string.Empty;
            int pos = 0;

            // Example: "?DG 5" contains a space, so its first three characters "?DG" are the
            // prefix, and a reply "?DG,5,..." matches. "?re" has no space, so the whole command is
            // the prefix. A command with a space is expected to start with a three-character
            // keyword.
            pos = strCommand.IndexOf(' ');
            if (pos > 0)
            {
                strCommandPrefix = strCommand.Substring(0, 3);
            }
            else
            {
                strCommandPrefix = strCommand;
            }

            // Send is told not to read a reply, so the first line read here is the data line
            // itself.
            if (Send(strCommand, false, true, false, true) && Receive(ref strData))
            {
                astrData = strData.Split(',');
                int maxcol = astrData.GetUpperBound(0);
                // Example: the reply "?DI,5" splits into {"?DI","5"}, field 0 matches, and the
                // method returns 1.
                if (astrData.Length > 0 && astrData[0] == strCommandPrefix)
                {
                    return astrData.GetUpperBound(0);
                }
                else if (blnCheckResponse)
                {
                    // On a mismatch with blnCheckResponse set, one more line is read, normally the
                    // status line. The method returns 0 whatever that line contains.
                    if (Receive(ref strData))
                    {
                        if (strData != "*0 ok")
                        {
                            return 0;
                        }
                    }
                }
            }

            return 0;
        }

        /// <summary>
        /// Extracts the numeric code from a status line of the form "*&lt;digit&gt; text".
        /// LastIndexOf(' ', 2) searches backwards from index 2, so it finds only a space at index 1
        /// or 2. Example: "*0 ok" finds the space at index 2 and parses "0". "*12 x" has no space
        /// at or before index 2, so the result is RSP_UNKNOWN_CODE. Lines not starting with '*'
        /// also give RSP_UNKNOWN_CODE, and an empty string throws, so callers check the length
        /// first.
        /// </summary>
        private RESPONSE GetResponseCode(string strData)
        {
            RESPONSE enmResponse = RESPONSE.RSP_UNKNOWN_CODE;
            int index = 0;
            string code = string.Empty;

            if (strData[0] == '*')
            {
                index = strData.LastIndexOf(' ', 2);
                if (index > 0)
                {
                    code = strData.Substring(1, index - 1);
                    try
                    {
                        // Code text that is not a number is logged as a warning and leaves
                        // RSP_UNKNOWN_CODE. A number that RESPONSE does not define is still cast
                        // through.
                        enmResponse = (RESPONSE)Convert.ToInt16(code);
                    }
                    catch (Exception e)
                    {
                        logfile.writeWarning(this.GetType(), "GetResponseCode", e.Message, e.StackTrace.ToString());
                    }
                }
            }
            return enmResponse;
        }

        /// <summary>
        /// Opens the port and runs the handshake in a fixed order: two RM commands and the
        /// terminator command with communication errors suppressed, then GS for the serial number,
        /// GV 1 for the version text, and GV 1 again for the version number. Each later step runs
        /// only if mblnSuccess is still true, and a failure turns the status into
        /// OPS_COMMUNICATION_ERROR. Exceptions are logged and raised as OnDriverError, and the
        /// status reached so far is returned.
        /// </summary>
        public OPEN_STATUS OpenPort()
        {
            OPEN_STATUS enmOpenStatus = OPEN_STATUS.OPS_OK;
            string strVersion = string.Empty;
            float sngFirmwareVersion = 0.0f;

            try
            {
                if (!mblnOpening)
                {
                    mblnOpening = true;
                    enmOpenStatus = OPEN_STATUS.OPS_OK;

                    // In simulation the port is neither configured nor opened, and OPS_OK is
                    // returned.
                    if (!mblnPropSimulation)
                    {
                        // Closing first lets OpenPort be called again on an open port to
                        // reconfigure it.
                        if (_port.IsOpen)
                        {
                            ClosePort();
                        }
                        // ConfigureSerialPort, called next, sets the same values again, so its
                        // values are the ones that take effect. The CR NewLine drives every
                        // ReadLine, and the 2000 ms ReadTimeout bounds every plain reply read.
                        _port.WriteBufferSize = 512;
                        _port.ReadBufferSize = 10240;
                        _port.WriteTimeout = 1000;
                        _port.ReadTimeout = 2000;
                        _port.NewLine = "\r";

                        ConfigureSerialPort(SerialPort);
                        _port.Open();

                        // Stream rausputzen (unter Mono wirft ReadExisting ohne wartende Daten eine TimeoutException)
                        if (_port.BytesToRead > 0)
                            _port.ReadExisting();
                        mblnIgnoreCommunicationError = true;
                        // RM is sent twice with the reply checked. The check below sees only the
                        // outcome of the last exchange, the terminator command.
                        SetRemote();
                        SetRemote();
                        SetTerminatorCR();
                        mblnIgnoreCommunicationError = false;

                        // When a reply contained the firmware-missing text, the serial-number and
                        // version steps are skipped and the status stays OPS_OK. In that case
                        // FirmwareAvailable is not set here.
                        if (menmResponseCode !=  RESPONSE.RSP_NO_FIRMWARE)
                        {
                            if (!mblnSuccess)
                            {
                                enmOpenStatus = OPEN_STATUS.OPS_COMMUNICATION_ERROR;
                            }

                            if (mblnSuccess)
                            {
                                // GetSerialNumber skips the serial check and does not touch the
                                // busy flag, so it can run inside the handshake.
                                mstrSerialNumber = GetSerialNumber();
                                if (!mblnSuccess)
                                {
                                    enmOpenStatus = OPEN_STATUS.OPS_COMMUNICATION_ERROR;
                                }
                            }

                            if (mblnSuccess)
                            {
                                strVersion = GetShortVersion();
                                if (!mblnSuccess)
                                {
                                    enmOpenStatus = OPEN_STATUS.OPS_COMMUNICATION_ERROR;
                                }
                            }

                            if (mblnSuccess)
                            {
                                // GetFirmwareVersion sends GV 1 again and parses the number that
                                // follows the first four characters of the reply.
                                sngFirmwareVersion = GetFirmwareVersion();
                                if (!mblnSuccess)
                                {
                                    enmOpenStatus = OPEN_STATUS.OPS_COMMUNICATION_ERROR;
                                }
                            }

                            if (mblnSuccess)
                            {
                                // Example: "SPY 2.09" passes, since the prefix is "SPY" in any
                                // letter case and 2.09 is at least 2.08. "SPY 2.07" fails on the
                                // number, and any text whose first three characters differ from
                                // "SPY" fails on the prefix. A version text shorter than three
                                // characters throws, and the catch below turns that into
                                // OnDriverError.
                                if (strVersion.Substring(0, 3).ToUpper() != "SPY" || sngFirmwareVersion < 2.08f)
                                {
                                    enmOpenStatus = OPEN_STATUS.OPS_WRONG_FIRMWARE;
                                    mfPropInvalidFirmwareVersion = sngFirmwareVersion;
                                }

                                // Raised only for rejected firmware, with the version that was
                                // read.
                                if (enmOpenStatus == OPEN_STATUS.OPS_WRONG_FIRMWARE && OnInvalidFirmware != null)
                                {
                                    OnInvalidFirmware(this, new InvalidFirmwareEventArgs<float>(sngFirmwareVersion));
                                }
                            }
                            mblnPropFirmwareAvailable = true;
                        }
                    }
                    mblnOpening = false;
                }
            }
            catch (Exception e)
            {
                // Clearing the guard here keeps an exception from blocking every later OpenPort
                // call.
                mblnOpening = false;
                logfile.writeError(this.GetType(), "OpenPort", e.Message, e.StackTrace.ToString());
                if (OnDriverError != null)
                {
                    OnDriverError(this, new DriverErrorEventArgs(0, e.Message, "OpenPort"));
                }
            }

            return enmOpenStatus;
        }

        /// <summary>
        /// Calling this on a closed port does nothing.
        /// </summary>
        public void ClosePort()
        {
            if (_port.IsOpen)
            {
                _port.Close();
            }
        }

        /// <summary>
        /// Sends the fixed text "SO   0   " with a reply check and without the serial-number check,
        /// so it also works before mstrSerialNumber is known. In simulation nothing is sent.
        /// </summary>
        public void SetTerminatorCR()
        {
            // If another command holds mblnExecuting, OnBusy is raised instead of sending.
            if (!mblnExecuting)
            {
                mblnExecuting = true;
                if (!mblnPropSimulation)
                {
                    Send("SO   0   ", true, true,true, true);
                }
            }
            else if (OnBusy != null)
            {
                OnBusy(this, EventArgs.Empty);
            }
            mblnExecuting = false;
        }

        /// <summary>
        /// Sends RM with a reply check and without the serial-number check. OpenPort, MeasurePhase
        /// after an abort, and UpdateFirmware before the download all call it.
        /// </summary>
        public void SetRemote()
        {
            if (!mblnExecuting)
            {
                mblnExecuting = true;
                if (!mblnPropSimulation)
                {
                    Send("RM", true, true, true, true);
                }
            }
            else if (OnBusy != null)
            {
                OnBusy(this, EventArgs.Empty);
            }
            mblnExecuting = false;
        }

        /// <summary>
        /// Sends GS without letting Send read the reply, then reads the reply itself, bypassing
        /// both the busy flag and the serial-number check. The serial number is the reply with its
        /// first three characters removed and then trimmed, so "GS 12345" becomes "12345". A reply
        /// shorter than three characters throws out of this method, and a failed send or read gives
        /// an empty result.
        /// </summary>
        public string GetSerialNumber()
        {
            string strResponse = string.Empty;
            string strSN = string.Empty;

            if (Send("GS", false, false, true, true))
            {
                if (Receive(ref strResponse, false))
                {
                    strSN = strResponse.Remove(0, 3).Trim();
                }
            }
            return strSN;
        }

        /// <summary>
        /// Performs one GS exchange and compares the trimmed reply with Serial using ordinal string
        /// equality.
        /// </summary>
        public bool CheckSerialNumber(string Serial)
        {
            string actualSerial = GetSerialNumber();
            return actualSerial == Serial;
        }

        /// <summary>
        /// Sends GV, which counts toward the serial check, and returns the reply line as Receive
        /// trimmed it. The result is empty when busy or when the send failed. In simulation a fixed
        /// sample string is returned.
        /// </summary>
        public string GetLongVersion()
        {
            string strResponse = string.Empty;

            if (!mblnExecuting)
            {
                mblnExecuting = true;
                if (!mblnPropSimulation)
                {
                    if (Send("GV", false, true, false, true))
                    {
                        Receive(ref strResponse);
                    }
                }
                else
                {
                    strResponse = "TRSpy by Peldetix  2.09 08.01.2002";
                }
            }
            else if (OnBusy != null)
            {
                OnBusy(this, EventArgs.Empty);
            }
            mblnExecuting = false;
            return strResponse;
        }

        /// <summary>
        /// Works like GetLongVersion but sends "GV 1" without the serial check, which OpenPort
        /// needs. In simulation it returns "SPY 2.09", which passes the OpenPort version check.
        /// </summary>
        public string GetShortVersion()
        {
            string strResponse = string.Empty;

            if (!mblnExecuting)
            {
                mblnExecuting = true;
                if (!mblnPropSimulation)
                {
                    if (Send("GV 1", false, true, true, true))
                    {
                        Receive(ref strResponse);
                        strResponse = strResponse.Trim();
                    }
                }
                else
                {
                    strResponse = "SPY 2.09";
                }
            }
            else if (OnBusy != null)
            {
                OnBusy(this, EventArgs.Empty);
            }
            mblnExecuting = false;
            return strResponse;
        }

        /// <summary>
        /// Drops the first four characters of the short version and parses the rest with CFloat, so
        /// "SPY 2.09" becomes "2.09" and then 2.09. A short version of fewer than four characters,
        /// such as the empty string returned when busy, makes Remove throw. A non-numeric remainder
        /// yields 0.
        /// </summary>
        public float GetFirmwareVersion()
        {
            string strVersion = GetShortVersion().Remove(0, 4);
            return CFloat(strVersion);
        }

        private string SetString2Char(string str)
        {
            return str.PadLeft(2, '0');
        }

        /// <summary>
        /// Sends "xt " followed by the tick count of DateTime.Now and reads one status line. In
        /// simulation nothing is sent.
        /// </summary>
        public void SetClock(DateTime Time)
        {
            string strComm = string.Empty;

            if (!mblnExecuting)
            {
                mblnExecuting = true;
                if (!mblnPropSimulation)
                {
                    strComm = "xt " + DateTime.Now.Ticks;
                    Send(strComm, true, true, false, true);
                }
            }
            else if (OnBusy != null)
            {
                OnBusy(this, EventArgs.Empty);
            }
            mblnExecuting = false;
        }

        private bool AbortMeasure;

        public void MeasureAbort()
        {
            AbortMeasure = true;
        }

        public bool FirmwareAvailable { get { return mblnPropFirmwareAvailable; } }

        /// <summary>
        /// Builds "SO ..." plus the numeric enum value plus "..", so a Standard whose value is 1
        /// gives "SO ...1..". The reply is checked.
        /// </summary>
        public void SetTrafoStandard(STANDARDS Standard)
        {
            string strComm = string.Empty;

            if (!mblnExecuting)
            {
                mblnExecuting = true;
                if (!mblnPropSimulation)
                {
                    strComm = "SO ..." + (int)Standard + "..";
                    Send(strComm, true, true, false, true);
                }
            }
            else if (OnBusy != null)
            {
                OnBusy(this, EventArgs.Empty);
            }
            mblnExecuting = false;
        }

        /// <summary>
        /// Joins the arguments as "STT primary:secondary-vectorgroup,voltage,taps,firsttap", so P,
        /// S, V, 10, 11 and -5 give "STT P:S-V,10,11,-5". The reply is checked.
        /// </summary>
        public void SetTrafoType(string PrimarySetup, string SecundarySetup, string VectorGroup, string TestVoltage, string TapCount, string FirstTap)
        {
            string strComm = string.Empty;

            if (!mblnExecuting)
            {
                mblnExecuting = true;
                if (!mblnPropSimulation)
                {
                    strComm = "STT " + PrimarySetup + ":" + SecundarySetup + "-" + VectorGroup + "," + TestVoltage + "," + TapCount + "," + FirstTap;
                    // ReadTimeout is raised to 10 s for this one exchange. The previous value is
                    // saved and restored afterwards, so later reads keep their configured timeout.
                    var rTimeout = _port.ReadTimeout;
                    _port.ReadTimeout = 10000;
                    Send(strComm, true, true, false, true);
                    _port.ReadTimeout = _port.ReadTimeout = rTimeout;
                }
            }
            else if (OnBusy != null)
            {
                OnBusy(this, EventArgs.Empty);
            }
            mblnExecuting = false;
        }

        /// <summary>
        /// Sends "m&lt;Phase&gt;,&lt;OptionX&gt;", such as "mA,1". Only when OptionX is 1 does it
        /// then read result lines until a status line or an abort, raising OnResultReceived for
        /// each one. After an abort it sends RM, and at the end it reads out any bytes still
        /// waiting.
        /// </summary>
        public void MeasurePhase(string Phase, int OptionX)
        {
            string strComm = string.Empty;
            try
            {
                if (!mblnExecuting)
                {
                    mblnExecuting = true;
                    if (!mblnPropSimulation)
                    {
                        // The flag is cleared before sending, so an abort requested for an earlier
                        // measurement does not end this one at once.
                        AbortMeasure = false;
                        strComm = "m" + Phase + "," + OptionX;
                        Send(strComm, true, true, false, true);

                        // Send has already read one reply line. The 100 ms pause and
                        // DiscardInBuffer then drop anything else received before the result lines
                        // are read.
                        System.Threading.Thread.Sleep(100);
                        _port.DiscardInBuffer();

                        List<string> phaselist = new List<string>();

                        // Other OptionX values send the command and return without reading
                        // results.
                        if (OptionX == 1)
                        {
                            string response = string.Empty;
                            string[] valuesArray = null;
                            do
                            {
                                response = string.Empty;
                                try
                                {
                                    System.Threading.Thread.Sleep(10);
                                    // A timeout leaves response empty, which does not start with
                                    // '*'. The loop therefore keeps waiting until a status line
                                    // arrives or MeasureAbort is called, with no overall time
                                    // limit.
                                    Receive(ref response);

                                    // Result lines have the form
                                    // "M<phase>,<ratio>,<angle>,<current>" with invariant-culture
                                    // numbers. "MA,9.95,-0.03,0.18" gives phase "A", ratio 9.95,
                                    // angle -0.03 and current 0.18. Other non-status lines are
                                    // ignored.
                                    if (response.Length > 0 && response[0] == 'M')
                                    {
                                        valuesArray = response.Split(',');
                                        // Only the single character after 'M' is taken as the
                                        // phase name.
                                        string phase = valuesArray[0].Substring(1, 1);
                                        double ratio = Convert.ToDouble(valuesArray[1], CultureInfo.InvariantCulture);
                                        double angle = Convert.ToDouble(valuesArray[2], CultureInfo.InvariantCulture);
                                        double current = Convert.ToDouble(valuesArray[3], CultureInfo.InvariantCulture);
                                        phaselist.Add(phase);
                                        if (OnResultReceived != null)
                                        {
                                            // The parsed numbers are turned back into strings with
                                            // the current culture, so the event text may use a
                                            // comma as decimal separator.
                                            OnResultReceived(this,new ResultEventArgs( new Dictionary<string, string>()
                                                {
                                                    {"Phase", phase},
                                                    {"Ratio", ratio.ToString()},
                                                    {"Angle", angle.ToString()},
                                                    {"Current", current.ToString()},
                                                }));
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    logfile.writeError(this.GetType(), "MeasurePhase", ex.Message, ex.StackTrace);
                                    // A malformed line is logged and skipped. In a do-while,
                                    // continue jumps to the loop condition, so reading carries on
                                    // with the next line.
                                    continue;
                                }

                            } while (!response.StartsWith("*") && !AbortMeasure);
                        }

                        // After an abort, RM is sent so the instrument leaves the running
                        // measurement. The execution flag is released first, so SetRemote can
                        // send it.
                        if (AbortMeasure)
                        {
                            mblnExecuting = false;
                            SetRemote();
                        }
                    }
                }
                else if (OnBusy != null)
                {
                    OnBusy(this, EventArgs.Empty);
                }

                // Evt.Störungen im Datenstrom auslesen, um ihn freizubekommen
                if (_port.BytesToRead > 0)
                    _port.ReadExisting();
            }
            catch (Exception e)
            {
                logfile.writeError(this.GetType(), "MeasurePhase", e.Message, e.StackTrace);
                if (OnDriverError != null)
                {
                    OnDriverError(this, new DriverErrorEventArgs(0, e.Message, "MeasurePhase"));
                }
            }
            mblnExecuting = false;
        }

        /// <summary>
        /// Sends "TC" with a reply check, which consumes one line, and then reads one more line
        /// that carries the tap-change state.
        /// </summary>
        public void GetTapInput(ref bool TapChange)
        {
            string strComm = string.Empty;
            string strData = string.Empty;

            if (!mblnExecuting)
            {
                mblnExecuting = true;
                if (!mblnPropSimulation)
                {
                    strComm = "TC";
                    Send(strComm, true, true, false, true);
                    Receive(ref strData);
                    // The tap-change state is the single character at index 4 of the reply, where
                    // "1" means set. A reply shorter than five characters leaves TapChange as it was.
                    if (strData.Length > 4)
                        TapChange = strData.Substring(4, 1) == "1";
                }
            }
            else if (OnBusy != null)
            {
                OnBusy(this, EventArgs.Empty);
            }
            mblnExecuting = false;
        }

        /// <summary>
        /// Sends "TC1" when Relais is true and "TC0" otherwise, with a reply check.
        /// </summary>
        public void SetTapRelais(bool Relais)
        {
            string strComm = string.Empty;

            if (!mblnExecuting)
            {
                mblnExecuting = true;
                if (!mblnPropSimulation)
                {
                    strComm = Relais ? "TC1" : "TC0";
                    Send(strComm, true, true, false, true);
                }
            }
            else if (OnBusy != null)
            {
                OnBusy(this, EventArgs.Empty);
            }
            mblnExecuting = false;
        }

        /// <summary>
        /// Sends "?re" and splits the first comma field of the reply on spaces. Element 1 holds
        /// "primary:secondary-vectorgroup", and elements 2 to 4 hold the relay configurations of
        /// phases A to C. "?re P:S-V a b c" gives PrimSetup "P", SecSetup "S" and VectorGroup "V".
        /// A reply with fewer parts throws IndexOutOfRangeException to the caller.
        /// </summary>
        public void GetActualRelaisConf(ref string PrimSetup, ref string SecSetup, ref string VectorGroup, ref string RelaisConfig_PhA, ref string RelaisConfig_PhB, ref string RelaisConfig_PhC)
        {
            string strComm = string.Empty;
            string[] strResult = null;

            if (!mblnExecuting)
            {
                mblnExecuting = true;
                if (!mblnPropSimulation)
                {
                    strComm = "?re";
                    Execute(strComm, ref strResult);
                    // strResult stays null only when Send or Receive failed, because Execute
                    // assigns it whenever a line was read.
                    if (strResult == null)
                    {
                        mblnExecuting = false;
                        return;
                    }
                    strResult = strResult[0].Split(' ');
                    string[] strSetupParts = strResult[1].Split(':');
                    PrimSetup = strSetupParts[0];
                    strSetupParts = strSetupParts[1].Split('-');
                    SecSetup = strSetupParts[0];
                    VectorGroup = strSetupParts[1];
                    RelaisConfig_PhA = strResult[2];
                    RelaisConfig_PhB = strResult[3];
                    RelaisConfig_PhC = strResult[4];
                }
            }
            else if (OnBusy != null)
            {
                OnBusy(this, EventArgs.Empty);
            }
            mblnExecuting = false;
        }

        /// <summary>
        /// Sends "?tt". The reply's first comma field is "?tt primary:secondary-vectorgroup",
        /// followed by test voltage, tap count and first tap. "?tt P:S-V,10,11,-5" gives
        /// TestVoltage "10", TapCount 11 and FirstTap -5. Parse errors and missing fields are
        /// caught, logged as a warning and raised as OnDriverError.
        /// </summary>
        public void GetActualTrafoType(ref string PrimSetup, ref string SecSetup, ref string VectorGroup, ref string TestVoltage, ref Int16 TapCount, ref Int16 FirstTap)
        {
            string strComm = string.Empty;
            string[] strResult = null;

            try
            {
                if (!mblnExecuting)
                {
                    mblnExecuting = true;
                    if (!mblnPropSimulation)
                    {
                        strComm = "?tt";
                        // When no line was read, strResult is still null and the indexing below
                        // throws into the catch block.
                        Execute(strComm, ref strResult);
                        string strTrafoSetup = strResult[0].Split(' ')[1];
                        string[] strSetupParts = strTrafoSetup.Split(':');
                        PrimSetup = strSetupParts[0];
                        strSetupParts = strSetupParts[1].Split('-');
                        SecSetup = strSetupParts[0];
                        VectorGroup = strSetupParts[1];
                        TestVoltage = strResult[1];
                        // Convert.ToInt16 accepts -32768 to 32767; other values throw
                        // OverflowException into the catch.
                        TapCount = Convert.ToInt16(strResult[2]);
                        FirstTap = Convert.ToInt16(strResult[3]);
                    }
                }
                else if (OnBusy != null)
                {
                    OnBusy(this, EventArgs.Empty);
                }
            }
            catch (Exception e)
            {
                logfile.writeWarning(this.GetType(), "GetActualRelaisConf", e.Message, e.StackTrace.ToString());
                if (OnDriverError != null)
                {
                    OnDriverError(this, new DriverErrorEventArgs(0, e.Message, "GetActualRelaisConf"));
                }
            }
            mblnExecuting = false;
        }

        /// <summary>
        /// Streams the XML text through an XmlTextReader and builds one DataRow per element named
        /// like Table.TableName. A child element's name selects the column, and its text is stored
        /// there. At the table element's end tag the row is added to Rows and, when AddTable is
        /// set, to Table.Rows. A value the column cannot take is skipped, and the field keeps its
        /// default.
        /// </summary>
        private void DataExGetRows(ref DataTable Table, ref ArrayList Rows, bool AddTable, string strXML)
        {
            string elementname = string.Empty;
            // The string's UTF-8 bytes are wrapped in a stream, and both the stream and its reader
            // are closed in finally.
            Stream sm = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(strXML));
            StreamReader sr = new StreamReader(sm, System.Text.Encoding.UTF8);
            try
            {
                XmlTextReader reader = new XmlTextReader(sr);
                // With no resolver, external DTDs and entities referenced by the XML are not
                // fetched.
                reader.XmlResolver = null;

                string columnname = string.Empty;
                DataRow row = null;
                // Reading continues while the reader is in the Initial or Interactive state, so it
                // stops at end of input or when an error leaves the reader in the Error state.
                do
                {
                    try
                    {
                        reader.Read();
                        elementname = reader.Name;

                        if (reader.NodeType == XmlNodeType.Element)
                        {
                            // Each table element starts a new row, so a row without an end tag is
                            // replaced by the next one without being added.
                            if (elementname == Table.TableName)
                            {
                                row = Table.NewRow();
                            }
                            columnname = elementname;
                        }
                        else if (reader.NodeType == XmlNodeType.EndElement)
                        {
                            // End tags clear the column, so text after a field's end tag is not
                            // stored.
                            columnname = String.Empty;
                            if (elementname == Table.TableName)
                            {
                                Rows.Add(row);
                                if (AddTable)
                                {
                                    Table.Rows.Add(row);
                                }
                            }
                        }
                        else if (reader.NodeType == XmlNodeType.Text)
                        {
                            try
                            {
                                // Text before the first table element has no row. The resulting
                                // exception is swallowed here, like a conversion failure.
                                object value = reader.ReadContentAsObject();
                                row[columnname] = value;
                            }
                            catch (Exception)
                            {
                                //  Fieldvalue
                            }
                        }
                    }
                    catch (XmlException)
                    {
                        // After an XmlException the reader tries to move to the next table
                        // element; whether reading continues then depends on the reader's state in
                        // the loop condition.
                        reader.ReadToDescendant(Table.TableName);
                    }
                } while (reader.ReadState == ReadState.Interactive || reader.ReadState == ReadState.Initial);
            }
            catch (Exception e)
            {
                logfile.writeError(this.GetType(), "DataExGetRows", e.Message, e.StackTrace.ToString());
                if (OnDriverError != null)
                {
                    OnDriverError(this, new DriverErrorEventArgs(0, e.Message, "DataExGetRows"));
                }
            }
            finally
            {
                sm.Close();
                sr.Close();
            }
        }

        /// <summary>
        /// Sends "DATAEXCHANGEGETTRAFOS &lt;source&gt;" and reads the whole XML reply as one line.
        /// The parsed rows are appended to Rows, which is how the caller receives them, and are not
        /// added to Table.
        /// </summary>
        public DataRow[] DataExGetTransformers(E_DATA_EX_SOURCE Source, DataTable Table, ArrayList Rows)
        {
            DataRow[] RowsReturn = null;
            string strData = string.Empty;
            string strComm;

            if (!mblnExecuting)
            {
                mblnExecuting = true;
                var timeout = _port.ReadTimeout;
                // ReadTimeout -1 waits without limit for the reply line, and the old value is
                // restored afterwards. The simulation flag is not consulted, so this always talks
                // to the port.
                _port.ReadTimeout = -1;
                strComm = string.Format("{0} {1}", "DATAEXCHANGEGETTRAFOS", (int)Source);
                // This overload counts toward the serial-number check and does not read a reply,
                // so Receive gets the XML line itself.
                Send(strComm, false);
                Receive(ref strData);
                _port.ReadTimeout = timeout;
                DataExGetRows(ref Table, ref Rows, false, strData);
            }
            else if (OnBusy != null)
            {
                OnBusy(this, EventArgs.Empty);
            }
            mblnExecuting = false;
            return RowsReturn;
        }

        /// <summary>
        /// Sends "DATAEXCHANGEGETDATA &lt;source&gt; &lt;guid&gt; &lt;table name&gt; *" and reads
        /// the XML reply with no timeout, adding each parsed row directly to Table. Source 1, guid
        /// 42 and table "Taps" give "DATAEXCHANGEGETDATA 1 42 Taps *".
        /// </summary>
        public DataRow[] DataExGetTable(E_DATA_EX_SOURCE Source, int TransformerGuid, DataTable Table)
        {
            DataRow[] RowsReturn = null;
            string strData = string.Empty;
            string strComm;

            if (!mblnExecuting)
            {
                mblnExecuting = true;
                var timeout = _port.ReadTimeout;
                _port.ReadTimeout = -1;
                strComm = string.Format("{0} {1} {2} {3} *", "DATAEXCHANGEGETDATA", (int)Source, TransformerGuid, Table.TableName);

                Send(strComm, false);
                Receive(ref strData);
                _port.ReadTimeout = timeout;
                // This list only collects rows for DataExGetRows; callers read the rows from
                // Table.
                ArrayList tempRows = new ArrayList();
                DataExGetRows(ref Table, ref tempRows, true, strData);
            }
            else if (OnBusy != null)
            {
                OnBusy(this, EventArgs.Empty);
            }
            mblnExecuting = false;
            return RowsReturn;
        }

        /// <summary>
        /// Sends "?DI" and returns field 1 of the reply as the record count, so "?DI,5" gives 5. It
        /// returns 0 when busy, when the reply did not match, or when a conversion fails, and 5 in
        /// simulation. The finally block releases the busy flag even on the early return.
        /// </summary>
        public int GetDatabaseRecordCount()
        {
            try
            {
                int retVal = 0;
                string[] strTrafoData = null;
                if (!mblnExecuting)
                {
                    mblnExecuting = true;
                    if (!mblnPropSimulation)
                    {
                        string[] tempArr = strTrafoData;
                        if (Execute("?DI", ref tempArr) > 0)
                        {
                            strTrafoData = tempArr;
                            retVal = Convert.ToInt32(strTrafoData[1]);
                        }
                        else
                        {
                            strTrafoData = tempArr;
                        }
                    }
                    else
                    {
                        retVal = 5;
                    }
                    return retVal;
                }
                else if (OnBusy != null)
                {
                    OnBusy(this, EventArgs.Empty);
                }
            }
            catch (Exception e)
            {
                logfile.writeError(this.GetType(), "GetDatabaseRecordCount", e.Message, e.StackTrace.ToString());
                if (OnDriverError != null)
                {
                    OnDriverError(this, new DriverErrorEventArgs(0, e.Message, "GetDatabaseRecordCount"));
                }
            }
            finally
            {
                mblnExecuting = false;
            }
            return 0;
        }

        /// <summary>
        /// Sends "?DG &lt;record&gt;". When field 1 echoes the record number, it fills the outputs
        /// from fields 2 to 5 and then reads the trailing status line. On a mismatch or failure the
        /// outputs are left unchanged. In simulation, records 5 and above are reported as deleted,
        /// records 0 and 1 as IEC, and all others as ANSI.
        /// </summary>
        public void GetDatabaseGeneralInfo(int record, ref bool deleted, ref DateTime dateTime, ref string standard)
        {
            try
            {
                string[] strTrafoData = null;
                string strComm = string.Empty;
                if (!mblnExecuting)
                {
                    mblnExecuting = true;

                    strComm = "?DG " + record;
                    if (!mblnPropSimulation)
                    {
                        string[] tempArr = strTrafoData;
                        // With blnCheckResponse set, Execute itself consumes the status line when
                        // the prefix does not match.
                        if (Execute(strComm, ref tempArr, true) > 0)
                        {
                            strTrafoData = tempArr;
                            if (Convert.ToInt32(strTrafoData[1]) == record)
                            {
                                bool isDeleted;
                                // Field 2 is parsed as "true"/"false", or as a number where
                                // nonzero means true, and deleted receives the opposite. "1" gives
                                // true, so deleted is false; "0" makes deleted true.
                                deleted = !(bool.TryParse(strTrafoData[2], out isDeleted) ? isDeleted : Convert.ToBoolean(double.Parse(strTrafoData[2])));
                                // Field 3 holds six digits read as day (positions 0–1), month
                                // (2–3) and a two-digit year (4–5), to which 2000 is added. Field
                                // 4 holds hours (0–1) and minutes (2–3), and seconds are always 0.
                                // Invalid digits or an impossible date throw into the catch.
                                DateTime tempDateTime = new DateTime(Convert.ToInt32(strTrafoData[3].Substring(4, 2)) + 2000, Convert.ToInt32(strTrafoData[3].Substring(2, 2)), Convert.ToInt32(strTrafoData[3].Substring(0, 2)), Convert.ToInt32(strTrafoData[4].Substring(0, 2)), Convert.ToInt32(strTrafoData[4].Substring(2, 2)), 0);
                                dateTime = tempDateTime;
                                // Values other than 0, 1 and 2 leave standard unchanged.
                                double standardType = double.Parse(strTrafoData[5]);

                                if (standardType == 0)
                                {
                                    standard = "IEC Standard";
                                }
                                else if (standardType == 1)
                                {
                                    standard = "ANSI Standard";
                                }
                                else if (standardType == 2)
                                {
                                    standard = "Australian Standard";
                                }
                            }
                            // Reads the status line that follows the data line, reusing strComm as
                            // the buffer.
                            Receive(ref strComm, false);
                        }
                        else
                        {
                            strTrafoData = tempArr;
                        }
                    }
                    else
                    {
                        deleted = record >= 5;
                        dateTime = DateTime.Now;
                        switch (record)
                        {
                            case 0:
                            case 1:
                                standard = "IEC Standard";
                                break;
                            default:
                                standard = "ANSI Standard";
                                break;
                        }
                    }
                    return;
                }
                else if (OnBusy != null)
                {
                    OnBusy(this, EventArgs.Empty);
                }
            }
            catch (Exception e)
            {
                logfile.writeError(this.GetType(), "GetDatabaseGeneralInfo", e.Message, e.StackTrace.ToString());
                if (OnDriverError != null)
                {
                    OnDriverError(this, new DriverErrorEventArgs(0, e.Message, "GetDatabaseGeneralInfo"));
                }
            }
            finally
            {
                mblnExecuting = false;
            }
        }

        /// <summary>
        /// Sends "CM &lt;n&gt;" with a reply check, where n is Record, negated when RefreshDatabase
        /// is set. Record 3 gives "CM 3", or "CM -3" with RefreshDatabase.
        /// </summary>
        public void RemoveDatabaseRecord(int Record, bool RefreshDatabase)
        {
            string strComm = string.Empty;

            try
            {
                if (!mblnExecuting)
                {
                    mblnExecuting = true;
                    if (!mblnPropSimulation)
                    {
                        strComm = "CM " + (Record * (RefreshDatabase ? -1 : 1));
                        Send(strComm, true);
                    }
                    return;
                }
                else if (OnBusy != null)
                {
                    OnBusy(this, EventArgs.Empty);
                }
            }
            catch (Exception e)
            {
                logfile.writeError(this.GetType(), "RemoveDatabaseRecord", e.Message, e.StackTrace.ToString());
                if (OnDriverError != null)
                {
                    OnDriverError(this, new DriverErrorEventArgs(0, e.Message, "RemoveDatabaseRecord"));
                }
            }
            finally
            {
                mblnExecuting = false;
            }
        }

        /// <summary>
        /// Sends "?DT &lt;record&gt;". When field 1 echoes the record, it splits field 2 into
        /// primary group, secondary group and vector group, reads voltage, tap count and first tap
        /// from fields 3 to 5, and takes the units from getGroupUnit. It then reads the trailing
        /// status line.
        /// </summary>
        public void GetDatabaseTrafoType(int Record, ref string PrimaryGroup, ref string PrimaryUnit, ref string SecondaryGroup, ref string SecondaryUnit, ref string VectorGroup, ref int Voltage, ref int Taps, ref int FirstTap)
        {
            string[] strTrafoData = null;
            string strComm = string.Empty;
            int afterColonPos = 0;
            int dashPos = 0;

            try
            {
                if (!mblnExecuting)
                {
                    mblnExecuting = true;
                    strComm = string.Format("{0} {1}", "?DT", Record);
                    if (!mblnPropSimulation)
                    {
                        string[] tempArr = strTrafoData;
                        if (Execute(strComm, ref tempArr, true) > 0)
                        {
                            strTrafoData = tempArr;
                            if (Convert.ToInt32(strTrafoData[1]) == Record)
                            {
                                // The type field has the form "primary:secondary-vectorgroup".
                                // afterColonPos points just past the colon.
                                afterColonPos = strTrafoData[2].IndexOf(':') + 1;
                                // Without a colon, afterColonPos is 0, so the primary group and
                                // its unit are left unchanged.
                                if (afterColonPos > 0)
                                {
                                    PrimaryGroup = strTrafoData[2].Substring(0, afterColonPos - 1).Trim();
                                    PrimaryUnit = getGroupUnit(PrimaryGroup);
                                }
                                // The dash is searched from afterColonPos + 1, and the secondary
                                // group runs from afterColonPos + 1 up to the dash, so the first
                                // character after the colon is not part of it. Without a dash, the
                                // secondary and vector groups stay unchanged.
                                dashPos = strTrafoData[2].IndexOf("-", afterColonPos + 1);
                                if (dashPos > 0)
                                {
                                    SecondaryGroup = strTrafoData[2].Substring(afterColonPos + 1, dashPos - afterColonPos - 1);
                                    SecondaryUnit = getGroupUnit(SecondaryGroup);
                                    VectorGroup = strTrafoData[2].Substring(dashPos + 1);
                                    // A vector group of 12 is reported as "?"; a non-numeric
                                    // vector group throws into the catch.
                                    if (Convert.ToInt32(VectorGroup) == 12)
                                    {
                                        VectorGroup = "?";
                                    }
                                }
                                Voltage = Convert.ToInt32(strTrafoData[3]);
                                Taps = Convert.ToInt32(strTrafoData[4]);
                                FirstTap = Convert.ToInt32(strTrafoData[5]);
                            }
                            Receive(ref strComm, false);
                        }
                        else
                        {
                            strTrafoData = tempArr;
                        }
                    }
                    else
                    {
                        // Sample records 0 to 4 have fixed groups. For other numbers the groups
                        // are not set, and the unit lookups below run on whatever the caller
                        // passed in.
                        switch (Record)
                        {
                            case 0:
                                PrimaryGroup = "S";
                                SecondaryGroup = "S";
                                VectorGroup = "0";
                                Voltage = 10;
                                Taps = 11;
                                FirstTap = -5;
                                break;
                            case 1:
                                PrimaryGroup = "Yn";
                                SecondaryGroup = "Yn";
                                VectorGroup = "0";
                                Voltage = 40;
                                Taps = 3;
                                FirstTap = -1;
                                break;
                            case 2:
                                PrimaryGroup = "Y";
                                SecondaryGroup = "Z";
                                VectorGroup = "1";
                                Voltage = 40;
                                Taps = 3;
                                FirstTap = -1;
                                break;
                            case 3:
                                PrimaryGroup = "3p";
                                SecondaryGroup = "3p";
                                VectorGroup = "0";
                                Voltage = 0;
                                Taps = 1;
                                FirstTap = 0;
                                break;
                            case 4:
                                PrimaryGroup = "C";
                                SecondaryGroup = "C";
                                VectorGroup = "0";
                                Voltage = 40;
                                Taps = 1;
                                FirstTap = 0;
                                break;
                        }

                        PrimaryUnit = getGroupUnit(PrimaryGroup);
                        SecondaryUnit = getGroupUnit(SecondaryGroup);
                    }
                    return;
                }
                else if (OnBusy != null)
                {
                    OnBusy(this, EventArgs.Empty);
                }
            }
            catch (Exception e)
            {
                logfile.writeError(this.GetType(), "GetDatabaseTrafoType", e.Message, e.StackTrace.ToString());
                if (OnDriverError != null)
                {
                    OnDriverError(this, new DriverErrorEventArgs(0, e.Message, "GetDatabaseTrafoType"));
                }
            }
            finally
            {
                mblnExecuting = false;
            }
        }

        /// <summary>
        /// Sends "CMP" with a reply check; in simulation nothing is sent.
        /// </summary>
        public void RefreshDatabase()
        {
            try
            {
                if (!mblnExecuting)
                {
                    mblnExecuting = true;
                    if (!mblnPropSimulation)
                    {
                        Send("CMP", true);
                    }
                    return;
                }
                if (OnBusy != null)
                {
                    OnBusy(this, EventArgs.Empty);
                }
            }
            catch (Exception e)
            {
                logfile.writeError(this.GetType(), "RefreshDatabase", e.Message, e.StackTrace.ToString());
                if (OnDriverError != null)
                {
                    OnDriverError(this, new DriverErrorEventArgs(0, e.Message, "RefreshDatabase"));
                }
            }
            finally
            {
                mblnExecuting = false;
            }
        }

        /// <summary>
        /// Hands the port to the FlashBootLoader instance and runs its download of fileName,
        /// forwarding progress through OnFirmwareUpdate. A user abort shows a warning and sets
        /// errorMessage. Any other exception sets errorMessage and is rethrown. The busy flag is
        /// not used here.
        /// </summary>
        public void UpdateFirmware(string fileName, out string errorMessage)
        {
            errorMessage = string.Empty;

            // The port is opened directly here, without the OpenPort handshake.
            if (!_port.IsOpen)
            {
                _port.Open();
            }

            try
            {
                FlashBootLoader downloader = FlashBootLoader.GetInstance();
                // The handler throws from inside the loader's abort event. When that event is
                // raised during Download, the exception ends the download and lands in the first
                // catch below.
                downloader.OnAbortUpdate += delegate { throw new ActionAbortedByUserException(); };
                // The loader uses the base SerialPort object for the transfer.
                downloader.CommPortInstance = SerialPort;
                // RM is sent through the normal command path before the transfer begins.
                SetRemote();
                downloader.FirmwareDownloadStatus += delegate(object sender, DownloadStatusEventArgs e)
                {
                    if (OnFirmwareUpdate != null)OnFirmwareUpdate(sender, e);
                };
                downloader.Download(fileName);
            }
            catch (ActionAbortedByUserException ex)
            {
                MessageBoxFactory.ShowWarning(MainRes.UPDATE_ABORTED_MESSAGE, MainRes.UPDATE_ABORTED_TITLE);
                errorMessage = CommonMessages.ACTION_ABORTED_BY_USER;
                logfile.writeWarning(GetType(), "UpdateFirmware", ex.Message, ex.StackTrace);
            }
            catch (Exception e)
            {
                errorMessage = e.Message;
                throw e;
            }
        }

        public void AbortFirmwareUpdate()
        {
            FlashBootLoader.GetInstance().AbortUpdate();
        }

        /// <summary>
        /// Returns "A" for group "C" in any letter case and "kV" for any other group. A null group
        /// throws inside; the exception is logged and raised as OnDriverError, and the result is
        /// then an empty string.
        /// </summary>
        private string getGroupUnit(string strGroup)
        {
            try
            {
                return strGroup.ToUpper() == "C" ? "A" : "kV";
            }
            catch (Exception e)
            {
                logfile.writeError(this.GetType(), "GetGroupUnit", e.Message, e.StackTrace.ToString());
                if (OnDriverError != null)
                {
                    OnDriverError(this, new DriverErrorEventArgs(0, e.Message, "GetGroupUnit"));
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Sends "?DA &lt;record&gt;" and reads one line holding the record number and five quoted
        /// text fields. When the number matches, it fills the outputs and then reads the trailing
        /// status line. A failed send or read returns at once with the outputs unchanged.
        /// </summary>
        public void GetDatabaseAddInfo(int Record, ref string DeviceType, ref string SerialNumber, ref string Operator, ref string Location, ref string Remarks)
        {
            try
            {
                string strData = string.Empty;
                string[] strAdditionalData = null;
                string strComm = string.Empty;
                if (!mblnExecuting)
                {
                    mblnExecuting = true;
                    strComm = string.Format("{0} {1}", "?DA", Record);
                    if (!mblnPropSimulation)
                    {
                        if (!Send(strComm, false) || !Receive(ref strData))
                            return;

                        // Fields are split at a comma followed by a double quote, so a comma
                        // inside quoted text does not split it.
                        var separator = string.Format("{0}{1}", ',', '"');

                        // Example: ?DA,3,"T1","S2","Op","Loc","R;1" splits into ?DA,3 then T1",
                        // S2", Op", Loc" and R;1".
                        var chunks = strData.Split(new[] { separator }, StringSplitOptions.None);

                        // The record number is the text after the first comma of the first chunk,
                        // "3" in the example; if it does not parse, id is 0.
                        int.TryParse(chunks[0].Split(',')[1], out var id);

                        List<string> fields = new List<string>();

                        // Chunks containing "?DA" are left out, so a text field containing that
                        // sequence would also be dropped and would shift the later fields.
                        foreach (var chunk in chunks.Where(s=> !s.Contains("?DA")))
                        {
                            // Semicolons become dots and a closing quote is removed, so R;1"
                            // becomes R.1. An empty chunk throws on the last-character check,
                            // which the catch turns into OnDriverError.
                            var field = chunk.Replace(";", ".");
                            if (field[field.Length - 1].Equals('"'))
                                field = field.Remove(field.Length - 1);
                            fields.Add(field.Trim());
                        }

                        strAdditionalData = fields.ToArray();
                        separator = null;
                        fields = null;
                        chunks = null;
                        // Five fields are expected; fewer throw IndexOutOfRangeException into the
                        // catch.
                        if (id == Record)
                        {
                            DeviceType = strAdditionalData[0];
                            SerialNumber = strAdditionalData[1];
                            Operator = strAdditionalData[2];
                            Location = strAdditionalData[3];
                            Remarks = strAdditionalData[4];
                        }
                        Receive(ref strData);
                    }
                    else
                    {
                        // Sample records 0 to 4; other numbers leave the outputs unchanged.
                        switch (Record)
                        {
                            case 0:
                                DeviceType = "L 0024";
                                SerialNumber = "PM 193-006";
                                Operator = "TSw";
                                Location = "Peldetix";
                                Remarks = "";
                                break;
                            case 1:
                                DeviceType = "TT5-AX-8";
                                SerialNumber = "PM193-001-34";
                                Operator = "FOG";
                                Location = "A-23.4";
                                Remarks = "ok";
                                break;
                            case 2:
                                DeviceType = "TT221.YZM";
                                SerialNumber = "KU132.443.554";
                                Operator = "Ffa";
                                Location = "USW 34 Nord";
                                Remarks = "";
                                break;
                            case 3:
                                DeviceType = "YZ 0";
                                SerialNumber = "TT 120.20.10";
                                Operator = "TSw";
                                Location = "RTL";
                                Remarks = "";
                                break;
                            case 4:
                                DeviceType = "CTM-200-5";
                                SerialNumber = "C21.45.22T";
                                Operator = "TSw";
                                Location = "";
                                Remarks = "";
                                break;
                        }
                    }
                    return;
                }
                else if (OnBusy != null)
                {
                    OnBusy(this, EventArgs.Empty);
                }
            }
            catch (Exception e)
            {
                logfile.writeError(this.GetType(), "GetDatabaseAddInfo", e.Message, e.StackTrace.ToString());
                if (OnDriverError != null)
                {
                    OnDriverError(this, new DriverErrorEventArgs(0, e.Message, "GetDatabaseAddInfo"));
                }
            }
            finally
            {
                mblnExecuting = false;
            }
        }

        /// <summary>
        /// These overloads fill in the remaining Send parameters. The CR terminator is always
        /// appended, and unless blnSkipSNCheck is given, the send counts toward the serial-number
        /// check.
        /// </summary>
        public bool Send(string strData, bool blnCheckResponse, bool blnRaiseEvent, bool blnSkipSNCheck)
        {
            return Send(strData, blnCheckResponse, blnRaiseEvent, blnSkipSNCheck, true);
        }

        public bool Send(string strData, bool blnCheckResponse, bool blnRaiseEvent)
        {
            return Send(strData, blnCheckResponse, blnRaiseEvent, false, true);
        }

        /// <summary>
        /// Raises OnBeforeExecute and OnAfterExecute, and reads one reply line only when
        /// blnCheckResponse is true.
        /// </summary>
        public bool Send(string strData, bool blnCheckResponse)
        {
            return Send(strData, blnCheckResponse, true, false, true);
        }

        /// <summary>
        /// No reply is read here; the caller must read it, as ExecuteArray does through
        /// ReceiveArray.
        /// </summary>
        public bool Send(string strData)
        {
            return Send(strData, false, true, false, true);
        }

        /// <summary>
        /// Raises OnTraceReceive only when Trace is on and the line is not empty. Unlike Receive,
        /// ReceiveArray reports its lines through this method.
        /// </summary>
        private void TraceReceive_Renamed(string strData)
        {
            try
            {
                if (mblnPropTrace && strData.Length > 0)
                {
                    if (OnTraceReceive != null)
                    {
                        OnTraceReceive(this, new TraceEventArgs(strData));
                    }
                }
            }
            catch (Exception e)
            {
                logfile.writeError(this.GetType(), "TraceReceive", e.Message, e.StackTrace.ToString());
                if (OnDriverError != null)
                {
                    OnDriverError(this, new DriverErrorEventArgs(0, e.Message, "TraceReceive"));
                }
            }
        }

        /// <summary>
        /// Sends "?DR &lt;record&gt;". When field 1 echoes the record, it reads the return type
        /// from field 2 and four numbers from fields 3 to 6 through CFloat, then the trailing
        /// status line. CFloat turns unparsable numbers into 0 instead of failing. In simulation,
        /// records 0 to 4 have fixed sample values.
        /// </summary>
        public void GetDatabaseRefInfo(int Record, ref REF_INFO_RETURN_TYPE ReturnType, ref float TurnRatio, ref float VoltageRatio, ref float PrimaryVoltage, ref float SecondaryVoltage)
        {
            try
            {
                string[] strData = null;
                string strComm = string.Empty;
                if (!mblnExecuting)
                {
                    mblnExecuting = true;
                    strComm = "?DR " + Record;
                    if (!mblnPropSimulation)
                    {
                        string[] tempArr = strData;
                        if (Execute(strComm, ref tempArr, true) > 0)
                        {
                            strData = tempArr;
                            if (Convert.ToInt32(strData[1]) == Record)
                            {
                                // The integer is cast to REF_INFO_RETURN_TYPE without a range
                                // check.
                                ReturnType = (REF_INFO_RETURN_TYPE)Convert.ToInt32(strData[2]);
                                TurnRatio = CFloat(strData[3]);
                                VoltageRatio = CFloat(strData[4]);
                                PrimaryVoltage = CFloat(strData[5]);
                                SecondaryVoltage = CFloat(strData[6]);
                            }
                            Receive(ref strComm, false);
                        }
                        else
                        {
                            strData = tempArr;
                        }
                    }
                    else
                    {
                        switch (Record)
                        {
                            case 0:
                                ReturnType = REF_INFO_RETURN_TYPE.RIRT_RATIO_ONLY;
                                TurnRatio = 10.0f;
                                VoltageRatio = 10.0f;
                                PrimaryVoltage = 0.0f;
                                SecondaryVoltage = 0.0f;
                                break;
                            case 1:
                                ReturnType = REF_INFO_RETURN_TYPE.RIRT_RATIO_AND_VOLTAGE;
                                TurnRatio = 1.0f;
                                VoltageRatio = 1.0f;
                                PrimaryVoltage = 1.0f;
                                SecondaryVoltage = 1.0f;
                                break;
                            case 2:
                                ReturnType = REF_INFO_RETURN_TYPE.RIRT_RATIO_AND_VOLTAGE;
                                TurnRatio = 9.89743f;
                                VoltageRatio = 17.1429f;
                                PrimaryVoltage = 120.0f;
                                SecondaryVoltage = 21.0f;
                                break;
                            case 3:
                                ReturnType = REF_INFO_RETURN_TYPE.RIRT_INVALID_NOMINAL_VALUES;
                                TurnRatio = 0.0f;
                                VoltageRatio = 0.0f;
                                PrimaryVoltage = 0.0f;
                                SecondaryVoltage = 0.0f;
                                break;
                            case 4:
                                ReturnType = REF_INFO_RETURN_TYPE.RIRT_RATIO_AND_VOLTAGE;
                                TurnRatio = 40.0f;
                                VoltageRatio = 40.0f;
                                PrimaryVoltage = 200.0f;
                                SecondaryVoltage = 5.0f;
                                break;
                        }
                    }
                    return;
                }
                else if (OnBusy != null)
                {
                    OnBusy(this, EventArgs.Empty);
                }
            }
            catch (Exception e)
            {
                logfile.writeError(this.GetType(), "GetDatabaseRefInfo", e.Message, e.StackTrace.ToString());
                if (OnDriverError != null)
                {
                    OnDriverError(this, new DriverErrorEventArgs(0, e.Message, "GetDatabaseRefInfo"));
                }
            }
            finally
            {
                mblnExecuting = false;
            }
        }

        /// <summary>
        /// Sends "?DM &lt;record&gt;" and reads a multi-line table through ExecuteArray, one line
        /// per tap. Each output array is reallocated to the line count. For a line whose record
        /// field matches, the tap is filled, and, unless column 3 contains "****", so are the
        /// ratio, phase and current of phases A to C. In simulation, records 0 to 4 have fixed
        /// sample tables, and other numbers leave the outputs unchanged.
        /// </summary>
        public void GetDatabaseTrafoData(int Record, ref int RecordCount, ref int[] Tap, ref float[] RatioA, ref float[] PhaseA, ref float[] CurrentA, ref float[] RatioB, ref float[] PhaseB, ref float[] CurrentB, ref float[] RatioC, ref float[] PhaseC, ref float[] CurrentC)
        {
            try
            {
                string[,] strData = null;
                string strComm = string.Empty;
                int rowCount = 0;
                if (!mblnExecuting)
                {
                    mblnExecuting = true;
                    strComm = "?DM " + Record;
                    if (!mblnPropSimulation)
                    {
                        // strData is indexed [column, line]: column 1 holds the record, 2 the tap,
                        // 3–5 phase A, 6–8 phase B and 9–11 phase C.
                        rowCount = ExecuteArray(strComm, out strData);
                        if (rowCount > 0)
                        {
                            Tap = new int[rowCount];
                            RatioA = new float[rowCount];
                            PhaseA = new float[rowCount];
                            CurrentA = new float[rowCount];
                            RatioB = new float[rowCount];
                            PhaseB = new float[rowCount];
                            CurrentB = new float[rowCount];
                            RatioC = new float[rowCount];
                            PhaseC = new float[rowCount];
                            CurrentC = new float[rowCount];
                            RecordCount = rowCount;
                            for (var i = 0; i <= rowCount - 1; i++)
                            {
                                // A line whose record field differs keeps tap 0 and all values 0.
                                if (Convert.ToInt32(strData[1, i]) == Record)
                                {
                                    Tap[i] = Convert.ToInt32(strData[2, i]);
                                    // "****" in the phase-A ratio column marks a line without
                                    // values; everything but the tap then stays at 0.
                                    if (strData[3, i].IndexOf("****") < 0)
                                    {
                                        RatioA[i] = CFloat(strData[3, i]);
                                        PhaseA[i] = CFloat(strData[4, i]);
                                        CurrentA[i] = CFloat(strData[5, i]);
                                        RatioB[i] = CFloat(strData[6, i]);
                                        PhaseB[i] = CFloat(strData[7, i]);
                                        CurrentB[i] = CFloat(strData[8, i]);
                                        RatioC[i] = CFloat(strData[9, i]);
                                        PhaseC[i] = CFloat(strData[10, i]);
                                        CurrentC[i] = CFloat(strData[11, i]);
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        if (Record >= 5)
                            return;
                        switch (Record)
                        {
                            case 0:
                                {
                                    RecordCount = 11;
                                    Tap = new int[RecordCount];
                                    RatioA = new float[RecordCount];
                                    PhaseA = new float[RecordCount];
                                    CurrentA = new float[RecordCount];
                                    RatioB = new float[RecordCount];
                                    PhaseB = new float[RecordCount];
                                    CurrentB = new float[RecordCount];
                                    RatioC = new float[RecordCount];
                                    PhaseC = new float[RecordCount];
                                    CurrentC = new float[RecordCount];
                                    Tap[0] = -5;
                                    RatioA[0] = 9.9514f;
                                    PhaseA[0] = -0.0292503f;
                                    CurrentA[0] = 0.175f;
                                    RatioB[0] = 0.0f;
                                    PhaseB[0] = 0.0f;
                                    CurrentB[0] = 0.0f;
                                    RatioC[0] = 0.0f;
                                    PhaseC[0] = 0.0f;
                                    CurrentC[0] = 0.0f;
                                    Tap[1] = -4;
                                    RatioA[1] = 9.96134f;
                                    PhaseA[1] = -0.0270003f;
                                    CurrentA[1] = 0.1875f;
                                    RatioB[1] = 0.0f;
                                    PhaseB[1] = 0.0f;
                                    CurrentB[1] = 0.0f;
                                    RatioC[1] = 0.0f;
                                    PhaseC[1] = 0.0f;
                                    CurrentC[1] = 0.0f;
                                    Tap[2] = -3;
                                    RatioA[2] = 9.97153f;
                                    PhaseA[2] = -0.0292503f;
                                    CurrentA[2] = 0.225f;
                                    RatioB[2] = 0.0f;
                                    PhaseB[2] = 0.0f;
                                    CurrentB[2] = 0.0f;
                                    RatioC[2] = 0.0f;
                                    PhaseC[2] = 0.0f;
                                    CurrentC[2] = 0.0f;
                                    Tap[3] = -2;
                                    RatioA[3] = 9.98148f;
                                    PhaseA[3] = -0.0292503f;
                                    CurrentA[3] = 0.175f;
                                    RatioB[3] = 0.0f;
                                    PhaseB[3] = 0.0f;
                                    CurrentB[3] = 0.0f;
                                    RatioC[3] = 0.0f;
                                    PhaseC[3] = 0.0f;
                                    CurrentC[3] = 0.0f;
                                    Tap[4] = -1;
                                    RatioA[4] = 9.99135f;
                                    PhaseA[4] = -0.0292503f;
                                    CurrentA[4] = 0.1875f;
                                    RatioB[4] = 0.0f;
                                    PhaseB[4] = 0.0f;
                                    CurrentB[4] = 0.0f;
                                    RatioC[4] = 0.0f;
                                    PhaseC[4] = 0.0f;
                                    CurrentC[4] = 0.0f;
                                    Tap[5] = 0;
                                    RatioA[5] = 10.01f;
                                    PhaseA[5] = -0.0180002f;
                                    CurrentA[5] = 0.2375f;
                                    RatioB[5] = 0.0f;
                                    PhaseB[5] = 0.0f;
                                    CurrentB[5] = 0.0f;
                                    RatioC[5] = 0.0f;
                                    PhaseC[5] = 0.0f;
                                    CurrentC[5] = 0.0f;
                                    Tap[6] = 1;
                                    RatioA[6] = 10.0149f;
                                    PhaseA[6] = -0.0135001f;
                                    CurrentA[6] = 0.175f;
                                    RatioB[6] = 0.0f;
                                    PhaseB[6] = 0.0f;
                                    CurrentB[6] = 0.0f;
                                    RatioC[6] = 0.0f;
                                    PhaseC[6] = 0.0f;
                                    CurrentC[6] = 0.0f;
                                    Tap[7] = 2;
                                    RatioA[7] = 10.0264f;
                                    PhaseA[7] = -0.0112501f;
                                    CurrentA[7] = 0.20625f;
                                    RatioB[7] = 0.0f;
                                    PhaseB[7] = 0.0f;
                                    CurrentB[7] = 0.0f;
                                    RatioC[7] = 0.0f;
                                    PhaseC[7] = 0.0f;
                                    CurrentC[7] = 0.0f;
                                    Tap[8] = 3;
                                    RatioA[8] = 10.0337f;
                                    PhaseA[8] = -0.0157502f;
                                    CurrentA[8] = 0.1625f;
                                    RatioB[8] = 0.0f;
                                    PhaseB[8] = 0.0f;
                                    CurrentB[8] = 0.0f;
                                    RatioC[8] = 0.0f;
                                    PhaseC[8] = 0.0f;
                                    CurrentC[8] = 0.0f;
                                    Tap[9] = 4;
                                    RatioA[9] = 10.0441f;
                                    PhaseA[9] = -0.0135001f;
                                    CurrentA[9] = 0.2f;
                                    RatioB[9] = 0.0f;
                                    PhaseB[9] = 0.0f;
                                    CurrentB[9] = 0.0f;
                                    RatioC[9] = 0.0f;
                                    PhaseC[9] = 0.0f;
                                    CurrentC[9] = 0.0f;
                                    Tap[10] = 5;
                                    RatioA[10] = 10.0542f;
                                    PhaseA[10] = -0.0135001f;
                                    CurrentA[10] = 0.2f;
                                    RatioB[10] = 0.0f;
                                    PhaseB[10] = 0.0f;
                                    CurrentB[10] = 0.0f;
                                    RatioC[10] = 0.0f;
                                    PhaseC[10] = 0.0f;
                                    CurrentC[10] = 0.0f;
                                    break;
                                }
                            case 1:
                                {
                                    RecordCount = 3;
                                    Tap = new int[RecordCount];
                                    RatioA = new float[RecordCount];
                                    PhaseA = new float[RecordCount];
                                    CurrentA = new float[RecordCount];
                                    RatioB = new float[RecordCount];
                                    PhaseB = new float[RecordCount];
                                    CurrentB = new float[RecordCount];
                                    RatioC = new float[RecordCount];
                                    PhaseC = new float[RecordCount];
                                    CurrentC = new float[RecordCount];
                                    Tap[0] = -1;
                                    RatioA[0] = 0.999978f;
                                    PhaseA[0] = 0.0f;
                                    CurrentA[0] = 0.325f;
                                    RatioB[0] = 0.99997f;
                                    PhaseB[0] = -0.00225f;
                                    CurrentB[0] = 0.325f;
                                    RatioC[0] = 0.999965f;
                                    PhaseC[0] = -0.00225f;
                                    CurrentC[0] = 0.325f;
                                    Tap[1] = 0;
                                    RatioA[1] = 1.00002f;
                                    PhaseA[1] = -0.00225f;
                                    CurrentA[1] = 0.3375f;
                                    RatioB[1] = 1.00002f;
                                    PhaseB[1] = -0.00225f;
                                    CurrentB[1] = 0.3375f;
                                    RatioC[1] = 1.00003f;
                                    PhaseC[1] = -0.00225f;
                                    CurrentC[1] = 0.3375f;
                                    Tap[2] = 1;
                                    RatioA[2] = 1.00003f;
                                    PhaseA[2] = -0.00225f;
                                    CurrentA[2] = 0.3375f;
                                    RatioB[2] = 1.00002f;
                                    PhaseB[2] = -0.00225f;
                                    CurrentB[2] = 0.3375f;
                                    RatioC[2] = 1.00003f;
                                    PhaseC[2] = -0.0045f;
                                    CurrentC[2] = 0.3375f;
                                    break;
                                }
                            case 2:
                                {
                                    RecordCount = 3;
                                    Tap = new int[RecordCount];
                                    RatioA = new float[RecordCount];
                                    PhaseA = new float[RecordCount];
                                    CurrentA = new float[RecordCount];
                                    RatioB = new float[RecordCount];
                                    PhaseB = new float[RecordCount];
                                    CurrentB = new float[RecordCount];
                                    RatioC = new float[RecordCount];
                                    PhaseC = new float[RecordCount];
                                    CurrentC = new float[RecordCount];
                                    Tap[0] = -1;
                                    RatioA[0] = 9.604576f;
                                    PhaseA[0] = 0.0495005f;
                                    CurrentA[0] = 1.98125f;
                                    RatioB[0] = 9.601728f;
                                    PhaseB[0] = 0.0360004f;
                                    CurrentB[0] = 1.49375f;
                                    RatioC[0] = 9.604064f;
                                    PhaseC[0] = 0.0427504f;
                                    CurrentC[0] = 1.875f;
                                    Tap[1] = 0;
                                    RatioA[1] = 9.907904f;
                                    PhaseA[1] = 0.0427504f;
                                    CurrentA[1] = 1.925f;
                                    RatioB[1] = 9.904736f;
                                    PhaseB[1] = 0.0270003f;
                                    CurrentB[1] = 1.38125f;
                                    RatioC[1] = 9.907425f;
                                    PhaseC[1] = 0.0337503f;
                                    CurrentC[1] = 1.75625f;
                                    Tap[2] = 1;
                                    RatioA[2] = 10.207599f;
                                    PhaseA[2] = 0.0337503f;
                                    CurrentA[2] = 1.775f;
                                    RatioB[2] = 10.204607f;
                                    PhaseB[2] = 0.0292503f;
                                    CurrentB[2] = 1.35f;
                                    RatioC[2] = 10.207123f;
                                    PhaseC[2] = 0.0360004f;
                                    CurrentC[2] = 1.6875f;
                                    break;
                                }
                            case 3:
                                {
                                    RecordCount = 1;
                                    Tap = new int[RecordCount];
                                    RatioA = new float[RecordCount];
                                    PhaseA = new float[RecordCount];
                                    CurrentA = new float[RecordCount];
                                    RatioB = new float[RecordCount];
                                    PhaseB = new float[RecordCount];
                                    CurrentB = new float[RecordCount];
                                    RatioC = new float[RecordCount];
                                    PhaseC = new float[RecordCount];
                                    CurrentC = new float[RecordCount];
                                    Tap[0] = 0;
                                    RatioA[0] = 4.53706f;
                                    PhaseA[0] = 18.9812f;
                                    CurrentA[0] = -0.0124998f;
                                    RatioB[0] = 4.53367f;
                                    PhaseB[0] = 18.9812f;
                                    CurrentB[0] = -0.0124998f;
                                    RatioC[0] = 4.53222f;
                                    PhaseC[0] = 19.0037f;
                                    CurrentC[0] = -0.0124998f;
                                    break;
                                }
                            case 4:
                                {
                                    RecordCount = 1;
                                    Tap = new int[RecordCount];
                                    RatioA = new float[RecordCount];
                                    PhaseA = new float[RecordCount];
                                    CurrentA = new float[RecordCount];
                                    RatioB = new float[RecordCount];
                                    PhaseB = new float[RecordCount];
                                    CurrentB = new float[RecordCount];
                                    RatioC = new float[RecordCount];
                                    PhaseC = new float[RecordCount];
                                    CurrentC = new float[RecordCount];
                                    Tap[0] = 0;
                                    RatioA[0] = 39.99472f;
                                    PhaseA[0] = 0.0045f;
                                    CurrentA[0] = 0.0250001f;
                                    RatioB[0] = 0.0f;
                                    PhaseB[0] = 0.0f;
                                    CurrentB[0] = 0.0f;
                                    RatioC[0] = 0.0f;
                                    PhaseC[0] = 0.0f;
                                    CurrentC[0] = 0.0f;
                                    break;
                                }
                        }
                    }
                    return;
                }
                else if (OnBusy != null)
                {
                    OnBusy(this, EventArgs.Empty);
                }
            }
            catch (Exception e)
            {
                logfile.writeError(this.GetType(), "GetDatabaseTrafoData", e.Message, e.StackTrace.ToString());
                if (OnDriverError != null)
                {
                    OnDriverError(this, new DriverErrorEventArgs(0, e.Message, "GetDatabaseTrafoData"));
                }
            }
            finally
            {
                mblnExecuting = false;
            }
        }

        /// <summary>
        /// Sends a command, then uses ReceiveArray to collect the data lines that follow until a
        /// status line, and splits them on commas into astrData[column, line]. The first line sets
        /// the column count. Returns the number of lines, or 0 on failure. A later line with more
        /// fields than the first throws into the catch, and 0 is returned.
        /// </summary>
        private int ExecuteArray(string strCommand, out string[,] astrData)
        {
            int rowCount = 0;
            astrData = null;
            try
            {
                string[] strLines = null;
                string[] strFields = null;
                string strCommandPrefix = string.Empty;
                int afterSpacePos = 0;
                int iRow = 0;
                afterSpacePos = strCommand.IndexOf(' ') + 1;
                if (afterSpacePos > 0)
                {
                    strCommandPrefix = strCommand.Substring(0, afterSpacePos - 1);
                }
                // Send does not read a reply, so the data lines are left for ReceiveArray.
                if (Send(strCommand))
                {
                    string[] tempArr = strLines;
                    if (ReceiveArray(ref tempArr))
                    {
                        strLines = tempArr;
                        if (GetArrayDims(strLines) > 0)
                        {
                            // Example: three lines of twelve fields each give a [12, 3] array and
                            // a return value of 3.
                            astrData = new string[strLines[0].Split(',').Length, strLines.Length];
                            for (iRow = 0; iRow < strLines.Length; iRow++)
                            {
                                strFields = strLines[iRow].Split(',');
                                for (var i = 0; i < strFields.Length; i++)
                                {
                                    astrData[i, iRow] = strFields[i];
                                }
                            }
                            rowCount = iRow;
                        }
                    }
                    else
                    {
                        strLines = tempArr;
                    }
                }
            }
            catch (Exception e)
            {
                logfile.writeError(this.GetType(), "ExecuteArray", e.Message, e.StackTrace.ToString());
                if (OnDriverError != null)
                {
                    OnDriverError(this, new DriverErrorEventArgs(0, e.Message, "ExecuteArray"));
                }
            }
            return rowCount;
        }

        private void resize2DStringArray(ref string[,] arr, int columnes, int rows)
        {
            string[,] arrIntern = new string[columnes, rows];
            Array.Copy(arr, arrIntern, arr.LongLength);
            arr = arrIntern;
        }

        /// <summary>
        /// Grows arr to size, keeping its elements. size must be at least arr.Length, and arr must
        /// not be null.
        /// </summary>
        private void resizeArray(ref string[] arr, int size)
        {
            string[] arrIntern = new string[size];
            Array.Copy(arr, arrIntern, arr.Length);
            arr = arrIntern;
        }

        /// <summary>
        /// Reads lines until one starts with '*' or an empty line is read, appending every other
        /// line to astrData, which grows by one slot per line. Success means at least one data line
        /// arrived. The status line's code, or RSP_TIMEOUT when reading stopped on an empty line,
        /// goes to menmResponseCode and OnAfterExecute. Unlike Receive, a read timeout here throws,
        /// and the catch logs it and raises OnDriverError. The method then returns false, and lines
        /// already read stay in astrData.
        /// </summary>
        private bool ReceiveArray(ref string[] astrData)
        {
            bool enmSuccess = false;
            try
            {
                bool blnSuccess = false;
                string strReceived = string.Empty;
                int count = 0;

                strReceived = _port.ReadLine().Trim();
                TraceReceive_Renamed(strReceived);

                while (!strReceived.StartsWith("*") && strReceived != string.Empty)
                {
                    if (astrData == null)
                    {
                        astrData = new string[count + 1];
                    }
                    else
                    {
                        resizeArray(ref astrData, count + 1);
                    }
                    astrData[count] = strReceived;
                    count++;
                    strReceived = _port.ReadLine().Trim();
                    TraceReceive_Renamed(strReceived);
                }

                // A status line right after the command, with no data lines before it, counts as a
                // failure even if its code is RSP_OK.
                blnSuccess = count > 0;

                mblnSuccess = blnSuccess;
                if (strReceived.Length > 0)
                {
                    menmResponseCode = GetResponseCode(strReceived);
                    if (OnAfterExecute != null)
                    {
                        OnAfterExecute(this, new AfterExecuteEventArgs<RESPONSE>(blnSuccess, menmResponseCode));
                    }
                }
                else
                {
                    menmResponseCode = RESPONSE.RSP_TIMEOUT;
                    if (OnAfterExecute != null)
                    {
                        OnAfterExecute(this, new AfterExecuteEventArgs<RESPONSE>(blnSuccess, menmResponseCode));
                    }
                }

                if (!blnSuccess && !mblnIgnoreCommunicationError && OnCommunicationError != null)
                {
                    OnCommunicationError(this, EventArgs.Empty);
                }


                enmSuccess = blnSuccess;
            }
            catch (Exception e)
            {
                logfile.writeError(this.GetType(), "ReceiveArray", e.Message, e.StackTrace.ToString());
                if (OnDriverError != null)
                {
                    OnDriverError(this, new DriverErrorEventArgs(0, e.Message, "ReceiveArray"));
                }
            }
            return enmSuccess;
        }

        /// <summary>
        /// Returns the element count when args is a string array, and 0 for anything else,
        /// including null, since a null reference is not a string[].
        /// </summary>
        private int GetArrayDims(object args)
        {
            try
            {
                if (!(args is string[]))
                {
                    return 0;
                }
                else
                {
                    var values = (string[])args;
                    return values.Length;
                }
            }
            catch (Exception e)
            {
                logfile.writeError(this.GetType(), "GetArryDims", e.Message, e.StackTrace.ToString());
                return 0;
                //  Keinerlei Werte vorhanden.
            }
        }

        /// <summary>
        /// Sets 19200 baud, 8 data bits, one stop bit, no parity and no handshake through the base
        /// object. It then sets on _port the buffer sizes, a 1000 ms write timeout, a 2000 ms read
        /// timeout and a CR line end. The CR NewLine is what lets ReadLine split replies, and the
        /// read timeout bounds every plain reply read unless a command changes it temporarily.
        /// </summary>
        protected override void ConfigureSerialPort(Serial port)
        {
            port.SetPortSettings(19200, 8, StopBits.One, Parity.None, Handshake.None);

            _port.WriteBufferSize = 512;
            _port.ReadBufferSize = 10240;
            _port.WriteTimeout = 1000;
            _port.ReadTimeout = 2000;
            _port.NewLine = "\r";
        }

        /// <summary>
        /// Only the serial connection is supported; the USB configuration path always throws
        /// NotSupportedException.
        /// </summary>
        protected override void ConfigureUsbPort(out string firmwareAssembly, out int tcpPort, out int timeoutSecons)
        {
            throw new NotSupportedException("USB not supported");
        }

        /// <summary>
        /// Sends the five texts as "SA0" to "SA4", each followed by the text in double quotes. The
        /// first four read a reply. The last is sent without reading one, and the next command's
        /// DiscardInBuffer drops its reply. In simulation nothing is sent.
        /// </summary>
        public void SetAddInfo(string TrafoType, string SerialNumber, string Operator, string Location, string Remarks)
        {
            string strComm = string.Empty;

            try
            {
                if (!mblnExecuting)
                {
                    mblnExecuting = true;
                    if (!mblnPropSimulation)
                    {
                        strComm = "SA0 \"" + TrafoType + "\"";
                        Send(strComm, true);
                        strComm = "SA1 \"" + SerialNumber + "\"";
                        Send(strComm, true);
                        strComm = "SA2 \"" + Operator + "\"";
                        Send(strComm, true);
                        strComm = "SA3 \"" + Location + "\"";
                        Send(strComm, true);
                        strComm = "SA4 \"" + Remarks + "\"";
                        Send(strComm);
                    }
                    return;
                }
                else if (OnBusy != null)
                {
                    OnBusy(this, EventArgs.Empty);
                }
            }
            catch (Exception e)
            {
                logfile.writeError(this.GetType(), "SetRemote", e.Message, e.StackTrace.ToString());
                if (OnDriverError != null)
                {
                    OnDriverError(this, new DriverErrorEventArgs(0, e.Message, "SetRemote"));
                }
            }
            finally
            {
                mblnExecuting = false;
            }
        }

        /// <summary>
        /// Sends "sr 2,&lt;Vh&gt;,&lt;Vx&gt;" with a reply check, so Vh 120.5 and Vx 21 give "sr
        /// 2,120.5,21". The ref parameters are only read, never changed.
        /// </summary>
        public void SetReferenceRefVoltages(ref double Vh, ref double Vx)
        {
            string strComm = string.Empty;

            try
            {
                if (!mblnExecuting)
                {
                    mblnExecuting = true;
                    if (!mblnPropSimulation)
                    {
                        // The voltages use the invariant number format when concatenated.
                        strComm = "sr 2," + Vh.ToString(CultureInfo.InvariantCulture) + "," + Vx.ToString(CultureInfo.InvariantCulture);
                        Send(strComm, true);
                    }
                    return;
                }
                else if (OnBusy != null)
                {
                    OnBusy(this, EventArgs.Empty);
                }
            }
            catch (Exception e)
            {
                logfile.writeError(this.GetType(), "SetReferenceRefVoltages", e.Message, e.StackTrace.ToString());
                if (OnDriverError != null)
                {
                    OnDriverError(this, new DriverErrorEventArgs(0, e.Message, "SetReferenceRefVoltages"));
                }
            }
            finally
            {
                mblnExecuting = false;
            }
        }

        /// <summary>
        /// Sends "sm -1" with a reply check; in simulation nothing is sent.
        /// </summary>
        public void StoreDataSet()
        {
            string strComm = string.Empty;

            try
            {
                if (!mblnExecuting)
                {
                    mblnExecuting = true;
                    if (!mblnPropSimulation)
                    {
                        strComm = "sm -1";
                        Send(strComm, true);
                    }
                    return;
                }
                else if (OnBusy != null)
                {
                    OnBusy(this, EventArgs.Empty);
                }
            }
            catch (Exception e)
            {
                logfile.writeError(this.GetType(), "StoreDataSet", e.Message, e.StackTrace.ToString());
                if (OnDriverError != null)
                {
                    OnDriverError(this, new DriverErrorEventArgs(0, e.Message, "StoreDataSet"));
                }
            }
            finally
            {
                mblnExecuting = false;
            }
        }

        /// <summary>
        /// Runs the same exchange as GetDatabaseRefInfo and also reads optional fields 7 to 12.
        /// These hold the tap-changer side, reference tap, first tap step, second-step tap limits
        /// and second tap step. Each optional field is read only when the reply has at least one
        /// more field after it.
        /// </summary>
        public void GetDatabaseRefInfo2(int Record, ref REF_INFO_RETURN_TYPE ReturnType, ref float TurnRatio, ref float VoltageRatio, ref float PrimaryVoltage, ref float SecondaryVoltage, ref TAP_CHANGER_SIDE TapChangerSide, ref Int16 RefTap, ref float TapStep1, ref Int16 RefTapStep2LowerLimit, ref Int16 RefTapStep2UpperLimit, ref float TapStep2)
        {
            try
            {
                string[] strData = null;
                string strComm = string.Empty;
                int nUpper = 0;
                if (!mblnExecuting)
                {
                    mblnExecuting = true;
                    strComm = "?DR " + Record;
                    if (!mblnPropSimulation)
                    {
                        string[] tempArr = strData;
                        if (Execute(strComm, ref tempArr, true) > 0)
                        {
                            strData = tempArr;
                            if (Convert.ToInt32(strData[1]) == Record)
                            {
                                // nUpper is the highest field index. A reply of 11 fields has
                                // nUpper 10, so fields 7, 8 and 9 are read, and the outputs for
                                // fields 10 to 12 keep their values.
                                nUpper = strData.GetUpperBound(0);
                                ReturnType = (REF_INFO_RETURN_TYPE)Convert.ToInt32(strData[2]);
                                TurnRatio = CFloat(strData[3]);
                                VoltageRatio = CFloat(strData[4]);
                                PrimaryVoltage = CFloat(strData[5]);
                                SecondaryVoltage = CFloat(strData[6]);
                                if (nUpper > 7)
                                {
                                    // The side is parsed with CFloat first, so "1.0" is accepted;
                                    // Convert.ToInt32 then rounds it to the nearest integer.
                                    TapChangerSide = (TAP_CHANGER_SIDE)Convert.ToInt32(CFloat(strData[7]));
                                }
                                if (nUpper > 8)
                                {
                                    // The (Int16) cast of the Convert.ToInt32 result is unchecked,
                                    // so values outside the Int16 range wrap around without an
                                    // error.
                                    RefTap = (Int16)Convert.ToInt32(strData[8]);
                                }
                                if (nUpper > 9)
                                {
                                    TapStep1 = CFloat(strData[9]);
                                }
                                if (nUpper > 10)
                                {
                                    RefTapStep2LowerLimit = (Int16)Convert.ToInt32(strData[10]);
                                }
                                if (nUpper > 11)
                                {
                                    RefTapStep2UpperLimit = (Int16)Convert.ToInt32(strData[11]);
                                }
                                if (nUpper > 12)
                                {
                                    TapStep2 = CFloat(strData[12]);
                                }
                            }
                            Receive(ref strComm, false);
                        }
                        else
                        {
                            strData = tempArr;
                        }
                    }
                    else
                    {
                        // In simulation, the second-step limits are zeroed for every record,
                        // including records outside 0 to 4, which otherwise leave the outputs
                        // unchanged.
                        RefTapStep2LowerLimit = 0;
                        RefTapStep2UpperLimit = 0;
                        switch (Record)
                        {
                            case 0:
                                ReturnType = REF_INFO_RETURN_TYPE.RIRT_RATIO_ONLY;
                                TurnRatio = 10.0f;
                                VoltageRatio = 10.0f;
                                PrimaryVoltage = 0.0f;
                                SecondaryVoltage = 0.0f;
                                TapChangerSide = TAP_CHANGER_SIDE.TCS_PRIMARY;
                                RefTap = 0;
                                TapStep1 = 0.001f;
                                TapStep2 = 0.0f;
                                break;
                            case 1:
                                ReturnType = REF_INFO_RETURN_TYPE.RIRT_RATIO_AND_VOLTAGE;
                                TurnRatio = 1.0f;
                                VoltageRatio = 1.0f;
                                PrimaryVoltage = 1.0f;
                                SecondaryVoltage = 1.0f;
                                TapChangerSide = TAP_CHANGER_SIDE.TCS_PRIMARY;
                                RefTap = 0;
                                TapStep1 = 0.0f;
                                TapStep2 = 0.0f;
                                break;
                            case 2:
                                ReturnType = REF_INFO_RETURN_TYPE.RIRT_RATIO_AND_VOLTAGE;
                                TurnRatio = 9.89743f;
                                VoltageRatio = 17.1429f;
                                PrimaryVoltage = 120.0f;
                                SecondaryVoltage = 21.0f;
                                TapChangerSide = TAP_CHANGER_SIDE.TCS_PRIMARY;
                                RefTap = 0;
                                TapStep1 = 0.03f;
                                TapStep2 = 0.0f;
                                break;
                            case 3:
                                ReturnType = REF_INFO_RETURN_TYPE.RIRT_INVALID_NOMINAL_VALUES;
                                TurnRatio = 0.0f;
                                VoltageRatio = 0.0f;
                                PrimaryVoltage = 0.0f;
                                SecondaryVoltage = 0.0f;
                                TapChangerSide = TAP_CHANGER_SIDE.TCS_PRIMARY;
                                RefTap = 0;
                                TapStep1 = 0.0f;
                                TapStep2 = 0.0f;
                                break;
                            case 4:
                                ReturnType = REF_INFO_RETURN_TYPE.RIRT_RATIO_AND_VOLTAGE;
                                TurnRatio = 40.0f;
                                VoltageRatio = 40.0f;
                                PrimaryVoltage = 200.0f;
                                SecondaryVoltage = 5.0f;
                                TapChangerSide = TAP_CHANGER_SIDE.TCS_PRIMARY;
                                RefTap = 0;
                                TapStep1 = 0.0f;
                                TapStep2 = 0.0f;
                                break;
                        }
                    }
                    return;
                }
                else if (OnBusy != null)
                {
                    OnBusy(this, EventArgs.Empty);
                }
            }
            catch (Exception e)
            {
                logfile.writeError(this.GetType(), "GetDatabaseRefInfo", e.Message, e.StackTrace.ToString());
                if (OnDriverError != null)
                {
                    OnDriverError(this, new DriverErrorEventArgs(0, e.Message, "GetDatabaseRefInfo"));
                }
            }
            finally
            {
                mblnExecuting = false;
            }
        }

        /// <summary>
        /// Sends "?DB &lt;record&gt;". When field 1 echoes the record, it takes the three phase
        /// relay configurations from fields 2 to 4 and the winding system from field 5, then reads
        /// the trailing status line. In simulation, records 0 to 4 have fixed sample
        /// configurations.
        /// </summary>
        public void GetDatabaseTrafoRelaisConfig(int Record, ref string RelaisConfig_PhA, ref string RelaisConfig_PhB, ref string RelaisConfig_PhC, ref Int16 WindingSystem)
        {
            try
            {
                string[] strData = null;
                string strComm = string.Empty;
                if (!mblnExecuting)
                {
                    mblnExecuting = true;
                    strComm = "?DB " + Record;
                    if (!mblnPropSimulation)
                    {
                        string[] tempArr = strData;
                        if (Execute(strComm, ref tempArr, true) > 0)
                        {
                            strData = tempArr;
                            RelaisConfig_PhA = strData[1];
                            if (Convert.ToInt32(strData[1]) == Record)
                            {
                                RelaisConfig_PhA = strData[2];
                                RelaisConfig_PhB = strData[3];
                                RelaisConfig_PhC = strData[4];
                                WindingSystem = (Int16)Convert.ToInt32(strData[5]);
                            }
                            Receive(ref strComm, false);
                        }
                        else
                        {
                            strData = tempArr;
                        }
                    }
                    else
                    {
                        switch (Record)
                        {
                            case 0:
                                RelaisConfig_PhA = "H1-H2:X1-X0";
                                RelaisConfig_PhB = "-:-";
                                RelaisConfig_PhC = "-:-";
                                WindingSystem = 0;
                                break;
                            case 1:
                                RelaisConfig_PhA = "H1-H0:X1-X0";
                                RelaisConfig_PhB = "H2-H0:X2-X0";
                                RelaisConfig_PhC = "H3-H0:X3-X0";
                                WindingSystem = 0;
                                break;
                            case 2:
                                RelaisConfig_PhA = "H1-H2H3:X1-X2X0";
                                RelaisConfig_PhB = "H2-H3H1:X2-X3X0";
                                RelaisConfig_PhC = "H3-H1H2:X3-X1X0";
                                WindingSystem = 0;
                                break;
                            case 3:
                                RelaisConfig_PhA = "H1-H0:X1-X3";
                                RelaisConfig_PhB = "H2-H0:X2-X1";
                                RelaisConfig_PhC = "H3-H0:X3-X2";
                                WindingSystem = 0;
                                break;
                            case 4:
                                RelaisConfig_PhA = "H1:H0";
                                RelaisConfig_PhB = "-:-";
                                RelaisConfig_PhC = "-:-";
                                WindingSystem = 0;
                                break;
                        }
                    }
                    return;
                }
                if (OnBusy != null)
                {
                    OnBusy(this, EventArgs.Empty);
                }
            }
            catch (Exception e)
            {
                logfile.writeError(this.GetType(), "GetDatabaseTrafoType", e.Message, e.StackTrace.ToString());
                if (OnDriverError != null)
                {
                    OnDriverError(this, new DriverErrorEventArgs(0, e.Message, "GetDatabaseTrafoType"));
                }
            }
            finally
            {
                mblnExecuting = false;
            }
        }

        /// <summary>
        /// Sends "?DN &lt;record&gt;" and reads one line per tap through ExecuteArray. Column 2
        /// holds the tap, 3 the primary voltage, 4 the secondary voltage and 5 the nominal turn
        /// ratio. The nominal voltage ratio is primary over secondary voltage, so 120 and 21 give
        /// about 5.714; with a secondary voltage of 0 it stays 0. Lines whose record field does not
        /// match stay at zero.
        /// </summary>
        public void GetDatabaseTrafoNominalDataTapChanger(int Record, ref int RecordCount, ref int[] Tap, ref float[] PrimVolt, ref float[] SecVolt, ref float[] NomTurnRatio, ref float[] NomVoltRatio)
        {
            try
            {
                string[,] strData = null;
                string strComm = string.Empty;
                int rowCount = 0;
                if (!mblnExecuting)
                {
                    mblnExecuting = true;
                    strComm = "?DN " + Record;
                    if (!mblnPropSimulation)
                    {
                        rowCount = ExecuteArray(strComm, out strData);
                        if (rowCount > 0)
                        {
                            Tap = new int[rowCount];
                            PrimVolt = new float[rowCount];
                            SecVolt = new float[rowCount];
                            NomTurnRatio = new float[rowCount];
                            NomVoltRatio = new float[rowCount];
                            RecordCount = rowCount;
                            for (var i = 0; i <= rowCount - 1; i++)
                            {
                                if (Convert.ToInt32(strData[1, i]) == Record)
                                {
                                    Tap[i] = Convert.ToInt32(strData[2, i]);
                                    PrimVolt[i] = CFloat(strData[3, i]);
                                    SecVolt[i] = CFloat(strData[4, i]);
                                    NomTurnRatio[i] = CFloat(strData[5, i]);
                                    if (SecVolt[i] != 0.0f)
                                    {
                                        NomVoltRatio[i] = PrimVolt[i] / SecVolt[i];
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        if (Record >= 5)
                            return;
                        switch (Record)
                        {
                            case 0:
                                {
                                    RecordCount = 11;
                                    Tap = new int[RecordCount];
                                    PrimVolt = new float[RecordCount];
                                    SecVolt = new float[RecordCount];
                                    NomTurnRatio = new float[RecordCount];
                                    NomVoltRatio = new float[RecordCount];
                                    for (var i = 0; i <= RecordCount - 1; i++)
                                    {
                                        Tap[i] = i - 5;
                                        PrimVolt[i] = 0.0f;
                                        SecVolt[i] = 0.0f;
                                        // Sample record 0 has taps -5 to 5 with a ratio of 10
                                        // minus tap × 0.001, so tap -5 gives 10.005.
                                        NomTurnRatio[i] = (float)(10 - Tap[i] * 1.0E-03);
                                        NomVoltRatio[i] = NomTurnRatio[i];
                                    }
                                    break;
                                }
                            case 1:
                                {
                                    RecordCount = 3;
                                    Tap = new int[RecordCount];
                                    PrimVolt = new float[RecordCount];
                                    SecVolt = new float[RecordCount];
                                    NomTurnRatio = new float[RecordCount];
                                    NomVoltRatio = new float[RecordCount];
                                    for (var i = 0; i <= RecordCount - 1; i++)
                                    {
                                        Tap[i] = i - 1;
                                        PrimVolt[i] = 1.0f;
                                        SecVolt[i] = 1.0f;
                                        NomTurnRatio[i] = (float)(1 - Tap[i] * 1.0E-03);
                                        NomVoltRatio[i] = NomTurnRatio[i];
                                    }
                                    break;
                                }
                            case 2:
                                {
                                    RecordCount = 3;
                                    Tap = new int[RecordCount];
                                    PrimVolt = new float[RecordCount];
                                    SecVolt = new float[RecordCount];
                                    NomTurnRatio = new float[RecordCount];
                                    NomVoltRatio = new float[RecordCount];
                                    for (var i = 0; i <= RecordCount - 1; i++)
                                    {
                                        Tap[i] = i - 1;
                                        PrimVolt[i] = 120.0f;
                                        // Sample record 2 shifts the secondary voltage by 0.03 per
                                        // tap: tap -1 gives 20.97 and a ratio of 120 / 20.97 ≈
                                        // 5.722.
                                        SecVolt[i] = (float)(21.0 + Tap[i] * 0.03);
                                        NomTurnRatio[i] = PrimVolt[i] / SecVolt[i];
                                        NomVoltRatio[i] = NomTurnRatio[i];
                                    }
                                    break;
                                }
                            case 3:
                                {
                                    RecordCount = 1;
                                    Tap = new int[RecordCount];
                                    PrimVolt = new float[RecordCount];
                                    SecVolt = new float[RecordCount];
                                    NomTurnRatio = new float[RecordCount];
                                    NomVoltRatio = new float[RecordCount];
                                    for (var i = 0; i <= RecordCount - 1; i++)
                                    {
                                        Tap[i] = i - 1;
                                        PrimVolt[i] = 0.0f;
                                        SecVolt[i] = 0.0f;
                                        NomTurnRatio[i] = 0.0f;
                                        NomVoltRatio[i] = 0.0f;
                                    }
                                    break;
                                }
                            case 4:
                                {
                                    RecordCount = 1;
                                    Tap = new int[RecordCount];
                                    PrimVolt = new float[RecordCount];
                                    SecVolt = new float[RecordCount];
                                    NomTurnRatio = new float[RecordCount];
                                    NomVoltRatio = new float[RecordCount];
                                    for (var i = 0; i <= RecordCount - 1; i++)
                                    {
                                        Tap[i] = i - 1;
                                        PrimVolt[i] = 200.0f;
                                        SecVolt[i] = 5.0f;
                                        NomTurnRatio[i] = 40.0f;
                                        NomVoltRatio[i] = 40.0f;
                                    }
                                    break;
                                }
                        }
                    }
                    return;
                }

                if (OnBusy != null)
                {
                    OnBusy(this, EventArgs.Empty);
                }
            }
            catch (Exception e)
            {
                logfile.writeError(this.GetType(), "GetDatabaseTrafoData", e.Message, e.StackTrace.ToString());
                if (OnDriverError != null)
                {
                    OnDriverError(this, new DriverErrorEventArgs(0, e.Message, "GetDatabaseTrafoData"));
                }
            }
            finally
            {
                mblnExecuting = false;
            }
        }

        /// <summary>
        /// Sends "cm &lt;id&gt;" with a reply check; in simulation nothing is sent.
        /// </summary>
        public void DeleteMeasurement(int MeasurementId)
        {
            string strComm = string.Empty;

            try
            {
                if (!mblnExecuting)
                {
                    mblnExecuting = true;
                    if (!mblnPropSimulation)
                    {
                        strComm = "cm " + MeasurementId;
                        Send(strComm, true);
                    }
                    return;
                }

                if (OnBusy != null)
                {
                    OnBusy(this, EventArgs.Empty);
                }
            }
            catch (Exception e)
            {
                logfile.writeError(this.GetType(), "SetRemote", e.Message, e.StackTrace.ToString());
                if (OnDriverError != null)
                {
                    OnDriverError(this, new DriverErrorEventArgs(0, e.Message, "SetRemote"));
                }
            }
            finally
            {
                mblnExecuting = false;
            }
        }

        /// <summary>
        /// Parses with the invariant culture, so "." is the decimal separator whatever the system
        /// settings, and clamps the result to ±1e10. Text that does not parse, including null, is
        /// logged and gives 0. Examples: "2.09" gives 2.09, "1e12" gives 1e10, and "****" gives 0.
        /// </summary>
        private float CFloat(string args)
        {
            float result = 0.0f;

            try
            {
                double dnArg = 0;
                dnArg = float.Parse(args, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
                if (dnArg > 1.0E+10)
                {
                    dnArg = 1.0E+10;
                }
                else if (dnArg < -1.0E+10)
                {
                    dnArg = -1.0E+10;
                }
                result = (float)dnArg;
            }
            catch (Exception e)
            {
                logfile.writeError(this.GetType(), "CFloat", e.Message, e.StackTrace.ToString());
                //  Fehler bei der Konvertierung
            }
            return result;
        }
    }
}
