/*
 * Host command "SCONF" parses new measurement parameters and applies them to the host driver. When
 * the device is busy, it also hands them to the running device.
 */
using System;

using Peldetix.Library.CT1.Devices;
using Peldetix.Library.CT1;
using Peldetix.Firmware.CT1.FirmwareUpdate;

namespace Peldetix.Firmware.CT1.Drivers.DrvHost.CMD
{
    class HostCMD_SetConfig : HostCMD
    {
        internal HostCMD_SetConfig()
            : base("SCONF", "Set Config", false, HostCMD.HOption.Option_Empty_Params)
        {
        }

        internal override void Execute(SubCommand SubCommand, HOption Option, string[] prms, string prm, ref string resp)
        {
            Main mymain = Main.GetInstance();
            DeviceControlDev DC = DeviceControlDev.GetInstance();
            // Parsing works on a copy, so a rejected token leaves HostDrv.MeasParameter unchanged.
            // The copy replaces it only after every token has parsed.
            MeasureParameterH NewPara = new MeasureParameterH(HostDrv.MeasParameter);
            try
            {
                NewPara.ParseParameter(prm);
                // While the device is working, the parsed set also calls EnqueueCommands with the
                // device's NewParameter, so the running measurement can pick it up.
                if (DC.ActState.isWorking())
                {
                    NewPara.EnqueueCommands(DC.NewParameter);
                }
                HostDrv.MeasParameter = NewPara;
                resp = "*0 ok";
            }
            catch (ArgumentException ex)
            {
                // ParseParameter puts the offending token into the message, so for example "U=0"
                // answers "*4 Range U=0".
                resp = string.Format("{0} {1}", "*4 Range", ex.Message);
            }
            catch
            {
                resp = "*4 Range";
            }
        }
    }
}
