/*
 * Handles the XFR host command by routing option 0, 1 or 9 to the matching FileXFer call; option 0
 * passes two parameters, option 1 passes one and option 9 passes none. A zero return becomes *0
 * ok, while any other return, or an unmatched option, leaves *2 Error.
 */
using Peldetix.DataAdapter.Misc;

namespace Peldetix.Firmware.CT1.Drivers.DrvHost.CMD
{
    internal class HostCMD_XferFile : HostCMD
    {
        internal HostCMD_XferFile()
            : base("XFR", "Transfer File", false, new HOption("0", true), new HOption("1", true), new HOption("9", false))
        { }

        internal override void Execute(SubCommand SubCommand, HOption Option, string[] prms, string prm, ref string resp)
        {
            resp = "*2 Error";
            if(Option.strOption == "0")
            {
                if(FileXFer.XFer0Cmd(prms[0],prms[1])==0)
                    resp = "*0 ok";
                return;
            }
            if(Option.strOption == "1")
            {
                if(FileXFer.XFer1Cmd(prms[0])==0)
                    resp = "*0 ok";
                return;
            }
            if(Option.strOption == "9")
            {
                if(FileXFer.XFer9Cmd()==0)
                    resp = "*0 ok";
                return;
            }
        }
    }
}
