/*
 * Answers the host command GETLICENSE, which takes no parameters, with the license summary string
 * built by the RentTime singleton.
 */
using Peldetix.Firmware.Capo.LicenseManager;

namespace Peldetix.Firmware.Capo.Drivers.DrvHost.CMD
{
    class HostCMD_GetLicense : HostCMD
    {
        internal HostCMD_GetLicense()
            : base("GETLICENSE", "Get License", false, HOption.Option_Empty_NoParams)
        {
        }

        internal override void Execute(SubCommand SubCommand, HOption Option, string[] prms, string prm, ref string resp)
        {
            resp = RentTime.GetInstance.HostGetLicenseInfo();
        }
    }
}
