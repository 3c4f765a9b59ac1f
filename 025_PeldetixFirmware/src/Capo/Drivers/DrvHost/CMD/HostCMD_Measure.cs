/*
 * Starts one or more measurements on host request. In the error state it answers "*3 Emerg" and
 * does nothing else, and option T only returns the first board temperature with two decimals.
 * Otherwise U selects plain values and F selects formatted values with units. The parameter text
 * becomes a list of parameter sets, and that list goes to device control before the start flags
 * are set and "*0 ok" is returned.
 */
using System;
using System.Collections.ObjectModel;
using System.Text;
using Peldetix.Firmware.Capo.Drivers.DrvHost;
using Peldetix.Library.CE.Misc;
using Peldetix.Library.CTD.Devices;


namespace Peldetix.Firmware.Capo.Drivers.DrvHost.CMD
{
    class HostCMD_Measure : HostCMD
    {
        public HostCMD_Measure()
            : base("M", "Measure",
                                true, new HOption[] { new HOption("U", true),
                                                      new HOption("F", true), 
                                                      new HOption("T", false) }
        ) {  }

        internal override void Execute(SubCommand SubCommand, HOption Option, string[] prms, String prm, ref String resp)
        {
            Main M = Main.GetInstance();

            if (M.DC.ActState.Major.Actual == Peldetix.Library.CTD.Status.Error)
            {
                resp = "*3 Emerg";
                return;
            }
            MeasureParameterH obj = HostDrv.MeasParameter;
            switch (Option.strOption)
            {
                case "T":
                     resp = String.Format("{0:F2}",
                            Peldetix.Library.CE.BaseBoards.BBTemp.GetActTemp()[0]);
                     return;
                case "U": HostCMD.CMDResultType = eResultType.Values;
                    break;
                default: HostCMD.CMDResultType = eResultType.FmtUnit;
                    break;
            }

            // Parts are split on ';' and each one inherits from the part before it, starting from
            // the stored host parameters, so in "F=..;M=CN" the second set keeps the first set's
            // frequency.
            Collection<MeasureParameterH> list = MeasureParameterH.ParseMultiple(obj, prm);

            CMDFullResults = false;
            CMDStartShowResults = true;

            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("Host() M{0} ", Option.strOption);

            Collection<MeasureParameter> PPlist = new Collection<MeasureParameter>();
            foreach (MeasureParameterH one in list)
            {
                PPlist.Add(one);
                sb.Append(one.ComposeParameter());
                sb.Append(";");

            }

            M.DC.StartMeasurement(PPlist);

            CMDStart = true;
            CMDStartOKSent = false;
            resp = "*0 ok";
        }


    }
}
