/*
 * Answers the ??NEWDATA host query with "command,flag,Guid,checkId", where flag is 1 while
 * HostDrv.NewResults reports new data and 0 otherwise. The CLR option sends the same reply and
 * then clears the stored results, so the host gets the values as they were before clearing.
 */
using System;

namespace Peldetix.Firmware.CT1.Drivers.DrvHost.CMD
{
    internal class HostCMD_NewDataFlag : HostCMD
    {
        internal HostCMD_NewDataFlag()
            : base("??NEWDATA", "Get NewDataFlag", false,
            HostCMD.HOption.Option_Empty_NoParams,
            new HostCMD.HOption("CLR", false)
            )
        {
        }


        internal override void Execute(HostCMD.SubCommand SubCommand,
                                       HostCMD.HOption Option,
                                       string[] prms, string prm, ref string resp)
        {
           switch(Option.strOption)
           {
               case "CLR":
               case "" :
                // The check id uses the invariant culture so its text does not depend on the
                // device culture.
                resp = string.Format("{0},{1},{2},{3}", 
                                SubCommand.Command,
                                HostDrv.NewResults.NewData?1:0,
                                HostDrv.NewResults.Guid,
                                HostDrv.NewResults.TrafoCheckId.ToString(System.Globalization.CultureInfo.InvariantCulture));
                if (Option.strOption == "CLR")
                {
                    HostDrv.NewResults.ClrData();
                }
                break;
            default:
                resp = "*1 unkn";
                break;
           }        
        }
    }
}
