/*
 * Answers host commands that report the firmware version and device identity, set or read the
 * system clock, and return licence information. Each class registers a command code, a
 * description, a flag and its allowed options through the HostCMD base constructor. Each class
 * overrides Execute, which reads the parsed parameters and the chosen option and writes its reply
 * into resp by reference. Set Time and Get Time use the same two time formats, so a value read
 * with one can be sent back with the other.
 */
using System;
using Peldetix.Library.CT1;
using Peldetix.Library.CT1.Devices;
using System.IO;
using System.Reflection;


namespace Peldetix.Firmware.CT1.Drivers.DrvHost.CMD
{
    //==============================================================================
    internal class HostCMD_GetVersion : HostCMD
    {
        //==============================================================================
		internal HostCMD_GetVersion() :
            base("GV", "Get CT1 Version", false, HOption.Option_Empty_Params){}
        //==============================================================================
        internal override void Execute(SubCommand SubCommand, HOption Option, string[] prms, string prm, ref string resp)
        {
            IDeviceControl DC = Main.GetInstance().DC;
            Assembly assembly = Assembly.GetExecutingAssembly();
            string dt;
            // The build date is taken from the creation time of the executing assembly's file on
            // the device, formatted as two-digit day, month and year.
            dt = File.GetCreationTime(assembly.ManifestModule.FullyQualifiedName).ToString("dd.MM.yy");

            Version version = assembly.GetName().Version;

            string ver = String.Format("{0}.{1:D02}{2:D02}", version.Major, version.Minor, version.Build);


            IDevice dev = DC.Device.CTDevice;
            Equipment equip = DC.Device.Equip;
            CTTypes ct1type = equip.CT1Type;
            // The CTT1_VD variant and a code of -1 are both reported as plain CTT1, so the host
            // sees only the base type for them.
            if (equip.CT1Type.Code == CTTypes.eTypes.CTT1_VD || (Int32)equip.CT1Type.Code == -1)
                ct1type = CTTypes.CTT1;

            // prms must hold at least one element. An empty first parameter gives name, full
            // version and build date, and "2" gives type, version, serial number and rack flag.
            // Any other value leaves resp unchanged.
            if (string.IsNullOrEmpty(prms[0]))
                resp = String.Format("{0},{1},{2}", dev.DeviceName, version, dt);
            else if (prms[0] == "2")
                resp = String.Format("{0},{1},{2},{3}", ct1type.ToString(), version.ToString(), equip.iSN, ct1type.isRack);
        }
    }

    internal class HostCMD_SetTime : HostCMD
    {
        //==============================================================================
        internal HostCMD_SetTime() : base("XT", "Set Time", false, HOption.Option_Empty_Params, new HOption("L", true)) { }
        //==============================================================================
        internal override void Execute(SubCommand SubCommand, HOption Option, string[] prms, string prm, ref string resp)
        {
            string p = prms[0];

            // Conversion errors from bad digits, or a DateTime outside its valid range, land in
            // the catch and are reported as "*4 Range", the same reply a refused clock change
            // gives.
            try
            {
                if (Option.strOption == "L")//Time in Long
                {
                    // With option L the number is DateTime ticks (100 ns units since 0001-01-01),
                    // the same form that Get Time with L returns.
                    long timeinlong = Convert.ToInt64(prms[0]);
                    DateTime newTime = new DateTime(timeinlong, DateTimeKind.Local);
                    bool suc = Library.CE.WinCE.SetLocalTime(newTime);
                    if (!suc) resp = "*4 Range";
                }
                else if (p.Length != 10) resp = "*4 Range";
                else
                {
                    // The two-digit year has 2000 added, so only years 2000 to 2099 can be set,
                    // and seconds are always set to zero.
                    DateTime newTime = new DateTime(Convert.ToInt32(p.Substring(4,2)) + 2000, Convert.ToInt32(p.Substring(2,2)), Convert.ToInt32(p.Substring(0,2)),
                         Convert.ToInt32(p.Substring(6,2)), Convert.ToInt32(p.Substring(8,2)), 0);

                    bool suc = Library.CE.WinCE.SetLocalTime(newTime);
                    if (!suc) resp = "*4 Range";
                }
            }
            catch
            {
                resp = "*4 Range";
            }
        }
    }
    internal class HostCMD_GetTime : HostCMD
    {
        //==============================================================================
        internal HostCMD_GetTime() : base("?XT", "Get Time", false, HOption.Option_Empty_NoParams, new HOption("L", false)) { }
        //==============================================================================
        internal override void Execute(SubCommand SubCommand, HOption Option, string[] prms, string prm, ref string resp)
        {
            
            // Ticks let the host read the time at full resolution and send it back unchanged
            // through Set Time with option L.
            if (Option.strOption == "L") resp = DateTime.Now.Ticks.ToString();
            else
            {
                DateTime dt = DateTime.Now;
                // Each field is zero-padded to two digits and the year is taken modulo 100, giving
                // the same DDMMYYhhmm layout that Set Time accepts.
                resp = String.Format("{0:D2}{1:D2}{2:D2}{3:D2}{4:D2}", dt.Day, dt.Month, dt.Year % 100, dt.Hour, dt.Minute);
            }
        }
    }

    internal class HostCMD_GetLicense : HostCMD
    {
        internal HostCMD_GetLicense() : base("GETLICENSE", "Get License", false, HOption.Option_Empty_NoParams) { }
        internal override void Execute(SubCommand SubCommand, HOption Option, string[] prms, string prm, ref string resp)
        {
                  resp = LicenseManager.RentTime.GetInstance.HostGetLicenseInfo();
        }
    }
}
