/*
 * Provides a fixed set of shared CAPOTypes instances. Each pairs an eTypes code with a display
 * name and with flags derived from that code, and two arrays group the CAPO2.5 and CAPO12
 * variants. The two FindType overloads turn a numeric code into one of these instances and differ
 * in what an unknown code yields. Callers always get the same static objects back, so changing a
 * public field of a returned instance changes it for every user.
 */
namespace Peldetix.Library.CTD
{
    public class CAPOTypes
    {
        /// <summary>
        /// None is another name for unkn (0). CapoSLv1 has no instance below, so neither FindType
        /// overload returns a match for code 6.
        /// </summary>
        public enum eTypes{NoDeviceFound=-1,unkn=0,CAPO25=1,CAPO12=2,CAPO25Rack=3,CAPO12Rack=4,CAPO25Sim=5,None=unkn,CapoSLv1=6}
       
        public static readonly CAPOTypes NoDevice = new CAPOTypes(eTypes.NoDeviceFound, "NoDeviceFound");
        public static readonly CAPOTypes unkn = new CAPOTypes(eTypes.unkn, "unkn");
        public static readonly CAPOTypes CAPO25 = new CAPOTypes(eTypes.CAPO25, "CAPO2.5");
        public static readonly CAPOTypes CAPO12 = new CAPOTypes(eTypes.CAPO12, "CAPO12");
        public static readonly CAPOTypes CAPO25Rack = new CAPOTypes(eTypes.CAPO25Rack, "CAPO2.5R");
        public static readonly CAPOTypes CAPO12Rack = new CAPOTypes(eTypes.CAPO12Rack, "CAPO12R");
        // Simulation (DeviceControl_Sim)
        public static readonly CAPOTypes CAPO25Sim = new CAPOTypes(eTypes.CAPO25Sim, "CAPO2.5Sim") { isSimulation = true };

        // alle Typen, ausser NoDevice und Unknown
        public static readonly CAPOTypes[] AllCAPO25 
            = new CAPOTypes[]   {CAPO25, 
                                CAPO25Rack
                                };
        public static readonly CAPOTypes[] AllCAPO12 
            = new CAPOTypes[]   {CAPO12, 
                                CAPO12Rack
                                };
        public CAPOTypes.eTypes Code;
        public string Name;
        public bool isPresent;
        /// <summary>
        /// These are exact-code flags: CAPO25Rack and CAPO25Sim leave isCAPO2_5 false, and
        /// CAPO12Rack leaves isCAPO12 false. Use isRack or the All arrays to test a whole family.
        /// </summary>
        public bool isCAPO2_5;
        public bool isCAPO12;
        public bool isSimulation;
        public bool isRack;

        public CAPOTypes(eTypes Cd, string Na)
        {
             Code=Cd;
             Name=Na;
             // unkn also counts as present.
             isPresent = (Cd!=eTypes.NoDeviceFound);  // entweder es gab ein Device, oder eben kein Device
             isCAPO2_5 = (Cd==eTypes.CAPO25); // CAPO2.5
             isCAPO12= (Cd == eTypes.CAPO12); //CAPO12
             isRack = (Cd == eTypes.CAPO12Rack) || (Cd == eTypes.CAPO25Rack);
        }
        /// <summary>
        /// Accepts only the two codes of the requested family. Anything else, including codes of
        /// the other family, gives NoDevice; e.g. (true, 3) returns NoDevice while (true, 4)
        /// returns CAPO12Rack.
        /// </summary>
        public static CAPOTypes FindType(bool isCAPO12,int Cd)
        {
            if (isCAPO12)
            {
                switch ((eTypes)Cd) 
                {
                    case eTypes.CAPO12: 
                        return CAPO12;
                    case eTypes.CAPO12Rack: 
                        return CAPO12Rack;
                    default:
                        return NoDevice;
                }
            }
            else
            {
                switch ((eTypes)Cd)
                {
                    case eTypes.CAPO25: 
                        return CAPO25;
                    case eTypes.CAPO25Rack: 
                        return CAPO25Rack;
                    default:
                        return NoDevice;
                }
            }
        }
        /// <summary>
        /// Compares the family name exactly and case-sensitively, and falls back to the family's
        /// base model for unknown codes. For example, ("CAPO25", 7) gives CAPO25 and ("CAPO12", 1)
        /// gives CAPO12; only an unrecognised name gives NoDevice.
        /// </summary>
        public static CAPOTypes FindType(string device,int Cd)
        {
            if (device == "CAPO25")
            {
                switch (Cd)
                {
                    case 0x0000:
                    case 0x0001: return CAPOTypes.CAPO25;
                    case 0x0003: return CAPOTypes.CAPO25Rack;
                    default: return CAPOTypes.CAPO25;
                }
            }
            else if (device == "CAPO12")
            {
                switch (Cd)
                {
                    case 0x0002: return CAPOTypes.CAPO12;
                    case 0x0004: return CAPOTypes.CAPO12Rack;
                    default: return CAPOTypes.CAPO12;
                }
            }
            return CAPOTypes.NoDevice;
        }
        /// <summary>
        /// Returns the shared static arrays rather than copies, so writing into them affects all
        /// callers.
        /// </summary>
        public static CAPOTypes[] GetAllCapo(bool isCAPO12)
        {
            if (isCAPO12) return AllCAPO12;
            return AllCAPO25;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
