/*
 * Accepts the host command SP with parameters but acts on none of them and replies "*0 ok".
 */
using Peldetix.Firmware.TR;
using Peldetix.Firmware.TR.Drivers.DrvHost;


namespace Peldetix.Firmware.TR.Drivers.DrvHost.CMD
{
    class HostCMD_SetProtocol : HostCMD
    {
        internal HostCMD_SetProtocol()
            : base("SP", "Set Protocol", false, HOption.Option_Empty_Params)
        {
        }

        internal override void Execute(SubCommand SubCommand, HOption Option, string[] prms, string prm, ref string resp)
        {
            // Reply only; no state changes here.
            resp = "*0 ok";
        }
    }
}
