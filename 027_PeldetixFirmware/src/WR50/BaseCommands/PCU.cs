/*
 * Defines a fixed table of PCU commands as shared static BaseCommand fields, each pairing a dotted
 * name with the short text sent to the unit (every one starting with "M"), a flag, the
 * ResponseCode expected back and, for queries, a reply-shaped string. Callers use the fields
 * directly, and no state is kept elsewhere.
 */
using Peldetix.Library.CE;

namespace Peldetix.Firmware.WR50.BaseCommands
{
    public class PCU
    {
        /// <summary>
        /// Instances carry nothing, since every command is a static field.
        /// </summary>
        public PCU() { }

        /// <summary>
        /// UnlockAll alone passes an extra ResponseCode array listing Fail beside Terminator, so a
        /// failure answer is among the listed replies for this command.
        /// </summary>
        public static BaseCommand UnlockAll = new BaseCommand("PCU.UnlockAll", "MUnlockAll", false, ResponseCode.Terminator, "PCU,1.02,30.05.05", new ResponseCode[] { ResponseCode.Terminator, ResponseCode.Fail });
        /// <summary>
        /// Queries expect ResponseCode.Terminator and carry a reply-shaped string, such as "1.02"
        /// for the short version and "PCU,1.02,30.05.05" for the long one, while the switch
        /// commands expect Ok and carry none.
        /// </summary>
        public static BaseCommand GetStatus = new BaseCommand("PCU.GetStatus", "Ms", false, ResponseCode.Terminator, "1");
        public static BaseCommand GetResult = new BaseCommand("PCU.GetResult", "Mr", false, ResponseCode.Terminator, "1,45.00,23.5,45");
        public static BaseCommand GetResult2 = new BaseCommand("PCU.GetResult2", "Mr1", false, ResponseCode.Terminator, "1,34.0,33.4,33");
        public static BaseCommand GetVersionShort = new BaseCommand("PCU.GetVersionShort", "Mv", false, ResponseCode.Terminator, "1.02");
        public static BaseCommand GetVersionLong = new BaseCommand("PCU.GetVersionLong", "Mv1", false, ResponseCode.Terminator, "PCU,1.02,30.05.05");
        /// <summary>
        /// Reset expects ResponseCode.Fail rather than Ok or Terminator, unlike every other command
        /// here.
        /// </summary>
        public static BaseCommand Reset = new BaseCommand("PCU.Reset", "M#", false, ResponseCode.Fail);
        public static BaseCommand SwitchOn1 = new BaseCommand("PCU.SwitchOn1", "M1On", false, ResponseCode.Ok);
        public static BaseCommand SwitchOn5 = new BaseCommand("PCU.SwitchOn5", "M5On", false, ResponseCode.Ok);
        public static BaseCommand SwitchOn2 = new BaseCommand("PCU.SwitchOn2", "M2On", false, ResponseCode.Ok);
        public static BaseCommand SwitchOff = new BaseCommand("PCU.SwitchOff", "M0", false, ResponseCode.Ok);
        public static BaseCommand SwitchOffDelSafe = new BaseCommand("PCU.SwitchOffDelSafe", "M0u", false, ResponseCode.Ok);
        /// <summary>
        /// Only these four setters pass true as the third argument, and they alone hold a "{0}"
        /// placeholder for the value to set.
        /// </summary>
        public static BaseCommand SetSupplyUmax = new BaseCommand("PCU.SetSupplyUmax", "MM0{0}", true, ResponseCode.Ok);
        public static BaseCommand SetSupplyIset = new BaseCommand("PCU.SetSupplyIset", "MM1{0}", true, ResponseCode.Ok);
        public static BaseCommand SetSupplyIset_Low = new BaseCommand("PCU.SetSupplyIset_Low", "MM2{0}", true, ResponseCode.Ok);
        public static BaseCommand SetSupplydidt = new BaseCommand("PCU.SetSupplydidt", "MM3{0}", true, ResponseCode.Ok);
        /// <summary>
        /// Reads mirror the setters: lowercase "Mm" plus an index reads what "MM" plus the same
        /// index sets, while indices 4 to 7 have no setter here.
        /// </summary>
        public static BaseCommand GetSupplyUmax = new BaseCommand("PCU.GetSupplyUmax", "Mm0", false, ResponseCode.Terminator, "55.00");
        public static BaseCommand GetSupplyIset = new BaseCommand("PCU.GetSupplyIset", "Mm1", false, ResponseCode.Terminator, "1.00");
        /// <summary>
        /// Reads back the low-range current setting (index 2), which SetSupplyIset_Low ("MM2") sets.
        /// </summary>
        public static BaseCommand GetSupplyIset2 = new BaseCommand("PCU.GetSupplyIset2", "Mm2", false, ResponseCode.Terminator, "1.00");
        public static BaseCommand GetSupplydidt = new BaseCommand("PCU.GetSupplydidt", "Mm3", false, ResponseCode.Terminator, "10.00");
        public static BaseCommand GetSupplyRampTime = new BaseCommand("PCU.GetSupplyRampTime", "Mm4", false, ResponseCode.Terminator, "0.10");
        public static BaseCommand GetSupplyRampRemainingTime = new BaseCommand("PCU.GetSupplyRampRemainingTime", "Mm5", false, ResponseCode.Terminator, "0.08");
        public static BaseCommand GetSupplyAbsImax = new BaseCommand("PCU.GetSupplyAbsImax", "Mm6", false, ResponseCode.Terminator, "50.00");
        public static BaseCommand GetSupplyAbsUmax = new BaseCommand("PCU.GetSupplyAbsUmax", "Mm7", false, ResponseCode.Terminator, "55.00");
    }
}
