/*
 * Answers transformer-type queries about the current transformer. "GT" replies with a pointer to
 * "?TT", and "?DT" replies with a fixed "*1 unkn". "?TT" lists the primary and secondary winding
 * ids, the vector group, the test voltage type code, and for each winding its tap count and first
 * tap name. When a tertiary winding system exists, five more fields for it are appended.
 */
using static Peldetix.DataAdapter.TrafoProfilStructure;
using Peldetix.DataAdapter;
using System.Windows.Forms;
using Peldetix.Device.Driver.Flash;
using Peldetix.Firmware.BaseBoards;
using Peldetix.Firmware.TR.LicenseManager;
using Peldetix.Library.CE;
using Peldetix.Library.CE.Forms;
using Peldetix.Library.TR;
using Peldetix.Library.TR.Devices;
using static Peldetix.Library.TR.TRTypes;

namespace Peldetix.Firmware.TR.Drivers.DrvHost.CMD
{
    class HostCMD_GetTrafoData : HostCMD
    {
        static HostCMD.SubCommand subCmd_GetTrafoData = new HostCMD.SubCommand("GT", "Get Trafo Data", HOption.Option_Empty_NoParams);
        static HostCMD.SubCommand subCmd_GetTrafoType = new HostCMD.SubCommand("?TT", "Get Trafo Type", HOption.Option_Empty_NoParams);
        static HostCMD.SubCommand subCmd_GetTrafoTypeArchiv = new HostCMD.SubCommand("?DT", "Get Trafo Type", HOption.Option_Empty_Params);

        internal HostCMD_GetTrafoData()
            : base(new HostCMD.SubCommand[] { subCmd_GetTrafoData, subCmd_GetTrafoType, subCmd_GetTrafoTypeArchiv }, false)
        {
        }

        internal override void Execute(SubCommand SubCommand, HOption Option, string[] prms, string prm, ref string resp)
        {
            Config config = Config.GetInstance;
            if (SubCommand == subCmd_GetTrafoData)
            {
                resp = "*1 Use command ?TT";
                return;
            }
            else if (SubCommand == subCmd_GetTrafoType)
            {
                // Taps are fetched separately for the primary and secondary winding systems, while
                // the vector group is taken from the secondary one.
                DataAdapter.TrafoProfilStructure.SetupTapsRow[] tapP = config.CurrentTransformer.GetTaps(config.CurrentTransformerWPrim);
                DataAdapter.TrafoProfilStructure.SetupTapsRow[] tapS = config.CurrentTransformer.GetTaps(config.CurrentTransformerWSec);
                DataAdapter.TrafoProfilStructure.VectorGroupsRow vec = config.CurrentTransformer.GetVectorGroup(config.CurrentTransformerWSec);

                // Each winding needs at least one tap, because the name of element 0 is read; an
                // empty tap array throws here.
                resp = string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8}", SubCommand.Command,
                    DataAdapter.ProfilTypes.GetWinding(config.CurrentTransformerWPrim.Schaltgruppe).PrimId,
                    DataAdapter.ProfilTypes.GetWinding(config.CurrentTransformerWSec.Schaltgruppe).SecId,
                    vec.VectorGroup,
                    DataAdapter.ProfilTypes.VoltageType.GetVoltageType(vec.TRUtest).TRMk2Code,
                    tapP.Length, tapP[0].Bezeichnung, tapS.Length, tapS[0].Bezeichnung
                    );

                // Without a tertiary winding system the reply stays at nine fields. With one, its
                // id is read through SecId, followed by its vector group, voltage type code, tap
                // count and first tap name.
                if (config.CurrentTransformerWTer != null)
                {
                    DataAdapter.TrafoProfilStructure.SetupTapsRow[] tapT = config.CurrentTransformer.GetTaps(config.CurrentTransformerWTer);
                    DataAdapter.TrafoProfilStructure.VectorGroupsRow vecT = config.CurrentTransformer.GetVectorGroup(config.CurrentTransformerWTer);

                    resp += string.Format(",{0},{1},{2},{3},{4}",
                        DataAdapter.ProfilTypes.GetWinding(config.CurrentTransformerWTer.Schaltgruppe).SecId,
                        vecT.VectorGroup,
                        DataAdapter.ProfilTypes.VoltageType.GetVoltageType(vecT.TRUtest).TRMk2Code,
                        tapT.Length, tapT[0].Bezeichnung
                        );
                }
            }
            else if (SubCommand == subCmd_GetTrafoTypeArchiv)
            {
                resp = "*1 unkn";
                return;
            }
        }

    }
}
