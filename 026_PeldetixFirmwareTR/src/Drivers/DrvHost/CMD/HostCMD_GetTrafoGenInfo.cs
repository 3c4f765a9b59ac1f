/*
 * Answers general-information queries. "?TG" reads the current profile and measurement header from
 * _config and replies with the command, an empty field, the header date, the header time, and the
 * profile's standard as an integer. "?DG" returns "*0 ok" without any data.
 */
using static Peldetix.DataAdapter.TrafoProfilStructure;
using System.Windows.Forms;
using Peldetix.Firmware.BaseBoards;
using Peldetix.Library.CE;
using Peldetix.Library.CE.Forms;

namespace Peldetix.Firmware.TR.Drivers.DrvHost.CMD
{
    class HostCMD_GetTrafoGenInfo : HostCMD
    {
        static HostCMD.SubCommand subCmd_GetGenInfoAct = new HostCMD.SubCommand("?TG", "Get General Information Actual", HOption.Option_Empty_NoParams);
        static HostCMD.SubCommand subCmd_GetGenInfoArchiv = new HostCMD.SubCommand("?DG", "Get General Information from Archiv", HOption.Option_Empty_Params);

        internal HostCMD_GetTrafoGenInfo()
            : base(new HostCMD.SubCommand[] { subCmd_GetGenInfoAct, subCmd_GetGenInfoArchiv }, false)
        {
        }

        internal override void Execute(SubCommand SubCommand, HOption Option, string[] prms, string prm, ref string resp)
        {
            ProfilesRow prof = null;
            TRHeaderRow head = null;

            if (SubCommand == subCmd_GetGenInfoAct)
            {
                prof = _config.CurrentTransformerProfil;
                head = _config.CurrentMeasurement;
            }
            else if (SubCommand == subCmd_GetGenInfoArchiv)
            {
                resp = "*0 ok";
                return;
            }

            // The pattern ddMMyy gives six digits with a two-digit year, and HHmm gives four
            // digits on a 24-hour clock, both with leading zeros.
            resp = string.Format("{0},{1},{2},{3},{4}", SubCommand.Command, "",
                head.Date.ToString("ddMMyy"), head.Date.ToString("HHmm"), (int)prof.Standard);
        }

    }
}
