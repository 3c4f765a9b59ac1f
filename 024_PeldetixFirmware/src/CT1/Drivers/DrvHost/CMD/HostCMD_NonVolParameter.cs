/*
 * Lets the host read, change and persist device parameters by field name through a flat,
 * reflection-accessed copy of the device parameter set. The first command builds that copy, an
 * Xfer, from system info read off the device and caches it in a static field. SET edits only the
 * cached copy. GET and SHOWALL read it, and SAVE copies it back into the device parameters, writes
 * them to the device, then drops the cache so the next command reads fresh values. CAL bypasses
 * the cache and returns the device's adjustment report.
 */
using System;
using Peldetix.Library.CT1;
using Peldetix.Library.CE.DeviceControl;

namespace Peldetix.Firmware.CT1.Drivers.DrvHost.CMD
{
    public class HostCMD_NonVolParameter : HostCMD
    {
        /// <summary>
        /// Cached parameter copy shared by all instances of this command; null until the first
        /// successful system-info read and again after a SAVE.
        /// </summary>
        private static Xfer xfr;

        public HostCMD_NonVolParameter() : 
            base("XPARA", "Set/Get Parameters",false,
                new HOption[] { new HOption("SET", true), new HOption("GET", true), 
                                new HOption("SAVE", true), new HOption("SHOWALL", false), 
                                new HOption("CAL", true)
                }) { }

        /// <summary>
        /// Appends the public field names of type t, separated by commas, with no comma before the
        /// first name of this call.
        /// </summary>
        private void ListMembers(System.Text.StringBuilder sb, Type t)
        {
            bool first = true;
            foreach (var i in t.GetFields())
            {
                if (!first) 
                    sb.Append(",");
                first = false;
                sb.Append(i.Name);
            }
        }

        internal override void Execute(SubCommand SubCommand, HOption Option, string[] prms, string prm, ref string resp)
        {
            string Name = prms[0];
            
            // Every option, including CAL, needs a cached copy, so one is built here on first use.
            if (xfr == null)
            {
                Peldetix.Library.CT1.DeviceControlDev dcl = Library.CT1.DeviceControlDev.GetInstance();
                // Waits up to 3000 ms for the system-info read; on any result other than ok the
                // reply is "*2 Error" and xfr stays null, so the next command tries again.
                if (dcl.exeReadSysInfo.GOandWAIT(3000) != ExecAsync.eResp.ok)
                {
                    resp = "*2 Error";
                    return;
                }
                xfr = new Xfer(dcl.Device);
            }

            // prm holds "name=value", for example "CorrUx=1.02" splits into "CorrUx" and "1.02".
            // Only the cached copy changes and resp is left as passed in.
            if (Option.strOption == "SET")
            {
                string[] val = prm.Split('=');
                xfr.SetValue(val[0], val[1]);
            }
            else if (Option.strOption == "GET")
            {
                // With no name, the reply is the bracketed list of ConfigRW field names followed
                // by ConfigR field names.
                if(string.IsNullOrEmpty(Name))
                {
                    var sb = new System.Text.StringBuilder();
                    sb.Append("[");
                    ListMembers(sb,xfr.CfgRW.GetType());
                    ListMembers(sb,xfr.CfgR.GetType());
                    sb.Append("]");

                    resp = sb.ToString();
                    return;
                }

                // ConfigRW is searched before ConfigR, so a name present in both resolves to the
                // ConfigRW field.
                object o = xfr.CfgRW;
                var fi = o.GetType().GetField(Name);
                if (fi == null)
                {
                    o = xfr.CfgR;
                    fi = o.GetType().GetField(Name);
                }
                if (fi == null)
                {
                    resp = "*1 unkn";
                    return;
                }
                // The reply is the field's value text, for example "True" for a set option flag.
                resp = fi.GetValue(o).ToString();
            }
            else if (Option.strOption == "SAVE")
            {
                // SAVE acts only when the first parameter equals the fixed code; any other value,
                // or no parameter, gives "*1 unkn".
                if (prms.Length > 0 && prms[0] == "131199")
                {
                    // The edited values must be copied into the device parameters before the
                    // write, or the device would receive the old values.
                    xfr.Set();
                    // Writes through the shared base-class device control and waits up to 1000 ms.
                    if (HostCMD._dc.exeWriteSysInfo.GOandWAIT(1000) != ExecAsync.eResp.ok)
                    {
                        resp = "*2 Error";
                        return;
                    }
                    resp = "*0 ok";
                    // Re-applies the ActiveSync setting from the configuration after a successful
                    // write.
                    DebugMonitor.EnableActiveSync(Config.GetInstance.ActiveSync);
                    // Drops the cache so the next command re-reads what the device now holds.
                    xfr = null;
                }
                else
                    resp = "*1 unkn";
            }
            else if (Option.strOption == "SHOWALL")
            {
                // Only ConfigRW fields are listed, one "name=value" line each, and the list is
                // closed by the end-of-file marker.
                var sb = new System.Text.StringBuilder();
                foreach (var fi in xfr.CfgRW.GetType().GetFields())
                {
                    sb.Append(fi.Name);
                    sb.Append("=");
                    sb.Append(fi.GetValue(xfr.CfgRW).ToString());
                    sb.AppendLine();
                }
                sb.Append("*eof*\r\n");
                resp = sb.ToString();
            }
            else if (Option.strOption == "CAL")
            {
                var sb = new System.Text.StringBuilder();
                // Uses the device reached through Main, not the cached copy.
                Main.GetInstance().DC.Device.AdjustmentInfo(sb);
                resp = sb.ToString();
            }
        }

