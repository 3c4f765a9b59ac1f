/*
 * Host-link command handlers, each registered through the HostCMD base constructor with a command
 * word and its allowed options, and run through an overridden Execute that branches on
 * Option.strOption. Execute gets the split parameters in prms and the raw parameter text in prm,
 * and answers by assigning resp. Multi-line replies end with the "*eof*\r\n" marker, while short
 * status replies start with "*" and a code such as "*0 ok" or "*2 Error". The commands open modal
 * test dialogs, send keystrokes, read and write device parameters and configuration by reflection,
 * move files, install updates, take screenshots or restart the unit. The parameter command keeps
 * one static transfer object between calls until a save clears it.
 */
using System;
using Peldetix.Library.CE.DeviceControl;
using Peldetix.Library.CTD;
using Peldetix.Library.CTD.Devices;
using static Peldetix.Library.CTD.Devices.Capo25;
using Peldetix.Firmware.TR;
using Peldetix.Firmware.TR.Settings;

namespace Peldetix.Firmware.Capo.Drivers.DrvHost.CMD
{
    /* ---- commands for DrvHost --------------------------------------------- */

    class HostCMD_RelaisTest : HostCMD
    {

        /// <summary>
        /// Accepts either no option or option N; Execute opens the dialog in its RelaisTest
        /// auto-start mode.
        /// </summary>
        internal HostCMD_RelaisTest()
            : base("XRT", "Relais Test", false, new HOption[] { HOption.Option_Empty_NoParams, new HOption("N", true) }, Main.GetInstance())
        {
        }

        /// <summary>
        /// With option N the first parameter is a tap count and bStart becomes true; without it the
        /// first parameter is read as a boolean start flag. Any parse error or missing parameter is
        /// swallowed, leaving bStart false and TapCount -1, and the dialog still opens. If N is
        /// given with a bad number, the throw comes before bStart is set, so it stays false.
        /// Example: N with prms[0] "5" gives TapCount 5 and bStart true; no option with "true"
        /// gives bStart true and TapCount -1.
        /// </summary>
        internal override void Execute(SubCommand SubCommand, HOption Option, string[] prms, string prm, ref string resp)
        {

            bool bStart = false;
            int TapCount = -1;
            try
            {
                CMDStartShowResults = false;
                if (Option.strOption == "N")
                {
                    TapCount = Convert.ToInt32(prms[0]);
                    bStart = true;
                }
                else
                {
                    TapCount = -1;
                    bStart = Convert.ToBoolean(prms[0]);
                }
            }
            catch { }

            // ShowDialog blocks until the dialog closes. Lines written by the dialog go to the
            // host through HostDrv.HostWriteLine, and resp is then set to null instead of a status
            // string.
            using (DebugRelaisTest frm = new DebugRelaisTest(DebugRelaisTest.eTestAutoStart.RelaisTest, bStart, new DebugRelaisTest.delWriteLine(HostDrv.HostWriteLine), TapCount)) { frm.ShowDialog(); resp = null; }
        }
    }

    class HostCMD_ParameterTest : HostCMD
    {
        internal HostCMD_ParameterTest()
            : base("XPT", "Parameter Test", false, new HOption[] { HOption.Option_Empty_NoParams, new HOption("N", true) }, Main.GetInstance())
        {
        }

        /// <summary>
        /// Same parsing as the relay test command, but the dialog opens in the ParameterTest
        /// auto-start mode.
        /// </summary>
        internal override void Execute(SubCommand SubCommand, HOption Option, string[] prms, string prm, ref string resp)
        {

            bool bStart = false;
            int TapCount = -1;
            try
            {
                CMDStartShowResults = false;
                if (Option.strOption == "N")
                    {
                    TapCount = Convert.ToInt32(prms[0]);
                    bStart = true;
                }
                else
                {
                    TapCount = -1; 
                    bStart = Convert.ToBoolean(prms[0]);
                }
            }
            catch { }
            using (DebugRelaisTest frm = new DebugRelaisTest(DebugRelaisTest.eTestAutoStart.ParameterTest, bStart, new DebugRelaisTest.delWriteLine(HostDrv.HostWriteLine), TapCount)) { frm.ShowDialog(); resp = null; }

        }
    }

