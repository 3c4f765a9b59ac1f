/*
 * Wraps one board's command set over a serial port: each public method sends a command through the
 * inherited Execute and parses the text reply from Response or ResponseSplitted. The trigger field
 * holds the trigger window and is shared between methods: the setters and GetTrigWindow write it,
 * and GetResult reads it to scale sample indices into seconds. Call GetTrigWindow or SetTrigWindow
 * before GetResult. Otherwise the window fields are all zero, so the result has eCR of invalid and
 * every time equal to zero. GetStatus and GetStatusX both store the parsed mode in _Status, which
 * backs Status and strStatus.
 */
using System;
using Peldetix.Firmware.WR50.BaseCommands;
using Peldetix.Firmware;
namespace Peldetix.Firmware.WR50.Commands
{
    public class FCI : GeneralBoard
    {

        /// <summary>
        /// Cached trigger window in board units. It changes only after a command succeeds or the
        /// window is read back.
        /// </summary>
        TrigWindow trigger;
        /// <summary>
        /// Mode from the most recent GetStatus or GetStatusX call. It is stored even when the
        /// command failed, in which case it is NotAvailable.
        /// </summary>
        Mode _Status;
        int input;
        public FCI(SerialPort Port)
            : base(Port, false, 0) { }
        public FCI(SerialPort Port, bool Simulation)
            : base(Port, Simulation, 0) { }

        /// <summary>
        /// Each value is the sample period in microseconds. The integer value is sent as the
        /// command argument and cached as ClockRate_us.
        /// </summary>
        public enum ClockRates
        {
            invalid = 0,
            CR_50us = 50,
            CR_100us = 100,
            CR_200us = 200,
            CR_500us = 500
        }
        public struct Data
        {
            public int First;
            public int Last;
            public float TimeBegin;
            public float TimeEnd;
            public float ClockRate;
            public float TrgLevel;
            public float TrgTime;
            public byte[] IData;
            public ClockRates eCR;
        }

        /// <summary>
        /// Reply layout: First, a comma, Last, a comma, then raw sample bytes. For example
        /// "10,20,abc" gives First 10, Last 20 and three IData bytes. Any exception, such as a
        /// number outside the Int16 range, is swallowed, and the partly filled Data is returned.
        /// </summary>
        public Data GetResult(char N)
        {
            Data ret = new Data();
            try
            {
                if (Execute(BaseCommands.FCI.GetResultH, N))
                    if (HasResponse)
                    {
                        int j = 0;
                        int cnt = 0;
                        int commas = 0;
                        string[] s = ResponseSplitted;
                        ret.First = Convert.ToInt16(s[0]);
                        ret.Last = Convert.ToInt16(s[1]);

                        // Until the second comma, characters are only counted. After it, each
                        // remaining character is stored as one byte (its low 8 bits), and len is
                        // sized to exactly that many characters.
                        for (cnt = 0; cnt < Response.Length; cnt++)
                        {
                            if (commas < 2)
                            {
                                if (Response[cnt] == ',')
                                    commas++;
                                if (commas == 2)
                                {
                                    commas++;
                                    int len = (Response.Length - cnt - 1);
                                    ret.IData = new byte[len];
                                }
                            }
                            else
                            {
                                ret.IData[j] = (byte)Response[cnt];
                                j++;
                            }
                        }
                        // A cached period that matches no member gives an unnamed enum value. An
                        // unset window gives invalid.
                        ret.eCR = (ClockRates)trigger.ClockRate_us;
                        // Converts microseconds to seconds. For example, 100 becomes 0.0001, so
                        // with First 10 TimeBegin is 0.001 s.
                        ret.ClockRate = trigger.ClockRate_us * 0.000001f;
                        ret.TimeBegin = ret.First * ret.ClockRate;
                        ret.TimeEnd = ret.Last * ret.ClockRate;
                        ret.TrgTime = trigger.Time_x * ret.ClockRate;
                        // The level is a percentage, so 50 becomes 0.5.
                        ret.TrgLevel = trigger.Level_rel * 0.01f;
                        return ret;
                    }
            }
            catch { }
            return ret;
        }

