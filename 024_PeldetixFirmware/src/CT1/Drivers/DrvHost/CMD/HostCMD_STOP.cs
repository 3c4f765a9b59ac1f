/*
 * Host command "STOP" takes no parameters. It clears the result-reporting flags and then stops the
 * running measurement. The stop goes through whichever component drives the current measurement
 * type.
 */
using Peldetix.Library.CT1.Devices;
using Peldetix.Library.CT1;

namespace Peldetix.Firmware.CT1.Drivers.DrvHost.CMD
{
    class HostCMD_STOP : HostCMD
    {
        internal HostCMD_STOP()
            : base("STOP", "Stop", false, HostCMD.HOption.Option_Empty_NoParams)
        {
        }

        internal override void Execute(SubCommand SubCommand, HOption Option, string[] prms, string prm, ref string resp)
        {
            // Both flags are cleared before stopping, so no further results are reported even if
            // the stop call below throws.
            CMDStartShowResults = false;
            CMDFullResults = false;
            try
            {
                // PMAR, PMAS, PM85 and SDI measurements are stopped through the device control
                // singleton. Every other type is stopped through the live measurement form.
                switch (HostDrv.MeasParameter.MeasureType.Value)
                {
                    case eMeasureType.PMAR:
                    case eMeasureType.PMAS:
                    case eMeasureType.PM85:
                    case eMeasureType.SDI:
                        DeviceControlDev.GetInstance().Stop();
                        break;
                    default:
                        frmMeasurementLive.GetInstance().StopMeasurement();
                        break;
                }
            }
            catch
            {
                resp = "*2 Error";
            }
            resp = "*0 ok";
        }
    }
}
