/*
 * Host command XSEND injects keystrokes through OpenNETCF's SendKeyboardKey. Option S sends each
 * character of the parameter as one key code; otherwise the parameter is read as a single code or
 * a key name.
 */
namespace Peldetix.Firmware.TR.Drivers.DrvHost.CMD
{
    using System;

    class HostCMD_SendKey : HostCMD
    {
        internal HostCMD_SendKey()
            : base("XSEND", "Send Key", false, HOption.Option_Empty_Params,
            new HOption("S",true))
        {

        }


        internal override void Execute(SubCommand SubCommand, HOption Option, string[] prms, string prm, ref string resp)
        {

            if (Option.strOption == "S")
            {
                foreach (char wKey in prm)
			    {
                    // The cast keeps only the low 8 bits, so a character above 255 sends a
                    // different code.
                    OpenNETCF.Win32.Core.SendKeyboardKey((byte)wKey);
			    }
                return;
            }

            string sKey = string.Empty;
            try
            {
                sKey = prm.ToUpper();
                byte wKey;

                // Example: "0x1b" becomes "0X1B" and is parsed as hex 27; "13" is parsed as
                // decimal 13.
                if (sKey.StartsWith("0X"))
                {
                    wKey = System.Convert.ToByte(sKey.Substring(2), 16);
                }
                else
                {
                   wKey = System.Convert.ToByte(sKey);
                }

                OpenNETCF.Win32.Core.SendKeyboardKey(wKey);
            }
            catch
            {
                // Reached when parsing fails, e.g. "esc" or "300"; known names map to fixed codes,
                // and anything else, including a null parameter, answers *4 Range.
                if (sKey == "ESC")
                {
                    OpenNETCF.Win32.Core.SendKeyboardKey(System.Convert.ToByte(27));
                }
                else if (sKey == "OK")
                {
                    OpenNETCF.Win32.Core.SendKeyboardKey(System.Convert.ToByte(13));
                }
                else if (sKey == "TAB")
                {
                    OpenNETCF.Win32.Core.SendKeyboardKey(System.Convert.ToByte(9));
                }
                else if (sKey == "BS")
                {
                    OpenNETCF.Win32.Core.SendKeyboardKey(System.Convert.ToByte(8));
                }
                else
                {
                    resp = "*4 Range";
                }
            }
        }
    }
}
