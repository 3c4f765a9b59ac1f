/*
 * Handles the parameterless REBOOT host command by asking WinCE for a reboot and then answering *0
 * ok.
 */
using Peldetix.Library.CE;

namespace Peldetix.Firmware.CT1.Drivers.DrvHost.CMD
{
    internal class HostCMD_Reboot : HostCMD
    {
        internal HostCMD_Reboot()
            : base("REBOOT", "Reboot CTT1", false, HOption.Option_Empty_NoParams)
        { }

        internal override void Execute(SubCommand SubCommand, HOption Option, string[] prms, string prm, ref string resp)
        {
            WinCE.Reboot(2000);
            resp = "*0 ok";
        }
    }
}