        public string GetVersionShort()
        {
            if (Execute(BaseCommands.FCI.GetVersionShort))
                return Response;
            return string.Empty;
        }
        public string GetVersionLong()
        {
            if (Execute(BaseCommands.FCI.GetVersionLong))
                return Response;
            return string.Empty;
        }
        /// <summary>
        /// Reply fields are board, version and an optional release date; a fixed date is used when
        /// the date is absent. Valid is true only when the version parses as a nonzero
        /// invariant-culture float, for example "1.25".
        /// </summary>
        public VersionInfo GetVersionInfo()
        {
            VersionInfo vi = default(VersionInfo);
            if (Execute(BaseCommands.FCI.GetVersionLong))
                if (HasResponse)
                {
                    string[] s = ResponseSplitted;
                    vi.Board = s[0];
                    vi.Version = s[1];
                    if (s.Length > 2) vi.ReleaseDate = ConvertToDate(s[2]);
                    else vi.ReleaseDate = new DateTime(2006, 6, 12);
                    vi.VersionLong = Response;
                    try { vi.fltVersion = Convert.ToSingle(s[1], System.Globalization.CultureInfo.InvariantCulture); }
                    catch { vi.fltVersion = 0f; }
                    vi.Valid = (vi.fltVersion != 0f);
                }
            return vi;
        }
        public bool Reset()
        {
            if (Execute(BaseCommands.FCI.Reset))
                return true;
            return false;
        }
        /// <summary>
        /// Reply fields are, in order, time, level and clock period. If the command fails, the
        /// cached window is returned unchanged.
        /// </summary>
        public TrigWindow GetTrigWindow()
        {
            BaseCommand cmd = BaseCommands.FCI.GetWindowValues;
            if (Execute(cmd))
                if (HasResponse)
                {
                    string[] s = ResponseSplitted;
                    trigger.Time_x = GetInt(s[0]);
                    trigger.Level_rel = GetInt(s[1]);
                    trigger.ClockRate_us = GetInt(s[2]);
                }
            return trigger;
        }
        public bool SetTrigWindowLevel(int Level)
        {
            BaseCommand cmd = BaseCommands.FCI.SetWindowLevel;
            // The cache is updated only after the board accepts the value.
            if (Execute(cmd, Level))
            {
                trigger.Level_rel = Level;
                return true || IsSimulation;
            }
            return false;
        }
        public bool SetTrigWindowTime(int Time)
        {
            BaseCommand cmd = BaseCommands.FCI.SetWindowTime;
            if (Execute(cmd, Time))
            {
                trigger.Time_x = Time;
                return true || IsSimulation;
            }
            return false;
        }
        public bool SetTrigWindowClock(ClockRates rates)
        {
            BaseCommand cmd = BaseCommands.FCI.SetWindowClock;
            if (Execute(cmd, (int)rates))
            {
                trigger.ClockRate_us = (int)rates;
                return true || IsSimulation;
            }
            return false;
        }
        /// <summary>
        /// Sends level, then time, then clock. The results of the individual setters are not
        /// checked, and the method returns true either way. It then reads the window back, so the
        /// cache holds the values the board reports.
        /// </summary>
        public bool SetTrigWindow(int Level, int Times, ClockRates cr)
        {
            SetTrigWindowLevel(Level);
            SetTrigWindowTime(Times);
            SetTrigWindowClock(cr);
            trigger = GetTrigWindow();
            return true;
        }
        public bool SetInput(int input)
        {
            BaseCommand cmd = BaseCommands.FCI.SetInput;
            if (Execute(cmd, input))
            {
                this.input = input;
                return true;
            }
            return false;
        }
        /// <summary>
        /// The range is passed to Execute as a float, unlike the integer arguments used by the
        /// other setters.
        /// </summary>
        public bool SetRange(float I)
        {
            if (Execute(BaseCommands.FCI.SetRange, I))
                return true;
            return false;
        }
        public bool Start()
        {
            if (Execute(BaseCommands.FCI.Start))
                return true;
            return false;
        }
        public bool Stop()
        {
            if (Execute(BaseCommands.FCI.Stop))
                return true;
            return false;
        }
        public enum Mode : byte
        {
            NotAvailable = 0,
            Stop = 1,
            FindLevel = 2,
            Wait4Trigger = 3,
            Recording = 4,
            Found = 5
        }
        /// <summary>
        /// Characters '2', '3' and '4' all map to Wait4Trigger, so this parser never returns
        /// FindLevel or Recording. Any character other than '0' to '5' gives NotAvailable.
        /// </summary>
        Mode ParseStatus(char c)
        {
            switch (c)
            {
                case '0': return Mode.NotAvailable;
                case '1': return Mode.Stop;
                case '2':
                case '3':
                case '4': return Mode.Wait4Trigger;
                case '5': return Mode.Found;
                default: return Mode.NotAvailable;
            }
        }
        /// <summary>
        /// Only the first character of the reply is parsed.
        /// </summary>
        public Mode GetStatus()
        {
            Mode Status = Mode.NotAvailable;
            if (Execute(BaseCommands.FCI.GetStatus))
                if (HasResponse)
                    Status = ParseStatus(Response[0]);
            _Status = Status;
            return _Status;
        }
        public struct FCIDStatusX
        {
            public Mode Mode;
            public float PGA1;
            public float PGA2;
            public int ILimL;
            public int ILimH;
            public int Avg;
            public override string ToString()
            {
                // Produces, for example, "Stop;(1.00/2.50);10;90;3".
                return string.Format("{0};({1:F2}/{2:F2});{3};{4};{5}", Mode, PGA1, PGA2, ILimL, ILimH, Avg);
            }
        }
        /// <summary>
        /// Reply fields are mode, two PGA values, the low and high current limits, and an average.
        /// A parse error stops filling at that field and leaves the remaining fields zero.
        /// </summary>
        public FCIDStatusX GetStatusX()
        {
            FCIDStatusX status = new FCIDStatusX();
            if (Execute(BaseCommands.FCI.GetStatusX))
            {
                try
                {
                    if (HasResponse)
                    {
                        string[] s = ResponseSplitted;
                        status.Mode = ParseStatus(s[0][0]);
                        status.PGA1 = Convert.ToSingle(s[1]);
                        status.PGA2 = Convert.ToSingle(s[2]);
                        status.ILimL = Convert.ToInt32(s[3]);
                        status.ILimH = Convert.ToInt32(s[4]);
                        status.Avg = Convert.ToInt32(s[5]);
                        // Integer division by 256, so a reported 1000 becomes 3.
                        status.Avg /= 256;
                    }
                }
                catch { }
            }
            // Mode is zero, which is NotAvailable, when the command or parsing fails before the
            // mode is read.
            _Status = status.Mode;
            return (status);
        }

