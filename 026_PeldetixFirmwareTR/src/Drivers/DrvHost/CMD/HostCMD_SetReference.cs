/*
 * Rewrites nominal tap voltages of the current transformer for "SR", then saves the profile and
 * replies "*0 ok". prms[0] selects the mode: "0" zeroes every tap of every winding system, "1" and
 * "2" set whole groups of taps, and "3" sets one tap's voltage and optionally its name. An unknown
 * mode changes nothing but still saves and answers ok.
 */
using Peldetix.DataAdapter;
using static Peldetix.DataAdapter.TrafoProfilStructure;
using System.Windows.Forms;
using Peldetix.Device.Driver.Flash;
using Peldetix.Firmware.BaseBoards;
using Peldetix.Firmware.TR.DataAdapters;
using Peldetix.Firmware.TR.LicenseManager;
using Peldetix.Library.CE;
using Peldetix.Library.CE.Forms;
using Peldetix.Library.TR;
using Peldetix.Library.TR.Devices;
using static Peldetix.Library.TR.TRTypes;

namespace Peldetix.Firmware.TR.Drivers.DrvHost.CMD
{
    class HostCMD_SetReference : HostCMD
    {
    

        internal HostCMD_SetReference()
            : base("SR", "Set Reference", false, HOption.Option_Empty_Params)
        {
        }

        internal override void Execute(SubCommand SubCommand, HOption Option, string[] prms, string prm, ref string resp)
        {
            DataAdapterMeasurement trafoProfil = _config.CurrentTransformer;
            // wiSysLow is the winding system looked up as Secondary; modes 1 and 2 write their
            // "high" value into its taps.
            WindingSystemRow wiSysLow = trafoProfil.GetWindingSystem(DataAdapter.DataAdapter.WS.Secondary);
            switch (prms[0])
            {
                case "0":
                    foreach (WindingSystemRow row in trafoProfil.WindingSystems)
                    {
                        foreach (SetupTapsRow tap in trafoProfil.GetTaps(row))
                        {
                            tap.Unom = 0;
                        }
                    }
                    break;
                case "1":
                    float low = System.Convert.ToSingle(prms[1]);
                    // Mode 1 passes prms[1] and the first vector group's TrafoCombi to CalcVR and
                    // writes the result to the Secondary taps. It then sets every tap of each
                    // vector group's WSSecondary to 1. Because that loop runs last, a winding
                    // reached both ways ends with 1.
                    float high = ProfilTypes.CalcVR(low, trafoProfil.VectorGroups[0].TrafoCombi);
                    foreach (SetupTapsRow taphigh in trafoProfil.GetTaps(wiSysLow))
                    {
                        taphigh.Unom = high;
                    }
                    foreach (VectorGroupsRow vg in trafoProfil.VectorGroups)
                    {
                        foreach (SetupTapsRow tapLow in trafoProfil.GetTaps(vg.WSSecondary))
                        {
                            tapLow.Unom = 1;
                        }
                    }
                    break;
                case "2":
                    // Mode 2 multiplies both parameters by 1000, so "0.4" becomes 400. As in mode
                    // 1, the WSSecondary loop runs last and wins.
                    float high2 = System.Convert.ToSingle(prms[1]) * 1000;
                    float low2 = System.Convert.ToSingle(prms[2]) * 1000;
                    foreach (SetupTapsRow taphigh in trafoProfil.GetTaps(wiSysLow))
                    {
                        taphigh.Unom = high2;
                    }
                    foreach (VectorGroupsRow vg in trafoProfil.VectorGroups)
                    {
                        foreach (SetupTapsRow tapLow in trafoProfil.GetTaps(vg.WSSecondary))
                        {
                            tapLow.Unom = low2;
                        }
                    }
                    break;
                case "3":
                    // Mode 3 reads a winding-system number, a tap index and a value, and takes an
                    // optional fifth parameter as the tap name.
                    DataAdapter.DataAdapter.WS ws = (DataAdapter.DataAdapter.WS)System.Convert.ToInt16(prms[1]);
                    int index = System.Convert.ToInt32(prms[2]);
                    float fWert = System.Convert.ToSingle(prms[3]);
                    WindingSystemRow wsys = trafoProfil.GetWindingSystem(ws);
                    SetupTapsRow tap2 = trafoProfil.GetTaps(wsys)[index];
                    tap2.Unom = fWert;
                    if (prms.Length > 4)
                        tap2.Bezeichnung = prms[4];
                    break;

            }
            trafoProfil.SaveProfil();
            resp = "*0 ok";
        }
    }
}
