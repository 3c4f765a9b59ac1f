/*
 * Wraps the IU board's serial commands as typed calls. Each method passes an entry from
 * BaseCommands.IU to the inherited Execute, then reads the reply from state the base class keeps
 * after that call: Response, ResponseSplitted, ResponseCode and HasResponse. That state belongs to
 * the most recent call, so each method reads it directly after its own Execute. Most getters turn
 * a failure into a sentinel instead of throwing: Single.MinValue, 0, -1, an empty string,
 * Mode.Unknown, or a struct whose Valid stays false. Most setters send the value and, outside
 * simulation, confirm it by reading it back through the matching getter.
 */
using System;
using Peldetix.Firmware.WR50.BaseCommands;

namespace Peldetix.Firmware.WR50.Commands
{
    public class IU : GeneralBoard
    {
        #region Constructors
        public IU(SerialPort Port)
            : base(Port)
        { }
        public IU(SerialPort Port, Boolean Simulation)
            : base(Port, Simulation)
        { }
        #endregion

        #region General
        public Boolean NewDataReady()
        {
            // Returns true only when Execute succeeds and the resulting ResponseCode is Ok; any
            // other code gives false even if Execute reported success.
            return Execute(Peldetix.Firmware.WR50.BaseCommands.IU.NewDataReady) && ResponseCode == BaseCommands.ResponseCode.Ok;
        }
        public Boolean GetStatus()
        {
            return Execute(Peldetix.Firmware.WR50.BaseCommands.IU.GetStatus);
        }
        /// <summary>
        /// Liefert das Ergebnis der Messung
        /// </summary>
        public Single GetResult()
        {
            if (Execute(Peldetix.Firmware.WR50.BaseCommands.IU.GetResult) && HasResponse)
                return GetFloat(Response);
            // Single.MinValue marks both a failed command and a reply without data, so callers
            // must test for it before treating the value as a measurement.
            return Single.MinValue;
        }
        /// <summary>
        /// Liefert das Ergebnis der Messung mit Info für das IU1-Board
        /// </summary>
        public Single GetResultHold()
        {
            // There are three outcomes: a reply with data is parsed; a reply without data but with
            // code Overload gives the fixed 199.99; anything else, including a failed Execute,
            // gives Single.MinValue.
            if (Execute(Peldetix.Firmware.WR50.BaseCommands.IU.GetResultHold))
            {
                if (HasResponse)
                    return GetFloat(Response);
                // strange PCB-Version sometimes returns Overload along with an overload
                if (ResponseCode == BaseCommands.ResponseCode.Overload)
                    return 199.99F;
            }
            return Single.MinValue;
        }
        public VersionInfo GetVersionInfo()
        {
            VersionInfo v = new VersionInfo();
            // The fields are positional: board, version, release date. For a reply shaped like the
            // table's example, p[0] is the board name and p[1] is "1.07".
            if (Execute(Peldetix.Firmware.WR50.BaseCommands.IU.GetVersionLong) && HasResponse)
            {
                String[] p = ResponseSplitted;
                v.Board = p[0];
                v.Version = p[1];
                v.ReleaseDate = ConvertToDate(p[2]);
                v.VersionLong = Response;
                try
                {
                    // The invariant culture makes "1.07" parse as 1.07 whatever the system's
                    // decimal separator is. A non-numeric version leaves fltVersion at 0, but
                    // Valid still becomes true.
                    v.fltVersion = Convert.ToSingle(p[1], System.Globalization.CultureInfo.InvariantCulture);
                }
                catch
                {
                    v.fltVersion = 0;
                }
                v.Valid = true;
            }
            return v;
        }
        public String GetVersionBoard()
        {
            if (Execute(Peldetix.Firmware.WR50.BaseCommands.IU.GetVersionBoard))
                return Response;
            return String.Empty;
        }
        public Boolean SetVersionBoard(String Value)
        {
            // The value goes through TrimString with a limit of 16 before sending, so the
            // read-back compares against exactly the string that was sent.
            Value = TrimString(Value, 16);
            if (Execute(Peldetix.Firmware.WR50.BaseCommands.IU.SetVersionBoard, Value))
                return IsSimulation || GetVersionBoard() == Value;
            return false;
        }
        public String GetSerialNumber()
        {
            if (Execute(Peldetix.Firmware.WR50.BaseCommands.IU.GetSerialNumber))
                return Response;
            return String.Empty;
        }
        public Boolean SetSerialNumber(String Value)
        {
            Value = TrimString(Value, 16);
            if (Execute(Peldetix.Firmware.WR50.BaseCommands.IU.SetSerialNumber, Value))
                return IsSimulation || GetSerialNumber() == Value;
            return false;
        }
        public String GetVersionPowerUnit()
        {
            if (Execute(Peldetix.Firmware.WR50.BaseCommands.IU.GetVersionPowerUnit))
                return Response;
            return String.Empty;
        }
        public Boolean SetVersionPowerUnit(String Value)
        {
            Value = TrimString(Value, 16);
            if (Execute(Peldetix.Firmware.WR50.BaseCommands.IU.SetVersionPowerUnit, Value))
                return IsSimulation || GetVersionPowerUnit() == Value;
            return false;
        }
        public String GetVersionPCB()
        {
            if (Execute(Peldetix.Firmware.WR50.BaseCommands.IU.GetVersionPCB))
                return Response;
            return String.Empty;
        }
        public Boolean Reset()
        {
            return Execute(Peldetix.Firmware.WR50.BaseCommands.IU.Reset);
        }
        public enum ShuntType : byte
        {
            A = 0,
            B = 1,
            C = 2,
            D = 3,
        }
        public struct Shunt
        {
            public Boolean Valid;
            public Single Correction;
            public Single Nominal;
        }
        public Shunt GetShunt(ShuntType Type)
        {
            Shunt s = new Shunt();
            // Shunt A is the default, and the switch replaces it only for B, C and D. So A, and
            // any value cast outside 0 to 3, both query shunt A.
            BaseCommand cmd = Peldetix.Firmware.WR50.BaseCommands.IU.GetShuntA;
            switch (Type)
            {
                case ShuntType.B: cmd = Peldetix.Firmware.WR50.BaseCommands.IU.GetShuntB; break;
                case ShuntType.C: cmd = Peldetix.Firmware.WR50.BaseCommands.IU.GetShuntC; break;
                case ShuntType.D: cmd = Peldetix.Firmware.WR50.BaseCommands.IU.GetShuntD; break;
            }
            // A failed command returns the default struct, with Valid false and both numbers 0.
            // Inside the try, a reply with fewer than two fields, or with fields that cannot be
            // parsed, is caught and also leaves Valid false.
            if (Execute(cmd) && HasResponse)
            {
                try
                {
                    String[] p = ResponseSplitted;
                    s.Correction = GetFloat(p[0]);
                    s.Nominal = GetFloat(p[1]);
                    s.Valid = true;
                }
                catch
                {
                    s.Valid = false;
                }
            }
            return s;
        }
        public Single GetTempCorrection()
        {
            if (Execute(Peldetix.Firmware.WR50.BaseCommands.IU.GetTempCorrection) && HasResponse)
                return GetFloat(Response);
            // 0 is also the failure value, so a stored correction of 0 cannot be told apart from a
            // failed read.
            return 0F;
        }
        public Boolean SetShunt(ShuntType Type, Single Value)
        {
            BaseCommand cmd = Peldetix.Firmware.WR50.BaseCommands.IU.SetShuntA;
            switch (Type)
            {
                case ShuntType.B: cmd = Peldetix.Firmware.WR50.BaseCommands.IU.SetShuntB; break;
                case ShuntType.C: cmd = Peldetix.Firmware.WR50.BaseCommands.IU.SetShuntC; break;
                case ShuntType.D: cmd = Peldetix.Firmware.WR50.BaseCommands.IU.SetShuntD; break;
            }
            // Verification re-reads the same shunt and compares only its Correction with Value;
            // Nominal is not checked.
            if (Execute(cmd, Value))
                return IsSimulation || GetShunt(Type).Correction == Value;
            return false;
        }
        public Boolean SetTempCorrection(Single Value)
        {
            if (Execute(Peldetix.Firmware.WR50.BaseCommands.IU.SetTempCorrection, Value))
                return IsSimulation || GetTempCorrection() == Value;
            return false;
        }
        public String GetFreeText()
        {
            if (Execute(Peldetix.Firmware.WR50.BaseCommands.IU.GetFreeText) && HasResponse)
                return Response;
            return String.Empty;
        }
        public Boolean SetFreeText(String Text)
        {
            Text = TrimString(Text, 16);
            if (Execute(Peldetix.Firmware.WR50.BaseCommands.IU.SetFreeText, Text))
                return IsSimulation || GetFreeText() == Text;
            return false;
        }
        public struct Temperature
        {
            public Boolean Valid;
            public Single Temperature1;
            public Single Temperature2;
            public Single Temperature3;
        }
        public Temperature GetTemperature()
        {
            Temperature t = new Temperature();
            // A reply with fewer than three fields raises an index exception to the caller,
            // because no try block surrounds this parsing.
            if (Execute(Peldetix.Firmware.WR50.BaseCommands.IU.GetTemperature) && HasResponse)
            {
                String[] p = ResponseSplitted;
                t.Temperature1 = GetFloat(p[0]);
                t.Temperature2 = GetFloat(p[1]);
                t.Temperature3 = GetFloat(p[2]);
                t.Valid = true;
            }
            return t;
        }
        /// <summary>
        /// Ermittelt den Offset zwischen Ut und Udut
        /// </summary>
        public Boolean CalibrationOffset()
        {
            return Execute(Peldetix.Firmware.WR50.BaseCommands.IU.CalibrationOffset);
        }
        /// <summary>
        /// Löscht den Offset
        /// </summary>
        public Boolean ClearCalibrationOffset()
        {
            return Execute(Peldetix.Firmware.WR50.BaseCommands.IU.ClearCalibrationOffset);
        }
        /// <summary>
        /// Legt den Offset
        /// </summary>
        public Boolean SetCalibrationOffset(Single Offset)
        {
            // The offset is sent as the command argument and is not read back afterwards.
            return Execute(Peldetix.Firmware.WR50.BaseCommands.IU.SetCalibrationOffset,Offset);
        }
        /// <summary>
        /// Ermittelt den Offset
        /// </summary>
        public Single GetCalibrationOffset()
        {
            if (Execute(Peldetix.Firmware.WR50.BaseCommands.IU.GetCalibrationOffset) && HasResponse)
                return GetFloat(Response);
            // Here the failure value is -1, not the 0 used by GetTempCorrection.
            return -1;
        }
        /// <summary>
        /// Ermittelt den Spannungsabfall Udut bezogen auf Ut
        /// </summary>
        /// <returns>Liefert den gefundenen Wert</returns>
        public Single GetOffsetUdut()
        {
            Single Result;
            if (Execute(Peldetix.Firmware.WR50.BaseCommands.IU.GetOffsetUdut) && HasResponse)
            {
                try
                {
                    // Udut is the second comma-separated field, so a reply "x,0.5" gives 0.5. A
                    // one-field reply or an unparsable number is caught and gives 0, the same
                    // value returned when the command fails.
                    Result = GetFloat(Response.Split(new char[] { ',' })[1]);
                }
                catch
                {
                    Result = 0;
                }
            }
            else
                return 0.0F;

            return Result;

        }
        public enum Mode : byte
        {
            Unknown=0,
            Normal=1,
            FullSpeed=2,
            RawData=3,
            AveragedA=4,
            AveragedB=5
        }
          /// <returns>liefert den Mode</returns>
        public Mode GetMode()
        {
            if (Execute(Peldetix.Firmware.WR50.BaseCommands.IU.GetMode) && HasResponse)
            {
                // Only the first character counts, and any character outside N, F, R, A and B
                // falls through to Unknown.
                switch (Response[0])
                {
                    case 'N' : 
                        return Mode.Normal ;            
                    case 'F' : 
                        return Mode.FullSpeed ;            
                    case 'R' : 
                        return Mode.RawData ;            
                    case 'A' : 
                        return Mode.AveragedA ;            
                    case 'B' : 
                        return Mode.AveragedB ;            
                }
            }
            return Mode.Unknown;
        }

