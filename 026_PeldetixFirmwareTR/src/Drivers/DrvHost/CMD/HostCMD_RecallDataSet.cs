/*
 * Registers host command "GM" with the text "Recall Dataset" and the empty-parameter option.
 * Execute has an empty body, so the dispatcher's reply string stays as it was when passed by ref.
 */
using static Peldetix.DataAdapter.TrafoProfilStructure;
using Peldetix.DataAdapter;
using System.Windows.Forms;
using Peldetix.Device.Driver.Flash;
using Peldetix.Firmware.BaseBoards;
using Peldetix.Firmware.TR.DataAdapters;
using Peldetix.Library.CE;
using Peldetix.Library.CE.Forms;
using Peldetix.Library.TR;
using Peldetix.Library.TR.Devices;
using static Peldetix.Library.TR.TRTypes;

namespace Peldetix.Firmware.TR.Drivers.DrvHost.CMD
{
    class HostCMD_RecallDataSet : HostCMD
    {

        internal HostCMD_RecallDataSet()
            : base("GM", "Recall Dataset", false, HOption.Option_Empty_Params)
        {
        }

        internal override void Execute(SubCommand SubCommand, HOption Option, string[] prms, string prm, ref string resp)
        {
        }

    }
}
