/*
 * Pairs each device type code with a display name and flags derived from the code. The flags are
 * fixed once by the constructor. FindType maps a numeric code back to one of the shared static
 * instances. DeviceConfig holds the COM port and the last exception for a connection.
 */
using System;
using Peldetix.DataAdapter;
using Peldetix.Library.TR.DeviceControl;
using Peldetix.Library.TR.Devices;
using Peldetix.Library.SerialDriver;
using Peldetix.Library.TR;

namespace Peldetix.Library.TR
{
    /// <summary>
    /// Type of the connected TR-Device
    /// </summary>
    public class TRTypes
    {
        public enum eTypes : int
        {
            NoDeviceFound = -1,
            unkn = 0,
            TRMk3 = 1,
            TRMk3Rack = 2,
            TR3 = 10,
            TR3Rack = 11,
            TRSim = 99,

            // Namen der Firmware für dieselben Typen
            None = NoDeviceFound,
            Mk3 = TRMk3,
            Mk3Rack = TRMk3Rack,
            Rack = TR3Rack,
            // Board antwortet auf ?vt ohne bekannten Typ (ältere Mark II/III-Boards oder ein
            // Board nach abgebrochenem Update); H8Updater setzt dann das angefangene Update fort
            TRMk23 = unkn,
        }

        public eTypes Code;
        public string Name;
        public bool isPresent;
        public bool isMark3;
        public bool isTR3;
        public bool isSimulation;
        public bool isRack;

        public TRTypes(eTypes Cd, string Na)
        {
            this.Code = Cd;
            this.Name = Na;
            // Only NoDeviceFound counts as absent, so unkn still reports isPresent true.
            this.isPresent = !(Cd == eTypes.NoDeviceFound);
            this.isMark3 = (Cd == eTypes.TRMk3 || Cd == eTypes.TRMk3Rack);
            this.isTR3 = (Cd == eTypes.TR3 || Cd == eTypes.TR3Rack);
            this.isSimulation = (Cd == eTypes.TRSim);
            this.isRack = (Cd == eTypes.TRMk3Rack || Cd == eTypes.TR3Rack);
        }

        /// <summary>
        /// All listed types are searched; codes not listed return unkn.
        /// </summary>
        public static TRTypes FindType(int Cd)
        {
            // AllTR lists neither NoDevice nor unkn. FindType(-1) and FindType(0) both return
            // unkn, as does any unlisted code.
            foreach (TRTypes x in AllTR)
                if ((int)x.Code == Cd)
                    return x;
            return unkn;
        }

        public override string ToString()
        {
            return Name;
        }

        public static readonly TRTypes NoDevice = new TRTypes(eTypes.NoDeviceFound, "NoDeviceFound");
        public static readonly TRTypes unkn = new TRTypes(eTypes.unkn, "unkn");
        public static readonly TRTypes TRMk3 = new TRTypes(eTypes.TRMk3, "TRMk3");
        public static readonly TRTypes TRMk3Rack = new TRTypes(eTypes.TRMk3Rack, "TRMk3R");
        public static readonly TRTypes TR3 = new TRTypes(eTypes.TR3, "TR3");
        public static readonly TRTypes TR3Rack = new TRTypes(eTypes.TR3Rack, "TR3Rack");
        public static readonly TRTypes TRSim = new TRTypes(eTypes.TRSim, "TRSim");

        /// <summary>
        /// Static initializers run in textual order. Declaring these arrays above the instances
        /// would fill them with nulls.
        /// </summary>
        public static readonly TRTypes[] AllTR = new TRTypes[] { TRMk3, TRMk3Rack, TR3, TR3Rack, TRSim };
        public static readonly TRTypes[] AllTRMk3 = new TRTypes[] { TRMk3, TRMk3Rack };
    }

    /// <summary>
    /// Name, ComPort,class
    /// </summary>
    /// 
    public class DeviceConfig
    {
        public string ComPort;
        public Exception _lastException;

        public DeviceConfig()
        {
        }
    }
}
