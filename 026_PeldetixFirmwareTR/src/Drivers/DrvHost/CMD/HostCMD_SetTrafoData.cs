/*
 * Creates a new transformer from the "ST" command with option "T"; without an option it only
 * replies with a pointer to "STT". Parameters are parsed into a primary winding combination,
 * vector group, voltage type and tap number ranges, plus an optional second set starting at
 * prms[8]. The parsed values go to _main.CreateTransformer. Failures in the outer parsing or in
 * CreateTransformer reply "*4 Range", and on success resp is left as passed in.
 */
using System;
using Peldetix.DataAdapter;
using static Peldetix.DataAdapter.TrafoProfilStructure;
using System.Windows.Forms;
using Peldetix.Device.Driver.Flash;
using Peldetix.Firmware.BaseBoards;
using Peldetix.Firmware.TR.DataAdapters;
using Peldetix.Firmware.TR.FirmwareUpdate;
using Peldetix.Firmware.TR.LicenseManager;
using Peldetix.Firmware.TR.Res;
using Peldetix.Library.CE;
using Peldetix.Library.CE.Forms;
using Peldetix.Library.TR;
using Peldetix.Library.TR.Devices;
using static Peldetix.Library.TR.TRTypes;

namespace Peldetix.Firmware.TR.Drivers.DrvHost.CMD
{
    class HostCMD_SetTrafoData : HostCMD
    {
    

        internal HostCMD_SetTrafoData()
            : base("ST", "Set Trafo Data", false, new HOption[] { HOption.Option_Empty_Params, new HOption("T", true) }, _main)
        {
        }

        internal override void Execute(SubCommand SubCommand, HOption Option, string[] prms, string prm, ref string resp)
        {
            ProfilTypes.TrafoCombinations trafoCombinationPrim = null;
            ProfilTypes.VectorGroups vectorGrp = null;
            ProfilTypes.VoltageType voltagetype = null;
            // The defaults of 0 and null stay in place for any value the inner try blocks did not
            // reach, and they are passed to CreateTransformer unchanged.
            int unompriHigh = 0;
            int unompriHigh1 = 0;
            int unompriLow = 0;
            int unompriLow1 = 0;
            ProfilTypes.TrafoCombinations trafoCombinationSec = null;
            ProfilTypes.VectorGroups vectorGrpSec = null;
            ProfilTypes.VoltageType voltagetypeSec = null;
            int unomsecHigh = 0;
            int unomsecLow = 0;
            if (String.IsNullOrEmpty(Option.strOption))
            {
                resp = "*1 Use new Command STT instead";
                return;
            }

            switch (Option.strOption)
            {
                case "T":
                    try
                    {
                        // prms[0] and prms[1] name the two windings and are lower-cased before
                        // lookup; their combination with the configured standard gives the primary
                        // trafo combination.
                        var winding1 = ProfilTypes.GetWinding(prms[0].ToString().ToLower());
                        var winding2 = ProfilTypes.GetWinding(prms[1].ToString().ToLower());
                        var combPrim = ProfilTypes.GetWindingCombination(winding1, winding2);
                        trafoCombinationPrim = ProfilTypes.GetTrafoCombination(combPrim, _config.Standard);
                        try
                        {
                            vectorGrp = ProfilTypes.VectorGroups.Get(prms[2].ToString());
                            voltagetype = ProfilTypes.VoltageType.GetVoltageType(prms[3]);
                            var numHigh = Convert.ToInt16(prms[4]);
                            unompriHigh = Convert.ToInt16(prms[5]);
                            // Each range ends at start plus count minus one, so a count of 5
                            // starting at 1 gives 1 to 5.
                            unompriHigh1 = unompriHigh + numHigh - 1;
                            var numLow = Convert.ToInt16(prms[6]);
                            unompriLow = Convert.ToInt16(prms[7]);
                            unompriLow1 = unompriLow + numLow - 1;
                        }
                        catch { }
                        // More than eight parameters add a second combination of the first winding
                        // with the one named in prms[8]. It is read with the same layout but only
                        // one tap range.
                        if (prms.Length > 8)
                        {
                            var winding3 = ProfilTypes.GetWinding(prms[8].ToString().ToLower());
                            var combSec = ProfilTypes.GetWindingCombination(winding1, winding3);
                            trafoCombinationSec = ProfilTypes.GetTrafoCombination(combSec, _config.Standard);
                            try
                            {
                                vectorGrpSec = ProfilTypes.VectorGroups.Get(prms[9].ToString());
                                voltagetypeSec = ProfilTypes.VoltageType.GetVoltageType(prms[10]);
                                var numHigh = Convert.ToInt16(prms[11]);
                                unomsecHigh = Convert.ToInt16(prms[12]);
                                // unomsecLow receives the end of the range that starts at
                                // unomsecHigh; a count of 3 from 2 ends at 4.
                                unomsecLow = unomsecHigh + numHigh - 1;
                            }
                            catch { }
                        }
                    }
                    catch
                    {
                        resp = "*4 Range";
                        return;
                    }
                    break;
                default:
                    break;
            }

            try
            {
                _main.CreateTransformer(trafoCombinationPrim, voltagetype, vectorGrp, unompriHigh, unompriHigh1, unompriLow, unompriLow1, trafoCombinationSec, voltagetypeSec, vectorGrpSec, unomsecHigh, unomsecLow);
            }
            catch
                (Exception)
            {
                resp = "*4 Range";
                return;

            }
            catch
            {
                resp = "*4 Range";
                return;
            }
        }
    }
}
