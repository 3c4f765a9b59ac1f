/*
 * Answers the host command GETEMERG with the device's emergency-stop status, read from the minor
 * state of the shared device control state.
 */
using Peldetix.Library.CE;
using Peldetix.Library.TR;

using Peldetix.Firmware.TR;
using Peldetix.Firmware.TR.Drivers.DrvHost;

namespace Peldetix.Firmware.TR.Drivers.DrvHost.CMD
{
    class HostCMD_GetEmerg : HostCMD
    {
        internal HostCMD_GetEmerg()
            : base("GETEMERG", "Get Emerg", false, HOption.Option_Empty_NoParams)
        {
        }

        internal override void Execute(SubCommand SubCommand, HOption Option, string[] prms, string prm, ref string resp)
        {
            if (_dc.cActState.Minor == Status.eMinorState.EMERGENCY_STOP)
            {
                // "*3 Emerg" is sent only while the minor state is EMERGENCY_STOP; every other
                // minor state gives "*0 ok".
                resp = "*3 Emerg";
            }
            else
            {
                resp = "*0 ok";
            }
        }
    }
}
