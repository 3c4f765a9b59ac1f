namespace Peldetix.Firmware.CT1.Drivers.DrvHost.CMD
{
    class HostCMD_Help : HostCMD
    {
        internal HostCMD_Help() : base("HELP", "Help", false, HOption.Option_Empty_NoParams) { }
        internal override void Execute(SubCommand SubCommand, HOption Option, string[] prms, string prm, ref string resp)
        {
            // The *eof* marker tells the host where the multi-line command listing ends.
            resp = HostDrv.ListCommands()+"*eof*\r\n";
        }
    }
}
