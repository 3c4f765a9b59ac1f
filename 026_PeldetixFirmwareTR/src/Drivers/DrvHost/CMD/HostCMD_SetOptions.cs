/*
 * Handles the host command SO. It may change the configured standard from the fourth character of
 * the first parameter, then replies with a six-field option string.
 */
using System;

using Peldetix.DataAdapter;

using Peldetix.Firmware.TR;
using Peldetix.Firmware.TR.Drivers.DrvHost;

namespace Peldetix.Firmware.TR.Drivers.DrvHost.CMD
{
    class HostCMD_SetOptions : HostCMD
    {
        internal HostCMD_SetOptions()
            : base("SO", "Set Options", false, HOption.Option_Empty_Params)
        {
        }

        internal override void Execute(SubCommand SubCommand, HOption Option, string[] prms, string prm, ref string resp)
        {
            // When the first parameter is null, resp is left untouched.
            if (prms[0] != null)
            {
                char[] cArray;
                cArray = prms[0].ToCharArray();

                // These flags keep their '0' value, so the reply reports them as zero.
                char cPrimary = '0';
                char cLoadCurr = '0';
                char cVoltant = '0';
                char cInternDisch = '0';
                char cPEL = '0';

                // Only the fourth character is read, as one decimal digit; for example "0002"
                // selects standard id 2. A non-digit throws and is swallowed, and a lookup that
                // returns null keeps the old standard.
                if (cArray.Length > 3)
                {
                    try
                    {
                        Int32 id = Convert.ToInt16(cArray[3].ToString());
                        clStandard std = clStandard.Get(id);
                        if (std != null) _config.Standard = std.Id;
                    }
                    catch
                    {
                        //Ingore
                    }
                }
                // The fourth field is the standard id after any change, so id 2 gives "SO 000200";
                // an id above 9 widens the reply.
                resp = String.Format("SO {0}{1}{2}{3}{4}{5}", cPrimary, cLoadCurr, cVoltant, (int)_config.Standard, cInternDisch, cPEL);
            }
        }
    }
}
