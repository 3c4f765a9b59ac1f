using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Peldetix.Library.SerialDriver;
using Peldetix.Library.CT1.DeviceControl;
using Peldetix.Library.CT1.MeasurementWinding;

namespace Peldetix.Library.CT1.Controller
{
    public class SerialParserDriver
    {
        /// <summary>
        /// Separator placed between a command and each of its arguments by CatCommand, e.g. "gSI" +
        /// "1.50" gives "gSI,1.50".
        /// </summary>
        protected const char DELIMITER = ',';
        private DeviceControlDev _dc;


        /// <summary>
        /// Shared by every parser instance; must be assigned before any send or receive, otherwise
        /// those calls throw on the null driver.
        /// </summary>
        public static GALDAVIK_SerialDriver serdrv { get; set; }
        public static GALDAVIK_Module CTT1_Cmd = new GALDAVIK_Module(GALDAVIK_Module.eMod.None, GALDAVIK_Module.eCmd.None, "CTT1");
        private static GALDAVIK_Module[] CTT1_All = new GALDAVIK_Module[] { CTT1_Cmd };
        /// <summary>
        /// Reply timeout handed to ExecCmd for every command that waits for an answer.
        /// </summary>
        private const int TIMEOUT = 100;

        public static void StartLogging(string Logfile, string LogDirectory, string LogDirectoryRoot)
        {
            // The module list passed here holds only the CTT1 entry, so only that module's traffic
            // is logged.
            Logging.StartLogging(CTT1_All, Logfile, LogDirectory, LogDirectoryRoot);

            //Write some empty lines, much nicer for the user to have some structure in the texts on the screen
            Logging.LogTextNL("");
            Logging.LogTextNL("");
            Logging.LogTextNL(String.Format("Start new Logging {0}", DateTime.Now));
            return;
        }

        /// <summary>
        /// Result of ParseHeader; stays marked invalid until every header field has been read.
        /// </summary>
        public class HeaderInfo
        {
            public Winding Wndng;

            //Trafo: how much will we heat it up, very important when the Run function is started
            public Double TrafoTemp;


            public bool invalid = true;
            public HeaderInfo()
            {
                //empty constructor
            }
        }

        /// <summary>
        /// Holds the bytes of a partly received line between calls to RcvMainMessages, so a line
        /// split across reads is joined on a later call.
        /// </summary>
        StringBuilder inbuf = new StringBuilder();

        public SerialParserDriver()
        {
            _dc = DeviceControlDev.GetInstance();
        }

        //-------------------------------------------------------------------------------------------
        // Methods to send commands to Arduino
        //-------------------------------------------------------------------------------------------
        protected void SndMainCommand(String command)
        {
            // The result is discarded here, so this overload cannot report whether the controller
            // accepted the command.
            SndMainMessage(CatCommand(command, null));
            return;
        }

        protected bool SndMainCommand(String command, String argument)
        {
            // Only cGALDAVIK_Ok counts as success; a timeout or any other reply returns false.
            if (SndMainMessage(CatCommand(command, new String[] { argument })) == GALDAVIK_Responds.cGALDAVIK_Ok)
                return true;
            return false;
        }

        protected bool SndMainCommand(String command, String[] arguments)
        {
            if (SndMainMessage(CatCommand(command, arguments)) == GALDAVIK_Responds.cGALDAVIK_Ok)
                return true;
            return false;
        }

        String CatCommand(String command, String[] arguments)
        {
            String Cmd = command;
            // A null array sends the bare command with no delimiter; an empty string argument
            // still adds a trailing delimiter.
            if (arguments != null)
            {
                foreach (String arg in arguments)
                    Cmd += DELIMITER + arg;
            }
            return Cmd;
        }


        //Send a request to the Main micro controller in the cmd interpreter and wait for an answer
        GALDAVIK_Responds SndMainMessage(String msg)
        {
            _dc.DebugMainComm(msg, DeviceControlDev.DebugMainCommDirection.Host2Main);

            string respond;
            // Blocks for at most TIMEOUT waiting for the reply; the reply text itself is not used,
            // only the status.
            GALDAVIK_Responds res = serdrv.ExecCmd(msg, out respond, TIMEOUT);

            _dc.DebugMainComm(res.ToString(), DeviceControlDev.DebugMainCommDirection.Main2Host);
            return res;
        }

