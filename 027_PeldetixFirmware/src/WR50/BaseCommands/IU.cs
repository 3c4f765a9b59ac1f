/*
 * Holds the IU board's command table as static BaseCommand fields, which the Commands.IU wrapper
 * passes to Execute. Each entry gives a logical name, the command text, a flag and an expected
 * response code. Many getters also add an example reply string, and a few add a number and a list
 * of response codes. The flag is true exactly for the entries whose text holds a {0} placeholder.
 * Each such setter's letters are its getter's letters in upper case, for example Kvb and KVB{0}.
 * Getters whose reply the wrapper parses expect Terminator, while plain actions and setters expect
 * Ok.
 */
using Peldetix.Firmware.WR50.BaseCommands;

namespace Peldetix.Firmware.WR50.BaseCommands
{
    public class IU
    {
        // Status-Abfrage
        public static BaseCommand GetStatus = new BaseCommand("IU.GetStatus", "Ks", false, BaseCommands.ResponseCode.Ok);
        /// <summary>
        /// GetResult and GetResultHold share the logical name and differ in command text. Only the
        /// Hold entry adds the number and a list of four response codes, and that list includes
        /// Overload, the code the wrapper's GetResultHold tests when a reply carries no data.
        /// </summary>
        public static BaseCommand GetResult = new BaseCommand("IU.GetResult", "Kr", false, BaseCommands.ResponseCode.Terminator, "3.541");
        public static BaseCommand GetResultHold = new BaseCommand("IU.GetResult", "Krh", false, BaseCommands.ResponseCode.Terminator, "3.542", 30, new ResponseCode[]{BaseCommands.ResponseCode.Overload,BaseCommands.ResponseCode.Calibration,BaseCommands.ResponseCode.Terminator,BaseCommands.ResponseCode.Fail});
        public static BaseCommand GetVersionShort = new BaseCommand("IU.GetVersionShort", "Kv", false, BaseCommands.ResponseCode.Terminator, "1.03");
        public static BaseCommand GetVersionLong = new BaseCommand("IU.GetVersionLong", "Kv1", false, BaseCommands.ResponseCode.Terminator, "IUx,1.07,09.07.05");
        public static BaseCommand GetVersionBoard = new BaseCommand("IU.GetVersionBoard", "Kvb", false, BaseCommands.ResponseCode.Terminator, "0.50");
        public static BaseCommand SetVersionBoard = new BaseCommand("IU.SetVersionBoard", "KVB{0}", true, BaseCommands.ResponseCode.Ok);
        public static BaseCommand GetSerialNumber = new BaseCommand("IU.GetSerialNumber", "Kvn", false, BaseCommands.ResponseCode.Terminator, "438-123");
        public static BaseCommand SetSerialNumber = new BaseCommand("IU.SetSerialNumber", "KVN{0}", true, BaseCommands.ResponseCode.Ok);
        public static BaseCommand GetVersionPowerUnit = new BaseCommand("IU.GetVersionPowerUnit", "Kvp", false, BaseCommands.ResponseCode.Terminator, "0.32");
        public static BaseCommand SetVersionPowerUnit = new BaseCommand("IU.SetVersionPowerUnit", "KVP{0}", true, BaseCommands.ResponseCode.Ok);
        public static BaseCommand GetVersionPCB = new BaseCommand("IU.GetVersionPCB", "Kvc", false, BaseCommands.ResponseCode.Terminator, "UU 10123-1.xx");
        public static BaseCommand Reset = new BaseCommand("IU.Reset", "K#", false, BaseCommands.ResponseCode.Ok);
        /// <summary>
        /// The four shunt getters differ only in their last letter, a to d, matching ShuntType A to
        /// D in the wrapper. Their example reply has two comma-separated numbers, the shape
        /// GetShunt reads as correction and nominal.
        /// </summary>
        public static BaseCommand GetShuntA = new BaseCommand("IU.GetShuntA", "Kga", false, BaseCommands.ResponseCode.Terminator, "0.023,1.00e-3");
        public static BaseCommand GetShuntB = new BaseCommand("IU.GetShuntB", "Kgb", false, BaseCommands.ResponseCode.Terminator, "0.023,1.00e-3");
        public static BaseCommand GetShuntC = new BaseCommand("IU.GetShuntC", "Kgc", false, BaseCommands.ResponseCode.Terminator, "0.023,1.00e-3");
        public static BaseCommand GetShuntD = new BaseCommand("IU.GetShuntD", "Kgd", false, BaseCommands.ResponseCode.Terminator, "0.023,1.00e-3");
        public static BaseCommand GetTempCorrection = new BaseCommand("IU.GetTempCorrection", "Kgt", false, BaseCommands.ResponseCode.Terminator, "23");
        public static BaseCommand SetShuntA = new BaseCommand("IU.SetShuntA", "KGA{0}", true, BaseCommands.ResponseCode.Ok);
        public static BaseCommand SetShuntB = new BaseCommand("IU.SetShuntB", "KGB{0}", true, BaseCommands.ResponseCode.Ok);
        public static BaseCommand SetShuntC = new BaseCommand("IU.SetShuntC", "KGC{0}", true, BaseCommands.ResponseCode.Ok);
        public static BaseCommand SetShuntD = new BaseCommand("IU.SetShuntD", "KGD{0}", true, BaseCommands.ResponseCode.Ok);
        public static BaseCommand SetTempCorrection = new BaseCommand("IU.SetTempCorrection", "KGT{0}", true, BaseCommands.ResponseCode.Ok);
        public static BaseCommand GetFreeText = new BaseCommand("IU.GetFreeText", "Kt", false, BaseCommands.ResponseCode.Terminator, "Simulation");
        public static BaseCommand SetFreeText = new BaseCommand("IU.SetFreeText", "KT{0}", true, BaseCommands.ResponseCode.Ok);
        public static BaseCommand GetTemperature = new BaseCommand("IU.GetTemperature", "Kz", false, BaseCommands.ResponseCode.Terminator);
        public static BaseCommand CalibrationOffset = new BaseCommand("IU.CalibrationOffset", "KX", false, BaseCommands.ResponseCode.Ok);
        /// <summary>
        /// This sends the same letters as SetCalibrationOffset but with no argument, which is why
        /// its flag is false.
        /// </summary>
        public static BaseCommand ClearCalibrationOffset = new BaseCommand("IU.ClearCalibrationOffset", "KY", false, BaseCommands.ResponseCode.Ok);
        public static BaseCommand SetCalibrationOffset = new BaseCommand("IU.SetCalibrationOffset", "KY{0}", true, BaseCommands.ResponseCode.Ok);
        public static BaseCommand GetCalibrationOffset = new BaseCommand("IU.GetCalibrationOffset", "Ky", false, BaseCommands.ResponseCode.Terminator, "1");

