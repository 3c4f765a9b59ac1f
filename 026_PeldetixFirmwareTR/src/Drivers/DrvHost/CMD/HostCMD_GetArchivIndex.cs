/*
 * Registers the host command "?DI" with the HostCMD base, using the empty-option, no-parameter
 * setting. Its Execute body is empty, so the ref reply string stays as the caller supplied it.
 */
using System.Windows.Forms;
using Peldetix.Device.Driver.Flash;
using Peldetix.Firmware.BaseBoards;
using Peldetix.Library.CE;
using Peldetix.Library.CE.Forms;
using Peldetix.Library.TR;
using Peldetix.Library.TR.Devices;
using static Peldetix.Library.TR.TRTypes;

namespace Peldetix.Firmware.TR.Drivers.DrvHost.CMD
{
    class HostCMD_GetArchivIndex : HostCMD
    {

        internal HostCMD_GetArchivIndex()
            : base("?DI", "Get Archive index", false, HOption.Option_Empty_NoParams)
        {
        }

        internal override void Execute(SubCommand SubCommand, HOption Option, string[] prms, string prm, ref string resp)
        {
        }

    }
}
