/*
 * Answers the host status query. The normal reply is "STAT,", the device control's current state
 * text, a comma, then four t/f characters with no separator: the safety switch flag, the
 * emergency-pressed flag, the open HV ground flag, and whether the current state is high voltage.
 * The "?" option instead returns a fixed line naming these fields.
 */
using System;
using System.Text;
using Peldetix.Library.CE.DeviceControl;
using Peldetix.Library.CTD;

namespace Peldetix.Firmware.Capo.Drivers.DrvHost.CMD
{
    class HostCMD_GStatus : HostCMD
    {
        public HostCMD_GStatus()
            : base("?S", "Status", false, new HOption[] { HOption.Option_Empty_NoParams, 
                                                          new HOption("?", false) })
        {  }

        private void Ad(StringBuilder sb, BoolFlag bf)
        {
            sb.Append(bf.Value == true ? "t" : "f");
        }

        internal override void Execute(SubCommand SubCommand, HOption Option, string[] prms, String prm, ref String resp)
        {
            if (Option.strOption == "?")
            {
                resp = "STAT,status,TrigSwitch Emergency HVloop HVon";
                return;
            }
            StringBuilder sb = new StringBuilder();
            sb.Append("STAT,");
            sb.Append(_main.DC.ActState.ToString());
            sb.Append(",");
            // The order of these four characters matches the field list in the "?" reply.
            sb.Append(DeviceControlDev.CapoFlgs.OOC_SafetySwitch.Value ? 't' : 'f');
            sb.Append(DeviceControlDev.CapoFlgs.OOC_Emergency_pressed.Value ? 't' : 'f');
            sb.Append(DeviceControlDev.CapoFlgs.OOC_HVGndOpen.Value ? 't' : 'f');
            sb.Append(_main.DC.ActState.isHighVolt() ? 't' : 'f');


            resp = sb.ToString();
        }

    }
}
