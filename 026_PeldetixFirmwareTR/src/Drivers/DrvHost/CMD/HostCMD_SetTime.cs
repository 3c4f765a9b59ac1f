/*
 * Handles the host command XT, which sets the device's local clock. It takes either raw ticks with
 * option L or a ten-digit DDMMYYhhmm string, the same two forms ?XT returns.
 */
using System;

using Peldetix.Library.CE;

using Peldetix.Firmware.TR;
using Peldetix.Firmware.TR.Drivers.DrvHost;

namespace Peldetix.Firmware.TR.Drivers.DrvHost.CMD
{
    class HostCMD_SetTime : HostCMD
    {
        internal HostCMD_SetTime()
            : base("XT", "Set Time", false, new HOption[] { HOption.Option_Empty_Params, new HOption("L", true) })
        {
        }

        internal override void Execute(SubCommand SubCommand, HOption Option, string[] prms, string prm, ref string resp)
        {
            string datestr = prms[0];
            try
            {
                if (Option.strOption == "L")
                {
                    // Option L takes a ticks value as produced by ?XT with L; if SetLocalTime
                    // returns false, the reply is "*4 Range".
                    Int64 lTemp = Convert.ToInt64(prms[0]);
                    DateTime dt = new DateTime(lTemp, DateTimeKind.Local);
                    Boolean fRes = WinCE.SetLocalTime(dt);
                    if (!fRes) resp = "*4 Range";
                }
                else
                {
                    // Length is checked before parsing. For example, "0503310907" gives day 05,
                    // month 03, year 2031, 09:07 with seconds set to zero; two-digit years map
                    // into 2000 to 2099.
                    if (datestr.Length != 10)
                    {
                        resp = "*4 Range";
                    }
                    else
                    {
                        DateTime dt = new DateTime(
                            2000 + Convert.ToInt32(datestr.Substring(4, 2)),
                            Convert.ToInt32(datestr.Substring(2, 2)),
                            Convert.ToInt32(datestr.Substring(0, 2)),
                            Convert.ToInt32(datestr.Substring(6, 2)),
                            Convert.ToInt32(datestr.Substring(8, 2)),
                            0);
                        Boolean fRes = WinCE.SetLocalTime(dt);
                        if (!fRes) resp = "*4 Range";
                    }
                }
            }
            catch
            {
                // A non-numeric field, an impossible value such as month 13, or a missing
                // parameter in the string form all end up here as "*4 Range".
                resp = "*4 Range";
            }
        }
    }
}
