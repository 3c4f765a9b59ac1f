/*
 * Answers the host command GV with device and firmware version data. With an empty first parameter
 * it returns the device name, the assembly version and the assembly file's creation date. With
 * parameter 2 it returns the CAPO type, version, serial number and rack flag, and uses CAPO25 when
 * the equipment reports no valid type.
 */
using System;

using Peldetix.Firmware.Capo.LicenseManager;
using Peldetix.Library.CTD;
using Peldetix.Library.CTD.Devices;

namespace Peldetix.Firmware.Capo.Drivers.DrvHost.CMD
{
    class HostCMD_GetVersion : HostCMD
    {
        internal HostCMD_GetVersion()
            : base("GV", "Get CAPO Version", false, HOption.Option_Empty_Params)
        {
        }

        internal override void Execute(SubCommand SubCommand, HOption Option, string[] prms, string prm, ref string resp)
        {
            IDeviceControl dc = Main.GetInstance().DC;

            System.Reflection.Assembly mod = System.Reflection.Assembly.GetExecutingAssembly();

            // The build date is the creation time of the running assembly's file, formatted as
            // dd.MM.yy, for example 07.03.24.
            string sswd = System.IO.File.GetCreationTime(mod.ManifestModule.FullyQualifiedName).ToString("dd.MM.yy");
            System.Version ver = mod.GetName().Version;

            IDevice Capo = dc.Device.CapoDevice;
            Equipment Eq = dc.Device.Equip;

            CAPOTypes capoType = Eq.CAPOType;
            // No valid Backend
            if (Eq.CAPOType.Code == CAPOTypes.eTypes.None || (Int16)Eq.CAPOType.Code == -1)
            {
                capoType = CAPOTypes.CAPO25;
            }

            // With any first parameter other than empty or "2", resp keeps the value the caller
            // passed in.
            if (String.IsNullOrEmpty(prms[0]))
            {
                resp = String.Format("{0},{1},{2}",
                     Capo.DeviceName,
                     ver,
                     sswd);
            }
            else if (prms[0] == "2") // format for tbase firmware download
            {
                resp = String.Format("{0},{1},{2},{3}",
                     capoType.ToString(),
                     ver.ToString(), Eq.iSN, capoType.isRack);
            }
        }
    }
}
