/*
 * Registers host command "CMP" with the HostCMD base, marked to take no parameters. Execute has an
 * empty body, so the reply string passed by ref comes back unchanged.
 */
using System.Windows.Forms;
using Peldetix.Device.Driver.Flash;
using Peldetix.Firmware.BaseBoards;
using Peldetix.Library.CE;
using Peldetix.Library.CE.Forms;
using Peldetix.Library.TR;
using Peldetix.Library.TR.Devices;

namespace Peldetix.Firmware.TR.Drivers.DrvHost.CMD
{
    class HostCMD_PackArchiv : HostCMD
    {
        internal HostCMD_PackArchiv()
            : base("CMP", "PackArchiv", false, HOption.Option_Empty_NoParams)
        {
        }

        internal override void Execute(SubCommand SubCommand, HOption Option, string[] prms, string prm, ref string resp)
        {
        }
    }
}
