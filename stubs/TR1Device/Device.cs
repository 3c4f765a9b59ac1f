// Stand-in for the TR-1 turns ratio tester as the TR-1 device program (034) talks to it: 19200 8N1,
// commands and replies end with CR. Holds stored measurements and 16 name plate data sets.
//
//   gvl        -> "TR-1,<firmware>,<serial>,<RIN>"
//   ai         -> "<capacity>,<free>,<count>"          (the program reads field 2)
//   ad i,i     -> stored measurement i as one CSV row: data set, ratio, phase, current, Uh, Ux,
//                 test voltage, rated primary, rated secondary, rated ratio, T1..T4
//   ac 3131    -> deletes all measurements
//   pr<n>      -> loads data set n (0 = empty) into the working fields; pg1..pg8 read them
//   pd1..pd8<v>-> set the working fields (pd3 without value: ratio = pd1 / pd2); ps<n> stores them
// OK is "*1 ok", errors "*<n> <text>" with n > 1. The device keeps '.' in texts as ';'.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Peldetix.Stubs.TR1Device
{
    public class Device
    {
        public const string Ok = "*1 ok";
        public string Firmware = "1.05";
        public string SerialNumber = "271000";
        public readonly List<string> Measurements = new List<string>();
        /// <summary>Name plate data sets 1..16: primary, secondary, ratio, SN, subscriber, manufacturer, date, test voltage.</summary>
        public readonly string[][] NamePlates = new string[17][];
        readonly string[] working = Empty();

        public Device()
        {
            for (int i = 0; i < NamePlates.Length; i++)
                NamePlates[i] = Empty();
        }

        static string[] Empty()
        {
            return new[] { "0.000", "0.000", "0.000", "", "", "", "", "0" };
        }

        /// <summary>Adds a measurement as the device stores it.</summary>
        public void Store(double ratio, double phase, double current, double prim, double sec, string sn, string subscriber, string manufacturer, string date)
        {
            int n = Measurements.Count + 1;
            Measurements.Add(string.Join(",", n.ToString(CultureInfo.InvariantCulture), F(ratio), F(phase), F(current), F(prim / 1000), F(sec / 1000), "40",
                F(prim), F(sec), F(prim / sec), sn, subscriber, manufacturer, date));
        }

        static string F(double v)
        {
            return v.ToString("0.####", CultureInfo.InvariantCulture);
        }

        /// <summary>Answers one command line; null sends nothing.</summary>
        public string Handle(string cmd)
        {
            if (cmd == "gvl")
                return "TR-1," + Firmware + "," + SerialNumber + ",R4711";
            if (cmd == "ai")
                return "500," + (500 - Measurements.Count) + "," + Measurements.Count;
            if (cmd.StartsWith("ad "))
            {
                int i;
                if (!int.TryParse(cmd.Substring(3).Split(',')[0], out i) || i < 0 || i >= Measurements.Count)
                    return "*4 range";
                return Measurements[i];
            }
            if (cmd == "ac 3131")
            {
                Measurements.Clear();
                return Ok;
            }
            if (cmd.Length >= 3 && cmd[0] == 'p' && (cmd[1] == 'r' || cmd[1] == 's'))
            {
                int n;
                if (!int.TryParse(cmd.Substring(2), out n) || n < 0 || n > 16)
                    return "*4 range";
                if (cmd[1] == 'r')
                    Array.Copy(n == 0 ? Empty() : NamePlates[n], working, 8);
                else if (n > 0)
                    NamePlates[n] = (string[])working.Clone();
                return Ok;
            }
            if (cmd.Length >= 3 && cmd[0] == 'p' && (cmd[1] == 'g' || cmd[1] == 'd') && cmd[2] >= '1' && cmd[2] <= '8')
            {
                int field = cmd[2] - '1';
                if (cmd[1] == 'g')
                    return working[field];
                string value = cmd.Substring(3);
                if (field == 2 && value.Length == 0)
                {
                    double prim = double.Parse(working[0], CultureInfo.InvariantCulture);
                    double sec = double.Parse(working[1], CultureInfo.InvariantCulture);
                    value = (sec == 0 ? 0 : prim / sec).ToString("0.000", CultureInfo.InvariantCulture);
                }
                working[field] = value;
                return Ok;
            }
            return "*2 unknown command";
        }
    }
}
