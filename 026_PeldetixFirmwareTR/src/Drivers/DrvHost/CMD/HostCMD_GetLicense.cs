/*
 * Answers the host command GETLICENSE by passing back the text that the rent-time license
 * singleton builds.
 */
using Peldetix.Library.CE;

using Peldetix.Firmware.TR;
using Peldetix.Firmware.TR.Drivers.DrvHost;

namespace Peldetix.Firmware.TR.Drivers.DrvHost.CMD
{
    class HostCMD_GetLicense : HostCMD
    {
        internal HostCMD_GetLicense()
            : base("GETLICENSE", "Get License", false, HOption.Option_Empty_NoParams)
        {
        }

        internal override void Execute(SubCommand SubCommand, HOption Option, string[] prms, string prm, ref string resp)
        {
           // Parameters and option are ignored; the reply is exactly what HostGetLicenseInfo
           // returns.
           resp = LicenseManager.RentTime.GetInstance.HostGetLicenseInfo(); 
        }
    }
}
