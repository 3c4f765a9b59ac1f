/*
 * Answers the host command ?XT with the current local time, either as DDMMYYhhmm text or, with
 * option L, as the raw DateTime tick count.
 */
using System;
using Microsoft.Win32;

// request time - "DDMMYYhhmm"
namespace Peldetix.Firmware.Capo.Drivers.DrvHost.CMD
{
    class HostCMD_GetTime : HostCMD
    {
        internal HostCMD_GetTime()
            : base("?XT", "Get Time", false, new HOption[]{
                HOption.Option_Empty_NoParams, new HOption("L", false)})
        {
        }

        internal override void Execute(SubCommand SubCommand, HOption Option, string[] prms, string prm, ref string resp)
        {
            if (Option.strOption == "L")
                resp = DateTime.Now.Ticks.ToString();
            else
            {
                DateTime dt = DateTime.Now;
                // Every field has two digits with leading zeros, and the year keeps only its last
                // two digits, so 5 March 2024 14:07 gives 0503241407.
                resp = String.Format("{0:D2}{1:D2}{2:D2}{3:D2}{4:D2}", dt.Day, dt.Month, dt.Year % 100, dt.Hour, dt.Minute);
            }
        }
    }


}