        //------------------------

        public class Xfer
        {
            /// <summary>
            /// Device parameter set this copy was taken from and that Set writes back into.
            /// </summary>
            private DeviceParameter p;
            
            /// <summary>
            /// Fills the flat fields from the device parameters. ElvarSN and CorrIxOfs are not
            /// assigned here.
            /// </summary>
            public Xfer(DeviceParameter para)
            {
                p = para;

                CfgR.DeviceSN = p.Equip.iSN;
                CfgRW.CT1Type = (int)p.Equip.CT1Type.Code;
                
                CfgRW.HWMainVers = p.HWMain.Vers.ToString(2);
                CfgRW.HWRelVers = p.HWREL.Vers.ToString(2);
                CfgRW.HWTrafo = p.Trafo.Vers.ToString(2);

                CfgRW.HWElvarVer = p.ELVARHW.Vers.ToString(2);
                CfgRW.FWElvarVer = p.ELVARFW.Vers.ToString(2);

                CfgRW.Opt_OVP = p.OptOVP;
                CfgRW.Opt_ICL = p.OptICL;
                CfgRW.Opt_TR2 = p.OptTR2;

                CfgRW.CorrUx = p.HWMain.KorrUx;
                CfgRW.CorrIx = p.HWMain.KorrIx;
            }

            /// <summary>
            /// Reverse of the constructor. It writes the flat values back into the device
            /// parameters without sending anything to the device.
            /// </summary>
            public void Set()
            {
                p.Equip.iSN = CfgR.DeviceSN;
                p.Equip.SN = string.Empty;
                p.Equip.SN = p.Equip.strSN;
                p.Equip.CT1Type = CTTypes.FindType(CfgRW.CT1Type);

                // new Version throws when the string is not a valid version, for example "abc", so
                // a bad SET value surfaces here during SAVE.
                p.HWMain.Vers = new Version(CfgRW.HWMainVers);
                p.HWREL.Vers = new Version(CfgRW.HWRelVers);
                p.Trafo.Vers = new Version(CfgRW.HWTrafo);

                p.ELVARHW.Vers = new Version(CfgRW.HWElvarVer);
                p.ELVARFW.Vers = new Version(CfgRW.FWElvarVer);

                p.OptOVP = CfgRW.Opt_OVP;
                p.OptICL = CfgRW.Opt_ICL;
                p.OptTR2 = CfgRW.Opt_TR2;

                p.HWMain.KorrUx = CfgRW.CorrUx;
                p.HWMain.KorrIx = CfgRW.CorrIx;
            }

            /// <summary>
            /// Fields listed under GET, SET and SHOWALL.
            /// </summary>
            public ConfigRW CfgRW = new ConfigRW();
            public ConfigR CfgR = new ConfigR();
            
            /// <summary>
            /// Writes Value into the named field of CfgRW, or of CfgR if CfgRW has no such field.
            /// It returns true when the name is unknown or the field type is not handled, and false
            /// after a successful write.
            /// </summary>
            public bool SetValue(string Name, object Value)
            {
                object o = CfgRW;

                var fi = o.GetType().GetField(Name);
                if (fi == null)
                {
                    o = CfgR;

                    fi = o.GetType().GetField(Name);
                    if (fi == null)
                        return true;
                }

                // The conversion is chosen from the runtime type of the current value. For example
                // "true" for Opt_OVP goes through Convert.ToBoolean and "1.5" for CorrUx through
                // Convert.ToSingle.
                var type = fi.GetValue(o).GetType();

                if (type == typeof(float))
                    fi.SetValue(o, Convert.ToSingle(Value));
                else if (type == typeof(string))
                    fi.SetValue(o, Value);
                else if (type == typeof(int))
                    fi.SetValue(o, Convert.ToInt32(Value));
                else if (type == typeof(bool))
                    fi.SetValue(o, Convert.ToBoolean(Value));
                else
                    return true;

                return false;
            }

            /// <summary>
            /// Fields that SET may change and that SHOWALL prints.
            /// </summary>
            public class ConfigRW
            {
                public int CT1Type;
                public string HWMainVers;
                public string HWRelVers;
                public string HWTrafo;

                public string HWElvarVer;
                public string FWElvarVer;
                public bool Opt_OVP;
                public bool Opt_ICL;
                public bool Opt_TR2;

                public float CorrUx;
                public float CorrIx;
                public float CorrIxOfs;
            }

            /// <summary>
            /// Serial-number fields; they are found by GET and SET but are not shown by SHOWALL.
            /// </summary>
            public class ConfigR
            {
                public int DeviceSN;
                public int ElvarSN;
            }
        }
    }



    


}
