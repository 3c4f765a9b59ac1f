/*
 * Answers the host command XT by setting the local clock, either from a DDMMYYhhmm string or, with
 * option L, from a DateTime tick count. On success resp is left unchanged, and any parse, range or
 * clock-setting failure gives "*4 Range".
 */
using System;

using Microsoft.Win32;
namespace Peldetix.Firmware.Capo.Drivers.DrvHost.CMD
{
    class HostCMD_SetTime : HostCMD
    {
        internal HostCMD_SetTime()
            : base("XT", "Set Time", false, new HOption[]{
                HOption.Option_Empty_Params, new HOption("L", true)})
        {
        }

        internal override void Execute(SubCommand SubCommand, HOption Option, string[] prms, string prm, ref string resp)
        {
            string sp1 = prms[0];
            try
            {
                // set time
                if (Option.strOption == "L")
                {
                    // The parameter is a tick count in the same form that ?XT L returns, and it is
                    // taken as local time.
                    Int64 utc = Convert.ToInt64(prms[0]);
                    DateTime dt = new DateTime(utc, DateTimeKind.Local);
                    bool result = Peldetix.Library.CE.WinCE.SetLocalTime(dt);
                    if (!result)
                        resp = "*4 Range";
                }
                else if (sp1.Length != 10)
                    resp = "*4 Range";
                else
                {
                    // DDMMYYhhmm
                    DateTime dt = new DateTime(
                        Convert.ToInt32(sp1.Substring(4, 2)) + 2000,
                        Convert.ToInt32(sp1.Substring(2, 2)),
                        Convert.ToInt32(sp1.Substring(0, 2)),
                        Convert.ToInt32(sp1.Substring(6, 2)),
                        Convert.ToInt32(sp1.Substring(8, 2)), 0);
                    // Two-digit years are read as 20YY, so 0503241407 becomes 5 March 2024
                    // 14:07:00. Impossible day, month or hour values make the DateTime constructor
                    // throw, and the catch turns that into "*4 Range".
                    bool result = Peldetix.Library.CE.WinCE.SetLocalTime(dt);
                    if (!result)
                        resp = "*4 Range";
                }
            }
            catch
            {
                resp = "*4 Range";
            }
        }
    }
}
