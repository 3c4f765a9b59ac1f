// Stand-in for the WR50 winding resistance meter as the WR50 device program (037) talks to it over
// the serial port: 38400 8N1, commands and replies end with LF (the program sets no other line end).
//
//   ?siver        -> "<device>,<version>,<serial>"
//   db count      -> number of stored measurement blocks
//   db get i      -> block i: header field names, header values, detail field names, one line per
//                    measured value; quoted fields separated by '", "', lines separated by CR LF
//   getcfplatform -> "2.0"
// Unknown commands answer "*2 unknown command".
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Peldetix.Stubs.WR50Device
{
    public class Device
    {
        public string Name = "WR50-2";
        public string Version = "1.2.0.0";
        public string SerialNumber = "100206";
        public readonly List<string> Blocks = new List<string>();
        /// <summary>Every command line received, in order.</summary>
        public readonly List<string> Commands = new List<string>();

        /// <summary>Stores a block of measured resistances (Ohm) taken at one second intervals.</summary>
        public void Store(string dateTime, float range, params float[] resistances)
        {
            CultureInfo ch = CultureInfo.GetCultureInfo("de-CH");
            StringBuilder sb = new StringBuilder();
            sb.Append(Quote("DTM", "SN", "Range", "Mode", "R1Caption", "TCCoeff", "TCRef")).Append("\r\n");
            sb.Append(Quote(dateTime, SerialNumber, range.ToString(ch), "R<", "R1", "0", "20")).Append("\r\n");
            sb.Append(Quote("Time", "R1", "R1Value", "R1PreValue", "T1", "I")).Append("\r\n");
            for (int i = 0; i < resistances.Length; i++)
            {
                string time = "10:00:" + i.ToString("00", CultureInfo.InvariantCulture);
                string value = resistances[i].ToString(ch);
                sb.Append(Quote(time, value + " Ohm", value, value, 23.3f.ToString(ch), "5")).Append("\r\n");
            }
            Blocks.Add(sb.ToString());
        }

        static string Quote(params string[] fields)
        {
            return "\"" + string.Join("\", \"", fields) + "\"";
        }

        /// <summary>Answers one command line.</summary>
        public string Handle(string cmd)
        {
            Commands.Add(cmd);
            if (cmd == "?siver")
                return Name + "," + Version + "," + SerialNumber;
            if (cmd == "db count")
                return Blocks.Count.ToString(CultureInfo.InvariantCulture);
            if (cmd.StartsWith("db get "))
            {
                int i;
                if (!int.TryParse(cmd.Substring(7), out i) || i < 0 || i >= Blocks.Count)
                    return "*4 range";
                return Blocks[i];
            }
            if (cmd == "getcfplatform")
                return "2.0";
            return "*2 unknown command";
        }
    }
}
