/*
 * Handles the XCONFIG host command, which reads and writes Config settings by field name through
 * reflection. SET and GET look up the public field named by the first parameter and use that Cfg
 * value's Parse and ToString. SAVE persists the settings, and SHOWALL lists every public Cfg field
 * as name=value lines closed by an *eof* marker.
 */
using System;
using System.Reflection;
using System.Text;
using Peldetix.Library.CE.FirmwareUpdate;
using Peldetix.Library.CE.Settings;
using Peldetix.Firmware.CT1.FirmwareUpdate;
using Peldetix.Library.CE.BaseBoards;

namespace Peldetix.Firmware.CT1.Drivers.DrvHost.CMD
{
    public class HostCMD_Config : HostCMD
    {
        public HostCMD_Config()
            : base("XCONFIG", "Set/Get Config", false, new HOption("SET", true), new HOption("GET", true), new HOption("SAVE", false), new HOption("SHOWALL", false))
        {
        }

        internal override void Execute(SubCommand SubCommand, HOption Option, string[] prms, string prm, ref string resp)
        {
            
                Config cfg = (Config)Config.GetInstance;
                Type T = cfg.GetType();
                // Read for every option, so SAVE and SHOWALL also index a first parameter.
                string name = prms[0];

                if (Option.strOption == "SET")
                {
                    try
                    {
                        // An unknown name makes GetField return null and a non-Cfg field fails the
                        // cast; both of these, and any exception from Parse, end in the catch
                        // below.
                        Cfg c = (Cfg)T.GetField(name).GetValue(cfg);
                        c.Parse(prms[1]);
                    }
                    catch
                    {
                        resp = "*5 Unknown name,parameter";
                    }
                }
                else if (Option.strOption == "GET")
                {
                    try
                    {
                        Cfg c = (Cfg)T.GetField(name).GetValue(cfg);
                        resp = c.ToString();
                    }
                    catch
                    {
                        resp = "*5 Unknown name";
                    }
                }
                else if (Option.strOption == "SAVE")
                {
                    // No response text is set here, so resp keeps whatever the caller passed in.
                    cfg.Save();
                }
                else if (Option.strOption == "SHOWALL")
                {
                    StringBuilder sb = new StringBuilder();
                    foreach (FieldInfo fi in cfg.GetType().GetFields())
                    {
                        // The as-cast skips public fields that are not Cfg settings.
                        Cfg c = fi.GetValue(cfg) as Cfg;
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
                }
        }
    }
}
