/*
 * Host command XHELP takes no parameters and answers with the command list from
 * HostDrv.ListCommands, closed by an *eof* marker.
 */
namespace Peldetix.Firmware.TR.Drivers.DrvHost.CMD
{
    class HostCMD_Help : HostCMD
    {
        internal HostCMD_Help()
            : base("XHELP", "Help", false, HOption.Option_Empty_NoParams)
        {

        }


        internal override void Execute(SubCommand SubCommand, HOption Option, string[] prms, string prm, ref string resp)
        {
            resp = HostDrv.ListCommands() + "*eof*\r\n";
        }

    }
}