    class HostCMD_Help : HostCMD
    {

        internal HostCMD_Help()
            : base("HELP", "Help", false,
                HostCMD.HOption.Option_Empty_NoParams)
        { }

        internal override void Execute(HostCMD.SubCommand SubCommand, HostCMD.HOption Option, string[] prms, string prm, ref string resp)
        {
            // The end marker lets the host tell where the command listing stops.
            resp = HostDrv.ListCommands() + "*eof*\r\n";
        }
    }

    /// <summary>
    /// Command wird von Peldetix Software intern verwendet
    /// </summary>
    class HostCMD_ShowLogFile : HostCMD
    {

        internal HostCMD_ShowLogFile()
            : base("XSYS", "Show Log File", false,
                new HOption("LOG", false), new HOption("INFO", false), new HOption("LOGDEL", true), new HOption("LOGSET", true))
        { }

        /// <summary>
        /// Options are tested in the order INFO, LOG, LOGDEL, LOGSET. An option matching none of
        /// them falls through to the default and returns the log, the same as LOG.
        /// </summary>
        internal override void Execute(HostCMD.SubCommand SubCommand, HostCMD.HOption Option, string[] prms, string prm, ref string resp)
        {
            if (Option.strOption == "INFO")
            {
                resp = DebugMonitor.GetSysInfo + "*eof*\r\n"; return;
            }
            if (Option.strOption == "LOG")
            {
                resp = Library.CE.Log.GetLogFile + "*eof*\r\n"; return;
            }
            if (Option.strOption == "LOGDEL")
            {
                // The log is deleted only when the parameter equals this fixed value. Any other
                // value returns with resp untouched, so no error is reported.
                if (prm == "131188")
                    Library.CE.Log.DeleteLogFile(true);
                return;
            }
            if (Option.strOption == "LOGSET")
            {
                // A non-empty parameter is written to the log as one line; an empty one is
                // ignored.
                if (prm.Length > 0)
                    Library.CE.Log.WriteLogFile(new string[] { prm });
                return;
            }
            //default
            resp = Library.CE.Log.GetLogFile + "*eof*\r\n"; return;
        }
    }

    /// <summary>
    /// Command wird von Peldetix Software intern verwendet
    /// </summary>
    class HostCMD_SendKey : HostCMD
    {

        internal HostCMD_SendKey()
            : base("XSEND", "Send Key", false,
                HostCMD.HOption.Option_Empty_Params, new HOption("S", true)
                )
        { }

        internal override void Execute(HostCMD.SubCommand SubCommand, HostCMD.HOption Option, string[] prms, string prm, ref string resp)
        {
            if (Option.strOption == "S")
            {
                // Option S types the parameter text one character at a time. The byte cast keeps
                // only the low 8 bits of each char, so a character above 0xFF sends a different
                // code.
                foreach (char c in prm)
                {
                    OpenNETCF.Win32.Core.SendKeyboardKey((byte)c);
                }
                return;
            }
            string sCmd = string.Empty;
            byte bKey;
            try
            {

                // Upper-casing makes the 0x prefix and the key names in the catch block
                // case-insensitive. A 0x prefix is parsed as hex and anything else as decimal, so
                // "0x1B" and "27" both send 27.
                sCmd = prm.ToUpper();
                if (sCmd.StartsWith("0X"))
                {
                    bKey = Convert.ToByte(sCmd.Substring(2), 16);
                }
                else
                    bKey = Convert.ToByte(sCmd);
                OpenNETCF.Win32.Core.SendKeyboardKey(bKey);
            }
            catch
            {
                // Reached when the text is not a number or does not fit in a byte, for example
                // "300". It is also reached when prm is null, because sCmd then stays empty. Only
                // ESC, OK, TAB and BS are recognised as names; anything else sets the reply to "*4
                // Range".
                if (sCmd == "ESC")
                    OpenNETCF.Win32.Core.SendKeyboardKey(0x1b);
                else if (sCmd == "OK")
                    OpenNETCF.Win32.Core.SendKeyboardKey(0x0d);
                else if (sCmd == "TAB")
                    OpenNETCF.Win32.Core.SendKeyboardKey(0x09);
                else if (sCmd == "BS")
                    OpenNETCF.Win32.Core.SendKeyboardKey(0x08);
                else
                    resp = "*4 Range";
            }
        }
    }


