/*
 * Builds the "?RE" reply describing the relay configuration of the current vector group. With no
 * parameter or an empty first parameter, the transformer comes from the Config singleton and the
 * vector group from _main; any non-empty parameter throws NotSupportedException. The profile's
 * standard and a relay combination from TrafoCombi and Kennzahl give one configuration string per
 * phase.
 */
using Peldetix.DataAdapter;
using static Peldetix.DataAdapter.TrafoProfilStructure;
using System.Windows.Forms;
using Peldetix.Firmware.BaseBoards;
using Peldetix.Firmware.TR.DataAdapters;
using Peldetix.Library.CE;
using Peldetix.Library.CE.Forms;
using Peldetix.Library.TR;
using Peldetix.Library.TR.Devices;
using static Peldetix.Library.TR.TRTypes;
using System;

namespace Peldetix.Firmware.TR.Drivers.DrvHost.CMD
{
    class HostCMD_GetRelaisConf : HostCMD
    {
        internal HostCMD_GetRelaisConf()
            : base("?RE", "Get Relais Config", false, HOption.Option_Empty_Params)
        {
        }

        internal override void Execute(SubCommand SubCommand, HOption Option, string[] prms, string prm, ref string resp)
        {
            Transformer trafo = null;
            VectorGroupsRow vectorGrp = null;
            if (prms.Length == 0 || string.IsNullOrEmpty(prms[0]))
            {
                Config config = Config.GetInstance;
                trafo = config.CurrentTransformer;
                vectorGrp = _main.CurrentVector;
            }
            else
                throw new NotSupportedException();

            clStandard standard = clStandard.Get(trafo.Profil.Standard);
            RelaisCombination relConfVec;
            relConfVec = ProfilTypes.GetRelaisCombination(vectorGrp.TrafoCombi, vectorGrp.Kennzahl);
            // The reply fields are the command, the vector group's short caption, and then the
            // relay settings of phases A, B and C, all for the primary winding system.
            resp = string.Format("{0},{1},{2},{3},{4}", SubCommand.Command, vectorGrp.CaptionShortAlone,
                standard.GetRelaisConf(relConfVec, 'A', DataAdapter.DataAdapter.WS.Primary),
                standard.GetRelaisConf(relConfVec, 'B', DataAdapter.DataAdapter.WS.Primary),
                standard.GetRelaisConf(relConfVec, 'C', DataAdapter.DataAdapter.WS.Primary));
        }

    }
}
