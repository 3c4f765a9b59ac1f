using System;
using System.IO;
using System.Reflection;
using Peldetix.Library.TR;
using Peldetix.Library.TR.Devices;

namespace Peldetix.Firmware.TR.Drivers.DrvHost.CMD
{
    /// <summary>
    /// "GV": Gerätename, Firmwareversion und Dateidatum; "GV 2": Typ, Version kompakt
    /// (Major.MinorBuild, z.B. 1.0205), Seriennummer und Rack-Kennung, so wie der PC-Treiber die
    /// Antwort zerlegt.
    /// </summary>
    internal class HostCMD_GetVersion : HostCMD
    {
        internal HostCMD_GetVersion() :
            base("GV", "Get TR Version", false, HOption.Option_Empty_Params) { }

        internal override void Execute(SubCommand SubCommand, HOption Option, string[] prms, string prm, ref string resp)
        {
            IDeviceControl DC = Main.GetInstance().DC;
            Assembly assembly = Assembly.GetExecutingAssembly();
            string dt = File.GetCreationTime(assembly.ManifestModule.FullyQualifiedName).ToString("dd.MM.yy");

            Version version = assembly.GetName().Version;
            string ver = String.Format("{0}.{1:D02}{2:D02}", version.Major, version.Minor, version.Build);

            IDevice dev = DC.Device.TRDevice;
            Equipment equip = DC.Device.Equip;
            TRTypes trtype = equip.TRType;
            // Simulation und unbekannte Typen meldet das Gerät dem PC als TR Mark III.
            if (!trtype.isMark3 && !trtype.isTR3)
                trtype = TRTypes.TRMk3;

            if (string.IsNullOrEmpty(prms[0]))
                resp = String.Format("{0},{1},{2}", dev.DeviceName, version, dt);
            else if (prms[0] == "2")
                resp = String.Format("{0},{1},{2},{3}", trtype.ToString(), ver, equip.iSN, trtype.isRack);
        }
    }
}