        void SndMainNoReply(String msg)
        {
            // Fire and forget: no reply is awaited, so a lost message goes unnoticed.
            serdrv.SendCmd(msg);
        }

        protected void SndMainReset()
        {    // Special command to let Main Arduino board do a reset
            // (see http://forum.arduino.cc/index.php/topic,9063.0.html)
            SndMainNoReply("t#");
            return;
        }

        // Send Acknowledge message for correctly received Main message
        public void SndMainAck()
        {    // Send Ack to the Control boad that we send back ACK
            SndMainNoReply("gACK");
            return;
        }

        public void ClrMainMessages()
        {
            return;
        }

        public string[] RcvMainMessages()
        {
            // if some message data left in buffer, send back an Ack (general handling of messages)

            // Retreive all messages from arduino
            List<String> msg = new List<String>();
            try
            {
                // Reads only what is already buffered and does not wait, so a line still in
                // transit stays in inbuf for the next call.
                while (serdrv.SerPort.BytesToRead > 0)
                {
                    Int32 byte_val = serdrv.SerPort.ReadByte();

                    // Carriage return ends a line; empty lines, such as those between back-to-back
                    // line ends, are dropped.
                    if (byte_val == '\r')    //end of line reached
                    {
                        // add line to Message-list if it does contain something
                        if (inbuf.Length > 0)
                            msg.Add(inbuf.ToString());

                        inbuf.Clear();
                    }
                    else if ((byte_val >= 0) && (byte_val <= 255))
                        inbuf.Append((char)byte_val);
                }
            }
            catch
            {
                // A read error returns null just like an empty poll, and lines collected so far in
                // this call are lost.
                return null; //means there wasn't a line
            }

            // Debug the messages
            foreach (String s in msg)
            {
                _dc.DebugMainComm(s, DeviceControlDev.DebugMainCommDirection.Main2Host);

                // Log messages to Log-File (in binary mode - in ASCII mode, the logging is done in the driver module)
                if (Logging.bLogBinary)
                    Logging.LogRespond(GALDAVIK_Responds.cGALDAVIK_Ok, "\r\n" + s);
            }

            // When we got something then we should send Ack back
            if (msg.Count() > 0)
            {
                // One ACK is sent per call, not per line, however many lines arrived together.
                SndMainAck();
                _dc.DebugMainComm("ACK", DeviceControlDev.DebugMainCommDirection.Host2Main);
                // Returns all collected lines; null, never an empty array, means nothing complete
                // was received.
                return msg.Take(msg.Count()).ToArray<String>();
            }
            else
                return null;
        }

        protected bool IsValue(String[] msg_fields)
        {
            // A message counts as a value when it has a second field and that field is not the
            // word "Counter".
            return (msg_fields.Length > 1) && (!msg_fields[1].Equals("Counter"));
        }

        //-------------------------------------------------------------------------------
        // device specific parsing methods of winding test jig protocol
        //-------------------------------------------------------------------------------
        //Parse the header text
        public static HeaderInfo ParseHeader(string hdr)
        {
            HeaderInfo result = new HeaderInfo();

            if (String.IsNullOrEmpty(hdr))
                return null;

            // PS: Message from CT1: SUA_MAT_9999_050_100           (SUÄ = open Relay; MAT in Winding; 999°C; 50V; 100V)

            String[] hdr_parts = hdr.Split('_');

            //1) winding name
            result.Wndng = new Winding(hdr_parts[1]);

            //2) flags
            DeviceControlDev.GetInstance().ProcessFlags(hdr_parts[2]);

            //3) Trafo temp
            ParameterHandling.GetValue(hdr_parts[3], ref result.TrafoTemp);

            // Reached only if all three fields parsed; a header with fewer than four
            // underscore-separated parts throws before this.
            result.invalid = false;
            return result;
        }

    }
}
