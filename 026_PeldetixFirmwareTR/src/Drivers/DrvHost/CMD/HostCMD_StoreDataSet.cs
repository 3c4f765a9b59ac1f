/*
 * Registers host command "SM" as "Store Actual Dataset" with the empty-parameter option. Execute
 * has an empty body and leaves the ref reply untouched.
 */
using System.Windows.Forms;
using Peldetix.Firmware.BaseBoards;
using Peldetix.Library.CE.Forms;
using Peldetix.Library.TR;
using Peldetix.Library.TR.Devices;

namespace Peldetix.Firmware.TR.Drivers.DrvHost.CMD
{
    class HostCMD_StoreDataSet : HostCMD
    {

        internal HostCMD_StoreDataSet()
            : base("SM", "Store Actual Dataset", false, HOption.Option_Empty_Params)
        {
        }

        internal override void Execute(SubCommand SubCommand, HOption Option, string[] prms, string prm, ref string resp)
        {
        }

    }
}
