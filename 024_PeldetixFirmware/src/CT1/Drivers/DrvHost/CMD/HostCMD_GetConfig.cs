/*
 * Host command "?CONF" with empty parameters, answering with the current host measurement
 * parameter set composed as comma-separated key=value text.
 */
namespace Peldetix.Firmware.CT1.Drivers.DrvHost.CMD
{
    class HostCMD_GetConfig : HostCMD
    {
        internal HostCMD_GetConfig()
            : base("?CONF", "Get Config", false, HostCMD.HOption.Option_Empty_Params)
        {
        }
        internal override void Execute(SubCommand SubCommand, HOption Option, string[] prms, string prm, ref string resp)
        {
            resp = HostDrv.MeasParameter.ComposeParameter();
        }
    }
}
