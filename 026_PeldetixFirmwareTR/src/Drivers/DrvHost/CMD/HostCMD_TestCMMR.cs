/*
 * Host command XCMMR starts a CMMR measurement on the main form's DC at a voltage type picked from
 * the first parameter, sets the shared HostCMD flags and answers *6 Wait.
 */
namespace Peldetix.Firmware.TR.Drivers.DrvHost.CMD
{
    using System;
    using static Peldetix.DataAdapter.ProfilTypes;

    internal class HostCMD_TestCMMR : HostCMD
    {
        internal HostCMD_TestCMMR() : base("XCMMR", "Measure CMMR", true, HOption.Option_Empty_Params){}

        internal override void Execute(SubCommand SubCommand, HOption Option, string[] prms, string prm, ref string resp)
        {
            Main FormMain = Main.GetInstance();
            Peldetix.DataAdapter.ProfilTypes.VoltageType _VType = null;

            // The codes are not the voltages: "05" selects 250V, "1" selects 100V and "8" selects
            // 40V; "5" or anything else answers *4 Range without starting.
            if (prms[0] == "05")
            {
                _VType = Peldetix.DataAdapter.ProfilTypes.VoltageType.Voltage_250V;
            }
            else if (prms[0] == "1")
            {
                _VType = Peldetix.DataAdapter.ProfilTypes.VoltageType.Voltage_100V;
            }
            else if (prms[0] == "8")
            {
                _VType = Peldetix.DataAdapter.ProfilTypes.VoltageType.Voltage_40V;

            }
            else
            {
                resp = "*4 Range";
                return;
            }

            FormMain.DC.StartCMMR(_VType);
            HostCMD._dc.Continious = true;
            HostCMD._dc.AvgInversRatio = true;
            HostCMD.CMDStart = true;
            HostCMD.CMDStartOKSent = false;
            HostCMD.CMDStartShowResults = true;
            // Unlike XACOFS, full results are off for this measurement.
            HostCMD.CMDFullResults = false;
            resp = "*6 Wait"; // long response time
            return;
        }
    }
}
