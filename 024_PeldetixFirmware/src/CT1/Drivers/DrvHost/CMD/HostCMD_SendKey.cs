/*
 * Holds two host commands. XSYS returns system info or the log file, deletes the log when given a
 * fixed code and appends text to it. XSEND injects keystrokes into the device, either a string of
 * raw bytes or a single key given as hex, decimal or one of a few names.
 */
using System;
using Peldetix.Library.CE;
using OpenNETCF.Win32;


namespace Peldetix.Firmware.CT1.Drivers.DrvHost.CMD
{
    /// <summary>
    /// INFO and LOG always reply. LOGDEL and LOGSET reply nothing when they act or when their
    /// parameter is rejected.
    /// </summary>
    class HostCMD_ShowLogFile : HostCMD
    {
        internal HostCMD_ShowLogFile() : 
            base("XSYS", "Show Log File",false,
                new HOption[] { new HOption("LOG", false),
                                new HOption("INFO", false),
                                new HOption("LOGDEL", true),
                                new HOption("LOGSET", true)}) { }

        internal override void Execute(SubCommand SubCommand, HOption Option, string[] prms, string prm, ref string resp)
        {

            if (Option.strOption == "INFO")
            {
                resp = DebugMonitor.GetSysInfo + "*eof*\r\n";
                return;
            }

            if (Option.strOption == "LOG")
            {
                resp = Log.GetLogFile + "*eof*\r\n";
                return;
            }

            if (Option.strOption == "LOGDEL")
            {
                // The log is deleted only when prm equals the fixed code; otherwise nothing
                // happens and resp is unchanged.
                if (prm == "131188")
                {
                    Log.DeleteLogFile(true);
                    return;
                }
            }
            else if (Option.strOption == "LOGSET")
            {
                // A non-empty prm is written to the log file; an empty one is ignored.
                if (prm.Length > 0)
                {
                    Log.WriteLogFile(prm);
                    return;
                }
            }
            else
            {
                // Any option not handled above falls back to returning the log, the same as LOG.
                resp = Log.GetLogFile + "*eof*\r\n";
            }

        }
    }

    /// <summary>
    /// Sends key presses to the device as though typed on its keyboard.
    /// </summary>
    class HostCMD_SendKey : HostCMD
    {

        internal HostCMD_SendKey() : 
            base("XSEND", "Send Key",false,
                new HOption[] { HOption.Option_Empty_Params, new HOption("S", true) }) { }

        internal override void Execute(SubCommand SubCommand, HOption Option, string[] prms, string prm, ref string resp)
        {
            // Each character of prm is narrowed to a byte and sent as its own key, in order.
            if (Option.strOption == "S")
            {
                foreach (byte b in prm)
                {
                    Core.SendKeyboardKey(b);
                }
                return;
            }

            // Set before the try so the catch can still compare it if ToUpper or the conversion
            // fails.
            string data = String.Empty;
            try
            {
                data = prm.ToUpper();
                byte key;

                // "0x1B" is parsed as hex to 27, while "27" is parsed as decimal. A value above
                // 255 or with non-digit text throws, which leads to the key names below.
                if (data.StartsWith("0X"))
                    key = Convert.ToByte(data.Substring(2), 16);
                else
                    key = Convert.ToByte(data);

                OpenNETCF.Win32.Core.SendKeyboardKey(key);
            }
            catch
            {
                // Only ESC, OK, TAB and BS are accepted as key names, after upper-casing, so "esc"
                // also works.
                if (data == "ESC")
                {
                    OpenNETCF.Win32.Core.SendKeyboardKey(0x1B);
                    return;
                }
                if (data == "OK")
                {
                    OpenNETCF.Win32.Core.SendKeyboardKey((byte)(System.Windows.Forms.Keys.Return));
                    return;
                }
                if (data == "TAB")
                {
                    OpenNETCF.Win32.Core.SendKeyboardKey((byte)(System.Windows.Forms.Keys.Tab));
                    return;
                }
                if (data == "BS")
                {
                    OpenNETCF.Win32.Core.SendKeyboardKey((byte)(System.Windows.Forms.Keys.Back));
                    return;
                }

                // Reached for anything that is neither a byte value nor a known name, for example
                // "300" or "F1".
                resp = "*4 Range";
            }

        }

    }
}