        public struct FCID_Settings
        {
            public int TrigLevel;                   // rel 0 to 100 %
            public int TrigTime;
            public ClockRates SampleRate;
            /// <summary>
            /// The object overload and GetHashCode defer to the default value-type behaviour. The
            /// typed overload compares the three fields directly.
            /// </summary>
            public override bool Equals(object obj)
            {
                return base.Equals(obj);
            }

            public override int GetHashCode()
            {
                return base.GetHashCode();
            }
            public bool Equals(FCID_Settings obj)
            {
                return (obj.TrigTime == TrigTime &&
                        obj.TrigLevel == TrigLevel &&
                        obj.SampleRate == SampleRate);
            }
        }

        Mode Status { get { return _Status; } }
        /// <summary>
        /// Display label for the cached mode. The default branch covers values outside the listed
        /// members.
        /// </summary>
        string strStatus
        {
            get
            {
                switch (_Status)
                {
                    case Mode.FindLevel: return "Level";
                    case Mode.Found: return "Found";
                    case Mode.NotAvailable: return "NA";
                    case Mode.Recording: return "Sampling";
                    case Mode.Stop: return "Stop";
                    case Mode.Wait4Trigger: return "Wait Trigger";
                    default: return _Status.ToString();
                }
            }

        }
        /// <summary>
        /// Raw board units: the level is a percentage, the time is in sample periods, and the clock
        /// period is in microseconds.
        /// </summary>
        public struct TrigWindow
        {
            public int Level_rel;
            public int Time_x;
            public int ClockRate_us;
        }
    }
}
