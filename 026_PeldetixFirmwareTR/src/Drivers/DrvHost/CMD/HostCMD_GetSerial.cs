/*
 * Answers the host command GS with the device serial number, preceded by the command text.
 */
using System;

using Peldetix.Firmware.TR;
using Peldetix.Firmware.TR.Drivers.DrvHost;


namespace Peldetix.Firmware.TR.Drivers.DrvHost.CMD
{
    class HostCMD_GetSerial : HostCMD
    {
        internal HostCMD_GetSerial()
            : base("GS", "Get Serial number", false, HOption.Option_Empty_NoParams)
        {
        }

        internal override void Execute(SubCommand SubCommand, HOption Option, string[] prms, string prm, ref string resp)
        {
            // The reply is the received command text, one space, then strSN, so a serial of 12345
            // is sent as "GS 12345".
            resp = String.Format("{0} {1}", SubCommand.Command, _Device.Equip.strSN);
        }
    }
}
