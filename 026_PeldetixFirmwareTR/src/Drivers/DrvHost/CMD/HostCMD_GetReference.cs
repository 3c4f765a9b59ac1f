/*
 * Answers four reference-query subcommands through one Execute, which tells them apart by
 * comparing the SubCommand instance with the static fields. Three of them reply with fixed
 * strings. Only "?SR" reads the current transformer from _config: it parses a winding system and a
 * tap index, looks up the tap's Unom, and for a pair of taps also returns the ratio values
 * computed by ProfilTypes.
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
using System;

namespace Peldetix.Firmware.TR.Drivers.DrvHost.CMD
{
    class HostCMD_GetReference : HostCMD
    {
        internal static HostCMD.SubCommand subCmd_GetRefActOld = new HostCMD.SubCommand("GR", "Get Reference of Actual Transformer", HOption.Option_Empty_Params);
        internal static HostCMD.SubCommand subCmd_GetRefArchiv = new HostCMD.SubCommand("?DR", "Get Reference from Archiv", HOption.Option_Empty_Params);
        internal static HostCMD.SubCommand subCmd_GetRefAct = new HostCMD.SubCommand("?TR", "Get Reference of Actual Transformer", HOption.Option_Empty_NoParams);
        internal static HostCMD.SubCommand subCmd_GetRefActNew = new HostCMD.SubCommand("?SR", "Get Reference of Actual Transformer", HOption.Option_Empty_Params);

        /// <summary>
        /// The four subcommands are handed to the base in one array; "?TR" is declared with the
        /// no-parameter option and the other three with the empty-parameter option.
        /// </summary>
        internal HostCMD_GetReference()
            : base(new HostCMD.SubCommand[] { subCmd_GetRefAct, subCmd_GetRefActOld, subCmd_GetRefArchiv, subCmd_GetRefActNew }, false)
        {
        }

        internal override void Execute(SubCommand SubCommand, HOption Option, string[] prms, string prm, ref string resp)
        {
            if (SubCommand == subCmd_GetRefAct)
            {
                // This is a fixed reply, the command text followed by constant fields, and it is
                // identical to the "?DR" reply below.
                resp = string.Format("{0},0,0.1,0.1,1,1,0,0,0.000000,0", SubCommand.Command);
            }
            else if (SubCommand == subCmd_GetRefActNew)
            {
                Transformer trafo = _config.CurrentTransformer;
                // prms[0] is a winding-system number cast to WS and prms[1] is a tap index;
                // missing or non-numeric parameters make Convert or the array access throw here.
                DataAdapter.DataAdapter.WS ws1 = (DataAdapter.DataAdapter.WS)System.Convert.ToInt16(prms[0]);
                int index1 = System.Convert.ToInt32(prms[1]);
                // With four or more parameters a second winding system and tap index are read and
                // both taps are reported. With two or three parameters only the first tap's Unom
                // and name are returned.
                if (prms.Length >= 4)
                {
                    DataAdapter.DataAdapter.WS ws2 = (DataAdapter.DataAdapter.WS)System.Convert.ToInt16(prms[2]);
                    int index2 = System.Convert.ToInt32(prms[3]);
                    WindingSystemRow wiSys1 = trafo.GetWindingSystem(ws1);
                    WindingSystemRow wiSys2 = trafo.GetWindingSystem(ws2);
                    // The vector group comes from the second winding system, and its TrafoCombi
                    // and Kennzahl feed CalcTR for phase 'A'.
                    VectorGroupsRow vecGrpSec = trafo.GetVectorGroup(wiSys2);
                    float value1 = trafo.GetTaps(wiSys1)[index1].Unom;
                    float value2 = trafo.GetTaps(wiSys2)[index2].Unom;

                    float vr = DataAdapter.ProfilTypes.CalcVR(value1, value2);
                    float tr = DataAdapter.ProfilTypes.CalcTR(vecGrpSec.TrafoCombi, value1, value2, vecGrpSec.Kennzahl.i, 'A').Scale(2);

                    // Invariant culture formats the floats with '.' as the decimal separator
                    // whatever the device culture is, so the comma-separated fields stay
                    // unambiguous.
                    resp = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0},{1},{2},{3},{4}", SubCommand.Command, value1, value2, vr, tr);
                }
                else
                {
                    WindingSystemRow wiSys = trafo.GetWindingSystem(ws1);
                    DataAdapter.TrafoProfilStructure.SetupTapsRow tap = trafo.GetTaps(wiSys)[index1];
                    resp = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0},{1},{2}", SubCommand.Command, tap.Unom,  tap.Bezeichnung);
                }
            }
            else if (SubCommand == subCmd_GetRefActOld)
            {
                resp = string.Format("{0},0,0.0,0.0", SubCommand.Command);
            }
            else if (SubCommand == subCmd_GetRefArchiv)
            {
                resp = string.Format("{0},0,0.1,0.1,1,1,0,0,0.000000,0", SubCommand.Command);
            }
        }

    }
}
