/*
 * Registers the host command "CM" with the HostCMD base, passing the text "Clear Dataset", false
 * and the empty-parameter option. Execute has an empty body, so the reply passed by ref comes back
 * unchanged.
 */
using static Peldetix.DataAdapter.TrafoProfilStructure;
using Peldetix.DataAdapter;
using System.Windows.Forms;
using Peldetix.Firmware.BaseBoards;
using Peldetix.Firmware.TR.DataAdapters;
using Peldetix.Library.CE;
using Peldetix.Library.CE.Forms;
using Peldetix.Library.TR;
using Peldetix.Library.TR.Devices;
using static Peldetix.Library.TR.TRTypes;

namespace Peldetix.Firmware.TR.Drivers.DrvHost.CMD
{
    class HostCMD_ClearDataSet : HostCMD
    {
        internal HostCMD_ClearDataSet()
            : base("CM", "Clear Dataset", false, HOption.Option_Empty_Params)
        {
        }

        internal override void Execute(SubCommand SubCommand, HOption Option, string[] prms, string prm, ref string resp)
        {
        }

    }
}
