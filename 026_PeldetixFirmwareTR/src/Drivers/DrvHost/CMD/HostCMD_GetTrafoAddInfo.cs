/*
 * Returns the additional transformer information as quoted, comma-separated fields. Execute fills
 * prof and check only for "?TA", taking the current profile and the measurement's check row from
 * Config. FormatAddInfo then writes the type, serial number, operator first and last name,
 * location, remarks and manufacturer after the command.
 */
using static Peldetix.DataAdapter.TrafoProfilStructure;
using System.Windows.Forms;
using Peldetix.Firmware.BaseBoards;
using Peldetix.Library.CE;
using Peldetix.Library.CE.Forms;
using Peldetix.Library.TR;
using Peldetix.Library.TR.Devices;
using System.Text;

namespace Peldetix.Firmware.TR.Drivers.DrvHost.CMD
{
    class HostCMD_GetTrafoAddInfo : HostCMD
    {
        internal static HostCMD.SubCommand subCmd_Archiv = new HostCMD.SubCommand("?DA", "Get Add Info from Archiv", HOption.Option_Empty_Params);
        internal static HostCMD.SubCommand subCmd_Actual = new HostCMD.SubCommand("?TA", "Get Add Info Actual", HOption.Option_Empty_NoParams);

        internal HostCMD_GetTrafoAddInfo()
            : base(new HostCMD.SubCommand[] { subCmd_Actual, subCmd_Archiv }, false)
        {
        }

        /// <summary>
        /// Each value is wrapped in double quotes, with any inner double quote turned into a single
        /// quote, and a comma follows every field including the last. For example, ab"c becomes
        /// "ab'c",.
        /// </summary>
        private void FormatAddInfo(StringBuilder sb, params string[] p)
        {
            foreach (var ai in p)
            {
                sb.Append('"');
                sb.Append(ai.Replace('"', '\''));
                sb.Append('"');
                sb.Append(',');
            }
        }

        internal override void Execute(SubCommand SubCommand, HOption Option, string[] prms, string prm, ref string resp)
        {
            ProfilesRow prof = null;
            TrafoCheckRow check = null;
            if (SubCommand == subCmd_Actual)
            {
                Config config = Config.GetInstance;
                prof = config.CurrentTransformerProfil;
                check = config.CurrentMeasurement.TrafoCheckRow;
            }

            StringBuilder sb = new StringBuilder();
            sb.Append(SubCommand.Command);
            sb.Append(',');
            FormatAddInfo(sb, prof.AddInfoTrafoType, prof.AddInfoTrafoSN, check.OperatorFirstName + " " + check.OperatorSurName, prof.AddInfoTrafoLocation, prof.AddInfoTrafoRemarks, prof.AddInfoTrafoManufacturer);
            resp = sb.ToString();
        }

    }
}
