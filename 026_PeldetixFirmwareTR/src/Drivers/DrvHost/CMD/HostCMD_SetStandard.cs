/*
 * Handles the host command SETSTD, which selects the configured standard by short name or by
 * numeric id; it is the write side of ?SETSTD.
 */
using System;

using Peldetix.DataAdapter;

using Peldetix.Firmware.TR;
using Peldetix.Firmware.TR.Drivers.DrvHost;

using System.Globalization;

namespace Peldetix.Firmware.TR.Drivers.DrvHost.CMD
{
    class HostCMD_SetStandard : HostCMD
    {
        internal HostCMD_SetStandard()
            : base("SETSTD", "Set Standard", false, HOption.Option_Empty_Params)
        {
        }

        internal override void Execute(SubCommand SubCommand, HOption Option, string[] prms, string prm, ref string resp)
        {
            // Upper-casing with the invariant culture keeps the result independent of the device
            // culture. Comparison is then exact, so lower-case input matches an upper-case
            // NameKurz.
            String s = prms[0].ToUpper(CultureInfo.InvariantCulture);
            foreach (clStandard std in clStandard.All)
            {
                // The first entry in All whose short name or decimal id equals the text wins. With
                // no match the standard stays unchanged and the reply is "*4 Range".
                if (
                    (s == std.NameKurz) ||
                    (((int)std.Id).ToString() == s)
                    )
                {
                    _config.Standard = std.Id;
                    resp = "*0 ok";
                    return;
                }
            }
            resp = "*4 Range";
        }
    }
}
