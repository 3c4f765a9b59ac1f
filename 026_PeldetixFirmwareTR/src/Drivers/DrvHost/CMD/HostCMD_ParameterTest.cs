/*
 * Host command XPT opens the parameter test as a modal DebugRelaisTest dialog, passing it a
 * measurement flag, a sample count and HostDrv.HostWriteLine. Option N reads the count from the
 * first parameter and turns the flag on. The plain option clears all CalibVals timers and reads
 * the flag from the first parameter as a boolean.
 */
namespace Peldetix.Firmware.TR.Drivers.DrvHost.CMD
{
    using System;
    using System.Windows.Forms;
    using Peldetix.Firmware.TR.Settings;

    class HostCMD_ParameterTest : HostCMD
    {
        internal HostCMD_ParameterTest()
            : base("XPT", "Parameter Test", false, 
                   new HOption[] { HOption.Option_Empty_NoParams, 
                   new HOption("N",true) }
                    , Main.GetInstance())
        {
        }

        internal override void Execute(SubCommand SubCommand, HOption Option, string[] prms, string prm, ref string resp)
        {
            bool _MeashurePi = false;
            int _Samples = -1;

            // A parse failure, such as a missing or non-numeric parameter, is swallowed: the flag
            // stays false, samples stay -1, and the dialog still opens.
            try
            {
          
                HostCMD.CMDStartShowResults = false;

                if (Option.strOption == "N")
                {
                    _Samples = Convert.ToInt32(prms[0]);
                    _MeashurePi = true;
                }
                else
                {
                    _Samples = -1;
                    Peldetix.Library.TR.DeviceControlDev.CalibVals.ClearTimerAll();
                    _MeashurePi = Convert.ToBoolean(prms[0]);
                }

            }
            catch { }

            using (DebugRelaisTest frmDebCmd = new DebugRelaisTest(DebugRelaisTest.eTestAutoStart.ParameterTest, _MeashurePi, new DebugRelaisTest.delWriteLine(HostDrv.HostWriteLine), _Samples))
            {
                frmDebCmd.ShowDialog();
                resp = null;
            }
        }

    }
}