    public class HostCMD_NonVolParameter : HostCMD
    {
        /// <summary>
        /// Shared by all instances and calls. It is created on first use after the device system
        /// info has been read. After a successful SAVE it is reset to null, so the next command
        /// reads fresh values.
        /// </summary>
        static CapoHostXfer xfr;

        public HostCMD_NonVolParameter()
            : base("XPARA", "Set/Get Parameters", false,
                new HOption("SET", true), new HOption("GET", true), new HOption("SAVE", true), new HOption("SHOWALL", false), new HOption("CAL", true)
                )
        { }

        /// <summary>
        /// Appends the names of the type's public fields, separated by commas, with no comma before
        /// the first one.
        /// </summary>
        private void ListMembers(System.Text.StringBuilder sb, Type t)
        {
            bool bFirst = true;
            System.Reflection.FieldInfo[] fields = t.GetFields();
            foreach (System.Reflection.FieldInfo item in fields)
            {
                if (!bFirst)
                    sb.Append(",");
                bFirst = false;
                sb.Append(item.Name);
            }

        }

        internal override void Execute(HostCMD.SubCommand SubCommand, HostCMD.HOption Option, string[] prms, string prm, ref string resp)
        {
            // Every option reads prms[0] here, before branching.
            string prmCapo = prms[0];

            if (xfr == null)
            {
                var ctd = DeviceControlDev.GetInstance();
                // Waits up to 3000 for the system info read. Any result other than OK ends the
                // command with "*2 Error" and leaves xfr null, so the next call tries again.
                if (ctd.exeReadSysInfo.GOandWAIT(3000) != ExecAsync.eResp.OK)
                {
                    resp = "*2 Error";
                    return;
                }
                xfr = new CapoHostXfer(ctd.Device);
            }

            if (Option.strOption == "SET")
            {
                // The parameter has the form name=value. Only res[0] and res[1] are used, so any
                // text after a second '=' is dropped.
                string[] res = prm.Split('=');
                xfr.SetValue(res[0], res[1]);
                return;
            }

            if (Option.strOption == "GET")
            {
                // An empty name returns the field names of CfgRW followed by those of CfgR, inside
                // square brackets.
                if (string.IsNullOrEmpty(prmCapo))
                {
                    var sb = new System.Text.StringBuilder();
                    sb.Append("[");
                    ListMembers(sb, xfr.CfgRW.GetType());
                    ListMembers(sb, xfr.CfgR.GetType());
                    sb.Append("]");
                    resp = sb.ToString();
                    return;
                }
                // The lookup tries CfgRW first and falls back to CfgR, so a name present in both
                // resolves to the CfgRW value.
                System.Reflection.FieldInfo myFieldInfo = xfr.CfgRW.GetType().GetField(prmCapo);
                object cfgObj = xfr.CfgRW;
                if (myFieldInfo == null)
                {
                    cfgObj = xfr.CfgR;
                    myFieldInfo = xfr.CfgR.GetType().GetField(prmCapo);
                }
                if (myFieldInfo == null)
                {
                    resp = "*5 Unknown name";
                    return;
                }
                resp = myFieldInfo.GetValue(cfgObj).ToString();
                return;
            }

            if (Option.strOption == "SAVE")
            {
                if (prms.Length > 0)
                {
                    // Saving runs only when the first parameter equals this fixed value; otherwise
                    // the reply is "*1 unkn". xfr.Set() is called before the write step. If the
                    // write does not report OK within 1000, the reply is "*2 Error" and xfr is
                    // kept.
                    if (prms[0] == "131199")
                    {
                        xfr.Set();
                        if (_dc.exeWriteSysInfo.GOandWAIT(1000) != ExecAsync.eResp.OK)
                        {
                            resp = "*2 Error"; return;
                        }
                        resp = "*0 ok";
                        // After a successful write, ActiveSync is switched to match the stored
                        // Config setting, and the cached xfr is dropped.
                        DebugMonitor.EnableActiveSync(Config.GetInstance.ActiveSync);
                        xfr = null;
                        return;
                    }
                }
                resp = "*1 unkn";
                return;
            }

            if (Option.strOption == "SHOWALL")
            {
                // Lists only the CfgRW fields, one name=value per line, followed by the end
                // marker.
                var sb = new System.Text.StringBuilder();
                var rw = xfr.CfgRW;
                System.Reflection.FieldInfo[] fis = rw.GetType().GetFields();
                foreach (var fi in fis)
                {
                    sb.Append(fi.Name);
                    sb.Append("=");
                    sb.Append(fi.GetValue(rw).ToString());
                    sb.AppendLine();
                }
               
                sb.Append("*eof*\r\n");
                resp = sb.ToString();
                return;
            }

            if (Option.strOption == "CAL")
            {
                // The CAL listing comes from the device reached through Main rather than from xfr,
                // and it is returned without the end marker.
                var sb = new System.Text.StringBuilder();
                Main.GetInstance().DC.Device.ListAllParameter(sb);
                resp = sb.ToString();
            }
        }
    }

