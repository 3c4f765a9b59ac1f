/*
 * Answers the get-config host command with the stored host measurement parameters, written as
 * comma-separated key=value pairs for U, F, T, C and M.
 */
using System;
using Peldetix.Firmware.Capo.Drivers.DrvHost;

namespace Peldetix.Firmware.Capo.Drivers.DrvHost.CMD
{
    class HostCMD_GetConfig : HostCMD
    {
        public HostCMD_GetConfig() : base("?CONF", "Get Config", false, HOption.Option_Empty_Params) {  }

        internal override void Execute(SubCommand SubCommand, HOption Option, string[] prms, String prm, ref String resp)
        {
            resp = HostDrv.MeasParameter.ComposeParameter();
        }

    }
}
