/*
 * Receives text commands from two serial hosts and a USB connection handler, matches each against
 * a fixed table of command objects, runs the match and turns the outcome into a reply string.
 * CreateInstance builds the single driver under a lock, creates Host1 from the configured PC port
 * and baud rate and Host2 from the USB port at 38400, and subscribes to NewData on whichever of
 * them has an open port. Each incoming line goes through Execute, and the reply is written back on
 * the same port. LastCmdHost records which port spoke last, so later measurement output from
 * MeasurementEnded, GotResult and HostWriteLine goes there. Execute also closes any registered
 * auto-close forms before running a recognised command.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Collections;
using System.Globalization;

using Peldetix.Firmware.TR.Drivers;
using Peldetix.Firmware.TR.Drivers.DrvHost.CMD;
using Peldetix.Library.CE;
using Peldetix.Library.CE.Drivers;
using Peldetix.Library.TR;
using System.Windows.Forms;
using Peldetix.Library.CE.SerialPort;

namespace Peldetix.Firmware.TR.Drivers.DrvHost
{
    #region host driver singleton

    public class HostDrv : IDisposable
    {
        #region public members and methods

        /// <summary>
        /// Outcome of running one command; each value equals the number in its reply string: Ok 0,
        /// Unknown 1, Emergency 3, Range 4, NoAuth 99.
        /// </summary>
        public enum CommandReturn
        {
            Ok,
            Unknown,
            Emergency = 3,
            Range,
            NoAuth=99
    }

        // Confirmations

        public const string RSP_OK = "*0 ok";
        // error commands
        public const string RSP_ERROR_UNKN = "*1 unkn";         // no entry in V.24-Table
        public const string RSP_ERROR_ERROR = "*2 Error";       // operation gescheitert
        public const string RSP_ERROR_EMERGENCY = "*3 Emerg";   // Stop is active
        public const string RSP_ERROR_RANGE = "*4 Range";        // illegal parameter
        /// <summary>
        /// Shares the *2 code with RSP_ERROR_ERROR, so a host can tell the two apart only by the
        /// text after the number.
        /// </summary>
        public const string RSP_ERROR_MISSINGPARAMETER = "*2 Missing Parameter";     // parameter expected
        public const string RSP_ERROR_WAIT = "*6 Wait"; // wait until measurement is finished
        public const string RSP_ERROR_TAPCHANGER = "*7 TapInput,";  // must not be changed when stop is active
        public const string RSP_ERROR_ERR_Int = "*8 Err";             // error informmation for user
        public const string RSP_ERROR_WRN_Int = "*8 Warn";             // error informmation for user
        public const string RSP_ERROR_MSG = "*9 Msg";  //  error

        public const string RSP_ERROR_SETLOCAL = "*19 Set to Local";
        public const string RSP_ERROR_AUTHORIZATION = "*99 No Authorization";   // no permission of operation

        public const string RSP_EOF = "*eof*\r\n";

        #region properties

        /// <summary>
        /// Static so the static NewData handlers can reach them; created by the constructor and set
        /// to null by Dispose.
        /// </summary>
        public static Host Host1 { get; private set; }
        public static Host Host2 { get; private set; }
        /// <summary>
        /// Target for output that is not a direct reply; CreateInstance sets it to Host1, and each
        /// NewData handler then sets it to the port it just answered.
        /// </summary>
        public static Host LastCmdHost { get; set; }

        #endregion

        #endregion

        /// <summary>
        /// Forms that Execute closes before running any recognised command; filled by
        /// AddAutoCloseForm.
        /// </summary>
        ArrayList FormCollection = new ArrayList();

        /// <summary>
        /// Field initialisers run before the constructor body, so Main's instance must already
        /// exist when CreateInstance first builds the driver.
        /// </summary>
        IDeviceControl _dc = Main.GetInstance().DC;

        UsbConnectionHandler _usbConnectionHandler;

        #region constructor and destructor

        /// <summary>
        /// Private so that only CreateInstance builds the driver; it fills the static Host1 and
        /// Host2 that CreateInstance checks right afterwards.
        /// </summary>
        HostDrv()
        {
            Host1 = new Host(Config.GetInstance.ComPortPC, Config.GetInstance.ComPortPCBaudrate, System.Text.Encoding.UTF8);
            Host2 = new Host(Config.GetInstance.ComPortUSB, 38400, System.Text.Encoding.UTF8);

            // this is used to call when an incoming message in the usb port arrives
            _usbConnectionHandler = new UsbConnectionHandler();
            // The handler gets the message by reference, and the reply replaces it in place.
            _usbConnectionHandler.HandleMessage += new UsbConnectionHandler.HandleMessageDelegate(UsbConnectionHandler_HandleMessage);
        }

        #endregion

        public static HostDrv CreateInstance()
        {
            // The lock makes the null check and the construction one step, so concurrent first
            // calls create one driver and subscribe the handlers once; later calls just return the
            // stored instance.
            lock (mutex)
            {
                if (_sThis == null)
                {
                    _sThis = new HostDrv();
                    if (Host1 != null)
                    {
                        if (Host1.IsPortOpen())
                        {
                        	SerialPortMessageProvider provider = Host1.PortHost._provider as SerialPortMessageProvider;
                        	// Each line received on the PC port now reaches SerialPort1_NewData.
                        	provider.NewData += SerialPort1_NewData;
                            LastCmdHost = Host1;
                        }
                    }
                    if (Host2 != null)
                    {
                        if (Host2.IsPortOpen())
                        {
                            // The write timeout of 2000 is set only on Host2's port; Host1 keeps
                            // its default.
                            Host2.PortHost.SerPort.WriteTimeout = 2000;
                            SerialPortMessageProvider usbPortProvider = Host2.PortHost._provider as SerialPortMessageProvider;
                            usbPortProvider.NewData += SerialPort2_NewData;
                        }
                    }
                    // Sets Host1 as the default target even when its port is closed.
                    LastCmdHost = Host1;
                }
            }

            return _sThis;
        }
        public void Dispose()
        {
            _usbConnectionHandler.Dispose();

            Host1 = null;
            Host2 = null;
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Classifies one command run: a null command gives Unknown, any exception thrown by
        /// Execute gives Range, otherwise Ok with whatever text the command put into strResult.
        /// </summary>
        private CommandReturn RaiseCommandReceived(HostCMD Command, HostCMD.SubCommand SubCommand, HostCMD.HOption Opt, string prm, out string strResult)
        {
            strResult = string.Empty;
            if (Command != null)
            {
                try
                {
                    Command.Execute(SubCommand, Opt, prm,ref strResult);
                }
                catch
                {
                    // exception means here, that there was a range error with 
                    // the parameters
                    return CommandReturn.Range;
                }
                return CommandReturn.Ok;
            }
            return CommandReturn.Unknown;
        }

        static void SerialPort1_NewData(object sender, EventArgs e)
        {
            // The sender carries the received line as a string; an empty reply, which comes from
            // blank input, is not written back.
            string cmd = sender as string;
            string ret = _sThis.Execute(cmd);
            if (ret.Length>0) Host1.WriteLine(ret);
            // Updated after the reply, so later output from a running measurement follows the port
            // that sent the last command.
            LastCmdHost = Host1;
        }
        /// <summary>
        /// Same as SerialPort1_NewData, but for the USB serial port Host2.
        /// </summary>
        static void SerialPort2_NewData(object sender, EventArgs e)
        {
            string cmd = sender as string;
            string ret = _sThis.Execute(cmd);
            if (ret.Length > 0) Host2.WriteLine(ret);
            LastCmdHost = Host2;
        }
        /// <summary>
        /// Add a form to the collection for closing during Host Communication
        /// </summary>
        /// <param name="frm">Form</param>
        public void AddAutoCloseForm(Form frm, bool Once)
        {
            FormCollection.Add(frm);
            // With Once set, the form removes itself from the collection when it closes; otherwise
            // it stays listed until RemAutoCloseForm is called.
            if (Once) frm.Closed += new EventHandler(frm_Closed);
        }

        void frm_Closed(object sender, EventArgs e)
        {
            FormCollection.Remove(sender);
        }

        public void RemAutoCloseForm(Form frm)
        {
            FormCollection.Remove(frm);
        }

        /// <summary>
        /// Parameterless delegate used to run Form.Close on the form's own thread through Invoke.
        /// </summary>
        public delegate void delFormClose();

        void UsbConnectionHandler_HandleMessage(ref string message)
        {
            // Uses the same Execute path as the serial ports, but LastCmdHost is not changed here.
            message = _sThis.Execute(message);
        }
        #region private and protected methods/members

        private static HostDrv _sThis=null;

        private static object mutex =new object ();

        /// <summary>
        /// Search order matters: FindCommand returns the first command whose sub-command text plus
        /// option text equals the keyword exactly.
        /// </summary>
        private static HostCMD[] CMDS = new HostCMD[]
        {
            new HostCMD_SetOptions(),
            new HostCMD_SetStandard(),
            new HostCMD_GetStandard(),
            new HostCMD_GetSerial(),
            new HostCMD_SetLocal(),
            new HostCMD_SetRemote(),
            new HostCMD_SetTrafoData(),
            new HostCMD_GetTrafoData(),
            new HostCMD_SetAddInfo(),
            new HostCMD_GetTrafoAddInfo(),
            new HostCMD_SetReference(),
            new HostCMD_GetReference(),
            new HostCMD_GetVersion(),
            new HostCMD_GetTrafoGenInfo(),
            new HostCMD_SetVector(),
            new HostCMD_GetVector(),
            new HostCMD_GetRelaisConf(),
            new HostCMD_Measure(),
            new HostCMD_SetTap(),
            new HostCMD_GetMeasurements(),
            new HostCMD_SetTime(),
            new HostCMD_GetTime(),
            new HostCMD_GetLicense(),
            new HostCMD_SetTapChanger(),
            new HostCMD_STOP(),
            new HostCMD_ClearDataSet(),
            new HostCMD_GetArchivIndex(),
            new HostCMD_PackArchiv(),
            new HostCMD_RecallDataSet(),
            new HostCMD_SetProtocol(),
            new HostCMD_StoreDataSet(),
            new HostCmd_ArchveDataExportCSV(),
            new HostCMD_RelaisTest(),
            new HostCMD_ParameterTest(),
            new HostCMD_ArchivDataExChange(),
            new HostCMD_Help(),
            new HostCMD_ShowLogFile(),
            new HostCMD_SendKey(),
            new HostCMD_NonVolParameter(),
            new HostCMD_TestCMMR(),
            new HostCMD_TestACOfs(),
            new HostCMD_XferFile(),
            new HostCMD_Unzip(),
            new HostCMD_NewDataFlag(),
            new HostCMD_GetEmerg()
        };

        #region SCPI message handling

        public void MeasurementEnded(bool UserStop)
        {
            // Sends the closing ok only while a start command is active and its ok was not already
            // sent, then ends the start state, so the host gets exactly one ok.
            if (HostCMD.CMDStart && !HostCMD.CMDStartOKSent)
            {
                LastCmdHost.WriteLine(HostDrv.RSP_OK);
            }
            HostCMD.CMDStart = false;
        }
        public void GotResult(GotResultEventArgs e)
        {
            // While a start command is active, every result is sent when CMDStartShowResults is
            // set; otherwise only the last measurement is sent.
            if (HostCMD.CMDStart)
            {
                if (HostCMD.CMDStartShowResults)
                {
                    LastCmdHost.WriteLine(SendResultString(e));
                }
                else if (e.LastMeasurement)
                {
                    LastCmdHost.WriteLine(SendResultString(e));
                }
            }
        }
        private string SendResultString(GotResultEventArgs res)
        {
            // Invariant culture keeps the decimal point a dot on any locale, since commas separate
            // the fields. Example: with CMDFullResults off the line is M followed by phase, turn
            // ratio, angle and test current; with it on, nine more fields follow, ending with the
            // first, show and last flags.
            if (HostCMD.CMDFullResults)
            {
                return string.Format(CultureInfo.InvariantCulture, "M{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11},{12}"
                    , res.Phase
                    , res.TurnRatio
                    , res.Angle
                    , res.Itest
                    , res.GainX
                    , res.VoltRatio
                    , res.TurnRatioIm
                    , res.Ux_Re
                    , res.Ux_Im
                    , res.Voltage
                    , res.FirstMeasurement
                    , res.ShowMeasurement
                    , res.LastMeasurement
                    )
                    ;
            }
            else
            {
                return string.Format(CultureInfo.InvariantCulture, "M{0},{1},{2},{3}"
                   , res.Phase
                   , res.TurnRatio
                   , res.Angle
                   , res.Itest
                   );
            }
        }

        public static void HostWriteLineCMDStart(string s)
        {
            // Writes only while a start command is running.
            if (HostCMD.CMDStart)
                HostWriteLine(s);
        }
        public static void HostWriteLine(string s)
        {
            if (LastCmdHost != null)
                LastCmdHost.WriteLine(s);
        }
        #endregion

        #region execute

        public string Execute(string strCmd)
        {
            // Null or blank input gives an empty string, which the serial handlers do not write
            // back.
            if (strCmd != null && strCmd.Trim().Length > 0)
            {

                strCmd = strCmd.Trim();
                if (!strCmd.StartsWith("??"))
                {
                    // In the Warning state, any line not starting with ?? stops the device and
                    // answers ok without running the command; CMDStartOKSent is set so
                    // MeasurementEnded does not send a second ok.
                    if (_dc.State == Status.eMajorState.eMajorState_Warning)
                    {
                        HostCMD.CMDStartOKSent = true;
                        _dc.Stop();
                        return RSP_OK;
                    }
                }
                if (strCmd.Length > 0)
                {
                    string strParam=string.Empty;
                    HostCMD.SubCommand sc = null;
                    HostCMD.HOption o = null;
                    HostCMD c = FindCommand(strCmd, ref sc, ref o, ref strParam);
                    if (c != null)
                    {
                        // close all forms which may be open
                        if (FormCollection.Count > 0)
                        {
                            // ToArray takes a copy because closing a form registered with Once
                            // removes it from FormCollection in frm_Closed while the loop is still
                            // running; Invoke runs Close on the form's own thread.
                            foreach (Form f in FormCollection.ToArray())
                            {
                                f.Invoke(new delFormClose(f.Close));
                            }
                        }
                        string strResult;
                        switch(RaiseCommandReceived(c, sc, o, strParam, out strResult))
                        {
                            case CommandReturn.Ok :
                                // Text returned by the command replaces the plain ok.
                                if (strResult.Length>0) return strResult;
                                return RSP_OK;
                            case CommandReturn.Emergency :
                                return RSP_ERROR_EMERGENCY;
                            case CommandReturn.Range :
                                return RSP_ERROR_RANGE;
                            case CommandReturn.NoAuth :
                                return RSP_ERROR_AUTHORIZATION;
                            default : return RSP_ERROR_UNKN;
                        }

                    }
                    // return something otherwise the device hangs up in a waiting loop
                    return RSP_ERROR_UNKN;
                }
            }
            return string.Empty;
        }

        public static HostCMD FindCommand(string strCmd, ref HostCMD.SubCommand SubCommand, ref HostCMD.HOption Option, ref string prm)
        {
            SubCommand = null;
            Option = null;
            prm = string.Empty;

            // Splits at the first space, comma, colon or hyphen: the part before it is upper-cased
            // as the keyword, and the rest, trimmed, becomes the parameter. Example: "abc,5" gives
            // keyword ABC and prm "5". With no separator, or one in the first position, the whole
            // line is the keyword and prm stays empty.
            int index = strCmd.IndexOfAny(new char[] { ' ', ',', ':', '-' });
            if (index == -1)
            {
                index = 0;
            }
            string hCmd = strCmd.ToUpper(CultureInfo.InvariantCulture);
            if (index > 0)
            {
                hCmd = strCmd.Substring(0, index).ToUpper();
                prm = strCmd.Substring(index + 1).Trim();
            }
            foreach (HostCMD c in CMDS)
            {
                foreach (HostCMD.SubCommand s in c.Commands)
                {
                    // StartsWith only skips sub-commands that cannot match; a match needs the
                    // keyword to equal sub-command plus option exactly.
                    if (hCmd.StartsWith(s.Command))
                    {
                        foreach (HostCMD.HOption o in s.Options)
                        {
                            if (hCmd == s.Command + o.strOption)
                            {
                                SubCommand = s;
                                Option = o;
                                return c;
                            }
                        }
                    }
                }

            }
            return null;
        }
        public static string ListCommands()
        {
            StringBuilder _sb = new StringBuilder();
            ListCommands(_sb);
            return _sb.ToString();
        }
        public static void ListCommands(StringBuilder sb)
        {
            // Clears the builder first, so the output holds only this table.
            sb.Length = 0;
            sb.AppendFormat("Command        \tPara\tDesc\tRemote");
            sb.AppendLine();
            foreach (HostCMD c in CMDS)
            {
                foreach (HostCMD.SubCommand s in c.Commands)
                {
                    foreach (HostCMD.HOption o in s.Options)
                    {
                        // One row per sub-command and option pair: keyword padded to 16
                        // characters, "yes" if the option takes parameters, the description, and
                        // "rem" when the command forces remote mode.
                        sb.AppendFormat("{0}\t{1}\t{2}\t{3}", (s.Command + o.strOption).PadRight(16),
                           o.Parameters ? "yes" : "",
                            s.Description,
                            c.ForceRemote ? "rem" : " ");
                        sb.AppendLine();
                    }
                }

            }
        }

        #endregion execute
        #endregion private and protected methods/members

    }
    #endregion host driver singleton
}