        /// <summary>
        /// The wrapper decides the mode from the first character of the reply. The example "N" and
        /// the last letters of the five SetMode commands (N, F, R, A, B) are the characters it maps
        /// to Mode values.
        /// </summary>
        public static BaseCommand GetMode = new BaseCommand("IU.GetMode", "Km", false, BaseCommands.ResponseCode.Terminator, "N");
        public static BaseCommand SetModeNormal = new BaseCommand("IU.SetModeNormal", "KMN", false, BaseCommands.ResponseCode.Ok);
        public static BaseCommand SetModeFullSpeed = new BaseCommand("IU.SetModeFullSpeed", "KMF", false, BaseCommands.ResponseCode.Ok);
        public static BaseCommand SetModeRawData = new BaseCommand("IU.SetModeRawData", "KMR", false, BaseCommands.ResponseCode.Ok);
        public static BaseCommand SetModeAveragedA = new BaseCommand("IU.SetModeAveragedA", "KMA", false, BaseCommands.ResponseCode.Ok);
        public static BaseCommand SetModeAveragedB = new BaseCommand("IU.SetModeAveragedB", "KMB", false, BaseCommands.ResponseCode.Ok);

        public static BaseCommand SaveSettings = new BaseCommand("IU.SaveSettings", "KSafe", false, BaseCommands.ResponseCode.Ok);


        /// <summary>
        /// The wrapper reads only the second comma-separated field of this reply.
        /// </summary>
        public static BaseCommand GetOffsetUdut = new BaseCommand("IU.GetOffsetDut", "KUm", false, BaseCommands.ResponseCode.Terminator);
        public static BaseCommand GetInfo = new BaseCommand("IU.Info", "Ki", false, BaseCommands.ResponseCode.Terminator);

        /// <summary>
        /// Unlike the other entries, the command text is a single character built from a char
        /// literal, and Fail is the only extra code listed; the wrapper reports true only when the
        /// resulting code is Ok.
        /// </summary>
        public static BaseCommand NewDataReady = new BaseCommand("IU.NewDataReady", '\u00CB'.ToString(), false, BaseCommands.ResponseCode.Ok, '\x001'.ToString(), 10, new ResponseCode[] {BaseCommands.ResponseCode.Fail});
    }
}