    public class HostCMD_Config : HostCMD
    {
        public HostCMD_Config()
            : base("XCONFIG", "Set/Get Config", false,
                new HOption("SET", true), new HOption("GET", true), new HOption("SAVE", false), new HOption("SHOWALL", false))
        { }


        /// <summary>
        /// Works on the public fields of the Config singleton by reflection. Each field is expected
        /// to hold a Library.CE.Settings.Cfg, which parses and prints its own value.
        /// </summary>
        internal override void Execute(HostCMD.SubCommand SubCommand, HostCMD.HOption Option, string[] prms, string prm, ref string resp)
        {
            var cfg = Config.GetInstance;
            Type t = cfg.GetType();

            string prmConfig = prms[0];

            if (Option.strOption == "SET")
            {
                try
                {
                    // An unknown name makes GetField return null, and a field that is not a Cfg
                    // makes cc null; either way the exception is caught here. A successful parse
                    // changes only the in-memory value until SAVE is called.
                    var cc = t.GetField(prmConfig).GetValue(cfg) as  Library.CE.Settings.Cfg;
                    cc.Parse(prms[1]);
                }
                catch { resp = "*5 Unknown name,parameter"; }
                return;
            }

            if (Option.strOption == "GET")
            {
                try
                {
                    resp = (t.GetField(prmConfig).GetValue(cfg) as Library.CE.Settings.Cfg).ToString();
                }
                catch { resp = "*5 Unknown name"; }
                return;
            }

            if (Option.strOption == "SAVE")
            {
                cfg.Save();
                return;
            }

            if (Option.strOption == "SHOWALL")
            {
                var sb = new System.Text.StringBuilder();
                System.Reflection.FieldInfo[] fis = cfg.GetType().GetFields();
                foreach (var fi in fis)
                {
                    // Fields that do not hold a Cfg are skipped.
                    var c = fi.GetValue(cfg) as Library.CE.Settings.Cfg;
                    if (c != null)
                    {
                        sb.Append(fi.Name);
                        sb.Append("=");
                        sb.Append(c.ToString());
                        sb.AppendLine();
                    }
                }

                sb.Append("*eof*\r\n");
                resp = sb.ToString();
                return;
            }

        }
    }


    /// <summary>
    /// Command wird von Peldetix Software intern verwendet, Vendor Request CAPO 
    /// </summary>
    class HostCMD_XferFile : HostCMD
    {

        internal HostCMD_XferFile()
            : base("XFR", "Transfer File", false,
                 new HOption("0", true), new HOption("1", true), new HOption("9", false)
                )
        { }

        /// <summary>
        /// resp starts as "*2 Error" and is replaced only when the matching FileXFer call returns
        /// 0. Option 0 passes two parameters, option 1 passes one and option 9 passes none. A
        /// nonzero result falls through the remaining checks without a match, so the error reply
        /// stays.
        /// </summary>
        internal override void Execute(SubCommand SubCommand, HOption Option, string[] prms, string prm, ref string resp)
        {
            resp = "*2 Error";

            if (Option.strOption == "0")
                if (DataAdapter.Misc.FileXFer.XFer0Cmd(prms[0], prms[1]) == 0)
                {
                    resp = "*0 ok";
                    return;
                }

            if (Option.strOption == "1")
                if (DataAdapter.Misc.FileXFer.XFer1Cmd(prms[0]) == 0)
                {
                    resp = "*0 ok";
                    return;
                }

            if (Option.strOption == "9")
                if (DataAdapter.Misc.FileXFer.XFer9Cmd() == 0)
                {
                    resp = "*0 ok";
                    return;
                }
        }
    }

