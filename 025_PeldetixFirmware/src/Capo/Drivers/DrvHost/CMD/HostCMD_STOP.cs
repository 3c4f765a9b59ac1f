/*
 * Stops the running measurement on host request: it first clears the flags that show and fully
 * report results, then asks device control to stop, and always answers "*0 ok".
 */
using System;
using Peldetix.Firmware.Capo.Drivers.DrvHost;
using Peldetix.Library.CE.Misc;
using Peldetix.Library.CTD;
using Peldetix.Library.CTD.Devices;

namespace Peldetix.Firmware.Capo.Drivers.DrvHost.CMD
{
    class HostCMD_STOP : HostCMD
    {
        public HostCMD_STOP()
            : base("STOP", "Stop", false, HOption.Option_Empty_NoParams)
        {  }

        internal override void Execute(SubCommand SubCommand, HOption Option, string[] prms, String prm, ref String resp)
        {
            // stop measurement
            CMDStartShowResults = false;
            CMDFullResults = false;

            _main.DC.StopMeasurement();
           
            resp = "*0 ok";
        }
    }
}
