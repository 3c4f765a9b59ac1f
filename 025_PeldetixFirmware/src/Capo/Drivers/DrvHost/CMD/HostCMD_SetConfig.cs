/*
 * Replaces the stored host measurement parameters with ones parsed from the command text; keys
 * that are not given take the defaults of a new MeasureParameterH, not the earlier values.
 */
using System;
using Peldetix.Firmware.Capo.Drivers.DrvHost;
using Peldetix.Library.CTD;

namespace Peldetix.Firmware.Capo.Drivers.DrvHost.CMD
{
    class HostCMD_SetConfig : HostCMD
    {
        public HostCMD_SetConfig()
            : base("SCONF", "Set Config", false, HOption.Option_Empty_Params)
        {  }

        internal override void Execute(SubCommand SubCommand, HOption Option, string[] prms, String prm, ref String resp)
        {
            Main M = Main.GetInstance();
            DeviceControlDev dc = DeviceControlDev.GetInstance();

            MeasureParameterH obj = new MeasureParameterH();

            try
            {
                obj.ParseParameter(prm);

                // While device control is working, the new settings are also enqueued into its
                // NewParameter.
                if (dc.ActState.isWorking())
                {
                    obj.EnqueueCommands(dc.NewParameter);
                }
                HostDrv.MeasParameter = obj;
                resp = "*0 ok";
            }
            catch (ArgumentException argexc)
            {
                resp = String.Format("{0} {1}", "*4 Range", argexc.Message);
            }
            catch
            {
                resp = "*4 Range";
            }

           
            return;
        }


    }
}