        public Boolean SetMode(Mode Value)
        {

            // Normal is the default, so Mode.Normal and Mode.Unknown both send the normal-mode
            // command. The result only reports whether Execute succeeded; the mode is not read
            // back.
            BaseCommand cmd = Peldetix.Firmware.WR50.BaseCommands.IU.SetModeNormal;
            switch (Value)
            {
                    case Mode.FullSpeed :
                        cmd=Peldetix.Firmware.WR50.BaseCommands.IU.SetModeFullSpeed ;break;            
                    case Mode.RawData :
                        cmd=Peldetix.Firmware.WR50.BaseCommands.IU.SetModeRawData ;break;            
                    case Mode.AveragedA :
                        cmd=Peldetix.Firmware.WR50.BaseCommands.IU.SetModeAveragedA;break;            
                    case Mode.AveragedB : 
                        cmd=Peldetix.Firmware.WR50.BaseCommands.IU.SetModeAveragedB;break;            
            }
 
            if (Execute(cmd))
                return true;

            return false;
        }

        public Boolean SaveSettings()
        {
            return Execute(Peldetix.Firmware.WR50.BaseCommands.IU.SaveSettings);
        }

        public String GetInfo()
        {
            // The Execute result is ignored, so this returns Response as the base class leaves it
            // after the call, whether or not the command succeeded.
            Execute(Peldetix.Firmware.WR50.BaseCommands.IU.GetInfo);
            return Response;
        }

        #endregion
    }
}