    class HostCMD_Unzip : HostCMD
    {

        internal HostCMD_Unzip()
            : base("UNZIPFU", "Unzip xfr file and install", false,
                HostCMD.HOption.Option_Empty_NoParams
                )
        { }

        internal override void Execute(SubCommand SubCommand, HOption Option, string[] prms, string prm, ref string resp)
        {
            resp = "*2 Error";
            // A missing or empty first parameter is rejected before any file work.
            if (prms.Length < 1 || string.IsNullOrEmpty(prms[0]))
            {
                resp = "*5 Missing Parameter";
                return;
            }
            // This compares the exact text ReBoot, case-sensitively. If the reboot call returns,
            // processing continues with the same text as the file name, which then fails the name
            // check.
            if (string.Compare(prms[0], "ReBoot", false) == 0)
            {
                Library.CE.Forms.RebootForm.Reboot(); 
            }
            var targetfile = prms[0];

            Peldetix.Firmware.Capo.FirmwareUpdate.cFirmwareUpdate fwup = new
                FirmwareUpdate.cFirmwareUpdate();
            var entry = new Library.CE.FirmwareUpdate.FirmwareFile();

            // The name must match the update pattern; for example "CAPO.Update.2.1.0.15.zip"
            // matches.
            var vl = System.Text.RegularExpressions.Regex.IsMatch(targetfile, @"CAPO.Update.\d+.\d+.\d+.\d+.zip");
            if (!vl)
            {
                resp = "*2 Wrong Filename";
                return;
            }

            // The first run of four number groups becomes the version. For
            // CAPO.Update.2.1.0.15.zip with no earlier digits in the path, this gives 2.1.0.15.
            string sRegex = System.Text.RegularExpressions.Regex.Match(targetfile, @"\d+.\d+.\d+.\d+").Value;
            entry.FileName = targetfile;
            entry.DisplayName = System.IO.Path.GetFileName(entry.FileName);
            entry.Version = new Version(sRegex);

            if (System.IO.File.Exists(entry.FileName))
            {
                // Update output is written directly to the serial port stream of the host that
                // sent the last command.
                fwup.DoUpdate(entry, new System.IO.StreamWriter(HostDrv.LastCmdHost.PortHost.SerPort.BaseStream));
            }
            else
            {
                resp = "*2 File not found";
                return;
            }

            // Reached only when DoUpdate returns, and that case is reported as a failure.
            resp = "*2 Update not successful";
        }
    }

    /// <summary>
    /// Command wird von Peldetix Software intern verwendet
    /// </summary>
    class HostCMD_Reboot : HostCMD
    {

        internal HostCMD_Reboot()
            : base("REBOOT", "Reboot Capo", false,
                HostCMD.HOption.Option_Empty_NoParams
                )
        { }

        internal override void Execute(SubCommand SubCommand, HOption Option, string[] prms, string prm, ref string resp)
        {
            // resp is assigned only after the reboot call returns.
            Library.CE.WinCE.Reboot(2000);
            resp = "*0 ok";
        }
    }

    /// <summary>
    /// Command wird von Peldetix Software intern verwendet
    /// </summary>
    class HostCMD_ScreenShot : HostCMD
    {
        internal HostCMD_ScreenShot()
            : base("XSU", "ScreenShot to USB", false,
                HostCMD.HOption.Option_Empty_NoParams    )
        { }

        internal override void Execute(SubCommand SubCommand, HOption Option, string[] prms, string prm, ref string resp)
        {
            // The ok reply is set before the screenshot is taken, so it does not reflect whether
            // the snapshot succeeded.
            resp = "*0 ok";

            Main.DoSnapScreen(false);
        }
    }
}
