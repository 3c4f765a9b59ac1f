/*
 * Answers the host query ?XT with the current local time. It sends either a ten-digit DDMMYYhhmm
 * string or, with option L, the raw DateTime ticks, which are the two forms XT accepts back.
 */
using System;

using Peldetix.Library.CE;

using Peldetix.Firmware.TR;
using Peldetix.Firmware.TR.Drivers.DrvHost;

namespace Peldetix.Firmware.TR.Drivers.DrvHost.CMD
{
    class HostCMD_GetTime : HostCMD
    {
        internal HostCMD_GetTime()
            : base("?XT", "Get Time", false, new HOption[] { HOption.Option_Empty_NoParams, new HOption("L", false) })
        {
        }


        internal override void Execute(SubCommand SubCommand, HOption Option, string[] prms, string prm, ref string resp)
        {
            DateTime now;
            // Option L returns DateTime.Now.Ticks, the same number XT with L takes to set the
            // clock.
            if (Option.strOption == "L")
            {
                resp = DateTime.Now.Ticks.ToString();
                return;
            }
            now = DateTime.Now;

            // Each field is padded to two digits, so day 5, month 3 and hour 9 become 05, 03 and
            // 09. The year keeps only its last two digits and seconds are dropped, giving exactly
            // ten characters.
            resp = String.Format("{0:D2}{1:D2}{2:D2}{3:D2}{4:D2}",
                now.Day,
                now.Month,
                now.Year % 100,
                now.Hour,
                now.Minute
            );
        }
    }
}
