/*
 * Handles the parameterless XSU host command; the reply is set to *0 ok before the screen snapshot
 * is taken, so the reply does not depend on the snapshot's outcome.
 */
using Peldetix.Firmware.BaseBoards;
using Peldetix.Firmware.BaseBoards.CT1;
using Peldetix.Firmware.CT1.Drivers.DrvHost.CMD;

using Peldetix.Library.CE.BaseBoards;
using Peldetix.Library.CE;

namespace Peldetix.Firmware.CT1.Drivers.DrvHost.CMD
{
    internal class HostCMD_ScreenShot : HostCMD
    {
        internal HostCMD_ScreenShot()
            : base("XSU", "ScreenShot to USB", false, HOption.Option_Empty_NoParams)
        { }

        internal override void Execute(SubCommand SubCommand, HOption Option, string[] prms, string prm, ref string resp)
        {
            resp = "*0 ok";
            Main.DoSnapScreen(false);
        }
    }
}
