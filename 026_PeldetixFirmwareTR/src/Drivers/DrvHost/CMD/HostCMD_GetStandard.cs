/*
 * Answers the host query ?SETSTD with the short name of the currently configured standard, the
 * read side of SETSTD.
 */
using Peldetix.Library.CE;

using Peldetix.DataAdapter;

using Peldetix.Firmware.TR;
using Peldetix.Firmware.TR.Drivers.DrvHost;

namespace Peldetix.Firmware.TR.Drivers.DrvHost.CMD
{
    class HostCMD_GetStandard : HostCMD
    {
        internal HostCMD_GetStandard()
            : base("?SETSTD", "Get Standard", false, HOption.Option_Empty_NoParams)
        {
        }

        internal override void Execute(SubCommand SubCommand, HOption Option, string[] prms, string prm, ref string resp)
        {
            // Looks up the standard record for the configured id and returns its NameKurz.
            resp = clStandard.Get(_config.Standard).NameKurz;
        }
    }
}
