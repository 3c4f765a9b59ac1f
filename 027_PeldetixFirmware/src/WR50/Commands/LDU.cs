/*
 * Wraps the LDU board's serial commands. Each method picks a BaseCommands.LDU command and its
 * argument text and hands them to the inherited Execute. Queries then parse Response or
 * ResponseSplitted into enums, floats or structs. Several setters check
 * Config.GetInstance.bWR50_12 first and return false without sending when it is unset. The only
 * state kept is the last relay code that was set successfully, which SetRelais uses to skip
 * repeats and I_Invers reports.
 */
#region Using directives

using System;
using System.Globalization;

using Peldetix.Firmware.WR50.BaseCommands;

#endregion

namespace Peldetix.Firmware.WR50.Commands
{
    public class LDU : GeneralBoard
    {
        /// <summary>
        /// Starts as Unknown, so the first SetRelais with a real code is sent even without force.
        /// </summary>
        private eRelaisCodes _relaisConf = eRelaisCodes.Unknown;

        public LDU(SerialPort Port)
            : base(Port,false,0)
        {
        }

        public LDU(SerialPort Port, bool Simulation)
            : base(Port, Simulation,0)
        {
        }

        public LDU.Status GetStatus()
        {
            // The reply integer is cast through short to Status, so a number with no matching
            // member stays as a raw value; a failed or empty reply gives LDUNotAvailable (-1).
            if ((Execute(BaseCommands.LDU.GetStatus, new object[0])) && (HasResponse))
                return (LDU.Status)(short)GetInt(Response);
            else
                return Status.LDUNotAvailable;
        }

        public Result GetResult()
        {
            // Valid stays false and the readings stay zero unless the command succeeds.
            Result result = new Result();
            if ((Execute(BaseCommands.LDU.GetResult, new object[0])) && (HasResponse))
            {
                // Reply fields 0 to 3 map in order to Uldu, Ildu, TempKK and Status.
                string[] split = ResponseSplitted;
                result.Uldu = GetFloat(split[0]);
                result.Ildu = GetFloat(split[1]);
                result.TempKK = GetFloat(split[2]);
                result.Status = (LDU.Status)(short)GetInt(split[3]);
                result.Valid = true;
            }
            return result;
        }

        public VersionInfo GetVersionInfo()
        {
            VersionInfo result = new VersionInfo();
            if ((Execute(BaseCommands.LDU.GetVersionLong, new object[0])) && (HasResponse))
            {
                string[] split = ResponseSplitted;
                result.Board = split[0];
                result.Version = split[1];
                // The release date is optional; a reply with only board and version leaves it
                // unset.
                if (split.Length > 2)
                    result.ReleaseDate = ConvertToDate(split[2]);
                try
                {
                    // Invariant culture reads "1.23" as 1.23 whatever the device locale is; text
                    // that can't be parsed gives 0.
                    result.fltVersion = Convert.ToSingle(split[1], CultureInfo.InvariantCulture);
                }
                catch 
                {
                    result.fltVersion = 0;
                }
                result.VersionLong = Response;
                result.Valid = true;
            }
            return result;
        }

        public bool Reset()
        {
            return Execute(BaseCommands.LDU.Reset, new object[0]);
        }

        public bool Discharge(DischargeMode Mode)
        {
            // Off and any unlisted value send DischargeOff.
            BaseCommand cmd = BaseCommands.LDU.DischargeOff;
            switch (Mode)
            {
                case LDU.DischargeMode.Pmin:
                    cmd = BaseCommands.LDU.DischargePmin;
                    break;
                case LDU.DischargeMode.Pmax:
                    cmd = BaseCommands.LDU.DischargePmax;
                    break;
            }
            return Execute(cmd, new object[0]);
        }

        public bool DischargeAuto(DischargeAutoMode AutoMode)
        {
            BaseCommand cmd = BaseCommands.LDU.DischargeAutoA;
            // Every value other than AutoB, Test included, sends DischargeAutoA.
            if (AutoMode == LDU.DischargeAutoMode.AutoB)
                cmd = BaseCommands.LDU.DischargeAutoB;
            return Execute(cmd, new object[0]);
        }

        /// <summary>
        /// Unlike the one-argument overload, Test maps to test mode, and Mode is sent as decimal
        /// text, e.g. 3 gives "3"; unknown values return false without sending.
        /// </summary>
        public bool DischargeAuto(DischargeAutoMode AutoMode, int Mode)
        {
            BaseCommand cmd;
            switch (AutoMode)
            {
                case LDU.DischargeAutoMode.AutoA:
                    cmd = BaseCommands.LDU.DischargeAutoA;
                    break;
                case LDU.DischargeAutoMode.AutoB:
                    cmd = BaseCommands.LDU.DischargeAutoB;
                    break;
                case DischargeAutoMode.Test:
                    cmd = BaseCommands.LDU.DischargeTestMode;  
                    break;
                default:
                    return false;
                     
            }
            return Execute(cmd, new object[] { Mode.ToString() });
        }

