// Stand-in for the TR Mark II turns ratio meter as the TR Mark II device program (035) talks to it:
// 19200 8N1, commands and replies end with CR, "*0 ok" acknowledges, "*<n> <text>" reports errors.
// Holds stored test records; every tap carries ratio, phase and current of phases A, B and C.
//
//   RM, SO   0            -> "*0 ok"                  (remote mode, CR terminator)
//   GS                    -> "GS <serial>";  GV -> long version;  GV 1 -> "SPY <firmware>"
//   ?DI                   -> "?DI,<records>" + "*0 ok"
//   ?DG r                 -> "?DG,r,<stored 1>,<ddMMyy>,<HHmm>,<standard 0 IEC/1 ANSI/2 AUS>" + "*0 ok"
//   ?DT r                 -> "?DT,r,<prim>: <sec>-<vector>,<test voltage>,<taps>,<first tap>" + "*0 ok"
//   ?DR r                 -> "?DR,r,<type>,<turn ratio>,<voltage ratio>,<prim kV>,<sec kV>,<tap side>,
//                             <ref tap>,<step>,<band low>,<band high>,<step 2>" + "*0 ok"
//   ?DB r                 -> "?DB,r,<relays A>,<relays B>,<relays C>,<winding system>" + "*0 ok"
//   ?DA r                 -> "?DA,r,"<type>","<serial>","<operator>","<location>","<remarks>"" + "*0 ok"
//   ?DM r                 -> one line per tap "?DM,r,<tap>,<ratio A>,<phase A>,<current A>,..B..,..C.." + "*0 ok"
//   ?DN r                 -> one line per tap "?DN,r,<tap>,<prim kV>,<sec kV>,<nominal turn ratio>" + "*0 ok"
// A record number out of range answers "*8 database range invalid", anything else "*1 syntax error".
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Peldetix.Stubs.TRMark2Device
{
    public class Record
    {
        public DateTime Date;
        public int Standard;
        public string Primary = "Yn", Secondary = "yn";
        public int Vector, TestVoltage = 40, FirstTap;
        public float PrimKV, SecKV, StepPercent;
        public int RefTap;
        public string Type = "", SerialNumber = "", Operator = "", Location = "", Remarks = "";
        /// <summary>Per tap: ratio, phase, current of phase A, then B, then C.</summary>
        public readonly List<float[]> Results = new List<float[]>();

        public int Taps { get { return Results.Count; } }

        public float PrimAt(int tap)
        {
            return PrimKV * (1 + (tap - RefTap) * StepPercent / 100f);
        }
    }

    public class Device
    {
        public string SerialNumber = "214-101";
        public string Firmware = "2.41";
        public readonly List<Record> Records = new List<Record>();
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        /// <summary>Stores a test: the primary tap changer moves the primary voltage by stepPercent
        /// per tap; measured ratios deviate from nominal by deviationPercent.</summary>
        public Record Store(DateTime date, float primKV, float secKV, int firstTap, int taps, float stepPercent, float deviationPercent, string type, string serial)
        {
            Record r = new Record { Date = date, PrimKV = primKV, SecKV = secKV, FirstTap = firstTap, StepPercent = stepPercent, RefTap = 0, Type = type, SerialNumber = serial, Operator = "TSw", Location = "Werk 1" };
            for (int tap = firstTap; tap < firstTap + taps; tap++)
            {
                float ratio = r.PrimAt(tap) / secKV * (1 + deviationPercent / 100f);
                r.Results.Add(new[] { ratio, -0.02f, 12.5f, ratio * 1.0001f, -0.03f, 12.4f, ratio * 0.9999f, -0.01f, 12.6f });
            }
            Records.Add(r);
            return r;
        }

        static string F(float v)
        {
            return v.ToString("0.#####", Inv);
        }

        /// <summary>Answers one command line (lines separated by CR).</summary>
        public string Handle(string cmd)
        {
            switch (cmd)
            {
                case "RM":
                case "SO   0   ":
                    return "*0 ok";
                case "GS":
                    return "GS " + SerialNumber;
                case "GV":
                    return "TRSpy by Peldetix  " + Firmware + " 08.01.2002";
                case "GV 1":
                    return "SPY " + Firmware;
                case "?DI":
                    return "?DI," + Records.Count + "\r*0 ok";
            }
            if (cmd.Length < 5 || !cmd.StartsWith("?D") || cmd[3] != ' ')
                return "*1 syntax error";
            int n;
            if (!int.TryParse(cmd.Substring(4), NumberStyles.Integer, Inv, out n) || n < 0 || n >= Records.Count)
                return "*8 database range invalid";
            Record r = Records[n];
            string head = cmd.Substring(0, 3) + "," + n + ",";
            switch (cmd.Substring(0, 3))
            {
                case "?DG":
                    return head + "1," + r.Date.ToString("ddMMyy", Inv) + "," + r.Date.ToString("HHmm", Inv) + "," + r.Standard + "\r*0 ok";
                case "?DT":
                    return head + r.Primary + ": " + r.Secondary + "-" + r.Vector + "," + r.TestVoltage + "," + r.Taps + "," + r.FirstTap + "\r*0 ok";
                case "?DR":
                    float ratio = r.PrimKV / r.SecKV;
                    return head + "2," + F(ratio) + "," + F(ratio) + "," + F(r.PrimKV) + "," + F(r.SecKV) + ",0," + r.RefTap + "," + F(r.StepPercent / 100f) + ",0,0,0\r*0 ok";
                case "?DB":
                    return head + "H1-H0:X1-X0,H2-H0:X2-X0,H3-H0:X3-X0,0\r*0 ok";
                case "?DA":
                    return head + string.Join(",", new[] { r.Type, r.SerialNumber, r.Operator, r.Location, r.Remarks }.Select(s => "\"" + s + "\"")) + "\r*0 ok";
                case "?DM":
                case "?DN":
                    StringBuilder sb = new StringBuilder();
                    for (int i = 0; i < r.Taps; i++)
                    {
                        int tap = r.FirstTap + i;
                        sb.Append(head).Append(tap.ToString(Inv)).Append(',');
                        if (cmd[2] == 'M')
                            sb.Append(string.Join(",", r.Results[i].Select(F)));
                        else
                            sb.Append(F(r.PrimAt(tap))).Append(',').Append(F(r.SecKV)).Append(',').Append(F(r.PrimAt(tap) / r.SecKV));
                        sb.Append('\r');
                    }
                    return sb + "*0 ok";
            }
            return "*1 syntax error";
        }
    }
}
