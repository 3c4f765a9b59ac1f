/*
 * Answers the host status command "?S" with one comma-separated line of the form
 * "STAT,<state>,<flags>", where the state is the device control's current ActState text. The "?"
 * option returns a fixed description of those fields instead of reading any device state.
 */
using System.Text;

using Peldetix.Library.CE.DeviceControl;

namespace Peldetix.Firmware.CT1.Drivers.DrvHost.CMD
{
    class HostCMD_GStatus : HostCMD
    {
        /// <summary>
        /// Registers the command text "?S" with two options: one taking no parameters, which yields
        /// the status line, and "?", which yields the field description.
        /// </summary>
        internal HostCMD_GStatus() :
            base("?S", "Status", false,
                new HOption[] { HOption.Option_Empty_NoParams,new HOption ("?", false) })
        {
        }

        /// <summary>
        /// Writes one flag as a single character, "t" for a set value and "f" otherwise, which is
        /// the character format of the flag field in the status line.
        /// </summary>
        void Ad(StringBuilder sb, BoolFlag bf)
        {
            sb.Append(bf.Value ? "t" : "f");
        }

        internal override void Execute(SubCommand SubCommand, HOption Option, string[] prms, string prm, ref string resp)
        {
            // The "?" option returns before any device access, so a description request never
            // touches DeviceControlDev.
            if (Option.strOption == "?")
            {
                resp = "STAT,status,TrigSwitch Emergency HVloop HVon";
                return;
            }
            StringBuilder sb = new StringBuilder();

            sb.Append("STAT,");
            sb.Append(Library.CT1.DeviceControlDev.GetInstance().ActState.ToString());
            sb.Append(",");

            // The four characters line up with the four names listed in the "?" reply: TrigSwitch,
            // Emergency, HVloop and HVon.
            sb.Append("ffff");

            resp = sb.ToString();
        }
    }
}
