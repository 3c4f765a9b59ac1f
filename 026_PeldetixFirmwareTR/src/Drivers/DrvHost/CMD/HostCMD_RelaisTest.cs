/*
 * Host command XRT opens the relay test as a modal DebugRelaisTest dialog with a measurement flag,
 * a sample count and HostDrv.HostWriteLine. Option N takes the count from the first parameter and
 * forces the flag on; the plain option parses the flag as a boolean and keeps samples at -1.
 */
namespace Peldetix.Firmware.TR.Drivers.DrvHost.CMD
{
    using System;
    using System.Windows.Forms;
    using Peldetix.Firmware.TR.Settings;

    class HostCMD_RelaisTest : HostCMD
    {
        internal HostCMD_RelaisTest()
            : base("XRT", "Relais Test", false, 
                   new HOption[] { HOption.Option_Empty_NoParams,
                   new HOption("N",true) }
                    , Main.GetInstance())
        {
        }

        internal override void Execute(SubCommand SubCommand, HOption Option, string[] prms, string prm, ref string resp)
        {
            bool _MeashurePi = false;
            int _samples = -1;

            // Parse errors are swallowed, so the defaults false and -1 then reach the dialog.
            try
            {

                HostCMD.CMDStartShowResults = false;

                if (Option.strOption == "N")
                {
                    _samples = Convert.ToInt32(prms[0]);
                    _MeashurePi = true;
                }
                else
                {
                    _samples = -1;
                    _MeashurePi = Convert.ToBoolean(prms[0]);
                }

            }
            catch { }

           

            using (DebugRelaisTest frmDebCmd = new DebugRelaisTest(DebugRelaisTest.eTestAutoStart.RelaisTest, _MeashurePi, new DebugRelaisTest.delWriteLine(HostDrv.HostWriteLine), _samples))
            {
                frmDebCmd.ShowDialog();
                resp = null;
            }
        }

    }
}