        public bool BeeperEnable(bool En)
        {
            if (!Config.GetInstance.bWR50_12)
                return false;
            // Uses the same Beep command as Beep(), with "E" to enable or "D" to disable.
            return Execute(BaseCommands.LDU.Beep, new object[] { (En == true) ? "E" : "D" });
        }

        public bool Beep(PDUBeep beep)
        {
            // Sends the enum member name, e.g. "BeepShort2x", as the argument.
            return Execute(BaseCommands.LDU.Beep, new object[] { beep.ToString() });
        }


        public bool Kompensation(eKompensation comp)
        {
            if (!Config.GetInstance.bWR50_12)
                return false;
            switch (comp)
            {
                case eKompensation.KompA:
                    return Execute(BaseCommands.LDU.Kompensation, new object[] { "A" });
                case eKompensation.KompB:
                    return Execute(BaseCommands.LDU.Kompensation, new object[] { "B" });
                default:
                    return false;
            }
        }

        public bool I_Invers
        {
            get
            {
                // True only after a successful Cross set; Normal, Short, Open and Unknown all give
                // false.
                return _relaisConf == eRelaisCodes.Cross;
            }
        }

        public bool SetRelais(eRelaisCodes rel, bool force)
        {
            if (!Config.GetInstance.bWR50_12)
            {
                // Without the flag the cache is forced to Normal, so I_Invers reads false.
                _relaisConf = eRelaisCodes.Normal;
                return false;
            }
            // Returns false without sending when the requested code is already cached and force is
            // not set.
            if (!force && _relaisConf == rel)
                return false;
            bool ret = false;
            // Unknown has no case, so it sends nothing and returns false.
            switch (rel)
            {
                case eRelaisCodes.Normal:
                    ret = Execute(BaseCommands.LDU.SetRelais, new object[] { "N" });
                    break;
                case eRelaisCodes.Cross:
                    ret = Execute(BaseCommands.LDU.SetRelais, new object[] { "C" });
                    break;
                case eRelaisCodes.Short:
                    ret = Execute(BaseCommands.LDU.SetRelais, new object[] { "S" });
                    break;
                case eRelaisCodes.Open:
                    ret = Execute(BaseCommands.LDU.SetRelais, new object[] { "O" });
                    break;
            }
            // The cache changes only on success, so a failed code is sent again on the next call.
            if (ret)
                _relaisConf = rel;
            return ret;
        }

        public bool SetRelais(int rel)
        {
            //0 - 15
            if (!Config.GetInstance.bWR50_12)
                return false;
            // Sends "M" plus the number, e.g. 5 gives "M5"; it leaves _relaisConf unchanged, so
            // I_Invers and the repeat check don't see it.
            if (rel >= 0 && rel <= 15)
                return Execute(BaseCommands.LDU.SetRelais, new object[] { string.Format("M{0}", rel) });
            return false;
        }


        #region Enums
        /// <summary>
        /// Returned state from the LDU.
        /// </summary>
        public enum Status : short
        {
            /// <summary>
            /// Never sent by the board; GetStatus produces it locally.
            /// </summary>
            LDUNotAvailable = -1,
            Off = 0,
            Pmin = 1,
            Pmax = 2,
            Protect = 5,
            ModeTest = 6,
            RangeLow = 7,
            /// <summary>
            /// The tens digit gives the auto mode (1 for A, 2 for B) and the units digit matches
            /// DischargeMode, e.g. AutoAPmin = 10 + Pmin(1) = 11.
            /// </summary>
            AutoAOff = 10,
            AutoAPmin = 11,
            AutoAPmax = 12,
            AutoBOff = 20,
            AutoBPmin = 21,
            AutoBPmax = 22
        }

        public enum DischargeMode : byte
        {
            Off = 0,
            Pmin = 1,
            Pmax = 2
        }

        public enum DischargeAutoMode : byte
        {
            AutoA = 0,
            AutoB = 1,
            Test = 2,
            // Namen der Geräteablaufsteuerung für dieselben Betriebsarten
            Automatic = AutoA,
            Normal = AutoA,
            q50 = AutoB,
            Resistance = Test
        }


        public enum PDUBeep : byte
        {
            BeepShort = 0,
            BeepShort2x = 1,
            BeepLong = 2
        }



        public enum eKompensation : byte
        {
            KompA = 0,
            KompB = 1
        }

        public enum eRelaisCodes
        {
            Normal = 0,
            Cross = 1,
            Short = 2,
            Open = 3,
            /// <summary>
            /// Only the initial cache value; SetRelais never sends it.
            /// </summary>
            Unknown = 4,
            // Messstrom in Normal- bzw. Gegenrichtung
            MessStrom = Normal,
            MessStrom_Rev = Cross
        }

        #endregion

        public struct Result
        {
            /// <summary>
            /// Set only when a reading was parsed; a default Result has it false.
            /// </summary>
            public bool Valid;
            public float Uldu;
            public float Ildu;
            public float TempKK;
            public LDU.Status Status;
        }
    }

}
