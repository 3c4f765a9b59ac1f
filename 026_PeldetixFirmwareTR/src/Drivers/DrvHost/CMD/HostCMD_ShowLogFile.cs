/*
 * Host command XSYS returns system info or the log file, deletes the log, or appends a line to it,
 * depending on the option. Text answers end with an *eof* marker line.
 */
namespace Peldetix.Firmware.TR.Drivers.DrvHost.CMD
{
    using Peldetix.Library.CE.Forms;


    class HostCMD_ShowLogFile : HostCMD
    {
        internal HostCMD_ShowLogFile()
            : base("XSYS", "Show Log File", false, 
                   new HOption("LOG",false),
                   new HOption("INFO", false),
                   new HOption("LOGDEL", true),
                   new HOption("LOGSET",true))
        {

        }


        internal override void Execute(SubCommand SubCommand, HOption Option, string[] prms, string prm, ref string resp)
        {
            if (Option.strOption == "INFO")
            {
                resp = DebugMonitor.GetSysInfo + "*eof*\r\n";
                return;
            }

            if (Option.strOption == "LOG")
            {
                resp = Peldetix.Library.CE.Log.GetLogFile + "*eof*\r\n";
                return;
            }
            else if (Option.strOption == "LOGDEL")
            {
                // Deletion happens only when the parameter equals this fixed value; otherwise resp
                // is left unchanged.
                if (prm == "131188")
                {
                    Peldetix.Library.CE.Log.DeleteLogFile(true);
                    return;
                }
            }
            else if (Option.strOption == "LOGSET")
            {
                // An empty parameter writes nothing and leaves resp unchanged.
                if (prm.Length > 0)
                {
                    // The parameter is written as a one-element line array.
                    Peldetix.Library.CE.Log.WriteLogFile(new string[] { prm });
                    return;
                }
            }
            else
            {  
                // Any other option answers like LOG.
                resp = Peldetix.Library.CE.Log.GetLogFile + "*eof*\r\n";
            }
        }
    }
}
